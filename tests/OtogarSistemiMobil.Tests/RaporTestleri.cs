/*
 * Tests the admin's report screens end to end by logging in with the admin number, pressing a
 * report button on the home page and checking the rendered screen text for summary and row lines.
 * Date-ranged reports open with a start date 25 days back. Their pickers are then moved to show
 * that ranges outside the seed give the empty message. Yearly reports compare the indented month
 * lines against values computed straight from the seed file by Aylar, for the current year, the
 * previous one and an empty year.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace OtogarSistemiMobil.Tests
{
    public class RaporTestleri : Telefonla
    {
        /// <summary>
        /// Formats a date relative to today as dd.MM.yyyy, the form the pickers show and accept;
        /// for example Gun(-25) is today minus 25 days.
        /// </summary>
        static string Gun(int fark) => DateTime.Today.AddDays(fark).ToString("dd.MM.yyyy");

        /// <summary>Opens a report from the admin home and picks the last 25 days (trips 1 to 7 of the seed).</summary>
        void TarihliRaporuAc(string buton)
        {
            GirisYap("5550000004");
            K("bas " + buton);
            // The pickers default to the first of the current month and today, and both are
            // checked before the start moves, so each test begins from the same range.
            Assert.Contains($"<tarih 1: 01.{DateTime.Today:MM.yyyy}>", Ekran);
            Assert.Contains($"<tarih 2: {Gun(0)}>", Ekran);
            K("tarih 1 " + Gun(-25));
        }

        [Fact]
        public void FirmaRaporu_AracSoforSeferVeBosAralik()
        {
            TarihliRaporuAc("FİRMA RAPORU");
            Assert.Contains("Özet: 3 Firma | 5 Araç | 8 Şoför | 7 Sefer", Ekran);
            Assert.Contains("1. Kamil Koç | 2 | 3 | 3", Ekran);
            Assert.Contains("2. Metro Turizm | 2 | 2 | 3", Ekran);
            Assert.Contains("3. Pamukkale | 1 | 3 | 1", Ekran);
            // A range wholly in the past shows the empty message, while the end picker keeps the
            // typed value.
            K("tarih 1 01.01.2020", "tarih 2 31.01.2020");
            Assert.Contains("Kayıt bulunmamaktadır", Ekran);
            Assert.Contains("<tarih 2: 31.01.2020>", Ekran);
            // The start stays at 01.01.2020, so restoring the end date to today widens the range
            // and the trip count grows from 7 to 12.
            K("tarih 2 " + Gun(0));
            Assert.Contains("Özet: 3 Firma | 5 Araç | 8 Şoför | 12 Sefer", Ekran);
        }

        [Fact]
        public void PersonelRaporu_IzinVerenlerVeYenileme()
        {
            TarihliRaporuAc("PERSONEL RAPORU");
            Assert.Contains("Özet: 2 Personel | 3 Sefer | ₺3.800", Ekran);
            Assert.Contains("1. Hasan Aydın | 1 | ₺1.200", Ekran);
            Assert.Contains("2. Mehmet Demir | 2 | ₺2.600", Ekran);
            // Another exit permission is given meanwhile; a pull reloads it.
            Assert.True(new WebServisIstemcisi().Insert_PolisKayit_QRKodOkut("SEFER-0003").Sonuc);
            // The list does not change on its own; after the pull a third row appears.
            K("yenile");
            Assert.Contains("3. Zeynep Çelik | 1 | ₺1.800", Ekran);
            // The end date 26 days back falls before the start date 25 days back, and the screen
            // shows the empty message.
            K("tarih 2 " + Gun(-26));
            Assert.Contains("Kayıt bulunmamaktadır", Ekran);
        }

        [Fact]
        public void FirmaGelirRaporu_SeferVeTutar()
        {
            TarihliRaporuAc("FİRMA GELİR RAPORU");
            Assert.Contains("Özet: 3 Firma | 7 Sefer | ₺9.200", Ekran);
            Assert.Contains("1. Kamil Koç | 3 | ₺3.900", Ekran);
            Assert.Contains("2. Metro Turizm | 3 | ₺3.500", Ekran);
            // Narrowing the start to 4 days back drops trips and their sum: 7 trips become 5, and
            // 9.200 becomes 6.500.
            K("tarih 1 " + Gun(-4));
            Assert.Contains("Özet: 3 Firma | 5 Sefer | ₺6.500", Ekran);
        }

        /// <summary>The seed's months of a year, in calendar order, with their count or sum.</summary>
        static string[] Aylar(string dizi, int yil, Func<JsonNode, decimal> deger, Func<JsonNode, bool> secim = null)
        {
            // Indexed by month number minus one.
            string[] adlar = { "Ocak", "Şubat", "Mart", "Nisan", "Mayıs", "Haziran", "Temmuz", "Ağustos", "Eylül", "Ekim", "Kasım", "Aralık" };
            var veri = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "veri.json")));
            // Each entry's Gun is a day offset from today. Entries pass secim, are dated, kept if
            // in the given year, grouped and ordered by month, and printed with two leading
            // spaces, so a month with no entries yields no line; for example Gun -20 on 15 March
            // is a February date and counts toward Şubat.
            return veri[dizi].AsArray().Where(x => secim == null || secim(x)).Select(x => (t: DateTime.Today.AddDays((int)x["Gun"]), x))
                .Where(x => x.t.Year == yil).GroupBy(x => x.t.Month).OrderBy(x => x.Key)
                .Select(g => $"  {adlar[g.Key - 1]}: {g.Sum(x => deger(x.x))}").ToArray();
        }

        [Theory]
        [InlineData("YILLIK SEFER SAYISI RAPORU")]
        [InlineData("YILLIK DENETİM SAYISI RAPORU")]
        [InlineData("YILLIK GELİR RAPORU")]
        public void YillikRaporlar_AylarYilSecimiVeBosYil(string buton)
        {
            int yil = DateTime.Today.Year;
            // Chooses the expected lines per button: a trip count where each trip adds 1, a count
            // of scans whose Tur is PolisKontrol, or the sum of trip fares.
            Func<int, string[]> beklenen = buton switch
            {
                "YILLIK SEFER SAYISI RAPORU" => y => Aylar("Seferler", y, x => 1),
                "YILLIK DENETİM SAYISI RAPORU" => y => Aylar("Okutmalar", y, x => 1, x => (string)x["Tur"] == "PolisKontrol"),
                _ => y => Aylar("Seferler", y, x => (decimal)x["Ucret"]),
            };
            GirisYap("5550000004");
            K("bas " + buton);
            Assert.Contains($"<liste 1: {yil}>", Ekran);
            // Only lines starting with two spaces are month rows, and Assert.Equal checks both
            // order and count, so an extra or missing month fails.
            Assert.Equal(beklenen(yil), Ekran.Split('\n').Where(x => x.StartsWith("  ")).ToArray());
            K("liste 1 " + (yil - 1));
            Assert.Equal(beklenen(yil - 1), Ekran.Split('\n').Where(x => x.StartsWith("  ")).ToArray());
            // The test asserts that 2023 holds no seed entries, so the empty message shows while
            // the picker keeps 2023.
            K("liste 1 2023");
            Assert.Contains("Kayıt bulunmamaktadır", Ekran);
            Assert.Contains("<liste 1: 2023>", Ekran);
        }
    }
}
