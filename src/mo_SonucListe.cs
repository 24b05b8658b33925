/*
 * Generic service result with a Sonuc flag, HataMesaji and a List<T> payload.
 */
using System.Collections.Generic;

namespace OtogarSistemiMobil
{
    public class mo_SonucListe<T>
    {
        public bool Sonuc { get; set; }
        public string HataMesaji { get; set; }
        public List<T> Liste { get; set; }
    }
}
