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
