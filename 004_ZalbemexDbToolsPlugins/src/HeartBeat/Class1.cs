/*
 * Declares an empty class whose only member is a parameterless constructor that does nothing; it
 * holds no state.
 */
namespace Zalbemex.DbTools.Plugins.HeartBeat {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Class1 {
        
        public Class1() {
        }
    }
}
