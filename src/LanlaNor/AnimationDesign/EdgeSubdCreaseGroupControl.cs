/*
 * Shows the edge subdivision crease groups of one mesh object as a scrollable list of row
 * controls, and lets the user add, remove, rename, reweight and sort groups and move edges into or
 * out of a single selected group. Populate picks the object or clears it. BuildList or OnUndoRedo
 * turns ch.edgeSubdCreaseGroups into EdgeSubdCreaseGroupItem wrappers held in groupList.
 * UpdateItemListView then brings panelList's child controls in line with those items, sorts and
 * stacks them, and refreshes the scroll bar, stripe colors and header widths. Data changes go
 * through modelDesigner.edgeSubdCreaseOp, and edge counts are rebuilt from each edge's
 * crease-group value, which is read as a 1-based position in groupList.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public class EdgeSubdCreaseGroupControl : UserControl
    {
        public delegate void MathSelect(int style, float val, float val2, int booleanStyle);
        public MathSelect mathSelect;

        private AnimationDesignForm mainForm;

        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }

        /// <summary>
        /// Object whose groups are listed. It is null when no object qualifies or the dock panel is
        /// hidden, and every button handler checks it before acting.
        /// </summary>
        private CharacterHolder ch;
        /// <summary>
        /// Total base-mesh edge count taken when ch was chosen; Populate compares a fresh total
        /// against it to decide whether the counts need rebuilding.
        /// </summary>
        private int chNumEdges;

        /// <summary>
        /// Holds EdgeSubdCreaseGroupItem objects in the holder's group order, with new groups
        /// appended. UpdateEdgeNumbersDisplay matches edge values to this order, not to the sorted
        /// display order.
        /// </summary>
        private ArrayList groupList = new ArrayList();

        /// <summary>
        /// Pairs one crease-group data object with its row control and turns the row's events into
        /// renames, selection changes and weight edits.
        /// </summary>
        private class EdgeSubdCreaseGroupItem
        {
            EdgeSubdCreaseGroupControl parentCtrl;
            public BaseCharacterHolder.EdgeSubdCreaseGroup creaseGroup;
            public EdgeSubdCreaseGroupItemControl ctrl;

            /// <summary>
            /// The selection flag lives on the row control, so any code that reads or sets it
            /// changes what the row shows.
            /// </summary>
            public bool Selected
            {
                get
                {
                    return ctrl.Selected;
                }
                set
                {
                    ctrl.Selected = value;
                }
            }

            /// <summary>
            /// NumEdges starts at 0 here and gets its real value only when the owner calls
            /// UpdateEdgeNumbersDisplay.
            /// </summary>
            public EdgeSubdCreaseGroupItem(EdgeSubdCreaseGroupControl parentCtrl, BaseCharacterHolder.EdgeSubdCreaseGroup creaseGroup)
            {
                this.parentCtrl = parentCtrl;
                this.creaseGroup = creaseGroup;

                ctrl = new EdgeSubdCreaseGroupItemControl(parentCtrl.mainForm);
                ctrl.onItemMouseDown += new EdgeSubdCreaseGroupItemControl.OnItemMouseDown(OnMouseDown);
                ctrl.onNameChanged += new EdgeSubdCreaseGroupItemControl.OnNameChanged(OnNameChanged);
                // A left press on the weight input opens a unit, each scroll step applies the
                // current weight, and finishing the drag closes the unit. A typed value runs open,
                // set and close in one call.
                ctrl.txtCtrlPair.onMouseLeftButtongDown += new TxtCtrlPair.OnMouseLeftButtongDown(CreateKey);
                ctrl.txtCtrlPair.onScrolled += new TxtCtrlPair.OnScrolled(Apply);
                ctrl.txtCtrlPair.onValueChangeFinished += new TxtCtrlPair.OnValueChangeFinished(ApplyAndConfirmKey);
                ctrl.txtCtrlPair.onValueChanged3 += new TxtCtrlPair.OnValueChanged3(OnWeightValueInputChanged);
                ctrl.CtrlName = creaseGroup.name;
                ctrl.Weight = creaseGroup.weight;
                ctrl.NumEdges = 0;
            }

            public void Dispose()
            {
                ctrl.Dispose();
            }

            /// <summary>
            /// Only clicks on the name box, or on the row left of the name box's width, change the
            /// selection. Ctrl toggles this row, Shift with or without Ctrl selects every row, and
            /// a plain click selects this row alone. A click on the edge-count label clears every
            /// selection instead.
            /// </summary>
            private void OnMouseDown(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (sender == ctrl.txtName || sender == ctrl && e.X < ctrl.txtName.Width)
                    {
                        if (Control.ModifierKeys == Keys.Control)
                        {
                            Selected = !Selected;
                            parentCtrl.Focus();
                        }
                        else if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == (Keys.Shift | Keys.Control))
                        {
                            foreach (EdgeSubdCreaseGroupItem item in parentCtrl.groupList)
                            {
                                item.Selected = true;
                            }
                        }
                        else
                        {
                            foreach (EdgeSubdCreaseGroupItem item in parentCtrl.groupList)
                            {
                                if (item != this)
                                {
                                    item.Selected = false;
                                }
                            }
                            Selected = true;
                        }
                    }
                    else if(sender == ctrl.lblNumEdges)
                    {
                        foreach (EdgeSubdCreaseGroupItem item in parentCtrl.groupList)
                        {
                            item.Selected = false;
                        }
                        ctrl.lblNumEdges.Focus();
                    }
                }
            }

            /// <summary>
            /// A rename is accepted only when the name is not blank, is shorter than 100 characters
            /// after trimming, and no other group has exactly this untrimmed, case-sensitive name.
            /// Renaming to "  ", or to the name of another group, puts the old name back in the
            /// box.
            /// </summary>
            private void OnNameChanged(String newName, String oldName)
            {
                bool needApply = false;

                if (!String.IsNullOrWhiteSpace(newName) && newName.Trim().Length < 100)
                {
                    needApply = true;
                    // check whether the new name is unique
                    foreach (EdgeSubdCreaseGroupItem item in parentCtrl.groupList)
                    {
                        if (item != this && item.creaseGroup.name == newName)
                        {
                            needApply = false;
                            break;
                        }
                    }
                }
                if (needApply)
                {
                    ctrl.CtrlName = newName;
                    creaseGroup.name = newName;

                    // The name may be the sort key, so the list is re-sorted. This row is then
                    // made the only selection and scrolled into view.
                    parentCtrl.UpdateItemListView();
                    parentCtrl.Select(this, false);
                }
                else
                {
                    ctrl.CtrlName = oldName;
                }
            }

            /// <summary>
            /// Opens a crease-group unit on the edit operation before the weight changes. Apply and
            /// Finish below work on that same unit.
            /// </summary>
            private void CreateKey()
            {
                parentCtrl.modelDesigner.edgeSubdCreaseOp.CreateCreaseGroupUnit(parentCtrl.ch, creaseGroup);
            }

            private void Apply()
            {
                // The weight is copied from the control into the data object before each call,
                // because the operation reads it from creaseGroup.
                creaseGroup.weight = ctrl.Weight;
                parentCtrl.modelDesigner.edgeSubdCreaseOp.ApplyCreaseGroupUnit(parentCtrl.ch, creaseGroup);
            }
            private void ApplyAndConfirmKey()
            {
                creaseGroup.weight = ctrl.Weight;
                parentCtrl.modelDesigner.edgeSubdCreaseOp.FinishCreaseGroupUnit(parentCtrl.ch, creaseGroup);
            }
            /// <summary>
            /// Only valNew is used: the unit is opened, the new weight is stored and the unit is
            /// closed, all in one step.
            /// </summary>
            private void OnWeightValueInputChanged(float valOld, float valNew)
            {
                CreateKey();
                creaseGroup.weight = valNew;
                parentCtrl.modelDesigner.edgeSubdCreaseOp.FinishCreaseGroupUnit(parentCtrl.ch, creaseGroup);
            }

        }
        
        public EdgeSubdCreaseGroupControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();

            this.mainForm = mainForm;

            // Registers this control with the main form through SetShiftFocusControl.
            this.mainForm.SetShiftFocusControl(this);

            AbstractGraphicWindow.AddToolTipControl(toolTip1);

            vScrollBar1.Scroll += new ScrollEventHandler(vScrollBar1_Scroll);
            vScrollBar1.ValueChanged += new EventHandler(vScrollBar1_ValueChanged);

            lblObjectRealName.Click += new EventHandler(CtrlFocus_Click);
            lblObjectName.Click += new EventHandler(CtrlFocus_Click);
            gbxMain.Click += new EventHandler(CtrlFocus_Click);
            this.Click += new EventHandler(CtrlFocus_Click);
            lblEdges.Click += new EventHandler(CtrlFocus_Click);
            lblWeight.Click += new EventHandler(CtrlFocus_Click);

            // The name, Edges and Weight headers also sort the list. Edges and Weight get both the
            // focus handler and the sort handler.
            lblCreaseGroupName.Click += new EventHandler(lblCreaseGroupName_Click);
            lblEdges.Click += new EventHandler(lblEdges_Click);
            lblWeight.Click += new EventHandler(lblWeight_Click);

            btnAddGroup.Click += new EventHandler(btnAddGroup_Click);
            btnRemoveGroup.Click += new EventHandler(btnRemoveGroup_Click);
            btnAddEdges.Click += new EventHandler(btnAddEdges_Click);
            btnRemoveEdges.Click += new EventHandler(btnRemoveEdges_Click);
            btnSetToSelection.Click += new EventHandler(btnSetToSelection_Click);
            btnSelectEdges.Click += new EventHandler(btnSelectEdges_Click);

            lblCreaseGroupName.Tag = GraphicForm.FixedLableLengthTag;
            lblEdges.Tag = GraphicForm.FixedLableLengthTag;
            lblWeight.Tag = GraphicForm.FixedLableLengthTag;

            CheckBoxTwin.Create(new Control[] { btnAddEdges, btnAddGroup, btnRemoveEdges, btnRemoveGroup, btnSelectEdges, btnSetToSelection});
        }
        private void lblCreaseGroupName_Leave(object sender, EventArgs e)
        {
            ((Control)sender).BackColor = this.BackColor;
        }

        /// <summary>
        /// Shifts the background brightness by 0.1 toward the middle. For example, 0.8 becomes 0.7
        /// and 0.3 becomes 0.4, so the highlight stays visible on both light and dark themes; Leave
        /// puts the plain color back.
        /// </summary>
        private void lblCreaseGroupName_Enter(object sender, EventArgs e)
        {
            Color c = BackColor;
            float b = c.GetBrightness();
            b += (b > 0.5f ? -1 : 1) * 0.1f;

            ((Control)sender).BackColor = My3DUtil.GetLinearColorByBrightness(c, b);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxMain = new System.Windows.Forms.Panel();
            this.lblObjectRealName = new System.Windows.Forms.Label();
            this.lblObjectName = new System.Windows.Forms.Label();
            this.panelListBorder = new System.Windows.Forms.Panel();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.panelList = new System.Windows.Forms.Panel();
            this.btnAddEdges = new System.Windows.Forms.Button();
            this.btnRemoveGroup = new System.Windows.Forms.Button();
            this.btnAddGroup = new System.Windows.Forms.Button();
            this.btnRemoveEdges = new System.Windows.Forms.Button();
            this.lblEdges = new System.Windows.Forms.Label();
            this.lblCreaseGroupName = new System.Windows.Forms.Label();
            this.btnSelectEdges = new System.Windows.Forms.Button();
            this.btnSetToSelection = new System.Windows.Forms.Button();
            this.lblWeight = new System.Windows.Forms.Label();
            this.gbxMain.SuspendLayout();
            this.panelListBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gbxMain.Controls.Add(this.lblObjectRealName);
            this.gbxMain.Controls.Add(this.lblObjectName);
            this.gbxMain.Controls.Add(this.panelListBorder);
            this.gbxMain.Controls.Add(this.btnAddEdges);
            this.gbxMain.Controls.Add(this.btnRemoveGroup);
            this.gbxMain.Controls.Add(this.btnAddGroup);
            this.gbxMain.Controls.Add(this.btnRemoveEdges);
            this.gbxMain.Controls.Add(this.lblEdges);
            this.gbxMain.Controls.Add(this.lblCreaseGroupName);
            this.gbxMain.Controls.Add(this.btnSelectEdges);
            this.gbxMain.Controls.Add(this.btnSetToSelection);
            this.gbxMain.Controls.Add(this.lblWeight);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(437, 390);
            this.gbxMain.TabIndex = 135;
            // 
            // lblObjectRealName
            // 
            this.lblObjectRealName.AutoSize = true;
            this.lblObjectRealName.Location = new System.Drawing.Point(100, 14);
            this.lblObjectRealName.Name = "lblObjectRealName";
            this.lblObjectRealName.Size = new System.Drawing.Size(75, 13);
            this.lblObjectRealName.TabIndex = 152;
            this.lblObjectRealName.Text = "Object Name: ";
            // 
            // lblObjectName
            // 
            this.lblObjectName.Location = new System.Drawing.Point(5, 14);
            this.lblObjectName.Name = "lblObjectName";
            this.lblObjectName.Size = new System.Drawing.Size(75, 13);
            this.lblObjectName.TabIndex = 151;
            this.lblObjectName.Text = "Object Name: ";
            // 
            // panelListBorder
            // 
            this.panelListBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelListBorder.Controls.Add(this.vScrollBar1);
            this.panelListBorder.Controls.Add(this.panelList);
            this.panelListBorder.Location = new System.Drawing.Point(5, 108);
            this.panelListBorder.Name = "panelListBorder";
            this.panelListBorder.Size = new System.Drawing.Size(424, 241);
            this.panelListBorder.TabIndex = 145;
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar1.Location = new System.Drawing.Point(405, 0);
            this.vScrollBar1.Maximum = 1000;
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(17, 239);
            this.vScrollBar1.TabIndex = 2;
            this.vScrollBar1.Visible = false;
            // 
            // panelList
            // 
            this.panelList.Location = new System.Drawing.Point(0, 0);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(424, 140);
            this.panelList.TabIndex = 147;
            // 
            // btnAddEdges
            // 
            this.btnAddEdges.Location = new System.Drawing.Point(5, 42);
            this.btnAddEdges.Name = "btnAddEdges";
            this.btnAddEdges.Size = new System.Drawing.Size(75, 23);
            this.btnAddEdges.TabIndex = 145;
            this.btnAddEdges.Text = "Add Edges";
            this.btnAddEdges.UseVisualStyleBackColor = true;
            // 
            // btnRemoveGroup
            // 
            this.btnRemoveGroup.Location = new System.Drawing.Point(222, 71);
            this.btnRemoveGroup.Name = "btnRemoveGroup";
            this.btnRemoveGroup.Size = new System.Drawing.Size(130, 23);
            this.btnRemoveGroup.TabIndex = 150;
            this.btnRemoveGroup.Text = "Remove Group";
            this.btnRemoveGroup.UseVisualStyleBackColor = true;
            // 
            // btnAddGroup
            // 
            this.btnAddGroup.Location = new System.Drawing.Point(5, 71);
            this.btnAddGroup.Name = "btnAddGroup";
            this.btnAddGroup.Size = new System.Drawing.Size(75, 23);
            this.btnAddGroup.TabIndex = 146;
            this.btnAddGroup.Text = "Add Group";
            this.btnAddGroup.UseVisualStyleBackColor = true;
            // 
            // btnRemoveEdges
            // 
            this.btnRemoveEdges.Location = new System.Drawing.Point(222, 42);
            this.btnRemoveEdges.Name = "btnRemoveEdges";
            this.btnRemoveEdges.Size = new System.Drawing.Size(130, 23);
            this.btnRemoveEdges.TabIndex = 149;
            this.btnRemoveEdges.Text = "Remove Edges";
            this.btnRemoveEdges.UseVisualStyleBackColor = true;
            // 
            // lblEdges
            // 
            this.lblEdges.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblEdges.Location = new System.Drawing.Point(191, 105);
            this.lblEdges.Name = "lblEdges";
            this.lblEdges.Size = new System.Drawing.Size(57, 23);
            this.lblEdges.TabIndex = 140;
            this.lblEdges.Text = "Edges";
            this.lblEdges.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblEdges.Visible = false;
            // 
            // lblCreaseGroupName
            // 
            this.lblCreaseGroupName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCreaseGroupName.Location = new System.Drawing.Point(5, 105);
            this.lblCreaseGroupName.Name = "lblCreaseGroupName";
            this.lblCreaseGroupName.Size = new System.Drawing.Size(187, 23);
            this.lblCreaseGroupName.TabIndex = 139;
            this.lblCreaseGroupName.Text = "Crease Group Name";
            this.lblCreaseGroupName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCreaseGroupName.Visible = false;
            // 
            // btnSelectEdges
            // 
            this.btnSelectEdges.Location = new System.Drawing.Point(86, 42);
            this.btnSelectEdges.Name = "btnSelectEdges";
            this.btnSelectEdges.Size = new System.Drawing.Size(130, 23);
            this.btnSelectEdges.TabIndex = 147;
            this.btnSelectEdges.Text = "Select Edges";
            this.btnSelectEdges.UseVisualStyleBackColor = true;
            // 
            // btnSetToSelection
            // 
            this.btnSetToSelection.Location = new System.Drawing.Point(86, 71);
            this.btnSetToSelection.Name = "btnSetToSelection";
            this.btnSetToSelection.Size = new System.Drawing.Size(130, 23);
            this.btnSetToSelection.TabIndex = 148;
            this.btnSetToSelection.Text = "Set To Selection";
            this.btnSetToSelection.UseVisualStyleBackColor = true;
            // 
            // lblWeight
            // 
            this.lblWeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblWeight.Location = new System.Drawing.Point(247, 105);
            this.lblWeight.Name = "lblWeight";
            this.lblWeight.Size = new System.Drawing.Size(182, 23);
            this.lblWeight.TabIndex = 141;
            this.lblWeight.Text = "Weight";
            this.lblWeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblWeight.Visible = false;
            // 
            // EdgeSubdCreaseGroupControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.gbxMain);
            this.MinimumSize = new System.Drawing.Size(362, 266);
            this.Name = "EdgeSubdCreaseGroupControl";
            this.Size = new System.Drawing.Size(435, 390);
            this.gbxMain.ResumeLayout(false);
            this.gbxMain.PerformLayout();
            this.panelListBorder.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.Panel gbxMain;
        private System.Windows.Forms.Label lblCreaseGroupName;
        private System.Windows.Forms.Label lblWeight;
        private System.Windows.Forms.Label lblEdges;
        private System.Windows.Forms.Panel panelList;
        private System.Windows.Forms.Button btnRemoveGroup;
        private System.Windows.Forms.Button btnRemoveEdges;
        private System.Windows.Forms.Button btnSetToSelection;
        private System.Windows.Forms.Button btnSelectEdges;
        private System.Windows.Forms.Button btnAddGroup;
        private System.Windows.Forms.Button btnAddEdges;
        protected System.Windows.Forms.VScrollBar vScrollBar1;
        private System.Windows.Forms.Panel panelListBorder;
        private System.Windows.Forms.Label lblObjectRealName;
        private System.Windows.Forms.Label lblObjectName;
        private System.ComponentModel.IContainer components;

        #endregion
        /// <summary>
        /// Needs Parent to be set already. It subscribes to the parent's resize and applies the
        /// current size at once, so the first layout does not wait for a resize.
        /// </summary>
        public void SetSizeEventControl()
        {
            this.Parent.SizeChanged += new EventHandler(Parent_SizeChanged);
            Parent_SizeChanged(null, null);
        }
        /// <summary>
        /// Fills the parent's client area but never shrinks below MinimumSize. The list area keeps
        /// its left margin on both sides, less 3 pixels: a width of 435 gives 435 - 10 - 3 = 422,
        /// and a height of 390 gives 390 - 108 - 8 = 274.
        /// </summary>
        public void Parent_SizeChanged(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
                this.Size = new Size(Math.Max(this.MinimumSize.Width, this.Parent.ClientSize.Width), Math.Max(this.MinimumSize.Height, this.Parent.ClientSize.Height));

                gbxMain.Size = Size;

                panelListBorder.Width = panelList.Width = Width - panelListBorder.Location.X * 2 - 3;
                panelListBorder.Height = Height - panelListBorder.Location.Y - 8;

                UpdateItemListView();
                // Scrolling is run again because the visible height changed, so the same scroll
                // value now maps to a different offset.
                vScrollBar1_Scroll(null, null);
                Parent.PerformLayout();
            }
        }

        private ModelDesigner modelDesigner
        {
            get { return ((AnimationDesignGraphicWindow)mainForm.graphicWindow).modelDesigner; }
        }

        /// <summary>
        /// After undo or redo the holder may hold more, fewer or reordered groups. Matching by
        /// object reference keeps the surviving rows and their selection, and only groups that are
        /// new get fresh rows.
        /// </summary>
        public void OnUndoRedo()
        {
            if (ch != null)
            {
                ArrayList items = new ArrayList();
                foreach (BaseCharacterHolder.EdgeSubdCreaseGroup creaseGroup in ch.edgeSubdCreaseGroups)
                {
                    bool found = false;
                    foreach (EdgeSubdCreaseGroupItem item in groupList)
                    {
                        if (item.creaseGroup == creaseGroup)
                        {
                            items.Add(item);
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        EdgeSubdCreaseGroupItem item = new EdgeSubdCreaseGroupItem(this, creaseGroup);
                        items.Add(item);
                    }
                }
                // The list is rebuilt in the holder's group order, reusing the items whose group
                // object survived. Items for groups that are gone are disposed once they leave the panel.
                ArrayList oldList = groupList;
                groupList = items;
                UpdateItemListView();
                foreach (EdgeSubdCreaseGroupItem item in oldList)
                {
                    if (!items.Contains(item))
                    {
                        item.Dispose();
                    }
                }
                // Undo may have restored edge assignments and weights, so both displays are read
                // again from the data.
                UpdateEdgeNumbersDisplay();

                UpdateWeightsDisplay();
            }
        }

        /// <summary>
        /// Builds two alternating stripe shades around the background. delta = 0.025 + b*b*0.05,
        /// and b is first pulled into [delta, 1 - delta] so both shades stay in range.
        /// </summary>
        public void UpdateItemColors()
        {
            Color c = BackColor;
            lblCreaseGroupName.BackColor = c;
            lblEdges.BackColor = c;
            lblWeight.BackColor = c;

            float b = c.GetBrightness();

            float delta = 0.025f + b * b * 0.05f;

            if (b < delta)
            {
                c = My3DUtil.GetLinearColorByBrightness(c, delta);
            }
            else if (b > 1.0f - delta)
            {
                c = My3DUtil.GetLinearColorByBrightness(c, 1 - delta);
            }
            b = c.GetBrightness();

            // For b = 0.5, delta is 0.0375: even rows aim for 0.4625 and odd rows for 0.5375. b is
            // not read again between the two lines, so both shades are centered on the same
            // brightness.
            Color[] cs = new Color[2];
            cs[0] = c = My3DUtil.GetLinearColorByBrightness(c, Math.Max(0, b - delta));
            cs[1] = c = My3DUtil.GetLinearColorByBrightness(c, Math.Min(1, (b + delta)));

            for (int i = 0; i < panelList.Controls.Count; i++)
            {
                EdgeSubdCreaseGroupItemControl ctrl = (EdgeSubdCreaseGroupItemControl)panelList.Controls[i];
                // The stripe follows indexInParentCtrl, the sorted position, so UpdateItemListView
                // must assign it before calling this method.
                c = cs[ctrl.indexInParentCtrl % 2 == 0 ? 0 : 1];
                ctrl.SetColor(c);
            }
        }

        /// <summary>
        /// A hidden dock panel is treated as no object, so the list empties. Only mesh objects that
        /// are not instances, cameras or guide lines are shown.
        /// </summary>
        public void Populate(CharacterHolder ch)
        {
            if (modelDesigner.mainForm.dockPanelSubdEdgeCreaseGroups.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Hidden)
            {
                ch = null;
            }

            if (ch != null && ch.isMeshObject && !ch.isInstance && !ch.IsCameraObject && !ch.isGuidLineObject)
            {
                int numEdges = 0;
                foreach (Component component in ch.components)
                {
                    // The total counts base-mesh edges only; a change in it means the topology
                    // changed and the counts must be rebuilt.
                    numEdges += component.baseMeshComponent.ar_Edges.Length;
                }
                // A different object gets a full rebuild. The same object gets only a recount, and
                // only when its edge total changed; otherwise nothing is refreshed.
                if (ch != this.ch)
                {
                    lblObjectRealName.Text = ch.name;
                    this.ch = ch;
                    chNumEdges = numEdges;
                    BuildList();
                    return;
                }
                else if (numEdges != chNumEdges)
                {
                    UpdateEdgeNumbersDisplay();
                }
            }
            else
            {
                this.ch = null;
                lblObjectRealName.Text = String.Empty;
                BuildList();
            }
        }
        /// <summary>
        /// Every old row is disposed and a new one is built for each group in holder order, so any
        /// selection is lost.
        /// </summary>
        private void BuildList()
        {
            foreach (Object obj in groupList)
            {
                ((EdgeSubdCreaseGroupItem)obj).Dispose();
            }
            groupList.Clear();

            if (ch != null && ch.edgeSubdCreaseGroups.Count > 0)
            {
                foreach (BaseCharacterHolder.EdgeSubdCreaseGroup creaseGroup in ch.edgeSubdCreaseGroups)
                {
                    EdgeSubdCreaseGroupItem item = new EdgeSubdCreaseGroupItem(this, creaseGroup);
                    groupList.Add(item);
                }
            }
            UpdateEdgeNumbersDisplay();
            UpdateItemListView();
        }

        /// <summary>
        /// Each edge's crease-group value is 0 for none or a 1-based index into groupList.
        /// Subdivided components are read through their base mesh.
        /// </summary>
        private void UpdateEdgeNumbersDisplay()
        {
            if (ch != null && ch.edgeSubdCreaseGroups.Count > 0)
            {
                int[] numEdges = new int[groupList.Count];
                foreach (Object obj in ch.components)
                {
                    Component component = (Component)obj;
                    if (component.Subdivided)
                    {
                        component = (Component)component.baseMeshComponent;
                    }
                    for (int i = 0; i < component.ar_Edges.Length; i++)
                    {
                        // With 3 groups, a value of 3 adds to numEdges[2], while 4 or a negative
                        // value is written back as 0. Running this method therefore also changes
                        // the mesh data.
                        if (component.ar_EdgeSubdCreaseValues[i].creaseGroup > 0 && component.ar_EdgeSubdCreaseValues[i].creaseGroup - 1 < groupList.Count)
                        {
                            numEdges[component.ar_EdgeSubdCreaseValues[i].creaseGroup - 1]++;
                        }
                        else
                        {
                            component.ar_EdgeSubdCreaseValues[i].creaseGroup = 0;
                        }
                    }
                }
                // The counts are given out by position in groupList, so that list must stay in the
                // holder's group order for the counts to land on the right rows.
                for (int i = 0; i < groupList.Count; i++)
                {
                    ((EdgeSubdCreaseGroupItem)groupList[i]).ctrl.NumEdges = numEdges[i];
                }
            }
        }

        private void UpdateWeightsDisplay()
        {
            foreach (EdgeSubdCreaseGroupItem item in groupList)
            {
                item.ctrl.Weight = item.creaseGroup.weight;
            }

        }
        /// <summary>
        /// Returns the item only when exactly one row is selected, and null when none or two or
        /// more are. The edge buttons act only in the one-row case.
        /// </summary>
        private EdgeSubdCreaseGroupItem theOnlySelectedItem
        {
            get
            {
                EdgeSubdCreaseGroupItem selectedItem = null;
                foreach (EdgeSubdCreaseGroupItem item in groupList)
                {
                    if (item.Selected)
                    {
                        if (selectedItem == null)
                        {
                            selectedItem = item;
                        }
                        else
                        {
                            selectedItem = null;
                            break;
                        }
                    }
                }
                return selectedItem;
            }
        }
        /// <summary>
        /// Makes item the only selection, or clears every selection when item is null.
        /// makeNameEditReady is passed on to the row, and Add Group passes true so the new group's
        /// name can be typed at once.
        /// </summary>
        private void Select(EdgeSubdCreaseGroupItem item, bool makeNameEditReady)
        {
            foreach (EdgeSubdCreaseGroupItem i in groupList)
            {
                if (i != item)
                {
                    i.Selected = false;
                }
            }
            if (item != null)
            {
                item.Selected = true;
                EnsureVisible(item);
                item.ctrl.MakeNameEditReady(makeNameEditReady);
            }
        }

        /// <summary>
        /// offsetY is the row's top edge inside the visible area. A row above the view is moved to
        /// one third of the view height from the top, and a row below it is moved so its bottom
        /// sits one third above the bottom edge.
        /// </summary>
        private void EnsureVisible(EdgeSubdCreaseGroupItem item)
        {
            if (vScrollBar1.Visible)
            {
                int offsetY = item.ctrl.Location.Y + panelList.Location.Y;

                int delta = 0;
                if (offsetY < 0)
                {
                    delta = -offsetY + panelListBorder.Height / 3;
                }
                else if (offsetY + item.ctrl.Height > panelListBorder.Height)
                {
                    delta = panelListBorder.Height - (offsetY + item.ctrl.Height) - panelListBorder.Height / 3;
                }
                if (delta != 0)
                {
                    // The new panel offset is turned into a fraction of the hidden height, then
                    // into a scroll value. For example, a 500-high list in a 239-high view at
                    // offset -270 gives 270/261 ≈ 1.03, which is clamped to Maximum - LargeChange
                    // + 1.
                    float offsetPer = (float)(-(panelList.Location.Y + delta)) / (panelList.Height - panelListBorder.Height);
                    int val = (int)((vScrollBar1.Maximum - vScrollBar1.LargeChange + 1) * offsetPer + 0.5f);
                    vScrollBar1.Value = Math.Max(vScrollBar1.Minimum, Math.Min(vScrollBar1.Maximum - vScrollBar1.LargeChange + 1, val));
                }
                // Setting Value in code does not raise the Scroll event, so the panel is moved
                // here directly.
                vScrollBar1_Scroll(null, null);
            }
        }
        /// <summary>
        /// Rows are sorted with the shared sort settings. Rows missing from the panel are added and
        /// rows no longer listed are detached, but not disposed; callers dispose them after this
        /// method runs.
        /// </summary>
        private void UpdateItemListView()
        {
            ArrayList items = new ArrayList();
            foreach (EdgeSubdCreaseGroupItem item in groupList)
            {
                items.Add(item.ctrl);
            }
            items.Sort(new EdgeSubdCreaseGroupItemControl.EdgeSubdCreaseGroupItemControlSortClass());

            ArrayList itemCtrls0 = new ArrayList();
            ArrayList itemCtrls1 = new ArrayList();
            foreach (Control ctrl in items)
            {
                if (!panelList.Controls.Contains(ctrl))
                {
                    itemCtrls0.Add(ctrl);
                }
            }
            foreach (Object obj in panelList.Controls)
            {
                if (!items.Contains(obj))
                {
                    itemCtrls1.Add(obj);
                }
            }
            foreach (EdgeSubdCreaseGroupItemControl ctrl in itemCtrls1)
            {
                panelList.Controls.Remove(ctrl);
            }
            foreach (EdgeSubdCreaseGroupItemControl ctrl in itemCtrls0)
            {
                panelList.Controls.Add(ctrl);
            }

            int offsetY = 0;
            for (int i = 0; i < items.Count; i++)
            {
                EdgeSubdCreaseGroupItemControl item = (EdgeSubdCreaseGroupItemControl)items[i];
                // indexInParentCtrl records the sorted position, and UpdateItemColors uses it for
                // the stripes.
                item.indexInParentCtrl = i;

                My3DUtil.ScaleUI(item);
                item.Location = new Point(0, offsetY);
                offsetY += item.Height;
            }
            // The scroll bar appears only when the stacked rows are taller than the view. Its
            // visibility is set before UpdateArrangement, because the column widths depend on it.
            panelList.Height = offsetY + 2;
            vScrollBar1.Visible = panelList.Height > panelListBorder.Height;

            vScrollBar1_Scroll(null, null);

            UpdateItemColors();


            UpdateArrangement();
        }

        /// <summary>
        /// The Edges and Weight headers keep their widths and the name header takes what is left.
        /// Neighbors overlap by one pixel so their borders meet: w = 405 gives 405 - 57 - 182 + 2 =
        /// 168 for the name, Edges at 5 + 168 - 1 = 172 and Weight at 172 + 57 - 1 = 228.
        /// </summary>
        private void UpdateArrangement()
        {
            int w = panelListBorder.Width;
            if (vScrollBar1.Visible)
            {
                w -= vScrollBar1.Width;
            }
            lblCreaseGroupName.Width = w - lblEdges.Width - lblWeight.Width + 2;
            lblEdges.Location = new Point(lblCreaseGroupName.Location.X + lblCreaseGroupName.Width - 1, lblEdges.Location.Y);
            lblWeight.Location = new Point(lblEdges.Location.X + lblEdges.Width - 1, lblWeight.Location.Y);

            foreach (Object obj in panelList.Controls)
            {
                EdgeSubdCreaseGroupItemControl item = (EdgeSubdCreaseGroupItemControl)obj;
                item.UpdateArrangement(w);
            }
        }
        /// <summary>
        /// No group is added once there are 200. The new group is appended and selected with its
        /// name ready to edit, and the counts are rebuilt because positions in groupList set the
        /// index mapping.
        /// </summary>
        private void btnAddGroup_Click(object sender, EventArgs e)
        {
            if (ch != null && groupList.Count < 200)
            {
                BaseCharacterHolder.EdgeSubdCreaseGroup creaseGroup = modelDesigner.edgeSubdCreaseOp.AddCreaseGroup(ch);

                EdgeSubdCreaseGroupItem item = new EdgeSubdCreaseGroupItem(this, creaseGroup);
                groupList.Add(item);
                UpdateItemListView();
                Select(item, true);

                UpdateEdgeNumbersDisplay();
            }
        }

        /// <summary>
        /// Nothing happens, not even the question, when no row is selected. The data objects are
        /// removed through the operation first, then the rows leave the list and panel, and the
        /// rows are disposed only after they are off the panel.
        /// </summary>
        private void btnRemoveGroup_Click(object sender, EventArgs e)
        {
            if (ch != null)
            {
                ArrayList groupsToRemove = new ArrayList();
                ArrayList creaseGroup = new ArrayList();
                foreach (EdgeSubdCreaseGroupItem item in groupList)
                {
                    if (item.Selected)
                    {
                        groupsToRemove.Add(item);
                        creaseGroup.Add(item.creaseGroup);
                    }
                }
                if (groupsToRemove.Count > 0 && DialogResult.Yes == MessageBox.Show("Are you sure you want to remove the selected groups?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    modelDesigner.edgeSubdCreaseOp.RemoveCreaseGroups(ch, creaseGroup);

                    foreach (EdgeSubdCreaseGroupItem item in groupsToRemove)
                    {
                        groupList.Remove(item);
                    }
                    UpdateItemListView();

                    foreach (Object obj in groupsToRemove)
                    {
                        ((EdgeSubdCreaseGroupItem)obj).Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Each of the edge buttons needs the object itself to be selected and exactly one group
        /// row selected. After the operation the per-group counts are rebuilt.
        /// </summary>
        private void btnAddEdges_Click(object sender, EventArgs e)
        {
            if (ch != null && ch.Selected)
            {
                EdgeSubdCreaseGroupItem item = theOnlySelectedItem;
                if (item != null)
                {
                    modelDesigner.edgeSubdCreaseOp.AddEdgesToCreaseGroup(ch, item.creaseGroup);
                    UpdateEdgeNumbersDisplay();
                }
            }
        }

        private void btnRemoveEdges_Click(object sender, EventArgs e)
        {
            if (ch != null && ch.Selected)
            {
                EdgeSubdCreaseGroupItem item = theOnlySelectedItem;
                if (item != null)
                {
                    modelDesigner.edgeSubdCreaseOp.RemoveEdgesFromCreaseGroup(ch, item.creaseGroup);
                    UpdateEdgeNumbersDisplay();
                }
            }
        }

        private void btnSetToSelection_Click(object sender, EventArgs e)
        {
            if (ch != null && ch.Selected)
            {
                EdgeSubdCreaseGroupItem item = theOnlySelectedItem;
                if (item != null)
                {
                    modelDesigner.edgeSubdCreaseOp.SetCreaseGroupToEdgeSelection(ch, item.creaseGroup);
                    UpdateEdgeNumbersDisplay();
                }
            }
        }

        private void btnSelectEdges_Click(object sender, EventArgs e)
        {
            if (ch != null && ch.Selected)
            {
                EdgeSubdCreaseGroupItem item = theOnlySelectedItem;
                if (item != null)
                {
                    modelDesigner.edgeSubdCreaseOp.SelectCreaseGroupEdges(ch, item.creaseGroup);
                    UpdateEdgeNumbersDisplay();
                }
            }
        }

        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// The hidden height is scaled by Value / (Maximum - LargeChange + 1) and rounded. With a
        /// 500-high list in a 239-high view, the top value gives y = 263 and the panel moves to
        /// -263. When the rows fit, y is not positive and the panel stays at 0.
        /// </summary>
        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            int total = panelList.Height - panelListBorder.Height;
            float value;
            // This check keeps the divisor above zero.
            if (vScrollBar1.Maximum > vScrollBar1.LargeChange)
            {
                value = (float)vScrollBar1.Value / (vScrollBar1.Maximum - vScrollBar1.LargeChange + 1);
            }
            else
            {
                value = 0;
            }
            int y = (int)((total + 2) * value + 0.5f);
            if (y > 0)
            {
                panelList.Location = new Point(0, -y);
            }
            else
            {
                panelList.Location = new Point(0, 0);
            }
        }

        /// <summary>
        /// The shared sort key is set to 0 for the name header, 1 for Edges and 2 for Weight, and
        /// the direction flips on every click, even when switching columns. These settings are
        /// static, so every list that uses the sort class shares them.
        /// </summary>
        private void lblCreaseGroupName_Click(object sender, EventArgs e)
        {
            CtrlFocus_Click(sender, e);
            if (groupList.Count > 1)
            {
                EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupType = 0;
                EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupSortAscend = !EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupSortAscend;
                UpdateItemListView();
            }
        }

        private void lblWeight_Click(object sender, EventArgs e)
        {
            CtrlFocus_Click(sender, e);
            if (groupList.Count > 1)
            {
                EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupType = 2;
                EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupSortAscend = !EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupSortAscend;
                UpdateItemListView();
            }
        }

        private void lblEdges_Click(object sender, EventArgs e)
        {
            CtrlFocus_Click(sender, e);
            if (groupList.Count > 1)
            {
                EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupType = 1;
                EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupSortAscend = !EdgeSubdCreaseGroupItemControl.SubdEdgeCreaseGroupSortAscend;
                UpdateItemListView();
            }
        }

        /// <summary>
        /// Focuses whichever header, label or panel was clicked.
        /// </summary>
        private void CtrlFocus_Click(object sender, EventArgs e)
        {
            ((Control)sender).Focus();
        }
    }
}
