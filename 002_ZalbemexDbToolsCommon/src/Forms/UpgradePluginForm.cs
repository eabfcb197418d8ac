using System.Windows.Forms;

namespace Zalbemex.DbTools.Common.Forms
{
	/// <summary>
	/// Tells that the server components are newer than the plug-in. Yes continues, No stops.
	/// </summary>
	public partial class UpgradePluginForm : Form
	{
		public UpgradePluginForm(string pluginName)
		{
			InitializeComponent();
			this.Text = pluginName;
			this.labelMessage.Text = string.Format(labelMessage.Text, pluginName);
		}
	}
}
