namespace Zalbemex.DbTools.Plugins.LockLogger {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zalbemex.DbTools.Plugins.LockLogger.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Caption_CancelInstallationPrompt {
            get {
                return ResourceManager.GetString("Caption_CancelInstallationPrompt", resourceCulture);
            }
        }
        
        internal static string Caption_Install {
            get {
                return ResourceManager.GetString("Caption_Install", resourceCulture);
            }
        }
        
        internal static string Caption_Installation {
            get {
                return ResourceManager.GetString("Caption_Installation", resourceCulture);
            }
        }
        
        internal static string Caption_InstallationCompleted {
            get {
                return ResourceManager.GetString("Caption_InstallationCompleted", resourceCulture);
            }
        }
        
        internal static string Caption_InstallationErrors {
            get {
                return ResourceManager.GetString("Caption_InstallationErrors", resourceCulture);
            }
        }
        
        internal static string Caption_InstallingCommonObjects {
            get {
                return ResourceManager.GetString("Caption_InstallingCommonObjects", resourceCulture);
            }
        }
        
        internal static string Caption_InstallingDeadlockMonitor {
            get {
                return ResourceManager.GetString("Caption_InstallingDeadlockMonitor", resourceCulture);
            }
        }
        
        internal static string Caption_InstallingLockMonitor {
            get {
                return ResourceManager.GetString("Caption_InstallingLockMonitor", resourceCulture);
            }
        }
        
        internal static string Caption_InstallingPreparing {
            get {
                return ResourceManager.GetString("Caption_InstallingPreparing", resourceCulture);
            }
        }
        
        internal static string Caption_SaveAsImage {
            get {
                return ResourceManager.GetString("Caption_SaveAsImage", resourceCulture);
            }
        }
        
        internal static string Caption_ViewLocks {
            get {
                return ResourceManager.GetString("Caption_ViewLocks", resourceCulture);
            }
        }
        
        internal static string Error_LockDelayValueError {
            get {
                return ResourceManager.GetString("Error_LockDelayValueError", resourceCulture);
            }
        }
        
        internal static string Error_SqlAgentIsNotRunning {
            get {
                return ResourceManager.GetString("Error_SqlAgentIsNotRunning", resourceCulture);
            }
        }
        
        internal static string Message_InstallationErrorSummary {
            get {
                return ResourceManager.GetString("Message_InstallationErrorSummary", resourceCulture);
            }
        }
        
        internal static string Message_IsInstalled {
            get {
                return ResourceManager.GetString("Message_IsInstalled", resourceCulture);
            }
        }
        
        internal static string Message_NotInstalled {
            get {
                return ResourceManager.GetString("Message_NotInstalled", resourceCulture);
            }
        }
        
        internal static string Message_ServerComponenWasUpgraded {
            get {
                return ResourceManager.GetString("Message_ServerComponenWasUpgraded", resourceCulture);
            }
        }
        
        internal static string Message_SqlServerRestartRequired {
            get {
                return ResourceManager.GetString("Message_SqlServerRestartRequired", resourceCulture);
            }
        }
        
        internal static string Message_UninstallPrompt {
            get {
                return ResourceManager.GetString("Message_UninstallPrompt", resourceCulture);
            }
        }
        
        internal static string Message_UninstallationError {
            get {
                return ResourceManager.GetString("Message_UninstallationError", resourceCulture);
            }
        }
        
        internal static string PLUGIN_NAME {
            get {
                return ResourceManager.GetString("PLUGIN_NAME", resourceCulture);
            }
        }
        
        internal static string Text_SaveAsImageFilter {
            get {
                return ResourceManager.GetString("Text_SaveAsImageFilter", resourceCulture);
            }
        }
        
        internal static string Tooltip_ClickHereToOpenFilterEditor {
            get {
                return ResourceManager.GetString("Tooltip_ClickHereToOpenFilterEditor", resourceCulture);
            }
        }
        
        internal static string Warning_SqlFlagsAreNotSet {
            get {
                return ResourceManager.GetString("Warning_SqlFlagsAreNotSet", resourceCulture);
            }
        }
    }
}
