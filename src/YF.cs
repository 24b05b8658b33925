/*
 * Static helpers shared across the app: conditional page navigation, playing embedded sounds,
 * whitespace cleanup and initials, permission checks and requests, phone number normalisation,
 * week and date conversion, and formatting of dates, numbers, money, distances and weights. Most
 * methods stand alone. BasHarfleriGetir cleans its input with BoslukKontrolu first, both sound
 * methods read resources through GetStreamFromFile, and MesafeyiMetreyeKMyeCevir reuses SayiN0.
 * Several formats follow the current culture, while the money and parsing helpers fix tr-TR
 * explicitly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    public static class YF
    {
        /// <summary>
        /// Pushes the page only when the top of the navigation stack is a different page type, so a
        /// call with a page of the type already on top does nothing.
        /// </summary>
        public static async void YonlendirmeYap(INavigation gelennavi, Page gelensayfam)
        {

            if(gelennavi.NavigationStack[gelennavi.NavigationStack.Count - 1].GetType() != gelensayfam.GetType())
            {
                await gelennavi.PushAsync(gelensayfam);
            }
        }
        public static void SesCal_Basarili()
        {
            // Both sound methods use the same CrossSimpleAudioPlayer.Current instance, loading the
            // embedded file and then playing it.
            var Ses = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current;

            Ses.Load(GetStreamFromFile("success.mp3"));
            Ses.Play();
        }

        public static void SesCal_Hata()
        {
            var Ses = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current;

            Ses.Load(GetStreamFromFile("fail.mp3"));
            Ses.Play();
        }

        public static Stream GetStreamFromFile(string filename)
        {
            var assembly = typeof(App).GetTypeInfo().Assembly;

            // The resource name is the namespace prefix plus the file name, e.g. "success.mp3"
            // becomes "OtogarSistemiMobil.success.mp3"; GetManifestResourceStream returns null
            // when no resource has that name.
            var stream = assembly.GetManifestResourceStream("OtogarSistemiMobil." + filename);

            return stream;
        }

        /// <summary>
        /// Removes leading and trailing space characters one at a time, then collapses runs of
        /// spaces, e.g. "  a   b " becomes "a b". Only ' ' is handled, not tabs. Veri must contain
        /// a non-space character, which BasHarfleriGetir ensures by rejecting null or whitespace
        /// input.
        /// </summary>
        public static string BoslukKontrolu(string Veri)
        {
            string GelenVeri = Veri;

            string IlkHarf = GelenVeri.Substring(0, 1);
            while (IlkHarf == " ")
            {
                GelenVeri = GelenVeri.Substring(1, GelenVeri.Length - 1);
                IlkHarf = GelenVeri.Substring(0, 1);
            }

            string SonHarf = GelenVeri.Substring(GelenVeri.Length - 1);
            while (SonHarf == " ")
            {
                GelenVeri = GelenVeri.Substring(0, GelenVeri.Length - 1);
                SonHarf = GelenVeri.Substring(GelenVeri.Length - 1);
            }

            bool CiftBosluk = GelenVeri.Contains("  ");
            while (CiftBosluk)
            {
                // Each pass halves a run of spaces, so the loop repeats until none remain, e.g.
                // four spaces become two and then one.
                GelenVeri = GelenVeri.Replace("  ", " ");
                CiftBosluk = GelenVeri.Contains("  ");
            }

            return GelenVeri;
        }

        public static string BasHarfleriGetir(string Metin)
        {
            if (string.IsNullOrWhiteSpace(Metin))
                return "";

            Metin = BoslukKontrolu(Metin);

            string Sonuc = "";
            // After cleanup the words are separated by single spaces, so every item is non-empty;
            // its first character is kept as typed, e.g. "  ali  veli " gives "av".
            foreach (var item in Metin.Split(' '))
            {
                Sonuc += item.Substring(0, 1);
            }

            return Sonuc;
        }


        public static async void InternetBaglantiYokPopupGoster()
        {
            await Application.Current.MainPage.DisplayAlert("", "Bağlanmaya çalışıyor... Aktif bağlantınız olduğundan emin olun", "Tamam");
        }

        public static async Task<bool> KonumIzniVarMi()
        {
            // Only checks the current status and never prompts. LocationAlways is tried first and
            // LocationWhenInUse is the fallback, so either grant returns true.
            PermissionStatus konumIzni = await Permissions.CheckStatusAsync<Permissions.LocationAlways>();

            if (konumIzni != PermissionStatus.Granted)
                konumIzni = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

            if (konumIzni == PermissionStatus.Granted)
                return true;
            else
                return false;
        }

        public static async Task<bool> KameraIzniVarMi()
        {
            PermissionStatus cameraIzni = await Permissions.CheckStatusAsync<Permissions.Camera>();

            if (cameraIzni == PermissionStatus.Granted)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Works in two phases. It first checks the statuses without prompting and returns true if
        /// the whole chain for GelenYetki is granted. Otherwise it requests them. For Kamera and
        /// Fotograflar each later storage permission is reached only when the previous one is
        /// granted, so the result is the first non-granted status in the chain.
        /// </summary>
        public static async Task<bool> IzinVerildiMi(Izinler GelenYetki)
        {
            PermissionStatus YetkiVerilmisMi = PermissionStatus.Unknown;

            if (GelenYetki == Izinler.Kamera)
            {
                YetkiVerilmisMi = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (YetkiVerilmisMi == PermissionStatus.Granted)
                    YetkiVerilmisMi = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

                if (YetkiVerilmisMi == PermissionStatus.Granted)
                    YetkiVerilmisMi = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
            }
            else if (GelenYetki == Izinler.Konum)
            {
                YetkiVerilmisMi = await Permissions.CheckStatusAsync<Permissions.LocationAlways>();
                if (YetkiVerilmisMi != PermissionStatus.Granted)
                    YetkiVerilmisMi = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
            }
            else if (GelenYetki == Izinler.Fotograflar)
            {
                YetkiVerilmisMi = await Permissions.CheckStatusAsync<Permissions.Photos>();
                if (YetkiVerilmisMi == PermissionStatus.Granted)
                    YetkiVerilmisMi = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

                if (YetkiVerilmisMi == PermissionStatus.Granted)
                    YetkiVerilmisMi = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
            }

            // Returning here skips every prompt when the permissions are already held.
            if (YetkiVerilmisMi == PermissionStatus.Granted)
                return true;



            // The request phase walks the same chain as the check phase, using RequestAsync in
            // place of CheckStatusAsync.
            if (GelenYetki == Izinler.Kamera)
            {
                YetkiVerilmisMi = await Permissions.RequestAsync<Permissions.Camera>();
                if (YetkiVerilmisMi == PermissionStatus.Granted)
                    YetkiVerilmisMi = await Permissions.RequestAsync<Permissions.StorageRead>();

                if (YetkiVerilmisMi == PermissionStatus.Granted)
                    YetkiVerilmisMi = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }
            else if (GelenYetki == Izinler.Konum)
            {
                // The prompt runs on the main thread, and the check below waits for its answer.
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    YetkiVerilmisMi = await Permissions.RequestAsync<Permissions.LocationAlways>();

                    if (YetkiVerilmisMi != PermissionStatus.Granted)
                        YetkiVerilmisMi = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                });
            }
            else if (GelenYetki == Izinler.Fotograflar)
            {
                YetkiVerilmisMi = await Permissions.RequestAsync<Permissions.Photos>();
                if (YetkiVerilmisMi == PermissionStatus.Granted)
                    YetkiVerilmisMi = await Permissions.RequestAsync<Permissions.StorageRead>();

                if (YetkiVerilmisMi == PermissionStatus.Granted)
                    YetkiVerilmisMi = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }


            if (YetkiVerilmisMi == PermissionStatus.Granted)
                return true;

            return false;
        }

        public enum Izinler
        {
            Kamera,
            Konum,
            Fotograflar
        }

        public class ModelObject_Fotograf
        {
            public byte[] FileByte { get; set; }
            public ImageSource Source { get; set; }
            public bool Sonuc { get; set; }
        }


        public static ImageSource ConvertByteToImageSource(byte[] Data)
        {
            // The factory runs each time the source opens a stream, so every load gets a new
            // stream positioned at the start of Data.
            return ImageSource.FromStream(() => { return new MemoryStream(Data); });
        }


        public static string TelefonNoKontrolEt(string TelefonNo)
        {
            // Strips spaces, parentheses and dots; dashes are kept.
            TelefonNo = TelefonNo.Replace(" ", "").Replace("(", "").Replace(")", "").Replace(".", "");

            if (!TelefonNo.StartsWith("+"))
            {
                // A number without "+" that is longer than 9 characters gets a leading 0 if it
                // lacks one, e.g. "(532) 123 45 67" becomes "5321234567" and then "05321234567".
                // Shorter numbers are returned as stripped.
                if (TelefonNo.Length > 9)
                {
                    if (TelefonNo.Substring(0,1) != "0")
                    {
                        TelefonNo = "0" + TelefonNo;
                    }
                }
            }

            return TelefonNo;
        }

        public static int TarihinHaftasiniGetir(DateTime date)
        {
            // Sunday comes back as 0 and is treated as 7, so adding 4 - day moves any date to the
            // Thursday of its Monday-based week; a Monday (1) moves +3 and a Sunday moves -3. The
            // week number is that Thursday's week under FirstFourDayWeek with Monday as the first
            // day.
            int day = (int)System.Globalization.CultureInfo.CurrentCulture.Calendar.GetDayOfWeek(date);

            return System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date.AddDays(4 - (day == 0 ? 7 : day)), System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        public static DateTime HaftayiTariheCevir(int year, int weekOfYear)
        {
            DateTime jan1 = new DateTime(year, 1, 1);
            // Adds 4 minus Jan 1's day number to reach the Thursday of the week containing Jan 1.
            // A Friday (5) or Saturday (6) gives a negative offset, landing in the previous year.
            int dayOffset = System.DayOfWeek.Thursday - jan1.DayOfWeek;

            DateTime firstThursday = jan1.AddDays(dayOffset);
            var cal = System.Globalization.DateTimeFormatInfo.CurrentInfo.Calendar;
            int firstWeek = cal.GetWeekOfYear(firstThursday, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

            int weekNum = weekOfYear;
            // When that Thursday falls in week 1, week 1 maps to zero added weeks. For a year
            // starting on Thursday, dayOffset is 0, firstWeek is 1, and week 1 returns three days
            // before that Thursday, a Monday.
            if (firstWeek <= 1)
                weekNum -= 1;

            return firstThursday.AddDays(weekNum * 7).AddDays(-3);
        }


        public static string Zamanhhmmss(TimeSpan GelenZaman)
        {
            // TimeSpan "hh" is the hour component only, so whole days are dropped: 1 day 2 hours 5
            // minutes prints "02:05:00".
            return String.Format("{0:hh\\:mm\\:ss}", GelenZaman);
        }
        public static string ZamanMMdd(DateTime GelenZaman)
        {
            // In DateTime custom formats ":" is replaced by the current culture's time separator;
            // the same applies in ZamanHHmm and ConvertDateTimeToSQLDatetime.
            return String.Format("{0:MM:dd}", GelenZaman);
        }
        public static string ZamanHHmm(DateTime GelenZaman)
        {
            return String.Format("{0:HH:mm}", GelenZaman);
        }


        public static string YuzdelikN0(int GelenSayi)
        {
            return string.Format("% {0:N0}", GelenSayi);
        }
        public static string YuzdelikN2(decimal GelenSayi)
        {
            string Sonuc = string.Format("% {0:N2}", GelenSayi);

            // Drops a ",00" fraction so whole values show without decimals under a comma-decimal
            // culture: 12 gives "% 12,00" and then "% 12".
            if (Sonuc.Contains(",00"))
                Sonuc = Sonuc.Replace(",00", "");

            return Sonuc;
        }


        public static string SayiN0(int GelenSayi)
        {
            return string.Format("{0:N0}", GelenSayi);
        }
        public static string SayiN2(int GelenSayi)
        {
            // The argument is an int, so the two decimals are always zeros.
            return string.Format("{0:N2}", GelenSayi);
        }

        public static string Tarih_ddMMyyyyHHmm(DateTime GelenTarih)
        {
            return GelenTarih.ToString("dd.MM.yyyy HH:mm");
        }

        public static string Tarih_ddMMyyyy_HHmm(DateTime GelenTarih)
        {
            return GelenTarih.ToString("dd.MM.yyyy - HH:mm");
        }

        public static string Tarih_dMMMMyyyyHHmm(DateTime GelenTarih)
        {
            return GelenTarih.ToString("d MMMM yyyy HH:mm");
        }

        public static string TarihGunAyYil(DateTime GelenTarih)
        {
            return GelenTarih.ToString("dd.MM.yyyy");
        }

        public static string MesafeyiMetreyeKMyeCevir(int GelenMetre)
        {
            // 1500 becomes 1.5 and prints "1,50 km" under a comma-decimal culture; 999 prints "999
            // m".
            if (GelenMetre >= 1000)
            {
                double Degistir = (Convert.ToDouble(GelenMetre) / 1000);
                return string.Format("{0:N2} km", Degistir);
            }
            else
                return SayiN0(GelenMetre) + " m";
        }

        public static string GramiKilogramaCevir(double GelenGram)
        {
            if (GelenGram >= 1000)
            {
                double Degistir = (GelenGram / 1000);
                return string.Format("{0:N2} kg", Degistir);
            }
            else
                return string.Format("{0:N4} gr", GelenGram);
        }

        public static string SureBilgisi(TimeSpan GelenSure)
        {
            string SureBilgisi = "";

            // Only the Hours, Minutes and Seconds components are read, so days and milliseconds
            // are ignored. Zero parts are omitted and a trailing space remains: 1 h 0 m 5 s gives
            // "1 saat 5 sn ". A result with none of them shows "0 dk".
            int Saat = GelenSure.Hours;
            int Dakika = GelenSure.Minutes;
            int Sn = GelenSure.Seconds;

            if (Saat != 0)
                SureBilgisi += Saat.ToString() + " saat ";

            if (Dakika != 0)
                SureBilgisi += Dakika.ToString() + " dk ";

            if (Sn != 0)
                SureBilgisi += Sn.ToString() + " sn ";

            if (string.IsNullOrEmpty(SureBilgisi))
                SureBilgisi = "0 dk";

            return SureBilgisi;
        }
        public static T OnPlatformumuz<T>(T iOS, T Android)
        {
            // Any platform other than iOS, not only Android, receives the Android value.
            if (Device.RuntimePlatform == Device.iOS)
                return iOS;
            else
                return Android;
        }

        public static string ConvertDateTimeToSQLDatetime(DateTime Tarih)
        {
            return Tarih.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }
        public static DateTime ConvertStringToDateTime(string Tarih)
        {
            // Null or empty text returns 1 January 1900 instead of being parsed.
            if (string.IsNullOrEmpty(Tarih))
                return new DateTime(1900, 1, 1);

            // Parses in Turkish culture order (day, month, year); unreadable text makes
            // DateTime.Parse throw FormatException.
            return DateTime.Parse(Tarih, new System.Globalization.CultureInfo("tr-TR"));
        }
        public static decimal ConvertStringToDecimal(string Deger)
        {
            // Dots become commas because tr-TR uses the comma as its decimal separator, e.g.
            // "12.5" becomes "12,5" and parses as 12.5.
            return Convert.ToDecimal(Deger.Replace(".",","), new System.Globalization.CultureInfo("tr-TR"));
        }

        public static string ConvertDecimalToSqlDecimal(decimal Deger)
        {
            // Convert.ToString follows the current culture; swapping a comma for a dot gives
            // "12.5" from 12,5.
            return Convert.ToString(Deger).Replace(",",".");
        }


        public static string ParaFormatiKultur2Hane(decimal Tutar)
        {
            // tr-TR currency format with two decimals; ParaFormatiKultur0Hane rounds to whole
            // units.
            return String.Format(new System.Globalization.CultureInfo("tr-TR"), "{0:C2}", Tutar);
        }
        public static string ParaFormatiKultur0Hane(decimal Tutar)
        {
            return String.Format(new System.Globalization.CultureInfo("tr-TR"), "{0:C0}", Tutar);
        }

        public static string ParayiDonustur(decimal gelen, int KacHane)
        {
            string Sonuc = "";

            // Values above one billion are divided into billions and values strictly between one
            // million and one billion into millions, each formatted with KacHane decimals. For
            // example, 2,500,000 with KacHane 1 gives "2,5 Milyon" in a comma-decimal culture.
            // Exactly 1,000,000 or 1,000,000,000 fall through unscaled.
            if (gelen > 1000000000)
            {
                decimal milyar = gelen / 1000000000;
                Sonuc = String.Format("{0:N" + KacHane.ToString() + "}", milyar) + " Milyar";
            }
            else if (gelen < 1000000000 && gelen > 1000000)
            {
                decimal milyon = gelen / 1000000;
                Sonuc = String.Format("{0:N" + KacHane.ToString() + "}", milyon) + " Milyon";
            }
            else
                Sonuc = String.Format("{0:N" + KacHane.ToString() + "}", gelen);

            return Sonuc;
        }
    }
}
