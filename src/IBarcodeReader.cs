/*
 * Declares the dual COM interface, pinned by its GUID, that COM clients use for scanner settings
 * and state and for initializing, clearing, reading data and syncing the clock.
 */
using System;
using System.Runtime.InteropServices;

namespace WindowsKeychainBarcodeScanner
{
	// For communication with Advantage POS
	[ComVisible(true)]
	[Guid("04FB8651-C662-41CF-BAA7-1125AAFE7D9C")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IBarcodeReader
	{
		bool ReportItemsWithNoQty { get; set; }
		bool Initialized { get; set; }
		string Portname { get; set; }
		string Message { get; set; }
		string Echo();
		string Echo2(string msg);
		void init();
		void ClearBarcodes();
		string GetData();
		void SyncClock();
		
	}
}
