/*
 * Defines seven polygon commands that each hand their work to a ModelDesigner method ending in
 * _Params, and carry in strInputParamFormat and strInputParamSample the field list and a sample
 * input for that method. Each constructor sets the same polygon group name, color and user-disable
 * flag, then adds the instance to the manager's shortCutPolygonTools list, so building a command
 * is what registers it. Execute keeps no state: it calls the ModelDesigner method and then
 * base.Execute. ModeMatched is inherited from ShortCutModelingOperation, so these commands match
 * only while a modeling operation is open or when canExecuteUnconditionally is set.
 */
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            // Parameter-driven polygon commands. As with the user window P_ commands, the format string
            // lists the fields (semicolon separated) and ModelDesigner reads and applies them.
            class ShortCutOpSelectConcaveConvexPolygons_Params : ShortCutModelingOperation
            {
                /// <summary>
                /// One bool field, so the format and the sample each hold a single entry with no
                /// semicolon.
                /// </summary>
                public ShortCutOpSelectConcaveConvexPolygons_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Select Concave/Convex Polygons";
                    this.groupName = modelDesigner.shortCutToolManager.polygonToolGroupName;
                    this.groupColor = ShortCutOperation.CommonModelingPolygonColor;
                    this.canbeUserDisable = true;
                    this.strInputParamFormat = "Concave(bool)";
                    this.strInputParamSample = "true";
                    // The Add runs on every construction, so a second instance of this class would
                    // be listed twice in shortCutPolygonTools; build each command once.
                    modelDesigner.shortCutToolManager.shortCutPolygonTools.Add(this);
                }

                public override void Execute()
                {
                    // Nothing is passed to the call; base.Execute runs after it whether or not any
                    // polygon was selected.
                    modelDesigner.SelectConcaveConvexPolygons_Params();
                    base.Execute();
                }
            }

            class ShortCutOpSelectRetopoOffsetPolygons_Params : ShortCutModelingOperation
            {
                /// <summary>
                /// The format names each field with its type in brackets, as Name(type); here one
                /// float field, Offset.
                /// </summary>
                public ShortCutOpSelectRetopoOffsetPolygons_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Select Retopo Offset Polygons";
                    this.groupName = modelDesigner.shortCutToolManager.polygonToolGroupName;
                    this.groupColor = ShortCutOperation.CommonModelingPolygonColor;
                    this.canbeUserDisable = true;
                    this.strInputParamFormat = "Offset(float)";
                    // The sample offset is 0, written as a plain number without a decimal point
                    // even though the field is a float.
                    this.strInputParamSample = "0";
                    modelDesigner.shortCutToolManager.shortCutPolygonTools.Add(this);
                }

                public override void Execute()
                {
                    modelDesigner.SelectRetopoOffsetPolygons_Params();
                    base.Execute();
                }
            }

            class ShortCutOpExtrudeBevelPolygon_Params : ShortCutModelingOperation
            {
                /// <summary>
                /// The largest format of these commands: ten fields, three numbers followed by
                /// seven bools.
                /// </summary>
                public ShortCutOpExtrudeBevelPolygon_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Extrude/Bevel Polygon";
                    this.groupName = modelDesigner.shortCutToolManager.polygonToolGroupName;
                    this.groupColor = ShortCutOperation.CommonModelingPolygonColor;
                    this.canbeUserDisable = true;
                    // The order is Extrude, Bevel, Segments, CreateNewPolygon, ByIndividualPolygon
                    // and then five direction flags; a change in order or count must be made in
                    // the sample as well.
                    this.strInputParamFormat = "Extrude(float); Bevel(float); Segments(int); CreateNewPolygon(bool); ByIndividualPolygon(bool); InOneDirection(bool); InIndividualDirection(bool); InVertexNormalDirection(bool); InSelectedPolygonSideVertexNormalDirection(bool); InCursorDirection(bool)";
                    // Read by position, the sample gives Extrude 0.1, Bevel 0 and Segments 1; of
                    // the seven bools only the eighth and ninth values, InVertexNormalDirection
                    // and InSelectedPolygonSideVertexNormalDirection, are true. The runs of spaces
                    // sit between values and do not add fields.
                    this.strInputParamSample = "0.1;          0;             1;             false;                  false;                     false;                false;                       true;                          true;                                             false";
                    modelDesigner.shortCutToolManager.shortCutPolygonTools.Add(this);
                }

                public override void Execute()
                {
                    // base.Execute follows the extrude or bevel call, in the same order as in the
                    // other commands.
                    modelDesigner.ExtrudeBevelPolygon_Params();
                    base.Execute();
                }
            }

            class ShortCutOpDuplicateSelectedPolygons_Params : ShortCutModelingOperation
            {
                /// <summary>
                /// One bool field, AsNewObject, and its sample is false.
                /// </summary>
                public ShortCutOpDuplicateSelectedPolygons_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Duplicate Selected Polygons";
                    this.groupName = modelDesigner.shortCutToolManager.polygonToolGroupName;
                    this.groupColor = ShortCutOperation.CommonModelingPolygonColor;
                    this.canbeUserDisable = true;
                    this.strInputParamFormat = "AsNewObject(bool)";
                    this.strInputParamSample = "false";
                    modelDesigner.shortCutToolManager.shortCutPolygonTools.Add(this);
                }

                public override void Execute()
                {
                    // The duplicate step runs first and base.Execute second.
                    modelDesigner.DuplicateSelectedPolygons_Params();
                    base.Execute();
                }
            }

            class ShortCutOpInsetPolygon_Params : ShortCutModelingOperation
            {
                /// <summary>
                /// Eight fields: Amount, Segments and six bools.
                /// </summary>
                public ShortCutOpInsetPolygon_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Inset Polygon";
                    this.groupName = modelDesigner.shortCutToolManager.polygonToolGroupName;
                    this.groupColor = ShortCutOperation.CommonModelingPolygonColor;
                    this.canbeUserDisable = true;
                    // Amount is the only float; Segments is an int, and the rest are bools in the
                    // order shown, which the sample must follow.
                    this.strInputParamFormat = "Amount(float); Segments(int); CreateNewPolygon(bool); Outset(bool); ByIndividualPolygon(bool); MaintainInnerShape(bool); FollowBorderShape(bool); EvenGap(bool)";
                    // By position: Amount 0.1, Segments 1, CreateNewPolygon false, Outset false,
                    // ByIndividualPolygon false, MaintainInnerShape true, FollowBorderShape false,
                    // EvenGap false.
                    this.strInputParamSample = "0.1;              1;                 false;                  false;        false;                     true;                     false;                  false";
                    modelDesigner.shortCutToolManager.shortCutPolygonTools.Add(this);
                }

                public override void Execute()
                {
                    modelDesigner.InsetPolygon_Params();
                    base.Execute();
                }
            }

            class ShortCutOpDeleteSelectedPolygons_Params : ShortCutModelingOperation
            {
                /// <summary>
                /// One bool field, DeleteIsolatedVertices, with true as its sample.
                /// </summary>
                public ShortCutOpDeleteSelectedPolygons_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Delete Selected Polygons";
                    this.groupName = modelDesigner.shortCutToolManager.polygonToolGroupName;
                    this.groupColor = ShortCutOperation.CommonModelingPolygonColor;
                    this.canbeUserDisable = true;
                    this.strInputParamFormat = "DeleteIsolatedVertices(bool)";
                    this.strInputParamSample = "true";
                    modelDesigner.shortCutToolManager.shortCutPolygonTools.Add(this);
                }

                public override void Execute()
                {
                    // The delete call runs before base.Execute, as in the other commands.
                    modelDesigner.DeleteSelectedPolygons_Params();
                    base.Execute();
                }
            }

            class ShortCutOpAutoSmooth_Params : ShortCutModelingOperation
            {
                /// <summary>
                /// Two fields: a float ThresholdAngle and a bool SelectedPolygonsOnly.
                /// </summary>
                public ShortCutOpAutoSmooth_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Auto Smooth";
                    this.groupName = modelDesigner.shortCutToolManager.polygonToolGroupName;
                    this.groupColor = ShortCutOperation.CommonModelingPolygonColor;
                    this.canbeUserDisable = true;
                    this.strInputParamFormat = "ThresholdAngle(float); SelectedPolygonsOnly(bool)";
                    // ThresholdAngle 30 and SelectedPolygonsOnly false; the spaces only separate
                    // the two values.
                    this.strInputParamSample = "30;                        false";
                    modelDesigner.shortCutToolManager.shortCutPolygonTools.Add(this);
                }

                public override void Execute()
                {
                    // The call is the same whatever the selection holds; any check of the
                    // selection is left to ModelDesigner.AutoSmooth_Params.
                    modelDesigner.AutoSmooth_Params();
                    base.Execute();
                }
            }
        }
    }
}
