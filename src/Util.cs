/*
 * Drawing and result helpers. They draw detection boxes straight onto a bitmap with a pen width
 * scaled to the image, and pick the highest-percent match from a list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using FacialSDK;
using System.Drawing.Drawing2D;

namespace UI
{
    class Util
    {
        public static int CalcThickness(int imageWidth)
        {
            // The width is 1% of the image width, rounded half to even: 1920 gives 19, 150 gives
            // 2, and 50 gives 0.
            return (int)Math.Round(imageWidth / 100f);
        }

        public static string ConvertToLandmarkPath(string filePath)
        {
            // Only the last extension is swapped: "a.jpg.jpg" becomes "a.jpg.bin", and a path
            // with none gets ".bin" added.
            return Path.ChangeExtension(filePath, ".bin");
        }

        /// <summary>
        /// Draws onto the given bitmap in place, with no copy.
        /// </summary>
        public static void DrawBoxes(Bitmap bmp, List<Box> boxes, Color color)
        {
            using (var g = Graphics.FromImage(bmp))
            {
                var thickness = CalcThickness(bmp.Width);
                using (var pen = new Pen(color, thickness))
                {
                    foreach (var box in boxes)
                    {
                        g.DrawRectangle(pen, box.rect);
                    }
                }

            }
        }

        public static Facial GetMostSimilar(List<Facial> results)
        {
            if (results == null || results.Count == 0)
            {
                return null;
            }
            // OrderByDescending is stable, so on a tie the earlier entry is returned. A null or
            // empty list gives null.
            return results.OrderByDescending(r => r.percent).FirstOrDefault();

        }
    }
}
