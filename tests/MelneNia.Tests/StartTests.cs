using System;
using System.IO;
using MelneNia;
using Xunit;

public class StartTests
{
	[Fact]
	public void LoadStopsAtTheRegistrationCheckWithoutBpmdata()
	{
		using (MainWindow w = new MainWindow())
		{
			FileNotFoundException stop = Assert.IsType<FileNotFoundException>(w.LoadStop);
			Assert.EndsWith("bpmdata.bin", stop.FileName);
			// Load got as far as the check: settings defaults, paths and the processors are set.
			Assert.Equal(300, w.Form.PushSoftAmount);
			Assert.Equal("", w.Form.BaseFileName);
			Assert.NotNull(w.Form.referenceLoopProcessor);
			Assert.Equal(120f, w.Form.referenceBpm, 1);
		}
	}
}
