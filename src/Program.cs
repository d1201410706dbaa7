using System;
using System.Windows.Forms;

namespace WindowsKeychainBarcodeScanner
{
	static class Program
	{
		/// <summary>
		/// Opens the window; the scanner's port is the first command-line argument, else COM1.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm(args.Length > 0 ? args[0] : "COM1"));
		}
	}
}
