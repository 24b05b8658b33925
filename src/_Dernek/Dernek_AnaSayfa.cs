/*
 * Builds a home page with two large rounded icon buttons, each above a centred bold caption, laid
 * out in a fixed-size grid that is centred on the page and wrapped in a vertical scroll view. The
 * first button checks camera permission and only then pushes the scan page. The second pushes the
 * page listing today's scanned codes. Everything is built once in the constructor, so the page
 * keeps no state beyond its views.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OtogarSistemiMobil._Dernek
{
    public class Dernek_AnaSayfa : ContentPage
    {
        public Dernek_AnaSayfa()
        {
            YFios.SetIPhoneSafeArea(this);
            BackgroundColor = Renkler.SayfaArkaGri;
            Title = "Ana Sayfa";

            // Rows 0 and 3 hold the buttons at height 120, rows 1 and 4 hold the captions sized to
            // their text, and row 2 is a 20-unit gap. The three columns add up to 120 + 20 + 120 =
            // 260 units of width inside 15 units of padding.
            Grid MainGrid = new Grid { RowSpacing = 3, ColumnSpacing = 3, Padding = 15 };
            MainGrid.VerticalOptions = LayoutOptions.CenterAndExpand;
            MainGrid.HorizontalOptions = LayoutOptions.CenterAndExpand;
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = 120 });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = 20 });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = 120 });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 120 });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 120 });

            // Shared by both captions; the font family is picked per platform through
            // YF.OnPlatformumuz from the two names given.
            Style Stil_Aciklama = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontFamilyProperty, Value = YF.OnPlatformumuz("Avenir", "sans-serif")},
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold},
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter { Property = Label.FontSizeProperty, Value = 15},
                    new Setter { Property = Label.TextColorProperty, Value = Color.Black },
                }
            };

            // Both buttons request 80 x 80 with corner radius 20, which gives a rounded square
            // inside the 120-unit cell.
            Style Stil_Buton = new Style(typeof(Button))
            {
                Setters = {
                    new Setter { Property = Button.CornerRadiusProperty, Value = 20 },
                    new Setter { Property = Button.HeightRequestProperty, Value = 80 },
                    new Setter { Property = Button.WidthRequestProperty, Value = 80 },
                }
            };

            Label QRKodOkutAciklama = new Label { Text = "QR KOD OKUT", Style = Stil_Aciklama };
            Label BugunOkuttugumQRKodlarAciklama = new Label { Text = "BUGÜN OKUTTUĞUM\nQR KODLAR", Style = Stil_Aciklama };

            // The Text is a single code point from the icon font set in FontFamily, so it shows as
            // an icon only with that font; size 60 fills most of the 80-unit button.
            Button QRKodOkutButon = new Button { Style = Stil_Buton, Text = "\uf81a", FontFamily = Fontlar.Fa_Light, TextColor = Color.White, FontSize = 60, BackgroundColor = Renkler.Mavi };
            Button BugunOkuttugumQRKodlarButon = new Button { Style = Stil_Buton, Text = "\uf03a", FontFamily = Fontlar.Fa_Solid, TextColor = Color.White, FontSize = 60, BackgroundColor = Renkler.Yesil };

            // The handler is async so the permission check is awaited before any navigation
            // happens.
            QRKodOkutButon.Clicked += async (sender, e) =>
            {
                // When permission is missing the user is alerted and sent to the app settings, and
                // the scan page is not opened.
                if (!await YF.IzinVerildiMi(YF.Izinler.Kamera))
                {
                    await DisplayAlert("", "QR Kodu okutmak için uygulamanın kameranıza erişmesine izin verin!", "Tamam");
                    Xamarin.Essentials.AppInfo.ShowSettingsUI();
                    return;
                }

                // Reached only when camera permission is already granted.
                YF.YonlendirmeYap(Navigation, new Dernek_QRKodOkut());
            };

            BugunOkuttugumQRKodlarButon.Clicked += (sender, e) =>
            {
                YF.YonlendirmeYap(Navigation, new Dernek_BugunOkuttugumQRKodlar());
            };

            MainGrid.Children.Add(QRKodOkutButon, 0, 0);
            MainGrid.Children.Add(QRKodOkutAciklama, 0, 1);
            // Add(view, column, row) places each view in column 0, and spanning all three columns
            // lets it use the full 260-unit width, where it is centred.
            Grid.SetColumnSpan(QRKodOkutButon, 3);
            Grid.SetColumnSpan(QRKodOkutAciklama, 3);

            MainGrid.Children.Add(BugunOkuttugumQRKodlarButon, 0, 3);
            MainGrid.Children.Add(BugunOkuttugumQRKodlarAciklama, 0, 4);
            Grid.SetColumnSpan(BugunOkuttugumQRKodlarButon, 3);
            Grid.SetColumnSpan(BugunOkuttugumQRKodlarAciklama, 3);

            StackLayout Sayfa = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

            Sayfa.Children.Add(MainGrid);

            // The scroll view keeps the five-row grid reachable on screens shorter than its fixed
            // heights.
            Content = new ScrollView { Content = Sayfa, Orientation = ScrollOrientation.Vertical };
        }
    }
}
