/*
 * A settings dialog for the owner form's loop processing amounts, reference volume and save file
 * name. On load it reads LoopXSettings as XML from settings.bin in the owner's installPath,
 * falling back to built-in defaults when the file is missing or unreadable as that type. Each
 * numeric text box has a Validating handler that keeps focus in the box until its text is an
 * integer within range. OK parses the boxes into the public fields, writes them back to the same
 * file, copies them into the owner's fields and closes. Cancel closes without writing or touching
 * the owner.
 */
using System;
using System.Drawing;
using Microsoft.VisualC;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.IO.Compression;
using System.Xml.Serialization;

namespace MelneNia
{
    /// <summary>
    /// Settings dialog for the loop processing amounts and save file name.
    /// </summary>
    public class Settings : System.Windows.Forms.Form
    {
        /// <summary>
        /// The owner, set only by the two-argument constructor; Settings_Load, OK, Restore Defaults
        /// and every validator dereference it.
        /// </summary>
        private MelneNia.FRM_MelneNia that;

        private System.Windows.Forms.Label LB_SoftPushPull;
        /// <summary>
        /// The public int and bool fields hold the values taken from the saved file or the defaults
        /// in Settings_Load, and are overwritten from the controls when OK is clicked.
        /// </summary>
        public int PushPullSoft;
        private System.Windows.Forms.TextBox TB_SoftPushPull;
        private System.Windows.Forms.Label LB_HardPushPull;
        public int PushPullHard;
        private System.Windows.Forms.TextBox TB_HardPushPull;
        private System.Windows.Forms.Label LB_SoftPinchStretch;
        public int PinchStretchSoft;
        private System.Windows.Forms.TextBox TB_SoftPinchStretch;
        private System.Windows.Forms.Label LB_HardPinchCompress;
        public int PinchStretchHard;
        private System.Windows.Forms.TextBox TB_HardPinchCompress;
        private System.Windows.Forms.Button BN_OK;
        private System.Windows.Forms.Button BN_Cancel;
        private System.Windows.Forms.Label LB_ReferenceLevels;
        public int ReferenceVolume;
        private System.Windows.Forms.TextBox TB_ReferenceLoopVolume;
        private System.Windows.Forms.Button BN_RestoreDefaults;
        private System.Windows.Forms.Label LB_UsePeakFiles;
        private System.Windows.Forms.CheckBox CB_UsePeakFile;
        /// <summary>
        /// CB_UsePeakFile and its label are hidden, so the user cannot change this; it comes only
        /// from the file, the defaults or the checkbox's initial checked state.
        /// </summary>
        public bool UsePeakFile;
        private System.Windows.Forms.Label LB_SaveLoopBaseName;
        public string BaseFileName;

        /// <summary>
        /// Kept in step with CB_Append by CB_Append_CheckedChanged rather than read from the
        /// checkbox on OK.
        /// </summary>
        public bool Append = true;

