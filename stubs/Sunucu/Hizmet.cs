// Part of the web service stand-in: the logic of every WebServisimiz call over the seed data.
// The user of a call is the one whose login token came with it.
using OtogarSistemiMobil;

namespace Sunucu
{
    public class Hizmet : WebServisimiz
    {
        static readonly string[] Aylar = { "Ocak", "Şubat", "Mart", "Nisan", "Mayıs", "Haziran", "Temmuz", "Ağustos", "Eylül", "Ekim", "Kasım", "Aralık" };

        readonly Veri veri;
        readonly string adres;
        readonly Dictionary<string, int> tokenlar = new();
        readonly Dictionary<int, int?> loglar = new();

        /// <summary>The login token sent with the current call.</summary>
        public string Token { get; set; }

        public Hizmet(Veri veri, string adres)
        {
            this.veri = veri;
            this.adres = adres;
        }

        Kullanici Oturum => Token != null && tokenlar.TryGetValue(Token, out int id) ? veri.Kullanicilar.FirstOrDefault(x => x.KullaniciId == id) : null;

        string Adres(string yol) => string.IsNullOrEmpty(yol) || yol.Contains("://") ? yol : adres + yol;

        static mo_SonucListe<T> Liste<T>(IEnumerable<T> liste) => new() { Sonuc = true, Liste = liste.ToList() };
        static mo_SonucListe<T> ListeHata<T>(string mesaj) => new() { Sonuc = false, HataMesaji = mesaj, Liste = new List<T>() };
        static mo_SonucBool Hata(string mesaj) => new() { Sonuc = false, HataMesaji = mesaj };
        static mo_SonucBool Tamam(string mesaj) => new() { Sonuc = true, BasariliMesaji = mesaj };
        static mo_SonucInt Sayi(int deger) => new() { Sonuc = true, Veri = deger };
        const string OturumYok = "Oturumunuz bulunamadı, tekrar giriş yapın!";
        const string KodYok = "QR kod sistemde kayıtlı değil!";

        Sefer Sefer(int id) => veri.Seferler.FirstOrDefault(x => x.SeferId == id);
        Sefer KodlaSefer(string kod) => veri.Seferler.FirstOrDefault(x => x.QRKod == kod);
        Okutma Izin(int seferId) => veri.Okutmalar.FirstOrDefault(x => x.Tur == "PolisKayit" && x.SeferId == seferId);
        bool Denetlendi(int seferId) => veri.Okutmalar.Any(x => x.Tur == "PolisKontrol" && x.SeferId == seferId);
        static string IlkSofor(Sefer s) => s.Soforler.FirstOrDefault()?.AdiSoyadi ?? "";

        Okutma Kaydet(string tur, Kullanici k, Sefer s)
        {
            var o = new Okutma { OkutmaId = veri.Okutmalar.Select(x => x.OkutmaId).DefaultIfEmpty().Max() + 1, Tur = tur, KullaniciId = k.KullaniciId, SeferId = s.SeferId, Zaman = DateTime.Now };
            veri.Okutmalar.Add(o);
            return o;
        }

        /// <summary>Today's scans of this kind by the user of the token, oldest first.</summary>
        IEnumerable<(Okutma o, Sefer s)> Bugunku(string tur)
        {
            var k = Oturum;
            return veri.Okutmalar.Where(x => k != null && x.Tur == tur && x.KullaniciId == k.KullaniciId && x.TarihSaat.Date == DateTime.Today)
                .OrderBy(x => x.TarihSaat).Select(x => (x, Sefer(x.SeferId))).Where(x => x.Item2 != null);
        }

        IEnumerable<Sefer> Aralikta(DateTime bas, DateTime bit) => veri.Seferler.Where(x => x.HareketTarihSaat.Date >= bas.Date && x.HareketTarihSaat.Date <= bit.Date);

