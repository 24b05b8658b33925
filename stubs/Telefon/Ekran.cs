// Part of the phone stand-in: draws the page on screen as text lines, and keeps the numbered and
// tappable elements so that commands act on what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace Telefon
{
    /// <summary>A tappable element on screen and what a tap on it does.</summary>
    public class Dokunulan
    {
        public string Metin;
        public Action Dokun;
    }

    public class EkranDurumu
    {
        public List<string> Satirlar = new List<string>();
        public List<InputView> Alanlar = new List<InputView>();
        public List<Switch> Anahtarlar = new List<Switch>();
        public List<Picker> Listeler = new List<Picker>();
        public List<DatePicker> Tarihler = new List<DatePicker>();
        public List<Dokunulan> Dokunulanlar = new List<Dokunulan>();
        public List<SfDataGrid> Gridler = new List<SfDataGrid>();
        public List<ListView> ListeGorunumleri = new List<ListView>();
        public List<ZXingScannerView> Kameralar = new List<ZXingScannerView>();
        public bool Donuyor;

        public override string ToString() => string.Join(Environment.NewLine, Satirlar);
    }

    public static class Ekran
    {
        static readonly HttpClient web = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>A field nobody can type into: read-only or disabled.</summary>
        public static bool SaltOkunur(InputView iv) => iv.IsReadOnly || !iv.IsEnabled;

        /// <summary>Icon-font glyphs (private use area) are not text a reader can see.</summary>
        public static string Temiz(string s) => s == null ? "" : Regex.Replace(s, "[\uE000-\uF8FF]", "").Replace("\n", " ").Trim();

        public static void Ciz(Element e, EkranDurumu d)
        {
            if (e is VisualElement ve && !ve.IsVisible)
                return;

            switch (e)
            {
                case Label l:
                    string t = Temiz(l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(x => x.Text)) : l.Text);
                    if (t.Length > 0) d.Satirlar.Add(t);
                    return;
                case Button b:
                    ButonCiz(b, d);
                    return;
                case InputView iv:
                    d.Alanlar.Add(iv);
                    string yazi = iv.Text ?? "";
                    if (iv is Entry en && en.IsPassword) yazi = new string('*', yazi.Length);
                    string ipucu = iv is Entry e2 ? e2.Placeholder : iv is SearchBar sb ? sb.Placeholder : null;
                    d.Satirlar.Add($"[{d.Alanlar.Count}: {yazi}]" + (string.IsNullOrEmpty(ipucu) ? "" : " (" + ipucu + ")") + (SaltOkunur(iv) ? " (salt okunur)" : ""));
                    return;
                case Switch s:
                    d.Anahtarlar.Add(s);
                    d.Satirlar.Add($"<anahtar {d.Anahtarlar.Count}: {(s.IsToggled ? "açık" : "kapalı")}>");
                    return;
                case Picker p:
                    d.Listeler.Add(p);
                    d.Satirlar.Add($"<liste {d.Listeler.Count}: {p.SelectedItem ?? (p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "")}>");
                    return;
                case DatePicker dp:
                    d.Tarihler.Add(dp);
                    d.Satirlar.Add($"<tarih {d.Tarihler.Count}: {dp.Date:dd.MM.yyyy}>");
                    return;
                case SfDataGrid g:
                    GridCiz(g, d);
                    return;
                case SfChart c:
                    GrafikCiz(c, d);
                    return;
                case ListView lv:
                    ListeCiz(lv, d);
                    return;
                case WebView w:
                    d.Satirlar.Add("[Web: " + WebMetni(w) + "]");
                    return;
                case ZXingScannerView z:
                    d.Kameralar.Add(z);
                    d.Satirlar.Add("[Kamera: " + (z.IsScanning && z.IsAnalyzing ? "QR kod bekleniyor" : "kapalı") + ", fener " + (z.IsTorchOn ? "açık" : "kapalı")
                        + (z.Options.UseFrontCameraIfAvailable == true ? ", ön kamera]" : ", arka kamera]"));
                    return;
                case Image img:
                    string kaynak = KaynakMetni(img.Source);
                    if (kaynak.Length > 0) d.Satirlar.Add("[Resim: " + kaynak + "]");
                    DokunmaEkle(img, kaynak, d);
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning) d.Satirlar.Add("(...)");
                    d.Donuyor |= ai.IsRunning;
                    return;
            }

            if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            {
                // A tappable element is named by the lines it draws.
                int ilk = d.Satirlar.Count;
                Cocuklar(e, d);
                DokunmaEkle(v, string.Join(" ", d.Satirlar.Skip(ilk)), d);
                return;
            }

            Cocuklar(e, d);
        }

        static void Cocuklar(Element e, EkranDurumu d)
        {
            if (e is Grid grid)
            {
                // A row of the grid is one line when it holds only labels ("Plaka : 34 AB 123").
                foreach (var satir in grid.Children.Where(x => x.IsVisible).GroupBy(Grid.GetRow).OrderBy(x => x.Key))
                {
                    var hucreler = satir.OrderBy(Grid.GetColumn).ToList();
                    if (hucreler.Count > 1 && hucreler.All(x => x is Label))
                    {
                        string birlesik = string.Join(" ", hucreler.Select(x => Temiz(((Label)x).Text)).Where(x => x.Length > 0));
                        if (birlesik.Length > 0) d.Satirlar.Add(birlesik);
                    }
                    else
                        foreach (var h in hucreler) Ciz(h, d);
                }
                return;
            }

            foreach (Element c in ((IElementController)e).LogicalChildren.ToList())
                Ciz(c, d);
        }

        static void DokunmaEkle(View v, string metin, EkranDurumu d)
        {
            var tap = v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap == null || metin.Length == 0) return;
            d.Dokunulanlar.Add(new Dokunulan
            {
                Metin = metin,
                Dokun = () => typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(tap, new object[] { v })
            });
        }

        static void ButonCiz(Button b, EkranDurumu d)
        {
            string metin = Temiz(b.Text);
            // An icon-only button is named by its caption: the label in the grid cell below it.
            if (metin.Length == 0 && b.Parent is Grid g)
                metin = Temiz(g.Children.OfType<Label>().FirstOrDefault(x => Grid.GetColumn(x) == Grid.GetColumn(b) && Grid.GetRow(x) == Grid.GetRow(b) + 1)?.Text);
            if (metin.Length == 0)
                metin = string.Concat((b.Text ?? "").Select(c => $"\\u{(int)c:x4}"));

            d.Satirlar.Add("[Buton: " + metin + "]" + (b.IsEnabled ? "" : " (kapalı)"));
            d.Dokunulanlar.Add(new Dokunulan { Metin = metin, Dokun = () => { if (b.IsEnabled) b.SendClicked(); } });
        }

        static object Deger(object kayit, string yol)
        {
            object o = kayit;
            foreach (string parca in (yol ?? "").Split('.'))
                o = o?.GetType().GetProperty(parca)?.GetValue(o);
            return o;
        }

        static string Bicim(object o, string format)
        {
            if (o is IFormattable f && !string.IsNullOrEmpty(format)) return f.ToString(format, null);
            return Convert.ToString(o);
        }

        static void GridCiz(SfDataGrid g, EkranDurumu d)
        {
            d.Gridler.Add(g);
            d.Satirlar.Add("| " + string.Join(" | ", g.Columns.Select(x => (x.HeaderText ?? x.MappingName).Replace("\n", " "))) + " |");
            var kayitlar = (g.ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();

            foreach (var ozet in g.TableSummaryRows.Where(x => x.Position == Position.Top))
                d.Satirlar.Add(OzetSatiri(ozet));
            for (int i = 0; i < kayitlar.Count; i++)
                d.Satirlar.Add($"{i + 1}. " + string.Join(" | ", g.Columns.Select(c => Bicim(Deger(kayitlar[i], c.MappingName), c.Format).Replace("\n", " "))));
            foreach (var ozet in g.TableSummaryRows.Where(x => x.Position == Position.Bottom))
                d.Satirlar.Add(OzetSatiri(ozet));
        }

        /// <summary>The summary row as the app's own templates draw it.</summary>
        static string OzetSatiri(GridTableSummaryRow ozet)
        {
            var parcalar = new List<string>();
            foreach (var sutun in ozet.SummaryColumns)
            {
                if (sutun.Template == null) continue;
                object icerik = sutun.Template.CreateContent();
                View v = icerik is ViewCell vc ? vc.View : icerik as View;
                var alt = new EkranDurumu();
                if (v != null) Ciz(v, alt);
                parcalar.AddRange(alt.Satirlar);
            }
            return "Özet: " + string.Join(" | ", parcalar);
        }

        static void GrafikCiz(SfChart c, EkranDurumu d)
        {
            foreach (var seri in c.Series)
            {
                var noktalar = (seri.ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
                d.Satirlar.Add($"Grafik ({noktalar.Count} nokta):");
                foreach (var n in noktalar)
                    d.Satirlar.Add("  " + Convert.ToString(Deger(n, seri.XBindingPath)) + ": " + Convert.ToString(Deger(n, seri.YBindingPath)));
            }
        }

        static void ListeCiz(ListView lv, EkranDurumu d)
        {
            d.ListeGorunumleri.Add(lv);
            var kayitlar = (lv.ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            for (int i = 0; i < kayitlar.Count; i++)
            {
                object sablon = lv.ItemTemplate is DataTemplateSelector sec ? sec.SelectTemplate(kayitlar[i], lv).CreateContent() : lv.ItemTemplate?.CreateContent();
                string metin;
                Cell hucre = sablon as Cell;
                if (hucre is ViewCell vc)
                {
                    vc.BindingContext = kayitlar[i];
                    var alt = new EkranDurumu();
                    Ciz(vc.View, alt);
                    metin = string.Join(" ", alt.Satirlar);
                }
                else if (hucre is TextCell tc)
                {
                    tc.BindingContext = kayitlar[i];
                    metin = tc.Text;
                }
                else
                    metin = Convert.ToString(kayitlar[i]);

                d.Satirlar.Add("- " + metin);
                int sira = i;
                d.Dokunulanlar.Add(new Dokunulan { Metin = metin, Dokun = () => lv.NotifyRowTapped(sira, hucre) });
            }
        }

        static string KaynakMetni(ImageSource s)
        {
            switch (s)
            {
                case UriImageSource u: return u.Uri?.ToString() ?? "";
                case FileImageSource f: return f.File ?? "";
                case StreamImageSource _: return "(akış)";
                default: return "";
            }
        }

        /// <summary>The text of the page each web view has loaded, fetched once per address.</summary>
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<WebView, Tuple<string, string>> yuklenen = new System.Runtime.CompilerServices.ConditionalWeakTable<WebView, Tuple<string, string>>();

        static string WebMetni(WebView w)
        {
            string adres = (w.Source as UrlWebViewSource)?.Url;
            if (yuklenen.TryGetValue(w, out var onceki) && onceki.Item1 == adres)
                return onceki.Item2;
            string metin = SayfaMetni(w, adres);
            yuklenen.AddOrUpdate(w, Tuple.Create(adres, metin));
            return metin;
        }

        static string SayfaMetni(WebView w, string adres)
        {
            if (w.Source is HtmlWebViewSource h) return Regex.Replace(h.Html ?? "", "<[^>]+>", " ").Trim();
            if (string.IsNullOrEmpty(adres)) return "";
            try
            {
                string html = web.GetStringAsync(adres).GetAwaiter().GetResult();
                html = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                return adres + " - " + Regex.Replace(System.Net.WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", " ")), "\\s+", " ").Trim();
            }
            catch (Exception ex)
            {
                return adres + " - sayfa açılamadı (" + ex.Message + ")";
            }
        }
    }
}
