/*
 * Draws the per-frame overlay for an interactive polygon-building operation and records the
 * polygon being previewed. Render hands drawing to the tweak or cut operation when one of those
 * modes is active. Otherwise it draws highlighted edge ranges, spline holders and the snap marker.
 * It then builds one screen-space polyline from the current selection to the cursor and draws it
 * twice, first solid white and then stippled. As side effects it sets extensionPolyVerts to the
 * ordered corners of the previewed polygon, or to null. It also stores any constrained end point
 * in refVHConstraintPt and can publish constraint text through static fields of
 * AbstractGraphicWindow.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using CG=LanlaNor;
namespace LanlaNor.AnimationDesign {
	public partial class PolygonCreateOp:BaseModelingOperation {

		/// <summary>
		/// Any early return below clears extensionPolyVerts, skips base.Render, and leaves
		/// refVHConstraintPt and the published constraint text as they were from the previous
		/// frame.
		/// </summary>
		public override void Render() {
			// transformationValueDisplay is filled only by FindConstraintCutPoint, and
			// displaytransformationValue decides whether it is published at the end. retPoints
			// collects Vertex objects and Vector3 positions in the same order as the drawn
			// corners.
			string transformationValueDisplay=null;
			bool displaytransformationValue=false;
			ArrayList retPoints=new ArrayList();
			// In tweak mode the tweak operation owns the whole overlay, so nothing of polygon
			// creation is drawn.
			if(isInPointTweakMode) {
				modelDesigner.tweakOp.Render();
				extensionPolyVerts=null;
				return;
			}
			// When tweak mode could start, this probes the polygon under the cursor and previews
			// the tweak cage at the hit point. Rendering then goes on, so this preview is drawn
			// together with the creation overlay.
			if(!isInPointTweakMode&&IsReadyForPointTweakMode) {
				object selUnderCursor;
				Vector3 locationOnSelUnderCursor;
				modelDesigner.streamLineEngine.DetectPolygon(null,(float)graphicWindow.selectedPresentTarget.cursorClerk.xCurrent,(float)graphicWindow.selectedPresentTarget.cursorClerk.yCurrent,out selUnderCursor,out locationOnSelUnderCursor);
				if(selUnderCursor!=null) {
					modelDesigner.tweakOp.interceptPoint=locationOnSelUnderCursor;
					modelDesigner.tweakOp.RenderEffectCagePublic(true);
				}
			}
			// Cut mode likewise hands the whole overlay to the cut operation.
			if(isInCutMode) {
				modelDesigner.cutOperation.Render();
				extensionPolyVerts=null;
				return;
			}
			// While extrusion units exist but no extension edge is set, nothing is drawn.
			// extensionPolyVerts is cleared so a polygon from an earlier frame does not stay recorded.
			if(edgeExtrusionUnits.Count>0&&extensionEdge==null) {
				extensionPolyVerts=null;
				return;
			}
			// Each entry of arEdgesToHighlight is itself a list of edges, and each list is drawn
			// with selectedEdge passed along.
			if(arEdgesToHighlight!=null) {
				foreach(ArrayList edgeRange in arEdgesToHighlight) {
					modelDesigner.streamLineEngine.RenderSecondHighlightEdges(edgeRange,selectedEdge);
				}
			}
			foreach(SplineHolder sp in splineHolders) {
				sp.Render();
			}
			// refVHConstraintPt stays null unless a VH or step constraint yields an intercept, so
			// the field written at the end is reset on every frame that reaches it. The snap point
			// is read once so all later checks use the same value.
			ReferenceVector2 refVHConstraintPt=null;
			ReferenceVector3 snapPtCurrentlyDetected=creationSnapPt;
			// The snap marker is drawn only while the engine has no tool active and at least one
			// snap option is on.
			if(!modelDesigner.streamLineEngine.HasToolActivated) {
				if(SnapToVertex||SnapToEdgeMidPoint||SnapToEdge||SnapToPolyCenter||SnapToSpline) {
					if(snapPtCurrentlyDetected!=null) {
						modelDesigner.RenderSnapPoint(snapPtCurrentlyDetected);
					}
				}
			}
			// presentingslice picks one of four per-viewport screen coordinate arrays: 1, 2 and 3
			// select the arrays suffixed 1 to 3, and any other index falls back to the arrays
			// suffixed 0.
			if(graphicWindow.IsCurrentPresentTargetSelected) {
				int presentingslice=graphicWindow.SelectedPresentTargetIndex;
				Vector2 cursorPosInScr=new Vector2(graphicWindow.selectedPresentTarget.cursorClerk.xCurrent,graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
				// The branches below are tried in priority order: selected spline holders, then
				// the extension edge, then selected vertices, then the selected edge. Only the
				// first match fills pointers, and null pointers means nothing is drawn.
				if(canRenderLine) {
					if(selectedVertices.Count>0 || selectedEdge!=null || selectedSplineHolders.Count>0
						|| extensionEdge != null) {
						Vector2[] pointers=null;
						// The solid pass is always white. The stipple colour stays black except in
						// the spline case, which changes it to lime.
						int supplementaryColor=Color.White.ToArgb();
						int strippleColor=Color.Black.ToArgb();




						// One point per selected spline holder plus one trailing end point, giving
						// an open polyline; for example 2 holders give 3 points. The end point is
						// the cursor, or the selected point of the holder under the cursor if
						// there is one.
						if(selectedSplineHolders.Count>0) {
							pointers=new Vector2[selectedSplineHolders.Count+1];
							for(int vertIdx=0;vertIdx<selectedSplineHolders.Count;vertIdx++) {
								SplineHolder shold=(SplineHolder)selectedSplineHolders[vertIdx];
								pointers[vertIdx]=graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(shold.selectedPoint);
							}
							pointers[pointers.Length-1]=cursorPosInScr;
							{
								SplineHolder sh=splineHolderUnderCursor;
								if(sh!=null) {
									pointers[pointers.Length-1]=graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(sh.selectedPoint);
								}
							}
							strippleColor=Color.Lime.ToArgb();
						} else if(extensionEdge!=null) {
							Component parentComp=(Component)extensionEdge.component;
							float[] inXExt=parentComp.ar_VertexScrPresentInfosScrX0;
							if(presentingslice==1) {
								inXExt=parentComp.ar_VertexScrPresentInfosScrX1;
							} else if(presentingslice==2) {
								inXExt=parentComp.ar_VertexScrPresentInfosScrX2;
							} else if(presentingslice==3) {
								inXExt=parentComp.ar_VertexScrPresentInfosScrX3;
							}
							float[] inYExt=parentComp.ar_VertexScrPresentInfosScrY0;
							if(presentingslice==1) {
								inYExt=parentComp.ar_VertexScrPresentInfosScrY1;
							} else if(presentingslice==2) {
								inYExt=parentComp.ar_VertexScrPresentInfosScrY2;
							} else if(presentingslice==3) {
								inYExt=parentComp.ar_VertexScrPresentInfosScrY3;
							}
							float[] inZExt=parentComp.ar_VertexScrPresentInfosScrZ0;
							if(presentingslice==1) {
								inZExt=parentComp.ar_VertexScrPresentInfosScrZ1;
							} else if(presentingslice==2) {
								inZExt=parentComp.ar_VertexScrPresentInfosScrZ2;
							} else if(presentingslice==3) {
								inZExt=parentComp.ar_VertexScrPresentInfosScrZ3;
							}
							ReferenceVector3 refVecToPresent;
							Vertex vertInCursor;
							Edge edgeInCursor;
							Vertex vertIdObj;
							Edge edgeObj;
							// The five out values describe what lies under the cursor, and the
							// branches below test them in a fixed order, so an earlier match hides
							// any later one.
							CollectUnderCursorExtensionItem(out refVecToPresent,out vertInCursor,out edgeInCursor,out vertIdObj,out edgeObj);
							// The item under the cursor has the same position as the extension
							// point: the preview is the triangle edge A, edge B, extension point,
							// and the snap marker is drawn on that point.
							if(refVecToPresent!=null && extensionPoint!=null && refVecToPresent.v==extensionPoint.v) {
								modelDesigner.RenderSnapPoint(refVecToPresent);
								pointers=new Vector2[4];
								cursorPosInScr=graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(extensionPoint.v);
								pointers[0]=new Vector2(inXExt[extensionEdge.GetVertA().vertexIndexInArray],inYExt[extensionEdge.GetVertA().vertexIndexInArray]);
								pointers[1]=new Vector2(inXExt[extensionEdge.GetVertB().vertexIndexInArray],inYExt[extensionEdge.GetVertB().vertexIndexInArray]);
								pointers[2]=cursorPosInScr;
								pointers[3]=pointers[0];
								retPoints.Add(extensionEdge.GetVertA());
								retPoints.Add(extensionEdge.GetVertB());
								retPoints.Add(extensionPoint.v);
							} else if(vertInCursor!=null && vertInCursor==extensionAdjVertex) {
								pointers=new Vector2[4];
								cursorPosInScr=new Vector2(inXExt[vertInCursor.vertexIndexInArray],inYExt[vertInCursor.vertexIndexInArray]);
								pointers[0]=new Vector2(inXExt[extensionEdge.GetVertA().vertexIndexInArray],inYExt[extensionEdge.GetVertA().vertexIndexInArray]);
								pointers[1]=new Vector2(inXExt[extensionEdge.GetVertB().vertexIndexInArray],inYExt[extensionEdge.GetVertB().vertexIndexInArray]);
								pointers[2]=cursorPosInScr;
								pointers[3]=pointers[0];
								retPoints.Add(extensionEdge.GetVertA());
								retPoints.Add(extensionEdge.GetVertB());
								retPoints.Add(vertInCursor);
							} else if(vertIdObj!=null && vertIdObj==extensionNonAdjVertex) {
								pointers=new Vector2[4];
								cursorPosInScr=new Vector2(inXExt[vertIdObj.vertexIndexInArray],inYExt[vertIdObj.vertexIndexInArray]);
								pointers[0]=new Vector2(inXExt[extensionEdge.GetVertA().vertexIndexInArray],inYExt[extensionEdge.GetVertA().vertexIndexInArray]);
								pointers[1]=new Vector2(inXExt[extensionEdge.GetVertB().vertexIndexInArray],inYExt[extensionEdge.GetVertB().vertexIndexInArray]);
								pointers[2]=cursorPosInScr;
								pointers[3]=pointers[0];
								retPoints.Add(extensionEdge.GetVertA());
								retPoints.Add(extensionEdge.GetVertB());
								retPoints.Add(vertIdObj);
							} else if(extensionNonAdjVertex!=null) {
								if(vertInCursor!=null) {
									pointers=new Vector2[5];
									cursorPosInScr=new Vector2(inXExt[extensionNonAdjVertex.vertexIndexInArray],inYExt[extensionNonAdjVertex.vertexIndexInArray]);
									// The edge endpoint shared with the edge under the cursor is
									// put at pointers[1], so the vertex under the cursor follows
									// the endpoint it connects to. When that shared endpoint is A,
									// the order becomes B, A.
									if(edgeInCursor.GetVertA()==extensionEdge.GetVertA()||edgeInCursor.GetVertB()==extensionEdge.GetVertA()) {
										pointers[0]=new Vector2(inXExt[extensionEdge.GetVertB().vertexIndexInArray],inYExt[extensionEdge.GetVertB().vertexIndexInArray]);
										pointers[1]=new Vector2(inXExt[extensionEdge.GetVertA().vertexIndexInArray],inYExt[extensionEdge.GetVertA().vertexIndexInArray]);
										pointers[2]=new Vector2(inXExt[vertInCursor.vertexIndexInArray],inYExt[vertInCursor.vertexIndexInArray]);
										pointers[3]=cursorPosInScr;
										pointers[4]=pointers[0];

										retPoints.Add(extensionEdge.GetVertB());
										retPoints.Add(extensionEdge.GetVertA());
										retPoints.Add(vertInCursor);
										retPoints.Add(extensionNonAdjVertex);
									} else {
										pointers[0]=new Vector2(inXExt[extensionEdge.GetVertA().vertexIndexInArray],inYExt[extensionEdge.GetVertA().vertexIndexInArray]);
										pointers[1]=new Vector2(inXExt[extensionEdge.GetVertB().vertexIndexInArray],inYExt[extensionEdge.GetVertB().vertexIndexInArray]);
										pointers[2]=new Vector2(inXExt[vertInCursor.vertexIndexInArray],inYExt[vertInCursor.vertexIndexInArray]);
										pointers[3]=cursorPosInScr;
										pointers[4]=pointers[0];
										retPoints.Add(extensionEdge.GetVertA());
										retPoints.Add(extensionEdge.GetVertB());
										retPoints.Add(vertInCursor);
										retPoints.Add(extensionNonAdjVertex);
									}
									// If the far side, read from pointers[3] to pointers[2], runs
									// against the edge from pointers[0] to pointers[1], the two
									// far corners are swapped so the quad does not cross itself.
									// For example, edge (0,0)->(10,0) with p2=(0,10) and
									// p3=(10,10) gives a dot product of -100, and the swap yields
									// (0,0),(10,0),(10,10),(0,10). retPoints [a,b,c,d] becomes
									// [a,b,d,c] to match.
									if(Vector2.Dot(pointers[1]-pointers[0],pointers[2]-pointers[3])<0) {
										Vector2 ttm=pointers[2];
										pointers[2]=pointers[3];
										pointers[3]=ttm;
										object isFor=retPoints[2];
										retPoints.RemoveAt(2);
										retPoints.Insert(3,isFor);
									}
								} else if(refVecToPresent!=null||vertIdObj!=null) {
									if(vertIdObj!=null) {
										cursorPosInScr=new Vector2(inXExt[vertIdObj.vertexIndexInArray],inYExt[vertIdObj.vertexIndexInArray]);
									}
									pointers=new Vector2[5];
									pointers[0]=new Vector2(inXExt[extensionEdge.GetVertA().vertexIndexInArray],inYExt[extensionEdge.GetVertA().vertexIndexInArray]);
									pointers[1]=new Vector2(inXExt[extensionEdge.GetVertB().vertexIndexInArray],inYExt[extensionEdge.GetVertB().vertexIndexInArray]);
									pointers[2]=new Vector2(inXExt[extensionNonAdjVertex.vertexIndexInArray],inYExt[extensionNonAdjVertex.vertexIndexInArray]);
									pointers[3]=cursorPosInScr;
									pointers[4]=pointers[0];
									retPoints.Add(extensionEdge.GetVertA());
									retPoints.Add(extensionEdge.GetVertB());
									retPoints.Add(extensionNonAdjVertex);
									if(vertIdObj!=null) {
										retPoints.Add(vertIdObj);
									} else {
										retPoints.Add(refVecToPresent.v);
									}
									// Same uncrossing rule as above, applied to this quad.
									if(Vector2.Dot(pointers[1]-pointers[0],pointers[2]-pointers[3])<0) {
										Vector2 ttm=pointers[2];
										pointers[2]=pointers[3];
										pointers[3]=ttm;
										object isFor=retPoints[2];
										retPoints.RemoveAt(2);
										retPoints.Insert(3,isFor);
									}
								}
							} else if(extensionPoint!=null) {
								if(vertInCursor!=null) {
									pointers=new Vector2[5];
									cursorPosInScr=graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(extensionPoint.v);
									// Same orientation rule as in the non-adjacent case: the
									// shared endpoint of the edge under the cursor goes to
									// pointers[1]. In this sub-branch retPoints is not filled.
									if(edgeInCursor.GetVertA()==extensionEdge.GetVertA()||edgeInCursor.GetVertB()==extensionEdge.GetVertA()) {
										pointers[0]=new Vector2(inXExt[extensionEdge.GetVertB().vertexIndexInArray],inYExt[extensionEdge.GetVertB().vertexIndexInArray]);
										pointers[1]=new Vector2(inXExt[extensionEdge.GetVertA().vertexIndexInArray],inYExt[extensionEdge.GetVertA().vertexIndexInArray]);
										pointers[2]=new Vector2(inXExt[vertInCursor.vertexIndexInArray],inYExt[vertInCursor.vertexIndexInArray]);
										pointers[3]=cursorPosInScr;
										pointers[4]=pointers[0];
									} else {
										pointers[0]=new Vector2(inXExt[extensionEdge.GetVertA().vertexIndexInArray],inYExt[extensionEdge.GetVertA().vertexIndexInArray]);
										pointers[1]=new Vector2(inXExt[extensionEdge.GetVertB().vertexIndexInArray],inYExt[extensionEdge.GetVertB().vertexIndexInArray]);
										pointers[2]=new Vector2(inXExt[vertInCursor.vertexIndexInArray],inYExt[vertInCursor.vertexIndexInArray]);
										pointers[3]=cursorPosInScr;
										pointers[4]=pointers[0];
									}
								} else {
									// With no vertex under the cursor, the quad runs edge A, edge
									// B, the projected extension point, then the cursor or
									// vertIdObj. retPoints is filled only when vertIdObj is set.
									if(vertIdObj!=null) {
										cursorPosInScr=new Vector2(inXExt[vertIdObj.vertexIndexInArray],inYExt[vertIdObj.vertexIndexInArray]);
									}
									pointers=new Vector2[5];
									float dist0=(extensionEdge.GetVertA().ComputeWorldPosition()-extensionPoint.v).Length();
									float dist1=(extensionEdge.GetVertB().ComputeWorldPosition()-extensionPoint.v).Length();
									pointers[0]=new Vector2(inXExt[extensionEdge.GetVertA().vertexIndexInArray],inYExt[extensionEdge.GetVertA().vertexIndexInArray]);
									pointers[1]=new Vector2(inXExt[extensionEdge.GetVertB().vertexIndexInArray],inYExt[extensionEdge.GetVertB().vertexIndexInArray]);
									Vector2 loc=graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(extensionPoint.v);
									pointers[2]=loc;
									pointers[3]=cursorPosInScr;
									pointers[4]=pointers[0];
									if(vertIdObj!=null) {
										retPoints.Add(extensionEdge.GetVertA());
										retPoints.Add(extensionEdge.GetVertB());
										retPoints.Add(extensionPoint.v);
										retPoints.Add(vertIdObj);
									}
									// The corners are uncrossed as before. retPoints is reordered
									// only if it was filled, so the index operations never run on
									// an empty list.
									if(Vector2.Dot(pointers[1]-pointers[0],pointers[2]-pointers[3])<0) {
										Vector2 ttm=pointers[2];
										pointers[2]=pointers[3];
										pointers[3]=ttm;
										if(vertIdObj!=null) {
											object isFor=retPoints[2];
											retPoints.RemoveAt(2);
											retPoints.Insert(3,isFor);
										}
									}



								}
							} else if(extensionAdjVertex!=null) {
								if(vertInCursor!=null) {
									cursorPosInScr=new Vector2(inXExt[vertInCursor.vertexIndexInArray],inYExt[vertInCursor.vertexIndexInArray]);
								} else if(vertIdObj!=null) {
									cursorPosInScr=new Vector2(inXExt[vertIdObj.vertexIndexInArray],inYExt[vertIdObj.vertexIndexInArray]);
								}
								pointers=new Vector2[5];
								// Orientation follows extensionAdjEdge: if it shares endpoint A
								// with the extension edge, A goes at pointers[1] so the adjacent
								// vertex follows it. Here retPoints is filled only when vertIdObj
								// is set.
								if(extensionAdjEdge.GetVertA()==extensionEdge.GetVertA()||extensionAdjEdge.GetVertB()==extensionEdge.GetVertA()) {
									pointers[0]=new Vector2(inXExt[extensionEdge.GetVertB().vertexIndexInArray],inYExt[extensionEdge.GetVertB().vertexIndexInArray]);
									pointers[1]=new Vector2(inXExt[extensionEdge.GetVertA().vertexIndexInArray],inYExt[extensionEdge.GetVertA().vertexIndexInArray]);
									pointers[2]=new Vector2(inXExt[extensionAdjVertex.vertexIndexInArray],inYExt[extensionAdjVertex.vertexIndexInArray]);
									pointers[3]=cursorPosInScr;
									pointers[4]=pointers[0];
									if(vertIdObj!=null) {
										retPoints.Add(extensionEdge.GetVertB());
										retPoints.Add(extensionEdge.GetVertA());
										retPoints.Add(this.extensionAdjVertex);
										retPoints.Add(vertIdObj);
									}
								} else {
									pointers[0]=new Vector2(inXExt[extensionEdge.GetVertA().vertexIndexInArray],inYExt[extensionEdge.GetVertA().vertexIndexInArray]);
									pointers[1]=new Vector2(inXExt[extensionEdge.GetVertB().vertexIndexInArray],inYExt[extensionEdge.GetVertB().vertexIndexInArray]);
									pointers[2]=new Vector2(inXExt[extensionAdjVertex.vertexIndexInArray],inYExt[extensionAdjVertex.vertexIndexInArray]);
									pointers[3]=cursorPosInScr;
									pointers[4]=pointers[0];
									if(vertIdObj!=null) {
										retPoints.Add(extensionEdge.GetVertA());
										retPoints.Add(extensionEdge.GetVertB());
										retPoints.Add(this.extensionAdjVertex);
										retPoints.Add(vertIdObj);
									}
								}
							} else {
								Vector2 cursorEnd=cursorPosInScr;
								pointers=new Vector2[5];
								pointers[0]=new Vector2(inXExt[extensionEdge.GetVertA().vertexIndexInArray],inYExt[extensionEdge.GetVertA().vertexIndexInArray]);
								pointers[1]=new Vector2(inXExt[extensionEdge.GetVertB().vertexIndexInArray],inYExt[extensionEdge.GetVertB().vertexIndexInArray]);
								if(vertInCursor!=null) {
									cursorEnd=new Vector2(inXExt[vertInCursor.vertexIndexInArray],inYExt[vertInCursor.vertexIndexInArray]);
									cursorPosInScr=cursorEnd;
								} else if(edgeObj!=null) {
									cursorPosInScr=new Vector2(inXExt[edgeObj.GetVertA().vertexIndexInArray],inYExt[edgeObj.GetVertA().vertexIndexInArray]);
									cursorEnd=new Vector2(inXExt[edgeObj.GetVertB().vertexIndexInArray],inYExt[edgeObj.GetVertB().vertexIndexInArray]);
									if(Vector2.Dot(pointers[1]-pointers[0],cursorPosInScr-cursorEnd)<0) {
										Vector2 ttm=cursorPosInScr;
										cursorPosInScr=cursorEnd;
										cursorEnd=ttm;
									}
								} else if(vertIdObj!=null) {
									cursorEnd=new Vector2(inXExt[vertIdObj.vertexIndexInArray],inYExt[vertIdObj.vertexIndexInArray]);
									cursorPosInScr=cursorEnd;
								}
								pointers[2]=cursorPosInScr;
								pointers[3]=cursorEnd;
								pointers[4]=pointers[0];
							}
						} else if(selectedVertices.Count>0) {
							pointers=new Vector2[selectedVertices.Count+1];
							for(int vertIdx=0;vertIdx<selectedVertices.Count;vertIdx++) {
								if(selectedVertices[vertIdx] is Vector3) {
									pointers[vertIdx]=graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt((Vector3)selectedVertices[vertIdx]);
								} else {
									Vertex vert=(Vertex)selectedVertices[vertIdx];
									// On a component with a subdivision component the matching
									// sub-vertex is used, so the line starts where the displayed
									// mesh shows the vertex.
									if(vert.component.subdivisionComponent!=null) {
										vert=vert.GetSubVertex();
									}
									bool isBeingConnected=vert.isIsolated;
									Component vertInTarget=(Component)vert.component;
									float[] inX=vertInTarget.ar_VertexScrPresentInfosScrX0;
									if(presentingslice==1) {
										inX=vertInTarget.ar_VertexScrPresentInfosScrX1;
									} else if(presentingslice==2) {
										inX=vertInTarget.ar_VertexScrPresentInfosScrX2;
									} else if(presentingslice==3) {
										inX=vertInTarget.ar_VertexScrPresentInfosScrX3;
									}
									float[] inY=vertInTarget.ar_VertexScrPresentInfosScrY0;
									if(presentingslice==1) {
										inY=vertInTarget.ar_VertexScrPresentInfosScrY1;
									} else if(presentingslice==2) {
										inY=vertInTarget.ar_VertexScrPresentInfosScrY2;
									} else if(presentingslice==3) {
										inY=vertInTarget.ar_VertexScrPresentInfosScrY3;
									}
									float[] inZ=vertInTarget.ar_VertexScrPresentInfosScrZ0;
									if(presentingslice==1) {
										inZ=vertInTarget.ar_VertexScrPresentInfosScrZ1;
									} else if(presentingslice==2) {
										inZ=vertInTarget.ar_VertexScrPresentInfosScrZ2;
									} else if(presentingslice==3) {
										inZ=vertInTarget.ar_VertexScrPresentInfosScrZ3;
									}
									float[] inXIso=vertInTarget.ar_ISOVertexScrPresentInfosScrX0;
									if(presentingslice==1) {
										inXIso=vertInTarget.ar_ISOVertexScrPresentInfosScrX1;
									} else if(presentingslice==2) {
										inXIso=vertInTarget.ar_ISOVertexScrPresentInfosScrX2;
									} else if(presentingslice==3) {
										inXIso=vertInTarget.ar_ISOVertexScrPresentInfosScrX3;
									}
									float[] inYIso=vertInTarget.ar_ISOVertexScrPresentInfosScrY0;
									if(presentingslice==1) {
										inYIso=vertInTarget.ar_ISOVertexScrPresentInfosScrY1;
									} else if(presentingslice==2) {
										inYIso=vertInTarget.ar_ISOVertexScrPresentInfosScrY2;
									} else if(presentingslice==3) {
										inYIso=vertInTarget.ar_ISOVertexScrPresentInfosScrY3;
									}
									float[] inZIso=vertInTarget.ar_ISOVertexScrPresentInfosScrZ0;
									if(presentingslice==1) {
										inZIso=vertInTarget.ar_ISOVertexScrPresentInfosScrZ1;
									} else if(presentingslice==2) {
										inZIso=vertInTarget.ar_ISOVertexScrPresentInfosScrZ2;
									} else if(presentingslice==3) {
										inZIso=vertInTarget.ar_ISOVertexScrPresentInfosScrZ3;
									}
									// Isolated vertices have their own screen arrays (ISO), so the
									// arrays are chosen by the vertex's isIsolated flag.
									if(isBeingConnected) {
										pointers[vertIdx]=new Vector2(inXIso[vert.vertexIndexInArray],inYIso[vert.vertexIndexInArray]);
									} else {
										pointers[vertIdx]=new Vector2(inX[vert.vertexIndexInArray],inY[vert.vertexIndexInArray]);
									}
								}
							}
							// The end point defaults to the cursor. It is replaced by the vertex
							// under the cursor or, failing that, by the detected snap point.
							pointers[pointers.Length-1]=cursorPosInScr;
							if(vertexUnderCursor!=null) {
								Vertex vert=vertexUnderCursor;
								if(vert.component.subdivisionComponent!=null) {
									vert=vert.GetSubVertex();
								}
								Vector3 posInTarget;
								// An isolated vertex takes its position from refVPos, and any
								// other vertex from the component geometry array. Either way it is
								// moved to world space with the frame's combined matrix before
								// projection.
								if(vert.isIsolated) {
									posInTarget=vert.refVPos.v;
								} else {
									posInTarget = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
								}
								Component vertInTarget=(Component)vert.component;
								pointers[pointers.Length-1]=graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(posInTarget,vertInTarget.frame.CombinedTransformationMatrix));
							} else if(snapPtCurrentlyDetected!=null) {
								pointers[pointers.Length-1]=graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(snapPtCurrentlyDetected.v);
								// With a VH or step constraint, the end point is forced onto a
								// constrained direction from the previous point,
								// pointers[Length-2]; with one selected vertex that is
								// pointers[0]. The step angle comes from the slice operation, and
								// the text is published even when no intercept is found.
								if(VHConstrained||StepConstrained||StepConstrained2) {
									ReferenceFloat angleConstraint=null;
									if(StepConstrained||StepConstrained2) {
										angleConstraint=new ReferenceFloat(modelDesigner.sliceOperation.StepAngle);
									}
									ReferenceVector2 intercPt=SliceOperation.FindConstraintCutPoint(pointers[pointers.Length-1],pointers[pointers.Length-2],angleConstraint,!StepConstrained2, out transformationValueDisplay);
									displaytransformationValue=true;
									if(intercPt!=null) {
										pointers[pointers.Length-1]=intercPt.v;
										refVHConstraintPt=new ReferenceVector2(pointers[pointers.Length-1]);
									}
								}
							}
						} else if(selectedEdge!=null && bridgingTemporaryKeyCreated==false) {

							Component parent=(Component)selectedEdge.component;
							pointers=new Vector2[2];
							float[] inX=parent.ar_VertexScrPresentInfosScrX0;
							if(presentingslice==1) {
								inX=parent.ar_VertexScrPresentInfosScrX1;
							} else if(presentingslice==2) {
								inX=parent.ar_VertexScrPresentInfosScrX2;
							} else if(presentingslice==3) {
								inX=parent.ar_VertexScrPresentInfosScrX3;
							}
							float[] inY=parent.ar_VertexScrPresentInfosScrY0;
							if(presentingslice==1) {
								inY=parent.ar_VertexScrPresentInfosScrY1;
							} else if(presentingslice==2) {
								inY=parent.ar_VertexScrPresentInfosScrY2;
							} else if(presentingslice==3) {
								inY=parent.ar_VertexScrPresentInfosScrY3;
							}
							float[] inZ=parent.ar_VertexScrPresentInfosScrZ0;
							if(presentingslice==1) {
								inZ=parent.ar_VertexScrPresentInfosScrZ1;
							} else if(presentingslice==2) {
								inZ=parent.ar_VertexScrPresentInfosScrZ2;
							} else if(presentingslice==3) {
								inZ=parent.ar_VertexScrPresentInfosScrZ3;
							}
							pointers[0]=new Vector2((inX[selectedEdge.GetVertA().vertexIndexInArray]+inX[selectedEdge.GetVertB().vertexIndexInArray])/2f,(inY[selectedEdge.GetVertA().vertexIndexInArray]+inY[selectedEdge.GetVertB().vertexIndexInArray])/2f);
							pointers[1]=cursorPosInScr;
							if(edgeUnderCursor!=null) {
								// If the edge under the cursor lacks a polygon on one side, the
								// line end snaps to that edge's midpoint instead of the cursor.
								if(edgeUnderCursor.GetPolyA()==null||edgeUnderCursor.GetPolyB()==null) {
									Component parentComp=(Component)edgeUnderCursor.component;
									float[] inXIso=parentComp.ar_VertexScrPresentInfosScrX0;
									if(presentingslice==1) {
										inXIso=parentComp.ar_VertexScrPresentInfosScrX1;
									} else if(presentingslice==2) {
										inXIso=parentComp.ar_VertexScrPresentInfosScrX2;
									} else if(presentingslice==3) {
										inXIso=parentComp.ar_VertexScrPresentInfosScrX3;
									}
									float[] inYIso=parentComp.ar_VertexScrPresentInfosScrY0;
									if(presentingslice==1) {
										inYIso=parentComp.ar_VertexScrPresentInfosScrY1;
									} else if(presentingslice==2) {
										inYIso=parentComp.ar_VertexScrPresentInfosScrY2;
									} else if(presentingslice==3) {
										inYIso=parentComp.ar_VertexScrPresentInfosScrY3;
									}
									float[] inZIso=parentComp.ar_VertexScrPresentInfosScrZ0;
									if(presentingslice==1) {
										inZIso=parentComp.ar_VertexScrPresentInfosScrZ1;
									} else if(presentingslice==2) {
										inZIso=parentComp.ar_VertexScrPresentInfosScrZ2;
									} else if(presentingslice==3) {
										inZIso=parentComp.ar_VertexScrPresentInfosScrZ3;
									}
									pointers[1]=new Vector2((inXIso[edgeUnderCursor.GetVertA().vertexIndexInArray]+inXIso[edgeUnderCursor.GetVertB().vertexIndexInArray])/2f,(inYIso[edgeUnderCursor.GetVertA().vertexIndexInArray]+inYIso[edgeUnderCursor.GetVertB().vertexIndexInArray])/2f);
								}
							}
						}
						// The same points are drawn twice, solid and then stippled over it, so the
						// line stays visible on both light and dark backgrounds. Each Line object
						// needs its own Begin/End pair.
						if(pointers!=null) {
							graphicWindow.line_WD1.Begin();
							graphicWindow.line_WD1.Draw(pointers,new Color4(supplementaryColor));
							graphicWindow.line_WD1.End();
							graphicWindow.line_Stipple_WD1.Begin();
							graphicWindow.line_Stipple_WD1.Draw(pointers,new Color4(strippleColor));
							graphicWindow.line_Stipple_WD1.End();
						}
					}
				}

				// The slice line uses the X and Y of slicePtA and slicePtB directly as screen
				// coordinates, so slicePtB must be set whenever slicePtA is. Alpha blending is
				// switched on only for this semi-transparent yellow draw and switched off right
				// after it.
				if(slicePtA!=null) {
					Device device=graphicWindow.device;
					Line supplementaryLine=graphicWindow.line_WD1;
					supplementaryLine.Begin();
					int stippleColor=Color.FromArgb(150,Color.Yellow).ToArgb();
					Vector2[] pointers=new Vector2[2];
					pointers[0]=new Vector2(slicePtA.v.X,slicePtA.v.Y);
					pointers[1]=new Vector2(slicePtB.v.X,slicePtB.v.Y);
					device.SetRenderState(RenderState.AlphaBlendEnable,true);
					device.SetRenderState<Blend>(RenderState.SourceBlend,Blend.SourceAlpha);
					device.SetRenderState<Blend>(RenderState.DestinationBlend,Blend.InverseSourceAlpha);
					supplementaryLine.Draw(pointers,new Color4(stippleColor));
					supplementaryLine.End();
					device.SetRenderState(RenderState.AlphaBlendEnable,false);
				}//Present slice Line End

			}
			// Stores this frame's constrained end point, or null when no constraint produced one.
			this.refVHConstraintPt=refVHConstraintPt;
			// The transformation origin is cleared whenever text is published, so the window shows
			// the constraint value without an origin marker.
			if(displaytransformationValue) {
				AbstractGraphicWindow.strTransformationValueDisplay=transformationValueDisplay;
				AbstractGraphicWindow.ptTransformationOrigin=null;
			}
			// extensionPolyVerts mixes Vertex objects and Vector3 positions, in the same order as
			// the drawn preview corners.
			extensionPolyVerts=(retPoints.Count>0)?retPoints:null;//We need to set to either null or the retPoints as this method will otherwise be checked many times 
			// The base overlay is drawn last, on top of this operation's lines, and only on paths
			// that reach this point.
			base.Render();
		}
	}

}
