using System.Runtime.CompilerServices;

// The tests open data files through the factory's internal file path, without the file dialog.
[assembly: InternalsVisibleTo("Zalbemex.DbTools.Tests")]
