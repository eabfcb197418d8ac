/*
 * Static helpers for a Dundas chart: save the chart as an image file picked in a save dialog,
 * remove a chart area and series by name, and build a series name not yet in use.
 * GetUniqueSeriesName checks each candidate with SeriesExists, which ignores case.
 * DeleteChartObject matches names case-sensitively.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace Dundas.Charting.Utilities
{
    internal class ChartUtilities
    {
        public static void SaveAsImage(Chart chart)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = Zalbemex.DbTools.Plugins.LockLogger.Strings.Caption_SaveAsImage;
            sfd.Filter = Zalbemex.DbTools.Plugins.LockLogger.Strings.Text_SaveAsImageFilter;

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // The dialog's FilterIndex is 1-based, so keys 1 to 8 must follow the order of the
                // entries in the filter string. An index with no key here throws
                // KeyNotFoundException. Cancelling the dialog saves nothing.
                Dictionary<int, ChartImageFormat> formats = new Dictionary<int, ChartImageFormat>();
                formats.Add(1, ChartImageFormat.Bmp);
                formats.Add(2, ChartImageFormat.Emf);
                formats.Add(3, ChartImageFormat.EmfDual);
                formats.Add(4, ChartImageFormat.EmfPlus);
                formats.Add(5, ChartImageFormat.Gif);
                formats.Add(6, ChartImageFormat.Jpeg);
                formats.Add(7, ChartImageFormat.Png);
                formats.Add(8, ChartImageFormat.Tiff);

                chart.SaveAsImage(sfd.FileName, formats[sfd.FilterIndex]);
            }
        }


        /// <summary>
        /// Removes the first chart area and the first series whose name equals name exactly. Both
        /// are removed when they share the name.
        /// </summary>
        public static void DeleteChartObject(Chart chart, string name)
        {
            // Delete chart area
            for (int i = 0; i < chart.ChartAreas.Count; i++)
            {
                ChartArea area = chart.ChartAreas[i];
                if (area.Name == name)
                {
                    chart.ChartAreas.Remove(area);
                    // break rather than return, so the series loop below still runs.
                    break;
                }
            }

            // Delete series
            for (int i = 0; i < chart.Series.Count; i++)
            {
                Series s = chart.Series[i];
                if (s.Name == name)
                {
                    chart.Series.Remove(s);
                    return;
                }
            }
        }

        private static bool SeriesExists(Chart chart, string seriesName)
        {
            for (int i = 0; i < chart.Series.Count; i++)
            {
                Series s = chart.Series[i];
                // The true argument makes the comparison ignore case, so "Load" and "LOAD" count
                // as the same name.
                if (string.Compare(s.Name, seriesName, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        public static string GetUniqueSeriesName(Chart chart, string baseName)
        {
            // Example: if "Load" and "Load(1)" exist, the loop tries "Load(1)", then "Load(2)",
            // and returns "Load(2)". If baseName is free, it is returned unchanged.
            bool result = SeriesExists(chart, baseName);

            string name = baseName;
            int i = 1;
            while (result)
            {
                name = baseName + "(" + i.ToString() + ")";
                result = SeriesExists(chart, name);
                i++;
            }

            return name;
        }
    }
}
