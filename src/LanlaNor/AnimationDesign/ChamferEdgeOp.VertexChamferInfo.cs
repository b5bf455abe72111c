/*
 * Holds the per-vertex and per-edge bookkeeping types for the edge chamfer and extrude operation,
 * plus the preview form that drives it. VertexChamferInfo gathers a vertex's selected edges and
 * the polygons beside them. It derives a move direction from those polygons and, for exactly two
 * selected edges, a bisector offset and a local frame matrix. The preview form builds the preview
 * under a wait cursor and stays tied to a temporary undo key. A style change rolls back to that
 * key and rebuilds; a value change restores stored positions and moves chamfer points again.
 * Closing either rolls back or confirms the key, then resets the operation's state.
 */
namespace LanlaNor.AnimationDesign
{
	using System;
	using System.Collections;
	using System.Drawing.Imaging;
	using System.Windows.Forms;

	using SlimDX;
	using SlimDX.Direct3D9;


	public partial class ChamferEdgeOp : BaseExtrudeOp
	{
		private partial class ChamferPoint
		{
			/// <summary>
			/// Walks the vertex's attaching groups in order: index 0 is the inline attachingGroup0,
			/// and index j above 0 reads attachingGroupsExtended[j - 1]. Every group is tested
			/// together with smoothGroup0. The loop stops at the first group whose polygons include
			/// poly. If no group matches, or the vertex has no groups, uvPoint keeps the value the
			/// caller passed in.
			/// </summary>
			private void ChamferPointIni(Vertex vertex, ref Vector2 uvPoint, Polygon poly)
			{
				for (int j = 0; j < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; j++)
				{
					bool flag = false;
					if (j == 0)
					{
						if (this.ChamferPointIni(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0, ref uvPoint, poly))
						{
							flag = true;
						}
					}
					else if (this.ChamferPointIni(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[j - 1], ref uvPoint, poly))
					{
						flag = true;
					}
					if (flag)
					{
						break;
					}
				}
			}

			/// <summary>
			/// Writes the group's u and v into uvPoint only when the group contains poly, and
			/// reports whether it did. On false, uvPoint is left untouched so the caller can go on
			/// to the next group.
			/// </summary>
			private bool ChamferPointIni(ref VertexSmoothGroup vsg, ref VertexAttachingGroup vag, ref Vector2 uvPoint, Polygon poly)
			{
				if (VertexAttachingGroup.ContainsPoly(ref vsg, ref vag, poly))
				{
					uvPoint = new Vector2((float)vag.u, (float)vag.v);
					return true;
				}
				return false;
			}
		}


		/// <summary>
		/// Only the vertex is set by the constructor; deleted starts false and symmetryVertex
		/// starts null until something assigns them.
		/// </summary>
		private class InsertedVertexInfo
		{
			public Vertex vertex;

			public bool deleted;

			public Vertex symmetryVertex;

			public InsertedVertexInfo(Vertex vertex)
			{
				this.vertex = vertex;
			}
		}

		private class ExtraInsertedVertexInfo
		{
			public Vertex vertex;

			public bool deleted;

			public Vertex symmetryVertex;

			public ExtraInsertedVertexInfo(Vertex vertex)
			{
				this.vertex = vertex;
			}
		}

		/// <summary>
		/// Per-vertex chamfer state; the constructor fills the selection data and geometry, and
		/// every list and table starts empty.
		/// </summary>
		private class VertexChamferInfo
		{
			public Hashtable edgChamferPointTable;

			public Hashtable polyChamferPointTable;

			public Hashtable polyChamferPointTable2;

			public ArrayList internalEdges;

			public ArrayList internalEdgeVertAs;

			public ArrayList internalEdgeVertBs;

			public ArrayList paringToOtherVCIOnlyEdges;

			public ArrayList paringToOtherVCIOnlyEdgeVertAs;

			public ArrayList paringToOtherVCIOnlyEdgeVertBs;

			public ArrayList smoothControlInternalEdges;

			public ArrayList smoothControlInternalEdgeVertAs;

			public ArrayList smoothControlInternalEdgeVertBs;

			public ArrayList outerEdges;

			public Hashtable edgeReplacementTable;

			public Hashtable cornerCutEdgeTable;

			public Hashtable cornerDivideEdgeTable;

			public Hashtable cornerDivideEdgeTable2;

