/*
 * Vertex group panel with a one-column list of group names above button-styled checkboxes for
 * create, rename, select, delete, remove and add. Each checkbox has AutoCheck off, so a click
 * never toggles it and its checked state changes only when code sets it. The panel starts hidden,
 * and OnOperationExit empties the list.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Management;



using SlimDX;
using SlimDX.Direct3D9;



namespace LanlaNor.AnimationDesign
{
    public class VertexGroupCtrl : UserControl
    {
        AnimationDesignForm mainForm;
        VertexModControl parent;
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        public CheckBox cbxMakeGroup;
        public CheckBox cbxSelectByGroup;
        public CheckBox cbxRemovGroup;
        public CheckBox cbxDeleteGroup;
        /// <summary>
        /// Full-row selection with HideSelection off keeps the chosen group highlighted while focus
        /// is elsewhere.
        /// </summary>
        public ListView groupListView;
        private ColumnHeader GroupName;
        public CheckBox cbxRename;
        public GroupBox gbxParam;
        public CheckBox cbxAddPolygonsToGroup;

        private System.ComponentModel.Container components = null;

        public VertexGroupCtrl(AnimationDesignForm mainForm, VertexModControl parent)
        {
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;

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

        private void InitializeComponent()
        {
            this.gbxParam = new System.Windows.Forms.GroupBox();
            this.cbxAddPolygonsToGroup = new System.Windows.Forms.CheckBox();
            this.cbxRename = new System.Windows.Forms.CheckBox();
            this.groupListView = new System.Windows.Forms.ListView();
            this.GroupName = new System.Windows.Forms.ColumnHeader();
            this.cbxDeleteGroup = new System.Windows.Forms.CheckBox();
            this.cbxRemovGroup = new System.Windows.Forms.CheckBox();
            this.cbxSelectByGroup = new System.Windows.Forms.CheckBox();
            this.cbxMakeGroup = new System.Windows.Forms.CheckBox();
            this.gbxParam.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxParam
            // 
            this.gbxParam.Controls.Add(this.cbxAddPolygonsToGroup);
            this.gbxParam.Controls.Add(this.cbxRename);
            this.gbxParam.Controls.Add(this.groupListView);
            this.gbxParam.Controls.Add(this.cbxDeleteGroup);
            this.gbxParam.Controls.Add(this.cbxRemovGroup);
            this.gbxParam.Controls.Add(this.cbxSelectByGroup);
            this.gbxParam.Controls.Add(this.cbxMakeGroup);
            this.gbxParam.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxParam.Location = new System.Drawing.Point(0, 0);
            this.gbxParam.Name = "gbxParam";
            this.gbxParam.Size = new System.Drawing.Size(192, 257);
            this.gbxParam.TabIndex = 116;
            this.gbxParam.TabStop = false;
            // 
            // cbxAddPolygonsToGroup
            // 
            this.cbxAddPolygonsToGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxAddPolygonsToGroup.AutoCheck = false;
            this.cbxAddPolygonsToGroup.Location = new System.Drawing.Point(8, 233);
            this.cbxAddPolygonsToGroup.Name = "cbxAddPolygonsToGroup";
            this.cbxAddPolygonsToGroup.Size = new System.Drawing.Size(176, 20);
            this.cbxAddPolygonsToGroup.TabIndex = 166;
            this.cbxAddPolygonsToGroup.Text = "Add To Group";
            this.cbxAddPolygonsToGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxRename
            // 
            this.cbxRename.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRename.AutoCheck = false;
            this.cbxRename.Location = new System.Drawing.Point(8, 170);
            this.cbxRename.Name = "cbxRename";
            this.cbxRename.Size = new System.Drawing.Size(96, 20);
            this.cbxRename.TabIndex = 165;
            this.cbxRename.Text = "Rename";
            this.cbxRename.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupListView
            // 
            this.groupListView.BackColor = System.Drawing.Color.Silver;
            this.groupListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.GroupName});
            this.groupListView.FullRowSelect = true;
            this.groupListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.groupListView.HideSelection = false;
            this.groupListView.Location = new System.Drawing.Point(3, 4);
            this.groupListView.Name = "groupListView";
            this.groupListView.Size = new System.Drawing.Size(186, 162);
            this.groupListView.TabIndex = 164;
            this.groupListView.UseCompatibleStateImageBehavior = false;
            this.groupListView.View = System.Windows.Forms.View.Details;
            // 
            // GroupName
            // 
            this.GroupName.Text = "Group Name";
            this.GroupName.Width = 174;
            // 
            // cbxDeleteGroup
            // 
            this.cbxDeleteGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxDeleteGroup.AutoCheck = false;
            this.cbxDeleteGroup.Location = new System.Drawing.Point(104, 191);
            this.cbxDeleteGroup.Name = "cbxDeleteGroup";
            this.cbxDeleteGroup.Size = new System.Drawing.Size(79, 20);
            this.cbxDeleteGroup.TabIndex = 161;
            this.cbxDeleteGroup.Text = "Delete Group";
            this.cbxDeleteGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxRemovGroup
            // 
            this.cbxRemovGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRemovGroup.AutoCheck = false;
            this.cbxRemovGroup.Location = new System.Drawing.Point(8, 212);
            this.cbxRemovGroup.Name = "cbxRemovGroup";
            this.cbxRemovGroup.Size = new System.Drawing.Size(176, 20);
            this.cbxRemovGroup.TabIndex = 160;
            this.cbxRemovGroup.Text = "Remove from Group";
            this.cbxRemovGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxSelectByGroup
            // 
            this.cbxSelectByGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSelectByGroup.AutoCheck = false;
            this.cbxSelectByGroup.Location = new System.Drawing.Point(7, 191);
            this.cbxSelectByGroup.Name = "cbxSelectByGroup";
            this.cbxSelectByGroup.Size = new System.Drawing.Size(97, 20);
            this.cbxSelectByGroup.TabIndex = 155;
            this.cbxSelectByGroup.Text = "Select by Group";
            this.cbxSelectByGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxMakeGroup
            // 
            this.cbxMakeGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMakeGroup.AutoCheck = false;
            this.cbxMakeGroup.Location = new System.Drawing.Point(104, 170);
            this.cbxMakeGroup.Name = "cbxMakeGroup";
            this.cbxMakeGroup.Size = new System.Drawing.Size(79, 20);
            this.cbxMakeGroup.TabIndex = 156;
            this.cbxMakeGroup.Text = "Create New";
            this.cbxMakeGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // VertexGroupCtrl
            // 
            this.Controls.Add(this.gbxParam);
            this.Name = "VertexGroupCtrl";
            this.Size = new System.Drawing.Size(192, 257);
            this.gbxParam.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Only the list rows are removed; the column header and the checkbox states stay as they
        /// were.
        /// </summary>
        public void OnOperationExit()
        {
            this.groupListView.Items.Clear();
        }
    }
}
