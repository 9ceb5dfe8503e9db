/* Stand-in for iTextSharp 4's iTextSharp.text.Color, which iTextSharp.LGPLv2.Core names BaseColor. */
namespace iTextSharp.text
{
    public class Color : BaseColor
    {
        public static readonly Color WHITE = new Color(255, 255, 255);
        public static readonly Color BLACK = new Color(0, 0, 0);

        public Color(int red, int green, int blue) : base(red, green, blue)
        {
        }
    }
}
