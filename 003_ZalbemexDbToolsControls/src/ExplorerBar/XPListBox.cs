namespace Zalbemex.DbTools.Controls.ExplorerBar
{
	using System;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

	/// <summary>
	/// A listbox control that implements XP rendering.
	/// </summary>
	public class XPListBox: ListBox {
		/// <summary>
		/// Cached so WndProc does not query the OS and theme state on every message. It is
		/// refreshed when the system colors change, which also happens when the theme is switched.
		/// </summary>
		private bool visualStylesEnabled;

		/// <summary>
		/// Initializes a new instance of the XPListBox class.  
		/// </summary>
		public XPListBox() {
			this.visualStylesEnabled = VisualStylesEnabled;			
		}
		
		/// <summary>
		/// Called when the system colors change.
		/// </summary>
		/// <param name="e">An EventArgs object that contains the empty event data.</param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged (e);
			this.visualStylesEnabled = this.VisualStylesEnabled;
		}

		/// <summary>
		/// Gets a value indicating whether visual styles are enabled for this application.
		/// </summary>
		protected bool VisualStylesEnabled	
		{
			get 	
			{ 
				OperatingSystem OS = Environment.OSVersion;

				// Themes exist only on NT 5.1 and later. Older systems return false without
				// calling into UxTheme.
				if (OS.Platform == PlatformID.Win32NT 
					&& ((OS.Version.Major == 5 && OS.Version.Minor >= 1) || OS.Version.Major > 5)) 
				{
					if (UxTheme.IsThemeActive() && UxTheme.IsAppThemed()) 
					{
						DLLVERSIONINFO DllVersionInfo;
						DllVersionInfo = new DLLVERSIONINFO();
						DllVersionInfo.cbSize = Marshal.SizeOf(typeof(DLLVERSIONINFO));
						// cbSize must be set before the call. Only a major version above 5 counts
						// as themed, and a failed call falls through to false.
						if (NativeMethods.DllGetVersion(ref DllVersionInfo) == 0) 
							return DllVersionInfo.dwMajorVersion > 5;						
					}
				}
				return false;				
			} 
		}
		
		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows Message to process. </param>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// The base handler runs first, so the themed border is drawn over what it printed.
			base.WndProc (ref m);					
			// only paint XP style if needed
			if (!this.visualStylesEnabled || this.BorderStyle != BorderStyle.Fixed3D) return;			

			if (m.Msg == (int)WindowsMessage.WM_PRINT) {				
				// Bit 2 is PRF_NONCLIENT. Without it the caller did not ask for the border, so
				// nothing is drawn.
				if ((m.LParam.ToInt32() & (int)WmPrintFlags.PRF_NONCLIENT) == (int)WmPrintFlags.PRF_NONCLIENT) // non-client area requested
				{
					// The list box borrows the Edit theme class for its border.
					IntPtr hTheme = UxTheme.OpenThemeData(this.Handle, UxTheme.WindowClasses.Edit);
					if (hTheme != IntPtr.Zero)  {						
						int Part = (int)BORDERPARTS.BP_BORDER;
						int State = (int)BORDERSTATES.BSS_NORMAL;							

						// get the size of the border
						RECT BorderSize = new RECT();
						// This is the whole window in window coordinates, for example
						// (0,0)-(120,80) for a 120x80 box. Each strip below is passed as the clip
						// rectangle, so only a 2-pixel band on each edge is painted and the client
						// area is left alone.
						BorderSize.right = this.Width;
						BorderSize.bottom = this.Height;

						// get the frame around the bounding rectangle
						RECT rect = new RECT();

						// Left
						rect.left = BorderSize.left;
						rect.top = BorderSize.top;
						rect.right = BorderSize.left + 2;
						rect.bottom = BorderSize.bottom;
						UxTheme.DrawThemeBackground(hTheme, m.WParam, Part, State, ref BorderSize, ref rect);
					
						// Top
						rect.left = BorderSize.left;
						rect.top = BorderSize.top;
						rect.right = BorderSize.right;
						rect.bottom = BorderSize.top + 2;
						UxTheme.DrawThemeBackground(hTheme, m.WParam, Part, State, ref BorderSize, ref rect);
					
						// Right
						rect.left = BorderSize.right - 2;
						rect.top = BorderSize.top;
						rect.right = BorderSize.right;
						rect.bottom = BorderSize.bottom;
						UxTheme.DrawThemeBackground(hTheme, m.WParam, Part, State, ref BorderSize, ref rect);
					
						// Bottom
						rect.left = BorderSize.left;
						rect.top = BorderSize.bottom - 2;
						rect.right = BorderSize.right;
						rect.bottom = BorderSize.bottom;
						UxTheme.DrawThemeBackground(hTheme, m.WParam, Part, State, ref BorderSize, ref rect);
					}
					UxTheme.CloseThemeData(hTheme);
				}				
			}
		}
	}
}
