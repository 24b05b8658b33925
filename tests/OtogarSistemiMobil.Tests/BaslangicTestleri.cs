/*
 * Checks how the app starts. A remembered login goes straight to its role's home page and moves
 * the password from plain preferences into secure storage. A server setting turns on automatic
 * login with the demo account, and a required update stops at the update screen, which leads to
 * the store.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xunit;

namespace OtogarSistemiMobil.Tests
{
    public class BaslangicTestleri : Telefonla
    {
        [Fact]
        public async Task HatirlananGiris_DogrudanRolunAnaSayfasinaGirer()
        {
            SunucuBaslat();
            Preferences.Set("TelefonNo", "5550000004");
            Preferences.Set("Sifre", "1234"); // as an older version left it, in plain preferences
            Baslat();
            Assert.Contains("Sekmeler: [Ana Sayfa] | Profilim", Ekran);
            Assert.Contains("[Buton: FİRMA RAPORU]", Ekran);
            // The plain copy is emptied on start and the password is now in SecureStorage only;
            // the second start shows that the login still works from there.
            Assert.Equal("", Preferences.Get("Sifre", ""));
            Assert.Equal("1234", await SecureStorage.GetAsync("Sifre"));
            Baslat();
            Assert.Contains("[Buton: FİRMA RAPORU]", Ekran);
        }

        [Fact]
        public void OtoGirisAcik_DemoHesabiylaGirer()
        {
            // The setting is changed on the server before start; the app then logs in by itself,
            // and the demo number ends up in TelefonNo.
            SunucuBaslat(v => v["Ayarlar"]["AndroidOtoGiris"] = "21Evet");
            Baslat();
            Assert.Contains("[Buton: QR KOD OKUT]", Ekran);
            K("bas Profilim");
            Assert.Contains("- Yardım", Ekran);
            // The demo account's profile has no password change entry.
            Assert.DoesNotContain("Şifre Değiştir", Ekran);
            Assert.Equal("5999999999", Preferences.Get("TelefonNo", ""));
        }

        [Fact]
        public void ZorunluGuncelleme_GuncellemeEkraniMagazayaGider()
        {
            SunucuBaslat(v =>
            {
                // A version of 22 together with a required update makes the start stop at the
                // update screen.
                v["Ayarlar"]["AndroidVersiyon"] = 22;
                v["Ayarlar"]["GuncellemeZorunluMu"] = "Evet";
            });
            Baslat();
            Assert.Contains("Play Store'dan güncelleyin", Ekran);
            K("bas Güncelle");
            Assert.Contains("* Mağaza sayfası açıldı", Ekran);
        }
    }
}
