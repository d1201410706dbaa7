namespace WindowsKeychainBarcodeScanner
{
	/// <summary>
	/// The two bytes of a Symbol CRC16, high byte first, as a frame sends them.
	/// </summary>
	class CRCValue
	{
		public byte High { get; }
		public byte Low { get; }

		public CRCValue(byte high, byte low)
		{
			High = high;
			Low = low;
		}
	}
}
