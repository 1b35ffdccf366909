/// <summary>
/// Encrypts or decrypts byte arrays with the RC4 stream cipher; both public methods call the same
/// routine because XOR with the same keystream undoes itself.
/// </summary>
public class RC4
{
	public RC4() { }

	public static byte[] Encrypt( byte[] bytes, byte[] key)
	{
		return rc4( bytes, key );
	}

	public static byte[] Decrypt( byte[] bytes, byte[] key)
	{
		return rc4( bytes, key );
	}

	/// <summary>
	/// バイト列を暗号化/復号化する
	/// </summary>
	/// <param name="bytes">暗号化/復号化する配列</param>
	/// <param name="key">キーの配列</param>
	/// <returns>得られた配列</returns>
	private static byte[] rc4( byte[] bytes, byte[] key )
	{
		byte[] s = new byte[256];
		byte[] k = new byte[256];
		byte tmp;
		byte[] enc = new byte[bytes.GetLength(0)];
		int i, t;

		//S,Kを初期化
		for( i = 0; i < 256; i++ ) {
			s[i] = (byte)i;
			// Shorter keys repeat to fill 256 bytes; for a 5-byte key, k[5] takes key[0].
			k[i] = key[ i % key.GetLength(0)];
		}
		//Sをコンフィグ
		int j = 0;
		for( i = 0; i < 256; i++ ) {
			j = ( j + s[i] + k[i] ) % 256;
			tmp  = s[i];
			s[i] = s[j];
			s[j] = tmp;
		}

		i = j = 0;
		for( int k2 = 0; k2 < bytes.GetLength(0); k2++ )
		{
			i = ( i + 1 ) % 256;
			j = ( j + s[i] ) % 256;
			tmp = s[i];
			s[i] = s[j];
			s[j] = tmp;
			t = ( s[i] + s[j] ) % 256;
			// Each output byte is the input byte XORed with one keystream byte, so the output is
			// as long as the input.
			enc[k2] = (byte)( bytes[k2] ^ s[t] );
		}
		return enc;
	}
}
