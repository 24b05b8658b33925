/*
 * Scan-list row shaped like mo_PolisKayit_QROkutulanlar, plus an integer Sonuc_SeferId alongside
 * KayitId.
 */
using System;

namespace OtogarSistemiMobil
{
    public class mo_PolisKontrol_QROkutulanlar
    {
        public int KayitId { get; set; }
        public DateTime TarihSaat { get; set; }
        public string FirmaAdi { get; set; }
        public string Plaka { get; set; }
        public string SoforAdiSoyadi { get; set; }
        public int Sonuc_SeferId { get; set; }
    }
}
