/*
 * Recolors the toolbar icons in imageListToolBar and wires up menu, context-menu and control
 * events for the animation design form. Both image passes work the same way: they copy icons from
 * toolBarImages_Original, dispose the entries they replace, clear the list, re-add the new set in
 * index order and call SetTooBarIconSize. Bar items keep original, current and checked image
 * indices in lookup tables; the check handler and the two restore methods switch between these
 * tables. Viewport context-menu clicks made while the end key alone is held are sent to shortcut
 * linking instead of the normal command.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using SlimDX;
using LanlaNor;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : LanlaNor.BaseAppForm
    {
        #region Control Events


        /// <summary>
        /// Does nothing unless barButtonCheckedColor differs from the last color applied, so
        /// repeated calls with the same color leave the icons alone. Indices below
        /// toolBarImages_Original.Count are original icons. Higher indices are derived copies, and
        /// tb_Index_IndexOriginal maps each one back to its source icon.
        /// </summary>
        private void UpdateToolBarImagesBaseOnCheckedColor()
        {
            if (barButtonCheckedColorCurrent != barButtonCheckedColor)
            {
                barButtonCheckedColorCurrent = barButtonCheckedColor;

                Color color = barButtonCheckedColorCurrent;

                // The edge highlight is orange unless red is the strongest channel of the color.
                // For example, (200,50,50) gives cyan.
                Color edgeLightColor = Color.Orange;
                if (color.R > color.G && color.R > color.B)
                {
                    edgeLightColor = Color.Cyan;
                }

                Color colorDarkLower = My3DUtil.GetLinearColorByBrightness(color, color.GetBrightness() - 0.1f);

                Color colorLightLower = My3DUtil.GetLinearColorByBrightness(color, color.GetBrightness() + 0.1f);

                ArrayList images = new ArrayList();

                for (int imageIndex = 0; imageIndex < imageListToolBar.Images.Count; imageIndex++)
                {
                    if (imageIndex < toolBarImages_Original.Count)
                    {
                        if (imageIndex == edgeColorBarItemIndex)
                        {
                            // The old entry is disposed before it is replaced. The list is rebuilt
                            // only from the images collection, so the disposed entry is never
                            // added back.
                            imageListToolBar.Images[imageIndex].Dispose();
                            Bitmap image = (Bitmap)toolBarImages_Original[imageIndex];
                            // Each pass copies the untinted original, so recoloring never builds
                            // on an earlier tint.
                            Bitmap newImage = new Bitmap(image, image.Size);
                            for (int i = 0; i < newImage.Width; ++i)
                            {
                                for (int j = 0; j < newImage.Height; ++j)
                                {
                                    // Only the right half is painted. For a 16-pixel-wide icon,
                                    // Width/2-1 is 7, so columns 8 to 15 change.
                                    if (i > newImage.Width / 2 - 1)
                                    {
                                        Color c = newImage.GetPixel(i, j);

                                        // Only pixels with alpha above 50 and brightness strictly
                                        // between 0.2 and 0.8 count as the swatch. Dark outlines,
                                        // light highlights and near-transparent pixels keep their
                                        // color.
                                        if (c.A > 50 && Math.Abs(c.GetBrightness() - 0.5f) < 0.3f)
                                        {
                                            newImage.SetPixel(i, j, color);
                                        }
                                    }
                                }
                            }
                            images.Add(newImage);
                        }
                        else
                        {
                            images.Add(imageListToolBar.Images[imageIndex]);
                        }
                    }
                    else
                    {
                        imageListToolBar.Images[imageIndex].Dispose();
                        // The value in tb_Index_IndexOriginal is cast straight to int. Every
                        // derived index must therefore have an entry, or the lookup fails.
                        Bitmap image = (Bitmap)toolBarImages_Original[(int)tb_Index_IndexOriginal[imageIndex]];
                        Bitmap newImage = new Bitmap(image, image.Size);

                        if (imageIndex == edgeColorBarItemIndex2)
                        {
                            for (int i = 0; i < newImage.Width; ++i)
                            {
                                for (int j = 0; j < newImage.Height; ++j)
                                {
                                    // This mirrors the right-half case for the second edge item.
                                    // With Width 16, i < 9 paints columns 0 to 8, one column past
                                    // the centre.
                                    if (i < newImage.Width / 2 + 1)
                                    {
                                        Color c = newImage.GetPixel(i, j);

                                        if (c.A > 50 && Math.Abs(c.GetBrightness() - 0.5f) < 0.3f)
                                        {
                                            newImage.SetPixel(i, j, color);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {

                            int segment = 2;
                            bool useIconEdge = coubleClickableBarItems.Contains(imageIndex);

                            for (int i = 0; i < newImage.Width; ++i)
                            {
                                for (int j = 0; j < newImage.Height; ++j)
                                {
                                    int a = i / segment;
                                    int b = j / segment;
                                    Color c = newImage.GetPixel(i, j);
                                    // The pixel's alpha becomes a blend weight from 0 to 1 for
                                    // ColorOperator.Lerp. For example, A=255 gives 1 and A=0 gives
                                    // 0.
                                    float alpha = c.A / 255f;
                                    Color c2 = LanlaNor.ColorOperator.Lerp(color, c, alpha);
                                    newImage.SetPixel(i, j, c2);
                                    if (useIconEdge)
                                    {
                                        // This test reads the original pixel c, not the blended
                                        // value. It only applies to indices listed in
                                        // coubleClickableBarItems. A pixel is treated as strongly
                                        // red when R is above 100 and beats both G and B by more
                                        // than 30.
                                        if (c.R > 100 && c.R > c.G + 30 && c.R > c.B + 30)
                                        {
                                            newImage.SetPixel(i, j, edgeLightColor);
                                        }
                                    }
                                }
                            }
                        }

                        images.Add(newImage);
                    }
                }

                // The images collection holds reused and new entries in their original order. Each
                // bar item's ImageIndex therefore still points at the same icon after the rebuild.
                imageListToolBar.Images.Clear();
                foreach (System.Drawing.Image image in images)
                {
                    imageListToolBar.Images.Add(image);
                }
                // Bars are invalidated so they repaint with the new images.
                foreach (DevExpress.XtraBars.Bar bar in barManager1.Bars)
                {
                    bar.Invalidate();
                }
                SetTooBarIconSize();
            }
        }

        /// <summary>
        /// A fixed set of original icons is always re-copied from toolBarImages_Original: indices 0
        /// to 3, 11, 26 and 40 to 47. Under any skin other than the dark one, this re-copy undoes
        /// an earlier darkening pass. Under the dark skin, near-black pixels in those icons are
        /// lightened.
        /// </summary>
        private void UpdateToolBarImagesBaseOnSceme()
        {
            bool imagesUpdated = false;
            System.Collections.ArrayList images = new System.Collections.ArrayList();

            // Dark icons apply only when the XP theme is off and the skin name is exactly
            // "DevExpress Dark Style".
            bool useDarkIcons = !defaultLookAndFeel1.LookAndFeel.UseWindowsXPTheme && defaultLookAndFeel1.LookAndFeel.SkinName == "DevExpress Dark Style";
            for (int imageIndex = 0; imageIndex < imageListToolBar.Images.Count; imageIndex++)
            {
                if (imageIndex < toolBarImages_Original.Count)
                {
                    Bitmap newImage = null;
                    if (imageIndex >= 0 && imageIndex <= 3 || imageIndex == 11 || imageIndex == 26 || (imageIndex >= 40 && imageIndex <= 47))
                    {
                        Bitmap image = (Bitmap)toolBarImages_Original[imageIndex];
                        newImage = new Bitmap(image, image.Size);

                        if (useDarkIcons)
                        {
                            for (int i = 0; i < newImage.Width; ++i)
                            {
                                for (int j = 0; j < newImage.Height; ++j)
                                {
                                    Color c = newImage.GetPixel(i, j);
                                    if (c.GetBrightness() < 0.01f) // black color
                                    {
                                        // Near-black pixels are lifted to brightness 0.75. The
                                        // alpha is then copied back from the source pixel so
                                        // partly transparent edges keep their transparency.
                                        Color colorLower = My3DUtil.GetLinearColorByBrightness(c, 0.75f);
                                        colorLower = Color.FromArgb(c.A, colorLower.R, colorLower.G, colorLower.B);
                                        newImage.SetPixel(i, j, colorLower);
                                    }
                                }
                            }
                        }
                    }
                    if (newImage != null)
                    {
                        imagesUpdated = true;
                        images.Add(newImage);
                        // The old image is disposed only after its replacement has been queued.
                        imageListToolBar.Images[imageIndex].Dispose();
                    }
                    else
                    {
                        images.Add(imageListToolBar.Images[imageIndex]);
                    }
                }
                else
                {
                    images.Add(imageListToolBar.Images[imageIndex]);
                }
            }

            // If no listed index falls below toolBarImages_Original.Count, nothing changed, and
            // the list is left as it is.
            if (imagesUpdated)
            {
                imageListToolBar.Images.Clear();
                foreach (System.Drawing.Image image in images)
                {
                    imageListToolBar.Images.Add(image);
                }
                SetTooBarIconSize();
            }
        }



        /// <summary>
        /// Saves each item's present ImageIndex into tb_BarItem_ImgIndexCurrent, then switches the
        /// item to its original index. Calling this twice in a row overwrites the saved indices
        /// with the originals, so RestoreToolBarItemImageIndicesToCurrent can no longer bring back
        /// the earlier icons.
        /// </summary>
        public void RestoreToolBarItemImageIndicesToOriginal()
        {
            foreach (DevExpress.XtraBars.BarItem barItem in tb_BarItem_ImgIndexOriginal.Keys)
            {
                tb_BarItem_ImgIndexCurrent[barItem] = barItem.ImageIndex;
                barItem.ImageIndex = (int)tb_BarItem_ImgIndexOriginal[barItem];
                barItem.Refresh();
            }
        }
        /// <summary>
        /// Reapplies the indices saved by RestoreToolBarItemImageIndicesToOriginal. Unlike that
        /// method, it does not call Refresh on the items.
        /// </summary>
        public void RestoreToolBarItemImageIndicesToCurrent()
        {
            foreach (BarItem item in tb_BarItem_ImgIndexCurrent.Keys)
            {
                item.ImageIndex = (int)tb_BarItem_ImgIndexCurrent[item];
            }
        }

        /// <summary>
        /// Shared handler for the check items; barcbxSelectionBorderStyle is skipped. A checked
        /// item shows its checked icon if tb_BarItem_ImgIndexChecked has one. Otherwise it gets a
        /// flat border with an orange border color.
        /// </summary>
        private void barCbxSymmetryEnabled_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            BarCheckItem cbxSymmetry = (BarCheckItem)sender;
            if (cbxSymmetry == barcbxSelectionBorderStyle)
            {
                return;
            }
            if (cbxSymmetry.Checked)
            {
                if (tb_BarItem_ImgIndexChecked[cbxSymmetry] != null)
                {
                    cbxSymmetry.ImageIndex = (int)tb_BarItem_ImgIndexChecked[cbxSymmetry];
                }
                else
                {
                    cbxSymmetry.Border = cbxSymmetry.Checked ? DevExpress.XtraEditors.Controls.BorderStyles.Flat : DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                    
                    cbxSymmetry.Border = cbxSymmetry.Checked ? DevExpress.XtraEditors.Controls.BorderStyles.Flat : DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

                    // Checked is already true in this branch, so the border is always Flat here.
                    cbxSymmetry.Appearance.BorderColor = Color.Orange;
                }
            }
            else
            {
                // An unchecked item goes back to its original icon. The border set while checked
                // is cleared here.
                if (tb_BarItem_ImgIndexOriginal[cbxSymmetry] != null)
                {
                    cbxSymmetry.ImageIndex = (int)tb_BarItem_ImgIndexOriginal[cbxSymmetry];
                }
                // The border is cleared only for items without a checked icon, because only those
                // had a border set.
                if (tb_BarItem_ImgIndexChecked[cbxSymmetry] == null)
                {
                    cbxSymmetry.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                }
            }
        }

        /// <summary>
        /// Pair each call with ResumeUILayout. That method clears uiLayoutSuspended and refits the
        /// render windows.
        /// </summary>
        public void SuspendUILayout()
        {
            base.SuspendLayout();
            this.uiLayoutSuspended = true;
        }

        public void ResumeUILayout()
        {
            base.ResumeLayout();
            this.uiLayoutSuspended = false;
            // Render window geometry is recomputed after layout resumes so it matches the final
            // control sizes.
            AdjustRenderwindowGeometries();
        }

        /// <summary>
        /// On every key release, text outside -180 to 180 or text that does not parse resets to
        /// "0". For example, typing 181, or a lone minus sign, resets the box.
        /// </summary>
        private void cmbxAngleSnap_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (Math.Abs(int.Parse(cmbxAngleSnap.Text)) > 180)
                {
                    cmbxAngleSnap.Text = "0";
                }
            }
            catch
            {
                cmbxAngleSnap.Text = "0";
            }
            SetAngleSnapValue();
        }

        private void cmbxAngleSnap_KeyPress(object sender, KeyPressEventArgs e)
        {
            My3DUtil.HandleKeyInputIntegerDigitComboBox(cmbxAngleSnap, e, 3, false);
        }

        private void cmbxAngleSnap_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetAngleSnapValue();
        }

        private void cmbxAngleSnap_LostFocus(object sender, EventArgs e)
        {
            SetAngleSnapValue();
        }

        /// <summary>
        /// Stores the snap angle in radians. For example, 45 gives 45·π/180 ≈ 0.785, and 180 gives
        /// π. It repeats the ±180 check from the key handler, and any parse failure sets both the
        /// text and angleSnapValue to 0.
        /// </summary>
        private void SetAngleSnapValue()
        {
            try
            {
                try
                {
                    if (Math.Abs(int.Parse(cmbxAngleSnap.Text)) > 180)
                    {
                        cmbxAngleSnap.Text = "0";
                    }
                }
                catch
                {
                    cmbxAngleSnap.Text = "0";
                }
                angleSnapValue = float.Parse(cmbxAngleSnap.Text) * (float)Math.PI / 180.0f;
            }
            catch
            {
                angleSnapValue = 0;
                cmbxAngleSnap.Text = "0";
            }
        }
        #endregion Control Events

        public void ClearSelectedMenuItem()
        {
            this.selectedMenuItem = null;
        }

        #region Menu and Control Load Time Constructions

        /// <summary>
        /// Top-level menu items get no handlers themselves. Only their submenus are wired,
        /// recursively, through the overload.
        /// </summary>
        private void BuildMenuItemEvent()
        {
            foreach (MenuItem item in mainMenu1.MenuItems)
            {
                if (item.MenuItems != null)
                {
                    foreach (MenuItem subItem in item.MenuItems)
                    {
                        BuildMenuItemEvent(subItem);
                    }
                }
            }
        }

        private void BuildMenuItemEvent(MenuItem item)
        {
            // Handlers are added without being removed first. Running this twice on the same item
            // makes each click raise the handlers twice.
            item.Click += OnMenuItem_Click;
            item.Select += OnMenuItem_Select;
            if (item.MenuItems != null)
            {
                foreach (MenuItem subItem in item.MenuItems)
                {
                    BuildMenuItemEvent(subItem);
                }
            }
        }

        /// <summary>
        /// True when the end key is the only key held down. Once key state has been cleared, it is
        /// also true when the single key recorded just before the clearing was the end key.
        /// OnViewportMenuItem_Click makes the same test inline.
        /// </summary>
        public bool LinkToCustomizationOnMenuItemClick
        {
            get
            {
                bool linkBytoolCustomization = false;
                if (keyboardControler.pressedDownKeys.Count == 1
                    && KeyboardControler.EndKey != null && keyboardControler.pressedDownKeys[KeyboardControler.EndKey.key] != null
                    )
                {
                    linkBytoolCustomization = true;
                }
                else if (keyboardControler.pressedDownKeysBeforeKeyStateClearing.Count == 1
                    && KeyboardControler.IsEndKey((Keys)keyboardControler.pressedDownKeysBeforeKeyStateClearing[0])
                    )
                {
                    linkBytoolCustomization = true;
                }
                return linkBytoolCustomization;
            }
        }

        #region Menu Item Popup Event Handle
        /// <summary>
        /// Attaches the Popup handler to this item and, recursively, to every descendant item. The
        /// inner braces only form a plain block.
        /// </summary>
        private void SetMenuItemAdditionalSettings(MenuItem menuItem)
        {
            {
                menuItem.Popup += MenuItem_Popup;
                foreach (MenuItem subMenuItem in menuItem.MenuItems)
                {
                    SetMenuItemAdditionalSettings(subMenuItem);
                }
            }
        }

        /// <summary>
        /// Opening any wired menu hides the temporary popups and resets the tracked key state.
        /// </summary>
        void MenuItem_Popup(object sender, EventArgs e)
        {
            HideTemperaryPopupControls();
            ClearKeysStatus();
        }
        #endregion Menu Item Popup Event Handle

        #region Other Controls Popup Event Handle
        /// <summary>
        /// The cast requires graphicWindow to be an AnimationDesignGraphicWindow; any other type
        /// throws InvalidCastException.
        /// </summary>
        public void HideTemperaryPopupControls()
        {
            this.undoRedoControl.Visible = false;
            ((AnimationDesignGraphicWindow)this.graphicWindow).HideTemperaryPopupControls();
        }

        /// <summary>
        /// Wires this control and every descendant. TextBoxes keep their own cursor; all other
        /// controls get the default arrow.
        /// </summary>
        private void SetControAdditionalSettings(Control control)
        {
            if (!(control is TextBox))
            {
                control.Cursor = System.Windows.Forms.Cursors.Default;
            }
            control.MouseDown += Control_MouseDown;
            control.MouseEnter += control_MouseEnter;
            foreach (Control childControl in control.Controls)
            {
                SetControAdditionalSettings(childControl);
            }
        }
        /// <summary>
        /// A mouse-down inside the undo/redo control (including its children) or on the smart-tips
        /// panel, its title or its dock checkbox keeps the popups open. A mouse-down on any other
        /// wired control hides them.
        /// </summary>
        void Control_MouseDown(object sender, MouseEventArgs e)
        {
            if (sender != this.undoRedoControl && !this.undoRedoControl.Contains((Control)sender)
                && sender != this.panelSmartTips && sender != this.lblSmartTipsTitle && sender != this.cbxSmartTipsDockable)
            {
                HideTemperaryPopupControls();
            }
        }
        void control_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }
        #endregion Other Controls Popup Event Handle
        #region Context Menu Event
        /// <summary>
        /// Unlike the main menu, top-level context-menu items are wired themselves, along with
        /// their submenus.
        /// </summary>
        private void BuildViewportMenuItemEvent()
        {
            foreach (MenuItem item in viewContextMenu.MenuItems)
            {
                BuildViewportMenuItemEvent(item);
            }
        }

        private void BuildViewportMenuItemEvent(MenuItem item)
        {
            item.Click += OnViewportMenuItem_Click;
            if (item.MenuItems != null)
            {
                foreach (MenuItem subItem in item.MenuItems)
                {
                    BuildViewportMenuItemEvent(subItem);
                }
            }
        }

        /// <summary>
        /// Makes the same end-key test as LinkToCustomizationOnMenuItemClick. When it passes, the
        /// key state is cleared and the clicked item is linked to a shortcut tool instead of being
        /// run.
        /// </summary>
        public void OnViewportMenuItem_Click(object sender, EventArgs e)
        {
            bool linkBytoolCustomization = false;
            if (keyboardControler.pressedDownKeys.Count == 1
                && KeyboardControler.EndKey != null && keyboardControler.pressedDownKeys[KeyboardControler.EndKey.key] != null
                )
            {
                linkBytoolCustomization = true;
            }
            else if (keyboardControler.pressedDownKeysBeforeKeyStateClearing.Count == 1
                && KeyboardControler.IsEndKey((Keys)keyboardControler.pressedDownKeysBeforeKeyStateClearing[0])
                )
            {
                linkBytoolCustomization = true;
            }
            // The keys saved before clearing are discarded on every click, so they can affect only
            // one click.
            keyboardControler.pressedDownKeysBeforeKeyStateClearing.Clear();

            if (linkBytoolCustomization)
            {
                keyboardControler.ClearKeysStatus();
#pragma warning disable 612, 618
                ((AnimationDesignGraphicWindow)this.graphicWindow).LinkMenuItemToShortcutTool(sender);
#pragma warning restore 612, 618
            }
            else
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).OnViewportMenuItem_Click(sender);
            }
            // This static flag is set after either path, whether the click linked a shortcut or
            // ran the command.
            LanlaNor.AbstractGraphicWindow.toolSearchRequired = true;
        }

        #endregion Context Menu Event

        #endregion Menu and Control Load Time Construction
    }
}
