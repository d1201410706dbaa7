using System;
using System.Diagnostics;
using Xunit;

/// <summary>
/// Runs stubs/cs1504.py on a path of its own with the barcodes given, until disposed.
/// </summary>
class StandInScanner : IDisposable
{
	public readonly string Path = "/tmp/cs1504-" + Guid.NewGuid().ToString("N");
	readonly Process process;

	public StandInScanner(params string[] barcodes)
	{
		process = Process.Start(new ProcessStartInfo("python3", $"-u ../../../../stubs/cs1504.py {Path} {string.Join(" ", barcodes)}")
			{ UseShellExecute = false, RedirectStandardOutput = true });
		Assert.Equal("ready", ReadLine());
	}

	public string ReadLine() => process.StandardOutput.ReadLine();

	public void Dispose() => process.Kill();
}
