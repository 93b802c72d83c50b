using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TGMTcs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UI.Tests
{
    /// <summary>
    /// The forms are single instances, so they all live on one UI thread that pumps its messages
    /// for the whole run; the tests hand their steps to it and wait for the results.
    /// </summary>
    static class UiThread
    {
        private static Control s_invoker;

        static UiThread()
        {
            // The thread fills a local: a static field would wait for this constructor to end.
            ManualResetEvent ready = new ManualResetEvent(false);
            Control invoker = null;
            Thread thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                invoker = new Control();
                invoker.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            s_invoker = invoker;
        }

        public static T Run<T>(Func<T> step)
        {
            return (T)s_invoker.Invoke(step);
        }

        public static void Run(Action step)
        {
            s_invoker.Invoke(step);
        }

        /// <summary>
        /// Checks condition on the UI thread until it holds, for at most the given seconds.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);

            while (!Run(condition))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        private static string s_startFolder;

        /// <summary>
        /// Loads the registry and ini file as Program.Main does, with searchDir set to a made folder
        /// that holds one face, then shows the main window once and waits for its first index run.
        /// Returns that folder.
        /// </summary>
        public static string ShowMainWindow()
        {
            if (s_startFolder == null)
            {
                string folder = MakeFolder();
                MakePicture(Path.Combine(folder, "start.png"), new Rectangle(150, 80, 100, 130));
                Run(() =>
                {
                    TGMTregistry.GetInstance().Init("UI.Tests");
                    TGMTini.GetInstance().LoadConfig("config.ini", "UI.Tests");
                    TGMTini.GetInstance().SaveValue("searchDir", folder);
                    FormMain.GetInstance().Show();
                });
                WaitFor(() => Message().StartsWith("Index created"));
                s_startFolder = folder;
            }

            return s_startFolder;
        }

        /// <summary>
        /// Runs step on the UI thread once form shows, as a user would act on a dialog.
        /// </summary>
        public static void WhenShown(Form form, Action step)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                if (form.Visible)
                {
                    timer.Dispose();
                    step();
                }
            };
            timer.Start();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static string Message()
        {
            return Run(() => Find<StatusStrip>(FormMain.GetInstance(), "statusStrip1").Items["lblMessage"].Text);
        }

        public static string MakeFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ui-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A blue 400x300 picture with a skin-coloured ellipse for each face.
        /// </summary>
        public static void MakePicture(string path, params Rectangle[] faces)
        {
            using (Bitmap bmp = new Bitmap(400, 300))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                using (Brush skin = new SolidBrush(Color.FromArgb(224, 172, 140)))
                {
                    g.Clear(Color.SteelBlue);

                    foreach (Rectangle face in faces)
                    {
                        g.FillEllipse(skin, face);
                    }
                }

                bmp.Save(path, path.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Jpeg);
            }
        }
    }
}
