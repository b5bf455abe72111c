/*
 * Builds a fixed-size dialog for sound files, with a five-column file list, buttons to add and
 * remove files and to add loop, once and stop keys, and trackbars for one file's start position
 * and volume. Both constructors call InitializeComponent, which creates the controls, nests them
 * in group boxes and connects the buttons, list, trackbars, text box and form events to handlers
 * in this class. Dispose releases the components container together with the image list it owns.
 */
#region Using Directives

using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

#endregion

namespace LanlaNor.AnimationDesign
{
	public class FileSoundRecordingSettingForm : FrontOperationForm
	{
		#region private vars

		public float secondsPerScale;

		#endregion private vars

		private System.Windows.Forms.Button btnTestPlay;
		/// <summary>
		/// Holds 24x24 images read from the form's resources; btnTestPlay shows image 0 to the
		/// right of its text.
		/// </summary>
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.GroupBox groupBox2;
		/// <summary>
		/// Runs from 0 to 600 with a tick every 10 and sits beside txtFileStartPosition in
		/// groupBox2.
		/// </summary>
		private TrackBar trbFileStartPosition;
		/// <summary>
		/// Starts with the text "0.000", and each key press goes to txtFileStartPosition_KeyPress.
		/// </summary>
		private System.Windows.Forms.TextBox txtFileStartPosition;
		/// <summary>
		/// Runs from -5000 up to 0, so 0 is the right-hand end; the mouse and arrow keys both move
		/// it 1000 per step, and ticks fall every 200.
		/// </summary>
		public TrackBar trackBarVolume;
		private System.Windows.Forms.Label lblVolume;

		private System.Windows.Forms.GroupBox groupBox4;
		private ColumnHeader columnHeader4;

		#region Windows Designer generated code

		private System.Windows.Forms.Button btnAddFileFromeStore;
		private System.Windows.Forms.Label label1;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader1;
        /// <summary>
        /// Uses details view with full-row, single selection, and keeps the selected row
        /// highlighted when focus moves away; its column headers cannot be clicked.
        /// </summary>
        protected ListView listView;
        /// <summary>
        /// Has no child controls, only a Paint handler, and spans the full 794-pixel width below
        /// the file list.
        /// </summary>
        private GroupBox groupBox1;
        private Button btnDeleteKey;
		private System.Windows.Forms.Button btnAddStopKey;
        private GroupBox groupBox3;
        private Button btnAddLoopKey;
        private Button btnAddOnce;
        private Button btnAddFile;
        private Button btnDeleteFile;
        private Button btnDeleteAllFiles;

        private static bool Playing
        {
            get { return false; }
            set { }
        }

		public static void Play(float timeScaleReading)
		{
		}

		public static void Stop()
		{
		}

		public static void Reset()
		{
		}

		public float SecondsPerScale
		{
			set
			{
			}
		}

		#region Constructors and Destructors

		public FileSoundRecordingSettingForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The base constructor receives graphicWindow and parentForm and finishes before
		/// InitializeComponent builds the controls.
		/// </summary>
		public FileSoundRecordingSettingForm(AnimationDesignGraphicWindow graphicWindow, FrontOperationForm parentForm) : base(graphicWindow, parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container is disposed only when disposing is true, not on the finalizer path.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion Constructors and Destructors
		/// <summary>
		/// imageList1 is created with this container, so disposing the container disposes the image
		/// list too.
		/// </summary>
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Layout is suspended on the form and on each group box that gets children, and both
		/// trackbars sit between BeginInit and EndInit, so their properties are applied as a batch
		/// before layout resumes. The ResourceManager is keyed by this form's type and supplies the
		/// image-list stream and the volume label's image.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FileSoundRecordingSettingForm));
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.btnAddFile = new System.Windows.Forms.Button();
            this.btnDeleteFile = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnAddLoopKey = new System.Windows.Forms.Button();
            this.btnDeleteKey = new System.Windows.Forms.Button();
            this.btnAddStopKey = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnAddFileFromeStore = new System.Windows.Forms.Button();
            this.btnDeleteAllFiles = new System.Windows.Forms.Button();
            this.btnTestPlay = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnAddOnce = new System.Windows.Forms.Button();
            this.trbFileStartPosition = new System.Windows.Forms.TrackBar();
            this.txtFileStartPosition = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.trackBarVolume = new System.Windows.Forms.TrackBar();
            this.lblVolume = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbFileStartPosition)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.Location = new System.Drawing.Point(111, 16);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(464, 165);
            this.listView.TabIndex = 34;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "File Name";
            this.columnHeader8.Width = 132;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Folder Path";
            this.columnHeader1.Width = 104;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Start Position";
            this.columnHeader2.Width = 77;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Duration";
            this.columnHeader3.Width = 75;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Volume";
            // 
            // btnAddFile
            // 
            this.btnAddFile.Location = new System.Drawing.Point(7, 77);
            this.btnAddFile.Name = "btnAddFile";
            this.btnAddFile.Size = new System.Drawing.Size(100, 23);
            this.btnAddFile.TabIndex = 35;
            this.btnAddFile.Text = "Add File (system)";
            this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
            // 
            // btnDeleteFile
            // 
            this.btnDeleteFile.Location = new System.Drawing.Point(7, 132);
            this.btnDeleteFile.Name = "btnDeleteFile";
            this.btnDeleteFile.Size = new System.Drawing.Size(100, 23);
            this.btnDeleteFile.TabIndex = 36;
            this.btnDeleteFile.Text = "Remove File";
            this.btnDeleteFile.Click += new System.EventHandler(this.btnDeleteFile_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(8, 268);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(794, 49);
            this.groupBox1.TabIndex = 37;
            this.groupBox1.TabStop = false;
            this.groupBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox1_Paint);
            // 
            // btnAddLoopKey
            // 
            this.btnAddLoopKey.BackColor = System.Drawing.Color.Green;
            this.btnAddLoopKey.ForeColor = System.Drawing.Color.White;
            this.btnAddLoopKey.Location = new System.Drawing.Point(607, 246);
            this.btnAddLoopKey.Name = "btnAddLoopKey";
            this.btnAddLoopKey.Size = new System.Drawing.Size(88, 23);
            this.btnAddLoopKey.TabIndex = 38;
            this.btnAddLoopKey.Text = "Add Loop Key";
            this.btnAddLoopKey.Click += new System.EventHandler(this.btnAddLoopKey_Click);
            // 
            // btnDeleteKey
            // 
            this.btnDeleteKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeleteKey.ForeColor = System.Drawing.Color.Firebrick;
            this.btnDeleteKey.Location = new System.Drawing.Point(703, 246);
            this.btnDeleteKey.Name = "btnDeleteKey";
            this.btnDeleteKey.Size = new System.Drawing.Size(88, 23);
            this.btnDeleteKey.TabIndex = 39;
            this.btnDeleteKey.Text = "Delete";
            this.btnDeleteKey.Click += new System.EventHandler(this.btnDeleteKey_Click);
            // 
            // btnAddStopKey
            // 
            this.btnAddStopKey.BackColor = System.Drawing.Color.DimGray;
            this.btnAddStopKey.ForeColor = System.Drawing.Color.White;
            this.btnAddStopKey.Location = new System.Drawing.Point(703, 214);
            this.btnAddStopKey.Name = "btnAddStopKey";
            this.btnAddStopKey.Size = new System.Drawing.Size(88, 23);
            this.btnAddStopKey.TabIndex = 40;
            this.btnAddStopKey.Text = "Add Stop Key";
            this.btnAddStopKey.Click += new System.EventHandler(this.btnAddStopKey_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnAddFileFromeStore);
            this.groupBox3.Controls.Add(this.btnDeleteAllFiles);
            this.groupBox3.Controls.Add(this.btnAddFile);
            this.groupBox3.Controls.Add(this.listView);
            this.groupBox3.Controls.Add(this.btnDeleteFile);
            this.groupBox3.Controls.Add(this.btnTestPlay);
            this.groupBox3.Location = new System.Drawing.Point(9, 80);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(584, 190);
            this.groupBox3.TabIndex = 42;
            this.groupBox3.TabStop = false;
            // 
            // btnAddFileFromeStore
            // 
            this.btnAddFileFromeStore.Location = new System.Drawing.Point(7, 100);
            this.btnAddFileFromeStore.Name = "btnAddFileFromeStore";
            this.btnAddFileFromeStore.Size = new System.Drawing.Size(100, 23);
            this.btnAddFileFromeStore.TabIndex = 39;
            this.btnAddFileFromeStore.Text = "Add File (store)";
            this.btnAddFileFromeStore.Click += new System.EventHandler(this.btnAddFileFromeStore_Click);
            // 
            // btnDeleteAllFiles
            // 
            this.btnDeleteAllFiles.Location = new System.Drawing.Point(7, 156);
            this.btnDeleteAllFiles.Name = "btnDeleteAllFiles";
            this.btnDeleteAllFiles.Size = new System.Drawing.Size(100, 23);
            this.btnDeleteAllFiles.TabIndex = 37;
            this.btnDeleteAllFiles.Text = "Remove All Files";
            this.btnDeleteAllFiles.Click += new System.EventHandler(this.btnDeleteAllFiles_Click);
            // 
            // btnTestPlay
            // 
            this.btnTestPlay.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTestPlay.ImageIndex = 0;
            this.btnTestPlay.ImageList = this.imageList1;
            this.btnTestPlay.Location = new System.Drawing.Point(7, 39);
            this.btnTestPlay.Name = "btnTestPlay";
            this.btnTestPlay.Size = new System.Drawing.Size(100, 23);
            this.btnTestPlay.TabIndex = 38;
            this.btnTestPlay.Text = "Test Play";
            this.btnTestPlay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTestPlay.Click += new System.EventHandler(this.btnTestPlay_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(24, 24);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnAddOnce
            // 
            this.btnAddOnce.BackColor = System.Drawing.Color.DarkRed;
            this.btnAddOnce.ForeColor = System.Drawing.Color.White;
            this.btnAddOnce.Location = new System.Drawing.Point(607, 214);
            this.btnAddOnce.Name = "btnAddOnce";
            this.btnAddOnce.Size = new System.Drawing.Size(88, 23);
            this.btnAddOnce.TabIndex = 43;
            this.btnAddOnce.Text = "Add Once Key";
            this.btnAddOnce.Click += new System.EventHandler(this.btnAddOnce_Click);
            // 
            // trbFileStartPosition
            // 
            this.trbFileStartPosition.Location = new System.Drawing.Point(85, 22);
            this.trbFileStartPosition.Maximum = 600;
            this.trbFileStartPosition.Name = "trbFileStartPosition";
            this.trbFileStartPosition.Size = new System.Drawing.Size(703, 45);
            this.trbFileStartPosition.TabIndex = 44;
            this.trbFileStartPosition.TickFrequency = 10;
            this.trbFileStartPosition.Scroll += new System.EventHandler(this.trbFileStartPosition_Scroll);
            // 
            // txtFileStartPosition
            // 
            this.txtFileStartPosition.Location = new System.Drawing.Point(16, 25);
            this.txtFileStartPosition.Name = "txtFileStartPosition";
            this.txtFileStartPosition.Size = new System.Drawing.Size(67, 20);
            this.txtFileStartPosition.TabIndex = 45;
            this.txtFileStartPosition.Text = "0.000";
            this.txtFileStartPosition.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFileStartPosition_KeyPress);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.trbFileStartPosition);
            this.groupBox2.Controls.Add(this.txtFileStartPosition);
            this.groupBox2.Location = new System.Drawing.Point(9, 10);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(794, 70);
            this.groupBox2.TabIndex = 46;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Set individual play start position";
            // 
            // trackBarVolume
            // 
            this.trackBarVolume.LargeChange = 1000;
            this.trackBarVolume.Location = new System.Drawing.Point(38, 25);
            this.trackBarVolume.Maximum = 0;
            this.trackBarVolume.Minimum = -5000;
            this.trackBarVolume.Name = "trackBarVolume";
            this.trackBarVolume.Size = new System.Drawing.Size(154, 45);
            this.trackBarVolume.SmallChange = 1000;
            this.trackBarVolume.TabIndex = 71;
            this.trackBarVolume.TickFrequency = 200;
            this.trackBarVolume.Scroll += new System.EventHandler(this.trackBarVolume_Scroll);
            // 
            // lblVolume
            // 
            this.lblVolume.Image = ((System.Drawing.Image)(resources.GetObject("lblVolume.Image")));
            this.lblVolume.Location = new System.Drawing.Point(19, 25);
            this.lblVolume.Name = "lblVolume";
            this.lblVolume.Size = new System.Drawing.Size(24, 24);
            this.lblVolume.TabIndex = 72;
            this.lblVolume.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lblVolume);
            this.groupBox4.Controls.Add(this.trackBarVolume);
            this.groupBox4.Location = new System.Drawing.Point(605, 84);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(198, 77);
            this.groupBox4.TabIndex = 73;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Set indivdual volume";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(604, 188);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(211, 16);
            this.label1.TabIndex = 74;
            this.label1.Text = "(Green line represents sound file length)";
            // 
            // FileSoundRecordingSettingForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(810, 324);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnAddOnce);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnAddStopKey);
            this.Controls.Add(this.btnDeleteKey);
            this.Controls.Add(this.btnAddLoopKey);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileSoundRecordingSettingForm";
            this.Text = "Set Keys For Sound Recording From Sound Files";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FileSoundRecordingSettingForm_MouseDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FileSoundRecordingSettingForm_Closing);
            this.Load += new System.EventHandler(this.MessageBoxForm_Load);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trbFileStartPosition)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVolume)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers

		private void MessageBoxForm_Load(object sender, System.EventArgs e)
		{
		}

		private void groupBox1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}
		#endregion Event Handlers


		private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}

		public void UpdateTimeScalerDrawing()
		{
		}

		private void DrawTimeScaler()
		{


		}
		#region Implementation

		private void groupBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void groupBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void groupBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void PopulateSoundFileListView()
		{

		}

		private void btnAddFileFromeStore_Click(object sender, System.EventArgs e)
		{
		}

		private void btnAddFile_Click(object sender, System.EventArgs e)
		{
		}

		private void btnDeleteFile_Click(object sender, System.EventArgs e)
		{
		}

		private void btnDeleteAllFiles_Click(object sender, System.EventArgs e)
		{
		}

		private void btnAddLoopKey_Click(object sender, System.EventArgs e)
		{

		}
		private void btnAddOnce_Click(object sender, System.EventArgs e)
		{

		}

		private void btnAddStopKey_Click(object sender, System.EventArgs e)
		{

		}

		private void AddKey(bool isStopKey, bool isLooping)
		{
		}


		private void btnDeleteKey_Click(object sender, System.EventArgs e)
		{

		}

		private void FileSoundRecordingSettingForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void btnTestPlay_Click(object sender, System.EventArgs e)
		{



		}

		private void OnTemperaryMusicEnding(object sender, EventArgs e)
		{


		}

		private void txtFileStartPosition_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		}

        private void HandleKeyInputForSingledotDigitTextBox(TextBox txtBox, KeyPressEventArgs e, int integerPlaces, int decimalPlaces)
        {
        }

        private void trbFileStartPosition_Scroll(object sender, System.EventArgs e)
		{



		}
        private void trackBarVolume_Scroll(object sender, EventArgs e)
        {
            


        }

        #endregion Implementation
        private void TxtStartPosGot_Focus(object sender, System.EventArgs e)
		{
		}

		private void TxtStartPosLost_Focus(object sender, System.EventArgs e)
		{
		}

        private void FileSoundRecordingSettingForm_MouseDown(object sender, MouseEventArgs e)
        {
        }
    }

}
