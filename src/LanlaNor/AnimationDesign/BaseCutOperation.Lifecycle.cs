/*
 * Manages the lifecycle and saved state of the cut tool as part of a partial class. The starting
 * pick of a cut (a vertex, edge or polygon, plus a second "back" pick for cut-through) is saved as
 * array indices in a RecordData and later resolved back to live mesh elements. Begin, Exit,
 * undo/redo, character changes and cancelled drags each clear different subsets of the pick and
 * drag fields. The visibility helpers choose per-view cull arrays by the selected present target
 * index, and the screen-position and Draw helpers turn the starting pick into an on-screen line.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign {
	public partial class BaseCutOperation : BaseModelingOperation {

        /// <summary>
        /// Builds the snapshot lazily on first request. While the recordData field stays non-null,
        /// every later call returns that same object, even if the initial picks have changed since.
        /// </summary>
        public override object GrapRecordData() {
            if(this.recordData == null) {
                CreateRecordData();
            }
            return this.recordData;
        }

        /// <summary>
        /// Only one of vertex, edge or polygon is searched, in that priority order, and the back
        /// pick is searched only in the front pick's component. With cut-through off, the loop
        /// stops at the front match. With it on, the loop runs to the end so the back element's
        /// index is found even when it comes after the front one.
        /// </summary>
        private void CreateRecordData() {
            RecordData recordData = new RecordData();

            // Picks are stored as indices rather than references, so the record can be resolved
            // against a rebuilt mesh in SetRecordData.
            if(initialVertex != null) {
                recordData.component = (Component)initialVertex.component;
                for(int i=0; i<recordData.component.totalNumVertexs; ++i) {
                    if( recordData.component.ar_Vertexs[i] == initialVertex ) {
                        recordData.initialVertexIndex = i;
                        if(!CutThroughUsed) {
                            break;
                        }
                    }
                    if( CutThroughUsed && recordData.component.ar_Vertexs[i] == initialVertex_Back ) {
                        recordData.initialVertexIndex_Back = i;
                    }
                }
            }else if(initialEdge != null) {
                recordData.component = (Component)initialEdge.component;
                for(int i=0; i<recordData.component.totalNumEdges; ++i) {
                    if( recordData.component.ar_Edges[i] == initialEdge ) {
                        recordData.initialEdgeIndex = i;
                        if(!CutThroughUsed) {
                            break;
                        }
                    }
                    if( CutThroughUsed && recordData.component.ar_Edges[i] == initialEdge_Back ) {
                        recordData.initialEdgeIndex_Back = i;
                    }
                }
            }else if(initialPoly != null) {
                recordData.component = (Component)initialPoly.component;
                for(int i=0; i<recordData.component.totalNumPolys; ++i) {
                    if( recordData.component.ar_Polys[i] == initialPoly ) {
                        recordData.initialPolyIndex = i;
                        if(!CutThroughUsed) {
                            break;
                        }
                    }
                    if( CutThroughUsed && recordData.component.ar_Polys[i] == initialPoly_Back ) {
                        recordData.initialPolyIndex_Back = i;
                    }
                }
            }

            // Positional data is copied whichever element type was picked, including the back
            // values when cut-through is not used.
            recordData.initialEdgePos = initialEdgePos;
            recordData.initialFaceIndex = initialFaceIndex;
            recordData.initialFaceEdgeIndex = initialFaceEdgeIndex;
            recordData.initialPolyPt = initialPolyPt;
            recordData.initialPolyPtTxU = initialPolyPtTxU;
            recordData.initialPolyPtTxV = initialPolyPtTxV;

            recordData.initialEdgePos_Back = initialEdgePos_Back;
            recordData.initialFaceIndex_Back = initialFaceIndex_Back;
            recordData.initialFaceEdgeIndex_Back = initialFaceEdgeIndex_Back;
            recordData.initialPolyPt_Back = initialPolyPt_Back;
            recordData.initialPolyPtTxU_Back = initialPolyPtTxU_Back;
            recordData.initialPolyPtTxV_Back = initialPolyPtTxV_Back;

            this.recordData = recordData;
        }

        /// <summary>
        /// Restores the initial picks from a snapshot made by CreateRecordData. Invalidate runs on
        /// every exit path, so the view refreshes even when nothing is restored.
        /// </summary>
        public override void SetRecordData(object objRecord) {
            ClearInitialInfo();

            if(objRecord == null) {
                Invalidate();
                return;
            }

            RecordData recordData = (RecordData)objRecord;
            if(recordData == null || recordData.component == null) {
                Invalidate();
                return;
            }

            // A record taken on a subdivision component is redirected to the most subdivided mesh
            // of the parent's base mesh. This reassigns the component on the passed-in record
            // object itself, so the redirect persists for later uses of the same record.
            if(recordData.component.subdivisionParentComponent != null) {
                recordData.component = recordData.component.subdivisionParentComponent.baseMeshComponent.mostSubDivisionMeshComponent;
            }

            // Only the first selected editable character that owns the component is used. If none
            // owns it, no pick is restored.
            foreach(CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters) {
                if(ch.components.Contains(recordData.component)) {
                    // Each index is range-checked against the current arrays, so an index from a
                    // mesh that has since shrunk leaves that pick unset instead of throwing.
                    if(recordData.initialVertexIndex > -1 && recordData.initialVertexIndex < recordData.component.ar_Vertexs.Length) {
                        initialVertex = (Vertex)recordData.component.ar_Vertexs[recordData.initialVertexIndex];
                    }
                    if(recordData.initialEdgeIndex > -1 && recordData.initialEdgeIndex < recordData.component.ar_Edges.Length) {
                        initialEdge = (Edge)recordData.component.ar_Edges[recordData.initialEdgeIndex];
                    }
                    this.initialEdgePos = recordData.initialEdgePos;
                    if(recordData.initialPolyIndex > -1 && recordData.initialPolyIndex < recordData.component.ar_Polys.Length) {
                        initialPoly = (Polygon)recordData.component.ar_Polys[recordData.initialPolyIndex];
                    }
                    initialFaceIndex = recordData.initialFaceIndex;
                    initialFaceEdgeIndex = recordData.initialFaceEdgeIndex;
                    this.initialPolyPt = recordData.initialPolyPt;
                    this.initialPolyPtTxU = recordData.initialPolyPtTxU;
                    this.initialPolyPtTxV = recordData.initialPolyPtTxV;

                    // Back picks are restored with the same range checks, from the same component
                    // as the front picks.
                    if(recordData.initialVertexIndex_Back > -1 && recordData.initialVertexIndex_Back < recordData.component.ar_Vertexs.Length) {
                        initialVertex_Back = (Vertex)recordData.component.ar_Vertexs[recordData.initialVertexIndex_Back];
                    }
                    if(recordData.initialEdgeIndex_Back > -1 && recordData.initialEdgeIndex_Back < recordData.component.ar_Edges.Length) {
                        initialEdge_Back = (Edge)recordData.component.ar_Edges[recordData.initialEdgeIndex_Back];
                    }
                    this.initialEdgePos_Back = recordData.initialEdgePos_Back;
                    if(recordData.initialPolyIndex_Back > -1 && recordData.initialPolyIndex_Back < recordData.component.ar_Polys.Length) {
                        initialPoly_Back = (Polygon)recordData.component.ar_Polys[recordData.initialPolyIndex_Back];
                    }
                    initialFaceIndex_Back = recordData.initialFaceIndex_Back;
                    initialFaceEdgeIndex_Back = recordData.initialFaceEdgeIndex_Back;
                    this.initialPolyPt_Back = recordData.initialPolyPt_Back;
                    this.initialPolyPtTxU_Back = recordData.initialPolyPtTxU_Back;
                    this.initialPolyPtTxV_Back = recordData.initialPolyPtTxV_Back;
                    break;
                }
            }
            Invalidate();
        }

		/// <summary>
		/// Mirrors this checkbox into the snap-to-midpoint boxes of both the edge cut panel and the
		/// polygon surface cut panel, so the option stays the same in both places.
		/// </summary>
		private void cbxSnapToEdgeMidPoint_CheckedChanged(object sender, EventArgs e) {
			if(((CheckBox)sender).Checked) {
				modelDesigner.mainForm.edgeModControl.cutOperationCtrl.cbxSnapToEdgeMidPoint.Checked = true;
				modelDesigner.mainForm.polygonModControl.surfaceCutOperationCtrl.cbxSnapToEdgeMidPoint.Checked = true;
			}else {
				modelDesigner.mainForm.edgeModControl.cutOperationCtrl.cbxSnapToEdgeMidPoint.Checked = false;
				modelDesigner.mainForm.polygonModControl.surfaceCutOperationCtrl.cbxSnapToEdgeMidPoint.Checked = false;
			}
		}

		/// <summary>
		/// Resets the cut-through flag, slice mode and any pick left from a previous session before
		/// the base class starts the operation.
		/// </summary>
		public override void Begin() {
			CleartUnderCursorVertexPrev();

            CutThrough = false;

            ClearInnerInfo();
            initialVertex = null;
            initialEdge = null;
            initialPoly = null;

            inSliceCutMode = false;

			base.Begin();
		}

		/// <summary>
		/// Restores the window cursor before clearing, and calls the base exit last.
		/// </summary>
		public override void Exit() {
			CleartUnderCursorVertexPrev();

			modelDesigner.graphicWindow.ResetCursor();

            DoClearingOnExit();

			base.Exit();
		}

        /// <summary>
        /// Clears both the initial picks and all drag-cut state, so the next session starts with no
        /// half-finished cut.
        /// </summary>
        private void DoClearingOnExit() {
            ClearInnerInfo();
            initialVertex = null;
            initialEdge = null;
            initialPoly = null;
            dragCutFromItem = null;
            dragCutFromPoly = null;
            dragCutPerformed = false;
            dragCutPerformedCharacter = null;
            dragAmountBigEnoughForDragCut = false;
            snapPt = null;
        }

        /// <summary>
        /// Unlike DoClearingOnExit, this keeps initialVertex, initialEdge and initialPoly. Only
        /// hover and drag-cut state is dropped when a channel operation ends.
        /// </summary>
        public override void ClearInnerInfoOnChannelOperationExit() {
            CleartUnderCursorVertexPrev();
            dragCutFromItem = null;
            dragCutFromPoly = null;
            dragCutPerformed = false;
            dragCutPerformedCharacter = null;
            dragAmountBigEnoughForDragCut = false;
            snapPt = null;
            base.ClearInnerInfoOnChannelOperationExit();
        }

		/// <summary>
		/// Initial picks belong to the previous character's mesh, so they are dropped before the
		/// base class handles the change.
		/// </summary>
		public override void OnCharacterChanged() {
			initialVertex = null;
			initialEdge = null;
			initialPoly = null;
			base.OnCharacterChanged();
		}

        /// <summary>
        /// Cached cut points can refer to mesh elements that the undo or redo replaced, so they are
        /// discarded.
        /// </summary>
        public override void OnUndoRedo() {
            CleartUnderCursorVertexPrev();
            cutPoints = null;
            base.OnUndoRedo();
        }

        /// <summary>
        /// When an action is cancelled after a drag cut has already changed the mesh, the mesh is
        /// rolled back from the temporary undo record. All drag and pick state is then reset, so no
        /// stale element references remain.
        /// </summary>
        public override void Update() {
            if(modelDesigner.changeFlags.actionCanceled && dragCutPerformed && modelDesigner.undoRedoManager.HasTemperaryRecord) {
                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                dragCutFromItem = null;
                dragCutFromPoly = null;
                dragCutPerformed = false;
                dragCutPerformedCharacter = null;
                dragAmountBigEnoughForDragCut = false;
                ClearInnerInfo();
                initialVertex = null;
                initialEdge = null;
                initialPoly = null;
            }
            base.Update();
        }

        /// <summary>
        /// Picks the vertex cull array for present targets 1 to 3; index 0 and any other value use
        /// the first array. The line counts as visible only if the cut point is visible and the
        /// vertex is neither culled in that view nor hidden.
        /// </summary>
        private bool IsCutLineVisible(ModelDesigner.CutPoint cutPt, Vertex vertex) {
			Component comp = ((Component)vertex.component);
			int presentTargetIdx = comp.modelDesigner.graphicWindow.SelectedPresentTargetIndex;
			bool[] cullInfo0 = comp.ar_VertexCullInfos0;
			if(presentTargetIdx == 1) {
				 cullInfo0 = comp.ar_VertexCullInfos1;
			}else if(presentTargetIdx == 2) {
				 cullInfo0 = comp.ar_VertexCullInfos2;
			}else if(presentTargetIdx == 3) {
				 cullInfo0 = comp.ar_VertexCullInfos3;
			}
            return IsCutPointVisible(cutPt) && !cullInfo0[vertex.vertexIndexInArray] && !vertex.IsHidden();
		}

        /// <summary>
        /// Finds the owning character from the first non-null of the vertex, edge or polygon. With
        /// no owner the result stays false. With face culling off, every owned point counts as
        /// visible.
        /// </summary>
        private bool IsCutPointVisible(ModelDesigner.CutPoint cutPt) {
            bool rst = false;
			int presentTargetIdx = modelDesigner.graphicWindow.SelectedPresentTargetIndex;
            CharacterHolder ch = null;
            if(cutPt.vertex != null) {
				ch = (CharacterHolder)cutPt.vertex.component.characterHolder;
            }else if(cutPt.edge != null) {
				ch = (CharacterHolder)cutPt.edge.component.characterHolder;
            }else if(cutPt.poly != null) {
				ch = (CharacterHolder)cutPt.poly.component.characterHolder;
            }
            if(ch != null) {
                if(ch.CharacterObject.FaceCullMode != SlimDX.Direct3D9.Cull.None) {
                    if(cutPt.vertex != null) {
						Component comp = ((Component)cutPt.vertex.component);
						bool[] cullInfo0 = comp.ar_VertexCullInfos0;
						if(presentTargetIdx == 1) {
							 cullInfo0 = comp.ar_VertexCullInfos1;
						}else if(presentTargetIdx == 2) {
							 cullInfo0 = comp.ar_VertexCullInfos2;
						}else if(presentTargetIdx == 3) {
							 cullInfo0 = comp.ar_VertexCullInfos3;
						}
                        rst = !cullInfo0[cutPt.vertex.vertexIndexInArray] && !cutPt.vertex.IsHidden();
                    }else if(cutPt.edge != null) {
						Component comp = ((Component)cutPt.edge.component);
						bool[] cullInfo0 = comp.ar_EdgeCullInfos0;
						if(presentTargetIdx == 1) {
							 cullInfo0 = comp.ar_EdgeCullInfos1;
						}else if(presentTargetIdx == 2) {
							 cullInfo0 = comp.ar_EdgeCullInfos2;
						}else if(presentTargetIdx == 3) {
							 cullInfo0 = comp.ar_EdgeCullInfos3;
						}
                        rst = !cullInfo0[cutPt.edge.edgeIndexInArray] && !cutPt.edge.IsHidden();
                    }else{
						Component comp = ((Component)cutPt.poly.component);
						BasePolygonVisibleInfo[] bpvInfo = comp.ar_BasePolygonVisibleInfos0;
						if(presentTargetIdx == 1) {
							 bpvInfo = comp.ar_BasePolygonVisibleInfos1;
						}else if(presentTargetIdx == 2) {
							 bpvInfo = comp.ar_BasePolygonVisibleInfos2;
						}else if(presentTargetIdx == 3) {
							 bpvInfo = comp.ar_BasePolygonVisibleInfos3;
						}
                        // A polygon with n vertices gives n-2 per-triangle visibility flags.
                        // faceIndex selects the triangle that holds the point.
                        bool[] visible = BasePolygonVisibleInfo.GetPolyVisibles(cutPt.poly.polyIndexInArray, cutPt.poly.NumPolyVertexs_XXX()-2, bpvInfo);
                        rst = visible[cutPt.faceIndex];
                        // The code treats edge 0 of a triangle as shared with the previous
                        // triangle and edge 2 as shared with the next, so a point on a shared edge
                        // is visible if either side is.
                        if(cutPt.faceEdgeIndex == 0) {
                            // The test is 0 or greater, so for a point on edge 0 of triangle 1
                            // the neighbour check reaches triangle 0.
                            if(cutPt.faceIndex-1 >= 0) {
                                rst = rst || visible[cutPt.faceIndex-1];
                            }
                        }else if(cutPt.faceEdgeIndex == 2) {
                            // Example: a pentagon has 3 triangles. A point on edge 2 of triangle 1
                            // also checks triangle 2 because 2 < 3, while for triangle 2 the check
                            // 3 < 3 fails and nothing further is read.
                            if(cutPt.faceIndex+1 < cutPt.poly.NumPolyVertexs_XXX()-2) {
                                rst = rst || visible[cutPt.faceIndex+1];
                            }
                        }
                    }
                }else{
                    return true;
                }
            }

            return rst;
        }

        /// <summary>
        /// A cut segment counts as visible only when both endpoints pass IsCutPointVisible on their
        /// own.
        /// </summary>
        private bool IsCutLineVisible(ModelDesigner.CutPoint cutPt1, ModelDesigner.CutPoint cutPt2) {
            bool[] visibles = new bool[2];
            for(int i=0; i<2; ++i) {
                ModelDesigner.CutPoint tarCutPt = null;
                if(i == 0) {
                    tarCutPt = cutPt1;
                }else{
                    tarCutPt = cutPt2;
                }
                visibles[i] = IsCutPointVisible(tarCutPt);
            }
            return visibles[0] && visibles[1];
        }

        /// <summary>
        /// Chooses both the front-facing and back-facing arrays for the current present target,
        /// falling back to index 0 as the other helpers do.
        /// </summary>
        private bool IsPolygonFrontFacing(Polygon p) {
            CharacterHolder ch = (CharacterHolder)p.component.characterHolder;
			Component comp = ((Component)p.component);
			int presentTargetIdx = modelDesigner.graphicWindow.SelectedPresentTargetIndex;
			BasePolygonFrontFacingInfo[] bpffInfo = comp.ar_BasePolygonFrontFacingInfos0;
			if(presentTargetIdx == 1) {
				 bpffInfo = comp.ar_BasePolygonFrontFacingInfos1;
			}else if(presentTargetIdx == 2) {
				 bpffInfo = comp.ar_BasePolygonFrontFacingInfos2;
			}else if(presentTargetIdx == 3) {
				 bpffInfo = comp.ar_BasePolygonFrontFacingInfos3;
			}
			BasePolygonBackFacingInfo[] bpbfInfo = comp.ar_BasePolygonBackFacingInfos0;
			if(presentTargetIdx == 1) {
				 bpbfInfo = comp.ar_BasePolygonBackFacingInfos1;
			}else if(presentTargetIdx == 2) {
				 bpbfInfo = comp.ar_BasePolygonBackFacingInfos2;
			}else if(presentTargetIdx == 3) {
				 bpbfInfo = comp.ar_BasePolygonBackFacingInfos3;
			}
			bool rst = false;
			bool[] ffs = BasePolygonFrontFacingInfo.GetPolyFrontFacings(p, bpffInfo);
			bool[] bfs = BasePolygonBackFacingInfo.GetPolyBackFacings(p, bpbfInfo);
			// Returns true as soon as one triangle qualifies: a front-facing one under
			// counter-clockwise culling, a back-facing one under clockwise culling, and a
			// front-facing one otherwise. With no triangles the result is false.
			for(int i=0; i<ffs.Length; ++i) {
                if(ch.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.CounterClockwise) {
                    if(!ffs[i]) {
                        continue;
                    }
					rst = true;
					break;
                }else if(ch.CharacterObject.FaceCullMode == SlimDX.Direct3D9.Cull.Clockwise) {
                    if(!bfs[i]) {
                        continue;
                    }
					rst = true;
					break;
                }else{
					if(ffs[i]) {
						rst = true;
						break;
					}
                }
			}
			return rst;
        }

        /// <summary>
        /// Any mesh edit can move or replace the picked elements, so the view is invalidated before
        /// the base class handles the change.
        /// </summary>
        public override void OnMeshModified () {
            Invalidate();
            base.OnMeshModified ();
        }

        /// <summary>
        /// Returns null when a subdivision component is set, when no initial pick exists, or when
        /// projection throws.
        /// </summary>
        public ReferenceVector2 GetInitialCutPointScreentPostion() {
            ReferenceVector2 rst = null;
            try {
                if(subdivisionComponent == null) {
                    ReferenceVector3 tempPt3d = null;
                    if(initialVertex != null) {
                        tempPt3d = new ReferenceVector3(initialVertex.ComputeWorldPosition());
                    }else if(initialEdge != null) {
                        Vector3 pt3da = initialEdge.GetVertA().ComputeWorldPosition();
                        Vector3 pt3db = initialEdge.GetVertB().ComputeWorldPosition();
                        // The point is interpolated in world space between the edge ends, at the
                        // midpoint when initialEdgeMidPt is set. Example: A=(0,0,0), B=(4,0,0) and
                        // initialEdgePos 0.25 give (1,0,0).
                        tempPt3d = new ReferenceVector3(pt3da + (initialEdgeMidPt?0.5f:initialEdgePos)*(pt3db-pt3da));
                    }else if(initialPoly != null) {
                        // initialPolyPt is kept in the component's local frame, so it is moved to
                        // world space with the frame's combined matrix before projection.
                        tempPt3d = new ReferenceVector3(Vector3.TransformCoordinate(initialPolyPt, initialPoly.component.frame.CombinedTransformationMatrix));
                    }
                    if(tempPt3d != null) {
                        rst = new ReferenceVector2(
                            graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(tempPt3d.v)
                        );
                    }
                }
            }catch(Exception ex) {
                // Errors are swallowed so the caller just gets null. The message box appears only
                // when the static debugging flag is set.
                if(AbstractGraphicWindow.DebugingStatic) {
                    MessageBox.Show(ex.ToString());
                }
            }
            return rst;
        }

        /// <summary>
        /// Draws the same polyline twice, first as a solid white line and then as a stippled line
        /// in the given colour on top. The result is a coloured dashed line on a white base that
        /// stays readable on any background.
        /// </summary>
        private void Draw(Vector2[] pts, Color color) {
			graphicWindow.line_WD1.Begin();
			graphicWindow.line_WD1.Draw(pts, new SlimDX.Color4(Color.White));
			graphicWindow.line_WD1.End();

			graphicWindow.line_Stipple_WD1.Begin();
			graphicWindow.line_Stipple_WD1.Draw(pts, new SlimDX.Color4(color));
			graphicWindow.line_Stipple_WD1.End();
        }

    }
}