			public ArrayList cornerCutEdges;

			public ArrayList cornerDivideEdges;

			public ArrayList cornerDivideEdges2;

			public ArrayList cornerDivideSourceEdgesA;

			public ArrayList cornerDivideSourceEdgesB;

			public ArrayList adjEdgePairCouples;

			public ArrayList leftOverEdgesFlatten;

			public ArrayList cornerVertCenterControlVertsFlatten;

			public ArrayList redundantEdges;

			public Vertex vertex;

			public Vector3 vOriginal;

			public Vector3 moveDir;

			public ReferenceVector3 refMoveDir;

			public ReferenceMatrix refMatScale;

			public ArrayList selectedEdges;

			public ArrayList arEdges;

			/// <summary>
			/// Set only by counting selected edges in the constructor; the three properties below
			/// sort a vertex by it. With zero selected edges, all three return false.
			/// </summary>
			private int numOriginalSelectedEdges;

			public ArrayList arPolys;

			public ArrayList chamferPoints;

			public ArrayList chamferPts_Dummy;

			public ArrayList arInternalEdges;

			public ArrayList arInternalEdgeIndices;

			public Vertex[][] vertexSmoothArray;

			public ArrayList linkedEdges;

			public ChamferUnit.AdjEdgePair edgePair11;

			public ChamferUnit.AdjEdgePair edgePair12;

			public Edge edgePair_Edge1;

			public Vertex edgePair_Vert1;

			public ChamferUnit.AdjEdgePair edgePair21;

			public ChamferUnit.AdjEdgePair edgePair22;

			public Edge edgePair_Edge2;

			public Vertex edgePair_Vert2;

			public Edge edgePair_EdgeA;

			public Vertex edgePair_VertA;

			public ArrayList edgePair_VertsA;

			public Edge edgePair_EdgeB;

			public Vertex edgePair_VertB;

			public ArrayList edgePair_VertsB;

			public bool generalFlag;

			public bool isTwoSelectedEdge
			{
				get
				{
					return this.numOriginalSelectedEdges == 2;
				}
			}

			public bool isOneSelectedEdge
			{
				get
				{
					return this.numOriginalSelectedEdges == 1;
				}
			}

			public bool isMoreThanTwoSelectedEdges
			{
				get
				{
					// The check is > 2, so every count above two falls into this case.
					return this.numOriginalSelectedEdges > 2;
				}
			}

