using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class TransformManager
        {
            /// <summary>Hooks the move boxes of the manipulation input panel: a typed value (Return or leaving the box) moves the selection.</summary>
            public void HookManipulationInput()
            {
                ManipulationInputControl mic = manipulationInputControl;
                NumericalTextBox[] offset = { mic.ntxtXOffsetMove, mic.ntxtYOffsetMove, mic.ntxtZOffsetMove };
                NumericalTextBox[] abs = { mic.ntxtXAbsMove, mic.ntxtYAbsMove, mic.ntxtZAbsMove };
                for (int i = 0; i < 3; i++)
                {
                    int axis = i;
                    offset[i].onExitWithValueChanged += delegate (NumericalTextBox n, float val) { MoveSelectionByInput(axis, val, false); };
                    abs[i].onExitWithValueChanged += delegate (NumericalTextBox n, float val) { MoveSelectionByInput(axis, val, true); };
                }
            }

            /// <summary>
            /// Moves the selection and the manipulator along one axis (0 X, 1 Y, 2 Z), as one undo step:
            /// by val along that axis of the input space (the saved frame/workplane when chosen, else the
            /// manipulator's), or, absolute, so the manipulator's world coordinate on that axis becomes val.
            /// </summary>
            public void MoveSelectionByInput(int axis, float val, bool absolute)
            {
                Update();
                Vector3 vMoved;
                if (absolute)
                {
                    Vector3 pos = ManipulatorPosition;
                    float cur = axis == 0 ? pos.X : axis == 1 ? pos.Y : pos.Z;
                    vMoved = new Vector3(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0) * (val - cur);
                }
                else
                {
                    Matrix space = UseSavedTransformOrWorkplaneForInput && matTransformSaved != null ? matTransformSaved.matrix : matTransform;
                    Vector3 dir = axis == 0 ? new Vector3(space.M11, space.M12, space.M13)
                        : axis == 1 ? new Vector3(space.M21, space.M22, space.M23)
                        : new Vector3(space.M31, space.M32, space.M33);
                    vMoved = My3DUtil.NormalizeVector3(dir) * val;
                }
                if (vMoved == Vector3.Zero)
                {
                    return;
                }
                CreateSelectionPositionKey();
                MoveSelections(vMoved);
                MoveManipulator(vMoved);
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                modelDesigner.changeFlags.transformChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }
    }
}
