/*
 * Shows seven mutually exclusive radio buttons in one group box, each picking one axis or a
 * combination of axes, with XYZ checked at construction. The X, Y and Z properties turn the
 * checked button into per-axis flags. SaveCustomSettings writes every button's state as one row of
 * a table named after the control into a shared DataSet. LoadCustomSettings reads the same table
 * back, so table and column names must match in both methods.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
  using System.Data;


namespace LanlaNor.AnimationDesign
{
  /// <summary>
/// Summary description for DifferentialSnapOptionCotrol.
/// </summary>
public partial class DifferentialSnapOptionCotrol : ToolOptionControl
{
  public System.Windows.Forms.RadioButton rdbZX;
  public System.Windows.Forms.RadioButton rdbYZ;
  public System.Windows.Forms.RadioButton rdbXY;
  public System.Windows.Forms.RadioButton rdbZ;
  public System.Windows.Forms.RadioButton rdbY;
  public System.Windows.Forms.RadioButton rdbX;
  public System.Windows.Forms.RadioButton rdbXYZ;
  private System.Windows.Forms.GroupBox groupBox1;

  /// <summary>
  /// True when the checked button includes X: X, XY, ZX or XYZ. Y and Z follow the same pattern;
  /// with ZX checked, X and Z are true and Y is false, and with the default XYZ all three are true.
  /// </summary>
  public bool X
  {
    get
    {
      return this.rdbX.Checked || this.rdbXY.Checked || this.rdbZX.Checked || this.rdbXYZ.Checked;
    }
  }
  public bool Y
  {
    get
    {
      return this.rdbY.Checked || this.rdbYZ.Checked || this.rdbXY.Checked || this.rdbXYZ.Checked;
    }
  }
  public bool Z
  {
    get
    {
      return this.rdbZ.Checked || this.rdbZX.Checked || this.rdbYZ.Checked || this.rdbXYZ.Checked;
    }
  }


  public DifferentialSnapOptionCotrol()
    : base()
  {
    // This call is required by the Windows.Forms Designer.
    InitializeComponent();

  }

  /// <summary> 
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    // appContainer is disposed only on an explicit dispose and only when set, before the base
    // cleanup runs.
    if (disposing)
    {
      if (this.appContainer != null)
      {
				this.appContainer.Dispose();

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
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.rdbZX = new System.Windows.Forms.RadioButton();
      this.rdbYZ = new System.Windows.Forms.RadioButton();
      this.rdbXY = new System.Windows.Forms.RadioButton();
      this.rdbZ = new System.Windows.Forms.RadioButton();
      this.rdbY = new System.Windows.Forms.RadioButton();
      this.rdbX = new System.Windows.Forms.RadioButton();
      this.rdbXYZ = new System.Windows.Forms.RadioButton();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.rdbZX);
      this.groupBox1.Controls.Add(this.rdbYZ);
      this.groupBox1.Controls.Add(this.rdbXY);
      this.groupBox1.Controls.Add(this.rdbZ);
      this.groupBox1.Controls.Add(this.rdbY);
      this.groupBox1.Controls.Add(this.rdbX);
      this.groupBox1.Controls.Add(this.rdbXYZ);
      this.groupBox1.Location = new System.Drawing.Point(0, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(200, 316);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "groupBox1";
      // 
      // rdbZX
      // 
      this.rdbZX.Location = new System.Drawing.Point(64, 169);
      this.rdbZX.Name = "rdbZX";
      this.rdbZX.Size = new System.Drawing.Size(47, 17);
      this.rdbZX.TabIndex = 6;
      this.rdbZX.Text = "ZX";
      this.rdbZX.UseVisualStyleBackColor = true;
      // 
      // rdbYZ
      // 
      this.rdbYZ.Location = new System.Drawing.Point(64, 146);
      this.rdbYZ.Name = "rdbYZ";
      this.rdbYZ.Size = new System.Drawing.Size(47, 17);
      this.rdbYZ.TabIndex = 5;
      this.rdbYZ.Text = "YZ";
      this.rdbYZ.UseVisualStyleBackColor = true;
      // 
      // rdbXY
      // 
      this.rdbXY.Location = new System.Drawing.Point(64, 123);
      this.rdbXY.Name = "rdbXY";
      this.rdbXY.Size = new System.Drawing.Size(47, 17);
      this.rdbXY.TabIndex = 4;
      this.rdbXY.Text = "XY";
      this.rdbXY.UseVisualStyleBackColor = true;
      // 
      // rdbZ
      // 
      this.rdbZ.Location = new System.Drawing.Point(64, 94);
      this.rdbZ.Name = "rdbZ";
      this.rdbZ.Size = new System.Drawing.Size(40, 17);
      this.rdbZ.TabIndex = 3;
      this.rdbZ.Text = "Z";
      this.rdbZ.UseVisualStyleBackColor = true;
      // 
      // rdbY
      // 
      this.rdbY.Location = new System.Drawing.Point(64, 71);
      this.rdbY.Name = "rdbY";
      this.rdbY.Size = new System.Drawing.Size(40, 17);
      this.rdbY.TabIndex = 2;
      this.rdbY.Text = "Y";
      this.rdbY.UseVisualStyleBackColor = true;
      // 
      // rdbX
      // 
      this.rdbX.Location = new System.Drawing.Point(64, 48);
      this.rdbX.Name = "rdbX";
      this.rdbX.Size = new System.Drawing.Size(40, 17);
      this.rdbX.TabIndex = 1;
      this.rdbX.Text = "X";
      this.rdbX.UseVisualStyleBackColor = true;
      // 
      // rdbXYZ
      // 
      this.rdbXYZ.Checked = true;
      this.rdbXYZ.Location = new System.Drawing.Point(64, 19);
      this.rdbXYZ.Name = "rdbXYZ";
      this.rdbXYZ.Size = new System.Drawing.Size(54, 17);
      this.rdbXYZ.TabIndex = 0;
      this.rdbXYZ.TabStop = true;
      this.rdbXYZ.Text = "XYZ";
      this.rdbXYZ.UseVisualStyleBackColor = true;
      // 
      // DifferentialSnapOptionCotrol
      // 
      this.Controls.Add(this.groupBox1);
      this.Name = "DifferentialSnapOptionCotrol";
      this.groupBox1.ResumeLayout(false);
      this.ResumeLayout(false);

  }
  #endregion


  #region ToolOptionControl Members
  public override void BeforeTranferToToolDialog()
  {
  }
  public override void AfterTranferToToolDialog()
  {
  }
  #endregion
  #region NetMessageable Members
  /// <summary>
  /// The table is added before its columns and row are filled. DataTableCollection rejects a second
  /// table with the same name, so this can run only once per DataSet, and any exception is left to
  /// the caller.
  /// </summary>
  public override void SaveCustomSettings(System.Data.DataSet ds)
  {
    DataTable dt = new DataTable("DifferentialSnapOptionCotrol");
    ds.Tables.Add(dt);
    dt.Columns.Add(new System.Data.DataColumn("xyz", typeof(System.Boolean)));
    dt.Columns.Add(new System.Data.DataColumn("x", typeof(System.Boolean)));
    dt.Columns.Add(new System.Data.DataColumn("y", typeof(System.Boolean)));
    dt.Columns.Add(new System.Data.DataColumn("z", typeof(System.Boolean)));
    dt.Columns.Add(new System.Data.DataColumn("xy", typeof(System.Boolean)));
    dt.Columns.Add(new System.Data.DataColumn("yz", typeof(System.Boolean)));
    dt.Columns.Add(new System.Data.DataColumn("zx", typeof(System.Boolean)));

    System.Data.DataRow dr = dt.NewRow();
    dt.Rows.Add(dr);
    dr["xyz"] = this.rdbXYZ.Checked;
    dr["x"] = this.rdbX.Checked;
    dr["y"] = this.rdbY.Checked;
    dr["z"] = this.rdbZ.Checked;
    dr["xy"] = this.rdbXY.Checked;
    dr["yz"] = this.rdbYZ.Checked;
    dr["zx"] = this.rdbZX.Checked;

    base.SaveCustomSettings(ds);
  }
  public override void LoadCustomSettings(DataSet ds)
  {
    try
    {
      DataTable dt = ds.Tables["DifferentialSnapOptionCotrol"];
      if (dt != null)
      {
        // Only the first row is read. If the row is absent, a column is missing or a value is
        // DBNull, the exception goes to the catch, base.LoadCustomSettings is skipped, and a
        // message box appears only when AbstractGraphicWindow.DebugingStatic is set. A missing
        // table keeps the current selection.
        DataRow dr = dt.Rows[0];
        this.rdbXYZ.Checked = (bool)dr["xyz"];
        this.rdbX.Checked = (bool)dr["x"];
        this.rdbY.Checked = (bool)dr["y"];
        this.rdbZ.Checked = (bool)dr["z"];
        this.rdbXY.Checked = (bool)dr["xy"];
        this.rdbYZ.Checked = (bool)dr["yz"];
        this.rdbZX.Checked = (bool)dr["zx"];
      }
      base.LoadCustomSettings(ds);
    }
    catch (Exception exc_)
    {
      if (AbstractGraphicWindow.DebugingStatic)
        MessageBox.Show(exc_.ToString());
    }
  }
  #endregion
  }
}
