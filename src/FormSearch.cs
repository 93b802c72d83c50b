/*
 * Takes one query face, cropped either from a chosen image file or from a webcam snapshot, and
 * searches a folder of images for similar faces, showing the hits in a WPF result list hosted in
 * panelResult. Picking an image or taking a snapshot runs Program.yoloFace.Detect and sets
 * _bmpFace. CheckCondition then enables the search button and starts Search as soon as both a face
 * and a folder are present. Search hands the work to Program.searcher on a pool task, and results
 * come back through OnSearchResult, which uses BeginInvoke and the WPF dispatcher for its UI
 * updates. OnMainFormReady must register that callback before any search can report results.
 */
using AForge.Video;
using AForge.Video.DirectShow;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TGMTcs;
using TGMTcontrols;
using UI.UC;
using FacialSDK;

namespace UI
{
    public partial class FormSearch : Form
    {
        /// <summary>
        /// Backing field for GetInstance: created on first request and reused afterwards.
        /// </summary>
        private static FormSearch m_instance;
        public static List<YoloFace> _yoloFaces = new List<YoloFace>();
        public static List<bool> m_finderAvailables = new List<bool>();
        public static ConcurrentDictionary<int, object> m_locks = new ConcurrentDictionary<int, object>();
        /// <summary>
        /// Built in the constructor and hosted in panelResult. Every result row is added here on
        /// the WPF dispatcher.
        /// </summary>
        private WpfResultList _wpfResultList;
        /// <summary>
        /// Filled once by LoadWebcam. Only its count is consulted; PlayWebcam reopens the device by
        /// Program.webcamIdx.
        /// </summary>
        private List<string> _webcams = new List<string>();
        /// <summary>
        /// Created on the first PlayWebcam and reused by later calls. StopAllCamera stops it.
        /// </summary>
        private VideoCaptureDevice _webcam;
        /// <summary>
        /// Latest full-size frame, replaced on the UI thread by OnCameraFrame, which disposes the
        /// previous one. TakePicture works from it.
        /// </summary>
        private Bitmap _bmp;
        /// <summary>
        /// True from PlayWebcam's Start until StopAllCamera. picCamera_Click uses it to choose
        /// between starting and snapping, and OnCameraFrame drops frames while it is false.
        /// </summary>
        private bool _isWebcamPlaying = false;
        private Color DEFAULT_COLOR = Color.FromArgb(21, 66, 139);
        /// <summary>
        /// The query face. Null means there is no query yet, and CheckCondition then keeps the
        /// search button disabled.
        /// </summary>
        private Bitmap _bmpFace;
        private List<string> _selectImagePaths = new List<string>();
        /// <summary>
        /// Number of files reported in the current search. It is incremented under _countLock and
        /// reset by Search.
        /// </summary>
        private int _count = 0;
        /// <summary>
        /// Image count found by txt_folder_TextChanged, used as the denominator of lbl_count.
        /// </summary>
        private int _totalImage;
        private object _countLock = new object();
        /// <summary>
        /// When true, results at or below Program.percent are still shown. Persisted under
        /// "showNotSame".
        /// </summary>
        private bool _showNotSame = false;
        /// <summary>
        /// Set only at the end of Load, so the CheckedChanged fired by restoring the saved switch
        /// value there is ignored.
        /// </summary>
        private bool _inited = false;
        /// <summary>
        /// Restarted by Search and read when the finishing result arrives, giving the elapsed
        /// seconds.
        /// </summary>
        private Stopwatch _stopWatch = new Stopwatch();

        public FormSearch()
        {
            InitializeComponent();

            _wpfResultList = new WpfResultList();
            panelResult.Child = _wpfResultList;
        }

        /// <summary>
        /// Lazily creates the single form. The null check has no lock, so callers stay on the UI
        /// thread.
        /// </summary>
        public static FormSearch GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new FormSearch();
            }

