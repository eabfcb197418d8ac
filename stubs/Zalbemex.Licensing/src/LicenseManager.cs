// STAND-IN for the maker's licensing library (Zalbemex.Licensing), which cannot be had.
// It holds only what DbTools calls: LicenseInfo, LicenseManager.GetProperty, Buy and
// InstanceIdentity. It never reports a valid licence: every licence is a trial that is not fully
// functional ("_ISTRIAL" true, "_ISFULLYFUNCTIONALTRIAL" false), Buy() buys nothing, and no key,
// setting or date changes that.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Zalbemex.Licensing.Client;

namespace Zalbemex.Licensing
{
    /// <summary>
    /// The licence state of a product on this machine. In this stand-in always a limited trial.
    /// </summary>
    public class LicenseInfo
    {
        public LicenseInfo()
        {
        }
    }

    public static class LicenseManager
    {
        /// <summary>
        /// Identity of this installation: the same for one user on one machine.
        /// </summary>
        public static Guid InstanceIdentity
        {
            get
            {
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "\\" + Environment.UserName));
                    return new Guid(hash);
                }
            }
        }

        /// <summary>
        /// Returns a licence property by name, or null for a name the licence does not hold.
        /// </summary>
        public static object GetProperty(LicenseInfo info, string name)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            return TrialLicense.GetProperty(name);
        }

        /// <summary>
        /// No purchase can be made with this stand-in; the licence stays a trial.
        /// </summary>
        public static void Buy()
        {
            MessageBox.Show("Licences cannot be bought in this build. The product stays a limited trial.", "Buy");
        }
    }
}
