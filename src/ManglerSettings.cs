/*
 * Settings form for the Mangler: the second constructor copies the current slot count, trackbar
 * values and default folders into the controls, and writes each number into the label beside its
 * trackbar. Scroll handlers keep those labels matched to their trackbars, and the two slot buttons
 * step the count among 4, 8 and 16. OK passes every value back through the parent's
 * updateManglerSettings and then closes; Cancel closes without passing anything back. Only the
 * second constructor sets the parent, so OK depends on it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using fxLib;

namespace MelneNia
{
	public class ManglerSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LB_Slots;
		private System.Windows.Forms.Button BN_FewerSlots;
		private System.Windows.Forms.Button BN_MoreSlots;
		private System.Windows.Forms.Label LB_NumberOfSlots;
		private System.Windows.Forms.Label LB_DefaultDipFolder;
		private System.Windows.Forms.Label LB_DefaultTemplateFolder;
		private System.Windows.Forms.TextBox TB_DefaultDipFolder;
		private System.Windows.Forms.Button BN_BrowseDipFolder;
		private System.Windows.Forms.TextBox TB_DefaultTemplateFolder;
		private System.Windows.Forms.Button BN_BrowseTemplateFolder;
		private System.Windows.Forms.Label LB_SlotCrossfade;
		private System.Windows.Forms.TrackBar TrB_Crossfade;
		private System.Windows.Forms.Label LB_MaxLoops;
		private System.Windows.Forms.TrackBar TrB_MaxLoops;
		private System.Windows.Forms.Button BN_OK;
		private System.Windows.Forms.Button BN_Cancel;
		/// <summary>
		/// Set only by the second constructor; BN_OK_Click calls back into it.
		/// </summary>
		private Mangler ParentForm;
		private System.Windows.Forms.Label LB_AllowLoopDips;
		private System.Windows.Forms.Label LB_AllowReversals;
		private System.Windows.Forms.TrackBar TrB_LoopDipPercentage;
		private System.Windows.Forms.TrackBar TrB_ReversalsPercentage;
		private System.Windows.Forms.Label LB_Crossfade;
		private System.Windows.Forms.Label LB_Reversal;
		private System.Windows.Forms.Label LB_MaxDipped;
		private System.Windows.Forms.Label LB_RandomLoopdip;
		private System.Windows.Forms.FolderBrowserDialog FBD_DipFolder;
		private System.Windows.Forms.FolderBrowserDialog FBD_TemplateFolder;
		/// <summary>
		/// Filled on Load with Application.StartupPath.
		/// </summary>
		private string install;
		private System.ComponentModel.Container components = null;

		public ManglerSettings()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Each value must lie in its trackbar's range (MaxLoopsDipped 1–16, SlotCrossFade 0–99,
		/// both percentages 0–100), because setting TrackBar.Value outside that range throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public ManglerSettings(int NumberOfSlots, int MaxLoopsDipped, string DefaultDipFolder, string DefaultTemplateFolder, int SlotCrossFade,int RandomLoopdipPercentage, int RandomReversalPercentage, Mangler _ParentForm)
		{
			InitializeComponent();
			// The slot buttons only recognise "4", "8" and "16". With any other count, such as 12,
			// neither button changes the label.
			this.LB_Slots.Text = NumberOfSlots.ToString();
			this.TrB_MaxLoops.Value = MaxLoopsDipped;
			this.TB_DefaultDipFolder.Text = DefaultDipFolder;
			this.TB_DefaultTemplateFolder.Text = DefaultTemplateFolder;
			this.TrB_Crossfade.Value = SlotCrossFade;
			this.TrB_LoopDipPercentage.Value = RandomLoopdipPercentage;
			this.TrB_ReversalsPercentage.Value = RandomReversalPercentage;
			this.ParentForm = _ParentForm;
			// Setting Value in code does not raise Scroll, so these labels are filled here rather
			// than by the scroll handlers.
			this.LB_Crossfade.Text = SlotCrossFade.ToString();
			this.LB_RandomLoopdip.Text = RandomLoopdipPercentage.ToString();
			this.LB_MaxDipped.Text = MaxLoopsDipped.ToString();
			this.LB_Reversal.Text = RandomReversalPercentage.ToString();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ManglerSettings));
			this.LB_Slots = new System.Windows.Forms.Label();
			this.BN_FewerSlots = new System.Windows.Forms.Button();
			this.BN_MoreSlots = new System.Windows.Forms.Button();
			this.LB_NumberOfSlots = new System.Windows.Forms.Label();
			this.LB_DefaultDipFolder = new System.Windows.Forms.Label();
			this.LB_DefaultTemplateFolder = new System.Windows.Forms.Label();
			this.TB_DefaultDipFolder = new System.Windows.Forms.TextBox();
			this.BN_BrowseDipFolder = new System.Windows.Forms.Button();
			this.TB_DefaultTemplateFolder = new System.Windows.Forms.TextBox();
			this.BN_BrowseTemplateFolder = new System.Windows.Forms.Button();
			this.LB_SlotCrossfade = new System.Windows.Forms.Label();
			this.TrB_Crossfade = new System.Windows.Forms.TrackBar();
			this.LB_MaxLoops = new System.Windows.Forms.Label();
			this.TrB_MaxLoops = new System.Windows.Forms.TrackBar();
			this.BN_OK = new System.Windows.Forms.Button();
			this.BN_Cancel = new System.Windows.Forms.Button();
			this.LB_AllowLoopDips = new System.Windows.Forms.Label();
			this.LB_AllowReversals = new System.Windows.Forms.Label();
			this.TrB_LoopDipPercentage = new System.Windows.Forms.TrackBar();
			this.TrB_ReversalsPercentage = new System.Windows.Forms.TrackBar();
			this.LB_MaxDipped = new System.Windows.Forms.Label();
			this.LB_Crossfade = new System.Windows.Forms.Label();
			this.LB_RandomLoopdip = new System.Windows.Forms.Label();
			this.LB_Reversal = new System.Windows.Forms.Label();
			this.FBD_DipFolder = new System.Windows.Forms.FolderBrowserDialog();
			this.FBD_TemplateFolder = new System.Windows.Forms.FolderBrowserDialog();
			((System.ComponentModel.ISupportInitialize)(this.TrB_Crossfade)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TrB_MaxLoops)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TrB_LoopDipPercentage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TrB_ReversalsPercentage)).BeginInit();
			this.SuspendLayout();
			// 
			// LB_Slots
			// 
			this.LB_Slots.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.LB_Slots.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_Slots.Location = new System.Drawing.Point(216, 32);
			this.LB_Slots.Name = "LB_Slots";
			this.LB_Slots.Size = new System.Drawing.Size(24, 16);
			this.LB_Slots.TabIndex = 0;
			this.LB_Slots.Text = "16";
			// 
			// BN_FewerSlots
			// 
			this.BN_FewerSlots.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.BN_FewerSlots.Image = ((System.Drawing.Image)(resources.GetObject("BN_FewerSlots.Image")));
			this.BN_FewerSlots.Location = new System.Drawing.Point(184, 24);
			this.BN_FewerSlots.Name = "BN_FewerSlots";
			this.BN_FewerSlots.Size = new System.Drawing.Size(32, 32);
			this.BN_FewerSlots.TabIndex = 1;
			this.BN_FewerSlots.Click += new System.EventHandler(this.BN_FewerSlots_Click);
			// 
			// BN_MoreSlots
			// 
			this.BN_MoreSlots.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.BN_MoreSlots.Image = ((System.Drawing.Image)(resources.GetObject("BN_MoreSlots.Image")));
			this.BN_MoreSlots.Location = new System.Drawing.Point(240, 24);
			this.BN_MoreSlots.Name = "BN_MoreSlots";
			this.BN_MoreSlots.Size = new System.Drawing.Size(32, 32);
			this.BN_MoreSlots.TabIndex = 2;
			this.BN_MoreSlots.Click += new System.EventHandler(this.BN_MoreSlots_Click);
			// 
			// LB_NumberOfSlots
			// 
			this.LB_NumberOfSlots.BackColor = System.Drawing.Color.Transparent;
			this.LB_NumberOfSlots.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_NumberOfSlots.Location = new System.Drawing.Point(16, 32);
			this.LB_NumberOfSlots.Name = "LB_NumberOfSlots";
			this.LB_NumberOfSlots.Size = new System.Drawing.Size(120, 24);
			this.LB_NumberOfSlots.TabIndex = 3;
			this.LB_NumberOfSlots.Text = "Number Of Slots:";
			// 
			// LB_DefaultDipFolder
			// 
			this.LB_DefaultDipFolder.BackColor = System.Drawing.Color.Transparent;
			this.LB_DefaultDipFolder.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_DefaultDipFolder.Location = new System.Drawing.Point(16, 136);
			this.LB_DefaultDipFolder.Name = "LB_DefaultDipFolder";
			this.LB_DefaultDipFolder.Size = new System.Drawing.Size(136, 24);
			this.LB_DefaultDipFolder.TabIndex = 4;
			this.LB_DefaultDipFolder.Text = "Default Dip Folder:";
			// 
			// LB_DefaultTemplateFolder
			// 
			this.LB_DefaultTemplateFolder.BackColor = System.Drawing.Color.Transparent;
			this.LB_DefaultTemplateFolder.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_DefaultTemplateFolder.Location = new System.Drawing.Point(16, 176);
			this.LB_DefaultTemplateFolder.Name = "LB_DefaultTemplateFolder";
			this.LB_DefaultTemplateFolder.Size = new System.Drawing.Size(144, 24);
			this.LB_DefaultTemplateFolder.TabIndex = 5;
			this.LB_DefaultTemplateFolder.Text = "Default Template Dir:";
			// 
			// TB_DefaultDipFolder
			// 
			this.TB_DefaultDipFolder.Location = new System.Drawing.Point(168, 136);
			this.TB_DefaultDipFolder.Name = "TB_DefaultDipFolder";
			this.TB_DefaultDipFolder.Size = new System.Drawing.Size(96, 20);
			this.TB_DefaultDipFolder.TabIndex = 6;
			this.TB_DefaultDipFolder.Text = "";
			// 
			// BN_BrowseDipFolder
			// 
			this.BN_BrowseDipFolder.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.BN_BrowseDipFolder.Location = new System.Drawing.Point(272, 136);
			this.BN_BrowseDipFolder.Name = "BN_BrowseDipFolder";
			this.BN_BrowseDipFolder.Size = new System.Drawing.Size(32, 24);
			this.BN_BrowseDipFolder.TabIndex = 7;
			this.BN_BrowseDipFolder.Text = "...";
			this.BN_BrowseDipFolder.Click += new System.EventHandler(this.BN_BrowseDipFolder_Click);
			// 
			// TB_DefaultTemplateFolder
			// 
			this.TB_DefaultTemplateFolder.Location = new System.Drawing.Point(168, 176);
			this.TB_DefaultTemplateFolder.Name = "TB_DefaultTemplateFolder";
			this.TB_DefaultTemplateFolder.Size = new System.Drawing.Size(96, 20);
			this.TB_DefaultTemplateFolder.TabIndex = 8;
			this.TB_DefaultTemplateFolder.Text = "";
			// 
			// BN_BrowseTemplateFolder
			// 
			this.BN_BrowseTemplateFolder.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.BN_BrowseTemplateFolder.Location = new System.Drawing.Point(272, 176);
			this.BN_BrowseTemplateFolder.Name = "BN_BrowseTemplateFolder";
			this.BN_BrowseTemplateFolder.Size = new System.Drawing.Size(32, 24);
			this.BN_BrowseTemplateFolder.TabIndex = 9;
			this.BN_BrowseTemplateFolder.Text = "...";
			this.BN_BrowseTemplateFolder.Click += new System.EventHandler(this.BN_BrowseTemplateFolder_Click);
			// 
			// LB_SlotCrossfade
			// 
			this.LB_SlotCrossfade.BackColor = System.Drawing.Color.Transparent;
			this.LB_SlotCrossfade.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_SlotCrossfade.Location = new System.Drawing.Point(16, 232);
			this.LB_SlotCrossfade.Name = "LB_SlotCrossfade";
			this.LB_SlotCrossfade.Size = new System.Drawing.Size(120, 24);
			this.LB_SlotCrossfade.TabIndex = 10;
			this.LB_SlotCrossfade.Text = "Slot Crossfade:";
			// 
			// TrB_Crossfade
			// 
			this.TrB_Crossfade.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.TrB_Crossfade.Location = new System.Drawing.Point(168, 216);
			this.TrB_Crossfade.Maximum = 99;
			this.TrB_Crossfade.Name = "TrB_Crossfade";
			this.TrB_Crossfade.Size = new System.Drawing.Size(152, 45);
			this.TrB_Crossfade.TabIndex = 11;
			this.TrB_Crossfade.TickFrequency = 5;
			this.TrB_Crossfade.Value = 50;
			this.TrB_Crossfade.Scroll += new System.EventHandler(this.TrB_Crossfade_Scroll);
			// 
			// LB_MaxLoops
			// 
			this.LB_MaxLoops.BackColor = System.Drawing.Color.Transparent;
			this.LB_MaxLoops.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_MaxLoops.Location = new System.Drawing.Point(16, 88);
			this.LB_MaxLoops.Name = "LB_MaxLoops";
			this.LB_MaxLoops.Size = new System.Drawing.Size(136, 24);
			this.LB_MaxLoops.TabIndex = 12;
			this.LB_MaxLoops.Text = "Max Loops Dipped:";
			// 
			// TrB_MaxLoops
			// 
			this.TrB_MaxLoops.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.TrB_MaxLoops.LargeChange = 1;
			this.TrB_MaxLoops.Location = new System.Drawing.Point(168, 72);
			this.TrB_MaxLoops.Maximum = 16;
			this.TrB_MaxLoops.Minimum = 1;
			this.TrB_MaxLoops.Name = "TrB_MaxLoops";
			this.TrB_MaxLoops.Size = new System.Drawing.Size(152, 45);
			this.TrB_MaxLoops.TabIndex = 3;
			this.TrB_MaxLoops.Value = 1;
			this.TrB_MaxLoops.Scroll += new System.EventHandler(this.TrB_MaxLoops_Scroll);
			// 
			// BN_OK
			// 
			this.BN_OK.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.BN_OK.Image = ((System.Drawing.Image)(resources.GetObject("BN_OK.Image")));
			this.BN_OK.Location = new System.Drawing.Point(160, 408);
			this.BN_OK.Name = "BN_OK";
			this.BN_OK.Size = new System.Drawing.Size(32, 32);
			this.BN_OK.TabIndex = 13;
			this.BN_OK.Click += new System.EventHandler(this.BN_OK_Click);
			// 
			// BN_Cancel
			// 
			this.BN_Cancel.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.BN_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("BN_Cancel.Image")));
			this.BN_Cancel.Location = new System.Drawing.Point(192, 408);
			this.BN_Cancel.Name = "BN_Cancel";
			this.BN_Cancel.Size = new System.Drawing.Size(32, 32);
			this.BN_Cancel.TabIndex = 14;
			this.BN_Cancel.Click += new System.EventHandler(this.BN_Cancel_Click);
			// 
			// LB_AllowLoopDips
			// 
			this.LB_AllowLoopDips.BackColor = System.Drawing.Color.Transparent;
			this.LB_AllowLoopDips.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_AllowLoopDips.Location = new System.Drawing.Point(16, 280);
			this.LB_AllowLoopDips.Name = "LB_AllowLoopDips";
			this.LB_AllowLoopDips.Size = new System.Drawing.Size(200, 24);
			this.LB_AllowLoopDips.TabIndex = 15;
			this.LB_AllowLoopDips.Text = "Random Loopdip Percentage";
			// 
			// LB_AllowReversals
			// 
			this.LB_AllowReversals.BackColor = System.Drawing.Color.Transparent;
			this.LB_AllowReversals.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_AllowReversals.Location = new System.Drawing.Point(16, 336);
			this.LB_AllowReversals.Name = "LB_AllowReversals";
			this.LB_AllowReversals.Size = new System.Drawing.Size(216, 24);
			this.LB_AllowReversals.TabIndex = 16;
			this.LB_AllowReversals.Text = "Random Reversal Percentage";
			// 
			// TrB_LoopDipPercentage
			// 
			this.TrB_LoopDipPercentage.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.TrB_LoopDipPercentage.Location = new System.Drawing.Point(216, 272);
			this.TrB_LoopDipPercentage.Maximum = 100;
			this.TrB_LoopDipPercentage.Name = "TrB_LoopDipPercentage";
			this.TrB_LoopDipPercentage.Size = new System.Drawing.Size(104, 45);
			this.TrB_LoopDipPercentage.TabIndex = 17;
			this.TrB_LoopDipPercentage.TickFrequency = 10;
			this.TrB_LoopDipPercentage.Scroll += new System.EventHandler(this.TrB_LoopDipPercentage_Scroll);
			// 
			// TrB_ReversalsPercentage
			// 
			this.TrB_ReversalsPercentage.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.TrB_ReversalsPercentage.Location = new System.Drawing.Point(216, 328);
			this.TrB_ReversalsPercentage.Maximum = 100;
			this.TrB_ReversalsPercentage.Name = "TrB_ReversalsPercentage";
			this.TrB_ReversalsPercentage.Size = new System.Drawing.Size(104, 45);
			this.TrB_ReversalsPercentage.TabIndex = 18;
			this.TrB_ReversalsPercentage.TickFrequency = 10;
			this.TrB_ReversalsPercentage.Scroll += new System.EventHandler(this.TrB_ReversalsPercentage_Scroll);
			// 
			// LB_MaxDipped
			// 
			this.LB_MaxDipped.BackColor = System.Drawing.Color.Transparent;
			this.LB_MaxDipped.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_MaxDipped.Location = new System.Drawing.Point(328, 88);
			this.LB_MaxDipped.Name = "LB_MaxDipped";
			this.LB_MaxDipped.Size = new System.Drawing.Size(24, 16);
			this.LB_MaxDipped.TabIndex = 19;
			this.LB_MaxDipped.Text = "test";
			// 
			// LB_Crossfade
			// 
			this.LB_Crossfade.BackColor = System.Drawing.Color.Transparent;
			this.LB_Crossfade.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_Crossfade.Location = new System.Drawing.Point(328, 232);
			this.LB_Crossfade.Name = "LB_Crossfade";
			this.LB_Crossfade.Size = new System.Drawing.Size(24, 16);
			this.LB_Crossfade.TabIndex = 20;
			this.LB_Crossfade.Text = "test";
			// 
			// LB_RandomLoopdip
			// 
			this.LB_RandomLoopdip.BackColor = System.Drawing.Color.Transparent;
			this.LB_RandomLoopdip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_RandomLoopdip.Location = new System.Drawing.Point(328, 288);
			this.LB_RandomLoopdip.Name = "LB_RandomLoopdip";
			this.LB_RandomLoopdip.Size = new System.Drawing.Size(24, 16);
			this.LB_RandomLoopdip.TabIndex = 21;
			this.LB_RandomLoopdip.Text = "test";
			// 
			// LB_Reversal
			// 
			this.LB_Reversal.BackColor = System.Drawing.Color.Transparent;
			this.LB_Reversal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_Reversal.Location = new System.Drawing.Point(328, 344);
			this.LB_Reversal.Name = "LB_Reversal";
			this.LB_Reversal.Size = new System.Drawing.Size(24, 16);
			this.LB_Reversal.TabIndex = 22;
			this.LB_Reversal.Text = "test";
			// 
			// ManglerSettings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(376, 454);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.LB_Reversal,
																		  this.LB_RandomLoopdip,
																		  this.LB_Crossfade,
																		  this.LB_MaxDipped,
																		  this.TrB_ReversalsPercentage,
																		  this.TrB_LoopDipPercentage,
																		  this.LB_AllowReversals,
																		  this.LB_AllowLoopDips,
																		  this.BN_Cancel,
																		  this.BN_OK,
																		  this.TrB_MaxLoops,
																		  this.LB_MaxLoops,
																		  this.TrB_Crossfade,
																		  this.LB_SlotCrossfade,
																		  this.BN_BrowseTemplateFolder,
																		  this.TB_DefaultTemplateFolder,
																		  this.BN_BrowseDipFolder,
																		  this.TB_DefaultDipFolder,
																		  this.LB_DefaultTemplateFolder,
																		  this.LB_DefaultDipFolder,
																		  this.LB_NumberOfSlots,
																		  this.BN_MoreSlots,
																		  this.BN_FewerSlots,
																		  this.LB_Slots});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManglerSettings";
			this.Text = "ManglerSettings";
			this.Load += new System.EventHandler(this.ManglerSettings_Load);
			((System.ComponentModel.ISupportInitialize)(this.TrB_Crossfade)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TrB_MaxLoops)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TrB_LoopDipPercentage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TrB_ReversalsPercentage)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void ManglerSettings_Load(object sender, System.EventArgs e)
		{
			this.install = Application.StartupPath;
			this.FBD_DipFolder.SelectedPath = this.install + "\\LoopDips";
			this.FBD_TemplateFolder.SelectedPath = this.install + "\\ManglerTemplates";
			// The folders passed to the constructor become each browser's starting selection. The
			// text boxes are then read back from SelectedPath, so they show what the dialogs will
			// open on.
			this.FBD_DipFolder.SelectedPath = this.TB_DefaultDipFolder.Text;
			this.FBD_TemplateFolder.SelectedPath = this.TB_DefaultTemplateFolder.Text;
			this.TB_DefaultDipFolder.Text = this.FBD_DipFolder.SelectedPath;
			this.TB_DefaultTemplateFolder.Text = this.FBD_TemplateFolder.SelectedPath;
		}

		private void BN_Cancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void BN_OK_Click(object sender, System.EventArgs e)
		{
			// Arguments follow the constructor's order, leaving out the parent. The slot count is
			// parsed back from the label text.
			ParentForm.updateManglerSettings(Convert.ToInt32(this.LB_Slots.Text),this.TrB_MaxLoops.Value,this.TB_DefaultDipFolder.Text,this.TB_DefaultTemplateFolder.Text,this.TrB_Crossfade.Value, this.TrB_LoopDipPercentage.Value, this.TrB_ReversalsPercentage.Value);
			this.Close();
		}

		/// <summary>
		/// Each scroll handler copies its trackbar's current value into the label beside it.
		/// </summary>
		private void TrB_MaxLoops_Scroll(object sender, System.EventArgs e)
		{
			this.LB_MaxDipped.Text = this.TrB_MaxLoops.Value.ToString();
		}

		private void TrB_Crossfade_Scroll(object sender, System.EventArgs e)
		{
			this.LB_Crossfade.Text = this.TrB_Crossfade.Value.ToString();
		}

		private void TrB_LoopDipPercentage_Scroll(object sender, System.EventArgs e)
		{
			this.LB_RandomLoopdip.Text = this.TrB_LoopDipPercentage.Value.ToString();
		}

		private void TrB_ReversalsPercentage_Scroll(object sender, System.EventArgs e)
		{
			this.LB_Reversal.Text = this.TrB_ReversalsPercentage.Value.ToString();
		}

		private void BN_FewerSlots_Click(object sender, System.EventArgs e)
		{
			// "8" is tested before "16" so a click moves only one step. From 16, the first test
			// fails and the second sets 8. In the reverse order, 16 would drop straight to 4. At 4
			// nothing changes.
			if (this.LB_Slots.Text == "8")
			{
				this.LB_Slots.Text = "4";
			}
			if (this.LB_Slots.Text == "16")
			{
				this.LB_Slots.Text = "8";
			}
		}

		private void BN_MoreSlots_Click(object sender, System.EventArgs e)
		{
			// "8" is tested before "4" so 4 only rises to 8 on one click and does not continue on
			// to 16. At 16 nothing changes.
			if (this.LB_Slots.Text == "8")
			{
				this.LB_Slots.Text = "16";
			}
			if (this.LB_Slots.Text == "4")
			{
				this.LB_Slots.Text = "8";
			}
		}

		private void BN_BrowseDipFolder_Click(object sender, System.EventArgs e)
		{
			// The text box changes only when the dialog returns OK, and the path is stored as the
			// dialog returns it.
			if(FBD_DipFolder.ShowDialog() == DialogResult.OK)
			{
				this.TB_DefaultDipFolder.Text = this.FBD_DipFolder.SelectedPath;
			}
		}

		private void BN_BrowseTemplateFolder_Click(object sender, System.EventArgs e)
		{
			if(FBD_TemplateFolder.ShowDialog() == DialogResult.OK)
			{
				// The mangler joins file names to this folder by plain concatenation, so it keeps
				// the separator the dialog leaves off.
				this.TB_DefaultTemplateFolder.Text = this.FBD_TemplateFolder.SelectedPath + System.IO.Path.DirectorySeparatorChar;
			}
		}
	}
}
