using System;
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

            PluginLoader loader = new PluginLoader("Zalbemex.DbTools.Plugins.*.dll");
            Application.Run(new MainForm(loader.PluginFactories));
        }
    }
}
