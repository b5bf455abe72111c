/*
 * Calculates mirror symmetry for mesh components and stores it per vertex in
 * ar_VertexSymmetryInfos (none, center, positive side, partner index), along with the component's
 * symmetryAxis and symmetryWeld. Buttons on the settings control reach the batch CalculateSymmetry
 * through delegates. That path either pairs vertices by position across a chosen axis, or first
 * infers the axis from two fully weighted vertices. In topology mode, OnMouseDown collects clicked
 * vertices that alternate between the two sides. Once each side has a unique face, it calls the
 * polygon overload of CalculateSymmetry, which seeds GrowSymmetry to walk matching faces outward
 * breadth-first. The batch and click paths record an undo key before writing, then run
 * DoubleCheckSymmetry, rebuild the mesh and any subdivision, and select what stayed unpaired;
 * Render draws the pending click pairs.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public class CalculateSymmetryOp:BaseModelingOperation
    {
        #region nested classes

		/// <summary>
		/// Chosen by UpdateMode from the radio buttons. Only ByPosition re-enables normal item
		/// selection. ByTopology turns clicks into vertex pairs, and ShowSymmetry is what
		/// inSymmetryMode reports.
		/// </summary>
		private enum Mode
		{
            ByTopology = 0,
            ByPosition = 1,
            ShowSymmetry = 2
		}

        #endregion

        #region private fields

		/// <summary>
		/// Written only by UpdateMode, which the constructor calls once and the control calls again
		/// through its updateMode delegate.
		/// </summary>
		private CalculateSymmetryOp.Mode mode;

        /// <summary>
        /// The vertices exactly as clicked, kept parallel to selectedVerts, one entry per accepted
        /// click. Render reads screen coordinates from these, because the screen arrays it indexes
        /// belong to the clicked vertex's own component.
        /// </summary>
        private ArrayList selectedVertsOriginal = new ArrayList();

        /// <summary>
        /// Clicked vertices mapped up to their top subdivision parent. The entries alternate sides:
        /// even positions are side A and odd positions are side B, so clicks a0, b0, a1, b1 pair a0
        /// with b0 and a1 with b1.
        /// </summary>
        private ArrayList selectedVerts = new ArrayList();

        #endregion

        #region auto instance properties

		/// <summary>
		/// Axis index used by the position-based calculation. X gives 0 and Y gives 1; any other
		/// state, including neither of those two buttons being checked, falls through to 2.
		/// </summary>
		private int SymmetryIndex
		{
			get
			{
				if(this.modelDesigner.mainForm.vertexModControl.calculateSymmetryCtrl.rdbSkinSymmetryX.Checked)
                {
                    return 0;
                }
                if (this.modelDesigner.mainForm.vertexModControl.calculateSymmetryCtrl.rdbSkinSymmetryY.Checked)
                {
                    return 1;
                }
                return 2;
			}
		}

        /// <summary>
        /// Distance tolerance taken from the numeric control, converted from its decimal Value. A
        /// value of zero or less makes the position path mark every chosen vertex as unpaired.
        /// </summary>
        private float Threshold
        {
            get
            {
                return (float)this.modelDesigner.mainForm.vertexModControl.calculateSymmetryCtrl.nTxtThreshold.Value;
            }
        }
        /// <summary>
        /// Passed as selectedVertsOnly to the topology calculation in OnMouseDown. When it is true,
        /// GrowSymmetry records a pair only when both vertices have weight above zero.
        /// </summary>
        public Boolean TopologySelectionOnly
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.calculateSymmetryCtrl.SelectionOnly;
            }
        }

		public bool inSymmetryMode
		{
			get
			{
				return this.mode == CalculateSymmetryOp.Mode.ShowSymmetry;
			}
		}

        /// <summary>
        /// Builds a fresh list on every read, so callers may Clear and refill the result without
        /// touching selectedVerts. For clicks a0, b0, a1, b1 this returns a0, a1.
        /// </summary>
        private ArrayList selectedVertsA
        {
            get
            {
                ArrayList verts = new ArrayList();
                
                for (int i = 0; i < this.selectedVerts.Count; i++)
                {
                    if (i % 2 == 0)
                    {
                        verts.Add(this.selectedVerts[i]);
                    }
                }
                return verts;
            }
        }

        /// <summary>
        /// Odd positions of selectedVerts, again as a new list; for clicks a0, b0, a1, b1 this
        /// returns b0, b1.
        /// </summary>
        private ArrayList selectedVertsB
        {
            get
            {
                ArrayList verts = new ArrayList();
                
                for (int i = 0; i < this.selectedVerts.Count; i++)
                {
                    if (i % 2 != 0)
                    {
                        verts.Add(this.selectedVerts[i]);
                    }
                }
                return verts;
            }
        }

        /// <summary>
        /// Item selection stays locked in topology and show modes, because there left clicks feed
        /// selectedVerts instead of the normal selection.
        /// </summary>
        public override bool ItemSelectionOpLocked
        {
            get
            {
                if(mode == Mode.ByPosition)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Follows the same rule as ItemSelectionOpLocked: the clear action works only in
        /// ByPosition.
        /// </summary>
        public override bool ItemClearActionDisabled
        {
            get
            {
                if (mode == Mode.ByPosition)
                {
                    return false;
                }
                return true;
            }
            
        } 

        #endregion

        #region public and static methods

		/// <summary>
		/// Hooks the control's four delegates to this instance, so the buttons run the private
		/// Calculate methods here. It then calls UpdateMode so mode matches the radio buttons
		/// before the first click or render.
		/// </summary>
		public CalculateSymmetryOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxCalculateSymmetry, modelDesigner.mainForm.vertexModControl.calculateSymmetryCtrl)
		{
			this.helpKeyString = "Topics\\Modeling\\Vertex Section\\Mesh Vertex\\Calculate Symmetry.htm";
            this.gbxSettings = this.modelDesigner.mainForm.vertexModControl.calculateSymmetryCtrl.gbxMain;
            this.itemTransformOpLocked = true;
            this.constraintObjectSelectionToOneOnAtivated = true;
            this.modelDesigner.mainForm.vertexModControl.calculateSymmetryCtrl.calculateSelection = new CalculateSymmetryCtrl.CalculateSelection(this.CalculateSelection);
            this.modelDesigner.mainForm.vertexModControl.calculateSymmetryCtrl.calculateAll = new CalculateSymmetryCtrl.CalculateAll(this.CalculateAll);
            this.modelDesigner.mainForm.vertexModControl.calculateSymmetryCtrl.calculateFromEdge = new CalculateSymmetryCtrl.CalculateFromEdge(this.CalculateFromEdge);
            this.modelDesigner.mainForm.vertexModControl.calculateSymmetryCtrl.updateMode = new CalculateSymmetryCtrl.UpdateMode(this.UpdateMode);
            // Also clears any collected clicks through ClearInnerInfo and refreshes every view.
            UpdateMode();
		}

        public override void Begin()
        {
            base.Begin();
        }

        public override void Exit()
        {
            base.Exit();
        }

		/// <summary>
		/// Called at the end of each calculation, so the user sees the vertices, edges or faces
		/// that failed to get a partner.
		/// </summary>
		public void SelectNoneSymmetrySubobjects(Component component)
		{
            SelectSymmetrySubobjects(component, true, false, false);
		}

        /// <summary>
        /// Replaces the selection in the current object mode (vertex, edge or polygon); any other
        /// mode leaves the selection alone. Only the first true flag counts, checked in the order
        /// nonSymmetrical, symmetryNegative, symmetryPositive. When the component has symmetryAxis
        /// -1, the list stays empty and the selection is replaced with nothing.
        /// </summary>
        public void SelectSymmetrySubobjects(Component component, bool nonSymmetrical, bool symmetryNegative, bool symmetryPositive)
        {
            Component targetComponent = component;
            // For a subdivided component, both the reading and the selecting happen on its base
            // mesh component.
            if (targetComponent.Subdivided)
            {
                targetComponent = (Component)targetComponent.baseMeshComponent;
            }

            if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
            {
                ArrayList verts = new ArrayList();
                // A symmetryAxis of -1 means no symmetry; DoubleCheckSymmetry sets it that way
                // when no real pair remains.
                if (targetComponent.symmetryAxis > -1)
                {
                    foreach (Vertex vertTmp in targetComponent.ar_Vertexs)
                    {
                        if (!vertTmp.IsHidden())
                        {
                            if (nonSymmetrical)
                            {
                                // Picks only vertices flagged as having no partner; center
                                // vertices are not included.
                                if (vertTmp.component.ar_VertexSymmetryInfos[vertTmp.vertexIndexInArray].symmetryNone)
                                {
                                    verts.Add(vertTmp);
                                }
                            }
                            else
                            {
                                // Center and unpaired vertices belong to neither side. Among the
                                // rest, negative means symmetryPositive is false.
                                if (!vertTmp.component.ar_VertexSymmetryInfos[vertTmp.vertexIndexInArray].symmetryNone &&
                                   !vertTmp.component.ar_VertexSymmetryInfos[vertTmp.vertexIndexInArray].symmetryCenter)
                                {
                                    if (symmetryNegative)
                                    {
                                        if (!vertTmp.component.ar_VertexSymmetryInfos[vertTmp.vertexIndexInArray].symmetryPositive)
                                        {
                                            verts.Add(vertTmp);
                                        }
                                    }
                                    else if (symmetryPositive)
                                    {
                                        if (vertTmp.component.ar_VertexSymmetryInfos[vertTmp.vertexIndexInArray].symmetryPositive)
                                        {
                                            verts.Add(vertTmp);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                targetComponent.MergeVertexSelection(verts, ModelDesigner.SelectionOperator.replace);
                return;
            }
            if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
            {
                ArrayList edges = new ArrayList();
                if (targetComponent.symmetryAxis > -1)
                {
                    foreach (Edge edgeTmp in targetComponent.ar_Edges)
                    {
                        if (!edgeTmp.IsHidden())
                        {
                            if (nonSymmetrical)
                            {
                                // The bracketed test fails only when both ends are marked center
                                // and not none. So this picks edges that lack a symmetrical edge,
                                // except those lying fully on the seam.
                                if ((edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertA().vertexIndexInArray].symmetryNone ||
                                    !edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertA().vertexIndexInArray].symmetryCenter ||
                                    edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertB().vertexIndexInArray].symmetryNone ||
                                    !edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertB().vertexIndexInArray].symmetryCenter) &&
                                    edgeTmp.GetSymmetricalEdge() == null)
                                {
                                    edges.Add(edgeTmp);
                                }
                            }
                            else
                            {
                                // Each endpoint is sorted into at most one class. Center counts
                                // only when the vertex is not none, and positive or negative only
                                // when it is neither none nor center.
                                bool vertNoneA = edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertA().vertexIndexInArray].symmetryNone;
                                bool vertNoneB = edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertB().vertexIndexInArray].symmetryNone;

                                bool vertCenterA = edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertA().vertexIndexInArray].symmetryNone ? false : edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertA().vertexIndexInArray].symmetryCenter;
                                bool vertCenterB = edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertB().vertexIndexInArray].symmetryNone ? false : edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertB().vertexIndexInArray].symmetryCenter;

                                bool vertPositiveA = (!edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertA().vertexIndexInArray].symmetryNone &&
                                                    !edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertA().vertexIndexInArray].symmetryCenter &&
                                                    edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertA().vertexIndexInArray].symmetryPositive);

                                bool vertPositiveB = (!edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertB().vertexIndexInArray].symmetryNone &&
                                                    !edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertB().vertexIndexInArray].symmetryCenter &&
                                                    edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertB().vertexIndexInArray].symmetryPositive);
                                bool vertNegativeA = (!edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertA().vertexIndexInArray].symmetryNone &&
                                                    !edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertA().vertexIndexInArray].symmetryCenter &&
                                                    !edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertA().vertexIndexInArray].symmetryPositive);

                                bool vertNegativeB = (!edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertB().vertexIndexInArray].symmetryNone &&
                                                    !edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertB().vertexIndexInArray].symmetryCenter &&
                                                    !edgeTmp.component.ar_VertexSymmetryInfos[edgeTmp.GetVertB().vertexIndexInArray].symmetryPositive);

                                // An edge belongs to the negative side when one end is negative
                                // and the other is not positive. For example, negative plus center
                                // is picked, while negative plus positive, which crosses the seam,
                                // is not.
                                if (symmetryNegative)
                                {
                                    if (vertNegativeA && !vertPositiveB)
                                    {
                                        edges.Add(edgeTmp);
                                    }
                                    else if (vertNegativeB && !vertPositiveA)
                                    {
                                        edges.Add(edgeTmp);
                                    }
                                }
                                else if (symmetryPositive)
                                {
                                    // Mirrors the negative rule: one end positive and the other
                                    // not negative.
                                    if (vertPositiveA && !vertNegativeB)
                                    {
                                        edges.Add(edgeTmp);
                                    }
                                    else if (vertPositiveB && !vertNegativeA)
                                    {
                                        edges.Add(edgeTmp);
                                    }
                                }
                            }
                        }
                    }
                }
                targetComponent.MergeEdgeSelection(edges, ModelDesigner.SelectionOperator.replace);
                return;
            }
            if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
            {
                ArrayList polys = new ArrayList();
                if (targetComponent.symmetryAxis > -1)
                {
                    foreach (Polygon polyTmp in targetComponent.ar_Polys)
                    {
                        if (!polyTmp.hidden)
                        {
                            if (nonSymmetrical)
                            {
                                // A face counts as unpaired purely when it has no symmetrical
                                // polygon, whatever its vertex flags say.
                                if (polyTmp.GetSymmetricalPolygon() == null)
                                {
                                    polys.Add(polyTmp);
                                }
                            }
                            else
                            {
                                // hasA records a negative-side corner and hasB a positive-side
                                // corner; center and unpaired corners are ignored. A face is
                                // picked only when all its sided corners lie on one side, so a
                                // face whose corners are all center has neither flag and is never
                                // picked.
                                bool hasA = false;
                                bool hasB = false;
                                foreach (Vertex vert in polyTmp.GetVertexArray())
                                {
                                    if (!vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryNone &&
                                        !vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter)
                                    {
                                        if (vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive)
                                        {
                                            hasB = true;
                                        }
                                        else
                                        {
                                            hasA = true;
                                        }
                                    }
                                }
                                if (symmetryNegative)
                                {
                                    if (hasA && !hasB)
                                    {
                                        polys.Add(polyTmp);
                                    }
                                }
                                else if (symmetryPositive)
                                {
                                    if (!hasA && hasB)
                                    {
                                        polys.Add(polyTmp);
                                    }
                                }
                            }                            
                        }
                    }
                }
                targetComponent.MergePolygonSelection(polys, ModelDesigner.SelectionOperator.replace);
                return;
            }            
        }

        /// <summary>
        /// Position pairing on the chosen axis, restricted to visible vertices with weight above
        /// zero.
        /// </summary>
        private void CalculateSelection()
        {
            CalculateSymmetry(this.SymmetryIndex, false, true);
        }

        /// <summary>
        /// Position pairing on the chosen axis over every visible vertex of each enabled component.
        /// </summary>
        private void CalculateAll()
        {
            CalculateSymmetry(this.SymmetryIndex, false, false);
        }
        
        private void CalculateFromEdge()
        {
            this.CalculateFromEdge(false);
        }

        /// <summary>
        /// An index of -1 makes the batch path infer each component's axis from exactly two
        /// vertices of weight 1. When autoThreshold is true, the tolerance comes from the object
        /// radius instead of the control. The result is true when at least one component was
        /// written.
        /// </summary>
        public bool CalculateFromEdge(bool autoThreshold)
        {
            return CalculateSymmetry(-1, autoThreshold, false);
        }

        /// <summary>
        /// Runs in two phases. First it gathers, per selected editable mesh character, the target
        /// components, their candidate vertices and an axis index, in parallel lists: entry m of
        /// characters, cmps, vertss and indexs belongs to one character, and entry n inside those
        /// belongs to one component. Then it records a single undo key covering everything and
        /// writes the flags. If the current character is not a non-instance mesh object, it returns
        /// false after only setting the show flags.
        /// </summary>
        private bool CalculateSymmetry(int symmetryIndex, bool autoThreshold, bool selectedvertsOnly)
        {
            this.modelDesigner.symmetryShowRequired = true;
            this.modelDesigner.symmetryShowJustSet = true;
            bool result = false;
            // The show flags above are set even when this test fails and nothing is calculated.
            if (this.modelDesigner.CharacterCurrent != null && this.modelDesigner.characterCurrent.isMeshObject && !this.modelDesigner.characterCurrent.isInstance)
            {
                Cursor oldCursor = this.modelDesigner.mainForm.Cursor;
                // The wait cursor is shown during the work; the saved cursor is put back after all
                // characters are done.
                this.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                ArrayList characters = new ArrayList();
                ArrayList cmps = new ArrayList();
                ArrayList vertss = new ArrayList();
                ArrayList indexs = new ArrayList();
                foreach (CharacterHolder characterHolder in this.modelDesigner.AllSelectedEditableMeshCharacters)
                {
                    ArrayList components = new ArrayList();
                    ArrayList verts = new ArrayList();
                    ArrayList indices = new ArrayList();
                    foreach (Component component in characterHolder.components)
                    {
                        if (!component.Disabled)
                        {
                            Component targetComponent = component;
                            if (targetComponent.Subdivided)
                            {
                                targetComponent = (Component)targetComponent.baseMeshComponent;
                            }
                            // With a fixed axis, a component takes part only when at least two
                            // candidate vertices remain: visible ones, further limited to weight
                            // above zero in selection mode.
                            if (symmetryIndex > -1)
                            {
                                ArrayList verts2 = new ArrayList();
                                foreach (Vertex vert in targetComponent.ar_Vertexs)
                                {
                                    if (!vert.IsHidden() && (!selectedvertsOnly || vert.weight > 0f))
                                    {
                                        verts2.Add(vert);
                                    }
                                }
                                if (verts2.Count > 1)
                                {
                                    components.Add(targetComponent);
                                    verts.Add(verts2);
                                    indices.Add(symmetryIndex);
                                }
                            }
                            else
                            {
                                // The axis is inferred from vertices with weight exactly 1f, and
                                // exactly two are required. A component with one, three or more
                                // such vertices is skipped for this run.
                                ArrayList verts2 = new ArrayList();
                                foreach (Vertex vert in targetComponent.ar_Vertexs)
                                {
                                    if (vert.weight == 1f)
                                    {
                                        verts2.Add(vert);
                                    }
                                }
                                if (verts2.Count == 2)
                                {
                                    // The vector between the two marked vertices, read from their
                                    // geometry positions in the order found in ar_Vertexs.
                                    Vector3 direction = ((Vertex)verts2[1]).component.ar_VertexGeometryInfos[((Vertex)verts2[1]).vertexIndexInArray].vPos_XXX - ((Vertex)verts2[0]).component.ar_VertexGeometryInfos[((Vertex)verts2[0]).vertexIndexInArray].vPos_XXX;

                                    float absX = Math.Abs(direction.X);
                                    float absY = Math.Abs(direction.Y);
                                    float absZ = Math.Abs(direction.Z);
                                    // The largest absolute component picks the axis. X wins a tie
                                    // with either other axis, and Y wins a tie with Z. For
                                    // example, (0.1, 0.2, 3) gives 2, (1, 2, 2) gives 1, and (2,
                                    // 2, 0) gives 0.
                                    int axis = 0;
                                    if (absY > absX && absY >= absZ)
                                    {
                                        axis = 1;
                                    }
                                    else if (absZ > absX && absZ > absY)
                                    {
                                        axis = 2;
                                    }
                                    // Once the axis is known, every visible vertex is a candidate,
                                    // not just the two marked ones.
                                    ArrayList verts3 = new ArrayList();
                                    foreach (Vertex vert in targetComponent.ar_Vertexs)
                                    {
                                        if (!vert.IsHidden())
                                        {
                                            verts3.Add(vert);
                                        }
                                    }
                                    if (verts3.Count > 1)
                                    {
                                        components.Add(targetComponent);
                                        verts.Add(verts3);
                                        indices.Add(axis);
                                    }
                                }
                            }
                        }
                    }
                    // A character is listed only when at least one of its components qualified, so
                    // the undo key never includes characters that will not be touched.
                    if (components.Count > 0)
                    {
                        characters.Add(characterHolder);
                        cmps.Add(components);
                        vertss.Add(verts);
                        indexs.Add(indices);
                    }
                }
                if (characters.Count > 0)
                {
                    // The undo key is created before any symmetry info is changed, and
                    // symmetry-info clearing is suppressed on it. One key covers all characters,
                    // so a single undo restores them together.
                    ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                    undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
                    this.modelDesigner.undoRedoManager.CreateVertexSymmetryKey("Calculate symmetry", characters, cmps, undoRedoFlags);
                    for (int m = 0; m < characters.Count; m++)
                    {
                        CharacterHolder characterHolder = (CharacterHolder)characters[m];
                        ArrayList components = (ArrayList)cmps[m];
                        ArrayList verts = (ArrayList)vertss[m];
                        ArrayList indices = (ArrayList)indexs[m];
                        for (int n = 0; n < components.Count; n++)
                        {
                            Component component = (Component)components[n];
                            ArrayList verts2 = (ArrayList)verts[n];

                            int attachSetIndex = (int)indices[n];
                            // generalFlag is reset on every vertex and then set only on the
                            // candidates. The loops below write only flagged vertices, so vertices
                            // outside the candidate set keep their previous flags.
                            for (int i = 0; i < component.totalNumVertexs; i++)
                            {
                                ((Vertex)component.ar_Vertexs[i]).generalFlag = false;
                            }
                            foreach (Vertex vert in verts2)
                            {
                                vert.generalFlag = true;
                            }
                            // Either the control value or one ten-thousandth of the object radius;
                            // for example, a radius of 50 gives 0.005.
                            float threshold;
                            if (!autoThreshold)
                            {
                                threshold = this.Threshold;
                            }
                            else
                            {
                                threshold = 0.0001f * ((BasicVisibleObject)component.characterHolder.CharacterObject).ObjectRadius;
                            }
                            if (threshold > 0f)
                            {
                                ArrayList pairedVerts;
                                ArrayList otherVerts;
                                ArrayList unpairedVerts;
                                float resultValue;
                                // Position pairing on this axis is delegated to SkinSymmetryOp.
                                // Only the paired and unpaired outputs are used here; otherVerts
                                // and resultValue are not read.
                                SkinSymmetryOp.UpdateSkinSymmetryInfo_s(component, attachSetIndex, 0f, threshold, false, true, out pairedVerts, out otherVerts, out unpairedVerts, out resultValue);
                                ArrayList centerVerts = new ArrayList();
                                ArrayList sideVerts = new ArrayList();
                                // An unpaired vertex lying within the tolerance of coordinate 0 on
                                // the axis becomes a center vertex, and any other unpaired vertex
                                // is a side vertex with no partner. For example, with axis 0 and
                                // threshold 0.01, x = 0.004 is center and x = 0.3 is side.
                                foreach (Vertex vert in unpairedVerts)
                                {
                                    bool isCenter = false;
                                    if (attachSetIndex == 0)
                                    {
                                        isCenter = Math.Abs(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.X) < threshold;
                                    }
                                    else if (attachSetIndex == 1)
                                    {
                                        isCenter = Math.Abs(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Y) < threshold;
                                    }
                                    else
                                    {
                                        isCenter = Math.Abs(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Z) < threshold;
                                    }
                                    if (isCenter)
                                    {
                                        centerVerts.Add(vert);
                                    }
                                    else
                                    {
                                        sideVerts.Add(vert);
                                    }
                                }
                                // Set before pairing is written. If nothing ends up paired,
                                // DoubleCheckSymmetry below puts it back to -1.
                                component.symmetryAxis = attachSetIndex;
                                component.symmetryWeld = true;
                                foreach (Vertex vert in pairedVerts)
                                {
                                    // Pairing needs a flagged vertex with a known match index; the
                                    // partner's own flag is not tested. The visited vertex is
                                    // marked negative and its match positive, and each stores the
                                    // other's index.
                                    if (vert.generalFlag && component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].matchingSymmetricVertexIndex != -1)
                                    {
                                        Vertex vertexBase_XXX = (Vertex)component.ar_Vertexs[component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].matchingSymmetricVertexIndex];
                                        // The old links are broken before the new flags are
                                        // written. In the other order, the reciprocal check in
                                        // ClearSymmetryLink would find the new pair pointing at
                                        // each other and reset the partner just written.
                                        this.ClearSymmetryLink(vert);
                                        this.ClearSymmetryLink(vertexBase_XXX);
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryNone = false;
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter = false;
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive = false;
                                        vertexBase_XXX.component.ar_VertexSymmetryInfos[vertexBase_XXX.vertexIndexInArray].symmetryNone = false;
                                        vertexBase_XXX.component.ar_VertexSymmetryInfos[vertexBase_XXX.vertexIndexInArray].symmetryCenter = false;
                                        vertexBase_XXX.component.ar_VertexSymmetryInfos[vertexBase_XXX.vertexIndexInArray].symmetryPositive = true;
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryVertexIndex = vertexBase_XXX.vertexIndexInArray;
                                        vertexBase_XXX.component.ar_VertexSymmetryInfos[vertexBase_XXX.vertexIndexInArray].symmetryVertexIndex = vert.vertexIndexInArray;
                                    }
                                }
                                // A center vertex is stored as its own partner, which is what
                                // marks it on the seam.
                                foreach (Vertex vert in centerVerts)
                                {
                                    if (vert.generalFlag)
                                    {
                                        this.ClearSymmetryLink(vert);
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryNone = false;
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter = true;
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryVertexIndex = vert.vertexIndexInArray;
                                    }
                                }
                                // Side vertices lose any partner, and symmetryPositive is left as
                                // it was because the none flag overrides it everywhere it is read.
                                foreach (Vertex vert in sideVerts)
                                {
                                    if (vert.generalFlag)
                                    {
                                        this.ClearSymmetryLink(vert);
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryNone = true;
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter = false;
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryVertexIndex = -1;
                                    }
                                }
                            }
                            else
                            {
                                // With no usable tolerance, every candidate is reset to unpaired.
                                foreach (Vertex vert in component.ar_Vertexs)
                                {
                                    if (vert.generalFlag)
                                    {
                                        this.ClearSymmetryLink(vert);
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryNone = true;
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter = false;
                                        vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryVertexIndex = -1;
                                    }
                                }
                            }
                            // The remaining steps run in this order: settle the axis, rebuild the
                            // mesh, deselect the component, redo the subdivision when one exists,
                            // and finally select what stayed unpaired so the result is visible.
                            this.DoubleCheckSymmetry(component);
                            component.UpdateMesh();
                            component.selected = false;
                            if (component.subdivisionComponent != null && component.totalNumVertexs > 0)
                            {
                                Component.SubDivideComponent(component, component.subdivisionLevel);
                            }
                            this.SelectNoneSymmetrySubobjects(component);
                            // This is set once any component reaches this point, whether or not
                            // any pair was actually found.
                            result = true;
                        }
                        // Profile data is recomputed once per character, after all its components
                        // are written.
                        characterHolder.ComputeProfileData();
                    }
                }
                this.modelDesigner.mainForm.Cursor = oldCursor;
                
            }
            return result;
        }

        /// <summary>
        /// Both faces of the shared edge act as seeds, and both start lists hold the same two edge
        /// vertices. The edge's ends therefore map to themselves and become center vertices. It
        /// returns false for a border edge (one face missing) or for faces with different corner
        /// counts, and vertexSymmetryTable receives the mapping found.
        /// </summary>
        public bool CalculateSymmetry(Component c, ArrayList centerVerts, Edge commoneEdge, bool resetNeeded, out Hashtable vertexSymmetryTable)
        {
            vertexSymmetryTable = new Hashtable();

            Polygon polyA = (Polygon)commoneEdge.GetPolyA();
            Polygon polyB = (Polygon)commoneEdge.GetPolyB();
            if (polyA == null || polyB == null)
            {
                return false;
            }
            if (polyA.NumPolyVertexs_XXX() != polyB.NumPolyVertexs_XXX())
            {
                return false;
            }

            ArrayList verticesA = new ArrayList();
            verticesA.Add(commoneEdge.GetVertA());
            verticesA.Add(commoneEdge.GetVertB());

            ArrayList verticesB = new ArrayList();
            verticesB.Add(commoneEdge.GetVertA());
            verticesB.Add(commoneEdge.GetVertB());
            // The shared-edge entry point always runs without the selection-only restriction.
            return CalculateSymmetry(c, centerVerts, polyA, polyB, verticesA, verticesB, vertexSymmetryTable, false, resetNeeded);
        }

        /// <summary>
        /// The seeds are two faces plus lists whose first two entries are corresponding vertices.
        /// When all four are found in their faces, each list is rebuilt in place as the full ring,
        /// starting at the first vertex and heading toward the second. Only the faces from the
        /// seeds onward are grown and written; no undo key is made here.
        /// </summary>
        public bool CalculateSymmetry(Component c, ArrayList centerVerts, Polygon pA, Polygon pB, ArrayList verticesA, ArrayList verticesB, Hashtable vertexSymmetryTable, bool selectedVertsOnly, bool resetNeeded)
        {
            this.modelDesigner.symmetryShowRequired = true;
            this.modelDesigner.symmetryShowJustSet = true;
            int indexA = -1;
            int indexA2 = -1;
            BaseVertex[] vertsA = pA.GetVertexArray();
            for (int i = 0; i < vertsA.Length; i++)
            {
                if (vertsA[i] == verticesA[0])
                {
                    indexA = i;
                }
                if (vertsA[i] == verticesA[1])
                {
                    indexA2 = i;
                }
            }
            int indexB = -1;
            int indexB2 = -1;
            BaseVertex[] vertsB = pB.GetVertexArray();
            for (int i = 0; i < vertsB.Length; i++)
            {
                if (vertsB[i] == verticesB[0])
                {
                    indexB = i;
                }
                if (vertsB[i] == verticesB[1])
                {
                    indexB2 = i;
                }
            }
            if (indexA != -1 && indexA2 != -1 && indexB != -1 && indexB2 != -1)
            {
                // A flag is true when the second given vertex is not the next one in ring order,
                // so the ring is read backward. For example, ring p, q, r, s with start r, q gives
                // index 2, finds s after r, and rebuilds the list as r, q, p, s.
                bool flagA = verticesA[1] != vertsA[(indexA + 1) % vertsA.Length];
                bool flagB = verticesB[1] != vertsB[(indexB + 1) % vertsB.Length];
                verticesA.Clear();
                for (int i = 0; i < vertsA.Length; i++)
                {
                    verticesA.Add(vertsA[(vertsA.Length + (flagA ? -1 : 1) * i + indexA) % vertsA.Length]);
                }
                verticesB.Clear();
                for (int i = 0; i < vertsB.Length; i++)
                {
                    verticesB.Add(vertsB[(vertsB.Length + (flagB ? -1 : 1) * i + indexB) % vertsB.Length]);
                }
            }
            // GrowSymmetry takes frontier lists, so the single seed pair is wrapped as a
            // one-element frontier.
            ArrayList polyAs = new ArrayList();
            polyAs.Add(pA);
            ArrayList polyBs = new ArrayList();
            polyBs.Add(pB);
            ArrayList vertsAs = new ArrayList();
            vertsAs.Add(verticesA);
            ArrayList vertsBs = new ArrayList();
            vertsBs.Add(verticesB);
            // On reset, every vertex in the shells reachable from the two start vertices is first
            // marked unpaired with no partner, so stale links do not survive in areas the growth
            // misses.
            if (resetNeeded)
            {
                ArrayList startVerts = new ArrayList();
                startVerts.Add(verticesA[0]);
                startVerts.Add(verticesB[0]);
                foreach (Vertex[] vertexBaseArray_XXX in Component.BuildShellVertices_Static(c, startVerts))
                {
                    foreach (Vertex v2 in vertexBaseArray_XXX)
                    {
                        c.ar_VertexSymmetryInfos[v2.vertexIndexInArray].symmetryNone = true;
                        c.ar_VertexSymmetryInfos[v2.vertexIndexInArray].symmetryCenter = false;
                        c.ar_VertexSymmetryInfos[v2.vertexIndexInArray].symmetryVertexIndex = -1;
                    }
                }
            }
            // Symmetry is written only when both seed faces are visible and the growth reports
            // every frontier pair aligned.
            if (!pA.hidden && !pB.hidden && this.GrowSymmetry(c, centerVerts, polyAs, polyBs, vertsAs, vertsBs, vertexSymmetryTable, selectedVertsOnly, resetNeeded))
            {
                // Each seed face's centroid is its corner positions summed and scaled by the
                // reciprocal of the corner count. The direction between the two centroids then
                // decides the axis.
                Vector3 centerA = Vector3.Zero;
                foreach (Vertex v3 in vertsA)
                {
                    centerA += v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX;
                }
                centerA *= 1f / (float)vertsA.Length;
                Vector3 centerB = Vector3.Zero;
                foreach (Vertex v3 in vertsB)
                {
                    centerB += v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX;
                }
                centerB *= 1f / (float)vertsB.Length;
                
                Vector3 direction = My3DUtil.NormalizeVector3(centerA - centerB);
                // If the centroids coincide, nothing is written, yet the method still returns
                // true.
                if (direction != Vector3.Zero)
                {
                    float dotX = Math.Abs(Vector3.Dot(direction, new Vector3(1f, 0f, 0f)));
                    float dotY = Math.Abs(Vector3.Dot(direction, new Vector3(0f, 1f, 0f)));
                    float dotZ = Math.Abs(Vector3.Dot(direction, new Vector3(0f, 0f, 1f)));
                    // Because the Z test runs last, Z wins any tie it is part of, and Y wins a tie
                    // with X. For example, a direction of (0.7071, 0, 0.7071) gives 2.
                    int axisResult = 0;
                    if (dotY >= dotX && dotY >= dotZ)
                    {
                        axisResult = 1;
                    }
                    if (dotZ >= dotX && dotZ >= dotY)
                    {
                        axisResult = 2;
                    }
                    c.symmetryAxis = axisResult;
                    c.symmetryWeld = true;
                    // Every recorded pair has its old links cleared and is then cross-linked. A
                    // key mapped to itself is a center vertex. Otherwise the side is set for all
                    // pairs at once from the seed centroids: if A's centroid is greater on the
                    // axis, the keys (A-side vertices) are positive and the values negative. For
                    // example, on axis 0 with centerA.X = 2 and centerB.X = -2, the keys are
                    // positive.
                    foreach (Vertex v4 in vertexSymmetryTable.Keys)
                    {
                        Vertex v5 = (Vertex)vertexSymmetryTable[v4];
                        this.ClearSymmetryLink(v4);
                        this.ClearSymmetryLink(v5);
                        v4.component.ar_VertexSymmetryInfos[v4.vertexIndexInArray].symmetryVertexIndex = v5.vertexIndexInArray;
                        v5.component.ar_VertexSymmetryInfos[v5.vertexIndexInArray].symmetryVertexIndex = v4.vertexIndexInArray;
                        v4.component.ar_VertexSymmetryInfos[v4.vertexIndexInArray].symmetryNone = false;
                        v5.component.ar_VertexSymmetryInfos[v5.vertexIndexInArray].symmetryNone = false;
                        if (v4 == v5)
                        {
                            v4.component.ar_VertexSymmetryInfos[v4.vertexIndexInArray].symmetryCenter = true;
                        }
                        else
                        {
                            v4.component.ar_VertexSymmetryInfos[v4.vertexIndexInArray].symmetryCenter = false;
                            v5.component.ar_VertexSymmetryInfos[v5.vertexIndexInArray].symmetryCenter = false;
                            switch (axisResult)
                            {
                                case 0:
                                    if (centerA.X > centerB.X)
                                    {
                                        v4.component.ar_VertexSymmetryInfos[v4.vertexIndexInArray].symmetryPositive = true;
                                        v5.component.ar_VertexSymmetryInfos[v5.vertexIndexInArray].symmetryPositive = false;
                                    }
                                    else
                                    {
                                        v4.component.ar_VertexSymmetryInfos[v4.vertexIndexInArray].symmetryPositive = false;
                                        v5.component.ar_VertexSymmetryInfos[v5.vertexIndexInArray].symmetryPositive = true;
                                    }
                                    break;
                                case 1:
                                    if (centerA.Y > centerB.Y)
                                    {
                                        v4.component.ar_VertexSymmetryInfos[v4.vertexIndexInArray].symmetryPositive = true;
                                        v5.component.ar_VertexSymmetryInfos[v5.vertexIndexInArray].symmetryPositive = false;
                                    }
                                    else
                                    {
                                        v4.component.ar_VertexSymmetryInfos[v4.vertexIndexInArray].symmetryPositive = false;
                                        v5.component.ar_VertexSymmetryInfos[v5.vertexIndexInArray].symmetryPositive = true;
                                    }
                                    break;
                                case 2:
                                    if (centerA.Z > centerB.Z)
                                    {
                                        v4.component.ar_VertexSymmetryInfos[v4.vertexIndexInArray].symmetryPositive = true;
                                        v5.component.ar_VertexSymmetryInfos[v5.vertexIndexInArray].symmetryPositive = false;
                                    }
                                    else
                                    {
                                        v4.component.ar_VertexSymmetryInfos[v4.vertexIndexInArray].symmetryPositive = false;
                                        v5.component.ar_VertexSymmetryInfos[v5.vertexIndexInArray].symmetryPositive = true;
                                    }
                                    break;
                            }
                        }
                    }
                }
                return true;
            }
            // The method returns false when the faces are hidden or the grow fails, so callers
            // can rely on the result to know whether symmetry was written.
            return false;
        }

        /// <summary>
        /// Walks breadth-first across neighbouring faces on both sides in lockstep. Face
        /// generalFlag true means not yet visited. Vertex generalFlag marks seam vertices from
        /// centerVerts, so edges with both ends on the seam are never crossed. Each round checks
        /// that each pair's vertex lists match its face rings, records corner pairs in
        /// vertexSymmetryTable, and queues the matching faces across each edge. It returns false as
        /// soon as any list fails to match its ring, and true once the frontier is empty.
        /// </summary>
        private bool GrowSymmetry(Component c, ArrayList centerVerts, ArrayList polyAs, ArrayList polyBs, ArrayList vertsAs, ArrayList vertsBs, Hashtable vertexSymmetryTable, bool selectedVertsOnly, bool resetNeeded)
        {
            foreach (BasePolygon pTmp_BAL in c.ar_Polys)
            {
                Polygon polyTmp = (Polygon)pTmp_BAL;
                polyTmp.generalFlag = true;
            }
            foreach (BaseVertex vTmp_BAL in c.ar_Vertexs)
            {
                Vertex vertTmp = (Vertex)vTmp_BAL;
                vertTmp.generalFlag = false;
            }
            // With no centerVerts, every vertex flag stays false, so only the visited marks and
            // the checks below limit the growth.
            if (centerVerts != null)
            {
                foreach (object o_XXX in centerVerts)
                {
                    Vertex vTmp = (Vertex)o_XXX;
                    vTmp.generalFlag = true;
                }
            }
            while (polyAs.Count > 0)
            {
                ArrayList polyAs_next = new ArrayList();
                ArrayList polyBs_next = new ArrayList();
                ArrayList vertsAs_next = new ArrayList();
                ArrayList vertsBs_next = new ArrayList();
                // The whole current frontier is marked visited before any of it is expanded. This
                // stops one frontier face from being queued again as the neighbour of another.
                for (int i = 0; i < polyAs.Count; i++)
                {
                    Polygon pA = (Polygon)polyAs[i];
                    Polygon pB = (Polygon)polyBs[i];
                    pA.generalFlag = false;
                    pB.generalFlag = false;
                }

                for (int k = 0; k < polyAs.Count; k++)
                {
                    Polygon pA = (Polygon)polyAs[k];
                    Polygon pB = (Polygon)polyBs[k];
                    ArrayList verticesA = (ArrayList)vertsAs[k];
                    ArrayList verticesB = (ArrayList)vertsBs[k];
                    int indexA = -1;
                    bool aligned = true;
                    bool flagA = false;
                    BaseVertex[] vertsA = pA.GetVertexArray();
                    for (int i = 0; i < vertsA.Length; i++)
                    {
                        if (vertsA[i] == verticesA[0])
                        {
                            indexA = i;
                            break;
                        }
                    }
                    // The list must equal the face ring read from its first vertex either forward
                    // or backward. For example, ring p, q, r, s with list q, p, s, r fails forward
                    // at the second entry but matches backward, so flagA becomes true.
                    if (indexA == -1)
                    {
                        aligned = false;
                    }
                    else
                    {
                        for (int i = 0; i < vertsA.Length; i++)
                        {
                            if (vertsA[(indexA + i) % vertsA.Length] != verticesA[i])
                            {
                                aligned = false;
                                break;
                            }
                        }
                        if (!aligned)
                        {
                            flagA = true;
                            aligned = true;
                            for (int i = 0; i < vertsA.Length; i++)
                            {
                                if (vertsA[(vertsA.Length + indexA - i) % vertsA.Length] != verticesA[i])
                                {
                                    aligned = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (!aligned)
                    {
                        return false;
                    }
                    int indexB = -1;
                    bool alignedB = true;
                    bool flagB = false;
                    BaseVertex[] vertsB = pB.GetVertexArray();
                    for (int i = 0; i < vertsB.Length; i++)
                    {
                        if (vertsB[i] == verticesB[0])
                        {
                            indexB = i;
                            break;
                        }
                    }
                    if (indexB == -1)
                    {
                        alignedB = false;
                    }
                    else
                    {
                        for (int i = 0; i < vertsB.Length; i++)
                        {
                            if (vertsB[(indexB + i) % vertsB.Length] != verticesB[i])
                            {
                                alignedB = false;
                                break;
                            }
                        }
                        if (!alignedB)
                        {
                            flagB = true;
                            alignedB = true;
                            for (int i = 0; i < vertsB.Length; i++)
                            {
                                if (vertsB[(vertsB.Length + indexB - i) % vertsB.Length] != verticesB[i])
                                {
                                    alignedB = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (!alignedB)
                    {
                        return false;
                    }
                    // Pairing is always list A position k with list B position k. Walking face A
                    // forward from indexA, face B must be walked backward exactly when one list
                    // runs against its ring and the other does not.
                    bool reversed = flagA != flagB;
                    bool consistent = true;
                    for (int i = 0; i < vertsA.Length; i++)
                    {
                        Vertex vertexA_XXX = (Vertex)vertsA[(vertsA.Length + indexA + i) % vertsA.Length];

                        Vertex vertexB_XXX;
                        if (reversed)
                        {
                            vertexB_XXX = (Vertex)vertsB[(vertsB.Length + indexB - i) % vertsB.Length];
                        }
                        else
                        {
                            vertexB_XXX = (Vertex)vertsB[(vertsB.Length + indexB + i) % vertsB.Length];
                        }
                        // A Hashtable lookup of a missing key yields null. A pair that would remap
                        // an already recorded A vertex to a different B vertex is skipped entirely
                        // (not recorded and not expanded), without failing the whole growth.
                        if (vertexSymmetryTable[vertexA_XXX] != null && vertexSymmetryTable[vertexA_XXX] != vertexB_XXX)
                        {
                            consistent = false;
                            break;
                        }
                    }
                    if (consistent)
                    {
                        for (int i = 0; i < vertsA.Length; i++)
                        {
                            Vertex vertexA_XXX = (Vertex)vertsA[(vertsA.Length + indexA + i) % vertsA.Length];

                            Vertex vertexB_XXX;
                            if (reversed)
                            {
                                vertexB_XXX = (Vertex)vertsB[(vertsB.Length + indexB - i) % vertsB.Length];
                            }
                            else
                            {
                                vertexB_XXX = (Vertex)vertsB[(vertsB.Length + indexB + i) % vertsB.Length];
                            }
                            // In selection-only mode a corner pair is recorded only when both
                            // vertices have weight above zero, yet the faces are still expanded
                            // under the edge test below.
                            if (!selectedVertsOnly || (vertexA_XXX.weight > 0f && vertexB_XXX.weight > 0f))
                            {
                                vertexSymmetryTable[vertexA_XXX] = vertexB_XXX;
                            }
                        }
                        // The code takes edge j of a face as the one joining vertex j to vertex
                        // j+1. In the reversed case, the matching B edge sits one index back, at
                        // indexB - i - 1, between vertD1 and vertD2.
                        BaseEdge[] edgesA = pA.GetEdgeArray();
                        BaseEdge[] edgesB = pB.GetEdgeArray();
                        for (int i = 0; i < edgesA.Length; i++)
                        {
                            Edge edgeA = (Edge)edgesA[(edgesA.Length + indexA + i) % edgesA.Length];

                            Vertex vertS1 = (Vertex)vertsA[(vertsA.Length + indexA + i) % vertsA.Length];

                            Vertex vertS2 = (Vertex)vertsA[(vertsA.Length + indexA + i + 1) % vertsA.Length];

                            Edge edge;
                            Vertex vertD1;
                            Vertex vertD2;
                            if (reversed)
                            {
                                edge = (Edge)edgesB[(edgesB.Length + indexB - i - 1) % edgesB.Length];

                                vertD1 = (Vertex)vertsB[(vertsB.Length + indexB - i) % vertsB.Length];

                                vertD2 = (Vertex)vertsB[(vertsB.Length + indexB - i - 1) % vertsB.Length];
                            }
                            else
                            {
                                edge = (Edge)edgesB[(edgesB.Length + indexB + i) % edgesB.Length];

                                vertD1 = (Vertex)vertsB[(vertsB.Length + indexB + i) % vertsB.Length];

                                vertD2 = (Vertex)vertsB[(vertsB.Length + indexB + i + 1) % vertsB.Length];

                            }
                            // An edge is crossed only when at least one of its ends is not a seam
                            // vertex, checked on both sides, so growth stops at the seam.
                            if (!edgeA.GetVertA().generalFlag || !edgeA.GetVertB().generalFlag)
                            {
                                if (!edge.GetVertA().generalFlag || !edge.GetVertB().generalFlag)
                                {
                                    // Since && binds tighter than ||, in selection-only mode each
                                    // side's edge needs at least one end with nonzero weight.
                                    if (!selectedVertsOnly || (((Vertex)edgeA.GetVertA()).weight != 0f || ((Vertex)edgeA.GetVertB()).weight != 0f) && (((Vertex)edge.GetVertA()).weight != 0f || ((Vertex)edge.GetVertB()).weight != 0f))
                                    {
                                        // Unless a reset was asked for, when one end of the edge
                                        // maps to itself (it sits on both sides), the other ends
                                        // must have the same edge count. For example, if vertS1
                                        // equals vertD1 but vertS2 has 4 edges and vertD2 has 5,
                                        // the edge is not crossed.
                                        if (resetNeeded || (vertS1 != vertD1 || c.ar_VertexEdgeInfos[vertS2.vertexIndexInArray].numEdges == c.ar_VertexEdgeInfos[vertD2.vertexIndexInArray].numEdges) && (vertS2 != vertD2 || c.ar_VertexEdgeInfos[vertS1.vertexIndexInArray].numEdges == c.ar_VertexEdgeInfos[vertD1.vertexIndexInArray].numEdges))
                                        {
                                            // The neighbour across the edge is whichever of its
                                            // two faces is not the current face. A border edge,
                                            // with one face missing, gives null.
                                            Polygon pTmp = (!(edgeA.GetPolyA() != null) || !(edgeA.GetPolyB() != null)) ? null : ((edgeA.GetPolyA() != pA) ? ((Polygon)edgeA.GetPolyA()) : ((Polygon)edgeA.GetPolyB()));
                                            Polygon pTmp2 = (!(edge.GetPolyA() != null) || !(edge.GetPolyB() != null)) ? null : ((edge.GetPolyA() != pB) ? ((Polygon)edge.GetPolyA()) : ((Polygon)edge.GetPolyB()));
                                            // Both neighbours must exist, be visible, still be
                                            // unvisited and have the same corner count. They must
                                            // also differ, so a single face straddling the seam is
                                            // never paired with itself.
                                            if (pTmp != null && pTmp2 != null && !pTmp.hidden && !pTmp2.hidden && pTmp.generalFlag && pTmp2.generalFlag && pTmp.NumPolyVertexs_XXX() == pTmp2.NumPolyVertexs_XXX() && pTmp != pTmp2 && !pTmp.hidden && !pTmp2.hidden)
                                            {
                                                ArrayList nextVertsA = new ArrayList();
                                                int indexTmp_XXX = -1;
                                                bool reverseA = false;
                                                BaseVertex[] vertexBaseArray_XXX = pTmp.GetVertexArray();
                                                // The next list starts at vertS1 and runs toward
                                                // vertS2, reading backward when vertS2 comes just
                                                // before vertS1. Ring a, s1, s2, b gives s1, s2, b,
                                                // a, and ring s2, s1, c, d gives s1, s2, d, c. The B
                                                // list is built the same way from vertD1 and vertD2,
                                                // so both next lists line up entry by entry.
                                                for (int i2 = 0; i2 < vertexBaseArray_XXX.Length; i2++)
                                                {
                                                    if (vertexBaseArray_XXX[i2] == vertS1)
                                                    {
                                                        indexTmp_XXX = i2;
                                                        Vertex vertexTmp_XXX = (Vertex)vertexBaseArray_XXX[(vertexBaseArray_XXX.Length + i2 - 1) % vertexBaseArray_XXX.Length];
                                                        if (vertS2 == vertexTmp_XXX)
                                                        {
                                                            reverseA = true;
                                                        }
                                                        break;
                                                    }
                                                }
                                                for (int i2 = 0; i2 < vertexBaseArray_XXX.Length; i2++)
                                                {
                                                    nextVertsA.Add(vertexBaseArray_XXX[(vertexBaseArray_XXX.Length + indexTmp_XXX + ((!reverseA) ? 1 : -1) * i2) % vertexBaseArray_XXX.Length]);
                                                }
                                                ArrayList nextVertsB = new ArrayList();
                                                int indexTmpB = -1;
                                                bool reverseB = false;
                                                BaseVertex[] vertsTmpB = pTmp2.GetVertexArray();
                                                for (int i2 = 0; i2 < vertsTmpB.Length; i2++)
                                                {
                                                    if (vertsTmpB[i2] == vertD1)
                                                    {
                                                        indexTmpB = i2;
                                                        Vertex v = (Vertex)vertsTmpB[(vertsTmpB.Length + i2 - 1) % vertsTmpB.Length];
                                                        if (vertD2 == v)
                                                        {
                                                            reverseB = true;
                                                        }
                                                        break;
                                                    }
                                                }
                                                for (int i2 = 0; i2 < vertsTmpB.Length; i2++)
                                                {
                                                    nextVertsB.Add(vertsTmpB[(vertsTmpB.Length + indexTmpB + ((!reverseB) ? 1 : -1) * i2) % vertsTmpB.Length]);
                                                }
                                                // Marking the pair visited as it is queued keeps
                                                // another edge in this same round from queuing it a
                                                // second time.
                                                pTmp.generalFlag = false;
                                                pTmp2.generalFlag = false;
                                                polyAs_next.Add(pTmp);
                                                polyBs_next.Add(pTmp2);
                                                vertsAs_next.Add(nextVertsA);
                                                vertsBs_next.Add(nextVertsB);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The queued pairs become the next frontier; the loop ends when a round queues
                // nothing.
                polyAs = polyAs_next;
                polyBs = polyBs_next;
                vertsAs = vertsAs_next;
                vertsBs = vertsBs_next;
            }
            return true;
        }
        
        /// <summary>
        /// Clears the axis to -1 when every vertex is either unpaired or center, for example after
        /// a position pass where no pair fell within the tolerance. SelectSymmetrySubobjects then
        /// treats the component as having no symmetry.
        /// </summary>
        public void DoubleCheckSymmetry(Component c)
        {
            bool noSymmetry = true;
            foreach (Vertex v2 in c.ar_Vertexs)
            {
                if (!v2.component.ar_VertexSymmetryInfos[v2.vertexIndexInArray].symmetryNone && !v2.component.ar_VertexSymmetryInfos[v2.vertexIndexInArray].symmetryCenter)
                {
                    noSymmetry = false;
                    break;
                }
            }
            if (noSymmetry)
            {
                c.symmetryAxis = -1;
            }
        }

        /// <summary>
        /// Breaks the link from v's current partner back to v by marking that partner unpaired, but
        /// only when the link is mutual. A partner already linked to another vertex is left alone,
        /// and v's own info is left for the caller to overwrite. A center vertex links to itself,
        /// so the round trip resets v itself.
        /// </summary>
        private void ClearSymmetryLink(Vertex v)
        {
            BaseVertex vSymmetrical_BAL = v.GetSymmetricalVertex();
            if (vSymmetrical_BAL != null)
            {
                Vertex vertTmp = (Vertex)vSymmetrical_BAL;

                BaseVertex vSymmetricalRoundTrip_BAL = vertTmp.GetSymmetricalVertex();
                if (vSymmetricalRoundTrip_BAL != null)
                {
                    Vertex vertRoundTrip = (Vertex)vSymmetricalRoundTrip_BAL;
                    if (vertRoundTrip == v)
                    {
                        vertTmp.component.ar_VertexSymmetryInfos[vertTmp.vertexIndexInArray].symmetryNone = true;
                        vertTmp.component.ar_VertexSymmetryInfos[vertTmp.vertexIndexInArray].symmetryCenter = false;
                        vertTmp.component.ar_VertexSymmetryInfos[vertTmp.vertexIndexInArray].symmetryVertexIndex = -1;
                    }
                }
            }            
        }

		/// <summary>
		/// Any mode change discards the collected clicks first. ShowSymmetry takes precedence over
		/// ByPosition, and topology is the fallback.
		/// </summary>
		private void UpdateMode()
		{
            this.ClearInnerInfo();
            if (modelDesigner.mainForm.vertexModControl.calculateSymmetryCtrl.rdbShowSymmetry.Checked)
            {
                this.mode = CalculateSymmetryOp.Mode.ShowSymmetry;
            }
            else if (modelDesigner.mainForm.vertexModControl.calculateSymmetryCtrl.rdbByPosition.Checked)
            {
                this.mode = CalculateSymmetryOp.Mode.ByPosition;
            }
            else 
            {
                this.mode = CalculateSymmetryOp.Mode.ByTopology;
            }
            graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Both click lists are cleared together so they stay parallel.
		/// </summary>
		public override void ClearInnerInfo()
		{
            selectedVertsOriginal.Clear();
            selectedVerts.Clear();
			base.ClearInnerInfo();
		}

		/// <summary>
		/// Draws feedback only in topology mode once something is clicked. Each click pair gets a
		/// white line over a black stipple, running from the A vertex to its B vertex, or to the
		/// mouse cursor while B is missing or on another component. Green links successive A clicks
		/// and red links successive B clicks. The screen arrays come from the A vertex's component,
		/// for present target 1 to 3, and otherwise from target 0.
		/// </summary>
		public override void Render()
		{
            if (mode == Mode.ByTopology && selectedVertsOriginal.Count > 0)
            {
                int presentTargetIndex = graphicWindow.SelectedPresentTargetIndex;
                Vertex vertLast1 = null;
                Vertex vertLst2_ = null;
                // Count/2 + 1 passes with a bounds guard. With 3 clicks, pass 1 finds A at index 2
                // and no B, so it draws to the cursor. With 4 clicks, pass 2 is skipped by the
                // guard.
                for (int i = 0; i < selectedVertsOriginal.Count / 2 + 1; i++)
                {
                    if (2 * i < selectedVertsOriginal.Count)
                    {
                        Vertex vertTmp1 = (Vertex)selectedVertsOriginal[2 * i];
                        Vertex vertTmp2 = null;
                        if (2 * i + 1 < selectedVertsOriginal.Count)
                        {
                            vertTmp2 = (Vertex)selectedVertsOriginal[2 * i + 1];
                        }
                        Component componentTmp = (Component)vertTmp1.component;
                        float[] scrXs = componentTmp.ar_VertexScrPresentInfosScrX0;
                        if (presentTargetIndex == 1)
                        {
                            scrXs = componentTmp.ar_VertexScrPresentInfosScrX1;
                        }
                        else if (presentTargetIndex == 2)
                        {
                            scrXs = componentTmp.ar_VertexScrPresentInfosScrX2;
                        }
                        else if (presentTargetIndex == 3)
                        {
                            scrXs = componentTmp.ar_VertexScrPresentInfosScrX3;
                        }
                        float[] scrYs = componentTmp.ar_VertexScrPresentInfosScrY0;
                        if (presentTargetIndex == 1)
                        {
                            scrYs = componentTmp.ar_VertexScrPresentInfosScrY1;
                        }
                        else if (presentTargetIndex == 2)
                        {
                            scrYs = componentTmp.ar_VertexScrPresentInfosScrY2;
                        }
                        else if (presentTargetIndex == 3)
                        {
                            scrYs = componentTmp.ar_VertexScrPresentInfosScrY3;
                        }
                        float[] scrZs = componentTmp.ar_VertexScrPresentInfosScrZ0;
                        if (presentTargetIndex == 1)
                        {
                            scrZs = componentTmp.ar_VertexScrPresentInfosScrZ1;
                        }
                        else if (presentTargetIndex == 2)
                        {
                            scrZs = componentTmp.ar_VertexScrPresentInfosScrZ2;
                        }
                        else if (presentTargetIndex == 3)
                        {
                            scrZs = componentTmp.ar_VertexScrPresentInfosScrZ3;
                        }
                        Vector2[] lineStippleArray = new Vector2[2];
                        lineStippleArray[0] = new Vector2(scrXs[vertTmp1.vertexIndexInArray], scrYs[vertTmp1.vertexIndexInArray]);
                        if (vertTmp2 != null && vertTmp2.component == vertTmp1.component)
                        {
                            Component componentSecTmp = (Component)vertTmp2.component;
                            lineStippleArray[1] = new Vector2(scrXs[vertTmp2.vertexIndexInArray], scrYs[vertTmp2.vertexIndexInArray]);
                        }
                        else
                        {
                            lineStippleArray[1] = new Vector2((float)graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, (float)graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
                        }
                        graphicWindow.line_WD1.Begin();
                        graphicWindow.line_WD1.Draw(lineStippleArray, new Color4(System.Drawing.Color.White));
                        graphicWindow.line_WD1.End();
                        graphicWindow.line_Stipple_WD1.Begin();
                        graphicWindow.line_Stipple_WD1.Draw(lineStippleArray, new Color4(System.Drawing.Color.Black));
                        graphicWindow.line_Stipple_WD1.End();
                        // The green link is drawn only within one component, because the screen
                        // arrays in hand belong to the current A vertex's component.
                        if (vertLast1 != null && vertLast1.component == vertTmp1.component)
                        {
                            Component componentLast1 = (Component)vertLast1.component;
                            lineStippleArray = new Vector2[2];
                            lineStippleArray[0] = new Vector2(scrXs[vertTmp1.vertexIndexInArray], scrYs[vertTmp1.vertexIndexInArray]);
                            lineStippleArray[1] = new Vector2(scrXs[vertLast1.vertexIndexInArray], scrYs[vertLast1.vertexIndexInArray]);
                            graphicWindow.line_WD1.Begin();
                            graphicWindow.line_WD1.Draw(lineStippleArray, new Color4(System.Drawing.Color.Green));
                            graphicWindow.line_WD1.End();
                            graphicWindow.line_Stipple_WD1.Begin();
                            graphicWindow.line_Stipple_WD1.Draw(lineStippleArray, new Color4(System.Drawing.Color.Black));
                            graphicWindow.line_Stipple_WD1.End();
                        }
                        if (vertLst2_ != null && vertTmp2 != null && vertLst2_.component == vertTmp1.component && vertTmp2.component == vertTmp1.component)
                        {
                            Component componentTmp2 = (Component)vertTmp2.component;
                            Component componentTmpSec2 = (Component)vertLst2_.component;
                            lineStippleArray = new Vector2[2];
                            lineStippleArray[0] = new Vector2(scrXs[vertTmp2.vertexIndexInArray], scrYs[vertTmp2.vertexIndexInArray]);
                            lineStippleArray[1] = new Vector2(scrXs[vertLst2_.vertexIndexInArray], scrYs[vertLst2_.vertexIndexInArray]);
                            graphicWindow.line_WD1.Begin();
                            graphicWindow.line_WD1.Draw(lineStippleArray, new Color4(System.Drawing.Color.Red));
                            graphicWindow.line_WD1.End();
                            graphicWindow.line_Stipple_WD1.Begin();
                            graphicWindow.line_Stipple_WD1.Draw(lineStippleArray, new Color4(System.Drawing.Color.Black));
                            graphicWindow.line_Stipple_WD1.End();
                        }
                        vertLast1 = vertTmp1;
                        vertLst2_ = vertTmp2;
                    }
                }
            }
            base.Render();            
		}

		/// <summary>
		/// Left clicks build the alternating click list. A clicked vertex is first lifted to its
		/// top subdivision parent. It is accepted when it is not already listed and: it is the
		/// first click; or it is the second click on the same component; or, for later clicks, it
		/// shares a face with the first vertex of the side it joins (index 0 for A, index 1 for B).
		/// A left click with no highlighted vertex clears the list, and the base handler runs for
		/// every click.
		/// </summary>
		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
            if (e.Button == MouseButtons.Left)
            {
                Vertex vertexHighlighted_XXX = this.modelDesigner.streamLineEngine.HighlightedVertex;
                Vertex vertSelected_ = vertexHighlighted_XXX;
                if (vertexHighlighted_XXX != null)
                {
                    if (((Component)vertexHighlighted_XXX.component).vertexSubdivisionInfos != null && ((Component)vertexHighlighted_XXX.component).vertexSubdivisionInfosTopParentVertexIndex[vertexHighlighted_XXX.vertexIndexInArray] != -1)
                    {
                        vertexHighlighted_XXX = Vertex.GetTopSubParentVertex(vertexHighlighted_XXX);
                    }
                    bool add;
                    if (!this.selectedVerts.Contains(vertexHighlighted_XXX))
                    {
                        if (this.selectedVerts.Count == 1)
                        {
                            Vertex vertTmp = (Vertex)this.selectedVerts[0];
                            add = (vertexHighlighted_XXX.component == vertTmp.component);
                        }
                        else if (this.selectedVerts.Count > 1)
                        {
                            Vertex vertTmp;
                            if (this.selectedVerts.Count % 2 == 0)
                            {
                                vertTmp = (Vertex)this.selectedVerts[0];
                            }
                            else
                            {
                                vertTmp = (Vertex)this.selectedVerts[1];
                            }
                            ArrayList polysTmp = vertTmp.GetAllPolysFromSmoothGroups();
                            bool found = false;
                            foreach (object o_XXX in polysTmp)
                            {
                                if (((Polygon)o_XXX).ContainsVertex(vertexHighlighted_XXX))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            add = found;
                        }
                        else
                        {
                            add = true;
                        }
                    }
                    else
                    {
                        add = false;
                    }
                    if (add)
                    {
                        this.selectedVerts.Add(vertexHighlighted_XXX);
                        this.selectedVertsOriginal.Add(vertSelected_);
                        // Once each side has at least two clicks, each side is narrowed to the
                        // faces that contain all of its clicked vertices. Calculation happens only
                        // when exactly one face remains per side. For example, two A clicks on an
                        // edge shared by two faces leave two candidates, so nothing happens until
                        // more clicks narrow it to one.
                        if (this.selectedVerts.Count % 2 == 0 && this.selectedVerts.Count > 3)
                        {
                            ArrayList arrayListA = this.selectedVertsA;
                            ArrayList arrayListB = this.selectedVertsB;
                            Vertex vertexA = (Vertex)arrayListA[0];
                            ArrayList arrayListPolyA = new ArrayList();
                            foreach (object o_XXX in arrayListA)
                            {
                                foreach (Polygon pTmp in ((Vertex)o_XXX).GetAllPolysFromSmoothGroups())
                                {
                                    if (!arrayListPolyA.Contains(pTmp))
                                    {
                                        arrayListPolyA.Add(pTmp);
                                    }
                                }
                            }
                            Vertex vertexB = (Vertex)arrayListB[0];
                            ArrayList arrayListPolyB = new ArrayList();
                            foreach (object o_XXX in arrayListB)
                            {
                                foreach (Polygon pTmp in ((Vertex)o_XXX).GetAllPolysFromSmoothGroups())
                                {
                                    if (!arrayListPolyB.Contains(pTmp))
                                    {
                                        arrayListPolyB.Add(pTmp);
                                    }
                                }
                            }
                            // The intersection uses face generalFlag: clear the candidates, set
                            // the faces of this vertex, and keep only the flagged candidates.
                            foreach (object o_XXX in arrayListA)
                            {
                                ArrayList allPolysTmp = ((Vertex)o_XXX).GetAllPolysFromSmoothGroups();
                                foreach (object o2_XXX in arrayListPolyA)
                                {
                                    Polygon polyTmp = (Polygon)o2_XXX;
                                    polyTmp.generalFlag = false;
                                }
                                foreach (object o2_XXX in allPolysTmp)
                                {
                                    ((Polygon)o2_XXX).generalFlag = true;
                                }
                                ArrayList remainingPolys = new ArrayList();
                                foreach (Polygon polyTmp in arrayListPolyA)
                                {
                                    if (polyTmp.generalFlag)
                                    {
                                        remainingPolys.Add(polyTmp);
                                    }
                                }
                                arrayListPolyA = remainingPolys;
                            }
                            foreach (object o_XXX in arrayListB)
                            {
                                ArrayList allPolysTmp = ((Vertex)o_XXX).GetAllPolysFromSmoothGroups();
                                foreach (object o2_XXX in arrayListPolyB)
                                {
                                    Polygon polyTmp = (Polygon)o2_XXX;
                                    polyTmp.generalFlag = false;
                                }
                                foreach (object o2_XXX in allPolysTmp)
                                {
                                    ((Polygon)o2_XXX).generalFlag = true;
                                }
                                ArrayList remainingPolys = new ArrayList();
                                foreach (Polygon polyTmp in arrayListPolyB)
                                {
                                    if (polyTmp.generalFlag)
                                    {
                                        remainingPolys.Add(polyTmp);
                                    }
                                }
                                arrayListPolyB = remainingPolys;
                            }
                            if (arrayListPolyA.Count == 1 && arrayListPolyB.Count == 1)
                            {
                                Polygon polyA = (Polygon)arrayListPolyA[0];
                                Polygon polyB = (Polygon)arrayListPolyB[0];
                                Component c = (Component)((Vertex)arrayListA[0]).component;
                                // The faces must differ, have the same corner count, and each have
                                // at least as many corners as clicks on its side.
                                if (polyA.NumPolyVertexs_XXX() == polyB.NumPolyVertexs_XXX() && polyA != polyB && polyA.NumPolyVertexs_XXX() >= arrayListA.Count && polyB.NumPolyVertexs_XXX() >= arrayListB.Count)
                                {
                                    int indexA = -1;
                                    int indexA2 = -1;
                                    BaseVertex[] vertexBaseArray_XXX = polyA.GetVertexArray();
                                    for (int i = 0; i < vertexBaseArray_XXX.Length; i++)
                                    {
                                        if (vertexBaseArray_XXX[i] == arrayListA[0])
                                        {
                                            indexA = i;
                                        }
                                        if (vertexBaseArray_XXX[i] == arrayListA[1])
                                        {
                                            indexA2 = i;
                                        }
                                    }
                                    int indexB = -1;
                                    int indexB2 = -1;
                                    BaseVertex[] vertexBaseArray_XXX_2 = polyB.GetVertexArray();
                                    for (int i = 0; i < vertexBaseArray_XXX_2.Length; i++)
                                    {
                                        if (vertexBaseArray_XXX_2[i] == arrayListB[0])
                                        {
                                            indexB = i;
                                        }
                                        if (vertexBaseArray_XXX_2[i] == arrayListB[1])
                                        {
                                            indexB2 = i;
                                        }
                                    }
                                    // The first two clicks on each side must be neighbours in
                                    // their face ring, wrapping around. In a four-corner face,
                                    // indices 0 and 3 give min(3, 1) = 1, so they count as
                                    // adjacent.
                                    if (indexA != -1 && indexA2 != -1 && indexB != -1 && indexB2 != -1 && Math.Min(Math.Abs(indexA - indexA2), vertexBaseArray_XXX.Length - Math.Abs(indexA - indexA2)) == 1 && Math.Min(Math.Abs(indexB - indexB2), vertexBaseArray_XXX_2.Length - Math.Abs(indexB - indexB2)) == 1)
                                    {
                                        bool flagA = arrayListA[1] != vertexBaseArray_XXX[(indexA + 1) % vertexBaseArray_XXX.Length];
                                        bool flagB = arrayListB[1] != vertexBaseArray_XXX_2[(indexB + 1) % vertexBaseArray_XXX_2.Length];
                                        // The rings are rebuilt just as in CalculateSymmetry.
                                        // These lists are copies from selectedVertsA and
                                        // selectedVertsB, so ClearInnerInfo right after does not
                                        // empty them.
                                        arrayListA.Clear();
                                        for (int i = 0; i < vertexBaseArray_XXX.Length; i++)
                                        {
                                            arrayListA.Add(vertexBaseArray_XXX[(vertexBaseArray_XXX.Length + (flagA ? -1 : 1) * i + indexA) % vertexBaseArray_XXX.Length]);
                                        }
                                        arrayListB.Clear();
                                        for (int i = 0; i < vertexBaseArray_XXX_2.Length; i++)
                                        {
                                            arrayListB.Add(vertexBaseArray_XXX_2[(vertexBaseArray_XXX_2.Length + (flagB ? -1 : 1) * i + indexB) % vertexBaseArray_XXX_2.Length]);
                                        }
                                        // The clicks are discarded once a calculation starts,
                                        // whether or not it succeeds. If the checks above fail
                                        // instead, the clicks stay and the user can keep adding
                                        // more.
                                        this.ClearInnerInfo();
                                        Cursor oldCursor = this.modelDesigner.mainForm.Cursor;
                                        this.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                                        ArrayList characters = new ArrayList();
                                        characters.Add(c.characterHolder);
                                        ArrayList components = new ArrayList();
                                        ArrayList comps = new ArrayList();
                                        comps.Add(c);
                                        components.Add(comps);
                                        ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                                        undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
                                        // The undo key covers only this component and is created
                                        // before any flags change.
                                        this.modelDesigner.undoRedoManager.CreateVertexSymmetryKey("Calculate symmetry", characters, components, undoRedoFlags);
                                        Hashtable vertexSymmetryTable = new Hashtable();
                                        // Runs without seam vertices and without a reset. A
                                        // successful run is followed by the same steps as the
                                        // batch path: settle the axis, rebuild, resubdivide,
                                        // recompute the profile and select what stayed unpaired.
                                        if (this.CalculateSymmetry(c, null, polyA, polyB, arrayListA, arrayListB, vertexSymmetryTable, this.TopologySelectionOnly, false))
                                        {
                                            this.DoubleCheckSymmetry(c);
                                            c.UpdateMesh();
                                            c.selected = false;
                                            if (c.subdivisionComponent != null && c.totalNumVertexs > 0)
                                            {
                                                Component.SubDivideComponent(c, c.subdivisionLevel);
                                            }
                                            ((CharacterHolder)c.characterHolder).ComputeProfileData();
                                            this.SelectNoneSymmetrySubobjects(c);
                                        }
                                        this.modelDesigner.mainForm.Cursor = oldCursor;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    this.ClearInnerInfo();
                }                
            }
            base.OnMouseDown(sender, e);
		}

        #endregion
    }
}
