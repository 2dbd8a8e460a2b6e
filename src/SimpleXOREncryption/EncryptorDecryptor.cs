/*
 * XORs each character of a string with a shared static key, so applying EncryptDecrypt twice with
 * the same key restores the input; changing key breaks earlier output.
 */
using System.Text;

namespace SimpleXOREncryption {
    public static class EncryptorDecryptor {
        //apply changes to the default key
        public static int key = 129;
        public static string EncryptDecrypt(string textToEncrypt){
            var inSb = new StringBuilder(textToEncrypt);
            var outSb = new StringBuilder(textToEncrypt.Length);
            char c;

            for (int i = 0; i < textToEncrypt.Length; i++)
            {
                c = inSb[i];
                c = (char)(c ^ key);
                outSb.Append(c);
            }
            return outSb.ToString();
        }   
    }
}
