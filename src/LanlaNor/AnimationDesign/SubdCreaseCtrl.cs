/*
 * Tool-option panel for creasing the edges of a subdivision surface, holding numeric weight inputs
 * with bar panels and two buttons. The buttons do no work of their own: each click forwards to a
 * delegate that outside code assigns, and a click does nothing while its delegate is unset. The
 * constructor registers the control with the main form for shift focus and leaves it hidden, so
 * the owner must show it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
  /// <summary>
  /// Tool options for creasing subdivision surface edges.
  /// </summary>
  public class SubdCreaseCtrl : ToolOptionControl
  {
    public delegate void UncreaseSelected();
    /// <summary>
    /// Assigned by the owner and called by the "Uncrease Selected Edges" button.
    /// </summary>
    public UncreaseSelected uncreaseSelected;

    public delegate void ResetIndividualEdgeCreaseInfo();
    /// <summary>
    /// Assigned by the owner and called by the reset button, the one labelled about the individual
    /// crease modifier.
    /// </summary>
    public ResetIndividualEdgeCreaseInfo resetIndividualEdgeCreaseInfo;

    /// <summary>
    /// The main form of the application
    /// </summary>
    private AnimationDesignForm mainForm;

    private EdgeModControl parent;

    /// <summary>
    /// The main form's graphic window cast into the type we need
    /// </summary>
    private AnimationDesignGraphicWindow graphicWindow
    {
      get
      {
        // Throws InvalidCastException if the main form's window is of another type.
        return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
      }
    }

    public System.Windows.Forms.GroupBox gbxMain;
    public Panel panelParent;
    /// <summary>
    /// Crease weight ranges from 0 to 1 in steps of 0.001 and starts at 0; panelChild inside
    /// panelParent forms the bar beside it.
    /// </summary>
    public Panel panelChild; public NumericUpDown nudCreaseWeight;
    private Label label1;
    private Button btnUncreaseSelected;
    private GroupBox groupBox1;
    private GroupBox groupBox2;
    public Panel panelParentInterpolation;
    public Panel panelChildInterpolation;
    /// <summary>
    /// Bias ranges from -1 to 1 in steps of 0.1 and starts at 0.
    /// </summary>
    public NumericUpDown nudCreaseWeightInterpolation;
    private Label label2;
    public Panel panelParentInterpolationLowEnd;
    public Panel panelChildInterpolationLowEnd;
    /// <summary>
    /// Low end weight ranges from 0 to 1 in steps of 0.001 and starts at 0.5.
    /// </summary>
    public NumericUpDown nudCreaseWeightInterpolationLowEnd;
    private Label label4;
    public Panel panelParentInterpolationHighEnd;
    public Panel panelChildInterpolationHighEnd;
    /// <summary>
    /// High end weight has the same range, step and start as the low end weight.
    /// </summary>
    public NumericUpDown nudCreaseWeightInterpolationHighEnd;
    private Label label3;
    private Button btnUncreaseAll;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Constructor
    /// </summary>
    public SubdCreaseCtrl(AnimationDesignForm mainForm, EdgeModControl parent)
    {
      // Do basic initialization for components
      InitializeComponent();

      this.mainForm = mainForm;
      // Hands this control to the main form as its shift-focus control.
      this.mainForm.SetShiftFocusControl(this);
      this.parent = parent;
      
      CheckBoxTwin.Create(new Control[] { btnUncreaseSelected });
      CheckBoxTwin cbtUncreaseModSelectedEdges = new CheckBoxTwin(btnUncreaseAll, false, (EventHandler)null, (MouseEventHandler)null, (MouseEventHandler)null, (MouseEventHandler)null, new string[2] { "Reset Individual Edge Crease", "Modifier On Selected Edges" }, false);

      //
      // Initially hidden
      //
      this.Visible = false;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.gbxMain = new System.Windows.Forms.GroupBox();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.panelParentInterpolationLowEnd = new System.Windows.Forms.Panel();
      this.panelChildInterpolationLowEnd = new System.Windows.Forms.Panel();
      this.nudCreaseWeightInterpolationLowEnd = new System.Windows.Forms.NumericUpDown();
      this.label4 = new System.Windows.Forms.Label();
      this.panelParentInterpolationHighEnd = new System.Windows.Forms.Panel();
      this.panelChildInterpolationHighEnd = new System.Windows.Forms.Panel();
      this.nudCreaseWeightInterpolationHighEnd = new System.Windows.Forms.NumericUpDown();
      this.label3 = new System.Windows.Forms.Label();
      this.panelParentInterpolation = new System.Windows.Forms.Panel();
      this.panelChildInterpolation = new System.Windows.Forms.Panel();
      this.nudCreaseWeightInterpolation = new System.Windows.Forms.NumericUpDown();
      this.label2 = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.panelParent = new System.Windows.Forms.Panel();
      this.panelChild = new System.Windows.Forms.Panel();
      this.nudCreaseWeight = new System.Windows.Forms.NumericUpDown();
      this.label1 = new System.Windows.Forms.Label();
      this.btnUncreaseAll = new System.Windows.Forms.Button();
      this.btnUncreaseSelected = new System.Windows.Forms.Button();
      this.gbxMain.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.panelParentInterpolationLowEnd.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudCreaseWeightInterpolationLowEnd)).BeginInit();
      this.panelParentInterpolationHighEnd.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudCreaseWeightInterpolationHighEnd)).BeginInit();
      this.panelParentInterpolation.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudCreaseWeightInterpolation)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.panelParent.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudCreaseWeight)).BeginInit();
      this.SuspendLayout();
      // 
      // gbxMain
      // 
      this.gbxMain.Controls.Add(this.groupBox2);
      this.gbxMain.Controls.Add(this.groupBox1);
      this.gbxMain.Controls.Add(this.btnUncreaseAll);
      this.gbxMain.Controls.Add(this.btnUncreaseSelected);
      this.gbxMain.Location = new System.Drawing.Point(0, 0);
      this.gbxMain.Name = "gbxMain";
      this.gbxMain.Size = new System.Drawing.Size(192, 332);
      this.gbxMain.TabIndex = 0;
      this.gbxMain.TabStop = false;
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.panelParentInterpolationLowEnd);
      this.groupBox2.Controls.Add(this.nudCreaseWeightInterpolationLowEnd);
      this.groupBox2.Controls.Add(this.label4);
      this.groupBox2.Controls.Add(this.panelParentInterpolationHighEnd);
      this.groupBox2.Controls.Add(this.nudCreaseWeightInterpolationHighEnd);
      this.groupBox2.Controls.Add(this.label3);
      this.groupBox2.Controls.Add(this.panelParentInterpolation);
      this.groupBox2.Controls.Add(this.nudCreaseWeightInterpolation);
      this.groupBox2.Controls.Add(this.label2);
      this.groupBox2.Location = new System.Drawing.Point(3, 72);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(186, 143);
      this.groupBox2.TabIndex = 142;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Interpolation";
      // 
      // panelParentInterpolationLowEnd
      // 
      this.panelParentInterpolationLowEnd.BackColor = System.Drawing.Color.Gray;
      this.panelParentInterpolationLowEnd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelParentInterpolationLowEnd.Controls.Add(this.panelChildInterpolationLowEnd);
      this.panelParentInterpolationLowEnd.Location = new System.Drawing.Point(6, 122);
      this.panelParentInterpolationLowEnd.Name = "panelParentInterpolationLowEnd";
      this.panelParentInterpolationLowEnd.Size = new System.Drawing.Size(174, 16);
      this.panelParentInterpolationLowEnd.TabIndex = 142;
      // 
      // panelChildInterpolationLowEnd
      // 
      this.panelChildInterpolationLowEnd.BackColor = System.Drawing.Color.LightSteelBlue;
      this.panelChildInterpolationLowEnd.Location = new System.Drawing.Point(0, 0);
      this.panelChildInterpolationLowEnd.Name = "panelChildInterpolationLowEnd";
      this.panelChildInterpolationLowEnd.Size = new System.Drawing.Size(96, 16);
      this.panelChildInterpolationLowEnd.TabIndex = 6;
      // 
      // nudCreaseWeightInterpolationLowEnd
      // 
      this.nudCreaseWeightInterpolationLowEnd.DecimalPlaces = 4;
      this.nudCreaseWeightInterpolationLowEnd.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
      this.nudCreaseWeightInterpolationLowEnd.Location = new System.Drawing.Point(110, 100);
      this.nudCreaseWeightInterpolationLowEnd.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudCreaseWeightInterpolationLowEnd.Name = "nudCreaseWeightInterpolationLowEnd";
      this.nudCreaseWeightInterpolationLowEnd.Size = new System.Drawing.Size(63, 20);
      this.nudCreaseWeightInterpolationLowEnd.TabIndex = 141;
      this.nudCreaseWeightInterpolationLowEnd.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(10, 102);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(86, 13);
      this.label4.TabIndex = 143;
      this.label4.Text = "Low End Weight";
      // 
      // panelParentInterpolationHighEnd
      // 
      this.panelParentInterpolationHighEnd.BackColor = System.Drawing.Color.Gray;
      this.panelParentInterpolationHighEnd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelParentInterpolationHighEnd.Controls.Add(this.panelChildInterpolationHighEnd);
      this.panelParentInterpolationHighEnd.Location = new System.Drawing.Point(6, 79);
      this.panelParentInterpolationHighEnd.Name = "panelParentInterpolationHighEnd";
      this.panelParentInterpolationHighEnd.Size = new System.Drawing.Size(174, 16);
      this.panelParentInterpolationHighEnd.TabIndex = 139;
      // 
      // panelChildInterpolationHighEnd
      // 
      this.panelChildInterpolationHighEnd.BackColor = System.Drawing.Color.Lavender;
      this.panelChildInterpolationHighEnd.Location = new System.Drawing.Point(0, 0);
      this.panelChildInterpolationHighEnd.Name = "panelChildInterpolationHighEnd";
      this.panelChildInterpolationHighEnd.Size = new System.Drawing.Size(96, 16);
      this.panelChildInterpolationHighEnd.TabIndex = 6;
      // 
      // nudCreaseWeightInterpolationHighEnd
      // 
      this.nudCreaseWeightInterpolationHighEnd.DecimalPlaces = 4;
      this.nudCreaseWeightInterpolationHighEnd.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
      this.nudCreaseWeightInterpolationHighEnd.Location = new System.Drawing.Point(110, 57);
      this.nudCreaseWeightInterpolationHighEnd.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudCreaseWeightInterpolationHighEnd.Name = "nudCreaseWeightInterpolationHighEnd";
      this.nudCreaseWeightInterpolationHighEnd.Size = new System.Drawing.Size(63, 20);
      this.nudCreaseWeightInterpolationHighEnd.TabIndex = 138;
      this.nudCreaseWeightInterpolationHighEnd.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(10, 59);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(88, 13);
      this.label3.TabIndex = 140;
      this.label3.Text = "High End Weight";
      // 
      // panelParentInterpolation
      // 
      this.panelParentInterpolation.BackColor = System.Drawing.Color.Gray;
      this.panelParentInterpolation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelParentInterpolation.Controls.Add(this.panelChildInterpolation);
      this.panelParentInterpolation.Location = new System.Drawing.Point(6, 35);
      this.panelParentInterpolation.Name = "panelParentInterpolation";
      this.panelParentInterpolation.Size = new System.Drawing.Size(174, 16);
      this.panelParentInterpolation.TabIndex = 136;
      // 
      // panelChildInterpolation
      // 
      this.panelChildInterpolation.BackColor = System.Drawing.Color.LightSkyBlue;
      this.panelChildInterpolation.Location = new System.Drawing.Point(0, 0);
      this.panelChildInterpolation.Name = "panelChildInterpolation";
      this.panelChildInterpolation.Size = new System.Drawing.Size(96, 16);
      this.panelChildInterpolation.TabIndex = 6;
      // 
      // nudCreaseWeightInterpolation
      // 
      this.nudCreaseWeightInterpolation.DecimalPlaces = 4;
      this.nudCreaseWeightInterpolation.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      this.nudCreaseWeightInterpolation.Location = new System.Drawing.Point(110, 13);
      this.nudCreaseWeightInterpolation.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudCreaseWeightInterpolation.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
      this.nudCreaseWeightInterpolation.Name = "nudCreaseWeightInterpolation";
      this.nudCreaseWeightInterpolation.Size = new System.Drawing.Size(63, 20);
      this.nudCreaseWeightInterpolation.TabIndex = 135;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(10, 15);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(27, 13);
      this.label2.TabIndex = 137;
      this.label2.Text = "Bias";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.panelParent);
      this.groupBox1.Controls.Add(this.nudCreaseWeight);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Location = new System.Drawing.Point(3, 8);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(186, 60);
      this.groupBox1.TabIndex = 141;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Even Assignment";
      // 
      // panelParent
      // 
      this.panelParent.BackColor = System.Drawing.Color.Gray;
      this.panelParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelParent.Controls.Add(this.panelChild);
      this.panelParent.Location = new System.Drawing.Point(6, 39);
      this.panelParent.Name = "panelParent";
      this.panelParent.Size = new System.Drawing.Size(174, 16);
      this.panelParent.TabIndex = 136;
      // 
      // panelChild
      // 
      this.panelChild.BackColor = System.Drawing.Color.PowderBlue;
      this.panelChild.Location = new System.Drawing.Point(0, 0);
      this.panelChild.Name = "panelChild";
      this.panelChild.Size = new System.Drawing.Size(96, 16);
      this.panelChild.TabIndex = 6;
      // 
      // nudCreaseWeight
      // 
      this.nudCreaseWeight.DecimalPlaces = 4;
      this.nudCreaseWeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
      this.nudCreaseWeight.Location = new System.Drawing.Point(110, 17);
      this.nudCreaseWeight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudCreaseWeight.Name = "nudCreaseWeight";
      this.nudCreaseWeight.Size = new System.Drawing.Size(63, 20);
      this.nudCreaseWeight.TabIndex = 135;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(10, 19);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(77, 13);
      this.label1.TabIndex = 137;
      this.label1.Text = "Crease Weight";
      // 
      // btnUncreaseAll
      // 
      this.btnUncreaseAll.Location = new System.Drawing.Point(9, 241);
      this.btnUncreaseAll.Name = "btnUncreaseAll";
      this.btnUncreaseAll.Size = new System.Drawing.Size(174, 45);
      this.btnUncreaseAll.TabIndex = 140;
      this.btnUncreaseAll.Text = "Reset Individual Edge Crease Modifier On Selected Edges";
      this.btnUncreaseAll.UseVisualStyleBackColor = true;
      this.btnUncreaseAll.Click += new System.EventHandler(this.btnUncreaseAll_Click);
      // 
      // btnUncreaseSelected
      // 
      this.btnUncreaseSelected.Location = new System.Drawing.Point(9, 218);
      this.btnUncreaseSelected.Name = "btnUncreaseSelected";
      this.btnUncreaseSelected.Size = new System.Drawing.Size(174, 23);
      this.btnUncreaseSelected.TabIndex = 1;
      this.btnUncreaseSelected.Text = "Uncrease Selected Edges";
      this.btnUncreaseSelected.UseVisualStyleBackColor = true;
      this.btnUncreaseSelected.Click += new System.EventHandler(this.btnUncreaseSelected_Click);
      // 
      // SubdCreaseCtrl
      // 
      this.Controls.Add(this.gbxMain);
      this.Name = "SubdCreaseCtrl";
      this.Size = new System.Drawing.Size(192, 332);
      this.gbxMain.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.panelParentInterpolationLowEnd.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.nudCreaseWeightInterpolationLowEnd)).EndInit();
      this.panelParentInterpolationHighEnd.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.nudCreaseWeightInterpolationHighEnd)).EndInit();
      this.panelParentInterpolation.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.nudCreaseWeightInterpolation)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.panelParent.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.nudCreaseWeight)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion



    private void btnUncreaseSelected_Click(object sender, EventArgs e)
    {
      // If no handler is assigned, the click has no effect.
      if (this.uncreaseSelected != null)
      {
        this.uncreaseSelected();
      }
    }

    private void btnUncreaseAll_Click(object sender, EventArgs e)
    {
      // If no handler is assigned, the click has no effect.
      if (this.resetIndividualEdgeCreaseInfo != null)
      {
        this.resetIndividualEdgeCreaseInfo();
      }
    }
  }
}
