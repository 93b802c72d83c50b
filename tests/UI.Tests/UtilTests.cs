/*
 * Checks Util helpers on fixed inputs: line thickness from width, .bin paths, picking the best
 * match, and box outlines.
 */
using FacialSDK;
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace UI.Tests
{
    public class UtilTests
    {
        [Fact]
        public void CalcThicknessRoundsWidthOverHundred()
        {
            // Width over 100 rounded to nearest: 6.4 gives 6, 19.6 gives 20, 0.49 gives 0.
            Assert.Equal(6, Util.CalcThickness(640));
            Assert.Equal(20, Util.CalcThickness(1960));
            Assert.Equal(0, Util.CalcThickness(49));
        }

        [Fact]
        public void ConvertToLandmarkPathReplacesTheExtension()
        {
            Assert.Equal("photos/a.bin", Util.ConvertToLandmarkPath("photos/a.jpg"));
            // Only the last extension is replaced.
            Assert.Equal("a.jpg.bin", Util.ConvertToLandmarkPath("a.jpg.jpg"));
        }

        [Fact]
        public void GetMostSimilarTakesTheHighestAndTheEarliestOfATie()
        {
            Assert.Null(Util.GetMostSimilar(null));
            Assert.Null(Util.GetMostSimilar(new List<Facial>()));
            Facial first = new Facial { percent = 90 };
            List<Facial> results = new List<Facial> { new Facial { percent = 40 }, first, new Facial { percent = 90 } };
            // Assert.Same picks the first of the two 90s, not the equal later one.
            Assert.Same(first, Util.GetMostSimilar(results));
        }

        [Fact]
        public void DrawBoxesDrawsOnTheBoxEdgeOnly()
        {
            Bitmap bmp = new Bitmap(200, 100);
            Util.DrawBoxes(bmp, new List<Box> { new Box { rect = new Rectangle(10, 10, 50, 40) } }, Color.Red);

            // (10,30) lies on the left edge and (35,50) on the bottom edge (10+40); the inside
            // point (35,30) stays transparent 0.
            Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(10, 30).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(35, 50).ToArgb());
            Assert.Equal(0, bmp.GetPixel(35, 30).ToArgb());
        }
    }
}
