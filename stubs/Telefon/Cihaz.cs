// Stand-in for the phone: starts the real App on the stand-in platform, shows its pages as text,
// and turns typed commands into touches and device changes. Also the platform half of the app's
// dependency services (loading overlay, store page).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using OtogarSistemiMobil;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: Dependency(typeof(Telefon.LoadingYap))]
[assembly: Dependency(typeof(Telefon.CihazBilgileri))]

namespace Telefon
{
    public class LoadingYap : DS_LoadingYap
    {
        public static bool Acik;
        public static string Mesaj = "";

        public void LoadingAc(string Mesaj = "") { Acik = true; LoadingYap.Mesaj = Mesaj ?? ""; }
        public void LoadingKapat() { Acik = false; Mesaj = ""; }
    }

    public class CihazBilgileri : DS_CihazBilgileri
    {
        /// <summary>The store page was asked for: said on screen; nothing is bought or installed.</summary>
        public void OpenStore()
        {
            Cihaz.Olay("Mağaza sayfası açıldı");
        }
    }

    public class Cihaz
    {
        static AnaIsParcacigi ana;
        /// <summary>An open alert or action sheet: its text, its buttons, and what a tap on one answers.</summary>
        class Soru
        {
            public string Metin;
            public List<string> Butonlar;
            public Action<string> Yanitla;
        }

        static readonly List<Soru> uyarilar = new List<Soru>();
        static readonly List<string> olaylar = new List<string>();
        static List<Page> gorunenler = new List<Page>();

        public static AnaIsParcacigi Ana => ana;

        public static void Olay(string metin)
        {
            lock (olaylar) olaylar.Add(metin);
        }

