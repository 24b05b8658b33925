using Xamarin.Essentials;
using Xunit;

namespace OtogarSistemiMobil.Tests
{
    public class BaslangicTestleri : Telefonla
    {
        [Fact]
        public void HatirlananGiris_DogrudanRolunAnaSayfasinaGirer()
        {
            SunucuBaslat();
            Preferences.Set("TelefonNo", "5550000004");
            Preferences.Set("Sifre", "1234");
            Baslat();
            Assert.Contains("Sekmeler: [Ana Sayfa] | Profilim", Ekran);
            Assert.Contains("[Buton: FİRMA RAPORU]", Ekran);
        }

        [Fact]
        public void OtoGirisAcik_DemoHesabiylaGirer()
        {
            SunucuBaslat(v => v["Ayarlar"]["AndroidOtoGiris"] = "21Evet");
            Baslat();
            Assert.Contains("[Buton: QR KOD OKUT]", Ekran);
            K("bas Profilim");
            Assert.Contains("- Yardım", Ekran);
            Assert.DoesNotContain("Şifre Değiştir", Ekran);
            Assert.Equal("5999999999", Preferences.Get("TelefonNo", ""));
        }

        [Fact]
        public void ZorunluGuncelleme_GuncellemeEkraniMagazayaGider()
        {
            SunucuBaslat(v =>
            {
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
