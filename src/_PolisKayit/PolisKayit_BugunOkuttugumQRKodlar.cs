/*
 * Lists today's QR scans in a sortable grid with a search bar above it. The constructor points the
 * static VerileriYenile at this instance's refresh, then SayfayiGetir loads rows through
 * VerileriGetir. It builds the grid only when there are rows and otherwise shows a message or an
 * error page. Pull-to-refresh, or anyone invoking VerileriYenile, reloads the rows and reapplies
 * the current search. Searching filters the in-memory Listemiz and never calls the service. sfGrid
 * stays null until a load returns at least one row, and Listemiz is swapped for a new collection
 * on every load.
 */
using Rg.Plugins.Popup.Services;
using Syncfusion.Data;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace OtogarSistemiMobil._PolisKayit
{
    public class PolisKayit_BugunOkuttugumQRKodlar : ContentPage
    {
        SfDataGrid sfGrid;
        /// <summary>
        /// The static field is overwritten by each new instance, so invoking it refreshes only the
        /// most recently constructed page.
        /// </summary>
        public static System.Action VerileriYenile;

        Frame Arama;
        SearchBarOzel SearchBarimiz = new SearchBarOzel()
        {
            Margin = new Thickness(0, 5, 0, 5)
        };
        /// <summary>
        /// VerileriGetir replaces this collection on every call instead of clearing it, so the
        /// grid's ItemsSource has to be reassigned after each load.
        /// </summary>
        public ObservableCollection<mo_PolisKayit_QROkutulanlar> Listemiz = new ObservableCollection<mo_PolisKayit_QROkutulanlar>();


        public PolisKayit_BugunOkuttugumQRKodlar()
        {
            YFios.SetIPhoneSafeArea(this);
            BackgroundColor = Renkler.SayfaArkaGri;
            Title = "Bugün Okuttuğum QR Kodlar";

            VerileriYenile = VerilerimiziYenile;

            Arama = new Frame()
            {
                BackgroundColor = Renkler.Transparent,
                Content = SearchBarimiz,
                CornerRadius = 10,
                Padding = 2,
                HasShadow = false
            };

            // SayfayiGetir is async void and yields at its first await, so the constructor
            // finishes while the loading placeholder is still showing.
            SayfayiGetir();

            SearchBarimiz.TextChanged += (s, e) => Filtrele();
            BindingContext = this;
        }


        /// <summary>
        /// The search is lowercased first. An empty or whitespace-only box restores the full list
        /// and the default title, and text of 1–2 characters changes nothing. Longer text is split
        /// on single spaces, and a row stays only if every word occurs in at least one of the four
        /// fields. For example, "34 ali" keeps a row with Plaka "34 ABC 12" and driver "Ali Veli".
        /// The length check counts spaces, so "ab " passes. A double space yields an empty word,
        /// and Contains("") matches every row.
        /// </summary>
        void Filtrele()
        {
            string kelime = SearchBarimiz.Text;
            if (kelime != null)
                kelime = kelime.ToLower();

            if (string.IsNullOrWhiteSpace(kelime))
            {
                Title = "Bugün Okuttuğum QR Kodlar";
                sfGrid.ItemsSource = Listemiz;
            }
            else if (kelime.Length > 2)
            {
                List<mo_PolisKayit_QROkutulanlar> filteredItems = Listemiz.ToList();
                List<string> Kelimeler = kelime.Split(' ').ToList();
                // Each pass narrows the previous result, which gives AND across the words. The
                // ToList() inside the loop evaluates the lambda while i is still valid. With
                // deferred evaluation the lambdas would run after the loop with i equal to Count,
                // and indexing Kelimeler would then throw.
                for (int i = 0; i < Kelimeler.Count; i++)
                {
                    // The date is formatted as "dd.MM.yyyy HH:mm" before matching, so a search
                    // such as "14:3" or "05.06" finds rows by time or date even though the grid
                    // column shows only the time.
                    filteredItems = filteredItems.Where(x =>
                                                        x.TarihSaat.ToString("dd.MM.yyyy HH:mm").ToLower().Contains(Kelimeler[i])
                                                        || x.FirmaAdi.ToLower().Contains(Kelimeler[i])
                                                        || x.Plaka.ToLower().Contains(Kelimeler[i])
                                                        || x.SoforAdiSoyadi.ToLower().Contains(Kelimeler[i])).ToList();
                }

                // The title reports the term and the hit count, e.g. "'ali' arama sonucu - 3".
                Title = "'" + kelime + "' arama sonucu - " + filteredItems.Count.ToString();
                sfGrid.ItemsSource = filteredItems;
            }
        }

        public async void VerilerimiziYenile()
        {
            // Before the grid exists (the first load found no rows or failed) the page is built
            // anew.
            if (sfGrid == null)
            {
                SayfayiGetir();
                return;
            }
            // The overlay is closed on both the success and the failure branch below.
            await LoadingEkrani.Ac("");

            if (await VerileriGetir())
            {
                // This assignment is needed because VerileriGetir created a new collection.
                // Filtrele then replaces it again with the filtered list if a search of three or
                // more characters is active.
                sfGrid.ItemsSource = Listemiz;
                Filtrele();
            }
            else
            {
                // On failure the error page replaces the content, but sfGrid stays set, so the
                // next refresh also takes this path instead of rebuilding through SayfayiGetir.
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }

            LoadingEkrani.Kapat();
        }

        public async void SayfayiGetir()
        {
            // The placeholder stays until the load below finishes and one of the three outcomes
            // replaces it.
            Content = App.PageYukleniyor("Yükleniyor...");
            if (await VerileriGetir())
            {
                if (Listemiz.Count > 0)
                {
                    // The grid is created only here, after a non-empty load. Its pull-to-refresh
                    // command goes through VerilerimiziYenile, which reuses this grid.
                    sfGrid = new SfDataGrid()
                    {
                        AutoGenerateColumns = false,
                        ColumnSizer = ColumnSizer.Star,
                        AllowSorting = true,
                        GridStyle = new sfGridTema(),
                        RowHeight = 50,
                        HeaderRowHeight = 50,
                        AllowPullToRefresh = true,
                        PullToRefreshCommand = new Command(() => VerilerimiziYenile())
                    };

                    // The count label is built by the template from sfGrid.ItemsSource rather than
                    // from the summary's Format string. It falls back to "0 Kayıt" when
                    // ItemsSource is not an enumerable of this row type.
                    GridTableSummaryRow TableSummaryItem = new GridTableSummaryRow()
                    {
                        ShowSummaryInRow = false,
                        Position = Syncfusion.SfDataGrid.XForms.Position.Top,
                        SummaryColumns =
                            {
                                new GridSummaryColumn()
                                {
                                    Name = "FirmaAdi",
                                    MappingName = "FirmaAdi",
                                    Format = "{Count} Kayıt",
                                    SummaryType = Syncfusion.Data.SummaryType.CountAggregate,
                                    Template = new DataTemplate(() =>
                                    {
                                        Grid SumGrid = new Grid();
                                        Label SumTxt = new Label()
                                        {
                                            Text = sfGrid.ItemsSource is IEnumerable<mo_PolisKayit_QROkutulanlar> ? (sfGrid.ItemsSource as IEnumerable<mo_PolisKayit_QROkutulanlar>).Count().ToString() + " Kayıt"  : "0 Kayıt",
                                            FontSize = FontSizelar.Kucuk11,
                                            FontAttributes = FontAttributes.Bold,
                                            TextColor = Color.Black,
                                            VerticalOptions = LayoutOptions.Center,
                                            HorizontalTextAlignment = TextAlignment.Center,
                                        };
                                        SumGrid.Children.Add(SumTxt, 0, 0);
                                        return new ViewCell() { View = SumGrid };
                                    })
                                }
                            }
                    };
                    sfGrid.TableSummaryRows.Add(TableSummaryItem);



                    GridDateTimeColumn SaatCol = new GridDateTimeColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = "TarihSaat",
                        HeaderText = "Saat",
                        Format = "HH:mm",
                        ColumnSizer = ColumnSizer.SizeToHeader
                    };
                    GridTextColumn FirmaAdiCol = new GridTextColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = "FirmaAdi",
                        HeaderText = "Firma",
                        TextAlignment = TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Star
                    };
                    GridTextColumn PlakaAdiCol = new GridTextColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = "Plaka",
                        HeaderText = "Plaka",
                        TextAlignment = TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Star
                    };
                    GridTextColumn SoforAdiCol = new GridTextColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = "SoforAdiSoyadi",
                        HeaderText = "Şoför",
                        TextAlignment = TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Star
                    };

                    sfGrid.Columns.Add(SaatCol);
                    sfGrid.Columns.Add(FirmaAdiCol);
                    sfGrid.Columns.Add(PlakaAdiCol);
                    sfGrid.Columns.Add(SoforAdiCol);

                    sfGrid.ItemsSource = Listemiz;

                    // The auto-height top row holds the search frame, and the star row gives the
                    // grid all the remaining height.
                    Grid AnaGrid = new Grid()
                    {
                        Padding = 0,
                        RowSpacing = 1,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                    {
                        new ColumnDefinition(){ Width=new GridLength(1,GridUnitType.Star) }
                    },
                        RowDefinitions =
                    {
                        new RowDefinition(){ Height=new GridLength(1,GridUnitType.Auto) },
                        new RowDefinition(){ Height=new GridLength(1,GridUnitType.Star) }
                    },
                    };
                    AnaGrid.Children.Add(Arama, 0, 0);
                    AnaGrid.Children.Add(sfGrid, 0, 1);
                    Content = AnaGrid;
                }
                else
                {
                    // When there are no rows the page gets neither a search bar nor a grid, and
                    // sfGrid stays null, so a later refresh rebuilds the page through
                    // SayfayiGetir.
                    Content = App.PageIkonveMesajli("Kayıt bulunmamaktadır");
                }
            }
            else
            {
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }
        }

        /// <summary>
        /// The method waits 200 ms, then fetches synchronously from the web service and copies the
        /// result into a fresh Listemiz. It returns false when the service reports Sonuc false or
        /// anything throws.
        /// </summary>
        public async Task<bool> VerileriGetir()
        {
            await Task.Delay(200);
            // The collection is reset before the call, so a failed load leaves an empty list, or a
            // partly filled one if the copy loop throws, and never the previous rows.
            Listemiz = new ObservableCollection<mo_PolisKayit_QROkutulanlar>();
            try
            {
                // The call is not awaited, so it runs on the thread that resumed after the delay.
                var islem = WebServis.Get_PolisKayit_BugunOkuttugumQRKodlar();
                if (!islem.Sonuc)
                    return false;

                foreach (var item in islem.Liste)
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
