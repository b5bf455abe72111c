using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class TransformManager
        {
            /// <summary>
            /// Hooks the boxes of the manipulation input panel: a typed value (Return or leaving the box)
            /// moves, turns, scales or sizes the whole selection (offset or absolute), or sets the
            /// location, rotation, scale or size of each selected object.
            /// </summary>
            public void HookManipulationInput()
            {
                ManipulationInputControl mic = manipulationInputControl;
                NumericalTextBox[] offsetMove = { mic.ntxtXOffsetMove, mic.ntxtYOffsetMove, mic.ntxtZOffsetMove };
                NumericalTextBox[] absMove = { mic.ntxtXAbsMove, mic.ntxtYAbsMove, mic.ntxtZAbsMove };
                NumericalTextBox[] offsetRotate = { mic.ntxtXOffsetRotate, mic.ntxtYOffsetRotate, mic.ntxtZOffsetRotate };
                NumericalTextBox[] absRotate = { mic.ntxtXAbsRotate, mic.ntxtYAbsRotate, mic.ntxtZAbsRotate };
                NumericalTextBox[] offsetScale = { mic.ntxtXOffsetScale, mic.ntxtYOffsetScale, mic.ntxtZOffsetScale };
                NumericalTextBox[] absScale = { mic.ntxtXAbsScale, mic.ntxtYAbsScale, mic.ntxtZAbsScale };
                NumericalTextBox[][] objectRows = {
                    new NumericalTextBox[] { mic.ntxtPosX, mic.ntxtPosY, mic.ntxtPosZ },
                    new NumericalTextBox[] { mic.ntxtOriX, mic.ntxtOriY, mic.ntxtOriZ },
                    new NumericalTextBox[] { mic.ntxtScaleX, mic.ntxtScaleY, mic.ntxtScaleZ },
                    new NumericalTextBox[] { mic.ntxtSizeX, mic.ntxtSizeY, mic.ntxtSizeZ } };
                for (int i = 0; i < 3; i++)
                {
                    int axis = i;
                    // an offset is applied once: its box empties, so the same offset can be typed again
                    offsetMove[i].clearContentsAfterUsed = offsetRotate[i].clearContentsAfterUsed = true;
                    offsetMove[i].onExitWithValueChanged += delegate (NumericalTextBox n, float val) { MoveSelectionByInput(axis, val, false); };
                    absMove[i].onExitWithValueChanged += delegate (NumericalTextBox n, float val) { MoveSelectionByInput(axis, val, true); };
                    offsetRotate[i].onExitWithValueChanged += delegate (NumericalTextBox n, float val) { RotateSelectionByInput(axis, val, false); };
                    absRotate[i].onExitWithValueChanged += delegate (NumericalTextBox n, float val) { RotateSelectionByInput(axis, val, true); };
                    offsetScale[i].onExitWithValueChanged += delegate (NumericalTextBox n, float val) { ScaleSelectionByInput(axis, val, false); };
                    absScale[i].onExitWithValueChanged += delegate (NumericalTextBox n, float val) { ScaleSelectionByInput(axis, val, true); };
                    for (int r = 0; r < 4; r++)
                    {
                        int row = r;
                        objectRows[r][i].onExitWithValueChanged += delegate (NumericalTextBox n, float val) { SetObjectsValueByInput(row, axis, val); };
                    }
                }
            }

            /// <summary>The frame typed offsets are taken in: the saved frame/workplane when chosen, else the manipulator's.</summary>
            private Matrix InputSpace
            {
                get { return UseSavedTransformOrWorkplaneForInput && matTransformSaved != null ? matTransformSaved.matrix : matTransform; }
            }

            /// <summary>
            /// Moves the selection and the manipulator along one axis (0 X, 1 Y, 2 Z), as one undo step:
            /// by val along that axis of the input space, or, absolute, so the manipulator's world
            /// coordinate on that axis becomes val.
            /// </summary>
            public void MoveSelectionByInput(int axis, float val, bool absolute)
            {
                Update();
                Vector3 vMoved;
                if (absolute)
                {
                    vMoved = AxisUnit(axis) * (val - Coord(ManipulatorPosition, axis));
                }
                else
                {
                    vMoved = My3DUtil.NormalizeVector3(Row(InputSpace, axis)) * val;
                }
                if (vMoved == Vector3.Zero)
                {
                    return;
                }
                TransformSelectionsByInput(Matrix.Translation(vMoved));
            }

            /// <summary>
            /// Turns the selection about the manipulator's position, as one undo step: by val degrees
            /// about that axis of the input space, or, absolute, so the manipulator's rotation angle
            /// about that axis (as RotationX * RotationY * RotationZ) becomes val.
            /// </summary>
            public void RotateSelectionByInput(int axis, float val, bool absolute)
            {
                Update();
                Matrix r;
                if (absolute)
                {
                    Matrix f = My3DUtil.NormalizeMatrix(matTransform);
                    f.M41 = f.M42 = f.M43 = 0;
                    r = Matrix.Invert(f) * EulerMatrix(WithComponent(EulerAngles(f), axis, Geometry.DegreeToRadian(val)));
                }
                else
                {
                    r = Matrix.RotationAxis(Row(InputSpace, axis), Geometry.DegreeToRadian(val));
                }
                Vector3 c = ManipulatorPosition;
                TransformSelectionsByInput(Matrix.Translation(-c) * r * Matrix.Translation(c));
            }

            /// <summary>
            /// Scales the selection along one axis of the manipulator, as one undo step: by the factor
            /// val through the manipulator's position, or, absolute, so its size along that axis
            /// becomes val (through the centre of its bounds).
            /// </summary>
            public void ScaleSelectionByInput(int axis, float val, bool absolute)
            {
                Update();
                Matrix f = My3DUtil.NormalizeMatrix(matTransform);
                float factor = val;
                if (absolute)
                {
                    Vector3 min, max;
                    if (!GetBounds(SelectionWorldPoints(), f, out min, out max) || Coord(max - min, axis) <= 0f)
                    {
                        return;
                    }
                    factor = val / Coord(max - min, axis);
                    Vector3 centre = Vector3.TransformNormal((min + max) * 0.5f, f);
                    f.M41 = centre.X; f.M42 = centre.Y; f.M43 = centre.Z;
                }
                // an object's matrix must stay invertible
                if (factor == 1f || factor == 0f && modelDesigner.currentObjectMode == ObjectMode.body)
                {
                    return;
                }
                TransformSelectionsByInput(Matrix.Invert(f) * Matrix.Scaling(WithComponent(new Vector3(1, 1, 1), axis, factor)) * f);
            }

            /// <summary>
            /// Sets one value of each selected object, as one undo step: row 0 its location, 1 its
            /// rotation angle (degrees), 2 its scale, 3 its size along its own axis (its scale grown to
            /// it), on the axis given (0 X, 1 Y, 2 Z).
            /// </summary>
            public void SetObjectsValueByInput(int row, int axis, float val)
            {
                ArrayList chs = modelDesigner.AllSelectedCharacters;
                if (chs.Count == 0)
                {
                    return;
                }
                modelDesigner.undoRedoManager.CreateTemperaryCharacterManipulationKey("Transform", chs);
                foreach (CharacterHolder ch in chs)
                {
                    Vector3 scale, angles, pos;
                    DecomposeObjectMatrix(ch.ObjectMatrix, out scale, out angles, out pos);
                    if (row == 0)
                    {
                        pos = WithComponent(pos, axis, val);
                    }
                    else if (row == 1)
                    {
                        angles = WithComponent(angles, axis, Geometry.DegreeToRadian(val));
                    }
                    else
                    {
                        float factor = val / Coord(scale, axis);
                        if (row == 3)
                        {
                            Vector3 min, max;
                            GetBounds(ObjectWorldPoints(ch), EulerMatrix(angles), out min, out max);
                            factor = val / Coord(max - min, axis);
                        }
                        if (factor == 0f || float.IsNaN(factor) || float.IsInfinity(factor))
                        {
                            continue;
                        }
                        scale = WithComponent(scale, axis, Coord(scale, axis) * factor);
                    }
                    if (ch.isInstance)
                        ch.instanceBaseMatrix = Matrix.Scaling(scale) * EulerMatrix(angles) * Matrix.Translation(pos);
                    else
                        ch.CharacterObject.BaseMatrix = Matrix.Scaling(scale) * EulerMatrix(angles) * Matrix.Translation(pos);
                    ch.modified = true;
                }
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                modelDesigner.changeFlags.transformChanged = true;
                Update();
                ShowSelectionValues();
                graphicWindow.UpdateAllViews();
            }

            /// <summary>A typed transform of the selection as one undo step; the manipulator follows it and the panel shows the result.</summary>
            private void TransformSelectionsByInput(Matrix m)
            {
                CreateSelectionPositionKey();
                TransformSelections(m);
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                matTransform = My3DUtil.NormalizeMatrix(matTransform * m);
                matTransformShadow = matTransform;
                Update();
                ShowSelectionValues();
                graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// Shows the selection in the panel: its absolute boxes the manipulator's position and
            /// rotation and the selection's size along the manipulator's axes, the object boxes the
            /// location, rotation, scale and size of the current (else the first) selected object,
            /// open to input in object mode while an object is selected. A box being typed in is left alone.
            /// </summary>
            public void ShowSelectionValues()
            {
                ManipulationInputControl mic = manipulationInputControl;
                if (mic == null)
                {
                    return;
                }
                bool objectBoxes = modelDesigner.currentObjectMode == ObjectMode.body && CurrentSelectedObject != null;
                mic.EnableDisablePosControl(objectBoxes);
                mic.EnableDisableOriControl(objectBoxes);
                mic.EnableDisableScaleControl(objectBoxes);
                mic.EnableDisableSizeControl(objectBoxes);
                Matrix f = My3DUtil.NormalizeMatrix(matTransform);
                Vector3 min, max;
                if (!GetBounds(SelectionWorldPoints(), f, out min, out max))
                {
                    return;
                }
                ShowValues(new NumericalTextBox[] { mic.ntxtXAbsMove, mic.ntxtYAbsMove, mic.ntxtZAbsMove }, ManipulatorPosition);
                ShowValues(new NumericalTextBox[] { mic.ntxtXAbsRotate, mic.ntxtYAbsRotate, mic.ntxtZAbsRotate }, Degrees(EulerAngles(f)));
                ShowValues(new NumericalTextBox[] { mic.ntxtXAbsScale, mic.ntxtYAbsScale, mic.ntxtZAbsScale }, max - min);
                CharacterHolder ch = CurrentSelectedObject;
                mic.lblObjectName.Text = ch != null ? ch.name : string.Empty;
                if (ch == null)
                {
                    return;
                }
                Vector3 scale, angles, pos;
                DecomposeObjectMatrix(ch.ObjectMatrix, out scale, out angles, out pos);
                GetBounds(ObjectWorldPoints(ch), EulerMatrix(angles), out min, out max);
                ShowValues(new NumericalTextBox[] { mic.ntxtPosX, mic.ntxtPosY, mic.ntxtPosZ }, pos);
                ShowValues(new NumericalTextBox[] { mic.ntxtOriX, mic.ntxtOriY, mic.ntxtOriZ }, Degrees(angles));
                ShowValues(new NumericalTextBox[] { mic.ntxtScaleX, mic.ntxtScaleY, mic.ntxtScaleZ }, scale);
                ShowValues(new NumericalTextBox[] { mic.ntxtSizeX, mic.ntxtSizeY, mic.ntxtSizeZ }, max - min);
            }

            private static void ShowValues(NumericalTextBox[] boxes, Vector3 v)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (!boxes[i].txt.Focused)
                    {
                        boxes[i].Value = Coord(v, i);
                    }
                }
            }

            #region axis and angle helpers

            private static Vector3 AxisUnit(int axis)
            {
                return WithComponent(Vector3.Zero, axis, 1f);
            }

            private static Vector3 Row(Matrix m, int axis)
            {
                return axis == 0 ? new Vector3(m.M11, m.M12, m.M13) : axis == 1 ? new Vector3(m.M21, m.M22, m.M23) : new Vector3(m.M31, m.M32, m.M33);
            }

            private static float Coord(Vector3 v, int axis)
            {
                return axis == 0 ? v.X : axis == 1 ? v.Y : v.Z;
            }

            private static Vector3 WithComponent(Vector3 v, int axis, float val)
            {
                if (axis == 0) v.X = val;
                else if (axis == 1) v.Y = val;
                else v.Z = val;
                return v;
            }

            private static Vector3 Degrees(Vector3 radians)
            {
                return new Vector3(Geometry.RadianToDegree(radians.X), Geometry.RadianToDegree(radians.Y), Geometry.RadianToDegree(radians.Z));
            }

            /// <summary>The rotation RotationX(a.X) * RotationY(a.Y) * RotationZ(a.Z).</summary>
            private static Matrix EulerMatrix(Vector3 a)
            {
                return Matrix.RotationX(a.X) * Matrix.RotationY(a.Y) * Matrix.RotationZ(a.Z);
            }

            /// <summary>The angles (radians) EulerMatrix builds the rotation r (unit rows) from; at a right angle about Y the X angle is taken as 0.</summary>
            private static Vector3 EulerAngles(Matrix r)
            {
                float b = (float)Math.Asin(Math.Max(-1f, Math.Min(1f, -r.M13)));
                if (Math.Abs(r.M23) < 1e-6f && Math.Abs(r.M33) < 1e-6f)
                {
                    return new Vector3(0, b, (float)Math.Atan2(-r.M21, r.M22));
                }
                return new Vector3((float)Math.Atan2(r.M23, r.M33), b, (float)Math.Atan2(r.M12, r.M11));
            }

            /// <summary>An object matrix as Scaling(scale) * EulerMatrix(angles) * Translation(pos); a mirrored one has a negative X scale.</summary>
            private static void DecomposeObjectMatrix(Matrix m, out Vector3 scale, out Vector3 angles, out Vector3 pos)
            {
                scale = new Vector3(Row(m, 0).Length(), Row(m, 1).Length(), Row(m, 2).Length());
                Matrix r = My3DUtil.NormalizeMatrix(m);
                if (Vector3.Dot(Vector3.Cross(Row(r, 0), Row(r, 1)), Row(r, 2)) < 0)
                {
                    scale.X = -scale.X;
                    r.M11 = -r.M11; r.M12 = -r.M12; r.M13 = -r.M13;
                }
                angles = EulerAngles(r);
                pos = new Vector3(m.M41, m.M42, m.M43);
            }

            #endregion
        }
    }
}
