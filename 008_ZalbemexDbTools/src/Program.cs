using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Zalbemex.DbTools.Plugin.Framework;

namespace ZalbemexDbTools
{
    /// <summary>
    /// The start of DbTools: loads the plug-ins found beside the exe and shows the main form.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // What a command leaves unhandled is shown, as the framework does on Windows, instead
            // of ending the program (Mono's default).
            Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
            {
                new HostApplicationServices().ShowExceptionDialog(new List<Exception>(new Exception[] { e.Exception }), "DbTools", "The command failed.");
            };

            PluginLoader loader = new PluginLoader("Zalbemex.DbTools.Plugins.*.dll");
            Application.Run(new MainForm(loader.PluginFactories));
        }
    }
}
