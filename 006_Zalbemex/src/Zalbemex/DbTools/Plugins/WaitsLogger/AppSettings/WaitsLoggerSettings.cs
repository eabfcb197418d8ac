/*
 * Holds the WaitsLogger user settings as typed properties over the string-keyed store of the base
 * class. The SettingsProvider attribute sends loading and saving through
 * WaitsLoggerSettingsProvider, which only names its sub key and leaves the rest to
 * DbToolsRegistrySettingsProvider. Code reaches the values through the shared Default instance.
 * Each property reads and writes the store entry named like itself, and its DefaultSettingValue
 * attribute gives the value used when none is stored.
 */
namespace Zalbemex.DbTools.Plugins.WaitsLogger.AppSettings {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(WaitsLoggerSettingsProvider))]
    public sealed class WaitsLoggerSettings : Zalbemex.DbTools.Common.AppSettings.CustomAppSettingsBase {
        
        /// <summary>
        /// Created once, when the type is first used. Default returns this same object every time,
        /// so a change made through it is seen by all code that reads Default.
        /// </summary>
        private static WaitsLoggerSettings defaultInstance = new WaitsLoggerSettings();
        public WaitsLoggerSettings() : 
                base() {
        }
        
        public static WaitsLoggerSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// UserScopedSetting makes the value per user and writable. The indexer key must match the
        /// property name exactly, or the lookup fails.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::Zalbemex.DbTools.Common.PublishedNameAttribute("Normalize to hour")]
        public bool NormalizeToHour {
            get {
                // Unboxing cast: the stored object must be a bool, or this throws
                // InvalidCastException.
                return ((bool)(this["NormalizeToHour"]));
            }
            set {
                this["NormalizeToHour"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::Zalbemex.DbTools.Common.PublishedNameAttribute("ShowSunday")]
        public bool ShowSunday {
            get {
                return ((bool)(this["ShowSunday"]));
            }
            set {
                this["ShowSunday"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::Zalbemex.DbTools.Common.PublishedNameAttribute("ShowSaturday")]
        public bool ShowSaturday {
            get {
                return ((bool)(this["ShowSaturday"]));
            }
            set {
                this["ShowSaturday"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::Zalbemex.DbTools.Common.PublishedNameAttribute("HourFilterFrom")]
        public int HourFilterFrom {
            get {
                // The defaults 0 and 24 set the hour filter. Nothing here checks that From is
                // below To, or that either value lies between 0 and 24.
                return ((int)(this["HourFilterFrom"]));
            }
            set {
                this["HourFilterFrom"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("24")]
        [global::Zalbemex.DbTools.Common.PublishedNameAttribute("HourFilterTo")]
        public int HourFilterTo {
            get {
                return ((int)(this["HourFilterTo"]));
            }
            set {
                this["HourFilterTo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::Zalbemex.DbTools.Common.PublishedNameAttribute("RefreshOnlineGraphics")]
        public int RefreshOnlineGraphics {
            get {
                return ((int)(this["RefreshOnlineGraphics"]));
            }
            set {
                this["RefreshOnlineGraphics"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        [global::Zalbemex.DbTools.Common.PublishedNameAttribute("HistoryOnlineGraphics")]
        public int HistoryOnlineGraphics {
            get {
                return ((int)(this["HistoryOnlineGraphics"]));
            }
            set {
                this["HistoryOnlineGraphics"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::Zalbemex.DbTools.Common.PublishedNameAttribute("DisplayNetwork")]
        public bool DisplayNetwork {
            get {
                return ((bool)(this["DisplayNetwork"]));
            }
            set {
                this["DisplayNetwork"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::Zalbemex.DbTools.Common.PublishedNameAttribute("Owner login name")]
        public string OwnerLoginName {
            get {
                // Defaults to an empty string; the cast also lets a stored null through unchanged.
                return ((string)(this["OwnerLoginName"]));
            }
            set {
                this["OwnerLoginName"] = value;
            }
        }
    }
}

namespace Zalbemex.DbTools.Plugins.WaitsLogger.AppSettings {
    
    
    /// <summary>
    /// Gives the base provider its sub key. Changing the returned text would make settings be read
    /// and written under a different key, leaving the values stored before behind.
    /// </summary>
    public class WaitsLoggerSettingsProvider : Zalbemex.DbTools.Common.AppSettings.DbToolsRegistrySettingsProvider {
        
        public override string SubKey() {
            return "WaitsLogger";
        }
    }
}
