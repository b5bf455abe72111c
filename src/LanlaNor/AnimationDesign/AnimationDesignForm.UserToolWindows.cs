/*
 * Manages the enabled state and visibility of the form's docked tool panels through the DevExpress
 * dock manager dockManager1. The bulk methods walk the userToolWindowDockPanels list. They enable
 * or disable panels, and they hide any panel they disable. The per-panel toggles flip one panel
 * between open and hidden. Each toggle first checks that the panel is registered in
 * dockManager1.Panels and shows a reset-layout message if it is not. It then usually skips
 * disabled panels through DockPanelEnabled, and only after that changes Visibility and
 * ActivePanel. The MatCap panel has its own path that can also close the material panels, and the
 * HotOpen methods hand single fixed panels to OpenDockPanelInHotBoxStyle.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using LanlaNor;
using SlimDX.Direct3D9;
using System;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.IO.MemoryMappedFiles;
using DevExpress.XtraEditors.Controls;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using SlimDX;
using DevExpress.LookAndFeel;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : BaseAppForm
    {
    #region

        /// <summary>
        /// Matches panels by a plain substring of their caption. string.Contains is ordinal and
        /// case-sensitive, so a word of "Tool" matches "User Tool 3" but not "user tools". A null
        /// word throws ArgumentNullException at the first panel. An empty list does nothing and
        /// leaves the static flag below untouched.
        /// </summary>
        public void EnableDisableUserWindowsWithWord(string word, bool enabled)
        {
            // Only panels held in userToolWindowDockPanels are considered. A panel outside that
            // list is never matched, whatever its caption says.
            foreach(DockPanel dp in userToolWindowDockPanels)
            {
                if(dp.Text.Contains(word))
                {
                    // Set once for each matching panel, before its enabled state changes. It is a
                    // static flag on UserToolWindowControl, so it is shared rather than kept per
                    // panel, and nothing in this method clears it again.
                    UserToolWindowControl.ButtonSettingChanged = true;
                    SetDockPanelEnabled(dp, enabled);

                    // Disabling also hides the panel from both Visible and AutoHide, so a disabled
                    // panel does not stay on screen. Enabling never reopens anything: a panel
                    // hidden by an earlier disable stays Hidden until it is toggled.
                    if(!enabled && dp.Visibility != DockVisibility.Hidden)
                    {
                        dp.Visibility = DockVisibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        /// Re-enables every panel in userToolWindowDockPanels. Unlike
        /// EnableDisableUserWindowsWithWord, it does not touch visibility and does not set
        /// UserToolWindowControl.ButtonSettingChanged. Panels hidden by a previous disable
        /// therefore remain hidden after this call.
        /// </summary>
        public void EnableAllUserWindows()
        {
            foreach (DockPanel dp in userToolWindowDockPanels)
            {
                SetDockPanelEnabled(dp, true);
            }
        }

        public void OnUpdate()
        {

        }

        /// <summary>
        /// A general show/hide toggle with a separate path for dockPanelMatCap. Open means Visible
        /// or AutoHide, so a panel sitting auto-hidden at the form edge counts as open and the call
        /// hides it. Any other state shows the panel.
        /// </summary>
        private void ToggleDockWindowVisible(DockPanel dp)
        {
            // The MatCap path is handled entirely inside this block and returns before the general
            // checks. It never consults DockPanelEnabled, so MatCap toggles whatever its enabled
            // state.
            if (dp == dockPanelMatCap)
            {
                // A MatCap panel missing from dockManager1.Panels gets only the reset message; no
                // visibility or active panel changes.
                if (!dockManager1.Panels.Contains(dockPanelMatCap))
                {
                    ShowNewDockWindowMessage();
                    return;
                }

                // Uses the same open test as the general path. Example: from AutoHide this goes to
                // the else branch and hides MatCap; from Hidden it shows MatCap.
                if (dockPanelMatCap.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelMatCap.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
                {
                    dockPanelMatCap.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                    // The container's Visible flag is set together with the panel on the show path
                    // only. The hide branch below leaves the container flag as it is.
                    dockPanelMatCap_Container.Visible = true;
                    dockManager1.ActivePanel = dockPanelMatCap;

                    // When this static option on AutoHide...
                    if (AnimationDesignGraphicWindow.MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime)
                    {

                        // The two panels close in order of their Index, lower first. Example: with
                        // MaterialLibrary2 at Index 2 and SimpleMaterial at Index 5,
                        // MaterialLibrary2 is toggled first. With indexes 5 and 2, or equal
                        // indexes, the else branch toggles SimpleMaterial first.
                        if (dockPanelMaterialLibrary2.Index < dockPanelSimpleMaterial.Index)
                        {
                            if (dockPanelMaterialLibrary2.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                                ToggleMaterialLibrary2WindowVisible();

                            if (dockPanelSimpleMaterial.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                                ToggleSimpleMaterialWindowVisible();
                        }
                        else
                        {
                            if (dockPanelSimpleMaterial.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                                ToggleSimpleMaterialWindowVisible();

                            if (dockPanelMaterialLibrary2.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                                ToggleMaterialLibrary2WindowVisible();
                        }

                        // MaterialLibrary is checked last in both orders, after the other two
                        // material panels have been handled.
                        if (dockPanelMaterialLibrary.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                            ToggleMaterialLibraryWindowVisible();
                    }

                }
                else
                {
                    // Hiding MatCap still makes it the active panel. The general path below clears
                    // ActivePanel to null when it hides.
                    dockPanelMatCap.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                    dockManager1.ActivePanel = dockPanelMatCap;
                }

                return;
            }

            // A panel the dock manager does not hold gets the reset message, and the method
            // returns before reading its enabled state or Visibility.
            if (!dockManager1.Panels.Contains(dp))
            {
                ShowNewDockWindowMessage();
                return;
            }

            // Disabled panels are ignored silently, for hiding as well as showing. A disabled
            // panel that is somehow still open cannot be closed through this method.
            if (!DockPanelEnabled(dp))
            {
                return;
            }

            if (dp.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dp.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dp.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dp;



            }
            else
            {
                // In this general path hiding sets ActivePanel to null. The numbered user-tool
                // toggles below assign the hidden panel itself instead.
                dp.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = null;
            }
        }

        /// <summary>
        /// Toggles user tool panel 1 with the same three steps as the general path: registration
        /// check, enabled check, then the open/hidden flip. It differs only in the hide branch,
        /// which keeps the hidden panel as ActivePanel instead of null.
        /// </summary>
        public void ToggleUserTools1WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools1))
            {
                ShowNewDockWindowMessage();
                return;
            }

            if (!DockPanelEnabled(dockPanelUserTools1))
            {
                return;
            }

            // Trace: from Hidden both inequalities are true, so the panel becomes Visible and
            // active. From AutoHide the second inequality is false, so the else branch sets
            // Hidden.
            if (dockPanelUserTools1.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools1.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools1.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools1;


            }
            else
            {
                dockPanelUserTools1.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools1;  //It doesn't let make it null
            }
        }

        /// <summary>
        /// Same pattern as ToggleUserTools1WindowVisible, bound to dockPanelUserTools2. Each
        /// numbered method is wired to its own field and calls no shared helper. A change to the
        /// toggle rules has to be made in each of the thirty methods.
        /// </summary>
        public void ToggleUserTools2WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools2))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools2))
            {
                return;
            }
            if (dockPanelUserTools2.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools2.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools2.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools2;
            }
            else
            {
                dockPanelUserTools2.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools2;  //It doesn't let make it null
            }
        }
        /// <summary>
        /// Two calls in a row do not always restore the starting state. Starting from AutoHide, the
        /// first call sets Hidden and the second sets Visible, not AutoHide.
        /// </summary>
        public void ToggleUserTools3WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools3))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools3))
            {
                return;
            }
            if (dockPanelUserTools3.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools3.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools3.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools3;


            }
            else
            {
                dockPanelUserTools3.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools3; //It doesn't let make it null
            }
        }
        /// <summary>
        /// Each call makes at most one Visibility change. When the panel is unregistered or
        /// disabled, the method returns before Visibility is read at all.
        /// </summary>
        public void ToggleUserTools4WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools4))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools4))
            {
                return;
            }
            if (dockPanelUserTools4.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools4.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools4.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools4;

            }
            else
            {
                dockPanelUserTools4.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools4; //It doesn't let make it null
            }
        }
        /// <summary>
        /// Unlike EnableDisableUserWindowsWithWord, this toggle never changes the enabled state; it
        /// only reads it through DockPanelEnabled.
        /// </summary>
        public void ToggleUserTools5WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools5))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools5))
            {
                return;
            }
            if (dockPanelUserTools5.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools5.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools5.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools5;


            }
            else
            {
                dockPanelUserTools5.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools5;  //It doesn't let make it null
            }
        }
        /// <summary>
        /// The unregistered-panel message is modal, so this method blocks until the user dismisses
        /// it and then returns without toggling.
        /// </summary>
        public void ToggleUserTools6WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools6))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools6))
            {
                return;
            }
            if (dockPanelUserTools6.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools6.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools6.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools6;


            }
            else
            {
                dockPanelUserTools6.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools6;  //It doesn't let make it null
            }
        }
        /// <summary>
        /// ActivePanel ends as this panel after showing and after hiding. The active panel after a
        /// call therefore does not tell which way the toggle went; Visibility does.
        /// </summary>
        public void ToggleUserTools7WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools7))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools7))
            {
                return;
            }
            if (dockPanelUserTools7.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools7.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools7.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools7;


            }
            else
            {
                dockPanelUserTools7.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools7;  //It doesn't let make it null
            }
        }
        /// <summary>
        /// The field dockPanelUserTools8 is read on every check. The method acts on whatever panel
        /// object the field holds at call time, and throws if it is null.
        /// </summary>
        public void ToggleUserTools8WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools8))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools8))
            {
                return;
            }
            if (dockPanelUserTools8.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools8.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools8.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools8;


            }
            else
            {
                dockPanelUserTools8.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools8;  //It doesn't let make it null
            }
        }
        public void ToggleUserTools9WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools9))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools9))
            {
                return;
            }
            if (dockPanelUserTools9.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools9.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools9.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools9;


            }
            else
            {
                dockPanelUserTools9.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools9;  //It doesn't let make it null
            }
        }
        /// <summary>
        /// Other user tool panels are not touched. Showing panel 10 leaves the others as they were,
        /// unlike the MatCap path, which can close the material panels.
        /// </summary>
        public void ToggleUserTools10WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools10))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools10))
            {
                return;
            }
            if (dockPanelUserTools10.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools10.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools10.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools10;


            }
            else
            {
                dockPanelUserTools10.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools10; //It doesn't let make it null
            }
        }
        /// <summary>
        /// If EnableDisableUserWindowsWithWord disabled this panel, it was also hidden, and this
        /// toggle returns early until EnableAllUserWindows or a matching enable runs. After that,
        /// one call shows it again.
        /// </summary>
        public void ToggleUserTools11WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools11))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools11))
            {
                return;
            }
            if (dockPanelUserTools11.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools11.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools11.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools11;


            }
            else
            {
                dockPanelUserTools11.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools11;  //It doesn't let make it null
            }
        }

        /// <summary>
        /// Trace over three calls: Hidden becomes Visible and active, then Visible becomes Hidden
        /// but stays active, then Hidden becomes Visible again.
        /// </summary>
        public void ToggleUserTools12WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools12))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools12))
            {
                return;
            }
            if (dockPanelUserTools12.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools12.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools12.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools12;


            }
            else
            {
                dockPanelUserTools12.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools12;  //It doesn't let make it null
            }
        }
        /// <summary>
        /// The registration check comes before the enabled check. A panel that is both unregistered
        /// and disabled still produces the reset message rather than a silent return.
        /// </summary>
        public void ToggleUserTools13WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools13))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools13))
            {
                return;
            }
            if (dockPanelUserTools13.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools13.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools13.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools13;


            }
            else
            {
                dockPanelUserTools13.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools13;  //It doesn't let make it null
            }
        }

        /// <summary>
        /// The method returns nothing. A caller that needs the resulting state reads
        /// dockPanelUserTools14.Visibility after the call.
        /// </summary>
        public void ToggleUserTools14WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools14))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools14))
            {
                return;
            }
            if (dockPanelUserTools14.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools14.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools14.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools14;


            }
            else
            {
                dockPanelUserTools14.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools14; //It doesn't let make it null
            }
        }

        public void ToggleUserTools15WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools15))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools15))
            {
                return;
            }
            if (dockPanelUserTools15.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools15.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools15.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools15;


            }
            else
            {
                dockPanelUserTools15.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools15; //It doesn't let make it null
            }
        }
        public void ToggleUserTools16WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools16))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools16))
            {
                return;
            }
            if (dockPanelUserTools16.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools16.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools16.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools16;


            }
            else
            {
                dockPanelUserTools16.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools16; //It doesn't let make it null
            }
        }
        /// <summary>
        /// Worked case: a word-based disable hides this panel from AutoHide, leaving it Hidden and
        /// disabled. Calls then return at the enabled check. After re-enabling, one call shows it
        /// as Visible rather than restoring AutoHide.
        /// </summary>
        public void ToggleUserTools17WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools17))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools17))
            {
                return;
            }
            if (dockPanelUserTools17.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools17.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools17.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools17;


            }
            else
            {
                dockPanelUserTools17.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools17; //It doesn't let make it null
            }
        }
        /// <summary>
        /// Registration is tested with Panels.Contains on the field's reference. A panel object
        /// held in the field but no longer in the manager's collection counts as unregistered.
        /// </summary>
        public void ToggleUserTools18WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools18))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools18))
            {
                return;
            }
            if (dockPanelUserTools18.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools18.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools18.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools18;


            }
            else
            {
                dockPanelUserTools18.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools18; //It doesn't let make it null
            }
        }
        /// <summary>
        /// Hiding leaves the hidden panel as ActivePanel. Code that reads dockManager1.ActivePanel
        /// afterwards can get a panel that is not on screen.
        /// </summary>
        public void ToggleUserTools19WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools19))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools19))
            {
                return;
            }
            if (dockPanelUserTools19.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools19.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools19.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools19;


            }
            else
            {
                dockPanelUserTools19.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools19; //It doesn't let make it null
            }
        }
        public void ToggleUserTools20WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools20))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools20))
            {
                return;
            }
            if (dockPanelUserTools20.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools20.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools20.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools20;


            }
            else
            {
                dockPanelUserTools20.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools20; //It doesn't let make it null
            }
        }
        /// <summary>
        /// Only the panel's own Visibility changes here. No container flag is set, unlike the
        /// MatCap show path, which also sets dockPanelMatCap_Container.Visible.
        /// </summary>
        public void ToggleUserTools21WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools21))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools21))
            {
                return;
            }
            if (dockPanelUserTools21.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools21.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools21.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools21;


            }
            else
            {
                dockPanelUserTools21.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools21; //It doesn't let make it null
            }
        }

        public void ToggleUserTools22WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools22))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools22))
            {
                return;
            }
            if (dockPanelUserTools22.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools22.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools22.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools22;


            }
            else
            {
                dockPanelUserTools22.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools22; //It doesn't let make it null
            }
        }
        public void ToggleUserTools23WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools23))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools23))
            {
                return;
            }
            if (dockPanelUserTools23.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools23.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools23.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools23;


            }
            else
            {
                dockPanelUserTools23.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools23; //It doesn't let make it null
            }
        }

        public void ToggleUserTools24WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools24))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools24))
            {
                return;
            }
            if (dockPanelUserTools24.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools24.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools24.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools24;


            }
            else
            {
                dockPanelUserTools24.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools24; //It doesn't let make it null
            }
        }

        /// <summary>
        /// Each numbered toggle has three exits: an unregistered panel shows the message, a
        /// disabled panel returns silently, and any other panel gets exactly one Visibility change
        /// followed by an ActivePanel assignment.
        /// </summary>
        public void ToggleUserTools25WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools25))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools25))
            {
                return;
            }
            if (dockPanelUserTools25.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools25.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools25.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools25;


            }
            else
            {
                dockPanelUserTools25.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools25; //It doesn't let make it null
            }
        }
        public void ToggleUserTools26WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools26))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools26))
            {
                return;
            }
            if (dockPanelUserTools26.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools26.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools26.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools26;


            }
            else
            {
                dockPanelUserTools26.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools26; //It doesn't let make it null
            }
        }
        public void ToggleUserTools27WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools27))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools27))
            {
                return;
            }
            if (dockPanelUserTools27.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools27.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools27.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools27;


            }
            else
            {
                dockPanelUserTools27.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools27; //It doesn't let make it null
            }
        }
        public void ToggleUserTools28WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools28))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools28))
            {
                return;
            }
            if (dockPanelUserTools28.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools28.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools28.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools28;


            }
            else
            {
                dockPanelUserTools28.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools28; //It doesn't let make it null
            }
        }
        public void ToggleUserTools29WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools29))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools29))
            {
                return;
            }
            if (dockPanelUserTools29.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools29.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools29.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools29;


            }
            else
            {
                dockPanelUserTools29.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools29; //It doesn't let make it null
            }
        }
        /// <summary>
        /// The last numbered toggle follows the same three-step rule. dockPanelUserTools30 is the
        /// highest-numbered user tool field handled in this file.
        /// </summary>
        public void ToggleUserTools30WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelUserTools30))
            {
                ShowNewDockWindowMessage();
                return;
            }
            if (!DockPanelEnabled(dockPanelUserTools30))
            {
                return;
            }
            if (dockPanelUserTools30.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                && dockPanelUserTools30.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelUserTools30.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockManager1.ActivePanel = dockPanelUserTools30;


            }
            else
            {
                dockPanelUserTools30.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelUserTools30; //It doesn't let make it null
            }
        }



        /// <summary>
        /// Called by every toggle whose panel is not in dockManager1.Panels. The text sends the
        /// user to View &gt; Windows &gt; Reset and a restart. The box is modal and its result is
        /// not read, so the calling toggle simply returns afterwards.
        /// </summary>
        private void ShowNewDockWindowMessage()
        {
            MessageBox.Show("The new dock panel has not been initialized. To enable it, please reset docking setting first, View > Windows > Reset. Then close down and reopen the program.");
        }

    #endregion



    #region HOTBOXES AND PIEMENUBOXES

        /// <summary>
        /// Each HotOpen method passes one fixed panel field to OpenDockPanelInHotBoxStyle and does
        /// nothing else. The method itself makes no registration check against dockManager1.Panels
        /// and no DockPanelEnabled check before the call.
        /// </summary>
        public void HotOpenVisualToolWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelTools);
        }

        public void HotOpenSplineToolsWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelSplineTools);
        }

        public void HotOpenTweakSettingsWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelTweakSettings);
        }

        public void HotOpenLightSettingWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelLightSettings);
        }

        public void HotOpenSoftSelectionWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelSoftSelection);
        }

        public void HotOpenManipulationWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelManipulation);
        }

        /// <summary>
        /// Forwards dockPanelTransformList unchanged. Any show, position or focus handling is left
        /// to OpenDockPanelInHotBoxStyle.
        /// </summary>
        public void HotOpenTransformListWindow()
        {
           OpenDockPanelInHotBoxStyle(dockPanelTransformList);
        }

        public void HotOpenSceneExplorerWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelSceneExplorer);
        }

        public void HotOpenSceneHierarchyWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelSceneHierarchy);
        }

        public void HotOpenSteppingsWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelSteppings);
        }

        /// <summary>
        /// Passes dockPanelMatCap straight to OpenDockPanelInHotBoxStyle. This method does not call
        /// ToggleDockWindowVisible, whose MatCap path closes the material panels.
        /// </summary>
        public void HotOpenSceneMatCapWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelMatCap);
        }

        public void HotOpenObjectListWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelObjectList);
        }

        public void HotOpenRetopoWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelRetopo);
        }

        public void HotOpenSceneInfoWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelSceneInfo);
        }

        public void HotOpenMathSelectionWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelMathSelection);
        }

        public void HotOpenSubdEdgeCreaseGroupsWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelSubdEdgeCreaseGroups);
        }

        /// <summary>
        /// This method does not read
        /// AnimationDesignGraphicWindow.MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime.
        /// The material library panel is requested here whatever the state of MatCap.
        /// </summary>
        public void HotOpenMaterialLibraryWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelMaterialLibrary);
        }

        /// <summary>
        /// The same holds for the simple material panel: no MatCap option is consulted before it is
        /// passed on.
        /// </summary>
        public void HotOpenSimpleMaterialWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelSimpleMaterial);
        }

        public void HotOpenToolSearchWindow()
        {
            // The last HotOpen forwarder, passing dockPanelToolSearch with no checks of its own.
            OpenDockPanelInHotBoxStyle(dockPanelToolSearch);
        }
    #endregion


    }
   
}
