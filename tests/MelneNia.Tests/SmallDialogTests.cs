using System;
using System.IO;
using System.Windows.Forms;
using MelneNia;
using Xunit;

public class SmallDialogTests
{
	[Fact]
	public void HelpHandsTheManualToTheShell()
	{
		using (MainWindow w = new MainWindow())
		{
			Assert.True(File.Exists(Path.Combine(MainWindow.InstallPath, "loopx.chm")));
			// Mono 6.8 hands a document to the shell's opener only after trying to run it as a
			// program, and then gives up; the attempt is what shows here.
			Exception e = Record.Exception(delegate { w.Click("PB_Help_Click"); });
			Assert.IsType<System.ComponentModel.Win32Exception>(e.InnerException);
			Assert.Contains("StartWithShellExecuteEx", e.InnerException.StackTrace);
		}
	}

	[Fact]
	public void AboutOpensAndCloses()
	{
		using (MainWindow w = new MainWindow())
		{
			bool shown = false;
			w.Dialogs.On<About>(delegate(About a) { shown = a.Visible; a.Close(); });
			w.Click("BN_About_Click");
			Assert.True(shown);
		}
	}
}
