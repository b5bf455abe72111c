/*
 * Works out what the model designer's viewports should frame and where the camera should focus.
 * GetBestFitViewInfo returns a center and radius to frame. It takes them from the active curve,
 * boolean-stack or workplane operation, or from a character being created. Otherwise it builds a
 * box from marked mesh vertices and selected spline points, and falls back to whole-object bounds
 * when no sub-object point was found. The generalFlag fields on characters and vertices act as
 * scratch marks, cleared at the start and set during the call. GetCameraFocusPoint gathers
 * cursor-ray hits and snap points and keeps the one nearest the eye. GetViewportPlaneSnapPoint
 * intersects the cursor ray with a plane facing the eye.
 */
namespace LanlaNor.AnimationDesign
{
	using System;
	using System.Collections;
	using SlimDX;
	using SlimDX.Direct3D9;
	using System.Windows.Forms;
	using System.ComponentModel;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraEditors.Controls;
	using System.Linq;

	public partial class ModelDesigner : IVertexSelector
	{
		/// <summary>
		/// Results come back through the out parameters: vPos is the center to frame, radius the
		/// extent around it, emptyScene stays true when nothing could be fitted, and isObjectBound
		/// becomes true only when the whole-object fallback found characters. Every out value is
		/// given a default before any branch runs, so each path leaves them defined.
		/// </summary>
		public void GetBestFitViewInfo(AbstractGraphicWindow.PresentTarget prt, bool objectOnly, bool selectedOnly, bool secondPass, out Vector3 vPos, out float radius, out bool emptyScene, out bool isObjectBound)
		{
			Vector3 k = Vector3.Zero;
			Vector3 l = Vector3.Zero;
			secondPass = false;  //hack
			vPos = Vector3.Zero;
			radius = 0;
			emptyScene = true;
			isObjectBound = false;

			// The branch order sets priority: the curve-creation operation, then the boolean
			// stack, then the workplane transform each supply their own framing before any
			// selection is examined.
			if (currentOperation == createCurveOp)
			{
				createCurveOp.GetBestFitViewInfo(out vPos, out radius, out emptyScene);
			}
			else if (this.IsBooleanStackOpOn)
			{
				booleanStackOp.GetBestFitViewInfo(out vPos, out radius, out emptyScene);
			}
			else if (currentOperation == this.transformWorkplaneOp)
			{
				transformWorkplaneOp.GetBestFitViewInfo(out vPos, out radius, out emptyScene);
			}
			else if (currentOperation != null && currentOperation is CreateBasicObjectOp  && ((CreateBasicObjectOp)currentOperation).CreatedCharacter != null)
			{
				CharacterHolder ch = ((CreateBasicObjectOp)currentOperation).CreatedCharacter;
				ch.ComputeProfileData();
				vPos = ch.Position;
				radius = ch.character.ObjectRadius;
				emptyScene = false;
			}
			else
			{
				System.Collections.ArrayList aRefObjects = null;
				ReferenceVector3 rv3 = null;
				// While the draw-mesh tool is active, its line objects become the set to fit. If
				// it has none, its interest point is kept in rv3 and later replaces the center of
				// the fallback bounds.
				if (streamLineEngine.IsDrawMeshToolActivated)
				{
					aRefObjects = streamLineEngine.strln_DrawRetopo.GetLineObjectsForBestFitViewCalculation();

					if (aRefObjects == null || aRefObjects.Count == 0)
					{
						rv3 = streamLineEngine.strln_DrawRetopo.InterestPointForBestFitViewCalculation;
					}
					
				}

				// The bounds start inverted, with min at MaxValue and max at MinValue, so the
				// first point tested sets both ends. If no point is added they stay inverted,
				// which is why nVerts decides whether they are used.
				float xMin = float.MaxValue;
				float xMax = float.MinValue;
				float yMin = float.MaxValue;
				float yMax = float.MinValue;
				float zMin = float.MaxValue;
				float zMax = float.MinValue;

				ArrayList arlObjectsBeingFitted = new ArrayList();

				// The sub-object pass runs only when there are no draw-mesh line objects; with
				// line objects present, control goes straight to the whole-object fallback.
				if (aRefObjects == null || aRefObjects.Count == 0)
				{
					int nVerts = 0;
					ArrayList arlModelCharacters = AllSelectedEditableMeshCharacters;
					ArrayList arlSplineChatacters = AllSelectedEditableSplineCharacters;

					// Marks left by an earlier call would enlarge the box, so the flags on
					// selected mesh characters and on the vertices of their enabled components are
					// cleared first. The later loops read vertices of enabled components only,
					// which matches this reset.
					foreach (CharacterHolder ch in arlModelCharacters)
					{
						ch.generalFlag = false;
						foreach (Component cmp in ch.components)
						{
							if (!cmp.Disabled)
							{
								foreach (LanlaNor.BaseVertex v in cmp.ar_Vertexs)
								{
									Vertex vertex = (Vertex)v;
									vertex.generalFlag = false;
								}
							}
						}
					}
					
					ObjectMode om = this.currentObjectMode;
					
					
					// Forcing body mode under the draw-mesh tool means the marking switch below
					// marks no vertices from the selection.
					if (streamLineEngine.IsDrawMeshToolActivated)
						om = ObjectMode.body;

					//must find the collection of objects that must be fit
					if (objectOnly)
					{
						if (om == ObjectMode.vertex || om == ObjectMode.edge || om == ObjectMode.polygon || om == ObjectMode.component)
						{
							// When the current character is a spline, a spline character qualifies
							// as soon as any point of its first curve is selected.
							if (CharacterCurrent != null && !CharacterCurrent.isMeshObject)
							{
								foreach (CharacterHolder ch in arlSplineChatacters)
								{
									CurveCharacter cc = (CurveCharacter)ch.character;
									Curve z = (Curve)cc.curves[0];
									
									cc.GetCurveHoldingMatrix();
									bool flagSelected = false;
									foreach (Object obj in z.points)
									{
										CubicPoint u = (CubicPoint)obj;
										if (u.selected)
										{
											flagSelected = true;
											break;
										}
									}

									if (flagSelected)
									{
										arlObjectsBeingFitted.Add(ch);
									}
								}
							}
							else
							{
								// For mesh characters, vertex and component modes treat a visible
								// vertex with nonzero weight as selected, edge mode uses selected
								// visible edges, and polygon mode uses selected visible polygons.
								// A break exits only the innermost loop, so scanning goes on
								// through later components, but the flag stays true once set.
								switch (om)
								{
									case ObjectMode.skin:
									case ObjectMode.vertex:
									case ObjectMode.component:
										foreach (CharacterHolder ch in arlModelCharacters)
										{
											bool flagSelected = false;
											foreach (Component cmp in ch.components)
											{
												if (!cmp.Disabled)
												{
													foreach (Vertex vertex in cmp.ar_Vertexs)
													{
														if (!BaseVertex.IsHidden(vertex))
														{
															if (vertex.weight != 0)
															{
																flagSelected = true;
																break;
															}
														}
													}
												}
											}

											if (flagSelected)
											{
												arlObjectsBeingFitted.Add(ch);
											}

										}

										break;
									case ObjectMode.edge:

										foreach (CharacterHolder ch in arlModelCharacters)
										{
											bool flagSelected = false;
											foreach (Component cmp in ch.components)
											{
												if (!cmp.Disabled)
												{
													foreach (Edge edge in cmp.ar_Edges)
													{
														if (!BaseEdge.IsHidden(edge))
														{
															if (edge.selected)
															{
																flagSelected = true;
																break;
															}
														}
													}
												}
											}


											if (flagSelected)
											{
												arlObjectsBeingFitted.Add(ch);
											}
										}
										break;
									case ObjectMode.polygon:

										foreach (CharacterHolder ch in arlModelCharacters)
										{
											bool flagSelected = false;
											foreach (Component cmp in ch.components)
											{
												if (!cmp.Disabled)
												{
													foreach (Polygon poly in cmp.ar_Polys)
													{
														if (!poly.hidden)
														{
															if (poly.selected)
															{
																BaseVertex[] aVertInfo = BasePolygon.GetVertexArray(poly);
																for (int i=0; i < aVertInfo.Length; ++i)
																{
																	Vertex vertex = (Vertex)aVertInfo[i];
																	flagSelected = true;
																	break;
																}
															}
														}
													}
												}
											}


											if (flagSelected)
											{
												arlObjectsBeingFitted.Add(ch);
											}
										}

										break;

								}
							}
						}

					}


					//compute visible mesh bounding box
					if (objectOnly)
					{
						om = ObjectMode.body;
					}
					
					
					bool isComponentSelected = false;
					// Vertices to fit are marked here. Vertex, skin and component modes mark
					// visible weighted vertices, edge mode marks both end vertices of each
					// selected visible edge, and polygon mode marks every vertex of each selected
					// visible polygon.
					switch (om)
					{
						case ObjectMode.skin:
						case ObjectMode.vertex:
						case ObjectMode.component:
							
							foreach (CharacterHolder ch in arlModelCharacters)
							{
								foreach (Component cmp in ch.components)
								{
									if (!cmp.Disabled)
									{
										foreach (Vertex vertex in cmp.ar_Vertexs)
										{
											if (!BaseVertex.IsHidden(vertex))
											{
												if (vertex.weight != 0)
												{
													vertex.generalFlag = true;
													isComponentSelected = true;
												}
											}
										}
									}
								}
							}
							break;
						case ObjectMode.edge:
							foreach (CharacterHolder ch in arlModelCharacters)
							{
								foreach (Component cmp in ch.components)
								{
									if (!cmp.Disabled)
									{
										foreach (Edge edge in cmp.ar_Edges)
										{
											if (!BaseEdge.IsHidden(edge))
											{
												if (edge.selected)
												{
													(BaseEdge.GetVertA(edge)).generalFlag = true;
													(BaseEdge.GetVertB(edge)).generalFlag = true;
													isComponentSelected = true;
												}
											}
										}
									}
								}
							}
							break;
						case ObjectMode.polygon:
						
							foreach (CharacterHolder ch in arlModelCharacters)
							{
								foreach (Component cmp in ch.components)
								{
									if (!cmp.Disabled)
									{
										foreach (Polygon poly in cmp.ar_Polys)
										{
											if (!poly.hidden)
											{
												if (poly.selected)
												{
													foreach (BaseVertex v in BasePolygon.GetVertexArray(poly))
													{
														((Vertex)v).generalFlag = true;
														isComponentSelected = true;
													}
												}
											}
										}
									}
								}
							}
							
							break;
					}
					
					// When nothing is marked, the left mouse button is not down and objectOnly is
					// off, the element highlighted under the cursor is framed instead. If several
					// are highlighted, the vertex wins over the edge and the edge over the
					// polygon.
					if (!isComponentSelected && !graphicWindow.selectedPresentTarget.cursorClerk.mouseLeft && !objectOnly)
					{
						if (streamLineEngine.HighlightedVertex != null)
						{
							om = ObjectMode.vertex;
						}
						else if (streamLineEngine.HighlightedEdge != null)
						{
							om = ObjectMode.edge;
						}
						else if (streamLineEngine.HighlightedPoly != null)
						{
							om = ObjectMode.polygon;
						}

						 switch (om)  
						{
							case ObjectMode.vertex:
								Vertex v;
						
								if ((v = streamLineEngine.HighlightedVertex) != null)
								{
									v.generalFlag = true;
									isComponentSelected = true;
								}
								break;
							case ObjectMode.edge:
								Edge edge;
								if ((edge = streamLineEngine.HighlightedEdge) != null)
								{
									// On a subdivided component, the highlighted edge is traced up
									// to its top parent edge and every sub-edge of that parent is
									// marked. The whole parent edge is framed, not one subdivided
									// piece.
									Edge[] aEdges = edge.component.subdivisionParentComponent == null ? new Edge[] { edge } : (Edge[])new ArrayList(Edge.GetSubEdges(Edge.GetTopSubParentEdge(edge))).ToArray(typeof(Edge));

									foreach (Edge edge2 in aEdges)
									{
										(BaseEdge.GetVertA(edge2)).generalFlag = true;
										(BaseEdge.GetVertB(edge2)).generalFlag = true;
									}
									
									isComponentSelected = true;
								}
								break;
							case ObjectMode.polygon:
								Polygon poly;
								if ((poly = streamLineEngine.HighlightedPoly) != null)
								{
									// Polygons follow the same rule: on a subdivided component,
									// all sub-polygons of the top parent polygon are marked.
									Polygon[] aPolygons = poly.component.subdivisionParentComponent == null ? new Polygon[] { poly } : Polygon.GetSubPolys(Polygon.GetTopSubParentPoly(poly));

									foreach (Polygon poly2 in aPolygons)
									{
										foreach (BaseVertex v2 in BasePolygon.GetVertexArray(poly2))
										{
											((Vertex)v2).generalFlag = true;
										}
									}
								}
								
								isComponentSelected = true; 
								break;
						}
					}

					// The spline characters' flags are cleared here and set again only for splines
					// that contribute selected points in vertex mode. The averaging below relies
					// on these flags.
					foreach (CharacterHolder ch in arlSplineChatacters)
					{
						ch.generalFlag = false;
					}
					
					// Each marked vertex also marks its character and extends the box. Its stored
					// position is moved to world space by the component frame's
					// CombinedTransformationMatrix, the same transform used again in the radius
					// pass.
					foreach (CharacterHolder ch in arlModelCharacters)
					{
						foreach (Component cmp in ch.components)
						{
							if (!cmp.Disabled)
							{
								foreach (Vertex vertex in cmp.ar_Vertexs)
								{
									if ((vertex).generalFlag)
									{
										ch.generalFlag = true;
										Vector3 p = Vector3.TransformCoordinate(cmp.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, cmp.frame.CombinedTransformationMatrix);

										if (xMin > p.X) xMin = p.X;
										if (xMax < p.X) xMax = p.X;
										if (yMin > p.Y) yMin = p.Y;
										if (yMax < p.Y) yMax = p.Y;
										if (zMin > p.Z) zMin = p.Z;
										if (zMax < p.Z) zMax = p.Z;
										nVerts++;

									}
								}
							}
						}
					}

					// Selected spline points count only in vertex mode. GetPointInfo on curve 0
					// yields each point's position, which goes into the box unchanged.
					if (om == ObjectMode.vertex)
					{
						foreach (CharacterHolder ch in arlSplineChatacters)
						{
							if (!ch.hidden_XXX)
							{
								CurveCharacter cc = (CurveCharacter)ch.CharacterObject;
								Curve z = (Curve)cc.curves[0];
								for (int i = 0; i < z.points.Count; i++)
								{
									if (((CubicPoint)z.points[i]).selected)
									{
										ch.generalFlag = true;
										cc.GetPointInfo(0, i, out k);
										if (xMin > k.X) xMin = k.X;
										if (xMax < k.X) xMax = k.X;
										if (yMin > k.Y) yMin = k.Y;
										if (yMax < k.Y) yMax = k.Y;
										if (zMin > k.Z) zMin = k.Z;
										if (zMax < k.Z) zMax = k.Z;
										nVerts++;
									}
								}
							}
						}
					}

					if (nVerts > 0)
					{
						emptyScene = false;

						// The average ObjectRadius of the marked characters is used only when
						// exactly one point was found. For example, marked characters with radii 4
						// and 6 give 5.
						float avgVolumeRadius = 0;
						int avgVolumeRadiusDivisor = 0;
						foreach (CharacterHolder ch in arlModelCharacters) if (ch.generalFlag)
						{
							avgVolumeRadius += ch.CharacterObject.ObjectRadius;
							avgVolumeRadiusDivisor++;
						}
						foreach (CharacterHolder ch in arlSplineChatacters) if (!ch.hidden_XXX && ch.generalFlag)
							{
								avgVolumeRadius += ch.CharacterObject.ObjectRadius;
								avgVolumeRadiusDivisor++;
							}
						avgVolumeRadius *= 1f/(float)avgVolumeRadiusDivisor;

						// The center is the midpoint of the box; x spanning -2 to 6 gives a center
						// x of 2.
						vPos = new Vector3(xMin + 0.5F * (xMax - xMin), yMin + 0.5F * (yMax - yMin), zMin + 0.5F * (zMax - zMin));

						Vector3 tmp;

						// The radius becomes the largest distance from the center to any marked
						// point, so a sphere of that radius holds every one of them. The same
						// points and transforms as the box pass are revisited.
						foreach (CharacterHolder ch in arlModelCharacters)
						{
							foreach (Component cmp in ch.components)
							{
								if (!cmp.Disabled)
								{
									foreach (Vertex vertex in cmp.ar_Vertexs)
									{
										if (vertex.generalFlag)
										{
											Vector3 p = Vector3.TransformCoordinate(cmp.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, cmp.frame.CombinedTransformationMatrix);

											float hypotenuse;
											if (secondPass)
											{
												Vector3 direction; 
												
												if (prt.orthographicView)
													direction = My3DUtil.NormalizeVector3(prt.vEyeLookAtPt - prt.vEyePt);
												else
													direction = My3DUtil.NormalizeVector3(p - prt.vEyePt);

												Vector3 offset = p - vPos - Vector3.Dot(p - vPos, direction) * direction;

												hypotenuse = offset.Length();
											}
											else
											{
												tmp = p - vPos;
												hypotenuse = tmp.Length();
											}

											if (hypotenuse > radius)
												radius = hypotenuse;
										}
									}
								}
							}
						}


						if (om == ObjectMode.vertex)
						{
							foreach (CharacterHolder ch in arlSplineChatacters)
							{
								if (!ch.hidden_XXX)
								{
									CurveCharacter cc = (CurveCharacter)ch.CharacterObject;
									Curve z = (Curve)cc.curves[0];
									for (int i = 0; i < z.points.Count; i++)
									{
										if (((CubicPoint)z.points[i]).selected)
										{
											ch.generalFlag = true;
											cc.GetPointInfo(0, i, out l);

											float hypotenuse;
											if (secondPass)
											{
												Vector3 direction;

												if (prt.orthographicView)
													direction = My3DUtil.NormalizeVector3(prt.vEyeLookAtPt - prt.vEyePt);
												else
													direction = My3DUtil.NormalizeVector3(l - prt.vEyePt);

												Vector3 offset = l - vPos - Vector3.Dot(l - vPos, direction) * direction;

												hypotenuse = offset.Length();
											}
											else
											{
												tmp = l - vPos;
												hypotenuse = tmp.Length();
											}

											if (hypotenuse > radius)
												radius = hypotenuse;
										}
									}

								}
							}
						}

						// A single point lies on the center and gives radius 0, so a tenth of the
						// average object radius is used instead. An average of 5 gives 0.5, then
						// 0.6 after the 1.2 scale.
						if( nVerts==1 )
							radius = avgVolumeRadius*.1f;
					}
					
						
				}

				radius *= 1.2F;  //overshoot a tad can avoid frustrum clipping

				// The 1.2 scale has already been applied at this point. The fallback below resets
				// radius to 0 and computes its own value without that factor.
				if (emptyScene)
				{
					vPos = Vector3.Zero;
					radius = 0;
					// Fallback candidates are the visible characters, limited to selected ones
					// when selectedOnly is set. Instances, cameras, guide lines and non-mesh
					// characters are added directly. Mesh characters are added only when at least
					// one component is not hidden.
					ArrayList arlAllValidCharacters = new ArrayList();
					foreach (CharacterHolder carC in AllCharacters_IncludeLatticeObjects)
					{
						if (!carC.hidden_XXX)
						{
							if (carC.Selected || !selectedOnly)
							{
								if (!carC.isInstance)
								{
									if (carC.IsCameraObject || carC.isGuidLineObject)
									{
										arlAllValidCharacters.Add(carC);
									}
									else
									{
										if (carC.isMeshObject)
										{

											foreach (Component cmp in carC.components)
											{
												if (!cmp.hidden)
												{
													arlAllValidCharacters.Add(carC);
													break;
												}

											}

										}
										else
										{
											arlAllValidCharacters.Add(carC);
										}
									}
								}
								else
								{
									arlAllValidCharacters.Add(carC);
								}
							}
						}
					}


					// A character being built by CreateBasicObjectOp is added after its profile
					// data is recomputed, even though it is not taken from the scene list.
					if (currentOperation != null && currentOperation is CreateBasicObjectOp)
					{
						CharacterHolder ch = ((CreateBasicObjectOp)currentOperation).CreatedCharacter;
						if (ch != null)
						{
							ch.ComputeProfileData();
							arlAllValidCharacters.Add(ch);
						}
					}

					// Draw-mesh line objects replace every other candidate, so only they are
					// framed.
					if (aRefObjects != null && aRefObjects.Count > 0)
					{
						if (aRefObjects.Count > 0)
						{
							arlAllValidCharacters.Clear();
						}

						foreach (CharacterHolder c in aRefObjects)
						{
							arlAllValidCharacters.Add(c);
						}
					}

					// When the selection filter left nothing, the scan runs again over all visible
					// characters and ignores selection.
					if (arlAllValidCharacters.Count == 0)
					{
						foreach (CharacterHolder carC in AllCharacters_IncludeLatticeObjects)
						{
							if (!carC.hidden_XXX)
							{
								if (!carC.isInstance)
								{
									if (carC.IsCameraObject || carC.isGuidLineObject)
									{
										arlAllValidCharacters.Add(carC);
									}
									else
									{
										if (carC.isMeshObject)
										{

											foreach (Component cmp in carC.components)
											{
												if (!cmp.hidden)
												{
													arlAllValidCharacters.Add(carC);
												}

											}

										}
										else
										{
											arlAllValidCharacters.Add(carC);
										}
									}
								}
								else
								{
									arlAllValidCharacters.Add(carC);
								}
							}
						}

					}


					if (arlAllValidCharacters.Count > 0)
					{
						emptyScene = false;
						isObjectBound = true;

						// generalFlag serves as a membership mark here. All candidates are
						// cleared, then the objectOnly characters are set, so only characters
						// present in both lists are kept. For example, candidates A, B, C and
						// gathered B, D leave only B.
						if (arlObjectsBeingFitted.Count > 0)
						{
							foreach (CharacterHolder ch in arlAllValidCharacters) ch.generalFlag = false;
							foreach (CharacterHolder ch in arlObjectsBeingFitted) ch.generalFlag = true;

							ArrayList arlObjectsToBeFit = new ArrayList();
							foreach (CharacterHolder ch in arlAllValidCharacters)
							{
								if (ch.generalFlag)	arlObjectsToBeFit.Add(ch);
							}

							arlAllValidCharacters = arlObjectsToBeFit;
						}

						xMin = float.MaxValue;
						xMax = float.MinValue;
						yMin = float.MaxValue;
						yMax = float.MinValue;
						zMin = float.MaxValue;
						zMax = float.MinValue;

						
						// A mesh character adds a cube of half-side ObjectRadius around its
						// ObjectPosition. For an instance, the source position is taken back
						// through the inverse of the source ObjectMatrix and then placed by
						// InstanceTransformMatrix. Its radius is multiplied by the largest
						// instance scale component; a scale of (1, 2, 0.5) doubles it.
						foreach (CharacterHolder ch in arlAllValidCharacters)
						{
							if (ch.isMeshObject)
							{
								Vector3 vPositionToFit;
								float objectRadiusToFit;

								if (ch.isInstance)
								{
									vPositionToFit = ch.instanceSourceCharacterHolder.CharacterObject.ObjectPosition;
									objectRadiusToFit = ch.instanceSourceCharacterHolder.CharacterObject.ObjectRadius;
									vPositionToFit = Vector3.TransformCoordinate(vPositionToFit, Matrix.Invert(ch.instanceSourceCharacterHolder.CharacterObject.ObjectMatrix) * ch.InstanceTransformMatrix);
									objectRadiusToFit *= Math.Max(ch.vInstanceScale.X, Math.Max(ch.vInstanceScale.Y, ch.vInstanceScale.Z));
								}
								else if (ch.IsCameraObject)
								{
									vPositionToFit = ch.CharacterObject.ObjectPosition;
									objectRadiusToFit = 300* graphicWindow.volumeScale; //best not to use the camera plane dimensions; rather we want to fit to the object that is attached to the camera
								}
								else if (ch.isGuidLineObject)
								{
									// Guide lines, like cameras, use a fixed radius scaled by the
									// window's volumeScale rather than a measured size.
									vPositionToFit = ch.CharacterObject.ObjectPosition;
									objectRadiusToFit = 300 * graphicWindow.volumeScale;
								}
								else
								{
									vPositionToFit = ch.CharacterObject.ObjectPosition;
									objectRadiusToFit = ch.CharacterObject.ObjectRadius;
								}

								if (xMin > (vPositionToFit.X - objectRadiusToFit)) xMin = vPositionToFit.X - objectRadiusToFit;
								if (xMax < (vPositionToFit.X + objectRadiusToFit)) xMax = vPositionToFit.X + objectRadiusToFit;
								if (yMin > (vPositionToFit.Y - objectRadiusToFit)) yMin = vPositionToFit.Y - objectRadiusToFit;
								if (yMax < (vPositionToFit.Y + objectRadiusToFit)) yMax = vPositionToFit.Y + objectRadiusToFit;
								if (zMin > (vPositionToFit.Z - objectRadiusToFit)) zMin = vPositionToFit.Z - objectRadiusToFit;
								if (zMax < (vPositionToFit.Z + objectRadiusToFit)) zMax = vPositionToFit.Z + objectRadiusToFit;
							}
						}

						// Non-mesh characters are handled as curve characters. Every control point
						// of the first curve, moved by the curve holding matrix, extends the box.
						foreach (CharacterHolder ch in arlAllValidCharacters)
						{
							if (!ch.isMeshObject)
							{
								CurveCharacter cc = (CurveCharacter)(ch.character);
								Curve z = (Curve)(cc.curves[0]);

								Matrix mat = cc.GetCurveHoldingMatrix();
								foreach (CubicPoint p in z.points)
								{
									Vector3 v = Vector3.TransformCoordinate(p.vPos, mat);

									if (xMin > v.X) xMin = v.X;
									if (xMax < v.X) xMax = v.X;
									if (yMin > v.Y) yMin = v.Y;
									if (yMax < v.Y) yMax = v.Y;
									if (zMin > v.Z) zMin = v.Z;
									if (zMax < v.Z) zMax = v.Z;
								}
							}
						}

						// The center is the box midpoint and the radius is half the longest side.
						// Sizes of 4, 10 and 6 give a radius of 5.
						float xSize = xMax - xMin;
						float ySize = yMax - yMin;
						float zSize = zMax - zMin;

						vPos = new Vector3(xMin + xSize / 2, yMin + ySize / 2, zMin + zSize / 2);
						radius = .5F *  Math.Max(xSize, Math.Max(zSize, ySize));
					}

					// The draw-mesh interest point moves the center but keeps the radius found
					// from the bounds.
					if (rv3 != null)
					{
						vPos = rv3.v;
					}

				}


			}

			// viewFocusSetTime is stamped with the absolute DirectX timer only when something was
			// found to frame.
			if (!emptyScene)
			{
				graphicWindow.viewFocusSetTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
			}

			// The floor keeps the returned radius positive even for an empty scene or zero-sized
			// bounds.
			radius = Math.Max(radius, 0.0000000001f);
		}

