using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Shows the object, mesh, polygon, triangle, edge and vertex counts of the scene and the selection, and the current display flags. Can be docked and resized.
    /// </summary>
    public partial class SceneInfoControl : System.Windows.Forms.UserControl
    {
        #region Constructor and Destructors
        /// <summary>
        /// Takes the main form this scene info panel belongs to. The sizes of this class are not all set until its visible box is rendered.
        /// </summary>
        public SceneInfoControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();
            
            //Assign the mainForm controls to this class
            this.mainForm = mainForm;
            // Uses the stored form, so the field must be assigned before this call.
            this.mainForm.SetShiftFocusControl(this);
            //Assign tooltips
            AbstractGraphicWindow.AddToolTipControl(toolTip1);
        }
        #endregion
        #region Import and Export Stuff

        #endregion

        #region Miscellaneous
        /// <summary>
        /// Shows the counts of the scene and of the selection. It runs when the panel comes into
        /// view and, while it is in view, whenever the views are drawn anew after a change.
        /// </summary>
        public void UpdateContents()
        {
            ModelDesigner md = graphicWindow == null ? null : graphicWindow.modelDesigner;
            if (md == null)
            {
                return;
            }
            txtObjectsScene.Text = md.strObjectsScene;
            txtMeshesScene.Text = md.strMeshesScene;
            txtPolygonsScene.Text = md.strPolygonsScene;
            txtFacesScene.Text = md.strFacesScene;
            txtEdgesScene.Text = md.strEdgesScene;
            txtVerticesScene.Text = md.strVerticesScene;
            txtObjectsSelection.Text = md.strObjectsSelection;
            txtMeshesSelection.Text = md.strMeshesSelection;
            txtPolygonsSelection.Text = md.strPolygonsSelection;
            txtFacesSelection.Text = md.strFacesSelection;
            txtEdgesSelection.Text = md.strEdgesSelection;
            txtVerticesSelection.Text = md.strVerticesSelection;
        }
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                UpdateContents();
            }
        }
        /// <summary>
        /// Wire the Parent to resize this control when the parent is resized
        /// </summary>
        public void SetSizeEventControl()
        {
            // Parent must already be set, or this throws. Each call adds another handler, so it
            // should run once per parent.
            Parent.SizeChanged += Parent_SizeChanged;
            // Sizes the control right away instead of waiting for the first parent resize. The
            // handler ignores sender and e, so nulls are fine.
            Parent_SizeChanged(null, null);
        }
        private void Parent_SizeChanged(object sender, System.EventArgs e)
        {
            // The control may have been removed from its parent while the handler is still
            // subscribed.
            if (Parent != null)
            {
                //get and set size
                int controlMinWidth = 120;
                // The minimum stops the text box width from going negative on a very small host.
                int controlMinHeight = 120;

                //Resize the whole control
                this.Size = new Size(Math.Max(controlMinWidth, Parent.ClientSize.Width), Math.Max(controlMinHeight, Parent.ClientSize.Height));

                //Resize the main box panel
                gbxMain.Size = Size;

                //Resize the count text boxes to the new width
                var textBoxWidth = Size.Width - panel1.Location.X - txtObjectsScene.Location.X - 4;
                txtObjectsScene.Width = textBoxWidth;
                txtMeshesScene.Width = textBoxWidth;
                txtPolygonsScene.Width = textBoxWidth;
                txtFacesScene.Width = textBoxWidth;
                txtEdgesScene.Width = textBoxWidth;
                txtVerticesScene.Width = textBoxWidth;


                txtObjectsSelection.Width = textBoxWidth;
                txtMeshesSelection.Width = textBoxWidth;
                txtPolygonsSelection.Width = textBoxWidth;
                txtFacesSelection.Width = textBoxWidth;
                txtEdgesSelection.Width = textBoxWidth;
                txtVerticesSelection.Width = textBoxWidth;
                //Set the width of the outer panels using the width of the textbox
                panelMisc.Width = panel2.Width = panel1.Width = txtObjectsScene.Location.X + txtObjectsScene.Width + 2;

                //Set miscellaneous panel, at least manually
                panel4.Width = panel6.Width = panel7.Width = panel8.Width = panelMisc.Width - 6;


                //Lay out the parent again with the new sizes
                Parent.PerformLayout();
            }
        }
        #endregion
    }
}
