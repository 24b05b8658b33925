using System.Threading.Tasks;
using Xamarin.Essentials;
using Xunit;

namespace OtogarSistemiMobil.Tests
{
    public class GirisTestleri : Telefonla
    {
        [Fact]
        public void BaglantisizAcilis_GirisSayfasiniGosterir()
        {
            // No server is started and the network is off, yet the login page is still shown.
            Baslat(agAcik: false);
            Assert.Contains("[Buton: Giriş Yap]", Ekran);
            Assert.Contains("Beni Hatırla", Ekran);
        }

        [Fact]
        public void BaglantisizAcilis_BaglantiGelinceAyarlarlaGirisSayfasinaDevamEder()
        {
            SunucuBaslat();
            Baslat(agAcik: false);
            // Before the network comes up the settings have not been fetched, so the help address
            // is empty; after the network opens it ends with /yardim.
            Assert.Equal("", App.Ayar_OA_Yardim);
            K("ag acik");
            Assert.Contains("[Buton: Giriş Yap]", Ekran);
            Assert.EndsWith("/yardim", App.Ayar_OA_Yardim);
            // Field 1 is the phone number and field 2 the password, in the order the login page
            // draws them.
            K("yaz 1 5550000003", "yaz 2 1234", "bas Giriş Yap");
            Assert.Contains("[Buton: ÇIKIŞ DENETİMİ YAPILMAYANLAR]", Ekran);
        }

        [Fact]
        public async Task BaglantisizAcilis_HatirlananGirisBaglantiGelinceAcilir()
        {
            SunucuBaslat();
            Preferences.Set("TelefonNo", "5550000003");
            await SecureStorage.SetAsync("Sifre", "1234");
            Baslat(agAcik: false);
            Assert.Contains("[Buton: Giriş Yap]", Ekran);
            K("ag acik");
            Assert.Contains("[Buton: ÇIKIŞ DENETİMİ YAPILMAYANLAR]", Ekran);
        }

        [Fact]
        public void BosAlanlarlaGiris_UyarirVeButonYenidenCalisir()
        {
            Baslat(agAcik: false);
            K("bas Giriş Yap");
            Assert.Contains("Telefon Numarası ve Şifre Giriniz!", Ekran);
            K("bas Tamam");
            Assert.DoesNotContain("### Uyarı", Ekran);
            // After the alert is closed, the login button is no longer drawn as disabled, so it
            // can be pressed again.
            Assert.DoesNotContain("(kapalı)", Ekran);
            // Only the phone number is filled in, so the same warning comes back.
            K("yaz 1 5551112233", "bas Giriş Yap");
            Assert.Contains("Telefon Numarası ve Şifre Giriniz!", Ekran);
        }

        [Fact]
        public void BaglantiYokkenGiris_InternetGerekirDer()
        {
            Baslat(agAcik: false);
            K("yaz 1 5551112233", "yaz 2 1234", "bas Giriş Yap");
            // Both fields are filled, but with the network off the login stops at the connection
            // check.
            Assert.Contains("Uygulama için internet bağlantısı gereklidir!", Ekran);
        }

        [Theory]
        [InlineData("5550000001", "BUGÜN OKUTTUĞUM QR KODLAR", "Ayşe Yılmaz")]
        [InlineData("5550000002", "ÇIKIŞ İZNİ BEKLEYENLER", "Mehmet Demir")]
        [InlineData("5550000003", "ÇIKIŞ DENETİMİ YAPILMAYANLAR", "Ali Kaya")]
        [InlineData("5550000004", "YILLIK GELİR RAPORU", "Zeynep Çelik")]
        public async Task Giris_RolunAnaSayfasiniVeProfiliAcar(string telefonNo, string anaSayfaButonu, string adSoyad)
        {
            // Each of the four numbers belongs to one role, and the home page is checked by a
            // button that only that role's page shows.
            GirisYap(telefonNo);
            Assert.Contains("Sekmeler: [Ana Sayfa] | Profilim", Ekran);
            Assert.Contains(anaSayfaButonu, Ekran);
            K("bas Profilim");
            Assert.Contains(adSoyad, Ekran);
            Assert.Contains(telefonNo, Ekran);
            // With Beni Hatırla left as it starts, the password goes to SecureStorage and never to
            // plain preferences.
            Assert.Equal("1234", await SecureStorage.GetAsync("Sifre"));
            Assert.Equal("", Preferences.Get("Sifre", ""));
        }

        [Fact]
        public void YanlisSifre_SunucununMesajiylaReddedilir()
        {
            GirisYap("5550000001", "9999");
            // The wrong password 9999 gets the server's own message, and the page stays on the
            // login form.
            Assert.Contains("Telefon numarası veya şifre hatalı!", Ekran);
            Assert.Contains("[Buton: Giriş Yap]", Ekran);
        }

        [Fact]
        public async Task BeniHatirlaKapali_SifreSaklanmaz()
        {
            SunucuBaslat();
            // Unlike a real WebView, which loads the page in the background and renders it, this
            // blocks the caller on a GET (10 s timeout set on web). It keeps only the text, with
            // tags, scripts and styles removed, and a failed request becomes part of that text
            // instead of a navigation error.
            Baslat();
            // The first switch on the page is toggled, which turns Beni Hatırla off: the number is
            // still kept but no password is stored.
            K("yaz 1 5550000002", "yaz 2 1234", "anahtar 1", "bas Giriş Yap");
            Assert.Contains("Sekmeler: [Ana Sayfa] | Profilim", Ekran);
            Assert.Equal("5550000002", Preferences.Get("TelefonNo", ""));
            Assert.Null(await SecureStorage.GetAsync("Sifre"));
        }
    }
}
