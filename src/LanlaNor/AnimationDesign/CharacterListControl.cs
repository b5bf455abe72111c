/*
 * Builds a fixed-size panel: a group box holding a six-column details list view with a
 * fourteen-item row context menu, and Unhide and Rename buttons below it. Every control other than
 * the menu strip is a public field and no handlers are attached here, so other code must fill the
 * list and wire the commands. The constructor must build the controls before storing its
 * references, then passes itself to the main form's SetShiftFocusControl and leaves the panel
 * hidden.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the object list tool: every scene object as a row (name, faces, vertices,
    /// size, components, spline length), unhide and rename buttons and the row context menu.
    /// CharacterListOp fills the list and handles every command.
    /// </summary>
    public class CharacterListControl : System.Windows.Forms.UserControl
    {
        public System.Windows.Forms.GroupBox gbxParams;
        public System.Windows.Forms.ListView characterListView;
        public System.Windows.Forms.Button btnUnhide;
        public System.Windows.Forms.Button btnRename;
        /// <summary>
        /// Only the strip is private; its items stay public so handlers can be attached to each
        /// command.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        public System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem duplicateToolStripMenuItem1;
        public System.Windows.Forms.ToolStripMenuItem hideUnhideToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem freezeUnfreezeToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem solidToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem solidGrayToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem transparentToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem wireMeshToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem sharpEdgesToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem smoothEdgesToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem normalEdgesToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem addToRetopReferenceListToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem removeFromRetopoReferenceListToolStripMenuItem;
        private AnimationDesignForm mainForm;
        private BodyModControl parent;
        private System.ComponentModel.IContainer components = null;

        public CharacterListControl(AnimationDesignForm mainForm, BodyModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.parent = parent;
            this.mainForm.SetShiftFocusControl(this);
            // The panel starts hidden, so whoever owns it must set Visible before it appears.
            this.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the context menu strip is created with components, so this disposes the menu;
            // child controls are disposed by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The column widths sum to 70 + 40 + 40 + 60 + 40 + 60 = 310 pixels against a 180-pixel
        /// list, so the list scrolls sideways.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.characterListView = new System.Windows.Forms.ListView();
            this.btnUnhide = new System.Windows.Forms.Button();
            this.btnRename = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.hideUnhideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.freezeUnfreezeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.solidToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.solidGrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transparentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wireMeshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sharpEdgesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smoothEdgesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.normalEdgesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addToRetopReferenceListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeFromRetopoReferenceListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gbxParams.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.renameToolStripMenuItem, this.deleteToolStripMenuItem, this.duplicateToolStripMenuItem1, this.hideUnhideToolStripMenuItem, this.freezeUnfreezeToolStripMenuItem, this.solidToolStripMenuItem, this.solidGrayToolStripMenuItem, this.transparentToolStripMenuItem, this.wireMeshToolStripMenuItem, this.sharpEdgesToolStripMenuItem, this.smoothEdgesToolStripMenuItem, this.normalEdgesToolStripMenuItem, this.addToRetopReferenceListToolStripMenuItem, this.removeFromRetopoReferenceListToolStripMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            this.renameToolStripMenuItem.Text = "Rename";
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Text = "Delete";
            this.duplicateToolStripMenuItem1.Name = "duplicateToolStripMenuItem1";
            this.duplicateToolStripMenuItem1.Text = "Duplicate";
            this.hideUnhideToolStripMenuItem.Name = "hideUnhideToolStripMenuItem";
            this.hideUnhideToolStripMenuItem.Text = "Hide/Unhide";
            this.freezeUnfreezeToolStripMenuItem.Name = "freezeUnfreezeToolStripMenuItem";
            this.freezeUnfreezeToolStripMenuItem.Text = "Freeze/Unfreeze";
            this.solidToolStripMenuItem.Name = "solidToolStripMenuItem";
            this.solidToolStripMenuItem.Text = "Solid";
            this.solidGrayToolStripMenuItem.Name = "solidGrayToolStripMenuItem";
            this.solidGrayToolStripMenuItem.Text = "Solid Gray";
            this.transparentToolStripMenuItem.Name = "transparentToolStripMenuItem";
            this.transparentToolStripMenuItem.Text = "Transparent";
            this.wireMeshToolStripMenuItem.Name = "wireMeshToolStripMenuItem";
            this.wireMeshToolStripMenuItem.Text = "Wire Mesh";
            this.sharpEdgesToolStripMenuItem.Name = "sharpEdgesToolStripMenuItem";
            this.sharpEdgesToolStripMenuItem.Text = "Sharp Edges";
            this.smoothEdgesToolStripMenuItem.Name = "smoothEdgesToolStripMenuItem";
            this.smoothEdgesToolStripMenuItem.Text = "Smooth Edges";
            this.normalEdgesToolStripMenuItem.Name = "normalEdgesToolStripMenuItem";
            this.normalEdgesToolStripMenuItem.Text = "Normal Edges";
            this.addToRetopReferenceListToolStripMenuItem.Name = "addToRetopReferenceListToolStripMenuItem";
            this.addToRetopReferenceListToolStripMenuItem.Text = "Add To Retopo Reference List";
            this.removeFromRetopoReferenceListToolStripMenuItem.Name = "removeFromRetopoReferenceListToolStripMenuItem";
            this.removeFromRetopoReferenceListToolStripMenuItem.Text = "Remove From Retopo Reference List";
            // 
            // characterListView
            // 
            this.characterListView.Columns.Add("Name", 70);
            this.characterListView.Columns.Add("Faces", 40);
            this.characterListView.Columns.Add("Verts", 40);
            this.characterListView.Columns.Add("Size", 60);
            this.characterListView.Columns.Add("Comps", 40);
            this.characterListView.Columns.Add("Length", 60);
            this.characterListView.ContextMenuStrip = this.contextMenuStrip1;
            this.characterListView.FullRowSelect = true;
            this.characterListView.HideSelection = false;
            this.characterListView.Location = new System.Drawing.Point(6, 14);
            this.characterListView.Name = "characterListView";
            this.characterListView.Size = new System.Drawing.Size(180, 380);
            this.characterListView.TabIndex = 0;
            this.characterListView.View = System.Windows.Forms.View.Details;
            // 
            // btnUnhide
            // 
            this.btnUnhide.Location = new System.Drawing.Point(6, 400);
            this.btnUnhide.Name = "btnUnhide";
            this.btnUnhide.Size = new System.Drawing.Size(86, 22);
            this.btnUnhide.TabIndex = 1;
            this.btnUnhide.Text = "Unhide";
            // 
            // btnRename
            // 
            this.btnRename.Location = new System.Drawing.Point(100, 400);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(86, 22);
            this.btnRename.TabIndex = 2;
            this.btnRename.Text = "Rename";
            // 
            // gbxParams
            // 
            this.gbxParams.Controls.Add(this.characterListView);
            this.gbxParams.Controls.Add(this.btnUnhide);
            this.gbxParams.Controls.Add(this.btnRename);
            this.gbxParams.Location = new System.Drawing.Point(0, 0);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(192, 430);
            this.gbxParams.TabIndex = 0;
            this.gbxParams.TabStop = false;
            // 
            // CharacterListControl
            // 
            this.Controls.Add(this.gbxParams);
            this.Name = "CharacterListControl";
            this.Size = new System.Drawing.Size(192, 430);
            this.gbxParams.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
