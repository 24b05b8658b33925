/*
 * A personnel report page: it fetches, for a chosen date range, each person's trip count and
 * amount from the web service and shows them in a sortable Syncfusion grid with a totals row on
 * top. The constructor shows a loading view and starts SayfayiGetir, which calls VerileriGetir and
 * then builds either the grid layout or an empty-state layout around the two shared date pickers.
 * Picking either date rebuilds the whole page the same way. Pull-to-refresh instead goes through
 * VerilerimiziYenile, which keeps the existing grid and only swaps its item source.
 */
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.Data;
using Xamarin.Forms;

namespace OtogarSistemiMobil._Admin
{
    public class Admin_Rapor_Personel : ContentPage
    {
        /// <summary>
        /// Created anew on each non-empty SayfayiGetir run; VerilerimiziYenile and the summary
        /// templates use whichever instance was built last.
        /// </summary>
        SfDataGrid sfGrid;
        /// <summary>
        /// The two picker instances are reused across rebuilds, so their selected dates carry over
        /// each time the page content is replaced.
        /// </summary>
        public DatePicker BaslTarihimiz = new DatePicker { Format = "dd.MM.yyyy", FontSize = FontSizelar.Buyuk14, HorizontalOptions = LayoutOptions.FillAndExpand };

        public DatePicker BitisTarihimiz = new DatePicker { Format = "dd.MM.yyyy", FontSize = FontSizelar.Buyuk14, HorizontalOptions = LayoutOptions.FillAndExpand };

        /// <summary>
        /// VerileriGetir replaces this with a new collection on every call, so anything still bound
        /// to the old instance does not see new rows.
        /// </summary>
        public ObservableCollection<mo_Admin_Rapor_Personel> Listemiz = new ObservableCollection<mo_Admin_Rapor_Personel>();

        public Admin_Rapor_Personel()
        {
            YFios.SetIPhoneSafeArea(this);

            BackgroundColor = Renkler.SayfaArkaGri;

            Title = "Personel Raporu";

            // Defaults the range start to day 1 of the current month, whatever today's day is.
            BaslTarihimiz.Date = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            BaslTarihimiz.DateSelected += BaslTarihimiz_DateSelected;

            // The end picker keeps its own default date, so the first load covers the month so
            // far.
            BitisTarihimiz.DateSelected += BitisTarihimiz_DateSelected;

            Content = App.PageYukleniyor("Yükleniyor...");

            // Runs as async void and is not awaited, so the constructor goes on and the loading
            // view stays until the data arrives.
            SayfayiGetir();

            BindingContext = this;
        }

        /// <summary>
        /// A new start date discards the current layout for a loading view and rebuilds everything
        /// through SayfayiGetir.
        /// </summary>
        private void BaslTarihimiz_DateSelected(object sender, DateChangedEventArgs e)
        {
            Content = App.PageYukleniyor("Yükleniyor...");
            SayfayiGetir();
        }

        private void BitisTarihimiz_DateSelected(object sender, DateChangedEventArgs e)
        {
            Content = App.PageYukleniyor("Yükleniyor...");
            SayfayiGetir();
        }

        /// <summary>
        /// Pull-to-refresh path: it keeps the existing grid and only fetches fresh rows, with
        /// LoadingEkrani shown over the page meanwhile.
        /// </summary>
        public async void VerilerimiziYenile()
        {
            await LoadingEkrani.Ac("");
            if (await VerileriGetir())
            {
                // Reassignment is needed because VerileriGetir made a new collection; without it
                // the grid would keep showing the old rows.
                sfGrid.ItemsSource = Listemiz;
            }
            else
            {

                // On failure the grid is replaced by the error page, and it can only come back
                // through a date change.
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }
            LoadingEkrani.Kapat();
        }

