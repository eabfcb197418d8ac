/*
 * Returns the embedded InstallCommonObjects.sql script as text: the resource is read whole,
 * decrypted with Rijndael using the key and IV fields, and the plaintext decoded. Unlike its
 * sibling script classes, Value here is a string rather than a byte array.
 */
using System.Data;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class InstallCommonObjects
{
    #region File operations
    private byte[] _publicKey = new byte[32];
    private byte[] _IV = new byte[16];
    

    internal string Value
    {
        get
        {
            string fileName = "InstallCommonObjects.sql";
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

                // UnicodeEncoding's default is UTF-16 little-endian, so the decrypted bytes read
                // back correctly only if the plaintext was in that encoding.
                return encoding.GetString(decryptedBytes);
            }
            finally
            {
                fileContent.Close();
            }
            
        }
    }
    #endregion
}
