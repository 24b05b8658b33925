/*
 * Shows the trips waiting for exit permission in a searchable, sortable grid that can be pulled to
 * refresh, with rows fetched from the web service. The constructor builds the search frame and
 * calls SayfayiGetir. That method shows a loading view and awaits VerileriGetir. It builds the
 * grid only when at least one row came back, and otherwise shows a message or error view.
 * VerileriGetir replaces Listemiz with a new collection on every call, so the grid must be pointed
 * at it again afterwards. VerilerimiziYenile does this and then reapplies the current search
 * through Filtrele.
 */
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;

namespace OtogarSistemiMobil._PolisKayit
{
	public class PolisKayit_CikisIzniBekleyenler : ContentPage
	{
        /// <summary>
        /// Static, so all instances share it; each constructor overwrites it with its own
        /// VerilerimiziYenile, so a call reaches only the most recently constructed page.
        /// </summary>
        public static Action VerileriYenile;

        /// <summary>
        /// Stays null until a load returns at least one row, which is how VerilerimiziYenile
        /// decides between rebuilding the page and only reloading data.
        /// </summary>
        SfDataGrid sfGrid;
        Frame Arama;
        SearchBarOzel SearchBarimiz = new SearchBarOzel() { Margin = new Thickness(0, 5, 0, 5) };

        /// <summary>
        /// Replaced rather than cleared by VerileriGetir, so anything still holding the previous
        /// instance sees stale rows.
        /// </summary>
        public ObservableCollection<mo_PolisKayit_CikisIzniBekleyenSeferler> Listemiz = new ObservableCollection<mo_PolisKayit_CikisIzniBekleyenSeferler>();

        public PolisKayit_CikisIzniBekleyenler ()
		{
			YFios.SetIPhoneSafeArea(this);

            BackgroundColor = Renkler.SayfaArkaGri;

            Title = "Çıkış İzni Bekleyen Seferler";

            VerileriYenile = VerilerimiziYenile;

            Arama = new Frame
            {
                BackgroundColor = Renkler.Transparent,
                Content = SearchBarimiz,
                CornerRadius = 10,
                Padding = 2,
                HasShadow = false,
            };

            SayfayiGetir();

            // Runs on every keystroke; Filtrele itself ignores texts of one or two characters.
            SearchBarimiz.TextChanged += (s, e) => { Filtrele(); };

            BindingContext = this;
        }

        /// <summary>
        /// Lowercases the text and splits it on spaces; a row is kept only if every word appears in
        /// at least one of time, vehicle, driver or destination. For example, "34 ankara" keeps a
        /// row whose vehicle contains "34" and whose destination contains "ankara". Empty text
        /// restores the full list and title, while one or two characters leave grid and title as
        /// they were.
        /// </summary>
        void Filtrele()
        {
            string aranan = SearchBarimiz.Text?.ToLower();

            if (string.IsNullOrWhiteSpace(aranan))
            {
                Title = "Çıkış İzni Bekleyen Seferler";
                sfGrid.ItemsSource = Listemiz;
            }
            else if (aranan.Length > 2)
            {
                List<mo_PolisKayit_CikisIzniBekleyenSeferler> KayitlarimizinListesi = Listemiz.ToList();

                // Two spaces in a row produce an empty word; Contains("") is true, so such a word
                // removes nothing.
                List<string> Kelimeler = aranan.Split(' ').ToList();
                for (int i = 0; i < Kelimeler.Count; i++)
                {
                    // The time is formatted like the grid column but on one line, so a typed
                    // day.month or hour:minute fragment can match it.
                    KayitlarimizinListesi = KayitlarimizinListesi.Where(x => x.HareketTarihSaat.ToString("dd.MM.yyyy HH:mm").ToLower().Contains(Kelimeler[i]) || x.Arac.ToLower().Contains(Kelimeler[i]) || x.SoforAdiSoyadi.ToLower().Contains(Kelimeler[i]) || x.VarisYeri.ToLower().Contains(Kelimeler[i])).ToList();
                }
                // The title shows the search text and how many rows matched it.
                Title = "'" + aranan + "' arama sonucu - " + KayitlarimizinListesi.Count;
                sfGrid.ItemsSource = KayitlarimizinListesi;
            }
        }

        /// <summary>
        /// Called from pull-to-refresh and through the static VerileriYenile delegate; being async
        /// void, callers cannot await it.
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
            await LoadingEkrani.Ac("");

            if (await VerileriGetir())
            {
                // Needed because VerileriGetir has just replaced Listemiz, and the grid still
                // points at the old collection.
                sfGrid.ItemsSource = Listemiz;
                // Reapplies any active search so a refresh keeps the filtered view.
                Filtrele();
            }
            else
            {
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }

            LoadingEkrani.Kapat();
        }

