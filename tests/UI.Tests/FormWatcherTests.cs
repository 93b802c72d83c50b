/*
 * Exercises the watcher page against temp folders of generated pictures. The helpers point it at a
 * folder and toggle btnDetect, whose text reads "Start" or "Stop". They wait for the status line
 * to begin "Index created", then read the list rows and the .bin file written next to each
 * picture. The watcher is one instance shared with the main window and every test, so each test
 * stops and re-points it before use.
 */
using FacialSDK;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace UI.Tests
{
    public class FormWatcherTests
    {
        /// <summary>
        /// LEFT_FACE lies left of RIGHT_FACE, so tests can check the order of boxes in a .bin;
        /// detected boxes are compared within 3 pixels.
        /// </summary>
        private static readonly Rectangle FACE = new Rectangle(150, 80, 100, 130);
        private static readonly Rectangle LEFT_FACE = new Rectangle(40, 60, 90, 120);
        private static readonly Rectangle RIGHT_FACE = new Rectangle(250, 90, 100, 120);

        private static FormWatcher Watcher
        {
            get { return FormWatcher.GetInstance(); }
        }

        /// <summary>
        /// Each click toggles between starting and stopping.
        /// </summary>
        private static void PressDetect()
        {
            UiThread.Run(() => UiThread.Find<Button>(Watcher, "btnDetect").PerformClick());
        }

        /// <summary>
        /// Points the watcher at folder, stops it and starts it, and waits for the index run.
        /// </summary>
        private static void IndexFolder(string folder)
        {
            SelectFolder(folder);
            StartAndWait();
        }

        /// <summary>
        /// Stops the watcher and points it at folder.
        /// </summary>
        private static void SelectFolder(string folder)
        {
            UiThread.ShowMainWindow();
            UiThread.Run(() =>
            {
                // Stops only when running; clicking on "Start" would begin a run on the old
                // folder.
                if (UiThread.Find<Button>(Watcher, "btnDetect").Text == "Stop")
                {
                    UiThread.Find<Button>(Watcher, "btnDetect").PerformClick();
                }

                UiThread.Find<TGMTcontrols.BrowseDir>(Watcher, "txt_inputDir").Text = folder;
            });
        }

        private static void StartAndWait()
        {
            // Clears the status first, so the WaitFor below cannot match the "Index created"
            // message left by an earlier run.
            UiThread.Run(() => FormMain.GetInstance().PrintMessage(""));
            PressDetect();
            UiThread.WaitFor(() => UiThread.Message().StartsWith("Index created"));
        }

        /// <summary>
        /// The row of path: its "Num face" cell, or null when it has none or there is no row.
        /// </summary>
        private static string Cell(string path)
        {
            return UiThread.Run(() =>
            {
                // SubItems[1] holds the full path; the third cell exists only once the picture has
                // been handled.
                ListViewItem row = UiThread.Find<ListView>(Watcher, "lstImage").Items.Cast<ListViewItem>()
                    .FirstOrDefault(item => item.SubItems[1].Text == path);
                return row == null || row.SubItems.Count < 3 ? null : row.SubItems[2].Text;
            });
        }

        /// <summary>
        /// Reads an Int32 count, then four Int32 per box in X, Y, Width, Height order; e.g. 1, 150,
        /// 80, 100, 130 gives a single box equal to FACE.
        /// </summary>
        private static List<Rectangle> ReadBin(string binPath)
        {
            List<Rectangle> boxes = new List<Rectangle>();

            using (BinaryReader reader = new BinaryReader(File.OpenRead(binPath)))
            {
                int count = reader.ReadInt32();

                for (int c = 0; c < count; c++)
                {
                    boxes.Add(new Rectangle(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32()));
                }
            }

            return boxes;
        }

        private static void AssertNear(Rectangle expected, Rectangle actual)
        {
            // Comparing Right and Bottom also bounds size; e.g. actual (151, 80, 98, 130) passes
            // against FACE, since its right edge is 249 against 250.
            Assert.True(Math.Abs(expected.X - actual.X) <= 3 && Math.Abs(expected.Y - actual.Y) <= 3
                && Math.Abs(expected.Right - actual.Right) <= 3 && Math.Abs(expected.Bottom - actual.Bottom) <= 3,
                expected + " != " + actual);
        }

        [Fact]
        public void IndexWritesTheFacesOfEachPictureAndCountsThem()
        {
            string folder = UiThread.MakeFolder();
            string one = Path.Combine(folder, "one.jpg"), two = Path.Combine(folder, "two.png");
            string done = Path.Combine(folder, "done.png"), bad = Path.Combine(folder, "bad.jpg");
            UiThread.MakePicture(one, FACE);
            UiThread.MakePicture(two, RIGHT_FACE, LEFT_FACE);
            UiThread.MakePicture(done, FACE);
            // A one-byte done.bin already exists, so done.png should show "Exist" and its .bin
            // must stay unchanged.
            File.WriteAllBytes(Path.Combine(folder, "done.bin"), new byte[] { 7 });
            // bad.jpg holds text, so its row should start with "Lỗi" and it should get no .bin.
            File.WriteAllText(bad, "not a picture");

            IndexFolder(folder);

            // The count is pictures newly indexed, not faces: one.jpg and two.png make 2, though
            // they hold 3 faces.
            Assert.Equal("Index created with 2 embeddings", UiThread.Message());
            Assert.Equal("1", Cell(one));
            Assert.Equal("2", Cell(two));
            Assert.Equal("Exist", Cell(done));
            Assert.StartsWith("Lỗi", Cell(bad));
            AssertNear(FACE, ReadBin(Path.Combine(folder, "one.bin")).Single());
            List<Rectangle> boxes = ReadBin(Path.Combine(folder, "two.bin"));
            Assert.Equal(2, boxes.Count);
            // Boxes are expected left to right, although MakePicture drew RIGHT_FACE first.
            AssertNear(LEFT_FACE, boxes[0]);
            AssertNear(RIGHT_FACE, boxes[1]);
            Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(Path.Combine(folder, "done.bin")));
            Assert.False(File.Exists(Path.Combine(folder, "bad.bin")));
        }

        [Fact]
        public void StartAfterStopScansTheFolderAnew()
        {
            string folder = UiThread.MakeFolder();
            string first = Path.Combine(folder, "first.png"), added = Path.Combine(folder, "added.png");
            UiThread.MakePicture(first, FACE);
            IndexFolder(folder);

            // Stops the first run, then adds a picture while stopped, so at restart only added.png
            // lacks a .bin and first.png shows "Exist".
            PressDetect();
            UiThread.MakePicture(added, LEFT_FACE, RIGHT_FACE);
            StartAndWait();

            Assert.Equal("Index created with 1 embeddings", UiThread.Message());
            Assert.Equal("Exist", Cell(first));
            Assert.Equal("2", Cell(added));
            Assert.Equal(2, ReadBin(Path.Combine(folder, "added.bin")).Count);
        }

        [Fact]
        public void StopEndsTheIndexRunAndStartAfterItIndexesTheRest()
        {
            string folder = UiThread.MakeFolder();

            // Forty pictures keep the run going long enough to be stopped part way.
            for (int c = 0; c < 40; c++)
            {
                UiThread.MakePicture(Path.Combine(folder, c + ".png"), FACE);
            }

            SelectFolder(folder);
            PressDetect();
            // Waits for at least one .bin, so the Stop lands mid-run rather than before any work.
            UiThread.WaitFor(() => Directory.GetFiles(folder, "*.bin").Length > 0);
            UiThread.Run(() =>
            {
                Button btnDetect = UiThread.Find<Button>(Watcher, "btnDetect");
                btnDetect.PerformClick();
                // Start is ignored while the stopped run finishes the pictures it handed out.
                btnDetect.PerformClick();
                Assert.Equal("Start", btnDetect.Text);
            });
            // Even a stopped run ends with the "Index created" message.
            UiThread.WaitFor(() => UiThread.Message().StartsWith("Index created"));
            int indexed = Directory.GetFiles(folder, "*.bin").Length;
            Assert.True(indexed < 40, indexed + " of 40 indexed after Stop");

            StartAndWait();
            // The restart indexes only pictures without a .bin; e.g. 12 done before Stop gives
            // "Index created with 28 embeddings".
            Assert.Equal("Index created with " + (40 - indexed) + " embeddings", UiThread.Message());
            Assert.Equal(40, Directory.GetFiles(folder, "*.bin").Length);
        }

        [Fact]
        public void CreateEmbeddingWritesTheSelectedRowAnew()
        {
            string folder = UiThread.MakeFolder();
            string picture = Path.Combine(folder, "face.png"), bin = Path.Combine(folder, "face.bin");
            UiThread.MakePicture(picture, FACE);
            IndexFolder(folder);
            // Overwrites the .bin with four zero bytes, a count of 0, so a rewritten file can be
            // told apart.
            File.WriteAllBytes(bin, new byte[4]);

            UiThread.Run(() =>
            {
                ListView lstImage = UiThread.Find<ListView>(Watcher, "lstImage");
                lstImage.Items.Cast<ListViewItem>().Single(item => item.SubItems[1].Text == picture).Selected = true;
                UiThread.Find<TGMTcontrols.DefaultButton>(Watcher, "btn_createEmbedding").PerformClick();
                // Still 3 cells: the count cell is replaced, not appended.
                Assert.Equal(3, lstImage.SelectedItems[0].SubItems.Count);
            });

            Assert.Equal("1", Cell(picture));
            AssertNear(FACE, ReadBin(bin).Single());
        }

        [Fact]
        public void NewPicturesAreIndexedWhileWatchingAndNotAfterStop()
        {
            string folder = UiThread.MakeFolder(), source = UiThread.MakeFolder();
            UiThread.MakePicture(Path.Combine(folder, "old.png"), FACE);
            UiThread.MakePicture(Path.Combine(source, "new.png"), LEFT_FACE, RIGHT_FACE);
            IndexFolder(folder);

            string copied = Path.Combine(folder, "new.png");
            File.Copy(Path.Combine(source, "new.png"), copied);
            // The copy is picked up by watching, not by a run, so the test waits up to 10 seconds
            // for its row.
            UiThread.WaitFor(() => Cell(copied) == "2", 10);
            Assert.Equal(2, ReadBin(Path.Combine(folder, "new.bin")).Count);

            PressDetect();
            string late = Path.Combine(folder, "late.png");
            File.Copy(Path.Combine(source, "new.png"), late);
            // A fixed wait, since after Stop no row or .bin should ever appear to wait for.
            Thread.Sleep(2000);
            Assert.Null(Cell(late));
            Assert.False(File.Exists(Path.Combine(folder, "late.bin")));
        }
    }
}
