/*
 * Shows three mutually exclusive radio buttons in one group box (position, normal or both) and
 * exposes each as a read-only flag. Both is checked at construction. SaveCustomSettings stores the
 * checked states as a one-row table named after the control, and LoadCustomSettings restores them
 * from that table. Each method passes the DataSet on to the base afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
  using System.Data;


namespace LanlaNor.AnimationDesign
{
  /// <summary>
/// Summary description for SelectionSnapCotrol.
/// </summary>
public class SelectionSnapCotrol : ToolOptionControl 
{
  public System.Windows.Forms.RadioButton rdbBoth;
  public System.Windows.Forms.RadioButton rdbNormal;
  public System.Windows.Forms.RadioButton rdbPosition;
  private System.Windows.Forms.GroupBox groupBox1;



  /// <summary>
  /// Since the buttons share a group box, clicking one clears the other two, so normally exactly
  /// one of PositionOnly, NormalOnly and Both is true.
  /// </summary>
  public bool PositionOnly
  {
    get
    {
      return rdbPosition.Checked;
    }
  }
  public bool NormalOnly
  {
    get
    {
      return rdbNormal.Checked;
    }
  }

  public bool Both
  {
    get
    {
      return rdbBoth.Checked;
    }
  }


  public SelectionSnapCotrol()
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
    if (disposing)
    {
      if (this.oy != null)
      {
				this.oy.Dispose();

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
      this.rdbBoth = new System.Windows.Forms.RadioButton();
      this.rdbNormal = new System.Windows.Forms.RadioButton();
      this.rdbPosition = new System.Windows.Forms.RadioButton();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.rdbBoth);
      this.groupBox1.Controls.Add(this.rdbNormal);
      this.groupBox1.Controls.Add(this.rdbPosition);
      this.groupBox1.Location = new System.Drawing.Point(0, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(200, 316);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "groupBox1";
      // 
      // rdbBoth
      // 
      this.rdbBoth.Checked = true;
      this.rdbBoth.Location = new System.Drawing.Point(59, 68);
      this.rdbBoth.Name = "rdbBoth";
      this.rdbBoth.Size = new System.Drawing.Size(47, 17);
      this.rdbBoth.TabIndex = 3;
      this.rdbBoth.TabStop = true;
      this.rdbBoth.Text = "Both";
      this.rdbBoth.UseVisualStyleBackColor = true;
      // 
      // rdbNormal
      // 
      this.rdbNormal.Location = new System.Drawing.Point(59, 45);
      this.rdbNormal.Name = "rdbNormal";
      this.rdbNormal.Size = new System.Drawing.Size(58, 17);
      this.rdbNormal.TabIndex = 2;
      this.rdbNormal.Text = "Normal";
      this.rdbNormal.UseVisualStyleBackColor = true;
      // 
      // rdbPosition
      // 
      this.rdbPosition.Location = new System.Drawing.Point(59, 22);
      this.rdbPosition.Name = "rdbPosition";
      this.rdbPosition.Size = new System.Drawing.Size(62, 17);
      this.rdbPosition.TabIndex = 1;
      this.rdbPosition.Text = "Position";
      this.rdbPosition.UseVisualStyleBackColor = true;
      // 
      // SelectionSnapCotrol
      // 
      this.Controls.Add(this.groupBox1);
      this.Name = "SelectionSnapCotrol";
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
  /// This control's table is added before the base call, so the base receives a DataSet that
  /// already holds it. Calling twice on one DataSet throws on the duplicate table name.
  /// </summary>
  public override void SaveCustomSettings(System.Data.DataSet ds)
  {
    DataTable dt = new DataTable("SelectionSnapCotrol");
    ds.Tables.Add(dt);
    dt.Columns.Add(new System.Data.DataColumn("rdbPosition", typeof(System.Boolean)));
    dt.Columns.Add(new System.Data.DataColumn("rdbNormal", typeof(System.Boolean)));
    dt.Columns.Add(new System.Data.DataColumn("rdbBoth", typeof(System.Boolean)));

    System.Data.DataRow dr = dt.NewRow();
    dt.Rows.Add(dr);
    dr["rdbPosition"] = this.rdbPosition.Checked;
    dr["rdbNormal"] = this.rdbNormal.Checked;
    dr["rdbBoth"] = this.rdbBoth.Checked;

    base.SaveCustomSettings(ds);
  }
  public override void LoadCustomSettings(DataSet ds)
  {
    try
    {
      DataTable dt = ds.Tables["SelectionSnapCotrol"];
      if (dt != null)
      {
        // An empty table, a missing column or a DBNull value throws into the catch, which skips
        // base.LoadCustomSettings. When no table with this name exists, the buttons are left
        // unchanged and only the base loads.
        DataRow dr = dt.Rows[0];
        this.rdbPosition.Checked = (bool)dr["rdbPosition"];
        this.rdbNormal.Checked = (bool)dr["rdbNormal"];
        this.rdbBoth.Checked = (bool)dr["rdbBoth"];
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
