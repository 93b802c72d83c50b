/*
 * Checks two things about the main window. Once UiThread.ShowMainWindow has shown it, it should
 * host the watcher page, have indexed the saved folder, and colour its status line by kind of
 * message. Started as a separate UI.exe process under mono with an unusable home, it should stay
 * open rather than exit.
 */
using System;
using System.Diagnostics;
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
            // The window is shown once per run, and the folder returned holds start.png, so
            // start.bin must come from that first index run.
            string folder = UiThread.ShowMainWindow();

            UiThread.Run(() =>
            {
                FormMain main = FormMain.GetInstance();
                // Assert.Same: the panel must hold the FormWatcher singleton itself, not a copy.
                Assert.Same(FormWatcher.GetInstance(), UiThread.Find<Panel>(main, "panelPage").Controls[0]);
                Assert.True(File.Exists(Path.Combine(folder, "start.bin")));

                ToolStripItem label = UiThread.Find<StatusStrip>(main, "statusStrip1").Items["lblMessage"];
                // An error turns the label red, and the message that follows must restore
                // ControlText, so the colour does not stick.
                main.PrintError("lỗi");
                Assert.Equal("lỗi", label.Text);
                Assert.Equal(Color.Red, label.ForeColor);
                main.PrintMessage("xong");
                Assert.Equal("xong", label.Text);
                Assert.Equal(SystemColors.ControlText, label.ForeColor);
            });
        }

        [Fact]
        public void StartThatFailsWaitsWithTheErrorShown()
        {
            // A file for a home folder: the registry can't be made under it.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UI.exe") + "\"") { UseShellExecute = false };
            // GetTempFileName creates an empty file, so HOME names a file rather than a folder.
            info.EnvironmentVariables["HOME"] = Path.GetTempFileName();

            using (Process process = Process.Start(info))
            {
                // The message box keeps it open; without it, the program closed at once.
                bool closed = process.WaitForExit(5000);

                // Killed before the assert so the process does not outlive the test.
                if (!closed)
                {
                    process.Kill();
                }

                // The test passes only if the process is still running after 5 seconds.
                Assert.False(closed);
            }
        }
    }
}
