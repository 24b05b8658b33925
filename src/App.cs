/*
 * Starts the mobile app. It registers the component license, builds the year list, records the
 * network state and then runs a startup sequence that picks the first page. With a connection,
 * that sequence loads login and system settings from the server. In auto-login mode it signs in
 * with a fixed account; otherwise it checks for a mandatory update and signs in with the phone
 * number and password remembered on the device. It then fills the static user fields and sends a
 * device log entry in the background, and those fields act as shared state for the rest of the
 * app.
 */
using Syncfusion.Licensing;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace OtogarSistemiMobil
{
    public class App : Application
    {
        #region Global Degisken
        /// <summary>
        /// Compared with the server's latest version in GuncellemeVarMi and placed before "Evet"
        /// when testing the auto-login flag, so changing it affects both checks.
        /// </summary>
        public static int Versiyon = 21;

        //MobileLog-------
        public static int Global_LogId = 0;

        //Kullanici Bilgileri-------
        public static int Global_KullaniciId = 0;
        public static string Global_Adi = "";
        public static string Global_Soyadi = "";
        public static string Global_Gorevi = "";
        public static string Global_EPosta = "";
        public static string Global_TelefonNo = "";
        public static string Global_FotoURL = "";
        public static int Global_MobilYetki = 0;

        //Cihaz Bilgileri-------
        public static string Global_Platform = "";
        public static string GlobalCihaz_MarkaModel = "";

        //Giris Bilgileri-------
        public static string Giris_OtoGiris = "";
        public static int Giris_SQLdekiSonSurum = 0;
        public static string Giris_ZorunluMu = "";

        public static string Ayar_OA_Yardim = "";

        /// <summary>
        /// Updated by the constructor and by the connectivity handler; SistemiHazirla and
        /// LogMobileYaz make no server calls while it is false.
        /// </summary>
        public static bool InternetBaglantisiVarmi = false;
        public static string UygulamaMagazasiLinki = "";
        /// <summary>
        /// True when the last startup attempt ran without a connection. The connectivity handler
        /// reruns startup only while it is true, and a connected run sets it back to false.
        /// </summary>
        public static bool AcilistaInternetYok = false;

        /// <summary>
        /// Holds each year from 2023 through the device's current year. If the clock reads two
        /// years past 2023, it has three entries; a clock set earlier than 2023 leaves it empty.
        /// </summary>
        public static List<int> Yillar = new();
        #endregion

        public App()
        {
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

            // The list is static, so without clearing it a second App instance would append the
            // years again.
            Yillar.Clear();
            int i = 2023;
            while (i <= DateTime.Now.Year)
            {
                Yillar.Add(i);
                i++;
            }

            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                InternetBaglantisiVarmi = true;
            }
            else
            {
                InternetBaglantisiVarmi = false;
            }

            Global_Platform = Device.RuntimePlatform;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;   //Internet degisirse bu ckonu calisitiriyor

            // Both global handlers show the no-connection popup, whatever the exception was.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            // The loading page is set first so that a page exists before SistemiHazirla replaces
            // it.
            Current.MainPage = PageYukleniyorPage("Otogar Sistemi açılıyor...");
            SistemiHazirla();
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            YF.InternetBaglantiYokPopupGoster();
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            YF.InternetBaglantiYokPopupGoster();
        }

        /// <summary>
        /// Runs from the constructor and again from the connectivity handler after an offline
        /// start. Any exception from the server or storage calls ends in the error page.
        /// </summary>
        private void SistemiHazirla()
        {
            try
            {
                if (InternetBaglantisiVarmi)
                {
                    // These must run before OtoGirisAcikMi and GuncellemeVarMi, which read the
                    // fields they set; their return values are not checked here.
                    GirisAyarlarini_Doldur();
                    SistemAyarlarini_Doldur();

                    if (OtoGirisAcikMi())
                    {
                        // In auto-login mode, a fixed phone number and password are used instead
                        // of the remembered ones. On success, KullaniciGirisYapmisMi writes that
                        // number and password to device storage, replacing what was there. This
                        // branch skips both the update check and the store link.
                        if (KullaniciGirisYapmisMi("5999999999", "1"))
                        {
                            KullaniciBilgileri_Doldur("5999999999");
                        }

                        LogMobileYaz();
                    }
                    else
                    {
                        // A mandatory update stops startup here: the update page stays, and no
                        // sign-in or log entry happens.
                        if (GuncellemeVarMi())
                        {
                            Current.MainPage = GuncellemeVarHataEkrani();
                            return;
                        }

                        // An empty default means there is no remembered login, and
                        // KullaniciGirisYapmisMi then returns false without calling the server.
                        string YaziliTelefonNo = Xamarin.Essentials.Preferences.Get("TelefonNo", "");
                        // The password is kept in secure storage; one left in plain preferences by an
                        // older version is read once and removed from there.
                        string YaziliSifre = Xamarin.Essentials.SecureStorage.GetAsync("Sifre").Result ?? Xamarin.Essentials.Preferences.Get("Sifre", "");
                        Xamarin.Essentials.Preferences.Remove("Sifre");
                        // Set only in this branch, so it stays empty in auto-login mode.
                        UygulamaMagazasiLinki = YF.OnPlatformumuz("https://itunes.apple.com/tr/app/id111111?l=tr&mt=8", "https://play.google.com/store/apps/details?id=com.11111");

                        if (KullaniciGirisYapmisMi(YaziliTelefonNo, YaziliSifre))
                        {
                            KullaniciBilgileri_Doldur(YaziliTelefonNo);
                        }

                        LogMobileYaz();
                    }

                    AcilistaInternetYok = false;
                }
                else
                {
                    AcilistaInternetYok = true;
                }

                // A loaded user id means the user is signed in. Otherwise an offline start keeps
                // the remembered login, while a connected start that failed to sign in clears it
                // through CikisYap.
                if (Global_KullaniciId > 0)
                {
                    Current.MainPage = new NavigationPage(new AnaSayfa()) { BarTextColor = Color.Black };
                }
                else if (AcilistaInternetYok)
                {
                    // The remembered login is kept; it is tried again when the connection comes.
                    Current.MainPage = new Giris();
                }
                else
                {
                    CikisYap(false, "");
                }
            }
            catch (Exception)
            {
                Current.MainPage = UygulamaAcilmadiHataEkraniPage();
            }
        }
        /// <summary>
        /// True only when the server flag equals the version number followed by "Evet". With
        /// Versiyon 21 the flag must be exactly "21Evet", so a flag written for any other version
        /// turns auto-login off.
        /// </summary>
        public static bool OtoGirisAcikMi()
        {
            if (Giris_OtoGiris == (Versiyon.ToString() + "Evet"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when the server has a newer version and marks it mandatory. Server 22 with
        /// "Evet" gives true; server 22 with any other value gives false, and server 21 gives
        /// false.
        /// </summary>
        public static bool GuncellemeVarMi()
        {
            if (Giris_SQLdekiSonSurum > Versiyon)
            {
                if (Giris_ZorunluMu == "Evet")
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Clears the stored login and user fields, then shows the login page, optionally inside
        /// the loading overlay. A null or empty Metin opens the overlay with an empty string.
        /// Because it is async void, callers cannot await it.
        /// </summary>
        public async static void CikisYap(bool LoadingAcilacakMi, string Metin)
        {
            if (LoadingAcilacakMi)
            {
                if (!String.IsNullOrEmpty(Metin))
                {
                    await LoadingEkrani.Ac(Metin);
                }
                else
                {
                    await LoadingEkrani.Ac("");
                }
            }

            KullaniciBilgileri_Temizle();
            Current.MainPage = new Giris();

            if (LoadingAcilacakMi)
            {
                LoadingEkrani.Kapat();
            }
        }

        /// <summary>
        /// Startup is retried only after an offline start; a connection that is lost and regained
        /// after a successful start just updates the flag.
        /// </summary>
        private async void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                InternetBaglantisiVarmi = true;

                if (AcilistaInternetYok)
                {
                    Current.MainPage = PageYukleniyorPage("Bağlantı kuruluyor...");
                    // The await yields, giving the UI a chance to show the connecting page before
                    // SistemiHazirla's blocking calls run.
                    await System.Threading.Tasks.Task.Delay(200);
                    SistemiHazirla();
                }
            }
            else
            {
                InternetBaglantisiVarmi = false;
            }
        }

        /// <summary>
        /// Sends the device log entry without waiting for it. The try block covers only the work
        /// before the task starts, so an exception inside the task is not caught here and can later
        /// surface through the unobserved task exception handler.
        /// </summary>
        private void LogMobileYaz()
        {
            try
            {
                if (InternetBaglantisiVarmi)
                {
                    GlobalCihaz_MarkaModel = DeviceInfo.Manufacturer + " - " + DeviceInfo.Model;
                    string PlatformVersiyon = Convert.ToString(DeviceInfo.Version);


                    _ = System.Threading.Tasks.Task.Run(() =>
                    {
                        var z = WebServis.Insert_LogMobilGiris(Global_Platform, "", Convert.ToString(Versiyon), GlobalCihaz_MarkaModel, PlatformVersiyon);
                        // Global_LogId is written from a pool thread once the server answers.
                        if (z.Sonuc == true)
                        {
                            Global_LogId = z.Veri;
                        }
                    });                    

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads only the first row of the platform's login settings; a successful reply with an
        /// empty list falls through to the final false and leaves the fields unchanged. Platforms
        /// other than Android and iOS get defaults: auto-login off because "Hayır" never matches,
        /// version 0 so no update is forced, and the mandatory flag "Evet".
        /// </summary>
        private bool GirisAyarlarini_Doldur()
        {
            if (Global_Platform == "Android")
            {
                var g = WebServis.Get_AndroidGirisDoldur();
                if (g.Sonuc == true)
                {
                    foreach (var item in g.Liste)
                    {
                        Giris_OtoGiris = item.OtoGiris;
                        Giris_SQLdekiSonSurum = item.Versiyon;
                        Giris_ZorunluMu = item.GuncellemeZorunluMu;
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            else if (Global_Platform == "iOS")
            {
                var i = WebServis.Get_iOSGirisDoldur();
                if (i.Sonuc == true)
                {
                    foreach (var item in i.Liste)
                    {
                        Giris_OtoGiris = item.OtoGiris;
                        Giris_SQLdekiSonSurum = item.Versiyon;
                        Giris_ZorunluMu = item.GuncellemeZorunluMu;
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                Giris_OtoGiris = "Hayır";
                Giris_SQLdekiSonSurum = 0;
                Giris_ZorunluMu = "Evet";
                return false;
            }
            return false;
        }

        /// <summary>
        /// Takes only the first row's help setting; a failed reply or an empty list returns false
        /// and leaves Ayar_OA_Yardim unchanged.
        /// </summary>
        private bool SistemAyarlarini_Doldur()
        {
            var a = WebServis.Get_AcilisAyarDoldur();
            if (a.Sonuc == true)
            {
                foreach (var item in a.Liste)
                {
                    Ayar_OA_Yardim = item.OA_Yardim;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// An empty phone number returns false without a server call. A successful reply with a
        /// token stores the phone number, password and token. A successful reply with an empty
        /// token means the details were wrong, so they are wiped. A failed reply returns false and
        /// keeps the stored data, so the login can be tried again later.
        /// </summary>
        private static bool KullaniciGirisYapmisMi(string TelefonNo, string Sifre)
        {
            if (!String.IsNullOrEmpty(TelefonNo))
            {
                var r = WebServis.Get_KullaniciGirisYap(TelefonNo, Sifre);
                if (r.Sonuc == true)
                {
                    string Token = r.Veri;

                    if (!string.IsNullOrEmpty(Token))
                    {
                        Xamarin.Essentials.Preferences.Set("TelefonNo", TelefonNo);
                        // Wait blocks until the secure write finishes, so the password is saved
                        // before the method returns true.
                        Xamarin.Essentials.SecureStorage.SetAsync("Sifre", Sifre).Wait();
                        Xamarin.Essentials.Preferences.Set("GuvenlikToken", Token);

                        return true;
                    }
                    else //Bilgiler Yanlis Girilmis
                    {
                        Xamarin.Essentials.Preferences.Set("TelefonNo", "");
                        Xamarin.Essentials.SecureStorage.Remove("Sifre");
                        Xamarin.Essentials.Preferences.Set("GuvenlikToken", "");

                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Copies the first returned user row into the static fields. A failed reply or an empty
        /// list wipes the stored login but leaves the static user fields as they were.
        /// </summary>
        public static bool KullaniciBilgileri_Doldur(string TelefonNo)
        {
            var g = WebServis.Get_KullaniciBilgileriniGetir(TelefonNo);
            if (g.Sonuc == true)
            {
                foreach (var item in g.Liste)
                {
                    Global_TelefonNo = TelefonNo;
                    Global_KullaniciId = item.KullaniciId;
                    Global_Adi = item.Adi;
                    Global_Soyadi = item.Soyadi;
                    Global_Gorevi = item.Gorevi;
                    Global_EPosta = item.EPosta;
                    Global_FotoURL = item.FotoURL;
                    Global_MobilYetki = item.MobilYetki;
                    return true;
                }
            }

            //Sıkıntı Varsa..
            Xamarin.Essentials.Preferences.Set("TelefonNo", "");
            Xamarin.Essentials.SecureStorage.Remove("Sifre");
            Xamarin.Essentials.Preferences.Set("GuvenlikToken", "");
            return false;
        }

        /// <summary>
        /// Called by CikisYap. It removes the stored login and resets the log id and the listed
        /// user fields, so Global_KullaniciId goes back to 0.
        /// </summary>
        public static void KullaniciBilgileri_Temizle()
        {
            Xamarin.Essentials.Preferences.Set("TelefonNo", "");
            Xamarin.Essentials.SecureStorage.Remove("Sifre");
            Xamarin.Essentials.Preferences.Set("GuvenlikToken", "");

            Global_LogId = 0;
            Global_KullaniciId = 0;
            Global_Adi = "";
            Global_Soyadi = "";
            Global_Gorevi = "";
            Global_EPosta = "";
            Global_FotoURL = "";
            Global_MobilYetki = 0;
        }

        /// <summary>
        /// Shown when startup throws; the page offers no retry action.
        /// </summary>
        private static ContentPage UygulamaAcilmadiHataEkraniPage()
        {
            ContentPage cp = new()
            {
            };

            StackLayout sl = new()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    new Label
                    {
                        FontFamily = Fontlar.Fa_Solid,
                        Text = "\uf057",
                        FontSize = 50,
                        HorizontalOptions = LayoutOptions.Center,
                    },
                    new Label
                    {
                        Text = "Uygulama açılırken hata oluştu! Lütfen tekrar deneyin",
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontSize = FontSizelar.Buyuk14,
                    }
                }
            };
            cp.Content = sl;

            return cp;
        }

        /// <summary>
        /// Shown for a mandatory update; SistemiHazirla returns right after setting it, so nothing
        /// else runs in that startup.
        /// </summary>
        private static ContentPage GuncellemeVarHataEkrani()
        {
            Frame GuncelleFrame = new()
            {
                BackgroundColor = Renkler.Turuncu,
                HasShadow = YF.OnPlatformumuz(false, true),
                CornerRadius = YF.OnPlatformumuz(20, 40),
                HeightRequest = 50,
                Padding = 1,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 5),
                Content = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = "Güncelle",
                    TextColor = Renkler.Beyaz,
                    FontFamily = Fontlar.univers,
                    FontSize = FontSizelar.Buyuk20,
                    FontAttributes = FontAttributes.Bold,
                },
                GestureRecognizers =
                {
                    new TapGestureRecognizer
                    {
                        NumberOfTapsRequired =1,
                        Command =new Command(() =>
                        {
                            // Needs a DS_CihazBilgileri implementation registered with
                            // DependencyService on the platform, because OpenStore is called on
                            // whatever Get returns.
                            var cihaz = DependencyService.Get<DS_CihazBilgileri>();
                            cihaz.OpenStore();
                        })
                    }
                }
            };

            FFImage LogoImage = new()
            {
                HeightRequest = 100,
                WidthRequest = 100,
                Source = Ikonlar.Logo_Yatay,
                Margin = new Thickness(0, 5)
            };

            Label GuncellemeMesajlabel = new()
            {
                Text = YF.OnPlatformumuz("Uygulamanın yeni versiyonu mevcut. Uygulamayı kullanmak için App Store'dan güncelleyin", "Uygulamanın yeni versiyonu mevcut. Uygulamayı kullanmak için Play Store'dan güncelleyin"),
                FontFamily = Fontlar.univers,
                FontSize = FontSizelar.Buyuk18,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Renkler.AcikGri,
                Margin = new Thickness(0, 5)
            };

            ContentPage cp = new()
            {
                Content = new StackLayout
                {
                    Padding = 50,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        LogoImage,
                        GuncellemeMesajlabel,
                        GuncelleFrame,
                    }
                }
            };

            return cp;
        }

        #region StatusBar Olayi
        /// <summary>
        /// These lifecycle hooks do nothing; startup runs from the constructor instead.
        /// </summary>
        protected override void OnStart()
        {
        }
        protected override void OnSleep()
        {
        }
        protected override void OnResume()
        {
        }
        #endregion

        #region Sayfa Acilinca Yayacaklar
        /// <summary>
        /// Full page with a message and a spinner, shown while startup or a reconnect runs.
        /// </summary>
        private ContentPage PageYukleniyorPage(string Mesaj)
        {
            Label MesajLabel = new()
            {
                Text = Mesaj,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = FontSizelar.Buyuk14,
            };

            // Uses the default color in the light theme and Renkler.Beyaz in the dark theme.
            MesajLabel.SetAppThemeColor(Label.TextColorProperty, Xamarin.Forms.Color.Default, Renkler.Beyaz);

            ActivityIndicator ac = new()
            {
                IsRunning = true,
                Color = Renkler.Default
            };

            // Replaces the Color set in the initializer with the same light and dark theme pair as
            // the label.
            ac.SetAppThemeColor(ActivityIndicator.ColorProperty, Xamarin.Forms.Color.Default, Renkler.Beyaz);

            StackLayout Yukleniyorsl = new()
            {
                Padding = 50,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { MesajLabel, ac }
            };

            ContentPage cp = new()
            {
                Content = Yukleniyorsl
            };

            return cp;
        }
        /// <summary>
        /// Full error page with the message above the icon; the message color follows the theme, as
        /// in PageYukleniyorPage.
        /// </summary>
        private ContentPage PageHataPage(string Mesaj)
        {
            Label MesajLabel = new()
            {
                Text = Mesaj,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = FontSizelar.Buyuk14,
            };

            MesajLabel.SetAppThemeColor(Label.TextColorProperty, Xamarin.Forms.Color.Default, Renkler.Beyaz);

            Label Hatalabel = new()
            {
                FontFamily = Fontlar.Fa_Solid,
                Text = "\uf057",
                FontSize = 50,
                HorizontalOptions = LayoutOptions.Center,
            };

            StackLayout sl = new()
            {
                Padding = 50,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    MesajLabel,
                    Hatalabel,
                }
            };

            return new ContentPage()
            {
                Content = sl
            };
        }

        /// <summary>
        /// Same message and spinner as PageYukleniyorPage, but returned as a View so a caller can
        /// place it inside its own page.
        /// </summary>
        public static View PageYukleniyor(string Mesaj)
        {
            Label MesajLabel = new()
            {
                Text = Mesaj,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = FontSizelar.Buyuk14,
            };

            ActivityIndicator ac = new()
            {
                IsRunning = true,
            };

            MesajLabel.SetAppThemeColor(Label.TextColorProperty, Xamarin.Forms.Color.Default, Renkler.Beyaz);
            ac.SetAppThemeColor(ActivityIndicator.ColorProperty, Xamarin.Forms.Color.Default, Renkler.Beyaz);

            return new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    MesajLabel,
                    ac,
                }
            };
        }

        /// <summary>
        /// Error view with the icon above the message; the icon keeps Renkler.Kirmizi in both
        /// themes, while the message color follows the theme.
        /// </summary>
        public static View PageHata(string Mesaj)
        {
            Label MesajLabel = new()
            {
                Text = Mesaj,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = FontSizelar.Buyuk14,
            };

            MesajLabel.SetAppThemeColor(Label.TextColorProperty, Xamarin.Forms.Color.Default, Renkler.Beyaz);

            Label Hatalabel = new()
            {
                FontFamily = Fontlar.Fa_Solid,
                Text = "\uf071",
                TextColor = Renkler.Kirmizi,
                FontSize = 50,
                HorizontalOptions = LayoutOptions.Center,
            };

            return new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    Hatalabel,
                    MesajLabel,
                }
            };
        }

        /// <summary>
        /// Same layout as PageHata, with a different icon glyph and no fixed icon color.
        /// </summary>
        public static View PageIkonveMesajli(string GelenMesaj)
        {
            Label MesajLabel = new()
            {
                Text = GelenMesaj,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = FontSizelar.Buyuk14,
            };

            MesajLabel.SetAppThemeColor(Label.TextColorProperty, Xamarin.Forms.Color.Default, Renkler.Beyaz);

            Label Hatalabel = new()
            {
                FontFamily = Fontlar.Fa_Solid,
                Text = "\uf06a",
                FontSize = 50,
                HorizontalOptions = LayoutOptions.Center,
            };

            return new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    Hatalabel,
                    MesajLabel,
                }
            };
        }
        #endregion
    }
}
