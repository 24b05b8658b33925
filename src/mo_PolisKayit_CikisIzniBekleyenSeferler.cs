/*
 * List row holding KayitId, Arac, a HareketTarihSaat DateTime, VarisYeri and SoforAdiSoyadi.
 */
using System;

namespace OtogarSistemiMobil
{
    public class mo_PolisKayit_CikisIzniBekleyenSeferler
    {
        public int KayitId { get; set; }
        public string Arac { get; set; }
        public DateTime HareketTarihSaat { get; set; }
        public string VarisYeri { get; set; }
        public string SoforAdiSoyadi { get; set; }
    }
}
