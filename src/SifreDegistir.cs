/*
 * Shows a password-change form with fields for the old password, the new password and a repeat of
 * the new one, each wrapped in a text input layout, plus a submit button, all in one scrolling
 * grid. On a click, the handler checks the fields in a fixed order and stops at the first rule
 * that fails, showing it in an alert. It then calls the web service while a loading screen is
 * open. When the call succeeds, the handler stores the new password on the device and closes the
 * page. The handler reads the three entries as fields, so it depends on the constructor having
 * built them.
 */
using System;
using Syncfusion.SfChart.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Syncfusion.XForms.TextInputLayout;

namespace OtogarSistemiMobil
{
    public class SifreDegistir : ContentPage
    {
        /// <summary>
        /// These are fields and not locals because the click handler reads their Text after the
        /// constructor has finished.
        /// </summary>
        Entry Entry_EskiSifre, Entry_YeniSifre, Entry_YeniSifreTekrar;
        SfTextInputLayout sfTIL_EskiSifre, sfTIL_YeniSifre, sfTIL_YeniSifreTekrar;

        public SifreDegistir()
        {
            YFios.SetIPhoneSafeArea(this);
            BackgroundColor = Renkler.SayfaArkaGri; Title = "Şifre Değiştir";
            #region CONTROLLER

            // IsPassword masks the typed characters. The entry becomes the InputView of
            // sfTIL_EskiSifre below, which draws the hint and the filled background around it.
            Entry_EskiSifre = new EntryCizgisiz
            {
                FontSize = FontSizelar.Buyuk16,
                FontFamily = Fontlar.univers,
                IsPassword = true
            };
            Entry_EskiSifre.Focused += EskiSifre_Focused; Entry_EskiSifre.Unfocused += EskiSifre_Unfocused;

            Entry_YeniSifre = new EntryCizgisiz
            {
                FontSize = FontSizelar.Buyuk16,
                FontFamily = Fontlar.univers,
                IsPassword = true
            };
            Entry_YeniSifre.Focused += YeniSifre_Focused; Entry_YeniSifre.Unfocused += YeniSifre_Unfocused;

            Entry_YeniSifreTekrar = new EntryCizgisiz
            {
                FontSize = FontSizelar.Buyuk16,
                FontFamily = Fontlar.univers,
                IsPassword = true
            };
            Entry_YeniSifreTekrar.Focused += YeniSifreTekrar_Focused; Entry_YeniSifreTekrar.Unfocused += YeniSifreTekrar_Unfocused;

            #endregion
            #region TEXTINPUTLAYOUTS

            // With ReserveSpaceForAssistiveLabels set to false, no space is kept under the field
            // for helper or error text. The leading label draws a glyph from the Fa_Solid font
            // inside the box, to the left of the input.
            sfTIL_EskiSifre = new SfTextInputLayout
            {
                Hint = "Eski şifreniz",
                ContainerType = ContainerType.Filled,
                UnfocusedColor = Renkler.sfTIL_Gri,
                ReserveSpaceForAssistiveLabels = false,
                LeadingViewPosition = ViewPosition.Inside,
                OutlineCornerRadius = 20,
                LeadingView = new Label
                {
                    FontFamily = Fontlar.Fa_Solid,
                    Text = "\uF09C",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Renkler.Mavi,
                    Opacity = 0.8
                },
                InputView = Entry_EskiSifre
            };

            sfTIL_YeniSifre = new SfTextInputLayout
            {
                Hint = "Yeni şifreniz",
                ContainerType = ContainerType.Filled,
                UnfocusedColor = Renkler.sfTIL_Gri,
                ReserveSpaceForAssistiveLabels = false,
                LeadingViewPosition = ViewPosition.Inside,
                OutlineCornerRadius = 20,
                LeadingView = new Label
                {
                    FontFamily = Fontlar.Fa_Solid,
                    Text = "\uF023",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Renkler.Mavi,
                    Opacity = 0.8
                },
                InputView = Entry_YeniSifre
            };

            sfTIL_YeniSifreTekrar = new SfTextInputLayout
            {
                Hint = "Yeni şifre tekrarı",
                ContainerType = ContainerType.Filled,
                UnfocusedColor = Renkler.sfTIL_Gri,
                ReserveSpaceForAssistiveLabels = false,
                LeadingViewPosition = ViewPosition.Inside,
                OutlineCornerRadius = 20,
                LeadingView = new Label
                {
                    FontFamily = Fontlar.Fa_Solid,
                    Text = "\uF023",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Renkler.Mavi,
                    Opacity = 0.8
                },
                InputView = Entry_YeniSifreTekrar
            };

            #endregion

            #region Putonlar

            #region Giriş

            // Only this button starts the password change. Its Clicked handler is attached right
            // after it is built.
            var Btn_Guncelle = new Button
            {
                Text = "Şifremi Değiştir",
                FontSize = FontSizelar.Buyuk16,
                FontFamily = Fontlar.univers,
                BackgroundColor = Renkler.Mavi,
                TextColor = Color.White,
                HeightRequest = 45,

                CornerRadius = 20,
                Margin = new Thickness(0, 15, 0, 0)
            };
            Btn_Guncelle.Clicked += Btn_Guncelle_Clicked;
            #endregion
            #endregion
            #region GRID

            // A single star column fills the width left after the padding, and each of the four
            // Auto rows takes the height of the child placed in it, row 0 through row 3 in the Add
            // calls below.
            Grid gr_ItemView = new Grid
            {
                Padding = new Thickness(30, 40, 30, 30),
                ColumnDefinitions = {
                    new ColumnDefinition {Width=new GridLength(1,GridUnitType.Star) },
                },
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1,GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1,GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1,GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1,GridUnitType.Auto) },
                }
            };

            gr_ItemView.Children.Add(sfTIL_EskiSifre, 0, 0);
            gr_ItemView.Children.Add(sfTIL_YeniSifre, 0, 1);
            gr_ItemView.Children.Add(sfTIL_YeniSifreTekrar, 0, 2);
            gr_ItemView.Children.Add(Btn_Guncelle, 0, 3);

            // The grid sits inside a scroll view, so the form can still be scrolled when it is
            // taller than the visible area.
            ScrollView sv_ItemView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = gr_ItemView
            };
            #endregion

            Content = sv_ItemView;
        }

        #region EVENTS

        private void EskiSifre_Unfocused(object sender, FocusEventArgs e)
        {
        }

        private void YeniSifre_Unfocused(object sender, FocusEventArgs e)
        {
        }

        private void YeniSifreTekrar_Unfocused(object sender, FocusEventArgs e)
        {
        }

        private void YeniSifreTekrar_Focused(object sender, FocusEventArgs e)
        {
        }

        private void YeniSifre_Focused(object sender, FocusEventArgs e)
        {
        }

        private void EskiSifre_Focused(object sender, FocusEventArgs e)
        {
        }

        #endregion

        #region METODLAR

        /// <summary>
        /// Şifre Değiştirildi..
        /// </summary>
        private async void Btn_Guncelle_Clicked(object sender, EventArgs e)
        {
            //--------------
            //Validation
            //--------------
            if (string.IsNullOrEmpty(Entry_EskiSifre.Text))
            {
                await DisplayAlert("", "Lütfen eski şifrenizi yazınız!", "Tamam"); return;
            }
            // Each check awaits its alert and then returns, so the user sees only the first
            // failing rule and the service is not called.
            if (string.IsNullOrEmpty(Entry_YeniSifre.Text))
            {
                await DisplayAlert("", "Lütfen yeni şifrenizi yazınız!", "Tamam"); return;
            }
            if (string.IsNullOrEmpty(Entry_YeniSifreTekrar.Text))
            {
                await DisplayAlert("", "Lütfen yeni şifre tekrarını yazınız!", "Tamam"); return;
            }
            // The three empty checks above guarantee that no Text is null here, so Contains cannot
            // throw. Any apostrophe in any of the three fields is rejected.
            if (Entry_EskiSifre.Text.Contains("'") || Entry_YeniSifre.Text.Contains("'") || Entry_YeniSifreTekrar.Text.Contains("'"))
            {
                await DisplayAlert("", "Şifre ' işaretini içermemeli!", "Tamam"); return;
            }
            // The string != operator compares ordinally and is case-sensitive, so "Abc" against
            // "abc" fails this check.
            if (Entry_YeniSifre.Text != Entry_YeniSifreTekrar.Text)
            {
                await DisplayAlert("", "Yeni şifreniz tekrarıyla uyuşmuyor!", "Tamam"); return;
            }
            // This check runs after the match check, so the repeat field is known to equal the new
            // password as well.
            if (Entry_EskiSifre.Text == Entry_YeniSifre.Text)
            {
                await DisplayAlert("", "Lütfen yeni şifrenizi eski şifrenizden farklı yazınız!", "Tamam"); return;
            }
            // The loading screen opens only after every check has passed, so no path above leaves
            // it open.
            await LoadingEkrani.Ac("");

            //-----------------------
            //Servis Metodu
            //-----------------------
            var servis = WebServis.Set_SifreDegistir(Entry_EskiSifre.Text, Entry_YeniSifre.Text);
            // The call is synchronous and returns a mo_SonucBool. Sonuc being true selects the
            // success branch, and any other value, including false, selects the error branch.
            if (servis.Sonuc == true)
            {
                // The loading screen is closed in each branch before any alert is awaited.
                LoadingEkrani.Kapat();
                // The new password is written under the "Sifre" key only after the service has
                // reported success, so the stored value changes together with the server's.
                await SecureStorage.SetAsync("Sifre", Entry_YeniSifre.Text);
                await DisplayAlert("", servis.BasariliMesaji, "Tamam");
                // DisplayAlert is awaited until the user dismisses it, so the page is popped only
                // after the success message has been closed.
                await Navigation.PopAsync();
                return;
            }
            else
            {
                LoadingEkrani.Kapat();
                // On failure the page stays open with the typed values still in place, so the user
                // can correct them and tap the button again.
                await DisplayAlert("", servis.HataMesaji, "Tamam");
                return;
            }
        }
        #endregion
    }
}
