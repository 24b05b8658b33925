/*
 * Builds an admin report page that lists income per company (firma) for a date range chosen with
 * two date pickers. The constructor and each date change show a loading view and call
 * SayfayiGetir, which awaits VerileriGetir and then rebuilds the whole page: a sortable grid with
 * a totals row when rows come back, or the pickers above a "no records" message when none do.
 * VerileriGetir replaces the shared Listemiz collection on every call, so each caller has to point
 * the grid at the new collection afterwards. Pull-to-refresh on the grid goes through
 * VerilerimiziYenile, which reloads the data into the existing grid without rebuilding the layout.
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
    public class Admin_Rapor_FirmaGelir : ContentPage
    {
        #region Değişkenler
        /// <summary>
        /// The grid is only created by SayfayiGetir when a load returns at least one row.
        /// VerilerimiziYenile uses it, and that method is reached only through this grid's own
        /// pull-to-refresh command, so the grid exists by then.
        /// </summary>
        private SfDataGrid sfGrid;

        /// <summary>
        /// Start of the reported range. The same picker instance is put into each newly built
        /// layout, so the chosen date survives a rebuild.
        /// </summary>
        public DatePicker BaslTarihimiz = new DatePicker
        {
            Format = "dd.MM.yyyy",
            FontSize = FontSizelar.Buyuk14,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        /// <summary>
        /// End of the reported range. The constructor never sets it, so it keeps the picker's
        /// default date until the user picks one.
        /// </summary>
        public DatePicker BitisTarihimiz = new DatePicker
        {
            Format = "dd.MM.yyyy",
            FontSize = FontSizelar.Buyuk14,
            HorizontalOptions = LayoutOptions.FillAndExpand
        };

        /// <summary>
        /// Rows shown in the grid. VerileriGetir assigns a new collection here on every load rather
        /// than clearing this one, so anything still bound to the old instance does not see the new
        /// rows.
        /// </summary>
        public ObservableCollection<mo_Admin_Rapor_FirmaGelir> Listemiz = new ObservableCollection<mo_Admin_Rapor_FirmaGelir>();
        #endregion

        /// <summary>
        /// The page starts with a loading view and stays that way until the first fetch finishes.
        /// </summary>
        public Admin_Rapor_FirmaGelir()
        {
            YFios.SetIPhoneSafeArea(this);
            BackgroundColor = Renkler.SayfaArkaGri;
            Title = "Firma Gelir Raporu";

            // Sets the start date to the first day of the current month, e.g. 1 March when today
            // is 15 March. This happens before the DateSelected handlers are attached, so it does
            // not trigger an extra load.
            BaslTarihimiz.Date = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            BaslTarihimiz.DateSelected += BaslTarihimiz_DateSelected;
            BitisTarihimiz.DateSelected += BitisTarihimiz_DateSelected;

            // SayfayiGetir is async void and is not awaited, so the constructor returns at once
            // and the loading view stays until SayfayiGetir replaces Content.
            Content = App.PageYukleniyor("Yükleniyor...");
            SayfayiGetir();
            BindingContext = this;
        }

        /// <summary>
        /// Any change to the start date throws away the current layout and rebuilds the page from a
        /// new fetch.
        /// </summary>
        private void BaslTarihimiz_DateSelected(object sender, DateChangedEventArgs e)
        {
            Content = App.PageYukleniyor("Yükleniyor...");
            SayfayiGetir();
        }

        /// <summary>
        /// Same behaviour as the start-date handler: show the loading view, then rebuild everything
        /// for the new range.
        /// </summary>
        private void BitisTarihimiz_DateSelected(object sender, DateChangedEventArgs e)
        {
            Content = App.PageYukleniyor("Yükleniyor...");
            SayfayiGetir();
        }

        /// <summary>
        /// Pull-to-refresh path. It reloads the data but keeps the existing grid and layout, shows
        /// an overlay while it waits, and rebinds the grid to the collection that VerileriGetir
        /// just created.
        /// </summary>
        public async void VerilerimiziYenile()
        {
            await LoadingEkrani.Ac("");
            // If the refresh returns no rows, the grid stays on screen with an empty source. The
            // "no records" layout appears only after SayfayiGetir runs again, for example when a
            // date changes.
            if (await VerileriGetir())
                sfGrid.ItemsSource = Listemiz;
            else
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            // The overlay is closed on both paths. On failure the page content has already been
            // replaced by the error view.
            LoadingEkrani.Kapat();
        }

        /// <summary>
        /// Chooses one of three page states after the fetch: the grid layout when there are rows,
        /// the pickers with a "no records" message when there are none, or an error page when the
        /// fetch failed.
        /// </summary>
        public async void SayfayiGetir()
        {
            if (await VerileriGetir())
            {
                if (Listemiz.Count > 0)
                {
                    // Columns are defined by hand below. Star sizing splits the width among the
                    // three columns, and pull-to-refresh calls back into VerilerimiziYenile.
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
                        })
                    };
                    // A single totals row at the top of the grid. Each summary column uses its own
                    // template, which computes the text directly from the grid's current
                    // ItemsSource.
                    GridTableSummaryRow tableSummaryRow1 = new GridTableSummaryRow
                    {
                        ShowSummaryInRow = false,
                        Position = Position.Top
                    };
                    tableSummaryRow1.SummaryColumns.Add(new GridSummaryColumn
                    {
                        Name = "FirmaAdi",
                        MappingName = "FirmaAdi",
                        Format = "{Count} Firma",
                        SummaryType = SummaryType.CountAggregate,
                        Template = new DataTemplate(() =>
                        {
                            Grid grid = new Grid();
                            Label txtFirma = new Label
                            {
                                FontSize = FontSizelar.Kucuk11,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.Black,
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.Center
                            };
                            // Counts the rows in the current source, so three companies show "3
                            // Firma". Because sfGrid is read when the template runs, it reflects
                            // whichever collection the grid is bound to at that moment.
                            txtFirma.Text = (sfGrid.ItemsSource as IEnumerable<mo_Admin_Rapor_FirmaGelir>).Count().ToString() + " Firma";
                            grid.Children.Add(txtFirma, 0, 0);
                            return new ViewCell { View = grid };
                        })
                    });
                    tableSummaryRow1.SummaryColumns.Add(new GridSummaryColumn
                    {
                        Name = "SeferSayisi",
                        MappingName = "SeferSayisi",
                        Format = "{Sum:N0}",
                        SummaryType = SummaryType.DoubleAggregate,
                        Template = new DataTemplate(() =>
                        {
                            Grid grid = new Grid();
                            Label txtSeferler = new Label
                            {
                                FontSize = FontSizelar.Kucuk11,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.Black,
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.Center
                            };
                            // Adds up trips across all rows and formats the total with N0, e.g.
                            // rows with 4, 6 and 2 trips give "12 Sefer". Group separators depend
                            // on the current culture.
                            txtSeferler.Text = string.Format("{0:N0} Sefer", (sfGrid.ItemsSource as IEnumerable<mo_Admin_Rapor_FirmaGelir>).Sum(x => x.SeferSayisi));
                            grid.Children.Add(txtSeferler, 0, 0);
                            return new ViewCell { View = grid };
                        })
                    });
                    tableSummaryRow1.SummaryColumns.Add(new GridSummaryColumn
                    {
                        Name = "Tutar",
                        MappingName = "Tutar",
                        Format = "{Sum:C0}",
                        SummaryType = SummaryType.DoubleAggregate,
                        Template = new DataTemplate(() =>
                        {
                            Grid grid = new Grid();
                            Label txtTutar = new Label
                            {
                                FontSize = FontSizelar.Kucuk11,
                                FontAttributes = FontAttributes.Bold,
                                TextColor = Color.Black,
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.Center
                            };
                            // Adds up Tutar across all rows and formats it with C0, so the current
                            // culture's currency symbol is shown and no decimals.
                            txtTutar.Text = string.Format("{0:C0}", (sfGrid.ItemsSource as IEnumerable<mo_Admin_Rapor_FirmaGelir>).Sum(x => x.Tutar));
                            grid.Children.Add(txtTutar, 0, 0);
                            return new ViewCell { View = grid };
                        })
                    });
                    sfGrid.TableSummaryRows.Add(tableSummaryRow1);


                    // Text column for the company name. Its MappingName must match the model
                    // property for values and sorting to work.
                    GridTextColumn firmaAdiiGrdColumn = new GridTextColumn
                    {
                        MappingName = "FirmaAdi",
                        HeaderText = "Firma",
                        HeaderFontAttribute = FontAttributes.Bold,
                        ColumnSizer = ColumnSizer.Star,
                        HeaderTextAlignment = TextAlignment.Center,
                        TextAlignment = TextAlignment.Center
                    };

                    // Trip count shown as a whole number, with no decimal digits.
                    GridNumericColumn seferSayisiGrdColumn = new GridNumericColumn
                    {
                        MappingName = "SeferSayisi",
                        HeaderText = "Sefer Sayısı",
                        HeaderFontAttribute = FontAttributes.Bold,
                        ColumnSizer = ColumnSizer.Star,
                        HeaderTextAlignment = TextAlignment.Center,
                        TextAlignment = TextAlignment.Center,
                        NumberDecimalDigits = 0,
                        Format = "N0",
                    };

                    // Amount shown as currency without decimals, using the same C0 format as its
                    // total in the summary row.
                    GridNumericColumn tutarGrdColumn = new GridNumericColumn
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

                    sfGrid.Columns.Add(firmaAdiiGrdColumn);
                    sfGrid.Columns.Add(seferSayisiGrdColumn);
                    sfGrid.Columns.Add(tutarGrdColumn);

                    // Binds the grid to the collection that the VerileriGetir call just above has
                    // filled.
                    sfGrid.ItemsSource = Listemiz;

                    // Header row for the filter: an auto-width label column, then two star columns
                    // that share the remaining width equally, one for each date picker.
                    Grid frame1Content = new Grid
                    {
                        Padding = new Thickness(10, 10, 10, 10),
                        ColumnSpacing = 10,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                    {
                        new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Auto)
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        }
                    },
                        RowDefinitions =
                    {
                        new RowDefinition
                        {
                            Height = new GridLength(1, GridUnitType.Auto)
                        }
                    }
                    };
                    frame1Content.Children.Add(
                        new Label
                        {
                            Text = "Tarih Aralığı",
                            FontSize = FontSizelar.Orta,
                            VerticalOptions = LayoutOptions.Center,
                            FontAttributes = FontAttributes.Bold
                        }, 0, 0);
                    frame1Content.Children.Add(BaslTarihimiz, 1, 0);
                    frame1Content.Children.Add(BitisTarihimiz, 2, 0);

                    // Page layout of one column: an auto-height row for the date filter, and a
                    // star row below it that gives the grid all remaining height.
                    Grid anaGrid = new Grid()
                    {
                        Padding = 0,
                        RowSpacing = 0,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                    {
                        new ColumnDefinition
                        {
                            Width=new GridLength(1, GridUnitType.Star)
                        }
                    },
                        RowDefinitions =
                        {
                            new RowDefinition
                            {
                                Height = new GridLength(1, GridUnitType.Auto)
                            },
                            new RowDefinition
                            {
                                Height = new GridLength(1, GridUnitType.Star)
                            }
                        },
                    };
                    anaGrid.Children.Add(frame1Content, 0, 0);
                    anaGrid.Children.Add(sfGrid, 0, 1);
                    Content = anaGrid;
                }
                else
                {
                    // Empty-result layout. It still shows both pickers so the user can change the
                    // range and trigger a new load from here.
                    Grid frame1Content = new Grid
                    {
                        Padding = new Thickness(10, 10, 10, 0),
                        ColumnSpacing = 10,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                    {
                        new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Auto)
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        }
                    },
                        RowDefinitions =
                    {
                        new RowDefinition
                        {
                            Height = new GridLength(1, GridUnitType.Auto)
                        }
                    }
                    };
                    frame1Content.Children.Add(
                        new Label
                        {
                            Text = "Tarih Aralığı",
                            FontSize = FontSizelar.Orta,
                            VerticalOptions = LayoutOptions.Center,
                            FontAttributes = FontAttributes.Bold
                        }, 0, 0);
                    frame1Content.Children.Add(BaslTarihimiz, 1, 0);
                    frame1Content.Children.Add(BitisTarihimiz, 2, 0);

                    // Stacks the filter row, an image and the "no records" label, centred
                    // horizontally and placed at the top of the page.
                    StackLayout stck = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Center,
                        Padding = 5,
                        Children =
                        {
                            frame1Content,
                            new Image
                            {
                                Source="",
                                HorizontalOptions=LayoutOptions.Center
                            },
                            new Label
                            {
                                Text="Kayıt bulunmamaktadır",
                                HorizontalTextAlignment=TextAlignment.Center,
                                FontSize=15
                            }
                        }
                    };
                    Content = stck;
                }
            }
            else
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
        }

        /// <summary>
        /// Returns true only when the service reports success and every row has been copied into a
        /// new Listemiz. A service failure or any exception returns false, and the caller treats
        /// that as the error page.
        /// </summary>
        public async Task<bool> VerileriGetir()
        {
            // Waits 200 ms before starting the request.
            await Task.Delay(200);
            // A fresh collection is created before the request, so after a failure Listemiz is
            // left empty rather than holding the previous range's rows.
            Listemiz = new ObservableCollection<mo_Admin_Rapor_FirmaGelir>();
            try
            {
                // The service is called off the UI thread with the two picker dates as they are,
                // with no check that the start comes before the end.
                var sonuc = await Task.Run(() => WebServis.Get_Admin_Rapor_FirmaGelir(BaslTarihimiz.Date, BitisTarihimiz.Date));
                // A result whose Sonuc flag is false counts as a failed load, and any list that
                // came with it is ignored.
                if (!sonuc.Sonuc)
                    return false;
                // Each service row is copied into the page's own model. KayitId is carried along
                // even though no column shows it.
                foreach (var item in sonuc.Liste)
                {
                    Listemiz.Add(new mo_Admin_Rapor_FirmaGelir
                    {
                        KayitId = item.KayitId,
                        FirmaAdi = item.FirmaAdi,
                        SeferSayisi = item.SeferSayisi,
                        Tutar = item.Tutar,
                    });
                }
                // Success also covers an empty list, which SayfayiGetir then renders as the "no
                // records" layout.
                return true;
            }
            catch (Exception) { return false; }
        }


    }
}
