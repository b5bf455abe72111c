/*
 * Sets up the polygon group of shortcut operations for the model designer's shortcut tool manager.
 * BuildShortCutPolygonOperations first appends shortCutPolygonTools to arModelingShortcutTools. It
 * then builds a fixed sequence of operation objects, each bound to the same modelDesigner and each
 * given an InitializeHotKeys call right after it is built. Those three members belong to the
 * enclosing partial classes, so other parts of them share this state. The System.Windows.Forms
 * import supplies the Keys enum used for one operation.
 */
using System.Windows.Forms;

namespace LanlaNor
{
    namespace AnimationDesign
    {
        public partial class ModelDesigner : IVertexSelector
        {
            public partial class ShortCutToolManager
            {
                /// <summary>
                /// Every operation here is a local variable created and initialized on two
                /// consecutive lines, and the calls run strictly in source order. To add a polygon
                /// operation, construct it with modelDesigner and then call InitializeHotKeys on
                /// that same instance, following the pattern below. The order of these pairs fixes
                /// the order in which the InitializeHotKeys calls run.
                /// </summary>
                private void BuildShortCutPolygonOperations()
                {
                    // The polygon tool entry is appended before any operation is built. It is
                    // therefore already in arModelingShortcutTools when the first constructor
                    // below receives modelDesigner.
                    arModelingShortcutTools.Add(shortCutPolygonTools);
                    // Every constructor in this method takes the same modelDesigner reference and
                    // nothing else, so all polygon operations share one designer instance.
                    ShortCutOpPolygonVanillaSelect OpPolygonVanillaSelect = new ShortCutOpPolygonVanillaSelect(modelDesigner);
                    // The literal pair true, false is passed unchanged to every operation in this
                    // method. No shared constant holds it, so changing the flags for one operation
                    // means editing that operation's own call, and changing them for all means
                    // editing every call.
                    OpPolygonVanillaSelect.InitializeHotKeys(true, false);
                    ShortCutOpPolygonNGonSelect OpPolygonNGonSelect = new ShortCutOpPolygonNGonSelect(modelDesigner);
                    OpPolygonNGonSelect.InitializeHotKeys(true, false);
                    ShortCutOpPolygonTriSelect OpPolygonTriSelect = new ShortCutOpPolygonTriSelect(modelDesigner);
                    OpPolygonTriSelect.InitializeHotKeys(true, false);
                    // The operations named for edges and vertices on, inside or in a polygon
                    // selection form a block of seven. It sits between the polygon select
                    // operations and the quad select ones, and each member is set up exactly like
                    // the rest.
                    ShortCutOpEdgesOnPolygonSelectionBorder OpEdgesOnPolygonSelectionBorder = new ShortCutOpEdgesOnPolygonSelectionBorder(modelDesigner);
                    OpEdgesOnPolygonSelectionBorder.InitializeHotKeys(true, false);
                    ShortCutOpHardEdgesOnPolygonSelection OpHardEdgesOnPolygonSelection = new ShortCutOpHardEdgesOnPolygonSelection(modelDesigner);
                    OpHardEdgesOnPolygonSelection.InitializeHotKeys(true, false);
                    ShortCutOpEdgesInsidePolygonSelection OpEdgesInsidePolygonSelection = new ShortCutOpEdgesInsidePolygonSelection(modelDesigner);
                    OpEdgesInsidePolygonSelection.InitializeHotKeys(true, false);
                    ShortCutOpEdgesInPolygonSelection OpEdgesInPolygonSelection = new ShortCutOpEdgesInPolygonSelection(modelDesigner);
                    OpEdgesInPolygonSelection.InitializeHotKeys(true, false);
                    ShortCutOpVerticesOnPolygonSelectionBorder OpVerticesOnPolygonSelectionBorder = new ShortCutOpVerticesOnPolygonSelectionBorder(modelDesigner);
                    OpVerticesOnPolygonSelectionBorder.InitializeHotKeys(true, false);
                    ShortCutOpVerticesInsidePolygonSelection OpVerticesInsidePolygonSelection = new ShortCutOpVerticesInsidePolygonSelection(modelDesigner);
                    OpVerticesInsidePolygonSelection.InitializeHotKeys(true, false);
                    ShortCutOpVerticesInPolygonSelection OpVerticesInPolygonSelection = new ShortCutOpVerticesInPolygonSelection(modelDesigner);
                    OpVerticesInPolygonSelection.InitializeHotKeys(true, false);
                    // ConcaveQuad and ConvexQuad selection are two separate types on adjacent
                    // lines. Each has its own instance and its own InitializeHotKeys call, so
                    // changing one leaves the other's setup untouched.
                    ShortCutOpPolygonConcaveQuadSelect OpPolygonConcaveQuadSelect = new ShortCutOpPolygonConcaveQuadSelect(modelDesigner);
                    OpPolygonConcaveQuadSelect.InitializeHotKeys(true, false);
                    ShortCutOpPolygonConvexQuadSelect OpPolygonConvexQuadSelect = new ShortCutOpPolygonConvexQuadSelect(modelDesigner);
                    OpPolygonConvexQuadSelect.InitializeHotKeys(true, false);
                    ShortCutOpSelectPolygonsWithOverlapFaces OpSelectPolygonsWithOverlapFaces = new ShortCutOpSelectPolygonsWithOverlapFaces(modelDesigner);
                    OpSelectPolygonsWithOverlapFaces.InitializeHotKeys(true, false);
                    ShortCutOpSelectPolygonsRetopoRewindable OpSelectPolygonsRetopoRewindable = new ShortCutOpSelectPolygonsRetopoRewindable(modelDesigner);
                    OpSelectPolygonsRetopoRewindable.InitializeHotKeys(true, false);
                    // The back and front projection operations are separate objects, built with
                    // the back one first. Nothing here links them except the modelDesigner they
                    // share.
                    ShortCutOpProjectPolygonSelectionBack OpProjectPolygonSelectionBack = new ShortCutOpProjectPolygonSelectionBack(modelDesigner);
                    OpProjectPolygonSelectionBack.InitializeHotKeys(true, false);
                    ShortCutOpProjectPolygonSelectionFront OpProjectPolygonSelectionFront = new ShortCutOpProjectPolygonSelectionFront(modelDesigner);
                    OpProjectPolygonSelectionFront.InitializeHotKeys(true, false);
                    ShortCutOpIsolateSelectionPolygon OpIsolateSelectionPolygon = new ShortCutOpIsolateSelectionPolygon(modelDesigner);
                    OpIsolateSelectionPolygon.InitializeHotKeys(true, false);
                    // From the triangulate operation onward, the type names turn from selection to
                    // editing operations. Construction and initialization still follow the same
                    // two-line pattern with no extra arguments.
                    ShortCutOpPolygonTriangulate OpPolygonTriangulate = new ShortCutOpPolygonTriangulate(modelDesigner);
                    OpPolygonTriangulate.InitializeHotKeys(true, false);
                    ShortCutOpMakeNGon OpMakeNGon = new ShortCutOpMakeNGon(modelDesigner);
                    OpMakeNGon.InitializeHotKeys(true, false);
                    ShortCutOpPokePolygon OpPokePolygon = new ShortCutOpPokePolygon(modelDesigner);
                    OpPokePolygon.InitializeHotKeys(true, false);
                    ShortCutOpTurn45Flow OpTurn45Flow = new ShortCutOpTurn45Flow(modelDesigner);
                    OpTurn45Flow.InitializeHotKeys(true, false);
                    // Self boolean union and split are independent types. Each gets its own
                    // designer-bound instance, and neither call depends on the other's result.
                    ShortCutOpSelfBooleanUnion OpSelfBooleanUnion = new ShortCutOpSelfBooleanUnion(modelDesigner);
                    OpSelfBooleanUnion.InitializeHotKeys(true, false);
                    ShortCutOpSelfBooleanSplit OpSelfBooleanSplit = new ShortCutOpSelfBooleanSplit(modelDesigner);
                    OpSelfBooleanSplit.InitializeHotKeys(true, false);
                    // The plain rewind operation and its _Retop variant are distinct types, each
                    // built and initialized on its own. A change to one's setup does not carry
                    // over to the other.
                    ShortCutOpPolygonRewind OpPolygonRewind = new ShortCutOpPolygonRewind(modelDesigner);
                    OpPolygonRewind.InitializeHotKeys(true, false);
                    ShortCutOpPolygonRewind_Retop OpPolygonRewind_Retop = new ShortCutOpPolygonRewind_Retop(modelDesigner);
                    OpPolygonRewind_Retop.InitializeHotKeys(true, false);
                    // Optimize and OptimizeQuad are likewise separate instances with identical
                    // initialization arguments.
                    ShortCutOpPolygonOptimize OpPolygonOptimize = new ShortCutOpPolygonOptimize(modelDesigner);
                    OpPolygonOptimize.InitializeHotKeys(true, false);
                    ShortCutOpPolygonOptimizeQuad OpPolygonOptimizeQuad = new ShortCutOpPolygonOptimizeQuad(modelDesigner);
                    OpPolygonOptimizeQuad.InitializeHotKeys(true, false);
                    ShortCutOpPolygonBridge OpPolygonBridge = new ShortCutOpPolygonBridge(modelDesigner);
                    OpPolygonBridge.InitializeHotKeys(true, false);
                    ShortCutOpPolygonUnchamfer OpPolygonUnchamfer = new ShortCutOpPolygonUnchamfer(modelDesigner);
                    OpPolygonUnchamfer.InitializeHotKeys(true, false);
                    ShortCutOpPolygonRidge OpPolygonRidge = new ShortCutOpPolygonRidge(modelDesigner);
                    OpPolygonRidge.InitializeHotKeys(true, false);
                    ShortCutOpDivideNGon OpDivideNGon = new ShortCutOpDivideNGon(modelDesigner);
                    OpDivideNGon.InitializeHotKeys(true, false);
                    ShortCutOpCopyPolygonPatch OpCopyPolygonPatch = new ShortCutOpCopyPolygonPatch(modelDesigner);
                    OpCopyPolygonPatch.InitializeHotKeys(true, false);
                    ShortCutOpPolygonTurnFlow OpPolygonTurnFlow = new ShortCutOpPolygonTurnFlow(modelDesigner);
                    OpPolygonTurnFlow.InitializeHotKeys(true, false);
                    ShortCutOpPolygonTurnFlowRelax OpPolygonTurnFlowRelax = new ShortCutOpPolygonTurnFlowRelax(modelDesigner);
                    OpPolygonTurnFlowRelax.InitializeHotKeys(true, false);
                    ShortCutOpPolygonMakeConcave OpPolygonMakeConcave = new ShortCutOpPolygonMakeConcave(modelDesigner);
                    OpPolygonMakeConcave.InitializeHotKeys(true, false);
                    ShortCutOpPolygonMakeConvex OpPolygonMakeConvex = new ShortCutOpPolygonMakeConvex(modelDesigner);
                    OpPolygonMakeConvex.InitializeHotKeys(true, false);
                    ShortCutOpAlignVertexNormalsToPolygonAverageNormal OpAlignVertexNormalsToPolygonAverageNormal = new ShortCutOpAlignVertexNormalsToPolygonAverageNormal(modelDesigner);
                    OpAlignVertexNormalsToPolygonAverageNormal.InitializeHotKeys(true, false);
                    // The two material operations follow the normal-alignment one and use the same
                    // constructor and flag pattern. Only their types tell them apart here.
                    ShortCutOpSelectMaterialFromSelectedPolygon OpSelectMaterialFromSelectedPolygon = new ShortCutOpSelectMaterialFromSelectedPolygon(modelDesigner);
                    OpSelectMaterialFromSelectedPolygon.InitializeHotKeys(true, false);
                    ShortCutOpDuplicateMaterialFromSelectedPolygon OpDuplicateMaterialFromSelectedPolygon = new ShortCutOpDuplicateMaterialFromSelectedPolygon(modelDesigner);
                    OpDuplicateMaterialFromSelectedPolygon.InitializeHotKeys(true, false);
                    // The cut, slice, bevel, extrude, inset, hinge, chamfer and subdivision
                    // operations run back to back with no differences in setup. Reordering them
                    // changes only the order of their InitializeHotKeys calls.
                    ShortCutOpPolygonCutTool OpPolygonCutTool = new ShortCutOpPolygonCutTool(modelDesigner);
                    OpPolygonCutTool.InitializeHotKeys(true, false);
                    ShortCutOpPolygonSlice OpPolygonSlice = new ShortCutOpPolygonSlice(modelDesigner);
                    OpPolygonSlice.InitializeHotKeys(true, false);
                    ShortCutOpPolygonBevel OpPolygonBevel = new ShortCutOpPolygonBevel(modelDesigner);
                    OpPolygonBevel.InitializeHotKeys(true, false);
                    ShortCutOpPolygonExtrude OpPolygonExtrude = new ShortCutOpPolygonExtrude(modelDesigner);
                    OpPolygonExtrude.InitializeHotKeys(true, false);
                    ShortCutOpPolygonInset OpPolygonInset = new ShortCutOpPolygonInset(modelDesigner);
                    OpPolygonInset.InitializeHotKeys(true, false);
                    ShortCutOpPolygonHinge OpPolygonHinge = new ShortCutOpPolygonHinge(modelDesigner);
                    OpPolygonHinge.InitializeHotKeys(true, false);
                    ShortCutOpPolygonChamfer OpPolygonChamfer = new ShortCutOpPolygonChamfer(modelDesigner);
                    OpPolygonChamfer.InitializeHotKeys(true, false);
                    ShortCutOpPolygonSubdivision OpPolygonSubdivision = new ShortCutOpPolygonSubdivision(modelDesigner);
                    OpPolygonSubdivision.InitializeHotKeys(true, false);
                    ShortCutOpPolygonGroup OpPolygonGroup = new ShortCutOpPolygonGroup(modelDesigner);
                    OpPolygonGroup.InitializeHotKeys(true, false);
                    ShortCutOpPolygonSmoothGroup OpPolygonSmoothGroup = new ShortCutOpPolygonSmoothGroup(modelDesigner);
                    OpPolygonSmoothGroup.InitializeHotKeys(true, false);
                    ShortCutOpPolygonUVMap OpPolygonUVMap = new ShortCutOpPolygonUVMap(modelDesigner);
                    // Keys.U is the System.Windows.Forms value for the U key. Every other call in
                    // this method uses the two-argument form, so the UV map operation is the only
                    // one here handed a specific key.
                    OpPolygonUVMap.InitializeHotKeys(true, false, Keys.U);
                    // The last seven operations all carry the _Params suffix and come after the UV
                    // map operation. They use the same true, false pair as the unsuffixed
                    // operations, with no key argument.
                    ShortCutOpSelectConcaveConvexPolygons_Params OpSelectConcaveConvexPolygons_Params = new ShortCutOpSelectConcaveConvexPolygons_Params(modelDesigner);
                    OpSelectConcaveConvexPolygons_Params.InitializeHotKeys(true, false);
                    ShortCutOpSelectRetopoOffsetPolygons_Params OpSelectRetopoOffsetPolygons_Params = new ShortCutOpSelectRetopoOffsetPolygons_Params(modelDesigner);
                    OpSelectRetopoOffsetPolygons_Params.InitializeHotKeys(true, false);
                    ShortCutOpExtrudeBevelPolygon_Params OpExtrudeBevelPolygon_Params = new ShortCutOpExtrudeBevelPolygon_Params(modelDesigner);
                    OpExtrudeBevelPolygon_Params.InitializeHotKeys(true, false);
                    ShortCutOpDuplicateSelectedPolygons_Params OpDuplicateSelectedPolygons_Params = new ShortCutOpDuplicateSelectedPolygons_Params(modelDesigner);
                    OpDuplicateSelectedPolygons_Params.InitializeHotKeys(true, false);
                    ShortCutOpInsetPolygon_Params OpInsetPolygon_Params = new ShortCutOpInsetPolygon_Params(modelDesigner);
                    OpInsetPolygon_Params.InitializeHotKeys(true, false);
                    ShortCutOpDeleteSelectedPolygons_Params OpDeleteSelectedPolygons_Params = new ShortCutOpDeleteSelectedPolygons_Params(modelDesigner);
                    OpDeleteSelectedPolygons_Params.InitializeHotKeys(true, false);
                    // Auto smooth is the last operation built. The method returns nothing, so its
                    // work is complete once this final InitializeHotKeys call returns.
                    ShortCutOpAutoSmooth_Params OpAutoSmooth_Params = new ShortCutOpAutoSmooth_Params(modelDesigner);
                    OpAutoSmooth_Params.InitializeHotKeys(true, false);
                }
            }
        }
    }
}
