/*
 * Tests QR scanning and the lists built from scans, for each kind of user the tests log in as by
 * phone number. Each test starts a fresh server with the seed through the shared base, feeds the
 * camera a typed code, and checks the popup, the played sound and the follow-up lists. Some tests
 * add scans directly through WebServisIstemcisi to show that open lists pick them up only after a
 * refresh. Others change server settings or device permissions before starting.
 */
using OtogarSistemiMobil._PolisKayit;
using System.Text.Json.Nodes;
using Telefon;
using Xamarin.Essentials;
using Xunit;

namespace OtogarSistemiMobil.Tests
{
    public class TaramaTestleri : Telefonla
    {
        [Fact]
        public void Dernek_QROkutma_BasariliVeHataliKod()
        {
            GirisYap("5550000001");
            K("bas QR KOD OKUT");
            // The scanner opens waiting for a code, with the torch off and the back camera
            // selected.
            Assert.Contains("[Kamera: QR kod bekleniyor, fener kapalı, arka kamera]", Ekran);
            K("okut SEFER-0002");
            Assert.Contains("### Açılır pencere (Popup_Sonuc_Olumlu):", Ekran);
            Assert.Contains("06 MT 202 plakalı aracın denetim tutanağı kaydedildi.", Ekran);
            // Pressing Tamam closes the popup, so the next scan starts from a clean screen.
            K("bas Tamam");
            Assert.DoesNotContain("### Açılır pencere", Ekran);
            // An unknown code gets the negative popup rather than an error.
            K("okut YOK-123");
            Assert.Contains("### Açılır pencere (Popup_Sonuc_Olumsuz):", Ekran);
            Assert.Contains("QR kod sistemde kayıtlı değil!", Ekran);
        }

        [Fact]
        public void Dernek_BugunOkuttuklarim_AramaTemizlemeYenileme()
        {
            GirisYap("5550000001");
            // A scan added through the client before the list opens, so the list starts with two
            // records.
            Assert.True(new WebServisIstemcisi().Insert_Dernek_QRKodOkut("SEFER-0003").Sonuc);
            K("bas BUGÜN OKUTTUĞUM QR KODLAR");
            Assert.Contains("Özet: 2 Kayıt", Ekran);
            Assert.Contains("| Kamil Koç | 34 KK 101 | Ahmet Yıldız", Ekran);
            // A search for "ah" still matches both records.
            K("yaz 1 ah");
            Assert.Contains("Özet: 2 Kayıt", Ekran);
            K("yaz 1 pam osm");
            // A two-word search narrows to one row, and the heading switches to the search title
            // with its count.
            Assert.Contains("=== 'pam osm' arama sonucu - 1 ===", Ekran);
            Assert.DoesNotContain("Kamil Koç", Ekran);
            // An empty search restores the normal title and every record.
            K("yaz 1 ");
            Assert.Contains("=== Bugün Okuttuğum QR Kodlar ===", Ekran);
            Assert.Contains("Özet: 2 Kayıt", Ekran);
            // A scan added while the list is open shows up only after yenile.
            Assert.True(new WebServisIstemcisi().Insert_Dernek_QRKodOkut("SEFER-0004").Sonuc);
            K("yenile");
            Assert.Contains("Özet: 3 Kayıt", Ekran);
        }

