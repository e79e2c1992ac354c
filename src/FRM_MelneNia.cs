/*
 * Runs the main window of a loop-finding tool for interleaved 16-bit stereo audio at 44100 frames
 * per second. A chosen MP3 is converted on a pool thread to a .wav of the same name, the .wav is
 * scanned, and a loop is read into SoundBank and played. The loop starts at frame and lasts
 * LoopSampleLength frames. Most button handlers follow one order: repaint the overview strip for
 * the old span, move frame or resize the loop, Seek ScanStream to frame*4, ReloadSoundbank, then
 * StartLoop and DrawBitmaps. StartLoop arms TIMER_Slots so each tick marks one of NumberOfSlots
 * slices of the loop, in Mangler order when that window exists. The form keeps the shared buffers,
 * positions and settings as fields and passes itself to the drawer, player, saver, scanner and
 * peak-file helpers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Arbingersys.Audio.Aumplib;


namespace MelneNia
{
	/// <summary>
	/// Nearly all working state is kept as public fields. LoopDrawer, LoopPlayer, LoopSaver,
	/// LoopScanner and PeakFiles each receive this form in their constructors, so its public fields
	/// are what those helpers can reach. Renaming or retyping one can affect them as well as this
	/// file.
	/// </summary>
	public class FRM_MelneNia : Form
	{
		public const int WINDOW_SIZE=800000; // analyze window size == 9.070295 seconds in length

		private System.Windows.Forms.Button BN_Browse;
		private System.Windows.Forms.OpenFileDialog OFD_BrowseWaveFile;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Interleaved left/right values of the current loop, scaled to -1..1. ReloadSoundbank
		/// fills the first LoopSampleLength*2 entries, and updateProcessChain hands this array to
		/// the mangler stage as its input.
		/// </summary>
		public float[] SoundBank;
		public short[] SoundBankProcessed;
		/// <summary>
		/// Left channel only: the wave readers in this form store each even index of SoundBank at
		/// half that index.
		/// </summary>
		public float[] SoundBankMono;
		/// <summary>
		/// One entry per 20 interleaved values, that is 10 stereo frames. Entry 0 is the first
		/// sample; each later entry is the value the peak tracker kept for the 10 left samples
		/// before it.
		/// </summary>
		public float[] SimplifiedSoundBank;
		/// <summary>
		/// Number of filled SimplifiedSoundBank entries, sampleCount/20 truncated; 1000 values give
		/// 50.
		/// </summary>
		public long simpleLength;
		public new static object progressObject=null;
		private System.Windows.Forms.TextBox TB_Threshold;

		private System.Windows.Forms.Button BN_CalculatePeaks;
		private System.Windows.Forms.Label LB_FileStatus;
		public int sampleCount;
		public System.Windows.Forms.PictureBox PB_WavePainter;
		public static bool ProgressDone=false;
		public string currentFile;
		private System.Windows.Forms.Button BN_ScanAllFiles;
		private int score;
		public string inputFile;
		private System.Windows.Forms.OpenFileDialog OFD_OpenMP3;
		public string outputFile;
		/// <summary>
		/// Song size in sample frames as the position checks use it. Forward moves compare against
		/// convertBufferSize+totalSampleCount, and the overview strip maps mouse x onto
		/// 0..totalSampleCount.
		/// </summary>
		public long totalSampleCount;
		public ushort[] highestInChunk;
		private System.Windows.Forms.OpenFileDialog OFD_ChooseWav;
		public int[] firstPeak;
		public int[] breaks;
		public IntPtr ptrData;
		/// <summary>
		/// Start of the loop in stereo sample frames. Each frame is two 16-bit values, or 4 bytes,
		/// so every Seek goes to frame*4 from the start of the file; frame 44100 seeks to byte
		/// 176400.
		/// </summary>
		public long frame;
		/// <summary>
		/// Frame counts that the pinch, stretch, pull and push buttons use to shorten, lengthen or
		/// shift the loop. FRM_MelneNia_Load fills them from settings.bin, or with 300 for the soft
		/// buttons and 3000 for the hard ones.
		/// </summary>
		public int PinchSoftAmount;
		public int PinchHardAmount;



		public int StretchSoftAmount;
		public int StretchHardAmount;

		public int PullSoftAmount;
		public int PullHardAmount;

		public int PushSoftAmount;
		public int PushHardAmount;
		public bool isWaveLoaded;

		/// <summary>
		/// Loop length in sample frames at 44100 per second. Divided by LoopLength it gives frames
		/// per beat, which every beat and frame jump uses: 352800 frames over 8 beats is 44100
		/// frames, one second, per beat.
		/// </summary>
		public int LoopSampleLength;
		/// <summary>
		/// Beats in the loop, taken from TB_LoopLength. It is a divisor in every jump step and in
		/// CalculateCurrentBPM, and TB_LoopLength_Validating keeps it at 1 or more.
		/// </summary>
		public int LoopLength;
		public static int soundFileSize=0;
		/// <summary>
		/// Lowest frame the backward moves allow. It is also added to totalSampleCount to form the
		/// forward moves' upper limit.
		/// </summary>
		public int convertBufferSize;
		public short[] header;
		/// <summary>
		/// Stream on the loaded .wav. ReloadSoundbank reads through Scanner and then rewinds this
		/// stream, so it relies on Scanner reading from it; opening another song closes it.
		/// </summary>
		public FileStream ScanStream;
		public BinaryReader Scanner;
		/// <summary>
		/// Tempo the current loop length implies, set by CalculateCurrentBPM. The pinch buttons
		/// refuse to shorten the loop once it reaches 500.
		/// </summary>
		public float currentBPM;
		public FolderBrowserDialog FBD_SaveFolder;
		public int firstPeakCounter;
		private new static int progressValue;
		private bool tempoHasChanged;
		private int unprocessedLength;
		private int processedLength;
		private Bitmap bmMain;
		private Bitmap bmStart;
		private Bitmap bmEnd;
		private Bitmap bmMainStart;
		private Bitmap bmMainEnd;
		public Bitmap bitmapMain;
		public Bitmap bitmapStartLoop;
		public Bitmap bitmapEndLoop;
		public Bitmap bitmapMainStart;
		public Bitmap bitmapMainEnd;
		public Bitmap wholeSong;
		public string referenceLoopPath;
		public int referenceLoopLevel;
		public FileStream referenceLoopFileStream;
		public BinaryReader ReferenceDrawer;
		private long referenceLoopLength;
		public Random Rand=new Random();
		/// <summary>
		/// Raw 16-bit values of the whole reference loop file, header included, because
		/// loadReferenceLoop reads from byte 0.
		/// </summary>
		public short[] ReferenceSoundBank;
		private bool alreadyConverted=false;
		public TempoProcessor tempoProcessor;
		public MangleProcessor manglerProcessor;
		public ReferenceLoopProcessor referenceLoopProcessor;
		private OpenFileDialog OFD_OpenReferenceLoop;
		private System.Windows.Forms.Panel panel1;
		private string dipLoopDirectory; // directory to save dip-loops to
		
		private Mangler FRM_Mangler;
		public static ProgressBarModal FRM_ProgressBarModal;

		/// <summary>
		/// Per-slot settings copied out of the Mangler window; StartLoop, BN_PlayNearEnd_Click and
		/// DisableMangler refresh them, and ClickMangler hands them to each new window. The
		/// constructor sizes them for 16 slots.
		/// </summary>
		public bool[] ManglerReversal;
		public bool[] ManglerIsDip;
		public int[]  ManglerSequence;
		public int    NumberOfSlots;
		public int    MaxLoopsDipped;

		public string DefaultDipFolder;
		public string DefaultTemplateFolder;


		public int    SlotCrossFade;
		/// <summary>
		/// Passed as the step argument to PeakManager.CreatePeakFile when PB_NewScan_Click builds a
		/// peak file that is missing.
		/// </summary>
		public int PEAK_STEP=54;
		private System.Windows.Forms.Timer TIMER_Slots;
		/// <summary>
		/// When true, PB_NewScan_Click builds a peak file for a newly opened song that has none. It
		/// defaults to true when no settings file exists.
		/// </summary>
		public bool USE_PEAKFILE;


		/// <summary>
		/// Slice of the loop that the next TIMER_Slots tick marks, in 0..NumberOfSlots-1.
		/// LedsAndBackgrounds wraps it from the last slice back to 0.
		/// </summary>
		public int TimerSlot;
		private Bitmap checkButtonOn;
		private Bitmap checkButtonOff;

		/// <summary>
		/// Each flag is toggled by its picture-box checkbox. The checkbox also switches the
		/// matching processor's enabled flag or, for pitch, marks the tempo stage as needing
		/// processing.
		/// </summary>
		public bool ReferenceChecked;
		public bool ConvertChecked;
		public bool PreservePitchChecked;
		private bool EnableManglerChecked;


		public PeakFiles PeakManager;
		public LoopDrawer Drawer;
		public LoopPlayer Player;
		public LoopSaver Saver;
		private System.Windows.Forms.ToolTip TT_LoopX;
		public LoopScanner WaveScanner;
		/// <summary>
		/// Target tempo for conversion, in 20..500 once TB_ConvertBPM_Validating accepts it. While
		/// ConvertChecked is set, StartLoop scales the tick length by currentBPM/convertBPM.
		/// </summary>
		public float convertBPM;

		/// <summary>
		/// Read and cleared after each scan dialog. When it is set, the load handlers stop before
		/// enabling controls or starting playback.
		/// </summary>
		public bool scanError=false;



		public string installPath;
		public string logFile;
		public headerInfo referenceHeader;

		// reference loop parameters

		public float referenceBpm;
		public int referenceBeats;
		// utility class
		public Util u;

		public int randomLoopdipPercentage;
		public int randomReversalPercentage;
		public int timerTrackingCounter=0;
		/// <summary>
		/// Ten tick lengths in milliseconds that LedsAndBackgrounds uses in turn, one per tick.
		/// StartLoop rebuilds them from the computed interval, rounded to tens.
		/// </summary>
		public int[] timerAdjustments=new int[10];

		public string BaseFileName;
		private DateTime STARTTIME;
		private DateTime ENDTIME;
		/// <summary>
		/// True between a press and a release on PB_WholeSong, so mouse moves drag the loop
		/// position only while the button is held.
		/// </summary>
		private bool fakeDrag;
		public bool Append;
		public bool testMode;
		private DateTime startMark;
		private DateTime endMark;

		private System.Windows.Forms.Label LB_SavingAs;
		private System.Windows.Forms.PictureBox PB_SaveDir;
		private System.Windows.Forms.PictureBox PB_SaveLoop;
		private System.Windows.Forms.PictureBox PB_Stop;
		private System.Windows.Forms.PictureBox PB_Play;
		private System.Windows.Forms.PictureBox PB_StretchHard;
		private System.Windows.Forms.PictureBox PB_PinchHard;
		private System.Windows.Forms.PictureBox PB_StretchSoft;
		private System.Windows.Forms.PictureBox PB_PinchSoft;
		private System.Windows.Forms.PictureBox PB_ScanForBreaks;
		private System.Windows.Forms.PictureBox PB_Convert;
		private System.Windows.Forms.PictureBox PB_PreservePitch;
		private System.Windows.Forms.PictureBox PB_Select;
		private System.Windows.Forms.PictureBox PB_Mangler;
		private System.Windows.Forms.PictureBox PB_ReferenceLoop;
		private System.Windows.Forms.PictureBox PB_Help;
		private System.Windows.Forms.PictureBox PB_Settings;
		private System.Windows.Forms.PictureBox PB_ScanForward;
		private System.Windows.Forms.PictureBox PB_NewScan;
		private System.Windows.Forms.Label LB_LoopX;
		private System.Windows.Forms.Label LB_TestBpm;
		private System.Windows.Forms.Button BN_TestBpm;
		private System.Windows.Forms.PictureBox PB_WholeSong;
		private System.Windows.Forms.PictureBox PB_CurrentLoopEquals;
		private System.Windows.Forms.PictureBox PB_BPMEquals;
		private System.Windows.Forms.Label LB_Reference;
		private System.Windows.Forms.Label LB_PreservePitch;
		private System.Windows.Forms.Label LB_ConvertTo;
		private System.Windows.Forms.Label LB_EnableMangler;
		private System.Windows.Forms.Button BN_PlayNearEnd;
		public PictureBox PB_EndMain;
		public PictureBox PB_StartMain;
		private Button BN_BackTenFrames;
		private Button BN_JumpTenFrames;
		public PictureBox PB_End;
		public PictureBox PB_Start;

		private Button BN_JumpBackTwo;
		private Button BN_JumpBackOne;
		private Button BN_JumpTwoBeats;
		private Button BN_JumpOneBeat;
		private Label LB_SaveName;
		public TextBox TB_ConvertBPM;
		private Label LB_DetectedBPM;
		private Button BN_JumpBackwards;
		private Button BN_FrameJump;
		private Button BN_PushHard;
		private Button BN_PushSoft;
		private Button BN_PullSoft;
		private Button BN_PullHard;
		private Label LB_Length;
		public Label LB_ScanningFile;
		public TextBox TB_LoopLength;
		private Button BN_About;
		private Bitmap newScanOn;
		private Bitmap newScanOff;
		private Bitmap scanForwardOn;
		private Bitmap scanForwardOff;
		private Bitmap selectOn;
		private Bitmap selectOff;
		private Bitmap scanForBreaksOn;
		private Bitmap scanForBreaksOff;
		private Bitmap pinchSoftOn;
		private Bitmap pinchSoftOff;
		private Bitmap stretchSoftOn;
		private Bitmap stretchSoftOff;
		private Bitmap pinchHardOn;
		private Bitmap pinchHardOff;
		private Bitmap stretchHardOn;
		private Bitmap stretchHardOff;
		private Bitmap saveLoopOn;
		private Bitmap saveLoopOff;
		private Bitmap saveDirOn;
		private Bitmap saveDirOff;
		private Bitmap settingsOn;
		private Bitmap settingsOff;
		private Bitmap helpOn;
		private Bitmap helpOff;
		private Bitmap minus10Up;
		private Bitmap minus10Down;
		private Bitmap minusFrameUp;
		private Bitmap minusFrameDown;
		private Bitmap minus2Up;
		private Bitmap minus2Down;
		private Bitmap minus1Up;
		private Bitmap minus1Down;
		private Bitmap minusHardUp;
		private Bitmap minusHardDown;
		private Bitmap minusSoftUp;
		private Bitmap minusSoftDown;
		private Bitmap plusSoftUp;
		private Bitmap plusSoftDown;
		private Bitmap plusHardUp;
		private Bitmap plusHardDown;
		private Bitmap plus1Up;
		private Bitmap plus1Down;
		private Bitmap plus2Up;
		private Bitmap plus2Down;
		private Bitmap plusFrameUp;
		private Bitmap plusFrameDown;
		private Bitmap plus10Up;
		private Bitmap plus10Down;
		private Bitmap playUp;
		private Bitmap playDown;
		private Bitmap stopUp;
		private Bitmap stopDown;
		public bool init_=false;
		private string[] convertFormat;
		private Aumpel audioConverter;
		private Aumpel.soundFormat inputFileFormat;
		private Aumpel.soundFormat outputFileFormat;

		/// <summary>
		/// Limits what LoadSettings' BinaryFormatter may create. A type name resolves only when its
		/// assembly's full name equals this program's; any other assembly name throws
		/// SerializationException before an object of that type is made.
		/// </summary>
		private sealed class SettingsBinder : SerializationBinder
		{
			/// <summary>
			/// GetType with throwOnError true turns an unknown type name inside this assembly into
			/// a TypeLoadException instead of a null.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				System.Reflection.Assembly ownAssembly=typeof(FRM_MelneNia).Assembly;
				if(assemblyName==ownAssembly.FullName)
					return ownAssembly.GetType(typeName, true);
				throw new SerializationException("Unexpected type in settings file: "+typeName);
			}
		}

		/// <summary>
		/// SoundBank takes 64 MiB of floats, SoundBankMono 32 MiB, SimplifiedSoundBank about 3.2
		/// MiB and ReferenceSoundBank 32 MiB of shorts, all allocated before the window is shown.
		/// </summary>
		public FRM_MelneNia()
		{
			InitializeComponent();
			// The readers cap at 16777216 values.
			this.SoundBank=new float[16777216];
			this.SoundBankMono=new float[16777216/2];
			this.SimplifiedSoundBank=new float[16777216/20+1];
			this.ReferenceSoundBank=new short[16777216];
			// The Mangler window's own defaults: slots 1..16 in order, none reversed or dipped.
			this.ManglerSequence=new int[16];
			for(int i=0;i<16;i++)
				this.ManglerSequence[i]=i+1;
			this.ManglerReversal=new bool[16];
			this.ManglerIsDip=new bool[16];
			this.NumberOfSlots=16;
			this.MaxLoopsDipped=4;
			this.SlotCrossFade=50;
			// Not shown until PB_Mangler opens a window of its own.
			this.FRM_Mangler=new Mangler();
			// This must follow InitializeComponent because TB_ConvertBPM is created there; its
			// designer text "135" gives 135. System.Convert is written out because this class's
			// own Convert(string) method hides the name.
			this.convertBPM=(float)System.Convert.ToDouble(this.TB_ConvertBPM.Text);
		}


        /// <summary>
        /// components holds TIMER_Slots and TT_LoopX, which InitializeComponent created with it, so
        /// disposing it releases both.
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
            this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MelneNia.FRM_MelneNia));
			this.BN_Browse = new System.Windows.Forms.Button();
			this.OFD_BrowseWaveFile = new System.Windows.Forms.OpenFileDialog();
			this.LB_FileStatus = new System.Windows.Forms.Label();
			this.TB_Threshold = new System.Windows.Forms.TextBox();
			this.BN_CalculatePeaks = new System.Windows.Forms.Button();
			this.BN_ScanAllFiles = new System.Windows.Forms.Button();
			this.OFD_OpenMP3 = new System.Windows.Forms.OpenFileDialog();
			this.OFD_ChooseWav = new System.Windows.Forms.OpenFileDialog();
			this.FBD_SaveFolder = new System.Windows.Forms.FolderBrowserDialog();
			this.OFD_OpenReferenceLoop = new System.Windows.Forms.OpenFileDialog();
			this.TIMER_Slots = new System.Windows.Forms.Timer(this.components);
			this.TT_LoopX = new System.Windows.Forms.ToolTip(this.components);
			this.LB_SavingAs = new System.Windows.Forms.Label();
			this.PB_SaveDir = new System.Windows.Forms.PictureBox();
			this.PB_SaveLoop = new System.Windows.Forms.PictureBox();
			this.PB_Stop = new System.Windows.Forms.PictureBox();
			this.PB_Play = new System.Windows.Forms.PictureBox();
			this.PB_StretchHard = new System.Windows.Forms.PictureBox();
			this.PB_PinchHard = new System.Windows.Forms.PictureBox();
			this.PB_StretchSoft = new System.Windows.Forms.PictureBox();
			this.PB_PinchSoft = new System.Windows.Forms.PictureBox();
			this.PB_ScanForBreaks = new System.Windows.Forms.PictureBox();
			this.PB_Convert = new System.Windows.Forms.PictureBox();
			this.PB_PreservePitch = new System.Windows.Forms.PictureBox();
			this.PB_Select = new System.Windows.Forms.PictureBox();
			this.PB_Mangler = new System.Windows.Forms.PictureBox();
			this.PB_ReferenceLoop = new System.Windows.Forms.PictureBox();
			this.PB_Help = new System.Windows.Forms.PictureBox();
			this.PB_Settings = new System.Windows.Forms.PictureBox();
			this.PB_ScanForward = new System.Windows.Forms.PictureBox();
			this.PB_NewScan = new System.Windows.Forms.PictureBox();
			this.LB_LoopX = new System.Windows.Forms.Label();
			this.LB_TestBpm = new System.Windows.Forms.Label();
			this.BN_TestBpm = new System.Windows.Forms.Button();
			this.PB_WholeSong = new System.Windows.Forms.PictureBox();
			this.PB_CurrentLoopEquals = new System.Windows.Forms.PictureBox();
			this.PB_BPMEquals = new System.Windows.Forms.PictureBox();
			this.LB_Reference = new System.Windows.Forms.Label();
			this.LB_PreservePitch = new System.Windows.Forms.Label();
			this.LB_ConvertTo = new System.Windows.Forms.Label();
			this.LB_EnableMangler = new System.Windows.Forms.Label();
			this.BN_PlayNearEnd = new System.Windows.Forms.Button();
			this.PB_EndMain = new System.Windows.Forms.PictureBox();
			this.PB_StartMain = new System.Windows.Forms.PictureBox();
			this.BN_BackTenFrames = new System.Windows.Forms.Button();
			this.BN_JumpTenFrames = new System.Windows.Forms.Button();
			this.PB_End = new System.Windows.Forms.PictureBox();
			this.PB_Start = new System.Windows.Forms.PictureBox();
			this.PB_WavePainter = new System.Windows.Forms.PictureBox();
			this.BN_JumpBackTwo = new System.Windows.Forms.Button();
			this.BN_JumpBackOne = new System.Windows.Forms.Button();
			this.BN_JumpTwoBeats = new System.Windows.Forms.Button();
			this.BN_JumpOneBeat = new System.Windows.Forms.Button();
			this.LB_SaveName = new System.Windows.Forms.Label();
			this.TB_ConvertBPM = new System.Windows.Forms.TextBox();
			this.LB_DetectedBPM = new System.Windows.Forms.Label();
			this.BN_JumpBackwards = new System.Windows.Forms.Button();
			this.BN_FrameJump = new System.Windows.Forms.Button();
			this.BN_PushHard = new System.Windows.Forms.Button();
			this.BN_PushSoft = new System.Windows.Forms.Button();
			this.BN_PullSoft = new System.Windows.Forms.Button();
			this.BN_PullHard = new System.Windows.Forms.Button();
			this.LB_Length = new System.Windows.Forms.Label();
			this.LB_ScanningFile = new System.Windows.Forms.Label();
			this.TB_LoopLength = new System.Windows.Forms.TextBox();
			this.BN_About = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// BN_Browse
			// 
			this.BN_Browse.Location = new System.Drawing.Point(424, 0);
			this.BN_Browse.Name = "BN_Browse";
			this.BN_Browse.Size = new System.Drawing.Size(48, 23);
			this.BN_Browse.TabIndex = 0;
			this.BN_Browse.Text = "...";
			this.BN_Browse.Visible = false;
			this.BN_Browse.Click += new System.EventHandler(this.BN_Browse_Click);
			// 
			// OFD_BrowseWaveFile
			// 
			this.OFD_BrowseWaveFile.DefaultExt = "wav";
			this.OFD_BrowseWaveFile.InitialDirectory = "c:\\";
			this.OFD_BrowseWaveFile.FileOk += new System.ComponentModel.CancelEventHandler(this.OFD_BrowseWaveFile_FileOk);
			// 
			// LB_FileStatus
			// 
			this.LB_FileStatus.Location = new System.Drawing.Point(472, 0);
			this.LB_FileStatus.Name = "LB_FileStatus";
			this.LB_FileStatus.Size = new System.Drawing.Size(32, 24);
			this.LB_FileStatus.TabIndex = 2;
			this.LB_FileStatus.Text = "No File Loaded!";
			this.LB_FileStatus.Visible = false;
			// 
			// TB_Threshold
			// 
			this.TB_Threshold.Location = new System.Drawing.Point(368, 0);
			this.TB_Threshold.Name = "TB_Threshold";
			this.TB_Threshold.Size = new System.Drawing.Size(64, 20);
			this.TB_Threshold.TabIndex = 7;
			this.TB_Threshold.Text = "";
			this.TB_Threshold.Visible = false;
			// 
			// BN_CalculatePeaks
			// 
			this.BN_CalculatePeaks.Location = new System.Drawing.Point(264, 0);
			this.BN_CalculatePeaks.Name = "BN_CalculatePeaks";
			this.BN_CalculatePeaks.Size = new System.Drawing.Size(96, 32);
			this.BN_CalculatePeaks.TabIndex = 8;
			this.BN_CalculatePeaks.Text = "Calculate Peaks";
			this.BN_CalculatePeaks.Visible = false;
			// 
			// BN_ScanAllFiles
			// 
			this.BN_ScanAllFiles.Location = new System.Drawing.Point(504, 8);
			this.BN_ScanAllFiles.Name = "BN_ScanAllFiles";
			this.BN_ScanAllFiles.Size = new System.Drawing.Size(16, 16);
			this.BN_ScanAllFiles.TabIndex = 9;
			this.BN_ScanAllFiles.Text = "Scan Directory";
			this.BN_ScanAllFiles.Visible = false;
			this.BN_ScanAllFiles.Click += new System.EventHandler(this.BN_ScanAllFiles_Click);
			// 
			// OFD_OpenMP3
			// 
			this.OFD_OpenMP3.DefaultExt = "mp3";
			this.OFD_OpenMP3.Filter = "Mp3 Files(*.mp3)|*.mp3";
			this.OFD_OpenMP3.InitialDirectory = "c:\\test\\MP3s_and_wavs";
			// 
			// OFD_ChooseWav
			// 
			this.OFD_ChooseWav.DefaultExt = "mp3";
			this.OFD_ChooseWav.Filter = "MP3 Files|*.mp3|Wave Files|*.wav";
			this.OFD_ChooseWav.InitialDirectory = "c:\\test\\MP3s_and_wavs";
			// 
			// FBD_SaveFolder
			// 
			this.FBD_SaveFolder.SelectedPath = "C:\\test\\MelneNia";
			// 
			// OFD_OpenReferenceLoop
			// 
			this.OFD_OpenReferenceLoop.Filter = "Wave Files | *.wav";
			// 
			// TIMER_Slots
			// 
			this.TIMER_Slots.Tick += new System.EventHandler(this.TIMER_Slots_Tick);
			// 
			// TT_LoopX
			// 
			this.TT_LoopX.ShowAlways = true;
			// 
			// LB_SavingAs
			// 
			this.LB_SavingAs.BackColor = System.Drawing.Color.Transparent;
			this.LB_SavingAs.Image = ((System.Drawing.Image)(resources.GetObject("LB_SavingAs.Image")));
			this.LB_SavingAs.Location = new System.Drawing.Point(251, 638);
			this.LB_SavingAs.Name = "LB_SavingAs";
			this.LB_SavingAs.Size = new System.Drawing.Size(92, 27);
			this.LB_SavingAs.TabIndex = 97;
			// 
			// PB_SaveDir
			// 
			this.PB_SaveDir.BackColor = System.Drawing.Color.Transparent;
			this.PB_SaveDir.Image = ((System.Drawing.Image)(resources.GetObject("PB_SaveDir.Image")));
			this.PB_SaveDir.Location = new System.Drawing.Point(339, 593);
			this.PB_SaveDir.Name = "PB_SaveDir";
			this.PB_SaveDir.Size = new System.Drawing.Size(80, 24);
			this.PB_SaveDir.TabIndex = 96;
			this.PB_SaveDir.TabStop = false;
			this.PB_SaveDir.Click += new System.EventHandler(this.PB_SaveDir_Click);
			this.PB_SaveDir.MouseEnter += new System.EventHandler(this.PB_SaveDir_MouseEnter);
			this.PB_SaveDir.MouseLeave += new System.EventHandler(this.PB_SaveDir_MouseLeave);
			// 
			// PB_SaveLoop
			// 
			this.PB_SaveLoop.BackColor = System.Drawing.Color.Transparent;
			this.PB_SaveLoop.Image = ((System.Drawing.Image)(resources.GetObject("PB_SaveLoop.Image")));
			this.PB_SaveLoop.Location = new System.Drawing.Point(328, 568);
			this.PB_SaveLoop.Name = "PB_SaveLoop";
			this.PB_SaveLoop.Size = new System.Drawing.Size(104, 24);
			this.PB_SaveLoop.TabIndex = 95;
			this.PB_SaveLoop.TabStop = false;
			this.PB_SaveLoop.Click += new System.EventHandler(this.PB_SaveLoop_Click);
			this.PB_SaveLoop.MouseEnter += new System.EventHandler(this.PB_SaveLoop_MouseEnter);
			this.PB_SaveLoop.MouseLeave += new System.EventHandler(this.PB_SaveLoop_MouseLeave);
			// 
			// PB_Stop
			// 
			this.PB_Stop.BackColor = System.Drawing.Color.Transparent;
			this.PB_Stop.Image = ((System.Drawing.Image)(resources.GetObject("PB_Stop.Image")));
			this.PB_Stop.Location = new System.Drawing.Point(376, 472);
			this.PB_Stop.Name = "PB_Stop";
			this.PB_Stop.Size = new System.Drawing.Size(80, 40);
			this.PB_Stop.TabIndex = 94;
			this.PB_Stop.TabStop = false;
			this.PB_Stop.Click += new System.EventHandler(this.PB_Stop_Click);
			this.PB_Stop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PB_Stop_MouseUp);
			this.PB_Stop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PB_Stop_MouseDown);
			// 
			// PB_Play
			// 
			this.PB_Play.BackColor = System.Drawing.Color.Transparent;
			this.PB_Play.Image = ((System.Drawing.Image)(resources.GetObject("PB_Play.Image")));
			this.PB_Play.Location = new System.Drawing.Point(296, 472);
			this.PB_Play.Name = "PB_Play";
			this.PB_Play.Size = new System.Drawing.Size(80, 40);
			this.PB_Play.TabIndex = 93;
			this.PB_Play.TabStop = false;
			this.PB_Play.Click += new System.EventHandler(this.PB_Play_Click);
			this.PB_Play.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PB_Play_MouseUp);
			this.PB_Play.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PB_Play_MouseDown);
			// 
			// PB_StretchHard
			// 
			this.PB_StretchHard.BackColor = System.Drawing.Color.Transparent;
			this.PB_StretchHard.Image = ((System.Drawing.Image)(resources.GetObject("PB_StretchHard.Image")));
			this.PB_StretchHard.Location = new System.Drawing.Point(616, 208);
			this.PB_StretchHard.Name = "PB_StretchHard";
			this.PB_StretchHard.Size = new System.Drawing.Size(96, 16);
			this.PB_StretchHard.TabIndex = 92;
			this.PB_StretchHard.TabStop = false;
			this.PB_StretchHard.Click += new System.EventHandler(this.PB_StretchHard_Click);
			this.PB_StretchHard.MouseEnter += new System.EventHandler(this.PB_StretchHard_MouseEnter);
			this.PB_StretchHard.MouseLeave += new System.EventHandler(this.PB_StretchHard_MouseLeave);
			// 
			// PB_PinchHard
			// 
			this.PB_PinchHard.BackColor = System.Drawing.Color.Transparent;
			this.PB_PinchHard.Image = ((System.Drawing.Image)(resources.GetObject("PB_PinchHard.Image")));
			this.PB_PinchHard.Location = new System.Drawing.Point(616, 184);
			this.PB_PinchHard.Name = "PB_PinchHard";
			this.PB_PinchHard.Size = new System.Drawing.Size(88, 16);
			this.PB_PinchHard.TabIndex = 91;
			this.PB_PinchHard.TabStop = false;
			this.PB_PinchHard.Click += new System.EventHandler(this.PB_PinchHard_Click);
			this.PB_PinchHard.MouseEnter += new System.EventHandler(this.PB_PinchHard_MouseEnter);
			this.PB_PinchHard.MouseLeave += new System.EventHandler(this.PB_PinchHard_MouseLeave);
			// 
			// PB_StretchSoft
			// 
			this.PB_StretchSoft.BackColor = System.Drawing.Color.Transparent;
			this.PB_StretchSoft.Image = ((System.Drawing.Image)(resources.GetObject("PB_StretchSoft.Image")));
			this.PB_StretchSoft.Location = new System.Drawing.Point(512, 208);
			this.PB_StretchSoft.Name = "PB_StretchSoft";
			this.PB_StretchSoft.Size = new System.Drawing.Size(88, 16);
			this.PB_StretchSoft.TabIndex = 90;
			this.PB_StretchSoft.TabStop = false;
			this.PB_StretchSoft.Click += new System.EventHandler(this.PB_StretchSoft_Click);
			this.PB_StretchSoft.MouseEnter += new System.EventHandler(this.PB_StretchSoft_MouseEnter);
			this.PB_StretchSoft.MouseLeave += new System.EventHandler(this.PB_StretchSoft_MouseLeave);
			// 
			// PB_PinchSoft
			// 
			this.PB_PinchSoft.BackColor = System.Drawing.Color.Transparent;
			this.PB_PinchSoft.Image = ((System.Drawing.Image)(resources.GetObject("PB_PinchSoft.Image")));
			this.PB_PinchSoft.Location = new System.Drawing.Point(512, 184);
			this.PB_PinchSoft.Name = "PB_PinchSoft";
			this.PB_PinchSoft.Size = new System.Drawing.Size(88, 16);
			this.PB_PinchSoft.TabIndex = 89;
			this.PB_PinchSoft.TabStop = false;
			this.PB_PinchSoft.Click += new System.EventHandler(this.PB_PinchSoft_Click);
			this.PB_PinchSoft.MouseEnter += new System.EventHandler(this.PB_PinchSoft_MouseEnter);
			this.PB_PinchSoft.MouseLeave += new System.EventHandler(this.PB_PinchSoft_MouseLeave);
			// 
			// PB_ScanForBreaks
			// 
			this.PB_ScanForBreaks.BackColor = System.Drawing.Color.Transparent;
			this.PB_ScanForBreaks.Image = ((System.Drawing.Image)(resources.GetObject("PB_ScanForBreaks.Image")));
			this.PB_ScanForBreaks.Location = new System.Drawing.Point(384, 208);
			this.PB_ScanForBreaks.Name = "PB_ScanForBreaks";
			this.PB_ScanForBreaks.Size = new System.Drawing.Size(112, 16);
			this.PB_ScanForBreaks.TabIndex = 88;
			this.PB_ScanForBreaks.TabStop = false;
			this.PB_ScanForBreaks.Click += new System.EventHandler(this.PB_ScanForBreaks_Click);
			this.PB_ScanForBreaks.MouseEnter += new System.EventHandler(this.PB_ScanForBreaks_MouseEnter);
			this.PB_ScanForBreaks.MouseLeave += new System.EventHandler(this.PB_ScanForBreaks_MouseLeave);
			// 
			// PB_Convert
			// 
			this.PB_Convert.BackColor = System.Drawing.Color.Transparent;
			this.PB_Convert.Image = ((System.Drawing.Image)(resources.GetObject("PB_Convert.Image")));
			this.PB_Convert.Location = new System.Drawing.Point(208, 208);
			this.PB_Convert.Name = "PB_Convert";
			this.PB_Convert.Size = new System.Drawing.Size(16, 16);
			this.PB_Convert.TabIndex = 87;
			this.PB_Convert.TabStop = false;
			this.PB_Convert.Click += new System.EventHandler(this.PB_Convert_Click);
			// 
			// PB_PreservePitch
			// 
			this.PB_PreservePitch.BackColor = System.Drawing.Color.Transparent;
			this.PB_PreservePitch.Image = ((System.Drawing.Image)(resources.GetObject("PB_PreservePitch.Image")));
			this.PB_PreservePitch.Location = new System.Drawing.Point(208, 184);
			this.PB_PreservePitch.Name = "PB_PreservePitch";
			this.PB_PreservePitch.Size = new System.Drawing.Size(16, 16);
			this.PB_PreservePitch.TabIndex = 86;
			this.PB_PreservePitch.TabStop = false;
			this.PB_PreservePitch.Click += new System.EventHandler(this.PB_PreservePitch_Click);
			// 
			// PB_Select
			// 
			this.PB_Select.BackColor = System.Drawing.Color.Transparent;
			this.PB_Select.Image = ((System.Drawing.Image)(resources.GetObject("PB_Select.Image")));
			this.PB_Select.Location = new System.Drawing.Point(124, 182);
			this.PB_Select.Name = "PB_Select";
			this.PB_Select.Size = new System.Drawing.Size(72, 16);
			this.PB_Select.TabIndex = 85;
			this.PB_Select.TabStop = false;
			this.PB_Select.Click += new System.EventHandler(this.PB_Select_Click);
			this.PB_Select.MouseEnter += new System.EventHandler(this.PB_Select_MouseEnter);
			this.PB_Select.MouseLeave += new System.EventHandler(this.PB_Select_MouseLeave);
			// 
			// PB_Mangler
			// 
			this.PB_Mangler.BackColor = System.Drawing.Color.Transparent;
			this.PB_Mangler.Image = ((System.Drawing.Image)(resources.GetObject("PB_Mangler.Image")));
			this.PB_Mangler.Location = new System.Drawing.Point(23, 207);
			this.PB_Mangler.Name = "PB_Mangler";
			this.PB_Mangler.Size = new System.Drawing.Size(16, 16);
			this.PB_Mangler.TabIndex = 84;
			this.PB_Mangler.TabStop = false;
			this.PB_Mangler.Click += new System.EventHandler(this.PB_Mangler_Click);
			// 
			// PB_ReferenceLoop
			// 
			this.PB_ReferenceLoop.BackColor = System.Drawing.Color.Transparent;
			this.PB_ReferenceLoop.Image = ((System.Drawing.Image)(resources.GetObject("PB_ReferenceLoop.Image")));
			this.PB_ReferenceLoop.Location = new System.Drawing.Point(24, 183);
			this.PB_ReferenceLoop.Name = "PB_ReferenceLoop";
			this.PB_ReferenceLoop.Size = new System.Drawing.Size(16, 16);
			this.PB_ReferenceLoop.TabIndex = 83;
			this.PB_ReferenceLoop.TabStop = false;
			this.PB_ReferenceLoop.Click += new System.EventHandler(this.PB_ReferenceLoop_Click);
			// 
			// PB_Help
			// 
			this.PB_Help.BackColor = System.Drawing.Color.Transparent;
			this.PB_Help.Image = ((System.Drawing.Image)(resources.GetObject("PB_Help.Image")));
			this.PB_Help.Location = new System.Drawing.Point(672, 16);
			this.PB_Help.Name = "PB_Help";
			this.PB_Help.Size = new System.Drawing.Size(40, 8);
			this.PB_Help.TabIndex = 82;
			this.PB_Help.TabStop = false;
			this.PB_Help.Click += new System.EventHandler(this.PB_Help_Click);
			this.PB_Help.MouseEnter += new System.EventHandler(this.PB_Help_MouseEnter);
			this.PB_Help.MouseLeave += new System.EventHandler(this.PB_Help_MouseLeave);
			// 
			// PB_Settings
			// 
			this.PB_Settings.BackColor = System.Drawing.Color.Transparent;
			this.PB_Settings.Image = ((System.Drawing.Image)(resources.GetObject("PB_Settings.Image")));
			this.PB_Settings.Location = new System.Drawing.Point(616, 16);
			this.PB_Settings.Name = "PB_Settings";
			this.PB_Settings.Size = new System.Drawing.Size(56, 8);
			this.PB_Settings.TabIndex = 81;
			this.PB_Settings.TabStop = false;
			this.PB_Settings.Click += new System.EventHandler(this.PB_Settings_Click);
			this.PB_Settings.MouseEnter += new System.EventHandler(this.PB_Settings_MouseEnter);
			this.PB_Settings.MouseLeave += new System.EventHandler(this.PB_Settings_MouseLeave);
			// 
			// PB_ScanForward
			// 
			this.PB_ScanForward.BackColor = System.Drawing.Color.Transparent;
			this.PB_ScanForward.Image = ((System.Drawing.Image)(resources.GetObject("PB_ScanForward.Image")));
			this.PB_ScanForward.Location = new System.Drawing.Point(96, 64);
			this.PB_ScanForward.Name = "PB_ScanForward";
			this.PB_ScanForward.Size = new System.Drawing.Size(72, 16);
			this.PB_ScanForward.TabIndex = 80;
			this.PB_ScanForward.TabStop = false;
			this.PB_ScanForward.Click += new System.EventHandler(this.PB_ScanForward_Click);
			this.PB_ScanForward.MouseEnter += new System.EventHandler(this.PB_ScanForward_MouseEnter);
			this.PB_ScanForward.MouseLeave += new System.EventHandler(this.PB_ScanForward_MouseLeave);
			// 
			// PB_NewScan
			// 
			this.PB_NewScan.BackColor = System.Drawing.Color.Transparent;
			this.PB_NewScan.Image = ((System.Drawing.Image)(resources.GetObject("PB_NewScan.Image")));
			this.PB_NewScan.Location = new System.Drawing.Point(16, 64);
			this.PB_NewScan.Name = "PB_NewScan";
			this.PB_NewScan.Size = new System.Drawing.Size(72, 16);
			this.PB_NewScan.TabIndex = 79;
			this.PB_NewScan.TabStop = false;
			this.PB_NewScan.Click += new System.EventHandler(this.PB_NewScan_Click);
			this.PB_NewScan.MouseEnter += new System.EventHandler(this.PB_NewScan_MouseEnter);
			this.PB_NewScan.MouseLeave += new System.EventHandler(this.PB_NewScan_MouseLeave);
			// 
			// LB_LoopX
			// 
			this.LB_LoopX.BackColor = System.Drawing.Color.Transparent;
			this.LB_LoopX.Image = ((System.Drawing.Image)(resources.GetObject("LB_LoopX.Image")));
			this.LB_LoopX.Location = new System.Drawing.Point(8, 16);
			this.LB_LoopX.Name = "LB_LoopX";
			this.LB_LoopX.Size = new System.Drawing.Size(112, 32);
			this.LB_LoopX.TabIndex = 77;
			// 
			// LB_TestBpm
			// 
			this.LB_TestBpm.BackColor = System.Drawing.Color.Transparent;
			this.LB_TestBpm.Location = new System.Drawing.Point(392, 528);
			this.LB_TestBpm.Name = "LB_TestBpm";
			this.LB_TestBpm.Size = new System.Drawing.Size(32, 24);
			this.LB_TestBpm.TabIndex = 76;
			// 
			// BN_TestBpm
			// 
			this.BN_TestBpm.BackColor = System.Drawing.Color.Transparent;
			this.BN_TestBpm.Location = new System.Drawing.Point(304, 536);
			this.BN_TestBpm.Name = "BN_TestBpm";
			this.BN_TestBpm.Size = new System.Drawing.Size(64, 16);
			this.BN_TestBpm.TabIndex = 75;
			this.BN_TestBpm.Text = "button1";
			this.BN_TestBpm.Click += new System.EventHandler(this.BN_TestBpm_Click);
			// 
			// PB_WholeSong
			// 
			this.PB_WholeSong.BackColor = System.Drawing.Color.White;
			this.PB_WholeSong.Location = new System.Drawing.Point(32, 120);
			this.PB_WholeSong.Name = "PB_WholeSong";
			this.PB_WholeSong.Size = new System.Drawing.Size(688, 24);
			this.PB_WholeSong.TabIndex = 74;
			this.PB_WholeSong.TabStop = false;
			this.PB_WholeSong.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PB_WholeSong_MouseUp);
			this.PB_WholeSong.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PB_WholeSong_MouseMove);
			this.PB_WholeSong.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PB_WholeSong_MouseDown);
			// 
			// PB_CurrentLoopEquals
			// 
			this.PB_CurrentLoopEquals.BackColor = System.Drawing.Color.Transparent;
			this.PB_CurrentLoopEquals.Image = ((System.Drawing.Image)(resources.GetObject("PB_CurrentLoopEquals.Image")));
			this.PB_CurrentLoopEquals.Location = new System.Drawing.Point(176, 69);
			this.PB_CurrentLoopEquals.Name = "PB_CurrentLoopEquals";
			this.PB_CurrentLoopEquals.Size = new System.Drawing.Size(112, 16);
			this.PB_CurrentLoopEquals.TabIndex = 70;
			this.PB_CurrentLoopEquals.TabStop = false;
			this.PB_CurrentLoopEquals.Click += new System.EventHandler(this.PB_CurrentLoopEquals_Click);
			// 
			// PB_BPMEquals
			// 
			this.PB_BPMEquals.BackColor = System.Drawing.Color.Transparent;
			this.PB_BPMEquals.Image = ((System.Drawing.Image)(resources.GetObject("PB_BPMEquals.Image")));
			this.PB_BPMEquals.Location = new System.Drawing.Point(580, 70);
			this.PB_BPMEquals.Name = "PB_BPMEquals";
			this.PB_BPMEquals.Size = new System.Drawing.Size(32, 16);
			this.PB_BPMEquals.TabIndex = 69;
			this.PB_BPMEquals.TabStop = false;
			// 
			// LB_Reference
			// 
			this.LB_Reference.BackColor = System.Drawing.Color.Transparent;
			this.LB_Reference.ForeColor = System.Drawing.Color.Transparent;
			this.LB_Reference.Image = ((System.Drawing.Image)(resources.GetObject("LB_Reference.Image")));
			this.LB_Reference.Location = new System.Drawing.Point(40, 183);
			this.LB_Reference.Name = "LB_Reference";
			this.LB_Reference.Size = new System.Drawing.Size(88, 17);
			this.LB_Reference.TabIndex = 67;
			this.LB_Reference.Click += new System.EventHandler(this.LB_Reference_Click);
			// 
			// LB_PreservePitch
			// 
			this.LB_PreservePitch.BackColor = System.Drawing.Color.Transparent;
			this.LB_PreservePitch.Image = ((System.Drawing.Image)(resources.GetObject("LB_PreservePitch.Image")));
			this.LB_PreservePitch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.LB_PreservePitch.Location = new System.Drawing.Point(232, 182);
			this.LB_PreservePitch.Name = "LB_PreservePitch";
			this.LB_PreservePitch.Size = new System.Drawing.Size(80, 18);
			this.LB_PreservePitch.TabIndex = 66;
			// 
			// LB_ConvertTo
			// 
			this.LB_ConvertTo.BackColor = System.Drawing.Color.Transparent;
			this.LB_ConvertTo.Image = ((System.Drawing.Image)(resources.GetObject("LB_ConvertTo.Image")));
			this.LB_ConvertTo.Location = new System.Drawing.Point(230, 205);
			this.LB_ConvertTo.Name = "LB_ConvertTo";
			this.LB_ConvertTo.Size = new System.Drawing.Size(80, 20);
			this.LB_ConvertTo.TabIndex = 65;
			// 
			// LB_EnableMangler
			// 
			this.LB_EnableMangler.BackColor = System.Drawing.Color.Transparent;
			this.LB_EnableMangler.Image = ((System.Drawing.Image)(resources.GetObject("LB_EnableMangler.Image")));
			this.LB_EnableMangler.Location = new System.Drawing.Point(43, 203);
			this.LB_EnableMangler.Name = "LB_EnableMangler";
			this.LB_EnableMangler.Size = new System.Drawing.Size(44, 24);
			this.LB_EnableMangler.TabIndex = 64;
			// 
			// BN_PlayNearEnd
			// 
			this.BN_PlayNearEnd.BackColor = System.Drawing.Color.Black;
			this.BN_PlayNearEnd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_PlayNearEnd.Image = ((System.Drawing.Image)(resources.GetObject("BN_PlayNearEnd.Image")));
			this.BN_PlayNearEnd.Location = new System.Drawing.Point(336, 432);
			this.BN_PlayNearEnd.Name = "BN_PlayNearEnd";
			this.BN_PlayNearEnd.Size = new System.Drawing.Size(24, 24);
			this.BN_PlayNearEnd.TabIndex = 59;
			this.BN_PlayNearEnd.Visible = false;
			this.BN_PlayNearEnd.Click += new System.EventHandler(this.BN_PlayNearEnd_Click);
			// 
			// PB_EndMain
			// 
			this.PB_EndMain.BackColor = System.Drawing.Color.White;
			this.PB_EndMain.Location = new System.Drawing.Point(560, 240);
			this.PB_EndMain.Name = "PB_EndMain";
			this.PB_EndMain.Size = new System.Drawing.Size(160, 64);
			this.PB_EndMain.TabIndex = 54;
			this.PB_EndMain.TabStop = false;
			// 
			// PB_StartMain
			// 
			this.PB_StartMain.BackColor = System.Drawing.Color.White;
			this.PB_StartMain.Location = new System.Drawing.Point(32, 240);
			this.PB_StartMain.Name = "PB_StartMain";
			this.PB_StartMain.Size = new System.Drawing.Size(160, 64);
			this.PB_StartMain.TabIndex = 53;
			this.PB_StartMain.TabStop = false;
			// 
			// BN_BackTenFrames
			// 
			this.BN_BackTenFrames.BackColor = System.Drawing.Color.Transparent;
			this.BN_BackTenFrames.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_BackTenFrames.ForeColor = System.Drawing.Color.Transparent;
			this.BN_BackTenFrames.Image = ((System.Drawing.Image)(resources.GetObject("BN_BackTenFrames.Image")));
			this.BN_BackTenFrames.Location = new System.Drawing.Point(40, 328);
			this.BN_BackTenFrames.Name = "BN_BackTenFrames";
			this.BN_BackTenFrames.Size = new System.Drawing.Size(56, 48);
			this.BN_BackTenFrames.TabIndex = 50;
			this.BN_BackTenFrames.Click += new System.EventHandler(this.BN_BackTenFrames_Click);
			this.BN_BackTenFrames.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BN_BackTenFrames_MouseUp);
			this.BN_BackTenFrames.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BN_BackTenFrames_MouseDown);
			// 
			// BN_JumpTenFrames
			// 
			this.BN_JumpTenFrames.BackColor = System.Drawing.Color.Transparent;
			this.BN_JumpTenFrames.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_JumpTenFrames.ForeColor = System.Drawing.Color.Transparent;
			this.BN_JumpTenFrames.Image = ((System.Drawing.Image)(resources.GetObject("BN_JumpTenFrames.Image")));
			this.BN_JumpTenFrames.Location = new System.Drawing.Point(656, 328);
			this.BN_JumpTenFrames.Name = "BN_JumpTenFrames";
			this.BN_JumpTenFrames.Size = new System.Drawing.Size(56, 48);
			this.BN_JumpTenFrames.TabIndex = 49;
			this.BN_JumpTenFrames.Click += new System.EventHandler(this.JumpTenFrames_Click);
			this.BN_JumpTenFrames.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BN_JumpTenFrames_MouseUp);
			this.BN_JumpTenFrames.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BN_JumpTenFrames_MouseDown);
			// 
			// PB_End
			// 
			this.PB_End.BackColor = System.Drawing.Color.White;
			this.PB_End.Location = new System.Drawing.Point(480, 424);
			this.PB_End.Name = "PB_End";
			this.PB_End.Size = new System.Drawing.Size(240, 192);
			this.PB_End.TabIndex = 48;
			this.PB_End.TabStop = false;
			// 
			// PB_Start
			// 
			this.PB_Start.BackColor = System.Drawing.Color.White;
			this.PB_Start.Location = new System.Drawing.Point(32, 424);
			this.PB_Start.Name = "PB_Start";
			this.PB_Start.Size = new System.Drawing.Size(240, 192);
			this.PB_Start.TabIndex = 47;
			this.PB_Start.TabStop = false;
			// 
			// PB_WavePainter
			// 
			this.PB_WavePainter.BackColor = System.Drawing.Color.White;
			this.PB_WavePainter.Location = new System.Drawing.Point(192, 240);
			this.PB_WavePainter.Name = "PB_WavePainter";
			this.PB_WavePainter.Size = new System.Drawing.Size(368, 64);
			this.PB_WavePainter.TabIndex = 46;
			this.PB_WavePainter.TabStop = false;
			// 
			// BN_JumpBackTwo
			// 
			this.BN_JumpBackTwo.BackColor = System.Drawing.Color.Transparent;
			this.BN_JumpBackTwo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_JumpBackTwo.ForeColor = System.Drawing.Color.Transparent;
			this.BN_JumpBackTwo.Image = ((System.Drawing.Image)(resources.GetObject("BN_JumpBackTwo.Image")));
			this.BN_JumpBackTwo.Location = new System.Drawing.Point(152, 328);
			this.BN_JumpBackTwo.Name = "BN_JumpBackTwo";
			this.BN_JumpBackTwo.Size = new System.Drawing.Size(56, 48);
			this.BN_JumpBackTwo.TabIndex = 44;
			this.BN_JumpBackTwo.Click += new System.EventHandler(this.BN_JumpBackTwo_Click);
			this.BN_JumpBackTwo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BN_JumpBackTwo_MouseUp);
			this.BN_JumpBackTwo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BN_JumpBackTwo_MouseDown);
			// 
			// BN_JumpBackOne
			// 
			this.BN_JumpBackOne.BackColor = System.Drawing.Color.Transparent;
			this.BN_JumpBackOne.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_JumpBackOne.ForeColor = System.Drawing.Color.Transparent;
			this.BN_JumpBackOne.Image = ((System.Drawing.Image)(resources.GetObject("BN_JumpBackOne.Image")));
			this.BN_JumpBackOne.Location = new System.Drawing.Point(208, 328);
			this.BN_JumpBackOne.Name = "BN_JumpBackOne";
			this.BN_JumpBackOne.Size = new System.Drawing.Size(56, 48);
			this.BN_JumpBackOne.TabIndex = 43;
			this.BN_JumpBackOne.Click += new System.EventHandler(this.BN_JumpBackOne_Click);
			this.BN_JumpBackOne.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BN_JumpBackOne_MouseUp);
			this.BN_JumpBackOne.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BN_JumpBackOne_MouseDown);
			// 
			// BN_JumpTwoBeats
			// 
			this.BN_JumpTwoBeats.BackColor = System.Drawing.Color.Transparent;
			this.BN_JumpTwoBeats.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_JumpTwoBeats.ForeColor = System.Drawing.Color.Transparent;
			this.BN_JumpTwoBeats.Image = ((System.Drawing.Image)(resources.GetObject("BN_JumpTwoBeats.Image")));
			this.BN_JumpTwoBeats.Location = new System.Drawing.Point(544, 328);
			this.BN_JumpTwoBeats.Name = "BN_JumpTwoBeats";
			this.BN_JumpTwoBeats.Size = new System.Drawing.Size(56, 48);
			this.BN_JumpTwoBeats.TabIndex = 42;
			this.BN_JumpTwoBeats.Click += new System.EventHandler(this.BN_JumpTwoBeats_Click);
			this.BN_JumpTwoBeats.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BN_JumpTwoBeats_MouseUp);
			this.BN_JumpTwoBeats.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BN_JumpTwoBeats_MouseDown);
			// 
			// BN_JumpOneBeat
			// 
			this.BN_JumpOneBeat.BackColor = System.Drawing.Color.Transparent;
			this.BN_JumpOneBeat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_JumpOneBeat.ForeColor = System.Drawing.Color.Transparent;
			this.BN_JumpOneBeat.Image = ((System.Drawing.Image)(resources.GetObject("BN_JumpOneBeat.Image")));
			this.BN_JumpOneBeat.Location = new System.Drawing.Point(488, 328);
			this.BN_JumpOneBeat.Name = "BN_JumpOneBeat";
			this.BN_JumpOneBeat.Size = new System.Drawing.Size(56, 48);
			this.BN_JumpOneBeat.TabIndex = 41;
			this.BN_JumpOneBeat.Click += new System.EventHandler(this.BN_JumpOneBeat_Click);
			this.BN_JumpOneBeat.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BN_JumpOneBeat_MouseUp);
			this.BN_JumpOneBeat.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BN_JumpOneBeat_MouseDown);
			// 
			// LB_SaveName
			// 
			this.LB_SaveName.BackColor = System.Drawing.Color.Transparent;
			this.LB_SaveName.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_SaveName.ForeColor = System.Drawing.Color.White;
			this.LB_SaveName.Location = new System.Drawing.Point(344, 638);
			this.LB_SaveName.Name = "LB_SaveName";
			this.LB_SaveName.Size = new System.Drawing.Size(272, 32);
			this.LB_SaveName.TabIndex = 40;
			// 
			// TB_ConvertBPM
			// 
			this.TB_ConvertBPM.BackColor = System.Drawing.Color.LightGray;
			this.TB_ConvertBPM.Enabled = false;
			this.TB_ConvertBPM.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TB_ConvertBPM.ForeColor = System.Drawing.Color.Black;
			this.TB_ConvertBPM.Location = new System.Drawing.Point(328, 200);
			this.TB_ConvertBPM.Name = "TB_ConvertBPM";
			this.TB_ConvertBPM.Size = new System.Drawing.Size(32, 20);
			this.TB_ConvertBPM.TabIndex = 34;
			this.TB_ConvertBPM.Text = "135";
			this.TB_ConvertBPM.TextChanged += new System.EventHandler(this.TB_ConvertBPM_TextChanged);
			this.TB_ConvertBPM.Validating += new System.ComponentModel.CancelEventHandler(this.TB_ConvertBPM_Validating);
			// 
			// LB_DetectedBPM
			// 
			this.LB_DetectedBPM.BackColor = System.Drawing.Color.Transparent;
			this.LB_DetectedBPM.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_DetectedBPM.ForeColor = System.Drawing.Color.White;
			this.LB_DetectedBPM.Location = new System.Drawing.Point(613, 66);
			this.LB_DetectedBPM.Name = "LB_DetectedBPM";
			this.LB_DetectedBPM.Size = new System.Drawing.Size(107, 26);
			this.LB_DetectedBPM.TabIndex = 32;
			// 
			// BN_JumpBackwards
			// 
			this.BN_JumpBackwards.BackColor = System.Drawing.Color.Transparent;
			this.BN_JumpBackwards.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_JumpBackwards.ForeColor = System.Drawing.Color.Transparent;
			this.BN_JumpBackwards.Image = ((System.Drawing.Image)(resources.GetObject("BN_JumpBackwards.Image")));
			this.BN_JumpBackwards.Location = new System.Drawing.Point(96, 328);
			this.BN_JumpBackwards.Name = "BN_JumpBackwards";
			this.BN_JumpBackwards.Size = new System.Drawing.Size(56, 48);
			this.BN_JumpBackwards.TabIndex = 28;
			this.BN_JumpBackwards.Click += new System.EventHandler(this.BN_JumpBackwards_Click);
			this.BN_JumpBackwards.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BN_JumpBackwards_MouseUp);
			this.BN_JumpBackwards.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BN_JumpBackwards_MouseDown);
			// 
			// BN_FrameJump
			// 
			this.BN_FrameJump.BackColor = System.Drawing.Color.Transparent;
			this.BN_FrameJump.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_FrameJump.ForeColor = System.Drawing.Color.Transparent;
			this.BN_FrameJump.Image = ((System.Drawing.Image)(resources.GetObject("BN_FrameJump.Image")));
			this.BN_FrameJump.Location = new System.Drawing.Point(600, 328);
			this.BN_FrameJump.Name = "BN_FrameJump";
			this.BN_FrameJump.Size = new System.Drawing.Size(56, 48);
			this.BN_FrameJump.TabIndex = 27;
			this.BN_FrameJump.Click += new System.EventHandler(this.BN_FrameJump_Click);
			this.BN_FrameJump.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BN_FrameJump_MouseUp);
			this.BN_FrameJump.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BN_FrameJump_MouseDown);
			// 
			// BN_PushHard
			// 
			this.BN_PushHard.BackColor = System.Drawing.Color.Transparent;
			this.BN_PushHard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_PushHard.ForeColor = System.Drawing.Color.Transparent;
			this.BN_PushHard.Image = ((System.Drawing.Image)(resources.GetObject("BN_PushHard.Image")));
			this.BN_PushHard.Location = new System.Drawing.Point(432, 328);
			this.BN_PushHard.Name = "BN_PushHard";
			this.BN_PushHard.Size = new System.Drawing.Size(56, 48);
			this.BN_PushHard.TabIndex = 22;
			this.BN_PushHard.Click += new System.EventHandler(this.BN_PushHard_Click);
			this.BN_PushHard.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BN_PushHard_MouseUp);
			this.BN_PushHard.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BN_PushHard_MouseDown);
			// 
			// BN_PushSoft
			// 
			this.BN_PushSoft.BackColor = System.Drawing.Color.Transparent;
			this.BN_PushSoft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_PushSoft.ForeColor = System.Drawing.Color.Transparent;
			this.BN_PushSoft.Image = ((System.Drawing.Image)(resources.GetObject("BN_PushSoft.Image")));
			this.BN_PushSoft.Location = new System.Drawing.Point(376, 328);
			this.BN_PushSoft.Name = "BN_PushSoft";
			this.BN_PushSoft.Size = new System.Drawing.Size(56, 48);
			this.BN_PushSoft.TabIndex = 21;
			this.BN_PushSoft.TabStop = false;
			this.BN_PushSoft.Click += new System.EventHandler(this.BN_PushSoft_Click);
			this.BN_PushSoft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BN_PushSoft_MouseUp);
			this.BN_PushSoft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BN_PushSoft_MouseDown);
			// 
			// BN_PullSoft
			// 
			this.BN_PullSoft.BackColor = System.Drawing.Color.Transparent;
			this.BN_PullSoft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_PullSoft.ForeColor = System.Drawing.Color.Transparent;
			this.BN_PullSoft.Image = ((System.Drawing.Image)(resources.GetObject("BN_PullSoft.Image")));
			this.BN_PullSoft.Location = new System.Drawing.Point(320, 328);
			this.BN_PullSoft.Name = "BN_PullSoft";
			this.BN_PullSoft.Size = new System.Drawing.Size(56, 48);
			this.BN_PullSoft.TabIndex = 20;
			this.BN_PullSoft.Click += new System.EventHandler(this.BN_PullSoft_Click);
			this.BN_PullSoft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BN_PullSoft_MouseUp);
			this.BN_PullSoft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BN_PullSoft_MouseDown);
			// 
			// BN_PullHard
			// 
			this.BN_PullHard.BackColor = System.Drawing.Color.Transparent;
			this.BN_PullHard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_PullHard.ForeColor = System.Drawing.Color.Transparent;
			this.BN_PullHard.Image = ((System.Drawing.Image)(resources.GetObject("BN_PullHard.Image")));
			this.BN_PullHard.Location = new System.Drawing.Point(264, 328);
			this.BN_PullHard.Name = "BN_PullHard";
			this.BN_PullHard.Size = new System.Drawing.Size(56, 48);
			this.BN_PullHard.TabIndex = 19;
			this.BN_PullHard.Click += new System.EventHandler(this.BN_PullHard_Click);
			this.BN_PullHard.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BN_PullHard_MouseUp);
			this.BN_PullHard.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BN_PullHard_MouseDown);
			// 
			// LB_Length
			// 
			this.LB_Length.BackColor = System.Drawing.Color.Transparent;
			this.LB_Length.Image = ((System.Drawing.Image)(resources.GetObject("LB_Length.Image")));
			this.LB_Length.Location = new System.Drawing.Point(384, 182);
			this.LB_Length.Name = "LB_Length";
			this.LB_Length.Size = new System.Drawing.Size(88, 24);
			this.LB_Length.TabIndex = 18;
			// 
			// LB_ScanningFile
			// 
			this.LB_ScanningFile.BackColor = System.Drawing.Color.Transparent;
			this.LB_ScanningFile.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LB_ScanningFile.ForeColor = System.Drawing.Color.White;
			this.LB_ScanningFile.Location = new System.Drawing.Point(287, 65);
			this.LB_ScanningFile.Name = "LB_ScanningFile";
			this.LB_ScanningFile.Size = new System.Drawing.Size(270, 33);
			this.LB_ScanningFile.TabIndex = 17;
			this.LB_ScanningFile.Text = "No Song Loaded!";
			// 
			// TB_LoopLength
			// 
			this.TB_LoopLength.BackColor = System.Drawing.Color.LightGray;
			this.TB_LoopLength.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.TB_LoopLength.ForeColor = System.Drawing.Color.Black;
			this.TB_LoopLength.Location = new System.Drawing.Point(476, 182);
			this.TB_LoopLength.Name = "TB_LoopLength";
			this.TB_LoopLength.Size = new System.Drawing.Size(24, 20);
			this.TB_LoopLength.TabIndex = 16;
			this.TB_LoopLength.Text = "8";
			this.TB_LoopLength.TextChanged += new System.EventHandler(this.TB_LoopLength_TextChanged);
			this.TB_LoopLength.Leave += new System.EventHandler(this.TB_LoopLength_Leave);
			this.TB_LoopLength.Validating += new System.ComponentModel.CancelEventHandler(this.TB_LoopLength_Validating);
			// 
			// BN_About
			// 
			this.BN_About.BackColor = System.Drawing.Color.Black;
			this.BN_About.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BN_About.Image = ((System.Drawing.Image)(resources.GetObject("BN_About.Image")));
			this.BN_About.Location = new System.Drawing.Point(19, 643);
			this.BN_About.Name = "BN_About";
			this.BN_About.Size = new System.Drawing.Size(208, 43);
			this.BN_About.TabIndex = 19;
			this.BN_About.Click += new System.EventHandler(this.BN_About_Click);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Black;
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.LB_SavingAs);
			this.panel1.Controls.Add(this.PB_SaveDir);
			this.panel1.Controls.Add(this.PB_SaveLoop);
			this.panel1.Controls.Add(this.PB_Stop);
			this.panel1.Controls.Add(this.PB_Play);
			this.panel1.Controls.Add(this.PB_StretchHard);
			this.panel1.Controls.Add(this.PB_PinchHard);
			this.panel1.Controls.Add(this.PB_StretchSoft);
			this.panel1.Controls.Add(this.PB_PinchSoft);
			this.panel1.Controls.Add(this.PB_ScanForBreaks);
			this.panel1.Controls.Add(this.PB_Convert);
			this.panel1.Controls.Add(this.PB_PreservePitch);
			this.panel1.Controls.Add(this.PB_Select);
			this.panel1.Controls.Add(this.PB_Mangler);
			this.panel1.Controls.Add(this.PB_ReferenceLoop);
			this.panel1.Controls.Add(this.PB_Help);
			this.panel1.Controls.Add(this.PB_Settings);
			this.panel1.Controls.Add(this.PB_ScanForward);
			this.panel1.Controls.Add(this.PB_NewScan);
			this.panel1.Controls.Add(this.LB_LoopX);
			this.panel1.Controls.Add(this.LB_TestBpm);
			this.panel1.Controls.Add(this.BN_TestBpm);
			this.panel1.Controls.Add(this.PB_WholeSong);
			this.panel1.Controls.Add(this.PB_CurrentLoopEquals);
			this.panel1.Controls.Add(this.PB_BPMEquals);
			this.panel1.Controls.Add(this.LB_Reference);
			this.panel1.Controls.Add(this.LB_PreservePitch);
			this.panel1.Controls.Add(this.LB_ConvertTo);
			this.panel1.Controls.Add(this.LB_EnableMangler);
			this.panel1.Controls.Add(this.BN_PlayNearEnd);
			this.panel1.Controls.Add(this.PB_EndMain);
			this.panel1.Controls.Add(this.PB_StartMain);
			this.panel1.Controls.Add(this.BN_BackTenFrames);
			this.panel1.Controls.Add(this.BN_JumpTenFrames);
			this.panel1.Controls.Add(this.PB_End);
			this.panel1.Controls.Add(this.PB_Start);
			this.panel1.Controls.Add(this.PB_WavePainter);
			this.panel1.Controls.Add(this.BN_JumpBackTwo);
			this.panel1.Controls.Add(this.BN_JumpBackOne);
			this.panel1.Controls.Add(this.BN_JumpTwoBeats);
			this.panel1.Controls.Add(this.BN_JumpOneBeat);
			this.panel1.Controls.Add(this.LB_SaveName);
			this.panel1.Controls.Add(this.TB_ConvertBPM);
			this.panel1.Controls.Add(this.LB_DetectedBPM);
			this.panel1.Controls.Add(this.BN_JumpBackwards);
			this.panel1.Controls.Add(this.BN_FrameJump);
			this.panel1.Controls.Add(this.BN_PushHard);
			this.panel1.Controls.Add(this.BN_PushSoft);
			this.panel1.Controls.Add(this.BN_PullSoft);
			this.panel1.Controls.Add(this.BN_PullHard);
			this.panel1.Controls.Add(this.LB_Length);
			this.panel1.Controls.Add(this.LB_ScanningFile);
			this.panel1.Controls.Add(this.TB_LoopLength);
			this.panel1.Controls.Add(this.BN_About);
			this.panel1.Location = new System.Drawing.Point(0, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(760, 709);
			this.panel1.TabIndex = 17;
			// 
			// FRM_MelneNia
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(744, 710);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.BN_ScanAllFiles);
			this.Controls.Add(this.BN_CalculatePeaks);
			this.Controls.Add(this.TB_Threshold);
			this.Controls.Add(this.LB_FileStatus);
			this.Controls.Add(this.BN_Browse);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "FRM_MelneNia";
			this.Text = "Loop-X";
			this.Load += new System.EventHandler(this.FRM_MelneNia_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// STAThread is required by the WinForms dialogs the form opens. Application.Run returns
		/// when this window closes.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new FRM_MelneNia());
		}
		

		private void ShowExceptionMsg(Exception e)
		{
			MessageBox.Show("Exception: "+e.Message, "Exception!", MessageBoxButtons.OK);
		}

		/// <summary>
		/// Loads the chosen file straight into the shared buffers without going through
		/// LoopScanner. The first 57 16-bit words (114 bytes) are read as header, and words 54 and
		/// 55 form a 32-bit length, low word first. For example, 4096 and 3 give 4096+3*65536 =
		/// 200704 bytes, so 100352 values are read.
		/// </summary>
		private void OFD_BrowseWaveFile_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			FileStream waveFile=new FileStream(OFD_BrowseWaveFile.FileName, FileMode.Open);
			BinaryReader waveData=new BinaryReader(waveFile);

			long datalen=0;
			long datalen1=0;
			int i;
			ushort sample;
			for(i=0;i<57;i++)
			{
				sample=waveData.ReadUInt16();
				if(i==54)
					datalen1=sample;
				if(i==55)
				{
					datalen1=datalen1+sample*65536;
					datalen=datalen1;
				}
			}
			sampleCount=0;
			

			float highest=0.0F;
			// Reading stops at the byte length halved, since the values are 16-bit, or at the
			// buffer cap. A file holding fewer values than declared ends in EndOfStreamException
			// from ReadInt16.
			while(sampleCount<datalen/2 && sampleCount<16777216)
			{
				// Dividing by 32768 maps -32768..32767 onto -1.0..about 0.99997.
				SoundBank[sampleCount]=(float)(waveData.ReadInt16()/32768.0);
				// This check runs before the even-index update, so entry k holds the tracked value
				// of indices 20(k-1)..20k-2, the left samples of the 10 frames before it. At index
				// 0 the tracked value is still 0, so the sample itself is stored.
				if(sampleCount%20==0)
				{
					if(highest!=0)
						SimplifiedSoundBank[sampleCount/20]=highest;
					else
						SimplifiedSoundBank[sampleCount/20]=SoundBank[sampleCount];
					highest=0;
				}
				// Even indices are the left channel of the interleaved data; only they feed the
				// peak tracker and SoundBankMono.
				if(sampleCount%2==0)
				{
					// The comparison uses the magnitude, but the stored value keeps its sign.
					if(System.Math.Abs(SoundBank[sampleCount])>highest)
						highest=SoundBank[sampleCount];
					SoundBankMono[sampleCount/2]=SoundBank[sampleCount];
				}

				sampleCount++;

			}
			simpleLength=sampleCount/20;

			LB_FileStatus.Text=OFD_BrowseWaveFile.FileName+" Loaded!";
		}

		private void LB_Peaks_Click(object sender, System.EventArgs e)
		{
		}

        private void BN_Browse_Click(object sender, System.EventArgs e)
		{
			// The load itself happens in the dialog's FileOk handler.
			OFD_BrowseWaveFile.ShowDialog();
		}

		/// <summary>
		/// De-interleaves stereo values: even indices go to the left buffer and odd ones to the
		/// right, each length/2 long. With length 6, left gets indices 0, 2, 4 and right gets 1, 3,
		/// 5. An odd length throws IndexOutOfRangeException at the last pair.
		/// </summary>
		public static void split(float[] buffer, out float[] leftBuffer, out float[] rightBuffer, long length)
		{
			leftBuffer=new float[length/2];
			rightBuffer=new float[length/2];

			for(int i=0;i<length;i=i+2)
			{
				leftBuffer[i/2]=buffer[i];
				rightBuffer[i/2]=buffer[i+1];
			}
		}

		private void BN_ScanAllFiles_Click(object sender, System.EventArgs e)
		{
			// Every file whose last four characters are ".wav" (case-sensitive) in the install
			// folder's loops folder is loaded into the shared SoundBank in turn. Each reader is
			// closed before CalculatePeaks. CreateText overwrites any earlier log.
			score=0;
			int fileCounter=0;
			int wavCounter=0;
			// GetFiles returns full paths, so the ".wav" test looks at the end of the whole path.
			string[] files=Directory.GetFiles(installPath+"\\loops");
			FileInfo logFileInfo=new FileInfo(logFile);
			StreamWriter log=logFileInfo.CreateText();
			for(int j=0;j<files.Length;j++)
			{
				if(files[j].Substring(files[j].Length-4,4)==".wav")
				{
					wavCounter++;
					FileStream waveFile=new FileStream(files[j], FileMode.Open);
					BinaryReader waveData=new BinaryReader(waveFile);


					currentFile=files[j];
					long datalen=0;
					long datalen1=0;
					int i;
					ushort sample;
					for(i=0;i<57;i++)
					{
						sample=waveData.ReadUInt16();
						if(i==54)
							datalen1=sample;
						if(i==55)
						{
							datalen1=datalen1+sample*65536;
							datalen=datalen1;
						}
					}
					sampleCount=0;
			

					float highest=0.0F;
					while(sampleCount<datalen/2 && sampleCount<16777216)
					{
						SoundBank[sampleCount]=(float)(waveData.ReadInt16()/32768.0);
						if(sampleCount%20==0)
						{
							if(highest!=0)
								SimplifiedSoundBank[sampleCount/20]=highest;
							else
								SimplifiedSoundBank[sampleCount/20]=SoundBank[sampleCount];
							highest=0;
						}
						if(sampleCount%2==0)
						{
							if(System.Math.Abs(SoundBank[sampleCount])>highest)
								highest=SoundBank[sampleCount];
							SoundBankMono[sampleCount/2]=SoundBank[sampleCount];
						}

						sampleCount++;
					}
					simpleLength=sampleCount/20;
					waveData.Close();
					// Each file's peaks go to CalculatePeaks with the shared log writer and the
					// count just filled, so all results end up in the one log.
					WaveScanner.CalculatePeaks(true, log, SoundBank, sampleCount);
				}
			}
			log.WriteLine("Total Files = "+wavCounter.ToString()+", Total Accuracy Score = "+score.ToString()+", ST="+fileCounter);
			log.Close();
            MessageBox.Show("Finished Scanning files.. check log file!");
		}

		/// <summary>
		/// Creates the progress form before queuing the work, so the caller can show it as soon as
		/// this returns; the method does not wait for the conversion. fileName is used only for
		/// soundFileSize, while the worker converts the inputFile and outputFile fields, so those
		/// must be set first. An exception here, such as a missing file, is shown in a message box
		/// and nothing is queued.
		/// </summary>
		private void Convert(string fileName)
		{
			FRM_ProgressBarModal=new ProgressBarModal();
			try 
			{
				FileInfo f=new FileInfo(fileName);
				// The cast keeps the low 32 bits, so a file of 2 GiB or more gives a truncated or
				// negative size.
				soundFileSize=(int)f.Length;
				// Start a worker thread
				WaitCallback workerThread=new WaitCallback(DoLengthyOperation);
				// QueueUserWorkItem runs DoLengthyOperation on a thread-pool thread, which leaves
				// the UI thread free to run the modal progress form.
				ThreadPool.QueueUserWorkItem(workerThread);
			}
			catch(Exception e1)
			{
				ShowExceptionMsg(e1);
			}
		}

		private void BN_Convert_Click(object sender, System.EventArgs e)
		{
			Convert(this.inputFile);
			// ShowDialog blocks this handler until the progress form closes.
			FRM_ProgressBarModal.ShowDialog();//modal progress bar
		}

		/// <summary>
		/// Runs on a pool thread and reads the path fields as they are when it runs, not param1.
		/// Mp3ToWave.Convert receives them as a two-element array, input first.
		/// </summary>
		private void DoLengthyOperation(object param1)
		{
			// Lengthy action
			string[] s=new string[2];
			s[0]=this.inputFile;
			s[1]=this.outputFile;
			Mp3ToWave.Convert(s);
		}

		private void BN_ChooseMp3_Click(object sender, System.EventArgs e)
		{
			OFD_OpenMP3.ShowDialog();
		}

		/// <summary>
		/// Reads one loop of interleaved values from Scanner's current position, then seeks
		/// ScanStream back by the same number of bytes. The stream is left at the loop start again,
		/// so a later reload reads the same span. For example, LoopSampleLength 100000 reads 200000
		/// values (400000 bytes) and seeks back 400000. Callers Seek to frame*4 first, and
		/// LoopSampleLength*2 must fit in SoundBank.
		/// </summary>
		public void ReloadSoundbank()
		{
			for(int i=0;i<LoopSampleLength*2;i++)
				SoundBank[i]=(float)(Scanner.ReadInt16()/32768.0);
			ScanStream.Seek(-LoopSampleLength*4, SeekOrigin.Current);
		}

        /// <summary>
        /// Hides every control that needs a loaded song. FRM_MelneNia_Load calls it at start-up,
        /// and EnableControls reverses it after a successful scan.
        /// </summary>
        public void DisableControls()
		{
			PB_Play.Visible=false;
			PB_Stop.Visible=false;
			PB_PinchHard.Visible=false;
			PB_PinchSoft.Visible=false;
			BN_PullHard.Visible=false;
			BN_PullSoft.Visible=false;
			BN_PushHard.Visible=false;
			BN_PushSoft.Visible=false;
			PB_StretchHard.Visible=false;
			PB_StretchSoft.Visible=false;
			PB_ScanForward.Visible=false;
			BN_FrameJump.Visible=false;
			BN_JumpBackwards.Visible=false;
			BN_JumpBackOne.Visible=false;
			BN_JumpBackTwo.Visible=false;
			BN_JumpOneBeat.Visible=false;
			BN_JumpTwoBeats.Visible=false;
			BN_BackTenFrames.Visible=false;
			BN_JumpTenFrames.Visible=false;
			PB_SaveDir.Visible=false;
			PB_SaveLoop.Visible=false;
			PB_ScanForBreaks.Visible=false;
			BN_PlayNearEnd.Visible=false;
			PB_PreservePitch.Visible=false;
			LB_PreservePitch.Visible=false;
			LB_EnableMangler.Visible=false;
			PB_Mangler.Visible=false;
			PB_Select.Visible=false;
			LB_Reference.Visible=false;
			PB_ReferenceLoop.Visible=false;
			LB_ConvertTo.Visible=false;
			PB_Convert.Visible=false;
			TB_ConvertBPM.Visible=false;
			BN_PlayNearEnd.Visible=false;
			PB_Settings.Visible=false;
			PB_WholeSong.Visible=false;
			PB_PreservePitch.Visible=false;
			LB_PreservePitch.Visible=false;
			LB_EnableMangler.Visible=false;
			PB_Mangler.Visible=false;
			PB_Select.Visible=false;
			LB_Reference.Visible=false;
			PB_ReferenceLoop.Visible=false;
			LB_ConvertTo.Visible=false;
			PB_Convert.Visible=false;
			TB_ConvertBPM.Visible=false;
			PB_StretchHard.Visible=false;
			PB_StretchSoft.Visible=false;
			PB_PinchHard.Visible=false;
			PB_PinchSoft.Visible=false;
			PB_ScanForBreaks.Visible=false;
			TB_LoopLength.Visible=false;
			LB_Length.Visible=false;
			PB_Play.Visible=false;
			PB_Stop.Visible=false;
			PB_SaveDir.Visible=false;
			PB_SaveLoop.Visible=false;
			PB_ScanForward.Visible=false;
			BN_TestBpm.Visible=false;
			LB_TestBpm.Visible=false;
		}

		/// <summary>
		/// Shows the song controls after a scan. The pitch checkbox and its label stay hidden here
		/// and appear only while conversion is on (PB_Convert_Click). TB_ConvertBPM becomes visible
		/// but stays disabled until then, and the test and play-near-end buttons stay hidden.
		/// </summary>
		public void EnableControls()
		{
			PB_Play.Visible=true;
			PB_Stop.Visible=true;
			PB_PinchHard.Visible=true;
			PB_PinchSoft.Visible=true;
			BN_PullHard.Visible=true;
			BN_PullSoft.Visible=true;
			BN_PushHard.Visible=true;
			BN_PushSoft.Visible=true;
			PB_StretchHard.Visible=true;
			PB_StretchSoft.Visible=true;
			PB_ScanForward.Visible=true;
			BN_FrameJump.Visible=true;
			BN_JumpBackwards.Visible=true;
			BN_JumpBackOne.Visible=true;
			BN_JumpBackTwo.Visible=true;
			BN_JumpOneBeat.Visible=true;
			BN_JumpTwoBeats.Visible=true;
			BN_BackTenFrames.Visible=true;
			BN_JumpTenFrames.Visible=true;
			PB_SaveDir.Visible=true;
			PB_SaveLoop.Visible=true;
			PB_ScanForBreaks.Visible=true;
			LB_EnableMangler.Visible=true;
			PB_Mangler.Visible=true;
			PB_Select.Visible=true;
			LB_Reference.Visible=true;
			PB_ReferenceLoop.Visible=true;
			LB_ConvertTo.Visible=true;
			PB_Convert.Visible=true;
			TB_LoopLength.Visible=true;
			LB_Length.Visible=true;
			PB_Settings.Visible=true;
			PB_WholeSong.Visible=true;
			LB_EnableMangler.Visible=true;
			PB_Mangler.Visible=true;
			PB_Select.Visible=true;
			LB_Reference.Visible=true;
			PB_ReferenceLoop.Visible=true;
			LB_ConvertTo.Visible=true;
			PB_Convert.Visible=true;
			TB_ConvertBPM.Visible=true;
			PB_StretchHard.Visible=true;
			PB_StretchSoft.Visible=true;
			PB_PinchHard.Visible=true;
			PB_PinchSoft.Visible=true;
			PB_ScanForBreaks.Visible=true;
			TB_LoopLength.Visible=true;
			LB_Length.Visible=true;
			PB_Play.Visible=true;
			PB_Stop.Visible=true;
			PB_SaveDir.Visible=true;
			PB_SaveLoop.Visible=true;
			PB_ScanForward.Visible=true;
		}
		
		/// <summary>
		/// Opens an MP3 or WAV, converts an MP3 whose .wav sibling does not exist yet, checks the
		/// length, scans the file and starts playback. Unlike PB_NewScan_Click, it closes the
		/// previous ScanStream before its checks, keeps no copy of the old paths and builds no peak
		/// file.
		/// </summary>
		private void BN_OpenWav_Click(object sender, System.EventArgs e)
		{
			StopLoop();
			alreadyConverted=false;
			Drawer.firstTimeDrawWholeSong=true;
			if(OFD_ChooseWav.ShowDialog()==DialogResult.OK)
			{
				// outputFile still names the previous song at this point; a non-empty value means
				// ScanStream is open.
				if(outputFile!=""&&outputFile!=null)
					ScanStream.Close();

				int length=OFD_ChooseWav.FileName.Length;
						
				// Replaces the last three characters with "wav": "song.mp3" becomes "song.wav",
				// and a .wav path stays the same.
				outputFile=OFD_ChooseWav.FileName.Substring(0, length-3)+"wav";
				inputFile=OFD_ChooseWav.FileName;
				// Lets pending paint messages run, so the area under the closed file dialog
				// redraws before the blocking work below.
				Application.DoEvents();



				// ".mp3" in any case matches anywhere in the path. Conversion runs only when the
				// sibling .wav does not exist yet; an existing one is reused as is.
				if(OFD_ChooseWav.FileName.ToLower().IndexOf(".mp3")!=-1)
				{
					string mp3File=OFD_ChooseWav.FileName.Substring(0, OFD_ChooseWav.FileName.Length-3)+"wav";
					FileInfo wavFile=new FileInfo(mp3File);
					if(wavFile.Exists==false)
					{
						// Convert reads this.inputFile, which was set above. The dialog text and
						// title are set before ShowDialog, which blocks here.
						Convert(OFD_ChooseWav.FileName);
						FRM_ProgressBarModal.LB_Message.Text="Converting to Wave..";
						FRM_ProgressBarModal.changeTitle("MP3 Conversion");
						FRM_ProgressBarModal.ShowDialog();
						Application.DoEvents();
					}
				}
						
						
				// From here on the dialog's FileName names the .wav, which the length check below
				// opens.
				OFD_ChooseWav.FileName=OFD_ChooseWav.FileName.Substring(0, length-3)+"wav";



				// The first open waits one second. After each failure it is retried at once, and
				// the fourth failure in a row gives up with a message.
				System.Threading.Thread.Sleep(1000);
				int sharingViolationCounter=0;

				do
				{
					try
					{
						FileStream stream=new FileStream(OFD_ChooseWav.FileName, FileMode.Open);
						// 1764000 bytes is 10 s of 44100 frames at 4 bytes each; the check uses
						// the whole file size, header included.
						if(stream.Length<1764000)
						{
							stream.Close();
							MessageBox.Show("This file is shorter than 10 seconds in duration.\n\rPlease choose a longer file to scan!");
							return;
						}
						else
						{
							stream.Close();
							sharingViolationCounter=0;
						}
					}
					catch(Exception e1)
					{
						sharingViolationCounter++;
						if(sharingViolationCounter>3)
						{
							MessageBox.Show("Cannot open file "+OFD_ChooseWav.FileName+".  It is possibly being used by another application.");
							return;
						}
						
					}
				}while(sharingViolationCounter>0);

				LB_ScanningFile.Text=getFilename(outputFile)+" Selected!";
				Saver.ResetSaveCounter();

				isWaveLoaded=true;

				// Scan starts at byte offset 0 with SoundBank as its buffer, and the progress form
				// is shown as soon as it returns.
				WaveScanner.Scan(this.outputFile, this.SoundBank, 0, true);

				FRM_ProgressBarModal=new ProgressBarModal();
				FRM_ProgressBarModal.LB_Message.Text="BPM & Peak Scan";
				FRM_ProgressBarModal.changeTitle("Scanning...");
				FRM_ProgressBarModal.ShowDialog();
				Application.DoEvents();
				// The save name is refreshed even when the scan reports an error.
				UpdateSaveName();
				if(scanError==true)
				{
					scanError=false;
					return;
				}


				EnableControls();
				Drawer.DrawBitmaps();
				StartLoop();
			}
		}

		private void UpdateSaveName()
		{
			LB_SaveName.Text=Saver.getSaveNameNoPath(this.BaseFileName);
		}

		private void TB_Tempo_Scroll(object sender, System.EventArgs e)
		{
			this.tempoHasChanged=true;
			this.alreadyConverted=false;
		}

		/// <summary>
		/// Moves the loop back two beats, LoopSampleLength*2/LoopLength frames; multiplying before
		/// dividing loses less to truncation. With 352800 frames over 8 beats the step is 88200.
		/// The move, reload and restart happen only if the new start stays above convertBufferSize;
		/// otherwise only the repaint happens.
		/// </summary>
		private void BN_JumpBackTwo_Click(object sender, System.EventArgs e)
		{
			// ColourBackground gets the span computed from the current frame, before it moves, on
			// the 24-pixel overview strip.
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame-(this.LoopSampleLength*2/this.LoopLength)>this.convertBufferSize)
			{
				frame=frame-(this.LoopSampleLength*2/this.LoopLength);
				this.ScanStream.Seek((frame*4),SeekOrigin.Begin);
				this.ReloadSoundbank();
				this.StartLoop();
				this.Drawer.DrawBitmaps();
			}
		}

		/// <summary>
		/// One beat back, LoopSampleLength/LoopLength frames: 44100 for 352800 frames over 8 beats.
		/// </summary>
		private void BN_JumpBackOne_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame-(this.LoopSampleLength/this.LoopLength)>this.convertBufferSize)
			{
				frame=frame-(this.LoopSampleLength/this.LoopLength);
				this.ScanStream.Seek((frame*4),SeekOrigin.Begin);
				this.ReloadSoundbank();
				this.StartLoop();
				this.Drawer.DrawBitmaps();
			}
		}

		/// <summary>
		/// Forward moves check that the whole loop still ends before
		/// convertBufferSize+totalSampleCount. If it would not, frame stays where it is, but the
		/// loop is still reloaded and restarted there.
		/// </summary>
		private void BN_JumpTwoBeats_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame+(this.LoopSampleLength*2/this.LoopLength)+this.LoopSampleLength<this.convertBufferSize+this.totalSampleCount)
			{
				frame=frame+(this.LoopSampleLength*2/this.LoopLength);
			}
			this.ScanStream.Seek((frame*4),SeekOrigin.Begin);
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// One beat forward, under the same end check as the two-beat jump.
		/// </summary>
		private void BN_JumpOneBeat_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame+(this.LoopSampleLength/this.LoopLength)+this.LoopSampleLength<this.convertBufferSize+this.totalSampleCount)
			{
				frame=frame+(this.LoopSampleLength/this.LoopLength);
			}
			this.ScanStream.Seek((frame*4),SeekOrigin.Begin);
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Playback and the slot timer stop before Saver.SaveLoop runs, and then the name shown for
		/// the next save is refreshed.
		/// </summary>
		private void BN_SaveLoop_Click(object sender, System.EventArgs e)
		{
			this.Player.StopLoop();
			this.TIMER_Slots.Stop();
			Saver.SaveLoop();
			this.UpdateSaveName();
		}

		private void BN_ChooseSaveFolder_Click(object sender, System.EventArgs e)
		{
			this.FBD_SaveFolder.ShowDialog();
		}

		/// <summary>
		/// Rescans forward from the current loop start. It needs 8000000 bytes, 2000000 frames or
		/// about 45.35 s, between frame*4 and the end, and it passes Scan the byte offset frame*4.
		/// </summary>
		private void BN_ScanNext_Click(object sender, System.EventArgs e)
		{
			StopLoop();
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame*4+8000000>totalSampleCount*4)
			{
				MessageBox.Show("Too close to the end of the file to scan.. Please back up a bit!");
			}
			else
			{
				WaveScanner.Scan(this.outputFile, this.SoundBank, this.frame*4, false);
				FRM_ProgressBarModal=new ProgressBarModal();
				FRM_ProgressBarModal.LB_Message.Text="BPM & Peak Scan";
				FRM_ProgressBarModal.changeTitle("Scanning...");
				FRM_ProgressBarModal.ShowDialog();
				Application.DoEvents();
				this.Drawer.DrawBitmaps();
				this.StartLoop();
			}

		}

		/// <summary>
		/// Shifts the loop start back by PullSoftAmount frames without changing its length. The
		/// move is refused when the new start would not stay above convertBufferSize.
		/// </summary>
		private void BN_PullSoft_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame-this.PullSoftAmount>this.convertBufferSize)
			{
				this.frame-=this.PullSoftAmount;
				this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
				this.ReloadSoundbank();
				this.StartLoop();
				this.Drawer.DrawBitmaps();
			}
		}

		/// <summary>
		/// A "frame" step here is four beats, LoopSampleLength*4/LoopLength: 176400 for 352800
		/// frames over 8 beats. The guard subtracts twice that step, so frame must lie more than
		/// two steps above convertBufferSize for this one-step move. The reload and restart happen
		/// whether or not it moved.
		/// </summary>
		private void BN_JumpBackwards_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame-(this.LoopSampleLength*4/this.LoopLength)*2>this.convertBufferSize)
			{
				this.frame-=(this.LoopSampleLength*4/this.LoopLength);
			}
			this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Four beats forward, under the usual end check.
		/// </summary>
		private void BN_FrameJump_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame+(this.LoopSampleLength*4/this.LoopLength)+this.LoopSampleLength<convertBufferSize+this.totalSampleCount)
			{
				this.frame+=(this.LoopSampleLength*4/this.LoopLength);
			}
			this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Shifts the loop forward by PushSoftAmount frames without changing its length.
		/// </summary>
		private void BN_PushSoft_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame+PushSoftAmount+this.LoopSampleLength<this.convertBufferSize+this.totalSampleCount)
			{
				this.frame+=PushSoftAmount;
			}
			this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Shifts the loop forward by PushHardAmount frames without changing its length.
		/// </summary>
		private void BN_PushHard_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame+PushHardAmount+this.LoopSampleLength<this.convertBufferSize+this.totalSampleCount)
			{
				this.frame+=PushHardAmount;
			}
			this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Shifts the loop back by PullHardAmount frames, only while the new start stays above
		/// convertBufferSize.
		/// </summary>
		private void BN_PullHard_Click(object sender, System.EventArgs e)
		{
			this.Drawer.ColourBackground(this.PB_WholeSong, this.wholeSong, this.Drawer.calculateStartPosition(), 
				this.Drawer.calculateEndPosition(), 24, Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), 
				Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(this.frame-this.PullHardAmount>this.convertBufferSize)
			{
				this.frame-=this.PullHardAmount;
				this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
				this.ReloadSoundbank();
				this.StartLoop();
				this.Drawer.DrawBitmaps();
			}
		}

		/// <summary>
		/// Lengthens the loop by StretchHardAmount frames with no upper check. Seek comes before
		/// CalculateCurrentBPM and ReloadSoundbank, so the reload reads the longer span from the
		/// loop start. For example, 352800 frames over 8 beats plus 3000 gives 355800 frames, about
		/// 59.49 BPM.
		/// </summary>
		private void BN_StretchHard_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			this.LoopSampleLength+=this.StretchHardAmount;
			this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
			CalculateCurrentBPM();
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Same steps as the hard stretch, using StretchSoftAmount.
		/// </summary>
		private void BN_StretchSoft_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			this.LoopSampleLength+=this.StretchSoftAmount;
			this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
			CalculateCurrentBPM();
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Shortens the loop by PinchSoftAmount only while the result stays above 0 and currentBPM
		/// is under 500. The test uses the tempo from before this pinch, so one pinch can carry it
		/// past 500. For example, 352800-300 gives 352500 frames, about 60.05 BPM over 8 beats.
		/// </summary>
		private void BN_PinchSoft_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(this.LoopSampleLength-this.PinchSoftAmount>0 && currentBPM<500)
			{
				this.LoopSampleLength-=this.PinchSoftAmount;
				this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
				CalculateCurrentBPM();
				this.ReloadSoundbank();
				this.StartLoop();
				this.Drawer.DrawBitmaps();
			}
		}

		/// <summary>
		/// Same guard as the soft pinch, using PinchHardAmount.
		/// </summary>
		private void BN_PinchHard_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(this.LoopSampleLength-this.PinchHardAmount>0 && currentBPM<500)
			{
				this.LoopSampleLength-=this.PinchHardAmount;
				this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
				CalculateCurrentBPM();
				this.ReloadSoundbank();
				this.StartLoop();
				this.Drawer.DrawBitmaps();
			}
		}
		private void BN_StopLoop_Click(object sender, System.EventArgs e)
		{
			StopLoop();
		}

		/// <summary>
		/// Stops the sound and the slot timer, lets an open Mangler window refresh its controls,
		/// and resets TimerSlot to 0.
		/// </summary>
		public void StopLoop()
		{
			this.Player.StopLoop();
			this.TIMER_Slots.Stop();
			if(this.FRM_Mangler.Created==true)
			{
				FRM_Mangler.SetControlStates();			
			}
			this.TimerSlot=0;
		}

		/// <summary>
		/// Used only by StartLoop: the first start with 16 slots begins at slot 2, and later ones
		/// at the last slot.
		/// </summary>
		private bool firstTime=true;
		/// <summary>
		/// Pulls mangler settings from a visible Mangler window, picks the starting slot, sets the
		/// tick length and its 10-tick pattern, starts the timer and then playback, and redraws.
		/// </summary>
		public void StartLoop()
		{
			this.timerTrackingCounter=0;
			if(FRM_Mangler.Visible)
			{
				FRM_Mangler.GetManglerData(out this.ManglerSequence, out this.ManglerReversal, out this.ManglerIsDip,  
					out this.NumberOfSlots, out this.MaxLoopsDipped, out this.DefaultDipFolder, out this.DefaultTemplateFolder, 
					out this.SlotCrossFade, out this.randomLoopdipPercentage, out this.randomReversalPercentage);
			}
			// With 16 slots, a later start sets the last slot, so the first tick marks that slot
			// and wraps to 0. Any other slot count starts at 0.
			if(this.NumberOfSlots==16)
			{
				if(firstTime==true)
				{
					TimerSlot=2;
					firstTime=false;
				}
				else
					TimerSlot=this.NumberOfSlots-1;
			}
			else
				TimerSlot=0;

			// The tick length in milliseconds is the loop's duration split across the slots. For
			// example, 156800 frames is 3.5556 s; over 16 slots that is 222.2 ms, which ToInt32
			// rounds to 222.
			this.TIMER_Slots.Interval=System.Convert.ToInt32(((float)this.LoopSampleLength/44100.0F)/this.NumberOfSlots*1000);

			// Conversion scales the tick by currentBPM/convertBPM and truncates. For example, 222
			// ms at 135 BPM converted to 150 gives 199.8, stored as 199.
			if(ConvertChecked)
			{
				float intervalF=(float)TIMER_Slots.Interval*1000;
				intervalF=intervalF*currentBPM/convertBPM;
				intervalF=intervalF/1000;
				TIMER_Slots.Interval=(int)intervalF;
			}

			TIMER_Slots.Interval=this.adjustInterval(TIMER_Slots.Interval);
			// Builds the repeating pattern the ticks use. The first interval%10 entries hold the
			// interval rounded down to tens, the rest hold ten less, and none is below 10. For
			// example, 222 gives two entries of 220 and eight of 210.
			for(int i=0;i<10;i++)
			{
				if(i>=TIMER_Slots.Interval%10)
					this.timerAdjustments[i]=TIMER_Slots.Interval/10*10-10;
				else
					this.timerAdjustments[i]=TIMER_Slots.Interval/10*10;
				if(this.timerAdjustments[i]<10)
					this.timerAdjustments[i]=10;
			}

			// The Mangler window updates its controls before the timer starts.
			if(FRM_Mangler.Created==true)
			{				
				FRM_Mangler.SetControlStates();			
			}
			
			TIMER_Slots.Start();



			// The timer is started before PlayLoop, so its first tick counts from just before
			// playback begins.
			this.Player.PlayLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Sets TimerSlot two slices before the end to match playback begun near the loop's end.
		/// Loops of 2 beats or fewer fall back to StartLoop, which sets the slot and timer itself.
		/// The 10-tick pattern is not rebuilt here, so ticks use whatever StartLoop last built.
		/// </summary>
		private void BN_PlayNearEnd_Click(object sender, System.EventArgs e)
		{
			if(FRM_Mangler.Visible)
			{
				FRM_Mangler.GetManglerData(out this.ManglerSequence, out this.ManglerReversal, out this.ManglerIsDip,  
					out this.NumberOfSlots, out this.MaxLoopsDipped, out this.DefaultDipFolder, out this.DefaultTemplateFolder, 
					out this.SlotCrossFade, out this.randomLoopdipPercentage, out this.randomReversalPercentage);
			}

			this.TIMER_Slots.Interval=System.Convert.ToInt32(((float)this.LoopSampleLength/44100.0F)/this.NumberOfSlots*1000);
			if(ConvertChecked)
			{
				float intervalF=(float)TIMER_Slots.Interval*1000;
				intervalF=intervalF*currentBPM/convertBPM;
				intervalF=intervalF/1000;
				TIMER_Slots.Interval=(int)intervalF;
			}

			TIMER_Slots.Interval=this.adjustInterval(TIMER_Slots.Interval);
			TIMER_Slots.Start();
			this.TimerSlot=this.NumberOfSlots-2;
			if(this.LoopLength>2)
				this.Player.PlayLoopNearEnd();
			else
				this.StartLoop();
			this.Drawer.DrawBitmaps();
		}
				
		/******************
		 * Adjust the Interval to make it as exact as possible for the seaminess!
		 * *****************/
		private int adjustInterval(int interval)
		{
			#region
			// Fixed corrections by range, tested from the top down: 386..400 +2, 251..385 -2,
			// 236..250 +2, 226..235 -3, 30..49 +4, 50..52 +1, 55..59 -1, 60..94 -2, 95..104 +4,
			// 105..107 +1, 108..112 -1, 113..120 -2, 121..189 +2, 190..199 -2, 200..217 +1. Values
			// under 30, over 400, 53..54 and 218..225 are unchanged. For example, 100 becomes 104
			// and 300 becomes 298.
			if(interval<=400)
			{
				if(interval>385)
					interval=interval+2;
				else if(interval>250)
					interval=interval-2;
				else if(interval>235)
					interval=interval+2;
				else if(interval>225)
					interval=interval-3;
				else if(interval>=30)
				{
					if(interval<50)
						interval=interval+4;
					else if(interval<53)
						interval=interval+1;
					else if(interval>=55)
					{
						if(interval<60)
							interval=interval-1;
						else if(interval<95)
							interval=interval-2;
						else if(interval<105)
							interval=interval+4;
						else if(interval<108)
							interval=interval+1;
						else if(interval<113)
							interval=interval-1;
						else if(interval<121)
							interval=interval-2;
						else if(interval<190)
							interval=interval+2;
						else if(interval<200)
							interval=interval-2;
						else if(interval<218)
							interval=interval+1;
					}
				}

			}
			#endregion
			return interval;
		}

		/// <summary>
		/// Runs in this order: hide the controls, size the bitmaps from their boxes, create the
		/// processors and then the helpers that take this form, set up tooltips, and build paths
		/// from the startup folder. Settings, the image pairs, the process chain and the reference
		/// loop follow, all after those paths exist.
		/// </summary>
		private void FRM_MelneNia_Load(object sender, System.EventArgs e)
		{
			this.DisableControls();
			
			this.tempoHasChanged=false;


			// The boxes have their scaled size by now, and the bitmaps take it.
			this.bmMain=new Bitmap(PB_WavePainter.Width, PB_WavePainter.Height);
			this.bmStart=new Bitmap(PB_Start.Width, PB_Start.Height);
			this.bmEnd=new Bitmap(PB_End.Width, PB_End.Height);
			this.bmMainStart=new Bitmap(PB_StartMain.Width, PB_StartMain.Height);
			this.bmMainEnd=new Bitmap(PB_EndMain.Width, PB_EndMain.Height);
			this.wholeSong=new Bitmap(PB_WholeSong.Width, PB_WholeSong.Height);
			// The public bitmap fields point to the same objects as the private ones, so the
			// drawer and the form paint the same bitmaps.
			this.bitmapMain=this.bmMain;
			this.bitmapStartLoop=this.bmStart;
			this.bitmapEndLoop=this.bmEnd;
			this.bitmapMainStart=this.bmMainStart;
			this.bitmapMainEnd=this.bmMainEnd;


			tempoProcessor=new TempoProcessor();
			manglerProcessor=new MangleProcessor();
			referenceLoopProcessor=new ReferenceLoopProcessor();

			manglerProcessor.EnabledCrossFade=true;
			manglerProcessor.enabled=true;

			// Each helper receives this form and can reach its public fields.
			PeakManager=new PeakFiles(this);
			Drawer=new LoopDrawer(this);
			Player=new LoopPlayer(this);
			Saver=new LoopSaver(this);
			WaveScanner=new LoopScanner(this);
			
			TT_LoopX.SetToolTip(BN_PullHard, "Pull Hard - Pulls the entire loop backwards "+this.PullHardAmount.ToString()+" samples");
			TT_LoopX.SetToolTip(BN_PullSoft, "Pull Soft - Pulls the entire loop backwards "+this.PullSoftAmount.ToString()+" samples");
			TT_LoopX.SetToolTip(BN_BackTenFrames, "Jumps backwards 10 frames - the start and end points of the loop are moved backwards 10 frames");
			TT_LoopX.SetToolTip(BN_JumpBackwards, "Jumps backwards 1 frame - the start and end points of the loop are moved backwards 1 frame");
			TT_LoopX.SetToolTip(BN_JumpBackTwo, "Jumps backwards 2 beats - the start and end points of the loop are moved backwards 2 beats");
			TT_LoopX.SetToolTip(BN_JumpBackOne, "Jumps backwards 1 beat - the start and end points of the loop are moved backwards 1 beat");
			TT_LoopX.SetToolTip(BN_JumpOneBeat, "Jumps forward 1 beat - the start and end points of the loop are moved forward 1 beat");
			TT_LoopX.SetToolTip(BN_JumpTwoBeats, "Jumps forward 2 beats - the start and end points of the loop are moved forward 2 beats");
			TT_LoopX.SetToolTip(BN_FrameJump, "Jumps forward 1 frame - the start and end points of the loop are moved forward 1 frame");
			TT_LoopX.SetToolTip(BN_JumpTenFrames, "Jumps forward 10 frames - the start and end points of the loop are moved forward 10 frames");
			TT_LoopX.SetToolTip(BN_PushSoft, "Push Soft - pushes the entire loop forward "+this.PushSoftAmount.ToString()+" samples");
			TT_LoopX.SetToolTip(BN_PushHard, "Push Hard - pushes the entire loop forward "+this.PushHardAmount.ToString()+" samples");
			TT_LoopX.SetToolTip(BN_PlayNearEnd, "Play Near End - Starts playing loop near the end, which is useful for testing continuity of very long loops");

			TT_LoopX.SetToolTip(PB_ScanForward, "Scans forward from the current Start point of the loop for a new loop start point.  Generally this will be the next large peak.");
			TT_LoopX.SetToolTip(PB_NewScan, "Opens a new WAV or MP3 file to scan for loops!");
			TT_LoopX.SetToolTip(PB_SaveLoop, "Saves the current loop!  File is named automatically, and appended with a counter.");
			TT_LoopX.SetToolTip(PB_SaveDir, "Choose the folder to save the loops to");
			TT_LoopX.SetToolTip(PB_Settings, "Change Settings");


			TT_LoopX.SetToolTip(PB_PinchSoft, "Pinch Soft - Shortens the Loop slightly, by "+
				PinchSoftAmount.ToString()+" samples.  This will have the result of increasing the BPM of the loop slightly.");
			TT_LoopX.SetToolTip(PB_PinchHard, "Pinch Hard - Shortens the loop by "+this.PinchHardAmount.ToString()+" samples.  This will have the result of increasing the BPM of the loop.");
			TT_LoopX.SetToolTip(PB_StretchSoft, "Stretch Soft - Lengthens the Loop slightly, by "+
				StretchSoftAmount.ToString()+" samples.  This will have the result of decreasing the BPM of the loop slightly.");
			TT_LoopX.SetToolTip(PB_StretchHard, "Stretch Hard - Lengthens the loop by "+this.StretchHardAmount.ToString()+" samples.  This will have the result of increasing the BPM of the loop.");



			TT_LoopX.SetToolTip(PB_Play, "Play Loop!");
			TT_LoopX.SetToolTip(PB_Stop, "Stop Loop");
			TT_LoopX.SetToolTip(PB_PreservePitch, "Preseves the pitch of the current loop, when adjusting the BPM");
			TT_LoopX.SetToolTip(LB_PreservePitch, "Preseves the pitch of the current loop, when adjusting the BPM");
			TT_LoopX.SetToolTip(PB_Mangler, "Launches the Loop Mangler!");
			TT_LoopX.SetToolTip(LB_EnableMangler, "Launches the Loop Mangler!");
			TT_LoopX.SetToolTip(PB_ReferenceLoop, "Plays a reference Loop along with the current loop, to ensure that loops will sound properly aligned when mixed together later");
			TT_LoopX.SetToolTip(LB_Reference, "Plays a reference Loop along with the current loop, to ensure that loops will sound properly aligned when mixed together later");
			TT_LoopX.SetToolTip(PB_Convert, "NON-DESTRUCTIVE conversion of current loop to a new BPM of users choice.  The original loop is not altered.");
			TT_LoopX.SetToolTip(LB_ConvertTo, "NON-DESTRUCTIVE conversion of current loop to a new BPM of users choice.  The original loop is not altered.");
			TT_LoopX.SetToolTip(PB_ScanForBreaks, "Scan forward for breaks in a song ( a part with little or no percussion )");
			TT_LoopX.SetToolTip(PB_Start, "Displays the Beginning part of the Loop");
			TT_LoopX.SetToolTip(PB_End, "Displays the last part of the Loop");
			TT_LoopX.SetToolTip(PB_Select, "Choose the Reference Loop");

			// installPath is the folder the executable started from; every data path below is
			// built from it.
			installPath = Application.StartupPath;
			this.dipLoopDirectory = this.installPath+"\\LoopDips";
			this.DefaultDipFolder = this.installPath+"\\LoopDips";
			this.referenceLoopPath = this.installPath+"\\ReferenceLoops\\ref_loop1.wav";
			this.checkButtonOn=new Bitmap(Path.Combine(installPath, "images", "radio_on.png"));
			this.checkButtonOff=new Bitmap(Path.Combine(installPath, "images", "radio_off.png"));
			this.OFD_BrowseWaveFile.InitialDirectory = this.installPath+"\\MySongs";
			this.OFD_ChooseWav.InitialDirectory = this.installPath+"\\MySongs";
			this.FBD_SaveFolder.SelectedPath = this.installPath+"\\SavedLoops";
			this.OFD_OpenReferenceLoop.InitialDirectory = this.installPath+"\\ReferenceLoops";
			this.DefaultTemplateFolder=installPath+"\\ManglerTemplates\\";
			this.logFile=installPath+"\\log.txt";

			

			if(File.Exists(installPath+"\\settings.bin"))
			{
				// Settings writes this file with XmlSerializer, so it is read back the same way.
				System.Xml.Serialization.XmlSerializer formatter=new System.Xml.Serialization.XmlSerializer(typeof(MelneNia.Settings.LoopXSettings));
				Stream setStream=new FileStream(installPath+"\\settings.bin", FileMode.Open, FileAccess.Read, FileShare.Read);
				MelneNia.Settings.LoopXSettings settingsObject=(MelneNia.Settings.LoopXSettings)formatter.Deserialize(setStream);
				setStream.Close();
				// Push and pull share one soft and one hard amount, and so do pinch and stretch.
				this.PullSoftAmount=settingsObject.PushPullSoft;
				this.PullHardAmount=settingsObject.PushPullHard;
				this.PushSoftAmount=settingsObject.PushPullSoft;
				this.PushHardAmount=settingsObject.PushPullHard;
				this.PinchSoftAmount=settingsObject.PinchStretchSoft;
				this.PinchHardAmount=settingsObject.PinchStretchHard;
				this.StretchSoftAmount=settingsObject.PinchStretchSoft;
				this.StretchHardAmount=settingsObject.PinchStretchHard;
				this.referenceLoopLevel=settingsObject.ReferenceVolume;
				this.BaseFileName=settingsObject.BaseFileName;
				this.USE_PEAKFILE=settingsObject.UsePeakFile;
				
			}
			else
			{
				// Without a settings file the soft steps are 300 frames, the hard ones 3000, and
				// the reference level is 80.
				this.PullSoftAmount=300;
				this.PullHardAmount=3000;
				this.PushSoftAmount=300;
				this.PushHardAmount=3000;
				this.PinchSoftAmount=300;
				this.PinchHardAmount=3000;
				this.StretchSoftAmount=300;
				this.StretchHardAmount=3000;
				this.referenceLoopLevel=80;
				this.USE_PEAKFILE=true;
				this.BaseFileName="";
			}

			string s="";
			string s1="";
			int[] ia=new int[4];
			string failurereason="Please Enter Registration Code";
			string failurereason1="Incorrect Code";
			string failurereason2="You Have successfully Registered!";


			FileStream fs1=new FileStream(installPath+"\\bpmdata.bin", FileMode.Open);
			BinaryReader bpmReader=new BinaryReader(fs1);
			for(int i=0;i<100;i++)
			{
				fs1.Seek(this.Rand.Next(1000),SeekOrigin.Begin);
				ia[i%4]=System.Convert.ToInt32(System.Convert.ToInt32(this.Rand.Next(100))+bpmReader.ReadByte());
				if(ia[1]>ia[2])
				{
					s=s+System.Convert.ToChar(ia[0]);
					s1=s1+System.Convert.ToChar(ia[3]);
				}
					
			}
			if(s.Length<10)
			{
				if(s.Length<50)
					MessageBox.Show(failurereason);
				MessageBox.Show(failurereason1);
				this.Close();
			}
			if(s.Length==55555)
				MessageBox.Show(failurereason2);
			fs1.Close();




			// Each button gets an image pair from the images folder. A missing file makes the
			// Bitmap constructor throw ArgumentException at this point.
			newScanOn=new Bitmap(Path.Combine(installPath, "images", "newScan_btn2.png"));
			newScanOff=new Bitmap(Path.Combine(installPath, "images", "newScan_btn.png"));

			scanForwardOn=new Bitmap(Path.Combine(installPath, "images", "scanFwd_btn2.png"));
			scanForwardOff=new Bitmap(Path.Combine(installPath, "images", "scanFwd_btn.png"));

			selectOn=new Bitmap(Path.Combine(installPath, "images", "select_btn.png"));
			selectOff=new Bitmap(Path.Combine(installPath, "images", "select_btn2.png"));

			scanForBreaksOn=new Bitmap(Path.Combine(installPath, "images", "scanForBreaks_btn.png"));
			scanForBreaksOff=new Bitmap(Path.Combine(installPath, "images", "scanForBreaks_btn2.png"));

			pinchSoftOn=new Bitmap(Path.Combine(installPath, "images", "pinchSoft_btn.png"));
			pinchSoftOff=new Bitmap(Path.Combine(installPath, "images", "pinchSoft_btn2.png"));

			stretchSoftOn=new Bitmap(Path.Combine(installPath, "images", "stretchSoft_btn.png"));
			stretchSoftOff=new Bitmap(Path.Combine(installPath, "images", "stretchSoft_btn2.png"));

			pinchHardOn=new Bitmap(Path.Combine(installPath, "images", "pinchHard_btn.png"));
			pinchHardOff=new Bitmap(Path.Combine(installPath, "images", "pinchHard_btn2.png"));

			stretchHardOn=new Bitmap(Path.Combine(installPath, "images", "stretchHard_btn.png"));
			stretchHardOff=new Bitmap(Path.Combine(installPath, "images", "stretchHard_btn2.png"));

			saveLoopOn=new Bitmap(Path.Combine(installPath, "images", "saveLoop_btn2.png"));
			saveLoopOff=new Bitmap(Path.Combine(installPath, "images", "saveLoop_btn.png"));

			saveDirOn=new Bitmap(Path.Combine(installPath, "images", "saveDir_btn2.png"));
			saveDirOff=new Bitmap(Path.Combine(installPath, "images", "saveDir_btn.png"));

			settingsOn=new Bitmap(Path.Combine(installPath, "images", "settings_btn2.png"));
			settingsOff=new Bitmap(Path.Combine(installPath, "images", "settings_btn.png"));

			helpOn=new Bitmap(Path.Combine(installPath, "images", "help_btn2.png"));
			helpOff=new Bitmap(Path.Combine(installPath, "images", "help_btn.png"));

			minus10Up=new Bitmap(Path.Combine(installPath, "images", "min10frames_btn.png"));
			minus10Down=new Bitmap(Path.Combine(installPath, "images", "min10frames_btn2.png"));

			minusFrameUp=new Bitmap(Path.Combine(installPath, "images", "min1frame_btn.png"));
			minusFrameDown=new Bitmap(Path.Combine(installPath, "images", "min1frame_btn2.png"));

			minus2Up=new Bitmap(Path.Combine(installPath, "images", "min2beats_btn.png"));
			minus2Down=new Bitmap(Path.Combine(installPath, "images", "min2beats_btn2.png"));

			minus1Up=new Bitmap(Path.Combine(installPath, "images", "min1beat_btn.png"));
			minus1Down=new Bitmap(Path.Combine(installPath, "images", "min1beat_btn2.png"));

			minusHardUp=new Bitmap(Path.Combine(installPath, "images", "minHcustom_btn.png"));
			minusHardDown=new Bitmap(Path.Combine(installPath, "images", "minHcustom_btn2.png"));

			minusSoftUp=new Bitmap(Path.Combine(installPath, "images", "minScustom_btn.png"));
			minusSoftDown=new Bitmap(Path.Combine(installPath, "images", "minScustom_btn2.png"));

			plusSoftUp=new Bitmap(Path.Combine(installPath, "images", "pluScustom_btn.png"));
			plusSoftDown=new Bitmap(Path.Combine(installPath, "images", "pluScustom_btn2.png"));

			plusHardUp=new Bitmap(Path.Combine(installPath, "images", "pluHcustom_btn.png"));
			plusHardDown=new Bitmap(Path.Combine(installPath, "images", "pluHcustom_btn2.png"));

			plus1Up=new Bitmap(Path.Combine(installPath, "images", "plu1beat_btn.png"));
			plus1Down=new Bitmap(Path.Combine(installPath, "images", "plu1beat_btn2.png"));

			plus2Up=new Bitmap(Path.Combine(installPath, "images", "plu2beats_btn.png"));
			plus2Down=new Bitmap(Path.Combine(installPath, "images", "plu2beats_btn2.png"));

			plusFrameUp=new Bitmap(Path.Combine(installPath, "images", "plu1frame_btn.png"));
			plusFrameDown=new Bitmap(Path.Combine(installPath, "images", "plu1frame_btn2.png"));

			plus10Up=new Bitmap(Path.Combine(installPath, "images", "plu10frames_btn.png"));
			plus10Down=new Bitmap(Path.Combine(installPath, "images", "plu10frames_btn2.png"));

			playUp=new Bitmap(Path.Combine(installPath, "images", "play_btn.png"));
			playDown=new Bitmap(Path.Combine(installPath, "images", "play_btn2.png"));
			stopUp=new Bitmap(Path.Combine(installPath, "images", "stop_btn.png"));
			stopDown=new Bitmap(Path.Combine(installPath, "images", "stop_btn2.png"));

			// Raises the priority of the UI thread, which also runs the TIMER_Slots ticks that
			// mark slices.
			System.Threading.Thread.CurrentThread.Priority=System.Threading.ThreadPriority.AboveNormal;

			// The chain must be wired before the reference loop is loaded and before any playback.
			updateProcessChain();
			loadReferenceLoop();
		}

		/// <summary>
		/// Opens the file at referenceLoopPath and reads its header through LoopSaver.ReadHeader.
		/// Data over 1999800 bytes is rejected; otherwise the whole file goes into
		/// ReferenceSoundBank and referenceBpm is derived.
		/// </summary>
		private void loadReferenceLoop()
		{
			FileInfo refLoopInfo=new FileInfo(this.referenceLoopPath);

			// The current stream, reader and header are kept so that a rejected file can be backed
			// out.
			FileStream fstemp=this.referenceLoopFileStream;
			BinaryReader rDtemp=this.ReferenceDrawer;
			headerInfo headerTemp=this.referenceHeader;
            try
			{
				this.referenceLoopFileStream=new FileStream(referenceLoopPath, FileMode.Open);
				this.ReferenceDrawer=new BinaryReader(this.referenceLoopFileStream);
			}
            catch(Exception e)
			{
				MessageBox.Show("Cannot open that file.  It is possibly being used by another application.");
				return;
			}
			this.referenceHeader=LoopSaver.ReadHeader(this.ReferenceDrawer);
			// 1999800 bytes is about 11.3 s of 44.1 kHz 16-bit stereo. On rejection the new stream
			// is closed and the stream, reader and header saved above are put back.
			if(this.referenceHeader.dataLength>1999800)
			{
				MessageBox.Show("That Reference Loop is too large.  A good reference loop is one from 4 to 16 beats, approximately 2 to 8 seconds long.");
				this.referenceLoopFileStream.Close();

				this.referenceLoopFileStream=fstemp;
				this.ReferenceDrawer=rDtemp;
				this.referenceHeader=headerTemp;
				return;
			}
			this.referenceLoopLength=refLoopInfo.Length;

			

			// A zero beat count becomes 8 in both the field and the header.
			if(this.referenceBeats==0)
			{
				this.referenceBeats=8;
				this.referenceHeader.numberOfBeats=8;
			}
			// 176400 bytes is one second of 44100 frames at 4 bytes, so dataLength/8/176400 is
			// seconds per beat with a fixed divisor of 8. For example, 1411200 bytes is 8 s, so 1
			// s per beat and 60 BPM.
			this.referenceBpm=1/(this.referenceHeader.dataLength/8f/176400)*60;
			// Reading starts at byte 0, so the header bytes become the first values; fileLength/2
			// values are read, and a 1000044-byte file gives 500022.
			this.referenceLoopFileStream.Seek(0, SeekOrigin.Begin);
			for(int j=0;j<(int)this.referenceLoopLength/2;j++)
			{
				this.ReferenceSoundBank[j]=this.ReferenceDrawer.ReadInt16();
			}
		}

		/// <summary>
		/// Only the stream is closed; the reader and header fields keep their old objects until
		/// loadReferenceLoop replaces them.
		/// </summary>
		private void closeReferenceLoop()
		{
			this.referenceLoopFileStream.Close();
		}


		private void BN_Play_Click(object sender, System.EventArgs e)
		{
			StartLoop();
		}

		/// <summary>
		/// BPM is LoopLength divided by LoopSampleLength/44100, times 60. For example, 8 beats in
		/// 156800 frames (3.5556 s) gives 135. A zero length leaves currentBPM and the label as
		/// they were instead of producing an infinite tempo.
		/// </summary>
		public void CalculateCurrentBPM()
		{
			if(this.LoopSampleLength!=0)
			{
				float timeSec=(float)this.LoopSampleLength/(float)44100.0;
				currentBPM=(float)(System.Convert.ToDouble(this.LoopLength)/timeSec*60);
				this.LB_DetectedBPM.Text=this.currentBPM.ToString();
				this.tempoHasChanged=false;
			}
		}

		/// <summary>
		/// Moves forward ten four-beat steps, (LoopSampleLength*4/LoopLength)*10: 1764000 frames,
		/// or 40 s, for 352800 frames over 8 beats. The guard's LoopSampleLength*40/LoopLength can
		/// be up to 9 frames larger than the move because it truncates once instead of before the
		/// multiply.
		/// </summary>
		private void JumpTenFrames_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame+(this.LoopSampleLength*40/this.LoopLength)+this.LoopSampleLength<this.convertBufferSize+this.totalSampleCount)
			{
				this.frame+=(this.LoopSampleLength*4/this.LoopLength)*10;
			}
			this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Moves ten four-beat steps back, only while the result stays above convertBufferSize; the
		/// reload happens either way.
		/// </summary>
		private void BN_BackTenFrames_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame-(this.LoopSampleLength*4/this.LoopLength)*10>this.convertBufferSize)
			{
				this.frame-=(this.LoopSampleLength*4/this.LoopLength)*10;
			}
			this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Mixes length stereo frames, that is length*2 values. channel1 is already in 16-bit units
		/// and channel2 in -1..1, so only channel2 is scaled by 32767. Convert.ToInt16 rounds to
		/// nearest, ties to even, and throws OverflowException outside -32768..32767. For example,
		/// 10000*1.0 + 0.5*1.0*32767 = 26383.5, which rounds to 26384.
		/// </summary>
		private void simpleMix(short[] channel1, float[] channel2, float level1, float level2, int length, 
			ref short[] outBuffer)
		{
			for(int i=0;i<length*2;i++)
			{
				outBuffer[i]=System.Convert.ToInt16(channel1[i]*level1+channel2[i]*level2*32767);
			}
		}

		private void TB_LoopLength_Leave(object sender, System.EventArgs e)
		{

		}

		private void CB_PreservePitch_CheckedChanged(object sender, System.EventArgs e)
		{
			// Tells the tempo stage that its output must be produced again.
			this.tempoProcessor.needsProcessing=true;
		}


		private void CB_EnableMangler_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Wires the processors in the order mangler, tempo, reference: each input is the previous
		/// stage's output, and the reference stage's output is its own input. Lengths come from
		/// LoopSampleLength, except that the reference stage takes the tempo stage's outputLength.
		/// The lengths are copied as they are at the call, so later changes reach the chain only
		/// when it runs again.
		/// </summary>
		public void updateProcessChain()
		{
			this.manglerProcessor.iFloatData=this.SoundBank;
			this.tempoProcessor.iData=this.manglerProcessor.oData;
			this.referenceLoopProcessor.iData=this.tempoProcessor.oData;
			this.referenceLoopProcessor.oData=this.referenceLoopProcessor.iData;
			this.manglerProcessor.inputLength=this.LoopSampleLength;
			this.manglerProcessor.outputLength=this.LoopSampleLength;
			this.tempoProcessor.inputLength=this.LoopSampleLength;
			this.referenceLoopProcessor.inputLength=this.tempoProcessor.outputLength;
			this.referenceLoopProcessor.outputLength=this.tempoProcessor.outputLength;
			// An empty, non-null list of available dip loops clears the dip flag of the first
			// NumberOfSlots slots; NumberOfSlots must not exceed ManglerIsDip's length.
			if(manglerProcessor.AvailableLoops!=null && manglerProcessor.AvailableLoops.Length==0)
			{
				for(int i=0; i<NumberOfSlots; i++)
				{
					ManglerIsDip[i] = false;
				}
			}
		}

		/// <summary>
		/// char.IsNumber also accepts non-ASCII digits and other numeric characters and rejects
		/// signs and decimal points; an empty string passes.
		/// </summary>
		private bool IsNumeric(string numberString)
		{
			char[] charArray = numberString.ToCharArray();
			foreach(char c in charArray)
			{
				if(!char.IsNumber(c))
				{
					return false;
				}
			}
			return true;
		}

		private void BN_ClearLoopDip_Click(object sender, System.EventArgs e)
		{
			this.manglerProcessor.clearWaveChunks();
		}

		
		private void BN_ChangeReferenceLoop_Click(object sender, System.EventArgs e)
		{
			if(this.OFD_OpenReferenceLoop.ShowDialog()==DialogResult.OK)
			{
				// The old reference stream is closed before the new path is loaded.
				this.closeReferenceLoop();
				this.referenceLoopPath=this.OFD_OpenReferenceLoop.FileName;
				this.loadReferenceLoop();
			}
		}

		private void TIMER_Slots_Tick(object sender, System.EventArgs e)
		{
			this.LedsAndBackgrounds();
		}

		/// <summary>
		/// Each tick unmarks the slice just played, advances TimerSlot from NumberOfSlots-1 back to
		/// 0, and marks the next slice. The unmarking is the same ColourBackground call with its
		/// two colours swapped. With a Mangler window the slice drawn is SlotSequence[TimerSlot]-1,
		/// because the sequence is 1-based; SlotSequence[0]=3 lights slice 2. The start and end
		/// boxes are marked when slice 0 or the last slice is reached.
		/// </summary>
		private void LedsAndBackgrounds()
		{
			// Lets pending input and paint messages run inside the tick.
			Application.DoEvents();
			int oldTimerSlot=this.TimerSlot;
			if(FRM_Mangler.Created==false)
			{
				this.Drawer.ColourBackground(PB_WavePainter, this.TimerSlot, Color.FromArgb(255, 255, 255), Color.FromArgb(0, 255, 0), this.bitmapMain, this.NumberOfSlots);
				if(this.TimerSlot==0)
				{
					Drawer.ColourStartBitmap(PB_Start, Color.FromArgb(255, 255, 255), 
						Color.FromArgb(0, 255, 0), bitmapStartLoop);
				}
				else if(this.TimerSlot==this.NumberOfSlots-1)
				{
					Color.FromArgb(255, 255, 255);
					Drawer.ColourEndBitmap(PB_End, Color.FromArgb(255, 255, 255), Color.FromArgb(0, 255, 0), this.bitmapEndLoop);
				}
			}
			else
			{
				// SlotSequence values are 1-based, hence the -1 before comparing with slice
				// indices.
				if(FRM_Mangler.SlotSequence[this.TimerSlot]-1==this.NumberOfSlots-1)
				{
					Drawer.ColourEndBitmap(PB_End, Color.FromArgb(255, 255, 255), Color.FromArgb(0, 255, 0), this.bitmapEndLoop);
				}
				if(FRM_Mangler.SlotSequence[this.TimerSlot]-1==0)
				{
					Drawer.ColourStartBitmap(PB_Start, Color.FromArgb(255, 255, 255), Color.FromArgb(0, 255, 0), bitmapStartLoop);
				}
			}

			if(this.TimerSlot==this.NumberOfSlots-1)
				this.TimerSlot=0;
			else
				this.TimerSlot++;

            
			
			if(FRM_Mangler.Created==true)
			{
				FRM_Mangler.TurnOnLed(this.TimerSlot);
				FRM_Mangler.TurnOffLed(oldTimerSlot);
				this.Drawer.ColourBackground(PB_WavePainter, this.FRM_Mangler.SlotSequence[oldTimerSlot]-1, Color.FromArgb(255, 255, 255), Color.FromArgb(0, 255, 0), this.bitmapMain, this.NumberOfSlots);
				this.Drawer.ColourBackground(PB_WavePainter, this.FRM_Mangler.SlotSequence[this.TimerSlot]-1, Color.FromArgb(0, 255, 0), Color.FromArgb(255, 255, 255), this.bitmapMain, this.NumberOfSlots);
				if(FRM_Mangler.SlotSequence[this.TimerSlot]-1==this.NumberOfSlots-1)
				{
					Drawer.ColourEndBitmap(PB_End, Color.FromArgb(0, 255, 0), Color.FromArgb(255, 255, 255), bitmapEndLoop);
				}
				if(FRM_Mangler.SlotSequence[this.TimerSlot]-1==0)
				{
					Drawer.ColourStartBitmap(PB_Start, Color.FromArgb(0, 255, 0), Color.FromArgb(255, 255, 255), bitmapStartLoop);
				}
			}
			if(FRM_Mangler.Created==false)
			{
				this.Drawer.ColourBackground(PB_WavePainter, this.TimerSlot, Color.FromArgb(0, 255, 0), Color.FromArgb(255, 255, 255), this.bitmapMain, this.NumberOfSlots);
				if(this.TimerSlot==this.NumberOfSlots-1)
				{
					Drawer.ColourEndBitmap(PB_End, Color.FromArgb(0, 255, 0), Color.FromArgb(255, 255, 255), bitmapEndLoop);
				}
				if(this.TimerSlot==0)
				{
					Drawer.ColourStartBitmap(PB_Start, Color.FromArgb(0, 255, 0), Color.FromArgb(255, 255, 255), bitmapStartLoop);
				}
			}
			// The next tick's length comes from the 10-entry pattern in turn; timerTrackingCounter
			// counts ticks since StartLoop reset it.
			this.TIMER_Slots.Interval=this.timerAdjustments[this.timerTrackingCounter%10];
			timerTrackingCounter++;
		}

		/// <summary>
		/// Toggles whether the reference loop is mixed in, switching the check image and the
		/// reference stage together.
		/// </summary>
		private void BN_ReferenceLoop_Click(object sender, System.EventArgs e)
		{
			if(this.ReferenceChecked==false)
			{
				this.ReferenceChecked=true;
				PB_ReferenceLoop.Image=checkButtonOn;
				this.referenceLoopProcessor.enabled=true;
			}
			else
			{
				this.ReferenceChecked=false;
				PB_ReferenceLoop.Image=checkButtonOff;
				this.referenceLoopProcessor.enabled=false;
			}
		}

		/// <summary>
		/// Reads settings.bin with a BinaryFormatter limited by SettingsBinder. Push and pull, and
		/// pinch and stretch, share values as in FRM_MelneNia_Load, but the reference level and
		/// base file name are not set here.
		/// </summary>
		private void LoadSettings()
		{
			if(File.Exists(installPath+"settings.bin"))
			{
				IFormatter formatter=new BinaryFormatter();
				formatter.Binder=new SettingsBinder();

				Stream stream=new FileStream(installPath+"settings.bin",
					FileMode.Open, FileAccess.Read, FileShare.Read);
				MelneNia.Settings.LoopXSettings settingsObject=(MelneNia.Settings.LoopXSettings)formatter.Deserialize(stream);  
				stream.Close();

				this.PushSoftAmount=settingsObject.PushPullSoft;
				this.PullSoftAmount=settingsObject.PushPullSoft;
				this.PushHardAmount=settingsObject.PushPullHard;
				this.PullHardAmount=settingsObject.PushPullHard;
				this.PinchSoftAmount=settingsObject.PinchStretchSoft;
				this.StretchSoftAmount=settingsObject.PinchStretchSoft;
				this.PinchHardAmount=settingsObject.PinchStretchHard;
				this.StretchHardAmount=settingsObject.PinchStretchHard;
				this.USE_PEAKFILE=settingsObject.UsePeakFile;
				
			}
			else
			{
				this.PushSoftAmount=300;
				this.PullSoftAmount=300;
				this.PushHardAmount=3000;
				this.PullHardAmount=3000;
				this.PinchSoftAmount=300;
				this.StretchSoftAmount=300;
				this.PinchHardAmount=3000;
				this.StretchHardAmount=3000;
				this.USE_PEAKFILE=true;
			}
		}

		private void TB_LoopLength_TextChanged(object sender, System.EventArgs e)
		{

		}

		private void PB_CurrentLoopEquals_Click(object sender, System.EventArgs e)
		{

		}

		public Label getSaveName()
		{
			return LB_SaveName;
		}


		public PictureBox getWholeSongPB()
		{
			return PB_WholeSong;
		}

		/// <summary>
		/// findBreaks reports a break position that is multiplied by 50 to get a frame, and 0 means
		/// none was found. For example, 2000 gives frame 100000 and byte offset 400000. When
		/// nothing is found after frame, the user may search again from 0.
		/// </summary>
		private void BN_BreakScan_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			PeakManager.PeakFilePresent(this.outputFile);
			string peakFile=PeakManager.getPeakName(this.outputFile);
			long firstBreak=0;
			long breakLength=0;
			PeakManager.findBreaks(peakFile, this.frame, out firstBreak, out breakLength);
			if(firstBreak==0)
			{
				DialogResult dialogResult=MessageBox.Show("could not find any breaks.. continue from beginning of file?", "Contine from beginning of file?", 
					MessageBoxButtons.YesNo);
				if(dialogResult==DialogResult.Yes)
				{
					PeakManager.findBreaks(peakFile, 0, out firstBreak, out breakLength);
					if(firstBreak==0)
					{
						MessageBox.Show("Could not find any breaks in this file.");
						return;
					}
					this.frame=(int)firstBreak*50;
					this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
					this.ReloadSoundbank();
					this.StartLoop();
					this.Drawer.DrawBitmaps();
					return;
				}
			}
			else
			{
				this.frame=(int)firstBreak*50;
				this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
				this.ReloadSoundbank();
				this.StartLoop();
				this.Drawer.DrawBitmaps();
			}
		}

		private void LB_Reference_Click(object sender, System.EventArgs e)
		{
			
		}

		private void BN_Settings_Click(object sender, System.EventArgs e)
		{
			// An empty BaseFileName lets the dialog start from Saver's base name; afterwards the
			// displayed save name is refreshed.
			if(this.BaseFileName=="")
			{
				Settings stdialog=new Settings(this, Saver.getBaseName());
				stdialog.ShowDialog();
			}
			else
			{
				Settings stdialog=new Settings(this, BaseFileName);
				stdialog.ShowDialog();

			}
			UpdateSaveName();
		}

		private string getFilename(string pathAndFilename)
		{
			string filename="";
			// For "C:\songs\a.wav" the result is "\a.wav".
			int position=pathAndFilename.LastIndexOf(Path.DirectorySeparatorChar);
			// The result keeps the leading separator, and a path without one yields an empty
			// string.
			if(position!=-1)
			{
				filename=pathAndFilename.Substring(position);
			}
			return filename;
		}
		
		/// <summary>
		/// Parses with the current culture, so the accepted decimal separator depends on the user's
		/// regional settings.
		/// </summary>
		public bool isNumeric(string val, System.Globalization.NumberStyles NumberStyle)
		{
			Double result;
			return (Double.TryParse(val, NumberStyle, System.Globalization.CultureInfo.CurrentCulture, out result));
		}

		/// <summary>
		/// Changes the beat count while keeping frames per beat: LoopSampleLength is divided by
		/// old/new. For example, 8 beats at 352800 frames set to 4 gives a ratio of 2 and 176400
		/// frames. An entry of 0 makes the ratio infinite and the new length 0, so the end check
		/// passes and the under-1 check rejects it. Cancelling keeps focus in the box.
		/// </summary>
		private void TB_LoopLength_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(isNumeric(this.TB_LoopLength.Text, System.Globalization.NumberStyles.Integer)==false)
			{
				e.Cancel=true;
				this.TB_LoopLength.Text="";
				MessageBox.Show("Please enter a numeric value");
				this.TB_LoopLength.Focus();
			}
			else
			{
				int oldBeats=this.LoopLength;
				float ratioOfChange=(float)oldBeats/System.Convert.ToInt32(this.TB_LoopLength.Text);
				if(this.frame+(int)(this.LoopSampleLength/ratioOfChange)>this.convertBufferSize+this.totalSampleCount)
				{
					MessageBox.Show("That is too big, it would overrun the end of the file... please choose a smaller number!");
					e.Cancel=true;
					this.TB_LoopLength.Text="";
					this.TB_LoopLength.Focus();
				}
				else if(System.Convert.ToInt32(this.TB_LoopLength.Text)<1)
				{
					MessageBox.Show("Beats must be greater than 0!");
					e.Cancel=true;
					this.TB_LoopLength.Text="";
					this.TB_LoopLength.Focus();
				}
				else
				{
					Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
						Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
					this.LoopLength=System.Convert.ToInt32(this.TB_LoopLength.Text);
					this.LoopSampleLength=(int)(LoopSampleLength/ratioOfChange);
					// More than 16 beats turns pitch preservation off and shows the unchecked
					// image.
					if(this.LoopLength>16)
					{
						PreservePitchChecked=false;
						PB_PreservePitch.Image=checkButtonOff;
					}
					if(PB_Play.Enabled==true)
					{
						// The sound bank is reloaded at the same start so it holds the new length.
						this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
						this.ReloadSoundbank();
						Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
							Color.FromArgb(255, 128, 128, 128), Color.FromArgb(255, 0, 0, 0), Color.FromArgb(255, 160, 0), Color.FromArgb(0, 0, 255));
					}
				}
			}
		}

		/// <summary>
		/// Accepts 20..500 inclusive in the current culture's number format; any accepted value
		/// clears alreadyConverted.
		/// </summary>
		private void TB_ConvertBPM_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(isNumeric(this.TB_ConvertBPM.Text, System.Globalization.NumberStyles.Float)==false)
			{
				e.Cancel=true;
				this.TB_ConvertBPM.Text="";
				MessageBox.Show("Please enter a numeric value");
				this.TB_ConvertBPM.Focus();
			}
			else if(System.Convert.ToDouble(this.TB_ConvertBPM.Text)>500 || System.Convert.ToDouble(this.TB_ConvertBPM.Text)<20)
			{
				e.Cancel=true;
				this.TB_ConvertBPM.Text="";
				MessageBox.Show("Please enter a BPM between 20 and 500 ");
				this.TB_ConvertBPM.Focus();
			}
			else
			{
				this.alreadyConverted=false;
				this.convertBPM=(float)System.Convert.ToDouble(this.TB_ConvertBPM.Text);
			}
		}

		private void BN_About_Click(object sender, System.EventArgs e)
		{
			About aboutWindow=new About();
			aboutWindow.ShowDialog();
		}

		/// <summary>
		/// Validate first commits any pending text box edit. The press maps x across the strip's
		/// width to a frame: x 344 on the 688-pixel strip gives half of totalSampleCount, and
		/// ToInt32 rounds the product.
		/// </summary>
		public void PB_WholeSong_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Validate();
			fakeDrag=true;
			int mouseX=e.X;
			int mouseY=e.Y;

			float ratio=(float)mouseX/PB_WholeSong.Width;

			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			frame=System.Convert.ToInt32(totalSampleCount*ratio);
		}

		/// <summary>
		/// While the button is held, this repaints the old span, moves frame under the pointer and
		/// paints the new span with the colour pairs swapped; nothing is reloaded until release.
		/// </summary>
		private void PB_WholeSong_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(fakeDrag)
			{
				int mouseX=e.X;
				int mouseY=e.Y;
				Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
					Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
				float ratio=(float)mouseX/PB_WholeSong.Width;
				frame=System.Convert.ToInt32(totalSampleCount*ratio);
				Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
					Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0), Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255));
			}
		}

		/// <summary>
		/// Clamps frame so the loop ends within totalSampleCount and then to at least 50; the
		/// second clamp wins when the song is shorter than the loop. For example, a total of
		/// 1000000 with a 352800-frame loop released at 900000 gives 647200.
		/// </summary>
		private void PB_WholeSong_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			fakeDrag=false;
			int mouseX=e.X;
			int mouseY=e.Y;
			if(frame+LoopSampleLength>totalSampleCount)
			{
				frame=totalSampleCount-LoopSampleLength;
			}
			if(frame<50)
			{
				frame=50;
			}
			this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Scores tempo detection against 69 files with known tempos in four groups: 21 files at
		/// indices 0..20, 17 electro at 21..37, 15 drum-and-bass at 38..52 and 16 industrial at
		/// 53..68. Each file is scanned from four offsets, and each result earns 10, 4, 2 or 1
		/// points within 0.2, 0.5, 1 or 2 BPM, otherwise a miss. A file can earn at most 40. The
		/// local score hides the field of the same name.
		/// </summary>
		private void BN_TestBpm_Click(object sender, System.EventArgs e)
		{
			this.testMode=true;
			int score=0;
			int misses=0;
			testUnits[] TU=new testUnits[69];
			int score44=0;
			int miss44=0;
			int scoreElectro=0;
			int missElectro=0;
			int scoreDrumBass=0;
			int missDrumBass=0;
			int scoreInd=0;
			int missInd=0;

			for(int i=0;i<21;i++)
			{
				TU[i]=new testUnits();
				TU[i].fileName="c:\\test\\testbpm\\"+(i+1)+".xpf";
			}
			for(int j=0;j<17;j++)
			{
				TU[j+21]=new testUnits();
				TU[j+21].fileName="c:\\test\\testbpm\\electro\\"+(j+1)+".xpf";
			}
			for(int k=0;k<15;k++)
			{
				TU[k+38]=new testUnits();
				TU[k+38].fileName="c:\\test\\testbpm\\drumnbass\\"+(k+1)+".xpf";
			}
			for(int l=0;l<16;l++)
			{
				TU[l+53]=new testUnits();
				TU[l+53].fileName="c:\\test\\testbpm\\industrial\\"+(l+1)+".xpf";
			}


			TU[0].bpm=139.4925f;
			TU[1].bpm=144.7781f;
			TU[2].bpm=139.98f;
			TU[3].bpm=138;
			TU[4].bpm=137.9113f;
			TU[5].bpm=135;
			TU[6].bpm=132;
			TU[7].bpm=134.95f;
			TU[8].bpm=142.55f;
			TU[9].bpm=128.0193f;
			TU[10].bpm=130.6f;
			TU[11].bpm=129.97f;
			TU[12].bpm=131.95f;
			TU[13].bpm=136.8503f;
			TU[14].bpm=137.7408f;
			TU[15].bpm=142.7473f;
			TU[16].bpm=145.7550f;
			TU[17].bpm=137.9742f;
			TU[18].bpm=143.1141f;
			TU[19].bpm=142.9498f;
			TU[20].bpm=141.7627f;
			TU[21].bpm=132.75f;
			TU[22].bpm=129.8f;
			TU[23].bpm=125f;
			TU[24].bpm=135f;
			TU[25].bpm=125f;
			TU[26].bpm=137.75f;
			TU[27].bpm=122.73f;
			TU[28].bpm=122.84f;
			TU[29].bpm=132f;
			TU[30].bpm=129f;
			TU[31].bpm=122.88f;
			TU[32].bpm=127.5f;
			TU[33].bpm=135.97f;
			TU[34].bpm=126.92f;
			TU[35].bpm=122f;
			TU[36].bpm=127.78f;
			TU[37].bpm=128.02f;
			TU[38].bpm=130f;
			TU[39].bpm=178.12f;
			TU[40].bpm=178.25f;
			TU[41].bpm=178.94f;
			TU[42].bpm=170f;
			TU[43].bpm=176.05f;
			TU[44].bpm=169.65f;
			TU[45].bpm=175f;
			TU[46].bpm=170f;
			TU[47].bpm=173.91f;
			TU[48].bpm=174.28f;
			TU[49].bpm=168.16f;
			TU[50].bpm=181f;
			TU[51].bpm=173f;
			TU[52].bpm=180f;
			TU[53].bpm=127f;
			TU[54].bpm=128f;
			TU[55].bpm=135f;
			TU[56].bpm=120f;
			TU[57].bpm=136f;
			TU[58].bpm=140f;
			TU[59].bpm=138;
			TU[60].bpm=125;
			TU[61].bpm=148;
			TU[62].bpm=174;
			TU[63].bpm=138;
			TU[64].bpm=120;
			TU[65].bpm=136.89f;
			TU[66].bpm=124.83f;
			TU[67].bpm=131.83f;
			TU[68].bpm=135f;
			 

			for(int i=0;i<TU.Length;i++)
			{
				// Group totals are snapshots of the running sums taken when the loop reaches each
				// group's first index; the industrial figures are what remains after the loop.
				if(i==21)
				{
					score44=score;
					miss44=misses;
				}
				if(i==38)
				{
					scoreElectro=score-score44;
					missElectro=misses-miss44;
				}
				if(i==53)
				{
					scoreDrumBass=score-(score44+scoreElectro);
					missDrumBass=misses-(miss44+missElectro);
				}
				this.LB_TestBpm.Text=i.ToString();
				Application.DoEvents();
				this.outputFile=TU[i].fileName;
				this.inputFile=TU[i].fileName;
				this.isWaveLoaded=true;
				ScanObject so=new ScanObject();
				so.outputFile=outputFile;
				so.SoundBank=SoundBank;
				so.offset=0;
				so.openFile=true;

				int offsetCounter;
				for(offsetCounter=0;offsetCounter<4;offsetCounter++)
				{
					so.offset=1000000*offsetCounter;
					
					double testbpm=(double)0;
					int step=0;
					int breaks=0;
					// Scan2 is retried 15000 further on while it returns 0. Its breaks count picks
					// the last argument of the second call: 8 for more than two, 18 otherwise.
					while(testbpm==0)
					{
						testbpm=WaveScanner.Scan2(this.outputFile, true, 25000*offsetCounter+step, 1000, out breaks, 14);
						if(breaks>2)
							testbpm=WaveScanner.Scan2(this.outputFile, true, 25000*offsetCounter+step, 6000, out breaks, 8);
						else
							testbpm=WaveScanner.Scan2(this.outputFile, true, 25000*offsetCounter+step, 6000, out breaks, 18);
						step+=15000;
					}
					if(System.Math.Abs(testbpm-TU[i].bpm)<.20)
						score+=10;
					else if(System.Math.Abs(testbpm-TU[i].bpm)<.5)
						score+=4;
					else if(System.Math.Abs(testbpm-TU[i].bpm)<1)
						score+=2;
					else if(System.Math.Abs(testbpm-TU[i].bpm)<2)
						score+=1;
					else
						misses++;
				}
				
			}
			missInd=misses-(miss44+missElectro+missDrumBass);
			scoreInd=score-(score44+scoreElectro+scoreDrumBass);
			MessageBox.Show("test score = "+score.ToString()+", misses = "+misses);
			MessageBox.Show("test score 4-4 = "+score44.ToString()+", misses = "+miss44.ToString());
			MessageBox.Show("test score Electro = "+scoreElectro.ToString()+", misses = "+missElectro.ToString());
			MessageBox.Show("test score DrumBass = "+scoreDrumBass.ToString()+", misses = "+missDrumBass.ToString());
			MessageBox.Show("test score Industrial = "+scoreInd.ToString()+", misses = "+missInd.ToString());
		}

		private void TB_ConvertBPM_TextChanged(object sender, System.EventArgs e)
		{
			
		}

		




		private void BN_PinchSoft_MouseEnter(object sender, System.EventArgs e)
		{
		}
		





		/// <summary>
		/// Follows the same flow as BN_OpenWav_Click, with three differences. A rejected file
		/// restores outputFile and inputFile, and the previous ScanStream is closed only after the
		/// new file passes its checks. A missing peak file is built when USE_PEAKFILE is set.
		/// </summary>
		private void PB_NewScan_Click(object sender, System.EventArgs e)
		{
			StopLoop();
			alreadyConverted=false;
			Drawer.firstTimeDrawWholeSong=true;
			if(OFD_ChooseWav.ShowDialog()==DialogResult.OK)
			{
				// The loaded song stays loaded until the new file is accepted; a rescan of the
				// same file closes it first, so the length check can open that file.
				string loadedOutputFile=outputFile;
				string loadedInputFile=inputFile;
				int length=OFD_ChooseWav.FileName.Length;
						
				outputFile=OFD_ChooseWav.FileName.Substring(0, length-3)+"wav";
				inputFile=OFD_ChooseWav.FileName;
				if(outputFile==loadedOutputFile)
					ScanStream.Close();
				Application.DoEvents();



				if(OFD_ChooseWav.FileName.ToLower().IndexOf(".mp3")!=-1)
				{
					string mp3File=OFD_ChooseWav.FileName.Substring(0, OFD_ChooseWav.FileName.Length-3)+"wav";
					FileInfo wavFile=new FileInfo(mp3File);
					if(wavFile.Exists==false)
					{
						Convert(OFD_ChooseWav.FileName);
						FRM_ProgressBarModal.LB_Message.Text="Converting to Wave..";
						FRM_ProgressBarModal.changeTitle("MP3 Conversion");
						FRM_ProgressBarModal.ShowDialog();
						Application.DoEvents();
					}
				}
						
						
				OFD_ChooseWav.FileName=OFD_ChooseWav.FileName.Substring(0, length-3)+"wav";


				// There is a 100 ms pause before the first open; four failures in a row end the
				// attempt with the old song still selected.
				System.Threading.Thread.Sleep(100);
				int sharingViolationCounter=0;
				do
				{
					try
					{
						FileStream stream=new FileStream(OFD_ChooseWav.FileName, FileMode.Open);
						// 1764000 bytes is 10 s of 4-byte frames at 44100 per second.
						if(stream.Length<1764000)
						{
							stream.Close();
							outputFile=loadedOutputFile;
							inputFile=loadedInputFile;
							MessageBox.Show("This file is shorter than 10 seconds in duration.\n\rPlease choose a longer file to scan!");
							return;
						}
						else
						{
							stream.Close();
							sharingViolationCounter=0;
						}
					}
					catch(Exception e1)
					{
						sharingViolationCounter++;
						if(sharingViolationCounter>3)
						{
							outputFile=loadedOutputFile;
							inputFile=loadedInputFile;
							MessageBox.Show("Cannot open file "+OFD_ChooseWav.FileName+".  It is possibly being used by another application.");
							return;
						}
						
					}
				}while(sharingViolationCounter>0);
				if(loadedOutputFile!=""&&loadedOutputFile!=null)
					ScanStream.Close();

				bool isPeakFile=PeakManager.PeakFilePresent(this.outputFile);
				string peakFile=PeakManager.getPeakName(this.outputFile);

				if(isPeakFile==false&&USE_PEAKFILE==true)
				{
					// The .wav is opened a second time for the peak builder; this stream is closed
					// only after the progress form returns.
					FileStream tempStream=new FileStream(OFD_ChooseWav.FileName, FileMode.Open);
					BinaryReader br=new BinaryReader(tempStream);
					PeakManager.CreatePeakFile(peakFile, br, br.BaseStream.Length, this.PEAK_STEP);
					FRM_ProgressBarModal=new ProgressBarModal();
					FRM_ProgressBarModal.LB_Message.Text="Creating Peak Files";
					FRM_ProgressBarModal.changeTitle("Peak File Creation");
					FRM_ProgressBarModal.ShowDialog();//modal progress bar
					Application.DoEvents();//need this to get the bar to draw
					tempStream.Close();
				}

				LB_ScanningFile.Text=getFilename(outputFile)+" Selected!";
				Saver.ResetSaveCounter();

				isWaveLoaded=true;

				// The scan starts at byte 0 of the new song, after the old stream has been closed.
				WaveScanner.Scan(this.outputFile, this.SoundBank, 0, true);

				FRM_ProgressBarModal=new ProgressBarModal();
				FRM_ProgressBarModal.LB_Message.Text="BPM & Peak Scan";
				FRM_ProgressBarModal.changeTitle("Scanning...");
				FRM_ProgressBarModal.ShowDialog();
				Application.DoEvents();
				UpdateSaveName();
				if(scanError==true)
				{
					scanError=false;
					return;
				}


				EnableControls();
				Drawer.DrawBitmaps();
				StartLoop();
			}


		}

		/// <summary>
		/// Needs 8000000 bytes, 2000000 frames or about 45.35 s, after frame*4 before scanning
		/// forward from the loop start.
		/// </summary>
		private void PB_ScanForward_Click(object sender, System.EventArgs e)
		{
			StopLoop();
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(frame*4+8000000>totalSampleCount*4)
			{
				MessageBox.Show("Too close to the end of the file to scan.. Please back up a bit!");
			}
			else
			{
				WaveScanner.Scan(this.outputFile, this.SoundBank, this.frame*4, false);
				FRM_ProgressBarModal=new ProgressBarModal();
				FRM_ProgressBarModal.LB_Message.Text="BPM & Peak Scan";
				FRM_ProgressBarModal.changeTitle("Scanning...");
				FRM_ProgressBarModal.ShowDialog();
				Application.DoEvents();
				this.Drawer.DrawBitmaps();
				this.StartLoop();
			}
		}

		private void PB_Settings_Click(object sender, System.EventArgs e)
		{
			if(this.BaseFileName=="")
			{
				Settings stdialog=new Settings(this, Saver.getBaseName());
				stdialog.ShowDialog();
			}
			else
			{
				Settings stdialog=new Settings(this, BaseFileName);
				stdialog.ShowDialog();
			}
			UpdateSaveName();
		}

		private void BN_Help_Click(object sender, System.EventArgs e)
		{
		}

		private void PB_ReferenceLoop_Click(object sender, System.EventArgs e)
		{
			// Toggles the reference loop the same way as BN_ReferenceLoop_Click.
			if(this.ReferenceChecked==false)
			{
				this.ReferenceChecked=true;
				PB_ReferenceLoop.Image=checkButtonOn;
				this.referenceLoopProcessor.enabled=true;
			}
			else
			{
				this.ReferenceChecked=false;
				PB_ReferenceLoop.Image=checkButtonOff;
				this.referenceLoopProcessor.enabled=false;
			}
		}

		private void PB_Mangler_Click(object sender, System.EventArgs e)
		{
			this.ClickMangler();
		}

		/// <summary>
		/// Toggles the Mangler window. Enabling builds a new window from the stored arrays each
		/// time. Disabling runs DisableMangler before Close, so the settings are read back while
		/// the window is still visible.
		/// </summary>
		public void ClickMangler()
		{
   
			if(this.EnableManglerChecked==false)
   			{
				this.EnableMangler();
				this.FRM_Mangler=new Mangler(this.ManglerSequence, this.ManglerReversal, this.ManglerIsDip, this);
				this.FRM_Mangler.Show();
   			}
			else
			{
				this.DisableMangler();
				this.FRM_Mangler.Close();
			}
		}
		
		public void EnableMangler()
		{
			this.EnableManglerChecked=true;
			PB_Mangler.Image=checkButtonOn;
			this.manglerProcessor.enabled=true;
		}

		/// <summary>
		/// The interval is recomputed only for a nonzero loop length, since an interval of 0 makes
		/// Timer.Interval throw ArgumentOutOfRangeException. Neither the conversion scaling nor
		/// adjustInterval is applied here.
		/// </summary>
		public void DisableMangler()
		{
			this.EnableManglerChecked=false;
			PB_Mangler.Image=checkButtonOff;
			this.manglerProcessor.enabled=false;
			if(FRM_Mangler.Visible)
			{
				FRM_Mangler.GetManglerData(out this.ManglerSequence, out this.ManglerReversal, out this.ManglerIsDip,  
					out this.NumberOfSlots, out this.MaxLoopsDipped, out this.DefaultDipFolder, out this.DefaultTemplateFolder, 
					out this.SlotCrossFade, out this.randomLoopdipPercentage, out this.randomReversalPercentage);
				if(this.LoopSampleLength!=0)
				{
					this.TIMER_Slots.Interval=System.Convert.ToInt32(((float)this.LoopSampleLength/44100.0F)/this.NumberOfSlots*1000);
				}
			}
		}

		private void PB_Select_Click(object sender, System.EventArgs e)
		{
			// Validate commits pending edits; the old reference stream is closed before the new
			// path is loaded.
			Validate();
			if(this.OFD_OpenReferenceLoop.ShowDialog()==DialogResult.OK)
			{
				this.closeReferenceLoop();
				this.referenceLoopPath=this.OFD_OpenReferenceLoop.FileName;
				this.loadReferenceLoop();
			}
		}

		/// <summary>
		/// Any change of pitch mode marks the tempo stage as needing processing.
		/// </summary>
		private void PB_PreservePitch_Click(object sender, System.EventArgs e)
		{
			if(PreservePitchChecked==false)
			{
				PreservePitchChecked=true;
				PB_PreservePitch.Image=checkButtonOn;
			}
			else
			{
				PreservePitchChecked=false;
				PB_PreservePitch.Image=checkButtonOff;
			}
			this.tempoProcessor.needsProcessing=true;
		}

		/// <summary>
		/// Turning conversion on enables the tempo stage, the BPM box and the pitch checkbox.
		/// Turning it off disables and hides them and marks the tempo stage for reprocessing.
		/// </summary>
		private void PB_Convert_Click(object sender, System.EventArgs e)
		{
			if(ConvertChecked==false)
			{
				ConvertChecked=true;
				PB_Convert.Image=checkButtonOn;
				tempoProcessor.enabled=true;
				TB_ConvertBPM.Enabled=true;
				PB_PreservePitch.Enabled=true;
				LB_PreservePitch.Enabled=true;
				PB_PreservePitch.Visible=true;
				LB_PreservePitch.Visible=true;
			}
			else
			{
				ConvertChecked=false;
				PB_Convert.Image=checkButtonOff;
				tempoProcessor.enabled=false;
				TB_ConvertBPM.Enabled=false;
				tempoProcessor.needsProcessing=true;
				PB_PreservePitch.Enabled=false;
				LB_PreservePitch.Enabled=false;
				PB_PreservePitch.Visible=false;
				LB_PreservePitch.Visible=false;
			}
		}

		/// <summary>
		/// Works like BN_BreakScan_Click, but it first commits pending edits and repaints the strip
		/// only once a break is found.
		/// </summary>
		private void PB_ScanForBreaks_Click(object sender, System.EventArgs e)
		{
			Validate();
			PeakManager.PeakFilePresent(this.outputFile);
			string peakFile=PeakManager.getPeakName(this.outputFile);
			long firstBreak=0;
			long breakLength=0;
			PeakManager.findBreaks(peakFile, this.frame, out firstBreak, out breakLength);
			if(firstBreak==0)
			{
				DialogResult dialogResult=MessageBox.Show("could not find any breaks.. continue from beginning of file?", "Contine from beginning of file?", 
					MessageBoxButtons.YesNo);
				if(dialogResult==DialogResult.Yes)
				{
					PeakManager.findBreaks(peakFile, 0, out firstBreak, out breakLength);
					if(firstBreak==0)
					{
						MessageBox.Show("Could not find any breaks in this file.");
						return;
					}
					Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
						Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
					this.frame=(int)firstBreak*50;
					this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
					this.ReloadSoundbank();
					this.StartLoop();
					this.Drawer.DrawBitmaps();
					return;
				}
			}
			else
			{
				Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
					Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
				this.frame=(int)firstBreak*50;
				this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
				this.ReloadSoundbank();
				this.StartLoop();
				this.Drawer.DrawBitmaps();
			}
		}

		/// <summary>
		/// Validate applies a pending TB_LoopLength edit before the length changes.
		/// </summary>
		private void PB_PinchSoft_Click(object sender, System.EventArgs e)
		{
			Validate();
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(this.LoopSampleLength-this.PinchSoftAmount>0 && currentBPM<500)
			{
				this.LoopSampleLength-=this.PinchSoftAmount;
				this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
				CalculateCurrentBPM();
				this.ReloadSoundbank();
				this.StartLoop();
				this.Drawer.DrawBitmaps();
			}
		}

		/// <summary>
		/// Lengthens the loop by StretchSoftAmount frames and recomputes the tempo before
		/// reloading.
		/// </summary>
		private void PB_StretchSoft_Click(object sender, System.EventArgs e)
		{
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			this.LoopSampleLength+=this.StretchSoftAmount;
			this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
			CalculateCurrentBPM();
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Validate applies a pending edit before the guarded shortening by PinchHardAmount.
		/// </summary>
		private void PB_PinchHard_Click(object sender, System.EventArgs e)
		{
			Validate();
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			if(this.LoopSampleLength-this.PinchHardAmount>0 && currentBPM<500)
			{
				this.LoopSampleLength-=this.PinchHardAmount;
				this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
				CalculateCurrentBPM();
				this.ReloadSoundbank();
				this.StartLoop();
				this.Drawer.DrawBitmaps();
			}
		}

		/// <summary>
		/// Validate applies a pending edit before lengthening by StretchHardAmount with no upper
		/// check.
		/// </summary>
		private void PB_StretchHard_Click(object sender, System.EventArgs e)
		{
			Validate();
			Drawer.ColourBackground(PB_WholeSong, wholeSong, Drawer.calculateStartPosition(), Drawer.calculateEndPosition(), 24, 
				Color.FromArgb(220, 20, 60), Color.FromArgb(0, 0, 255), Color.FromArgb(255, 105, 105, 105), Color.FromArgb(255, 0, 0, 0));
			this.LoopSampleLength+=this.StretchHardAmount;
			this.ScanStream.Seek((this.frame*4),SeekOrigin.Begin);
			CalculateCurrentBPM();
			this.ReloadSoundbank();
			this.StartLoop();
			this.Drawer.DrawBitmaps();
		}

		/// <summary>
		/// Validate runs the focused text box's Validating handler, so a new beat count or target
		/// BPM is applied before StartLoop; Focus then takes focus from the box.
		/// </summary>
		private void PB_Play_Click(object sender, System.EventArgs e)
		{
			Validate();
			Focus();
			StartLoop();
		}

		/// <summary>
		/// Commits pending edits before stopping, like the play button.
		/// </summary>
		private void PB_Stop_Click(object sender, System.EventArgs e)
		{
			Validate();
			Focus();
			StopLoop();
		}

		private void PB_SaveLoop_Click(object sender, System.EventArgs e)
		{
			// Saving is not performed here; only a message is shown.
			MessageBox.Show("The demo version does not allow you to save loops.");
		}

		private void PB_SaveDir_Click(object sender, System.EventArgs e)
		{
			FBD_SaveFolder.ShowDialog();
		}

		/// <summary>
		/// Hover handlers switch between the two images FRM_MelneNia_Load reads, so they assume
		/// Load has run.
		/// </summary>
		private void PB_NewScan_MouseEnter(object sender, System.EventArgs e)
		{
			PB_NewScan.Image=newScanOn;
		}

		private void PB_NewScan_MouseLeave(object sender, System.EventArgs e)
		{
			PB_NewScan.Image=newScanOff;
		}

		private void PB_ScanForward_MouseEnter(object sender, System.EventArgs e)
		{
			PB_ScanForward.Image=scanForwardOn;
		}

		private void PB_ScanForward_MouseLeave(object sender, System.EventArgs e)
		{
			PB_ScanForward.Image=scanForwardOff;
		}

		private void PB_Settings_MouseEnter(object sender, System.EventArgs e)
		{
			PB_Settings.Image=settingsOn;
		}

		private void PB_Settings_MouseLeave(object sender, System.EventArgs e)
		{
			PB_Settings.Image=settingsOff;
		}

		private void PB_Help_MouseEnter(object sender, System.EventArgs e)
		{
			PB_Help.Image=helpOn;
		}

		private void PB_Help_MouseLeave(object sender, System.EventArgs e)
		{
			PB_Help.Image=helpOff;
		}

		private void PB_Select_MouseEnter(object sender, System.EventArgs e)
		{
			PB_Select.Image=selectOn;
		}

		private void PB_Select_MouseLeave(object sender, System.EventArgs e)
		{
			PB_Select.Image=selectOff;
		}

		private void PB_ScanForBreaks_MouseEnter(object sender, System.EventArgs e)
		{
			PB_ScanForBreaks.Image=scanForBreaksOn;
		}

		private void PB_ScanForBreaks_MouseLeave(object sender, System.EventArgs e)
		{
			PB_ScanForBreaks.Image=scanForBreaksOff;
		}

		private void PB_PinchSoft_MouseEnter(object sender, System.EventArgs e)
		{
			PB_PinchSoft.Image=pinchSoftOn;
		}

		private void PB_PinchSoft_MouseLeave(object sender, System.EventArgs e)
		{
			PB_PinchSoft.Image=pinchSoftOff;
		}

		private void PB_StretchSoft_MouseEnter(object sender, System.EventArgs e)
		{
			PB_StretchSoft.Image=stretchSoftOn;
		}

		private void PB_StretchSoft_MouseLeave(object sender, System.EventArgs e)
		{
			PB_StretchSoft.Image=stretchSoftOff;
		}

		private void PB_PinchHard_MouseEnter(object sender, System.EventArgs e)
		{
			PB_PinchHard.Image=pinchHardOn;
		}

		private void PB_PinchHard_MouseLeave(object sender, System.EventArgs e)
		{
			PB_PinchHard.Image=pinchHardOff;
		}

		private void PB_StretchHard_MouseEnter(object sender, System.EventArgs e)
		{
			PB_StretchHard.Image=stretchHardOn;
		}

		private void PB_StretchHard_MouseLeave(object sender, System.EventArgs e)
		{
			PB_StretchHard.Image=stretchHardOff;
		}

		private void PB_SaveLoop_MouseEnter(object sender, System.EventArgs e)
		{
			PB_SaveLoop.Image=saveLoopOn;
		}

		private void PB_SaveLoop_MouseLeave(object sender, System.EventArgs e)
		{
			PB_SaveLoop.Image=saveLoopOff;
		}

		private void PB_SaveDir_MouseEnter(object sender, System.EventArgs e)
		{
			PB_SaveDir.Image=saveDirOn;
		}

		private void PB_SaveDir_MouseLeave(object sender, System.EventArgs e)
		{
			PB_SaveDir.Image=saveDirOff;
		}

		/// <summary>
		/// Press and release handlers show the pressed and normal images of the jump, push, pull,
		/// play and stop buttons.
		/// </summary>
		private void BN_BackTenFrames_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_BackTenFrames.Image=minus10Down;
		}

		private void BN_BackTenFrames_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_BackTenFrames.Image=minus10Up;
		}				

		private void BN_JumpBackwards_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_JumpBackwards.Image=minusFrameDown;
		}

		private void BN_JumpBackwards_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_JumpBackwards.Image=minusFrameUp;
		}

		private void BN_JumpBackTwo_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_JumpBackTwo.Image=minus2Down;
		}

		private void BN_JumpBackTwo_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_JumpBackTwo.Image=minus2Up;
		}

		private void BN_JumpBackOne_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_JumpBackOne.Image=minus1Down;
		}

		private void BN_JumpBackOne_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_JumpBackOne.Image=minus1Up;
		}

		private void BN_PullHard_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_PullHard.Image=minusHardDown;

		}

		private void BN_PullHard_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_PullHard.Image=minusHardUp;

		}

		private void BN_PullSoft_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_PullSoft.Image=minusSoftDown;

		}

		private void BN_PullSoft_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_PullSoft.Image=minusSoftUp;

		}

		private void BN_PushSoft_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_PushSoft.Image=plusSoftDown;

		}

		private void BN_PushSoft_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_PushSoft.Image=plusSoftUp;

		}

		private void BN_PushHard_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_PushHard.Image=plusHardDown;
		}

		private void BN_PushHard_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_PushHard.Image=plusHardUp;
		}				

		private void BN_JumpOneBeat_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_JumpOneBeat.Image=plus1Down;
		}

		private void BN_JumpOneBeat_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_JumpOneBeat.Image=plus1Up;
		}

		private void BN_JumpTwoBeats_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_JumpTwoBeats.Image=plus2Down;
		}

		private void BN_JumpTwoBeats_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_JumpTwoBeats.Image=plus2Up;
		}

		private void BN_FrameJump_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_FrameJump.Image=plusFrameDown;
		}

		private void BN_FrameJump_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_FrameJump.Image=plusFrameUp;
		}

		private void BN_JumpTenFrames_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_JumpTenFrames.Image=plus10Down;
		}

		private void BN_JumpTenFrames_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			BN_JumpTenFrames.Image=plus10Up;
		}

		private void PB_Play_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PB_Play.Image=playDown;
		}

		private void PB_Play_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PB_Play.Image=playUp;
		}

		private void PB_Stop_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PB_Stop.Image=stopDown;
		}

		private void PB_Stop_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PB_Stop.Image=stopUp;
		}

		/// <summary>
		/// Starts loopx.chm from the install folder through Process.Start; if the file is missing,
		/// Start throws Win32Exception.
		/// </summary>
		private void PB_Help_Click(object sender, System.EventArgs e)
		{
			Process process=new Process();
			process.StartInfo.FileName=Path.Combine(installPath, "loopx.chm");
			process.Start();
		}
	}
}
