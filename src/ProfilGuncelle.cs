/*
 * Profile update page. It shows the phone number, first name and last name read-only from the App
 * globals and lets only the e-mail be edited. Each field is an Entry wrapped in a filled text
 * input layout with a hint and a leading icon label, stacked above the Güncelle button in a
 * scrollable grid. Pressing the button checks the names, strips apostrophes and sends the values
 * to WebServis.Set_ProfilGuncelle under a loading screen. On success it copies the values back to
 * the App globals, calls the profile tab refresh and closes the page.
 */
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    public class ProfilGuncelle : ContentPage
    {
        /// <summary>
        /// Kept as fields so the click handler can read the current text.
        /// </summary>
        Entry Entry_TelefonNo;
        Entry Entry_Adi;
        Entry Entry_Soyadi;
        Entry Entry_EPosta;
        SfTextInputLayout sfTIL_TelefonNo;
        SfTextInputLayout sfTIL_Adi;
        SfTextInputLayout sfTIL_Soyadi;
        SfTextInputLayout sfTIL_EPosta;

        public ProfilGuncelle()
        {
            YFios.SetIPhoneSafeArea(this);
            BackgroundColor = Renkler.SayfaArkaGri;
            Title = "Profil Güncelle";


            // Only the e-mail entry is editable; the other three are read-only and use the same
            // grey as the unfocused layouts.
            Entry_TelefonNo = new Entry { Text = App.Global_TelefonNo, IsReadOnly = true, TextColor = Renkler.sfTIL_Gri };
            Entry_Adi = new Entry { Text = App.Global_Adi, IsReadOnly = true, TextColor = Renkler.sfTIL_Gri };
            Entry_Soyadi = new Entry { Text = App.Global_Soyadi, IsReadOnly = true, TextColor = Renkler.sfTIL_Gri };
            Entry_EPosta = new Entry { Text = App.Global_EPosta };

            sfTIL_TelefonNo = new SfTextInputLayout
            {
                Hint = "Telefon Numarası",
                ContainerType = ContainerType.Filled,
                UnfocusedColor = Renkler.sfTIL_Gri,
                ReserveSpaceForAssistiveLabels = false,
                LeadingViewPosition = ViewPosition.Inside,
                LeadingView = new Label { FontFamily = Fontlar.Fa_Solid, Text = "", VerticalTextAlignment = TextAlignment.Center, TextColor = Renkler.Mavi, Opacity = .8 },
                InputView = Entry_TelefonNo,
                OutlineCornerRadius = 20,
            };

            sfTIL_Adi = new SfTextInputLayout
            {
                Hint = "Ad",
                ContainerType = ContainerType.Filled,
                UnfocusedColor = Renkler.sfTIL_Gri,
                ReserveSpaceForAssistiveLabels = false,
                LeadingViewPosition = ViewPosition.Inside,
                LeadingView = new Label { FontFamily = Fontlar.Fa_Solid, Text = "", VerticalTextAlignment = TextAlignment.Center, TextColor = Renkler.Mavi, Opacity = .8 },
                InputView = Entry_Adi,
                OutlineCornerRadius = 20,
            };

            sfTIL_Soyadi = new SfTextInputLayout
            {
                Hint = "Soyad",
                ContainerType = ContainerType.Filled,
                UnfocusedColor = Renkler.sfTIL_Gri,
                ReserveSpaceForAssistiveLabels = false,
                LeadingViewPosition = ViewPosition.Inside,
                LeadingView = new Label { FontFamily = Fontlar.Fa_Solid, Text = "", VerticalTextAlignment = TextAlignment.Center, TextColor = Renkler.Mavi, Opacity = .8 },
                InputView = Entry_Soyadi,
                OutlineCornerRadius = 20,
            };

            sfTIL_EPosta = new SfTextInputLayout
            {
                Hint = "E-Posta Adresi",
                ContainerType = ContainerType.Filled,
                UnfocusedColor = Renkler.sfTIL_Gri,
                ReserveSpaceForAssistiveLabels = false,
                LeadingViewPosition = ViewPosition.Inside,
                LeadingView = new Label { FontFamily = Fontlar.Fa_Solid, Text = "", VerticalTextAlignment = TextAlignment.Center, TextColor = Renkler.Mavi, Opacity = .8 },
                InputView = Entry_EPosta,
                OutlineCornerRadius = 20,
            };

            Button btnKaydet = new Button
            {
                Text = "Güncelle",
                FontSize = FontSizelar.Buyuk16,
                FontFamily = Fontlar.univers,
                TextColor = Color.White,
                BackgroundColor = Renkler.Mavi,
                HeightRequest = 45,
                CornerRadius = 20,
                Margin = new Thickness(0, 15, 0, 0)
            };
            btnKaydet.Clicked += Btn_Guncelle_Clicked;

            // Five auto-height rows in one star column: phone, first name, last name, e-mail, then
            // the button.
            Grid EkranGrid = new Grid
            {
                Padding = new Thickness(30, 40, 30, 30),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width=new GridLength(1, GridUnitType.Star) },
                },
                RowDefinitions =
                {
                    new RowDefinition { Height=new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height=new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height=new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height=new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height=new GridLength(1, GridUnitType.Auto) },
                }
            };

            EkranGrid.Children.Add(sfTIL_TelefonNo, 0, 0);
            EkranGrid.Children.Add(sfTIL_Adi, 0, 1);
            EkranGrid.Children.Add(sfTIL_Soyadi, 0, 2);
            EkranGrid.Children.Add(sfTIL_EPosta, 0, 3);
            EkranGrid.Children.Add(btnKaydet, 0, 4);

            // The ScrollView lets the form scroll when it is taller than the screen.
            ScrollView scrollView = new ScrollView { Content = EkranGrid, VerticalOptions = LayoutOptions.FillAndExpand };
            Content = scrollView;
        }

        async void Btn_Guncelle_Clicked(object sender, System.EventArgs e)
        {
            // The name entries are read-only, so these checks fail only when the App values loaded
            // into them were empty; the first failing check shows its alert and stops.
            if (string.IsNullOrEmpty(Entry_Adi.Text))
            {
                await DisplayAlert("", "Lütfen adınızı yazınız", "Tamam");
                return;
            }

            if (string.IsNullOrEmpty(Entry_Soyadi.Text))
            {
                await DisplayAlert("", "Lütfen soyadınızı yazınız", "Tamam");
                return;
            }

            string Adi = Entry_Adi.Text;
            // Apostrophes are removed from every value before sending, so "O'Neil" is sent as
            // "ONeil". The cleaned values, not the typed ones, are what end up in the App globals.
            Adi = Adi.Replace("'", "");

            string Soyadi = Entry_Soyadi.Text;
            Soyadi = Soyadi.Replace("'", "");

            string EPosta = Entry_EPosta.Text;
            EPosta = EPosta.Replace("'", "");

            await LoadingEkrani.Ac("");
            // Not awaited: the call returns its result object directly, with the Sonuc flag and
            // the BasariliMesaji and HataMesaji texts, and the loading screen stays open until it
            // returns.
            mo_SonucBool Sonuc = WebServis.Set_ProfilGuncelle(Adi, Soyadi, EPosta);
            if (Sonuc.Sonuc)
            {
                // The loading screen is closed on both branches, before the message is shown.
                LoadingEkrani.Kapat();
                await DisplayAlert("", Sonuc.BasariliMesaji, "Tamam");
                // The globals are updated only after the success alert is dismissed and before the
                // profile tab refresh is called, so the refresh runs after the new values are in
                // place.
                App.Global_Adi = Adi;
                App.Global_Soyadi = Soyadi;
                App.Global_EPosta = EPosta;
                Tab_Profil.act_ProfilBilgileriniYenile();

                // The page closes only on success; on failure it stays open with the entered
                // e-mail kept for another try.
                await Navigation.PopAsync();
            }
            else
            {
                LoadingEkrani.Kapat();
                await DisplayAlert("", Sonuc.HataMesaji, "Tamam");
            }
        }
    }
}
