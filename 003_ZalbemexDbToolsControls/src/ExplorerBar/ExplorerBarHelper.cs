/*
 * Win32 flag enums and sequential-layout structs for interop; struct fields keep their declared
 * order so marshaling matches the native layouts, and no code runs here.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

using Microsoft.Win32;

namespace Zalbemex.DbTools.Controls.ExplorerBar
{
	public enum SetErrorModeFlags
	{
		/// <summary>
		/// Values are single bits and can be OR-ed, e.g. SEM_FAILCRITICALERRORS |
		/// SEM_NOOPENFILEERRORBOX gives 0x8001.
		/// </summary>
		SEM_DEFAULT               =       0,
		SEM_FAILCRITICALERRORS    =       1,
		SEM_NOGPFAULTERRORBOX     =       2,
		SEM_NOALIGNMENTFAULTEXCEPT=       4,
		SEM_NOOPENFILEERRORBOX    = 0x08000,
	}

	public enum LoadLibraryExFlags
	{
		DONT_RESOLVE_DLL_REFERENCES       = 0x00001,
		LOAD_LIBRARY_AS_DATAFILE          = 0x00002,
		LOAD_WITH_ALTERED_SEARCH_PATH     = 0x00008,
		LOAD_IGNORE_CODE_AUTHZ_LEVEL      = 0x00010,
	}

	public enum ImageStretchMode
	{
		Normal        =     0,
		Transparent   =     2,
		Tile          =     3,
		Horizontal    =     5,
		Stretch       =     6,
		ARGBImage	  =     7
	}

	/// <summary>
	/// Five ints make 20 bytes; cbSize carries that size to the native version query.
	/// </summary>
	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct DLLVERSIONINFO
	{
		public int cbSize;
		public int dwMajorVersion;
		public int dwMinorVersion;
		public int dwBuildNumber;
		public int dwPlatformID;
	}

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{ 
		/// <summary>
		/// These are edges, not sizes: width is right minus left, so 10 and 50 give 40.
		/// </summary>
		public int left;
		public int top;
		public int right;
		public int bottom;
	} 

	[Serializable, StructLayout(LayoutKind.Sequential)]
	public struct POINT 
	{ 
		public int x;
		public int y;
	} 

	/// <summary>
	/// Pack=2 places entries at byte offset 6, straight after the three shorts, with no padding.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=2)]
	internal struct ICONFILE
	{
		public short reserved;
		public short resourceType;
		public short iconCount;
		public ICONENTRY entries;
	}

	/// <summary>
	/// Sequential by default, totalling 16 bytes: four bytes, two shorts, two ints.
	/// </summary>
	internal struct ICONENTRY
	{
		public byte width;
		public byte height;
		public byte numColors;
		public byte reserved;
		public short numPlanes;
		public short bitsPerPixel;
		public int dataSize;
		public int dataOffset;
	}

	public enum WindowMessageFlags
	{
		WM_PRINT = 0x0317,
		WM_PRINTCLIENT = 0x0318
	}

	public enum WmPrintFlags
	{
		PRF_CHECKVISIBLE = 0x00000001,
		PRF_NONCLIENT = 0x00000002,
		PRF_CLIENT = 0x00000004,
		PRF_ERASEBKGND = 0x00000008,
		PRF_CHILDREN = 0x00000010,
		PRF_OWNED = 0x00000020
	}



}
