/*
 * A dialog offering three mutually exclusive methods as radio buttons in one group box. The
 * constructor that takes an index checks the matching button, and MethodIndex reads the choice
 * back as 0, 1 or 2.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
	public class FrameSymmetricMethodSelectionForm : LanlaNor.FrontOperationForm
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.RadioButton rdbWhole;
		private System.Windows.Forms.RadioButton rdbPartial;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton rdbMirror;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Returns 2 whenever neither of the first two buttons is checked, so the third button is
		/// the fallback.
		/// </summary>
		public int MethodIndex
		{
			get
			{
				if( rdbWhole.Checked )
					return 0;
				else if( rdbPartial.Checked )
					return 1;
				else
					return 2;
			}
		}
	
		public FrameSymmetricMethodSelectionForm()
		{
			//
			// Windows 窗体设计器支持所必需的
			//			
			InitializeComponent();
		}
		
		public FrameSymmetricMethodSelectionForm( int currentMethod, AnimationDesignGraphicWindow graphicWindow, 
							LanlaNor.FrontOperationForm parentForm ) : base( graphicWindow, parentForm )
		{
			//
			// Windows 窗体设计器支持所必需的
			//			
			InitializeComponent();
			
			// Runs after InitializeComponent, which creates the buttons and checks rdbPartial. An
			// index outside 0 to 2 leaves that default in place, so MethodIndex then returns 1.
			switch( currentMethod )
			{
				case 0:
					rdbWhole.Checked = true;
					break;
				case 1:
					rdbPartial.Checked = true;
					break;
				case 2:
					rdbMirror.Checked = true;
					break;
			}

		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrameSymmetricMethodSelectionForm));
			this.rdbWhole = new System.Windows.Forms.RadioButton();
			this.rdbPartial = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.rdbMirror = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// rdbWhole
			// 
			this.rdbWhole.Location = new System.Drawing.Point(104, 32);
			this.rdbWhole.Name = "rdbWhole";
			this.rdbWhole.Size = new System.Drawing.Size(112, 24);
			this.rdbWhole.TabIndex = 0;
			this.rdbWhole.Text = "whole body swap";
			// 
			// rdbPartial
			// 
			this.rdbPartial.Checked = true;
			this.rdbPartial.Location = new System.Drawing.Point(104, 72);
			this.rdbPartial.Name = "rdbPartial";
			this.rdbPartial.Size = new System.Drawing.Size(112, 24);
			this.rdbPartial.TabIndex = 1;
			this.rdbPartial.TabStop = true;
			this.rdbPartial.Text = "partial swap";
			// 
			// label1
			// 
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.Location = new System.Drawing.Point(56, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(24, 24);
			this.label1.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
			this.label2.Location = new System.Drawing.Point(80, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(24, 24);
			this.label2.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
			this.label3.Location = new System.Drawing.Point(80, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(24, 24);
			this.label3.TabIndex = 6;
			// 
			// label4
			// 
			this.label4.Image = ((System.Drawing.Image)(resources.GetObject("label4.Image")));
			this.label4.Location = new System.Drawing.Point(56, 72);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(24, 24);
			this.label4.TabIndex = 5;
			// 
			// label5
			// 
			this.label5.Image = ((System.Drawing.Image)(resources.GetObject("label5.Image")));
			this.label5.Location = new System.Drawing.Point(80, 112);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(24, 24);
			this.label5.TabIndex = 8;
			// 
			// label6
			// 
			this.label6.Image = ((System.Drawing.Image)(resources.GetObject("label6.Image")));
			this.label6.Location = new System.Drawing.Point(56, 112);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(24, 24);
			this.label6.TabIndex = 7;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.rdbMirror,
																					this.rdbPartial,
																					this.label1,
																					this.label4,
																					this.label5,
																					this.label6,
																					this.rdbWhole,
																					this.label3,
																					this.label2});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(288, 152);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Please choose a method";
			// 
			// rdbMirror
			// 
			this.rdbMirror.Location = new System.Drawing.Point(104, 112);
			this.rdbMirror.Name = "rdbMirror";
			this.rdbMirror.Size = new System.Drawing.Size(112, 24);
			this.rdbMirror.TabIndex = 9;
			this.rdbMirror.Text = "flection";
			// 
			// FrameSymmetricMethodSelectionForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(306, 168);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrameSymmetricMethodSelectionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Frame Symmetric Method Selection Form";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
