/*
 * Single-instance dialog for choosing the webcam. Each ShowDialog rebuilds the list from the
 * current video input devices and preselects the stored index. OK writes the list's index back to
 * Program.webcamIdx, and Cancel leaves it unchanged.
 */
using AForge.Video.DirectShow;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UI
{
    /// <summary>
    /// Chooses the webcam: OK stores the chosen device's index in Program.webcamIdx.
    /// </summary>
    public class FormOption : Form
    {
        private static FormOption m_instance;

        private Label label1;
        private ComboBox cb_webcam;
        private Button btnOK;
        private Button btnCancel;

        public FormOption()
        {
            InitializeComponent();
        }

        public static FormOption GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new FormOption();
            }

            return m_instance;
        }

        /// <summary>
        /// Lists the video input devices anew each time it is shown.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            FilterInfoCollection webcamList = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            cb_webcam.Items.Clear();

            for (int c = 0; c < webcamList.Count; c++)
            {
                cb_webcam.Items.Add(webcamList[c].Name);
            }

            // A stored index that is now out of range leaves no selection instead of throwing,
            // because Items.Clear has already reset SelectedIndex to -1.
            if (Program.webcamIdx >= 0 && Program.webcamIdx < webcamList.Count)
            {
                cb_webcam.SelectedIndex = Program.webcamIdx;
            }

            return base.ShowDialog();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // If nothing is selected, -1 is stored.
            Program.webcamIdx = cb_webcam.SelectedIndex;
        }

        private void InitializeComponent()
        {
            label1 = new Label();
            cb_webcam = new ComboBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(12, 16);
            label1.Name = "label1";
            label1.Text = "Webcam";
            //
            // cb_webcam
            //
            cb_webcam.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_webcam.Location = new Point(80, 12);
            cb_webcam.Name = "cb_webcam";
            cb_webcam.Size = new Size(280, 21);
            //
            // btnOK
            //
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(194, 50);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(80, 28);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            //
            // btnCancel
            //
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(280, 50);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(80, 28);
            btnCancel.Text = "Hủy";
            //
            // FormOption
            //
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(374, 90);
            Controls.Add(label1);
            Controls.Add(cb_webcam);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormOption";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Tùy chọn";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
