/*
 * Two static string-to-int dictionaries, left uninitialized here, so each starts null.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace Zalbemex.DbTools.Controls.Png
{
    internal class PngImage
    {
        internal static Dictionary<string, int> Images;
        internal static Dictionary<string, int> ImageIndex;
    }
}
