using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The polygon hinge tool, tied to its button and option panel. A left click on an edge of
    /// the selected polygons swings them out around that edge by the panel's angle: each segment
    /// extrudes them once and turns the new cap by its share of the angle, the twists and the
    /// scales, per polygon or per selection, all as one undo step. A change on the panel redoes
    /// the hinge just made with the new values.
    /// </summary>
    public class HingePolygonOp : BaseExtrudeOp
    {
        /// <summary>The hinge line (world) of the last hinge, and its undo step.</summary>
        private Vector3 hingePt;
        private Vector3 hingeDir;
        private ModelDesigner.UndoRedoManager.Record hingeRecord;

        HingeOperationCtrl Ctrl
        {
            get
            {
                return modelDesigner.mainForm.polygonModControl.hingeOperationCtrl;
            }
        }

        public HingePolygonOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.polygonModControl.cbxHinge, modelDesigner.mainForm.polygonModControl.hingeOperationCtrl)
        {
            gbxSettings = modelDesigner.mainForm.polygonModControl.hingeOperationCtrl.gbxParam;
            Ctrl.onExtrudStyleChanged += new HingeOperationCtrl.OnExtrudStyleChanged(this.OnExtrudStyleChanged);
        }

        protected override bool extrudeIndividualPolyInternal
        {
            get
            {
                return Ctrl.rdbIndividual.Checked;
            }
        }

        public override ArrayList GetOperationCueStrs()
        {
            ArrayList cues = base.GetOperationCueStrs();
            cues.Add("Hinge on edge<>LMB");
            return cues;
        }

        /// <summary>As the extrude tool: there is a selection when a selected editable mesh has a selected polygon.</summary>
        public override void SetSelectionState()
        {
            hasSelection = modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject
                && modelDesigner.transformManager.HasPolygonSelection();
        }

        public override void Exit()
        {
            hingeRecord = null;
            base.Exit();
        }

        /// <summary>A left press on an edge of a selected polygon hinges the selected polygons on it.</summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && hasSelection && !modelDesigner.UIProcessBlocked)
            {
                object item;
                modelDesigner.streamLineEngine.DetectItem(e.X, e.Y, 1, out item);
                Edge edge = item as Edge;
                if (edge != null && edge.component.subdivisionParentComponent != null)
                {
                    edge = Edge.GetTopSubParentEdge(edge);
                }
                if (edge != null && ((edge.GetPolyA() != null && edge.GetPolyA().selected) || (edge.GetPolyB() != null && edge.GetPolyB().selected)))
                {
                    Matrix mat = edge.component.frame.CombinedTransformationMatrix;
                    Vector3 a = Vector3.TransformCoordinate(edge.component.ar_VertexGeometryInfos[edge.GetVertA().vertexIndexInArray].vPos_XXX, mat);
                    Vector3 b = Vector3.TransformCoordinate(edge.component.ar_VertexGeometryInfos[edge.GetVertB().vertexIndexInArray].vPos_XXX, mat);
                    Hinge(a, My3DUtil.NormalizeVector3(b - a));
                }
            }
            base.OnMouseDown(sender, e);
        }

        /// <summary>The hinge just made, while it is the last undo step, is made again with the panel's new values.</summary>
        private void OnExtrudStyleChanged()
        {
            ModelDesigner.UndoRedoManager undoRedoManager = modelDesigner.undoRedoManager;
            if (hingeRecord != null && undoRedoManager.Position > -1 && undoRedoManager.Records[undoRedoManager.Position] == hingeRecord)
            {
                undoRedoManager.Undo();
                Hinge(hingePt, hingeDir);
            }
        }

        /// <summary>Swings the selected polygons around the line through pt along dir, in the panel's segments.</summary>
        private void Hinge(Vector3 pt, Vector3 dir)
        {
            int segments = Ctrl.Segments;
            ModelDesigner.UndoRedoManager.Record record = modelDesigner.undoRedoManager.CreateTemperary("Hinge polygon", null, modelDesigner.AllSelectedEditableMeshCharacters);
            bool done = false;
            try
            {
                for (int i = 0; i < segments; i++)
                {
                    extrudeIndividualPoly = extrudeIndividualPolyInternal;
                    extrudeGroupSorted = false;
                    ClearExtrudeUnitsArray();
                    SortExtrudeGroup();
                    if (ot.Count == 0)
                    {
                        break;
                    }
                    ComputeMatrixSystem();
                    if (i == 0)
                    {
                        // the polygons swing out on the side they face
                        Vector3 normal = new Vector3(selectionMatrix.M11, selectionMatrix.M12, selectionMatrix.M13);
                        if (Vector3.Dot(Vector3.Cross(dir, extrudeCenter - pt), normal) < 0)
                        {
                            dir = -dir;
                        }
                    }
                    TurnCaps(pt, dir, 1f / segments);
                    ArrayList meshes = new ArrayList();
                    foreach (ExtrudeUnit u in ot)
                    {
                        meshes.Add(u.component);
                    }
                    ou = true;
                    UpdateExtrudedComponents();
                    foreach (Component c in meshes)
                    {
                        WeldOnHinge(c, pt, dir);
                    }
                    done = true;
                }
            }
            catch (Exception ex)
            {
                done = false;
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            hingeRecord = null;
            if (done)
            {
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                modelDesigner.undoRedoManager.RemoveRedundantData();
                hingeRecord = record;
                hingePt = pt;
                hingeDir = dir;
            }
            else
            {
                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
            }
            extrudeGroupSorted = false;
            ClearExtrudeUnitsArray();
            modelDesigner.changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Moves the caps of the extrusion just built by the share k of the hinge: each group is
        /// twisted and scaled about its own centre (and along the hinge), pushed from the hinge by
        /// the radius scale, the whole selection twisted and scaled about its centre, and all of it
        /// turned around the hinge.
        /// </summary>
        private void TurnCaps(Vector3 pt, Vector3 dir, float k)
        {
            Matrix hinge = Matrix.Translation(-pt) * Matrix.RotationAxis(dir, Geometry.DegreeToRadian(Ctrl.Angle) * k) * Matrix.Translation(pt);
            Matrix global = Matrix.Invert(selectionMatrix) * Matrix.RotationX(Ctrl.SelectionTwist * k) * Scaling(Ctrl.SelectionScale, k) * selectionMatrix;
            foreach (ExtrudeUnit u in ot)
            {
                Matrix world = u.component.frame.CombinedTransformationMatrix;
                foreach (ExtrudeGroup eg in u.extrudeGroups)
                {
                    if (!eg.constructed || eg.extrudedVertexOriginalPositionTable == null)
                    {
                        continue;
                    }
                    Matrix frame = eg.selectionMatrix * world;
                    Vector3 center = Vector3.TransformCoordinate(Vector3.Zero, frame);
                    Vector3 radius = (center - pt) - Vector3.Dot(center - pt, dir) * dir;
                    Matrix axisFrame = My3DUtil.BuildMatrixFromXAxis(dir) * Matrix.Translation(center);
                    Matrix m = Matrix.Invert(frame) * Matrix.RotationX(Ctrl.IndividuslTwist * k) * Scaling(Ctrl.IndividuslScale, k) * frame
                        * Matrix.Invert(axisFrame) * Matrix.Scaling((float)Math.Pow(Ctrl.AxisScale, k), 1f, 1f) * axisFrame
                        * Matrix.Translation(((float)Math.Pow(Ctrl.RadiusScale, k) - 1f) * radius)
                        * global * hinge;
                    m = world * m * Matrix.Invert(world);
                    foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
                    {
                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate((Vector3)eg.extrudedVertexOriginalPositionTable[v], m);
                    }
                }
            }
        }

        /// <summary>
        /// The caps' edges that stay on the hinge leave the walls built on them without area: each
        /// such wall edge is welded to its end in the mesh, so the polygons stay joined to it there.
        /// </summary>
        private static void WeldOnHinge(Component c, Vector3 pt, Vector3 dir)
        {
            Matrix mat = c.frame.CombinedTransformationMatrix;
            foreach (Edge e in c.ar_Edges)
            {
                if (e == null || !BaseEdge.ContainedInComponent(e))
                {
                    continue;
                }
                Vertex a = e.GetVertA();
                Vertex b = e.GetVertB();
                Vector3 pa = Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[a.vertexIndexInArray].vPos_XXX, mat) - pt;
                Vector3 pb = Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[b.vertexIndexInArray].vPos_XXX, mat) - pt;
                float tolerance = 1e-4f * (1f + pa.Length());
                if ((pa - pb).Length() < tolerance && (pa - Vector3.Dot(pa, dir) * dir).Length() < tolerance)
                {
                    // the mesh's own (older) vertex stays
                    Vertex keep = a.vertexIndexInArray < b.vertexIndexInArray ? a : b;
                    Util.Weld2Vertices(keep == a ? b : a, keep, false, false, false, true, false, null);
                }
            }
            c.TidyUpSubobjectArrays();
            c.SynclonizeSelectionByPolygons();
            c.UpdateMesh();
        }

        /// <summary>The share k of a scale, as a uniform scaling.</summary>
        private static Matrix Scaling(float scale, float k)
        {
            float s = (float)Math.Pow(scale, k);
            return Matrix.Scaling(s, s, s);
        }
    }
}
