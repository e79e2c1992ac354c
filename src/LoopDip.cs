/*
 * Shows a dialog for assigning wave loop files to up to sixteen slots of the parent FRM_MelneNia's
 * mangler. On Load, populatePage rebuilds the mangler's chunk order from the parent's per-slot
 * reversal, dip and sequence arrays, has the mangler pick loops from the dip folder, lists them
 * numbered from 1, and shows in each dip slot's box the number of the loop its chunk came from.
 * The user may swap a listed file by double-clicking its row, or press LoopDip to clear and
 * rebuild everything. OK copies the listed paths back into the loop array and then walks the slots
 * in order, treating the mangler's WaveChunks as a queue whose head belongs to the next dip slot.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace MelneNia
{
	public class LoopDip : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView LV_LoopsDipped;
		private System.Windows.Forms.ColumnHeader Num;
		private System.Windows.Forms.ColumnHeader Loop;
		private System.Windows.Forms.Label LB_Instructions;
		private System.Windows.Forms.Button BN_LoopDip;
		private object parentForm;
		private MangleProcessor Mangler;
		private ArrayList Chunks,WaveChunks;
		/// <summary>
		/// Holds one path per list row, in row order, so a double-click can replace the entry at
		/// the row's index.
		/// </summary>
		private ArrayList beforeCommit = new ArrayList();
		private FRM_MelneNia that;
		private System.Windows.Forms.TextBox TB_Slot1;
		private System.Windows.Forms.TextBox TB_Slot2;
		private System.Windows.Forms.TextBox TB_Slot3;
		private System.Windows.Forms.TextBox TB_Slot4;
		private System.Windows.Forms.TextBox TB_Slot5;
		private System.Windows.Forms.TextBox TB_Slot6;
		private System.Windows.Forms.TextBox TB_Slot7;
		private System.Windows.Forms.TextBox TB_Slot8;
		private System.Windows.Forms.TextBox TB_Slot9;
		private System.Windows.Forms.TextBox TB_Slot10;
		private System.Windows.Forms.TextBox TB_Slot11;
		private System.Windows.Forms.TextBox TB_Slot12;
		private System.Windows.Forms.TextBox TB_Slot13;
		private System.Windows.Forms.TextBox TB_Slot14;
		private System.Windows.Forms.TextBox TB_Slot15;
		private System.Windows.Forms.TextBox TB_Slot16;
		private System.Windows.Forms.Button BN_OK;
		private System.Windows.Forms.Button BN_Cancel;
		private System.Windows.Forms.OpenFileDialog OFD_ChangeLoop;
		private System.IO.FileInfo[] AvailableLoops;
		private System.Windows.Forms.Label LB_LoopsAssigned;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds the controls only; parentForm, Mangler and that stay null, and populatePage reads
		/// all three on Load.
		/// </summary>
		public LoopDip()
		{

			InitializeComponent();
		}

		/// <summary>
		/// parentForm must be an FRM_MelneNia, or the casts throw InvalidCastException.
		/// </summary>
		public LoopDip(object parentForm)
		{
			this.parentForm = parentForm;
			// Mangler and that come from the same parent, so Mangler and that.manglerProcessor
			// name the same processor for the dialog's lifetime.
			this.Mangler = ((FRM_MelneNia) this.parentForm).manglerProcessor;
			that=((FRM_MelneNia)parentForm);
			this.AvailableLoops = that.manglerProcessor.AvailableLoops;
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.TB_Slot1 = new System.Windows.Forms.TextBox();
			this.TB_Slot2 = new System.Windows.Forms.TextBox();
			this.TB_Slot3 = new System.Windows.Forms.TextBox();
			this.TB_Slot4 = new System.Windows.Forms.TextBox();
			this.TB_Slot5 = new System.Windows.Forms.TextBox();
			this.TB_Slot6 = new System.Windows.Forms.TextBox();
			this.TB_Slot7 = new System.Windows.Forms.TextBox();
			this.TB_Slot8 = new System.Windows.Forms.TextBox();
			this.TB_Slot9 = new System.Windows.Forms.TextBox();
			this.TB_Slot10 = new System.Windows.Forms.TextBox();
			this.TB_Slot11 = new System.Windows.Forms.TextBox();
			this.TB_Slot12 = new System.Windows.Forms.TextBox();
			this.TB_Slot13 = new System.Windows.Forms.TextBox();
			this.TB_Slot14 = new System.Windows.Forms.TextBox();
			this.TB_Slot15 = new System.Windows.Forms.TextBox();
			this.TB_Slot16 = new System.Windows.Forms.TextBox();
			this.LV_LoopsDipped = new System.Windows.Forms.ListView();
			this.Num = new System.Windows.Forms.ColumnHeader();
			this.Loop = new System.Windows.Forms.ColumnHeader();
			this.LB_Instructions = new System.Windows.Forms.Label();
			this.BN_LoopDip = new System.Windows.Forms.Button();
			this.BN_OK = new System.Windows.Forms.Button();
			this.BN_Cancel = new System.Windows.Forms.Button();
			this.OFD_ChangeLoop = new System.Windows.Forms.OpenFileDialog();
			this.LB_LoopsAssigned = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// TB_Slot1
			// 
			this.TB_Slot1.Location = new System.Drawing.Point(32, 32);
			this.TB_Slot1.Name = "TB_Slot1";
			this.TB_Slot1.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot1.TabIndex = 0;
			this.TB_Slot1.Text = "";
			this.TB_Slot1.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot1_Validating);
			// 
			// TB_Slot2
			// 
			this.TB_Slot2.Location = new System.Drawing.Point(56, 32);
			this.TB_Slot2.Name = "TB_Slot2";
			this.TB_Slot2.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot2.TabIndex = 1;
			this.TB_Slot2.Text = "";
			this.TB_Slot2.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot2_Validating);
			// 
			// TB_Slot3
			// 
			this.TB_Slot3.Location = new System.Drawing.Point(80, 32);
			this.TB_Slot3.Name = "TB_Slot3";
			this.TB_Slot3.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot3.TabIndex = 2;
			this.TB_Slot3.Text = "";
			this.TB_Slot3.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot3_Validating);
			// 
			// TB_Slot4
			// 
			this.TB_Slot4.Location = new System.Drawing.Point(104, 32);
			this.TB_Slot4.Name = "TB_Slot4";
			this.TB_Slot4.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot4.TabIndex = 3;
			this.TB_Slot4.Text = "";
			this.TB_Slot4.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot4_Validating);
			// 
			// TB_Slot5
			// 
			this.TB_Slot5.Location = new System.Drawing.Point(128, 32);
			this.TB_Slot5.Name = "TB_Slot5";
			this.TB_Slot5.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot5.TabIndex = 4;
			this.TB_Slot5.Text = "";
			this.TB_Slot5.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot5_Validating);
			// 
			// TB_Slot6
			// 
			this.TB_Slot6.Location = new System.Drawing.Point(152, 32);
			this.TB_Slot6.Name = "TB_Slot6";
			this.TB_Slot6.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot6.TabIndex = 5;
			this.TB_Slot6.Text = "";
			this.TB_Slot6.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot6_Validating);
			// 
			// TB_Slot7
			// 
			this.TB_Slot7.Location = new System.Drawing.Point(176, 32);
			this.TB_Slot7.Name = "TB_Slot7";
			this.TB_Slot7.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot7.TabIndex = 6;
			this.TB_Slot7.Text = "";
			this.TB_Slot7.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot7_Validating);
			// 
			// TB_Slot8
			// 
			this.TB_Slot8.Location = new System.Drawing.Point(200, 32);
			this.TB_Slot8.Name = "TB_Slot8";
			this.TB_Slot8.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot8.TabIndex = 7;
			this.TB_Slot8.Text = "";
			this.TB_Slot8.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot8_Validating);
			// 
			// TB_Slot9
			// 
			this.TB_Slot9.Location = new System.Drawing.Point(224, 32);
			this.TB_Slot9.Name = "TB_Slot9";
			this.TB_Slot9.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot9.TabIndex = 8;
			this.TB_Slot9.Text = "";
			this.TB_Slot9.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot9_Validating);
			// 
			// TB_Slot10
			// 
			this.TB_Slot10.Location = new System.Drawing.Point(248, 32);
			this.TB_Slot10.Name = "TB_Slot10";
			this.TB_Slot10.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot10.TabIndex = 9;
			this.TB_Slot10.Text = "";
			this.TB_Slot10.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot10_Validating);
			// 
			// TB_Slot11
			// 
			this.TB_Slot11.Location = new System.Drawing.Point(272, 32);
			this.TB_Slot11.Name = "TB_Slot11";
			this.TB_Slot11.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot11.TabIndex = 10;
			this.TB_Slot11.Text = "";
			this.TB_Slot11.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot11_Validating);
			// 
			// TB_Slot12
			// 
			this.TB_Slot12.Location = new System.Drawing.Point(296, 32);
			this.TB_Slot12.Name = "TB_Slot12";
			this.TB_Slot12.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot12.TabIndex = 11;
			this.TB_Slot12.Text = "";
			this.TB_Slot12.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot12_Validating);
			// 
			// TB_Slot13
			// 
			this.TB_Slot13.Location = new System.Drawing.Point(320, 32);
			this.TB_Slot13.Name = "TB_Slot13";
			this.TB_Slot13.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot13.TabIndex = 12;
			this.TB_Slot13.Text = "";
			this.TB_Slot13.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot13_Validating);
			// 
			// TB_Slot14
			// 
			this.TB_Slot14.Location = new System.Drawing.Point(344, 32);
			this.TB_Slot14.Name = "TB_Slot14";
			this.TB_Slot14.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot14.TabIndex = 13;
			this.TB_Slot14.Text = "";
			this.TB_Slot14.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot14_Validating);
			// 
			// TB_Slot15
			// 
			this.TB_Slot15.Location = new System.Drawing.Point(368, 32);
			this.TB_Slot15.Name = "TB_Slot15";
			this.TB_Slot15.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot15.TabIndex = 14;
			this.TB_Slot15.Text = "";
			this.TB_Slot15.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot15_Validating);
			// 
			// TB_Slot16
			// 
			this.TB_Slot16.Location = new System.Drawing.Point(392, 32);
			this.TB_Slot16.Name = "TB_Slot16";
			this.TB_Slot16.Size = new System.Drawing.Size(24, 20);
			this.TB_Slot16.TabIndex = 15;
			this.TB_Slot16.Text = "";
			this.TB_Slot16.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot16_Validating);
			// 
			// LV_LoopsDipped
			// 
			this.LV_LoopsDipped.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.Num,
																							  this.Loop});
			this.LV_LoopsDipped.FullRowSelect = true;
			this.LV_LoopsDipped.GridLines = true;
			this.LV_LoopsDipped.Location = new System.Drawing.Point(32, 80);
			this.LV_LoopsDipped.MultiSelect = false;
			this.LV_LoopsDipped.Name = "LV_LoopsDipped";
			this.LV_LoopsDipped.Size = new System.Drawing.Size(400, 128);
			this.LV_LoopsDipped.TabIndex = 17;
			this.LV_LoopsDipped.View = System.Windows.Forms.View.Details;
			this.LV_LoopsDipped.DoubleClick += new System.EventHandler(this.LV_LoopsDipped_DoubleClick);
			this.LV_LoopsDipped.SelectedIndexChanged += new System.EventHandler(this.LV_LoopsDipped_SelectedIndexChanged);
			// 
			// Num
			// 
			this.Num.Text = "Num";
			this.Num.Width = 37;
			// 
			// Loop
			// 
			this.Loop.Text = "Loop FileName";
			this.Loop.Width = 358;
			// 
			// LB_Instructions
			// 
			this.LB_Instructions.Location = new System.Drawing.Point(32, 224);
			this.LB_Instructions.Name = "LB_Instructions";
			this.LB_Instructions.Size = new System.Drawing.Size(120, 48);
			this.LB_Instructions.TabIndex = 18;
			this.LB_Instructions.Text = "DoubleClick column to select different loop from filesystem...";
			// 
			// BN_LoopDip
			// 
			this.BN_LoopDip.Location = new System.Drawing.Point(176, 232);
			this.BN_LoopDip.Name = "BN_LoopDip";
			this.BN_LoopDip.Size = new System.Drawing.Size(96, 32);
			this.BN_LoopDip.TabIndex = 19;
			this.BN_LoopDip.Text = "LoopDip!";
			this.BN_LoopDip.Click += new System.EventHandler(this.BN_LoopDip_Click);
			// 
			// BN_OK
			// 
			this.BN_OK.Location = new System.Drawing.Point(312, 232);
			this.BN_OK.Name = "BN_OK";
			this.BN_OK.Size = new System.Drawing.Size(56, 32);
			this.BN_OK.TabIndex = 20;
			this.BN_OK.Text = "OK";
			this.BN_OK.Click += new System.EventHandler(this.BN_OK_Click);
			// 
			// BN_Cancel
			// 
			this.BN_Cancel.Location = new System.Drawing.Point(368, 232);
			this.BN_Cancel.Name = "BN_Cancel";
			this.BN_Cancel.Size = new System.Drawing.Size(56, 32);
			this.BN_Cancel.TabIndex = 21;
			this.BN_Cancel.Text = "Cancel";
			this.BN_Cancel.Click += new System.EventHandler(this.BN_Cancel_Click);
			// 
			// OFD_ChangeLoop
			// 
			this.OFD_ChangeLoop.DefaultExt = "wav";
			this.OFD_ChangeLoop.Filter = "Wave Files|*.wav";
			// 
			// LB_LoopsAssigned
			// 
			this.LB_LoopsAssigned.Location = new System.Drawing.Point(32, 16);
			this.LB_LoopsAssigned.Name = "LB_LoopsAssigned";
			this.LB_LoopsAssigned.Size = new System.Drawing.Size(272, 16);
			this.LB_LoopsAssigned.TabIndex = 22;
			this.LB_LoopsAssigned.Text = "Loops Assigned to Slots:";
			// 
			// LoopDip
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(456, 286);
			this.Controls.Add(this.LB_LoopsAssigned);
			this.Controls.Add(this.BN_Cancel);
			this.Controls.Add(this.BN_OK);
			this.Controls.Add(this.BN_LoopDip);
			this.Controls.Add(this.LB_Instructions);
			this.Controls.Add(this.LV_LoopsDipped);
			this.Controls.Add(this.TB_Slot16);
			this.Controls.Add(this.TB_Slot15);
			this.Controls.Add(this.TB_Slot14);
			this.Controls.Add(this.TB_Slot13);
			this.Controls.Add(this.TB_Slot12);
			this.Controls.Add(this.TB_Slot11);
			this.Controls.Add(this.TB_Slot10);
			this.Controls.Add(this.TB_Slot9);
			this.Controls.Add(this.TB_Slot8);
			this.Controls.Add(this.TB_Slot7);
			this.Controls.Add(this.TB_Slot6);
			this.Controls.Add(this.TB_Slot5);
			this.Controls.Add(this.TB_Slot4);
			this.Controls.Add(this.TB_Slot3);
			this.Controls.Add(this.TB_Slot2);
			this.Controls.Add(this.TB_Slot1);
			this.Name = "LoopDip";
			this.Text = "LoopDip Configuration";
			this.Load += new System.EventHandler(this.LoopDip_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void LoopDip_Load(object sender, System.EventArgs e)
		{
			// Runs on Load rather than in the constructor, so InitializeComponent has already
			// created the list view and boxes it fills.
			populatePage();
		}

		private void populatePage()
		{
			//rebuild chunkorder in the mangler object itself
			ArrayList model=new ArrayList();
			WaveChunks=Mangler.WaveChunks;

			// One chunkType per slot, taken from the parent's arrays at the same index, so slot
			// x's reversal, dip flag and sequence stay together.
			for(int x=0;x<(((FRM_MelneNia)parentForm).NumberOfSlots);x++)
			{
				chunkType tmp = new chunkType();
				tmp.Reverse=((FRM_MelneNia)parentForm).ManglerReversal[x];
				tmp.FromDisk=((FRM_MelneNia)parentForm).ManglerIsDip[x];
				tmp.Order=((FRM_MelneNia)parentForm).ManglerSequence[x];
				model.Add(tmp);
			}

			Mangler.ChunkOrder=model;
			// The chunk order must be set before the mangler picks loops and prepares chunks, and
			// AvailableLoops is reread afterwards because these calls may change it.
			Mangler.setWaveChunkArray(System.Convert.ToInt32(((FRM_MelneNia)parentForm).MaxLoopsDipped),that.DefaultDipFolder);
			Mangler.prepareChunks();
			AvailableLoops=Mangler.AvailableLoops;

			for(int x=0;x<AvailableLoops.Length;x++)
			{
				// Row x shows the 1-based number x+1 that the slot boxes use, so box text n means
				// AvailableLoops[n-1].
				LV_LoopsDipped.Items.Add((x+1).ToString());
				LV_LoopsDipped.Items[x].SubItems.Add(AvailableLoops[x].FullName);
				this.beforeCommit.Add(AvailableLoops[x].FullName);
			}
			LV_LoopsDipped.Refresh();
			// Lets the list repaint before the sixteen boxes are filled.
			Application.DoEvents();

			this.enableAndFill(this.TB_Slot1,0);
			this.enableAndFill(this.TB_Slot2,1);
			this.enableAndFill(this.TB_Slot3,2);
			this.enableAndFill(this.TB_Slot4,3);
			this.enableAndFill(this.TB_Slot5,4);
			this.enableAndFill(this.TB_Slot6,5);
			this.enableAndFill(this.TB_Slot7,6);
			this.enableAndFill(this.TB_Slot8,7);
			this.enableAndFill(this.TB_Slot9,8);
			this.enableAndFill(this.TB_Slot10,9);
			this.enableAndFill(this.TB_Slot11,10);
			this.enableAndFill(this.TB_Slot12,11);
			this.enableAndFill(this.TB_Slot13,12);
			this.enableAndFill(this.TB_Slot14,13);
			this.enableAndFill(this.TB_Slot15,14);
			this.enableAndFill(this.TB_Slot16,15);
			this.OFD_ChangeLoop.InitialDirectory = that.DefaultDipFolder;

		}

		/// <summary>
		/// Disables boxes of non-dip slots and shows, for a dip slot, the number of the listed loop
		/// whose full path equals its chunk's name.
		/// </summary>
		private void enableAndFill(TextBox t,int index)
		{
			int mangleOrder=0;
			// Chunks exist only for dip slots, so a slot's chunk index is the count of dip slots
			// before it; with ManglerIsDip = [true, false, true], index 2 gives mangleOrder 1.
			for (int x=0; x<index;x++)
			{
				if(((FRM_MelneNia)parentForm).ManglerIsDip[x])
					mangleOrder++;
			}

			if ((!((FRM_MelneNia)parentForm).ManglerIsDip[index]) || (index>that.NumberOfSlots-1))
			{
				t.Enabled=false;
			}
			else
			{
				if(!((FRM_MelneNia)parentForm).ManglerIsDip[index])
				{
					t.Enabled=false;
				}
				// With no loops to dip from, a dip slot has no chunk and its box stays empty.
				else if(mangleOrder<Mangler.WaveChunks.Count)
				{
					string nameCheck=((waveChunk) Mangler.WaveChunks[mangleOrder]).name;
					// The loop runs over every loop, so if several paths match, the last one's
					// number is shown; if none matches, the box stays empty.
					for (int x=0;x<AvailableLoops.Length;x++)
					{
						if(nameCheck==AvailableLoops[x].FullName)
						{
							t.Text=(x+1).ToString();
						}
					}
				}
			}
		}

		/// <summary>
		/// Must be called once per slot in ascending order: each dip slot takes the current head of
		/// WaveChunks, which matches the chunk enableAndFill showed for it.
		/// </summary>
		private void associateSlot(TextBox t, int index)
		{
			if(index>that.NumberOfSlots-1)
				return;
			else
			{
				if(!((FRM_MelneNia)parentForm).ManglerIsDip[index])
					return;
				else if(t.Text=="")
				{
					// An empty box keeps the slot's chunk, if it has one, moved to the back as a
					// new one would be.
					if(that.manglerProcessor.WaveChunks.Count>0)
					{
						that.manglerProcessor.WaveChunks.Add(that.manglerProcessor.WaveChunks[0]);
						that.manglerProcessor.WaveChunks.RemoveAt(0);
					}
				}
				else
				{
					that.manglerProcessor.WaveChunks.RemoveAt(0);
					// Box text "3" adds loop index 2 for this slot after dropping the head chunk
					// it replaces.
					that.manglerProcessor.addChunk((System.Convert.ToInt32(t.Text)-1),index);
				}
			}
		}
		public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle) 
		{    
			// Slot boxes take Int32 values, so one too large for it is refused here.
			Int32 result; 
			return Int32.TryParse(val, NumberStyle, 
				System.Globalization.CultureInfo.CurrentCulture, out result); 
		} 
		private void SlotValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// An empty box fails this parse, so it is refused here too.
			if(!isNumeric(((TextBox)sender).Text,System.Globalization.NumberStyles.Integer))
			{
				e.Cancel=true;
				((TextBox)sender).Text="";
				MessageBox.Show("Please enter a numeric value");
				return;
			}
			else
			{
				int tmp=System.Convert.ToInt32(((TextBox)sender).Text);
				//get slot id
				int index=0;
				string tmpIndex=((TextBox)sender).Name;
				// Names of single-digit slots have eight characters, so a longer name ends in two
				// digits; "TB_Slot12" yields 12, then 11 after the decrement.
				if(tmpIndex.Length>8)
				{
					index=System.Convert.ToInt32(tmpIndex.Substring(tmpIndex.Length-2,2));
				}
				else
				{
					index=System.Convert.ToInt32(tmpIndex.Substring(tmpIndex.Length-1,1));
				}
				//slot id gotten, index is it
				index--;

				int possibleEntry=System.Convert.ToInt32(((TextBox)sender).Text);
				// Accepts only numbers shown in the list, from 1 to the count of available loops.
				if(possibleEntry<1 || possibleEntry>this.AvailableLoops.Length)
				{
					MessageBox.Show("Please enter a valid loop number, from 1 - "+ AvailableLoops.Length);
					((TextBox)sender).Text="";
					e.Cancel=true;
				}
			}
		}

		private void LV_LoopsDipped_SelectedIndexChanged(object sender, System.EventArgs e)
		{
	
		}

		private void TB_Slot1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot3_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot4_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot5_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot6_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot7_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot8_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot9_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot10_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot11_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot12_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot13_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot14_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot15_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void TB_Slot16_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender,e);
		}

		private void BN_Cancel_Click(object sender, System.EventArgs e)
		{
			// Ends the dialog without validating the slot boxes, which Mono does on Close and
			// the empty boxes of slots without a dip refuse.
			this.DialogResult = DialogResult.Cancel;
		}

		private void LV_LoopsDipped_DoubleClick(object sender, System.EventArgs e)
		{
			// The list has MultiSelect off, so the chosen row is the first selected index.
			ListView lv = (ListView) sender;
			ListView.SelectedIndexCollection tmp=lv.SelectedIndices;
			if ((OFD_ChangeLoop.ShowDialog()) == DialogResult.OK)
			{
				// Only the pending list and the row's text change here; the loop array is updated
				// when OK is pressed.
				this.beforeCommit[tmp[0]]=OFD_ChangeLoop.FileName;
				LV_LoopsDipped.Items[tmp[0]].SubItems[1].Text=OFD_ChangeLoop.FileName;
			}
		}

		private void BN_OK_Click(object sender, System.EventArgs e)
		{
			// Rebuilds each loop entry from the row's displayed path, so files picked by
			// double-click take effect before slots are associated.
			for(int x=0;x<that.manglerProcessor.AvailableLoops.Length;x++)
			{
				FileInfo fi = new FileInfo(this.LV_LoopsDipped.Items[x].SubItems[1].Text);
				this.AvailableLoops[x]=fi;
			}

			// The order matters: each call consumes one head chunk for a dip slot, so slots must
			// go from first to last.
			this.associateSlot(this.TB_Slot1,0);
			this.associateSlot(this.TB_Slot2,1);
			this.associateSlot(this.TB_Slot3,2);
			this.associateSlot(this.TB_Slot4,3);
			this.associateSlot(this.TB_Slot5,4);
			this.associateSlot(this.TB_Slot6,5);
			this.associateSlot(this.TB_Slot7,6);
			this.associateSlot(this.TB_Slot8,7);
			this.associateSlot(this.TB_Slot9,8);
			this.associateSlot(this.TB_Slot10,9);
			this.associateSlot(this.TB_Slot11,10);
			this.associateSlot(this.TB_Slot12,11);
			this.associateSlot(this.TB_Slot13,12);
			this.associateSlot(this.TB_Slot14,13);
			this.associateSlot(this.TB_Slot15,14);
			this.associateSlot(this.TB_Slot16,15);

			// Setting DialogResult closes the modal dialog and reports OK to the caller.
			this.DialogResult = DialogResult.OK;
		}

		private void BN_LoopDip_Click(object sender, System.EventArgs e)
		{
			// Clears rows and the mangler's chunks so populatePage starts from an empty list and a
			// fresh pick of loops.
			this.LV_LoopsDipped.Items.Clear();
			that.manglerProcessor.clearWaveChunks();
			this.populatePage();
		}
	}
}
