/*
 * Drives a MainWindow through scans of generated click songs and checks the loop it settles on. It
 * checks the detected tempo, the loop's start frame and its length in frames, and the refusals of
 * short or unsupported files. Each test builds its songs through Songs, opens a window in a using
 * block, then calls NewScan or a handler by name. It reads results from w.Form, w.Control and the
 * last dialog text in w.Dialogs. Songs are cached by name in the test folder, so a test that needs
 * a fresh analysis deletes the song's xpf first.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MelneNia;
using Xunit;

/// <summary>Finding the loop: New Scan, Scan Forward, Scan for Breaks, loop length.</summary>
public class ScanTests
{
	/// <summary>
	/// Passes when frame lies within 1000 frames of a beat boundary on either side; at 120 BPM a
	/// beat is 22050 frames, so frame 44500 gives offset 400 and passes, while frame 55000 gives
	/// 10900 and fails.
	/// </summary>
	static void AssertNearClick(long frame, double bpm)
	{
		double beat = 60.0 / bpm * 44100;
		double offset = frame % beat;
		Assert.True(offset < 1000 || offset > beat - 1000, "frame " + frame + " is " + offset + " frames past a click");
	}

	[Fact]
	public void NewScanFindsTheTempoAndALoopOfEightBeatsAndPlaysIt()
	{
		string song = Songs.Clicks("clicks120.wav", 60, 120);
		// Removing any cached xpf makes the later existence check prove that this scan wrote it.
		File.Delete(Path.ChangeExtension(song, "xpf"));
		using (MainWindow w = new MainWindow())
		{
			w.NewScan(song);
			Assert.True(File.Exists(Path.ChangeExtension(song, "xpf")));
			Assert.InRange(double.Parse(w.Control("LB_DetectedBPM").Text), 119.5, 120.5);
			// Eight beats of 22050 frames at 120 BPM make 176400, allowed 800 frames either way.
			Assert.InRange(w.Form.LoopSampleLength, 176400 - 800, 176400 + 800);
			AssertNearClick(w.Form.frame, 120);
			// A successful scan also starts playback and shows the play button.
			Assert.True(File.Exists(MainWindow.Played));
			Assert.True(w.Control("PB_Play").Visible);
		}
	}

	[Theory]
	[InlineData(95)]
	[InlineData(140)]
	public void NewScanFindsOtherTempos(double bpm)
	{
		// The tempo goes into the name, giving clicks95.wav and clicks140.wav, so each tempo keeps
		// its own cached song.
		string song = Songs.Clicks("clicks" + bpm + ".wav", 60, bpm);
		using (MainWindow w = new MainWindow())
		{
			w.NewScan(song);
			Assert.InRange(w.Form.currentBPM, bpm - 0.5, bpm + 0.5);
			AssertNearClick(w.Form.frame, bpm);
		}
	}

	[Fact]
	public void NewScanOfAnMp3WritesAWaveBesideItAndScansIt()
	{
		string wav = Songs.Clicks("clicks120.wav", 60, 120);
		string mp3 = Path.Combine(Songs.Folder, "mp3song.mp3");
		// Removing the wave and xpf beside the mp3 forces the scan to convert and analyse it
		// again.
		File.Delete(Path.ChangeExtension(mp3, "wav"));
		File.Delete(Path.ChangeExtension(mp3, "xpf"));
		if (!File.Exists(mp3))
			System.Diagnostics.Process.Start("lame", "--quiet -b 192 " + wav + " " + mp3).WaitForExit();
		using (MainWindow w = new MainWindow())
		{
			w.NewScan(mp3);
			Assert.True(File.Exists(Path.ChangeExtension(mp3, "wav")));
			Assert.InRange(w.Form.currentBPM, 119.5, 120.5);
			Assert.InRange(w.Form.LoopSampleLength, 176400 - 800, 176400 + 800);
			// The dialog offers .MP3 as well.
			string upper = Path.Combine(Songs.Folder, "UPPER.MP3");
			// The copy's wave is removed so the following existence check shows that conversion
			// ran for the upper-case extension too.
			File.Copy(mp3, upper, true);
			File.Delete(Path.ChangeExtension(upper, "wav"));
			w.NewScan(upper);
			Assert.True(File.Exists(Path.ChangeExtension(upper, "wav")));
			Assert.InRange(w.Form.currentBPM, 119.5, 120.5);
		}
	}

	[Fact]
	public void UnsupportedSongsAreRefused()
	{
		using (MainWindow w = new MainWindow())
		{
			// One channel for 20 s, so only the channel count is out of range.
			w.NewScan(Songs.Clicks("mono.wav", 20, 120, 1));
			Assert.StartsWith("Loop-X only supports stereo 44.1 KHz", w.Dialogs.Last);
			// Stereo at 48000 Hz, so only the rate is out of range.
			w.NewScan(Songs.Clicks("rate48k.wav", 20, 120, 2, 48000));
			Assert.StartsWith("Loop-X only supports stereo 44.1 KHz", w.Dialogs.Last);
			// Its data chunk lies past the first 1000 bytes, where neither reader looks.
			int channels;
			// The 15 s song's samples are rewritten behind a 2000-byte LIST chunk.
			short[] clicks = Songs.Read(Songs.Clicks("clicks15s.wav", 15, 120), out channels);
			w.NewScan(Songs.Write(Path.Combine(Songs.Folder, "listed.wav"), clicks, 2, 44100, 2000));
			Assert.Equal("Invalid wave file!", w.Dialogs.Last);
			// After only refused songs nothing is loaded, so the play button stays hidden.
			Assert.False(w.Control("PB_Play").Visible);
		}
	}

	[Fact]
	public void ARefusedSongLeavesTheLoadedSongAndTheNextNewScanWorks()
	{
		string shortSong = Songs.Clicks("short5.wav", 5, 120);
		using (MainWindow w = new MainWindow())
		{
			// Five seconds is under the 10 s minimum.
			w.NewScan(shortSong);
			Assert.StartsWith("This file is shorter than 10 seconds", w.Dialogs.Last);
			w.NewScan(Songs.Clicks("clicks120.wav", 60, 120));
			Assert.InRange(w.Form.currentBPM, 119.5, 120.5);
			// Remembered to show that the later refusal leaves this loop in place.
			long start = w.Form.frame;
			w.NewScan(shortSong);
			Assert.StartsWith("This file is shorter than 10 seconds", w.Dialogs.Last);
			// Play, jump and scan forward must still act on the 60 s song after the second
			// refusal.
			w.Click("PB_Play_Click");
			Assert.True(File.Exists(MainWindow.Played));
			w.Click("BN_JumpOneBeat_Click");
			// One beat is LoopSampleLength / LoopLength, here about 176400 / 8 = 22050 frames.
			Assert.Equal(start + w.Form.LoopSampleLength / w.Form.LoopLength, w.Form.frame);
			w.Click("PB_ScanForward_Click");
			AssertNearClick(w.Form.frame, 120);
			w.NewScan(Songs.Clicks("clicks120.wav", 60, 120));
			Assert.InRange(w.Form.currentBPM, 119.5, 120.5);
		}
	}

	/// <summary>A copy of song at 0.62 of its level from..to seconds.</summary>
	static string Softer(string name, string song, double from, double to)
	{
		int channels;
		short[] data = Songs.Read(song, out channels);
		// Treats data as stereo, frame f being samples 2f and 2f+1; frames from from*44100 up to
		// but not including to*44100 are scaled, so 0 to 9.5 s covers frames 0 to 418949.
		for (int f = 0; f < data.Length / 2; f++)
			if (f >= from * 44100 && f < to * 44100)
				data[f * 2] = data[f * 2 + 1] = (short)(data[f * 2] * 0.62);
		// The output's cached xpf is dropped so a scan analyses the new audio.
		File.Delete(Path.Combine(Songs.Folder, Path.ChangeExtension(name, "xpf")));
		return Songs.Write(Path.Combine(Songs.Folder, name), data, 2, 44100);
	}

	[Fact]
	public void AFifteenSecondSongScans()
	{
		using (MainWindow w = new MainWindow())
		{
			// 15 s clears the 10 s minimum that refuses the 5 s song.
			w.NewScan(Songs.Clicks("clicks15s.wav", 15, 120));
			Assert.InRange(w.Form.currentBPM, 119.5, 120.5);
			AssertNearClick(w.Form.frame, 120);
			// Louder from 9.5 s on: the loop starts there, and the scan window ends with the song.
			w.NewScan(Softer("loudend.wav", Songs.Clicks("clicks15s.wav", 15, 120), 0, 9.5));
			// The click at 9.5 s is beat 19, frame 19 × 22050 = 418950; the loop may start up to
			// 200 frames before it but not after.
			Assert.InRange(w.Form.frame, 9.5 * 44100 - 200, 9.5 * 44100);
			Assert.InRange(w.Form.currentBPM, 119.5, 120.5);
		}
	}

	[Fact]
	public void ScanForwardLandsOnALaterClickAndRefusesNearTheEnd()
	{
		using (MainWindow w = new MainWindow())
		{
			w.NewScan(Songs.Clicks("clicks120.wav", 60, 120));
			long start = w.Form.frame;
			w.Click("PB_ScanForward_Click");
			Assert.True(w.Form.frame >= start, "scan forward went back from " + start + " to " + w.Form.frame);
			AssertNearClick(w.Form.frame, 120);
			// Places the position 30 s of frames before the end, where forward scanning is
			// refused.
			w.Form.frame = w.Form.totalSampleCount - 44100 * 30;
			w.Click("PB_ScanForward_Click");
			Assert.StartsWith("Too close to the end of the file to scan", w.Dialogs.Last);
		}
	}

	[Fact]
	public void ScanForBreaksMovesToWhereTheClicksStop()
	{
		using (MainWindow w = new MainWindow())
		{
			// No clicks from 30 s to 36 s; the break must be found within one second of frame
			// 1323000.
			w.NewScan(Songs.Clicks("break.wav", 60, 120, 2, 44100, 30, 36));
			w.Click("PB_ScanForBreaks_Click");
			Assert.InRange(w.Form.frame, 30 * 44100 - 44100, 30 * 44100 + 44100);
			// A break that only drops to 0.62 of the level is found by a later, higher threshold.
			w.NewScan(Softer("softbreak.wav", Songs.Clicks("clicks120.wav", 60, 120), 30, 36));
			w.Click("PB_ScanForBreaks_Click");
			Assert.InRange(w.Form.frame, 30 * 44100 - 44100, 30 * 44100 + 44100);
		}
		using (MainWindow w = new MainWindow())
		{
			w.NewScan(Songs.Clicks("clicks120.wav", 60, 120));
			// The reply is queued before the click, so the question about continuing from the
			// beginning is answered No.
			w.Dialogs.Reply(DialogResult.No);
			w.Click("PB_ScanForBreaks_Click");
			Assert.StartsWith("could not find any breaks.. continue from beginning of file?", w.Dialogs.Last);
		}
	}

	[Fact]
	public void LoopLengthTakesBeatsAndRefusesOthers()
	{
		using (MainWindow w = new MainWindow())
		{
			w.NewScan(Songs.Clicks("clicks120.wav", 60, 120));
			int eight = w.Form.LoopSampleLength;
			TextBox length = w.Get<TextBox>("TB_LoopLength");
			length.Text = "16";
			// The Validating handler is called directly with a fresh CancelEventArgs.
			w.Call("TB_LoopLength_Validating", length, new System.ComponentModel.CancelEventArgs());
			Assert.Equal(16, w.Form.LoopLength);
			// Doubling the beats doubles the length, within one frame of rounding.
			Assert.InRange(w.Form.LoopSampleLength, eight * 2 - 1, eight * 2 + 1);
			length.Text = "x";
			w.Call("TB_LoopLength_Validating", length, new System.ComponentModel.CancelEventArgs());
			Assert.Equal("Please enter a numeric value", w.Dialogs.Last);
			length.Text = "0";
			w.Call("TB_LoopLength_Validating", length, new System.ComponentModel.CancelEventArgs());
			Assert.Equal("Beats must be greater than 0!", w.Dialogs.Last);
			// Both refusals leave the earlier 16 in place.
			Assert.Equal(16, w.Form.LoopLength);
		}
	}

	[Fact]
	public void ScanAllFilesLogsTheTemposOfEachWave()
	{
		// The folder is loops in the install folder.
		string loops = Path.Combine(MainWindow.InstallPath, "loops");
		Directory.CreateDirectory(loops);
		int channels;
		// Written with a 60-byte LIST chunk, the layout that puts the data length at bytes 108 to
		// 111.
		Songs.Write(Path.Combine(loops, "a.wav"), Songs.Read(Songs.Clicks("clicks120.wav", 60, 120), out channels), 2, 44100, 60);
		using (MainWindow w = new MainWindow())
		{
			w.Click("BN_ScanAllFiles_Click");
			string log = File.ReadAllText(w.Form.logFile);
			// Both tempos must come from the a.wav line of the log, each within one of 120.
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(log, @"a\.wav, detected bassBPM= ([0-9.]+).* detected highBPM= ([0-9.]+)");
			Assert.True(m.Success, log);
			Assert.InRange(double.Parse(m.Groups[1].Value), 119, 121);
			Assert.InRange(double.Parse(m.Groups[2].Value), 119, 121);
			Assert.Contains("Total Files = 1", log);
		}
	}

	[Fact]
	public void BrowseLoadsAWaveIntoTheSoundBanks()
	{
		int channels;
		string wav = Songs.Write(Path.Combine(Songs.Folder, "browse.wav"), Songs.Read(Songs.Clicks("clicks15s.wav", 15, 120), out channels), 2, 44100, 60);
		using (MainWindow w = new MainWindow())
		{
			w.Dialogs.File(w.Get<OpenFileDialog>("OFD_BrowseWaveFile"), wav);
			// Expected simpleLength is 66150: 15 s of 16-bit stereo is 2646000 data bytes, divided
			// by 40.
			w.Click("BN_Browse_Click");
			Assert.Equal(wav + " Loaded!", w.Control("LB_FileStatus").Text);
			// The data length read at bytes 108 to 111 is the whole song's.
			Assert.Equal(15 * 44100 * 2 / 20, w.Form.simpleLength);
		}
	}
}