        [Fact]
        public void PolisKayit_UcSonucSesVePencere_BekleyenlerdenDuser()
        {
            GirisYap("5550000002");
            K("bas ÇIKIŞ İZNİ BEKLEYENLER");
            Assert.Contains("Özet: 4 Kayıt", Ekran);
            Assert.Contains("20 PM 303", Ekran);
            // The same code is scanned twice. The first scan grants permission, and the second
            // shows the negative popup but still plays the success sound; an unknown code plays
            // the fail sound.
            K("geri", "bas QR KOD OKUT", "okut SEFER-0003");
            Assert.Contains("* Ses çalındı: success.mp3", Ekran);
            Assert.Contains("(Popup_Sonuc_Olumlu):", Ekran);
            Assert.Contains("20 PM 303 plakalı araca çıkış izni verildi.", Ekran);
            K("bas Tamam", "okut SEFER-0003");
            Assert.Contains("* Ses çalındı: success.mp3", Ekran);
            Assert.Contains("(Popup_Sonuc_Olumsuz):", Ekran);
            Assert.Contains("çıkış izni zaten verilmiş.", Ekran);
            K("bas Tamam", "okut YOK-1");
            Assert.Contains("* Ses çalındı: fail.mp3", Ekran);
            Assert.Contains("QR kod sistemde kayıtlı değil!", Ekran);
            // The permitted trip moves into today's scans and leaves the waiting list, which drops
            // from 4 to 3.
            K("bas Tamam", "geri", "bas BUGÜN OKUTTUĞUM QR KODLAR");
            Assert.Contains("Özet: 2 Kayıt", Ekran);
            Assert.Contains("| Pamukkale | 20 PM 303 | Osman Kurt", Ekran);
            K("geri", "bas ÇIKIŞ İZNİ BEKLEYENLER");
            Assert.Contains("Özet: 3 Kayıt", Ekran);
            Assert.DoesNotContain("20 PM 303", Ekran);
        }

        [Fact]
        public void PolisKayit_PencereAyariKapaliysaPencereYok()
        {
            // Both popup settings are set to 0 in the server seed before the server starts.
            SunucuBaslat(v =>
            {
                v["Ayarlar"]["PolisKayit_PopupAcikMiOlumlu"] = 0;
                v["Ayarlar"]["PolisKayit_PopupAcikMiOlumsuzHata"] = 0;
            });
            Baslat();
            // Logs in by hand, because GirisYap would start another server with the unchanged
            // seed.
            K("yaz 1 5550000002", "yaz 2 1234", "bas Giriş Yap", "bas QR KOD OKUT", "okut SEFER-0001");
            Assert.Contains("* Ses çalındı: success.mp3", Ekran);
            Assert.DoesNotContain("### Açılır pencere", Ekran);
            K("okut YOK-1");
            Assert.Contains("* Ses çalındı: fail.mp3", Ekran);
            Assert.DoesNotContain("### Açılır pencere", Ekran);
            // A repeat scan of an already permitted code still opens the negative popup even with
            // both settings off.
            K("okut SEFER-0001");
            Assert.Contains("(Popup_Sonuc_Olumsuz):", Ekran);
        }

        [Fact]
        public void PolisKontrol_IzinliIzinsizVeBilinmeyenKod()
        {
            GirisYap("5550000003");
            // A permitted trip opens its details with the success sound.
            K("bas QR KOD OKUT", "okut SEFER-0005");
            Assert.Contains("* Ses çalındı: success.mp3", Ekran);
            Assert.Contains("=== Sefer Bilgileri ===", Ekran);
            Assert.Contains("Plaka : 06 MT 205", Ekran);
            Assert.Contains("Durumu : Çıkış izni verildi", Ekran);
            Assert.Contains("Onaylayan : Mehmet Demir", Ekran);
            // A trip without permission plays the fail sound and shows a negative popup, and after
            // Tamam its details still open marked as not permitted.
            K("geri", "okut SEFER-0003");
            Assert.Contains("* Ses çalındı: fail.mp3", Ekran);
            Assert.Contains("(Popup_Sonuc_Olumsuz):", Ekran);
            Assert.Contains("20 PM 303 plakalı aracın çıkış izni yok!", Ekran);
            K("bas Tamam");
            Assert.Contains("Plaka : 20 PM 303", Ekran);
            Assert.Contains("Durumu : Çıkış izni verilmedi", Ekran);
            K("geri", "okut YOK-1");
            Assert.Contains("QR kod sistemde kayıtlı değil!", Ekran);
        }

