/*
 * Collects what a spline rig works on, ties it to a path curve, and then handles curve-point
 * scaling, undo keys and saved selection state for VertexPathRigOp. SelectionInfo is built with
 * the object-mode radio button read once. In object mode it lists the selected mesh and instance
 * characters with their original matrices and scales; otherwise it builds one SelectionUnit per
 * component. BuildLinkInfo must run once a path curve is set: it finds where each object sits
 * along the curve and stores the object's matrix relative to the curve frame there.
 * CreateTransformKey records an undo key and sets keyCreated, and ScaleSelection does nothing
 * until that flag is set. GrapRecordData and SetRecordData move the selection state into a
 * RecordData and back, storing selected curve points as indices.
 */
namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    public partial class VertexPathRigOp : BaseModelingOperation
    {
        /// <summary>
        /// Bundles a sampled curve location: position, direction, tangent, an orientation frame and
        /// its position along the curve.
        /// </summary>
        private class StackPoint
        {
            public SlimDX.Vector3 vPos;
            public SlimDX.Vector3 vDir;
            public SlimDX.Vector3 vTangentDT;
            public ReferenceMatrix refMat;
            public float posInCurve;
        }
        private partial class SelectionInfo
        {
            private ModelDesigner modelDesigner;
            public VertexPathRigOp op;

            /// <summary>
            /// ar_Objects, ar_ObjectMats_Origintal and ar_ObjectScales_Origintal are filled
            /// together, so one index refers to the same object in all three lists.
            /// </summary>
            public ArrayList ar_Objects = new ArrayList();
            public ArrayList ar_ObjectMats_Origintal = new ArrayList();
            public ArrayList ar_ObjectScales_Origintal = new ArrayList();
            /// <summary>
            /// Sized to ar_Objects.Count by CreateObjectSelection and filled by
            /// BuildLinkInfo_Objects; an entry stays null when no curve position could be found for
            /// that object.
            /// </summary>
            public LinkInfo_Object[] ar_ObjectLinkIno;

            /// <summary>
            /// Holds each character that owns at least one SelectionUnit, with no duplicates.
            /// </summary>
            public ArrayList workOnCharacters = new ArrayList();
            public ArrayList selectionUnits = new ArrayList();
            /// <summary>
            /// True when some enabled component of a visible, selected mesh holds a selected
            /// element. The units then keep only weighted vertices, and the weights are the vertex
            /// weights instead of 1.
            /// </summary>
            public bool selectionOnly;

            public CharacterHolder chSpline;
            public ArrayList selectedCubicPts = new ArrayList();
            private LanlaNor.CubicPoint selectedCubicPtInteral;
            /// <summary>
            /// -1 means no point is selected; the selectedCubicPt setter restores -1 when the point
            /// is cleared.
            /// </summary>
            public int selectedCubicPtIndex = -1;
            public CharacterHolder selectedSpline;
            public CubicPoint underCursorCubicPt;
            public int underCursorCubicPtIndex;
            public CharacterHolder underCursorCubicPtSpline;
            /// <summary>
            /// -1 is the unconstrained default; the value travels through RecordData and is pushed
            /// back to the operation's ConstraintAxis.
            /// </summary>
            public int constraintAxis = -1;
            public SlimDX.Matrix directionalMat;
            public ReferenceMatrix refMatIni;
            public bool isInReverseDir;
            /// <summary>
            /// The true default is overwritten in the constructor by the object-mode radio button.
            /// </summary>
            public bool isObjectLevle = true;

            /// <summary>
            /// Within this code chSpline is assigned only in BuildLinkInfo, so this property and
            /// curve below need that call first.
            /// </summary>
            public CurveCharacter curvech
            {
                get
                {
                    return (CurveCharacter)this.chSpline.character;
                }
            }

            /// <summary>
            /// Only the first curve of the spline character is used.
            /// </summary>
            public Curve curve
            {
                get
                {
                    return (Curve)this.curvech.curves[0];
                }
            }

            public CubicPoint selectedCubicPt
            {
                get
                {
                    return this.selectedCubicPtInteral;
                }
                // Setting a non-null point leaves selectedCubicPtIndex unchanged, so callers must
                // set the index themselves; SetRecordData sets the index before the point.
                set
                {
                    this.selectedCubicPtInteral = value;
                    if (value == null)
                    {
                        this.selectedCubicPtIndex = -1;
                    }
                }
            }

            /// <summary>
            /// Estimates the cost of one live update as the affected vertex count times the number
            /// of points on the path curve and all additional curves. Only in soft selection mode,
            /// when that product exceeds 250000, does it return false. It returns true whenever no
            /// path curve is set.
            /// </summary>
            public bool UpdateInRealTimeEnabled
            {
                get
                {
                    if (op.pathCurveCharacter != null)
                    {
                        int nTotalCurvePoint = 0;
                        var curve = (Curve)((CurveCharacter)op.pathCurveCharacter.character).curves[0];
                        nTotalCurvePoint += curve.points.Count;
                        foreach (CharacterHolder chAdd in op.additionalChs)
                        {
                            curve = (Curve)((CurveCharacter)chAdd.character).curves[0];
                            nTotalCurvePoint += curve.points.Count;
                        }
                        int total = 0;
                        foreach (SelectionUnit u in selectionUnits)
                        {
                            // Skipping empty components keeps the ratio below from dividing by
                            // zero.
                            if (u.component.ar_Vertexs.Length == 0)
                                continue;
                            // When a finer subdivided mesh exists, the unit's vertex count is
                            // scaled by how many more vertices that mesh has. For example, 50
                            // selected of 1000 base vertices with 16000 subdivided vertices gives
                            // 16000 / 1000 * 50 = 800.
                            var mostSubCO = u.component.mostSubDivisionMeshComponent;
                            if (mostSubCO != u.component)
                            {
                                int nn = (int)((float)mostSubCO.ar_Vertexs.Length / (float)u.component.ar_Vertexs.Length * (float)u.vertices.Length);
                                total += nn;
                            }
                            else
                            {
                                total += u.vertices.Length;
                            }
                        }
                        if (op.isInSoftSelectionMode)
                        {
                            // With 800 vertices and 10 curve points the product is 8000, well
                            // under the limit; 2000 vertices and 200 points gives 400000 and
                            // disables real-time updates.
                            if (total * nTotalCurvePoint > 250000)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }

            public Hashtable tb_refUpVector = new Hashtable();
            private ArrayList snappingExcludeChs = new ArrayList();

            /// <summary>
            /// The directional view matrix is taken once, from the render target that is current at
            /// construction.
            /// </summary>
            public SelectionInfo(ModelDesigner modelDesigner, VertexPathRigOp op)
            {
                this.modelDesigner = modelDesigner;
                this.op = op;
                this.directionalMat = modelDesigner.graphicWindow.selectedPresentTarget.directionalViewDefinitionMatrix;

                this.isObjectLevle = modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.rdbObjectMode.Checked;

                // The maintain-length checkbox is re-enabled here; CreateSelectionUnits disables
                // it again when a sub-object selection exists.
                this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.cbxMaintainObjectLength.Enabled = true;

                if (this.isObjectLevle)
                {
                    // Object level and sub-object level fill different members: ar_Objects and its
                    // parallel lists, or selectionUnits and workOnCharacters.
                    this.CreateObjectSelection();
                }
                else
                {
                    this.CreateSelectionUnits();
                }
            }

            void CreateObjectSelection()
            {
                // Every editable mesh character the designer reports as selected is taken as is.
                // Instance characters are taken only when they are not hidden and are selected,
                // and they contribute their instance matrix and scale instead of the character's.
                var chs1 = modelDesigner.AllSelectedEditableMeshCharacters;
                var chs2 = modelDesigner.instanceCharacters;
                foreach (CharacterHolder ch in chs1)
                {
                    this.ar_Objects.Add(ch);
                    this.ar_ObjectMats_Origintal.Add(ch.character.baseMatrix);
                    this.ar_ObjectScales_Origintal.Add(ch.character.vScale);
                }
                foreach (CharacterHolder ch in chs2)
                {
                    if (ch.hidden_XXX) continue;
                    if (!ch.Selected) continue;
                    this.ar_Objects.Add(ch);
                    this.ar_ObjectMats_Origintal.Add(ch.instanceBaseMatrix);
                    this.ar_ObjectScales_Origintal.Add(ch.vInstanceScale);
                }
                // All entries start as null until BuildLinkInfo_Objects computes them.
                this.ar_ObjectLinkIno = new LinkInfo_Object[this.ar_Objects.Count];
            }

            /// <summary>
            /// Runs in two passes over visible, selected mesh characters. The first pass only
            /// decides selectionOnly by finding any selected polygon, selected edge or non-zero
            /// vertex weight, according to the current mode. The second pass builds the
            /// SelectionUnits. Subdivided components are replaced by their base mesh in both
            /// passes, so units refer to base-mesh vertices. Other object modes leave
            /// selectionUnits empty.
            /// </summary>
            void CreateSelectionUnits()
            {
                if (modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon
                    && modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.edge
                    && modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.vertex)
                {
                    return;
                }
                if (op.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex
                    || op.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge
                    || op.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
                {
                    foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                    {
                        if (ch.isMeshObject && !ch.hidden_XXX && ch.Selected)
                        {
                            foreach (Component co in ch.components)
                            {
                                if (co.Disabled) continue;
                                var tco = co;
                                // Subdivided components are checked through their base mesh, where
                                // the selection flags are read.
                                if (tco.Subdivided) tco = (Component)tco.baseMeshComponent;
                                if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
                                {
                                    foreach (Polygon p in tco.ar_Polys)
                                    {
                                        if (p.selected)
                                        {
                                            this.selectionOnly = true;
                                            break;
                                        }
                                    }
                                }
                                else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
                                {
                                    foreach (Edge e in tco.ar_Edges)
                                    {
                                        if (e.selected)
                                        {
                                            this.selectionOnly = true;
                                            break;
                                        }
                                    }
                                }
                                else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
                                {
                                    foreach (Vertex v in tco.ar_Vertexs)
                                    {
                                        if (v.weight != 0)
                                        {
                                            this.selectionOnly = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // One selected element anywhere is enough, so the search stops at the
                        // first hit.
                        if (this.selectionOnly) break;
                    }
                }
                if (this.selectionOnly)
                {
                    // A sub-object selection disables the whole spline-rig control panel and the
                    // maintain-length option.
                    modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.Enabled = false;
                    modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.cbxMaintainObjectLength.Enabled = false;
                }
                foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                {
                    if (ch.isMeshObject && !ch.hidden_XXX && ch.Selected)
                    {
                        foreach (Component co in ch.components)
                        {
                            if (co.Disabled) continue;
                            var tco = co;
                            if (tco.Subdivided) tco = (Component)tco.baseMeshComponent;
                            // inclusive marks a component that holds part of the selection; it is
                            // only computed when selectionOnly is set.
                            bool inclusive = false;
                            if (this.selectionOnly)
                            {
                                if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
                                {
                                    foreach (Polygon p in tco.ar_Polys)
                                    {

                                        if (p.selected)
                                        {
                                            inclusive = true;
                                            break;
                                        }
                                    }
                                }
                                else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
                                {
                                    foreach (Edge e in tco.ar_Edges)
                                    {
                                        if (e.selected)
                                        {
                                            inclusive = true;
                                            break;
                                        }
                                    }
                                }
                                else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
                                {
                                    foreach (Vertex v in tco.ar_Vertexs)
                                    {
                                        if (v.weight != 0)
                                        {
                                            inclusive = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Without a selection every enabled component is included; with one,
                            // only components that hold selected elements.
                            if (!this.selectionOnly | inclusive)
                            {
                                ArrayList vs = new ArrayList();
                                ArrayList ws = new ArrayList();
                                // Hidden vertices are always skipped. In selectionOnly mode the
                                // vertex filter uses v.weight in every mode, including polygon and
                                // edge, and that weight becomes the vertex's entry in ws.
                                foreach (Vertex v in tco.ar_Vertexs)
                                {
                                    if (!BaseVertex.IsHidden(v))
                                    {
                                        if (!this.selectionOnly || v.weight != 0)
                                        {
                                            vs.Add(v);
                                            ws.Add(this.selectionOnly ? v.weight : 1);
                                        }
                                    }
                                }
                                // A component whose vertices are all hidden or unweighted gets no
                                // unit.
                                if (vs.Count > 0)
                                {
                                    var unit = new SelectionUnit(this, tco, vs, ws, this.selectionOnly);
                                    this.selectionUnits.Add(unit);
                                    if (!this.workOnCharacters.Contains(tco.characterHolder))
                                    {
                                        this.workOnCharacters.Add(tco.characterHolder);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Binds the selection to op.pathCurveCharacter. It rebuilds the per-point matrix info
            /// of that curve and keeps the orientation frame at position 0 as refMatIni. Object
            /// level then links each object to the curve; otherwise each unit builds its own link.
            /// </summary>
            internal void BuildLinkInfo()
            {
                var ch = op.pathCurveCharacter;
                this.chSpline = ch;

                op.CreateCurvePointMatrixInfos(this.curvech);

                this.refMatIni = op.GetOrientationMatrix((CurveCharacter)ch.character, 0);
                if (isObjectLevle)
                {
                    BuildLinkInfo_Objects(ch);
                }
                else
                {
                    foreach (SelectionUnit u in this.selectionUnits)
                    {
                        u.BuildLink();
                    }
                }
            }

            /// <summary>
            /// Only the SelectionUnits are told about the new curve; object-level link info is left
            /// as built.
            /// </summary>
            internal void ChangePathCurve(CharacterHolder chNew)
            {
                foreach (SelectionUnit u in selectionUnits)
                {
                    u.ChangePathCurve(chNew);
                }
            }

            /// <summary>
            /// refMat0, offsetAngle, refUpVector and maintainObjectOrientation are saved and
            /// restored through RecordData; refGizmoMat is set by CreateTransformKey.
            /// </summary>
            public ReferenceMatrix refMat0;
            public float offsetAngle;
            public ReferenceMatrix refGizmoMat;
            public ReferenceVector3 refUpVector;
            public bool maintainObjectOrientation;
            /// <summary>
            /// Samples each cubic segment as a world-space polyline and projects each object's
            /// translation onto every pair of neighbouring samples. The nearest projection gives
            /// the object's position along the curve, from 0 to 1. The object matrix is then stored
            /// relative to the curve frame at that position. With more than one object, it also
            /// records each object's position within the span the objects cover, and the world
            /// length of that span.
            /// </summary>
            void BuildLinkInfo_Objects(CharacterHolder chSpline)
            {
                CurveCharacter curvech = (CurveCharacter)chSpline.character;
                Curve curve = (Curve)curvech.curves[0];
                // Segment sample points are moved into world space once, up front, so every object
                // is measured against the same transformed points.
                SlimDX.Matrix mc = curvech.GetCurveHoldingMatrix();
                SlimDX.Vector3[][] vPtSs = new SlimDX.Vector3[curve.segments.Count][];
                for (int i1 = 0; i1 < curve.segments.Count; i1++)
                {
                    var css = (CubicCurveSegment)curve.segments[i1];
                    vPtSs[i1] = new SlimDX.Vector3[css.vPts.Length];
                    for (int i2 = 0; i2 < css.vPts.Length; i2++)
                    {
                        vPtSs[i1][i2] = SlimDX.Vector3.TransformCoordinate(css.vPts[i2], mc);
                    }
                }
                SlimDX.Vector3 result = SlimDX.Vector3.Zero;
                for (int i = 0; i < this.ar_Objects.Count; i++)
                {
                    var ch = (CharacterHolder)this.ar_Objects[i];
                    SlimDX.Matrix m;
                    if (ch.isInstance)
                    {
                        m = ch.instanceBaseMatrix;
                    }
                    else
                    {
                        m = ch.character.baseMatrix;
                    }
                    var matOriginal = (SlimDX.Matrix)this.ar_ObjectMats_Origintal[i];
                    var vScale = (SlimDX.Vector3)this.ar_ObjectScales_Origintal[i];
                    // M41–M43 is the translation row of a SlimDX matrix, that is, the object's
                    // position.
                    SlimDX.Vector3 v = new SlimDX.Vector3(m.M41, m.M42, m.M43);
                    bool calculated = false;
                    float mostCloseDistance = float.MaxValue;
                    float mostClosePosInCurve = 0;
                    for (int i1 = 0; i1 < curve.segments.Count; i1++)
                    {
                        var css = (CubicCurveSegment)curve.segments[i1];
                        for (int i2 = 0; i2 < css.vPts.Length - 1; i2++)
                        {
                            var v1 = vPtSs[i1][i2];
                            var v2 = vPtSs[i1][i2 + 1];
                            var isAutoRotation = true;
                            // The code below treats result as the point on the v1–v2 line nearest
                            // to v.
                            My3DUtil.GetPointToLineDistance(v, v1, v2, isAutoRotation, ref result);

                            float segLen = (result - v1).Length();
                            float segLen2 = (v2 - v1).Length();
                            // relLen is the fraction of the way from v1 to v2. A zero-length
                            // sample pair gives NaN or infinity, which is reset to 0, and the
                            // fraction is capped at 1.
                            float relLen = segLen / segLen2;
                            if (float.IsInfinity(relLen) || float.IsNaN(relLen))
                            {
                                relLen = 0;
                            }
                            relLen = Math.Min(1, relLen);
                            // The length inside this segment is offset by segLengths[i1 - 1] for
                            // segments after the first and then divided by TotalLength. For
                            // example, 4 on a curve of total length 10 gives 0.4. A zero total
                            // length gives 0.
                            float posInC = CubicCurveSegment.GetInSegmentLength(css, i2, relLen);
                            posInC += i1 > 0 ? curve.segLengths[i1 - 1] : 0;
                            posInC = curve.TotalLength == 0 ? 0 : posInC / curve.TotalLength;
                            if (float.IsInfinity(posInC) || float.IsNaN(posInC))
                            {
                                posInC = 0;
                            }
                            posInC = Math.Min(1, posInC);
                            float dist = (result - v).Length();
                            // The strict comparison keeps the first of equally near candidates.
                            if (mostCloseDistance > dist)
                            {
                                calculated = true;
                                mostCloseDistance = dist;
                                mostClosePosInCurve = posInC;
                            }
                        }
                    }
                    // calculated stays false when no sample pair yielded a distance below
                    // float.MaxValue, and the link entry then stays null.
                    if (calculated)
                    {
                        var refMat = op.GetOrientationMatrix(curvech, mostClosePosInCurve);
                        if (refMat != null)
                        {
                            // The frame's translation is replaced by the curve point at that
                            // position, so the frame's origin lies on the curve. Then m equals mat
                            // times refMat.matrix, which is the object's placement relative to
                            // that frame.
                            SlimDX.Vector3 v30 = curvech.GetPoint(0, mostClosePosInCurve, true);
                            refMat.matrix.M41 = v30.X;
                            refMat.matrix.M42 = v30.Y;
                            refMat.matrix.M43 = v30.Z;
                            var mInv = SlimDX.Matrix.Invert(refMat.matrix);
                            ar_ObjectLinkIno[i] = new LinkInfo_Object();
                            ar_ObjectLinkIno[i].ch = ch;
                            ar_ObjectLinkIno[i].matOriginal = matOriginal;
                            ar_ObjectLinkIno[i].vScaleOriginal = vScale;
                            ar_ObjectLinkIno[i].mat = m * mInv;
                            ar_ObjectLinkIno[i].dist = mostCloseDistance;
                            ar_ObjectLinkIno[i].posInCurve = mostClosePosInCurve;
                        }
                    }
                }
                // Relative positions and span length are only computed for two or more objects.
                if (this.ar_Objects.Count > 1 && chSpline != null)
                {
                    this.maintainLengthPossible = true;
                    float minPosInC = 1f;
                    float maxPosInC = 0f;
                    // This loop reads posInCurve from every entry that received link info above.
                    foreach (LinkInfo_Object li in this.ar_ObjectLinkIno)
                    {
                        if (li == null) continue;
                        // minPosLinkInfo is the entry nearest the curve start. Because minPosInC
                        // starts at 1 and the test is strict, it stays unset if every object sits
                        // at position 1.
                        if (minPosInC > li.posInCurve)
                        {
                            minPosInC = li.posInCurve;
                            this.minPosLinkInfo = li;
                        }
                        if (maxPosInC < li.posInCurve)
                        {
                            maxPosInC = li.posInCurve;
                        }
                    }
                    // For example, objects at 0.2, 0.5 and 0.8 give t = 0.6 and relative positions
                    // 0, 0.5 and 1. If all objects share one position, t is 0 and the NaN results
                    // are reset to 0.
                    float t = Math.Max(0, maxPosInC - minPosInC);
                    for (int i = 0; i < this.ar_ObjectLinkIno.Length; i++)
                    {
                        if (this.ar_ObjectLinkIno[i] == null) continue;
                        float posInC = (this.ar_ObjectLinkIno[i].posInCurve - minPosInC) / t;
                        if (float.IsInfinity(posInC) || float.IsNaN(posInC))
                        {
                            posInC = 0;
                        }
                        this.ar_ObjectLinkIno[i].posInCurve_Relative = posInC;
                        this.ar_ObjectLinkIno[i].posInCurveIni = this.ar_ObjectLinkIno[i].posInCurve;
                        this.ar_ObjectLinkIno[i].ch_Spline = chSpline;
                    }
                    // portionLength is the world-space curve length between the first and last
                    // linked objects.
                    float lengthAtMin = Curve.GetLengthAtPoint_WorldSpace(curve, minPosInC);
                    float lengthAtMax = Curve.GetLengthAtPoint_WorldSpace(curve, maxPosInC) - lengthAtMin;
                    this.portionLength = lengthAtMax;
                }

            }
            private bool maintainLengthPossible;
            private LinkInfo_Object minPosLinkInfo;
            private float portionLength;
            private bool meshUpdateEverPerformed;
            /// <summary>
            /// True only when both MaintainObjectLengthPossible and the operation's
            /// MaintainObjectLength option are true.
            /// </summary>
            public bool MaintainLength
            {
                get
                {
                    return this.MaintainObjectLengthPossible && op.MaintainObjectLength;
                }
            }
            /// <summary>
            /// transformed and scaled are set by ScaleSelection and reset when a new transform key
            /// is made. keyCreated gates scaling, and totalSpinnedAngle is zeroed with each new
            /// key.
            /// </summary>
            public bool transformed;
            public bool scaled;
            public bool keyCreated;
            public float totalSpinnedAngle;

            public ReferenceMatrix[] curveMatrixInfo;

        }

        /// <summary>
        /// Scales the selected curve point and every point in selectedCubicPts by factors of 1 +
        /// vScale. It needs an undo key to exist and a selected point and spline. Each input
        /// component is first limited to the range −1 to 1 with its sign kept, so 2.5 becomes 1 and
        /// −0.3 stays −0.3, and a factor never exceeds 2.
        /// </summary>
        internal void ScaleSelection(SlimDX.Vector3 vScale)
        {
            if (selectionInfo == null || !selectionInfo.keyCreated)
            {
                return;
            }
            vScale.X = Math.Sign(vScale.X) * Math.Min(1f, Math.Abs(vScale.X));
            vScale.Y = Math.Sign(vScale.Y) * Math.Min(1f, Math.Abs(vScale.Y));
            vScale.Z = Math.Sign(vScale.Z) * Math.Min(1f, Math.Abs(vScale.Z));
            if (selectionInfo.selectedCubicPt == null || selectionInfo.selectedSpline == null)
            {
                return;
            }
            float uniformScale = 0f;
            var pt = selectionInfo.selectedCubicPt;
            // In soft selection mode the component with the largest magnitude drives a single
            // scale factor, with ties going to X, then Y. For example, (0.1, −0.4, 0.2) picks
            // −0.4, so a scale of 2 becomes 2 × 0.6 = 1.2, never below 0.01.
            if (this.isInSoftSelectionMode)
            {
                selectionInfo.scaled = true;
                float ax = Math.Abs(vScale.X);
                float ay = Math.Abs(vScale.Y);
                float az = Math.Abs(vScale.Z);
                if (ax >= ay && ax >= az)
                {
                    uniformScale = vScale.X;
                }
                else if (ay >= ax && ay >= az)
                {
                    uniformScale = vScale.Y;
                }
                else
                {
                    uniformScale = vScale.Z;
                }
                pt.scale = Math.Max(0.01f, pt.scale * (1f + uniformScale));
            }
            else
            {
                // Otherwise each axis is scaled separately. At vertex level the X scale is pinned
                // to 1. At object level each axis is held between 0.0001 and 10000.
                var vNew = new SlimDX.Vector3(pt.vScale.X * (1f + vScale.X), pt.vScale.Y * (1f + vScale.Y), pt.vScale.Z * (1f + vScale.Z));
                if (!selectionInfo.isObjectLevle)
                {
                    vNew.X = 1f;
                }
                else
                {
                    vNew.X = Math.Max(0.0001f, Math.Min(10000f, vNew.X));
                    vNew.Y = Math.Max(0.0001f, Math.Min(10000f, vNew.Y));
                    vNew.Z = Math.Max(0.0001f, Math.Min(10000f, vNew.Z));
                }
                pt.vScale = vNew;
                pt.useRotatedOrientation = this.UsingRotatiedOrientation;
            }
            // The multi-selection uses the same factors. Here both the soft scale and each vector
            // axis are also held between 0.01 and 100.
            foreach (CubicPoint p in selectionInfo.selectedCubicPts)
            {
                if (this.isInSoftSelectionMode)
                {
                    p.scale = Math.Min(100f, Math.Max(0.01f, p.scale * (1f + uniformScale)));
                }
                else
                {
                    var vNew = new SlimDX.Vector3(p.vScale.X * (1f + vScale.X), p.vScale.Y * (1f + vScale.Y), p.vScale.Z * (1f + vScale.Z));
                    if (!selectionInfo.isObjectLevle)
                    {
                        vNew.X = 1f;
                    }
                    else
                    {
                        vNew.X = Math.Max(0.0001f, Math.Min(10000f, vNew.X));
                        vNew.Y = Math.Max(0.0001f, Math.Min(10000f, vNew.Y));
                        vNew.Z = Math.Max(0.0001f, Math.Min(10000f, vNew.Z));
                    }
                    vNew.X = Math.Min(100f, Math.Max(0.01f, vNew.X));
                    vNew.Y = Math.Min(100f, Math.Max(0.01f, vNew.Y));
                    vNew.Z = Math.Min(100f, Math.Max(0.01f, vNew.Z));
                    p.vScale = vNew;
                    p.useRotatedOrientation = this.UsingRotatiedOrientation;
                }
            }
            // The point data is changed in place; the mesh update itself is left for the pending
            // update flagged here.
            selectionInfo.transformed = true;
            this.updatInWait = true;
        }

        /// <summary>
        /// A null key name makes the overload below use its default undo label.
        /// </summary>
        internal void CreateTransformKey(bool setGizmoMat)
        {
            this.CreateTransformKey(setGizmoMat, null);
        }
        /// <summary>
        /// Records an undo key before the selection is changed, and resets per-key state. Object
        /// level records the path curve and all selected objects. Sub-object level records the path
        /// curve, the additional curves and, outside soft selection mode, the vertices of every
        /// unit grouped by character. Both paths then record the curve matrix info, rebuild segment
        /// 0 and the point matrix infos of each recorded curve, and snapshot the gizmo matrix when
        /// asked.
        /// </summary>
        internal void CreateTransformKey(bool setGizmoMat, string strKey)
        {
            if (selectionInfo != null)
            {
                selectionInfo.totalSpinnedAngle = 0;
                if (selectionInfo.isObjectLevle)
                {
                    var chs = new ArrayList();
                    for (int i = 0; i < selectionInfo.ar_Objects.Count; i++)
                    {
                        var ch = (CharacterHolder)selectionInfo.ar_Objects[i];
                        chs.Add(ch);
                    }
                    var flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                    flags.polygonRetopoRewindDisabled = true;
                    base.modelDesigner.undoRedoManager.CreateTemperaryCharacterManipulationKey(strKey != null ? strKey : "Manipulate objects", this.pathCurveCharacter, chs, flags);
                    selectionInfo.keyCreated = true;
                    selectionInfo.transformed = false;
                    selectionInfo.RecordCurveMatrixInfo();
                    if (this.pathCurveCharacter != null)
                    {
                        var curvech = (CurveCharacter)this.pathCurveCharacter.character;
                        CurveCharacter.SetupCurveSegment(curvech, 0);
                        this.CreateCurvePointMatrixInfos(curvech);
                    }
                    if (setGizmoMat)
                    {
                        selectionInfo.refGizmoMat = new ReferenceMatrix(base.modelDesigner.transformManager.MatTransform);
                    }
                    else
                    {
                        selectionInfo.refGizmoMat = null;
                    }
                    return;
                }
                var chs2 = new ArrayList();
                var cownIs = new ArrayList();
                var wsIs = new ArrayList();
                var vxIs = new ArrayList();
                var vnIs = new ArrayList();
                var vbIs = new ArrayList();
                var vncIs = new ArrayList();
                var vnuIs = new ArrayList();
                // In soft selection mode no vertex lists are gathered, and the key covers only the
                // curve characters.
                if (!this.isInSoftSelectionMode)
                {
                    foreach (SelectionUnit u in selectionInfo.selectionUnits)
                    {
                        if (!chs2.Contains(u.component.characterHolder))
                        {
                            chs2.Add(u.component.characterHolder);
                        }
                    }
                    // For each character, the inner lists run in step with its units: base-mesh
                    // component, an empty weight list, the unit's vertices, an empty normal list,
                    // null, the custom-normal flags and the modified-normal flags. The outer lists
                    // run in step with chs2.
                    foreach (CharacterHolder ch2 in chs2)
                    {
                        var cowns = new ArrayList();
                        var wss = new ArrayList();
                        var vxs = new ArrayList();
                        var vns = new ArrayList();
                        var vbs = new ArrayList();
                        var vncs = new ArrayList();
                        var vnus = new ArrayList();
                        foreach (SelectionUnit u in selectionInfo.selectionUnits)
                        {
                            if (u.component.characterHolder == ch2)
                            {
                                cowns.Add(u.component.baseMeshComponent);
                                wss.Add(new ArrayList());
                                {
                                    var ar = new ArrayList();
                                    if (this.isInSoftSelectionMode)
                                    {
                                        foreach (Vertex v in u.vertices2)
                                        {
                                            ar.Add(v);
                                        }
                                    }
                                    else
                                    {
                                        foreach (Vertex v in u.vertices_Trans1)
                                        {
                                            ar.Add(v);
                                        }
                                    }
                                    var arns = new ArrayList();
                                    vxs.Add(ar);
                                    vns.Add(arns);
                                    vbs.Add(null);
                                }
                                vncs.Add(u.vertexNormalsCustomizedFlags);
                                vnus.Add(u.normalsModified);
                            }
                        }
                        cownIs.Add(cowns);
                        wsIs.Add(wss);
                        vxIs.Add(vxs);
                        vnIs.Add(vns);
                        vbIs.Add(vbs);
                        vncIs.Add(vncs);
                        vnuIs.Add(vnus);
                    }
                }
                // A vertex-level key is created only when some unit exists or soft selection is
                // on.
                if (cownIs.Count > 0 || this.isInSoftSelectionMode)
                {
                    var flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                    flags.polygonRetopoRewindDisabled = true;
                    var chs3 = new ArrayList();
                    if (selectionInfo.op.pathCurveCharacter != null)
                    {
                        chs3.Add(selectionInfo.op.pathCurveCharacter);

                    }
                    foreach (CharacterHolder ch in selectionInfo.op.additionalChs)
                    {
                        chs3.Add(ch);
                    }
                    base.modelDesigner.undoRedoManager.CreateTemperaryVertexNormalPositionRecord(strKey != null ? strKey : "Spline rig", chs3, chs2, cownIs, wsIs, vxIs, vnIs, vbIs, vncIs, vnuIs, false, flags);
                    selectionInfo.keyCreated = true;
                    selectionInfo.scaled = false;
                    selectionInfo.transformed = false;
                    selectionInfo.RecordCurveMatrixInfo();
                    foreach (CharacterHolder curveChObj in chs3)
                    {
                        var curvech = (CurveCharacter)curveChObj.character;
                        CurveCharacter.SetupCurveSegment(curvech, 0);
                        this.CreateCurvePointMatrixInfos(curvech);
                    }
                    if (setGizmoMat)
                    {
                        selectionInfo.refGizmoMat = new ReferenceMatrix(base.modelDesigner.transformManager.MatTransform);
                    }
                    else
                    {
                        selectionInfo.refGizmoMat = null;
                    }
                }
            }
        }

        /// <summary>
        /// The record is rebuilt on every call, so it reflects the state at that moment.
        /// </summary>
        public override object GrapRecordData()
        {
            CreateRecordData();
            return this.recordData;
        }

        /// <summary>
        /// Saves soft-selection mode, orientation data, the path curve, the selected spline and
        /// point, the constraint settings and the orientation option. refUpVector and refMat0 are
        /// copied into new reference objects, and tb_refUpVector entries are copied one by one.
        /// Selected points are stored as indices into the selected spline's first curve. A point
        /// not found there is stored as −1, which SetRecordData skips.
        /// </summary>
        private void CreateRecordData()
        {
            var rd = new RecordData();
            rd.isInSoftSelectionMode = this.isInSoftSelectionMode;
            var si = this.selectionInfo;
            if (si != null)
            {
                if (si.refUpVector != null)
                {
                    rd.refUpVector = new ReferenceVector3(si.refUpVector.v);
                }
                foreach (var k in si.tb_refUpVector.Keys)
                {
                    rd.tb_refUpVector[k] = si.tb_refUpVector[k];
                }
                if (si.refMat0 != null)
                {
                    rd.refMat = new ReferenceMatrix(si.refMat0.matrix);
                }
                rd.offsetAngle = si.offsetAngle;
                rd.pathCharacter = this.pathCurveCharacter;
                rd.selectedCubicPtIndex = si.selectedCubicPtIndex;
                rd.selectedSpline = si.selectedSpline;
                if (si.selectedSpline != null)
                {
                    var curve = (Curve)((CurveCharacter)si.selectedSpline.character).curves[0];
                    foreach (CubicPoint p in si.selectedCubicPts)
                    {
                        rd.selectedCubicPts.Add(curve.points.IndexOf(p));
                    }
                }

                rd.constraintAxis = si.constraintAxis;
                rd.isInReverseDir = si.isInReverseDir;

                rd.maintainObjectOrientation = si.maintainObjectOrientation;
            }
            this.recordData = rd;
        }

        /// <summary>
        /// Restores a record from CreateRecordData. The current selection state is cleared even
        /// when the record is null. The path curve is switched only if the saved one is still in
        /// pathCharacters and is not already current. Points are restored only if the saved spline
        /// is still the path curve or an additional curve and the saved index is in range.
        /// </summary>
        public override void SetRecordData(object objRecord)
        {
            base.modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Focus();
            if (this.selectionInfo != null)
            {
                selectionInfo.selectedCubicPt = null;
                selectionInfo.selectedCubicPtIndex = -1;
                selectionInfo.underCursorCubicPt = null;
                selectionInfo.underCursorCubicPtIndex = -1;
                selectionInfo.selectedCubicPts.Clear();
                selectionInfo.refUpVector = null;
                selectionInfo.refMat0 = null;
                selectionInfo.offsetAngle = 0;

                if (objRecord != null)
                {
                    var rd = (RecordData)objRecord;
                    this.isInSoftSelectionMode = rd.isInSoftSelectionMode;
                    if (rd.refUpVector != null)
                    {
                        selectionInfo.refUpVector = new ReferenceVector3(rd.refUpVector.v);
                    }
                    selectionInfo.tb_refUpVector.Clear();
                    foreach (var k in rd.tb_refUpVector.Keys)
                    {
                        selectionInfo.tb_refUpVector[k] = rd.tb_refUpVector[k];
                    }
                    if (rd.refMat != null)
                    {
                        selectionInfo.refMat0 = new ReferenceMatrix(rd.refMat.matrix);
                    }
                    selectionInfo.offsetAngle = rd.offsetAngle;
                    for (int i = 0; i < this.pathCharacters.Count; i++)
                    {
                        if (this.pathCharacters[i] == rd.pathCharacter)
                        {
                            // Already the current curve, so the units are not rebound.
                            if (this.pathCurveCharacterInternal == rd.pathCharacter)
                            {
                                break;
                            }
                            this.pathCurveCharacterInternal = rd.pathCharacter;
                            // The units are rebound and the combo box is moved to the matching
                            // entry, keeping the UI in step with the record.
                            this.selectionInfo.ChangePathCurve(rd.pathCharacter);
                            this.cmbxPathCurve.SelectedIndex = i;
                            break;
                        }
                    }
                    if (rd.selectedSpline != null)
                    {
                        if (rd.selectedSpline == this.pathCurveCharacter || this.additionalChs.Contains(rd.selectedSpline))
                        {
                            var curvech = (CurveCharacter)rd.selectedSpline.character;
                            var curve = (Curve)curvech.curves[0];
                            // An out-of-range index restores no selected point, but the point
                            // matrix infos below are still rebuilt.
                            if (rd.selectedCubicPtIndex > -1 && rd.selectedCubicPtIndex < curve.points.Count)
                            {
                                selectionInfo.selectedCubicPtIndex = rd.selectedCubicPtIndex;
                                selectionInfo.selectedSpline = rd.selectedSpline;
                                selectionInfo.selectedCubicPt = (LanlaNor.CubicPoint)curve.points[rd.selectedCubicPtIndex];
                                foreach (int i in rd.selectedCubicPts)
                                {
                                    // Extra point indices outside the current point range are skipped.
                                    if (i < 0 || i >= curve.points.Count) continue;
                                    selectionInfo.selectedCubicPts.Add(curve.points[i]);
                                }
                            }
                            this.CreateCurvePointMatrixInfos(curvech);
                        }
                    }
                    selectionInfo.constraintAxis = rd.constraintAxis;
                    // The constraint axis and reverse flag go both to the selection info and to
                    // the operation's own properties.
                    this.ConstraintAxis = rd.constraintAxis;
                    selectionInfo.isInReverseDir = rd.isInReverseDir;
                    this.IsInReverseConstraintDirection = rd.isInReverseDir;
                    selectionInfo.maintainObjectOrientation = rd.maintainObjectOrientation;

                    this.modelDesigner.mainForm.vertexModControl.vertexSplineRigCtrl.cbxMaintainOrientation.Checked = rd.maintainObjectOrientation;
                }

                // Marks the designer's selection as changed whenever selection info exists,
                // whether or not a record was applied.
                modelDesigner.changeFlags.selectionChanged = true;
            }
        }
    }
}
