using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region random move

        /// <summary>
        /// The undo step of the last random move, and for each vertex it moved, its world position
        /// and normal before and its three random draws. While that step is still the last one, a
        /// new amount moves the same vertices again from where they were, by the same draws, as
        /// part of that step: typing or dragging the amount scales one move.
        /// </summary>
        private UndoRedoManager.Record randomMoveRecord;
        private Hashtable randomMoveStarts;

        /// <summary>
        /// Random Move's amount changed: each selected vertex (those on an open edge left out
        /// when asked) moves by a random offset up to the amount, along the checked axes of the
        /// manipulator space, along its normal, or within its normal plane; the side constraint
        /// keeps the offsets positive or negative. One undo step.
        /// </summary>
        private void OnRandomMoveAmountChanged()
        {
            RandomMoveControl ctrl = this.randomMoveControl;
            if (UIProcessBlocked || !ctrl.Enabled)
            {
                return;
            }
            bool again = this.randomMoveRecord != null && undoRedoManager.CanUndo && undoRedoManager.Records[undoRedoManager.Position] == this.randomMoveRecord;
            float amount = ctrl.nTxtPairRadius.Value;
            if (!again)
            {
                if (amount == 0)
                {
                    return;
                }
                this.randomMoveStarts = new Hashtable();
            }

            transformManager.Update();
            Matrix space = transformManager.MatTransform;
            Vector3[] axes = new Vector3[]
            {
                My3DUtil.NormalizeVector3(new Vector3(space.M11, space.M12, space.M13)),
                My3DUtil.NormalizeVector3(new Vector3(space.M21, space.M22, space.M23)),
                My3DUtil.NormalizeVector3(new Vector3(space.M31, space.M32, space.M33)),
            };
            bool[] axesChecked = new bool[] { ctrl.cbxX.Checked, ctrl.cbxY.Checked, ctrl.cbxZ.Checked };
            Random random = new Random(Environment.TickCount);

            UndoRedoManager.Record record = TransformSelectedVertices("Random Move", delegate (Component mesh, ArrayList verts)
            {
                Matrix toWorld = mesh.frame.CombinedTransformationMatrix;
                return delegate (BaseVertex v, Vector3 p)
                {
                    Vector3[] start = (Vector3[])this.randomMoveStarts[v];
                    if (start == null)
                    {
                        Vector3 normalStart = My3DUtil.NormalizeVector3(Vector3.TransformNormal(BaseVertex.GetAverageNormal(v), toWorld));
                        start = new Vector3[] { p, normalStart, new Vector3((float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble()) };
                        this.randomMoveStarts[v] = start;
                    }
                    if (ctrl.cbxExcludeOpenEdges.Checked && Vertex.IsOpenVertex((Vertex)v))
                    {
                        return start[0];
                    }
                    Vector3 normal = start[1];
                    float[] r = new float[] { start[2].X, start[2].Y, start[2].Z };
                    for (int i = 0; i < 3; i++)
                    {
                        r[i] = ctrl.rdbPositive.Checked ? r[i] : (ctrl.rdbNegative.Checked ? -r[i] : 2 * r[i] - 1);
                    }
                    if (ctrl.rdbVertexNormal.Checked)
                    {
                        return start[0] + normal * (r[0] * amount);
                    }
                    Vector3 offset = Vector3.Zero;
                    for (int i = 0; i < 3; i++)
                    {
                        if (axesChecked[i])
                        {
                            offset += axes[i] * (r[i] * amount);
                        }
                    }
                    if (ctrl.rdbVertexNormalPlane.Checked)
                    {
                        offset -= normal * Vector3.Dot(offset, normal);
                    }
                    return start[0] + offset;
                };
            }, !again);
            if (!again)
            {
                this.randomMoveRecord = record;
            }
        }

        /// <summary>
        /// Dragging the amount's scale from 0 starts it at 1% of the current object's radius, as
        /// the curve loft's tube radius does.
        /// </summary>
        private void OnInitializeRandomMoveAmount()
        {
            if (this.CharacterCurrent != null && this.CharacterCurrent.CharacterObject != null)
            {
                this.randomMoveControl.nTxtPairRadius.Value = 0.01f * this.CharacterCurrent.CharacterObject.ObjectRadius;
            }
        }

        #endregion
    }
}
