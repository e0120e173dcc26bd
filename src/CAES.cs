/*
 * Encrypts and decrypts strings with AES, keyed from the device ID that PlugInManager returns, and
 * exchanges the ciphertext as Base64. The static constructor sets the password and salt once. Each
 * call then derives the same key and IV from them again, so text encrypted on a device decrypts
 * only under the same ID. Any exception is logged and gives an empty string.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public static class CAES
{
	private const int INIT_VECTOR_SIZE = 16;
	private const int SECRET_KEY_SIZE = 32;

	private static string s_password;
	private static byte[] s_salt;

    static CAES()
    {
        s_password = PlugInManager.GetOpenUDID();
        s_salt = Encoding.ASCII.GetBytes(s_password);

        if (s_salt.Length > 0)
        {
            // Halves the middle byte so the salt is not identical to the password bytes. For a
            // 10-byte ID index 5 changes, so 100 becomes 50, and 101 also becomes 50 because
            // integer division rounds down.
            s_salt[s_salt.Length / 2] /= 2;
        }
    }

    public static string GetEncryptText(string plainString)
    {
        try
        {
            // A new derivation object is needed per call because GetBytes continues from where it
            // stopped. The first 32 bytes become the key and the next 16 the IV, in the same order
            // GetDecryptText uses.
            Rfc2898DeriveBytes keyHelper = new Rfc2898DeriveBytes(s_password, s_salt);
            RijndaelManaged aes = new RijndaelManaged();

            ICryptoTransform encryptor = aes.CreateEncryptor(keyHelper.GetBytes(SECRET_KEY_SIZE), keyHelper.GetBytes(INIT_VECTOR_SIZE));
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);

            byte[] plain = Encoding.Unicode.GetBytes(plainString);
            cs.Write(plain, 0, plain.Length);
            // The padded last block is written only here, so ToArray must come after it. With the
            // default 16-byte blocks, "abc" is 6 UTF-16 bytes, padded to 16, giving 24 Base64
            // characters.
            cs.FlushFinalBlock();

            byte[] cipher = ms.ToArray();

            ms.Close();
            cs.Close();

            return Convert.ToBase64String(cipher);
        }
        catch (Exception e)
        {
            CUtil.LogWarning(e.ToString());
        }

        return string.Empty;
    }

    public static string GetDecryptText(string cipherString)
    {
		if (string.IsNullOrEmpty (cipherString))
			return string.Empty;

		// length of cipherString must be a multiple of 4.
		if (cipherString.Length % 4 != 0)
			return string.Empty;

        try
        {
            Rfc2898DeriveBytes keyHelper = new Rfc2898DeriveBytes(s_password, s_salt);
            RijndaelManaged aes = new RijndaelManaged();

            ICryptoTransform decryptor = aes.CreateDecryptor(keyHelper.GetBytes(SECRET_KEY_SIZE), keyHelper.GetBytes(INIT_VECTOR_SIZE));
            byte[] cipher = Convert.FromBase64String(cipherString);

			// Both length checks turn input that cannot be whole Base64 or whole cipher blocks
			// into an empty result before decrypting.
			if (cipher.Length % 16 != 0)
				return string.Empty;

            MemoryStream ms = new MemoryStream(cipher);
            CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);

            // Removing the padding only shrinks the data, so a buffer of the cipher length is
            // large enough. Read is looped because one call may return fewer bytes than are
            // available.
            byte[] plain = new byte[cipher.Length];
            int readed = 0, count;
            while ((count = cs.Read(plain, readed, plain.Length - readed)) > 0)
                readed += count;

            ms.Close();
            cs.Close();

            return Encoding.Unicode.GetString(plain, 0, readed);
        }
        catch (Exception e)
        {
            CUtil.LogWarning(e.ToString());
        }

        return string.Empty;
    }
}
