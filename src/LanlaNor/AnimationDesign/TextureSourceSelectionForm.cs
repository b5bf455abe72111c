/*
 * A fixed tool-window dialog that gives its answer only through DialogResult: OK from btnSystem
 * and Yes from btnStore.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for TextureSourceSelectionForm.
	/// </summary>
	public class TextureSourceSelectionForm : FrontOperationForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

        public TextureSourceSelectionForm()
        {
            //
            // Required designer method
            //
            InitializeComponent();           
        }

        /// <summary>
        /// Passes the graphic window and the parent form to FrontOperationForm; the parameterless
        /// constructor leaves them out.
        /// </summary>
        public TextureSourceSelectionForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            //
            // Required designer method
            //
            InitializeComponent();           
        }       

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
            this.SuspendLayout();
            // 
            // TextureSourceSelectionForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(226, 56);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));            
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "TextureSourceSelectionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Texture Source Selection";
            this.Load += new System.EventHandler(this.TextureSourceSelectionForm_Load);
            this.ResumeLayout(false);

        }		
		#endregion

        /// <summary>
        /// The caller tells the two choices apart by the DialogResult returned: OK here, Yes from
        /// btnStore_Click.
        /// </summary>
        private void btnSystem_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void btnStore_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// Sets OK as the result when the form loads. On a form shown with ShowDialog, setting
        /// DialogResult closes the form.
        /// </summary>
        private void TextureSourceSelectionForm_Load(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;  
        }

	}
}
