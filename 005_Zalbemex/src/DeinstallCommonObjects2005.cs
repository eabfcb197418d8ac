/*
 * Loads the embedded script DeinstallCommonObjects2005.sql and returns its bytes after Rijndael
 * decryption, not as text. Each read of Value repeats the whole load and decrypt, with no caching.
 */
using System.Text;

public class DeinstallCommonObjects2005
{
		internal byte[] Value
		{
			get
			{
				string filename = "DeinstallCommonObjects2005.sql";
				// The namespace prefix plus the file name must equal the embedded resource name
				// exactly.
				System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Zalbemex.DbTools.Plugins.LockLogger.Scripts." + filename);
                try
                {
                    System.Text.Encoding enc = System.Text.Encoding.Unicode;
                    byte[] buffer = new byte[stream.Length];

                    stream.Read(buffer, 0, (int)stream.Length);
                    System.Security.Cryptography.RijndaelManaged rm = new System.Security.Cryptography.RijndaelManaged();
                    System.Security.Cryptography.ICryptoTransform ct = rm.CreateDecryptor(_publicKey, _IV);
                    // Decrypts the whole buffer at once and removes the padding. Under the default
                    // CBC mode and PKCS7 padding, ciphertext with bad length or padding throws
                    // CryptographicException.
                    byte[] temp = ct.TransformFinalBlock(buffer, 0, buffer.Length);
                    return temp;
                }
                finally
                {
                    stream.Close();
                }
			}
		}

        /// <summary>
        /// These sizes fit Rijndael's 128-bit block and a 256-bit key.
        /// </summary>
        private byte[] _IV = new byte[16];
        private byte[] _publicKey = new byte[32];
	
}
