using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace UI.Tests
{
    public class FormMainTests
    {
        [Fact]
        public void StartShowsTheWatcherPageOnTheSavedFolderAndPrintsInColour()
        {
            string folder = UiThread.ShowMainWindow();

            UiThread.Run(() =>
            {
                FormMain main = FormMain.GetInstance();
                Assert.Same(FormWatcher.GetInstance(), UiThread.Find<Panel>(main, "panelPage").Controls[0]);
                Assert.True(File.Exists(Path.Combine(folder, "start.bin")));

                ToolStripItem label = UiThread.Find<StatusStrip>(main, "statusStrip1").Items["lblMessage"];
                main.PrintError("lỗi");
                Assert.Equal("lỗi", label.Text);
                Assert.Equal(Color.Red, label.ForeColor);
                main.PrintMessage("xong");
                Assert.Equal("xong", label.Text);
                Assert.Equal(SystemColors.ControlText, label.ForeColor);
            });
        }
    }
}
