/*
 * Shows an admin report page that charts one year's income as a column chart, with a year picker
 * above it. The constructor builds the picker and the chart once, shows a loading view and starts
 * SayfayiGetir for the current year. Each later picker change shows the loading view again and
 * calls SayfayiGetir with the chosen year. SayfayiGetir awaits VerileriGetir, which fetches rows
 * from WebServis on a worker thread, copies them into a fresh Listemiz and binds it to the chart's
 * only series. Depending on that result, the page becomes the picker plus the chart, the picker
 * plus a no-records message, or an error page.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;


namespace OtogarSistemiMobil._Admin
{
    public class Admin_Rapor_YillikGelir : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and re-added to each header grid that SayfayiGetir
        /// builds, so the chosen year stays selected across reloads.
        /// </summary>
        Picker Picker_Yil;
        public SfChart chart;
        /// <summary>
        /// Replaced by a new collection at the start of every VerileriGetir call; SayfayiGetir
        /// reads its Count only after a successful load, to choose between the chart and the
        /// no-records layout.
        /// </summary>
        public ObservableCollection<mo_Admin_Rapor_YillikGelir> Listemiz = new ObservableCollection<mo_Admin_Rapor_YillikGelir>();

        public Admin_Rapor_YillikGelir()
        {
            YFios.SetIPhoneSafeArea(this);
            this.BackgroundColor = Renkler.SayfaArkaGri;
            this.Title = "Yıllık Gelir Raporu";
            this.Content = App.PageYukleniyor("Yükleniyor...");

            Picker_Yil = new Picker() { HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = FontSizelar.Buyuk14, ItemsSource = App.Yillar };
            // The initial year is set before the SelectedIndexChanged handler is attached, so this
            // assignment does not start a second load alongside the one started at the end of the
            // constructor.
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
            
            // This is the chart's single series; VerileriGetir and the palette line reach it as
            // Series[0]. Its X and Y binding paths match the Metin and Sayi properties copied into
            // each mo_Admin_Rapor_YillikGelir, and the tooltip template binds to the same names.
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
                    // Sayi is shown with two decimals and the current culture's group separators,
                    // plus a TL suffix; for example 1234.5 becomes 1,234.50 TL under an English
                    // culture.
                    rakam.SetBinding(Label.TextProperty, new Binding("Sayi", stringFormat: "{0:N2} TL"));


                    // The tooltip shows the bound Metin on its first row, then the fixed text
                    // "Tutar: " followed by the formatted amount on the second row.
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
                                    new Label(){Text="Tutar: ", TextColor = Color.White, FontSize = 15,HorizontalOptions = LayoutOptions.FillAndExpand},
                                    rakam
                                }
                            }
                        }
                    };
                })
            }) ; 
            ((ColumnSeries)chart.Series[0]).ColorModel.Palette = Renkler.GrafikRenkPaleti;

            // The first load for the current year starts here. SayfayiGetir is not awaited, so the
            // constructor returns while the loading view is still shown.
            int Yil = DateTime.Now.Year;
            SayfayiGetir(Yil);
            this.BindingContext = this;
        }

        private void Picker_Yil_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reads the chosen year through its string form; for example, an item 2023 gives
            // "2023" and then 2023.
            int Yil = Convert.ToInt32(Picker_Yil.SelectedItem.ToString());
            // Content is swapped before the load starts, so the previous year's chart is not left
            // on screen while the new year's data is fetched.
            Content = App.PageYukleniyor("Yükleniyor...");
            SayfayiGetir(Yil);
        }

        /// <summary>
        /// async void: exceptions outside VerileriGetir's try block are not observed by any caller.
        /// The loading view hides the year picker until the load ends.
        /// </summary>
        public async void SayfayiGetir(int Yil)
        {
            if (await VerileriGetir(Yil))
            {
                // A successful call that returns no rows goes to the else branch, which still
                // shows the year picker so another year can be chosen.
                if (Listemiz.Count > 0)
                {
                    // The header row has an Auto-width column sized to the "Yıl" label and a Star
                    // column that gives the picker the rest of the width.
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

                    // The outer layout has an Auto row for the header and a Star row, so the chart
                    // takes all the remaining height.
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
                    // The same chart instance is reused on every load; its series already holds
                    // the new ItemsSource set by VerileriGetir.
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

                    // The empty-result layout keeps the same header grid and stacks a no-records
                    // message under it in place of the chart.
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
                // This page is shown whenever VerileriGetir returns false, whether the service
                // reported failure or an exception was caught. It contains no picker, so no other
                // year can be chosen from it.
                this.Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }
        }
        public async Task<bool> VerileriGetir(int Yil)
        {
            // Short delay before the service call so the loading view can render first.
            await Task.Delay(200);
            // The reset happens before the try, so after any failure Listemiz is empty while the
            // chart still holds the collection from the last successful load.
            Listemiz = new ObservableCollection<mo_Admin_Rapor_YillikGelir>();
            try
            {
                // Web call off the UI thread; exceptions are caught below and reported as false.
                var Result = await Task.Run(() => WebServis.Get_Admin_Rapor_YillikGelir(Yil));
                // A false Sonuc means the service reported failure; the chart is left untouched
                // and SayfayiGetir shows the error page.
                if (!Result.Sonuc)
                {
                    return false;
                }
                // Each returned row is copied into a new model object holding only Metin and Sayi.
                // An empty list still counts as success, and a null list throws inside the try and
                // ends up as false.
                foreach (var Liste in Result.Liste)
                {
                    Listemiz.Add(
                        new mo_Admin_Rapor_YillikGelir()
                        {
                            Metin = Liste.Metin,
                            Sayi = Liste.Sayi
                        }
                        );
                }
                // The collection is bound only after it is filled, so the chart receives all of
                // the year's rows at once and nothing is rebound on the failure paths.
                chart.Series[0].ItemsSource = Listemiz;
                return true;
            }
            catch (Exception)
            {
                // Every exception in the try, including network errors and the chart assignment
                // above, becomes false with no detail kept.
                return false;
            }
        }
    }
}
