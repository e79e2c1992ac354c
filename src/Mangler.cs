/*
 * A Windows Forms window that edits up to 16 slots, each with a play-order box, a picture that
 * toggles loopdip and an LED that toggles reversal, and holds the result in three arrays shared by
 * reference with the FRM_MelneNia that created it. Mangler_Load maps slot index to controls
 * through three lists, loads images and, when default.xtf exists in the install folder, replaces
 * the state from it. Click and validating handlers edit the arrays and redraw through
 * SetControlStates, while DisplayControls hides slots above NumberOfSlots. State is saved as
 * BinaryFormatter .xtf templates, read back through ManglerDataBinder, and Mangler_Closed rewrites
 * default.xtf.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace MelneNia
{
	public class Mangler : System.Windows.Forms.Form
	{
		/// <summary>
		/// The designer declares the slot controls out of slot order; code reaches them by position
		/// only through SequenceList, LedList and SlotType, which Mangler_Load fills in slot order.
		/// </summary>
		private System.Windows.Forms.TextBox TB_Slot10;
		private System.Windows.Forms.PictureBox PB_Slot9;
		private System.Windows.Forms.TextBox TB_Slot3;
		private System.Windows.Forms.PictureBox PB_Slot8;
		private System.Windows.Forms.PictureBox PB_Slot3;
		private System.Windows.Forms.TextBox TB_Slot11;
		private System.Windows.Forms.TextBox TB_Slot1;
		private System.Windows.Forms.PictureBox PB_Slot4;
		private System.Windows.Forms.PictureBox PB_Slot5;
		private System.Windows.Forms.PictureBox PB_Slot14;
		private System.Windows.Forms.TextBox TB_Slot16;
		private System.Windows.Forms.TextBox TB_Slot5;
		private System.Windows.Forms.PictureBox PB_Slot11;
		private System.Windows.Forms.PictureBox PB_Slot1;
		private System.Windows.Forms.PictureBox PB_Slot12;
		private System.Windows.Forms.TextBox TB_Slot12;
		private System.Windows.Forms.TextBox TB_Slot8;
		private System.Windows.Forms.TextBox TB_Slot6;
		private System.Windows.Forms.TextBox TB_Slot2;
		private System.Windows.Forms.TextBox TB_Slot15;
		private System.Windows.Forms.TextBox TB_Slot14;
		private System.Windows.Forms.PictureBox PB_Slot6;
		private System.Windows.Forms.TextBox TB_Slot7;
		private System.Windows.Forms.PictureBox PB_Slot15;
		private System.Windows.Forms.TextBox TB_Slot13;
		private System.Windows.Forms.PictureBox PB_Slot10;
		private System.Windows.Forms.PictureBox PB_Slot7;
		private System.Windows.Forms.PictureBox PB_Slot16;
		private System.Windows.Forms.PictureBox PB_Slot13;
		private System.Windows.Forms.TextBox TB_Slot9;
		private System.Windows.Forms.TextBox TB_Slot4;
		private System.Windows.Forms.PictureBox PB_Slot2;
		private System.Windows.Forms.PictureBox PB_Led1;
		private System.Windows.Forms.PictureBox PB_Led2;
		private System.Windows.Forms.PictureBox PB_Led3;
		private System.Windows.Forms.PictureBox PB_Led4;
		private System.Windows.Forms.PictureBox PB_Led5;
		private System.Windows.Forms.PictureBox PB_Led6;
		private System.Windows.Forms.PictureBox PB_Led7;
		private System.Windows.Forms.PictureBox PB_Led8;
		private System.Windows.Forms.PictureBox PB_Led9;
		private System.Windows.Forms.PictureBox PB_Led10;
		private System.Windows.Forms.PictureBox PB_Led11;
		private System.Windows.Forms.PictureBox PB_Led12;
		private System.Windows.Forms.PictureBox PB_Led13;
		private System.Windows.Forms.PictureBox PB_Led14;
		private System.Windows.Forms.PictureBox PB_Led15;
		private System.Windows.Forms.PictureBox PB_Led16;
		private MangleProcessor manglerProcessor;
		/// <summary>
		/// Loopdip folder, only stored, saved and passed on to ManglerSettings and the parent; this
		/// form reads no files from it.
		/// </summary>
		private string DefaultDipFolder;
		/// <summary>
		/// Template folder; save and load paths are built as this string plus name plus ".xtf" with
		/// no separator added, so it must end in a directory separator for the files to land inside
		/// it.
		/// </summary>
		private string DefaultTemplateFolder;
		/// <summary>
		/// Count of active slots, 16 at most since only 16 sets of controls exist; the constructor,
		/// default.xtf, templates and updateManglerSettings all replace this starting value.
		/// </summary>
		private int NumberOfSlots = 16;
		/// <summary>
		/// Only carried between the parent, the settings dialog and saved files; this form does no
		/// work of its own with it.
		/// </summary>
		private int MaxLoopsDipped = 4;
		/// <summary>
		/// Crossfade setting, like MaxLoopsDipped only stored, saved and passed on here.
		/// </summary>
		private int SlotCrossFade = 50;
		/// <summary>
		/// Per-slot reversal flags, zero-based by slot; true draws ledReverse on the unlit LED.
		/// SetControlStates reads 16 entries, so the array needs at least 16.
		/// </summary>
		private bool[] ReversalLeds;
		/// <summary>
		/// Per-slot loopdip flags, zero-based; true shows slotDip.png on the slot picture, false
		/// shows slotPlay.png.
		/// </summary>
		private bool[] SlotIsDip;
		/// <summary>
		/// Per-slot play order: entry i holds the 1-based number typed in slot i+1's box, kept in
		/// 1..NumberOfSlots by SlotValidating and DisplayControls; randomizing can give two slots
		/// the same number.
		/// </summary>
		public int[] SlotSequence;
		/// <summary>
		/// Holds the constructor's _parent and is cast to FRM_MelneNia at each use. As a field it
		/// hides the inherited Form.ParentForm property inside this class, so every ParentForm here
		/// means this object.
		/// </summary>
		private object ParentForm;
		private System.Windows.Forms.PictureBox PB_ShiftLeft;
		private System.Windows.Forms.PictureBox PB_ShiftRight;
		/// <summary>
		/// LED images, loaded from imageFolder in Mangler_Load and shared by all 16 LEDs; they are
		/// null until then.
		/// </summary>
		private System.Drawing.Bitmap ledOn;
		private System.Drawing.Bitmap ledOff;
		private System.Drawing.Bitmap ledReverse;
		private System.Windows.Forms.ComboBox CM_Template;
		private System.Windows.Forms.PictureBox PB_ManglerLogo;
		private System.Windows.Forms.TextBox TB_TemplateSaveName;
		private System.Windows.Forms.Label LB_AvailableTemplates;
		private System.Windows.Forms.Label LB_TemplateSaveName;

		private bool isLoading = false;
		/// <summary>
		/// Chance in percent, 0 to 100, that randomizing sets a slot's reversal; it is compared
		/// against Rand.Next(100), so 0 never sets it and 100 always does.
		/// </summary>
		private int RandomReversalPercentage = 0;
		/// <summary>
		/// Same scale as the reversal chance, applied to loopdip.
		/// </summary>
		private int RandomLoopdipPercentage = 0;
		/// <summary>
		/// Fixed seed: every new Mangler draws the same series of numbers, so the first randomize
		/// after opening the window gives the same result each time on a given runtime.
		/// </summary>
		System.Random Rand = new Random(2536);
		/// <summary>
		/// LED picture boxes in slot order, so index i is slot i+1; empty until Mangler_Load.
		/// </summary>
		private System.Collections.ArrayList LedList = new System.Collections.ArrayList();
		/// <summary>
		/// Play-order text boxes in slot order, indexed like LedList.
		/// </summary>
		private System.Collections.ArrayList SequenceList = new System.Collections.ArrayList();
		/// <summary>
		/// Slot mode picture boxes in slot order, indexed like LedList.
		/// </summary>
		private System.Collections.ArrayList SlotType = new System.Collections.ArrayList();
		/// <summary>
		/// The images folder under the parent's installPath, set in Mangler_Load before any slot
		/// picture is drawn.
		/// </summary>
		private string imageFolder;
		//Images and buttons
		private System.Windows.Forms.PictureBox PB_Reset;
		private System.Windows.Forms.PictureBox PB_Random;
		private System.Windows.Forms.PictureBox PB_LoopDip;
		private System.Windows.Forms.PictureBox PB_Configure;
		private System.Windows.Forms.PictureBox PB_Settings;
		private System.Windows.Forms.PictureBox PB_Stop;
		private System.Windows.Forms.PictureBox PB_Play;
		private System.Windows.Forms.PictureBox PB_Save;
		/// <summary>
		/// Hover and press images for the picture-box buttons, swapped by the mouse handlers at the
		/// end of the class.
		/// </summary>
		private Bitmap randomOn;
		private Bitmap randomOff;
		private Bitmap resetOn;
		private Bitmap resetOff;
		private Bitmap loopDipOn;
		private Bitmap loopDipOff;
		private Bitmap configureOn;
		private Bitmap configureOff;
		private Bitmap saveOn;
		private Bitmap saveOff;
		private Bitmap settingsOn;
		private Bitmap settingsOff;
		private Bitmap playOn;
		private Bitmap playOff;
		private Bitmap stopOn;
		private Bitmap stopOff;

		private System.Windows.Forms.ToolTip TT_Mangler;
		/// <summary>
		/// Owns TT_Mangler, so Dispose releases the tooltip together with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;

		//Only lets template files deserialize into ManglerData
		private sealed class ManglerDataBinder : SerializationBinder
		{
			/// <summary>
			/// Matches on the full type name alone and ignores assemblyName; any other type name in
			/// the stream throws SerializationException out of Deserialize, so the load of that
			/// template or default.xtf fails.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if(typeName == typeof(ManglerData).FullName)
					return typeof(ManglerData);
				throw new SerializationException("Unexpected type in template file: " + typeName);
			}
		}

		/// <summary>
		/// Builds the controls only; it sets no parent, arrays or settings.
		/// </summary>
		public Mangler()
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		//Constructor called by FRM_MelneNia
		public Mangler(int[] _SlotSequence, bool[] _SlotIsReversed, bool[] _SlotIsDip, object _parent)
		{
			// The three arrays are kept by reference, not copied. Every edit made in this window
			// therefore lands in the caller's arrays; default.xtf and template loads replace these
			// fields with new arrays and hand those to the caller too.
			ReversalLeds = _SlotIsReversed;
			SlotIsDip = _SlotIsDip;	
			SlotSequence = _SlotSequence;

			// Kept as object; each use casts it to FRM_MelneNia.
			ParentForm = _parent;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// _parent must be a FRM_MelneNia, or these casts throw InvalidCastException. The
			// values are copied after InitializeComponent and replace the field defaults.
			NumberOfSlots = ((FRM_MelneNia)ParentForm).NumberOfSlots;
			MaxLoopsDipped = ((FRM_MelneNia)ParentForm).MaxLoopsDipped;
			DefaultDipFolder = ((FRM_MelneNia)ParentForm).DefaultDipFolder;
			DefaultTemplateFolder = ((FRM_MelneNia)ParentForm).DefaultTemplateFolder;
			SlotCrossFade = ((FRM_MelneNia)ParentForm).SlotCrossFade;
			RandomLoopdipPercentage = ((FRM_MelneNia)ParentForm).randomLoopdipPercentage;
			RandomReversalPercentage = ((FRM_MelneNia)ParentForm).randomReversalPercentage;

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer,
			// as the Dispose pattern requires.
			if( disposing )
			{
				if(components != null)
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Mangler));
			this.TB_Slot10 = new System.Windows.Forms.TextBox();
			this.PB_Slot9 = new System.Windows.Forms.PictureBox();
			this.TB_Slot3 = new System.Windows.Forms.TextBox();
			this.PB_Slot8 = new System.Windows.Forms.PictureBox();
			this.PB_Slot3 = new System.Windows.Forms.PictureBox();
			this.TB_Slot11 = new System.Windows.Forms.TextBox();
			this.TB_Slot1 = new System.Windows.Forms.TextBox();
			this.PB_Slot4 = new System.Windows.Forms.PictureBox();
			this.PB_Slot5 = new System.Windows.Forms.PictureBox();
			this.PB_Slot14 = new System.Windows.Forms.PictureBox();
			this.TB_Slot16 = new System.Windows.Forms.TextBox();
			this.TB_Slot5 = new System.Windows.Forms.TextBox();
			this.PB_Slot11 = new System.Windows.Forms.PictureBox();
			this.PB_Slot1 = new System.Windows.Forms.PictureBox();
			this.PB_Slot12 = new System.Windows.Forms.PictureBox();
			this.TB_Slot12 = new System.Windows.Forms.TextBox();
			this.TB_Slot8 = new System.Windows.Forms.TextBox();
			this.TB_Slot6 = new System.Windows.Forms.TextBox();
			this.TB_Slot2 = new System.Windows.Forms.TextBox();
			this.TB_Slot15 = new System.Windows.Forms.TextBox();
			this.TB_Slot14 = new System.Windows.Forms.TextBox();
			this.PB_Slot6 = new System.Windows.Forms.PictureBox();
			this.TB_Slot7 = new System.Windows.Forms.TextBox();
			this.PB_Slot15 = new System.Windows.Forms.PictureBox();
			this.TB_Slot13 = new System.Windows.Forms.TextBox();
			this.PB_Slot10 = new System.Windows.Forms.PictureBox();
			this.PB_Slot7 = new System.Windows.Forms.PictureBox();
			this.PB_Slot16 = new System.Windows.Forms.PictureBox();
			this.PB_Slot13 = new System.Windows.Forms.PictureBox();
			this.TB_Slot9 = new System.Windows.Forms.TextBox();
			this.TB_Slot4 = new System.Windows.Forms.TextBox();
			this.PB_Slot2 = new System.Windows.Forms.PictureBox();
			this.PB_Led1 = new System.Windows.Forms.PictureBox();
			this.PB_Led2 = new System.Windows.Forms.PictureBox();
			this.PB_Led3 = new System.Windows.Forms.PictureBox();
			this.PB_Led4 = new System.Windows.Forms.PictureBox();
			this.PB_Led5 = new System.Windows.Forms.PictureBox();
			this.PB_Led6 = new System.Windows.Forms.PictureBox();
			this.PB_Led7 = new System.Windows.Forms.PictureBox();
			this.PB_Led8 = new System.Windows.Forms.PictureBox();
			this.PB_Led9 = new System.Windows.Forms.PictureBox();
			this.PB_Led10 = new System.Windows.Forms.PictureBox();
			this.PB_Led11 = new System.Windows.Forms.PictureBox();
			this.PB_Led12 = new System.Windows.Forms.PictureBox();
			this.PB_Led13 = new System.Windows.Forms.PictureBox();
			this.PB_Led14 = new System.Windows.Forms.PictureBox();
			this.PB_Led15 = new System.Windows.Forms.PictureBox();
			this.PB_Led16 = new System.Windows.Forms.PictureBox();
			this.CM_Template = new System.Windows.Forms.ComboBox();
			this.PB_ShiftLeft = new System.Windows.Forms.PictureBox();
			this.PB_ShiftRight = new System.Windows.Forms.PictureBox();
			this.PB_ManglerLogo = new System.Windows.Forms.PictureBox();
			this.TB_TemplateSaveName = new System.Windows.Forms.TextBox();
			this.LB_AvailableTemplates = new System.Windows.Forms.Label();
			this.LB_TemplateSaveName = new System.Windows.Forms.Label();
			this.PB_Reset = new System.Windows.Forms.PictureBox();
			this.PB_Random = new System.Windows.Forms.PictureBox();
			this.PB_LoopDip = new System.Windows.Forms.PictureBox();
			this.PB_Configure = new System.Windows.Forms.PictureBox();
			this.PB_Settings = new System.Windows.Forms.PictureBox();
			this.PB_Stop = new System.Windows.Forms.PictureBox();
			this.PB_Play = new System.Windows.Forms.PictureBox();
			this.PB_Save = new System.Windows.Forms.PictureBox();
			this.TT_Mangler = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// TB_Slot10
			// 
			this.TB_Slot10.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot10.Location = new System.Drawing.Point(252, 83);
			this.TB_Slot10.Name = "TB_Slot10";
			this.TB_Slot10.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot10.TabIndex = 25;
			this.TB_Slot10.Text = "";
			this.TB_Slot10.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot10_Validating);
			// 
			// PB_Slot9
			// 
			this.PB_Slot9.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot9.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot9.Image")));
			this.PB_Slot9.Location = new System.Drawing.Point(230, 110);
			this.PB_Slot9.Name = "PB_Slot9";
			this.PB_Slot9.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot9.TabIndex = 8;
			this.PB_Slot9.TabStop = false;
			this.PB_Slot9.Click += new System.EventHandler(this.PB_Slot9_Click);
			this.PB_Slot9.DoubleClick += new System.EventHandler(this.PB_Slot9_DoubleClick);
			// 
			// TB_Slot3
			// 
			this.TB_Slot3.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot3.Location = new System.Drawing.Point(84, 83);
			this.TB_Slot3.Name = "TB_Slot3";
			this.TB_Slot3.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot3.TabIndex = 18;
			this.TB_Slot3.Text = "";
			this.TB_Slot3.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot3_Validating);
			// 
			// PB_Slot8
			// 
			this.PB_Slot8.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot8.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot8.Image")));
			this.PB_Slot8.Location = new System.Drawing.Point(206, 110);
			this.PB_Slot8.Name = "PB_Slot8";
			this.PB_Slot8.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot8.TabIndex = 7;
			this.PB_Slot8.TabStop = false;
			this.PB_Slot8.Click += new System.EventHandler(this.PB_Slot8_Click);
			this.PB_Slot8.DoubleClick += new System.EventHandler(this.PB_Slot8_DoubleClick);
			// 
			// PB_Slot3
			// 
			this.PB_Slot3.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot3.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot3.Image")));
			this.PB_Slot3.Location = new System.Drawing.Point(86, 110);
			this.PB_Slot3.Name = "PB_Slot3";
			this.PB_Slot3.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot3.TabIndex = 2;
			this.PB_Slot3.TabStop = false;
			this.PB_Slot3.Click += new System.EventHandler(this.PB_Slot3_Click);
			this.PB_Slot3.DoubleClick += new System.EventHandler(this.PB_Slot3_DoubleClick);
			// 
			// TB_Slot11
			// 
			this.TB_Slot11.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot11.Location = new System.Drawing.Point(276, 83);
			this.TB_Slot11.Name = "TB_Slot11";
			this.TB_Slot11.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot11.TabIndex = 26;
			this.TB_Slot11.Text = "";
			this.TB_Slot11.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot11_Validating);
			// 
			// TB_Slot1
			// 
			this.TB_Slot1.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot1.Location = new System.Drawing.Point(36, 83);
			this.TB_Slot1.Name = "TB_Slot1";
			this.TB_Slot1.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot1.TabIndex = 16;
			this.TB_Slot1.Text = "";
			this.TB_Slot1.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot1_Validating);
			// 
			// PB_Slot4
			// 
			this.PB_Slot4.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot4.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot4.Image")));
			this.PB_Slot4.Location = new System.Drawing.Point(110, 110);
			this.PB_Slot4.Name = "PB_Slot4";
			this.PB_Slot4.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot4.TabIndex = 3;
			this.PB_Slot4.TabStop = false;
			this.PB_Slot4.Click += new System.EventHandler(this.PB_Slot4_Click);
			this.PB_Slot4.DoubleClick += new System.EventHandler(this.PB_Slot4_DoubleClick);
			// 
			// PB_Slot5
			// 
			this.PB_Slot5.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot5.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot5.Image")));
			this.PB_Slot5.Location = new System.Drawing.Point(134, 110);
			this.PB_Slot5.Name = "PB_Slot5";
			this.PB_Slot5.Size = new System.Drawing.Size(22, 24);
			this.PB_Slot5.TabIndex = 4;
			this.PB_Slot5.TabStop = false;
			this.PB_Slot5.Click += new System.EventHandler(this.PB_Slot5_Click);
			this.PB_Slot5.DoubleClick += new System.EventHandler(this.PB_Slot5_DoubleClick);
			// 
			// PB_Slot14
			// 
			this.PB_Slot14.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot14.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot14.Image")));
			this.PB_Slot14.Location = new System.Drawing.Point(350, 110);
			this.PB_Slot14.Name = "PB_Slot14";
			this.PB_Slot14.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot14.TabIndex = 13;
			this.PB_Slot14.TabStop = false;
			this.PB_Slot14.Click += new System.EventHandler(this.PB_Slot14_Click);
			this.PB_Slot14.DoubleClick += new System.EventHandler(this.PB_Slot14_DoubleClick);
			// 
			// TB_Slot16
			// 
			this.TB_Slot16.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot16.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot16.Location = new System.Drawing.Point(396, 83);
			this.TB_Slot16.Name = "TB_Slot16";
			this.TB_Slot16.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot16.TabIndex = 31;
			this.TB_Slot16.Text = "";
			this.TB_Slot16.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot16_Validating);
			// 
			// TB_Slot5
			// 
			this.TB_Slot5.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot5.Location = new System.Drawing.Point(132, 83);
			this.TB_Slot5.Name = "TB_Slot5";
			this.TB_Slot5.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot5.TabIndex = 20;
			this.TB_Slot5.Text = "";
			this.TB_Slot5.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot5_Validating);
			// 
			// PB_Slot11
			// 
			this.PB_Slot11.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot11.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot11.Image")));
			this.PB_Slot11.Location = new System.Drawing.Point(278, 110);
			this.PB_Slot11.Name = "PB_Slot11";
			this.PB_Slot11.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot11.TabIndex = 10;
			this.PB_Slot11.TabStop = false;
			this.PB_Slot11.Click += new System.EventHandler(this.PB_Slot11_Click);
			this.PB_Slot11.DoubleClick += new System.EventHandler(this.PB_Slot11_DoubleClick);
			// 
			// PB_Slot1
			// 
			this.PB_Slot1.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot1.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot1.Image")));
			this.PB_Slot1.Location = new System.Drawing.Point(38, 110);
			this.PB_Slot1.Name = "PB_Slot1";
			this.PB_Slot1.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot1.TabIndex = 0;
			this.PB_Slot1.TabStop = false;
			this.PB_Slot1.Click += new System.EventHandler(this.PB_Slot1_Click);
			this.PB_Slot1.DoubleClick += new System.EventHandler(this.PB_Slot1_DoubleClick);
			// 
			// PB_Slot12
			// 
			this.PB_Slot12.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot12.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot12.Image")));
			this.PB_Slot12.Location = new System.Drawing.Point(302, 110);
			this.PB_Slot12.Name = "PB_Slot12";
			this.PB_Slot12.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot12.TabIndex = 11;
			this.PB_Slot12.TabStop = false;
			this.PB_Slot12.Click += new System.EventHandler(this.PB_Slot12_Click);
			this.PB_Slot12.DoubleClick += new System.EventHandler(this.PB_Slot12_DoubleClick);
			// 
			// TB_Slot12
			// 
			this.TB_Slot12.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot12.Location = new System.Drawing.Point(300, 83);
			this.TB_Slot12.Name = "TB_Slot12";
			this.TB_Slot12.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot12.TabIndex = 27;
			this.TB_Slot12.Text = "";
			this.TB_Slot12.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot12_Validating);
			// 
			// TB_Slot8
			// 
			this.TB_Slot8.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot8.Location = new System.Drawing.Point(204, 83);
			this.TB_Slot8.Name = "TB_Slot8";
			this.TB_Slot8.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot8.TabIndex = 23;
			this.TB_Slot8.Text = "";
			this.TB_Slot8.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot8_Validating);
			// 
			// TB_Slot6
			// 
			this.TB_Slot6.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot6.Location = new System.Drawing.Point(156, 83);
			this.TB_Slot6.Name = "TB_Slot6";
			this.TB_Slot6.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot6.TabIndex = 21;
			this.TB_Slot6.Text = "";
			this.TB_Slot6.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot6_Validating);
			// 
			// TB_Slot2
			// 
			this.TB_Slot2.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot2.Location = new System.Drawing.Point(60, 83);
			this.TB_Slot2.Name = "TB_Slot2";
			this.TB_Slot2.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot2.TabIndex = 17;
			this.TB_Slot2.Text = "";
			this.TB_Slot2.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot2_Validating);
			// 
			// TB_Slot15
			// 
			this.TB_Slot15.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot15.Location = new System.Drawing.Point(372, 83);
			this.TB_Slot15.Name = "TB_Slot15";
			this.TB_Slot15.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot15.TabIndex = 30;
			this.TB_Slot15.Text = "";
			this.TB_Slot15.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot15_Validating);
			// 
			// TB_Slot14
			// 
			this.TB_Slot14.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot14.Location = new System.Drawing.Point(348, 83);
			this.TB_Slot14.Name = "TB_Slot14";
			this.TB_Slot14.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot14.TabIndex = 29;
			this.TB_Slot14.Text = "";
			this.TB_Slot14.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot14_Validating);
			// 
			// PB_Slot6
			// 
			this.PB_Slot6.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot6.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot6.Image")));
			this.PB_Slot6.Location = new System.Drawing.Point(158, 110);
			this.PB_Slot6.Name = "PB_Slot6";
			this.PB_Slot6.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot6.TabIndex = 5;
			this.PB_Slot6.TabStop = false;
			this.PB_Slot6.Click += new System.EventHandler(this.PB_Slot6_Click);
			this.PB_Slot6.DoubleClick += new System.EventHandler(this.PB_Slot6_DoubleClick);
			// 
			// TB_Slot7
			// 
			this.TB_Slot7.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot7.Location = new System.Drawing.Point(180, 83);
			this.TB_Slot7.Name = "TB_Slot7";
			this.TB_Slot7.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot7.TabIndex = 22;
			this.TB_Slot7.Text = "";
			this.TB_Slot7.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot7_Validating);
			// 
			// PB_Slot15
			// 
			this.PB_Slot15.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot15.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot15.Image")));
			this.PB_Slot15.Location = new System.Drawing.Point(374, 110);
			this.PB_Slot15.Name = "PB_Slot15";
			this.PB_Slot15.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot15.TabIndex = 14;
			this.PB_Slot15.TabStop = false;
			this.PB_Slot15.Click += new System.EventHandler(this.PB_Slot15_Click);
			this.PB_Slot15.DoubleClick += new System.EventHandler(this.PB_Slot15_DoubleClick);
			// 
			// TB_Slot13
			// 
			this.TB_Slot13.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot13.Location = new System.Drawing.Point(324, 83);
			this.TB_Slot13.Name = "TB_Slot13";
			this.TB_Slot13.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot13.TabIndex = 28;
			this.TB_Slot13.Text = "";
			this.TB_Slot13.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot13_Validating);
			// 
			// PB_Slot10
			// 
			this.PB_Slot10.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot10.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot10.Image")));
			this.PB_Slot10.Location = new System.Drawing.Point(254, 110);
			this.PB_Slot10.Name = "PB_Slot10";
			this.PB_Slot10.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot10.TabIndex = 9;
			this.PB_Slot10.TabStop = false;
			this.PB_Slot10.Click += new System.EventHandler(this.PB_Slot10_Click);
			this.PB_Slot10.DoubleClick += new System.EventHandler(this.PB_Slot10_DoubleClick);
			// 
			// PB_Slot7
			// 
			this.PB_Slot7.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot7.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot7.Image")));
			this.PB_Slot7.Location = new System.Drawing.Point(182, 110);
			this.PB_Slot7.Name = "PB_Slot7";
			this.PB_Slot7.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot7.TabIndex = 6;
			this.PB_Slot7.TabStop = false;
			this.PB_Slot7.Click += new System.EventHandler(this.PB_Slot7_Click);
			this.PB_Slot7.DoubleClick += new System.EventHandler(this.PB_Slot7_DoubleClick);
			// 
			// PB_Slot16
			// 
			this.PB_Slot16.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot16.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot16.Image")));
			this.PB_Slot16.Location = new System.Drawing.Point(398, 110);
			this.PB_Slot16.Name = "PB_Slot16";
			this.PB_Slot16.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot16.TabIndex = 15;
			this.PB_Slot16.TabStop = false;
			this.PB_Slot16.Click += new System.EventHandler(this.PB_Slot16_Click);
			this.PB_Slot16.DoubleClick += new System.EventHandler(this.PB_Slot16_DoubleClick);
			// 
			// PB_Slot13
			// 
			this.PB_Slot13.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot13.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot13.Image")));
			this.PB_Slot13.Location = new System.Drawing.Point(326, 110);
			this.PB_Slot13.Name = "PB_Slot13";
			this.PB_Slot13.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot13.TabIndex = 12;
			this.PB_Slot13.TabStop = false;
			this.PB_Slot13.Click += new System.EventHandler(this.PB_Slot13_Click);
			this.PB_Slot13.DoubleClick += new System.EventHandler(this.PB_Slot13_DoubleClick);
			// 
			// TB_Slot9
			// 
			this.TB_Slot9.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot9.Location = new System.Drawing.Point(228, 83);
			this.TB_Slot9.Name = "TB_Slot9";
			this.TB_Slot9.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot9.TabIndex = 24;
			this.TB_Slot9.Text = "";
			this.TB_Slot9.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot9_Validating);
			// 
			// TB_Slot4
			// 
			this.TB_Slot4.BackColor = System.Drawing.Color.DarkGray;
			this.TB_Slot4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.TB_Slot4.Location = new System.Drawing.Point(108, 83);
			this.TB_Slot4.Name = "TB_Slot4";
			this.TB_Slot4.Size = new System.Drawing.Size(22, 20);
			this.TB_Slot4.TabIndex = 19;
			this.TB_Slot4.Text = "";
			this.TB_Slot4.Validating += new System.ComponentModel.CancelEventHandler(this.TB_Slot4_Validating);
			// 
			// PB_Slot2
			// 
			this.PB_Slot2.BackColor = System.Drawing.Color.Transparent;
			this.PB_Slot2.Image = ((System.Drawing.Image)(resources.GetObject("PB_Slot2.Image")));
			this.PB_Slot2.Location = new System.Drawing.Point(62, 110);
			this.PB_Slot2.Name = "PB_Slot2";
			this.PB_Slot2.Size = new System.Drawing.Size(22, 22);
			this.PB_Slot2.TabIndex = 1;
			this.PB_Slot2.TabStop = false;
			this.PB_Slot2.Click += new System.EventHandler(this.PB_Slot2_Click);
			this.PB_Slot2.DoubleClick += new System.EventHandler(this.PB_Slot2_DoubleClick);
			// 
			// PB_Led1
			// 
			this.PB_Led1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led1.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led1.Image")));
			this.PB_Led1.Location = new System.Drawing.Point(40, 136);
			this.PB_Led1.Name = "PB_Led1";
			this.PB_Led1.Size = new System.Drawing.Size(24, 16);
			this.PB_Led1.TabIndex = 0;
			this.PB_Led1.TabStop = false;
			this.PB_Led1.Click += new System.EventHandler(this.PB_Led1_Click);
			// 
			// PB_Led2
			// 
			this.PB_Led2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led2.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led2.Image")));
			this.PB_Led2.Location = new System.Drawing.Point(64, 136);
			this.PB_Led2.Name = "PB_Led2";
			this.PB_Led2.Size = new System.Drawing.Size(24, 16);
			this.PB_Led2.TabIndex = 32;
			this.PB_Led2.TabStop = false;
			this.PB_Led2.Click += new System.EventHandler(this.PB_Led2_Click);
			// 
			// PB_Led3
			// 
			this.PB_Led3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led3.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led3.Image")));
			this.PB_Led3.Location = new System.Drawing.Point(88, 136);
			this.PB_Led3.Name = "PB_Led3";
			this.PB_Led3.Size = new System.Drawing.Size(24, 16);
			this.PB_Led3.TabIndex = 33;
			this.PB_Led3.TabStop = false;
			this.PB_Led3.Click += new System.EventHandler(this.PB_Led3_Click);
			// 
			// PB_Led4
			// 
			this.PB_Led4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led4.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led4.Image")));
			this.PB_Led4.Location = new System.Drawing.Point(112, 136);
			this.PB_Led4.Name = "PB_Led4";
			this.PB_Led4.Size = new System.Drawing.Size(24, 16);
			this.PB_Led4.TabIndex = 34;
			this.PB_Led4.TabStop = false;
			this.PB_Led4.Click += new System.EventHandler(this.PB_Led4_Click);
			// 
			// PB_Led5
			// 
			this.PB_Led5.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led5.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led5.Image")));
			this.PB_Led5.Location = new System.Drawing.Point(136, 136);
			this.PB_Led5.Name = "PB_Led5";
			this.PB_Led5.Size = new System.Drawing.Size(24, 16);
			this.PB_Led5.TabIndex = 35;
			this.PB_Led5.TabStop = false;
			this.PB_Led5.Click += new System.EventHandler(this.PB_Led5_Click);
			// 
			// PB_Led6
			// 
			this.PB_Led6.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led6.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led6.Image")));
			this.PB_Led6.Location = new System.Drawing.Point(160, 136);
			this.PB_Led6.Name = "PB_Led6";
			this.PB_Led6.Size = new System.Drawing.Size(24, 16);
			this.PB_Led6.TabIndex = 36;
			this.PB_Led6.TabStop = false;
			this.PB_Led6.Click += new System.EventHandler(this.PB_Led6_Click);
			// 
			// PB_Led7
			// 
			this.PB_Led7.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led7.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led7.Image")));
			this.PB_Led7.Location = new System.Drawing.Point(184, 136);
			this.PB_Led7.Name = "PB_Led7";
			this.PB_Led7.Size = new System.Drawing.Size(24, 16);
			this.PB_Led7.TabIndex = 37;
			this.PB_Led7.TabStop = false;
			this.PB_Led7.Click += new System.EventHandler(this.PB_Led7_Click);
			// 
			// PB_Led8
			// 
			this.PB_Led8.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led8.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led8.Image")));
			this.PB_Led8.Location = new System.Drawing.Point(208, 136);
			this.PB_Led8.Name = "PB_Led8";
			this.PB_Led8.Size = new System.Drawing.Size(24, 16);
			this.PB_Led8.TabIndex = 38;
			this.PB_Led8.TabStop = false;
			this.PB_Led8.Click += new System.EventHandler(this.PB_Led8_Click);
			// 
			// PB_Led9
			// 
			this.PB_Led9.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led9.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led9.Image")));
			this.PB_Led9.Location = new System.Drawing.Point(232, 136);
			this.PB_Led9.Name = "PB_Led9";
			this.PB_Led9.Size = new System.Drawing.Size(24, 16);
			this.PB_Led9.TabIndex = 39;
			this.PB_Led9.TabStop = false;
			this.PB_Led9.Click += new System.EventHandler(this.PB_Led9_Click);
			// 
			// PB_Led10
			// 
			this.PB_Led10.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led10.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led10.Image")));
			this.PB_Led10.Location = new System.Drawing.Point(256, 136);
			this.PB_Led10.Name = "PB_Led10";
			this.PB_Led10.Size = new System.Drawing.Size(24, 16);
			this.PB_Led10.TabIndex = 40;
			this.PB_Led10.TabStop = false;
			this.PB_Led10.Click += new System.EventHandler(this.PB_Led10_Click);
			// 
			// PB_Led11
			// 
			this.PB_Led11.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led11.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led11.Image")));
			this.PB_Led11.Location = new System.Drawing.Point(280, 136);
			this.PB_Led11.Name = "PB_Led11";
			this.PB_Led11.Size = new System.Drawing.Size(24, 16);
			this.PB_Led11.TabIndex = 41;
			this.PB_Led11.TabStop = false;
			this.PB_Led11.Click += new System.EventHandler(this.PB_Led11_Click);
			// 
			// PB_Led12
			// 
			this.PB_Led12.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led12.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led12.Image")));
			this.PB_Led12.Location = new System.Drawing.Point(304, 136);
			this.PB_Led12.Name = "PB_Led12";
			this.PB_Led12.Size = new System.Drawing.Size(24, 16);
			this.PB_Led12.TabIndex = 42;
			this.PB_Led12.TabStop = false;
			this.PB_Led12.Click += new System.EventHandler(this.PB_Led12_Click);
			// 
			// PB_Led13
			// 
			this.PB_Led13.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led13.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led13.Image")));
			this.PB_Led13.Location = new System.Drawing.Point(328, 136);
			this.PB_Led13.Name = "PB_Led13";
			this.PB_Led13.Size = new System.Drawing.Size(24, 16);
			this.PB_Led13.TabIndex = 43;
			this.PB_Led13.TabStop = false;
			this.PB_Led13.Click += new System.EventHandler(this.PB_Led13_Click);
			// 
			// PB_Led14
			// 
			this.PB_Led14.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led14.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led14.Image")));
			this.PB_Led14.Location = new System.Drawing.Point(352, 136);
			this.PB_Led14.Name = "PB_Led14";
			this.PB_Led14.Size = new System.Drawing.Size(24, 16);
			this.PB_Led14.TabIndex = 44;
			this.PB_Led14.TabStop = false;
			this.PB_Led14.Click += new System.EventHandler(this.PB_Led14_Click);
			// 
			// PB_Led15
			// 
			this.PB_Led15.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led15.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led15.Image")));
			this.PB_Led15.Location = new System.Drawing.Point(376, 136);
			this.PB_Led15.Name = "PB_Led15";
			this.PB_Led15.Size = new System.Drawing.Size(24, 16);
			this.PB_Led15.TabIndex = 45;
			this.PB_Led15.TabStop = false;
			this.PB_Led15.Click += new System.EventHandler(this.PB_Led15_Click);
			// 
			// PB_Led16
			// 
			this.PB_Led16.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
			this.PB_Led16.Image = ((System.Drawing.Image)(resources.GetObject("PB_Led16.Image")));
			this.PB_Led16.Location = new System.Drawing.Point(400, 136);
			this.PB_Led16.Name = "PB_Led16";
			this.PB_Led16.Size = new System.Drawing.Size(16, 16);
			this.PB_Led16.TabIndex = 46;
			this.PB_Led16.TabStop = false;
			this.PB_Led16.Click += new System.EventHandler(this.PB_Led16_Click);
			// 
			// CM_Template
			// 
			this.CM_Template.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CM_Template.Location = new System.Drawing.Point(24, 256);
			this.CM_Template.Name = "CM_Template";
			this.CM_Template.Size = new System.Drawing.Size(112, 21);
			this.CM_Template.TabIndex = 54;
			this.CM_Template.SelectedIndexChanged += new System.EventHandler(this.CM_Template_SelectedIndexChanged);
			// 
			// PB_ShiftLeft
			// 
			this.PB_ShiftLeft.Image = ((System.Drawing.Image)(resources.GetObject("PB_ShiftLeft.Image")));
			this.PB_ShiftLeft.Location = new System.Drawing.Point(72, 336);
			this.PB_ShiftLeft.Name = "PB_ShiftLeft";
			this.PB_ShiftLeft.Size = new System.Drawing.Size(22, 22);
			this.PB_ShiftLeft.TabIndex = 55;
			this.PB_ShiftLeft.TabStop = false;
			this.PB_ShiftLeft.Visible = false;
			this.PB_ShiftLeft.Click += new System.EventHandler(this.PB_ShiftLeft_Click);
			// 
			// PB_ShiftRight
			// 
			this.PB_ShiftRight.Image = ((System.Drawing.Image)(resources.GetObject("PB_ShiftRight.Image")));
			this.PB_ShiftRight.Location = new System.Drawing.Point(96, 336);
			this.PB_ShiftRight.Name = "PB_ShiftRight";
			this.PB_ShiftRight.Size = new System.Drawing.Size(22, 22);
			this.PB_ShiftRight.TabIndex = 56;
			this.PB_ShiftRight.TabStop = false;
			this.PB_ShiftRight.Visible = false;
			this.PB_ShiftRight.Click += new System.EventHandler(this.PB_ShiftRight_Click);
			// 
			// PB_ManglerLogo
			// 
			this.PB_ManglerLogo.BackColor = System.Drawing.Color.Transparent;
			this.PB_ManglerLogo.Image = ((System.Drawing.Image)(resources.GetObject("PB_ManglerLogo.Image")));
			this.PB_ManglerLogo.Location = new System.Drawing.Point(16, 8);
			this.PB_ManglerLogo.Name = "PB_ManglerLogo";
			this.PB_ManglerLogo.Size = new System.Drawing.Size(120, 48);
			this.PB_ManglerLogo.TabIndex = 57;
			this.PB_ManglerLogo.TabStop = false;
			// 
			// TB_TemplateSaveName
			// 
			this.TB_TemplateSaveName.Location = new System.Drawing.Point(184, 256);
			this.TB_TemplateSaveName.Name = "TB_TemplateSaveName";
			this.TB_TemplateSaveName.Size = new System.Drawing.Size(80, 20);
			this.TB_TemplateSaveName.TabIndex = 58;
			this.TB_TemplateSaveName.Text = "Template1";
			// 
			// LB_AvailableTemplates
			// 
			this.LB_AvailableTemplates.BackColor = System.Drawing.Color.Transparent;
			this.LB_AvailableTemplates.Image = ((System.Drawing.Image)(resources.GetObject("LB_AvailableTemplates.Image")));
			this.LB_AvailableTemplates.Location = new System.Drawing.Point(24, 240);
			this.LB_AvailableTemplates.Name = "LB_AvailableTemplates";
			this.LB_AvailableTemplates.Size = new System.Drawing.Size(88, 8);
			this.LB_AvailableTemplates.TabIndex = 59;
			// 
			// LB_TemplateSaveName
			// 
			this.LB_TemplateSaveName.BackColor = System.Drawing.Color.Transparent;
			this.LB_TemplateSaveName.Image = ((System.Drawing.Image)(resources.GetObject("LB_TemplateSaveName.Image")));
			this.LB_TemplateSaveName.Location = new System.Drawing.Point(184, 240);
			this.LB_TemplateSaveName.Name = "LB_TemplateSaveName";
			this.LB_TemplateSaveName.Size = new System.Drawing.Size(80, 16);
			this.LB_TemplateSaveName.TabIndex = 60;
			// 
			// PB_Reset
			// 
			this.PB_Reset.BackColor = System.Drawing.Color.Transparent;
			this.PB_Reset.Image = ((System.Drawing.Image)(resources.GetObject("PB_Reset.Image")));
			this.PB_Reset.Location = new System.Drawing.Point(32, 176);
			this.PB_Reset.Name = "PB_Reset";
			this.PB_Reset.Size = new System.Drawing.Size(68, 16);
			this.PB_Reset.TabIndex = 62;
			this.PB_Reset.TabStop = false;
			this.PB_Reset.Click += new System.EventHandler(this.PB_Reset_Click);
			this.PB_Reset.MouseEnter += new System.EventHandler(this.PB_Reset_MouseEnter);
			this.PB_Reset.MouseLeave += new System.EventHandler(this.PB_Reset_MouseLeave);
			// 
			// PB_Random
			// 
			this.PB_Random.BackColor = System.Drawing.Color.Transparent;
			this.PB_Random.Image = ((System.Drawing.Image)(resources.GetObject("PB_Random.Image")));
			this.PB_Random.Location = new System.Drawing.Point(32, 200);
			this.PB_Random.Name = "PB_Random";
			this.PB_Random.Size = new System.Drawing.Size(74, 16);
			this.PB_Random.TabIndex = 63;
			this.PB_Random.TabStop = false;
			this.PB_Random.Click += new System.EventHandler(this.PB_Random_Click);
			this.PB_Random.MouseEnter += new System.EventHandler(this.PB_Random_MouseEnter);
			this.PB_Random.MouseLeave += new System.EventHandler(this.PB_Random_MouseLeave);
			// 
			// PB_LoopDip
			// 
			this.PB_LoopDip.BackColor = System.Drawing.Color.Transparent;
			this.PB_LoopDip.Image = ((System.Drawing.Image)(resources.GetObject("PB_LoopDip.Image")));
			this.PB_LoopDip.Location = new System.Drawing.Point(136, 176);
			this.PB_LoopDip.Name = "PB_LoopDip";
			this.PB_LoopDip.Size = new System.Drawing.Size(75, 20);
			this.PB_LoopDip.TabIndex = 64;
			this.PB_LoopDip.TabStop = false;
			this.PB_LoopDip.Click += new System.EventHandler(this.PB_LoopDip_Click);
			this.PB_LoopDip.MouseEnter += new System.EventHandler(this.PB_LoopDip_MouseEnter);
			this.PB_LoopDip.MouseLeave += new System.EventHandler(this.PB_LoopDip_MouseLeave);
			// 
			// PB_Configure
			// 
			this.PB_Configure.BackColor = System.Drawing.Color.Transparent;
			this.PB_Configure.Image = ((System.Drawing.Image)(resources.GetObject("PB_Configure.Image")));
			this.PB_Configure.Location = new System.Drawing.Point(136, 200);
			this.PB_Configure.Name = "PB_Configure";
			this.PB_Configure.Size = new System.Drawing.Size(76, 20);
			this.PB_Configure.TabIndex = 65;
			this.PB_Configure.TabStop = false;
			this.PB_Configure.Click += new System.EventHandler(this.PB_Configure_Click);
			this.PB_Configure.MouseEnter += new System.EventHandler(this.PB_Configure_MouseEnter);
			this.PB_Configure.MouseLeave += new System.EventHandler(this.PB_Configure_MouseLeave);
			// 
			// PB_Settings
			// 
			this.PB_Settings.BackColor = System.Drawing.Color.Transparent;
			this.PB_Settings.Image = ((System.Drawing.Image)(resources.GetObject("PB_Settings.Image")));
			this.PB_Settings.Location = new System.Drawing.Point(350, 14);
			this.PB_Settings.Name = "PB_Settings";
			this.PB_Settings.Size = new System.Drawing.Size(57, 8);
			this.PB_Settings.TabIndex = 66;
			this.PB_Settings.TabStop = false;
			this.PB_Settings.Click += new System.EventHandler(this.PB_Settings_Click);
			this.PB_Settings.MouseEnter += new System.EventHandler(this.PB_Settings_MouseEnter);
			this.PB_Settings.MouseLeave += new System.EventHandler(this.PB_Settings_MouseLeave);
			// 
			// PB_Stop
			// 
			this.PB_Stop.BackColor = System.Drawing.Color.Transparent;
			this.PB_Stop.Image = ((System.Drawing.Image)(resources.GetObject("PB_Stop.Image")));
			this.PB_Stop.Location = new System.Drawing.Point(352, 176);
			this.PB_Stop.Name = "PB_Stop";
			this.PB_Stop.Size = new System.Drawing.Size(83, 40);
			this.PB_Stop.TabIndex = 67;
			this.PB_Stop.TabStop = false;
			this.PB_Stop.Click += new System.EventHandler(this.PB_Stop_Click);
			this.PB_Stop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PB_Stop_MouseUp);
			this.PB_Stop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PB_Stop_MouseDown);
			// 
			// PB_Play
			// 
			this.PB_Play.BackColor = System.Drawing.Color.Transparent;
			this.PB_Play.Image = ((System.Drawing.Image)(resources.GetObject("PB_Play.Image")));
			this.PB_Play.Location = new System.Drawing.Point(272, 176);
			this.PB_Play.Name = "PB_Play";
			this.PB_Play.Size = new System.Drawing.Size(82, 41);
			this.PB_Play.TabIndex = 68;
			this.PB_Play.TabStop = false;
			this.PB_Play.Click += new System.EventHandler(this.PB_Play_Click);
			this.PB_Play.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PB_Play_MouseUp);
			this.PB_Play.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PB_Play_MouseDown);
			// 
			// PB_Save
			// 
			this.PB_Save.BackColor = System.Drawing.Color.Transparent;
			this.PB_Save.Image = ((System.Drawing.Image)(resources.GetObject("PB_Save.Image")));
			this.PB_Save.Location = new System.Drawing.Point(280, 256);
			this.PB_Save.Name = "PB_Save";
			this.PB_Save.Size = new System.Drawing.Size(55, 18);
			this.PB_Save.TabIndex = 69;
			this.PB_Save.TabStop = false;
			this.PB_Save.Click += new System.EventHandler(this.PB_Save_Click);
			this.PB_Save.MouseEnter += new System.EventHandler(this.PB_Save_MouseEnter);
			this.PB_Save.MouseLeave += new System.EventHandler(this.PB_Save_MouseLeave);
			// 
			// Mangler
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(448, 318);
			this.Controls.Add(this.PB_Save);
			this.Controls.Add(this.PB_Play);
			this.Controls.Add(this.PB_Stop);
			this.Controls.Add(this.PB_Settings);
			this.Controls.Add(this.PB_Configure);
			this.Controls.Add(this.PB_LoopDip);
			this.Controls.Add(this.PB_Random);
			this.Controls.Add(this.PB_Reset);
			this.Controls.Add(this.LB_TemplateSaveName);
			this.Controls.Add(this.LB_AvailableTemplates);
			this.Controls.Add(this.TB_TemplateSaveName);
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
			this.Controls.Add(this.PB_ManglerLogo);
			this.Controls.Add(this.PB_ShiftRight);
			this.Controls.Add(this.PB_ShiftLeft);
			this.Controls.Add(this.CM_Template);
			this.Controls.Add(this.PB_Led16);
			this.Controls.Add(this.PB_Led15);
			this.Controls.Add(this.PB_Led14);
			this.Controls.Add(this.PB_Led13);
			this.Controls.Add(this.PB_Led12);
			this.Controls.Add(this.PB_Led11);
			this.Controls.Add(this.PB_Led10);
			this.Controls.Add(this.PB_Led9);
			this.Controls.Add(this.PB_Led8);
			this.Controls.Add(this.PB_Led7);
			this.Controls.Add(this.PB_Led6);
			this.Controls.Add(this.PB_Led5);
			this.Controls.Add(this.PB_Led4);
			this.Controls.Add(this.PB_Led3);
			this.Controls.Add(this.PB_Led2);
			this.Controls.Add(this.PB_Led1);
			this.Controls.Add(this.PB_Slot16);
			this.Controls.Add(this.PB_Slot15);
			this.Controls.Add(this.PB_Slot14);
			this.Controls.Add(this.PB_Slot13);
			this.Controls.Add(this.PB_Slot12);
			this.Controls.Add(this.PB_Slot11);
			this.Controls.Add(this.PB_Slot10);
			this.Controls.Add(this.PB_Slot9);
			this.Controls.Add(this.PB_Slot8);
			this.Controls.Add(this.PB_Slot7);
			this.Controls.Add(this.PB_Slot6);
			this.Controls.Add(this.PB_Slot5);
			this.Controls.Add(this.PB_Slot4);
			this.Controls.Add(this.PB_Slot3);
			this.Controls.Add(this.PB_Slot2);
			this.Controls.Add(this.PB_Slot1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Mangler";
			this.Text = "Mangler";
			this.Load += new System.EventHandler(this.Mangler_Load);
			this.Closed += new System.EventHandler(this.Mangler_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each PB_SlotN click forwards to SlotClick, which reads the slot number from the sender's
		/// name, so one method serves all 16.
		/// </summary>
		private void PB_Slot8_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot13_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		/// <summary>
		/// Runs once when the window first shows. Fills the three slot lists, loads images, draws
		/// the shared arrays, sets tooltips, then, if default.xtf exists in installPath, replaces
		/// all settings and arrays from it and pushes them to the parent, and finally lists the
		/// templates. The arrays must hold at least 16 entries by the time this runs.
		/// </summary>
		private void Mangler_Load(object sender, System.EventArgs e)
		{
			//Add textboxes to an arraylist so they can be referenced with a serial index
			SequenceList.Add(TB_Slot1);
			SequenceList.Add(TB_Slot2);
			SequenceList.Add(TB_Slot3);
			SequenceList.Add(TB_Slot4);
			SequenceList.Add(TB_Slot5);
			SequenceList.Add(TB_Slot6);
			SequenceList.Add(TB_Slot7);
			SequenceList.Add(TB_Slot8);
			SequenceList.Add(TB_Slot9);
			SequenceList.Add(TB_Slot10);
			SequenceList.Add(TB_Slot11);
			SequenceList.Add(TB_Slot12);
			SequenceList.Add(TB_Slot13);
			SequenceList.Add(TB_Slot14);
			SequenceList.Add(TB_Slot15);
			SequenceList.Add(TB_Slot16);
			
			//Add picturebox Leds to an arraylist for easy referencing
			LedList.Add(PB_Led1);
			LedList.Add(PB_Led2);
			LedList.Add(PB_Led3);
			LedList.Add(PB_Led4);
			LedList.Add(PB_Led5);
			LedList.Add(PB_Led6);
			LedList.Add(PB_Led7);
			LedList.Add(PB_Led8);
			LedList.Add(PB_Led9);
			LedList.Add(PB_Led10);
			LedList.Add(PB_Led11);
			LedList.Add(PB_Led12);
			LedList.Add(PB_Led13);
			LedList.Add(PB_Led14);
			LedList.Add(PB_Led15);
			LedList.Add(PB_Led16);

			// The lists are filled before SetControlStates is first called; with empty lists its
			// loops would do nothing.
			SlotType.Add(PB_Slot1);
			SlotType.Add(PB_Slot2);
			SlotType.Add(PB_Slot3);
			SlotType.Add(PB_Slot4);
			SlotType.Add(PB_Slot5);
			SlotType.Add(PB_Slot6);
			SlotType.Add(PB_Slot7);
			SlotType.Add(PB_Slot8);
			SlotType.Add(PB_Slot9);
			SlotType.Add(PB_Slot10);
			SlotType.Add(PB_Slot11);
			SlotType.Add(PB_Slot12);
			SlotType.Add(PB_Slot13);
			SlotType.Add(PB_Slot14);
			SlotType.Add(PB_Slot15);
			SlotType.Add(PB_Slot16);

			isLoading = true;
			// These texts are soon replaced by SetControlStates, which writes SlotSequence into
			// every box.
			TB_Slot1.Text = "1";
			TB_Slot2.Text = "2";
			TB_Slot3.Text = "3";
			TB_Slot4.Text = "4";
			TB_Slot5.Text = "5";
			TB_Slot6.Text = "6";
			TB_Slot7.Text = "7";
			TB_Slot8.Text = "8";
			TB_Slot9.Text = "9";
			TB_Slot10.Text = "10";
			TB_Slot11.Text = "11";
			TB_Slot12.Text = "12";
			TB_Slot13.Text = "13";
			TB_Slot14.Text = "14";
			TB_Slot15.Text = "15";
			TB_Slot16.Text = "16";

			// Must be set before SetControlStates, which loads the slot pictures from this folder.
			imageFolder = Path.Combine(((FRM_MelneNia)ParentForm).installPath, "images");

			// The LED bitmaps are not built yet, so this call leaves the LEDs with null images;
			// the second call after the bitmaps are created is the one that draws them.
			SetControlStates();
			isLoading = false;

			// Taken from the parent again, replacing the constructor's copies with its values at
			// load time.
			DefaultDipFolder = ((FRM_MelneNia)ParentForm).DefaultDipFolder;
			DefaultTemplateFolder = ((FRM_MelneNia)ParentForm).DefaultTemplateFolder;
			
			//Create Bitmaps
			ledOn = new Bitmap(Path.Combine(imageFolder, "btn_on.png"));
			ledOff = new Bitmap(Path.Combine(imageFolder, "btn_off.png"));
			ledReverse = new Bitmap(Path.Combine(imageFolder, "btn_reverse.png"));
			resetOn = new Bitmap(Path.Combine(imageFolder, "reset_btn.png"));
			resetOff = new Bitmap(Path.Combine(imageFolder, "reset_btn2.png"));
			randomOn = new Bitmap(Path.Combine(imageFolder, "random_btn.png"));
			randomOff = new Bitmap(Path.Combine(imageFolder, "random_btn2.png"));
			configureOn = new Bitmap(Path.Combine(imageFolder, "configure_btn.png"));
			configureOff = new Bitmap(Path.Combine(imageFolder, "configure_btn2.png"));
			loopDipOn = new Bitmap(Path.Combine(imageFolder, "loopdip_btn.png"));
			loopDipOff = new Bitmap(Path.Combine(imageFolder, "loopdip_btn2.png"));
			saveOn = new Bitmap(Path.Combine(imageFolder, "save_btn2.png"));
			saveOff = new Bitmap(Path.Combine(imageFolder, "save_btn.png"));
			settingsOn = new Bitmap(Path.Combine(imageFolder, "settings_btn2.png"));
			settingsOff = new Bitmap(Path.Combine(imageFolder, "settings_btn.png"));
			playOn = new Bitmap(Path.Combine(imageFolder, "play_btn.png"));
			playOff = new Bitmap(Path.Combine(imageFolder, "play_btn2.png"));
			stopOn = new Bitmap(Path.Combine(imageFolder, "stop_btn.png"));
			stopOff = new Bitmap(Path.Combine(imageFolder, "stop_btn2.png"));


			// DisplayControls first puts any empty or over-range box back to its own slot number,
			// then SetControlStates redraws everything from the arrays, now with the real LED
			// images.
			DisplayControls(NumberOfSlots);
			SetControlStates();


			//Assign ToolTips for controls
			TT_Mangler.SetToolTip(TB_Slot1  , "Slot Sequence - Enter the order that this slot will be played");
			TT_Mangler.SetToolTip(TB_Slot2  , "Slot Sequence - Enter the order that this slot will be played");	
			TT_Mangler.SetToolTip(TB_Slot3  , "Slot Sequence - Enter the order that this slot will be played");
			TT_Mangler.SetToolTip(TB_Slot4  , "Slot Sequence - Enter the order that this slot will be played");
			TT_Mangler.SetToolTip(TB_Slot5  , "Slot Sequence - Enter the order that this slot will be played");
			TT_Mangler.SetToolTip(TB_Slot6  , "Slot Sequence - Enter the order that this slot will be played");
			TT_Mangler.SetToolTip(TB_Slot7  , "Slot Sequence - Enter the order that this slot will be played");	
			TT_Mangler.SetToolTip(TB_Slot8  , "Slot Sequence - Enter the order that this slot will be played");
			TT_Mangler.SetToolTip(TB_Slot9  , "Slot Sequence - Enter the order that this slot will be played");
			TT_Mangler.SetToolTip(TB_Slot10 , "Slot Sequence - Enter the order that this slot will be played");
			TT_Mangler.SetToolTip(TB_Slot11 , "Slot Sequence - Enter the order that this slot will be played");	
			TT_Mangler.SetToolTip(TB_Slot12 , "Slot Sequence - Enter the order that this slot will be played");
			TT_Mangler.SetToolTip(TB_Slot13 , "Slot Sequence - Enter the order that this slot will be played");
			TT_Mangler.SetToolTip(TB_Slot14 , "Slot Sequence - Enter the order that this slot will be played");
			TT_Mangler.SetToolTip(TB_Slot15 , "Slot Sequence - Enter the order that this slot will be played");
			TT_Mangler.SetToolTip(TB_Slot16 , "Slot Sequence - Enter the order that this slot will be played");

			TT_Mangler.SetToolTip(PB_Slot1 , "Click to toggle between normal and loopdip mode!");	
			TT_Mangler.SetToolTip(PB_Slot2 , "Click to toggle between normal and loopdip mode!");
			TT_Mangler.SetToolTip(PB_Slot3 , "Click to toggle between normal and loopdip mode!");	
			TT_Mangler.SetToolTip(PB_Slot4 , "Click to toggle between normal and loopdip mode!");
			TT_Mangler.SetToolTip(PB_Slot5 , "Click to toggle between normal and loopdip mode!");	
			TT_Mangler.SetToolTip(PB_Slot6 , "Click to toggle between normal and loopdip mode!");
			TT_Mangler.SetToolTip(PB_Slot7 , "Click to toggle between normal and loopdip mode!");	
			TT_Mangler.SetToolTip(PB_Slot8 , "Click to toggle between normal and loopdip mode!");
			TT_Mangler.SetToolTip(PB_Slot9 , "Click to toggle between normal and loopdip mode!");	
			TT_Mangler.SetToolTip(PB_Slot10 , "Click to toggle between normal and loopdip mode!");
			TT_Mangler.SetToolTip(PB_Slot11 , "Click to toggle between normal and loopdip mode!");	
			TT_Mangler.SetToolTip(PB_Slot12 , "Click to toggle between normal and loopdip mode!");
			TT_Mangler.SetToolTip(PB_Slot13 , "Click to toggle between normal and loopdip mode!");	
			TT_Mangler.SetToolTip(PB_Slot14 , "Click to toggle between normal and loopdip mode!");
			TT_Mangler.SetToolTip(PB_Slot15 , "Click to toggle between normal and loopdip mode!");	
			TT_Mangler.SetToolTip(PB_Slot16 , "Click to toggle between normal and loopdip mode!");

			TT_Mangler.SetToolTip(PB_Led1 , "Click LED to toggle Reverse Mode!");	
			TT_Mangler.SetToolTip(PB_Led2 , "Click LED to toggle Reverse Mode!");
			TT_Mangler.SetToolTip(PB_Led3 , "Click LED to toggle Reverse Mode!");	
			TT_Mangler.SetToolTip(PB_Led4 , "Click LED to toggle Reverse Mode!");
			TT_Mangler.SetToolTip(PB_Led5 , "Click LED to toggle Reverse Mode!");	
			TT_Mangler.SetToolTip(PB_Led6 , "Click LED to toggle Reverse Mode!");
			TT_Mangler.SetToolTip(PB_Led7 , "Click LED to toggle Reverse Mode!");	
			TT_Mangler.SetToolTip(PB_Led8 , "Click LED to toggle Reverse Mode!");
			TT_Mangler.SetToolTip(PB_Led9 , "Click LED to toggle Reverse Mode!");	
			TT_Mangler.SetToolTip(PB_Led10 , "Click LED to toggle Reverse Mode!");
			TT_Mangler.SetToolTip(PB_Led11 , "Click LED to toggle Reverse Mode!");	
			TT_Mangler.SetToolTip(PB_Led12 , "Click LED to toggle Reverse Mode!");
			TT_Mangler.SetToolTip(PB_Led13 , "Click LED to toggle Reverse Mode!");	
			TT_Mangler.SetToolTip(PB_Led14 , "Click LED to toggle Reverse Mode!");
			TT_Mangler.SetToolTip(PB_Led15 , "Click LED to toggle Reverse Mode!");	
			TT_Mangler.SetToolTip(PB_Led16 , "Click LED to toggle Reverse Mode!");

			TT_Mangler.SetToolTip(PB_Reset, "Sets all slots to standard sequence, ie 1,2,3,4...");
			TT_Mangler.SetToolTip(PB_Random, "Randomizes all slots, including sequences, reversals, and loopdips. \n\rReversals and loopdip probabilities can be set in settings page");
			TT_Mangler.SetToolTip(PB_LoopDip, "Removes all current loopdips and replaces with new randomly selected ones from the default loopdip folder");
			TT_Mangler.SetToolTip(PB_Configure, "Assign loops to loopdip slots");
			TT_Mangler.SetToolTip(TB_TemplateSaveName, "Enter the name of current template to save");
			TT_Mangler.SetToolTip(CM_Template, "Select and Load Mangler Template!");
			TT_Mangler.SetToolTip(PB_Save, "Save current mangler configuration.");

			// default.xtf sits directly in installPath and is the file updateManglerSettings
			// writes; when it is absent, the arrays passed to the constructor stay in use.
			string installpath = ((FRM_MelneNia)ParentForm).installPath;
			FileInfo fi = new FileInfo(installpath + @"\default.xtf");
			if(fi.Exists)
			{
				IFormatter formatter = new BinaryFormatter();
				// Deserializing goes through ManglerDataBinder, so only a ManglerData is accepted.
				formatter.Binder = new ManglerDataBinder();
				Stream stream = new FileStream(installpath + @"\default.xtf", FileMode.Open, FileAccess.Read, FileShare.Read);
				ManglerData data = (ManglerData)formatter.Deserialize(stream);
				stream.Close();
				// All settings come from the file, and the three arrays become the file's arrays
				// instead of the ones the parent passed in, which is why they are handed back to
				// the parent below.
				NumberOfSlots = data.NumberOfSlots;
				DefaultDipFolder = data.DefaultDipFolder;
				DefaultTemplateFolder = data.DefaultTemplateFolder;
				SlotIsDip = data.dipped;
				ReversalLeds = data.Leds;
				SlotSequence = data.Sequence;
				SlotCrossFade = data.SlotCrossFade;
				MaxLoopsDipped = data.MaxLoopsDipped;
				RandomLoopdipPercentage = data.RandomLoopdipPercentage;
				RandomReversalPercentage = data.RandomReversalPercentage;
				// SetControlStates writes every box from the loaded sequence, then DisplayControls
				// hides slots above NumberOfSlots and resets boxes that are empty or above it. The
				// loop is stopped before the parent receives the new values.
				SetControlStates();
				((FRM_MelneNia)ParentForm).StopLoop();
				DisplayControls(NumberOfSlots);
				((FRM_MelneNia)ParentForm).NumberOfSlots = NumberOfSlots;
				((FRM_MelneNia)ParentForm).MaxLoopsDipped = MaxLoopsDipped;
				((FRM_MelneNia)ParentForm).DefaultDipFolder = DefaultDipFolder;
				((FRM_MelneNia)ParentForm).DefaultTemplateFolder = DefaultTemplateFolder;
				((FRM_MelneNia)ParentForm).SlotCrossFade = SlotCrossFade;
				((FRM_MelneNia)ParentForm).ManglerReversal = ReversalLeds;
				((FRM_MelneNia)ParentForm).ManglerIsDip = SlotIsDip;
				((FRM_MelneNia)ParentForm).ManglerSequence = SlotSequence;
			}
			// The list is filled from the template folder in use, which default.xtf may have set.
			FillTemplateDD();
		}

		/// <summary>
		/// Same as PB_Reset_Click.
		/// </summary>
		private void BN_Clear_Click(object sender, System.EventArgs e)
		{
			Reset();	
		}

		/// <summary>
		/// Puts slots 1..NumberOfSlots back in order 1,2,3... with the loop stopped around the
		/// change; reversal and loopdip flags are untouched. Example with NumberOfSlots 8:
		/// SlotSequence[0..7] becomes 1..8, while entries 8..15 keep their values even though their
		/// hidden boxes show 9..16.
		/// </summary>
		public void Reset()
		{
			((FRM_MelneNia)ParentForm).StopLoop();
			TB_Slot1.Text = "1";
			TB_Slot2.Text = "2";
			TB_Slot3.Text = "3";
			TB_Slot4.Text = "4";
			TB_Slot5.Text = "5";
			TB_Slot6.Text = "6";
			TB_Slot7.Text = "7";
			TB_Slot8.Text = "8";
			TB_Slot9.Text = "9";
			TB_Slot10.Text = "10";
			TB_Slot11.Text = "11";
			TB_Slot12.Text = "12";
			TB_Slot13.Text = "13";
			TB_Slot14.Text = "14";
			TB_Slot15.Text = "15";
			TB_Slot16.Text = "16";
			for(int i = 0; i < NumberOfSlots; i++)
				SlotSequence[i] = i + 1;
			((FRM_MelneNia)ParentForm).StartLoop();
			return;
		}


		/// <summary>
		/// Randomizes order, reversal and loopdip for every slot box, hidden ones included, with
		/// the loop stopped around it; unlike PB_Random_Click it leaves the parent's WaveChunks in
		/// place.
		/// </summary>
		private void BN_Random_Click(object sender, System.EventArgs e)
		{
			((FRM_MelneNia)ParentForm).StopLoop();
			for(int i = 0; i < Controls.Count; i++)
			{
				// Exact type-name match, so only plain TextBoxes count; the Slot name test then
				// leaves out TB_TemplateSaveName and keeps the 16 TB_SlotN boxes.
				if(Controls[i].GetType().ToString() == "System.Windows.Forms.TextBox")
				{
					TextBox box = (TextBox)Controls[i];
					if(box.Name.IndexOf("Slot") != -1)
					{
						// Next(NumberOfSlots) gives 0..NumberOfSlots-1, so the value lies in
						// 1..NumberOfSlots. Draws are independent, so numbers can repeat; with 4
						// slots the order may come out 3,3,1,4.
						int randomNumber = Rand.Next(NumberOfSlots) + 1;
						int sequenceIndex = 0;
						// Slot number from the name: TB_Slot10 has 9 characters, so the last two,
						// 10, are read; TB_Slot7 has 8, so only the 7. It is then decremented to a
						// zero-based index.
						if(box.Name.Length > 8)
						
                        	sequenceIndex = Convert.ToInt32(box.Name.Substring(box.Name.Length - 2, 2));
						else
							sequenceIndex = Convert.ToInt32(box.Name.Substring(box.Name.Length - 1, 1));
						sequenceIndex--;
						
						// Example: at 25 percent, draws 0..24, 25 of the 100 possible, set the
						// reversal.
						if(Rand.Next(100) < RandomReversalPercentage)
							ReversalLeds[sequenceIndex] = true;
						else
						    ReversalLeds[sequenceIndex] = false;

						if(Rand.Next(100) < RandomLoopdipPercentage)
							SlotIsDip[sequenceIndex] = true;
						else
						    SlotIsDip[sequenceIndex] = false;

						SlotSequence[sequenceIndex] = randomNumber;
						// Called once per box, so each box's new values show at once.
						SetControlStates();
					}
				}
	
			}
			((FRM_MelneNia)ParentForm).StartLoop();

		}


		/// <summary>
		/// Stores new settings, updates which slots are visible, overwrites default.xtf with the
		/// full state, then trims the parent's chunk list to the slot count. Mangler_Closed calls
		/// it with the current values so the file matches the screen at close.
		/// </summary>
		public void updateManglerSettings(int _NumberOfSlots, int _MaxLoopsDipped, string _DefaultDipFolder, string _DefaultTemplateFolder, int _SlotCrossFade, int _RandomLoopdipPercentage, int _RandomReversalPercentage)
		{
			NumberOfSlots = _NumberOfSlots;
			MaxLoopsDipped = _MaxLoopsDipped;
			DefaultDipFolder = _DefaultDipFolder;
			DefaultTemplateFolder = _DefaultTemplateFolder;
			SlotCrossFade = _SlotCrossFade;
			RandomLoopdipPercentage = _RandomLoopdipPercentage;
			RandomReversalPercentage = _RandomReversalPercentage;
			DisplayControls(NumberOfSlots);

			// The data object holds the live arrays, not copies, so the file gets their contents
			// at this moment.
			ManglerData data = new ManglerData();

			data.NumberOfSlots = NumberOfSlots;
			data.DefaultDipFolder = DefaultDipFolder;
			data.DefaultTemplateFolder = DefaultTemplateFolder;
			data.dipped = SlotIsDip;
			data.Leds = ReversalLeds;
			data.Sequence = SlotSequence;
			data.SlotCrossFade = SlotCrossFade;
			data.MaxLoopsDipped = MaxLoopsDipped;
			data.RandomReversalPercentage = RandomReversalPercentage;
			data.RandomLoopdipPercentage = RandomLoopdipPercentage;
			
			IFormatter formatter = new BinaryFormatter();
			string installpath = ((FRM_MelneNia)ParentForm).installPath;
			// FileMode.Create replaces any existing default.xtf; this is the file Mangler_Load
			// reads the next time the window opens.
			Stream stream = new FileStream(installpath + @"\default.xtf", FileMode.Create, FileAccess.Write, FileShare.None);
			formatter.Serialize(stream, data);
			stream.Close();

			// i is the chunk count, fixed before the loop. At the first chunk whose slotNumber
			// exceeds NumberOfSlots, that chunk and every one after it are removed and the method
			// returns. Example: 16 chunks for slots 1..16 in order with NumberOfSlots 8 stops at k
			// = 8, so RemoveRange(8, 8) keeps slots 1..8.
			for(int i = ((FRM_MelneNia)ParentForm).manglerProcessor.WaveChunks.Count, k = 0; k < i; k++)
			{
				waveChunk temp = (waveChunk)((FRM_MelneNia)ParentForm).manglerProcessor.WaveChunks[k];
				if( temp.slotNumber > NumberOfSlots)
				{
					((FRM_MelneNia)ParentForm).manglerProcessor.WaveChunks.RemoveRange(k, i - k);
					return;
				}
			}

		}



		/// <summary>
		/// Same as PB_Settings_Click except that the template list is not refreshed afterwards.
		/// </summary>
		private void BN_Settings_Click(object sender, System.EventArgs e)
		{
			((FRM_MelneNia)ParentForm).StopLoop();
			ManglerSettings x = new ManglerSettings(NumberOfSlots, MaxLoopsDipped, DefaultDipFolder, DefaultTemplateFolder, SlotCrossFade, RandomLoopdipPercentage, RandomReversalPercentage, this);
			// Modal: execution waits here until the dialog closes, then this form's current values
			// are copied to the parent.
			x.ShowDialog();
			((FRM_MelneNia)ParentForm).NumberOfSlots = NumberOfSlots;
			((FRM_MelneNia)ParentForm).MaxLoopsDipped = MaxLoopsDipped;
			((FRM_MelneNia)ParentForm).DefaultDipFolder = DefaultDipFolder;
			((FRM_MelneNia)ParentForm).DefaultTemplateFolder = DefaultTemplateFolder;
			((FRM_MelneNia)ParentForm).SlotCrossFade = SlotCrossFade;
			((FRM_MelneNia)ParentForm).randomReversalPercentage = RandomReversalPercentage;
			((FRM_MelneNia)ParentForm).randomLoopdipPercentage = RandomLoopdipPercentage;
		}

		/// <summary>
		/// Each PB_LedN click forwards to LedClick, which reads the slot from the sender's name.
		/// </summary>
		private void PB_Led1_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		/// <summary>
		/// Flips the slot's reversal flag and shows ledReverse or ledOff to match.
		/// </summary>
		private void LedClick(object sender)
		{
			int ledNumber = 0;
            string objectName = ((PictureBox)sender).Name;
			// PB_Led12 has 8 characters, over 7, so the last two give 12; PB_Led7 has 7, so the
			// last one gives 7. The indexes are then 11 and 6.
			if(objectName.Length > 7)
				ledNumber = Convert.ToInt32(objectName.Substring(objectName.Length - 2, 2));
			else
				ledNumber = Convert.ToInt32(objectName.Substring(objectName.Length - 1, 1));
			ledNumber--;
			if(!ReversalLeds[ledNumber])
			{
				((PictureBox)sender).Image = ledReverse;
				ReversalLeds[ledNumber] = true;
			}
			else
			{
				((PictureBox)sender).Image = ledOff;
				ReversalLeds[ledNumber] = false;
			}
			return;
		}

		/// <summary>
		/// For a loopdip slot, shows the name of the chunk found for it; double-clicking a normal
		/// slot does nothing.
		/// </summary>
		private void SlotDoubleClick(object sender)
		{	
			int slotNumber = 0;
            string objectName = ((PictureBox)sender).Name;
			// Same name rule as the text boxes: PB_Slot10 is 9 characters, PB_Slot3 is 8.
			if(objectName.Length > 8)
				slotNumber = Convert.ToInt32(objectName.Substring(objectName.Length - 2, 2));
			else
				slotNumber = Convert.ToInt32(objectName.Substring(objectName.Length - 1, 1));
			slotNumber--;
			if(SlotIsDip[slotNumber])
			{
				// With an empty chunk list there is no name to look up, so the user is asked to
				// restart the loop first.
				if(((FRM_MelneNia)ParentForm).manglerProcessor.WaveChunks.Count == 0)
				{
					MessageBox.Show("Please Restart the loop so that the loop for this slot will be dipped and try again");
					return;
				}
				// The lookup uses the slot's play number from its box, made zero-based, not the
				// slot position, and findChunk's result is used as a position in WaveChunks.
				// Example: slot 2 showing 5 looks up 4.
				int index = Convert.ToInt32(((TextBox)SequenceList[slotNumber]).Text) - 1;
				int found = ((FRM_MelneNia)ParentForm).manglerProcessor.findChunk(index);
				string name = ((waveChunk)((FRM_MelneNia)ParentForm).manglerProcessor.WaveChunks[found]).name;
				MessageBox.Show("Slot " + (slotNumber + 1) + " dips from " + name);
			}

			return;

		}


		/// <summary>
		/// Toggles a slot between normal and loopdip, drawing slotDip.png or slotPlay.png from
		/// imageFolder and loading a new bitmap on each click.
		/// </summary>
		private void SlotClick(object sender)
		{		
			// Refuses only when AvailableLoops exists and is empty; a null array skips this check
			// and the toggle goes ahead.
			if( ((FRM_MelneNia)ParentForm).manglerProcessor.AvailableLoops != null && ((FRM_MelneNia)ParentForm).manglerProcessor.AvailableLoops.Length == 0)
			{
				MessageBox.Show("There are no available loops in the LoopDip Directory!");
				return;
			}

			int slotNumber = 0;
            string objectName = ((PictureBox)sender).Name;
			if(objectName.Length > 8)
				slotNumber = Convert.ToInt32(objectName.Substring(objectName.Length - 2, 2));
			else
				slotNumber = Convert.ToInt32(objectName.Substring(objectName.Length - 1, 1));
			
			slotNumber--;
			if(!SlotIsDip[slotNumber])
			{
				Bitmap dip = new Bitmap(Path.Combine(imageFolder, "slotDip.png"));
				((PictureBox)sender).Image = dip;
				// Both arrays are written; SlotIsDip and the parent's ManglerIsDip are one array
				// while the window is open.
				SlotIsDip[slotNumber] = true;
				((FRM_MelneNia)ParentForm).ManglerIsDip[slotNumber] = true;
			}
			else
			{
				Bitmap play = new Bitmap(Path.Combine(imageFolder, "slotPlay.png"));
				((PictureBox)sender).Image = play;
				SlotIsDip[slotNumber] = false;
				((FRM_MelneNia)ParentForm).ManglerIsDip[slotNumber] = false;
			}

			return;
		}


		/// <summary>
		/// slot is a zero-based index into LedList, 0..15; the lit image shows whatever the
		/// reversal flag is.
		/// </summary>
		public void TurnOnLed(int slot)
		{
			((PictureBox)LedList[slot]).Image = ledOn;
		}

		/// <summary>
		/// Restores the unlit look while keeping a reversed slot's reverse marker.
		/// </summary>
		public void TurnOffLed(int slot)
		{
			if(ReversalLeds[slot])
				((PictureBox)LedList[slot]).Image = ledReverse;
			else
				((PictureBox)LedList[slot]).Image = ledOff;
			return;
		}

		/// <summary>
		/// Redraws all 16 slots from the arrays: LEDs from ReversalLeds, slot pictures from
		/// SlotIsDip, boxes from SlotSequence. It runs over all 16, not just NumberOfSlots, so each
		/// array needs at least 16 entries; before Mangler_Load fills the lists it does nothing.
		/// </summary>
		public void SetControlStates()
		{
			for(int i = 0; i < LedList.Count; i++)
			{
				if(ReversalLeds[i])
					((PictureBox)LedList[i]).Image = ledReverse;

				else
					((PictureBox)LedList[i]).Image = ledOff;

			}

			for(int i = 0; i < SlotType.Count; i++)
			{
				// Each slot's own picture is released as a new one replaces it.
				if(((PictureBox)SlotType[i]).Image != null)
					((PictureBox)SlotType[i]).Image.Dispose();
				if(SlotIsDip[i])
				{
					Bitmap dip = new Bitmap(Path.Combine(imageFolder, "slotDip.png"));
					((PictureBox)SlotType[i]).Image = dip;
				}
				else
				{
					Bitmap play = new Bitmap(Path.Combine(imageFolder, "slotPlay.png"));
					((PictureBox)SlotType[i]).Image = play;
				}

			}

			// Setting Text does not raise Validating, so these values reach the boxes without the
			// range check.
			for(int i = 0; i < SequenceList.Count; i++)
			{
				((TextBox)SequenceList[i]).Text = SlotSequence[i].ToString();
			}

		}


		/// <summary>
		/// Shows slots up to num and hides the rest, places PB_ShiftRight for 4, 8 or 16 slots,
		/// then resets any active slot whose box is empty or above NumberOfSlots to its own
		/// position.
		/// </summary>
		public void DisplayControls(int num)
		{
			// Starts at 4, so slots 1 to 4 are never shown or hidden here. Example: num 8 shows
			// indices 4..7 (slots 5..8), and the next loop hides 8..15 (slots 9..16).
			for(int i = 4; i < num; i++)
			{
					((PictureBox)LedList[i]).Visible = true;
					((TextBox)SequenceList[i]).Visible = true;
					((PictureBox)SlotType[i]).Visible = true;

			}
			for(int i = num; i < 16; i++)
			{
				((PictureBox)LedList[i]).Visible = false;
				((TextBox)SequenceList[i]).Visible = false;
				((PictureBox)SlotType[i]).Visible = false;
			}

			// Any other count leaves PB_ShiftRight where it was.
			switch(num)
			{
				case 4:
					PB_ShiftRight.Location = new Point(152, 40);
					break;
				case 8:
					PB_ShiftRight.Location = new Point(248, 40);
					break;
				case 16:
					PB_ShiftRight.Location = new Point(440, 40);
					break;
				default:
					break;
			}

			// Uses NumberOfSlots rather than num; every call in this class passes NumberOfSlots,
			// so the two agree. The empty test comes first and || stops there, so Convert never
			// sees an empty box. Example: after 16 slots drop to 8, slot 3 holding 12 becomes 3 in
			// both its box and the array.
			for(int i = 0; i < NumberOfSlots; i++)		
			{
				if( ((TextBox)SequenceList[i]).Text == "" || Convert.ToInt32(((TextBox)SequenceList[i]).Text) > NumberOfSlots)
				{
					((TextBox)SequenceList[i]).Text = (i + 1).ToString();
					SlotSequence[i] = i + 1;
				}

			}
		}

		/// <summary>
		/// Shared Validating handler for the 16 boxes. It rejects non-integers and numbers outside
		/// 1..NumberOfSlots, clears the box and sets e.Cancel so focus stays in it; an accepted
		/// number is stored in SlotSequence at the slot's index.
		/// </summary>
		public void SlotValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Skipped once Mangler_Closed has set isClosing, so no prompt or cancel happens while
			// the window shuts down, and for boxes hidden above NumberOfSlots, which Mono
			// validates with the rest when the window closes.
			if(!isClosing && ((TextBox)sender).Visible)
			{
				if(!isNumeric(((TextBox)sender).Text, System.Globalization.NumberStyles.Integer))
				{
					// A cleared box fails this same test next time, so the user must type a number
					// before leaving it.
					e.Cancel = true;
					((TextBox)sender).Text = "";
					MessageBox.Show("Please enter a numeric value");
					return;
				}
				int num = Convert.ToInt32(((TextBox)sender).Text);
				// With NumberOfSlots 8, 0 and 9 are refused and 1..8 pass.
				if( num < 1 || num > NumberOfSlots)
				{
					MessageBox.Show("Please enter a valid slot number ( 1 - " + NumberOfSlots + " )");
					((TextBox)sender).Text = "";
					e.Cancel = true;
					return;
				}
				int index = 0;
				string objectName = ((TextBox)sender).Name;
				// The index comes from the box name, as in the randomize handlers.
				if(objectName.Length > 8)
					index = Convert.ToInt32(objectName.Substring(objectName.Length - 2, 2));
				else
					index = Convert.ToInt32(objectName.Substring(objectName.Length - 1, 1));
		
				index--;
				SlotSequence[index] = Convert.ToInt32(((TextBox)sender).Text);
			}
			return;

		}

		/// <summary>
		/// Hands out the live arrays, not copies, so a caller that writes to them changes this
		/// form's state.
		/// </summary>
		public void GetManglerData(out int[] sequence, out bool[] reversals, out bool[] isDipped, out int _NumberOfSlots, out int _MaxLoopsDipped, out string _DefaultDipFolder, out string _DefaultTemplateFolder, out int _SlotCrossFade, out int _RandomLoopdipPercentage, out int _RandomReversalPercentage)
		{
			sequence = SlotSequence;
			reversals = ReversalLeds;
			isDipped = SlotIsDip;
			_NumberOfSlots = NumberOfSlots;
			_MaxLoopsDipped = MaxLoopsDipped;
			_DefaultDipFolder = DefaultDipFolder;
			_DefaultTemplateFolder = DefaultTemplateFolder;
			_SlotCrossFade = SlotCrossFade;
			_RandomLoopdipPercentage = RandomLoopdipPercentage;
			_RandomReversalPercentage = RandomReversalPercentage;
			return;
		}

		/// <summary>
		/// Refills CM_Template with the .xtf files in DefaultTemplateFolder, shown without folder
		/// or extension. The folder must exist, or Directory.GetFiles throws.
		/// </summary>
		public void FillTemplateDD()
		{
			CM_Template.Items.Clear();
			string[] templates = Directory.GetFiles(DefaultTemplateFolder, "*.xtf");
			for(int i = 0; i < templates.Length; i++)
			{
				int ind = templates[i].LastIndexOf(Path.DirectorySeparatorChar);
				int length = templates[i].Length;
				// Takes everything after the last separator and drops the last 4 characters.
				// Example with \ as separator: Templates\Jam.xtf has length 17 and its separator
				// at 9, so Substring(10, 17 - 1 - 9 - 4 = 3) gives Jam.
				string template = templates[i].Substring(ind + 1, length - 1 - ind - 4);
				CM_Template.Items.Add(template);
			}
			return;
		}

		/// <summary>
		/// Like every LED handler, this one only forwards to LedClick.
		/// </summary>
		private void PB_Led2_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led3_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led4_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led5_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led6_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led7_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led8_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led9_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led10_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led11_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led12_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led13_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led14_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led15_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}

		private void PB_Led16_Click(object sender, System.EventArgs e)
		{
			LedClick(sender);
		}


		/// <summary>
		/// The slot click handlers for slots 1 to 16 all forward to SlotClick.
		/// </summary>
		private void PB_Slot1_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot2_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot3_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot4_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot5_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot6_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot7_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot9_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot10_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot11_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot12_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}


		private void PB_Slot14_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot15_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		private void PB_Slot16_Click(object sender, System.EventArgs e)
		{
			SlotClick(sender);
		}

		/// <summary>
		/// Calls clearWaveChunks on the parent's processor when at least one active slot is set to
		/// loopdip; only the first NumberOfSlots entries of the parent's ManglerIsDip are checked.
		/// </summary>
		private void BN_LoopDip_Click(object sender, System.EventArgs e)
		{
			bool LoopDip = false;
			for(int i = 0; i < ((FRM_MelneNia)ParentForm).NumberOfSlots; i++)
				if( ((FRM_MelneNia)ParentForm).ManglerIsDip[i])
					LoopDip = true;
			if(LoopDip)
			{
				((FRM_MelneNia)ParentForm).manglerProcessor.clearWaveChunks();
				MessageBox.Show("New Loops Dipped!");
			}
			else
				MessageBox.Show("You have not selected any slots for Loop Dipping.  Please select at least one slot!");

			return;
		}

		/// <summary>
		/// Stops the parent's loop without changing any slot state.
		/// </summary>
		private void BN_Stop_Click(object sender, System.EventArgs e)
		{
			((FRM_MelneNia)ParentForm).StopLoop();
		}

		/// <summary>
		/// The parent form is validated before its loop starts.
		/// </summary>
		private void BN_Play_Click(object sender, System.EventArgs e)
		{
			((FRM_MelneNia)ParentForm).Validate();
			((FRM_MelneNia)ParentForm).StartLoop();
			return;
		}

		/// <summary>
		/// Rotates the first NumberOfSlots entries of all three arrays one place left, the first
		/// slot wrapping to the last, then redraws and has the processor shift its chunks to match.
		/// Example with 4 slots: order 1,2,3,4 becomes 2,3,4,1.
		/// </summary>
		private void PB_ShiftLeft_Click(object sender, System.EventArgs e)
		{	
			// The first slot's values are saved before the loop overwrites them.
			bool tempLed = ReversalLeds[0];
			int tempSeq = SlotSequence[0];
			bool tempDip = SlotIsDip[0];
			//Shift data back one slot
			for(int i = 0; i < NumberOfSlots - 1; i++)
			{
					ReversalLeds[i] = ReversalLeds[i + 1];
					SlotSequence[i] = SlotSequence[i + 1];
					SlotIsDip[i] = SlotIsDip[i + 1];
			}
			//Insert first slot data at last slot
			ReversalLeds[NumberOfSlots - 1] = tempLed;
			SlotSequence[NumberOfSlots - 1] = tempSeq;
			SlotIsDip[NumberOfSlots - 1] = tempDip;
			SetControlStates();
			((FRM_MelneNia)ParentForm).manglerProcessor.shiftChunksLeft();
		}

		/// <summary>
		/// Mirror of the left shift: the last active slot wraps to the first. Example with 4 slots:
		/// 1,2,3,4 becomes 4,1,2,3. Entries above NumberOfSlots never move.
		/// </summary>
		private void PB_ShiftRight_Click(object sender, System.EventArgs e)
		{
			// The loop runs from the top down, so each entry is copied before it is overwritten.
			bool tempLed = ReversalLeds[NumberOfSlots - 1];
			int tempSeq = SlotSequence[NumberOfSlots - 1];
			bool tempDip = SlotIsDip[NumberOfSlots - 1];
			//Shift dat forward one slot
			for(int i = NumberOfSlots - 1; i > 0; i--)
			{
				ReversalLeds[i] = ReversalLeds[i - 1];
				SlotSequence[i] = SlotSequence[i - 1];
				SlotIsDip[i] = SlotIsDip[i - 1];

			}
			//InsertLast slot data at first slot
			ReversalLeds[0] = tempLed;
			SlotSequence[0] = tempSeq;
			SlotIsDip[0] = tempDip;
			SetControlStates();
			((FRM_MelneNia)ParentForm).manglerProcessor.shiftChunksRight();

		}

		/// <summary>
		/// Same as PB_Save_Click.
		/// </summary>
		private void BN_Save_Click(object sender, System.EventArgs e)
		{
		
			ManglerData data = new ManglerData();

			data.NumberOfSlots = NumberOfSlots;
			data.DefaultDipFolder = DefaultDipFolder;
			data.DefaultTemplateFolder = DefaultTemplateFolder;
			data.dipped = SlotIsDip;
			data.Leds = ReversalLeds;
			data.Sequence = SlotSequence;
			data.SlotCrossFade = SlotCrossFade;
			data.MaxLoopsDipped = MaxLoopsDipped;
			data.RandomReversalPercentage = RandomReversalPercentage;
			data.RandomLoopdipPercentage = RandomLoopdipPercentage;
			
			IFormatter formatter = new BinaryFormatter();
				
			if(System.IO.File.Exists(DefaultTemplateFolder + TB_TemplateSaveName.Text + ".xtf"))
			{
				if(MessageBox.Show("Overwrite " + TB_TemplateSaveName.Text + "?", "Discard", System.Windows.Forms.MessageBoxButtons.OKCancel) == DialogResult.OK)
				{

					Stream stream = new FileStream(DefaultTemplateFolder + TB_TemplateSaveName.Text + ".xtf", FileMode.Create, FileAccess.Write, FileShare.None);
					formatter.Serialize(stream, data);
					stream.Close();
					FillTemplateDD();
					MessageBox.Show("Template " + TB_TemplateSaveName.Text + " Saved!");
				}
			}
			else
			{
						Stream stream = new FileStream(DefaultTemplateFolder + TB_TemplateSaveName.Text + ".xtf", FileMode.Create, FileAccess.Write, FileShare.None);
						formatter.Serialize(stream, data);
						stream.Close();
						FillTemplateDD();
						MessageBox.Show("Template " + TB_TemplateSaveName.Text + " Saved!");

			}

			return;		
		}

		/// <summary>
		/// Once the user confirms, loads the chosen template over all settings and arrays, redraws,
		/// stops the loop and hands everything, the new arrays included, to the parent. Cancel
		/// loads nothing, though the list keeps showing the new choice.
		/// </summary>
		private void CM_Template_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(MessageBox.Show("Discard current mangler template?", "Discard", System.Windows.Forms.MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				IFormatter formatter = new BinaryFormatter();
				formatter.Binder = new ManglerDataBinder();
				// The path is folder plus item plus .xtf, putting back the extension
				// FillTemplateDD stripped; Templates\ plus Jam gives Templates\Jam.xtf.
				Stream stream = new FileStream(DefaultTemplateFolder + CM_Template.Items[CM_Template.SelectedIndex] + ".xtf", FileMode.Open, FileAccess.Read, FileShare.Read);
				ManglerData data = (ManglerData)formatter.Deserialize(stream);
				stream.Close();
				NumberOfSlots = data.NumberOfSlots;
				DefaultDipFolder = data.DefaultDipFolder;
				DefaultTemplateFolder = data.DefaultTemplateFolder;
				// New arrays from the file replace the shared ones; the parent receives them
				// below, so both again hold the same arrays.
				SlotIsDip = data.dipped;
				ReversalLeds = data.Leds;
				SlotSequence = data.Sequence;
				SlotCrossFade = data.SlotCrossFade;
				MaxLoopsDipped = data.MaxLoopsDipped;
				RandomLoopdipPercentage = data.RandomLoopdipPercentage;
				RandomReversalPercentage = data.RandomReversalPercentage;
				// SetControlStates reads 16 entries, so the file's arrays must hold at least 16.
				SetControlStates();
				((FRM_MelneNia)ParentForm).StopLoop();
				DisplayControls(NumberOfSlots);

				((FRM_MelneNia)ParentForm).NumberOfSlots = NumberOfSlots;
				((FRM_MelneNia)ParentForm).MaxLoopsDipped = MaxLoopsDipped;
				((FRM_MelneNia)ParentForm).DefaultDipFolder = DefaultDipFolder;
				((FRM_MelneNia)ParentForm).DefaultTemplateFolder = DefaultTemplateFolder;
				((FRM_MelneNia)ParentForm).SlotCrossFade = SlotCrossFade;
				((FRM_MelneNia)ParentForm).ManglerReversal = ReversalLeds;
				((FRM_MelneNia)ParentForm).ManglerIsDip = SlotIsDip;
				((FRM_MelneNia)ParentForm).ManglerSequence = SlotSequence;

				
				return;
			}
		}

		/// <summary>
		/// The double-click handlers for slots 1 to 16 all forward to SlotDoubleClick.
		/// </summary>
		private void PB_Slot1_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot2_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot3_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot4_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot5_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot6_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot7_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot8_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot9_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot10_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot11_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot12_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot13_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot14_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot15_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		private void PB_Slot16_DoubleClick(object sender, System.EventArgs e)
		{
			SlotDoubleClick(sender);
		}

		/// <summary>
		/// The Validating handlers for the 16 boxes all forward to SlotValidating.
		/// </summary>
		private void TB_Slot1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		/// <summary>
		/// True when val parses under NumberStyle and the current culture. With
		/// NumberStyles.Integer, leading or trailing spaces and a sign pass but a decimal point
		/// does not: " 7" and "+7" pass, "3.5" and "" fail.
		/// </summary>
		public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle)
		{
			Double result;
			return Double.TryParse(val, NumberStyle,
				System.Globalization.CultureInfo.CurrentCulture, out result);
		}


		private void TB_Slot2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		private void TB_Slot3_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		private void TB_Slot4_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		private void TB_Slot5_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		private void TB_Slot6_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		private void TB_Slot7_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		private void TB_Slot8_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		private void TB_Slot9_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		private void TB_Slot10_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		private void TB_Slot11_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		private void TB_Slot12_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);

		}

		private void TB_Slot16_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		private void TB_Slot15_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{

			SlotValidating(sender, e);

		}

		private void TB_Slot14_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);
		}

		private void TB_Slot13_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlotValidating(sender, e);

		}

		/// <summary>
		/// Opens the LoopDip dialog with the loop stopped when at least one active slot is set to
		/// loopdip, and otherwise tells the user to pick one. It matches PB_Configure_Click except
		/// that it checks the parent's ManglerIsDip.
		/// </summary>
		private void BN_ConfigureLoopDipping_Click(object sender, System.EventArgs e)
		{
			bool LoopDip = false;
			for(int i = 0; i < ((FRM_MelneNia)ParentForm).NumberOfSlots; i++)
				if( ((FRM_MelneNia)ParentForm).ManglerIsDip[i])
					LoopDip = true;
			if(LoopDip)
			{
				((FRM_MelneNia)ParentForm).StopLoop();
				MelneNia.LoopDip ld = new MelneNia.LoopDip((FRM_MelneNia)ParentForm);

				ld.ShowDialog();
			}
			else
				MessageBox.Show("No slots have been selected for loopdipping.  Please enable a loopdip on at least one slot.");
		}

		/// <summary>
		/// Reset button; see Reset.
		/// </summary>
		private void PB_Reset_Click(object sender, System.EventArgs e)
		{
			Reset();
		}

		/// <summary>
		/// Randomizes like BN_Random_Click, but first empties the parent's WaveChunks with the loop
		/// stopped, so no chunk from the old layout remains when the loop restarts.
		/// </summary>
		private void PB_Random_Click(object sender, System.EventArgs e)
		{
			((FRM_MelneNia)ParentForm).StopLoop();
			((FRM_MelneNia)ParentForm).manglerProcessor.WaveChunks.Clear();
			for(int i = 0; i < Controls.Count; i++)
			{
				if(Controls[i].GetType().ToString() == "System.Windows.Forms.TextBox")
				{
					TextBox box = (TextBox)Controls[i];
					if(box.Name.IndexOf("Slot") != -1)
					{
						// Range 1..NumberOfSlots with repeats possible, as in BN_Random_Click.
						int randomNumber = Rand.Next(NumberOfSlots) + 1;
						int sequenceIndex = 0;
						if(box.Name.Length > 8)
						
                        	sequenceIndex = Convert.ToInt32(box.Name.Substring(box.Name.Length - 2, 2));
						else
							sequenceIndex = Convert.ToInt32(box.Name.Substring(box.Name.Length - 1, 1));
						sequenceIndex--;
						
						if(Rand.Next(100) < RandomReversalPercentage)
							ReversalLeds[sequenceIndex] = true;
						else
						    ReversalLeds[sequenceIndex] = false;

						if(Rand.Next(100) < RandomLoopdipPercentage)
							SlotIsDip[sequenceIndex] = true;
						else
						    SlotIsDip[sequenceIndex] = false;

						SlotSequence[sequenceIndex] = randomNumber;
						// The form is redrawn after each box, as in BN_Random_Click.
						SetControlStates();
					}
				}
	
			}
			((FRM_MelneNia)ParentForm).StartLoop();
		}

		/// <summary>
		/// Same check and action as BN_LoopDip_Click; the loop is not stopped first.
		/// </summary>
		private void PB_LoopDip_Click(object sender, System.EventArgs e)
		{
			bool LoopDip = false;
			// Checks the parent's ManglerIsDip, the same array as SlotIsDip.
			for(int i = 0; i < ((FRM_MelneNia)ParentForm).NumberOfSlots; i++)
				if( ((FRM_MelneNia)ParentForm).ManglerIsDip[i])
					LoopDip = true;
			// True only if some slot among the parent's first NumberOfSlots entries is set to
			// loopdip.
			if(LoopDip)
			{
				((FRM_MelneNia)ParentForm).manglerProcessor.clearWaveChunks();
				MessageBox.Show("New Loops Dipped!");
			}
			else
				MessageBox.Show("You have not selected any slots for Loop Dipping.  Please select at least one slot!");

		}

		/// <summary>
		/// Checks SlotIsDip over the parent's NumberOfSlots entries. The LoopDip dialog is given
		/// the parent, not this form, and runs modally with the loop stopped.
		/// </summary>
		private void PB_Configure_Click(object sender, System.EventArgs e)
		{
		
			bool LoopDip = false;			
			for(int i = 0; i < ((FRM_MelneNia)ParentForm).NumberOfSlots; i++)
				if(SlotIsDip[i])
					LoopDip = true;
			if(LoopDip)
			{
				((FRM_MelneNia)ParentForm).StopLoop();
				MelneNia.LoopDip ld = new MelneNia.LoopDip((FRM_MelneNia)ParentForm);
				ld.ShowDialog();
			}
			else
				MessageBox.Show("No slots have been selected for loopdipping.  Please enable a loopdip on at least one slot.");
		}

		/// <summary>
		/// Opens ManglerSettings modally with the loop stopped, copies this form's values to the
		/// parent once it closes, and refreshes the template list because the template folder may
		/// have changed.
		/// </summary>
		private void PB_Settings_Click(object sender, System.EventArgs e)
		{
			((FRM_MelneNia)ParentForm).StopLoop();
			ManglerSettings x = new ManglerSettings(NumberOfSlots, MaxLoopsDipped,  DefaultDipFolder, DefaultTemplateFolder, SlotCrossFade, RandomLoopdipPercentage, RandomReversalPercentage, this);
			x.ShowDialog();
			((FRM_MelneNia)ParentForm).NumberOfSlots = NumberOfSlots;
			((FRM_MelneNia)ParentForm).MaxLoopsDipped = MaxLoopsDipped;
			((FRM_MelneNia)ParentForm).DefaultDipFolder = DefaultDipFolder;
			((FRM_MelneNia)ParentForm).DefaultTemplateFolder = DefaultTemplateFolder;
			((FRM_MelneNia)ParentForm).SlotCrossFade = SlotCrossFade;
			((FRM_MelneNia)ParentForm).randomReversalPercentage = RandomReversalPercentage;
			((FRM_MelneNia)ParentForm).randomLoopdipPercentage = RandomLoopdipPercentage;
			// Reads from DefaultTemplateFolder as it stands after the dialog.
			FillTemplateDD();
		}

		private void PB_Stop_Click(object sender, System.EventArgs e)
		{
			((FRM_MelneNia)ParentForm).StopLoop();
		}

		/// <summary>
		/// Play button: validates the parent form, then starts its loop.
		/// </summary>
		private void PB_Play_Click(object sender, System.EventArgs e)
		{
			((FRM_MelneNia)ParentForm).Validate();
			((FRM_MelneNia)ParentForm).StartLoop();
		}

		/// <summary>
		/// Writes the current state to DefaultTemplateFolder plus name plus .xtf, asking first when
		/// the file exists; Cancel writes nothing. The data holds the live arrays, and writing
		/// needs no binder. The list is refreshed so that a new name appears.
		/// </summary>
		private void PB_Save_Click(object sender, System.EventArgs e)
		{
			ManglerData data = new ManglerData();

			data.NumberOfSlots = NumberOfSlots;
			data.DefaultDipFolder = DefaultDipFolder;
			data.DefaultTemplateFolder = DefaultTemplateFolder;
			data.dipped = SlotIsDip;
			data.Leds = ReversalLeds;
			data.Sequence = SlotSequence;
			data.SlotCrossFade = SlotCrossFade;
			data.MaxLoopsDipped = MaxLoopsDipped;
			data.RandomReversalPercentage = RandomReversalPercentage;
			data.RandomLoopdipPercentage = RandomLoopdipPercentage;
			
			IFormatter formatter = new BinaryFormatter();
				
			// Example: folder Templates\ and name Template1 give Templates\Template1.xtf.
			if(System.IO.File.Exists(DefaultTemplateFolder + TB_TemplateSaveName.Text + ".xtf"))
			{
				// Only OK overwrites; any other answer leaves the existing file as it was.
				if(MessageBox.Show("Overwrite " + TB_TemplateSaveName.Text + "?", "Discard", System.Windows.Forms.MessageBoxButtons.OKCancel) == DialogResult.OK)
				{

					Stream stream = new FileStream(DefaultTemplateFolder + TB_TemplateSaveName.Text + ".xtf", FileMode.Create, FileAccess.Write, FileShare.None);
					formatter.Serialize(stream, data);
					stream.Close();
					FillTemplateDD();
					MessageBox.Show("Template " + TB_TemplateSaveName.Text + " Saved!");
				}
			}
			else
			{
				Stream stream = new FileStream(DefaultTemplateFolder + TB_TemplateSaveName.Text + ".xtf", FileMode.Create, FileAccess.Write, FileShare.None);
				formatter.Serialize(stream, data);
				stream.Close();
				FillTemplateDD();
				MessageBox.Show("Template " + TB_TemplateSaveName.Text + " Saved!");

			}

			return;		
		}

		//Code to toggle buttons on mouse enter/leave
		private void PB_Reset_MouseEnter(object sender, System.EventArgs e)
		{
			// Hovering swaps between the on and off bitmaps loaded in Mangler_Load.
			PB_Reset.Image = resetOn;
		}

		private void PB_Reset_MouseLeave(object sender, System.EventArgs e)
		{
			PB_Reset.Image = resetOff;
		}

		private void PB_Random_MouseEnter(object sender, System.EventArgs e)
		{
			PB_Random.Image = randomOn;
		}

		private void PB_Random_MouseLeave(object sender, System.EventArgs e)
		{
			PB_Random.Image = randomOff;
		}
		private void PB_LoopDip_MouseEnter(object sender, System.EventArgs e)
		{
			PB_LoopDip.Image = loopDipOn;
		}

		private void PB_LoopDip_MouseLeave(object sender, System.EventArgs e)
		{
			PB_LoopDip.Image = loopDipOff;
		}
		private void PB_Configure_MouseEnter(object sender, System.EventArgs e)
		{
			PB_Configure.Image = configureOn;
		}

		private void PB_Configure_MouseLeave(object sender, System.EventArgs e)
		{
			PB_Configure.Image = configureOff;
		}
		private void PB_Save_MouseEnter(object sender, System.EventArgs e)
		{
			PB_Save.Image = saveOn;
		}

		private void PB_Save_MouseLeave(object sender, System.EventArgs e)
		{
			PB_Save.Image = saveOff;
		}
		private void PB_Settings_MouseEnter(object sender, System.EventArgs e)
		{
			PB_Settings.Image = settingsOn;
		}

		private void PB_Settings_MouseLeave(object sender, System.EventArgs e)
		{
			PB_Settings.Image = settingsOff;
		}
		/// <summary>
		/// Play and Stop show their pressed image while the mouse button is down and restore it on
		/// release.
		/// </summary>
		private void PB_Play_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PB_Play.Image = playOff;
		}

		private void PB_Play_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PB_Play.Image = playOn;
		}
		private void PB_Stop_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PB_Stop.Image = stopOff;
		}

		private void PB_Stop_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PB_Stop.Image = stopOn;
		}

		/// <summary>
		/// Set only by Mangler_Closed; once it is true, SlotValidating skips all checks.
		/// </summary>
		private bool isClosing = false;
		/// <summary>
		/// Runs after the window has closed: it raises isClosing, writes the current state to
		/// default.xtf through updateManglerSettings, then tells the parent to disable the mangler
		/// and stop its loop.
		/// </summary>
		private void Mangler_Closed(object sender, System.EventArgs e)
		{
			isClosing = true;
			// Passing the current values only rewrites default.xtf and re-trims the chunk list, so
			// the next Mangler_Load starts from what was on screen at close.
			updateManglerSettings(NumberOfSlots, MaxLoopsDipped, DefaultDipFolder, DefaultTemplateFolder, SlotCrossFade, RandomLoopdipPercentage, RandomReversalPercentage);
			((FRM_MelneNia)ParentForm).DisableMangler();
			((FRM_MelneNia)ParentForm).StopLoop();
		}


	}
}
