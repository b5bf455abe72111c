/*
 * Exposes the designer's editor options and derived settings as properties, most of which use the
 * Checked flag of a main-form menu item as their only storage, so getters read the live menu
 * state. Several setters also copy the value into tool-panel checkboxes, redraw the views, or tell
 * the scene explorer to move controls. Static members turn configured sizes into pixel thresholds
 * using the viewport and GUI scale factors, and push selection and weight colors into Vertex and
 * Component statics. A small group converts the object pose offset between a stored
 * ReferenceMatrix and the translate, rotate and scale fields of the manipulation input control.
 * Spline-point predicates combine the current object, the object mode, the active operation and
 * the active streamline tool. Tweak options are held in fields and reach tweakOp only when
 * ApplyCustomSettings runs.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Timers;
using System.Xml.Serialization;

using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using DevExpress.XtraEditors;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Passes the request to the material library control; when that control has not been
        /// created, the call does nothing and raises no error.
        /// </summary>
        public void SelectObjectsByMaterialCascade()
        {
            if (materialLibraryControl != null)
            {
                materialLibraryControl.SelectObjectsByMaterialCascade();
            }
        }

        /// <summary>
        /// Like most options below, there is no backing field: the menu item's Checked flag holds
        /// the value, so reading it before mainForm exists would fail.
        /// </summary>
        public bool AutoSubdCreaseEnabled
        {
            get
            {
                return mainForm.mnuAutoSubdCreaseEnabled.Checked;
            }
            set
            {
                mainForm.mnuAutoSubdCreaseEnabled.Checked = value;
            }
        }

        public bool AutoNaturalizeWholeOnSplinePointTransforming
        {
            get
            {
                return mainForm.mnuAutoNaturalizeWholeSpline.Checked;
            }
            set
            {
                // The getter reads only the menu item; the spline tools checkbox is a mirror that
                // this setter keeps in step.
                mainForm.mnuAutoNaturalizeWholeSpline.Checked = value;
                mainForm.splineToolsControl.cbxAutoTangentWhole.Checked = value;
            }
        }

        public bool AutoNaturalizeOnSplinePointTransforming
        {
            get
            {
                return mainForm.mnuAutoNaturalizeSelectedPoints.Checked;
            }
            set
            {
                // Same pattern as the whole-spline option: the menu is the value read back, and
                // the checkbox only mirrors it.
                mainForm.mnuAutoNaturalizeSelectedPoints.Checked = value;
                mainForm.splineToolsControl.cbxAutoTangentSelected.Checked = value;
            }
        }

        public bool AutoNaturalizeOnSelectedAdjSplinePointTransforming
        {
            get
            {
                return mainForm.mnuAutoNaturalizeSelectedPointAdjacentPointsToo.Checked;
            }
            set
            {
                mainForm.mnuAutoNaturalizeSelectedPointAdjacentPointsToo.Checked = value;
                mainForm.splineToolsControl.cbxAutoTangentSelectedAndAdjcent.Checked = value;
            }
        }

        public bool AutoDepthInSplineCreation
        {
            get
            {
                return mainForm.mnuAutoDepthInSplineCreation.Checked;
            }
            set
            {
                // The menu item holds the value, and three checkboxes in different panels mirror
                // it; all four are written so every place shows the same state.
                mainForm.mnuAutoDepthInSplineCreation.Checked = value;
                mainForm.bodyModControl.splineParamControl.cbxAutoDepthInSplineCreation.Checked = value;
                mainForm.vertexModControl.addCurvePointCtrl.cbxAutoDepthInSplineCreation.Checked = value;
                mainForm.splineToolsControl.cbxAutoDepth.Checked = value;
            }
        }

        public bool AutoSetNewSplinePointSpaceInfo
        {
            get
            {
                return mainForm.mnuAutoSetNewSplinePointSpaceInfo.Checked;
            }
            set
            {
                // The menu item holds the value that the getter returns; the spline tools checkbox
                // just mirrors it.
                mainForm.mnuAutoSetNewSplinePointSpaceInfo.Checked = value;
                mainForm.splineToolsControl.cbxAutoSpace.Checked = value;
            }
        }

        // spline point tangent info visual aid
        public bool ShowTangentFlow
        {
            get
            {
                return mainForm.mnuShowSplineTangents.Checked;
            }
            set
            {
                // After updating the menu and checkbox, all views are redrawn so tangent display
                // appears or disappears at once, even if the value did not change.
                mainForm.mnuShowSplineTangents.Checked = value;
                mainForm.splineToolsControl.cbxShowTangentFlow.Checked = value;
                graphicWindow.UpdateAllViews();
            }
        }

        public bool ThreeDCoatAppLingkEnabled
        {
            get
            {
                // Delegates to the linker object, which keeps this state itself rather than in a
                // menu item.
                return threeDCoatLinker.ThreeDCoatAppLingkEnabled;
            }
            set
            {
                threeDCoatLinker.ThreeDCoatAppLingkEnabled = value;
            }
        }

        public bool SetOrganicFlagOnNewPrimitive
        {
            get
            {
                return mainForm.mnuSetOrganicFlagOnNewPrimitive.Checked;
            }
            set
            {
                mainForm.mnuSetOrganicFlagOnNewPrimitive.Checked = value;
            }
        }

        /// <summary>
        /// Read-only here: the value changes only through the menu item itself.
        /// </summary>
        public bool DroppingSLToolByHotkeyButtonDisabled
        {
            get
            {
                return mainForm.mnuDroppingSLToolByHotkeyButtonDisabled.Checked;
            }
        }

        public System.Drawing.Point VisualToolFloatControlLoaction
        {
            get
            {
                // Reads the floating control's screen position directly; setting it moves the
                // control at once.
                return visualToolFloatControl.Location;
            }
            set
            {
                visualToolFloatControl.Location = value;
            }
        }

        public System.Drawing.Point StreamLineToolOptionControlPt
        {
            get
            {
                // Reads or moves the streamline tool option control directly, with no clamping to
                // the visible area.
                return streamLineToolOptionControl.Location;
            }
            set
            {
                streamLineToolOptionControl.Location = value;
            }
        }

        // object selection - scene explorer
        public bool SynchronizeObjectHierarchyNodeSelection
        {
            get
            {
                return SynchronizeObjectHierarchyNodeSelectionInternal;
            }
            set
            {
                // The old value is captured before the assignment so the scene explorer is
                // notified only when the value really changes; the notification runs after the
                // field is updated, so the handler sees the new value.
                bool val = SynchronizeObjectHierarchyNodeSelectionInternal;

                SynchronizeObjectHierarchyNodeSelectionInternal = value;

                if (value != val)
                {
                    sceneExplorerControl.OnSynchronizeObjectHierarchyNodeSelectionChanged();
                }
            }
        }

        // hole capping
        public bool KeepTrianglesInHoleCapping
        {
            get
            {
                return mainForm.mnuKeepTrianglesInHoleCapping.Checked;
            }
            set
            {
                mainForm.mnuKeepTrianglesInHoleCapping.Checked = value;
            }
        }

        public bool TemporarySubdivisionEnabled
        {
            get
            {
                return mainForm.mnuTemporarySubdivisionEnabled.Checked;
            }
            set
            {
                mainForm.mnuTemporarySubdivisionEnabled.Checked = value;
            }
        }

        // edge chamfer
        public bool EdgeChamferOption1Enabled
        {
            get
            {
                return mainForm.mnuEdgeChamferOption1Enabled.Checked;
            }
            set
            {
                mainForm.mnuEdgeChamferOption1Enabled.Checked = value;
            }
        }

        public bool EdgeChamferOption2Enabled
        {
            get
            {
                return mainForm.mnuEdgeChamferOption2Enabled.Checked;
            }
            set
            {
                mainForm.mnuEdgeChamferOption2Enabled.Checked = value;
            }
        }
        
        public bool ManipulatorVisibleToggleDisabled
        {
            get
            {
                return mainForm.mnuManipulatorVisibleToggleDisabled.Checked;
            }
            set
            {
                mainForm.mnuManipulatorVisibleToggleDisabled.Checked = value;
            }
        }

        public bool UpdateMirrorInstancesInRealTime
        {
            get
            {
                return mainForm.mnuUpdateMirrorInstancesInRealTime.Checked;
            }
            set
            {
                mainForm.mnuUpdateMirrorInstancesInRealTime.Checked = value;
            }
        }

        public bool BooleanFullConnectionLines
        {
            get
            {
                return mainForm.mnuBooleanFullConnectionLines.Checked;
            }
            set
            {
                mainForm.mnuBooleanFullConnectionLines.Checked = value;
            }
        }

        public bool SortObjectRenderOrderEnabled
        {
            get
            {
                return mainForm.mnuSortObjectRenderOrderEnabled.Checked;
            }
            set
            {
                mainForm.mnuSortObjectRenderOrderEnabled.Checked = value;
            }
        }

        public bool ShowSplinePointsInVertexModeOnly
        {
            get
            {
                return mainForm.mnuShowSplinePointsInVertexModeOnly.Checked;
            }
            set
            {
                // Acts only on an actual change, so writing the same value does not redraw or mark
                // the selection as changed.
                if (value != mainForm.mnuShowSplinePointsInVertexModeOnly.Checked)
                {
                    mainForm.mnuShowSplinePointsInVertexModeOnly.Checked = value;
                    mainForm.splineToolsControl.cbxShowPtsInVertexModeOnly.Checked = value;
                    graphicWindow.UpdateAllViews();
                    // Raises the selectionChanged change flag after the redraw, because the set of
                    // visible spline points has changed.
                    changeFlags.selectionChanged = true;
                }
            }
        }

        public bool ShowUnselectedSplinePoints
        {
            get
            {
                return mainForm.mnuShowUnselectedSplinePoints.Checked;
            }
            set
            {
                // Unlike the vertex-mode-only option, this setter has no change guard, so every
                // write redraws all views.
                mainForm.mnuShowUnselectedSplinePoints.Checked = value;
                mainForm.splineToolsControl.cbxShowUnselectedSplinePoints.Checked = value;
                graphicWindow.UpdateAllViews();
            }
        }

        // edgeloop selection
        static public bool AllowEdgeLoopRingCollapseOnHighlightedEdge
        {
            get
            {
                return true;
            }
            set
            {
                allowEdgeLoopRingCollapseOnHighlightedEdge = value;
            }
        }

        static public bool AutoSaveLoad
        {
            get
            {
                // Static pass-through to SceneIO, which holds the auto save/load state.
                return SceneIO.AutoSaveLoad;
            }
            set
            {
                SceneIO.AutoSaveLoad = value;
            }
        }

        static public float StreamLineClickEventTimingUsed
        {
            get
            {
                // The configured timing value is doubled before use; for example, a stored 0.25
                // gives 0.5.
                return StreamLineClickEventTiming * 2.0f;
            }
        }

        static public bool EdgeColorSwitched
        {
            get
            {
                // Static pass-through: Component owns the flag that edge rendering reads.
                return Component.EdgeColorSwitched;
            }
            set
            {
                Component.EdgeColorSwitched = value;
            }
        }

        // used for determining drag-to-select operation
        static public int MinMouseMoveDirectionSensing
        {
            get
            {
                // Derived from the extrusion threshold and rounded to the nearest integer by
                // adding 0.5 before truncation; a threshold of 8 gives 8 * 1.5 + 0.5 = 12.5, which
                // becomes 12 pixels.
                return (int)(((float)MinMouseMoveExtrusionThreshold) * 1.5f + 0.5f);
            }
        }

        static public int MinMouseMoveExtrusionThreshold
        {
            get
            {
                // Scales the configured threshold by the viewport detect scale and rounds to
                // nearest; with a scale of 1.5 and a set value of 5, 7.5 + 0.5 = 8 is returned.
                return (int)(My3DUtil.ViewportDetectScale * MinMouseMoveExtrusionThresholdSet + 0.5f);
            }
        }

        static public float mouseSelectionAllowance
        {
            get
            {
                // Static pass-through to the graphic window's selection allowance, so both classes
                // read one value.
                return AnimationDesignGraphicWindow.mouseSelectionAllowance;
            }
        }

        static public float itemPointSelectAllowance
        {
            get
            {
                // Point pick tolerance grows with the viewport detect scale; a scale of 2 gives an
                // allowance of 3.
                return My3DUtil.ViewportDetectScale * 1.5f;
            }
        }

        static public System.Drawing.Color ModelSelectionColor
        {
            get
            {
                return modelSelectionColor;
            }
            set
            {
                // The stored color is returned by the getter; the lines below push the same color
                // into the Vertex and Component statics that rendering uses.
                modelSelectionColor = value;

                Vertex.SelectedColor = value;
                // FromArgb(100, value) keeps the RGB of the chosen color but replaces its alpha
                // with 100 of 255, so selected polygons are drawn semi-transparent.
                Component.polygonSelectionColor = System.Drawing.Color.FromArgb(100, value).ToArgb();
                // override the polygon selection color
                Component.polygonSelectionMaterial = new SlimDX.Direct3D9.Material();
                Component.polygonSelectionMaterial.Diffuse = System.Drawing.Color.FromArgb(100, value);
                // Ambient is set equal to the translucent diffuse and emissive to black, so the
                // selection tint depends on scene lighting rather than glowing by itself.
                Component.polygonSelectionMaterial.Ambient = Component.polygonSelectionMaterial.Diffuse;
                Component.polygonSelectionMaterial.Emissive = System.Drawing.Color.Black;
            }
        }

        static public System.Drawing.Color ModelSoftColor
        {
            get
            {
                return modelSoftColor;
            }
            set
            {
                modelSoftColor = value;

                // The soft color becomes the vertex middle-weight color, as used for
                // soft-selection falloff display.
                Vertex.MiddleWeightColor = value;
            }
        }

        static public System.Drawing.Color ModelSoftColor2
        {
            get
            {
                return modelSoftColor2;
            }
            set
            {
                modelSoftColor2 = value;

                // The second soft color becomes the zero-weight vertex color, the far end of the
                // weight display.
                Vertex.ZeroWeightColor = value;
            }
        }

        static public System.Drawing.Color ModelVertexColor
        {
            get
            {
                return modelVertexColor;
            }
            set
            {
                modelVertexColor = value;

                // the vnc value is still assoicated with the class type, but since changing these
                // colors is exceptional in frequency, it should be ok to change static then using an instance to affect the rest
                Vertex.vertexNormalColor = value.ToArgb();
            }
        }

        static public int HierarchArrowSize
        {
            get
            {
                // Scales the configured arrow size by the GUI scale and rounds to nearest; a set
                // size of 6 at a GUI scale of 1.25 gives 7.5 + 0.5 = 8.
                return (int)(My3DUtil.GUIScale * HierarchArrowSizeSet + 0.5f);
            }
        }

        static public int GridAxisWidth
        {
            get
            {
                // Same rounding as the arrow size: a set width of 2 at a GUI scale of 1.5 gives
                // 3.5, which truncates to 3.
                return (int)(My3DUtil.GUIScale * GridAxisWidthSet + 0.5f);
            }
        }


        public bool allowZeroExtrusion
        {
            get
            {
                return mainForm.mnuAllowZeroExtrusion.Checked;
            }
            set
            {
                mainForm.mnuAllowZeroExtrusion.Checked = value;
            }
        }

        // auto polygon extrusion weld option
        public bool PolygonExtrusionAutoWeldEnabled
        {
            get
            {
                return mainForm.mnuPolygonExtrusionAutoWeldEnabled.Checked;
            }
            set
            {
                mainForm.mnuPolygonExtrusionAutoWeldEnabled.Checked = value;
            }
        }

        // snap for auto polygon extrusion weld option
        public bool PolygonExtrusionAutoWeldSnapEnabled
        {
            get
            {
                return mainForm.mnuPolygonExtrusionAutoWeldSnapEnabled.Checked;
            }
            set
            {
                mainForm.mnuPolygonExtrusionAutoWeldSnapEnabled.Checked = value;
            }
        }

        // use push pull with snap enabled
        public bool PolygonExtrusionUseMoveStepValueInPushPull
        {
            get
            {
                return mainForm.mnuUseMoveStepValueInPushPull.Checked;
            }
            set
            {
                mainForm.mnuUseMoveStepValueInPushPull.Checked = value;
            }
        }

        // hole bridging with different number of edges
        public bool AllowBridgeHolesWithDifferentEdgeNumber
        {
            get
            {
                return mainForm.mnuAllowBridgingHolesWithDifferentNumberEdges.Checked;
            }
            set
            {
                mainForm.mnuAllowBridgingHolesWithDifferentNumberEdges.Checked = value;
            }
        }

        public bool EvenBrushWeight
        {
            get
            {
                return mainForm.mnuEvenBrushWeight.Checked;
            }
            set
            {
                mainForm.mnuEvenBrushWeight.Checked = value;
            }
        }

        public bool EdgeLoopStopAtPoles
        {
            get
            {
                return mainForm.mnuEdgeLoopStopsAtPoles.Checked;
            }
            set
            {
                mainForm.mnuEdgeLoopStopsAtPoles.Checked = value;
            }
        }

        public bool EqualChamferAmount
        {
            get
            {
                return mainForm.mnuEqualChamferAmount.Checked;
            }
            set
            {
                mainForm.mnuEqualChamferAmount.Checked = value;
            }
        }

        public bool IsLassoDefaultSelectionStyle
        {
            get
            {
                return isLassoDefaultSelectionStyle;
            }
            set
            {
                // The field is stored first, then the matching selection style is applied; this
                // runs on every set, even when the value is unchanged.
                isLassoDefaultSelectionStyle = value;

                if (value)
                {
                    SetLassoSelection();
                }
                else
                {
                    SetSquareSelection();
                }
            }
        }

        // transforms
        public bool UsingSavedManualTransform
        {
            get
            {
                // Delegates to the transform manager, which owns this state.
                return transformManager.UsingSavedManualTransform;
            }
            set
            {
                transformManager.UsingSavedManualTransform = value;
            }
        }

        // scene explorer external panel
        public bool KeepSceneHierarchyInSceneExplorer
        {
            get
            {
                return KeepSceneHierarchyInSceneExplorerInternal;
            }
            set
            {
                // The explorer receives the negated value: keeping the hierarchy in the scene
                // explorer means not moving its controls out.
                KeepSceneHierarchyInSceneExplorerInternal = value;
                sceneExplorerControl.TransferHierarchyControls(!value);
            }
        }

        public bool KeepSteppingsInfoInManipulationWindwo
        {
            get
            {
                return KeepSteppingsInfoInManipulationWindwoInternal;
            }
            set
            {
                // Unlike the other keep options, this setter only stores the field and moves no
                // controls.
                KeepSteppingsInfoInManipulationWindwoInternal = value;
            }
        }

        public bool KeepObjectListInSceneExplorer
        {
            get
            {
                return KeepObjectListInSceneExplorerInternal;
            }
            set
            {
                KeepObjectListInSceneExplorerInternal = value;
                // As with the hierarchy option, the negated value tells the scene explorer whether
                // to move the object list controls out.
                sceneExplorerControl.TransferObjectListControls(!value);
            }
        }

        public bool KeepRetopoInSceneExplorer
        {
            get
            {
                return KeepRetopoInSceneExplorerInternal;
            }
            set
            {
                KeepRetopoInSceneExplorerInternal = value;
                // The negated value tells the scene explorer whether to move the retopo controls
                // out.
                sceneExplorerControl.TransferRetopoControls(!value);
            }
        }

        public int PolygonCursorControlExtrusionOrientStyle
        {
            get
            {
                // Maps three exclusive menu items to 0 (none), 1 (half) or 2 (full). Half is
                // tested before full, and 0 is returned whenever neither of them is checked,
                // whatever the no-orient item shows.
                if (mainForm.mnuPolygonCursorControlExtrusionHalfOrient.Checked)
                {
                    return 1;
                }
                else if (mainForm.mnuPolygonCursorControlExtrusionFullOrient.Checked)
                {
                    return 2;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // Every branch writes all three menu items, so exactly one ends up checked; any
                // value other than 1 or 2, such as -1 or 5, selects no orientation.
                if (value == 1)
                {
                    mainForm.mnuPolygonCursorControlExtrusionNoOrient.Checked = false;
                    mainForm.mnuPolygonCursorControlExtrusionHalfOrient.Checked = true;
                    mainForm.mnuPolygonCursorControlExtrusionFullOrient.Checked = false;
                }
                else if (value == 2)
                {
                    mainForm.mnuPolygonCursorControlExtrusionNoOrient.Checked = false;
                    mainForm.mnuPolygonCursorControlExtrusionHalfOrient.Checked = false;
                    mainForm.mnuPolygonCursorControlExtrusionFullOrient.Checked = true;
                }
                else
                {
                    mainForm.mnuPolygonCursorControlExtrusionNoOrient.Checked = true;
                    mainForm.mnuPolygonCursorControlExtrusionHalfOrient.Checked = false;
                    mainForm.mnuPolygonCursorControlExtrusionFullOrient.Checked = false;
                }
            }
        }

        public bool EnsureSteppingHappeningInExtrusion
        {
            get
            {
                // Read-only: only the menu item can change this option.
                return mainForm.mnuEnsureSteppingHappeningInExtrusionOperations.Checked;
            }
        }

        public bool AutoRestoreLastSubobjectSelection
        {
            get
            {
                return mainForm.mnuAutoRestoreLastSubobjectSelection.Checked;
            }
            set
            {
                mainForm.mnuAutoRestoreLastSubobjectSelection.Checked = value;
            }
        }

        public bool RevertToDefaultRadialMenuInEmptySpace
        {
            get
            {
                return mainForm.mnuRevertToDefaultRadialMenuInEmptySpace.Checked;
            }
            set
            {
                mainForm.mnuRevertToDefaultRadialMenuInEmptySpace.Checked = value;
            }
        }

        public bool ShowCreaseEdgeColor
        {
            get
            {
                return mainForm.mnuShowCreaseEdgeColor.Checked;
            }
            set
            {
                mainForm.mnuShowCreaseEdgeColor.Checked = value;
            }
        }

        public bool ShowUVSeamEdgeColor
        {
            get
            {
                return mainForm.mnuShowUVSeam.Checked;
            }
            set
            {
                mainForm.mnuShowUVSeam.Checked = value;
            }
        }

        public bool ShowSubdEdges
        {
            get
            {
                return mainForm.mnuShowSubdEdges.Checked;
            }
            set
            {
                mainForm.mnuShowSubdEdges.Checked = value;
            }
        }

        public bool ShowCreaseEdgeColorOnUnsubdOrganicMesh
        {
            get
            {
                return mainForm.mnuShowCreaseEdgeColorOnUnsubdOrganicMesh.Checked;
            }
            set
            {
                mainForm.mnuShowCreaseEdgeColorOnUnsubdOrganicMesh.Checked = value;
            }
        }

        public bool ShowOpenEdgeColor
        {
            get
            {
                return mainForm.mnuShowOpenEdgeColor.Checked;
            }
            set
            {
                mainForm.mnuShowOpenEdgeColor.Checked = value;
            }
        }

        public bool ShowHardEdgeColor2
        {
            get
            {
                return mainForm.mnuShowHardEdgeColor2.Checked;
            }
            set
            {
                mainForm.mnuShowHardEdgeColor2.Checked = value;
            }
        }

        public bool ShowHardEdgeColor
        {
            get
            {
                return mainForm.mnuShowHardEdgeColor.Checked;
            }
            set
            {
                mainForm.mnuShowHardEdgeColor.Checked = value;
            }
        }

        public bool ShowHardEdgeColorOnUnSelected
        {
            get
            {
                return mainForm.mnuShowHardEdgesOnUnselected.Checked;
            }
            set
            {
                mainForm.mnuShowHardEdgesOnUnselected.Checked = value;
            }
        }

        public bool HideEdgesInObjectMode
        {
            get
            {
                return mainForm.mnuHideEdgesInObjectMode.Checked;
            }
            set
            {
                mainForm.mnuHideEdgesInObjectMode.Checked = value;
            }
        }

        public bool RenderEdgesWithSpecifiedColorInObjectMode
        {
            get
            {
                return mainForm.mnuRenderEdgesWithSpecifiedColorInObjectMode.Checked;
            }
            set
            {
                mainForm.mnuRenderEdgesWithSpecifiedColorInObjectMode.Checked = value;
            }
        }

        public bool ShowHardEdgeColorOnUnSelectedAllTime
        {
            get
            {
                return ShowHardEdgeColorOnUnSelected;
            }
        }

        public bool ShowGuidLines
        {
            get
            {
                return mainForm.mnuShowGuidLines.Checked;
            }
            set
            {
                mainForm.mnuShowGuidLines.Checked = value;
            }
        }

        public bool RenderImagePlaneWithSpecialOptions
        {
            get
            {
                return mainForm.mnuRenderImagePlaneWithSpecialOptions.Checked;
            }
            set
            {
                mainForm.mnuRenderImagePlaneWithSpecialOptions.Checked = value;
            }
        }
        
        public bool ShowObjectPivotInObjectMeshMode
        {
            get
            {
                return mainForm.mnuShowObjectPivotInObjectMeshMode.Checked;
            }
            set
            {
                mainForm.mnuShowObjectPivotInObjectMeshMode.Checked = value;
            }
        }

        public bool ShowObjectPivotInSubobjectMode
        {
            get
            {
                return mainForm.mnuShowObjectPivotInSubobjectMode.Checked;
            }
            set
            {
                mainForm.mnuShowObjectPivotInSubobjectMode.Checked = value;
            }
        }

        public bool ApplyDefaultTexture
        {
            get
            {
                return Character.ApplyDefaultTexture;
            }
            set
            {
                // Character holds the value the getter returns; the menu item is updated to match.
                Character.ApplyDefaultTexture = value;
                mainForm.mnuApplyDefaultTexture.Checked = value;
            }
        }

        public bool RetopoModeEnabled
        {
            get
            {
                // Delegates to the scene explorer control, which holds the retopo mode state.
                return sceneExplorerControl.RetopoModeEnabled;
            }
            set
            {
                sceneExplorerControl.RetopoModeEnabled = value;
            }
        }

        public bool SynchronizeUVSelectionAndPolygonSelection
        {
            get
            {
                // Delegates to the UV unwrap operation, which holds this state.
                return uvUnwrapOp.SynchronizeUVSelectionAndPolygonSelection;
            }
            set
            {
                uvUnwrapOp.SynchronizeUVSelectionAndPolygonSelection = value;
            }
        }

        public bool AutoSetSceneScaleEnabled
        {
            get
            {
                return mainForm.mnuAutoSetSceneScaleEnabled.Checked;
            }
            set
            {
                mainForm.mnuAutoSetSceneScaleEnabled.Checked = value;
            }
        }

        public bool IgnoreWiredPolygonOnSelection
        {
            get
            {
                return mainForm.mnuIgnoreWiredPolygonOnSelection.Checked;
            }
            set
            {
                mainForm.mnuIgnoreWiredPolygonOnSelection.Checked = value;
            }
        }

        public bool IgnoreWiredPolygonOnSelection_Used
        {
            get
            {
                return IgnoreWiredPolygonOnSelection;
            }
        }
        public bool IgnoreWiredPolygonOnSelectionUsed
        {
            get
            {
                // The option applies only in vertex, edge and polygon modes; in any other object
                // mode this returns false whatever the menu shows.
                if (currentObjectMode != ObjectMode.vertex &&
                    currentObjectMode != ObjectMode.edge &&
                    currentObjectMode != ObjectMode.polygon)
                {
                    return false;
                }

                return IgnoreWiredPolygonOnSelection;
            }
        }

        public bool IgnoreTransparentPolygonOnSelection
        {
            get
            {
                // Stored in an internal field rather than a menu item.
                return IgnoreTransparentPolygonOnSelectionInternal;
            }
            set
            {
                IgnoreTransparentPolygonOnSelectionInternal = value;
            }
        }


        public bool OccludedSelectionEnabled
        {
            get
            {
                return mainForm.mnuSubobjectOcclusionSelectionEnabled.Checked;
            }
            set
            {
                mainForm.mnuSubobjectOcclusionSelectionEnabled.Checked = value;
            }
        }

        public bool OccludedSelectionEnabled_Object
        {
            get
            {
                return mainForm.mnuObjectOcclusionSelectionEnabled.Checked;
            }
            set
            {
                mainForm.mnuObjectOcclusionSelectionEnabled.Checked = value;
            }
        }

        public bool ProportionalSubobjectSlideUsed
        {
            get
            {
                // even trigger to the toggle
                if (shortCutToolManager.IsEvenProportionalSlideToggleKeyActivated)
                {
                    // While the even proportional slide toggle key is active, the stored setting
                    // is inverted; for example, a stored true reads as false while the key is
                    // held.
                    return !ProportionalSubobjectSlide;
                }
                else
                {
                    return ProportionalSubobjectSlide;
                }
            }
        }

        public bool UseVertexNormalForRetopSnappingOnTransform
        {
            get
            {
                // Reads the menu item live; there is no cached copy.
                return mainForm.mnuUsingVertexNormalForRetopoSnapOnTransform.Checked;
            }
            set
            {
                mainForm.mnuUsingVertexNormalForRetopoSnapOnTransform.Checked = value;
            }
        }

        public bool ViewCameraInfoRenderEnabled
        {
            get
            {
                return mainForm.mnuShowViewportCameraInfo.Checked;
            }
            set
            {
                mainForm.mnuShowViewportCameraInfo.Checked = value;
            }
        }

        public bool AdvanceLookAtPointOnZoomingInOrthographicView
        {
            get
            {
                return mainForm.mnuAdvanceLookAtPointOnZoomingInOrthographicView.Checked;
            }
            set
            {
                mainForm.mnuAdvanceLookAtPointOnZoomingInOrthographicView.Checked = value;
            }
        }

        public bool MaintainBothCameraFocusPositionOnOrhtoViewZooming
        {
            get
            {
                return mainForm.mnuCameraFocusPointBothFixedOnOrthoViewZooming.Checked;
            }
            set
            {
                mainForm.mnuCameraFocusPointBothFixedOnOrthoViewZooming.Checked = value;
            }
        }

        public bool AutoOptimizePolygonRetopoRewindEnabled
        {
            get
            {
                return mainForm.mnuAutoPolygonRetopoRewind.Checked;
            }
        }

        public bool UVPreservedEnabled
        {
            get
            {
                return mainForm.mnuPreserveUVsEnabled.Checked;
            }
        }

        public bool KeyStrokeDisplayEnabled
        {
            get
            {
                return mainForm.mnuKeyStrokeDisplay.Checked;
            }
            set
            {
                mainForm.mnuKeyStrokeDisplay.Checked = value;
            }
        }

        public bool ShowUIKeyStrokeDisplayOnly
        {
            get
            {
                return true;
            }
        }
        
        public bool Show2DPanZoomFrameEnabled
        {
            get
            {
                return mainForm.mnuShow2DPanZoomFrame.Checked;
            }
            set
            {
                mainForm.mnuShow2DPanZoomFrame.Checked = value;
            }
        }

        public bool ObjectSurfaceSlideEnabled
        {
            get
            {
                return mainForm.mnuObjectSurfaceSlideEnabled.Checked;
            }
            set
            {
                mainForm.mnuObjectSurfaceSlideEnabled.Checked = value;
            }
        }

        public bool SubobjectRotationSlideEnabled
        {
            get
            {
                return mainForm.mnuSubobjectRotationSlideEnabled.Checked;
            }
            set
            {
                mainForm.mnuSubobjectRotationSlideEnabled.Checked = value;
            }
        }

        public bool SubobjectRotationSlideEnabled_EdgeDir
        {
            get
            {
                return mainForm.mnuSubobjectRotationSlideEnabled_EdgeDir.Checked;
            }
            set
            {
                mainForm.mnuSubobjectRotationSlideEnabled_EdgeDir.Checked = value;
            }
        }

        public bool ObjectPoseOffsetEnabled
        {
            get
            {
                return mainForm.mnuObjectPoseOffsetEnabled.Checked;
            }
            set
            {
                mainForm.mnuObjectPoseOffsetEnabled.Checked = value;
            }
        }
        /// <summary>
        /// Returns the pose offset built from the manipulation input control's current values, not
        /// from the stored matrix, so edits made in the UI after SetRefObjectPoseOffset are picked
        /// up. It returns null when no offset has been stored or when the built matrix is within
        /// 1e-7 of identity in the compared elements. For example, UI values of 0 everywhere give
        /// identity and null, while x = 2 makes dM.M41 = 2 and returns a matrix with M41 = 2.
        /// </summary>
        LanlaNor.ReferenceMatrix refObjectPoseOffset
        {
            get
            {
                // The stored reference acts as an on switch: while it is null, the UI values are
                // ignored and null is returned.
                if(refObjectPoseOffsetInternal != null)
                {
                    SlimDX.Matrix matrix = refObjectPoseOffsetInternal.matrix;
                    float x, y, z, rotX, rotY, rotZ;
                    transformManager.manipulationInputControl.GetObjectPoseOffsetValue(out x, out y, out z, out rotX, out rotY, out rotZ);

                    // Rotation angles arrive in degrees and are converted to radians, then
                    // combined as RotationZ * RotationY * RotationX.
                    matrix = Matrix.RotationZ(Geometry.DegreeToRadian(rotZ)) * Matrix.RotationY(Geometry.DegreeToRadian(rotY)) * Matrix.RotationX(Geometry.DegreeToRadian(rotX));
                    matrix.M41 = x;
                    matrix.M42 = y;
                    // The UI z is negated into M43; SetRefObjectPoseOffset applies the same
                    // negation in reverse, so a UI z of 4 becomes M43 = -4 and reads back as 4.
                    matrix.M43 = -z;

                    // Tolerance for treating the offset as identity, which absorbs rounding noise
                    // from the degree-to-radian and trigonometric steps.
                    float diff = 0.0000001f;
                    var dM = matrix - Matrix.Identity;

                    // Checks the rotation and translation elements one by one and stops at the
                    // first that differs from identity.
                    bool bDiff = false;
                    if (Math.Abs(dM.M11) > diff) {
                        bDiff = true;
                    } else if (Math.Abs(dM.M12) > diff) {
                        bDiff = true;
                    } else if (Math.Abs(dM.M13) > diff) {
                        bDiff = true;
                    } else if (Math.Abs(dM.M21) > diff) {
                        bDiff = true;
                    } else if (Math.Abs(dM.M22) > diff) {
                        bDiff = true;
                    } else if (Math.Abs(dM.M23) > diff) {
                        bDiff = true;
                    } else if (Math.Abs(dM.M31) > diff) {
                        bDiff = true;
                    } else if (Math.Abs(dM.M32) > diff) {
                        bDiff = true;
                    } else if (Math.Abs(dM.M33) > diff) {
                        bDiff = true;
                    } else if (Math.Abs(dM.M41) > diff) {
                        bDiff = true;
                    } else if (Math.Abs(dM.M42) > diff) {
                        bDiff = true;
                    } else if (Math.Abs(dM.M43) > diff) {
                        bDiff = true;
                    }

                    // Only a non-identity offset is returned, so callers can treat null as "no
                    // offset to apply".
                    if(bDiff)
                    {
                        return new LanlaNor.ReferenceMatrix(matrix);
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// Stores the reference matrix and, when it is not null, fills the manipulation input
        /// control with its rotation in degrees, its translation, and the given object scale.
        /// Passing null clears the stored reference, which makes refObjectPoseOffset return null,
        /// but leaves the UI fields unchanged.
        /// </summary>
        void SetRefObjectPoseOffset(ReferenceMatrix refMat, Vector3 vScale)
        {
            refObjectPoseOffsetInternal = refMat;

            if(refMat != null)
            {
                float rotXr, rotYr, rotZr;
                // Extracts X, Y and Z rotation angles in radians, which are then converted to
                // degrees for the input control.
                My3DUtil.GetMatrixRotationRepresentationXYZ(refMat.matrix, 0, 0, 0, false, out rotXr, out rotYr, out rotZr);

                float rotX = Geometry.RadianToDegree(rotXr);
                float rotY = Geometry.RadianToDegree(rotYr);
                float rotZ = Geometry.RadianToDegree(rotZr);

                float x, y, z;
                x = refMat.matrix.M41;
                y = refMat.matrix.M42;
                // M43 is negated for display, the inverse of the negation in refObjectPoseOffset.
                z = -refMat.matrix.M43;

                transformManager.manipulationInputControl.SetObjectPoseOffsetValue(x, y, z, rotX, rotY, rotZ);
                transformManager.manipulationInputControl.SetObjectPoseOffsetObjectScale(vScale);
            }
        }

        /// <summary>
        /// Same as refObjectPoseOffset, but with the translation multiplied per axis by the pose
        /// offset scale read from the input control; rotation is left untouched. For example,
        /// translation (2, 3, -4) with scale (2, 1, 0.5) becomes (4, 3, -2).
        /// </summary>
        ReferenceMatrix ObjectPoseOffsetWithPoseOffsetScale
        {
            get
            {
                ReferenceMatrix refMatX = refObjectPoseOffset;

                if(refMatX != null)
                {
                    transformManager.manipulationInputControl.GetObjectPoseOffsetScale(out float x, out float y, out float z);
                    // SlimDX Matrix is a value type, so m is a copy and scaling it does not change
                    // refMatX.
                    var m = refMatX.matrix;
                    m.M41 *= x;
                    m.M42 *= y;
                    m.M43 *= z;

                    return new ReferenceMatrix(m);
                }

                // Null when no pose offset applies, with the same meaning as in
                // refObjectPoseOffset.
                return null;
            }
        }

        public bool MeshHierarchyModeUIHidden
        {
            get
            {
                return meshHierarchyModeUIHidden;
            }
            set
            {
                // The field is stored, then mesh, bone and mesh-mode UI is hidden or shown using
                // the negated value, and the views are redrawn.
                meshHierarchyModeUIHidden = value;

                mainForm.modelDesignMainControl.cbxModComponent.Visible = !value;
                mainForm.modelDesignMainControl.cbxModBone.Visible = !value;
                mainForm.mnuSetMeshMode.Visible = !value;

                // These calls receive the negated flag, so true here means the option UI stays
                // visible.
                mainForm.bodyModControl.SetObjectCombineMultiMeshUI(!value);
                mainForm.bodyModControl.characterPivotControl.HideOptionUI(!value);

                graphicWindow.UpdateAllViews();
            }
        }

        public bool IsInSplinePointSelectableMode
        {
            get
            {
                // Spline points are only relevant for a current object that is not a mesh object;
                // otherwise this always returns false.
                if(characterCurrent != null && !characterCurrent.isMeshObject)
                {
                    // An operation in spline vertex mode makes points selectable whatever the
                    // object mode.
                    if (IsInSplineVertexMode) { 
                        return true; 
                    }

                    // simply check whether the current mode allows showing spline points
                    if (graphicWindow.ShowSplinePointsInVertexModeOnly)
                    {
                        // This reads the graphic window's setting, not this class's menu-backed
                        // property of the same name.
                        return currentObjectMode == ObjectMode.vertex;
                    }
                    else
                    {
                        // Without the vertex-only restriction, points are selectable in vertex,
                        // edge, polygon and component modes; for example, polygon mode gives true
                        // here but false under the restriction.
                        return currentObjectMode == ObjectMode.vertex ||
                            currentObjectMode == ObjectMode.edge ||
                            currentObjectMode == ObjectMode.polygon ||
                            currentObjectMode == ObjectMode.component;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Return whether to activate vertex highlight
        /// </summary>
        public bool SplinePointsHighlightableOnSelectedSplines
        {
            get
            {
                // Highlighting needs a non-mesh current object, points that are selectable or
                // forced visible by a tool, and no tool blocking it; a block overrides the other
                // two conditions.
                if (characterCurrent != null && !characterCurrent.isMeshObject)
                {
                    if ( (IsInSplinePointSelectableMode || ShowSplinePointsOnSelectedSplinesNeeded) && ! SplineVertexHighlightBlocked)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool SplineVertexHighlightBlocked
        {
            get
            {
                // Non-mesh objects only; a mesh object or no current object is never blocked.
                if (characterCurrent != null && !characterCurrent.isMeshObject)
                {
                    // The current operation is asked first; if it does not block, the active
                    // streamline tool is checked next.
                    if(currentOperation != null)
                    {
                        if(currentOperation.SplineVertexHighlightBlocked)
                        {
                            return true;
                        }
                    }

                    // stream line op is not managed by currentOperation

                    if(streamLineEngine.activatedStrlTool != null)
                    {
                        // Either source blocking is enough to return true.
                        if (streamLineEngine.activatedStrlTool.SplineVertexHighlightBlocked)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }
        

        public bool ShowSplinePointsOnSelectedSplinesNeeded
        {
            get
            {
                // True when the current operation or the active streamline tool asks to show
                // spline points on selected splines; mesh objects and no current object give
                // false.
                if (characterCurrent != null && !characterCurrent.isMeshObject)
                {
                    if(currentOperation != null)
                    {
                        if(currentOperation.ShowSplineVertex)
                        {
                            return true;
                        }
                    }

                    // special tools having visible spline points

                    if(streamLineEngine.activatedStrlTool != null)
                    {
                        // The streamline tool is checked even when a current operation exists but
                        // does not show points.
                        if(streamLineEngine.activatedStrlTool.ShowSplineVertex)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        public bool IsInSplineVertexMode
        {
            get
            {
                // Depends only on the current operation; unlike the other spline predicates, it
                // does not look at the current object.
                if (currentOperation != null)
                {
                    if (currentOperation.IsInSplineVertexMode)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// Scale values come from the transform manager as strings, in whatever text form it keeps
        /// them.
        /// </summary>
        public string objectScaleX
        {
            get
            {
                return transformManager.objectScaleX;
            }
        }

        public string objectScaleY
        {
            get
            {
                return transformManager.objectScaleY;
            }
        }

        public string objectScaleZ
        {
            get
            {
                return transformManager.objectScaleZ;
            }
        }

        // Tweak 
        public bool TweakShortcutPointPick
        {
            // Reading returns the live value in tweakOp, but writing only stores the value in a
            // hold field; it reaches tweakOp when ApplyCustomSettings runs, so a read right after
            // a write can return the old value.
            get
            {
                return tweakOp.PointPickShortcut;
            }
            set
            {
                tweakShortcutPointPickInHold = value;
            }
        }
        /// <summary>
        /// Same staging as the point pick option: the setter writes a hold field, and the getter
        /// reads the value currently in tweakOp.
        /// </summary>
        public bool TweakSubobjectPickModeDependent
        {
            get
            {
                return tweakOp.SubobjectPickModeDependent;
            }
            set
            {
                tweakSubobjectPickModeDependentInHold = value;
            }
        }

        /// <summary>
        /// Copies both held tweak settings into tweakOp; until this runs, writes to the two tweak
        /// properties have no effect on the operation.
        /// </summary>
        public void ApplyCustomSettings()
        {
            tweakOp.PointPickShortcut = tweakShortcutPointPickInHold;
            tweakOp.SubobjectPickModeDependent = tweakSubobjectPickModeDependentInHold;
        }
    }
}
