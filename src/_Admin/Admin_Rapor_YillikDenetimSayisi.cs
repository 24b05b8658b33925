/*
 * Shows a column chart of label and count pairs for one chosen year, fetched from a web service,
 * with a year picker above it. The constructor builds the picker and chart once, shows a loading
 * view, and starts a load for the current year. Changing the picker shows the loading view again
 * and repeats that load for the new year. SayfayiGetir awaits VerileriGetir, which refills
 * Listemiz and binds it to the chart's first series, then replaces Content with the chart layout,
 * a no-records layout or an error page, reusing the same Picker_Yil and chart instances each time.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace OtogarSistemiMobil._Admin
{
    public class Admin_Rapor_YillikDenetimSayisi : ContentPage
    {
        /// <summary>
        /// Created once and placed into whichever layout SayfayiGetir builds, so the chosen year
        /// stays visible after each content swap.
        /// </summary>
        private Picker Picker_Yil;
        public SfChart chart;
        /// <summary>
        /// VerileriGetir replaces this with a new collection on every load rather than clearing it,
        /// then hands that new collection to the chart series.
        /// </summary>
        public ObservableCollection<mo_Admin_Rapor_YillikDenetimSayisi> Listemiz = new ObservableCollection<mo_Admin_Rapor_YillikDenetimSayisi>();

        public Admin_Rapor_YillikDenetimSayisi()
        {
            YFios.SetIPhoneSafeArea(this);
            BackgroundColor = Renkler.SayfaArkaGri;
            Title = "Yıllık Denetim Sayısı Raporu";
            // The loading view stays as Content until the first SayfayiGetir call finishes and
            // swaps it out.
            Content = App.PageYukleniyor("Yükleniyor...");

            Picker_Yil = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = FontSizelar.Buyuk14,
                ItemsSource = App.Yillar
            };
            // The year is preselected before the handler is attached on the next line, so this
            // assignment does not start a second load alongside the one at the end of the
            // constructor.
            Picker_Yil.SelectedItem = DateTime.Now.Year;
            Picker_Yil.SelectedIndexChanged += Picker_Yil_SelectedIndexChanged;

            // Category labels are rotated vertical, with up to 81 allowed and no intersect
            // handling, so long category texts can all be drawn side by side instead of being
            // dropped.
            chart = new SfChart()
            {
                PrimaryAxis = new CategoryAxis() { LabelRotationAngle = -90, MaximumLabels = 81, LabelsIntersectAction = AxisLabelsIntersectAction.None },
                SecondaryAxis = new NumericalAxis(),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                ChartBehaviors =
                {
                    new ChartTooltipBehavior()
                    {
                        Margin = new Thickness(5,5,5,5),
                        Duration = 10,
                        Font = Font.SystemFontOfSize(15)
                    }
                },
            };
            // This is the only series, so VerileriGetir's Series[0] refers to it; each bar takes
            // its category from Metin and its height from Sayi.
            chart.Series.Add(new ColumnSeries()
            {
                EnableAnimation = true,
                EnableDataPointSelection = false,
                EnableTooltip = true,
                XBindingPath = "Metin",
                YBindingPath = "Sayi",
                TooltipTemplate = new DataTemplate(() =>
                {
                    var metin = new Label() { HorizontalOptions = LayoutOptions.End, TextColor = Color.White, FontSize = 15, FontAttributes = FontAttributes.Bold };
                    metin.SetBinding(Label.TextProperty, "Metin");
                    var rakam = new Label() { HorizontalOptions = LayoutOptions.End, TextColor = Color.White, FontSize = 15 };
                    // N0 prints the count with group separators and no decimals, so 12345 shows as
                    // 12,345 or 12.345 depending on the current culture.
                    rakam.SetBinding(Label.TextProperty, new Binding("Sayi", stringFormat: "{0:N0}"));
                    return new StackLayout()
                    {
                        Children = {
                            new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children = {
                                     metin,
                                }
                            },
                            new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    rakam,
                                    new Label () { Text = "Çıkış Denetimi", HorizontalOptions = LayoutOptions.FillAndExpand, TextColor = Color.White, FontSize = 15 }
                                }
                            },
                        }
                    };
                }),
                ColorModel = { Palette = Renkler.GrafikRenkPaleti }
            });

            int Yil = DateTime.Now.Year;
            // Starts the first load without awaiting, because a constructor cannot await; the page
            // appears with the loading view while it runs.
            SayfayiGetir(Yil);
            BindingContext = this;
        }

        private void Picker_Yil_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected year is read back through ToString and parsed, so the handler works
            // with whatever type App.Yillar holds as long as its text is a whole number.
            int Yil = Convert.ToInt32(Picker_Yil.SelectedItem.ToString());
            // Replacing Content first gives feedback while the new year loads; SayfayiGetir
            // replaces it again when done.
            Content = App.PageYukleniyor("Yükleniyor...");
            SayfayiGetir(Yil);
        }

        /// <summary>
        /// async void is used because callers cannot await; VerileriGetir turns its own failures
        /// into false, so this method chooses one of three screens: chart, empty message or error.
        /// </summary>
        public async void SayfayiGetir(int Yil)
        {
            if (await VerileriGetir(Yil))
            {
                // An empty but successful result still gets a picker, so the user can move to
                // another year that has data.
                if (Listemiz.Count > 0)
                {
                    Grid Filtreleme = new Grid
                    {
                        Padding = new Thickness(10, 10, 10, 0),
                        ColumnSpacing = 10,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                        RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                            },
                    };
                    Filtreleme.Children.Add(new Label { Text = "Yıl", FontSize = FontSizelar.Orta, VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold }, 0, 0);
                    Filtreleme.Children.Add(Picker_Yil, 1, 0);

                    // The first row sizes to the filter grid and the star row gives the chart all
                    // remaining height.
                    Grid ana = new Grid
                    {
                        Padding = 0,
                        RowSpacing = 0,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                            },
                        RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                            },
                    };
                    ana.Children.Add(Filtreleme, 0, 0);
                    ana.Children.Add(chart, 0, 1);
                    Content = ana;
                }
                else
                {
                    // No-records layout: the same year label and picker sit above a centered
                    // message, stacked from the top.
                    StackLayout s = new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Center,
                        Padding = 5,
                        Children =
                        {
                            new Grid
                            {
                                Padding = new Thickness(10, 10, 10, 0),
                                ColumnSpacing = 10,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                ColumnDefinitions =
                                {
                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                },
                                RowDefinitions =
                                {
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                                },
                                Children =
                                {
                                    {new Label { Text = "Yıl",  FontSize = FontSizelar.Orta, VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold }, 0, 0},
                                    {Picker_Yil, 1, 0}
                                }
                            },
                            new Image() { Source = "", HorizontalOptions = LayoutOptions.Center },
                            new Label(){Text = "Kayıt bulunmamaktadır", HorizontalTextAlignment = TextAlignment.Center, FontSize = 15}
                        }
                    };
                    Content = s;
                }
            }
            else
            {
                // A failed load gets an error page that has no picker, unlike the two other
                // layouts.
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }
        }

        public async Task<bool> VerileriGetir(int Yil)
        {
            // The short delay yields before the service call, letting the loading view from the
            // constructor render first.
            await Task.Delay(200);
            // The new empty collection is created before the try block, so after a failure
            // Listemiz is empty while the chart series still points at the collection from the
            // previous successful load.
            Listemiz = new ObservableCollection<mo_Admin_Rapor_YillikDenetimSayisi>();

            try
            {
                // The call runs off the UI thread and is awaited inside try, so any exception it
                // throws becomes a false result and the error page instead of a crash.
                mo_SonucListe<mo_Admin_Rapor_YillikDenetimSayisi> result = await Task.Run(() => WebServis.Get_Admin_Rapor_YillikDenetimSayisi(Yil));
                // A service-reported failure returns false the same way an exception does.
                if (result.Sonuc == false)
                    return false;

                // Each result item is copied into a new object holding only Metin and Sayi, the
                // two properties the chart and tooltip bind to.
                foreach (mo_Admin_Rapor_YillikDenetimSayisi x in result.Liste)
                {
                    Listemiz.Add(new mo_Admin_Rapor_YillikDenetimSayisi
                    {
                        Metin = x.Metin,
                        Sayi = x.Sayi
                    });
                }

                // The series is bound only after the list is filled, so on success the chart
                // redraws with the new year's data.
                chart.Series[0].ItemsSource = Listemiz;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
