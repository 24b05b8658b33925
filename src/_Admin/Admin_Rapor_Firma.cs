/*
 * Builds an admin report page that lists, per firm, vehicle, driver and trip counts for a date
 * range chosen with two pickers. The constructor sets the start date to the first day of the
 * current month, shows a loading view and calls SayfayiGetir. SayfayiGetir awaits VerileriGetir
 * and then builds either a data grid with a totals row or a no-records view, both with the date
 * filter on top. Changing either date rebuilds the whole page the same way, while pull-to-refresh
 * on the grid goes through VerilerimiziYenile and only swaps the grid's items. VerileriGetir
 * replaces Listemiz with a new collection on every call, so whatever shows the data has to be
 * pointed at the new list afterwards.
 */
using Syncfusion.Data;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace OtogarSistemiMobil._Admin
{
    public class Admin_Rapor_Firma : ContentPage
    {
        /// <summary>
        /// Recreated on each SayfayiGetir run that finds records. The summary templates and
        /// VerilerimiziYenile read this field, so they act on the grid built last.
        /// </summary>
        SfDataGrid sfGrid;

        /// <summary>
        /// Both pickers live as long as the page and are placed again into each newly built filter
        /// row, so their dates carry over from one rebuild to the next.
        /// </summary>
        public DatePicker BaslTarihimiz = new DatePicker { Format = "dd.MM.yyyy", FontSize = FontSizelar.Buyuk14, HorizontalOptions = LayoutOptions.FillAndExpand };
        public DatePicker BitisTarihimiz = new DatePicker { Format = "dd.MM.yyyy", FontSize = FontSizelar.Buyuk14, HorizontalOptions = LayoutOptions.FillAndExpand };
        /// <summary>
        /// Holds the rows last fetched. VerileriGetir swaps in a new instance rather than clearing
        /// this one, so a grid bound to an earlier instance keeps the old rows until it is rebound.
        /// </summary>
        public ObservableCollection<mo_Admin_Rapor_Firma> Listemiz = new ObservableCollection<mo_Admin_Rapor_Firma>();

        public Admin_Rapor_Firma()
        {
            YFios.SetIPhoneSafeArea(this);

            BackgroundColor = Renkler.SayfaArkaGri;
            Title = "Firma Raporu";

            // Set before the handlers are attached, so this starting value does not trigger a
            // second load. For example, on the 17th of a month the range starts on the 1st of that
            // same month.
            BaslTarihimiz.Date = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

            BaslTarihimiz.DateSelected += BaslTarihimiz_DateSelected;
            BitisTarihimiz.DateSelected += BitisTarihimiz_DateSelected;

            // Placeholder shown until SayfayiGetir, which is not awaited, replaces Content with
            // the report, the empty view or the error view.
            Content = App.PageYukleniyor("Yükleniyor...");

            SayfayiGetir();

            BindingContext = this;
        }

        /// <summary>
        /// A new start date reloads the whole page: the current content is replaced by the loading
        /// view and SayfayiGetir builds everything again, including a new grid.
        /// </summary>
        private void BaslTarihimiz_DateSelected(object sender, DateChangedEventArgs e)
        {
            Content = App.PageYukleniyor("Yükleniyor...");
            SayfayiGetir();
        }

        /// <summary>
        /// Works the same as the start-date handler; the end date is not compared with the start
        /// date here.
        /// </summary>
        private void BitisTarihimiz_DateSelected(object sender, DateChangedEventArgs e)
        {
            Content = App.PageYukleniyor("Yükleniyor...");
            SayfayiGetir();
        }

        /// <summary>
        /// Runs on pull-to-refresh. It keeps the existing grid and layout and reloads the data.
        /// ItemsSource is then reassigned because VerileriGetir has put a new collection into
        /// Listemiz, and the grid would otherwise keep showing the old one.
        /// </summary>
        public async void VerilerimiziYenile()
        {
            await LoadingEkrani.Ac("");

            if (await VerileriGetir())
            {
                sfGrid.ItemsSource = Listemiz;
            }
            else
            {
                // On failure the whole page, grid and date filter included, gives way to the error
                // view.
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }

            // Closed on both paths, so the overlay opened above does not stay up after success or
            // failure.
            LoadingEkrani.Kapat();
        }

        /// <summary>
        /// Fetches data and builds one of three views: a grid with totals when rows exist, the
        /// filter with a no-records message when the list is empty, or the error view when the
        /// fetch fails. Being async void, it lets callers continue at once without waiting for the
        /// page to be built.
        /// </summary>
        public async void SayfayiGetir()
        {
            if (await VerileriGetir())
            {
                if (Listemiz.Count > 0)
                {
                    // AutoGenerateColumns is off, so only the four columns added below are shown.
                    // The refresh command sends pulls to VerilerimiziYenile.
                    sfGrid = new SfDataGrid
                    {
                        AutoGenerateColumns = false,
                        ColumnSizer = ColumnSizer.SizeToHeader,
                        AllowSorting = true,
                        GridStyle = new sfGridTema(),
                        RowHeight = 50,
                        HeaderRowHeight = 50,
                        AllowPullToRefresh = true,
                        PullToRefreshCommand = new Command(() => VerilerimiziYenile())
                    };

                    // A single totals row at the top of the grid. ShowSummaryInRow is false, so
                    // each column gets its own summary cell rather than one combined text line.
                    var summaryRow = new GridTableSummaryRow();
                    summaryRow.ShowSummaryInRow = false;
                    summaryRow.Position = Position.Top;
                    summaryRow.SummaryColumns.Add(new GridSummaryColumn
                    {
                        Name = "FirmaAdi",
                        MappingName = "FirmaAdi",
                        Format = "{Count} Firma",
                        SummaryType = SummaryType.CountAggregate,
                        Template = new DataTemplate(() =>
                        {
                            var grid = new Grid();
                            Label countLbl = new Label { FontSize = FontSizelar.Kucuk11, FontAttributes = FontAttributes.Bold, TextColor = Color.Black, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center };
                            // The cell text is worked out from the grid's current items, not from
                            // the Format string. The lambda reads the sfGrid field when the cell
                            // is created, so with three firms in the list it shows "3 Firma".
                            countLbl.Text = (sfGrid.ItemsSource as IEnumerable<mo_Admin_Rapor_Firma>).Count() + " Firma";
                            grid.Children.Add(countLbl, 0, 0);
                            return new ViewCell() { View = grid };
                        })
                    });
                    summaryRow.SummaryColumns.Add(new GridSummaryColumn
                    {
                        Name = "AracSayisi",
                        MappingName = "AracSayisi",
                        Format = "{Sum:N0}",
                        SummaryType = SummaryType.Int32Aggregate,
                        Template = new DataTemplate(() =>
                        {
                            var grid = new Grid();
                            Label countLbl = new Label { FontSize = FontSizelar.Kucuk11, FontAttributes = FontAttributes.Bold, TextColor = Color.Black, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center };
                            // Sums the vehicle count over all rows and formats it with N0, which
                            // adds the culture's group separator and no decimals. For example,
                            // rows with 4, 2 and 0 vehicles give "6 Araç".
                            countLbl.Text = $"{(sfGrid.ItemsSource as IEnumerable<mo_Admin_Rapor_Firma>).Sum(x => x.AracSayisi):N0} Araç";
                            grid.Children.Add(countLbl, 0, 0);
                            return new ViewCell() { View = grid };
                        })
                    });
                    summaryRow.SummaryColumns.Add(new GridSummaryColumn
                    {
                        Name = "SoforSayisi",
                        MappingName = "SoforSayisi",
                        Format = "{Sum:N0}",
                        SummaryType = SummaryType.Int32Aggregate,
                        Template = new DataTemplate(() =>
                        {
                            var grid = new Grid();
                            Label countLbl = new Label { FontSize = FontSizelar.Kucuk11, FontAttributes = FontAttributes.Bold, TextColor = Color.Black, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center };
                            // Same as the vehicle total, applied to driver counts.
                            countLbl.Text = $"{(sfGrid.ItemsSource as IEnumerable<mo_Admin_Rapor_Firma>).Sum(x => x.SoforSayisi):N0} Şoför";
                            grid.Children.Add(countLbl, 0, 0);
                            return new ViewCell() { View = grid };
                        })
                    });
                    summaryRow.SummaryColumns.Add(new GridSummaryColumn
                    {
                        Name = "SeferSayisi",
                        MappingName = "SeferSayisi",
                        Format = "{Sum:N0}",
                        SummaryType = SummaryType.Int32Aggregate,
                        Template = new DataTemplate(() =>
                        {
                            var grid = new Grid();
                            Label countLbl = new Label { FontSize = FontSizelar.Kucuk11, FontAttributes = FontAttributes.Bold, TextColor = Color.Black, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center };
                            // Same pattern for trip counts. For example, rows with 1200 and 350
                            // trips give "1,550 Sefer" under an English culture.
                            countLbl.Text = $"{(sfGrid.ItemsSource as IEnumerable<mo_Admin_Rapor_Firma>).Sum(x => x.SeferSayisi):N0} Sefer";
                            grid.Children.Add(countLbl, 0, 0);
                            return new ViewCell() { View = grid };
                        })
                    });

                    sfGrid.TableSummaryRows.Add(summaryRow);

                    // MappingNames are taken with nameof, so they match the model's property
                    // names, which the summary columns above also use.
                    sfGrid.Columns.Add(new GridTextColumn
                    {
                        MappingName = nameof(mo_Admin_Rapor_Firma.FirmaAdi),
                        HeaderText = "Firma",
                        HeaderFontAttribute = FontAttributes.Bold,
                        ColumnSizer = ColumnSizer.SizeToHeader,
                        HeaderTextAlignment = TextAlignment.Center,
                        TextAlignment = TextAlignment.Center
                    });
                    // Numeric columns show whole numbers only; N0 with zero decimal digits matches
                    // the format of the totals row.
                    sfGrid.Columns.Add(new GridNumericColumn
                    {
                        MappingName = nameof(mo_Admin_Rapor_Firma.AracSayisi),
                        HeaderText = "Araç Sayısı",
                        HeaderFontAttribute = FontAttributes.Bold,
                        ColumnSizer = ColumnSizer.SizeToHeader,
                        HeaderTextAlignment = TextAlignment.Center,
                        TextAlignment = TextAlignment.Center,
                        NumberDecimalDigits = 0,
                        Format = "N0"
                    });
                    sfGrid.Columns.Add(new GridNumericColumn
                    {
                        MappingName = nameof(mo_Admin_Rapor_Firma.SoforSayisi),
                        HeaderText = "Şoför Sayısı",
                        HeaderFontAttribute = FontAttributes.Bold,
                        ColumnSizer = ColumnSizer.SizeToHeader,
                        HeaderTextAlignment = TextAlignment.Center,
                        TextAlignment = TextAlignment.Center,
                        NumberDecimalDigits = 0,
                        Format = "N0"
                    });
                    sfGrid.Columns.Add(new GridNumericColumn
                    {
                        MappingName = nameof(mo_Admin_Rapor_Firma.SeferSayisi),
                        HeaderText = "Sefer Sayısı",
                        HeaderFontAttribute = FontAttributes.Bold,
                        ColumnSizer = ColumnSizer.SizeToHeader,
                        HeaderTextAlignment = TextAlignment.Center,
                        TextAlignment = TextAlignment.Center,
                        NumberDecimalDigits = 0,
                        Format = "N0"
                    });

                    sfGrid.ItemsSource = Listemiz;

                    // Filter row: the label takes only its own width and the two pickers split the
                    // remaining width equally.
                    Grid filtreGrid = new Grid
                    {
                        Padding = new Thickness(10),
                        ColumnSpacing = 10,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,

                        ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
                        RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) } }
                    };

                    Label baslLbl = new Label { Text = "Tarih Aralığı", FontSize = FontSizelar.Orta, VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold };
                    filtreGrid.Children.Add(baslLbl, 0, 0);
                    filtreGrid.Children.Add(BaslTarihimiz, 1, 0);
                    filtreGrid.Children.Add(BitisTarihimiz, 2, 0);

                    // The filter row sizes to its content and the grid fills all the remaining
                    // height.
                    Grid mainGrid = new Grid
                    {
                        Padding = 0,
                        RowSpacing = 0,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,

                        ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
                        RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }, new RowDefinition { Height = new GridLength(1, GridUnitType.Star) } }
                    };

                    mainGrid.Children.Add(filtreGrid, 0, 0);
                    mainGrid.Children.Add(sfGrid, 0, 1);

                    Content = mainGrid;
                }
                else
                {
                    // Even with no records the date filter is shown, so the user can pick another
                    // range and trigger a reload.
                    Grid filtreGrid = new Grid
                    {
                        Padding = new Thickness(10, 10, 10, 0),
                        ColumnSpacing = 10,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,

                        ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
                        RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) } }
                    };

                    Label baslLbl = new Label { Text = "Tarih Aralığı", FontSize = FontSizelar.Orta, VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold };
                    filtreGrid.Children.Add(baslLbl, 0, 0);
                    filtreGrid.Children.Add(BaslTarihimiz, 1, 0);
                    filtreGrid.Children.Add(BitisTarihimiz, 2, 0);

                    StackLayout Kapsayici = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Center,
                        Padding = new Thickness(5),

                        Children =
                        {
                            filtreGrid,
                            new Image { Source = "", HorizontalOptions = LayoutOptions.Center },
                            new Label { Text = "Kayıt bulunmamaktadır", HorizontalTextAlignment = TextAlignment.Center, FontSize = 15 }
                        }
                    };

                    Content = Kapsayici;
                }
            }
            else
            {
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }
        }

        public async Task<bool> VerileriGetir()
        {
            // The short delay makes the method yield before the service call, so the loading view
            // can be shown first.
            await Task.Delay(200);

            // A new collection rather than Clear(). A failed or empty fetch therefore leaves an
            // empty list here, while a grid still bound to the previous list keeps showing it
            // until ItemsSource is reassigned.
            Listemiz = new ObservableCollection<mo_Admin_Rapor_Firma>();

            try
            {
                // The call runs off the UI thread; both dates are sent as the pickers hold them, and
                // their order is not checked.
                var sonuc = await Task.Run(() => WebServis.Get_Admin_Rapor_Firma(BaslTarihimiz.Date, BitisTarihimiz.Date));

                // A result flagged as unsuccessful is reported like an exception, so the caller
                // shows the error view.
                if (!sonuc.Sonuc)
                {
                    return false;
                }

                // Each service item is copied field by field into the page's own model type, which
                // the grid columns are mapped to.
                foreach (var item in sonuc.Liste)
                {
                    Listemiz.Add(new mo_Admin_Rapor_Firma
                    {
                        KayitId = item.KayitId,
                        FirmaAdi = item.FirmaAdi,
                        AracSayisi = item.AracSayisi,
                        SoforSayisi = item.SoforSayisi,
                        SeferSayisi = item.SeferSayisi
                    });
                }

                return true;
            }
            catch (Exception)
            {
                // Any exception, whether from the service call or the copy, becomes false, and the
                // cause is not kept.
                return false;
            }
        }
    }
}
