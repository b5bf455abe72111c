/*
 * A side panel of push-style buttons and scope options for editing vertex normals, which does no
 * editing itself. Each button's click goes to a private handler that forwards the sender and event
 * args to a matching public delegate field. The owning code assigns those fields, so the actual
 * work happens elsewhere. Three radio buttons pick a scope mode, and the Unify box is only
 * available when the mode is not Single normal. The constructor registers the control with the
 * main form and wraps every button in a CheckBoxTwin, then the control starts hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public class VertexNormalCtrl : System.Windows.Forms.UserControl
	{
		public delegate void BtnClick( Object sender, EventArgs e );
		/// <summary>
		/// Public callback slots filled in by the owner; any slot left null makes its button do
		/// nothing when clicked.
		/// </summary>
		public BtnClick cbxComputeNormalsClick;
		public BtnClick cbxComputeNormalsAllClick;
		public BtnClick cbxComputeNormalsWeightedNormalClick;
		public BtnClick cbxComputeNormalsAllWeightedNormalClick;
		public BtnClick cbxReverseClick;
		public BtnClick cbxReverseAllClick;
		public BtnClick cbxResymmetryClick;
		public BtnClick cbxIncreaseClick;
		public BtnClick cbxDecreaseClick;

		private AnimationDesignForm mainForm;
		private VertexModControl parent;
		public System.Windows.Forms.GroupBox gbxMain;
		public System.Windows.Forms.CheckBox cbxComputeNormals;
		public System.Windows.Forms.CheckBox cbxReverse;
		public System.Windows.Forms.CheckBox cbxReverseAll;
		public System.Windows.Forms.CheckBox cbxComputeNormalsAll;
		public System.Windows.Forms.CheckBox cbxDecrease;
		public System.Windows.Forms.CheckBox cbxIncrease;
		public System.Windows.Forms.CheckBox cbxResymmetry;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.CheckBox cbxComputeNormalsWeightedNormal;
		public System.Windows.Forms.CheckBox cbxComputeNormalsAllWeightedNormal;
		public System.Windows.Forms.RadioButton rdbAllNormalsOfSelectedVertices;
		private System.Windows.Forms.Panel panel3;
		public System.Windows.Forms.RadioButton rdbAllNormalOfCapturedVertex;
		public System.Windows.Forms.CheckBox cbxUnify;
		public System.Windows.Forms.RadioButton rdbSingleNormal;
		private System.ComponentModel.Container components;

		/// <summary>
		/// グラフィック ウィンドウを取得します。
		/// </summary>
		AnimationDesignGraphicWindow graphicWindow
		{
			get
			{
				// Explicit cast, so this throws InvalidCastException if the main form holds a
				// window of another type.
				return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
			}
		}
		/// <summary>
		/// 初期化します。
		/// </summary>
		public VertexNormalCtrl( AnimationDesignForm mainForm, VertexModControl parent )
		{
			// Must run first: the CheckBoxTwin calls below read the checkbox fields, which are
			// null until the designer code creates them.
			InitializeComponent();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl( this );
			this.parent = parent;

			// Each button's own private click handler is passed in, so the twin routes to the same
			// forwarding method as the designer wiring.
			new CheckBoxTwin( cbxComputeNormals, new System.EventHandler(this.cbxComputeNormals_Click) );
			new CheckBoxTwin( cbxComputeNormalsAll, new System.EventHandler(this.cbxComputeNormalsAll_Click) );
			// The three text pieces join to the designer Text, "Compute FaceWeighted-Normals
			// (Selected)".
			new CheckBoxTwin(cbxComputeNormalsWeightedNormal, new System.EventHandler(this.cbxComputeNormalsWeightedNormal_Click)).cbxReplace.txts = new string[] { "Compute", "FaceWeighted-Normals", "(Selected)" };
			new CheckBoxTwin(cbxComputeNormalsAllWeightedNormal, new System.EventHandler(this.cbxComputeNormalsAllWeightedNormal_Click)).cbxReplace.txts = new string[] { "Compute", "FaceWeighted-Normals", "(All)" };
			new CheckBoxTwin( cbxDecrease, new System.EventHandler(this.cbxDecrease_Click) );
			new CheckBoxTwin( cbxIncrease, new System.EventHandler(this.cbxIncrease_Click) );
			new CheckBoxTwin( cbxResymmetry, new System.EventHandler(this.cbxResymmetry_Click) );
			new CheckBoxTwin( cbxReverse, new System.EventHandler(this.cbxReverse_Click) );
			new CheckBoxTwin( cbxReverseAll, new System.EventHandler(this.cbxReverseAll_Click) );

			// Hidden until the owner shows it.
			Visible = false;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region コンポーネント デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.gbxMain = new System.Windows.Forms.GroupBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.rdbAllNormalsOfSelectedVertices = new System.Windows.Forms.RadioButton();
			this.rdbAllNormalOfCapturedVertex = new System.Windows.Forms.RadioButton();
			this.cbxUnify = new System.Windows.Forms.CheckBox();
			this.rdbSingleNormal = new System.Windows.Forms.RadioButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.cbxIncrease = new System.Windows.Forms.CheckBox();
			this.cbxDecrease = new System.Windows.Forms.CheckBox();
			this.cbxReverse = new System.Windows.Forms.CheckBox();
			this.cbxReverseAll = new System.Windows.Forms.CheckBox();
			this.cbxResymmetry = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.cbxComputeNormalsWeightedNormal = new System.Windows.Forms.CheckBox();
			this.cbxComputeNormalsAllWeightedNormal = new System.Windows.Forms.CheckBox();
			this.cbxComputeNormals = new System.Windows.Forms.CheckBox();
			this.cbxComputeNormalsAll = new System.Windows.Forms.CheckBox();
			this.gbxMain.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbxMain
			// 
			this.gbxMain.Controls.Add(this.panel3);
			this.gbxMain.Controls.Add(this.panel2);
			this.gbxMain.Controls.Add(this.panel1);
			this.gbxMain.Location = new System.Drawing.Point(0, 0);
			this.gbxMain.Name = "gbxMain";
			this.gbxMain.Size = new System.Drawing.Size(192, 419);
			this.gbxMain.TabIndex = 158;
			this.gbxMain.TabStop = false;
			// 
			// panel3
			// 
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.rdbAllNormalsOfSelectedVertices);
			this.panel3.Controls.Add(this.rdbAllNormalOfCapturedVertex);
			this.panel3.Controls.Add(this.cbxUnify);
			this.panel3.Controls.Add(this.rdbSingleNormal);
			this.panel3.Location = new System.Drawing.Point(3, 12);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(183, 68);
			this.panel3.TabIndex = 166;
			// 
			// rdbAllNormalsOfSelectedVertices
			// 
			this.rdbAllNormalsOfSelectedVertices.Location = new System.Drawing.Point(3, 46);
			this.rdbAllNormalsOfSelectedVertices.Name = "rdbAllNormalsOfSelectedVertices";
			this.rdbAllNormalsOfSelectedVertices.Size = new System.Drawing.Size(158, 17);
			this.rdbAllNormalsOfSelectedVertices.TabIndex = 3;
			this.rdbAllNormalsOfSelectedVertices.Text = "Normals of selected vertices";
			this.rdbAllNormalsOfSelectedVertices.UseVisualStyleBackColor = true;
			// 
			// rdbAllNormalOfCapturedVertex
			// 
			this.rdbAllNormalOfCapturedVertex.Location = new System.Drawing.Point(3, 23);
			this.rdbAllNormalOfCapturedVertex.Name = "rdbAllNormalOfCapturedVertex";
			this.rdbAllNormalOfCapturedVertex.Size = new System.Drawing.Size(152, 17);
			this.rdbAllNormalOfCapturedVertex.TabIndex = 2;
			this.rdbAllNormalOfCapturedVertex.Text = "Normals of captured vertex";
			this.rdbAllNormalOfCapturedVertex.UseVisualStyleBackColor = true;
			// 
			// cbxUnify
			// 
			this.cbxUnify.Enabled = false;
			this.cbxUnify.Location = new System.Drawing.Point(122, 1);
			this.cbxUnify.Name = "cbxUnify";
			this.cbxUnify.Size = new System.Drawing.Size(50, 17);
			this.cbxUnify.TabIndex = 1;
			this.cbxUnify.Text = "Unify";
			this.cbxUnify.UseVisualStyleBackColor = true;
			// 
			// rdbSingleNormal
			// 
			this.rdbSingleNormal.Checked = true;
			this.rdbSingleNormal.Location = new System.Drawing.Point(3, 0);
			this.rdbSingleNormal.Name = "rdbSingleNormal";
			this.rdbSingleNormal.Size = new System.Drawing.Size(88, 17);
			this.rdbSingleNormal.TabIndex = 0;
			this.rdbSingleNormal.TabStop = true;
			this.rdbSingleNormal.Text = "Single normal";
			this.rdbSingleNormal.UseVisualStyleBackColor = true;
			this.rdbSingleNormal.CheckedChanged += new System.EventHandler(this.rdbSingleNormal_CheckedChanged);
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.cbxIncrease);
			this.panel2.Controls.Add(this.cbxDecrease);
			this.panel2.Controls.Add(this.cbxReverse);
			this.panel2.Controls.Add(this.cbxReverseAll);
			this.panel2.Controls.Add(this.cbxResymmetry);
			this.panel2.Location = new System.Drawing.Point(3, 268);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(183, 151);
			this.panel2.TabIndex = 165;
			// 
			// cbxIncrease
			// 
			this.cbxIncrease.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxIncrease.AutoCheck = false;
			this.cbxIncrease.Location = new System.Drawing.Point(13, 92);
			this.cbxIncrease.Name = "cbxIncrease";
			this.cbxIncrease.Size = new System.Drawing.Size(159, 24);
			this.cbxIncrease.TabIndex = 160;
			this.cbxIncrease.Text = "Increase Normal Length (+)";
			this.cbxIncrease.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxIncrease.Click += new System.EventHandler(this.cbxIncrease_Click);
			// 
			// cbxDecrease
			// 
			this.cbxDecrease.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxDecrease.AutoCheck = false;
			this.cbxDecrease.Location = new System.Drawing.Point(13, 116);
			this.cbxDecrease.Name = "cbxDecrease";
			this.cbxDecrease.Size = new System.Drawing.Size(159, 24);
			this.cbxDecrease.TabIndex = 161;
			this.cbxDecrease.Text = "Decrease Normal Length (-)";
			this.cbxDecrease.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxDecrease.Click += new System.EventHandler(this.cbxDecrease_Click);
			// 
			// cbxReverse
			// 
			this.cbxReverse.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxReverse.AutoCheck = false;
			this.cbxReverse.Location = new System.Drawing.Point(27, 8);
			this.cbxReverse.Name = "cbxReverse";
			this.cbxReverse.Size = new System.Drawing.Size(130, 24);
			this.cbxReverse.TabIndex = 157;
			this.cbxReverse.Text = "Reverse (Selected)";
			this.cbxReverse.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxReverse.Click += new System.EventHandler(this.cbxReverse_Click);
			// 
			// cbxReverseAll
			// 
			this.cbxReverseAll.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxReverseAll.AutoCheck = false;
			this.cbxReverseAll.Location = new System.Drawing.Point(27, 32);
			this.cbxReverseAll.Name = "cbxReverseAll";
			this.cbxReverseAll.Size = new System.Drawing.Size(130, 24);
			this.cbxReverseAll.TabIndex = 158;
			this.cbxReverseAll.Text = "Reverse (All)";
			this.cbxReverseAll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxReverseAll.Click += new System.EventHandler(this.cbxReverseAll_Click);
			// 
			// cbxResymmetry
			// 
			this.cbxResymmetry.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxResymmetry.AutoCheck = false;
			this.cbxResymmetry.Location = new System.Drawing.Point(40, 62);
			this.cbxResymmetry.Name = "cbxResymmetry";
			this.cbxResymmetry.Size = new System.Drawing.Size(103, 24);
			this.cbxResymmetry.TabIndex = 162;
			this.cbxResymmetry.Text = "Resymmetry";
			this.cbxResymmetry.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxResymmetry.Click += new System.EventHandler(this.cbxResymmetry_Click);
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.cbxComputeNormalsWeightedNormal);
			this.panel1.Controls.Add(this.cbxComputeNormalsAllWeightedNormal);
			this.panel1.Controls.Add(this.cbxComputeNormals);
			this.panel1.Controls.Add(this.cbxComputeNormalsAll);
			this.panel1.Location = new System.Drawing.Point(3, 83);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(183, 179);
			this.panel1.TabIndex = 165;
			// 
			// cbxComputeNormalsWeightedNormal
			// 
			this.cbxComputeNormalsWeightedNormal.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxComputeNormalsWeightedNormal.AutoCheck = false;
			this.cbxComputeNormalsWeightedNormal.Location = new System.Drawing.Point(13, 61);
			this.cbxComputeNormalsWeightedNormal.Name = "cbxComputeNormalsWeightedNormal";
			this.cbxComputeNormalsWeightedNormal.Size = new System.Drawing.Size(159, 53);
			this.cbxComputeNormalsWeightedNormal.TabIndex = 163;
			this.cbxComputeNormalsWeightedNormal.Text = "Compute FaceWeighted-Normals (Selected)";
			this.cbxComputeNormalsWeightedNormal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxComputeNormalsWeightedNormal.Click += new System.EventHandler(this.cbxComputeNormalsWeightedNormal_Click);
			// 
			// cbxComputeNormalsAllWeightedNormal
			// 
			this.cbxComputeNormalsAllWeightedNormal.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxComputeNormalsAllWeightedNormal.AutoCheck = false;
			this.cbxComputeNormalsAllWeightedNormal.Location = new System.Drawing.Point(13, 114);
			this.cbxComputeNormalsAllWeightedNormal.Name = "cbxComputeNormalsAllWeightedNormal";
			this.cbxComputeNormalsAllWeightedNormal.Size = new System.Drawing.Size(159, 53);
			this.cbxComputeNormalsAllWeightedNormal.TabIndex = 164;
			this.cbxComputeNormalsAllWeightedNormal.Text = "Compute FaceWeighted-Normals (All)";
			this.cbxComputeNormalsAllWeightedNormal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxComputeNormalsAllWeightedNormal.Click += new System.EventHandler(this.cbxComputeNormalsAllWeightedNormal_Click);
			// 
			// cbxComputeNormals
			// 
			this.cbxComputeNormals.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxComputeNormals.AutoCheck = false;
			this.cbxComputeNormals.Location = new System.Drawing.Point(13, 8);
			this.cbxComputeNormals.Name = "cbxComputeNormals";
			this.cbxComputeNormals.Size = new System.Drawing.Size(159, 24);
			this.cbxComputeNormals.TabIndex = 156;
			this.cbxComputeNormals.Text = "Compute Normals (Selected)";
			this.cbxComputeNormals.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxComputeNormals.Click += new System.EventHandler(this.cbxComputeNormals_Click);
			// 
			// cbxComputeNormalsAll
			// 
			this.cbxComputeNormalsAll.Appearance = System.Windows.Forms.Appearance.Button;
			this.cbxComputeNormalsAll.AutoCheck = false;
			this.cbxComputeNormalsAll.Location = new System.Drawing.Point(13, 32);
			this.cbxComputeNormalsAll.Name = "cbxComputeNormalsAll";
			this.cbxComputeNormalsAll.Size = new System.Drawing.Size(159, 24);
			this.cbxComputeNormalsAll.TabIndex = 159;
			this.cbxComputeNormalsAll.Text = "Compute Normals (All)";
			this.cbxComputeNormalsAll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbxComputeNormalsAll.Click += new System.EventHandler(this.cbxComputeNormalsAll_Click);
			// 
			// VertexNormalCtrl
			// 
			this.Controls.Add(this.gbxMain);
			this.Name = "VertexNormalCtrl";
			this.Size = new System.Drawing.Size(192, 427);
			this.gbxMain.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// The three radio buttons share panel3, so they act as one group; unchecking Single means
		/// one of the two vertex-wide modes is now chosen.
		/// </summary>
		private void rdbSingleNormal_CheckedChanged(object sender, EventArgs e)
		{
			// The designer starts with Single checked and Unify disabled, and this keeps them in
			// step afterwards.
			cbxUnify.Enabled = !rdbSingleNormal.Checked;
		}
		/// <summary>
		/// The designer sets AutoCheck false, so a click never toggles the checked state; it only
		/// reaches this forwarder.
		/// </summary>
		private void cbxComputeNormals_Click( Object sender, EventArgs e )
		{
			if( cbxComputeNormalsClick != null )
			{
				cbxComputeNormalsClick( sender, e );
			}
		}

		private void cbxComputeNormalsAll_Click( Object sender, EventArgs e )
		{
			if ( cbxComputeNormalsAllClick != null )
			{
				cbxComputeNormalsAllClick( sender, e );
			}
		}

		private void cbxComputeNormalsWeightedNormal_Click(Object sender, EventArgs e)
		{
			if (cbxComputeNormalsWeightedNormalClick != null)
			{
				cbxComputeNormalsWeightedNormalClick(sender, e);
			}
		}
		private void cbxComputeNormalsAllWeightedNormal_Click(Object sender, EventArgs e)
		{
			if (cbxComputeNormalsAllWeightedNormalClick != null)
			{
				cbxComputeNormalsAllWeightedNormalClick(sender, e);
			}
		}
		private void cbxReverse_Click( Object sender, EventArgs e )
		{
			if( cbxReverseClick != null )
			{
				cbxReverseClick( sender, e );
			}
		}

		private void cbxReverseAll_Click( Object sender, EventArgs e )
		{
			if( cbxReverseAllClick != null )
			{
				cbxReverseAllClick( sender, e );
			}
		}

		/// <summary>
		/// Forwarded like the others; the mirroring logic belongs to whoever assigns
		/// cbxResymmetryClick.
		/// </summary>
		private void cbxResymmetry_Click( Object sender, EventArgs e )
		{
			if( cbxResymmetryClick != null )
			{
				cbxResymmetryClick( sender, e );
			}
		}

		private void cbxIncrease_Click( Object sender, EventArgs e )
		{
			if( cbxIncreaseClick != null )
			{
				cbxIncreaseClick( sender, e );
			}
		}

		/// <summary>
		/// Same null-guarded forwarding as Increase; the step size is decided by the assigned
		/// callback.
		/// </summary>
		private void cbxDecrease_Click( Object sender, EventArgs e )
		{
			if( cbxDecreaseClick != null )
			{
				cbxDecreaseClick( sender, e );
			}
		}
	}
}
