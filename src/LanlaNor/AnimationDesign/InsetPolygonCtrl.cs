/*
 * A WinForms panel that holds the inset options for polygons and exposes them as properties for
 * other code to read. Every radio button and check box sends its CheckedChanged to one handler,
 * which raises onExtrudStyleChanged. The inset text box is wrapped in an NTxtPtxUnitPair, whose
 * change callback raises onExtrudValueChanged. SaveCustomSettings writes a single row into a table
 * named "InsetPolygonCtrl", and LoadCustomSettings reads that row back, accepting a table that
 * lacks the segment or scale column.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

#endregion

namespace LanlaNor.AnimationDesign
{
  /// <summary>
  /// A control for setting Inset Polygon property settings
  /// <para>Raises delegates when the inset style or value changes</para>
  /// </summary>
  public class InsetPolygonCtrl : ToolOptionControl
  {
    #region Variables

    /// <summary>
    /// Pairs the inset text box with its drag picture box
    /// </summary>
    public NTxtPtxUnitPair nudPtxPairExtrude;

    /// <summary>
    /// Read by graphicWindow, so ShapeStyle and FollowInsideShape depend on the form passed to the
    /// constructor.
    /// </summary>
    private AnimationDesignForm mainForm;

    private PolygonModControl parent;

    /// <summary>
    /// Lower bound used when LoadCustomSettings clamps a stored segment count.
    /// </summary>
    private readonly int segment = 1;

    /// <summary>
    /// Implements a delegate for handling style changes
    /// </summary>
    public OnExtrudStyleChanged onExtrudStyleChanged;

    /// <summary>
    /// Implements a delegate for handling value changes
    /// </summary>
    public OnExtrudValueChanged onExtrudValueChanged;
    private AnimationDesignGraphicWindow graphicWindow
    {
      get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
    }

    public RadioButton rdbGroup;
    public RadioButton rdbIndividual;
    private GroupBox groupBox1;
    public Button btnInset;
    public CheckBox cbxCreatNewPoly;
    public GroupBox gbxParam;
    public Button btnPreview;
    public PictureBox ptxExtrude;
    private TextBox txtInset;
    private GroupBox groupBox2;
    public RadioButton rdbEvenGap;
    public RadioButton rdbMaintainInnerShape;
    public CheckBox cbxOutSet;
    public RadioButton rdbFollowBorderShape;
    public RadioButton rdbScale;
    private Label label1;
    public NumericUpDown nudSeg;
    private CheckBox cbxInsetOutsetInterChangeable;
    private Label label2;
    public NumericUpDown nudRandomWeight;
    private Container components;

    #endregion

    #region Public Methods

    public delegate void OnExtrudStyleChanged();

    public delegate void OnExtrudValueChanged();

    public InsetPolygonCtrl(AnimationDesignForm mainForm,
      PolygonModControl parent)
    {
      // Must run first, because the text box, picture box, buttons and numeric boxes used below
      // are created here.
      InitializeComponent();

      this.mainForm = mainForm;
      mainForm.SetShiftFocusControl(this);

      this.parent = parent;
      Visible = false;

      // Input changes in txtInset come back through OnInputValueChanged.
      nudPtxPairExtrude = new NTxtPtxUnitPair(mainForm, txtInset, ptxExtrude,
        OnInputValueChanged, .01f, 0f);

      nudPtxPairExtrude.ptxMouseDisabled = true;

      CheckBoxTwin.Create(new Control[] {btnInset, btnPreview});
      NudResetter.CreateWithNudTwin(new NumericUpDown[] {nudRandomWeight, nudSeg});
    }

    public float RandomWeight
    {
      // nudRandomWeight is set up for 0 to 1 in steps of 0.1 with one decimal place.
      get { return (float)(float)nudRandomWeight.Value; }
    }

    public bool ByIndividualPolygon
    {
      get
      {
        return rdbIndividual.Checked;
      }
    }

    public bool InsetOutsetInterchangeable
    {
      get
      {
        return cbxInsetOutsetInterChangeable.Checked;
      }
    }

    public int ShapeStyle
    {
      get
      {
        // While the draw-mesh tool is active, the result is 1 whatever radio button is checked.
        // Otherwise inside maps to 0, border to 1, outside to 2, and Scale is the fallback, 3.
        if (graphicWindow.modelDesigner.streamLineEngine.IsDrawMeshToolActivated)
          return 1;
        else if (rdbMaintainInnerShape.Checked)
          return 0;
        else if (rdbFollowBorderShape.Checked)
          return 1;
        else if (rdbEvenGap.Checked)
          return 2;
        else
          return 3;
      }
      set
      {
        // Any value other than 0, 1 or 2 selects Scale, so both 3 and 7 check rdbScale.
        if(value == 0)
          rdbMaintainInnerShape.Checked = true;
        else if(value == 1)
          rdbFollowBorderShape.Checked = true;
        else if (value == 2)
          rdbEvenGap.Checked = true;
        else
          rdbScale.Checked = true;
      }
    }

    public bool FollowInsideShape
    {
      get
      {
        if(graphicWindow.modelDesigner.streamLineEngine.IsDrawMeshToolActivated)
          return false;

        return rdbMaintainInnerShape.Checked;
      }
      set
      {
        // Setting false checks rdbEvenGap, so false means outside shape, never border or scale.
        rdbMaintainInnerShape.Checked = value;
        rdbEvenGap.Checked = !value;
      }
    }

    public int Segment
    {
      // The cast truncates the decimal, and nudSeg's minimum is 1. The setter passes the value
      // straight to NumericUpDown, which throws if it falls outside Minimum and Maximum.
      get { return (int)nudSeg.Value; }
      set { nudSeg.Value = value; }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing"></param>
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
      var resources =
        new global::System.ComponentModel.ComponentResourceManager(
          typeof(InsetPolygonCtrl));
      gbxParam = new global::System.Windows.Forms.GroupBox();
      label2 = new global::System.Windows.Forms.Label();
      nudRandomWeight = new global::System.Windows.Forms.NumericUpDown();
      cbxInsetOutsetInterChangeable = new global::System.Windows.Forms.CheckBox();
      label1 = new global::System.Windows.Forms.Label();
      nudSeg = new global::System.Windows.Forms.NumericUpDown();
      groupBox2 = new global::System.Windows.Forms.GroupBox();
      rdbScale = new global::System.Windows.Forms.RadioButton();
      rdbFollowBorderShape = new global::System.Windows.Forms.RadioButton();
      rdbEvenGap = new global::System.Windows.Forms.RadioButton();
      rdbMaintainInnerShape = new global::System.Windows.Forms.RadioButton();
      cbxOutSet = new global::System.Windows.Forms.CheckBox();
      txtInset = new global::System.Windows.Forms.TextBox();
      ptxExtrude = new global::System.Windows.Forms.PictureBox();
      btnPreview = new global::System.Windows.Forms.Button();
      cbxCreatNewPoly = new global::System.Windows.Forms.CheckBox();
      groupBox1 = new global::System.Windows.Forms.GroupBox();
      rdbIndividual = new global::System.Windows.Forms.RadioButton();
      rdbGroup = new global::System.Windows.Forms.RadioButton();
      btnInset = new global::System.Windows.Forms.Button();
      gbxParam.SuspendLayout();
      ((global::System.ComponentModel.ISupportInitialize)(nudRandomWeight))
        .BeginInit();
      ((global::System.ComponentModel.ISupportInitialize)(nudSeg)).BeginInit();
      groupBox2.SuspendLayout();
      ((global::System.ComponentModel.ISupportInitialize)(ptxExtrude))
        .BeginInit();
      groupBox1.SuspendLayout();
      SuspendLayout();
      // 
      // gbxParam
      // 
      gbxParam.Controls.Add(label2);
      gbxParam.Controls.Add(nudRandomWeight);
      gbxParam.Controls.Add(cbxInsetOutsetInterChangeable);
      gbxParam.Controls.Add(label1);
      gbxParam.Controls.Add(nudSeg);
      gbxParam.Controls.Add(groupBox2);
      gbxParam.Controls.Add(cbxOutSet);
      gbxParam.Controls.Add(txtInset);
      gbxParam.Controls.Add(ptxExtrude);
      gbxParam.Controls.Add(btnPreview);
      gbxParam.Controls.Add(cbxCreatNewPoly);
      gbxParam.Controls.Add(groupBox1);
      gbxParam.Controls.Add(btnInset);
      gbxParam.Location = new global::System.Drawing.Point(0, 0);
      gbxParam.Name = "gbxParam";
      gbxParam.Size = new global::System.Drawing.Size(192, 333);
      gbxParam.TabIndex = 0;
      gbxParam.TabStop = false;
      // 
      // label2
      // 
      label2.Location = new global::System.Drawing.Point(15, 88);
      label2.Name = "label2";
      label2.Size = new global::System.Drawing.Size(84, 13);
      label2.TabIndex = 218;
      label2.Text = "Random Weight";
      // 
      // nudRandomWeight
      // 
      nudRandomWeight.DecimalPlaces = 1;
      nudRandomWeight.Increment = new decimal(new[] {1, 0, 0, 65536});
      nudRandomWeight.Location = new global::System.Drawing.Point(121, 86);
      nudRandomWeight.Maximum = new decimal(new[] {1, 0, 0, 0});
      nudRandomWeight.Name = "nudRandomWeight";
      nudRandomWeight.Size = new global::System.Drawing.Size(65, 20);
      nudRandomWeight.TabIndex = 217;
      // 
      // cbxInsetOutsetInterChangeable
      // 
      cbxInsetOutsetInterChangeable.Checked = true;
      cbxInsetOutsetInterChangeable.CheckState =
        global::System.Windows.Forms.CheckState.Checked;
      cbxInsetOutsetInterChangeable.Location = new global::System.Drawing.Point(
        18, 138);
      cbxInsetOutsetInterChangeable.Name = "cbxInsetOutsetInterChangeable";
      cbxInsetOutsetInterChangeable.Size = new global::System.Drawing.Size(
        116, 17);
      cbxInsetOutsetInterChangeable.TabIndex = 212;
      cbxInsetOutsetInterChangeable.Text = "Inset/Outset interchangeable";
      cbxInsetOutsetInterChangeable.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      label1.Location = new global::System.Drawing.Point(15, 112);
      label1.Name = "label1";
      label1.Size = new global::System.Drawing.Size(54, 13);
      label1.TabIndex = 211;
      label1.Text = "Segments";
      // 
      // nudSeg
      // 
      nudSeg.Location = new global::System.Drawing.Point(89, 110);
      nudSeg.Minimum = new decimal(new[] {1, 0, 0, 0});
      nudSeg.Name = "nudSeg";
      nudSeg.Size = new global::System.Drawing.Size(97, 20);
      nudSeg.TabIndex = 210;
      nudSeg.Value = new decimal(new[] {1, 0, 0, 0});
      // 
      // groupBox2
      // 
      groupBox2.Controls.Add(rdbScale);
      groupBox2.Controls.Add(rdbFollowBorderShape);
      groupBox2.Controls.Add(rdbEvenGap);
      groupBox2.Controls.Add(rdbMaintainInnerShape);
      groupBox2.Location = new global::System.Drawing.Point(10, 235);
      groupBox2.Name = "groupBox2";
      groupBox2.Size = new global::System.Drawing.Size(176, 91);
      groupBox2.TabIndex = 207;
      groupBox2.TabStop = false;
      groupBox2.Text = "Transform Options";
      // 
      // rdbScale
      // 
      rdbScale.Location = new global::System.Drawing.Point(8, 70);
      rdbScale.Name = "rdbScale";
      rdbScale.Size = new global::System.Drawing.Size(139, 18);
      rdbScale.TabIndex = 9;
      rdbScale.Text = "Scale";
      rdbScale.CheckedChanged += cbxCreatNewPoly_CheckedChanged_1;
      // 
      // rdbFollowBorderShape
      // 
      rdbFollowBorderShape.Location = new global::System.Drawing.Point(8, 34);
      rdbFollowBorderShape.Name = "rdbFollowBorderShape";
      rdbFollowBorderShape.Size = new global::System.Drawing.Size(139, 18);
      rdbFollowBorderShape.TabIndex = 8;
      rdbFollowBorderShape.Text = "Follow border shape";
      rdbFollowBorderShape.CheckedChanged +=
        cbxCreatNewPoly_CheckedChanged_1;
      // 
      // rdbEvenGap
      // 
      rdbEvenGap.Location = new global::System.Drawing.Point(8, 52);
      rdbEvenGap.Name = "rdbEvenGap";
      rdbEvenGap.Size = new global::System.Drawing.Size(139, 18);
      rdbEvenGap.TabIndex = 6;
      rdbEvenGap.Text = "Follow outside shape";
      rdbEvenGap.CheckedChanged += cbxCreatNewPoly_CheckedChanged_1;
      // 
      // rdbMaintainInnerShape
      // 
      rdbMaintainInnerShape.Checked = true;
      rdbMaintainInnerShape.Location = new global::System.Drawing.Point(8, 16);
      rdbMaintainInnerShape.Name = "rdbMaintainInnerShape";
      rdbMaintainInnerShape.Size = new global::System.Drawing.Size(136, 18);
      rdbMaintainInnerShape.TabIndex = 7;
      rdbMaintainInnerShape.TabStop = true;
      rdbMaintainInnerShape.Text = "Follow inside shape";
      rdbMaintainInnerShape.CheckedChanged += cbxCreatNewPoly_CheckedChanged_1;
      // 
      // cbxOutSet
      // 
      cbxOutSet.Location = new global::System.Drawing.Point(146, 65);
      cbxOutSet.Name = "cbxOutSet";
      cbxOutSet.Size = new global::System.Drawing.Size(57, 17);
      cbxOutSet.TabIndex = 206;
      cbxOutSet.Text = "Outset";
      cbxOutSet.UseVisualStyleBackColor = true;
      cbxOutSet.Visible = false;
      cbxOutSet.CheckedChanged += cbxCreatNewPoly_CheckedChanged_1;
      // 
      // txtInset
      // 
      txtInset.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
      txtInset.Location = new global::System.Drawing.Point(46, 11);
      txtInset.Name = "txtInset";
      txtInset.Size = new global::System.Drawing.Size(88, 20);
      txtInset.TabIndex = 205;
      // 
      // ptxExtrude
      // 
      ptxExtrude.Image = ((global::System.Drawing.Image)(resources.GetObject(
        "ptxExtrude.Image")));
      ptxExtrude.Location = new global::System.Drawing.Point(135, 11);
      ptxExtrude.Name = "ptxExtrude";
      ptxExtrude.Size = new global::System.Drawing.Size(16, 20);
      ptxExtrude.TabIndex = 202;
      ptxExtrude.TabStop = false;
      ptxExtrude.Visible = false;
      // 
      // btnPreview
      // 
      btnPreview.Location = new global::System.Drawing.Point(100, 33);
      btnPreview.Name = "btnPreview";
      btnPreview.Size = new global::System.Drawing.Size(70, 23);
      btnPreview.TabIndex = 20;
      btnPreview.Text = "Preview";
      // 
      // cbxCreatNewPoly
      // 
      cbxCreatNewPoly.Checked = true;
      cbxCreatNewPoly.CheckState = global::System.Windows.Forms.CheckState.
        Checked;
      cbxCreatNewPoly.Location = new global::System.Drawing.Point(18, 63);
      cbxCreatNewPoly.Name = "cbxCreatNewPoly";
      cbxCreatNewPoly.Size = new global::System.Drawing.Size(136, 20);
      cbxCreatNewPoly.TabIndex = 18;
      cbxCreatNewPoly.Text = "Create new polygons";
      cbxCreatNewPoly.CheckedChanged += cbxCreatNewPoly_CheckedChanged_1;
      // 
      // groupBox1
      // 
      groupBox1.Controls.Add(rdbIndividual);
      groupBox1.Controls.Add(rdbGroup);
      groupBox1.Location = new global::System.Drawing.Point(10, 171);
      groupBox1.Name = "groupBox1";
      groupBox1.Size = new global::System.Drawing.Size(176, 62);
      groupBox1.TabIndex = 10;
      groupBox1.TabStop = false;
      groupBox1.Text = "Polygon Grouping Options";
      // 
      // rdbIndividual
      // 
      rdbIndividual.Location = new global::System.Drawing.Point(8, 36);
      rdbIndividual.Name = "rdbIndividual";
      rdbIndividual.Size = new global::System.Drawing.Size(139, 18);
      rdbIndividual.TabIndex = 6;
      rdbIndividual.Text = "By individual polygon";
      rdbIndividual.CheckedChanged += cbxCreatNewPoly_CheckedChanged_1;
      // 
      // rdbGroup
      // 
      rdbGroup.Checked = true;
      rdbGroup.Location = new global::System.Drawing.Point(8, 18);
      rdbGroup.Name = "rdbGroup";
      rdbGroup.Size = new global::System.Drawing.Size(136, 18);
      rdbGroup.TabIndex = 7;
      rdbGroup.TabStop = true;
      rdbGroup.Text = "By polygon selection";
      rdbGroup.CheckedChanged += cbxCreatNewPoly_CheckedChanged_1;
      // 
      // btnInset
      // 
      btnInset.Location = new global::System.Drawing.Point(10, 33);
      btnInset.Name = "btnInset";
      btnInset.Size = new global::System.Drawing.Size(70, 23);
      btnInset.TabIndex = 8;
      btnInset.Text = "Apply";
      // 
      // InsetPolygonCtrl
      // 
      Controls.Add(gbxParam);
      Name = "InsetPolygonCtrl";
      Size = new global::System.Drawing.Size(192, 336);
      gbxParam.ResumeLayout(false);
      gbxParam.PerformLayout();
      ((global::System.ComponentModel.ISupportInitialize)(nudRandomWeight))
        .EndInit();
      ((global::System.ComponentModel.ISupportInitialize)(nudSeg)).EndInit();
      groupBox2.ResumeLayout(false);
      ((global::System.ComponentModel.ISupportInitialize)(ptxExtrude))
        .EndInit();
      groupBox1.ResumeLayout(false);
      ResumeLayout(false);
    }

    /// <summary>
    /// Shared by every option control, so any toggle raises the style delegate. The interchangeable
    /// option stays editable only while new polygons are being created.
    /// </summary>
    private void cbxCreatNewPoly_CheckedChanged_1(object sender, EventArgs e)
    {
      if (onExtrudStyleChanged != null)
      {
        onExtrudStyleChanged();
      }

      cbxInsetOutsetInterChangeable.Enabled = cbxCreatNewPoly.Checked;
    }

    private void OnInputValueChanged()
    {
      // ptxExtrude starts hidden in InitializeComponent, so this delegate fires only once other
      // code shows it.
      if (ptxExtrude.Visible && onExtrudValueChanged != null)
      {
        onExtrudValueChanged();
      }
    }

    #endregion

    #endregion

    #region ExtensionMethods

    public override void BeforeTranferToToolDialog()
    {
      // Preview is hidden while the panel is moved into the tool dialog and shown again afterward.
      btnPreview.Visible = false;

      base.BeforeTranferToToolDialog();
    }

    public override void AfterTranferToToolDialog()
    {
      btnPreview.Visible = true;

      base.AfterTranferToToolDialog();
    }

    public override void SaveCustomSettings(DataSet ds)
    {
      var updateTable = new DataTable("InsetPolygonCtrl");
      ds.Tables.Add(updateTable);

      updateTable.Columns.Add(new DataColumn("nudPtxPairExtrude",
        typeof(float)));
      updateTable.Columns.Add(new DataColumn("cbxCreatNewPoly",
        typeof(bool)));
      updateTable.Columns.Add(new DataColumn("cbxOutSet",
        typeof(bool)));
      updateTable.Columns.Add(new DataColumn("rdbGroup",
        typeof(bool)));
      updateTable.Columns.Add(new DataColumn("rdbIndividual",
        typeof(bool)));
      updateTable.Columns.Add(new DataColumn("rdbMaintainInnerShape",
        typeof(bool)));
      updateTable.Columns.Add(new DataColumn("rdbEvenGap",
        typeof(bool)));
      updateTable.Columns.Add(new DataColumn("rdbFollowBorderShape",
        typeof(bool)));
      updateTable.Columns.Add(new DataColumn("rdbScale",
        typeof(bool)));
      updateTable.Columns.Add(new DataColumn("segment",
        typeof(int)));

      // The row is added to the table before its cells are filled. Each cell is typed by the
      // columns declared above.
      var row = updateTable.NewRow();
      updateTable.Rows.Add(row);
      row["nudPtxPairExtrude"] = nudPtxPairExtrude.Value;
      row["cbxCreatNewPoly"] = cbxCreatNewPoly.Checked;
      // The "cbxOutSet" column holds the interchangeable check box, not cbxOutSet, and
      // LoadCustomSettings reads it back into the same box.
      row["cbxOutSet"] = cbxInsetOutsetInterChangeable.Checked;
      row["rdbGroup"] = rdbGroup.Checked;
      row["rdbIndividual"] = rdbIndividual.Checked;
      row["rdbMaintainInnerShape"] = rdbMaintainInnerShape.Checked;
      row["rdbEvenGap"] = rdbEvenGap.Checked;
      row["rdbFollowBorderShape"] = rdbFollowBorderShape.Checked;
      row["rdbScale"] = rdbScale.Checked;
      row["segment"] = (int)nudSeg.Value;

      base.SaveCustomSettings(ds);
    }

    public override void LoadCustomSettings(DataSet ds)
    {
      try
      {
        var inputTable = ds.Tables["InsetPolygonCtrl"];
        if (inputTable != null)
        {
          var row = inputTable.Rows[0];
          // The unboxing cast needs a float stored in the cell. Any other type throws and is
          // caught below.
          nudPtxPairExtrude.Value = (float)row["nudPtxPairExtrude"];
          cbxCreatNewPoly.Checked = (bool)row["cbxCreatNewPoly"];
          cbxInsetOutsetInterChangeable.Checked = (bool)row["cbxOutSet"];
          rdbGroup.Checked = (bool)row["rdbGroup"];
          rdbIndividual.Checked = (bool)row["rdbIndividual"];
          rdbMaintainInnerShape.Checked = (bool)row["rdbMaintainInnerShape"];
          rdbEvenGap.Checked = (bool)row["rdbEvenGap"];
          rdbFollowBorderShape.Checked = (bool)row["rdbFollowBorderShape"];
          if(inputTable.Columns["segment"] != null)
          {
            // The stored count is clamped to 1..100. For example, 0 becomes 1, 250 becomes 100,
            // and 12 stays 12.
            nudSeg.Value = Math.Min(100, 
              Math.Max(segment, (int)row["segment"]));
          }
          if(inputTable.Columns["rdbScale"] != null)
          {
            rdbScale.Checked = (bool)row["rdbScale"];
          }
        }

        // Skipped if any read above throws, leaving the values assigned before the failure in
        // place.
        base.LoadCustomSettings(ds);
      }
      catch (Exception e)
      {
        // Load failures are swallowed, and the exception text is shown only when debugging is on.
        if (AbstractGraphicWindow.DebugingStatic)
        {
          MessageBox.Show(e.ToString());
        }
      }

      // Guarantees that one shape option is selected, for example after a row with all four flags
      // false or after a load failure.
      if(!rdbMaintainInnerShape.Checked && !rdbFollowBorderShape.Checked
        && !rdbEvenGap.Checked && !rdbScale.Checked)
      rdbMaintainInnerShape.Checked = true;
    }

    #endregion
  }
}
