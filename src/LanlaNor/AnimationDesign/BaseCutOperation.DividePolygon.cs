/*
 * Cuts selected mesh components along visible 3D splines, and splits a single polygon along a set
 * of cut points projected onto its plane. CutBySpline3D opens a progress form whose callback
 * starts CutBySpline3D_Core on a side thread. The core pairs each spline with the component that
 * holds the vertex nearest to it, wraps all cuts in one temporary undo key, and rebuilds each
 * component's edge selection from the edges that a CutBySpline3D overload returns. DividePolygon
 * turns a polygon's corners and its cut points into linked FaceCutPointHolders in the plane's 2D
 * frame, hands them to Util.DividPolygon, and writes the resulting vertices back onto the cut
 * points. TidyUpCutRoute collapses runs of consecutive cut points on one edge, and, like
 * DividePolygon, overwrites CutPoint.generalFlag_XXX as scratch marking.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;

using SlimDX;
using LanlaNor;

using Debug=System.Diagnostics.Debug;
using static LanlaNor.AnimationDesign.ModelDesigner;


namespace LanlaNor.AnimationDesign {

    /// <summary>
    /// BaseCutOperation.CutBySpline3D ... Assigns a spline which will be cut, and calls the core method for cutting.
    /// </summary>
    public partial class BaseCutOperation : BaseModelingOperation
    {
		// This method handles the projection of cutting points to the plane of the polygon

		private void DividePolygon( Polygon p, ArrayList cutPts ) {
			// Each cut point must either carry a vertex that is one of p's corners or lie inside
			// p; a vertex that matches no corner throws before anything is divided.
			Component component = (Component)p.component;

			// Build the transformation matrix between the 3d world and the unfolded polygon

			Vector3 avgNormal =BasePolygon.GetAverageNormal( p );
			Vector3	center = BasePolygon.GetPolygonCenter( p );

			// The frame's Y axis is the average normal and its origin is the polygon center.
			// Transforming by its inverse (p2w) gives positions whose Y is the height along the
			// normal, so zeroing Y drops them onto the plane and leaves X and Z as 2D coordinates.
			Matrix w2p =My3DUtil.BuildMatrixFromYAxis( avgNormal );
			// SlimDX matrices are row-major, so M41..M43 hold the translation that places the
			// frame at the center.
			w2p.M41 = center.X;
			w2p.M42 = center.Y;
			w2p.M43 = center.Z;
			Matrix p2w = Matrix.Invert( w2p );
			
			// cutPointHolders receives the corners first and then the inserted points;
			// polygonPointHolders holds only the corners and is used to match cut points that
			// already sit on a corner.
			ArrayList cutPointHolders = new ArrayList();		// contains FaceCutPointHolders in the unfolded coordinate system of the face
			ArrayList polygonPointHolders = new ArrayList();	// contains the FaceCutPointHolders, but for the pre-cut unfolded points of the polygon

			BaseVertex[] ar_VertexBase = BasePolygon.GetVertexArray( p );
			BaseEdge[] ar_EdgeBase = BasePolygon.GetEdgeArray( p );
			
			for ( int i = 0; i < ar_VertexBase.Length; i++ ) {
				// Indices wrap so the last vertex neighbours the first, with edge i taken as the
				// edge after vertex i. For example, with 4 vertices, i = 0 gives previous vertex
				// 3, previous edge 3, next vertex 1 and next edge 0.
				Vertex vPrev = (Vertex)ar_VertexBase[(ar_VertexBase.Length + i - 1) % ar_VertexBase.Length];
				Vertex vCur = (Vertex)ar_VertexBase[i];
				Vertex vNext = (Vertex)ar_VertexBase[(i + 1) % ar_VertexBase.Length];
				Edge ePrev = (Edge)ar_EdgeBase[(ar_EdgeBase.Length + i - 1) % ar_EdgeBase.Length];
				Edge eNext = (Edge)ar_EdgeBase[i];
			
				// A corner holder has its result vertex and both incident edges set up front,
				// unlike holders for inserted points, whose resultVertex is read back after the
				// division.
				FaceCutPointHolder cur = new FaceCutPointHolder(new FaceCutPoint(null, null) { vertex = vCur });
				cur.resultVertex = vCur;
				cur.resultEdges.Add(ePrev);
				cur.resultEdges.Add(eNext);

				// The corner's component-local position is projected onto the plane, using the
				// same transform as the inserted points below.
				Vector3 vPos = Vector3.TransformCoordinate( vCur.component.ar_VertexGeometryInfos[vCur.vertexIndexInArray].vPos_XXX, p2w );
				vPos.Y = 0;
				cur.vPosUnfold = vPos;
				
				cutPointHolders.Add( cur );
				polygonPointHolders.Add( cur );
			}

			for ( int i = 0; i < ar_VertexBase.Length; i++ ) {
				// Links each corner to its ring neighbours so the outline exists as an adjacency
				// graph before the cut links are added.
				FaceCutPointHolder pPrev = (FaceCutPointHolder)cutPointHolders[(ar_VertexBase.Length + i - 1) % ar_VertexBase.Length];
				FaceCutPointHolder pCur = (FaceCutPointHolder)cutPointHolders[i];
				FaceCutPointHolder pNext = (FaceCutPointHolder)cutPointHolders[(i + 1) % ar_VertexBase.Length];

				pCur.adjCutPointHolders.Add( pPrev );
				pCur.adjCutPointHolders.Add( pNext );
			}

			// make the faceCutPointHolders for cut points

			ArrayList cutPts2 = new ArrayList();

			// Removes duplicate cut points while keeping their order: every flag is set, and the
			// first occurrence clears it so later copies are skipped. For example, [A, B, A]
			// becomes [A, B].
			foreach ( CutPoint cur in cutPts ){
				cur.generalFlag_XXX = true;
			}
			foreach ( CutPoint cur in cutPts ){
				if ( cur.generalFlag_XXX ){
					cur.generalFlag_XXX = false;
					cutPts2.Add( cur );
				}
			}
			cutPts = cutPts2;
			
			// make faceCutPointHolders of pre-exiting vertices and those of newly inserted vertices

			Hashtable cutPt_to_faceCutPointHolder = new Hashtable();

			// Maps each distinct cut point to its holder; the table is what links cut adjacency
			// and results back to the holders below.
			foreach ( CutPoint cut in cutPts ) {
				if ( cut.vertex != null ) {
					bool found = false;
					// There is no break, so if several corners match, the last one wins.
					foreach ( FaceCutPointHolder ex in polygonPointHolders ) {
						if ( ex.vertex == cut.vertex ) {
							found = true;
							cutPt_to_faceCutPointHolder[cut] = ex;
						}
					}
					if ( !found ) {
						throw new System.Exception();
					}
				} else {
					// insert the hit point as a new vertex
					FaceCutPointHolder cur = new FaceCutPointHolder( new FaceCutPoint( null, null ) { face = new Face( p ) } );
					cutPt_to_faceCutPointHolder[cut] = cur;

					Vector3 temp = CutPoint.GetWorldPosition( cut );
					// World position goes into component-local space through the inverse of the
					// combined transform. That is the space of the corners' vPos_XXX, so both sets
					// are projected consistently.
					temp = Vector3.TransformCoordinate( temp, Matrix.Invert( component.frame.CombinedTransformationMatrix ) );
					cur.vPos_XXX = new ReferenceVector3( temp );

					
					Vector3 vPos = Vector3.TransformCoordinate( temp, p2w );
					vPos.Y = 0;

					cur.vPosUnfold = vPos;

					cutPointHolders.Add( cur );
				}
			}
			// Copies the route's adjacency onto the holders. Neighbours with no holder in this
			// polygon come back null and are skipped, and links that already exist are not added
			// twice.
			foreach ( CutPoint cut in cutPts ) {
				FaceCutPointHolder curTempPt = (FaceCutPointHolder)cutPt_to_faceCutPointHolder[cut];
				foreach ( CutPoint adj in cut.adjCutPts ) {
					FaceCutPointHolder adjTempPt = (FaceCutPointHolder)cutPt_to_faceCutPointHolder[adj];
					if ( adjTempPt != null && !curTempPt.adjCutPointHolders.Contains( adjTempPt ) ) {
						curTempPt.adjCutPointHolders.Add( adjTempPt );
					}
				}
			}

			// Runs only after every holder and link exists, since the division consumes the whole
			// graph.
			Util.DividPolygon( p, cutPointHolders, false, true );

			// Only cut points that had no vertex take the holder's resultVertex; cut points that
			// were on a corner keep the vertex they had.
			foreach ( CutPoint cut in cutPt_to_faceCutPointHolder.Keys ) {
				FaceCutPointHolder temp = (FaceCutPointHolder)cutPt_to_faceCutPointHolder[cut];
				if ( cut.vertex == null ) {
					cut.vertex = temp.resultVertex;
				}
			}
		}


		// ----------------------------------------------------


		private ArrayList TidyUpCutRoute( ArrayList cutPts, bool closed ) {

			// Groups each run of consecutive route points that share one edge. A run whose
			// neighbour just beyond it is a vertex of that edge is removed entirely. Any other run
			// of two or more points shrinks to one point placed at the middle of the run's
			// edgePosition range. Points without an edge are kept, and the result keeps input
			// order.
			ArrayList lines = new ArrayList();
			ArrayList linesForTidyUp = new ArrayList();
		
			// Marks points already absorbed into a run, so each point joins at most one run.
			bool[] used = new bool[cutPts.Count];

			for ( int start = 0; start < cutPts.Count; start++ ) {
				if ( !used[start] ) {
					CutPoint startPt = (CutPoint)cutPts[start];
					if ( startPt.edge != null ) {
						used[start] = true;
						ArrayList resultLine = new ArrayList();

						bool crossAtEnd = false;

						// Walks backward from start. A closed route wraps, so with 5 points and
						// start 0, idx -1 becomes 4; an open route stops at the first element.
						for ( int i = 1; i < cutPts.Count; i++ ) {
							int idx = start - i;
							if ( idx < 0 && !closed ) {
								break;
							}
							idx = (cutPts.Count + idx) % cutPts.Count;
							CutPoint pt = (CutPoint)cutPts[idx];
							if ( pt.edge != null ) {
								if ( pt.edge != startPt.edge ) {
									break;
								}
								used[idx] = true;
								resultLine.Add( pt );
							} else if ( pt.vertex != null ) {
								// When the walk meets a vertex that is an endpoint of the run's
								// edge, crossAtEnd marks the whole run for removal. Any vertex
								// ends the walk either way.
								if ( BaseEdge.Contains( startPt.edge, BaseVertex.GetEdgeArray( pt.vertex ) ) ) {
									crossAtEnd = true;
									break;
								} else {
									break;
								}
							} else {
								break;
							}

						}

						// end counts the points taken by the forward walk so start = end skips
						// them. For example, start 2 with two forward matches gives end 4, and the
						// loop increment resumes at 5.
						int end = start;
						for ( int i = 1; i < cutPts.Count; i++ ) {
							int idx = start + i;
							if ( idx > cutPts.Count - 1 && !closed ) {
								break;
							}
							idx = idx % cutPts.Count;

							CutPoint pt = (CutPoint)cutPts[idx];
							if ( pt.edge != null ) {
								if ( pt.edge != startPt.edge ) {
									break;
								} else {
									end++;
									used[idx] = true;
									resultLine.Add( pt );
								}
							} else if (pt.vertex != null) {
								if ( BaseEdge.Contains( startPt.edge, BaseVertex.GetEdgeArray( pt.vertex ) ) ) {
									crossAtEnd = true;
									break;
								} else {
									break;
								}
							} else {
								break;
							}


						}
						start = end;

						// startPt is added last, so resultLine[0] is the nearest backward point if
						// any, otherwise the first forward point, otherwise startPt itself.
						resultLine.Add( startPt );

						if ( crossAtEnd ) {
							linesForTidyUp.Add( resultLine );
						} else {
							lines.Add( resultLine );
						}
					}
				}
			}

			// copy unnecessary
			ArrayList replacelines = new ArrayList();
			// Every point of a run that touches a vertex of its edge is dropped, including
			// startPt.
			foreach ( ArrayList resultLine in linesForTidyUp ) {
				foreach ( CutPoint pt in resultLine ) {
					replacelines.Add( pt );
				}
			}


			// average
			foreach ( ArrayList resultLine in lines ) {
				// Single-point runs stay untouched. The starting min of 1 and max of 0 assume
				// edgePosition lies in [0, 1]. For example, positions 0.2, 0.5 and 0.6 give 0.4 on
				// resultLine[0], and the other two points are dropped.
				if ( resultLine.Count > 1 ) {
					// TIDY UP THE TIP
					float min = 1;
					float max = 0;

					for ( int i = 0; i < resultLine.Count; i++ ) {
						CutPoint pt = (CutPoint)resultLine[i];

						if ( i > 0 ) {
							replacelines.Add( pt );
						}

						if ( min > pt.edgePosition ) { 
							min = pt.edgePosition;
						}

						if ( max < pt.edgePosition ) { 
							max = pt.edgePosition;
						}
					}
					
					( (CutPoint)resultLine[0] ).edgePosition = 0.5f * (min + max );
				}
			}

			// create final list
			foreach ( CutPoint pt in cutPts ) {
				// A set flag means keep. Replaced points clear it, and the filter below returns
				// the survivors in their original order.
				pt.generalFlag_XXX = true;
			}
			foreach ( CutPoint pt in replacelines ) {
				pt.generalFlag_XXX = false;
			}
			ArrayList cutPts2 = new ArrayList();
			foreach ( CutPoint pt in cutPts ) {
				if ( pt.generalFlag_XXX ) {
					cutPts2.Add( pt );
				}
			}
			return cutPts2;
		}

		

        public void CutBySpline3D()
        {

            // Starts work only when no side process is running; otherwise the call does nothing
            // beyond CleartUnderCursorVertexPrev.
            CleartUnderCursorVertexPrev();

            if (!AbstractGraphicWindow.IsSideProcessThreadOn)
            {
                // The form is given CutBySpline3D_SideThread as its callback and is stored on
                // modelDesigner, where that callback reads it back; it is placed manually at the
                // top-left.
                modelDesigner.selectRetopoOffsetPolysForm = new ProcessStateForm(modelDesigner.graphicWindow, null, true, CutBySpline3D_SideThread);
                modelDesigner.selectRetopoOffsetPolysForm.Location = new System.Drawing.Point(0, 0);
                modelDesigner.selectRetopoOffsetPolysForm.StartPosition = FormStartPosition.Manual;
                modelDesigner.selectRetopoOffsetPolysForm.Show();

            }
        }
        private void CutBySpline3D_SideThread()
        {
            System.Threading.ThreadStart t = new System.Threading.ThreadStart(CutBySpline3D_Core);
            int delay = 100;

            // Hands the form, the graphic window and the core entry point to
            // StartSideProcessThread with a delay of 100; the core runs on that side thread.
            AbstractGraphicWindow.StartSideProcessThread(modelDesigner.selectRetopoOffsetPolysForm, modelDesigner.graphicWindow, t, true, delay);
        }




        public void CutBySpline3D_Core()
        {

            CleartUnderCursorVertexPrev();

            ArrayList meshCharacters = modelDesigner.AllSelectedEditableMeshCharacters;
            ArrayList splineCharacters = modelDesigner.AllVisibleEditableSplineCharacters;


            //  The code below is used to filter out any splines in the selected list that are not fully in view

            ArrayList holdersOfSelectedSplinesNotCutByMouse = new ArrayList();
            // In body mode only selected splines are kept; otherwise only splines that pass
            // IsCurveInViewAndNotHasBreakPoints are kept. Removals are collected and applied after
            // the loop, because removing from an ArrayList during foreach would invalidate its
            // enumerator.
            foreach ( CharacterHolder holder in splineCharacters )
            {
                if ( modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.body )
                {
                    if ( !holder.Selected )
                    {
                        holdersOfSelectedSplinesNotCutByMouse.Add( holder );
                    }
                }
                else if ( !IsCurveInViewAndNotHasBreakPoints( graphicWindow, holder, false ) )
                {
                    holdersOfSelectedSplinesNotCutByMouse.Add( holder );
                }
            }

            foreach ( CharacterHolder holder in holdersOfSelectedSplinesNotCutByMouse )
            {
                splineCharacters.Remove( holder );
            }


            // end - do not cut those in hiding



            Hashtable splineHolder_to_component = new Hashtable();
            // split spline into points

            float paramOnSpline = 0;
            Vector3 nearestPoint = new Vector3();

            foreach ( CharacterHolder spHolder in splineCharacters ) {

                // A spline whose first curve has fewer than two points is skipped and gets no
                // component.
                if ( ( (Curve)( (CurveCharacter)spHolder.character ).curves[0] ).points.Count < 2 ) {
                    continue;
                }

                // For each spline, every non-hidden vertex of every in-view, non-subdivided,
                // enabled component of the selected meshes is measured in world space against its
                // closest point on the spline. The strict comparison keeps the first vertex on
                // ties.
                float nearestDistance = Single.MaxValue;
                Vertex nearestVertex = null;


                // find the nearest point from the closed spline
                foreach ( CharacterHolder chHolder in meshCharacters )
                {
                    foreach (Component component in chHolder.components)
                    {
                        if (!component.Subdivided &&
                            !component.Disabled &&
                            IsComponentInView(graphicWindow, component))
                        {
                            foreach (Vertex vertex in component.ar_Vertexs)
                            {
                                // Cancelling breaks only the vertex loop. Each later component's
                                // loop then stops at its first vertex, so the search winds down
                                // quickly, possibly with a partial nearest vertex.
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled == true) { break; }

                                if (!BaseVertex.IsHidden(vertex))
                                {
                                    Vector3 vPos = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix);

                                    CurveCharacter.GetClosestPointOnCurve((CurveCharacter)spHolder.character, vPos, 0, out paramOnSpline, out nearestPoint);
                                    float distance = (vPos - nearestPoint).Length();
                                    if (nearestDistance > distance)
                                    {
                                        nearestDistance = distance;
                                        nearestVertex = vertex;
                                    }
                                }
                            }
                        }
                    }
                }



                if ( nearestVertex != null ) {
                    BaseComponent component = nearestVertex.component;
                    // The table is keyed by component, and its value is the list of spline holders
                    // assigned to it, so several splines can share one component.
                    if ( splineHolder_to_component[component] == null ) {
                        splineHolder_to_component[component] = new ArrayList();
                    }
                    ((ArrayList)splineHolder_to_component[component]).Add( spHolder );
                }
            }



            if ( AbstractGraphicWindow.IsSideProcessThreadCancelled != true )
            {
                if (splineHolder_to_component.Count > 0)
                {
                    // These are parallel lists indexed by mesh character, and within each entry
                    // components[j] pairs with splines[j].
                    ArrayList meshChStoreds = new ArrayList();
                    ArrayList componentsStoreds = new ArrayList();
                    ArrayList splinesStoreds = new ArrayList();

                    foreach (CharacterHolder chHolder in meshCharacters)
                    {
                        ArrayList components = new ArrayList();
                        ArrayList splines = new ArrayList();

                        foreach (Component component in chHolder.components)
                        {
                            if (splineHolder_to_component[component] != null)
                            {
                                components.Add(component);

                                splines.Add(splineHolder_to_component[component]);
                            }
                        }
                        if (components.Count > 0)
                        {
                            meshChStoreds.Add(chHolder);

                            componentsStoreds.Add(components);

                            splinesStoreds.Add(splines);
                        }
                    }

                    if (meshChStoreds.Count > 0)
                    {
                        // Makes sure the current character is a mesh, falling back to the first
                        // affected one.
                        if (modelDesigner.CharacterCurrent == null || !modelDesigner.CharacterCurrent.isMeshObject)
                        {
                            modelDesigner.CharacterCurrent = (CharacterHolder)meshChStoreds[0];
                        }
                        Cursor oldCursor = modelDesigner.mainForm.Cursor;
                        modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

                        UndoRedoManager.UndoRedoFlags flags = new UndoRedoManager.UndoRedoFlags();

                        if (modelDesigner.IsSymmetryFlagOn)
                        {

                            flags.vertexSymmetryInfoClearingSuppressed = true;
                        }

                        // The temporary undo key is taken before any component changes, so a
                        // cancel or an exception can restore every component listed. Smooth group
                        // records are taken afterwards and cleared at the end whatever the
                        // outcome.
                        modelDesigner.undoRedoManager.CreateTemperaryBreakEdgeKey("Cut by spline", meshChStoreds, componentsStoreds, null, flags);


                        foreach (ArrayList components in componentsStoreds)
                        {
                            BaseComponent.RecordVertexSmoothGroupInfoRecord(components);
                        }



                        try
                        {
                            for (int i = 0; i < meshChStoreds.Count; i++)
                            {
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled == true) { break; }

                                ArrayList components = (ArrayList)componentsStoreds[i];
                                ArrayList splines = (ArrayList)splinesStoreds[i];

                                for (int j = 0; j < components.Count; j++)
                                {
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled == true) { break; }

                                    Component component = (Component)components[j];
                                    ArrayList splineHolders = (ArrayList)splines[j];

                                    // The edge selection is emptied and then each cut's edges are
                                    // included, so it ends up as exactly the edges returned for
                                    // this component's splines before selection is synchronised
                                    // from edges.
                                    component.MergeEdgeSelection(new ArrayList(), SelectionOperator.replace);

                                    foreach (CharacterHolder spHolder in splineHolders)
                                    {
                                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled == true) { break; }

                                        ArrayList retopoEdges = CutBySpline3D(spHolder, component, false);
                                        component.MergeEdgeSelection(retopoEdges, SelectionOperator.include);

                                    }
                                    component.SynclonizeSelectionByEdges();
                                }
                            }

                            // A cancel reverts all cuts, including ones already completed;
                            // otherwise the whole batch is confirmed as one undo step.
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled == true)
                            {
                                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                            }
                            else
                            {
                                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                            }
                        }
                        catch (System.Exception e)
                        {
                            // Any exception reverts the batch; the message box appears only in
                            // debug mode.
                            modelDesigner.undoRedoManager.RecoverFromTemperaryKey();

                            if (AbstractGraphicWindow.DebugingStatic)
                            {
                                MessageBox.Show(e.ToString());
                            }
                        }

                        foreach (CharacterHolder character in meshChStoreds)
                        {
                            BaseComponent.ClearVertexSmoothGroupInfoRecord(character.components);
                        }

                        // Flags the selection change for the designer and restores the cursor
                        // saved before the wait cursor was shown.
                        modelDesigner.changeFlags.selectionChanged = true;

                        modelDesigner.mainForm.Cursor = oldCursor;
                    }
                }
            }
		}
  
	}
}
