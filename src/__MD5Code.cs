using System.Security.Cryptography;
using System.Text;

internal static class __MD5Code
{
    /// <summary>
    /// The MD5 of the text's UTF-8 bytes as lower-case hex.
    /// </summary>
    public static string Encode(string text)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
        return System.Convert.ToHexString(hash).ToLowerInvariant();
    }
}
