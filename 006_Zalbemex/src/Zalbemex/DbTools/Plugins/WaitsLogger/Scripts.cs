/*
 * Decrypts SQL scripts embedded in the assembly and returns them as text, adjusting some of them
 * to the server version. Every getter and method goes through GetString, which maps a script name
 * to a resource, decrypts it with the shared static key and IV, and decodes the result as UTF-16.
 * The methods that take isSql2005 replace the %ZalbeMex% placeholder with a schema prefix, two of
 * them also choose a 2005 or 2000 script file, and GrantAccess also fills in %CURRENT_USER%.
 */
using System;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Zalbemex.DbTools.Plugins.WaitsLogger
{

    class Scripts
    {

        /// <summary>
        /// Static, so one key and one IV serve every script this class decrypts.
        /// </summary>
        private static byte[] _publicKey = new byte[32];
        private static byte[] _IV = new byte[16];

        #region File operations

         
        private static string GetString(string fileName)
        {
            // For example, "StartMonitor.sql" becomes the resource
            // Zalbemex.DbTools.Plugins.WaitsLogger.Scripts.StartMonitor.sqlx.
            fileName += "x";
            Stream fileContent = Assembly.GetExecutingAssembly().GetManifestResourceStream("Zalbemex.DbTools.Plugins.WaitsLogger.Scripts." + fileName);

            try
            {
                UnicodeEncoding encoding = new UnicodeEncoding();

                byte[] encryptedContent = new byte[fileContent.Length];

                fileContent.Read(encryptedContent, 0, (int)fileContent.Length);
                RijndaelManaged RMCrypto = new RijndaelManaged();

                ICryptoTransform decryptor = RMCrypto.CreateDecryptor(_publicKey, _IV);

                byte[] decryptedBytes = decryptor.TransformFinalBlock(encryptedContent, 0, encryptedContent.Length);
                // UnicodeEncoding defaults to UTF-16 little-endian, so the plaintext is expected
                // in that encoding.
                return encoding.GetString(decryptedBytes);
            }
            finally
            {
                fileContent.Close();
            }
        }


        /// <summary>
        /// Each property read decrypts the resource anew, and no result is cached.
        /// </summary>
        internal static string InstallCommonObjects
        {
            get { return GetString("InstallCommonObjects.sql"); }

        }

        internal static string InstallCommonObjects2005
        {
            get { return GetString("InstallCommonObjects2005.sql"); }

        }


        internal static string DeinstallCommonObjects
        {
            get { return GetString("DeinstallCommonObjects.sql"); }


        }

        internal static string DeinstallCommonObjects2005
        {
            get { return GetString("DeinstallCommonObjects2005.sql"); }


        }

        internal static string StartMonitor
        {
            get { return GetString("StartMonitor.sql"); }
        }

        internal static string StopMonitor
        {
            get { return GetString("StopMonitor.sql"); }
        }

        internal static string GetOnlineStatistics
        {
            get { return GetString("GetOnlineStatistics.sql"); }
        }

        internal static string IsPluginInstalled(bool isSql2005)
        {
            // Turns the placeholder into a schema prefix that ends with a dot. For example,
            // "%ZalbeMex%Foo" becomes "ZalbeMexWaitsLogger.Foo" on SQL Server 2005 and "dbo.Foo"
            // otherwise.
            string result = GetString("IsPluginInstalled.sql").Replace("%ZalbeMex%", isSql2005 ? "ZalbeMexWaitsLogger." : "dbo.");
            return result;
        }
        
        /// <summary>
        /// With isSql2005 false this reads GrantAccess2000.sqlx, turns %ZalbeMex% into "dbo." and
        /// %CURRENT_USER% into currentUser; the user replacement runs last, so text it inserts is
        /// never rescanned for %ZalbeMex%.
        /// </summary>
        internal static string GrantAccess(bool isSql2005, string currentUser)
        {
            return GetString("GrantAccess"+(isSql2005 ? "2005" : "2000")+".sql").Replace("%ZalbeMex%", isSql2005 ? "ZalbeMexWaitsLogger." : "dbo.").Replace("%CURRENT_USER%", currentUser);
        }

        internal static string CheckGrantAccess(bool isSql2005)
        {
            return GetString("CheckGrantAccess" + (isSql2005 ? "2005" : "2000") + ".sql").Replace("%ZalbeMex%", isSql2005 ? "ZalbeMexWaitsLogger." : "dbo.");
        }


        #endregion
    }
}
