// Stand-in for TGMTcontrols, the maker's control library, which no registry serves: plain WinForms
// controls with the properties that the program's forms set. Each accepts a Transparent BackColor.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TGMTcontrols
{
    /// <summary>
    /// A text box and a browse button that opens a folder dialog.
    /// </summary>
    public class BrowseDir : UserControl
    {
        private TextBox m_textBox = new TextBox();
        private Button m_button = new Button();

        public BrowseDir()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            m_button.Text = "...";
            m_button.Dock = DockStyle.Right;
            m_button.Width = 40;
            m_button.Click += new EventHandler(m_button_Click);
            m_textBox.Dock = DockStyle.Fill;
            m_textBox.TextChanged += (sender, e) => OnTextChanged(e);
            Controls.Add(m_textBox);
            Controls.Add(m_button);
        }

        public Color BackgroundColor
        {
            get { return m_textBox.BackColor; }
            set { m_textBox.BackColor = value; }
        }

        public Color BorderColor { get; set; }

        public override string Text
        {
            get { return m_textBox.Text; }
            set { m_textBox.Text = value; }
        }

        private void m_button_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = Text;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Text = dialog.SelectedPath;
                }
            }
        }
    }

    /// <summary>
    /// A Button that shows Icon as its image; the colour and shape properties are kept.
    /// </summary>
    public class DefaultButton : Button
    {
        public DefaultButton()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            ImageAlign = ContentAlignment.MiddleLeft;
        }

        public Image Icon
        {
            get { return Image; }
            set { Image = value; }
        }

        public Color Active1 { get; set; }
        public Color Active2 { get; set; }
        public Color Inactive1 { get; set; }
        public Color Inactive2 { get; set; }
        public Color StrokeColor { get; set; }
        public int Stroke { get; set; }
        public int Radius { get; set; }
        public bool Transparency { get; set; }
        public Point ImageLocation { get; set; }
        public Size ImageSize { get; set; }
    }

    /// <summary>
    /// A busy indicator: NCircle dots on a ring, one in IndexColor moving every Interval ms while
    /// the control is visible.
    /// </summary>
    public class ProcessingControl : Control
    {
        private Timer m_timer = new Timer();
        private int m_index = 0;

        public ProcessingControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            NCircle = 8;
            Radius = 4;
            IndexColor = Color.Yellow;
            Others = Color.LightGray;
            m_timer.Tick += (sender, e) =>
            {
                m_index = (m_index + 1) % Math.Max(NCircle, 1);
                Invalidate();
            };
        }

        public int NCircle { get; set; }
        public int Radius { get; set; }
        public Color IndexColor { get; set; }
        public Color Others { get; set; }

        public int Interval
        {
            get { return m_timer.Interval; }
            set { m_timer.Interval = value; }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            m_timer.Enabled = Visible;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            float ring = Math.Min(Width, Height) / 2f - Radius;

            for (int c = 0; c < NCircle; c++)
            {
                double angle = 2 * Math.PI * c / NCircle;
                float x = Width / 2f + ring * (float)Math.Cos(angle) - Radius;
                float y = Height / 2f + ring * (float)Math.Sin(angle) - Radius;

                using (Brush brush = new SolidBrush(c == m_index ? IndexColor : Others))
                {
                    e.Graphics.FillEllipse(brush, x, y, Radius * 2, Radius * 2);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_timer.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A GroupBox with Checked; with ShowCheckbox, a check box in its caption sets Checked.
    /// </summary>
    public class ColorGroupBox : GroupBox
    {
        private CheckBox m_checkBox = new CheckBox();
        private bool m_checked;
        private bool m_showCheckbox;

        public event EventHandler CheckedChanged;

        public ColorGroupBox()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            m_checkBox.Location = new Point(2, 0);
            m_checkBox.Size = new Size(15, 15);
            m_checkBox.Visible = false;
            m_checkBox.CheckedChanged += (sender, e) => Checked = m_checkBox.Checked;
            Controls.Add(m_checkBox);
        }

        public bool Checked
        {
            get { return m_checked; }
            set
            {
                if (m_checked == value)
                {
                    return;
                }

                m_checked = value;
                m_checkBox.Checked = value;

                if (CheckedChanged != null)
                {
                    CheckedChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool ShowCheckbox
        {
            get { return m_showCheckbox; }
            set
            {
                m_showCheckbox = value;
                m_checkBox.Visible = value;
            }
        }

        public Color BorderColor { get; set; }
        public int BorderThickness { get; set; }
        public Color InsideColor { get; set; }
        public int Radius { get; set; }
    }

    /// <summary>
    /// A CheckBox shown as a switch.
    /// </summary>
    public class SwitchButton : CheckBox
    {
        public SwitchButton()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public Color BorderColor { get; set; }
        public bool TextEnabled { get; set; }
    }
}
