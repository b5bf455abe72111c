/*
 * Option panel for a two-point tube tool that exposes three checkboxes as read/write boolean
 * properties. SetControlVisible switches between two layouts: the normal and spline checkboxes for
 * one mode, the tangent space checkbox for the other. Saving and loading custom settings defer to
 * the base ToolOptionControl, and load failures are swallowed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using LanlaNor;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public class TwoPointTubeOptionCotrol : ToolOptionControl
    {
        private System.Windows.Forms.CheckBox cbxSpline;
        private System.Windows.Forms.CheckBox cbxNormal;
        private System.Windows.Forms.Panel panel1;
        private CheckBox cbxUsingSplineTangentSpaceMatrix;
        private GroupBox groupBox1;

        public bool RespectSnappingPointNormal
        {
            get
            {
                return cbxNormal.Checked;
            }
            set
            {
                cbxNormal.Checked = value;
            }
        }
        /// <summary>
        /// Defaults to true because the designer starts cbxSpline checked; the other two checkboxes
        /// start unchecked.
        /// </summary>
        public bool CreateSpline
        {
            get
            {
                return cbxSpline.Checked;
            }
            set
            {
                cbxSpline.Checked = value;
            }
        }
        public bool UsingSplineTangentSpaceMatrix
        {
            get { return cbxUsingSplineTangentSpaceMatrix.Checked; }
            set { cbxUsingSplineTangentSpaceMatrix.Checked = value; }
        }
        public TwoPointTubeOptionCotrol()
        {
            InitializeComponent();
          
        }       
     
       

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (oy != null)
                {
                    oy.Dispose();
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbxUsingSplineTangentSpaceMatrix = new System.Windows.Forms.CheckBox();
            this.cbxNormal = new System.Windows.Forms.CheckBox();
            this.cbxSpline = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 105);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbxUsingSplineTangentSpaceMatrix);
            this.panel1.Controls.Add(this.cbxNormal);
            this.panel1.Controls.Add(this.cbxSpline);
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(194, 84);
            this.panel1.TabIndex = 2;
            // 
            // cbxUsingSplineTangentSpaceMatrix
            // 
            this.cbxUsingSplineTangentSpaceMatrix.AutoSize = true;
            this.cbxUsingSplineTangentSpaceMatrix.Location = new System.Drawing.Point(8, 33);
            this.cbxUsingSplineTangentSpaceMatrix.Name = "cbxUsingSplineTangentSpaceMatrix";
            this.cbxUsingSplineTangentSpaceMatrix.Size = new System.Drawing.Size(80, 17);
            this.cbxUsingSplineTangentSpaceMatrix.TabIndex = 2;
            this.cbxUsingSplineTangentSpaceMatrix.Text = "checkBox1";
            this.cbxUsingSplineTangentSpaceMatrix.UseVisualStyleBackColor = true;
            // 
            // cbxNormal
            // 
            this.cbxNormal.AutoSize = true;
            this.cbxNormal.Location = new System.Drawing.Point(8, 16);
            this.cbxNormal.Name = "cbxNormal";
            this.cbxNormal.Size = new System.Drawing.Size(172, 17);
            this.cbxNormal.TabIndex = 0;
            this.cbxNormal.Text = "Respect snapping point normal";
            this.cbxNormal.UseVisualStyleBackColor = true;
            // 
            // cbxSpline
            // 
            this.cbxSpline.AutoSize = true;
            this.cbxSpline.Checked = true;
            this.cbxSpline.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSpline.Location = new System.Drawing.Point(8, 49);
            this.cbxSpline.Name = "cbxSpline";
            this.cbxSpline.Size = new System.Drawing.Size(87, 17);
            this.cbxSpline.TabIndex = 1;
            this.cbxSpline.Text = "Create spline";
            this.cbxSpline.UseVisualStyleBackColor = true;
            // 
            // TwoPointTubeOptionCotrol
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "TwoPointTubeOptionCotrol";
            this.Size = new System.Drawing.Size(200, 108);
            this.groupBox1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion



        /// <summary>
        /// The argument drives visibility in opposite directions, so exactly one layout shows. True
        /// shows cbxNormal and cbxSpline and hides the tangent space checkbox; false does the
        /// reverse. Hidden checkboxes keep their state, so their properties still return it.
        /// </summary>
        public void SetControlVisible(bool isSplineFromSnapPts)
        {
            cbxNormal.Visible = isSplineFromSnapPts;
            cbxSpline.Visible = isSplineFromSnapPts;
            cbxUsingSplineTangentSpaceMatrix.Visible = !isSplineFromSnapPts;
        }
        public override void BeforeTranferToToolDialog()
        {

        }
        public override void AfterTranferToToolDialog()
        {

        }

        public override void SaveCustomSettings(DataSet ds)
        {
            base.SaveCustomSettings(ds);
        }
        /// <summary>
        /// Any exception from the base load is caught here and does not reach the caller. It is
        /// shown in a message box only when AbstractGraphicWindow.DebugingStatic is set.
        /// </summary>
        public override void LoadCustomSettings(DataSet ds)
        {
            try
            {
                base.LoadCustomSettings(ds);
            }
            catch (Exception ex)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }
    }
}
