/*
 * A hidden-by-default panel of pivot-alignment buttons that does no alignment itself: each click
 * checks one of three owner-assigned delegates and calls it with a fixed argument. The two "Allign
 * All Mesh Pivots to Base" buttons share one delegate, and the two center buttons share another.
 * The pivot-scope radio buttons have no handlers here. Their state is exposed only through
 * ObjectPivotOnly, so an owner's callback has to read it to learn the chosen scope.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for CharacterPivotControl.
	/// </summary>
	public class CharacterPivotControl : BaseOperationControl
	{
		/// <summary>
		/// Stored by the constructor. The graphicWindow property reads its graphic window.
		/// </summary>
		private LanlaNor.AnimationDesign.AnimationDesignForm mainForm;
		private LanlaNor.AnimationDesign.BodyModControl parent;
		public System.Windows.Forms.GroupBox gbxParams;
		private System.Windows.Forms.RadioButton rdbMeshPivotAsWell;
		private System.Windows.Forms.RadioButton rdbObjectPivotOnly;
		private System.Windows.Forms.Button btnAlignPositionOnly;
		private System.Windows.Forms.Button btnAllign;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button btnAlignToGeometryCenter;
		private System.Windows.Forms.Button btnAlignToBoundingBoxCenter;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnAlignToBoundingBoxBottom;
		private System.Windows.Forms.Label label2;
		private System.ComponentModel.IContainer components;
		private AnimationDesignGraphicWindow graphicWindow
		{
			get
			{
				// Throws InvalidCastException if the main form's graphic window is not an
				// AnimationDesignGraphicWindow.
				return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
			}
		}	
		/// <summary>
		/// The owner assigns these callbacks; until it does, the matching buttons do nothing.
		/// </summary>
		public delegate void AlignMeshPivotToBaseMatrix(bool positionOnly);
		/// <summary>
		/// Shared by two buttons. btnAlignPositionOnly passes true and btnAllign passes false.
		/// </summary>
		public AlignMeshPivotToBaseMatrix alignMeshPivotToBaseMatrix;
        public delegate void AlignGeometryCenter(bool boundingBoxCenter);
        /// <summary>
        /// Called with true by the bounding-box center button and with false by the geometry center
        /// button.
        /// </summary>
        public AlignGeometryCenter alignGeometryCenter;
        public delegate void AlignBottom();
        /// <summary>
        /// Takes no argument and is called only by the bounding-box bottom button.
        /// </summary>
        public AlignBottom alignBottom;
        /// <summary>
        /// False by default, because "Mesh pivots as well" starts checked.
        /// </summary>
        public bool ObjectPivotOnly
        {
            get {
                // Reads the radio button live, so a query made inside a callback returns the scope
                // selected when the button was clicked.
                return rdbObjectPivotOnly.Checked;
            }
        }
        public CharacterPivotControl(AnimationDesignForm mainForm, LanlaNor.AnimationDesign.BodyModControl parent) 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.mainForm = mainForm;
			// This needs mainForm, which is assigned on the line above, so these two lines cannot
			// swap.
			this.mainForm.SetShiftFocusControl(this);
			this.parent = parent;
			// This runs after InitializeComponent, which is the only place toolTip1 is created.
			AbstractGraphicWindow.AddToolTipControl(this.toolTip1);
            // The control starts hidden; the owner has to show it.
            Visible = false;
            // Tags the multi-line help label with GraphicForm.FixedLableLengthTag.
            this.label2.Tag = LanlaNor.GraphicForm.FixedLableLengthTag;
            ArrayList pairs = new ArrayList();
            pairs.Add(new CheckBoxTwin(btnAlignToBoundingBoxCenter));
            pairs.Add(new CheckBoxTwin(btnAlignToBoundingBoxBottom));
            pairs.Add(new CheckBoxTwin(btnAlignToGeometryCenter));
            // Only this button gets extra arguments, including its caption split into two strings.
            // It matches the button's 36-pixel height against the 23 pixels of the others.
            pairs.Add(new CheckBoxTwin(btnAlignPositionOnly, false, null, null, null, null, new string[] { 
                "Allign All Mesh Pivots to Base", "(Position Only)"
            }));
            pairs.Add(new CheckBoxTwin(btnAllign));

        }
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnAlignToBoundingBoxBottom = new System.Windows.Forms.Button();
            this.rdbMeshPivotAsWell = new System.Windows.Forms.RadioButton();
            this.btnAlignToGeometryCenter = new System.Windows.Forms.Button();
            this.rdbObjectPivotOnly = new System.Windows.Forms.RadioButton();
            this.btnAlignToBoundingBoxCenter = new System.Windows.Forms.Button();
            this.btnAllign = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnAlignPositionOnly = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxParams.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxParams
            // 
            this.gbxParams.Controls.Add(this.groupBox1);
            this.gbxParams.Location = new System.Drawing.Point(0, 0);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(200, 356);
            this.gbxParams.TabIndex = 10;
            this.gbxParams.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.btnAlignToBoundingBoxBottom);
            this.groupBox1.Controls.Add(this.rdbMeshPivotAsWell);
            this.groupBox1.Controls.Add(this.btnAlignToGeometryCenter);
            this.groupBox1.Controls.Add(this.rdbObjectPivotOnly);
            this.groupBox1.Controls.Add(this.btnAlignToBoundingBoxCenter);
            this.groupBox1.Controls.Add(this.btnAllign);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btnAlignPositionOnly);
            this.groupBox1.Location = new System.Drawing.Point(3, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(194, 317);
            this.groupBox1.TabIndex = 19;
            this.groupBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 248);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(172, 61);
            this.label2.TabIndex = 17;
            this.label2.Text = "Normally, one object only has one mesh object. But it is possible it can have mor" +
                "e than one meshes. Each mesh has its own pivot.";
            // 
            // btnAlignToBoundingBoxBottom
            // 
            this.btnAlignToBoundingBoxBottom.Location = new System.Drawing.Point(6, 86);
            this.btnAlignToBoundingBoxBottom.Name = "btnAlignToBoundingBoxBottom";
            this.btnAlignToBoundingBoxBottom.Size = new System.Drawing.Size(182, 23);
            this.btnAlignToBoundingBoxBottom.TabIndex = 16;
            this.btnAlignToBoundingBoxBottom.Text = "Align to Bounding Box Bottom";
            this.btnAlignToBoundingBoxBottom.UseVisualStyleBackColor = true;
            this.btnAlignToBoundingBoxBottom.Click += new System.EventHandler(this.btnAlignToBoundingBoxBottom_Click);
            // 
            // rdbMeshPivotAsWell
            // 
            this.rdbMeshPivotAsWell.Checked = true;
            this.rdbMeshPivotAsWell.Location = new System.Drawing.Point(6, 11);
            this.rdbMeshPivotAsWell.Name = "rdbMeshPivotAsWell";
            this.rdbMeshPivotAsWell.Size = new System.Drawing.Size(139, 17);
            this.rdbMeshPivotAsWell.TabIndex = 12;
            this.rdbMeshPivotAsWell.TabStop = true;
            this.rdbMeshPivotAsWell.Text = "Mesh pivots as well";
            this.rdbMeshPivotAsWell.UseVisualStyleBackColor = true;
            // 
            // btnAlignToGeometryCenter
            // 
            this.btnAlignToGeometryCenter.Location = new System.Drawing.Point(6, 117);
            this.btnAlignToGeometryCenter.Name = "btnAlignToGeometryCenter";
            this.btnAlignToGeometryCenter.Size = new System.Drawing.Size(182, 23);
            this.btnAlignToGeometryCenter.TabIndex = 15;
            this.btnAlignToGeometryCenter.Text = "Align to Geometry Center";
            this.btnAlignToGeometryCenter.UseVisualStyleBackColor = true;
            this.btnAlignToGeometryCenter.Click += new System.EventHandler(this.btnAlignToGeometryCenter_Click);
            // 
            // rdbObjectPivotOnly
            // 
            this.rdbObjectPivotOnly.Location = new System.Drawing.Point(6, 34);
            this.rdbObjectPivotOnly.Name = "rdbObjectPivotOnly";
            this.rdbObjectPivotOnly.Size = new System.Drawing.Size(126, 17);
            this.rdbObjectPivotOnly.TabIndex = 11;
            this.rdbObjectPivotOnly.Text = "Object pivot only";
            this.rdbObjectPivotOnly.UseVisualStyleBackColor = true;
            // 
            // btnAlignToBoundingBoxCenter
            // 
            this.btnAlignToBoundingBoxCenter.Location = new System.Drawing.Point(6, 61);
            this.btnAlignToBoundingBoxCenter.Name = "btnAlignToBoundingBoxCenter";
            this.btnAlignToBoundingBoxCenter.Size = new System.Drawing.Size(182, 23);
            this.btnAlignToBoundingBoxCenter.TabIndex = 14;
            this.btnAlignToBoundingBoxCenter.Text = "Align to Bounding Box Center";
            this.btnAlignToBoundingBoxCenter.UseVisualStyleBackColor = true;
            this.btnAlignToBoundingBoxCenter.Click += new System.EventHandler(this.btnAlignToBoundingBoxCenter_Click);
            // 
            // btnAllign
            // 
            this.btnAllign.Location = new System.Drawing.Point(6, 185);
            this.btnAllign.Name = "btnAllign";
            this.btnAllign.Size = new System.Drawing.Size(182, 23);
            this.btnAllign.TabIndex = 11;
            this.btnAllign.Text = "Allign All Mesh Pivots to Base";
            this.btnAllign.UseVisualStyleBackColor = true;
            this.btnAllign.Click += new System.EventHandler(this.btnAllign_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 230);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Help Tip:";
            // 
            // btnAlignPositionOnly
            // 
            this.btnAlignPositionOnly.Location = new System.Drawing.Point(6, 147);
            this.btnAlignPositionOnly.Name = "btnAlignPositionOnly";
            this.btnAlignPositionOnly.Size = new System.Drawing.Size(182, 36);
            this.btnAlignPositionOnly.TabIndex = 13;
            this.btnAlignPositionOnly.Text = "Allign All Mesh Pivots to Base (Position Only)";
            this.btnAlignPositionOnly.UseVisualStyleBackColor = true;
            this.btnAlignPositionOnly.Click += new System.EventHandler(this.btnAlignPositionOnly_Click);
            // 
            // CharacterPivotControl
            // 
            this.Controls.Add(this.gbxParams);
            this.Name = "CharacterPivotControl";
            this.Size = new System.Drawing.Size(200, 360);
            this.gbxParams.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
        #endregion
		/// <summary>
		/// True shows the two pivot-scope radio buttons and false hides them, whatever the method
		/// name suggests.
		/// </summary>
		public void HideOptionUI(bool visible) 
		{
			rdbMeshPivotAsWell.Visible = visible;
			rdbObjectPivotOnly.Visible = visible;
		}
		
		#region System.Windows.Forms.ToolTip control factory methods

        private void btnAlignPositionOnly_Click(object sender, EventArgs e) 
		{
			// Passing true requests a position-only alignment.
			if(alignMeshPivotToBaseMatrix != null) {
				// True moves only the pivot position to the base matrix; the full-align button
				// passes false.
				alignMeshPivotToBaseMatrix(true);
			}

		}

        private void btnAllign_Click(object sender, EventArgs e)
        {
            if (alignMeshPivotToBaseMatrix != null) {
                // False applies the full base matrix, not only the position.
                alignMeshPivotToBaseMatrix(false);
            }
        }

        private void btnAlignToBoundingBoxCenter_Click(object sender, EventArgs e)
        {
            // True selects the bounding-box center.
            if (alignGeometryCenter != null) 
                alignGeometryCenter(true);
        }

        private void btnAlignToGeometryCenter_Click(object sender, EventArgs e)
        {
            // False selects the geometry center instead of the bounding box.
            if (alignGeometryCenter != null) 
                alignGeometryCenter(false);
        }

        private void btnAlignToBoundingBoxBottom_Click(object sender, EventArgs e)
        {
            // No argument is sent; the owner's callback decides what "bottom" means.
            if (alignBottom != null)
                alignBottom();
        }

        #endregion
    }
}