        /// <summary>
        /// Builds the whole page after a fetch: the grid layout when rows exist, a date bar with a
        /// no-records message when the list is empty, or the error page when the fetch fails.
        /// </summary>
        public async void SayfayiGetir()
        {
            if (await VerileriGetir())
            {
                // An empty result skips grid creation, so sfGrid keeps any earlier instance, which
                // is no longer on screen.
                if (Listemiz.Count > 0)
                {
                    // Columns are declared by hand, and Star sizing splits the width evenly across
                    // the three columns.
                    sfGrid = new SfDataGrid
                    {
                        AutoGenerateColumns = false,
                        ColumnSizer = ColumnSizer.Star,
                        AllowSorting = true,
                        GridStyle = new sfGridTema(),
                        RowHeight = 50,
                        HeaderRowHeight = 50,
                        AllowPullToRefresh = true,
                        PullToRefreshCommand = new Command(() => { VerilerimiziYenile(); })
                    };
                    //Summaries
                    GridTableSummaryRow summary = new GridTableSummaryRow { ShowSummaryInRow = false, Position = Position.Top };

                    // The template computes its own text from the current ItemsSource instead of
                    // using Format; for three rows it shows "3 Personel".
                    summary.SummaryColumns.Add(new GridSummaryColumn
                    {
                        Name = "AdiSoyadi",
                        MappingName = "AdiSoyadi",
                        Format = "{Count} Personel",
                        SummaryType = Syncfusion.Data.SummaryType.CountAggregate,
                        Template = new DataTemplate(() =>
                        {
                            var txtBtn = new Grid();
                            Label lbl = new Label
                            {
                                Text = (sfGrid.ItemsSource as IEnumerable<mo_Admin_Rapor_Personel>).Count() + " Personel",
                                FontSize = FontSizelar.Kucuk11,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.Black,
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.Center
                            };
                            txtBtn.Children.Add(lbl, 0, 0);
                            return new ViewCell { View = txtBtn };
                        })
                    });

                    // The sum is taken from the item source when the cell is built; rows with 2, 3
                    // and 5 trips show "10 Sefer", with N0 adding group separators and no
                    // decimals.
                    summary.SummaryColumns.Add(new GridSummaryColumn
                    {
                        Name = "SeferSayisi",
                        MappingName = "SeferSayisi",
                        Format = "{Sum:N0}",
                        SummaryType = Syncfusion.Data.SummaryType.Int32Aggregate,
                        Template = new DataTemplate(() =>
                        {
                            var txtBtn = new Grid();
                            Label lbl = new Label
                            {
                                Text = string.Format("{0:N0} Sefer", (sfGrid.ItemsSource as IEnumerable<mo_Admin_Rapor_Personel>).Sum(x => x.SeferSayisi)),
                                FontSize = FontSizelar.Kucuk11,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.Black,
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.Center
                            };
                            txtBtn.Children.Add(lbl, 0, 0);
                            return new ViewCell { View = txtBtn };
                        })
                    });

                    // C0 formats the summed amount as currency in the current culture with no
                    // decimal places.
                    summary.SummaryColumns.Add(new GridSummaryColumn
                    {
                        Name = "Tutar",
                        MappingName = "Tutar",
                        Format = "{Sum:C0}",
                        SummaryType = Syncfusion.Data.SummaryType.Int32Aggregate,
                        Template = new DataTemplate(() =>
                        {
                            var txtBtn = new Grid();
                            Label lbl = new Label
                            {
                                Text = string.Format("{0:C0}", (sfGrid.ItemsSource as IEnumerable<mo_Admin_Rapor_Personel>).Sum(x => x.Tutar)),
                                FontSize = FontSizelar.Kucuk11,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.Black,
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.Center
                            };
                            txtBtn.Children.Add(lbl, 0, 0);
                            return new ViewCell { View = txtBtn };
                        })
                    });
                    // Position Top places this single totals row above the data rows.
                    sfGrid.TableSummaryRows.Add(summary);

                    //Columns
                    var colAdiSoyadi = new GridTextColumn
                    {
                        MappingName = "AdiSoyadi",
                        HeaderText = "Adı Soyadı",
                        HeaderFontAttribute = FontAttributes.Bold,
                        ColumnSizer = ColumnSizer.Star,
                        HeaderTextAlignment = TextAlignment.Center,
                        TextAlignment = TextAlignment.Center
                    };
                    var clmSeferSayisi = new GridNumericColumn
                    {
                        MappingName = "SeferSayisi",
                        HeaderText = "Sefer Sayısı",
                        HeaderFontAttribute = FontAttributes.Bold,
                        ColumnSizer = ColumnSizer.Star,
                        HeaderTextAlignment = TextAlignment.Center,
                        TextAlignment = TextAlignment.Center,
                        NumberDecimalDigits = 0,
                        Format = "N0"
                    };
                    var clmTutar = new GridNumericColumn
                    {
                        MappingName = "Tutar",
                        HeaderText = "Tutar",
                        HeaderFontAttribute = FontAttributes.Bold,
                        ColumnSizer = ColumnSizer.Star,
                        HeaderTextAlignment = TextAlignment.Center,
                        TextAlignment = TextAlignment.Center,
                        NumberDecimalDigits = 0,
                        Format = "C0"
                    };
                    sfGrid.Columns.Add(colAdiSoyadi);
                    sfGrid.Columns.Add(clmSeferSayisi);
                    sfGrid.Columns.Add(clmTutar);
                    // Binds the collection VerileriGetir just filled; the summary templates read
                    // the totals back through this property.
                    sfGrid.ItemsSource = Listemiz;

                    // Date bar: an Auto column sized to the label, then two equal Star columns
                    // that share the rest of the width, one per picker.
                    Grid grd = new Grid { Padding = new Thickness(10), ColumnSpacing = 10, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };;
                    grd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grd.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    Label lbl = new Label { Text = "Tarih Aralığı", FontSize = FontSizelar.Orta, VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold };

                    grd.Children.Add(lbl, 0, 0);
                    grd.Children.Add(BaslTarihimiz, 1, 0);
                    grd.Children.Add(BitisTarihimiz, 2, 0);

                    // Row 0 sizes to the date bar and row 1 gives all remaining height to the data
                    // grid.
                    Grid mainGrid = new Grid() { Padding = 0, RowSpacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                    mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    mainGrid.Children.Add(grd, 0, 0);
                    mainGrid.Children.Add(sfGrid, 0, 1);

                    Content = mainGrid;
                }
                else
                {
                    // Same date bar as the grid branch, so the user can still change the range
                    // when no records come back.
                    Grid grd = new Grid { Padding = new Thickness(10, 10, 10, 0), ColumnSpacing = 10, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                    grd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grd.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    Label lbl = new Label { Text = "Tarih Aralığı", FontSize = FontSizelar.Orta, VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold };
                    grd.Children.Add(lbl, 0, 0);
                    grd.Children.Add(BaslTarihimiz, 1, 0);
                    grd.Children.Add(BitisTarihimiz, 2, 0);

                    // Centred and start-aligned, so the message sits just under the date bar
                    // instead of filling the page.
                    StackLayout vstack = new StackLayout { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center, Padding = 5 };
                    vstack.Children.Add(grd);
                    vstack.Children.Add(new Image { Source = "", HorizontalOptions = LayoutOptions.Center });
                    vstack.Children.Add(new Label { Text = "Kayıt bulunmamaktadır", HorizontalTextAlignment = TextAlignment.Center, FontSize = 15});
                    Content = vstack;
                }
            }
            else
            {
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }
        }

        /// <summary>
        /// Fetches rows for the dates currently in the two pickers into a fresh Listemiz and
        /// reports success as true or false, and it never throws.
        /// </summary>
        public async Task<bool> VerileriGetir()
        {
            // A short pause before the service call lets the loading view render first.
            await Task.Delay(200);
            // Made before the call, so on a failed or thrown request Listemiz is left empty rather
            // than holding the previous rows.
            Listemiz = new ObservableCollection<mo_Admin_Rapor_Personel>();
            try
            {
                // The service is called off the UI thread, which stays free while it answers.
                var sonuc = await Task.Run(() => WebServis.Get_Admin_Rapor_Personel(BaslTarihimiz.Date, BitisTarihimiz.Date));
                // A false Sonuc flag from the service counts as failure, and nothing from its list
                // is copied.
                if (!sonuc.Sonuc)
                {
                    return false;
                }
                // Copies only the name, trip count and amount of each returned item into the
                // page's own model objects.
                foreach (var item in sonuc.Liste)
                {
                    Listemiz.Add(new mo_Admin_Rapor_Personel { AdiSoyadi = item.AdiSoyadi, SeferSayisi = item.SeferSayisi, Tutar = item.Tutar });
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
