namespace Lincam
{
    /// <summary>
    /// The drawing area in model coordinates and the margin around it; Form1 hands it to every
    /// dialog that draws the mechanism.
    /// </summary>
    public class ClassAreaImage
    {
        public int Margin;
        public float MaxX, MaxY, MinX, MinY;
    }
}
