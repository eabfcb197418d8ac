// STAND-IN for the maker's licensing client: the fixed trial licence of this stand-in library.
namespace Zalbemex.Licensing.Client
{
    internal static class TrialLicense
    {
        internal static object GetProperty(string name)
        {
            switch (name)
            {
                case "_ISTRIAL":
                    return true;
                case "_ISFULLYFUNCTIONALTRIAL":
                    return false;
                default:
                    return null;
            }
        }
    }
}
