using System;
using System.Runtime.InteropServices;

namespace Zalbemex.DbTools.Controls.ExplorerBar
{
	/// <summary>
	/// Declarations of the Windows theme API that the XP* controls call. They are reached only
	/// when the controls find visual styles on Windows NT 5.1 or later, never elsewhere.
	/// </summary>
	public class UxTheme
	{
		/// <summary>
		/// Theme class names passed to OpenThemeData.
		/// </summary>
		public class WindowClasses
		{
			public const string Edit = "EDIT";
			public const string ListView = "LISTVIEW";
			public const string TreeView = "TREEVIEW";
		}

		[DllImport("UxTheme.dll")]
		public static extern bool IsThemeActive();

		[DllImport("UxTheme.dll")]
		public static extern bool IsAppThemed();

		[DllImport("UxTheme.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr OpenThemeData(IntPtr hwnd, string classList);

		[DllImport("UxTheme.dll")]
		public static extern int CloseThemeData(IntPtr hTheme);

		[DllImport("UxTheme.dll")]
		public static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref RECT rect, ref RECT clipRect);
	}

	public class NativeMethods
	{
		/// <summary>
		/// The common controls version; cbSize must be set before the call. 0 means success.
		/// </summary>
		[DllImport("Comctl32.dll")]
		public static extern int DllGetVersion(ref DLLVERSIONINFO pdvi);
	}

	/// <summary>
	/// The same value also stands as WindowMessageFlags.WM_PRINT.
	/// </summary>
	public enum WindowsMessage
	{
		WM_PRINT = 0x0317
	}

	/// <summary>
	/// Theme part of a control border.
	/// </summary>
	public enum BORDERPARTS
	{
		BP_BORDER = 1
	}

	/// <summary>
	/// Theme states of a control border.
	/// </summary>
	public enum BORDERSTATES
	{
		BSS_NORMAL = 1,
		BSS_DISABLED = 2,
		BSS_READONLY = 3
	}
}
