/*
 * A parameter panel holding only an empty group box, shown for primitives that have no settings of
 * their own. The constructor registers the panel with the main form through SetShiftFocusControl
 * and then hides it, so the host must make it visible. The graphicWindow property casts the main
 * form's window again on every read instead of caching it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public class EmptyPrimitiveObjectParamControl : System.Windows.Forms.UserControl
	{
		AnimationDesignForm mainForm = null;
		BodyModControl parent = null;
		LanlaNor.AnimationDesign.AnimationDesignGraphicWindow graphicWindow
		{
			get{ return (LanlaNor.AnimationDesign.AnimationDesignGraphicWindow)mainForm.graphicWindow;}
		}
		public System.Windows.Forms.GroupBox gbxParams;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public EmptyPrimitiveObjectParamControl( AnimationDesignForm mainForm, BodyModControl parent )
		{
			InitializeComponent();

			this.mainForm = mainForm;
			mainForm.SetShiftFocusControl( this );
			this.parent = parent;

			this.Visible = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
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
			this.gbxParams = new System.Windows.Forms.GroupBox();
			this.SuspendLayout();
			// 
			// gbxParams
			// 
			this.gbxParams.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Name = "gbxParams";
			this.gbxParams.Size = new System.Drawing.Size(200, 316);
			this.gbxParams.TabIndex = 10;
			this.gbxParams.TabStop = false;
			// 
			// EmptyPrimitiveObjectParamControl
			// 
			this.Controls.Add(this.gbxParams);
			this.Name = "EmptyPrimitiveObjectParamControl";
			this.Size = new System.Drawing.Size(200, 316);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
