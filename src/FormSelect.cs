/*
 * Single-instance dialog for choosing one of the detected faces. ShowDialog(bmp, boxes) keeps the
 * picture and the boxes, lists them, and selects the first entry. Each selection change redraws a
 * fresh preview, and OK copies the list's index out.
 */
using FacialSDK;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace UI
{
    /// <summary>
    /// Chooses one face of several: every box is drawn in red and the chosen one in green. OK
    /// stores the chosen index in Program.selectFaceIdx.
    /// </summary>
    public class FormSelect : Form
    {
        private static FormSelect m_instance;
        private Bitmap m_bmp;
        private List<Box> m_boxes;

        private PictureBox picImage;
        private ListBox lstFace;
        private Button btnOK;
        private Button btnCancel;

        public FormSelect()
        {
            InitializeComponent();
        }

        public static FormSelect GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new FormSelect();
            }

            return m_instance;
        }

        public DialogResult ShowDialog(Bitmap bmp, List<Box> boxes)
        {
            m_bmp = bmp;
            m_boxes = boxes;
            lstFace.Items.Clear();

            for (int c = 0; c < boxes.Count; c++)
            {
                // The list shows one-based numbers while the index stays zero-based: picking item
                // 2 gives index 1, which is m_boxes[1].
                lstFace.Items.Add(c + 1);
            }

            // Setting this fires SelectedIndexChanged, which draws the first preview. It requires
            // at least one box, because an empty list throws here.
            lstFace.SelectedIndex = 0;
            return ShowDialog();
        }

        private void lstFace_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstFace.SelectedIndex == -1)
            {
                return;
            }

            // The boxes are drawn on a copy, so the caller's bitmap stays clean.
            Bitmap bmpOut = new Bitmap(m_bmp);
            Util.DrawBoxes(bmpOut, m_boxes, Color.Red);
            // Green is drawn after red so that it covers the chosen box's red outline.
            Util.DrawBoxes(bmpOut, new List<Box> { m_boxes[lstFace.SelectedIndex] }, Color.Green);

            // Only preview copies are ever put in picImage, so disposing the old image never
            // touches m_bmp.
            if (picImage.Image != null)
            {
                picImage.Image.Dispose();
            }

            picImage.Image = bmpOut;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Cancel leaves Program.selectFaceIdx unchanged.
            Program.selectFaceIdx = lstFace.SelectedIndex;
        }

        private void InitializeComponent()
        {
            picImage = new PictureBox();
            lstFace = new ListBox();
            btnOK = new Button();
            btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(picImage)).BeginInit();
            SuspendLayout();
            //
            // picImage
            //
            picImage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            picImage.BackColor = Color.White;
            picImage.Location = new Point(12, 12);
            picImage.Name = "picImage";
            picImage.Size = new Size(560, 420);
            picImage.SizeMode = PictureBoxSizeMode.Zoom;
            //
            // lstFace
            //
            lstFace.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            lstFace.Font = new Font("Segoe UI", 12F);
            lstFace.Location = new Point(584, 12);
            lstFace.Name = "lstFace";
            lstFace.Size = new Size(100, 420);
            lstFace.SelectedIndexChanged += new EventHandler(lstFace_SelectedIndexChanged);
            //
            // btnOK
            //
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(503, 444);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(85, 30);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            //
            // btnCancel
            //
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(599, 444);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(85, 30);
            btnCancel.Text = "Hủy";
            //
            // FormSelect
            //
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(696, 486);
            Controls.Add(picImage);
            Controls.Add(lstFace);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Name = "FormSelect";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Chọn khuôn mặt";
            ((System.ComponentModel.ISupportInitialize)(picImage)).EndInit();
            ResumeLayout(false);
        }
    }
}
