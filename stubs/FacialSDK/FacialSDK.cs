// Stand-in for FacialSDK, the face SDK, which can't be had here.
// YoloFace: the real one runs a trained ONNX face model from model/, which no package ships. This one
// is a plain detector that needs no model file: it finds skin-coloured regions of the picture.
// Searcher: the SDK checks its licence before it searches. No licence can be had here, so this
// stand-in always refuses: the licence check stays in force, and nothing makes it search.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;

namespace FacialSDK
{
    public class Box
    {
        public Rectangle rect;
    }

    public class FaceDetection
    {
        public List<Box> boxes = new List<Box>();
    }

    public class Facial
    {
        public int percent;
        public Rectangle rect;
    }

    /// <summary>
    /// A finder is used by one thread at a time.
    /// </summary>
    public class YoloFace
    {
        private int m_inputWidth;
        private int m_inputHeight;

        public YoloFace(string weightPath, string classesPath, int inputWidth, int inputHeight)
        {
            m_inputWidth = inputWidth;
            m_inputHeight = inputHeight;
        }

        /// <summary>
        /// Boxes of the skin-coloured regions that are large and full enough to be a face, in the
        /// picture's own coordinates, ordered left to right.
        /// </summary>
        public FaceDetection Detect(Bitmap bmp)
        {
            float scale = Math.Min((float)m_inputWidth / bmp.Width, (float)m_inputHeight / bmp.Height);
            int width = Math.Max(1, (int)(bmp.Width * scale));
            int height = Math.Max(1, (int)(bmp.Height * scale));
            bool[] skin = new bool[width * height];

            using (Bitmap scaled = new Bitmap(bmp, width, height))
            {
                BitmapData data = scaled.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] pixels = new byte[data.Stride * height];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                scaled.UnlockBits(data);

                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        int i = y * data.Stride + x * 4;
                        int b = pixels[i], g = pixels[i + 1], r = pixels[i + 2];
                        int max = Math.Max(r, Math.Max(g, b));
                        int min = Math.Min(r, Math.Min(g, b));
                        skin[y * width + x] = r > 95 && g > 40 && b > 20 && max - min > 15 && r - g > 15 && r > b;
                    }
                }
            }

            FaceDetection result = new FaceDetection();
            float minSide = Math.Min(width, height) / 20f;
            bool[] seen = new bool[skin.Length];
            Stack<int> stack = new Stack<int>();

            for (int start = 0; start < skin.Length; start++)
            {
                if (!skin[start] || seen[start])
                {
                    continue;
                }

                // One 8-connected region: its bounding box and its pixel count.
                int left = width, top = height, right = -1, bottom = -1, count = 0;
                seen[start] = true;
                stack.Push(start);

                while (stack.Count > 0)
                {
                    int p = stack.Pop();
                    int px = p % width, py = p / width;
                    count++;
                    left = Math.Min(left, px);
                    right = Math.Max(right, px);
                    top = Math.Min(top, py);
                    bottom = Math.Max(bottom, py);

                    for (int ny = Math.Max(0, py - 1); ny <= Math.Min(height - 1, py + 1); ny++)
                    {
                        for (int nx = Math.Max(0, px - 1); nx <= Math.Min(width - 1, px + 1); nx++)
                        {
                            int n = ny * width + nx;

                            if (skin[n] && !seen[n])
                            {
                                seen[n] = true;
                                stack.Push(n);
                            }
                        }
                    }
                }

                int boxWidth = right - left + 1, boxHeight = bottom - top + 1;

                if (boxWidth >= minSide && boxHeight >= minSide && count >= 0.4 * boxWidth * boxHeight)
                {
                    result.boxes.Add(new Box { rect = Rectangle.Round(new RectangleF(left / scale, top / scale, boxWidth / scale, boxHeight / scale)) });
                }
            }

            result.boxes = result.boxes.OrderBy(box => box.rect.X).ToList();
            return result;
        }
    }

    public delegate void FaceAppearCallback(string imagePath, List<Facial> facials, bool isFinish);

    public class Searcher
    {
        private static FaceAppearCallback m_callback;

        public static void SetCallbackOnFaceAppear(FaceAppearCallback callback)
        {
            m_callback = callback;
        }

        /// <summary>
        /// The licence is checked first, and no licence can be had: the one finishing call says
        /// "License expired", and nothing is searched.
        /// </summary>
        public void Search(string folder, Bitmap face, bool searchChildDir)
        {
            if (m_callback != null)
            {
                m_callback("License expired", new List<Facial>(), true);
            }
        }

        public void Stop()
        {
        }
    }
}
