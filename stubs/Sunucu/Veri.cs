// Part of the web service stand-in: the seed data (veri.json) and the records kept while it runs.
using System.Text.Json;

namespace Sunucu
{
    public class Kullanici
    {
        public int KullaniciId { get; set; }
        public string TelefonNo { get; set; }
        public string Sifre { get; set; }
        public string Adi { get; set; }
        public string Soyadi { get; set; }
        public string Gorevi { get; set; }
        public string EPosta { get; set; }
        public string FotoURL { get; set; }
        public int MobilYetki { get; set; }
    }

    public class Sofor
    {
        public string TCKN { get; set; }
        public string AdiSoyadi { get; set; }
        public string FotoURL { get; set; }
        public string SurucuBelgesiNo { get; set; }
        public string SurucuBelgesiVerildigiYer { get; set; }
    }

    public class Sefer
    {
        public int SeferId { get; set; }
        public string FirmaAdi { get; set; }
        public string Plaka { get; set; }
        public string CikisYeri { get; set; }
        public string VarisYeri { get; set; }
        /// <summary>Departure day as an offset from today, and its time (HH:mm).</summary>
        public int Gun { get; set; }
        public string Saat { get; set; }
        public List<Sofor> Soforler { get; set; } = new();
        public string QRKod { get; set; }
        public decimal Ucret { get; set; }

        public DateTime HareketTarihSaat => DateTime.Today.AddDays(Gun).Add(TimeSpan.Parse(Saat));
    }

    /// <summary>A scan: Dernek (inspection), PolisKayit (exit permission) or PolisKontrol (exit check).</summary>
    public class Okutma
    {
        public int OkutmaId { get; set; }
        public string Tur { get; set; }
        public int KullaniciId { get; set; }
        public int SeferId { get; set; }
        public int Gun { get; set; }
        public string Saat { get; set; }
        public DateTime? Zaman { get; set; }

        public DateTime TarihSaat => Zaman ?? DateTime.Today.AddDays(Gun).Add(TimeSpan.Parse(Saat));
    }

    public class Ayarlar
    {
        public string AndroidOtoGiris { get; set; }
        public int AndroidVersiyon { get; set; }
        public string iOSOtoGiris { get; set; }
        public int iOSVersiyon { get; set; }
        public string GuncellemeZorunluMu { get; set; }
        /// <summary>The help page: an address, or a path on this server.</summary>
        public string Yardim { get; set; }
        public int SeferBilgileriYonlendirmeAcikMiOlumlu { get; set; }
        public int SeferBilgileriYonlendirmeAcikMiOlumsuz { get; set; }
        public int SeferBilgileriUyariAcikMiOlumsuz { get; set; }
        public int PolisKayit_PopupAcikMiOlumlu { get; set; }
        public int PolisKayit_PopupAcikMiOlumsuzBasarili { get; set; }
        public int PolisKayit_PopupAcikMiOlumsuzHata { get; set; }
    }

    public class Veri
    {
        public Ayarlar Ayarlar { get; set; } = new();
        public List<Kullanici> Kullanicilar { get; set; } = new();
        public List<Sefer> Seferler { get; set; } = new();
        public List<Okutma> Okutmalar { get; set; } = new();

        public static Veri Yukle(string yol) => JsonSerializer.Deserialize<Veri>(File.ReadAllText(yol));
    }
}
