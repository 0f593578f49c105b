/*
 * UserPaint makes WinForms call the OnPaint override below, which a ProgressBar does not receive
 * otherwise.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AnimeViewer
{
    //a ProgressBar painted as a flat bar of ForeColor on BackColor
    public class newProgressBar : ProgressBar
    {
        public newProgressBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            using (SolidBrush brush = new SolidBrush(ForeColor))
            {
                // The fill width is computed in whole pixels: with Minimum 0, Maximum 100, Value
                // 35 and Width 200, it is 200*35/100 = 70 pixels.
                e.Graphics.FillRectangle(brush, 0, 0, Width * (Value - Minimum) / (Maximum - Minimum), Height);
            }
        }
    }
}
