/*
 * Drives the FormSelect and FormOption dialogs on the shared UI thread. Each test queues a step
 * with UiThread.WhenShown that acts on the controls once the dialog is visible, then blocks in
 * ShowDialog until that step's button click closes it. It then checks the DialogResult and the
 * static Program fields the dialog is expected to set. Those fields are shared by all tests, so
 * each test presets them first.
 */
using FacialSDK;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace UI.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Three 60x60 boxes side by side at x = 10, 120 and 230, all inside the 300x100 test
        /// bitmap; the tests sample colour on their left edges.
        /// </summary>
        private static readonly List<Box> BOXES = new List<Box>
        {
            new Box { rect = new Rectangle(10, 20, 60, 60) },
            new Box { rect = new Rectangle(120, 20, 60, 60) },
            new Box { rect = new Rectangle(230, 20, 60, 60) },
        };

        /// <summary>
        /// Selects row face in lstFace and clicks button. Before the click, look (if given) gets
        /// the picture shown in picImage. Returns what ShowDialog returned.
        /// </summary>
        private static DialogResult ChooseFace(Bitmap bmp, int face, string button, Action<Bitmap> look = null)
        {
            return UiThread.Run(() =>
            {
                FormSelect form = FormSelect.GetInstance();
                // The step must be queued before ShowDialog, because ShowDialog holds this UI call
                // until the dialog closes; the timer then ticks inside the dialog's modal loop.
                UiThread.WhenShown(form, () =>
                {
                    UiThread.Find<ListBox>(form, "lstFace").SelectedIndex = face;
                    // look runs before the click so it inspects the picture while the dialog is
                    // still open.
                    look?.Invoke((Bitmap)UiThread.Find<PictureBox>(form, "picImage").Image);
                    UiThread.Find<Button>(form, button).PerformClick();
                });
                return form.ShowDialog(bmp, BOXES);
            });
        }

        [Fact]
        public void SelectOkStoresTheChosenFaceAndDrawsItGreen()
        {
            Bitmap bmp = new Bitmap(300, 100);
            Program.selectFaceIdx = -1;

            // With row 1 selected, the middle box is expected green and the other two red, each
            // sampled at (left edge, 50), halfway down the box.
            DialogResult result = ChooseFace(bmp, 1, "btnOK", shown =>
            {
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(10, 50).ToArgb());
                Assert.Equal(Color.Green.ToArgb(), shown.GetPixel(120, 50).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(230, 50).ToArgb());
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(1, Program.selectFaceIdx);
            // The bitmap passed in still has transparent 0 at the middle box's edge, so the test
            // expects the boxes to be drawn on another image.
            Assert.Equal(0, bmp.GetPixel(120, 50).ToArgb());
        }

        [Fact]
        public void SelectCancelKeepsTheEarlierFace()
        {
            // Preset to 2 so the test can see that Cancel leaves the field unchanged.
            Program.selectFaceIdx = 2;

            Assert.Equal(DialogResult.Cancel, ChooseFace(new Bitmap(300, 100), 0, "btnCancel"));
            Assert.Equal(2, Program.selectFaceIdx);
        }

        [Fact]
        public void OptionListsTheCameraAndOkChoosesIt()
        {
            // CAMERA_PICTURE points at a picture with one face; the test expects the camera list
            // to hold only the entry "Camera (camera.png)".
            string picture = Path.Combine(UiThread.MakeFolder(), "camera.png");
            UiThread.MakePicture(picture, new Rectangle(150, 80, 100, 130));
            Environment.SetEnvironmentVariable("CAMERA_PICTURE", picture);
            Program.webcamIdx = -1;

            try
            {
                UiThread.Run(() =>
                {
                    FormOption form = FormOption.GetInstance();
                    UiThread.WhenShown(form, () =>
                    {
                        ComboBox cb_webcam = UiThread.Find<ComboBox>(form, "cb_webcam");
                        Assert.Equal("Camera (camera.png)", Assert.Single(cb_webcam.Items.Cast<object>()));
                        cb_webcam.SelectedIndex = 0;
                        UiThread.Find<Button>(form, "btnOK").PerformClick();
                    });
                    Assert.Equal(DialogResult.OK, form.ShowDialog());
                });
            }
            finally
            {
                // Cleared in finally so a failed assert cannot leave the variable set for later
                // tests.
                Environment.SetEnvironmentVariable("CAMERA_PICTURE", null);
            }

            Assert.Equal(0, Program.webcamIdx);
        }
    }
}
