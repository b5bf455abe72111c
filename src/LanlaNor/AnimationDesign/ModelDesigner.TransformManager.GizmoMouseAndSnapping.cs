using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class TransformManager
        {
            /// <summary>
            /// Selection mode: clicks select instead of dragging a manipulator. turningOn is set
            /// while the mode is being switched on.
            /// </summary>
            public class SelectionModeManager
            {
                private bool isOn;
                public bool turningOn;

                public bool IsOn()
                {
                    return isOn;
                }

                public void TurnOn()
                {
                    isOn = true;
                    turningOn = false;
                }

                public void TurnOff()
                {
                    isOn = false;
                    turningOn = false;
                }
            }

            public SelectionModeManager selectionModeManager = new SelectionModeManager();

            // What snapping leaves out while items are moved: polygons, edges and the components
            // they belong to, whole components, spline points, and one point of a spline curve.
            public static ArrayList excludeSnappingPolys = new ArrayList();
            public static ArrayList excludeSnappingEdges = new ArrayList();
            public static ArrayList excludeSnappingSuobjectComponents = new ArrayList();
            public static ArrayList excludeSnappingComponents = new ArrayList();
            public static ArrayList excludeSnappingSplineVertices = new ArrayList();
            public static Curve excludeSnappingSplineCurve;
            public static int excludeSnappingSplineCurvePointIndex = -1;
            /// <summary>When set, vertex snapping looks only at possibleSnappingVertices of this component.</summary>
            public static Component possibleSnappingComponent;
            public static ArrayList possibleSnappingVertices = new ArrayList();

            /// <summary>The manipulator of an object's pivot.</summary>
            public MotionGismo pivotGismo;

            /// <summary>Menu setting: moved vertices weld to vertices they land on.</summary>
            public bool AutoWeldEnabled
            {
                get { return modelDesigner.mainForm.mnuAutoWeldEnabled.Checked; }
            }

            /// <summary>The axes of the move manipulator under the cursor (-1 where none).</summary>
            public void GetMoveManipulatorHilightedAxis(out int axis1, out int axis2)
            {
                axis1 = motionGismo != null ? motionGismo.selectedAxisIndex1 : -1;
                axis2 = motionGismo != null ? motionGismo.selectedAxisIndex2 : -1;
            }

            /// <summary>
            /// Keeps a snap point for a point moved from v on what the highlighted move manipulator
            /// allows: along its one highlighted axis, or in the plane of its two highlighted axes.
            /// </summary>
            public Vector3 ConstraintSnapPointBaseOnMotionGismoHighlightStates(Vector3 snapPt, Vector3 v)
            {
                int a1, a2;
                GetMoveManipulatorHilightedAxis(out a1, out a2);
                if (a1 < 0)
                {
                    return snapPt;
                }
                Vector3 d = snapPt - v;
                if (a2 < 0)
                {
                    Vector3 axis = My3DUtil.NormalizeVector3(ManipulatorAxis(a1));
                    return v + Vector3.Dot(d, axis) * axis;
                }
                Vector3 normal = My3DUtil.NormalizeVector3(Vector3.Cross(ManipulatorAxis(a1), ManipulatorAxis(a2)));
                return v + d - Vector3.Dot(d, normal) * normal;
            }

            private Vector3 ManipulatorAxis(int axis)
            {
                return axis == 0 ? new Vector3(matTransform.M11, matTransform.M12, matTransform.M13)
                    : axis == 1 ? new Vector3(matTransform.M21, matTransform.M22, matTransform.M23)
                    : new Vector3(matTransform.M31, matTransform.M32, matTransform.M33);
            }


            /// <summary>In bone mode with a bone picked, the manipulator frame of that bone (its scale removed); otherwise null.</summary>
            public ReferenceMatrix GetBoneSelectionMatrix()
            {
                if (modelDesigner.currentObjectMode != ObjectMode.bone || modelDesigner.SelectedFrame == null)
                {
                    return null;
                }
                return new ReferenceMatrix(My3DUtil.NormalizeMatrix(modelDesigner.SelectedFrame.CombinedTransformationMatrix));
            }

            /// <summary>Draws the pivot manipulator at the pivot frame mat.</summary>
            public void RenderPivot(Matrix mat)
            {
                if (pivotGismo == null)
                {
                    return;
                }
                pivotGismo.Update(mat, false);
                pivotGismo.Render();
            }

            /// <summary>Components whose normals were recorded by SetVertexNormalsRestoreData.</summary>
            private ArrayList normalsRestoreComponents = new ArrayList();

            /// <summary>The enabled components of the editable meshes that hold selected vertices.</summary>
            private ArrayList GetComponentsWithSelectedVertices(out ArrayList characters)
            {
                characters = new ArrayList();
                ArrayList components = new ArrayList();
                foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
                {
                    foreach (Component c in ch.components)
                    {
                        if (c.Disabled)
                        {
                            continue;
                        }
                        foreach (BaseVertex v in c.ar_Vertexs)
                        {
                            if (v is Vertex && ((Vertex)v).weight != 0 && !BaseVertex.IsHidden(v))
                            {
                                components.Add(c);
                                if (!characters.Contains(ch))
                                {
                                    characters.Add(ch);
                                }
                                break;
                            }
                        }
                    }
                }
                return components;
            }

            /// <summary>Records the normals of the meshes about to be transformed, so RestoreNormals can put them back.</summary>
            public void SetVertexNormalsRestoreData()
            {
                ArrayList characters;
                normalsRestoreComponents = GetComponentsWithSelectedVertices(out characters);
                BaseComponent.RecordVertexSmoothGroupInfoRecord(normalsRestoreComponents);
            }

            /// <summary>Gets the move manipulator ready to drag the selection the tweak tool made.</summary>
            public void ActivateMoveGizmoForTweaking(bool isInChanneledOperationMode)
            {
                IsInTweakTransformMode = true;
                gizmoActivated = true;
                selectionModeManager.TurnOff();
                ResetMoveGizmoTransformationStartData();
            }

            /// <summary>
            /// The vertices the element selection covers, as the undo manager's vertex position record takes them:
            /// characters, and per character its components, an empty list per component and the
            /// vertices of each component.
            /// </summary>
            public void RetreiveVertexSelectionInfo(out ArrayList characters, out ArrayList components, out ArrayList extras, out ArrayList vertices)
            {
                characters = new ArrayList();
                components = new ArrayList();
                extras = new ArrayList();
                vertices = new ArrayList();
                foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
                {
                    ArrayList chComponents = new ArrayList();
                    ArrayList chExtras = new ArrayList();
                    ArrayList chVertices = new ArrayList();
                    foreach (Component c in ch.components)
                    {
                        if (c.Disabled)
                        {
                            continue;
                        }
                        Component level = c.Subdivided ? c.baseMeshComponent : c;
                        ArrayList verts = SelectionVertices(level, true);
                        if (verts.Count > 0)
                        {
                            chComponents.Add(level);
                            chExtras.Add(new ArrayList());
                            chVertices.Add(verts);
                        }
                    }
                    if (chComponents.Count > 0)
                    {
                        characters.Add(ch);
                        components.Add(chComponents);
                        extras.Add(chExtras);
                        vertices.Add(chVertices);
                    }
                }
            }

            /// <summary>Opens the temporary undo key of the selected vertices' positions (of the selected objects in object mode).</summary>
            public void CreateSelectionPositionKey()
            {
                if (modelDesigner.currentObjectMode == ObjectMode.body)
                {
                    modelDesigner.undoRedoManager.CreateTemperaryCharacterManipulationKey("Transform", modelDesigner.AllSelectedCharacters);
                    return;
                }
                ArrayList characters, components, extras, vertices;
                RetreiveVertexSelectionInfo(out characters, out components, out extras, out vertices);
                modelDesigner.undoRedoManager.CreateTemperaryVertexPositionRecord("Transform", characters, components, extras, vertices, true);
            }

            /// <summary>
            /// Rotates the selected vertices by angle about the given axis (0 X, 1 Y, 2 Z) of the
            /// frame mat, at once.
            /// </summary>
            public void RotateSelections(int axis, float angle, Matrix mat)
            {
                if (vertexSelection == null)
                {
                    vertexSelection = new SelectionHolder(this);
                }
                foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
                {
                    ArrayList units = BuildSelectionUnits(ch);
                    if (units.Count > 0)
                    {
                        vertexSelection.RotateVertexFromInfo(axis, angle, mat, ch, units);
                    }
                }
                graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// One unit per enabled component with selected vertices: the vertices, the isolated
            /// ones, and with symmetry the vertices with their mirrors and the one side to move.
            /// </summary>
            private ArrayList BuildSelectionUnits(CharacterHolder ch)
            {
                ArrayList units = new ArrayList();
                bool symmetry = modelDesigner.IsSymmetryFlagOn;
                foreach (Component c in ch.components)
                {
                    if (c.Disabled)
                    {
                        continue;
                    }
                    SelectionUnit unit = new SelectionUnit();
                    unit.component = c;
                    foreach (BaseVertex bv in c.ar_Vertexs)
                    {
                        Vertex v = bv as Vertex;
                        if (v == null || v.weight == 0 || BaseVertex.IsHidden(v))
                        {
                            continue;
                        }
                        unit.vertices.Add(v);
                        if (v.isIsolated)
                        {
                            unit.verticesIso.Add(v);
                        }
                    }
                    if (unit.vertices.Count == 0)
                    {
                        continue;
                    }
                    if (symmetry && c.symmetryAxis != -1)
                    {
                        foreach (Vertex v in unit.vertices)
                        {
                            if (!unit.verticesSymmetry.Contains(v))
                            {
                                unit.verticesSymmetry.Add(v);
                            }
                            Vertex sym = (Vertex)BaseVertex.GetSymmetricalVertex(v);
                            if (sym != null && sym != v && !unit.verticesSymmetry.Contains(sym))
                            {
                                unit.verticesSymmetry.Add(sym);
                            }
                            // One vertex of each mirror pair is moved; its partner follows it.
                            if (sym == null || sym == v || !unit.verticesSymmetryA.Contains(sym))
                            {
                                unit.verticesSymmetryA.Add(v);
                            }
                        }
                    }
                    units.Add(unit);
                }
                return units;
            }

            /// <summary>
            /// The nearest snap point to a world point being moved, from the manipulator's snap
            /// settings; null when nothing is in reach.
            /// </summary>
            public ReferenceVector3 SearchSnapPoint(Vector3 pt)
            {
                Vector2 scr = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(pt);
                return modelDesigner.GetSnapPoint(false, new ReferenceVector3(pt), scr.X, scr.Y, SnapToGridPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter,
                    SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh);
            }

            /// <summary>
            /// A grid snap for a moved point: the grid point, but along the grid plane's normal axis
            /// (0 X, 1 Y, 2 Z; -1 none) the point keeps its own coordinate.
            /// </summary>
            public static Vector3 ComputeSnapPoint(Vector3 originalPt, Vector3 gridPt, int planeNormalIndex)
            {
                Vector3 result = gridPt;
                if (planeNormalIndex == 0)
                {
                    result.X = originalPt.X;
                }
                else if (planeNormalIndex == 1)
                {
                    result.Y = originalPt.Y;
                }
                else if (planeNormalIndex == 2)
                {
                    result.Z = originalPt.Z;
                }
                return result;
            }

            /// <summary>
            /// Slides the unit's vertices with the manipulator: each vertex goes where the line
            /// through its start position along the start up direction meets the plane through the
            /// current centre with the current up direction, plus its recorded offset.
            /// </summary>
            public void SubobjectsTransformSlide(SelectionUnit unit, ArrayList verts)
            {
                if (unit.arVertexTransformSlideInfo == null || unit.arVertexTransformSlideInfo.Count != verts.Count)
                {
                    return;
                }
                Matrix m = Matrix.Invert(unit.component.frame.CombinedTransformationMatrix);
                Vector3 vCenterPos = Vector3.TransformCoordinate(Vector3.Zero, matTransformShadow);
                Vector3 vCenterUp = Vector3.TransformNormal(new Vector3(0, 1.0f, 0), matTransformShadow);
                Vector3 vUp = Vector3.TransformNormal(new Vector3(0, 1.0f, 0), matTransformIni);
                for (int i = 0; i < verts.Count; i++)
                {
                    TransformSlideInfo info = (TransformSlideInfo)unit.arVertexTransformSlideInfo[i];
                    if (!info.isValid)
                    {
                        continue;
                    }
                    Vertex v = (Vertex)verts[i];
                    if (unit.component.Subdivided)
                    {
                        v = Vertex.GetTopSubParentVertex(v);
                        if (v == null)
                        {
                            continue;
                        }
                    }
                    Vector3 vIntersect;
                    if (My3DUtil.GetLineIntersectionPointOnPlane(info.vPosIni, vUp, vCenterPos, vCenterUp, out vIntersect))
                    {
                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(vIntersect + info.vOffset, m);
                    }
                    Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                }
            }


            #region dragging the manipulator

            /// <summary>What a left drag on the manipulator does: 0 nothing, 1 move along the picked axis or plane, 2 turn about the picked ring, 3 scale along the picked axes.</summary>
            private int dragMode;
            private System.Drawing.Point dragPrevPt;
            /// <summary>The drag changed the selection, or its undo key came from the caller: the key is confirmed on release.</summary>
            private bool dragKeyKept;

            /// <summary>The manipulator the bottom bar shows: move, rotate or scale; the universal one moves and rotates.</summary>
            private bool MoveGizmoOn { get { return modellingControlBottomBar == null || modellingControlBottomBar.cbxMove.Checked || modellingControlBottomBar.cbxUM.Checked; } }
            private bool RotateGizmoOn { get { return modellingControlBottomBar != null && (modellingControlBottomBar.cbxRotate.Checked || modellingControlBottomBar.cbxUM.Checked); } }
            private bool ScaleGizmoOn { get { return modellingControlBottomBar != null && modellingControlBottomBar.cbxScale.Checked; } }

            /// <summary>
            /// Picks the axis, plane or ring of the shown manipulator under the cursor; the manipulator
            /// is highlighted while one is. With no tool open the manipulator first goes to the selection
            /// (a tool places it itself); with nothing selected, or the manipulator hidden, nothing is picked.
            /// Returns whether a part is picked.
            /// </summary>
            public bool HighlightGizmo(int x, int y)
            {
                gizmoHighlighted = false;
                motionGismo.selectedAxisIndex1 = motionGismo.selectedAxisIndex2 = motionGismo.selectedAxisIndex3 = -1;
                scaleGismo.selectedAxisIndex1 = scaleGismo.selectedAxisIndex2 = scaleGismo.selectedAxisIndex3 = -1;
                rotationGismo.selectedAxisIndex = -1;
                if (modelDesigner.ManipulatorVisibleToggleDisabled || SelectionWorldPoints().Count == 0)
                {
                    return false;
                }
                if (modelDesigner.currentOperation == null)
                {
                    Update();
                }
                if (ScaleGizmoOn)
                {
                    scaleGismo.Update(matTransform);
                    scaleGismo.FindSelectedAxes(x, y);
                    return gizmoHighlighted = scaleGismo.selectedAxisIndex1 >= 0;
                }
                if (MoveGizmoOn)
                {
                    motionGismo.Update(matTransform);
                    motionGismo.FindSelectedAxes(x, y);
                    gizmoHighlighted = motionGismo.selectedAxisIndex1 >= 0;
                }
                if (!gizmoHighlighted && RotateGizmoOn)
                {
                    rotationGismo.Update(matTransform);
                    rotationGismo.FindSelectedAxisToRotate(x, y, MoveGizmoOn);
                    gizmoHighlighted = rotationGismo.selectedAxisIndex >= 0;
                }
                return gizmoHighlighted;
            }

            /// <summary>The device the gizmos last took (each viewport draws with its own).</summary>
            private SlimDX.Direct3D9.Device gizmoDevice;

            /// <summary>Draws the manipulator the bottom bar shows at the manipulator's frame, its picked part highlighted.</summary>
            public void RenderGizmo()
            {
                if (modelDesigner.ManipulatorVisibleToggleDisabled || SelectionWorldPoints().Count == 0)
                {
                    return;
                }
                if (gizmoDevice != graphicWindow.device)
                {
                    gizmoDevice = graphicWindow.device;
                    motionGismo.InitializeDeviceObjects(gizmoDevice);
                    rotationGismo.InitializeDeviceObjects(gizmoDevice);
                    scaleGismo.InitializeDeviceObjects(gizmoDevice);
                }
                if (ScaleGizmoOn)
                {
                    scaleGismo.Update(matTransform);
                    scaleGismo.Render();
                    return;
                }
                if (MoveGizmoOn)
                {
                    motionGismo.Update(matTransform);
                    motionGismo.Render();
                }
                if (RotateGizmoOn)
                {
                    rotationGismo.Update(matTransform);
                    rotationGismo.Render();
                }
            }

            /// <summary>
            /// A left press on the highlighted manipulator starts a drag of the part picked: the scale
            /// handles scale the selection, the move axes move it, the rings turn it. The undo key of
            /// the selection is opened here unless the caller already made one.
            /// </summary>
            public void OnMouseDownCore(object sender, System.Windows.Forms.MouseEventArgs e, bool keyAlreadyCreated)
            {
                if (e.Button != System.Windows.Forms.MouseButtons.Left || !gizmoHighlighted)
                {
                    return;
                }
                if (ScaleGizmoOn && scaleGismo.selectedAxisIndex1 >= 0)
                {
                    scaleGismo.IsActing = true;
                    dragMode = 3;
                }
                else if (MoveGizmoOn && motionGismo.selectedAxisIndex1 >= 0)
                {
                    ResetMoveGizmoTransformationStartData();
                    dragMode = 1;
                }
                else if (RotateGizmoOn && rotationGismo.selectedAxisIndex >= 0)
                {
                    rotationGismo.Activate(matTransform);
                    dragMode = 2;
                }
                else
                {
                    return;
                }
                if (!keyAlreadyCreated)
                {
                    CreateSelectionPositionKey();
                }
                dragKeyKept = keyAlreadyCreated;
                gizmoActivated = true;
                dragPrevPt = new System.Drawing.Point(e.X, e.Y);
            }

            /// <summary>
            /// With no button down, highlights the manipulator part under the cursor; during a drag,
            /// applies the drag since the last move to the selection and the manipulator.
            /// </summary>
            public void OnMouseMoveCore(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                if (!gizmoActivated && e.Button == System.Windows.Forms.MouseButtons.None)
                {
                    HighlightGizmo(e.X, e.Y);
                    return;
                }
                if (!gizmoActivated || dragMode == 0 || e.Button != System.Windows.Forms.MouseButtons.Left)
                {
                    return;
                }
                Vector2 moved = new Vector2(e.X - dragPrevPt.X, e.Y - dragPrevPt.Y);
                if (moved == Vector2.Zero)
                {
                    return;
                }
                Matrix frame = My3DUtil.NormalizeMatrix(matTransform);
                if (dragMode == 2)
                {
                    float angle = rotationGismo.OnGismoRotate(moved, false);
                    if (angle != 0f)
                    {
                        RotateSelectionsAboutManipulator(rotationGismo.selectedAxisIndex, angle);
                        dragKeyKept = true;
                    }
                }
                else if (dragMode == 3)
                {
                    Vector3 sd = scaleGismo.OnMouseEffectiveMove(dragPrevPt, new System.Drawing.Point(e.X, e.Y));
                    if (sd != Vector3.Zero)
                    {
                        TransformSelections(Matrix.Invert(frame) * Matrix.Scaling(sd + new Vector3(1, 1, 1)) * frame);
                        dragKeyKept = true;
                    }
                }
                else
                {
                    Vector3 vMoved = motionGismo.OnGismoMove(moved);
                    if (vMoved != Vector3.Zero)
                    {
                        MoveSelections(vMoved);
                        MoveManipulator(vMoved);
                        dragKeyKept = true;
                    }
                }
                dragPrevPt = new System.Drawing.Point(e.X, e.Y);
                graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// Ends a manipulator drag: the undo key is confirmed when the drag changed the selection
            /// (or the caller opened it), else dropped. A release without a drag leaves the selection
            /// to the caller, which may clear it (canClearSelection).
            /// </summary>
            public void OnMouseUpCore(object sender, System.Windows.Forms.MouseEventArgs e, bool canClearSelection)
            {
                if (!gizmoActivated)
                {
                    return;
                }
                rotationGismo.IsActing = false;
                if (dragMode == 3)
                {
                    scaleGismo.IsActing = false;
                }
                if (dragKeyKept)
                {
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                }
                else
                {
                    modelDesigner.undoRedoManager.ClearTemporaryKey();
                }
                gizmoActivated = false;
                dragMode = 0;
                matTransformShadow = matTransform;
                modelDesigner.changeFlags.transformChanged = true;
                ShowSelectionValues();
                graphicWindow.UpdateAllViews();
            }

            /// <summary>Moves the selection by a world-space offset.</summary>
            private void MoveSelections(Vector3 vMoved)
            {
                TransformSelections(Matrix.Translation(vMoved));
            }

            /// <summary>
            /// One step of a tweak drag on the selection: style 0 moves it by the cursor's world
            /// move vMoved, 1 turns it about the view axis through the manipulator a degree per
            /// pixel of dx, 2 scales it about the manipulator a percent per pixel of dx; normalMove
            /// moves each vertex amount along its normal, slide moves it along the edge nearest
            /// the direction of vMoved.
            /// </summary>
            public void TweakSelections(int transformStyle, bool normalMove, bool slide, Vector3 vMoved, int dx, float amount)
            {
                Vector3 center = ManipulatorPosition;
                AbstractGraphicWindow.PresentTarget target = graphicWindow.selectedPresentTarget;
                if (normalMove)
                {
                    TransformSelections(Matrix.Identity, delegate (BaseVertex v, Vector3 pos) { return pos + amount * My3DUtil.NormalizeVector3(Vector3.TransformNormal(BaseVertex.GetAverageNormal(v, false), v.component.frame.CombinedTransformationMatrix)); });
                }
                else if (slide)
                {
                    TransformSelections(Matrix.Identity, delegate (BaseVertex v, Vector3 pos)
                    {
                        Vector3 best = Vector3.Zero;
                        foreach (BaseEdge e in BaseVertex.GetAllEdges(v))
                        {
                            BaseVertex other = BaseEdge.GetVertA(e) == v ? BaseEdge.GetVertB(e) : BaseEdge.GetVertA(e);
                            Vector3 dir = My3DUtil.NormalizeVector3(BaseVertex.ComputeWorldPosition(other) - pos);
                            if (Vector3.Dot(dir, vMoved) > Vector3.Dot(best, vMoved))
                            {
                                best = dir;
                            }
                        }
                        return pos + Vector3.Dot(best, vMoved) * best;
                    });
                }
                else if (transformStyle == 1 || transformStyle == 2)
                {
                    float s = Math.Max(0.01f, 1f + dx * 0.01f);
                    TransformSelections(Matrix.Translation(-center) * (transformStyle == 1 ? Matrix.RotationAxis(My3DUtil.NormalizeVector3(target.vEyeLookAtPt - target.vEyePt), dx * (float)Math.PI / 180f)
                        : Matrix.Scaling(s, s, s)) * Matrix.Translation(center));
                }
                else
                {
                    MoveSelections(vMoved);
                    MoveManipulator(vMoved);
                }
                graphicWindow.UpdateAllViews();
            }

            /// <summary>Turns the selection and the manipulator by angle about an axis (0 X, 1 Y, 2 Z) of the manipulator, through its position.</summary>
            private void RotateSelectionsAboutManipulator(int axis, float angle)
            {
                Vector3 c = ManipulatorPosition;
                Vector3 dir = ManipulatorAxis(axis);
                if (dir.Length() < 1e-12f)
                {
                    return;
                }
                TransformSelections(Matrix.Translation(-c) * Matrix.RotationAxis(dir, angle) * Matrix.Translation(c));
                RotateManipulator(axis, angle, matTransform);
            }

            /// <summary>
            /// Applies a world-space transform to the selection: to the selected objects in object
            /// mode, else to the vertices the element selection covers (a soft-selected vertex in
            /// part, by its weight), their mirrors following.
            /// </summary>
            public void TransformSelections(Matrix m, Func<BaseVertex, Vector3, Vector3> map = null)
            {
                if (modelDesigner.currentObjectMode == ObjectMode.body)
                {
                    foreach (CharacterHolder ch in modelDesigner.AllSelectedCharacters)
                    {
                        // an instance has no character: its own base matrix places it
                        if (ch.isInstance)
                            ch.instanceBaseMatrix = ch.instanceBaseMatrix * m;
                        else
                            ch.CharacterObject.BaseMatrix = ch.CharacterObject.BaseMatrix * m;
                        ch.modified = true;
                    }
                }
                else
                {
                    bool weighted = modelDesigner.currentObjectMode == ObjectMode.vertex;
                    foreach (Component mesh in SelectionMeshes())
                    {
                        ArrayList verts = SelectionVertices(mesh, true);
                        if (verts.Count == 0)
                        {
                            continue;
                        }
                        modelDesigner.ApplyVertexMapping(mesh, verts, map ?? delegate (BaseVertex v, Vector3 p)
                        {
                            Vector3 q = Vector3.TransformCoordinate(p, m);
                            return weighted ? Vector3.Lerp(p, q, ((Vertex)v).weight) : q;
                        });
                        mesh.characterHolder.ComputeProfileData();
                    }
                }
                modelDesigner.changeFlags.transformChanged = true;
            }

            #endregion

            public partial class SelectionHolder
            {
                /// <summary>Puts back the normals recorded by SetVertexNormalsRestoreData on the transformed meshes.</summary>
                public void RestoreNormals()
                {
                    foreach (Component c in transformManager.normalsRestoreComponents)
                    {
                        BaseComponent.ApplyVertexSmoothGroupInfoRecord(c, transformManager.modelDesigner.IsSymmetryFlagOn);
                    }
                }
            }
        }
    }
}
