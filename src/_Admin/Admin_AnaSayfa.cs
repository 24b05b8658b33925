/*
 * Builds an admin home page that lays out six report shortcuts as three rows of two large glyph
 * buttons, each with a caption beneath it. Two shared styles, one for captions and one for
 * buttons, are created first and applied to every label and button. Each button's click handler
 * passes the page's Navigation and a newly created report page to YF.YonlendirmeYap. The grid sits
 * inside a vertical ScrollView so the layout can still be reached when the screen is shorter than
 * it.
 */
using System;
using Xamarin.Forms;

namespace OtogarSistemiMobil._Admin
{
    public class Admin_AnaSayfa : ContentPage
    {
        /// <summary>
        /// The whole page is built in this constructor and nothing is kept in fields, so the
        /// styles, buttons and labels live only as locals held by the layout and the click
        /// handlers.
        /// </summary>
        public Admin_AnaSayfa()
        {
            YFios.SetIPhoneSafeArea(this);
            this.BackgroundColor = Renkler.SayfaArkaGri;
            #region Sayfa Ayarları 
            this.Title = "Ana Sayfa";
            #endregion
            // The eight rows repeat a pattern: a 120-high button row, an Auto row sized to its
            // caption and a 20-high gap row, with the last group having no gap row. Columns 0 and
            // 2 are 120 wide and column 1 is a 20-wide gutter, so the content is 120 + 20 + 120 =
            // 260 wide, plus two 3-unit column spacings and 15 padding on each side, for 296 in
            // total.
            Grid GRDana = new Grid
            {
                RowSpacing = 3,
                ColumnSpacing = 3,
                Padding = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                RowDefinitions =
                {
                    new RowDefinition{ Height = new GridLength(120)},
                    new RowDefinition{ Height = new GridLength(1,GridUnitType.Auto)},
                    new RowDefinition{ Height = new GridLength(20)},
                    new RowDefinition{ Height = new GridLength(120)},
                    new RowDefinition{ Height = new GridLength(1,GridUnitType.Auto)},
                    new RowDefinition{ Height = new GridLength(20)},
                    new RowDefinition{ Height = new GridLength(120)},
                    new RowDefinition{ Height = new GridLength(1,GridUnitType.Auto)},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = new GridLength(120)},
                    new ColumnDefinition{Width = new GridLength(20)},
                    new ColumnDefinition{Width = new GridLength(120)},
                }
            };

