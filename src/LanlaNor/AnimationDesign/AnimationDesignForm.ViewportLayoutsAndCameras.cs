/*
 * Manages how the animation design form arranges its render viewports: the active layout, which
 * present target each slot of that layout shows, the width and height split ratios kept per
 * layout, and the camera settings saved per slot. A layout switch goes through a SetLayout_*
 * method. It first stores the outgoing layout's ratios and cameras with
 * SaveCurrentLayoutCamSettings, then sets viewPorLayout and viewPortLayoutIndex, then calls
 * SetLayout to load the new ratios, pick a selected target and notify the graphic window.
 * StepViewport reorders the active layout's slot array by swapping the selected target with a
 * neighbouring slot. RetrieveLayoutCamArray flattens every layout's camera settings into one list
 * in a fixed order, and ApplyLayoutCamArray and ApplyLayoutCamArrayIndividualViewSettings read
 * that list back by position, so the three must keep the same order.
 */
using DevExpress.XtraBars;
using LanlaNor;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : BaseAppForm
    {
        /// <summary>
        /// Returns the active layout's slot array only for the two two-view layouts. For One and
        /// for the three- and four-view layouts it returns null, so callers must check for null
        /// before indexing the result.
        /// </summary>
        public int[] TwoViewLayoutViewports
        {
            get
            {
                switch (viewPorLayout)
                {
                    case ViewPorLayout.TwoVertical:
                        return viewPortLayout_TwoVertical;
                    case ViewPorLayout.TwoHorizontal:
                        return viewPortLayout_TwoHorizontal;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Moves the selected present target one slot later in the active layout; StepViewport
        /// handles the wrap from the last slot to the first.
        /// </summary>
        public void StepViewportForward()
        {
            StepViewport(true);
        }

        /// <summary>
        /// Moves the selected present target one slot earlier in the active layout; StepViewport
        /// handles the wrap from the first slot to the last.
        /// </summary>
        public void StepViewportBackward()
        {
            StepViewport(false);
        }

        /// <summary>
        /// Swaps the selected present target with its neighbouring slot in the active layout's slot
        /// array, wrapping at both ends, then lays the render windows out again. It does nothing in
        /// single-window display, in layout One, or when the selected target index is in none of
        /// the slots.
        /// </summary>
        private void StepViewport(bool forward)
        {
            // Stepping needs multi-window display and a layout with more than the single slot of
            // One.
            if (graphicWindow.isInMultyWindowDisplay && viewPorLayout != ViewPorLayout.One)
            {
                // Picks the slot array backing the active layout; it stays null for One, which the
                // outer check already excludes.
                int[] viewPortLayout = null;
                switch (viewPorLayout)
                {
                    case ViewPorLayout.Four:
                        viewPortLayout = viewPortLayout_Four;
                        break;
                    case ViewPorLayout.ThreeTop:
                        viewPortLayout = viewPortLayout_ThreeTop;
                        break;
                    case ViewPorLayout.ThreeBottom:
                        viewPortLayout = viewPortLayout_ThreeBottom;
                        break;
                    case ViewPorLayout.ThreeLeft:
                        viewPortLayout = viewPortLayout_ThreeLeft;
                        break;
                    case ViewPorLayout.ThreeRight:
                        viewPortLayout = viewPortLayout_ThreeRight;
                        break;
                    case ViewPorLayout.TwoVertical:
                        viewPortLayout = viewPortLayout_TwoVertical;
                        break;
                    case ViewPorLayout.TwoHorizontal:
                        viewPortLayout = viewPortLayout_TwoHorizontal;
                        break;
                    case ViewPorLayout.One:
                        break;
                }

                if (viewPortLayout != null)
                {
                    // The swap is done on a copy, and the copy is assigned back below only when
                    // the selected target is found, so the stored array is never left half-edited.
                    var viewPortLayoutCopy = new int[viewPortLayout.Length];
                    for (int i = 0; i < viewPortLayoutCopy.Length; i++)
                    {
                        viewPortLayoutCopy[i] = viewPortLayout[i];
                    }
                    bool applyOperation = false;
                    for (int i = 0; i < viewPortLayoutCopy.Length; i++)
                    {
                        // Only the first slot holding the selected index is swapped, because the
                        // loop breaks right after the swap.
                        if (graphicWindow.SelectedPresentTargetIndex == viewPortLayoutCopy[i])
                        {
                            applyOperation = true;
                            int swapIndex;
                            if (forward)
                            {
                                // Forward wrap: with 4 slots and the target at i = 3, swapIndex =
                                // (3 + 1) % 4 = 0, so the last and first slots trade places.
                                swapIndex = (i + 1) % viewPortLayoutCopy.Length;
                            }
                            else
                            {
                                // Backward wrap: Length is added before subtracting so the value
                                // stays non-negative. At i = 0 with 4 slots, swapIndex = (4 + 0 -
                                // 1) % 4 = 3. Without it, (0 - 1) % 4 gives -1 in C# and indexing
                                // would throw.
                                swapIndex = (viewPortLayoutCopy.Length + i - 1) % viewPortLayoutCopy.Length;
                            }
                            int swap = viewPortLayoutCopy[i];
                            viewPortLayoutCopy[i] = viewPortLayoutCopy[swapIndex];
                            viewPortLayoutCopy[swapIndex] = swap;
                            break;
                        }
                    }

                    // applyOperation stays false when the selected target is in no slot of this
                    // layout. In that case neither the stored array nor the windows change.
                    if (applyOperation)
                    {
                        // Writes the reordered copy back into the field behind the active layout.
                        // Later saves, restores and TwoViewLayoutViewports then see the new order.
                        switch (viewPorLayout)
                        {
                            case ViewPorLayout.Four:
                                viewPortLayout_Four = viewPortLayoutCopy;
                                break;
                            case ViewPorLayout.ThreeTop:
                                viewPortLayout_ThreeTop = viewPortLayoutCopy;
                                break;
                            case ViewPorLayout.ThreeBottom:
                                viewPortLayout_ThreeBottom = viewPortLayoutCopy;
                                break;
                            case ViewPorLayout.ThreeLeft:
                                viewPortLayout_ThreeLeft = viewPortLayoutCopy;
                                break;
                            case ViewPorLayout.ThreeRight:
                                viewPortLayout_ThreeRight = viewPortLayoutCopy;
                                break;
                            case ViewPorLayout.TwoVertical:
                                viewPortLayout_TwoVertical = viewPortLayoutCopy;
                                break;
                            case ViewPorLayout.TwoHorizontal:
                                viewPortLayout_TwoHorizontal = viewPortLayoutCopy;
                                break;
                            case ViewPorLayout.One:
                                break;
                        }

                        // Lays the panels out again from the new slot order and sets
                        // resetDeviceRequired, the same flag SetLayout sets after a layout change,
                        // before smart tips are raised above the panels.
                        SetEvenRenderWindows();
                        graphicWindow.resetDeviceRequired = true;
                        ((AnimationDesignGraphicWindow)graphicWindow).BringSmartTipsToFront();
                    }
                }
            }
        }

        /// <summary>
        /// Each SetLayout_* method does nothing until viewPortLayoutManager exists. It saves ratios
        /// and cameras before changing viewPorLayout, because SaveCurrentLayoutCamSettings stores
        /// them under whichever layout is active when it runs. Swapping those two steps would store
        /// the old layout's values under the new one.
        /// </summary>
        public void SetLayout_Four()
        {
            if (viewPortLayoutManager != null)
            {
                SaveCurrentLayoutCamSettings();
                viewPorLayout = ViewPorLayout.Four;
                // viewPortLayoutIndex is set together with the enum value; across the SetLayout_*
                // methods it takes a distinct value from 0 to 7.
                viewPortLayoutIndex = 0;
                SetLayout();
            }
        }

        /// <summary>
        /// Follows the same save, switch and apply order as SetLayout_Four, with the enum value and
        /// index set below.
        /// </summary>
        public void SetLayout_ThreeTop()
        {
            if (viewPortLayoutManager != null)
            {
                SaveCurrentLayoutCamSettings();
                viewPorLayout = ViewPorLayout.ThreeBottom;
                viewPortLayoutIndex = 1;
                SetLayout();
            }
        }

        public void SetLayout_ThreeBottom()
        {
            if (viewPortLayoutManager != null)
            {
                SaveCurrentLayoutCamSettings();
                viewPorLayout = ViewPorLayout.ThreeTop;
                viewPortLayoutIndex = 2;
                SetLayout();
            }
        }

        public void SetLayout_ThreeLeft()
        {
            if (viewPortLayoutManager != null)
            {
                SaveCurrentLayoutCamSettings();
                viewPorLayout = ViewPorLayout.ThreeRight;
                viewPortLayoutIndex = 3;
                SetLayout();
            }
        }

        public void SetLayout_ThreeRight()
        {
            if (viewPortLayoutManager != null)
            {
                SaveCurrentLayoutCamSettings();
                viewPorLayout = ViewPorLayout.ThreeLeft;
                viewPortLayoutIndex = 4;
                SetLayout();
            }
        }

        public void SetLayout_TwoHorizontal()
        {
            if (viewPortLayoutManager != null)
            {
                SaveCurrentLayoutCamSettings();
                viewPorLayout = ViewPorLayout.TwoVertical;
                viewPortLayoutIndex = 6;
                SetLayout();
            }
        }

        public void SetLayout_TwoVertical()
        {
            if (viewPortLayoutManager != null)
            {
                SaveCurrentLayoutCamSettings();
                viewPorLayout = ViewPorLayout.TwoHorizontal;
                viewPortLayoutIndex = 5;
                SetLayout();
            }
        }

        public void SetLayout_One()
        {
            if (viewPortLayoutManager != null)
            {
                SaveCurrentLayoutCamSettings();
                viewPorLayout = ViewPorLayout.One;
                viewPortLayoutIndex = 7;
                SetLayout();
            }
        }

        /// <summary>
        /// Loads the split ratios stored for the new layout and switches the graphic window between
        /// single and multi-window display where needed. It then chooses a selected present target
        /// and notifies the graphic window and model designer. Callers must set viewPorLayout
        /// first. The ratios loaded here are the ones SaveCurrentLayoutCamSettings stored when this
        /// layout was last left.
        /// </summary>
        private void SetLayout()
        {
            switch (viewPorLayout)
            {
                case ViewPorLayout.Four:
                    ViewPortWRatio = viewPortWRatio_Four;
                    ViewPortHRatio = viewPortHRatio_Four;
                    break;
                case ViewPorLayout.ThreeTop:
                    ViewPortWRatio = viewPortWRatio_ThreeTop;
                    ViewPortHRatio = viewPortHRatio_ThreeTop;
                    break;
                case ViewPorLayout.ThreeBottom:
                    ViewPortWRatio = viewPortWRatio_ThreeBottom;
                    ViewPortHRatio = viewPortHRatio_ThreeBottom;
                    break;
                case ViewPorLayout.ThreeLeft:
                    ViewPortWRatio = viewPortWRatio_ThreeLeft;
                    ViewPortHRatio = viewPortHRatio_ThreeLeft;
                    break;
                case ViewPorLayout.ThreeRight:
                    ViewPortWRatio = viewPortWRatio_ThreeRight;
                    ViewPortHRatio = viewPortHRatio_ThreeRight;
                    break;
                case ViewPorLayout.TwoVertical:
                    ViewPortWRatio = viewPortWRatio_TwoVertical;
                    ViewPortHRatio = viewPortHRatio_TwoVertical;
                    break;
                case ViewPorLayout.TwoHorizontal:
                    ViewPortWRatio = viewPortWRatio_TwoHorizontal;
                    ViewPortHRatio = viewPortHRatio_TwoHorizontal;
                    break;
                case ViewPorLayout.One:
                    ViewPortWRatio = viewPortWRatio_One;
                    ViewPortHRatio = viewPortHRatio_One;
                    break;
            }

            // Entering a multi-view layout from single-window display goes through
            // SwitchSingleMultyWindow. In every other case, layout One included, the render
            // windows are only laid out evenly here.
            if (viewPorLayout != ViewPorLayout.One && !graphicWindow.isInMultyWindowDisplay)
            {
                ((AnimationDesignGraphicWindow)graphicWindow).SwitchSingleMultyWindow();
            }
            else
            {
                SetEvenRenderWindows();
            }

            // Selects the first viewport that has a present target as a fallback. A selection then
            // exists even in single-window display, where the size-based pick below is skipped.
            foreach (var vp in viewPortLayoutManager.viewPorts)
            {
                if (vp.presentTarget != null)
                {
                    graphicWindow.SelectedPresentTarget = vp.presentTarget;
                    break;
                }
            }

            // In multi-window display the selection moves to the viewport whose render target has
            // the largest pixel area. For example, 800x600 (480000) beats 400x600 (240000). On a
            // tie the earlier viewport keeps the selection, because the comparison is strict.
            if (graphicWindow.isInMultyWindowDisplay)
            {
                AbstractGraphicWindow.PresentTarget pickMaster = null;
                int maxImageSize = 0;
                foreach (var vp in viewPortLayoutManager.viewPorts)
                {
                    if (vp.presentTarget == null)
                    {
                        continue;
                    }
                    int imageSize = vp.presentTarget.renderTarget.Width * vp.presentTarget.renderTarget.Height;

                    if (maxImageSize < imageSize)
                    {
                        maxImageSize = imageSize;
                        pickMaster = vp.presentTarget;
                    }
                }
                // If no viewport has a present target, or every area is zero, pickMaster stays
                // null and the fallback choice above remains selected.
                if (pickMaster != null)
                {
                    graphicWindow.SelectedPresentTarget = pickMaster;
                }
            }

            ((AnimationDesignGraphicWindow)graphicWindow).OnViewLayoutChanged();
            ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.OnViewportLayoutChanged();

            // The device reset is requested after the layout-change notifications and before
            // UpdateAllViews redraws every view.
            graphicWindow.resetDeviceRequired = true;
            ((AnimationDesignGraphicWindow)graphicWindow).BringSmartTipsToFront();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Stores the current split ratios into the fields of the active layout and rebuilds that
        /// layout's camera settings array from the live present targets. Each slot whose index is a
        /// valid position in presentTargets gets a new ViewPortSettings built from that target.
        /// Slots that are negative or at or past presentTargets.Count get null. The settings array
        /// is indexed in step with the slot array, so it must be at least as long.
        /// </summary>
        public void SaveCurrentLayoutCamSettings()
        {
            int[] vp = null;
            AbstractGraphicWindow.ViewPortSettings[] vpSettings = null;

            switch (viewPorLayout)
            {
                case ViewPorLayout.Four:
                    vp = viewPortLayout_Four;
                    vpSettings = viewPortLayout_Four_CamSettings;
                    viewPortWRatio_Four = ViewPortWRatio;
                    viewPortHRatio_Four = ViewPortHRatio;
                    break;

                case ViewPorLayout.ThreeTop:
                    vp = viewPortLayout_ThreeTop;
                    vpSettings = viewPortLayout_ThreeTop_CamSettings;
                    viewPortWRatio_ThreeTop = ViewPortWRatio;
                    viewPortHRatio_ThreeTop = ViewPortHRatio;
                    break;

                case ViewPorLayout.ThreeBottom:
                    vp = viewPortLayout_ThreeBottom;
                    vpSettings = viewPortLayout_ThreeBottom_CamSettings;
                    viewPortWRatio_ThreeBottom = ViewPortWRatio;
                    viewPortHRatio_ThreeBottom = ViewPortHRatio;
                    break;

                case ViewPorLayout.ThreeLeft:
                    vp = viewPortLayout_ThreeLeft;
                    vpSettings = viewPortLayout_ThreeLeft_CamSettings;
                    viewPortWRatio_ThreeLeft = ViewPortWRatio;
                    viewPortHRatio_ThreeLeft = ViewPortHRatio;
                    break;

                case ViewPorLayout.ThreeRight:
                    vp = viewPortLayout_ThreeRight;
                    vpSettings = viewPortLayout_ThreeRight_CamSettings;
                    viewPortWRatio_ThreeRight = ViewPortWRatio;
                    viewPortHRatio_ThreeRight = ViewPortHRatio;
                    break;

                case ViewPorLayout.TwoVertical:
                    vp = viewPortLayout_TwoVertical;
                    vpSettings = viewPortLayout_TwoVertical_CamSettings;
                    viewPortWRatio_TwoVertical = ViewPortWRatio;
                    viewPortHRatio_TwoVertical = ViewPortHRatio;
                    break;

                case ViewPorLayout.TwoHorizontal:
                    vp = viewPortLayout_TwoHorizontal;
                    vpSettings = viewPortLayout_TwoHorizontal_CamSettings;
                    viewPortWRatio_TwoHorizontal = ViewPortWRatio;
                    viewPortHRatio_TwoHorizontal = ViewPortHRatio;
                    break;

                case ViewPorLayout.One:
                    vp = viewPortLayout_One;
                    vpSettings = viewPortLayout_One_CamSettings;
                    viewPortWRatio_One = ViewPortWRatio;
                    viewPortHRatio_One = ViewPortHRatio;
                    break;
            }

            if (vp != null)
            {
                for (int i = 0; i < vp.Length; i++)
                {
                    if (vp[i] > -1 && vp[i] < graphicWindow.presentTargets.Count)
                    {
                        vpSettings[i] = new AbstractGraphicWindow.ViewPortSettings((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[vp[i]]);
                    }
                    else
                    {
                        vpSettings[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Reapplies the active layout's stored camera settings to the present targets its slots
        /// point to. It changes neither the ratios nor the layout itself.
        /// </summary>
        public void ApplyCurrentLayoutCamSettings()
        {
            int[] vp = null;
            AbstractGraphicWindow.ViewPortSettings[] vpSettings = null;

            switch (viewPorLayout)
            {
                case ViewPorLayout.Four:
                    vp = viewPortLayout_Four;
                    vpSettings = viewPortLayout_Four_CamSettings;
                    break;

                case ViewPorLayout.ThreeTop:
                    vp = viewPortLayout_ThreeTop;
                    vpSettings = viewPortLayout_ThreeTop_CamSettings;
                    break;

                case ViewPorLayout.ThreeBottom:
                    vp = viewPortLayout_ThreeBottom;
                    vpSettings = viewPortLayout_ThreeBottom_CamSettings;
                    break;

                case ViewPorLayout.ThreeLeft:
                    vp = viewPortLayout_ThreeLeft;
                    vpSettings = viewPortLayout_ThreeLeft_CamSettings;
                    break;

                case ViewPorLayout.ThreeRight:
                    vp = viewPortLayout_ThreeRight;
                    vpSettings = viewPortLayout_ThreeRight_CamSettings;
                    break;

                case ViewPorLayout.TwoVertical:
                    vp = viewPortLayout_TwoVertical;
                    vpSettings = viewPortLayout_TwoVertical_CamSettings;
                    break;

                case ViewPorLayout.TwoHorizontal:
                    vp = viewPortLayout_TwoHorizontal;
                    vpSettings = viewPortLayout_TwoHorizontal_CamSettings;
                    break;

                case ViewPorLayout.One:
                    vp = viewPortLayout_One;
                    vpSettings = viewPortLayout_One_CamSettings;
                    break;
            }

            if (vp != null)
            {
                ApplyCurrentLayoutCamSettings(vp, vpSettings);
            }
        }

        /// <summary>
        /// Applies each non-null settings entry to the present target at the same slot position.
        /// Slots that are negative or at or past presentTargets.Count are skipped, and so are null
        /// entries. A null slot array does nothing, but a settings array shorter than the slot
        /// array would throw on indexing.
        /// </summary>
        public void ApplyCurrentLayoutCamSettings(int[] viewports, AbstractGraphicWindow.ViewPortSettings[] viewPortLayout_CamSettings)
        {
            if (viewports != null)
            {
                for (int i = 0; i < viewports.Length; i++)
                {
                    if (viewports[i] > -1 && viewports[i] < graphicWindow.presentTargets.Count && viewPortLayout_CamSettings[i] != null)
                    {
                        viewPortLayout_CamSettings[i].Apply((AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[viewports[i]]);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to the layout manager when it exists and otherwise does nothing.
        /// </summary>
        public void SortRenderPanelZOrder()
        {
            if (viewPortLayoutManager != null)
            {
                viewPortLayoutManager.SortRenderPanelZOrder();
            }
        }

        /// <summary>
        /// Lays the render panels out for the current display mode and sets renderTargetSizeChanged
        /// if any of the four panels changed size. barDockControlSizeEventBlocked stays true for
        /// the whole call, including the repaint request, and is cleared only at the end.
        /// </summary>
        public void AdjustRenderwindowGeometries()
        {
            barDockControlSizeEventBlocked = true;
            // While uiLayoutSuspended is set, panel sizes are neither changed nor compared, so
            // renderTargetSizeChanged keeps its earlier value and only the invalidate runs.
            if (!uiLayoutSuspended)
            {
                {
                    // All four sizes are captured before the layout call so that each panel can be
                    // compared after it.
                    Size origSize1 = panel1.Size;
                    Size origSize2 = panel2.Size;
                    Size origSize3 = panel3.Size;
                    Size origSize4 = panel4.Size;

                    if (graphicWindow.isInMultyWindowDisplay)
                    {
                        SetEvenRenderWindows();
                    }
                    else
                    {
                        ExpandSelectedRenderWindow(null);
                    }

                    // One changed panel is enough; a 400x300 panel becoming 400x280 sets the flag
                    // even when the other three are unchanged. The flag is only ever set to true
                    // here, never cleared.
                    if (origSize1 != panel1.Size)
                    {
                        graphicWindow.renderTargetSizeChanged = true;
                    }
                    if (origSize2 != panel2.Size)
                    {
                        graphicWindow.renderTargetSizeChanged = true;
                    }
                    if (origSize3 != panel3.Size)
                    {
                        graphicWindow.renderTargetSizeChanged = true;
                    }
                    if (origSize4 != panel4.Size)
                    {
                        graphicWindow.renderTargetSizeChanged = true;
                    }
                }
            }
            // Invalidate(false) repaints the form without also invalidating its child controls.
            Invalidate(false);
            barDockControlSizeEventBlocked = false;
        }

        private void RestoreViewportPosition()
        {
            if (viewPortLayoutManager != null)
            {
                viewPortLayoutManager.RestoreViewportPosition();
            }
        }

        /// <summary>
        /// Lays the render windows out before handing the call to the layout manager.
        /// </summary>
        public void ShowYTestInfo()
        {
            AdjustRenderwindowGeometries();
            viewPortLayoutManager.ShowYTestInfo();
        }

        /// <summary>
        /// Flattens the camera settings of all eight layouts into one list in this fixed order:
        /// Four, ThreeTop, ThreeBottom, ThreeLeft, ThreeRight, TwoHorizontal, TwoVertical, One.
        /// Null entries are kept, so the list length equals the sum of the array lengths and each
        /// position stands for one layout slot. ApplyLayoutCamArray and
        /// ApplyLayoutCamArrayIndividualViewSettings read by position in this same order, so any
        /// change here must be mirrored in both.
        /// </summary>
        public System.Collections.ArrayList RetrieveLayoutCamArray()
        {
            System.Collections.ArrayList ar = new System.Collections.ArrayList();
            foreach (AbstractGraphicWindow.ViewPortSettings s in this.viewPortLayout_Four_CamSettings)
            {
                ar.Add(s);
            }
            foreach (AbstractGraphicWindow.ViewPortSettings s in this.viewPortLayout_ThreeTop_CamSettings)
            {
                ar.Add(s);
            }
            foreach (AbstractGraphicWindow.ViewPortSettings s in this.viewPortLayout_ThreeBottom_CamSettings)
            {
                ar.Add(s);
            }
            foreach (AbstractGraphicWindow.ViewPortSettings s in this.viewPortLayout_ThreeLeft_CamSettings)
            {
                ar.Add(s);
            }
            foreach (AbstractGraphicWindow.ViewPortSettings s in this.viewPortLayout_ThreeRight_CamSettings)
            {
                ar.Add(s);
            }
            foreach (AbstractGraphicWindow.ViewPortSettings s in this.viewPortLayout_TwoHorizontal_CamSettings)
            {
                ar.Add(s);
            }
            foreach (AbstractGraphicWindow.ViewPortSettings s in this.viewPortLayout_TwoVertical_CamSettings)
            {
                ar.Add(s);
            }
            foreach (AbstractGraphicWindow.ViewPortSettings s in this.viewPortLayout_One_CamSettings)
            {
                ar.Add(s);
            }

            return ar;
        }

        /// <summary>
        /// Restores all eight camera settings arrays from a list laid out the way
        /// RetrieveLayoutCamArray writes it. The list must hold at least as many entries as the
        /// arrays together, or the ArrayList indexer throws. Each entry must be a ViewPortSettings
        /// or null, or the cast throws. Each restored entry is then attached to the live present
        /// target of its slot and has its camera resolved by name.
        /// </summary>
        public void ApplyLayoutCamArray(System.Collections.ArrayList ar)
        {
            // index runs across all eight loops. With arrays of 4, 3, 3, 3, 3, 2, 2 and 1 entries,
            // the ThreeTop block starts at position 4 and the single One entry sits at position
            // 20.
            int index = 0;
            for(int i = 0; i < this.viewPortLayout_Four_CamSettings.Length; i++)
            {
                this.viewPortLayout_Four_CamSettings[i] = (AbstractGraphicWindow.ViewPortSettings)ar[index];
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_ThreeTop_CamSettings.Length; i++)
            {
                this.viewPortLayout_ThreeTop_CamSettings[i] = (AbstractGraphicWindow.ViewPortSettings)ar[index];
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_ThreeBottom_CamSettings.Length; i++)
            {
                this.viewPortLayout_ThreeBottom_CamSettings[i] = (AbstractGraphicWindow.ViewPortSettings)ar[index];
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_ThreeLeft_CamSettings.Length; i++)
            {
                this.viewPortLayout_ThreeLeft_CamSettings[i] = (AbstractGraphicWindow.ViewPortSettings)ar[index];
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_ThreeRight_CamSettings.Length; i++)
            {
                this.viewPortLayout_ThreeRight_CamSettings[i] = (AbstractGraphicWindow.ViewPortSettings)ar[index];
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_TwoHorizontal_CamSettings.Length; i++)
            {
                this.viewPortLayout_TwoHorizontal_CamSettings[i] = (AbstractGraphicWindow.ViewPortSettings)ar[index];
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_TwoVertical_CamSettings.Length; i++)
            {
                this.viewPortLayout_TwoVertical_CamSettings[i] = (AbstractGraphicWindow.ViewPortSettings)ar[index];
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_One_CamSettings.Length; i++)
            {
                this.viewPortLayout_One_CamSettings[i] = (AbstractGraphicWindow.ViewPortSettings)ar[index];
                index++;
            }

            // The second pass walks the slot arrays. It attaches each restored entry to the
            // present target at its slot index and turns the stored camera name into a camera
            // object, so each settings array must be at least as long as its slot array.
            for (int i = 0; i < viewPortLayout_Four.Length; i++)
            {
                if (viewPortLayout_Four_CamSettings[i] != null)
                {
                    if (viewPortLayout_Four[i] > -1 && viewPortLayout_Four[i] < graphicWindow.presentTargets.Count)
                    {
                        viewPortLayout_Four_CamSettings[i].presentTarget = (AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[viewPortLayout_Four[i]];
                        SetCameraObjectByName(viewPortLayout_Four_CamSettings[i]);
                    }
                    else
                    {
                        // A slot that is negative or at or past presentTargets.Count has no target
                        // to attach to, so its restored settings are dropped to null.
                        viewPortLayout_Four_CamSettings[i] = null;
                    }
                }
            }

            for (int i = 0; i < viewPortLayout_ThreeTop.Length; i++)
            {
                if (viewPortLayout_ThreeTop_CamSettings[i] != null)
                {
                    if (viewPortLayout_ThreeTop[i] > -1 && viewPortLayout_ThreeTop[i] < graphicWindow.presentTargets.Count)
                    {
                        viewPortLayout_ThreeTop_CamSettings[i].presentTarget = (AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[viewPortLayout_ThreeTop[i]];
                        SetCameraObjectByName(viewPortLayout_ThreeTop_CamSettings[i]);
                    }
                    else
                    {
                        viewPortLayout_ThreeTop_CamSettings[i] = null;
                    }
                }
            }

            for (int i = 0; i < viewPortLayout_ThreeBottom.Length; i++)
            {
                if (viewPortLayout_ThreeBottom_CamSettings[i] != null)
                {
                    if (viewPortLayout_ThreeBottom[i] > -1 && viewPortLayout_ThreeBottom[i] < graphicWindow.presentTargets.Count)
                    {
                        viewPortLayout_ThreeBottom_CamSettings[i].presentTarget = (AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[viewPortLayout_ThreeBottom[i]];
                        SetCameraObjectByName(viewPortLayout_ThreeBottom_CamSettings[i]);
                    }
                    else
                    {
                        viewPortLayout_ThreeBottom_CamSettings[i] = null;
                    }
                }
            }

            for (int i = 0; i < viewPortLayout_ThreeLeft.Length; i++)
            {
                if (viewPortLayout_ThreeLeft_CamSettings[i] != null)
                {
                    if (viewPortLayout_ThreeLeft[i] > -1 && viewPortLayout_ThreeLeft[i] < graphicWindow.presentTargets.Count)
                    {
                        viewPortLayout_ThreeLeft_CamSettings[i].presentTarget = (AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[viewPortLayout_ThreeLeft[i]];
                        SetCameraObjectByName(viewPortLayout_ThreeLeft_CamSettings[i]);
                    }
                    else
                    {
                        viewPortLayout_ThreeLeft_CamSettings[i] = null;
                    }
                }
            }

            for (int i = 0; i < viewPortLayout_ThreeRight.Length; i++)
            {
                if (viewPortLayout_ThreeRight_CamSettings[i] != null)
                {
                    if (viewPortLayout_ThreeRight[i] > -1 && viewPortLayout_ThreeRight[i] < graphicWindow.presentTargets.Count)
                    {
                        viewPortLayout_ThreeRight_CamSettings[i].presentTarget = (AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[viewPortLayout_ThreeRight[i]];
                        SetCameraObjectByName(viewPortLayout_ThreeRight_CamSettings[i]);
                    }
                    else
                    {
                        viewPortLayout_ThreeRight_CamSettings[i] = null;
                    }
                }
            }

            for (int i = 0; i < viewPortLayout_TwoHorizontal.Length; i++)
            {
                if (viewPortLayout_TwoHorizontal_CamSettings[i] != null)
                {
                    if (viewPortLayout_TwoHorizontal[i] > -1 && viewPortLayout_TwoHorizontal[i] < graphicWindow.presentTargets.Count)
                    {
                        viewPortLayout_TwoHorizontal_CamSettings[i].presentTarget = (AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[viewPortLayout_TwoHorizontal[i]];
                        SetCameraObjectByName(viewPortLayout_TwoHorizontal_CamSettings[i]);
                    }
                    else
                    {
                        viewPortLayout_TwoHorizontal_CamSettings[i] = null;
                    }
                }
            }

            for (int i = 0; i < viewPortLayout_TwoVertical.Length; i++)
            {
                if (viewPortLayout_TwoVertical_CamSettings[i] != null)
                {
                    if (viewPortLayout_TwoVertical[i] > -1 && viewPortLayout_TwoVertical[i] < graphicWindow.presentTargets.Count)
                    {
                        viewPortLayout_TwoVertical_CamSettings[i].presentTarget = (AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[viewPortLayout_TwoVertical[i]];
                        SetCameraObjectByName(viewPortLayout_TwoVertical_CamSettings[i]);
                    }
                    else
                    {
                        viewPortLayout_TwoVertical_CamSettings[i] = null;
                    }
                }
            }

            for (int i = 0; i < viewPortLayout_One.Length; i++)
            {
                if (viewPortLayout_One_CamSettings[i] != null)
                {
                    if (viewPortLayout_One[i] > -1 && viewPortLayout_One[i] < graphicWindow.presentTargets.Count)
                    {
                        viewPortLayout_One_CamSettings[i].presentTarget = (AbstractGraphicWindow.PresentTarget)graphicWindow.presentTargets[viewPortLayout_One[i]];
                        SetCameraObjectByName(viewPortLayout_One_CamSettings[i]);
                    }
                    else
                    {
                        viewPortLayout_One_CamSettings[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Copies only the per-direction view settings from a list in RetrieveLayoutCamArray order
        /// into the settings entries that already exist. Their present target and camera are left
        /// as they are. index advances even when an entry is skipped, so every later layout still
        /// reads from its own positions.
        /// </summary>
        public void ApplyLayoutCamArrayIndividualViewSettings(System.Collections.ArrayList ar)
        {
            int index = 0;
            //apply FOR ALL vpsettings to gracefully fail in  cases oof missing data
            for (int i = 0; i < this.viewPortLayout_Four_CamSettings.Length; i++)
            {
                // The stored entry at slot i receives the list entry at the same flattened
                // position; null on either side leaves the stored entry unchanged.
                ApplyLayoutCamArrayIndividualViewSettings(
                    this.viewPortLayout_Four_CamSettings[i],
                    (AbstractGraphicWindow.ViewPortSettings)ar[index]);
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_ThreeTop_CamSettings.Length; i++)
            {
                ApplyLayoutCamArrayIndividualViewSettings(
                    this.viewPortLayout_ThreeTop_CamSettings[i],
                    (AbstractGraphicWindow.ViewPortSettings)ar[index]);
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_ThreeBottom_CamSettings.Length; i++)
            {
                ApplyLayoutCamArrayIndividualViewSettings(
                    this.viewPortLayout_ThreeBottom_CamSettings[i],
                    (AbstractGraphicWindow.ViewPortSettings)ar[index]);
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_ThreeLeft_CamSettings.Length; i++)
            {
                ApplyLayoutCamArrayIndividualViewSettings(
                    this.viewPortLayout_ThreeLeft_CamSettings[i],
                    (AbstractGraphicWindow.ViewPortSettings)ar[index]);
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_ThreeRight_CamSettings.Length; i++)
            {
                ApplyLayoutCamArrayIndividualViewSettings(
                    this.viewPortLayout_ThreeRight_CamSettings[i],
                    (AbstractGraphicWindow.ViewPortSettings)ar[index]);
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_TwoHorizontal_CamSettings.Length; i++)
            {
                ApplyLayoutCamArrayIndividualViewSettings(
                    this.viewPortLayout_TwoHorizontal_CamSettings[i],
                    (AbstractGraphicWindow.ViewPortSettings)ar[index]);
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_TwoVertical_CamSettings.Length; i++)
            {
                ApplyLayoutCamArrayIndividualViewSettings(
                    this.viewPortLayout_TwoVertical_CamSettings[i],
                    (AbstractGraphicWindow.ViewPortSettings)ar[index]);
                index++;
            }

            for (int i = 0; i < this.viewPortLayout_One_CamSettings.Length; i++)
            {
                ApplyLayoutCamArrayIndividualViewSettings(
                    this.viewPortLayout_One_CamSettings[i],
                    (AbstractGraphicWindow.ViewPortSettings)ar[index]);
                index++;
            }
        }

        /// <summary>
        /// When both target and source are non-null, copies the pre-snap snapshot and the custom,
        /// front, back, left, right, top and bottom view settings from source to target. If either
        /// is null the target is left unchanged.
        /// </summary>
        public void ApplyLayoutCamArrayIndividualViewSettings(AbstractGraphicWindow.ViewPortSettings vpTarget, AbstractGraphicWindow.ViewPortSettings vpSource)
        {
            if (vpTarget != null && vpSource != null)
            {
                vpTarget.ViewPortSettingsBeforeDirSnap = vpSource.ViewPortSettingsBeforeDirSnap;

                vpTarget.customViewSettings = vpSource.customViewSettings;
                vpTarget.frontViewSettings = vpSource.frontViewSettings;
                vpTarget.backViewSettings = vpSource.backViewSettings;
                vpTarget.leftViewSettings = vpSource.leftViewSettings;
                vpTarget.rightViewSettings = vpSource.rightViewSettings;
                vpTarget.topViewSettings = vpSource.topViewSettings;
                vpTarget.bottomViewSettings = vpSource.bottomViewSettings;
            }
        }

        /// <summary>
        /// Resolves the stored camera name to a camera object through the graphic window, then
        /// clears the name, so a second call leaves cameraObject as it is. When cameraName is
        /// already null nothing changes. Callers pass only non-null settings.
        /// </summary>
        private void SetCameraObjectByName(AbstractGraphicWindow.ViewPortSettings vp)
        {
            if (vp.cameraName!=null)
            {
                vp.cameraObject = graphicWindow.GetCameraHashCode(vp.cameraName);
                vp.cameraName = null;
            }
        }
    }
}
