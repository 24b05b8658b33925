/*
 * Reads QR codes with the camera and sends each decoded code to the web service, then plays a
 * sound and may show a result popup. The constructor layers a grid so that the QROkutView zx,
 * hosted in zxCV, lies under semi-transparent black boxes. These leave only a 256 by 256 centre
 * window uncovered, outlined by a frame, and a bottom row holds torch and camera-switch buttons.
 * zx is put into zxCV only in OnAppearing, after the camera permission check, and taken out again
 * in OnDisappearing. Each decoded code reaches IslemYap through the callback given to zx.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;

namespace OtogarSistemiMobil._PolisKayit
{
    public class PolisKayit_QRKodOkut : ContentPage
    {
        public static bool DInitle;

        QROkutView zx;

        /// <summary>
        /// Holder for zx; setting its Content to null detaches zx from the page.
        /// </summary>
        ContentView zxCV;

        public PolisKayit_QRKodOkut()
        {
            Title = "QR Kod Okut";

            Label durum = new Label
            {
                Text = "Tutanağın üzerindeki QR kodu okutun",
                TextColor = Renkler.Beyaz,
                FontSize = FontSizelar.Buyuk18,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
            };

            // The callback passes each decoded text straight to IslemYap.
            zx = new QROkutView(kod => IslemYap(kod));

            zxCV = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            Button btn_flas = new Button
            {
                FontFamily = Fontlar.Fa_Solid,
                Text = "\uf0e7",
                BackgroundColor = Renkler.Mavi,
                HeightRequest = 50,
                WidthRequest = 50,
                TextColor = Renkler.Beyaz,
                FontSize = FontSizelar.Buyuk25,
                CornerRadius = 25,
                VerticalOptions = LayoutOptions.End,
            };
            // The button colour is the only record of torch state: it flips between blue and green
            // in step with each ToggleTorch call.
            btn_flas.Clicked += (s, e) =>
            {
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

            Button btnDegistir = new Button
            {
                FontFamily = Fontlar.Fa_Solid,
                Text = "\uf079",
                BackgroundColor = Renkler.Mavi,
                HeightRequest = 50,
                WidthRequest = 50,
                TextColor = Renkler.Beyaz,
                FontSize = FontSizelar.Buyuk25,
                CornerRadius = 25,
                VerticalOptions = LayoutOptions.End,
            };
            btnDegistir.Clicked += (s, e) =>
            {
                // Switches between front and back camera; zx is taken out of zxCV while the option
                // changes and put back afterwards.
                zxCV.Content = null;
                zx.Options.UseFrontCameraIfAvailable = !zx.Options.UseFrontCameraIfAvailable;
                zxCV.Content = zx;
            };

            Grid gridForm = new Grid
            {                
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = 10,
                Margin = new Thickness (0,0,0,15),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width=new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition { Width=new GridLength(1, GridUnitType.Auto) }
                },
                RowDefinitions =
                {
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto) }
                }
            };
            gridForm.Children.Add(btn_flas, 0, 0);
            gridForm.Children.Add(btnDegistir, 1, 0);

            // Three columns (star, fixed 256, star) and four rows (star, fixed 256, star, auto for
            // the buttons), so cell 1,1 is the centred square window.
            Grid gridAna = new Grid
            {
                Padding = 0,
                ColumnSpacing = 0,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width=new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width=256 },
                    new ColumnDefinition { Width=new GridLength(1, GridUnitType.Star) },
                },
                RowDefinitions =
                {
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition{ Height = 256 },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Auto)}
                }
            };
            // Spanning all twelve cells puts the camera image under every overlay added below.
            gridAna.Children.Add(zxCV, 0, 0);
            Grid.SetColumnSpan(zxCV, 3);
            Grid.SetRowSpan(zxCV, 4);

            // The top row is darkened across all three columns, and the instruction label sits on
            // top of it.
            BoxView UsteKaralti = new BoxView { Color = Renkler.Siyah, Opacity = 0.8 };
            gridAna.Children.Add(UsteKaralti, 0, 0);
            gridAna.Children.Add(durum, 0, 0);
            Grid.SetColumnSpan(UsteKaralti, 3);
            Grid.SetColumnSpan(durum, 3);
            // Dark boxes at column 0 and column 2 of row 1 leave only the centre cell uncovered.
            gridAna.Children.Add(new BoxView { Color = Renkler.Siyah, Opacity = 0.8 }, 0, 1);
            // A transparent frame with a blue border outlines the uncovered window.
            gridAna.Children.Add(new Frame
            {
                BackgroundColor = Renkler.Transparent,
                BorderColor = Renkler.Mavi,
                HasShadow = false,
                Padding = 0,
                IsClippedToBounds = true
            }, 1, 1);
            gridAna.Children.Add(new BoxView { Color = Renkler.Siyah, Opacity = 0.8 }, 2, 1);
            BoxView AltaKaralti = new BoxView { Color = Renkler.Siyah, Opacity = 0.8 };
            gridAna.Children.Add(AltaKaralti, 0, 2);
            Grid.SetColumnSpan(AltaKaralti, 3);
            // Darkens the button row; gridForm is added after it, so the buttons are drawn above
            // the box.
            BoxView altBos = new BoxView() { Color = Renkler.Siyah, Opacity = 0.8 };
            gridAna.Children.Add(altBos, 0, 3);
            Grid.SetColumnSpan(altBos, 3);
            gridAna.Children.Add(gridForm, 0, 3);
            Grid.SetColumnSpan(gridForm, 3);

            Content = new ScrollView { Content = gridAna };
        }

        /// <summary>
        /// Stops analysing and scanning and detaches zx, so the camera is not used while the page
        /// is hidden.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            zx.IsAnalyzing = false;
            zx.IsScanning = false;

            zxCV.Content = null;
        }

        /// <summary>
        /// If camera permission is granted, scanning is switched on and zx is attached. Otherwise
        /// the page removes itself from the navigation stack, shows an alert and opens the app
        /// settings.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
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
        /// Has three outcomes. On Sonuc true, a success sound plays and a positive popup can show
        /// BasariliMesaji. On Sonuc false with a non-empty BasariliMesaji, a success sound plays
        /// with a negative popup showing that message. In the remaining case an error sound plays
        /// with a negative popup showing HataMesaji. Each popup appears only if its own web-service
        /// flag call succeeds and returns Veri == 1.
        /// </summary>
        public async void IslemYap(string GelenKod)
        {
            await LoadingEkrani.Ac("");

            // Synchronous call made once for each decoded code passed in; the loading overlay is
            // closed in every branch before any sound or popup.
            mo_SonucBool SonucNesnesi = WebServis.Insert_PolisKayit_QRKodOkut(GelenKod);
            if (SonucNesnesi.Sonuc)
            {
                LoadingEkrani.Kapat();
                YF.SesCal_Basarili();
                mo_SonucInt PopupGoster = WebServis.Get_PolisKayit_PopupAcikMiOlumlu();
                if (PopupGoster.Sonuc && PopupGoster.Veri == 1)
                {
                    // The popup's command is empty, so dismissing it does nothing further.
                    await Navigation.PushPopupAsync(new Popup_Sonuc_Olumlu(SonucNesnesi.BasariliMesaji, "Tamam", new Command(() =>
                    {
                    })));
                }
            }
            else
            {
                LoadingEkrani.Kapat();
                if (!string.IsNullOrEmpty(SonucNesnesi.BasariliMesaji))
                {
                    YF.SesCal_Basarili();
                    mo_SonucInt PopupGoster = WebServis.Get_PolisKayit_PopupAcikMiOlumsuzBasarili();
                    if (PopupGoster.Sonuc && PopupGoster.Veri == 1)
                    {
                        await Navigation.PushPopupAsync(new Popup_Sonuc_Olumsuz(SonucNesnesi.BasariliMesaji, "Tamam", new Command(() =>
                        {
                        })));
                    }
                }
                else
                {
                    YF.SesCal_Hata();
                    mo_SonucInt PopupGoster = WebServis.Get_PolisKayit_PopupAcikMiOlumsuzHata();
                    if (PopupGoster.Sonuc && PopupGoster.Veri == 1)
                    {
                        await Navigation.PushPopupAsync(new Popup_Sonuc_Olumsuz(SonucNesnesi.HataMesaji, "Tamam", new Command(() =>
                        {
                        })));
                    }
                }
            }
        }
    }
}
