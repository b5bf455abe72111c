/*
 * Shows nine radio buttons in a fixed order and checks the one stored for this dialog's runtime
 * type. On OK, it stores the checked button's position back and closes with OK. Cancel closes
 * through the button's own DialogResult without storing, so the earlier choice stays. Callers read
 * the result from the boolean properties.
 */
using System;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Asks which element a new radial menu works on: spline vertices, vertices, edges,
    /// polygons, meshes, objects, any subobject, anything (generic), or a subobject toolset. The
    /// choice is remembered, per dialog type, for the next time the dialog opens; the StreamLine
    /// tool dialog is this dialog under its own title.
    /// </summary>
    public class ModelingRadialMenuCreateOptions : FrontOperationForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private GroupBox groupBox1;
        private RadioButton rdbSplineVertexTool;
        private RadioButton rdbVertexTool;
        private RadioButton rdbEdgeTool;
        private RadioButton rdbPolygonTool;
        private RadioButton rdbMeshTool;
        private RadioButton rdbObjectTool;
        private RadioButton rdbSubobjectTool;
        private RadioButton rdbGenericTool;
        private RadioButton rdbSubobjectToolset;

        /// <summary>
        /// Index in the list of element types of the last confirmed choice, per dialog type.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<Type, int> elementTypeSaved = new System.Collections.Generic.Dictionary<Type, int>();

        /// <summary>
        /// Only one of these can be true at a time, because the radio buttons share one group box
        /// and the constructor checks one of them.
        /// </summary>
        public bool splineVertexTool { get { return rdbSplineVertexTool.Checked; } }
        public bool vertexTool { get { return rdbVertexTool.Checked; } }
        public bool edgeTool { get { return rdbEdgeTool.Checked; } }
        public bool polygonTool { get { return rdbPolygonTool.Checked; } }
        public bool meshTool { get { return rdbMeshTool.Checked; } }
        public bool objectTool { get { return rdbObjectTool.Checked; } }
        public bool subobjectTool { get { return rdbSubobjectTool.Checked; } }
        public bool genericTool { get { return rdbGenericTool.Checked; } }
        public bool subobjectToolset { get { return rdbSubobjectToolset.Checked; } }

        public ModelingRadialMenuCreateOptions(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            // This order must match the array in btnOK_Click, because the stored value is a
            // position in it.
            RadioButton[] buttons = { rdbSplineVertexTool, rdbVertexTool, rdbEdgeTool, rdbPolygonTool, rdbMeshTool, rdbObjectTool, rdbSubobjectTool, rdbGenericTool, rdbSubobjectToolset };
            int saved;
            // With no entry for this type, TryGetValue leaves saved at 0, so the first opening
            // checks the spline vertex button. Each subclass gets its own entry because the key is
            // the runtime type.
            elementTypeSaved.TryGetValue(this.GetType(), out saved);
            buttons[saved].Checked = true;
            CheckBoxTwin.Create(new Control[] { btnCancel, btnOK });
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbSplineVertexTool = new System.Windows.Forms.RadioButton();
            this.rdbVertexTool = new System.Windows.Forms.RadioButton();
            this.rdbEdgeTool = new System.Windows.Forms.RadioButton();
            this.rdbPolygonTool = new System.Windows.Forms.RadioButton();
            this.rdbMeshTool = new System.Windows.Forms.RadioButton();
            this.rdbObjectTool = new System.Windows.Forms.RadioButton();
            this.rdbSubobjectTool = new System.Windows.Forms.RadioButton();
            this.rdbGenericTool = new System.Windows.Forms.RadioButton();
            this.rdbSubobjectToolset = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(144, 260);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(67, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(29, 260);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbSplineVertexTool);
            this.groupBox1.Controls.Add(this.rdbVertexTool);
            this.groupBox1.Controls.Add(this.rdbEdgeTool);
            this.groupBox1.Controls.Add(this.rdbPolygonTool);
            this.groupBox1.Controls.Add(this.rdbMeshTool);
            this.groupBox1.Controls.Add(this.rdbObjectTool);
            this.groupBox1.Controls.Add(this.rdbSubobjectTool);
            this.groupBox1.Controls.Add(this.rdbGenericTool);
            this.groupBox1.Controls.Add(this.rdbSubobjectToolset);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(220, 246);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // rdbSplineVertexTool
            // 
            this.rdbSplineVertexTool.Location = new System.Drawing.Point(12, 22);
            this.rdbSplineVertexTool.Name = "rdbSplineVertexTool";
            this.rdbSplineVertexTool.Size = new System.Drawing.Size(196, 17);
            this.rdbSplineVertexTool.TabIndex = 0;
            this.rdbSplineVertexTool.Text = "Spline vertex tool";
            this.rdbSplineVertexTool.UseVisualStyleBackColor = true;
            // 
            // rdbVertexTool
            // 
            this.rdbVertexTool.Location = new System.Drawing.Point(12, 46);
            this.rdbVertexTool.Name = "rdbVertexTool";
            this.rdbVertexTool.Size = new System.Drawing.Size(196, 17);
            this.rdbVertexTool.TabIndex = 1;
            this.rdbVertexTool.Text = "Vertex tool";
            this.rdbVertexTool.UseVisualStyleBackColor = true;
            // 
            // rdbEdgeTool
            // 
            this.rdbEdgeTool.Location = new System.Drawing.Point(12, 70);
            this.rdbEdgeTool.Name = "rdbEdgeTool";
            this.rdbEdgeTool.Size = new System.Drawing.Size(196, 17);
            this.rdbEdgeTool.TabIndex = 2;
            this.rdbEdgeTool.Text = "Edge tool";
            this.rdbEdgeTool.UseVisualStyleBackColor = true;
            // 
            // rdbPolygonTool
            // 
            this.rdbPolygonTool.Location = new System.Drawing.Point(12, 94);
            this.rdbPolygonTool.Name = "rdbPolygonTool";
            this.rdbPolygonTool.Size = new System.Drawing.Size(196, 17);
            this.rdbPolygonTool.TabIndex = 3;
            this.rdbPolygonTool.Text = "Polygon tool";
            this.rdbPolygonTool.UseVisualStyleBackColor = true;
            // 
            // rdbMeshTool
            // 
            this.rdbMeshTool.Location = new System.Drawing.Point(12, 118);
            this.rdbMeshTool.Name = "rdbMeshTool";
            this.rdbMeshTool.Size = new System.Drawing.Size(196, 17);
            this.rdbMeshTool.TabIndex = 4;
            this.rdbMeshTool.Text = "Mesh tool";
            this.rdbMeshTool.UseVisualStyleBackColor = true;
            // 
            // rdbObjectTool
            // 
            this.rdbObjectTool.Location = new System.Drawing.Point(12, 142);
            this.rdbObjectTool.Name = "rdbObjectTool";
            this.rdbObjectTool.Size = new System.Drawing.Size(196, 17);
            this.rdbObjectTool.TabIndex = 5;
            this.rdbObjectTool.Text = "Object tool";
            this.rdbObjectTool.UseVisualStyleBackColor = true;
            // 
            // rdbSubobjectTool
            // 
            this.rdbSubobjectTool.Location = new System.Drawing.Point(12, 166);
            this.rdbSubobjectTool.Name = "rdbSubobjectTool";
            this.rdbSubobjectTool.Size = new System.Drawing.Size(196, 17);
            this.rdbSubobjectTool.TabIndex = 6;
            this.rdbSubobjectTool.Text = "Subobject tool";
            this.rdbSubobjectTool.UseVisualStyleBackColor = true;
            // 
            // rdbGenericTool
            // 
            this.rdbGenericTool.Location = new System.Drawing.Point(12, 190);
            this.rdbGenericTool.Name = "rdbGenericTool";
            this.rdbGenericTool.Size = new System.Drawing.Size(196, 17);
            this.rdbGenericTool.TabIndex = 7;
            this.rdbGenericTool.Text = "Generic tool";
            this.rdbGenericTool.UseVisualStyleBackColor = true;
            // 
            // rdbSubobjectToolset
            // 
            this.rdbSubobjectToolset.Location = new System.Drawing.Point(12, 214);
            this.rdbSubobjectToolset.Name = "rdbSubobjectToolset";
            this.rdbSubobjectToolset.Size = new System.Drawing.Size(196, 17);
            this.rdbSubobjectToolset.TabIndex = 8;
            this.rdbSubobjectToolset.Text = "Subobject toolset";
            this.rdbSubobjectToolset.UseVisualStyleBackColor = true;
            // 
            // ModelingRadialMenuCreateOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(242, 299);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ModelingRadialMenuCreateOptions";
            this.Text = "  New Radial Menu";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            RadioButton[] buttons = { rdbSplineVertexTool, rdbVertexTool, rdbEdgeTool, rdbPolygonTool, rdbMeshTool, rdbObjectTool, rdbSubobjectTool, rdbGenericTool, rdbSubobjectToolset };
            // FindIndex returns -1 when no button is checked, and Math.Max turns that into 0, so
            // the constructor always gets a valid position. For example, if Edge is checked, 2 is
            // stored.
            elementTypeSaved[this.GetType()] = Math.Max(0, Array.FindIndex(buttons, b => b.Checked));
            // When the form is shown modally, setting DialogResult closes it.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
