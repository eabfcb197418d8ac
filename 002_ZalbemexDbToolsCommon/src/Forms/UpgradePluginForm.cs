using System.Windows.Forms;

namespace Zalbemex.DbTools.Common.Forms
{
	/// <summary>
	/// Tells that the server components are newer than the plug-in. Yes continues, No stops.
	/// </summary>
	public partial class UpgradePluginForm : Form
	{
		public UpgradePluginForm(string pluginName)
			: this(pluginName, null)
		{
		}

		/// <summary>
		/// The same dialog with another message; {0} in it stands for the plug-in name.
		/// </summary>
		protected UpgradePluginForm(string pluginName, string message)
		{
			InitializeComponent();
			this.Name = GetType().Name;
			this.Text = pluginName;
			this.labelMessage.Text = string.Format(message ?? labelMessage.Text, pluginName);
		}
	}
}
