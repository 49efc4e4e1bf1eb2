// Stand-in for the account asset's AS_Methods helpers: Hash, the only member the game calls (EmailSystem
// hashes a random string for the activation link), as a SHA-256 digest of the UTF-8 text in hexadecimal.
using System;
using System.Security.Cryptography;
using System.Text;

public static class AS_Methods
{
	/// <summary>The SHA-256 digest of the text's UTF-8 bytes as 64 upper-case hexadecimal digits.</summary>
	public static string Hash(string text)
	{
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
	}
}
