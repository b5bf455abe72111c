/*
 * Registers one shortcut group with the designer's shortcut tool manager, then creates a long run
 * of shortcut op objects for viewport display, edge, lighting, spline, image and character
 * options. Control runs straight through a single method: the group object is appended to the
 * manager's list, then each op is constructed with the same modelDesigner and at once given its
 * hot keys through InitializeHotKeys with the same two arguments. The method keeps no reference to
 * any op, so whatever lets an op respond to keys later has to be set up inside its constructor or
 * its InitializeHotKeys call. One op is created only when a static window flag is set.
 */
using Microsoft.Win32;
using SlimDX;
using System.Windows.Forms;
using System.Collections.Concurrent;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
	{
		public partial class ShortCutToolManager
		{
			/// <summary>
			/// Builds the group in one pass with a single branch, the flag check at the end. Every
			/// op follows the same pattern: construct with modelDesigner, then call
			/// InitializeHotKeys(bActualKey: true, bLocationSpecific: false). To add a render
			/// shortcut, repeat that pair, and keep the same argument values to match the rest of
			/// the group. Counting the statements below gives 125 ops that are always built and 126
			/// when the flag is set. Nothing here checks for an earlier call, so calling this
			/// method again constructs a second full set and calls Add with shortCutRenderTools
			/// again.
			/// </summary>
			private void BuildShortCutRenderTools()
			{
				// Keep this Add ahead of the op construction. Moving it would change whether the
				// group is already in arModelingShortcutTools while the constructors and
				// InitializeHotKeys calls below run. This method never passes any op to
				// shortCutRenderTools directly.
				arModelingShortcutTools.Add(shortCutRenderTools);
				// Whole-view display modes come first: wireframe, shaded, shaded plus wireframe,
				// and an op that cycles shading. Each op is a local that falls out of scope at the
				// end of the method; only its constructor and InitializeHotKeys get the chance to
				// hand it to anything longer-lived.
				ShortCutOpRenderWireFrame shortCutOpRenderWireFrame = new ShortCutOpRenderWireFrame(modelDesigner);
				shortCutOpRenderWireFrame.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderShaded shortCutOpRenderShaded = new ShortCutOpRenderShaded(modelDesigner);
				shortCutOpRenderShaded.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderShadedWireFrame shortCutOpRenderShadedWireFrame = new ShortCutOpRenderShadedWireFrame(modelDesigner);
				shortCutOpRenderShadedWireFrame.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpCycleShading shortCutOpCycleShading = new ShortCutOpCycleShading(modelDesigner);
				shortCutOpCycleShading.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Three cull ops differ only by a numeric suffix. Each is its own type, so each
				// gets its own construction and hot key initialization even though the constructor
				// argument is the same.
				ShortCutOpRenderCull shortCutOpRenderCull = new ShortCutOpRenderCull(modelDesigner);
				shortCutOpRenderCull.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderCull2 shortCutOpRenderCull2 = new ShortCutOpRenderCull2(modelDesigner);
				shortCutOpRenderCull2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderCull3 shortCutOpRenderCull3 = new ShortCutOpRenderCull3(modelDesigner);
				shortCutOpRenderCull3.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// The solid ops use a five-variant layout that the gray, transparent and wire-mesh
				// families below repeat: base, 2, Unselected, Unselected2 and UnderCursor.
				// ShortCutOpRenderTransparentSolid is created between Solid and Solid2 rather than
				// with the transparent family.
				ShortCutOpRenderSolid shortCutOpRenderSolid = new ShortCutOpRenderSolid(modelDesigner);
				shortCutOpRenderSolid.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderTransparentSolid shortCutOpRenderTransparentSolid = new ShortCutOpRenderTransparentSolid(modelDesigner);
				shortCutOpRenderTransparentSolid.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderSolid2 shortCutOpRenderSolid2 = new ShortCutOpRenderSolid2(modelDesigner);
				shortCutOpRenderSolid2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderSolidUnselected shortCutOpRenderSolidUnselected = new ShortCutOpRenderSolidUnselected(modelDesigner);
				shortCutOpRenderSolidUnselected.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderSolidUnselected2 shortCutOpRenderSolidUnselected2 = new ShortCutOpRenderSolidUnselected2(modelDesigner);
				shortCutOpRenderSolidUnselected2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderSolidUnderCursor shortCutOpRenderSolidUnderCursor = new ShortCutOpRenderSolidUnderCursor(modelDesigner);
				shortCutOpRenderSolidUnderCursor.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Gray solid family, in the same five-variant order as the solid ops above.
				ShortCutOpRenderSolidGray shortCutOpRenderSolidGray = new ShortCutOpRenderSolidGray(modelDesigner);
				shortCutOpRenderSolidGray.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderSolidGray2 shortCutOpRenderSolidGray2 = new ShortCutOpRenderSolidGray2(modelDesigner);
				shortCutOpRenderSolidGray2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderSolidGrayUnselected shortCutOpRenderSolidGrayUnselected = new ShortCutOpRenderSolidGrayUnselected(modelDesigner);
				shortCutOpRenderSolidGrayUnselected.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderSolidGrayUnselected2 shortCutOpRenderSolidGrayUnselected2 = new ShortCutOpRenderSolidGrayUnselected2(modelDesigner);
				shortCutOpRenderSolidGrayUnselected2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderSolidGrayUnderCursor shortCutOpRenderSolidGrayUnderCursor = new ShortCutOpRenderSolidGrayUnderCursor(modelDesigner);
				shortCutOpRenderSolidGrayUnderCursor.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Transparent family, again base, 2, Unselected, Unselected2 and UnderCursor.
				ShortCutOpRenderTransparent shortCutOpRenderTransparent = new ShortCutOpRenderTransparent(modelDesigner);
				shortCutOpRenderTransparent.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderTransparent2 shortCutOpRenderTransparent2 = new ShortCutOpRenderTransparent2(modelDesigner);
				shortCutOpRenderTransparent2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderTransparentUnselected shortCutOpRenderTransparentUnselected = new ShortCutOpRenderTransparentUnselected(modelDesigner);
				shortCutOpRenderTransparentUnselected.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderTransparentUnselected2 shortCutOpRenderTransparentUnselected2 = new ShortCutOpRenderTransparentUnselected2(modelDesigner);
				shortCutOpRenderTransparentUnselected2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderTransparentUnderCursor shortCutOpRenderTransparentUnderCursor = new ShortCutOpRenderTransparentUnderCursor(modelDesigner);
				shortCutOpRenderTransparentUnderCursor.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Wire-mesh family, the last of the four five-variant families. Together the four
				// families make twenty ops, not counting the transparent-solid op above, and all
				// are initialized the same way.
				ShortCutOpRenderWireMesh shortCutOpRenderWireMesh = new ShortCutOpRenderWireMesh(modelDesigner);
				shortCutOpRenderWireMesh.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderWireMesh2 shortCutOpRenderWireMesh2 = new ShortCutOpRenderWireMesh2(modelDesigner);
				shortCutOpRenderWireMesh2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderWireMeshUnselected shortCutOpRenderWireMeshUnselected = new ShortCutOpRenderWireMeshUnselected(modelDesigner);
				shortCutOpRenderWireMeshUnselected.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderWireMeshUnselected2 shortCutOpRenderWireMeshUnselected2 = new ShortCutOpRenderWireMeshUnselected2(modelDesigner);
				shortCutOpRenderWireMeshUnselected2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderWireMeshUnderCursor shortCutOpRenderWireMeshUnderCursor = new ShortCutOpRenderWireMeshUnderCursor(modelDesigner);
				shortCutOpRenderWireMeshUnderCursor.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Per-object shading cycle ops: a base op followed by All, Unselected and
				// UnderCursor variants. Their suffixes match the target sets named in the shading
				// families above.
				ShortCutOpCycleIndividualObjectShading shortCutOpCycleIndividualObjectShading = new ShortCutOpCycleIndividualObjectShading(modelDesigner);
				shortCutOpCycleIndividualObjectShading.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpCycleIndividualObjectShadingAll shortCutOpCycleIndividualObjectShadingAll = new ShortCutOpCycleIndividualObjectShadingAll(modelDesigner);
				shortCutOpCycleIndividualObjectShadingAll.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpCycleIndividualObjectShadingUnselected shortCutOpCycleIndividualObjectShadingUnselected = new ShortCutOpCycleIndividualObjectShadingUnselected(modelDesigner);
				shortCutOpCycleIndividualObjectShadingUnselected.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpCycleIndividualObjectShadingUnderCursor shortCutOpCycleIndividualObjectShadingUnderCursor = new ShortCutOpCycleIndividualObjectShadingUnderCursor(modelDesigner);
				shortCutOpCycleIndividualObjectShadingUnderCursor.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Subdivision cage show ops, each with a matching hide op further down. Both lists
				// use the same five suffixes in the same order: base, All, Unselected,
				// UnderCursor, General. This keeps them one to one, so a variant added on one side
				// has an obvious counterpart position on the other.
				ShortCutOpShowSubdivisionCage shortCutOpShowSubdivisionCage = new ShortCutOpShowSubdivisionCage(modelDesigner);
				shortCutOpShowSubdivisionCage.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowSubdivisionCageAll shortCutOpShowSubdivisionCageAll = new ShortCutOpShowSubdivisionCageAll(modelDesigner);
				shortCutOpShowSubdivisionCageAll.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowSubdivisionCageUnselected shortCutOpShowSubdivisionCageUnselected = new ShortCutOpShowSubdivisionCageUnselected(modelDesigner);
				shortCutOpShowSubdivisionCageUnselected.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowSubdivisionCageUnderCursor shortCutOpShowSubdivisionCageUnderCursor = new ShortCutOpShowSubdivisionCageUnderCursor(modelDesigner);
				shortCutOpShowSubdivisionCageUnderCursor.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowSubdivisionCageGeneral shortCutOpShowSubdivisionCageGeneral = new ShortCutOpShowSubdivisionCageGeneral(modelDesigner);
				shortCutOpShowSubdivisionCageGeneral.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Hide ops in the same order as the show ops just above, one for each show
				// variant.
				ShortCutOpHideSubdivisionCage shortCutOpHideSubdivisionCage = new ShortCutOpHideSubdivisionCage(modelDesigner);
				shortCutOpHideSubdivisionCage.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideSubdivisionCageAll shortCutOpHideSubdivisionCageAll = new ShortCutOpHideSubdivisionCageAll(modelDesigner);
				shortCutOpHideSubdivisionCageAll.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideSubdivisionCageUnselected shortCutOpHideSubdivisionCageUnselected = new ShortCutOpHideSubdivisionCageUnselected(modelDesigner);
				shortCutOpHideSubdivisionCageUnselected.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideSubdivisionCageUnderCursor shortCutOpHideSubdivisionCageUnderCursor = new ShortCutOpHideSubdivisionCageUnderCursor(modelDesigner);
				shortCutOpHideSubdivisionCageUnderCursor.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideSubdivisionCageGeneral shortCutOpHideSubdivisionCageGeneral = new ShortCutOpHideSubdivisionCageGeneral(modelDesigner);
				shortCutOpHideSubdivisionCageGeneral.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Edge rendering ops come in base and 2 pairs: normal, sharp, smooth and
				// normal-hard, then normal-hard pairs tagged _Organic and _HardSurface. That is
				// six pairs, twelve ops, all initialized the same way.
				ShortCutOpRenderNormalEdges shortCutOpRenderNormalEdges = new ShortCutOpRenderNormalEdges(modelDesigner);
				shortCutOpRenderNormalEdges.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderNormalEdges2 shortCutOpRenderNormalEdges2 = new ShortCutOpRenderNormalEdges2(modelDesigner);
				shortCutOpRenderNormalEdges2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderSharpEdges shortCutOpRenderSharpEdges = new ShortCutOpRenderSharpEdges(modelDesigner);
				shortCutOpRenderSharpEdges.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderSharpEdges2 shortCutOpRenderSharpEdges2 = new ShortCutOpRenderSharpEdges2(modelDesigner);
				shortCutOpRenderSharpEdges2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderSmoothEdges shortCutOpRenderSmoothEdges = new ShortCutOpRenderSmoothEdges(modelDesigner);
				shortCutOpRenderSmoothEdges.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderSmoothEdges2 shortCutOpRenderSmoothEdges2 = new ShortCutOpRenderSmoothEdges2(modelDesigner);
				shortCutOpRenderSmoothEdges2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderNormalHardEdges shortCutOpRenderNormalHardEdges = new ShortCutOpRenderNormalHardEdges(modelDesigner);
				shortCutOpRenderNormalHardEdges.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderNormalHardEdges2 shortCutOpRenderNormalHardEdges2 = new ShortCutOpRenderNormalHardEdges2(modelDesigner);
				shortCutOpRenderNormalHardEdges2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderNormalHardEdges_Organic shortCutOpRenderNormalHardEdges_Organic = new ShortCutOpRenderNormalHardEdges_Organic(modelDesigner);
				shortCutOpRenderNormalHardEdges_Organic.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderNormalHardEdges2_Organic shortCutOpRenderNormalHardEdges2_Organic = new ShortCutOpRenderNormalHardEdges2_Organic(modelDesigner);
				shortCutOpRenderNormalHardEdges2_Organic.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderNormalHardEdges_HardSurface shortCutOpRenderNormalHardEdges_HardSurface = new ShortCutOpRenderNormalHardEdges_HardSurface(modelDesigner);
				shortCutOpRenderNormalHardEdges_HardSurface.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderNormalHardEdges2_HardSurface shortCutOpRenderNormalHardEdges2_HardSurface = new ShortCutOpRenderNormalHardEdges2_HardSurface(modelDesigner);
				shortCutOpRenderNormalHardEdges2_HardSurface.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Hard-edge option setters come next, for polygon, triangle and subdivision. They
				// are followed by single ops for edge color, texture display (two ops), gray back
				// faces and instance materials.
				ShortCutOpSetPolygonHardEdgeOption shortCutOpSetPolygonHardEdgeOption = new ShortCutOpSetPolygonHardEdgeOption(modelDesigner);
				shortCutOpSetPolygonHardEdgeOption.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpSetTriangleHardEdgeOption shortCutOpSetTriangleHardEdgeOption = new ShortCutOpSetTriangleHardEdgeOption(modelDesigner);
				shortCutOpSetTriangleHardEdgeOption.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpSetHardEdgeOptionOffOnSubd shortCutOpSetHardEdgeOptionOffOnSubd = new ShortCutOpSetHardEdgeOptionOffOnSubd(modelDesigner);
				shortCutOpSetHardEdgeOptionOffOnSubd.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderToggleEdgeColor shortCutOpRenderToggleEdgeColor = new ShortCutOpRenderToggleEdgeColor(modelDesigner);
				shortCutOpRenderToggleEdgeColor.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderShowHideTexture shortCutOpRenderShowHideTexture = new ShortCutOpRenderShowHideTexture(modelDesigner);
				shortCutOpRenderShowHideTexture.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderShowHideTexture2 shortCutOpRenderShowHideTexture2 = new ShortCutOpRenderShowHideTexture2(modelDesigner);
				shortCutOpRenderShowHideTexture2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderBackFaceInGray shortCutOpRenderBackFaceInGray = new ShortCutOpRenderBackFaceInGray(modelDesigner);
				shortCutOpRenderBackFaceInGray.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpUsingInstanceMaterial shortCutOpUsingInstanceMaterial = new ShortCutOpUsingInstanceMaterial(modelDesigner);
				shortCutOpUsingInstanceMaterial.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Edge display on unselected objects and on frozen objects.
				ShortCutOpRenderShowEdgesOnUnselected shortCutOpRenderShowEdgesOnUnselected = new ShortCutOpRenderShowEdgesOnUnselected(modelDesigner);
				shortCutOpRenderShowEdgesOnUnselected.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderShowEdgesOnFrozen shortCutOpRenderShowEdgesOnFrozen = new ShortCutOpRenderShowEdgesOnFrozen(modelDesigner);
				shortCutOpRenderShowEdgesOnFrozen.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// These ops are named for behavior while the viewport is navigating or showing a
				// preview. Navigation ops cover hiding edges and vertices, hard edges excepted
				// from that hiding, hierarchy lines, HUD, view-type labels, manipulator, grid
				// axis, grid and workplane. Preview ops cover inactive viewports, sharp-edge
				// style, the mesh and splines. Their setup is the same as for every op above.
				ShortCutOpHideEdgeVertexOnViewportNavigating shortCutOpHideEdgeVertexOnViewportNavigating = new ShortCutOpHideEdgeVertexOnViewportNavigating(modelDesigner);
				shortCutOpHideEdgeVertexOnViewportNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpPreviewEnableInInactiveViewport shortCutOpPreviewEnableInInactiveViewport = new ShortCutOpPreviewEnableInInactiveViewport(modelDesigner);
				shortCutOpPreviewEnableInInactiveViewport.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpExceptHardEdgeHidingOnViewportNavigating shortCutOpExceptHardEdgeHidingOnViewportNavigating = new ShortCutOpExceptHardEdgeHidingOnViewportNavigating(modelDesigner);
				shortCutOpExceptHardEdgeHidingOnViewportNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideHierarchyLineOnViewportNavigating shortCutOpHideHierarchyLineOnViewportNavigating = new ShortCutOpHideHierarchyLineOnViewportNavigating(modelDesigner);
				shortCutOpHideHierarchyLineOnViewportNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpSharpEdgeStyleRenderingDisabledOnPreview shortCutOpSharpEdgeStyleRenderingDisabledOnPreview = new ShortCutOpSharpEdgeStyleRenderingDisabledOnPreview(modelDesigner);
				shortCutOpSharpEdgeStyleRenderingDisabledOnPreview.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowMeshOnPreview shortCutOpShowMeshOnPreview = new ShortCutOpShowMeshOnPreview(modelDesigner);
				shortCutOpShowMeshOnPreview.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideHUDOnViewportNavigating shortCutOpHideHUDOnViewportNavigating = new ShortCutOpHideHUDOnViewportNavigating(modelDesigner);
				shortCutOpHideHUDOnViewportNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideViewTypeLabelsOnViewportNavigating shortCutOpHideViewTypeLabelsOnViewportNavigating = new ShortCutOpHideViewTypeLabelsOnViewportNavigating(modelDesigner);
				shortCutOpHideViewTypeLabelsOnViewportNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideManipulatorOnViewportNavigating shortCutOpHideManipulatorOnViewportNavigating = new ShortCutOpHideManipulatorOnViewportNavigating(modelDesigner);
				shortCutOpHideManipulatorOnViewportNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideSplineOnPreview shortCutOpHideSplineOnPreview = new ShortCutOpHideSplineOnPreview(modelDesigner);
				shortCutOpHideSplineOnPreview.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideGridAxisOnViewportNavigating shortCutOpHideGridAxisOnViewportNavigating = new ShortCutOpHideGridAxisOnViewportNavigating(modelDesigner);
				shortCutOpHideGridAxisOnViewportNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideGridOnViewportNavigating shortCutOpHideGridOnViewportNavigating = new ShortCutOpHideGridOnViewportNavigating(modelDesigner);
				shortCutOpHideGridOnViewportNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideWorkplaneOnViewportNavigating shortCutOpHideWorkplaneOnViewportNavigating = new ShortCutOpHideWorkplaneOnViewportNavigating(modelDesigner);
				shortCutOpHideWorkplaneOnViewportNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Subdivision edge display and UV seam display.
				ShortCutOpShowSubdEdges shortCutOpShowSubdEdges = new ShortCutOpShowSubdEdges(modelDesigner);
				shortCutOpShowSubdEdges.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowUVSeam shortCutOpShowUVSeam = new ShortCutOpShowUVSeam(modelDesigner);
				shortCutOpShowUVSeam.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// ShortCutOpShowCreaseEdgeColor is constructed here, but its InitializeHotKeys
				// call comes only after the symmetry-plane, silhouette and AO navigating ops below
				// have been built and initialized. Those three are therefore initialized before it
				// even though it is constructed first. Moving its call next to its constructor
				// changes that order.
				ShortCutOpShowCreaseEdgeColor shortCutOpShowCreaseEdgeColor = new ShortCutOpShowCreaseEdgeColor(modelDesigner);
				// Three more navigating options: symmetry plane, silhouette and AO. They sit
				// between the crease-edge op's construction and its hot key call, each constructed
				// and initialized as a normal pair.
				ShortCutOpHideSymmetryPlaneOnViewportNavigating shortCutOpHideSymmetryPlaneOnViewportNavigating = new ShortCutOpHideSymmetryPlaneOnViewportNavigating(modelDesigner);
				shortCutOpHideSymmetryPlaneOnViewportNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideSilhouetteOnViewportNavigating shortCutOpHideSilhouetteOnViewportNavigating = new ShortCutOpHideSilhouetteOnViewportNavigating(modelDesigner);
				shortCutOpHideSilhouetteOnViewportNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpAOEnabledOnViewportNavigating shortCutOpAOEnabledOnViewportNavigating = new ShortCutOpAOEnabledOnViewportNavigating(modelDesigner);
				shortCutOpAOEnabledOnViewportNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Deferred hot key initialization for the crease-edge op built above. After it
				// come the crease, open and hard edge color ops, with ShowHardEdgeColor2 created
				// before ShowHardEdgeColor.
				shortCutOpShowCreaseEdgeColor.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowCreaseEdgeColor2 shortCutOpShowCreaseEdgeColor2 = new ShortCutOpShowCreaseEdgeColor2(modelDesigner);
				shortCutOpShowCreaseEdgeColor2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowOpenEdgeColor shortCutOpShowOpenEdgeColor = new ShortCutOpShowOpenEdgeColor(modelDesigner);
				shortCutOpShowOpenEdgeColor.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowHardEdgeColor2 shortCutOpShowHardEdgeColor2 = new ShortCutOpShowHardEdgeColor2(modelDesigner);
				shortCutOpShowHardEdgeColor2.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowHardEdgeColor shortCutOpShowHardEdgeColor = new ShortCutOpShowHardEdgeColor(modelDesigner);
				shortCutOpShowHardEdgeColor.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Hard-edge color on unselected objects, plus two object-mode edge options: hiding
				// edges, and drawing them in a specified color.
				ShortCutOpShowHardEdgeColorOnUnselected shortCutOpShowHardEdgeColorOnUnselected = new ShortCutOpShowHardEdgeColorOnUnselected(modelDesigner);
				shortCutOpShowHardEdgeColorOnUnselected.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpHideEdgesInObjectMode shortCutOpHideEdgesInObjectMode = new ShortCutOpHideEdgesInObjectMode(modelDesigner);
				shortCutOpHideEdgesInObjectMode.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderEdgesWithSpecifiedColorInObjectMode shortCutOpRenderEdgesWithSpecifiedColorInObjectMode = new ShortCutOpRenderEdgesWithSpecifiedColorInObjectMode(modelDesigner);
				shortCutOpRenderEdgesWithSpecifiedColorInObjectMode.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Temporary symmetry display and default texture application. The symmetry op's
				// type name ends in Op instead of starting with ShortCutOp, so a search for the
				// ShortCutOp prefix does not list it with the others.
				ShortCutShowSymmetryTemporarilyOp shortCutShowSymmetryTemporarilyOp = new ShortCutShowSymmetryTemporarilyOp(modelDesigner);
				shortCutShowSymmetryTemporarilyOp.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpApplyDefaultTexture shortCutOpApplyDefaultTexture = new ShortCutOpApplyDefaultTexture(modelDesigner);
				shortCutOpApplyDefaultTexture.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Whole-view render toggles for anti-aliasing, fog, AO and sorted object render
				// order.
				ShortCutOpAntiAliasEnabled shortCutOpAntiAliasEnabled = new ShortCutOpAntiAliasEnabled(modelDesigner);
				shortCutOpAntiAliasEnabled.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpFogEnabled shortCutOpFogEnabled = new ShortCutOpFogEnabled(modelDesigner);
				shortCutOpFogEnabled.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpAOEnabled shortCutOpAOEnabled = new ShortCutOpAOEnabled(modelDesigner);
				shortCutOpAOEnabled.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpSortObjectRenderOrderEnabled shortCutOpSortObjectRenderOrderEnabled = new ShortCutOpSortObjectRenderOrderEnabled(modelDesigner);
				shortCutOpSortObjectRenderOrderEnabled.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Lighting ops: a head light toggle, then attach and detach of the main light to
				// the camera. After those come attach and detach of lights to the viewport camera,
				// first for one view and then for all views.
				ShortCutOpHeadLightOn shortCutOpHeadLightOn = new ShortCutOpHeadLightOn(modelDesigner);
				shortCutOpHeadLightOn.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpAttachMainLightToCamera shortCutOpAttachMainLightToCamera = new ShortCutOpAttachMainLightToCamera(modelDesigner);
				shortCutOpAttachMainLightToCamera.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpDettachMainLightOffCamera shortCutOpDettachMainLightOffCamera = new ShortCutOpDettachMainLightOffCamera(modelDesigner);
				shortCutOpDettachMainLightOffCamera.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpAttachLightsToViewportCamera shortCutOpAttachLightsToViewportCamera = new ShortCutOpAttachLightsToViewportCamera(modelDesigner);
				shortCutOpAttachLightsToViewportCamera.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpDettachLightsOffViewportCamera shortCutOpDettachLightsOffViewportCamera = new ShortCutOpDettachLightsOffViewportCamera(modelDesigner);
				shortCutOpDettachLightsOffViewportCamera.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpAttachLightsToViewportCameraAllViews shortCutOpAttachLightsToViewportCameraAllViews = new ShortCutOpAttachLightsToViewportCameraAllViews(modelDesigner);
				shortCutOpAttachLightsToViewportCameraAllViews.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpDettachLightsOffViewportCameraAllViews shortCutOpDettachLightsOffViewportCameraAllViews = new ShortCutOpDettachLightsOffViewportCameraAllViews(modelDesigner);
				shortCutOpDettachLightsOffViewportCameraAllViews.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Guide lines, image plane special options, and object pivot display in
				// object/mesh mode and in subobject mode.
				ShortCutOpShowGuidLines shortCutOpShowGuidLines = new ShortCutOpShowGuidLines(modelDesigner);
				shortCutOpShowGuidLines.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderImagePlaneWithSpecialOptions shortCutOpRenderImagePlaneWithSpecialOptions = new ShortCutOpRenderImagePlaneWithSpecialOptions(modelDesigner);
				shortCutOpRenderImagePlaneWithSpecialOptions.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowObjectPivotInObjectMeshMode shortCutOpShowObjectPivotInObjectMeshMode = new ShortCutOpShowObjectPivotInObjectMeshMode(modelDesigner);
				shortCutOpShowObjectPivotInObjectMeshMode.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowObjectPivotInSubobjectMode shortCutOpShowObjectPivotInSubobjectMode = new ShortCutOpShowObjectPivotInSubobjectMode(modelDesigner);
				shortCutOpShowObjectPivotInSubobjectMode.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Spline display options: tangent flow, unselected spline points, and showing
				// points only in vertex mode.
				ShortCutOpShowSplineTangentFlow shortCutOpShowSplineTangentFlow = new ShortCutOpShowSplineTangentFlow(modelDesigner);
				shortCutOpShowSplineTangentFlow.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowUnselectedSplinePoints shortCutOpShowUnselectedSplinePoints = new ShortCutOpShowUnselectedSplinePoints(modelDesigner);
				shortCutOpShowUnselectedSplinePoints.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpShowSplinePointsInVertexModeOnly shortCutOpShowSplinePointsInVertexModeOnly = new ShortCutOpShowSplinePointsInVertexModeOnly(modelDesigner);
				shortCutOpShowSplinePointsInVertexModeOnly.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Transparent rendering of unselected objects, with a separate op for disabling it
				// during navigation. Then come front placement of the background image and image
				// plane, background image visibility, and grid behind objects.
				ShortCutOpUnselectedObjectInTransparentDisabledOnViewNavigating shortCutOpUnselectedObjectInTransparentDisabledOnViewNavigating = new ShortCutOpUnselectedObjectInTransparentDisabledOnViewNavigating(modelDesigner);
				shortCutOpUnselectedObjectInTransparentDisabledOnViewNavigating.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderUnselectedObjectInTransparent shortCutOpRenderUnselectedObjectInTransparent = new ShortCutOpRenderUnselectedObjectInTransparent(modelDesigner);
				shortCutOpRenderUnselectedObjectInTransparent.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderBGImgInFront shortCutOpRenderBGImgInFront = new ShortCutOpRenderBGImgInFront(modelDesigner);
				shortCutOpRenderBGImgInFront.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderImagePlaneInFront shortCutOpRenderImagePlaneInFront = new ShortCutOpRenderImagePlaneInFront(modelDesigner);
				shortCutOpRenderImagePlaneInFront.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpToggleBGImgVisible shortCutOpToggleBGImgVisible = new ShortCutOpToggleBGImgVisible(modelDesigner);
				shortCutOpToggleBGImgVisible.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpRenderGridBehindObjects shortCutOpRenderGridBehindObjects = new ShortCutOpRenderGridBehindObjects(modelDesigner);
				shortCutOpRenderGridBehindObjects.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Sharp-edge settings for new objects, new organic objects, and open, merge or
				// import.
				ShortCutOpSharpEdgesOnNewObject shortCutOpSharpEdgesOnNewObject = new ShortCutOpSharpEdgesOnNewObject(modelDesigner);
				shortCutOpSharpEdgesOnNewObject.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpSharpEdgesOnNewOrganicObject shortCutOpSharpEdgesOnNewOrganicObject = new ShortCutOpSharpEdgesOnNewOrganicObject(modelDesigner);
				shortCutOpSharpEdgesOnNewOrganicObject.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpSharpEdgesOnOpenMergeImport shortCutOpSharpEdgesOnOpenMergeImport = new ShortCutOpSharpEdgesOnOpenMergeImport(modelDesigner);
				shortCutOpSharpEdgesOnOpenMergeImport.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// Environment map frozen toggle, then character ops: environment map enabled,
				// vertex color render option, and the shadow holder flag in set, clear and toggle
				// forms.
				ShortCutOpToggleEnvMapFrozen shortCutOpToggleEnvMapFrozen = new ShortCutOpToggleEnvMapFrozen(modelDesigner);
				shortCutOpToggleEnvMapFrozen.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpToggleEnvMapEnabledOnCharacters shortCutOpToggleEnvMapEnabledOnCharacters = new ShortCutOpToggleEnvMapEnabledOnCharacters(modelDesigner);
				shortCutOpToggleEnvMapEnabledOnCharacters.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpToggleVertexColorRenderOptionOnCharacters shortCutOpToggleVertexColorRenderOptionOnCharacters = new ShortCutOpToggleVertexColorRenderOptionOnCharacters(modelDesigner);
				shortCutOpToggleVertexColorRenderOptionOnCharacters.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpSetShadowHolderFlagOnCharacters shortCutOpSetShadowHolderFlagOnCharacters = new ShortCutOpSetShadowHolderFlagOnCharacters(modelDesigner);
				shortCutOpSetShadowHolderFlagOnCharacters.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpClearShadowHolderFlagOnCharacters shortCutOpClearShadowHolderFlagOnCharacters = new ShortCutOpClearShadowHolderFlagOnCharacters(modelDesigner);
				shortCutOpClearShadowHolderFlagOnCharacters.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				ShortCutOpToggleShadowHolderFlagOnCharacters shortCutOpToggleShadowHolderFlagOnCharacters = new ShortCutOpToggleShadowHolderFlagOnCharacters(modelDesigner);
				shortCutOpToggleShadowHolderFlagOnCharacters.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				// The color scheme cycle op is the only one created conditionally, and this check
				// is the method's last statement. When AbstractGraphicWindow.IsRocket3D is false,
				// the op is never constructed and its InitializeHotKeys is never called.
				if (AbstractGraphicWindow.IsRocket3D)
				{
					// Built and initialized with the same arguments as every unconditional op
					// above.
					ShortCutOpCycleColorScheme shortCutOpCycleColorScheme = new ShortCutOpCycleColorScheme(modelDesigner);
					shortCutOpCycleColorScheme.InitializeHotKeys(bActualKey: true, bLocationSpecific: false);
				}
			}
		}
	}
}
