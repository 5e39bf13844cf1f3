/*
 * Hashing helpers for request signing: SHA-256 and HMAC-SHA256 over UTF-8 text, lowercase hex
 * output, and a signing-key chain in the style of AWS Signature Version 4.
 */
using System;
using System.Text;
using System.Security.Cryptography;
public class MogasHasher
	{
	private static byte[] HmacSHA256(string data, byte[] key) {
		return HmacSHA256(Encoding.UTF8.GetBytes(data), key);
	}

	private static byte[] HmacSHA256(byte[] data, byte[] key) {
		using (HMACSHA256 hmac = new HMACSHA256(key)) {
			return hmac.ComputeHash(data);
		}
	}

	private static byte[] HashSHA256(string value) {
		using (SHA256 hash = SHA256.Create()) {

			return hash.ComputeHash(Encoding.UTF8.GetBytes(value));
		}
	}

	/// <summary>
	/// Each step HMACs the next value using the previous result as the key, in the order prefixed
	/// secret, date stamp, region, service and the fixed terminator, which gives a 32-byte key.
	/// </summary>
	public static byte[] GetSignatureKey(string key, string dateStamp, string regionName, string serviceName) {
		byte[] kSecret = Encoding.UTF8.GetBytes(("AWS4" + key).ToCharArray());
		byte[] kDate = HmacSHA256(dateStamp, kSecret);
		byte[] kRegion = HmacSHA256(regionName, kDate);
		byte[] kService = HmacSHA256(serviceName, kRegion);
		byte[] kSigning = HmacSHA256("aws4_request", kService);

		return kSigning;
	}

	public static string HmacAmazon(string data, byte[] key) {
		// BitConverter produces dash-separated upper-case pairs, and removing the dashes and
		// lowering the case yields 64 lowercase hex characters for a 32-byte digest.
		return BitConverter.ToString(HmacSHA256(data, key)).Replace("-", string.Empty).ToLower();
	}

	public static string HashAmazon(string data) {
		return BitConverter.ToString(HashSHA256(data)).Replace("-", string.Empty).ToLower();
	}
}
