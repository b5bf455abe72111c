using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            /// <summary>
            /// Base of the modeling commands, built against the model designer. isToolOpenOp and
            /// visualTool mark a command that opens a tool rather than running once.
            /// </summary>
            public class ShortCutModelingOperation : ShortCutOperation
            {
                protected ModelDesigner modelDesigner;
                public bool isToolOpenOp;
                public Operation visualTool;

                public ShortCutModelingOperation(ModelDesigner modelDesigner)
                    : base((AnimationDesignGraphicWindow)modelDesigner.graphicWindow)
                {
                    this.modelDesigner = modelDesigner;
                    this.groupName = "Modeling";
                    this.groupColor = ShortCutOperation.CommonModelingPolygonColor;
                }

                /// <summary>
                /// A modeling command matches while a modeling operation is open, unless it may run
                /// unconditionally. Commands that only open things override this to return true.
                /// </summary>
                public override bool ModeMatched()
                {
                    return canExecuteUnconditionally || modelDesigner.currentOperation != null;
                }
            }

            /// <summary>Base of the snapping and align-to-object commands.</summary>
            public class ShortCutSnappingTools : ShortCutModelingOperation
            {
                public ShortCutSnappingTools(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    this.groupName = "Snapping";
                }

                /// <summary>Always true: they act on the selection or the snapping, with or without a tool open.</summary>
                public override bool ModeMatched()
                {
                    return true;
                }
            }

            /// <summary>Base of the workplane commands, each listed in shortCutWorkplaneTools.</summary>
            public class ShortCutModelingWorkplane : ShortCutModelingOperation
            {
                public ShortCutModelingWorkplane(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    this.groupName = "Workplane";
                    modelDesigner.shortCutToolManager.shortCutWorkplaneTools.Add(this);
                }

                /// <summary>Always true: the workplane can be set with or without a tool open.</summary>
                public override bool ModeMatched()
                {
                    return true;
                }
            }
        }
    }
}
