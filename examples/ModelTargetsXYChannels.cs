// The caller's part of UxoModelTargetsXYChannelsDlg, as a GX that models targets from each mag
// sensor's X and Y channels shows it: the arguments are the database's channels, and the first four
// are preselected, as a caller does from its settings. After OK it prints the four picked channels.
//
//   ModelTargetsXYChannels.exe LEFTX LEFTY RIGHTX RIGHTY [CHANNEL]...
using System;
using System.Windows.Forms;
using Ixritra.GX.CS.UXO;

namespace Ixritra.GX.CS.Examples
{
    public static class ModelTargetsXYChannels
    {
        [STAThread]
        public static void Main(string[] astrChannels)
        {
            using (UxoModelTargetsXYChannelsDlg dlg = new UxoModelTargetsXYChannelsDlg())
            {
                dlg.LeftMagSensor = "MagL";
                dlg.RightMagSensor = "MagR";
                dlg.SetChannels(astrChannels);
                dlg.LeftXChannel = astrChannels[0];
                dlg.LeftYChannel = astrChannels[1];
                dlg.RightXChannel = astrChannels[2];
                dlg.RightYChannel = astrChannels[3];
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Console.WriteLine($"{dlg.LeftXChannel} {dlg.LeftYChannel} {dlg.RightXChannel} {dlg.RightYChannel}");
                }
            }
        }
    }
}
