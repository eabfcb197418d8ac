using System.Configuration;

namespace Zalbemex.DbTools.Common.AppSettings
{
	/// <summary>
	/// Base of the DbTools settings classes. A derived class names its store with a
	/// SettingsProviderAttribute (a DbToolsRegistrySettingsProvider).
	/// </summary>
	public abstract class CustomAppSettingsBase : ApplicationSettingsBase
	{
		protected CustomAppSettingsBase()
		{
		}
	}
}
