namespace BaseServer.Core.Android.PCLCrypto
{
	public struct RSAParameters
	{
		/// <summary>
		/// The first prime factor of the modulus.
		/// </summary>
		public byte[] P;
		/// <summary>
		/// The second prime factor of the modulus.
		/// </summary>
		public byte[] Q;
		/// <summary>
		/// The private exponent or decrypting exponent.
		/// </summary>
		public byte[] D;
		/// <summary>
		/// The modulus.
		/// </summary>
		public byte[] Modulus;
		/// <summary>
		/// The public exponent or encrypting exponent
		/// </summary>
		public byte[] Exponent;
		/// <summary>
		/// P's CRT exponent.
		/// </summary>
		public byte[] DP;
		/// <summary>
		/// Q's CRT exponent.
		/// </summary>
		public byte[] DQ;
		/// <summary>
		/// The CRT coefficient.
		/// </summary>
		public byte[] InverseQ;
	}
}
