namespace WindowsKeychainBarcodeScanner
{
    /// <summary>
    /// Symbol barcode scanner 2D images CRC16 utility methods.
    /// </summary>
    class SymbolCRC16
    {
        // Table of CRCs of all 8-bit messages.
        private ushort[] CrcTable;

        /// <summary>
        /// Bits of i enter low bit first; starting crc at zero makes this the standard reflected
        /// table entry.
        /// </summary>
        public SymbolCRC16()
        {
            CrcTable = new ushort[256];

            // Divisor for CRC-16, which is x^16+x^15+x^2+1
            // (0x8005 in Hexadecimal, 0xA001 bit-reversed).
            // This uses the bitwise reverse technique.
            int divisor = 0xA001;

            // Calculate CRC of all 8-bit messages (256 of them).
            for (int i = 0; i < 256; ++i)
            {
                int crc = 0;
                int c   = i;
                for (int j = 0; j < 8; ++j)
                {
                    if (((crc ^ c) & 1) > 0)
                        crc = (crc >> 1) ^ divisor;
                    else
                        crc = crc >> 1;

                    c >>= 1;
                }
                // The value never exceeds 16 bits, so the cast drops nothing.
                CrcTable[i] = (ushort)crc;
            }
        }

        /// <summary>
        /// Compute the CRC16 value for the given data.
        /// </summary>
        /// <param name="bytesToCheck">A byte array containing the data.</param>
        /// <param name="numBytesToCheck">The number of bytes in the array to
        /// process.</param>
        /// <returns>The CRC16 computed value.</returns>
        public CRCValue CalcSymbolCrc16(byte[] bytesToCheck, int numBytesToCheck)
        {
            // The CRC seed.
            int crc = 0xffff;

            // Calculate the CRC
            for (int i = 0; i < numBytesToCheck; i++)
                crc = CrcTable[(bytesToCheck[i] ^ crc) & 0xff] ^ (crc >> 8);

            crc = ~crc; // CRC bits must be inverted

            // Only the low 16 bits of the inverted int are kept, high byte first: 0x1234 before
            // inversion returns (0xED, 0xCB), and no bytes gives (0x00, 0x00).
            return new CRCValue((byte)((crc & 0xff00) >> 8), (byte)(crc & 0xff));
        }
    }
}
