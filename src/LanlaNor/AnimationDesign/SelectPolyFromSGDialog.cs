/*
 * Shows a grid of 32 toggle buttons, one for each possible smooth group, and lets the user pick
 * among the groups the caller supplies. It reports the picked group indices and an add, remove or
 * toggle mode. The constructor stores the caller's index list. The Load handler then maps the
 * designer's checkboxes into the btns array in numeric order, hides every button and shows only
 * those whose indices were supplied. After a modal run, the caller reads DialogResult,
 * SelectedIndices and the three mode flags, which btnOK_Click sets from the modifier keys held
 * when OK is pressed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace LanlaNor.AnimationDesign
{
    public class SelectPolyFromSGDialog : LanlaNor.FrontOperationForm
    {
        private Button btnOK;
        private Button btnCancel;
        public CheckBox cbxSG32;
        public CheckBox cbxSG31;
        public CheckBox cbxSG30;
        public CheckBox cbxSG29;
        public CheckBox cbxSG28;
        public CheckBox cbxSG27;
        public CheckBox cbxSG26;
        public CheckBox cbxSG25;
        public CheckBox cbxSG24;
        public CheckBox cbxSG23;
        public CheckBox cbxSG22;
        public CheckBox cbxSG21;
        public CheckBox cbxSG20;
        public CheckBox cbxSG19;
        public CheckBox cbxSG18;
        public CheckBox cbxSG17;
        public CheckBox cbxSG16;
        public CheckBox cbxSG15;
        public CheckBox cbxSG14;
        public CheckBox cbxSG13;
        public CheckBox cbxSG12;
        public CheckBox cbxSG11;
        public CheckBox cbxSG10;
        public CheckBox cbxSG9;
        public CheckBox cbxSG8;
        public CheckBox cbxSG7;
        public CheckBox cbxSG6;
        public CheckBox cbxSG5;
        public CheckBox cbxSG4;
        public CheckBox cbxSG3;
        public CheckBox cbxSG2;
        public CheckBox cbxSG1;
        private Panel panel1;
        private GroupBox groupBox1;
        // Required designer variable.
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Builds a new list on each read, holding the zero-based positions of buttons that are
        /// both enabled and checked. For example, with supplied indices {0, 4} and only the button
        /// labelled "5" pressed, it returns [4]. It depends on btns having been filled by the Load
        /// handler.
        /// </summary>
        public ArrayList SelectedIndices
        {
            get
            {
                ArrayList returnArrayList = new ArrayList();
                for (int i = 0; i < btns.Length; i++)
                {
                    // The Enabled test is needed because the Load handler leaves every unsupplied
                    // button checked, so without it all hidden groups would be reported as
                    // selected.
                    if (btns[i].Enabled && btns[i].Checked)
                    {
                        returnArrayList.Add(i);
                    }
                }
                return returnArrayList;
            }
        }
        /// <summary>
        /// Selection mode flags written only by btnOK_Click; at most one is true, and all three
        /// stay false when OK is pressed with no modifier held.
        /// </summary>
        public bool remove = false;
        public bool add = false;
        public bool toggle = false;
        /// <summary>
        /// Slot i holds the checkbox for group i+1 once the Load handler has run, so every index in
        /// smoothIndices must lie in 0 to 31.
        /// </summary>
        private CheckBox[] btns = new CheckBox[32];
        /// <summary>
        /// These flags are set by the form's KeyDown and KeyUp handlers, and btnOK_Click refreshes
        /// them from the current modifier state and reads them when the dialog is confirmed.
        /// </summary>
        private bool Key_Ctrl_Down = false;
        private bool Key_Shift_Down = false;
        /// <summary>
        /// Zero-based group indices supplied by the caller; the Load handler shows one button per
        /// entry, and a duplicate entry only reconfigures the same button again.
        /// </summary>
        private System.Collections.ArrayList smoothIndices;

        public SelectPolyFromSGDialog(ArrayList smoothIndices, BaseGraphicWindow graphicWindow, LanlaNor.FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            this.canAlterBackColor = false;
            this.smoothIndices = smoothIndices;
            CheckBoxTwin.Create( new System.Windows.Forms.Control[] { this.btnCancel, this.btnOK });
            this.Shown += new System.EventHandler(SelectPolyFromSGDialog_Shown);
            this.ScaleUI_Core();
        }
        private void SelectPolyFromSGDialog_Shown(object sender, EventArgs e)
        {
        }
        protected override void ScaleUI()
        {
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
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.cbxSG1 = new System.Windows.Forms.CheckBox();
            this.cbxSG7 = new System.Windows.Forms.CheckBox();
            this.cbxSG3 = new System.Windows.Forms.CheckBox();
            this.cbxSG6 = new System.Windows.Forms.CheckBox();
            this.cbxSG5 = new System.Windows.Forms.CheckBox();
            this.cbxSG12 = new System.Windows.Forms.CheckBox();
            this.cbxSG4 = new System.Windows.Forms.CheckBox();
            this.cbxSG13 = new System.Windows.Forms.CheckBox();
            this.cbxSG11 = new System.Windows.Forms.CheckBox();
            this.cbxSG20 = new System.Windows.Forms.CheckBox();
            this.cbxSG15 = new System.Windows.Forms.CheckBox();
            this.cbxSG8 = new System.Windows.Forms.CheckBox();
            this.cbxSG18 = new System.Windows.Forms.CheckBox();
            this.cbxSG22 = new System.Windows.Forms.CheckBox();
            this.cbxSG14 = new System.Windows.Forms.CheckBox();
            this.cbxSG21 = new System.Windows.Forms.CheckBox();
            this.cbxSG19 = new System.Windows.Forms.CheckBox();
            this.cbxSG32 = new System.Windows.Forms.CheckBox();
            this.cbxSG31 = new System.Windows.Forms.CheckBox();
            this.cbxSG30 = new System.Windows.Forms.CheckBox();
            this.cbxSG29 = new System.Windows.Forms.CheckBox();
            this.cbxSG17 = new System.Windows.Forms.CheckBox();
            this.cbxSG28 = new System.Windows.Forms.CheckBox();
            this.cbxSG16 = new System.Windows.Forms.CheckBox();
            this.cbxSG27 = new System.Windows.Forms.CheckBox();
            this.cbxSG26 = new System.Windows.Forms.CheckBox();
            this.cbxSG25 = new System.Windows.Forms.CheckBox();
            this.cbxSG24 = new System.Windows.Forms.CheckBox();
            this.cbxSG23 = new System.Windows.Forms.CheckBox();
            this.cbxSG10 = new System.Windows.Forms.CheckBox();
            this.cbxSG9 = new System.Windows.Forms.CheckBox();
            this.cbxSG2 = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(156, 160);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 27);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbxSG1
            // 
            this.cbxSG1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG1.Checked = true;
            this.cbxSG1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG1.Location = new System.Drawing.Point(10, 8);
            this.cbxSG1.Name = "cbxSG1";
            this.cbxSG1.Size = new System.Drawing.Size(38, 23);
            this.cbxSG1.TabIndex = 178;
            this.cbxSG1.Text = "1";
            this.cbxSG1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG1.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG7
            // 
            this.cbxSG7.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG7.Checked = true;
            this.cbxSG7.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG7.Location = new System.Drawing.Point(247, 8);
            this.cbxSG7.Name = "cbxSG7";
            this.cbxSG7.Size = new System.Drawing.Size(39, 23);
            this.cbxSG7.TabIndex = 152;
            this.cbxSG7.Text = "7";
            this.cbxSG7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG7.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG3
            // 
            this.cbxSG3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG3.Checked = true;
            this.cbxSG3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG3.Location = new System.Drawing.Point(89, 8);
            this.cbxSG3.Name = "cbxSG3";
            this.cbxSG3.Size = new System.Drawing.Size(38, 23);
            this.cbxSG3.TabIndex = 148;
            this.cbxSG3.Text = "3";
            this.cbxSG3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG3.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG6
            // 
            this.cbxSG6.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG6.Checked = true;
            this.cbxSG6.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG6.Location = new System.Drawing.Point(208, 8);
            this.cbxSG6.Name = "cbxSG6";
            this.cbxSG6.Size = new System.Drawing.Size(38, 23);
            this.cbxSG6.TabIndex = 151;
            this.cbxSG6.Text = "6";
            this.cbxSG6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG6.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG5
            // 
            this.cbxSG5.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG5.Checked = true;
            this.cbxSG5.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG5.Location = new System.Drawing.Point(168, 8);
            this.cbxSG5.Name = "cbxSG5";
            this.cbxSG5.Size = new System.Drawing.Size(39, 23);
            this.cbxSG5.TabIndex = 150;
            this.cbxSG5.Text = "5";
            this.cbxSG5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG5.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG12
            // 
            this.cbxSG12.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG12.Checked = true;
            this.cbxSG12.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG12.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG12.Location = new System.Drawing.Point(168, 32);
            this.cbxSG12.Name = "cbxSG12";
            this.cbxSG12.Size = new System.Drawing.Size(39, 23);
            this.cbxSG12.TabIndex = 157;
            this.cbxSG12.Text = "12";
            this.cbxSG12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG12.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG4
            // 
            this.cbxSG4.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG4.Checked = true;
            this.cbxSG4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG4.Location = new System.Drawing.Point(129, 8);
            this.cbxSG4.Name = "cbxSG4";
            this.cbxSG4.Size = new System.Drawing.Size(38, 23);
            this.cbxSG4.TabIndex = 149;
            this.cbxSG4.Text = "4";
            this.cbxSG4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG4.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG13
            // 
            this.cbxSG13.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG13.Checked = true;
            this.cbxSG13.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG13.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG13.Location = new System.Drawing.Point(208, 32);
            this.cbxSG13.Name = "cbxSG13";
            this.cbxSG13.Size = new System.Drawing.Size(38, 23);
            this.cbxSG13.TabIndex = 158;
            this.cbxSG13.Text = "13";
            this.cbxSG13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG13.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG11
            // 
            this.cbxSG11.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG11.Checked = true;
            this.cbxSG11.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG11.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG11.Location = new System.Drawing.Point(129, 32);
            this.cbxSG11.Name = "cbxSG11";
            this.cbxSG11.Size = new System.Drawing.Size(38, 23);
            this.cbxSG11.TabIndex = 156;
            this.cbxSG11.Text = "11";
            this.cbxSG11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG11.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG20
            // 
            this.cbxSG20.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG20.Checked = true;
            this.cbxSG20.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG20.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG20.Location = new System.Drawing.Point(208, 56);
            this.cbxSG20.Name = "cbxSG20";
            this.cbxSG20.Size = new System.Drawing.Size(38, 24);
            this.cbxSG20.TabIndex = 165;
            this.cbxSG20.Text = "20";
            this.cbxSG20.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG20.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG15
            // 
            this.cbxSG15.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG15.Checked = true;
            this.cbxSG15.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG15.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG15.Location = new System.Drawing.Point(10, 56);
            this.cbxSG15.Name = "cbxSG15";
            this.cbxSG15.Size = new System.Drawing.Size(38, 24);
            this.cbxSG15.TabIndex = 160;
            this.cbxSG15.Text = "15";
            this.cbxSG15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG15.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG8
            // 
            this.cbxSG8.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG8.Checked = true;
            this.cbxSG8.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG8.Location = new System.Drawing.Point(10, 32);
            this.cbxSG8.Name = "cbxSG8";
            this.cbxSG8.Size = new System.Drawing.Size(38, 23);
            this.cbxSG8.TabIndex = 153;
            this.cbxSG8.Text = "8";
            this.cbxSG8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG8.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG18
            // 
            this.cbxSG18.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG18.Checked = true;
            this.cbxSG18.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG18.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG18.Location = new System.Drawing.Point(129, 56);
            this.cbxSG18.Name = "cbxSG18";
            this.cbxSG18.Size = new System.Drawing.Size(38, 24);
            this.cbxSG18.TabIndex = 163;
            this.cbxSG18.Text = "18";
            this.cbxSG18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG18.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG22
            // 
            this.cbxSG22.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG22.Checked = true;
            this.cbxSG22.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG22.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG22.Location = new System.Drawing.Point(10, 81);
            this.cbxSG22.Name = "cbxSG22";
            this.cbxSG22.Size = new System.Drawing.Size(38, 23);
            this.cbxSG22.TabIndex = 167;
            this.cbxSG22.Text = "22";
            this.cbxSG22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG22.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG14
            // 
            this.cbxSG14.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG14.Checked = true;
            this.cbxSG14.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG14.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG14.Location = new System.Drawing.Point(247, 32);
            this.cbxSG14.Name = "cbxSG14";
            this.cbxSG14.Size = new System.Drawing.Size(39, 23);
            this.cbxSG14.TabIndex = 159;
            this.cbxSG14.Text = "14";
            this.cbxSG14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG14.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG21
            // 
            this.cbxSG21.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG21.Checked = true;
            this.cbxSG21.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG21.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG21.Location = new System.Drawing.Point(247, 56);
            this.cbxSG21.Name = "cbxSG21";
            this.cbxSG21.Size = new System.Drawing.Size(39, 24);
            this.cbxSG21.TabIndex = 166;
            this.cbxSG21.Text = "21";
            this.cbxSG21.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG21.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG19
            // 
            this.cbxSG19.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG19.Checked = true;
            this.cbxSG19.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG19.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG19.Location = new System.Drawing.Point(168, 56);
            this.cbxSG19.Name = "cbxSG19";
            this.cbxSG19.Size = new System.Drawing.Size(39, 24);
            this.cbxSG19.TabIndex = 164;
            this.cbxSG19.Text = "19";
            this.cbxSG19.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG19.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG32
            // 
            this.cbxSG32.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG32.Checked = true;
            this.cbxSG32.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG32.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG32.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG32.Location = new System.Drawing.Point(129, 105);
            this.cbxSG32.Name = "cbxSG32";
            this.cbxSG32.Size = new System.Drawing.Size(38, 23);
            this.cbxSG32.TabIndex = 177;
            this.cbxSG32.Text = "32";
            this.cbxSG32.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG32.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG31
            // 
            this.cbxSG31.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG31.Checked = true;
            this.cbxSG31.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG31.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG31.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG31.Location = new System.Drawing.Point(89, 105);
            this.cbxSG31.Name = "cbxSG31";
            this.cbxSG31.Size = new System.Drawing.Size(38, 23);
            this.cbxSG31.TabIndex = 176;
            this.cbxSG31.Text = "31";
            this.cbxSG31.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG31.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG30
            // 
            this.cbxSG30.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG30.Checked = true;
            this.cbxSG30.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG30.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG30.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG30.Location = new System.Drawing.Point(49, 105);
            this.cbxSG30.Name = "cbxSG30";
            this.cbxSG30.Size = new System.Drawing.Size(39, 23);
            this.cbxSG30.TabIndex = 175;
            this.cbxSG30.Text = "30";
            this.cbxSG30.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG30.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG29
            // 
            this.cbxSG29.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG29.Checked = true;
            this.cbxSG29.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG29.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG29.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG29.Location = new System.Drawing.Point(10, 105);
            this.cbxSG29.Name = "cbxSG29";
            this.cbxSG29.Size = new System.Drawing.Size(38, 23);
            this.cbxSG29.TabIndex = 174;
            this.cbxSG29.Text = "29";
            this.cbxSG29.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG29.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG17
            // 
            this.cbxSG17.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG17.Checked = true;
            this.cbxSG17.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG17.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG17.Location = new System.Drawing.Point(89, 56);
            this.cbxSG17.Name = "cbxSG17";
            this.cbxSG17.Size = new System.Drawing.Size(38, 24);
            this.cbxSG17.TabIndex = 162;
            this.cbxSG17.Text = "17";
            this.cbxSG17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG17.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG28
            // 
            this.cbxSG28.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG28.Checked = true;
            this.cbxSG28.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG28.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG28.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG28.Location = new System.Drawing.Point(247, 81);
            this.cbxSG28.Name = "cbxSG28";
            this.cbxSG28.Size = new System.Drawing.Size(39, 23);
            this.cbxSG28.TabIndex = 173;
            this.cbxSG28.Text = "28";
            this.cbxSG28.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG28.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG16
            // 
            this.cbxSG16.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG16.Checked = true;
            this.cbxSG16.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG16.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG16.Location = new System.Drawing.Point(49, 56);
            this.cbxSG16.Name = "cbxSG16";
            this.cbxSG16.Size = new System.Drawing.Size(39, 24);
            this.cbxSG16.TabIndex = 161;
            this.cbxSG16.Text = "16";
            this.cbxSG16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG16.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG27
            // 
            this.cbxSG27.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG27.Checked = true;
            this.cbxSG27.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG27.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG27.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG27.Location = new System.Drawing.Point(208, 81);
            this.cbxSG27.Name = "cbxSG27";
            this.cbxSG27.Size = new System.Drawing.Size(38, 23);
            this.cbxSG27.TabIndex = 172;
            this.cbxSG27.Text = "27";
            this.cbxSG27.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG27.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG26
            // 
            this.cbxSG26.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG26.Checked = true;
            this.cbxSG26.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG26.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG26.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG26.Location = new System.Drawing.Point(168, 81);
            this.cbxSG26.Name = "cbxSG26";
            this.cbxSG26.Size = new System.Drawing.Size(39, 23);
            this.cbxSG26.TabIndex = 171;
            this.cbxSG26.Text = "26";
            this.cbxSG26.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG26.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG25
            // 
            this.cbxSG25.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG25.Checked = true;
            this.cbxSG25.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG25.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG25.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG25.Location = new System.Drawing.Point(129, 81);
            this.cbxSG25.Name = "cbxSG25";
            this.cbxSG25.Size = new System.Drawing.Size(38, 23);
            this.cbxSG25.TabIndex = 170;
            this.cbxSG25.Text = "25";
            this.cbxSG25.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG25.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG24
            // 
            this.cbxSG24.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG24.Checked = true;
            this.cbxSG24.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG24.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG24.Location = new System.Drawing.Point(89, 81);
            this.cbxSG24.Name = "cbxSG24";
            this.cbxSG24.Size = new System.Drawing.Size(38, 23);
            this.cbxSG24.TabIndex = 169;
            this.cbxSG24.Text = "24";
            this.cbxSG24.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG24.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG23
            // 
            this.cbxSG23.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG23.Checked = true;
            this.cbxSG23.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG23.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG23.Location = new System.Drawing.Point(49, 81);
            this.cbxSG23.Name = "cbxSG23";
            this.cbxSG23.Size = new System.Drawing.Size(39, 23);
            this.cbxSG23.TabIndex = 168;
            this.cbxSG23.Text = "23";
            this.cbxSG23.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG23.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG10
            // 
            this.cbxSG10.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG10.Checked = true;
            this.cbxSG10.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG10.Location = new System.Drawing.Point(89, 32);
            this.cbxSG10.Name = "cbxSG10";
            this.cbxSG10.Size = new System.Drawing.Size(38, 23);
            this.cbxSG10.TabIndex = 155;
            this.cbxSG10.Text = "10";
            this.cbxSG10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG10.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG9
            // 
            this.cbxSG9.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG9.Checked = true;
            this.cbxSG9.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG9.Location = new System.Drawing.Point(49, 32);
            this.cbxSG9.Name = "cbxSG9";
            this.cbxSG9.Size = new System.Drawing.Size(39, 23);
            this.cbxSG9.TabIndex = 154;
            this.cbxSG9.Text = "9";
            this.cbxSG9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG9.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // cbxSG2
            // 
            this.cbxSG2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSG2.Checked = true;
            this.cbxSG2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxSG2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSG2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSG2.Location = new System.Drawing.Point(49, 8);
            this.cbxSG2.Name = "cbxSG2";
            this.cbxSG2.Size = new System.Drawing.Size(39, 23);
            this.cbxSG2.TabIndex = 147;
            this.cbxSG2.Text = "2";
            this.cbxSG2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSG2.CheckedChanged += new System.EventHandler(this.cbxSG1_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(50, 160);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 27);
            this.btnCancel.TabIndex = 84;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.cbxSG1);
            this.panel1.Controls.Add(this.cbxSG7);
            this.panel1.Controls.Add(this.cbxSG2);
            this.panel1.Controls.Add(this.cbxSG3);
            this.panel1.Controls.Add(this.cbxSG9);
            this.panel1.Controls.Add(this.cbxSG6);
            this.panel1.Controls.Add(this.cbxSG10);
            this.panel1.Controls.Add(this.cbxSG5);
            this.panel1.Controls.Add(this.cbxSG23);
            this.panel1.Controls.Add(this.cbxSG12);
            this.panel1.Controls.Add(this.cbxSG24);
            this.panel1.Controls.Add(this.cbxSG4);
            this.panel1.Controls.Add(this.cbxSG25);
            this.panel1.Controls.Add(this.cbxSG13);
            this.panel1.Controls.Add(this.cbxSG26);
            this.panel1.Controls.Add(this.cbxSG11);
            this.panel1.Controls.Add(this.cbxSG27);
            this.panel1.Controls.Add(this.cbxSG20);
            this.panel1.Controls.Add(this.cbxSG16);
            this.panel1.Controls.Add(this.cbxSG15);
            this.panel1.Controls.Add(this.cbxSG28);
            this.panel1.Controls.Add(this.cbxSG8);
            this.panel1.Controls.Add(this.cbxSG17);
            this.panel1.Controls.Add(this.cbxSG18);
            this.panel1.Controls.Add(this.cbxSG29);
            this.panel1.Controls.Add(this.cbxSG22);
            this.panel1.Controls.Add(this.cbxSG30);
            this.panel1.Controls.Add(this.cbxSG14);
            this.panel1.Controls.Add(this.cbxSG31);
            this.panel1.Controls.Add(this.cbxSG21);
            this.panel1.Controls.Add(this.cbxSG32);
            this.panel1.Controls.Add(this.cbxSG19);
            this.panel1.Location = new System.Drawing.Point(5, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(297, 140);
            this.panel1.TabIndex = 85;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(5, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(297, 143);
            this.groupBox1.TabIndex = 83;
            this.groupBox1.TabStop = false;
            // 
            // SelectPolyFromSGDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(308, 201);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOK);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SelectPolyFromSGDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "  Select Polygons By Smooth Group";
            this.Load += new System.EventHandler(this.SelectPolyFromSGDialog_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SelectPolyFromSGDialog_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SelectPolyFromSGDialog_KeyUp);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Ctrl alone sets remove, Ctrl with Shift sets add, and Shift alone sets toggle; for
        /// example, holding Ctrl and Shift gives add true and the other two false.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // On a form shown with ShowDialog, setting DialogResult closes it after this handler
            // returns, so the flags below are already set when the caller reads them.
            DialogResult = DialogResult.OK;
            Key_Ctrl_Down = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            Key_Shift_Down = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            remove = Key_Ctrl_Down && !Key_Shift_Down;
            add = Key_Ctrl_Down && Key_Shift_Down;
            toggle = !Key_Ctrl_Down && Key_Shift_Down;
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        private void cbxSG1_CheckedChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.CheckBox checkBox = (CheckBox)sender;
        }
        /// <summary>
        /// Each handler records only the Ctrl or Shift key and ignores every other key; btnOK_Click
        /// replaces these flags with the live modifier state, so a missed key event does not change
        /// the chosen mode.
        /// </summary>
        private void SelectPolyFromSGDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.ControlKey)
            {
                Key_Ctrl_Down = true;
                return;
            }
            if (e.KeyCode == System.Windows.Forms.Keys.ShiftKey)
            {
                Key_Shift_Down = true;
                return;
            }
        }
        private void SelectPolyFromSGDialog_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.ControlKey)
            {
                Key_Ctrl_Down = false;
                return;
            }
            if (e.KeyCode == System.Windows.Forms.Keys.ShiftKey)
            {
                Key_Shift_Down = false;
                return;
            }
        }

        private void SelectPolyFromSGDialog_Load(object sender, EventArgs e)
        {
            // Fills btns in numeric order so that position i maps to the button for group i+1,
            // whatever order the designer created the buttons in.
            btns[0] = cbxSG1;
            btns[1] = cbxSG2;
            btns[2] = cbxSG3;
            btns[3] = cbxSG4;
            btns[4] = cbxSG5;
            btns[5] = cbxSG6;
            btns[6] = cbxSG7;
            btns[7] = cbxSG8;
            btns[8] = cbxSG9;
            btns[9] = cbxSG10;
            btns[10] = cbxSG11;
            btns[11] = cbxSG12;
            btns[12] = cbxSG13;
            btns[13] = cbxSG14;
            btns[14] = cbxSG15;
            btns[15] = cbxSG16;
            btns[16] = cbxSG17;
            btns[17] = cbxSG18;
            btns[18] = cbxSG19;
            btns[19] = cbxSG20;
            btns[20] = cbxSG21;
            btns[21] = cbxSG22;
            btns[22] = cbxSG23;
            btns[23] = cbxSG24;
            btns[24] = cbxSG25;
            btns[25] = cbxSG26;
            btns[26] = cbxSG27;
            btns[27] = cbxSG28;
            btns[28] = cbxSG29;
            btns[29] = cbxSG30;
            btns[30] = cbxSG31;
            btns[31] = cbxSG32;

            foreach (CheckBox cbox in btns)
            {
                CheckBoxTwin checkBoxTwin = new CheckBoxTwin(cbox, null);
            }

            // Resets every button to hidden, disabled, blank and checked, so groups missing from
            // smoothIndices can never be picked or reported.
            foreach (System.Windows.Forms.CheckBox btn in btns)
            {
                btn.BackColor = this.groupBox1.BackColor;
                btn.Text = string.Empty;
                btn.Enabled = false;
                btn.Visible = false;
                btn.Checked = true;
            }
            // Shows only the supplied groups, labelled one-based (index 3 shows "4") and starting
            // unchecked; an index outside 0 to 31 throws IndexOutOfRangeException here.
            foreach (int index in this.smoothIndices)
            {
                btns[index].Text = (index+1).ToString();
                btns[index].Enabled = true;
                btns[index].Visible = true;
                btns[index].Checked = false; 
                btns[index].BackColor = this.groupBox1.BackColor;
            }
        }
    }
}
