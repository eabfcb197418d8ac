using Zalbemex.DbTools.Controls;

namespace Zalbemex.DbTools.Plugins.LockLogger
{
    /// <summary>
    /// Shown while the plug-in has neither a server connection nor a data file.
    /// </summary>
    public partial class Page1_NotConnected : PluginControlBaseCtrl
    {
        public Page1_NotConnected()
        {
            InitializeComponent();
        }

        public Page1_NotConnected(Plugin plugin)
            : base(plugin)
        {
            InitializeComponent();
        }
    }
}
