/*
 * Loads a list of scanned QR records from a web service call, shows them in a sortable grid with
 * time, firm, plate and driver columns, narrows the rows by search text and opens a trip details
 * page when a row is tapped. The constructor builds the search frame and calls SayfayiGetir, which
 * fills Listemiz through VerileriGetir and then shows either the grid, an empty-list message or an
 * error page. Refreshing comes from pull-to-refresh or the static VerileriYenile action. Both go
 * through VerilerimiziYenile, which refetches and reapplies the current filter. Because each fetch
 * replaces Listemiz with a new collection, the grid's ItemsSource has to be reassigned after every
 * fetch.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;


namespace OtogarSistemiMobil._PolisKontrol
{
    public class PolisKontrol_BugunOkuttugumQRKodlar : ContentPage
  {

        /// <summary>
        /// Each constructor overwrites this with its own refresh method, so invoking it refreshes
        /// the most recently created page.
        /// </summary>
        public static Action VerileriYenile;
        SfDataGrid sfGrid;
        Frame Arama;
        SearchBarOzel SearchBarimiz = new SearchBarOzel() { Margin = new Thickness(0, 5, 0, 5) };
        /// <summary>
        /// Holds the full, unfiltered fetch result. Filtrele reads it, and VerileriGetir replaces
        /// it with a new instance rather than clearing it.
        /// </summary>
        public ObservableCollection<mo_PolisKontrol_QROkutulanlar> Listemiz = new ObservableCollection<mo_PolisKontrol_QROkutulanlar>();


        public PolisKontrol_BugunOkuttugumQRKodlar()
        {

            YFios.SetIPhoneSafeArea(this);
            BackgroundColor = Renkler.SayfaArkaGri;
            this.Title = "Bugün Okuttuğum QR Kodlar";
            // Set before SayfayiGetir so a refresh requested during the first load already has a
            // target.
            VerileriYenile = VerilerimiziYenile;

            Arama = new Frame { BackgroundColor = Renkler.Transparent, Content = SearchBarimiz, CornerRadius = 10, Padding = 2, HasShadow = false };
            // SayfayiGetir is async void, so the constructor continues at once while the page
            // shows the loading placeholder.
            SayfayiGetir();

            SearchBarimiz.TextChanged += (s, e) => { Filtrele(); };
            this.BindingContext = this;
        }

        /// <summary>
        /// Filtering is case-insensitive. Empty or whitespace text restores the full list and
        /// default title. Text of one or two characters changes nothing, so the grid keeps whatever
        /// it showed before.
        /// </summary>
        void Filtrele()
        {
            string str = SearchBarimiz.Text;
            if (str != null)
            {
                str = str.ToLower();
            }

            if (String.IsNullOrWhiteSpace(str))
            {
                this.Title = "Bugün Okuttuğum QR Kodlar";
                sfGrid.ItemsSource = Listemiz;
                return;
            }

            // The length includes spaces, so "a b" (three characters) already triggers a search.
            if (str.Length > 2)
            {
                List<mo_PolisKontrol_QROkutulanlar> Sonuclar = Listemiz.ToList();
                // Each space-separated word narrows the previous result, so a record survives only
                // if every word appears in at least one of the four fields. For "34 abc", the rows
                // must contain "34" somewhere and "abc" somewhere.
                List<String> Kelimeler = str.Split(' ').ToList();

                for (int i = 0; i < Kelimeler.Count; i++)
                {
                    // ToList runs the query at once in each pass. With deferred execution, every
                    // lambda would read i after the loop ends and index past the end of Kelimeler.
                    // The date is matched in its full "dd.MM.yyyy HH:mm" form, so typing a time
                    // like "14:3" matches.
                    Sonuclar = Sonuclar.Where(x =>
                    x.TarihSaat.ToString("dd.MM.yyyy HH:mm").ToLower().Contains(Kelimeler[i]) ||
                    x.FirmaAdi.ToLower().Contains(Kelimeler[i]) ||
                    x.Plaka.ToLower().Contains(Kelimeler[i]) ||
                    x.SoforAdiSoyadi.ToLower().Contains(Kelimeler[i])
                    ).ToList();
                }
                // For example, three matches for "34 abc" produce the title "'34 abc' arama sonucu
                // - 3".
                this.Title = "'" + str + "' arama sonucu - " + Sonuclar.Count.ToString();
                sfGrid.ItemsSource = Sonuclar;
            }
        }

        /// <summary>
        /// Reached from pull-to-refresh and from the static action.
        /// </summary>
        public async void VerilerimiziYenile()
        {
            // Before the grid exists (the first load found no rows or failed) the page is built
            // anew.
            if (sfGrid == null)
            {
                SayfayiGetir();
                return;
            }
            // The loading overlay opens before the fetch and is closed on both the success and the
            // error path.
            await LoadingEkrani.Ac("");
            if (await VerileriGetir())
            {
                // Reassigning the source is needed because VerileriGetir created a new Listemiz
                // that the grid is not yet bound to.
                sfGrid.ItemsSource = Listemiz;
                // Reapplies the search text still in the bar, so a refresh keeps the filtered
                // view.
                Filtrele();
            }
            else
            {
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }
            LoadingEkrani.Kapat();
        }

        /// <summary>
        /// The grid is built only when rows exist. With an empty result, sfGrid stays null and a
        /// later refresh comes back here.
        /// </summary>
        public async void SayfayiGetir()
        {
            this.Content = App.PageYukleniyor("Yükleniyor...");

            if (await VerileriGetir())
            {
                if (Listemiz.Count > 0)
                {
                    sfGrid = new SfDataGrid
                    {
                        AutoGenerateColumns = false,
                        ColumnSizer = ColumnSizer.Star,
                        AllowSorting = true,
                        GridStyle = new sfGridTema(),
                        RowHeight = 50,
                        HeaderRowHeight = 50,
                        AllowPullToRefresh = true,
                        PullToRefreshCommand = new Command(() => { VerilerimiziYenile(); }),
                    };

                    // The flag is local to this grid and blocks a second tap from starting another
                    // navigation while the call runs.
                    bool TiklandiMi_grid = false;
                    sfGrid.GridTapped += (async (s, e) =>
                    {
                        // A tap that gives no record is ignored.
                        var SeciliSatir = (e as GridTappedEventsArgs).RowData as mo_PolisKontrol_QROkutulanlar;
                        if (SeciliSatir == null)
                            return;

                        if (TiklandiMi_grid)
                            return;
                        TiklandiMi_grid = true;
                        // Passes the tapped record's trip id together with the fixed "Olumlu"
                        // argument.
                        YF.YonlendirmeYap(this.Navigation, new PolisKontrol_SeferBilgileri(SeciliSatir.Sonuc_SeferId, "Olumlu"));
                        TiklandiMi_grid = false;
                    });

                    // The summary row sits at the top and shows a record count above the firm
                    // column.
                    GridTableSummaryRow SayiBilgisi = new GridTableSummaryRow();
                    SayiBilgisi.ShowSummaryInRow = false;
                    SayiBilgisi.Position = Position.Top;
                    SayiBilgisi.SummaryColumns.Add(new GridSummaryColumn
                    {
                        Name = "FirmaAdi",
                        MappingName = nameof(mo_PolisKontrol_QROkutulanlar.FirmaAdi),
                        Format = "{Count} Kayıt",
                        SummaryType = Syncfusion.Data.SummaryType.CountAggregate,
                        Template = new DataTemplate(() =>
                        {
                            Grid MainGrid = new Grid();
                            Label lbl_SayiBilgi = new Label { FontSize = FontSizelar.Kucuk11, FontAttributes = FontAttributes.Bold, TextColor = Color.Black, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center };
                            // Counts whatever ItemsSource holds when the cell is built, so after
                            // filtering it counts the filtered list rather than Listemiz.
                            lbl_SayiBilgi.Text = ((sfGrid.ItemsSource as IEnumerable<mo_PolisKontrol_QROkutulanlar>).Count()).ToString() + " Kayıt";

                            MainGrid.Children.Add(lbl_SayiBilgi, 0, 0);
                            return new ViewCell { View = MainGrid };
                        }),
                    });
                    sfGrid.TableSummaryRows.Add(SayiBilgisi);

                    // Shows only hour and minute, even though the search also matches the full
                    // date.
                    var colum_tarih = new GridDateTimeColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = nameof(mo_PolisKontrol_QROkutulanlar.TarihSaat),
                        HeaderText = "Saat",
                        Format = "HH:mm",
                        ColumnSizer = ColumnSizer.Auto,
                    };

                    var colum_FirmaAdi = new GridTextColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = nameof(mo_PolisKontrol_QROkutulanlar.FirmaAdi),
                        HeaderText = "Firma",
                        TextAlignment = TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Star,
                    };

                    var colum_plaka = new GridTextColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = nameof(mo_PolisKontrol_QROkutulanlar.Plaka),
                        HeaderText = "Plaka",
                        TextAlignment = TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Star,
                    };

                    var colum_SoforAdiSoyadi = new GridTextColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = nameof(mo_PolisKontrol_QROkutulanlar.SoforAdiSoyadi),
                        HeaderText = "Şoför",
                        TextAlignment = TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Star,
                    };

                    sfGrid.Columns.Add(colum_tarih);
                    sfGrid.Columns.Add(colum_FirmaAdi);
                    sfGrid.Columns.Add(colum_plaka);
                    sfGrid.Columns.Add(colum_SoforAdiSoyadi);

                    sfGrid.ItemsSource = Listemiz;


                    // Layout with the search frame in an auto-sized top row and the grid filling
                    // the rest.
                    Grid MainGrid = new Grid
                    {
                        Padding = 0,
                        RowSpacing = 1,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width=new GridLength(1, GridUnitType.Star) },
                    },
                        RowDefinitions =
                    {
                        new RowDefinition{ Height=new GridLength(1, GridUnitType.Auto)},
                        new RowDefinition{ Height=new GridLength(1, GridUnitType.Star) }
                    },
                    };
                    MainGrid.Children.Add(Arama, 0, 0);
                    MainGrid.Children.Add(sfGrid, 0, 1);
                    this.Content = MainGrid;
                }
                else
                {
                    // An empty result shows a message page and leaves sfGrid null.
                    Content = App.PageIkonveMesajli("Kayıt bulunmamaktadır");
                }
            }
            else
            {
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }
        }

        /// <summary>
        /// Returns true on a successful call even when it has zero items; SayfayiGetir decides
        /// whether to show the empty-list page.
        /// </summary>
        public async Task<bool> VerileriGetir()
        {
            await Task.Delay(200);
            // Replaced before the call, so any failure leaves Listemiz empty rather than holding
            // stale rows.
            Listemiz = new ObservableCollection<mo_PolisKontrol_QROkutulanlar>();
            try
            {  
                // The service call is synchronous inside the try, and any exception it throws
                // becomes a false result.
                var Sonuc = WebServis.Get_PolisKontrol_BugunOkuttugumQRKodlar();
                if (Sonuc.Sonuc == false)
                {
                    return false;
                }

                // Copies the items one by one into the new collection.
                foreach (var item in Sonuc.Liste)
                {
                    Listemiz.Add(item);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
