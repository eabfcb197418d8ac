using System;
using System.Drawing;
using System.Xml;
using Xunit;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Common.AppSettings;
using Zalbemex.DbTools.Common.Sql2Html;
using Zalbemex.TraceAnalyzer.Controller;

namespace Zalbemex.DbTools.Tests.Foundation
{
    public class HtmlFormatterTests
    {
        [Fact]
        public void Code2Html_ColoursKeywordStringCommentAndMarksVariable()
        {
            int lines = 0;
            string html = HtmlFormatter.Code2Html("SELECT @name = 'abc' -- note", ref lines, Color.Black, "", new string[] { "@name" }, 4);

            DefaultColorSettings colours = DefaultColorSettings.Default;
            Assert.StartsWith("<font color = \"#000000\">", html);
            Assert.Contains("<font color=\"" + Utils.ColorToString(colours.KeywordColor) + "\">SELECT</font>", html);
            Assert.Contains("<font color=\"" + Utils.ColorToString(colours.StringColor) + "\">'abc'</font>", html);
            Assert.Contains("<font color=\"" + Utils.ColorToString(colours.CommentColor) + "\">--&nbsp;note</font>", html);
            Assert.Contains("<SPAN name=\"@name\">@name</SPAN>", html);
            Assert.Equal(1, lines);
        }
    }

    public class ControllingSetTests
    {
        [Fact]
        public void Serialize_RoundTripsConditionsAndCombinedKind()
        {
            ControllingSet set = new ControllingSet();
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
            Assert.Throws<XmlException>(() => ControllingSet.Deserialize("<ControllingSet><Kind>Lock</ControllingSet>"));
        }
    }
}
