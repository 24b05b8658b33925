using Xunit;

namespace OtogarSistemiMobil.Tests
{
    public class GirisTestleri : Telefonla
    {
        [Fact]
        public void BaglantisizAcilis_GirisSayfasiniGosterir()
        {
            Baslat(agAcik: false);
            Assert.Contains("[Buton: Giriş Yap]", Ekran);
            Assert.Contains("Beni Hatırla", Ekran);
        }

        [Fact]
        public void BosAlanlarlaGiris_UyarirVeButonYenidenCalisir()
        {
            Baslat(agAcik: false);
            K("bas Giriş Yap");
            Assert.Contains("Telefon Numarası ve Şifre Giriniz!", Ekran);
            K("bas Tamam");
            Assert.DoesNotContain("### Uyarı", Ekran);
            Assert.DoesNotContain("(kapalı)", Ekran);
            K("yaz 1 5551112233", "bas Giriş Yap");
            Assert.Contains("Telefon Numarası ve Şifre Giriniz!", Ekran);
        }

        [Fact]
        public void BaglantiYokkenGiris_InternetGerekirDer()
        {
            Baslat(agAcik: false);
            K("yaz 1 5551112233", "yaz 2 1234", "bas Giriş Yap");
            Assert.Contains("Uygulama için internet bağlantısı gereklidir!", Ekran);
        }
    }
}