            #region Label
            // Shared caption style: bold, size 15, black and centered both ways, with the font
            // family chosen by YF.OnPlatformumuz from the two names given. Every caption label
            // uses it.
            Style Temel_sty = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                    Property = Label.FontFamilyProperty,
                    Value = YF.OnPlatformumuz("Avenir","sans-serif"),
                },
                    new Setter
                    {
                        Property =  Label.FontAttributesProperty,
                        Value = FontAttributes.Bold
                    },
                    new Setter
                    {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                    new Setter
                    {
                        Property = Label.HorizontalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = 15
                        },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = Xamarin.Forms.Color.Black
                    },
                }
            };
            #endregion

            // Shared button style fixes each button at 80 by 80 with a corner radius of 20, so
            // every button sits inside a 120-wide, 120-high cell with room around it.
            Style BtnSty = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter
                    {
                    Property = Button.CornerRadiusProperty,
                    Value = 20,
                    },
                    new Setter
                    {
                    Property = Button.HeightRequestProperty,
                    Value = 80,
                    },
                    new Setter
                    {
                    Property = Button.WidthRequestProperty,
                    Value = 80,
                    }
                }
            };
            #region Buttons
            // Each button shows one glyph from the Fa_Solid font at size 60 in white. The
            // background colour marks the row: blue for the first pair, orange for the second and
            // green for the third.
            Button Btn1 = new Button
            {
                Style = BtnSty,
                Text = "\uF1AD",
                FontFamily = Fontlar.Fa_Solid,
                TextColor = Xamarin.Forms.Color.White,
                FontSize = 60,
                BackgroundColor = Renkler.Mavi,
            };
            Button Btn2 = new Button
            {
                Style = BtnSty,
                Text = "\uF0C0",
                FontFamily = Fontlar.Fa_Solid,
                TextColor = Xamarin.Forms.Color.White,
                FontSize = 60,
                BackgroundColor = Renkler.Mavi,
        };
            Button Btn3 = new Button
            {
                Style = BtnSty,
                Text = "\uF080",
                FontFamily = Fontlar.Fa_Solid,
                TextColor = Xamarin.Forms.Color.White,
                FontSize = 60,
                BackgroundColor = Renkler.Turuncu,
            };
            Button Btn4 = new Button
            {
                Style = BtnSty,
                Text = "\uF080",
                FontFamily = Fontlar.Fa_Solid,
                TextColor = Xamarin.Forms.Color.White,
                FontSize = 60,
                BackgroundColor = Renkler.Turuncu
            };
            Button Btn5 = new Button
            {
                Style = BtnSty,
                Text = "\uF195",
                FontFamily = Fontlar.Fa_Solid,
                TextColor = Xamarin.Forms.Color.White,
                FontSize = 60,
                BackgroundColor = Renkler.Yesil
            };
            Button Btn6 = new Button
            {
                Style = BtnSty,
                Text = "\uF195",
                FontFamily = Fontlar.Fa_Solid,
                TextColor = Xamarin.Forms.Color.White,
                FontSize = 60,
                BackgroundColor = Renkler.Yesil
            };
            #endregion
            #region Labels
            // Caption text is fixed per button. Because the caption rows are Auto height, a long
            // caption wraps inside its 120-wide column and makes that row taller.
            Label lbl1 = new Label
            {
                Style = Temel_sty,
                Text = "FİRMA RAPORU"
            };
            Label lbl2 = new Label
            {
                Style = Temel_sty,
                Text = "PERSONEL RAPORU"
            };
            Label lbl3 = new Label
            {
                Style = Temel_sty,
                Text = "YILLIK SEFER SAYISI RAPORU"
            };
            Label lbl4 = new Label
            {
                Style = Temel_sty,
                Text = "YILLIK DENETİM SAYISI RAPORU"
            };
            Label lbl5 = new Label
            {
                Style = Temel_sty,
                Text = "FİRMA GELİR RAPORU"
            };
            Label lbl6 = new Label
            {
                Style = Temel_sty,
                Text = "YILLIK GELİR RAPORU"
            };
            #endregion
            #region Clicks
            // Every click builds a new report page instead of reusing one and hands it, with this
            // page's Navigation, to YF.YonlendirmeYap. The other five handlers follow the same
            // pattern, each with its own page type.
            Btn1.Clicked += (object sender, EventArgs e) =>
            {
                YF.YonlendirmeYap(Navigation, new Admin_Rapor_Firma());
            };
            Btn2.Clicked += (object sender, EventArgs e) =>
            {
                YF.YonlendirmeYap(Navigation, new Admin_Rapor_Personel());
            };
            Btn3.Clicked += (object sender, EventArgs e) =>
            {
                YF.YonlendirmeYap(Navigation, new Admin_Rapor_YillikSeferSayisi());
            };
            Btn4.Clicked += (object sender, EventArgs e) =>
            {
                YF.YonlendirmeYap(Navigation, new Admin_Rapor_YillikDenetimSayisi());
            };
            Btn5.Clicked += (object sender, EventArgs e) =>
            {
                YF.YonlendirmeYap(Navigation, new Admin_Rapor_FirmaGelir());
            };
            Btn6.Clicked += (object sender, EventArgs e) =>
            {
                YF.YonlendirmeYap(Navigation, new Admin_Rapor_YillikGelir());
            };
            #endregion
            // Grid.Children.Add takes the column first and then the row, so (0, 0) is the top-left
            // button and (2, 0) is its neighbour across the gutter. Each caption goes in the row
            // just below its button, while column 1 and rows 2 and 5 stay empty as spacing.
            GRDana.Children.Add(Btn1, 0, 0);
            GRDana.Children.Add(lbl1, 0, 1);
            GRDana.Children.Add(Btn2, 2, 0);
            GRDana.Children.Add(lbl2, 2, 1);
            GRDana.Children.Add(Btn3, 0, 3);
            GRDana.Children.Add(lbl3, 0, 4);
            GRDana.Children.Add(Btn4, 2, 3);
            GRDana.Children.Add(lbl4, 2, 4);
            GRDana.Children.Add(Btn5, 0, 6);
            GRDana.Children.Add(lbl5, 0, 7);
            GRDana.Children.Add(Btn6, 2, 6);
            GRDana.Children.Add(lbl6, 2, 7);
            // The StackLayout fills the page, and the grid's CenterAndExpand options center the
            // grid inside that space.
            var anaLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                   GRDana,
                }
            };
            this.Content = new ScrollView { Orientation = ScrollOrientation.Vertical, Content = anaLayout };
        }
    }
}
