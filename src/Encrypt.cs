/*
 * Encrypts strings to Base64 text and decrypts them back with Rijndael. Both methods use one fixed
 * key and IV, so output from one round-trips through the other.
 */
using System;
using System.Text;

using System.Security.Cryptography;

public class Encrypt
{
    public Encrypt()
    {

    }

    /// <summary>
    /// The key's UTF-8 byte length sets the key size, so 32 bytes give 256 bits. The IV must be 16
    /// bytes to match the 128-bit block.
    /// </summary>
    private static String key = "YOUR_32_BYTE_AES_KEY_PLACEHOLDER";
    private static String iv = "IV_PLACEHOLDER16";

    /// <summary>
    /// 暗号化
    /// 文字列をAES256暗号化し、Base64にエンコードする
    /// </summary>
    public static string EncryptString(string sourceString)
    {
        var aes = new RijndaelManaged();

        //アルゴリズム、ブロック輝度、キーサイズ、暗号利用モードなどを指定
        //CBCはRijndaelの標準、ブロックサイズは128bit固定, IVは16byte    
        //PaddingはJavaと合わせてPKCS#5にする  
        //http://msdn.microsoft.com/ja-jp/library/0ex5s6he(v=vs.80).aspx

        //共有キーを設定
        aes.Key = Encoding.UTF8.GetBytes(key);
        aes.IV = Encoding.UTF8.GetBytes(iv);

        //バイト配列に暗号化する文字列をセット
        var buffer = Encoding.UTF8.GetBytes(sourceString);

        //暗号化の実行
        var encryptor = aes.CreateEncryptor();
        // Padding always adds bytes up to the next multiple of 16: a 5-byte input becomes 16
        // bytes, and a 16-byte input becomes 32.
        var cipherBuffer = encryptor.TransformFinalBlock(buffer, 0, buffer.Length);
        encryptor.Dispose();

        //Base64でエンコードして返す
        return Convert.ToBase64String(cipherBuffer);
    }

    /// <summary>
    /// 復号化
    /// Base64エンコードされた暗号文をAES256復号化して返す
    /// </summary>
    public static string DecryptString(string sourceString)
    {   
        var aes = new RijndaelManaged();
        
        //Base64エンコードされたデータをByte型配列にする
        var encryptedBuffer = Convert.FromBase64String(sourceString);
        
        //共有キーを設定
        aes.Key = Encoding.UTF8.GetBytes(key);
        aes.IV = Encoding.UTF8.GetBytes(iv);

        //復号化実行
        var decryptor = aes.CreateDecryptor();
        // A mismatched key or damaged data typically fails the padding check with a
        // CryptographicException.
        var resultBuffer = decryptor.TransformFinalBlock(encryptedBuffer, 0, encryptedBuffer.Length);
        decryptor.Dispose();
        
        //復号化された文字列を設定
        return Encoding.UTF8.GetString(resultBuffer);
    }
}