        static IEnumerable<(string Ay, decimal Sayi)> Aylik<T>(IEnumerable<T> kayitlar, int yil, Func<T, DateTime> tarih, Func<IEnumerable<T>, decimal> deger) =>
            kayitlar.Where(x => tarih(x).Year == yil).GroupBy(x => tarih(x).Month).OrderBy(x => x.Key).Select(x => (Aylar[x.Key - 1], deger(x)));

        #region AÇILIŞ
        public mo_SonucListe<mo_iOSGiris> Get_iOSGirisDoldur() =>
            Liste(new[] { new mo_iOSGiris { OtoGiris = veri.Ayarlar.iOSOtoGiris, Versiyon = veri.Ayarlar.iOSVersiyon, GuncellemeZorunluMu = veri.Ayarlar.GuncellemeZorunluMu } });

        public mo_SonucListe<mo_AndroidGiris> Get_AndroidGirisDoldur() =>
            Liste(new[] { new mo_AndroidGiris { OtoGiris = veri.Ayarlar.AndroidOtoGiris, Versiyon = veri.Ayarlar.AndroidVersiyon, GuncellemeZorunluMu = veri.Ayarlar.GuncellemeZorunluMu } });

        public mo_SonucListe<mo_AcilisAyar> Get_AcilisAyarDoldur() => Liste(new[] { new mo_AcilisAyar { OA_Yardim = Adres(veri.Ayarlar.Yardim) } });

        public mo_SonucInt Insert_LogMobilGiris(string Platform, string Token, string Versiyon, string MarkaModel, string PlatformVersiyon)
        {
            int id = loglar.Count + 1;
            loglar[id] = Oturum?.KullaniciId;
            return Sayi(id);
        }

        public mo_SonucBool Set_LogMobil(int LogId, string Token)
        {
            if (!loglar.ContainsKey(LogId))
                return Hata("Kayıt bulunamadı!");
            loglar[LogId] = Oturum?.KullaniciId;
            return Tamam("");
        }
        #endregion

        #region Kullanıcı Bilgileri
        public mo_SonucListe<mo_KullaniciBilgileri> Get_KullaniciBilgileriniGetir(string TelefonNo)
        {
            var k = veri.Kullanicilar.FirstOrDefault(x => x.TelefonNo == TelefonNo);
            if (k == null)
                return ListeHata<mo_KullaniciBilgileri>("Kullanıcı bulunamadı!");
            return Liste(new[] { new mo_KullaniciBilgileri { KullaniciId = k.KullaniciId, Adi = k.Adi, Soyadi = k.Soyadi, Gorevi = k.Gorevi, EPosta = k.EPosta, FotoURL = Adres(k.FotoURL), MobilYetki = k.MobilYetki } });
        }

        public mo_SonucString Get_KullaniciGirisYap(string TelefonNo, string Sifre)
        {
            var k = veri.Kullanicilar.FirstOrDefault(x => x.TelefonNo == TelefonNo && x.Sifre == Sifre);
            if (k == null)
                return new mo_SonucString { Sonuc = false, HataMesaji = "Telefon numarası veya şifre hatalı!" };
            string token = Guid.NewGuid().ToString("N");
            tokenlar[token] = k.KullaniciId;
            return new mo_SonucString { Sonuc = true, Veri = token };
        }

        public mo_SonucBool Set_SifreDegistir(string EskiSifre, string YeniSifre)
        {
            var k = Oturum;
            if (k == null) return Hata(OturumYok);
            if (k.Sifre != EskiSifre) return Hata("Eski şifreniz hatalı!");
            if (string.IsNullOrEmpty(YeniSifre)) return Hata("Yeni şifre boş olamaz!");
            k.Sifre = YeniSifre;
            return Tamam("Şifreniz değiştirildi.");
        }

        public mo_SonucBool Set_ProfilGuncelle(string Adi, string Soyadi, string EPosta)
        {
            var k = Oturum;
            if (k == null) return Hata(OturumYok);
            if (string.IsNullOrWhiteSpace(EPosta)) return Hata("E-posta adresi boş olamaz!");
            k.Adi = Adi;
            k.Soyadi = Soyadi;
            k.EPosta = EPosta;
            return Tamam("Profiliniz güncellendi.");
        }
        #endregion

