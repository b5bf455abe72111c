/*
 * Reorders a polygon's vertex and edge lists so that fanning triangles from vertex 0 gives the
 * most even split. It can also splice new vertices and edges into a polygon after one of its edges
 * is split. OptimizePolyTriangleFace tries each vertex as the fan start. For each start it counts
 * degenerate triangles, detects fans whose triangle normals flip, and measures how unequal the
 * triangle areas are. Polygons with more than four edges go to a variant that can score the starts
 * in parallel. Both variants then pick a start the same way and rotate the vertex and edge arrays
 * together so that start becomes index 0.
 */
using System;


using System.Collections;

using System.IO;

using System.Windows.Forms;




using System.Management;


using SlimDX;



using LanlaNor;


using System.Threading.Tasks;
using System.Collections.Concurrent;



using System.Drawing.Drawing2D;


using System.Security;
using System.Security.Permissions;

using System.Security.Cryptography;

using System.Linq;





namespace LanlaNor.AnimationDesign
{
	public partial class Util
    {
		/// <summary>
		/// Returns true only when the vertex and edge lists were rotated. The out flags describe
		/// the fan from the current vertex 0 as it was before any rotation. hasConcavePt is
		/// reported only and never affects the choice of start.
		/// </summary>
		public static bool OptimizePolyTriangleFace(
			Polygon poly,
			bool mustNoEmptyFace,
			bool checkingOverlappingOnly,
			bool makeSureNoConcavePt,
			out bool currentPolysHasOverlappedFaces,
			out bool currentPolysHasEmptyFaces,
			out bool hasConcavePt
		)
        {
			// The out parameters must be set before any return, including the early null or
			// detached-polygon exit below.
			currentPolysHasOverlappedFaces = false;
			currentPolysHasEmptyFaces = false;
			hasConcavePt = false;

			if (poly == null || !poly.ContainedInComponent())
            {
				return false;
            }

			// Quads, triangles and overlap-only checks stay on this single-threaded path. Larger
			// polygons are scored by the parallel variant, which uses the same rules.
			if (!checkingOverlappingOnly && poly.NumPolyEdges_XXX() > 4)//Only for quad!
			{
				return OptimizePolyTriangleFace_MultiThreaded(poly, mustNoEmptyFace, checkingOverlappingOnly, makeSureNoConcavePt, 
					out currentPolysHasOverlappedFaces, out currentPolysHasEmptyFaces, out hasConcavePt);

			}
			currentPolysHasOverlappedFaces = false;
			currentPolysHasEmptyFaces = false;
            // Two candidates are tracked: the start with the fewest degenerate triangles, and the
            // start with the highest min/max area ratio. Both only consider starts whose fan has
            // no flipped normals.
            int minEmptyFaces = int.MaxValue;
            int minEmptyFacesPolyIdx = -1;


            // float.MinValue is the start value, so the first start without flipped normals always
            // becomes the best-ratio candidate, even with a ratio of 0.
            float bestRefPolyArearRate = float.MinValue;
            int bestRefPolyArearRateIdx = -1;
            int bestRefPolyArearRateEmptyFaces = 0;
            bool noEmptyFaceWhenBestArearRate = false;
            // The collinearity tolerance scales with the polygon's bounding radius, so the test
            // for an empty triangle is relative to the polygon's size.
            float snapRange = My3DUtil.GetSnapRange_Fine(poly.GetBoundingRadius());
            float dotRange = My3DUtil.SnapRangeAngleDot;

            BaseVertex[] poly_vertices = poly.GetVertexArray();
			Vector3 normalPreCheck = Vector3.Zero;
			// Walks the vertices and takes the corner normal cross(prev - cur, next - cur) at each
			// one. A sign flip against the previous corner's normal marks a concave point. The
			// first corner compares against Vector3.Zero, giving a dot of 0, so it never triggers.
			if (makeSureNoConcavePt && !hasConcavePt)
            {
				for (int i = 0; i < poly_vertices.Length; i++)
				{
					// Adding Length before subtracting 1 keeps the index non-negative, so vertex 0
					// wraps to the last vertex.
					Vertex vp = (Vertex)poly_vertices[(poly_vertices.Length + i - 1) % poly_vertices.Length];
					Vertex v0 = (Vertex)poly_vertices[i];
					Vertex v1 = (Vertex)poly_vertices[(i + 1) % poly_vertices.Length];
					Vector3 v_p1 = vp.component.ar_VertexGeometryInfos[vp.vertexIndexInArray].vPos_XXX;
					Vector3 v_0 = v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX;
					Vector3 v_1 = v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
					Vector3 thisNormal = Vector3.Cross(v_p1 - v_0, v_1 - v_0);

					if (Vector3.Dot(thisNormal, normalPreCheck) < 0)
                    {
						hasConcavePt = true;
						break;
                    }
					else
                    {
						normalPreCheck = thisNormal;
					}
				}
			}


			// Triangles need no fan choice, so polygons with three or fewer vertices fall through
			// and return false unchanged.
			if (poly_vertices.Length > 3)
            {
				// Empty-triangle counts are kept per start index so the mustNoEmptyFace test can
				// look up the chosen start later.
				int[] poly_numEmptyFaces = new int[poly_vertices.Length];
				for (int i = 0; i < poly_vertices.Length; i++)
				{
                    // firstNormal actually holds the most recent non-zero normal, because it is
                    // overwritten after every accepted triangle. Each triangle is therefore
                    // checked against its predecessor in the fan.
                    Vector3 firstNormal = Vector3.Zero;
                    bool foundFirstNormal = false;
                    int numEmptyTriangles = 0;
                    float maxNear1Area = float.MinValue;
                    float minNear1Area = float.MaxValue;

                    bool foundOpposite = false;
					// A fan from start i of an n-vertex polygon has n - 2 triangles (i, i+j+1,
					// i+j+2). For example, with n = 5 and i = 3 they are (3,4,0), (3,0,1) and
					// (3,1,2).
					for (int j = 0; j < poly_vertices.Length-2; j++)
					{
						Vertex v0 = (Vertex)poly_vertices[i];
						Vertex v1 = (Vertex)poly_vertices[(j + 1 + i) % poly_vertices.Length];
						Vertex v2 = (Vertex)poly_vertices[(j + 2 + i) % poly_vertices.Length];
						Vector3 v_0 = v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX;
						Vector3 v_1 = v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
						Vector3 v_2 = v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX;
						// An empty triangle still takes part in min/max below. Its area stays 0
						// unless only overlap is checked, so any empty face pulls the ratio to 0.
						bool isEmptyTriangle = My3DUtil.IsThreePointsOnOneLineOrPoint(v_0, v_1, v_2, snapRange);

						float triangleArear = 0;
						Vector3 normal = Vector3.Zero;
                        float l0 = 0, l1 = 0, l2 = 0;
						Vector3 vec01 = v_1 - v_0;
						Vector3 vec02 = v_2 - v_0;
						Vector3 vec12 = v_2 - v_1;
						// In overlap-only mode the side lengths are skipped, because only normal
						// directions and 0-or-1 placeholder areas are needed.
						if (!checkingOverlappingOnly)
                        {
                            l0 = vec01.Length();
                            l1 = vec02.Length();
                            l2 = vec12.Length();
                        }
						// A zero cross product, for example from coincident points, gives a
						// triangle that neither sets nor breaks the normal chain, and its area
						// stays 0.
						normal = Vector3.Cross(vec01, vec02);
						if (normal != Vector3.Zero)
						{
							// The first non-zero normal is only recorded. Later ones are compared,
							// and a negative dot means the fan folds back over itself.
							if (!foundFirstNormal)
							{
                                foundFirstNormal = true;
							}
							else if (Vector3.Dot(normal, firstNormal) < 0)
							{
								//Found normal opposite with on preview checked triangles!
								foundOpposite = true;
                                break;
							}

							firstNormal = normal;

                            if (checkingOverlappingOnly)
                            {
                                triangleArear = 1;//Just replace, we will check later only if it has 1 or 0
                            }

                            else if (!isEmptyTriangle)
							{
								//l0 l1 l2 global geometric clockwise
								float proj = (l0 * l0 - l1 * l1 + l2 * l2) / (2 * l0);
                                // l0 = 0 divides by zero and gives NaN or Infinity. Forcing proj
                                // to 0 makes the area l0²·… collapse to 0.
                                if (float.IsNaN(proj) || float.IsInfinity(proj))
                                {
                                    proj = 0;
                                }
                                // proj is the signed projection of v1→v2 onto the line through v0
                                // and v1 (law of cosines), so l2² - proj² is the squared height.
                                // The result is (l0·h)², four times the squared area. Example:
                                // v0=(0,0,0), v1=(1,0,0), v2=(1,1,0) gives l0=1, l1=√2, l2=1,
                                // proj=0 and a value of 1 = (2·0.5)². Math.Max clips small
                                // negative values from float rounding.
                                triangleArear = Math.Max(0, l0 * l0 * (l2 * l2 - proj * proj));

							}
						}
                        if (isEmptyTriangle)
                        {
                            numEmptyTriangles++;
                        }
						if (maxNear1Area < triangleArear)
						{
							maxNear1Area = triangleArear;
						}
						if (minNear1Area > triangleArear)
                        {
                            minNear1Area = triangleArear;
						}
					}

                    
                    if (!foundOpposite)
					{
						//Only first checking face, no other could be first, as there are many opposite combination posible.
						if (minEmptyFaces > numEmptyTriangles)
						{
							minEmptyFaces = numEmptyTriangles;
							minEmptyFacesPolyIdx = i;
						}

						// A ratio of 1 means every fan triangle has the same squared area.
						// All-zero areas give 0/0 = NaN, which becomes 0 below, so such a start
						// ranks as worst.
						float rateRefPolyArearRate = minNear1Area / maxNear1Area;
						if (float.IsInfinity(rateRefPolyArearRate) || float.IsNaN(rateRefPolyArearRate))
						{
							rateRefPolyArearRate = 0;
						}

						// The strict comparisons here and for minEmptyFaces keep the lowest index
						// on ties, so the current start 0 wins when it is as good as the others.
						if (bestRefPolyArearRate < rateRefPolyArearRate)
						{
							bestRefPolyArearRate = rateRefPolyArearRate;
							bestRefPolyArearRateIdx = i;
							bestRefPolyArearRateEmptyFaces = numEmptyTriangles;
							noEmptyFaceWhenBestArearRate = numEmptyTriangles == 0;
						}
					}


					// The count is stored even for fans that broke early on a flipped normal. Such
					// a count covers only the triangles checked before the break.
					poly_numEmptyFaces[i] = numEmptyTriangles;

					// Start 0 is the polygon's current triangulation, so its result is what the
					// out flags report to the caller.
					if (i == 0)
                    {
                        currentPolysHasOverlappedFaces = foundOpposite;
                        currentPolysHasEmptyFaces = numEmptyTriangles > 0;
					}
                    // In a quad, starts 0 and 2 share the diagonal 0-2, and starts 1 and 3 share
                    // the diagonal 1-3, so two starts cover both choices. Overlap-only mode stops
                    // after start 0, which leaves assigningIdx at 0 or -1, so nothing is ever
                    // rotated.
                    if (
						((poly_vertices.Length == 4 && i == 1) || checkingOverlappingOnly)
					)
                    {
                        break;
                    }
				}
                // Priority: the best-ratio start if it has no empty faces, or if it ties the
                // minimum empty count. Otherwise the start with the fewest empty faces wins. If
                // every start flipped, minEmptyFaces stays int.MaxValue, which cannot equal 0, so
                // assigningIdx ends at -1.
                int assigningIdx = -1;
                if (noEmptyFaceWhenBestArearRate)
                {
                    assigningIdx = bestRefPolyArearRateIdx;
                }
                else if (bestRefPolyArearRateEmptyFaces == minEmptyFaces)
                {
					//If no best at Minimize Area Rate can also Minimize Triangle Empty Faces, then use it.
                    assigningIdx = bestRefPolyArearRateIdx;
                }
				else
				{
					//Must Minimize Triangle Empty Faces for first, ONLY THEN consider for Minimize Area Rate:
					assigningIdx = minEmptyFacesPolyIdx;
				}

                // Index 0 means the current order is already best, so the lists are not rewritten
                // and false is returned.
                if (assigningIdx != -1 && assigningIdx != 0)
				{
					// With mustNoEmptyFace set, a start that still has degenerate triangles is
					// rejected rather than applied.
					if (!mustNoEmptyFace || poly_numEmptyFaces[assigningIdx] == 0)
                    {
						ArrayList poly_newverts = new ArrayList();
                        ArrayList poly_newedges = new ArrayList();
						BaseEdge[] poly_edges = poly.GetEdgeArray();
						for (int i = 0; i < poly_vertices.Length; i++)
						{
							// The edges are rotated by the same offset as the vertices, so edge k
							// keeps joining the same pair of vertices after the shift. The edge
							// array is indexed modulo the vertex count, so it must be at least as
							// long as the vertex array.
							poly_newverts.Add(poly_vertices[(i + assigningIdx) % poly_vertices.Length]);
							poly_newedges.Add(poly_edges[(i + assigningIdx) % poly_vertices.Length]);
						}
						poly.AssignVertexs(poly_newverts);
						poly.AssignEdges(poly_newedges);
                        return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Computes the same per-start metrics into arrays, either sequentially or with
		/// Parallel.ForEach. It then chooses the start in one ordered pass, so tie-breaking matches
		/// the single-threaded version.
		/// </summary>
		private static bool OptimizePolyTriangleFace_MultiThreaded(
			Polygon poly,
			bool mustNoEmptyFace,
			bool checkingOverlappingOnly,
			bool makeSureNoConcavePt,
			out bool currentPolysHasOverlappedFaces,
			out bool currentPolysHasEmptyFaces,
			out bool hasConcavePt
		)
		{
			currentPolysHasOverlappedFaces = false;
			currentPolysHasEmptyFaces = false;
			hasConcavePt = false;

			if (poly != null && poly.ContainedInComponent())
			{
				int minEmptyFaces = int.MaxValue;
				int minEmptyFacesPolyIdx = -1;


				float bestRefPolyArearRate = float.MinValue;
				int bestRefPolyArearRateIdx = -1;
				int bestRefPolyArearRateEmptyFaces = 0;
				bool noEmptyFaceWhenBestArearRate = false;
				float polyBoundR = poly.GetBoundingRadius();
				float snapRange = My3DUtil.GetSnapRange_Fine(polyBoundR);
				float dotRange = My3DUtil.SnapRangeAngleDot;


				BaseVertex[] poly_vertices = poly.GetVertexArray();
				Vector3 normalPreCheck = Vector3.Zero;


				// This is the same sign-flip concavity scan as in OptimizePolyTriangleFace, and
				// its result is likewise only reported.
				if (makeSureNoConcavePt && !hasConcavePt)
				{
					for (int i = 0; i < poly_vertices.Length; i++)
					{
						Vertex vp = (Vertex)poly_vertices[(poly_vertices.Length + i - 1) % poly_vertices.Length];
						Vertex v0 = (Vertex)poly_vertices[i];
						Vertex v1 = (Vertex)poly_vertices[(i + 1) % poly_vertices.Length];
						Vector3 v_p1 = vp.component.ar_VertexGeometryInfos[vp.vertexIndexInArray].vPos_XXX;
						Vector3 v_0 = v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX;
						Vector3 v_1 = v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
						Vector3 thisNormal = Vector3.Cross(v_p1 - v_0, v_1 - v_0);

						if (Vector3.Dot(thisNormal, normalPreCheck) < 0)
						{
							hasConcavePt = true;
							break;
						}
						else
						{
							normalPreCheck = thisNormal;
						}
					}
				}


				if (poly_vertices.Length > 3)
				{
					int[] poly_numEmptyFaces = new int[poly_vertices.Length];
					// Each start index writes only its own slot in these three arrays, so parallel
					// workers share no mutable state and need no locking.
					bool[] poly_hasOppositeNormals = new bool[poly_vertices.Length];
					float[] poly_arearRate = new float[poly_vertices.Length];
					// Every start is scored here, even though the selection pass below may stop
					// early.
					if(AbstractGraphicWindow.MultiThreadingDisabled || poly_vertices.Length < 1)
                    {
						for (int i = 0; i < poly_vertices.Length; i++)
						{
							Vector3 firstNormal = Vector3.Zero;
							bool foundFirstNormal = false;
							int numEmptyTriangles = 0;
							float maxNear1Area = float.MinValue;
							float minNear1Area = float.MaxValue;

							bool foundOpposite = false;
							for (int j = 0; j < poly_vertices.Length - 2; j++)
							{
								Vertex v0 = (Vertex)poly_vertices[i];
								Vertex v1 = (Vertex)poly_vertices[(j + 1 + i) % poly_vertices.Length];
								Vertex v2 = (Vertex)poly_vertices[(j + 2 + i) % poly_vertices.Length];
								Vector3 v_0 = v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX;
								Vector3 v_1 = v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
								Vector3 v_2 = v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX;
								bool isEmptyTriangle = My3DUtil.IsThreePointsOnOneLineOrPoint(v_0, v_1, v_2, snapRange);
								float triangleArear = 0;
								Vector3 normal = Vector3.Zero;
								float l0 = 0, l1 = 0, l2 = 0;
								Vector3 vec01 = v_1 - v_0;
								Vector3 vec02 = v_2 - v_0;
								Vector3 vec12 = v_2 - v_1;
								if (!checkingOverlappingOnly)
								{
									l0 = vec01.Length();
									l1 = vec02.Length();
									l2 = vec12.Length();
								}
								normal = Vector3.Cross(vec01, vec02);
								if (normal != Vector3.Zero)
								{
									if (!foundFirstNormal)
									{
										foundFirstNormal = true;
									}
									else if (Vector3.Dot(normal, firstNormal) < 0)
									{
										foundOpposite = true;
										break;
									}
									firstNormal = normal;

									if (checkingOverlappingOnly)
									{
										triangleArear = 1;//Just replace, we will check later only if it has 1 or 0
									}
									else if (!isEmptyTriangle)
									{
										float proj = (l0 * l0 - l1 * l1 + l2 * l2) / (2 * l0);
										if (float.IsInfinity(proj) || float.IsNaN(proj))
										{
											proj = 0;
										}
										triangleArear = Math.Max(0, l0 * l0 * (l2 * l2 - proj * proj));
									}
								}
								if (isEmptyTriangle)
								{
									numEmptyTriangles++;
								}
								if (maxNear1Area < triangleArear)
								{
									maxNear1Area = triangleArear;
								}
								if (minNear1Area > triangleArear)
								{
									minNear1Area = triangleArear;
								}
							}
							poly_numEmptyFaces[i] = numEmptyTriangles;
							poly_hasOppositeNormals[i] = foundOpposite;
							// The ratio is forced to 0 for flipped fans. The selection pass skips
							// those fans anyway. A NaN from 0/0 is stored as is and cleaned up
							// during selection.
							poly_arearRate[i] = foundOpposite ? 0 : minNear1Area / maxNear1Area;
						}
					}
					else
					{
						// Partitioner.Create splits 0..n into contiguous ranges, so each worker
						// loops over a block of start indices instead of making one delegate call
						// per index.
						Parallel.ForEach(
							Partitioner.Create(0, poly_vertices.Length), (range, loopState) =>
							{
								for (int i = range.Item1; i < range.Item2; i++)
								{
									Vector3 firstNormal = Vector3.Zero;
									bool foundFirstNormal = false;
									int numEmptyTriangles = 0;
									float maxNear1Area = float.MinValue;
									float minNear1Area = float.MaxValue;

									bool foundOpposite = false;
									for (int j = 0; j < poly_vertices.Length - 2; j++)
									{
										Vertex v0 = (Vertex)poly_vertices[i];
										Vertex v1 = (Vertex)poly_vertices[(j + 1 + i) % poly_vertices.Length];
										Vertex v2 = (Vertex)poly_vertices[(j + 2 + i) % poly_vertices.Length];
										Vector3 v_0 = v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX;
										Vector3 v_1 = v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
										Vector3 v_2 = v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX;
										bool isEmptyTriangle = My3DUtil.IsThreePointsOnOneLineOrPoint(v_0, v_1, v_2, snapRange);
										float triangleArear = 0;
										Vector3 normal = Vector3.Zero;
										float l0 = 0, l1 = 0, l2 = 0;
										Vector3 vec01 = v_1 - v_0;
										Vector3 vec02 = v_2 - v_0;
										Vector3 vec12 = v_2 - v_1;
										if (!checkingOverlappingOnly)
										{
											l0 = vec01.Length();
											l1 = vec02.Length();
											l2 = vec12.Length();
										}
										normal = Vector3.Cross(vec01, vec02);
										if (normal != Vector3.Zero)
										{
											if (!foundFirstNormal)
											{
												foundFirstNormal = true;
											}
											else if (Vector3.Dot(normal, firstNormal) < 0)
											{
												foundOpposite = true;
												break;
											}
											firstNormal = normal;

											if (checkingOverlappingOnly)
											{
												triangleArear = 1;//Just replace, we will check later only if it has 1 or 0
											}
											else if (!isEmptyTriangle)
											{
												float proj = (l0 * l0 - l1 * l1 + l2 * l2) / (2 * l0);
												if (float.IsInfinity(proj) || float.IsNaN(proj))
												{
													proj = 0;
												}
												triangleArear = Math.Max(0, l0 * l0 * (l2 * l2 - proj * proj));
											}
										}
										if (isEmptyTriangle)
										{
											numEmptyTriangles++;
										}
										if (maxNear1Area < triangleArear)
										{
											maxNear1Area = triangleArear;
										}
										if (minNear1Area > triangleArear)
										{
											minNear1Area = triangleArear;
										}
									}
									poly_numEmptyFaces[i] = numEmptyTriangles;
									poly_hasOppositeNormals[i] = foundOpposite;
									poly_arearRate[i] = foundOpposite ? 0 : minNear1Area / maxNear1Area;
								}
							});

					}
					
					// The choice is made in a single ordered pass over the stored results, because
					// the strict comparisons depend on visiting starts in index order.
					for (int i = 0; i < poly_vertices.Length; i++)
                    {
						bool foundOpposite = poly_hasOppositeNormals[i];
						int numEmptyTriangles = poly_numEmptyFaces[i];
						if (!foundOpposite)
						{
							//Only first checking face, no other could be first, as there are many opposite combination posible.
							if (minEmptyFaces > numEmptyTriangles)
							{
								minEmptyFaces = numEmptyTriangles;
								minEmptyFacesPolyIdx = i;
							}
							float rateRefPolyArearRate = poly_arearRate[i];
							if (float.IsInfinity(rateRefPolyArearRate) || float.IsNaN(rateRefPolyArearRate))
							{
								rateRefPolyArearRate = 0;
							}

							if (bestRefPolyArearRate < rateRefPolyArearRate)
							{
								bestRefPolyArearRate = rateRefPolyArearRate;
								bestRefPolyArearRateIdx = i;
								bestRefPolyArearRateEmptyFaces = numEmptyTriangles;
								noEmptyFaceWhenBestArearRate = numEmptyTriangles == 0;
							}
						}


						if (i == 0)
						{
							currentPolysHasOverlappedFaces = foundOpposite;
							currentPolysHasEmptyFaces = numEmptyTriangles > 0;
						}
						// This carries the same quad and overlap-only early stop as the
						// single-threaded version.
						if (
							((poly_vertices.Length == 4 && i == 1) || checkingOverlappingOnly)
						)
						{
							break;
						}
					
					}
					int assigningIdx = -1;
					if (noEmptyFaceWhenBestArearRate)
					{
						assigningIdx = bestRefPolyArearRateIdx;
					}
					else if (bestRefPolyArearRateEmptyFaces == minEmptyFaces)
					{
						//If no best at Minimize Area Rate can also Minimize Triangle Empty Faces, then use it.
						assigningIdx = bestRefPolyArearRateIdx;
					}
					else
					{
						//Must Minimize Triangle Empty Faces for first, ONLY THEN consider for Minimize Area Rate:
						assigningIdx = minEmptyFacesPolyIdx;
					}

					// The rotation is the same as in OptimizePolyTriangleFace: the chosen start
					// becomes index 0, and edges shift in step with the vertices.
					if (assigningIdx != -1 && assigningIdx != 0)
					{
						if (!mustNoEmptyFace || poly_numEmptyFaces[assigningIdx] == 0)
						{
							ArrayList poly_newverts = new ArrayList();
							ArrayList poly_newedges = new ArrayList();
							BaseEdge[] poly_edges = poly.GetEdgeArray();
							for (int i = 0; i < poly_vertices.Length; i++)
							{
								poly_newverts.Add(poly_vertices[(i + assigningIdx) % poly_vertices.Length]);
								poly_newedges.Add(poly_edges[(i + assigningIdx) % poly_vertices.Length]);
							}
							poly.AssignVertexs(poly_newverts);
							poly.AssignEdges(poly_newedges);
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces oldEdge in the polygon with a chain of new vertices and edges. insertVertices
		/// and newEdges are taken as ordered from oldEdge's vertex A toward vertex B. Only the
		/// first position where A and B are adjacent is changed.
		/// </summary>
		private static void ReEdgeSidePolygonAfterEdgeDivided(Polygon poly, ArrayList insertVertices, Edge oldEdge, ArrayList newEdges)
        {
			if (poly != null)
            {
				int foundReplaced0Idx = -1;
				bool reversed = false;
				BaseVertex[] poly_vertices = poly.GetVertexArray();

				// Edge i is taken to join vertex i and vertex i+1. The last vertex wraps to vertex
				// 0, so a closing edge is found too.
				for (int i = 0; i < poly_vertices.Length; i++)
                {
					BaseVertex vert_curr = poly_vertices[i];
					BaseVertex vert_next = poly_vertices[(i + 1) % poly_vertices.Length];
					if (vert_curr == oldEdge.GetVertA() || vert_curr == oldEdge.GetVertB())
					{
						if (vert_next == oldEdge.GetVertA() || vert_next == oldEdge.GetVertB())
						{
							foundReplaced0Idx = i;
							// When the polygon runs B→A at this position, the inserted chain must
							// be reversed to keep the polygon's winding.
							if (vert_curr == oldEdge.GetVertB())
							{
								reversed = true;
							}
							break;
						}
					}
					
				}
				if (foundReplaced0Idx > -1)
				{
					// The old edge is removed before inserting, so the new edges land in the slot
					// it occupied.
					poly.RemoveEdge(foundReplaced0Idx);

					// Repeated inserts at one fixed index end up in reverse order. Example with
					// inserts [m1, m2]: polygon B,A inserts m1 then m2, giving B,m2,m1,A, which is
					// the reversed chain.
					if (reversed)
                    {
						foreach (Vertex v in insertVertices)
						{
							poly.InsertVertex(foundReplaced0Idx + 1, v);
						}
						foreach (Edge e in newEdges)
						{
							poly.InsertEdge(foundReplaced0Idx, e);
						}
					}
					else
                    {
						// Inserting from last to first at the fixed index restores the list order.
						// For A,B this gives A,m1,m2,B.
						for (int i = insertVertices.Count - 1; i > -1; i--)
						{
							poly.InsertVertex(foundReplaced0Idx + 1, (Vertex)insertVertices[i]);
						}
						for (int i = newEdges.Count - 1; i > -1; i--)
						{
							poly.InsertEdge(foundReplaced0Idx, (Edge)newEdges[i]);
						}
					}
				}

				// Runs whether or not oldEdge was found, writing the polygon's current vertex
				// array back through SetPolygonVertices.
				poly_vertices = poly.GetVertexArray();
				poly.SetPolygonVertices(poly_vertices);
			}

		}

		/// <summary>
		/// Single-split form: newEdge1 is taken as the half nearer oldEdge's vertex A, and newEdge2
		/// as the half nearer vertex B.
		/// </summary>
		private static void ReEdgeSidePolygonAfterEdgeDivided(Polygon poly, Vertex insertVertex, Edge oldEdge, Edge newEdge1, Edge newEdge2)
		{
			ArrayList newVertices = new ArrayList();
			newVertices.Add(insertVertex);
			ArrayList newEdges = new ArrayList();
			newEdges.Add(newEdge1);
			newEdges.Add(newEdge2);
			ReEdgeSidePolygonAfterEdgeDivided(poly, newVertices, oldEdge, newEdges);
		}


	}

    
}
