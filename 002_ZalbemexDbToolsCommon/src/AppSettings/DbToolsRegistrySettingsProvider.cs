using System;
using System.Collections.Specialized;
using System.Configuration;
using Microsoft.Win32;

namespace Zalbemex.DbTools.Common.AppSettings
{
	/// <summary>
	/// Keeps settings in the current user's registry under Software\Zalbemex\DbTools\&lt;SubKey()&gt;,
	/// one value per setting, in the setting's serialized form.
	/// </summary>
	public class DbToolsRegistrySettingsProvider : SettingsProvider
	{
		private const string RootKey = "Software\\Zalbemex\\DbTools";
		private string _applicationName = "DbTools";

		/// <summary>
		/// The key under RootKey that holds the settings of one settings class.
		/// </summary>
		public virtual string SubKey()
		{
			return string.Empty;
		}

		public override string ApplicationName
		{
			get { return _applicationName; }
			set { _applicationName = value; }
		}

		/// <summary>
		/// ApplicationSettingsBase creates the provider of a SettingsProviderAttribute and
		/// initializes it with no name.
		/// </summary>
		public override void Initialize(string name, NameValueCollection config)
		{
			base.Initialize(string.IsNullOrEmpty(name) ? GetType().Name : name, config);
		}

		private string KeyPath
		{
			get
			{
				string subKey = SubKey();
				return string.IsNullOrEmpty(subKey) ? RootKey : RootKey + "\\" + subKey;
			}
		}

		public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
		{
			SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath, false))
			{
				foreach (SettingsProperty property in collection)
				{
					SettingsPropertyValue value = new SettingsPropertyValue(property);
					object stored = key == null ? null : key.GetValue(property.Name);
					// A setting not stored yet keeps the default of its property.
					if (stored != null)
					{
						value.SerializedValue = stored;
						value.IsDirty = false;
					}
					values.Add(value);
				}
			}
			return values;
		}

		public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
			{
				foreach (SettingsPropertyValue value in collection)
				{
					if (!value.IsDirty)
						continue;
					object serialized = value.SerializedValue;
					if (serialized == null)
						key.DeleteValue(value.Name, false);
					else if (serialized is byte[])
						key.SetValue(value.Name, serialized, RegistryValueKind.Binary);
					else
						key.SetValue(value.Name, serialized.ToString(), RegistryValueKind.String);
				}
			}
		}
	}
}
