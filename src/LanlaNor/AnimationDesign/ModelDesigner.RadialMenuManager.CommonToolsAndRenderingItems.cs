/*
 * Builds two radial-menu groups, one for common modeling tools and one for rendering modes, and
 * appends them to the manager's lists commonToolsGroupItmes and renderGroupItems. Each
 * RadialMenuItem gets the owning modelDesigner's main form, a group name, and its label passed
 * twice as two strings. It also gets an optional rmc object, a bool flag and up to two command
 * delegates. The common tools are built into a local array and then appended one by one in array
 * order, while the rendering items are appended directly as they are constructed. Delegates come
 * either straight from ModelDesigner methods or from RetrieveCommand lookups by string name.
 */
using System;
using System.Numerics;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using LanlaNor.AnimationDesign;
using SlimDX;
using System.Security.Policy;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using RadialMenuItem = LanlaNor.AnimationDesign.RadialMenuUnit.RadialMenuItem;
using ApplyCommand = LanlaNor.AnimationDesign.RadialMenuUnit.ApplyCommand;
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        
        public partial class RadialMenuManager : IRadialMenuProvider
        {
            /// <summary>
            /// Appends 28 common-tool items to commonToolsGroupItmes without clearing it first, so
            /// each call adds another full set of 28. Every item passes false for the flag and null
            /// for the second delegate. All but one pass null for the rmc object and a single
            /// ModelDesigner method as the first delegate.
            /// </summary>
            private void BuildCommonToolsMenuItems()
            {
                // The array holds 28 entries, indices 0 through 27, and the Add calls below copy
                // them by explicit index. The array order therefore becomes the list order. An
                // entry appended here beyond index 27 is constructed but never reaches the group
                // unless a matching Add line is written for it.
                RadialMenuItem[] retVal = new RadialMenuItem[] {
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Delete", "Delete", null, false, null, modelDesigner.OnInfoRemoveItem, null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Delete(Options)", "Delete(Options)", null, false, null, modelDesigner.OnInfoRemoveItemOptions,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Cal Symmetry 2 verts", "Cal Symmetry 2 verts", null, false, null, modelDesigner.CalculateSymmetryFromTwoVertices,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Resymmetry", "Resymmetry", null, false, null, modelDesigner.Resymmetry, null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Duplicate", "Duplicate", null, false, null, modelDesigner.Duplicate, null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Split", "Split", null, false, null, modelDesigner.Split,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Context Cut", "Context Cut", null, false, null, modelDesigner.CutContextuallyNotBreakEdges,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Context Cut(BreakEdges)", "Context Cut(BreakEdges)", null, false, null, modelDesigner.CutContextuallyBreakEdges,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Spherize", "Spherize", null, false, null, modelDesigner.SpherizeSelection,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Relax", "Relax", null, false, null, modelDesigner.RelaxSelection,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Fill Jagged Border Edges", "Fill Jagged Border Edges", null, false, null,  modelDesigner.FillOpenEdgeGap,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Curve Loop", "Curve Loop", null, false, null, modelDesigner.CurveLoop,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Space Loop", "Space Loop", null, false, null, modelDesigner.SpaceLoop, null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Inverse Selection", "Inverse Selection", null, false, null,  modelDesigner.InverseSelection,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Full Grow Selection", "Full Grow Selection", null, false, null,  modelDesigner.FullGrowSelection,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Grow Selection", "Grow Selection", null, false, null,  modelDesigner.GrowSelection,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Shrink Selection", "Shrink Selection", null, false, null,  modelDesigner.ShrinkSelection,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Select Non-symmetrical", "Select Non-symmetrical", null, false, null,  modelDesigner.SelectNonSymmetricalSubobjects,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Select Negative-Symmetrical", "Select Negative-Symmetrical", null, false, null,  modelDesigner.SelectLeftSymmetricalSubobjects,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Select Positive_Symmetrical", "Select Positive_Symmetrical", null, false, null,  modelDesigner.SelectRightSymmetricalSubobjects,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Save Subobject Selection", "Save Subobject Selection", null, false, null,  modelDesigner.SaveSubobjectSelection,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Paste Subobject Selection", "Paste Subobject Selection", null, false, null,  modelDesigner.PasteSavedSubobjectSelection,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Restore Last Select", "Restore Last Select", null, false, null,  modelDesigner.RestoreSubobjectSelection,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Auto Restore Last Select", "Auto Restore Last Select", rmcAutoRestoreLastSubobjectSelection, false, null,  null,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Move By Last Measurement", "Move By Last Measurement", null, false, null,  modelDesigner.MoveByLastMeasurement,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Move By Last MeasurementX", "Move By Last MeasurementX", null, false, null, modelDesigner.MoveByLastMeasurementX,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Move By Last MeasurementY", "Move By Last MeasurementY", null, false, null,  modelDesigner.MoveByLastMeasurementY,null),
                    new RadialMenuItem(modelDesigner.mainForm, commonToolsGroupName, "Move By Last MeasurementZ", "Move By Last MeasurementZ", null, false, null,  modelDesigner.MoveByLastMeasurementZ,null),
                };

                // The calls run from retVal[0] to retVal[27] in sequence, so the list mirrors the
                // array exactly. Reordering entries in the array reorders the group without
                // touching these lines. Removing an array entry, however, leaves a trailing index
                // out of range and throws IndexOutOfRangeException when this method runs.
                commonToolsGroupItmes.Add(retVal[0]);
                commonToolsGroupItmes.Add(retVal[1]);
                commonToolsGroupItmes.Add(retVal[2]);
                commonToolsGroupItmes.Add(retVal[3]);
                commonToolsGroupItmes.Add(retVal[4]);
                commonToolsGroupItmes.Add(retVal[5]);
                commonToolsGroupItmes.Add(retVal[6]);
                commonToolsGroupItmes.Add(retVal[7]);
                commonToolsGroupItmes.Add(retVal[8]);
                commonToolsGroupItmes.Add(retVal[9]);
                commonToolsGroupItmes.Add(retVal[10]);
                commonToolsGroupItmes.Add(retVal[11]);
                commonToolsGroupItmes.Add(retVal[12]);
                commonToolsGroupItmes.Add(retVal[13]);
                commonToolsGroupItmes.Add(retVal[14]);
                commonToolsGroupItmes.Add(retVal[15]);
                commonToolsGroupItmes.Add(retVal[16]);
                commonToolsGroupItmes.Add(retVal[17]);
                commonToolsGroupItmes.Add(retVal[18]);
                commonToolsGroupItmes.Add(retVal[19]);
                commonToolsGroupItmes.Add(retVal[20]);
                commonToolsGroupItmes.Add(retVal[21]);
                commonToolsGroupItmes.Add(retVal[22]);
                // retVal[23] is the "Auto Restore Last Select" entry. It is the only common-tools
                // item that carries an rmc object, rmcAutoRestoreLastSubobjectSelection, and the
                // only one whose first delegate is null, so it supplies no command of its own.
                commonToolsGroupItmes.Add(retVal[23]);
                commonToolsGroupItmes.Add(retVal[24]);
                commonToolsGroupItmes.Add(retVal[25]);
                commonToolsGroupItmes.Add(retVal[26]);
                commonToolsGroupItmes.Add(retVal[27]);
            }


            /// <summary>
            /// Appends 15 rendering items to renderGroupItems, again without clearing the list, so
            /// list order follows the order of these calls. Unlike the common tools, several of
            /// these items pass true for the flag and supply a second delegate. Some entries take
            /// their commands from RetrieveCommand rather than from ModelDesigner methods.
            /// </summary>
            private void BuildRenderingMenuItems()
            {
                // The first three items look up their command by name through RetrieveCommand. The
                // "as ApplyCommand" cast turns any result that is not an ApplyCommand into null
                // instead of throwing an InvalidCastException. A lookup returning some other type
                // therefore leaves the item with a null first delegate and no error at
                // construction time.
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Wire Frame", "Wire Frame", null, false, null, RetrieveCommand("SetWireFrameRendering") as ApplyCommand, null));
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Shaded", "Shaded", null, false, null, RetrieveCommand("SetShadedRendering") as ApplyCommand, null));
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Shaded + Wire Frame", "Shaded + Wire Frame", null, false, null, RetrieveCommand("SetShadedAndWireFrameRendering") as ApplyCommand, null));
                // Cull BackFacing pairs SetBackCullingRenderMode as the first action with the
                // retrieved SetNoneCullingRenderMode command as the second, and carries
                // rmcCullBackFacing as its extra object.
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Cull BackFacing", "Cull BackFacing", rmcCullBackFacing, true, null, modelDesigner.SetBackCullingRenderMode, RetrieveCommand("SetNoneCullingRenderMode") as ApplyCommand));
                // Solid, Solid Gray, Transparent and Wire Mesh each pass true for the flag. Each
                // pairs a ModelDesigner method as the first delegate with its "All" counterpart as
                // the second, for example SetSolidRendering with SetSolidRenderingAll.
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Solid", "Solid", null, true, null,  modelDesigner.SetSolidRendering,  modelDesigner.SetSolidRenderingAll));
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Solid Gray", "Solid Gray", null, true, null,  modelDesigner.SetSolidGrayRendering, modelDesigner.SetSolidGrayRenderingAll));
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Transparent", "Transparent", null, true, null,  modelDesigner.SetTransparentRendering, modelDesigner.SetTransparentRenderingAll));
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Wire Mesh", "Wire Mesh", null, true, null,  modelDesigner.SetWireMeshRendering, modelDesigner.SetWireMeshRenderingAll));
                // Hard/Soft Edges and Show/Hide Texture below both pass null as the first delegate
                // and supply only a second delegate, an "AllObjects" toggle method. Each also
                // carries an rmc object, rmcHardEdgeRendering here and rmcShowTexture for the
                // texture item, and passes true for the flag.
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Hard/Soft Edges", "Hard/Soft Edges", rmcHardEdgeRendering, true, null, null, modelDesigner.ToggleSharpSmoothRenderingAllObjects));
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Toggle Edge Color", "Toggle Edge Color", null, false, null, modelDesigner.ToggleEdgeColor, null));
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Show/Hide Texture", "Show/Hide Texture", rmcShowTexture, true, null, null,  modelDesigner.ToggleShowHideTextureAllObjects));
                // Back Face In Gray and the next item pass false, no delegates and only an rmc
                // object, rmcBackFaceInGray and rmcUnselectedObjectEdgeVisibility. This matches
                // the shape of the Auto Restore entry in the common tools.
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Back Face In Gray", "Back Face In Gray", rmcBackFaceInGray, false, null, null, null));
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Show Edge On Unselected", "Show Edge On Unselected", rmcUnselectedObjectEdgeVisibility, false, null, null,null));
                // Transparent/Solid is the only rendering item that supplies a second delegate
                // while passing false for the flag. That second delegate, SetSolidRenderingAll, is
                // the same one the Solid item uses.
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Transparent/Solid", "Transparent/Solid", null, false, null, modelDesigner.ToggleTransparentSolidRendering, modelDesigner.SetSolidRenderingAll));
                // The last item appended, with a single first delegate, no rmc object and false
                // for the flag.
                renderGroupItems.Add( new RadialMenuItem(modelDesigner.mainForm, renderGroupName, "Show Symmetry Temporarily", "Show Symmetry Temporarily", null, false, null, modelDesigner.ShowSymmetryTemporarily, null));
            }
        }
    }
}
