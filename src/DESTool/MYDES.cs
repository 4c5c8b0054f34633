/*
 * Turns text into Base64 DES ciphertext, using the key's UTF-8 bytes as both key and IV; the key
 * must encode to exactly 8 bytes, or the DES key setter throws.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DESTool
{
	public class MYDES
	{
		/// <summary>
		/// DES（CBC、PKCS7、鍵の8バイトを鍵とIVに使う）で暗号化してBase64にする
		/// </summary>
		public string Encrypt( string text, string key )
		{
			byte[] keyBytes = Encoding.UTF8.GetBytes( key );
			using( DES des = DES.Create() )
			{
				des.Key = keyBytes;
				return Convert.ToBase64String( des.EncryptCbc( Encoding.UTF8.GetBytes( text ), keyBytes, PaddingMode.PKCS7 ) );
			}
		}
	}
}
