/*
 * Indexes the faces in every .jpg and .png picture in a chosen folder, then keeps watching that
 * folder for new pictures, with one list row per picture showing its face count. At load, a
 * background worker builds eight face finders and a matching list of free flags. When it finishes,
 * a scan fills the list and starts the index run, which hands each picture that has no .bin yet to
 * a free slot and then waits until every slot is free again. Slot index i ties together finder i,
 * flag i and worker i: GetAvailableFinder claims the slot under m_lockStatus, the worker writes
 * the .bin through CreateEmbedding, and OnCreateDone frees the slot. After the index run, if
 * btnDetect still reads "Stop", a FileSystemWatcher queues new pictures and timer1 hands at most
 * one of them to a free slot on each tick.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using TGMTcs;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using FacialSDK;
using System.Threading;
using System.Collections.Concurrent;
using System.ComponentModel;

namespace UI
{
    public class FormWatcher : Form
    {
        /// <summary>
        /// One face finder per slot, filled once by bg_init_DoWork; index i is used only by
        /// whichever thread currently holds slot i.
        /// </summary>
        public static List<YoloFace> m_finders = new List<YoloFace>();
        /// <summary>
        /// Parallel to m_finders: true means slot i is free. Reads and writes go through
        /// m_lockStatus, because claims and releases come from the UI thread, the index worker and
        /// the workers' completions.
        /// </summary>
        public static List<bool> m_finderAvailables = new List<bool>();
        private static FormWatcher m_instance;
        private FileSystemWatcher m_watcher;
        /// <summary>
        /// Paths from the last scan, in row order, so entry c and list row c hold the same file
        /// during an index run.
        /// </summary>
        private List<string> m_imagePaths = new List<string>();
        /// <summary>
        /// Queue of pictures reported by the watcher, filled by OnNewFile and drained from the
        /// front, one per timer1 tick.
        /// </summary>
        private List<string> m_filesNotProcessed = new List<string>();
        /// <summary>
        /// Shown as "processed/total" in lbl_result; both counts are reset together by Start and by
        /// btn_deleteBin_Click.
        /// </summary>
        private int m_numImageProcessed = 0;
        private int m_totalImages = 0;
        /// <summary>
        /// Number of .bin files written during the current index run; incremented with Interlocked
        /// because several workers write at once.
        /// </summary>
        private int m_numEmbeddingCreated = 0;
        public static ConcurrentDictionary<int, object> m_locks = new ConcurrentDictionary<int, object>();
        private bool m_formClosed = false;
        private bool m_isBusy;
        private bool m_inited = false;

        /// <summary>
        /// Guards m_finderAvailables so that checking a flag and claiming it happen as one step.
        /// </summary>
        private object m_lockStatus = new object();

        private IContainer components;
        private Label label2;
        private Button btnDetect;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem btnCopyPath;
        private ToolStripMenuItem btnCopyImage;
        private ToolStripMenuItem btnOpenImage;
        private ToolStripMenuItem btnDelete;
        private GroupBox grFolder;
        private CheckBox chk_childDir;
        private CheckBox chk_autoStart;
        private Label label4;
        private ErrorProvider errorProvider1;
        private ListView lstImage;
        private ColumnHeader image;
        private TGMTcontrols.BrowseDir txt_inputDir;
        private ColumnHeader status;
        private System.ComponentModel.BackgroundWorker workerLoadFile;
        private Label lbl_result;
        private Button btn_deleteBin;
        private NumericUpDown txt_numThreads;
        private Label label1;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.BackgroundWorker workerInit;
        private System.ComponentModel.BackgroundWorker workerCreateIndex;
        private ColumnHeader stt;
        private TGMTcontrols.DefaultButton btn_createEmbedding;
        private TGMTcontrols.ProcessingControl circle1;
        private BackgroundWorker worker1;
        private BackgroundWorker worker2;
        private BackgroundWorker worker3;
        private BackgroundWorker worker4;
        private BackgroundWorker worker5;
        private BackgroundWorker worker0;
        private BackgroundWorker worker6;
        private BackgroundWorker worker7;

        public FormWatcher()
        {
            InitializeComponent();
            // Turns off the WinForms cross-thread check, so controls touched from worker or
            // watcher threads raise no InvalidOperationException.
            CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// Returns the same form on every call, creating it on the first.
        /// </summary>
        public static FormWatcher GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new FormWatcher();
            }

            return m_instance;
        }

        private void FormWatcher_Load(object sender, EventArgs e)
        {
            txt_inputDir.Text = Program.searchDir;
            chk_autoStart.Checked = TGMTregistry.GetInstance().ReadBool("chk_autoStart", false);
            chk_childDir.Checked = TGMTregistry.GetInstance().ReadBool("chk_childDir", false);
            // Setting Value raises ValueChanged when the value differs from the designer's 1,
            // which writes it back to the registry and prints a message.
            txt_numThreads.Value = TGMTregistry.GetInstance().ReadInt("txt_numThreads", 6);
            TGMTform.SetDoubleBuffer(lstImage);

            FormMain.GetInstance().PrintMessage("Đang khởi tạo");
            // The finders are built off the UI thread; the scan starts only when this worker
            // completes.
            workerInit.RunWorkerAsync();
        }

        private void bg_init_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Eight slots, one for each of worker0 through worker7; RunWorker maps slot i to
            // worker i, so this count and those workers must match.
            for (int c = 0; c < 8; c++)
            {
                m_finders.Add(new YoloFace(Program.weightPath, Program.classesPath, Program.inputWidth, Program.inputHeight));
                m_finderAvailables.Add(true);
            }
        }

        private void bg_init_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            m_inited = true;
            btnDetect.Enabled = true;
            // Setting "Stop" here matters: workerCreateIndex_RunWorkerCompleted starts watching
            // only while the button reads "Stop".
            btnDetect.Text = "Stop";
            FormMain.GetInstance().PrintMessage("Đang xử lý file");
            // The first scan runs on the startup folder, Program.searchDir; later Start clicks
            // scan txt_inputDir.Text.
            workerLoadFile.RunWorkerAsync(Program.searchDir);
        }

        public void StopWatcher()
        {
            if (m_watcher != null)
            {
                m_watcher.Dispose();
            }
        }

        /// <summary>
        /// Runs on the watcher's thread and only queues the file; timer1_Tick does the work. The
        /// extension is lowercased, so "a.JPG" is queued, while ".jpeg" is skipped.
        /// </summary>
        private void OnNewFile(object source, FileSystemEventArgs e)
        {
            string ext = Path.GetExtension(e.FullPath).ToLower();

            if (ext != ".jpg" && ext != ".png")
            {
                return;
            }

            m_filesNotProcessed.Add(e.FullPath);
            m_totalImages++;
        }

        private void lstImage_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (lstImage.FocusedItem.Bounds.Contains(e.Location))
                {
                    contextMenuStrip1.Show(Cursor.Position);
                }
            }
        }

        private void lstImage_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter opens the selected row's file, as a double-click does.
            if (e.KeyCode == Keys.Enter)
            {
                // The double-click handler never reads its event args, so passing null is
                // harmless.
                lstImage_MouseDoubleClick(sender, null);
            }
        }

        private void txt_inputDir_TextChanged(object sender, EventArgs e)
        {
            // Detect stays disabled until the text names an existing folder; only then is the
            // folder saved under "folderInput".
            btnDetect.Enabled = false;

            if (!Directory.Exists(txt_inputDir.Text))
            {
                return;
            }

            TGMTregistry.GetInstance().SaveValue("folderInput", txt_inputDir.Text);
            btnDetect.Enabled = true;
        }

        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (lstImage.SelectedItems.Count == 0)
            {
                return;
            }

            // Subitem 0 is the row number, subitem 1 the path, and subitem 2 the face count or
            // "Exist".
            string filePath = lstImage.SelectedItems[0].SubItems[1].Text;

            if (!File.Exists(filePath))
            {
                FormMain.GetInstance().PrintMessage("File does not exist");
                return;
            }

            if (e.ClickedItem.Name == "btnCopyPath")
            {
                Clipboard.SetText(filePath);
                FormMain.GetInstance().PrintMessage("Copied path to clipboard");
            }
            else if (e.ClickedItem.Name == "btnCopyImage")
            {
                Clipboard.SetFileDropList(new System.Collections.Specialized.StringCollection { filePath });
                FormMain.GetInstance().PrintMessage("Copied image to clipboard");
            }
            else if (e.ClickedItem.Name == "btnOpenImage")
            {
                Process.Start(filePath);
            }
        }

        private void btnSelectFolderInput_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.ValidateNames = false;
            dialog.CheckFileExists = false;
            dialog.CheckPathExists = true;
            dialog.FileName = "Select folder contain label";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string path = Path.GetDirectoryName(dialog.FileName);
                txt_inputDir.Text = path;
            }
        }

        private void chk_autoStart_CheckedChanged(object sender, EventArgs e)
        {
            TGMTregistry.GetInstance().SaveValue("chk_autoStart", chk_autoStart.Checked);
        }

        private void chk_childDir_CheckedChanged(object sender, EventArgs e)
        {
            TGMTregistry.GetInstance().SaveValue("chk_childDir", chk_childDir.Checked);
        }

        private void btnDetect_Click(object sender, EventArgs e)
        {
            if (btnDetect.Text.Contains("Start"))
            {
                // A stopped run still writes its last pictures to their rows by index, so the
                // list is kept until that run and its workers have ended.
                if (workerLoadFile.IsBusy || workerCreateIndex.IsBusy || m_finderAvailables.Contains(false))
                {
                    return;
                }

                // Resetting the list and counters here is what lets row c line up with
                // m_imagePaths[c] in the new run.
                lstImage.Items.Clear();
                m_numImageProcessed = 0;
                m_totalImages = 0;
                lbl_result.Text = "0/0";
                m_filesNotProcessed.Clear();
                m_imagePaths.Clear();

                // The folder is scanned anew; the scan's completion starts the index run.
                workerLoadFile.RunWorkerAsync(txt_inputDir.Text);

                btnDetect.Text = "Stop";
            }
            else
            {
                // Stopping the timer first means no queued file is handed out while the workers
                // are being cancelled.
                timer1.Stop();

                if (workerLoadFile.IsBusy)
                {
                    workerLoadFile.CancelAsync();
                }

                if (workerCreateIndex.IsBusy)
                {
                    workerCreateIndex.CancelAsync();
                }

                // Disposes the watcher, so no more files are queued; files already in
                // m_filesNotProcessed stay queued until the next Start clears them.
                StopWatcher();
                FormMain.GetInstance().PrintMessage("Stopped");
                btnDetect.Text = "Start";
            }
        }

        private void workerLoadFile_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // A null argument leaves Result null, which the completion treats like an empty scan.
            if (e.Argument == null)
            {
                return;
            }

            string folder = (string)e.Argument;

            if (folder == "" || !Directory.Exists(folder))
            {
                e.Result = null;
                return;
            }

            var searchOption = TGMTregistry.GetInstance().ReadBool("chk_childDir", false)
                ? SearchOption.AllDirectories
                : SearchOption.TopDirectoryOnly;

            // Each path is lowercased before the suffix test, so "x.PNG" passes; the registry
            // setting, not the checkbox itself, decides whether subfolders are searched.
            var files = Directory.EnumerateFiles(folder, "*.*", searchOption)
               .Where(s => s.ToLower().EndsWith(".jpg") ||
               s.ToLower().EndsWith(".png")).ToArray();

            // Set before any row exists, so lbl_result shows the full total from the first update.
            m_totalImages = files.Length;

            e.Result = files;
            // A scan stopped by the user starts no index run.
            e.Cancel = workerLoadFile.CancellationPending;
        }

        private void workerLoadFile_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                FormMain.GetInstance().PrintError("Có lỗi: " + e.Error.Message);
                return;
            }

            // Cancelled is checked before Result is read, because reading Result on a cancelled
            // run throws InvalidOperationException.
            if (e.Cancelled || e.Result == null)
            {
                return;
            }

            // Appends to the list, which Start has emptied; on the first scan after load it is
            // already empty.
            m_imagePaths.AddRange((string[])e.Result);

            for (int c = 0; c < m_imagePaths.Count; c++)
            {
                if (m_formClosed)
                {
                    return;
                }

                string filePath = m_imagePaths[c];

                // Rows are numbered from 1, so path c is shown as row c+1 but stays at list index
                // c.
                ListViewItem item = new ListViewItem((c + 1).ToString());
                item.SubItems.Add(filePath);

                // This completion runs on the UI thread that started the scan, so Invoke runs the
                // update at once, in order.
                lstImage.Invoke(new Action(() =>
                {
                    lstImage.Items.Add(item);
                    lbl_result.Text = m_numImageProcessed + "/" + m_totalImages;
                }));
            }

            lbl_result.Text = m_numImageProcessed + "/" + m_totalImages;

            CreateIndex();
        }

        /// <summary>
        /// Claims the lowest-numbered free slot and marks it busy, or returns -1 when all are busy.
        /// For example, with flags [false, true, true, …] it returns 1 and flag 1 becomes false.
        /// </summary>
        private int GetAvailableFinder()
        {
            lock (m_lockStatus)
            {
                for (int c = 0; c < m_finderAvailables.Count; c++)
                {
                    if (m_finderAvailables[c])
                    {
                        m_finderAvailables[c] = false;
                        return c;
                    }
                }
            }

            return -1;
        }

        private void btn_deleteBin_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(txt_inputDir.Text))
            {
                return;
            }

            // Only *.bin files directly in the folder are deleted; subfolders are left alone.
            string[] files = Directory.GetFiles(txt_inputDir.Text, "*.bin");

            for (int c = 0; c < files.Length; c++)
            {
                File.Delete(files[c]);
            }

            lstImage.Items.Clear();
            m_numImageProcessed = 0;
            m_totalImages = 0;
            lbl_result.Text = "0/0";

            FormMain.GetInstance().PrintSuccess("Xóa thành công " + files.Length + " files");
        }

        private void txt_numThreads_ValueChanged(object sender, EventArgs e)
        {
            // The saved value is kept within 0 to 8 by the control's range.
            TGMTregistry.GetInstance().SaveValue("txt_numThreads", txt_numThreads.Value);
            FormMain.GetInstance().PrintSuccess("Save thread success");
        }

        private void lstImage_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lstImage.SelectedItems.Count == 0)
            {
                return;
            }

            string filePath = lstImage.SelectedItems[0].SubItems[1].Text;

            if (File.Exists(filePath))
            {
                Process.Start(filePath);
            }
        }

        /// <summary>
        /// Fires every 500 ms once watching starts and hands out at most one file per tick, so
        /// watched pictures start at no more than two per second.
        /// </summary>
        void timer1_Tick(object sender, EventArgs e)
        {
            if (m_formClosed)
            {
                return;
            }

            // Keeps the list from growing without limit while watching: past 500 rows it is
            // emptied, once no worker is still writing to a row by its index.
            if (lstImage.Items.Count > 500 && !m_finderAvailables.Contains(false))
            {
                lstImage.Items.Clear();
            }

            if (m_filesNotProcessed.Count == 0)
            {
                return;
            }

            // A file still being written is rotated to the back of the queue and retried on a
            // later tick, not dropped, and holds no slot.
            if (TGMTfile.IsFileLocked(m_filesNotProcessed[0]))
            {
                m_filesNotProcessed.Add(m_filesNotProcessed[0]);
                m_filesNotProcessed.RemoveAt(0);
                return;
            }

            // The claimed slot is freed by OnCreateDone once the worker has written the .bin.
            int availableFinder = GetAvailableFinder();

            if (availableFinder == -1)
            {
                return;
            }

            string filePath = m_filesNotProcessed[0];
            m_filesNotProcessed.RemoveAt(0);
            // The file leaves the queue only after a slot is secured, so a tick with no free slot
            // retries the same file later.
            FormMain.GetInstance().IncreaseProgressbar();

            // The row index is taken from the row just added, and the worker later writes its face
            // count to that row.
            ListViewItem item = new ListViewItem((lstImage.Items.Count + 1).ToString());
            item.SubItems.Add(filePath);
            lstImage.Items.Add(item);
            RunWorker(availableFinder, filePath, item.Index);
        }

        private void FormWatcher_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Read by the scan's row loop and by timer1_Tick, so they stop touching the list once
            // closing has begun.
            m_formClosed = true;
        }

        /// <summary>
        /// Does nothing if an index run is already going; circle1 shows while one runs.
        /// </summary>
        public void CreateIndex()
        {
            if (workerCreateIndex.IsBusy)
            {
                return;
            }

            circle1.Visible = true;
            workerCreateIndex.RunWorkerAsync();
        }

        private void workerCreateIndex_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Cleared during the run and set again only in the completion.
            Program.indexCreated = false;
            m_numEmbeddingCreated = 0;
            int availableFinder = -1;

            // Stop cancels the run: no new picture is handed out, and the drain below waits for
            // the ones already handed out.
            for (int c = 0; c < m_imagePaths.Count && !workerCreateIndex.CancellationPending; c++)
            {
                string filePath = "";
                // Control reads are marshalled to the UI thread; row c holds path c because the
                // rows were added in m_imagePaths order.
                this.Invoke(new Action(() =>
                {
                    filePath = lstImage.Items[c].SubItems[1].Text;
                }));

                // A picture that already has its .bin takes no slot, is marked "Exist" and still
                // counts as processed.
                if (File.Exists(Util.ConvertToLandmarkPath(filePath)))
                {
                    this.Invoke(new Action(() =>
                    {
                        lstImage.Items[c].SubItems.Add("Exist");
                        m_numImageProcessed++;
                        lbl_result.Text = m_numImageProcessed + "/" + m_totalImages;
                    }));
                    continue;
                }

                availableFinder = GetAvailableFinder();

                // Polls every 10 ms until some worker's completion frees a slot.
                while (availableFinder == -1)
                {
                    Thread.Sleep(10);
                    availableFinder = GetAvailableFinder();
                }

                // Passes the row index c so that the worker updates this picture's row.
                RunWorker(availableFinder, filePath, c);
            }

            bool isFinish = false;

            // Drain: counts the leading free slots and stops at the first busy one, so the loop
            // ends only when all are free. With 8 slots and slot 3 busy, the count is 3, not 8,
            // and it keeps waiting.
            while (!isFinish)
            {
                Thread.Sleep(10);
                int numRetired = 0;

                for (int c = 0; c < m_finderAvailables.Count; c++)
                {
                    if (!m_finderAvailables[c])
                    {
                        break;
                    }

                    numRetired++;
                }

                isFinish = numRetired == m_finderAvailables.Count;
            }

            // The number of .bin files that this run wrote.
            e.Result = m_numEmbeddingCreated;
        }

        /// <summary>
        /// Hands the file to the claimed slot's worker; the worker writes its .bin and OnCreateDone
        /// frees the slot.
        /// </summary>
        private void RunWorker(int availableFinder, string filePath, int listviewIndex)
        {
            // Slot i starts worker i. A slot is freed only in its worker's completion, so the
            // chosen worker is never still busy; an index outside 0–7 starts nothing.
            if (availableFinder == 0)
            {
                worker0.RunWorkerAsync(Tuple.Create(availableFinder, filePath, listviewIndex));
            }
            else if (availableFinder == 1)
            {
                worker1.RunWorkerAsync(Tuple.Create(availableFinder, filePath, listviewIndex));
            }
            else if (availableFinder == 2)
            {
                worker2.RunWorkerAsync(Tuple.Create(availableFinder, filePath, listviewIndex));
            }
            else if (availableFinder == 3)
            {
                worker3.RunWorkerAsync(Tuple.Create(availableFinder, filePath, listviewIndex));
            }
            else if (availableFinder == 4)
            {
                worker4.RunWorkerAsync(Tuple.Create(availableFinder, filePath, listviewIndex));
            }
            else if (availableFinder == 5)
            {
                worker5.RunWorkerAsync(Tuple.Create(availableFinder, filePath, listviewIndex));
            }
            else if (availableFinder == 6)
            {
                worker6.RunWorkerAsync(Tuple.Create(availableFinder, filePath, listviewIndex));
            }
            else if (availableFinder == 7)
            {
                worker7.RunWorkerAsync(Tuple.Create(availableFinder, filePath, listviewIndex));
            }
        }

        private void workerCreateIndex_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // This runs whether the run finished or was stopped, so the index is marked created in
            // both cases.
            circle1.Visible = false;
            Program.indexCreated = true;
            FormMain.GetInstance().PrintMessage("Index created with " + e.Result + " embeddings");

            // A run that was stopped midway doesn't go on to watch the folder.
            if (btnDetect.Text.Contains("Start"))
            {
                return;
            }

            // From now on, new pictures in the folder are queued by OnNewFile and indexed by timer1.
            m_watcher = new FileSystemWatcher(txt_inputDir.Text);
            // Subfolder watching follows the checkbox at the moment watching begins.
            m_watcher.IncludeSubdirectories = chk_childDir.Checked;
            m_watcher.Created += new FileSystemEventHandler(OnNewFile);
            m_watcher.EnableRaisingEvents = true;
            // The timer is what empties the queue that OnNewFile fills.
            timer1.Start();
        }

        /// <summary>
        /// Runs CreateEmbedding on the UI thread for the selected row; m_isBusy keeps repeated
        /// clicks from overlapping.
        /// </summary>
        private void btn_createEmbedding_Click(object sender, EventArgs e)
        {
            if (m_isBusy)
            {
                return;
            }

            if (lstImage.SelectedItems.Count == 0)
            {
                return;
            }

            string imgPath = lstImage.SelectedItems[0].SubItems[1].Text;

            if (!File.Exists(imgPath))
            {
                FormMain.GetInstance().PrintMessage("File does not exist");
                return;
            }

            m_isBusy = true;
            // A slot is claimed so that no background worker uses the same finder meanwhile; if
            // all slots are busy, the click does nothing.
            int availableFinder = GetAvailableFinder();

            if (availableFinder != -1)
            {
                CreateEmbedding(availableFinder, imgPath, lstImage.SelectedItems[0].Index);

                lock (m_lockStatus)
                {
                    // Freed here directly, because no worker completion runs for this path.
                    m_finderAvailables[availableFinder] = true;
                }
            }

            m_isBusy = false;
        }

        private void lstImage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstImage.SelectedItems.Count == 0)
            {
                btn_createEmbedding.Enabled = false;
                return;
            }

            btn_createEmbedding.Enabled = true;
        }

        /// <summary>
        /// Unpacks the (slot, path, row) tuple that RunWorker passes; any other argument is
        /// ignored.
        /// </summary>
        private void CreateEmbedding(object argument)
        {
            var arguments = argument as Tuple<int, string, int>;

            if (arguments != null)
            {
                int availableFinder = arguments.Item1;
                string filePath = arguments.Item2;
                int listviewIndex = arguments.Item3;
                CreateEmbedding(availableFinder, filePath, listviewIndex);
                return;
            }
        }

        /// <summary>
        /// Writes the picture's faces to its .bin: the count, then each box's X, Y, Width and
        /// Height. A file that isn't a readable picture gets no .bin; its row shows the error.
        /// </summary>
        private void CreateEmbedding(int availableFinder, string filePath, int listviewIndex)
        {
            string numFace = "Lỗi: không đọc được ảnh";
            // A null bitmap leaves numFace as the error text and writes no .bin and no count.
            Bitmap bmp = TGMTimage.LoadBitmapWithoutLock(filePath);

            if (bmp != null)
            {
                // The bitmap is disposed as soon as detection returns, before the file is written.
                FaceDetection fd = m_finders[availableFinder].Detect(bmp);
                bmp.Dispose();

                // File.Create overwrites any .bin already there, so running it again on the same
                // picture replaces its data.
                using (BinaryWriter writer = new BinaryWriter(File.Create(Util.ConvertToLandmarkPath(filePath))))
                {
                    writer.Write(fd.boxes.Count);

                    foreach (Box box in fd.boxes)
                    {
                        writer.Write(box.rect.X);
                        writer.Write(box.rect.Y);
                        writer.Write(box.rect.Width);
                        writer.Write(box.rect.Height);
                    }
                }

                // Counted only for pictures that loaded, so unreadable files do not appear in the
                // run's total.
                Interlocked.Increment(ref m_numEmbeddingCreated);
                numFace = fd.boxes.Count.ToString();
            }

            // Invoke blocks this worker until the UI thread has updated the row.
            this.Invoke(new Action(() =>
            {
                ListViewItem item = lstImage.Items[listviewIndex];

                // A row that already has a third column, from "Exist" or an earlier run, has it
                // replaced, not a fourth one added.
                if (item.SubItems.Count > 2)
                {
                    item.SubItems[2].Text = numFace;
                }
                else
                {
                    item.SubItems.Add(numFace);
                }
            }));
        }

        private void worker0_DoWork(object sender, DoWorkEventArgs e)
        {
            CreateEmbedding(e.Argument);
            // Returns the same tuple so the completion knows which slot to free.
            e.Result = e.Argument;
        }

        private void worker1_DoWork(object sender, DoWorkEventArgs e)
        {
            CreateEmbedding(e.Argument);
            e.Result = e.Argument;
        }

        private void worker2_DoWork(object sender, DoWorkEventArgs e)
        {
            CreateEmbedding(e.Argument);
            e.Result = e.Argument;
        }

        private void worker3_DoWork(object sender, DoWorkEventArgs e)
        {
            CreateEmbedding(e.Argument);
            e.Result = e.Argument;
        }

        private void worker4_DoWork(object sender, DoWorkEventArgs e)
        {
            CreateEmbedding(e.Argument);
            e.Result = e.Argument;
        }

        private void worker5_DoWork(object sender, DoWorkEventArgs e)
        {
            CreateEmbedding(e.Argument);
            e.Result = e.Argument;
        }

        private void worker6_DoWork(object sender, DoWorkEventArgs e)
        {
            CreateEmbedding(e.Argument);
            e.Result = e.Argument;
        }

        private void worker7_DoWork(object sender, DoWorkEventArgs e)
        {
            CreateEmbedding(e.Argument);
            e.Result = e.Argument;
        }

        private void worker0_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Each worker's completion frees its slot and updates the counter; the same holds for
            // worker1–worker7.
            OnCreateDone(e.Result);
        }

        private void worker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OnCreateDone(e.Result);
        }

        private void worker2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OnCreateDone(e.Result);
        }

        private void worker3_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OnCreateDone(e.Result);
        }

        private void worker4_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OnCreateDone(e.Result);
        }

        private void worker5_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OnCreateDone(e.Result);
        }

        private void worker6_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OnCreateDone(e.Result);
        }

        private void worker7_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OnCreateDone(e.Result);
        }

        /// <summary>
        /// Unpacks the tuple the worker returned; any other result is ignored.
        /// </summary>
        private void OnCreateDone(object result)
        {
            var arguments = result as Tuple<int, string, int>;

            if (arguments != null)
            {
                int availableFinder = arguments.Item1;
                string filePath = arguments.Item2;
                int listviewIndex = arguments.Item3;
                OnCreateDone(availableFinder, filePath, listviewIndex);
            }
        }

        private void OnCreateDone(int availableFinder, string filePath, int listviewIndex)
        {
            // Freed under the lock so that a concurrent GetAvailableFinder sees a consistent flag
            // list.
            lock (m_lockStatus)
            {
                m_finderAvailables[availableFinder] = true;
            }

            // Counter and label are changed on the UI thread, whichever thread ran the completion.
            this.Invoke(new Action(() =>
            {
                m_numImageProcessed++;
                lbl_result.Text = m_numImageProcessed + "/" + m_totalImages;
            }));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires each handler to its event; cancellation is
        /// enabled on the scan, the index run, worker1 and worker2, and timer1 ticks every 500 ms.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            label2 = new Label();
            btnDetect = new Button();
            contextMenuStrip1 = new ContextMenuStrip(components);
            btnCopyPath = new ToolStripMenuItem();
            btnCopyImage = new ToolStripMenuItem();
            btnOpenImage = new ToolStripMenuItem();
            btnDelete = new ToolStripMenuItem();
            grFolder = new GroupBox();
            circle1 = new TGMTcontrols.ProcessingControl();
            btn_createEmbedding = new TGMTcontrols.DefaultButton();
            txt_numThreads = new NumericUpDown();
            label1 = new Label();
            btn_deleteBin = new Button();
            lbl_result = new Label();
            txt_inputDir = new TGMTcontrols.BrowseDir();
            chk_childDir = new CheckBox();
            chk_autoStart = new CheckBox();
            label4 = new Label();
            errorProvider1 = new ErrorProvider(components);
            lstImage = new ListView();
            stt = new ColumnHeader();
            image = new ColumnHeader();
            status = new ColumnHeader();
            workerLoadFile = new BackgroundWorker();
            timer1 = new System.Windows.Forms.Timer(components);
            workerInit = new BackgroundWorker();
            workerCreateIndex = new BackgroundWorker();
            worker1 = new BackgroundWorker();
            worker2 = new BackgroundWorker();
            worker3 = new BackgroundWorker();
            worker4 = new BackgroundWorker();
            worker5 = new BackgroundWorker();
            worker0 = new BackgroundWorker();
            worker6 = new BackgroundWorker();
            worker7 = new BackgroundWorker();
            contextMenuStrip1.SuspendLayout();
            grFolder.SuspendLayout();
            ((ISupportInitialize)(txt_numThreads)).BeginInit();
            ((ISupportInitialize)(errorProvider1)).BeginInit();
            SuspendLayout();
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Font = new Font("Segoe UI", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label2.ForeColor = Color.White;
            label2.Location = new System.Drawing.Point(12, 21);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(101, 19);
            label2.TabIndex = 15;
            label2.Text = "Theo dõi folder";
            //
            // btnDetect
            //
            btnDetect.Enabled = false;
            btnDetect.Font = new Font("Segoe UI", 12F);
            btnDetect.Location = new System.Drawing.Point(496, 19);
            btnDetect.Name = "btnDetect";
            btnDetect.Size = new System.Drawing.Size(100, 33);
            btnDetect.TabIndex = 18;
            btnDetect.Text = "Start";
            btnDetect.UseVisualStyleBackColor = true;
            btnDetect.Click += new EventHandler(btnDetect_Click);
            //
            // contextMenuStrip1
            //
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { btnCopyPath, btnCopyImage, btnOpenImage, btnDelete });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(172, 92);
            contextMenuStrip1.Text = "Copy path";
            contextMenuStrip1.ItemClicked += new ToolStripItemClickedEventHandler(contextMenuStrip1_ItemClicked);
            //
            // btnCopyPath
            //
            btnCopyPath.Name = "btnCopyPath";
            btnCopyPath.ShortcutKeys = Keys.Control | Keys.C;
            btnCopyPath.Size = new System.Drawing.Size(171, 22);
            btnCopyPath.Text = "Copy path";
            //
            // btnCopyImage
            //
            btnCopyImage.Name = "btnCopyImage";
            btnCopyImage.Size = new System.Drawing.Size(171, 22);
            btnCopyImage.Text = "Copy image";
            //
            // btnOpenImage
            //
            btnOpenImage.Name = "btnOpenImage";
            btnOpenImage.Size = new System.Drawing.Size(171, 22);
            btnOpenImage.Text = "Open image";
            //
            // btnDelete
            //
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new System.Drawing.Size(171, 22);
            btnDelete.Text = "Delete image";
            btnDelete.Visible = false;
            //
            // grFolder
            //
            grFolder.BackColor = Color.FromArgb(0, 148, 188);
            grFolder.Controls.Add(circle1);
            grFolder.Controls.Add(btn_createEmbedding);
            grFolder.Controls.Add(txt_numThreads);
            grFolder.Controls.Add(label1);
            grFolder.Controls.Add(btn_deleteBin);
            grFolder.Controls.Add(lbl_result);
            grFolder.Controls.Add(txt_inputDir);
            grFolder.Controls.Add(btnDetect);
            grFolder.Controls.Add(chk_childDir);
            grFolder.Controls.Add(label2);
            grFolder.Controls.Add(chk_autoStart);
            grFolder.Controls.Add(label4);
            grFolder.Dock = DockStyle.Top;
            grFolder.Location = new System.Drawing.Point(0, 0);
            grFolder.Name = "grFolder";
            grFolder.Size = new System.Drawing.Size(1109, 92);
            grFolder.TabIndex = 33;
            grFolder.TabStop = false;
            //
            // circle1
            //
            circle1.BackColor = Color.Transparent;
            circle1.IndexColor = Color.Yellow;
            circle1.Interval = 50;
            circle1.Location = new System.Drawing.Point(975, 22);
            circle1.Name = "circle1";
            circle1.NCircle = 8;
            circle1.Others = Color.LightGray;
            circle1.Radius = 4;
            circle1.Size = new System.Drawing.Size(41, 42);
            circle1.TabIndex = 30;
            circle1.Text = "processingControl1";
            //
            // btn_createEmbedding
            //
            btn_createEmbedding.Active1 = Color.DodgerBlue;
            btn_createEmbedding.Active2 = Color.DeepSkyBlue;
            btn_createEmbedding.BackColor = Color.Transparent;
            btn_createEmbedding.DialogResult = DialogResult.OK;
            btn_createEmbedding.Enabled = false;
            btn_createEmbedding.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            btn_createEmbedding.ForeColor = Color.White;
            btn_createEmbedding.Icon = null;
            btn_createEmbedding.ImageLocation = new System.Drawing.Point(0, 0);
            btn_createEmbedding.ImageSize = new System.Drawing.Size(0, 0);
            btn_createEmbedding.Inactive1 = Color.DeepSkyBlue;
            btn_createEmbedding.Inactive2 = Color.DodgerBlue;
            btn_createEmbedding.Location = new System.Drawing.Point(602, 22);
            btn_createEmbedding.Name = "btn_createEmbedding";
            btn_createEmbedding.Radius = 6;
            btn_createEmbedding.Size = new System.Drawing.Size(163, 30);
            btn_createEmbedding.StrokeColor = Color.Gray;
            btn_createEmbedding.TabIndex = 29;
            btn_createEmbedding.Text = "Create embedding";
            btn_createEmbedding.Transparency = false;
            btn_createEmbedding.Click += new EventHandler(btn_createEmbedding_Click);
            //
            // txt_numThreads
            //
            txt_numThreads.Font = new Font("Microsoft Sans Serif", 10F);
            txt_numThreads.Location = new System.Drawing.Point(837, 60);
            txt_numThreads.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            txt_numThreads.Name = "txt_numThreads";
            txt_numThreads.Size = new System.Drawing.Size(69, 23);
            txt_numThreads.TabIndex = 28;
            txt_numThreads.Value = new decimal(new int[] { 1, 0, 0, 0 });
            txt_numThreads.ValueChanged += new EventHandler(txt_numThreads_ValueChanged);
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Font = new Font("Segoe UI", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label1.ForeColor = Color.White;
            label1.Location = new System.Drawing.Point(774, 62);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(57, 19);
            label1.TabIndex = 27;
            label1.Text = "Threads";
            //
            // btn_deleteBin
            //
            btn_deleteBin.Font = new Font("Segoe UI", 12F);
            btn_deleteBin.Location = new System.Drawing.Point(496, 53);
            btn_deleteBin.Name = "btn_deleteBin";
            btn_deleteBin.Size = new System.Drawing.Size(100, 33);
            btn_deleteBin.TabIndex = 26;
            btn_deleteBin.Text = "Delete bin";
            btn_deleteBin.UseVisualStyleBackColor = true;
            btn_deleteBin.Visible = false;
            btn_deleteBin.Click += new EventHandler(btn_deleteBin_Click);
            //
            // lbl_result
            //
            lbl_result.AutoSize = true;
            lbl_result.Font = new Font("Microsoft Sans Serif", 20F);
            lbl_result.ForeColor = SystemColors.InactiveBorder;
            lbl_result.Location = new System.Drawing.Point(772, 19);
            lbl_result.Name = "lbl_result";
            lbl_result.Size = new System.Drawing.Size(153, 31);
            lbl_result.TabIndex = 25;
            lbl_result.Text = "Please wait";
            //
            // txt_inputDir
            //
            txt_inputDir.BackColor = Color.Transparent;
            txt_inputDir.BackgroundColor = Color.White;
            txt_inputDir.BorderColor = Color.FromArgb(92, 133, 200);
            txt_inputDir.Font = new Font("Segoe UI", 12F);
            txt_inputDir.ForeColor = SystemColors.WindowText;
            txt_inputDir.Location = new System.Drawing.Point(134, 19);
            txt_inputDir.Name = "txt_inputDir";
            txt_inputDir.Padding = new Padding(5);
            txt_inputDir.Size = new System.Drawing.Size(356, 33);
            txt_inputDir.TabIndex = 24;
            txt_inputDir.TextChanged += new EventHandler(txt_inputDir_TextChanged);
            //
            // chk_childDir
            //
            chk_childDir.AutoSize = true;
            chk_childDir.Font = new Font("Segoe UI", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            chk_childDir.ForeColor = Color.White;
            chk_childDir.Location = new System.Drawing.Point(356, 58);
            chk_childDir.Name = "chk_childDir";
            chk_childDir.Size = new System.Drawing.Size(146, 23);
            chk_childDir.TabIndex = 14;
            chk_childDir.Text = "Theo dõi folder con";
            chk_childDir.UseVisualStyleBackColor = true;
            chk_childDir.CheckedChanged += new EventHandler(chk_childDir_CheckedChanged);
            //
            // chk_autoStart
            //
            chk_autoStart.AutoSize = true;
            chk_autoStart.Font = new Font("Segoe UI", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            chk_autoStart.ForeColor = Color.White;
            chk_autoStart.Location = new System.Drawing.Point(12, 58);
            chk_autoStart.Name = "chk_autoStart";
            chk_autoStart.Size = new System.Drawing.Size(263, 23);
            chk_autoStart.TabIndex = 12;
            chk_autoStart.Text = "Tự động theo dõi khi bật chương trình";
            chk_autoStart.UseVisualStyleBackColor = true;
            chk_autoStart.CheckedChanged += new EventHandler(chk_autoStart_CheckedChanged);
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(336, 96);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(0, 13);
            label4.TabIndex = 4;
            //
            // errorProvider1
            //
            errorProvider1.ContainerControl = this;
            //
            // lstImage
            //
            lstImage.Columns.AddRange(new ColumnHeader[] { stt, image, status });
            lstImage.ContextMenuStrip = contextMenuStrip1;
            lstImage.Dock = DockStyle.Fill;
            lstImage.Font = new Font("Microsoft Sans Serif", 10F);
            lstImage.FullRowSelect = true;
            lstImage.GridLines = true;
            lstImage.HideSelection = false;
            lstImage.Location = new System.Drawing.Point(0, 92);
            lstImage.MultiSelect = false;
            lstImage.Name = "lstImage";
            lstImage.Size = new System.Drawing.Size(1109, 379);
            lstImage.TabIndex = 34;
            lstImage.UseCompatibleStateImageBehavior = false;
            lstImage.View = View.Details;
            lstImage.SelectedIndexChanged += new EventHandler(lstImage_SelectedIndexChanged);
            lstImage.MouseDoubleClick += new MouseEventHandler(lstImage_MouseDoubleClick);
            lstImage.KeyDown += new KeyEventHandler(lstImage_KeyDown);
            //
            // stt
            //
            stt.Text = "STT";
            //
            // image
            //
            image.Text = "Image path";
            image.Width = 600;
            //
            // status
            //
            status.Text = "Num face";
            status.Width = 80;
            //
            // workerLoadFile
            //
            workerLoadFile.WorkerSupportsCancellation = true;
            workerLoadFile.DoWork += new DoWorkEventHandler(workerLoadFile_DoWork);
            workerLoadFile.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerLoadFile_RunWorkerCompleted);
            //
            // timer1
            //
            timer1.Interval = 500;
            timer1.Tick += new EventHandler(timer1_Tick);
            //
            // workerInit
            //
            workerInit.DoWork += new DoWorkEventHandler(bg_init_DoWork);
            workerInit.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bg_init_RunWorkerCompleted);
            //
            // workerCreateIndex
            //
            workerCreateIndex.WorkerSupportsCancellation = true;
            workerCreateIndex.DoWork += new DoWorkEventHandler(workerCreateIndex_DoWork);
            workerCreateIndex.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerCreateIndex_RunWorkerCompleted);
            //
            // worker1
            //
            worker1.WorkerSupportsCancellation = true;
            worker1.DoWork += new DoWorkEventHandler(worker1_DoWork);
            worker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker1_RunWorkerCompleted);
            //
            // worker2
            //
            worker2.WorkerSupportsCancellation = true;
            worker2.DoWork += new DoWorkEventHandler(worker2_DoWork);
            worker2.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker2_RunWorkerCompleted);
            //
            // worker3
            //
            worker3.DoWork += new DoWorkEventHandler(worker3_DoWork);
            worker3.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker3_RunWorkerCompleted);
            //
            // worker4
            //
            worker4.DoWork += new DoWorkEventHandler(worker4_DoWork);
            worker4.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker4_RunWorkerCompleted);
            //
            // worker5
            //
            worker5.DoWork += new DoWorkEventHandler(worker5_DoWork);
            worker5.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker5_RunWorkerCompleted);
            //
            // worker0
            //
            worker0.DoWork += new DoWorkEventHandler(worker0_DoWork);
            worker0.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker0_RunWorkerCompleted);
            //
            // worker6
            //
            worker6.DoWork += new DoWorkEventHandler(worker6_DoWork);
            worker6.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker6_RunWorkerCompleted);
            //
            // worker7
            //
            worker7.DoWork += new DoWorkEventHandler(worker7_DoWork);
            worker7.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker7_RunWorkerCompleted);
            //
            // FormWatcher
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1109, 471);
            Controls.Add(lstImage);
            Controls.Add(grFolder);
            Name = "FormWatcher";
            Text = "FormFolder";
            FormClosing += new FormClosingEventHandler(FormWatcher_FormClosing);
            Load += new EventHandler(FormWatcher_Load);
            contextMenuStrip1.ResumeLayout(false);
            grFolder.ResumeLayout(false);
            grFolder.PerformLayout();
            ((ISupportInitialize)(txt_numThreads)).EndInit();
            ((ISupportInitialize)(errorProvider1)).EndInit();
            ResumeLayout(false);
        }
    }
}