		/// <summary>
		/// Returns the world point under the screen position x, y to use as a camera focus, or null
		/// when nothing suitable lies there.
		/// </summary>
		public ReferenceVector3 GetCameraFocusPoint(float x, float y)
		{
			bool includeXbarrelLines = true;
			if (this.currentObjectMode == ObjectMode.body || this.currentObjectMode == ObjectMode.component || this.currentObjectMode == ObjectMode.polygon
				|| this.currentObjectMode == ObjectMode.border || this.currentObjectMode == ObjectMode.edge || this.currentObjectMode == ObjectMode.vertex || this.currentObjectMode == ObjectMode.none)
			{

				object pt1 = null;
				Vector3 vPt1 = Vector3.Zero;
				bool flagEmbreePt1Valid = false;


				// Embree is tried only when its thread is idle and the polygon scene is committed.
				// Any exception switches the static UseEmbree off, so later calls skip it; the
				// exception is shown only while debugging.
				if (AbstractGraphicWindow.UseEmbree)
				{
					try
					{
						if (!streamLineEngine.IsEmbreeThreadActive && Util.embreeSceneCommited_Poly)
						{
							pt1 = streamLineEngine.DetectPolygonByEmbree(x, y, out vPt1);
							flagEmbreePt1Valid = true;
						}
					}
					catch (Exception e)
					{
						if (AbstractGraphicWindow.DebugingStatic)
						{
							MessageBox.Show(e.ToString());
						}

						AbstractGraphicWindow.UseEmbree = false;
					}
				}

				ReferenceVector3 refPt = null;

				ArrayList ar3DScreenIntersectTasks = new ArrayList();

				// When Embree gave a result, non-instance meshes are left out of the ray test
				// because Embree already covered them. Boolean-hidden and hidden characters are
				// skipped, and the current operation's objects of interest are added.
				foreach (CharacterHolder c in this.AllModelCharacters)
				{
					if (flagEmbreePt1Valid && c.isMeshObject && !c.isInstance)
					{
						continue;
					}

					if (!c.BooleanHidden)
					{
						if (!c.hidden_XXX)
						{
							{
								ar3DScreenIntersectTasks.Add(c);
							}
						}
					}
				}

				if (currentOperation != null)
				{
					ArrayList arlObjectsRelevant = currentOperation.ObjectsOfInterest;


					if (arlObjectsRelevant != null)
					{
						foreach (CharacterHolder ch in arlObjectsRelevant)
						{
							ar3DScreenIntersectTasks.Add(ch);
						}
					}
				}

				bool flagObjectHit = Util.GetScrRayObjectInterceptPoint(x, y, this.graphicWindow, ar3DScreenIntersectTasks, null, false, out Vector3 v, out Vector3 vBarrelVector, out object objDets);

				if (flagObjectHit)
				{
					refPt = new ReferenceVector3(v);
				}

				// When no ray hit was found and retopo mode is on, the ray is tried again against
				// visible frozen retopo reference objects.
				if (refPt == null)
				{
					if (this.sceneExplorerControl.RetopoModeEnabled)
					{
						ArrayList arReferenceObjectsIntersectPotential = new ArrayList();
						if (this.sceneExplorerControl.RetopoModeEnabled)
						{
							foreach (CharacterHolder c in this.sceneExplorerControl.retopoReferenceObjects)
							{
								if (!c.hidden_XXX && c.freezed)
								{
									{
										arReferenceObjectsIntersectPotential.Add(c);
									}
								}
							}
						}

						if (arReferenceObjectsIntersectPotential.Count > 0 && Util.GetScrRayObjectInterceptPoint(true, x, y, this.graphicWindow, arReferenceObjectsIntersectPotential, null, (Component)null, false, false, false, false, false, out v, out vBarrelVector, out objDets) && objDets != null)
						{
							refPt = new ReferenceVector3(v);
						}

					}
				}

				// A hit on a polygon of a frozen character is thrown away unless snapping to
				// frozen objects is enabled.
				if (objDets != null && objDets is Polygon && (((Polygon)objDets).component.characterHolder.freezed) && !CharacterHolder.SnapToFrozenObjectEnabled)
				{
					objDets = null;
					refPt = null;
				}

				// With both an Embree hit and a ray hit, each is projected onto the eye-to-look-at
				// vector and the smaller projection, the one nearer the eye, is kept along with
				// its hit object.
				if (pt1 != null)
				{
					if (refPt == null)
					{
						objDets = pt1;
						refPt = new ReferenceVector3(vPt1);
					}
					else
					{
						Vector3 eyeV = this.graphicWindow.selectedPresentTarget.vEyePt;
						Vector3 lortV = this.graphicWindow.selectedPresentTarget.vEyeLookAtPt - this.graphicWindow.selectedPresentTarget.vEyePt;

						if (Vector3.Dot(vPt1 - eyeV, lortV) < Vector3.Dot(refPt.v - eyeV, lortV))
						{
							objDets = pt1;
							refPt = new ReferenceVector3(vPt1);
						}
					}
				}

				object pt3 = null;

				ReferenceVector3 v3 = null;

				// The snapping tolerance is a shared static, so it is set for this lookup and
				// restored afterwards. The empty catch means a failing GetSnapPoint only leaves v3
				// null, and the restore still runs.
				int hack = AnimationDesignGraphicWindow.snappingToleranceSet;

				AnimationDesignGraphicWindow.snappingToleranceSet = 3;
				try
				{
					v3 = GetSnapPoint(true, null, x, y, false, false, false
			, false, false, true, false, false, true, false, false, null, out pt3);
					if (pt3 != null && pt3 is Polygon && (((Polygon)pt3).component.characterHolder.freezed) && !CharacterHolder.SnapToFrozenObjectEnabled)
					{
						pt3 = null;
						v3 = null;
					}
				}
				catch { }

				AnimationDesignGraphicWindow.snappingToleranceSet = hack;

				ArrayList arlTemp = new ArrayList();

				if (refPt != null)
				{
					arlTemp.Add(refPt.v);
				}

				// A snap result becomes a candidate only when the snapped object is itself a
				// ReferenceVector3.
				if (v3 != null)
				{
					if (pt3 != null && pt3 is ReferenceVector3)
					{
						arlTemp.Add(v3.v);
					}
				}

				streamLineEngine.GetCameraFocusPoint(x, y, arlTemp);


				// When a retopo reference object exists, the cursor ray in world space is also
				// intersected through the scene explorer, and any hit point becomes a candidate.
				if (sceneExplorerControl.HasRetopoReferenceObject)
				{
					Vector3 vecA = Vector3.Zero;
					Vector3 vecB = Vector3.Zero;
					this.graphicWindow.SelectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out vecA, out vecB);

					Polygon polyA;
					Vector3 vXa;

					sceneExplorerControl.GetNonScreenIntersectPoint(null, vecA, vecB, out polyA, out vXa);

					if (polyA != null)
					{
						arlTemp.Add(vXa);
					}
				}

				// Each candidate's depth is the dot product of eye minus point with the unit
				// vector from look-at to eye, which equals its distance in front of the eye.
				// Depths 3 and 7 pick 3; on a tie the first candidate is kept.
				ReferenceVector3 ptResult = null;
				if (arlTemp.Count > 0)
				{

					float smallestDist = float.MaxValue;

					foreach (Vector3 item in arlTemp)
					{
						Vector3 vWork = this.graphicWindow.selectedPresentTarget.vEyePt;
						Vector3 vDir = My3DUtil.NormalizeVector3(this.graphicWindow.selectedPresentTarget.vEyePt - this.graphicWindow.selectedPresentTarget.vEyeLookAtPt);
						float tmp = Vector3.Dot(vWork - item, vDir);
						if (tmp < smallestDist)
						{
							ptResult = new ReferenceVector3(item);
							smallestDist = tmp;
						}
					}

				}

				// When the winning point is exactly the ray hit and that hit was an image-plane
				// polygon, null is returned.
				if (includeXbarrelLines && ptResult != null && objDets != null && objDets is Polygon && ((Polygon)objDets).component.characterHolder.character.isImagePlane && refPt != null && refPt.v ==  ptResult.v)
				{
					ptResult = null;
				}

				return ptResult;
			}
			else if (currentObjectMode == ObjectMode.bone || currentObjectMode == ObjectMode.skin)
			{
				FindUnderCursorFrame(false, false, null, out CharacterHolder ch, out FrameDerived f, new CharacterHolder[0]);
				if (f != null)
				{
					return new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, f.CombinedTransformationMatrix));
				}

			}


			return null;
		}
         

		/// <summary>
		/// The cursor ray is intersected with a plane whose normal is the view direction and which
		/// passes through the look-at point. Null is returned when the ray is parallel to that
		/// plane.
		/// </summary>
		public ReferenceVector3 GetViewportPlaneSnapPoint(float x, float y)
		{
			ReferenceVector3 pt = null;
			AbstractGraphicWindow.PresentTarget  prt = this.graphicWindow.selectedPresentTarget;
			Vector3 vEyeLookAtpt = prt.vEyeLookAtPt;
			Vector3 vEyeOrientation = My3DUtil.NormalizeVector3(prt.vEyeLookAtPt - prt.vEyePt);
			// For this orthographic case the plane is moved to pass through the point that
			// DirectionalViewDefinitionMatrix maps the origin to, and its normal stays the view
			// direction.
			if (prt.orthographicView && (int)prt.viewType!= 0)
			{   //viewing from an orthographic view port from a cardinal direction outside of the scene
				vEyeLookAtpt = Vector3.TransformCoordinate(new Vector3(0, 0, 0), AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix);
			}

			Vector3 vStartWorld = Vector3.Zero;
			Vector3 vDirWorld = Vector3.Zero;
			prt.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out vStartWorld, out vDirWorld);

			Vector3 vXXX = Vector3.Zero;
			bool lineAndPlaneNotParallel = false, contLength = false;
			My3DUtil.GetLineAndPlaneIntersetPoint(vStartWorld, vDirWorld, vEyeLookAtpt, vEyeOrientation, ref vXXX, ref lineAndPlaneNotParallel, ref contLength);

			if (lineAndPlaneNotParallel)
			{
				pt = new ReferenceVector3(vXXX);
			}

			return pt;
		}

	}
}