        [Fact]
        public void PolisKontrol_ListelerSeferBilgileriVeSoforFotografi()
        {
            GirisYap("5550000003");
            K("bas ÇIKIŞ DENETİMİ YAPILMAYANLAR");
            // One trip awaits the exit check; scanning it through the client removes it from this
            // list.
            Assert.Contains("Özet: 1 Kayıt", Ekran);
            Assert.Contains("1. 06 MT 205 |", Ekran);
            Assert.True(new WebServisIstemcisi().Insert_PolisKontrol_QRKodOkut("SEFER-0005").Sonuc);
            K("geri", "bas BUGÜN OKUTTUĞUM QR KODLAR");
            Assert.Contains("| Metro Turizm | 06 MT 205 | Hüseyin Arslan", Ekran);
            // Selecting the first row opens details that list both drivers with their licence
            // data.
            K("sec 1");
            Assert.Contains("=== Sefer Bilgileri ===", Ekran);
            Assert.Contains("Adı Soyadı : Hüseyin Arslan", Ekran);
            Assert.Contains("Adı Soyadı : Ahmet Yıldız", Ekran);
            Assert.Contains("Sürücü Belge No : B-100201", Ekran);
            Assert.Contains("Sürücü Belge V. Yer : İstanbul", Ekran);
            // Pressing the photo file name opens a page whose picture comes from the local server
            // address.
            K("bas sofor-110.jpg");
            Assert.Contains("=== Ahmet Yıldız ===", Ekran);
            Assert.Contains("[Resim: http://127.0.0.1:", Ekran);
            // Three geri steps leave the photo, details and list pages and return home.
            K("geri", "geri", "geri", "bas ÇIKIŞ DENETİMİ YAPILMAYANLAR");
            Assert.Contains("Kayıt bulunmamaktadır", Ekran);
        }

        [Fact]
        public void KameraIzniYok_UyarirVeKameraAcikKalmaz()
        {
            GirisYap("5550000002");
            // Denying the camera makes the scan button show a warning. Tamam opens the system
            // settings and leaves the user on the home tab with no camera.
            K("izin kamera reddet", "bas QR KOD OKUT");
            Assert.Contains("QR Kodu okutmak için uygulamanın kameranıza erişmesine izin verin!", Ekran);
            K("bas Tamam");
            Assert.Contains("* Ayarlar ekranı açıldı", Ekran);
            Assert.DoesNotContain("### Uyarı", Ekran);
            Assert.Contains("Sekmeler: [Ana Sayfa] | Profilim", Ekran);
            Assert.DoesNotContain("[Kamera", Ekran);
            // A scan attempt then finds no scanning camera on screen.
            K("okut SEFER-0001");
            Assert.Contains("! Ekranda tarayan kamera yok", Ekran);
            // The camera is allowed but storage is not: the scanner still needs both.
            Permissions.Ayarla<Permissions.StorageRead>(PermissionStatus.Denied);
            K("izin kamera ver", "bas QR KOD OKUT");
            Assert.Contains("QR Kodu okutmak için uygulamanın kameranıza erişmesine izin verin!", Ekran);
        }

        [Fact]
        public void PolisKayit_BosListeDisaridanYenilenince_TabloKurulur()
        {
            // This user has no scans today, so the list starts empty.
            GirisYap("5550000006");
            K("bas BUGÜN OKUTTUĞUM QR KODLAR");
            Assert.Contains("Kayıt bulunmamaktadır", Ekran);
            Assert.True(new WebServisIstemcisi().Insert_PolisKayit_QRKodOkut("SEFER-0001").Sonuc);
            // VerileriYenile runs on the device's main thread from outside the page, and the empty
            // command then reads the screen so the new table can be checked with no loading
            // overlay left behind.
            Cihaz.Ana.Calistir(() => PolisKayit_BugunOkuttugumQRKodlar.VerileriYenile());
            K("");
            Assert.Contains("Özet: 1 Kayıt", Ekran);
            Assert.DoesNotContain("### Yükleniyor", Ekran);
        }
    }
}
