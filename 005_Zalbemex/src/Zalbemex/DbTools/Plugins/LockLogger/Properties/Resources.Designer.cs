namespace Zalbemex.DbTools.Plugins.LockLogger.Properties
{
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class Resources
	{
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources()
		{
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zalbemex.DbTools.Plugins.LockLogger.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
		
		internal static System.Drawing.Bitmap Arrange
		{
			get
			{
				object obj = ResourceManager.GetObject("Arrange", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ArrowDown
		{
			get
			{
				object obj = ResourceManager.GetObject("ArrowDown", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ButtonCollapsed
		{
			get
			{
				object obj = ResourceManager.GetObject("ButtonCollapsed", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ButtonExpanded
		{
			get
			{
				object obj = ResourceManager.GetObject("ButtonExpanded", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap CheckAll
		{
			get
			{
				object obj = ResourceManager.GetObject("CheckAll", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Circle1
		{
			get
			{
				object obj = ResourceManager.GetObject("Circle1", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Circle2
		{
			get
			{
				object obj = ResourceManager.GetObject("Circle2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Circle3
		{
			get
			{
				object obj = ResourceManager.GetObject("Circle3", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Circle4
		{
			get
			{
				object obj = ResourceManager.GetObject("Circle4", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Circle5
		{
			get
			{
				object obj = ResourceManager.GetObject("Circle5", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Collapsed
		{
			get
			{
				object obj = ResourceManager.GetObject("Collapsed", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap data_refresh
		{
			get
			{
				object obj = ResourceManager.GetObject("data_refresh", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap date_time_preferences
		{
			get
			{
				object obj = ResourceManager.GetObject("date_time_preferences", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap DD_Preferences
		{
			get
			{
				object obj = ResourceManager.GetObject("DD_Preferences", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Deadlocks
		{
			get
			{
				object obj = ResourceManager.GetObject("Deadlocks", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Deadlocks24x24
		{
			get
			{
				object obj = ResourceManager.GetObject("Deadlocks24x24", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap deinstall
		{
			get
			{
				object obj = ResourceManager.GetObject("deinstall", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap DeinstallScript
		{
			get
			{
				object obj = ResourceManager.GetObject("DeinstallScript", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Excel
		{
			get
			{
				object obj = ResourceManager.GetObject("Excel", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Expanded
		{
			get
			{
				object obj = ResourceManager.GetObject("Expanded", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Filter2
		{
			get
			{
				object obj = ResourceManager.GetObject("Filter2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap hammer2
		{
			get
			{
				object obj = ResourceManager.GetObject("hammer2", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap LockOwner
		{
			get
			{
				object obj = ResourceManager.GetObject("LockOwner", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Icon Main
		{
			get
			{
				object obj = ResourceManager.GetObject("Main", resourceCulture);
				return ((System.Drawing.Icon)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap node
		{
			get
			{
				object obj = ResourceManager.GetObject("node", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap node_deleted
		{
			get
			{
				object obj = ResourceManager.GetObject("node_deleted", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap node_deleted_selected
		{
			get
			{
				object obj = ResourceManager.GetObject("node_deleted_selected", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap node_selected
		{
			get
			{
				object obj = ResourceManager.GetObject("node_selected", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap PageSetup
		{
			get
			{
				object obj = ResourceManager.GetObject("PageSetup", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Print
		{
			get
			{
				object obj = ResourceManager.GetObject("Print", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Refresh
		{
			get
			{
				object obj = ResourceManager.GetObject("Refresh", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap RefreshBig
		{
			get
			{
				object obj = ResourceManager.GetObject("RefreshBig", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Relationships
		{
			get
			{
				object obj = ResourceManager.GetObject("Relationships", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Run
		{
			get
			{
				object obj = ResourceManager.GetObject("Run", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap RunToCursor
		{
			get
			{
				object obj = ResourceManager.GetObject("RunToCursor", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap SaveImage
		{
			get
			{
				object obj = ResourceManager.GetObject("SaveImage", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Shesterenki
		{
			get
			{
				object obj = ResourceManager.GetObject("Shesterenki", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Stop
		{
			get
			{
				object obj = ResourceManager.GetObject("Stop", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Textbox
		{
			get
			{
				object obj = ResourceManager.GetObject("Textbox", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap UncheckAll
		{
			get
			{
				object obj = ResourceManager.GetObject("UncheckAll", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap WarningHS_Blinking
		{
			get
			{
				object obj = ResourceManager.GetObject("WarningHS_Blinking", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap wrench
		{
			get
			{
				object obj = ResourceManager.GetObject("wrench", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap Zoom
		{
			get
			{
				object obj = ResourceManager.GetObject("Zoom", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
		
		internal static System.Drawing.Bitmap ZoomOut
		{
			get
			{
				object obj = ResourceManager.GetObject("ZoomOut", resourceCulture);
				return ((System.Drawing.Bitmap)(obj));
			}
		}
	}
}
