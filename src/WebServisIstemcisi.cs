/*
 * Turns each WebServisimiz call into a blocking HTTP POST built by Cagir, using the interface
 * method's own name, through nameof, as the last path segment; renaming a wrapper therefore
 * changes the endpoint it reaches. Parameters travel as a JSON object whose property names are the
 * C# parameter names, and the reply body is read back into the declared result type. All calls
 * share one static HttpClient, while the address and the login token are read again on every call,
 * so a change to either applies from the next request on. The assembly attribute registers the
 * class with the Xamarin.Forms DependencyService.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(OtogarSistemiMobil.WebServisIstemcisi))]

namespace OtogarSistemiMobil
{
    /// <summary>
    /// The terminal web service over HTTP: each call posts its parameters as JSON to
    /// address/method name with the login token, and returns the result object the service sends.
    /// The address comes from OTOGAR_WEBSERVIS. A failed connection throws; callers catch.
    /// </summary>
    public class WebServisIstemcisi : WebServisimiz
    {
        #region Bağlantı
        public const string AdresDegiskeni = "OTOGAR_WEBSERVIS";
        public const string VarsayilanAdres = "http://127.0.0.1:5080";

        /// <summary>
        /// One client serves every call, since HttpClient is built to be reused. A request that
        /// runs past 30 seconds is cancelled, and the TaskCanceledException comes out of Cagir to
        /// the caller.
        /// </summary>
        static readonly HttpClient Istemci = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// The variable is read on each access, so it can change while the app runs. When it is
        /// unset or empty, VarsayilanAdres is used, and that value is not trimmed.
        /// </summary>
        public static string Adres
        {
            get
            {
                string adres = Environment.GetEnvironmentVariable(AdresDegiskeni);
                // All trailing slashes are removed so that Cagir's "/" plus method name never
                // gives a double slash. For example, a value that ends in two slashes loses both
                // before the method name is added.
                return string.IsNullOrEmpty(adres) ? VarsayilanAdres : adres.TrimEnd('/');
            }
        }

        /// <summary>
        /// T is the shape of the reply the service sends. Under Json.NET's default settings, reply
        /// properties that have no match in T are skipped, and a reply body of JSON null yields a
        /// null result.
        /// </summary>
        static T Cagir<T>(string Metot, object Parametreler = null)
        {
            // A new request is built for each call because an HttpRequestMessage can be sent only
            // once. When no parameters are given, the body is the empty JSON object {} rather than
            // null.
            var istek = new HttpRequestMessage(HttpMethod.Post, Adres + "/" + Metot)
            {
                Content = new StringContent(JsonConvert.SerializeObject(Parametreler ?? new { }), Encoding.UTF8, "application/json")
            };
            // The header is added on every request. When no token has been saved, the header is
            // still sent, carrying the default value passed to Preferences.Get.
            istek.Headers.Add("GuvenlikToken", Xamarin.Essentials.Preferences.Get("GuvenlikToken", ""));

            // The interface is synchronous; the request runs off the calling (main) thread.
            return Task.Run(async () =>
            {
                // Task.Run together with ConfigureAwait(false) keeps the continuations off the
                // caller's synchronization context. Without this, blocking in GetResult on a UI
                // thread could deadlock while waiting for a continuation that needs that same
                // thread.
                using (HttpResponseMessage cevap = await Istemci.SendAsync(istek).ConfigureAwait(false))
                {
                    // A status outside the 2xx range throws HttpRequestException before the body
                    // is parsed. GetAwaiter().GetResult() rethrows it unwrapped rather than as an
                    // AggregateException.
                    cevap.EnsureSuccessStatusCode();
                    return JsonConvert.DeserializeObject<T>(await cevap.Content.ReadAsStringAsync().ConfigureAwait(false));
                }
            }).GetAwaiter().GetResult();
        }
        #endregion

        #region AÇILIŞ
        /// <summary>
        /// These three take no arguments, so each posts the empty object {} and differs only in the
        /// endpoint name.
        /// </summary>
        public mo_SonucListe<mo_iOSGiris> Get_iOSGirisDoldur() => Cagir<mo_SonucListe<mo_iOSGiris>>(nameof(Get_iOSGirisDoldur));
        public mo_SonucListe<mo_AndroidGiris> Get_AndroidGirisDoldur() => Cagir<mo_SonucListe<mo_AndroidGiris>>(nameof(Get_AndroidGirisDoldur));
        public mo_SonucListe<mo_AcilisAyar> Get_AcilisAyarDoldur() => Cagir<mo_SonucListe<mo_AcilisAyar>>(nameof(Get_AcilisAyarDoldur));
        /// <summary>
        /// The five arguments become a JSON object with exactly these property names. The Token
        /// argument travels in the body, separate from the GuvenlikToken header that Cagir adds.
        /// </summary>
        public mo_SonucInt Insert_LogMobilGiris(string Platform, string Token, string Versiyon, string MarkaModel, string PlatformVersiyon) => Cagir<mo_SonucInt>(nameof(Insert_LogMobilGiris), new { Platform, Token, Versiyon, MarkaModel, PlatformVersiyon });
        public mo_SonucBool Set_LogMobil(int LogId, string Token) => Cagir<mo_SonucBool>(nameof(Set_LogMobil), new { LogId, Token });
        #endregion

        #region Kullanıcı Bilgileri
        public mo_SonucListe<mo_KullaniciBilgileri> Get_KullaniciBilgileriniGetir(string TelefonNo) => Cagir<mo_SonucListe<mo_KullaniciBilgileri>>(nameof(Get_KullaniciBilgileriniGetir), new { TelefonNo });
        /// <summary>
        /// The phone number and password go in the body as given. Nothing in this class writes
        /// GuvenlikToken, so the string this call returns reaches later calls only if something
        /// saves it to preferences.
        /// </summary>
        public mo_SonucString Get_KullaniciGirisYap(string TelefonNo, string Sifre) => Cagir<mo_SonucString>(nameof(Get_KullaniciGirisYap), new { TelefonNo, Sifre });
        public mo_SonucBool Set_SifreDegistir(string EskiSifre, string YeniSifre) => Cagir<mo_SonucBool>(nameof(Set_SifreDegistir), new { EskiSifre, YeniSifre });
        public mo_SonucBool Set_ProfilGuncelle(string Adi, string Soyadi, string EPosta) => Cagir<mo_SonucBool>(nameof(Set_ProfilGuncelle), new { Adi, Soyadi, EPosta });
        #endregion

        #region DERNEK KALİTE PERSONELİ
        public mo_SonucBool Insert_Dernek_QRKodOkut(string QRKod) => Cagir<mo_SonucBool>(nameof(Insert_Dernek_QRKodOkut), new { QRKod });
        public mo_SonucListe<mo_Dernek_QROkutulanlar> Get_Dernek_BugunOkuttugumQRKodlar() => Cagir<mo_SonucListe<mo_Dernek_QROkutulanlar>>(nameof(Get_Dernek_BugunOkuttugumQRKodlar));
        #endregion

        #region POLİS KAYIT PERSONELİ
        public mo_SonucBool Insert_PolisKayit_QRKodOkut(string QRKod) => Cagir<mo_SonucBool>(nameof(Insert_PolisKayit_QRKodOkut), new { QRKod });
        public mo_SonucListe<mo_PolisKayit_QROkutulanlar> Get_PolisKayit_BugunOkuttugumQRKodlar() => Cagir<mo_SonucListe<mo_PolisKayit_QROkutulanlar>>(nameof(Get_PolisKayit_BugunOkuttugumQRKodlar));
        public mo_SonucListe<mo_PolisKayit_CikisIzniBekleyenSeferler> Get_PolisKayit_CikisIzniBekleyenSeferler() => Cagir<mo_SonucListe<mo_PolisKayit_CikisIzniBekleyenSeferler>>(nameof(Get_PolisKayit_CikisIzniBekleyenSeferler));
        #endregion

        #region POLİS KONTROL PERSONELİ
        public mo_SonucInt Insert_PolisKontrol_QRKodOkut(string QRKod) => Cagir<mo_SonucInt>(nameof(Insert_PolisKontrol_QRKodOkut), new { QRKod });
        /// <summary>
        /// The id is sent as a JSON number under the property name SeferId.
        /// </summary>
        public mo_SonucListe<mo_PolisKontrol_QRSeferBilgileri> Get_PolisKontrol_QRSeferBilgileri(int SeferId) => Cagir<mo_SonucListe<mo_PolisKontrol_QRSeferBilgileri>>(nameof(Get_PolisKontrol_QRSeferBilgileri), new { SeferId });
        public mo_SonucListe<mo_PolisKontrol_QROkutulanlar> Get_PolisKontrol_BugunOkuttugumQRKodlar() => Cagir<mo_SonucListe<mo_PolisKontrol_QROkutulanlar>>(nameof(Get_PolisKontrol_BugunOkuttugumQRKodlar));
        public mo_SonucListe<mo_PolisKontrol_CikisDenetimiBekleyenSeferler> Get_PolisKontrol_CikisDenetimiBekleyenler() => Cagir<mo_SonucListe<mo_PolisKontrol_CikisDenetimiBekleyenSeferler>>(nameof(Get_PolisKontrol_CikisDenetimiBekleyenler));
        #endregion

        #region ADMİN RAPOR
        /// <summary>
        /// The two DateTime values are serialized by Json.NET in ISO 8601 form. Under its default
        /// round-trip handling, a zone suffix appears only when the value's Kind is Utc or Local.
        /// </summary>
        public mo_SonucListe<mo_Admin_Rapor_Firma> Get_Admin_Rapor_Firma(DateTime BaslangicTarihi, DateTime BitisTarihi) => Cagir<mo_SonucListe<mo_Admin_Rapor_Firma>>(nameof(Get_Admin_Rapor_Firma), new { BaslangicTarihi, BitisTarihi });
        public mo_SonucListe<mo_Admin_Rapor_Personel> Get_Admin_Rapor_Personel(DateTime BaslangicTarihi, DateTime BitisTarihi) => Cagir<mo_SonucListe<mo_Admin_Rapor_Personel>>(nameof(Get_Admin_Rapor_Personel), new { BaslangicTarihi, BitisTarihi });
        public mo_SonucListe<mo_Admin_Rapor_YillikSeferSayisi> Get_Admin_Rapor_YillikSeferSayisi(int Yil) => Cagir<mo_SonucListe<mo_Admin_Rapor_YillikSeferSayisi>>(nameof(Get_Admin_Rapor_YillikSeferSayisi), new { Yil });
        public mo_SonucListe<mo_Admin_Rapor_YillikDenetimSayisi> Get_Admin_Rapor_YillikDenetimSayisi(int Yil) => Cagir<mo_SonucListe<mo_Admin_Rapor_YillikDenetimSayisi>>(nameof(Get_Admin_Rapor_YillikDenetimSayisi), new { Yil });
        public mo_SonucListe<mo_Admin_Rapor_FirmaGelir> Get_Admin_Rapor_FirmaGelir(DateTime BaslangicTarihi, DateTime BitisTarihi) => Cagir<mo_SonucListe<mo_Admin_Rapor_FirmaGelir>>(nameof(Get_Admin_Rapor_FirmaGelir), new { BaslangicTarihi, BitisTarihi });
        public mo_SonucListe<mo_Admin_Rapor_YillikGelir> Get_Admin_Rapor_YillikGelir(int Yil) => Cagir<mo_SonucListe<mo_Admin_Rapor_YillikGelir>>(nameof(Get_Admin_Rapor_YillikGelir), new { Yil });
        #endregion

        #region AYARLAR
        /// <summary>
        /// These settings calls send no parameters and hand back the service's integer unchanged;
        /// this class does not interpret it.
        /// </summary>
        public mo_SonucInt Get_SeferBilgileriYonlendirmeAcikMiOlumlu() => Cagir<mo_SonucInt>(nameof(Get_SeferBilgileriYonlendirmeAcikMiOlumlu));
        public mo_SonucInt Get_SeferBilgileriYonlendirmeAcikMiOlumsuz() => Cagir<mo_SonucInt>(nameof(Get_SeferBilgileriYonlendirmeAcikMiOlumsuz));
        public mo_SonucInt Get_SeferBilgileriUyariAcikMiOlumsuz() => Cagir<mo_SonucInt>(nameof(Get_SeferBilgileriUyariAcikMiOlumsuz));
        public mo_SonucInt Get_PolisKayit_PopupAcikMiOlumlu() => Cagir<mo_SonucInt>(nameof(Get_PolisKayit_PopupAcikMiOlumlu));
        public mo_SonucInt Get_PolisKayit_PopupAcikMiOlumsuzBasarili() => Cagir<mo_SonucInt>(nameof(Get_PolisKayit_PopupAcikMiOlumsuzBasarili));
        public mo_SonucInt Get_PolisKayit_PopupAcikMiOlumsuzHata() => Cagir<mo_SonucInt>(nameof(Get_PolisKayit_PopupAcikMiOlumsuzHata));
        #endregion
    }
}
