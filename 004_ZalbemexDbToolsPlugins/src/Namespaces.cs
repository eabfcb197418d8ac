// Namespaces that files of this plug-in import but from which they use no type; declared here so
// that their using directives resolve.
namespace Zalbemex.DbTools.Controls.Charts { }
namespace Zalbemex.DbTools.Plugins.HeartBeat.Controls { }
