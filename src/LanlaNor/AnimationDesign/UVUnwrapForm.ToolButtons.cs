/*
 * Runs the tool and option controls of the UV unwrap form: it switches tools and selection modes,
 * sets up the texture shown behind the UV layout, and saves and restores view state when the form
 * opens and closes. Event handlers change control state and then call FullRender, or call virtual
 * hooks whose bodies here are empty, so those hooks do nothing unless overridden. The texture goes
 * from textures[textureIndex] through GetTextureBitmap into txBitmap, which also sets skew and
 * highWidthAspect from its shape. When no texture is usable, a generated checker bitmap or an
 * embedded checker resource takes its place. On Closed, view options are copied into viewOption,
 * and the form bounds are copied into formPositionRecord, which OnForm_Load reads to restore the
 * window.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using SlimDX;
using SlimDX.Direct3D9;
using System.IO;

using LanlaNor;
using System.Reflection;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapForm: FrontOperationForm
    {
        /// <summary>
        /// Set to true by UVUnwrapForm_Closing once the form starts to close.
        /// </summary>
        bool formClosing = false;

        /// <summary>
        /// This and the other virtual hooks with empty bodies do nothing in this class, so the menu
        /// handlers below that call them have no effect unless a derived form overrides them.
        /// </summary>
        protected virtual void ShowOverlapVertices()
        {
        }

        protected virtual void InverseSelection()
        {
        }

        protected virtual void MergeFromSceneSelection()
        {
        }

        protected virtual void GrowSelection(bool fullGrow)
        {
        }

        protected virtual void SelectByPolygons()
        {
        }

        protected virtual void SaveSelection()
        {
        }

        protected virtual void RestoreSelection()
        {
        }

        protected virtual void SelectLockedVertices()
        {
        }

        protected virtual void  FlippedIslandVertices()
        {
        }

        protected virtual void SelectStackedIslandVertices()
        {
        }

        protected virtual void SelectOverlappingIslands()
        {
        }

        protected virtual void SelectSeamVertices()
        {
        }

        protected virtual void GenerateSoftSelection()
        {
        }

        protected virtual void SaveUVs()
        {
        }

        protected virtual void PasteUVs()
        {
        }

        protected virtual void CopyIsland()
        {
        }

        protected virtual void PasteIsland(bool isForSymmetry)
        {
        }

        protected virtual void PasteIslandByPolygonSelection(bool isForSymmetry)
        {
        }

        protected virtual void WeldSelecteVertsWithThreshold()
        {
        }

        protected virtual void PerformHotkeyWeld()
        {
        }

        /// <summary>
        /// The four Open*Tool helpers only check a tool radio button; the rest of the tool switch
        /// happens in the CheckedChanged handler that the change raises.
        /// </summary>
        void OpenFreeFormTool()
        {
            this.rdbFreeForm.Checked = true;
        }
        void OpenMoveTool()
        {
            this.rdbMove.Checked = true;
        }
        void OpenRotationTool()
        {
            this.rdbRotate.Checked = true;
        }
        void OpenScaleTool()
        {
            this.rdbScale.Checked = true;
        }

        public virtual void UpdateItems() { }

        public virtual void UpdateMeshUVMappings() { }

        protected virtual void RenderToFile() { }

        /// <summary>
        /// Shared CheckedChanged handler for all tool radio buttons. It runs for the button being
        /// unchecked as well as the one being checked, so it handles both states. Each button uses
        /// an image pair, unchecked at an even ImageIndex and checked at the next odd one, for
        /// example Move 0/1 and Relax 22/23. After the icon it clears the pending vertex and edge
        /// clicks, syncs the symmetry checker, and shows only the group box for the active tool.
        /// </summary>
        private void rdbMove_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdb = (RadioButton)sender;
            if (rdb == this.rdbMove)
            {
                if (rdb.Checked)
                {
                    rdb.ImageIndex = 1;
                }
                else
                {
                    rdb.ImageIndex = 0;
                }
            }
            else if (rdb == this.rdbRotate)
            {
                if (rdb.Checked)
                {
                    rdb.ImageIndex = 3;
                }
                else
                {
                    rdb.ImageIndex = 2;
                }
            }
            else if (rdb == this.rdbScale)
            {
                if (rdb.Checked)
                {
                    rdb.ImageIndex = 5;
                }
                else
                {
                    rdb.ImageIndex = 4;
                }
            }
            else if (rdb == this.rdbTargetMove)
            {
                if (rdb.Checked)
                {
                    rdb.ImageIndex = 7;
                }
                else
                {
                    rdb.ImageIndex = 6;
                }
            }
            else if (rdb == this.rdbFreeForm)
            {
                if (rdb.Checked)
                {
                    rdb.ImageIndex = 13;
                }
                else
                {
                    rdb.ImageIndex = 12;
                }
            }
            else if (rdb == this.rdbSymmetry)
            {
                if (rdb.Checked)
                {
                    rdb.ImageIndex = 15;
                }
                else
                {
                    rdb.ImageIndex = 14;
                }
            }
            else if (rdb == this.rdbCenterRelax)
            {
                if (rdb.Checked)
                {
                    rdb.ImageIndex = 17;
                }
                else
                {
                    rdb.ImageIndex = 16;
                }
            }
            else if (rdb == this.rdbAngleRelax)
            {
                if (rdb.Checked)
                {
                    rdb.ImageIndex = 19;
                }
                else
                {
                    rdb.ImageIndex = 18;
                }
            }
            else if (rdb == this.rdbBrushSelection)
            {
                if (rdb.Checked)
                {
                    rdb.ImageIndex = 21;
                }
                else
                {
                    rdb.ImageIndex = 20;
                }
            }
            else if (rdb == this.rdbRelax)
            {
                if (rdb.Checked)
                {
                    rdb.ImageIndex = 23;
                }
                else
                {
                    rdb.ImageIndex = 22;
                }
            }
            // A vertex or edge clicked under the previous tool must not carry over into the new
            // one, so it is dropped and the view redrawn.
            if (this.previousClickedUVVertex != null)
            {
                this.previousClickedUVVertex = null;
                this.FullRender();
            }
            // The edge under the cursor is cleared along with the clicked edge so that no stale
            // edge highlight stays drawn.
            if (this.previousClickedUVEdge != null)
            {
                this.underCursorUVEdge = null;
                this.previousClickedUVEdge = null;
                this.FullRender();
            }
            // Keeps the symmetry checker alive exactly while the Symmetry tool is checked, because
            // both buttons of a switch pass through here.
            if (this.rdbSymmetry.Checked)
            {
                this.CreateSymmetryChecker();
            }
            else
            {
                this.RemoveSymmetryChecker();
            }

            // Skips the extra render for the button being unchecked, except FreeForm, so that
            // leaving FreeForm still redraws.
            if (rdb.Checked || rdb == rdbFreeForm) FullRender();
            if (this.rdbBrushSelection.Checked)
            {
                this.gbxBrushes.Visible = true;
            }
            else
            {
                this.gbxBrushes.Visible = false;
            }
            if (this.rdbRelax.Checked == true)
            {
                this.gbxRelax.Visible = true;
            }
            else
            {
                this.gbxRelax.Visible = false;
            }
        }

        /// <summary>
        /// When the button was already checked at mouse-down, releasing the mouse unchecks it, so
        /// clicking an active tool button turns it off. The stored button is always cleared so that
        /// a later mouse-up without a matching mouse-down does nothing.
        /// </summary>
        private void rdbFreeForm_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.mouseDownToolRDBButton != null && this.mouseDownToolRDBButtonChecked)
            {
                this.mouseDownToolRDBButton.Checked = false;
            }
            this.mouseDownToolRDBButton = null;
        }

        /// <summary>
        /// Records the button and its Checked state before the click can change it;
        /// rdbFreeForm_MouseUp needs this earlier state.
        /// </summary>
        private void rdbFreeForm_MouseDown(object sender, MouseEventArgs e)
        {
            this.mouseDownToolRDBButton = (RadioButton)sender;
            this.mouseDownToolRDBButtonChecked = this.mouseDownToolRDBButton.Checked;
        }

        /// <summary>
        /// Light green marks a checked RadioButton or CheckBox; any other control type counts as
        /// unchecked. The unchecked branch reads Parent.BackColor, so the control must have a
        /// parent.
        /// </summary>
        private void SetCheckControlBackColor(Control control)
        {
            bool isChecked = false;
            if (control is RadioButton)
            {
                isChecked = ((RadioButton)control).Checked;
            }
            else if (control is CheckBox)
            {
                isChecked = ((CheckBox)control).Checked;
            }
            if (isChecked)
            {
                control.BackColor = System.Drawing.Color.LightGreen;
            }
            else
            {
                control.BackColor = control.Parent.BackColor;
            }
        }

        /// <summary>
        /// A source checkbox with a twin in cbts is treated as focused when its replacement
        /// checkbox has focus, since the user interacts with the replacement. Controls with no twin
        /// use their own focus.
        /// </summary>
        private bool ControlFaocused(Control ctrl)
        {
            foreach (CheckBoxTwin twin in this.cbts)
            {
                if (twin.cbxSrc == ctrl)
                {
                    return twin.cbxReplace.Focused;
                }
            }
            return ctrl.Focused;
        }

        /// <summary>
        /// Makes the Vertex, Polygon, Island and Edge checkboxes act as one exclusive group. Only a
        /// change from the focused control, that is from the user, forces itself on and clears the
        /// other three. The programmatic unchecks re-enter this handler without focus and so do not
        /// cascade. A user who clicks the active mode to uncheck it has it set back to checked.
        /// </summary>
        private void cbxVertex_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            if (cbx == this.cbxVertex)
            {
                if (ControlFaocused(cbx))
                {
                    cbx.Checked = true;
                    this.cbxPolygon.Checked = false;
                    this.cbxIsland.Checked = false;
                    this.cbxEdge.Checked = false;
                }
            }
            else if (cbx == this.cbxPolygon)
            {
                if (ControlFaocused(cbx))
                {
                    cbx.Checked = true;
                    this.cbxVertex.Checked = false;
                    this.cbxIsland.Checked = false;
                    this.cbxEdge.Checked = false;
                }
            }
            else if (cbx == this.cbxIsland)
            {
                if (ControlFaocused(cbx))
                {
                    cbx.Checked = true;
                    this.cbxVertex.Checked = false;
                    this.cbxPolygon.Checked = false;
                    this.cbxEdge.Checked = false;
                }
            }
            else if (cbx == this.cbxEdge)
            {
                if (ControlFaocused(cbx))
                {
                    cbx.Checked = true;
                    this.cbxVertex.Checked = false;
                    this.cbxPolygon.Checked = false;
                    this.cbxIsland.Checked = false;
                }
            }
            // If no mode is left checked, Vertex becomes the default, so at least one selection
            // mode is always active.
            if (!this.cbxVertex.Checked && !this.cbxEdge.Checked && !this.cbxPolygon.Checked && !this.cbxIsland.Checked)
            {
                this.cbxVertex.Checked = true;
            }
            FullRender();
        }

        /// <summary>
        /// Acts only when the mouse is released inside the checkbox bounds. The 10-pixel left strip
        /// calls Flip(true) and the rest calls Flip(false); a release at X = 4 gives Flip(true), at
        /// X = 30 Flip(false).
        /// </summary>
        private void cbxFlip_MouseUp(object sender, MouseEventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            Rectangle rect = new Rectangle(0, 0, cbx.Width, cbx.Height);
            if (rect.Contains(new Point(e.X, e.Y)))
            {
                if (e.X < 10)
                {
                    Flip(true);
                }
                else
                {
                    Flip(false);
                }
            }
        }

        /// <summary>
        /// Finds the texture's top-left on screen as window center plus pan offset minus half the
        /// texture size, using integer division. For an 800x600 client, offset (10,0) and a 512x512
        /// texture: center (400,300), location (154,44). Positions are saved before RotateItems
        /// turns the items by ±π/2 about selectedItemMassCenter, and UpdateMeshUVMappings is called
        /// afterwards.
        /// </summary>
        protected virtual void Rotate90(bool plus)
        {
            Point p = new Point(ctrlUVWindow.ClientSize.Width / 2, ctrlUVWindow.ClientSize.Height / 2);
            System.Drawing.Size size = this.textureSize;
            Point textureLocation = new Point(p.X + this.offset.X - size.Width / 2, p.Y + this.offset.Y - size.Height / 2);
            float angle = (float)(Math.PI / 2);
            SaveItemPositions(textureLocation, size, 0, 0);
            RotateItems(textureLocation, size, selectedItemMassCenter, ((plus ? 1 : -1) * angle));
            this.UpdateMeshUVMappings();
       }

        protected virtual void IncreamentMoveUV(float u, float v)
        {

        }
        private void cbxRotateMinus90_Click(object sender, EventArgs e)
        {
            Rotate90(false);
        }

        private void cbxRotatePlus90_Click(object sender, EventArgs e)
        {
            Rotate90(true);
        }

        private void mnuRotatePlus90_Click(object sender, EventArgs e)
        {
            Rotate90(true);
        }

        private void mnuRotateMinus90_Click(object sender, EventArgs e)
        {
            Rotate90(false);
        }

        /// <summary>
        /// The four U/V menu handlers shift the selection by one whole unit in U or V through
        /// IncreamentMoveUV.
        /// </summary>
        private void mnuUPlusOne_Click(object sender, EventArgs e)
        {
            IncreamentMoveUV(1, 0);
        }

        private void mnuUMinusOne_Click(object sender, EventArgs e)
        {
            IncreamentMoveUV(-1, 0);
        }

        private void mnuVPlusOne_Click(object sender, EventArgs e)
        {
            IncreamentMoveUV(0, 1);
        }

        private void mnuVMinusOne_Click(object sender, EventArgs e)
        {
            IncreamentMoveUV(0, -1);
        }

        /// <summary>
        /// Reloads only when the selection differs from the current index, or when no index was set
        /// yet (-1). textureIndex is updated before the range check, so an out-of-range selection
        /// changes the index but loads and renders nothing.
        /// </summary>
        private void cmbxTextures_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (textureIndex == -1 || textureIndex != cmbxTextures.SelectedIndex)
            {
                this.textureIndex = this.cmbxTextures.SelectedIndex;
                if (this.textures != null && this.textureIndex > -1 && this.textureIndex < this.textures.Count)
                {
                    this.selectedTexture = (Texture)this.textures[this.textureIndex];
                    this.GetTextureBitmap();
                    FullRender();
                }
            }
        }

        /// <summary>
        /// brightnessInernal holds the spinner value; UVUnwrapForm_Closing copies it to
        /// brightnessStatic.
        /// </summary>
        private void OnImageBrightnessChanged()
        {
            this.brightnessInernal = (float)nudBrightness.Value;
            FullRender();
        }

        private void OnSoftSelectionFalloffChanged()
        {
            GenerateSoftSelection();
        }

        protected virtual Bitmap GetTextureBitmap(SlimDX.Direct3D9.Texture texture)
        {
            return null;
        }

        /// <summary>
        /// Builds a 512x512 two-tone gray checker by writing the locked pixels directly. Squares
        /// are 512/32 = 16 pixels wide, so there are 32 per row. A pixel is dark when its column
        /// square parity (x/16)%2 equals its row square parity (y/16)%2; x=20, y=5 gives 1 vs 0, so
        /// it is light. The byte order of the channels does not matter because all three get the
        /// same value, and byte 3 is alpha.
        /// </summary>
        private static unsafe Bitmap GetDufaultCheckerBitmap()
        {
            int width = 512;
            int checkWidth = 32;
            byte darkBlue = 82;
            byte lightBlue = 159;
            int eachChecker = width / checkWidth;
            Bitmap checkerBitmap = new Bitmap(width, width);
            Rectangle fullBitmapRect = new Rectangle(0, 0, checkerBitmap.Width, checkerBitmap.Height);
            BitmapData bmpData = checkerBitmap.LockBits(fullBitmapRect, ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                // Needs an unsafe context. Each pixel takes 4 bytes (xJump) in Format32bppArgb,
                // and rows advance by Stride, not by Width*4, because rows may be padded.
                byte* ptr = (byte*)(void*)bmpData.Scan0;
                int xJump = 4;
                for (int y = 0; y < bmpData.Height; y++)
                {
                    int darker = (y / eachChecker) % 2;
                    byte* rowp = ptr;
                    for (int x = 0; x < bmpData.Width; x++)
                    {
                        if ((x / eachChecker) % 2 == darker)
                        {
                            (*rowp) = darkBlue;
                            *(rowp + 1) = darkBlue;
                            *(rowp + 2) = darkBlue;
                        }
                        else
                        {
                            (*rowp) = lightBlue;
                            *(rowp + 1) = lightBlue;
                            *(rowp + 2) = lightBlue;
                        }
                        *(rowp + 3) = 255;

                        rowp += xJump;
                    }
                    ptr += bmpData.Stride;
                }
            }
            finally
            {
                // UnlockBits sits in finally so that the bitmap is unlocked even if a write
                // throws.
                checkerBitmap.UnlockBits(bmpData);
            }

            return checkerBitmap;
        }

        /// <summary>
        /// Replaces the shared static checker texture bundle for the given window. Any old bundle
        /// is disposed first. The generated bitmap is disposed right after Create returns, so
        /// Create must not hold on to it. If anything throws, the static is set to null, so callers
        /// must handle a missing checker bundle.
        /// </summary>
        public static void UpdateCheckerTextureBundle(AbstractGraphicWindow graphicWindow)
        {
            if (DeviceTextureBundle.checkerTextureBundle != null)
            {
                DeviceTextureBundle.checkerTextureBundle.Dispose();
            }
            try
            {
                Bitmap checkerBitmap = UVUnwrapForm.GetDufaultCheckerBitmap();
                if (checkerBitmap != null)
                {
                    DeviceTextureBundle.checkerTextureBundle =
                        DeviceTextureBundle.Create((string)null, (Stream)null, (byte[])null, checkerBitmap, graphicWindow);
                    checkerBitmap.Dispose();
                }
                else
                {
                    // Falls back to the embedded checker resource stream, disposed once Create
                    // returns, with a null bitmap argument.
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    String name = "WorkShop.Images.Checker_32x32.bmp";
                    using (Stream stream = assembly.GetManifestResourceStream(name))
                    {
                        Stream strm = (Stream)stream;
                        Bitmap bmp = null;
                        DeviceTextureBundle.checkerTextureBundle = DeviceTextureBundle.Create((string)null, strm, (byte[])null, bmp, graphicWindow);
                    }
                }
            }
            catch (Exception ex)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
                DeviceTextureBundle.checkerTextureBundle = null;
            }
        }
        /// <summary>
        /// Loads the current texture into txBitmap as a GDI+ bitmap under a wait cursor. If the
        /// selected texture is already the one in use, it returns early without touching txBitmap
        /// or originalColors. Otherwise originalColors is reset and the old txBitmap is disposed
        /// before being replaced.
        /// </summary>
        private void GetTextureBitmap()
        {
            Cursor oldCursor = this.Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            Bitmap bmp = null;
            if (textures != null && textures.Count > 0 && textureIndex > -1 && textureIndex < textures.Count && textures[textureIndex] != null)
            {
                if (textureUsing == (Texture)textures[textureIndex])
                {
                    this.Cursor = oldCursor;
                    return;
                }
                textureUsing = (Texture)textures[textureIndex];

                if (bmp == null)
                {
                    bmp = My3DUtil.GetBitmapFromTexture((Texture)textures[textureIndex]);
                }
            }
            else
            {
                textureUsing = null;
            }
            originalColors = null;
            // The embedded checker fallback is used only outside SlimDX 3D mode; in that mode
            // txBitmap may end up null.
            if (bmp == null && !useSlimDX3D)
            {
                try
                {
                    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    String name = "WorkShop.Images.Checker_32x32.bmp";
                    using (Stream stream = assembly.GetManifestResourceStream(name))
                    {
                        using (Bitmap src = new Bitmap(stream))
                        {
                            // Copying into a new Bitmap lets the resource stream be closed, since
                            // GDI+ needs the source stream to stay open for a bitmap built from
                            // it.
                            bmp = new Bitmap(src);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }

            if (txBitmap != null)
            {
                txBitmap.Dispose();
                txBitmap = null;
            }
            txBitmap = bmp;
            // skew scales the shorter side relative to the longer one, and highWidthAspect is
            // height/width. For 1024x512: skew (1, 0.5), aspect 0.5. For 512x1024: skew (0.5, 1),
            // aspect 2. A null or square bitmap gives (1, 1) and 1.
            if (txBitmap == null || txBitmap.Width == txBitmap.Height)
            {
                this.skew = new Vector2(1, 1);
                this.highWidthAspect = 1;
            }
            else
            {
                if (txBitmap.Width > txBitmap.Height)
                {
                    this.skew = new Vector2(1, (float)txBitmap.Height / (float)txBitmap.Width);
                }
                else
                {
                    this.skew = new Vector2((float)txBitmap.Width / (float)txBitmap.Height, 1);
                }
                this.highWidthAspect = (float)txBitmap.Height / (float)txBitmap.Width;
            }
            this.Cursor = oldCursor;
        }

        /// <summary>
        /// Paints the brightness-adjusted colors onto imageGraphics one 1x1 rectangle per pixel;
        /// the first array index is x. GetTexturePresentData returns null when originalColors is
        /// null, so originalColors must be set before this runs.
        /// </summary>
        private void DrawTextureImage()
        {
            Color[,] colors = GetTexturePresentData();
            SolidBrush br = new SolidBrush(Color.White);
            int width = colors.GetLength(0);
            int height = colors.GetLength(1);
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    br.Color = colors[x, y];
                    imageGraphics.FillRectangle(br, x, y, 1, 1);
                }
            }
            br.Dispose();
        }

        /// <summary>
        /// Returns a new brightness-adjusted copy of originalColors, or null when there is none.
        /// Below 0.5 each channel is scaled toward black: c*b/0.5 rounded, so b = 0.25 turns 200
        /// into 100. Above 0.5 the distance to white is scaled: 255 - (255-c)*(1-b)/0.5 rounded, so
        /// b = 0.75 turns 55 into 155. At exactly 0.5 colors are unchanged, and for b between 0 and
        /// 1 results stay within 0..255.
        /// </summary>
        private Color[,] GetTexturePresentData()
        {
            if (originalColors != null)
            {
                int width = originalColors.GetLength(0);
                int height = originalColors.GetLength(1);
                Color[,] presentColorMap = new Color[width, height];

                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        Color oc = originalColors[x, y];
                        if (brightness < 0.5f)
                        {
                            byte newR = 0;
                            byte newG = 0;
                            byte newB = 0;
                            for (int z = 0; z < 3; z++)
                            {
                                int affecting;
                                if (z == 0)
                                {
                                    affecting = oc.R;
                                }
                                else if (z == 1)
                                {
                                    affecting = oc.G;
                                }
                                else
                                {
                                    affecting = oc.B;
                                }
                                affecting = (int)(((float)affecting) * (brightness) / 0.5f + 0.5f);
                                if (z == 0)
                                {
                                    newR = (byte)affecting;
                                }
                                else if (z == 1)
                                {
                                    // newB receives green and newG receives blue here, and
                                    // FromArgb(newR, newB, newG) then passes them in R, G, B
                                    // order, so channel order is kept.
                                    newB = (byte)affecting;
                                }
                                else
                                {
                                    newG = (byte)affecting;
                                }
                            }
                            // Color.FromArgb with three arguments gives alpha 255, so any source
                            // alpha is dropped in this branch and in the one above 0.5.
                            oc = Color.FromArgb(newR, newB, newG);
                        }
                        else if (brightness > 0.5f)
                        {
                            byte newR = 0;
                            byte newG = 0;
                            byte newB = 0;
                            for (int z = 0; z < 3; z++)
                            {
                                int affecting;
                                if (z == 0)
                                {
                                    affecting = 255 - oc.R;
                                }
                                else if (z == 1)
                                {
                                    affecting = 255 - oc.G;
                                }
                                else
                                {
                                    affecting = 255 - oc.B;
                                }
                                affecting = 255 - (int)(((float)affecting) * (1 - brightness) / 0.5f + 0.5f);
                                if (z == 0)
                                {
                                    newR = (byte)affecting;
                                }
                                else if (z == 1)
                                {
                                    newG = (byte)affecting;
                                }
                                else
                                {
                                    newB = (byte)affecting;
                                }
                            }
                            oc = Color.FromArgb(newR, newG, newB);
                        }
                        presentColorMap[x, y] = oc;
                    }
                }
                return presentColorMap;
            }
            return null;
        }

        /// <summary>
        /// Same brightness mapping as GetTexturePresentData, but written pixel by pixel with
        /// SetPixel into a new Bitmap that the caller owns and must dispose. Returns null when
        /// originalColors is null.
        /// </summary>
        private Bitmap ProcessBitmap()
        {
            if (originalColors != null)
            {
                Bitmap bmp = new Bitmap(originalColors.GetLength(0), originalColors.GetLength(1));
                for (int x = 0; x < bmp.Width; x++)
                {
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        Color oc = originalColors[x, y];
                        if (brightness < 0.5f)
                        {
                            byte newR = 0;
                            byte newG = 0;
                            byte newB = 0;
                            for (int z = 0; z < 3; z++)
                            {
                                int affecting;
                                if (z == 0)
                                {
                                    affecting = oc.R;
                                }
                                else if (z == 1)
                                {
                                    affecting = oc.G;
                                }
                                else
                                {
                                    affecting = oc.B;
                                }
                                affecting = (int)(((float)affecting) * (brightness) / 0.5f + 0.5f);
                                if (z == 0)
                                {
                                    newR = (byte)affecting;
                                }
                                else if (z == 1)
                                {
                                    newB = (byte)affecting;
                                }
                                else
                                {
                                    newG = (byte)affecting;
                                }
                            }
                            oc = Color.FromArgb(newR, newB, newG);
                        }
                        else if (brightness > 0.5f)
                        {
                            byte newR = 0;
                            byte newG = 0;
                            byte newB = 0;
                            for (int z = 0; z < 3; z++)
                            {
                                int affecting;
                                if (z == 0)
                                {
                                    affecting = 255 - oc.R;
                                }
                                else if (z == 1)
                                {
                                    affecting = 255 - oc.G;
                                }
                                else
                                {
                                    affecting = 255 - oc.B;
                                }
                                affecting = 255 - (int)(((float)affecting) * (1 - brightness) / 0.5f + 0.5f);
                                if (z == 0)
                                {
                                    newR = (byte)affecting;
                                }
                                else if (z == 1)
                                {
                                    newG = (byte)affecting;
                                }
                                else
                                {
                                    newB = (byte)affecting;
                                }
                            }
                            oc = Color.FromArgb(newR, newG, newB);
                        }
                        bmp.SetPixel(x, y, oc);
                    }
                }
                return bmp;
            }
            return null;
        }

        /// <summary>
        /// Shared by several render-option menu items through sender. It flips the clicked item,
        /// notifies OnRenderOptionChanged, and sets drawBaseABSInWait before UpdateItems. The
        /// current Show Polygon Color check state is copied into the static
        /// BaseCharacterHolder.UVWrapingShowPolyColor on every call, whichever item was clicked.
        /// </summary>
        private void mnuFilterSelected_Click(object sender, EventArgs e)
        {
            MenuItem mnu = (MenuItem)sender;
            mnu.Checked = !mnu.Checked;
            this.OnRenderOptionChanged(sender);
            drawBaseABSInWait = true;
            this.UpdateItems();
            BaseCharacterHolder.UVWrapingShowPolyColor=this.mnuShowPolygonColor.Checked;
        }

        protected virtual void OnRenderOptionChanged(object sender)
        {
        }

        private void mnuShowGrid_Click(object sender, EventArgs e)
        {
            MenuItem mnu = (MenuItem)sender;
            mnu.Checked = !mnu.Checked;
            FullRender();
        }

        private void mnuUVBoundary_Click(object sender, EventArgs e)
        {
            this.mnuUVBoundary.Checked = !this.mnuUVBoundary.Checked;
            this.FullRender();
        }

        /// <summary>
        /// Turning the texture off also turns tiling off, keeping the rule that tiled display needs
        /// the texture shown. The showTexture value is copied into the static
        /// Character.uvEditShowTexture, and every view is updated so other windows follow.
        /// </summary>
        public void menShowTexture_Click(object sender, EventArgs e)
        {
            MenuItem mnu = (MenuItem)sender;
            mnu.Checked = !mnu.Checked;
            if (!mnu.Checked)
            {
                this.mnuShowTiledTexture.Checked = false;
            }
            FullRender();
            Character.uvEditShowTexture = showTexture;
            ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
        }

        /// <summary>
        /// Turning tiling on forces the plain texture item on, the reverse side of the rule in
        /// menShowTexture_Click.
        /// </summary>
        private void mnuShowTiledTexture_Click(object sender, EventArgs e)
        {
            MenuItem mnu = (MenuItem)sender;
            mnu.Checked = !mnu.Checked;
            if (mnu.Checked)
            {
                this.mnuShowTexture.Checked = true;
            }
            FullRender();
        }

        protected virtual void menuColorOption_Click(object sender, System.EventArgs e)
        {    
        }

        /// <summary>
        /// Sets startup defaults: the brush handler is run once with null arguments, Vertex mode
        /// and the FreeForm tool are checked, and each replacement checkbox takes its source's
        /// visibility.
        /// </summary>
        private void UVUnwrapForm_Load(object sender, System.EventArgs e)
        {
            gbxControl.BringToFront();
            this.rdbBrush_CheckedChanged(null, null);

            this.cbxVertex.Checked = true;

            this.rdbFreeForm.Checked = true;

            foreach (CheckBoxTwin twin in this.cbts)
            {
                twin.cbxReplace.Visible = twin.cbxSrc.Visible;
            }
        }

        private void cbxWeld_Click(object sender, EventArgs e)
        {
            this.Weld();
        }

        private void cbxSplit_Click(object sender, EventArgs e)
        {
            this.Split();
        }

        private void cmbxComponents_KeyPress(object sender, KeyPressEventArgs e)
        {
            AnimationStorer.HandleKeyInputForNaming(e);
        }

        private void cmbxTextures_KeyPress(object sender, KeyPressEventArgs e)
        {
            AnimationStorer.HandleKeyInputForNaming(e);
        }

        /// <summary>
        /// Snapshots menu, brush, weight, relax, pack and texel settings into a new viewOption when
        /// the form closes. For the brush and weight-style checks, a later checked control
        /// overwrites an earlier one. If none is checked, the field keeps the value ViewOption
        /// gives it when constructed.
        /// </summary>
        protected virtual void UVUnwrapForm_Closed(object sender, EventArgs e)
        {
            viewOption = new ViewOption();
            viewOption.showGrid = this.mnuShowGrid.Checked;
            viewOption.showUVBoundary = this.mnuUVBoundary.Checked;
            viewOption.showIslandFlippedStates = this.mnuShowIslandFlippedStates.Checked;
            viewOption.showTexture = this.mnuShowTexture.Checked;
            viewOption.tileTexture = this.mnuShowTiledTexture.Checked;
            viewOption.filterSelection = this.mnuFilterSelected.Checked;
            viewOption.showPeltControl = this.mnuShowPeltLines.Checked;
            viewOption.showPeltTension = this.mnuShowTensionLines.Checked;
            viewOption.showTexelDensityControl = this.mnuShowTexelDesityControl.Checked;
            viewOption.radialMenuEnabled = this.mnuRadialMenuEnabled.Checked;
            viewOption.showTileGrid = this.mnuShowTileGrid.Checked;
            viewOption.confineToSimilarIslandsOnly = this.mnuConfineSimilarToWhowIslandOnly.Checked;
           
            if (this.rdbBrush0.Checked)
            {
                viewOption.brushIndex = 0;
            }
            if (this.rdbBrush1.Checked)
            {
                viewOption.brushIndex = 1;
            }
            if (this.rdbBrush2.Checked)
            {
                viewOption.brushIndex = 2;
            }
            if (this.rdbBrush3.Checked)
            {
                viewOption.brushIndex = 3;
            }
            if (this.rdbBrush4.Checked)
            {
                viewOption.brushIndex = 4;
            }
            if (this.rdbBrush5.Checked)
            {
                viewOption.brushIndex = 5;
            }
            if (this.cbxWeightStyle_Smooth.Checked)
            {
                viewOption.brushWeightStyle = BrushWeightStyle.Smooth;
            }
            if (this.cbxWeightStyle_Sharp.Checked)
            {
                viewOption.brushWeightStyle = BrushWeightStyle.Sharp;
            }
            if (this.cbxWeightStyle_Linear.Checked)
            {
                viewOption.brushWeightStyle = BrushWeightStyle.Linear;
            }
            if (this.cbxWeightStyle_Flat.Checked)
            {
                viewOption.brushWeightStyle = BrushWeightStyle.Flat;
            }
            viewOption.generalWeight = this.nudWeight.Value;
            viewOption.loop = (int)this.nudLoop.Value;
            viewOption.relaxType = this.cmbxRelaxType.SelectedIndex;
            viewOption.falloff = this.nudSoftSelectionFalloff.Value;

            viewOption.mnuSimulationDisplay_1_Checked = this.mnuSimulationDisplay_1.Checked;
            viewOption.mnuSimulationDisplay_10_Checked = this.mnuSimulationDisplay_10.Checked;
            viewOption.mnuSimulationDisplay_100_Checked = this.mnuSimulationDisplay_100.Checked;
            viewOption.mnuSimulationDisplay_1000_Checked = this.mnuSimulationDisplay_1000.Checked;

            viewOption.textureResolution = this.textureResolution;
            viewOption.textureMargin = this.textureMargin;
            viewOption.targetTexelDensity = this.targetTexelDensity;
            viewOption.scaleAnchorStyle = this.cmbxAnchor.SelectedIndex;

            viewOption.packAutoFit = this.cbxPackAutoFit.Checked;
            viewOption.RotateIslands_Pack = this.cbxRotateIslands.Checked;
            viewOption.OrientIslands_Pack = this.cbxOrientIslands.Checked;
            viewOption.MatainTD_Pack = this.cbxMaintainTD.Checked;
        }

        /// <summary>
        /// Display scale percentages become factors, so 150 becomes 1.5. They are stored only in
        /// SlimDX 2D mode (useSlimdx without useSlimDX3D). Saved bounds from a previous close are
        /// then restored.
        /// </summary>
        private void OnForm_Load(object sender, EventArgs e)
        {
            int horiDp, verticalDp;
            DisplayHelper.GetWindowScalePercentage(this.Handle, out horiDp, out verticalDp);
            if (this.useSlimdx && !useSlimDX3D)
            {
                monitorScale = new Vector2(horiDp / 100.0f, verticalDp / 100.0f);
            }
            if (this.formPositionRecord != null)
            {
                this.Location = this.formPositionRecord.location;
                this.Size = this.formPositionRecord.size;
            }
        }

        private void OnForm_Closed(object sender, EventArgs e)
        {
            // Bounds are recorded only in the Normal state, because a minimized or maximized form
            // reports bounds unsuitable for restoring. In other states the earlier record is kept.
            if (this.WindowState == FormWindowState.Normal)
            {
                this.formPositionRecord = new FormPositionRecord();
                this.formPositionRecord.location = this.Location;
                this.formPositionRecord.size = this.Size;
            }
            // Releases the GDI+ bitmaps and Graphics objects the form owns. The txBitmaps list is
            // also cleared so that its bitmaps are not reused after disposal.
            if (this.txBitmaps != null)
            {
                foreach (Bitmap bmp in this.txBitmaps)
                {
                    bmp.Dispose();
                }
            }
            this.txBitmaps = null;
            this.txBitmapSizes = null;
            if (this.imageGraphics != null)
            {
                this.imageGraphics.Dispose();
            }
            if (this.drawingGraphics != null)
            {
                this.drawingGraphics.Dispose();
            }
            if (this.graphics != null)
            {
                this.graphics.Dispose();
            }
            if (txBitmap != null)
            {
                this.txBitmap.Dispose();
            }
            if (drawingBitmap != null)
            {
                this.drawingBitmap.Dispose();
            }
            if (presentBitmap != null)
            {
                this.presentBitmap.Dispose();
            }
        }

        /// <summary>
        /// U lock and V lock cannot both be on: checking one clears the other, and that change
        /// re-enters this handler. Icons follow state with pairs 8/9 for U and 10/11 for V.
        /// </summary>
        private void cbxULock_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            if (cbx == this.cbxULock)
            {
                if (cbx.Checked)
                {
                    this.cbxVLock.Checked = false;
                }
            }
            else if (cbx == this.cbxVLock)
            {
                if (cbx.Checked)
                {
                    this.cbxULock.Checked = false;
                }
            }
            if (this.cbxULock.Checked)
            {
                this.cbxULock.ImageIndex = 9;
            }
            else
            {
                this.cbxULock.ImageIndex = 8;
            }
            if (this.cbxVLock.Checked)
            {
                this.cbxVLock.ImageIndex = 11;
            }
            else
            {
                this.cbxVLock.ImageIndex = 10;
            }
        }

        /// <summary>
        /// Unchecking cbxFindMaterial runs its CheckedChanged hook before the form goes. The
        /// brightness is copied to brightnessStatic so that it outlives this form.
        /// </summary>
        private void UVUnwrapForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.cbxFindMaterial.Checked = false;
            this.formClosing = true;
            brightnessStatic = brightnessInernal;
        }

        /// <summary>
        /// 0.5 is the value at which the brightness mapping in GetTexturePresentData leaves colors
        /// unchanged.
        /// </summary>
        private void cbxBrightnessReset_Click(object sender, EventArgs e)
        {
            this.nudCtrlPair.SetValue(0.5f);
        }

       

        private void meuSelectPolys_Click(object sender, EventArgs e)
        {
            this.SelectPolyByUVVertex();
        }

        private void mnuSelectOverlapVertices_Click(object sender, EventArgs e)
        {
            this.ShowOverlapVertices();
        }

        private void mnuFlipV_Click(object sender, EventArgs e)
        {
            FlipV();
        }

        private void mnuFlipU_Click(object sender, EventArgs e)
        {
            FlipU();
        }

        protected virtual void cbxFindMaterial_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void mnuUndo_Click(object sender, EventArgs e)
        {
            this.Undo();
        }

        private void menuRedo_Click(object sender, EventArgs e)
        {
            this.Redo();
        }

        /// <summary>
        /// Only flips the check mark; this handler does not render.
        /// </summary>
        private void mnuUpdateOnMouseUpOnly_Click(object sender, EventArgs e)
        {
            mnuUpdateOnMouseUpOnly.Checked = !mnuUpdateOnMouseUpOnly.Checked;
        }

        /// <summary>
        /// Only flips the check mark; this handler does not render or regenerate the soft
        /// selection.
        /// </summary>
        private void mnuAutoSoftSelection_Click(object sender, EventArgs e)
        {
            mnuAutoSoftSelection.Checked = !mnuAutoSoftSelection.Checked;
        }

        private void mnuAllignU_Click(object sender, EventArgs e)
        {
            this.AlignUV(true);
        }

        private void mnuAllignV_Click(object sender, EventArgs e)
        {
            this.AlignUV(false);
        }

        private void mnuStraighten_Click(object sender, EventArgs e)
        {
            this.Straighten();
        }

        private void mnuIslandAlignU_Click(object sender, EventArgs e)
        {
            this.IslandAlign(true);
        }

        private void mnuUOriginAlign_Click(object sender, EventArgs e)
        {
            this.IslandAlignUOrigin();
        }

        private void mnuIslandAlignV_Click(object sender, EventArgs e)
        {
            this.IslandAlign(false);
        }

        private void mnuShowPeltLines_Click(object sender, EventArgs e)
        {
            mnuShowPeltLines.Checked = !mnuShowPeltLines.Checked;
            FullRender();
        }

        private void mnuShowTensionLines_Click(object sender, EventArgs e)
        {
            mnuShowTensionLines.Checked = !mnuShowTensionLines.Checked;
            FullRender();
        }

        private void mnuRenderToFile_Click(object sender, EventArgs e)
        {
            this.RenderToFile();
        }

        private void mnuGrowSelection_Click(object sender, EventArgs e)
        {
            this.GrowSelection(false);
        }

        private void mnuInverseSelection_Click(object sender, EventArgs e)
        {
            this.InverseSelection();
        }

        private void mnuSelectByPolygons_Click(object sender, EventArgs e)
        {
            this.SelectByPolygons();
        }

        /// <summary>
        /// Makes the four weight-style checkboxes exclusive, but only when the focused box becomes
        /// checked. Unchecking a box does not check another, so all four can end up off. Every box
        /// is recolored afterwards, whether or not the group changed.
        /// </summary>
        private void cbxWeightStyle_Smooth_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            if (cbx.Focused && cbx.Checked)
            {
                if (cbx == this.cbxWeightStyle_Smooth)
                {
                    this.cbxWeightStyle_Sharp.Checked = false;
                    this.cbxWeightStyle_Linear.Checked = false;
                    this.cbxWeightStyle_Flat.Checked = false;
                }
                if (cbx == this.cbxWeightStyle_Sharp)
                {
                    this.cbxWeightStyle_Smooth.Checked = false;
                    this.cbxWeightStyle_Linear.Checked = false;
                    this.cbxWeightStyle_Flat.Checked = false;
                }
                if (cbx == this.cbxWeightStyle_Linear)
                {
                    this.cbxWeightStyle_Smooth.Checked = false;
                    this.cbxWeightStyle_Sharp.Checked = false;
                    this.cbxWeightStyle_Flat.Checked = false;
                }
                if (cbx == this.cbxWeightStyle_Flat)
                {
                    this.cbxWeightStyle_Smooth.Checked = false;
                    this.cbxWeightStyle_Sharp.Checked = false;
                    this.cbxWeightStyle_Linear.Checked = false;
                }
               
            }
            this.SetCheckControlBackColor(this.cbxWeightStyle_Smooth);
            this.SetCheckControlBackColor(this.cbxWeightStyle_Sharp);
            this.SetCheckControlBackColor(this.cbxWeightStyle_Linear);
            this.SetCheckControlBackColor(this.cbxWeightStyle_Flat);
        }
    }
}
