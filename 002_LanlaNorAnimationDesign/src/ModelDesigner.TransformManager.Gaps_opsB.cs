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
            /// The selected vertices as the undo manager's vertex position record takes them:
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
                        Component level = c.Subdivided ? (Component)c.baseMeshComponent : c;
                        ArrayList verts = new ArrayList();
                        foreach (BaseVertex v in c.ar_Vertexs)
                        {
                            if (v is Vertex && ((Vertex)v).weight != 0)
                            {
                                Vertex t = c.Subdivided ? Vertex.GetTopSubParentVertex((Vertex)v) : (Vertex)v;
                                if (t != null && !verts.Contains(t))
                                {
                                    verts.Add(t);
                                }
                            }
                        }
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

            /// <summary>Opens the temporary undo key of the selected vertices' positions.</summary>
            public void CreateSelectionPositionKey()
            {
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

            /// <summary>What a left drag on the manipulator does: 0 nothing, 1 move along the picked axis, 2 turn about the picked ring.</summary>
            private int dragMode;
            private System.Drawing.Point dragPrevPt;

            /// <summary>
            /// A left press on the highlighted manipulator starts a drag: the picked ring turns the
            /// selection, otherwise the picked move axis moves it. The undo key of the positions is
            /// opened here unless the caller already made one.
            /// </summary>
            public void OnMouseDownCore(object sender, System.Windows.Forms.MouseEventArgs e, bool keyAlreadyCreated)
            {
                if (e.Button != System.Windows.Forms.MouseButtons.Left || !gizmoHighlighted)
                {
                    return;
                }
                if (rotationGismo != null && rotationGismo.selectedAxisIndex >= 0)
                {
                    rotationGismo.Activate(matTransform);
                    dragMode = 2;
                }
                else if (motionGismo != null && motionGismo.selectedAxisIndex1 >= 0)
                {
                    ResetMoveGizmoTransformationStartData();
                    dragMode = 1;
                }
                else
                {
                    return;
                }
                if (!keyAlreadyCreated)
                {
                    CreateSelectionPositionKey();
                }
                SetVertexNormalsRestoreData();
                gizmoActivated = true;
                dragPrevPt = new System.Drawing.Point(e.X, e.Y);
            }

            /// <summary>Applies the drag since the last move to the selection and the manipulator.</summary>
            public void OnMouseMoveCore(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                if (!gizmoActivated || dragMode == 0 || e.Button != System.Windows.Forms.MouseButtons.Left)
                {
                    return;
                }
                Vector2 moved = new Vector2(e.X - dragPrevPt.X, e.Y - dragPrevPt.Y);
                if (dragMode == 2)
                {
                    float angle = rotationGismo.OnGismoRotate(moved, false);
                    if (angle != 0f)
                    {
                        int axis = rotationGismo.selectedAxisIndex;
                        RotateSelections(axis, angle, matTransform);
                        RotateManipulator(axis, angle, matTransform);
                    }
                }
                else
                {
                    int axis = motionGismo.selectedAxisIndex1;
                    Vector3 dir = axis == 0 ? new Vector3(matTransform.M11, matTransform.M12, matTransform.M13)
                        : axis == 1 ? new Vector3(matTransform.M21, matTransform.M22, matTransform.M23)
                        : new Vector3(matTransform.M31, matTransform.M32, matTransform.M33);
                    dir = My3DUtil.NormalizeVector3(dir);
                    var clerk = graphicWindow.selectedPresentTarget.cursorClerk;
                    Vector3 wPrev = clerk.GetCursorPtInWorldSpace(dragPrevPt.X, dragPrevPt.Y);
                    Vector3 wNow = clerk.GetCursorPtInWorldSpace(e.X, e.Y);
                    Vector3 vMoved = Vector3.Dot(wNow - wPrev, dir) * dir;
                    if (vMoved != Vector3.Zero)
                    {
                        MoveSelections(vMoved);
                        MoveManipulator(vMoved);
                    }
                }
                dragPrevPt = new System.Drawing.Point(e.X, e.Y);
                graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// Ends a manipulator drag: the normals recorded at the press are put back and the
            /// position key is confirmed. A release without a drag leaves the selection to the
            /// caller, which may clear it (canClearSelection).
            /// </summary>
            public void OnMouseUpCore(object sender, System.Windows.Forms.MouseEventArgs e, bool canClearSelection)
            {
                if (!gizmoActivated)
                {
                    return;
                }
                if (vertexSelection != null)
                {
                    vertexSelection.RestoreNormals();
                }
                if (rotationGismo != null)
                {
                    rotationGismo.IsActing = false;
                }
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                gizmoActivated = false;
                dragMode = 0;
                UpdateManualTransform(matTransform);
                modelDesigner.changeFlags.transformChanged = true;
                graphicWindow.UpdateAllViews();
            }

            /// <summary>Moves the selected vertices by a world-space offset (one side of each mirror pair, the other following).</summary>
            private void MoveSelections(Vector3 vMoved)
            {
                TransformSelections(delegate (Vertex v, Vector3 pos) { return pos + vMoved; });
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
                    TransformSelections(delegate (Vertex v, Vector3 pos) { return pos + amount * My3DUtil.NormalizeVector3(Vector3.TransformNormal(BaseVertex.GetAverageNormal(v, false), v.component.frame.CombinedTransformationMatrix)); });
                }
                else if (slide)
                {
                    TransformSelections(delegate (Vertex v, Vector3 pos)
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
                    Matrix m = Matrix.Translation(-center) * (transformStyle == 1 ? Matrix.RotationAxis(My3DUtil.NormalizeVector3(target.vEyeLookAtPt - target.vEyePt), dx * (float)Math.PI / 180f)
                        : Matrix.Scaling(s, s, s)) * Matrix.Translation(center);
                    TransformSelections(delegate (Vertex v, Vector3 pos) { return Vector3.TransformCoordinate(pos, m); });
                }
                else
                {
                    MoveSelections(vMoved);
                    MoveManipulator(vMoved);
                }
                graphicWindow.UpdateAllViews();
            }

            /// <summary>Puts each selected vertex (one side of each mirror pair, the other following) at the world position newPos gives for it and its world position.</summary>
            private void TransformSelections(Func<Vertex, Vector3, Vector3> newPos)
            {
                foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
                {
                    foreach (SelectionUnit unit in BuildSelectionUnits(ch))
                    {
                        Component c = unit.component;
                        bool symmetry = modelDesigner.IsSymmetryFlagOn && c.symmetryAxis != -1;
                        ArrayList verts = symmetry ? unit.verticesSymmetryA : unit.vertices;
                        ArrayList moved = new ArrayList();
                        foreach (Vertex v in verts)
                        {
                            Vertex t = c.Subdivided ? Vertex.GetTopSubParentVertex(v) : v;
                            if (t == null || moved.Contains(t))
                            {
                                continue;
                            }
                            moved.Add(t);
                            Matrix frame = t.component.frame.CombinedTransformationMatrix;
                            Vector3 world = Vector3.TransformCoordinate(t.component.ar_VertexGeometryInfos[t.vertexIndexInArray].vPos_XXX, frame);
                            t.component.ar_VertexGeometryInfos[t.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(newPos(t, world), Matrix.Invert(frame));
                            if (symmetry)
                            {
                                Util.UpdateSymmetricalVertexPosition(t, t.component.ar_VertexGeometryInfos[t.vertexIndexInArray].vPos_XXX);
                            }
                        }
                        Component mesh = (Component)c.baseMeshComponent;
                        mesh.changeFlags.transformed = true;
                        mesh.UpdateMesh();
                        if (mesh.subdivisionComponent != null)
                        {
                            Component.SubDivideComponent(mesh, mesh.subdivisionLevel);
                        }
                    }
                }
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
