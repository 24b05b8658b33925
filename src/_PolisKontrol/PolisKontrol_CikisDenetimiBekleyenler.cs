/*
 * Lists the trips awaiting exit inspection, loaded from the web service into Listemiz and shown in
 * a Syncfusion data grid with a search bar above it. SayfayiGetir builds the page: it shows a
 * loading view, calls VerileriGetir, and builds the grid only when rows came back. Otherwise it
 * shows an empty-list or error view. VerilerimiziYenile is reached by pull-to-refresh and by the
 * static VerileriYenile action. It reloads the list and reapplies the current search through
 * Filtrele, or rebuilds the whole page while no grid exists yet. Filtrele points the grid at
 * either the full list or a filtered copy, and puts the match count in the title.
 */
using Syncfusion.Data;
using Syncfusion.Licensing;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace OtogarSistemiMobil._PolisKontrol
{
    public class PolisKontrol_CikisDenetimiBekleyenler : ContentPage
    {
        /// <summary>
        /// Each new page instance overwrites this with its own refresh method, so calling it
        /// refreshes the most recently constructed page.
        /// </summary>
        public static Action VerileriYenile;
        SfDataGrid sfGrid;
        Frame Arama;
        SearchBarOzel SearchBarimiz = new SearchBarOzel() { Margin = new Thickness(0, 5, 0, 5) };
        /// <summary>
        /// VerileriGetir replaces this with a new collection on every fetch rather than changing
        /// its contents, so the grid must be pointed at it again after each load.
        /// </summary>
        public ObservableCollection<mo_PolisKontrol_CikisDenetimiBekleyenSeferler> Listemiz = new ObservableCollection<mo_PolisKontrol_CikisDenetimiBekleyenSeferler>();
        public PolisKontrol_CikisDenetimiBekleyenler()
        {
            YFios.SetIPhoneSafeArea(this);
            BackgroundColor = Renkler.SayfaArkaGri;
            Title = "Çıkış Denetimi Bekleyen Seferler";

            VerileriYenile = new Action(VerilerimiziYenile);
            Arama = new Frame { BackgroundColor = Renkler.Transparent, Content = SearchBarimiz, CornerRadius = 10, Padding = 2, HasShadow = false };

            // SayfayiGetir is async void, so the constructor carries on before any data arrives;
            // the search bar is only placed on screen inside the layout built with the grid.
            SayfayiGetir();
            SearchBarimiz.TextChanged += (s, e) => { Filtrele(); };
            BindingContext = this;
        }
        void Filtrele()
        {
            // The query is lowercased once and each field is lowercased before matching, so
            // matching ignores case; a null Text stays null and counts as empty below.
            string gelen = SearchBarimiz.Text?.ToLower();
            if (string.IsNullOrWhiteSpace(gelen))
            {
                Title = "Çıkış Denetimi Bekleyen Seferler";
                sfGrid.ItemsSource = Listemiz;
            }
            else
            {
                // Queries of one or two characters change neither the grid nor the title, so the
                // previous view stays; going back from "abc" to "ab" keeps the "abc" results on
                // screen.
                if (gelen.Length > 2)
                {
                    List<mo_PolisKontrol_CikisDenetimiBekleyenSeferler> Donecek = Listemiz.ToList();
                    // Words are combined with AND: a row survives only if every word appears in at
                    // least one of the four fields. For "14:30 ankara", a row needs "14:30" in its
                    // date text and "ankara" in some field. Double spaces yield empty words, which
                    // every string contains, so they filter nothing.
                    List<string> Kelimeler = gelen.Split(' ').ToList();
                    for (int i = 0; i < Kelimeler.Count; i++)
                    {
                        // The date is matched as "dd.MM.yyyy HH:mm" text; because words are split
                        // on spaces, one search word matches either the date part or the time
                        // part, never both.
                        Donecek = Donecek.Where(x => x.HareketTarihSaat.ToString("dd.MM.yyyy HH:mm").ToLower().Contains(Kelimeler[i]) ||
                        x.Arac.ToLower().Contains(Kelimeler[i]) ||
                        x.SoforAdiSoyadi.ToLower().Contains(Kelimeler[i]) ||
                        x.VarisYeri.ToLower().Contains(Kelimeler[i])).ToList();
                    }
                    // The title shows the lowercased query and the number of matching rows.
                    Title = "'" + gelen + "' arama sonucu - " + Donecek.Count;
                    sfGrid.ItemsSource = Donecek;
                }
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
            // After a successful reload, ItemsSource must be set again because Listemiz is a new
            // object; Filtrele then reapplies any search text, or restores the plain title when
            // the box is empty.
            await LoadingEkrani.Ac("");
            if (await VerileriGetir())
            {
                sfGrid.ItemsSource = Listemiz;
                Filtrele();
            }
            else
            {
                // On failure the whole page becomes the error view, but sfGrid stays set, so later
                // calls take this reload path rather than rebuilding the page.
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }
            // The loading screen is closed whichever branch ran.
            LoadingEkrani.Kapat();
        }
        public async void SayfayiGetir()
        {
            Content = App.PageYukleniyor("Yükleniyor...");

            if (await VerileriGetir())
            {
                // With no rows, sfGrid stays null, so a later VerileriYenile call rebuilds the
                // page through this method.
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

                        PullToRefreshCommand = new Command(() => VerilerimiziYenile())
                    };

                    #region Footer Row
                    // The summary row sits at the top. Its template counts the grid's current
                    // ItemsSource, so it shows the filtered count rather than the size of
                    // Listemiz.
                    GridTableSummaryRow TFooterRow = new GridTableSummaryRow();
                    TFooterRow.ShowSummaryInRow = false;
                    TFooterRow.Position = Position.Top;
                    TFooterRow.SummaryColumns.Add(new GridSummaryColumn()
                    {
                        Name = "Arac",
                        MappingName = "Arac",
                        Format = "{Count} Kayıt",
                        SummaryType = SummaryType.CountAggregate,
                        Template = new DataTemplate(() =>
                        {
                            Grid gridFooter = new Grid();
                            Label label = new Label
                            {
                                FontSize = FontSizelar.Kucuk11,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.Black,
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalTextAlignment = TextAlignment.Center
                            };
                            // Both the ObservableCollection and the filtered List implement this
                            // IEnumerable, so the cast works for either source.
                            label.Text = (sfGrid.ItemsSource as IEnumerable<mo_PolisKontrol_CikisDenetimiBekleyenSeferler>).Count() + " Kayıt";
                            gridFooter.Children.Add(label, 0, 0);
                            return new ViewCell { View = gridFooter };
                        })
                    });
                    sfGrid.TableSummaryRows.Add(TFooterRow);
                    #endregion




                    sfGrid.QueryCellStyle += SfGrid_QueryCellStyle;
                    #region Sefer
                    // Despite its name, this column binds Arac, the same property the summary
                    // column counts.
                    GridTextColumn SeferKoduColumn = new GridTextColumn
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0, 5, 0),
                        MappingName = "Arac",
                        HeaderText = "Araç",
                        TextAlignment = TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Star,
                    };
                    // The format and header contain line breaks so the date and time stack on two
                    // lines within the 50-unit row height. Auto sizing fits this column to its
                    // content, and the Star columns share the remaining width.
                    GridDateTimeColumn HareketTarihSaatColumn = new GridDateTimeColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0, 5, 0),
                        MappingName = "HareketTarihSaat",
                        HeaderText = "Hareket\nZamanı",
                        Format = "dd.MM.yyyy\nHH:mm",
                        ColumnSizer = ColumnSizer.Auto,
                    };
                    GridTextColumn VLokAdiColumn = new GridTextColumn
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0, 5, 0),
                        MappingName = "VarisYeri",
                        HeaderText = "Varış Yeri",
                        TextAlignment = TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Star,
                    };
                    GridTextColumn SoforAdiSoyadiColumn = new GridTextColumn
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0, 5, 0),
                        MappingName = "SoforAdiSoyadi",
                        HeaderText = "Şoför",
                        TextAlignment = TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Star,
                    };
                    sfGrid.Columns.Add(SeferKoduColumn);
                    sfGrid.Columns.Add(HareketTarihSaatColumn);
                    sfGrid.Columns.Add(VLokAdiColumn);
                    sfGrid.Columns.Add(SoforAdiSoyadiColumn);
                    #endregion

                    sfGrid.ItemsSource = Listemiz;

                    // Row 0 sizes to the search frame, and row 1 gives the grid all remaining
                    // height.
                    Grid grid = new Grid { Padding = 0, RowSpacing = 1, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    grid.Children.Add(Arama, 0, 0);
                    grid.Children.Add(sfGrid, 0, 1);
                    Content = grid;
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
        private void SfGrid_QueryCellStyle(object sender, QueryCellStyleEventArgs e)
        {
        }

        /// <summary>
        /// Returns true only when the service reports success; in that case Listemiz holds the
        /// returned rows.
        /// </summary>
        public async Task<bool> VerileriGetir()
        {
            // The method yields to its caller here before the service call, which itself runs
            // without an await.
            await Task.Delay(200);
            // Cleared first, so a failed or throwing call leaves Listemiz empty.
            Listemiz = new ObservableCollection<mo_PolisKontrol_CikisDenetimiBekleyenSeferler>();
            try
            {
                mo_SonucListe<mo_PolisKontrol_CikisDenetimiBekleyenSeferler> mo_SonucListe = WebServis.Get_PolisKontrol_CikisDenetimiBekleyenler();
                if (!mo_SonucListe.Sonuc)
                {
                    return false;
                }
                else
                {
                    Listemiz = new ObservableCollection<mo_PolisKontrol_CikisDenetimiBekleyenSeferler>(mo_SonucListe.Liste);
                    return true;
                }
            }
            catch (Exception)
            {
                // Any exception from the service call is treated like a reported failure, and
                // callers show the same error view.
                return false;
            }
        }
    }
}
