/*
 * Asks the user for a new, unused transform name and whether to save the current or the saved
 * transform. The constructor fills the list box from the given names, and picking an entry copies
 * it into the text box. OK accepts the trimmed name only if it is not empty and differs, ignoring
 * case, from every trimmed existing name. The caller reads selectedName and SaveCurrentTransform
 * after an OK result.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
  /// <summary>
  /// Dialog for saving a transform to the list under a new name.
  /// </summary>
  public class SaveTransformToListDialog : FrontOperationForm
  {
    private Button btnOK;
    private Button btnCancel;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private GroupBox groupBox1;
    private Label label1;
    private RadioButton rdbSaveSaved;
    private RadioButton rdbSaveCurrent;
    private TextBox txtTransformName;
    /// <summary>
    /// Set only by a successful OK click, so it stays null after Cancel.
    /// </summary>
    public string selectedName;
    private ListBox listBxNames;
    /// <summary>
    /// Shown in the list box in the same order, so a list box index is also an index here; the
    /// duplicate check also reads it.
    /// </summary>
    private ArrayList names;

    public bool SaveCurrentTransform
    {
      // True unless the user picks the saved-transform option, because the current option starts
      // checked.
      get { return this.rdbSaveCurrent.Checked; }
    }

    //
    // Constructor
    //
    public SaveTransformToListDialog(ArrayList names, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
      : base(graphicWindow, parentForm)
    {
      // The controls must exist before the list box can be filled below.
      InitializeComponent();

      this.names = names;
      foreach (string name in this.names)
      {
        this.listBxNames.Items.Add(name);
      }

      // Runs after the list is filled; ScaleUI itself is overridden to do nothing here.
      base.ScaleUI_Core();
    }

    protected override void ScaleUI()
    {
    }

    //
    // Cleanup resources
    //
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
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.listBxNames = new System.Windows.Forms.ListBox();
      this.rdbSaveSaved = new System.Windows.Forms.RadioButton();
      this.rdbSaveCurrent = new System.Windows.Forms.RadioButton();
      this.txtTransformName = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(155, 361);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(67, 27);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "OK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(41, 361);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(67, 27);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.listBxNames);
      this.groupBox1.Controls.Add(this.rdbSaveSaved);
      this.groupBox1.Controls.Add(this.rdbSaveCurrent);
      this.groupBox1.Controls.Add(this.txtTransformName);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Location = new System.Drawing.Point(2, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(263, 357);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      // 
      // listBxNames
      // 
      this.listBxNames.BackColor = System.Drawing.Color.Silver;
      this.listBxNames.FormattingEnabled = true;
      this.listBxNames.Location = new System.Drawing.Point(12, 115);
      this.listBxNames.Name = "listBxNames";
      this.listBxNames.Size = new System.Drawing.Size(240, 212);
      this.listBxNames.TabIndex = 7;
      this.listBxNames.SelectedIndexChanged += new System.EventHandler(this.listBxNames_SelectedIndexChanged);
      // 
      // rdbSaveSaved
      // 
      this.rdbSaveSaved.Location = new System.Drawing.Point(12, 33);
      this.rdbSaveSaved.Name = "rdbSaveSaved";
      this.rdbSaveSaved.Size = new System.Drawing.Size(167, 21);
      this.rdbSaveSaved.TabIndex = 6;
      this.rdbSaveSaved.Text = "Save saved transform";
      this.rdbSaveSaved.UseVisualStyleBackColor = true;
      // 
      // rdbSaveCurrent
      // 
      this.rdbSaveCurrent.Checked = true;
      this.rdbSaveCurrent.Location = new System.Drawing.Point(12, 14);
      this.rdbSaveCurrent.Name = "rdbSaveCurrent";
      this.rdbSaveCurrent.Size = new System.Drawing.Size(174, 21);
      this.rdbSaveCurrent.TabIndex = 5;
      this.rdbSaveCurrent.TabStop = true;
      this.rdbSaveCurrent.Text = "Save current transform";
      this.rdbSaveCurrent.UseVisualStyleBackColor = true;
      // 
      // txtTransformName
      // 
      this.txtTransformName.BackColor = System.Drawing.Color.Gainsboro;
      this.txtTransformName.ForeColor = System.Drawing.Color.Black;
      this.txtTransformName.Location = new System.Drawing.Point(13, 85);
      this.txtTransformName.Name = "txtTransformName";
      this.txtTransformName.Size = new System.Drawing.Size(239, 20);
      this.txtTransformName.TabIndex = 1;
      this.txtTransformName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTransformName_KeyPress);
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(22, 63);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(112, 19);
      this.label1.TabIndex = 3;
      this.label1.Text = "Transform Name";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // SaveTransformToListDialog
      // 
      this.AcceptButton = this.btnOK;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(274, 397);
      this.ControlBox = false;
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.ForeColor = System.Drawing.Color.Black;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "SaveTransformToListDialog";
      this.Text = "  Save Transform to List";
      this.Load += new System.EventHandler(this.SaveTransformToListDialog_Load);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    private void btnOK_Click(object sender, EventArgs e)
    {
      string name = this.txtTransformName.Text.Trim();
      if (name != string.Empty)
      {
        foreach (string nam in this.names)
        {
          // Both sides are trimmed and compared without case, so typing "walk" when " Walk "
          // exists is rejected.
          if (string.Compare(nam.Trim(), name, true) == 0)
          {
            //
            // Name used error
            //
            MessageBox.Show("The selected name has been used.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Selecting the rejected text lets the user type over it at once.
            this.txtTransformName.SelectAll();
            this.txtTransformName.Focus();

            return;
          }
        }

        //
        // All clear
        //
        this.selectedName = name;
        // Setting DialogResult closes the modal dialog with OK.
        this.DialogResult = DialogResult.OK;
      }
      else
      {
        //
        // The text is empty
        //
        MessageBox.Show("Name field can not be empty.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);

        this.txtTransformName.Focus();
      }
    }

    //
    // "Cancel" button clicked
    //
    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
    }

    private void SaveTransformToListDialog_Load(object sender, System.EventArgs e)
    {
      this.txtTransformName.Focus();
    }

    private void txtTransformName_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Keeps letters, digits, underscore, space, hyphen and control keys such as Backspace; any
      // other typed character is swallowed by setting Handled.
      if (!Char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != '_' && !Char.IsControl(e.KeyChar) && e.KeyChar != ' ' && e.KeyChar != '-')
      {
        e.Handled = true;
      }
    }

    private void listBxNames_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.listBxNames.SelectedIndices != null && this.listBxNames.SelectedIndices.Count > 0)
      {
        int index = this.listBxNames.SelectedIndices[0];
        // Guards against an index beyond the end of the names list.
        if (index > -1 && index < this.names.Count)
        {
          this.txtTransformName.Text =(string) this.names[index];
        }
      }
    }
  }
}
