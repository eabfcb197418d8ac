using System.Runtime.CompilerServices;

// The tests reach the plug-in's internal data (WaitsData, the online samples).
[assembly: InternalsVisibleTo("Zalbemex.DbTools.Tests")]
