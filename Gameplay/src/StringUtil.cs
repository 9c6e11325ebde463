/*
 * Thin wrappers over Convert that turn bytes into Base64 text and back again.
 */
using System;

public static class StringUtil
{
    public static string EncodeTo64(byte[] bytes)
    {
        return Convert.ToBase64String(bytes);
    }

    public static byte[] DecodeFrom64ToByteArray(string encodedData)
    {
        return Convert.FromBase64String(encodedData);
    }
}
