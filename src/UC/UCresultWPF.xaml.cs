/*
 * Shows one search result as a card: the sequence number, the frame and face images, the
 * similarity percent and the file name. UpdateDetails fills the card and remembers the frame path,
 * which the double-click handler uses to open the file. The checkbox handler uses the same path to
 * report selection to FormSearch. SetHighlight colours the card's inner grid. All UI changes go
 * through the control's Dispatcher, so callers may be on any thread.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UI.UC
{
    /// <summary>
    /// Interaction logic for UCresultWPF.xaml
    /// </summary>
    public partial class UCresultWPF : UserControl
    {
        public System.Drawing.Bitmap _bmpFrame;
        public int _percent = 0;
        public string _framePath = "";
        private Grid innerGrid;
        public UCresultWPF()
        {
            InitializeComponent();

            // 查找内部元素
            if (Content is Border border)
            {
                // Stays null if the root content is not a Border whose child is a Grid;
                // SetHighlight then does nothing.
                innerGrid = border.Child as Grid;
            }
            imgFrame.MouseLeftButtonDown += ImgFrame_MouseLeftButtonDown;
            imgFace.MouseLeftButtonDown += ImgFrame_MouseLeftButtonDown;

        }
        public void UpdateDetails(int count, System.Drawing.Bitmap bmpFrame, System.Drawing.Bitmap bmpFace, int percent, string imagePath)
        {
            // Invoke is synchronous, so the caller waits until the card has been updated on the UI
            // thread.
            this.Dispatcher.Invoke(() =>
            {
                lbl_no.Text = count.ToString();
                imgFrame.Source = BitmapToImageSource(bmpFrame);
                imgFace.Source = BitmapToImageSource(bmpFace);
                _percent = percent;
                lbl_percent.Text = $"{percent}%";
                // The comparison is strict: with the global threshold at 70, a 70% match is not
                // turned green but 71% is.
                if (percent > UI.Program.percent)
                {
                    lbl_percent.Foreground = new SolidColorBrush(Colors.Green);
                }
                lbl_fileName.Text = Path.GetFileName(imagePath);
            });
            _framePath = imagePath;

        }



        /// <summary>
        /// Re-encodes the GDI+ bitmap as PNG so WPF can decode it. OnLoad reads the whole stream
        /// before the using block disposes it. Freeze lets the image be used from other threads. A
        /// null bitmap gives a null Source, which leaves the image empty.
        /// </summary>
        private BitmapImage BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            if (bitmap == null) return null;

            using (var memory = new MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                memory.Position = 0;
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
                return bitmapImage;
            }
        }

        private void ImgFrame_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // A missing or empty path is ignored instead of being passed to Process.Start.
                if (!System.IO.File.Exists(_framePath)) { return; }
                System.Diagnostics.Process.Start(_framePath);
            }
        }

        public void SetHighlight(bool highlight)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (innerGrid != null)
                {
                    // Yellow marks the card; otherwise the light blue (232, 240, 250) background
                    // is restored.
                    innerGrid.Background = highlight ?
                        new SolidColorBrush(Colors.Yellow) :
                        new SolidColorBrush(Color.FromRgb(232, 240, 250));
                }
            });
        }

        private void chk_select_Checked(object sender, RoutedEventArgs e)
        {
            // A false or null IsChecked takes the deselect branch.
            if (chk_select.IsChecked == true)
            {
                UI.FormSearch.GetInstance().OnItemSelected(_framePath);
            }
            else
            {
                UI.FormSearch.GetInstance().OnItemDeselected(_framePath);
            }
        }
    }
}
