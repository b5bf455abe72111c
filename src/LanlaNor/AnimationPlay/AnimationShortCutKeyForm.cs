/*
 * Lets the user pick a single-letter shortcut key for the character form's current animation from
 * 26 letter toggle buttons. On load, SetKeyCheckBoxCheckeState asks addCharacterForm for the
 * current key and every assigned key. It disables letters held by other animations and checks the
 * current one. A user click goes through cbx_CheckedChanged, which keeps at most one button
 * checked and reports the chosen letter, or an empty string, back with SetAnimationKey. The
 * settingKeyCheckBoxes flag is shared by both methods so that changes made in code are not
 * reported, and closing the window clears the character form's reference to it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace LanlaNor.AnimationPlay
{
	/// <summary>
	/// Summary description for AnimationShortCutKeyForm.
	/// </summary>
	public class AnimationShortCutKeyForm : FrontOperationForm
	{
		#region Data Members
		/// <summary>
		/// Source of the current and assigned keys and receiver of every key change. It is set only
		/// by the three-argument constructor, and the Load, CheckedChanged and Closing handlers all
		/// use it.
		/// </summary>
		AddCharacterForm addCharacterForm;
		/// <summary>
		/// Set while SetKeyCheckBoxCheckeState sets the buttons from code, so cbx_CheckedChanged
		/// sends nothing then, even for the button that is still active from the user's last click.
		/// </summary>
		private bool settingKeyCheckBoxes = false;
		/// <summary>
		/// One toggle button per letter, each with Text equal to its letter and all wired to
		/// cbx_CheckedChanged. A new key needs a field here plus matching entries in both switch
		/// statements and in the if-chain of the handler.
		/// </summary>
		private CheckBox cbxQ;
		private CheckBox cbxW;
		private CheckBox cbxR;
		private CheckBox cbxE;
		private CheckBox cbxY;
		private CheckBox cbxT;
		private CheckBox cbxO;
		private CheckBox cbxI;
		private CheckBox cbxU;
		private CheckBox cbxP;
		private CheckBox cbxL;
		private CheckBox cbxK;
		private CheckBox cbxJ;
		private CheckBox cbxH;
		private CheckBox cbxG;
		private CheckBox cbxF;
		private CheckBox cbxD;
		private CheckBox cbxS;
		private CheckBox cbxA;
		private CheckBox cbxM;
		private CheckBox cbxN;
		private CheckBox cbxB;
		private CheckBox cbxV;
		private CheckBox cbxC;
		private CheckBox cbxX;
		private CheckBox cbxZ;
		/// <summary>
		/// Holds exactly the 26 letter buttons. The foreach loops cast every child to CheckBox, so
		/// adding any other kind of control here would throw InvalidCastException.
		/// </summary>
		private GroupBox groupBox1;
		/// <summary>
		/// Only an outer frame around groupBox1; no code reads its children.
		/// </summary>
		private GroupBox groupBox2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor
		/// <summary>
		/// Builds the controls without a character form. Because every handler uses
		/// addCharacterForm, the form is opened at run time through the other constructor.
		/// </summary>
		public AnimationShortCutKeyForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

        /// <summary>
        /// The graphic window and parent go to the FrontOperationForm base. The character form is
        /// stored after InitializeComponent, and Load fires only when the form is shown, so the
        /// field is set before any handler reads it.
        /// </summary>
        public AnimationShortCutKeyForm(AddCharacterForm addCharacterForm, BaseGraphicWindow graphicWindow, FrontOperationForm parent)
            :base(graphicWindow, parent)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.addCharacterForm = addCharacterForm;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// True when called through Dispose(), where the designer container is released. On the
			// finalizer path (false), only the base class cleans up.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbxQ = new System.Windows.Forms.CheckBox();
			this.cbxW = new System.Windows.Forms.CheckBox();
			this.cbxR = new System.Windows.Forms.CheckBox();
			this.cbxE = new System.Windows.Forms.CheckBox();
			this.cbxY = new System.Windows.Forms.CheckBox();
			this.cbxT = new System.Windows.Forms.CheckBox();
			this.cbxO = new System.Windows.Forms.CheckBox();
			this.cbxI = new System.Windows.Forms.CheckBox();
			this.cbxU = new System.Windows.Forms.CheckBox();
			this.cbxP = new System.Windows.Forms.CheckBox();
			this.cbxL = new System.Windows.Forms.CheckBox();
			this.cbxK = new System.Windows.Forms.CheckBox();
			this.cbxJ = new System.Windows.Forms.CheckBox();
			this.cbxH = new System.Windows.Forms.CheckBox();
			this.cbxG = new System.Windows.Forms.CheckBox();
			this.cbxF = new System.Windows.Forms.CheckBox();
			this.cbxD = new System.Windows.Forms.CheckBox();
			this.cbxS = new System.Windows.Forms.CheckBox();
			this.cbxA = new System.Windows.Forms.CheckBox();
			this.cbxM = new System.Windows.Forms.CheckBox();
			this.cbxN = new System.Windows.Forms.CheckBox();
			this.cbxB = new System.Windows.Forms.CheckBox();
			this.cbxV = new System.Windows.Forms.CheckBox();
			this.cbxC = new System.Windows.Forms.CheckBox();
			this.cbxX = new System.Windows.Forms.CheckBox();
			this.cbxZ = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbxQ
			// 
			this.cbxQ.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxQ.Location = new System.Drawing.Point(8, 16);
			this.cbxQ.Name = "cbxQ";
			this.cbxQ.Size = new System.Drawing.Size(24, 24);
			this.cbxQ.TabIndex = 0;
			this.cbxQ.Text = "Q";
			this.cbxQ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxQ.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxW
			// 
			this.cbxW.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxW.Location = new System.Drawing.Point(32, 16);
			this.cbxW.Name = "cbxW";
			this.cbxW.Size = new System.Drawing.Size(24, 24);
			this.cbxW.TabIndex = 1;
			this.cbxW.Text = "W";
			this.cbxW.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxW.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxR
			// 
			this.cbxR.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxR.Location = new System.Drawing.Point(80, 16);
			this.cbxR.Name = "cbxR";
			this.cbxR.Size = new System.Drawing.Size(24, 24);
			this.cbxR.TabIndex = 3;
			this.cbxR.Text = "R";
			this.cbxR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxR.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxE
			// 
			this.cbxE.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxE.Location = new System.Drawing.Point(56, 16);
			this.cbxE.Name = "cbxE";
			this.cbxE.Size = new System.Drawing.Size(24, 24);
			this.cbxE.TabIndex = 2;
			this.cbxE.Text = "E";
			this.cbxE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxE.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxY
			// 
			this.cbxY.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxY.Location = new System.Drawing.Point(128, 16);
			this.cbxY.Name = "cbxY";
			this.cbxY.Size = new System.Drawing.Size(24, 24);
			this.cbxY.TabIndex = 5;
			this.cbxY.Text = "Y";
			this.cbxY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxY.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxT
			// 
			this.cbxT.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxT.Location = new System.Drawing.Point(104, 16);
			this.cbxT.Name = "cbxT";
			this.cbxT.Size = new System.Drawing.Size(24, 24);
			this.cbxT.TabIndex = 4;
			this.cbxT.Text = "T";
			this.cbxT.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxT.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxO
			// 
			this.cbxO.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxO.Location = new System.Drawing.Point(200, 16);
			this.cbxO.Name = "cbxO";
			this.cbxO.Size = new System.Drawing.Size(24, 24);
			this.cbxO.TabIndex = 8;
			this.cbxO.Text = "O";
			this.cbxO.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxO.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxI
			// 
			this.cbxI.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxI.Location = new System.Drawing.Point(176, 16);
			this.cbxI.Name = "cbxI";
			this.cbxI.Size = new System.Drawing.Size(24, 24);
			this.cbxI.TabIndex = 7;
			this.cbxI.Text = "I";
			this.cbxI.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxI.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxU
			// 
			this.cbxU.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxU.Location = new System.Drawing.Point(152, 16);
			this.cbxU.Name = "cbxU";
			this.cbxU.Size = new System.Drawing.Size(24, 24);
			this.cbxU.TabIndex = 6;
			this.cbxU.Text = "U";
			this.cbxU.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxU.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxP
			// 
			this.cbxP.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxP.Location = new System.Drawing.Point(224, 16);
			this.cbxP.Name = "cbxP";
			this.cbxP.Size = new System.Drawing.Size(24, 24);
			this.cbxP.TabIndex = 9;
			this.cbxP.Text = "P";
			this.cbxP.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxP.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxL
			// 
			this.cbxL.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxL.Location = new System.Drawing.Point(211, 48);
			this.cbxL.Name = "cbxL";
			this.cbxL.Size = new System.Drawing.Size(24, 24);
			this.cbxL.TabIndex = 20;
			this.cbxL.Text = "L";
			this.cbxL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxL.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxK
			// 
			this.cbxK.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxK.Location = new System.Drawing.Point(187, 48);
			this.cbxK.Name = "cbxK";
			this.cbxK.Size = new System.Drawing.Size(24, 24);
			this.cbxK.TabIndex = 19;
			this.cbxK.Text = "K";
			this.cbxK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxK.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxJ
			// 
			this.cbxJ.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxJ.Location = new System.Drawing.Point(163, 48);
			this.cbxJ.Name = "cbxJ";
			this.cbxJ.Size = new System.Drawing.Size(24, 24);
			this.cbxJ.TabIndex = 18;
			this.cbxJ.Text = "J";
			this.cbxJ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxJ.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxH
			// 
			this.cbxH.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxH.Location = new System.Drawing.Point(139, 48);
			this.cbxH.Name = "cbxH";
			this.cbxH.Size = new System.Drawing.Size(24, 24);
			this.cbxH.TabIndex = 17;
			this.cbxH.Text = "H";
			this.cbxH.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxH.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxG
			// 
			this.cbxG.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxG.Location = new System.Drawing.Point(115, 48);
			this.cbxG.Name = "cbxG";
			this.cbxG.Size = new System.Drawing.Size(24, 24);
			this.cbxG.TabIndex = 16;
			this.cbxG.Text = "G";
			this.cbxG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxG.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxF
			// 
			this.cbxF.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxF.Location = new System.Drawing.Point(91, 48);
			this.cbxF.Name = "cbxF";
			this.cbxF.Size = new System.Drawing.Size(24, 24);
			this.cbxF.TabIndex = 15;
			this.cbxF.Text = "F";
			this.cbxF.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxF.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxD
			// 
			this.cbxD.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxD.Location = new System.Drawing.Point(67, 48);
			this.cbxD.Name = "cbxD";
			this.cbxD.Size = new System.Drawing.Size(24, 24);
			this.cbxD.TabIndex = 14;
			this.cbxD.Text = "D";
			this.cbxD.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxD.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxS
			// 
			this.cbxS.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxS.Location = new System.Drawing.Point(43, 48);
			this.cbxS.Name = "cbxS";
			this.cbxS.Size = new System.Drawing.Size(24, 24);
			this.cbxS.TabIndex = 13;
			this.cbxS.Text = "S";
			this.cbxS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxS.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxA
			// 
			this.cbxA.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxA.Location = new System.Drawing.Point(19, 48);
			this.cbxA.Name = "cbxA";
			this.cbxA.Size = new System.Drawing.Size(24, 24);
			this.cbxA.TabIndex = 12;
			this.cbxA.Text = "A";
			this.cbxA.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxA.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxM
			// 
			this.cbxM.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxM.Location = new System.Drawing.Point(174, 80);
			this.cbxM.Name = "cbxM";
			this.cbxM.Size = new System.Drawing.Size(24, 24);
			this.cbxM.TabIndex = 30;
			this.cbxM.Text = "M";
			this.cbxM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxM.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxN
			// 
			this.cbxN.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxN.Location = new System.Drawing.Point(150, 80);
			this.cbxN.Name = "cbxN";
			this.cbxN.Size = new System.Drawing.Size(24, 24);
			this.cbxN.TabIndex = 29;
			this.cbxN.Text = "N";
			this.cbxN.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxN.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxB
			// 
			this.cbxB.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxB.Location = new System.Drawing.Point(126, 80);
			this.cbxB.Name = "cbxB";
			this.cbxB.Size = new System.Drawing.Size(24, 24);
			this.cbxB.TabIndex = 28;
			this.cbxB.Text = "B";
			this.cbxB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxB.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxV
			// 
			this.cbxV.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxV.Location = new System.Drawing.Point(102, 80);
			this.cbxV.Name = "cbxV";
			this.cbxV.Size = new System.Drawing.Size(24, 24);
			this.cbxV.TabIndex = 27;
			this.cbxV.Text = "V";
			this.cbxV.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxV.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxC
			// 
			this.cbxC.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxC.Location = new System.Drawing.Point(78, 80);
			this.cbxC.Name = "cbxC";
			this.cbxC.Size = new System.Drawing.Size(24, 24);
			this.cbxC.TabIndex = 26;
			this.cbxC.Text = "C";
			this.cbxC.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxC.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxX
			// 
			this.cbxX.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxX.Location = new System.Drawing.Point(54, 80);
			this.cbxX.Name = "cbxX";
			this.cbxX.Size = new System.Drawing.Size(24, 24);
			this.cbxX.TabIndex = 25;
			this.cbxX.Text = "X";
			this.cbxX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxX.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// cbxZ
			// 
			this.cbxZ.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxZ.Location = new System.Drawing.Point(30, 80);
			this.cbxZ.Name = "cbxZ";
			this.cbxZ.Size = new System.Drawing.Size(24, 24);
			this.cbxZ.TabIndex = 24;
			this.cbxZ.Text = "Z";
			this.cbxZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxZ.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbxV);
			this.groupBox1.Controls.Add(this.cbxJ);
			this.groupBox1.Controls.Add(this.cbxW);
			this.groupBox1.Controls.Add(this.cbxM);
			this.groupBox1.Controls.Add(this.cbxO);
			this.groupBox1.Controls.Add(this.cbxC);
			this.groupBox1.Controls.Add(this.cbxX);
			this.groupBox1.Controls.Add(this.cbxZ);
			this.groupBox1.Controls.Add(this.cbxA);
			this.groupBox1.Controls.Add(this.cbxS);
			this.groupBox1.Controls.Add(this.cbxD);
			this.groupBox1.Controls.Add(this.cbxF);
			this.groupBox1.Controls.Add(this.cbxG);
			this.groupBox1.Controls.Add(this.cbxH);
			this.groupBox1.Controls.Add(this.cbxN);
			this.groupBox1.Controls.Add(this.cbxU);
			this.groupBox1.Controls.Add(this.cbxE);
			this.groupBox1.Controls.Add(this.cbxL);
			this.groupBox1.Controls.Add(this.cbxK);
			this.groupBox1.Controls.Add(this.cbxB);
			this.groupBox1.Controls.Add(this.cbxR);
			this.groupBox1.Controls.Add(this.cbxY);
			this.groupBox1.Controls.Add(this.cbxT);
			this.groupBox1.Controls.Add(this.cbxQ);
			this.groupBox1.Controls.Add(this.cbxP);
			this.groupBox1.Controls.Add(this.cbxI);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(256, 112);
			this.groupBox1.TabIndex = 31;
			this.groupBox1.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.groupBox1);
			this.groupBox2.Font = new System.Drawing.Font("MS Outlook", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
			this.groupBox2.Location = new System.Drawing.Point(8, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(272, 128);
			this.groupBox2.TabIndex = 32;
			this.groupBox2.TabStop = false;
			// 
			// AnimationShortCutKeyForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 13);
			this.ClientSize = new System.Drawing.Size(290, 144);
			this.Controls.Add(this.groupBox2);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AnimationShortCutKeyForm";
			this.Text = "Animation Short Cut Key Selection";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AnimationShortCutKeyForm_Closing);
			this.Load += new System.EventHandler(this.AnimationShortCutKeyForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Runs before the window first appears, so the buttons already show the character form's
        /// keys when it is drawn.
        /// </summary>
        private void AnimationShortCutKeyForm_Load(object sender, EventArgs e)
        {
            SetKeyCheckBoxCheckeState();


            // Keeps this small tool window above other windows so the key choice stays reachable.
            this.TopMost = true;
        }

        /// <summary>
        /// Rebuilds all button states from the character form in three steps: clear and enable
        /// every button, disable letters owned by other animations, then check the current letter.
        /// It is public, so it can run again after Load to refresh the buttons. The flag covers all
        /// three steps.
        /// </summary>
        public void SetKeyCheckBoxCheckeState()
        {
            string currentKey;
            ArrayList allKeys;

            // Each element of allKeys is read as a string by the foreach below, so a non-string
            // element would throw InvalidCastException there.
            this.addCharacterForm.GetCurrentAnimationKey(out currentKey, out allKeys);
            // Raised before the first change to Checked, because the clearing loop already fires
            // the shared handler.
            this.settingKeyCheckBoxes = true;

            foreach (CheckBox cbx in this.groupBox1.Controls)
            {
                // Unchecking here raises cbx_CheckedChanged. settingKeyCheckBoxes is set, so the
                // character form is not told the key was cleared.
                cbx.Checked = false;
                // Re-enabling everything first lets a letter freed since the last call become
                // clickable again.
                cbx.Enabled = true;
            }

            // Example: currentKey "A" and allKeys {"A","S","D"}. The S and D buttons are disabled,
            // while A stays enabled and is checked by the second switch.
            foreach (string key in allKeys)
            {
                // Skipping the current key keeps the animation's own letter clickable so it can be
                // kept or toggled off. Duplicate entries just disable the same button twice, and
                // strings that are not an uppercase letter match no case and are ignored.
                if (key != currentKey)
                {
                    switch (key)
                    {
                        case "Q":
                            {
                                this.cbxQ.Enabled = false;
                                break;
                            }
                        case "W":
                            {
                                this.cbxW.Enabled = false;
                                break;
                            }
                        case "E":
                            {
                                this.cbxE.Enabled = false;
                                break;
                            }
                        case "R":
                            {
                                this.cbxR.Enabled = false;
                                break;
                            }
                        case "T":
                            {
                                this.cbxT.Enabled = false;
                                break;
                            }
                        case "Y":
                            {
                                this.cbxY.Enabled = false;
                                break;
                            }
                        case "U":
                            {
                                this.cbxU.Enabled = false;
                                break;
                            }
                        case "I":
                            {
                                this.cbxI.Enabled = false;
                                break;
                            }
                        case "O":
                            {
                                this.cbxO.Enabled = false;
                                break;
                            }
                        case "P":
                            {
                                this.cbxP.Enabled = false;
                                break;
                            }
                        case "A":
                            {
                                this.cbxA.Enabled = false;

                                break;
                            }
                        case "S":
                            {
                                this.cbxS.Enabled = false;

                                break;
                            }
                        case "D":
                            {
                                this.cbxD.Enabled = false;

                                break;
                            }
                        case "F":
                            {
                                this.cbxF.Enabled = false;

                                break;
                            }
                        case "G":
                            {
                                this.cbxG.Enabled = false;

                                break;
                            }
                        case "H":
                            {
                                this.cbxH.Enabled = false;

                                break;
                            }
                        case "J":
                            {
                                this.cbxJ.Enabled = false;

                                break;
                            }
                        case "K":
                            {
                                this.cbxK.Enabled = false;

                                break;
                            }
                        case "L":
                            {
                                this.cbxL.Enabled = false;

                                break;
                            }
                        case "Z":
                            {
                                this.cbxZ.Enabled = false;

                                break;
                            }
                        case "X":
                            {
                                this.cbxX.Enabled = false;

                                break;
                            }
                        case "C":
                            {
                                this.cbxC.Enabled = false;

                                break;
                            }
                        case "V":
                            {
                                this.cbxV.Enabled = false;

                                break;
                            }
                        case "B":
                            {
                                this.cbxB.Enabled = false;

                                break;
                            }
                        case "N":
                            {
                                this.cbxN.Enabled = false;

                                break;
                            }
                        case "M":
                            {
                                this.cbxM.Enabled = false;

                                break;
                            }
                    }
                }
            }

            // Matching is case-sensitive. If currentKey is empty, lowercase or not a letter, no
            // case matches and every button stays unchecked, which shows no key assigned.
            switch (currentKey)
            {
                case "Q":
                    {
                        // Setting Checked here raises cbx_CheckedChanged. That handler paints the
                        // button yellow and unchecks the others, which are already clear. It sends
                        // nothing back, because settingKeyCheckBoxes is set.
                        this.cbxQ.Checked = true;

                        break;
                    }
                case "W":
                    {
                        this.cbxW.Checked = true;

                        break;
                    }
                case "E":
                    {
                        this.cbxE.Checked = true;

                        break;
                    }
                case "R":
                    {
                        this.cbxR.Checked = true;

                        break;
                    }
                case "T":
                    {
                        this.cbxT.Checked = true;

                        break;
                    }
                case "Y":
                    {
                        this.cbxY.Checked = true;

                        break;
                    }
                case "U":
                    {
                        this.cbxU.Checked = true;

                        break;
                    }
                case "I":
                    {
                        this.cbxI.Checked = true;

                        break;
                    }
                case "O":
                    {
                        this.cbxO.Checked = true;

                        break;
                    }
                case "P":
                    {
                        this.cbxP.Checked = true;

                        break;
                    }
                case "A":
                    {
                        this.cbxA.Checked = true;

                        break;
                    }
                case "S":
                    {
                        this.cbxS.Checked = true;

                        break;
                    }
                case "D":
                    {
                        this.cbxD.Checked = true;

                        break;
                    }
                case "F":
                    {
                        this.cbxF.Checked = true;

                        break;
                    }
                case "G":
                    {
                        this.cbxG.Checked = true;

                        break;
                    }
                case "H":
                    {
                        this.cbxH.Checked = true;

                        break;
                    }
                case "J":
                    {
                        this.cbxJ.Checked = true;

                        break;
                    }
                case "K":
                    {
                        this.cbxK.Checked = true;

                        break;
                    }
                case "L":
                    {
                        this.cbxL.Checked = true;

                        break;
                    }
                case "Z":
                    {
                        this.cbxZ.Checked = true;

                        break;
                    }
                case "X":
                    {
                        this.cbxX.Checked = true;

                        break;
                    }
                case "C":
                    {
                        this.cbxC.Checked = true;

                        break;
                    }
                case "V":
                    {
                        this.cbxV.Checked = true;

                        break;
                    }
                case "B":
                    {
                        this.cbxB.Checked = true;

                        break;
                    }
                case "N":
                    {
                        this.cbxN.Checked = true;

                        break;
                    }
                case "M":
                    {
                        this.cbxM.Checked = true;

                        break;
                    }
            }
            // Cleared only after the last change made in code, so the next user click is reported
            // again.
            this.settingKeyCheckBoxes = false;
        }

        #endregion

        #region Events
        /// <summary>
        /// Shared by all 26 letter buttons. With Appearance.Button they act as toggle buttons, and
        /// this handler makes them behave like a radio group that may also have no selection.
        /// Changes are reported to the character form only when the changed button is the form's
        /// active control (the button pressed) and SetKeyCheckBoxCheckeState is not setting the
        /// buttons. This tells a user click apart from changes made in code, such as that setup or
        /// the unchecking loop below. Without that check, opening the window or switching keys
        /// would send extra updates. Not Focused: under Mono a press on this window while another
        /// one is active makes the button active, but the focus comes only with the activation,
        /// after the click.
        /// </summary>
        private void cbx_CheckedChanged(object sender, EventArgs e)
		{
            // Only the letter buttons are wired to this handler, so the cast holds.
            CheckBox cbx = (CheckBox)sender;
            // Yellow marks the chosen letter. An unchecked button goes back to the form's own
            // colour, which also resets buttons unchecked in code.
            cbx.BackColor = cbx.Checked ? Color.Yellow : this.BackColor;

            // Unchecked branch: only a user toggling the active button off sends an empty key,
            // meaning the animation has no shortcut.
            if (!cbx.Checked)
            {
                if (this.ActiveControl == cbx && !this.settingKeyCheckBoxes)
                {
                    this.addCharacterForm.SetAnimationKey(string.Empty);
                }
            }
			else
			{
				// Unchecking each other checked button re-enters this handler for that button.
				// Those buttons are not active, so they only reset their colour and do not send
				// an empty key. When this loop ends, only cbx is checked.
				foreach(CheckBox cbxTemp in this.groupBox1.Controls)
				{
					if(cbxTemp != cbx && cbxTemp.Checked == true)
					{
						cbxTemp.Checked = false;
					}
				}

                // After the loop only cbx is checked, so the if-chain below finds exactly cbx's
                // letter, and its alphabetical order does not change the result.
                if (this.ActiveControl == cbx && !this.settingKeyCheckBoxes)
                {
                    string key;

                    // Example: D is checked and the user presses K. The loop unchecks D, which
                    // re-enters this handler but sends nothing because D is not active. K turns
                    // yellow, the chain reaches cbxK and sets key to "K", and SetAnimationKey("K")
                    // is called once.
                    if (this.cbxA.Checked)
                    {
                        key = "A";
                    }
                    else if (this.cbxB.Checked)
                    {
                        key = "B";
                    }
                    else if (this.cbxC.Checked)
                    {
                        key = "C";
                    }
                    else if (this.cbxD.Checked)
                    {
                        key = "D";
                    }
                    else if (this.cbxE.Checked)
                    {
                        key = "E";
                    }
                    else if (this.cbxF.Checked)
                    {
                        key = "F";
                    }
                    else if (this.cbxG.Checked)
                    {
                        key = "G";
                    }
                    else if (this.cbxH.Checked)
                    {
                        key = "H";
                    }
                    else if (this.cbxI.Checked)
                    {
                        key = "I";
                    }
                    else if (this.cbxJ.Checked)
                    {
                        key = "J";
                    }
                    else if (this.cbxK.Checked)
                    {
                        key = "K";
                    }
                    else if (this.cbxL.Checked)
                    {
                        key = "L";
                    }
                    else if (this.cbxM.Checked)
                    {
                        key = "M";
                    }
                    else if (this.cbxN.Checked)
                    {
                        key = "N";
                    }
                    else if (this.cbxO.Checked)
                    {
                        key = "O";
                    }
                    else if (this.cbxP.Checked)
                    {
                        key = "P";
                    }
                    else if (this.cbxQ.Checked)
                    {
                        key = "Q";
                    }
                    else if (this.cbxR.Checked)
                    {
                        key = "R";
                    }
                    else if (this.cbxS.Checked)
                    {
                        key = "S";
                    }
                    else if (this.cbxT.Checked)
                    {
                        key = "T";
                    }
                    else if (this.cbxU.Checked)
                    {
                        key = "U";
                    }
                    else if (this.cbxV.Checked)
                    {
                        key = "V";
                    }
                    else if (this.cbxW.Checked)
                    {
                        key = "W";
                    }
                    else if (this.cbxX.Checked)
                    {
                        key = "X";
                    }
                    else if (this.cbxY.Checked)
                    {
                        key = "Y";
                    }
                    else if (this.cbxZ.Checked)
                    {
                        key = "Z";
                    }
                    else
                    {
                        key = string.Empty;
                    }

                    // Called once per user selection, after the other buttons are already cleared.
                    this.addCharacterForm.SetAnimationKey(key);
                }
			}
		}

        /// <summary>
        /// The close is never cancelled. The handler only clears the character form's reference, so
        /// that form no longer points at a closed window.
        /// </summary>
        private void AnimationShortCutKeyForm_Closing(object sender, CancelEventArgs e)
        {
            this.addCharacterForm.animationShortCutKeyForm = null;
        }

        #endregion
    }
}
