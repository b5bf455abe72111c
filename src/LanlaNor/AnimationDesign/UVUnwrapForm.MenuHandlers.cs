/*
 * Event handlers and drawing helpers for a UV-unwrapping form. Most menu and button handlers
 * forward straight to an operation on the form, sometimes with a fixed flag that picks a variant,
 * such as symmetry or no-stack. A few handlers only flip a menu check mark and redraw. The rest of
 * the file holds vertex layouts for Direct3D 9 and the nested FreeFormManipulator.
 * FreeFormManipulator asks the form for the screen bounds of the selected UVs and builds a 3×3
 * grid of handle points around them. Its Draw, Render and Render_3D methods do the same layout,
 * then draw through GDI+, the form's bitmapTarget or a Direct3D line object.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Linq;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Web.Services;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;

using SlimDX;
using SlimDX.Direct3D9;
using SlimDX.DirectInput;

using DevExpress.LookAndFeel;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Input;
using System.Windows.Ink;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors.Repository;
using System.Windows.Media.Animation;
using System.Drawing.Text;
using System.Windows.Media.Media3D;
using System.Web.UI.WebControls;
using static LanlaNor.My3DUtil;
using static LanlaNor.AbstractGraphicWindow;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using System.Windows.Media;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using Color = System.Drawing.Color;


using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    ///************************************************************************************
    ///<summary>UVUnwrapForm is an internal form to handle UV unwrapping.</summary>
    ///************************************************************************************
    public partial class UVUnwrapForm : FrontOperationForm
    {
        /// <summary>
        /// Integer and float forms of the same limit, one million. Change both together so they
        /// stay equal.
        /// </summary>
        public static int maxDrawDimention = 1000000;
        public static float maxDrawDimentionF = 1000000.0f;

        /// <summary>
        /// Snapshot of one mouse event: the phase flags (down, move or up), the source control, the
        /// WinForms arguments and a time stamp. This lets the event be stored along with the moment
        /// it was captured.
        /// </summary>
        class MouseEventInfo
        {
            public bool down, move, up;
            public object sender;
            public System.Windows.Forms.MouseEventArgs e;
            public float time;

            public MouseEventInfo(object sender, bool down, bool move, bool up, System.Windows.Forms.MouseEventArgs e)
            {
                this.sender = sender;
                this.down = down;
                this.move = move;
                this.up = up;
                this.e = e;
                // The time comes from DXUtil.Timer when this record is constructed, not from the
                // event arguments. It marks when the snapshot was made.
                this.time = DXUtil.Timer(DirectXTimer.Concurrent);
            }
        }

        /// <summary>
        /// Static and untyped, so one pair of lists is shared by every instance of the form.
        /// Entries come back as object and must be cast by whoever reads them.
        /// </summary>
        public static ArrayList testLinePts = new ArrayList();
        public static ArrayList testPts = new ArrayList();

        /// <summary>
        /// Maps the brush radio buttons to a cursor and a radius that always match. For example,
        /// rdbBrush2 gives circleCorsor_R32 with radius 32.
        /// </summary>
        private void rdbBrush_CheckedChanged(object sender, EventArgs e)
        {
            // Buttons are tested in order 0 to 5 and the first checked one wins. If none is
            // checked, brushCursor and brushRadius keep their previous values.
            if (rdbBrush0.Checked)
            {
                brushCursor = circleCorsor_R8;
                brushRadius = 8;
            }
            else if (rdbBrush1.Checked)
            {
                brushCursor = circleCorsor_R16;
                brushRadius = 16;
            }
            else if (rdbBrush2.Checked)
            {
                brushCursor = circleCorsor_R32;
                brushRadius = 32;
            }
            else if (rdbBrush3.Checked)
            {
                brushCursor = circleCorsor_R48;
                brushRadius = 48;
            }
            else if (rdbBrush4.Checked)
            {
                brushCursor = circleCorsor_R80;
                brushRadius = 80;
            }
            else if (rdbBrush5.Checked)
            {
                brushCursor = circleCorsor_R120;
                brushRadius = 120;
            }
            // All six buttons are restyled, not only the sender, because checking one radio button
            // unchecks another, and both changed state.
            SetCheckControlBackColor(rdbBrush0);
            SetCheckControlBackColor(rdbBrush1);
            SetCheckControlBackColor(rdbBrush2);
            SetCheckControlBackColor(rdbBrush3);
            SetCheckControlBackColor(rdbBrush4);
            SetCheckControlBackColor(rdbBrush5);
        }

        private void btnRelax_Click(object sender, EventArgs e)
        {
            // Shows the wait cursor while Relax runs on the UI thread, then restores whatever
            // cursor was showing before the click.
            System.Windows.Forms.Cursor oldCursor = this.Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // SelectedIndex is -1 when the combo box has no selection, and Math.Max turns that
            // into type 0. The NumericUpDown values are decimals, cast here to an int loop count
            // and a float weight.
            Relax(Math.Max(0, cmbxRelaxType.SelectedIndex), (int)nudLoop.Value, (float)nudWeight.Value);
            this.Cursor = oldCursor;
        }

        private void mnuSaveSelection_Click(object sender, EventArgs e)
        {
            this.SaveSelection();
        }

        private void mnuRestoreSelection_Click(object sender, EventArgs e)
        {
            this.RestoreSelection();
        }

        private void mnuSelectLockedVertices_Click(object sender, EventArgs e)
        {
            SelectLockedVertices();
        }

        private void mnuSelectSeamVertices_Click(object sender, EventArgs e)
        {
            SelectSeamVertices();
        }

        private void mnuSaveUVs_Click(object sender, EventArgs e)
        {
            SaveUVs();
        }

        private void mnuPasteUVs_Click(object sender, EventArgs e)
        {
            PasteUVs();
        }

        private void mnuCopyIsland_Click(object sender, EventArgs e)
        {
            CopyIsland();
        }

        private void mnuPasteIsland_Click(object sender, EventArgs e)
        {
            // false selects the plain paste. The symmetry menu item below calls the same method
            // with true.
            PasteIsland(false);
        }

        private void mnuPasteIslandByPolygonSelection_Click(object sender, EventArgs e)
        {
            // Same pairing as PasteIsland: false here, true from the symmetry variant further
            // down.
            PasteIslandByPolygonSelection(false);
        }

        private void mnuPasteIslandSymmetry_Click(object sender, EventArgs e)
        {
            PasteIsland(true);
        }

        private void mnuPasteIslandByPolygonSelectionSymmetry_Click(object sender, EventArgs e)
        {
            PasteIslandByPolygonSelection(true);
        }

        private void mnuSimulationDisplay_100_Click(object sender, EventArgs e)
        {
            // Unchecks all four display-rate items, then checks the clicked one. This gives
            // radio-style behaviour where exactly one item ends up checked. Because it uses
            // sender, the handler works for whichever MenuItem raised it.
            mnuSimulationDisplay_1.Checked = false;
            mnuSimulationDisplay_10.Checked = false;
            mnuSimulationDisplay_100.Checked = false;
            mnuSimulationDisplay_1000.Checked = false;
            ((System.Windows.Forms.MenuItem)sender).Checked = true;
        }

        /// <summary>
        /// Forwards to the threshold weld. The threshold is not passed from here.
        /// </summary>
        private void mnuWeldSelectedWithThrshold_Click(object sender, EventArgs e)
        {
            WeldSelecteVertsWithThreshold();
        }

        private void mnuGenerateSoftSelection_Click(object sender, EventArgs e)
        {
            GenerateSoftSelection();
        }

///<summary>
///Toggle all the vertices to selectable
///</summary>
        protected virtual void cbxUnlockAll_Click(object sender, System.EventArgs e)
        {

        }

///<summary>
///make only the selected UVs toggable and rest are locked
///</summary>
        protected virtual void cbxLockSelected_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// The generic menu item name hides its action: it merges from the current scene selection.
        /// </summary>
        private void menuItem20_Click(object sender, EventArgs e)
        {
            MergeFromSceneSelection();
        }

        private void mnuGridify_Click(object sender, EventArgs e)
        {
            Gridify();
        }

        private void mnuGridifyProportional_Click(object sender, EventArgs e)
        {
            Gridify_Proportional();
        }

        private void mnuEvenSpace_Click(object sender, EventArgs e)
        {
            EvenSpace();
        }

        private void mnuCutOrSewByEdges_Click(object sender, EventArgs e)
        {
            SplitOrSewByEdges();
        }

        /// <summary>
        /// Empty in this class. Being virtual, a derived form can supply the split-or-sew behaviour
        /// that mnuCutOrSewByEdges_Click calls.
        /// </summary>
        public virtual void SplitOrSewByEdges() { 
        
        }

        private void mnuRelaxFromExistingUVs_Click(object sender, EventArgs e)
        {
            RelaxFromExistingUVs();
        }

        private void mnuProjectUnwrap_Click(object sender, EventArgs e)
        {
            ProjectUnwrap();
        }

        public void mnuShowIslandFlippedStates_Click(object sender, EventArgs e)
        {
            // FlipStateUpdateNeeded is raised before FullRender, so the redraw already sees the
            // flag for the new check state.
            mnuShowIslandFlippedStates.Checked = !mnuShowIslandFlippedStates.Checked;
            FlipStateUpdateNeeded = true;
            FullRender();
        }

        private void mnuOrientIsland_Click(object sender, EventArgs e)
        {
            OrientIslands();
        }

        /// <summary>
        /// AverageTD and ApplyTargetTD are empty virtual methods here. The texel-density menu item
        /// and button call them, so a derived form decides what they do.
        /// </summary>
        public virtual void AverageTD() { }

        public virtual void ApplyTargetTD() { }

        private void btnApplyTargetTD_Click(object sender, EventArgs e)
        {
            ApplyTargetTD();
        }

        private void mnuShowTexelDesityControl_Click(object sender, EventArgs e)
        {
            // The panel's visibility always follows the check mark. FullRender then repaints with
            // the changed layout.
            mnuShowTexelDesityControl.Checked = !mnuShowTexelDesityControl.Checked;
            panelTexelControl.Visible = mnuShowTexelDesityControl.Checked;
            FullRender();
        }

        /// <summary>
        /// Empty virtual method. isTilePack and the U/V offsets are left for an override to
        /// interpret.
        /// </summary>
        public virtual void Pack(bool isTilePack, int offsetU, int offsetV) { }
        ///************************************************************************************
        ///<summary>btnPack_Click</summary>
        ///<param name="sender"></param>
        ///<param name="e"></param>
        ///************************************************************************************
        private void btnPack_Click(object sender, EventArgs e)
        {
            // The Pack button always asks for a non-tile pack with zero U and V offsets.
            Pack(false, 0, 0);
        }

        public void DispalyMessage(string msg)
        {
            // Makes the debug label visible if it was hidden and shows msg in it.
            lblDebugInfo.Visible = true;
            lblDebugInfo.Refresh();
            lblDebugInfo.Text = msg;
        }

        private void mnuUnfold_Click(object sender, EventArgs e)
        {
            XAtlasUnfold();
        }

        private void mnuUnfoldWhole_Click(object sender, EventArgs e)
        {
            XAtlasUnfoldWhole();
        }

        /// <summary>
        /// mnuSelectFlippedIslandVertices_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuSelectFlippedIslandVertices_Click(object sender, EventArgs e)
        {
            FlippedIslandVertices();
        }

        private void UVUnwrapForm_SizeChanged_1(object sender, EventArgs e)
        {
            // Moves the texel-density panel below gbxControl when the form is too narrow to fit it
            // beside the group box. The test allows only 90% of the panel width. Example:
            // gbxControl at X=10 and 300 wide with a 200-wide panel gives a threshold of
            // 10+300+180 = 490. A form 480 wide puts the panel underneath; a form 500 wide puts it
            // to the right.
            if(Width < gbxControl.Location.X + gbxControl.Width + (int)(0.9f* panelTexelControl.Width))
            {
                panelTexelControl.Location = new System.Drawing.Point(gbxControl.Location.X, gbxControl.Location.Y + gbxControl.Height);
            }
            else
            {
                // Side placement aligns the panel's bottom edge with the bottom of gbxControl, so
                // it grows upward from that line.
                panelTexelControl.Location = new System.Drawing.Point(gbxControl.Location.X + gbxControl.Width, gbxControl.Location.Y + gbxControl.Height - panelTexelControl.Height);
            }
        }

        /// <summary>
        /// Pre-transformed screen-space vertex. Four floats (16 bytes) plus one packed int colour
        /// (4 bytes) give the 20 bytes fixed by StructLayout and reported by Size. Field order must
        /// match the PositionRhw | Diffuse layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        public struct CustomVertex
        {
            public static int Size { get { return 20; } }

            /// <summary>
            /// PositionRhw means Direct3D takes X and Y as pixel coordinates and skips the vertex
            /// transform. Diffuse adds the per-vertex colour.
            /// </summary>
            public static readonly SlimDX.Direct3D9.VertexFormat Format = SlimDX.Direct3D9.VertexFormat.PositionRhw | SlimDX.Direct3D9.VertexFormat.Diffuse;

            public float X;

            public float Y;

            public float Z;

            /// <summary>
            /// Reciprocal homogeneous W, which PositionRhw vertices carry after X, Y and Z.
            /// </summary>
            public float RHW;

            /// <summary>
            /// Diffuse colour packed into one 32-bit int, matching the Diffuse flag in Format.
            /// </summary>
            public int Color;
        }

        /// <summary>
        /// Same 20-byte screen-space layout as CustomVertex, with X, Y, Z and RHW held in one
        /// Vector4 (16 bytes) before the 4-byte colour.
        /// </summary>
        public struct LineVertex
        {
            public static int Size { get { return 20; } }

            public static readonly SlimDX.Direct3D9.VertexFormat Format = SlimDX.Direct3D9.VertexFormat.PositionRhw | SlimDX.Direct3D9.VertexFormat.Diffuse;

            public SlimDX.Vector4 Position;

            public int Color;
        }

        /// <summary>
        /// Untransformed vertex. Position without RHW means it goes through the device transforms.
        /// A Vector3 plus an int is 16 bytes, and no Size property is given.
        /// </summary>
        public struct ColoredVertex
        {
            public static readonly SlimDX.Direct3D9.VertexFormat Format = SlimDX.Direct3D9.VertexFormat.Position | SlimDX.Direct3D9.VertexFormat.Diffuse;

            public SlimDX.Vector3 Position;

            public int Color;

            public ColoredVertex(SlimDX.Vector3 position, int color)
            {
                this.Position = position;
                this.Color = color;
            }
        }

        partial class FreeFormManipulator
        {
            /// <summary>
            /// Handle grid indexed [row, column]. Rows 0, 1 and 2 are top, middle and bottom, and
            /// columns 0, 1 and 2 are left, centre and right. [1,1] is the centre handle.
            /// </summary>
            ManipulatorPoint[,] manipulatorPts = new ManipulatorPoint[3, 3];

            /// <summary>
            /// Owning form, used to get the selection bounds, the viewport size and the drawing
            /// resources.
            /// </summary>
            UVUnwrapForm uvUnwrapForm = null;

            /// <summary>
            /// Smallest side of the drawn frame: GUIScale × 96, rounded to the nearest integer.
            /// That is 96 at scale 1 and 144 at scale 1.5.
            /// </summary>
            public static int minSize => (int)(GUIScale * 96f + 0.5f);

            public bool cursorOverFreeFormControl = false;

            public FreeFormManipulator(UVUnwrapForm uvUnwrapForm)
            {
                this.uvUnwrapForm = uvUnwrapForm;
                // All nine points are created up front, because Draw, Render and Render_3D loop
                // over every cell and would fail on an empty one.
                this.manipulatorPts[0, 0] = new ManipulatorPoint(this);
                this.manipulatorPts[0, 1] = new ManipulatorPoint(this);
                this.manipulatorPts[0, 2] = new ManipulatorPoint(this);
                this.manipulatorPts[1, 0] = new ManipulatorPoint(this);
                this.manipulatorPts[1, 1] = new ManipulatorPoint(this);
                this.manipulatorPts[1, 2] = new ManipulatorPoint(this);
                this.manipulatorPts[2, 0] = new ManipulatorPoint(this);
                this.manipulatorPts[2, 1] = new ManipulatorPoint(this);
                this.manipulatorPts[2, 2] = new ManipulatorPoint(this);

                // Each gold dashed pen has a dim-gray solid partner of the same width. Drawing
                // gray first and gold on top keeps the outline visible in the gaps between dashes.
                this.penBlk = new System.Drawing.Pen(Color.DimGray, (float)GetLineWidth(3));
                this.penBlk.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                this.penPtBlk = new System.Drawing.Pen(Color.DimGray, (float)GetLineWidth(2));
                this.penPtBlk.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                this.pen = new System.Drawing.Pen(Color.Gold, (float)GetLineWidth(3));
                this.pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                this.pen.DashPattern = new float[] { 2f, 2f, 2f, 2f };
                this.penPt = new System.Drawing.Pen(Color.Gold, (float)GetLineWidth(2));
                this.penPt.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                this.penPt.DashPattern = new float[] { 1f, 1f, 1f, 1f };
            }

            /// <summary>
            /// Releases the four GDI+ pens made in the constructor. They are not recreated, so Draw
            /// must not be called after this.
            /// </summary>
            public void Dispose()
            {
                this.pen.Dispose();
                this.penBlk.Dispose();
                this.penPt.Dispose();
                this.penPtBlk.Dispose();
            }

            public bool function_Move = false;
            public bool function_MoveU = false;
            public bool function_MoveV = false;

            public bool function_Rotate = false;

            public bool function_Scale = false;
            public bool function_ScaleU = false;
            public bool function_ScaleV = false;

            public Vector2 functionPoint;
            public Vector2 functionScale = new Vector2(1, 1);

            private Vector2[] selectionDrawPoints = new Vector2[5];
            /// <summary>
            /// Two-point buffer reused for each edge in Render_3D instead of allocating a new array
            /// per line.
            /// </summary>
            private Vector2[] drawPoints = new Vector2[2];
            private System.Drawing.Pen penBlk;
            private System.Drawing.Pen penPtBlk;
            private System.Drawing.Pen pen;
            private System.Drawing.Pen penPt;
            /// <summary>
            /// Overwritten by every Draw, Render and Render_3D call through ComputeManipulateInfo.
            /// When it is false nothing is drawn, and the handles keep their last positions.
            /// </summary>
            private bool hasVerts = false;

///<summary>
///Draw bounding box on selected UVs with manipulators
///</summary>
            public void Draw(System.Drawing.Graphics graphics, System.Drawing.Size txSize, System.Drawing.Point txPt)
            {
                // The form reports whether any selected UVs exist, plus the centre, width and
                // height of their bounds in screen space for the given texture size and origin.
                hasVerts = false;
                Vector2 position = Vector2.Zero;
                float width = 0, height = 0;
                this.uvUnwrapForm.ComputeManipulateInfo(txPt, txSize, 0, 0, false, out this.hasVerts, out position, out width, out height);
                // A floor of 0.001 keeps a single vertex or a straight line of vertices from
                // producing a zero-size box.
                width = Math.Max(0.001f, width);
                height = Math.Max(0.001f, height);
                var halfOfSelectedSize = new Vector2(position.X, position.Y);
                var localWidth = Math.Max(FreeFormManipulator.minSize, width);
                var localHeight = Math.Max(FreeFormManipulator.minSize, height);

                int pictureBoxWidth = this.uvUnwrapForm.pictureBox1.Width;
                int pictureBoxHeight = this.uvUnwrapForm.pictureBox1.Height;
                // Margin kept clear at each side of the view: cursorResetSize, or half the width
                // when the view is narrower than two margins.
                float offsetX = (pictureBoxWidth < this.uvUnwrapForm.cursorResetSize * 2) ? pictureBoxWidth / 2.0f : this.uvUnwrapForm.cursorResetSize;
                float offsetY = (pictureBoxHeight < this.uvUnwrapForm.cursorResetSize * 2) ? pictureBoxHeight / 2.0f : this.uvUnwrapForm.cursorResetSize;
                // Clips the selection box to the view minus the margins. Example: view 800 wide,
                // margin 20, centre 790, width 100. Min is max(20, 740) = 740, max is min(780,
                // 840) = 780, so the frame is 40 wide and centred at 760.
                var xOffsetMin = Math.Max(offsetX, position.X - (width / 2.0f));
                var xOffsetMax = Math.Min(pictureBoxWidth - offsetX, position.X + (width / 2.0f));
                var yOffsetMin = Math.Max(offsetY, position.Y - (height / 2.0f));
                var yOffsetMax = Math.Min(pictureBoxHeight - offsetY, position.Y + (height / 2.0f));
                // These can go negative when the selection lies wholly outside the clip range.
                // Example: centre 900, width 100 gives 850 and 780, so width -70, centred at 815.
                // The minSize clamp below still makes that a visible frame.
                localWidth = xOffsetMax - xOffsetMin;
                localHeight = yOffsetMax - yOffsetMin;
                halfOfSelectedSize = new Vector2(xOffsetMin + localWidth / 2.0f, yOffsetMin + localHeight / 2.0f);
                ///Enlarge the UV before resetting its center to offsetX, offsetY
                localWidth += My3DUtil.GUIScale * 30;
                // Together with the line above, pads the frame by 30 × GUIScale per axis (15 per
                // side), then enforces minSize. At scale 1 the clipped 40-wide frame becomes 70,
                // then 96.
                localHeight += My3DUtil.GUIScale * 30;
                localWidth = Math.Max(localWidth, FreeFormManipulator.minSize);
                localHeight = Math.Max(localHeight, FreeFormManipulator.minSize);
                // With no selected UVs, neither handle positions nor outline are touched or drawn.
                if (hasVerts)
                {
                    // position holds the true, unclipped selection bounds: corners, edge midpoints
                    // and centre. The sign of the 0.5 offsets follows the row (Y) and column (X)
                    // meaning of the grid.
                    this.manipulatorPts[0, 0].position = new Vector2(position.X - 0.5f * width, position.Y - 0.5f * height);
                    this.manipulatorPts[0, 1].position = new Vector2(position.X, position.Y - 0.5f * height);
                    this.manipulatorPts[0, 2].position = new Vector2(position.X + 0.5f * width, position.Y - 0.5f * height);

                    this.manipulatorPts[1, 0].position = new Vector2(position.X - 0.5f * width, position.Y);
                    this.manipulatorPts[1, 1].position = new Vector2(position.X, position.Y);
                    this.manipulatorPts[1, 2].position = new Vector2(position.X + 0.5f * width, position.Y);

                    this.manipulatorPts[2, 0].position = new Vector2(position.X - 0.5f * width, position.Y + 0.5f * height);
                    this.manipulatorPts[2, 1].position = new Vector2(position.X, position.Y + 0.5f * height);
                    this.manipulatorPts[2, 2].position = new Vector2(position.X + 0.5f * width, position.Y + 0.5f * height);

                    // positionDraw holds the padded, clipped frame actually shown. It can differ
                    // from position when the selection is off-screen or smaller than minSize.
                    this.manipulatorPts[0, 0].positionDraw = new Vector2(halfOfSelectedSize.X - 0.5f * localWidth, halfOfSelectedSize.Y - 0.5f * localHeight);
                    this.manipulatorPts[0, 1].positionDraw = new Vector2(halfOfSelectedSize.X, halfOfSelectedSize.Y - 0.5f * localHeight);
                    this.manipulatorPts[0, 2].positionDraw = new Vector2(halfOfSelectedSize.X + 0.5f * localWidth, halfOfSelectedSize.Y - 0.5f * localHeight);

                    this.manipulatorPts[1, 0].positionDraw = new Vector2(halfOfSelectedSize.X - 0.5f * localWidth, halfOfSelectedSize.Y);
                    this.manipulatorPts[1, 1].positionDraw = new Vector2(halfOfSelectedSize.X, halfOfSelectedSize.Y);
                    this.manipulatorPts[1, 2].positionDraw = new Vector2(halfOfSelectedSize.X + 0.5f * localWidth, halfOfSelectedSize.Y);

                    this.manipulatorPts[2, 0].positionDraw = new Vector2(halfOfSelectedSize.X - 0.5f * localWidth, halfOfSelectedSize.Y + 0.5f * localHeight);
                    this.manipulatorPts[2, 1].positionDraw = new Vector2(halfOfSelectedSize.X, halfOfSelectedSize.Y + 0.5f * localHeight);
                    this.manipulatorPts[2, 2].positionDraw = new Vector2(halfOfSelectedSize.X + 0.5f * localWidth, halfOfSelectedSize.Y + 0.5f * localHeight);

                    // Each handle is drawn twice, gray then gold, so the dashed gold pen lies over
                    // a solid gray base.
                    foreach (var item in this.manipulatorPts)
                    {
                        item.Draw(graphics, this.penPtBlk);
                        item.Draw(graphics, this.penPt);
                    }

                    // Outline edges: top [0,0]–[0,2], bottom [2,0]–[2,2], left [0,0]–[2,0], right
                    // [0,2]–[2,2], drawn from the corners' ptPosDraw points.
                    graphics.DrawLine(this.penBlk, this.manipulatorPts[0, 0].ptPosDraw, this.manipulatorPts[0, 2].ptPosDraw);
                    graphics.DrawLine(this.penBlk, this.manipulatorPts[2, 0].ptPosDraw, this.manipulatorPts[2, 2].ptPosDraw);
                    graphics.DrawLine(this.penBlk, this.manipulatorPts[0, 0].ptPosDraw, this.manipulatorPts[2, 0].ptPosDraw);
                    graphics.DrawLine(this.penBlk, this.manipulatorPts[0, 2].ptPosDraw, this.manipulatorPts[2, 2].ptPosDraw);

                    // The same four edges again, in gold, over the gray strokes.
                    graphics.DrawLine(this.pen, this.manipulatorPts[0, 0].ptPosDraw, this.manipulatorPts[0, 2].ptPosDraw);
                    graphics.DrawLine(this.pen, this.manipulatorPts[2, 0].ptPosDraw, this.manipulatorPts[2, 2].ptPosDraw);
                    graphics.DrawLine(this.pen, this.manipulatorPts[0, 0].ptPosDraw, this.manipulatorPts[2, 0].ptPosDraw);
                    graphics.DrawLine(this.pen, this.manipulatorPts[0, 2].ptPosDraw, this.manipulatorPts[2, 2].ptPosDraw);
                }
            }
            /// <summary>
            /// Same layout as Draw, but draws into the form's bitmapTarget instead of a GDI+
            /// Graphics.
            /// </summary>
            public void Render(System.Drawing.Size txSize, System.Drawing.Point txPt)
            {
                hasVerts = false;
                Vector2 position = Vector2.Zero;
                float width = 0, height = 0;
                this.uvUnwrapForm.ComputeManipulateInfo(txPt, txSize, 0, 0, false, out this.hasVerts, out position, out width, out height);
                width = Math.Max(0.001f, width);
                height = Math.Max(0.001f, height);
                var halfOfSelectedSize = new Vector2(position.X, position.Y);
                var localWidth = Math.Max(FreeFormManipulator.minSize, width);
                var localHeight = Math.Max(FreeFormManipulator.minSize, height);

                // Unlike Draw, the view size comes from ctrlUVWindow's client area rather than
                // pictureBox1, so the margins follow that control.
                int pictureBoxWidth = this.uvUnwrapForm.ctrlUVWindow.ClientSize.Width;
                int pictureBoxHeight = this.uvUnwrapForm.ctrlUVWindow.ClientSize.Height;
                float offsetX = (pictureBoxWidth < this.uvUnwrapForm.cursorResetSize * 2) ? pictureBoxWidth / 2.0f : this.uvUnwrapForm.cursorResetSize;
                float offsetY = (pictureBoxHeight < this.uvUnwrapForm.cursorResetSize * 2) ? pictureBoxHeight / 2.0f : this.uvUnwrapForm.cursorResetSize;
                var xOffsetMin = Math.Max(offsetX, position.X - (width / 2.0f));
                var xOffsetMax = Math.Min(pictureBoxWidth - offsetX, position.X + (width / 2.0f));
                var yOffsetMin = Math.Max(offsetY, position.Y - (height / 2.0f));
                var yOffsetMax = Math.Min(pictureBoxHeight - offsetY, position.Y + (height / 2.0f));
                localWidth = xOffsetMax - xOffsetMin;
                localHeight = yOffsetMax - yOffsetMin;
                halfOfSelectedSize = new Vector2(xOffsetMin + localWidth / 2.0f, yOffsetMin + localHeight / 2.0f);
                ///Enlarge the UV before resetting its center to offsetX, offsetY
                localWidth += My3DUtil.GUIScale * 30;
                localHeight += My3DUtil.GUIScale * 30;
                localWidth = Math.Max(localWidth, FreeFormManipulator.minSize);
                localHeight = Math.Max(localHeight, FreeFormManipulator.minSize);
                if (hasVerts)
                {
                    this.manipulatorPts[0, 0].position = new Vector2(position.X - 0.5f * width, position.Y - 0.5f * height);
                    this.manipulatorPts[0, 1].position = new Vector2(position.X, position.Y - 0.5f * height);
                    this.manipulatorPts[0, 2].position = new Vector2(position.X + 0.5f * width, position.Y - 0.5f * height);

                    this.manipulatorPts[1, 0].position = new Vector2(position.X - 0.5f * width, position.Y);
                    this.manipulatorPts[1, 1].position = new Vector2(position.X, position.Y);
                    this.manipulatorPts[1, 2].position = new Vector2(position.X + 0.5f * width, position.Y);

                    this.manipulatorPts[2, 0].position = new Vector2(position.X - 0.5f * width, position.Y + 0.5f * height);
                    this.manipulatorPts[2, 1].position = new Vector2(position.X, position.Y + 0.5f * height);
                    this.manipulatorPts[2, 2].position = new Vector2(position.X + 0.5f * width, position.Y + 0.5f * height);

                    this.manipulatorPts[0, 0].positionDraw = new Vector2(halfOfSelectedSize.X - 0.5f * localWidth, halfOfSelectedSize.Y - 0.5f * localHeight);
                    this.manipulatorPts[0, 1].positionDraw = new Vector2(halfOfSelectedSize.X, halfOfSelectedSize.Y - 0.5f * localHeight);
                    this.manipulatorPts[0, 2].positionDraw = new Vector2(halfOfSelectedSize.X + 0.5f * localWidth, halfOfSelectedSize.Y - 0.5f * localHeight);

                    this.manipulatorPts[1, 0].positionDraw = new Vector2(halfOfSelectedSize.X - 0.5f * localWidth, halfOfSelectedSize.Y);
                    this.manipulatorPts[1, 1].positionDraw = new Vector2(halfOfSelectedSize.X, halfOfSelectedSize.Y);
                    this.manipulatorPts[1, 2].positionDraw = new Vector2(halfOfSelectedSize.X + 0.5f * localWidth, halfOfSelectedSize.Y);

                    this.manipulatorPts[2, 0].positionDraw = new Vector2(halfOfSelectedSize.X - 0.5f * localWidth, halfOfSelectedSize.Y + 0.5f * localHeight);
                    this.manipulatorPts[2, 1].positionDraw = new Vector2(halfOfSelectedSize.X, halfOfSelectedSize.Y + 0.5f * localHeight);
                    this.manipulatorPts[2, 2].positionDraw = new Vector2(halfOfSelectedSize.X + 0.5f * localWidth, halfOfSelectedSize.Y + 0.5f * localHeight);

                    foreach (var item in this.manipulatorPts)
                    {
                        // Each handle draws itself to the same target. The frame edges follow as
                        // dashed lines in manipulatorBrush1.
                        item.Render();
                    }

                    // Edge order matches Draw: top, bottom, left, right. Every edge uses width
                    // GetLineWidthF(3) and the form's dash stroke style.
                    this.uvUnwrapForm.bitmapTarget.DrawLine(this.uvUnwrapForm.manipulatorBrush1, this.manipulatorPts[0, 0].ptPosDraw, this.manipulatorPts[0, 2].ptPosDraw, GetLineWidthF(3), this.uvUnwrapForm.strokeStyle_Dash);
                    this.uvUnwrapForm.bitmapTarget.DrawLine(this.uvUnwrapForm.manipulatorBrush1, this.manipulatorPts[2, 0].ptPosDraw, this.manipulatorPts[2, 2].ptPosDraw, GetLineWidthF(3), this.uvUnwrapForm.strokeStyle_Dash);
                    this.uvUnwrapForm.bitmapTarget.DrawLine(this.uvUnwrapForm.manipulatorBrush1, this.manipulatorPts[0, 0].ptPosDraw, this.manipulatorPts[2, 0].ptPosDraw, GetLineWidthF(3), this.uvUnwrapForm.strokeStyle_Dash);
                    this.uvUnwrapForm.bitmapTarget.DrawLine(this.uvUnwrapForm.manipulatorBrush1, this.manipulatorPts[0, 2].ptPosDraw, this.manipulatorPts[2, 2].ptPosDraw, GetLineWidthF(3), this.uvUnwrapForm.strokeStyle_Dash);
                }
            }

            /// <summary>
            /// Same layout again, drawn through the form's line_Grid object for the Direct3D view.
            /// </summary>
            public void Render_3D(System.Drawing.Size txSize, System.Drawing.Point txPt)
            {
                hasVerts = false;
                Vector2 position = Vector2.Zero;
                float width = 0, height = 0;
                this.uvUnwrapForm.ComputeManipulateInfo(txPt, txSize, 0, 0, false, out this.hasVerts, out position, out width, out height);
                width = Math.Max(0.001f, width);
                height = Math.Max(0.001f, height);
                var halfOfSelectedSize = new Vector2(position.X, position.Y);
                var localWidth = Math.Max(FreeFormManipulator.minSize, width);
                var localHeight = Math.Max(FreeFormManipulator.minSize, height);

                // Viewport size is read from ctrlUVWindow, as in Render.
                int pictureBoxWidth = this.uvUnwrapForm.ctrlUVWindow.ClientSize.Width;
                int pictureBoxHeight = this.uvUnwrapForm.ctrlUVWindow.ClientSize.Height;
                float offsetX = (pictureBoxWidth < this.uvUnwrapForm.cursorResetSize * 2) ? pictureBoxWidth / 2.0f : this.uvUnwrapForm.cursorResetSize;
                float offsetY = (pictureBoxHeight < this.uvUnwrapForm.cursorResetSize * 2) ? pictureBoxHeight / 2.0f : this.uvUnwrapForm.cursorResetSize;
                var xOffsetMin = Math.Max(offsetX, position.X - (width / 2.0f));
                var xOffsetMax = Math.Min(pictureBoxWidth - offsetX, position.X + (width / 2.0f));
                var yOffsetMin = Math.Max(offsetY, position.Y - (height / 2.0f));
                var yOffsetMax = Math.Min(pictureBoxHeight - offsetY, position.Y + (height / 2.0f));
                localWidth = xOffsetMax - xOffsetMin;
                localHeight = yOffsetMax - yOffsetMin;
                halfOfSelectedSize = new Vector2(xOffsetMin + localWidth / 2.0f, yOffsetMin + localHeight / 2.0f);
                ///Enlarge the UV before resetting its center to offsetX, offsetY
                localWidth += My3DUtil.GUIScale * 30;
                localHeight += My3DUtil.GUIScale * 30;
                localWidth = Math.Max(localWidth, FreeFormManipulator.minSize);
                localHeight = Math.Max(localHeight, FreeFormManipulator.minSize);
                if (hasVerts)
                {
                    this.manipulatorPts[0, 0].position = new Vector2(position.X - 0.5f * width, position.Y - 0.5f * height);
                    this.manipulatorPts[0, 1].position = new Vector2(position.X, position.Y - 0.5f * height);
                    this.manipulatorPts[0, 2].position = new Vector2(position.X + 0.5f * width, position.Y - 0.5f * height);

                    this.manipulatorPts[1, 0].position = new Vector2(position.X - 0.5f * width, position.Y);
                    this.manipulatorPts[1, 1].position = new Vector2(position.X, position.Y);
                    this.manipulatorPts[1, 2].position = new Vector2(position.X + 0.5f * width, position.Y);

                    this.manipulatorPts[2, 0].position = new Vector2(position.X - 0.5f * width, position.Y + 0.5f * height);
                    this.manipulatorPts[2, 1].position = new Vector2(position.X, position.Y + 0.5f * height);
                    this.manipulatorPts[2, 2].position = new Vector2(position.X + 0.5f * width, position.Y + 0.5f * height);

                    this.manipulatorPts[0, 0].positionDraw = new Vector2(halfOfSelectedSize.X - 0.5f * localWidth, halfOfSelectedSize.Y - 0.5f * localHeight);
                    this.manipulatorPts[0, 1].positionDraw = new Vector2(halfOfSelectedSize.X, halfOfSelectedSize.Y - 0.5f * localHeight);
                    this.manipulatorPts[0, 2].positionDraw = new Vector2(halfOfSelectedSize.X + 0.5f * localWidth, halfOfSelectedSize.Y - 0.5f * localHeight);

                    this.manipulatorPts[1, 0].positionDraw = new Vector2(halfOfSelectedSize.X - 0.5f * localWidth, halfOfSelectedSize.Y);
                    this.manipulatorPts[1, 1].positionDraw = new Vector2(halfOfSelectedSize.X, halfOfSelectedSize.Y);
                    this.manipulatorPts[1, 2].positionDraw = new Vector2(halfOfSelectedSize.X + 0.5f * localWidth, halfOfSelectedSize.Y);

                    this.manipulatorPts[2, 0].positionDraw = new Vector2(halfOfSelectedSize.X - 0.5f * localWidth, halfOfSelectedSize.Y + 0.5f * localHeight);
                    this.manipulatorPts[2, 1].positionDraw = new Vector2(halfOfSelectedSize.X, halfOfSelectedSize.Y + 0.5f * localHeight);
                    this.manipulatorPts[2, 2].positionDraw = new Vector2(halfOfSelectedSize.X + 0.5f * localWidth, halfOfSelectedSize.Y + 0.5f * localHeight);

                    foreach (var item in this.manipulatorPts)
                    {
                        // Handles draw through their own Render_3D before the frame edges.
                        item.Render_3D();
                    }

                    // Rounds the scaled width to the nearest whole pixel: 2.4 becomes (int)2.9 =
                    // 2, and 2.6 becomes 3.
                    var width_ = (int)(GetLineWidthF(2) + 0.5f);
                    var line = this.uvUnwrapForm.line_Grid;
                    var color_ = System.Drawing.Color.Gold;
                    // line_Grid belongs to the form. Its pattern, scale and width are set before
                    // Begin, so all four edges share them.
                    line.Pattern = AbstractGraphicWindow.StippleLinePatter;
                    line.PatternScale = My3DUtil.GUIScale;
                    line.Width = width_;
                    line.Begin();
                    // Each edge copies two corner positionDraw values into the shared buffer
                    // before Draw. Order is top, bottom, left, right, as in Draw.
                    this.drawPoints[0] = this.manipulatorPts[0, 0].positionDraw;
                    this.drawPoints[1] = this.manipulatorPts[0, 2].positionDraw;
                    line.Draw(this.drawPoints, (SlimDX.Color4)color_);
                    this.drawPoints[0] = this.manipulatorPts[2, 0].positionDraw;
                    this.drawPoints[1] = this.manipulatorPts[2, 2].positionDraw;
                    line.Draw(this.drawPoints, (SlimDX.Color4)color_);
                    this.drawPoints[0] = this.manipulatorPts[0, 0].positionDraw;
                    this.drawPoints[1] = this.manipulatorPts[2, 0].positionDraw;
                    line.Draw(this.drawPoints, (SlimDX.Color4)color_);
                    this.drawPoints[0] = this.manipulatorPts[0, 2].positionDraw;
                    this.drawPoints[1] = this.manipulatorPts[2, 2].positionDraw;
                    line.Draw(this.drawPoints, (SlimDX.Color4)color_);
                    // End closes the Begin above. Any further line drawing must start a new Begin.
                    line.End();
                }
            }
        }

        private void mnuShowTileGrid_Click(object sender, EventArgs e)
        {
            // Only flips the check mark and calls Render. FullRender is not called here.
            mnuShowTileGrid.Checked = !mnuShowTileGrid.Checked;
            Render();
        }

        public virtual void SelectSimilar() {

        }

        public virtual void TopoCopy(bool noStack) {
        
        }

        private void mnuTopoCopy_Click(object sender, EventArgs e)
        {
            // false keeps the default copy. The NoStack menu item further down passes true.
            TopoCopy(false);
        }

        private void mnuSelectSimilar_Click(object sender, EventArgs e)
        {
            SelectSimilar();
        }

        private void mnuGrowSelectionFull_Click(object sender, EventArgs e)
        {
            // true asks GrowSelection for its full variant.
            GrowSelection(true);
        }

        private void mnuLSCM_Click(object sender, EventArgs e)
        {
            LSCMUnfold();
        }

        private void mnuAverageTD_Click(object sender, EventArgs e)
        {
            AverageTD();
        }

        private void mnuRadialMenuEnabled_Click(object sender, EventArgs e)
        {
            // Only flips the check mark. Nothing is redrawn or recomputed in this handler.
            mnuRadialMenuEnabled.Checked = !mnuRadialMenuEnabled.Checked;
        }

        private void mnuTopoCopyNoStack_Click(object sender, EventArgs e)
        {
            TopoCopy(true);
        }

        private void mnuConfineSimilarToWhowIslandOnly_Click(object sender, EventArgs e)
        {
            // Toggle only, like the radial-menu item.
            mnuConfineSimilarToWhowIslandOnly.Checked = !mnuConfineSimilarToWhowIslandOnly.Checked;
        }

        private void mnuSelectStackedIsland_Click(object sender, EventArgs e)
        {
            SelectStackedIslandVertices();
        }

        private void mnuSelectOverlapIslands_Click(object sender, EventArgs e)
        {
            SelectOverlappingIslands();
        }
        /// <summary>
        /// Static, so one value is shared by every form instance and nested type. Code inside the
        /// form that writes GUIScale without qualification gets this field, not the one imported
        /// from My3DUtil, which the manipulator padding qualifies by name.
        /// </summary>
        protected static float GUIScale = 1.0f;
        public static int SelectionAllowanceSet = 8;
        /// <summary>
        /// Static defaults shared by every instance of the form. The offset is (0, 40), and the
        /// size is 360 × 360.
        /// </summary>
        private static float brightnessStatic = 0.5f;
        private static Vector2 vOffsetDefault = new Vector2(0.0f, 40.0f);
        private static Vector2 vSizeDefault = new Vector2(360.0f, 360.0f);
    }
}
