/*
 * Scans the QR code on a report with the camera, sends the decoded text to the web service and,
 * depending on server-side switches, opens the trip details or shows a failure popup. The
 * constructor builds a layout in which the scanner host fills the whole grid. Dark translucent
 * boxes cover it except for a 256 by 256 framed window in the middle, and torch and camera-switch
 * buttons sit at the bottom. OnAppearing checks camera permission, then starts the scanner and
 * attaches it; OnDisappearing stops and detaches it, so scanning happens only while the page is
 * visible. IslemYap receives each scanned code as a string.
 */
using Rg.Plugins.Popup.Pages;
using Syncfusion.Licensing;
using System;
using System.Dynamic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using ZXing.Net.Mobile.Forms;

namespace OtogarSistemiMobil._PolisKontrol
{
    public class PolisKontrol_QRKodOkut : ContentPage
    {
        public static bool DInitle = false;
        QROkutView zx;
        ContentView zxCV;
        public PolisKontrol_QRKodOkut()
        {
            {
                Title = "QR Kod Okut";
                Label lbl = new Label
                {
                    Text = "Tutanağın üzerindeki QR kodu okutun",
                    TextColor = Renkler.Beyaz,
                    FontSize = FontSizelar.Buyuk18,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                // IslemYap is handed to the scanner view, which is created once and then attached
                // to or detached from zxCV as the page appears and disappears.
                zx = new QROkutView(IslemYap);
                // The host starts empty; the scanner is placed in it only after the permission
                // check in OnAppearing.
                zxCV = new ContentView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                Button btn_flas = new Button
                {
                    FontFamily = Fontlar.Fa_Solid,
                    Text = "\uF0E7",
                    BackgroundColor = Renkler.Mavi,
                    HeightRequest = 50,
                    WidthRequest = 50,
                    TextColor = Renkler.Beyaz,
                    FontSize = FontSizelar.Buyuk25,
                    CornerRadius = 25,
                    VerticalOptions = LayoutOptions.End
                };
                btn_flas.Clicked += (s, e) =>
                {
                    // The colour flips on every tap alongside ToggleTorch and is not read back
                    // from the device: blue is the starting state, green the toggled one.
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
                Button btn_CameraChange = new Button
                {
                    FontFamily = Fontlar.Fa_Solid,
                    Text = "\uF079",
                    BackgroundColor = Renkler.Mavi,
                    HeightRequest = 50,
                    WidthRequest = 50,
                    TextColor = Renkler.Beyaz,
                    FontSize = FontSizelar.Buyuk25,
                    CornerRadius = 25,
                    VerticalOptions = LayoutOptions.End
                };
                btn_CameraChange.Clicked += (s, e) =>
                {
                    // The scanner is detached, its option changed, and then reattached. A null
                    // option stays null, while a set value is inverted.
                    zxCV.Content = null;
                    zx.Options.UseFrontCameraIfAvailable = zx.Options.UseFrontCameraIfAvailable.HasValue ? !zx.Options.UseFrontCameraIfAvailable.Value : (bool?)null;
                    zxCV.Content = zx;
                };


                Grid gridButton = new Grid
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Padding = 10,
                    Margin = new Thickness(0, 0, 0, 15)
                };
                gridButton.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                gridButton.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                gridButton.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                gridButton.Children.Add(btn_flas, 0, 0);
                gridButton.Children.Add(btn_CameraChange, 1, 0);

                // The grid has three columns (star, 256, star) and four rows (star, 256, star,
                // auto), so the middle cell is the scan window.
                Grid grid = new Grid { Padding = 0, ColumnSpacing = 0, RowSpacing = 0, };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(256) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(256) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // The SetColumnSpan calls below select children by index, so they depend on this
                // exact order of adds: 0 scanner host, 1 top box, 2 label, 3 left box, 4 frame, 5
                // right box, 6 and 7 lower boxes, 8 buttons.
                grid.Children.Add(zxCV, 0, 0);
                Grid.SetColumnSpan(zxCV, 3);
                Grid.SetRowSpan(zxCV, 4);
                grid.Children.Add(new BoxView { Color = Renkler.Siyah, Opacity = 0.8 }, 0, 0);
                grid.Children.Add(lbl, 0, 0);
                Grid.SetColumnSpan(grid.Children[1], 3);
                Grid.SetColumnSpan(grid.Children[2], 3);
                grid.Children.Add(new BoxView { Color = Renkler.Siyah, Opacity = 0.8 }, 0, 1);
                grid.Children.Add(new Frame { BackgroundColor = Renkler.Transparent, BorderColor = Renkler.Mavi, HasShadow = false, Padding = 0, IsClippedToBounds = true }, 1, 1);
                grid.Children.Add(new BoxView { Color = Renkler.Siyah, Opacity = 0.8 }, 2, 1);
                grid.Children.Add(new BoxView { Color = Renkler.Siyah, Opacity = 0.8 }, 0, 2);
                Grid.SetColumnSpan(grid.Children[6], 3);
                grid.Children.Add(new BoxView { Color = Renkler.Siyah, Opacity = 0.8 }, 0, 3);
                Grid.SetColumnSpan(grid.Children[7], 3);
                // The buttons share the last, auto-height row with the bottom overlay box and are
                // drawn above it.
                grid.Children.Add(gridButton, 0, 3);
                Grid.SetColumnSpan(grid.Children[8], 3);
                Content = new ScrollView { Content = grid };
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The scanner is stopped and removed from the host, so the camera is released while
            // the page is hidden.
            zx.IsAnalyzing = false;
            zx.IsScanning = false;
            zxCV.Content = null;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Without camera permission the page removes itself, explains why and opens the app's
            // settings screen.
            if (await YF.KameraIzniVarMi())
            {
                zx.IsAnalyzing = true;
                zx.IsScanning = true;
                zxCV.Content = zx;
            }
            else
            {
                Navigation.RemovePage(this);
                await DisplayAlert("", "QR Kodu okutmak için uygulamanın kameranıza erişmesine izin verin!", "Tamam");
                AppInfo.ShowSettingsUI();
            }
        }
        /// <summary>
        /// The service call runs without an await, and the loading screen is closed before the
        /// sound and any further checks in both branches.
        /// </summary>
        public async void IslemYap(string GelenKod)
        {
            await LoadingEkrani.Ac("");
            mo_SonucInt donen = WebServis.Insert_PolisKontrol_QRKodOkut(GelenKod);
            if (donen.Sonuc)
            {
                LoadingEkrani.Kapat();
                YF.SesCal_Basarili();
                mo_SonucInt sonuc = WebServis.Get_SeferBilgileriYonlendirmeAcikMiOlumlu();
                // Navigation happens only when the switch call succeeds and returns exactly 1;
                // donen.Veri is used as the trip id.
                if (sonuc.Sonuc && sonuc.Veri == 1)
                {
                    int SeferId = donen.Veri;
                    YF.YonlendirmeYap(Navigation, new PolisKontrol_SeferBilgileri(SeferId, "Olumlu"));
                }
            }
            else
            {
                LoadingEkrani.Kapat();
                YF.SesCal_Hata();
                mo_SonucInt sonuc = WebServis.Get_SeferBilgileriUyariAcikMiOlumsuz();
                if (sonuc.Sonuc && sonuc.Veri == 1)
                {
                    // The popup shows the service's error message; only when its button is pressed
                    // is the second switch checked, and then donen.Veri is used as the trip id.
                    await Navigation.PushPopupAsync(new Popup_Sonuc_Olumsuz(donen.HataMesaji, "Tamam", new Command(() =>
                    {
                        mo_SonucInt sonuc1 = WebServis.Get_SeferBilgileriYonlendirmeAcikMiOlumsuz();
                        if (sonuc1.Sonuc && sonuc1.Veri == 1)
                        {
                            int SeferId = donen.Veri;
                            YF.YonlendirmeYap(Navigation, new PolisKontrol_SeferBilgileri(SeferId, "Olumsuz"));
                        }
                    })), true);
                }
            }
        }
    }
}
