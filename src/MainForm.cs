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
		internal readonly Button UploadButton = ImageButton(Resources.UploadButton, 10);
		internal readonly Button HideButton = ImageButton(Resources.HideButton, 200);
		internal readonly MenuItem ExitMenuItem = new MenuItem(Resources.CloseApplicationMenuText);
		internal readonly NotifyIcon TrayIcon;
		readonly string portName;

		public MainForm(string portName)
		{
			this.portName = portName;
			Text = Resources.ApplicationName;
			Icon = Resources.corporate;
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(380, 194);
			Controls.Add(new PictureBox { Image = Resources.ApplicationLogo, Bounds = new Rectangle(10, 10, 360, 120) });
			Controls.Add(UploadButton);
			Controls.Add(HideButton);
			TrayIcon = new NotifyIcon { Icon = Icon, Text = Text, Visible = true, ContextMenu = new ContextMenu(new[] { ExitMenuItem }) };
		}

		static Button ImageButton(Image image, int left)
		{
			var button = new Button { Image = image, Bounds = new Rectangle(left, 140, 170, 44), FlatStyle = FlatStyle.Flat };
			button.FlatAppearance.BorderSize = 0;
			return button;
		}
	}
}
