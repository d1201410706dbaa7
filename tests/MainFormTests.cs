/*
 * Drives MainForm through its message loop with Run, which answers every message box and feeds the
 * test's steps in one at a time, then returns the boxes' captions and texts. Uploads go to a
 * StandInScanner on its own path or to a path with no scanner, so each outcome message can be
 * reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WindowsKeychainBarcodeScanner;
using WindowsKeychainBarcodeScanner.Properties;
using Xunit;

public class MainFormTests
{
	static readonly string Box = Resources.ApplicationName + ": ";

	/// <summary>
	/// Runs the form as Program does; a timer answers boxes No, noting "caption: text", else takes the
	/// next step once no read runs, then closes the form.
	/// </summary>
	static List<string> Run(MainForm form, params Action[] steps)
	{
		var boxes = new List<string>();
		int step = 0;
		bool stepping = false;
		var timer = new Timer { Interval = 200, Enabled = true };
		timer.Tick += (sender, e) =>
		{
			// Any open form other than the main one is taken as a message box, and boxes are
			// handled before steps so that none stays open.
			Form box = Application.OpenForms.Cast<Form>().LastOrDefault(open => open != form);
			if (box != null)
			{
				boxes.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
				// No closes the box, and for the exit question it keeps the program running.
				box.DialogResult = DialogResult.No;
			}
			else if (!stepping && !form.UploadWorker.IsBusy)
			{
				// The flag stops later ticks from queueing another step before the previous one
				// has run on the UI thread.
				stepping = true;
				// After the last step the form is closed, which ends Application.Run and lets Run
				// return the boxes.
				Action next = step < steps.Length ? steps[step++] : form.Close;
				form.BeginInvoke((Action)(() =>
				{
					next();
					stepping = false;
				}));
			}
		};
		Application.Run(form);
		timer.Dispose();
		return boxes;
	}

	[Fact]
	public void StartShowsTheWindowWithItsImagesAndTrayIcon()
	{
		using (var form = new MainForm("COM1"))
		{
			form.Show();
			Assert.True(form.Visible && form.TrayIcon.Visible);
			Assert.Equal(Resources.ApplicationName, form.Text);
			Assert.NotNull(form.Controls.OfType<PictureBox>().Single().Image);
			Assert.NotNull(form.UploadButton.Image);
			Assert.NotNull(form.HideButton.Image);
		}
	}

	[Fact]
	public void UploadCopiesTheBarcodesOrTellsOfNoneOrOfAnError()
	{
		string copied = null;
		using (var scanner = new StandInScanner("4006381333931", "4006381333931", "ABC-123"))
		{
			var form = new MainForm(scanner.Path);
			// The first upload reports success; the scanner is then cleared, so the second upload
			// reports that none were found.
			Assert.Equal(new[] { Box + Resources.UploadSuccessMessage, Box + Resources.NoBarcodesFoundMessage },
				Run(form, form.UploadButton.PerformClick, () =>
				{
					copied = Clipboard.GetText();
					new BarcodeReader { Portname = scanner.Path }.ClearBarcodes();
					form.UploadButton.PerformClick();
				}));
		}
		Assert.Equal("4006381333931,2\r\nABC-123,1", copied);
		var noScanner = new MainForm("/tmp/no-cs1504");
		Assert.Equal(new[] { Box + Resources.BarcodeReadingErrorMessage }, Run(noScanner, noScanner.UploadButton.PerformClick));
	}

	[Fact]
	public void HideHidesTheWindowAndATrayIconClickShowsIt()
	{
		var form = new MainForm("COM1");
		bool hidden = false, shown = false;
		Run(form, form.HideButton.PerformClick, () =>
		{
			hidden = !form.Visible && form.TrayIcon.Visible;
			// The tray click is raised through NotifyIcon's non-public OnClick, because no public
			// member raises it.
			typeof(NotifyIcon).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.TrayIcon, new[] { EventArgs.Empty });
			shown = form.Visible;
		});
		Assert.True(hidden);
		Assert.True(shown);
	}

	[Fact]
	public void ExitIsRefusedWhileAReadRunsAndAsksFirst()
	{
		var form = new MainForm("/tmp/no-cs1504");
		bool kept = false;
		var boxes = Run(form, () =>
		{
			form.UploadButton.PerformClick();
			form.ExitMenuItem.PerformClick();
		}, form.ExitMenuItem.PerformClick, () => kept = form.Visible && form.TrayIcon.Visible);
		// Contains is used because the failing upload also shows its error box.
		Assert.Contains(Box + Resources.ApplicationStillExecuting, boxes);
		Assert.Equal(Resources.CloseApplicationMessageTitle + ": " + Resources.CloseApplicationMessageText, boxes.Last());
		Assert.True(kept);
	}
}
