/*
 * Shows the rows returned by WebServis.Get_Dernek_BugunOkuttugumQRKodlar in a sortable Syncfusion
 * data grid under a search bar, or shows a message page when the fetch fails or returns no rows.
 * SayfayiGetir does the first load and builds the grid. VerilerimiziYenile reloads into the
 * existing grid and is also reachable through the static VerileriYenile delegate and through
 * pull-to-refresh. VerileriGetir replaces Listemiz with a new collection on every call, so the
 * grid's ItemsSource is reassigned after each load. Filtrele narrows the rows by the search text
 * and puts the match count in the title.
 */
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OtogarSistemiMobil._Dernek
{
    public class Dernek_BugunOkuttugumQRKodlar : ContentPage
    {
        /// <summary>
        /// Set in the constructor to the newest instance's VerilerimiziYenile, so other code can
        /// trigger a reload; when several instances exist, only the last one built is reached.
        /// </summary>
        public static System.Action VerileriYenile;

        /// <summary>
        /// Stays null until a load returns at least one row; VerilerimiziYenile checks this to
        /// choose between a full build and a refresh.
        /// </summary>
        SfDataGrid sfGrid;
        Frame Arama;
        SearchBarOzel SearchBarimiz = new SearchBarOzel { Margin = new Thickness(0, 5, 0, 5) };

        /// <summary>
        /// VerileriGetir replaces this collection rather than clearing it, so any binding to the
        /// old instance must be reassigned.
        /// </summary>
        public ObservableCollection<mo_Dernek_QROkutulanlar> Listemiz = new ObservableCollection<mo_Dernek_QROkutulanlar>();

        public Dernek_BugunOkuttugumQRKodlar()
        {
            YFios.SetIPhoneSafeArea(this);
            BackgroundColor = Renkler.SayfaArkaGri;
            Title = "Bugün Okuttuğum QR Kodlar";

            VerileriYenile = VerilerimiziYenile;

            Arama = new Frame
            {
                BackgroundColor = Renkler.Transparent,
                Content = SearchBarimiz,
                CornerRadius = 10,
                Padding = 2,
                HasShadow = false,
            };

            // SayfayiGetir is not awaited, so the constructor returns while the loading view is
            // shown and the data is fetched afterwards.
            SayfayiGetir();

            // The search bar sits only in the layout built together with sfGrid, so Filtrele runs
            // only after the grid exists.
            SearchBarimiz.TextChanged += (s, e) =>
            {
                Filtrele();
            };

            BindingContext = this;
        }

        /// <summary>
        /// Empty or whitespace text restores the full list and the default title; one or two
        /// characters leave the grid as it is; longer text is split on spaces and every word must
        /// appear in at least one field. For example, "34 abc" keeps rows where some field contains
        /// "34" and some field contains "abc".
        /// </summary>
        void Filtrele()
        {
            string Girilen = SearchBarimiz.Text;

            if (Girilen != null)
                Girilen = Girilen.ToLower();

            if (string.IsNullOrWhiteSpace(Girilen))
            {
                Title = "Bugün Okuttuğum QR Kodlar";
                sfGrid.ItemsSource = Listemiz;
                return;
            }

            if (Girilen.Length > 2)
            {
                List<mo_Dernek_QROkutulanlar> Liste = Listemiz.ToList();

                List<string> Kelimeler = Girilen.Split(' ').ToList();

                for (int i = 0; i < Kelimeler.Count; i++)
                {
                    // The date is formatted as "dd.MM.yyyy HH:mm" so that a search can match a day
                    // like "05.03" or a time like "14:05". An empty word from two adjacent spaces
                    // matches every row.
                    Liste = Liste.Where(x => x.TarihSaat.ToString("dd.MM.yyyy HH:mm").ToLower().Contains(Kelimeler[i]) ||
                                        x.FirmaAdi.ToLower().Contains(Kelimeler[i]) ||
                                        x.Plaka.ToLower().Contains(Kelimeler[i]) ||
                                        x.SoforAdiSoyadi.ToLower().Contains(Kelimeler[i])).ToList();
                }

                // For example, "'34 abc' arama sonucu - 3" when three rows match.
                Title = "'" + Girilen + "' arama sonucu - " + Liste.Count;
                sfGrid.ItemsSource = Liste;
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
            // The loading overlay is closed after both the success branch and the failure branch.
            await LoadingEkrani.Ac("");

            if (await VerileriGetir())
            {
                // The source is reassigned because VerileriGetir created a new collection, and
                // Filtrele then reapplies whatever search text is still in the bar.
                sfGrid.ItemsSource = Listemiz;
                Filtrele();
            }
            else
            {
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }

            LoadingEkrani.Kapat();
        }

        public async void SayfayiGetir()
        {
            Content = App.PageYukleniyor("Yükleniyor...");

            if (await VerileriGetir())
            {
                // With zero rows the message page is shown and sfGrid stays null, so the next
                // refresh goes through SayfayiGetir again.
                if (Listemiz.Count > 0)
                {
                    // Columns are declared by hand rather than generated, and pull-to-refresh runs
                    // VerilerimiziYenile.
                    sfGrid = new SfDataGrid
                    {
                        AutoGenerateColumns = false,
                        ColumnSizer = ColumnSizer.Star,
                        AllowSorting = true,
                        GridStyle = new sfGridTema(),
                        RowHeight = 50,
                        HeaderRowHeight = 50,
                        AllowPullToRefresh = true,
                        PullToRefreshCommand = new Command(() =>
                        {
                            VerilerimiziYenile();
                        }),
                    };

                    // One summary row at the top, attached to the FirmaAdi column, with its own
                    // cell template.
                    GridTableSummaryRow Ozet = new GridTableSummaryRow
                    {
                        ShowSummaryInRow = false,
                        Position = Syncfusion.SfDataGrid.XForms.Position.Top,
                    };

                    Ozet.SummaryColumns.Add(
                        new GridSummaryColumn
                        {
                            Name = "FirmaAdi",
                            MappingName = "FirmaAdi",
                            Format = "{Count} Kayıt",
                            SummaryType = Syncfusion.Data.SummaryType.CountAggregate,
                            Template = new DataTemplate(() =>
                            {
                                Grid grid = new Grid();

                                // Counts whatever ItemsSource holds when the template is created,
                                // so after a filter the number reflects the filtered list rather
                                // than all rows.
                                Label lbl_Ozet = new Label
                                {
                                    Text = (sfGrid.ItemsSource as IEnumerable<mo_Dernek_QROkutulanlar>).Count().ToString() + " Kayıt",
                                    FontSize = FontSizelar.Kucuk11,
                                    VerticalOptions = LayoutOptions.Center,
                                    FontAttributes = FontAttributes.Bold,
                                    TextColor = Color.Black,
                                    HorizontalTextAlignment = TextAlignment.Center
                                };

                                grid.Children.Add(lbl_Ozet, 0, 0);

                                return new ViewCell
                                {
                                    View = grid
                                };
                            })
                        }
                    );

                    sfGrid.TableSummaryRows.Add(Ozet);

                    // The "HH:mm" format shows only the time of each scan, not the date.
                    GridDateTimeColumn TarihSaat = new GridDateTimeColumn
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = "TarihSaat",
                        HeaderText = "Saat",
                        Format = "HH:mm",
                        ColumnSizer = ColumnSizer.Auto,
                    };

                    GridTextColumn FirmaAdi = new GridTextColumn
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = "FirmaAdi",
                        HeaderText = "Firma",
                        TextAlignment = Xamarin.Forms.TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Star
                    };

                    GridTextColumn Plaka = new GridTextColumn
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = "Plaka",
                        HeaderText = "Plaka",
                        TextAlignment = Xamarin.Forms.TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Star
                    };

                    GridTextColumn SoforAdiSoyadi = new GridTextColumn
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = "SoforAdiSoyadi",
                        HeaderText = "Şoför",
                        TextAlignment = Xamarin.Forms.TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Star
                    };

                    sfGrid.Columns.Add(TarihSaat);
                    sfGrid.Columns.Add(FirmaAdi);
                    sfGrid.Columns.Add(Plaka);
                    sfGrid.Columns.Add(SoforAdiSoyadi);

                    sfGrid.ItemsSource = Listemiz;

                    // Row 0 sizes to the search frame and row 1 gives the rest of the height to
                    // the grid.
                    Grid Sayfa = new Grid { Padding = 0, RowSpacing = 1, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                    Sayfa.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    Sayfa.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    Sayfa.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                    Sayfa.Children.Add(Arama, 0, 0);
                    Sayfa.Children.Add(sfGrid, 0, 1);

                    Content = Sayfa;
                }
                else
                {
                    Content = App.PageIkonveMesajli("Kayıt bulunmamaktadır");
                }
            }
            else
            {
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }
        }

        public async Task<bool> VerileriGetir()
        {
            // The await yields before the web service call, which is made without await, so the
            // loading view has a moment to appear.
            await Task.Delay(200);

            // The collection is replaced before the call, so on failure Listemiz is left empty or
            // holds only the rows added before an exception.
            Listemiz = new ObservableCollection<mo_Dernek_QROkutulanlar>();

            try
            {
                mo_SonucListe<mo_Dernek_QROkutulanlar> c = WebServis.Get_Dernek_BugunOkuttugumQRKodlar();

                // A false Sonuc and any exception both yield false, which the callers turn into
                // the error page.
                if (!c.Sonuc)
                {
                    return false;
                }

                foreach (mo_Dernek_QROkutulanlar item in c.Liste)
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