        /// <summary>Sets up the platform once a process, as Forms.Init does on a phone.</summary>
        static void Hazirla()
        {
            if (ana != null) return;
            // A phone's thread pool is not two threads wide; the app's blocking service calls need room.
            ThreadPool.SetMinThreads(Math.Max(16, Environment.ProcessorCount), Math.Max(16, Environment.ProcessorCount));
            // The phone's language and region: Turkish.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("tr-TR");
            ana = new AnaIsParcacigi();
            ana.IsBitti = () => GorunurleriGuncelle();
            ana.Calistir(() =>
            {
                Device.PlatformServices = new PlatformServisleri(ana);
                Device.Info = new EkranBilgisi();
                DependencyService.Register<ISystemResourcesProvider, SistemKaynaklari>();
                MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Cihaz), Page.AlertSignalName, (s, a) => uyarilar.Add(new Soru
                {
                    Metin = "Uyarı" + (string.IsNullOrEmpty(a.Title) ? "" : " (" + a.Title + ")") + ": " + a.Message,
                    Butonlar = new[] { a.Accept, a.Cancel }.Where(x => x != null).ToList(),
                    Yanitla = b => a.SetResult(b == a.Accept),
                }));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Cihaz), Page.ActionSheetSignalName, (s, a) => uyarilar.Add(new Soru
                {
                    Metin = "Seçim: " + a.Title,
                    Butonlar = (a.Buttons ?? new string[0]).Concat(new[] { a.Destruction, a.Cancel }).Where(x => x != null).ToList(),
                    Yanitla = b => a.SetResult(b),
                }));
                Hoparlor.Calindi += () => Olay("Ses çalındı: " + SesAdi(Hoparlor.SonCalinan));
                AppInfo.AyarlarAcildi += () => Olay("Ayarlar ekranı açıldı");
            });
        }

        static string SesAdi(byte[] ses)
        {
            foreach (string ad in new[] { "success.mp3", "fail.mp3" })
            {
                using var s = YF.GetStreamFromFile(ad);
                using var ms = new MemoryStream();
                s?.CopyTo(ms);
                if (ms.ToArray().SequenceEqual(ses)) return ad;
            }
            return ses.Length + " bayt";
        }

        /// <summary>Starts the app (new App()) as a new process would, and returns the first screen
        /// once it has settled.</summary>
        public static string Baslat(bool agAcik = true)
        {
            Hazirla();
            ana.Calistir(() =>
            {
                // A new process: the app's static state starts anew, and the old app's handlers are gone.
                foreach (Type t in typeof(App).Assembly.GetTypes().Where(x => !x.ContainsGenericParameters))
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(x => !x.IsLiteral && !x.IsInitOnly))
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    // Reflection will not run a type initializer twice; its code is called directly.
                    if (t.TypeInitializer != null)
                        unsafe { ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
                }
                typeof(Connectivity).GetField(nameof(Connectivity.ConnectivityChanged), BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
                Connectivity.Degistir(agAcik ? NetworkAccess.Internet : NetworkAccess.None);
                uyarilar.Clear();
                while (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAsync();
                LoadingYap.Acik = false;
                gorunenler = new List<Page>();
                Application.Current = null;
                new App();
            });
            return Bekle();
        }

        static string Bekle()
        {
            // Settled: nothing queued, no page came or went since the last pass, and no loading
            // overlay or spinner on screen (for at most ten seconds).
            bool bekle = true;
            var sure = System.Diagnostics.Stopwatch.StartNew();
            while (bekle)
            {
                ana.Dinlen();
                ana.Calistir(() => bekle = GorunurleriGuncelle() || (sure.ElapsedMilliseconds < 10000 && (LoadingYap.Acik || Durum().Donuyor)));
            }
            string ekran = null;
            ana.Calistir(() => ekran = EkranMetni());
            return ekran;
        }

        /// <summary>Pages come and go as on a phone: the visible ones appear, the hidden ones disappear.</summary>
        static bool GorunurleriGuncelle()
        {
            var yeni = new List<Page>();
            Page p = Application.Current?.MainPage;
            while (p != null)
            {
                yeni.Add(p);
                p = (p as IPageContainer<Page>)?.CurrentPage;
            }
            bool degisti = !yeni.SequenceEqual(gorunenler);
            foreach (Page eski in gorunenler.AsEnumerable().Reverse().Where(x => !yeni.Contains(x)).ToList())
                eski.SendDisappearing();
            gorunenler = yeni;
            foreach (Page g in yeni)
            {
                g.IsPlatformEnabled = true;
                g.SendAppearing();
            }
            return degisti;
        }

        static EkranDurumu Durum()
        {
            var d = new EkranDurumu();
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                Ekran.Ciz(PopupNavigation.Instance.PopupStack.Last(), d);
            else if (gorunenler.Count > 0)
                Ekran.Ciz(gorunenler.Last(), d);
            return d;
        }

        static string EkranMetni()
        {
            var s = new List<string>();
            lock (olaylar) { s.AddRange(olaylar.Select(x => "* " + x)); olaylar.Clear(); }
            if (uyarilar.Count > 0)
            {
                s.Add("### " + uyarilar[0].Metin + " " + string.Concat(uyarilar[0].Butonlar.Select(x => "[" + x + "]")));
            }
            if (LoadingYap.Acik)
                s.Add("### Yükleniyor: " + LoadingYap.Mesaj);
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                s.Add("### Açılır pencere (" + PopupNavigation.Instance.PopupStack.Last().GetType().Name + "):");
                s.AddRange(Durum().Satirlar.Select(x => "  " + x));
            }

            var zincir = gorunenler;
            s.Add("=== " + string.Join(" > ", zincir.Select(x => x.Title).Where(x => !string.IsNullOrEmpty(x)).Distinct()) + " ===");
            var sekmeli = zincir.OfType<TabbedPage>().LastOrDefault();
            if (sekmeli != null)
                s.Add("Sekmeler: " + string.Join(" | ", sekmeli.Children.Select(x => x == sekmeli.CurrentPage ? "[" + x.Title + "]" : x.Title)));
            if (zincir.Count > 0)
            {
                var d = new EkranDurumu();
                Ekran.Ciz(zincir.Last(), d);
                s.AddRange(d.Satirlar);
            }
            return string.Join(Environment.NewLine, s);
        }

        /// <summary>Applies one command line (see README) and returns the screen once it has settled.</summary>
        public static string Komut(string satir)
        {
            string hata = null;
            ana.Calistir(() => hata = Uygula(satir.Trim()));
            string ekran = Bekle();
            return hata == null ? ekran : "! " + hata + Environment.NewLine + ekran;
        }

        static string Uygula(string satir)
        {
            string[] p = satir.Split(' ', 2);
            string komut = p[0], arg = p.Length > 1 ? p[1] : "";
            string[] na = arg.Split(' ', 2);
            int.TryParse(na[0], out int n);
            string deger = na.Length > 1 ? na[1] : "";

            switch (komut)
            {
                case "": return null;
                case "yaz":
                    var alanlar = Durum().Alanlar;
                    if (n < 1 || n > alanlar.Count) return "Böyle bir metin alanı yok: " + na[0];
                    if (Ekran.SaltOkunur(alanlar[n - 1])) return "Bu alan salt okunur: " + na[0];
                    // Setting Text in one step raises a single TextChanged from the old text to
                    // the whole new one, and no Focused, Unfocused or Completed event. Typing on a
                    // phone is different: the text changes a key at a time, and Completed is
                    // raised on the return key.
                    alanlar[n - 1].Text = deger;
                    return null;
                case "bas": return Bas(arg);
                case "sec":
                    var d = Durum();
                    if (d.Gridler.Count > 0)
                    {
                        var kayitlar = (d.Gridler[0].ItemsSource as System.Collections.IEnumerable)?.Cast<object>().ToList();
                        if (kayitlar == null || n < 1 || n > kayitlar.Count) return "Böyle bir satır yok: " + arg;
                        d.Gridler[0].SatiraDokun(kayitlar[n - 1]);
                        return null;
                    }
                    if (d.ListeGorunumleri.Count == 0) return "Ekranda liste yok";
                    var lv = d.ListeGorunumleri[0];
                    var ogeler = (lv.ItemsSource as System.Collections.IEnumerable)?.Cast<object>().ToList();
                    if (ogeler == null || n < 1 || n > ogeler.Count) return "Böyle bir satır yok: " + arg;
                    lv.NotifyRowTapped(n - 1, null);
                    return null;
                case "tarih":
                    var tarihler = Durum().Tarihler;
                    if (n < 1 || n > tarihler.Count) return "Böyle bir tarih seçici yok: " + na[0];
                    if (!DateTime.TryParseExact(deger, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t)) return "Tarih gg.aa.yyyy olmalı";
                    tarihler[n - 1].Date = t;
                    return null;
                case "liste":
                    var listeler = Durum().Listeler;
                    if (n < 1 || n > listeler.Count) return "Böyle bir liste yok: " + na[0];
                    var liste = listeler[n - 1];
                    var secenekler = (liste.ItemsSource?.Cast<object>() ?? liste.Items).Select(Convert.ToString).ToList();
                    int i = secenekler.IndexOf(deger);
                    if (i < 0) return "Listede yok: " + deger + " (" + string.Join(", ", secenekler) + ")";
                    liste.SelectedIndex = i;
                    return null;
                case "anahtar":
                    var anahtarlar = Durum().Anahtarlar;
                    if (n < 1 || n > anahtarlar.Count) return "Böyle bir anahtar yok: " + na[0];
                    anahtarlar[n - 1].IsToggled = !anahtarlar[n - 1].IsToggled;
                    return null;
                case "okut":
                    var kamera = Durum().Kameralar.FirstOrDefault(x => x.IsScanning && x.IsAnalyzing);
                    if (kamera == null) return "Ekranda tarayan kamera yok";
                    kamera.KodGor(arg);
                    return null;
                case "yenile":
                    var grid = Durum().Gridler.FirstOrDefault();
                    if (grid == null) return "Ekranda tablo yok";
                    grid.Yenile();
                    return null;
                case "geri": return Geri();
                case "ag":
                    Connectivity.Degistir(arg == "acik" ? NetworkAccess.Internet : NetworkAccess.None);
                    return null;
                case "izin":
                    if (!arg.StartsWith("kamera ")) return "izin kamera ver|reddet";
                    Permissions.Ayarla<Permissions.Camera>(arg.EndsWith("ver") ? PermissionStatus.Granted : PermissionStatus.Denied);
                    return null;
                default:
                    return "Bilinmeyen komut: " + komut;
            }
        }

        static string Bas(string metin)
        {
            if (uyarilar.Count > 0)
            {
                var a = uyarilar[0];
                if (!a.Butonlar.Contains(metin)) return "Önce uyarıyı yanıtlayın";
                uyarilar.RemoveAt(0);
                a.Yanitla(metin);
                return null;
            }

            var d = Durum();
            var hedef = d.Dokunulanlar.FirstOrDefault(x => x.Metin == metin)
                ?? d.Dokunulanlar.FirstOrDefault(x => x.Metin.Contains(metin, StringComparison.OrdinalIgnoreCase));
            if (hedef != null)
            {
                hedef.Dokun();
                return null;
            }

            var sekmeli = PopupNavigation.Instance.PopupStack.Count == 0 ? gorunenler.OfType<TabbedPage>().LastOrDefault() : null;
            var sekme = sekmeli?.Children.FirstOrDefault(x => x.Title == metin);
            if (sekme != null)
            {
                sekmeli.CurrentPage = sekme;
                return null;
            }
            return "Ekranda yok: " + metin;
        }

        static string Geri()
        {
            if (uyarilar.Count > 0) return null;
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
                return null;
            }
            var nav = gorunenler.OfType<NavigationPage>().LastOrDefault();
            if (nav != null && nav.Navigation.NavigationStack.Count > 1)
            {
                // The page is popped directly, so no OnBackButtonPressed override on the page or
                // its NavigationPage is asked. The Android back button goes through that call,
                // which lets a page cancel the step.
                nav.PopAsync();
                return null;
            }
            return "Geri gidilecek sayfa yok";
        }
    }
}
