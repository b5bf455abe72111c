/*
 * Routes a clicked menu command from mainForm to the ModelDesigner action tied to it.
 * OnMenuItem_Click first calls SetRadialMenuManagerMenuShortcutActivatedPt with a fixed far-off
 * point. It then hands the same sender to streamLineEngine, sceneIO and threeDCoatLinker, and only
 * after that tests the sender against mainForm's menu items, one after another. The first item
 * whose reference equals the sender runs its action and returns, so at most one local branch acts
 * per click. A sender that matches nothing falls off the end with only the forwarding done. Each
 * action either calls a ModelDesigner method or a helper object, or flips a menu item's Checked
 * property, which then holds that option's state.
 */
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {




        /// <summary>
        /// Single entry point for the main form's menu items. sender is typed object, so each ==
        /// test compares references; a menu item built apart from mainForm's own field never
        /// matches, even with the same text. If sender were null, it would match the first branch
        /// whose mainForm field is also null. Every branch ends in return, so the order of tests
        /// matters only if a field were listed twice: just the earlier branch would run. A new item
        /// can go anywhere in the chain, as long as its branch returns so no later test is reached.
        /// </summary>
        public void OnMenuItem_Click(object sender)
        {
            // Runs before any forwarding or matching, so every click, matched or not, leaves the
            // stored point at (-1000000, -1000000). Both coordinates get the same value, and
            // nothing in this method reads the point back.
            SetRadialMenuManagerMenuShortcutActivatedPt(new ReferencePoint(-1000000, -1000000));

            // The sender goes out before any local test and with no early exit, so
            // streamLineEngine sees every click, including the ones this method then handles
            // itself. Its handler returns nothing, so it cannot stop the chain below; one click
            // can therefore act both there and here.
            streamLineEngine.OnMenuItem_Click(sender);
            // sceneIO and threeDCoatLinker get the same unconditional hand-off, in this fixed
            // order after streamLineEngine. Whatever they change is already in place when the
            // local branches run.
            sceneIO.OnMenuItem_Click(sender);
            threeDCoatLinker.OnMenuItem_Click(sender);


            //selection..................
            if (sender == mainForm.mnuWindowSelection)
            {
                // mnuWindowSelection and mnuCrossingSelection both end up in this one toggle, so
                // clicking either item flips the same setting. Clicking the item for the style
                // that is already active therefore switches away from it, since no branch here
                // checks which item was clicked.
                ToggleSelectionBorderStyle();
                return;
            }
            if (sender == mainForm.mnuCrossingSelection)
            {
                // Same call as for mnuWindowSelection; the two items are separate only so that the
                // menu can show both entries.
                ToggleSelectionBorderStyle();
                return;
            }
            if (sender == mainForm.mnuAlignMeshPivotToObjectBase)
            {
                // A one-shot command, not a toggle: it touches no Checked property, so repeated
                // clicks simply call AlignMeshPivotToBaseMatrix again.
                AlignMeshPivotToBaseMatrix();
                return;
            }


            //view port........................
            if (sender == mainForm.mnuPreview || sender == mainForm.mnuPreviewEnabledToggle)
            {
                // Reached from either mnuPreview or mnuPreviewEnabledToggle through the || test.
                // Each click flips the preview state once, whichever of the two items raised it.
                TogglePreviewEnabled();
                return;
            }
            if (sender == mainForm.mnuSilhouette)
            {
                // The view-port toggles here each delegate to a ModelDesigner method. No Checked
                // property is written in this branch, so any check-mark update is up to the called
                // method.
                ToggleSilhouetteEnabled();
                return;
            }
            if (sender == mainForm.mnuToggleBGImgVisible)
            {
                ToggleBGImageVisible();
                return;
            }
            if (sender == mainForm.mnuManipulatorVisibleToggleDisabled)
            {
                // Named as a setter, unlike the Toggle calls around it. This branch itself flips
                // nothing, so whether a second click reverses the effect depends only on
                // SetManipulatorHiddenAllTime.
                SetManipulatorHiddenAllTime();
                return;
            }
            if (sender == mainForm.mnuUpdateMirrorInstancesInRealTime)
            {
                // Flips the option named for updating mirror instances in real time; the separate
                // one-shot update is mnuUpdateMirrorInstance, handled further down.
                ToggleUpdateMirrorInstancesInRealTime();
                return;
            }


            // Three slide options sit side by side: object surface slide, subobject rotation
            // slide, and its _EdgeDir variant. Each has its own toggle method, so turning one on
            // does not change the others from here.
            if (sender == mainForm.mnuObjectSurfaceSlideEnabled)
            {
                ToggleObjectSurfaceSlideEnabled();
                return;
            }
            if (sender == mainForm.mnuSubobjectRotationSlideEnabled)
            {
                ToggleSubobjectRotationSlideEnabled();
                return;
            }
            if (sender == mainForm.mnuSubobjectRotationSlideEnabled_EdgeDir)
            {
                // The _EdgeDir variant has its own toggle, so it can be on while
                // mnuSubobjectRotationSlideEnabled is off, as far as this dispatcher is concerned.
                ToggleSubobjectRotationSlideEnabledEdgeDir();
                return;
            }

            if (sender == mainForm.mnuObjectPoseOffsetEnabled)
            {
                // Enabling the pose offset and recording it are separate items. Recording through
                // mnuRecordObjectPoseOffset does not flip this flag.
                ToggleObjectPoseOffsetEnabled();
                return;
            }
            if (sender == mainForm.mnuRecordObjectPoseOffset)
            {
                // One-shot record of the pose offset. Nothing here requires
                // mnuObjectPoseOffsetEnabled to be checked first, so the record call runs in
                // either state.
                RecordObjectPoseOffset();
                return;
            }

            if (sender == mainForm.mnuEdgeChamferOption1Enabled)
            {
                // The two chamfer option items only flip their own check marks. They are
                // independent flags: checking option 1 does not clear option 2, since each branch
                // assigns only its own item.
                mainForm.mnuEdgeChamferOption1Enabled.Checked = !mainForm.mnuEdgeChamferOption1Enabled.Checked;
                return;
            }
            if (sender == mainForm.mnuEdgeChamferOption2Enabled)
            {
                // Same pattern as option 1: the Checked value written here is the only state the
                // branch changes.
                mainForm.mnuEdgeChamferOption2Enabled.Checked = !mainForm.mnuEdgeChamferOption2Enabled.Checked;
                return;
            }
            if (sender == mainForm.mnuBooleanGeneral)
            {
                // mnuBooleanGeneral runs a command, while mnuBooleanFullConnectionLines just below
                // only flips a check mark. The two are not linked in this method.
                BooleanGeneral();
                return;
            }
            if (sender == mainForm.mnuBooleanFullConnectionLines)
            {
                // Flag-only branch: the menu item's Checked property is the stored option, and
                // nothing else is touched.
                mainForm.mnuBooleanFullConnectionLines.Checked = !mainForm.mnuBooleanFullConnectionLines.Checked;
                return;
            }
            
            
            if(sender == mainForm.mnuCustomizeKeyChartLayout)
            {
                // Handled by graphicWindow rather than by ModelDesigner, so its work lands on the
                // window object and not on the designer's own state.
                graphicWindow.CustomizeKeyChartLayout();
                return;
            }

            if(sender == mainForm.mnuUndoRecordAddingDisabledOnCompositeToolExecuting)
            {
                // Flips the check mark only. Because the item's Checked value is the option
                // itself, an option that is only ever read from the menu keeps whatever state the
                // user last left it in.
                mainForm.mnuUndoRecordAddingDisabledOnCompositeToolExecuting.Checked =
                    !mainForm.mnuUndoRecordAddingDisabledOnCompositeToolExecuting.Checked;
                return;
            }

            if(sender == mainForm.mnuDroppingSLToolByHotkeyButtonDisabled)
            {
                // Another flag held only in its menu item's Checked property. This branch does not
                // redraw or notify streamLineEngine, unlike mnuViewportStreamLineToolEnabled
                // further down.
                mainForm.mnuDroppingSLToolByHotkeyButtonDisabled.Checked =
                    !mainForm.mnuDroppingSLToolByHotkeyButtonDisabled.Checked;
                return;            
            }
            if (sender == mainForm.mnuPreviewInInactiveViewportEnabled)
            {
                // Flips whether preview is enabled in inactive viewports. It is independent of the
                // TogglePreviewEnabled call above, which belongs to different items.
                mainForm.mnuPreviewInInactiveViewportEnabled.Checked =
                    !mainForm.mnuPreviewInInactiveViewportEnabled.Checked;
                return;    
            }

            if (sender == mainForm.mnuHideGridOnViewportNavigating)
            {
                // The grid, grid-axis and workplane "hide on navigating" items and mnuShowGridAxis
                // are four separate check marks. Each branch flips only its own item, so any
                // combination of the four can be set.
                mainForm.mnuHideGridOnViewportNavigating.Checked =
                    !mainForm.mnuHideGridOnViewportNavigating.Checked;
                return;
            }
            if (sender == mainForm.mnuHideGridAxisOnViewportNavigating)
            {
                mainForm.mnuHideGridAxisOnViewportNavigating.Checked =
                    !mainForm.mnuHideGridAxisOnViewportNavigating.Checked;
                return;
            }
            if (sender == mainForm.mnuShowGridAxis)
            {
                // Unlike the hide-on-navigating items around it, this one controls plain
                // visibility of the grid axis, but it is handled the same way: only its check mark
                // flips.
                mainForm.mnuShowGridAxis.Checked =
                    !mainForm.mnuShowGridAxis.Checked;
                return;
            }
            if (sender == mainForm.mnuHideWorkplaneOnViewportNavigating)
            {
                mainForm.mnuHideWorkplaneOnViewportNavigating.Checked =
                    !mainForm.mnuHideWorkplaneOnViewportNavigating.Checked;
                return;
            }
            if (sender == mainForm.mnuUseWorldUpAxisInViewportRotation)
            {
                // Goes to graphicWindow.viewControlManager. The variant just below targets the
                // currently selected viewport only; this one takes no viewport argument.
                graphicWindow.viewControlManager.ToggleUseWorldUpAxisInViewportRotation();
                return;
            }
            if (sender == mainForm.mnuUseWorldUpAxisInViewportRotationSelected)
            {
                // Per-viewport counterpart of the item above; which viewport is affected is left
                // to viewControlManager.
                graphicWindow.viewControlManager.ToggleUseWorldUpAxisInViewportRotationForCurrentSelectedViewport();
                return;
            }
            if (sender == mainForm.mnuUseWorldSpceNavigation)
            {
                // The toggle happens inside viewControlManager, and the check mark is then copied
                // from selectedPresentTarget's flag instead of being flipped. That keeps the menu
                // in line with the target's real value even if the toggle left it unchanged.
                // Example: if the flag stays false, the item ends unchecked no matter how it
                // looked before.
                graphicWindow.viewControlManager.ToggleWorldSpaceAllTimeFlag();
                mainForm.mnuUseWorldSpceNavigation.Checked =
                    graphicWindow.selectedPresentTarget.useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                return;
            }
            if (sender == mainForm.mnuCameraPositionFixedOnOrthoViewZooming)
            {
                // The order matters: the field on selectedPresentTarget is inverted first, and the
                // check mark is then set from that new value, so the menu shows the state of the
                // viewport that was selected at click time. Example: the field true before the
                // click gives false, and the item shows unchecked.
                graphicWindow.selectedPresentTarget.maintainCameraPositionOnOrhtoViewZooming =
                    !graphicWindow.selectedPresentTarget.maintainCameraPositionOnOrhtoViewZooming;
                mainForm.mnuCameraPositionFixedOnOrthoViewZooming.Checked =
                    graphicWindow.selectedPresentTarget.maintainCameraPositionOnOrhtoViewZooming;
                return;
            }
            if(sender == mainForm.mnuCameraFocusPointBothFixedOnOrthoViewZooming)
            {
                // Unlike the camera-position item just above, this option lives only in the check
                // mark; no selectedPresentTarget field is touched.
                mainForm.mnuCameraFocusPointBothFixedOnOrthoViewZooming.Checked =
                    !mainForm.mnuCameraFocusPointBothFixedOnOrthoViewZooming.Checked;
                return;
            }
            


            //splines..................
            if (sender == mainForm.mnuShowUnselectedSplinePoints)
            {
                // These spline items flip ModelDesigner properties rather than Checked values.
                // Whether the menu's check marks follow depends on those property setters.
                ShowUnselectedSplinePoints = !ShowUnselectedSplinePoints;
                return;
            }
            if (sender == mainForm.mnuShowSplinePointsInVertexModeOnly)
            {
                // Independent of ShowUnselectedSplinePoints: each branch inverts only its own
                // property, so the two can be combined freely.
                ShowSplinePointsInVertexModeOnly = !ShowSplinePointsInVertexModeOnly;
                return;
            }
            if (sender == mainForm.mnuRenderPreviewObjectInSilhouette)
            {
                // Flag kept in the menu item alone, like the other render-preview options.
                mainForm.mnuRenderPreviewObjectInSilhouette.Checked = !mainForm.mnuRenderPreviewObjectInSilhouette.Checked;
                return;
            }


            if (sender == mainForm.mnuClearScene)
            {
                // mnuClearScene runs NewScene. This method asks nothing of the user and saves
                // nothing before the call.
                NewScene();
                return;
            }



            if (sender == mainForm.mnuUndoSubobjectSelection)
            {
                // Subobject and object selection each have their own undo and redo items. This
                // pair calls the subobject versions, and the pair below the object versions, so
                // undoing one kind of selection does not step the other from here.
                UndoSubobjectSelection();
                return;
            }
            if (sender == mainForm.mnuRedoSubobjectSelection)
            {
                RedoSubobjectSelection();
                return;
            }




            if (sender == mainForm.mnuUndoObjectSelection)
            {
                // Object-level counterpart of the subobject undo and redo above.
                UndoObjectSelection();
                return;
            }
            if (sender == mainForm.mnuRedoObjectSelection)
            {
                RedoObjectSelection();
                return;
            }




            if (sender == mainForm.mnuModelingDelete)
            {
                // mnuModelingDelete and mnuModelingDeleteOptions are separate items: this one
                // calls OnInfoRemoveItem directly, and the options item calls
                // OnInfoRemoveItemOptions.
                OnInfoRemoveItem();
                return;
            }
            if (sender == mainForm.mnuSetObjectOrganicFlag)
            {
                // Set, clear and toggle of the organic flag are three separate items. Note the
                // wiring as it stands: ClearCharacterOrganicFlag is reached from
                // mnuClearObjectOrganicFlag2, while mnuClearObjectOrganicFlag calls AutoSmooth.
                SetCharacterOrganicFlag();
                return;
            }
            if(sender == mainForm.mnuClearObjectOrganicFlag2)
            {
                ClearCharacterOrganicFlag();
                return;
            }
            if (sender == mainForm.mnuAutoSubdCrease)
            {
                // The method name begins in lower case, unlike its neighbours; it is called here
                // exactly as declared.
                toggleObjectAutoSubdCrease();
                return;
            }
            if (sender == mainForm.mnuOrganicControl)
            {
                // mnuOrganicControl inverts the organic flag, while the set and clear items above
                // force it one way regardless of its current value.
                ToggleCharacterOrganicFlag();
                return;
            }
            if (sender == mainForm.mnuClearObjectOrganicFlag)
            {
                // Calls AutoSmooth, not ClearCharacterOrganicFlag; the item's name and the call
                // are as they stand here.
                AutoSmooth();
                return;
            }
            if(sender == mainForm.mnuSetOrganicFlagOnNewPrimitive)
            {
                // Inverts a ModelDesigner property instead of a check mark. Any menu display of
                // this option has to come from the property itself.
                SetOrganicFlagOnNewPrimitive = !SetOrganicFlagOnNewPrimitive;
                return;
            }
            if (sender == mainForm.mnuModelingDeleteOptions)
            {
                // The options variant of delete; the plain mnuModelingDelete is handled earlier.
                OnInfoRemoveItemOptions();
                return;
            }
            if (sender == mainForm.mnuSelectionMode)
            {
                ToggleSelectionMode();
                return;
            }
            // ClearSelection gets true only when currentObjectMode is ObjectMode.body; in
            // component, polygon, edge, vertex or bone mode it gets false.
            if (sender == mainForm.mnuModelingClearSelection)
            {
                // In object mode the objects are what is selected.
                ClearSelection(currentObjectMode == ObjectMode.body);
                // All views are refreshed after the clear. This is one of the few branches here
                // that requests a redraw itself, so dropping it would leave the display refresh to
                // whatever ClearSelection does.
                graphicWindow.UpdateAllViews();
                return;
            }
            if (sender == mainForm.mnuInverseSelection)
            {
                // Inverse and select-all are one-shot commands with no flag; each click runs the
                // operation again on the current selection.
                InverseSelection();
                return;
            }
            if (sender == mainForm.mnuSelectAll)
            {
                SelectAllSelection();
                return;
            }

            if (sender == mainForm.mnuUniversalLoopSelectionGap)
            {
                // Four loop-selection items cover two choices: gap or range, universal or
                // contextual. Each pairing has its own method, so one of them is picked here by
                // menu item alone, not by the current mode.
                ExpandLoopSelection_Gap();
                return;
            }
            if (sender == mainForm.mnuUniversalLoopSelectionRange)
            {
                ExpandLoopSelection_Range();
                return;
            }
            if (sender == mainForm.mnuContextualLoopSelectionGap)
            {
                // Contextual counterparts of the two universal loop items above, again split into
                // gap and range.
                ExpandLoopSelection_Gap_Contextual();
                return;
            }
            if (sender == mainForm.mnuContextualLoopSelectionRange)
            {
                ExpandLoopSelection_Range_Contextual();
                return;
            }



            if (sender == mainForm.mnuFullGrowSelection)
            {
                // Full grow, adjacent, grow and shrink are separate one-shot commands. Grow and
                // shrink are independent calls, so the shrink step is not computed from a grow
                // done earlier.
                FullGrowSelection();
                return;
            }
            if (sender == mainForm.mnuAdjacentSelection)
            {
                AdjacentSelection();
                return;
            }
            if (sender == mainForm.mnuGrowSelection)
            {
                GrowSelection();
                return;
            }
            if (sender == mainForm.mnuShrinkSelection)
            {
                ShrinkSelection();
                return;
            }



            if (sender == mainForm.mnuGrowLoopSelection)
            {
                // Loop and ring grow and shrink come in matched pairs: GrowLoopSelection and
                // ShrinkLoopSelection here, GrowRingSelection and ShrinkRingSelection below.
                GrowLoopSelection();
                return;
            }
            if (sender == mainForm.mnuShrinkLoopSelection)
            {
                ShrinkLoopSelection();
                return;
            }


            if (sender == mainForm.mnuGrowRingSelection)
            {
                // Ring pair of the loop grow and shrink above.
                GrowRingSelection();
                return;
            }
            if (sender == mainForm.mnuShrinkRingSelection)
            {
                ShrinkRingSelection();
                return;
            }



            if (sender == mainForm.mnuSelectSimilar)
            {
                // Three similarity selections: general, by facing, and by facing limited to
                // connected parts, per the _ConnectionOnly name. Each is a separate call.
                SelectSimilar();
                return;
            }
            if (sender == mainForm.mnuSelectSimilarFacing)
            {
                SelectSimilarFacing();
                return;
            }
            if (sender == mainForm.mnuSelectSimilarFacingConnectionOnly)
            {
                SelectSimilarFacingConnectionOnly();
                return;
            }

            if (sender == mainForm.mnuGrowSelectionWithinSymmetrySide)
            {
                // Two bounded grows, one held within the symmetry side and one within hard-edge
                // boundaries. Neither shares state with GrowSelection as far as this dispatcher
                // shows.
                GrowSelectionWithinSymmetrySide();
                return;
            }
            if (sender == mainForm.mnuGrowSelectionWithinHardEdgeBoundary)
            {
                GrowSelectionWithinHardEdgeBoundary();
                return;
            }





            if (sender == mainForm.mnuGrowAlongSymmetryCenter)
            {
                // Symmetry-related selection commands. They differ only in which ModelDesigner
                // method is called; no symmetry axis or flag is passed from here.
                GrowAlongSymmetryCenter();
                return;
            }
            if (sender == mainForm.mnuSymmetrizeSelection)
            {
                SymmetrizeSubobjectSelection();
                return;
            }
            if (sender == mainForm.mnuSelectNonsymmetricalSubobjects)
            {
                SelectNonSymmetricalSubobjects();
                return;
            }
            if (sender == mainForm.mnuSelectNegativeSymmetricalSubobjects)
            {
                // mnuSelectNegativeSymmetricalSubobjects is wired to
                // SelectLeftSymmetricalSubobjects, and the positive item below to
                // SelectRightSymmetricalSubobjects. Keep this pairing in mind when renaming either
                // side.
                SelectLeftSymmetricalSubobjects();
                return;
            }
            if (sender == mainForm.mnuSelectPositiveSymmetricalSubobjects)
            {
                // Positive-side item, paired with SelectRightSymmetricalSubobjects.
                SelectRightSymmetricalSubobjects();
                return;
            }



            if (sender == mainForm.mnuSaveSubobjectSelection)
            {
                // Save and paste of a subobject selection are separate clicks, so pasting with
                // nothing saved is left to PasteSavedSubobjectSelection to handle.
                SaveSubobjectSelection();
                return;
            }
            if (sender == mainForm.mnuPasteSavedSubobjectSelection)
            {
                PasteSavedSubobjectSelection();
                return;
            }


            if (sender == mainForm.mnuRestoreLastSubobjectSelection)
            {
                // Manual restore of the last subobject selection. The item just below only flips
                // the AutoRestoreLastSubobjectSelection property and does not restore anything
                // itself.
                RestoreSubobjectSelection();
                return;
            }
            if (sender == mainForm.mnuAutoRestoreLastSubobjectSelection)
            {
                // Inverts the property; no restore runs on this click even when it turns the
                // option on.
                AutoRestoreLastSubobjectSelection = !AutoRestoreLastSubobjectSelection;
                return;
            }







            if (sender == mainForm.mnuPolygonVanillaSelect)
            {
                // Polygon selection by kind: vanilla, n-gon and triangle each have their own
                // selector. They are one-shot commands, not filters left on.
                SelectPolysVanilla();
                return;
            }
            if (sender == mainForm.mnuPolygonNGonSelect)
            {
                SelectPolysNGon();
                return;
            }
            if (sender == mainForm.mnuPolygonTriSelect)
            {
                SelectPolysTri();
                return;
            }
            if (sender == mainForm.mnuIsolateSelectionPolygon)
            {
                // Polygon-mode isolate. Other isolate variants, IsolateSelection and
                // IsolateSelectionObject, are handled far below.
                IsolateSelectionPolygon();
                return;
            }


            if (sender == mainForm.mnuSelectConcaveQuads)
            {
                // Concave and convex quad selections come from mnuSelectConcaveQuads and
                // mnuSelectConvexQuads, but the methods called are named for polys in general.
                SelectConcavePolys();
                return;
            }
            if (sender == mainForm.mnuSelectConvexQuads)
            {
                SelectConvexPolys();
                return;
            }
            if (sender == mainForm.mnuSelectOpenEdges)
            {
                // Edge-selection commands start here. Each item maps one-to-one to a selector
                // method, with no mode check in this dispatcher.
                SelectOpenEdges();
                return;
            }
            if (sender == mainForm.mnuLoopSelectHardEdges)
            {
                LoopSelectHardEdges();
                return;
            }
            if (sender == mainForm.mnuSelectEdgesInEmptyFaces)
            {
                // mnuSelectEdgesInEmptyFaces calls SelectEmptyPolyEdges; the item and method names
                // differ, so search by both when tracing this command.
                SelectEmptyPolyEdges();
                return;
            }
            if (sender == mainForm.mnuSelectSlashEdges)
            {
                SelectSlashEdges();
                return;
            }
            if (sender == mainForm.mnuSelectCreaseEdges)
            {
                // Creased, subd-crease, hard, and hard-but-not-subd-creased edges each have their
                // own selector, so the four sets can be chosen apart.
                SelectCreasedEdges();
                return;
            }
            if (sender == mainForm.mnuSelectSubdCreaseEdges)
            {
                SelectSubdCreaseEdges();
                return;
            }
            if (sender == mainForm.mnuSelectHardEdges)
            {
                SelectHardEdges();
                return;
            }
            if (sender == mainForm.mnuSelectHardEdgesNotSudCreased)
            {
                // The item name has the typo "Sud"; the branch calls SelectUncreasedHardEdges.
                SelectUncreasedHardEdges();
                return;
            }


            if (sender == mainForm.mnuSelectFlipEdges)
            {
                SelectFlipEdges();
                return;
            }
            if (sender == mainForm.mnuSelectUVSeamEdges)
            {
                // Name order is reversed relative to the item: mnuSelectUVSeamEdges calls
                // UVSeamEdgesSelect.
                UVSeamEdgesSelect();
                return;
            }
            if (sender == mainForm.mnuLoopSelectSubobjects)
            {
                // Loop and ring selection of the current edges. LoopSelect takes no argument here,
                // so its behaviour cannot vary by which item was clicked.
                LoopSelect();
                return;
            }
            if (sender == mainForm.mnuSelectRingEdges)
            {
                RingSelectEdges();
                return;
            }
            if (sender == mainForm.mnuSelectPolygonInSelectedEdges)
            {
                // "In" and "by" are separate commands for polygons from selected edges,
                // paralleling the vertex-based pair further down.
                SelectPolysInSelectedEdges();
                return;
            }
            if (sender == mainForm.mnuSelectPolygonBySelectedEdges)
            {
                SelectPolysBySelectedEdges();
                return;
            }

            if (sender == mainForm.mnuRingGrowStride1)
            {
                // The stride items pass their number minus one. Example: mnuRingGrowStride1 passes
                // 0 and mnuRingGrowStride10 passes 9, so the ten items cover arguments 0 to 9 with
                // no gaps. A new stride item must follow the same offset.
                GrowSiblingLoopEdges(0);
                return;
            }
            if (sender == mainForm.mnuRingGrowStride2)
            {
                // Stride 2 gives 1: the item's number minus one.
                GrowSiblingLoopEdges(1);
                return;
            }
            if (sender == mainForm.mnuRingGrowStride3)
            {
                GrowSiblingLoopEdges(2);
                return;
            }
            if (sender == mainForm.mnuRingGrowStride4)
            {
                // Stride 4 gives 3, following the same minus-one rule.
                GrowSiblingLoopEdges(3);
                return;
            }
            if (sender == mainForm.mnuRingGrowStride5)
            {
                GrowSiblingLoopEdges(4);
                return;
            }
            if (sender == mainForm.mnuRingGrowStride6)
            {
                // Stride 6 gives 5.
                GrowSiblingLoopEdges(5);
                return;
            }
            if (sender == mainForm.mnuRingGrowStride7)
            {
                GrowSiblingLoopEdges(6);
                return;
            }
            if (sender == mainForm.mnuRingGrowStride8)
            {
                // Stride 8 gives 7.
                GrowSiblingLoopEdges(7);
                return;
            }
            if (sender == mainForm.mnuRingGrowStride9)
            {
                GrowSiblingLoopEdges(8);
                return;
            }
            if (sender == mainForm.mnuRingGrowStride10)
            {
                // The last plain stride item, 10, gives 9; there is no item that passes 10.
                GrowSiblingLoopEdges(9);
                return;
            }


            if (sender == mainForm.mnuRingGrowFullStride1)
            {
                // The "Full" stride items reuse the same minus-one mapping and add true as the
                // second argument. Example: mnuRingGrowFullStride3 calls GrowSiblingLoopEdges(2,
                // true), while mnuRingGrowStride3 calls it with 2 alone.
                GrowSiblingLoopEdges(0, true);
                return;
            }
            if (sender == mainForm.mnuRingGrowFullStride2)
            {
                GrowSiblingLoopEdges(1, true);
                return;
            }
            if (sender == mainForm.mnuRingGrowFullStride3)
            {
                // Full stride 3 gives 2 and true, matching the plain item's index.
                GrowSiblingLoopEdges(2, true);
                return;
            }
            if (sender == mainForm.mnuRingGrowFullStride4)
            {
                GrowSiblingLoopEdges(3, true);
                return;
            }
            if (sender == mainForm.mnuRingGrowFullStride5)
            {
                // Full stride 5 gives 4 and true.
                GrowSiblingLoopEdges(4, true);
                return;
            }
            if (sender == mainForm.mnuRingGrowFullStride6)
            {
                GrowSiblingLoopEdges(5, true);
                return;
            }
            if (sender == mainForm.mnuRingGrowFullStride7)
            {
                // Full stride 7 gives 6 and true.
                GrowSiblingLoopEdges(6, true);
                return;
            }
            if (sender == mainForm.mnuRingGrowFullStride8)
            {
                GrowSiblingLoopEdges(7, true);
                return;
            }
            if (sender == mainForm.mnuRingGrowFullStride9)
            {
                GrowSiblingLoopEdges(8, true);
                return;
            }
            if (sender == mainForm.mnuRingGrowFullStride10)
            {
                // Full stride 10 gives 9 and true, the upper end of the range.
                GrowSiblingLoopEdges(9, true);
                return;
            }



            if (sender == mainForm.mnuAll2EdgeVertices)
            {
                // Vertex-based selection commands. mnuAll2EdgeVertices and mnuClosed2EdgeVertices
                // call separate methods, with the same-space selector placed between them.
                SelectAll2EdgeVertices();
                return;
            }
            if (sender == mainForm.mnuSelectSameSpaceVertices)
            {
                SelectSameSpaceVertices();
                return;
            }

            if (sender == mainForm.mnuClosed2EdgeVertices)
            {
                SelectClosed2EdgeVertices();
                return;
            }
            if (sender == mainForm.mnuSelectNormalCustomizedVertices)
            {
                SelectNormalCustomizedVertices();
                return;
            }
            if (sender == mainForm.mnuEdgesInSelectedVertices)
            {
                // "In" versus "by" selected vertices, first for edges and then for polygons. Each
                // has its own method, so the four combinations are separate calls.
                SelectInVertexEdges();
                return;
            }
            if (sender == mainForm.mnuEdgesBySelectedVertices)
            {
                SelectByVertexEdges();
                return;
            }
            if (sender == mainForm.mnuPolygonInSelectedVertices)
            {
                // Polygon pair of the vertex-based edge items above, the counterpart of the
                // edge-based polygon pair earlier.
                SelectPolysInSelectedVertices();
                return;
            }
            if (sender == mainForm.mnuPolygonBySelectedVertices)
            {
                SelectPolysBySelectedVertices();
                return;
            }


            if (sender == mainForm.mnuSetObjectMode)
            {
                // ObjectMode.body and ObjectMode.bone go through SetObjectMode, while component,
                // polygon, edge and vertex go through SetSubobjectMode. A new mode item must pick
                // the setter that matches its group.
                SetObjectMode(ObjectMode.body);
                return;
            }
            if (sender == mainForm.mnuSetMeshMode)
            {
                // mnuSetMeshMode maps to ObjectMode.component, not to a value named for meshes.
                SetSubobjectMode(ObjectMode.component);
                return;
            }
            if (sender == mainForm.mnuSetPolygonMode)
            {
                SetSubobjectMode(ObjectMode.polygon);
                return;
            }
            if (sender == mainForm.mnuSetEdgeMode)
            {
                SetSubobjectMode(ObjectMode.edge);
                return;
            }
            if (sender == mainForm.mnuSetVertexMode)
            {
                SetSubobjectMode(ObjectMode.vertex);
                return;
            }
            if(sender == mainForm.mnuSetBoneMode)
            {
                // Bone mode is set through SetObjectMode, the same setter as body mode, not the
                // subobject one.
                SetObjectMode(ObjectMode.bone);
                return;
            }
            if (sender == mainForm.mnuCycleSelectionModeUp)
            {

                // Cycling up and down takes no argument; the order of modes lives in
                // CycleObjectModeUp and CycleObjectModeDown.
                CycleObjectModeUp();
                return;
            }
            if (sender == mainForm.mnuCycleSelectionModeDown)
            {
                CycleObjectModeDown();
                return;
            }


            if (sender == mainForm.mnuToggleSubdivision)
            {
                // Toggle, increase, decrease and collapse of subdivision are separate one-shot
                // calls. None of them passes a level; the explicit levels come from the
                // mnuSubdivisionN items below.
                ToggleSubdivision();
                return;
            }
            if (sender == mainForm.mnuIncreaseSubd)
            {
                IncreaseSubdivision();
                return;
            }
            if (sender == mainForm.mnuDecreaseSubd)
            {
                DecreaseSubdivision();
                return;
            }

            if(sender == mainForm.mnuCollapseSubdivision)
            {
                CollapseSubdivision();
                return;
            }

            if (sender == mainForm.mnuDisableSubdOnSubdToggling)
            {
                // mnuDisableSubdOnSubdToggling runs a method rather than flipping its own check
                // mark here.
                DisableSubdivisionOnToggling();
                return;
            }



            if (sender == mainForm.mnuSubdivision0)
            {
                // Each mnuSubdivisionN item passes its own number with no offset, unlike the
                // stride items. Example: mnuSubdivision0 passes 0 and mnuSubdivision8 passes 8, so
                // the nine items cover 0 to 8.
                Subdivide(0);
                return;
            }
            if (sender == mainForm.mnuSubdivision1)
            {
                Subdivide(1);
                return;
            }
            if (sender == mainForm.mnuSubdivision2)
            {
                // Level 2 from mnuSubdivision2, no offset.
                Subdivide(2);
                return;
            }
            if (sender == mainForm.mnuSubdivision3)
            {
                Subdivide(3);
                return;
            }
            if (sender == mainForm.mnuSubdivision4)
            {
                // Level 4 from mnuSubdivision4.
                Subdivide(4);
                return;
            }
            if (sender == mainForm.mnuSubdivision5)
            {
                Subdivide(5);
                return;
            }
            if (sender == mainForm.mnuSubdivision6)
            {
                // Level 6 from mnuSubdivision6.
                Subdivide(6);
                return;
            }
            if (sender == mainForm.mnuSubdivision7)
            {
                Subdivide(7);
                return;
            }
            if (sender == mainForm.mnuSubdivision8)
            {
                // mnuSubdivision8 is the highest level item, so no item here passes a value above
                // 8.
                Subdivide(8);
                return;
            }


            if(sender == mainForm.mnuSymmetryCutList)
            {
                // Shows the popup that lists the symmetry-cut commands; the cut itself is chosen
                // from the items below, which are dispatched here one by one.
                mainForm.ShowSymmetryCutPopup();
                return;
            }

            if(sender == mainForm.mnuSymmetryCutWorldSpaceXWeld)
            {
                // Twelve symmetry-cut items follow: world-space X, Y and Z, each with and without
                // weld, then remove-less-geo, remove-negative and remove-positive, each with and
                // without weld. Every one calls its own method, so no axis or weld flag is passed
                // as an argument.
                SymmetryCutInWorldSpaceX_Weld();
                return;
            }
            if(sender == mainForm.mnuSymmetryCutWorldSpaceYWeld)
            {
                SymmetryCutInWorldSpaceY_Weld();
                return;
            }
            if(sender == mainForm.mnuSymmetryCutWorldSpaceZWeld)
            {
                SymmetryCutInWorldSpaceZ_Weld();
                return;
            }
            if(sender == mainForm.mnuSymmetryCutWorldSpaceXNoWeld)
            {
                // The NoWeld world-space variants mirror the Weld ones above, axis for axis.
                SymmetryCutInWorldSpaceX_NoWeld();
                return;            
            }
            if(sender == mainForm.mnuSymmetryCutWorldSpaceYNoWeld)
            {
                SymmetryCutInWorldSpaceY_NoWeld();
                return;            
            }
            if(sender == mainForm.mnuSymmetryCutWorldSpaceZNoWeld)
            {
                SymmetryCutInWorldSpaceZ_NoWeld();
                return;            
            }
            if(sender == mainForm.mnuSymmetryCutRemoveLessGeoSideWeld)
            {
                // From here the cut chooses the side by rule, not by a world axis. The methods end
                // in "All", unlike the world-space ones.
                SymmetryCutRemoveLessGeoSideWeldAll();
                return;            
            }
            if (sender == mainForm.mnuSymmetryCutRemoveLessGeoSideNoWeld)
            {
                SymmetryCutRemoveLessGeoSideNoWeldAll();
                return;
            }

            if(sender == mainForm.mnuSymmetryCutRemoveNegativeWeld)
            {
                // Negative-side removal, with and without weld.
                SymmetryCutRemoveNegativeWeldAll();
                return;
            }
            if (sender == mainForm.mnuSymmetryCutRemoveNegativeNoWeld)
            {
                SymmetryCutRemoveNegativeNoWeldAll();
                return;
            }

            if (sender == mainForm.mnuSymmetryCutRemovePositiveWeld)
            {
                // Positive-side removal, with and without weld.
                SymmetryCutRemovePositiveWeldAll();
                return;
            }
            if (sender == mainForm.mnuSymmetryCutRemovePositiveNoWeld)
            {
                SymmetryCutRemovePositiveNoWeldAll();
                return;
            }

            if(sender == mainForm.mnuMoveManipulator)
            {
                // Manipulator choice: move, universal, rotate and scale each have their own
                // setter, all ending in "3". The blank lines inside these branches carry no code.
                SetMoveManipulator3();

                return;
            }

            if (sender == mainForm.mnuUniversalManipulator)
            {
                SetUniversalManipulator3();

                return;
            }

            if (sender == mainForm.mnuRotateManipulator)
            {
                SetRotateManipulator3();
                return;
            }
            if (sender == mainForm.mnuScaleManipulator)
            {
                SetScaleManipulator3();
                return;
            }


            if (sender == mainForm.mnuCalculateSymmetryFromTwoVertices)
            {
                // mnuCalculateSymmetryFromTwoVertices is wired to the X-axis calculation, while Y
                // and Z use mnuCalSymmY and mnuCalSymmZ. This item is therefore the X member of
                // the trio.
                CalculateSymmetry_X();
                return;
            }
            if (sender == mainForm.mnuCalSymmY)
            {
                CalculateSymmetry_Y();
                return;
            }
            if (sender == mainForm.mnuCalSymmZ)
            {
                CalculateSymmetry_Z();
                return;
            }
            if (sender == mainForm.mnuRemoveSymmetryInfo)
            {
                // Removing symmetry info, showing it temporarily and Resymmetry are separate
                // commands with no shared flag here.
                RemoveSymmetryInfo();
                return;
            }

            if(sender == mainForm.mnuShowSymmetryTemporarily)
            {
                ShowSymmetryTemporarily();
                return;
            }
            if (sender == mainForm.mnuResymmetry)
            {
                Resymmetry();
                return;
            }

            if (sender == mainForm.mnuModelingDuplicate)
            {
                // Duplicate and the two freeze commands act on the current selection through their
                // own methods; this dispatcher passes nothing.
                Duplicate();
                return;
            }
            if(sender == mainForm.mnuFreezeObjectScale)
            {
                FreezeObjectScale();
                return;
            }
            if (sender == mainForm.mnuFreezeObjectOrientation)
            {
                FreezeObjectOrientation();
                return;
            }





            if (sender == mainForm.mnuIncreaseMeshDensity)
            {
                // IncMeshDensity is reached from mnuIncreaseMeshDensity. The two surface-deform
                // items that follow split update and removal of the binding.
                IncMeshDensity();
                return;
            }
            if (sender == mainForm.mnuSurfaceDeformUpdate)
            {
                UpdateSurfaceDeform();
                return;
            }
            if (sender == mainForm.mnuSurfaceDeformRemove)
            {
                // Removal of the surface-deform binding is separate from updating it, so the
                // update item does not remove anything.
                RemoveSurfaceDeformBinding();
                return;
            }


            if (sender == mainForm.mnuResetObjectSelectionOrientation)
            {
                // Resets of orientation, position and scale are three separate calls. Resetting
                // one does not reset the others from here.
                ResetObjectOrientation();
                return;
            }
            if (sender == mainForm.mnuResetObjectSelectionPosition)
            {
                ResetObjectPosition();
                return;
            }
            if (sender == mainForm.mnuResetObjectScale)
            {
                ResetObjectScale();
                return;
            }
            if (sender == mainForm.mnuModelingSplit)
            {
                // mnuModelingSplit calls Split directly, with no mode check in this branch.
                Split();
                return;
            }


            if(sender == mainForm.mnuReverseSubd)
            {
                // Reverse subdivision comes in two variants, with and without smoothing, each its
                // own method.
                ReverseSubdivision();
                return;
            }
            if(sender == mainForm.mnuReverseSubdNoSmooth)
            {
                ReverseSubdivisionNoSmooth();
                return;
            }


            if (sender == mainForm.mnuReferenceSnapNormal)
            {
                // Two reference-snap modes, normal and projection, chosen by item.
                ReferenceSnap_Normal();
                return;
            }
            if (sender == mainForm.mnuReferenceSnapProjection)
            {
                ReferenceSnap_Projection();
                return;
            }

            if (sender == mainForm.mnuAlign_X)
            {
                // Align along X, Y or Z: one method per axis, not an axis argument.
                TransformAlignSubobjectSelection_X();
                return;
            }
            if (sender == mainForm.mnuAlign_Y)
            {
                TransformAlignSubobjectSelection_Y();
                return;
            }
            if (sender == mainForm.mnuAlign_Z)
            {
                TransformAlignSubobjectSelection_Z();
                return;
            }




            if (sender == mainForm.mnuFillBorders)
            {
                // mnuFillBorders is wired to BridgeBorders.
                BridgeBorders();
                return;
            }



            if (sender == mainForm.mnuContextCut)
            {
                // Four contextual cuts: break edges or not, each with an _SNE variant. All four
                // combinations are listed, each calling its own method.
                CutContextuallyNotBreakEdges();
                return;
            }
            if (sender == mainForm.mnuContextCutBreakEdges)
            {
                CutContextuallyBreakEdges();
                return;
            }
            if (sender == mainForm.mnuContextCut_SNE)
            {
                // The _SNE counterparts of the two cuts above, in the same order of not-break then
                // break.
                CutContextuallyNotBreakEdges_SNE();
                return;
            }
            if (sender == mainForm.mnuContextCutBreakEdges_SNE)
            {
                CutContextuallyBreakEdges_SNE();
                return;
            }



            if (sender == mainForm.mnuSpherize)
            {
                // Spherize and relax act on the current selection with no argument.
                SpherizeSelection();
                return;
            }


            if (sender == mainForm.mnuRelaxSelection)
            {
                RelaxSelection();
                return;
            }
            if (sender == mainForm.mnuModelingHideSelection)
            {
                // Hide selected, hide unselected and unhide are three items. Unhide takes no
                // argument, so it does not depend on which hide command ran before.
                HideSelection();
                return;
            }
            if (sender == mainForm.mnuModelingHideUnselected)
            {
                HideUnselected();
                return;
            }

            if (sender == mainForm.mnuModelingUnhideSelection)
            {
                Unhide();
                return;
            }

            if (sender == mainForm.mnuSoftSelectionEnabled)
            {
                // Soft-selection items: the enabled toggle, then surface versus spherical style as
                // two setters, so picking one style needs no toggle of the other.
                ToggleSoftSelection();
                return;
            }
            if (sender == mainForm.mnuSoftSelectionSurface)
            {
                // Surface and spherical are set, not toggled: clicking the active style again
                // calls the same setter again.
                SetSurfaceStyleSoftSelection();
                return;
            }
            if (sender == mainForm.mnuSoftSelectionSpherical)
            {
                SetSphericalStyleSoftSelection();
                return;
            }


            if (sender == mainForm.mnuSoftSelectionAllowCrossingObjects)
            {
                // The three "allow crossing" items, for objects, meshes and shells, each flip
                // their own constraint, so any combination can be set.
                ToggleSoftSelectionObjectConstraint();
                return;
            }
            if (sender == mainForm.mnuSoftSelectionAllowCrossingMeshes)
            {
                ToggleSoftSelectionMeshConstraint();
                return;
            }


            if (sender == mainForm.mnuSoftSelectionAllowCrossingShells)
            {
                ToggleSoftSelectionShellConstraint();
                return;
            }




            if (sender == mainForm.mnuSymmetryEnabled)
            {
                // ToggleSymmetryEnabled is separate from the axis setters further down; toggling
                // does not change the chosen axis from here.
                ToggleSymmetryEnabled();
                return;
            }




            if (sender == mainForm.mnuCombineObjects)
            {

                // Combine, combine-and-flatten, and flatten are separate commands on the selected
                // characters.
                CombineSelectedCharacters();
                return;
            }
            if(sender == mainForm.mnuCombineFlattenObjects)
            {
                CombineFlattenSelectedCharacters();
                return;
            }

            if (sender == mainForm.mnuFlattenObject)
            {
                FlattenSelectedCharacters();
                return;
            }

            if(sender == mainForm.mnuPlaceOnGroundFloor)
            {
                // mnuPlaceOnGroundFloor calls PlaceOnFloorGrid.
                PlaceOnFloorGrid();
                return;
            }






            if (sender == mainForm.mnuResetObjectBase)
            {
                // Base matrix reset for the selected characters; this is not the object-position
                // reset handled earlier.
                ResetSelectedCharacterBaseMatrix();
                return;
            }
            if (sender == mainForm.mnuModelingHideUnselectedCharacters)
            {
                // Hiding unselected characters goes through graphicWindow, while the unhide of the
                // last hidden ones two branches below stays on ModelDesigner.
                graphicWindow.HideUnselectedCharacters();
                return;
            }
            if (sender == mainForm.mnuMainContextMenu)
            {
                // mnuMainContextMenu opens the object selection menus through
                // ShowObjectSelectionMenus.
                ShowObjectSelectionMenus();
                return;
            }
            if (sender == mainForm.mnuUnhideLastHiddenObjects)
            {
                UnhideLastHiddenCharacters();
                return;
            }


            if (sender == mainForm.mnuResetBGImage)
            {
                // Both background-image actions go through setBackgroundImageOp. Reset and delete
                // are separate calls, so resetting does not delete the image.
                setBackgroundImageOp.Reset();
                return;
            }

            if (sender == mainForm.mnuDeleteBGImage)
            {
                setBackgroundImageOp.DeleteBGImage();
                return;
            }







            if (sender == mainForm.mnuCombineMeshes)
            {
                // Mesh-level commands here call Components methods: mnuCombineMeshes calls
                // CombineComponents, and so on.
                CombineComponents();                
                return;
            }
            if (sender == mainForm.mnuFreezeMeshes)
            {
                FreezeComponents();                
                return;
            }
            if (sender == mainForm.mnuUnfreezeMeshes)
            {
                UnfreezeComponents();
                return;
            }
            if (sender == mainForm.mnuUnhideAllMeshes)
            {
                // Unhides all meshes at once; there is no per-mesh unhide item in this block.
                UnhideComponentsAll();
                return;
            }





            if (sender == mainForm.mnuTriangulatePolygon)
            {
                // Polygon topology commands: triangulate, make n-gon, poke, the two self-boolean
                // variants and Turn45FlowPolys. Each is a one-shot call on the current selection.
                TriangulatePolys();
                return;
            }
            if (sender == mainForm.mnuMakeNGon)
            {
                MakeNGon();
                return;
            }
            if (sender == mainForm.mnuPokePolygon)
            {
                PokePolys();
                return;
            }
            if (sender == mainForm.mnuSelfbooleanUnion)
            {
                // Self-boolean union and split are two items, each with its own method.
                SelfBoolean_Union();
                return;
            }
            if (sender == mainForm.mnuSelfbooleanSplit)
            {
                SelfBoolean_Split();
                return;
            }
            if (sender == mainForm.mnuTurn45Flow)
            {
                Turn45FlowPolys();
                return;
            }


            if (sender == mainForm.mnuFlattenPolygon)
            {
                // Flatten, coplanar and orient of the subobject selection. mnuCooplanarSelection
                // keeps the double o in both the item and the method name.
                FlattenSubobjectSelection();
                return;
            }

            if(sender == mainForm.mnuCooplanarSelection)
            {
                CooplanarSubobjectSelection();
                return;
            }

            if (sender == mainForm.mnuOrientSelection)
            {
                OrientSubobjectSelection();
                return;
            }
            if (sender == mainForm.mnuLayOn)
            {
                // Lay-on comes in a full and a position-only variant.
                LayOn();
                return;
            }
            if (sender == mainForm.mnuLayOnPositionOnly)
            {
                LayOnPositionOnly();
                return;
            }
            if (sender == mainForm.mnuRewindPolygon)
            {
                // Rewind has a standard and a _Retopo variant; optimize follows as a separate
                // command.
                RewindPolygons();
                return;
            }
            if (sender == mainForm.mnuRewindPolygon_Retopo)
            {
                RewindPolygons_Retopo();
                return;
            }
            if (sender == mainForm.mnuOptimizePolygon)
            {
                OptimizePolygons();
                return;
            }
            if (sender == mainForm.mnuTurnQuadFlow)
            {
                // Turning quad flow comes without relax here and with relax in the next branch.
                TurnPolygonNoRelaxFlow();
                return;
            }
            if (sender == mainForm.mnuTurnQuadFlowRelax)
            {

                TurnPolygonRelaxFlow();
                return;
            }
            if (sender == mainForm.mnuAlignVertexNormalsToPolygonAverageNormal)
            {
                AlignVertexNormalsToPolygonAverageNormal();
                return;
            }
            if (sender == mainForm.mnuConcaveQuad)
            {
                // Concave and convex polygon commands, not to be confused with the concave and
                // convex selection items earlier.
                ConcavePolygons();
                return;
            }
            if (sender == mainForm.mnuConvexQuad)
            {
                ConvexPolygons();
                return;
            }
            if (sender == mainForm.mnuBridgePolygons)
            {
                BridgePolygons();
                return;
            }
            if (sender == mainForm.mnuUnchamferPolygons)
            {
                // Unchamfer, ridge flip and patch copy are one-shot commands.
                UnchamferPolygons();
                return;
            }
            if (sender == mainForm.mnuRidge)
            {
                // mnuRidge calls FlipPolygonRidgeSelections.
                FlipPolygonRidgeSelections();
                return;
            }
            if (sender == mainForm.mnuCopyPolygonPatch)
            {
                CopyPolygonPatch();
                return;
            }
            if (sender == mainForm.mnuDivideNGon)
            {
                // mnuDivideNGon calls QuadTriPolys.
                QuadTriPolys();
                return;
            }
            if (sender == mainForm.mnuSelectPolygonsWithOverlapFaces)
            {
                // Two polygon selectors placed among the polygon edits: overlapping faces and
                // retopo-rewindable polygons.
                SelectPolysWithOverlapFaces();
                return;
            }
            if(sender == mainForm.mnuSelectPolygonsRetopoRewindable)
            {
                SelectPolysRetopoRewindable();
                return;
            }


            if (sender == mainForm.mnuProjectPolygonSelectionBack)
            {
                // The polygon selection is projected back or front, each with its own method.
                ProjectPolygonSelectionBack();
                return;
            }
            if (sender == mainForm.mnuProjectPolygonSelectionFront)
            {
                ProjectPolygonSelectionFront();
                return;
            }


            if(sender == mainForm.mnuEdgeLoopRelax)
            {
                // Three loop-relax variants: standard, custom and mid-position. The "Advanced"
                // item maps to LoopRelax_Custom.
                LoopRelax();
                return;
            }
            if(sender == mainForm.mnuEdgeLoopRelaxAdvanced)
            {
                LoopRelax_Custom();
                return;
            }

            if (sender == mainForm.mnuEdgeLoopRelaxMidPos)
            {
                LoopRelax_MidPos();
                return;
            }



            if (sender == mainForm.mnuLoopTidyStandard)
            {
                // Loop tidy has standard, mid-position and advanced variants, parallel to loop
                // relax but calling different methods.
                LoopTidyStandard();                
                return;
            }
            if (sender == mainForm.mnuLoopTidyMidPosition)
            {
                LoopTidyMidPosition();
                return;
            }
            if (sender == mainForm.mnuLoopTidyAdvanced)
            {
                LoopTidyAdvanced();
                return;
            }




            if (sender == mainForm.mnuEdgeCurveLoop)
            {
                // Curve, space and the four spin commands. Each spin direction has a plain and a
                // relax variant.
                CurveLoop();
                return;
            }
            if (sender == mainForm.mnuEdgeSpaceLoop)
            {
                SpaceLoop();
                return;
            }
            if (sender == mainForm.mnuSpinEdgeCW)
            {
                // Clockwise spin, plain; the relax variant follows.
                SpinEdgeCW();
                return;
            }

            if (sender == mainForm.mnuSpinEdgeCWRelax)
            {
                SpinEdgeCWRelax();
                return;
            }
            if (sender == mainForm.mnuSpinEdgeCCW)
            {
                // Counter-clockwise spin, plain; the relax variant follows.
                SpinEdgeCCW();
                return;
            }
            if (sender == mainForm.mnuSpinEdgeCCWRelax)
            {
                SpinEdgeCCWRelax();
                return;
            }
            if (sender == mainForm.mnuHardenEdge)
            {
                // Harden, soften and clear act on edge flags. Clearing is its own command, not a
                // toggle of the other two.
                HardenSelectedEdges();
                return;
            }
            if (sender == mainForm.mnuSoftenEdges)
            {
                SoftenSelectedEdges();
                return;
            }
            if (sender == mainForm.mnuClearEdgeHardenSoftenFlags)
            {
                ClearEdgeHardenSoftenFlag();
                return;
            }
            if(sender == mainForm.mnuStraightenEdges)
            {
                // Straighten edges, then the spline-from-edges commands. Opened and closed
                // versions sit apart, split by the two UV-seam items.
                StraightenEdges();
                return;
            }
            if (sender == mainForm.mnuCreateSplineFromEdgesOpened)
            {
                CreateOpenedSplineFromEdges();
                return;
            }
            if (sender == mainForm.mnuConvertSelectedEdgesToUVSeams)
            {
                // Converting edges to UV seams and removing seams are two items with their own
                // methods.
                ConvertEdgeSelectionToUVSeams();
                return;
            }
            if (sender == mainForm.mnuRemoveUVSeamFromSelectedEdges)
            {
                RemoveUVSeamsFromEdgeSelection();
                return;
            }
            if (sender == mainForm.mnuCreateSplineFromEdgesClosed)
            {
                // Closed counterpart of CreateOpenedSplineFromEdges above.
                CreateClosedSplineFromEdges();
                return;
            }
            if (sender == mainForm.mnuCreateSplinesFromSelectedEdges)
            {
                // Splines from selected edges come as a plain call and an _Individual variant,
                // plus a transform-spline variant in the next branch but one.
                CreateSplinesFromEdges();
                return;
            }
            if (sender == mainForm.mnuCreateSplinesFromSelectedEdgesIndividual)
            {
                CreateSplinesFromEdges_Individual();
                return;
            }
            if (sender == mainForm.mnuCreateSplineFromEdgesTransform)
            {
                CreateTransformSplinesFromEdges();
                return;
            }
            if (sender == mainForm.mnuLoopInsert)
            {

                // Loop insert and cap hole each come as a default version with no dialog in the
                // name and an options version.
                RingConnectDefault();
                return;
            }
            if(sender == mainForm.mnuLoopInsertWithOptions)
            {
                RingConnect();
                return;
            }
            if (sender == mainForm.mnuCapHoleSimple)
            {
                // The plain cap item calls CapHoleDefault, while the options item calls CapHole.
                CapHoleDefault();
                return;
            }
            if (sender == mainForm.mnuCapHoleOptions)
            {
                CapHole();
                return;
            }
            if (sender == mainForm.mnuCollapseLoopEdges)
            {
                // Collapsing loop and ring edges calls WeldLoopEdges and WeldRingEdges, named as
                // welds.
                WeldLoopEdges();
                return;
            }
            if (sender == mainForm.mnuCollapseRingEdges)
            {
                WeldRingEdges();
                return;
            }
            if (sender == mainForm.mnuBridgeEdges)
            {
                BridgeSelectedEdges();
                return;
            }
            if (sender == mainForm.mnuCutEdges)
            {
                // Edge cuts come plain, by a 3D spline, or by a spline in camera view.
                CutEdges();
                return;
            }
            if(sender == mainForm.mnuEdgeCutBySpline)
            {
                CutEdgesBySpline3D();
                return;
            }
            if(sender == mainForm.mnuEdgeCutBySplineCamera)
            {
                CutEdgesBySplineCamera();
                return;
            }


            if (sender == mainForm.mnuBreakEdge)
            {
                // Break edge and the topological symmetry calculation follow.
                BreakEdge();
                return;
            }
            // Two items, mnuCalculateSymmetryByEdges and
            // mnuCalculateSymmetryTopologicallyFromEdge, share this one call, so either click runs
            // the same calculation.
            if (sender == mainForm.mnuCalculateSymmetryByEdges || sender == mainForm.mnuCalculateSymmetryTopologicallyFromEdge)
            {
                CalculateSymmetryTopologicallyFromEdge();
                return;
            }
            if (sender == mainForm.mnuFillJiggedBorderEdges)
            {
                // mnuFillJiggedBorderEdges calls FillOpenEdgeGap.
                FillOpenEdgeGap();
                return;
            }
            if (sender == mainForm.mnuQuadCap)
            {
                QuadCap();
                return;
            }
            if (sender == mainForm.mnuMoveByLastMeasurement)
            {
                // Moves by the last measurement: the full version here, then X, Y and Z alone,
                // then the XY, YZ and ZX planes. Each has its own method, so no axis mask is built
                // in this dispatcher.
                MoveByLastMeasurement();
                return;
            }

            if(sender == mainForm.mnuMoveByLastMeasurementX)
            {
                // Single-axis variants of the measurement move.
                MoveByLastMeasurementX();
                return;
            }
            if (sender == mainForm.mnuMoveByLastMeasurementY)
            {
                MoveByLastMeasurementY();
                return;
            }
            if (sender == mainForm.mnuMoveByLastMeasurementZ)
            {
                MoveByLastMeasurementZ();
                return;
            }

            if (sender == mainForm.mnuMoveByLastMeasurementXY)
            {
                // Two-axis variants; the plane names follow XY, YZ, ZX order.
                MoveByLastMeasurementXY();
                return;
            }
            if (sender == mainForm.mnuMoveByLastMeasurementYZ)
            {
                MoveByLastMeasurementYZ();
                return;
            }
            if (sender == mainForm.mnuMoveByLastMeasurementZX)
            {
                MoveByLastMeasurementZX();
                return;
            }






            if (sender == mainForm.mnuCollapseVertices)
            {
                // Vertex welds: mnuCollapseVertices calls WeldVertices, mnuAllPurposeWeld
                // activates the all-purpose weld, and nearest-vertex and two-loop welds have their
                // own items.
                WeldVertices();
                return;
            }
            if (sender == mainForm.mnuAllPurposeWeld)
            {
                ActivateAllpurposeWeld();
                return;
            }
            if (sender == mainForm.mnuWeldVerticesNearest)
            {
                WeldNearestSelectedVertices();
                return;
            }
            if (sender == mainForm.mnuWeld2Loops)
            {
                // mnuWeld2Loops calls BridgeWeld.
                BridgeWeld();
                return;
            }
            if (sender == mainForm.mnuCutVertex)
            {
                // mnuCutVertex calls ConnectVertices.
                ConnectVertices();
                return;
            }


            if (sender == mainForm.mnuRestoreLatticeVertexPosition)
            {
                // Lattice vertex position: restore and smooth are separate commands.
                RestoreLatticeVertexPosition();
                return;
            }
            if (sender == mainForm.mnuSmoothLatticeVertexPosition)
            {
                SmoothLatticeVertexPosition();
                return;
            }

            if (sender == mainForm.mnuRemoveIsolatedVertices)
            {
                // Remove isolated vertices, even spacing, and the two vertex-normal commands are
                // one-shot calls.
                RemoveIsolatedVertices();
                return;
            }
            if (sender == mainForm.mnuEvenVertexSpacing)
            {
                EvenVertexSpacing();
                return;
            }
            if (sender == mainForm.mnuSmoothVertexNormal)
            {
                SmoothVertexNormal();
                return;
            }
            if (sender == mainForm.mnuTransferVertexNormal)
            {
                // The normal transfer sits beside the normal smoothing; neither passes a source or
                // target from here.
                TransferVertexNormal();
                return;
            }



            if (sender == mainForm.mnuNaturalizeSplineWhole)
            {
                // Spline naturalize, whole or only the selected points. The automatic versions
                // that run during transforms are the property toggles near the end.
                NaturalizeSplineWhole();
                return;
            }
            if (sender == mainForm.mnuNaturalizeSplineSelectedPoints)
            {
                NaturalizeSplineSelectedPoints();
                return;
            }

            if (sender == mainForm.mnuModelingToggleSplineType)
            {
                // Spline edits: type toggle, open at selected, split, reverse order and the
                // tangent zeroing commands.
                ToggleSplineType();
                return;
            }
            if (sender == mainForm.mnuModelingOpenSplineAtSelected)
            {
                OpenClosedCurve();
                return;
            }
            if (sender == mainForm.mnuSplitSpline)
            {
                // mnuSplitSpline calls BreakCurve.
                BreakCurve();
                return;
            }
            if (sender == mainForm.mnuModelingReverseSplineOrder)
            {
                ReverseCurveOrder();
                return;
            }
            if (sender == mainForm.mnuModelingZeroInTangent)
            {
                // In, out, and both tangents zeroed, each its own call. The method names spell
                // "Tagent".
                ZeroInTagent();
                return;
            }
            if (sender == mainForm.mnuModelingZeroOutTangent)
            {
                ZeroOutTagent();
                return;
            }
            if (sender == mainForm.mnuZeroTangents)
            {
                ZeroInOutTagent();
                return;
            }

            if (sender == mainForm.mnuJointSpline)
            {
                // mnuJointSpline calls JoinSplines.
                JoinSplines();
                return;
            }

            if (sender == mainForm.mnuModelingCopyCurve)
            {
                // Copy and paste of a curve are separate clicks, so pasting with nothing copied is
                // left to PasteCurve.
                CopyCurve();
                return;
            }
            if (sender == mainForm.mnuModelingPasteCurve)
            {
                PasteCurve();
                return;
            }

            if (sender == mainForm.mnuModelingObjectList)
            {
                // Opens the object list tool, the counterpart of the mesh list tool opened further
                // down.
                OpenObjectListTool();
                return;
            }






            if (sender == mainForm.mnuCreateBox)
            {
                // Eight primitive kinds are each listed twice: a Create call here, and an
                // Open...Tool call in the second run below. mnuCreateNPolygon maps to CreateNGon.
                CreateBox();
                return;
            }
            if (sender == mainForm.mnuCreatePlane)
            {
                CreatePlane();
                return;
            }
            if (sender == mainForm.mnuCreateSphere)
            {
                CreateSphere();
                return;
            }
            if (sender == mainForm.mnuCreateGeoSphere)
            {
                CreateGeoSphere();
                return;
            }
            if (sender == mainForm.mnuCreateCylinder)
            {
                CreateCylinder();
                return;
            }
            if (sender == mainForm.mnuCreateTorus)
            {
                CreateTorus();
                return;
            }
            if (sender == mainForm.mnuCreateNPolygon)
            {
                CreateNGon();
                return;
            }
            if (sender == mainForm.mnuCreateText)
            {
                // Last of the direct creates; the tool-opening variants of the same eight kinds
                // follow.
                CreateText();
                return;
            }
            if (sender == mainForm.mnuOpenBoxTool)
            {
                // Tool variants of the primitives, in the same order as the direct creates above.
                OpenBoxTool();
                return;
            }
            if (sender == mainForm.mnuOpenPlaneTool)
            {
                OpenPlaneTool();
                return;
            }
            if (sender == mainForm.mnuOpenSphereTool)
            {
                OpenSphereTool();
                return;
            }
            if (sender == mainForm.mnuOpenGeoSphereTool)
            {
                OpenGeoSphereTool();
                return;
            }
            if (sender == mainForm.mnuOpenCylinderTool)
            {
                OpenCylinderTool();
                return;
            }
            if (sender == mainForm.mnuOpenTorusTool)
            {
                OpenTorusTool();
                return;
            }
            if (sender == mainForm.mnuOpenNPolygonTool)
            {
                // mnuOpenNPolygonTool opens the NGon tool, matching CreateNGon above.
                OpenNGonTool();
                return;
            }
            if (sender == mainForm.mnuOpenTextTool)
            {
                OpenTextTool();
                return;
            }


            if(sender == mainForm.mnuSavePrimitiveSettings)
            {
                // Save and load of default primitive settings are separate commands; loading does
                // not save first.
                SavePrimitiveSettingsAsDefault();
                return;
            }
            if (sender == mainForm.mnuLoadPrimitiveSettings)
            {
                LoadDefaultPrimitiveSettings();
                return;
            }



            if (sender == mainForm.mnuCreateSpline)
            {
                // Tools for splines, background images, the boolean stack, terrain, measuring and
                // the pivot, each opened by its own method.
                OpenSplineCreateTool();
                return;
            }
            if (sender == mainForm.mnuCreateBGImage)
            {
                OpenBGImageTool();
                return;
            }
            if (sender == mainForm.mnuBooleanStack)
            {
                OpenBooleanStackTool();
                return;
            }
            if (sender == mainForm.mnuCreateTerrain)
            {
                OpenTerrainCreateTool();
                return;
            }
            if (sender == mainForm.mnuMeasureTool)
            {
                OpenMeasureTool();
                return;
            }
            if (sender == mainForm.mnuPivotTool)
            {
                OpenPivotTool();
                return;
            }
            if (sender == mainForm.mnuMeshList)
            {
                // Mesh tools: list, shell, replace, bake maps, boolean, UV deform and symmetry,
                // each opened through an OpenComponent... method.
                OpenComponentListTool();
                return;
            }
            if (sender == mainForm.mnuMeshShell)
            {
                OpenComponentShellTool();
                return;
            }
            if (sender == mainForm.mnuMeshReplace)
            {
                OpenComponentReplaceTool();
                return;
            }
            if (sender == mainForm.mnuBakeMaps)
            {
                OpenComponentBakeMapsTool();
                return;
            }
            if (sender == mainForm.mnuMeshBoolean)
            {
                OpenComponentBooleanTool();
                return;
            }
            if (sender == mainForm.mnuMeshUVDeform)
            {
                OpenComponentUVDeformTool();
                return;
            }
            if (sender == mainForm.mnuMeshSymmetry)
            {
                OpenComponentSymmetryTool();
                return;
            }




            if (sender == mainForm.mnuPolygonSlice)
            {
                // Polygon tools. mnuPolygonBevel calls OpenPolygonBelvelTool, spelled as declared.
                OpenPolygonSliceTool();
                return;
            }
            if (sender == mainForm.mnuPolygonBevel)
            {
                OpenPolygonBelvelTool();
                return;
            }
            if (sender == mainForm.mnuPolygonExtrude)
            {
                OpenPolygonExtrudeTool();
                return;
            }
            if (sender == mainForm.mnuPolygonInset)
            {
                OpenPolygonInsetTool();
                return;
            }
            if (sender == mainForm.mnuPolygonHinge)
            {
                OpenPolygonHingeTool();
                return;
            }
            if (sender == mainForm.mnuPolygonChamfer)
            {
                OpenPolygonChamferTool();
                return;
            }
            if (sender == mainForm.mnuPolygonGroup)
            {
                OpenPolygonGroupTool();
                return;
            }
            if (sender == mainForm.mnuPolygonSmoothGroup)
            {
                OpenPolygonSmoothGroupTool();
                return;
            }
            if (sender == mainForm.mnuPolygonMaterial)
            {
                // mnuPolygonMaterial opens the material tool and mnuPolygonUVMap the UV unwrap
                // tool; their names differ from the item names.
                OpenMaterialTool();
                return;
            }
            if (sender == mainForm.mnuPolygonUVMap)
            {
                OpenUVUnwrapTool();
                return;
            }
            if (sender == mainForm.mnuPolygonSubdivision)
            {
                OpenPolygonSubdivisionTool();
                return;
            }
            if (sender == mainForm.mnuPolygonCut)
            {
                OpenPolygonCutTool();
                return;
            }


            if (sender == mainForm.mnuPushPull)
            {
                // Push-pull and its variant are started on streamLineEngine, not on ModelDesigner.
                // The variant calls the Overlap tool.
                streamLineEngine.ActivatePushPullStreamLineTool();
                return;
            }

            if (sender == mainForm.mnuPushPullVariant)
            {
                streamLineEngine.ActivatePushPullOverlapStreamLineTool();
                return;
            }



            if (sender == mainForm.mnuEdgeExtrude)
            {
                // Edge tools: extrude, bridge holes, connect, chamfer, subd select and subd
                // crease. The crease method is spelled OpenEdgeCreseSubdTool.
                OpenEdgeExtrudeTool();
                return;
            }
            if (sender == mainForm.mnuEdgeBridgeHoles)
            {
                OpenEdgeBridgeHolesTool();
                return;
            }
            if (sender == mainForm.mnuEdgeConnect)
            {
                OpenEdgeConnectTool();
                return;
            }
            if (sender == mainForm.mnuEdgeChamfer)
            {
                OpenEdgeChamferTool();
                return;
            }
            if (sender == mainForm.mnuEdgeSubDSelect)
            {
                OpenEdgeSubDSelectTool();
                return;
            }
            if (sender == mainForm.mnuEdgeCreaseSubd)
            {
                OpenEdgeCreseSubdTool();
                return;
            }


            if (sender == mainForm.mnuRetopo)
            {
                // Retopo opens through ModelDesigner, while draw-mesh, brushes and local-tweak
                // start stream-line tools on streamLineEngine.
                OpenRetopoTool();
                return;
            }
            if (sender == mainForm.mnuDrawMesh)
            {
                streamLineEngine.ActivateDrawMeshStreamLineTool();
                return;
            }
            if (sender == mainForm.mnuBrushes)
            {
                streamLineEngine.ActivateBrushesStreamLineTool();
                return;
            }
            if (sender == mainForm.mnuLocalTweak)
            {
                streamLineEngine.ActivateLocalTweakStreamLineTool();
                return;
            }

            if (sender == mainForm.mnuEdgePathSelect)//Path tool
            {
                OpenEdgePathSelectTool();
                return;
            }


            if (sender == mainForm.mnuEdgeCut)
            {
                // The edge cut tool is separate from the one-shot CutEdges command handled
                // earlier.
                OpenEdgeCutTool();
                return;
            }







            if (sender == mainForm.mnuVertexWeld)
            {
                // Vertex tools start here, each opened by its own method with no argument.
                OpenVertexWeldTool();
                return;
            }
            if (sender == mainForm.mnuVertexChamfer)
            {
                OpenVertexChamferTool();
                return;
            }
            
            if (sender == mainForm.mnuVertexTweak)
            {
                OpenVertexTweakTool();
                return;
            }
            if (sender == mainForm.mnuVertexAlign)
            {
                OpenVertexAlignTool();
                return;
            }
            if (sender == mainForm.mnuSubobjectGroup)
            {
                // mnuSubobjectGroup opens the subobject group tool from inside the vertex block.
                OpenSubobjectGroupTool();
                return;
            }

            if (sender == mainForm.mnuVertexCreateInsert)
            {
                OpenVertexCreateTool();
                return;
            }
            if (sender == mainForm.mnuVertexSimplify)
            {
                OpenVertexSimplifyTool();
                return;
            }
            if (sender == mainForm.mnuVertexHeight)
            {
                OpenVertexHeightTool();
                return;
            }
            if (sender == mainForm.mnuVertexSplineModify)
            {
                // Spline-modify vertex tools: full, rig, simple, taper and twist. Each has its own
                // opener.
                OpenVertexSplineModifyTool();
                return;
            }
            if (sender == mainForm.mnuVertexSplineRig)//rigging tool.
            {
                OpenVertexSplineRigTool();
                return;
            }
            if (sender == mainForm.mnuVertexSplineModifySimple)
            {
                OpenVertexSplineModifySimpleTool();
                return;
            }
            if (sender == mainForm.mnuVertexSplineModify_Taper)
            {
                OpenVertexSplineModifyTaperTool();
                return;
            }
            if (sender == mainForm.mnuVertexSplineModify_Twist)
            {
                OpenVertexSplineModifyTwistTool();
                return;
            }
            if (sender == mainForm.mnuVertexNormal)
            {
                // Normal, copy-shape, color and symmetry-calculation vertex tools.
                OpenVertexNormalTool();
                return;
            }
            if (sender == mainForm.mnuVertexCopyShape)
            {
                OpenVertexCopyShapeTool();
                return;
            }
            if (sender == mainForm.mnuVertexColor)
            {

                OpenVertexColorTool();
                return;
            }

            if (sender == mainForm.mnuVertexCalculateSymmetry)
            {
                OpenVertexCalculateSymmetryTool();
                return;
            }

            if (sender == mainForm.mnuModelingSplineAdd)
            {
                // Spline vertex tools: add, insert, tweak, tangent, flip, snap, lathe and its
                // simple variant, slide, tube and loft. mnuModelingSplineTweak opens the
                // quick-move tool.
                OpenSplineVertexAddTool();
                return;
            }
            if (sender == mainForm.mnuModelingSplineInsert)
            {
                OpenSplineVertexInsertTool();
                return;
            }
            if (sender == mainForm.mnuModelingSplineTweak)
            {
                OpenSplineVertexQuickMoveTool();
                return;
            }
            if (sender == mainForm.mnuModelingSplineTangent)
            {
                OpenSplineVertexTangentTool();
                return;
            }
            if (sender == mainForm.mnuModelingSplineFlip)
            {
                OpenSplineVertexFlipTool();
                return;
            }
            if (sender == mainForm.mnuModelingSplineSnap)
            {
                OpenSplineVertexSnapTool();
                return;
            }
            if (sender == mainForm.mnuModelingSplineLathe)
            {
                OpenSplineVertexLatheTool();
                return;
            }
            if (sender == mainForm.mnuModelingSplineLatheSimple)
            {
                OpenSplineVertexLatheSimpleTool();
                return;
            }
            if (sender == mainForm.mnuModelingSplineSlide)
            {
                OpenSplineVertexSlideTool();
                return;
            }
            if (sender == mainForm.mnuModelingSplineTube)
            {
                OpenSplineVertexTubeTool();
                return;
            }
            if (sender == mainForm.mnuModelingSplineLoft)
            {
                OpenSplineVertexLoftTool();
                return;
            }


            if (sender == mainForm.mnuShowEdgesOnUnselected)
            {
                // Edge visibility on unselected and on frozen objects are two independent toggles.
                ToggleUnselectedEdgeVisibility();
                return;
            }
            if (sender == mainForm.mnuShowEdgesOnFrozen)
            {
                ToggleFrozenEdgeVisibility();
                return;
            }


            if (sender == mainForm.mnuModelingWireFrame)
            {
                // Wireframe, shaded and shaded-plus-wireframe are set directly. CycleShading steps
                // through the modes without being told which one comes next.
                SetWireFrameRendering();
                return;
            }
            if (sender == mainForm.mnuModelingShaded)
            {
                SetShadedRendering();
                return;
            }
            if (sender == mainForm.mnuModelingShadedPlusWireFrame)
            {
                SetShadedAndWireFrameRendering();
                return;
            }
            if (sender == mainForm.mnuModelingCycleShading)
            {
                CycleShading();
                return;
            }
            if (sender == mainForm.mnuModelingCullBackFacing)
            {
                // Culling: back, none and front are set by three separate methods, so choosing one
                // is not a toggle.
                SetBackCullingRenderMode();
                return;
            }
            if (sender == mainForm.mnuModelingCullNone)
            {
                SetNoneCullingRenderMode();
                return;
            }
            if (sender == mainForm.mnuModelingCullFrontFacing)
            {
                SetFrontCullingRenderMode();
                return;
            }
            if (sender == mainForm.mnuNormalEdges)
            {
                // Edge style setters come in pairs: a plain call, and an All call that, by its
                // name, targets every object. Normal, sharp and smooth each have both.
                SetNormalEdgeStyle();
                return;
            }
            if (sender == mainForm.mnuNormalEdgesAll)
            {

                SetNormalEdgeStyleAll();
                return;
            }
            if (sender == mainForm.mnuSharpEdges)
            {
                SetSharpEdgeStyle();
                return;
            }
            if (sender == mainForm.mnuSharpEdgesAll)
            {
                SetSharpEdgeStyleAll();
                return;
            }
            if (sender == mainForm.mnuSmoothEdges)
            {
                SetSmoothEdgeStyle();
                return;
            }
            if (sender == mainForm.mnuSmoothEdgesAll)
            {
                SetSmoothEdgeStyleAll();
                return;
            }


            if (sender == mainForm.mnuModelingToggleHardSoftEdges)
            {
                // Sharp and smooth rendering toggles, for the selection and for all objects.
                ToggleSharpSmoothRendering();
                return;
            }
            if (sender == mainForm.mnuModelingToggleHardSoftEdgesAll)
            {
                ToggleSharpSmoothRenderingAllObjects();
                return;
            }
            if (sender == mainForm.mnuModelingToggleNormalHardEdges)
            {
                // The normal/sharp edge-style toggle comes in six forms: plain, All, hard-surface
                // only, All hard-surface only, organic only, and All organic only.
                ToggleNormalSharpEdgeStyle();
                return;
            }


            if (sender == mainForm.mnuModelingToggleNormalHardEdgesAll)
            {
                ToggleNormalSharpEdgeStyleAll();
                return;
            }


            if (sender == mainForm.mnuModelingToggleNormalHardEdgesHardSurface)
            {
                // Hard-surface-only variants, single and All.
                ToggleNormalSharpEdgeStyle_HardSurfaceObjectOnly();
                return;
            }
            if (sender == mainForm.mnuModelingToggleNormalHardEdgesAllHardSurface)
            {
                ToggleNormalSharpEdgeStyleAll_HardSurfaceObjectOnly();
                return;
            }

            if (sender == mainForm.mnuModelingToggleNormalHardEdgesOrganic)
            {
                // Organic-only variants, single and All.
                ToggleNormalSharpEdgeStyle_OrganicObjectOnly();
                return;
            }
            if (sender == mainForm.mnuModelingToggleNormalHardEdgesAllOrganic)
            {
                ToggleNormalSharpEdgeStyleAll_OrganicObjectOnly();
                return;
            }




            if (sender == mainForm.mnuModelingToggleTextureVisible)
            {
                // Texture visibility, for the selection and for all objects.
                ToggleShowHideTexture();
                return;
            }

            if (sender == mainForm.mnuModelingToggleTextureVisibleAll)
            {
                ToggleShowHideTextureAllObjects();
                return;
            }

            if (sender == mainForm.mnuModelingToggleEdgeColor)
            {
                // Edge color and gray back faces are toggles with no check mark written here.
                ToggleEdgeColor();
                return;
            }

            if (sender == mainForm.mnuModelingBackFaceInGray)
            {
                ToggleBackFaceColor();
                return;
            }



            if(sender == mainForm.mnuRenderInstancesInInstanceMaterial)
            {
                // Instance material rendering is toggled through ToggleUsingInstanceMaterial.
                ToggleUsingInstanceMaterial();
                return;
            }


            if (sender == mainForm.mnuSaveTransform)
            {
                // The four transform items go to transformManager: save, align to the saved one,
                // save to list, load list. Aligning before any save is left to transformManager to
                // handle.
                transformManager.SaveTransform();
                return;
            }
            if (sender == mainForm.mnuAlignToSavedTransform)
            {
                transformManager.AlignToSavedTransform();
                return;
            }
            if (sender == mainForm.mnuSaveTransformToList)
            {
                transformManager.SaveTransformToList();
                return;
            }
            if (sender == mainForm.mnuLoadTransformList)
            {
                transformManager.LoadTransformList();
                return;
            }




            if (sender == mainForm.mnuEdgesInsidePolygonSelection)
            {
                // Edge selections from a polygon selection: inside, in, on the border, and hard
                // edges on it. "Inside" and "in" are different calls.
                SelectEdgesInsidePolygonSelection();
                return;
            }
            if (sender == mainForm.mnuEdgesInPolygonSelection)
            {
                SelectEdgesInPolygonSelection();
                return;
            }

            if (sender == mainForm.mnuEdgesOnPolygonSelectionBorder)
            {
                SelectEdgesOnPolygonSelectionBorder();
                return;
            }
            if (sender == mainForm.mnuSelectHardEdgesOnPolygonSelection)
            {
                SelectHardEdgesOnPolygonSelection();
                return;
            }





            if (sender == mainForm.mnuVerticesInsidePolygonSelection)
            {
                // Vertex selections from a polygon selection: inside, in, and on border.
                SelectVerticesInsidePolygonSelection();
                return;
            }
            if (sender == mainForm.mnuVerticesInPolygonSelection)
            {
                SelectVerticesInPolygonSelection();
                return;
            }


            if (sender == mainForm.mnuVerticesOnPolygonSelectionBorder)
            {
                SelectVerticesOnPolygonSelectionBorder();
                return;
            }
            if (sender == mainForm.mnuPolygonsInsideEdgeSelection)
            {
                // From an edge selection: polygons inside it, vertices inside it, and vertices by
                // it.
                SelectPolygonsInsideEdgeSelection();
                return;
            }
            if (sender == mainForm.mnuVerticesInsideEdgeSelection)
            {
                SelectVerticesInsideEdgeSelection();
                return;
            }
            if (sender == mainForm.mnuVerticesBySelectedEdges)
            {
                SelectVerticesByEdgeSelection();
                return;
            }


            if (sender == mainForm.mnuCreateInstance)
            {
                // mnuCreateInstance calls CreateInstance_Advanced. Spline, mirror, directional
                // array and radial follow, with mnuCreateInstance_Circle mapped to the _Radial
                // method.
                CreateInstance_Advanced();
                return;
            }
            if (sender == mainForm.mnuCreateInstance_Spline)
            {
                CreateInstance_Spline();
                return;
            }
            if (sender == mainForm.mnuCreateInstance_Mirror)
            {
                CreateInstance_Mirror();
                return;
            }
            if (sender == mainForm.mnuCreateInstance_DirectionalArray)
            {
                CreateInstance_DirectionalArray();
                return;
            }


            if (sender == mainForm.mnuCreateInstance_Circle)
            {
                // Circle item, radial method.
                CreateInstance_Radial();
                return;
            }

            if (sender == mainForm.mnuCreateInstantInstance)
            {
                // Quick instance commands: instant, then mirror instances per axis. The plain
                // mnuCreateMirrorInstance item is the X one.
                CreateInstantInstance();
                return;
            }
            if (sender == mainForm.mnuCreateMirrorInstance)
            {
                CreateMirrorInstance_X();
                return;
            }
            if (sender == mainForm.mnuCreateMirrorInstanceY)
            {
                CreateMirrorInstance_Y();
                return;
            }
            if (sender == mainForm.mnuCreateMirrorInstanceZ)
            {
                CreateMirrorInstance_Z();
                return;
            }


            if (sender == mainForm.mnuUpdateMirrorInstance)
            {
                // Updates an existing mirror instance on demand; the real-time option near the top
                // is a separate toggle.
                UpdateMirrorInstance();
                return;
            }

            if (sender == mainForm.mnuDeinstance)
            {
                // Deinstance, replacing the instance source, and two object-replacement commands.
                Deinstance();
                return;
            }
            if (sender == mainForm.mnuReplaceInstanceSource)
            {
                ReplaceInstanceSource();
                return;
            }
            if (sender == mainForm.mnuReplaceObjects)
            {
                ReplaceObjects();
                return;
            }
            if (sender == mainForm.mnuReplaceObjectsByInstances)
            {
                ReplaceObjectsByInstance();
                return;
            }
            if (sender == mainForm.mnuCreateVertexSoftSelectionFromSplines)
            {
                // mnuCreateVertexSoftSelectionFromSplines sits among the instance items but calls
                // a soft-selection method.
                CreateVertexSoftSelectionFromSplines();
                return;
            }
            if (sender == mainForm.mnuInstanceOpt)
            {
                // mnuInstanceOpt calls SetInstanceOptions.
                SetInstanceOptions();
                return;
            }

            if (sender == mainForm.mnuSelectInstances)
            {
                // Selection by object kind: instances, their source, and all mesh, instance,
                // camera, guide-line, lattice or spline objects. Each kind has its own selector.
                SelectInstances();
                return;
            }
            if (sender == mainForm.mnuSelectInstanceSource)
            {
                SelectInstanceSource();
                return;
            }
            if (sender == mainForm.mnuSelectAllMeshObjects)
            {
                SelectAllMeshCharacters();
                return;
            }
            if (sender == mainForm.mnuSelectAllInstanceObjects)
            {
                SelectAllInstanceCharacters();
                return;
            }
            if (sender == mainForm.mnuSelectAllCameraObjects)
            {
                SelectAllCameraCharacters();
                return;
            }
            if (sender == mainForm.mnuSelectAllGuideLineObjects)
            {
                SelectAllGuideLineCharacters();
                return;
            }
            if (sender == mainForm.mnuSelectAllLatticeObjects)
            {
                SelectAllLatticeCharacters();
                return;
            }
            if(sender == mainForm.mnuSelectAllSplineObjects)
            {
                SelectAllSplineCharacters();
                return;
            }



            if (sender == mainForm.mnuAttachDetachCamera)
            {
                // Camera commands: attach or detach as one toggle-style call, and add camera.
                AttachOrDetachCamera();
                return;
            }
            if (sender == mainForm.mnuAddCamera)
            {
                AddCamera();
                return;
            }
            if(sender == mainForm.mnuWorkplaneAsInputSpace)
            {
                // Workplane as input space is toggled on transformManager, not on ModelDesigner.
                transformManager.ToggleUseWorkplaneAsInputSpace();
                return;
            }

            if (sender == mainForm.mnuWorkPlaneVisible)
            {
                // Workplane visibility and unlock are separate commands.
                ToggleWorkPlaneVisibility();
                return;
            }

            if (sender == mainForm.mnuUnlockWorkPlane)
            {
                UnlockWorkPlane();
                return;
            }





            if (sender == mainForm.mnuAlignWorkPlaneToSelection)
            {
                // Aligning the workplane to the selection; the offset-matrix commands follow.
                AlignWorkPlaneToSelection();
                return;
            }

            if (sender == mainForm.mnuAssignWorkplaneFreeSpaceToManipulatorSpace)
            {
                // The workplane offset matrix is assigned in full, by position only, or by
                // orientation only, and reset by its own item.
                AssignWorkplaneOffsetMatrix();
                return;
            }
            if (sender == mainForm.mnuAssignWorkplaneFreeSpaceToManipulatorSpacePosition)
            {
                AssignWorkplaneOffsetMatrixPositionOnly();
                return;
            }
            if (sender == mainForm.mnuAssignWorkplaneFreeSpaceToManipulatorSpaceOrientation)
            {
                AssignWorkplaneOffsetMatrixOrientationOnly();
                return;
            }

            if (sender == mainForm.mnuResetWorkplaneFreeSpace)
            {
                ResetWorkplaneOffsetMatrix();
                return;
            }
 

            if (sender == mainForm.mnuAlignWorkPlaneToTransformXY)
            {
                // Workplane alignment covers three sources times three planes: saved transform,
                // world, and current transform, each with XY, YZ and ZX. Nine methods, one per
                // item.
                AlignWorkPlaneToSavedTransformXY();
                return;
            }
            if (sender == mainForm.mnuAlignWorkPlaneToTransformYZ)
            {
                AlignWorkPlaneToSavedTransformYZ();
                return;
            }
            if (sender == mainForm.mnuAlignWorkPlaneToTransformZX)
            {
                AlignWorkPlaneToSavedTransformZX();
                return;
            }
            if (sender == mainForm.mnuAlignWorkPlaneToWorldXY)
            {
                // World-plane alignments.
                AlignWorkPlaneToWorldXY();
                return;
            }
            if (sender == mainForm.mnuAlignWorkPlaneToWorldYZ)
            {
                AlignWorkPlaneToWorldYZ();
                return;
            }
            if (sender == mainForm.mnuAlignWorkPlaneToWorldZX)
            {
                AlignWorkPlaneToWorldZX();
                return;
            }
            if (sender == mainForm.mnuAlignWorkPlaneToCurrentTransformXY)
            {
                // Current-transform alignments.
                AlignWorkPlaneToCurrentTransformXY();
                return;
            }
            if (sender == mainForm.mnuAlignWorkPlaneToCurrentTransformYZ)
            {
                AlignWorkPlaneToCurrentTransformYZ();
                return;
            }
            if (sender == mainForm.mnuAlignWorkPlaneToCurrentTransformZX)
            {
                AlignWorkPlaneToCurrentTransformZX();
                return;
            }


            if (sender == mainForm.mnuWorkplane)
            {
                // mnuWorkplane calls TurnOnWorkplaneTool; it is not a toggle in this branch.
                TurnOnWorkplaneTool();
                return;
            }
            if (sender == mainForm.mnuSymmetryX)
            {
                // The axis items pass fixed indices: mnuSymmetryX gives 0, mnuSymmetryY gives 1
                // and mnuSymmetryZ gives 2. Another axis item would have to use the same
                // numbering.
                SetSymmetryAxis(0);
                return;
            }

            if (sender == mainForm.mnuSymmetryY)
            {
                SetSymmetryAxis(1);
                return;
            }
            if (sender == mainForm.mnuSymmetryZ)
            {
                SetSymmetryAxis(2);
                return;
            }
            if(sender == mainForm.mnuCycleSymmtryAxis)
            {
                // Cycles the axis with no argument; the order of the cycle lives in
                // CycleSymmetryAxis.
                CycleSymmetryAxis();
                return;
            }
            if (sender == mainForm.mnuSqareMarquee)
            {
                // Marquee shape setters: square, circle, lasso and fence. Each is a set call, so
                // clicking the active shape again just sets it again.
                SetSquareSelection();
                return;
            }
            if (sender == mainForm.mnuCircleMarquee)
            {
                SetCircleSelection();
                return;
            }
            if (sender == mainForm.mnuLassoMarquee)
            {
                SetLassoSelection();
                return;
            }
            if (sender == mainForm.mnuFenceMarquee)
            {
                SetFenceSelection();
                return;
            }

            if (sender == mainForm.mnuPolygonCursorControlExtrusionNoOrient)
            {
                // The three extrusion-orient items write fixed values to the same property:
                // NoOrient gives 0, HalfOrient gives 1, FullOrient gives 2. Since they share one
                // property, the last clicked wins.
                PolygonCursorControlExtrusionOrientStyle = 0;
                return;
            }
            if (sender == mainForm.mnuPolygonCursorControlExtrusionHalfOrient)
            {
                PolygonCursorControlExtrusionOrientStyle = 1;
                return;
            }
            if (sender == mainForm.mnuPolygonCursorControlExtrusionFullOrient)
            {
                PolygonCursorControlExtrusionOrientStyle = 2;
                return;
            }

            if (sender == mainForm.mnuUsingShoulderStyleEdgeExtrusion)
            {
                // Edge extrusion style is toggled, not set, so each click flips it whatever its
                // state.
                ToggleEdgeExtrusionStyle();
                return;
            }





            if (sender == mainForm.mnuUsingVertexNormalForRetopoSnapOnTransform)
            {
                // Flag kept only in the check mark.
                mainForm.mnuUsingVertexNormalForRetopoSnapOnTransform.Checked = !mainForm.mnuUsingVertexNormalForRetopoSnapOnTransform.Checked;
                return;
            }
            if (sender == mainForm.mnuVertexTransformAlongEdges)
            {
                // Vertex transform along edges, and its edge-direction variant, are two toggles,
                // each with its own method.
                ToggleVertexTransformEdgeConstraintOption();
                return;
            }
            if (sender == mainForm.mnuVertexTransformAlongEdgesEdgeDir)
            {
                ToggleVertexTransformEdgeDirConstraintOption();
                return;
            }

            if (sender == mainForm.mnuActivateLastStreamLineTool)
            {
                // Activating the last stream-line tool goes through ModelDesigner, while
                // cancel-or-repeat goes straight to streamLineEngine.
                ActivateLastUsedStreamLineTool();
                return;
            }

            if (sender == mainForm.mnuCancelOrRepeatLastStreamLineTool)
            {
                // CancelOrRepeatLastStreamLineTool gets null as its argument here.
                streamLineEngine.CancelOrRepeatLastStreamLineTool(null);
                return;
            }

            if (sender == mainForm.mnuFinalizeSplineModifier)
            {
                // Finalize and cancel of a spline modifier are separate commands.
                FinalizeSplineModifier();
                return;
            }
            if (sender == mainForm.mnuCancelSplineModifier)
            {
                CancelSplineModifier();
                return;
            }
            if (sender == mainForm.mnuHardEdgeStylePolygon)
            {
                // Hard-edge style is set to polygon here and to triangle further down. Being set
                // calls, the two styles exclude each other only as far as the setters do.
                SetHardEdgeStylePolygon();
                return;
            }
            if (sender == mainForm.mnuSharplEdgesOffOnSubdMesh)
            {
                // Four sharp-edge defaults kept only in check marks: off on subd meshes, on for
                // new objects, on for new organic objects, and on for open, merge and import.
                mainForm.mnuSharplEdgesOffOnSubdMesh.Checked = !mainForm.mnuSharplEdgesOffOnSubdMesh.Checked;
                return;
            }
            if (sender == mainForm.mnuSharpEdgesOnOnNewObject)
            {
                mainForm.mnuSharpEdgesOnOnNewObject.Checked = !mainForm.mnuSharpEdgesOnOnNewObject.Checked;
                return;
            }
            if (sender == mainForm.mnuSharpEdgesOnOnNewOrganicObject)
            {
                mainForm.mnuSharpEdgesOnOnNewOrganicObject.Checked = !mainForm.mnuSharpEdgesOnOnNewOrganicObject.Checked;
                return;
            }
            if(sender == mainForm.mnuSharpEdgesOnOpenMergeImport)
            {
                mainForm.mnuSharpEdgesOnOpenMergeImport.Checked = !mainForm.mnuSharpEdgesOnOpenMergeImport.Checked;
                return;
            }

            if (sender == mainForm.mnuHardEdgeStyleTriangle)
            {
                // Triangle counterpart of SetHardEdgeStylePolygon.
                SetHardEdgeStyleTriangle();
                return;
            }

            if (sender == mainForm.mnuCycleManipulatorOrientationUp)
            {
                // Manipulator orientation and position styles each cycle up and down through four
                // methods.
                CycleManipulatorOrientationStyleUp();
                return;
            }
            if (sender == mainForm.mnuCycleManipulatorOrientationDown)
            {
                CycleManipulatorOrientationStyleDown();
                return;
            }

            if (sender == mainForm.mnuCycleManipulatorPositionUp)
            {
                CycleManipulatorPositionStyleUp();
                return;
            }
            if (sender == mainForm.mnuCycleManipulatorPositionDown)
            {
                CycleManipulatorPositionStyleDown();
                return;
            }


            if (sender == mainForm.mnuIncSoftSelection)
            {
                // Soft selection: increase and decrease, and cycling through preset shapes.
                IncSoftSelection();
                return;
            }
            if (sender == mainForm.mnuDecSoftSelection)
            {
                DecSoftSelection();
                return;
            }
            if (sender == mainForm.mnuCycleUpPresetSoftSelectionShape)
            {
                CycleUpSoftSelectionShape();
                return;
            }
            if (sender == mainForm.mnuCycleDownPresetSoftSelectionShape)
            {
                CycleDownSoftSelectionShape();
                return;
            }
            if (sender == mainForm.mnuShowCreaseEdgeColor)
            {
                // Edge-color visibility toggles: crease, UV seam, subd edges, crease on
                // unsubdivided organic meshes, open, hard, and hard on unselected.
                ToggleCreaseEdgeColorVisibility();
                return;
            }

            if (sender == mainForm.mnuShowUVSeam)
            {
                ToggleUVSeamShowHide();
                return;
            }
            if (sender == mainForm.mnuShowSubdEdges)
            {
                ToggleSubdEdgesVisible();
                return;
            }

            if (sender == mainForm.mnuShowCreaseEdgeColorOnUnsubdOrganicMesh)
            {
                // A second crease-color toggle with a 2 suffix, kept apart from
                // ToggleCreaseEdgeColorVisibility.
                ToggleCreaseEdgeColorVisibility2();
                return;
            }
            if (sender == mainForm.mnuShowOpenEdgeColor)
            {
                ToggleOpenEdgeColorVisibility();
                return;
            }
            if (sender == mainForm.mnuShowHardEdgeColor)
            {
                ToggleHardEdgeColorVisibility();
                return;
            }
            if (sender == mainForm.mnuShowHardEdgesOnUnselected)
            {
                ToggleHardEdgeColorVisibilityOnUnselected();
                return;
            }
            if (sender == mainForm.mnuHideEdgesInObjectMode)
            {
                // Object-mode edge options: hide edges, or render them with a specified color.
                ToggleHideEdgesInObjectMode();
                return;
            }
            if (sender == mainForm.mnuRenderEdgesWithSpecifiedColorInObjectMode)
            {
                ToggleRenderEdgesWithSpecifiedColorInObjectMode();
                return;
            }

            if (sender == mainForm.mnuShowHardEdgeColor2)
            {
                // A second hard-edge-color toggle, apart from ToggleHardEdgeColorVisibility.
                ToggleHardEdgeColorVisibility2();
                return;
            }

            if (sender == mainForm.mnuAllowLoopSlideInMixedNPolygons)
            {
                // The method name spells "Alow"; it toggles loop slide through n-gons.
                ToggleLoopSlideAlowThroughNGonsOption();
                return;
            }

            if (sender == mainForm.mnuAutoSubdCreaseEnabled)
            {
                // Auto subd crease is toggled through a method, unlike auto weld just below, which
                // is only a check mark.
                ToggleAutoSubdCreaseEnabled();
                return;
            }

            if (sender == mainForm.mnuAutoWeldEnabled)
            {
                // Auto weld and auto retopo rewind are check-mark-only flags.
                mainForm.mnuAutoWeldEnabled.Checked = !mainForm.mnuAutoWeldEnabled.Checked;
                return;
            }

            if (sender == mainForm.mnuAutoPolygonRetopoRewind)
            {
                mainForm.mnuAutoPolygonRetopoRewind.Checked = !mainForm.mnuAutoPolygonRetopoRewind.Checked;
                return;
            }

            if (sender == mainForm.mnuPreserveUVsEnabled)
            {
                // Preserving UVs goes through a toggle method rather than a bare Checked flip.
                TogglePreserveUVsEnabled();
                return;
            }

            if (sender == mainForm.mnuIgnoreWiredPolygonOnSelection)
            {
                // Selection flags kept in their check marks: ignore wired polygons, ray-cast
                // selection, and subobject and object occlusion selection.
                mainForm.mnuIgnoreWiredPolygonOnSelection.Checked = !mainForm.mnuIgnoreWiredPolygonOnSelection.Checked;
                return;
            }

            if (sender == mainForm.mnuRayCastSelectionEnabled)
            {
                mainForm.mnuRayCastSelectionEnabled.Checked = !mainForm.mnuRayCastSelectionEnabled.Checked;
                return;
            }

            if (sender == mainForm.mnuSubobjectOcclusionSelectionEnabled)
            {
                mainForm.mnuSubobjectOcclusionSelectionEnabled.Checked = !mainForm.mnuSubobjectOcclusionSelectionEnabled.Checked;
                return;
            }

            if (sender == mainForm.mnuObjectOcclusionSelectionEnabled)
            {
                mainForm.mnuObjectOcclusionSelectionEnabled.Checked = !mainForm.mnuObjectOcclusionSelectionEnabled.Checked;
                return;
            }
            if (sender == mainForm.mnuViewportStreamLineToolEnabled)
            {
                // After the flip, streamLineEngine.OnViewportStreamLineToolDisabled is called
                // whether the item ended checked or unchecked.
                mainForm.mnuViewportStreamLineToolEnabled.Checked = !mainForm.mnuViewportStreamLineToolEnabled.Checked;
                streamLineEngine.OnViewportStreamLineToolDisabled();
                return;
            }

            if (sender == mainForm.mnuViewportRadialMenuEnabled)
            {
                // The radial menu flag is kept only in the check mark.
                mainForm.mnuViewportRadialMenuEnabled.Checked = !mainForm.mnuViewportRadialMenuEnabled.Checked;
                return;
            }


            if (sender == mainForm.mnuTurnAllSnappingsOn)
            {
                // Turning all snappings on and off are two commands, not a toggle.
                TurnOnAllSnappings();
                return;
            }
            if (sender == mainForm.mnuTurnAllSnappingsOff)
            {
                TurnOffAllSnappings();
                return;
            }
            if (sender == mainForm.mnuUseObjectOrientationInSuobjectSnapping)
            {
                // The Checked value is flipped first and then copied into the static
                // AnimationDesignGraphicWindow.UseObjectOrientationInSuobjectSnapping. The static
                // ends up equal to the new check state; reversing the two steps would copy the old
                // value.
                mainForm.mnuUseObjectOrientationInSuobjectSnapping.Checked = !mainForm.mnuUseObjectOrientationInSuobjectSnapping.Checked;
                LanlaNor.AnimationDesign.AnimationDesignGraphicWindow.UseObjectOrientationInSuobjectSnapping 
                    = mainForm.mnuUseObjectOrientationInSuobjectSnapping.Checked;
                return;
            }

            if (sender == mainForm.mnuShowSnappingTolerance)
            {
                // After flipping the tolerance display, all views are redrawn so the change shows
                // at once.
                mainForm.mnuShowSnappingTolerance.Checked = !mainForm.mnuShowSnappingTolerance.Checked;
                graphicWindow.UpdateAllViews();
                return;
            }

            if (sender == mainForm.mnuRetopoModeEnabled)
            {
                // Retopo mode goes through its own toggle method.
                ToggleRetopoModeEnabled();
                return;
            }

            if (sender == mainForm.mnuToggleVisualToolSuspended)
            {
                // Inverts the static VisualToolEventSuspended on AnimationDesignGraphicWindow,
                // shared across instances, then redraws. No menu check mark is written here.
                AnimationDesignGraphicWindow.VisualToolEventSuspended =
                    !AnimationDesignGraphicWindow.VisualToolEventSuspended;
                graphicWindow.UpdateAllViews();
                return;
            }


            if(sender == mainForm.mnuAttachMainLightToCamera)
            {
                // Light attachment: the main light to or from the camera, then the lights to or
                // from the viewport camera. The last pair does the same for all views. "Dettach"
                // is spelled as declared.
                AttachMainLightToCamera();
                return;
            }
            if(sender == mainForm.mnuDettachMainLightOffCamera)
            {
                DettachMainLightOffCamera();
                return;
            }
            if(sender == mainForm.mnuAttachLightsToViewportCamera)
            {
                AttachLightsToViewportCamera();
                return;
            }
            if(sender == mainForm.mnuDettachLightsOffViewportCamera)
            {
                DettachLightsOffViewportCamera();
                return;
            }



            if (sender == mainForm.mnuAttachLightsToViewportCameraAllViews)
            {
                // All-views variants of the light attach and detach above.
                AttachLightsToViewportCamera_AllViews();
                return;
            }
            if (sender == mainForm.mnuDettachLightsOffViewportCameraAllViews)
            {
                DettachLightsOffViewportCamera_AllViews();
                return;
            }

            if(sender == mainForm.mnuFlipPolygonFacing)
            {
                // Flip and unify polygon facing are separate commands.
                FlipPolygonFacing();
                return;
            }

            if (sender == mainForm.mnuUnifyPolygonFacings)
            {
                UnifyPolygonFacings();
                return;
            }

            if(sender == mainForm.mnuFlipXYZ)
            {
                // FlipXYZ and SmoothAll are one-shot calls with no arguments.
                FlipXYZ();
                return;
            }

            if(sender == mainForm.mnuSmoothAll)
            {
                SmoothAll();
                return;
            }


            if(sender == mainForm.mnuMaintainObjectPositionOnRotation)
            {
                // Object transform options: keep position on rotation, and object-space rotation
                // and move. Each flips through its own method.
                ToggleMaintainObjectPositionOnRotation();
                return;
            }
            if (sender == mainForm.mnuObjectSpaceRotation)
            {
                ToggleObjectSpaceRotation();
                return;
            }


            
            if(sender == mainForm.mnuObjectSpaceMove)
            {
                ToggleObjectSpaceMove();
                return;
            }


            if(sender == mainForm.mnuMaintainObjectPositionOnScaling)
            {
                // Scaling options: position and scale keeping styles ("Maitain" as spelled), and
                // disabling manipulator-space object scaling.
                ToggleObjectPositionMaitainStyleOnScaling();
                return;
            }
            if(sender == mainForm.mnuMaintainObjectScaleOnScaling)
            {
                ToggleObjectScaleMaitainStyleOnScaling();
                return;
            }

            if (sender == mainForm.mnuManipulatorSpaceObjectScalingDisabled)
            {
                ToggleManipulatorSpaceObjectScalingDisabled();
                return;
            }
            

            if(sender == mainForm.mnuGroupPivotGoesWithObjects)
            {
                // Toggles whether the group pivot goes with its objects.
                ToggleGroupPivotGoesWithObjectsStyle();
                return;
            }


            if (sender == mainForm.mnuCreateGuidLines)
            {
                // mnuCreateGuidLines and mnuCreateGuidLineObjects both call
                // CreateGuidLineObjectsFromEdgeSelection, so either item does the same thing.
                CreateGuidLineObjectsFromEdgeSelection();
                return;
            }


            if (sender == mainForm.mnuCreateGuidLineObjects)
            {
                // Second item for the same guide-line creation.
                CreateGuidLineObjectsFromEdgeSelection();
                return;
            }


            if (sender == mainForm.mnuShowGuidLines)
            {
                // Display flags kept in check marks: guide lines, image plane special options, and
                // object pivot in object/mesh mode and in subobject mode.
                mainForm.mnuShowGuidLines.Checked = !mainForm.mnuShowGuidLines.Checked;
                return;
            }
            if (sender == mainForm.mnuRenderImagePlaneWithSpecialOptions)
            {
                mainForm.mnuRenderImagePlaneWithSpecialOptions.Checked = !mainForm.mnuRenderImagePlaneWithSpecialOptions.Checked;
                return;
            }
            if (sender == mainForm.mnuShowObjectPivotInObjectMeshMode)
            {
                mainForm.mnuShowObjectPivotInObjectMeshMode.Checked = !mainForm.mnuShowObjectPivotInObjectMeshMode.Checked;
                return;
            }
            if (sender == mainForm.mnuShowObjectPivotInSubobjectMode)
            {
                mainForm.mnuShowObjectPivotInSubobjectMode.Checked = !mainForm.mnuShowObjectPivotInSubobjectMode.Checked;
                return;
            }
            if (sender == mainForm.mnuHideGuidLines)
            {
                // Hide, unhide and delete of guide lines are three commands. The check mark of
                // mnuShowGuidLines above is not changed by them here.
                HideGuidLines();
                return;
            }


            if (sender == mainForm.mnuUnhideGuidLines)
            {                
                UnhideGuidLines();
                return;
            }


            if (sender == mainForm.mnuDeleteGuidLines)
            {
                DeleteGuidLines();
                return;
            }



            if (sender == mainForm.mnuSetEdgeFirstVertex)
            {
                // Edge-level commands: first vertex of an edge, subd hard corner, uncrease, reset
                // crease info, flip vertex order.
                SetSelectedVertexAsEdgeFirstVertex();
                return;
            }


            if(sender == mainForm.mnuSetSubdHardCorner)
            {
                MarkAsSubdHardCorner();
                return;
            }


            if (sender == mainForm.mnuUncreaseSelectedEdges)
            {
                UncreaseSelectedEdges();
                return;
            }

            if(sender == mainForm.mnuResetIndividualEdgeCreaseModifier)
            {
                ResetIndividualEdgeCreaseInfo();
                return;
            }
            if(sender == mainForm.mnuFlipEdgeVertexOrder)
            {
                FlipEdgeVertexOrder();
                return;
            }

            if(sender == mainForm.mnuClipboardCopyObj)
            {
                // Clipboard copy comes in three formats, one method each: obj, dae and fbx. Paste
                // and paste-replace follow.
                ClipboardCopy_Obj();
                return;
            }
            if(sender == mainForm.mnuClipboardCopyDae)
            {
                ClipboardCopy_Dae();
                return;
            }
            if(sender == mainForm.mnuClipboardCopyFbx)
            {
                ClipboardCopy_Fbx();
                return;
            }
            if(sender == mainForm.mnuClipboardPaste)
            {
                ClipboardPaste();
                return;            
            }

            if(sender == mainForm.mnuClipboardPasteReplace)
            {
                // Paste-replace is its own method, separate from ClipboardPaste.
                ClipboardPasteReplace();
                return;
            }



            if (sender == mainForm.mnuHideEdgeVertexOnViewportNavigating)
            {
                // Check-mark flags for navigation and preview hiding: edge vertex, hierarchy line,
                // symmetry plane, silhouette.
                mainForm.mnuHideEdgeVertexOnViewportNavigating.Checked = !mainForm.mnuHideEdgeVertexOnViewportNavigating.Checked;
                return;
            }

            if (sender == mainForm.mnuHideHierarchyLineOnViewportNavigating)
            {
                mainForm.mnuHideHierarchyLineOnViewportNavigating.Checked = !mainForm.mnuHideHierarchyLineOnViewportNavigating.Checked;
                return;
            }

            if (sender == mainForm.mnuHideSymmetryPlaneOnPreview)
            {
                mainForm.mnuHideSymmetryPlaneOnPreview.Checked = !mainForm.mnuHideSymmetryPlaneOnPreview.Checked;
                return;
            }

            if (sender == mainForm.mnuHideSilhouetteOnPreview)
            {
                mainForm.mnuHideSilhouetteOnPreview.Checked = !mainForm.mnuHideSilhouetteOnPreview.Checked;
                return;
            }
            if(sender == mainForm.mnuAOEnabledOnPreview)
            {
                // After flipping AO on preview,
                // Character.UpdateViewportRenterEffectOptionsRequired is set to true. It is set on
                // both turning on and off, so any reader of that flag sees a request after either
                // click.
                mainForm.mnuAOEnabledOnPreview.Checked = !mainForm.mnuAOEnabledOnPreview.Checked;
                Character.UpdateViewportRenterEffectOptionsRequired = true;
                return;
            }

            if (sender == mainForm.mnuSharpEdgeStyleRenderingDisabledOnPreview)
            {
                // More check-mark-only preview and navigation flags: sharp-edge rendering, mesh on
                // preview, HUD, view labels, manipulator, spline, and the hard-edge exception.
                mainForm.mnuSharpEdgeStyleRenderingDisabledOnPreview.Checked = !mainForm.mnuSharpEdgeStyleRenderingDisabledOnPreview.Checked;
                return;
            }

            if (sender == mainForm.mnuShowMeshOnPreview)
            {
                mainForm.mnuShowMeshOnPreview.Checked = !mainForm.mnuShowMeshOnPreview.Checked;
                return;
            }

            if (sender == mainForm.mnuHideHUDOnViewportNavigating)
            {
                mainForm.mnuHideHUDOnViewportNavigating.Checked = !mainForm.mnuHideHUDOnViewportNavigating.Checked;
                return;
            }
            if (sender == mainForm.mnuHideViewTypeLabelsOnViewportNavigating)
            {
                mainForm.mnuHideViewTypeLabelsOnViewportNavigating.Checked = !mainForm.mnuHideViewTypeLabelsOnViewportNavigating.Checked;
                return;
            }
            if (sender == mainForm.mnuHideManipulatorOnViewportNavigating)
            {
                mainForm.mnuHideManipulatorOnViewportNavigating.Checked = !mainForm.mnuHideManipulatorOnViewportNavigating.Checked;
                return;
            }
            if (sender == mainForm.mnuHideSplineOnPreview)
            {
                mainForm.mnuHideSplineOnPreview.Checked = !mainForm.mnuHideSplineOnPreview.Checked;
                return;
            }
            if (sender == mainForm.mnuExceptHardEdgeHidingOnViewportNavigating)
            {
                mainForm.mnuExceptHardEdgeHidingOnViewportNavigating.Checked = !mainForm.mnuExceptHardEdgeHidingOnViewportNavigating.Checked;
                return;
            }




            if (sender == mainForm.mnuAutoSetSceneScaleEnabled)
            {
                // Auto scene scale goes through its own toggle.
                ToggleAutoSceneScale();
                return;
            }



            if(sender == mainForm.mnuEdgeRingGrowMainNew)
            {
                // mnuEdgeRingGrowMainNew calls RingGrowEdgeSelection, separate from the
                // stride-based ring grows.
                RingGrowEdgeSelection();
                return;
            }




            if(sender == mainForm.mnuObjectSteppingScaleIncremental)
            {
                // Object stepping scale: incremental, iterate and relative are set through three
                // methods.
                SetObjectSteppingScaleIncremental();
                return;
            }

            if(sender == mainForm.mnuObjectSteppingScaleIterate)
            {
                SetObjectSteppingScaleIterate();
                return;
            }

            if(sender == mainForm.mnuObjectSteppingScaleRelative)
            {
                SetObjectSteppingScaleRelative();
                return;
            }



            if (sender == mainForm.mnuSnappingToggleGridPoint)
            {
                // Snapping toggles are handed to mainForm.modellingControlBottomBar rather than
                // handled by ModelDesigner, one method per snap kind.
                mainForm.modellingControlBottomBar.ToggleGridPointSnapping();
                return;
            }

            if (sender == mainForm.mnuSnappingToggleGridLine)
            {
                mainForm.modellingControlBottomBar.ToggleGridLineSnapping();
                return;
            }

            if (sender == mainForm.mnuSnappingToggleVertex)
            {
                mainForm.modellingControlBottomBar.ToggleVertexSnapping();
                return;
            }

            if (sender == mainForm.mnuSnappingToggleEdge)
            {
                mainForm.modellingControlBottomBar.ToggleEdgeSnapping();
                return;
            }

            if (sender == mainForm.mnuSnappingToggleEdgeMidPoint)
            {
                // Edge midpoint, face and polygon center snapping. mnuSnappingTogglePolygonCenter
                // calls TogglePolyCenterSnapping.
                mainForm.modellingControlBottomBar.ToggleEdgeMidPointSnapping();
                return;
            }

            if (sender == mainForm.mnuSnappingToggleFace)
            {
                mainForm.modellingControlBottomBar.ToggleFaceSnapping();
                return;
            }

            if (sender == mainForm.mnuSnappingTogglePolygonCenter)
            {
                mainForm.modellingControlBottomBar.TogglePolyCenterSnapping();
                return;
            }



            if (sender == mainForm.mnuSnappingToggleSpline)
            {
                // Spline, object, mesh and plane snapping, also on modellingControlBottomBar.
                mainForm.modellingControlBottomBar.ToggleSplineSnapping();
                return;
            }

            if (sender == mainForm.mnuSnappingToggleObject)
            {
                mainForm.modellingControlBottomBar.ToggleObjectSnapping();
                return;
            }

            if (sender == mainForm.mnuSnappingToggleMesh)
            {
                mainForm.modellingControlBottomBar.ToggleMeshSnapping();
                return;
            }

            if (sender == mainForm.mnuSnappingTogglePlane)
            {
                mainForm.modellingControlBottomBar.TogglePlaneSnapping();
                return;
            }

            if(sender == mainForm.mnuShowSubdivisionCage)
            {
                // The subdivision cage has show and hide commands, each for selected, all,
                // unselected and general: eight items, each with its own method.
                ShowSubdCageSelected();
                return;
            }

            if(sender == mainForm.mnuShowSubdivisionCageAll)
            {
                ShowSubdCageAll();
                return;
            }

            if (sender == mainForm.mnuShowSubdivisionCageUnselected)
            {
                ShowSubdCageUnselected();
                return;
            }

            if(sender == mainForm.mnuShowSubdivisionCageGeneral)
            {
                ShowSubdCageGeneral();
                return;
            }



            if(sender == mainForm.mnuHideSubdivisionCage)
            {
                // Hide counterparts of the cage show commands above, in the same order.
                HideSubdCageSelected();
                return;
            }
            if(sender == mainForm.mnuHideSubdivisionCageAll)
            {
                HideSubdCageAll();
                return;
            }

            if(sender == mainForm.mnuHideSubdivisionCageUnselected)
            {
                HideSubdCageUnselected();
                return;
            }

            if(sender == mainForm.mnuHideSubdivisionCageGeneral)
            {
                HideSubdCageGeneral();
                return;
            }


            if(sender == mainForm.mnuCreateCompositeToolFromCurrentVisualToolSettings)
            {
                // Composite tools: create from current visual tool settings, create new, and
                // import.
                CreateCompositeToolFromCurrentVisualToolSettings();
                return;
            }


            if(sender == mainForm.mnuCreateNewCompositeTool)
            {
                CreateNewCompositeTool();
                return;
            }


            if(sender == mainForm.mnuImportCompositeTools)
            {
                ImportCompositeTools();
                return;
            }


            if(sender == mainForm.mnuSubobjectSelectionCenterIsBoundingCenter)
            {
                // The flip is followed by changeFlags.selectionChanged = true and a redraw of all
                // views, because the selection center depends on this option.
                mainForm.mnuSubobjectSelectionCenterIsBoundingCenter.Checked = !mainForm.mnuSubobjectSelectionCenterIsBoundingCenter.Checked;
            
                changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
                return;
            }



            if(sender == mainForm.mnuAutoNaturalizeSelectedPoints)
            {
                // Auto-naturalize options on spline point transforms: selected points, whole
                // spline, and selected points with their adjacent ones. Each inverts its own
                // property.
                AutoNaturalizeOnSplinePointTransforming = !AutoNaturalizeOnSplinePointTransforming;

                return;
            }

            if(sender == mainForm.mnuAutoNaturalizeWholeSpline)
            {
                AutoNaturalizeWholeOnSplinePointTransforming = !AutoNaturalizeWholeOnSplinePointTransforming;
                return;
            }

            if(sender == mainForm.mnuAutoNaturalizeSelectedPointAdjacentPointsToo)
            {
                AutoNaturalizeOnSelectedAdjSplinePointTransforming = !AutoNaturalizeOnSelectedAdjSplinePointTransforming;
                return;
            }


            if(sender == mainForm.mnuAutoSetNewSplinePointSpaceInfo)
            {
                // Spline creation properties: auto space info for new points, and auto depth.
                AutoSetNewSplinePointSpaceInfo = !AutoSetNewSplinePointSpaceInfo;
                return;
            }


            if(sender == mainForm.mnuAutoDepthInSplineCreation)
            {
                AutoDepthInSplineCreation = !AutoDepthInSplineCreation;
                return;
            }



            if(sender == mainForm.mnuShowSplineTangents)
            {
                // Spline tangent visibility is toggled through a method.
                ToggleSplineTangentVisible();
                return;
            }



            if(sender == mainForm.mnuSelectEmptyObjects)
            {
                // Selection of empty objects; the empty-mesh selector is a few branches below.
                SelectEmptyCharacters();
                return;
            }

            if (sender == mainForm.mnuSpline2DMesh)
            {
                // mnuSpline2DMesh calls CreateMeshFromNestingSplines.
                CreateMeshFromNestingSplines();
                return;
            }



            if (sender == mainForm.mnuLinkLattice)
            {
                // Lattice link and unlink are separate commands.
                LinkLattice();
                return;
            }
            if (sender == mainForm.mnuUnlinkLattice)
            {
                UnlinkLattice();
                return;
            }

            if (sender == mainForm.mnuSelectEmptyMeshes)
            {
                SelectEmptyMeshes();
                return;
            }

            if(sender == mainForm.mnuShowViewportButtons)
            {
                // Viewport overlay flags kept only in check marks: buttons, hot tool buttons,
                // camera info, key strokes, the 2D pan/zoom frame, and the camera focus plane.
                mainForm.mnuShowViewportButtons.Checked = !mainForm.mnuShowViewportButtons.Checked;
                return;
            }

            if(sender == mainForm.mnuShowViewportHotToolButtons)
            {
                mainForm.mnuShowViewportHotToolButtons.Checked = !mainForm.mnuShowViewportHotToolButtons.Checked;
                return;
            }


            if (sender == mainForm.mnuShowViewportCameraInfo)
            {
                mainForm.mnuShowViewportCameraInfo.Checked = !mainForm.mnuShowViewportCameraInfo.Checked;
                return;
            }


            if (sender == mainForm.mnuKeyStrokeDisplay)
            {
                mainForm.mnuKeyStrokeDisplay.Checked = !mainForm.mnuKeyStrokeDisplay.Checked;
                return;
            }

            if (sender == mainForm.mnuShow2DPanZoomFrame)
            {
                mainForm.mnuShow2DPanZoomFrame.Checked = !mainForm.mnuShow2DPanZoomFrame.Checked;
                return;
            }

            if (sender == mainForm.mnuShowViewportCameraFocusPlane)
            {
                mainForm.mnuShowViewportCameraFocusPlane.Checked = !mainForm.mnuShowViewportCameraFocusPlane.Checked;
                return;
            }






            if(sender == mainForm.mnuSaveCurrentObjectSelection)
            {
                // Save and paste of an object selection, the object-level match for the subobject
                // save and paste earlier.
                SaveCharacterSelection();
                return;
            }


            if(sender == mainForm.mnuPasteSavedObjectSelection)
            {
                PasteCharacterSelection();
                return;
            }


            if(sender == mainForm.mnuSelectObjectsCascadeByMaterial)
            {
                // Material commands go to materialLibraryControl: cascade select by material, new
                // material and assign, and assign the last assigned.
                materialLibraryControl.SelectObjectsCascadeByMaterial();
                return;
            }


            if(sender == mainForm.mnuNewMaterialAndAssign)
            {
                materialLibraryControl.CreateNewMaterialAndAssign();
                return;
            }

            if(sender == mainForm.mnuAssignLastAssignedMaterial)
            {
                materialLibraryControl.AssignLastAssignedMaterial();
                return;
            }


            if (sender == mainForm.mnuPolygonExtrusionAutoWeldEnabled)
            {
                // Polygon extrusion auto weld and its snap option are two independent check marks.
                mainForm.mnuPolygonExtrusionAutoWeldEnabled.Checked = !mainForm.mnuPolygonExtrusionAutoWeldEnabled.Checked;
                return;
            }


            if (sender == mainForm.mnuPolygonExtrusionAutoWeldSnapEnabled)
            {
                mainForm.mnuPolygonExtrusionAutoWeldSnapEnabled.Checked = !mainForm.mnuPolygonExtrusionAutoWeldSnapEnabled.Checked;
                return;
            }



            if(sender == mainForm.mnuUseMoveStepValueInPushPull)
            {
                // Check-mark flags: move step value in push-pull, subd level display, isolate
                // status display.
                mainForm.mnuUseMoveStepValueInPushPull.Checked = !mainForm.mnuUseMoveStepValueInPushPull.Checked;
                return;
            }


            if(sender == mainForm.mnuShowSubdLevel)
            {
                mainForm.mnuShowSubdLevel.Checked = !mainForm.mnuShowSubdLevel.Checked;
                return;
            }

            if(sender == mainForm.mnuShowIsolateOperationStatus)
            {
                mainForm.mnuShowIsolateOperationStatus.Checked = !mainForm.mnuShowIsolateOperationStatus.Checked;
                return;    
            }
            if(sender == mainForm.mnuRandomMoveVertex)
            {
                // mnuRandomMoveVertex opens the random move tool.
                OpenRandomMoveTool();
                return;
            }

            if (sender == mainForm.mnuSetManipulator || sender == mainForm.mnuTurnOnManipulatorOriManualTool)
            {
                // Two items, mnuSetManipulator and mnuTurnOnManipulatorOriManualTool, share this
                // call.
                OpenSetManipulatorTool();
                return;
            }

            if(sender == mainForm.mnuLoadExternalInstructionFile)
            {
                // threeDCoatLinker.ImportNVilInstructions is called with true.
                threeDCoatLinker.ImportNVilInstructions(true);
                return;
            }

            if(sender == mainForm.mnuRenderBGImgInFront)
            {
                // Background image and image plane front/back are toggled on graphicWindow;
                // grid-behind-objects is only a check mark.
                graphicWindow.ToggleBGImageFrontBack();
                return;
            }
            if(sender == mainForm.mnuRenderImagePlaneInFront)
            {
                graphicWindow.ToggleImagePlaneFrontBack();
                return;
            }
            if(sender == mainForm.mnuRenderGridBehindObjects)
            {
                mainForm.mnuRenderGridBehindObjects.Checked = !mainForm.mnuRenderGridBehindObjects.Checked;
                return;
            }
            if(sender == mainForm.mnuBatchRename)
            {
                // Hierarchy work goes to sceneExplorerControl: batch rename, set hierarchy,
                // unparent, and reveal selection.
                sceneExplorerControl.BatchRename();
                return;
            }

            if(sender == mainForm.mnuRenderUnselectedObjectInTransparent)
            {
                // Transparency of unselected objects, and disabling it while navigating, are two
                // check marks.
                mainForm.mnuRenderUnselectedObjectInTransparent.Checked = !mainForm.mnuRenderUnselectedObjectInTransparent.Checked;
                return;
            }

            if(sender == mainForm.mnuUnselectedObjectInTransparentDisabledOnViewNavigating)
            {
                mainForm.mnuUnselectedObjectInTransparentDisabledOnViewNavigating.Checked = !mainForm.mnuUnselectedObjectInTransparentDisabledOnViewNavigating.Checked;
                return;
            }

            if(sender == mainForm.mnuSetHierarchyFromSelection)
            {
                sceneExplorerControl.SetHierarchyFromSceneSelection();
                return;
            }
            if(sender == mainForm.mnuUnparentSelection)
            {
                sceneExplorerControl.UnparentFromSceneSelection();
                return;
            }
            if(sender == mainForm.mnuRevealSelectionInHierarchy)
            {   
                sceneExplorerControl.RevealSelectionInHierarchy();
                return;
            }
            if(sender == mainForm.mnuPivotTransformVisibleInSelectionMode)
            {
                // Pivot transform visibility flags, kept in check marks.
                mainForm.mnuPivotTransformVisibleInSelectionMode.Checked = !mainForm.mnuPivotTransformVisibleInSelectionMode.Checked;
                return;
            }
            if(sender == mainForm.mnuPivotTransformHiddenAllTime)
            {
                mainForm.mnuPivotTransformHiddenAllTime.Checked = !mainForm.mnuPivotTransformHiddenAllTime.Checked;
                return;
            }
            if(sender == mainForm.mnuObjectHighlightEnabled)
            {
                // After the flip, streamLineEngine.ClearHighlightObject runs in either direction,
                // so any current highlight is dropped.
                mainForm.mnuObjectHighlightEnabled.Checked = !mainForm.mnuObjectHighlightEnabled.Checked;
                streamLineEngine.ClearHighlightObject();
                return;
            }
            if (sender == mainForm.mnuSubobjectHighlightEnabled)
            {
                // Subobject counterpart: ClearHighlightedItems runs after the flip, whatever the
                // new state.
                mainForm.mnuSubobjectHighlightEnabled.Checked = !mainForm.mnuSubobjectHighlightEnabled.Checked;
                streamLineEngine.ClearHighlightedItems();
                return;
            }
            if(sender == mainForm.mnuIsolateSelection)
            {
                // General and object isolate. IsolateSelectionPolygon is handled in the polygon
                // block earlier.
                IsolateSelection();
                return;
            }
            if (sender == mainForm.mnuIsolateSelectionObject)
            {
                IsolateSelectionObject();
                return;
            }

            if(sender == mainForm.mnuUnhideSubset)
            {
                // Unhide and unfreeze of a subset are separate commands.
                UnhideSubset();
                return;
            }

            if(sender == mainForm.mnuUnfreezeSubset)
            {
                UnfreezeSubset();
                return;
            }

            if(sender == mainForm.mnuKeepTrianglesInHoleCapping)
            {
                // Hole capping and temporary subdivision options are ModelDesigner properties
                // inverted here.
                KeepTrianglesInHoleCapping = !KeepTrianglesInHoleCapping;
                return;
            }

            if(sender == mainForm.mnuTemporarySubdivisionEnabled)
            {
                TemporarySubdivisionEnabled = !TemporarySubdivisionEnabled;
                return;
            }

            if(sender == mainForm.mnuEnableMatCap)
            {
                // mnuEnableMatCap calls ToggleEnvMapEnabledOnCharacters; the matcap freeze item
                // below calls ToggleEnvMapFrozen.
                ToggleEnvMapEnabledOnCharacters();
                return;
            }

            if(sender == mainForm.mnuEnableVertexColorRender)
            {
                ToggleVertexColorRenderOption();
                return;            
            }

            if(sender == mainForm.mnuSetShadowHolderFlag)
            {
                // The shadow holder flag can be set, cleared or toggled: three items, three
                // methods.
                SetShadowHolderFlag();
                return;
            }

            if(sender == mainForm.mnuClearShadowHolderFlag)
            {
                ClearShadowHolderFlag();
                return;
            }

            if(sender == mainForm.mnuToggleShadowHolderFlag)
            {
                ToggleShadowHolderFlag();
                return;
            }

            if (sender == mainForm.mnuFreezeMatCapAngle)
            {
                ToggleEnvMapFrozen();
                return;
            }

            if (sender == mainForm.mnuAntiAliasEnabled)
            {
                // Render toggles: anti-alias, fog, AO, default texture, and sorted object render
                // order. Each goes through its own method, unlike the check-mark-only AO preview
                // option above.
                ToggleAntiAliasEnabled();
                return;
            }

            if (sender == mainForm.mnuFogEnabled)
            {
                ToggleFogEnabled();
                return;
            }

            if(sender == mainForm.mnuAOEnabled)
            {
                ToggleAOEnabled();
                return;
            }
            if(sender == mainForm.mnuApplyDefaultTexture)
            {
                ToggleApplyDefaultTexture();
                return;
            }
            if(sender == mainForm.mnuSortObjectRenderOrderEnabled)
            {
                ToggleSortObjectRenderOrderEnabled();
                return;
            }

            

            if(sender == mainForm.mnuOpenUserSettingsFolder)
            {
                // Opening the user settings folder and saving settings manually. The save goes
                // through graphicWindow.SaveCustomSettings_Manually.
                OpenUserSettingsFolder();
                return;
            }

            if (sender == mainForm.mnuSaveUserSettings)
            {
                // Last branch of the chain. A sender that reaches past it has had only the radial
                // point reset and the three forwards done at the top.
                graphicWindow.SaveCustomSettings_Manually();
                return;
            }







        }


    }
}
