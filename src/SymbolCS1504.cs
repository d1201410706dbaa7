using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace WindowsKeychainBarcodeScanner
{
	/// <summary>
	/// The Symbol CS1504 scanner's serial protocol: each command opens the port, sends one frame,
	/// reads the reply by its lengths, checks its ACK and CRC, and closes the port.
	/// </summary>
	class SymbolCS1504
	{
		readonly string portName;
		readonly SymbolCRC16 crc16 = new SymbolCRC16();
		SerialPort port;
		List<byte> reply;

		public SymbolCS1504(string portName)
		{
			this.portName = portName;
		}

		/// <summary>
		/// Reply data: protocol version, status, serial number, software version.
		/// </summary>
		public void Interrogate() => Command(0x01, () => Read(19));

		public void ClearBarcodes() => Command(0x02, () => Read(1));

		/// <summary>
		/// Reply data: serial number, then per barcode n, symbology, n - 5 bytes of text and a time stamp,
		/// up to a 0x00 where n would stand.
		/// </summary>
		public List<string> UploadBarcodes()
		{
			var barcodes = new List<string>();
			Command(0x07, () =>
			{
				Read(8);
				for (int n; (n = Read(1)[0]) != 0; )
					barcodes.Add(Encoding.ASCII.GetString(Read(n), 1, n - 5));
			});
			return barcodes;
		}

		public void SetTime(DateTime time) => Command(0x09, () => Read(1), (byte)time.Second, (byte)time.Minute,
			(byte)time.Hour, (byte)time.Day, (byte)time.Month, (byte)(time.Year - 2000));

		/// <summary>
		/// Sends command, 0x02, parameters, 0x00, CRC; readData reads the reply's data and its 0x00.
		/// </summary>
		void Command(byte command, Action readData, params byte[] parameters)
		{
			var frame = new List<byte> { command, 0x02 };
			frame.AddRange(parameters);
			frame.Add(0);
			CRCValue crc = crc16.CalcSymbolCrc16(frame.ToArray(), frame.Count);
			frame.Add(crc.High);
			frame.Add(crc.Low);
			using (port = new SerialPort(portName, 9600, Parity.Odd, 8, StopBits.One) { ReadTimeout = 3000 })
			{
				port.Open();
				port.Write(frame.ToArray(), 0, frame.Count);
				reply = new List<byte>();
				if (Read(2)[0] != 0x06)
					throw new IOException("The scanner refused the command.");
				readData();
				crc = crc16.CalcSymbolCrc16(reply.ToArray(), reply.Count);
				byte[] received = Read(2);
				if (received[0] != crc.High || received[1] != crc.Low)
					throw new IOException("The scanner's reply has a bad CRC.");
			}
		}

		byte[] Read(int count)
		{
			var bytes = new byte[count];
			for (int done = 0; done < count; )
				done += port.Read(bytes, done, count - done);
			reply.AddRange(bytes);
			return bytes;
		}
	}
}
