using System;
using System.IO;
using System.Windows;
using System.Diagnostics;

using System.Windows.Forms;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Concurrent;
using System.ComponentModel;

using SlimDX;
using SlimDX.Direct3D9;


namespace LanlaNor.AnimationDesign
{
    // ModelDesigner is in charge of the character modeling logic
    public partial class ModelDesigner: IVertexSelector {

#region Soft Selection Computing
        // Soft selects the vertices of the edited meshes by their distance to the selected splines
        private void CreateVertexSoftSelectionFromSplines() {

	        // Identify spline characters that are selected
            ArrayList splines;
	        ArrayList template;

	        // Splines with break points are left out below. If no editable mesh is selected the
	        // method does nothing, not even an undo key.
	        template = AllSelectedEditableMeshCharacters;
			// Editable meshes must be selected - otherwise do nothing.
		    if( template.Count > 0 ) {

				// Add all selected spline objects
                splines = new ArrayList();
                foreach( CharacterHolder ch in this.meshSplineCharacters ) {
					if( ch.Selected && ! ch.isMeshObject && ! ch.HasCurveBreakPoints ) {	// only use splines without break points
						splines.Add( ch );
					}
				}
				if( splines.Count > 0 ) {

					// Ensure the current character is a mesh object
					if( CharacterCurrent == null || ! CharacterCurrent.isMeshObject ) {
						// The current character must be a mesh before the undo key is recorded and
						// the switch to vertex mode happens.
						this.CharacterCurrent = (CharacterHolder)template[0];
					}

					// Record the vertex selection for undo
					this.undoRedoManager.CreateTemperaryVertexSelectionKey();
					// The vertex selection key is created and confirmed before any weight changes,
					// so undo restores the selection as it was before the spline pass.
					this.undoRedoManager.ConfirmTemperaryKey();

					OnVertexOperationPerformed();

					// Switch to vertex mode
					this.CurrentObjectMode = ObjectMode.vertex;

					// Ensure Soft selection mode is enabled
					if( !this.SoftSelectionEnabled ) {
                        ToggleSoftSelection();
					}

					// Gather Transformed Spline Points
                    ArrayList splienArPts = new ArrayList();
					foreach( CharacterHolder ch in splines ) {
						// Get Spline as a list of all spline points in outline
						CurveCharacter cc = (CurveCharacter)ch.character;
						Curve curve = (Curve)cc.curves[0];
						Matrix m = cc.GetCurveHoldingMatrix();
						// Each spline becomes one jagged array, one row of world-space points per
						// segment. Its index in splienArPts matches its index in splines, vCenters
						// and radius.
						Vector3[][] splineArPts = new Vector3[curve.segments.Count][];
						splienArPts.Add( splineArPts );
						for( int i = 0; i < curve.segments.Count; ++i) {

							// Transform local space points using the curve holding matrix
							CubicCurveSegment section = (CubicCurveSegment)curve.segments[i];
							Vector3[] points = splineArPts[i] = new Vector3[section.vPts.Length];
							for( int j = 0; j < section.vPts.Length; ++j) {
		                        points[j] = Vector3.TransformCoordinate(section.vPts[j], m);
							}
						}
					}

					// Gather Bounding Sphere of each spline
					ArrayList vCenters = new ArrayList();
					ArrayList radius = new ArrayList();
					foreach( CharacterHolder ch in splines ) {
						Vector3 center = new Vector3();
						float r = 0f;

						// Compute Bounding Sphere of Spline
						Curve curve = (Curve)((CurveCharacter)ch.character).curves[0];
						// The bounding sphere comes from the curve's own data and is used only to
						// reject vertices cheaply before the segment-by-segment distance search.
						curve.ComputeBoundingInfo( out center, out r );

						vCenters.Add( center );
						radius.Add( r );
					}

					// Compute the vertex soft selection of the edited objects
					float fallOut = this.SoftSelectionFallout;
					foreach( CharacterHolder editCharacter in template ) {

						foreach( Component c in editCharacter.components ) {
							Component component;

							if( c.Disabled ) continue;

							component = c;
							// Use the base mesh of subdivided components
							if( component.Subdivided ) component = component.baseMeshComponent;

							// Compute Vertex Weights for edit objects using the spline
						    if( component.ar_Vertexs.Length == 0 ) continue;

							// The Length < 1 test can never hold here because empty components
							// were skipped just above, so only the MultiThreadingDisabled flag
							// chooses the linear loop.
							if( AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Vertexs.Length < 1)
							{
								// Linear
								for( int i=0; i < component.ar_Vertexs.Length; ++i ) {

									// Get Component vertex local pos
	              Vertex v = (Vertex)component.ar_Vertexs[i];
							    float weight = 0f;	// default value

									// Ignore if invisible
									if( BaseVertex.IsHidden( (BaseVertex)v ) ) {
										Vertex.SetVertexWeight( v, weight );
										continue;
									}
									Vector3 vPos = BaseVertex.ComputeWorldPosition( (BaseVertex)v );

									// Find splines that are within range
									bool found = false;
									float minDistance = System.Single.MaxValue;
									for( int iSpline = 0; iSpline < splines.Count; ++iSpline ) {

										Curve curve = (Curve)((CurveCharacter)((CharacterHolder)splines[iSpline]).character).curves[0];
										Vector3[][] splineArPts = (Vector3[][])splienArPts[iSpline];
										Vector3 vCenter = (Vector3)vCenters[iSpline];
										float r = (float)radius[iSpline];

										// Discard Components not in range
										if( ( vPos - vCenter ).Length() > 1.1f * ( r + fallOut ) ) continue;	// Discard outside spline enveloping sphere
                                        
										// Compute Distance	from Vertex to Spline
										for( int iSeg = 0; iSeg < curve.segments.Count; ++iSeg ) {

											CubicCurveSegment seg = (CubicCurveSegment)curve.segments[iSeg];
											// The loop stops one point early because each step
											// uses the pair iPt and iPt + 1. A segment with fewer
											// than two points adds no distance.
											for( int iPt = 0; iPt < seg.vPts.Length - 1; ++iPt ) {
			                                    Vector3 a, b;
			                                    bool bMapToSpace;
			                                    Vector3 vClosest = new Vector3();

												// Lookup transformed spline points
												a = splineArPts[iSeg][iPt];
												b = splineArPts[iSeg][iPt + 1];

												bMapToSpace = true;
												My3DUtil.GetPointToLineDistance( vPos, a, b, bMapToSpace, ref vClosest );																

												// Compute the percentage of the spline up to this point - I can't use the Curve method since I need to use transformed spline points
												// To be fast, we just compute the percentage of the segment along the line that is closest to the vertex
											    float lenVClosestA = (vClosest - a).Length();
												float lenAB = (b - a).Length();
												// A zero-length piece (a equal to b) gives 0/0 or
												// x/0. The next line turns that NaN or infinity into
												// 0 so the closest point counts as lying at a.
												float percent = lenVClosestA / lenAB;
												if( float.IsInfinity( percent ) || float.IsNaN( percent ) ) percent = 0.0f;
												percent = Math.Min( 1.0f, percent );

												// Compute percentage of spline this location is at
												float percentInSpline = CubicCurveSegment.GetInSegmentLength( seg, iPt, percent );
												// segLengths[iSeg - 1] is added as the length before
												// this segment, so percentInSpline goes from a
												// length within the segment to a length from the
												// start of the spline.
												percentInSpline += ( iSeg > 0 ) ? curve.segLengths[iSeg - 1] : 0.0f;
												// Dividing by TotalLength gives a 0..1 position
												// along the whole spline. For example, 3 units into
												// a spline of length 12 gives 0.25. This value is
												// computed but the weight below does not use it.
												percentInSpline = ( curve.TotalLength == 0.0f )? 0.0f: percentInSpline / curve.TotalLength;
												if( float.IsInfinity( percentInSpline ) || float.IsNaN( percentInSpline ) ) percentInSpline = 0.0f;
												percentInSpline = Math.Min( 1.0f, percentInSpline );

												// Update Managed Vertex Soft Selection value
												float distance = (vClosest - vPos).Length();
												// Only distances strictly below the fallout count,
												// so the ratio passed to softSelectionClerk stays in
												// [0, 1). A vertex within the fallout of several
												// splines takes the nearest one.
												if( minDistance > distance && distance < fallOut ) {
													found = true;

													minDistance = distance;
												}
											}
										}	// finished examining this vertex against spline
									}
									if( found ) {
										// For example, a vertex 0.25 from the nearest spline with
										// a fallout of 1 asks the clerk for the value at 0.25. A
										// vertex that no spline reaches keeps weight 0.
										weight = softSelectionClerk.GetValue( minDistance / fallOut );
									}
									Vertex.SetVertexWeight( v, weight );
								}
							} else {

								// Parallel
								Parallel.ForEach(Partitioner.Create(0, component.ar_Vertexs.Length), (range, loopState) => {

									for( int i= range.Item1; i < range.Item2; ++i ) {

									    // Get Component vertex local pos
	              	Vertex v = (Vertex)component.ar_Vertexs[i];
							    float weight = 0f;	// default value

										// Ignore if invisible
										if( BaseVertex.IsHidden( (BaseVertex)v ) ) {
											Vertex.SetVertexWeight( v, weight );
											continue;
										}
										Vector3 vPos = BaseVertex.ComputeWorldPosition( (BaseVertex)v );

										// Find splines that are within range
										bool found = false;
										float minDistance = System.Single.MaxValue;
										for( int iSpline = 0; iSpline < splines.Count; ++iSpline ) {

											Curve curve = (Curve)((CurveCharacter)((CharacterHolder)splines[iSpline]).character).curves[0];
											Vector3[][] splineArPts = (Vector3[][])splienArPts[iSpline];
											Vector3 vCenter = (Vector3)vCenters[iSpline];
											float r = (float)radius[iSpline];

											// Discard Components not in range
											if( ( vPos - vCenter ).Length() > 1.1f * ( r + fallOut ) ) continue;	// Discard outside spline enveloping sphere
	                                        
											// Compute Distance	from Vertex to Spline
											for( int iSeg = 0; iSeg < curve.segments.Count; ++iSeg ) {

												CubicCurveSegment seg = (CubicCurveSegment)curve.segments[iSeg];
												for( int iPt = 0; iPt < seg.vPts.Length - 1; ++iPt ) {
				                                    Vector3 a, b;
				                                    bool bMapToSpace;
				                                    Vector3 vClosest = new Vector3();

													// Lookup transformed spline points
													a = splineArPts[iSeg][iPt];
													b = splineArPts[iSeg][iPt + 1];

													bMapToSpace = true;
													My3DUtil.GetPointToLineDistance( vPos, a, b, bMapToSpace, ref vClosest );																

													// Compute the percentage of the spline up to this point - I can't use the Curve method since I need to use transformed spline points
													// To be fast, we just compute the percentage of the segment along the line that is closest to the vertex
												    float lenVClosestA = (vClosest - a).Length();
													float lenAB = (b - a).Length();
													float percent = lenVClosestA / lenAB;
													if( float.IsInfinity( percent ) || float.IsNaN( percent ) ) percent = 0.0f;
													percent = Math.Min( 1.0f, percent );

													// Compute percentage of spline this location is at
													float percentInSpline = CubicCurveSegment.GetInSegmentLength( seg, iPt, percent );
													percentInSpline += ( iSeg > 0 ) ? curve.segLengths[iSeg - 1] : 0.0f;
													percentInSpline = ( curve.TotalLength == 0.0f )? 0.0f: percentInSpline / curve.TotalLength;
													if( float.IsInfinity( percentInSpline ) || float.IsNaN( percentInSpline ) ) percentInSpline = 0.0f;
													percentInSpline = Math.Min( 1.0f, percentInSpline );

													// Update Managed Vertex Soft Selection value
													float distance = (vClosest - vPos).Length();
													if( minDistance > distance && distance < fallOut ) {
														found = true;

														minDistance = distance;
													}
												}
											}	// finished examining this vertex against spline
										}
										if( found ) {
											weight = softSelectionClerk.GetValue( minDistance / fallOut );	// Select vertex based on distance to spline
										}
										Vertex.SetVertexWeight( v, weight );
									}
								});
							}

				            // Weights are written on the base mesh, so they are copied down to the
				            // most subdivided mesh, or the displayed mesh would show the old
				            // selection.
				            if( component.subdivisionComponent != null ) { // Synclonize the weights
				                Component.SynclonizeSelection_BaseMeshComponentToSubMeshComponent( component, (Component)component.mostSubDivisionMeshComponent );
				            }
						}

                        changeFlags.selectionChanged = true;
					}
				}	// finished here
			}
		}
#endregion

#region Operation Support Methods
  private void SetSelectedVertexAsEdgeFirstVertex() {
      if (this.UIProcessBlocked) return;

      if (currentObjectMode != ObjectMode.vertex) return;

      if (this.CharacterCurrent != null && this.CharacterCurrent.isMeshObject) {
        Cursor currentCursor = this.mainForm.Cursor;
        this.mainForm.Cursor = Cursors.WaitCursor;

        ArrayList affectedCharacters = new ArrayList();
        ArrayList allComponents = new ArrayList();
        ArrayList allSelectedVerts = new ArrayList();
        ArrayList allAffectedPolys = new ArrayList();
        
        ArrayList meshes = this.AllSelectedEditableMeshCharacters;
        foreach (CharacterHolder editChar in meshes) {
          ArrayList componentContainer = new ArrayList();
          ArrayList selVertsInCharContainer = new ArrayList();
          ArrayList allPolysContainer = new ArrayList();

          foreach (Component c in editChar.components) {
            if (c.Disabled) continue;
                        
            Component component = c;

            // Use the base mesh of subdivided components
            if (component.Subdivided) component = component.baseMeshComponent;

            ArrayList vertsSelected = new ArrayList();
            foreach (Vertex v in component.ar_Vertexs)
              if (v.weight == 1.0f && !BaseVertex.IsHidden((BaseVertex)v)) vertsSelected.Add(v);

            if (vertsSelected.Count > 0) {
              componentContainer.Add(component);
              selVertsInCharContainer.Add(vertsSelected);

              ArrayList allPolysOnChar = new ArrayList();
              allPolysContainer.Add(allPolysOnChar);

              // Get polys that will be effected
              if (vertsSelected.Count > 0) {
                // Mark the polys
                foreach (Polygon p in component.ar_Polys)
                  p.generalFlag = false;
                foreach (Vertex v in vertsSelected) {
                  foreach (Edge edge in BaseVertex.GetEdgeArray((BaseVertex)v)) {
                    if (BaseEdge.GetPolyA((BaseEdge)edge) != null)
                      BaseEdge.GetPolyA((BaseEdge)edge).generalFlag = true;
                    if (BaseEdge.GetPolyB((BaseEdge)edge) != null)
                      BaseEdge.GetPolyB((BaseEdge)edge).generalFlag = true;
                  }
                }

                // Collect the polys
                foreach (Polygon p in component.ar_Polys) {
                  // With symmetry on and a symmetry axis set, every polygon of the component is
                  // collected, because mirrored edges may also be flipped.
                  if (p.generalFlag || (this.IsSymmetryFlagOn && component.symmetryAxis > -1)) {
                    allPolysOnChar.Add(p);
                  }
                }
              }
            }
          }

          if (componentContainer.Count > 0) {
            affectedCharacters.Add(editChar);
            allComponents.Add(componentContainer);
            allSelectedVerts.Add(selVertsInCharContainer);
            allAffectedPolys.Add(allPolysContainer);
          }
        }

        if (affectedCharacters.Count > 0) {
          UndoRedoManager.UndoRedoFlags flags = new UndoRedoManager.UndoRedoFlags();
          // With symmetry on, the undo key must not clear the vertex symmetry information, because
          // the flips below keep mirrored edges in step.
          if (this.IsSymmetryFlagOn) flags.vertexSymmetryInfoClearingSuppressed = true;

          // This temporary key is built from the affected characters and components before any
          // edge changes. It is later confirmed, unconfirmed or used for recovery, depending on
          // the outcome.
          undoRedoManager.CreateTemperaryEdgeVertexOrderKey("Set edge first vertex", affectedCharacters, allComponents, flags);

          // Rendering stays blocked while edges are rewritten, so a frame never draws a
          // half-updated mesh. renderBlocked is set back to false after the try/catch on both
          // paths.
          this.graphicWindow.renderBlocked = true;
          try {
            bool edgeOrderModified = false;

            for (int i = 0; i < affectedCharacters.Count; ++i) {
              CharacterHolder editChar = (CharacterHolder)affectedCharacters[i];
              ArrayList comps = (ArrayList)allComponents[i];
              ArrayList verts = (ArrayList)allSelectedVerts[i];

              for (int j = 0; j < comps.Count; ++j) {
                Component component = (Component)comps[j];
                bool activatedForMesh = false;

                // Make each selected vertex the first vertex of its edges
                ArrayList vSelectedOnComponent = (ArrayList)verts[j];
                if (vSelectedOnComponent.Count > 0) {
                  foreach (Vertex v in vSelectedOnComponent) {
                    foreach (Edge edge in BaseVertex.GetEdgeArray((BaseVertex)v)) {
                      // Swapping VertA and VertB puts the selected vertex first. If both ends of
                      // an edge are selected, whichever is processed last ends up first.
                      if (BaseEdge.GetVertA((BaseEdge)edge) != v) {
                        edgeOrderModified = true;
                        activatedForMesh = true;
                        BaseVertex temp = BaseEdge.GetVertA((BaseEdge)edge);
                        BaseEdge.SetVertA((BaseEdge)edge, BaseEdge.GetVertB((BaseEdge)edge));
                        BaseEdge.SetVertB((BaseEdge)edge, temp);
                        if (this.IsSymmetryFlagOn && component.symmetryAxis > -1) {
                          BaseEdge symEdge = BaseEdge.GetSymmetricalEdge((BaseEdge)edge);
                          if (symEdge != null) {
                            temp = BaseEdge.GetVertA(symEdge);
                            BaseEdge.SetVertA(symEdge, BaseEdge.GetVertB(symEdge));
                            BaseEdge.SetVertB(symEdge, temp);
                          }
                        }
                      }
                    }
                  }
                }
                // Triangles and subdivision are rebuilt only for components where at least one
                // edge was actually flipped.
                if (activatedForMesh) {
                  // recalculate all comprised triangles
                  component.UpdateMeshWithCustomNormalsMaintained();
                  if (component.subdivisionComponent != null && component.totalNumVertexs > 0) { 
                    Component.SubDivideComponent(component, component.subdivisionLevel);
                  }
                }
              }

              // Profile data is recomputed for every affected character, even when none of its
              // edges changed.
              editChar.ComputeProfileData();
            }

            // If no edge changed, the key is dropped, so a no-op leaves no undo step.
            if (edgeOrderModified) {
              undoRedoManager.ConfirmTemperaryKey();
              undoRedoManager.RemoveRedundantData();
              OnVertexOperationPerformed();
            } else {
              undoRedoManager.UnconfirmTemperaryKey();
            }

          } catch (Exception err) {
            if (AbstractGraphicWindow.DebugingStatic) {
              System.Windows.Forms.MessageBox.Show(err.ToString());
            }
            // On any exception the mesh is rolled back from the temporary key. The error is shown
            // only when static debugging is on.
            undoRedoManager.RecoverFromTemperaryKey();
          }

          this.graphicWindow.renderBlocked = false;

          changeFlags.selectionChanged = true;
        }

        // The saved cursor is restored only inside the mesh branch, which is the only branch that
        // set the wait cursor.
        this.mainForm.Cursor = currentCursor;
      }
      graphicWindow.SetLastShortcutOperation("Vertex Shortcut Tools", "Set Edge First Vertex");
    }
  #endregion

#region Vertex/Edge/Polygon Tools
        //
        // Remove vertices from polygons on the current mesh
        //
        private void RemoveVertices() {
            if (UIProcessBlocked) return;

            if (currentObjectMode != ObjectMode.vertex && currentObjectMode != ObjectMode.edge && currentObjectMode != ObjectMode.polygon) return;

            // In edge and polygon modes, deletion also requires the stream line engine to be
            // element-sensitive. Vertex mode always continues.
            if (currentObjectMode != ObjectMode.vertex && !this.streamLineEngine.isElementSensitive) return;

            RemoveVerticesInternal();
        }

        private void RemoveVerticesInternal() {
            // Null component and vertex arguments are passed on to the three-argument overload,
            // and only this no-argument path records the Delete shortcut.
            RemoveVerticesInternal(null, null);
            graphicWindow.SetLastShortcutOperation("Common Modeling Shortcut Tools", "Delete");
        }
        private void RemoveVerticesInternal(Component componentIn, ArrayList vertsIn) {
            RemoveVerticesInternal(componentIn, vertsIn, true);
        }
#endregion // Vertex/Edge/Polygon Tools
  }
}
