/*
 * Builds the police-check home screen: three large icon buttons, each with a caption beneath,
 * stacked in one centred grid inside a vertical scroll view. The first button checks camera
 * permission before opening the QR scanning page. The other two open the list of codes scanned
 * today and the list of entries still awaiting an exit check. All navigation goes through
 * YF.YonlendirmeYap with this page's Navigation.
 */
using System;
namespace OtogarSistemiMobil._PolisKontrol
{
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public class PolisKontrol_AnaSayfa : ContentPage
    {
		public PolisKontrol_AnaSayfa()
		{
			YFios.SetIPhoneSafeArea(this); BackgroundColor = Renkler.SayfaArkaGri;
            Title = "Ana Sayfa";

            // Rows come in groups of three (a 120-unit button row, an auto-height caption row and
            // a 20-unit gap), with the final gap omitted, giving eight rows indexed 0 to 7.
            // Buttons sit in rows 0, 3 and 6 and captions in rows 1, 4 and 7.
            Grid grid = new Grid { RowSpacing = 3, ColumnSpacing = 3, Padding = 15, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand };

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // The three columns of 120, 20 and 120 add up to 260 units; every child spans all
            // three, so each button and caption is laid out across that full width rather than in
            // one column.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            // One shared label style gives bold, 15-point black text centred both ways, with the
            // font family chosen per platform through YF.OnPlatformumuz.
            Style style = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontFamilyProperty, Value = YF.OnPlatformumuz("Avenir", "sans-serif") }, new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold }, new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center }, new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center }, new Setter { Property = Label.FontSizeProperty, Value = 15 }, new Setter { Property = Label.TextColorProperty, Value = Color.Black } } };
            // The shared button style requests 80 by 80 with corner radius 20; each button then
            // sets its own glyph, icon font and background colour.
            Style buttonStyle = new Style(typeof(Button)) { Setters = { new Setter { Property = Button.CornerRadiusProperty, Value = 20 }, new Setter { Property = Button.HeightRequestProperty, Value = 80 }, new Setter { Property = Button.WidthRequestProperty, Value = 80 } } };

            Label lbl_QR = new Label { Text = "QR KOD OKUT", Style = style };
            // The embedded newline splits this caption over two lines, and the auto-height caption
            // row grows to fit it.
            Label lbl_BugunOkuttum = new Label { Text = "BUGÜN OKUTTUĞUM\nQR KODLAR", Style = style };
            Label lbl_CikisDenetimi = new Label { Text = "ÇIKIŞ DENETİMİ YAPILMAYANLAR", Style = style };
            Button button_QR = new Button { Style = buttonStyle, Text = "\uf81a", FontFamily = Fontlar.Fa_Light, TextColor = Color.White, FontSize = 60, BackgroundColor = Renkler.Mavi };
            Button button_BugunOkuttum = new Button { Style = buttonStyle, Text = "\uf03a", FontFamily = Fontlar.Fa_Solid, TextColor = Color.White, FontSize = 60, BackgroundColor = Renkler.Yesil };
            Button button_CikisDenetimi = new Button { Style = buttonStyle, Text = "\uf074", FontFamily = Fontlar.Fa_Solid, TextColor = Color.White, FontSize = 60, BackgroundColor = Renkler.Turuncu };
    
            // The handler is async so the permission check and the alert can be awaited before
            // navigating.
            button_QR.Clicked += async delegate
            {
                // If camera permission is not granted, the user is shown an alert and sent to the
                // app settings, and the scan page is not opened.
                if (!await YF.IzinVerildiMi(YF.Izinler.Kamera))
                {
                    await DisplayAlert("", "QR Kodu okutmak için uygulamanın kameranıza erişmesine izin verin!", "Tamam");
                    AppInfo.ShowSettingsUI();
                    return;
                }

                YF.YonlendirmeYap(Navigation, new PolisKontrol_QRKodOkut());
            };
            // These two buttons navigate at once, with no permission check.
            button_BugunOkuttum.Clicked += delegate
            {
                YF.YonlendirmeYap(Navigation, new PolisKontrol_BugunOkuttugumQRKodlar());
            };
            button_CikisDenetimi.Clicked += delegate
            {
                YF.YonlendirmeYap(Navigation, new PolisKontrol_CikisDenetimiBekleyenler());
            };

            // Grid.Children.Add(view, column, row) takes the column first, so (0, 3) means column
            // 0, row 3. The span calls that follow widen each item across all three columns.
            grid.Children.Add(button_QR, 0, 0);
            grid.Children.Add(lbl_QR, 0, 1);
            Grid.SetColumnSpan(button_QR, 3);
            Grid.SetColumnSpan(lbl_QR, 3);
            grid.Children.Add(button_BugunOkuttum, 0, 3);
            grid.Children.Add(lbl_BugunOkuttum, 0, 4);
            Grid.SetColumnSpan(button_BugunOkuttum, 3);
            Grid.SetColumnSpan(lbl_BugunOkuttum, 3);
            grid.Children.Add(button_CikisDenetimi, 0, 6);
            grid.Children.Add(lbl_CikisDenetimi, 0, 7);
            Grid.SetColumnSpan(button_CikisDenetimi, 3);
            Grid.SetColumnSpan(lbl_CikisDenetimi, 3);

            // The stack fills the page while the grid inside stays centred; the ScrollView keeps
            // every button reachable when the screen is shorter than the grid.
            StackLayout stck = new StackLayout() { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Children = { grid } };
			Content = new ScrollView { Orientation = ScrollOrientation.Vertical, Content = stck };
        }
    }
}
