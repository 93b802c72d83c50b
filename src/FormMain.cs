/*
 * Hosts one page at a time inside panelPage and reports status for the other forms. On Load it
 * reads the saved search folder from the ini file and builds the shared detector and searcher into
 * Program's static fields, then shows the watcher page. The bar buttons swap in single-instance
 * page forms through ShowPage. Other code reaches the window through GetInstance and reports
 * through the Print methods and the progress bar methods.
 */
using FacialSDK;
using System;
using System.Drawing;
using System.Windows.Forms;
using TGMTcs;

namespace UI
{
    /// <summary>
    /// The main window: a bar that picks the page, the page itself, and a status strip with a
    /// message and a progress bar.
    /// </summary>
    public class FormMain : Form
    {
        /// <summary>
        /// Only GetInstance fills this field, so a FormMain made directly with new is not recorded
        /// here.
        /// </summary>
        private static FormMain m_instance;

        private Panel panelBar;
        private Button btnSearch;
        private Button btnWatcher;
        private Panel panelPage;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lblMessage;
        private ToolStripProgressBar progressBar1;

        public FormMain()
        {
            InitializeComponent();
        }

        public static FormMain GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new FormMain();
            }

            return m_instance;
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // FormSearch saves the search folder under "searchDir"; both pages start from it.
            Program.searchDir = TGMTini.GetInstance().ReadString("searchDir", "");
            // Both are built before ShowPage, so the first page is shown only after
            // Program.yoloFace and Program.searcher exist.
            Program.yoloFace = new YoloFace(Program.weightPath, Program.classesPath, Program.inputWidth, Program.inputHeight);
            Program.searcher = new Searcher();
            ShowPage(FormWatcher.GetInstance());
        }

        /// <summary>
        /// FormSearch hosts WPF, which Mono lacks: only this handler names it, so nothing at start
        /// loads it.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            ShowPage(FormSearch.GetInstance());
            // This runs on every click, not just the first, and always after the page is embedded
            // and shown.
            FormSearch.GetInstance().OnMainFormReady();
        }

        private void btnWatcher_Click(object sender, EventArgs e)
        {
            ShowPage(FormWatcher.GetInstance());
        }

        /// <summary>
        /// TopLevel must be false before the form is added to Controls, because WinForms refuses to
        /// parent a top-level form. Clear detaches the previous page without disposing it, so the
        /// single-instance pages keep their state and can be added again later.
        /// </summary>
        private void ShowPage(Form page)
        {
            page.TopLevel = false;
            page.FormBorderStyle = FormBorderStyle.None;
            page.Dock = DockStyle.Fill;
            panelPage.Controls.Clear();
            panelPage.Controls.Add(page);
            page.Show();
        }

        /// <summary>
        /// Each Print method sets the colour and the text together, so a message never keeps the
        /// previous message's colour.
        /// </summary>
        public void PrintMessage(string message)
        {
            lblMessage.ForeColor = SystemColors.ControlText;
            lblMessage.Text = message;
        }

        public void PrintError(string message)
        {
            lblMessage.ForeColor = Color.Red;
            lblMessage.Text = message;
        }

        public void PrintSuccess(string message)
        {
            lblMessage.ForeColor = Color.Green;
            lblMessage.Text = message;
        }

        public void StartProgressbar()
        {
            progressBar1.Style = ProgressBarStyle.Marquee;
        }

        public void StopProgressbar()
        {
            progressBar1.Style = ProgressBarStyle.Blocks;
            progressBar1.Value = 0;
        }

        /// <summary>
        /// PerformStep adds Step, which defaults to 10, up to Maximum, which defaults to 100. It
        /// throws while the style is Marquee, so call it only when StartProgressbar is not in
        /// effect.
        /// </summary>
        public void IncreaseProgressbar()
        {
            progressBar1.PerformStep();
        }

        /// <summary>
        /// panelPage is added first, so it sits at the top of the z-order and is docked last. The
        /// top bar and the bottom strip claim their edges first, and the Fill panel takes the rest.
        /// </summary>
        private void InitializeComponent()
        {
            panelBar = new Panel();
            btnSearch = new Button();
            btnWatcher = new Button();
            panelPage = new Panel();
            statusStrip1 = new StatusStrip();
            lblMessage = new ToolStripStatusLabel();
            progressBar1 = new ToolStripProgressBar();
            panelBar.SuspendLayout();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            //
            // panelBar
            //
            panelBar.BackColor = Color.FromArgb(21, 66, 139);
            panelBar.Controls.Add(btnWatcher);
            panelBar.Controls.Add(btnSearch);
            panelBar.Dock = DockStyle.Top;
            panelBar.Name = "panelBar";
            panelBar.Size = new Size(1190, 44);
            //
            // btnSearch
            //
            btnSearch.Font = new Font("Segoe UI", 12F);
            btnSearch.Location = new Point(8, 6);
            btnSearch.Name = "btnSearch";
            btnSearch.Size = new Size(160, 32);
            btnSearch.Text = "Tìm kiếm";
            btnSearch.Click += new EventHandler(btnSearch_Click);
            //
            // btnWatcher
            //
            btnWatcher.Font = new Font("Segoe UI", 12F);
            btnWatcher.Location = new Point(176, 6);
            btnWatcher.Name = "btnWatcher";
            btnWatcher.Size = new Size(160, 32);
            btnWatcher.Text = "Theo dõi folder";
            btnWatcher.Click += new EventHandler(btnWatcher_Click);
            //
            // panelPage
            //
            panelPage.Dock = DockStyle.Fill;
            panelPage.Name = "panelPage";
            //
            // statusStrip1
            //
            statusStrip1.Items.AddRange(new ToolStripItem[] { lblMessage, progressBar1 });
            statusStrip1.Name = "statusStrip1";
            //
            // lblMessage
            //
            lblMessage.Name = "lblMessage";
            lblMessage.Spring = true;
            lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            //
            // progressBar1
            //
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(200, 16);
            //
            // FormMain
            //
            ClientSize = new Size(1190, 780);
            Controls.Add(panelPage);
            Controls.Add(panelBar);
            Controls.Add(statusStrip1);
            Name = "FormMain";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Tìm kiếm khuôn mặt";
            Load += new EventHandler(FormMain_Load);
            panelBar.ResumeLayout(false);
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
