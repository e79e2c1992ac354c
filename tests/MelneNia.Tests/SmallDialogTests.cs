/*
 * Checks loop saving and the small dialogs of MainWindow, mostly against a scanned 60 s, 120 BPM
 * click song. Dialog outcomes are scripted before the click that raises them: w.Dialogs.Reply
 * queues a button, w.Dialogs.File a chosen path and w.Dialogs.On a callback run against the shown
 * form. Box and Run reach the Settings form's private fields and handlers by reflection. Saved
 * files are read back through LoopSaver.ReadHeader and Songs to check beat count, click spacing
 * and data length, and settings are checked again in a fresh window.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MelneNia;
using Xunit;

/// <summary>Keeping the loop and the small dialogs: Save Loop, save folder, Settings, Help, About.</summary>
public class SmallDialogTests
{
	/// <summary>
	/// The caller owns the returned window and disposes it in a using block.
	/// </summary>
	static MainWindow Scanned()
	{
		MainWindow w = new MainWindow();
		w.NewScan(Songs.Clicks("clicks120.wav", 60, 120));
		return w;
	}

	static string Saved(string name)
	{
		// Default save target: SavedLoops in the install folder.
		return Path.Combine(Path.Combine(MainWindow.InstallPath, "SavedLoops"), name);
	}

	[Fact]
	public void SaveLoopIsADemoNoticeAndBehindItTheLoopIsSavedAsPlayed()
	{
		using (MainWindow w = Scanned())
		{
			w.Click("PB_SaveLoop_Click");
			Assert.Equal("The demo version does not allow you to save loops.", w.Dialogs.Last);
			// The SavedLoops folder must exist and hold no file after the notice.
			Assert.Empty(Directory.GetFiles(Path.Combine(MainWindow.InstallPath, "SavedLoops")));

			// Behind the notice: the program's own save.
			int length = w.Form.LoopSampleLength;
			w.Click("BN_SaveLoop_Click");
			// The name joins the song's base name, _cut_loop_ and the save counter, which starts
			// at 0.
			string first = Saved("clicks120_cut_loop_0.wav");
			// Backslashes become forward slashes so the message compares with the combined path.
			Assert.Equal(first + " Saved!", w.Dialogs.Last.Replace("\\", "/"));
			using (BinaryReader r = new BinaryReader(File.OpenRead(first)))
				Assert.Equal(8, LoopSaver.ReadHeader(r).numberOfBeats);
			int channels;
			// Click starts in the saved loop's left channel: eight beats give eight clicks, 22050
			// frames apart at 120 BPM, allowed 100 either way.
			int[] clicks = Songs.Clicks(Songs.Read(first, out channels), 2);
			Assert.Equal(8, clicks.Length);
			Assert.InRange(clicks[2] - clicks[1], 22050 - 100, 22050 + 100);
			Assert.Equal(length, w.Form.LoopSampleLength);

			// The counter moved on; back at 0 the save asks before overwriting, and No keeps the loop.
			w.Click("BN_SaveLoop_Click");
			Assert.True(File.Exists(Saved("clicks120_cut_loop_1.wav")));
			w.Form.Saver.ResetSaveCounter();
			// Queued before the click, this No answers the overwrite question.
			w.Dialogs.Reply(DialogResult.No);
			w.Click("BN_SaveLoop_Click");
			Assert.StartsWith("There is already a file named", w.Dialogs.Last);
			Assert.Equal(length, w.Form.LoopSampleLength);
			Assert.False(File.Exists(Saved("clicks120_cut_loop_2.wav")));
		}
		// 192 beats, 96 s, are more than 4194304 frames, whose data size needs the header's top byte.
		using (MainWindow w = new MainWindow())
		{
			w.NewScan(Songs.Clicks("clicks100s.wav", 100, 120));
			TextBox beats = w.Get<TextBox>("TB_LoopLength");
			// 192 beats of 22050 frames are 4233600 frames, or 16934400 data bytes, which is 96 ×
			// 176400.
			beats.Text = "192";
			w.Call("TB_LoopLength_Validating", beats, new System.ComponentModel.CancelEventArgs());
			w.Click("PB_Play_Click");
			w.Click("BN_SaveLoop_Click");
			// The header's data length is widened to long and must be within 4000 bytes of 96 s.
			using (BinaryReader r = new BinaryReader(File.OpenRead(Saved("clicks100s_cut_loop_0.wav"))))
				Assert.InRange((long)LoopSaver.ReadHeader(r).dataLength, 96L * 176400 - 4000, 96L * 176400 + 4000);
		}
	}

	[Fact]
	public void SaveDirChoosesWhereTheNextSaveGoes()
	{
		string folder = Path.Combine(MainWindow.InstallPath, "MySongs");
		using (MainWindow w = Scanned())
		{
			// The folder dialog is scripted to return MySongs, which the next save uses instead of
			// SavedLoops.
			w.Dialogs.File(w.Form.FBD_SaveFolder, folder);
			w.Click("PB_SaveDir_Click");
			w.Click("BN_SaveLoop_Click");
			Assert.True(File.Exists(Path.Combine(folder, "clicks120_cut_loop_0.wav")));
		}
	}

	static TextBox Box(MelneNia.Settings s, string name)
	{
		// Settings keeps its boxes in private instance fields, so they are read by reflection.
		return (TextBox)typeof(MelneNia.Settings).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(s);
	}

	static void Run(MelneNia.Settings s, string handler, params object[] args)
	{
		// With no extra arguments a click handler gets the form as sender and EventArgs.Empty;
		// Validating calls pass their own sender and CancelEventArgs.
		typeof(MelneNia.Settings).GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(s, args.Length == 0 ? new object[] { s, EventArgs.Empty } : args);
	}

	[Fact]
	public void SettingsShowsTheValuesRefusesBadOnesAndOkHandsThemOnAndKeepsThem()
	{
		using (MainWindow w = Scanned())
		{
			string[] shown = null;
			// The callback runs while the Settings click below shows the dialog, so all of it
			// happens before that click returns.
			w.Dialogs.On<MelneNia.Settings>(delegate(MelneNia.Settings s)
			{
				// Captured before any edit, to compare with the defaults 300, 3000, 300, 3000 and
				// 80.
				shown = new string[] { Box(s, "TB_SoftPushPull").Text, Box(s, "TB_HardPushPull").Text, Box(s, "TB_SoftPinchStretch").Text, Box(s, "TB_HardPinchCompress").Text, Box(s, "TB_ReferenceLoopVolume").Text };
				// Zero, 1001 and text must all set Cancel; the accepted range is 1 to 1000.
				foreach (string bad in new string[] { "0", "1001", "abc" })
				{
					Box(s, "TB_SoftPushPull").Text = bad;
					System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
					Run(s, "TB_SoftPushPull_Validating", Box(s, "TB_SoftPushPull"), e);
					Assert.True(e.Cancel, bad + " was taken");
				}
				Run(s, "BN_RestoreDefaults_Click");
				Assert.Equal("300", Box(s, "TB_SoftPushPull").Text);
				Box(s, "TB_SoftPushPull").Text = "500";
				Box(s, "TB_HardPinchCompress").Text = "4000";
				Run(s, "BN_OK_Click");
			});
			w.Click("PB_Settings_Click");
			Assert.Equal(new string[] { "300", "3000", "300", "3000", "80" }, shown);
			Assert.Equal("Please enter a numeric value between 1 and 1000", w.Dialogs.Last);
			Assert.Equal(500, w.Form.PushSoftAmount);
			Assert.Equal(4000, w.Form.PinchHardAmount);
			long before = w.Form.frame;
			w.Click("BN_PushSoft_Click");
			// Pushing soft moves the position by exactly the new 500 frames.
			Assert.Equal(before + 500, w.Form.frame);

			// With a base file name the save takes the name shown; the counter box changes it.
			Label name = w.Get<Label>("LB_SaveName");
			string shownName = name.Text;
			Assert.EndsWith("0.wav", shownName);
			w.Click("BN_SaveLoop_Click");
			Assert.True(File.Exists(Saved(shownName)), shownName);
			// Clearing CB_Append and pressing OK removes the .wav ending from the shown save name.
			w.Dialogs.On<MelneNia.Settings>(delegate(MelneNia.Settings s)
			{
				((CheckBox)typeof(MelneNia.Settings).GetField("CB_Append", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(s)).Checked = false;
				Run(s, "BN_OK_Click");
			});
			w.Click("PB_Settings_Click");
			Assert.DoesNotContain(".wav", name.Text);
			// Cancel changes nothing.
			w.Dialogs.On<MelneNia.Settings>(delegate(MelneNia.Settings s)
			{
				Box(s, "TB_SoftPushPull").Text = "700";
				Run(s, "BN_Cancel_Click");
			});
			w.Click("PB_Settings_Click");
			Assert.Equal(500, w.Form.PushSoftAmount);
		}
		// A fresh window still reads 500 and 4000, so OK stored them past the first window; the
		// 4000 typed as hard pinch comes back as StretchHardAmount.
		using (MainWindow next = new MainWindow(false))
		{
			Assert.Equal(500, next.Form.PushSoftAmount);
			Assert.Equal(4000, next.Form.StretchHardAmount);
		}
	}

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
			// The callback notes that About is visible and closes it so the click can return.
			w.Dialogs.On<About>(delegate(About a) { shown = a.Visible; a.Close(); });
			w.Click("BN_About_Click");
			Assert.True(shown);
		}
	}
}
