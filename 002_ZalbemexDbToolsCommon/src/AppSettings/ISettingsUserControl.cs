namespace Zalbemex.DbTools.Common.AppSettings
{
	/// <summary>
	/// A control in which a plug-in shows its settings.
	/// </summary>
	public interface ISettingsUserControl
	{
	}
}
