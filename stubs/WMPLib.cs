// Stand-in for WMPLib, the COM interop of Windows Media Player, which Mono can't host: play() prints
// the clip that it would play, or that it can't open the file.
using System.IO;
using StandIn;

namespace WMPLib
{
    public class WindowsMediaPlayer
    {
        public WindowsMediaPlayer()
        {
            controls = new WMPControls(this);
        }

        public string URL { get; set; }

        public WMPControls controls { get; private set; }
    }

    public class WMPControls
    {
        readonly WindowsMediaPlayer player;

        internal WMPControls(WindowsMediaPlayer player)
        {
            this.player = player;
        }

        public void play()
        {
            GameHost.Print(File.Exists(player.URL) ? "audio: playing " + player.URL : "audio: can't open " + player.URL);
        }
    }
}
