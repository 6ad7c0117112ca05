/*
 * Encrypts and decrypts text with AES, taking the key and IV from Rfc2898DeriveBytes over the
 * password and a fixed salt, and carries ciphertext as Base64. The constructor can first shuffle
 * the password's bytes with a fixed-seed generator. Decrypt therefore recovers only text made with
 * the same password and the same scramble flag. Encrypt and Decrypt repeat the same key setup,
 * which must stay identical in both.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics.Contracts;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization.Json;

namespace SupplamentalCL.Silverlight
{
    public class Crypto
    {
        private int     _nScrambleSeed = 12345;
        private string  _strSalt = "SaltIsMadeFromSodiumAndChlorine";
        private string  _strPassword;

        public Crypto(string a_strPassword): this(a_strPassword, true)
        {
        }

        public Crypto(string a_strPassword, bool a_bScramble )
        {
            if (!a_bScramble)
            {
                _strPassword = a_strPassword;
                return;
            }

            // The fixed seed repeats the same shuffle for the same password, so a later instance
            // derives the same key.
            Random rnd = new Random(_nScrambleSeed);
            
            byte[] arrPassword = System.Text.Encoding.Unicode.GetBytes(a_strPassword);
            
            // Makes five passes over the UTF-16 bytes: at step i, byte i mod length is swapped
            // with a random index. An empty password runs zero steps.
            for( int i=0; i < arrPassword.Length * 5; i++)
            {
                int nOne = i % arrPassword.Length;
            	int nOther = rnd.Next(0,arrPassword.Length);

	            byte bOne = arrPassword[nOne];
	            arrPassword[nOne] = arrPassword[nOther];
                arrPassword[nOther] = bOne;
            
            }

            _strPassword = System.Text.Encoding.Unicode.GetString( arrPassword, 0, arrPassword.Length );

        }

        public string Encrypt(string a_strText)
        {
            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(a_strText);

            byte[] saltStringBytes = Encoding.UTF8.GetBytes(_strSalt);
 
            AesManaged symmetricKey = new AesManaged();
            Rfc2898DeriveBytes password = new Rfc2898DeriveBytes(_strPassword, saltStringBytes);

            // LegalBlockSizes[0].MaxSize is 128 bits for AES and LegalKeySizes[0].MaxSize is 256,
            // giving a 32-byte key and a 16-byte IV.
            symmetricKey.BlockSize = symmetricKey.LegalBlockSizes[0].MaxSize;
            symmetricKey.KeySize = symmetricKey.LegalKeySizes[0].MaxSize;
            // The key is drawn before the IV from one derived byte stream, and Decrypt must ask
            // for the same sizes in the same order. The IV depends only on password and salt, so
            // equal plaintexts give equal Base64 output.
            symmetricKey.Key = password.GetBytes(symmetricKey.KeySize / 8);
            symmetricKey.IV = password.GetBytes(symmetricKey.BlockSize / 8);

            ICryptoTransform encryptor = symmetricKey.CreateEncryptor();

            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            cryptoStream.Flush();
            // Closing writes the final padded block; reading the stream before this would miss it.
            cryptoStream.Close();

            byte[] cipherTextBytes = memoryStream.ToArray();

            string cipherText = Convert.ToBase64String(cipherTextBytes);
            
            return cipherText;
        }

        public string Decrypt(string a_strText)
        {
            // Throws FormatException when the text is not valid Base64.
            byte[] cipherTextBytes = Convert.FromBase64String(a_strText);
            byte[] saltStringBytes = Encoding.UTF8.GetBytes(_strSalt);

            AesManaged symmetricKey = new AesManaged();
            Rfc2898DeriveBytes password = new Rfc2898DeriveBytes(_strPassword, saltStringBytes);

            symmetricKey.BlockSize = symmetricKey.LegalBlockSizes[0].MaxSize;
            symmetricKey.KeySize = symmetricKey.LegalKeySizes[0].MaxSize;
            symmetricKey.Key = password.GetBytes(symmetricKey.KeySize / 8);
            symmetricKey.IV = password.GetBytes(symmetricKey.BlockSize / 8);

            ICryptoTransform decryptor = symmetricKey.CreateDecryptor();

            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write);
            cryptoStream.Write(cipherTextBytes, 0, cipherTextBytes.Length);
            cryptoStream.Flush();
            // With a wrong password the padding check here typically throws
            // CryptographicException.
            cryptoStream.Close();

            byte[] plainTextBytes = memoryStream.ToArray();

            string plainText = System.Text.Encoding.UTF8.GetString(plainTextBytes, 0, plainTextBytes.Length);
            
            return plainText;
        }
    }
}
