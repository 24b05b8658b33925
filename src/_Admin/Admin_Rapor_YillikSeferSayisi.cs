/*
 * Shows an admin report page that charts the number of trips for one chosen year as a column
 * chart, with a year picker above it. The constructor creates the picker and the chart once, shows
 * a loading view and starts SayfayiGetir for the current year; later picker changes repeat that
 * with the selected year. VerileriGetir fetches rows from WebServis on a worker thread, copies
 * them into a new Listemiz and binds that collection to the chart's only series. SayfayiGetir then
 * shows the picker with the chart, the picker with a no-records message, or an error page.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;


namespace OtogarSistemiMobil._Admin
{
    public class Admin_Rapor_YillikSeferSayisi : ContentPage
    {
        /// <summary>
        /// Built once and placed into every header grid SayfayiGetir creates, so its selection
        /// carries over from one load to the next.
        /// </summary>
        Picker Picker_Yil;
        public SfChart chart;
        /// <summary>
        /// Swapped for a new collection on each VerileriGetir call; its Count is only read by
        /// SayfayiGetir after a successful load.
        /// </summary>
        public ObservableCollection<mo_Admin_Rapor_YillikSeferSayisi> Listemiz = new ObservableCollection<mo_Admin_Rapor_YillikSeferSayisi>();

        public Admin_Rapor_YillikSeferSayisi()
        {
            YFios.SetIPhoneSafeArea(this);
            this.BackgroundColor = Renkler.SayfaArkaGri;
            this.Title = "Yıllık Sefer Sayısı Raporu";
            this.Content = App.PageYukleniyor("Yükleniyor...");

            Picker_Yil = new Picker() { HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = FontSizelar.Buyuk14, ItemsSource = App.Yillar };
            // The handler is attached only after this assignment, so setting the current year does
            // not trigger a load of its own.
            Picker_Yil.SelectedItem = DateTime.Now.Year;
            Picker_Yil.SelectedIndexChanged += Picker_Yil_SelectedIndexChanged;

            //CartesianChart
            chart = new SfChart()
            {
                BackgroundColor = Color.Transparent,
                PrimaryAxis = new CategoryAxis()
                {
                    LabelRotationAngle = -90,
                    MaximumLabels = 81,
                    LabelsIntersectAction = AxisLabelsIntersectAction.None
                },
                SecondaryAxis = new NumericalAxis(),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ChartBehaviors = new ChartBehaviorCollection()
                {
                    new ChartTooltipBehavior()
                    {
                        Margin = new Thickness(5, 5, 5, 5),
                        Duration = 10,
                        Font = Font.SystemFontOfSize(15)
                    }
                }
            };
            
            // This is the only series, reached elsewhere as Series[0]. Metin supplies the category
            // labels and Sayi the column heights, matching the properties set on each
            // mo_Admin_Rapor_YillikSeferSayisi.
            chart.Series.Add(new ColumnSeries
            {
                EnableAnimation = true,
                EnableDataPointSelection = false,
                EnableTooltip = true,
                XBindingPath = "Metin",
                YBindingPath = "Sayi",
                TooltipTemplate = new DataTemplate(() =>
                {
                    Label metin = new Label() { TextColor = Color.White, FontSize = 15, HorizontalOptions = LayoutOptions.End, FontAttributes = FontAttributes.Bold };
                    metin.SetBinding(Label.TextProperty, new Binding("Metin"));

                    Label rakam = new Label() { TextColor = Color.White, FontSize = 15, HorizontalOptions = LayoutOptions.End };
                    // Sayi is formatted as a whole number with the current culture's group
                    // separators; for example 1234 becomes 1,234 under an English culture.
                    rakam.SetBinding(Label.TextProperty, new Binding("Sayi", stringFormat: "{0:N0}"));

                    // The tooltip shows Metin on the first row and the formatted count followed by
                    // the word "Sefer" on the second.
                    return new StackLayout
                    {
                        Children =
                        {
                            new StackLayout
                            {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                metin
                            }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    rakam,
                                    new Label(){Text="Sefer", TextColor = Color.White, FontSize = 15,HorizontalOptions = LayoutOptions.FillAndExpand}
                                }
                            }
                        }
                    };
                })
            }) ; 
            ((ColumnSeries)chart.Series[0]).ColorModel.Palette = Renkler.GrafikRenkPaleti;

            // Starts the first load without awaiting it, so the page appears with the loading view
            // and is filled in later.
            int Yil = DateTime.Now.Year;
            SayfayiGetir(Yil);
            this.BindingContext = this;
        }

        private void Picker_Yil_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected item is converted through its text; for example, an item 2022 becomes
            // the integer 2022.
            int Yil = Convert.ToInt32(Picker_Yil.SelectedItem.ToString());
            // The loading view replaces the current chart or message before the new year's data is
            // requested.
            Content = App.PageYukleniyor("Yükleniyor...");
            SayfayiGetir(Yil);
        }

        /// <summary>
        /// Each call rebuilds the page content; the loading view hides the year picker until the
        /// load ends, so one year loads at a time.
        /// </summary>
        public async void SayfayiGetir(int Yil)
        {
            if (await VerileriGetir(Yil))
            {
                // A successful load with zero rows falls to the else branch, which keeps the
                // picker visible next to a no-records message.
                if (Listemiz.Count > 0)
                {
                    // The Auto column fits the "Yıl" label and the Star column stretches the
                    // picker over the remaining width.
                    Grid TustakiKisim = new Grid()
                    {
                        Padding = new Thickness(10, 10, 10, 0),
                        ColumnSpacing = 10,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions = {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) }
                },
                        RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) } }
                    };
                    TustakiKisim.Children.Add(new Label() { Text = "Yıl", VerticalOptions = LayoutOptions.Center, FontSize = FontSizelar.Orta, FontAttributes = FontAttributes.Bold }, 0, 0);
                    TustakiKisim.Children.Add(Picker_Yil, 1, 0);

                    // The Auto row holds the header and the Star row gives the chart all the
                    // remaining height.
                    Grid grid = new Grid()
                    {
                        Padding = 0,
                        RowSpacing = 0,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
                        RowDefinitions ={
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                    }
                    };
                    grid.Children.Add(TustakiKisim, 0, 0);
                    // The chart object is shared across loads; VerileriGetir has already pointed
                    // its series at the new collection.
                    grid.Children.Add(chart, 0, 1);

                    this.Content = grid;
                }
                else
                {
                    Grid PageKisim = new Grid()
                    {
                        Padding = new Thickness(10, 10, 10, 0),
                        ColumnSpacing = 10,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions = {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star) }
                },
                        RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) } }
                    };
                    PageKisim.Children.Add(new Label() { Text = "Yıl", VerticalOptions = LayoutOptions.Center, FontSize = FontSizelar.Orta, FontAttributes = FontAttributes.Bold }, 0, 0);
                    PageKisim.Children.Add(Picker_Yil, 1, 0);

                    // When there are no rows, the header grid and a message are stacked near the
                    // top of the page instead of showing the chart.
                    StackLayout PageKisimStackLayout = new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Center,
                        Padding = 5,
                        Children =
                    {
                        PageKisim,
                        new Image(){Source="", HorizontalOptions = LayoutOptions.Center},
                        new Label() { Text = "Kayıt bulunmamaktadır", HorizontalTextAlignment = TextAlignment.Center, FontSize = 15 }
                    }
                    };
                    this.Content = PageKisimStackLayout;
                }
            }
            else
            {
                // Reached when VerileriGetir returns false. The error page has no picker, so the
                // year cannot be changed from it.
                this.Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }
        }
        public async Task<bool> VerileriGetir(int Yil)
        {
            // Yields to the UI before the service call so the loading view appears.
            await Task.Delay(200);
            // This runs before the try, so a failed load leaves Listemiz empty while the chart
            // keeps showing the last successfully bound collection.
            Listemiz = new ObservableCollection<mo_Admin_Rapor_YillikSeferSayisi>();
            try
            {
                // The service call runs on a worker thread; any exception it throws is caught
                // below and reported as false.
                var Result = await Task.Run(() => WebServis.Get_Admin_Rapor_YillikSeferSayisi(Yil));
                // A false Sonuc ends the load without touching the chart, which leads SayfayiGetir
                // to the error page.
                if (!Result.Sonuc)
                {
                    return false;
                }
                // Rows are copied field by field into new model objects. An empty list returns
                // true with no rows, and a null list throws and is caught as a failure.
                foreach (var Liste in Result.Liste)
                {
                    Listemiz.Add(
                        new mo_Admin_Rapor_YillikSeferSayisi()
                        {
                            Metin = Liste.Metin,
                            Sayi = Liste.Sayi
                        }
                        );
                }
                // The chart is bound only after the list is complete and only on success.
                chart.Series[0].ItemsSource = Listemiz;
                return true;
            }
            catch (Exception)
            {
                // Any exception in the try, including from the chart assignment, is reduced to
                // false and not kept.
                return false;
            }
        }
    }
}
