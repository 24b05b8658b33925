/*
 * Customises the Syncfusion data grid style: headers and alternating rows share one light
 * background colour, header text uses Renkler.Mavi, and other colours follow the base style.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    public class sfGridTema : DataGridStyle
    {
        public override Color GetHeaderBackgroundColor()
        {
            return Color.FromHex("#F1F3F6");
        }

        public override Color GetHeaderForegroundColor()
        {
            return Renkler.Mavi;
        }

        public override Color GetAlternatingRowBackgroundColor()
        {
            return Color.FromHex("#F1F3F6");
        }
    }
}
