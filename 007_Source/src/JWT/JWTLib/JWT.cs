/*
 * Signs and checks compact tokens of the form payload.signature, using HMAC-SHA256 with a
 * caller-supplied key. The payload text is UTF-8 encoded and then base64url encoded. The signature
 * is computed over a fixed header segment, a dot and the encoded payload, but that header is never
 * written into the token. Decode splits the token, can recompute and compare the signature, and
 * returns the decoded payload text. The public overloads turn a string key into UTF-8 bytes before
 * calling the private byte-key versions.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using gartaVel.Engine.JWT.Exceptions;

namespace JWT
{
	public static class JsonWebToken
	{   
		/// <summary>
		/// Only ever used as signed input and never emitted, so changing this text invalidates
		/// every token issued before the change.
		/// </summary>
		private const string headerEncoded = "eyJhbGciOiJIUzI1NiIsInR5cCI6IkpXVG1vZGlmaWVkIn0"; 

		/// <summary>
		/// Builds a fresh HMACSHA256 per call and disposes it afterwards, so no hasher state is
		/// shared between calls or threads.
		/// </summary>
		private static readonly Func<byte[], byte[], byte[]> HashAlgorithm = (key, value) =>
		{
			using (var sha = new HMACSHA256(key))
				return sha.ComputeHash(value);
		};

		private static string Encode(string payload, byte[] key)
		{
			string payloadEncoded = Base64UrlEncode(Encoding.UTF8.GetBytes(payload));
			// The MAC covers the ASCII text of the base64url segments, not the raw payload bytes,
			// and Decode must rebuild exactly the same string.
			string signatureEncoded = Base64UrlEncode(HashAlgorithm(key, Encoding.UTF8.GetBytes(string.Concat(headerEncoded, ".", payloadEncoded))));
			return payloadEncoded + "." + signatureEncoded;
		}

		public static string Encode(string payload, string key)
		{			
			return Encode(payload, Encoding.UTF8.GetBytes(key));
		}

        private static string Decode(string token, byte[] key, bool verify = true)
        {            
	        string[] parts = token.Split(new[] { '.' });
        
	        // A three-part header.payload.signature token is rejected here, and so is an empty
	        // string, which splits into one part.
	        if (parts.Length != 2)
	        {
		        throw new JWTArgumentException("Token must consist from 2 delimited by dot parts");
	        }
		        
            // Decoded even when verify is false, so a malformed signature segment still throws.
            byte[] signature = Base64UrlDecode(parts[1]);

            if (verify)
	        {
		        // Recomputed from the payload segment exactly as received, matching how Encode
		        // built it.
		        byte[] testSignature = HashAlgorithm(key, Encoding.UTF8.GetBytes(string.Concat(headerEncoded, ".", parts[0])));

		        if(!UnsafeCompare(signature, testSignature))
		        {
			        throw new JWTSignatureVerificationException("Invalid signature.");
		        }
	        }			

            return Encoding.UTF8.GetString(Base64UrlDecode(parts[0]));
        }
        
	    public static string Decode(string token, string key, bool verify = true)
	    {
            try
            {
                return Decode(token, Encoding.UTF8.GetBytes(key), verify);
            }
            catch(JWTArgumentException e)
            {
                // Only argument errors get the token appended; format and signature exceptions
                // pass through unchanged.
                throw new JWTArgumentException(e.Message + ", token: " + token);
            }            
	    }

        private static string Base64UrlEncode(byte[] input)
        {
            // Splitting at the first '=' drops the padding, e.g. 4 bytes give "AAAAAA==" and this
            // keeps "AAAAAA".
            var output = new StringBuilder(Convert.ToBase64String(input).Split('=')[0]); // Remove any trailing '='s
            output.Replace('+', '-'); // 62nd char of encoding
            output.Replace('/', '_'); // 63rd char of encoding
            return output.ToString();
        }

        private static byte[] Base64UrlDecode(string input)
        {
            var output = new StringBuilder(input);
            output.Replace('-', '+'); // 62nd char of encoding
            output.Replace('_', '/'); // 63rd char of encoding
            // Restores the padding that Base64UrlEncode stripped, e.g. "AAAAAA" has length 6,
            // remainder 2, so "==" is appended; a remainder of 1 is never produced by valid
            // base64.
            switch (output.Length % 4) // Pad with trailing '='s
            {
                case 0: break; // No pad chars in this case
                case 2: output.Append("=="); break; // Two pad chars
                case 3: output.Append("="); break; // One pad char
                default: throw new JWTFormatException("Illegal base64url string!" );
            }
            return Convert.FromBase64String(output.ToString()); // Standard base64 decoder
        }

        // http://grepcode.com/file/repository.grepcode.com/java/root/jdk/openjdk/6-b14/java/security/MessageDigest.java#MessageDigest.isEqual%28byte%5B%5D%2Cbyte%5B%5D%29
        private static unsafe bool UnsafeCompare(byte[] a1, byte[] a2)
        {
            // Arrays that differ in length are unequal, while two empty arrays fall through to
            // return true.
            if (a1 == null || a2 == null || a1.Length != a2.Length)
                return false;

            fixed (byte* d1 = a1, d2 = a2)
            {
                byte* p1 = d1, p2 = d2;
                var length = a1.Length;
                // Compares 8 bytes at a time, then uses the low bits of the length for 4-, 2- and
                // 1-byte tails; a 32-byte HMAC-SHA256 needs four long comparisons and no tail,
                // while length 7 checks one int, one short and one byte.
                for (var i = 0; i < length / 8; i++, p1 += 8, p2 += 8)
                    if (*((long*)p1) != *((long*)p2)) return false;
                if ((length & 4) != 0)
                {
                    if (*((int*)p1) != *((int*)p2)) return false;
                    p1 += 4;
                    p2 += 4;
                }
                if ((length & 2) != 0)
                {
                    if (*((short*)p1) != *((short*)p2)) return false;
                    p1 += 2;
                    p2 += 2;
                }
                if ((length & 1) != 0)
                    if (*p1 != *p2) return false;
                return true;
            }
        }
		
	}
}
