using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModellingControlBottomBar
    {
        /// <summary>
        /// Where the bar's panels are placed: not laid out yet, along the bottom or down the side.
        /// </summary>
        public enum PositionLayoutStyle { None, Horizontally, Vertically }

        private PositionLayoutStyle layoutStyle = PositionLayoutStyle.None;

        // Back colours of a checked manipulator button and of a checked snapping box.
        private Color manipulatorBtnBackColor { get { return MyCheckButton.BarBtnCheckedColor; } }
        private Color snappingControlOnColor { get { return MyCheckButton.BarBtnCheckedColor; } }

        // Seconds between two refreshes of the bar from the loop timer.
        private float idleTimeThreshold = 0.2f;

        /// <summary>While set, SaveTransformContraintStyle keeps the saved style and revert keeps it too.</summary>
        public bool SaveTransformContraintStyleDisabled { get; set; }

        #region steppings
        /// <summary>The move step in use; 0 when stepping is off.</summary>
        public float moveStepValue
        {
            get { return this.MoveStepValue(false); }
        }

        /// <summary>
        /// The move step typed in the bar. Unless ignoreSteppingState, it is 0 when the stepping is
        /// set to work only while Ctrl is held and Ctrl is up.
        /// </summary>
        public float MoveStepValue(bool ignoreSteppingState)
        {
            if (!ignoreSteppingState && this.SteppingEnabledOnCtrlDown && (Control.ModifierKeys & Keys.Control) == 0)
            {
                return 0f;
            }
            return this.MoveStepValueSet;
        }

        /// <summary>The scale step as typed: the Maya style one or the plain one.</summary>
        public float GetScaleStepValue_Raw(bool mayaStyleScaleStepping)
        {
            return mayaStyleScaleStepping ? this.scaleStepValueSetMaya : this.scaleStepValueSet;
        }

        /// <summary>The angle step (radians) without its sign and whole turns.</summary>
        public float angleSnapValueTrimmed
        {
            get { return (float)(Math.Abs(this.angleSnapValue) % (2 * Math.PI)); }
        }
        #endregion

        #region selection menu
        // The single selected object when it is a mesh object.
        private CharacterHolder chMesh
        {
            get { return this.GetMeshObject(this.chOneNew); }
        }

        private CharacterHolder GetMeshObject(CharacterHolder ch)
        {
            return ch != null && ch.isMeshObject ? ch : null;
        }

        // The mesh objects among the selected ones (the single object or the selection list).
        private ArrayList GetMeshObjects()
        {
            ArrayList meshChs = new ArrayList();
            if (this.chOneNew != null)
            {
                if (this.GetMeshObject(this.chOneNew) != null)
                    meshChs.Add(this.chOneNew);
            }
            else if (this.selectedChs != null)
            {
                foreach (CharacterHolder ch in this.selectedChs)
                {
                    if (this.GetMeshObject(ch) != null)
                        meshChs.Add(ch);
                }
            }
            return meshChs;
        }

        // The "Main Menu" item of the context menu carries copies of the main window's menus.
        private void PopulateMainMenu9()
        {
            this.ClearDropDownItems(this.mnuMainMenu9);
            foreach (MenuItem mi in this.mainForm.mainMenu1.MenuItems)
            {
                this.AddMenuItem9(this.mnuMainMenu9, mi);
            }
        }

        // The "Viewport" item carries copies of the viewport's context menu.
        private void PopulateViewportMenu9()
        {
            this.ClearDropDownItems(this.mnuViewportMenu9);
            foreach (MenuItem mi in this.mainForm.viewContextMenu.MenuItems)
            {
                this.AddMenuItem9(this.mnuViewportMenu9, mi);
            }
        }

        private void ClearDropDownItems(ToolStripMenuItem parent)
        {
            ArrayList items = new ArrayList(parent.DropDownItems);
            parent.DropDownItems.Clear();
            foreach (ToolStripItem item in items)
            {
                this.tb_miNew_miOriginal.Remove(item);
                item.Dispose();
            }
        }

        /// <summary>
        /// Adds a copy of the menu item (and of its children) under parent; a click on the copy
        /// clicks the original. The main context menu entry is not copied.
        /// </summary>
        private void AddMenuItem9(ToolStripMenuItem parent, MenuItem mi)
        {
            if (mi == this.mainForm.mnuMainContextMenu)
            {
                return;
            }
            if (mi.Text == "-")
            {
                ToolStripSeparator separator = new ExtendedToolStripSeparator();
                separator.Visible = mi.Visible;
                parent.DropDownItems.Add(separator);
                this.tb_miNew_miOriginal[separator] = mi;
                return;
            }

            ToolStripMenuItem ti = new ToolStripMenuItem(mi.Text);
            ti.BackColor = GraphicForm.MenuItemNormalBackColor;
            ti.ForeColor = GraphicForm.MenuItemTextForeColor;
            ti.Enabled = mi.Enabled;
            ti.Visible = mi.Visible;
            if (mi.Checked && mi.RadioCheck)
                ti.CheckState = CheckState.Indeterminate;
            else
                ti.Checked = mi.Checked;
            parent.DropDownItems.Add(ti);
            this.tb_miNew_miOriginal[ti] = mi;
            ti.Click += new EventHandler(this.menuItem9_Click);
            foreach (MenuItem child in mi.MenuItems)
            {
                this.AddMenuItem9(ti, child);
            }
        }

        private void menuItem9_Click(object sender, EventArgs e)
        {
            MenuItem mi = this.tb_miNew_miOriginal[sender] as MenuItem;
            if (mi != null && ((ToolStripMenuItem)sender).DropDownItems.Count == 0)
            {
                mi.PerformClick();
            }
        }

        // Every drop-down of the context menu hands the focus back to the main window when it opens.
        private void SetToolStripItemStayOpenClickEvent()
        {
            foreach (ToolStripItem item in this.contextMenuStrip1.Items)
            {
                this.SetToolStripItemStayOpenClickEvent(item);
            }
        }

        private void SetToolStripItemStayOpenClickEvent(ToolStripItem ti)
        {
            ToolStripMenuItem tmi = ti as ToolStripMenuItem;
            if (tmi == null)
            {
                return;
            }
            tmi.DropDownOpened -= this.menuItem9_DropDownOpened;
            tmi.DropDownOpened += this.menuItem9_DropDownOpened;
            foreach (ToolStripItem child in tmi.DropDownItems)
            {
                this.SetToolStripItemStayOpenClickEvent(child);
            }
        }

        private void menuItem9_DropDownOpened(object sender, EventArgs e)
        {
            ((Control)this.mainForm).Focus();
        }

        // Copies of checkable main menu items get the checkable back colour.
        private void SetCheckToolStripMenuItemSign()
        {
            foreach (ToolStripItem item in this.contextMenuStrip1.Items)
            {
                this.SetCheckToolStripMenuItemSign(item);
            }
        }

        private void SetCheckToolStripMenuItemSign(ToolStripItem ti)
        {
            ToolStripMenuItem tmi = ti as ToolStripMenuItem;
            if (tmi == null)
            {
                return;
            }
            MenuItem mi = this.tb_miNew_miOriginal[tmi] as MenuItem;
            if (mi != null)
            {
                tmi.ForeColor = GraphicForm.MenuItemTextForeColor;
                tmi.BackColor = this.mainForm.CheckMenuItemsContains(mi) ? GraphicForm.MenuItemCheckableBackColor : GraphicForm.MenuItemNormalBackColor;
            }
            foreach (ToolStripItem child in tmi.DropDownItems)
            {
                this.SetCheckToolStripMenuItemSign(child);
            }
        }
        #endregion
    }
}
