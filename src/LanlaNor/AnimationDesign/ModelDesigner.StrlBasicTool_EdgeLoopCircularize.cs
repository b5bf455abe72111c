/*
 * Reshapes one or more selected vertex chains of a mesh component into circles or circular arcs,
 * and records per-ring data in fields of the unit. CircularizeUnit_Old orders each edge loop's
 * vertices and derives a center, a rotation axis, a sweep angle and an average radius for it. It
 * then moves the vertices onto that circle, either evenly spaced or only radially, and may flatten
 * them and re-align them to the mirror plane. UpdateAfterDeforming pushes the new positions to
 * mirrored vertices and refreshes the component; it reads affectedVertices, so that set must be
 * filled first. UpdateScaling_SplineTest scans candidate angles and vertex orders and keeps the
 * one its overload scores highest.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
	{
		partial class StrlBasicTool_EdgeLoopCircularize : ModelDesigner.StrlBasicTool_SubobjectTool
		{
			#region CircularizeUnit
			partial class CircularizeUnit
			{
				/// <summary>
				/// 外部からの設定をいじってOpMouseMoveで内部設定をいじれる
				/// </summary>
				public void CircularizeUnit_Old(StrlBasicTool_EdgeLoopCircularize op, ReferenceMatrix refMat, Component component, ArrayList arFullSelectedEdgeLoops, ArrayList arVertsToFlatten
					, ArrayList vertsToCircularize //これがあると引数のarFullSelectedEdgesは無意味
					)
				{
					// In spline-shape mode the reference matrix is dropped, so every later refMat
					// branch takes its null path, and only one ring is processed.
					if (op.getShapeFromSpline)
					{
						refMat = null;
						curveCharacter = op.curveCharacter;
					}
					this.op = op;
					this.component = component;
					this.refMat = refMat;
					int numEdgeLoops = arFullSelectedEdgeLoops.Count;
					// Explicit vertices replace the edge loops entirely: they form a single ring,
					// and because loop stays true for them they are treated as closed in the order
					// given.
					if (vertsToCircularize != null)
					{
						numEdgeLoops = 1;
					}
					if (op.getShapeFromSpline)
					{
						numEdgeLoops = 1;
					}
					Vector3[] vecTmp1 = new Vector3[numEdgeLoops];
					Vector3[] vecTmp2 = new Vector3[numEdgeLoops];

					vertPositionsInCenterAxisTables = new Hashtable[numEdgeLoops];

					for (int i = 0; i < numEdgeLoops; i++)
					{
						if (vertsToCircularize == null)
						{
							ArrayList arEdges = (ArrayList)arFullSelectedEdgeLoops[i];
							bool loop = true;
							ArrayList arOrdered;
							// loop is overwritten by the out argument; only open chains (loop
							// false) get end-normal data here.
							op.modelDesigner.RetrievOrderdVerticesFromEdgeLoop(arEdges, out arOrdered, out loop);
							if (!loop)
							{
								Edge tmpEdge = (Edge)arEdges[0];
								Edge tmpEdge2 = (Edge)arEdges[arEdges.Count - 1];
								// vecTmp1 is the normalized sum of the two end edges' normals;
								// vecTmp2 below is the plain mean of all edge normals, left
								// unnormalized, and is the one read later as averageAxis.
								vecTmp1[i] = My3DUtil.NormalizeVector3(BaseEdge.GetNormal(tmpEdge) + BaseEdge.GetNormal(tmpEdge2)); //version 1 for finding spline plane
								Vector3 sumNormals = Vector3.Zero;
								foreach (Edge edge in arEdges)
								{
									sumNormals += BaseEdge.GetNormal(edge);
								}
								sumNormals *= 1.0f / arEdges.Count;
								vecTmp2[i] = sumNormals;
							}
						}
					}
					//ここではまだ各境界線において
					//全体円中心点
					for (int i2 = 0; i2 < numEdgeLoops; i2++)
					{
						// Per ring, the steps are: pick the vertices, find a center and an axis,
						// measure the sweep and radius, choose a start direction, move the
						// vertices, then record the results.
						ArrayList arVert;
						{
							// Despite its name, radius holds the sweep angle; it stays a full turn
							// for closed loops and is replaced by the endpoint angle for open
							// chains.
							float radius = 2.0f * (float)Math.PI;
							bool loop = true;
							Edge tmpEdge1 = null;
							Edge tmpEdge2 = null;
							Vector3 averageCenter = new Vector3(0, 0, 0);
							Vector3 averageAxis = new Vector3(0, 0, 0);
							if (vertsToCircularize != null)
							{
								arVert = vertsToCircularize;
							}
							else
							{
								ArrayList arEdges = (ArrayList)arFullSelectedEdgeLoops[i2];


								ArrayList arOrdered;
								this.op.modelDesigner.RetrievOrderdVerticesFromEdgeLoop(arEdges, out arOrdered, out loop);
								if (!loop)
								{
									tmpEdge1 = (Edge)arEdges[0];
									tmpEdge2 = (Edge)arEdges[arEdges.Count - 1];

									averageAxis = vecTmp2[i2];
								}
								// Note that arVertsToCirculate below receives this list before any
								// reversal further down replaces arVert with a reversed copy.
								arVert = arOrdered;

							}


							//裏側の辺が平坦化すべき辺で含まれる場合は、含まれているVerticesも操作する
							arVertsToCirculate.Add(arVert);
							ArrayList arRelatedVerts;
							// Flatten lists are matched to rings by index; a ring with no matching
							// entry gets an empty list, so only the ring vertices move.
							if (i2 < arVertsToFlatten.Count)
							{
								arRelatedVerts = (ArrayList)arVertsToFlatten[i2];
							}
							else
							{
								arRelatedVerts = new ArrayList();
							}
							// arAvailableVert (ring vertices followed by related vertices) is what
							// later passes use for affected vertices and stored directions.
							ArrayList arAvailableVert = new ArrayList();
							foreach (Vertex vs in arVert)
							{
								arAvailableVert.Add(vs);
							}
							foreach (Vertex vs in arRelatedVerts)
							{
								arAvailableVert.Add(vs);

							}
							arVerts.Add(arAvailableVert);

							Vector3 centerSum = new Vector3(0, 0, 0);
							Vector3 averageAxis2 = new Vector3(0, 0, 0);
							{
								if (loop)
								{
									foreach (Vertex vs in arVert)
									{
										// Closed ring: the center is the vertex centroid, e.g.
										// square corners (±1,0,±1) average to the origin.
										centerSum += vs.component.ar_VertexGeometryInfos[vs.vertexIndexInArray].vPos_XXX; //ver 2
									}
									centerSum *= 1.0f / arVert.Count;
								}
								else
								{
									Vertex sV = (Vertex)arVert[0];
									Vertex eV = (Vertex)arVert[arVert.Count - 1];
									// Open chain: the center is the chord midpoint, e.g. ends
									// (0,0,0) and (4,0,0) give (2,0,0). averageAxis2 is
									// perpendicular to both the chord and the mean edge normal.
									centerSum = 0.5f * (sV.component.ar_VertexGeometryInfos[sV.vertexIndexInArray].vPos_XXX + eV.component.ar_VertexGeometryInfos[eV.vertexIndexInArray].vPos_XXX);
									averageAxis2 = My3DUtil.NormalizeVector3(Vector3.Cross(sV.component.ar_VertexGeometryInfos[sV.vertexIndexInArray].vPos_XXX - centerSum, averageAxis));
								}
							}

							Vector3 centerPos = centerSum;
							if (this.refMat != null)
							{
								// With a reference matrix, the center is that matrix's origin
								// expressed in the component's local space, found through the
								// inverse of the frame's combined transform.
								centerPos = Vector3.TransformCoordinate(Vector3.Zero, refMat.matrix * Matrix.Invert(component.frame.CombinedTransformationMatrix));
							}

							Vector3 averageAxisX = Vector3.Zero;
							//全体面法線
							if (this.refMat != null)
							{
								// The reference matrix's local Y direction becomes the axis. For
								// open chains the order is reversed when the end-to-start cross
								// product points against it, so the sweep turns the same way as
								// the axis.
								averageAxisX = Vector3.TransformNormal(new Vector3(0, 1.0f, 0), refMat.matrix * Matrix.Invert(component.frame.CombinedTransformationMatrix));
								if (!loop)
								{
									Vertex sV = (Vertex)arVert[0];
									Vertex eV = (Vertex)arVert[arVert.Count - 1];
									Vector3 v1 = sV.component.ar_VertexGeometryInfos[sV.vertexIndexInArray].vPos_XXX - centerSum;
									Vector3 v2 = eV.component.ar_VertexGeometryInfos[eV.vertexIndexInArray].vPos_XXX - centerSum;
									if (Vector3.Dot(averageAxisX, Vector3.Cross(v2, v1)) < 0)
									{
										ArrayList tmpArray = new ArrayList();
										for (int n = arVert.Count - 1; n > -1; n--)
										{
											tmpArray.Add(arVert[n]);
										}
										arVert = tmpArray;
									}
								}
							}
							else
							{
								// Without a reference matrix, the axis is the area-weighted sum of
								// the normals of the triangles fanned from the center to each
								// consecutive vertex pair. The pair (last, first) is included even
								// for open chains. A zero result falls back to +Y.
								for (int i = 0; i < arVert.Count; i++)
								{
									Vertex sV = (Vertex)arVert[(arVert.Count + i - 1) % arVert.Count];
									Vertex eV = (Vertex)arVert[i]; //ver2
									Vector3 v1 = sV.component.ar_VertexGeometryInfos[sV.vertexIndexInArray].vPos_XXX - centerPos;
									Vector3 v2 = eV.component.ar_VertexGeometryInfos[eV.vertexIndexInArray].vPos_XXX - centerPos;
									double angle = My3DUtil.GetAngleBetweenTwoVectors(v1, v2);
									float area = 0.5f * v1.Length() * v2.Length() * (float)Math.Sin(angle);
									Vector3 normal = My3DUtil.NormalizeVector3(Vector3.Cross(v1, v2));
									averageAxisX += normal * area;
								}
								averageAxisX = My3DUtil.NormalizeVector3(averageAxisX);
								if (averageAxisX == Vector3.Zero)
								{
									averageAxisX = new Vector3(0, 1.0f, 0);
								}
								if (!loop && averageAxis2 != Vector3.Zero)
								{
									//不得意な平面が見えた時、補完の法線
									bool planeIsGood = true;
									Vertex vLeft = (Vertex)arVert[0];
									Vertex vRight = (Vertex)arVert[arVert.Count - 1];
									Vector3 tmpPos1 = vLeft.component.ar_VertexGeometryInfos[vLeft.vertexIndexInArray].vPos_XXX;
									Vector3 tmpPos2 = vRight.component.ar_VertexGeometryInfos[vRight.vertexIndexInArray].vPos_XXX;
									Vector3 v1 = tmpPos2 - tmpPos1;
									Vector3 arm1 = My3DUtil.NormalizeVector3(v1);
									float allLength = v1.Length();
									// Planarity test: each interior vertex's distance from the
									// chord line is divided by the chord length. A ratio above 0.1
									// marks the chain as bent, e.g. 1.5 off a chord of 10 gives
									// 0.15. A NaN or infinite ratio from a zero-length chord is
									// ignored.
									for (int i = 1; i < arVert.Count - 1; i++)
									{
										Vertex vMiddle = (Vertex)arVert[i];
										Vector3 tmpPos3 = vMiddle.component.ar_VertexGeometryInfos[vMiddle.vertexIndexInArray].vPos_XXX;
										Vector3 v2 = tmpPos3 - tmpPos1;
										Vector3 arm2 = v2 - Vector3.Dot(v2, arm1) * arm1;
										float angle = arm2.Length() / allLength;
										if (!(float.IsNaN(angle) || float.IsInfinity(angle)))
										{
											if (angle > 0.1f)
											{
												planeIsGood = false;
												break;
											}
										}
									}
									// averageAxis2 replaces the fan normal when the chain is
									// nearly straight, or when it is bent but its mean edge normal
									// (flipped into the fan normal's hemisphere) is 25 degrees or
									// more away from the fan normal.
									bool reverseFlag = true;
									if (!planeIsGood)
									{
										Vector3 vAve = averageAxis;
										if (Vector3.Dot(vAve, averageAxisX) < 0)
										{
											vAve = -vAve;
										}
										if (Geometry.RadianToDegree(My3DUtil.GetAngleBetweenTwoVectors(vAve, averageAxisX)) < 25.0f)
										{
											reverseFlag = false;
										}
									}
									if (reverseFlag)
									{
										averageAxisX = averageAxis2;
									}
								}
								//平均面法線（これらを中継して回転を定義する軸、法線に垂直な平面は円を定義する円が乗っている平面
							}

							if (!loop)
							{
								Vertex v1 = (Vertex)arVert[0];
								Vertex v2 = (Vertex)arVert[arVert.Count - 1];

								Vector3 tmpV1 = v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX - centerPos;
								Vector3 tmpV2 = v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX - centerPos;

								// Both end directions are projected into the plane perpendicular
								// to the axis before measuring, so the sweep angle ignores offsets
								// along the axis.
								Vector3 tmpPerpV1 = tmpV1 - Vector3.Dot(tmpV1, averageAxisX) * averageAxisX;
								tmpV2 -= Vector3.Dot(tmpV2, averageAxisX) * averageAxisX;
								radius = My3DUtil.GetAngleBetweenTwoVectors(tmpPerpV1, tmpV2, averageAxisX, true);

							}
							Hashtable centerPositionsForEachVerticesTable = new Hashtable();
							vertPositionsInCenterAxisTables[i2] = centerPositionsForEachVerticesTable;
							for (int i = 0; i < arVert.Count; i++)
							{
								Vertex v = (Vertex)arVert[i];
								// Each vertex's foot point on the axis line, e.g. axis (0,1,0),
								// center origin, vertex (1,2,0) gives (0,2,0). Vertices keep their
								// own height along the axis.
								centerPositionsForEachVerticesTable[v] = centerPos + (Vector3.Dot(averageAxisX, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - centerPos) * averageAxisX)
									; /*この時点では与えられた円の中心位置に対し各頂点がなす円中心方向軸を求めている
								 * この時点周回に基づく円はまだ現れていない*/
							}

							// The target radius is the mean distance from the foot points for
							// closed rings. For open chains it is the first vertex's distance when
							// a reference matrix is set, and half the chord otherwise.
							float aveR = 0;
							if (loop)
							{

								/*平均化しただけの半径*/
								for (int i = 0; i < arVert.Count; i++)
								{
									Vertex v = (Vertex)arVert[i];
									aveR += (v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - (Vector3)centerPositionsForEachVerticesTable[v]).Length();

								}
								aveR *= 1.0f / arVert.Count;
							}
							else
							{
								Vertex v1 = (Vertex)arVert[0];
								Vertex v2 = (Vertex)arVert[arVert.Count - 1];
								if (refMat != null)
								{
									aveR = (v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX - (Vector3)centerPositionsForEachVerticesTable[v1]).Length();
								}
								else
								{
									aveR = 0.5f * (v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX - v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX).Length();
								}
							}
							aveRadius.Add(aveR);
							//周回方向設定する前の目安

							//周回方向
							Vector3 centerAxisX = Vector3.Zero;
							int firstIndex = 0;
							Vector3 latestCenterPosAfterReConversion = centerPos;
							if (loop)
							{
								// The start vertex sets where angle zero lies. When the detected
								// vertex is in this ring, the vertex whose screen position is
								// nearest the cursor wins, using only points with depth in (0,1).
								// Otherwise the one nearest its axis point wins.
								float minL = float.MaxValue;
								Vector2 curV = new Vector2(op.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent
									, op.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
								for (int i = 0; i < arVert.Count; i++)
								{
									Vertex v = (Vertex)arVert[i];
									Vector3 screenPt = op.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.
										GetScreenPtWithZFromWorldSpacePt(BaseVertex.ComputeWorldPosition(v));
									Vector3 perpAxis = My3DUtil.NormalizeVector3(Vector3.Cross(averageAxisX, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - (Vector3)centerPositionsForEachVerticesTable[v]));
									if (perpAxis != Vector3.Zero)
									{


										// A vertex outside the depth range keeps float.MaxValue,
										// which still passes the <= test while nothing nearer has
										// been found. Ties go to the later index. Vertices lying
										// on the axis (zero perpAxis) are never chosen.
										float tmpL = float.MaxValue;
										if (arVert.Contains(ModelDesigner.StreamLineTool.DetectedVertex))
										{
											if (screenPt.Z > 0 && screenPt.Z < 1)
											{
												Vector2 vTmp = new Vector2(screenPt.X - curV.X, screenPt.Y - curV.Y);
												tmpL = vTmp.Length();
											}
										}
										else
										{
											tmpL = (v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - (Vector3)centerPositionsForEachVerticesTable[v]).Length();
										}
										if (tmpL <= minL)
										{

											minL = tmpL;
											// (axis × r) × axis is r with its axial part removed,
											// so centerAxisX is the in-plane direction from the
											// axis toward the start vertex.
											centerAxisX = My3DUtil.NormalizeVector3(Vector3.Cross(perpAxis, averageAxisX));
											firstIndex = i;
											latestCenterPosAfterReConversion = (Vector3)centerPositionsForEachVerticesTable[v];
										}
									}
								}
							}
							else
							{
								Vertex v1 = (Vertex)arVert[0];
								centerAxisX = My3DUtil.NormalizeVector3(Vector3.Cross(
									My3DUtil.NormalizeVector3(Vector3.Cross(averageAxisX, v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX - centerPos))
									, averageAxisX));
							}

							// No vertex moves in spline-shape mode, or when no usable start
							// direction was found.
							if (!op.getShapeFromSpline && centerAxisX != Vector3.Zero)
							{
								for (int j = 0; j < arVert.Count; j++)
								{
									// Vertices are visited starting at firstIndex and wrapping, so
									// the chosen start vertex receives angle zero.
									Vertex v = (Vertex)arVert[(j + firstIndex) % arVert.Count];
									if (op.evenSpace)
									{
										// Even spacing: a closed ring of 8 steps 2π/8 = π/4 apart.
										// An open chain divides by count−1 so its last vertex
										// lands on the end angle, e.g. 5 vertices over π give
										// steps of π/4 and the last at π.
										float thetaAngle_second = j * radius / arVert.Count;
										if (!loop)
										{
											thetaAngle_second = j * radius / (arVert.Count - 1);
										}
										Vector3 tmpPos = latestCenterPosAfterReConversion + aveR * centerAxisX; //grobal
										Matrix shiftMat_Pos = Matrix.Translation(latestCenterPosAfterReConversion);
										Matrix shiftMat_Rot = Matrix.RotationAxis(averageAxisX, thetaAngle_second);
										// With SlimDX row-vector order this moves the center to
										// the origin, rotates about the axis, and moves back, so
										// the point rotates about the axis line through the start
										// vertex's foot point.
										Matrix combMatExceptTranslationOnly = Matrix.Invert(shiftMat_Pos) * shiftMat_Rot * shiftMat_Pos;
										tmpPos = Vector3.TransformCoordinate(tmpPos, combMatExceptTranslationOnly);
										// Shifting by this vertex's foot-point offset restores its
										// own height along the axis.
										tmpPos += (Vector3)centerPositionsForEachVerticesTable[v] - latestCenterPosAfterReConversion;

										v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = tmpPos;
									}
									else
									{
										// Without even spacing, each vertex keeps its current
										// direction from its foot point and only its distance is
										// set to the target radius.
										Vector3 dir = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - (Vector3)centerPositionsForEachVerticesTable[v];
										dir = My3DUtil.NormalizeVector3(dir);
										v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)centerPositionsForEachVerticesTable[v] + aveR * dir;
									}
								}
								if (this.refMat == null)
								{
									// Without a reference matrix, ring and related vertices are
									// pressed into one plane through centerPos by zeroing the
									// local X coordinate of a frame built from the axis. Every
									// foot point then collapses to centerPos.
									Matrix planarMat = My3DUtil.BuildMatrixFromXAxis(averageAxisX);
									planarMat.M41 = centerPos.X;
									planarMat.M42 = centerPos.Y;
									planarMat.M43 = centerPos.Z;
									Matrix planarMatInvert = Matrix.Invert(planarMat);
									foreach (Vertex v in arVert)
									{
										Vector3 tmpPos = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, planarMatInvert);
										tmpPos.X = 0;
										v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(tmpPos, planarMat);
									}
									foreach (Vertex v in arRelatedVerts)
									{
										Vector3 tmpPos = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, planarMatInvert);
										tmpPos.X = 0;
										v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(tmpPos, planarMat);
									}
									foreach (Vertex v in arVert)
									{
										centerPositionsForEachVerticesTable[v] = centerPos;
									}
								}
								// Symmetry alignment runs only when it is enabled, the component
								// has a mirror axis and no reference matrix is used. It needs a
								// vertex whose mirror is a different vertex in the same ring.
								if (this.op.modelDesigner.IsSymmetryFlagOn == true && this.component.symmetryAxis > -1 && this.refMat == null)
								{
									Vertex sv1 = null;
									Vertex sv2 = null;
									for (int j = 0; j < arVert.Count; j++)
									{
										Vertex v = (Vertex)arVert[j];
										Vertex vS = (Vertex)BaseVertex.GetSymmetricalVertex(v);
										if (vS != null)
										{
											if (vS != v)
											{
												if (arVert.Contains(vS))
												{
													sv1 = v;
													sv2 = vS;
													break;
												}
											}
										}
									}
									if (sv1 != null && sv2 != null)
									{
										Vector3 tmpAveAx = averageAxisX;
										Vector3 tmpV1 = sv1.component.ar_VertexGeometryInfos[sv1.vertexIndexInArray].vPos_XXX - sv2.component.ar_VertexGeometryInfos[sv2.vertexIndexInArray].vPos_XXX;
										Vector3 latestCenAx = My3DUtil.NormalizeVector3(Vector3.Cross(tmpV1, tmpAveAx));
										// latestRadAx is the direction of the mirror pair
										// projected perpendicular to the ring axis; the zero
										// checks skip alignment when the pair lies along the axis.
										Vector3 latestRadAx = My3DUtil.NormalizeVector3(Vector3.Cross(tmpAveAx, latestCenAx));
										if (latestRadAx != Vector3.Zero && tmpAveAx != Vector3.Zero && latestCenAx != Vector3.Zero)
										{
											// The new center is the old one with its coordinate on
											// the mirror axis zeroed, placing it on the mirror
											// plane. targetV is that axis's unit vector, flipped
											// to agree with latestRadAx.
											Vector3 centerAx = centerPos;
											Vector3 targetV = new Vector3(1, 0, 0);
											switch (this.component.symmetryAxis)
											{
												case 0:
													{
														targetV = new Vector3(1f, 0f, 0f);
														centerAx.X = 0;
													}
													break;
												case 1:
													{
														targetV = new Vector3(0, 1f, 0f);
														centerAx.Y = 0;
													}
													break;
												case 2:
													{
														targetV = new Vector3(0, 0, 1.0f);
														centerAx.Z = 0;
													}
													break;
											}
											if (Vector3.Dot(targetV, latestRadAx) < 0.0f)
											{
												targetV = -targetV;
											}
											//LatestCenterAx軸を外直線にして、間の角度なる「マトリックス」
											Vector3 targetAxis = My3DUtil.NormalizeVector3(Vector3.Cross(latestRadAx, targetV));
											// When latestRadAx already lies along the mirror axis
											// the cross product is zero and nothing is changed,
											// not even the center.
											if (targetAxis != Vector3.Zero)
											{
												double angle = My3DUtil.GetAngleBetweenTwoVectors(latestRadAx, targetV, targetAxis);
												Matrix cnvMat;

												Matrix tmpMat = Matrix.Identity;
												tmpMat.M11 = latestRadAx.X;
												tmpMat.M12 = latestRadAx.Y;
												tmpMat.M13 = latestRadAx.Z;

												tmpMat.M21 = tmpAveAx.X;
												tmpMat.M22 = tmpAveAx.Y;
												tmpMat.M23 = tmpAveAx.Z;

												tmpMat.M31 = latestCenAx.X;
												tmpMat.M32 = latestCenAx.Y;
												tmpMat.M33 = latestCenAx.Z;

												tmpMat.M41 = centerPos.X;
												tmpMat.M42 = centerPos.Y;
												tmpMat.M43 = centerPos.Z;
												Matrix combMat = tmpMat * Matrix.Translation(-centerPos) * Matrix.RotationAxis(targetAxis, (float)angle) * Matrix.Translation(centerAx);

												// Multiplying by the inverse frame cancels tmpMat,
												// leaving: translate by −centerPos, rotate the pair
												// direction onto the mirror axis, then translate to
												// the mirror-plane center.
												cnvMat = Matrix.Invert(tmpMat) * combMat;
												averageAxisX = Vector3.TransformNormal(averageAxisX, cnvMat);
												centerPos = centerAx;
												foreach (Vertex v in arVert)
												{
													centerPositionsForEachVerticesTable[v] = centerPos; //ここで接続エッジ軸ベクトルの原点を修正
												}
												// Pass 0 transforms the ring vertices and pass 1 the
												// related vertices, each followed by mirror
												// propagation.
												for (int dt0 = 0; dt0 < 2; dt0++)
												{
													ArrayList arV = arVert;
													if (dt0 == 1)
													{
														arV = arRelatedVerts;
													}
													for (int j = 0; j < arV.Count; j++)
													{
														Vertex v = (Vertex)arV[j];
														v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, cnvMat);

													}
													ArrayList arPos = new ArrayList();
													ArrayList arNeg = new ArrayList();
													foreach (Vertex v in arV)
													{
														if (!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
														{
															if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
															{
																arPos.Add(v);
															}
															else
															{
																arNeg.Add(v);
															}
														}
													}
													// The side (positive or negative) holding more
													// vertices is mirrored first, with ties going to
													// positive. After that every vertex, including
													// centered ones, pushes its position to its mirror.
													ArrayList st = arPos;
													if (arNeg.Count > arPos.Count)
													{
														st = arNeg;
													}
													foreach (Vertex v in st)
													{
														Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
													}
													foreach (Vertex v in arV)
													{
														Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
													}

												}
											}
										}
									}
								}
							}

							// One entry per ring is appended to each result list; planeNormals
							// gets zero for open chains, while rotationAxises always gets the
							// axis.
							selectionCenters.Add(centerPos);
							if (loop)
							{
								planeNormals.Add(averageAxisX);
							}
							else
							{
								planeNormals.Add(Vector3.Zero);
							}
							rotationAxises.Add(averageAxisX);
						}
					}//End of each edgeloop
					// Affected vertices are ring and related vertices, plus their mirrors when
					// symmetry is on; UpdateAfterDeforming depends on this set.
					foreach (object o1 in arVerts)
					{
						foreach (Vertex v in (ArrayList)o1)
						{
							affectedVertices.Add(v);
							if (this.component.modelDesigner.IsSymmetryFlagOn == true && this.component.symmetryAxis > -1)
							{
								BaseVertex vS = BaseVertex.GetSymmetricalVertex(v);
								if (vS != null)
								{
									affectedVertices.Add(vS);
								}
							}
						}
					}
					foreach (object o in affectedVertices)
					{
						ArrayList ary = BaseVertex.GetAllPolysFromEdges((Vertex)o);
						ArrayList arTmp = new ArrayList();
						foreach (Polygon p in ary)
						{
							arTmp.Add(p);
						}
						// The flag pass adds a polygon at most once per vertex even if the polygon
						// list repeats it, and leaves generalFlag false afterwards.
						foreach (Polygon p in arTmp)
						{
							p.generalFlag = true;
						}
						foreach (Polygon p in arTmp)
						{
							if (p.generalFlag)
							{
								p.generalFlag = false;
								this.polysToOptimize.Add(p);
							}
						}
					}
					// Runs after all vertices are moved and affectedVertices is complete, so
					// mirrors and derived geometry use final positions.
					UpdateAfterDeforming();

					//まず各seriesに置いて一回ループ
					for (int som = 0; som < arVerts.Count; som++)
					{
						// Relies on arVerts, selectionCenters and vertPositionsInCenterAxisTables
						// having one entry per ring in the same order. Related vertices have no
						// foot point in the table and use the ring center instead.
						ArrayList arV = (ArrayList)arVerts[som];
						Vector3 center = (Vector3)selectionCenters[som];
						Hashtable tmpTable = vertPositionsInCenterAxisTables[som];
						ArrayList dirs = new ArrayList();
						ArrayList radii = new ArrayList();
						arVertDirs.Add(dirs);
						arVertRadius.Add(radii);
						foreach (Vertex v in arV)
						{
							Vector3 centerPos = tmpTable[v] != null ? (Vector3)tmpTable[v] : center;
							// Stores each vertex's unit direction and distance from its foot point
							// as they stand after the reshaping.
							dirs.Add(My3DUtil.NormalizeVector3(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - centerPos));
							radii.Add((v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - centerPos).Length());
						}



					}
					if (op.surface/*シルエット*/ && !op.getShapeFromSpline)
					{
						UpdateScaling(1, 0);
					}
					op.modelDesigner.graphicWindow.UpdateAllViews();

				}
				/// <summary>
				/// For each ring with symmetry on, mirrors are updated from the larger side first
				/// and then from every vertex. The subdivision copy is refreshed if one exists,
				/// otherwise the base component, and the smooth-group record is reapplied.
				/// </summary>
				void UpdateAfterDeforming()
				{
					for (int om = 0; om < arVerts.Count; om++)
					{
						ArrayList arVert = (ArrayList)arVerts[om];

						if (op.modelDesigner.IsSymmetryFlagOn == true && this.component.symmetryAxis > -1)
						{
							ArrayList arPos = new ArrayList();
							ArrayList arNeg = new ArrayList();
							foreach (Vertex v in arVert)
							{
								if (!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
								{
									if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
									{
										arPos.Add(v);
									}
									else
									{
										arNeg.Add(v);
									}
								}
							}
							ArrayList st = arPos;
							if (arNeg.Count > arPos.Count)
							{
								st = arNeg;
							}
							foreach (Vertex v in st)
							{
								Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
							}
							foreach (Vertex v in arVert)
							{
								Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
							}

						}
					}
					if (component.subdivisionComponent != null)
					{
						Component.UpdateSubdivisionComponentAfterBaseComponentTransformedAndClearNormalCustomizedFlag(component, affectedVertices, component.modelDesigner.IsSymmetryFlagOn);
					}
					else
					{
						component.UpdateAfterDeformingAndClearNormalCustomizedFlag(affectedVertices);
					}
					BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, false);
				}
				/// <summary>
				/// Scores 100 angles spaced 2π/100 (3.6 degrees) in both vertex orders, 200 calls
				/// in all. Because the comparison is strict, the first best score wins, so ties
				/// keep forward order and the smaller angle. If no score beats float.MinValue, the
				/// result stays 0 and false.
				/// </summary>
				public void UpdateScaling_SplineTest(out float rotationAngle, out bool reverseOrder)
				{
					rotationAngle = 0.0f;
					reverseOrder = false;
					//テストして比較的"よく見える"回転値を定義するだけだ
					int testStep = 100;
					float totalJudgementValue = float.MinValue;
					for (int index = 0; index < 2; index++)
					{
						bool reverse = index == 1;

						for (int index2 = 0; index2 < testStep; index2++)
						{
							float angle = index2 * ((2.0f * (float)Math.PI) / testStep);
							float tmpJV = UpdateScaling_SplineTest(angle, reverse);
							if (totalJudgementValue < tmpJV)
							{
								totalJudgementValue = tmpJV;
								rotationAngle = angle;
								reverseOrder = reverse;
							}
						}
					}

				}
			}
			#endregion
		}
	}
}
