/*
 * Shows a borderless window whose Upload button reads every barcode from the scanner on the given
 * port and copies the text to the clipboard, plus a tray icon whose menu ends the program. A click
 * starts UploadWorker, which runs BarcodeReader off the UI thread; its completion restores the
 * button image and shows one of three messages. UploadWorker.IsBusy is the shared guard: it drops
 * repeat clicks, freezes the hover images during a read and refuses Exit.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WindowsKeychainBarcodeScanner.Properties;

namespace WindowsKeychainBarcodeScanner
{
	/// <summary>
	/// The borderless window with the logo and the Upload and Hide image buttons, and its tray icon.
	/// </summary>
	class MainForm : Form
	{
		/// <summary>
		/// The buttons sit at x 10 and 200 and are each 170 wide, so they span 10 to 180 and 200 to
		/// 370 of the 380-wide client area.
		/// </summary>
		internal readonly Button UploadButton = ImageButton(Resources.UploadButton, 10);
		internal readonly Button HideButton = ImageButton(Resources.HideButton, 200);
		internal readonly MenuItem ExitMenuItem = new MenuItem(Resources.CloseApplicationMenuText);
		internal readonly NotifyIcon TrayIcon;
		internal readonly BackgroundWorker UploadWorker = new BackgroundWorker();

		public MainForm(string portName)
		{
			Text = Resources.ApplicationName;
			Icon = Resources.corporate;
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(380, 194);
			Controls.Add(new PictureBox { Image = Resources.ApplicationLogo, Bounds = new Rectangle(10, 10, 360, 120) });
			Controls.Add(UploadButton);
			Controls.Add(HideButton);
			TrayIcon = new NotifyIcon { Icon = Icon, Text = Text, Visible = true, ContextMenu = new ContextMenu(new[] { ExitMenuItem }) };
			UploadButton.MouseEnter += (sender, e) => { if (!UploadWorker.IsBusy) UploadButton.Image = Resources.UploadButtonHover; };
			UploadButton.MouseLeave += (sender, e) => { if (!UploadWorker.IsBusy) UploadButton.Image = Resources.UploadButton; };
			UploadButton.Click += (sender, e) =>
			{
				// RunWorkerAsync throws while the worker is busy, so a repeat click is dropped
				// here instead.
				if (UploadWorker.IsBusy)
					return;
				UploadButton.Image = Resources.UploadButtonLoading;
				UploadWorker.RunWorkerAsync();
			};
			UploadWorker.DoWork += (sender, e) =>
			{
				var reader = new BarcodeReader { Portname = portName };
				reader.init();
				string barcodes = reader.Initialized ? reader.GetData() : null;
				// GetData returns an empty string when its read fails, so only Message tells a
				// read error apart from an empty scanner; null marks any error.
				e.Result = reader.Message == "" ? barcodes : null;
			};
			UploadWorker.RunWorkerCompleted += (sender, e) =>
			{
				UploadButton.Image = Resources.UploadButton;
				var barcodes = (string)e.Result;
				// Clipboard.SetText throws on an empty string, so nothing is copied when no
				// barcodes were found.
				if (!string.IsNullOrEmpty(barcodes))
					Clipboard.SetText(barcodes);
				MessageBox.Show(barcodes == null ? Resources.BarcodeReadingErrorMessage : barcodes == "" ?
					Resources.NoBarcodesFoundMessage : Resources.UploadSuccessMessage, Resources.ApplicationName);
			};
			HideButton.MouseEnter += (sender, e) => HideButton.Image = Resources.HideButtonHover;
			HideButton.MouseLeave += (sender, e) => HideButton.Image = Resources.HideButton;
			HideButton.Click += (sender, e) => Hide();
			TrayIcon.Click += (sender, e) => Show();
			ExitMenuItem.Click += (sender, e) =>
			{
				if (UploadWorker.IsBusy)
					MessageBox.Show(Resources.ApplicationStillExecuting, Resources.ApplicationName);
				else if (MessageBox.Show(Resources.CloseApplicationMessageText, Resources.CloseApplicationMessageTitle,
					MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					TrayIcon.Visible = false;
					Application.Exit();
				}
			};
		}

		static Button ImageButton(Image image, int left) => new Button
		{
			Image = image, Bounds = new Rectangle(left, 140, 170, 44), FlatStyle = FlatStyle.Flat, FlatAppearance = { BorderSize = 0 }
		};
	}
}
