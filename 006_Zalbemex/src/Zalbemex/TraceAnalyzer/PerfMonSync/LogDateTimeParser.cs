/*
 * Parses a date-time string against a pattern while tolerating differences in field width. The
 * pattern is first reduced to one letter per field. Every combination of widths for month, day,
 * year, hour, minute, second and fraction is then built into a candidate format. The value matches
 * if any candidate fits exactly, using culture-independent format info and allowing surrounding
 * whitespace.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zalbemex.TraceAnalyzer.PerfMonSync
{
    public class LogDateTimeParser
    {
        static DateTimeFormatInfo _fi = new DateTimeFormatInfo();
        public static bool Parse(string value, string pattern, out DateTime val)
        {
            // Chained replacements from longest to shortest collapse runs, so dd/MM/yyyy
            // HH:mm:ss.fff becomes d/M/y H:m:s.f.
            pattern = pattern.Replace("dd", "d");
            pattern = pattern.Replace("MMMM", "MMM");
            pattern = pattern.Replace("MMM", "MM");
            pattern = pattern.Replace("MM", "M");

            pattern = pattern.Replace("yyyy", "yyy");
            pattern = pattern.Replace("yyy", "yy");
            pattern = pattern.Replace("yy", "y");

            pattern = pattern.Replace("HH", "H");
            pattern = pattern.Replace("mm", "m");
            pattern = pattern.Replace("ss", "s");

            // Fractions are shortened the same way, with lowercase and uppercase handled
            // separately, leaving a single f or F after the dot.
            pattern = pattern.Replace("fffffff", "ffffff");
            pattern = pattern.Replace("ffffff", "fffff");
            pattern = pattern.Replace("fffff", "ffff");
            pattern = pattern.Replace("ffff", "fff");
            pattern = pattern.Replace("fff", "ff");
            pattern = pattern.Replace("ff", "f");

            pattern = pattern.Replace("FFFFFFF", "FFFFFF");
            pattern = pattern.Replace("FFFFFF", "FFFFF");
            pattern = pattern.Replace("FFFFF", "FFFF");
            pattern = pattern.Replace("FFFF", "FFF");
            pattern = pattern.Replace("FFF", "FF");
            pattern = pattern.Replace("FF", "F");


            List<string> formats = new List<string>();
            string[] resM = new string[] { "M", "MM", "MMM", "MMMM" };
            string[] resd = new string[] { "d", "dd" };
            string[] resy = new string[] { "y", "yy", "yyy", "yyyy" };
            string[] resH = new string[] { "H", "HH" };
            string[] resm = new string[] { "m", "mm" };
            string[] ress = new string[] { "s", "ss" };
            string[] resf = new string[] { "", "f", "ff", "fff", "ffff", "fffff", "ffffff", "fffffff" };
            // The nested loops produce 4 x 2 x 4 x 2 x 2 x 2 x 8 = 2048 candidate formats,
            // repeated when the pattern lacks some of these letters.
            for (int iM = 0; iM < resM.Length; iM++)
            {
                for (int id = 0; id < resd.Length; id++)
                {
                    for (int iy = 0; iy < resy.Length; iy++)
                    {
                        for (int iH = 0; iH < resH.Length; iH++)
                        {
                            for (int im = 0; im < resm.Length; im++)
                            {
                                for (int isec = 0; isec < ress.Length; isec++)
                                {
                                    for (int ifr = 0; ifr < resf.Length; ifr++)
                                    {
                                        // Each single letter is widened by plain replacement, so
                                        // d/M/y H:m:s can become dd/MMM/yyyy H:mm:s; MMM and MMMM
                                        // match month names from the format info.
                                        string f = pattern.Replace("M", resM[iM]);
                                        f = f.Replace("d", resd[id]);
                                        f = f.Replace("y", resy[iy]);
                                        f = f.Replace("H", resH[iH]);
                                        f = f.Replace("m", resm[im]);
                                        f = f.Replace("s", ress[isec]);
                                        // A fraction is matched only right after a dot. A
                                        // non-empty choice turns .f or .F into that many lowercase
                                        // f, and the empty choice removes the dot and fraction, so
                                        // H:m:s.f also accepts values with no fraction.
                                        if (resf[ifr].Length > 0)
                                        {
                                            f = f.Replace(".f", "." + resf[ifr]);
                                            f = f.Replace(".F", "." + resf[ifr]);
                                        }
                                        else
                                        {
                                            f = f.Replace(".f", "");
                                            f = f.Replace(".F", "");
                                        }
                                        formats.Add(f);

                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Returns true if any candidate matches the whole value; otherwise returns false with
            // val set to the default DateTime.
            return DateTime.TryParseExact(value, formats.ToArray(), _fi, DateTimeStyles.AllowWhiteSpaces, out val);
        }
    }
}
