/*
 * XORs a string's UTF-8 bytes with a repeating key and Base64-encodes the result. Because XOR
 * undoes itself, decoding runs the same byte routine after Base64 decoding.
 */
namespace SecPlayerPrefs
{
	using System;
	using System.Text;

	public class B64X
	{
		/// <summary>
		/// Made from a new GUID once per run, so text from the one-argument Encode decodes only
		/// within the same run.
		/// </summary>
		private static byte[] Key = Guid.NewGuid().ToByteArray();

		public static string Encode(string value)
		{
			return Convert.ToBase64String(Encode(Encoding.UTF8.GetBytes(value), Key));
		}

		public static string Decode(string value)
		{
			return Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), Key));
		}

		public static string Encode(string value, string key)
		{
			return Convert.ToBase64String(
				Encode(
					Encoding.UTF8.GetBytes(value),
					Encoding.UTF8.GetBytes(key)
				)
			);
		}

		public static string Decode(string value, string key)
		{
			return Encoding.UTF8.GetString(
				Encode(
					Convert.FromBase64String(value),
					Encoding.UTF8.GetBytes(key)
				)
			);
		}

		/// <summary>
		/// Works on the passed array in place and returns it; the key repeats, e.g. a 3-byte key
		/// gives key[0], key[1], key[2], key[0] over four bytes, and 0x41 XOR 0x03 gives 0x42,
		/// which XOR 0x03 turns back into 0x41.
		/// </summary>
		private static byte[] Encode(byte[] bytes, byte[] key)
		{
			int i = 0;

			for (int j = 0; j < bytes.Length; j++)
			{
				bytes[j] ^= key[i];
				if ((++i) == key.Length)
				{
					i = 0;
				}
			}

			return bytes;
		}
	}
}
