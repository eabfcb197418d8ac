using System.Windows.Forms;

namespace Zalbemex.DbTools.Common.Forms
{
	/// <summary>
	/// Tells that the server components are older and the login may not upgrade them. Yes continues, No stops.
	/// </summary>
	public partial class UpgradePluginNotAllowForm : Form
	{
		public UpgradePluginNotAllowForm(string pluginName)
		{
			InitializeComponent();
			this.Text = pluginName;
			this.labelMessage.Text = string.Format(labelMessage.Text, pluginName);
		}
	}
}
