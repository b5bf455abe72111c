/*
 * PaintVertex applies one brush dab of a sculpting tool to the vertices of a mesh component. It
 * first turns the increment into a signed strength for the current mode. It then picks the
 * vertices under the brush and gives each a falloff weight, optionally keeping only those
 * connected to the captured polygon. Next it computes a new position per vertex for the active
 * mode (move, pull/push, inflate/cave, pinch/extend, relax, relaxUV, flatten or morph) and writes
 * it back, through the base mesh when the component is subdivided, with optional symmetry
 * mirroring and projection onto a retopo reference. Normals, screen rectangles and bounds are then
 * refreshed. The record r carries state across calls of one stroke: the recorded vertices and
 * their positions, per-vertex original info, and for move the frozen vertex list and weights.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;
using DevExpress.XtraBars;
using System.Runtime.CompilerServices;

namespace LanlaNor.AnimationDesign
{
    public partial class TweakOp : BaseModelingOperation
    {
        /// <summary>
        /// Returns true when a non-empty, consistently weighted vertex set was reached and written;
        /// false for a disabled component, an empty candidate list, or morph mode without a
        /// matching target mesh. containedVerts is set to null and is not assigned again here.
        /// Positions in insidePaintCircleVerts are compared against painterPt and bottomPaintPoint
        /// in world space, while vPos_XXX values are object space and go through
        /// component.frame.CombinedTransformationMatrix.
        /// </summary>
        private bool PaintVertex(Component component, Polygon polyCaptured, System.Collections.ArrayList insidePaintCircleVerts, SlimDX.Vector3 painterPt, System.Drawing.Point centerPt, int radius, float strokeWeight, float increamentIn, int frameIndex, bool paintThrough, bool weightFlipped, bool directApplying,  ComponentVertexPositionRecord r, SlimDX.Vector3 cursorMoveWD, bool moveInitialized, Vector3 paintDir, Vector3 bottomPaintPoint, out System.Collections.ArrayList containedVerts)
        {
            // The mode is read once into op, so every branch below in this dab sees the same
            // value.
            var op = mode;
            var inc = increamentIn;
            // Fine-transform scaling happens before the squaring further down, so its effect is
            // squared as well: inc 0.5 with speed 0.2 gives 0.1, and then 0.01.
            if (AbstractGraphicWindow.IsFineTransformingFlagOn)
            {
                inc *= AbstractGraphicWindow.fineTransformNavigateSpeed;
            }
            // Smooth-group data is recorded here, and it is applied and cleared again before each
            // return.
            BaseComponent.RecordVertexSmoothGroupInfoRecord(component);
            // Stays false unless the guarded block near the end is entered; every early exit
            // returns false.
            bool bResult = false;
            containedVerts = null;
            var morphMeshComponent = (Component)null;
            // Morph needs a target mesh. It is the first component of targetMorph whose base
            // vertex count equals this component's base vertex count, and vertices are later
            // paired purely by index.
            if (op == Mode.morph)
            {
                var targetCharacter = modelDesigner.sceneExplorerControl.targetMorph;
                if (targetCharacter != null && targetCharacter != component.characterHolder)
                {
                    var baseRefMesh = component;
                    // A subdivided component is compared through its base mesh, because morph
                    // positions are read and written on base (top-parent) vertices.
                    if (baseRefMesh.Subdivided)
                    {
                        baseRefMesh = (Component)baseRefMesh.baseMeshComponent;
                    }
                    foreach (Component c in targetCharacter.components)
                    {
                        var baseTComp = c;
                        if (baseTComp.Subdivided)
                        {
                            baseTComp = (Component)baseTComp.baseMeshComponent;
                        }
                        // An equal vertex count is the only correspondence test. Two meshes with
                        // the same count but different topology would still be paired index by
                        // index.
                        if (baseTComp.ar_Vertexs.Length == baseRefMesh.ar_Vertexs.Length)
                        {
                            morphMeshComponent = baseTComp;
                            break;
                        }
                    }
                }
                // Without a target the smooth-group record made above is applied and cleared
                // before returning, and no geometry has been touched yet.
                if (morphMeshComponent == null)
                {
                    BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, false);
                    BaseComponent.ClearVertexSmoothGroupInfoRecord(component);
                    return false;
                }
            }
            SlimDX.Vector3 paintDirWD;
            // paintDirWD is the camera look direction in an orthographic view, or the ray from the
            // eye to bottomPaintPoint in perspective. Flatten uses it to reject vertices that lie
            // beyond the bottom plane.
            if (modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
            {
                paintDirWD = My3DUtil.NormalizeVector3(graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt);
            }
            else
            {
                paintDirWD = My3DUtil.NormalizeVector3(bottomPaintPoint - graphicWindow.selectedPresentTarget.vEyePt);
            }

            // Move forces both factors to 1, so a vertex's displacement is exactly its weight
            // times the cursor's world motion. Every other mode squares the increment (0.3 becomes
            // 0.09) for finer control at low settings.
            if (op == Mode.move)
            {
                strokeWeight = 1.0f;
                inc = 1.0f;
            }
            else if (op == Mode.flatten)
            {
                inc = (float)Math.Pow(inc, 2);
            }
            else if (op == Mode.relax)
            {
                inc = (float)Math.Pow(inc, 2);
            }
            else if (op == Mode.relaxUV)
            {
                inc = (float)Math.Pow(inc, 2);
            }
            else if (op == Mode.morph)
            {
                inc = (float)Math.Pow(inc, 2);
            }
            else
            {
                inc = (float)Math.Pow(inc, 2);
            }
            // Squaring drops the sign, so direction comes only from here. weightFlipped negates
            // and pull negates again, so pull with a flipped weight ends up positive, like an
            // unflipped push.
            if (weightFlipped)
            {
                inc = -inc;
            }
            if (op == Mode.pull)
            {
                inc = -inc;
            }
            // Frame data of the character is refreshed before any world position or transformation
            // matrix is read below.
            component.characterHolder.UpdateFrameRenderingData();
            // A disabled component skips all selection and editing but still restores the
            // smooth-group record and returns false.
            if (!component.Disabled)
            {
                Vector3 v3Tmp;
                SlimDX.Vector3[] vertDirs = null;
                System.Collections.ArrayList localContainedVerts = new System.Collections.ArrayList();
                var v3Pt = Vector3.Zero;
                var v3Dir = Vector3.Zero;
                // v3Dir is the normalized cursor ray through the brush centre. The paint-through
                // and flatten selection measure vertex depth along it.
                modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(centerPt.X, centerPt.Y, out v3Pt, out v3Dir);
                v3Dir.Normalize();
                // A null or empty candidate list leaves bResult false and the mesh unchanged.
                if (insidePaintCircleVerts != null && insidePaintCircleVerts.Count > 0)
                {
                    // qWeights runs parallel to localContainedVerts: entry k is the weight of
                    // vertex k. The two lists must keep the same length, which is checked before
                    // anything is applied.
                    System.Collections.ArrayList qWeights = new ArrayList();
                    float sizeValue;
                    // For direct application or cursor control every candidate is taken with its
                    // own stored weight. sizeValue becomes the object radius, which later scales
                    // pull/push distances.
                    if (directApplying || UseCursorControl)
                    {
                        sizeValue = component.characterHolder.CharacterObject.ObjectRadius;
                        for (int k = 0; k < insidePaintCircleVerts.Count; k++)
                        {
                            var hitV = (Vertex)insidePaintCircleVerts[k];
                            localContainedVerts.Add(hitV);
                            qWeights.Add(hitV.weight);
                        }
                    }
                    else
                    {
                        // Otherwise sizeValue is half of the world-space gizmo half-size for the
                        // pixel radius at painterPt, and it acts as the brush radius in world
                        // units.
                        sizeValue = 0.5f * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(modelDesigner.graphicWindow, painterPt, new Vector2((float)radius, (float)radius));
                        // Move selects vertices only on the first call of a drag (moveInitialized
                        // false). Later calls reuse the list and weights stored in r, so the
                        // dragged set does not change while the cursor moves.
                        if (op != Mode.move || !moveInitialized)
                        {
                            for (int k = 0; k < insidePaintCircleVerts.Count; k++)
                            {
                                var hitV = (Vertex)insidePaintCircleVerts[k];
                                // Surface mode (no paint-through, not flatten) uses a sphere
                                // around painterPt. The default falloff is 1 - d²/s²: with s = 2,
                                // d = 1 gives 0.75. d = 2 is excluded by the strict test.
                                if (!paintThrough && op != Mode.flatten)
                                {
                                    var vt = BaseVertex.ComputeWorldPosition(hitV) - painterPt;
                                    var vl = vt.Length();
                                    if (vl < sizeValue)
                                    {
                                        var weight = 1.0f;
                                        // EvenBrushWeight gives every vertex inside the sphere the
                                        // weight 1. BrushStyleWeight maps the normalized distance
                                        // through GetBrushWeight, and move uses the soft-selection
                                        // curve.
                                        if (!EvenBrushWeight)
                                        {
                                            if (BrushStyleWeight)
                                            {
                                                weight = GetBrushWeight(vl / sizeValue);
                                            }
                                            else if (op == Mode.move)
                                            {
                                                weight = modelDesigner.softSelectionClerk.GetValue(vl / sizeValue);
                                            }
                                            else
                                            {
                                                weight = (1.0f - (vl * vl) / (sizeValue * sizeValue));
                                            }
                                        }
                                        localContainedVerts.Add(hitV);
                                        qWeights.Add(weight);
                                    }
                                }
                                else
                                {
                                    // Paint-through and flatten use a cylinder along the cursor
                                    // ray instead. vl is the signed depth of the vertex from
                                    // painterPt along v3Dir.
                                    var vt = BaseVertex.ComputeWorldPosition(hitV) - painterPt;

                                    var vl = Vector3.Dot(vt, v3Dir);
                                    // Flatten keeps a vertex when its depth is within ±sizeValue
                                    // and it lies on the camera side of the plane through
                                    // bottomPaintPoint normal to paintDirWD. The tolerance is
                                    // 0.0001·sizeValue, so points on the plane count.
                                    if (op == Mode.flatten)
                                    {
                                        var valid = false;
                                        if (Math.Abs(vl) < sizeValue)
                                        {
                                            {
                                                valid = (Vector3.Dot(BaseVertex.ComputeWorldPosition(hitV) - bottomPaintPoint, paintDirWD) < 0.0001f * sizeValue);
                                            }
                                        }
                                        if (valid)
                                        {
                                            var weightA = 1.0f;
                                            var weightB = 1.0f;
                                            if (!EvenBrushWeight)
                                            {
                                                // cPoint1 is the point on the ray at the vertex's
                                                // depth, so v3Tmp1 is the radial offset of the
                                                // vertex from the ray. The BrushStyleWeight branch
                                                // recomputes the same offset before mapping it.
                                                var cPoint1 = painterPt + vl * v3Dir;
                                                var v3Tmp1 = BaseVertex.ComputeWorldPosition(hitV) - cPoint1;
                                                if (BrushStyleWeight)
                                                {
                                                    v3Tmp1 = painterPt + vl * v3Dir;
                                                    weightA = (BaseVertex.ComputeWorldPosition(hitV) - v3Tmp1).Length();
                                                    weightA = GetBrushWeight(weightA / (1f * sizeValue));
                                                }
                                                else
                                                {
                                                    weightA = v3Tmp1.Length();
                                                    weightA = 1f - (weightA * weightA) / (1f * sizeValue * sizeValue);
                                                }
                                            }

                                            {
                                                // The depth falloff 1 - vl²/s² is multiplied into
                                                // the radial weight. A radial weight of 0.75 and vl
                                                // = 0.5·s (depth weight 0.75) give 0.5625.
                                                weightB = vl;
                                                weightB = 1.0f - (weightB * weightB) / (sizeValue * sizeValue);
                                            }

                                            {
                                                weightA *= weightB;
                                            }
                                            // Radial distance is not bounded by the selection
                                            // test, so 1 - r²/s² can be negative. Clamping to [0,
                                            // 1] keeps such vertices at zero instead of pushing
                                            // them the other way.
                                            weightA = Math.Max(0, weightA);
                                            weightA = Math.Min(1, weightA);
                                            localContainedVerts.Add(hitV);
                                            qWeights.Add(weightA);
                                        }
                                    }
                                    else if (Math.Abs(vl) < sizeValue && ((vl < -0.1f * sizeValue) || paintThrough))
                                    {
                                        var weightA = 1.0f;
                                        var weightB = 1.0f;
                                        if (!EvenBrushWeight)
                                        {
                                            var cPoint1 = painterPt + vl * v3Dir;
                                            v3Tmp = BaseVertex.ComputeWorldPosition(hitV) - cPoint1;
                                            if (BrushStyleWeight)
                                            {
                                                if (!paintThrough)
                                                {
                                                    weightA = v3Tmp.Length();
                                                    weightA = GetBrushWeight(weightA / (1f * sizeValue));
                                                }
                                                else
                                                {
                                                    // With paint-through the radial term uses the stored
                                                    // toPaintCenterLength against the integer radius
                                                    // instead of a world distance. A length of 5 with
                                                    // radius 10 gives 0.25 for GetBrushWeight.
                                                    weightA = component.ar_VertexRenderingInfos[hitV.vertexIndexInArray].toPaintCenterLength;
                                                    weightA = GetBrushWeight(weightA / (radius));
                                                }
                                            }
                                            else
                                            {
                                                if (!paintThrough)
                                                {
                                                    weightA = v3Tmp.Length();
                                                    weightA = 1f - (weightA * weightA) / (1f * sizeValue * sizeValue);
                                                }
                                                else
                                                {
                                                    // Same screen-based distance with the quadratic
                                                    // falloff: length 5, radius 10 gives 1 - 25/100 =
                                                    // 0.75.
                                                    weightA = component.ar_VertexRenderingInfos[hitV.vertexIndexInArray].toPaintCenterLength;
                                                    weightA = 1f - (weightA * weightA) / (1f * radius * radius);
                                                }
                                            }
                                        }

                                        // Paint-through and flatten get a depth weight of 1 here,
                                        // so they act equally at every depth inside the slab.
                                        if (!paintThrough && op != Mode.flatten)
                                        {
                                            weightB = vl;
                                            weightB = 1.0f - (weightB * weightB) / (sizeValue * sizeValue);
                                        }
                                        else { weightB = 1f; }


                                        {
                                            weightA *= weightB;
                                        }
                                        weightA = Math.Max(0, weightA);
                                        weightA = Math.Min(1, weightA);
                                        localContainedVerts.Add(hitV);
                                        qWeights.Add(weightA);
                                    }
                                }
                            }
                            // With a captured polygon, a vertex keeps its weight only if it
                            // connects to that polygon through a chain of other selected vertices.
                            // Separate surfaces that merely fall inside the brush get weight 0.
                            if (polyCaptured != null)
                            {
                                // On a subdivided component the flood fill runs over the base
                                // mesh, starting from the captured polygon's top parent.
                                var baseMeshComponent = component;
                                if (component.Subdivided)
                                {
                                    baseMeshComponent = (Component)component.baseMeshComponent;
                                    polyCaptured = Polygon.GetTopSubParentPoly(polyCaptured);
                                }
                                // generalFlag means "in the brush and not yet reached", and
                                // generalFlag2 means "reached from the captured polygon". Both are
                                // reset on every base vertex before the fill.
                                foreach (Vertex v in baseMeshComponent.ar_Vertexs)
                                {
                                    v.generalFlag = false;
                                    v.generalFlag2 = false;
                                }
                                foreach (Vertex v in localContainedVerts)
                                {
                                    if (component.Subdivided)
                                    {
                                        // An index of -1 means the sub vertex has no top-parent
                                        // base vertex, so nothing is marked for it.
                                        var topParentIndex = component.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray];
                                        if (topParentIndex > -1)
                                        {
                                            baseMeshComponent.ar_Vertexs[topParentIndex].generalFlag = true;
                                        }
                                    }
                                    else
                                    {
                                        v.generalFlag = true;
                                    }
                                }
                                {
                                    var groupVerts = new ArrayList();
                                    var tmpList = new ArrayList();
                                    // The frontier starts with the captured polygon's own
                                    // vertices, whether or not they are inside the brush.
                                    foreach (Vertex v in Polygon.GetVertexArray(polyCaptured))
                                    {
                                        tmpList.Add(v);
                                    }
                                    // Each pass turns in-brush frontier vertices into reached
                                    // ones. Then every frontier vertex, in the brush or not,
                                    // contributes the endpoints of its edges that are still in the
                                    // brush. Reached vertices lose generalFlag, so each pass
                                    // shrinks the pool and the loop ends once no in-brush
                                    // neighbour remains.
                                    while (tmpList.Count > 0)
                                    {
                                        foreach (Vertex v in tmpList)
                                        {
                                            if (v.generalFlag)
                                            {
                                                v.generalFlag = false;
                                                v.generalFlag2 = true;
                                            }
                                        }
                                        groupVerts.Clear();
                                        foreach (Vertex v in tmpList)
                                        {
                                            var vGroup = new ArrayList();
                                            foreach (Edge e in Vertex.GetEdgeArray(v))
                                            {
                                                var v1 = (Vertex)Edge.GetVertA(e);
                                                var v2 = (Vertex)Edge.GetVertB(e);
                                                if (v1.generalFlag)
                                                {
                                                    vGroup.Add(v1);
                                                }
                                                if (v2.generalFlag)
                                                {
                                                    vGroup.Add(v2);
                                                }
                                            }
                                            if (vGroup.Count > 0)
                                            {
                                                groupVerts.Add(vGroup);
                                            }
                                        }
                                        tmpList.Clear();
                                        // generalFlag3 removes duplicates: a vertex found through
                                        // several edges or frontier vertices is added to the next
                                        // frontier only once, and the flag is cleared again as it
                                        // is added.
                                        foreach (ArrayList list in groupVerts)
                                        {
                                            foreach (Vertex v in list)
                                            {
                                                v.generalFlag3 = true;
                                            }
                                        }
                                        foreach (ArrayList list in groupVerts)
                                        {
                                            foreach (Vertex v in list)
                                            {
                                                if (v.generalFlag3)
                                                {
                                                    tmpList.Add(v);
                                                    v.generalFlag3 = false;
                                                }
                                            }
                                        }
                                    }

                                    // Unreached vertices are kept in the list with weight 0, so
                                    // the two parallel lists keep matching lengths. Sub vertices
                                    // without a top parent (hitVBase null) keep their weight.
                                    for (int k = 0; k < localContainedVerts.Count; k++)
                                    {
                                        var hitV = (Vertex)localContainedVerts[k];
                                        BaseVertex hitVBase = hitV;
                                        if (component.Subdivided)
                                        {
                                            var topParentIndex = component.vertexSubdivisionInfosTopParentVertexIndex[hitV.vertexIndexInArray];
                                            if (topParentIndex > -1)
                                            {
                                                hitVBase = baseMeshComponent.ar_Vertexs[topParentIndex];
                                            }
                                            else
                                            {
                                                hitVBase = null;
                                            }
                                        }
                                        if (hitVBase != null && !hitVBase.generalFlag2)
                                        {
                                            qWeights[k] = 0f; 
                                        }
                                    }
                                }
                            }
                            // The first move call stores the selection and weights in r for the
                            // rest of the drag.
                            if (op == Mode.move)
                            {
                                r.localContainedVerts = localContainedVerts;
                                r.relatedpaintWeights=qWeights;
                            }
                        }
                        else if (op == Mode.move)
                        {
                            // Later move calls take the stored lists as they are. If r holds none,
                            // the check below skips all editing.
                            localContainedVerts = r.localContainedVerts;
                            qWeights = r.relatedpaintWeights;
                        }
                    }

                    // Editing happens only with a non-empty vertex list and a weight for every
                    // vertex; otherwise bResult stays false.
                    if (localContainedVerts != null && localContainedVerts.Count > 0 && qWeights!=null && qWeights.Count== localContainedVerts.Count)
                    {
                        bResult = true;
                        var componentUseSubdivision = component.Subdivided;
                        // On the first call each vertex is recorded once, with its object-space
                        // position (the top parent's position when subdivided). generalFlag1 marks
                        // vertices already recorded and is not cleared in this method.
                        if (!moveInitialized)
                        {
                            foreach (Vertex v in localContainedVerts)
                            {
                                if (!v.generalFlag1)
                                {
                                    v.generalFlag1 = true;
                                    r.vertices.Add((Vertex)v);
                                    if (componentUseSubdivision)
                                    {
                                        var topParent = Vertex.GetTopSubParentVertex(v);
                                        r.vertexPositions.Add(topParent.component.ar_VertexGeometryInfos[topParent.vertexIndexInArray].vPos_XXX);
                                    }
                                    else
                                    {
                                        r.vertexPositions.Add(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                    }
                                }
                            }
                        }

                        var vertTable = (Hashtable)null;
                        // Relax and flatten both run iterative neighbour averaging on a local copy
                        // of the selected positions. The result is stored in vertTable as
                        // object-space targets.
                        if (op == Mode.relax || op ==Mode.flatten)
                        {
                            vertTable = new Hashtable();
                            // arVertPos0 holds the positions of the current iteration and
                            // arVertPos1 the averages being computed, so an iteration reads only
                            // old values.
                            var arVertPos0 = new SlimDX.Vector3[localContainedVerts.Count];
                            var arVertPos1 = new SlimDX.Vector3[localContainedVerts.Count];

                            var arAdjVerts = new int[localContainedVerts.Count][];
                            var arAdjVertsIndex = new int[localContainedVerts.Count][];
                            {
                                // The map runs from component vertex index to position in the
                                // local list, with -1 for vertices outside the brush. Those
                                // outside neighbours contribute their fixed mesh positions, while
                                // inside neighbours contribute their evolving ones.
                                var indexInLocalArray = new int[component.ar_Vertexs.Length];
                                { for (int k = 0; k < indexInLocalArray.Length; k++) { indexInLocalArray[k] = -1; } }
                                for (int k = 0; k < localContainedVerts.Count; k++)
                                {
                                    var v = (Vertex)localContainedVerts[k];
                                    indexInLocalArray[v.vertexIndexInArray] = k; //局部化
                                }
                                for (int vIndex = 0; vIndex < localContainedVerts.Count; vIndex++)
                                {
                                    var v = (Vertex)localContainedVerts[vIndex];
                                    arVertPos0[vIndex] = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                                    arVertPos1[vIndex] = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;

                                    // Open (border) vertices are left without adjacency, and so do
                                    // not move, unless Ctrl is held. With Ctrl they average only
                                    // along border edges.
                                    var openVert = Vertex.IsOpenVertex(v);
                                    if (!(!modelDesigner.mainForm.Key_Ctrl_Down && openVert))
                                    {
                                        var valid = false;
                                        var arAdj = new int[component.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges];
                                        var arAdjIndex = new int[component.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges];
                                        var count = 0;
                                        // The first eight edges come from the fields edge0..edge7,
                                        // and the ninth onward from edgesExtended starting at
                                        // index 0.
                                        for (int vEdgeCount = 0; vEdgeCount < component.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges; vEdgeCount++)
                                        {
                                            var vEdgeIndex = -1;
                                            switch (vEdgeCount)
                                            {
                                                case 0: vEdgeIndex = component.ar_VertexEdgeInfos[v.vertexIndexInArray].edge0; break;
                                                case 1: vEdgeIndex = component.ar_VertexEdgeInfos[v.vertexIndexInArray].edge1; break;
                                                case 2: vEdgeIndex = component.ar_VertexEdgeInfos[v.vertexIndexInArray].edge2; break;
                                                case 3: vEdgeIndex = component.ar_VertexEdgeInfos[v.vertexIndexInArray].edge3; break;
                                                case 4: vEdgeIndex = component.ar_VertexEdgeInfos[v.vertexIndexInArray].edge4; break;
                                                case 5: vEdgeIndex = component.ar_VertexEdgeInfos[v.vertexIndexInArray].edge5; break;
                                                case 6: vEdgeIndex = component.ar_VertexEdgeInfos[v.vertexIndexInArray].edge6; break;
                                                case 7: vEdgeIndex = component.ar_VertexEdgeInfos[v.vertexIndexInArray].edge7; break;
                                                default: vEdgeIndex = component.ar_VertexEdgeInfos[v.vertexIndexInArray].edgesExtended[vEdgeCount - 8]; break;
                                            }
                                            // Any incident edge with a non-zero crease weight pins
                                            // the vertex: valid stops the scan and no adjacency is
                                            // stored.
                                            if(component.ar_EdgeSubdCreaseValues[vEdgeIndex].creaseWeight != 0)
                                            {
                                                valid = true;
                                                break;
                                            }
                                            if (openVert)
                                            {
                                                // For an open vertex, an edge with polygons on both
                                                // sides is interior. It is marked -1 so it is
                                                // skipped when averaging.
                                                if(component.ar_EdgeGeometryInfos[vEdgeIndex].polyA >-1 && component.ar_EdgeGeometryInfos[vEdgeIndex].polyB > -1)
                                                {
                                                    arAdj[vEdgeCount] = -1;
                                                    arAdjIndex[vEdgeCount] = -1;
                                                    continue;
                                                }
                                                count++;
                                            }
                                            var vAdj0 = component.ar_EdgeGeometryInfos[vEdgeIndex].vertA;
                                            var vAdj1 = component.ar_EdgeGeometryInfos[vEdgeIndex].vertB;
                                            // The neighbour is whichever end of the edge is not
                                            // this vertex.
                                            if (vAdj0 != v.vertexIndexInArray)
                                            {
                                                arAdj[vEdgeCount] = vAdj0;
                                            }
                                            else
                                            {
                                                arAdj[vEdgeCount] = vAdj1;
                                            }
                                            arAdjIndex[vEdgeCount] = indexInLocalArray[arAdj[vEdgeCount]];
                                        }

                                        if (!valid)
                                        {
                                            // count grows only for border edges of open vertices.
                                            // If every edge is a border edge (for example a corner
                                            // with two border edges) the adjacency is dropped and
                                            // the vertex stays put. A vertex with no edges is also
                                            // dropped.
                                            if (count != arAdj.Length)
                                            {
                                                arAdjVerts[vIndex] = arAdj;
                                                arAdjVertsIndex[vIndex] = arAdjIndex;
                                            }
                                        }
                                    }
                                }
                            }
                            // Ten iterations per selected vertex, clamped to 1..100: 3 vertices
                            // give 30 iterations and 50 vertices give 100.
                            var relaxTimes = Math.Max(1, Math.Min(100, 10 * localContainedVerts.Count));
                            var ptWeight = 1.0f;
                            if (op == Mode.flatten)
                            {
                                // Flatten blends each iteration by |inc|, so the strength sets how
                                // far positions smooth before the plane projection. Relax blends
                                // with full weight.
                                ptWeight = Math.Abs(inc);
                            }
                            // A negligible flatten strength skips smoothing, and the stored
                            // targets are then the unchanged positions.
                            if (ptWeight < 0.00000000001f)
                            {
                                relaxTimes = 0;
                            }
                            var ws = new float[localContainedVerts.Count];
                            for (var relaxTimesIndex=0; relaxTimesIndex < relaxTimes; relaxTimesIndex++)
                            {
                                // Averages are computed Jacobi-style from arVertPos0 only. Each
                                // index writes just its own slot of arVertPos1, so the parallel
                                // partitions need no locking.
                                if (AbstractGraphicWindow.MultiThreadingDisabled || localContainedVerts.Count < 1)
                                {
                                    for (int vIndex = 0; vIndex < localContainedVerts.Count; vIndex++)
                                    {
                                        var arVertAdjs = arAdjVerts[vIndex];
                                        if (arVertAdjs == null)
                                        {
                                            continue;
                                        }
                                        var sumPos = Vector3.Zero;
                                        var count = 0;
                                        for (int vAdjIndex = 0; vAdjIndex < arVertAdjs.Length; vAdjIndex++)
                                        {
                                            if (arVertAdjs[vAdjIndex] > -1)
                                            {
                                                count++;
                                                if (arAdjVertsIndex[vIndex][vAdjIndex] > -1)
                                                {
                                                    sumPos = sumPos + arVertPos0[arAdjVertsIndex[vIndex][vAdjIndex]];
                                                }
                                                else
                                                {
                                                    sumPos = sumPos + component.ar_VertexGeometryInfos[arAdjVerts[vIndex][vAdjIndex]].vPos_XXX;
                                                }
                                            }
                                        }
                                        // count is zero only when every adjacency slot is -1; the
                                        // vertex then keeps its position.
                                        if (count > 0)
                                        {
                                            arVertPos1[vIndex] = sumPos / count;
                                        }
                                        else
                                        {
                                            arVertPos1[vIndex] = arVertPos0[vIndex];
                                        }
                                    }
                                }
                                else
                                {
                                    // Partitioner.Create(0, n) hands each worker a contiguous
                                    // index range, and each index is written by exactly one
                                    // worker.
                                    System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, localContainedVerts.Count), (range, loopState) =>
                                    {
                                        for (int vIndex = range.Item1; vIndex < range.Item2; vIndex++)
                                        {
                                            var arVertAdjs = arAdjVerts[vIndex];
                                            if (arVertAdjs == null)
                                            {
                                                arVertPos1[vIndex] = arVertPos0[vIndex];
                                                continue;
                                            }
                                            var sumPos = Vector3.Zero;
                                            var count = 0;
                                            for (int vAdjIndex = 0; vAdjIndex < arVertAdjs.Length; vAdjIndex++)
                                            {
                                                if (arVertAdjs[vAdjIndex] > -1)
                                                {
                                                    count++;
                                                    if (arAdjVertsIndex[vIndex][vAdjIndex] > -1)
                                                    {
                                                        sumPos = sumPos + arVertPos0[arAdjVertsIndex[vIndex][vAdjIndex]];
                                                    }
                                                    else
                                                    {
                                                        sumPos = sumPos + component.ar_VertexGeometryInfos[arAdjVerts[vIndex][vAdjIndex]].vPos_XXX;
                                                    }
                                                }
                                            }
                                            if (count > 0)
                                            {
                                                arVertPos1[vIndex] = sumPos / count;
                                            }
                                            else
                                            {
                                                arVertPos1[vIndex] = arVertPos0[vIndex];
                                            }
                                        }
                                    });
                                }
                                // Each vertex's step is scaled by its displacement relative to the
                                // largest one, then squared and multiplied by ptWeight. Steps of
                                // 0.2 and 0.1 give 1 and 0.5, then 1 and 0.25.
                                var maxLength = float.MinValue;
                                for (int vIndex = 0; vIndex < localContainedVerts.Count; vIndex++)
                                {
                                    var v0 = arVertPos1[vIndex] - arVertPos0[vIndex];
                                    var l = v0.Length();
                                    ws[vIndex] = l;
                                    if (maxLength < l)
                                    {
                                        maxLength = l;
                                    }
                                }
                                for (int vIndex = 0; vIndex < localContainedVerts.Count; vIndex++)
                                {
                                    ws[vIndex] /= maxLength;
                                    // If every displacement is zero the division is 0/0. The
                                    // resulting NaN is replaced by 1.
                                    if(float.IsInfinity(ws[vIndex]) || float.IsNaN(ws[vIndex]))
                                    {
                                        ws[vIndex] = 1.0f;
                                    }
                                    ws[vIndex] = Math.Min(1.0f, ws[vIndex]);
                                    ws[vIndex] = ptWeight * ws[vIndex] * ws[vIndex];
                                }
                                if (AbstractGraphicWindow.MultiThreadingDisabled || localContainedVerts.Count < 1)
                                {
                                    for (int vIndex = 0; vIndex < localContainedVerts.Count; vIndex++)
                                    {
                                        // Each position moves toward its neighbour average by its
                                        // own blend factor, and the result feeds the next
                                        // iteration.
                                        arVertPos0[vIndex] = (1 - ws[vIndex]) * arVertPos0[vIndex] + ws[vIndex] * arVertPos1[vIndex];
                                    }
                                }
                                else
                                {
                                    System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, localContainedVerts.Count), (range, loopState) =>
                                    {
                                        for (int vIndex = range.Item1; vIndex < range.Item2; vIndex++)
                                        {
                                            arVertPos0[vIndex] = (1 - ws[vIndex]) * arVertPos0[vIndex] + ws[vIndex] * arVertPos1[vIndex];
                                        }
                                    });
                                }
                            }
                            // vertTable keys each vertex to its final smoothed position, still in
                            // object space.
                            for (int vIndex = 0; vIndex < localContainedVerts.Count; vIndex++)
                            {
                                var v = (Vertex)localContainedVerts[vIndex];
                                vertTable[v] = arVertPos0[vIndex];
                            }
                        }
                        else if (op == Mode.relaxUV)
                        {
                            vertTable = new Hashtable();
                            foreach (Vertex v in localContainedVerts)
                            {
                                var vPos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                                var v3DPos = Vector3.Zero;
                                if(BaseComponent.Get3DPositionBaseOnUVSpace(v, out v3DPos))
                                {
                                    vPos = v3DPos;
                                }
                                vertTable.Add(v, vPos);
                            }
                        }
                        var eyePt = modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                        var eyeDir = modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt - modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                        eyeDir.Normalize();
                        var wpCenter = selectionCenter - modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                        var size2 = Math.Abs(Vector3.Dot(eyeDir, wpCenter))*(float)Math.Tan(Geometry.DegreeToRadian(22.5f));
                        size2 = System.Math.Max((0.001f) * modelDesigner.characterCurrent.CharacterObject.ObjectRadius, size2);
                        size2 = System.Math.Min((1000f) * modelDesigner.characterCurrent.CharacterObject.ObjectRadius, size2);

                        int dY;
                        {
                            // dY is the negated vertical mouse offset stored in
                            // LMBIncreamentToDown, with its sign flipped by the invert flag.
                            // Left-right transforming uses the X offset instead. changeAmount
                            // derived from it drives cursor-controlled pull/push.
                            dY = -LMBIncreamentToDown.Y;
                            if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
                            {
                                dY = -dY;
                            }
                            if (AnimationDesignGraphicWindow.cursorLeftRightTransforming
                                 || AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert
                                )
                            {
                                dY = -LMBIncreamentToDown.X;//不考虑两个方向符号相反
                                if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                                {
                                    dY = -dY;
                                }
                            }
                        }
                        var changeAmount = ComputeExtrudeAmountFromMouseMove(dY);
                        {
                            if (AbstractGraphicWindow.IsFineTransformingFlagOn)
                            {
                                changeAmount *= AbstractGraphicWindow.fineTransformNavigateSpeed;
                            }
                        }
                        // The inverse of the component's combined transform turns world positions
                        // back into object space when they are written.
                        var matInvMesh = SlimDX.Matrix.Invert(component.frame.CombinedTransformationMatrix);
                        var vertsProcessed = new ArrayList();
                        var vertPosProcessed = new ArrayList();
                        // strokeInc is capped at 1 but has no lower bound, so a negative (pull or
                        // flipped) value passes through: 0.5 × 0.09 gives 0.045.
                        var strokeInc = Math.Min(1.0f, strokeWeight * inc);
                        if (op == Mode.move)
                        {
                            strokeInc = 1.0f;
                        }
                        // Cursor-controlled relax refreshes each vertex's record with its current
                        // object position and a relax target. With Ctrl held, an open vertex
                        // targets its own position.
                        if (UseCursorControl && op == Mode.relax)
                        {
                            for (int k = 0; k < localContainedVerts.Count; k++)
                            {
                                var hitV = (Vertex)localContainedVerts[k];
                                var v = (VertexOriginalInfo)r.vertexOriginalInfoTable[hitV];
                                var vTargetPos = Vector3.Zero;
                                {
                                    vTargetPos = Util.ComputeVertexRelaxPosition(hitV, 1.0f, false);
                                    if (modelDesigner.mainForm.Key_Ctrl_Down && Vertex.IsOpenVertex(hitV))
                                    {
                                        vTargetPos = hitV.component.ar_VertexGeometryInfos[hitV.vertexIndexInArray].vPos_XXX;
                                    }
                                }
                                v.vPos = hitV.component.ar_VertexGeometryInfos[hitV.vertexIndexInArray].vPos_XXX;
                                v.vTargetPos = vTargetPos;
                            }
                        }
                        else if (UseCursorControl && op == Mode.relaxUV)
                        {
                            for (int k = 0; k < localContainedVerts.Count; k++)
                            {
                                var hitV = (Vertex)localContainedVerts[k];
                                var v = (VertexOriginalInfo)r.vertexOriginalInfoTable[hitV];
                                // Cursor-controlled relaxUV uses the UV-space position as the
                                // target when it can be derived, otherwise the current position.
                                var vTargetPos = hitV.component.ar_VertexGeometryInfos[hitV.vertexIndexInArray].vPos_XXX;
                                var v3DPos = Vector3.Zero;
                                if (BaseComponent.Get3DPositionBaseOnUVSpace(hitV, out v3DPos))
                                {
                                    vTargetPos = v3DPos;
                                }
                                v.vPos = hitV.component.ar_VertexGeometryInfos[hitV.vertexIndexInArray].vPos_XXX;
                                v.vTargetPos = vTargetPos;
                            }
                        }

                        // vDir is the paintDir argument in an orthographic view, or the
                        // eye-to-painterPt direction in perspective. Both branches overwrite the
                        // initial value.
                        var vDir = paintDirWD;
                        if(modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
                        {
                            vDir = paintDir;
                        }
                        else
                        {
                            vDir = painterPt - modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                        }
                        vDir = My3DUtil.NormalizeVector3(vDir);

                        // Inflate and cave take per-vertex averaged normals. They are gathered
                        // before any position is written, so all directions come from the unedited
                        // surface.
                        if (!UseCursorControl)
                        {
                            if (op == Mode.inflate || op == Mode.cave)
                            {
                                vertDirs = new SlimDX.Vector3[localContainedVerts.Count];
                                if (AbstractGraphicWindow.MultiThreadingDisabled || localContainedVerts.Count < 1)
                                {
                                    for (int k = 0; k < localContainedVerts.Count; k++)
                                    {
                                        var hitV = (Vertex)localContainedVerts[k];
                                        vertDirs[k] = BaseVertex.ComputeAverageNormalFromAllPolys(hitV);
                                    }
                                }
                                else
                                {
                                    System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, localContainedVerts.Count), (range, loopState) =>
                                    {
                                        for (int k = range.Item1; k < range.Item2; k++)
                                        {
                                            var hitV = (Vertex)localContainedVerts[k];
                                            vertDirs[k] = BaseVertex.ComputeAverageNormalFromAllPolys(hitV);
                                        }
                                    });
                                }
                            }
                        }
                        for (int vIndex = 0; vIndex < localContainedVerts.Count; vIndex++)
                        {
                            var hitV = (Vertex)localContainedVerts[vIndex];
                            var paintWeight = 1.0f;
                            if (directApplying)
                            {
                                // Direct application multiplies by inc without the cap at 1 that
                                // strokeInc has.
                                paintWeight = (float)qWeights[vIndex] * inc;
                            }
                            else
                            {
                                paintWeight = (float)qWeights[vIndex] * strokeInc;
                            }
                            var vp = BaseVertex.ComputeWorldPosition(hitV);
                            if (UseCursorControl)
                            {
                                // Under cursor control the new position is built from the recorded
                                // position in r. A vertex without a record keeps its current world
                                // position.
                                var v = (VertexOriginalInfo)r.vertexOriginalInfoTable[hitV];
                                if (v != null)
                                {
                                    {
                                        paintWeight = 1.0f * paintWeight;
                                        // Relax under cursor control drops the stroke strength and
                                        // uses half the brush weight, unless
                                        // externalCallBrushStyle is set.
                                        if (op == Mode.relax || op == Mode.relaxUV)
                                        {
                                            if (!externalCallBrushStyle)
                                            {
                                                paintWeight = 0.5f * (float)qWeights[vIndex];
                                            }
                                        }
                                    }

                                    if (op == Mode.pull || op == Mode.push || op == Mode.inflate || op == Mode.cave)
                                    {
                                        // The offset runs along the recorded v.vDir from the
                                        // recorded v.vPos, so it follows changeAmount rather than
                                        // adding to the current position.
                                        var changeAmountVertex = Weight * changeAmount  * (float)qWeights[vIndex];
                                        var vTarget = Vector3.TransformCoordinate(v.vPos, component.frame.CombinedTransformationMatrix) + changeAmountVertex * v.vDir;

                                        vp = vTarget;
                                    }
                                    else if (op == Mode.relax || op == Mode.relaxUV)
                                    {
                                        // Each call moves the vertex 10% × |weight| (capped at 1)
                                        // of the way to its stored target. A weight of 0.6 moves
                                        // it 6% closer.
                                        paintWeight = Math.Abs(paintWeight);
                                        if(paintWeight > 1.0f)
                                        {
                                            paintWeight = 1.0f;
                                        }
                                        var vTarget = Vector3.TransformCoordinate(v.vPos + (v.vTargetPos - v.vPos) * 0.1f * paintWeight, component.frame.CombinedTransformationMatrix);
                                        vp = vTarget;
                                    }
                                    else if (op == Mode.morph)
                                    {
                                        // Morph blends the base vertex toward the vertex with the
                                        // same index in the target mesh. The result stays in
                                        // object space, which is why the write-back stores morph
                                        // positions without matInvMesh.
                                        var hitVBase = hitV;
                                        if (componentUseSubdivision)
                                        {
                                            hitVBase = Vertex.GetTopSubParentVertex(hitV);
                                        }
                                        var p1 = hitVBase.component.ar_VertexGeometryInfos[hitVBase.vertexIndexInArray].vPos_XXX;
                                        var p2 = morphMeshComponent.ar_VertexGeometryInfos[hitVBase.vertexIndexInArray].vPos_XXX;
                                        var vTarget = p1 + paintWeight * (p2 - p1);
                                        vp = vTarget;
                                    }
                                }
                            }
                            else
                            {
                                // d1 is the part of the eye-to-vertex vector perpendicular to
                                // vDir, i.e. the offset from the view axis through the eye. Pinch
                                // moves the vertex toward that axis and extend away, by 10% of the
                                // weight capped at 1: a weight of 0.5 moves 5% of d1.
                                if (op == Mode.pinch || op == Mode.extend)
                                {
                                    //pinch 
                                    var p1 = BaseVertex.ComputeWorldPosition(hitV);
                                    var d1 = p1 - eyePt; 
                                    d1 = d1 - Vector3.Dot(d1, vDir) * vDir;
                                    var changeAmount2 = Math.Min(1f, paintWeight) *0.1f;
                                    if (op == Mode.pinch)
                                    {
                                        vp = p1 - changeAmount2 * d1;
                                    }
                                    else
                                    {
                                        vp = p1 + changeAmount2 * d1;

                                    }
                                }
                                else if (op == Mode.pull || op == Mode.push || op == Mode.inflate || op == Mode.cave)
                                {
                                    // Pull and push move along the view direction in orthographic
                                    // view, or along the eye-to-vertex ray in perspective. The
                                    // sign of inc inside paintWeight decides which way.
                                    var v3 = vDir;
                                    if (modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
                                    {
                                        v3 = vDir;
                                    }
                                    else
                                    {
                                        v3 = BaseVertex.ComputeWorldPosition(hitV) - eyePt; v3.Normalize();
                                        // A vertex at the eye cannot be normalized; its direction
                                        // is zeroed so it stays in place.
                                        if (Math.Abs(1.0f - v3.Length()) > 0.1f)
                                        {
                                            v3 = Vector3.Zero;
                                        }
                                    }
                                    if (op == Mode.inflate)
                                    {
                                        if (vertDirs != null)
                                        {
                                            v3 = vertDirs[vIndex];
                                        }
                                        else
                                        {
                                            v3 = ComputeVertexExplodeDirection(hitV, weightFlipped);
                                        }
                                    }
                                    else if (op == Mode.cave)
                                    {
                                        if (vertDirs != null)
                                        {
                                            v3 = vertDirs[vIndex] * -1.0f;
                                        }
                                        else
                                        {
                                            v3 = ComputeVertexExplodeDirection(hitV, weightFlipped) * -1.0f;
                                        }
                                    }

                                    // The distance is weight × 0.1 × sizeValue: a weight of 0.5
                                    // with sizeValue 2 moves 0.1 world units.
                                    var sAmount = paintWeight * 0.1f * sizeValue;
                                    vp = BaseVertex.ComputeWorldPosition(hitV) + sAmount * v3; ;
                                }
                                else if(op == Mode.relax || op == Mode.relaxUV)
                                {
                                    // Relax and relaxUV move 10% × weight from the current object
                                    // position toward the vertTable target, then convert to world
                                    // space.
                                    var v = (SlimDX.Vector3)vertTable[hitV];
                                    var vPosWS = Vector3.TransformCoordinate(hitV.component.ar_VertexGeometryInfos[hitV.vertexIndexInArray].vPos_XXX + (v - hitV.component.ar_VertexGeometryInfos[hitV.vertexIndexInArray].vPos_XXX) * 0.1f * paintWeight, component.frame.CombinedTransformationMatrix);
                                    vp = vPosWS;
                                }
                                else if(op == Mode.move)
                                {
                                    // Move places the vertex at its recorded original position
                                    // plus weight times the total cursor displacement, so repeated
                                    // calls do not accumulate.
                                    var v = (VertexOriginalInfo)r.vertexOriginalInfoTable[hitV];
                                    if (v != null)
                                    {
                                        vp = Vector3.TransformCoordinate( v.vPos,component.frame.CombinedTransformationMatrix) + paintWeight * cursorMoveWD;
                                    }
                                }
                                else if(op == Mode.flatten)
                                {
                                    // Flatten projects the smoothed position onto the plane
                                    // through bottomPaintPoint perpendicular to vDir. The qWeights
                                    // entry and paintWeight do not enter this position.
                                    var basePos = Vector3.TransformCoordinate((Vector3)vertTable[hitV], component.frame.CombinedTransformationMatrix);
                                    vp = basePos + Vector3.Dot(bottomPaintPoint - basePos, vDir) * vDir;
                                }
                                else if(op == Mode.morph)
                                {
                                    var hitVBase = hitV;
                                    if (componentUseSubdivision)
                                    {
                                        hitVBase = Vertex.GetTopSubParentVertex(hitV);
                                    }
                                    var v0 = hitVBase.component.ar_VertexGeometryInfos[hitVBase.vertexIndexInArray].vPos_XXX;
                                    var v1 = morphMeshComponent.ar_VertexGeometryInfos[hitVBase.vertexIndexInArray].vPos_XXX;
                                    var v2 = v0 + paintWeight * (v1 - v0);

                                    vp = v2;
                                }
                            }
                            // These two lists run in parallel and hold world positions, except for
                            // morph, whose positions are in object space.
                            vertsProcessed.Add(hitV);
                            vertPosProcessed.Add(vp);
                        }

                        var vertsProcessed_Base = (ArrayList)null;
                        // A subdivided component is edited through its top-parent base vertices,
                        // then the base mesh is smoothed again to rebuild the subdivided surface.
                        if (componentUseSubdivision)
                        {
                            // With symmetry on, the lists are extended with mirrored partners.
                            // Transform flags are set before writing so the later normal and
                            // position updates know which vertices changed.
                            if(modelDesigner.IsSymmetryFlagOn && component.symmetryAxis != -1)
                            {
                                ArrayList vertsProcessedSymmetric, vertPosProcessedSymmetric, vertsProcessed_Base1;
                                GetEffectiveSymmetryVertexUpdateInfo(component, vertsProcessed, vertPosProcessed, out vertsProcessedSymmetric, out vertPosProcessedSymmetric, out vertsProcessed_Base1);

                                Util.SetupSubdivisionTransformFlags_SubMeshToBaseMesh(component, vertsProcessedSymmetric, modelDesigner.IsSymmetryFlagOn);
                                for (int vIndex = 0; vIndex < vertsProcessedSymmetric.Count; vIndex++)
                                {
                                    var v = (Vertex)vertsProcessedSymmetric[vIndex];
                                    // Several sub vertices can share one top parent. Each write
                                    // replaces the parent's position, so the last one in the list
                                    // wins.
                                    if (component.vertexSubdivisionInfos[v.vertexIndexInArray].assigned && component.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray] != -1)
                                    {
                                        var vp2 = Vertex.GetTopSubParentVertex(v);
                                        if (op == Mode.morph)
                                        {
                                            vp2.component.ar_VertexGeometryInfos[vp2.vertexIndexInArray].vPos_XXX =(SlimDX.Vector3)vertPosProcessedSymmetric[vIndex];
                                        }
                                        else
                                        {
                                            // Adding the difference between target and current
                                            // sets the base position to the object-space target.
                                            var delta = Vector3.TransformCoordinate((Vector3)vertPosProcessedSymmetric[vIndex], matInvMesh) - vp2.component.ar_VertexGeometryInfos[vp2.vertexIndexInArray].vPos_XXX;
                                            vp2.component.ar_VertexGeometryInfos[vp2.vertexIndexInArray].vPos_XXX += delta;

                                        }
                                        // The mirrored partner is updated from the new position at
                                        // once.
                                        Util.UpdateSymmetricalVertexPosition(vp2, vp2.component.ar_VertexGeometryInfos[vp2.vertexIndexInArray].vPos_XXX );
                                    }
                                }
                                // With a retopo reference, each affected base vertex is projected
                                // along its refreshed normal onto the reference. Vertices whose
                                // ray misses keep their position. All hits are computed before any
                                // is written.
                                if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                                {
                                    var mesh_Base = (Component)component.baseMeshComponent;
                                    var bVertsRef = new ArrayList();
                                    for (int vIndex = 0; vIndex < vertsProcessedSymmetric.Count; vIndex++)
                                    {
                                        var v = (Vertex)vertsProcessedSymmetric[vIndex];
                                        if (component.vertexSubdivisionInfos[v.vertexIndexInArray].assigned && component.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray] != -1)
                                        {
                                            bVertsRef.Add(Vertex.GetTopSubParentVertex(v));
                                        }
                                    }
                                    // Normals are refreshed first, so the projection directions
                                    // reflect the shape after this dab.
                                    mesh_Base.UpdateNormalsAndClearNormalCustomizedFlag(Component.GetNormalAffectedVerts(component, bVertsRef));
                                    var sSourcePosition_base = new SlimDX.Vector3[bVertsRef.Count];
                                    for (int k = 0; k < bVertsRef.Count; k++)
                                    {
                                        var hitV_base = (Vertex)bVertsRef[k];
                                        var normal = BaseVertex.GetAverageNormal(hitV_base);
                                        var v3 = Vector3.TransformCoordinate(hitV_base.component.ar_VertexGeometryInfos[hitV_base.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix);
                                        var v4 = Vector3.TransformNormal(normal, component.frame.CombinedTransformationMatrix);
                                        component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(v3, v4, out Polygon captured, out Vector3 resultPt);
                                        if (captured != null)
                                        {
                                            // The hit point comes back in world space and is
                                            // returned to object space before it is stored.
                                            var p = Vector3.TransformCoordinate(resultPt, Matrix.Invert(component.frame.CombinedTransformationMatrix));
                                            sSourcePosition_base[k] = p;
                                        }
                                        else
                                        {
                                            sSourcePosition_base[k] = hitV_base.component.ar_VertexGeometryInfos[hitV_base.vertexIndexInArray].vPos_XXX;
                                        }
                                    }
                                    for (int k = 0; k < bVertsRef.Count; k++)
                                    {
                                        var hitV_base = (Vertex)bVertsRef[k];
                                        hitV_base.component.ar_VertexGeometryInfos[hitV_base.vertexIndexInArray].vPos_XXX = sSourcePosition_base[k];
                                    }
                                }
                                // Partners are mirrored again, so they match the projected
                                // positions rather than the pre-projection ones.
                                for (int vIndex = 0; vIndex < vertsProcessedSymmetric.Count; vIndex++)
                                {
                                    var v = (Vertex)vertsProcessedSymmetric[vIndex];
                                    if (component.vertexSubdivisionInfos[v.vertexIndexInArray].assigned && component.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray] != -1)
                                    {
                                        var vp2 = Vertex.GetTopSubParentVertex(v);
                                        Util.UpdateSymmetricalVertexPosition(vp2, vp2.component.ar_VertexGeometryInfos[vp2.vertexIndexInArray].vPos_XXX);
                                    }
                                }
                            }
                            else
                            {
                                Util.SetupSubdivisionTransformFlags_SubMeshToBaseMesh(component, vertsProcessed, modelDesigner.IsSymmetryFlagOn);
                                for (int vIndex = 0; vIndex < vertsProcessed.Count; vIndex++)
                                {
                                    var v = (Vertex)vertsProcessed[vIndex];
                                    if (component.vertexSubdivisionInfos[v.vertexIndexInArray].assigned && component.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray] != -1)
                                    {
                                        var vp2 = Vertex.GetTopSubParentVertex(v);
                                        if (op == Mode.morph)
                                        {
                                            // Morph positions are already in object space and are
                                            // stored directly.
                                            vp2.component.ar_VertexGeometryInfos[vp2.vertexIndexInArray].vPos_XXX = (SlimDX.Vector3)vertPosProcessed[vIndex];
                                        }
                                        else
                                        {
                                            var delta = Vector3.TransformCoordinate((Vector3)vertPosProcessed[vIndex], matInvMesh) - vp2.component.ar_VertexGeometryInfos[vp2.vertexIndexInArray].vPos_XXX;
                                            vp2.component.ar_VertexGeometryInfos[vp2.vertexIndexInArray].vPos_XXX += delta;
                                        }
                                    }
                                }
                                if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                                {
                                    var mesh_Base = (Component)component.baseMeshComponent;
                                    var bVertsRef = new ArrayList();
                                    for (int vIndex = 0; vIndex < vertsProcessed.Count; vIndex++)
                                    {
                                        var v = (Vertex)vertsProcessed[vIndex];
                                        if (component.vertexSubdivisionInfos[v.vertexIndexInArray].assigned && component.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray] != -1)
                                        {
                                            bVertsRef.Add(Vertex.GetTopSubParentVertex(v));
                                        }
                                    }
                                    mesh_Base.UpdateNormalsAndClearNormalCustomizedFlag(Component.GetNormalAffectedVerts(component, bVertsRef));
                                    var sSourcePosition_base = new SlimDX.Vector3[bVertsRef.Count];
                                    for (int k = 0; k < bVertsRef.Count; k++)
                                    {
                                        var hitV_base = (Vertex)bVertsRef[k];
                                        var normal = BaseVertex.GetAverageNormal(hitV_base);
                                        var v3 = Vector3.TransformCoordinate(hitV_base.component.ar_VertexGeometryInfos[hitV_base.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix);
                                        var v4 = Vector3.TransformNormal(normal, component.frame.CombinedTransformationMatrix);
                                        component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(v3, v4, out Polygon captured, out Vector3 resultPt);
                                        if (captured != null)
                                        {
                                            var p = Vector3.TransformCoordinate(resultPt, Matrix.Invert(component.frame.CombinedTransformationMatrix));
                                            sSourcePosition_base[k] = p;
                                        }
                                        else
                                        {
                                            sSourcePosition_base[k] = hitV_base.component.ar_VertexGeometryInfos[hitV_base.vertexIndexInArray].vPos_XXX;
                                        }
                                    }
                                    for (int k = 0; k < bVertsRef.Count; k++)
                                    {
                                        var hitV_base = (Vertex)bVertsRef[k];
                                        hitV_base.component.ar_VertexGeometryInfos[hitV_base.vertexIndexInArray].vPos_XXX = sSourcePosition_base[k];
                                    }
                                }
                            }

                            // The subdivided surface is rebuilt from the base mesh. Normals are
                            // then updated for every flagged vertex of baseMeshComponent, and
                            // positions and normals for every flagged vertex of this component.
                            Util.SmoothSubdivisionComponent((Component)component.baseMeshComponent, false);
                            var normalAffectedVerts_sub = new ArrayList();
                            foreach(Vertex v in component.baseMeshComponent.ar_Vertexs)
                            {
                                if(((Component)v.component).vertexSubdivisionInfosTransformFlag[v.vertexIndexInArray])
                                {
                                    normalAffectedVerts_sub.Add(v);
                                }
                            }
                            component.baseMeshComponent.UpdateNormalsAndClearNormalCustomizedFlag(Component.GetNormalAffectedVerts(component, normalAffectedVerts_sub) );
                            {
                                var normalAffectedVerts_base = new ArrayList();
                                foreach(Vertex v in component.ar_Vertexs)
                                {
                                    if (component.vertexSubdivisionInfosTransformFlag[v.vertexIndexInArray])
                                    {
                                        normalAffectedVerts_base.Add(v);
                                    }
                                }
                                // The flagged vertices of this component become the set whose
                                // screen data and polygon rectangles are refreshed below.
                                vertsProcessed_Base = normalAffectedVerts_base;
                                component.UpdateMeshVerticesPositions(normalAffectedVerts_base);
                                component.UpdateNormalsAndClearNormalCustomizedFlag(Component.GetNormalAffectedVerts(component, normalAffectedVerts_base));
                            }
                        }
                        else
                        {
                            // Without subdivision, symmetric edits are written vertex by vertex
                            // (converted to object space except for morph) and mirrored. The set
                            // returned as vertsProcessed_Base1 then drives the mesh and normal
                            // updates.
                            if(modelDesigner.IsSymmetryFlagOn && component.symmetryAxis != -1)
                            {
                                ArrayList vertsProcessedSymmetric, vertPosProcessedSymmetric, vertsProcessed_Base1;
                                GetEffectiveSymmetryVertexUpdateInfo(component, vertsProcessed, vertPosProcessed, out vertsProcessedSymmetric, out vertPosProcessedSymmetric, out vertsProcessed_Base1);
                                for (int vIndex = 0; vIndex < vertsProcessedSymmetric.Count; vIndex++)
                                {
                                    var v = (Vertex)vertsProcessedSymmetric[vIndex];
                                    if(op == Mode.morph)
                                    {
                                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)vertPosProcessedSymmetric[vIndex];
                                    }
                                    else 
                                    {
                                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate((Vector3)vertPosProcessedSymmetric[vIndex], matInvMesh) ;
                                    }
                                    Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                }
                                vertsProcessed_Base = vertsProcessed_Base1;
                                component.UpdateMeshVerticesPositions(vertsProcessed_Base1);
                                component.UpdateNormalsAndClearNormalCustomizedFlag(Component.GetNormalAffectedVerts(component, vertsProcessed_Base1));

                                // Retopo projection uses the normals just updated. The mesh
                                // positions and normals are then refreshed again for the projected
                                // positions.
                                if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                                {
                                    var sSourcePosition = new SlimDX.Vector3[vertsProcessed.Count];
                                    for (int k = 0; k < vertsProcessed.Count; k++)
                                    {
                                        var hitV = (Vertex)vertsProcessed[k];
                                        var normal = BaseVertex.GetAverageNormal(hitV);
                                        var v3 = Vector3.TransformCoordinate(hitV.component.ar_VertexGeometryInfos[hitV.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix);
                                        var v4 = Vector3.TransformNormal(normal, component.frame.CombinedTransformationMatrix);
                                        component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(v3, v4, out Polygon captured, out Vector3 resultPt);
                                        if (captured != null)
                                        {
                                            var p = Vector3.TransformCoordinate(resultPt, Matrix.Invert(component.frame.CombinedTransformationMatrix));
                                            sSourcePosition[k] = p;
                                        }
                                        else
                                        {
                                            sSourcePosition[k] = hitV.component.ar_VertexGeometryInfos[hitV.vertexIndexInArray].vPos_XXX;
                                        }
                                    }
                                    for (int k = 0; k < vertsProcessed.Count; k++)
                                    {
                                        var hitV = (Vertex)vertsProcessed[k];
                                        hitV.component.ar_VertexGeometryInfos[hitV.vertexIndexInArray].vPos_XXX = sSourcePosition[k];
                                    }
                                    vertsProcessed_Base = vertsProcessed_Base1;
                                    component.UpdateMeshVerticesPositions(vertsProcessed_Base1);
                                    component.UpdateNormalsAndClearNormalCustomizedFlag(Component.GetNormalAffectedVerts(component, vertsProcessed_Base1));
                                }
                            }
                            else
                            {
                                // Without symmetry or subdivision, the positions go straight into
                                // the component's geometry, converted to object space except for
                                // morph.
                                for (int vIndex = 0; vIndex < vertsProcessed.Count; vIndex++)
                                {
                                    var v = (Vertex)vertsProcessed[vIndex];
                                    if (op == Mode.morph)
                                    {
                                        component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)vertPosProcessed[vIndex];
                                    }
                                    else
                                    {
                                        component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate((Vector3)vertPosProcessed[vIndex], matInvMesh);
                                    }
                                }
                                vertsProcessed_Base = vertsProcessed;
                                component.UpdateMeshVerticesPositions(vertsProcessed);
                                component.UpdateNormalsAndClearNormalCustomizedFlag(Component.GetNormalAffectedVerts(component, vertsProcessed));
                                if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                                {
                                    var sSourcePosition = new SlimDX.Vector3[vertsProcessed.Count];
                                    for (int k = 0; k < vertsProcessed.Count; k++)
                                    {
                                        var hitV = (Vertex)vertsProcessed[k];
                                        var normal = BaseVertex.GetAverageNormal(hitV);
                                        var v3 = Vector3.TransformCoordinate(hitV.component.ar_VertexGeometryInfos[hitV.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix);
                                        var v4 = Vector3.TransformNormal(normal, component.frame.CombinedTransformationMatrix);
                                        component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(v3, v4, out Polygon captured, out Vector3 resultPt);
                                        if (captured != null)
                                        {
                                            var p = Vector3.TransformCoordinate(resultPt, Matrix.Invert(component.frame.CombinedTransformationMatrix));
                                            sSourcePosition[k] = p;
                                        }
                                        else
                                        {
                                            sSourcePosition[k] = hitV.component.ar_VertexGeometryInfos[hitV.vertexIndexInArray].vPos_XXX;
                                        }
                                    }
                                    for (int k = 0; k < vertsProcessed.Count; k++)
                                    {
                                        var hitV = (Vertex)vertsProcessed[k];
                                        hitV.component.ar_VertexGeometryInfos[hitV.vertexIndexInArray].vPos_XXX = sSourcePosition[k];
                                    }
                                    vertsProcessed_Base = vertsProcessed;
                                    component.UpdateMeshVerticesPositions(vertsProcessed);
                                    component.UpdateNormalsAndClearNormalCustomizedFlag(Component.GetNormalAffectedVerts(component, vertsProcessed));
                                }
                            }
                        }
                        // Screen positions are recomputed only for the vertices that changed, not
                        // for the whole mesh.
                        component.changeFlags.transformed = true;
                        component.UpdateVertexScreenPositionInfo(vertsProcessed_Base);
                        // Only polygons that SetAllPolyFlagFromSmoothGroups flags through
                        // generalFlag get their screen rectangles recomputed, so every flag is
                        // cleared first.
                        if (vertsProcessed_Base != null)
                        {
                            foreach(Polygon p in component.ar_Polys)
                            {
                                p.generalFlag = false;
                            }
                            // On a subdivided mesh the base polygons are flagged through top
                            // parents. Each flagged base polygon then flags all of its sub
                            // polygons via polySubdivisionInfosSubPolyIndices.
                            if (componentUseSubdivision)
                            {
                                var mesh_Base = (Component)component.baseMeshComponent;
                                foreach (Polygon p in mesh_Base.ar_Polys)
                                {
                                    p.generalFlag = false;
                                }
                                foreach (Vertex v in vertsProcessed_Base)
                                {
                                    var topParentIndex = component.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray];
                                    if (topParentIndex > -1)
                                    {
                                        BaseVertex.SetAllPolyFlagFromSmoothGroups(mesh_Base.ar_Vertexs[topParentIndex]);
                                    }
                                }
                                foreach (Polygon p in mesh_Base.ar_Polys)
                                {
                                    if (p.generalFlag)
                                    {
                                        for (int k = 0; k < mesh_Base.polySubdivisionInfosSubPolyIndices[p.polyIndexInArray].Length; k++)
                                        {
                                            component.ar_Polys[mesh_Base.polySubdivisionInfosSubPolyIndices[p.polyIndexInArray][k]].generalFlag = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (Vertex v in vertsProcessed_Base)
                                {
                                    BaseVertex.SetAllPolyFlagFromSmoothGroups(v);
                                }
                            }

                            // Rectangles are recomputed only for flagged polygons; the parallel
                            // path splits the polygon indices into ranges.
                            if (component.ar_Polys.Length > 0)
                            {
                                if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Polys.Length < 1)
                                {
                                    for (int k = 0; k < component.ar_Polys.Length; k++)
                                    {
                                        if (component.ar_Polys[k].generalFlag)
                                        {
                                            component.GetPolyScrBoundingRectangle(k);
                                        }
                                    }
                                }
                                else
                                {
                                    System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, component.ar_Polys.Length), (range, loopState) =>
                                    {
                                        for (int k = range.Item1; k < range.Item2; k++)
                                        {
                                            if (component.ar_Polys[k].generalFlag)
                                            {
                                                component.GetPolyScrBoundingRectangle(k);
                                            }
                                        }
                                    });
                                }
                            }
                        }
                        else
                        {
                            // Without a vertex set, every polygon rectangle is rebuilt.
                            component.UpdatePolygonScrRect();
                        }
                        // Visibility, profile data and the character's bounding box are refreshed
                        // after every successful dab.
                        component.UpdateElementVisible();
                        component.characterHolder.ComputeProfileData();
                        ((CharacterHolder)component.characterHolder).RenderBoundingBox(true);

                        if (vertTable != null)
                        {
                            vertTable.Clear();
                        }
                    }
                }
            }
            BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, false);
            BaseComponent.ClearVertexSmoothGroupInfoRecord(component);
            // True once the weighted set was non-empty, even when the connectivity filter set
            // every weight to 0.
            return bResult;
        }
    }

}