			/// <summary>
			/// Both loops walk the same edge array. Polygon generalFlag is used as a scratch mark,
			/// so the second loop must follow the first. Afterwards every polygon beside a selected
			/// edge has generalFlag false.
			/// </summary>
			public VertexChamferInfo(Vertex vertex)
			{
				this.selectedEdges = new ArrayList();
				this.edgChamferPointTable = new Hashtable();
				this.polyChamferPointTable = new Hashtable();
				this.polyChamferPointTable2 = new Hashtable();
				this.internalEdges = new ArrayList();
				this.internalEdgeVertAs = new ArrayList();
				this.internalEdgeVertBs = new ArrayList();
				this.paringToOtherVCIOnlyEdges = new ArrayList();
				this.paringToOtherVCIOnlyEdgeVertAs = new ArrayList();
				this.paringToOtherVCIOnlyEdgeVertBs = new ArrayList();
				this.smoothControlInternalEdges = new ArrayList();
				this.smoothControlInternalEdgeVertAs = new ArrayList();
				this.smoothControlInternalEdgeVertBs = new ArrayList();
				this.outerEdges = new ArrayList();
				this.edgeReplacementTable = new Hashtable();
				this.cornerCutEdgeTable = new Hashtable();
				this.cornerDivideEdgeTable = new Hashtable();
				this.cornerDivideEdgeTable2 = new Hashtable();
				this.cornerCutEdges = new ArrayList();
				this.cornerDivideEdges = new ArrayList();
				this.cornerDivideEdges2 = new ArrayList();
				this.cornerDivideSourceEdgesA = new ArrayList();
				this.cornerDivideSourceEdgesB = new ArrayList();
				this.adjEdgePairCouples = new ArrayList();
				this.leftOverEdgesFlatten = new ArrayList();
				this.cornerVertCenterControlVertsFlatten = new ArrayList();
				this.redundantEdges = new ArrayList();
				this.vertex = vertex;
				this.vOriginal = ChamferEdgeOp.GetVertexPosition(this.vertex);
				// Collects each polygon beside a selected edge exactly once, for the
				// move-direction computation.
				ArrayList arrayList = new ArrayList();
				Edge[] edgeArray = ((Vertex)vertex).GetEdgeArray();
				ArrayList arrayList2 = new ArrayList();
				Edge[] array = edgeArray;
				// First pass marks every polygon on either side of a selected edge, whatever its
				// flag was before.
				for (int i = 0; i < array.Length; i++)
				{
					Edge edge = array[i];
					if (edge.selected)
					{
						arrayList2.Add(edge);
						if (BaseEdge.GetPolyA(edge) != null)
						{
							BaseEdge.GetPolyA(edge).generalFlag = true;
						}
						if (BaseEdge.GetPolyB(edge) != null)
						{
							BaseEdge.GetPolyB(edge).generalFlag = true;
						}
					}
				}
				array = edgeArray;
				// Second pass clears the mark as it adds a polygon, so a polygon shared by two
				// selected edges is added once. For example, two selected edges bordering one
				// common quad put that quad in the list a single time.
				for (int i = 0; i < array.Length; i++)
				{
					Edge edge = array[i];
					if (edge.selected)
					{
						this.selectedEdges.Add(edge);
						this.numOriginalSelectedEdges++;
						if (BaseEdge.GetPolyA(edge) != null && BaseEdge.GetPolyA(edge).generalFlag)
						{
							BaseEdge.GetPolyA(edge).generalFlag = false;
							arrayList.Add(BaseEdge.GetPolyA(edge));
						}
						if (BaseEdge.GetPolyB(edge) != null && BaseEdge.GetPolyB(edge).generalFlag)
						{
							BaseEdge.GetPolyB(edge).generalFlag = false;
							arrayList.Add(BaseEdge.GetPolyB(edge));
						}
					}
				}
				// The direction comes from the vertex together with the deduplicated polygon list,
				// not from the edges directly.
				this.moveDir = BaseVertex.GetTransformVector(this.vertex, arrayList);
				// refMoveDir and refMatScale are built only for exactly two selected edges; for
				// any other count they stay null.
				if (arrayList2.Count == 2)
				{
					Edge edge = (Edge)arrayList2[0];
					Edge edge2 = (Edge)arrayList2[1];
					// Picks each edge's endpoint that is not this vertex, so both directions point
					// outward from the vertex.
					Vertex otherVertA = (Vertex)((BaseEdge.GetVertA(edge) != vertex) ? BaseEdge.GetVertA(edge) : BaseEdge.GetVertB(edge));
					Vertex otherVertB = (Vertex)((BaseEdge.GetVertA(edge2) != vertex) ? BaseEdge.GetVertA(edge2) : BaseEdge.GetVertB(edge2));
					Vector3 vPos_XXX = otherVertA.component.ar_VertexGeometryInfos[otherVertA.vertexIndexInArray].vPos_XXX;
					Vector3 vPos_XXX2 = otherVertB.component.ar_VertexGeometryInfos[otherVertB.vertexIndexInArray].vPos_XXX;
					Vector3 vPos_XXX3 = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
					Vector3 edgeDirA = My3DUtil.NormalizeVector3(vPos_XXX - vPos_XXX3);
					Vector3 edgeDirB = My3DUtil.NormalizeVector3(vPos_XXX2 - vPos_XXX3);
					// A zero direction here means an edge has zero length; the angle would not be
					// defined.
					if (edgeDirA != Vector3.Zero && edgeDirB != Vector3.Zero)
					{
						float angleBetweenTwoVectors = My3DUtil.GetAngleBetweenTwoVectors(edgeDirA, edgeDirB);
						// |cos θ| below cos(0.5°) rejects edges within half a degree of collinear
						// (θ near 0° or 180°), where the bisector frame would be degenerate. For
						// example, θ = 90° gives 0 < 0.99996 and passes.
						if (Math.Abs(Math.Cos((double)angleBetweenTwoVectors)) < Math.Cos((double)Geometry.DegreeToRadian(0.5f)))
						{
							// stretch = 1 / sin(θ/2). At θ = 90° it is about 1.414 and at θ = 60°
							// it is 2. The clamp to 100 applies once sin(θ/2) drops below 0.01,
							// about θ < 1.15°, which the 0.5° check still lets through.
							float stretch = 1f / (float)Math.Sin((double)(0.5f * angleBetweenTwoVectors));
							if (!float.IsInfinity(stretch) && !float.IsNaN(stretch))
							{
								stretch = Math.Min(100f, stretch);
								// The negated sum of the two edge directions points along the
								// bisector, away from both edges. Scaling by stretch makes a unit
								// move land at distance stretch·sin(θ/2) = 1 from each edge's
								// line.
								Vector3 bisectorMove = -stretch * My3DUtil.NormalizeVector3(edgeDirA + edgeDirB);
								this.refMoveDir = new ReferenceVector3(bisectorMove);
								Vector3 bisectorDir = My3DUtil.NormalizeVector3(bisectorMove);
								Vector3 planeNormal = My3DUtil.NormalizeVector3(Vector3.Cross(edgeDirA, edgeDirB));
								Vector3 inPlanePerp = My3DUtil.NormalizeVector3(Vector3.Cross(bisectorDir, planeNormal));
								// Starts from a translation to the vertex position, then
								// overwrites the upper 3×3 rows with bisector, plane normal and
								// in-plane perpendicular. Local x, y and z therefore map to those
								// axes in a frame centred on the vertex.
								Matrix matScale = Matrix.Translation(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
								matScale.M11 = bisectorDir.X;
								matScale.M12 = bisectorDir.Y;
								matScale.M13 = bisectorDir.Z;
								matScale.M21 = planeNormal.X;
								matScale.M22 = planeNormal.Y;
								matScale.M23 = planeNormal.Z;
								matScale.M31 = inPlanePerp.X;
								matScale.M32 = inPlanePerp.Y;
								matScale.M33 = inPlanePerp.Z;
								this.refMatScale = new ReferenceMatrix(matScale);
							}
						}
					}
				}
			}
		}

