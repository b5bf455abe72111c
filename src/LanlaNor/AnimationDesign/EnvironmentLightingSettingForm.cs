/*
 * A dialog for editing the diffuse, ambient and specular colors of the graphic window's first
 * three lights, the global ambient color and the head light switch. Each color sits in a swatch
 * label's BackColor; clicking a swatch opens SelectColorForm, and dragging one swatch onto another
 * copies its color. Every accepted edit is written straight into graphicWindow through
 * ApplySetting and the scene is redrawn, so changes show live. Load captures the current lights,
 * global ambient color and head light state; Cancel puts these back, while OK just closes. The
 * code indexes lights 0 to 2 directly, so graphicWindow.lights must hold at least three entries.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
  public class EnvironmentLightingSettingForm : FrontOperationForm
  {
    private Button btnReset;
    private Label label3;
    private GroupBox groupBox1;
    private Label lblFirstLightColor;
    private Label lblGlobalAmbientColor;
    private Label lblSecondLightColor;
    private Button btnOK;
    private Button btnCancel;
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
    private SelectColorForm selectColorForm;
    private Label lblThirdLightColorSpecular;
    private Label lblThirdLightColorAmbient;
    private Label lblThirdLightColor;
    private Label lblThirdLight;
    private Button btnResetDirection;
    private Button btnResetColor;
    private Button btnBlackOut;
    /// <summary>
    /// Set to true whenever a swatch edit is applied to the lights.
    /// </summary>
    private bool changed = false;

    /// <summary>
    /// Result of RetrieveLights taken in Load; Cancel hands it back to ApplyLights.
    /// </summary>
    private ArrayList lights = null;
    /// <summary>
    /// Global ambient color captured in Load and restored by Cancel.
    /// </summary>
    private Color globalAmbientColorSave;
    /// <summary>
    /// Head light state captured in Load and restored by Cancel.
    /// </summary>
    private bool headLightOn;
    private System.ComponentModel.Container components = null;


    public EnvironmentLightingSettingForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) 
      : base(graphicWindow, parentForm)
    {
      //
      // Required for Windows Form Designer support
      //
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
    private void InitializeComponent()
    {
      this.btnReset = new System.Windows.Forms.Button();
      this.lblFirstLightColor = new System.Windows.Forms.Label();
      this.lblFirstLight = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.lblGlobalAmbientColor = new System.Windows.Forms.Label();
      this.lblSecondLight = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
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
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnReset
      // 
      this.btnReset.Location = new System.Drawing.Point(184, 144);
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
      this.lblFirstLightColor.Location = new System.Drawing.Point(95, 38);
      this.lblFirstLightColor.Name = "lblFirstLightColor";
      this.lblFirstLightColor.Size = new System.Drawing.Size(24, 24);
      this.lblFirstLightColor.TabIndex = 1;
      this.lblFirstLightColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
      this.lblFirstLightColor.Click += new System.EventHandler(this.lblColor_Click);
      this.lblFirstLightColor.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
      this.lblFirstLightColor.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
      // 
      // lblFirstLight
      // 
      this.lblFirstLight.Location = new System.Drawing.Point(16, 38);
      this.lblFirstLight.Name = "lblFirstLight";
      this.lblFirstLight.Size = new System.Drawing.Size(64, 23);
      this.lblFirstLight.TabIndex = 2;
      this.lblFirstLight.Text = "First light";
      this.lblFirstLight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(27, 139);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(112, 23);
      this.label3.TabIndex = 4;
      this.label3.Text = "Global ambient color";
      this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblGlobalAmbientColor
      // 
      this.lblGlobalAmbientColor.AllowDrop = true;
      this.lblGlobalAmbientColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblGlobalAmbientColor.Location = new System.Drawing.Point(149, 139);
      this.lblGlobalAmbientColor.Name = "lblGlobalAmbientColor";
      this.lblGlobalAmbientColor.Size = new System.Drawing.Size(24, 24);
      this.lblGlobalAmbientColor.TabIndex = 3;
      this.lblGlobalAmbientColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
      this.lblGlobalAmbientColor.Click += new System.EventHandler(this.lblColor_Click);
      this.lblGlobalAmbientColor.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
      this.lblGlobalAmbientColor.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
      // 
      // lblSecondLight
      // 
      this.lblSecondLight.Location = new System.Drawing.Point(8, 68);
      this.lblSecondLight.Name = "lblSecondLight";
      this.lblSecondLight.Size = new System.Drawing.Size(72, 23);
      this.lblSecondLight.TabIndex = 6;
      this.lblSecondLight.Text = "Second light";
      this.lblSecondLight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.btnBlackOut);
      this.groupBox1.Controls.Add(this.btnResetColor);
      this.groupBox1.Controls.Add(this.btnResetDirection);
      this.groupBox1.Controls.Add(this.lblThirdLight);
      this.groupBox1.Controls.Add(this.lblThirdLightColorSpecular);
      this.groupBox1.Controls.Add(this.lblThirdLightColorAmbient);
      this.groupBox1.Controls.Add(this.lblThirdLightColor);
      this.groupBox1.Controls.Add(this.label10);
      this.groupBox1.Controls.Add(this.label8);
      this.groupBox1.Controls.Add(this.label4);
      this.groupBox1.Controls.Add(this.lblSecondLightColorSpecular);
      this.groupBox1.Controls.Add(this.lblFirstLightColorSpecular);
      this.groupBox1.Controls.Add(this.lblSecondLightColorAmbient);
      this.groupBox1.Controls.Add(this.lblFirstLightColorAmbient);
      this.groupBox1.Controls.Add(this.lblSecondLightColor);
      this.groupBox1.Controls.Add(this.lblGlobalAmbientColor);
      this.groupBox1.Controls.Add(this.lblSecondLight);
      this.groupBox1.Controls.Add(this.lblFirstLightColor);
      this.groupBox1.Controls.Add(this.lblFirstLight);
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Controls.Add(this.cbxHeadLight);
      this.groupBox1.Controls.Add(this.btnReset);
      this.groupBox1.Location = new System.Drawing.Point(8, 2);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(261, 254);
      this.groupBox1.TabIndex = 7;
      this.groupBox1.TabStop = false;
      // 
      // btnBlackOut
      // 
      this.btnBlackOut.Location = new System.Drawing.Point(8, 176);
      this.btnBlackOut.Name = "btnBlackOut";
      this.btnBlackOut.Size = new System.Drawing.Size(120, 20);
      this.btnBlackOut.TabIndex = 25;
      this.btnBlackOut.Text = "Black Out All Lights";
      this.btnBlackOut.Click += new System.EventHandler(this.btnBlackOut_Click);
      // 
      // btnResetColor
      // 
      this.btnResetColor.Location = new System.Drawing.Point(8, 200);
      this.btnResetColor.Name = "btnResetColor";
      this.btnResetColor.Size = new System.Drawing.Size(120, 20);
      this.btnResetColor.TabIndex = 24;
      this.btnResetColor.Text = "Reset Colors";
      this.btnResetColor.Click += new System.EventHandler(this.btnResetColor_Click);
      // 
      // btnResetDirection
      // 
      this.btnResetDirection.Location = new System.Drawing.Point(8, 224);
      this.btnResetDirection.Name = "btnResetDirection";
      this.btnResetDirection.Size = new System.Drawing.Size(120, 20);
      this.btnResetDirection.TabIndex = 23;
      this.btnResetDirection.Text = "Reset Directions";
      this.btnResetDirection.Click += new System.EventHandler(this.btnResetDirection_Click);
      // 
      // lblThirdLight
      // 
      this.lblThirdLight.Location = new System.Drawing.Point(23, 98);
      this.lblThirdLight.Name = "lblThirdLight";
      this.lblThirdLight.Size = new System.Drawing.Size(57, 23);
      this.lblThirdLight.TabIndex = 22;
      this.lblThirdLight.Text = "Third light";
      this.lblThirdLight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblThirdLightColorSpecular
      // 
      this.lblThirdLightColorSpecular.AllowDrop = true;
      this.lblThirdLightColorSpecular.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblThirdLightColorSpecular.Location = new System.Drawing.Point(204, 98);
      this.lblThirdLightColorSpecular.Name = "lblThirdLightColorSpecular";
      this.lblThirdLightColorSpecular.Size = new System.Drawing.Size(24, 24);
      this.lblThirdLightColorSpecular.TabIndex = 21;
      this.lblThirdLightColorSpecular.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
      this.lblThirdLightColorSpecular.Click += new System.EventHandler(this.lblColor_Click);
      this.lblThirdLightColorSpecular.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
      this.lblThirdLightColorSpecular.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
      // 
      // lblThirdLightColorAmbient
      // 
      this.lblThirdLightColorAmbient.AllowDrop = true;
      this.lblThirdLightColorAmbient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblThirdLightColorAmbient.Location = new System.Drawing.Point(149, 98);
      this.lblThirdLightColorAmbient.Name = "lblThirdLightColorAmbient";
      this.lblThirdLightColorAmbient.Size = new System.Drawing.Size(24, 24);
      this.lblThirdLightColorAmbient.TabIndex = 20;
      this.lblThirdLightColorAmbient.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
      this.lblThirdLightColorAmbient.Click += new System.EventHandler(this.lblColor_Click);
      this.lblThirdLightColorAmbient.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
      this.lblThirdLightColorAmbient.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
      // 
      // lblThirdLightColor
      // 
      this.lblThirdLightColor.AllowDrop = true;
      this.lblThirdLightColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblThirdLightColor.Location = new System.Drawing.Point(95, 98);
      this.lblThirdLightColor.Name = "lblThirdLightColor";
      this.lblThirdLightColor.Size = new System.Drawing.Size(24, 24);
      this.lblThirdLightColor.TabIndex = 19;
      this.lblThirdLightColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
      this.lblThirdLightColor.Click += new System.EventHandler(this.lblColor_Click);
      this.lblThirdLightColor.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
      this.lblThirdLightColor.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
      // 
      // label10
      // 
      this.label10.Location = new System.Drawing.Point(200, 16);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(53, 12);
      this.label10.TabIndex = 16;
      this.label10.Text = "Specular";
      this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label8
      // 
      this.label8.Location = new System.Drawing.Point(146, 16);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(46, 12);
      this.label8.TabIndex = 15;
      this.label8.Text = "Ambient";
      this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(92, 16);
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
      this.lblSecondLightColorSpecular.Location = new System.Drawing.Point(204, 68);
      this.lblSecondLightColorSpecular.Name = "lblSecondLightColorSpecular";
      this.lblSecondLightColorSpecular.Size = new System.Drawing.Size(24, 24);
      this.lblSecondLightColorSpecular.TabIndex = 13;
      this.lblSecondLightColorSpecular.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
      this.lblSecondLightColorSpecular.Click += new System.EventHandler(this.lblColor_Click);
      this.lblSecondLightColorSpecular.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
      this.lblSecondLightColorSpecular.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
      // 
      // lblFirstLightColorSpecular
      // 
      this.lblFirstLightColorSpecular.AllowDrop = true;
      this.lblFirstLightColorSpecular.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblFirstLightColorSpecular.Location = new System.Drawing.Point(204, 38);
      this.lblFirstLightColorSpecular.Name = "lblFirstLightColorSpecular";
      this.lblFirstLightColorSpecular.Size = new System.Drawing.Size(24, 24);
      this.lblFirstLightColorSpecular.TabIndex = 11;
      this.lblFirstLightColorSpecular.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
      this.lblFirstLightColorSpecular.Click += new System.EventHandler(this.lblColor_Click);
      this.lblFirstLightColorSpecular.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
      this.lblFirstLightColorSpecular.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
      // 
      // lblSecondLightColorAmbient
      // 
      this.lblSecondLightColorAmbient.AllowDrop = true;
      this.lblSecondLightColorAmbient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblSecondLightColorAmbient.Location = new System.Drawing.Point(149, 68);
      this.lblSecondLightColorAmbient.Name = "lblSecondLightColorAmbient";
      this.lblSecondLightColorAmbient.Size = new System.Drawing.Size(24, 24);
      this.lblSecondLightColorAmbient.TabIndex = 10;
      this.lblSecondLightColorAmbient.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
      this.lblSecondLightColorAmbient.Click += new System.EventHandler(this.lblColor_Click);
      this.lblSecondLightColorAmbient.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
      this.lblSecondLightColorAmbient.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
      // 
      // lblFirstLightColorAmbient
      // 
      this.lblFirstLightColorAmbient.AllowDrop = true;
      this.lblFirstLightColorAmbient.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblFirstLightColorAmbient.Location = new System.Drawing.Point(149, 38);
      this.lblFirstLightColorAmbient.Name = "lblFirstLightColorAmbient";
      this.lblFirstLightColorAmbient.Size = new System.Drawing.Size(24, 24);
      this.lblFirstLightColorAmbient.TabIndex = 8;
      this.lblFirstLightColorAmbient.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
      this.lblFirstLightColorAmbient.Click += new System.EventHandler(this.lblColor_Click);
      this.lblFirstLightColorAmbient.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
      this.lblFirstLightColorAmbient.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
      // 
      // lblSecondLightColor
      // 
      this.lblSecondLightColor.AllowDrop = true;
      this.lblSecondLightColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblSecondLightColor.Location = new System.Drawing.Point(95, 68);
      this.lblSecondLightColor.Name = "lblSecondLightColor";
      this.lblSecondLightColor.Size = new System.Drawing.Size(24, 24);
      this.lblSecondLightColor.TabIndex = 7;
      this.lblSecondLightColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSecondLightColor_MouseMove);
      this.lblSecondLightColor.Click += new System.EventHandler(this.lblColor_Click);
      this.lblSecondLightColor.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragDrop);
      this.lblSecondLightColor.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblSecondLightColor_DragEnter);
      // 
      // cbxHeadLight
      // 
      this.cbxHeadLight.Location = new System.Drawing.Point(144, 200);
      this.cbxHeadLight.Name = "cbxHeadLight";
      this.cbxHeadLight.Size = new System.Drawing.Size(85, 24);
      this.cbxHeadLight.TabIndex = 17;
      this.cbxHeadLight.Text = "Head Light";
      this.cbxHeadLight.CheckedChanged += new System.EventHandler(this.cbxHeadLight_CheckedChanged);
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(144, 264);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(64, 23);
      this.btnOK.TabIndex = 8;
      this.btnOK.Text = "OK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(64, 264);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(64, 23);
      this.btnCancel.TabIndex = 9;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // EnvironmentLightingSettingForm
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(278, 296);
      this.ControlBox = false;
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.groupBox1);
      this.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(27)), ((System.Byte)(27)), ((System.Byte)(27)));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "EnvironmentLightingSettingForm";
      this.Text = "Environment Lighting";
      this.Load += new System.EventHandler(this.EnvironmentLightingSettingForm_Load);
      this.groupBox1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Hides every control in the group box, then shows only the first light's diffuse and specular
    /// swatches, the three column headers and the Reset Colors button. OK and Cancel stay visible
    /// because they sit outside the group box.
    /// </summary>
    public void SetAsNormalViewerStyle()
    {
      foreach(Control control in groupBox1.Controls)
      {
        control.Visible = false;
      }

      lblFirstLight.Visible = true;
      lblFirstLightColor.Visible = true;
      lblFirstLightColorSpecular.Visible = true;
      label4.Visible = true;
      label8.Visible = true;
      label10.Visible = true;
      btnResetColor.Visible = true;
    }

    /// <summary>
    /// State is captured before anything here changes it. The checkbox starts unchecked, so
    /// assigning false raises no CheckedChanged event. The explicit call at the end therefore makes
    /// sure the caption enabling and the redraw always happen.
    /// </summary>
    private void EnvironmentLightingSettingForm_Load(object sender, EventArgs e)
    {
      lights = graphicWindow.RetrieveLights();
      globalAmbientColorSave = graphicWindow.GlobalAmbientColor;
      headLightOn = graphicWindow.HeadLightOn;
      cbxHeadLight.Checked = graphicWindow.HeadLightOn;

      SetColorLbelBackColor();

      cbxHeadLight_CheckedChanged(null, null);
    }

    /// <summary>
    /// Copies colors from graphicWindow into the swatches. This is the reverse of ApplySetting and
    /// is used to refresh the swatches after any reset.
    /// </summary>
    private void SetColorLbelBackColor()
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
    /// The null check stops a second dialog from opening while one is already showing. It returns
    /// true whenever the dialog ends with OK, even if the color is unchanged. An empty color leaves
    /// the swatch as it was. The form is disposed and cleared so the next call builds a new one.
    /// </summary>
    private bool SelectColor(Label lbl)
    {
      bool retVal = false;
      if(selectColorForm == null)
      {
        selectColorForm = new SelectColorForm(lbl.BackColor, 
                          new int[5] { 6908265, 8421504,11119017,12632256,13882323 },
                          graphicWindow, null);
        if(DialogResult.OK == selectColorForm.ShowDialog())
        {
          if(selectColorForm.color != Color.Empty && selectColorForm.color != lbl.BackColor)
          {
            lbl.BackColor = selectColorForm.color;
          }
          retVal = true;
          changed = true;

          ApplySetting();
        }
        selectColorForm.Dispose();
        selectColorForm = null;
      }

      return retVal;
    }

    /// <summary>
    /// The scene is redrawn even when the dialog was cancelled.
    /// </summary>
    private void lblColor_Click(object sender, System.EventArgs e)
    {
      Label lbl = (Label)sender;
      SelectColor(lbl);
      UpdateScene(true);
    }


    /// <summary>
    /// Nothing needs saving here, since every edit has already been applied.
    /// </summary>
    private void btnOK_Click(object sender, System.EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Pushes all nine swatch colors into lights 0 to 2, calling Apply(false) on each light, then
    /// sets the global ambient color.
    /// </summary>
    private void ApplySetting()
    {
      graphicWindow.lights[0].Diffuse = this.lblFirstLightColor.BackColor;
      graphicWindow.lights[0].Ambient = this.lblFirstLightColorAmbient.BackColor;
      graphicWindow.lights[0].Specular = this.lblFirstLightColorSpecular.BackColor; 
      graphicWindow.lights[0].Apply(false);

      graphicWindow.lights[1].Diffuse = this.lblSecondLightColor.BackColor;
      graphicWindow.lights[1].Ambient = this.lblSecondLightColorAmbient.BackColor;
      graphicWindow.lights[1].Specular = this.lblSecondLightColorSpecular.BackColor;
      graphicWindow.lights[1].Apply(false);

      graphicWindow.lights[2].Diffuse = this.lblThirdLightColor.BackColor;
      graphicWindow.lights[2].Ambient = this.lblThirdLightColorAmbient.BackColor;
      graphicWindow.lights[2].Specular = this.lblThirdLightColorSpecular.BackColor;
      graphicWindow.lights[2].Apply(false);

      graphicWindow.GlobalAmbientColor = this.lblGlobalAmbientColor.BackColor;
    }

    /// <summary>
    /// The snapshot is restored before the redraw so the scene shows the original lighting before
    /// the dialog closes.
    /// </summary>
    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      graphicWindow.ApplyLights(lights);
      graphicWindow.GlobalAmbientColor = globalAmbientColorSave; 
      graphicWindow.HeadLightOn = headLightOn;
      UpdateScene(true);
      this.Close();
    }

    /// <summary>
    /// The drag data is the label being dragged, and sender is the label it was dropped on.
    /// Dropping a label onto itself does nothing. Only R, G and B are compared, so a color that
    /// differs only in alpha is not copied.
    /// </summary>
    private void lblSecondLightColor_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
    {
      Label destLabel = (Label)e.Data.GetData(typeof(Label));
      Label label = (Label)sender;
      if(label != destLabel)
      {
        Color color = destLabel.BackColor;
        if(label.BackColor.R != color.R || 
          label.BackColor.G != color.G ||
          label.BackColor.B != color.B)
        {
          label.BackColor = color;
          changed = true;

          ApplySetting();
          UpdateScene(true);
        }
      }
    }

    /// <summary>
    /// Only drags that carry a Label are accepted.
    /// </summary>
    private void lblSecondLightColor_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
    {
      if(e.Data.GetDataPresent(typeof(Label)))
      {
        e.Effect = DragDropEffects.Move;
      }
      else
      {
        e.Effect = DragDropEffects.None;
      }
    }

    /// <summary>
    /// Any mouse move with the left button held starts a drag, using the label itself as the data.
    /// </summary>
    private void lblSecondLightColor_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if(e.Button == MouseButtons.Left)
      {
        Control control = (Control)sender;
        control.DoDragDrop(control, DragDropEffects.Move);
      }
    }


    /// <summary>
    /// Turning the head light on disables only the second and third light captions, not their
    /// swatches.
    /// </summary>
    private void cbxHeadLight_CheckedChanged(object sender, System.EventArgs e)
    {
      //Checked is the new value of the head light checkbox
      graphicWindow.HeadLightOn = cbxHeadLight.Checked;
      UpdateScene(true);
      lblSecondLight.Enabled = !(cbxHeadLight.Checked);
      lblThirdLight.Enabled = !(cbxHeadLight.Checked);
    }

    /// <summary>
    /// Unchecking the box first raises CheckedChanged if it was checked. After
    /// SetEnvironmentLighting(true), the swatches are refreshed from the window.
    /// </summary>
    private void btnReset_Click(object sender, System.EventArgs e)
    {
      cbxHeadLight.Checked = false;
      graphicWindow.SetEnvironmentLighting(true);
      SetColorLbelBackColor();
      UpdateScene(true);
    }

    /// <summary>
    /// Does nothing while the head light is on.
    /// </summary>
    private void btnResetDirection_Click(object sender, System.EventArgs e)
    {
      if(!graphicWindow.HeadLightOn)
      {
        graphicWindow.ResetLightDirections();
        SetColorLbelBackColor();
        UpdateScene(true);
      }
    }

    /// <summary>
    /// The reset may change which lights are enabled, so each light's Enabledk flag is saved first
    /// and restored afterwards. For example, if light 2 was disabled and ResetLightColors enables
    /// it, the flag is set back to false and Apply(false) is called for that light only.
    /// </summary>
    private void btnResetColor_Click(object sender, System.EventArgs e)
    {
      bool[] lightStatus = new bool[graphicWindow.lights.Length];
      for(int i  =0; i < graphicWindow.lights.Length; i++)
      {
        lightStatus[i] = graphicWindow.lights[i].Enabledk;
      }

      graphicWindow.ResetLightColors();
      SetColorLbelBackColor();

      for(int i  =0; i < graphicWindow.lights.Length; i++)
      {
        if(graphicWindow.lights[i].Enabledk != lightStatus[i])
        {
          graphicWindow.lights[i].Enabledk = lightStatus[i];
          graphicWindow.lights[i].Apply(false);
        }
      }
      
      UpdateScene(true);
    }

    /// <summary>
    /// Uses the same save-and-restore of each light's Enabledk flag as Reset Colors, so blacking
    /// out changes colors but not which lights are enabled.
    /// </summary>
    private void btnBlackOut_Click(object sender, System.EventArgs e)
    {
      bool[] lightStatus = new bool[graphicWindow.lights.Length];
      for(int i  =0; i < graphicWindow.lights.Length; i++)
      {
        lightStatus[i] = graphicWindow.lights[i].Enabledk;
      }

      graphicWindow.BlackOutLightColors();
      SetColorLbelBackColor();

      for(int i  =0; i < graphicWindow.lights.Length; i++)
      {
        if(graphicWindow.lights[i].Enabledk != lightStatus[i])
        {
          graphicWindow.lights[i].Enabledk = lightStatus[i];
          graphicWindow.lights[i].Apply(false);
        }
      }
      
      UpdateScene(true);
    }
  }
}
