using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Zalbemex.DbTools.Tests")]