            return m_instance;
        }

        private void FormSearch_Load(object sender, EventArgs e)
        {
            // Assigning Text fires txt_folder_TextChanged, which counts the images. No search
            // starts here, because _bmpFace is still null when CheckCondition runs.
            txt_folder.Text = Program.searchDir;
            // The current field value (false) is passed as the default, used when the key is
            // missing.
            _showNotSame = TGMTini.GetInstance().ReadBool("showNotSame", _showNotSame);
            chk_showNotSame.Checked = _showNotSame;
            LoadWebcam();
            _inited = true;
        }

        private void FormSearch_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void FormSearch_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops capture so no further frames are posted to the closed form.
            StopAllCamera();
        }

        public void OnMainFormReady()
        {
            // Until this runs, the searcher has no way to report results to this form.
            Searcher.SetCallbackOnFaceAppear(OnSearchResult);
        }

        #region event

        /// <summary>
        /// With zero faces the whole image is shown and _bmpFace is left as it was. With several
        /// faces FormSelect picks one, and with exactly one the box is used directly; both cases
        /// crop an expanded box and start a search.
        /// </summary>
        private void picInput_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Image Files|*.jpg;*.jpeg;*.png;*.bmp";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                Program.imagePath = ofd.FileName;
            }
            else
            {
                // A cancelled dialog leaves Program.imagePath unchanged and never starts the
                // progress bar.
                return;
            }

            FormMain.GetInstance().StartProgressbar();

            // Loaded without keeping the file locked, then rotated by CorrectOrientation. The null
            // check below covers a failed load.
            Bitmap bmp = TGMTimage.LoadBitmapWithoutLock(Program.imagePath);
            bmp = TGMTimage.CorrectOrientation(bmp);
            if (bmp != null)
            {
                FormMain.GetInstance().PrintMessage("");

                try
                {
                    // Detection runs on a clone, so bmp stays intact for display and cropping.
                    FaceDetection fd = Program.yoloFace.Detect((Bitmap)bmp.Clone());
                    FormMain.GetInstance().StopProgressbar();

                    if (fd.boxes.Count == 0)
                    {
                        lbl_NumFace1.Text = "No face";
                        lbl_NumFace1.ForeColor = Color.Red;
                        picImage.Image = bmp;
                    }
                    else if (fd.boxes.Count > 1)
                    {
                        lbl_NumFace1.Text = fd.boxes.Count.ToString() + " face";
                        lbl_NumFace1.ForeColor = Color.Red;
                        // The dialog stores the chosen index in Program.selectFaceIdx, which picks
                        // the box below.
                        if (FormSelect.GetInstance().ShowDialog(bmp, fd.boxes) == DialogResult.OK)
                        {
                            Rectangle rect = fd.boxes[Program.selectFaceIdx].rect;
                            // The box is grown by Program.EXPAND_RATIO relative to the image size
                            // before cropping, so the query includes some surroundings.
                            rect = TGMTtransform.Expand(bmp.Size, rect, Program.EXPAND_RATIO);
                            _bmpFace = TGMTimage.CropBitmap((Bitmap)bmp.Clone(), rect);
                            picImage.Image = _bmpFace;
                            picImage.Refresh();
                            // CheckCondition runs before the label updates and immediately starts
                            // a search if a folder is set.
                            CheckCondition();
                            lbl_NumFace1.Text = "1 face";
                            lbl_NumFace1.ForeColor = DEFAULT_COLOR;
                        }
                        else
                        {
                            // Choice rejected: the boxes are drawn in red directly on bmp and no
                            // new query face is set.
                            Util.DrawBoxes(bmp, fd.boxes, Color.Red);
                            picImage.Image = bmp;
                            picImage.Refresh();
                        }
                    }
                    else //1 face
                    {
                        lbl_NumFace1.Text = fd.boxes.Count.ToString() + " face";
                        lbl_NumFace1.ForeColor = DEFAULT_COLOR;
                        Rectangle rect = TGMTtransform.Expand(bmp.Size, fd.boxes[0].rect, Program.EXPAND_RATIO);
                        this._bmpFace = TGMTimage.CropBitmap((Bitmap)bmp.Clone(), rect);
                        picImage.Image = _bmpFace;
                        CheckCondition();
                    }
                }
                catch (Exception ex)
                {
                    FormMain.GetInstance().PrintError("Có lỗi: " + ex.Message);
                    // A detection failure clears the chosen path and reports the message. The
                    // progress bar is stopped below.
                    Program.imagePath = string.Empty;
                }
            }

            FormMain.GetInstance().StopProgressbar();
        }

        /// <summary>
        /// The first click starts streaming and the next click takes the snapshot.
        /// </summary>
        private void picCamera_Click(object sender, EventArgs e)
        {
            if (_isWebcamPlaying)
            {
                TakePicture();
            }
            else
            {
                PlayWebcam();
            }
        }

        private void btn_search_Click(object sender, EventArgs e)
        {
            // The button caption is the state: "Search" means idle and "Stop" means running.
            if (btn_search.Text == "Search")
            {
                btn_search.Text = "Stop";
                Search();
            }
            else
            {
                Program.searcher.Stop();
                btn_search.Text = "Search";
                circle1.Visible = false;
            }
        }

        private void chk_showNotSame_CheckedChanged(object sender, EventArgs e)
        {
            // Ignores the change made while Load restores the saved value.
            if (!_inited)
            {
                return;
            }

            _showNotSame = chk_showNotSame.Checked;
            TGMTini.GetInstance().SaveValue("showNotSame", _showNotSame);
            // Re-applies visibility to the rows already listed, using the new flag and the current
            // threshold.
            _wpfResultList.FilterItems(_showNotSame, Program.percent);
        }

        #endregion event

        private void TakePicture()
        {
            // Cleared first, so a snapshot with no face or a rejected choice leaves no query face
            // behind.
            _bmpFace = null;
            if (_bmp == null)
            {
                return;
            }

            // Stopping first clears _isWebcamPlaying, so a frame already posted by OnCameraFrame
            // cannot replace _bmp while it is processed.
            StopAllCamera();

            FaceDetection fd = Program.yoloFace.Detect((Bitmap)_bmp.Clone());
            // A separate copy for the dialog, the red boxes and the saved JPEG, so _bmp itself
            // stays unmarked except in the one-face branch.
            Bitmap bmpOut = (Bitmap)_bmp.Clone();
            FormMain.GetInstance().StopProgressbar();

            if (fd.boxes.Count == 0)
            {
                lbl_NumFace2.Text = "No face";
                lbl_NumFace2.ForeColor = Color.Red;
                // The camera is already stopped, so the next click on picWebcam restarts
                // streaming.
                return;
            }
            else if (fd.boxes.Count > 1)
            {
                lbl_NumFace2.Text = fd.boxes.Count.ToString() + " face";
                lbl_NumFace2.ForeColor = Color.Red;
                if (FormSelect.GetInstance().ShowDialog(bmpOut, fd.boxes) == DialogResult.OK)
                {
                    Rectangle rect = fd.boxes[Program.selectFaceIdx].rect;
                    rect = TGMTtransform.Expand(bmpOut.Size, rect, Program.EXPAND_RATIO);
                    _bmpFace = TGMTimage.CropBitmap((Bitmap)bmpOut.Clone(), rect);
                    picWebcam.Image = _bmpFace;
                    picWebcam.Refresh();
                    CheckCondition();
                    lbl_NumFace2.Text = "1 face";
                    lbl_NumFace2.ForeColor = DEFAULT_COLOR;
                    return;
                }
                else
                {
                    Util.DrawBoxes(bmpOut, fd.boxes, Color.Red);
                    picWebcam.Image = bmpOut;
                    picWebcam.Refresh();
                    return;
                }
            }
            else
            {
                // The name has millisecond resolution on a 24-hour clock, so snapshots don't
                // overwrite each other in the input folder.
                string outPath = TGMTutil.GetStartupPath() + @"\input\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff") + ".jpg";
                // The saved snapshot is clean because boxes are drawn only on _bmp below; bmpOut
                // is not used after being disposed.
                bmpOut.Save(outPath, ImageFormat.Jpeg);
                bmpOut.Dispose();
                lbl_NumFace2.Text = fd.boxes.Count.ToString() + " face";
                lbl_NumFace2.ForeColor = DEFAULT_COLOR;
                // In this branch the crop uses the raw detector box, with no EXPAND_RATIO applied.
                // It is taken before the boxes are drawn, so the query face is clean.
                _bmpFace = TGMTimage.CropBitmap((Bitmap)_bmp.Clone(), fd.boxes[0].rect);
                // The green box is drawn on _bmp itself, which is then displayed. The crop above
                // was taken first, so the query has no box in it.
                Util.DrawBoxes(_bmp, fd.boxes, Color.Green);
                picWebcam.Image = _bmp;
                CheckCondition();
            }
        }

        private void LoadWebcam()
        {
            // Enumerates the DirectShow video input devices.
            FilterInfoCollection webcamList = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            if (webcamList.Count == 0)
            {
                // With no devices _webcams stays empty, and PlayWebcam then returns without
                // starting anything.
                FormMain.GetInstance().PrintError("Can not find camera");
                return;
            }

            for (int i = 0; i < webcamList.Count; i++)
            {
                _webcams.Add(webcamList[i].Name);
            }
        }

        private void PlayWebcam()
        {
            // Cleared first, so an early return leaves the form in the camera-off state.
            _isWebcamPlaying = false;
            if (_webcams.Count == 0 || Program.webcamIdx == -1)
            {
                return;
            }

            // The device is bound to Program.webcamIdx when it is created; later calls stop and
            // restart that same device.
            if (_webcam != null)
            {
                _webcam.Stop();
            }
            else
            {
                FilterInfoCollection webcamList = new FilterInfoCollection(FilterCategory.VideoInputDevice);
                _webcam = new VideoCaptureDevice(webcamList[Program.webcamIdx].MonikerString);
            }

            // Removing the handler before adding it keeps exactly one subscription across repeated
            // PlayWebcam calls.
            _webcam.NewFrame -= OnCameraFrame;
            _webcam.NewFrame += OnCameraFrame;
            _webcam.Start();
            _isWebcamPlaying = true;
        }

        /// <summary>
        /// Frames arrive on the capture thread and are handed to the UI thread, where the previous
        /// frame is disposed before being replaced.
        /// </summary>
        private void OnCameraFrame(object sender, NewFrameEventArgs eventArgs)
        {
            if (eventArgs.Frame == null)
            {
                return;
            }

            // Both copies are taken before the handler returns, because the lambda runs later on
            // the UI thread. frame becomes _bmp, and display is handed to the PictureBox, so
            // disposing the old _bmp never disposes the image on screen.
            Bitmap frame = (Bitmap)eventArgs.Frame.Clone();
            Bitmap display = (Bitmap)eventArgs.Frame.Clone();
            // BeginInvoke, so the capture thread never waits for the UI thread, which may itself
            // be waiting in StopAllCamera for the capture thread to end.
            this.BeginInvoke(new Action(() =>
            {
                // A frame handed over just before the camera stopped would cover the snapshot.
                if (!_isWebcamPlaying)
                {
                    return;
                }

                if (_bmp != null)
                {
                    _bmp.Dispose();
                }

                _bmp = frame;
                picWebcam.Image = display;
            }));
        }

        public void StopAllCamera()
        {
            if (_webcam != null)
            {
                _webcam.Stop();
            }
            // The flag is cleared even when no device was ever created.
            _isWebcamPlaying = false;
        }

        /// <summary>
        /// Validates the folder, persists it and counts images by extension (lowercased, so "a.JPG"
        /// counts and "b.gif" does not). It then gives CheckCondition a chance to start a search.
        /// </summary>
        private void txt_folder_TextChanged(object sender, EventArgs e)
        {
            if (!Directory.Exists(txt_folder.Text))
            {
                lbl_count.Text = "Folder not exist";
                return;
            }

            // The normalised path is what Search uses; the count below enumerates the raw text.
            Program.searchDir = TGMTutil.CorrectPath(txt_folder.Text);
            TGMTini.GetInstance().SaveValue("searchDir", Program.searchDir);

            // The checkbox is read only here. Toggling it alone does not recount, because it has
            // no handler.
            SearchOption option = chk_searchChildDir.Checked ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            string[] files;
            try
            {
                files = Directory.EnumerateFiles(txt_folder.Text, "*.*", option)
                                            .Where(s => s.ToLower().EndsWith(".jpg") || s.ToLower().EndsWith(".png") || s.ToLower().EndsWith(".jpeg") || s.ToLower().EndsWith(".bmp") || s.ToLower().EndsWith(".webp")).ToArray();
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access denied anywhere in the walk aborts the count, and _totalImage keeps its
                // previous value.
                FormMain.GetInstance().PrintError("Có lỗi: " + ex.Message);
                return;
            }
            _totalImage = files.Length;
            lbl_count.Text = string.Format("0/{0}", _totalImage);

            CheckCondition();
        }

        /// <summary>
        /// Disables the button, then re-enables it and starts a search only when a query face
        /// exists and the folder text is non-empty. Every new face or folder change therefore
        /// restarts the search.
        /// </summary>
        private void CheckCondition()
        {
            btn_search.Enabled = false;
            if (_bmpFace == null)
            {
                return;
            }

            if (txt_folder.Text == "")
            {
                return;
            }
            btn_search.Enabled = true;
            Search();
        }

        private void btn_copy_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // With name and existence checks off, a folder can be picked by accepting the
            // placeholder name. Only its directory part is used.
            ofd.ValidateNames = false;
            ofd.CheckFileExists = false;
            ofd.CheckPathExists = true;
            ofd.FileName = "Select folder";
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            string outDir = Path.GetDirectoryName(ofd.FileName);
            for (int i = 0; i < _selectImagePaths.Count; i++)
            {
                string inPath = _selectImagePaths[i];
                string fileName = Path.GetFileName(inPath);
                string outPath = Path.Combine(outDir, fileName);

                try
                {
                    // Existing files are overwritten. Each failure is reported and the loop
                    // continues; the final message counts all selected paths, so 3 selected with 1
                    // failure still reports 3.
                    File.Copy(inPath, outPath, true);
                }
                catch (Exception ex)
                {
                    FormMain.GetInstance().PrintError("Lỗi khi copy " + fileName + ": " + ex.Message);
                }
            }
            FormMain.GetInstance().PrintSuccess(string.Format("Đã copy xong {0} file(s)", _selectImagePaths.Count));
        }

        private void btnCopyPath_Click(object sender, EventArgs e)
        {
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
        }

        private void btn_option_Click(object sender, EventArgs e)
        {
            FormOption.GetInstance().ShowDialog();
        }

        private void groupImage_CheckedChanged(object sender, EventArgs e)
        {
            OnInputChanged();
        }

        private void groupWebcam_CheckedChanged(object sender, EventArgs e)
        {
            OnInputChanged();
        }

        private void OnInputChanged()
        {
            // If both groups are checked, as the designer sets them, Image wins. If neither is
            // checked, the previous Program.input is saved again.
            if (groupImage.Checked)
            {
                Program.input = Inputs.Image;
                StopAllCamera();
            }
            else if (groupWebcam.Checked)
            {
                Program.input = Inputs.Webcam;
            }

            TGMTini.GetInstance().SaveValue("input", Program.input);
        }

        private void Search()
        {
            // Resets the counter, rows, selection and timer before the searcher starts, so the
            // previous run's results do not mix in.
            _count = 0;
            _wpfResultList.ClearItems();
            circle1.Visible = true;
            _selectImagePaths.Clear();

            btn_search.Text = "Stop";
            _stopWatch.Restart();
            // The searcher runs on a pool task, so the UI stays responsive. The directory, face
            // and subfolder flag are read when the task runs.
            Task.Run(() =>
            {
                Program.searcher.Search(Program.searchDir, _bmpFace, chk_searchChildDir.Checked);
            });
        }

        /// <summary>
        /// Every call is counted, including the finishing one. The label's _count is read when the
        /// posted update runs, so it may already be higher.
        /// </summary>
        private void OnSearchResult(string imagePath, List<Facial> facials, bool isFinish)
        {
            lock (_countLock)
            {
                _count++;
            }

            this.BeginInvoke(new Action(() =>
            {
                lbl_count.Text = string.Format("{0}/{1}", _count, _totalImage);
            }));

            if (isFinish)
            {
                this.BeginInvoke(new Action(() =>
                {
                    circle1.Visible = false;
                    _wpfResultList.ScrollToBottom();
                    btn_search.Text = "Search";
                    FormMain.GetInstance().PrintMessage(string.Format("Đã tìm xong {0} file(s) trong {1:F2} giây", _count, _stopWatch.Elapsed.TotalSeconds));
                }));

                // License expiry arrives as this imagePath on the finishing call and shows a
                // message box on top of the normal finish handling.
                if (imagePath == "License expired")
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        circle1.Visible = false;
                        MessageBox.Show("Vui lòng mua license để tiếp tục sử dụng phần mềm\nLiên hệ: 0900.000.000", "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }));
                }

                return;
            }

            // Files with no facial result are counted but add no row.
            if (facials == null || facials.Count == 0)
            {
                return;
            }

            // The face is cropped from the full-size frame before the frame is shrunk to a
            // 200-pixel-wide thumbnail, so facial.rect still matches its coordinates.
            Bitmap frame = TGMTimage.LoadBitmapWithoutLock(imagePath);
            TGMTimage.CorrectOrientation(frame);
            // Of the faces in the file, only the one Util.GetMostSimilar returns is shown.
            Facial facial = Util.GetMostSimilar(facials);
            Bitmap bmpFace = TGMTimage.CropBitmap((Bitmap)frame.Clone(), facial.rect);
            frame = TGMTimage.ResizeBitmapByWidth(frame, 200);
            // InvokeAsync queues the row on the WPF dispatcher, so the searcher's thread is not
            // blocked while the row is built.
            _wpfResultList.Dispatcher.InvokeAsync(delegate
            {
                UCresultWPF ucResult = new UCresultWPF();
                ucResult.UpdateDetails(_count, frame, bmpFace, facial.percent, imagePath);

                // Strictly greater: with a threshold of 70, a match of 70 is collapsed and 70.1 is
                // shown. Collapsed rows are still added, so they remain in the list.
                if (_showNotSame || facial.percent > Program.percent)
                {
                    ucResult.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    ucResult.Visibility = System.Windows.Visibility.Collapsed;
                }

                _wpfResultList.AddItemSmooth(ucResult);
            }, System.Windows.Threading.DispatcherPriority.Normal);
        }

        #region select image

        /// <summary>
        /// The Contains check keeps paths unique. The copy button is enabled whenever at least one
        /// path is selected.
        /// </summary>
        public void OnItemSelected(string imagePath)
        {
            if (!_selectImagePaths.Contains(imagePath))
            {
                _selectImagePaths.Add(imagePath);
            }

            btn_copy.Enabled = _selectImagePaths.Count > 0;
        }

        public void OnItemDeselected(string imagePath)
        {
            // Removing a path that was never selected changes nothing, but the button state is
            // still recomputed.
            if (_selectImagePaths.Contains(imagePath))
            {
                _selectImagePaths.Remove(imagePath);
            }

            btn_copy.Enabled = _selectImagePaths.Count > 0;
        }

        #endregion select image
    }
}