        #region DERNEK KALİTE PERSONELİ
        public mo_SonucBool Insert_Dernek_QRKodOkut(string QRKod)
        {
            var k = Oturum;
            if (k == null) return Hata(OturumYok);
            var s = KodlaSefer(QRKod);
            if (s == null) return Hata(KodYok);
            Kaydet("Dernek", k, s);
            return Tamam(s.Plaka + " plakalı aracın denetim tutanağı kaydedildi.");
        }

        public mo_SonucListe<mo_Dernek_QROkutulanlar> Get_Dernek_BugunOkuttugumQRKodlar() =>
            Liste(Bugunku("Dernek").Select(x => new mo_Dernek_QROkutulanlar { KayitId = x.o.OkutmaId, TarihSaat = x.o.TarihSaat, FirmaAdi = x.s.FirmaAdi, Plaka = x.s.Plaka, SoforAdiSoyadi = IlkSofor(x.s) }));
        #endregion

        #region POLİS KAYIT PERSONELİ
        public mo_SonucBool Insert_PolisKayit_QRKodOkut(string QRKod)
        {
            var k = Oturum;
            if (k == null) return Hata(OturumYok);
            var s = KodlaSefer(QRKod);
            if (s == null) return Hata(KodYok);
            var izin = Izin(s.SeferId);
            if (izin != null)
                return new mo_SonucBool { Sonuc = false, BasariliMesaji = s.Plaka + " plakalı araca " + izin.TarihSaat.ToString("dd.MM.yyyy HH:mm") + " tarihinde çıkış izni zaten verilmiş." };
            Kaydet("PolisKayit", k, s);
            return Tamam(s.Plaka + " plakalı araca çıkış izni verildi.");
        }

        public mo_SonucListe<mo_PolisKayit_QROkutulanlar> Get_PolisKayit_BugunOkuttugumQRKodlar() =>
            Liste(Bugunku("PolisKayit").Select(x => new mo_PolisKayit_QROkutulanlar { KayitId = x.o.OkutmaId, TarihSaat = x.o.TarihSaat, FirmaAdi = x.s.FirmaAdi, Plaka = x.s.Plaka, SoforAdiSoyadi = IlkSofor(x.s) }));

        public mo_SonucListe<mo_PolisKayit_CikisIzniBekleyenSeferler> Get_PolisKayit_CikisIzniBekleyenSeferler() =>
            Liste(veri.Seferler.Where(x => x.HareketTarihSaat.Date == DateTime.Today && Izin(x.SeferId) == null).OrderBy(x => x.HareketTarihSaat)
                .Select(x => new mo_PolisKayit_CikisIzniBekleyenSeferler { KayitId = x.SeferId, Arac = x.Plaka, HareketTarihSaat = x.HareketTarihSaat, VarisYeri = x.VarisYeri, SoforAdiSoyadi = IlkSofor(x) }));
        #endregion

        #region POLİS KONTROL PERSONELİ
        public mo_SonucInt Insert_PolisKontrol_QRKodOkut(string QRKod)
        {
            var k = Oturum;
            if (k == null) return new mo_SonucInt { Sonuc = false, HataMesaji = OturumYok };
            var s = KodlaSefer(QRKod);
            if (s == null) return new mo_SonucInt { Sonuc = false, HataMesaji = KodYok, Veri = 0 };
            if (Izin(s.SeferId) == null)
                return new mo_SonucInt { Sonuc = false, HataMesaji = s.Plaka + " plakalı aracın çıkış izni yok!", Veri = s.SeferId };
            Kaydet("PolisKontrol", k, s);
            return Sayi(s.SeferId);
        }