		private class EdgeChamferInfo
		{
			public ArrayList replacementEdges;

			public Edge cutEdgeA;

			public Polygon cutEdgeAPoly;

			public Edge cutEdgeB;

			public Polygon cutEdgeBPoly;
		}

		/// <summary>
		/// Both insert lengths start at float.MaxValue rather than zero.
		/// </summary>
		private class EdgeVertexInsert
		{
			public float insertLengthA = float.MaxValue;

			public float insertLengthB = float.MaxValue;

			public VertexChamferInfo vci;

			public Edge edge;

			public Vector3 refDir;

			public Vertex adjVertexA;

			public Vertex insertVertexA;

			public bool extraInsertVertexNeededA;

			public Vector3 insertVertexMoveDirA;

			public Vertex adjVertexB;

			public Vertex insertVertexB;

			public bool extraInsertVertexNeededB;

			public Vector3 insertVertexMoveDirB;

			/// <summary>
			/// Only side A's adjacent vertex is set here; adjVertexB stays null until assigned
			/// separately.
			/// </summary>
			public EdgeVertexInsert(Edge edge, Vector3 refDir, Vertex adjVertexA, VertexChamferInfo vci)
			{
				this.vci = vci;
				this.edge = edge;
				this.refDir = refDir;
				this.adjVertexA = adjVertexA;
			}

			/// <summary>
			/// An edge with no component falls back to refDir for side A and leaves side B
			/// unchanged. Otherwise each side is recomputed only when its adjacent vertex is set,
			/// so an unset side keeps its previous direction.
			/// </summary>
			public void UpdateEdgeInsertVertMoveValue()
			{
				if (this.edge.component == null)
				{
					this.insertVertexMoveDirA = this.refDir;
					return;
				}
				if (this.adjVertexA != null)
				{
					this.insertVertexMoveDirA = ChamferEdgeOp.ComputeEdgeInsertVertMoveValue(this.edge, this.adjVertexA, this.vci);
				}
				if (this.adjVertexB != null)
				{
					this.insertVertexMoveDirB = ChamferEdgeOp.ComputeEdgeInsertVertMoveValue(this.edge, this.adjVertexB, this.vci);
				}
			}
		}

		private class CleanUpConnectInfo
		{
			public Vertex vertA;

			public Vertex vertB;

			public Edge edge;

			public CleanUpConnectInfo(Vertex vertA, Vertex vertB, Edge edge)
			{
				this.vertA = vertA;
				this.vertB = vertB;
				this.edge = edge;
			}
		}

