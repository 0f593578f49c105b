// Stand-in for the Windows Media Player ActiveX control, a media device that can't run here.
// Setting URL reads the MP4's mvhd box for the media's duration; once played, the position follows
// the clock. It shows only the URL and the position.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using WMPLib;

namespace WMPLib
{
    /// <summary>
    /// Only three states exist here, and the shown code sets only Undefined and Playing. The real
    /// WMPLib enumeration also has Stopped, Buffering, MediaEnded and others, reached as the real
    /// player moves through them.
    /// </summary>
    public enum WMPPlayState { wmppsUndefined = 0, wmppsPaused = 2, wmppsPlaying = 3 }

    public class WMPMedia
    {
        public double duration { get; internal set; }
    }

    public class WMPControls
    {
        internal AxWMPLib.AxWindowsMediaPlayer player;
        double position;
        DateTime setAt;

        public double currentPosition
        {
            get
            {
                double played = player.playState == WMPPlayState.wmppsPlaying ? (DateTime.Now - setAt).TotalSeconds : 0;
                return Math.Min(position + played, player.currentMedia.duration);
            }
            set
            {
                position = value;
                setAt = DateTime.Now;
            }
        }

        public void play()
        {
            currentPosition = currentPosition;
            player.Play();
        }
    }
}

namespace AxWMPLib
{
    /// <summary>
    /// This is empty here, whereas the real event argument carries a newState field, so a handler
    /// can only learn the state from playState.
    /// </summary>
    public class _WMPOCXEvents_PlayStateChangeEvent { }

    public class _WMPOCXEvents_BufferingEvent { }

    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);

    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        string url;
        Timer timer = new Timer { Interval = 1000 };

        public AxWindowsMediaPlayer()
        {
            Ctlcontrols = new WMPControls { player = this };
            timer.Tick += (sender, e) => Invalidate();
        }

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

        /// <summary>
        /// This only stores the value, whereas AxHost's OcxState setter applies the saved state to
        /// the ActiveX control.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public WMPControls Ctlcontrols { get; }

        public WMPMedia currentMedia { get; private set; }

        public WMPPlayState playState { get; private set; }

        public string URL
        {
            get { return url; }
            set
            {
                url = value;
                currentMedia = new WMPMedia { duration = ReadDuration(value) };
                playState = WMPPlayState.wmppsUndefined;
                Ctlcontrols.currentPosition = 0;
                Invalidate();
            }
        }

        internal void Play()
        {
            playState = WMPPlayState.wmppsPlaying;
            timer.Start();
            PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent());
        }

        // The duration is the mvhd box's, inside the moov box: its duration over its timescale.
        static double ReadDuration(string url)
        {
            using (BinaryReader reader = new BinaryReader(WebRequest.Create(url).GetResponse().GetResponseStream()))
            {
                while (true)
                {
                    long size = ReadNumber(reader, 4);
                    string type = Encoding.ASCII.GetString(reader.ReadBytes(4));
                    if (type == "mvhd")
                    {
                        int version = reader.ReadByte();
                        reader.ReadBytes(version == 1 ? 19 : 11);
                        long timescale = ReadNumber(reader, 4);
                        return (double)ReadNumber(reader, version == 1 ? 8 : 4) / timescale;
                    }
                    if (type != "moov")
                        reader.ReadBytes((int)size - 8);
                }
            }
        }

        static long ReadNumber(BinaryReader reader, int bytes)
        {
            long number = 0;
            foreach (byte b in reader.ReadBytes(bytes))
                number = number << 8 | b;
            return number;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.Black);
            if (currentMedia != null)
                e.Graphics.DrawString($"{url}\n{Ctlcontrols.currentPosition:0} / {currentMedia.duration:0} s", Font, Brushes.White, 10, 10);
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
