/*
 * Shows three mutually exclusive radio buttons in one group box: polygon normal, average normal
 * and cursor direction. Each one is exposed as a read-only flag, and polygon normal is checked at
 * construction. The checked states round-trip through a DataSet table named after the control.
 * SaveCustomSettings writes it and LoadCustomSettings reads it back under the same table and
 * column names.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
  using System.Data;

namespace LanlaNor.AnimationDesign
{
  /// <summary>
/// Summary description for PolygonLocalMoveCotrol.
/// </summary>
public class PolygonLocalMoveCotrol : ToolOptionControl
{
  public System.Windows.Forms.RadioButton rdbCursorDir;
  public System.Windows.Forms.RadioButton rdbAveNormal;
  public System.Windows.Forms.RadioButton rdbPolygonNormal;
  private System.Windows.Forms.GroupBox groupBox1;

  public bool PolygonNormal
  {
    get
    {
      return rdbPolygonNormal.Checked;
    }
  }

  public bool AveNormal
  {
    get
    {
      return rdbAveNormal.Checked;
    }
  }

  public bool CursorDir
  {
    get
    {
      return rdbCursorDir.Checked;
    }
  }

  public PolygonLocalMoveCotrol()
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
      // oy is disposed only on an explicit dispose and only when set, before the base cleanup
      // runs.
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
      this.rdbCursorDir = new System.Windows.Forms.RadioButton();
      this.rdbAveNormal = new System.Windows.Forms.RadioButton();
      this.rdbPolygonNormal = new System.Windows.Forms.RadioButton();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.rdbCursorDir);
      this.groupBox1.Controls.Add(this.rdbAveNormal);
      this.groupBox1.Controls.Add(this.rdbPolygonNormal);
      this.groupBox1.Location = new System.Drawing.Point(0, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(200, 316);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "groupBox1";
      // 
      // rdbCursorDir
      // 
      this.rdbCursorDir.Location = new System.Drawing.Point(41, 68);
      this.rdbCursorDir.Name = "rdbCursorDir";
      this.rdbCursorDir.Size = new System.Drawing.Size(98, 17);
      this.rdbCursorDir.TabIndex = 3;
      this.rdbCursorDir.Text = "Cursor direction";
      this.rdbCursorDir.UseVisualStyleBackColor = true;
      // 
      // rdbAveNormal
      // 
      this.rdbAveNormal.Location = new System.Drawing.Point(41, 45);
      this.rdbAveNormal.Name = "rdbAveNormal";
      this.rdbAveNormal.Size = new System.Drawing.Size(99, 17);
      this.rdbAveNormal.TabIndex = 2;
      this.rdbAveNormal.Text = "Average normal";
      this.rdbAveNormal.UseVisualStyleBackColor = true;
      // 
      // rdbPolygonNormal
      // 
      this.rdbPolygonNormal.Checked = true;
      this.rdbPolygonNormal.Location = new System.Drawing.Point(41, 22);
      this.rdbPolygonNormal.Name = "rdbPolygonNormal";
      this.rdbPolygonNormal.Size = new System.Drawing.Size(97, 17);
      this.rdbPolygonNormal.TabIndex = 1;
      this.rdbPolygonNormal.TabStop = true;
      this.rdbPolygonNormal.Text = "Polygon normal";
      this.rdbPolygonNormal.UseVisualStyleBackColor = true;
      // 
      // PolygonLocalMoveCotrol
      // 
      this.Controls.Add(this.groupBox1);
      this.Name = "PolygonLocalMoveCotrol";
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
  /// The column names are the button field names as strings and must match the ones read in
  /// LoadCustomSettings. A second call on the same DataSet throws, because it would add a duplicate
  /// table name.
  /// </summary>
  public override void SaveCustomSettings(System.Data.DataSet ds)
  {
    DataTable dt = new DataTable("PolygonLocalMoveCotrol");
    ds.Tables.Add(dt);
    dt.Columns.Add(new System.Data.DataColumn("rdbPolygonNormal", typeof(System.Boolean)));
    dt.Columns.Add(new System.Data.DataColumn("rdbAveNormal", typeof(System.Boolean)));
    dt.Columns.Add(new System.Data.DataColumn("rdbCursorDir", typeof(System.Boolean)));

    System.Data.DataRow dr = dt.NewRow();
    dt.Rows.Add(dr);
    dr["rdbPolygonNormal"] = this.rdbPolygonNormal.Checked;
    dr["rdbAveNormal"] = this.rdbAveNormal.Checked;
    dr["rdbCursorDir"] = this.rdbCursorDir.Checked;

    base.SaveCustomSettings(ds);
  }
  public override void LoadCustomSettings(DataSet ds)
  {
    try
    {
      DataTable dt = ds.Tables["PolygonLocalMoveCotrol"];
      if (dt != null)
      {
        DataRow dr = dt.Rows[0];
        // Setting a button to true clears the others in its group box. With a saved row holding a
        // single true value, the final selection is that button whatever the order of assignment;
        // for example, a saved CursorDir ends with only rdbCursorDir checked.
        this.rdbPolygonNormal.Checked = (bool)dr["rdbPolygonNormal"];
        this.rdbAveNormal.Checked = (bool)dr["rdbAveNormal"];
        this.rdbCursorDir.Checked = (bool)dr["rdbCursorDir"];
      }
      base.LoadCustomSettings(ds);
    }
    catch (Exception exc_)
    {
      // Reached on a missing row, a missing column or a non-Boolean value. Base loading is then
      // skipped, and the error is shown only in debug mode.
      if (AbstractGraphicWindow.DebugingStatic)
        MessageBox.Show(exc_.ToString());
    }
  }
  #endregion
  }
}
