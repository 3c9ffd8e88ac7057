// Stand-in for SecurePlayerPrefs: strings kept in PlayerPrefs, AES-encrypted under a key made from the password.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class SecurePlayerPrefs
{
	static Aes Cipher(string password)
	{
		var aes = Aes.Create();
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
		return aes;
	}

	public static void SetString(string key, string value, string password)
	{
		using (var aes = Cipher(password))
		{
			aes.GenerateIV();
			byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
			byte[] all = new byte[aes.IV.Length + data.Length];
			aes.IV.CopyTo(all, 0);
			data.CopyTo(all, aes.IV.Length);
			PlayerPrefs.SetString(key, Convert.ToBase64String(all));
		}
	}

	public static string GetString(string key, string password)
	{
		string stored = PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(stored)) return "";
		byte[] all = Convert.FromBase64String(stored);
		using (var aes = Cipher(password))
			return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
	}
}
