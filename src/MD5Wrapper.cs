/*
 * Returns the MD5 digest of a string's UTF-8 bytes as lowercase hexadecimal.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

[NotRenamed]
[NotConverted]
public static class MD5Wrapper {
	[NotRenamed]
	public static string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hash bytes to a string (base 16)
		string hashString = string.Empty;
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Padding each byte to two digits, for example 0x0A as "0a", keeps the result at
			// exactly 32 characters.
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}
}
