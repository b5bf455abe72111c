/*
 * Builds the model designer's window shortcut operations. For each dockable tool window it creates
 * a visibility toggle, and for most of them a matching hot-open operation. It also builds a
 * window-list operation and operations over user windows and dock panel captions.
 * BuildWindowsTools first adds two existing objects to arModelingShortcutTools, then constructs
 * every operation with the shared modelDesigner and calls InitializeHotKeys(true, false) on it
 * straight away. Once all objects exist, each hot-open operation is linked to its toggle through
 * nameSourceOp, and ten user-tool toggles go to userToolsWindowShortcuts. The main form's caption
 * menu items are then shown or hidden by AbstractGraphicWindow.DockPanelCaptionHidable before the
 * last user-window and caption operations are built.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {

        public partial class ShortCutToolManager
        {

            /// <summary>
            /// Runs as one straight sequence whose only branch is the caption menu check. Every
            /// operation gets the same modelDesigner reference, and the menu block dereferences
            /// modelDesigner.mainForm, so a null modelDesigner or mainForm makes this method throw
            /// a NullReferenceException before it finishes.
            /// </summary>
            private void BuildWindowsTools()
            {
                // shortCutWindows and shortCutHotWindows are existing members, not built here;
                // they are added to arModelingShortcutTools before any of the operations below are
                // constructed.
                arModelingShortcutTools.Add(shortCutWindows);
                arModelingShortcutTools.Add(shortCutHotWindows);


                // The window-list operation has no hot-open partner and is not referenced again in
                // this method after InitializeHotKeys.
                ShortCutWindowList so1 = new ShortCutWindowList(modelDesigner);
                // Every operation in this method gets the same two-step treatment, construction
                // with modelDesigner and then InitializeHotKeys(true, false), before anything
                // links to it; a new window operation added here should follow that pattern.
                so1.InitializeHotKeys(true, false);

                // The toggles so2 to so22 cover the built-in tool windows. The nameSourceOp block
                // below refers to these locals by name, so renaming one here means renaming it
                // there too.
                ShortCutToggleSplineToolWindowVisibility so2 = new ShortCutToggleSplineToolWindowVisibility(modelDesigner);
                so2.InitializeHotKeys(true, false);

                ShortCutToggleTweakSettingsWindowVisibility so3 = new ShortCutToggleTweakSettingsWindowVisibility(modelDesigner);
                so3.InitializeHotKeys(true, false);

                ShortCutToggleVisualToolWindowVisibility so4 = new ShortCutToggleVisualToolWindowVisibility(modelDesigner);
                so4.InitializeHotKeys(true, false);

                ShortCutToggleLightSettingWindowVisibility so5 = new ShortCutToggleLightSettingWindowVisibility(modelDesigner);
                so5.InitializeHotKeys(true, false);

                ShortCutToggleSoftSelectionWindowVisibility so6 = new ShortCutToggleSoftSelectionWindowVisibility(modelDesigner);
                so6.InitializeHotKeys(true, false);

                ShortCutToggleManipulationWindowVisibility so7 = new ShortCutToggleManipulationWindowVisibility(modelDesigner);
                so7.InitializeHotKeys(true, false);

                ShortCutToggleTransformListWindowVisibility so8 = new ShortCutToggleTransformListWindowVisibility(modelDesigner);
                so8.InitializeHotKeys(true, false);

                ShortCutToggleSceneExplorerWindowVisibility so9 = new ShortCutToggleSceneExplorerWindowVisibility(modelDesigner);
                so9.InitializeHotKeys(true, false);

                ShortCutToggleObjectListWindowVisibility so10 = new ShortCutToggleObjectListWindowVisibility(modelDesigner);
                so10.InitializeHotKeys(true, false);

                ShortCutToggleSceneHierarchyWindowVisibility so11 = new ShortCutToggleSceneHierarchyWindowVisibility(modelDesigner);
                so11.InitializeHotKeys(true, false);

                ShortCutToggleSteppingsWindowVisibility so12 = new ShortCutToggleSteppingsWindowVisibility(modelDesigner);
                so12.InitializeHotKeys(true, false);

                // The MatCap toggle so13, like so17 and so19 further down, gets no hot-open
                // counterpart and is not used again after InitializeHotKeys.
                ShortCutToggleMatCapWindowVisibility so13 = new ShortCutToggleMatCapWindowVisibility(modelDesigner);
                so13.InitializeHotKeys(true, false);

                ShortCutToggleRetopoWindowVisibility so14 = new ShortCutToggleRetopoWindowVisibility(modelDesigner);
                so14.InitializeHotKeys(true, false);

                ShortCutToggleSceneInfoWindowVisibility so15 = new ShortCutToggleSceneInfoWindowVisibility(modelDesigner);
                so15.InitializeHotKeys(true, false);

                ShortCutToggleMathSelectionWindowVisibility so16 = new ShortCutToggleMathSelectionWindowVisibility(modelDesigner);
                so16.InitializeHotKeys(true, false);

                // so17 is another toggle without a hot-open partner; no nameSourceOp line below
                // refers to it.
                ShortCutToggleSubdEdgeCreaseGroupWindowVisibility so17 = new ShortCutToggleSubdEdgeCreaseGroupWindowVisibility(modelDesigner);
                so17.InitializeHotKeys(true, false);

                ShortCutToggleMaterialLibraryWindowVisibility so18 = new ShortCutToggleMaterialLibraryWindowVisibility(modelDesigner);
                so18.InitializeHotKeys(true, false);

                // so19 is a second material library toggle separate from so18; only so18 is linked
                // to a hot-open operation below.
                ShortCutToggleMaterialLibrary2WindowVisibility so19 = new ShortCutToggleMaterialLibrary2WindowVisibility(modelDesigner);
                so19.InitializeHotKeys(true, false);

                ShortCutToggleSimpleMaterialWindowVisibility so20 = new ShortCutToggleSimpleMaterialWindowVisibility(modelDesigner);
                so20.InitializeHotKeys(true, false);

                ShortCutToggleToolSearchWindowVisibility so21 = new ShortCutToggleToolSearchWindowVisibility(modelDesigner);
                so21.InitializeHotKeys(true, false);

                // so22 is the last built-in window toggle; from here on the toggles are for the
                // thirty numbered user-tool windows.
                ShortCutToggleManipulationInputWindowVisibility so22 = new ShortCutToggleManipulationInputWindowVisibility(modelDesigner);
                so22.InitializeHotKeys(true, false);

                // so23 to so55 are the thirty user-tool toggles. The local names skip so45, so46
                // and so50, so the rule local number = tool number + 22 holds only up to
                // UserTools22. For example, UserTools1 is so23 and UserTools22 is so44, but
                // UserTools23 is so47 and UserTools30 is so55.
                ShortCutToggleUserTools1WindowVisibility so23 = new ShortCutToggleUserTools1WindowVisibility(modelDesigner);
                so23.InitializeHotKeys(true, false);

                ShortCutToggleUserTools2WindowVisibility so24 = new ShortCutToggleUserTools2WindowVisibility(modelDesigner);
                so24.InitializeHotKeys(true, false);

                ShortCutToggleUserTools3WindowVisibility so25 = new ShortCutToggleUserTools3WindowVisibility(modelDesigner);
                so25.InitializeHotKeys(true, false);

                ShortCutToggleUserTools4WindowVisibility so26 = new ShortCutToggleUserTools4WindowVisibility(modelDesigner);
                so26.InitializeHotKeys(true, false);

                ShortCutToggleUserTools5WindowVisibility so27 = new ShortCutToggleUserTools5WindowVisibility(modelDesigner);
                so27.InitializeHotKeys(true, false);

                ShortCutToggleUserTools6WindowVisibility so28 = new ShortCutToggleUserTools6WindowVisibility(modelDesigner);
                so28.InitializeHotKeys(true, false);

                ShortCutToggleUserTools7WindowVisibility so29 = new ShortCutToggleUserTools7WindowVisibility(modelDesigner);
                so29.InitializeHotKeys(true, false);

                ShortCutToggleUserTools8WindowVisibility so30 = new ShortCutToggleUserTools8WindowVisibility(modelDesigner);
                so30.InitializeHotKeys(true, false);

                ShortCutToggleUserTools9WindowVisibility so31 = new ShortCutToggleUserTools9WindowVisibility(modelDesigner);
                so31.InitializeHotKeys(true, false);

                ShortCutToggleUserTools10WindowVisibility so32 = new ShortCutToggleUserTools10WindowVisibility(modelDesigner);
                so32.InitializeHotKeys(true, false);

                ShortCutToggleUserTools11WindowVisibility so33 = new ShortCutToggleUserTools11WindowVisibility(modelDesigner);
                so33.InitializeHotKeys(true, false);

                ShortCutToggleUserTools12WindowVisibility so34 = new ShortCutToggleUserTools12WindowVisibility(modelDesigner);
                so34.InitializeHotKeys(true, false);

                ShortCutToggleUserTools13WindowVisibility so35 = new ShortCutToggleUserTools13WindowVisibility(modelDesigner);
                so35.InitializeHotKeys(true, false);

                ShortCutToggleUserTools14WindowVisibility so36 = new ShortCutToggleUserTools14WindowVisibility(modelDesigner);
                so36.InitializeHotKeys(true, false);

                ShortCutToggleUserTools15WindowVisibility so37 = new ShortCutToggleUserTools15WindowVisibility(modelDesigner);
                so37.InitializeHotKeys(true, false);

                ShortCutToggleUserTools16WindowVisibility so38 = new ShortCutToggleUserTools16WindowVisibility(modelDesigner);
                so38.InitializeHotKeys(true, false);

                ShortCutToggleUserTools17WindowVisibility so39 = new ShortCutToggleUserTools17WindowVisibility(modelDesigner);
                so39.InitializeHotKeys(true, false);

                ShortCutToggleUserTools18WindowVisibility so40 = new ShortCutToggleUserTools18WindowVisibility(modelDesigner);
                so40.InitializeHotKeys(true, false);

                ShortCutToggleUserTools19WindowVisibility so41 = new ShortCutToggleUserTools19WindowVisibility(modelDesigner);
                so41.InitializeHotKeys(true, false);

                ShortCutToggleUserTools20WindowVisibility so42 = new ShortCutToggleUserTools20WindowVisibility(modelDesigner);
                so42.InitializeHotKeys(true, false);

                ShortCutToggleUserTools21WindowVisibility so43 = new ShortCutToggleUserTools21WindowVisibility(modelDesigner);
                so43.InitializeHotKeys(true, false);

                ShortCutToggleUserTools22WindowVisibility so44 = new ShortCutToggleUserTools22WindowVisibility(modelDesigner);
                so44.InitializeHotKeys(true, false);

                // Here the local numbering jumps from so44 to so47. UserTools24 and UserTools25
                // follow as so48 and so49, and UserTools26 jumps again, to so51.
                ShortCutToggleUserTools23WindowVisibility so47 = new ShortCutToggleUserTools23WindowVisibility(modelDesigner);
                so47.InitializeHotKeys(true, false);

                ShortCutToggleUserTools24WindowVisibility so48 = new ShortCutToggleUserTools24WindowVisibility(modelDesigner);
                so48.InitializeHotKeys(true, false);

                ShortCutToggleUserTools25WindowVisibility so49 = new ShortCutToggleUserTools25WindowVisibility(modelDesigner);
                so49.InitializeHotKeys(true, false);

                ShortCutToggleUserTools26WindowVisibility so51 = new ShortCutToggleUserTools26WindowVisibility(modelDesigner);
                so51.InitializeHotKeys(true, false);

                ShortCutToggleUserTools27WindowVisibility so52 = new ShortCutToggleUserTools27WindowVisibility(modelDesigner);
                so52.InitializeHotKeys(true, false);

                ShortCutToggleUserTools28WindowVisibility so53 = new ShortCutToggleUserTools28WindowVisibility(modelDesigner);
                so53.InitializeHotKeys(true, false);

                ShortCutToggleUserTools29WindowVisibility so54 = new ShortCutToggleUserTools29WindowVisibility(modelDesigner);
                so54.InitializeHotKeys(true, false);

                ShortCutToggleUserTools30WindowVisibility so55 = new ShortCutToggleUserTools30WindowVisibility(modelDesigner);
                so55.InitializeHotKeys(true, false);

                // Hot-open operations start here. Built-in windows use so9 plus a letter, user
                // tools use so1 plus letters, and a hot-open operation is tied to its toggle only
                // by the nameSourceOp block, never by declaration order.
                ShortCutHotOpenVisualToolWindow so9a = new ShortCutHotOpenVisualToolWindow(modelDesigner);
                so9a.InitializeHotKeys(true, false);

                ShortCutHotOpenSplineToolWindow so9b = new ShortCutHotOpenSplineToolWindow(modelDesigner);
                so9b.InitializeHotKeys(true, false);

                ShortCutHotOpenTweakSettingsWindow so9c = new ShortCutHotOpenTweakSettingsWindow(modelDesigner);
                so9c.InitializeHotKeys(true, false);

                ShortCutHotOpenLightSettingWindow so9d = new ShortCutHotOpenLightSettingWindow(modelDesigner);
                so9d.InitializeHotKeys(true, false);

                ShortCutHotOpenSoftSelectionWindow so9e = new ShortCutHotOpenSoftSelectionWindow(modelDesigner);
                so9e.InitializeHotKeys(true, false);

                ShortCutHotOpenManipulationWindow so9f = new ShortCutHotOpenManipulationWindow(modelDesigner);
                so9f.InitializeHotKeys(true, false);

                ShortCutHotOpenTransformListWindow so9g = new ShortCutHotOpenTransformListWindow(modelDesigner);
                so9g.InitializeHotKeys(true, false);

                ShortCutHotOpenSceneExplorerWindow so9h = new ShortCutHotOpenSceneExplorerWindow(modelDesigner);
                so9h.InitializeHotKeys(true, false);

                ShortCutHotOpenSceneHierarchyWindow so9i = new ShortCutHotOpenSceneHierarchyWindow(modelDesigner);
                so9i.InitializeHotKeys(true, false);

                // so9l (Steppings) is declared before so9j (ObjectList), and so9u (Retopo) before
                // so9k (SceneInfo), so the suffix letters do not follow the order of declaration;
                // match them by type when editing.
                ShortCutHotOpenSteppingsWindow so9l = new ShortCutHotOpenSteppingsWindow(modelDesigner);
                so9l.InitializeHotKeys(true, false);

                ShortCutHotOpenObjectListWindow so9j = new ShortCutHotOpenObjectListWindow(modelDesigner);
                so9j.InitializeHotKeys(true, false);

                ShortCutHotOpenRetopoWindow so9u = new ShortCutHotOpenRetopoWindow(modelDesigner);
                so9u.InitializeHotKeys(true, false);

                ShortCutHotOpenSceneInfoWindow so9k = new ShortCutHotOpenSceneInfoWindow(modelDesigner);
                so9k.InitializeHotKeys(true, false);

                ShortCutHotOpenMathSelectionWindow so9m = new ShortCutHotOpenMathSelectionWindow(modelDesigner);
                so9m.InitializeHotKeys(true, false);

                // so9o is the only material-library hot-open operation; nothing built here opens
                // the second material library window toggled by so19.
                ShortCutHotOpenMaterialLibraryWindow so9o = new ShortCutHotOpenMaterialLibraryWindow(modelDesigner);
                so9o.InitializeHotKeys(true, false);

                ShortCutHotOpenSimpleMaterialWindow so9q = new ShortCutHotOpenSimpleMaterialWindow(modelDesigner);
                so9q.InitializeHotKeys(true, false);

                ShortCutHotOpenToolSearchWindow so9r = new ShortCutHotOpenToolSearchWindow(modelDesigner);
                so9r.InitializeHotKeys(true, false);

                ShortCutHotOpenManipulationInputWindow so9s = new ShortCutHotOpenManipulationInputWindow(modelDesigner);
                so9s.InitializeHotKeys(true, false);

                // so1a to so1z open UserTools1 to UserTools26; UserTools27 to UserTools30 use
                // so1ab, so1bc, so1cd and so1o2.
                ShortCutHotOpenUserTools1Window so1a = new ShortCutHotOpenUserTools1Window(modelDesigner);
                so1a.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools2Window so1b = new ShortCutHotOpenUserTools2Window(modelDesigner);
                so1b.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools3Window so1c = new ShortCutHotOpenUserTools3Window(modelDesigner);
                so1c.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools4Window so1d = new ShortCutHotOpenUserTools4Window(modelDesigner);
                so1d.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools5Window so1e = new ShortCutHotOpenUserTools5Window(modelDesigner);
                so1e.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools6Window so1f = new ShortCutHotOpenUserTools6Window(modelDesigner);
                so1f.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools7Window so1g = new ShortCutHotOpenUserTools7Window(modelDesigner);
                so1g.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools8Window so1h = new ShortCutHotOpenUserTools8Window(modelDesigner);
                so1h.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools9Window so1i = new ShortCutHotOpenUserTools9Window(modelDesigner);
                so1i.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools10Window so1j = new ShortCutHotOpenUserTools10Window(modelDesigner);
                so1j.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools11Window so1k = new ShortCutHotOpenUserTools11Window(modelDesigner);
                so1k.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools12Window so1l = new ShortCutHotOpenUserTools12Window(modelDesigner);
                so1l.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools13Window so1m = new ShortCutHotOpenUserTools13Window(modelDesigner);
                so1m.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools14Window so1n = new ShortCutHotOpenUserTools14Window(modelDesigner);
                so1n.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools15Window so1o = new ShortCutHotOpenUserTools15Window(modelDesigner);
                so1o.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools16Window so1p = new ShortCutHotOpenUserTools16Window(modelDesigner);
                so1p.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools17Window so1q = new ShortCutHotOpenUserTools17Window(modelDesigner);
                so1q.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools18Window so1r = new ShortCutHotOpenUserTools18Window(modelDesigner);
                so1r.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools19Window so1s = new ShortCutHotOpenUserTools19Window(modelDesigner);
                so1s.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools20Window so1t = new ShortCutHotOpenUserTools20Window(modelDesigner);
                so1t.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools21Window so1u = new ShortCutHotOpenUserTools21Window(modelDesigner);
                so1u.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools22Window so1v = new ShortCutHotOpenUserTools22Window(modelDesigner);
                so1v.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools23Window so1w = new ShortCutHotOpenUserTools23Window(modelDesigner);
                so1w.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools24Window so1x = new ShortCutHotOpenUserTools24Window(modelDesigner);
                so1x.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools25Window so1y = new ShortCutHotOpenUserTools25Window(modelDesigner);
                so1y.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools26Window so1z = new ShortCutHotOpenUserTools26Window(modelDesigner);
                so1z.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools27Window so1ab = new ShortCutHotOpenUserTools27Window(modelDesigner);
                so1ab.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools28Window so1bc = new ShortCutHotOpenUserTools28Window(modelDesigner);
                so1bc.InitializeHotKeys(true, false);

                ShortCutHotOpenUserTools29Window so1cd = new ShortCutHotOpenUserTools29Window(modelDesigner);
                so1cd.InitializeHotKeys(true, false);

                // so1o2 opens UserTools30 and is easy to confuse with so1o, which opens
                // UserTools15; the nameSourceOp block pairs so1o2 with so55 and so1o with so37.
                ShortCutHotOpenUserTools30Window so1o2 = new ShortCutHotOpenUserTools30Window(modelDesigner);
                so1o2.InitializeHotKeys(true, false);



                // Links each hot-open operation to the toggle for the same window. This has to
                // come after both objects of every pair exist. For example, so9a opens the visual
                // tool window, so its toggle is so4, not so2, because so2 is the spline tool
                // toggle; likewise so9b pairs with so2.
                so9a.nameSourceOp = so4;
                so9b.nameSourceOp = so2;
                so9c.nameSourceOp = so3;
                so9d.nameSourceOp = so5;
                so9e.nameSourceOp = so6;
                so9f.nameSourceOp = so7;
                so9g.nameSourceOp = so8;
                so9h.nameSourceOp = so9;
                // so9j pairs with so10 (ObjectList) and so9i with so11 (SceneHierarchy), following
                // the types rather than the alphabetical order of the suffixes.
                so9j.nameSourceOp = so10;
                so9i.nameSourceOp = so11;
                so9l.nameSourceOp = so12;
                // so13 is skipped because MatCap has no hot-open operation, so so9u (Retopo) pairs
                // with so14 and so9k (SceneInfo) with so15.
                so9u.nameSourceOp = so14;
                so9k.nameSourceOp = so15;
                so9m.nameSourceOp = so16;
                // so17 and so19 are likewise left unpaired; so9o links to so18 and so9q to so20,
                // and the built-in pairs end with so9s linked to so22.
                so9o.nameSourceOp = so18;
                so9q.nameSourceOp = so20;
                so9r.nameSourceOp = so21;
                so9s.nameSourceOp = so22;
                // The user-tool links start at so1a = so23 for UserTools1 and follow tool number +
                // 22 up to so1v, which gets so44 for UserTools22.
                so1a.nameSourceOp = so23;
                so1b.nameSourceOp = so24;
                so1c.nameSourceOp = so25;
                so1d.nameSourceOp = so26;
                so1e.nameSourceOp = so27;
                so1f.nameSourceOp = so28;
                so1g.nameSourceOp = so29;
                so1h.nameSourceOp = so30;
                so1i.nameSourceOp = so31;
                so1j.nameSourceOp = so32;
                so1k.nameSourceOp = so33;
                so1l.nameSourceOp = so34;
                so1m.nameSourceOp = so35;
                so1n.nameSourceOp = so36;
                so1o.nameSourceOp = so37;
                so1p.nameSourceOp = so38;
                so1q.nameSourceOp = so39;
                so1r.nameSourceOp = so40;
                so1s.nameSourceOp = so41;
                so1t.nameSourceOp = so42;
                so1u.nameSourceOp = so43;
                so1v.nameSourceOp = so44;
                // From UserTools23 the offset changes. so1w gets so47, so1x so48 and so1y so49,
                // then so1z (UserTools26) gets so51. so1ab to so1cd take so52 to so54, and so1o2
                // takes so55.
                so1w.nameSourceOp = so47;
                so1x.nameSourceOp = so48;
                so1y.nameSourceOp = so49;
                so1z.nameSourceOp = so51;
                so1ab.nameSourceOp = so52;
                so1bc.nameSourceOp = so53;
                so1cd.nameSourceOp = so54;
                so1o2.nameSourceOp = so55;
                
                // The toggles so23 to so32, for UserTools1 through UserTools10, are passed to
                // userToolsWindowShortcuts.AddRange in that order. UserTools11 to UserTools30 are
                // not part of this call. Each toggle must convert to ShortCutOperation for the
                // array to compile.
                userToolsWindowShortcuts.AddRange(new ShortCutOperation[] { so23, so24, so25, so26, so27, so28, so29, so30, so31, so32});



                
                // Shows the two caption toggle menu items and menuItem169 together when
                // DockPanelCaptionHidable is true, and hides all three when it is false. The flag
                // is read once, at this point. The caption operations so1p9 and so1p10 below are
                // built in either case; only the menu items depend on the flag.
                if (LanlaNor.AbstractGraphicWindow.DockPanelCaptionHidable)
                {
                    modelDesigner.mainForm.mnuToggleAllDockPanelCaptionVisible.Visible = true;
                    modelDesigner.mainForm.mnuToggleActiveDockPanelCaptionVisible.Visible = true;
                    modelDesigner.mainForm.menuItem169.Visible = true;
                } else
                {
                    modelDesigner.mainForm.mnuToggleAllDockPanelCaptionVisible.Visible = false;
                    modelDesigner.mainForm.mnuToggleActiveDockPanelCaptionVisible.Visible = false;
                    modelDesigner.mainForm.menuItem169.Visible = false;
                }


                // These operations act on user windows as a set rather than on one window. They
                // are built after all per-window toggles, and this method does not link them to
                // those toggles or add them to userToolsWindowShortcuts.
                ShortCutOpShowHideUserWindows_Params so1p3 = new ShortCutOpShowHideUserWindows_Params(modelDesigner);
                so1p3.InitializeHotKeys(true, false);

                // Built between the show/hide and enable-all operations; like the others it is
                // only constructed and initialized here, with no link to any other local.
                ShortCutOpEnableDisableUserWindows_Params so1p6 = new ShortCutOpEnableDisableUserWindows_Params(modelDesigner);
                so1p6.InitializeHotKeys(true, false);

                ShortCutOpEnableAllUserWindows so1p8 = new ShortCutOpEnableAllUserWindows(modelDesigner);
                so1p8.InitializeHotKeys(true, false);

                // The group show/hide operation is built after the enable operations and before
                // the button operation; nothing here sets nameSourceOp on any of this last batch.
                ShortCutOpShowHideUserWindowGroup_Params so1p4 = new ShortCutOpShowHideUserWindowGroup_Params(modelDesigner);
                so1p4.InitializeHotKeys(true, false);

                // This covers the buttons of user windows.
                ShortCutOpShowHideUserWindowButton_Params so1p1 = new ShortCutOpShowHideUserWindowButton_Params(modelDesigner);
                so1p1.InitializeHotKeys(true, false);

                // The caption toggles of the Windows > Appearance menu.
                ShortCutToggleAllDockPanelsCaptionVisible so1p9 = new ShortCutToggleAllDockPanelsCaptionVisible(modelDesigner);
                so1p9.InitializeHotKeys(true, false);

                // The active-panel caption toggle is the last operation built. No code in this
                // method refers to so1p9 or so1p10 after their InitializeHotKeys calls.
                ShortCutToggleActiveDockPanelCaptionVisible so1p10 = new ShortCutToggleActiveDockPanelCaptionVisible(modelDesigner);
                so1p10.InitializeHotKeys(true, false);

            }



        }


    }




}
