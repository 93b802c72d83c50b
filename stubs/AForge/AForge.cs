// Stand-in for AForge.Video and AForge.Video.DirectShow (the webcam), which no registry serves here.
// A webcam is a device, so this is a plain stand-in: it lists one camera when the environment
// variable CAMERA_PICTURE names a picture file, and that camera sends a copy of the picture as its
// frames, about every 100 ms on a background thread, until Stop.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;

namespace AForge.Video
{
    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; private set; }
    }

    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);
}

namespace AForge.Video.DirectShow
{
    using AForge.Video;

    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public FilterInfo(string name, string monikerString)
        {
            Name = name;
            MonikerString = monikerString;
        }

        public string Name { get; private set; }
        public string MonikerString { get; private set; }
    }

    public class FilterInfoCollection
    {
        private List<FilterInfo> m_filters = new List<FilterInfo>();

        public FilterInfoCollection(Guid category)
        {
            string picture = Environment.GetEnvironmentVariable("CAMERA_PICTURE");

            if (category == FilterCategory.VideoInputDevice && File.Exists(picture))
            {
                m_filters.Add(new FilterInfo("Camera (" + Path.GetFileName(picture) + ")", picture));
            }
        }

        public int Count
        {
            get { return m_filters.Count; }
        }

        public FilterInfo this[int index]
        {
            get { return m_filters[index]; }
        }
    }

    public class VideoCaptureDevice
    {
        private string m_picturePath;
        private Thread m_thread;
        private volatile bool m_running;

        public event NewFrameEventHandler NewFrame;

        public VideoCaptureDevice(string deviceMoniker)
        {
            m_picturePath = deviceMoniker;
        }

        public void Start()
        {
            if (m_running)
            {
                return;
            }

            m_running = true;
            m_thread = new Thread(Capture) { IsBackground = true };
            m_thread.Start();
        }

        /// <summary>
        /// Returns once the capture thread has sent its last frame.
        /// </summary>
        public void Stop()
        {
            m_running = false;

            if (m_thread != null && m_thread != Thread.CurrentThread)
            {
                m_thread.Join();
            }
        }

        private void Capture()
        {
            using (Bitmap picture = new Bitmap(m_picturePath))
            {
                while (m_running)
                {
                    using (Bitmap frame = new Bitmap(picture))
                    {
                        NewFrameEventHandler handler = NewFrame;

                        if (handler != null)
                        {
                            handler(this, new NewFrameEventArgs(frame));
                        }
                    }

                    Thread.Sleep(100);
                }
            }
        }
    }
}
