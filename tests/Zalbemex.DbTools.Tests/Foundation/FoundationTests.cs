/*
 * Checks several DbTools foundation pieces in isolation: T-SQL colouring into HTML, the service
 * registry's type lookup, the RSS loader's recovery from a damaged cache and the XML round trip of
 * a ControllingSet. The registry test swaps a private static field by reflection and restores it
 * in finally, so it relies on tests not running in parallel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Common.AppSettings;
using Zalbemex.DbTools.Common.Rss;
using Zalbemex.DbTools.Common.Sql2Html;
using Zalbemex.DbTools.Plugin.Framework;
using Zalbemex.TraceAnalyzer.Controller;

namespace Zalbemex.DbTools.Tests.Foundation
{
    public class HtmlFormatterTests
    {
        [Fact]
        public void Code2Html_ColoursKeywordStringCommentAndMarksVariable()
        {
            int lines = 0;
            // The arguments are the SQL, a line counter updated by ref, the base colour, an empty
            // string, the variable names to mark, and 4.
            string html = HtmlFormatter.Code2Html("SELECT @name = 'abc' -- note", ref lines, Color.Black, "", new string[] { "@name" }, 4);

            DefaultColorSettings colours = DefaultColorSettings.Default;
            // The whole output opens in the base colour, with Black written as #000000.
            Assert.StartsWith("<font color = \"#000000\">", html);
            Assert.Contains("<font color=\"" + Utils.ColorToString(colours.KeywordColor) + "\">SELECT</font>", html);
            Assert.Contains("<font color=\"" + Utils.ColorToString(colours.StringColor) + "\">'abc'</font>", html);
            // Spaces inside the comment come out as &nbsp;.
            Assert.Contains("<font color=\"" + Utils.ColorToString(colours.CommentColor) + "\">--&nbsp;note</font>", html);
            Assert.Contains("<SPAN name=\"@name\">@name</SPAN>", html);
            // One line of input counts as one line.
            Assert.Equal(1, lines);
        }

        [Fact]
        public void Code2Html_QuoteInCommentAndDashesInStringStayText()
        {
            int lines = 0;
            // Three lines: a quote inside a comment, dashes inside a string, then an ordinary
            // string after both.
            string html = HtmlFormatter.Code2Html("-- don't" + Environment.NewLine + "PRINT '-----'" + Environment.NewLine + "SELECT 'abc'", ref lines, Color.Black, "", new string[0], 4);

            DefaultColorSettings colours = DefaultColorSettings.Default;
            Assert.Contains("<font color=\"" + Utils.ColorToString(colours.CommentColor) + "\">--&nbsp;don't</font>", html);
            Assert.Contains("<font color=\"" + Utils.ColorToString(colours.StringColor) + "\">'-----'</font>", html);
            // The last string still colours as a string, so neither earlier line left the
            // formatter stuck inside a comment or a string.
            Assert.Contains("<font color=\"" + Utils.ColorToString(colours.StringColor) + "\">'abc'</font>", html);
        }
    }

    public class ApplicationServicesTests
    {
        public interface IPickedService { }
        /// <summary>
        /// Of these types only PickedService and DerivedPickedService can be created, since the
        /// others are interfaces or abstract, so the result must be a PickedService.
        /// </summary>
        public interface IMorePickedService : IPickedService { }
        public abstract class PickedServiceBase : IPickedService { }
        public class PickedService : PickedServiceBase { }
        public class DerivedPickedService : PickedService { }

        [Fact]
        public void GetService_CreatesTheFirstConcreteImplementation()
        {
            FieldInfo asm = typeof(ApplicationServices).GetField("_asm", BindingFlags.Static | BindingFlags.NonPublic);
            object entry = asm.GetValue(null);
            // Points the private assembly field at this test assembly, so the lookup scans the
            // nested types above. The field is static and shared, so the old value is put back in
            // finally.
            asm.SetValue(null, typeof(ApplicationServicesTests).Assembly);
            try
            {
                Assert.IsAssignableFrom<PickedService>(ApplicationServices.GetService(typeof(IPickedService)));
            }
            finally
            {
                asm.SetValue(null, entry);
            }
        }
    }

    public class RssLoaderTests
    {
        [Fact]
        public void Init_PassesOverADamagedCacheAndLoadsTheFeed()
        {
            string feed = Path.Combine(Path.GetTempPath(), "rss" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(feed, "<rss version=\"2.0\"><channel><title>news</title></channel></rss>");
            // The feed is a local file given as a file URI. The cache file is then filled with
            // cut-off XML to act as a damaged cache.
            RssLoader loader = new RssLoader("rss.xslt", new Uri(feed).AbsoluteUri);
            File.WriteAllText(loader.CacheFileName, "<rss version=\"2.0\"><chan");
            try
            {
                using (WebBrowser browser = new WebBrowser())
                    loader.Init(browser);
                // Polls for up to 50 × 100 ms, 5 seconds in all, because the cache gets the feed
                // some time after Init returns.
                for (int i = 0; i < 50 && !File.ReadAllText(loader.CacheFileName).Contains("news"); i++)
                    Thread.Sleep(100);
                Assert.Contains("<title>news</title>", File.ReadAllText(loader.CacheFileName));
            }
            finally
            {
                File.Delete(loader.CacheFileName);
                File.Delete(feed);
            }
        }
    }

    public class ControllingSetTests
    {
        [Fact]
        public void Serialize_RoundTripsConditionsAndCombinedKind()
        {
            ControllingSet set = new ControllingSet();
            // Two flags are combined, to check that a value which is not a single enum member
            // survives the round trip.
            set.Kind = ControllingKind.Lock | ControllingKind.Deadlock;
            set.Conditions.Add(new ControllingCondition());
            set.Conditions.Add(new ControllingCondition());

            string xml = set.Serialize();
            Assert.NotEqual(string.Empty, xml);

            ControllingSet back = ControllingSet.Deserialize(xml);
            Assert.Equal(ControllingKind.Lock | ControllingKind.Deadlock, back.Kind);
            Assert.Equal(2, back.Conditions.Count);
            Assert.IsType<ControllingCondition>(back.Conditions[1]);
        }

        [Fact]
        public void Deserialize_MalformedXmlThrows()
        {
            // Kind is never closed, so the XmlException from parsing reaches the caller.
            Assert.Throws<XmlException>(() => ControllingSet.Deserialize("<ControllingSet><Kind>Lock</ControllingSet>"));
        }
    }
}
