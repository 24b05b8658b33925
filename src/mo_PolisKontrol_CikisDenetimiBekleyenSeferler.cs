/*
 * Same fields as mo_PolisKayit_CikisIzniBekleyenSeferler: KayitId, Arac, HareketTarihSaat,
 * VarisYeri and SoforAdiSoyadi.
 */
using System;

namespace OtogarSistemiMobil
{
    public class mo_PolisKontrol_CikisDenetimiBekleyenSeferler
    {
        public int KayitId { get; set; }
        public string Arac { get; set; }
        public DateTime HareketTarihSaat { get; set; }
        public string VarisYeri { get; set; }
        public string SoforAdiSoyadi { get; set; }
    }
}
