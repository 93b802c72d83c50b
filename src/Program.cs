using FacialSDK;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using TGMTcs;
using Point = System.Drawing.Point;

namespace UI
{
    internal static class Program
    {


        #region Returning Person Recognition Variables

        // Model configuration for Yolo face detection
        public static string weightPath = "model/best_facedetect.onnx";  // Path to ONNX model file
        public static string classesPath = "model/facedetect.names";    // Path to class names file
        public static int inputWidth = 1024;      // Model input width (should match training size)
        public static int inputHeight = 1024;     // Model input height (should match training size)

        public static FacialSDK.YoloFace yoloFace = null;
        public static int minSize = 100;
        public static float minConfident = 0.8f;
        public static float EXPAND_RATIO = 1;
        public static bool indexCreated = false;
        /// <summary>
        /// Similarity threshold in percent. A result label turns green only when strictly above it,
        /// so exactly 70 stays red.
        /// </summary>
        public static int percent = 70;
        public static Searcher searcher = null;
        public static int numThread = 2;
        public static string input = Inputs.Webcam;
        public static string imagePath = "";
        public static int webcamIdx = -1;
        public static int resolutionIdx = -1;
        public static int selectFaceIdx = -1;

        public static string searchDir = "";
        public static string targetDir = "";
        #endregion
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both calls must run before any window is created; SetCompatibleTextRenderingDefault
            // throws once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                TGMTregistry.GetInstance().Init("FaceLook");
                // An exception from the registry init or this config load skips Application.Run,
                // so the form is never shown; the error is shown instead.
                TGMTini.GetInstance().LoadConfig("config.ini", "FaceLook");
                Application.Run(FormMain.GetInstance());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Có lỗi: " + ex.Message, "Thông báo.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
