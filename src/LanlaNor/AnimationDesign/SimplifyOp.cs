/*
 * Reduces the vertex count of the current mesh character, component by component. Closed surfaces
 * are decimated: they are triangulated, spaced-out vertices are picked in seeded random order and
 * removed, and the holes are re-triangulated and doubled edges repaired. Components whose
 * candidate vertices all lie on open borders instead have border vertices welded when they sit
 * within a thickness threshold, and each border can optionally be respaced along a curve. Simplify
 * estimates the work and opens a process form whose side thread runs Simplify_Core, which wraps
 * every change in a temporary undo key that is confirmed, unconfirmed or rolled back. Settings are
 * read live from the simplify panel, and cancellation is polled through the side-thread flag and
 * quitingBodyPaintDataSetup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;
using LanlaNor;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Modeling operation tied to the simplify checkbox and settings panel, both handed to the base
    /// class by the constructor.
    /// </summary>
    public class SimplifyOp : BaseModelingOperation
    {
        bool simplifying;

        /// <summary>
        /// Distance threshold read and written straight through the panel, so no value is cached
        /// here. SelectBorderVertices compares world-space neighbour distances against it, and
        /// SimplifyBorderVertices uses it as the per-axis weld tolerance on world positions.
        /// </summary>
        float thickness { get { return modelDesigner.mainForm.vertexModControl.simplifyCtrl.Thickness; } set { modelDesigner.mainForm.vertexModControl.simplifyCtrl.Thickness = value; } }

        /// <summary>
        /// When true, SimplifyBorderVertices keeps every border loop even if nothing on it needs
        /// welding, and resamples each one along a curve through its original positions.
        /// </summary>
        bool EvenSpacing { get { return modelDesigner.mainForm.vertexModControl.simplifyCtrl.EvenSpacing; } }

        /// <summary>
        /// Selection-only applies only in vertex, edge or polygon object mode; in any other mode it
        /// reads false, so whole components are processed. Throughout this class a vertex counts as
        /// selected when its weight is nonzero.
        /// </summary>
        bool selectionOnly {
            get
            {
                if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
                {
                    return modelDesigner.mainForm.vertexModControl.simplifyCtrl.SelectionOnly;
                }
                else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
                {
                    return modelDesigner.mainForm.vertexModControl.simplifyCtrl.SelectionOnly;
                }
                else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
                {
                    return modelDesigner.mainForm.vertexModControl.simplifyCtrl.SelectionOnly;
                }

                return false;
            }
        }

        /// <summary>
        /// Wires the panel's Generate and Select Border Vertices buttons to this instance. It also
        /// sets the help topic and the settings group box that the base operation uses.
        /// </summary>
        public SimplifyOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxSimplify, modelDesigner.mainForm.vertexModControl.simplifyCtrl)
        {
            helpKeyString = @"Topics\Modeling\Vertex Section\Mesh Vertex\Simplify Mesh.htm";
            gbxSettings = this.modelDesigner.mainForm.vertexModControl.simplifyCtrl.gbxMain;

            this.constraintObjectSelectionToOneOnAtivated = true;

            this.modelDesigner.mainForm.vertexModControl.simplifyCtrl.cbxGenerateClick += new SimplifyCtrl.BtnClick(cbxGenerate_Click);
            this.modelDesigner.mainForm.vertexModControl.simplifyCtrl.cbxSelectBorderVerticesClick += new SimplifyCtrl.BtnClick(cbxSelectBorderVertices_Click);
        }

        /// <summary>
        /// In vertex, edge or polygon mode the panel's UpdateUI receives false, and in any other
        /// object mode it receives true. The panel is updated before base.Begin runs.
        /// </summary>
        public override void Begin()
        {
            bool isSelectModeActive = false;
            if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex ||
                modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge ||
                modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
            {
                isSelectModeActive = true;
            }

            this.modelDesigner.mainForm.vertexModControl.simplifyCtrl.UpdateUI(!isSelectModeActive);

            base.Begin();
        }

        public override void Exit()
        {
            simplifying = false;
            base.Exit();
        }

        /// <summary>
        /// Clearing held data only clears the designer's selection and returns whatever
        /// ClearSelection reports.
        /// </summary>
        public override bool ClearHoldingData()
        {
            return modelDesigner.ClearSelection();
        }

        /// <summary>
        /// Ignored while the designer blocks UI processing. Simplify itself also refuses to start
        /// while a side process thread is on, so repeated clicks cannot stack runs.
        /// </summary>
        void cbxGenerate_Click(object sender, EventArgs e)
        {
            if (modelDesigner.UIProcessBlocked)
                return;

            Simplify();
        }

        void cbxSelectBorderVertices_Click(object sender, EventArgs e)
        {
            SelectBorderVertices();
        }

        /// <summary>
        /// Computes the corner normal of polygon p at v twice: once at v's own position and once
        /// with vTemp's position in its place, keeping the previous (A) and next (C) vertices in
        /// polygon order. Cross(C − B, A − B) gives each normal. If v is not in p, both results
        /// stay zero.
        /// </summary>
        private void GetPolygonNormalAtVertex(BasePolygon p, BaseVertex v, BaseVertex vTemp, out Vector3 vNormalBefore, out Vector3 vNormalAfter)
        {
            vNormalBefore = vNormalAfter = Vector3.Zero;
            BaseVertex[] ar = BasePolygon.GetVertexArray(p);
            for (int i = 0; i < ar.Length; i++)
            {
                if (ar[i] == v)
                {
                    // Wraps backwards: in a quad, index 0 has its previous vertex at (0 + 4 − 1) %
                    // 4 = 3, and its next vertex is (0 + 1) % 4 = 1.
                    BaseVertex vertA = ar[(i + ar.Length - 1) % ar.Length];
                    BaseVertex vertB = v;
                    BaseVertex vertBNew = vTemp;
                    BaseVertex vertC = ar[(i + 1) % ar.Length];

                    vNormalBefore = Vector3.Cross(vertC.component.ar_VertexGeometryInfos[vertC.vertexIndexInArray].vPos_XXX - vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX, vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX - vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX);
                    vNormalAfter = Vector3.Cross(vertC.component.ar_VertexGeometryInfos[vertC.vertexIndexInArray].vPos_XXX - vertBNew.component.ar_VertexGeometryInfos[vertBNew.vertexIndexInArray].vPos_XXX, vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX - vertBNew.component.ar_VertexGeometryInfos[vertBNew.vertexIndexInArray].vPos_XXX);

                    vNormalBefore.Normalize();
                    // A normal whose length is more than 0.1 away from one after normalising, as
                    // with a collinear or collapsed corner, is reported as zero rather than as a
                    // direction.
                    if (Math.Abs(1.0f - vNormalBefore.Length()) > 0.1f)
                    {
                        vNormalBefore = Vector3.Zero;
                    }

                    vNormalAfter.Normalize();
                    // If the substituted corner degenerates, the method returns at once with the
                    // already computed 'before' normal kept and 'after' set to zero.
                    if (Math.Abs(1.0f - vNormalAfter.Length()) > 0.1f)
                    {
                        vNormalAfter = Vector3.Zero;
                        return;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Corner normal of p at v. Any of the three corner vertices equal to vOriginal is swapped
        /// for vNew first, so a caller can preview a replacement without touching the mesh. With
        /// both arguments null, any swap replaces null with null and changes nothing.
        /// </summary>
        private Vector3 GetPolygonNormalAtVertex(BasePolygon p, BaseVertex v, BaseVertex vOriginal, BaseVertex vNew)
        {
            Vector3 ret  = Vector3.Zero;
            BaseVertex[] ar = BasePolygon.GetVertexArray(p);
            for (int i = 0; i < ar.Length; i++)
            {
                if (ar[i] == v)
                {
                    BaseVertex vertA = ar[(i + ar.Length - 1) % ar.Length];
                    BaseVertex vertB = v;
                    BaseVertex vertC = ar[(i + 1) % ar.Length];

                    // All three corner vertices are checked, because the substituted vertex may be
                    // v itself or either of its neighbours.
                    if (vertA == vOriginal)
                        vertA = vNew;

                    if (vertB == vOriginal)
                        vertB = vNew;

                    if (vertC == vOriginal)
                        vertC = vNew;

                    ret = Vector3.Cross(vertC.component.ar_VertexGeometryInfos[vertC.vertexIndexInArray].vPos_XXX - vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX, vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX - vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX);
                    ret.Normalize();
                    if (Math.Abs(1.0f - ret.Length()) > 0.1f)
                    {
                        ret = Vector3.Zero;
                    }

                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Plain corner normal, with no substitution.
        /// </summary>
        private Vector3 GetPolygonNormalAtVertex(BasePolygon p, BaseVertex v)
        {
            return GetPolygonNormalAtVertex(p, v, null, null);
        }

        /// <summary>
        /// Rates how sharply the surface folds at v. It takes the corner normal in every polygon of
        /// v's smooth groups, keeps the smallest dot product over all pairs, and converts that with
        /// Geometry.DotToAngle. With fewer than two polygons there is no pair, so float.MaxValue is
        /// what gets converted.
        /// </summary>
        private float GetVertexAngle(BaseVertex v, BaseVertex vertexOriginal, BaseVertex vertexNae)
        {
            ArrayList polys = BaseVertex.GetAllPolysFromSmoothGroups(v);
            Vector3[] normals = new Vector3[polys.Count];
            for (int i = 0; i < polys.Count; i++)
            {
                BasePolygon p = (BasePolygon)polys[i];
                normals[i] = GetPolygonNormalAtVertex(p, v);
            }

            float ret = float.MaxValue;
            for (int i = 0; i < normals.Length; i++)
            {
                for (int j = i + 1; j < normals.Length; j++)
                {
                    // A smaller dot means a wider angle between two faces: perpendicular normals
                    // give 0, and opposite normals give −1.
                    float toCenter = Vector3.Dot(normals[i], normals[j]);
                    if (toCenter < ret)
                    {
                        ret = toCenter;
                    }
                }
            }

            ret = (float)Geometry.DotToAngle(ret);

            return ret;
        }

        /// <summary>
        /// Runs Simplify on the calling thread with rendering blocked, then flags a selection
        /// change. BodyPaintWaitFormDerived starts this method on its own thread when it loads.
        /// </summary>
        void Apply()
        {
            graphicWindow.renderBlocked = true;
            Simplify();
            graphicWindow.renderBlocked = false;
            modelDesigner.changeFlags.selectionChanged = true;
        }

        /// <summary>
        /// Replaces the vertex selection with border vertices that are visible in the current view
        /// and whose two border neighbours both lie closer than thickness. Candidates next to a
        /// much straighter border vertex are then dropped. A vertex qualifies only with exactly two
        /// open edges, meaning edges that lack a polygon on one side. An undo key is recorded only
        /// when the resulting weights differ from the current ones.
        /// </summary>
        void SelectBorderVertices()
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
                float threshold = this.thickness;

                // Pixel rectangle of the selected render target. A vertex whose projected X or Y
                // falls outside it is treated as off screen.
                RectangleF currentViewProjected = new RectangleF(0.0f, 0.0f, modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width, modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height);

                ArrayList aComponents = new ArrayList();
                ArrayList aArsSelectedVertices = new ArrayList();
                foreach (Component c0 in modelDesigner.characterCurrent.components)
                {
                    // Subdivided components are swapped for their base mesh, so the selection
                    // lands on editable vertices. The test below still uses c0, so a disabled or
                    // subdivided entry contributes an empty list, and every base vertex then
                    // targets weight 0.
                    Component c = (Component)c0;
                    if (c.Subdivided)
                    {
                        c = (Component)c.baseMeshComponent;
                    }

                    ArrayList pts = new ArrayList();
                    ArrayList adjacentVertices = new ArrayList();
                    ArrayList angles = new ArrayList();
                    if (!c0.Disabled && !c0.Subdivided)
                    {
                        foreach (Vertex v in c.ar_Vertexs)
                        {
                            // Projects the world position to screen space with depth. Depth below
                            // 0 or above 1 is treated as outside the view volume and skipped.
                            Vector3 ptProjected = modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(BaseVertex.ComputeWorldPosition(v));
                            if (ptProjected.Z < 0.0)
                                continue;

                            if (ptProjected.Z > 1.0f)
                                continue;

                            if (!currentViewProjected.Contains(ptProjected.X, ptProjected.Y))
                                continue;

                            BaseEdge[] EandPs = BaseVertex.GetEdgeArray(v);
                            BaseEdge edgeOne = null;
                            BaseEdge edgeAnother = null;
                            // Collects up to two open edges. A third one resets both and stops the
                            // scan, so vertices where several borders meet are rejected along with
                            // ordinary interior vertices.
                            foreach (Edge eandp in EandPs)
                            {
                                if (BaseEdge.GetPolyA(eandp) == null || BaseEdge.GetPolyB(eandp) == null)
                                {
                                    if (edgeOne == null)
                                    {
                                        edgeOne = eandp;
                                    }
                                    else if (edgeAnother == null)
                                    {
                                        edgeAnother = eandp;
                                    }
                                    else
                                    {
                                        edgeOne = null;
                                        edgeAnother = null;
                                        break;
                                    }
                                }
                            }

                            if (edgeOne == null || edgeAnother == null)
                                continue;

                            // The neighbour along each open edge is whichever endpoint is not v.
                            BaseVertex vAdj1 = BaseEdge.GetVertA(edgeOne) != v ? BaseEdge.GetVertA(edgeOne) : BaseEdge.GetVertB(edgeOne);
                            BaseVertex vAdj2 = BaseEdge.GetVertA(edgeAnother) != v ? BaseEdge.GetVertA(edgeAnother) : BaseEdge.GetVertB(edgeAnother);

                            Vector3 vCore = BaseVertex.ComputeWorldPosition(v);
                            Vector3 vAdj1World = BaseVertex.ComputeWorldPosition(vAdj1);
                            Vector3 vAdj2World = BaseVertex.ComputeWorldPosition(vAdj2);
                            float dist1 = (vAdj1World - vCore).Length();
                            float dist2 = (vAdj2World - vCore).Length();
                            // Both neighbours must be strictly nearer than the threshold. For
                            // example, with a threshold of 0.5 and neighbours at 0.3 and 0.6, v is
                            // rejected.
                            if (dist1 >= threshold || dist2 >= threshold)
                                continue;

                            {
                                pts.Add(v);
                                // Stores the angle at v between its two border neighbours. Entry i
                                // of angles matches entry i of pts, and adjacentVertices holds
                                // that vertex's neighbours at positions 2i and 2i+1.
                                angles.Add(My3DUtil.GetAngleBetweenTwoVectors(vAdj1World - vCore, vAdj2World - vCore));

                                adjacentVertices.Add(vAdj1);
                                adjacentVertices.Add(vAdj2);
                            }
                        }

                        if (pts.Count > 1)
                        {
                            // sharp corner excluding
                            Hashtable htVertexAngles = new Hashtable();
                            // Maps each candidate to its angle. Looking up a neighbour that is not
                            // a candidate returns null, which the tests below use to ignore it.
                            for (int i = 0; i < pts.Count; i++)
                            {
                                Vertex v = (Vertex)pts[i];
                                htVertexAngles[v] = (float)angles[i];
                            }

                            // Angles are in radians. A candidate is dropped when a candidate
                            // neighbour is wider than 135° and wider than the candidate by more
                            // than 45°. For example, a 60° vertex beside a 170° one is removed,
                            // because 170 > 135 and 170 − 60 = 110 > 45.
                            float criticalAngle = Geometry.DegreeToRadian(135.0f);
                            float angleSticky = Geometry.DegreeToRadian(45.0f);
                            ArrayList removeVertices = new ArrayList();
                            for (int i = 0; i < pts.Count; i++)
                            {
                                Vertex v = (Vertex)pts[i];
                                Vertex vAdj1 = (Vertex)adjacentVertices[2 * i];
                                Vertex vAdj2 = (Vertex)adjacentVertices[2 * i + 1];

                                float anguleV = (float)htVertexAngles[v];
                                bool removeFlag = false;

                                if (htVertexAngles[vAdj1] != null)
                                {
                                    float anguleVAdj1 = (float)htVertexAngles[vAdj1];
                                    if (anguleVAdj1 > criticalAngle && anguleVAdj1 - anguleV > angleSticky)
                                    {
                                        removeFlag = true;
                                    }
                                }

                                if (htVertexAngles[vAdj2] != null)
                                {
                                    float anguleVAdj2 = (float)htVertexAngles[vAdj2];
                                    if (anguleVAdj2 > criticalAngle && anguleVAdj2 - anguleV > angleSticky)
                                    {
                                        removeFlag = true;
                                    }
                                }

                                if (removeFlag)
                                {
                                    removeVertices.Add(v);
                                }
                            }

                            // Removal waits until every candidate has been tested, so each test
                            // sees the full angle table, including entries for vertices that end
                            // up dropped.
                            foreach (Vertex v in removeVertices)
                            {
                                pts.Remove(v);
                            }
                        }
                    }

                    aComponents.Add(c);
                    aArsSelectedVertices.Add(pts);
                }

                if (aComponents.Count > 0)
                {
                    // check vertex selection changes
                    bool flagChangeResult = false;
                    // Checks whether applying the new selection would change anything, so that no
                    // undo step is created for a no-op.
                    for (int i = 0; i < aComponents.Count; i++)
                    {
                        Component c = (Component)aComponents[i];
                        ArrayList aVertOfs = (ArrayList)aArsSelectedVertices[i];
                        // generalFlag serves as scratch here. It is cleared on every vertex of the
                        // component and then set on the new selection.
                        foreach (BaseVertex v in c.ar_Vertexs)
                        {
                            ((Vertex)v).generalFlag = false;
                        }

                        foreach (object o in aVertOfs)
                        {
                            Vertex v = (Vertex)o;
                            v.generalFlag = true;
                        }

                        // A vertex whose weight differs from its target marks a change: the target
                        // is 1 if the vertex is newly selected and 0 otherwise. The break only
                        // leaves this component's loop.
                        for (int j = 0; j < c.ar_Vertexs.Length; j++)
                        {
                            if (c.ar_Vertexs[j].generalFlag) // target to 1f
                            {
                                Vertex v1 = (Vertex)c.ar_Vertexs[j];
                                if (v1.weight != 1.0f)
                                {
                                    flagChangeResult = true;
                                    break;
                                }
                            }
                            else // target to 0f
                            {
                                if (((Vertex)c.ar_Vertexs[j]).weight != 0.0f)
                                {
                                    flagChangeResult = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (flagChangeResult)
                    {
                        // The undo key is created and confirmed before the merge, so it captures
                        // the selection as it was before the replacement.
                        modelDesigner.undoRedoManager.CreateTemperaryVertexSelectionKey();
                        modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                        for (int i = 0; i < aComponents.Count; i++)
                        {
                            Component c = (Component)aComponents[i];
                            ArrayList aVertOfs = (ArrayList)aArsSelectedVertices[i];

                            // Each component's list replaces that component's selection. An empty
                            // list targets weight 0 for all of its vertices.
                            c.MergeVertexSelection(aVertOfs, ModelDesigner.SelectionOperator.replace);
                        }

                        modelDesigner.changeFlags.selectionChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Estimates the vertices to remove as (1 − Percent) × vertex count, summed over enabled,
        /// non-subdivided components; in selection-only mode it counts only nonzero-weight
        /// vertices. For example, Percent 0.75 on 1000 vertices gives 250. Nothing starts if the
        /// sum is zero or a side process thread is already on.
        /// </summary>
        public void Simplify()
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && !AbstractGraphicWindow.IsSideProcessThreadOn)
            {
                int t = 0;
                // Resets the shared progress counter before a new run.
                AbstractGraphicWindow.RefProcessCount = new ReferenceFloat(0);
                foreach (Component c in modelDesigner.characterCurrent.components)
                {
                    // Stops counting as soon as a quit has been requested through the wait form.
                    if (modelDesigner.characterCurrent.quitingBodyPaintDataSetup)
                        break;

                    if (!c.Disabled)
                    {
                        if (!c.Subdivided)
                        {
                            int vcount = c.ar_Vertexs.Length;
                            if (selectionOnly)
                            {
                                vcount = 0;
                                foreach (BaseVertex b in c.ar_Vertexs)
                                {
                                    if (((Vertex)b).weight != 0)
                                    {
                                        vcount++;
                                    }
                                }
                            }
                            // The product is truncated per component. Keeping 90% of 5 vertices
                            // gives 0.1 × 5 = 0.5, which becomes 0, so a small component
                            // contributes nothing.
                            t += (int)((1.0f - this.Percent) * vcount);
                        }
                    }
                }

                if (t > 0)  // if no vertex is deleted, just return
                {
                    // The process form is stored on the designer, and
                    // Simplify_SideThread_SurfaceCut later hands that same form to the side-thread
                    // starter.
                    modelDesigner.selectRetopoOffsetPolysForm = new ProcessStateForm(modelDesigner.graphicWindow, null, false, Simplify_SideThread_SurfaceCut);
                    modelDesigner.selectRetopoOffsetPolysForm.Location = new Point(0, 0);
                    modelDesigner.selectRetopoOffsetPolysForm.StartPosition = FormStartPosition.Manual;
                    modelDesigner.selectRetopoOffsetPolysForm.Show();
                }
            }
        }

        /// <summary>
        /// Starts Simplify_Core as the side-thread body, refreshing every 100 ms. The form stored
        /// by Simplify is passed along as the process form.
        /// </summary>
        void Simplify_SideThread_SurfaceCut()
        {
            ThreadStart sideThreadProcess = new ThreadStart(Simplify_Core);
            int sideThreadRefreshFrequency = 100;  // millesecond

            AbstractGraphicWindow.StartSideProcessThread(modelDesigner.selectRetopoOffsetPolysForm, modelDesigner.graphicWindow, sideThreadProcess, true, sideThreadRefreshFrequency);
        }

        /// <summary>
        /// Wait form that Simplify_Core closes when it finishes, if one is set. The form clears
        /// this field itself when it closes.
        /// </summary>
        BodyPaintWaitFormDerived processForm = null;

        /// <summary>
        /// Fraction of vertices to keep. A panel value of 80 becomes 0.8.
        /// </summary>
        float Percent
        {
            get
            {
                return (float)modelDesigner.mainForm.vertexModControl.simplifyCtrl.nudPercent.Value / 100.0f;
            }
        }

        /// <summary>
        /// Side-thread body, run in two passes. The first pass scores each candidate vertex and
        /// sorts components into border-only or full decimation, snapshotting the polygons of the
        /// latter. The second pass takes a temporary undo key, processes each component and tidies
        /// it up. It then confirms the key on change, unconfirms it with no change, and rolls back
        /// on cancel or exception.
        /// </summary>
        void Simplify_Core()
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
                float percent = (float)modelDesigner.mainForm.vertexModControl.simplifyCtrl.nudPercent.Value;
                // Keeping 100% means there is nothing to remove, so it only closes the wait form
                // and returns.
                if (percent == 100.0f)
                {
                    if (processForm != null)
                    {
                        processForm.CloseForm();
                    }

                    return;
                }

                percent /= 100.0f;

                ArrayList components = new ArrayList();
                ArrayList vertsOfComponents = new ArrayList();
                ArrayList borderOnlyFlags = new ArrayList();
                ArrayList polysOfComponents = new ArrayList();
                foreach (Component c in modelDesigner.characterCurrent.components)
                {
                    if (modelDesigner.characterCurrent.quitingBodyPaintDataSetup)
                        break;

                    if (!c.Disabled && !c.Subdivided)
                    {
                        ArrayList verts = new ArrayList();
                        foreach (Vertex v in c.ar_Vertexs)
                        {
                            // Hidden and null vertices are never candidates. In selection-only
                            // mode, only nonzero-weight vertices are.
                            if (v != null && !v.selfHidden)
                            {
                                if (!selectionOnly || v.weight != 0)
                                {
                                    verts.Add(v);

                                    ArrayList polys = BaseVertex.GetAllPolysFromSmoothGroups(v);
                                    Vector3[] normals = new Vector3[polys.Count];
                                    for (int i = 0; i < polys.Count; i++)
                                    {
                                        Polygon p = (Polygon)polys[i];
                                        normals[i] = GetPolygonNormalAtVertex(p, v);
                                    }

                                    // toPaintCenterLength is reused as a per-vertex sharpness
                                    // score, starting at float.MaxValue. It becomes the smallest
                                    // dot between the corner normals of any two of the vertex's
                                    // polygons. A flat neighbourhood scores near 1 and a
                                    // right-angle crease scores 0. A vertex with a single polygon
                                    // keeps MaxValue from this step.
                                    c.ar_VertexRenderingInfos[v.vertexIndexInArray].toPaintCenterLength = float.MaxValue;
                                    for (int i = 0; i < normals.Length; i++)
                                    {
                                        for (int j = i + 1; j < normals.Length; j++)
                                        {
                                            float toCenter = Vector3.Dot(normals[i], normals[j]);
                                            if (toCenter < c.ar_VertexRenderingInfos[v.vertexIndexInArray].toPaintCenterLength)
                                            {
                                                c.ar_VertexRenderingInfos[v.vertexIndexInArray].toPaintCenterLength = toCenter;
                                            }
                                        }
                                    }

                                    // Open edges add a border term, which is only compared when
                                    // there are at least two open edges.
                                    ArrayList openEdges = new ArrayList();
                                    foreach (Edge e in BaseVertex.GetEdgeArray(v))
                                    {
                                        if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)
                                        {
                                            openEdges.Add(e);
                                        }
                                    }

                                    if (openEdges.Count > 0)
                                    {
                                        Vector3[] directions = new Vector3[openEdges.Count];
                                        for (int i = 0; i < openEdges.Count; i++)
                                        {
                                            Edge e = (Edge)openEdges[i];
                                            BaseVertex vertThis, vertOther;
                                            if (BaseEdge.GetVertA(e) == v)
                                            {
                                                vertThis = BaseEdge.GetVertA(e);
                                                vertOther = BaseEdge.GetVertB(e);
                                            }
                                            else
                                            {
                                                vertThis = BaseEdge.GetVertB(e);
                                                vertOther = BaseEdge.GetVertA(e);
                                            }

                                            Vector3 direction = vertOther.component.ar_VertexGeometryInfos[vertOther.vertexIndexInArray].vPos_XXX - vertThis.component.ar_VertexGeometryInfos[vertThis.vertexIndexInArray].vPos_XXX;
                                            direction.Normalize();
                                            if (Math.Abs(1.0f - direction.Length()) > 0.1f)
                                            {
                                                direction = Vector3.Zero;
                                            }

                                            directions[i] = direction;
                                        }

                                        for (int i = 0; i < directions.Length; i++)
                                        {
                                            for (int j = i + 1; j < directions.Length; j++)
                                            {
                                                // The dot is negated, so a straight border scores 1
                                                // (opposite directions, dot −1) and a right-angle
                                                // border corner scores 0. The score can only fall,
                                                // so the lower of the fold and border terms is kept.
                                                float toCenter = -Vector3.Dot(directions[i], directions[j]);
                                                if (toCenter < c.ar_VertexRenderingInfos[v.vertexIndexInArray].toPaintCenterLength)
                                                {
                                                    c.ar_VertexRenderingInfos[v.vertexIndexInArray].toPaintCenterLength = toCenter;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (verts.Count > 0)
                        {
                            // If every candidate is a border vertex, the component is handled by
                            // SimplifyBorderVertices with those candidates and an empty polygon
                            // snapshot.
                            bool allOpen = true;
                            foreach (object o in verts)
                            {
                                if (!Vertex.IsOpenVertex((Vertex)o))
                                {
                                    allOpen = false;
                                    break;
                                }
                            }

                            if (allOpen)
                            {
                                components.Add(c);
                                vertsOfComponents.Add(verts);
                                borderOnlyFlags.Add(allOpen);
                                polysOfComponents.Add(new ArrayList());
                            }
                            else
                            {
                                // Otherwise the candidate list is discarded in favour of all of
                                // the component's vertices, ordered closed first and then open.
                                ArrayList allVerts = new ArrayList();
                                foreach (Vertex v in c.ar_Vertexs)
                                {
                                    allVerts.Add(v);
                                }

                                // Skipped if a quit arrives meanwhile, in which case the component
                                // is left out of both lists.
                                if (!modelDesigner.characterCurrent.quitingBodyPaintDataSetup)
                                {
                                    verts.Clear();
                                    ArrayList closedVerts = new ArrayList();
                                    ArrayList openVerts = new ArrayList();
                                    foreach (Vertex v in allVerts)
                                    {
                                        if (Vertex.IsOpenVertex(v))
                                        {
                                            openVerts.Add(v);
                                        }
                                        else
                                        {
                                            closedVerts.Add(v);
                                        }
                                    }

                                    foreach (object o in closedVerts)
                                    {
                                        verts.Add(o);
                                    }

                                    foreach (object o in openVerts)
                                    {
                                        verts.Add(o);
                                    }

                                    // Rounded count, capped at the list size. For example, with
                                    // 1000 vertices and percent 0.8, the count is (int)(0.2 × 1000
                                    // + 0.5) = 200.
                                    int numToRemove = Math.Min(verts.Count, (int)((1.0f - percent) * verts.Count + 0.5f));
                                    if (numToRemove > 0)
                                    {
                                        ArrayList vertsToRemove = new ArrayList();
                                        for (int i = 0; i < numToRemove; i++)
                                        {
                                            vertsToRemove.Add(verts[i]);
                                        }

                                        if (vertsToRemove.Count > 0)
                                        {
                                            // Decimate is later given only the component and picks
                                            // its own vertices. The polygon snapshot taken here is
                                            // what the undo key receives.
                                            components.Add(c);
                                            vertsOfComponents.Add(vertsToRemove);
                                            borderOnlyFlags.Add(allOpen);
                                            ArrayList polys = new ArrayList();
                                            polysOfComponents.Add(polys);
                                            foreach (Polygon p in c.ar_Polys)
                                            {
                                                if (p != null)
                                                {
                                                    polys.Add(p);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Nothing is written to the mesh unless at least one component qualified and no
                // quit was requested.
                if (components.Count > 0 && !modelDesigner.characterCurrent.quitingBodyPaintDataSetup)
                {
                    ArrayList characters = new ArrayList();
                    characters.Add(modelDesigner.characterCurrent);
                    ArrayList componentsOfCharacters = new ArrayList();
                    componentsOfCharacters.Add(components);
                    ArrayList polysOfCharacters = new ArrayList();
                    polysOfCharacters.Add(polysOfComponents);
                    ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                    undoRedoFlags.cleanupByPolygonPresence = true;
                    // The temporary key is taken before any change, so cancellation or an
                    // exception below can roll back with RecoverFromTemperaryKey.
                    modelDesigner.undoRedoManager.CreateTemperarySimplifyKey(characters, componentsOfCharacters, polysOfCharacters, undoRedoFlags);
                    try
                    {
                        int totalCount = 0;
                        AbstractGraphicWindow.RefProcessCount = new ReferenceFloat(0);
                        foreach (Component c in modelDesigner.characterCurrent.components)
                        {
                            if (modelDesigner.characterCurrent.quitingBodyPaintDataSetup)
                                break;

                            if (!c.Disabled && !c.Subdivided)
                            {
                                // The progress total is (1 − Percent) × the full vertex count of
                                // each eligible component. Decimate adds one to RefProcessCount
                                // for each vertex it processes.
                                totalCount += (int)((1.0f - this.Percent) * c.ar_Vertexs.Length);
                            }
                        }

                        AbstractGraphicWindow.ProcessTotalCount = totalCount;

                        bool anyChanged = false;
                        for (int i = 0; i < components.Count; i++)
                        {
                            Component c = (Component)components[i];
                            // generalFlag is cleared on the component and its vertices so that the
                            // processing step starts from known flags.
                            c.generalFlag = false;
                            foreach (Vertex v in c.ar_Vertexs)
                            {
                                if (v != null)
                                {
                                    v.generalFlag = false;
                                }
                            }

                            ArrayList verts = (ArrayList)vertsOfComponents[i];
                            // Both branches set the component's generalFlag, so every listed
                            // component goes through the cleanup below and anyChanged becomes
                            // true.
                            if ((bool)borderOnlyFlags[i])
                            {
                                SimplifyBorderVertices(c, verts);
                                c.generalFlag = true;
                            }
                            else
                            {
                                Decimate(c);
                                c.generalFlag = true;
                            }

                            if (c.generalFlag)
                            {
                                anyChanged = true;
                                foreach (Polygon p in c.ar_Polys)
                                {
                                    if (p != null)
                                    {
                                        // After simplifying, each polygon's triangle faces are
                                        // re-optimised and smooth groups are reassigned. Then the
                                        // mesh is rebuilt and the selection resynchronised from
                                        // the vertices.
                                        Util.OptimizePolyTriangleFace(p);
                                    }
                                }

                                foreach (BaseVertex v in c.ar_Vertexs)
                                {
                                    if (v != null)
                                    {
                                        BaseVertex.AssignAttachingSmoothGroup(v);
                                    }
                                }

                                c.UpdateMesh();
                                c.selected = false;
                                c.SynclonizeSelectionByVertices();
                                // A component left with no vertices and no ISO vertices is
                                // cleared.
                                if (c.totalNumVertexs == 0 && c.totalNumISOVertexs == 0)
                                {
                                    c.Clear(false);
                                }
                            }
                        }

                        // A cancelled run restores the mesh from the temporary key and marks the
                        // character as transformed so that it redraws.
                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                        {
                            modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                            if (modelDesigner.characterCurrent != null)
                            {
                                modelDesigner.characterCurrent.changeFlags.transformed = true;
                            }
                        }
                        else
                        {
                            if (anyChanged)
                            {
                                // On success, profile data is recomputed for the character and
                                // once for each distinct holder of a processed component, and then
                                // the key is confirmed.
                                modelDesigner.characterCurrent.ComputeProfileData();
                                ArrayList characterHolders = new ArrayList();
                                foreach (Component c in components)
                                {
                                    if (!characterHolders.Contains(c.characterHolder))
                                    {
                                        characterHolders.Add(c.characterHolder);
                                    }
                                }

                                foreach (CharacterHolder holder in characterHolders)
                                {
                                    holder.ComputeProfileData();
                                }

                                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                                modelDesigner.changeFlags.selectionChanged = true;
                            }
                            else
                            {
                                modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                            }

                            modelDesigner.characterCurrent.ComputeProfileData();
                            modelDesigner.characterCurrent.changeFlags.transformed = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception rolls the mesh back from the temporary key. The error text
                        // is only shown when static debugging is on.
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(ex.ToString());
                        }

                        modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        if (modelDesigner.characterCurrent != null)
                        {
                            modelDesigner.characterCurrent.changeFlags.transformed = true;
                        }
                    }
                }
            }

            // Runs on every path except the early 100% return, which closes the form itself.
            if (processForm != null)
            {
                processForm.CloseForm();
            }
        }

        /// <summary>
        /// Progress fraction read by the wait form's timer. The form's constructor resets it to 0.
        /// </summary>
        public float dataInitializingProgress = 0;
        /// <summary>
        /// Wait form that starts Apply on its own thread when loaded. Its quit button only raises a
        /// flag, which the processing loops poll.
        /// </summary>
        private class BodyPaintWaitFormDerived : BodyPaintWaitForm
        {
            SimplifyOp operation;
            public BodyPaintWaitFormDerived(SimplifyOp operation, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                : base("Please wait while initializing data...", graphicWindow, parentForm)
            {
                this.operation = operation;
                this.operation.dataInitializingProgress = 0;
            }

            protected override void BodyPaintWaitForm_Closed(object sender, EventArgs e)
            {
                // Clearing the field stops Simplify_Core from trying to close a form that is
                // already closed.
                operation.processForm = null;
                base.BodyPaintWaitForm_Closed(sender, e);
            }

            protected override void button1_Click(object sender, EventArgs e)
            {
                if (operation.modelDesigner.characterCurrent != null)
                {
                    if (DialogResult.Yes == operation.modelDesigner.graphicWindow.myMessageBox.Show("Are you sure you want to quite the current operation?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        // The thread is not stopped directly. Simplify and Simplify_Core check
                        // this flag between components and stop early.
                        operation.modelDesigner.characterCurrent.quitingBodyPaintDataSetup = true;
                    }
                }
            }

            protected override void BodyPaintWaitForm_Load(object sender, EventArgs e)
            {
                base.BodyPaintWaitForm_Load(sender, e);
                // Apply runs on a new thread, so the form stays responsive while Simplify runs.
                thread = new Thread(new ThreadStart(operation.Apply));
                thread.Start();
            }

            protected override void EndPrograme()
            {
                timer.Stop();
                this.WindowState = FormWindowState.Normal;

                base.EndPrograme();
            }

            protected override void Form_Closed(object sender, EventArgs e)
            {
                // After closing, the character is marked transformed, updated and redrawn in every
                // view, whether or not anything changed.
                if (operation.modelDesigner.characterCurrent != null)
                {
                    operation.modelDesigner.characterCurrent.changeFlags.transformed = true;

                    operation.modelDesigner.UpdateCharacter(operation.modelDesigner.characterCurrent);
                    operation.modelDesigner.characterCurrent.changeFlags.transformed = true;
                    operation.modelDesigner.graphicWindow.UpdateAllViews();
                }

                base.Form_Closed(sender, e);
            }

            protected override void timer_Tick(object sender, EventArgs e)
            {
                // The bar is resized only when progress moves by more than 0.001. For example,
                // barLength 200 and progress 0.5 give a width of 100.
                if (Math.Abs(operation.dataInitializingProgress - progressPrev) > 0.001f)
                {
                    progressPrev = operation.dataInitializingProgress;
                    lblProgressBar.Width = (int)(barLength * progressPrev + 0.5f);
                }

                base.timer_Tick(sender, e);
            }
        }

        /// <summary>
        /// Orders vertices by descending toPaintCenterLength, so flat vertices (score near 1) come
        /// before creases and corners. For scores 0.2 and 0.9, Compare(0.2, 0.9) returns 1, which
        /// places 0.9 first. Nulls compare equal to anything.
        /// </summary>
        class VertexSimplifySortClass : IComparer
        {
            #region IComparer 成员
            public int Compare(object left, object right)
            {
                if (left == null || right == null)
                {
                    return 0;
                }

                Vertex vertA = (Vertex)left;
                Vertex vertB = (Vertex)right;
                if (vertA != null && vertB != null)
                {
                    Component ca = (Component)vertA.component;
                    Component cb = (Component)vertB.component;
                    if (ca.ar_VertexRenderingInfos[vertA.vertexIndexInArray].toPaintCenterLength == cb.ar_VertexRenderingInfos[vertB.vertexIndexInArray].toPaintCenterLength)
                    {
                        return 0;
                    }
                    else if (ca.ar_VertexRenderingInfos[vertA.vertexIndexInArray].toPaintCenterLength < cb.ar_VertexRenderingInfos[vertB.vertexIndexInArray].toPaintCenterLength)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return 0;
                }
            }
            #endregion
        }

        /// <summary>
        /// Orders edges by ascending length from BaseEdge.ComputeLength. Nulls compare equal to
        /// anything.
        /// </summary>
        class EdgeSimplifySortClass : IComparer
        {
            #region IComparer 成员
            public int Compare(object left, object right)
            {
                if (left == null || right == null)
                {
                    return 0;
                }

                Edge edgeA = (Edge)left;
                Edge edgeB = (Edge)right;
                if (edgeA != null && edgeB != null)
                {
                    float la = BaseEdge.ComputeLength(edgeA);
                    float lb = BaseEdge.ComputeLength(edgeB);

                    if (la == lb)
                    {
                        return 0;
                    }
                    else if (la < lb)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return 0;
                }
            }
            #endregion
        }

        /// <summary>
        /// Finds interior edges of the given polygons whose two endpoints are also joined by
        /// another edge, which is a doubled edge. For each one, it removes the edge and reconnects
        /// the two polygons' off-edge vertices inside the merged polygon. A null list means all
        /// polygons of the component, and an empty list does nothing.
        /// </summary>
        public static void CorrectDoubleEdges(Component c, ArrayList polysIn)
        {
            if (polysIn == null)
            {
                polysIn = new ArrayList();
                foreach (Polygon p in c.ar_Polys)
                {
                    polysIn.Add(p);
                }
            }

            if (polysIn.Count > 0)
            {
                // Marks every edge used by the listed polygons. The next pass collects a marked
                // edge and clears its mark, so an edge shared by two listed polygons is collected
                // once.
                bool[] flagsEdgeProcessed = new bool[c.ar_Edges.Length];
                foreach (Polygon p in polysIn)
                {
                    // Edge slots 0 to 3 are fixed fields, and slot i from 4 up lives in
                    // edgesExtended[i − 4]. For example, a hexagon's sixth edge (i = 5) is
                    // edgesExtended[1].
                    for (int i = 0; i < c.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge0] = true;
                                break;

                            case 1:
                                flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge1] = true;
                                break;

                            case 2:
                                flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge2] = true;
                                break;

                            case 3:
                                flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge3] = true;
                                break;

                            default:
                                flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edgesExtended[i - 4]] = true;
                                break;
                        }
                    }
                }

                ArrayList aEdgeOfs = new ArrayList();
                foreach (Polygon p in polysIn)
                {
                    for (int i = 0; i < c.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                if (flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge0])
                                {
                                    aEdgeOfs.Add(c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge0]);
                                    flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge0] = false;
                                }
                                break;

                            case 1:
                                if (flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge1])
                                {
                                    aEdgeOfs.Add(c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge1]);
                                    flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge1] = false;
                                }
                                break;

                            case 2:
                                if (flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge2])
                                {
                                    aEdgeOfs.Add(c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge2]);
                                    flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge2] = false;
                                }
                                break;

                            case 3:
                                if (flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge3])
                                {
                                    aEdgeOfs.Add(c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge3]);
                                    flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge3] = false;
                                }
                                break;

                            default:
                                if (flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edgesExtended[i - 4]])
                                {
                                    aEdgeOfs.Add(c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edgesExtended[i - 4]]);
                                    flagsEdgeProcessed[c.ar_PolyEdgeInfos[p.polyIndexInArray].edgesExtended[i - 4]] = false;
                                }
                                break;
                        }
                    }
                }

                ArrayList aOfs = new ArrayList();
                foreach (Edge e in aEdgeOfs)
                {
                    // Only edges with a polygon on both sides are tested. An endpoint that has
                    // another edge to the same far vertex marks the edge as doubled.
                    if (BaseEdge.GetPolyA(e) != null && BaseEdge.GetPolyB(e) != null)
                    {
                        BaseVertex vertA = BaseEdge.GetVertA(e);
                        BaseVertex vertB = BaseEdge.GetVertB(e);

                        bool flagDoubleEdge = false;
                        BaseEdge[] arAdjEdges = BaseVertex.GetEdgeArray(vertA);
                        foreach (Edge eAdj in arAdjEdges)
                        {
                            if (eAdj != e)
                            {
                                BaseVertex vertAdj0 = BaseEdge.GetVertA(eAdj);
                                BaseVertex vertAdj1 = BaseEdge.GetVertB(eAdj);
                                if (vertAdj0 == vertB || vertAdj1 == vertB)
                                {
                                    flagDoubleEdge = true;
                                    break;
                                }
                            }
                        }

                        if (flagDoubleEdge)
                        {
                            aOfs.Add(e);
                        }
                    }
                }

                if (aOfs.Count > 0)
                {
                    // Memory is reserved up front: no vertices, plus one polygon and three edges
                    // per doubled edge found.
                    int addedVertNum = 0;
                    int addedPolyNum = aOfs.Count;
                    int addedEdgeNum = 3 * aOfs.Count;
                    c.AllocateNewGeometryInMemory(addedVertNum, addedPolyNum, addedEdgeNum);
                    // The second pass re-tests every collected edge, because removals earlier in
                    // this loop change adjacency. The reservation above is based on the first
                    // pass's count.
                    foreach (Edge e in aEdgeOfs)
                    {
                        if (BaseEdge.GetPolyA(e) != null && BaseEdge.GetPolyB(e) != null)
                        {
                            BasePolygon polyA = BaseEdge.GetPolyA(e);
                            BasePolygon polyB = BaseEdge.GetPolyB(e);
                            BaseVertex vertA = BaseEdge.GetVertA(e);
                            BaseVertex vertB = BaseEdge.GetVertB(e);

                            bool flagDoubleEdge = false;
                            BaseEdge[] arAdjEdges = BaseVertex.GetEdgeArray(vertA);
                            foreach (Edge eAdj in arAdjEdges)
                            {
                                if (eAdj != e)
                                {
                                    BaseVertex vertAdj0 = BaseEdge.GetVertA(eAdj);
                                    BaseVertex vertAdj1 = BaseEdge.GetVertB(eAdj);
                                    if (vertAdj0 == vertB || vertAdj1 == vertB)
                                    {
                                        flagDoubleEdge = true;
                                        break;
                                    }
                                }
                            }

                            if (flagDoubleEdge)
                            {
                                BaseVertex[] aVertA = BasePolygon.GetVertexArray(polyA);
                                BaseVertex[] aVertB = BasePolygon.GetVertexArray(polyB);
                                BaseVertex vertNotEdgeA = null;
                                BaseVertex vertOtherNotEdgeB = null;
                                // Takes the first vertex of each polygon that is not on the edge;
                                // for a triangle this is the opposite corner.
                                foreach (BaseVertex vertAOf in aVertA)
                                {
                                    if (vertAOf != vertA && vertAOf != vertB)
                                    {
                                        vertNotEdgeA = vertAOf;
                                        break;
                                    }
                                }

                                foreach (BaseVertex vertBOf in aVertB)
                                {
                                    if (vertBOf != vertA && vertBOf != vertB)
                                    {
                                        vertOtherNotEdgeB = vertBOf;
                                        break;
                                    }
                                }

                                if (vertNotEdgeA != null && vertOtherNotEdgeB != null)
                                {
                                    ArrayList restPolysA, restPolysAdj;
                                    bool flagIsClosedEdge;
                                    Polygon polyAFinal;
                                    // RemoveClosedEdge merges the two polygons into polyAFinal. A
                                    // new edge between the two off-edge vertices then splits that
                                    // polygon across the other diagonal.
                                    if (Util.RemoveClosedEdge(c, e, false, false, out restPolysA, out restPolysAdj, out flagIsClosedEdge, out polyAFinal))
                                    {
                                        if (polyAFinal != null)
                                        {
                                            Edge edgeAdded;
                                            Edge edgeNarrow;
                                            Vertex newVerticle;
                                            Polygon polyAdded, polyNarrowLeft, polyNarrowRight;
                                            Util.CreateAnEdgeBtwTwoVertices(c, polyAFinal, (Vertex)vertNotEdgeA, (Vertex)vertOtherNotEdgeB, false, out edgeAdded, out edgeNarrow, out newVerticle, out polyAdded, out polyNarrowLeft, out polyNarrowRight);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes vertices from a closed component in rounds. Polygons above three vertices are
        /// first split and triangulated. Each round visits vertices in an order from Random(0), so
        /// the same mesh always gives the same result. Neighbours of a picked vertex are blocked
        /// for that round, so adjacent vertices are never removed together. Picked fan-centre
        /// vertices are removed, and the holes are re-triangulated and doubled edges repaired.
        /// </summary>
        void Decimate(Component c)
        {
            ArrayList polysEdge = new ArrayList();
            ArrayList polys = new ArrayList();
            ArrayList removableVertices = new ArrayList();
            ArrayList recentRemovableVertices = new ArrayList();
            int addedVertNum = 0;
            int addedPolyNum = 0;
            int addedEdgeNum = 0;
            {
                foreach (Polygon p in c.ar_Polys)
                {
                    // Reserve estimate for polygons above three vertices: 2 polygons and 4 edges
                    // per triangle face when triangle-face data exists. Otherwise it is n − 3
                    // polygons and 2(n − 3) edges, so a pentagon reserves 2 polygons and 4 edges.
                    if (c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX > 3)
                    {
                        if (c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces != null)
                        {
                            addedPolyNum += 2 * c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces.Length;
                            addedEdgeNum += 4 * c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces.Length;
                        }
                        else
                        {
                            addedPolyNum += BasePolygon.NumPolyEdges_XXX(p) - 3;
                            addedEdgeNum += 2 * (BasePolygon.NumPolyEdges_XXX(p) - 3);
                        }
                    }
                }

                if (addedVertNum > 0 || addedPolyNum > 0 || addedEdgeNum > 0)
                {
                    int numEdgesPerPoly = 4;
                    ArrayList arPolyTriangleFaced = new ArrayList();
                    foreach (Polygon p in c.ar_Polys)
                    {
                        // Polygons with triangle-face data or a nonzero vertexOffset are reshaped
                        // first. In selection-only mode a polygon is kept only if it touches a
                        // nonzero-weight vertex.
                        if (c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces != null || c.ar_PolyVertexInfos[p.polyIndexInArray].vertexOffset != 0)
                        {
                            bool add = true;
                            if (this.selectionOnly)
                            {
                                BaseVertex[] arV = BasePolygon.GetVertexArray(p);
                                add = false;
                                foreach (BaseVertex v in arV)
                                {
                                    if (((Vertex)v).weight != 0)
                                    {
                                        add = true;
                                        break;
                                    }
                                }

                                if (!add)
                                    continue;
                            }

                            if (add)
                                arPolyTriangleFaced.Add(p);
                        }
                    }
                    c.AllocateNewGeometryInMemory(addedVertNum, addedPolyNum, addedEdgeNum);

                    if (arPolyTriangleFaced.Count > 0)
                    {
                        int targetPolygonGroup = 0;

                        bool vertsChanged;
                        foreach (Polygon p in arPolyTriangleFaced)
                        {
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                return;

                            polysEdge.Clear();
                            polysEdge.Add(p);
                            // Each polygon is optimised on its own, into group 0 with at most four
                            // edges per polygon.
                            Util.OptimizePolygons(c, polysEdge, true, targetPolygonGroup, false, numEdgesPerPoly, false, out vertsChanged);
                        }

                        c.UpdateMesh();
                    }

                    {
                        // Recounts after that pass. Any polygon still above three vertices is
                        // triangulated, with n − 3 new polygons and 2(n − 3) new edges reserved
                        // for n vertices.
                        addedVertNum = 0;
                        addedPolyNum = 0;
                        addedEdgeNum = 0;
                        foreach (Polygon p in c.ar_Polys)
                        {
                            if (p != null)
                            {
                                if (c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX > 3)
                                {
                                    addedPolyNum += c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 3;
                                    addedEdgeNum += 2 * (c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 3);
                                }
                            }
                        }

                        c.AllocateNewGeometryInMemory(addedVertNum, addedPolyNum, addedEdgeNum);
                        foreach (Polygon p in c.ar_Polys)
                        {
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                return;

                            if (p != null && c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX > 3)
                            {
                                if (this.selectionOnly)
                                {
                                    BaseVertex[] arV = BasePolygon.GetVertexArray(p);
                                    bool add = false;
                                    foreach (BaseVertex v in arV)
                                    {
                                        if (((Vertex)v).weight != 0)
                                        {
                                            add = true;
                                            break;
                                        }
                                    }

                                    if (!add)
                                        continue;
                                }

                                Util.TriangulatPolygon(c, p);
                            }
                        }
                    }

                    // Runs after the splitting passes, before the per-vertex arrays below are
                    // sized from c.ar_Vertexs.
                    c.TidyUpSubobjectArrays();
                }
            }

            if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                return;

            // Target number of picks. For example, Percent 0.6 on 500 vertices gives (int)(0.4 ×
            // 500) = 200; in selection-only mode only nonzero-weight vertices are counted.
            int targetRemovedVertexNum = (int)((1.0f - this.Percent) * c.ar_Vertexs.Length);
            if (this.selectionOnly)
            {
                int vcount = 0;
                foreach (BaseVertex b in c.ar_Vertexs)
                {
                    if (((Vertex)b).weight != 0)
                    {
                        vcount++;
                    }
                }

                targetRemovedVertexNum = (int)((1.0f - this.Percent) * vcount);
            }

            int removedVertexNum = 0;
            Random randomGenerator = new Random(0);

            // flagAnyOpenEdgeVertex records whether the component has any border vertex.
            // arOpenEdgeEndPointVertex lists vertices whose ordered edges form more than one
            // group. Both kinds are exempt from removal below.
            bool flagAnyOpenEdgeVertex = false;
            ArrayList arOpenEdgeEndPointVertex = new ArrayList();
            foreach (Vertex v in c.ar_Vertexs)
            {
                if (!flagAnyOpenEdgeVertex)
                {
                    if (Vertex.IsOpenVertex(v))
                    {
                        flagAnyOpenEdgeVertex = true;
                    }
                }

                if (BaseVertex.GetOrderedEdges(v).Count > 1)
                {
                    arOpenEdgeEndPointVertex.Add(v);
                }
            }

            int removedVertexNumThisRound;
            do
            {
                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                    break;

                ArrayList vertsToBeProcessed = new ArrayList();
                // The flags and adjacency are rebuilt every round, because removals shrink and
                // reorder the vertex arrays.
                bool[] flagsVertexProcessed = new bool[c.ar_Vertexs.Length];
                foreach (Vertex v in c.ar_Vertexs)
                {
                    vertsToBeProcessed.Add(v);
                }

                // Adjacency covers every other vertex of every polygon in v's smooth groups, not
                // only those joined by an edge.
                ArrayList[] arAdjacentVertices = new ArrayList[c.ar_Vertexs.Length];
                foreach (Vertex v in vertsToBeProcessed)
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                        break;

                    ArrayList arSmoothPolysPassing = BaseVertex.GetAllPolysFromSmoothGroups(v);
                    ArrayList verts = new ArrayList();
                    arAdjacentVertices[v.vertexIndexInArray] = verts;
                    foreach (Polygon poly in arSmoothPolysPassing)
                    {
                        BaseVertex[] arV = BasePolygon.GetVertexArray(poly);
                        foreach (BaseVertex vPoly in arV)
                        {
                            if (vPoly != v && !verts.Contains(vPoly))
                            {
                                verts.Add(vPoly);
                            }
                        }
                    }
                }

                removableVertices.Clear();
                recentRemovableVertices.Clear();
                removedVertexNumThisRound = 0;
                do
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                        break;

                    // note: don't merge the below two loops to let the vertexs be processed randomly
                    int numVertsPerRound = Math.Max(1, vertsToBeProcessed.Count / 4);
                    // Picks max(1, n/4) random indices per pass. The same index can come up twice,
                    // and indices already flagged are skipped, so a pass may pick fewer vertices
                    // than it tries.
                    for (int i = 0; i < numVertsPerRound; i++)
                    {
                        int nRandomIndex = randomGenerator.Next(vertsToBeProcessed.Count);
                        Vertex v = (Vertex)vertsToBeProcessed[nRandomIndex];
                        if (!flagsVertexProcessed[v.vertexIndexInArray])
                        {
                            flagsVertexProcessed[v.vertexIndexInArray] = true;
                            // An unselected vertex in selection-only mode is flagged and skipped.
                            // It neither blocks its neighbours nor counts as a pick.
                            if (this.selectionOnly)
                            {
                                if (v.weight == 0)
                                {
                                    continue;
                                }
                            }

                            // && binds tighter than ||, so border vertices (when the component has
                            // any) and multi-group vertices go to recentRemovableVertices, and
                            // nothing below removes that list. They still block their neighbours
                            // and count toward removedVertexNum.
                            if (flagAnyOpenEdgeVertex && Vertex.IsOpenVertex(v) || arOpenEdgeEndPointVertex.Contains(v))
                            {
                                recentRemovableVertices.Add(v);
                            }
                            else
                            {
                                ArrayList orderedEdgeLoops = BaseVertex.GetOrderedEdges(v);
                                // A single ordered edge group with more than two edges marks a
                                // vertex surrounded by a closed fan, such as an interior vertex of
                                // valence 6. Only such vertices are removed this round.
                                if (orderedEdgeLoops.Count == 1 && ((ArrayList)orderedEdgeLoops[0]).Count > 2)
                                {
                                    removableVertices.Add(v);
                                }
                            }

                            foreach (Vertex vertAnother in arAdjacentVertices[v.vertexIndexInArray])
                            {
                                flagsVertexProcessed[vertAnother.vertexIndexInArray] = true;
                            }

                            // removedVertexNum counts every picked vertex, removable or not, so
                            // the target bounds picks rather than actual removals.
                            removedVertexNum++;
                            removedVertexNumThisRound++;
                            AbstractGraphicWindow.RefProcessCount.f += 1;
                        }
                    }

                    // Stops picking once the count passes the target. Vertices already collected
                    // this round are still removed below.
                    if (removedVertexNum > targetRemovedVertexNum)
                        break;

                    // remove processed vertexs
                    {
                        // Keeps only vertices not yet flagged, so picked vertices and their
                        // neighbours drop out of this round.
                        ArrayList vertsToBeProcessedNext = new ArrayList();
                        foreach (Vertex v in vertsToBeProcessed)
                        {
                            if (!flagsVertexProcessed[v.vertexIndexInArray])
                            {
                                vertsToBeProcessedNext.Add(v);
                            }
                        }

                        vertsToBeProcessed = vertsToBeProcessedNext;
                    }
                }
                while (vertsToBeProcessed.Count > 0);

                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                    break;

                // Reserves one polygon and one edge per vertex to be removed.
                c.AllocateNewGeometryInMemory(0, removableVertices.Count, removableVertices.Count);
                foreach (Vertex v in removableVertices)
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                        break;

                    // Skips a vertex that an earlier removal in this loop has already taken out of
                    // the component.
                    if (BaseVertex.ContainedInComponent(v))
                    {
                        ArrayList restPolys;
                        Util.RemoveClosedVertex(c, v, false, out restPolys);
                    }
                }

                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                    return;

                c.TidyUpSubobjectArrays();

                {
                    ArrayList polysTriangleFaced = new ArrayList();
                    {
                        // Polygons above three vertices after the removals, filtered by selection
                        // in selection-only mode, are re-triangulated next.
                        polys.Clear();
                        foreach (Polygon poly in c.ar_Polys)
                        {
                            if (poly != null && c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX > 3)
                            {
                                if (this.selectionOnly)
                                {
                                    BaseVertex[] arV = BasePolygon.GetVertexArray(poly);
                                    bool add = false;
                                    foreach (BaseVertex v in arV)
                                    {
                                        if (((Vertex)v).weight != 0)
                                        {
                                            add = true;
                                            break;
                                        }
                                    }

                                    if (!add)
                                        continue;
                                }

                                polys.Add(poly);
                            }
                        }

                        if (polys.Count > 0)
                        {
                            addedVertNum = 0;
                            addedPolyNum = 0;
                            addedEdgeNum = 0;
                            foreach (Polygon poly in polys)
                            {
                                int numVertexs = c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX;
                                // Reserves n polygons and n edges for each polygon of n vertices.
                                addedPolyNum += numVertexs;
                                addedEdgeNum += numVertexs;
                            }

                            c.AllocateNewGeometryInMemory(addedVertNum, addedPolyNum, addedEdgeNum);

                            foreach (Polygon poly in polys)
                            {
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                    break;

                                polysEdge.Clear();
                                polysEdge.Add(poly);
                                bool vertsChanged;
                                // Splits into triangles. Only results of more than one polygon are
                                // recorded, since those are what CorrectDoubleEdges needs to
                                // examine.
                                ArrayList polysOut = Util.OptimizePolygons(c, polysEdge, true, 0, false, 3, true, out vertsChanged);
                                if (polysOut.Count > 1)
                                {
                                    foreach (Polygon p in polysOut)
                                    {
                                        polysTriangleFaced.Add(p);
                                    }
                                }
                            }

                            // sometimes, optimization of polygons above is not thorough, so re-do all here
                            {
                                // Collects polygons still above three vertices, lays out their
                                // faces and triangulates them. New triangles still in the
                                // component join the list for doubled-edge repair.
                                polys.Clear();
                                foreach (Polygon poly in c.ar_Polys)
                                {
                                    if (poly != null && c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX > 3)
                                    {
                                        if (this.selectionOnly)
                                        {
                                            BaseVertex[] arV = BasePolygon.GetVertexArray(poly);
                                            bool add = false;
                                            foreach (BaseVertex v in arV)
                                            {
                                                if (((Vertex)v).weight != 0)
                                                {
                                                    add = true;
                                                    break;
                                                }
                                            }

                                            if (!add)
                                                continue;
                                        }

                                        polys.Add(poly);
                                    }
                                }

                                c.OptimizePolygonFaceLayout(false, polys);

                                foreach (Polygon poly in polys)
                                {
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                        break;

                                    ArrayList polysNew = Util.TriangulatPolygon(c, poly);
                                    foreach (Polygon polyNew in polysNew)
                                    {
                                        if (BasePolygon.ContainedInComponent(polyNew))
                                        {
                                            polysTriangleFaced.Add(polyNew);
                                        }
                                    }
                                }
                            }

                            c.TidyUpSubobjectArrays();
                        }

                        if (polysTriangleFaced.Count > 0)
                        {
                            // Only triangles that survived later steps are checked for doubled
                            // edges.
                            ArrayList restPolys = new ArrayList();
                            foreach (Polygon p in polysTriangleFaced)
                            {
                                if (BasePolygon.ContainedInComponent(p))
                                {
                                    restPolys.Add(p);
                                }
                            }

                            CorrectDoubleEdges(c, restPolys);
                        }
                    }
                }
            }
            while (removedVertexNum <= targetRemovedVertexNum && removedVertexNumThisRound != 0);
        }

        /// <summary>
        /// Returns true at the first edge that both of its polygons traverse in the same direction
        /// (both A→B or both B→A), which happens when one polygon is wound opposite to its
        /// neighbour. The edge's world endpoints are added to ModelDesigner.testPtsBold, and the
        /// mesh is updated before returning.
        /// </summary>
        bool CheckPolyFlip(Component c)
        {
            foreach (Polygon p in c.ar_Polys)
            {
                if (p != null)
                {
                    foreach (BaseEdge beOrig in BasePolygon.GetEdgeArray(p))
                    {
                        Edge e = (Edge)beOrig;
                        BaseVertex vertA = BaseEdge.GetVertA(e);
                        BaseVertex vertB = BaseEdge.GetVertB(e);
                        BasePolygon polyA = BaseEdge.GetPolyA(e);
                        BasePolygon polyB = BaseEdge.GetPolyB(e);

                        BaseVertex[] vertsA = BasePolygon.GetVertexArray(polyA);
                        BaseVertex[] vertsB = BasePolygon.GetVertexArray(polyB);

                        BaseVertex vertAInPolyA = null;
                        BaseVertex vertBInPolyA = null;
                        for (int i = 0; i < vertsA.Length; i++)
                        {
                            BaseVertex v0 = vertsA[i];
                            BaseVertex v1 = vertsA[(i + 1) % vertsA.Length];

                            if ((v0 == vertA && v1 == vertB) || (v0 == vertB && v1 == vertA))
                            {
                                vertAInPolyA = v0;
                                vertBInPolyA = v1;
                                break;
                            }
                        }

                        BaseVertex vertAInPolyB = null;
                        BaseVertex vertBInPolyB = null;
                        for (int i = 0; i < vertsB.Length; i++)
                        {
                            BaseVertex v0 = vertsB[i];
                            BaseVertex v1 = vertsB[(i + 1) % vertsB.Length];

                            if ((v0 == vertA && v1 == vertB) || (v0 == vertB && v1 == vertA))
                            {
                                vertAInPolyB = v0;
                                vertBInPolyB = v1;
                                break;
                            }
                        }

                        if (vertAInPolyA == vertAInPolyB && vertBInPolyA == vertBInPolyB)
                        {
                            ModelDesigner.testPtsBold.Add(BaseVertex.ComputeWorldPosition(vertA));
                            ModelDesigner.testPtsBold.Add(BaseVertex.ComputeWorldPosition(vertB));
                            c.UpdateMesh();
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Per-axis box test rather than a distance test. With threshold 0.1, the points (0,0,0)
        /// and (0.1,0.1,0.1) count as overlapping although they are about 0.17 apart, while
        /// (0.2,0,0) does not overlap the origin.
        /// </summary>
        private bool IsTwoPointsOverlap(Vector3 ptA, Vector3 ptB, float threshold)
        {
            if (Math.Abs(ptA.X - ptB.X) > threshold)
                return false;

            if (Math.Abs(ptA.Y - ptB.Y) > threshold)
                return false;

            if (Math.Abs(ptA.Z - ptB.Z) > threshold)
                return false;

            return true;
        }

        /// <summary>
        /// Repeatedly thins a border polyline of world points, removing points that lie within
        /// threshold of a neighbour. It outputs one list of original indices per round that removed
        /// points. indiceMapping maps current positions back to the caller's indices as pts
        /// shrinks. Only the local reference is reassigned, so the caller's list itself stays
        /// intact.
        /// </summary>
        private void SetBorderVertexWeldInfo(ArrayList pts, bool isClosed, float threshold, out ArrayList arRemoveIndices)
        {
            arRemoveIndices = new ArrayList();
            ArrayList indiceMapping = new ArrayList();
            for (int i = 0; i < pts.Count; i++)
            {
                indiceMapping.Add(i);
            }

            bool flagArrayChanged;
            do
            {
                flagArrayChanged = false;
                for (int k = 0; k < 2; k++)  // 偶数次，奇数次
                {
                    // Records, for each point, whether both neighbours are within
                    // IsDxfPointOverlap distance. The ends of an open chain have only one
                    // neighbour, and that one alone decides.
                    bool[] bothAdjPtsWithinDists = new bool[pts.Count];
                    for (int i = 0; i < pts.Count; i++)
                    {
                        int nIndexPrev = (i + pts.Count - 1) % pts.Count;
                        int nIndexNext = (i + 1) % pts.Count;

                        Vector3 ptPrev = (Vector3)pts[nIndexPrev];
                        Vector3 pt = (Vector3)pts[i];
                        Vector3 ptNext = (Vector3)pts[nIndexNext];

                        bool overlapA = Curve.IsDxfPointOverlap(ptPrev, pt, threshold);
                        bool overlapB = Curve.IsDxfPointOverlap(ptNext, pt, threshold);
                        if (!isClosed && i == 0)
                        {
                            bothAdjPtsWithinDists[i] = overlapB;
                        }
                        else if (!isClosed && i == pts.Count - 1)
                        {
                            bothAdjPtsWithinDists[i] = overlapA;
                        }
                        else
                        {
                            bothAdjPtsWithinDists[i] = overlapA && overlapB;
                        }
                    }

                    bool ptsRemoveFound = false;
                    bool[] ptsRemoveFlags = new bool[pts.Count];
                    // Runs serially when multithreading is disabled or the list is empty.
                    // Otherwise Partitioner ranges run the same body in parallel.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || pts.Count < 1)
                    {
                        for (int i = 0; i < pts.Count; i++)
                        {
                            // The endpoints of an open chain are never removed.
                            if (!isClosed && i == 0)
                                continue;

                            if (!isClosed && i == pts.Count - 1)
                                continue;

                            if (k == 0 && i % 2 != 0) // even step, every other vertex of even index is tested
                                continue;

                            if (k == 1 && i % 2 != 1) // odd step, every other vertex of odd index is tested
                                continue;

                            int nIndexPrev = (i + pts.Count - 1) % pts.Count;
                            int nIndexNext = (i + 1) % pts.Count;

                            Vector3 ptPrev = (Vector3)pts[nIndexPrev];
                            Vector3 pt = (Vector3)pts[i];
                            Vector3 ptNext = (Vector3)pts[nIndexNext];

                            Vector3 v1 = ptPrev - pt;
                            Vector3 v2 = ptNext - pt;

                            float len1 = v1.Length();
                            float len2 = v2.Length();

                            // Only points with a neighbour inside the per-axis threshold are
                            // considered.
                            if (!(IsTwoPointsOverlap(ptPrev, pt, threshold) || IsTwoPointsOverlap(ptNext, pt, threshold)))
                                continue;

                            bool foundThis = false;
                            // When one neighbour distance exceeds the other by more than a factor
                            // of one million, the dot is forced to −1, the value for opposite
                            // directions, so the point is treated as lying on a straight run.
                            float toCenter = Vector3.Dot(My3DUtil.NormalizeVector3(v1), My3DUtil.NormalizeVector3(v2));
                            if (len1 > 1000000.0f * len2 || len2 > 1000000.0f * len1)
                            {
                                toCenter = -1.0f;
                            }
                            float angle = (float)Geometry.DotToAngle(toCenter);

                            // If the previous point overlaps, its own angle (angle0) is compared
                            // with this one. The previous point is removed instead when it is more
                            // than 1° wider, or when it is the one with both neighbours close,
                            // this point is not, and this point's angle is no more than 1° below
                            // angle0.
                            if (IsTwoPointsOverlap(ptPrev, pt, threshold))
                            {
                                int indexPrevPrev = -1;
                                if (!isClosed)
                                {
                                    if (i > 1)
                                    {
                                        indexPrevPrev = i - 2;
                                    }
                                }
                                else
                                {
                                    indexPrevPrev = (pts.Count + i - 2) % pts.Count;
                                }

                                if (indexPrevPrev != -1)
                                {
                                    Vector3 ptPrevPrev = (Vector3)pts[indexPrevPrev];
                                    Vector3 v0 = ptPrevPrev - ptPrev;
                                    Vector3 v1_ = pt - ptPrev;
                                    float len0 = v0.Length();
                                    float len1_ = v1_.Length();
                                    float toCenter0 = Vector3.Dot(My3DUtil.NormalizeVector3(v0), My3DUtil.NormalizeVector3(v1_));
                                    if (len0 > 1000000.0f * len1_ || len1_ > 1000000.0f * len0)
                                    {
                                        toCenter0 = -1.0f;
                                    }
                                    float angle0 = (float)Geometry.DotToAngle(toCenter0);

                                    if (angle0 > angle + Geometry.DegreeToRadian(1.0f) || !bothAdjPtsWithinDists[i] && bothAdjPtsWithinDists[nIndexPrev] && angle > angle0 - Geometry.DegreeToRadian(1.0f))
                                    {
                                        foundThis = true;
                                        ptsRemoveFlags[nIndexPrev] = true;
                                        ptsRemoveFound = true;
                                    }
                                }
                            }

                            // Same test towards the next point, using the point after it.
                            if (IsTwoPointsOverlap(ptNext, pt, threshold))
                            {
                                int indexNextNext = -1;
                                if (!isClosed)
                                {
                                    if (i < pts.Count - 2)
                                    {
                                        indexNextNext = i + 2;
                                    }
                                }
                                else
                                {
                                    indexNextNext = (i + 2) % pts.Count;
                                }

                                if (indexNextNext != -1)
                                {
                                    Vector3 ptNextNext = (Vector3)pts[indexNextNext];
                                    Vector3 v1_ = pt - ptNext;
                                    Vector3 v2_ = ptNextNext - ptNext;
                                    float len1_ = v1_.Length();
                                    float len2_ = v2_.Length();
                                    float toCenter0 = Vector3.Dot(My3DUtil.NormalizeVector3(v1_), My3DUtil.NormalizeVector3(v2_));
                                    if (len1_ > 1000000.0f * len2_ || len2_ > 1000000.0f * len1_)
                                    {
                                        toCenter0 = -1.0f;
                                    }
                                    float angle0 = (float)Geometry.DotToAngle(toCenter0);

                                    if (angle0 > angle + Geometry.DegreeToRadian(1.0f) || !bothAdjPtsWithinDists[i] && bothAdjPtsWithinDists[nIndexNext] && angle > angle0 - Geometry.DegreeToRadian(1.0f))
                                    {
                                        foundThis = true;
                                        ptsRemoveFlags[nIndexNext] = true;
                                        ptsRemoveFound = true;
                                    }
                                }
                            }

                            // If neither neighbour was chosen, this point is removed itself.
                            if (!foundThis)
                            {
                                ptsRemoveFlags[i] = true;
                                ptsRemoveFound = true;
                            }
                        }
                    }
                    else    // multithreading
                    {
                        // Each range processes its own indices with the same body as the serial
                        // branch.
                        Parallel.ForEach(Partitioner.Create(0, pts.Count), (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                if (!isClosed && i == 0)
                                    continue;

                                if (!isClosed && i == pts.Count - 1)
                                    continue;

                                if (k == 0 && i % 2 != 0) // even step, every other vertex of even index is tested
                                    continue;

                                if (k == 1 && i % 2 != 1) // odd step, every other vertex of odd index is tested
                                    continue;

                                int nIndexPrev = (i + pts.Count - 1) % pts.Count;
                                int nIndexNext = (i + 1) % pts.Count;

                                Vector3 ptPrev = (Vector3)pts[nIndexPrev];
                                Vector3 pt = (Vector3)pts[i];
                                Vector3 ptNext = (Vector3)pts[nIndexNext];

                                Vector3 v1 = ptPrev - pt;
                                Vector3 v2 = ptNext - pt;

                                float len1 = v1.Length();
                                float len2 = v2.Length();

                                if (!(IsTwoPointsOverlap(ptPrev, pt, threshold) || IsTwoPointsOverlap(ptNext, pt, threshold)))
                                    continue;

                                bool foundThis = false;
                                float toCenter = Vector3.Dot(My3DUtil.NormalizeVector3(v1), My3DUtil.NormalizeVector3(v2));
                                if (len1 > 1000000.0f * len2 || len2 > 1000000.0f * len1)
                                {
                                    toCenter = -1.0f;
                                }
                                float angle = (float)Geometry.DotToAngle(toCenter);

                                if (IsTwoPointsOverlap(ptPrev, pt, threshold))
                                {
                                    int indexPrevPrev = -1;
                                    if (!isClosed)
                                    {
                                        if (i > 1)
                                        {
                                            indexPrevPrev = i - 2;
                                        }
                                    }
                                    else
                                    {
                                        indexPrevPrev = (pts.Count + i - 2) % pts.Count;
                                    }

                                    if (indexPrevPrev != -1)
                                    {
                                        Vector3 ptPrevPrev = (Vector3)pts[indexPrevPrev];
                                        Vector3 v0 = ptPrevPrev - ptPrev;
                                        Vector3 v1_ = pt - ptPrev;
                                        float len0 = v0.Length();
                                        float len1_ = v1_.Length();
                                        float toCenter0 = Vector3.Dot(My3DUtil.NormalizeVector3(v0), My3DUtil.NormalizeVector3(v1_));
                                        if (len0 > 1000000.0f * len1_ || len1_ > 1000000.0f * len0)
                                        {
                                            toCenter0 = -1.0f;
                                        }
                                        float angle0 = (float)Geometry.DotToAngle(toCenter0);

                                        if (angle0 > angle + Geometry.DegreeToRadian(1.0f) || !bothAdjPtsWithinDists[i] && bothAdjPtsWithinDists[nIndexPrev] && angle > angle0 - Geometry.DegreeToRadian(1.0f))
                                        {
                                            foundThis = true;
                                            ptsRemoveFlags[nIndexPrev] = true;
                                            ptsRemoveFound = true;
                                        }
                                    }
                                }

                                if (IsTwoPointsOverlap(ptNext, pt, threshold))
                                {
                                    int indexNextNext = -1;
                                    if (!isClosed)
                                    {
                                        if (i < pts.Count - 2)
                                        {
                                            indexNextNext = i + 2;
                                        }
                                    }
                                    else
                                    {
                                        indexNextNext = (i + 2) % pts.Count;
                                    }

                                    if (indexNextNext != -1)
                                    {
                                        Vector3 ptNextNext = (Vector3)pts[indexNextNext];
                                        Vector3 v1_ = pt - ptNext;
                                        Vector3 v2_ = ptNextNext - ptNext;
                                        float len1_ = v1_.Length();
                                        float len2_ = v2_.Length();
                                        float toCenter0 = Vector3.Dot(My3DUtil.NormalizeVector3(v1_), My3DUtil.NormalizeVector3(v2_));
                                        if (len1_ > 1000000.0f * len2_ || len2_ > 1000000.0f * len1_)
                                        {
                                            toCenter0 = -1.0f;
                                        }
                                        float angle0 = (float)Geometry.DotToAngle(toCenter0);

                                        if (angle0 > angle + Geometry.DegreeToRadian(1.0f) || !bothAdjPtsWithinDists[i] && bothAdjPtsWithinDists[nIndexNext] && angle > angle0 - Geometry.DegreeToRadian(1.0f))
                                        {
                                            foundThis = true;
                                            ptsRemoveFlags[nIndexNext] = true;
                                            ptsRemoveFound = true;
                                        }
                                    }
                                }

                                if (!foundThis)
                                {
                                    ptsRemoveFlags[i] = true;
                                    ptsRemoveFound = true;
                                }
                            }
                        });
                    }

                    // Builds the kept points and their original indices. The removed original
                    // indices become this round's entry.
                    if (ptsRemoveFound)
                    {
                        flagArrayChanged = true;
                        ArrayList ptsNew = new ArrayList();
                        ArrayList indiceMappingNew = new ArrayList();
                        ArrayList removeIndices = new ArrayList();
                        for (int i = 0; i < ptsRemoveFlags.Length; i++)
                        {
                            if (!ptsRemoveFlags[i])
                            {
                                ptsNew.Add(pts[i]);
                                indiceMappingNew.Add(indiceMapping[i]);
                            }
                            else
                            {
                                removeIndices.Add(indiceMapping[i]);
                            }
                        }

                        // Removing points would leave a closed loop with fewer than 3 points or an
                        // open chain with fewer than 2. When that happens the whole round is
                        // abandoned, and its index list is not added to arRemoveIndices.
                        if (isClosed && ptsNew.Count < 3)
                        {
                            flagArrayChanged = false;
                            break;
                        }

                        if (!isClosed && ptsNew.Count < 2)
                        {
                            flagArrayChanged = false;
                            break;
                        }

                        arRemoveIndices.Add(removeIndices);
                        pts = ptsNew;
                        indiceMapping = indiceMappingNew;

                        // Stops once fewer than three points remain, for open chains as well as
                        // closed loops.
                        if (pts.Count < 3)
                            break;
                    }

                    if (pts.Count < 3)
                        break;
                }
            }
            while (flagArrayChanged);
        }

        /// <summary>
        /// Groups the given border vertices into loops or chains, and extends each open chain with
        /// one border neighbour at each end as an anchor. It then finds weld candidates with
        /// SetBorderVertexWeldInfo and welds each into its nearest border neighbour. With even
        /// spacing, each loop is also resampled along a curve of its original local positions.
        /// Vertex weights are rewritten for CurveLoop and restored afterwards.
        /// </summary>
        void SimplifyBorderVertices(Component c, ArrayList vertsIn)
        {
            bool evenSpace = this.EvenSpacing;

            bool[] processed = new bool[c.ar_Vertexs.Length];

            // contains marks which vertices the border walk may pass through; processed keeps a
            // vertex from starting a second loop.
            bool[] contains = new bool[c.ar_Vertexs.Length];
            foreach (Vertex v in vertsIn)
            {
                contains[v.vertexIndexInArray] = true;
            }

            ArrayList borderVertsLoop = BuildBorderVertexLoops(vertsIn, processed, contains);

            ArrayList arLoopClosedFlags = new ArrayList();
            ArrayList arChangedPolys = new ArrayList();
            ArrayList adjPtsWithinThresholdArrayOfLoop = new ArrayList();
            ArrayList edgeVertexPointsArrayOfLoop = new ArrayList();
            ArrayList curvesVisualizeInLocalSpace = new ArrayList();
            foreach (ArrayList _verts in borderVertsLoop)
            {
                ArrayList selVertsOfLoop = new ArrayList();
                // A loop is closed when its first vertex repeats as the last; the repeated copy is
                // left out.
                bool thisLoopIsClosed = _verts.Count > 1 && _verts[0] == _verts[_verts.Count - 1];
                if (thisLoopIsClosed)
                {
                    for (int i = 0; i < _verts.Count - 1; i++)
                    {
                        selVertsOfLoop.Add(_verts[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < _verts.Count; i++)
                    {
                        selVertsOfLoop.Add(_verts[i]);
                    }

                    // A lone vertex with exactly two open edges gets both border neighbours added,
                    // one on each side, giving a three-point chain.
                    if (selVertsOfLoop.Count == 1)
                    {
                        Vertex vert = (Vertex)selVertsOfLoop[0];
                        BaseEdge[] aEs = BaseVertex.GetEdgeArray(vert);
                        ArrayList redundantEdges = new ArrayList();
                        foreach (BaseEdge e in aEs)
                        {
                            if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)
                            {
                                redundantEdges.Add(e);
                            }
                        }

                        if (redundantEdges.Count == 2)
                        {
                            BaseEdge edgeOne = (BaseEdge)redundantEdges[0];
                            BaseVertex vertEdgeOne0 = BaseEdge.GetVertA(edgeOne);
                            BaseVertex vertEdgeOne1 = BaseEdge.GetVertB(edgeOne);
                            BaseVertex vertEdgeOneOther = vertEdgeOne0 != vert ? vertEdgeOne0 : vertEdgeOne1;

                            BaseEdge edgeTwo = (BaseEdge)redundantEdges[1];
                            BaseVertex vertEdgeTwo0 = BaseEdge.GetVertA(edgeTwo);
                            BaseVertex vertEdgeTwo1 = BaseEdge.GetVertB(edgeTwo);
                            BaseVertex vertEdgeTwoOther = vertEdgeTwo0 != vert ? vertEdgeTwo0 : vertEdgeTwo1;

                            selVertsOfLoop.Insert(0, vertEdgeOneOther);
                            selVertsOfLoop.Add(vertEdgeTwoOther);
                        }
                    }
                    else
                    {
                        // For each end of the chain, it finds an open edge whose far vertex is
                        // neither that end nor the next vertex inward, and adds that far vertex as
                        // an anchor outside the selection.
                        BaseVertex vertNotInSelectionEdgeA = null;
                        BaseVertex vertNotInSelectionEdgeB = null;
                        for (int i = 0; i < 2; i++)
                        {
                            Vertex v0 = i == 0 ? (Vertex)selVertsOfLoop[0] : (Vertex)selVertsOfLoop[selVertsOfLoop.Count - 1];
                            Vertex v1 = i == 0 ? (Vertex)selVertsOfLoop[1] : (Vertex)selVertsOfLoop[selVertsOfLoop.Count - 2];

                            foreach (BaseEdge e in BaseVertex.GetEdgeArray(v0))
                            {
                                if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)
                                {
                                    BaseVertex vertX = BaseEdge.GetVertA(e);
                                    BaseVertex vertY = BaseEdge.GetVertB(e);

                                    if (vertX != v0 && vertX != v1)
                                    {
                                        if (i == 0)
                                        {
                                            vertNotInSelectionEdgeA = vertX;
                                        }
                                        else
                                        {
                                            vertNotInSelectionEdgeB = vertX;
                                        }
                                        break;
                                    }
                                    else if (vertY != v0 && vertY != v1)
                                    {
                                        if (i == 0)
                                        {
                                            vertNotInSelectionEdgeA = vertY;
                                        }
                                        else
                                        {
                                            vertNotInSelectionEdgeB = vertY;
                                        }
                                        break;
                                    }
                                }
                            }
                        }


                        if (vertNotInSelectionEdgeA != null)
                        {
                            selVertsOfLoop.Insert(0, vertNotInSelectionEdgeA);
                        }

                        if (vertNotInSelectionEdgeB != null)
                        {
                            selVertsOfLoop.Add(vertNotInSelectionEdgeB);
                        }
                    }
                }

                Curve cv = new Curve();
                cv.isEnclosed = thisLoopIsClosed;
                cv.points = new ArrayList();
                ArrayList ptsWorld = new ArrayList();
                foreach (Vertex vert in selVertsOfLoop)
                {
                    // World positions, used for the weld test, go through the component frame's
                    // combined transform. The curve keeps local positions.
                    ptsWorld.Add(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));

                    CubicPoint cp = new CubicPoint(c.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
                    cv.points.Add(cp);
                }

                float threshold = this.thickness;
                ArrayList adjPtsWithinThresholdArray;
                // The indices returned refer to positions in selVertsOfLoop, anchors included,
                // because ptsWorld was built in the same order.
                SetBorderVertexWeldInfo(ptsWorld, thisLoopIsClosed, threshold, out adjPtsWithinThresholdArray);

                // A loop is kept if anything needs welding, or if even spacing will resample it
                // anyway.
                if (adjPtsWithinThresholdArray.Count > 0 || evenSpace)
                {
                    edgeVertexPointsArrayOfLoop.Add(selVertsOfLoop);
                    arLoopClosedFlags.Add(thisLoopIsClosed);
                    adjPtsWithinThresholdArrayOfLoop.Add(adjPtsWithinThresholdArray);
                    curvesVisualizeInLocalSpace.Add(cv);
                }
            }

            bool vertsWelded = false;
            ArrayList verticesAftermath = new ArrayList();
            for (int i = 0; i < edgeVertexPointsArrayOfLoop.Count; i++)
            {
                ArrayList selVertsOfLoop = (ArrayList)edgeVertexPointsArrayOfLoop[i];
                ArrayList adjPtsWithinThresholdArray = (ArrayList)adjPtsWithinThresholdArrayOfLoop[i];

                if (adjPtsWithinThresholdArray.Count > 0)
                {
                    foreach (object o in adjPtsWithinThresholdArray)
                    {
                        ArrayList thisArray = (ArrayList)o;
                        foreach (int index in thisArray)
                        {
                            if (index > -1 && index < selVertsOfLoop.Count)
                            {
                                BaseVertex v0 = (BaseVertex)selVertsOfLoop[index];

                                // Skips a vertex already welded away by an earlier index.
                                if (!BaseVertex.ContainedInComponent(v0))
                                    continue;

                                BaseVertex vertCommonCloseToV0 = null;
                                float minEdgeLength = float.MaxValue;
                                // Finds the nearest vertex along an open edge, using local
                                // positions.
                                foreach (BaseEdge e in BaseVertex.GetEdgeArray(v0))
                                {
                                    if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)
                                    {
                                        BaseVertex eVert0 = BaseEdge.GetVertA(e);
                                        BaseVertex eVert1 = BaseEdge.GetVertB(e);
                                        BaseVertex eVertOther = eVert0 != v0 ? eVert0 : eVert1;
                                        float l = (c.ar_VertexGeometryInfos[eVertOther.vertexIndexInArray].vPos_XXX - c.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX).Length();
                                        if (minEdgeLength > l)
                                        {
                                            minEdgeLength = l;
                                            vertCommonCloseToV0 = eVertOther;
                                        }
                                    }
                                }

                                if (vertCommonCloseToV0 != null)
                                {
                                    ArrayList oldPolys = BaseVertex.GetAllPolysFromSmoothGroups((BaseVertex)v0);
                                    ArrayList oldPolysOfOtherVert = BaseVertex.GetAllPolysFromSmoothGroups((BaseVertex)vertCommonCloseToV0);

                                    // On a successful weld, the neighbour is kept as a possible
                                    // survivor (rechecked below), and v0's former polygons are
                                    // recorded as changed.
                                    if (ModelUtil.Weld2Vertices(v0, vertCommonCloseToV0, false, false, false, false, false, null))
                                    {
                                        vertsWelded = true;

                                        verticesAftermath.Add(vertCommonCloseToV0);
                                        c.generalFlag = true;
                                        foreach (Polygon poly in oldPolys)
                                        {
                                            if (!arChangedPolys.Contains(poly))
                                                arChangedPolys.Add(poly);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (vertsWelded)
            {
                ArrayList vertsNew = new ArrayList();

                foreach (Vertex vNew in verticesAftermath)
                {
                    if (BaseVertex.ContainedInComponent(vNew))
                    {
                        vertsNew.Add(vNew);
                    }
                }

                {
                    // Snapshots the current polygons, strips edges around the surviving vertices,
                    // then flags every polygon and unflags the snapshot. The polygons still
                    // flagged are the new ones, and they are added to the changed list.
                    ArrayList polysNotInLoop = new ArrayList();
                    foreach (Polygon poly in c.ar_Polys)
                    {
                        if (poly != null)
                        {
                            polysNotInLoop.Add(poly);
                        }
                    }

                    CreateTextOp.RemoveEdgesForSimplifying(c, true, vertsNew);
                    foreach (Polygon poly in c.ar_Polys)
                    {
                        if (poly != null)
                        {
                            poly.generalFlag = true;
                        }
                    }

                    foreach (object o in polysNotInLoop)
                    {
                        ((Polygon)o).generalFlag = false;
                    }

                    foreach (Polygon poly in c.ar_Polys)
                    {
                        if (poly != null)
                        {
                            if (poly.generalFlag)
                            {
                                arChangedPolys.Add(poly);
                            }
                        }
                    }
                }
            }

            if (evenSpace)
            {
                // Saves the weights by index, because the curve step below overwrites them.
                float[] weights = new float[c.ar_Vertexs.Length];
                for (int i = 0; i < weights.Length; i++)
                {
                    if (c.ar_Vertexs[i] != null)
                    {
                        weights[i] = ((Vertex)c.ar_Vertexs[i]).weight;
                    }
                }
             
                for (int i = 0; i < edgeVertexPointsArrayOfLoop.Count; i++)
                {
                    ArrayList selVertsOfLoop = (ArrayList)edgeVertexPointsArrayOfLoop[i];
                    bool thisLoopIsClosed = (bool)arLoopClosedFlags[i];
                    Curve cv = (Curve)curvesVisualizeInLocalSpace[i];

                    // Needs at least three vertices. Vertices no longer in the component are
                    // dropped before edges are looked up.
                    if (selVertsOfLoop.Count >= 3)
                    {
                        ArrayList verts1 = new ArrayList();
                        foreach (Vertex vert in selVertsOfLoop)
                        {
                            if (BaseVertex.ContainedInComponent(vert))
                            {
                                verts1.Add(vert);
                            }
                        }

                        // select edges from loop
                        ArrayList edges = new ArrayList();
                        // Finds the edge between each pair of consecutive vertices, including the
                        // wrap-around edge of a closed loop. Any missing edge empties the list and
                        // skips the loop.
                        for (int j = 0; j < verts1.Count; j++)
                        {
                            if (!thisLoopIsClosed && j == verts1.Count - 1)
                                break;

                            BaseVertex vert = (BaseVertex)verts1[j];
                            BaseVertex vertNext = (BaseVertex)verts1[(j + 1) % verts1.Count];
                            BaseEdge[] arE = BaseVertex.GetEdgeArray(vert);
                            BaseEdge finalEdge = null;

                            foreach (BaseEdge be in arE)
                            {
                                BaseVertex verts0 = BaseEdge.GetVertA(be);
                                BaseVertex verts1B = BaseEdge.GetVertB(be);

                                if (verts0 == vertNext || verts1B == vertNext)
                                {
                                    finalEdge = be;
                                    break;
                                }
                            }

                            if (finalEdge != null)
                            {
                                edges.Add(finalEdge);
                            }
                            else
                            {
                                edges.Clear();
                                break;
                            }
                        }

                        // CurveLoop runs on the loop's edges with only their endpoints weighted 1,
                        // resampling them along the saved curve.
                        if (edges.Count > 1)
                        {
                            c.generalFlag = true;
                            foreach (Vertex ver in c.ar_Vertexs)
                            {
                                if (ver != null)
                                {
                                    ver.weight = 0;
                                }
                            }

                            foreach (Edge se in edges)
                            {
                                Vertex v0 = (Vertex)BaseEdge.GetVertA(se);
                                Vertex v1 = (Vertex)BaseEdge.GetVertB(se);
                                v0.weight = 1.0f;
                                v1.weight = 1.0f;
                            }

                            ArrayList vertsAftermath = new ArrayList();
                            modelDesigner.CurveLoop(edges, cv, new ArrayList(), true, 0, false, ref vertsAftermath);
                        }
                    }
                }

                // Restores the saved weights to whichever vertices now occupy those indices.
                for (int i = 0; i < weights.Length; i++)
                {
                    if (c.ar_Vertexs[i] != null)
                    {
                        ((Vertex)c.ar_Vertexs[i]).weight = weights[i];
                    }
                }
            }

            ArrayList polys = new ArrayList();
            foreach (object o in arChangedPolys)
            {
                ((Polygon)o).generalFlag = true;
            }

            // Gathers changed polygons still in the component once each: generalFlag is set on all
            // of them and cleared as each is taken, so duplicates are skipped.
            foreach (Polygon p in arChangedPolys)
            {
                if (BasePolygon.ContainedInComponent(p))
                {
                    if (p.generalFlag)
                    {
                        p.generalFlag = false;
                        polys.Add(p);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a walk from each vertex not yet covered, and marks every vertex of the result as
        /// processed so later starts in the same run are skipped. An empty walk, which happens when
        /// the start does not have exactly two open edges, adds nothing.
        /// </summary>
        ArrayList BuildBorderVertexLoops(ArrayList verts, bool[] vertProcessedFlags, bool[] vertContainedFlags)
        {
            ArrayList ret = new ArrayList();
            foreach (Vertex vert in verts)
            {
                if (!vertProcessedFlags[vert.vertexIndexInArray])
                {
                    ArrayList aVertsLoop = BuildBorderVertexLoop(vert, vertContainedFlags);
                    if (aVertsLoop.Count > 0)
                    {
                        ret.Add(aVertsLoop);
                        foreach (Vertex vertLoop in aVertsLoop)
                        {
                            vertProcessedFlags[vertLoop.vertexIndexInArray] = true;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Walks from vertStart along open edges while each vertex is contained and has exactly two
        /// open edges. The first direction fills resultMain; if it returns to the start, the closed
        /// loop is returned with its start repeated at the end. Otherwise the other direction fills
        /// resultExtra. For example, on a chain a-b-c-d-e started at c, resultMain is [c,d,e] and
        /// resultExtra is [c,b,a], which join to [e,d,c,b,a].
        /// </summary>
        ArrayList BuildBorderVertexLoop(Vertex vertStart, bool[] vertContainedFlags)
        {
            BaseVertex vertPrev = null;
            BaseVertex vert = vertStart;
            ArrayList resultMain = new ArrayList();
            ArrayList resultExtra = new ArrayList();
            BaseVertex vertPrevExtra = null;
            for (int dir = 0; dir < 2; dir++)
            {
                if (dir == 1)
                {
                    if (resultMain.Count > 1 && resultMain[0] == resultMain[resultMain.Count - 1])
                        break;

                    if (resultMain.Count > 1)
                    {
                        // Restarts at the start, coming from the second vertex, so that the walk
                        // heads the other way.
                        vertPrev = (BaseVertex)resultMain[1];
                        vert = (BaseVertex)resultMain[0];
                    }
                    else
                    {
                        vertPrev = null;
                        vert = vertStart;
                    }
                }

                ArrayList resultRelevant = dir == 0 ? resultMain : resultExtra;
                while (true)
                {
                    BaseEdge[] arE = BaseVertex.GetEdgeArray(vert);
                    ArrayList adjEdgesWithoutPoly = new ArrayList();
                    foreach (BaseEdge e in arE)
                    {
                        if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)
                        {
                            adjEdgesWithoutPoly.Add(e);
                        }
                    }

                    // Any vertex without exactly two open edges, or not in the given set, ends the
                    // walk in this direction.
                    if (!(adjEdgesWithoutPoly.Count == 2 && vertContainedFlags[vert.vertexIndexInArray]))
                    {
                        break;
                    }

                    resultRelevant.Add(vert);
                    if (resultRelevant.Count > 1 && resultRelevant[0] == resultRelevant[resultRelevant.Count - 1])
                        break;

                    if (vertPrev == null)
                    {
                        BaseEdge edgeOne = (BaseEdge)adjEdgesWithoutPoly[0];
                        BaseVertex vertEdgeOne0 = BaseEdge.GetVertA(edgeOne);
                        BaseVertex vertEdgeOne1 = BaseEdge.GetVertB(edgeOne);
                        BaseVertex vertEdgeOneOther = vertEdgeOne0 != vert ? vertEdgeOne0 : vertEdgeOne1;

                        BaseEdge edgeTwo = (BaseEdge)adjEdgesWithoutPoly[1];
                        BaseVertex vertEdgeTwo0 = BaseEdge.GetVertA(edgeTwo);
                        BaseVertex vertEdgeTwo1 = BaseEdge.GetVertB(edgeTwo);
                        BaseVertex vertEdgeTwoOther = vertEdgeTwo0 != vert ? vertEdgeTwo0 : vertEdgeTwo1;

                        // On the first step the walk has no previous vertex. In the second
                        // direction it heads towards the neighbour the first direction did not
                        // take, recorded in vertPrevExtra. Otherwise it heads towards the
                        // neighbour that itself has two open edges.
                        if (dir == 1 && vertPrevExtra != null)
                        {
                            if (vertPrevExtra != vertEdgeOneOther)
                            {
                                vertPrev = vertEdgeOneOther;
                            }
                            else
                            {
                                vertPrev = vertEdgeTwoOther;
                            }
                        }
                        else if (Vertex.IsTwoOpenEdgesVertex((Vertex)vertEdgeOneOther))
                        {
                            vertPrev = vertEdgeTwoOther;
                        }
                        else
                        {
                            vertPrev = vertEdgeOneOther;
                        }

                        if (dir == 0)
                        {
                            vertPrevExtra = vertPrev;
                        }
                    }

                    BaseVertex v = null;
                    foreach (BaseEdge e in adjEdgesWithoutPoly)
                    {
                        BaseVertex v0 = BaseEdge.GetVertA(e);
                        BaseVertex v1 = BaseEdge.GetVertB(e);

                        // The next vertex is the far end of the open edge that does not lead back
                        // to the previous vertex.
                        if (v0 != vert && v0 != vertPrev)
                        {
                            v = v0;
                            break;
                        }

                        if (v1 != vert && v1 != vertPrev)
                        {
                            v = v1;
                            break;
                        }
                    }

                    if (v == null)
                        break;

                    vertPrev = vert;
                    vert = v;
                }
            }

            // A closed loop is returned as walked. For an open chain, resultMain is reversed, and
            // resultExtra is appended without its first element, which is the start again.
            if (resultMain.Count > 1 && resultMain[0] == resultMain[resultMain.Count - 1])
                return resultMain;

            if (resultMain.Count > 0)
            {
                ArrayList ret = new ArrayList();
                for (int i = 0; i < resultMain.Count; i++)
                {
                    ret.Add(resultMain[resultMain.Count - 1 - i]);
                }

                for (int i = 1; i < resultExtra.Count; i++)
                {
                    ret.Add(resultExtra[i]);
                }

                return ret;
            }

            return new ArrayList();
        }
    }
}
