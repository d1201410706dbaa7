using System.Linq;
using System.Windows.Forms;
using WindowsKeychainBarcodeScanner;
using WindowsKeychainBarcodeScanner.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MainFormTests
{
	[Fact]
	public void StartShowsTheWindowWithItsImagesAndTrayIcon()
	{
		using (var form = new MainForm("COM1"))
		{
			form.Show();
			Assert.True(form.Visible);
			Assert.Equal(Resources.ApplicationName, form.Text);
			Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
			Assert.NotNull(form.Controls.OfType<PictureBox>().Single().Image);
			Assert.NotNull(form.UploadButton.Image);
			Assert.NotNull(form.HideButton.Image);
			Assert.True(form.TrayIcon.Visible);
			Assert.Equal(Resources.ApplicationName, form.TrayIcon.Text);
		}
	}
}
