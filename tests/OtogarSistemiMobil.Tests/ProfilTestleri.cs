/*
 * Covers the profile tab after login. Updating the e-mail is checked first: an empty address is
 * refused, and a new one is saved and shown again. Next come the password change form's checks,
 * made by the client and by the server, and finally help and logout with its confirmation. The
 * tests rely on the order of fields on each form: field 4 holds the e-mail, and fields 1 to 3 hold
 * the old, new and repeated password.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xunit;

namespace OtogarSistemiMobil.Tests
{
    public class ProfilTestleri : Telefonla
    {
        [Fact]
        public void ProfilGuncelle_EPostaKaydedilirBosEPostaReddedilir()
        {
            GirisYap("5550000001");
            K("bas Profilim", "bas Profil Güncelle", "yaz 4 ", "bas Güncelle");
            Assert.Contains("E-posta adresi boş olamaz!", Ekran);
            K("bas Tamam");
            // Closing the alert must also remove the loading overlay that the update opened.
            Assert.DoesNotContain("### Yükleniyor", Ekran);
            K("yaz 4 ayse@otogar.example", "bas Güncelle");
            Assert.Contains("Profiliniz güncellendi.", Ekran);
            K("bas Tamam");
            Assert.Contains("Ayşe Yılmaz", Ekran);
            K("bas Profil Güncelle");
            // Reopening the form shows the address the server saved in field 4.
            Assert.Contains("[4: ayse@otogar.example]", Ekran);
        }

        [Fact]
        public async Task SifreDegistir_AltiKontrolSunucuVeBasariliDegisiklik()
        {
            GirisYap("5550000002");
            K("bas Profilim", "bas Şifre Değiştir");
            (string komut, string mesaj)[] adimlar =
            {
                ("bas Şifremi Değiştir", "Lütfen eski şifrenizi yazınız!"),
                ("yaz 1 1234", "Lütfen yeni şifrenizi yazınız!"),
                ("yaz 2 abcd", "Lütfen yeni şifre tekrarını yazınız!"),
                ("yaz 3 ab'd", "Şifre ' işaretini içermemeli!"),
                ("yaz 3 abce", "Yeni şifreniz tekrarıyla uyuşmuyor!"),
            };
            // Each step fills one more field and presses again, so each check is reached in turn.
            // For example, step 4 puts ab'd in the repeat field and trips the quote check before
            // the match check.
            foreach (var (komut, mesaj) in adimlar)
            {
                // The first step presses with all fields empty; the others type first and then
                // press.
                if (komut != "bas Şifremi Değiştir") K(komut, "bas Şifremi Değiştir");
                else K(komut);
                Assert.Contains(mesaj, Ekran);
                K("bas Tamam");
            }
            K("yaz 2 1234", "yaz 3 1234", "bas Şifremi Değiştir");
            // The new password is set equal to the old 1234, which the form refuses.
            Assert.Contains("Lütfen yeni şifrenizi eski şifrenizden farklı yazınız!", Ekran);
            K("bas Tamam", "yaz 1 0000", "yaz 2 abcd", "yaz 3 abcd", "bas Şifremi Değiştir");
            // The old password 0000 passes the form's checks, and the refusal comes from the
            // server.
            Assert.Contains("Eski şifreniz hatalı!", Ekran);
            K("bas Tamam", "yaz 1 1234", "bas Şifremi Değiştir");
            // With the right old password the change goes through. Then, after the alert, the
            // Profilim tab is shown again and SecureStorage holds abcd.
            Assert.Contains("Şifreniz değiştirildi.", Ekran);
            K("bas Tamam");
            Assert.Contains("Sekmeler: Ana Sayfa | [Profilim]", Ekran);
            Assert.Equal("abcd", await SecureStorage.GetAsync("Sifre"));
        }

        [Fact]
        public void YardimVeGuvenliCikis()
        {
            GirisYap("5550000003");
            K("bas Profilim", "bas Yardım");
            Assert.Contains("Otogar Sistemi Yardım", Ekran);
            // The help page is left before logout is pressed on the profile tab.
            K("geri", "bas Güvenli Çıkış Yap");
            Assert.Contains("Çıkış yapmak istediğinize emin misiniz?", Ekran);
            // Vazgeç keeps the session, so the Profilim tab stays selected.
            K("bas Vazgeç");
            Assert.Contains("[Profilim]", Ekran);
            K("bas Güvenli Çıkış Yap", "bas Evet");
            Assert.Contains("[Buton: Giriş Yap]", Ekran);
            // Confirming logout returns to the login page and empties both the saved number and
            // the security token.
            Assert.Equal("", Preferences.Get("TelefonNo", ""));
            Assert.Equal("", Preferences.Get("GuvenlikToken", ""));
        }
    }
}
