/*
 * Tests the host program's start: PluginLoader finding plug-in dlls, MainForm's menus and tab
 * pages, and ConnectForm's copy of a connection. The loader tests compare what the loader finds
 * with the dlls in the base folder, or with two small assemblies compiled into a temp folder.
 * MainForm's private ShowPlugin and ShowServer are called through Call by reflection, and the
 * captions are read back from its private tabControl.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Xunit;
using Zalbemex.DbTools.Common;
using Zalbemex.DbTools.Controls;
using Zalbemex.DbTools.Plugin.Framework;
using ZalbemexDbTools;

namespace Zalbemex.DbTools.Tests.Start
{
    public class StartTests
    {
        /// <summary>
        /// Each plug-in dll copied beside the exe gives one factory, and the main menu a command of it.
        /// </summary>
        [Fact]
        public void LoaderFindsEachPluginBesideTheExeAndTheMenuListsIt()
        {
            // Uses the same file pattern the loader is given, so both lists should name the same
            // dlls.
            List<string> dlls = new List<string>();
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Zalbemex.DbTools.Plugins.*.dll"))
                dlls.Add(Path.GetFileName(file));

            PluginLoader loader = new PluginLoader("Zalbemex.DbTools.Plugins.*.dll");
            List<string> found = new List<string>();
            foreach (IPluginFactory factory in loader.PluginFactories)
                found.Add(Path.GetFileName(factory.GetType().Assembly.Location));
            // Sorted so the two lists compare as sets, whatever order the loader finds the files
            // in.
            dlls.Sort();
            found.Sort();
            Assert.Equal(dlls, found);

            using (MainForm form = new MainForm(loader.PluginFactories))
            {
                List<string> commands = new List<string>();
                // Walks two levels: each top-level menu and the commands in its drop-down.
                foreach (ToolStripMenuItem menu in form.MainMenuStrip.Items)
                    foreach (ToolStripItem item in menu.DropDownItems)
                        commands.Add(item.Text);

                Assert.Contains("&Connect...", commands);
                foreach (IPluginFactory factory in loader.PluginFactories)
                {
                    // A factory's server command is ServerCommandNameOpen when set, else
                    // ServerCommandName. The factory must show up by that or by its file command,
                    // and a failure names the plug-in.
                    string server = string.IsNullOrEmpty(factory.ServerCommandNameOpen) ? factory.ServerCommandName : factory.ServerCommandNameOpen;
                    Assert.True(commands.Contains(factory.FileCommandNameOpenFile) || commands.Contains(server), factory.PluginName);
                }
            }
        }

        /// <summary>
        /// A dll whose types need a missing assembly is passed over, and the next plug-in still loads.
        /// </summary>
        [Fact]
        public void LoaderPassesOverADllWithAMissingDependency()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pl" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string missing = Path.Combine(dir, "Missing.dll"), broken = Path.Combine(dir, "Broken.dll");
            // Missing.dll holds Gone, and Broken.dll's Left derives from it, so deleting
            // Missing.dll leaves Broken.dll with a type that cannot be loaded.
            Microsoft.CSharp.CSharpCodeProvider compiler = new Microsoft.CSharp.CSharpCodeProvider();
            compiler.CompileAssemblyFromSource(new CompilerParameters(new string[0], missing), "public class Gone { }");
            compiler.CompileAssemblyFromSource(new CompilerParameters(new[] { missing }, broken), "public class Left : Gone { }");
            File.Delete(missing);

            // With "none.dll" as the pattern, only the two assemblies added below can give
            // factories.
            PluginLoader loader = new PluginLoader("none.dll");
            loader.AddPluginAssembly(broken);
            loader.AddPluginAssembly("Zalbemex.DbTools.Plugins.LockLogger.dll");
            // One factory, from LockLogger: Broken.dll gives none and does not stop the next dll
            // from loading.
            Assert.Single(loader.PluginFactories);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// A plug-in page is captioned as its window says; a server keeps its one page.
        /// </summary>
        [Fact]
        public void PagesShowThePluginCaptionAndOnePagePerServer()
        {
            // The plug-in takes IApplicationServices from ApplicationServices, which the test
            // runner does not supply on its own.
            WaitsLogger.WaitsLoggerTests.HostServices.Register();
            IPlugin plugin = new Zalbemex.DbTools.Plugins.LockLogger.PluginFactory().CreatePluginInstanceFromFile(LockLoggerFile());
            RecentConnection conn = new RecentConnection();
            conn.ServerName = "127.0.0.1,14331";
            using (MainForm form = new MainForm(new List<IPluginFactory>()))
            {
                form.Show();
                Call(form, "ShowPlugin", plugin);
                // Shown twice with the same connection, the server still gets only one page.
                Call(form, "ShowServer", conn);
                Call(form, "ShowServer", conn);
                XPTabControl tabs = (XPTabControl)typeof(MainForm).GetField("tabControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                List<string> texts = new List<string>();
                for (int i = 0; i < tabs.TabPages.Count; i++)
                    texts.Add(tabs.TabPages[i].Text);
                // The plug-in page is captioned with the plug-in name and file name, and the
                // server page with the server name.
                Assert.Equal(new[] { "Deadlock Detector - ll2005.xml", "127.0.0.1,14331" }, texts);
                form.Close();
            }
        }

        /// <summary>
        /// Invokes a private instance method of MainForm that takes one argument.
        /// </summary>
        private static void Call(MainForm form, string method, object argument)
        {
            typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { argument });
        }

        /// <summary>
        /// Finds the LockLogger data file from this source file's folder through CallerFilePath.
        /// </summary>
        private static string LockLoggerFile([CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), "..", "LockLogger", "ll2005.xml");
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ConnectDialogBuildsTheConnectionItWasGiven(bool chooseDatabase)
        {
            // Every field is set away from its default, so any field the form failed to copy would
            // show up as a difference.
            RecentConnection given = new RecentConnection();
            given.ServerType = ServerType.AnalysisServices;
            given.ServerName = "127.0.0.1,14330";
            given.AuthenticationMode = AuthenticationMode.SqlServer;
            given.UserName = "monitor";
            given.Password = "secret";
            given.DatabaseName = "msdb";
            given.TableName = "trace";

            using (ConnectForm form = new ConnectForm(given, chooseDatabase))
            {
                RecentConnection built = form.Connection;
                // The form builds a new connection rather than handing back the given one.
                Assert.NotSame(given, built);
                Assert.Equal(given.ServerType, built.ServerType);
                Assert.Equal(given.ServerName, built.ServerName);
                Assert.Equal(given.AuthenticationMode, built.AuthenticationMode);
                Assert.Equal(given.UserName, built.UserName);
                Assert.Equal(given.Password, built.Password);
                Assert.Equal(given.DatabaseName, built.DatabaseName);
                Assert.Equal(given.TableName, built.TableName);
            }
        }
    }
}
