/*
 * Shows a start page of three large icon buttons, each with a bold caption underneath, and each
 * button opens another page on the navigation stack. The grid repeats a pattern of a 120-high
 * button row, an auto-height caption row and a 20-high spacer. Every button and caption spans all
 * three columns, so each pair is centered over the 260-unit column width. Only the scan button
 * checks a permission before it navigates. The grid sits in a StackLayout inside a vertical
 * ScrollView so the column can scroll on short screens.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace OtogarSistemiMobil._PolisKayit
{
    public class PolisKayit_AnaSayfa : ContentPage
    {
        public PolisKayit_AnaSayfa()
        {
            YFios.SetIPhoneSafeArea(this);
            BackgroundColor = Renkler.SayfaArkaGri;
            Title = "Ana Sayfa";

            // Rows 0/1, 3/4 and 6/7 hold the button/caption pairs, and rows 2 and 5 stay empty as
            // spacers. The columns add up to 120 + 20 + 120 = 260, plus 2 × 3 of column spacing
            // and 15 of padding on each side.
            Grid AnaGrid = new Grid()
            {
                RowSpacing = 3,
                ColumnSpacing = 3,
                Padding = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                RowDefinitions =
                {
                    new RowDefinition(){ Height=new GridLength(120) },
                    new RowDefinition(){ Height=new GridLength(1,GridUnitType.Auto) },
                    new RowDefinition(){ Height=new GridLength(20) },
                    new RowDefinition(){ Height=new GridLength(120) },
                    new RowDefinition(){ Height=new GridLength(1,GridUnitType.Auto) },
                    new RowDefinition(){ Height=new GridLength(20) },
                    new RowDefinition(){ Height=new GridLength(120) },
                    new RowDefinition(){ Height=new GridLength(1,GridUnitType.Auto) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition(){ Width=new GridLength(120) },
                    new ColumnDefinition(){ Width=new GridLength(20) },
                    new ColumnDefinition(){ Width=new GridLength(120) }
                }
            };

            // The two styles are assigned by hand to all three labels and all three buttons, not
            // applied implicitly, so a new label or button needs its Style set too.
            Style LabelStyle = new Style(typeof(Label)){ Setters = {
                new Setter(){Property = Label.FontFamilyProperty, Value = YF.OnPlatformumuz<string>("Avenir","sans-serif") },
                new Setter(){Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
                new Setter(){Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                new Setter(){Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                new Setter(){Property = Label.FontSizeProperty, Value= 15 },
                new Setter(){Property = Label.TextColorProperty, Value = Color.Black},
            } };
            Style ButonStyle = new Style(typeof(Button)){ Setters = {
                new Setter(){Property = Button.CornerRadiusProperty, Value=20 },
                new Setter(){Property = Button.HeightRequestProperty, Value = 80 },
                new Setter(){Property = Button.WidthRequestProperty, Value = 80 }
            } };

            Label QRKodOkutLbl = new Label(){Text="QR KOD OKUT",Style = LabelStyle };
            // The embedded "\n" splits this caption over two lines, which the auto-height row 4
            // grows to fit.
            Label BugunOkuttugumLbl = new Label(){Text="BUGÜN OKUTTUĞUM\nQR KODLAR",Style = LabelStyle };
            Label CikisIzniLbl = new Label(){Text="ÇIKIŞ İZNİ BEKLEYENLER",Style = LabelStyle };

            Button QRKodOkutBtn = new Button(){Style = ButonStyle,Text="\uF81A",FontFamily=Fontlar.Fa_Light,TextColor=Color.White,FontSize=60,BackgroundColor=Renkler.Mavi };
            Button BugunOkuttugumBtn = new Button(){Style = ButonStyle,Text="\uF03A",FontFamily=Fontlar.Fa_Solid,TextColor=Color.White,FontSize=60,BackgroundColor=Renkler.Yesil };
            Button CikisIzniBtn = new Button(){Style = ButonStyle,Text="\uF1DA",FontFamily=Fontlar.Fa_Solid,TextColor=Color.White,FontSize=60,BackgroundColor=Renkler.Turuncu };

            // The handler is async so it can await the permission check and the alert before it
            // navigates or leaves.
            QRKodOkutBtn.Clicked += async (s, e) =>
            {
                // Without camera permission the user is sent to the app settings page, and the
                // scanner is not opened.
                if(!await YF.IzinVerildiMi(YF.Izinler.Kamera))
                {
                    await DisplayAlert("", "QR Kodu okutmak için uygulamanın kameranıza erişmesine izin verin!", "Tamam");
                    // The method returns after opening settings, so the user has to tap the button
                    // again once access is granted.
                    AppInfo.ShowSettingsUI();
                    return;
                }

                YF.YonlendirmeYap(Navigation, new PolisKayit_QRKodOkut());
            };
            // A new page instance is built on every tap, and its constructor starts its own data
            // load, so the list is fetched fresh each time.
            BugunOkuttugumBtn.Clicked += (s, e) => { YF.YonlendirmeYap(Navigation, new PolisKayit_BugunOkuttugumQRKodlar()); };
            CikisIzniBtn.Clicked += (s, e) => { YF.YonlendirmeYap(Navigation, new PolisKayit_CikisIzniBekleyenler()); };

            // Children.Add takes the column first and then the row, so (0, 1) is column 0, row 1.
            // The span of 3 set afterwards stretches each control across the spacer column and the
            // second 120 column.
            AnaGrid.Children.Add(QRKodOkutBtn, 0, 0);
            AnaGrid.Children.Add(QRKodOkutLbl, 0, 1);
            Grid.SetColumnSpan(QRKodOkutBtn, 3);
            Grid.SetColumnSpan(QRKodOkutLbl, 3);
            AnaGrid.Children.Add(BugunOkuttugumBtn, 0, 3);
            AnaGrid.Children.Add(BugunOkuttugumLbl, 0, 4);
            Grid.SetColumnSpan(BugunOkuttugumBtn, 3);
            Grid.SetColumnSpan(BugunOkuttugumLbl, 3);
            AnaGrid.Children.Add(CikisIzniBtn, 0, 6);
            AnaGrid.Children.Add(CikisIzniLbl, 0, 7);
            Grid.SetColumnSpan(CikisIzniBtn, 3);
            Grid.SetColumnSpan(CikisIzniLbl, 3);


            // The grid's CenterAndExpand options center it inside this filling stack. The
            // ScrollView takes effect once the three 120 rows, the captions, two 20 spacers, the
            // spacing and the padding are taller than the screen.
            StackLayout Stack = new StackLayout() { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
            Stack.Children.Add(AnaGrid);
            Content = new ScrollView()
            {
                Orientation = ScrollOrientation.Vertical,
                Content = Stack
            };
        }
    }
}