        public mo_SonucListe<mo_PolisKontrol_QRSeferBilgileri> Get_PolisKontrol_QRSeferBilgileri(int SeferId)
        {
            var s = Sefer(SeferId);
            if (s == null)
                return ListeHata<mo_PolisKontrol_QRSeferBilgileri>("Sefer bulunamadı!");
            var izin = Izin(s.SeferId);
            var polis = izin == null ? null : veri.Kullanicilar.FirstOrDefault(x => x.KullaniciId == izin.KullaniciId);
            Sofor Sf(int i) => s.Soforler.ElementAtOrDefault(i) ?? new Sofor();
            return Liste(new[] { new mo_PolisKontrol_QRSeferBilgileri
            {
                KayitId = s.SeferId, FirmaAdi = s.FirmaAdi, Plaka = s.Plaka, CikisYeri = s.CikisYeri, VarisYeri = s.VarisYeri, HareketTarihSaat = s.HareketTarihSaat,
                Sofor1TCKN = Sf(0).TCKN, Sofor1AdiSoyadi = Sf(0).AdiSoyadi, Sofor1FotoURL = Adres(Sf(0).FotoURL), Sofor1SurucuBelgesiNo = Sf(0).SurucuBelgesiNo, Sofor1SurucuBelgesiVerildigiYer = Sf(0).SurucuBelgesiVerildigiYer,
                Sofor2TCKN = Sf(1).TCKN, Sofor2AdiSoyadi = Sf(1).AdiSoyadi, Sofor2FotoURL = Adres(Sf(1).FotoURL), Sofor2SurucuBelgesiNo = Sf(1).SurucuBelgesiNo, Sofor2SurucuBelgesiVerildigiYer = Sf(1).SurucuBelgesiVerildigiYer,
                Sofor3TCKN = Sf(2).TCKN, Sofor3AdiSoyadi = Sf(2).AdiSoyadi, Sofor3FotoURL = Adres(Sf(2).FotoURL), Sofor3SurucuBelgesiNo = Sf(2).SurucuBelgesiNo, Sofor3SurucuBelgesiVerildigiYer = Sf(2).SurucuBelgesiVerildigiYer,
                PKayit_Durumu = izin == null ? "Çıkış izni verilmedi" : "Çıkış izni verildi",
                PKayit_AdiSoyadi = polis == null ? "" : polis.Adi + " " + polis.Soyadi,
                PKayit_TarihSaat = izin?.TarihSaat ?? default,
            } });
        }

        public mo_SonucListe<mo_PolisKontrol_QROkutulanlar> Get_PolisKontrol_BugunOkuttugumQRKodlar() =>
            Liste(Bugunku("PolisKontrol").Select(x => new mo_PolisKontrol_QROkutulanlar { KayitId = x.o.OkutmaId, TarihSaat = x.o.TarihSaat, FirmaAdi = x.s.FirmaAdi, Plaka = x.s.Plaka, SoforAdiSoyadi = IlkSofor(x.s), Sonuc_SeferId = x.s.SeferId }));

        public mo_SonucListe<mo_PolisKontrol_CikisDenetimiBekleyenSeferler> Get_PolisKontrol_CikisDenetimiBekleyenler() =>
            Liste(veri.Seferler.Where(x => Izin(x.SeferId) != null && !Denetlendi(x.SeferId)).OrderBy(x => x.HareketTarihSaat)
                .Select(x => new mo_PolisKontrol_CikisDenetimiBekleyenSeferler { KayitId = x.SeferId, Arac = x.Plaka, HareketTarihSaat = x.HareketTarihSaat, VarisYeri = x.VarisYeri, SoforAdiSoyadi = IlkSofor(x) }));
        #endregion

        #region ADMİN RAPOR
        public mo_SonucListe<mo_Admin_Rapor_Firma> Get_Admin_Rapor_Firma(DateTime BaslangicTarihi, DateTime BitisTarihi) =>
            Liste(Aralikta(BaslangicTarihi, BitisTarihi).GroupBy(x => x.FirmaAdi).OrderBy(x => x.Key).Select((g, i) => new mo_Admin_Rapor_Firma
            {
                KayitId = i + 1, FirmaAdi = g.Key, SeferSayisi = g.Count(),
                AracSayisi = g.Select(x => x.Plaka).Distinct().Count(),
                SoforSayisi = g.SelectMany(x => x.Soforler).Select(x => x.TCKN).Distinct().Count(),
            }));

