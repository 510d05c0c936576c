/*
 * The encrypted player preferences (the crypt ones of PlayerPreferenceRoot). They are kept in
 * PlayerPrefs like the others, but under a key hashed from the real one and with the value
 * encrypted: AES with a key derived from a fixed application string, a fresh IV before each
 * cipher text, all stored as Base64. Every change is saved at once, so PlayerPreferenceRoot.Save
 * leaves them alone. A value that cannot be read back (edited or damaged) counts as missing and
 * gives the default.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class SecurePrefs {

	private const string Secret = "game.crypt-prefs.v1";
	private const string KeyPrefix = "sp_";

	private static readonly byte[] aesKey = SHA256.HashData(Encoding.UTF8.GetBytes(Secret));

	public static int GetInt(string key, int defaultValue) {
		string s = Read(key);
		int value;
		if (s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			return value;
		return defaultValue;
	}

	public static void SetInt(string key, int value) {
		Write(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static string GetString(string key, string defaultValue) {
		string s = Read(key);
		return s != null ? s : defaultValue;
	}

	public static void SetString(string key, string value) {
		Write(key, value != null ? value : string.Empty);
	}

	public static bool HasKey(string key) {
		return PlayerPrefs.HasKey(StoredKey(key));
	}

	// The PlayerPrefs key: the prefix and the hex SHA-256 of the secret and the key.
	private static string StoredKey(string key) {
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Secret + ":" + key));
		return KeyPrefix + Convert.ToHexString(hash).ToLowerInvariant();
	}

	private static void Write(string key, string value) {
		PlayerPrefs.SetString(StoredKey(key), Encrypt(key, value));
		PlayerPrefs.Save();
	}

	// The decrypted value, or null when the key is missing or its value does not decrypt.
	private static string Read(string key) {
		string stored = StoredKey(key);
		if (!PlayerPrefs.HasKey(stored))
			return null;
		return Decrypt(key, PlayerPrefs.GetString(stored, string.Empty));
	}

	// The plain text starts with the key, so a value copied under another key is refused.
	private static string Encrypt(string key, string value) {
		using (Aes aes = Aes.Create()) {
			aes.Key = aesKey;
			byte[] iv = aes.IV;
			byte[] plain = Encoding.UTF8.GetBytes(key + "\n" + value);
			byte[] cipher = aes.EncryptCbc(plain, iv, PaddingMode.PKCS7);
			byte[] data = new byte[iv.Length + cipher.Length];
			Buffer.BlockCopy(iv, 0, data, 0, iv.Length);
			Buffer.BlockCopy(cipher, 0, data, iv.Length, cipher.Length);
			return Convert.ToBase64String(data);
		}
	}

	private static string Decrypt(string key, string stored) {
		try {
			byte[] data = Convert.FromBase64String(stored);
			using (Aes aes = Aes.Create()) {
				int ivLength = aes.BlockSize / 8;
				if (data.Length <= ivLength)
					return null;
				aes.Key = aesKey;
				byte[] iv = new byte[ivLength];
				Buffer.BlockCopy(data, 0, iv, 0, ivLength);
				byte[] cipher = new byte[data.Length - ivLength];
				Buffer.BlockCopy(data, ivLength, cipher, 0, cipher.Length);
				string plain = Encoding.UTF8.GetString(aes.DecryptCbc(cipher, iv, PaddingMode.PKCS7));
				string head = key + "\n";
				if (!plain.StartsWith(head, StringComparison.Ordinal))
					return null;
				return plain.Substring(head.Length);
			}
		}
		catch (FormatException) {
			return null;
		}
		catch (CryptographicException) {
			return null;
		}
	}
}
