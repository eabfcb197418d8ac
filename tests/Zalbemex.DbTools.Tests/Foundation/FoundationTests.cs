using System;
using System.Configuration;
using System.Drawing;
using System.Xml;
using Microsoft.Win32;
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

    public class RegistrySettingsProviderTests
    {
        internal const string TestSubKey = "Tests.Foundation";

        public class TestSettingsProvider : DbToolsRegistrySettingsProvider
        {
            public override string SubKey()
            {
                return TestSubKey;
            }
        }

        [SettingsProvider(typeof(TestSettingsProvider))]
        public sealed class TestSettings : CustomAppSettingsBase
        {
            [UserScopedSetting]
            [DefaultSettingValue("5")]
            public int Refresh
            {
                get { return (int)this["Refresh"]; }
                set { this["Refresh"] = value; }
            }
        }

        [Fact]
        public void SavedValue_IsReadBackByNewInstance()
        {
            try
            {
                Assert.Equal(5, new TestSettings().Refresh);

                TestSettings settings = new TestSettings();
                settings.Refresh = 42;
                settings.Save();

                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Zalbemex\\DbTools\\" + TestSubKey))
                    Assert.Equal("42", key.GetValue("Refresh"));

                Assert.Equal(42, new TestSettings().Refresh);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software\\Zalbemex\\DbTools\\" + TestSubKey, false);
            }
        }
    }
}