		private class CornerDivideEdge
		{
			public Edge edge;

			public ChamferEdgeOp.ChamferPoint cp;

			public CornerDivideEdge(Edge edge, ChamferEdgeOp.ChamferPoint cp)
			{
				this.edge = edge;
				this.cp = cp;
			}
		}

		/// <summary>
		/// The initial weight of 1 is always overwritten by the vertex's chamferWeight in the
		/// constructor. The world position is captured once at construction, while vProj and
		/// selected are left for later assignment.
		/// </summary>
		private class VertexWeightInfo
		{
			public Vertex vert;

			public Vector3 vPos;

			public Vector3 vProj;

			public bool selected;

			public float weight = 1f;

			public VertexWeightInfo(Vertex vert)
			{
				this.vert = vert;
				this.vPos = BaseVertex.ComputeWorldPosition(vert);
				this.weight = vert.chamferWeight;
			}
		}

		/// <summary>
		/// Captures both endpoints' world positions and the edge's chamferWeight once at
		/// construction; the initializer of 1 is always overwritten.
		/// </summary>
		private class EdgeWeightInfo
		{
			public Edge edge;

			public Vector3 vPosA;

			public Vector3 vPosB;

			public Vector3 vProjA;

			public Vector3 vProjB;

			public bool isEdgeInView;

			public bool selected;

			public float weight = 1f;

			public EdgeWeightInfo(Edge edge)
			{
				this.edge = edge;
				this.vPosA = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertA(edge));
				this.vPosB = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertB(edge));
				this.weight = edge.chamferWeight;
			}
		}

		protected class ExtrusionPreviewFormDerived : ExtrusionPreviewForm
		{
			private ChamferEdgeOp operation;

			private bool keyCreated;

