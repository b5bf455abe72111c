/*
 * Fills the Geometry menu and starts the Selection menu, giving each item its position, caption
 * and child items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm : LanlaNor.BaseAppForm
    {
        /// <summary>
        /// Items captioned "-" show as separators; Crossing and Window share one click handler, and
        /// Crossing starts checked.
        /// </summary>
        private void InitializeComponentPart4()
        {
            this.mnuGeometry.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem130,
            this.menuItem27,
            this.menuItem152,
            this.menuItem4,
            this.mnuObjectCommands,
            this.mnuModelingHideUnselectedCharacters,
            this.mnuObjectToolsSperator1,
            this.mnuCombineObjects,
            this.mnuCombineFlattenObjects,
            this.mnuPlaceOnGroundFloor,
            this.mnuFlattenObject,
            this.mnuRecordObjectPoseOffset,
            this.mnuReplace,
            this.mnuResetObjectBase,
            this.mnuResetObjectScale,
            this.mnuObjectToolsSperator2,
            this.mnuDeinstance,
            this.mnuInstanceOpt,
            this.mnuUpdateMirrorInstance,
            this.mnuObjectToolsSperator3,
            this.mnuDeleteBGImage,
            this.mnuResetBGImage,
            this.mnuMeshCommands,
            this.mnuCombineMeshes,
            this.mnuFreezeMeshes,
            this.mnuUnfreezeMeshes,
            this.mnuUnhideAllMeshes,
            this.mnuMeshToolsSperator1,
            this.mnuBakeMaps,
            this.mnuMeshBoolean,
            this.mnuMeshList,
            this.mnuMeshReplace,
            this.mnuMeshUVDeform,
            this.mnuPolygonCommands,
            this.mnuAlignVertexNormalsToPolygonAverageNormal,
            this.mnuBridgePolygons,
            this.mnuDivideNGon,
            this.mnuMakeNGon,
            this.mnuConcaveQuad,
            this.mnuConvexQuad,
            this.mnuOptimizePolygon,
            this.mnuPokePolygon,
            this.mnuRewindPolygon,
            this.mnuRewindPolygon_Retopo,
            this.mnuRidge,
            this.mnuSelfboolean,
            this.mnuTriangulatePolygon,
            this.mnuTurn45Flow,
            this.mnuTurnQuadFlow,
            this.mnuTurnQuadFlowRelax,
            this.mnuUnchamferPolygons,
            this.mnuPolygonToolsSperator1,
            this.mnuPolygonCut,
            this.mnuPolygonBevel,
            this.mnuPolygonChamfer,
            this.mnuPolygonExtrude,
            this.mnuPolygonGroup,
            this.mnuPolygonHinge,
            this.mnuPolygonInset,
            this.mnuPolygonMaterial,
            this.mnuPushPull,
            this.mnuPushPullVariant,
            this.mnuPolygonSlice,
            this.mnuPolygonSmoothGroup,
            this.mnuPolygonSubdivision,
            this.mnuEdgeCommands,
            this.mnuBreakEdge,
            this.mnuBridgeEdges,
            this.mnuEdgeCapHole,
            this.mnuCalculateSymmetryTopologicallyFromEdge,
            this.mnuClearEdgeHardenSoftenFlags,
            this.mnuCollapseLoopEdges,
            this.mnuCollapseRingEdges,
            this.mnuEdgeLoopInsert,
            this.mnuCreateSplinesFromEdges,
            this.mnuCreateGuidLineObjects,
            this.mnuCreateGuidLines,
            this.mnuEdgeCutBySpline,
            this.mnuEdgeCutBySplineCamera,
            this.mnuCutEdges,
            this.mnuFlipEdgeVertexOrder,
            this.mnuHardenEdge,
            this.mnuEdgeLoopTidy,
            this.mnuResetIndividualEdgeCreaseModifier,
            this.mnuSoftenEdges,
            this.mnuEdgeSpin,
            this.mnuStraightenEdges,
            this.mnuUncreaseSelectedEdges,
            this.mnuEdgeToolsSperator1,
            this.mnuEdgeBridgeHoles,
            this.mnuEdgeChamfer,
            this.mnuEdgeCreaseSubd,
            this.mnuEdgeCut,
            this.mnuEdgeExtrude,
            this.mnuEdgeConnect,
            this.mnuVertexCommands,
            this.mnuCutVertex,
            this.mnuRemoveIsolatedVertices,
            this.mnuRestoreLatticeVertexPosition,
            this.mnuSmoothLatticeVertexPosition,
            this.mnuSetEdgeFirstVertex,
            this.mnuSetSubdHardCorner,
            this.mnuSmoothVertexNormal,
            this.mnuTransferVertexNormal,
            this.mnuVertexToolsSperator1,
            this.mnuVertexCalculateSymmetry,
            this.mnuVertexChamfer,
            this.mnuVertexCopyShape,
            this.mnuVertexCreateInsert,
            this.mnuVertexHeight,
            this.mnuVertexSplineModify,
            this.mnuVertexToolsSperator2,
            this.mnuSplineCommands,
            this.menuItem146,
            this.menuItem63,
            this.menuItem65,
            this.menuItem150,
            this.menuItem246,
            this.mnuRemoveSymmetryInfo,
            this.mnuResymmetry,
            this.menuItem81,
            this.mnuCancelSplineModifier,
            this.mnuFinalizeSplineModifier});
            this.mnuGeometry.Text = "Geometry";
            // 
            // menuItem130
            // 
            this.menuItem130.Index = 0;
            this.menuItem130.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCreateBox,
            this.mnuCreateCylinder,
            this.mnuCreateGeoSphere,
            this.mnuCreateNPolygon,
            this.mnuCreatePlane,
            this.mnuCreateSphere,
            this.mnuCreateText,
            this.mnuCreateTorus,
            this.menuItem149,
            this.mnuOpenBoxTool,
            this.mnuOpenCylinderTool,
            this.mnuOpenGeoSphereTool,
            this.mnuOpenNPolygonTool,
            this.mnuOpenPlaneTool,
            this.mnuOpenSphereTool,
            this.mnuOpenTextTool,
            this.mnuOpenTorusTool,
            this.menuItem165,
            this.mnuSavePrimitiveSettings,
            this.mnuLoadPrimitiveSettings,
            this.menuItem122,
            this.menuItem209,
            this.menuItem121,
            this.mnuCreateTerrain,
            this.mnuCreateBGImage,
            this.menuItem55,
            this.menuItem13,
            this.menuItem132,
            this.mnuAddCamera,
            this.mnuAssignLastAssignedMaterial,
            this.mnuNewMaterialAndAssign,
            this.menuItem237,
            this.mnuBooleanStack,
            this.mnuMeasureTool,
            this.mnuRetopo,
            this.mnuVertexTweak,
            this.mnuVertexSimplify,
            this.mnuPolygonUVMap,
            this.mnuWorkplane,
            this.mnuSubobjectGroup,
            this.menuItem236,
            this.mnuBrushes,
            this.mnuDrawMesh,
            this.mnuLocalTweak,
            this.menuItem244,
            this.mnuLinkLattice,
            this.mnuUnlinkLattice,
            this.mnuSpline2DMesh});
            this.menuItem130.Text = "Create";
            // 
            // mnuCreateBox
            // 
            this.mnuCreateBox.Index = 0;
            this.mnuCreateBox.Text = "Create Box";
            // 
            // mnuCreateCylinder
            // 
            this.mnuCreateCylinder.Index = 1;
            this.mnuCreateCylinder.Text = "Create Cylinder";
            // 
            // mnuCreateGeoSphere
            // 
            this.mnuCreateGeoSphere.Index = 2;
            this.mnuCreateGeoSphere.Text = "Create GeoSphere";
            // 
            // mnuCreateNPolygon
            // 
            this.mnuCreateNPolygon.Index = 3;
            this.mnuCreateNPolygon.Text = "Create N-Polygon";
            // 
            // mnuCreatePlane
            // 
            this.mnuCreatePlane.Index = 4;
            this.mnuCreatePlane.Text = "Create Plane";
            // 
            // mnuCreateSphere
            // 
            this.mnuCreateSphere.Index = 5;
            this.mnuCreateSphere.Text = "Create Sphere";
            // 
            // mnuCreateText
            // 
            this.mnuCreateText.Index = 6;
            this.mnuCreateText.Text = "Create Text";
            // 
            // mnuCreateTorus
            // 
            this.mnuCreateTorus.Index = 7;
            this.mnuCreateTorus.Text = "Create Torus";
            // 
            // menuItem149
            // 
            this.menuItem149.Index = 8;
            this.menuItem149.Text = "-";
            // 
            // mnuOpenBoxTool
            // 
            this.mnuOpenBoxTool.Index = 9;
            this.mnuOpenBoxTool.Text = "Open Box Tool";
            // 
            // mnuOpenCylinderTool
            // 
            this.mnuOpenCylinderTool.Index = 10;
            this.mnuOpenCylinderTool.Text = "Open Cylinder Tool";
            // 
            // mnuOpenGeoSphereTool
            // 
            this.mnuOpenGeoSphereTool.Index = 11;
            this.mnuOpenGeoSphereTool.Text = "Open GeoSphere Tool";
            // 
            // mnuOpenNPolygonTool
            // 
            this.mnuOpenNPolygonTool.Index = 12;
            this.mnuOpenNPolygonTool.Text = "Open N-Polygon Tool";
            // 
            // mnuOpenPlaneTool
            // 
            this.mnuOpenPlaneTool.Index = 13;
            this.mnuOpenPlaneTool.Text = "Open Plane Tool";
            // 
            // mnuOpenSphereTool
            // 
            this.mnuOpenSphereTool.Index = 14;
            this.mnuOpenSphereTool.Text = "Open Shpere Tool";
            // 
            // mnuOpenTextTool
            // 
            this.mnuOpenTextTool.Index = 15;
            this.mnuOpenTextTool.Text = "Open Text Tool";
            // 
            // mnuOpenTorusTool
            // 
            this.mnuOpenTorusTool.Index = 16;
            this.mnuOpenTorusTool.Text = "Open Torus Tool";
            // 
            // menuItem165
            // 
            this.menuItem165.Index = 17;
            this.menuItem165.Text = "-";
            // 
            // mnuSavePrimitiveSettings
            // 
            this.mnuSavePrimitiveSettings.Index = 18;
            this.mnuSavePrimitiveSettings.Text = "Save Current Primitve Settings";
            // 
            // mnuLoadPrimitiveSettings
            // 
            this.mnuLoadPrimitiveSettings.Index = 19;
            this.mnuLoadPrimitiveSettings.Text = "Load Saved Primitive Settings";
            // 
            // menuItem122
            // 
            this.menuItem122.Index = 20;
            this.menuItem122.Text = "-";
            // 
            // menuItem209
            // 
            this.menuItem209.Index = 21;
            this.menuItem209.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCreateInstantInstance,
            this.mnuCreateMirrorInstance,
            this.mnuCreateMirrorInstanceY,
            this.mnuCreateMirrorInstanceZ,
            this.menuItem210,
            this.mnuCreateInstance,
            this.mnuCreateInstance_Circle,
            this.mnuCreateInstance_DirectionalArray,
            this.mnuCreateInstance_Mirror,
            this.mnuCreateInstance_Spline,
            this.menuItem240});
            this.menuItem209.Text = "Instance";
            // 
            // mnuCreateInstantInstance
            // 
            this.mnuCreateInstantInstance.Index = 0;
            this.mnuCreateInstantInstance.Text = "Create Instant Instance";
            // 
            // mnuCreateMirrorInstance
            // 
            this.mnuCreateMirrorInstance.Index = 1;
            this.mnuCreateMirrorInstance.Text = "Create Mirror Instance_X";
            // 
            // mnuCreateMirrorInstanceY
            // 
            this.mnuCreateMirrorInstanceY.Index = 2;
            this.mnuCreateMirrorInstanceY.Text = "Create Mirror Instance_Y";
            // 
            // mnuCreateMirrorInstanceZ
            // 
            this.mnuCreateMirrorInstanceZ.Index = 3;
            this.mnuCreateMirrorInstanceZ.Text = "Create Mirror Instance_Z";
            // 
            // menuItem210
            // 
            this.menuItem210.Index = 4;
            this.menuItem210.Text = "-";
            // 
            // mnuCreateInstance
            // 
            this.mnuCreateInstance.Index = 5;
            this.mnuCreateInstance.Text = "Create Instance";
            // 
            // mnuCreateInstance_Circle
            // 
            this.mnuCreateInstance_Circle.Index = 6;
            this.mnuCreateInstance_Circle.Text = "Create Instance (Circle)";
            // 
            // mnuCreateInstance_DirectionalArray
            // 
            this.mnuCreateInstance_DirectionalArray.Index = 7;
            this.mnuCreateInstance_DirectionalArray.Text = "Create Instance (Diretional Array)";
            // 
            // mnuCreateInstance_Mirror
            // 
            this.mnuCreateInstance_Mirror.Index = 8;
            this.mnuCreateInstance_Mirror.Text = "Create Instance (Mirror)";
            // 
            // mnuCreateInstance_Spline
            // 
            this.mnuCreateInstance_Spline.Index = 9;
            this.mnuCreateInstance_Spline.Text = "Create Instance (Spline)";
            // 
            // menuItem240
            // 
            this.menuItem240.Index = 10;
            this.menuItem240.Text = "-";
            // 
            // menuItem121
            // 
            this.menuItem121.Index = 22;
            this.menuItem121.Text = "-";
            // 
            // mnuCreateTerrain
            // 
            this.mnuCreateTerrain.Index = 23;
            this.mnuCreateTerrain.Text = "Create Terrain";
            // 
            // mnuCreateBGImage
            // 
            this.mnuCreateBGImage.Index = 24;
            this.mnuCreateBGImage.Text = "Create BG Image";
            // 
            // menuItem55
            // 
            this.menuItem55.Index = 25;
            this.menuItem55.Text = "-";
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 26;
            this.menuItem13.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCreateSpline,
            this.menuItem220,
            this.mnuModelingSplineLathe,
            this.mnuModelingSplineLatheSimple,
            this.mnuModelingSplineLoft,
            this.mnuModelingSplineSlide,
            this.mnuModelingSplineTube});
            this.menuItem13.Text = "Spline Tools";
            // 
            // mnuCreateSpline
            // 
            this.mnuCreateSpline.Index = 0;
            this.mnuCreateSpline.Text = "Create Spline";
            // 
            // menuItem220
            // 
            this.menuItem220.Index = 1;
            this.menuItem220.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuVertexSplineModifySimple,
            this.mnuVertexSplineModify_Taper,
            this.mnuVertexSplineModify_Twist});
            this.menuItem220.Text = "Deform";
            // 
            // mnuVertexSplineModifySimple
            // 
            this.mnuVertexSplineModifySimple.Index = 0;
            this.mnuVertexSplineModifySimple.Text = "Spline Modify(Simple)";
            // 
            // mnuVertexSplineModify_Taper
            // 
            this.mnuVertexSplineModify_Taper.Index = 1;
            this.mnuVertexSplineModify_Taper.Text = "Taper";
            // 
            // mnuVertexSplineModify_Twist
            // 
            this.mnuVertexSplineModify_Twist.Index = 2;
            this.mnuVertexSplineModify_Twist.Text = "Twist";
            // 
            // mnuModelingSplineLathe
            // 
            this.mnuModelingSplineLathe.Index = 2;
            this.mnuModelingSplineLathe.Text = "Spline Lathe";
            // 
            // mnuModelingSplineLatheSimple
            // 
            this.mnuModelingSplineLatheSimple.Index = 3;
            this.mnuModelingSplineLatheSimple.Text = "Spline Lathe(Simple)";
            // 
            // mnuModelingSplineLoft
            // 
            this.mnuModelingSplineLoft.Index = 4;
            this.mnuModelingSplineLoft.Text = "Spline Loft";
            // 
            // mnuModelingSplineSlide
            // 
            this.mnuModelingSplineSlide.Index = 5;
            this.mnuModelingSplineSlide.Text = "Spline Slide";
            // 
            // mnuModelingSplineTube
            // 
            this.mnuModelingSplineTube.Index = 6;
            this.mnuModelingSplineTube.Text = "Spline Tube";
            // 
            // menuItem132
            // 
            this.menuItem132.Index = 27;
            this.menuItem132.Text = "-";
            // 
            // mnuAddCamera
            // 
            this.mnuAddCamera.Index = 28;
            this.mnuAddCamera.Text = "Add Camera";
            // 
            // mnuAssignLastAssignedMaterial
            // 
            this.mnuAssignLastAssignedMaterial.Index = 29;
            this.mnuAssignLastAssignedMaterial.Text = "Assign Last Assigned Material";
            // 
            // mnuNewMaterialAndAssign
            // 
            this.mnuNewMaterialAndAssign.Index = 30;
            this.mnuNewMaterialAndAssign.Text = "New Material And Assign";
            // 
            // menuItem237
            // 
            this.menuItem237.Index = 31;
            this.menuItem237.Text = "-";
            // 
            // mnuBooleanStack
            // 
            this.mnuBooleanStack.Index = 32;
            this.mnuBooleanStack.Text = "Boolean Stack";
            // 
            // mnuMeasureTool
            // 
            this.mnuMeasureTool.Index = 33;
            this.mnuMeasureTool.Text = "Measure";
            // 
            // mnuRetopo
            // 
            this.mnuRetopo.Index = 34;
            this.mnuRetopo.Text = "Retopo";
            // 
            // mnuVertexTweak
            // 
            this.mnuVertexTweak.Index = 35;
            this.mnuVertexTweak.Text = "Sculpt";
            // 
            // mnuVertexSimplify
            // 
            this.mnuVertexSimplify.Index = 36;
            this.mnuVertexSimplify.Text = "Simplify";
            // 
            // mnuPolygonUVMap
            // 
            this.mnuPolygonUVMap.Index = 37;
            this.mnuPolygonUVMap.Text = "UV Map";
            // 
            // mnuWorkplane
            // 
            this.mnuWorkplane.Index = 38;
            this.mnuWorkplane.Text = "Workplane";
            // 
            // mnuSubobjectGroup
            // 
            this.mnuSubobjectGroup.Index = 39;
            this.mnuSubobjectGroup.Text = "Subobject Group";
            // 
            // menuItem236
            // 
            this.menuItem236.Index = 40;
            this.menuItem236.Text = "-";
            // 
            // mnuBrushes
            // 
            this.mnuBrushes.Index = 41;
            this.mnuBrushes.Text = "Brushes";
            // 
            // mnuDrawMesh
            // 
            this.mnuDrawMesh.Index = 42;
            this.mnuDrawMesh.Text = "Draw Mesh";
            // 
            // mnuLocalTweak
            // 
            this.mnuLocalTweak.Index = 43;
            this.mnuLocalTweak.Text = "Local Tweak";
            // 
            // menuItem244
            // 
            this.menuItem244.Index = 44;
            this.menuItem244.Text = "-";
            // 
            // mnuLinkLattice
            // 
            this.mnuLinkLattice.Index = 45;
            this.mnuLinkLattice.Text = "Link Lattice";
            // 
            // mnuUnlinkLattice
            // 
            this.mnuUnlinkLattice.Index = 46;
            this.mnuUnlinkLattice.Text = "Unlink Lattice";
            // 
            // mnuSpline2DMesh
            // 
            this.mnuSpline2DMesh.Index = 47;
            this.mnuSpline2DMesh.Text = "Spline_2DMesh";
            // 
            // menuItem27
            // 
            this.menuItem27.Index = 1;
            this.menuItem27.Text = "-";
            // 
            // menuItem152
            // 
            this.menuItem152.Index = 2;
            this.menuItem152.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAlign_XYZ,
            this.mnuBooleanGeneral,
            this.mnuCollapseVertices,
            this.menuItem241,
            this.mnuConvertSelectedEdgesToUVSeams,
            this.mnuCooplanarSelection,
            this.mnuCopyPolygonPatch,
            this.mnuEdgeCurveLoop,
            this.menuItem162,
            this.mnuModelingDuplicate,
            this.mnuEvenVertexSpacing,
            this.mnuFillBordersHead,
            this.mnuFlattenPolygon,
            this.menuItem256,
            this.menuItem104,
            this.mnuIncreaseMeshDensity,
            this.mnuLayOnHead,
            this.mnuEdgeLoopRelaxHead,
            this.mnuOrientSelection,
            this.mnuQuadCap,
            this.mnuRandomMoveVertex,
            this.mnuReferenceSnapHead,
            this.mnuRelaxSelection,
            this.mnuRemoveUVSeamFromSelectedEdges,
            this.mnuResetOrientationScale,
            this.mnuReverseSubdHead,
            this.mnuEdgeSpaceLoop,
            this.mnuSpherize,
            this.mnuModelingSplit,
            this.menuItem251,
            this.mnuGuidLines,
            this.mnuUnifyPolygonFacings,
            this.menuItem242,
            this.menuItem70,
            this.mnuVertexAlign,
            this.mnuMeshSymmetry,
            this.mnuVertexNormal,
            this.mnuMeshShell,
            this.mnuVertexSplineRig,
            this.mnuVertexColor,
            this.mnuVertexWeld,
            this.menuItem153,
            this.menuItem226,
            this.menuItem196,
            this.menuItem238,
            this.menuItem235,
            this.mnuAlignMeshPivotToObjectBase});
            this.menuItem152.Text = "Common Commands n Tools";
            // 
            // mnuAlign_XYZ
            // 
            this.mnuAlign_XYZ.Index = 0;
            this.mnuAlign_XYZ.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAlign_X,
            this.mnuAlign_Y,
            this.mnuAlign_Z});
            this.mnuAlign_XYZ.Text = "Align_XYZ";
            // 
            // mnuAlign_X
            // 
            this.mnuAlign_X.Index = 0;
            this.mnuAlign_X.Text = "Align_X";
            // 
            // mnuAlign_Y
            // 
            this.mnuAlign_Y.Index = 1;
            this.mnuAlign_Y.Text = "Align_Y";
            // 
            // mnuAlign_Z
            // 
            this.mnuAlign_Z.Index = 2;
            this.mnuAlign_Z.Text = "Align_Z";
            // 
            // mnuBooleanGeneral
            // 
            this.mnuBooleanGeneral.Index = 1;
            this.mnuBooleanGeneral.Text = "Boolean(General)";
            // 
            // mnuCollapseVertices
            // 
            this.mnuCollapseVertices.Index = 2;
            this.mnuCollapseVertices.Text = "Collapse";
            // 
            // menuItem241
            // 
            this.menuItem241.Index = 3;
            this.menuItem241.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuContextCut,
            this.mnuContextCut_SNE,
            this.mnuContextCutBreakEdges,
            this.mnuContextCutBreakEdges_SNE});
            this.menuItem241.Text = "Context Cut";
            // 
            // mnuContextCut
            // 
            this.mnuContextCut.Index = 0;
            this.mnuContextCut.Text = "Context Cut";
            // 
            // mnuContextCut_SNE
            // 
            this.mnuContextCut_SNE.Index = 1;
            this.mnuContextCut_SNE.Text = "Context Cut_SNE";
            // 
            // mnuContextCutBreakEdges
            // 
            this.mnuContextCutBreakEdges.Index = 2;
            this.mnuContextCutBreakEdges.Text = "Context Cut(BreakEdges)";
            // 
            // mnuContextCutBreakEdges_SNE
            // 
            this.mnuContextCutBreakEdges_SNE.Index = 3;
            this.mnuContextCutBreakEdges_SNE.Text = "Context Cut(BreakEdges)_SNE";
            // 
            // mnuConvertSelectedEdgesToUVSeams
            // 
            this.mnuConvertSelectedEdgesToUVSeams.Index = 4;
            this.mnuConvertSelectedEdgesToUVSeams.Text = "Convert Selected To UV Seams";
            // 
            // mnuCooplanarSelection
            // 
            this.mnuCooplanarSelection.Index = 5;
            this.mnuCooplanarSelection.Text = "Cooplanar Selection";
            // 
            // mnuCopyPolygonPatch
            // 
            this.mnuCopyPolygonPatch.Index = 6;
            this.mnuCopyPolygonPatch.Text = "Copy Polygon Patch";
            // 
            // mnuEdgeCurveLoop
            // 
            this.mnuEdgeCurveLoop.Index = 7;
            this.mnuEdgeCurveLoop.Text = "Curve Loop";
            // 
            // menuItem162
            // 
            this.menuItem162.Index = 8;
            this.menuItem162.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuModelingDelete,
            this.mnuModelingDeleteOptions});
            this.menuItem162.Text = "Delete";
            // 
            // mnuModelingDelete
            // 
            this.mnuModelingDelete.Index = 0;
            this.mnuModelingDelete.Text = "Delete";
            // 
            // mnuModelingDeleteOptions
            // 
            this.mnuModelingDeleteOptions.Index = 1;
            this.mnuModelingDeleteOptions.Text = "Delete(Options)";
            // 
            // mnuModelingDuplicate
            // 
            this.mnuModelingDuplicate.Index = 9;
            this.mnuModelingDuplicate.Text = "Duplicate";
            // 
            // mnuEvenVertexSpacing
            // 
            this.mnuEvenVertexSpacing.Index = 10;
            this.mnuEvenVertexSpacing.Text = "Even Vertex Spacing";
            // 
            // mnuFillBordersHead
            // 
            this.mnuFillBordersHead.Index = 11;
            this.mnuFillBordersHead.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFillBorders,
            this.mnuFillJiggedBorderEdges});
            this.mnuFillBordersHead.Text = "Fill Border";
            // 
            // mnuFillBorders
            // 
            this.mnuFillBorders.Index = 0;
            this.mnuFillBorders.Text = "Fill Borders";
            // 
            // mnuFillJiggedBorderEdges
            // 
            this.mnuFillJiggedBorderEdges.Index = 1;
            this.mnuFillJiggedBorderEdges.Text = "Fill Jagged Border Edges";
            // 
            // mnuFlattenPolygon
            // 
            this.mnuFlattenPolygon.Index = 12;
            this.mnuFlattenPolygon.Text = "Flatten";
            // 
            // menuItem256
            // 
            this.menuItem256.Index = 13;
            this.menuItem256.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFlipPolygonFacing,
            this.mnuFlipXYZ});
            this.menuItem256.Text = "Flip";
            // 
            // mnuFlipPolygonFacing
            // 
            this.mnuFlipPolygonFacing.Index = 0;
            this.mnuFlipPolygonFacing.Text = "Flip Polygon Facing";
            // 
            // mnuFlipXYZ
            // 
            this.mnuFlipXYZ.Index = 1;
            this.mnuFlipXYZ.Text = "Flip XYZ";
            // 
            // menuItem104
            // 
            this.menuItem104.Index = 14;
            this.menuItem104.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFreezeObjectOrientation,
            this.mnuFreezeObjectScale});
            this.menuItem104.Text = "Freeze Orientation/Scale";
            // 
            // mnuFreezeObjectOrientation
            // 
            this.mnuFreezeObjectOrientation.Index = 0;
            this.mnuFreezeObjectOrientation.Text = "Freeze Object Orientation";
            // 
            // mnuFreezeObjectScale
            // 
            this.mnuFreezeObjectScale.Index = 1;
            this.mnuFreezeObjectScale.Text = "Freeze Object Scale";
            // 
            // mnuIncreaseMeshDensity
            // 
            this.mnuIncreaseMeshDensity.Index = 15;
            this.mnuIncreaseMeshDensity.Text = "Increase Mesh Density";
            // 
            // mnuLayOnHead
            // 
            this.mnuLayOnHead.Index = 16;
            this.mnuLayOnHead.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuLayOn,
            this.mnuLayOnPositionOnly});
            this.mnuLayOnHead.Text = "Lay On";
            // 
            // mnuLayOn
            // 
            this.mnuLayOn.Index = 0;
            this.mnuLayOn.Text = "Lay On";
            // 
            // mnuLayOnPositionOnly
            // 
            this.mnuLayOnPositionOnly.Index = 1;
            this.mnuLayOnPositionOnly.Text = "Lay On(Position Only)";
            // 
            // mnuEdgeLoopRelaxHead
            // 
            this.mnuEdgeLoopRelaxHead.Index = 17;
            this.mnuEdgeLoopRelaxHead.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuEdgeLoopRelax,
            this.mnuEdgeLoopRelaxMidPos,
            this.mnuEdgeLoopRelaxAdvanced});
            this.mnuEdgeLoopRelaxHead.Text = "Loop Relax";
            // 
            // mnuEdgeLoopRelax
            // 
            this.mnuEdgeLoopRelax.Index = 0;
            this.mnuEdgeLoopRelax.Text = "Loop Relax";
            // 
            // mnuEdgeLoopRelaxMidPos
            // 
            this.mnuEdgeLoopRelaxMidPos.Index = 1;
            this.mnuEdgeLoopRelaxMidPos.Text = "Loop Relax(Mid Position)";
            // 
            // mnuEdgeLoopRelaxAdvanced
            // 
            this.mnuEdgeLoopRelaxAdvanced.Index = 2;
            this.mnuEdgeLoopRelaxAdvanced.Text = "Loop Relax Advanced";
            // 
            // mnuOrientSelection
            // 
            this.mnuOrientSelection.Index = 18;
            this.mnuOrientSelection.Text = "Orient Selection";
            // 
            // mnuQuadCap
            // 
            this.mnuQuadCap.Index = 19;
            this.mnuQuadCap.Text = "Quad Cap";
            // 
            // mnuRandomMoveVertex
            // 
            this.mnuRandomMoveVertex.Index = 20;
            this.mnuRandomMoveVertex.Text = "Random Move Vertex";
            // 
            // mnuReferenceSnapHead
            // 
            this.mnuReferenceSnapHead.Index = 21;
            this.mnuReferenceSnapHead.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReferenceSnapNormal,
            this.mnuReferenceSnapProjection});
            this.mnuReferenceSnapHead.Text = "Reference Snap";
            // 
            // mnuReferenceSnapNormal
            // 
            this.mnuReferenceSnapNormal.Index = 0;
            this.mnuReferenceSnapNormal.Text = "Reference Snap(Normal)";
            // 
            // mnuReferenceSnapProjection
            // 
            this.mnuReferenceSnapProjection.Index = 1;
            this.mnuReferenceSnapProjection.Text = "Reference Snap(Projection)";
            // 
            // mnuRelaxSelection
            // 
            this.mnuRelaxSelection.Index = 22;
            this.mnuRelaxSelection.Text = "Relax";
            // 
            // mnuRemoveUVSeamFromSelectedEdges
            // 
            this.mnuRemoveUVSeamFromSelectedEdges.Index = 23;
            this.mnuRemoveUVSeamFromSelectedEdges.Text = "Remove UV Seam From Selected";
            // 
            // mnuResetOrientationScale
            // 
            this.mnuResetOrientationScale.Index = 24;
            this.mnuResetOrientationScale.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuResetObjectSelectionOrientation,
            this.mnuResetObjectSelectionPosition});
            this.mnuResetOrientationScale.Text = "Reset Orientation/Position";
            // 
            // mnuResetObjectSelectionOrientation
            // 
            this.mnuResetObjectSelectionOrientation.Index = 0;
            this.mnuResetObjectSelectionOrientation.Text = "Reset Selection Orientation";
            // 
            // mnuResetObjectSelectionPosition
            // 
            this.mnuResetObjectSelectionPosition.Index = 1;
            this.mnuResetObjectSelectionPosition.Text = "Reset Selection Position";
            // 
            // mnuReverseSubdHead
            // 
            this.mnuReverseSubdHead.Index = 25;
            this.mnuReverseSubdHead.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReverseSubd,
            this.mnuReverseSubdNoSmooth});
            this.mnuReverseSubdHead.Text = "Reverse Subd";
            // 
            // mnuReverseSubd
            // 
            this.mnuReverseSubd.Index = 0;
            this.mnuReverseSubd.Text = "Reverse Subd";
            // 
            // mnuReverseSubdNoSmooth
            // 
            this.mnuReverseSubdNoSmooth.Index = 1;
            this.mnuReverseSubdNoSmooth.Text = "Reverse Subd(NoSmooth)";
            // 
            // mnuEdgeSpaceLoop
            // 
            this.mnuEdgeSpaceLoop.Index = 26;
            this.mnuEdgeSpaceLoop.Text = "Space Loop";
            // 
            // mnuSpherize
            // 
            this.mnuSpherize.Index = 27;
            this.mnuSpherize.Text = "Sherize";
            // 
            // mnuModelingSplit
            // 
            this.mnuModelingSplit.Index = 28;
            this.mnuModelingSplit.Text = "Split";
            // 
            // menuItem251
            // 
            this.menuItem251.Index = 29;
            this.menuItem251.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSurfaceDeformUpdate,
            this.mnuSurfaceDeformRemove});
            this.menuItem251.Text = "Surface Deform";
            // 
            // mnuSurfaceDeformUpdate
            // 
            this.mnuSurfaceDeformUpdate.Index = 0;
            this.mnuSurfaceDeformUpdate.Text = "Update Surface Deform";
            // 
            // mnuSurfaceDeformRemove
            // 
            this.mnuSurfaceDeformRemove.Index = 1;
            this.mnuSurfaceDeformRemove.Text = "Remove Surface Deform Binding";
            // 
            // mnuGuidLines
            // 
            this.mnuGuidLines.Index = 30;
            this.mnuGuidLines.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuHideGuidLines,
            this.mnuUnhideGuidLines,
            this.menuItem79,
            this.mnuDeleteGuidLines});
            this.mnuGuidLines.Text = "Guide Lines";
            // 
            // mnuHideGuidLines
            // 
            this.mnuHideGuidLines.Index = 0;
            this.mnuHideGuidLines.Text = "Hide";
            // 
            // mnuUnhideGuidLines
            // 
            this.mnuUnhideGuidLines.Index = 1;
            this.mnuUnhideGuidLines.Text = "Unhide";
            // 
            // menuItem79
            // 
            this.menuItem79.Index = 2;
            this.menuItem79.Text = "-";
            // 
            // mnuDeleteGuidLines
            // 
            this.mnuDeleteGuidLines.Index = 3;
            this.mnuDeleteGuidLines.Text = "Delete";
            // 
            // mnuUnifyPolygonFacings
            // 
            this.mnuUnifyPolygonFacings.Index = 31;
            this.mnuUnifyPolygonFacings.Text = "Unify Polygon Facings";
            // 
            // menuItem242
            // 
            this.menuItem242.Index = 32;
            this.menuItem242.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuAllPurposeWeld,
            this.mnuWeldVerticesNearest,
            this.mnuWeld2Loops});
            this.menuItem242.Text = "Weld Tools";
            // 
            // mnuAllPurposeWeld
            // 
            this.mnuAllPurposeWeld.Index = 0;
            this.mnuAllPurposeWeld.Text = "Weld(General)";
            // 
            // mnuWeldVerticesNearest
            // 
            this.mnuWeldVerticesNearest.Index = 1;
            this.mnuWeldVerticesNearest.Text = "Weld to Nearest";
            // 
            // mnuWeld2Loops
            // 
            this.mnuWeld2Loops.Index = 2;
            this.mnuWeld2Loops.Text = "Weld 2 Loops";
            // 
            // menuItem70
            // 
            this.menuItem70.Index = 33;
            this.menuItem70.Text = "-";
            // 
            // mnuVertexAlign
            // 
            this.mnuVertexAlign.Index = 34;
            this.mnuVertexAlign.Text = "Align";
            // 
            // mnuMeshSymmetry
            // 
            this.mnuMeshSymmetry.Index = 35;
            this.mnuMeshSymmetry.Text = "Mirror";
            // 
            // mnuVertexNormal
            // 
            this.mnuVertexNormal.Index = 36;
            this.mnuVertexNormal.Text = "Normal";
            // 
            // mnuMeshShell
            // 
            this.mnuMeshShell.Index = 37;
            this.mnuMeshShell.Text = "Shell";
            // 
            // mnuVertexSplineRig
            // 
            this.mnuVertexSplineRig.Index = 38;
            this.mnuVertexSplineRig.Text = "Spline Rig";
            // 
            // mnuVertexColor
            // 
            this.mnuVertexColor.Index = 39;
            this.mnuVertexColor.Text = "Vertex Color";
            // 
            // mnuVertexWeld
            // 
            this.mnuVertexWeld.Index = 40;
            this.mnuVertexWeld.Text = "Weld";
            // 
            // menuItem153
            // 
            this.menuItem153.Index = 41;
            this.menuItem153.Text = "-";
            // 
            // menuItem226
            // 
            this.menuItem226.Index = 42;
            this.menuItem226.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuMoveByLastMeasurement,
            this.menuItem227,
            this.mnuMoveByLastMeasurementX,
            this.mnuMoveByLastMeasurementY,
            this.mnuMoveByLastMeasurementZ,
            this.menuItem228,
            this.mnuMoveByLastMeasurementXY,
            this.mnuMoveByLastMeasurementYZ,
            this.mnuMoveByLastMeasurementZX});
            this.menuItem226.Text = "Move By";
            // 
            // mnuMoveByLastMeasurement
            // 
            this.mnuMoveByLastMeasurement.Index = 0;
            this.mnuMoveByLastMeasurement.Text = "Move By Last Measurement";
            // 
            // menuItem227
            // 
            this.menuItem227.Index = 1;
            this.menuItem227.Text = "-";
            // 
            // mnuMoveByLastMeasurementX
            // 
            this.mnuMoveByLastMeasurementX.Index = 2;
            this.mnuMoveByLastMeasurementX.Text = "Move By Last Measurement X";
            // 
            // mnuMoveByLastMeasurementY
            // 
            this.mnuMoveByLastMeasurementY.Index = 3;
            this.mnuMoveByLastMeasurementY.Text = "Move By Last Measurement Y";
            // 
            // mnuMoveByLastMeasurementZ
            // 
            this.mnuMoveByLastMeasurementZ.Index = 4;
            this.mnuMoveByLastMeasurementZ.Text = "Move By Last Measurement Z";
            // 
            // menuItem228
            // 
            this.menuItem228.Index = 5;
            this.menuItem228.Text = "-";
            // 
            // mnuMoveByLastMeasurementXY
            // 
            this.mnuMoveByLastMeasurementXY.Index = 6;
            this.mnuMoveByLastMeasurementXY.Text = "Move By Last Measurement XY";
            // 
            // mnuMoveByLastMeasurementYZ
            // 
            this.mnuMoveByLastMeasurementYZ.Index = 7;
            this.mnuMoveByLastMeasurementYZ.Text = "Move By Last Measurement YZ";
            // 
            // mnuMoveByLastMeasurementZX
            // 
            this.mnuMoveByLastMeasurementZX.Index = 8;
            this.mnuMoveByLastMeasurementZX.Text = "Move By Last Measurement ZX";
            // 
            // menuItem196
            // 
            this.menuItem196.Index = 43;
            this.menuItem196.Text = "-";
            // 
            // menuItem238
            // 
            this.menuItem238.Index = 44;
            this.menuItem238.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuClearObjectOrganicFlag,
            this.mnuSmoothAll,
            this.mnuOrganicControl,
            this.menuItem247,
            this.mnuClearObjectOrganicFlag2,
            this.mnuSetObjectOrganicFlag,
            this.menuItem1,
            this.mnuAutoSubdCrease});
            this.menuItem238.Text = "Hard Edges Control";
            // 
            // mnuClearObjectOrganicFlag
            // 
            this.mnuClearObjectOrganicFlag.Index = 0;
            this.mnuClearObjectOrganicFlag.Text = "Auto Smooth";
            // 
            // mnuSmoothAll
            // 
            this.mnuSmoothAll.Index = 1;
            this.mnuSmoothAll.Text = "Smooth All";
            // 
            // mnuOrganicControl
            // 
            this.mnuOrganicControl.Index = 2;
            this.mnuOrganicControl.Text = "Organic Toggle";
            // 
            // menuItem247
            // 
            this.menuItem247.Index = 3;
            this.menuItem247.Text = "-";
            // 
            // mnuClearObjectOrganicFlag2
            // 
            this.mnuClearObjectOrganicFlag2.Index = 4;
            this.mnuClearObjectOrganicFlag2.Text = "Clear Object Organic Flag";
            // 
            // mnuSetObjectOrganicFlag
            // 
            this.mnuSetObjectOrganicFlag.Index = 5;
            this.mnuSetObjectOrganicFlag.Text = "Set Object Organic Flag";
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 6;
            this.menuItem1.Text = "-";
            // 
            // mnuAutoSubdCrease
            // 
            this.mnuAutoSubdCrease.Index = 7;
            this.mnuAutoSubdCrease.Text = "Auto Subd Crease Enabled";
            // 
            // menuItem235
            // 
            this.menuItem235.Index = 45;
            this.menuItem235.Text = "-";
            // 
            // mnuAlignMeshPivotToObjectBase
            // 
            this.mnuAlignMeshPivotToObjectBase.Index = 46;
            this.mnuAlignMeshPivotToObjectBase.Text = "Align Mesh Pivot To Object Base";
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 3;
            this.menuItem4.Text = "-";
            // 
            // mnuObjectCommands
            // 
            this.mnuObjectCommands.Index = 4;
            this.mnuObjectCommands.Text = "Object Commands n Tools";
            // 
            // mnuModelingHideUnselectedCharacters
            // 
            this.mnuModelingHideUnselectedCharacters.Index = 5;
            this.mnuModelingHideUnselectedCharacters.Text = "Hide Unselected";
            this.mnuModelingHideUnselectedCharacters.Visible = false;
            // 
            // mnuObjectToolsSperator1
            // 
            this.mnuObjectToolsSperator1.Index = 6;
            this.mnuObjectToolsSperator1.Text = "-";
            this.mnuObjectToolsSperator1.Visible = false;
            // 
            // mnuCombineObjects
            // 
            this.mnuCombineObjects.Index = 7;
            this.mnuCombineObjects.Text = "Combine";
            // 
            // mnuCombineFlattenObjects
            // 
            this.mnuCombineFlattenObjects.Index = 8;
            this.mnuCombineFlattenObjects.Text = "Combine(Merge Meshes)";
            // 
            // mnuPlaceOnGroundFloor
            // 
            this.mnuPlaceOnGroundFloor.Index = 9;
            this.mnuPlaceOnGroundFloor.Text = "Place On Ground Floor";
            // 
            // mnuFlattenObject
            // 
            this.mnuFlattenObject.Index = 10;
            this.mnuFlattenObject.Text = "Flatten";
            // 
            // mnuRecordObjectPoseOffset
            // 
            this.mnuRecordObjectPoseOffset.Index = 11;
            this.mnuRecordObjectPoseOffset.Text = "Record Object Pose Offset";
            // 
            // mnuReplace
            // 
            this.mnuReplace.Index = 12;
            this.mnuReplace.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuReplaceInstanceSource,
            this.mnuReplaceObjects,
            this.mnuReplaceObjectsByInstances});
            this.mnuReplace.Text = "Replace";
            // 
            // mnuReplaceInstanceSource
            // 
            this.mnuReplaceInstanceSource.Index = 0;
            this.mnuReplaceInstanceSource.Text = "Replace Instance Source";
            // 
            // mnuReplaceObjects
            // 
            this.mnuReplaceObjects.Index = 1;
            this.mnuReplaceObjects.Text = "Replace Objects";
            // 
            // mnuReplaceObjectsByInstances
            // 
            this.mnuReplaceObjectsByInstances.Index = 2;
            this.mnuReplaceObjectsByInstances.Text = "Replace Objects By Instances";
            // 
            // mnuResetObjectBase
            // 
            this.mnuResetObjectBase.Index = 13;
            this.mnuResetObjectBase.Text = "Reset Base";
            // 
            // mnuResetObjectScale
            // 
            this.mnuResetObjectScale.Index = 14;
            this.mnuResetObjectScale.Text = "Reset Object Scale";
            // 
            // mnuObjectToolsSperator2
            // 
            this.mnuObjectToolsSperator2.Index = 15;
            this.mnuObjectToolsSperator2.Text = "-";
            // 
            // mnuDeinstance
            // 
            this.mnuDeinstance.Index = 16;
            this.mnuDeinstance.Text = "Deinstance";
            // 
            // mnuInstanceOpt
            // 
            this.mnuInstanceOpt.Index = 17;
            this.mnuInstanceOpt.Text = "Instance Opt";
            // 
            // mnuUpdateMirrorInstance
            // 
            this.mnuUpdateMirrorInstance.Index = 18;
            this.mnuUpdateMirrorInstance.Text = "Update Mirror Instance";
            // 
            // mnuObjectToolsSperator3
            // 
            this.mnuObjectToolsSperator3.Index = 19;
            this.mnuObjectToolsSperator3.Text = "-";
            // 
            // mnuDeleteBGImage
            // 
            this.mnuDeleteBGImage.Index = 20;
            this.mnuDeleteBGImage.Text = "Delete BG Image";
            // 
            // mnuResetBGImage
            // 
            this.mnuResetBGImage.Index = 21;
            this.mnuResetBGImage.Text = "Reset BG Image";
            // 
            // mnuMeshCommands
            // 
            this.mnuMeshCommands.Index = 22;
            this.mnuMeshCommands.Text = "Mesh Commands n Tools";
            // 
            // mnuCombineMeshes
            // 
            this.mnuCombineMeshes.Index = 23;
            this.mnuCombineMeshes.Text = "Combine";
            // 
            // mnuFreezeMeshes
            // 
            this.mnuFreezeMeshes.Index = 24;
            this.mnuFreezeMeshes.Text = "Freeze";
            // 
            // mnuUnfreezeMeshes
            // 
            this.mnuUnfreezeMeshes.Index = 25;
            this.mnuUnfreezeMeshes.Text = "Unfreeze";
            // 
            // mnuUnhideAllMeshes
            // 
            this.mnuUnhideAllMeshes.Index = 26;
            this.mnuUnhideAllMeshes.Text = "Unhide All";
            // 
            // mnuMeshToolsSperator1
            // 
            this.mnuMeshToolsSperator1.Index = 27;
            this.mnuMeshToolsSperator1.Text = "-";
            // 
            // mnuBakeMaps
            // 
            this.mnuBakeMaps.Index = 28;
            this.mnuBakeMaps.Text = "Bake Maps";
            // 
            // mnuMeshBoolean
            // 
            this.mnuMeshBoolean.Index = 29;
            this.mnuMeshBoolean.Text = "Boolean";
            // 
            // mnuMeshList
            // 
            this.mnuMeshList.Index = 30;
            this.mnuMeshList.Text = "Mesh List";
            // 
            // mnuMeshReplace
            // 
            this.mnuMeshReplace.Index = 31;
            this.mnuMeshReplace.Text = "Replace";
            // 
            // mnuMeshUVDeform
            // 
            this.mnuMeshUVDeform.Index = 32;
            this.mnuMeshUVDeform.Text = "UVDeform";
            // 
            // mnuPolygonCommands
            // 
            this.mnuPolygonCommands.Index = 33;
            this.mnuPolygonCommands.Text = "Polygon Commands n Tools";
            // 
            // mnuAlignVertexNormalsToPolygonAverageNormal
            // 
            this.mnuAlignVertexNormalsToPolygonAverageNormal.Index = 34;
            this.mnuAlignVertexNormalsToPolygonAverageNormal.Text = "Align Normals To Average Normal";
            // 
            // mnuBridgePolygons
            // 
            this.mnuBridgePolygons.Index = 35;
            this.mnuBridgePolygons.Text = "Bridge";
            // 
            // mnuDivideNGon
            // 
            this.mnuDivideNGon.Index = 36;
            this.mnuDivideNGon.Text = "Divide NGon";
            // 
            // mnuMakeNGon
            // 
            this.mnuMakeNGon.Index = 37;
            this.mnuMakeNGon.Text = "Make NGon";
            // 
            // mnuConcaveQuad
            // 
            this.mnuConcaveQuad.Index = 38;
            this.mnuConcaveQuad.Text = "Make Quad Concave";
            // 
            // mnuConvexQuad
            // 
            this.mnuConvexQuad.Index = 39;
            this.mnuConvexQuad.Text = "Make Quad Convex";
            // 
            // mnuOptimizePolygon
            // 
            this.mnuOptimizePolygon.Index = 40;
            this.mnuOptimizePolygon.Text = "Optimize";
            // 
            // mnuPokePolygon
            // 
            this.mnuPokePolygon.Index = 41;
            this.mnuPokePolygon.Text = "Poke";
            // 
            // mnuRewindPolygon
            // 
            this.mnuRewindPolygon.Index = 42;
            this.mnuRewindPolygon.Text = "Rewind";
            // 
            // mnuRewindPolygon_Retopo
            // 
            this.mnuRewindPolygon_Retopo.Index = 43;
            this.mnuRewindPolygon_Retopo.Text = "Rewind(Retopo)";
            // 
            // mnuRidge
            // 
            this.mnuRidge.Index = 44;
            this.mnuRidge.Text = "Ridge";
            // 
            // mnuSelfboolean
            // 
            this.mnuSelfboolean.Index = 45;
            this.mnuSelfboolean.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSelfbooleanUnion,
            this.mnuSelfbooleanSplit});
            this.mnuSelfboolean.Text = "Selfboolean";
            // 
            // mnuSelfbooleanUnion
            // 
            this.mnuSelfbooleanUnion.Index = 0;
            this.mnuSelfbooleanUnion.Text = "Union";
            // 
            // mnuSelfbooleanSplit
            // 
            this.mnuSelfbooleanSplit.Index = 1;
            this.mnuSelfbooleanSplit.Text = "Split";
            // 
            // mnuTriangulatePolygon
            // 
            this.mnuTriangulatePolygon.Index = 46;
            this.mnuTriangulatePolygon.Text = "Triangulate";
            // 
            // mnuTurn45Flow
            // 
            this.mnuTurn45Flow.Index = 47;
            this.mnuTurn45Flow.Text = "Turn 45 Flow";
            // 
            // mnuTurnQuadFlow
            // 
            this.mnuTurnQuadFlow.Index = 48;
            this.mnuTurnQuadFlow.Text = "Turn Quad Flow";
            // 
            // mnuTurnQuadFlowRelax
            // 
            this.mnuTurnQuadFlowRelax.Index = 49;
            this.mnuTurnQuadFlowRelax.Text = "Turn Quad Flow (Relax)";
            // 
            // mnuUnchamferPolygons
            // 
            this.mnuUnchamferPolygons.Index = 50;
            this.mnuUnchamferPolygons.Text = "Unchamfer";
            // 
            // mnuPolygonToolsSperator1
            // 
            this.mnuPolygonToolsSperator1.Index = 51;
            this.mnuPolygonToolsSperator1.Text = "-";
            // 
            // mnuPolygonCut
            // 
            this.mnuPolygonCut.Index = 52;
            this.mnuPolygonCut.Text = "Cut";
            // 
            // mnuPolygonBevel
            // 
            this.mnuPolygonBevel.Index = 53;
            this.mnuPolygonBevel.Text = "Bevel";
            // 
            // mnuPolygonChamfer
            // 
            this.mnuPolygonChamfer.Index = 54;
            this.mnuPolygonChamfer.Text = "Chamfer";
            // 
            // mnuPolygonExtrude
            // 
            this.mnuPolygonExtrude.Index = 55;
            this.mnuPolygonExtrude.Text = "Extrude";
            // 
            // mnuPolygonGroup
            // 
            this.mnuPolygonGroup.Index = 56;
            this.mnuPolygonGroup.Text = "Group";
            // 
            // mnuPolygonHinge
            // 
            this.mnuPolygonHinge.Index = 57;
            this.mnuPolygonHinge.Text = "Hinge";
            // 
            // mnuPolygonInset
            // 
            this.mnuPolygonInset.Index = 58;
            this.mnuPolygonInset.Text = "Inset";
            // 
            // mnuPolygonMaterial
            // 
            this.mnuPolygonMaterial.Index = 59;
            this.mnuPolygonMaterial.Text = "Material";
            this.mnuPolygonMaterial.Visible = false;
            // 
            // mnuPushPull
            // 
            this.mnuPushPull.Index = 60;
            this.mnuPushPull.Text = "Push-Pull";
            // 
            // mnuPushPullVariant
            // 
            this.mnuPushPullVariant.Index = 61;
            this.mnuPushPullVariant.Text = "Push-Pull(Variant)";
            // 
            // mnuPolygonSlice
            // 
            this.mnuPolygonSlice.Index = 62;
            this.mnuPolygonSlice.Text = "Slice";
            // 
            // mnuPolygonSmoothGroup
            // 
            this.mnuPolygonSmoothGroup.Index = 63;
            this.mnuPolygonSmoothGroup.Text = "Smooth Group";
            // 
            // mnuPolygonSubdivision
            // 
            this.mnuPolygonSubdivision.Index = 64;
            this.mnuPolygonSubdivision.Text = "Subdivision";
            // 
            // mnuEdgeCommands
            // 
            this.mnuEdgeCommands.Index = 65;
            this.mnuEdgeCommands.Text = "Edge Commands n Tools";
            // 
            // mnuBreakEdge
            // 
            this.mnuBreakEdge.Index = 66;
            this.mnuBreakEdge.Text = "Break";
            // 
            // mnuBridgeEdges
            // 
            this.mnuBridgeEdges.Index = 67;
            this.mnuBridgeEdges.Text = "Bridge";
            // 
            // mnuEdgeCapHole
            // 
            this.mnuEdgeCapHole.Index = 68;
            this.mnuEdgeCapHole.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCapHoleOptions,
            this.mnuCapHoleSimple});
            this.mnuEdgeCapHole.Text = "Cap Hole";
            // 
            // mnuCapHoleOptions
            // 
            this.mnuCapHoleOptions.Index = 0;
            this.mnuCapHoleOptions.Text = "Options";
            // 
            // mnuCapHoleSimple
            // 
            this.mnuCapHoleSimple.Index = 1;
            this.mnuCapHoleSimple.Text = "Simple";
            // 
            // mnuCalculateSymmetryTopologicallyFromEdge
            // 
            this.mnuCalculateSymmetryTopologicallyFromEdge.Index = 69;
            this.mnuCalculateSymmetryTopologicallyFromEdge.Text = "Calculate Symmetry Topologically";
            // 
            // mnuClearEdgeHardenSoftenFlags
            // 
            this.mnuClearEdgeHardenSoftenFlags.Index = 70;
            this.mnuClearEdgeHardenSoftenFlags.Text = "Clear Edge Harden/Soften Flags";
            // 
            // mnuCollapseLoopEdges
            // 
            this.mnuCollapseLoopEdges.Index = 71;
            this.mnuCollapseLoopEdges.Text = "Collapse Loop";
            // 
            // mnuCollapseRingEdges
            // 
            this.mnuCollapseRingEdges.Index = 72;
            this.mnuCollapseRingEdges.Text = "Collapse Ring";
            // 
            // mnuEdgeLoopInsert
            // 
            this.mnuEdgeLoopInsert.Index = 73;
            this.mnuEdgeLoopInsert.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuLoopInsertWithOptions,
            this.mnuLoopInsert});
            this.mnuEdgeLoopInsert.Text = "Connect";
            // 
            // mnuLoopInsertWithOptions
            // 
            this.mnuLoopInsertWithOptions.Index = 0;
            this.mnuLoopInsertWithOptions.Text = "Options";
            // 
            // mnuLoopInsert
            // 
            this.mnuLoopInsert.Index = 1;
            this.mnuLoopInsert.Text = "Single Insert";
            // 
            // mnuCreateSplinesFromEdges
            // 
            this.mnuCreateSplinesFromEdges.Index = 74;
            this.mnuCreateSplinesFromEdges.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCreateSplineFromEdgesClosed,
            this.mnuCreateSplineFromEdgesOpened,
            this.mnuCreateSplinesFromSelectedEdges,
            this.mnuCreateSplinesFromSelectedEdgesIndividual,
            this.mnuCreateSplineFromEdgesTransform});
            this.mnuCreateSplinesFromEdges.Text = "Create Splines From Selected Edges";
            // 
            // mnuCreateSplineFromEdgesClosed
            // 
            this.mnuCreateSplineFromEdgesClosed.Index = 0;
            this.mnuCreateSplineFromEdgesClosed.Text = "Create Closed Spline";
            // 
            // mnuCreateSplineFromEdgesOpened
            // 
            this.mnuCreateSplineFromEdgesOpened.Index = 1;
            this.mnuCreateSplineFromEdgesOpened.Text = "Create Opened Spline";
            // 
            // mnuCreateSplinesFromSelectedEdges
            // 
            this.mnuCreateSplinesFromSelectedEdges.Index = 2;
            this.mnuCreateSplinesFromSelectedEdges.Text = "Create Splines";
            // 
            // mnuCreateSplinesFromSelectedEdgesIndividual
            // 
            this.mnuCreateSplinesFromSelectedEdgesIndividual.Index = 3;
            this.mnuCreateSplinesFromSelectedEdgesIndividual.Text = "Create Splines(Individual)";
            // 
            // mnuCreateSplineFromEdgesTransform
            // 
            this.mnuCreateSplineFromEdgesTransform.Index = 4;
            this.mnuCreateSplineFromEdgesTransform.Text = "Create Transform Splines";
            // 
            // mnuCreateGuidLineObjects
            // 
            this.mnuCreateGuidLineObjects.Index = 75;
            this.mnuCreateGuidLineObjects.Text = "Create Guid Line Objects";
            // 
            // mnuCreateGuidLines
            // 
            this.mnuCreateGuidLines.Index = 76;
            this.mnuCreateGuidLines.Text = "Create Object Guide Lines";
            // 
            // mnuEdgeCutBySpline
            // 
            this.mnuEdgeCutBySpline.Index = 77;
            this.mnuEdgeCutBySpline.Text = "Cut Edges By Spline";
            // 
            // mnuEdgeCutBySplineCamera
            // 
            this.mnuEdgeCutBySplineCamera.Index = 78;
            this.mnuEdgeCutBySplineCamera.Text = "Cut Edges By Spline(Camera)";
            // 
            // mnuCutEdges
            // 
            this.mnuCutEdges.Index = 79;
            this.mnuCutEdges.Text = "Cut Selected";
            // 
            // mnuFlipEdgeVertexOrder
            // 
            this.mnuFlipEdgeVertexOrder.Index = 80;
            this.mnuFlipEdgeVertexOrder.Text = "Flip Edge Vertex Order";
            // 
            // mnuHardenEdge
            // 
            this.mnuHardenEdge.Index = 81;
            this.mnuHardenEdge.Text = "Harden Selected";
            // 
            // mnuEdgeLoopTidy
            // 
            this.mnuEdgeLoopTidy.Index = 82;
            this.mnuEdgeLoopTidy.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuLoopTidyStandard,
            this.mnuLoopTidyMidPosition,
            this.mnuLoopTidyAdvanced});
            this.mnuEdgeLoopTidy.Text = "Loop Tidy";
            // 
            // mnuLoopTidyStandard
            // 
            this.mnuLoopTidyStandard.Index = 0;
            this.mnuLoopTidyStandard.Text = "Standard";
            // 
            // mnuLoopTidyMidPosition
            // 
            this.mnuLoopTidyMidPosition.Index = 1;
            this.mnuLoopTidyMidPosition.Text = "Mid Position";
            // 
            // mnuLoopTidyAdvanced
            // 
            this.mnuLoopTidyAdvanced.Index = 2;
            this.mnuLoopTidyAdvanced.Text = "Advanced";
            // 
            // mnuResetIndividualEdgeCreaseModifier
            // 
            this.mnuResetIndividualEdgeCreaseModifier.Index = 83;
            this.mnuResetIndividualEdgeCreaseModifier.Text = "Reset Individual Edge Crease Modifier";
            // 
            // mnuSoftenEdges
            // 
            this.mnuSoftenEdges.Index = 84;
            this.mnuSoftenEdges.Text = "Soften Selected";
            // 
            // mnuEdgeSpin
            // 
            this.mnuEdgeSpin.Index = 85;
            this.mnuEdgeSpin.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSpinEdgeCW,
            this.mnuSpinEdgeCWRelax,
            this.mnuSpinEdgeCCW,
            this.mnuSpinEdgeCCWRelax});
            this.mnuEdgeSpin.Text = "Spin";
            // 
            // mnuSpinEdgeCW
            // 
            this.mnuSpinEdgeCW.Index = 0;
            this.mnuSpinEdgeCW.Text = "Spin CW";
            // 
            // mnuSpinEdgeCWRelax
            // 
            this.mnuSpinEdgeCWRelax.Index = 1;
            this.mnuSpinEdgeCWRelax.Text = "Spin CW (Relax)";
            // 
            // mnuSpinEdgeCCW
            // 
            this.mnuSpinEdgeCCW.Index = 2;
            this.mnuSpinEdgeCCW.Text = "Spin CCW";
            // 
            // mnuSpinEdgeCCWRelax
            // 
            this.mnuSpinEdgeCCWRelax.Index = 3;
            this.mnuSpinEdgeCCWRelax.Text = "Spin CCW (Relax)";
            // 
            // mnuStraightenEdges
            // 
            this.mnuStraightenEdges.Index = 86;
            this.mnuStraightenEdges.Text = "Straighten Edges";
            // 
            // mnuUncreaseSelectedEdges
            // 
            this.mnuUncreaseSelectedEdges.Index = 87;
            this.mnuUncreaseSelectedEdges.Text = "Uncrease Selected Edges";
            // 
            // mnuEdgeToolsSperator1
            // 
            this.mnuEdgeToolsSperator1.Index = 88;
            this.mnuEdgeToolsSperator1.Text = "-";
            // 
            // mnuEdgeBridgeHoles
            // 
            this.mnuEdgeBridgeHoles.Index = 89;
            this.mnuEdgeBridgeHoles.Text = "Bridge Holes";
            // 
            // mnuEdgeChamfer
            // 
            this.mnuEdgeChamfer.Index = 90;
            this.mnuEdgeChamfer.Text = "Chamfer";
            // 
            // mnuEdgeCreaseSubd
            // 
            this.mnuEdgeCreaseSubd.Index = 91;
            this.mnuEdgeCreaseSubd.Text = "Crease Subd";
            // 
            // mnuEdgeCut
            // 
            this.mnuEdgeCut.Index = 92;
            this.mnuEdgeCut.Text = "Cut";
            // 
            // mnuEdgeExtrude
            // 
            this.mnuEdgeExtrude.Index = 93;
            this.mnuEdgeExtrude.Text = "Extrude";
            // 
            // mnuEdgeConnect
            // 
            this.mnuEdgeConnect.Index = 94;
            this.mnuEdgeConnect.Text = "Loop Insert";
            // 
            // mnuVertexCommands
            // 
            this.mnuVertexCommands.Index = 95;
            this.mnuVertexCommands.Text = "Vertex Commands n Tools";
            // 
            // mnuCutVertex
            // 
            this.mnuCutVertex.Index = 96;
            this.mnuCutVertex.Text = "Cut";
            // 
            // mnuRemoveIsolatedVertices
            // 
            this.mnuRemoveIsolatedVertices.Index = 97;
            this.mnuRemoveIsolatedVertices.Text = "Remove All Isolated Vertices";
            // 
            // mnuRestoreLatticeVertexPosition
            // 
            this.mnuRestoreLatticeVertexPosition.Index = 98;
            this.mnuRestoreLatticeVertexPosition.Text = "Restore Lattice Vertex Position";
            // 
            // mnuSmoothLatticeVertexPosition
            // 
            this.mnuSmoothLatticeVertexPosition.Index = 99;
            this.mnuSmoothLatticeVertexPosition.Text = "Smooth Lattice Vertex Position";
            // 
            // mnuSetEdgeFirstVertex
            // 
            this.mnuSetEdgeFirstVertex.Index = 100;
            this.mnuSetEdgeFirstVertex.Text = "Set edge first vertex";
            // 
            // mnuSetSubdHardCorner
            // 
            this.mnuSetSubdHardCorner.Index = 101;
            this.mnuSetSubdHardCorner.Text = "Set Subd Hard Corner";
            // 
            // mnuSmoothVertexNormal
            // 
            this.mnuSmoothVertexNormal.Index = 102;
            this.mnuSmoothVertexNormal.Text = "Smooth Normal";
            // 
            // mnuTransferVertexNormal
            // 
            this.mnuTransferVertexNormal.Index = 103;
            this.mnuTransferVertexNormal.Text = "Transfer Normal";
            // 
            // mnuVertexToolsSperator1
            // 
            this.mnuVertexToolsSperator1.Index = 104;
            this.mnuVertexToolsSperator1.Text = "-";
            // 
            // mnuVertexCalculateSymmetry
            // 
            this.mnuVertexCalculateSymmetry.Index = 105;
            this.mnuVertexCalculateSymmetry.Text = "Calculate Symmetry";
            // 
            // mnuVertexChamfer
            // 
            this.mnuVertexChamfer.Index = 106;
            this.mnuVertexChamfer.Text = "Chamfer";
            // 
            // mnuVertexCopyShape
            // 
            this.mnuVertexCopyShape.Index = 107;
            this.mnuVertexCopyShape.Text = "Copy Shape";
            // 
            // mnuVertexCreateInsert
            // 
            this.mnuVertexCreateInsert.Index = 108;
            this.mnuVertexCreateInsert.Text = "Create/Insert";
            // 
            // mnuVertexHeight
            // 
            this.mnuVertexHeight.Index = 109;
            this.mnuVertexHeight.Text = "Height";
            // 
            // mnuVertexSplineModify
            // 
            this.mnuVertexSplineModify.Index = 110;
            this.mnuVertexSplineModify.Text = "Spline Modify";
            // 
            // mnuVertexToolsSperator2
            // 
            this.mnuVertexToolsSperator2.Index = 111;
            this.mnuVertexToolsSperator2.Text = "-";
            // 
            // mnuSplineCommands
            // 
            this.mnuSplineCommands.Index = 112;
            this.mnuSplineCommands.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuModelingCopyCurve,
            this.menuItem73,
            this.mnuModelingOpenSplineAtSelected,
            this.mnuModelingPasteCurve,
            this.mnuModelingReverseSplineOrder,
            this.mnuSplitSpline,
            this.mnuModelingToggleSplineType,
            this.mnuModelingZeroInTangent,
            this.mnuModelingZeroOutTangent,
            this.mnuZeroTangents,
            this.mnuJointSpline,
            this.menuItem83,
            this.mnuModelingSplineAdd,
            this.mnuModelingSplineFlip,
            this.mnuModelingSplineInsert,
            this.mnuModelingSplineSnap,
            this.mnuModelingSplineTangent,
            this.mnuModelingSplineTweak});
            this.mnuSplineCommands.Text = "Spline Commands n Tools";
            // 
            // mnuModelingCopyCurve
            // 
            this.mnuModelingCopyCurve.Index = 0;
            this.mnuModelingCopyCurve.Text = "Copy Curve";
            // 
            // menuItem73
            // 
            this.menuItem73.Index = 1;
            this.menuItem73.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuNaturalizeSplineWhole,
            this.mnuNaturalizeSplineSelectedPoints});
            this.menuItem73.Text = "Naturalize Spline";
            // 
            // mnuNaturalizeSplineWhole
            // 
            this.mnuNaturalizeSplineWhole.Index = 0;
            this.mnuNaturalizeSplineWhole.Text = "Whole";
            // 
            // mnuNaturalizeSplineSelectedPoints
            // 
            this.mnuNaturalizeSplineSelectedPoints.Index = 1;
            this.mnuNaturalizeSplineSelectedPoints.Text = "At Selected Points";
            // 
            // mnuModelingOpenSplineAtSelected
            // 
            this.mnuModelingOpenSplineAtSelected.Index = 2;
            this.mnuModelingOpenSplineAtSelected.Text = "Open/Close Spline";
            // 
            // mnuModelingPasteCurve
            // 
            this.mnuModelingPasteCurve.Index = 3;
            this.mnuModelingPasteCurve.Text = "Paste Curve";
            // 
            // mnuModelingReverseSplineOrder
            // 
            this.mnuModelingReverseSplineOrder.Index = 4;
            this.mnuModelingReverseSplineOrder.Text = "Reverse Order";
            // 
            // mnuSplitSpline
            // 
            this.mnuSplitSpline.Index = 5;
            this.mnuSplitSpline.Text = "Split";
            // 
            // mnuModelingToggleSplineType
            // 
            this.mnuModelingToggleSplineType.Index = 6;
            this.mnuModelingToggleSplineType.Text = "Toggle Spline Type";
            // 
            // mnuModelingZeroInTangent
            // 
            this.mnuModelingZeroInTangent.Index = 7;
            this.mnuModelingZeroInTangent.Text = "Zero In-Tangent";
            // 
            // mnuModelingZeroOutTangent
            // 
            this.mnuModelingZeroOutTangent.Index = 8;
            this.mnuModelingZeroOutTangent.Text = "Zero Out-Tangent";
            // 
            // mnuZeroTangents
            // 
            this.mnuZeroTangents.Index = 9;
            this.mnuZeroTangents.Text = "Zero Tangents";
            // 
            // mnuJointSpline
            // 
            this.mnuJointSpline.Index = 10;
            this.mnuJointSpline.Text = "Joint";
            // 
            // menuItem83
            // 
            this.menuItem83.Index = 11;
            this.menuItem83.Text = "-";
            // 
            // mnuModelingSplineAdd
            // 
            this.mnuModelingSplineAdd.Index = 12;
            this.mnuModelingSplineAdd.Text = "Add";
            // 
            // mnuModelingSplineFlip
            // 
            this.mnuModelingSplineFlip.Index = 13;
            this.mnuModelingSplineFlip.Text = "Flip";
            // 
            // mnuModelingSplineInsert
            // 
            this.mnuModelingSplineInsert.Index = 14;
            this.mnuModelingSplineInsert.Text = "Insert";
            // 
            // mnuModelingSplineSnap
            // 
            this.mnuModelingSplineSnap.Index = 15;
            this.mnuModelingSplineSnap.Text = "Snap";
            this.mnuModelingSplineSnap.Visible = false;
            // 
            // mnuModelingSplineTangent
            // 
            this.mnuModelingSplineTangent.Index = 16;
            this.mnuModelingSplineTangent.Text = "Tangent";
            // 
            // mnuModelingSplineTweak
            // 
            this.mnuModelingSplineTweak.Index = 17;
            this.mnuModelingSplineTweak.Text = "Tweak";
            // 
            // menuItem146
            // 
            this.menuItem146.Index = 113;
            this.menuItem146.Text = "-";
            // 
            // menuItem63
            // 
            this.menuItem63.Index = 114;
            this.menuItem63.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuDisableSubdOnSubdToggling,
            this.mnuToggleSubdivision,
            this.mnuCollapseSubdivision,
            this.menuItem82,
            this.mnuIncreaseSubd,
            this.mnuDecreaseSubd,
            this.menuItem88,
            this.mnuSubdivision0,
            this.mnuSubdivision1,
            this.mnuSubdivision2,
            this.mnuSubdivision3,
            this.mnuSubdivision4,
            this.mnuSubdivision5,
            this.mnuSubdivision6,
            this.mnuSubdivision7,
            this.mnuSubdivision8});
            this.menuItem63.Text = "Subdivision";
            // 
            // mnuDisableSubdOnSubdToggling
            // 
            this.mnuDisableSubdOnSubdToggling.Index = 0;
            this.mnuDisableSubdOnSubdToggling.Text = "Disable Subd On Subd Toggling";
            // 
            // mnuToggleSubdivision
            // 
            this.mnuToggleSubdivision.Index = 1;
            this.mnuToggleSubdivision.Text = "Toggle Subdivision";
            // 
            // mnuCollapseSubdivision
            // 
            this.mnuCollapseSubdivision.Index = 2;
            this.mnuCollapseSubdivision.Text = "Collapse Subdivision";
            // 
            // menuItem82
            // 
            this.menuItem82.Index = 3;
            this.menuItem82.Text = "-";
            // 
            // mnuIncreaseSubd
            // 
            this.mnuIncreaseSubd.Index = 4;
            this.mnuIncreaseSubd.Text = "Increase Subdivision";
            // 
            // mnuDecreaseSubd
            // 
            this.mnuDecreaseSubd.Index = 5;
            this.mnuDecreaseSubd.Text = "Decrease Subdivision";
            // 
            // menuItem88
            // 
            this.menuItem88.Index = 6;
            this.menuItem88.Text = "-";
            // 
            // mnuSubdivision0
            // 
            this.mnuSubdivision0.Index = 7;
            this.mnuSubdivision0.Text = "Level_0";
            // 
            // mnuSubdivision1
            // 
            this.mnuSubdivision1.Index = 8;
            this.mnuSubdivision1.Text = "Level_1";
            // 
            // mnuSubdivision2
            // 
            this.mnuSubdivision2.Index = 9;
            this.mnuSubdivision2.Text = "Level_2";
            // 
            // mnuSubdivision3
            // 
            this.mnuSubdivision3.Index = 10;
            this.mnuSubdivision3.Text = "Level_3";
            // 
            // mnuSubdivision4
            // 
            this.mnuSubdivision4.Index = 11;
            this.mnuSubdivision4.Text = "Level_4";
            // 
            // mnuSubdivision5
            // 
            this.mnuSubdivision5.Index = 12;
            this.mnuSubdivision5.Text = "Level_5";
            // 
            // mnuSubdivision6
            // 
            this.mnuSubdivision6.Index = 13;
            this.mnuSubdivision6.Text = "Level_6";
            // 
            // mnuSubdivision7
            // 
            this.mnuSubdivision7.Index = 14;
            this.mnuSubdivision7.Text = "Level_7";
            // 
            // mnuSubdivision8
            // 
            this.mnuSubdivision8.Index = 15;
            this.mnuSubdivision8.Text = "Level_8";
            // 
            // menuItem65
            // 
            this.menuItem65.Index = 115;
            this.menuItem65.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSymmetryCutList,
            this.menuItem231,
            this.mnuSymmetryCutRemoveNegativeWeld,
            this.mnuSymmetryCutRemovePositiveWeld,
            this.menuItem77,
            this.mnuSymmetryCutRemoveNegativeNoWeld,
            this.mnuSymmetryCutRemovePositiveNoWeld,
            this.menuItem215,
            this.mnuSymmetryCutRemoveLessGeoSideWeld,
            this.mnuSymmetryCutRemoveLessGeoSideNoWeld,
            this.menuItem213,
            this.mnuSymmetryCutWorldSpaceXWeld,
            this.mnuSymmetryCutWorldSpaceYWeld,
            this.mnuSymmetryCutWorldSpaceZWeld,
            this.menuItem218,
            this.mnuSymmetryCutWorldSpaceXNoWeld,
            this.mnuSymmetryCutWorldSpaceYNoWeld,
            this.mnuSymmetryCutWorldSpaceZNoWeld});
            this.menuItem65.Text = "Symmetry Cut";
            // 
            // mnuSymmetryCutList
            // 
            this.mnuSymmetryCutList.Index = 0;
            this.mnuSymmetryCutList.Text = "Symmetry Cut List";
            // 
            // menuItem231
            // 
            this.menuItem231.Index = 1;
            this.menuItem231.Text = "-";
            // 
            // mnuSymmetryCutRemoveNegativeWeld
            // 
            this.mnuSymmetryCutRemoveNegativeWeld.Index = 2;
            this.mnuSymmetryCutRemoveNegativeWeld.Text = "Remove Negative(Weld)";
            // 
            // mnuSymmetryCutRemovePositiveWeld
            // 
            this.mnuSymmetryCutRemovePositiveWeld.Index = 3;
            this.mnuSymmetryCutRemovePositiveWeld.Text = "Remove Positive(Weld)";
            // 
            // menuItem77
            // 
            this.menuItem77.Index = 4;
            this.menuItem77.Text = "-";
            // 
            // mnuSymmetryCutRemoveNegativeNoWeld
            // 
            this.mnuSymmetryCutRemoveNegativeNoWeld.Index = 5;
            this.mnuSymmetryCutRemoveNegativeNoWeld.Text = "Remove Negative(NoWeld)";
            // 
            // mnuSymmetryCutRemovePositiveNoWeld
            // 
            this.mnuSymmetryCutRemovePositiveNoWeld.Index = 6;
            this.mnuSymmetryCutRemovePositiveNoWeld.Text = "Remove Positive(NoWeld)";
            // 
            // menuItem215
            // 
            this.menuItem215.Index = 7;
            this.menuItem215.Text = "-";
            // 
            // mnuSymmetryCutRemoveLessGeoSideWeld
            // 
            this.mnuSymmetryCutRemoveLessGeoSideWeld.Index = 8;
            this.mnuSymmetryCutRemoveLessGeoSideWeld.Text = "Remove LessGeo Side(Weld)";
            // 
            // mnuSymmetryCutRemoveLessGeoSideNoWeld
            // 
            this.mnuSymmetryCutRemoveLessGeoSideNoWeld.Index = 9;
            this.mnuSymmetryCutRemoveLessGeoSideNoWeld.Text = "Remove LessGeo Side(NoWeld)";
            // 
            // menuItem213
            // 
            this.menuItem213.Index = 10;
            this.menuItem213.Text = "-";
            // 
            // mnuSymmetryCutWorldSpaceXWeld
            // 
            this.mnuSymmetryCutWorldSpaceXWeld.Index = 11;
            this.mnuSymmetryCutWorldSpaceXWeld.Text = "WorldSpace_X(Weld)";
            // 
            // mnuSymmetryCutWorldSpaceYWeld
            // 
            this.mnuSymmetryCutWorldSpaceYWeld.Index = 12;
            this.mnuSymmetryCutWorldSpaceYWeld.Text = "WorldSpace_Y(Weld)";
            // 
            // mnuSymmetryCutWorldSpaceZWeld
            // 
            this.mnuSymmetryCutWorldSpaceZWeld.Index = 13;
            this.mnuSymmetryCutWorldSpaceZWeld.Text = "WorldSpace_Z(Weld)";
            // 
            // menuItem218
            // 
            this.menuItem218.Index = 14;
            this.menuItem218.Text = "-";
            // 
            // mnuSymmetryCutWorldSpaceXNoWeld
            // 
            this.mnuSymmetryCutWorldSpaceXNoWeld.Index = 15;
            this.mnuSymmetryCutWorldSpaceXNoWeld.Text = "WorldSpace_X(NoWeld)";
            // 
            // mnuSymmetryCutWorldSpaceYNoWeld
            // 
            this.mnuSymmetryCutWorldSpaceYNoWeld.Index = 16;
            this.mnuSymmetryCutWorldSpaceYNoWeld.Text = "WorldSpace_Y(NoWeld)";
            // 
            // mnuSymmetryCutWorldSpaceZNoWeld
            // 
            this.mnuSymmetryCutWorldSpaceZNoWeld.Index = 17;
            this.mnuSymmetryCutWorldSpaceZNoWeld.Text = "WorldSpace_Z(NoWeld)";
            // 
            // menuItem150
            // 
            this.menuItem150.Index = 116;
            this.menuItem150.Text = "-";
            // 
            // menuItem246
            // 
            this.menuItem246.Index = 117;
            this.menuItem246.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCalculateSymmetryFromTwoVertices,
            this.mnuCalSymmY,
            this.mnuCalSymmZ,
            this.menuItem17,
            this.mnuCalculateSymmetryByEdges});
            this.menuItem246.Text = "Calculate Symmetry Topologically";
            // 
            // mnuCalculateSymmetryFromTwoVertices
            // 
            this.mnuCalculateSymmetryFromTwoVertices.Index = 0;
            this.mnuCalculateSymmetryFromTwoVertices.Text = "Calculate Symmetry_X";
            // 
            // mnuCalSymmY
            // 
            this.mnuCalSymmY.Index = 1;
            this.mnuCalSymmY.Text = "Calculate Symmetry_Y";
            // 
            // mnuCalSymmZ
            // 
            this.mnuCalSymmZ.Index = 2;
            this.mnuCalSymmZ.Text = "Calculate Symmetry_Z";
            // 
            // menuItem17
            // 
            this.menuItem17.Index = 3;
            this.menuItem17.Text = "-";
            // 
            // mnuCalculateSymmetryByEdges
            // 
            this.mnuCalculateSymmetryByEdges.Index = 4;
            this.mnuCalculateSymmetryByEdges.Text = "Calculate Symmetry From Selected Edges";
            // 
            // mnuRemoveSymmetryInfo
            // 
            this.mnuRemoveSymmetryInfo.Index = 118;
            this.mnuRemoveSymmetryInfo.Text = "Remove Symmetry Info";
            // 
            // mnuResymmetry
            // 
            this.mnuResymmetry.Index = 119;
            this.mnuResymmetry.Text = "Resymmetry";
            // 
            // menuItem81
            // 
            this.menuItem81.Index = 120;
            this.menuItem81.Text = "-";
            // 
            // mnuCancelSplineModifier
            // 
            this.mnuCancelSplineModifier.Index = 121;
            this.mnuCancelSplineModifier.Text = "Cancel Spline Modifier";
            // 
            // mnuFinalizeSplineModifier
            // 
            this.mnuFinalizeSplineModifier.Index = 122;
            this.mnuFinalizeSplineModifier.Text = "Finalize Spline Modifier";
            // 
            // mnuModelingSelections
            // 
            this.mnuModelingSelections.Index = 4;
            this.mnuModelingSelections.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem61,
            this.menuItem37,
            this.mnuModelingClearSelection,
            this.mnuIsolateSelection,
            this.mnuIsolateSelectionObject,
            this.menuItem111,
            this.mnuUnfreezeSubset,
            this.mnuUnhideSubset,
            this.menuItem112,
            this.mnuObjectSelections,
            this.mnuCreateVertexSoftSelectionFromSplines,
            this.mnuSelectEmptyMeshes,
            this.mnuSelectEmptyObjects,
            this.mnuSelectInstances,
            this.mnuSelectInstanceSource,
            this.mnuSelectAllMeshObjects,
            this.mnuSelectAllInstanceObjects,
            this.mnuSelectAllCameraObjects,
            this.mnuSelectAllGuideLineObjects,
            this.mnuSelectAllLatticeObjects,
            this.mnuSelectAllSplineObjects,
            this.mnuPolygonSelections,
            this.mnuIsolateSelectionPolygon,
            this.mnuPolygonNGonSelect,
            this.mnuPolygonTriSelect,
            this.mnuPolygonVanillaSelect,
            this.mnuPolygonSelectionsSeperator1,
            this.mnuConvertSelection,
            this.mnuPolygonSelectionsSeperator2,
            this.mnuSelectConcaveQuads,
            this.mnuSelectConvexQuads,
            this.mnuEdgeSelections,
            this.mnuSelectCreaseEdges,
            this.mnuSelectEdgesInEmptyFaces,
            this.mnuSelectFlipEdges,
            this.mnuSelectHardEdges,
            this.mnuSelectHardEdgesNotSudCreased,
            this.mnuLoopSelectHardEdges,
            this.mnuSelectOpenEdges,
            this.mnuSelectPolygonsRetopoRewindable,
            this.mnuSelectPolygonsWithOverlapFaces,
            this.mnuProjectPolygonSelectionBack,
            this.mnuProjectPolygonSelectionFront,
            this.mnuSelectRingEdges,
            this.mnuSelectSlashEdges,
            this.mnuSelectSubdCreaseEdges,
            this.mnuSelectUVSeamEdges,
            this.mnuEdgeSelectionsSeperator1,
            this.mnuEdgeSelectionsSeperator3,
            this.mnuEdgeSelectionTools,
            this.mnuVertexSelections,
            this.mnuAll2EdgeVertices,
            this.mnuClosed2EdgeVertices,
            this.mnuSelectNormalCustomizedVertices,
            this.mnuSelectSameSpaceVertices,
            this.mnuVertexSelectionsSeperator1,
            this.mnuVertexSelectionsSeperator2,
            this.menuItem124,
            this.mnuContextualLoopSelectionGap,
            this.mnuContextualLoopSelectionRange,
            this.mnuUniversalLoopSelectionGap,
            this.mnuUniversalLoopSelectionRange,
            this.menuItem216,
            this.mnuAdjacentSelection,
            this.mnuSelectionGrowShrink,
            this.mnuInverseSelection,
            this.mnuLoopSelectSubobjects,
            this.mnuSelectAll,
            this.mnuSimilarSelection,
            this.menuItem14,
            this.mnuSymmetrySelection,
            this.menuItem26,
            this.mnuPasteSavedSubobjectSelection,
            this.mnuSaveSubobjectSelection,
            this.menuItem28,
            this.mnuRestoreLastSubobjectSelection,
            this.mnuAutoRestoreLastSubobjectSelection,
            this.menuItem71,
            this.mnuIncSoftSelection,
            this.mnuDecSoftSelection,
            this.menuItem170,
            this.mnuCycleUpPresetSoftSelectionShape,
            this.mnuCycleDownPresetSoftSelectionShape,
            this.menuItem194,
            this.mnuPasteSavedObjectSelection,
            this.mnuSaveCurrentObjectSelection,
            this.mnuSelectObjectsCascadeByMaterial});
            this.mnuModelingSelections.Text = "Selection";
            // 
            // menuItem61
            // 
            this.menuItem61.Index = 0;
            this.menuItem61.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSetObjectMode,
            this.mnuSetMeshMode,
            this.mnuSetPolygonMode,
            this.mnuSetEdgeMode,
            this.mnuSetVertexMode,
            this.mnuSetBoneMode,
            this.menuItem188,
            this.mnuCycleSelectionModeUp,
            this.mnuCycleSelectionModeDown});
            this.menuItem61.Text = "Selection Modes";
            // 
            // mnuSetObjectMode
            // 
            this.mnuSetObjectMode.Index = 0;
            this.mnuSetObjectMode.Text = "Object Mode";
            // 
            // mnuSetMeshMode
            // 
            this.mnuSetMeshMode.Index = 1;
            this.mnuSetMeshMode.Text = "Mesh Mode";
            // 
            // mnuSetPolygonMode
            // 
            this.mnuSetPolygonMode.Index = 2;
            this.mnuSetPolygonMode.Text = "Polygon Mode";
            // 
            // mnuSetEdgeMode
            // 
            this.mnuSetEdgeMode.Index = 3;
            this.mnuSetEdgeMode.Text = "Edge Mode";
            // 
            // mnuSetVertexMode
            // 
            this.mnuSetVertexMode.Index = 4;
            this.mnuSetVertexMode.Text = "Vertex Mode";
            // 
            // mnuSetBoneMode
            // 
            this.mnuSetBoneMode.Index = 5;
            this.mnuSetBoneMode.Text = "Bone Mode";
            // 
            // menuItem188
            // 
            this.menuItem188.Index = 6;
            this.menuItem188.Text = "-";
            // 
            // mnuCycleSelectionModeUp
            // 
            this.mnuCycleSelectionModeUp.Index = 7;
            this.mnuCycleSelectionModeUp.Text = "Cycle Up";
            // 
            // mnuCycleSelectionModeDown
            // 
            this.mnuCycleSelectionModeDown.Index = 8;
            this.mnuCycleSelectionModeDown.Text = "Cycle Down";
            // 
            // menuItem37
            // 
            this.menuItem37.Index = 1;
            this.menuItem37.Text = "-";
            // 
            // mnuModelingClearSelection
            // 
            this.mnuModelingClearSelection.Index = 2;
            this.mnuModelingClearSelection.Text = "Clear Selection";
            // 
            // mnuIsolateSelection
            // 
            this.mnuIsolateSelection.Index = 3;
            this.mnuIsolateSelection.Text = "Isolate Selection";
            // 
            // mnuIsolateSelectionObject
            // 
            this.mnuIsolateSelectionObject.Index = 4;
            this.mnuIsolateSelectionObject.Text = "Isolate Selection (Object)";
            // 
            // menuItem111
            // 
            this.menuItem111.Index = 5;
            this.menuItem111.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSqareMarquee,
            this.mnuCircleMarquee,
            this.mnuLassoMarquee,
            this.mnuFenceMarquee,
            this.menuItem113,
            this.mnuCrossingSelection,
            this.mnuWindowSelection});
            this.menuItem111.Text = "Marquee Selections";
            // 
            // mnuSqareMarquee
            // 
            this.mnuSqareMarquee.Index = 0;
            this.mnuSqareMarquee.RadioCheck = true;
            this.mnuSqareMarquee.Text = "Square";
            // 
            // mnuCircleMarquee
            // 
            this.mnuCircleMarquee.Index = 1;
            this.mnuCircleMarquee.RadioCheck = true;
            this.mnuCircleMarquee.Text = "Circle";
            // 
            // mnuLassoMarquee
            // 
            this.mnuLassoMarquee.Index = 2;
            this.mnuLassoMarquee.RadioCheck = true;
            this.mnuLassoMarquee.Text = "Lasso";
            // 
            // mnuFenceMarquee
            // 
            this.mnuFenceMarquee.Index = 3;
            this.mnuFenceMarquee.RadioCheck = true;
            this.mnuFenceMarquee.Text = "Fence";
            // 
            // menuItem113
            // 
            this.menuItem113.Index = 4;
            this.menuItem113.Text = "-";
            // 
            // mnuCrossingSelection
            // 
            this.mnuCrossingSelection.Checked = true;
            this.mnuCrossingSelection.Index = 5;
            this.mnuCrossingSelection.RadioCheck = true;
            this.mnuCrossingSelection.Text = "Crossing";
            this.mnuCrossingSelection.Click += new System.EventHandler(this.mnuCrossingSelection_Click);
            // 
            // mnuWindowSelection
            // 
            this.mnuWindowSelection.Index = 6;
            this.mnuWindowSelection.RadioCheck = true;
            this.mnuWindowSelection.Text = "Window";
            this.mnuWindowSelection.Click += new System.EventHandler(this.mnuCrossingSelection_Click);
            // 
            // mnuUnfreezeSubset
            // 
            this.mnuUnfreezeSubset.Index = 6;
            this.mnuUnfreezeSubset.Text = "Unfreeze Subset";
            // 
            // mnuUnhideSubset
            // 
            this.mnuUnhideSubset.Index = 7;
            this.mnuUnhideSubset.Text = "Unhide Subset";
            // 
            // menuItem112
            // 
            this.menuItem112.Index = 8;
            this.menuItem112.Text = "-";
            // 
            // mnuObjectSelections
            // 
            this.mnuObjectSelections.Index = 9;
            this.mnuObjectSelections.Text = "Object Selections";
            // 
            // mnuCreateVertexSoftSelectionFromSplines
            // 
            this.mnuCreateVertexSoftSelectionFromSplines.Index = 10;
            this.mnuCreateVertexSoftSelectionFromSplines.Text = "Create Vertex Soft Selection From Splines";
            // 
            // mnuSelectEmptyMeshes
            // 
            this.mnuSelectEmptyMeshes.Index = 11;
            this.mnuSelectEmptyMeshes.Text = "Select Empty Meshes";
            // 
            // mnuSelectEmptyObjects
            // 
            this.mnuSelectEmptyObjects.Index = 12;
            this.mnuSelectEmptyObjects.Text = "Select Empty Objects";
            // 
            // mnuSelectInstances
            // 
            this.mnuSelectInstances.Index = 13;
            this.mnuSelectInstances.Text = "Select Instances";
            // 
            // mnuSelectInstanceSource
            // 
            this.mnuSelectInstanceSource.Index = 14;
            this.mnuSelectInstanceSource.Text = "Select Instance Source";
            // 
            // mnuSelectAllMeshObjects
            // 
            this.mnuSelectAllMeshObjects.Index = 15;
            this.mnuSelectAllMeshObjects.Text = "Select All Mesh Objects";
            // 
            // mnuSelectAllInstanceObjects
            // 
            this.mnuSelectAllInstanceObjects.Index = 16;
            this.mnuSelectAllInstanceObjects.Text = "Select All Instance Objects";
            // 
            // mnuSelectAllCameraObjects
            // 
            this.mnuSelectAllCameraObjects.Index = 17;
            this.mnuSelectAllCameraObjects.Text = "Select All Camera Objects";
            // 
            // mnuSelectAllGuideLineObjects
            // 
            this.mnuSelectAllGuideLineObjects.Index = 18;
            this.mnuSelectAllGuideLineObjects.Text = "Select All Guide Line Objects";
            // 
            // mnuSelectAllLatticeObjects
            // 
            this.mnuSelectAllLatticeObjects.Index = 19;
            this.mnuSelectAllLatticeObjects.Text = "Select All Lattice Objects";
            // 
            // mnuSelectAllSplineObjects
            // 
            this.mnuSelectAllSplineObjects.Index = 20;
            this.mnuSelectAllSplineObjects.Text = "Select All Spline Objects";
            // 
            // mnuPolygonSelections
            // 
            this.mnuPolygonSelections.Index = 21;
            this.mnuPolygonSelections.Text = "Polygon Selections";
            // 
            // mnuIsolateSelectionPolygon
            // 
            this.mnuIsolateSelectionPolygon.Index = 22;
            this.mnuIsolateSelectionPolygon.Text = "Isolate Selection (Polygon)";
            // 
            // mnuPolygonNGonSelect
            // 
            this.mnuPolygonNGonSelect.Index = 23;
            this.mnuPolygonNGonSelect.Text = "NGon Select";
            // 
            // mnuPolygonTriSelect
            // 
            this.mnuPolygonTriSelect.Index = 24;
            this.mnuPolygonTriSelect.Text = "Tri Select";
            // 
            // mnuPolygonVanillaSelect
            // 
            this.mnuPolygonVanillaSelect.Index = 25;
            this.mnuPolygonVanillaSelect.Text = "Vanilla Select";
            // 
            // mnuPolygonSelectionsSeperator1
            // 
            this.mnuPolygonSelectionsSeperator1.Index = 26;
            this.mnuPolygonSelectionsSeperator1.Text = "-";
            // 
            // mnuConvertSelection
            // 
            this.mnuConvertSelection.Index = 27;
            this.mnuConvertSelection.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuEdgesInPolygonSelection,
            this.mnuEdgesInsidePolygonSelection,
            this.mnuEdgesOnPolygonSelectionBorder,
            this.mnuSelectHardEdgesOnPolygonSelection,
            this.mnuVerticesOnPolygonSelectionBorder,
            this.mnuVerticesInPolygonSelection,
            this.mnuVerticesInsidePolygonSelection,
            this.mnuSelectPolygonBySelectedEdges,
            this.mnuSelectPolygonInSelectedEdges,
            this.mnuEdgesBySelectedVertices,
            this.mnuPolygonsInsideEdgeSelection,
            this.mnuVerticesInsideEdgeSelection,
            this.mnuVerticesBySelectedEdges,
            this.mnuEdgesInSelectedVertices,
            this.mnuPolygonBySelectedVertices,
            this.mnuPolygonInSelectedVertices});
            this.mnuConvertSelection.Text = "Convert Selection";
            // 
            // mnuEdgesInPolygonSelection
            // 
            this.mnuEdgesInPolygonSelection.Index = 0;
            this.mnuEdgesInPolygonSelection.Text = "Edges In Polygon Selection";
            // 
            // mnuEdgesInsidePolygonSelection
            // 
            this.mnuEdgesInsidePolygonSelection.Index = 1;
            this.mnuEdgesInsidePolygonSelection.Text = "Edges Inside Polygon Selection";
            // 
            // mnuEdgesOnPolygonSelectionBorder
            // 
            this.mnuEdgesOnPolygonSelectionBorder.Index = 2;
            this.mnuEdgesOnPolygonSelectionBorder.Text = "Edges On Selection Border";
            // 
            // mnuSelectHardEdgesOnPolygonSelection
            // 
            this.mnuSelectHardEdgesOnPolygonSelection.Index = 3;
            this.mnuSelectHardEdgesOnPolygonSelection.Text = "Hard Edges On Polygon Selection";
            // 
            // mnuVerticesOnPolygonSelectionBorder
            // 
            this.mnuVerticesOnPolygonSelectionBorder.Index = 4;
            this.mnuVerticesOnPolygonSelectionBorder.Text = "Veritces On Polygon Selection Border";
            // 
            // mnuVerticesInPolygonSelection
            // 
            this.mnuVerticesInPolygonSelection.Index = 5;
            this.mnuVerticesInPolygonSelection.Text = "Vertices In Polygon Selection";
            // 
            // mnuVerticesInsidePolygonSelection
            // 
            this.mnuVerticesInsidePolygonSelection.Index = 6;
            this.mnuVerticesInsidePolygonSelection.Text = "Vertices Inside Polygon Selection";
            // 
            // mnuSelectPolygonBySelectedEdges
            // 
            this.mnuSelectPolygonBySelectedEdges.Index = 7;
            this.mnuSelectPolygonBySelectedEdges.Text = "Polygons By Selected Edges";
            // 
            // mnuSelectPolygonInSelectedEdges
            // 
            this.mnuSelectPolygonInSelectedEdges.Index = 8;
            this.mnuSelectPolygonInSelectedEdges.Text = "Polygons In Selected Edges";
            // 
            // mnuEdgesBySelectedVertices
            // 
            this.mnuEdgesBySelectedVertices.Index = 9;
            this.mnuEdgesBySelectedVertices.Text = "Edges By Selected Vertices";
            // 
            // mnuPolygonsInsideEdgeSelection
            // 
            this.mnuPolygonsInsideEdgeSelection.Index = 10;
            this.mnuPolygonsInsideEdgeSelection.Text = "Polygons Inside Edge Selection";
            // 
            // mnuVerticesInsideEdgeSelection
            // 
            this.mnuVerticesInsideEdgeSelection.Index = 11;
            this.mnuVerticesInsideEdgeSelection.Text = "Vertices Inside Edge Selection";
            // 
            // mnuVerticesBySelectedEdges
            // 
            this.mnuVerticesBySelectedEdges.Index = 12;
            this.mnuVerticesBySelectedEdges.Text = "Vertices By Selected Edges";
            // 
            // mnuEdgesInSelectedVertices
            // 
            this.mnuEdgesInSelectedVertices.Index = 13;
            this.mnuEdgesInSelectedVertices.Text = "Edges In Selected Vertices";
            // 
            // mnuPolygonBySelectedVertices
            // 
            this.mnuPolygonBySelectedVertices.Index = 14;
            this.mnuPolygonBySelectedVertices.Text = "Polygons By Selected Vertices";
            // 
            // mnuPolygonInSelectedVertices
            // 
            this.mnuPolygonInSelectedVertices.Index = 15;
            this.mnuPolygonInSelectedVertices.Text = "Polygons In Selected Vertices";
            // 
            // mnuPolygonSelectionsSeperator2
            // 
            this.mnuPolygonSelectionsSeperator2.Index = 28;
            this.mnuPolygonSelectionsSeperator2.Text = "-";
            // 
            // mnuSelectConcaveQuads
            // 
            this.mnuSelectConcaveQuads.Index = 29;
            this.mnuSelectConcaveQuads.Text = "Concave Quads";
            // 
            // mnuSelectConvexQuads
            // 
            this.mnuSelectConvexQuads.Index = 30;
            this.mnuSelectConvexQuads.Text = "Convex Quads";
            // 
            // mnuEdgeSelections
            // 
            this.mnuEdgeSelections.Index = 31;
            this.mnuEdgeSelections.Text = "Edge Selections";
            // 
            // mnuSelectCreaseEdges
            // 
            this.mnuSelectCreaseEdges.Index = 32;
            this.mnuSelectCreaseEdges.Text = "Crease Edges";
            // 
            // mnuSelectEdgesInEmptyFaces
            // 
            this.mnuSelectEdgesInEmptyFaces.Index = 33;
            this.mnuSelectEdgesInEmptyFaces.Text = "Edges In Empty Faces";
            // 
            // mnuSelectFlipEdges
            // 
            this.mnuSelectFlipEdges.Index = 34;
            this.mnuSelectFlipEdges.Text = "Flip Edges";
            // 
            // mnuSelectHardEdges
            // 
            this.mnuSelectHardEdges.Index = 35;
            this.mnuSelectHardEdges.Text = "Hard Edges";
            // 
            // mnuSelectHardEdgesNotSudCreased
            // 
            this.mnuSelectHardEdgesNotSudCreased.Index = 36;
            this.mnuSelectHardEdgesNotSudCreased.Text = "Hard Edges Not Sud Creased";
            // 
            // mnuLoopSelectHardEdges
            // 
            this.mnuLoopSelectHardEdges.Index = 37;
            this.mnuLoopSelectHardEdges.Text = "Loop Select Hard Edges";
            // 
            // mnuSelectOpenEdges
            // 
            this.mnuSelectOpenEdges.Index = 38;
            this.mnuSelectOpenEdges.Text = "Open Edges";
            // 
            // mnuSelectPolygonsRetopoRewindable
            // 
            this.mnuSelectPolygonsRetopoRewindable.Index = 39;
            this.mnuSelectPolygonsRetopoRewindable.Text = "Polygons Retopo Rewindable";
            // 
            // mnuSelectPolygonsWithOverlapFaces
            // 
            this.mnuSelectPolygonsWithOverlapFaces.Index = 40;
            this.mnuSelectPolygonsWithOverlapFaces.Text = "Polygons With Overlsp Faces";
            // 
            // mnuProjectPolygonSelectionBack
            // 
            this.mnuProjectPolygonSelectionBack.Index = 41;
            this.mnuProjectPolygonSelectionBack.Text = "Project Polygon Selection(Back)";
            // 
            // mnuProjectPolygonSelectionFront
            // 
            this.mnuProjectPolygonSelectionFront.Index = 42;
            this.mnuProjectPolygonSelectionFront.Text = "Project Polygon Selection(Front)";
            // 
            // mnuSelectRingEdges
            // 
            this.mnuSelectRingEdges.Index = 43;
            this.mnuSelectRingEdges.Text = "Ring Edges";
            // 
            // mnuSelectSlashEdges
            // 
            this.mnuSelectSlashEdges.Index = 44;
            this.mnuSelectSlashEdges.Text = "Slash Edges";
            // 
            // mnuSelectSubdCreaseEdges
            // 
            this.mnuSelectSubdCreaseEdges.Index = 45;
            this.mnuSelectSubdCreaseEdges.Text = "Subd Crease Edges";
            // 
            // mnuSelectUVSeamEdges
            // 
            this.mnuSelectUVSeamEdges.Index = 46;
            this.mnuSelectUVSeamEdges.Text = "UV Seam Edges";
            // 
            // mnuEdgeSelectionsSeperator1
            // 
            this.mnuEdgeSelectionsSeperator1.Index = 47;
            this.mnuEdgeSelectionsSeperator1.Text = "-";
        }
    }
}
