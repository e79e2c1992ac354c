/*
 * Tests the Loop Mangler window by opening it on a scanned click song through the MainWindow
 * helper, then running its handlers by reflection as its controls' events would. Open scans and
 * clicks PB_Mangler, and Dialog<T> hands a modal ManglerSettings or LoopDip to the test while the
 * mangler's handler is blocked showing it. Assertions read the mangler's fields, the main form's
 * Mangler arrays and its manglerProcessor, and the WAV the sound device got. Loops for dipping are
 * added with Dip after the MainWindow constructor has emptied LoopDips, so each test sees only the
 * loops it put there.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MelneNia;
using Xunit;

/// <summary>The Loop Mangler window, opened from the main window's PB_Mangler on a scanned loop.</summary>
public class ManglerTests
{
	/// <summary>
	/// Lets Get and Run reach private fields and handlers of any window, not only the main form.
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	/// <summary>
	/// The MainWindow constructor deletes and recreates this folder, so every test starts with no
	/// dip loops.
	/// </summary>
	static readonly string LoopDips = Path.Combine(MainWindow.InstallPath, "LoopDips");
	/// <summary>
	/// A fresh MainWindow deletes this file; MainWindow(false) keeps it for the next window to
	/// read.
	/// </summary>
	static readonly string Xtf = Path.Combine(MainWindow.InstallPath, "default.xtf");

	/// <summary>
	/// The mangler works on the scanned loop, so the scan comes first; PB_Mangler stores the window
	/// it shows in the form's FRM_Mangler field.
	/// </summary>
	static Mangler Open(MainWindow w)
	{
		w.NewScan(Songs.Clicks("clicks120.wav", 60, 120));
		w.Click("PB_Mangler_Click");
		return w.Get<Mangler>("FRM_Mangler");
	}

	/// <summary>A 4 s loop put in folder: clicks, or clicks over a steady tone.</summary>
	static string Dip(string folder, string name, double toneHz = 0)
	{
		// The song name carries toneHz, so a clicks-only loop and a tone loop are written to
		// different files ("dip0.wav", "dip440.wav").
		string song = Songs.Clicks("dip" + toneHz + ".wav", 4, 120, 2, 44100, -1, -1, toneHz);
		// Overwrite is on, so a test can put a loop under a name again.
		File.Copy(song, Path.Combine(folder, name), true);
		return Path.Combine(folder, name);
	}

	/// <summary>
	/// Looks the field up on the runtime type, so one helper serves Mangler, ManglerSettings and
	/// LoopDip; a wrong name makes GetField return null and the call throw.
	/// </summary>
	static T Get<T>(object form, string field)
	{
		return (T)form.GetType().GetField(field, All).GetValue(form);
	}

	/// <summary>Runs a handler of a window as its control's event does.</summary>
	static void Run(object form, string handler, object sender = null, EventArgs e = null)
	{
		// Invoke wraps what a handler throws in TargetInvocationException; rethrowing its inner
		// exception keeps the real failure and names the handler.
		try
		{
			form.GetType().GetMethod(handler, All).Invoke(form, new object[] { sender, e ?? EventArgs.Empty });
		}
		catch (TargetInvocationException x)
		{
			throw new Exception(handler + " failed", x.InnerException);
		}
	}

	/// <summary>Types into a box of a window and leaves it, which validates it.</summary>
	static void Type(Form form, string box, string text)
	{
		// Setting Text raises no validation here, so the box's _Validating handler is run by hand
		// with the box as sender; a message box it shows is answered by Dialogs and its text lands
		// in Messages.
		TextBox t = Get<TextBox>(form, box);
		t.Text = text;
		Run(form, box + "_Validating", t, new CancelEventArgs());
	}

	static void Click(Form form, string control, string handler = null)
	{
		// The handler defaults to the control's name plus "_Click"; double-click handlers are
		// passed by name.
		Run(form, handler ?? control + "_Click", Get<Control>(form, control));
	}

	/// <summary>
	/// Runs a handler of the mangler that shows a T dialog; act drives the dialog once its Load
	/// (which pumps messages in LoopDip) is over, and must close it through its own handlers. A
	/// dialog left open, or one act fails in, is ended without the validation Mono's Close runs.
	/// </summary>
	static void Dialog<T>(MainWindow w, Form owner, string handler, Action<T> act) where T : Form
	{
		// act runs inside the dialog's modal loop, so its failure is kept here and thrown only
		// once Run has returned.
		Exception fault = null;
		// Declared first so the delegate can register itself again.
		Action<T> on = null;
		on = delegate(T d)
		{
			// Until Load is over the dialog is handed back to Dialogs, which removed the handler
			// on a match, so the next timer tick offers it again.
			if (!(bool)typeof(Form).GetProperty("IsLoaded", All).GetValue(d))
			{
				w.Dialogs.On<T>(on);
				return;
			}
			try
			{
				act(d);
				// act has to end the dialog through its own buttons: either it is hidden or it has
				// a DialogResult that ends the modal loop.
				Assert.True(!d.Visible || d.DialogResult != DialogResult.None, typeof(T).Name + " stayed open");
			}
			catch (Exception e)
			{
				fault = e;
				// Setting DialogResult on a modal form ends its ShowDialog, so the mangler's
				// handler returns and the fault can be thrown.
				d.DialogResult = DialogResult.Abort;
			}
		};
		// Registered before Run, since Run blocks until the dialog has closed; Check then throws
		// anything Dialogs caught meanwhile.
		w.Dialogs.On<T>(on);
		Run(owner, handler);
		w.Dialogs.Check();
		if (fault != null)
			throw new Exception(typeof(T).Name, fault);
	}

	/// <summary>
	/// Slots are zero-based here: slot 3 on screen is ChunkOrder[2].
	/// </summary>
	static chunkType Chunk(MainWindow w, int slot)
	{
		return (chunkType)w.Form.manglerProcessor.ChunkOrder[slot];
	}

	/// <summary>
	/// findOrder maps a slot to its index in WaveChunks, giving -1 when the slot has no dipped
	/// chunk, which becomes null.
	/// </summary>
	static waveChunk Dipped(MainWindow w, int slot)
	{
		int i = w.Form.manglerProcessor.findOrder(slot);
		return i == -1 ? null : (waveChunk)w.Form.manglerProcessor.WaveChunks[i];
	}

	[Fact]
	public void SlotBoxesLedsAndSlotPicturesSetWhatTheLoopPlays()
	{
		using (MainWindow w = new MainWindow())
		{
			Dip(LoopDips, "a.wav");
			Mangler m = Open(w);
			// 16 is accepted; 0 and "x" are then refused with their messages, and SlotSequence[2]
			// still holds 16, so refused input leaves the slot as it was.
			Type(m, "TB_Slot3", "16");
			Type(m, "TB_Slot3", "0");
			Assert.Equal("Please enter a valid slot number ( 1 - 16 )", w.Dialogs.Last);
			Type(m, "TB_Slot3", "x");
			Assert.Equal("Please enter a numeric value", w.Dialogs.Last);
			Assert.Equal(16, m.SlotSequence[2]);
			// One click on an LED sets reverse; two clicks on PB_Led4 bring it back to off.
			Click(m, "PB_Led3");
			Click(m, "PB_Led4");
			Click(m, "PB_Led4");
			Assert.Same(Get<object>(m, "ledReverse"), Get<PictureBox>(m, "PB_Led3").Image);
			Assert.Same(Get<object>(m, "ledOff"), Get<PictureBox>(m, "PB_Led4").Image);
			// One click on a slot picture dips it; two on PB_Slot8 leave it undipped.
			Click(m, "PB_Slot3");
			Click(m, "PB_Slot8", "PB_Slot8_Click");
			Click(m, "PB_Slot8", "PB_Slot8_Click");
			// Play builds the chunks from the window's state: index 2 plays slice 16, reversed and
			// dipped from a.wav, while indexes 3 and 7 stay plain.
			Click(m, "PB_Play");
			Assert.True(File.Exists(MainWindow.Played));
			Assert.Equal(16, Chunk(w, 2).Order);
			Assert.True(Chunk(w, 2).Reverse && Chunk(w, 2).FromDisk);
			Assert.False(Chunk(w, 3).Reverse || Chunk(w, 7).FromDisk);
			Assert.Equal(Path.Combine(LoopDips, "a.wav"), Dipped(w, 2).name);
			// A double-click on a dipped slot names the file its chunk came from.
			Click(m, "PB_Slot3", "PB_Slot3_DoubleClick");
			Assert.Equal("Slot 3 dips from " + Dipped(w, 2).name, w.Dialogs.Last);
		}
	}

	[Fact]
	public void LedsFollowThePlayingSlot()
	{
		using (MainWindow w = new MainWindow())
		{
			Mangler m = Open(w);
			// Slot 1 is reversed, so its LED shows ledReverse whenever it is not the playing one.
			Click(m, "PB_Led1");
			Click(m, "PB_Play");
			for (int tick = 0; tick < 3; tick++)
			{
				// Each slots timer tick moves TimerSlot; the playing slot shows ledOn even over
				// reverse, the rest ledReverse or ledOff.
				w.Click("TIMER_Slots_Tick");
				int playing = w.Get<int>("TimerSlot");
				for (int i = 0; i < 16; i++)
					Assert.Same(Get<object>(m, i == playing ? "ledOn" : i == 0 ? "ledReverse" : "ledOff"), Get<PictureBox>(m, "PB_Led" + (i + 1)).Image);
			}
		}
	}

	[Fact]
	public void StopPlayAndResetToOneTwoThree()
	{
		using (MainWindow w = new MainWindow())
		{
			Mangler m = Open(w);
			// Slot 1 set to 9 before Stop shows that Reset, not Stop, restores the order.
			Type(m, "TB_Slot1", "9");
			// The device file is gone after Stop and back after Play.
			Click(m, "PB_Stop");
			Assert.False(File.Exists(MainWindow.Played));
			Click(m, "PB_Play");
			Assert.True(File.Exists(MainWindow.Played));
			Assert.Equal(9, Chunk(w, 0).Order);
			// Reset replays and puts boxes and chunks back to 1..16 in order.
			Click(m, "PB_Reset");
			Assert.True(File.Exists(MainWindow.Played));
			for (int i = 0; i < 16; i++)
			{
				Assert.Equal((i + 1).ToString(), Get<TextBox>(m, "TB_Slot" + (i + 1)).Text);
				Assert.Equal(i + 1, Chunk(w, i).Order);
			}
		}
	}

	[Fact]
	public void RandomDrawsWithTheSettingsPercentages()
	{
		using (MainWindow w = new MainWindow())
		{
			Dip(LoopDips, "a.wav");
			Mangler m = Open(w);
			Dialog<ManglerSettings>(w, m, "PB_Settings_Click", delegate(ManglerSettings d)
			{
				// At 100 percent every slot is reversed and dipped, so the loop below checks all
				// 16 chunks for both.
				Get<TrackBar>(d, "TrB_ReversalsPercentage").Value = 100;
				Get<TrackBar>(d, "TrB_LoopDipPercentage").Value = 100;
				Click(d, "BN_OK");
			});
			// Random shuffles the order away from 1..16 but keeps every slice number in 1..16.
			Click(m, "PB_Random");
			Assert.True(File.Exists(MainWindow.Played));
			Assert.NotEqual(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 }, m.SlotSequence);
			for (int i = 0; i < 16; i++)
			{
				Assert.InRange(Chunk(w, i).Order, 1, 16);
				Assert.True(Chunk(w, i).Reverse && Chunk(w, i).FromDisk && Dipped(w, i) != null);
			}
		}
	}

	[Fact]
	public void ShiftsRotateTheSlotsAndTheirDippedChunks()
	{
		using (MainWindow w = new MainWindow())
		{
			Dip(LoopDips, "a.wav");
			Mangler m = Open(w);
			// Slot 1 plays slice 5 reversed and slot 2 is dipped; Play draws its chunk at index 1.
			Type(m, "TB_Slot1", "5");
			Click(m, "PB_Led1");
			Click(m, "PB_Slot2");
			Click(m, "PB_Play");
			waveChunk dip = Dipped(w, 1);
			// A left shift rotates by one: index 0 (5, reversed) moves to index 15, the dip moves
			// from index 1 to 0, and the drawn chunk object moves with it.
			Click(m, "PB_ShiftLeft");
			Assert.Equal(new int[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 5 }, m.SlotSequence);
			Assert.True(w.Form.ManglerReversal[15] && w.Form.ManglerIsDip[0] && !w.Form.ManglerIsDip[1]);
			Assert.Equal("5", Get<TextBox>(m, "TB_Slot16").Text);
			Assert.Same(dip, Dipped(w, 0));
			Click(m, "PB_Slot1", "PB_Slot1_DoubleClick");
			Assert.EndsWith(" dips from " + dip.name, w.Dialogs.Last);
			// Two right shifts from {2..16, 5} give {16, 5, 2..15}: reversal sits at index 1, the
			// dip and its chunk at index 2.
			Click(m, "PB_ShiftRight");
			Click(m, "PB_ShiftRight");
			Assert.Equal(new int[] { 16, 5, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }, m.SlotSequence);
			Assert.True(w.Form.ManglerReversal[1] && w.Form.ManglerIsDip[2]);
			Assert.Same(dip, Dipped(w, 2));
			// Replaying keeps the shifted chunk instead of drawing a new one.
			Click(m, "PB_Play");
			Assert.True(Chunk(w, 2).FromDisk);
			Assert.Same(dip, Dipped(w, 2));
		}
	}

	[Fact]
	public void SettingsOkAppliesToTheWindowTheLoopAndTheNextWindowAndCancelDoesNot()
	{
		// Both folders lie outside the install folder; the template folder is emptied so the first
		// saved name is Template1.
		string dips = Directory.CreateDirectory(Path.Combine(Songs.Folder, "MyDips")).FullName;
		string templates = Path.Combine(Songs.Folder, "MyTemplates");
		if (Directory.Exists(templates))
			Directory.Delete(templates, true);
		Directory.CreateDirectory(templates);
		// The only dip loop is in MyDips, so a dipped chunk can only come from the folder chosen
		// in the settings.
		string dip = Dip(dips, "mine.wav");
		using (MainWindow w = new MainWindow())
		{
			Mangler m = Open(w);
			Type(m, "TB_Slot1", "3");
			Dialog<ManglerSettings>(w, m, "PB_Settings_Click", delegate(ManglerSettings d)
			{
				// Two FewerSlots clicks bring the window to 4 slots, as asserted below.
				Click(d, "BN_FewerSlots");
				Click(d, "BN_FewerSlots");
				Get<TrackBar>(d, "TrB_MaxLoops").Value = 2;
				Get<TrackBar>(d, "TrB_Crossfade").Value = 10;
				Get<TrackBar>(d, "TrB_LoopDipPercentage").Value = 30;
				Get<TrackBar>(d, "TrB_ReversalsPercentage").Value = 40;
				// Each folder dialog is answered with the queued path, which the Browse handler
				// then takes.
				w.Dialogs.File(Get<FolderBrowserDialog>(d, "FBD_DipFolder"), dips);
				Click(d, "BN_BrowseDipFolder");
				w.Dialogs.File(Get<FolderBrowserDialog>(d, "FBD_TemplateFolder"), templates);
				Click(d, "BN_BrowseTemplateFolder");
				Click(d, "BN_OK");
			});
			// With 4 slots only the first four boxes are shown.
			Assert.True(Get<TextBox>(m, "TB_Slot4").Visible && !Get<TextBox>(m, "TB_Slot5").Visible);
			Assert.Equal(new object[] { 4, 2, 10, 30, 40 }, new object[] { w.Form.NumberOfSlots, w.Form.MaxLoopsDipped, w.Form.SlotCrossFade, w.Form.randomLoopdipPercentage, w.Form.randomReversalPercentage });
			// Cancel drops the MoreSlots click and the crossfade of 90: slots and crossfade stay 4
			// and 10.
			Dialog<ManglerSettings>(w, m, "PB_Settings_Click", delegate(ManglerSettings d)
			{
				Click(d, "BN_MoreSlots");
				Get<TrackBar>(d, "TrB_Crossfade").Value = 90;
				Click(d, "BN_Cancel");
			});
			Assert.Equal(4, w.Form.NumberOfSlots);
			Assert.Equal(10, w.Form.SlotCrossFade);
			// Slot 1 is dipped between two plays, so the second Play draws it from MyDips.
			Click(m, "PB_Play");
			Click(m, "PB_Slot1");
			Click(m, "PB_Play");
			Assert.Equal(4, w.Form.manglerProcessor.ChunkOrder.Count);
			// The crossfade setting of 10 reaches the processor as the fraction 0.1.
			Assert.Equal(0.1f, w.Form.manglerProcessor.CrossFadePercentage, 3);
			Assert.Equal(dip, Dipped(w, 0).name);
			// With no name typed, Save writes Template1.xtf into the chosen template folder and
			// lists it.
			Click(m, "PB_Save");
			Assert.True(File.Exists(Path.Combine(templates, "Template1.xtf")));
			Assert.Equal(new object[] { "Template1" }, new ArrayList(Get<ComboBox>(m, "CM_Template").Items).ToArray());
			// Closing writes default.xtf, which the next window reads.
			File.Delete(Xtf);
			// Clicking PB_Mangler with the mangler open disposes it and writes default.xtf again.
			w.Click("PB_Mangler_Click");
			Assert.True(m.IsDisposed && File.Exists(Xtf));
		}
		// MainWindow(false) keeps settings.bin and default.xtf, so the second window starts from
		// what the first left.
		using (MainWindow w = new MainWindow(false))
		{
			w.Click("PB_Mangler_Click");
			Mangler m = w.Get<Mangler>("FRM_Mangler");
			Assert.True(Get<TextBox>(m, "TB_Slot4").Visible && !Get<TextBox>(m, "TB_Slot5").Visible);
			Assert.Equal("3", Get<TextBox>(m, "TB_Slot1").Text);
			Assert.Equal(new object[] { 4, 3, 10 }, new object[] { w.Form.NumberOfSlots, w.Form.ManglerSequence[0], w.Form.SlotCrossFade });
			Assert.Equal(new object[] { "Template1" }, new ArrayList(Get<ComboBox>(m, "CM_Template").Items).ToArray());
		}
	}

	[Fact]
	public void SaveWritesATemplateAskingBeforeOverwritingAndChoosingOneLoadsIt()
	{
		using (MainWindow w = new MainWindow())
		{
			Dip(LoopDips, "a.wav");
			Mangler m = Open(w);
			// The template lands in the install folder's ManglerTemplates, which the constructor
			// emptied.
			string file = Path.Combine(MainWindow.InstallPath, "ManglerTemplates", "mine.xtf");
			Get<TextBox>(m, "TB_TemplateSaveName").Text = "mine";
			Type(m, "TB_Slot1", "3");
			Click(m, "PB_Led1");
			Click(m, "PB_Slot2");
			Click(m, "PB_Save");
			Assert.Equal("Template mine Saved!", w.Dialogs.Last);
			byte[] saved = File.ReadAllBytes(file);
			// The window is put back into the saved state so only the answer decides; Cancel to
			// the overwrite prompt leaves the file byte for byte.
			Click(m, "PB_Reset");
			Click(m, "PB_Led1");
			Click(m, "PB_Slot2");
			w.Dialogs.Reply(DialogResult.Cancel);
			Click(m, "PB_Save");
			Assert.Equal("Overwrite mine?", w.Dialogs.Last);
			Assert.Equal(saved, File.ReadAllBytes(file));
			ComboBox list = Get<ComboBox>(m, "CM_Template");
			Assert.Equal(new object[] { "mine" }, new ArrayList(list.Items).ToArray());
			// Choosing the template asks to discard the current one; the default OK answer loads
			// slice 3, reversal on slot 1 and the dip on slot 2.
			list.SelectedIndex = 0;
			Assert.Equal("Discard current mangler template?", w.Dialogs.Last);
			Assert.Equal("3", Get<TextBox>(m, "TB_Slot1").Text);
			Assert.True(w.Form.ManglerSequence[0] == 3 && w.Form.ManglerReversal[0] && w.Form.ManglerIsDip[1]);
			// Slot 2 is dipped after the load, so LoopDip succeeds.
			Click(m, "PB_LoopDip");
			Assert.Equal("New Loops Dipped!", w.Dialogs.Last);
			Type(m, "TB_Slot1", "4");
			// OK to the overwrite prompt lets Save replace the file with slot 1 set to 4.
			w.Dialogs.Reply(DialogResult.OK);
			Click(m, "PB_Save");
			Assert.Equal("Template mine Saved!", w.Dialogs.Last);
			Assert.NotEqual(saved, File.ReadAllBytes(file));
		}
	}

	[Fact]
	public void LoopDipDrawsNewLoopsForTheDipSlotsOrSaysNoneAreSelected()
	{
		using (MainWindow w = new MainWindow())
		{
			Dip(LoopDips, "a.wav");
			Mangler m = Open(w);
			// With no dipped slot both LoopDip and Configure refuse with a message.
			Click(m, "PB_LoopDip");
			Assert.Equal("You have not selected any slots for Loop Dipping.  Please select at least one slot!", w.Dialogs.Last);
			Click(m, "PB_Configure");
			Assert.Equal("No slots have been selected for loopdipping.  Please enable a loopdip on at least one slot.", w.Dialogs.Last);
			Click(m, "PB_Slot5");
			Click(m, "PB_Play");
			waveChunk first = Dipped(w, 4);
			// LoopDip drops the drawn chunks; the next Play draws new ones.
			Click(m, "PB_LoopDip");
			Assert.Equal("New Loops Dipped!", w.Dialogs.Last);
			Assert.Empty(w.Form.manglerProcessor.WaveChunks);
			// Only b.wav is left, so the new chunk for slot 5 must come from it.
			Dip(LoopDips, "b.wav");
			File.Delete(Path.Combine(LoopDips, "a.wav"));
			Click(m, "PB_Play");
			Assert.NotSame(first, Dipped(w, 4));
			Assert.Equal(Path.Combine(LoopDips, "b.wav"), Dipped(w, 4).name);
			// With the folder emptied, a new dip leaves the slot's box empty, and the slot plays
			// its own slice.
			File.Delete(Path.Combine(LoopDips, "b.wav"));
			Click(m, "PB_LoopDip");
			// Configure reports the empty folder, and slot 5's box in the dialog stays empty.
			Dialog<LoopDip>(w, m, "PB_Configure_Click", delegate(LoopDip d)
			{
				Assert.Equal("could not find any loops in the loopdip directory!", w.Dialogs.Last);
				Assert.Equal("", Get<TextBox>(d, "TB_Slot5").Text);
				Click(d, "BN_OK");
			});
			// No chunk is drawn, and the loop plays its own slices: 8 clicks, as with no dip at
			// all.
			Assert.Null(Dipped(w, 4));
			Click(m, "PB_Play");
			int channels;
			Assert.Equal(8, Songs.Clicks(Songs.Read(MainWindow.Played, out channels), 2).Length);
		}
	}

	[Fact]
	public void ConfigureGivesEachDipSlotALoopByRowSwapsARowsFileAndOkCommitsToTheNextPlay()
	{
		using (MainWindow w = new MainWindow())
		{
			// Two loops sit in LoopDips; the tone loop is outside it and can only come in through
			// the row swap.
			Dip(LoopDips, "a.wav");
			Dip(LoopDips, "b.wav");
			string tone = Dip(Songs.Folder, "tone.wav", 440);
			Mangler m = Open(w);
			Click(m, "PB_Slot2");
			Click(m, "PB_Slot7");
			Click(m, "PB_Play");
			Dialog<LoopDip>(w, m, "PB_Configure_Click", delegate(LoopDip d)
			{
				// Two dipped slots give two rows, and each dipped slot's box holds a row number
				// between 1 and 2; undipped slots' boxes are disabled.
				ListView rows = Get<ListView>(d, "LV_LoopsDipped");
				Assert.Equal(2, rows.Items.Count);
				Assert.True(Get<TextBox>(d, "TB_Slot2").Enabled && Get<TextBox>(d, "TB_Slot7").Enabled && !Get<TextBox>(d, "TB_Slot1").Enabled);
				Assert.InRange(int.Parse(Get<TextBox>(d, "TB_Slot2").Text), 1, 2);
				// 3 is beyond the two rows and is refused.
				Type(d, "TB_Slot2", "3");
				Assert.Equal("Please enter a valid loop number, from 1 - 2", w.Dialogs.Last);
				// Double-clicking the selected second row swaps its file for the tone through
				// OFD_ChangeLoop.
				rows.Items[1].Selected = true;
				w.Dialogs.File(Get<OpenFileDialog>(d, "OFD_ChangeLoop"), tone);
				Run(d, "LV_LoopsDipped_DoubleClick", rows);
				Assert.Equal(tone, rows.Items[1].SubItems[1].Text);
				// Slot 2 gets row 2 (the tone) and slot 7 row 1; OK commits them to the processor.
				Type(d, "TB_Slot2", "2");
				Type(d, "TB_Slot7", "1");
				Click(d, "BN_OK");
			});
			Assert.Equal(tone, Dipped(w, 1).name);
			Assert.NotEqual(tone, Dipped(w, 6).name);
			Click(m, "PB_Play");
			int channels;
			short[] played = Songs.Read(MainWindow.Played, out channels);
			// slot is one sixteenth of the loop in frames; slot 2 starts at 1 slot, slot 7 at 6.
			int slot = w.Form.LoopSampleLength / 16;
			// Frames 2000 to 5000 into slot 2 hold the 440 Hz tone, peaking between 2000 and
			// 40000; the same span of slot 7 holds the clicks-only loop, peaking at most 500.
			Assert.InRange(Loudest(played, slot + 2000, slot + 5000), 2000, 40000);
			Assert.InRange(Loudest(played, 6 * slot + 2000, 6 * slot + 5000), 0, 500);
		}
	}

	static int Loudest(short[] stereo, int from, int to)
	{
		// Reads only the left channel of interleaved stereo (index f * 2); the cast to int before
		// Math.Abs keeps -32768 from overflowing.
		int loudest = 0;
		for (int f = from; f < to; f++)
			loudest = Math.Max(loudest, Math.Abs((int)stereo[f * 2]));
		return loudest;
	}
}
