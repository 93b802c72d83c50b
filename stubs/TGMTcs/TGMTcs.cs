// Stand-in for TGMTcs, the maker's helper library, which no registry serves: small working
// replacements of the members that the program calls, and no others.
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace TGMTcs
{
    /// <summary>
    /// Values kept across runs under HKEY_CURRENT_USER\Software\appName (Mono keeps them in a file).
    /// </summary>
    public class TGMTregistry
    {
        private static TGMTregistry m_instance;
        private RegistryKey m_key;

        public static TGMTregistry GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new TGMTregistry();
            }

            return m_instance;
        }

        public void Init(string appName)
        {
            m_key = Registry.CurrentUser.CreateSubKey(@"Software\" + appName);
        }

        public bool ReadBool(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(m_key.GetValue(key) as string, out value) ? value : defaultValue;
        }

        public int ReadInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(m_key.GetValue(key) as string, out value) ? value : defaultValue;
        }

        public void SaveValue(string key, object value)
        {
            m_key.SetValue(key, value.ToString());
        }
    }

    /// <summary>
    /// key=value lines of one [section] of an ini file beside the program. SaveValue writes the
    /// file at once; the other sections are kept as they are.
    /// </summary>
    public class TGMTini
    {
        private static TGMTini m_instance;
        private string m_path;
        private string m_section;
        private List<string> m_lines = new List<string>();

        public static TGMTini GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new TGMTini();
            }

            return m_instance;
        }

        public void LoadConfig(string fileName, string section)
        {
            m_path = Path.Combine(TGMTutil.GetStartupPath(), fileName);
            m_section = section;
            m_lines = File.Exists(m_path) ? new List<string>(File.ReadAllLines(m_path)) : new List<string>();
        }

        public string ReadString(string key, string defaultValue)
        {
            int index = FindKey(key);
            return index == -1 ? defaultValue : m_lines[index].Substring(m_lines[index].IndexOf('=') + 1);
        }

        public bool ReadBool(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(ReadString(key, null), out value) ? value : defaultValue;
        }

        public void SaveValue(string key, object value)
        {
            string line = key + "=" + value;
            int index = FindKey(key);

            if (index != -1)
            {
                m_lines[index] = line;
            }
            else
            {
                int header = m_lines.FindIndex(l => l.Trim() == "[" + m_section + "]");

                if (header == -1)
                {
                    m_lines.Add("[" + m_section + "]");
                    header = m_lines.Count - 1;
                }

                m_lines.Insert(header + 1, line);
            }

            File.WriteAllLines(m_path, m_lines);
        }

        /// <summary>
        /// The line of key in this section, or -1.
        /// </summary>
        private int FindKey(string key)
        {
            bool inSection = false;

            for (int c = 0; c < m_lines.Count; c++)
            {
                string line = m_lines[c].Trim();

                if (line.StartsWith("["))
                {
                    inSection = line == "[" + m_section + "]";
                }
                else if (inSection && line.Contains("=") && line.Substring(0, line.IndexOf('=')).Trim() == key)
                {
                    return c;
                }
            }

            return -1;
        }
    }

    public class TGMTimage
    {
        /// <summary>
        /// The file is read into memory, so it stays free; null when it isn't a readable picture.
        /// </summary>
        public static Bitmap LoadBitmapWithoutLock(string path)
        {
            try
            {
                return (Bitmap)Image.FromStream(new MemoryStream(File.ReadAllBytes(path)), true, true);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Turns the bitmap itself upright by its EXIF orientation (tag 0x0112) and drops the tag.
        /// </summary>
        public static Bitmap CorrectOrientation(Bitmap bmp)
        {
            const int ORIENTATION = 0x0112;

            if (bmp == null || Array.IndexOf(bmp.PropertyIdList, ORIENTATION) == -1)
            {
                return bmp;
            }

            RotateFlipType[] types = { RotateFlipType.RotateNoneFlipNone, RotateFlipType.RotateNoneFlipX,
                RotateFlipType.Rotate180FlipNone, RotateFlipType.Rotate180FlipX, RotateFlipType.Rotate90FlipX,
                RotateFlipType.Rotate90FlipNone, RotateFlipType.Rotate270FlipX, RotateFlipType.Rotate270FlipNone };
            int orientation = BitConverter.ToUInt16(bmp.GetPropertyItem(ORIENTATION).Value, 0);

            if (orientation >= 1 && orientation <= 8)
            {
                bmp.RotateFlip(types[orientation - 1]);
            }

            bmp.RemovePropertyItem(ORIENTATION);
            return bmp;
        }

        public static Bitmap CropBitmap(Bitmap bmp, Rectangle rect)
        {
            rect.Intersect(new Rectangle(Point.Empty, bmp.Size));
            return bmp.Clone(rect, bmp.PixelFormat);
        }

        public static Bitmap ResizeBitmapByWidth(Bitmap bmp, int width)
        {
            return new Bitmap(bmp, width, bmp.Height * width / bmp.Width);
        }
    }

    public class TGMTtransform
    {
        /// <summary>
        /// rect scaled about its centre by ratio, clipped to a picture of the size bound.
        /// </summary>
        public static Rectangle Expand(Size bound, Rectangle rect, float ratio)
        {
            float width = rect.Width * ratio;
            float height = rect.Height * ratio;
            float x = rect.X + rect.Width / 2f - width / 2;
            float y = rect.Y + rect.Height / 2f - height / 2;
            Rectangle result = Rectangle.Round(new RectangleF(x, y, width, height));
            result.Intersect(new Rectangle(Point.Empty, bound));
            return result;
        }
    }

    public class TGMTutil
    {
        /// <summary>
        /// The program's folder, with no trailing separator.
        /// </summary>
        public static string GetStartupPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        public static string CorrectPath(string path)
        {
            return path.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
        }
    }

    public class TGMTform
    {
        public static void SetDoubleBuffer(Control control)
        {
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, true, null);
        }
    }

    public class TGMTfile
    {
        /// <summary>
        /// True while the file can't be opened for exclusive reading.
        /// </summary>
        public static bool IsFileLocked(string path)
        {
            try
            {
                using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }
    }
}
