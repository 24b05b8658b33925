/*
 * Runs a full-screen QR scanner that sends each decoded code to WebServis.Insert_Dernek_QRKodOkut
 * and shows the result in a popup. The scanner view is created once, but it is attached to its
 * host ContentView only while the page is visible. OnAppearing checks camera permission and starts
 * scanning, and OnDisappearing stops scanning and detaches the view. A layered grid darkens
 * everything around a 256-unit square window and holds a torch button and a camera-switch button
 * at the bottom.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace OtogarSistemiMobil._Dernek
{
    public class Dernek_QRKodOkut : ContentPage
    {
        public static bool DInitle;

        /// <summary>
        /// Kept as fields because the lifecycle overrides and the button handlers start, stop,
        /// reconfigure and re-attach the same scanner and host.
        /// </summary>
        private QROkutView zx;
        private ContentView zxCV;

        public Dernek_QRKodOkut()
        {
            #region Sayfa Ayarları 
            this.Title = "QR Kod Okut";
            #endregion


            #region Lablelar
            Label lbl_title = new Label { Text = "Tutanağın üzerindeki QR kodu okutun", TextColor = Renkler.Beyaz, FontSize = FontSizelar.Buyuk18, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center };
            #endregion

            #region QR Kod Okuma Aktivitesi
            // The callback receives each decoded string and passes it straight to IslemYap.
            zx = new QROkutView((string kod) =>
            {
                IslemYap(kod);
            });

            zxCV = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            #endregion

            #region Butonlar
            Button btn_flas = new Button { FontFamily = Fontlar.Fa_Solid, Text = "\uF0E7", BackgroundColor = Renkler.Mavi, HeightRequest = 50, WidthRequest = 50, TextColor = Renkler.Beyaz, FontSize = FontSizelar.Buyuk25, CornerRadius = 25, VerticalOptions = LayoutOptions.End };
            btn_flas.Clicked += (s, e) =>
            {

                // The button colour flips between blue and green on every press, alongside
                // ToggleTorch. It is not read back from the camera.
                if (btn_flas.BackgroundColor == Renkler.Mavi)
                {
                    btn_flas.BackgroundColor = Renkler.Yesil;
                }
                else
                {
                    btn_flas.BackgroundColor = Renkler.Mavi;
                }
                zx.ToggleTorch();
            };

            Button btn_Farkli = new Button { FontFamily = Fontlar.Fa_Solid, Text = "\uF079", BackgroundColor = Renkler.Mavi, HeightRequest = 50, WidthRequest = 50, TextColor = Renkler.Beyaz, FontSize = FontSizelar.Buyuk25, CornerRadius = 25, VerticalOptions = LayoutOptions.End };
            btn_Farkli.Clicked += (s, e) =>
            {
                // The scanner is detached before UseFrontCameraIfAvailable is flipped and attached
                // again afterwards, so the view is re-added with the new camera choice.
                zxCV.Content = null;

                this.zx.Options.UseFrontCameraIfAvailable = !this.zx.Options.UseFrontCameraIfAvailable;

                zxCV.Content = zx;
            };
            #endregion

            #region Grid Butonlar
            Grid grd_Buttons = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = 10,
                Margin = new Thickness(0, 0, 0, 15),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto)},
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto)}
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto)}
                }
            };

            grd_Buttons.Children.Add(btn_flas, 0, 0);
            grd_Buttons.Children.Add(btn_Farkli, 1, 0);
            #endregion

            #region Grid Ana
            // The center cell at column 1, row 1 is fixed at 256 by 256. The star rows and columns
            // split the remaining space evenly, and the last Auto row fits the button bar.
            Grid GRDana = new Grid
            {
                Padding = 0,
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(256,GridUnitType.Absolute)},
                    new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star)}
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1,GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(256,GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(1,GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(1,GridUnitType.Auto)},
                }
            };

            // The scanner host is added first and spans all 3 columns and 4 rows. Later children
            // draw above it in the order they are added, so they overlay the camera preview.
            GRDana.Children.Add(zxCV, 0, 0);
            Grid.SetColumnSpan(zxCV,3);
            Grid.SetRowSpan(zxCV,4);

            BoxView box_Ust = new BoxView { Color = Renkler.Siyah,Opacity = 0.8};
            GRDana.Children.Add(box_Ust, 0, 0);
            GRDana.Children.Add(lbl_title, 0, 0);
            Grid.SetColumnSpan(box_Ust,3);
            Grid.SetColumnSpan(lbl_title,3);
         

            // Row 1 has dark boxes to the left and right of a transparent blue-bordered Frame, so
            // only the central 256 square shows the preview unshaded. Rows 0, 2 and 3 are shaded
            // across the full width.
            GRDana.Children.Add(new BoxView { Color = Renkler.Siyah, Opacity = 0.8 }, 0, 1); 
            GRDana.Children.Add(new Frame { BackgroundColor = Renkler.Transparent,BorderColor = Renkler.Mavi,HasShadow=false, Padding = 0,IsClippedToBounds=true}, 1, 1);
            GRDana.Children.Add(new BoxView { Color = Renkler.Siyah, Opacity = 0.8 }, 2, 1);

            BoxView box_Orta = new BoxView { Color = Renkler.Siyah, Opacity = 0.8 };
            GRDana.Children.Add(box_Orta, 0, 2);
            Grid.SetColumnSpan(box_Orta,3);

            BoxView box_Alt = new BoxView { Color = Renkler.Siyah, Opacity = 0.8 };
            GRDana.Children.Add(box_Alt, 0, 3);
            Grid.SetColumnSpan(box_Alt,3);

            // The button bar shares row 3 with box_Alt and is added after it, so the bar sits on
            // top.
            GRDana.Children.Add(grd_Buttons, 0, 3);
            Grid.SetColumnSpan(grd_Buttons, 3);
            #endregion

            Content = new ScrollView
            {
                Content = GRDana
            };
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // OnAppearing sets all three of these again, so the scanner restarts each time the
            // page returns.
            zx.IsAnalyzing = false;
            zx.IsScanning = false;
            zxCV.Content = null;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Scanning starts only when YF.KameraIzniVarMi reports permission. Attaching zx to
            // zxCV is what puts the preview on screen.
            bool kameraYayinlandiMi = await YF.KameraIzniVarMi();

            if (kameraYayinlandiMi)
            {
                zx.IsAnalyzing = true;
                zx.IsScanning = true;
                zxCV.Content = zx;
            }
            else
            {
                // Without permission, the page removes itself from the navigation stack before
                // showing the alert. AppInfo.ShowSettingsUI then opens the app's settings so the
                // user can grant camera access.
                Navigation.RemovePage(this);

                await DisplayAlert("", "QR Kodu okutmak için uygulamanın kameranıza erişmesine izin verin!", "Tamam");

                AppInfo.ShowSettingsUI();
            }
        }

        public async void IslemYap(string GelenKod)
        {
            // The loading screen opens before the web call and is closed in both branches before
            // the popup is pushed.
            await LoadingEkrani.Ac("");

            mo_SonucBool result = WebServis.Insert_Dernek_QRKodOkut(GelenKod);

            if (result.Sonuc)
            {
                LoadingEkrani.Kapat();
                // Success shows BasariliMesaji and failure shows HataMesaji from the same
                // mo_SonucBool. Both popups get a Command that does nothing when pressed.
                await Navigation.PushPopupAsync(new Popup_Sonuc_Olumlu(result.BasariliMesaji, "Tamam", new Command(() => { })));
                return;
            }

            LoadingEkrani.Kapat();
            await Navigation.PushPopupAsync(new Popup_Sonuc_Olumsuz(result.HataMesaji, "Tamam", new Command(() => { })));
        }

    }
}
