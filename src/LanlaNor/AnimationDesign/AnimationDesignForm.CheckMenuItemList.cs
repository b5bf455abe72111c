/*
 * Registers a large fixed set of the form's menu items in two membership lists, answers whether a
 * given item belongs to either list, and sizes owner-drawn menu items. SetCheckMenuItemList fills
 * checkMenuItemList and dockWindowMenuItemList by appending, and the two Contains methods then
 * query whatever those lists hold at call time. Three static properties forward font settings to
 * static members of My3DUtil and AbstractGraphicWindow instead of storing their own values. The
 * static mi_MeasureItem handler reads the forwarded font family and menu size, scales them by
 * My3DUtil.menuItemScale, and sets each item's height and width either from a fixed separator rule
 * or from the measured caption.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using SlimDX;
using Font = System.Drawing.Font;
using System.IO.Compression;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm
    {
        /// <summary>
        /// Appends the form's menu item fields to checkMenuItemList and the dock window items to
        /// dockWindowMenuItemList. It only adds and never clears, so calling it a second time
        /// appends every item again; the Contains answers below stay the same, but the lists grow.
        /// Both list fields must already exist. mnuUserToolsWindow must be non-null before the loop
        /// near the end runs, or that loop throws NullReferenceException. Any other field that is
        /// still null is added as a null entry rather than failing.
        /// </summary>
        void SetCheckMenuItemList()
        {
            // The order of the Add calls has no effect on the lookups below, because Contains only
            // tests whether an item is present. Grouping them by menu keeps new entries easy to
            // place.
            this.checkMenuItemList.Add(this.mnuSnappingEnable);
            this.checkMenuItemList.Add(this.mnuSnappingGridPoint);
            this.checkMenuItemList.Add(this.mnuSnappingGridLine);
            this.checkMenuItemList.Add(this.mnuSnappingVertex);
            this.checkMenuItemList.Add(this.mnuSnappingEdge);
            this.checkMenuItemList.Add(this.mnuSnappingEdgeMidPoint);
            this.checkMenuItemList.Add(this.mnuSnappingFace);
            this.checkMenuItemList.Add(this.mnuSnappingPolygonCenter);
            this.checkMenuItemList.Add(this.mnuSnappingSpline);
            this.checkMenuItemList.Add(this.mnuSnappingObject);
            this.checkMenuItemList.Add(this.mnuSnappingMesh);
            this.checkMenuItemList.Add(this.mnuSnappingPlane);

            // The toggle variants are separate MenuItem objects from the entries above, so each
            // one needs its own Add for a membership test on it to succeed.
            this.checkMenuItemList.Add(this.mnuSnappingToggleGridPoint);
            this.checkMenuItemList.Add(this.mnuSnappingToggleGridLine);
            this.checkMenuItemList.Add(this.mnuSnappingToggleVertex);
            this.checkMenuItemList.Add(this.mnuSnappingToggleEdge);
            this.checkMenuItemList.Add(this.mnuSnappingToggleEdgeMidPoint);
            this.checkMenuItemList.Add(this.mnuSnappingToggleFace);
            this.checkMenuItemList.Add(this.mnuSnappingTogglePolygonCenter);
            this.checkMenuItemList.Add(this.mnuSnappingToggleSpline);
            this.checkMenuItemList.Add(this.mnuSnappingToggleObject);
            this.checkMenuItemList.Add(this.mnuSnappingToggleMesh);
            this.checkMenuItemList.Add(this.mnuSnappingTogglePlane);

            // Some fields, such as the retopo, symmetry and culling items, are added again further
            // down. Contains returns true for them whether they are stored once or several times.
            this.checkMenuItemList.Add(this.mnuTurnAllSnappingsOn);
            this.checkMenuItemList.Add(this.mnuTurnAllSnappingsOff);
            this.checkMenuItemList.Add(this.mnuUseObjectOrientationInSuobjectSnapping);

            this.checkMenuItemList.Add(this.mnuRetopoModeEnabled);
            this.checkMenuItemList.Add(this.mnuSymmetryEnabled);
            this.checkMenuItemList.Add(this.mnu3DCoatApplinkEnabled);

            this.checkMenuItemList.Add(this.mnuSqareMarquee);
            this.checkMenuItemList.Add(this.mnuCircleMarquee);
            this.checkMenuItemList.Add(this.mnuLassoMarquee);
            this.checkMenuItemList.Add(this.mnuFenceMarquee);
            this.checkMenuItemList.Add(this.mnuCrossingSelection);
            this.checkMenuItemList.Add(this.mnuWindowSelection);

            this.checkMenuItemList.Add(this.mnuApplyDefaultTexture);
            this.checkMenuItemList.Add(this.mnuAOEnabled);
            this.checkMenuItemList.Add(this.mnuFogEnabled);
            this.checkMenuItemList.Add(this.mnuAntiAliasEnabled);
            this.checkMenuItemList.Add(this.mnuPreview);
            this.checkMenuItemList.Add(this.mnuSilhouette);
            this.checkMenuItemList.Add(this.mnuModelingCullBackFacing);
            this.checkMenuItemList.Add(this.mnuModelingCullFrontFacing);
            this.checkMenuItemList.Add(this.mnuModelingCullNone);

            this.checkMenuItemList.Add(this.mnuAutoSetSceneScaleEnabled);
            this.checkMenuItemList.Add(this.mnuGameModeNavigationEnabled);
            this.checkMenuItemList.Add(this.mnuKeylessViewNavigationEnabled);
            this.checkMenuItemList.Add(this.mnuRotatSpinViewOn);
            this.checkMenuItemList.Add(this.mnuSynchronizeViewZooming);
            this.checkMenuItemList.Add(this.mnuSynchronizeViewports);
            this.checkMenuItemList.Add(this.mnuUseWorldSpceNavigation);
            this.checkMenuItemList.Add(this.mnuUseWorldUpAxisInViewportRotation);
            this.checkMenuItemList.Add(this.mnuUseWorldUpAxisInViewportRotationSelected);
            this.checkMenuItemList.Add(this.mnuWindowZoomViewEnabled);

            this.checkMenuItemList.Add(this.mnuSortObjectRenderOrderEnabled);

            this.checkMenuItemList.Add(this.mnuHideToolBarOnFullScreen);
            this.checkMenuItemList.Add(this.mnuHideTitleNMenuOnFullScreen);
            this.checkMenuItemList.Add(this.mnuHideEdgeVertexOnViewportNavigating);
            this.checkMenuItemList.Add(this.mnuRenderPreviewObjectInSilhouette);
            this.checkMenuItemList.Add(this.mnuPreviewInInactiveViewportEnabled);
            this.checkMenuItemList.Add(this.mnuAOEnabledOnPreview);
            this.checkMenuItemList.Add(this.mnuExceptHardEdgeHidingOnViewportNavigating);
            this.checkMenuItemList.Add(this.mnuHideGridOnViewportNavigating);
            this.checkMenuItemList.Add(this.mnuHideGridAxisOnViewportNavigating);
            this.checkMenuItemList.Add(this.mnuHideHierarchyLineOnViewportNavigating);
            this.checkMenuItemList.Add(this.mnuHideHUDOnViewportNavigating);
            this.checkMenuItemList.Add(this.mnuHideManipulatorOnViewportNavigating);
            this.checkMenuItemList.Add(this.mnuHideSilhouetteOnPreview);
            this.checkMenuItemList.Add(this.mnuHideSplineOnPreview);
            this.checkMenuItemList.Add(this.mnuHideSymmetryPlaneOnPreview);
            this.checkMenuItemList.Add(this.mnuHideViewTypeLabelsOnViewportNavigating);
            this.checkMenuItemList.Add(this.mnuHideWorkplaneOnViewportNavigating);
            this.checkMenuItemList.Add(this.mnuSharpEdgeStyleRenderingDisabledOnPreview);

            // This field was already added at the end of the block above. The second Add only
            // stores another reference to the same object.
            this.checkMenuItemList.Add(this.mnuSharpEdgeStyleRenderingDisabledOnPreview);
            this.checkMenuItemList.Add(this.mnuShowMeshOnPreview);
            this.checkMenuItemList.Add(this.mnuUnselectedObjectInTransparentDisabledOnViewNavigating);

            this.checkMenuItemList.Add(this.mnuShowCreaseEdgeColor);
            this.checkMenuItemList.Add(this.mnuShowCreaseEdgeColorOnUnsubdOrganicMesh);
            this.checkMenuItemList.Add(this.mnuShowHardEdgeColor2);
            this.checkMenuItemList.Add(this.mnuShowEdgesOnFrozen);
            this.checkMenuItemList.Add(this.mnuShowEdgesOnUnselected);
            this.checkMenuItemList.Add(this.mnuShowGuidLines);
            this.checkMenuItemList.Add(this.mnuShowHardEdgeColor);
            this.checkMenuItemList.Add(this.mnuShowHardEdgesOnUnselected);
            this.checkMenuItemList.Add(this.mnuHideEdgesInObjectMode);
            this.checkMenuItemList.Add(this.mnuRenderEdgesWithSpecifiedColorInObjectMode);
            this.checkMenuItemList.Add(this.mnuShowObjectPivotInObjectMeshMode);
            this.checkMenuItemList.Add(this.mnuShowObjectPivotInSubobjectMode);
            this.checkMenuItemList.Add(this.mnuShowOpenEdgeColor);
            this.checkMenuItemList.Add(this.mnuShowSubdEdges);
            this.checkMenuItemList.Add(this.mnuRenderUnselectedObjectInTransparent);
            this.checkMenuItemList.Add(this.mnuShowUVSeam);

            // These three culling items were also appended in the rendering block above, so each
            // now appears twice in checkMenuItemList.
            this.checkMenuItemList.Add(this.mnuModelingCullBackFacing);
            this.checkMenuItemList.Add(this.mnuModelingCullNone);
            this.checkMenuItemList.Add(this.mnuModelingCullFrontFacing);
            this.checkMenuItemList.Add(this.mnuModelingBackFaceInGray);
            this.checkMenuItemList.Add(this.mnuRenderInstancesInInstanceMaterial);
            this.checkMenuItemList.Add(this.mnuModelingSolid);
            this.checkMenuItemList.Add(this.mnuModelingSolidGray);
            this.checkMenuItemList.Add(this.mnuModelingTransparent);
            this.checkMenuItemList.Add(this.mnuModelingWireMesh);
            this.checkMenuItemList.Add(this.mnuEnableMatCap);
            this.checkMenuItemList.Add(this.mnuEnableVertexColorRender);

            this.checkMenuItemList.Add(this.mnuAdvanceLookAtPointOnZoomingInOrthographicView);
            this.checkMenuItemList.Add(this.mnuCameraPositionFixedOnOrthoViewZooming);
            this.checkMenuItemList.Add(this.mnuCameraFocusPointBothFixedOnOrthoViewZooming);
            this.checkMenuItemList.Add(this.mnuSetViewNavigationSpaceToWorkplane);
            this.checkMenuItemList.Add(this.mnuSetViewNavigationSpaceToWorld);
            this.checkMenuItemList.Add(this.mnuViewRotatePivotWithSelectionCameraFocusPoint);
            this.checkMenuItemList.Add(this.mnuViewRotatePivotWithSelectionObjectPivot);
            this.checkMenuItemList.Add(this.mnuViewRotatePivotWithSelectionPointOfInterest);
            this.checkMenuItemList.Add(this.mnuViewRotatePivotWithSelectionSelectionCenter);
            this.checkMenuItemList.Add(this.mnuViewRotatePivotWithSelectionWorkplaneOrigin);
            this.checkMenuItemList.Add(this.mnuViewRotatePivotWithSelectionWorldOrigin);
            this.checkMenuItemList.Add(this.mnuViewRotatePivotNoSelectionCameraFocusPoint);
            this.checkMenuItemList.Add(this.mnuViewRotatePivotNoSelectionLastSelectionCenter);
            this.checkMenuItemList.Add(this.mnuViewRotatePivotNoSelectionObjectPivot);
            this.checkMenuItemList.Add(this.mnuViewRotatePivotNoSelectionWorkplaneOrigin);
            this.checkMenuItemList.Add(this.mnuViewRotatePivotNoSelectionWorldOrigin);

            this.checkMenuItemList.Add(this.menuViewPan);
            this.checkMenuItemList.Add(this.menuViewZoom);
            this.checkMenuItemList.Add(this.menuViewRotate);
            this.checkMenuItemList.Add(this.menuViewRotateSpin);

            this.checkMenuItemList.Add(this.mnuHeadLightOn);
            this.checkMenuItemList.Add(this.mnuLightToolOn);
            this.checkMenuItemList.Add(this.mnuAttachLightsToViewportCamera);
            this.checkMenuItemList.Add(this.mnuAttachLightsToViewportCameraAllViews);
            this.checkMenuItemList.Add(this.mnuAttachMainLightToCamera);
            this.checkMenuItemList.Add(this.mnuDettachLightsOffViewportCamera);
            this.checkMenuItemList.Add(this.mnuDettachLightsOffViewportCameraAllViews);
            this.checkMenuItemList.Add(this.mnuDettachMainLightOffCamera);


            this.checkMenuItemList.Add(this.mnuShowHUD);
            this.checkMenuItemList.Add(this.mnuHUDHorizontalStyle);
            this.checkMenuItemList.Add(this.mnuHUDVerticalStyle);
            this.checkMenuItemList.Add(this.mnuShowActivatedToolCueInfo);
            this.checkMenuItemList.Add(this.mnuDisplayGridSize);
            this.checkMenuItemList.Add(this.mnuShowIsolateOperationStatus);
            this.checkMenuItemList.Add(this.mnuShowManipulatorState);
            this.checkMenuItemList.Add(this.mnuShowManipulationData);
            this.checkMenuItemList.Add(this.mnuShowObjectScale);
            this.checkMenuItemList.Add(this.mnuShowSceneInfo);
            this.checkMenuItemList.Add(this.mnuShowSnappingState);
            this.checkMenuItemList.Add(this.mnuShowSteppingState);
            this.checkMenuItemList.Add(this.mnuShowStreamLineToolHotkeyPrompt);
            this.checkMenuItemList.Add(this.mnuShowSubdLevel);
            this.checkMenuItemList.Add(this.mnuShowViewSize);
            this.checkMenuItemList.Add(this.mnuKeyStrokeDisplay);

            this.checkMenuItemList.Add(this.mnuObjectHighlightEnabled);
            this.checkMenuItemList.Add(this.mnuPivotTransformVisibleInSelectionMode);
            this.checkMenuItemList.Add(this.mnuPivotTransformHiddenAllTime);
            this.checkMenuItemList.Add(this.mnuRenderBGImgInFront);
            this.checkMenuItemList.Add(this.mnuRenderImagePlaneInFront);
            this.checkMenuItemList.Add(this.mnuRenderGridBehindObjects);
            this.checkMenuItemList.Add(this.mnuShow2DPanZoomFrame);
            this.checkMenuItemList.Add(this.mnuShowCameraRangeLine);
            this.checkMenuItemList.Add(this.mnuFPS);
            this.checkMenuItemList.Add(this.menuShowGrid);
            this.checkMenuItemList.Add(this.mnuShowGridAxis);
            this.checkMenuItemList.Add(this.mnuShowHierarchyLine);
            this.checkMenuItemList.Add(this.mnuShowLastExecutedCommand);
            this.checkMenuItemList.Add(this.mnuShowSnappingTolerance);
            this.checkMenuItemList.Add(this.mnuShowSplinePointsInVertexModeOnly);
            this.checkMenuItemList.Add(this.mnuShowSplineTangents);
            this.checkMenuItemList.Add(this.mnuShowSymmetryPlane);
            this.checkMenuItemList.Add(this.mnuShowUnselectedSplinePoints);
            this.checkMenuItemList.Add(this.mnuShowViewportButtons);
            this.checkMenuItemList.Add(this.mnuShowViewportHotToolButtons);
            this.checkMenuItemList.Add(this.mnuShowViewportCameraInfo);
            this.checkMenuItemList.Add(this.mnuShowViewportCameraFocusPlane);
            this.checkMenuItemList.Add(this.mnuShowViewportCornerGadgets);

            this.checkMenuItemList.Add(this.mnuSubobjectHighlightEnabled);

            this.checkMenuItemList.Add(this.mnuTransformValueDisplayEnabled);
            this.checkMenuItemList.Add(this.mnuTransformValueDisplayFixedPos);
            this.checkMenuItemList.Add(this.mnuTransformValueDisplayFloatingPos);
            this.checkMenuItemList.Add(this.mnuMoveManipulator);
            this.checkMenuItemList.Add(this.mnuRotateManipulator);
            this.checkMenuItemList.Add(this.mnuScaleManipulator);
            this.checkMenuItemList.Add(this.mnuUniversalManipulator);
            this.checkMenuItemList.Add(this.mnuSelectionMode);
            this.checkMenuItemList.Add(this.mnuManipulatroPivotOrientationWorld);
            this.checkMenuItemList.Add(this.mnuManipulatroPivotOrientationObject);
            this.checkMenuItemList.Add(this.mnuManipulatroPivotOrientationSelection);
            this.checkMenuItemList.Add(this.mnuManipulatroPivotOrientationParent);
            this.checkMenuItemList.Add(this.mnuManipulatroPivotOrientationScreen);
            this.checkMenuItemList.Add(this.mnuManipulatroPivotOrientationManual);

            this.checkMenuItemList.Add(this.mnuSetObjectMode);
            this.checkMenuItemList.Add(this.mnuSetMeshMode);
            this.checkMenuItemList.Add(this.mnuSetPolygonMode);
            this.checkMenuItemList.Add(this.mnuSetEdgeMode);
            this.checkMenuItemList.Add(this.mnuSetVertexMode);
            this.checkMenuItemList.Add(this.mnuSetBoneMode);

            this.checkMenuItemList.Add(this.mnuIsolateSelection);
            this.checkMenuItemList.Add(this.mnuIsolateSelectionObject);
            this.checkMenuItemList.Add(this.mnuUnfreezeSubset);
            this.checkMenuItemList.Add(this.mnuUnhideSubset);

            this.checkMenuItemList.Add(this.mnuWorkPlaneVisible);
            this.checkMenuItemList.Add(this.mnuUnlockWorkPlane);
            this.checkMenuItemList.Add(this.mnuWorkplaneAsInputSpace);

            this.checkMenuItemList.Add(this.mnuStreamLineEngineActivationCommandEnabled);
            this.checkMenuItemList.Add(this.mnuStreamLineEngineNMBActionEnabled);
            this.checkMenuItemList.Add(this.mnuStreamEngineEnabled);
            this.checkMenuItemList.Add(this.mnuRealtimeSelectionEnabled);

            this.checkMenuItemList.Add(this.mnuRetopoModeEnabled);
            this.checkMenuItemList.Add(this.mnuSymmetryEnabled);

            this.checkMenuItemList.Add(this.mnuSymmetryX);
            this.checkMenuItemList.Add(this.mnuSymmetryY);
            this.checkMenuItemList.Add(this.mnuSymmetryZ);
            this.checkMenuItemList.Add(this.mnuToggleVisualToolSuspended);

            this.checkMenuItemList.Add(this.mnuGroupPivotGoesWithObjects);
            this.checkMenuItemList.Add(this.mnuIgnoreWiredPolygonOnSelection);
            this.checkMenuItemList.Add(this.mnuRayCastSelectionEnabled);
            this.checkMenuItemList.Add(this.mnuManipulatorGoesWithSelectionInManualMode);
            this.checkMenuItemList.Add(this.mnuStreamLineEngineMultiSelection);
            this.checkMenuItemList.Add(this.mnuObjectOcclusionSelectionEnabled);

            this.checkMenuItemList.Add(this.mnuObjectSpaceMove);
            this.checkMenuItemList.Add(this.mnuMaintainObjectPositionOnRotation);
            this.checkMenuItemList.Add(this.mnuObjectSpaceRotation);
            this.checkMenuItemList.Add(this.mnuMaintainObjectPositionOnScaling);
            this.checkMenuItemList.Add(this.mnuMaintainObjectScaleOnScaling);
            this.checkMenuItemList.Add(this.mnuManipulatorSpaceObjectScalingDisabled);
            this.checkMenuItemList.Add(this.mnuObjectSteppingScaleIncremental);
            this.checkMenuItemList.Add(this.mnuObjectSteppingScaleIterate);
            this.checkMenuItemList.Add(this.mnuObjectSteppingScaleRelative);

            this.checkMenuItemList.Add(this.mnuSubobjectOcclusionSelectionEnabled);
            this.checkMenuItemList.Add(this.mnuSubobjectSelectionCenterIsBoundingCenter);


            this.checkMenuItemList.Add(this.mnuTweakMultiSelection);
            this.checkMenuItemList.Add(this.mnuTweakPointPick);
            this.checkMenuItemList.Add(this.mnuUpdateMirrorInstancesInRealTime);
            this.checkMenuItemList.Add(this.mnuSoftSelectionEnabled);
            this.checkMenuItemList.Add(this.mnuSoftSelectionSurface);
            this.checkMenuItemList.Add(this.mnuSoftSelectionSpherical);
            this.checkMenuItemList.Add(this.mnuSoftSelectionAllowCrossingObjects);
            this.checkMenuItemList.Add(this.mnuSoftSelectionAllowCrossingMeshes);
            this.checkMenuItemList.Add(this.mnuSoftSelectionAllowCrossingShells);

            this.checkMenuItemList.Add(this.mnuAllowBridgingHolesWithDifferentNumberEdges);
            this.checkMenuItemList.Add(this.mnuAllowLoopSlideInMixedNPolygons);
            this.checkMenuItemList.Add(this.mnuAutoPolygonRetopoRewind);
            this.checkMenuItemList.Add(this.mnuAutoSubdCreaseEnabled);
            this.checkMenuItemList.Add(this.mnuAutoSubdCrease);
            this.checkMenuItemList.Add(this.mnuAutoWeldEnabled);
            this.checkMenuItemList.Add(this.mnuBooleanFullConnectionLines);

            this.checkMenuItemList.Add(this.mnuEqualChamferAmount);
            this.checkMenuItemList.Add(this.mnuEdgeChamferOption1Enabled);
            this.checkMenuItemList.Add(this.mnuEdgeChamferOption2Enabled);

            this.checkMenuItemList.Add(this.mnuEdgeLoopStopsAtPoles);
            this.checkMenuItemList.Add(this.mnuEnsureSteppingHappeningInExtrusionOperations);
            this.checkMenuItemList.Add(this.mnuEvenBrushWeight);
            this.checkMenuItemList.Add(this.mnuAllowZeroExtrusion);
            this.checkMenuItemList.Add(this.mnuPolygonCursorControlExtrusionNoOrient);
            this.checkMenuItemList.Add(this.mnuPolygonCursorControlExtrusionHalfOrient);
            this.checkMenuItemList.Add(this.mnuPolygonCursorControlExtrusionFullOrient);
            this.checkMenuItemList.Add(this.mnuPolygonExtrusionAutoWeldEnabled);
            this.checkMenuItemList.Add(this.mnuPolygonExtrusionAutoWeldSnapEnabled);
            this.checkMenuItemList.Add(this.mnuUseMoveStepValueInPushPull);
            this.checkMenuItemList.Add(this.mnuKeepTrianglesInHoleCapping);
            this.checkMenuItemList.Add(this.mnuPreserveUVsEnabled);
            this.checkMenuItemList.Add(this.mnuSetOrganicFlagOnNewPrimitive);

            this.checkMenuItemList.Add(this.mnuObjectSurfaceSlideEnabled);
            this.checkMenuItemList.Add(this.mnuObjectPoseOffsetEnabled);
            this.checkMenuItemList.Add(this.mnuAutoDepthInSplineCreation);
            this.checkMenuItemList.Add(this.mnuAutoSetNewSplinePointSpaceInfo);
            this.checkMenuItemList.Add(this.mnuAutoNaturalizeWholeSpline);
            this.checkMenuItemList.Add(this.mnuAutoNaturalizeSelectedPointAdjacentPointsToo);
            this.checkMenuItemList.Add(this.mnuAutoNaturalizeSelectedPoints);
            this.checkMenuItemList.Add(this.mnuSubobjectRotationSlideEnabled);
            this.checkMenuItemList.Add(this.mnuSubobjectRotationSlideEnabled_EdgeDir);

            this.checkMenuItemList.Add(this.mnuTemporarySubdivisionEnabled);
            this.checkMenuItemList.Add(this.mnuUsingShoulderStyleEdgeExtrusion);
            this.checkMenuItemList.Add(this.mnuUsingVertexNormalForRetopoSnapOnTransform);
            this.checkMenuItemList.Add(this.mnuVertexTransformAlongEdges);
            this.checkMenuItemList.Add(this.mnuVertexTransformAlongEdgesEdgeDir);


            this.checkMenuItemList.Add(this.mnuDroppingSLToolByHotkeyButtonDisabled);

            this.checkMenuItemList.Add(this.mnuViewportRadialMenuEnabled);
            this.checkMenuItemList.Add(this.mnuViewportStreamLineToolEnabled);


            this.checkMenuItemList.Add(this.mnuKeepObjectSelectionsInSeperateStack);
            this.checkMenuItemList.Add(this.mnuKeepSuobjectSelectionsInSeperateStack);
            this.checkMenuItemList.Add(this.mnuUndoRecordAddingDisabledOnCompositeToolExecuting);
            this.checkMenuItemList.Add(this.mnuViewInfoEnabledOnUndoRedo);

            // The capitalised MnuShowMesh and MnuShowMeshUnselected are used exactly as declared.
            // Field names are case-sensitive, so they refer to different members than any
            // lower-case mnu fields.
            this.checkMenuItemList.Add(this.MnuShowMesh);
            this.checkMenuItemList.Add(this.MnuShowMeshUnselected);
            this.checkMenuItemList.Add(this.mnuShowVertices);
            this.checkMenuItemList.Add(this.mnuShowEdges);
            this.checkMenuItemList.Add(this.mnuShowPolygons);
            this.checkMenuItemList.Add(this.mnuShowBoundingBox);
            this.checkMenuItemList.Add(this.mnuToggleGridVisible);
            this.checkMenuItemList.Add(this.mnuCustomPerspective);
            this.checkMenuItemList.Add(this.mnuFrontView);
            this.checkMenuItemList.Add(this.mnuBackView);
            this.checkMenuItemList.Add(this.mnuLeftView);
            this.checkMenuItemList.Add(this.mnuRightView);
            this.checkMenuItemList.Add(this.mnuTopView);
            this.checkMenuItemList.Add(this.mnuBottomView);
            this.checkMenuItemList.Add(this.mnu2DPanZoomEnabled);

            this.checkMenuItemList.Add(this.mnuRadialMenuQuickStyle);
            this.checkMenuItemList.Add(this.mnuRadialMenuSafeStyle);
            this.checkMenuItemList.Add(this.mnuRadialMenuCenterOnCursorPosition);
            this.checkMenuItemList.Add(this.mnuRadialMenuPositioningDefault);
            this.checkMenuItemList.Add(this.mnuShowRadialMenuCenterScr);
            this.checkMenuItemList.Add(this.mnuRadialMenuEnabled);
            this.checkMenuItemList.Add(this.mnuRadialMenuShowHotKeys);
            this.checkMenuItemList.Add(this.mnuRadialMenuRightClickToStay);
            this.checkMenuItemList.Add(this.mnuRevertToDefaultRadialMenuInEmptySpace);
            this.checkMenuItemList.Add(this.mnuShowInstantHelp);
            this.checkMenuItemList.Add(this.mnuSmartTipsHalfSecond);
            this.checkMenuItemList.Add(this.mnuSmartTips1Second);
            this.checkMenuItemList.Add(this.mnuSmartTips2Second);
            this.checkMenuItemList.Add(this.mnuSmartTips3Second);
            this.checkMenuItemList.Add(this.mnuSmartTips4Second);
            this.checkMenuItemList.Add(this.mnuSmartTipsNeverShow);
            this.checkMenuItemList.Add(this.mnuSmartTipsVisibleAllTime);
            this.checkMenuItemList.Add(this.mnuSmartTipDockable);

            // The toolbar items go into checkMenuItemList only; none of them is added to
            // dockWindowMenuItemList.
            this.checkMenuItemList.Add(this.mnuBarFile);
            this.checkMenuItemList.Add(this.mnuBarMiscCommand);
            this.checkMenuItemList.Add(this.mnuBarRendering);
            this.checkMenuItemList.Add(this.mnuBarSelection);
            this.checkMenuItemList.Add(this.mnuBarSnapping);
            this.checkMenuItemList.Add(this.mnuBarUndoRedo);
            this.checkMenuItemList.Add(this.mnuBarView);

            // These window items are appended here to checkMenuItemList, and the same items in the
            // same order go to dockWindowMenuItemList in the next block. An item added to only one
            // of the blocks would answer true in one Contains method and false in the other.
            this.checkMenuItemList.Add(this.mnuLightSettingWindow);
            this.checkMenuItemList.Add(this.mnuManipulationWindow);
            this.checkMenuItemList.Add(this.mnuManipulationInputWindow);
            this.checkMenuItemList.Add(this.mnuMatCapWindow);
            this.checkMenuItemList.Add(this.mnuMaterialLibrary2Window);
            this.checkMenuItemList.Add(this.mnuMaterialLibraryWindow);
            this.checkMenuItemList.Add(this.mnuSimpleMaterialWindow);
            this.checkMenuItemList.Add(this.mnuMathSelectionWindow);
            this.checkMenuItemList.Add(this.mnuObjectListWindow);
            this.checkMenuItemList.Add(this.mnuRetopoWindow);
            this.checkMenuItemList.Add(this.mnuSceneExplorerWindow);
            this.checkMenuItemList.Add(this.mnuSceneHierarchyWindow);
            this.checkMenuItemList.Add(this.mnuSceneInfoWindow);
            this.checkMenuItemList.Add(this.mnuSoftSelectionWindow);
            this.checkMenuItemList.Add(this.mnuSteppingsWindow);
            this.checkMenuItemList.Add(this.mnuSubdEdgeCreaseGroupWindow);
            this.checkMenuItemList.Add(this.mnuToolSearchWindow);
            this.checkMenuItemList.Add(this.mnuTransformListWindow);
            this.checkMenuItemList.Add(this.mnuVisualToolWindow);
            this.checkMenuItemList.Add(this.mnuSplineToolsWindow);
            this.checkMenuItemList.Add(this.mnuTweakSettingsWindow);

            // Every item this method puts in dockWindowMenuItemList is also put in
            // checkMenuItemList, so dockWindowMenuItemList, as filled here, is a subset of it.
            this.dockWindowMenuItemList.Add(this.mnuLightSettingWindow);
            this.dockWindowMenuItemList.Add(this.mnuManipulationWindow);
            this.dockWindowMenuItemList.Add(this.mnuManipulationInputWindow);
            this.dockWindowMenuItemList.Add(this.mnuMatCapWindow);
            this.dockWindowMenuItemList.Add(this.mnuMaterialLibrary2Window);
            this.dockWindowMenuItemList.Add(this.mnuMaterialLibraryWindow);
            this.dockWindowMenuItemList.Add(this.mnuSimpleMaterialWindow);
            this.dockWindowMenuItemList.Add(this.mnuMathSelectionWindow);
            this.dockWindowMenuItemList.Add(this.mnuObjectListWindow);
            this.dockWindowMenuItemList.Add(this.mnuRetopoWindow);
            this.dockWindowMenuItemList.Add(this.mnuSceneExplorerWindow);
            this.dockWindowMenuItemList.Add(this.mnuSceneHierarchyWindow);
            this.dockWindowMenuItemList.Add(this.mnuSceneInfoWindow);
            this.dockWindowMenuItemList.Add(this.mnuSoftSelectionWindow);
            this.dockWindowMenuItemList.Add(this.mnuSteppingsWindow);
            this.dockWindowMenuItemList.Add(this.mnuSubdEdgeCreaseGroupWindow);
            this.dockWindowMenuItemList.Add(this.mnuToolSearchWindow);
            this.dockWindowMenuItemList.Add(this.mnuTransformListWindow);
            this.dockWindowMenuItemList.Add(this.mnuVisualToolWindow);
            this.dockWindowMenuItemList.Add(this.mnuSplineToolsWindow);
            this.dockWindowMenuItemList.Add(this.mnuTweakSettingsWindow);
            // The loop takes a snapshot of mnuUserToolsWindow's direct children at the moment this
            // runs. Items nested under those children are not visited. Items added to that menu
            // later are not in either list unless they are added some other way.
            foreach (MenuItem mi in this.mnuUserToolsWindow.MenuItems)
            {
                // Each user tools item is registered in both lists, matching the pairing used for
                // the fixed window items above.
                this.checkMenuItemList.Add(mi);
                this.dockWindowMenuItemList.Add(mi);
            }

            // AddRange appends the array's elements in order after everything added so far.
            // Because the array is typed as object, the list's element type must accept object
            // references for this call to compile.
            this.checkMenuItemList.AddRange(new object[] {
            this.mnuUpdateAllViews,

            this.mnuFreezeMatCapAngle,

            this.mnuModelingToggleTextureVisible,

            this.mnuNormalEdges,
            this.mnuSharpEdges,
            this.mnuSmoothEdges,
            this.mnuSharplEdgesOffOnSubdMesh,
            this.mnuSharpEdgesOnOnNewObject,
            this.mnuSharpEdgesOnOnNewOrganicObject,
            this.mnuSharpEdgesOnOpenMergeImport});

        }

        /// <summary>
        /// Returns true when mnu is present in checkMenuItemList at call time. The test is a linear
        /// scan over a few hundred entries. An item stored more than once still yields just true,
        /// and an item never registered yields false.
        /// </summary>
        public bool CheckMenuItemsContains(MenuItem mnu)
        {
            return this.checkMenuItemList.Contains(mnu);
        }

        /// <summary>
        /// Same membership test against dockWindowMenuItemList. Through SetCheckMenuItemList that
        /// list holds only the fixed window items and the user tools children, so this can return
        /// false for an item that CheckMenuItemsContains accepts.
        /// </summary>
        public bool DockWindowMenuItemsContains(MenuItem mnu)
        {
            return this.dockWindowMenuItemList.Contains(mnu);
        }

		/// <summary>
		/// Has no storage of its own: the getter and setter go straight to
		/// My3DUtil.defaultFontFamilyName. Setting it here therefore changes the family every
		/// reader of that static sees, including the font that mi_MeasureItem builds.
		/// </summary>
		public static string defaultFontFamilyName
		{
			get {  return LanlaNor.My3DUtil.defaultFontFamilyName; }
			set {  LanlaNor.My3DUtil.defaultFontFamilyName = (value); }
		}
		/// <summary>
		/// Read-only view of AbstractGraphicWindow.defaultFontSize_Tooltip. The value comes from
		/// that class, not from My3DUtil like the other two properties.
		/// </summary>
		public static float defaultFontSize_Tooltip
		{
			get
			{
				return LanlaNor.AbstractGraphicWindow.defaultFontSize_Tooltip;
			}
		}

		/// <summary>
		/// Read-only view of My3DUtil.defaultFontSize. This is the unscaled base size that
		/// mi_MeasureItem multiplies by My3DUtil.menuItemScale.
		/// </summary>
		public static float defaultFontSize_MenuItem
		{
			get
			{
				return LanlaNor.My3DUtil.defaultFontSize;
			}
		}

		/// <summary>
		/// Static so it can serve as the MeasureItem handler for owner-drawn items on any form.
		/// WinForms raises that event only for items with OwnerDraw set. The handler writes
		/// e.ItemHeight and e.ItemWidth and draws nothing.
		/// </summary>
		public static void mi_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			// The sender must be a MenuItem; with any other sender the cast throws
			// InvalidCastException before the item is measured.
			MenuItem mi = (MenuItem)sender;

			// The scale is clamped to at least 0.25 and multiplied by 6, then truncated. For
			// example, scale 1 gives 6, scale 2 gives 12, scale 0.5 gives 3, and scale 0.1 is
			// clamped to 0.25, which gives (int)1.5 = 1.
			int sp = (int)(Math.Max(0.25f, My3DUtil.menuItemScale) * (10f - 4f));

			// Forces the value to be odd. For example, 6 becomes 7 and 12 becomes 13, while 3 and
			// 1 stay as they are.
			if (sp % 2 == 0)
				sp++;

			// Applies a floor of 7. Any scale below about 1.33, where scale × 6 < 8, ends at 7.
			// Scale 1.5 gives (int)9.0 = 9, which is odd and above 7, so it stays 9.
			sp = Math.Max(7, sp);

			// A caption of exactly "-" is the WinForms separator convention. A separator gets a
			// square sp × sp size, for example 7 × 7 at scale 1. Its small width leaves the
			// popup's width to its widest text item.
			if (mi.Text == "-")
			{
				e.ItemHeight = sp;
				e.ItemWidth = sp;
				return;
			}
			sp /= 2;
			// The font size uses the same 0.25 lower clamp on the scale as the spacing above. For
			// example, a base size of 9 at scale 1.5 gives 13.5, and at scale 0.1 it gives 9 ×
			// 0.25 = 2.25.
			float fontSize = defaultFontSize_MenuItem;

			fontSize *= Math.Max(0.25f, My3DUtil.menuItemScale);

			// A new Font is created on every measure call from the forwarded family name and the
			// scaled size, so changes to either static take effect the next time items are
			// measured.
			Font font = new Font(defaultFontFamilyName,
				fontSize,
				FontStyle.Regular);
			// Measure the size of the text.
			SizeF textSize = e.Graphics.MeasureString(mi.Text, font);
			// Only the measured size is needed afterwards, so the font is released right after
			// MeasureString instead of waiting for finalization.
			font.Dispose();
			// d is computed from the text height truncated to an int. For example, a height of
			// 22.5 truncates to 22, and 1.3636364 × 22 ≈ 30.0000008, which becomes 30.
			int d = (int)(1.3636364f * (int)textSize.Height);
			// The height uses the untruncated text height. Continuing the example, 1.5 × 22.5 =
			// 33.75, which becomes 33.
			e.ItemHeight = (int)(1.5f * textSize.Height);
			// The width is d, plus the truncated text width, plus 12 pixels. For example, a text
			// width of 80.4 gives 30 + 80 + 12 = 122.
			e.ItemWidth = d + (int)textSize.Width + 12;
		
		}
		



    }

}
