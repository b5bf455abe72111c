/*
 * Applies the pending changes of an extrude operation to the mesh and then commits them.
 * BevelExtrudeGroup_Scale and UpdateMeshVertexPosition move vertices while the operation is live.
 * UpdateExtrudedComponents commits the result: it tidies each touched component, refreshes surface
 * attachments, profiles, selection and meshes, then resets the op's flags and clears its unit
 * list. Each ExtrudeUnit wraps one Component and caches what these steps need: original positions,
 * generated geometry and paired symmetric vertices and polygons. The static snap lengths on
 * ExtrudeUnit are shared by all units and are recomputed on each UpdateMeshVertexPosition pass.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseExtrudeOp : BaseModelingOperation
    {
        #region Properties

        /// <summary>
        /// Both generators are seeded from the current millisecond (0 to 999), and the second adds
        /// 1000, so the two seeds can never be equal.
        /// </summary>
        private static Random random = new Random((int)System.DateTime.Now.Millisecond);
        private static Random random2 = new Random((int)System.DateTime.Now.Millisecond + 1000);

        /// <summary>
        /// Static, so every BaseExtrudeOp instance shares it; GetAutoWeldRecordString reads each
        /// entry as a WeldUnitRecord.
        /// </summary>
        private static ArrayList weldUnitRecords = new ArrayList();

        #endregion

        #region Facilities

        /// <summary>
        /// Holds the arguments of one MoveExtrudeGroupFromSCRFromCueInfo call so it can be run
        /// later; AddAmount sums further cursor deltas into the same entry, so several moves reach
        /// the op as one call carrying their total.
        /// </summary>
        private class MoveExtrudeGroupCueInfo
        {
            BaseExtrudeOp baseExtrudeOp;
            float cursorMove;
            Vector3 cursorDir;
            ReferenceVector3 targetPt;
            ReferenceVector3 targetDirRef;
            bool maintainOriginalFacing;
            bool alongSpline;
            public MoveExtrudeGroupCueInfo(BaseExtrudeOp baseExtrudeOp, float cursorMove,
                Vector3 cursorDir, ReferenceVector3 targetPt, ReferenceVector3 targetDirRef,
                bool maintainOriginalFacing, bool alongSpline)
            {
                this.baseExtrudeOp = baseExtrudeOp;
                this.cursorMove = cursorMove;
                this.cursorDir = cursorDir;
                this.targetPt = targetPt;
                this.targetDirRef = targetDirRef;
                this.maintainOriginalFacing = maintainOriginalFacing;
                this.alongSpline = alongSpline;
            }

            public void Apply()
            {
                // Has no effect when the op has no extrude units, so a cue that outlives the unit
                // list changes nothing.
                if (baseExtrudeOp.ot != null && baseExtrudeOp.ot.Count > 0)
                {
                    baseExtrudeOp.MoveExtrudeGroupFromSCRFromCueInfo(cursorMove, cursorDir, targetPt, 
                        targetDirRef, maintainOriginalFacing, alongSpline);
                }
            }

            public void AddAmount(float cursorMove)
            {
                this.cursorMove += cursorMove;
            }
        }

        /// <summary>
        /// Same deferral for bevel amounts, kept as integers: deltas of 3 and then -1 make Apply
        /// pass 2 to BevelExtrudeGroupFromCueInfo.
        /// </summary>
        class BevelExtrudeGroupCueInfo
        {
            BaseExtrudeOp baseExtrudeOp;
            int cursorMove;
            public BevelExtrudeGroupCueInfo(BaseExtrudeOp baseExtrudeOp, int cursorMove)
            {
                this.baseExtrudeOp = baseExtrudeOp;
                this.cursorMove = cursorMove;
            }

            public void Apply()
            {
                if (baseExtrudeOp.ot != null && baseExtrudeOp.ot.Count > 0)
                {
                    baseExtrudeOp.BevelExtrudeGroupFromCueInfo(cursorMove);
                }
            }

            public void AddAmount(int cursorMove)
            {
                this.cursorMove += cursorMove;
            }
        }

        #endregion

        /// <summary>
        /// Scales the vertices of each constructed extrude group about the group's vCenter.
        /// Positions are always computed from the unit's stored original positions, never from the
        /// current ones, so repeated calls with amounts 0.1 and then 0.2 give the 0.2 result rather
        /// than compounding the two.
        /// </summary>
        private void BevelExtrudeGroup_Scale(float amount)
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && ot.Count > 0)
            {
                // Three world-axis vectors of length amount, used below to convert the world-space
                // amount into the component's local space.
                Vector3 v1 = new Vector3(amount, 0, 0);
                Vector3 v2 = new Vector3(0, 0, amount);
                Vector3 v3 = new Vector3(0, amount, 0);

                foreach (ExtrudeUnit u in ot)
                {
                    foreach (ExtrudeGroup a in u.extrudeGroups)
                    {
                        if (a.constructed)
                        {
                            beveled = true;

                            // The inverse frame transform maps world lengths into local ones. If
                            // the frame scales uniformly by 2, the inverse halves each vector.
                            Matrix m = Matrix.Invert(u.component.frame.CombinedTransformationMatrix);
                            Vector3 vx1 = Vector3.TransformNormal(v1, m);
                            Vector3 vx2 = Vector3.TransformNormal(v2, m);
                            Vector3 vx3 = Vector3.TransformNormal(v3, m);

                            // The mean of the three local lengths keeps the sign of amount. With a
                            // uniform frame scale of 2 and amount -0.1, each length is 0.05, so
                            // scale is -0.05 and vertices move 5% of the way toward the center.
                            float scale = Math.Sign(amount) * (vx1.Length() + vx2.Length() + vx3.Length()) / 3;
                            Vector3 vCen = a.vCenter;

                            ArrayList ar = a.includedPolys;
                            // Clears the flag on every vertex of the included polygons first, so a
                            // vertex shared by several polygons is moved only once in the loop
                            // below.
                            foreach(Polygon poly in ar)
                            {
                                foreach (Vertex v in poly.GetVertexArray())
                                {
                                    v.generalFlag = false;
                                }
                            }
                            foreach (Polygon poly in ar)
                            {
                                if (poly.ContainedInComponent())
                                {
                                    foreach(Vertex v in poly.GetVertexArray())
                                    {
                                        if (!v.generalFlag)
                                        {
                                            v.generalFlag = true;
                                            Vector3 v0=(Vector3)u.vertexOriginalPositionTable[v]-vCen;

                                            // New position = original + scale * (original -
                                            // center); a vertex at offset (1,0,0) with scale 0.5
                                            // ends at offset (1.5,0,0).
                                            v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX =
                                                (Vector3)u.vertexOriginalPositionTable[v] + scale * v0;
                                            MoveSymmetryVertex(u, v);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Edge-insert vertices and the mesh update run only after every unit has been
                // scaled, so they see the final positions.
                foreach (ExtrudeUnit u in ot)
                {
                    u.MoveEdgeInsertVertices();
                }
                UpdateMeshVertexPosition();
            }
        }

        public string GetAutoWeldRecordString()
        {
            // Returns an empty string when no records exist; otherwise each record's text is
            // followed by a dashed separator line.
            string s = "";
            foreach (WeldUnitRecord r in weldUnitRecords)
            {
                s += r.GetString() + "\n\r-----\n\r";
            }
            return s;
        }

        /// <summary>
        /// Pushes the current extrude state into vertex positions and returns true if Update1 or
        /// Update2 of any unit reported true through its out parameter.
        /// </summary>
        protected bool UpdateMeshVertexPosition()
        {
            bool reSored = false;
            // When no new polygons are being created, the components are only moved, so each one
            // is flagged as transformed.
            if (!createNewPoly && ot!= null)
            {
                foreach (ExtrudeUnit u in ot)
                {
                    u.component.changeFlags.transformed = true;
                }
            }
            
            if (ot != null)
            {
                // The static snap lengths are cleared here so that only this pass's Update1 and
                // Update2 calls can set them again.
                ExtrudeUnit.refWeldSnapLength = null;
                ExtrudeUnit.refBottomSnapLength = null;
                ExtrudeUnit.refTopSnapLength = null;

                foreach (ExtrudeUnit u in ot)
                {
                    u.rebuildSymmetrySidePerformed = false;
                    u.updateMeshNeeded = false;
                }

                #region Move Geometry and Perform Auto Weld

                try
                {
                    bool e;
                    // Update1 runs for every unit before Update2 runs for any, so the second phase
                    // sees all first-phase results across components.
                    foreach (ExtrudeUnit u in ot)
                    {
                        u.Update1(out e);

                        if (e)
                        {
                            reSored = true;
                        }
                    }
                    foreach (ExtrudeUnit u in ot)
                    {
                        bool e1;
                        u.Update2(out e1);

                        if (e1)
                        {
                            reSored = true;
                        }

                        // The smoothing-group record is applied again in UpdateExtrudedComponents,
                        // where it is cleared afterwards.
                        BaseComponent.ApplyVertexSmoothGroupInfoRecord(u.component, modelDesigner.IsSymmetryFlagOn && createNewPoly);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from either phase are caught and shown only in debug mode; in
                    // either case the snap-length and symmetry steps still run.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }

                #region update size of center triangle

                // Both the snap-length selection and the symmetrical-side update below sit inside
                // this block, so neither runs outside push-pull mode.
                if (IsInPushPullMode)
                {
                    // Priority is weld, then bottom, then top; only the first non-null one is
                    // copied into refSnapLength.
                    if (ExtrudeUnit.refWeldSnapLength != null)
                    {
                        ExtrudeUnit.refSnapLength = new ReferenceFloat(ExtrudeUnit.refWeldSnapLength.f);
                    }
                    else if (ExtrudeUnit.refBottomSnapLength != null)
                    {
                        ExtrudeUnit.refSnapLength = new ReferenceFloat(ExtrudeUnit.refBottomSnapLength.f);
                    }
                    else if (ExtrudeUnit.refTopSnapLength != null)
                    {
                        ExtrudeUnit.refSnapLength = new ReferenceFloat(ExtrudeUnit.refTopSnapLength.f);
                    }

                    // refSnapLength is not cleared in this method, so this fallback runs only when
                    // it is still null. It then takes the longest RefWeldDir among welded groups:
                    // lengths 0.5 and 1.2 give 1.2.
                    if (ExtrudeUnit.refSnapLength == null)
                    {
                        float maxL = float.MinValue;
                        bool found = false;
                        foreach (ExtrudeUnit u in ot)
                        {
                            foreach (ExtrudeGroup g in u.extrudeGroups)
                            {
                                if (g.welded)
                                {
                                    ReferenceVector3 refV = g.RefWeldDir;
                                    if (refV != null)
                                    {
                                        found = true;
                                        float l = refV.v.Length();
                                        if (maxL < l)
                                        {
                                            maxL = l;
                                        }
                                    }
                                }
                            }
                        }
                        if (found)
                        {
                            ExtrudeUnit.refSnapLength = new ReferenceFloat(maxL);
                        }
                    }
                #endregion

                    #region update symmetrical side
                    // Mirrors extruded vertices onto the other side when symmetry is on and the
                    // component has a symmetry axis (axis > -1).
                    foreach (ExtrudeUnit u in ot)
                    {
                        if (modelDesigner.IsSymmetryFlagOn && u.component.symmetryAxis > -1)
                        {
                            for (int i = 0; i < u.extrudeGroups.Count; i++)
                            {
                                ExtrudeGroup ge = (ExtrudeGroup)u.extrudeGroups[i];
                                if (ge.constructed)
                                {
                                    foreach (Vertex v in ge.extrudedVertices)
                                    {
                                        if (v.ContainedInComponent() && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone &&
                                            !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
                                        {
                                            // Only vertices on the same side as the selection are
                                            // used as sources: the positive side when the unit had
                                            // a selected positive polygon, otherwise the negative
                                            // side. Center and non-symmetric vertices were skipped
                                            // above.
                                            if (((u.hasSelectedPositivePoly && v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive) ||
                                                (!u.hasSelectedPositivePoly && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)))
                                            {
                                                if (v.GetSymmetricalVertex() != null)
                                                {
                                                    Util.UpdateSymmetricalVertexPosition(v, u.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
                
                #endregion
            }

            return reSored;
        }

        #region UpdateExtrudedComponents
        protected void UpdateExtrudedComponents()
        {
            UpdateExtrudedComponents(false);
        }
        /// <summary>
        /// Commits the operation. The final block that resets ou, beveled and extrudeGroupSorted
        /// and clears the unit list runs even when no mesh character is current.
        /// </summary>
        protected void UpdateExtrudedComponents(bool skipChangeChecking)
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
                // Per-unit cleanup runs only when the op moved or beveled something, or when the
                // caller passes skipChangeChecking.
                if ((ou || beveled) || skipChangeChecking)
                {
                    foreach (ExtrudeUnit u in ot)
                    {
                        // A unit counts as changed if any of its extrude groups is constructed;
                        // the first one found is enough.
                        bool clearGroup = false;
                        foreach (ExtrudeGroup g in u.extrudeGroups)
                        {
                            if (g.constructed)
                            {
                                clearGroup = true;
                                break;
                            }
                        }

                        if (clearGroup || skipChangeChecking)
                        {
                            if (ou || beveled)
                            {
                                if (clearGroup)
                                {
                                    // Overlap removal only runs for changed units. Its flag is
                                    // true only when auto removal is on, new polygons are being
                                    // created and removal is enabled.
                                    u.RemoveOverlappingPolys(AutoRemoveOverlappingPolygons && createNewPoly && RemoveOverlappingPolysEnabled);
                                }
                            }

                            if (createNewPoly)
                            {
                                u.component.TidyUpSubobjectArrays();
                                u.component.SynclonizeSelectionByPolygons();
                            }

                            // Each unit's component is deselected. If it has a subdivision
                            // component, its selection is then copied to the most subdivided mesh
                            // component.
                            u.component.selected = false;

                            if (u.component.subdivisionComponent != null)
                            {
                                Component.SynclonizeSelection_BaseMeshComponentToSubMeshComponent(u.component,
                                        u.component.mostSubDivisionMeshComponent);
                            }
                        }
                    }
                }
                // Refreshes components that are surface-attached to a unit's base mesh. A
                // component qualifies only if its binding is still among its character's
                // components (directly or through its most subdivided mesh), its own character is
                // editable, and it is bound to this exact base mesh.
                if (CanUpdateSurfaceDeform)
                {
                    ArrayList a = modelDesigner.AllEditableMeshCharacters;
                    foreach (ExtrudeUnit u in ot)
                    {
                        if (u.component.baseMeshComponent.tb_FaceBaryBindingInfo != null)
                        {
                            foreach (Component c in u.component.baseMeshComponent.tb_FaceBaryBindingInfo.Keys)
                            {
                                if (c.vertexBaryBindingComponent != null)
                                {
                                    if (c.vertexBaryBindingComponent.characterHolder.components.Contains(c.vertexBaryBindingComponent) ||
                                        c.vertexBaryBindingComponent.characterHolder.components.Contains(c.vertexBaryBindingComponent.mostSubDivisionMeshComponent))
                                    {
                                        if (a.Contains(c.characterHolder) && c.vertexBaryBindingComponent == u.component.baseMeshComponent)
                                        {
                                            Util.UpdateSurfaceAttaching(u.component, c);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Collects each character only once, so ComputeProfileData runs once per character
                // even when several units share it.
                ArrayList arUpdateCharacters = new ArrayList();
                foreach (ExtrudeUnit u in ot)
                {
                    if (!arUpdateCharacters.Contains(u.component.characterHolder))
                    {
                        arUpdateCharacters.Add(u.component.characterHolder);
                    }
                }

                foreach (CharacterHolder ch in arUpdateCharacters)
                {
                    ch.ComputeProfileData();
                }

                modelDesigner.changeFlags.selectionChanged = true;
                modelDesigner.transformManager.Update();

                if (createNewPoly && modelDesigner.SoftSelectionEnabled)
                {
                    modelDesigner.BuildSoftSelection();
                }

                // The smoothing record is applied before it is cleared, and UpdateMesh comes last
                // so the rebuilt mesh includes the restored smoothing.
                foreach (ExtrudeUnit u in ot)
                {
                    BaseComponent.ApplyVertexSmoothGroupInfoRecord(u.component, modelDesigner.IsSymmetryFlagOn && createNewPoly);
                    BaseComponent.ClearVertexSmoothGroupInfoRecord(u.component);
                    u.component.UpdateMesh();
                }
            }
            ou = false;

            beveled = false;

            extrudeGroupSorted = false;

            ClearExtrudeUnitsArray();

            modelDesigner.changeFlags.selectionChanged = true;
        }
        #endregion

        protected partial class ExtrudeUnit
        {
            public BaseExtrudeOp baseExtrudeOp;

            public Component component;
            public ArrayList extrudeGroups = new ArrayList();
            public ArrayList selectedVertices = new ArrayList();

            #region Cache for Vertex Update

            public ArrayList affectedVertices = new ArrayList();

            public Hashtable vertexOriginalPositions = new Hashtable();

            /// <summary>
            /// The snap lengths are static, so every unit shares one value of each;
            /// UpdateMeshVertexPosition resets the weld, top and bottom ones before each pass.
            /// </summary>
            public static ReferenceFloat refSnapLength;
            public static ReferenceFloat refWeldSnapLength = null;
            public static ReferenceFloat refTopSnapLength = null;
            public static ReferenceFloat refBottomSnapLength = null;

            public ArrayList arBridgeEdges = new ArrayList();
            public ArrayList arBridgePolys = new ArrayList();
            public ArrayList generatedPolys = new ArrayList();
            public ArrayList polysToOptimize = new ArrayList();

            private ArrayList edgeInsertVerts = new ArrayList();
            bool smoothingSorted;
            #endregion

            public bool hasSelectedNegativePoly = false;
            public bool hasSelectedPositivePoly = false;
            public Vector3 vAverageNormal;

            /// <summary>
            /// Read by BevelExtrudeGroup_Scale as a map from Vertex to its original Vector3
            /// position.
            /// </summary>
            public Hashtable vertexOriginalPositionTable;
            public Hashtable vertexMoveDirTable;

            #region Symmetry Switch

            public ArrayList symmetryVertsA = new ArrayList();
            public ArrayList symmetryVertsB = new ArrayList();
            public ArrayList symmetryPolysA = new ArrayList();
            public ArrayList symmetryPolysB = new ArrayList();
            public Hashtable tbRestore_Vert_Pos = new Hashtable();
            #endregion

            private bool subdivided = false;
            private bool edgeInsertVertsAddedToUpdateVerts = false;

            /// <summary>
            /// Returns true in every case and does not read the canUpdateSymmetry field.
            /// </summary>
            public bool CanUpdateSymmetry
            {
                get
                {
                    return true;
                }
            }

            public bool canUpdateSymmetry = true;
            public bool rebuildSymmetrySidePerformed = false;
            public bool updateMeshNeeded = false;

            #region Auto Weld

            public ArrayList vertsToSetSmoothGroup_Weld = new ArrayList();
            public ArrayList edgesToSetSmoothGroup_Weld = new ArrayList();
            bool SetSmoothingGroup_WeldPerformed = false;
            #endregion

            public bool ProjectConform;
            public bool projectConformPerformed = false;
            public bool AutoConnectEnabled = false;
            public bool KeepCutOutGeosOnAutoConnect;
            public bool SelfBooleanEnabled;
            public bool SelfBooleanRefine;
            public bool overlappingStyleDisabled;

            public ArrayList originalPolys=new ArrayList();

            #region Constructures
            /// <summary>
            /// Adds every polygon of the component to originalPolys and each selected one to
            /// polysToOptimize, in array order.
            /// </summary>
            public ExtrudeUnit(BaseExtrudeOp baseExtrudeOp, Component component)
            {
                this.baseExtrudeOp = baseExtrudeOp;

                this.component = component;

                for (int i = 0; i < this.component.ar_Polys.Length; i++)
                {
                    Polygon p = (Polygon)this.component.ar_Polys[i];
                    if (p.selected)
                    {
                        polysToOptimize.Add(p);
                    }
                    originalPolys.Add(p);
                }

                #region Parepare for Symmetry Switch

                // Symmetry pairs are gathered only when symmetry is on, new polygons are being
                // created and the component has a symmetry axis.
                if (this.baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && baseExtrudeOp.createNewPoly && this.component.symmetryAxis > -1)
                {
                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        if (!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone &&
                            !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
                        {
                            // Only positive-side vertices go into symmetryVertsA, and each one's
                            // mirror goes into symmetryVertsB at the same index, so the two lists
                            // stay index-aligned.
                            if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
                            {
                                symmetryVertsA.Add(v);
                                Vertex vSym = (Vertex)v.GetSymmetricalVertex();
                                symmetryVertsB.Add(vSym);
                            }
                        }
                    }

                    // Every polygon flag is set to true just before the loop below. That loop
                    // clears the flag of each polygon and its mirror, so every pair is added once.
                    foreach (BasePolygon p in this.component.ar_Polys)
                    {
                        ((Polygon)p).generalFlag = true;
                    }
                    foreach (Polygon p in this.component.ar_Polys)
                    {
                        if (p.generalFlag)
                        {
                            Polygon pSym = (Polygon)p.GetSymmetricalPolygon();
                            p.generalFlag = false;

                            if (pSym != null)
                            {
                                pSym.generalFlag = false;
                                symmetryPolysA.Add(p);
                                symmetryPolysB.Add(pSym);
                            }
                        }
                    }
                }
                #endregion
            }
            #endregion

            /// <summary>
            /// Forwards the old-to-new polygon map to each group, then maps the op's tracked
            /// polygon to its rebuilt version and highlights it.
            /// </summary>
            public void OnRebuildSymmetry(Hashtable old_new_centerPolyTable)
            {
                foreach (ExtrudeGroup g in extrudeGroups)
                {
                    g.OnRebuildSymmetry(old_new_centerPolyTable);
                }

                if (baseExtrudeOp.initialPoly != null)
                {
                    Polygon pNew = (Polygon)old_new_centerPolyTable[baseExtrudeOp.initialPoly];

                    // Once initialPoly2 is set it takes precedence, so later rebuilds follow the
                    // newest polygon. If initialPoly2 has no entry in the map, pNew is null and
                    // nothing changes, even when initialPoly itself does have an entry.
                    if (baseExtrudeOp.initialPoly2 != null)
                    {
                        pNew = (Polygon)old_new_centerPolyTable[baseExtrudeOp.initialPoly2];
                    }

                    if (pNew != null)
                    {
                        baseExtrudeOp.initialPoly2 = pNew;
                        baseExtrudeOp.modelDesigner.streamLineEngine.HighlightedPoly = pNew;
                    }
                }
            }

            public void CreateSegments(int extrusionDivision)
            {
            }
        }
    }
}
