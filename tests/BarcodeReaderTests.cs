/*
 * Checks BarcodeReader against a StandInScanner process serving the given barcodes on a path of
 * its own, and against a path with no scanner, where calls must report failure through Message
 * rather than throw.
 */
using System;
using WindowsKeychainBarcodeScanner;
using Xunit;

public class BarcodeReaderTests
{
	[Fact]
	public void EchoGivesTheApplicationNameAndEcho2ItsMessage()
	{
		var reader = new BarcodeReader();
		Assert.Equal("Keychain POS Advantage Barcode Scanner", reader.Echo());
		Assert.Equal("POS", reader.Echo2("POS"));
	}

	[Fact]
	public void InitInterrogatesTheScannerOrLeavesAMessage()
	{
		using (var scanner = new StandInScanner())
		{
			var reader = new BarcodeReader { Portname = scanner.Path };
			reader.init();
			Assert.True(reader.Initialized);
			Assert.Equal("", reader.Message);
			reader.Portname = "/tmp/no-cs1504";
			reader.init();
			Assert.False(reader.Initialized);
			Assert.NotEmpty(reader.Message);
		}
	}

	[Fact]
	public void GetDataCountsEachBarcodeOrListsEveryScan()
	{
		using (var scanner = new StandInScanner("4006381333931", "ABC-123", "4006381333931"))
		{
			var reader = new BarcodeReader { Portname = scanner.Path };
			// The first barcode was scanned twice, so it heads the list with count 2, followed by
			// ABC-123 with count 1.
			Assert.Equal("4006381333931,2\r\nABC-123,1", reader.GetData());
			reader.ReportItemsWithNoQty = true;
			Assert.Equal("4006381333931\r\nABC-123\r\n4006381333931", reader.GetData());
			reader.Portname = "/tmp/no-cs1504";
			// A failed read yields an empty string, so Message is what shows the failure.
			Assert.Equal("", reader.GetData());
			Assert.NotEmpty(reader.Message);
		}
	}

	[Fact]
	public void ClearBarcodesEmptiesTheScanner()
	{
		using (var scanner = new StandInScanner("ABC-123"))
		{
			var reader = new BarcodeReader { Portname = scanner.Path };
			reader.ClearBarcodes();
			Assert.Equal("", reader.GetData());
			Assert.Equal("", reader.Message);
		}
	}

	[Fact]
	public void SyncClockSetsTheScannersClockToNow()
	{
		using (var scanner = new StandInScanner())
		{
			new BarcodeReader { Portname = scanner.Path }.SyncClock();
			// StandInScanner prints the clock it received as a line starting with "clock set to ".
			var clock = DateTime.Parse(scanner.ReadLine().Substring("clock set to ".Length));
			Assert.InRange((DateTime.Now - clock).TotalSeconds, 0, 5);
		}
	}

	[Fact]
	public void IsSafeForUntrustedCallersAndData()
	{
		Guid riid = Guid.Empty;
		var reader = new BarcodeReader();
		Assert.Equal(0, reader.GetInterfaceSafetyOptions(ref riid, out int supported, out int enabled));
		// Both calls return 0, and the getter reports 3 for supported and enabled options whatever
		// interface is asked about.
		Assert.Equal((3, 3, 0), (supported, enabled, reader.SetInterfaceSafetyOptions(ref riid, 3, 3)));
	}

	[Fact]
	public void TheCrcOfAnInterrogateFrameIs9FDE()
	{
		// These bytes are the frame Command builds for Interrogate before it appends the CRC:
		// command 0x01, then 0x02, then the closing 0x00.
		CRCValue crc = new SymbolCRC16().CalcSymbolCrc16(new byte[] { 1, 2, 0 }, 3);
		Assert.Equal((0x9F, 0xDE), (crc.High, crc.Low));
	}
}
