namespace Zalbemex.DbTools.Common.Forms
{
	/// <summary>
	/// Tells that the server components are older and the login may not upgrade them. Yes continues, No stops.
	/// </summary>
	public class UpgradePluginNotAllowForm : UpgradePluginForm
	{
		public UpgradePluginNotAllowForm(string pluginName)
			: base(pluginName, "The server components of {0} are older than this version of {0} and your login is not allowed to upgrade them. Ask a system administrator to open {0} once to upgrade them.\n\nDo you want to continue with the old server components?")
		{
		}
	}
}
