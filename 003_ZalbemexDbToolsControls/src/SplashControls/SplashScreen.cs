using System.Windows.Forms;

namespace Zalbemex.DbTools.Controls.SplashControls
{
    public class SplashScreen
    {
        /// <summary>
        /// True in a remote desktop (terminal server) session, where the charts turn off gradients.
        /// </summary>
        public static bool IsRemoteDesktop()
        {
            return SystemInformation.TerminalServerSession;
        }
    }
}
