/*
 * Follows the same load-and-decrypt path as the non-2005 deinstall script, but for the resource
 * ending in DeinstallCommonObjects2005.sql. The decrypted bytes go back to the caller without text
 * decoding, and each property read repeats the whole job.
 */
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class DeinstallCommonObjects2005
{
    #region File operations
    /// <summary>
    /// A 32-byte key selects 256-bit Rijndael, and the 16-byte IV matches the default 128-bit block
    /// size.
    /// </summary>
    private byte[] _publicKey = new byte[32];
    private byte[] _IV = new byte[16];


    internal byte[] Value
    {
        get
        {
            string fileName = "DeinstallCommonObjects2005.sql";
            fileName = "Zalbemex.DbTools.Plugins.WaitsLogger.Scripts." + fileName;
            Stream fileContent = Assembly.GetExecutingAssembly().GetManifestResourceStream(fileName);

            try
            {
                UnicodeEncoding encoding = new UnicodeEncoding();

                byte[] encryptedContent = new byte[fileContent.Length];

                fileContent.Read(encryptedContent, 0, (int)fileContent.Length);
                RijndaelManaged RMCrypto = new RijndaelManaged();

                ICryptoTransform decryptor = RMCrypto.CreateDecryptor(_publicKey, _IV);

                byte[] decryptedBytes = decryptor.TransformFinalBlock(encryptedContent, 0, encryptedContent.Length);

                return decryptedBytes;

            }
            finally
            {
                // Runs even when decryption throws, so the resource stream is closed on that path
                // too.
                fileContent.Close();
            }

        }
    }
    #endregion
}
