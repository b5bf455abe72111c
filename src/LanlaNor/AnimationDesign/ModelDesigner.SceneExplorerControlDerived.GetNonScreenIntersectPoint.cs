/*
 * Casts a ray from projPt along projDir into the scene's components and reports the nearest
 * polygon it hits and the hit point. It can also report every hit, and the nearest hits ahead of
 * and behind projPt. When the retopo offset is active, the ray may first be rebuilt from the
 * selected view's camera, and it is normalized before any test. Retopo reference objects can be
 * queried through DetectPolygonByEmbree; otherwise each component whose bounding sphere the ray
 * crosses is tested polygon by polygon, first with the plain snap range and, only after a complete
 * miss, with that range widened 100 times. Per-polygon flags, a per-call Hashtable and cached
 * bounding profiles carry results from a testing phase to a selection phase, so the two phases
 * must run in that order within each pass, and a final step pulls the chosen point back toward
 * projPt by the retopo offset.
 */
#region NAMESPACES
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Drawing.Imaging;
using System.Data.SqlClient;
using SlimDX;

using LanlaNor;
using Microsoft.Win32;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.IO.Compression;
using System.Collections.Concurrent;
#endregion

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class SceneExplorerControlDerived : SceneExplorerControl
        {
            /// <summary>
            /// On a miss, interceptedPoly is null and interceptedPt is zero. A side with no hit
            /// leaves interceptedPt_L or interceptedPt_R null and its length at float.MaxValue.
            /// interceptedPolys and interceptedPoints are appended in step, so interceptedPoints
            /// must be non-null whenever interceptedPolys is. usingRetopoReferenceChs,
            /// canChangeProjInfo, porjDirectionOnly, projPt, projDir, characters and hintComponent
            /// are value parameters that the body may overwrite, and those changes stay local to
            /// this call.
            /// </summary>
            public override void GetNonScreenIntersectPoint(bool ignoreCharacterRetopoOffset, bool checkViewportClippingPlane, bool porjDirectionOnly, bool canChangeProjInfo, System.Collections.ArrayList characters, CharacterHolder hintCharacterHolder, Component hintComponent,
            System.Collections.ArrayList excludedPolys, Vector3 projPt, Vector3 projDir, out Polygon interceptedPoly, out Vector3 interceptedPt, ArrayList interceptedPolys, ArrayList interceptedPoints, bool bothDirPtsNeeded, out ReferenceVector3 interceptedPt_L, out ReferenceVector3 interceptedPt_R, out float minLength_L, out float minLength_R, bool isInMultiThreading,
          bool usingRetopoReferenceChs)
            {

                // This is a reference comparison. The Embree path becomes possible when the caller
                // passes the very retopoReferenceObjects list; otherwise the caller's own flag
                // decides.
                if (characters == retopoReferenceObjects)
                {
                    usingRetopoReferenceChs = true;

                }

                // Only the first element's type is checked. When it is a Component, that component
                // becomes the only one tested and the list is replaced by an empty one, so any
                // later items are ignored. The holder loop below is then skipped because
                // hintComponent is set.
                if (characters != null && characters.Count > 0 && characters[0] is Component)
                {
                    hintComponent = (Component)characters[0];
                    characters = new ArrayList();
                }

                // The incoming value is overwritten, so whether the ray is rebuilt from the camera
                // depends only on the retopo offset settings and
                // UseCameraDirectionForRetopoOffset.
                canChangeProjInfo = true;


                // True when the retopo offset applies to this call: the caller did not ask to
                // ignore it, it is enabled, and it is non-zero (negative values count). It drives
                // both the camera-ray rebuild below and the pull-back of the hit point at the end.
                bool retopo_offsetHasAdded = !ignoreCharacterRetopoOffset && (Character.RetopoOffsetEnabled && Character.RetopoOffset != 0f);


                // Replaces the caller's ray with one taken from the selected view's camera. The
                // final pull-back then measures its direction from this new origin rather than
                // from the caller's projPt.
                if (canChangeProjInfo && retopo_offsetHasAdded && Character.UseCameraDirectionForRetopoOffset)
                {
                    // The camera data (eye, look-at point and projection kind) come from the
                    // graphic window's currently selected present target.
                    AbstractGraphicWindow.PresentTarget tempPt = modelDesigner.graphicWindow.selectedPresentTarget;
                    if (tempPt.orthographicView)
                    {
                        // In an orthographic view every ray shares the view axis, so the direction
                        // becomes look-at minus eye. It is left unnormalized until the common
                        // normalization further down.
                        projDir = tempPt.vEyeLookAtPt - tempPt.vEyePt;

                        // The origin moves back by the full eye-to-target vector. For example, eye
                        // (0,0,-10) and look-at (0,0,0) give projDir (0,0,10), so projPt (1,2,0)
                        // becomes (1,2,-10) and the ray still passes through the original point.
                        projPt = projPt - projDir;
                    }
                    else
                    {
                        // In a perspective view the ray starts at the eye and passes through
                        // projPt. For example, eye (0,0,-10) and projPt (1,2,0) give direction
                        // (1,2,10) before normalization, with the origin then set to the eye.
                        projDir = projPt - tempPt.vEyePt;
                        projPt = tempPt.vEyePt;
                    }
                }

                // The direction is normalized once here, so both search paths, including the
                // reversed Embree query with -projDir, work with a unit vector from this point on.
                projDir = My3DUtil.NormalizeVector3(projDir);


                // These are the defaults reported when nothing is hit. The float.MaxValue lengths
                // let the first hit on a side always count as shorter in the comparisons below.
                interceptedPoly = null;
                interceptedPt = Vector3.Zero;
                interceptedPt_L = null;
                interceptedPt_R = null;
                minLength_L = float.MaxValue;
                minLength_R = float.MaxValue;
                // Collecting both sides needs hits behind projPt as well, so the forward-only
                // restriction is lifted. With both flags set, the Embree path still queries
                // -projDir and the fallback accepts hits with a negative dot product.
                if (bothDirPtsNeeded)
                    porjDirectionOnly = false;


                Vector3 pt;
                // The Embree path runs only for the retopo reference list and only when Embree
                // retopo is enabled. DetectPolygonByEmbree returns the hit polygon, or null, with
                // the point through its out parameter. It is called once forward and, unless the
                // search is forward-only, once along -projDir.
                if (usingRetopoReferenceChs && AbstractGraphicWindow.UseEmbree_Retopo)
                {
                    var poly = DetectPolygonByEmbree(projPt, projDir, out pt);

                    if (poly != null)
                    {
                        // Points are appended together with polygons, so the two lists stay
                        // index-aligned. The forward hit, when present, is appended before the
                        // backward one.
                        if (interceptedPolys != null)
                        {
                            interceptedPolys.Add(poly);
                            interceptedPoints.Add(pt);
                        }
                    }

                    // Both directions are searched and the nearer hit becomes the main result.
                    // When neither direction hits, none of the branches below run and the defaults
                    // set above remain.
                    if (!porjDirectionOnly)
                    {

                        // The same query with the direction reversed; pt_Inv is the hit behind
                        // projPt.
                        var poly_Inv = DetectPolygonByEmbree(projPt, -projDir, out Vector3 pt_Inv);

                        if (poly_Inv != null)
                        {
                            if (interceptedPolys != null)
                            {
                                interceptedPolys.Add(poly_Inv);
                                interceptedPoints.Add(pt_Inv);
                            }
                        }

                        // With hits on both sides, the nearer one wins. A tie goes to the backward
                        // hit because the comparison is strict. For example, a forward hit 3 units
                        // away and a backward hit 5 units away select the forward polygon.
                        if (poly != null && poly_Inv != null)
                        {
                            // 计算到projPt的距离
                            var len1 = (pt - projPt).Length();
                            var len2 = (pt_Inv - projPt).Length();

                            if (len1 < len2)
                            {
                                interceptedPoly = poly;
                                interceptedPt = pt;
                            }
                            else
                            {
                                interceptedPoly = poly_Inv;
                                interceptedPt = pt_Inv;
                            }

                            // The per-side outputs do not depend on which hit is nearer: L always
                            // holds the forward hit and R the backward one.
                            if (bothDirPtsNeeded)
                            {
                                minLength_L = len1;
                                minLength_R = len2;
                                interceptedPt_L = new ReferenceVector3(pt);
                                interceptedPt_R = new ReferenceVector3(pt_Inv);
                            }

                        }
                        else if (poly != null && poly_Inv == null)
                        {
                            // Only a forward hit: it becomes the result and, when both sides are
                            // wanted, fills L. R stays null with length float.MaxValue.
                            interceptedPoly = poly;
                            interceptedPt = pt;
                            if (bothDirPtsNeeded)
                            {
                                // 计算到projPt的距离
                                float len1 = (pt - projPt).Length();
                                minLength_L = len1;
                                interceptedPt_L = new ReferenceVector3(pt);
                            }
                        }
                        else if (poly_Inv != null && poly == null)
                        {
                            // Only a backward hit: the mirror of the case above, filling R and
                            // leaving L empty.
                            interceptedPoly = poly_Inv;
                            interceptedPt = pt_Inv;
                            if (bothDirPtsNeeded)
                            {
                                // 计算到projPt的距离
                                float len1 = (pt_Inv - projPt).Length();
                                minLength_R = len1;
                                interceptedPt_R = new ReferenceVector3(pt_Inv);
                            }
                        }


                    }
                    else
                    {
                        // In forward-only mode the forward query's result is taken as is, so a
                        // miss leaves interceptedPoly null. pt is assigned through the out
                        // parameter either way.
                        interceptedPoly = poly;
                        interceptedPt = pt;
                    }
                }
                else
                {



                // 基于包围盒回退
                for (int iClassifiedType = 0; iClassifiedType < 2; iClassifiedType++)
                {
                    // The fallback makes up to two passes. The first uses the plain snap range;
                    // the second widens the bounding-profile cull 100 times. The loop stops after
                    // the first pass that yields a polygon, so the wide pass only runs after a
                    // complete miss. For example, snapRange 0.5 gives a cull margin of 0.5, then
                    // 50.
                    float snapRangeScale = 1;
                    if (iClassifiedType == 1)
                        snapRangeScale = 100;

                    // The nearest accepted hit distance within this pass. It is compared strictly,
                    // so the first of several equally distant hits is kept. The per-side lengths
                    // are reset with it at the start of each pass.
                    float lastMinLengthFromProjPt = float.MaxValue;
                    minLength_L = float.MaxValue;
                    minLength_R = float.MaxValue;


                    // Candidate components are either the hint component alone, or every
                    // non-retopo-hidden component of each holder whose bounding sphere the ray
                    // crosses.
                    ArrayList chList = new ArrayList();
                    if (hintComponent != null)
                    {
                        chList.Add(hintComponent);
                    }
                    else
                    {
                        // Each entry is cast to CharacterHolder. A list that held components was
                        // emptied above, so holders are what this loop sees.
                        foreach (CharacterHolder ch in characters)
                        {
                            // Holders flagged isolatedHidden are taken without the bounding-sphere
                            // test.
                            if (ch.RayRunsThroughBoundingSphere(projPt, projDir) || ch.isolatedHidden)
                            {
                                foreach (Component component in ch.components)
                                {
                                    if (!component.IsRetopoHidden)
                                    {
                                        chList.Add(component);
                                    }
                                }
                            }
                        }
                    }


                    // Three lists are kept index-aligned. validChList[k] is a tested component,
                    // allPolysArray[k] holds its candidate polygon indices (null on the
                    // brute-force path), and filteredPolyHashtables[k] holds its hit table (null
                    // except on the multithreaded cell path). The selection loop reads all three
                    // by the same index.
                    ArrayList validChList = new ArrayList();
                    ArrayList allPolysArray = new ArrayList();
                    ArrayList filteredPolyHashtables = new ArrayList();
                    foreach (Component ch in chList)
                    {
                        // Checked again because the hint component bypasses the holder loop's
                        // IsRetopoHidden filter.
                        if (ch.IsRetopoHidden)
                            continue;

                        // The per-component snap margin comes from the component's bounding
                        // radius. The cull test below adds snapRangeScale times this value to each
                        // polygon's own radius.
                        float snapRange = My3DUtil.GetSnapRange(ch.boundingRadius);

                        // A second bounding-sphere test at component level; isolatedHidden holders
                        // skip it here as well. Components that fail are left out of validChList
                        // and contribute nothing to the selection phase.
                        if (ch.RayRunsThroughBoundingSphere(projPt, projDir) || ch.characterHolder.isolatedHidden)
                        {
                            validChList.Add(ch);

                            // allPolys stays null unless the cell container is non-empty and
                            // retrieval returns a list. A null value sends this component down a
                            // different branch of the selection loop.
                            int[] allPolys = null;
                            Hashtable allPolys_Hashtable = null;
                            Polygon interceptedPoly_InCh = null;
                            Vector3 interceptedPt_InCh = Vector3.Zero;
                            // 世界空间射线转化到troop空间
                            var projPt_Troop = Vector3.TransformCoordinate(projPt, Matrix.Invert(ch.frame.CombinedTransformationMatrix));
                            // The inverse combined transform maps the world ray into the
                            // component's local space, where the exact polygon tests run.
                            // TransformNormal ignores translation, and the result is renormalized
                            // because scaling changes its length. The world ray is still used for
                            // culling, direction checks and distances.
                            var projDir_Troop = My3DUtil.NormalizeVector3(Vector3.TransformNormal(projDir, Matrix.Invert(ch.frame.CombinedTransformationMatrix)));


                            // 是否已有几何区能检索
                            if (ch.polygonCubicCellContainer != null && !ch.polygonCubicCellContainer.isEmpty)
                            {
                                // If retrieval throws, this empty list survives. The component
                                // then yields an empty candidate array and no hits.
                                ArrayList rayIntersectedCellsPolysArray = new ArrayList();
                                try
                                {
                                    // RetrieveObjects_New returns one int[] of polygon indices per
                                    // cell the local ray passes through. A polygon may be listed
                                    // in more than one cell, which is why duplicates are removed
                                    // below.
                                    rayIntersectedCellsPolysArray = ch.polygonCubicCellContainer.RetrieveObjects_New(projPt_Troop, projDir_Troop, isInMultiThreading);
                                }
                                catch (Exception e)
                                {
                                    // The exception is not rethrown; it is shown in a message box
                                    // only when the debugging switch is on.
                                    if (AbstractGraphicWindow.DebugingStatic)
                                    {
                                        MessageBox.Show(e.ToString());
                                    }
                                }


                                if (rayIntersectedCellsPolysArray != null)
                                {
                                    // The first loop sizes the flat array and the second copies
                                    // each cell's indices in cell order. For example, cells [3,5]
                                    // and [5,8] give numAllPolys 4 and allPolys [3,5,5,8].
                                    int numAllPolys = 0;
                                    int count = 0;
                                    for (int i = 0; i < rayIntersectedCellsPolysArray.Count; i++)
                                    {
                                        int[] polysEachCell = (int[])rayIntersectedCellsPolysArray[i];
                                        numAllPolys += polysEachCell.Length;
                                    }

                                    allPolys = new int[numAllPolys];

                                    for (int i = 0; i < rayIntersectedCellsPolysArray.Count; i++)
                                    {
                                        int[] polysEachCell = (int[])rayIntersectedCellsPolysArray[i];
                                        // Null or empty cells are skipped during the copy, so
                                        // count ends equal to numAllPolys.
                                        if (polysEachCell != null && polysEachCell.Length != 0)
                                        {
                                            for (int j = 0; j < polysEachCell.Length; j++)
                                            {
                                                allPolys[count] = polysEachCell[j];
                                                count++;
                                            }
                                        }
                                    }

                                    // Multithreaded callers remove duplicates with a per-call
                                    // Hashtable keyed by index rather than with generalFlag, which
                                    // lives on the polygon objects themselves. The same Hashtable
                                    // later carries this call's hits to the selection phase.
                                    if (isInMultiThreading)
                                    {
                                        allPolys_Hashtable = new Hashtable();
                                        foreach (int poly in allPolys)
                                        {
                                            allPolys_Hashtable[poly] = true;
                                        }


                                        // The array is rebuilt only when duplicates exist. Its
                                        // order then follows Hashtable key enumeration rather than
                                        // cell order; for example, [3,5,5,8] becomes three entries
                                        // in an unspecified order.
                                        if (allPolys.Length != allPolys_Hashtable.Count)
                                        {
                                            allPolys = new int[allPolys_Hashtable.Count];
                                            int j = 0;
                                            foreach (int poly in allPolys_Hashtable.Keys)
                                            {
                                                allPolys[j] = poly;
                                                j++;
                                            }
                                            numAllPolys = allPolys.Length;
                                        }
                                    }
                                    else
                                    {
                                        // Single-threaded deduplication uses generalFlag as a
                                        // visited mark. All candidates are cleared first; then the
                                        // first occurrence of each index sets the flag and is
                                        // marked in generalFlagCache. For example, [3,5,5,8] marks
                                        // positions 0, 1 and 3, giving numAllPolys 3.
                                        bool[] generalFlagCache = new bool[allPolys.Length];
                                        for (int j = 0; j < allPolys.Length; j++)
                                        {
                                            ch.ar_Polys[allPolys[j]].generalFlag = false;
                                        }

                                        numAllPolys = 0;
                                        for (int j = 0; j < allPolys.Length; j++)
                                        {
                                            if (!ch.ar_Polys[allPolys[j]].generalFlag)
                                            {
                                                ch.ar_Polys[allPolys[j]].generalFlag = true;
                                                generalFlagCache[j] = true;
                                                numAllPolys++;
                                            }
                                        }
                                        // Compaction runs only when something was duplicated. It
                                        // keeps cell order, so [3,5,5,8] becomes [3,5,8].
                                        if (numAllPolys != allPolys.Length)
                                        {
                                            int[] fPolys = new int[numAllPolys];
                                            count = 0;
                                            for (int j = 0; j < allPolys.Length; j++)
                                            {
                                                if (generalFlagCache[j])
                                                {
                                                    fPolys[count] = allPolys[j];
                                                    count++;
                                                }
                                            }
                                            allPolys = fPolys;
                                        }

                                    }


                                    // Both flags are reset on every remaining candidate.
                                    // generalFlag becomes "tested this call" and generalFlag1
                                    // becomes "hit this call". Hashtable values are set to false,
                                    // meaning "not hit"; a hit replaces the value with its
                                    // world-space point.
                                    if (allPolys.Length != 0)
                                    {
                                        foreach (int index in allPolys)
                                        {
                                            ch.ar_Polys[index].generalFlag = false;
                                            ch.ar_Polys[index].generalFlag1 = false;
                                            if (allPolys_Hashtable != null)
                                                allPolys_Hashtable[index] = false;
                                        }

                                        // A multithreaded caller gets a sequential test loop whose
                                        // hits go into the Hashtable instead of generalFlag1.
                                        // Indices left unprocessed keep their false value, so they
                                        // count as misses.
                                        if (isInMultiThreading)
                                        {
                                            // numAllPolys equals allPolys.Length here, whether or
                                            // not the array was rebuilt.
                                            for (int iIndexOfInterceptedPoly = 0; iIndexOfInterceptedPoly < numAllPolys; iIndexOfInterceptedPoly++)
                                            {
                                                // The loop stops early when the side-process
                                                // cancellation flag is raised. Polygons not yet
                                                // reached are then treated as misses in the
                                                // selection phase.
                                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                                {
                                                    break;
                                                }
                                                int index = allPolys[iIndexOfInterceptedPoly];

                                                Polygon tempPoly = (Polygon)ch.ar_Polys[index];
                                                // Caller-excluded polygons are skipped. Contains is
                                                // a linear scan of the ArrayList, repeated for each
                                                // candidate.
                                                if (excludedPolys != null && excludedPolys.Contains(tempPoly))
                                                {
                                                    continue;
                                                }

                                                // Hidden polygons are never tested.
                                                if (!tempPoly.hidden)
                                                {
                                                    Vector3 polyMassCenter = Vector3.Zero;
                                                    float radius = float.MinValue;
                                                    // The bounding profile (mass center and radius) is
                                                    // computed on first use and stored in geoProfile,
                                                    // then reused by later calls as long as it is
                                                    // non-null. Its values are in world space, taken
                                                    // with the component's transform at the time they
                                                    // were computed.
                                                    if (ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile == null)
                                                    {
                                                        // The mass center is the average of the world-space
                                                        // positions of all vertices. The first four come
                                                        // from vertex0 to vertex3, and further ones from
                                                        // vertexsExtended starting at index i - 4. For
                                                        // example, a square with corners (0,0,0), (2,0,0),
                                                        // (2,2,0) and (0,2,0) averages to (1,1,0).
                                                        for (int i = 0; i < ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX; i++)
                                                        {
                                                            int vertexIndex;
                                                            switch (i)
                                                            {
                                                                case 0:
                                                                    vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex0;
                                                                    break;
                                                                case 1:
                                                                    vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex1;
                                                                    break;
                                                                case 2:
                                                                    vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex2;
                                                                    break;
                                                                case 3:
                                                                    vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex3;
                                                                    break;
                                                                default:
                                                                    vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertexsExtended[i - 4];
                                                                    break;
                                                            }
                                                            polyMassCenter = polyMassCenter + Vector3.TransformCoordinate(ch.ar_VertexGeometryInfos[vertexIndex].vPos_XXX, ch.frame.CombinedTransformationMatrix);
                                                        }
                                                        polyMassCenter = (1f / ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX) * polyMassCenter;

                                                        // The radius is the largest distance from the center
                                                        // to any vertex, tracked as a squared value and
                                                        // rooted once at the end. For the square above every
                                                        // corner is sqrt(2), about 1.41, away.
                                                        for (int i = 0; i < ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX; i++)
                                                        {
                                                            int vertexIndex;
                                                            switch (i)
                                                            {
                                                                case 0:
                                                                    vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex0;
                                                                    break;
                                                                case 1:
                                                                    vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex1;
                                                                    break;
                                                                case 2:
                                                                    vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex2;
                                                                    break;
                                                                case 3:
                                                                    vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex3;
                                                                    break;
                                                                default:
                                                                    vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertexsExtended[i - 4];
                                                                    break;
                                                            }
                                                            Vector3 pos = Vector3.TransformCoordinate(ch.ar_VertexGeometryInfos[vertexIndex].vPos_XXX, ch.frame.CombinedTransformationMatrix);

                                                            float sideLength = (pos.X - polyMassCenter.X) * (pos.X - polyMassCenter.X) + (pos.Y - polyMassCenter.Y) * (pos.Y - polyMassCenter.Y) + (pos.Z - polyMassCenter.Z) * (pos.Z - polyMassCenter.Z);

                                                            if (sideLength > radius)
                                                            {
                                                                radius = sideLength;
                                                            }
                                                        }
                                                        radius = (float)Math.Sqrt(radius);

                                                        ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile = new Polygon.GeoProfile();
                                                        ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.vMassCenter = polyMassCenter;
                                                        ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.radius = radius;
                                                    }
                                                    else
                                                    {
                                                        polyMassCenter = ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.vMassCenter;
                                                        radius = ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.radius;
                                                    }

                                                    // This finds the point on the world ray's line
                                                    // closest to the mass center by projecting the
                                                    // center's offset onto projDir. The division by
                                                    // Dot(projDir, projDir) equals 1 for the normalized
                                                    // direction.
                                                    Vector3 pp = polyMassCenter - projPt;
                                                    Vector3 proj = projPt + Vector3.Dot(pp, projDir) * projDir * (1f / Vector3.Dot(projDir, projDir));

                                                    Vector3 p2proj = polyMassCenter - proj;

                                                    // A cheap cull before the exact test: the polygon is
                                                    // tested only if its center lies within its radius
                                                    // plus the scaled snap range of the line. For
                                                    // example, radius 1.41, snapRange 0.5 and distance 3
                                                    // give 1.91 < 3, so the polygon is skipped in pass
                                                    // one but tested in pass two (1.41 + 50 > 3). The
                                                    // line is unbounded, so polygons behind projPt can
                                                    // pass.
                                                    if (radius + snapRangeScale * snapRange > p2proj.Length())
                                                    {
                                                        int interceptedPolyFaceIndex;
                                                        int rayIntersetFaceIndex;
                                                        float minimizedInterceptedDistance = float.MaxValue;
                                                        float maxBaryV, maxBaryW;
                                                        // The exact test runs in local space with the local
                                                        // ray, and snapRangeScale is passed through.
                                                        // minimizedInterceptedDistance starts at
                                                        // float.MaxValue for each polygon, so nothing is
                                                        // carried between polygons, and the hit point comes
                                                        // back in local coordinates.
                                                        bool isIntecepted = Util.GetPolygonRayIntersectInfo(
                                                            ch, tempPoly,
                                                            snapRangeScale, false, true, 0, 0, false, projPt_Troop, projDir_Troop, true,
                                                            ref minimizedInterceptedDistance, out rayIntersetFaceIndex, out interceptedPolyFaceIndex,
                                                            out maxBaryV, out maxBaryW, out Vector3 rayIntersetPoint);

                                                        if (isIntecepted)
                                                        {
                                                            // The hit point is converted back to world space, so
                                                            // the clipping, direction and distance checks all
                                                            // compare against the world ray.
                                                            rayIntersetPoint = Vector3.TransformCoordinate(rayIntersetPoint, ch.frame.CombinedTransformationMatrix);
                                                            // When clipping is requested, a hit outside the
                                                            // selected view's clipping planes is discarded.
                                                            if (!checkViewportClippingPlane || modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(
                                                                rayIntersetPoint))
                                                            {
                                                                // In forward-only mode the hit must lie strictly
                                                                // ahead of projPt, with a positive dot product; a
                                                                // hit exactly at projPt is rejected.
                                                                if (!porjDirectionOnly || Vector3.Dot(projDir, rayIntersetPoint - projPt) > 0)
                                                                {
                                                                    // The world-space hit point is recorded against the
                                                                    // polygon's index key in this call's hashtable for
                                                                    // the second phase to read.
                                                                    allPolys_Hashtable[tempPoly.polyIndexInArray] = rayIntersetPoint;
                                                                    // The point is also written to the polygon's
                                                                    // ScrPresentInfos entry. On this path the selection
                                                                    // phase reads it from the Hashtable instead, and no
                                                                    // face index is stored.
                                                                    ch.ar_PolygonScrPresentInfos[tempPoly.polyIndexInArray].rayIntersetPoint = rayIntersetPoint;
                                                                }
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (AbstractGraphicWindow.MultiThreadingDisabled || numAllPolys < 1)
                                        {
                                            // When multithreading is disabled, the same culling
                                            // and exact test run sequentially with no cancellation
                                            // check. Hits are marked with generalFlag1, and the
                                            // point and face index go into ScrPresentInfos.
                                            for (int iIndexOfInterceptedPoly = 0; iIndexOfInterceptedPoly < numAllPolys; iIndexOfInterceptedPoly++)
                                            {
                                                int index = allPolys[iIndexOfInterceptedPoly];

                                                Polygon tempPoly = (Polygon)ch.ar_Polys[index];
                                                if (excludedPolys != null && excludedPolys.Contains(tempPoly))
                                                {
                                                    continue;
                                                }
                                                // generalFlag was cleared for every candidate just
                                                // above, so this guard lets each polygon be tested
                                                // at most once per call.
                                                if (!tempPoly.generalFlag)
                                                {
                                                    tempPoly.generalFlag = true;
                                                    if (!tempPoly.hidden)
                                                    {
                                                        Vector3 polyMassCenter = Vector3.Zero;
                                                        float radius = float.MinValue;
                                                        // The same cached world-space bounding profile as in
                                                        // the multithreaded loop, computed the same way on
                                                        // first use.
                                                        if (ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile == null)
                                                        {
                                                            for (int i = 0; i < ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX; i++)
                                                            {
                                                                int vertexIndex;
                                                                switch (i)
                                                                {
                                                                    case 0:
                                                                        vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex0;
                                                                        break;
                                                                    case 1:
                                                                        vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex1;
                                                                        break;
                                                                    case 2:
                                                                        vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex2;
                                                                        break;
                                                                    case 3:
                                                                        vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex3;
                                                                        break;
                                                                    default:
                                                                        vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertexsExtended[i - 4];
                                                                        break;
                                                                }
                                                                polyMassCenter = polyMassCenter + Vector3.TransformCoordinate(ch.ar_VertexGeometryInfos[vertexIndex].vPos_XXX, ch.frame.CombinedTransformationMatrix);
                                                            }
                                                            polyMassCenter = (1f / ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX) * polyMassCenter;

                                                            for (int i = 0; i < ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX; i++)
                                                            {
                                                                int vertexIndex;
                                                                switch (i)
                                                                {
                                                                    case 0:
                                                                        vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex0;
                                                                        break;
                                                                    case 1:
                                                                        vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex1;
                                                                        break;
                                                                    case 2:
                                                                        vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex2;
                                                                        break;
                                                                    case 3:
                                                                        vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex3;
                                                                        break;
                                                                    default:
                                                                        vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertexsExtended[i - 4];
                                                                        break;
                                                                }
                                                                Vector3 pos = Vector3.TransformCoordinate(ch.ar_VertexGeometryInfos[vertexIndex].vPos_XXX, ch.frame.CombinedTransformationMatrix);

                                                                float sideLength = (pos.X - polyMassCenter.X) * (pos.X - polyMassCenter.X) + (pos.Y - polyMassCenter.Y) * (pos.Y - polyMassCenter.Y) + (pos.Z - polyMassCenter.Z) * (pos.Z - polyMassCenter.Z);

                                                                if (sideLength > radius)
                                                                {
                                                                    radius = sideLength;
                                                                }
                                                            }
                                                            radius = (float)Math.Sqrt(radius);

                                                            ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile = new Polygon.GeoProfile();
                                                            ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.vMassCenter = polyMassCenter;
                                                            ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.radius = radius;
                                                        }
                                                        else
                                                        {
                                                            polyMassCenter = ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.vMassCenter;
                                                            radius = ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.radius;
                                                        }

                                                        Vector3 pp = polyMassCenter - projPt;
                                                        Vector3 proj = projPt + Vector3.Dot(pp, projDir) * projDir * (1f / Vector3.Dot(projDir, projDir));

                                                        Vector3 p2proj = polyMassCenter - proj;

                                                        // The same cull margin as in the other paths, using
                                                        // this pass's snapRangeScale.
                                                        if (radius + snapRangeScale * snapRange > p2proj.Length())
                                                        {
                                                            int interceptedPolyFaceIndex;
                                                            int rayIntersetFaceIndex;
                                                            float maxBaryV, maxBaryW;
                                                            float minimizedInterceptedDistance = float.MaxValue;
                                                            bool isIntecepted = Util.GetPolygonRayIntersectInfo(
                                                                ch, tempPoly,
                                                                snapRangeScale, false, true, 0, 0, false, projPt_Troop, projDir_Troop, true,
                                                                ref minimizedInterceptedDistance, out rayIntersetFaceIndex, out interceptedPolyFaceIndex, out maxBaryV, out maxBaryW,
                                                                out Vector3 rayIntersetPoint);

                                                            if (isIntecepted)
                                                            {
                                                                rayIntersetPoint = Vector3.TransformCoordinate(rayIntersetPoint, ch.frame.CombinedTransformationMatrix);
                                                                if (!checkViewportClippingPlane || modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(
                                                                    rayIntersetPoint))
                                                                {
                                                                    if (!porjDirectionOnly || Vector3.Dot(projDir, rayIntersetPoint - projPt) > 0)
                                                                    {
                                                                        // generalFlag1 marks the hit for the selection
                                                                        // phase, which reads the point back from
                                                                        // ScrPresentInfos. The face index is stored as well
                                                                        // but is not read in this method.
                                                                        tempPoly.generalFlag1 = true;
                                                                        ch.ar_PolygonScrPresentInfos[tempPoly.polyIndexInArray].rayIntersetPoint = rayIntersetPoint;
                                                                        ch.ar_PolygonScrPresentInfos[tempPoly.polyIndexInArray].rayIntersetFaceIndex = rayIntersetFaceIndex;
                                                                    }
                                                                }
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Partitioner.Create splits 0 to numAllPolys into
                                            // contiguous ranges that are processed concurrently.
                                            // After deduplication each index falls in exactly one
                                            // range, so a polygon's flags, geoProfile and
                                            // ScrPresentInfos entry are written by a single
                                            // worker. Parallel.ForEach returns only after all
                                            // ranges finish, so the selection phase sees every
                                            // mark.
                                            Parallel.ForEach(Partitioner.Create(0, numAllPolys), (range, loopState) =>
                                            {
                                                for (int iIndexOfInterceptedPoly = range.Item1; iIndexOfInterceptedPoly < range.Item2; iIndexOfInterceptedPoly++)
                                                {
                                                    int index = allPolys[iIndexOfInterceptedPoly];

                                                    Polygon tempPoly = (Polygon)ch.ar_Polys[index];
                                                    if (excludedPolys != null && excludedPolys.Contains(tempPoly))
                                                    {
                                                        // Inside the range loop, continue moves on to the
                                                        // next index in this worker's range.
                                                        continue;
                                                    }
                                                    // The same once-per-call guard as the sequential
                                                    // path, based on generalFlag cleared before testing.
                                                    if (!tempPoly.generalFlag)
                                                    {
                                                        tempPoly.generalFlag = true;
                                                        if (!tempPoly.hidden)
                                                        {
                                                            Vector3 polyMassCenter = Vector3.Zero;
                                                            float radius = float.MinValue;
                                                            // The same lazily cached bounding profile; each
                                                            // worker fills it only for polygons in its own
                                                            // range.
                                                            if (ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile == null)
                                                            {
                                                                for (int i = 0; i < ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX; i++)
                                                                {
                                                                    int vertexIndex;
                                                                    switch (i)
                                                                    {
                                                                        case 0:
                                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex0;
                                                                            break;
                                                                        case 1:
                                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex1;
                                                                            break;
                                                                        case 2:
                                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex2;
                                                                            break;
                                                                        case 3:
                                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex3;
                                                                            break;
                                                                        default:
                                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertexsExtended[i - 4];
                                                                            break;
                                                                    }
                                                                    polyMassCenter = polyMassCenter + Vector3.TransformCoordinate(ch.ar_VertexGeometryInfos[vertexIndex].vPos_XXX, ch.frame.CombinedTransformationMatrix);
                                                                }
                                                                polyMassCenter = (1f / ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX) * polyMassCenter;

                                                                for (int i = 0; i < ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX; i++)
                                                                {
                                                                    int vertexIndex;
                                                                    switch (i)
                                                                    {
                                                                        case 0:
                                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex0;
                                                                            break;
                                                                        case 1:
                                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex1;
                                                                            break;
                                                                        case 2:
                                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex2;
                                                                            break;
                                                                        case 3:
                                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex3;
                                                                            break;
                                                                        default:
                                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertexsExtended[i - 4];
                                                                            break;
                                                                    }
                                                                    Vector3 pos = Vector3.TransformCoordinate(ch.ar_VertexGeometryInfos[vertexIndex].vPos_XXX, ch.frame.CombinedTransformationMatrix);

                                                                    float sideLength = (pos.X - polyMassCenter.X) * (pos.X - polyMassCenter.X) + (pos.Y - polyMassCenter.Y) * (pos.Y - polyMassCenter.Y) + (pos.Z - polyMassCenter.Z) * (pos.Z - polyMassCenter.Z);

                                                                    if (sideLength > radius)
                                                                    {
                                                                        radius = sideLength;
                                                                    }
                                                                }
                                                                radius = (float)Math.Sqrt(radius);

                                                                ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile = new Polygon.GeoProfile();
                                                                ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.vMassCenter = polyMassCenter;
                                                                ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.radius = radius;
                                                            }
                                                            else
                                                            {
                                                                polyMassCenter = ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.vMassCenter;
                                                                radius = ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.radius;
                                                            }

                                                            Vector3 pp = polyMassCenter - projPt;
                                                            Vector3 proj = projPt + Vector3.Dot(pp, projDir) * projDir * (1f / Vector3.Dot(projDir, projDir));

                                                            Vector3 p2proj = polyMassCenter - proj;

                                                            // The same cull margin, the same local-space exact
                                                            // test and the same world-space checks as the
                                                            // sequential path.
                                                            if (radius + snapRangeScale * snapRange > p2proj.Length())
                                                            {
                                                                int interceptedPolyFaceIndex;
                                                                int rayIntersetFaceIndex;
                                                                float maxBaryV, maxBaryW;
                                                                float minimizedInterceptedDistance = float.MaxValue;
                                                                bool isIntecepted = Util.GetPolygonRayIntersectInfo(
                                                                    ch, tempPoly,
                                                                    snapRangeScale, false, true, 0, 0, false, projPt_Troop, projDir_Troop, true,
                                                                    ref minimizedInterceptedDistance, out rayIntersetFaceIndex, out interceptedPolyFaceIndex, out maxBaryV, out maxBaryW,
                                                                    out Vector3 rayIntersetPoint);

                                                                if (isIntecepted)
                                                                {
                                                                    rayIntersetPoint = Vector3.TransformCoordinate(rayIntersetPoint, ch.frame.CombinedTransformationMatrix);
                                                                    if (!checkViewportClippingPlane || modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(
                                                                        rayIntersetPoint))
                                                                    {
                                                                        if (!porjDirectionOnly || Vector3.Dot(projDir, rayIntersetPoint - projPt) > 0)
                                                                        {
                                                                            // The hit is marked exactly as in the sequential
                                                                            // path, with the point and face index recorded.
                                                                            tempPoly.generalFlag1 = true;
                                                                            ch.ar_PolygonScrPresentInfos[tempPoly.polyIndexInArray].rayIntersetPoint = rayIntersetPoint;
                                                                            ch.ar_PolygonScrPresentInfos[tempPoly.polyIndexInArray].rayIntersetFaceIndex = rayIntersetFaceIndex;
                                                                        }
                                                                    }
                                                                }

                                                            }
                                                        }
                                                    }
                                                }
                                            });
                                        }

                                        if (interceptedPoly_InCh != null)
                                        {
                                            interceptedPoly = interceptedPoly_InCh;
                                            interceptedPt = interceptedPt_InCh;
                                        }
                                    }
                                }
                            }
                            else if (excludedPolys != null)
                            {
                                // 基于包围盒回退
                                foreach (Polygon tempPoly in ch.ar_Polys)
                                {
                                    // The brute-force path is used only when the component has no
                                    // usable cell container and the caller passed an exclusion
                                    // list. generalFlag1 is cleared on every polygon first, so the
                                    // selection phase sees only this call's hits. With neither a
                                    // container nor an exclusion list, the component is not tested
                                    // at all.
                                    tempPoly.generalFlag1 = false;
                                }

                                // An empty polygon array takes the sequential path, where the loop
                                // runs zero times.
                                if (AbstractGraphicWindow.MultiThreadingDisabled || ch.ar_Polys.Length < 1)
                                {
                                    for (int i = 0; i < ch.ar_Polys.Length; i++)
                                    {
                                        Polygon tempPoly = (Polygon)ch.ar_Polys[i];
                                        // Hidden polygons are skipped before the exclusion check.
                                        if (tempPoly.hidden)
                                        {
                                            continue;
                                        }

                                        if (excludedPolys == null || !excludedPolys.Contains(tempPoly))
                                        {

                                            Vector3 polyMassCenter = Vector3.Zero;
                                            float radius = float.MinValue;
                                            // The same cached world-space bounding profile as the
                                            // cell-based paths, computed here for any polygon that
                                            // lacks one.
                                            if (ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile == null)
                                            {
                                                for (int j = 0; j < ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX; j++)
                                                {
                                                    int vertexIndex;
                                                    switch (j)
                                                    {
                                                        case 0:
                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex0;
                                                            break;
                                                        case 1:
                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex1;
                                                            break;
                                                        case 2:
                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex2;
                                                            break;
                                                        case 3:
                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex3;
                                                            break;
                                                        default:
                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertexsExtended[j - 4];
                                                            break;
                                                    }
                                                    polyMassCenter = polyMassCenter + Vector3.TransformCoordinate(ch.ar_VertexGeometryInfos[vertexIndex].vPos_XXX, ch.frame.CombinedTransformationMatrix);
                                                }
                                                polyMassCenter = (1f / ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX) * polyMassCenter;

                                                for (int j = 0; j < ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX; j++)
                                                {
                                                    int vertexIndex;
                                                    switch (j)
                                                    {
                                                        case 0:
                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex0;
                                                            break;
                                                        case 1:
                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex1;
                                                            break;
                                                        case 2:
                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex2;
                                                            break;
                                                        case 3:
                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex3;
                                                            break;
                                                        default:
                                                            vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertexsExtended[j - 4];
                                                            break;
                                                    }
                                                    Vector3 pos = Vector3.TransformCoordinate(ch.ar_VertexGeometryInfos[vertexIndex].vPos_XXX, ch.frame.CombinedTransformationMatrix);

                                                    float sideLength = (pos.X - polyMassCenter.X) * (pos.X - polyMassCenter.X) + (pos.Y - polyMassCenter.Y) * (pos.Y - polyMassCenter.Y) + (pos.Z - polyMassCenter.Z) * (pos.Z - polyMassCenter.Z);

                                                    if (sideLength > radius)
                                                    {
                                                        radius = sideLength;
                                                    }
                                                }
                                                radius = (float)Math.Sqrt(radius);

                                                ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile = new Polygon.GeoProfile();
                                                ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.vMassCenter = polyMassCenter;
                                                ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.radius = radius;
                                            }
                                            else
                                            {
                                                polyMassCenter = ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.vMassCenter;
                                                radius = ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.radius;
                                            }

                                            Vector3 pp = polyMassCenter - projPt;
                                            Vector3 proj = projPt + Vector3.Dot(pp, projDir) * projDir * (1f / Vector3.Dot(projDir, projDir));

                                            Vector3 p2proj = polyMassCenter - proj;

                                            // The same cull test: the polygon's radius plus the
                                            // scaled snap range against the center's distance from
                                            // the ray line.
                                            if (radius + snapRangeScale * snapRange > p2proj.Length())
                                            {
                                                int interceptedPolyFaceIndex;
                                                int rayIntersetFaceIndex;
                                                float minimizedInterceptedDistance = float.MaxValue;
                                                float maxBaryV, maxBaryW;
                                                bool isIntecepted = Util.GetPolygonRayIntersectInfo(
                                                    ch, tempPoly,
                                                    snapRangeScale, false, true, 0, 0, false, projPt_Troop, projDir_Troop, true,
                                                    ref minimizedInterceptedDistance, out rayIntersetFaceIndex, out interceptedPolyFaceIndex, out maxBaryV, out maxBaryW,
                                                    out Vector3 rayIntersetPoint);

                                                if (isIntecepted)
                                                {
                                                    rayIntersetPoint = Vector3.TransformCoordinate(rayIntersetPoint, ch.frame.CombinedTransformationMatrix);
                                                    if (!checkViewportClippingPlane || modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(
                                                        rayIntersetPoint))
                                                    {
                                                        if (!porjDirectionOnly || Vector3.Dot(projDir, rayIntersetPoint - projPt) > 0)
                                                        {
                                                            // The hit is marked like the cell-based paths, with
                                                            // the point but no face index.
                                                            tempPoly.generalFlag1 = true;
                                                            ch.ar_PolygonScrPresentInfos[tempPoly.polyIndexInArray].rayIntersetPoint = rayIntersetPoint;
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Every polygon index of the component is split into
                                    // contiguous ranges, each visited by one worker. There is no
                                    // generalFlag guard on this path.
                                    Parallel.ForEach(Partitioner.Create(0, ch.ar_Polys.Length), (range, loopState) =>
                                    {
                                        for (int i = range.Item1; i < range.Item2; i++)
                                        {
                                            Polygon tempPoly = (Polygon)ch.ar_Polys[i];
                                            if (tempPoly.hidden)
                                                continue;

                                            if (excludedPolys == null || !excludedPolys.Contains(tempPoly))
                                            {

                                                Vector3 polyMassCenter = Vector3.Zero;
                                                float radius = float.MinValue;
                                                // The profile is computed or reused exactly as in
                                                // the sequential brute-force loop.
                                                if (ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile == null)
                                                {
                                                    for (int j = 0; j < ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX; j++)
                                                    {
                                                        int vertexIndex;
                                                        switch (j)
                                                        {
                                                            case 0:
                                                                vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex0;
                                                                break;
                                                            case 1:
                                                                vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex1;
                                                                break;
                                                            case 2:
                                                                vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex2;
                                                                break;
                                                            case 3:
                                                                vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex3;
                                                                break;
                                                            default:
                                                                vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertexsExtended[j - 4];
                                                                break;
                                                        }
                                                        polyMassCenter = polyMassCenter + Vector3.TransformCoordinate(ch.ar_VertexGeometryInfos[vertexIndex].vPos_XXX, ch.frame.CombinedTransformationMatrix);
                                                    }
                                                    polyMassCenter = (1f / ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX) * polyMassCenter;

                                                    for (int j = 0; j < ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].numVertexs_XXX; j++)
                                                    {
                                                        int vertexIndex;
                                                        switch (j)
                                                        {
                                                            case 0:
                                                                vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex0;
                                                                break;
                                                            case 1:
                                                                vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex1;
                                                                break;
                                                            case 2:
                                                                vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex2;
                                                                break;
                                                            case 3:
                                                                vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertex3;
                                                                break;
                                                            default:
                                                                vertexIndex = ch.ar_PolyVertexInfos[tempPoly.polyIndexInArray].vertexsExtended[j - 4];
                                                                break;
                                                        }
                                                        Vector3 pos = Vector3.TransformCoordinate(ch.ar_VertexGeometryInfos[vertexIndex].vPos_XXX, ch.frame.CombinedTransformationMatrix);

                                                        float sideLength = (pos.X - polyMassCenter.X) * (pos.X - polyMassCenter.X) + (pos.Y - polyMassCenter.Y) * (pos.Y - polyMassCenter.Y) + (pos.Z - polyMassCenter.Z) * (pos.Z - polyMassCenter.Z);

                                                        if (sideLength > radius)
                                                        {
                                                            radius = sideLength;
                                                        }
                                                    }
                                                    radius = (float)Math.Sqrt(radius);

                                                    ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile = new Polygon.GeoProfile();
                                                    ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.vMassCenter = polyMassCenter;
                                                    ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.radius = radius;
                                                }
                                                else
                                                {
                                                    polyMassCenter = ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.vMassCenter;
                                                    radius = ch.ar_PolygonModelingAidInfos[tempPoly.polyIndexInArray].geoProfile.radius;
                                                }

                                                Vector3 pp = polyMassCenter - projPt;
                                                Vector3 proj = projPt + Vector3.Dot(pp, projDir) * projDir * (1f / Vector3.Dot(projDir, projDir));

                                                Vector3 p2proj = polyMassCenter - proj;

                                                // The same cull, exact test, clipping check and
                                                // direction check as the other paths.
                                                if (radius + snapRangeScale * snapRange > p2proj.Length())
                                                {
                                                    int interceptedPolyFaceIndex;
                                                    int rayIntersetFaceIndex;
                                                    float minimizedInterceptedDistance = float.MaxValue;
                                                    float maxBaryV, maxBaryW;
                                                    bool isIntecepted = Util.GetPolygonRayIntersectInfo(
                                                         ch, tempPoly,
                                                         snapRangeScale, false, true, 0, 0, false, projPt_Troop, projDir_Troop, true,
                                                         ref minimizedInterceptedDistance, out rayIntersetFaceIndex, out interceptedPolyFaceIndex, out maxBaryV, out maxBaryW,
                                                         out Vector3 rayIntersetPoint);

                                                    if (isIntecepted)
                                                    {
                                                        rayIntersetPoint = Vector3.TransformCoordinate(rayIntersetPoint, ch.frame.CombinedTransformationMatrix);
                                                        if (!checkViewportClippingPlane || modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(
                                                            rayIntersetPoint))
                                                        {
                                                            if (!porjDirectionOnly || Vector3.Dot(projDir, rayIntersetPoint - projPt) > 0)
                                                            {
                                                                // Each worker marks only polygons in its own range.
                                                                tempPoly.generalFlag1 = true;
                                                                ch.ar_PolygonScrPresentInfos[tempPoly.polyIndexInArray].rayIntersetPoint = rayIntersetPoint;
                                                            }
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    });
                                }

                                if (interceptedPoly_InCh != null)
                                {
                                    interceptedPoly = interceptedPoly_InCh;
                                    interceptedPt = interceptedPt_InCh;
                                }
                            }

                            // These are stored at the same index as this component's validChList
                            // entry. allPolys is null on the brute-force path or when retrieval
                            // returned null. The Hashtable is null unless the multithreaded cell
                            // path ran.
                            allPolysArray.Add(allPolys);
                            filteredPolyHashtables.Add(allPolys_Hashtable);


                        }
                    }


                    // The selection phase walks the tested components in order and picks the hit
                    // nearest to projPt across all of them by world distance. It appends every hit
                    // to the optional lists and, when asked, sorts hits into forward (L) and
                    // backward (R).
                    for (int iCh = 0; iCh < validChList.Count; iCh++)
                    {
                        Component ch = (Component)validChList[iCh];
                        int[] allPolys = (int[])allPolysArray[iCh];
                        Hashtable allPolys_Hashtable = (Hashtable)filteredPolyHashtables[iCh];

                        // On the cell path, only the deduplicated candidates are checked.
                        if (allPolys != null)
                        {
                            foreach (int i in allPolys)
                            {
                                Polygon interceptedPoly_InCh = (Polygon)ch.ar_Polys[i];
                                bool isIntecepted;
                                if (allPolys_Hashtable != null)
                                {
                                    // A hit key holds its world-space point; others hold false.
                                    isIntecepted = allPolys_Hashtable[i] is Vector3;
                                }
                                else
                                {
                                    // Otherwise generalFlag1 decides. It was cleared for every
                                    // candidate earlier in this call, so it reflects only this
                                    // call's hits.
                                    isIntecepted = interceptedPoly_InCh.generalFlag1;
                                }

                                if (isIntecepted)
                                {
                                    // The point comes from whichever store the testing phase used;
                                    // the cast unboxes the Vector3 held in the Hashtable.
                                    Vector3 rayIntersetPoint = allPolys_Hashtable != null ? (Vector3)allPolys_Hashtable[i] : ch.ar_PolygonScrPresentInfos[interceptedPoly_InCh.polyIndexInArray].rayIntersetPoint;
                                    pt = rayIntersetPoint - projPt;
                                    float snapLength = pt.Length();
                                    // Only a strictly shorter distance replaces the current best,
                                    // so among equal distances the first component and index
                                    // reached wins. For example, hits at 4 and then 2.5 units
                                    // leave the 2.5 one selected.
                                    if (snapLength < lastMinLengthFromProjPt)
                                    {
                                        lastMinLengthFromProjPt = snapLength;
                                        interceptedPoly = interceptedPoly_InCh;
                                        interceptedPt = rayIntersetPoint;
                                    }
                                    // Every hit is appended, not just the nearest, in the order
                                    // components and candidates are walked.
                                    if (interceptedPolys != null)
                                    {
                                        interceptedPolys.Add(interceptedPoly_InCh);
                                        interceptedPoints.Add(rayIntersetPoint);
                                    }
                                    if (bothDirPtsNeeded)
                                    {
                                        pt = rayIntersetPoint - projPt;
                                        float length = pt.Length();
                                        // The sign of the dot product picks the side. A positive
                                        // value means ahead of projPt (L); zero or negative goes
                                        // to R. For example, with projDir (0,0,1) and projPt at
                                        // the origin, a hit at (0,0,-2) goes to R with length 2.
                                        if (Vector3.Dot(projDir, rayIntersetPoint - projPt) > 0)
                                        {
                                            // The ReferenceVector3 is created on the first hit of
                                            // its side, and its v is then kept at the nearest hit.
                                            // Because the length starts at float.MaxValue, the
                                            // first hit always sets it.
                                            if (interceptedPt_L == null)
                                            {
                                                interceptedPt_L = new ReferenceVector3(rayIntersetPoint);
                                            }
                                            if (minLength_L > length)
                                            {
                                                interceptedPt_L.v = rayIntersetPoint;
                                                minLength_L = length;
                                            }
                                        }
                                        else
                                        {
                                            if (interceptedPt_R == null)
                                            {
                                                interceptedPt_R = new ReferenceVector3(rayIntersetPoint);
                                            }
                                            if (minLength_R > length)
                                            {
                                                interceptedPt_R.v = rayIntersetPoint;
                                                minLength_R = length;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (ch.polygonCubicCellContainer != null && !ch.polygonCubicCellContainer.isEmpty)
                        {
                            // 世界空间射线转化到troop空间
                            var projPt_Troop = Vector3.TransformCoordinate(projPt, Matrix.Invert(ch.frame.CombinedTransformationMatrix));
                            // This branch is reached when RetrieveObjects_New returned null for a
                            // non-empty container. The cells are fetched again through
                            // RetrieveObjects, and each polygon's generalFlag1 is read as it
                            // currently stands. A polygon listed in several cells is compared and
                            // appended once per cell, and the L and R results are not updated
                            // here.
                            var projDir_Troop = My3DUtil.NormalizeVector3(Vector3.TransformNormal(projDir, Matrix.Invert(ch.frame.CombinedTransformationMatrix)));

                            // 是否已有几何区能检索
                            ArrayList rayIntersectedCellsPolysArray = ch.polygonCubicCellContainer.RetrieveObjects(projPt_Troop, projDir_Troop);
                            foreach (int[] polysEachCell in rayIntersectedCellsPolysArray)
                            {
                                if (polysEachCell != null)
                                {
                                    foreach (int index in polysEachCell)
                                    {
                                        Polygon tempPoly = (Polygon)ch.ar_Polys[index];
                                        if (tempPoly.generalFlag1)
                                        {
                                            Vector3 rayIntersetPoint = ch.ar_PolygonScrPresentInfos[tempPoly.polyIndexInArray].rayIntersetPoint;
                                            pt = rayIntersetPoint - projPt;
                                            float snapLength = pt.Length();
                                            if (snapLength < lastMinLengthFromProjPt)
                                            {
                                                lastMinLengthFromProjPt = snapLength;
                                                interceptedPoly = tempPoly;
                                                interceptedPt = rayIntersetPoint;
                                            }
                                            if (interceptedPolys != null)
                                            {
                                                interceptedPolys.Add(tempPoly);
                                                interceptedPoints.Add(rayIntersetPoint);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (excludedPolys != null)
                        {
                            // Brute-force results: generalFlag1, cleared and set earlier in this
                            // call, marks each hit. The L and R results are not updated on this
                            // branch either.
                            foreach (Polygon tempPoly in ch.ar_Polys)
                            {
                                if (tempPoly.generalFlag1)
                                {
                                    Vector3 rayIntersetPoint = ch.ar_PolygonScrPresentInfos[tempPoly.polyIndexInArray].rayIntersetPoint;
                                    pt = rayIntersetPoint - projPt;
                                    float snapLength = pt.Length();
                                    if (snapLength < lastMinLengthFromProjPt)
                                    {
                                        lastMinLengthFromProjPt = snapLength;
                                        interceptedPoly = tempPoly;
                                        interceptedPt = rayIntersetPoint;
                                    }
                                    if (interceptedPolys != null)
                                    {
                                        interceptedPolys.Add(tempPoly);
                                        interceptedPoints.Add(rayIntersetPoint);
                                    }
                                }
                            }
                        }
                    }

                    // The search stops after the first pass that found a polygon, so a hit from
                    // the plain snap range is never replaced by the widened pass.
                    if (interceptedPoly != null)
                    {
                        break;
                    }
                }
                }


                // Pulls the chosen point back toward projPt by RetopoOffset, on both the Embree
                // and fallback paths. For example, projPt (0,0,0), a hit at (0,0,10) and offset
                // 0.5 give direction (0,0,1) and a result of (0,0,9.5); a negative offset pushes
                // the point further away. Only interceptedPt moves: the L and R points, their
                // lengths and the appended lists keep the raw hits.
                if (retopo_offsetHasAdded && interceptedPoly != null)
                {
                    var dir = My3DUtil.NormalizeVector3(interceptedPt - projPt);
                    interceptedPt = interceptedPt - Character.RetopoOffset * dir;
                }

            }
        }

    }
}
