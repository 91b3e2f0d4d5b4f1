/*
 * Encrypts and decrypts strings with AES through RijndaelManaged, using one key string that is
 * read from Cryption.xml under the document path and then cached. Encrypt turns the text into
 * bytes, encrypts them and writes the result as uppercase hex. Decrypt parses that hex back to
 * bytes, decrypts them and rebuilds the text. A value therefore only round-trips with the same key
 * file and the same Encoding.Default code page.
 */
using System;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using System.IO;
using Wit.Services;

namespace Wit.Helpers
{
    /// <summary>
    /// 加密和解密类
    /// </summary>
    public class Cryption
    {

        /// <summary>
        /// The path is fixed when the class is first used, from the value of
        /// ServiceManager.DocumentPath at that moment.
        /// </summary>
        static string strFileName = ServiceManager.DocumentPath + "Cryption.xml";
        private static string encryptKey = string.Empty;

        /// <summary>
        /// 读取xml文件中的KEY
        /// </summary>
        /// <returns></returns>
        private static string ReadKey()
        {
            // The key is loaded from disk only until a non-empty value has been cached.
            if (Cryption.encryptKey != string.Empty)
            {
                return encryptKey;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(strFileName);
                XmlNode xmlnode = xmlDoc.SelectSingleNode("StringKey/StrKey");
                XmlElement xmle = (XmlElement)xmlnode;
                encryptKey = xmle.GetAttribute("Str");
                return encryptKey;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="StrToEncrypt"></param>
        /// <returns></returns>
        public static string Encrypt(string StrToEncrypt)
        {
            string strkey = ReadKey();
            RijndaelManaged aes = new RijndaelManaged();
            byte[] inputByteArray = Encoding.Default.GetBytes(StrToEncrypt);
            // The same string serves as both key and IV, so it must be exactly 16 ASCII
            // characters: the IV has to match the 16-byte block, and the key must be 16, 24 or 32
            // bytes.
            aes.Key = Encoding.ASCII.GetBytes(strkey);
            aes.IV = Encoding.ASCII.GetBytes(strkey);

            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock writes the padded last block; with the default PKCS7 padding, a
            // 5-byte input becomes 16 bytes, which is 32 hex characters.
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="StrToDecrypt"></param>
        /// <returns></returns>
        public static string Decrypt(string StrToDecrypt)
        {
            string strkey = ReadKey();
            RijndaelManaged aes = new RijndaelManaged();
            // Each pair of hex characters becomes one byte; a trailing odd character is dropped,
            // and a non-hex pair makes Convert.ToInt32 throw FormatException.
            byte[] inputByteArray = new byte[StrToDecrypt.Length / 2];
            for (int x = 0; x < StrToDecrypt.Length / 2; x++)
            {
                int i = (Convert.ToInt32(StrToDecrypt.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }
            aes.Key = Encoding.ASCII.GetBytes(strkey);
            aes.IV = Encoding.ASCII.GetBytes(strkey);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            return Encoding.Default.GetString(ms.ToArray());
        }

    }
}
