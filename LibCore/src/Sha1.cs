/*
 * Hashes a string's UTF-8 bytes with SHA-1 and returns the 20-byte digest as 40 uppercase hex
 * characters.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace LibCore
{
	public static class Sha1
	{
		public static string String (string str)
		{
			var utf8 = Encoding.UTF8.GetBytes (str);
			var digest = new SHA1Managed().ComputeHash(utf8);

			var sb = new StringBuilder();
			foreach(var b in digest) {
				sb.Append(b.ToString("X2"));
			}
			return sb.ToString();
		}
	}
}
