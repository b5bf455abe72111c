/*
 * Shows two mutually exclusive radio buttons in one group box, vertex normal direction or view
 * direction, and exposes each as a read-only flag. The states are saved as one row of a table
 * named after the control into a shared DataSet, and restored from it under matching names.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
  using System.Data;


namespace LanlaNor.AnimationDesign
{
  /// <summary>
/// Summary description for SurfaceAlignCotrol.
/// </summary>
public class SurfaceAlignCotrol : ToolOptionControl
{
  public System.Windows.Forms.RadioButton rdbView;
  public System.Windows.Forms.RadioButton rdbVertexNormal;
  private System.Windows.Forms.GroupBox groupBox1;

  /// <summary>
  /// Neither button is checked at construction. Until the user picks one or LoadCustomSettings
  /// restores a saved row, both VertexNormalDirection and ViewDirection return false.
  /// </summary>
  public bool VertexNormalDirection
  {
    get
    {
      return rdbVertexNormal.Checked;
    }
  }

  public bool ViewDirection
  {
    get
    {
      return rdbView.Checked;
    }
  }

  public SurfaceAlignCotrol()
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
      this.rdbView = new System.Windows.Forms.RadioButton();
      this.rdbVertexNormal = new System.Windows.Forms.RadioButton();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.rdbView);
      this.groupBox1.Controls.Add(this.rdbVertexNormal);
      this.groupBox1.Location = new System.Drawing.Point(0, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(200, 316);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "groupBox1";
      // 
      // rdbView
      // 
      this.rdbView.Location = new System.Drawing.Point(32, 45);
      this.rdbView.Name = "rdbView";
      this.rdbView.Size = new System.Drawing.Size(91, 17);
      this.rdbView.TabIndex = 2;
      this.rdbView.Text = "View direction";
      this.rdbView.UseVisualStyleBackColor = true;
      // 
      // rdbVertexNormal
      // 
      this.rdbVertexNormal.Location = new System.Drawing.Point(32, 22);
      this.rdbVertexNormal.Name = "rdbVertexNormal";
      this.rdbVertexNormal.Size = new System.Drawing.Size(132, 17);
      this.rdbVertexNormal.TabIndex = 1;
      this.rdbVertexNormal.Text = "Vertex normal direction";
      this.rdbVertexNormal.UseVisualStyleBackColor = true;
      // 
      // SurfaceAlignCotrol
      // 
      this.Controls.Add(this.groupBox1);
      this.Name = "SurfaceAlignCotrol";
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
  /// Adds exactly one table per call, so calling twice on one DataSet throws on the duplicate name
  /// before the base is reached.
  /// </summary>
  public override void SaveCustomSettings(System.Data.DataSet ds)
  {
    DataTable dt = new DataTable("SurfaceAlignCotrol");
    ds.Tables.Add(dt);
    dt.Columns.Add(new System.Data.DataColumn("rdbVertexNormal", typeof(System.Boolean)));
    dt.Columns.Add(new System.Data.DataColumn("rdbView", typeof(System.Boolean)));

    System.Data.DataRow dr = dt.NewRow();
    dt.Rows.Add(dr);
    dr["rdbVertexNormal"] = this.rdbVertexNormal.Checked;
    dr["rdbView"] = this.rdbView.Checked;

    base.SaveCustomSettings(ds);
  }
  public override void LoadCustomSettings(DataSet ds)
  {
    try
    {
      DataTable dt = ds.Tables["SurfaceAlignCotrol"];
      if (dt != null)
      {
        // Reads only the first row. A saved row with both values false leaves both buttons
        // unchecked. A missing row or column, or a DBNull value, is caught below and skips
        // base.LoadCustomSettings.
        DataRow dr = dt.Rows[0];
        this.rdbVertexNormal.Checked = (bool)dr["rdbVertexNormal"];
        this.rdbView.Checked = (bool)dr["rdbView"];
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
