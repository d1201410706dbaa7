// Does Advantage POS's part: creates BarcodeReader and calls it through IBarcodeReader on the port given.
using System;
using WindowsKeychainBarcodeScanner;

class PosExample
{
	static void Main(string[] args)
	{
		IBarcodeReader reader = new BarcodeReader { Portname = args[0] };
		Console.WriteLine(reader.Echo() + "\n" + reader.Echo2("Echo2"));
		reader.init();
		Console.WriteLine($"init: Initialized {reader.Initialized}, Message {reader.Message}");
		reader.SyncClock();
		Console.WriteLine("SyncClock: Message " + reader.Message + "\nGetData:\n" + reader.GetData());
		reader.ReportItemsWithNoQty = true;
		Console.WriteLine("ReportItemsWithNoQty:\n" + reader.GetData());
		reader.ClearBarcodes();
		Console.WriteLine("ClearBarcodes, GetData:\n" + reader.GetData());
	}
}
