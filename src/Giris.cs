/*
 * Builds the login page: a phone-number entry, a password entry, a remember-me switch and a
 * sign-in button, all in a single-column grid. Pressing the button disables it, then checks the
 * fields and the network, then calls WebServis.Get_KullaniciGirisYap. On success it stores the
 * phone number and the returned token in Preferences, and the password in SecureStorage when the
 * switch is on. It then loads user details and replaces the main page with AnaSayfa inside a
 * NavigationPage. Every failure path goes through HataVerGeriDon, which re-enables the button and
 * shows an alert.
 */
using FFImageLoading.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    public class Giris : ContentPage
    {
        #region Değişkenler-Veri

        public static bool DInitle = false;

        #endregion

        #region Değişkenler-Görsel

        Image Resim;
        Label Label_TelefonNo, Label_Sifre;
        EntryCizgisiz Entry_TelefonNo, Entry_Sifre;
        Button Button_Giris;
        Switch BeniHatirla;
        StackLayout SL_BeniHatirla;

        #endregion

        #region Kurucu Metot

        public Giris()
        {
            this.BackgroundColor = Renkler.SayfaArkaGri;

            Resim = new Image() { Source = Ikonlar.Logo_Yatay, WidthRequest = 300, Margin = new Thickness(0, 40) };

            Label_TelefonNo = new Label() { Text = "Telefon No", FontSize = FontSizelar.Buyuk16, FontFamily = Fontlar.univers };
            Label_TelefonNo.Margin = YF.OnPlatformumuz(new Thickness(15, 0, 0, 0), new Thickness(18, 0, 0, 0));

            // MaxLength 10 limits the phone number to ten characters.
            Entry_TelefonNo = new EntryCizgisiz() { FontSize = FontSizelar.Buyuk16, FontFamily = Fontlar.univers, Keyboard = Keyboard.Numeric, MaxLength = 10 };
            // Only on iOS do the entries get an explicit height of 40; other platforms keep the
            // default.
            if (Device.RuntimePlatform == "iOS") { Entry_TelefonNo.HeightRequest = 40; }
            // If the text holds a space or an apostrophe, the last character is removed and
            // written back. That assignment fires TextChanged again, so removal repeats until
            // neither character is left: typing "555 " gives "555".
            Entry_TelefonNo.TextChanged += (s, e) =>
            {
                var Metin = Entry_TelefonNo.Text;
                if (Metin.Contains(" ") || Metin.Contains("'"))
                {
                    Metin = Metin.Remove(Metin.Length - 1);
                    Entry_TelefonNo.Text = Metin;
                }
            };

            Label_Sifre = new Label() { Text = "Şifre", FontSize = FontSizelar.Buyuk16, FontFamily = Fontlar.univers };
            Label_Sifre.Margin = YF.OnPlatformumuz(new Thickness(15, 5, 0, 0), new Thickness(18, 5, 0, 0));

            Entry_Sifre = new EntryCizgisiz() { FontSize = FontSizelar.Buyuk16, FontFamily = Fontlar.univers, IsPassword = true };
            if (Device.RuntimePlatform == "iOS") { Entry_Sifre.HeightRequest = 40; }

            BeniHatirla = new Switch() { IsToggled = true };

            SL_BeniHatirla = new StackLayout()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label () { Text = "Beni Hatırla", FontSize = FontSizelar.Buyuk16, FontFamily = Fontlar.univers, VerticalTextAlignment = TextAlignment.Center },
                    BeniHatirla
                }
            };

            Button_Giris = new Button()
            {
                Text = "Giriş Yap",
                FontSize = FontSizelar.Buyuk16,
                FontFamily = Fontlar.univers,
                TextColor = Color.White,
                BackgroundColor = Renkler.Mavi,
                HeightRequest = 45,
                CornerRadius = 15
            };
            Button_Giris.Clicked += Button_Giris_Clicked;

            // The children below use fixed row indexes. Row 0 holds the logo and row 1 is a
            // zero-height spacer. Row 2 holds the phone label and row 3 its 45-unit frame. Row 4
            // holds the password label and row 5 its 45-unit frame. Row 6 is a 10-unit gap, row 7
            // the button, and row 8 the remember-me row, which takes the remaining space.
            // Inserting a row means shifting every later index.
            Grid Grid1 = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(0) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(45) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(45) },
                    new RowDefinition { Height = new GridLength(10) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                },
                Children =
                {
                    {Resim,0,0 },
                    {Label_TelefonNo,0,2 },
                    {new Frame ()
                    {
                        // On iOS the frame's shadow is turned off, and on other platforms it is
                        // kept, based on App.Global_Platform.
                        Content = Entry_TelefonNo,
                        CornerRadius = 15,
                        Padding = new Thickness(15,0),
                        HasShadow = App.Global_Platform == "iOS" ? false : true
                    },0,3 },
                    {Label_Sifre,0,4 },
                    {new Frame ()
                    {
                        Content = Entry_Sifre,
                        CornerRadius = 15,
                        Padding = new Thickness(15,0),
                        HasShadow = App.Global_Platform == "iOS" ? false : true
                    },0,5 },
                    {Button_Giris,0,7 },
                    {SL_BeniHatirla,0,8 }
                }
            };

            this.Content = Grid1;
            this.Padding = new Thickness(45, 45, 45, 15);
        }


        #endregion
        /// <summary>
        /// The button is re-enabled before the alert, so every early return in Button_Giris_Clicked
        /// leaves it usable again. Because this is async void, callers continue without waiting for
        /// the alert to close.
        /// </summary>
        private async void HataVerGeriDon(string HataMesaji)
        {

            Button_Giris.IsEnabled = true;
            await DisplayAlert("Uyarı", HataMesaji, "Tamam");
        }
        private async void Button_Giris_Clicked(object sender, EventArgs e)
        {
            // Disabling the button first stops repeated taps from starting a second login while
            // this one runs. Each failure path re-enables it, and success replaces the page.
            Button_Giris.IsEnabled = false;

            // Rejects the attempt when either entry has never held text (null).
            if (Entry_TelefonNo.Text == null || Entry_Sifre.Text == null)
            {
                HataVerGeriDon("Telefon Numarası ve Şifre Giriniz!");
                return;
            }

            // Any state other than NetworkAccess.Internet goes to the else branch, which shows a
            // connection message.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    // Giris

                    await LoadingEkrani.Ac("Giriş Yapılıyor");

                    // The result is returned directly rather than awaited. When Sonuc is false,
                    // its HataMesaji is shown to the user; otherwise Veri carries the security
                    // token.
                    mo_SonucString KullaniciGirisKontrol = WebServis.Get_KullaniciGirisYap(Entry_TelefonNo.Text, Entry_Sifre.Text);
                    if (KullaniciGirisKontrol.Sonuc == false)
                    {
                        // On each path the loading screen is closed before the alert is shown.
                        LoadingEkrani.Kapat();
                        HataVerGeriDon(KullaniciGirisKontrol.HataMesaji);
                        return;
                    }

                    string GuvenlikToken = KullaniciGirisKontrol.Veri;

                    // The phone number and token go to Preferences. The password is written only
                    // to SecureStorage, and only when the remember-me switch is on.
                    Preferences.Set("TelefonNo", Entry_TelefonNo.Text);
                    Preferences.Set("GuvenlikToken", GuvenlikToken);

                    if (BeniHatirla.IsToggled == true)
                    {
                        await SecureStorage.SetAsync("Sifre", Entry_Sifre.Text);
                    }

                    // User details for this phone number are loaded before AnaSayfa is created.
                    App.KullaniciBilgileri_Doldur(Entry_TelefonNo.Text);

                    WebServis.Set_LogMobil(App.Global_LogId, "");
                    LoadingEkrani.Kapat();
                    // Replacing MainPage discards the login page, so back navigation cannot return
                    // to it.
                    Application.Current.MainPage = new NavigationPage(new AnaSayfa()) { BarTextColor = Color.Black };
                }
                catch (Exception)
                {
                    // Any exception from the service calls, storage or page construction ends here
                    // with one generic message, and the exception itself is discarded.
                    LoadingEkrani.Kapat();
                    HataVerGeriDon("İlk veriler yüklenirken hata oluştu!");
                    return;
                }


            }
            else
            {
                //No internet
                HataVerGeriDon("Uygulama için internet bağlantısı gereklidir!");
                return;
            }

        }
    }
}
