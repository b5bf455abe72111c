/*
 * Builds a hidden WinForms panel of options for adding curve points. Two flat check boxes, for
 * auto depth in spline creation and for line segments, are visible, and six snap check boxes start
 * hidden. The control reads none of its check boxes itself; they are public so that other code can
 * read their state. The constructor lays out the controls first, then registers with the main form
 * and keeps the owning vertex control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign {
    public class AddCurvePointCtrl : UserControl {

        private AnimationDesignForm mainForm;
        /// <summary>
        /// Casts the main form's graphic window again on every read, so a window of another type
        /// throws InvalidCastException at that read, not at construction.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        private VertexModControl parent;

        public GroupBox gbxMain;
        public CheckBox cbxSnapToGridLine;
        public CheckBox cbxSnapToGridPoint;
        public CheckBox cbxSnapToMesh;
        public CheckBox cbxSnapToEdge;
        public CheckBox cbxSnapToEdgeMidPt;
        public CheckBox cbxSnapToVertex;
        public CheckBox cbxLineList;
        public CheckBox cbxAutoDepthInSplineCreation;
        private System.ComponentModel.Container components = null;

        public AddCurvePointCtrl(AnimationDesignForm mainForm, VertexModControl parent) {
            InitializeComponent();
            this.mainForm = mainForm;
            // Runs after InitializeComponent, so the child controls already exist when the main
            // form receives this control.
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.cbxLineList = new System.Windows.Forms.CheckBox();
            this.cbxSnapToVertex = new System.Windows.Forms.CheckBox();
            this.cbxSnapToEdgeMidPt = new System.Windows.Forms.CheckBox();
            this.cbxSnapToEdge = new System.Windows.Forms.CheckBox();
            this.cbxSnapToMesh = new System.Windows.Forms.CheckBox();
            this.cbxSnapToGridLine = new System.Windows.Forms.CheckBox();
            this.cbxSnapToGridPoint = new System.Windows.Forms.CheckBox();
            this.cbxAutoDepthInSplineCreation = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.cbxAutoDepthInSplineCreation);
            this.gbxMain.Controls.Add(this.cbxLineList);
            this.gbxMain.Controls.Add(this.cbxSnapToVertex);
            this.gbxMain.Controls.Add(this.cbxSnapToEdgeMidPt);
            this.gbxMain.Controls.Add(this.cbxSnapToEdge);
            this.gbxMain.Controls.Add(this.cbxSnapToMesh);
            this.gbxMain.Controls.Add(this.cbxSnapToGridLine);
            this.gbxMain.Controls.Add(this.cbxSnapToGridPoint);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 494);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // cbxLineList
            // 
            this.cbxLineList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLineList.Location = new System.Drawing.Point(13, 42);
            this.cbxLineList.Name = "cbxLineList";
            this.cbxLineList.Size = new System.Drawing.Size(86, 17);
            this.cbxLineList.TabIndex = 26;
            this.cbxLineList.Text = "Line segment";
            // 
            // cbxSnapToVertex
            // 
            this.cbxSnapToVertex.Location = new System.Drawing.Point(32, 77);
            this.cbxSnapToVertex.Name = "cbxSnapToVertex";
            this.cbxSnapToVertex.Size = new System.Drawing.Size(144, 16);
            this.cbxSnapToVertex.TabIndex = 25;
            this.cbxSnapToVertex.Text = "Snap to vertex";
            this.cbxSnapToVertex.Visible = false;
            // 
            // cbxSnapToEdgeMidPt
            // 
            this.cbxSnapToEdgeMidPt.Location = new System.Drawing.Point(32, 125);
            this.cbxSnapToEdgeMidPt.Name = "cbxSnapToEdgeMidPt";
            this.cbxSnapToEdgeMidPt.Size = new System.Drawing.Size(144, 16);
            this.cbxSnapToEdgeMidPt.TabIndex = 24;
            this.cbxSnapToEdgeMidPt.Text = "Snap to edge mid point";
            this.cbxSnapToEdgeMidPt.Visible = false;
            // 
            // cbxSnapToEdge
            // 
            this.cbxSnapToEdge.Location = new System.Drawing.Point(32, 101);
            this.cbxSnapToEdge.Name = "cbxSnapToEdge";
            this.cbxSnapToEdge.Size = new System.Drawing.Size(144, 16);
            this.cbxSnapToEdge.TabIndex = 23;
            this.cbxSnapToEdge.Text = "Snap to edge";
            this.cbxSnapToEdge.Visible = false;
            // 
            // cbxSnapToMesh
            // 
            this.cbxSnapToMesh.Location = new System.Drawing.Point(32, 149);
            this.cbxSnapToMesh.Name = "cbxSnapToMesh";
            this.cbxSnapToMesh.Size = new System.Drawing.Size(144, 16);
            this.cbxSnapToMesh.TabIndex = 22;
            this.cbxSnapToMesh.Text = "Snap to face";
            this.cbxSnapToMesh.Visible = false;
            // 
            // cbxSnapToGridLine
            // 
            this.cbxSnapToGridLine.Location = new System.Drawing.Point(32, 197);
            this.cbxSnapToGridLine.Name = "cbxSnapToGridLine";
            this.cbxSnapToGridLine.Size = new System.Drawing.Size(120, 16);
            this.cbxSnapToGridLine.TabIndex = 21;
            this.cbxSnapToGridLine.Text = "Snap to grid line";
            this.cbxSnapToGridLine.Visible = false;
            // 
            // cbxSnapToGridPoint
            // 
            this.cbxSnapToGridPoint.Location = new System.Drawing.Point(32, 173);
            this.cbxSnapToGridPoint.Name = "cbxSnapToGridPoint";
            this.cbxSnapToGridPoint.Size = new System.Drawing.Size(120, 16);
            this.cbxSnapToGridPoint.TabIndex = 20;
            this.cbxSnapToGridPoint.Text = "Snap to grid point";
            this.cbxSnapToGridPoint.Visible = false;
            // 
            // cbxAutoDepthInSplineCreation
            // 
            this.cbxAutoDepthInSplineCreation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxAutoDepthInSplineCreation.Location = new System.Drawing.Point(13, 19);
            this.cbxAutoDepthInSplineCreation.Name = "cbxAutoDepthInSplineCreation";
            this.cbxAutoDepthInSplineCreation.Size = new System.Drawing.Size(157, 17);
            this.cbxAutoDepthInSplineCreation.TabIndex = 45;
            this.cbxAutoDepthInSplineCreation.Text = "Auto depth in spline creation";
            // 
            // AddCurvePointCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "AddCurvePointCtrl";
            this.Size = new System.Drawing.Size(192, 494);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
