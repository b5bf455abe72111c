/*
 * Pairs mirror-image vertices of a mesh component across a plane perpendicular to X, Y or Z and
 * copies skin weights from one side to the other. Vertices are split by their coordinate against
 * an offset and bucketed into grids whose symmetry-axis index is the distance from the plane, so
 * mirrored vertices share cells. Two vertices are linked both ways through
 * matchingSymmetricVertexIndex when their reflected positions agree within a threshold.
 * TransferSymmetrySkinInfo then reads those links and each frame's counterpart to remap blend
 * indices. Both update paths swap frame transforms in and restore them before returning, and the
 * instance path also restores vertex world positions.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using Microsoft.Win32;
using SlimDX;
using SlimDX.Direct3D9;
using D3D = SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Skin-weight symmetry operation bound to the skinning panel. Its state is the current
    /// component, set through the component property, which triggers a recompute, plus the three
    /// side lists. UI handlers recompute or transfer, and Begin and Exit attach and release the
    /// skinning component.
    /// </summary>
    public class SkinSymmetryOp : BaseModelingOperation
    {
        /// <summary>
        /// Floor for an estimated threshold. The instance path compares it with a gap divided by
        /// ObjectRadius, so there it acts as a fraction of the radius. The static method takes its
        /// own value through a parameter of the same name.
        /// </summary>
        float defaultThreshold = 0.0001f;

        /// <summary>
        /// Hands the symmetry checkbox and settings control to the base operation and subscribes
        /// the buttons, the offset box, the threshold spinner and the axis radio buttons. Handlers
        /// stay subscribed for the life of the instance. Each recompute or transfer reads the
        /// current UI values when it runs.
        /// </summary>
        public SkinSymmetryOp(ModelDesigner modelDesigner)
            : base(modelDesigner, 
            modelDesigner.mainForm.skinModControl.cbxSymmetry, 
            modelDesigner.mainForm.skinModControl.skinSymmetryCtrl)
        {
            this.helpKeyString = "Topics\\Modeling\\Skinning Section\\Symmetry Skin Weight.htm";

            gbxSettings = this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.gbxMain;

            itemSelectionOpLocked = true;

            // UI
            this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.btnSkinSymmetryLeftToRight.Click += 
                new EventHandler(btnSkinSymmetryLeftToRight_Click);
            this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.btnSkinSymmetryRightToLeft.Click += 
                new EventHandler(btnSkinSymmetryRightToLeft_Click);

            // GotFocus records the parsed offset and LostFocus recomputes only if it changed, so
            // editing the text does not recompute on each keystroke.
            this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.txtSkinSymmetryOffSet.GotFocus +=
                new EventHandler(txtSkinSymmetryOffSet_GotFocus);
            this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.txtSkinSymmetryOffSet.LostFocus +=
                new EventHandler(txtSkinSymmetryOffSet_LostFocus); 

            // Same save-on-enter, compare-on-leave pattern for the threshold spinner.
            this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.nudSkinSymmetryThreshold.GotFocus +=
                new EventHandler(nudSkinSymmetryThreshold_GotFocus);
            this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.nudSkinSymmetryThreshold.LostFocus += 
                new EventHandler(nudSkinSymmetryThreshold_LostFocus);

            // All three radio buttons share one handler. CheckedChanged fires for the button being
            // unchecked as well as the one being checked, so a single axis switch can trigger the
            // recompute more than once.
            this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.rdbSkinSymmetryX.CheckedChanged += 
                new EventHandler(rdbSkinSymmetryAxis_CheckedChanged);
            this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.rdbSkinSymmetryY.CheckedChanged +=
                 new EventHandler(rdbSkinSymmetryAxis_CheckedChanged);
            this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.rdbSkinSymmetryZ.CheckedChanged +=
                 new EventHandler(rdbSkinSymmetryAxis_CheckedChanged);
        }

        /// <summary>
        /// Vertices below the plane on the chosen axis. After matching it holds only those that
        /// found a partner. It is the destination list when copying right to left, and is null
        /// until a component is set and after Exit.
        /// </summary>
        private ArrayList negativeSymmetryVerts;
        /// <summary>
        /// Vertices above the plane, filtered to paired ones after matching. It is the destination
        /// list when copying left to right.
        /// </summary>
        private ArrayList positiveSymmetryVerts;
        /// <summary>
        /// Vertices exactly on the plane, plus unpaired vertices lying closer to it than any paired
        /// vertex. A transfer makes their weights symmetric in place.
        /// </summary>
        private ArrayList nuetralSymmetryVerts;

        /// <summary>
        /// Returns the stored geometry position vPos_XXX when localSpace is true, otherwise the
        /// position BaseVertex reports as world position. Every position read in the static path
        /// goes through here, so one call never mixes the two spaces.
        /// </summary>
        private static Vector3 GetVertexPosition(bool localSpace, Vertex vert)
        {
            if (localSpace)
                return vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;

            return BaseVertex.GetVertexWorldPosition(vert);
        }

        /// <summary>
        /// Unsigned distance from p to the plane at offSet along axis 0, 1 or 2; for example, axis
        /// 1 with p.Y = -0.3 and offSet 0.1 gives 0.4. Any other axis yields 0, which callers treat
        /// like a vertex lying on the plane.
        /// </summary>
        private static float GetAxisDistance(Vector3 p, int symmetryAxis, float offSet)
        {
            switch (symmetryAxis)
            {
                case 0:
                    return Math.Abs(p.X - offSet);
                case 1:
                    return Math.Abs(p.Y - offSet);
                case 2:
                    return Math.Abs(p.Z - offSet);
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// Maps a coordinate to a cell index by its distance from origin in whole steps. The
        /// absolute value folds both sides of origin onto the same indices: with origin 0 and step
        /// 0.5, both 1.2 and -1.2 give index 2. The result is capped at stepCount - 1, so the
        /// far-edge value, exactly span / step, lands in the last cell instead of one past it.
        /// </summary>
        private static int GetInterval(float value, float origin, float step, int stepCount)
        {
            float index = Math.Abs((value - origin) / step);

            // A zero step, as when all vertices share this coordinate, makes the quotient NaN (0 /
            // 0) or infinite; such values are sent to cell 0.
            if (float.IsNaN(index) || float.IsInfinity(index)) index = 0f;

            return Math.Min(stepCount - 1, (int)index);
        }

        /// <summary>
        /// Buckets each vertex into the cell that GetInterval gives on all three axes. Every vertex
        /// uses the same origins and steps, so two grids filled with the same arguments line up
        /// cell for cell. Cells stay null until a vertex falls into them, and readers must check
        /// for null.
        /// </summary>
        private static void AddToVertSpace(ArrayList[,,] vertSpace, ArrayList verts, bool localSpace,
            float originX, float originY, float originZ, float xStep, float yStep, float zStep)
        {
            foreach (Vertex vert in verts)
            {
                Vector3 p = GetVertexPosition(localSpace, vert);

                int xInterval = GetInterval(p.X, originX, xStep, vertSpace.GetLength(0));
                int yInterval = GetInterval(p.Y, originY, yStep, vertSpace.GetLength(1));
                int zInterval = GetInterval(p.Z, originZ, zStep, vertSpace.GetLength(2));

                if (vertSpace[xInterval, yInterval, zInterval] == null)
                {
                    vertSpace[xInterval, yInterval, zInterval] = new ArrayList();
                }

                vertSpace[xInterval, yInterval, zInterval].Add(vert);
            }
        }

        /// <summary>
        /// Static counterpart of the instance update. It works on any component and returns its
        /// results through out parameters instead of touching the UI or instance fields. It clears
        /// all pairings, poses the skeleton, measures the bounding box, optionally estimates a
        /// threshold, splits vertices by the plane, pairs mirrored vertices through two grids and
        /// sets side flags on paired ones. Threshold here is absolute, in the same units as the
        /// positions, unlike the radius-relative value the instance path keeps in the spinner.
        /// </summary>
        public static void UpdateSkinSymmetryInfo_s(Component component, int symmetryAxis, float offSet, float defaultThreshold,
            bool updateThreshold, bool localSpace,
            out ArrayList negativeSymmetryVerts, out ArrayList positiveSymmetryVerts, out ArrayList nuetralSymmetryVerts,
            out float Threshold)
        {
            // Outputs are assigned before the early return, so callers always get non-null lists
            // and at least defaultThreshold, even for an empty component.
            negativeSymmetryVerts = new ArrayList();
            positiveSymmetryVerts = new ArrayList();
            nuetralSymmetryVerts = new ArrayList();
            Threshold = defaultThreshold;

            // A near-zero ObjectRadius or a component without vertices ends the call here, before
            // any frame transform is touched, so nothing needs restoring.
            if (component.characterHolder.CharacterObject.ObjectRadius < 0.00001f ||
                component.ar_Vertexs == null || component.totalNumVertexs == 0) return;

            // Every vertex starts unpaired and on no side. The matching step only searches for
            // vertices whose index is still -1, so a stale index left from an earlier run would
            // stop a vertex from being paired.
            for (int i = 0; i < component.totalNumVertexs; ++i)
            {
                Vertex vert = component.ar_Vertexs[i] as Vertex;

                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].matchingSymmetricVertexIndex = -1;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryCenter = false;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryNegative = false;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryPositive = false;
            }

            // Each frame's transformPrev is saved in allFrames order and replaced by its
            // TransformationMatrix before the matrices are recomputed. The loop at the end
            // restores them by the same index, so allFrames must not change in between.
            ArrayList frameTransforms = new ArrayList();

            foreach (FrameDerived frame in component.characterHolder.CharacterObject.allFrames)
            {
                frameTransforms.Add(frame.transformPrev);
                frame.transformPrev = frame.TransformationMatrix;
            }

            component.characterHolder.CharacterObject.UpdateFrameMatrices();

            // Extremes of the chosen positions on all three axes. They size the threshold grid and
            // set the spans of the matching grids.
            float minX = float.MaxValue, maxX = float.MinValue,
               minY = float.MaxValue, maxY = float.MinValue,
               minZ = float.MaxValue, maxZ = float.MinValue;

            foreach (Vertex vert in component.ar_Vertexs)
            {
                Vector3 p = GetVertexPosition(localSpace, vert);

                if (minX > p.X) minX = p.X;
                if (maxX < p.X) maxX = p.X;

                if (minY > p.Y) minY = p.Y;
                if (maxY < p.Y) maxY = p.Y;

                if (minZ > p.Z) minZ = p.Z;
                if (maxZ < p.Z) maxZ = p.Z;
            }

            // Estimates the threshold as the smallest non-zero Chebyshev distance between vertices
            // in the same or adjacent cells of a fixed 30 x 30 x 30 grid over the bounding box.
            // This avoids comparing every pair of vertices.
            if (updateThreshold)
            {
                int xStepCount = 30;
                int yStepCount = 30;
                int zStepCount = 30;

                ArrayList[,,] vertSpace = new ArrayList[xStepCount, yStepCount, zStepCount];
                // Cell sizes on each axis; a flat axis gives a step of 0, which GetInterval maps
                // to cell 0.
                float xStep = Math.Abs(maxX - minX) / xStepCount;
                float yStep = Math.Abs(maxY - minY) / yStepCount;
                float zStep = Math.Abs(maxZ - minZ) / zStepCount;

                // Each vertex's cell is stored by its index in ar_Vertexs, so the search loop
                // below can visit its neighbours without recomputing it.
                int[] xIntervals = new int[component.totalNumVertexs];
                int[] yIntervals = new int[component.totalNumVertexs];
                int[] zIntervals = new int[component.totalNumVertexs];

                for (int i = 0; i < component.totalNumVertexs; ++i)
                {
                    Vertex vert = component.ar_Vertexs[i] as Vertex;

                    Vector3 p = GetVertexPosition(localSpace, vert);

                    int xInterval = GetInterval(p.X, minX, xStep, xStepCount);
                    int yInterval = GetInterval(p.Y, minY, yStep, yStepCount);
                    int zInterval = GetInterval(p.Z, minZ, zStep, zStepCount);

                    if (vertSpace[xInterval, yInterval, zInterval] == null)
                    {
                        vertSpace[xInterval, yInterval, zInterval] = new ArrayList();
                    }

                    vertSpace[xInterval, yInterval, zInterval].Add(vert);

                    xIntervals[i] = xInterval;
                    yIntervals[i] = yInterval;
                    zIntervals[i] = zInterval;
                }

                // The search starts at the smallest cell size, so the estimate never exceeds one
                // step; for a 3 x 6 x 1.5 box the steps are 0.1, 0.2 and 0.05, and only gaps under
                // 0.05 can lower it. If any axis is flat its step is 0, nothing can go below it,
                // and the floor applied later decides the result.
                float minMatchingDistance = Math.Min(xStep, Math.Min(yStep, zStep));

                for (int i = 0; i < component.totalNumVertexs; ++i)
                {
                    Vector3 leftVertPos = GetVertexPosition(localSpace, component.ar_Vertexs[i] as Vertex);

                    // Offsets 0 to 2, minus 1, visit the vertex's own cell and its 26 neighbours;
                    // indices outside the grid are skipped.
                    for (int m = 0; m < 3; ++m)
                    {
                        for (int n = 0; n < 3; ++n)
                        {
                            for (int l = 0; l < 3; ++l)
                            {
                                int xInt = m + xIntervals[i] - 1;
                                int yInt = n + yIntervals[i] - 1;
                                int zInt = l + zIntervals[i] - 1;

                                if (xInt < 0 || xInt >= xStepCount ||
                                    yInt < 0 || yInt >= yStepCount ||
                                    zInt < 0 || zInt >= zStepCount) continue;

                                if (vertSpace[xInt, yInt, zInt] == null) continue;

                                foreach (Vertex vert in vertSpace[xInt, yInt, zInt])
                                {
                                    Vector3 rightVertPos = GetVertexPosition(localSpace, vert);

                                    // Chebyshev distance: the largest of the three coordinate
                                    // differences.
                                    float distance = Math.Max(Math.Abs(leftVertPos.X - rightVertPos.X),
                                        Math.Max(Math.Abs(leftVertPos.Y - rightVertPos.Y),
                                        Math.Abs(leftVertPos.Z - rightVertPos.Z)));

                                    // Only finite gaps above 1e-7 count, so a vertex compared with
                                    // itself, or an exact duplicate, never sets the threshold.
                                    if (!float.IsNaN(distance) && !float.IsInfinity(distance) && distance > 0.0000001f &&
                                        distance < minMatchingDistance)
                                    {
                                        minMatchingDistance = distance;
                                    }
                                }
                            }
                        }
                    }
                }

                // defaultThreshold is the floor, and the result stays absolute. It replaces
                // Threshold only if the arithmetic produced a finite number; otherwise
                // defaultThreshold stays.
                minMatchingDistance = Math.Max(defaultThreshold, minMatchingDistance);

                if (!float.IsInfinity(minMatchingDistance) && !float.IsNaN(minMatchingDistance))
                {
                    Threshold = minMatchingDistance;
                }
            }

            float threshold = Threshold;

            foreach (Vertex vert in component.ar_Vertexs)
            {
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryCenter = false;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryNegative = false;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryPositive = false;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].matchingSymmetricVertexIndex = -1;

                Vector3 vPos = GetVertexPosition(localSpace, vert);
                float coordinate;

                // Vertices are sorted by their coordinate on the symmetry axis. An axis other than
                // 0, 1 or 2 skips every vertex, leaving all three lists empty, so only the flag
                // refresh and the restore run afterwards.
                switch (symmetryAxis)
                {
                    case 0:
                        coordinate = vPos.X;
                        break;
                    case 1:
                        coordinate = vPos.Y;
                        break;
                    case 2:
                        coordinate = vPos.Z;
                        break;
                    default:
                        continue;
                }

                // Only an exact tie with offSet is neutral at this stage. Near-plane vertices are
                // put on a side and may become neutral later if they find no partner.
                if (coordinate < offSet)
                    negativeSymmetryVerts.Add(vert);
                else if (coordinate > offSet)
                    positiveSymmetryVerts.Add(vert);
                else
                    nuetralSymmetryVerts.Add(vert);
            }

            // Pairing needs vertices on both sides. Otherwise the side lists keep their unfiltered
            // contents, no vertex gets a side flag, and every vertex ends up flagged as centre.
            if (negativeSymmetryVerts.Count > 0 && positiveSymmetryVerts.Count > 0)
            {
                float originX = minX, originY = minY, originZ = minZ;
                float spanX = Math.Abs(maxX - minX);
                float spanY = Math.Abs(maxY - minY);
                float spanZ = Math.Abs(maxZ - minZ);
                float largeDelta;

                // Along the symmetry axis the grid starts at the plane and spans to whichever
                // extreme lies farther from it, because positions there are indexed by distance
                // from the plane. Example: minX -2, maxX 1 and offSet 0 give largeDelta -2 and
                // spanX 2. The other two axes keep their box minimum as origin and their full
                // span.
                if (symmetryAxis == 0)
                {
                    largeDelta = maxX;

                    if (Math.Abs(minX - offSet) > Math.Abs(maxX - offSet))
                        largeDelta = minX;

                    originX = offSet;
                    spanX = Math.Abs(largeDelta - offSet);
                }
                else if (symmetryAxis == 1)
                {
                    largeDelta = maxY;

                    if (Math.Abs(minY - offSet) > Math.Abs(maxY - offSet))
                        largeDelta = minY;

                    originY = offSet;
                    spanY = Math.Abs(largeDelta - offSet);
                }
                else
                {
                    largeDelta = maxZ;

                    if (Math.Abs(minZ - offSet) > Math.Abs(maxZ - offSet))
                        largeDelta = minZ;

                    originZ = offSet;
                    spanZ = Math.Abs(largeDelta - offSet);
                }

                int xStepCount = 30;
                int yStepCount = 30;
                int zStepCount = 30;

                float xStep = spanX / xStepCount;
                float yStep = spanY / yStepCount;
                float zStep = spanZ / zStepCount;

                // Cells are widened to at least one threshold, which keeps a partner within
                // threshold in the same or an adjacent cell, the only cells the neighbour search
                // looks at. Example: span 3 with threshold 0.25 gives a step of 0.1, so the count
                // drops to 12 and the step becomes 0.25. A zero span gives one cell of size 0.
                if (xStep < threshold)
                {
                    xStepCount = Math.Max(1, (int)(spanX / threshold));
                    xStep = spanX / xStepCount;
                }

                if (yStep < threshold)
                {
                    yStepCount = Math.Max(1, (int)(spanY / threshold));
                    yStep = spanY / yStepCount;
                }

                if (zStep < threshold)
                {
                    zStepCount = Math.Max(1, (int)(spanZ / threshold));
                    zStep = spanZ / zStepCount;
                }

                // Both grids share dimensions, origins and steps, so cell (i, j, k) covers the
                // same folded region in each.
                ArrayList[,,] negativeVertSpace = new ArrayList[xStepCount, yStepCount, zStepCount];

                ArrayList[,,] positiveVertSpace = new ArrayList[xStepCount, yStepCount, zStepCount];

                AddToVertSpace(negativeVertSpace, negativeSymmetryVerts, localSpace, originX, originY, originZ, xStep, yStep, zStep);
                AddToVertSpace(positiveVertSpace, positiveSymmetryVerts, localSpace, originX, originY, originZ, xStep, yStep, zStep);

                // Pass 0 lets negative vertices look for positive partners; pass 1 lets positive
                // vertices still unpaired look for negative ones. A pairing made in the first pass
                // also marks the partner, so the second pass skips it.
                for (int n = 0; n < 2; ++n)
                {
                    ArrayList[,,] leftVerts = n == 0 ? negativeVertSpace : positiveVertSpace;
                    ArrayList[,,] rightVerts = n == 0 ? positiveVertSpace : negativeVertSpace;

                    // Every cell is visited, empty or not; the matching method returns at once for
                    // null or empty lists.
                    for (int i = 0; i < xStepCount; ++i)
                    {
                        for (int j = 0; j < yStepCount; ++j)
                        {
                            for (int k = 0; k < zStepCount; ++k)
                            {
                                for (int m = 0; m < 3; ++m)
                                {
                                    for (int l = 0; l < 3; ++l)
                                    {
                                        for (int o = 0; o < 3; ++o)
                                        {
                                            int xInt = m + i - 1;
                                            int yInt = l + j - 1;
                                            int zInt = o + k - 1;

                                            if (xInt < 0 || xInt >= xStepCount ||
                                                yInt < 0 || yInt >= yStepCount ||
                                                zInt < 0 || zInt >= zStepCount) continue;

                                            // Each left cell is compared with the 27 cells around
                                            // the same index in the other grid. Because the
                                            // symmetry-axis index is folded, this is the region
                                            // around the left vertex's mirror image.
                                            FindSkinSymmetricMatchingVertex_s(component, symmetryAxis,
                                                leftVerts[i, j, k], rightVerts[xInt, yInt, zInt],
                                                threshold, offSet, localSpace, n == 0);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Paired vertices get their side flag and stay in their list; unpaired ones are
                // gathered as uncertain. minDeviation starts at one hundredth of ObjectRadius and
                // shrinks to the smallest plane distance of any paired vertex. For example, radius
                // 2 gives 0.02, and a paired vertex 0.005 from the plane lowers it to 0.005.
                float minDeviation = component.characterHolder.CharacterObject.ObjectRadius / 100f;

                ArrayList negativeLeftVerts = new ArrayList();
                ArrayList symmetryUncertainVerts = new ArrayList();

                foreach (Vertex vert in negativeSymmetryVerts)
                {
                    if (component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].matchingSymmetricVertexIndex != -1)
                    {
                        component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryNegative = true;
                        negativeLeftVerts.Add(vert);

                        float dis = GetAxisDistance(GetVertexPosition(localSpace, vert), symmetryAxis, offSet);

                        if (dis < minDeviation) minDeviation = dis;
                    }
                    else
                    {
                        symmetryUncertainVerts.Add(vert);
                    }
                }

                // The out list now holds only paired vertices; unpaired ones are no longer on
                // either side.
                negativeSymmetryVerts = negativeLeftVerts;

                ArrayList positiveRightVerts = new ArrayList();

                foreach (Vertex vert in positiveSymmetryVerts)
                {
                    if (component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].matchingSymmetricVertexIndex != -1)
                    {
                        component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryPositive = true;
                        positiveRightVerts.Add(vert);

                        float dis = GetAxisDistance(GetVertexPosition(localSpace, vert), symmetryAxis, offSet);

                        if (dis < minDeviation) minDeviation = dis;
                    }
                    else
                    {
                        symmetryUncertainVerts.Add(vert);
                    }
                }

                positiveSymmetryVerts = positiveRightVerts;

                // An unpaired vertex closer to the plane than minDeviation becomes neutral. With
                // minDeviation 0.005, one at 0.003 is added, and one at 0.01 is left out of all
                // three lists.
                foreach (Vertex vert in symmetryUncertainVerts)
                {
                    float dis = GetAxisDistance(GetVertexPosition(localSpace, vert), symmetryAxis, offSet);

                    if (dis < minDeviation) nuetralSymmetryVerts.Add(vert);
                }
            }

            // Vertices with neither side flag, including unpaired vertices left out of every list,
            // are flagged as centre.
            SetSkinSymmetryVertexDisplayStatus_s(component);

            // Restores each frame's saved transformPrev and then recomputes the matrices from the
            // restored values.
            for (int i = 0; i < component.characterHolder.CharacterObject.allFrames.Length; ++i)
            {
                component.characterHolder.CharacterObject.allFrames[i].transformPrev = (Matrix)frameTransforms[i];
            }

            component.characterHolder.CharacterObject.UpdateFrameMatrices();
        }

        /// <summary>
        /// Pairs each still-unpaired vertex in leftVerts with a vertex in rightVerts whose
        /// reflection across the plane lies within threshHold. Only the symmetry-axis coordinate is
        /// reflected: on axis 0 the X error is |left.X + right.X - 2 * offSet|, the other axes are
        /// compared directly, and the largest error must be below threshHold. Among the candidates,
        /// the one with the smallest unreflected Chebyshev distance to the left vertex wins, and
        /// both vertices then point at each other.
        /// </summary>
        private static void FindSkinSymmetricMatchingVertex_s(Component component, int symmetryAxis,
            ArrayList leftVerts, ArrayList rightVerts,
            float threshHold, float offSet, bool localSpace, bool isleftVertsOnNegativeSide)
        {
            if (leftVerts == null || leftVerts.Count == 0)
                return;

            if (rightVerts == null || rightVerts.Count == 0)
                return;

            for (int i = 0; i < leftVerts.Count; ++i)
            {
                Vertex leftVert = leftVerts[i] as Vertex;

                // A vertex already paired, in this pass or the earlier one, keeps its partner.
                if (component.ar_VertexGeoSymmetryInfos[leftVert.vertexIndexInArray].matchingSymmetricVertexIndex != -1)
                    continue;

                Vector3 leftPos = GetVertexPosition(localSpace, leftVert);

                ArrayList matchingCandidates = new ArrayList();

                for (int j = 0; j < rightVerts.Count; j++)
                {
                    Vertex rightVert = rightVerts[j] as Vertex;

                    Vector3 rightPos = GetVertexPosition(localSpace, rightVert);

                    float difference = float.MaxValue;

                    // Example on axis 0 with offSet 0: left (-1, 2, 3) and right (1.00005, 2, 3)
                    // give max(0.00005, 0, 0) = 0.00005, a candidate when threshHold is 0.0001. An
                    // axis outside 0 to 2 leaves float.MaxValue, so nothing matches.
                    switch (symmetryAxis)
                    {
                        case 0:
                            difference = Math.Max(Math.Abs(leftPos.X + rightPos.X - 2 * offSet),
                                Math.Max(Math.Abs(leftPos.Y - rightPos.Y),
                                Math.Abs(leftPos.Z - rightPos.Z)));
                            break;
                        case 1:
                            difference = Math.Max(Math.Abs(leftPos.X - rightPos.X),
                              Math.Max(Math.Abs(leftPos.Y + rightPos.Y - 2 * offSet),
                              Math.Abs(leftPos.Z - rightPos.Z)));
                            break;
                        case 2:
                            difference = Math.Max(Math.Abs(leftPos.X - rightPos.X),
                              Math.Max(Math.Abs(leftPos.Y - rightPos.Y),
                              Math.Abs(leftPos.Z + rightPos.Z - 2 * offSet)));
                            break;
                        default:
                            break;
                    }

                    // Strict comparison: a difference exactly equal to threshHold is rejected.
                    if (difference < threshHold)
                    {
                        matchingCandidates.Add(rightVert);
                    }
                }

                if (matchingCandidates.Count > 0)
                {
                    float minMin = float.MaxValue;
                    Vertex matchingVert = null;

                    foreach (Vertex rightVert in matchingCandidates)
                    {
                        Vector3 rightPos = GetVertexPosition(localSpace, rightVert);

                        float difference = Math.Max(Math.Abs(leftPos.X - rightPos.X),
                          Math.Max(Math.Abs(leftPos.Y - rightPos.Y),
                          Math.Abs(leftPos.Z - rightPos.Z)));

                        if (difference < minMin)
                        {
                            minMin = difference;

                            // The left vertex's partner index is overwritten each time a closer
                            // candidate appears. Only a strictly smaller difference replaces it,
                            // so among equal candidates the first one is kept.
                            component.ar_VertexGeoSymmetryInfos[leftVert.vertexIndexInArray].matchingSymmetricVertexIndex =
                                rightVert.vertexIndexInArray;

                            matchingVert = rightVert;
                        }
                    }

                    // The back-link replaces whatever partner the right vertex had, so if several
                    // left vertices choose the same right vertex, it points at the last of them.
                    if (matchingVert != null)
                    {
                        component.ar_VertexGeoSymmetryInfos[matchingVert.vertexIndexInArray].matchingSymmetricVertexIndex =
                               leftVert.vertexIndexInArray;
                    }
                }
            }
        }

        /// <summary>
        /// Flags as centre every vertex that has neither side flag, walking ar_Vertexs over
        /// totalNumVertexs entries; a null component does nothing.
        /// </summary>
        private static void SetSkinSymmetryVertexDisplayStatus_s(Component component)
        {
            if (component != null)
            {
                for (int i = 0; i < component.totalNumVertexs; i++)
                {
                    Vertex vert = component.ar_Vertexs[i] as Vertex;

                    component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryCenter =
                        !component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryNegative &&
                        !component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryPositive;
                }
            }
        }


        /// <summary>
        /// Clearing and reassigning the component runs its setter twice. The null pass releases the
        /// character and resets its frames' symmetry flags. The second pass re-marks the frames
        /// from their counterparts and recomputes the pairing with a fresh threshold estimate.
        /// </summary>
        public void OnCharacterFrameSymmetryChanged()
        {
            Component oldComponent = this.component;
            // to refresh   
            this.component = null;
            // refresh
            this.component = oldComponent;
        }

        /// <summary>
        /// Changing the axis recomputes the pairing but keeps the threshold currently in the
        /// spinner.
        /// </summary>
        private void rdbSkinSymmetryAxis_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateSkinSymmetryInfo(false);
        }

        /// <summary>
        /// Records the offset as parsed on entry; a parse failure leaves the previously saved value
        /// in place.
        /// </summary>
        private void txtSkinSymmetryOffSet_GotFocus(object sender, EventArgs e)
        {
            try
            {
                offsetSave = float.Parse(modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.txtSkinSymmetryOffSet.Text);
            }
            catch { }
        }

        /// <summary>
        /// Recomputes only when the text parses to a value different from the one saved on entry.
        /// Text that does not parse skips the recompute, although Offset would read it as 0.
        /// </summary>
        private void txtSkinSymmetryOffSet_LostFocus(object sender, EventArgs e)
        {
            try
            {
                if (float.Parse(modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.txtSkinSymmetryOffSet.Text) != offsetSave)
                {
                    this.UpdateSkinSymmetryInfo(false);
                }
            }
            catch { }
        }

        /// <summary>
        /// Saves the spinner value on entry for the comparison on leave.
        /// </summary>
        private void nudSkinSymmetryThreshold_GotFocus(object sender, EventArgs e)
        {
            thresholdSave = (float)
                this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.nudSkinSymmetryThreshold.Value;
        }

        private void nudSkinSymmetryThreshold_LostFocus(object sender, EventArgs e)
        {
            // ContainsFocus skips LostFocus events raised while focus is still inside the spinner.
            // The recompute takes the entered value as the threshold instead of estimating a new
            // one.
            if (!modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.nudSkinSymmetryThreshold.ContainsFocus &&
                thresholdSave != (float)modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.nudSkinSymmetryThreshold.Value)
            {
                this.UpdateSkinSymmetryInfo(false);
            }
        }  

        /// <summary>
        /// Ignored while the designer blocks UI processing; otherwise writes the positive side from
        /// each vertex's negative-side partner.
        /// </summary>
        private void btnSkinSymmetryLeftToRight_Click(object sender, EventArgs e)
        {
            if (this.modelDesigner.UIProcessBlocked) return;

            this.TransferSymmetrySkinInfo(true);
        }

        /// <summary>
        /// Ignored while UI processing is blocked; otherwise writes the negative side from each
        /// vertex's positive-side partner.
        /// </summary>
        private void btnSkinSymmetryRightToLeft_Click(object sender, EventArgs e)
        {
            if (this.modelDesigner.UIProcessBlocked) return;

            this.TransferSymmetrySkinInfo(false);
        }

        /// <summary>
        /// Copies skin weights across the plane using the pairing from the last recompute. Neutral
        /// vertices are made symmetric in place by merging each influence with the influence on its
        /// counterpart frame. Each paired destination vertex gets its partner's weights, with every
        /// frame index replaced by that frame's counterpart. Afterwards weight colours are
        /// refreshed, the skin is flagged as modified, and Exit ends the operation.
        /// </summary>
        private void TransferSymmetrySkinInfo(bool leftToRight)
        {
            if (this.character != null && this.component != null && this.component.totalNumVertexs > 0)
            {
                ArrayList undoRedoVertex = null;
                ArrayList keyFrames = null; 

                // The undo key is created before any weight changes, from the full vertex list of
                // this component; the last two arguments are passed as null.
                this.modelDesigner.undoRedoManager.CreateSkinWeightKey("Symmetry skin weight", this.modelDesigner.skinManager.SkinningComponent,
                    component.ConvertVertexArrayToArrayList(), undoRedoVertex, keyFrames);

                // With no frames nothing is changed, but the undo key already exists and Exit
                // still runs.
                FrameDerived[] allFrames = this.component.GetFrames();

                if (allFrames != null && allFrames.Length != 0)
                {
                    // symmetryIndices[i] is the index in allFrames of frame i's counterpart, or i
                    // itself when the frame has none or the counterpart is not in the array. Blend
                    // frame indices are looked up here, so they must be valid positions in the
                    // GetFrames result or the lookup throws.
                    int[] symmetryIndices = new int[allFrames.Length];

                    for (int i = 0; i < allFrames.Length; ++i)
                    {
                        symmetryIndices[i] = i;

                        FrameDerived frame = allFrames[i];

                        if (frame.designPurposeProperties.symmetryCounterPartFrame != null)
                        {
                            for (int j = 0; j < allFrames.Length; ++j)
                            {
                                if (allFrames[j] == frame.designPurposeProperties.symmetryCounterPartFrame)
                                {
                                    symmetryIndices[i] = j;
                                    break;
                                }
                            }
                        }
                    }

                    // Neutral vertices have no partner vertex, so their own weights are mirrored.
                    // Each influence on a frame with a different counterpart is merged with the
                    // influence on that counterpart into a pair of equal weights.
                    if (nuetralSymmetryVerts != null && nuetralSymmetryVerts.Count > 0)
                    {
                        foreach (Vertex vert in nuetralSymmetryVerts)
                        {
                            // Hidden vertices keep their weights, here and in the side transfer
                            // below.
                            if (BaseVertex.IsHidden(vert)) continue;

                            if (vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices != null &&
                                vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices.Length != 0)
                            {
                                ArrayList neuBlendInfos = new ArrayList();
                                bool neuSkinChanged = false;

                                // indexUsed marks influences already consumed as the counterpart
                                // of an earlier one, so a left and right pair is merged once
                                // rather than twice.
                                bool[] indexUsed = new bool[vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices.Length];

                                for (int i = 0; i < vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices.Length; ++i)
                                {
                                    if (!indexUsed[i])
                                    {
                                        #region
                                        BlendInfo blendInfo = new BlendInfo();

                                        int symmetryFrameIndex = symmetryIndices[vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices[i]];

                                        // The frame has a distinct counterpart, so it becomes a
                                        // pair entry; any later influence on the counterpart is
                                        // folded into it.
                                        if (symmetryFrameIndex != vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices[i])
                                        {
                                            neuSkinChanged = true;

                                            blendInfo.frameIndexA = vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices[i];
                                            blendInfo.frameIndexB = symmetryFrameIndex;

                                            int symIndex = -1;
                                            float symWeight = 0f;

                                            for (int j = i + 1; j < vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices.Length; ++j)
                                            {
                                                if (!indexUsed[j]
                                            
                                                    && vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices[j] == symmetryFrameIndex)
                                                {
                                                    symIndex = j;
                                                    symWeight = vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingWeights[j];
                                                    indexUsed[j] = true;
                                                    break;
                                                }
                                            }

                                            // Example: frames 2 and 5 are counterparts, and
                                            // weights {2: 0.6, 5: 0.4} merge into one pair at 0.5
                                            // each. With only {2: 0.8, 0: 0.2}, where frame 0 has
                                            // no counterpart, frame 2 becomes a pair at 0.4 each
                                            // and frame 0 stays at 0.2.
                                            if (symIndex == -1)
                                                blendInfo.weight = 0.5f * vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingWeights[i];
                                            else
                                                blendInfo.weight = 0.5f * (vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingWeights[i] + symWeight);
                                        }
                                        else
                                        {
                                            // A frame that maps to itself keeps its weight as a
                                            // single influence.
                                            blendInfo.frameIndex = symmetryFrameIndex;
                                            blendInfo.weight = vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingWeights[i];
                                        }

                                        // Entries are kept in descending weight order: a new entry
                                        // goes before the first strictly lighter one, so equal
                                        // weights keep arrival order. The 0.4 pair and the 0.2
                                        // single above come out as frames 2, 5, 0 with weights
                                        // 0.4, 0.4, 0.2.
                                        int insertIndex = -1;

                                        for (int j = 0; j < neuBlendInfos.Count; ++j)
                                        {
                                            BlendInfo info = neuBlendInfos[j] as BlendInfo;

                                            if (blendInfo.weight > info.weight)
                                            {
                                                insertIndex = j;
                                                break;
                                            }
                                        }

                                        if (insertIndex != -1) neuBlendInfos.Insert(insertIndex, blendInfo);
                                        else neuBlendInfos.Add(blendInfo);
                                        #endregion
                                    }
                                }

                                // The vertex is rewritten only if at least one influence had a
                                // counterpart frame; skins made only of self-symmetric frames stay
                                // as they were.
                                if (neuSkinChanged)
                                {
                                    #region
                                    ArrayList neuFrames = new ArrayList();
                                    ArrayList neuWeights = new ArrayList();

                                    for (int i = 0; i < neuBlendInfos.Count; ++i)
                                    {
                                        BlendInfo info = neuBlendInfos[i] as BlendInfo;

                                        // At most four influences are kept, heaviest first. A
                                        // single needs one free slot and a pair needs two, so a
                                        // pair arriving when three slots are filled is dropped
                                        // while a later single may still fit.
                                        if (info.frameIndex != -1)
                                        {
                                            if (neuFrames.Count < 4)
                                            {
                                                neuFrames.Add(info.frameIndex);
                                                neuWeights.Add(info.weight);
                                            }
                                        }
                                        else
                                        {
                                            if (neuFrames.Count < 3)
                                            {
                                                neuFrames.Add(info.frameIndexA);
                                                neuFrames.Add(info.frameIndexB);

                                                neuWeights.Add(info.weight);
                                                neuWeights.Add(info.weight);
                                            }
                                        }
                                    }

                                    // The old arrays are replaced by new ones sized to what
                                    // survived the cap.
                                    vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices = new int[neuFrames.Count];
                                    vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingWeights = new float[neuWeights.Count];

                                    for (int i = 0; i < neuFrames.Count; ++i)
                                    {
                                        vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices[i] = (int)neuFrames[i];
                                        vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingWeights[i] = (float)neuWeights[i];
                                    }

                                    // Weights are normalized after the cap, which may have dropped
                                    // influences.
                                    BaseVertex.NormalizeBlendingWeights(vert);
                                    #endregion
                                }
                            }
                        }
                    }

                    // The side transfer needs both side lists non-empty; after a recompute with
                    // vertices on both sides they hold only paired vertices.
                    if (negativeSymmetryVerts != null && negativeSymmetryVerts.Count > 0 &&
                        positiveSymmetryVerts != null && positiveSymmetryVerts.Count > 0)
                    {
                        ArrayList leftVertexs;

                        // The list iterated is the destination: leftToRight writes the positive
                        // side from negative-side partners, and false writes the negative side
                        // from positive-side partners.
                        if (leftToRight) leftVertexs = this.positiveSymmetryVerts;
                        else leftVertexs = this.negativeSymmetryVerts;

                        foreach (Vertex vert in leftVertexs)
                        {
                            if (BaseVertex.IsHidden(vert)) continue;

                            if (component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].matchingSymmetricVertexIndex != -1)
                            {
                                // The partner is fetched by its index in this component's
                                // ar_Vertexs, so vertexIndexInArray must equal each vertex's
                                // position in that array.
                                Vertex symVert = this.component.ar_Vertexs[component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].matchingSymmetricVertexIndex] as Vertex;

                                if (symVert.component.ar_VertexSkinInfos[symVert.vertexIndexInArray].blendingFrameIndices != null &&
                                    symVert.component.ar_VertexSkinInfos[symVert.vertexIndexInArray].blendingFrameIndices.Length != 0)
                                {
                                    int[] neuSkinIndices = new int[symVert.component.ar_VertexSkinInfos[symVert.vertexIndexInArray].blendingFrameIndices.Length];
                                    float[] neuSkinWeights = new float[symVert.component.ar_VertexSkinInfos[symVert.vertexIndexInArray].blendingWeights.Length];

                                    symVert.component.ar_VertexSkinInfos[symVert.vertexIndexInArray].blendingWeights.CopyTo(neuSkinWeights, 0);

                                    for (int j = 0; j < symVert.component.ar_VertexSkinInfos[symVert.vertexIndexInArray].blendingFrameIndices.Length; ++j)
                                    {
                                        // Weights are copied unchanged and each frame index is
                                        // replaced by its counterpart. Example: partner frames {2,
                                        // 0} with weights {0.7, 0.3}, where 2 and 5 are
                                        // counterparts, give {5, 0} with {0.7, 0.3}.
                                        neuSkinIndices[j] = symmetryIndices[symVert.component.ar_VertexSkinInfos[symVert.vertexIndexInArray].blendingFrameIndices[j]];
                                    }

                                    vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices = neuSkinIndices;
                                    vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingWeights = neuSkinWeights;
                                }
                                else
                                {
                                    // A partner with no influences leaves the destination vertex
                                    // with none as well.
                                    vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingFrameIndices = null;
                                    vert.component.ar_VertexSkinInfos[vert.vertexIndexInArray].blendingWeights = null;
                                }
                            }
                        }
                    }

                    // Weight colours are recomputed against the skin manager's current skinning
                    // frame.
                    this.component.SetVertexSkinWeightColor(this.modelDesigner.skinManager.SkinningFrame);
                    this.modelDesigner.skinManager.SetSkinModifiedFlag();
                }

                // Exit runs whenever the guard above passes, even with no frames, so each transfer
                // ends the operation.
                this.Exit();
            }
        }

        /// <summary>
        /// Takes the skin manager's current skinning component before the base begins. Assigning it
        /// through the component setter also runs a full recompute with a threshold estimate.
        /// </summary>
        public override void Begin()
        {
            this.OnCompnentChanged();

            base.Begin();
        }

        /// <summary>
        /// Clearing the component through its setter releases the character and resets its frames'
        /// symmetry flags before the lists and base state are cleared.
        /// </summary>
        public override void Exit()
        {
            this.component = null;
            this.negativeSymmetryVerts = null;
            this.positiveSymmetryVerts = null;
            this.nuetralSymmetryVerts = null;

            base.Exit();
        }

        /// <summary>
        /// Re-reads the skinning component; the setter recomputes the pairing even when the same
        /// component is assigned again.
        /// </summary>
        public void OnCompnentChanged()
        {
            this.component = this.modelDesigner.skinManager.SkinningComponent;
        }

        /// <summary>
        /// Axis index used throughout: 0 for X, 1 for Y, and 2 when Z or no radio button is
        /// checked.
        /// </summary>
        private int SymmetryIndex
        {
            get
            {
                if (this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.rdbSkinSymmetryX.Checked)
                    return 0;
                else if (this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.rdbSkinSymmetryY.Checked)
                    return 1;
                else
                    return 2;
            }
        }

        /// <summary>
        /// The spinner holds the threshold as a fraction of the character's ObjectRadius;
        /// UpdateSkinSymmetryInfo multiplies it by the radius before use. Setting goes through
        /// My3DUtil.SetNudControlValue.
        /// </summary>
        private float Threshold
        {
            set
            {
                My3DUtil.SetNudControlValue(value, this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.nudSkinSymmetryThreshold);
            }
            get
            {
                return (float)
                    this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.nudSkinSymmetryThreshold.Value;
            }
        }

        /// <summary>
        /// Parsed offset text; anything that does not parse counts as 0.
        /// </summary>
        private float Offset
        {
            get
            {
                try
                {
                    return float.Parse(this.modelDesigner.mainForm.skinModControl.skinSymmetryCtrl.txtSkinSymmetryOffSet.Text);
                }
                catch
                { }

                return 0;
            }
        }

        /// <summary>
        /// One entry in the rebuilt weight list of a neutral vertex. A single influence sets
        /// frameIndex; a mirrored pair sets frameIndexA and frameIndexB and both share weight.
        /// frameIndex == -1 tells the two kinds apart.
        /// </summary>
        private class BlendInfo
        {
            public float weight;
            public int frameIndex = -1;
            public int frameIndexA = -1;
            public int frameIndexB = -1;
        }

        /// <summary>
        /// The mesh character whose frames are flagged for symmetry editing; null when none is set
        /// or the holder is not a mesh.
        /// </summary>
        private CharacterHolder character;
        private CharacterHolder Character
        {
            set
            {
                // Assigning the same holder again does nothing, so frame flags are only rewritten
                // on a real change.
                if (value != this.character)
                {
                    // The previous character leaves symmetry mode and its frames lose their side
                    // flags before the new one is taken.
                    if (this.character != null)
                    {
                        this.character.CharacterObject.isInSkinSymmetrySetting = false;
                        foreach (FrameDerived frame in this.character.CharacterObject.allFrames)
                        {
                            frame.designPurposeProperties.isSymmetryLeft = frame.designPurposeProperties.isSymmetryRight =
                                frame.designPurposeProperties.isSymmetryCenter = false;
                        }
                    }

                    // Non-mesh holders are refused and leave no character, which makes
                    // UpdateSkinSymmetryInfo return early.
                    if (value != null && value.isMeshObject)
                        this.character = value;
                    else
                        this.character = null;

                    if (this.character != null)
                    {
                        this.character.CharacterObject.isInSkinSymmetrySetting = true;
                        foreach (FrameDerived frame in this.character.CharacterObject.allFrames)
                        {
                            frame.designPurposeProperties.isSymmetryLeft = frame.designPurposeProperties.isSymmetryRight =
                                frame.designPurposeProperties.isSymmetryCenter = false;
                            // Frames with a counterpart are flagged left or right by isLeftSide;
                            // frames without one are centre frames.
                            if (frame.designPurposeProperties.symmetryCounterPartFrame != null)
                            {
                                if (frame.designPurposeProperties.isLeftSide)
                                    frame.designPurposeProperties.isSymmetryLeft = true;
                                else
                                    frame.designPurposeProperties.isSymmetryRight = true;
                            }
                            else
                            {
                                frame.designPurposeProperties.isSymmetryCenter = true;
                            }
                        }
                    }
                }
            }
        }

        private Component componentInternal;
        /// <summary>
        /// Setting the component selects its character and drops the old vertex lists. If there are
        /// vertices, it recomputes the pairing with a new threshold estimate; null clears
        /// everything.
        /// </summary>
        private Component component
        {
            set
            {
                componentInternal = value;

                if (value != null)
                    this.Character = value.characterHolder;
                else
                    this.Character = null;

                negativeSymmetryVerts = null;
                positiveSymmetryVerts = null;
                nuetralSymmetryVerts = null;

                if (value != null && value.ar_Vertexs != null && value.totalNumVertexs > 0)
                {
                    UpdateSkinSymmetryInfo(true);
                }
            }
            get
            {
                return componentInternal;
            }
        }

        /// <summary>
        /// Offset text parsed when the box gained focus, compared again on leave.
        /// </summary>
        private float offsetSave;

        /// <summary>
        /// Spinner value when it gained focus.
        /// </summary>
        private float thresholdSave;

        /// <summary>
        /// Rebuilds the pairing for the current component from the axis, offset and threshold in
        /// the UI. It poses the skeleton and overwrites each vertex's world position with its local
        /// position transformed by the component frame's combined matrix, then measures on those
        /// positions. When updateThreshold is set it estimates the smallest vertex gap and stores
        /// it in the spinner divided by ObjectRadius; the spinner value times the radius is then
        /// the absolute threshold. At the end, the frame transforms and original world positions
        /// are put back.
        /// </summary>
        private void UpdateSkinSymmetryInfo(bool updateThreshold)
        {
            // symmetry axis
            int symmetryAxis = this.SymmetryIndex;
            // offSet 
            float offSet = this.Offset;

            // Abnormal;
            if (this.character == null || this.character.CharacterObject.ObjectRadius < 0.0001f ||
                component == null || component.ar_Vertexs == null || component.totalNumVertexs == 0) return;

            // The component must belong to the current character; a mismatch returns before any
            // flag is touched.
            if (component.characterHolder != this.character) return;

            // Vertices and ISO vertices are first flagged as centre with no side; ISO vertices are
            // not touched again in this method.
            foreach (Vertex vert in this.component.ar_Vertexs)
            {
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryCenter = true;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryNegative = false;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryPositive = false;
            }

            foreach (Vertex vert in this.component.ar_ISOVertexs)
            {
                component.ar_ISOVertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryCenter = true;
                component.ar_ISOVertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryNegative = false;
                component.ar_ISOVertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryPositive = false;
            }

            // Pairings are cleared because the matching step only searches for vertices whose
            // index is still -1.
            for (int i = 0; i < this.component.totalNumVertexs; ++i )
            {
                Vertex vert = this.component.ar_Vertexs[i] as Vertex;

                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].matchingSymmetricVertexIndex = -1;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryCenter = true;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryNegative = false;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryPositive = false;
            }

            // Frame transforms and world positions are saved in allFrames and ar_Vertexs order and
            // restored by index at the end.
            ArrayList frameTransforms = new ArrayList();
            ArrayList worldPositions = new ArrayList();

            foreach (FrameDerived frame in this.component.characterHolder.CharacterObject.allFrames)
            {
                frameTransforms.Add(frame.transformPrev);
                frame.transformPrev = frame.TransformationMatrix;
            }

            this.component.characterHolder.CharacterObject.UpdateFrameMatrices();

            // World positions are replaced by vPos_XXX transformed by the component frame's
            // CombinedTransformationMatrix, and all measuring below reads these. The saved list is
            // restored by index over totalNumVertexs, so enumerating ar_Vertexs must yield that
            // many vertices in index order.
            foreach (Vertex vert in this.component.ar_Vertexs)
            {
                worldPositions.Add(BaseVertex.GetVertexWorldPosition(vert));

                BaseVertex.SetVertexWorldPosition(vert, Vector3.TransformCoordinate
                    (vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX,
                    this.component.frame.CombinedTransformationMatrix));

            }

            float minX = float.MaxValue, maxX = float.MinValue,
               minY = float.MaxValue, maxY = float.MinValue,
               minZ = float.MaxValue, maxZ = float.MinValue;

            foreach (BaseVertex vert in this.component.ar_Vertexs)
            {
                Vector3 p = BaseVertex.GetVertexWorldPosition(vert as Vertex);

                if (minX > p.X) minX = p.X;
                if (maxX < p.X) maxX = p.X;

                if (minY > p.Y) minY = p.Y;
                if (maxY < p.Y) maxY = p.Y;

                if (minZ > p.Z) minZ = p.Z;
                if (maxZ < p.Z) maxZ = p.Z;
            }

            // Same estimate as the static path: a 30 x 30 x 30 grid over the bounding box and the
            // smallest gap above 1e-7 among vertices in adjacent cells.
            if (updateThreshold)
            {
                int xStepCount = 30;
                int yStepCount = 30;
                int zStepCount = 30;

                ArrayList[,,] vertSpace = new ArrayList[xStepCount, yStepCount, zStepCount];
                float xStep = Math.Abs(maxX - minX) / xStepCount;
                float yStep = Math.Abs(maxY - minY) / yStepCount;
                float zStep = Math.Abs(maxZ - minZ) / zStepCount;

                int[] xIntervals = new int[this.component.totalNumVertexs];

                int[] yIntervals = new int[this.component.totalNumVertexs];

                int[] zIntervals = new int[this.component.totalNumVertexs];

                for (int i = 0; i < this.component.totalNumVertexs; ++i)
                {
                    Vertex vert = this.component.ar_Vertexs[i] as Vertex;

                    Vector3 p = BaseVertex.GetVertexWorldPosition(vert);

                    float xi = Math.Abs((p.X - minX) / xStep);

                    float yi = Math.Abs((p.Y - minY) / yStep);

                    float zi = Math.Abs((p.Z - minZ) / zStep);

                    // Zero steps from a flat axis give NaN or infinity; those indices are sent to
                    // cell 0.
                    if (float.IsNaN(xi) || float.IsInfinity(xi)) xi = 0f;

                    if (float.IsNaN(yi) || float.IsInfinity(yi)) yi = 0f;

                    if (float.IsNaN(zi) || float.IsInfinity(zi)) zi = 0f;

                    int xInterval = Math.Min(xStepCount - 1, (int)xi);

                    int yInterval = Math.Min(yStepCount - 1, (int)yi);

                    int zInterval = Math.Min(zStepCount - 1, (int)zi);

                    if (vertSpace[xInterval, yInterval, zInterval] == null)
                    {
                        vertSpace[xInterval, yInterval, zInterval] = new ArrayList();
                    }

                    vertSpace[xInterval, yInterval, zInterval].Add(vert);

                    xIntervals[i] = xInterval;
                    yIntervals[i] = yInterval;
                    zIntervals[i] = zInterval;
                }

                // A flat axis makes the search start at 0, so nothing goes lower and the floor
                // below decides.
                float minMatchingDistance = Math.Min(xStep, Math.Min(yStep, zStep));

                for (int i = 0; i < this.component.totalNumVertexs; ++i)
                {
                    Vector3 leftVertPos = BaseVertex.GetVertexWorldPosition(this.component.ar_Vertexs[i] as Vertex);

                    int xInterval = xIntervals[i];

                    int yInterval = yIntervals[i];

                    int zInterval = zIntervals[i];

                    for (int m = 0; m < 3; ++m)
                    {
                        for (int n = 0; n < 3; ++n)
                        {
                            for (int l = 0; l < 3; ++l)
                            {
                                int xInt = m + xInterval - 1;
                                int yInt = n + yInterval - 1;
                                int zInt = l + zInterval - 1;

                                if (xInt > -1 && xInt < xStepCount)
                                {
                                    if (yInt > -1 && yInt < yStepCount)
                                    {
                                        if (zInt > -1 && zInt < zStepCount)
                                        {
                                            if (vertSpace[xInt, yInt, zInt] != null)
                                            {
                                                foreach (Vertex vert in vertSpace[xInt, yInt, zInt])
                                                {
                                                    Vector3 rightVertPos = BaseVertex.GetVertexWorldPosition(vert);

                                                    float distance = Math.Max(Math.Abs(leftVertPos.X - rightVertPos.X),
                                                        Math.Max(Math.Abs(leftVertPos.Y - rightVertPos.Y),
                                                        Math.Abs(leftVertPos.Z - rightVertPos.Z)));

                                                    if (!float.IsNaN(distance) && !float.IsInfinity(distance) && distance > 0.0000001f &&
                                                        distance < minMatchingDistance)
                                                    {
                                                        minMatchingDistance = distance;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


                // The estimate is stored relative to ObjectRadius, with defaultThreshold as the
                // floor. Example: a gap of 0.002 on a character of radius 2 stores 0.001, while a
                // gap of 0.0001 would give 0.00005 and be raised to 0.0001.
                minMatchingDistance = Math.Max(this.defaultThreshold, minMatchingDistance / this.character.CharacterObject.ObjectRadius);

                if (!float.IsInfinity(minMatchingDistance) && !float.IsNaN(minMatchingDistance))
                {
                    this.Threshold = minMatchingDistance;
                }
            }

            // Absolute threshold in position units; with the stored 0.001 and radius 2 it is
            // 0.002. When updateThreshold is false, the spinner value is used as entered.
            float threshold = this.Threshold * this.character.CharacterObject.ObjectRadius;

            // Fresh lists replace those of the previous run; TransferSymmetrySkinInfo reads
            // whichever lists were built last.
            negativeSymmetryVerts = new ArrayList();
            positiveSymmetryVerts = new ArrayList();
            nuetralSymmetryVerts = new ArrayList();

            foreach (Vertex vert in this.component.ar_Vertexs)
            {
                this.component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryCenter = false;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryNegative = false;
                component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryPositive = false;
                this.component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].matchingSymmetricVertexIndex = -1;

                Vector3 vPos = BaseVertex.GetVertexWorldPosition(vert);

                // Same split as the static path: only an exact tie with offSet is neutral here,
                // and an axis outside 0 to 2 classifies nothing.
                switch (symmetryAxis)
                {
                    case 0:
                        if (vPos.X < offSet)
                            negativeSymmetryVerts.Add(vert);
                        else if (vPos.X > offSet)
                            positiveSymmetryVerts.Add(vert);
                        else
                            nuetralSymmetryVerts.Add(vert);
                        break;
                    case 1:
                        if (vPos.Y < offSet)
                            negativeSymmetryVerts.Add(vert);
                        else if (vPos.Y > offSet)
                            positiveSymmetryVerts.Add(vert);
                        else
                            nuetralSymmetryVerts.Add(vert);
                        break;
                    case 2:
                        if (vPos.Z < offSet)
                            negativeSymmetryVerts.Add(vert);
                        else if (vPos.Z > offSet)
                            positiveSymmetryVerts.Add(vert);
                        else
                            nuetralSymmetryVerts.Add(vert);
                        break;
                    default:
                        break;
                }
            }

            // Matching only runs with vertices on both sides. Otherwise the side lists keep every
            // vertex of their side, none gets a side flag, and all are flagged as centre.
            if (negativeSymmetryVerts.Count > 0 && positiveSymmetryVerts.Count > 0)
            {
                // These counts and the steps below size both the negative and the positive grid.
                int negativeXStepCount = 30;
                int negativeYStepCount = 30;
                int negativeZStepCount = 30;

                ArrayList[,,] negativeVertSpace;
                ArrayList[,,] positiveVertSpace;

                if (symmetryAxis == 0)
                {
                    // The X span runs from the plane to the farther extreme, since X cells are
                    // indexed by distance from the plane. Example: minX -2, maxX 1 and offSet 0
                    // give largeDelta -2 and an X span of 2. Y and Z keep their full spans from
                    // minY and minZ.
                    float largeDelta = maxX;

                    if (Math.Abs(minX - offSet) > Math.Abs(maxX - offSet))
                        largeDelta = minX;

                    float negativeXStep = Math.Abs(largeDelta - offSet) / negativeXStepCount;
                    float negativeYStep = Math.Abs(maxY - minY) / negativeYStepCount;
                    float negativeZStep = Math.Abs(maxZ - minZ) / negativeZStepCount;

                    // Cells are widened to at least one threshold so a partner within threshold
                    // stays in an adjacent cell. Span 3 with threshold 0.25 gives a step of 0.1,
                    // so the count becomes 12 and the step 0.25.
                    if (negativeXStep < threshold)
                    {
                        negativeXStepCount = Math.Max(1, (int)(Math.Abs(largeDelta - offSet) / threshold));
                        negativeXStep = Math.Abs(largeDelta - offSet) / negativeXStepCount;
                    }

                    if (negativeYStep < threshold)
                    {
                        negativeYStepCount = Math.Max(1, (int)(Math.Abs(maxY - minY) / threshold));
                        negativeYStep = Math.Abs(maxY - minY) / negativeYStepCount;
                    }

                    if (negativeZStep < threshold)
                    {
                        negativeZStepCount = Math.Max(1, (int)(Math.Abs(maxZ - minZ) / threshold));
                        negativeZStep = Math.Abs(maxZ - minZ) / negativeZStepCount;
                    }

                    // Both grids get identical dimensions and are filled with the same origins and
                    // steps, so a cell index means the same region in each.
                    negativeVertSpace = new ArrayList[negativeXStepCount, negativeYStepCount, negativeZStepCount];

                    positiveVertSpace = new ArrayList[negativeXStepCount, negativeYStepCount, negativeZStepCount];

                    foreach (Vertex vert in this.negativeSymmetryVerts)
                    {
                        Vector3 p = BaseVertex.GetVertexWorldPosition(vert);

                        // The X index is the folded distance from the plane: with offSet 0 and
                        // step 0.25, X = -0.6 and X = 0.6 both map to cell 2, while Y and Z count
                        // up from the box minimum.
                        float xi = Math.Abs((p.X - offSet) / negativeXStep);

                        float yi = Math.Abs((p.Y - minY) / negativeYStep);

                        float zi = Math.Abs((p.Z - minZ) / negativeZStep);

                        if (float.IsNaN(xi) || float.IsInfinity(xi)) xi = 0f;

                        if (float.IsNaN(yi) || float.IsInfinity(yi)) yi = 0f;

                        if (float.IsNaN(zi) || float.IsInfinity(zi)) zi = 0f;

                        int xInterval = Math.Min(negativeXStepCount - 1, (int)xi);

                        int yInterval = Math.Min(negativeYStepCount - 1, (int)yi);

                        int zInterval = Math.Min(negativeZStepCount - 1, (int)zi);

                        if (negativeVertSpace[xInterval, yInterval, zInterval] == null)
                        {
                            negativeVertSpace[xInterval, yInterval, zInterval] = new ArrayList();
                        }

                        negativeVertSpace[xInterval, yInterval, zInterval].Add(vert);
                    }

                    foreach (Vertex vert in this.positiveSymmetryVerts)
                    {
                        Vector3 p = BaseVertex.GetVertexWorldPosition(vert);

                        // Positive vertices use the same folded indexing, which lets mirrored
                        // pairs land in the same or adjacent cells.
                        float xi = Math.Abs((p.X - offSet) / negativeXStep);

                        float yi = Math.Abs((p.Y - minY) / negativeYStep);

                        float zi = Math.Abs((p.Z - minZ) / negativeZStep);

                        if (float.IsNaN(xi) || float.IsInfinity(xi)) xi = 0f;

                        if (float.IsNaN(yi) || float.IsInfinity(yi)) yi = 0f;

                        if (float.IsNaN(zi) || float.IsInfinity(zi)) zi = 0f;

                        int xInterval = Math.Min(negativeXStepCount - 1, (int)xi);

                        int yInterval = Math.Min(negativeYStepCount - 1, (int)yi);

                        int zInterval = Math.Min(negativeZStepCount - 1, (int)zi);

                        if (positiveVertSpace[xInterval, yInterval, zInterval] == null)
                        {
                            positiveVertSpace[xInterval, yInterval, zInterval] = new ArrayList();
                        }

                        positiveVertSpace[xInterval, yInterval, zInterval].Add(vert);
                    }
                }
                else if (symmetryAxis == 1)
                {
                    // Y is the symmetry axis here: the Y span starts at the plane, and X and Z use
                    // the box minimum; otherwise this matches the X case.
                    float largeDelta = maxY;

                    if (Math.Abs(minY - offSet) > Math.Abs(maxY - offSet))
                        largeDelta = minY;

                    float negativeXStep = Math.Abs(maxX - minX) / negativeXStepCount;
                    float negativeYStep = Math.Abs(largeDelta - offSet) / negativeYStepCount;
                    float negativeZStep = Math.Abs(maxZ - minZ) / negativeZStepCount;

                    if (negativeXStep < threshold)
                    {
                        negativeXStepCount = Math.Max(1, (int)(Math.Abs(maxX - minX) / threshold));
                        negativeXStep = Math.Abs(maxX - minX) / negativeXStepCount;
                    }

                    if (negativeYStep < threshold)
                    {
                        negativeYStepCount = Math.Max(1, (int)(Math.Abs(largeDelta - offSet) / threshold));
                        negativeYStep = Math.Abs(largeDelta - offSet) / negativeYStepCount;
                    }

                    if (negativeZStep < threshold)
                    {
                        negativeZStepCount = Math.Max(1, (int)(Math.Abs(maxZ - minZ) / threshold));
                        negativeZStep = Math.Abs(maxZ - minZ) / negativeZStepCount;
                    }

                    negativeVertSpace = new ArrayList[negativeXStepCount, negativeYStepCount, negativeZStepCount];

                    positiveVertSpace = new ArrayList[negativeXStepCount, negativeYStepCount, negativeZStepCount];

                    foreach (Vertex vert in this.negativeSymmetryVerts)
                    {
                        Vector3 p = BaseVertex.GetVertexWorldPosition(vert);

                        float xi = Math.Abs((p.X - minX) / negativeXStep);

                        float yi = Math.Abs((p.Y - offSet) / negativeYStep);

                        float zi = Math.Abs((p.Z - minZ) / negativeZStep);

                        if (float.IsNaN(xi) || float.IsInfinity(xi)) xi = 0f;

                        if (float.IsNaN(yi) || float.IsInfinity(yi)) yi = 0f;

                        if (float.IsNaN(zi) || float.IsInfinity(zi)) zi = 0f;

                        int xInterval = Math.Min(negativeXStepCount - 1, (int)xi);

                        int yInterval = Math.Min(negativeYStepCount - 1, (int)yi);

                        int zInterval = Math.Min(negativeZStepCount - 1, (int)zi);

                        if (negativeVertSpace[xInterval, yInterval, zInterval] == null)
                        {
                            negativeVertSpace[xInterval, yInterval, zInterval] = new ArrayList();
                        }

                        negativeVertSpace[xInterval, yInterval, zInterval].Add(vert);
                    }

                    foreach (Vertex vert in this.positiveSymmetryVerts)
                    {
                        Vector3 p = BaseVertex.GetVertexWorldPosition(vert);

                        float xi = Math.Abs((p.X - minX) / negativeXStep);

                        float yi = Math.Abs((p.Y - offSet) / negativeYStep);

                        float zi = Math.Abs((p.Z - minZ) / negativeZStep);

                        if (float.IsNaN(xi) || float.IsInfinity(xi)) xi = 0f;

                        if (float.IsNaN(yi) || float.IsInfinity(yi)) yi = 0f;

                        if (float.IsNaN(zi) || float.IsInfinity(zi)) zi = 0f;

                        int xInterval = Math.Min(negativeXStepCount - 1, (int)xi);

                        int yInterval = Math.Min(negativeYStepCount - 1, (int)yi);

                        int zInterval = Math.Min(negativeZStepCount - 1, (int)zi);

                        if (positiveVertSpace[xInterval, yInterval, zInterval] == null)
                        {
                            positiveVertSpace[xInterval, yInterval, zInterval] = new ArrayList();
                        }

                        positiveVertSpace[xInterval, yInterval, zInterval].Add(vert);
                    }
                }
                else
                {
                    // Z is the symmetry axis here, with the Z span measured from the plane and X
                    // and Y from the box minimum.
                    float largeDelta = maxZ;

                    if (Math.Abs(minZ - offSet) > Math.Abs(maxZ - offSet))
                        largeDelta = minZ;

                    float negativeXStep = Math.Abs(maxX - minX) / negativeXStepCount;
                    float negativeYStep = Math.Abs(maxY - minY) / negativeYStepCount;
                    float negativeZStep = Math.Abs(largeDelta - offSet) / negativeZStepCount;

                    if (negativeXStep < threshold)
                    {
                        negativeXStepCount = Math.Max(1, (int)(Math.Abs(maxX - minX) / threshold));
                        negativeXStep = Math.Abs(maxX - minX) / negativeXStepCount;
                    }

                    if (negativeYStep < threshold)
                    {
                        negativeYStepCount = Math.Max(1, (int)(Math.Abs(maxY - minY) / threshold));
                        negativeYStep = Math.Abs(maxY - minY) / negativeYStepCount;
                    }

                    if (negativeZStep < threshold)
                    {
                        negativeZStepCount = Math.Max(1, (int)(Math.Abs(largeDelta - offSet) / threshold));
                        negativeZStep = Math.Abs(largeDelta - offSet) / negativeZStepCount;
                    }

                    negativeVertSpace = new ArrayList[negativeXStepCount, negativeYStepCount, negativeZStepCount];

                    positiveVertSpace = new ArrayList[negativeXStepCount, negativeYStepCount, negativeZStepCount];

                    foreach (Vertex vert in this.negativeSymmetryVerts)
                    {
                        Vector3 p = BaseVertex.GetVertexWorldPosition(vert);

                        float xi = Math.Abs((p.X - minX) / negativeXStep);

                        float yi = Math.Abs((p.Y - minY) / negativeYStep);

                        float zi = Math.Abs((p.Z - offSet) / negativeZStep);

                        if (float.IsNaN(xi) || float.IsInfinity(xi)) xi = 0f;

                        if (float.IsNaN(yi) || float.IsInfinity(yi)) yi = 0f;

                        if (float.IsNaN(zi) || float.IsInfinity(zi)) zi = 0f;

                        int xInterval = Math.Min(negativeXStepCount - 1, (int)xi);

                        int yInterval = Math.Min(negativeYStepCount - 1, (int)yi);

                        int zInterval = Math.Min(negativeZStepCount - 1, (int)zi);

                        if (negativeVertSpace[xInterval, yInterval, zInterval] == null)
                        {
                            negativeVertSpace[xInterval, yInterval, zInterval] = new ArrayList();
                        }

                        negativeVertSpace[xInterval, yInterval, zInterval].Add(vert);
                    }

                    foreach (Vertex vert in this.positiveSymmetryVerts)
                    {
                        Vector3 p = BaseVertex.GetVertexWorldPosition(vert);

                        float xi = Math.Abs((p.X - minX) / negativeXStep);

                        float yi = Math.Abs((p.Y - minY) / negativeYStep);

                        float zi = Math.Abs((p.Z - offSet) / negativeZStep);

                        if (float.IsNaN(xi) || float.IsInfinity(xi)) xi = 0f;

                        if (float.IsNaN(yi) || float.IsInfinity(yi)) yi = 0f;

                        if (float.IsNaN(zi) || float.IsInfinity(zi)) zi = 0f;

                        int xInterval = Math.Min(negativeXStepCount - 1, (int)xi);

                        int yInterval = Math.Min(negativeYStepCount - 1, (int)yi);

                        int zInterval = Math.Min(negativeZStepCount - 1, (int)zi);

                        if (positiveVertSpace[xInterval, yInterval, zInterval] == null)
                        {
                            positiveVertSpace[xInterval, yInterval, zInterval] = new ArrayList();
                        }

                        positiveVertSpace[xInterval, yInterval, zInterval].Add(vert);
                    }
                }

                // Pass 0 pairs negative vertices with positive ones; pass 1 lets positive vertices
                // still unpaired search the negative grid.
                for (int n = 0; n < 2; ++n)
                {
                    for (int i = 0; i < negativeXStepCount; ++i)
                    {
                        for (int j = 0; j < negativeYStepCount; ++j)
                        {
                            for (int k = 0; k < negativeZStepCount; ++k)
                            {
                                ArrayList[,,] leftVerts;
                                ArrayList[,,] rightVerts;

                                if (n == 0)
                                {
                                    leftVerts = negativeVertSpace;
                                    rightVerts = positiveVertSpace;
                                }
                                else
                                {
                                    leftVerts = positiveVertSpace;
                                    rightVerts = negativeVertSpace;
                                }

                                for (int m = 0; m < 3; ++m)
                                {
                                    for (int l = 0; l < 3; ++l)
                                    {
                                        for (int vertexI = 0; vertexI < 3; ++vertexI)
                                        {
                                            // Neighbour offsets cover the 27 cells around (i, j,
                                            // k); cells outside the grid are skipped.
                                            int negativeXInt = m + i - 1;
                                            int negativeYInt = l + j - 1;
                                            int negativeZInt = vertexI + k - 1;

                                            if (negativeXInt > -1 && negativeXInt < negativeXStepCount)
                                            {
                                                if (negativeYInt > -1 && negativeYInt < negativeYStepCount)
                                                {
                                                    if (negativeZInt > -1 && negativeZInt < negativeZStepCount)
                                                    {
                                                        FindSkinSymmetricMatchingVertex(symmetryAxis,
                                                            leftVerts[i, j, k], rightVerts[negativeXInt,
                                                            negativeYInt, negativeZInt], threshold, offSet,
                                                            n == 0);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // minDeviation is capped at ObjectRadius / 100 and shrinks to the smallest plane
                // distance of any paired vertex; unpaired vertices within it later count as
                // neutral.
                float minDeviation = this.character.CharacterObject.ObjectRadius / 100f;

                ArrayList negativeLeftVerts = new ArrayList();
                ArrayList symmetryUncertainVerts = new ArrayList();

                // Paired negative vertices get the negative flag and stay; unpaired ones become
                // uncertain.
                foreach (Vertex vert in this.negativeSymmetryVerts)
                {
                    if (component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].matchingSymmetricVertexIndex != -1)
                    {
                        Vector3 gP = BaseVertex.GetVertexWorldPosition(vert);
                        component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryNegative = true;
                        negativeLeftVerts.Add(vert);

                        float dis = 0;

                        switch (symmetryAxis)
                        {
                            case 0:
                                dis = Math.Abs(gP.X - offSet);
                                break;
                            case 1:
                                dis = Math.Abs(gP.Y - offSet);
                                break;
                            case 2:
                                dis = Math.Abs(gP.Z - offSet);
                                break;
                            default:
                                break;
                        }

                        if (dis < minDeviation) minDeviation = dis;
                    }
                    else
                    {
                        symmetryUncertainVerts.Add(vert);
                    }
                }

                // The negative list now holds only paired vertices, so each entry has a partner
                // index for the transfer.
                this.negativeSymmetryVerts = negativeLeftVerts;


                ArrayList positiveRightVerts = new ArrayList();

                foreach (Vertex vert in this.positiveSymmetryVerts)
                {
                    if (component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].matchingSymmetricVertexIndex != -1)
                    {
                        Vector3 gP = BaseVertex.GetVertexWorldPosition(vert);
                        component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryPositive = true;
                        positiveRightVerts.Add(vert);

                        float dis = 0;

                        switch (symmetryAxis)
                        {
                            case 0:
                                dis = Math.Abs(gP.X - offSet);
                                break;
                            case 1:
                                dis = Math.Abs(gP.Y - offSet);
                                break;
                            case 2:
                                dis = Math.Abs(gP.Z - offSet);
                                break;
                            default:
                                break;
                        }

                        if (dis < minDeviation) minDeviation = dis;
                    }
                    else
                    {
                        symmetryUncertainVerts.Add(vert);
                    }
                }

                this.positiveSymmetryVerts = positiveRightVerts;

                // With radius 1 the cap is 0.01. If the closest paired vertex is 0.004 from the
                // plane, an unpaired vertex at 0.002 joins the neutral list, and one at 0.006 ends
                // in no list, so a transfer leaves its weights alone.
                foreach (Vertex vert in symmetryUncertainVerts)
                {
                    Vector3 gP = BaseVertex.GetVertexWorldPosition(vert);

                    float dis = 0;

                    switch (symmetryAxis)
                    {
                        case 0:
                            dis = Math.Abs(gP.X - offSet);
                            break;
                        case 1:
                            dis = Math.Abs(gP.Y - offSet);
                            break;
                        case 2:
                            dis = Math.Abs(gP.Z - offSet);
                            break;
                        default:
                            break;
                    }

                    if (dis < minDeviation) this.nuetralSymmetryVerts.Add(vert);
                }
            }

            // Centre flags follow from the side flags, and then the views are updated.
            this.SetSkinSymmetryVertexDisplayStatus();

            // The saved frame transforms go back before the matrices are recomputed.
            for (int i = 0; i < this.component.characterHolder.CharacterObject.allFrames.Length; ++i)
            {
                this.component.characterHolder.CharacterObject.allFrames[i].transformPrev = (Matrix)frameTransforms[i];
            }

            this.component.characterHolder.CharacterObject.UpdateFrameMatrices();

            // World positions are put back from the saved list by index; the pairing and side
            // flags computed from the temporary positions remain.
            for (int i = 0; i < this.component.totalNumVertexs; ++i)
            {
                BaseVertex.SetVertexWorldPosition(
                    this.component.ar_Vertexs[i] as Vertex,
                    (Vector3)worldPositions[i]);
            }
        }

        /// <summary>
        /// Instance version of the mirror match: the same reflection test and nearest-candidate
        /// choice as the static one, but it always reads world positions and writes into this
        /// component's symmetry infos.
        /// </summary>
        private void FindSkinSymmetricMatchingVertex(int symmetryAxis,
            ArrayList leftVerts, ArrayList rightVerts,
            float threshHold, float offSet, bool isleftVertsOnNegativeSide)
        {
            if (leftVerts == null || leftVerts.Count == 0)
                return;

            if (rightVerts == null || rightVerts.Count == 0)
                return;

            for (int i = 0; i < leftVerts.Count; ++i)
            {
                Vertex leftVert = leftVerts[i] as Vertex;

                Vector3 leftPos = BaseVertex.GetVertexWorldPosition(leftVert);

                // Only unpaired left vertices search for a partner.
                if (component.ar_VertexGeoSymmetryInfos[leftVert.vertexIndexInArray].matchingSymmetricVertexIndex == -1)
                {
                    ArrayList matchingCandidateIndexs = new ArrayList();

                    for (int j = 0; j < rightVerts.Count; j++)
                    {
                        Vertex rightVert = rightVerts[j] as Vertex;

                        Vector3 rightPos = BaseVertex.GetVertexWorldPosition(rightVert);

                        float difference = float.MaxValue;

                        // Example on axis 1 with offSet 0.5: left Y 0.2 and right Y 0.8 give |0.2
                        // + 0.8 - 1| = 0, so only the X and Z differences decide.
                        switch (symmetryAxis)
                        {
                            case 0:
                                difference = Math.Max(Math.Abs(leftPos.X + rightPos.X - 2 * offSet),
                                    Math.Max(Math.Abs(leftPos.Y - rightPos.Y),
                                    Math.Abs(leftPos.Z - rightPos.Z)));
                                break;
                            case 1:
                                difference = Math.Max(Math.Abs(leftPos.X - rightPos.X),
                                  Math.Max(Math.Abs(leftPos.Y + rightPos.Y - 2 * offSet),
                                  Math.Abs(leftPos.Z - rightPos.Z)));
                                break;
                            case 2:
                                difference = Math.Max(Math.Abs(leftPos.X - rightPos.X),
                                  Math.Max(Math.Abs(leftPos.Y - rightPos.Y),
                                  Math.Abs(leftPos.Z + rightPos.Z - 2 * offSet)));
                                break;

                            default:
                                break;
                        }

                        if (difference < threshHold)
                        {
                            matchingCandidateIndexs.Add(rightVert);
                        }
                    }

                    if (matchingCandidateIndexs.Count > 0)
                    {
                        float minMin = float.MaxValue;
                        Vertex matchingVert = null;

                        // The winner is the candidate nearest in unreflected Chebyshev distance;
                        // among equal candidates the first is kept.
                        foreach (Vertex rightVert in matchingCandidateIndexs)
                        {
                            Vector3 rightPos = BaseVertex.GetVertexWorldPosition(rightVert);

                            float difference = Math.Max(Math.Abs(leftPos.X - rightPos.X),
                              Math.Max(Math.Abs(leftPos.Y - rightPos.Y),
                              Math.Abs(leftPos.Z - rightPos.Z)));

                            if (difference < minMin)
                            {
                                minMin = difference;

                                component.ar_VertexGeoSymmetryInfos[leftVert.vertexIndexInArray].matchingSymmetricVertexIndex =
                                    rightVert.vertexIndexInArray;

                                matchingVert = rightVert;
                            }
                        }



                        // Partner links are written both ways, and any earlier partner of the
                        // right vertex is replaced.
                        if (matchingVert != null)
                        {
                            component.ar_VertexGeoSymmetryInfos[matchingVert.vertexIndexInArray].matchingSymmetricVertexIndex =
                                   leftVert.vertexIndexInArray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flags as centre every vertex with neither side flag, then asks the graphic window to
        /// update all views.
        /// </summary>
        private void SetSkinSymmetryVertexDisplayStatus()
        {
            // UI
            if (this.component != null)
            {
                for (int i = 0; i < this.component.totalNumVertexs; i++)
                {
                    Vertex vert = this.component.ar_Vertexs[i] as Vertex;

                    component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryCenter =
                        !component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryNegative &&
                        !component.ar_VertexGeoSymmetryInfos[vert.vertexIndexInArray].isSymmetryPositive;
                }

                this.modelDesigner.graphicWindow.UpdateAllViews();
            }
        }
    }
}