        public mo_SonucListe<mo_Admin_Rapor_Personel> Get_Admin_Rapor_Personel(DateTime BaslangicTarihi, DateTime BitisTarihi) =>
            Liste(veri.Okutmalar.Where(x => x.Tur == "PolisKayit" && x.TarihSaat.Date >= BaslangicTarihi.Date && x.TarihSaat.Date <= BitisTarihi.Date)
                .GroupBy(x => x.KullaniciId).Select(g => (k: veri.Kullanicilar.First(x => x.KullaniciId == g.Key), g))
                .OrderBy(x => x.k.Adi).Select(x => new mo_Admin_Rapor_Personel
                {
                    AdiSoyadi = x.k.Adi + " " + x.k.Soyadi, SeferSayisi = x.g.Count(), Tutar = x.g.Sum(o => Sefer(o.SeferId)?.Ucret ?? 0),
                }));

        public mo_SonucListe<mo_Admin_Rapor_FirmaGelir> Get_Admin_Rapor_FirmaGelir(DateTime BaslangicTarihi, DateTime BitisTarihi) =>
            Liste(Aralikta(BaslangicTarihi, BitisTarihi).GroupBy(x => x.FirmaAdi).OrderBy(x => x.Key).Select((g, i) => new mo_Admin_Rapor_FirmaGelir
            {
                KayitId = i + 1, FirmaAdi = g.Key, SeferSayisi = g.Count(), Tutar = g.Sum(x => x.Ucret),
            }));

        public mo_SonucListe<mo_Admin_Rapor_YillikSeferSayisi> Get_Admin_Rapor_YillikSeferSayisi(int Yil) =>
            Liste(Aylik(veri.Seferler, Yil, x => x.HareketTarihSaat, g => g.Count()).Select(x => new mo_Admin_Rapor_YillikSeferSayisi { Metin = x.Ay, Sayi = x.Sayi }));

        public mo_SonucListe<mo_Admin_Rapor_YillikDenetimSayisi> Get_Admin_Rapor_YillikDenetimSayisi(int Yil) =>
            Liste(Aylik(veri.Okutmalar.Where(x => x.Tur == "PolisKontrol"), Yil, x => x.TarihSaat, g => g.Count()).Select(x => new mo_Admin_Rapor_YillikDenetimSayisi { Metin = x.Ay, Sayi = x.Sayi }));

        public mo_SonucListe<mo_Admin_Rapor_YillikGelir> Get_Admin_Rapor_YillikGelir(int Yil) =>
            Liste(Aylik(veri.Seferler, Yil, x => x.HareketTarihSaat, g => g.Sum(x => x.Ucret)).Select(x => new mo_Admin_Rapor_YillikGelir { Metin = x.Ay, Sayi = x.Sayi }));
        #endregion

        #region AYARLAR
        public mo_SonucInt Get_SeferBilgileriYonlendirmeAcikMiOlumlu() => Sayi(veri.Ayarlar.SeferBilgileriYonlendirmeAcikMiOlumlu);
        public mo_SonucInt Get_SeferBilgileriYonlendirmeAcikMiOlumsuz() => Sayi(veri.Ayarlar.SeferBilgileriYonlendirmeAcikMiOlumsuz);
        public mo_SonucInt Get_SeferBilgileriUyariAcikMiOlumsuz() => Sayi(veri.Ayarlar.SeferBilgileriUyariAcikMiOlumsuz);
        public mo_SonucInt Get_PolisKayit_PopupAcikMiOlumlu() => Sayi(veri.Ayarlar.PolisKayit_PopupAcikMiOlumlu);
        public mo_SonucInt Get_PolisKayit_PopupAcikMiOlumsuzBasarili() => Sayi(veri.Ayarlar.PolisKayit_PopupAcikMiOlumsuzBasarili);
        public mo_SonucInt Get_PolisKayit_PopupAcikMiOlumsuzHata() => Sayi(veri.Ayarlar.PolisKayit_PopupAcikMiOlumsuzHata);
        #endregion
    }
}
