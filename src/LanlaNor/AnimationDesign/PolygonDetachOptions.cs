/*
 * Shows a small dialog with five radio buttons that choose where detached or duplicated polygons
 * go, and remembers the last confirmed choice across openings in a static field. The constructor
 * hides some of the buttons depending on a static flag and on its own argument, then checks either
 * the remembered button or a fallback. The OK handler stores the checked button's index before
 * closing with OK. Callers then read the four BreakInto properties; when all four are false, the
 * stay choice was made.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Where detached or duplicated polygons go: staying in their component, into one new object,
    /// one new object per connected part, one new component, or one new component per part.
    /// The component choices are hidden while the mesh hierarchy UI is hidden, and the per-part
    /// choices while the simple option (kept in the preferences) is on.
    /// </summary>
    public class PolygonDetachOptions : FrontOperationForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private GroupBox groupBox1;
        private RadioButton rdbStay;
        private RadioButton rdbOneObject;
        private RadioButton rdbObjects;
        private RadioButton rdbOneComponent;
        private RadioButton rdbComponents;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Read only in the constructor, so a change takes effect the next time the dialog opens.
        /// </summary>
        public static bool PolygonDetachOptionUseSimpleOption = false;
        /// <summary>
        /// The last confirmed choice, 0 (stay) to 4 (components), shown again on the next open.
        /// </summary>
        private static int lastChoice = 1;

        /// <summary>
        /// Only one radio button in the group is checked at a time, so at most one of these is
        /// true. None of them covers the stay choice.
        /// </summary>
        public bool BreakIntoOneObject { get { return rdbOneObject.Checked; } }
        public bool BreakIntoObjects { get { return rdbObjects.Checked; } }
        public bool BreakIntoOneComponent { get { return rdbOneComponent.Checked; } }
        public bool BreakIntoComponents { get { return rdbComponents.Checked; } }

        public PolygonDetachOptions(string title, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, bool meshHierarchyModeUIHidden)
            : base(graphicWindow, parentForm)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.Text = title;
            // The order of these two parallel arrays must match the index meaning of lastChoice
            // and the array in btnOK_Click. For example, with the simple option on and the
            // hierarchy UI hidden, shown is {true, true, false, false, false}, so a remembered 3
            // falls back to 1.
            RadioButton[] rdbs = new RadioButton[] { rdbStay, rdbOneObject, rdbObjects, rdbOneComponent, rdbComponents };
            bool[] shown = new bool[] { true, true, !PolygonDetachOptionUseSimpleOption, !meshHierarchyModeUIHidden,
                !PolygonDetachOptionUseSimpleOption && !meshHierarchyModeUIHidden };
            for (int i = 0; i < rdbs.Length; i++)
            {
                rdbs[i].Visible = shown[i];
            }
            // A remembered choice that is hidden now falls back to one new object.
            rdbs[shown[lastChoice] ? lastChoice : 1].Checked = true;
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

        /// <summary>
        /// OK has no DialogResult of its own, so btnOK_Click must set it. With ControlBox off, the
        /// dialog closes only through OK, Cancel or Escape.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbStay = new System.Windows.Forms.RadioButton();
            this.rdbOneObject = new System.Windows.Forms.RadioButton();
            this.rdbObjects = new System.Windows.Forms.RadioButton();
            this.rdbOneComponent = new System.Windows.Forms.RadioButton();
            this.rdbComponents = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(164, 152);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(67, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(29, 152);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbStay);
            this.groupBox1.Controls.Add(this.rdbOneObject);
            this.groupBox1.Controls.Add(this.rdbObjects);
            this.groupBox1.Controls.Add(this.rdbOneComponent);
            this.groupBox1.Controls.Add(this.rdbComponents);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(240, 140);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // rdbStay
            // 
            this.rdbStay.Location = new System.Drawing.Point(12, 19);
            this.rdbStay.Name = "rdbStay";
            this.rdbStay.Size = new System.Drawing.Size(220, 17);
            this.rdbStay.TabIndex = 0;
            this.rdbStay.Text = "Keep in the source component";
            this.rdbStay.UseVisualStyleBackColor = true;
            // 
            // rdbOneObject
            // 
            this.rdbOneObject.Location = new System.Drawing.Point(12, 42);
            this.rdbOneObject.Name = "rdbOneObject";
            this.rdbOneObject.Size = new System.Drawing.Size(220, 17);
            this.rdbOneObject.TabIndex = 1;
            this.rdbOneObject.Text = "Into one new object";
            this.rdbOneObject.UseVisualStyleBackColor = true;
            // 
            // rdbObjects
            // 
            this.rdbObjects.Location = new System.Drawing.Point(12, 65);
            this.rdbObjects.Name = "rdbObjects";
            this.rdbObjects.Size = new System.Drawing.Size(220, 17);
            this.rdbObjects.TabIndex = 2;
            this.rdbObjects.Text = "Into new objects (one per part)";
            this.rdbObjects.UseVisualStyleBackColor = true;
            // 
            // rdbOneComponent
            // 
            this.rdbOneComponent.Location = new System.Drawing.Point(12, 88);
            this.rdbOneComponent.Name = "rdbOneComponent";
            this.rdbOneComponent.Size = new System.Drawing.Size(220, 17);
            this.rdbOneComponent.TabIndex = 3;
            this.rdbOneComponent.Text = "Into one new mesh";
            this.rdbOneComponent.UseVisualStyleBackColor = true;
            // 
            // rdbComponents
            // 
            this.rdbComponents.Location = new System.Drawing.Point(12, 111);
            this.rdbComponents.Name = "rdbComponents";
            this.rdbComponents.Size = new System.Drawing.Size(220, 17);
            this.rdbComponents.TabIndex = 4;
            this.rdbComponents.Text = "Into new meshes (one per part)";
            this.rdbComponents.UseVisualStyleBackColor = true;
            // 
            // PolygonDetachOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(262, 190);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "PolygonDetachOptions";
            this.Text = "  Polygon Detach Options";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Uses the same order as the constructor. The loop does not break, so the last checked
            // index wins.
            RadioButton[] rdbs = new RadioButton[] { rdbStay, rdbOneObject, rdbObjects, rdbOneComponent, rdbComponents };
            for (int i = 0; i < rdbs.Length; i++)
            {
                if (rdbs[i].Checked)
                {
                    lastChoice = i;
                }
            }
            // Cancel never reaches here, so cancelling leaves lastChoice unchanged.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
