/*
 * Builds a small panel for skin envelopes. An outer group box holds a "Show all envelopes" check
 * box and three button groups: copy/paste, reset, and apply, each with a single and an "All"
 * variant. The constructor lays out the controls, registers the panel with the main form, keeps
 * the owning skin control and hides itself. Paste and Paste All start disabled.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public class SkinEnvelopeCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Casts the main form's graphic window on every read, so it only works once the
        /// constructor has stored mainForm.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        private AnimationDesignForm mainForm;
        private SkinModControl parent;
        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.CheckBox cbxShowAll;
        public System.Windows.Forms.Button btnReset;
        public System.Windows.Forms.Button btnResetAll;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.Button btnApply;
        public System.Windows.Forms.Button btnApplyAll;
        private System.Windows.Forms.GroupBox groupBox3;
        public System.Windows.Forms.Button btnCopy;
        public System.Windows.Forms.Button btnPasteAll;
        public System.Windows.Forms.Button btnPaste;

        private System.ComponentModel.Container components;

        /// <summary>
        /// The parent is the SkinModControl that creates this panel and places it inside its
        /// parameter group box.
        /// </summary>
        public SkinEnvelopeCtrl(AnimationDesignForm mainForm, SkinModControl parent)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.mainForm = mainForm;
            // Runs after mainForm is assigned because the call goes through that field.
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            // Starts hidden, so it stays invisible in the parent's shared parameter area until
            // something sets Visible.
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnPaste = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnPasteAll = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnApplyAll = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnResetAll = new System.Windows.Forms.Button();
            this.cbxShowAll = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.groupBox3);
            this.gbxMain.Controls.Add(this.groupBox2);
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.cbxShowAll);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 208);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnApply);
            this.groupBox2.Controls.Add(this.btnApplyAll);
            this.groupBox2.Location = new System.Drawing.Point(8, 152);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(176, 48);
            this.groupBox2.TabIndex = 140;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Apply Envelope Effect";
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(8, 16);
            this.btnApply.Name = "btnApply";
            this.btnApply.TabIndex = 137;
            this.btnApply.Text = "Apply";
            // 
            // btnApplyAll
            // 
            this.btnApplyAll.Location = new System.Drawing.Point(96, 16);
            this.btnApplyAll.Name = "btnApplyAll";
            this.btnApplyAll.Size = new System.Drawing.Size(72, 23);
            this.btnApplyAll.TabIndex = 138;
            this.btnApplyAll.Text = "Apply All";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnReset);
            this.groupBox1.Controls.Add(this.btnResetAll);
            this.groupBox1.Location = new System.Drawing.Point(8, 96);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(176, 48);
            this.groupBox1.TabIndex = 139;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Reset Envelope";
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(8, 16);
            this.btnReset.Name = "btnReset";
            this.btnReset.TabIndex = 137;
            this.btnReset.Text = "Reset";
            // 
            // btnResetAll
            // 
            this.btnResetAll.Location = new System.Drawing.Point(96, 16);
            this.btnResetAll.Name = "btnResetAll";
            this.btnResetAll.Size = new System.Drawing.Size(72, 23);
            this.btnResetAll.TabIndex = 138;
            this.btnResetAll.Text = "Reset All";
            // 
            // cbxShowAll
            // 
            this.cbxShowAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxShowAll.Location = new System.Drawing.Point(32, 12);
            this.cbxShowAll.Name = "cbxShowAll";
            this.cbxShowAll.Size = new System.Drawing.Size(136, 24);
            this.cbxShowAll.TabIndex = 136;
            this.cbxShowAll.Text = "Show all envelopes";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnPaste);
            this.groupBox3.Controls.Add(this.btnCopy);
            this.groupBox3.Controls.Add(this.btnPasteAll);
            this.groupBox3.Location = new System.Drawing.Point(8, 40);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(176, 48);
            this.groupBox3.TabIndex = 141;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Copy Paste Envelope";
            // 
            // btnPaste
            // 
            this.btnPaste.Enabled = false;
            this.btnPaste.Location = new System.Drawing.Point(58, 16);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(48, 23);
            this.btnPaste.TabIndex = 139;
            this.btnPaste.Text = "Paste";
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(5, 16);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(48, 23);
            this.btnCopy.TabIndex = 137;
            this.btnCopy.Text = "Copy";
            // 
            // btnPasteAll
            // 
            this.btnPasteAll.Enabled = false;
            this.btnPasteAll.Location = new System.Drawing.Point(107, 16);
            this.btnPasteAll.Name = "btnPasteAll";
            this.btnPasteAll.Size = new System.Drawing.Size(64, 23);
            this.btnPasteAll.TabIndex = 138;
            this.btnPasteAll.Text = "Paste All";
            // 
            // SkinEnvelopeCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "SkinEnvelopeCtrl";
            this.Size = new System.Drawing.Size(192, 208);
            this.gbxMain.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
