using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using WindowsKeychainBarcodeScanner.Properties;

namespace WindowsKeychainBarcodeScanner
{
	/// <summary>
	/// The COM object that Advantage POS calls. Message is "" after a call that worked, else the error.
	/// </summary>
	[ComVisible(true)]
	[Guid("5A87F8E1-B0ED-48B7-AB9F-58D6D6595584")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("WindowsKeychainBarcodeScanner.BarcodeReader")]
	public class BarcodeReader : IBarcodeReader, IObjectSafety
	{
		public bool ReportItemsWithNoQty { get; set; }
		public bool Initialized { get; set; }
		public string Portname { get; set; }
		public string Message { get; set; }

		public string Echo() => Resources.ApplicationName;

		public string Echo2(string msg) => msg;

		public void init() => Initialized = Run(scanner => scanner.Interrogate());

		public void ClearBarcodes() => Run(scanner => scanner.ClearBarcodes());

		/// <summary>
		/// A line per distinct barcode, "barcode,qty" in first-scan order, or per scan the barcode alone.
		/// </summary>
		public string GetData()
		{
			var barcodes = new List<string>();
			Run(scanner => barcodes = scanner.UploadBarcodes());
			return string.Join("\r\n", ReportItemsWithNoQty ? barcodes
				: barcodes.GroupBy(barcode => barcode).Select(codes => codes.Key + "," + codes.Count()));
		}

		public void SyncClock() => Run(scanner => scanner.SetTime(DateTime.Now));

		bool Run(Action<SymbolCS1504> command)
		{
			try
			{
				command(new SymbolCS1504(Portname));
				Message = "";
				return true;
			}
			catch (Exception e)
			{
				Message = e.Message;
				return false;
			}
		}

		/// <summary>
		/// Safe for untrusted callers and data.
		/// </summary>
		public int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			pdwSupportedOptions = pdwEnabledOptions = 3;
			return 0;
		}

		public int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions) => 0;
	}
}