        private System.Windows.Forms.TextBox TB_BaseFileName;
        private System.Windows.Forms.Label LB_AppendedCounter;
        private System.Windows.Forms.CheckBox CB_Append;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Leaves that null, so Settings_Load would fail on that.installPath if a form built this
        /// way were shown.
        /// </summary>
        public Settings()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws InvalidCastException for any owner that is not an FRM_MelneNia.
        /// </summary>
        public Settings(object _that, string baseFileName)
        {
            // Throws InvalidCastException unless the owner is an FRM_MelneNia.
            this.that = (FRM_MelneNia)_that;

            // Stored before InitializeComponent and copied into TB_BaseFileName in Settings_Load,
            // unless a saved file supplies its own name.
            this.BaseFileName = baseFileName;

            InitializeComponent();
        }
         
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Settings));
            this.LB_SoftPushPull = new System.Windows.Forms.Label();
            this.TB_SoftPushPull = new System.Windows.Forms.TextBox();
            this.LB_HardPushPull = new System.Windows.Forms.Label();
            this.TB_HardPushPull = new System.Windows.Forms.TextBox();
            this.LB_SoftPinchStretch = new System.Windows.Forms.Label();
            this.TB_SoftPinchStretch = new System.Windows.Forms.TextBox();
            this.LB_HardPinchCompress = new System.Windows.Forms.Label();
            this.TB_HardPinchCompress = new System.Windows.Forms.TextBox();
            this.BN_OK = new System.Windows.Forms.Button();
            this.BN_Cancel = new System.Windows.Forms.Button();
            this.LB_ReferenceLevels = new System.Windows.Forms.Label();
            this.TB_ReferenceLoopVolume = new System.Windows.Forms.TextBox();
            this.BN_RestoreDefaults = new System.Windows.Forms.Button();
            this.LB_UsePeakFiles = new System.Windows.Forms.Label();
            this.CB_UsePeakFile = new System.Windows.Forms.CheckBox();
            this.LB_SaveLoopBaseName = new System.Windows.Forms.Label();
            this.TB_BaseFileName = new System.Windows.Forms.TextBox();
            this.LB_AppendedCounter = new System.Windows.Forms.Label();
            this.CB_Append = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // LB_SoftPushPull
            // 
            this.LB_SoftPushPull.BackColor = System.Drawing.Color.Transparent;
            this.LB_SoftPushPull.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LB_SoftPushPull.Location = new System.Drawing.Point(24, 16);
            this.LB_SoftPushPull.Name = "LB_SoftPushPull";
            this.LB_SoftPushPull.Size = new System.Drawing.Size(240, 24);
            this.LB_SoftPushPull.TabIndex = 0;
            this.LB_SoftPushPull.Text = "Soft Push / Pull amount ( samples )";
            // 
            // TB_SoftPushPull
            // 
            this.TB_SoftPushPull.Location = new System.Drawing.Point(328, 16);
            this.TB_SoftPushPull.Name = "TB_SoftPushPull";
            this.TB_SoftPushPull.Size = new System.Drawing.Size(40, 20);
            this.TB_SoftPushPull.TabIndex = 1;
            this.TB_SoftPushPull.Text = "300";
            this.TB_SoftPushPull.Validating += new System.ComponentModel.CancelEventHandler(this.TB_SoftPushPull_Validating);
            // 
            // LB_HardPushPull
            // 
            this.LB_HardPushPull.BackColor = System.Drawing.Color.Transparent;
            this.LB_HardPushPull.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LB_HardPushPull.Location = new System.Drawing.Point(24, 56);
            this.LB_HardPushPull.Name = "LB_HardPushPull";
            this.LB_HardPushPull.Size = new System.Drawing.Size(248, 24);
            this.LB_HardPushPull.TabIndex = 2;
            this.LB_HardPushPull.Text = "Hard Push / Pull amount ( samples )";
            // 
            // TB_HardPushPull
            // 
            this.TB_HardPushPull.Location = new System.Drawing.Point(328, 56);
            this.TB_HardPushPull.Name = "TB_HardPushPull";
            this.TB_HardPushPull.Size = new System.Drawing.Size(40, 20);
            this.TB_HardPushPull.TabIndex = 3;
            this.TB_HardPushPull.Text = "3000";
            this.TB_HardPushPull.Validating += new System.ComponentModel.CancelEventHandler(this.TB_HardPushPull_Validating);
            // 
            // LB_SoftPinchStretch
            // 
            this.LB_SoftPinchStretch.BackColor = System.Drawing.Color.Transparent;
            this.LB_SoftPinchStretch.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LB_SoftPinchStretch.Location = new System.Drawing.Point(24, 96);
            this.LB_SoftPinchStretch.Name = "LB_SoftPinchStretch";
            this.LB_SoftPinchStretch.Size = new System.Drawing.Size(272, 32);
            this.LB_SoftPinchStretch.TabIndex = 4;
            this.LB_SoftPinchStretch.Text = "Soft Pinch / Stretch amount ( samples )";
            // 
            // TB_SoftPinchStretch
            // 
            this.TB_SoftPinchStretch.Location = new System.Drawing.Point(328, 96);
            this.TB_SoftPinchStretch.Name = "TB_SoftPinchStretch";
            this.TB_SoftPinchStretch.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.TB_SoftPinchStretch.Size = new System.Drawing.Size(40, 20);
            this.TB_SoftPinchStretch.TabIndex = 5;
            this.TB_SoftPinchStretch.Text = "300";
            this.TB_SoftPinchStretch.Validating += new System.ComponentModel.CancelEventHandler(this.TB_SoftPinchStretch_Validating);
            // 
            // LB_HardPinchCompress
            // 
            this.LB_HardPinchCompress.BackColor = System.Drawing.Color.Transparent;
            this.LB_HardPinchCompress.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LB_HardPinchCompress.Location = new System.Drawing.Point(24, 136);
            this.LB_HardPinchCompress.Name = "LB_HardPinchCompress";
            this.LB_HardPinchCompress.Size = new System.Drawing.Size(296, 24);
            this.LB_HardPinchCompress.TabIndex = 6;
            this.LB_HardPinchCompress.Text = "Hard Pinch / Compress Amount ( samples )";
            // 
            // TB_HardPinchCompress
            // 
            this.TB_HardPinchCompress.Location = new System.Drawing.Point(328, 136);
            this.TB_HardPinchCompress.Name = "TB_HardPinchCompress";
            this.TB_HardPinchCompress.Size = new System.Drawing.Size(40, 20);
            this.TB_HardPinchCompress.TabIndex = 7;
            this.TB_HardPinchCompress.Text = "3000";
            this.TB_HardPinchCompress.Validating += new System.ComponentModel.CancelEventHandler(this.TB_HardPinchCompress_Validating);
            // 
            // BN_OK
            // 
            this.BN_OK.BackColor = System.Drawing.Color.Transparent;
            this.BN_OK.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BN_OK.Location = new System.Drawing.Point(256, 336);
            this.BN_OK.Name = "BN_OK";
            this.BN_OK.Size = new System.Drawing.Size(64, 32);
            this.BN_OK.TabIndex = 8;
            this.BN_OK.Text = "OK";
            this.BN_OK.Click += new System.EventHandler(this.BN_OK_Click);
            // 
            // BN_Cancel
            // 
            this.BN_Cancel.BackColor = System.Drawing.Color.Transparent;
            this.BN_Cancel.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BN_Cancel.Location = new System.Drawing.Point(328, 336);
            this.BN_Cancel.Name = "BN_Cancel";
            this.BN_Cancel.Size = new System.Drawing.Size(64, 32);
            this.BN_Cancel.TabIndex = 9;
            this.BN_Cancel.Text = "Cancel";
            this.BN_Cancel.Click += new System.EventHandler(this.BN_Cancel_Click);
            // 
            // LB_ReferenceLevels
            // 
            this.LB_ReferenceLevels.BackColor = System.Drawing.Color.Transparent;
            this.LB_ReferenceLevels.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LB_ReferenceLevels.Location = new System.Drawing.Point(24, 200);
            this.LB_ReferenceLevels.Name = "LB_ReferenceLevels";
            this.LB_ReferenceLevels.Size = new System.Drawing.Size(224, 24);
            this.LB_ReferenceLevels.TabIndex = 10;
            this.LB_ReferenceLevels.Text = "Reference Loop Volume ( 1-100 )";
            // 
            // TB_ReferenceLoopVolume
            // 
            this.TB_ReferenceLoopVolume.Location = new System.Drawing.Point(256, 200);
            this.TB_ReferenceLoopVolume.Name = "TB_ReferenceLoopVolume";
            this.TB_ReferenceLoopVolume.Size = new System.Drawing.Size(32, 20);
            this.TB_ReferenceLoopVolume.TabIndex = 11;
            this.TB_ReferenceLoopVolume.Text = "80";
            this.TB_ReferenceLoopVolume.Validating += new System.ComponentModel.CancelEventHandler(this.TB_ReferenceLoopVolume_Validating);
            // 
            // BN_RestoreDefaults
            // 
            this.BN_RestoreDefaults.BackColor = System.Drawing.Color.Transparent;
            this.BN_RestoreDefaults.Font = new System.Drawing.Font("Impact", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BN_RestoreDefaults.Location = new System.Drawing.Point(32, 336);
            this.BN_RestoreDefaults.Name = "BN_RestoreDefaults";
            this.BN_RestoreDefaults.Size = new System.Drawing.Size(112, 32);
            this.BN_RestoreDefaults.TabIndex = 12;
            this.BN_RestoreDefaults.Text = "Restore Defaults";
            this.BN_RestoreDefaults.Click += new System.EventHandler(this.BN_RestoreDefaults_Click);
            // 
            // LB_UsePeakFiles
            // 
            this.LB_UsePeakFiles.BackColor = System.Drawing.Color.Transparent;
            this.LB_UsePeakFiles.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LB_UsePeakFiles.Location = new System.Drawing.Point(16, 168);
            this.LB_UsePeakFiles.Name = "LB_UsePeakFiles";
            this.LB_UsePeakFiles.Size = new System.Drawing.Size(104, 24);
            this.LB_UsePeakFiles.TabIndex = 13;
            this.LB_UsePeakFiles.Text = "Use Peak Files";
            this.LB_UsePeakFiles.Visible = false;
            // 
            // CB_UsePeakFile
            // 
            this.CB_UsePeakFile.BackColor = System.Drawing.Color.Transparent;
            this.CB_UsePeakFile.Checked = true;
            this.CB_UsePeakFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CB_UsePeakFile.Location = new System.Drawing.Point(80, 160);
            this.CB_UsePeakFile.Name = "CB_UsePeakFile";
            this.CB_UsePeakFile.Size = new System.Drawing.Size(56, 24);
            this.CB_UsePeakFile.TabIndex = 14;
            this.CB_UsePeakFile.Visible = false;
            // 
            // LB_SaveLoopBaseName
            // 
            this.LB_SaveLoopBaseName.BackColor = System.Drawing.Color.Transparent;
            this.LB_SaveLoopBaseName.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LB_SaveLoopBaseName.Location = new System.Drawing.Point(24, 232);
            this.LB_SaveLoopBaseName.Name = "LB_SaveLoopBaseName";
            this.LB_SaveLoopBaseName.Size = new System.Drawing.Size(192, 24);
            this.LB_SaveLoopBaseName.TabIndex = 15;
            this.LB_SaveLoopBaseName.Text = "Save Loop Base File Name:";
            // 
            // TB_BaseFileName
            // 
            this.TB_BaseFileName.Location = new System.Drawing.Point(24, 256);
            this.TB_BaseFileName.Name = "TB_BaseFileName";
            this.TB_BaseFileName.Size = new System.Drawing.Size(264, 20);
            this.TB_BaseFileName.TabIndex = 16;
            this.TB_BaseFileName.Text = "";
            // 
            // LB_AppendedCounter
            // 
            this.LB_AppendedCounter.BackColor = System.Drawing.Color.Transparent;
            this.LB_AppendedCounter.Font = new System.Drawing.Font("Impact", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LB_AppendedCounter.Location = new System.Drawing.Point(24, 288);
            this.LB_AppendedCounter.Name = "LB_AppendedCounter";
            this.LB_AppendedCounter.Size = new System.Drawing.Size(232, 24);
            this.LB_AppendedCounter.TabIndex = 17;
            this.LB_AppendedCounter.Text = "Append Counter to Save Filename";
            // 
            // CB_Append
            // 
            this.CB_Append.BackColor = System.Drawing.Color.Transparent;
            this.CB_Append.Checked = true;
            this.CB_Append.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CB_Append.Location = new System.Drawing.Point(256, 288);
            this.CB_Append.Name = "CB_Append";
            this.CB_Append.Size = new System.Drawing.Size(32, 24);
            this.CB_Append.TabIndex = 18;
            this.CB_Append.CheckedChanged += new System.EventHandler(this.CB_Append_CheckedChanged);
            // 
            // Settings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(416, 382);
            this.Controls.Add(this.CB_Append);
            this.Controls.Add(this.LB_AppendedCounter);
            this.Controls.Add(this.TB_BaseFileName);
            this.Controls.Add(this.LB_SaveLoopBaseName);
            this.Controls.Add(this.CB_UsePeakFile);
            this.Controls.Add(this.LB_UsePeakFiles);
            this.Controls.Add(this.BN_RestoreDefaults);
            this.Controls.Add(this.TB_ReferenceLoopVolume);
            this.Controls.Add(this.TB_HardPinchCompress);
            this.Controls.Add(this.TB_SoftPinchStretch);
            this.Controls.Add(this.TB_HardPushPull);
            this.Controls.Add(this.TB_SoftPushPull);
            this.Controls.Add(this.LB_ReferenceLevels);
            this.Controls.Add(this.BN_Cancel);
            this.Controls.Add(this.BN_OK);
            this.Controls.Add(this.LB_HardPinchCompress);
            this.Controls.Add(this.LB_SoftPinchStretch);
            this.Controls.Add(this.LB_HardPushPull);
            this.Controls.Add(this.LB_SoftPushPull);
            this.Name = "Settings";
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.Settings_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Fills the fields and controls either from the saved file or from defaults. The designer
        /// already put the default numbers in the text boxes, so the default branch only has to set
        /// the fields.
        /// </summary>
        private void Settings_Load(object sender, System.EventArgs e)
        {
            // Place the file base name in the text box
            this.TB_BaseFileName.Text = this.BaseFileName;

            LoopXSettings settings = null;

            // The file holds XML written by XmlSerializer in BN_OK_Click, despite its .bin
            // extension.
            if (File.Exists(that.installPath + "\\settings.bin"))
            {
                XmlSerializer formatter = new XmlSerializer(typeof(LoopXSettings));

                // Opened outside the try, so errors from opening the file are not caught here;
                // FileShare.Read lets other readers open it at the same time.
                Stream outstream = new FileStream(that.installPath + "\\settings.bin",
                    FileMode.Open, FileAccess.Read, FileShare.Read);

                try
                {
                    // XmlSerializer reports malformed or mismatched XML as
                    // InvalidOperationException; the catch leaves settings null, so the default
                    // branch runs.
                    settings = (LoopXSettings)formatter.Deserialize(outstream);
                }
                catch (InvalidOperationException)
                {
                    settings = null;
                }
                finally
                {
                    outstream.Close();
                }
            }

            if (settings != null)
            {
                this.PushPullSoft = settings.PushPullSoft;
                this.PushPullHard = settings.PushPullHard;
                this.PinchStretchSoft = settings.PinchStretchSoft;
                this.PinchStretchHard = settings.PinchStretchHard;
                this.ReferenceVolume = settings.ReferenceVolume;
                // Replaces the base name passed to the constructor with the one stored in the
                // file.
                this.BaseFileName = settings.BaseFileName;
                this.UsePeakFile = settings.UsePeakFile;
                this.Append = settings.Append;

                this.TB_SoftPushPull.Text = this.PushPullSoft.ToString();
                this.TB_HardPushPull.Text = (PushPullHard).ToString();

                this.TB_SoftPinchStretch.Text = this.PinchStretchSoft.ToString();
                this.TB_HardPinchCompress.Text = this.PinchStretchHard.ToString();

                this.TB_ReferenceLoopVolume.Text = (this.ReferenceVolume).ToString();

                this.TB_BaseFileName.Text = this.BaseFileName;

                if (this.UsePeakFile)
                {
                    this.CB_UsePeakFile.Checked = true;
                }
                else
                {
                    this.CB_UsePeakFile.Checked = false;
                }

                // Setting Checked raises CheckedChanged only when the state actually changes, and
                // that handler writes the same value back to Append.
                if(!this.Append)
                {
                    this.CB_Append.Checked = false;
                }
                else
                {
                    this.CB_Append.Checked = true;
                }
            }
            else
            {
                // These match the designer's text box defaults and BN_RestoreDefaults_Click, e.g.
                // 300 and 3000 for the soft and hard amounts; BaseFileName keeps the constructor's
                // value.
                this.PushPullSoft = 300;
                this.PushPullHard = 3000;
                this.PinchStretchSoft = 300;
                this.PinchStretchHard = 3000;
                this.ReferenceVolume = 80;
                this.UsePeakFile = true;
                this.Append = true;
            }
        }

        /// <summary>
        /// Convert.ToInt32 throws FormatException on empty or non-numeric text. A box that never
        /// had focus is never validated, so values loaded from the file arrive here without a range
        /// check.
        /// </summary>
        private void BN_OK_Click(object sender, System.EventArgs e)
        {
            // Copy the settings
            this.PushPullSoft = Convert.ToInt32(this.TB_SoftPushPull.Text);
            this.PushPullHard = Convert.ToInt32(this.TB_HardPushPull.Text);
            this.PinchStretchSoft = Convert.ToInt32(this.TB_SoftPinchStretch.Text);
            this.PinchStretchHard = Convert.ToInt32(this.TB_HardPinchCompress.Text);
            this.ReferenceVolume = Convert.ToInt32(this.TB_ReferenceLoopVolume.Text);
            // Append is not read here because CB_Append_CheckedChanged already keeps it current.
            this.BaseFileName = this.TB_BaseFileName.Text;
            this.UsePeakFile = this.CB_UsePeakFile.Checked;

            LoopXSettings settings = new LoopXSettings();

            settings.PushPullSoft = this.PushPullSoft;
            settings.PushPullHard = this.PushPullHard;
            settings.PinchStretchSoft = this.PinchStretchSoft;
            settings.PinchStretchHard = this.PinchStretchHard;
            settings.ReferenceVolume = this.ReferenceVolume;
            settings.UsePeakFile = this.UsePeakFile;
            settings.BaseFileName = this.BaseFileName;
            settings.Append = this.Append;

            // Save to file
            XmlSerializer formatter = new XmlSerializer(typeof(LoopXSettings));

            // FileMode.Create replaces any existing file, and FileShare.None blocks other access
            // until Close.
            Stream instream = new FileStream(that.installPath + "\\settings.bin", 
                FileMode.Create, FileAccess.Write, FileShare.None);

            formatter.Serialize(instream, settings);

            instream.Close();

            // General process pass 1 settings
            that.PullSoftAmount = this.PushPullSoft;
            that.PullHardAmount = this.PushPullHard;
            that.PushSoftAmount = this.PushPullSoft;
            that.PushHardAmount = this.PushPullHard;
            that.PinchSoftAmount = this.PinchStretchSoft;
            that.PinchHardAmount = this.PinchStretchHard;
            that.StretchSoftAmount = this.PinchStretchSoft;
            that.StretchHardAmount = this.PinchStretchHard;
            // The volume is stored both as the owner's level and on its reference loop processor.
            that.referenceLoopLevel = this.ReferenceVolume;
            that.referenceLoopProcessor.Volume = this.ReferenceVolume;
            that.USE_PEAKFILE = this.UsePeakFile;
            that.Append = this.Append;

            // File Name
            that.BaseFileName = this.TB_BaseFileName.Text;

            this.Close();
        }

        /// <summary>
        /// Resets only the controls, so nothing changes in the fields, the file or the owner until
        /// OK. CB_Append is left as it is, and the base name comes from the owner's Saver rather
        /// than a constant.
        /// </summary>
        private void BN_RestoreDefaults_Click(object sender, System.EventArgs e)
        {
            this.TB_SoftPushPull.Text = "300";
            this.TB_HardPushPull.Text = "3000";
            this.TB_SoftPinchStretch.Text = "300";
            this.TB_HardPinchCompress.Text = "3000";
            this.TB_ReferenceLoopVolume.Text = "80";
            this.CB_UsePeakFile.Checked = true;

            this.TB_BaseFileName.Text = that.Saver.getBaseName();
        }

        /// <summary>
        /// Closes without saving, though Settings_Load has already changed the public fields.
        /// </summary>
        private void BN_Cancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        // Make sure the values are numeric
        // then constrain them to their safe operating ranges

        // SOFT PUSH AND PULL
        private void TB_SoftPushPull_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The owner's isNumeric check with NumberStyles.Integer runs first, so Convert.ToInt32
            // only parses text that passed it. The accepted range is 1 to 1000 inclusive: "1000"
            // passes, while "0" and "1001" are rejected. Setting e.Cancel keeps focus in the box,
            // and the cleared text is checked again the next time the user tries to leave it.
            if (that.isNumeric(this.TB_SoftPushPull.Text, NumberStyles.Integer))
            {
                if ((Convert.ToInt32(this.TB_SoftPushPull.Text) < 1) || (Convert.ToInt32(this.TB_SoftPushPull.Text) > 1000))
                {
                    // Cancel the event and clear the text to be corrected by the user.
                    e.Cancel = true;
                    this.TB_SoftPushPull.Text = "";
                    MessageBox.Show("Please enter a value between 1 and 1000");
                }
            }
            else
            {
                e.Cancel = true;
                this.TB_SoftPushPull.Text = "";
                MessageBox.Show("Please enter a numeric value between 1 and 1000");
            }
        }

        // HARD PUSH AND PULL
        private void TB_HardPushPull_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Accepts 1000 to 10000 inclusive. The hard range starts where the soft range ends, so
            // soft and hard can both be 1000.
            if (that.isNumeric(this.TB_HardPushPull.Text, NumberStyles.Integer))
            {
                if ((Convert.ToInt32(this.TB_HardPushPull.Text) < 1000) || (Convert.ToInt32(this.TB_HardPushPull.Text) > 10000))
                {
                    // Cancel the event and clear the text to be corrected by the user.
                    e.Cancel = true;
                    this.TB_HardPushPull.Text = "";
                    MessageBox.Show("Please enter a value between 1000 and 10000");
                }
            }
            else
            {
                e.Cancel = true;
                this.TB_HardPushPull.Text = "";
                MessageBox.Show("Please enter a numeric value between 1000 and 10000");
            }
        }

        // SOFT PINCH AND STRETCH
        private void TB_SoftPinchStretch_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Same 1 to 1000 rule as the soft push/pull box.
            if (that.isNumeric(this.TB_SoftPinchStretch.Text, NumberStyles.Integer))
            {
                if ((Convert.ToInt32(this.TB_SoftPinchStretch.Text) < 1) || (Convert.ToInt32(this.TB_SoftPinchStretch.Text) > 1000))
                {
                    // Cancel the event and clear the text to be corrected by the user.
                    e.Cancel = true;
                    this.TB_SoftPinchStretch.Text = "";
                    MessageBox.Show("Please enter a value between 1 and 1000");
                }
            }
            else
            {
                e.Cancel = true;
                this.TB_SoftPinchStretch.Text = "";
                MessageBox.Show("Please enter a numeric value between 1 and 1000");
            }
        }

        // HARD PINCH AND COMPRESS
        private void TB_HardPinchCompress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Same 1000 to 10000 rule as the hard push/pull box.
            if (that.isNumeric(this.TB_HardPinchCompress.Text, NumberStyles.Integer))
            {
                if ((Convert.ToInt32(this.TB_HardPinchCompress.Text) < 1000) || (Convert.ToInt32(this.TB_HardPinchCompress.Text) > 10000))
                {
                    // Cancel the event and clear the text to be corrected by the user.
                    e.Cancel = true;
                    this.TB_HardPinchCompress.Text = "";
                    MessageBox.Show("Please enter a value between 1000 and 10000");
                }
            }
            else
            {
                e.Cancel = true;
                this.TB_HardPinchCompress.Text = "";
                MessageBox.Show("Please enter a numeric value between 1000 and 10000");
            }
        }

        private void TB_ReferenceLoopVolume_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Accepts 1 to 100 inclusive, matching the range shown in the label.
            if (that.isNumeric(this.TB_ReferenceLoopVolume.Text, NumberStyles.Integer))
            {
                if ((Convert.ToInt32(this.TB_ReferenceLoopVolume.Text) < 1) || (Convert.ToInt32(this.TB_ReferenceLoopVolume.Text) > 100))
                {
                    // Cancel the event and clear the text to be corrected by the user.
                    e.Cancel = true;
                    this.TB_ReferenceLoopVolume.Text = "";
                    MessageBox.Show("Please enter a value between 1 and 100");
                }
            }
            else
            {
                e.Cancel = true;
                this.TB_ReferenceLoopVolume.Text = "";
                MessageBox.Show("Please enter a numeric value between 1 and 100");
            }
            
        }

        // save settings as a serialized file

        [Serializable]
        public class LoopXSettings
        {
            /// <summary>
            /// XmlSerializer writes and reads these public fields by name, and [Serializable] plays
            /// no part in that. An element missing from the file leaves the field at its default
            /// (null, 0 or false), so an older file without Append would load with Append false.
            /// </summary>
            public string BaseFileName;
            public int PushPullSoft;
            public int PushPullHard;
            public int PinchStretchSoft;
            public int PinchStretchHard;
            public int ReferenceVolume;
            public bool UsePeakFile;
            public bool Append;
        }

        /// <summary>
        /// Mirrors the checkbox into Append on every change, including changes made by
        /// Settings_Load.
        /// </summary>
        private void CB_Append_CheckedChanged(object sender, System.EventArgs e)
        {
            if(this.CB_Append.Checked)
            {
                this.Append = true;
            }
            else
            {
                this.Append = false;
            }
        }
    }
}
