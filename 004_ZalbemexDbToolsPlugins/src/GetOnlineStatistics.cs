/*
 * Reads an embedded script resource in full and returns it decrypted. The Value getter loads the
 * bytes, runs one Rijndael TransformFinalBlock with the _publicKey and _IV fields, and returns the
 * resulting plain bytes.
 */
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

public class GetOnlineStatistics
{
  private byte[] _IV = new byte[16];
  private byte[] _publicKey = new byte[32];

  internal byte[] Value
  {
    get
    {
      string attachResource = "GetOnlineStatistics.sql";
      Stream stream = Assembly.GetExecutingAssembly().
            GetManifestResourceStream("Zalbemex.DbTools.Plugins.WaitsLogger.Scripts." + attachResource);
      try
      {
        byte[] b = new byte[stream.Length];
        stream.Read(b, 0, (int)stream.Length);

        var alg = new RijndaelManaged();
        var encryptor = alg.CreateDecryptor(_publicKey, _IV);
        byte[] x = encryptor.TransformFinalBlock(b, 0, b.Length);
        return x;
      }
      finally
      {
        // This runs after success or an exception, so the resource stream is closed either way.
        stream.Close();
      }
    }
  }
}
