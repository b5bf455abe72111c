using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            /// <summary>
            /// A user-made tool that runs a list of tools: tools1 (numLoops1 times) when its
            /// condition holds, else tools2 (numLoops2 times). The condition is conditionOp1's
            /// checked state (inverted by ifNot1), combined with conditionOp2's by and / or.
            /// With no condition tool, tools1 runs. The tools are kept with their names, so they
            /// can be found again when the settings are loaded.
            /// </summary>
            public class CompositeOperation : StreamLineTool
            {
                public ArrayList tools1 = new ArrayList();
                public ArrayList tools2 = new ArrayList();
                public ArrayList toolNames1 = new ArrayList();
                public ArrayList toolNames2 = new ArrayList();
                public ArrayList toolGroupNames1 = new ArrayList();
                public ArrayList toolGroupNames2 = new ArrayList();
                public ArrayList toolValueInputs1 = new ArrayList();
                public ArrayList toolValueInputs2 = new ArrayList();
                public int numLoops1 = 1;
                public int numLoops2 = 1;
                public bool undoRecordAddingDisabled1;
                public bool undoRecordAddingDisabled2;
                public ShortCutOperation conditionOp1;
                public ShortCutOperation conditionOp2;
                public string conditionOp1ToolName, conditionOp1GroupName;
                public string conditionOp2ToolName, conditionOp2GroupName;
                public bool ifNot1;
                public bool ifNot2;
                public bool and = true;
                public bool executeOnStartup;

                public CompositeOperation(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    this.isCompositeTool = true;
                    this.isStreamLineTool = false;
                    this.isUserAdded = true;
                    this.groupName = "Composite Tools";
                    this.usingMouseButton = false;
                    this.canExecuteUnconditionally = true;
                }

                static bool ConditionHolds(ShortCutOperation op, bool ifNot)
                {
                    bool state = op.rmc != null ? op.rmc.IsChecked() : op.Executable();
                    return ifNot ? !state : state;
                }

                /// <summary>True when tools1 is to run.</summary>
                public bool ConditionMet()
                {
                    if (conditionOp1 == null && conditionOp2 == null)
                        return true;
                    if (conditionOp1 == null)
                        return ConditionHolds(conditionOp2, ifNot2);
                    if (conditionOp2 == null)
                        return ConditionHolds(conditionOp1, ifNot1);
                    return and ? ConditionHolds(conditionOp1, ifNot1) && ConditionHolds(conditionOp2, ifNot2)
                        : ConditionHolds(conditionOp1, ifNot1) || ConditionHolds(conditionOp2, ifNot2);
                }

                public override void Execute()
                {
                    bool first = ConditionMet();
                    ArrayList tools = first ? tools1 : tools2;
                    ArrayList inputs = first ? toolValueInputs1 : toolValueInputs2;
                    int loops = first ? numLoops1 : numLoops2;
                    for (int loop = 0; loop < loops; loop++)
                    {
                        for (int i = 0; i < tools.Count; i++)
                        {
                            ShortCutOperation op = tools[i] as ShortCutOperation;
                            // A P_ step reads its value input from the designer while it runs.
                            modelDesigner.paramsInputString = i < inputs.Count ? (string)inputs[i] : null;
                            if (op != null && op != this && op.Executable())
                                op.Execute();
                        }
                    }
                    modelDesigner.paramsInputString = null;
                    base.Execute();
                }
            }
        }
    }
}
