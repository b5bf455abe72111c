/*
 * A WinForms panel that shows the three lights and the global ambient color of a graphic window as
 * colored label swatches and writes edits back to that window. The constructor hooks the window's
 * light-applied callback, so each time the window applies lights the swatches and the headlight
 * checkbox are re-read from it. Clicking a swatch opens a color dialog, and dragging one swatch
 * onto another copies its color. Both routes end in ApplySetting, which pushes all ten swatch
 * colors into lights 0 to 2 and the global ambient color. The buttons reset, black out, save or
 * restore the window's lights, then refresh the swatches and redraw the views.
 */
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Panel for editing the environment lighting of a graphic window.
	/// </summary>
	public class EnvironmentLightingSettingControl : System.Windows.Forms.UserControl
	{

		/// <summary>
		/// Invoked at the end of every headlight change, including the forced call made when scene
		/// settings are loaded; a null field means no listener.
		/// </summary>
		public delegate void OnHeadLightStatusChanged();
		public OnHeadLightStatusChanged onHeadLightStatusChanged;

		private BaseGraphicWindow graphicWindow;
		private SelectColorForm selectColorForm;
		private bool changed;

		/// <summary>
		/// Snapshot fields refilled by SetControlValuesBySceneLightSettings each time the window
		/// applies its lights.
		/// </summary>
		private ArrayList lights;
		
		private Color globalAmbientColorSave;
		private bool headLightOn;

		private Button btnReset;
		private Label label3;
		private Label lblFirstLightColor;
		private Label lblGlobalAmbientColor;
		private Label lblSecondLightColor;
		private Label lblSecondLightColorAmbient;
		private Label lblFirstLightColorAmbient;
		private Label lblSecondLightColorSpecular;
		private Label lblFirstLightColorSpecular;
		private Label label4;
		private Label label8;
		private Label label10;
		private CheckBox cbxHeadLight;
		private Label lblFirstLight;
		private Label lblSecondLight;
		private Label lblThirdLightColorSpecular;
		private Label lblThirdLightColorAmbient;
		private Label lblThirdLightColor;
		private Label lblThirdLight;
		private Button btnResetDirection;
		private Button btnResetColor;
		private Button btnBlackOut;
		private Panel groupBox1;
		private CheckBox checkBox3;
		private CheckBox checkBox2;
		private CheckBox checkBox1;
		private Button btnRestore;
		private Button btnSave;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		public EnvironmentLightingSettingControl( BaseGraphicWindow graphicWindow )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.graphicWindow = graphicWindow;

            // Plain assignment rather than +=, so this control replaces any handler already stored
            // in the window's onLightApplied.
            this.graphicWindow.onLightApplied = new AbstractGraphicWindow.OnLightApplied(SetControlValuesBySceneLightSettings);
		}

        public ArrayList RetrievButtons()
        {       
           // Builds a new list on every call, in a fixed order, and includes btnReset even though
           // its layout hides it.
           return new ArrayList{     btnBlackOut, 
		                            btnResetColor, 
		                            btnResetDirection, 
		                            btnSave, 
		                            btnRestore,
		                            btnReset};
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
            this.btnReset = new System.Windows.Forms.Button();
            this.lblFirstLightColor = new System.Windows.Forms.Label();
            this.lblFirstLight = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblGlobalAmbientColor = new System.Windows.Forms.Label();
            this.lblSecondLight = new System.Windows.Forms.Label();
            this.btnBlackOut = new System.Windows.Forms.Button();
            this.btnResetColor = new System.Windows.Forms.Button();
            this.btnResetDirection = new System.Windows.Forms.Button();
            this.lblThirdLight = new System.Windows.Forms.Label();
            this.lblThirdLightColorSpecular = new System.Windows.Forms.Label();
            this.lblThirdLightColorAmbient = new System.Windows.Forms.Label();
            this.lblThirdLightColor = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblSecondLightColorSpecular = new System.Windows.Forms.Label();
            this.lblFirstLightColorSpecular = new System.Windows.Forms.Label();
            this.lblSecondLightColorAmbient = new System.Windows.Forms.Label();
            this.lblFirstLightColorAmbient = new System.Windows.Forms.Label();
            this.lblSecondLightColor = new System.Windows.Forms.Label();
            this.cbxHeadLight = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.Panel();
            this.btnRestore = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(184, 166);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(96, 23);
            this.btnReset.TabIndex = 0;
            this.btnReset.Text = "Reset All";
            this.btnReset.Visible = false;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // lblFirstLightColor
            // 
            this.lblFirstLightColor.AllowDrop = true;
            this.lblFirstLightColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFirstLightColor.Location = new System.Drawing.Point(72, 60);
            this.lblFirstLightColor.Name = "lblFirstLightColor";
            this.lblFirstLightColor.Size = new System.Drawing.Size(24, 18);
            this.lblFirstLightColor.TabIndex = 1;
            this.lblFirstLightColor.Click += new System.EventHandler(this.lblColor_Click);
            this.lblFirstLightColor.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
            this.lblFirstLightColor.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
            this.lblFirstLightColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
            // 
            // lblFirstLight
            // 
            this.lblFirstLight.Location = new System.Drawing.Point(23, 60);
            this.lblFirstLight.Name = "lblFirstLight";
            this.lblFirstLight.Size = new System.Drawing.Size(43, 13);
            this.lblFirstLight.TabIndex = 2;
            this.lblFirstLight.Text = "Light 1";
            this.lblFirstLight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 134);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 18);
            this.label3.TabIndex = 4;
            this.label3.Text = "Global ambient color";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblGlobalAmbientColor
            // 
            this.lblGlobalAmbientColor.AllowDrop = true;
            this.lblGlobalAmbientColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGlobalAmbientColor.Location = new System.Drawing.Point(140, 134);
            this.lblGlobalAmbientColor.Name = "lblGlobalAmbientColor";
            this.lblGlobalAmbientColor.Size = new System.Drawing.Size(24, 18);
            this.lblGlobalAmbientColor.TabIndex = 3;
            this.lblGlobalAmbientColor.Click += new System.EventHandler(this.lblColor_Click);
            this.lblGlobalAmbientColor.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
            this.lblGlobalAmbientColor.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
            this.lblGlobalAmbientColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
            // 
            // lblSecondLight
            // 
            this.lblSecondLight.Location = new System.Drawing.Point(23, 82);
            this.lblSecondLight.Name = "lblSecondLight";
            this.lblSecondLight.Size = new System.Drawing.Size(43, 13);
            this.lblSecondLight.TabIndex = 6;
            this.lblSecondLight.Text = "Light 2";
            this.lblSecondLight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnBlackOut
            // 
            this.btnBlackOut.Location = new System.Drawing.Point(14, 171);
            this.btnBlackOut.Name = "btnBlackOut";
            this.btnBlackOut.Size = new System.Drawing.Size(120, 23);
            this.btnBlackOut.TabIndex = 25;
            this.btnBlackOut.Text = "Black Out All Lights";
            this.btnBlackOut.Click += new System.EventHandler(this.btnBlackOut_Click);
            // 
            // btnResetColor
            // 
            this.btnResetColor.Location = new System.Drawing.Point(14, 195);
            this.btnResetColor.Name = "btnResetColor";
            this.btnResetColor.Size = new System.Drawing.Size(120, 23);
            this.btnResetColor.TabIndex = 24;
            this.btnResetColor.Text = "Reset Colors";
            this.btnResetColor.Click += new System.EventHandler(this.btnResetColor_Click);
            // 
            // btnResetDirection
            // 
            this.btnResetDirection.Location = new System.Drawing.Point(14, 219);
            this.btnResetDirection.Name = "btnResetDirection";
            this.btnResetDirection.Size = new System.Drawing.Size(120, 23);
            this.btnResetDirection.TabIndex = 23;
            this.btnResetDirection.Text = "Reset Directions";
            this.btnResetDirection.Click += new System.EventHandler(this.btnResetDirection_Click);
            // 
            // lblThirdLight
            // 
            this.lblThirdLight.Location = new System.Drawing.Point(23, 104);
            this.lblThirdLight.Name = "lblThirdLight";
            this.lblThirdLight.Size = new System.Drawing.Size(43, 13);
            this.lblThirdLight.TabIndex = 22;
            this.lblThirdLight.Text = "Light 3";
            this.lblThirdLight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblThirdLightColorSpecular
            // 
            this.lblThirdLightColorSpecular.AllowDrop = true;
            this.lblThirdLightColorSpecular.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblThirdLightColorSpecular.Location = new System.Drawing.Point(172, 104);
            this.lblThirdLightColorSpecular.Name = "lblThirdLightColorSpecular";
            this.lblThirdLightColorSpecular.Size = new System.Drawing.Size(24, 18);
            this.lblThirdLightColorSpecular.TabIndex = 21;
            this.lblThirdLightColorSpecular.Click += new System.EventHandler(this.lblColor_Click);
            this.lblThirdLightColorSpecular.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
            this.lblThirdLightColorSpecular.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
            this.lblThirdLightColorSpecular.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
            // 
            // lblThirdLightColorAmbient
            // 
            this.lblThirdLightColorAmbient.AllowDrop = true;
            this.lblThirdLightColorAmbient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblThirdLightColorAmbient.Location = new System.Drawing.Point(122, 104);
            this.lblThirdLightColorAmbient.Name = "lblThirdLightColorAmbient";
            this.lblThirdLightColorAmbient.Size = new System.Drawing.Size(24, 18);
            this.lblThirdLightColorAmbient.TabIndex = 20;
            this.lblThirdLightColorAmbient.Click += new System.EventHandler(this.lblColor_Click);
            this.lblThirdLightColorAmbient.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
            this.lblThirdLightColorAmbient.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
            this.lblThirdLightColorAmbient.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
            // 
            // lblThirdLightColor
            // 
            this.lblThirdLightColor.AllowDrop = true;
            this.lblThirdLightColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblThirdLightColor.Location = new System.Drawing.Point(72, 104);
            this.lblThirdLightColor.Name = "lblThirdLightColor";
            this.lblThirdLightColor.Size = new System.Drawing.Size(24, 18);
            this.lblThirdLightColor.TabIndex = 19;
            this.lblThirdLightColor.Click += new System.EventHandler(this.lblColor_Click);
            this.lblThirdLightColor.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
            this.lblThirdLightColor.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
            this.lblThirdLightColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(162, 38);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 12);
            this.label10.TabIndex = 16;
            this.label10.Text = "Specular";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(113, 38);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(46, 12);
            this.label8.TabIndex = 15;
            this.label8.Text = "Ambient";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(63, 38);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 12);
            this.label4.TabIndex = 14;
            this.label4.Text = "Diffuse";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSecondLightColorSpecular
            // 
            this.lblSecondLightColorSpecular.AllowDrop = true;
            this.lblSecondLightColorSpecular.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSecondLightColorSpecular.Location = new System.Drawing.Point(172, 82);
            this.lblSecondLightColorSpecular.Name = "lblSecondLightColorSpecular";
            this.lblSecondLightColorSpecular.Size = new System.Drawing.Size(24, 18);
            this.lblSecondLightColorSpecular.TabIndex = 13;
            this.lblSecondLightColorSpecular.Click += new System.EventHandler(this.lblColor_Click);
            this.lblSecondLightColorSpecular.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
            this.lblSecondLightColorSpecular.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
            this.lblSecondLightColorSpecular.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
            // 
            // lblFirstLightColorSpecular
            // 
            this.lblFirstLightColorSpecular.AllowDrop = true;
            this.lblFirstLightColorSpecular.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFirstLightColorSpecular.Location = new System.Drawing.Point(172, 60);
            this.lblFirstLightColorSpecular.Name = "lblFirstLightColorSpecular";
            this.lblFirstLightColorSpecular.Size = new System.Drawing.Size(24, 18);
            this.lblFirstLightColorSpecular.TabIndex = 11;
            this.lblFirstLightColorSpecular.Click += new System.EventHandler(this.lblColor_Click);
            this.lblFirstLightColorSpecular.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
            this.lblFirstLightColorSpecular.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
            this.lblFirstLightColorSpecular.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
            // 
            // lblSecondLightColorAmbient
            // 
            this.lblSecondLightColorAmbient.AllowDrop = true;
            this.lblSecondLightColorAmbient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSecondLightColorAmbient.Location = new System.Drawing.Point(122, 82);
            this.lblSecondLightColorAmbient.Name = "lblSecondLightColorAmbient";
            this.lblSecondLightColorAmbient.Size = new System.Drawing.Size(24, 18);
            this.lblSecondLightColorAmbient.TabIndex = 10;
            this.lblSecondLightColorAmbient.Click += new System.EventHandler(this.lblColor_Click);
            this.lblSecondLightColorAmbient.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
            this.lblSecondLightColorAmbient.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
            this.lblSecondLightColorAmbient.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
            // 
            // lblFirstLightColorAmbient
            // 
            this.lblFirstLightColorAmbient.AllowDrop = true;
            this.lblFirstLightColorAmbient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFirstLightColorAmbient.Location = new System.Drawing.Point(122, 60);
            this.lblFirstLightColorAmbient.Name = "lblFirstLightColorAmbient";
            this.lblFirstLightColorAmbient.Size = new System.Drawing.Size(24, 18);
            this.lblFirstLightColorAmbient.TabIndex = 8;
            this.lblFirstLightColorAmbient.Click += new System.EventHandler(this.lblColor_Click);
            this.lblFirstLightColorAmbient.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
            this.lblFirstLightColorAmbient.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
            this.lblFirstLightColorAmbient.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
            // 
            // lblSecondLightColor
            // 
            this.lblSecondLightColor.AllowDrop = true;
            this.lblSecondLightColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSecondLightColor.Location = new System.Drawing.Point(72, 82);
            this.lblSecondLightColor.Name = "lblSecondLightColor";
            this.lblSecondLightColor.Size = new System.Drawing.Size(24, 18);
            this.lblSecondLightColor.TabIndex = 7;
            this.lblSecondLightColor.Click += new System.EventHandler(this.lblColor_Click);
            this.lblSecondLightColor.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
            this.lblSecondLightColor.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
            this.lblSecondLightColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
            // 
            // cbxHeadLight
            // 
            this.cbxHeadLight.Location = new System.Drawing.Point(61, 8);
            this.cbxHeadLight.Name = "cbxHeadLight";
            this.cbxHeadLight.Size = new System.Drawing.Size(98, 24);
            this.cbxHeadLight.TabIndex = 17;
            this.cbxHeadLight.Text = "Head Light";
            this.cbxHeadLight.CheckedChanged += new System.EventHandler(this.cbxHeadLight_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnRestore);
            this.groupBox1.Controls.Add(this.btnSave);
            this.groupBox1.Controls.Add(this.checkBox3);
            this.groupBox1.Controls.Add(this.checkBox2);
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Controls.Add(this.btnBlackOut);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.btnResetColor);
            this.groupBox1.Controls.Add(this.btnReset);
            this.groupBox1.Controls.Add(this.btnResetDirection);
            this.groupBox1.Controls.Add(this.cbxHeadLight);
            this.groupBox1.Controls.Add(this.lblThirdLight);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lblThirdLightColorSpecular);
            this.groupBox1.Controls.Add(this.lblFirstLight);
            this.groupBox1.Controls.Add(this.lblThirdLightColorAmbient);
            this.groupBox1.Controls.Add(this.lblFirstLightColor);
            this.groupBox1.Controls.Add(this.lblThirdLightColor);
            this.groupBox1.Controls.Add(this.lblSecondLight);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.lblGlobalAmbientColor);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.lblSecondLightColor);
            this.groupBox1.Controls.Add(this.lblFirstLightColorAmbient);
            this.groupBox1.Controls.Add(this.lblSecondLightColorSpecular);
            this.groupBox1.Controls.Add(this.lblSecondLightColorAmbient);
            this.groupBox1.Controls.Add(this.lblFirstLightColorSpecular);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(220, 255);
            this.groupBox1.TabIndex = 8;
            // 
            // btnRestore
            // 
            this.btnRestore.Location = new System.Drawing.Point(145, 219);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(60, 23);
            this.btnRestore.TabIndex = 30;
            this.btnRestore.Text = "Restore";
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(145, 195);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(60, 23);
            this.btnSave.TabIndex = 29;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // checkBox3
            // 
            this.checkBox3.AutoCheck = false;
            this.checkBox3.Location = new System.Drawing.Point(2, 105);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(15, 14);
            this.checkBox3.TabIndex = 28;
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.Visible = false;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoCheck = false;
            this.checkBox2.Location = new System.Drawing.Point(2, 83);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(15, 14);
            this.checkBox2.TabIndex = 27;
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.Visible = false;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoCheck = false;
            this.checkBox1.Location = new System.Drawing.Point(2, 61);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(15, 14);
            this.checkBox1.TabIndex = 26;
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.Visible = false;
            // 
            // EnvironmentLightingSettingControl
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "EnvironmentLightingSettingControl";
            this.Size = new System.Drawing.Size(220, 255);
            this.Load += new System.EventHandler(this.EnvironmentLightingSettingForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Hides every child of the panel, then shows again only light 1's label, its diffuse and
		/// specular swatches, the three column headers and the Reset Colors button.
		/// </summary>
		public void SetAsNormalViewerStyle()
		{
			foreach( Control c in this.groupBox1.Controls )
			{
				c.Visible = false;
			}

			lblFirstLight.Visible = true;
			lblFirstLightColor.Visible = true;
			lblFirstLightColorSpecular.Visible = true;

			label4.Visible = true;
			label8.Visible = true;
			label10.Visible = true;
			
			btnResetColor.Visible = true;
		}
        

		public void SetControlValuesBySceneLightSettings()
		{
			// With no lights array on the window, nothing is refreshed and the swatches keep their
			// previous colors.
			if( graphicWindow.lights != null )
			{				
				//Save the old settings - plan to use this so that a 
				//user can choose to cancel this dialog and restore to old settings
				lights = graphicWindow.RetrieveLights();
				globalAmbientColorSave = graphicWindow.GlobalAmbientColor;
				headLightOn = graphicWindow.HeadLightOn;

				
				cbxHeadLight.Checked = graphicWindow.HeadLightOn;				
				SetColorLabelBackColor();

				// Setting Checked raises CheckedChanged only when the value actually changes, so
				// this explicit call makes the window, the label states and the listener update
				// even when the value stays the same.
				cbxHeadLight_CheckedChanged( null, null );
			}
		}

		

		public void ToggleHeadLight()
		{
			// The flip raises CheckedChanged, and that handler does the real work.
			cbxHeadLight.Checked = !cbxHeadLight.Checked;
		}
		
		
		/// <summary>
		/// Shows only the marker checkbox beside the light at lightIndex; any value other than 0, 1
		/// or 2 hides all three markers.
		/// </summary>
		public void ShowCapturedLight( int lightIndex )
		{
			checkBox1.Visible = lightIndex == 0;
			checkBox2.Visible = lightIndex == 1;
			checkBox3.Visible = lightIndex == 2;

			btnRestore.Enabled = graphicWindow.lightSettingsSaved != null;
		}		

		private void EnvironmentLightingSettingForm_Load(object sender, System.EventArgs e)
		{
			
		}
		
		/// <summary>
		/// Reads lights[0] to lights[2] directly, so the window must hold at least three lights.
		/// </summary>
		private void SetColorLabelBackColor()
		{
			lblFirstLightColor.BackColor = graphicWindow.lights[0].Diffuse;
			lblFirstLightColorAmbient.BackColor = graphicWindow.lights[0].Ambient;
			lblFirstLightColorSpecular.BackColor = graphicWindow.lights[0].Specular;
			
			lblSecondLightColor.BackColor = graphicWindow.lights[1].Diffuse;
			lblSecondLightColorAmbient.BackColor = graphicWindow.lights[1].Ambient;
			lblSecondLightColorSpecular.BackColor = graphicWindow.lights[1].Specular;

			lblThirdLightColor.BackColor = graphicWindow.lights[2].Diffuse;
			lblThirdLightColorAmbient.BackColor = graphicWindow.lights[2].Ambient;
			lblThirdLightColorSpecular.BackColor = graphicWindow.lights[2].Specular;

			lblGlobalAmbientColor.BackColor = graphicWindow.GlobalAmbientColor;
		}

		/// <summary>
		/// A non-null selectColorForm means a dialog is already open, and the call then returns
		/// false without doing anything. On OK the result is true even if the color did not change,
		/// and ApplySetting runs either way. The form is disposed and cleared after both OK and
		/// cancel, so the next click builds a new one.
		/// </summary>
		private bool SelectColor(Label lbl)
		{
			bool selected = false;
			if( selectColorForm == null )
			{
				selectColorForm = new SelectColorForm( lbl.BackColor, new int[]{6908265, 8421504, 11119017, 12632256, 13882323}, graphicWindow, null );
			
				if (DialogResult.OK ==	selectColorForm.ShowDialog())
				{	
					if( selectColorForm.color != Color.Empty && selectColorForm.color != lbl.BackColor )
					{  
						//Only change if the color differs from current.
						lbl.BackColor = selectColorForm.color ;
					}

					selected = true;
					changed = true;
		
					
					//Save the light settings now that it's changed
					ApplySetting();
				}	

				selectColorForm.Dispose();
				selectColorForm = null;
			}			
			return selected;
		}
			
		
		private void lblColor_Click(object sender, System.EventArgs e)
		{
			// The return value is ignored, and the views are redrawn even when the dialog was
			// cancelled.
			SelectColor((Label)sender);
			graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Writes back every swatch, not only the edited one, and applies each light with
		/// Apply(false) before setting the global ambient color.
		/// </summary>
		private void ApplySetting()
		{
			graphicWindow.lights[0].Diffuse = lblFirstLightColor.BackColor;
			graphicWindow.lights[0].Ambient = lblFirstLightColorAmbient.BackColor;
			graphicWindow.lights[0].Specular = lblFirstLightColorSpecular.BackColor;
			graphicWindow.lights[0].Apply(false);
			
			graphicWindow.lights[1].Diffuse = lblSecondLightColor.BackColor;
			graphicWindow.lights[1].Ambient = lblSecondLightColorAmbient.BackColor;
			graphicWindow.lights[1].Specular = lblSecondLightColorSpecular.BackColor;
			graphicWindow.lights[1].Apply(false);

			graphicWindow.lights[2].Diffuse = lblThirdLightColor.BackColor;
			graphicWindow.lights[2].Ambient = lblThirdLightColorAmbient.BackColor;
			graphicWindow.lights[2].Specular = lblThirdLightColorSpecular.BackColor;
			graphicWindow.lights[2].Apply(false);

			graphicWindow.GlobalAmbientColor = lblGlobalAmbientColor.BackColor;

		}

		/// <summary>
		/// Shared by all ten swatches whatever its name says. The dragged label travels as the drag
		/// data, and a drop onto itself is ignored. Only R, G and B are compared, so a source that
		/// differs only in alpha is not copied; when a copy does happen the whole color is taken,
		/// alpha included.
		/// </summary>
		private void lblSecondLightColor_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Label srcLbl = (Label)e.Data.GetData(typeof(Label));
			Label targetLbl = (Label)sender;

			//Check validity
			if( targetLbl == srcLbl ) return;
		
			Color srcColor = srcLbl.BackColor;
			
			if( targetLbl.BackColor.R != srcColor.R || 
				targetLbl.BackColor.G != srcColor.G ||
				targetLbl.BackColor.B != srcColor.B )
			{
				//Copy color over
				targetLbl.BackColor = srcColor;
				changed = true;

				ApplySetting();
                
                graphicWindow.UpdateAllViews();		
			}
		}

		
		

		/// <summary>
		/// Accepts only drags that carry a Label; the effect shown is Move, although a drop only
		/// copies the color.
		/// </summary>
		private void lblSecondLightColor_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(Label))) 
			{
				e.Effect = DragDropEffects.Move;
			} 
			else 
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void lblSecondLightColor_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left) 
			{
				// A drag starts only while the left button is held and the pointer has left the
				// label's own client rectangle. For a 24x18 swatch, the rectangle covers x from 0
				// to 23, so moving to x = 24 starts the drag.
				if (new Rectangle(new Point(0, 0), ((Control)sender).Size).Contains(e.X, e.Y) == false) 
				{
					((Control)sender).DoDragDrop((Control)sender, DragDropEffects.Move);
				}
			}
		}


		private void cbxHeadLight_CheckedChanged(object sender, System.EventArgs e)
		{						
			// The window is updated and redrawn before the label states change. While the
			// headlight is on, the Light 2 and Light 3 captions are disabled but their swatches
			// stay active.
			graphicWindow.HeadLightOn = cbxHeadLight.Checked;
			graphicWindow.UpdateAllViews();
	
			//Enable/disable relevant controls based on headlight is on
			lblSecondLight.Enabled = !cbxHeadLight.Checked;
			lblThirdLight.Enabled = !cbxHeadLight.Checked;		

			if( this.onHeadLightStatusChanged != null )
				onHeadLightStatusChanged();
		}

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			// Unchecking first runs the headlight handler; the swatches are then re-read after
			// SetEnvironmentLighting has changed the lights.
			cbxHeadLight.Checked = false;
			graphicWindow.SetEnvironmentLighting( true );
			SetColorLabelBackColor();
			graphicWindow.UpdateAllViews();
		}

		private void btnResetDirection_Click(object sender, System.EventArgs e)
		{
			// When the headlight is on, this does nothing.
			if( !graphicWindow.HeadLightOn )
			{
				graphicWindow.ResetLightDirections();
				SetColorLabelBackColor();
				graphicWindow.UpdateAllViews();
			}
		}

		private void btnResetColor_Click(object sender, System.EventArgs e)
		{
			// Each light's Enabledk flag is recorded before the colors are reset. Afterwards only
			// the lights whose flag changed are restored and re-applied, so a color reset keeps
			// their on and off states.
			bool[] onStates = new bool[graphicWindow.lights.Length];
			for( int i = 0; i < graphicWindow.lights.Length; i ++ )
			{
				onStates[i] = graphicWindow.lights[i].Enabledk;
			}

			graphicWindow.ResetLightColors();
			SetColorLabelBackColor();

			for( int i = 0; i < graphicWindow.lights.Length; i ++ )
			{
				if( graphicWindow.lights[i].Enabledk != onStates[i] )
				{
					graphicWindow.lights[i].Enabledk = onStates[i];
					graphicWindow.lights[i].Apply( false );
				}
			}
			
			graphicWindow.UpdateAllViews();
		}

		private void btnBlackOut_Click(object sender, System.EventArgs e)
		{
			// Same save-and-restore of Enabledk flags as in Reset Colors, wrapped around the
			// black-out.
			bool[] onStates = new bool[graphicWindow.lights.Length];
			for( int i = 0; i < graphicWindow.lights.Length; i ++ )
			{
				onStates[i] = graphicWindow.lights[i].Enabledk;
			}
			
			graphicWindow.BlackOutLightColors();
			SetColorLabelBackColor();

			//Changed after the color may have affected enabled status, so restore now
			for( int i = 0; i < graphicWindow.lights.Length; i ++ )
			{
				if( graphicWindow.lights[i].Enabledk != onStates[i] )
				{
					graphicWindow.lights[i].Enabledk = onStates[i];
					graphicWindow.lights[i].Apply( false );
				}
			}

			graphicWindow.UpdateAllViews();
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if( System.Windows.Forms.DialogResult.Yes == 
				MessageBox.Show( "Are you sure you want to save the current light settings?", 
				                 "", System.Windows.Forms.MessageBoxButtons.YesNo, 
				                 System.Windows.Forms.MessageBoxIcon.Question ) )
			{
				// Saving changes no colors, so the swatches are not refreshed here.
				graphicWindow.SaveLightSettings();
			}



		}

		private void btnRestore_Click(object sender, System.EventArgs e)
		{
			// The short-circuit skips the prompt entirely when nothing has been saved.
			if( graphicWindow.lightSettingsSaved != null &&
				System.Windows.Forms.DialogResult.Yes == 
				MessageBox.Show( "Are you sure you want to restore the saved light settings?", 
				                 "", System.Windows.Forms.MessageBoxButtons.YesNo, 
				                 System.Windows.Forms.MessageBoxIcon.Question ) )
			{				
				graphicWindow.RestoreLightSettings();
				SetColorLabelBackColor();
				graphicWindow.UpdateAllViews();
			}
		}
	}
}
