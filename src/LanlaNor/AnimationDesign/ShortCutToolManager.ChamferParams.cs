/*
 * Defines the two parameter-driven chamfer commands, one for edges and one for vertices, and the
 * method that builds them. Each constructor names its tool, sets its group and colour, declares
 * its semicolon-separated value format with a sample, and adds itself to the manager's edge or
 * vertex list. The builder first makes sure both lists are in arModelingShortcutTools and then
 * creates the commands. Execute calls the designer's matching _Params method and then the base
 * Execute.
 */
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            // Parameter-driven chamfer commands, as the P_ polygon commands: the format string lists
            // the fields (semicolon separated) in the order CreateCompositeToolFromSettings writes them.
            class ShortCutOpChamferEdge_Params : ShortCutModelingOperation
            {
                public ShortCutOpChamferEdge_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Chamfer Edge";
                    this.groupName = modelDesigner.shortCutToolManager.edgeToolGroupName;
                    this.groupColor = ShortCutOperation.CommonModelingEdgeColor;
                    this.canbeUserDisable = true;
                    // Thirteen fields. A value string for this tool gives them in this order,
                    // separated by semicolons, and the sample below has one value for each.
                    this.strInputParamFormat = "Amount(float); ChopCornerOff(bool); Refine(bool); HardEdges(bool); Rounded(bool); Flat(bool); Segments(int); OffsetSegments(int); EqualAmount(bool); Option1(bool); BooleanStyle(bool); FlattenAxis(int); Option2(bool)";
                    // The spaces pad each value so it sits under its field name above. For
                    // example, Amount is 1, Segments is 1, OffsetSegments is 0 and FlattenAxis is
                    // -1.
                    this.strInputParamSample = "1;             false;              true;          false;           false;         true;       1;             0;                   false;             false;         false;              -1;              false";
                    modelDesigner.shortCutToolManager.shortCutEdgeTools.Add(this);
                }

                public override void Execute()
                {
                    // Inside a composite tool, CompositeOperation.Execute sets
                    // modelDesigner.paramsInputString before this call. It holds this step's value
                    // string, or null past the end of its input list.
                    modelDesigner.ChamferEdge_Params();
                    base.Execute();
                }
            }

            class ShortCutOpChamferVertex_Params : ShortCutModelingOperation
            {
                public ShortCutOpChamferVertex_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Chamfer Vertex";
                    this.groupName = modelDesigner.shortCutToolManager.vertexToolGroupName;
                    this.groupColor = ShortCutOperation.CommonGroupColor;
                    this.canbeUserDisable = true;
                    this.strInputParamFormat = "Amount(float); ChopCornerOff(bool); Refine(bool); Segments(int); ExtrudeScale(float)";
                    this.strInputParamSample = "1;             false;              true;          1;             0";
                    modelDesigner.shortCutToolManager.shortCutVertexTools.Add(this);
                }

                public override void Execute()
                {
                    modelDesigner.ChamferVertex_Params();
                    base.Execute();
                }
            }

            /// <summary>
            /// Builds the parameter-driven chamfer commands, with no default key, into the edge and
            /// vertex tool lists (listed in arModelingShortcutTools unless already there).
            /// </summary>
            private void BuildShortCutChamferParamsTools()
            {
                // Both lists are listed before the commands exist. Each constructor adds itself to
                // the same list object, so the listed lists fill as the commands are built.
                foreach (System.Collections.ArrayList groupTools in new[] { shortCutEdgeTools, shortCutVertexTools })
                {
                    // ArrayList.Contains compares these lists by reference, so a list another
                    // builder has already added is not listed twice.
                    if (!arModelingShortcutTools.Contains(groupTools))
                    {
                        arModelingShortcutTools.Add(groupTools);
                    }
                }
                new ShortCutOpChamferEdge_Params(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpChamferVertex_Params(modelDesigner).InitializeHotKeys(true, false);
            }
        }
    }
}
