/*
 * Maps between mechanism coordinates and pixels in a PictureBox, with screen y flipped so that Y
 * points up; XTo and YTo invert ToX and ToY. CalcField sets the scale and offsets these
 * conversions use.
 */
using System.Windows.Forms;

namespace Lincam
{
    public class ClassTransImage
    {
        private PictureBox Pbx;
        public int Margin;
        public float FieldDX, FieldDY, FieldScale;

        public ClassTransImage(PictureBox WorkPbx)
        {
            Pbx = WorkPbx;
        }

        public float ToX(double X)
        {
            return FieldDX + (float)X * FieldScale;
        }

        public float ToY(double Y)
        {
            return FieldDY - (float)Y * FieldScale;
        }

        public double XTo(float X)
        {
            return (X - FieldDX) / FieldScale;
        }

        public double YTo(float Y)
        {
            return (FieldDY - Y) / FieldScale;
        }

        /// <summary>
        /// Fits the bounding box inside the area left after Margin, using one scale for both axes
        /// and centring the shorter side. Example: a 420×320 box with Margin 10 and X 0..4, Y 0..2
        /// gives scale 100, FieldDX 10 and FieldDY 260.
        /// </summary>
        public void CalcField(double MaxX, double MaxY, double MinX, double MinY)
        {
            float Width, Height;
            Width = Pbx.Width - Margin * 2;
            Height = Pbx.Height - Margin * 2;
            if ((MaxX - MinX) / (MaxY - MinY) > Width / Height)
            {
                FieldScale = Width / (float)(MaxX - MinX);
                FieldDX = Margin - (float)MinX * FieldScale;
                FieldDY = Pbx.Height / 2 + (float)(MaxY + MinY) / 2 * FieldScale;
            }
            else
            {
                FieldScale = Height / (float)(MaxY - MinY);
                FieldDX = Pbx.Width / 2 - (float)(MaxX + MinX) / 2 * FieldScale;
                FieldDY = Margin + (float)MaxY * FieldScale;
            }
        }
    }
}
