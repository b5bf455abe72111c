using System;
using System.Collections;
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
        /// Shows the counts of the scene and of the selection, and the display flags of the
        /// selected objects. It runs when the panel comes into view and, while it is in view,
        /// whenever the views are drawn anew after a change.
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

            // An instance is shown with the flags of its source, which the render commands set.
            ArrayList objects = new ArrayList();
            foreach (CharacterHolder ch in md.AllSelectedCharacters)
            {
                CharacterHolder ct = ch.isInstance ? ch.instanceSourceCharacterHolder : ch;
                if (ct != null && ct.character != null) objects.Add(ct);
            }
            // The four draw modes and the three edge styles are each one flag combination, as the
            // bottom bar's object menu checks them.
            ShowFlag(cbxSolid, objects, ct => !ct.character.drawInTransparent && !ct.character.drawInGray && !ct.character.drawInWireFrame);
            ShowFlag(cbxSolidGray, objects, ct => !ct.character.drawInTransparent && ct.character.drawInGray && !ct.character.drawInWireFrame);
            ShowFlag(cbxTransparent, objects, ct => ct.character.drawInTransparent && !ct.character.drawInGray && !ct.character.drawInWireFrame);
            ShowFlag(cbxWireMesh, objects, ct => !ct.character.drawInTransparent && !ct.character.drawInGray && ct.character.drawInWireFrame);
            ShowFlag(cbxNormalEdge, objects, ct => !ct.RenderInSharpEdges && !ct.RenderInSoftEdges);
            ShowFlag(cbxSharpEdge, objects, ct => ct.RenderInSharpEdges && !ct.RenderInSoftEdges);
            ShowFlag(cbxSmoothEdge, objects, ct => !ct.RenderInSharpEdges && ct.RenderInSoftEdges);
            ShowFlag(cbxHardEdge, objects, ct => !ct.isOrganicType);
            ShowFlag(cbxOrganic, objects, ct => ct.isOrganicType);
            ShowFlag(cbxMatCapEnabled, objects, ct => ct.character.canRenderInMatCap);
            ShowFlag(cbxTextureVisible, objects, ct => ct.ShowTexture);
            ShowFlag(cbxVertexColorEnabled, objects, ct => ct.VertexColorRenderEnabled);
        }

        /// <summary>Ticks the box when all the objects have the flag, half ticks it when only some have it.</summary>
        private static void ShowFlag(CheckBox box, ArrayList objects, Predicate<CharacterHolder> flag)
        {
            int count = 0;
            foreach (CharacterHolder ct in objects)
            {
                if (flag(ct)) count++;
            }
            box.CheckState = count == 0 ? CheckState.Unchecked : (count == objects.Count ? CheckState.Checked : CheckState.Indeterminate);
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