			/// <summary>
			/// The window title depends only on extrudeStyle.
			/// </summary>
			public ExtrusionPreviewFormDerived(ChamferEdgeOp operation, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : base((!operation.extrudeStyle) ? "Edge Chamfer Preview" : "Edge Extrude Preview", graphicWindow, parentForm)
			{
				this.operation = operation;
				// Both cursors are saved so they can be restored after the preview build, which
				// runs under a wait cursor. keyCreated records ExtrudePreview's result, and every
				// later handler acts on the model only when it is true.
				Cursor cursor = this.Cursor;
				Cursor cursor2 = this.operation.modelDesigner.mainForm.Cursor;
				this.Cursor = Cursors.WaitCursor;
				this.operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
				this.keyCreated = this.operation.ExtrudePreview();
				this.Cursor = cursor;
				this.operation.modelDesigner.mainForm.Cursor = cursor2;
				this.graphicWindow.UpdateAllViews();
				// Shows the ptxExtrude indicator on the control that matches the current mode. In
				// extrude style, the flat and shoulder style options are disabled while the
				// preview is open.
				if (this.operation.chamferPolygon)
				{
					this.operation.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.ptxExtrude.Visible = true;
				}
				else
				{
					this.operation.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.ptxExtrude.Visible = true;
				}
				if (this.operation.extrudeStyle)
				{
					this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.ptxExtrude.Visible = true;
					this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbFlatStyle.Enabled = false;
					this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbShoulderStyle.Enabled = false;
				}
			}

			/// <summary>
			/// An empty extrusion is always treated as a cancel.
			/// </summary>
			public override void CloseForm(bool cancel)
			{
				AbstractGraphicWindow.strTransformationValueDisplay = null;
				if (this.operation.EmptyExtrusion)
				{
					cancel = true;
				}
				Cursor cursor = this.Cursor;
				Cursor cursor2 = this.operation.modelDesigner.mainForm.Cursor;
				this.Cursor = Cursors.WaitCursor;
				this.operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
				// Selection is synchronized before the undo decision, from polygons in polygon
				// mode and from edges otherwise.
				if (this.keyCreated)
				{
					if (this.operation.chamferPolygon)
					{
						foreach (ChamferEdgeOp.ChamferUnit chamferUnit in this.operation.chamferUnits)
						{
							chamferUnit.component.SynclonizeSelectionByPolygons();
						}
					}
					else
					{
						foreach (ChamferEdgeOp.ChamferUnit chamferUnit2 in this.operation.chamferUnits)
						{
							chamferUnit2.component.SynclonizeSelectionByEdges();
						}
					}
					this.operation.modelDesigner.changeFlags.selectionChanged = true;
					this.keyCreated = false;
					// On cancel the model returns to the temporary undo key, if one exists.
					if (cancel)
					{
						if (this.operation.modelDesigner.undoRedoManager.HasTemperaryRecord)
						{
							this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						}
					}
					else
					{
						// On confirm, the components are updated before the temporary key is
						// confirmed. If any step throws, the exception is shown only in debugging
						// mode and the model is rolled back to the key when one exists.
						try
						{
							this.operation.UpdateChamferedComponents();
							this.operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
							this.operation.modelDesigner.undoRedoManager.RemoveRedundantData();
						}
						catch (Exception ex)
						{
							if (AbstractGraphicWindow.DebugingStatic)
							{
								MessageBox.Show(ex.ToString());
							}
							if (this.operation.modelDesigner.undoRedoManager.HasTemperaryRecord)
							{
								this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
							}
						}
					}
				}
				// This reset runs whether or not a key was created, so the next run of the
				// operation starts with no units, no initial polygon or edges, and cleared flags.
				this.operation.chamfered = false;
				this.operation.chamferConstructed = false;
				this.operation.chamferUnits.Clear();
				this.operation.initialPoly = null;
				this.operation.initialEdge = null;
				this.operation.initialEdge2 = null;
				this.operation.ou = false;
				this.operation.beveled = false;
				this.operation.extrudeGroupSorted = false;
				this.operation.ot.Clear();
				this.operation.modelDesigner.changeFlags.selectionChanged = true;
				this.Cursor = cursor;
				this.operation.modelDesigner.mainForm.Cursor = cursor2;
				// Clears the operation's reference to this form before closing it, then refreshes
				// the views and hides the indicators or re-enables the style options shown at
				// construction.
				this.operation.extrudPreviewForm = null;
				base.Close();
				this.graphicWindow.UpdateAllViews();
				if (this.operation.chamferPolygon)
				{
					this.operation.modelDesigner.mainForm.polygonModControl.chamferPolygonCtrl.ptxExtrude.Visible = false;
				}
				else
				{
					this.operation.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.ptxExtrude.Visible = false;
				}
				if (this.operation.extrudeStyle)
				{
					this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.ptxExtrude.Visible = false;
					this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbFlatStyle.Enabled = true;
					this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbShoulderStyle.Enabled = true;
				}
			}

			/// <summary>
			/// Does nothing when no preview key exists.
			/// </summary>
			public void OnExtrudStyleChanged()
			{
				if (this.keyCreated)
				{
					ArrayList arrayList;
					ArrayList arrayList2;
					// The selected weight items are recorded before the rollback and reapplied
					// after the rebuild, so the user's weight selection carries over to the new
					// preview.
					this.operation.RecordSelectedWeightItems(out arrayList, out arrayList2);
					Cursor cursor = this.Cursor;
					Cursor cursor2 = this.operation.modelDesigner.mainForm.Cursor;
					this.Cursor = Cursors.WaitCursor;
					this.operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
					// Rolling back to the temporary key first means the new preview is built from
					// the pre-preview model rather than on top of the old preview.
					this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					this.keyCreated = this.operation.ExtrudePreview();
					this.Cursor = cursor;
					this.operation.modelDesigner.mainForm.Cursor = cursor2;
					this.operation.ApplySelectedWeightItems(arrayList, arrayList2);
					this.graphicWindow.UpdateAllViews();
				}
			}

			public void OnExtrudValueChanged(float amount)
			{
				if (this.keyCreated)
				{
					Cursor cursor = this.Cursor;
					Cursor cursor2 = this.operation.modelDesigner.mainForm.Cursor;
					this.Cursor = Cursors.WaitCursor;
					this.operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
					// Each extrude unit's vertices are reset to their stored original positions
					// before moving, so amount applies from those originals and does not add to
					// the previous move.
					foreach (BaseExtrudeOp.ExtrudeUnit extrudeUnit in this.operation.ot)
					{
						extrudeUnit.RestoreVertexOriginalPositions();
					}
					this.operation.MoveChamferPoints(amount);
					this.Cursor = cursor;
					this.operation.modelDesigner.mainForm.Cursor = cursor2;
					this.graphicWindow.UpdateAllViews();
				}
			}
		}
	}
}