        /// <summary>
        /// Builds the whole page from scratch; it runs from the constructor, and again from
        /// VerilerimiziYenile while sfGrid is still null.
        /// </summary>
        public async void SayfayiGetir()
        {
            Content = App.PageYukleniyor("Yükleniyor...");

            if (await VerileriGetir())
            {
                if (Listemiz.Count > 0)
                {
                    // The grid is created only here, and pulling it down calls VerilerimiziYenile.
                    sfGrid = new SfDataGrid
                    {
                        AutoGenerateColumns = false,
                        ColumnSizer = ColumnSizer.Auto,
                        AllowSorting = true,
                        GridStyle = new sfGridTema(),
                        RowHeight = 50,
                        HeaderRowHeight = 50,
                        AllowPullToRefresh = true,
                        PullToRefreshCommand = new Command(() => VerilerimiziYenile()),
                    };

                    GridTableSummaryRow TopTablo = new GridTableSummaryRow();
                    TopTablo.ShowSummaryInRow = false;
                    TopTablo.Position = Position.Top;
                    TopTablo.SummaryColumns.Add(new GridSummaryColumn()
                    {
                        Name = "Arac",
                        MappingName = "Arac",
                        Format = "{Count} Kayıt",
                        SummaryType = Syncfusion.Data.SummaryType.CountAggregate,
                        Template = new DataTemplate(() =>
                        {
                            Grid grid = new Grid();
                            Label lbl = new Label
                            {
                                FontSize = FontSizelar.Kucuk11,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.Black,
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.Center,
                            };
                            // Counts whatever ItemsSource holds when the template is built, which
                            // is either Listemiz or a filtered List; both implement IEnumerable of
                            // the row type, so the cast succeeds.
                            IEnumerable<mo_PolisKayit_CikisIzniBekleyenSeferler> gosterilenler = sfGrid.ItemsSource as IEnumerable<mo_PolisKayit_CikisIzniBekleyenSeferler>;
                            lbl.Text = gosterilenler.Count().ToString() + " Kayıt";
                            grid.Children.Add(lbl, 0, 0);
                            return new ViewCell
                            {
                                View = grid
                            };
                        }),
                    });
                    sfGrid.TableSummaryRows.Add(TopTablo);


                    sfGrid.QueryCellStyle += SfGrid_QueryCellStyle;
                    
                    sfGrid.Columns.Add(new GridTextColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = "Arac",
                        HeaderText = "Araç",
                        TextAlignment = TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Auto,
                    });
                    // The format's line break puts date and time on two lines, matching the
                    // two-line header.
                    sfGrid.Columns.Add(new GridDateTimeColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = "HareketTarihSaat",
                        HeaderText = "Hareket\nZamanı",
                        Format = "dd.MM.yyyy\nHH:mm",
                        ColumnSizer = ColumnSizer.Star,
                    });
                    sfGrid.Columns.Add(new GridTextColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = "VarisYeri",
                        HeaderText = "Varış Yeri",
                        TextAlignment = TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Auto,
                    });
                    sfGrid.Columns.Add(new GridTextColumn()
                    {
                        CellTextSize = FontSizelar.Orta,
                        HeaderCellTextSize = FontSizelar.Orta13,
                        HeaderFontAttribute = FontAttributes.Bold,
                        Padding = new Thickness(5, 0),
                        MappingName = "SoforAdiSoyadi",
                        HeaderText = "Şoför",
                        TextAlignment = TextAlignment.Start,
                        ColumnSizer = ColumnSizer.Auto,
                    });

                    sfGrid.ItemsSource = Listemiz;

                    // Two rows: the search frame at its own height on top, and the grid taking the
                    // remaining space.
                    Grid grd = new Grid
                    {
                        Padding = 0,
                        RowSpacing = 1,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions = {
                        new ColumnDefinition{ Width=new GridLength (1, GridUnitType.Star) },
                    },
                        RowDefinitions =
                    {
                        new RowDefinition{ Height=new GridLength (1, GridUnitType.Auto)},
                        new RowDefinition{ Height=new GridLength (1, GridUnitType.Star)},
                    }
                    };
                    grd.Children.Add(Arama, 0, 0);
                    grd.Children.Add(sfGrid, 0, 1);

                    Content = grd;
                }
                else
                {
                    // With zero rows sfGrid stays null, so the next refresh goes back through
                    // SayfayiGetir and can build the grid then.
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
        /// Returns true only when the service reports success; a false result or any exception
        /// gives false. Listemiz is left empty in both of those cases.
        /// </summary>
        public async Task<bool> VerileriGetir()
        {
            // This is the method's only await; the web service call below is synchronous.
            await Task.Delay(200);

            // Resetting first means a failed or throwing call leaves an empty list rather than the
            // previous rows.
            Listemiz = new ObservableCollection<mo_PolisKayit_CikisIzniBekleyenSeferler>();

            try
            {
                mo_SonucListe<mo_PolisKayit_CikisIzniBekleyenSeferler> SonucNesnesi = WebServis.Get_PolisKayit_CikisIzniBekleyenSeferler();

                if (!SonucNesnesi.Sonuc)
                {
                    return false;
                }

                Listemiz = new ObservableCollection<mo_PolisKayit_CikisIzniBekleyenSeferler>(SonucNesnesi.Liste);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
	}
}
