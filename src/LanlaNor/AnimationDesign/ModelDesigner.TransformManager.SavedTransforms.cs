using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class TransformManager
        {
            public ModelDesigner modelDesigner;
            public AnimationDesignGraphicWindow graphicWindow;
            public ModellingControlBottomBar modellingControlBottomBar;
            public ManipulationInputControl manipulationInputControl;

            public MotionGismo motionGismo;
            public RotationGismo rotationGismo;
            public ScaleGismo scaleGismo;

            /// <summary>The manipulator's frame: selections are moved, rotated and scaled in it.</summary>
            private Matrix matTransform = Matrix.Identity;
            /// <summary>The frame when the current drag started, and the one trailing the selection during it.</summary>
            public Matrix matTransformIni = Matrix.Identity;
            public Matrix matTransformShadow = Matrix.Identity;
            public ReferenceMatrix matTransformSaved;
            public ReferenceMatrix matTransformSavedForAligning;
            public ReferenceMatrix refCharacterDummyPivotMat;
            /// <summary>Frames stored by SaveTransformToList, read back one after another by LoadTransformList; listed with their names in the Transform List panel.</summary>
            private ArrayList savedTransforms = new ArrayList();
            private ArrayList savedTransformNames = new ArrayList();
            private int savedTransformIndex = -1;
            /// <summary>Workplane frames stored in the panel's Workplane List, with their names.</summary>
            private ArrayList savedWorkplanes = new ArrayList();
            private ArrayList savedWorkplaneNames = new ArrayList();

            public bool gizmoHighlighted;
            public bool gizmoActivated;
            public bool updateAllViewsOnTransforming;
            public bool selectionBasedOnVertexOnly;
            public bool UsingSavedManualTransform;
            public bool UseSavedTransformOrWorkplaneForInput;
            public bool EdgeConstraintOn;
            public bool isSubobjectTransformSlide;
            public bool IsInTweakTransformMode;
            public bool SnapToGridPlane;
            public ReferenceVector3 prevSnapPt;
            public string objectScaleX = "1", objectScaleY = "1", objectScaleZ = "1";

            /// <summary>Vertices snapping ignores while they are being moved themselves.</summary>
            public static ArrayList excludeSnappingVertices = new ArrayList();
            /// <summary>Spline points and objects snapping ignores.</summary>
            public static ArrayList excludeSnappingObjects = new ArrayList();

            public TransformManager(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
                this.graphicWindow = modelDesigner.graphicWindow;
                this.motionGismo = new MotionGismo(this.graphicWindow);
                this.rotationGismo = new RotationGismo(this.graphicWindow);
                this.scaleGismo = new ScaleGismo(this.graphicWindow);
                this.pivotGismo = new MotionGismo(this.graphicWindow) { IsForObjectPivotDisplay = true };
            }

            public Matrix MatTransform
            {
                get { return matTransform; }
                set { matTransform = value; }
            }

            public bool GizmoHighlighted
            {
                get { return gizmoHighlighted; }
            }

            /// <summary>An axis or plane of the move gizmo is under the cursor.</summary>
            public bool MotionGismoHighlited
            {
                get { return gizmoHighlighted && motionGismo != null && motionGismo.selectedFrame != null; }
            }

            public bool SnapToGridPoint { get { return modellingControlBottomBar.cbxSnapToGridPoint.Checked; } }
            public bool SnapToGridLine { get { return modellingControlBottomBar.cbxSnapToGridLine.Checked; } }
            public bool SnapToVertex { get { return modellingControlBottomBar.cbxSnapToVertex.Checked; } }
            public bool SnapToEdge { get { return modellingControlBottomBar.cbxSnapToEdge.Checked; } }
            public bool SnapToEdgeMidPoint { get { return modellingControlBottomBar.cbxSnapToEdgeMidPt.Checked; } }
            public bool SnapToFace { get { return modellingControlBottomBar.cbxSnapToFace.Checked; } }
            public bool SnapToPolyCenter { get { return modellingControlBottomBar.cbxSnapToPolyCenter.Checked; } }
            public bool SnapToSpline { get { return modellingControlBottomBar.cbxSnapToSpline.Checked; } }
            public bool SnapToObject { get { return modellingControlBottomBar.cbxSnapToObject.Checked; } }
            public bool SnapToMesh { get { return modellingControlBottomBar.cbxSnapToMesh.Checked; } }

            /// <summary>The manipulator is placed and oriented by the selection (the "Selection" radio buttons).</summary>
            public bool SelectionSpace
            {
                get { return modellingControlBottomBar.rdbSelectionPos.Checked || modellingControlBottomBar.rdbSelectionOri.Checked; }
            }

            public bool ParentSpace
            {
                get { return modellingControlBottomBar.rdbParentPos.Checked || modellingControlBottomBar.rdbParentOri.Checked; }
            }

            public bool ManipulatorPositionGoesWithSelectionInManualMode
            {
                get { return modellingControlBottomBar.rdbSelectionPos.Checked; }
            }

            public bool ManipulatorOrientationGoesWithSelectionInManualMode
            {
                get { return modellingControlBottomBar.rdbSelectionOri.Checked; }
            }

            public Matrix GetWorldMatrix()
            {
                return matTransform;
            }

            public void ToggleUseWorkplaneAsInputSpace()
            {
                UseSavedTransformOrWorkplaneForInput = !UseSavedTransformOrWorkplaneForInput;
            }

            #region saved transforms

            public void SaveTransform()
            {
                matTransformSaved = new ReferenceMatrix(matTransform);
                matTransformSavedForAligning = new ReferenceMatrix(matTransform);
            }

            public void SaveTransformToList()
            {
                SaveTransformToList(false, false);
            }

            /// <summary>
            /// Adds a frame under a new name: the manipulator's, the selection's (the current
            /// object's placement in object mode, else the manipulator moved to the selection's
            /// centre) or the workplane's.
            /// </summary>
            public void SaveTransformToList(bool selected, bool workplaneMatrix)
            {
                Matrix mat = matTransform;
                if (workplaneMatrix)
                {
                    mat = graphicWindow.workPlane.matrix;
                }
                else if (selected && modelDesigner.currentObjectMode == ObjectMode.body && modelDesigner.characterCurrent != null)
                {
                    mat = modelDesigner.characterCurrent.CharacterObject.BaseMatrix;
                }
                else if (selected)
                {
                    Vector3 center = GetSelectionBoundingCenterCenter();
                    mat.M41 = center.X; mat.M42 = center.Y; mat.M43 = center.Z;
                }
                savedTransforms.Add(new ReferenceMatrix(mat));
                savedTransformNames.Add(My3DUtil.GetUniqueName(savedTransformNames, "Transform"));
                savedTransformIndex = savedTransforms.Count - 1;
                modelDesigner.mainForm.transformListControl.UpdateList(savedTransformNames, new ArrayList(new object[savedTransforms.Count]), savedTransformIndex);
            }

            /// <summary>
            /// The panel's selection of saved frames becomes the saved transform: one frame, or two
            /// blended by interpolationValue; none clears it.
            /// </summary>
            public void SetSelectedMatrixFromList(ArrayList selectedIndices, float interpolationValue)
            {
                matTransformSaved = null;
                if (selectedIndices.Count == 1)
                {
                    matTransformSaved = (ReferenceMatrix)savedTransforms[(int)selectedIndices[0]];
                }
                else if (selectedIndices.Count >= 2)
                {
                    matTransformSaved = new ReferenceMatrix(Character.InterpolateMatrices(((ReferenceMatrix)savedTransforms[(int)selectedIndices[0]]).matrix,
                        ((ReferenceMatrix)savedTransforms[(int)selectedIndices[1]]).matrix, interpolationValue));
                }
                matTransformSavedForAligning = matTransformSaved;
                graphicWindow.UpdateAllViews();
            }

            public void RenameSavedTransform(string name, int index)
            {
                savedTransformNames[index] = name;
                modelDesigner.mainForm.transformListControl.UpdateList(savedTransformNames, new ArrayList(new object[savedTransforms.Count]), index);
            }

            public void DeleteSavedTransforms(ArrayList selectedIndices)
            {
                ArrayList indices = new ArrayList(selectedIndices);
                indices.Sort();
                for (int i = indices.Count - 1; i >= 0; i--)
                {
                    savedTransforms.RemoveAt((int)indices[i]);
                    savedTransformNames.RemoveAt((int)indices[i]);
                }
                savedTransformIndex = savedTransforms.Count - 1;
                modelDesigner.mainForm.transformListControl.UpdateList(savedTransformNames, new ArrayList(new object[savedTransforms.Count]), -1);
            }

            /// <summary>
            /// Brings the selection onto the saved transform as one undo step: the selected objects
            /// take it as their placement in object mode; otherwise the selected vertices move with
            /// the manipulator from its frame onto it.
            /// </summary>
            public void AlignSelectionToSavedTransform()
            {
                if (matTransformSavedForAligning == null || modelDesigner.UIProcessBlocked)
                {
                    return;
                }
                Matrix target = matTransformSavedForAligning.matrix;
                if (modelDesigner.currentObjectMode == ObjectMode.body)
                {
                    ArrayList chs = modelDesigner.AllSelectedCharacters;
                    modelDesigner.undoRedoManager.CreateTemperaryCharacterManipulationKey("Align to saved transform", chs);
                    foreach (CharacterHolder ch in chs)
                    {
                        modelDesigner.ChangeCharacterBaseMatrix(ch, target, false, false, false);
                        ch.ComputeProfileData();
                    }
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                }
                else
                {
                    Matrix move = Matrix.Invert(matTransform) * target;
                    modelDesigner.TransformSelectedVertices("Align to saved transform", delegate (Component mesh, ArrayList verts) { return delegate (BaseVertex v, Vector3 p) { return Vector3.TransformCoordinate(p, move); }; });
                    UpdateManualTransform(target);
                }
                graphicWindow.UpdateAllViews();
            }

            public void SaveWorkplaneToList()
            {
                savedWorkplanes.Add(new ReferenceMatrix(graphicWindow.workPlane.matrix));
                savedWorkplaneNames.Add(My3DUtil.GetUniqueName(savedWorkplaneNames, "Workplane"));
                modelDesigner.mainForm.transformListControl.UpdateWorkplaneList(savedWorkplaneNames, savedWorkplanes.Count - 1);
            }

            public void RenameSavedWorkplane(string name, int index)
            {
                savedWorkplaneNames[index] = name;
                modelDesigner.mainForm.transformListControl.UpdateWorkplaneList(savedWorkplaneNames, index);
            }

            public void DeleteSavedWorkplanes(ArrayList selectedIndices)
            {
                ArrayList indices = new ArrayList(selectedIndices);
                indices.Sort();
                for (int i = indices.Count - 1; i >= 0; i--)
                {
                    savedWorkplanes.RemoveAt((int)indices[i]);
                    savedWorkplaneNames.RemoveAt((int)indices[i]);
                }
                modelDesigner.mainForm.transformListControl.UpdateWorkplaneList(savedWorkplaneNames, -1);
            }

            /// <summary>Puts the workplane back on a saved one, as one undo step.</summary>
            public void RestoreSavedWorkplane(int index)
            {
                modelDesigner.undoRedoManager.CreateTemproraryWorkplaneKey("Restore workplane");
                graphicWindow.workPlane.AssignMatrix(((ReferenceMatrix)savedWorkplanes[index]).matrix);
                graphicWindow.workPlane.matrixChanged = true;
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                graphicWindow.UpdateAllViews();
            }

            /// <summary>Hands the Transform List panel's buttons and lists to the saved transforms and workplanes.</summary>
            public void HookTransformList()
            {
                TransformListControl tlc = modelDesigner.mainForm.transformListControl;
                tlc.saveTransform = SaveTransformToList;
                tlc.setSelectedMatrixFromList = SetSelectedMatrixFromList;
                tlc.renameTransform = RenameSavedTransform;
                tlc.deleteTransforms = DeleteSavedTransforms;
                tlc.performTransformAligning = AlignSelectionToSavedTransform;
                tlc.saveWorkplane = SaveWorkplaneToList;
                tlc.renameWorkplane = RenameSavedWorkplane;
                tlc.deleteWorkplanes = DeleteSavedWorkplanes;
                tlc.restoreWorkplane = RestoreSavedWorkplane;
            }

            /// <summary>Makes the next frame of the list the saved one, going round.</summary>
            public void LoadTransformList()
            {
                if (savedTransforms.Count == 0)
                    return;
                savedTransformIndex = (savedTransformIndex + 1) % savedTransforms.Count;
                matTransformSaved = (ReferenceMatrix)savedTransforms[savedTransformIndex];
                matTransformSavedForAligning = matTransformSaved;
            }

            public void AlignToSavedTransform()
            {
                if (matTransformSavedForAligning != null)
                    UpdateManualTransform(matTransformSavedForAligning.matrix);
            }

            /// <summary>Puts the manual manipulator at the frame: its position, its orientation, or both.</summary>
            public void AlignToTransform(Matrix mat, bool position, bool orientation)
            {
                Matrix result = matTransform;
                if (orientation)
                {
                    Vector3 pos = new Vector3(result.M41, result.M42, result.M43);
                    result = mat;
                    result.M41 = pos.X; result.M42 = pos.Y; result.M43 = pos.Z;
                }
                if (position)
                {
                    result.M41 = mat.M41; result.M42 = mat.M42; result.M43 = mat.M43;
                }
                UpdateManualTransform(result);
            }

            public void UpdateManualTransform(Matrix mat)
            {
                matTransform = mat;
                matTransformShadow = mat;
            }

            #endregion

            #region selection queries

            private IEnumerable SelectedMeshComponents()
            {
                foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
                    foreach (object o in ch.components)
                        if (o is Component)
                            yield return o;
            }

            public bool HasPolygonSelection()
            {
                foreach (Component c in SelectedMeshComponents())
                    foreach (BasePolygon p in c.ar_Polys)
                        if (p != null && p.selected)
                            return true;
                return false;
            }

            public bool HasEdgeSelection()
            {
                foreach (Component c in SelectedMeshComponents())
                    foreach (BaseEdge e in c.ar_Edges)
                        if (e != null && e.selected)
                            return true;
                return false;
            }

            /// <summary>Vertices are selected on their own, not as the corners of selected edges or polygons.</summary>
            public bool HasPureVertexSelection()
            {
                return vertexSelection != null && !HasEdgeSelection() && !HasPolygonSelection();
            }

            /// <summary>The editable meshes of the selected objects, the base mesh of a subdivided one.</summary>
            private IEnumerable SelectionMeshes()
            {
                Hashtable seen = new Hashtable();
                foreach (Component c in SelectedMeshComponents())
                {
                    Component mesh = c.Subdivided ? c.baseMeshComponent : c;
                    if (!c.Disabled && !seen.ContainsKey(mesh))
                    {
                        seen[mesh] = true;
                        yield return mesh;
                    }
                }
            }

            /// <summary>
            /// The vertices of one editable mesh that the element selection covers: the selected ones in
            /// vertex mode (with soft, the soft-selected ones too), else the corners of the selected edges
            /// or polygons.
            /// </summary>
            private ArrayList SelectionVertices(Component mesh, bool soft)
            {
                if (!soft || modelDesigner.currentObjectMode != ObjectMode.vertex)
                    return modelDesigner.GetSelectionVertices(mesh);
                ArrayList verts = new ArrayList();
                foreach (Vertex v in mesh.ar_Vertexs)
                    if (v != null && v.weight > 0f && !BaseVertex.IsHidden(v))
                        verts.Add(v);
                return verts;
            }

            /// <summary>World positions of an object: the vertices of its meshes, or its origin when it has none.</summary>
            internal static ArrayList ObjectWorldPoints(CharacterHolder ch)
            {
                ArrayList pts = new ArrayList();
                foreach (object o in ch.components)
                    if (o is Component && !((Component)o).Disabled)
                        foreach (BaseVertex v in ((Component)o).ar_Vertexs)
                            if (v != null)
                                pts.Add(v is InstanceVertex ? ((InstanceVertex)v).WorldPosition : BaseVertex.ComputeWorldPosition(v));
                if (pts.Count == 0)
                {
                    Matrix b = ch.CharacterObject.BaseMatrix;
                    pts.Add(new Vector3(b.M41, b.M42, b.M43));
                }
                return pts;
            }

            /// <summary>World positions of what the selection covers: the selected objects in object mode, else the selected elements.</summary>
            private ArrayList SelectionWorldPoints()
            {
                ArrayList pts = new ArrayList();
                if (modelDesigner.currentObjectMode == ObjectMode.body)
                {
                    foreach (CharacterHolder ch in modelDesigner.AllSelectedCharacters)
                        pts.AddRange(ObjectWorldPoints(ch));
                    return pts;
                }
                foreach (Component mesh in SelectionMeshes())
                    foreach (BaseVertex v in SelectionVertices(mesh, false))
                        pts.Add(BaseVertex.ComputeWorldPosition(v));
                return pts;
            }

            /// <summary>
            /// The bounds of world points along the axes of the orientation frame (its position left out),
            /// in that frame's coordinates; false when there are none.
            /// </summary>
            internal static bool GetBounds(ArrayList pts, Matrix orientation, out Vector3 min, out Vector3 max)
            {
                min = new Vector3(float.MaxValue);
                max = new Vector3(float.MinValue);
                orientation.M41 = orientation.M42 = orientation.M43 = 0;
                Matrix toFrame = Matrix.Invert(orientation);
                foreach (Vector3 p in pts)
                {
                    Vector3 w = Vector3.TransformNormal(p, toFrame);
                    min = new Vector3(Math.Min(min.X, w.X), Math.Min(min.Y, w.Y), Math.Min(min.Z, w.Z));
                    max = new Vector3(Math.Max(max.X, w.X), Math.Max(max.Y, w.Y), Math.Max(max.Z, w.Z));
                }
                return pts.Count > 0;
            }

            /// <summary>The center of the world-space bounding box of the selection (objects in object mode, else the selected elements).</summary>
            public Vector3 GetSelectionBoundingCenterCenter()
            {
                Vector3 min, max;
                if (!GetBounds(SelectionWorldPoints(), Matrix.Identity, out min, out max))
                    return new Vector3(matTransform.M41, matTransform.M42, matTransform.M43);
                return (min + max) * 0.5f;
            }

            #endregion

            /// <summary>Drops the selection holders, so the next transform builds them anew.</summary>
            public void Clear()
            {
                vertexSelection = null;
                edgeSelection = null;
                polySelection = null;
            }

            /// <summary>Forgets the snap point and exclusions left by the last transform.</summary>
            public void ClearOldInfo()
            {
                prevSnapPt = null;
                ClearExcludeSnappingObjects_Old();
                ClearExcludeSnappingObjects_New();
            }

            public void DeactivateGizmo()
            {
                gizmoActivated = false;
                gizmoHighlighted = false;
            }

            #region manipulator

            /// <summary>Manipulator position when the move gizmo's start data was last reset or read.</summary>
            private Vector3 moveGizmoPosPrev;

            private Vector3 ManipulatorPosition
            {
                get { return new Vector3(matTransform.M41, matTransform.M42, matTransform.M43); }
            }

            public void MoveManipulator(Vector3 vMoved)
            {
                matTransform = matTransform * Matrix.Translation(vMoved);
                matTransformShadow = matTransform;
            }

            /// <summary>Turns the manipulator about its own position, around axis spinAxis (0 = X, 1 = Y, 2 = Z) of rotationMat.</summary>
            public void RotateManipulator(int spinAxis, float spinAngle, Matrix rotationMat)
            {
                if (spinAxis < 0 || spinAxis > 2)
                    return;
                Vector3 axis = spinAxis == 0 ? new Vector3(rotationMat.M11, rotationMat.M12, rotationMat.M13)
                    : spinAxis == 1 ? new Vector3(rotationMat.M21, rotationMat.M22, rotationMat.M23)
                    : new Vector3(rotationMat.M31, rotationMat.M32, rotationMat.M33);
                if (axis.Length() < 1e-12f)
                    return;
                axis.Normalize();
                Vector3 pos = ManipulatorPosition;
                matTransform = matTransform * Matrix.Translation(-pos) * Matrix.RotationAxis(axis, spinAngle) * Matrix.Translation(pos);
                matTransformShadow = matTransform;
            }

            public void ResetMoveGizmoTransformationStartData()
            {
                moveGizmoPosPrev = ManipulatorPosition;
            }

            /// <summary>How far the move gizmo went since the last call (or reset).</summary>
            public Vector3 GetMoveFromMoveGizmoBetweenUpdates()
            {
                Vector3 pos = ManipulatorPosition;
                Vector3 move = pos - moveGizmoPosPrev;
                moveGizmoPosPrev = pos;
                return move;
            }

            #endregion

            /// <summary>
            /// The edge of vertex v whose line lies closest to moveDir (either way), for sliding the
            /// vertex along it: edgePt is the vertex position and edgeDir the unit edge direction, both
            /// in the component's space. edgeDir stays zero when the vertex has no edge or moveDir is zero.
            /// </summary>
            public void FindClosestEdge(BaseVertex v, Vector3 moveDir, out Vector3 edgePt, out Vector3 edgeDir)
            {
                edgePt = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                edgeDir = Vector3.Zero;
                if (moveDir.Length() < 1e-12f)
                    return;
                Vector3 dir = Vector3.Normalize(moveDir);
                float best = -1f;
                foreach (BaseEdge e in BaseVertex.GetEdgeArray(v))
                {
                    BaseVertex other = BaseEdge.GetVertA(e) == v ? BaseEdge.GetVertB(e) : BaseEdge.GetVertA(e);
                    Vector3 d = other.component.ar_VertexGeometryInfos[other.vertexIndexInArray].vPos_XXX - edgePt;
                    if (d.Length() < 1e-12f)
                        continue;
                    d = Vector3.Normalize(d);
                    float dot = Math.Abs(Vector3.Dot(d, dir));
                    if (dot > best)
                    {
                        best = dot;
                        edgeDir = d;
                    }
                }
            }

            /// <summary>The current object when it is selected, else the first selected one (null when none is).</summary>
            private CharacterHolder CurrentSelectedObject
            {
                get
                {
                    ArrayList chs = modelDesigner.AllSelectedCharacters;
                    return chs.Contains(modelDesigner.CharacterCurrent) ? modelDesigner.CharacterCurrent : chs.Count > 0 ? (CharacterHolder)chs[0] : null;
                }
            }

            /// <summary>
            /// Places the manipulator on the selection: at the centre of its bounds, turned as the
            /// world with world orientation, as the current object with local orientation, with
            /// selection orientation up along the normal of a vertex, edge or polygon selection (its other
            /// axes kept as near as can be to the manipulator's), else keeping its orientation. A manipulator in manual position stays where the user placed it.
            /// </summary>
            public void BuildSelectionsAndTransformatrix()
            {
                if (modellingControlBottomBar != null && modellingControlBottomBar.rdbManualPos.Checked)
                    return;
                Vector3 center = GetSelectionBoundingCenterCenter();
                Matrix m = modellingControlBottomBar != null && modellingControlBottomBar.rdbWorldOri.Checked ? Matrix.Identity : matTransform;
                if (modellingControlBottomBar != null && modellingControlBottomBar.rdbLocalOri.Checked && CurrentSelectedObject != null)
                    m = My3DUtil.NormalizeMatrix(CurrentSelectedObject.ObjectMatrix);
                if (modellingControlBottomBar != null && modellingControlBottomBar.rdbSelectionOri.Checked && modelDesigner.currentObjectMode != ObjectMode.body)
                {
                    Vector3 normal = Vector3.Zero;
                    foreach (Component mesh in SelectionMeshes())
                        normal += ModelDesigner.GetSelectionNormal(mesh, SelectionVertices(mesh, false));
                    if (normal != Vector3.Zero)
                        m = My3DUtil.BuildMatrixFromYAxis(normal, new ReferenceMatrix(m));
                }
                m.M41 = center.X;
                m.M42 = center.Y;
                m.M43 = center.Z;
                matTransform = m;
                matTransformIni = m;
                matTransformShadow = m;
            }

            /// <summary>Brings the manipulator up to date with the selection.</summary>
            public void Update()
            {
                BuildSelectionsAndTransformatrix();
            }

            #region snapping exclusions

            public void SetExcludeSnappingObjectsFromVertices(ArrayList vertices)
            {
                excludeSnappingVertices = new ArrayList(vertices);
            }

            public void SetExcludeSnappingObjectsFromSplineVertices(object splinePoint)
            {
                excludeSnappingObjects = new ArrayList();
                if (splinePoint != null)
                    excludeSnappingObjects.Add(splinePoint);
            }

            public void SetExcludeSnappingObjectsFromObjects(ArrayList objects)
            {
                excludeSnappingObjects = new ArrayList(objects);
            }

            public void ClearExcludeSnappingObjects_New()
            {
                excludeSnappingObjects = new ArrayList();
            }

            public void ClearExcludeSnappingObjects_Old()
            {
                excludeSnappingVertices = new ArrayList();
            }

            #endregion
        }
    }
}

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class TransformManager
        {
            /// <summary>The holders of the current vertex, edge and polygon selections, null where there is none.</summary>
            public SelectionHolder vertexSelection;
            public SelectionHolder edgeSelection;
            public SelectionHolder polySelection;

            public partial class SelectionHolder
            {
                /// <summary>Scaled positions at or beyond this distance from the origin are refused.</summary>
                private const float maxObjRadius = 1.0e7f;

                public TransformManager transformManager;

                public SelectionHolder(TransformManager transformManager)
                {
                    this.transformManager = transformManager;
                }

                private SelectionHolder vertexSelection { get { return transformManager.vertexSelection; } }
                private SelectionHolder edgeSelection { get { return transformManager.edgeSelection; } }
                private SelectionHolder polySelection { get { return transformManager.polySelection; } }
            }
        }
    }
}
