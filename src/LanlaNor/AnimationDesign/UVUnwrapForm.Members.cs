using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct2D;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapForm
    {
        public UVUnwrapForm()
        {
            InitializeComponent();
            CreateCursors();
            cbts = new ArrayList();
            topControls = new ArrayList();
            CreateUVWindow();
            FormClosing += new FormClosingEventHandler(UVUnwrapForm_FormClosing);
            FormClosed += new FormClosedEventHandler(UVUnwrapForm_FormClosed);
            Resize += new EventHandler(UVUnwrapForm_Resize);
            // FormClosed disposes the manipulator unconditionally, so it is made here.
            freeFormManipulator = new FreeFormManipulator(this);
            // The keys held over this window (W, E, R force move, rotate, scale); its menu clears them.
            // A key that goes down runs the menu item that names it.
            keyboardControler = new KeyboardControler(this, OnFormKeyDown, null, null, null);
            ReplaceButtons();
            ReplaceMenus();
            // The densities shown follow the resolution typed; a new falloff weights the soft
            // selection again.
            txtRes.TextChanged += delegate { FullRender(); };
            nudSoftSelectionFalloff.ValueChanged += delegate { OnSoftSelectionFalloffChanged(); };
        }

        // Set when the tool is left (e.g. after a render failure); mouse handling stops from then on.
        protected bool exited;

        // Pixel size of the locked-vertex marker texture (a hollow square, see CreateVertexTexture).
        internal const int lockIniSize = 8;

        // Direct3D objects of the 3D drawing path.
        internal SlimDX.Direct3D9.Sprite sprite_Vertex;
        internal SlimDX.Direct3D9.Sprite sprite_VertexLocked;
        private SlimDX.Direct3D9.Sprite sprite_Texture;
        private SlimDX.Direct3D9.Texture texture_Default;
        private SlimDX.Direct3D9.VertexBuffer vb_Tri;

        private StrokeStyleProperties line_Solid_properties = new StrokeStyleProperties { DashStyle = DashStyle.Solid };
        private StrokeStyleProperties line_Dash_properties = new StrokeStyleProperties { DashStyle = DashStyle.Dash };
        private StrokeStyleProperties line_Dot_properties = new StrokeStyleProperties { DashStyle = DashStyle.Dot };

        /// <summary>
        /// Line width scaled by the GUI scale, at least one pixel.
        /// </summary>
        public static int GetLineWidth(int width)
        {
            return Math.Max(1, (int)(width * GUIScale + 0.5f));
        }

        public static float GetLineWidthF(float width)
        {
            return width * GUIScale;
        }

        protected bool IsInTargetMoveMode
        {
            get { return rdbTargetMove.Checked; }
        }

        #region drawing

        /// <summary>
        /// Complete redraw: refreshes the window positions, (re)builds the render target when the
        /// size changed, draws texture, grid, items and manipulator into the offscreen target and
        /// presents it.
        /// </summary>
        public void FullRender()
        {
            if (exited || frmClosed || drawDisabled)
            {
                return;
            }
            FullRenderInWait = false;
            drawBaseABSInWait = false;
            UpdateViewRect();
            UpdateVertexWindowPosition();
            UpdateRenderTarget();
            if (renderFailed || bitmapTarget == null)
            {
                Invalidate(true);
                return;
            }
            Point txPt = offset;
            Size txSize = textureSize;
            bitmapTarget.BeginDraw();
            bitmapTarget.Clear(new Color4(bgColor));
            if (mnuShowTexture.Checked && txBitmap2D != null)
            {
                bitmapTarget.DrawBitmap(txBitmap2D, new RectangleF(txPt.X, txPt.Y, txSize.Width, txSize.Height));
            }
            RenderGrid(txPt);
            RenderItems(txSize, txPt);
            if (rdbFreeForm.Checked && HasSelectedItem() && freeFormManipulator != null)
            {
                freeFormManipulator.Render(txSize, txPt);
            }
            RenderTexelDesityInfo();
            bitmapTarget.EndDraw();
            Render();
        }

        /// <summary>
        /// Light redraw: presents the last offscreen picture with the selection rectangle on top,
        /// without redrawing the layout.
        /// </summary>
        public void Render()
        {
            if (exited || frmClosed || drawDisabled)
            {
                return;
            }
            if (FullRenderInWait)
            {
                FullRender();
                return;
            }
            if (renderTarget == null || bitmapTarget == null)
            {
                Invalidate(true);
                return;
            }
            renderTarget.BeginDraw();
            renderTarget.DrawBitmap(bitmapTarget.Bitmap);
            if (drawSelectionRect)
            {
                RectangleF r = selectionRect;
                renderTarget.DrawRectangle(selectionBrush1, r, GetLineWidthF(1));
                renderTarget.DrawRectangle(selectionBrush2, r, GetLineWidthF(1), strokeStyle_Dash);
            }
            renderTarget.EndDraw();
        }

        /// <summary>
        /// GDI version of the grid: the 0-1 tile outline, plus the neighbouring tiles when the
        /// tile grid is on.
        /// </summary>
        protected void DrawGrid_Core(Point txPt)
        {
            if (drawingGraphics == null || !mnuShowGrid.Checked)
            {
                return;
            }
            using (Pen pen = new Pen(gridColor, GetLineWidth(1)))
            {
                foreach (Rectangle tile in GetGridTiles(txPt))
                {
                    drawingGraphics.DrawRectangle(pen, tile);
                }
            }
        }

        /// <summary>
        /// Direct2D version of DrawGrid_Core, drawn into the offscreen target.
        /// </summary>
        protected void RenderGrid_Core(Point txPt)
        {
            if (bitmapTarget == null || gridBrush == null || !mnuShowGrid.Checked)
            {
                return;
            }
            foreach (Rectangle tile in GetGridTiles(txPt))
            {
                bitmapTarget.DrawRectangle(gridBrush, tile, GetLineWidthF(1), strokeStyle_Solid);
            }
        }

        private ArrayList GetGridTiles(Point txPt)
        {
            ArrayList tiles = new ArrayList();
            int w = textureSize.Width, h = textureSize.Height;
            if (w <= 0 || h <= 0)
            {
                return tiles;
            }
            if (!mnuShowTileGrid.Checked)
            {
                tiles.Add(new Rectangle(txPt, textureSize));
                return tiles;
            }
            Size client = ctrlUVWindow != null ? ctrlUVWindow.ClientSize : ClientSize;
            int x0 = txPt.X - (int)Math.Ceiling(txPt.X / (double)w) * w;
            int y0 = txPt.Y - (int)Math.Ceiling(txPt.Y / (double)h) * h;
            for (int x = x0; x < client.Width; x += w)
            {
                for (int y = y0; y < client.Height; y += h)
                {
                    tiles.Add(new Rectangle(x, y, w, h));
                }
            }
            return tiles;
        }

        #endregion

        #region view navigation

        // The point under the cursor as a fraction of the texture square, and its window position.
        private Vector2 textureFocusingPoint;
        private Vector2 windowFocusingPoint;

        /// <summary>
        /// offset and textureSize are the whole-pixel view of vOffset and vSizeInternal.
        /// </summary>
        private void UpdateViewRect()
        {
            if (vSizeInternal.X <= 0 || vSizeInternal.Y <= 0)
            {
                ResetView();
            }
            offset = new Point((int)Math.Round(vOffset.X), (int)Math.Round(vOffset.Y));
            textureSize = new Size((int)Math.Round(vSizeInternal.X), (int)Math.Round(vSizeInternal.Y));
        }

        /// <summary>
        /// Records the texture point under window point (x, y), which Zoom keeps in place.
        /// </summary>
        protected void GetTextureFocusingPoint(int x, int y)
        {
            UpdateViewRect();
            windowFocusingPoint = new Vector2(x, y);
            textureFocusingPoint = new Vector2((x - vOffset.X) / vSizeInternal.X, (y - vOffset.Y) / vSizeInternal.Y);
        }

        /// <summary>
        /// Scales the view around the focusing point; with render the window is redrawn.
        /// </summary>
        protected void Zoom(float scale, bool render)
        {
            vSizeInternal *= scale;
            vOffset = new Vector2(windowFocusingPoint.X - textureFocusingPoint.X * vSizeInternal.X, windowFocusingPoint.Y - textureFocusingPoint.Y * vSizeInternal.Y);
            UpdateViewRect();
            if (render)
            {
                FullRender();
            }
        }

        /// <summary>
        /// Pans the view by the given window distance.
        /// </summary>
        protected void Shift(Vector2 delta)
        {
            vOffset += delta;
            UpdateViewRect();
            FullRender();
        }

        #endregion

        #region selection

        private ArrayList selectedItemList = new ArrayList();
        private ArrayList softSelectedItemList = new ArrayList();

        /// <summary>
        /// The list of selected items. UVUnwrapFormDerived hands over its own vertex list.
        /// </summary>
        protected virtual ArrayList SelectedItemList
        {
            get { return selectedItemList; }
            set { selectedItemList = value; }
        }

        protected virtual ArrayList SoftSelectedItemList
        {
            get { return softSelectedItemList; }
            set { softSelectedItemList = value; }
        }

        protected virtual bool IsSelectableItem(object item)
        {
            return item != null;
        }

        // Number of items that could be selected, shown beside the selected count.
        protected virtual int TotalItemCount
        {
            get { return 0; }
        }

        /// <summary>
        /// Adds one selectable item that is not selected yet; an ArrayList adds each of its items.
        /// </summary>
        public void AddSelectedItem(object item)
        {
            if (item is ArrayList)
            {
                AddSelectedItem((ArrayList)item);
                return;
            }
            ArrayList list = SelectedItemList;
            if (IsSelectableItem(item) && !list.Contains(item))
            {
                list.Add(item);
            }
            UpdateVertexSelectionNumberMessage();
        }

        public void AddSelectedItem(ArrayList items)
        {
            ArrayList list = SelectedItemList;
            Hashtable present = new Hashtable();
            foreach (object o in list)
            {
                present[o] = true;
            }
            foreach (object item in items)
            {
                if (IsSelectableItem(item) && !present.ContainsKey(item))
                {
                    present[item] = true;
                    list.Add(item);
                }
            }
            UpdateVertexSelectionNumberMessage();
        }

        public void RemoveSelectedItem(object item)
        {
            SelectedItemList.Remove(item);
            UpdateVertexSelectionNumberMessage();
        }

        public void RemoveSelectedItems(ArrayList items)
        {
            Hashtable removed = new Hashtable();
            foreach (object item in items)
            {
                removed[item] = true;
            }
            ArrayList list = SelectedItemList;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (removed.ContainsKey(list[i]))
                {
                    list.RemoveAt(i);
                }
            }
            UpdateVertexSelectionNumberMessage();
        }

        public void ClearSelectedItems()
        {
            ClearSelectedItems(false);
        }

        /// <summary>
        /// Empties the selection. With noMessageUpdate the count label is left for the caller,
        /// which refills the selection right away.
        /// </summary>
        public void ClearSelectedItems(bool noMessageUpdate)
        {
            SelectedItemList.Clear();
            if (!noMessageUpdate)
            {
                UpdateVertexSelectionNumberMessage();
            }
        }

        public void ClearSoftSelection()
        {
            SoftSelectedItemList.Clear();
        }

        public void SetSoftSelection(ArrayList items)
        {
            ArrayList list = SoftSelectedItemList;
            list.Clear();
            list.AddRange(items);
        }

        public void UpdateVertexSelectionNumberMessage()
        {
            lblTotalPoints.Text = "Total Points: " + TotalItemCount;
            lblSelectedPoints.Text = "Selected Points: " + SelectedItemList.Count;
        }

        #endregion

        #region input passed on from the iteration (progress) window

        public void OnIterationFormMouseDown(MouseEventArgs e)
        {
            pictureBox1_MouseDown(ctrlUVWindow, ToUVWindowArgs(e));
        }

        public void OnIterationFormMouseMove(MouseEventArgs e)
        {
            pictureBox1_MouseMove(ctrlUVWindow, ToUVWindowArgs(e));
        }

        public void OnIterationFormMouseUp(MouseEventArgs e)
        {
            pictureBox1_MouseUp(ctrlUVWindow, ToUVWindowArgs(e));
        }

        // The iteration window covers the form, so its mouse positions are mapped to the UV window.
        private MouseEventArgs ToUVWindowArgs(MouseEventArgs e)
        {
            Point p = ctrlUVWindow.PointToClient(Cursor.Position);
            return new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
        }

        public void OnDisableKeyCapturedDown(Keys key)
        {
            OnKeyDown(new KeyEventArgs(key));
        }

        /// <summary>
        /// A key that goes down over this window (or is handed on as the Windows key hook does)
        /// runs the menu item whose text names it, with Ctrl held where the name has it; keys typed
        /// into a text box stay there.
        /// </summary>
        private void OnFormKeyDown(object sender, KeyEventArgs e)
        {
            if (My3DUtil.IsAnyControlInTextEditingState(this))
                return;
            Keys key = e.KeyCode | (keyboardControler.IsKeyDown(Keys.ControlKey) ? Keys.Control : Keys.None);
            Keys[] keys = { Keys.Control | Keys.Z, Keys.Control | Keys.Y, Keys.Control | Keys.O, Keys.Control | Keys.F1, Keys.F2, Keys.C, Keys.I, Keys.J, Keys.U, Keys.O };
            MenuItem[] items = { mnuUndo, menuRedo, mnuSelectOverlapVertices, mnuSaveSelection, mnuRestoreSelection, mnuCutOrSewByEdges, mnuStraighten, mnuUnfold, mnuLSCM, mnuOrientIsland };
            int i = Array.IndexOf(keys, key);
            if (i >= 0)
                items[i].PerformClick();
        }

        public void OnDisableKeyCapturedUp(Keys key)
        {
            OnKeyUp(new KeyEventArgs(key));
        }

        #endregion
    }
}
