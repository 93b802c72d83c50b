using System.Windows;
using System.Windows.Forms;

namespace UI
{
    public partial class FormSearch
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.ComponentModel.BackgroundWorker workerSearch;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem btnCopyPath;
        private System.Windows.Forms.ToolStripMenuItem btnCopyImage;
        private System.Windows.Forms.ToolStripMenuItem btnOpenImage;
        private System.Windows.Forms.ToolStripMenuItem btnDelete;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private TGMTcontrols.BrowseDir txt_folder;
        private System.Windows.Forms.CheckBox chk_searchChildDir;
        private TGMTcontrols.DefaultButton btn_search;
        private PictureBox picWebcam;
        private Label label2;
        private TGMTcontrols.DefaultButton btn_copy;
        private TGMTcontrols.ProcessingControl circle1;
        private Panel panelTop;
        private TGMTcontrols.ColorGroupBox groupImage;
        private TGMTcontrols.ColorGroupBox groupWebcam;
        private PictureBox picImage;
        private Label lbl_NumFace1;
        private Label lbl_NumFace2;
        private TGMTcontrols.DefaultButton btn_option;
        private System.Windows.Forms.Integration.ElementHost panelResult;
        private TGMTcontrols.SwitchButton chk_showNotSame;
        private Label label1;
        private Label lbl_count;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.workerSearch = new System.ComponentModel.BackgroundWorker();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnCopyPath = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCopyImage = new System.Windows.Forms.ToolStripMenuItem();
            this.btnOpenImage = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.circle1 = new TGMTcontrols.ProcessingControl();
            this.btn_copy = new TGMTcontrols.DefaultButton();
            this.txt_folder = new TGMTcontrols.BrowseDir();
            this.chk_searchChildDir = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panelTop = new System.Windows.Forms.Panel();
            this.lbl_count = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.chk_showNotSame = new TGMTcontrols.SwitchButton();
            this.groupWebcam = new TGMTcontrols.ColorGroupBox();
            this.lbl_NumFace2 = new System.Windows.Forms.Label();
            this.picWebcam = new System.Windows.Forms.PictureBox();
            this.btn_option = new TGMTcontrols.DefaultButton();
            this.groupImage = new TGMTcontrols.ColorGroupBox();
            this.lbl_NumFace1 = new System.Windows.Forms.Label();
            this.picImage = new System.Windows.Forms.PictureBox();
            this.btn_search = new TGMTcontrols.DefaultButton();
            this.panelResult = new System.Windows.Forms.Integration.ElementHost();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelTop.SuspendLayout();
            this.groupWebcam.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWebcam)).BeginInit();
            this.groupImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picImage)).BeginInit();
            this.SuspendLayout();
            // 
            // workerSearch
            // 
            this.workerSearch.WorkerReportsProgress = true;
            this.workerSearch.WorkerSupportsCancellation = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCopyPath,
            this.btnCopyImage,
            this.btnOpenImage,
            this.btnDelete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(254, 140);
            this.contextMenuStrip1.Text = "Copy path";
            // 
            // btnCopyPath
            // 
            this.btnCopyPath.Name = "btnCopyPath";
            this.btnCopyPath.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
            this.btnCopyPath.Size = new System.Drawing.Size(253, 34);
            this.btnCopyPath.Text = "Copy path";
            this.btnCopyPath.Click += new System.EventHandler(this.btnCopyPath_Click);
            // 
            // btnCopyImage
            // 
            this.btnCopyImage.Name = "btnCopyImage";
            this.btnCopyImage.Size = new System.Drawing.Size(253, 34);
            this.btnCopyImage.Text = "Copy image";
            this.btnCopyImage.Visible = false;
            // 
            // btnOpenImage
            // 
            this.btnOpenImage.Name = "btnOpenImage";
            this.btnOpenImage.Size = new System.Drawing.Size(253, 34);
            this.btnOpenImage.Text = "Open image";
            this.btnOpenImage.Visible = false;
            // 
            // btnDelete
            // 
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(253, 34);
            this.btnDelete.Text = "Delete image";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // circle1
            // 
            this.circle1.BackColor = System.Drawing.Color.Transparent;
            this.circle1.IndexColor = System.Drawing.Color.ForestGreen;
            this.circle1.Interval = 100;
            this.circle1.Location = new System.Drawing.Point(656, 20);
            this.circle1.Name = "circle1";
            this.circle1.NCircle = 8;
            this.circle1.Others = System.Drawing.Color.LightGray;
            this.circle1.Radius = 4;
            this.circle1.Size = new System.Drawing.Size(40, 41);
            this.circle1.TabIndex = 57;
            this.circle1.Visible = false;
            // 
            // btn_copy
            // 
            this.btn_copy.Active1 = System.Drawing.Color.DodgerBlue;
            this.btn_copy.Active2 = System.Drawing.Color.DeepSkyBlue;
            this.btn_copy.BackColor = System.Drawing.Color.Transparent;
            this.btn_copy.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_copy.Enabled = false;
            this.btn_copy.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.btn_copy.ForeColor = System.Drawing.Color.White;
            this.btn_copy.Icon = null;
            this.btn_copy.ImageLocation = new System.Drawing.Point(0, 0);
            this.btn_copy.ImageSize = new System.Drawing.Size(0, 0);
            this.btn_copy.Inactive1 = System.Drawing.Color.DeepSkyBlue;
            this.btn_copy.Inactive2 = System.Drawing.Color.DodgerBlue;
            this.btn_copy.Location = new System.Drawing.Point(540, 129);
            this.btn_copy.Name = "btn_copy";
            this.btn_copy.Radius = 6;
            this.btn_copy.Size = new System.Drawing.Size(110, 35);
            this.btn_copy.Stroke = 0;
            this.btn_copy.StrokeColor = System.Drawing.Color.Gray;
            this.btn_copy.TabIndex = 53;
            this.btn_copy.Text = "Copy";
            this.btn_copy.Transparency = false;
            this.btn_copy.Click += new System.EventHandler(this.btn_copy_Click);
            // 
            // txt_folder
            // 
            this.txt_folder.BackColor = System.Drawing.Color.Transparent;
            this.txt_folder.BackgroundColor = System.Drawing.Color.White;
            this.txt_folder.BorderColor = System.Drawing.Color.Red;
            this.txt_folder.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.txt_folder.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txt_folder.Location = new System.Drawing.Point(540, 251);
            this.txt_folder.Name = "txt_folder";
            this.txt_folder.Padding = new System.Windows.Forms.Padding(5);
            this.txt_folder.Size = new System.Drawing.Size(552, 33);
            this.txt_folder.TabIndex = 46;
            this.txt_folder.TextChanged += new System.EventHandler(this.txt_folder_TextChanged);
            // 
            // chk_searchChildDir
            // 
            this.chk_searchChildDir.AutoSize = true;
            this.chk_searchChildDir.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.chk_searchChildDir.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.chk_searchChildDir.Location = new System.Drawing.Point(705, 218);
            this.chk_searchChildDir.Name = "chk_searchChildDir";
            this.chk_searchChildDir.Size = new System.Drawing.Size(204, 29);
            this.chk_searchChildDir.TabIndex = 41;
            this.chk_searchChildDir.Text = "Tìm trong folder con";
            this.chk_searchChildDir.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.label2.Location = new System.Drawing.Point(535, 218);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(149, 25);
            this.label2.TabIndex = 35;
            this.label2.Text = "Tìm trong folder";
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
            this.panelTop.Controls.Add(this.lbl_count);
            this.panelTop.Controls.Add(this.chk_searchChildDir);
            this.panelTop.Controls.Add(this.txt_folder);
            this.panelTop.Controls.Add(this.label1);
            this.panelTop.Controls.Add(this.label2);
            this.panelTop.Controls.Add(this.chk_showNotSame);
            this.panelTop.Controls.Add(this.groupWebcam);
            this.panelTop.Controls.Add(this.btn_copy);
            this.panelTop.Controls.Add(this.btn_option);
            this.panelTop.Controls.Add(this.circle1);
            this.panelTop.Controls.Add(this.groupImage);
            this.panelTop.Controls.Add(this.btn_search);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1190, 293);
            this.panelTop.TabIndex = 36;
            // 
            // lbl_count
            // 
            this.lbl_count.AutoSize = true;
            this.lbl_count.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            this.lbl_count.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.lbl_count.Location = new System.Drawing.Point(707, 27);
            this.lbl_count.Name = "lbl_count";
            this.lbl_count.Size = new System.Drawing.Size(42, 25);
            this.lbl_count.TabIndex = 60;
            this.lbl_count.Text = "0/0";
            this.lbl_count.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.label1.Location = new System.Drawing.Point(585, 79);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(217, 25);
            this.label1.TabIndex = 59;
            this.label1.Text = "Hiện người không giống";
            // 
            // chk_showNotSame
            // 
            this.chk_showNotSame.BorderColor = System.Drawing.Color.LightGray;
            this.chk_showNotSame.Checked = true;
            this.chk_showNotSame.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chk_showNotSame.Location = new System.Drawing.Point(540, 81);
            this.chk_showNotSame.Name = "chk_showNotSame";
            this.chk_showNotSame.Size = new System.Drawing.Size(42, 23);
            this.chk_showNotSame.TabIndex = 58;
            this.chk_showNotSame.Text = "switchButton1";
            this.chk_showNotSame.TextEnabled = true;
            this.chk_showNotSame.CheckedChanged += new System.EventHandler(this.chk_showNotSame_CheckedChanged);
            // 
            // groupWebcam
            // 
            this.groupWebcam.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
            this.groupWebcam.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(133)))), ((int)(((byte)(200)))));
            this.groupWebcam.BorderThickness = 3;
            this.groupWebcam.Checked = true;
            this.groupWebcam.Controls.Add(this.lbl_NumFace2);
            this.groupWebcam.Controls.Add(this.picWebcam);
            this.groupWebcam.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupWebcam.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.groupWebcam.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.groupWebcam.InsideColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
            this.groupWebcam.Location = new System.Drawing.Point(270, 0);
            this.groupWebcam.Margin = new System.Windows.Forms.Padding(8, 10, 8, 8);
            this.groupWebcam.Name = "groupWebcam";
            this.groupWebcam.Radius = 8;
            this.groupWebcam.ShowCheckbox = false;
            this.groupWebcam.Size = new System.Drawing.Size(259, 293);
            this.groupWebcam.TabIndex = 1;
            this.groupWebcam.TabStop = false;
            this.groupWebcam.Text = "Chụp ảnh từ webcam";
            this.groupWebcam.CheckedChanged += new System.EventHandler(this.groupWebcam_CheckedChanged);
            // 
            // lbl_NumFace2
            // 
            this.lbl_NumFace2.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            this.lbl_NumFace2.Location = new System.Drawing.Point(28, 238);
            this.lbl_NumFace2.Name = "lbl_NumFace2";
            this.lbl_NumFace2.Size = new System.Drawing.Size(199, 30);
            this.lbl_NumFace2.TabIndex = 41;
            this.lbl_NumFace2.Text = "0 khuôn mặt";
            this.lbl_NumFace2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picWebcam
            // 
            this.picWebcam.BackColor = System.Drawing.Color.White;
            this.picWebcam.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picWebcam.Location = new System.Drawing.Point(27, 35);
            this.picWebcam.Name = "picWebcam";
            this.picWebcam.Size = new System.Drawing.Size(200, 200);
            this.picWebcam.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picWebcam.TabIndex = 38;
            this.picWebcam.TabStop = false;
            this.picWebcam.Click += new System.EventHandler(this.picCamera_Click);
            // 
            // btn_option
            // 
            this.btn_option.Active1 = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(222)))));
            this.btn_option.Active2 = System.Drawing.Color.FromArgb(((int)(((byte)(143)))), ((int)(((byte)(157)))), ((int)(((byte)(174)))));
            this.btn_option.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_option.BackColor = System.Drawing.Color.Transparent;
            this.btn_option.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_option.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.btn_option.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(40)))), ((int)(((byte)(43)))));
            this.btn_option.Icon = global::UI.Properties.Resources.cog_24;
            this.btn_option.ImageLocation = new System.Drawing.Point(0, 0);
            this.btn_option.ImageSize = new System.Drawing.Size(24, 24);
            this.btn_option.Inactive1 = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(244)))), ((int)(((byte)(244)))));
            this.btn_option.Inactive2 = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(169)))), ((int)(((byte)(181)))));
            this.btn_option.Location = new System.Drawing.Point(1138, 6);
            this.btn_option.Name = "btn_option";
            this.btn_option.Radius = 6;
            this.btn_option.Size = new System.Drawing.Size(40, 40);
            this.btn_option.Stroke = 1;
            this.btn_option.StrokeColor = System.Drawing.Color.FromArgb(((int)(((byte)(162)))), ((int)(((byte)(170)))), ((int)(((byte)(177)))));
            this.btn_option.TabIndex = 34;
            this.btn_option.Transparency = false;
            this.btn_option.Click += new System.EventHandler(this.btn_option_Click);
            // 
            // groupImage
            // 
            this.groupImage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
            this.groupImage.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(92)))), ((int)(((byte)(133)))), ((int)(((byte)(200)))));
            this.groupImage.BorderThickness = 3;
            this.groupImage.Checked = true;
            this.groupImage.Controls.Add(this.lbl_NumFace1);
            this.groupImage.Controls.Add(this.picImage);
            this.groupImage.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupImage.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.groupImage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.groupImage.InsideColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
            this.groupImage.Location = new System.Drawing.Point(0, 0);
            this.groupImage.Margin = new System.Windows.Forms.Padding(8, 10, 8, 8);
            this.groupImage.Name = "groupImage";
            this.groupImage.Radius = 8;
            this.groupImage.ShowCheckbox = false;
            this.groupImage.Size = new System.Drawing.Size(270, 293);
            this.groupImage.TabIndex = 0;
            this.groupImage.TabStop = false;
            this.groupImage.Text = "Chọn file ảnh";
            this.groupImage.CheckedChanged += new System.EventHandler(this.groupImage_CheckedChanged);
            // 
            // lbl_NumFace1
            // 
            this.lbl_NumFace1.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            this.lbl_NumFace1.Location = new System.Drawing.Point(33, 238);
            this.lbl_NumFace1.Name = "lbl_NumFace1";
            this.lbl_NumFace1.Size = new System.Drawing.Size(199, 30);
            this.lbl_NumFace1.TabIndex = 40;
            this.lbl_NumFace1.Text = "0 khuôn mặt";
            this.lbl_NumFace1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // picImage
            // 
            this.picImage.BackColor = System.Drawing.Color.White;
            this.picImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picImage.Location = new System.Drawing.Point(32, 35);
            this.picImage.Name = "picImage";
            this.picImage.Size = new System.Drawing.Size(200, 200);
            this.picImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picImage.TabIndex = 39;
            this.picImage.TabStop = false;
            this.picImage.Click += new System.EventHandler(this.picInput_Click);
            // 
            // btn_search
            // 
            this.btn_search.Active1 = System.Drawing.Color.DodgerBlue;
            this.btn_search.Active2 = System.Drawing.Color.DeepSkyBlue;
            this.btn_search.BackColor = System.Drawing.Color.Transparent;
            this.btn_search.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_search.Enabled = false;
            this.btn_search.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            this.btn_search.ForeColor = System.Drawing.Color.White;
            this.btn_search.Icon = global::UI.Properties.Resources.search_32;
            this.btn_search.ImageLocation = new System.Drawing.Point(0, 0);
            this.btn_search.ImageSize = new System.Drawing.Size(24, 24);
            this.btn_search.Inactive1 = System.Drawing.Color.DeepSkyBlue;
            this.btn_search.Inactive2 = System.Drawing.Color.DodgerBlue;
            this.btn_search.Location = new System.Drawing.Point(540, 21);
            this.btn_search.Name = "btn_search";
            this.btn_search.Radius = 6;
            this.btn_search.Size = new System.Drawing.Size(110, 40);
            this.btn_search.Stroke = 0;
            this.btn_search.StrokeColor = System.Drawing.Color.Gray;
            this.btn_search.TabIndex = 40;
            this.btn_search.Text = "Search";
            this.btn_search.Transparency = false;
            this.btn_search.Click += new System.EventHandler(this.btn_search_Click);
            // 
            // panelResult
            // 
            this.panelResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelResult.Location = new System.Drawing.Point(0, 293);
            this.panelResult.Name = "panelResult";
            this.panelResult.Size = new System.Drawing.Size(1190, 449);
            this.panelResult.TabIndex = 39;
            this.panelResult.Text = "elementHost1";
            this.panelResult.Child = null;
            // 
            // FormSearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1190, 742);
            this.Controls.Add(this.panelResult);
            this.Controls.Add(this.panelTop);
            this.Name = "FormSearch";
            this.Text = "FormFolder";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSearch_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormSearch_FormClosed);
            this.Load += new System.EventHandler(this.FormSearch_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.groupWebcam.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picWebcam)).EndInit();
            this.groupImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picImage)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
