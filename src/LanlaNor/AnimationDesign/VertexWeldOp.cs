/*
 * Implements the vertex weld tool in three styles. Clicking one vertex and then another welds that
 * pair. Panel buttons and a shortcut weld whole selections, by distance, by edge connection or by
 * mutual nearest partner. A drag style lets horizontal mouse motion grow or shrink a live
 * threshold and re-weld as it changes. Paths that change the mesh open a temporary undo key,
 * record smooth-group info, weld, tidy arrays, optionally snap to a retopology reference, rebuild
 * the symmetry side, update and resubdivide the mesh, then confirm, unconfirm or recover the key.
 * Drag welding keeps a SelectionInfo of SelectionUnits that Update re-welds whenever the grouping
 * changes. Many loops use the per-element generalFlag as scratch marks, so a flag value means
 * something only right after the loop that set it.
 */
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign;
/// <summary>
/// Modeling operation holding the click-to-click state (the held vertex, the hovered vertex, the
/// cursor position) and the drag-weld state (press point, threshold, pending mouse delta, current
/// SelectionInfo).
/// </summary>
public class VertexWeldOp : BaseModelingOperation
{
	/// <summary>
	/// Groups the SelectionUnits built for one drag or symmetry weld with the characters they
	/// belong to and the vertex count taken before any weld, so PerformWeld can report how many
	/// vertices disappeared. Callers run BuildWeldInfo before PerformWeld, and FinalUpdate once
	/// after the last weld.
	/// </summary>
	public class SelectionInfo
	{
		private ModelDesigner modelDesigner;

		private ArrayList charactersToWorkOn;

		/// <summary>
		/// Sum of base-mesh vertex counts of enabled components before welding; zero or less
		/// (PerformSymmetryWeld passes -1) turns off the removed-count display in PerformWeld.
		/// </summary>
		private int numVerticesBefore;

		private ArrayList selectionUnits;

		/// <summary>
		/// Set by PerformWeld when at least one unit welded something; OnMouseUp and
		/// PerformSymmetryWeld read it to confirm or unconfirm the temporary undo key.
		/// </summary>
		public bool weldPerformed;

		public SelectionInfo(ModelDesigner modelDesigner, ArrayList charactersToWorkOn, int numVerticesBefore, ArrayList selectionUnits)
		{
			this.modelDesigner = modelDesigner;
			this.charactersToWorkOn = charactersToWorkOn;
			this.numVerticesBefore = numVerticesBefore;
			this.selectionUnits = selectionUnits;
		}

		/// <summary>
		/// Passes the same threshold to every unit; with weldingSymmetryLine the units pair mirror
		/// vertices, otherwise they cluster holders by chained distance.
		/// </summary>
		public void BuildWeldInfo(bool weldingSymmetryLine, float threshold)
		{
			foreach (SelectionUnit selectionUnit in selectionUnits)
			{
				selectionUnit.BuildWeldInfo(threshold, weldingSymmetryLine);
			}
		}

		/// <summary>
		/// Returns at the first unit whose new grouping differs from the one it last welded; Update
		/// uses this to skip re-welding while a threshold step leaves every group as it was.
		/// </summary>
		public bool IsWeldInfoChanged()
		{
			foreach (SelectionUnit selectionUnit in selectionUnits)
			{
				if (selectionUnit.IsWeldInfoChanged())
				{
					return true;
				}
			}
			return false;
		}

		public void PerformWeld()
		{
			// Reset first so that a re-weld after a threshold change reports only its own outcome,
			// not an earlier one.
			weldPerformed = false;
			foreach (SelectionUnit selectionUnit in selectionUnits)
			{
				if (selectionUnit.PerformWeld())
				{
					weldPerformed = true;
				}
			}
			// Counts the same way as the before count (base mesh of subdivided components,
			// disabled ones skipped) so the two totals compare directly. Example: 1200 before and
			// 1180 after puts "20" in the transformation value display.
			int numVerticesAfter = 0;
			foreach (CharacterHolder characterHolder in charactersToWorkOn)
			{
				foreach (Component countedComponent in characterHolder.components)
				{
					if (countedComponent.Disabled)
					{
						continue;
					}
					Component countedBaseMesh = countedComponent;
					if (countedBaseMesh.Subdivided)
					{
						countedBaseMesh = (Component)countedBaseMesh.baseMeshComponent;
					}
					numVerticesAfter += countedBaseMesh.totalNumVertexs;
				}
			}
			// A before count of zero or less means no count was taken, so neither the display
			// string nor the selection-change flag is set.
			if (numVerticesBefore > 0)
			{
				AbstractGraphicWindow.strTransformationValueDisplay = (numVerticesBefore - numVerticesAfter).ToString();
				modelDesigner.changeFlags.selectionChanged = true;
			}
		}

		/// <summary>
		/// Profile data is recomputed once per character when the drag ends, not after every
		/// re-weld during it.
		/// </summary>
		public void FinalUpdate()
		{
			foreach (CharacterHolder characterHolder in charactersToWorkOn)
			{
				characterHolder.ComputeProfileData();
			}
		}

		/// <summary>
		/// Draws the surviving weld vertices of each unit; called from RenderTwo during a drag.
		/// </summary>
		public void RenderWeldToVerts()
		{
			foreach (SelectionUnit selectionUnit in selectionUnits)
			{
				selectionUnit.RenderWeldToVerts();
			}
		}
	}

	/// <summary>
	/// Weld state for one base-mesh component: the eligible vertices wrapped as VertexHolders with
	/// world positions, the groups chosen for the current threshold, and the groups last welded.
	/// Holders keep vertex indices rather than references, and PerformWeld looks each vertex up in
	/// ar_Vertexs at weld time.
	/// </summary>
	private class SelectionUnit
	{
		/// <summary>
		/// Snapshot of one vertex: its index in the component's vertex array and its world position
		/// at construction, so every later distance test measures positions from before any weld.
		/// generalFlag marks holders not yet grouped; symmetricalVert links to the holder of the
		/// mirror vertex in symmetry-line mode.
		/// </summary>
		private class VertexHolder
		{
			public int vertIndex;

			public Vector3 vPos;

			public bool generalFlag;

			public VertexHolder symmetricalVert;

			public VertexHolder(int vertIndex, Vector3 vPos)
			{
				this.vertIndex = vertIndex;
				this.vPos = vPos;
			}
		}

		private Component component;

		private ArrayList vertsRange;

		private ArrayList vertexHolders = new ArrayList();

		private Hashtable vertAdjVerts_table = new Hashtable();

		/// <summary>
		/// Side kept when the symmetry side is rebuilt after a weld; the constructor sets it to
		/// false only when more candidates lie on the negative side.
		/// </summary>
		private bool editOnPositiveSide = true;

		/// <summary>
		/// Vertices left after the last successful PerformWeld, drawn as markers by
		/// RenderWeldToVerts; they are sub-vertices when the component is subdivided.
		/// </summary>
		public ArrayList weldToVerts = new ArrayList();

		/// <summary>
		/// Lists of holders to weld together, replaced on every BuildWeldInfo call.
		/// </summary>
		private ArrayList weldingGroups = new ArrayList();

		/// <summary>
		/// Groups used by the last PerformWeld; IsWeldInfoChanged compares them with weldingGroups.
		/// </summary>
		private ArrayList weldingGroupsPerformed = new ArrayList();

		/// <summary>
		/// Builds holders for the candidates (vertsRange when given, otherwise verts). In
		/// symmetry-line mode it also links each holder to a holder for its mirror vertex. Vertices
		/// in verts are marked with generalFlag so the neighbour scan can tell which vertices
		/// belong to the selection.
		/// </summary>
		public SelectionUnit(Component component, ArrayList verts, ArrayList vertsRange, bool weldingSymmetryLine, bool weldingSymmetryLineSelected)
		{
			this.component = component;
			this.vertsRange = vertsRange;
			ArrayList candidates = (vertsRange != null) ? vertsRange : verts;
			// Counts candidates per symmetry side, and ties keep the positive side. Example: 3
			// positive and 3 negative leaves editOnPositiveSide true, while 2 positive and 4
			// negative makes it false.
			if (this.component.modelDesigner.IsSymmetryFlagOn && this.component.symmetryAxis > -1)
			{
				ArrayList positiveVerts = new ArrayList();
				ArrayList negativeVerts = new ArrayList();
				foreach (Vertex sideVert in candidates)
				{
					if (BaseVertex.IsSymmetricalPositive(sideVert))
					{
						positiveVerts.Add(sideVert);
					}
					else if (BaseVertex.IsSymmetricalNegative(sideVert))
					{
						negativeVerts.Add(sideVert);
					}
				}
				editOnPositiveSide = negativeVerts.Count <= positiveVerts.Count;
			}
			// Clears the mark on every vertex of the component before marking verts, so flags left
			// by earlier loops cannot pass as selected neighbours.
			foreach (BaseVertex vertToUnmark in this.component.ar_Vertexs)
			{
				((Vertex)vertToUnmark).generalFlag = false;
			}
			foreach (Vertex vertToMark in verts)
			{
				vertToMark.generalFlag = true;
			}
			Hashtable holderTable = new Hashtable();
			foreach (Vertex candidateVert in candidates)
			{
				// In symmetry-line mode only open vertices are kept; hidden vertices are skipped
				// in every mode.
				if ((weldingSymmetryLine && !Vertex.IsOpenVertex(candidateVert)) || BaseVertex.IsHidden(candidateVert))
				{
					continue;
				}
				// World position is captured here; BuildWeldInfo measures distances on this stored
				// value, not on the live mesh.
				VertexHolder newHolder = new VertexHolder(candidateVert.vertexIndexInArray, BaseVertex.ComputeWorldPosition(candidateVert));
				vertexHolders.Add(newHolder);
				holderTable[candidateVert] = newHolder;
				// Neighbour lists are gathered only in polygon mode; in other modes the candidate
				// gets a holder and the loop moves on.
				if (this.component.modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon)
				{
					continue;
				}
				ArrayList adjVerts = new ArrayList();
				foreach (Edge candidateVertEdge in BaseVertex.GetEdgeArray(candidateVert))
				{
					// Hidden edges are ignored, and in edge or polygon mode only selected edges
					// count; the vertex across the edge is kept only when it belongs to verts.
					if (BaseEdge.IsHidden(candidateVertEdge) || ((this.component.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge || this.component.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon) && !candidateVertEdge.selected))
					{
						continue;
					}
					Vertex adjVertex = ((BaseEdge.GetVertA(candidateVertEdge) != candidateVert) ? ((Vertex)BaseEdge.GetVertA(candidateVertEdge)) : ((Vertex)BaseEdge.GetVertB(candidateVertEdge)));
					if (adjVertex.generalFlag)
					{
						adjVerts.Add(adjVertex);
					}
				}
				int[] adjIndices = new int[adjVerts.Count];
				for (int i = 0; i < adjVerts.Count; i++)
				{
					adjIndices[i] = ((Vertex)adjVerts[i]).vertexIndexInArray;
				}
				vertAdjVerts_table[candidateVert.vertexIndexInArray] = adjIndices;
			}
			// The rest pairs mirror vertices, and runs only in symmetry-line mode on a component
			// with a symmetry axis.
			if (!weldingSymmetryLine || this.component.symmetryAxis <= -1)
			{
				return;
			}
			ModelDesigner modelDesigner = this.component.modelDesigner;
			Component baseComponent = this.component;
			Rectangle viewport = new Rectangle(0, 0, modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width, modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height);
			bool isOrthorView = modelDesigner.graphicWindow.selectedPresentTarget.orthographicView;
			int selectedPresentTargetIndex = modelDesigner.graphicWindow.SelectedPresentTargetIndex;
			// When the component is subdivided, screen data are read from its most subdivided
			// mesh, and vertices are mapped to that mesh with GetSubVertex below.
			Component screenComponent = baseComponent;
			if (baseComponent.subdivisionComponent != null)
			{
				screenComponent = (Component)baseComponent.mostSubDivisionMeshComponent;
			}
			// Each of the four present targets has its own cull and screen X, Y and Z arrays;
			// index 0 is used unless the selected index is 1, 2 or 3, and the same choice repeats
			// for the coordinate arrays.
			bool[] cullInfos = screenComponent.ar_VertexCullInfos0;
			if (selectedPresentTargetIndex == 1)
			{
				cullInfos = screenComponent.ar_VertexCullInfos1;
			}
			else if (selectedPresentTargetIndex == 2)
			{
				cullInfos = screenComponent.ar_VertexCullInfos2;
			}
			else if (selectedPresentTargetIndex == 3)
			{
				cullInfos = screenComponent.ar_VertexCullInfos3;
			}
			float[] scrXs = screenComponent.ar_VertexScrPresentInfosScrX0;
			if (selectedPresentTargetIndex == 1)
			{
				scrXs = screenComponent.ar_VertexScrPresentInfosScrX1;
			}
			else if (selectedPresentTargetIndex == 2)
			{
				scrXs = screenComponent.ar_VertexScrPresentInfosScrX2;
			}
			else if (selectedPresentTargetIndex == 3)
			{
				scrXs = screenComponent.ar_VertexScrPresentInfosScrX3;
			}
			float[] scrYs = screenComponent.ar_VertexScrPresentInfosScrY0;
			if (selectedPresentTargetIndex == 1)
			{
				scrYs = screenComponent.ar_VertexScrPresentInfosScrY1;
			}
			else if (selectedPresentTargetIndex == 2)
			{
				scrYs = screenComponent.ar_VertexScrPresentInfosScrY2;
			}
			else if (selectedPresentTargetIndex == 3)
			{
				scrYs = screenComponent.ar_VertexScrPresentInfosScrY3;
			}
			float[] scrZs = screenComponent.ar_VertexScrPresentInfosScrZ0;
			if (selectedPresentTargetIndex == 1)
			{
				scrZs = screenComponent.ar_VertexScrPresentInfosScrZ1;
			}
			else if (selectedPresentTargetIndex == 2)
			{
				scrZs = screenComponent.ar_VertexScrPresentInfosScrZ2;
			}
			else if (selectedPresentTargetIndex == 3)
			{
				scrZs = screenComponent.ar_VertexScrPresentInfosScrZ3;
			}
			// Eye and look-at points are brought into the component's local space, the space
			// IsVertexVisible compares them in.
			Matrix localFromWorld = Matrix.Invert(baseComponent.frame.CombinedTransformationMatrix);
			Vector3 vEyePt = Vector3.TransformCoordinate(modelDesigner.graphicWindow.selectedPresentTarget.vEyePt, localFromWorld);
			Vector3 vEyeLookAtPt = Vector3.TransformCoordinate(modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt, localFromWorld);
			// New mirror holders collect in a separate list and are appended after the loop,
			// because adding to vertexHolders while enumerating it would make the ArrayList
			// enumerator throw.
			ArrayList addedHolders = new ArrayList();
			foreach (VertexHolder holderToPair in vertexHolders)
			{
				Vertex holderVertex = (Vertex)this.component.ar_Vertexs[holderToPair.vertIndex];
				Vertex symmetricalVertex = Util.GetSymmetricalVertex(holderVertex);
				// A mirror vertex is skipped when it is missing, not open, hidden, or the same
				// vertex as the holder's.
				if (symmetricalVertex == null || !Vertex.IsOpenVertex(symmetricalVertex) || BaseVertex.IsHidden(symmetricalVertex) || symmetricalVertex == holderVertex)
				{
					continue;
				}
				// When the mirror is already a candidate, its existing holder is linked, so no
				// vertex gets two holders.
				if (holderTable[symmetricalVertex] != null)
				{
					holderToPair.symmetricalVert = (VertexHolder)holderTable[symmetricalVertex];
					continue;
				}
				Vertex screenVertex = symmetricalVertex;
				if (baseComponent != screenComponent)
				{
					screenVertex = Vertex.GetSubVertex(symmetricalVertex);
				}
				// Screen data are indexed by the screen vertex, the sub-vertex when the component
				// is subdivided.
				bool culled = cullInfos[screenVertex.vertexIndexInArray];
				float scrZ = scrZs[screenVertex.vertexIndexInArray];
				float scrX = scrXs[screenVertex.vertexIndexInArray];
				float scrY = scrYs[screenVertex.vertexIndexInArray];
				// With weldingSymmetryLineSelected the mirror is accepted without a visibility
				// test; otherwise it must pass IsVertexVisible in the current view. Only the
				// original holder gets the link, and the new mirror holder keeps symmetricalVert
				// null.
				if (weldingSymmetryLineSelected || IsVertexVisible(baseComponent, screenVertex, culled, scrX, scrY, scrZ, viewport, vEyePt, vEyeLookAtPt, isOrthorView))
				{
					VertexHolder symmetricalHolder = new VertexHolder(symmetricalVertex.vertexIndexInArray, BaseVertex.ComputeWorldPosition(symmetricalVertex));
					addedHolders.Add(symmetricalHolder);
					holderTable[symmetricalVertex] = symmetricalHolder;
					holderToPair.symmetricalVert = symmetricalHolder;
				}
			}
			foreach (VertexHolder addedHolder in addedHolders)
			{
				vertexHolders.Add(addedHolder);
			}
		}

		/// <summary>
		/// Regroups all holders from scratch for the given threshold. In symmetry-line mode, a
		/// holder and its mirror form a pair when both are ungrouped and their distance is under
		/// threshold, or whatever the distance when threshold is negative. Otherwise holders are
		/// clustered by chained distance. A threshold of zero groups nothing in either mode,
		/// because no length is below zero.
		/// </summary>
		public void BuildWeldInfo(float threshold, bool weldingSymmetryLine)
		{
			weldingGroups = new ArrayList();
			foreach (VertexHolder holderToFlag in vertexHolders)
			{
				// All holders start ungrouped; grouping clears the flag so no holder joins two
				// groups.
				holderToFlag.generalFlag = true;
			}
			if (weldingSymmetryLine)
			{
				foreach (VertexHolder pairHolder in vertexHolders)
				{
					if (!pairHolder.generalFlag || pairHolder.symmetricalVert == null)
					{
						continue;
					}
					VertexHolder symmetricalVert = pairHolder.symmetricalVert;
					if (!symmetricalVert.generalFlag)
					{
						continue;
					}
					Vector3 pairOffset = pairHolder.vPos - symmetricalVert.vPos;
					if (threshold < 0f || pairOffset.Length() < threshold)
					{
						ArrayList group = new ArrayList();
						group.Add(pairHolder);
						group.Add(symmetricalVert);
						weldingGroups.Add(group);
						pairHolder.generalFlag = false;
						symmetricalVert.generalFlag = false;
					}
				}
				return;
			}
			// Each pass seeds a cluster from the first ungrouped holder and grows it
			// breadth-first: a holder joins when it is within threshold of any member of the
			// current front, so clusters chain. Example with threshold 0.1 and holders on a line
			// at 0, 0.08, 0.16 and 1.0: the cluster is {0, 0.08, 0.16} although its ends are 0.16
			// apart, and 1.0 forms a single that is dropped.
			while (true)
			{
				VertexHolder startHolder = null;
				foreach (VertexHolder ungroupedHolder in vertexHolders)
				{
					if (ungroupedHolder.generalFlag)
					{
						startHolder = ungroupedHolder;
						break;
					}
				}
				if (startHolder == null)
				{
					break;
				}
				ArrayList holderCluster = new ArrayList();
				ArrayList front = new ArrayList();
				front.Add(startHolder);
				while (front.Count > 0)
				{
					foreach (VertexHolder frontHolder in front)
					{
						frontHolder.generalFlag = false;
						holderCluster.Add(frontHolder);
					}
					ArrayList nextFront = new ArrayList();
					foreach (VertexHolder frontSource in front)
					{
						// Each front member scans all holders, so growing a cluster costs about
						// front size times holder count per step.
						foreach (VertexHolder nearHolder in vertexHolders)
						{
							if (nearHolder.generalFlag && (frontSource.vPos - nearHolder.vPos).Length() < threshold)
							{
								nearHolder.generalFlag = false;
								nextFront.Add(nearHolder);
							}
						}
					}
					front = nextFront;
				}
				// A cluster of one has nothing to weld with and is not stored.
				if (holderCluster.Count > 1)
				{
					weldingGroups.Add(holderCluster);
				}
			}
		}

		/// <summary>
		/// Compares group count, group sizes and vertex indices position by position, so the same
		/// groups in a different order also count as changed.
		/// </summary>
		public bool IsWeldInfoChanged()
		{
			if (weldingGroupsPerformed.Count != weldingGroups.Count)
			{
				return true;
			}
			for (int i = 0; i < weldingGroups.Count; i++)
			{
				ArrayList group = (ArrayList)weldingGroups[i];
				ArrayList groupPerformed = (ArrayList)weldingGroupsPerformed[i];
				if (group.Count != groupPerformed.Count)
				{
					return true;
				}
				for (int j = 0; j < group.Count; j++)
				{
					if (((VertexHolder)group[j]).vertIndex != ((VertexHolder)groupPerformed[j]).vertIndex)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Welds each stored group to one vertex with ModelUtil.WeldVertices at threshold zero and
		/// no merge point. If anything welded, it rebuilds the component and fills weldToVerts with
		/// the survivors. The smooth-group record taken at the start is cleared before returning,
		/// whether or not a weld happened.
		/// </summary>
		public bool PerformWeld()
		{
			BaseComponent.RecordVertexSmoothGroupInfoRecord(component);
			bool result = false;
			// Stored before welding so a later IsWeldInfoChanged compares against the groups this
			// call attempted.
			weldingGroupsPerformed = weldingGroups;
			ArrayList involvedVerts = new ArrayList();
			ArrayList weldedVerts = new ArrayList();
			foreach (ArrayList group in weldingGroupsPerformed)
			{
				ArrayList groupVerts = new ArrayList();
				foreach (VertexHolder groupHolder in group)
				{
					// involvedVerts gathers every group member, welded or not, so the snap and
					// marker steps can later pick out the ones still in the component.
					groupVerts.Add(component.ar_Vertexs[groupHolder.vertIndex]);
					involvedVerts.Add(component.ar_Vertexs[groupHolder.vertIndex]);
				}
				// A group counts as welded only when the call reports success; only then do its
				// members go into weldedVerts.
				if (groupVerts.Count > 1 && ModelUtil.WeldVertices(groupVerts, 0f, true, false, true, null))
				{
					result = true;
					foreach (Vertex groupVert in groupVerts)
					{
						weldedVerts.Add(groupVert);
					}
				}
			}
			weldToVerts.Clear();
			if (result)
			{
				Component component = this.component;
				// Arrays are tidied before smooth groups are reassigned and before the
				// ContainedInComponent checks, which separate survivors from vertices gone after
				// the weld.
				component.TidyUpSubobjectArrays();
				foreach (BaseVertex tidiedBaseVert in component.ar_Vertexs)
				{
					BaseVertex.AssignAttachingSmoothGroup(tidiedBaseVert);
				}
				ArrayList remainingVerts = new ArrayList();
				foreach (Vertex involvedVert in involvedVerts)
				{
					if (BaseVertex.ContainedInComponent(involvedVert))
					{
						remainingVerts.Add(involvedVert);
					}
				}
				SnapToRetopoReferenceObject(remainingVerts);
				// The side chosen in the constructor (positive unless negative candidates were the
				// majority) is the source for rebuilding the other side.
				if (this.component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
				{
					Util.RebuildSymmetrySide(component, editOnPositiveSide);
				}
				component.UpdateMesh();
				component.selected = false;
				// Smooth-group info recorded at the start is applied after UpdateMesh; symmetry
				// info is cleared when the symmetry flag is off.
				BaseComponent.ApplyVertexSmoothGroupInfoRecord(this.component, this.component.modelDesigner.IsSymmetryFlagOn);
				if (!this.component.modelDesigner.IsSymmetryFlagOn)
				{
					BaseComponent.ClearSymmetryInfo(component);
				}
				// After re-subdividing, markers must refer to the displayed mesh, so welded
				// survivors are mapped with GetSubVertex.
				if (component.subdivisionComponent != null)
				{
					Component.SubDivideComponent(component, component.subdivisionLevel);
					foreach (Vertex survivorForSub in remainingVerts)
					{
						if (BaseVertex.ContainedInComponent(survivorForSub) && weldedVerts.Contains(survivorForSub))
						{
							weldToVerts.Add(Vertex.GetSubVertex(survivorForSub));
						}
					}
				}
				else
				{
					foreach (Vertex survivorVert in remainingVerts)
					{
						if (BaseVertex.ContainedInComponent(survivorVert) && weldedVerts.Contains(survivorVert))
						{
							weldToVerts.Add(survivorVert);
						}
					}
				}
				// Selection is rebuilt for the element type of the current mode once the mesh has
				// changed; other modes leave it as is.
				switch (this.component.modelDesigner.currentObjectMode)
				{
				case ModelDesigner.ObjectMode.vertex:
					component.SynclonizeSelectionByVertices();
					break;
				case ModelDesigner.ObjectMode.edge:
					component.SynclonizeSelectionByEdges();
					break;
				case ModelDesigner.ObjectMode.polygon:
					component.SynclonizeSelectionByPolygons();
					break;
				}
			}
			BaseComponent.ClearVertexSmoothGroupInfoRecord(this.component);
			return result;
		}

		/// <summary>
		/// Moves each vertex still in the component onto the retopology reference. The ray from
		/// GetRetopProjectInfo is intersected with the reference, and a hit is stored in local
		/// space through the inverse of the component's combined transform. Normals of the given
		/// vertices are updated before any projection info is read. Vertices whose ray misses keep
		/// their position.
		/// </summary>
		private void SnapToRetopoReferenceObject(ArrayList verts)
		{
			if (!component.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
			{
				return;
			}
			component.UpdateNormals(verts, false);
			for (int i = 0; i < verts.Count; i++)
			{
				Vertex unitSnapVertex = (Vertex)verts[i];
				if (!BaseVertex.ContainedInComponent(unitSnapVertex))
				{
					continue;
				}
				Vector3 to = Vector3.Zero;
				Vector3 direction = Vector3.Zero;
				if (BaseVertex.ContainedInComponent(unitSnapVertex))
				{
					BaseVertex.GetRetopProjectInfo(unitSnapVertex, out to, out direction);
				}
				component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(to, direction, out Polygon polyIn, out Vector3 point4D);
				if (polyIn != null)
				{
					unitSnapVertex.component.ar_VertexGeometryInfos[unitSnapVertex.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(point4D, Matrix.Invert(component.frame.CombinedTransformationMatrix));
				}
			}
		}

		public void RenderWeldToVerts()
		{
			// Marker size scales with the smaller render-target side, with 1080 as reference. At
			// 1080, pointScale is 10 and pointSize 6; at 2160, 20 and 12. At 720, 10*720/1080 is
			// 6.67, cast to 6, raised to the minimum 8, giving pointSize 5.
			int viewSize = System.Math.Max(10, System.Math.Min(component.modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width, component.modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height));
			float pointScale = System.Math.Max(8f, (float)(int)(10f * (float)viewSize / 1080f));
			int pointSize = System.Math.Max(4, (int)(0.6f * pointScale + 0.5f));
			int color = ModelDesigner.StreamLineEngine.itemColor2;
			Matrix matViewProj = component.modelDesigner.graphicWindow.matView * component.modelDesigner.graphicWindow.matProj;
			foreach (Vertex markerVertex in weldToVerts)
			{
				// Markers for vertices no longer in their component are skipped; positions are
				// local, so they go through the component's combined transform before the
				// view-projection matrix.
				if (BaseVertex.ContainedInComponent(markerVertex))
				{
					Vector3 position = Vector3.TransformCoordinate(markerVertex.component.ar_VertexGeometryInfos[markerVertex.vertexIndexInArray].vPos_XXX, markerVertex.component.frame.CombinedTransformationMatrix);
					component.modelDesigner.streamLineEngine.RenderPoint(position, matViewProj, pointSize, color, 255);
				}
			}
		}
	}

	/// <summary>
	/// Chosen on a left press: true when the panel's drag style is on and no vertex is held. While
	/// true, presses and moves drive the threshold weld instead of click-to-click welding, and item
	/// selection is suppressed.
	/// </summary>
	private bool IsDragWeldStyle;

	/// <summary>
	/// Vertex lists drawn as second highlights by Render; built by the weldingVertex setter and
	/// null while no vertex is held.
	/// </summary>
	private ArrayList arVertsToHighlight;

	private Vertex weldingVertexInternal;

	/// <summary>
	/// Backing field written both through the vertexUnderCursor setter and directly as the out
	/// argument of DetectUnderCursorVertex.
	/// </summary>
	private Vertex vertexUnderCursorInternal;

	/// <summary>
	/// Last cursor position; Render uses it as the line end when no target vertex is hovered.
	/// </summary>
	public int mouseX;

	public int mouseY;

	/// <summary>
	/// Cleared while the cursor is outside the view, so Render does not draw the line toward a
	/// stale mouse position.
	/// </summary>
	private bool canRenderLine = true;

	protected bool weldingSymmetryLine;

	/// <summary>
	/// Press position for drag style; OnMouseMove measures from it to decide when the drag has
	/// begun.
	/// </summary>
	private Point mouseDownPt;

	/// <summary>
	/// Set once a drag has moved far enough; until then OnMouseDownCore only records the press and
	/// sets the starting threshold.
	/// </summary>
	private bool thresholdPassed;

	/// <summary>
	/// Previous cursor position during a drag, for the per-move horizontal delta; OffsetMousePoint
	/// shifts it when the cursor is repositioned.
	/// </summary>
	private Point mouseDownPtPrev2;

	/// <summary>
	/// Horizontal movement summed across moves until its magnitude exceeds CursorMoveResolution.
	/// </summary>
	private int cursorMove2;

	/// <summary>
	/// World point the threshold cage is drawn at and sized from; once set, GetDisplayPoint keeps
	/// returning it.
	/// </summary>
	private ReferenceVector3 weldThresholdCursorAdjustPt;

	/// <summary>
	/// World-space weld distance for drag style; starts at InitializeWeldThreshold and is scaled by
	/// AdjustAutoWeldThreshold.
	/// </summary>
	private float weldThreshold;

	/// <summary>
	/// Horizontal movement waiting for Update to apply; zero means no pending threshold change.
	/// </summary>
	private int deltaInWait;

	private SelectionInfo selectionInfoInternal;

	/// <summary>
	/// Locked whenever a vertex is held. Without one, it is unlocked when a selection operation
	/// other than single selection is active and no vertex is hovered, or when any selection
	/// operator is on; otherwise it stays locked.
	/// </summary>
	public override bool ItemSelectionOpLocked
	{
		get
		{
			if (weldingVertex == null)
			{
				if (modelDesigner.selectionOperation != modelDesigner.singleSelection && vertexUnderCursor == null)
				{
					return false;
				}
				if (modelDesigner.IsAnySelectionOperatorOn)
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// False in channeled operation mode whatever the checkbox says; otherwise the panel checkbox
	/// decides.
	/// </summary>
	private bool AllowPivotVertex
	{
		get
		{
			if (isInChanneledOperationMode)
			{
				return false;
			}
			return modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.cbxAllowPivotVertex.Checked;
		}
	}

	private bool IgnoreThreshold => modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.cbxIngoreDis.Checked;

	/// <summary>
	/// Persisted by SavePrimitiveSettings and LoadPrimitiveSettings, and together with
	/// showInfoMessage gates the vertex-count dialog after a selection weld.
	/// </summary>
	private bool ShowWeldInfo
	{
		get
		{
			return modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.cbxShowWeldInfo.Checked;
		}
		set
		{
			modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.cbxShowWeldInfo.Checked = value;
		}
	}

	/// <summary>
	/// Looks for a polygon shared by two vertices of the same component that have no edge between
	/// them; returns null for different components or when an edge joins them. Candidates are the
	/// smooth-group polygons of vertA whose corners include vertB. For each corner, the first two
	/// of its edges touching vertA or vertB are found, and if either lacks a polygon on one side
	/// the candidate is cleared. The outer loop keeps scanning after a match, so a later polygon
	/// containing vertB replaces sharedPoly.
	/// </summary>
	public static Polygon IsPolygonAdjVertexAndWeldable(BaseVertex vertA, BaseVertex vertB)
	{
		if (vertA.component != vertB.component)
		{
			return null;
		}
		// Vertices already joined by an edge fail at once.
		foreach (BaseEdge vertAEdge in BaseVertex.GetEdgeArray(vertA))
		{
			if (BaseEdge.GetVertA(vertAEdge) == vertB || BaseEdge.GetVertB(vertAEdge) == vertB)
			{
				return null;
			}
		}
		ArrayList allPolysFromSmoothGroups = BaseVertex.GetAllPolysFromSmoothGroups(vertA);
		Polygon sharedPoly = null;
		foreach (Polygon vertAPoly in allPolysFromSmoothGroups)
		{
			BaseVertex[] vertexArray = BasePolygon.GetVertexArray(vertAPoly);
			foreach (BaseVertex polyVertex in vertexArray)
			{
				if (polyVertex != vertB)
				{
					continue;
				}
				sharedPoly = vertAPoly;
				BaseVertex[] cornersToCheck = vertexArray;
				foreach (BaseVertex cornerToCheck in cornersToCheck)
				{
					BaseEdge[] edgeArray = BaseVertex.GetEdgeArray(cornerToCheck);
					BaseEdge firstTouchingEdge = null;
					BaseEdge secondTouchingEdge = null;
					foreach (Edge cornerEdge in edgeArray)
					{
						BaseVertex cornerEdgeVertA = BaseEdge.GetVertA(cornerEdge);
						BaseVertex cornerEdgeVertB = BaseEdge.GetVertB(cornerEdge);
						// An edge touches when either end is vertA or vertB; for the corner that
						// is vertA or vertB itself every edge qualifies.
						if (cornerEdgeVertA == vertA || cornerEdgeVertA == vertB || cornerEdgeVertB == vertA || cornerEdgeVertB == vertB)
						{
							if (firstTouchingEdge == null)
							{
								firstTouchingEdge = cornerEdge;
							}
							else if (secondTouchingEdge == null)
							{
								secondTouchingEdge = cornerEdge;
							}
						}
						// Once two touching edges exist, an open side on either of them clears the
						// candidate; nothing later in this corner's scan sets it again.
						if (firstTouchingEdge != null && secondTouchingEdge != null && (BaseEdge.GetPolyA(firstTouchingEdge) == null || BaseEdge.GetPolyB(firstTouchingEdge) == null || BaseEdge.GetPolyA(secondTouchingEdge) == null || BaseEdge.GetPolyB(secondTouchingEdge) == null))
						{
							sharedPoly = null;
						}
					}
				}
				if (sharedPoly != null)
				{
					break;
				}
			}
		}
		return sharedPoly;
	}

	/// <summary>
	/// Lists vertices the given vertex could be welded to: its non-hidden edge neighbours, the
	/// other non-hidden corners of its smooth-group polygons, and, when it sits on an open border,
	/// non-hidden endpoints of open edges across its base mesh. Work is done on the base mesh when
	/// the component is subdivided, and results are mapped back to the subdivided component. Any
	/// exception yields an empty list.
	/// </summary>
	public static ArrayList GetWeldableVertices(Vertex weldingVertex)
	{
		ArrayList weldableVerts = new ArrayList();
		try
		{
			Component givenComponent = (Component)weldingVertex.component;
			Component weldBaseMesh = givenComponent;
			Vertex heldBaseVertex = weldingVertex;
			bool onOpenBorder = false;
			// Topology is read from the base mesh, so a vertex of a subdivided component is first
			// replaced by its top subdivision parent.
			if (weldBaseMesh.Subdivided)
			{
				weldBaseMesh = (Component)weldBaseMesh.baseMeshComponent;
				heldBaseVertex = Vertex.GetTopSubParentVertex(heldBaseVertex);
			}
			BaseEdge[] edgeArray = BaseVertex.GetEdgeArray(heldBaseVertex);
			foreach (Edge heldEdge in edgeArray)
			{
				// One edge missing a polygon on either side puts the vertex on an open border,
				// even when the neighbour across it is hidden and skipped.
				if (BaseEdge.GetPolyA(heldEdge) == null || BaseEdge.GetPolyB(heldEdge) == null)
				{
					onOpenBorder = true;
				}
				Vertex edgeNeighbourVertex = ((BaseEdge.GetVertA(heldEdge) != heldBaseVertex) ? ((Vertex)BaseEdge.GetVertA(heldEdge)) : ((Vertex)BaseEdge.GetVertB(heldEdge)));
				if (BaseVertex.IsHidden(edgeNeighbourVertex))
				{
					continue;
				}
				// Base-mesh vertices are mapped to the subdivided component through
				// vertexSubdivisionInfosSubVertexIndex, so the list holds vertices of the
				// component that was passed in.
				if (weldBaseMesh != givenComponent)
				{
					edgeNeighbourVertex = (Vertex)givenComponent.ar_Vertexs[weldBaseMesh.vertexSubdivisionInfosSubVertexIndex[edgeNeighbourVertex.vertexIndexInArray]];
				}
				weldableVerts.Add(edgeNeighbourVertex);
			}
			// Polygon corners are added without duplicates, and the held vertex itself is left out
			// of this step.
			ArrayList allPolysFromSmoothGroups = BaseVertex.GetAllPolysFromSmoothGroups(heldBaseVertex);
			foreach (Polygon surroundingPoly in allPolysFromSmoothGroups)
			{
				BaseVertex[] vertexArray = BasePolygon.GetVertexArray(surroundingPoly);
				foreach (Vertex polyCorner in vertexArray)
				{
					if (BaseVertex.IsHidden(polyCorner) || polyCorner == heldBaseVertex)
					{
						continue;
					}
					Vertex listedCorner = polyCorner;
					if (weldBaseMesh != givenComponent)
					{
						listedCorner = (Vertex)givenComponent.ar_Vertexs[weldBaseMesh.vertexSubdivisionInfosSubVertexIndex[listedCorner.vertexIndexInArray]];
					}
					if (!weldableVerts.Contains(listedCorner) && listedCorner != heldBaseVertex)
					{
						weldableVerts.Add(listedCorner);
					}
				}
			}
			// Interior vertices stop here; the border scan below runs only for vertices on an open
			// border.
			if (!onOpenBorder)
			{
				return weldableVerts;
			}
			// Every base-mesh vertex is marked, listed ones unmarked, and each border endpoint is
			// unmarked when added, so a vertex shared by several open edges is listed once.
			BaseVertex[] weldBaseMeshVertices = weldBaseMesh.ar_Vertexs;
			foreach (Vertex meshVertexToMark in weldBaseMeshVertices)
			{
				meshVertexToMark.generalFlag = true;
			}
			foreach (Vertex listedVertex in weldableVerts)
			{
				listedVertex.generalFlag = false;
			}
			foreach (Edge meshBorderEdge in weldBaseMesh.ar_Edges)
			{
				if (BaseEdge.GetPolyA(meshBorderEdge) != null && BaseEdge.GetPolyB(meshBorderEdge) != null)
				{
					continue;
				}
				Vertex borderVertA = (Vertex)BaseEdge.GetVertA(meshBorderEdge);
				if (borderVertA.generalFlag && !BaseVertex.IsHidden(borderVertA))
				{
					borderVertA.generalFlag = false;
					if (weldBaseMesh != givenComponent)
					{
						borderVertA = (Vertex)givenComponent.ar_Vertexs[weldBaseMesh.vertexSubdivisionInfosSubVertexIndex[borderVertA.vertexIndexInArray]];
					}
					weldableVerts.Add(borderVertA);
				}
				Vertex borderVertB = (Vertex)BaseEdge.GetVertB(meshBorderEdge);
				if (borderVertB.generalFlag && !BaseVertex.IsHidden(borderVertB))
				{
					borderVertB.generalFlag = false;
					if (weldBaseMesh != givenComponent)
					{
						borderVertB = (Vertex)givenComponent.ar_Vertexs[weldBaseMesh.vertexSubdivisionInfosSubVertexIndex[borderVertB.vertexIndexInArray]];
					}
					weldableVerts.Add(borderVertB);
				}
			}
		}
		catch (System.Exception ex)
		{
			// On any exception the partial list is discarded and an empty one returned; the
			// message appears only in debug mode.
			weldableVerts = new ArrayList();
			if (AbstractGraphicWindow.DebugingStatic)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		return weldableVerts;
	}

	/// <summary>
	/// Setting a vertex also rebuilds arVertsToHighlight from its neighbourhood; setting null
	/// clears the highlights.
	/// </summary>
	public Vertex weldingVertex
	{
		get
		{
			return weldingVertexInternal;
		}
		set
		{
			weldingVertexInternal = value;
			if (value != null)
			{
				arVertsToHighlight = new ArrayList();
				ArrayList neighbourVerts = new ArrayList();
				Component heldComponent = (Component)value.component;
				Component heldBaseMesh = heldComponent;
				Vertex heldVertexBase = value;
				bool heldOnBorder = false;
				// Neighbours are found on the base mesh and mapped back to the subdivided
				// component, as in GetWeldableVertices.
				if (heldBaseMesh.Subdivided)
				{
					heldBaseMesh = (Component)heldBaseMesh.baseMeshComponent;
					heldVertexBase = Vertex.GetTopSubParentVertex(heldVertexBase);
				}
				BaseEdge[] edgeArray = BaseVertex.GetEdgeArray(heldVertexBase);
				foreach (Edge heldVertexEdge in edgeArray)
				{
					if (BaseEdge.GetPolyA(heldVertexEdge) == null || BaseEdge.GetPolyB(heldVertexEdge) == null)
					{
						heldOnBorder = true;
					}
					Vertex heldNeighbour = ((BaseEdge.GetVertA(heldVertexEdge) != heldVertexBase) ? ((Vertex)BaseEdge.GetVertA(heldVertexEdge)) : ((Vertex)BaseEdge.GetVertB(heldVertexEdge)));
					if (BaseVertex.IsHidden(heldNeighbour))
					{
						continue;
					}
					if (heldBaseMesh != heldComponent)
					{
						heldNeighbour = (Vertex)heldComponent.ar_Vertexs[heldBaseMesh.vertexSubdivisionInfosSubVertexIndex[heldNeighbour.vertexIndexInArray]];
					}
					neighbourVerts.Add(heldNeighbour);
				}
				// An interior vertex highlights only its edge neighbours, as a single list.
				if (!heldOnBorder)
				{
					arVertsToHighlight.Add(neighbourVerts);
					return;
				}
				// A border vertex also highlights open-border vertices of every enabled component
				// of its character, one list per component, since welding across meshes is allowed
				// for border vertices.
				foreach (Component characterPart in ((CharacterHolder)value.component.characterHolder).components)
				{
					if (characterPart.Disabled)
					{
						continue;
					}
					Component partBaseMesh = characterPart;
					if (partBaseMesh.Subdivided)
					{
						partBaseMesh = (Component)partBaseMesh.baseMeshComponent;
					}
					BaseVertex[] partBaseMeshVertices = partBaseMesh.ar_Vertexs;
					// All base-mesh vertices are marked, so each border endpoint enters the list
					// once.
					foreach (Vertex partVertexToMark in partBaseMeshVertices)
					{
						partVertexToMark.generalFlag = true;
					}
					ArrayList partHighlightVerts = new ArrayList();
					// For the held vertex's own mesh the neighbour list is reused and its members
					// unmarked first, so border vertices are appended to it and neighbours are not
					// listed twice.
					if (partBaseMesh == heldBaseMesh)
					{
						partHighlightVerts = neighbourVerts;
						foreach (Vertex preListedNeighbour in partHighlightVerts)
						{
							preListedNeighbour.generalFlag = false;
						}
					}
					else
					{
						partHighlightVerts = new ArrayList();
					}
					foreach (Edge partEdge in partBaseMesh.ar_Edges)
					{
						if (BaseEdge.GetPolyA(partEdge) != null && BaseEdge.GetPolyB(partEdge) != null)
						{
							continue;
						}
						Vertex partBorderVertA = (Vertex)BaseEdge.GetVertA(partEdge);
						if (partBorderVertA.generalFlag && !BaseVertex.IsHidden(partBorderVertA))
						{
							partBorderVertA.generalFlag = false;
							// partBaseMesh differs from characterPart only when characterPart is
							// subdivided. The base-mesh vertex is then mapped to the sub-vertex at the
							// same subdivision index.
							if (partBaseMesh != characterPart)
							{
								partBorderVertA = (Vertex)characterPart.ar_Vertexs[partBaseMesh.vertexSubdivisionInfosSubVertexIndex[partBorderVertA.vertexIndexInArray]];
							}
							partHighlightVerts.Add(partBorderVertA);
						}
						Vertex partBorderVertB = (Vertex)BaseEdge.GetVertB(partEdge);
						if (partBorderVertB.generalFlag && !BaseVertex.IsHidden(partBorderVertB))
						{
							partBorderVertB.generalFlag = false;
							if (partBaseMesh != characterPart)
							{
								partBorderVertB = (Vertex)characterPart.ar_Vertexs[partBaseMesh.vertexSubdivisionInfosSubVertexIndex[partBorderVertB.vertexIndexInArray]];
							}
							partHighlightVerts.Add(partBorderVertB);
						}
					}
					// Components with no open border add no list.
					if (partHighlightVerts.Count > 0)
					{
						arVertsToHighlight.Add(partHighlightVerts);
					}
				}
			}
			else
			{
				arVertsToHighlight = null;
			}
		}
	}

	/// <summary>
	/// Isolated vertices are rejected: assigning one stores null instead.
	/// </summary>
	public Vertex vertexUnderCursor
	{
		get
		{
			return vertexUnderCursorInternal;
		}
		set
		{
			if (value != null && !value.isIsolated)
			{
				vertexUnderCursorInternal = value;
			}
			else
			{
				vertexUnderCursorInternal = null;
			}
		}
	}

	/// <summary>
	/// Holding a first vertex counts as an unfinished operation.
	/// </summary>
	public override bool OperationHanging => weldingVertex != null;

	public override bool ItemClearActionDisabled => true;

	public override bool ItemSelectionSuppressed => IsDragWeldStyle;

	/// <summary>
	/// Registers the three panel buttons; each handler returns early while UIProcessBlocked is set.
	/// </summary>
	public VertexWeldOp(ModelDesigner modelDesigner)
		: base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxTargetWeld, modelDesigner.mainForm.vertexModControl.vertexWeldCtrl)
	{
		helpKeyString = "Topics\\Modeling\\Vertex Section\\Mesh Vertex\\Weld Vertex.htm";
		gbxSettings = this.modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.gbxMain;
		itemTransformOpLocked = true;
		modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.btnWeldSelected.Click += btnWeldSelected_Click;
		modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.btnWeldToNearest.Click += btnWeldToNearest_Click;
		modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.btnWeld2Loops.Click += btnWeld2Loops_Click;
	}

	protected override void OpenFloatWindow()
	{
		modelDesigner.visualToolFloatControl.PutOnShow(this, graphicWindow.mainForm);
	}

	public override void OnPreferenceCustomized()
	{
		modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.OnPreferenceCustomized();
	}

	/// <summary>
	/// Writes two tables: WeldThresholdValues, with one float column v and a row per preset, and
	/// VertexWeldOp, with a single row holding ShowWeldInfo. Errors are shown only in debug mode,
	/// and the base settings are saved either way.
	/// </summary>
	public override void SavePrimitiveSettings(DataSet ds)
	{
		try
		{
			ArrayList presetValues = modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.PresetValues;
			DataTable presetTable = new DataTable("WeldThresholdValues");
			ds.Tables.Add(presetTable);
			presetTable.Columns.Add(new DataColumn("v", typeof(float)));
			foreach (float presetValue in presetValues)
			{
				DataRow presetRow = presetTable.NewRow();
				presetTable.Rows.Add(presetRow);
				presetRow["v"] = presetValue;
			}
			DataTable optionsTable = new DataTable("VertexWeldOp");
			ds.Tables.Add(optionsTable);
			optionsTable.Columns.Add(new DataColumn("ShowWeldInfo", typeof(bool)));
			DataRow optionsRow = optionsTable.NewRow();
			optionsTable.Rows.Add(optionsRow);
			optionsRow["ShowWeldInfo"] = ShowWeldInfo;
		}
		catch (System.Exception ex)
		{
			if (AbstractGraphicWindow.DebugingStatic)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		base.SavePrimitiveSettings(ds);
	}

	/// <summary>
	/// Reads the tables SavePrimitiveSettings writes; a missing table leaves its setting unchanged.
	/// An empty VertexWeldOp table makes Rows[0] throw after any presets were applied, and the
	/// catch absorbs it before the base settings load.
	/// </summary>
	public override void LoadPrimitiveSettings(DataSet ds)
	{
		try
		{
			DataTable savedPresetTable = ds.Tables["WeldThresholdValues"];
			if (savedPresetTable != null)
			{
				ArrayList loadedPresets = new ArrayList();
				foreach (DataRow savedPresetRow in savedPresetTable.Rows)
				{
					loadedPresets.Add((float)savedPresetRow["v"]);
				}
				modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.PresetValues = loadedPresets;
			}
			DataTable savedOptionsTable = ds.Tables["VertexWeldOp"];
			if (savedOptionsTable != null)
			{
				DataRow savedOptionsRow = savedOptionsTable.Rows[0];
				ShowWeldInfo = (bool)savedOptionsRow["ShowWeldInfo"];
			}
		}
		catch (System.Exception ex)
		{
			if (AbstractGraphicWindow.DebugingStatic)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		base.LoadPrimitiveSettings(ds);
	}

	/// <summary>
	/// Welds selected vertices with the panel threshold, collapsing each cluster onto a merge
	/// point.
	/// </summary>
	private void btnWeldSelected_Click(object sender, System.EventArgs e)
	{
		if (modelDesigner.UIProcessBlocked)
		{
			return;
		}
		WeldVertices(selectedOnly: true, showInfoMessage: true, IgnoreThreshold, isSelectionCollapsing: true);
	}

	/// <summary>
	/// Welds selected vertices to their nearest partners without collapsing; a threshold that
	/// cannot be read from the panel becomes zero.
	/// </summary>
	private void btnWeldToNearest_Click(object sender, System.EventArgs e)
	{
		if (modelDesigner.UIProcessBlocked)
		{
			return;
		}
		float value = 0f;
		try
		{
			value = modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.nCmbxThreshold.Value;
		}
		catch
		{
		}
		WeldVertices(treatAllAsSelectionIfNoSelection: false, selectedOnly: true, showInfoMessage: true, IgnoreThreshold, value, isSelectionCollapsing: false, weldToNearest: true);
	}

	/// <summary>
	/// NaN is passed as the threshold when the ignore-distance box is checked; BridgeWeldInner
	/// receives the value unchanged.
	/// </summary>
	private void btnWeld2Loops_Click(object sender, System.EventArgs e)
	{
		if (modelDesigner.UIProcessBlocked)
		{
			return;
		}
		float value = 0f;
		try
		{
			value = modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.nCmbxThreshold.Value;
		}
		catch
		{
		}
		if (IgnoreThreshold)
		{
			value = float.NaN;
		}
		modelDesigner.BridgeWeldInner(value);
	}

	/// <summary>
	/// Reads the threshold from the panel, using zero when the read throws, and never treats
	/// everything as selected when nothing is.
	/// </summary>
	private bool WeldVertices(bool selectedOnly, bool showInfoMessage, bool ignoreThreshold, bool isSelectionCollapsing)
	{
		float value = 0f;
		try
		{
			value = modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.nCmbxThreshold.Value;
		}
		catch
		{
		}
		return WeldVertices(treatAllAsSelectionIfNoSelection: false, selectedOnly, showInfoMessage, ignoreThreshold, value, isSelectionCollapsing, weldToNearest: false);
	}

	public bool WeldVerticesToNearest(bool selectedOnly, bool showInfoMessage, bool ignoreThreshold, float threshold)
	{
		return WeldVertices(treatAllAsSelectionIfNoSelection: false, selectedOnly, showInfoMessage, ignoreThreshold, threshold, isSelectionCollapsing: false, weldToNearest: true);
	}

	/// <summary>
	/// Forwards with no character override, creating an undo key and allowing retopology snapping.
	/// </summary>
	public bool WeldVertices(bool treatAllAsSelectionIfNoSelection, bool selectedOnly, bool showInfoMessage, bool ignoreThreshold, float threshold, bool isSelectionCollapsing, bool weldToNearest)
	{
		return WeldVertices(treatAllAsSelectionIfNoSelection, selectedOnly, showInfoMessage, ignoreThreshold, threshold, isSelectionCollapsing, weldToNearest, null, createKey: true, canSnapToRetopoSurface: true);
	}

	/// <summary>
	/// Welds vertices of the given characters, or of all selected editable mesh characters. Per
	/// component it takes the candidates (not hidden, and selected when selectedOnly) and welds
	/// them one of four ways: a direct pair, distance clusters split into edge islands (vertex
	/// mode), edge-connected clusters (other modes), or mutual nearest pairs (weldToNearest).
	/// Welded components are tidied, snapped, symmetry-rebuilt, updated and resubdivided. With
	/// createKey, the key is confirmed on success, unconfirmed when nothing welded and recovered on
	/// an exception. Returns true when any component welded.
	/// </summary>
	public bool WeldVertices(bool treatAllAsSelectionIfNoSelection, bool selectedOnly, bool showInfoMessage, bool ignoreThreshold, float threshold, bool isSelectionCollapsing, bool weldToNearest, ArrayList charactersIn, bool createKey, bool canSnapToRetopoSurface)
	{
		bool result = false;
		// Without a current character and without characters passed in, nothing runs and false is
		// returned.
		if (modelDesigner.characterCurrent != null || charactersIn != null)
		{
			Cursor cursor = modelDesigner.mainForm.Cursor;
			modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
			ArrayList charactersToWeld;
			if (charactersIn != null)
			{
				charactersToWeld = charactersIn;
			}
			else
			{
				charactersToWeld = modelDesigner.AllSelectedEditableMeshCharacters;
			}
			// Counts vertices before welding and, when treatAllAsSelectionIfNoSelection and
			// selectedOnly are both set, looks for a vertex with positive weight; once one is
			// found, later components are only counted.
			bool anyVertexSelected = false;
			int vertexCountBefore = 0;
			foreach (CharacterHolder characterBeforeWeld in charactersToWeld)
			{
				foreach (Component componentBeforeWeld in characterBeforeWeld.components)
				{
					if (componentBeforeWeld.Disabled)
					{
						continue;
					}
					Component baseMeshBeforeWeld = componentBeforeWeld;
					if (baseMeshBeforeWeld.Subdivided)
					{
						baseMeshBeforeWeld = (Component)baseMeshBeforeWeld.baseMeshComponent;
					}
					vertexCountBefore += baseMeshBeforeWeld.totalNumVertexs;
					if (!treatAllAsSelectionIfNoSelection || !selectedOnly || anyVertexSelected)
					{
						continue;
					}
					BaseVertex[] baseMeshVerticesBefore = baseMeshBeforeWeld.ar_Vertexs;
					foreach (Vertex scannedVertex in baseMeshVerticesBefore)
					{
						if (scannedVertex.weight > 0f)
						{
							anyVertexSelected = true;
							break;
						}
					}
				}
			}
			// With no selected vertex anywhere, selectedOnly is dropped so every non-hidden vertex
			// becomes a candidate.
			if (treatAllAsSelectionIfNoSelection && selectedOnly && !anyVertexSelected)
			{
				selectedOnly = false;
			}
			bool anyComponentWelded = false;
			// Rendering is blocked while the mesh is in an intermediate state; it is unblocked
			// after the weld and again after the outer catch.
			graphicWindow.renderBlocked = true;
			try
			{
				// keyCharacters, keyComponentLists and keyUndoPolyLists are parallel: entry n
				// holds a character, its components that have candidates, and per component the
				// polygons the undo key stores.
				CharacterHolder hoverSelectionCharacter = null;
				ArrayList keyCharacters = new ArrayList();
				ArrayList keyComponentLists = new ArrayList();
				ArrayList keyUndoPolyLists = new ArrayList();
				foreach (CharacterHolder candidateCharacter in charactersToWeld)
				{
					ArrayList candidateComponents = new ArrayList();
					ArrayList undoPolysPerComponent = new ArrayList();
					foreach (Component characterComponent in candidateCharacter.components)
					{
						if (characterComponent.Disabled)
						{
							continue;
						}
						Component candidateComponent = characterComponent;
						if (candidateComponent.Subdivided)
						{
							candidateComponent = (Component)candidateComponent.baseMeshComponent;
						}
						ArrayList candidateVertices = new ArrayList();
						foreach (Vertex vertexToFilter in candidateComponent.ar_Vertexs)
						{
							// A candidate must not be hidden and, when selectedOnly, must have
							// positive weight.
							if ((!selectedOnly || !(vertexToFilter.weight <= 0f)) && !BaseVertex.IsHidden(vertexToFilter))
							{
								candidateVertices.Add(vertexToFilter);
							}
						}
						if (candidateVertices.Count <= 0)
						{
							continue;
						}
						candidateComponents.Add(candidateComponent);
						ArrayList undoPolys = new ArrayList();
						undoPolysPerComponent.Add(undoPolys);
						if (candidateVertices.Count <= 0)
						{
							continue;
						}
						// Polygons touching a candidate, or touching a neighbour one edge away,
						// are flagged and stored in the undo key. With symmetry on and an axis
						// set, every polygon is stored, since the whole mirrored side is rebuilt
						// later.
						foreach (Polygon polyToUnflag in candidateComponent.ar_Polys)
						{
							polyToUnflag.generalFlag = false;
						}
						foreach (Vertex candidateVertex in candidateVertices)
						{
							foreach (Edge candidateEdge in BaseVertex.GetEdgeArray(candidateVertex))
							{
								if (BaseEdge.GetPolyA(candidateEdge) != null)
								{
									BaseEdge.GetPolyA(candidateEdge).generalFlag = true;
								}
								if (BaseEdge.GetPolyB(candidateEdge) != null)
								{
									BaseEdge.GetPolyB(candidateEdge).generalFlag = true;
								}
								foreach (Edge neighbourEdge in BaseVertex.GetEdgeArray((BaseEdge.GetVertA(candidateEdge) != candidateVertex) ? BaseEdge.GetVertA(candidateEdge) : BaseEdge.GetVertB(candidateEdge)))
								{
									if (BaseEdge.GetPolyA(neighbourEdge) != null)
									{
										BaseEdge.GetPolyA(neighbourEdge).generalFlag = true;
									}
									if (BaseEdge.GetPolyB(neighbourEdge) != null)
									{
										BaseEdge.GetPolyB(neighbourEdge).generalFlag = true;
									}
								}
							}
						}
						foreach (Polygon flaggedPolyCandidate in candidateComponent.ar_Polys)
						{
							if (flaggedPolyCandidate.generalFlag || (modelDesigner.IsSymmetryFlagOn && candidateComponent.symmetryAxis > -1))
							{
								undoPolys.Add(flaggedPolyCandidate);
							}
						}
					}
					if (candidateComponents.Count > 0)
					{
						keyCharacters.Add(candidateCharacter);
						keyComponentLists.Add(candidateComponents);
						keyUndoPolyLists.Add(undoPolysPerComponent);
					}
				}
				bool selectionSetFromHover = false;
				// Fallback when no component has candidates and no characters were passed in: the
				// highlighted edge or polygon provides the vertices, after mapping to its top
				// subdivision parent. The selection is replaced with them, and their component
				// becomes the only key entry.
				if (keyCharacters.Count == 0 && charactersIn == null)
				{
					ArrayList hoverVertices = new ArrayList();
					Edge highlightedEdge = modelDesigner.streamLineEngine.HighlightedEdge;
					Polygon highlightedPoly = modelDesigner.streamLineEngine.HighlightedPoly;
					if (highlightedEdge != null)
					{
						if (highlightedEdge.component.subdivisionParentComponent != null)
						{
							highlightedEdge = Edge.GetTopSubParentEdge(highlightedEdge);
						}
						hoverVertices.Add(BaseEdge.GetVertA(highlightedEdge));
						hoverVertices.Add(BaseEdge.GetVertB(highlightedEdge));
					}
					else if (highlightedPoly != null)
					{
						if (highlightedPoly.component.subdivisionParentComponent != null)
						{
							highlightedPoly = Polygon.GetTopSubParentPoly(highlightedPoly);
						}
						BaseVertex[] vertexArray = BasePolygon.GetVertexArray(highlightedPoly);
						foreach (BaseVertex hoverPolyVertex in vertexArray)
						{
							hoverVertices.Add(hoverPolyVertex);
						}
					}
					// At least two vertices are needed: a highlighted edge gives two, a polygon
					// its corners.
					if (hoverVertices.Count > 1)
					{
						selectionSetFromHover = true;
						Vertex firstHoverVertex = (Vertex)hoverVertices[0];
						hoverSelectionCharacter = (CharacterHolder)firstHoverVertex.component.characterHolder;
						Component hoverComponent = (Component)firstHoverVertex.component;
						if (charactersIn == null)
						{
							if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
							{
								hoverComponent.MergeVertexSelection(hoverVertices, ModelDesigner.SelectionOperator.replace);
							}
							else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge || modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
							{
								ArrayList hoverEdges = new ArrayList();
								if (highlightedEdge != null)
								{
									hoverEdges.Add(highlightedEdge);
								}
								else if (highlightedPoly != null)
								{
									foreach (Edge hoverPolyEdge in BasePolygon.GetEdgeArray(highlightedPoly))
									{
										hoverEdges.Add(hoverPolyEdge);
									}
								}
								if (hoverEdges.Count > 0)
								{
									hoverComponent.MergeEdgeSelection(hoverEdges, ModelDesigner.SelectionOperator.replace);
								}
							}
						}
						keyCharacters.Add(hoverSelectionCharacter);
						ArrayList hoverComponents = new ArrayList();
						hoverComponents.Add(hoverComponent);
						keyComponentLists.Add(hoverComponents);
						ArrayList hoverUndoPolyLists = new ArrayList();
						keyUndoPolyLists.Add(hoverUndoPolyLists);
						ArrayList hoverUndoPolys = new ArrayList();
						hoverUndoPolyLists.Add(hoverUndoPolys);
						foreach (Polygon hoverPolyToUnflag in hoverComponent.ar_Polys)
						{
							hoverPolyToUnflag.generalFlag = false;
						}
						foreach (Vertex hoverVertex in hoverVertices)
						{
							foreach (Edge hoverVertexEdge in BaseVertex.GetEdgeArray(hoverVertex))
							{
								if (BaseEdge.GetPolyA(hoverVertexEdge) != null)
								{
									BaseEdge.GetPolyA(hoverVertexEdge).generalFlag = true;
								}
								if (BaseEdge.GetPolyB(hoverVertexEdge) != null)
								{
									BaseEdge.GetPolyB(hoverVertexEdge).generalFlag = true;
								}
								foreach (Edge hoverNeighbourEdge in BaseVertex.GetEdgeArray((BaseEdge.GetVertA(hoverVertexEdge) != hoverVertex) ? BaseEdge.GetVertA(hoverVertexEdge) : BaseEdge.GetVertB(hoverVertexEdge)))
								{
									if (BaseEdge.GetPolyA(hoverNeighbourEdge) != null)
									{
										BaseEdge.GetPolyA(hoverNeighbourEdge).generalFlag = true;
									}
									if (BaseEdge.GetPolyB(hoverNeighbourEdge) != null)
									{
										BaseEdge.GetPolyB(hoverNeighbourEdge).generalFlag = true;
									}
								}
							}
						}
						foreach (Polygon hoverFlaggedPolyCandidate in hoverComponent.ar_Polys)
						{
							if (hoverFlaggedPolyCandidate.generalFlag || (modelDesigner.IsSymmetryFlagOn && hoverComponent.symmetryAxis > -1))
							{
								hoverUndoPolys.Add(hoverFlaggedPolyCandidate);
							}
						}
					}
				}
				if (keyCharacters.Count > 0)
				{
					// The key is created before anything changes; with symmetry on, clearing
					// vertex symmetry info is suppressed for it, and a hover-built selection is
					// removed from the record.
					if (createKey)
					{
						ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
						if (modelDesigner.IsSymmetryFlagOn)
						{
							undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
						}
						modelDesigner.undoRedoManager.CreateTemperaryWeldKey(keyCharacters, keyComponentLists, keyUndoPolyLists, undoRedoFlags);
						if (selectionSetFromHover)
						{
							modelDesigner.undoRedoManager.RemoveComponentSelectionInfoFromTemporaryRecord();
						}
					}
					// Smooth-group info is recorded for every key component before welding and
					// applied again after each welded component's UpdateMesh.
					foreach (object recordedComponents in keyComponentLists)
					{
						BaseComponent.RecordVertexSmoothGroupInfoRecord((ArrayList)recordedComponents);
					}
					try
					{
						for (int n = 0; n < keyCharacters.Count; n++)
						{
							CharacterHolder chOne = (CharacterHolder)keyCharacters[n];
							ArrayList arOne1 = (ArrayList)keyComponentLists[n];
							foreach (Component comp in arOne1)
							{
								// Candidates are re-collected from the live component.
								// candidatesToUnflag keeps them for the flag reset at the end, and
								// candidateCentroid starts as their local-space average; the
								// cluster branches recompute it per cluster.
								ArrayList weldCandidates = new ArrayList();
								ArrayList candidatesToUnflag = new ArrayList();
								Vector3 candidateCentroid = Vector3.Zero;
								foreach (Vertex componentVertex in comp.ar_Vertexs)
								{
									if (!BaseVertex.IsHidden(componentVertex) && (!selectedOnly || !(componentVertex.weight <= 0f)))
									{
										weldCandidates.Add(componentVertex);
										candidatesToUnflag.Add(componentVertex);
										candidateCentroid += componentVertex.component.ar_VertexGeometryInfos[componentVertex.vertexIndexInArray].vPos_XXX;
									}
								}
								if (weldCandidates.Count > 0)
								{
									candidateCentroid *= 1f / (float)weldCandidates.Count;
								}
								// The symmetry side to keep stays positive unless more candidates
								// lie on the negative side.
								bool editPositiveSide = true;
								if (modelDesigner.IsSymmetryFlagOn && comp.symmetryAxis > -1)
								{
									ArrayList positiveSideCandidates = new ArrayList();
									ArrayList negativeSideCandidates = new ArrayList();
									foreach (Vertex sideCandidate in weldCandidates)
									{
										if (BaseVertex.IsSymmetricalPositive(sideCandidate))
										{
											positiveSideCandidates.Add(sideCandidate);
										}
										else if (BaseVertex.IsSymmetricalNegative(sideCandidate))
										{
											negativeSideCandidates.Add(sideCandidate);
										}
									}
									if (negativeSideCandidates.Count > positiveSideCandidates.Count)
									{
										editPositiveSide = false;
									}
								}
								// A component needs at least two candidates; otherwise it is left
								// untouched.
								if (weldCandidates.Count <= 1)
								{
									continue;
								}
								bool weldPairDirectly = false;
								Vertex pairVertA = null;
								Vertex vertB = null;
								// Direct pair: exactly two candidates in the only component of the
								// only character, with no edge between them. They are welded with
								// Weld2Vertices; two candidates that share an edge go through
								// clustering instead.
								if (weldCandidates.Count == 2 && keyCharacters.Count == 1 && arOne1.Count == 1)
								{
									pairVertA = (Vertex)weldCandidates[0];
									vertB = (Vertex)weldCandidates[1];
									bool pairSharesEdge = false;
									foreach (Edge pairEdge in BaseVertex.GetEdgeArray(pairVertA))
									{
										if (BaseEdge.GetVertA(pairEdge) == vertB || BaseEdge.GetVertB(pairEdge) == vertB)
										{
											pairSharesEdge = true;
										}
									}
									if (!pairSharesEdge)
									{
										weldPairDirectly = true;
									}
								}
								bool anyWelded = false;
								ArrayList weldedVertices = new ArrayList();
								ArrayList polysAroundWeld = new ArrayList();
								if (weldPairDirectly)
								{
									ArrayList pairVertices = new ArrayList();
									pairVertices.Add(pairVertA);
									pairVertices.Add(vertB);
									foreach (Vertex pairVertex in pairVertices)
									{
										foreach (Polygon pairVertexPoly in BaseVertex.GetAllPolysFromSmoothGroups(pairVertex))
										{
											if (!polysAroundWeld.Contains(pairVertexPoly))
											{
												polysAroundWeld.Add(pairVertexPoly);
											}
										}
									}
									weldedVertices.Add(pairVertA);
									weldedVertices.Add(vertB);
									anyWelded = ModelUtil.Weld2Vertices(pairVertA, vertB, true, false, false, true, true, null);
								}
								else if (!weldToNearest)
								{
									// Vertex mode builds distance clusters first, then splits each
									// into edge-connected islands before welding.
									if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
									{
										// Clusters grow breadth-first: an eligible vertex joins
										// when its world distance to any frontier vertex is under
										// threshold, or at any distance with ignoreThreshold,
										// which puts all candidates into one cluster. Example with
										// threshold 0.1 and vertices on a line at 0, 0.08, 0.16
										// and 1.0: the clusters are {0, 0.08, 0.16} and {1.0}.
										// Single-vertex clusters are kept here.
										ArrayList distanceClusters = new ArrayList();
										BaseVertex[] vertsToFlag = comp.ar_Vertexs;
										foreach (Vertex vertexToFlag in vertsToFlag)
										{
											vertexToFlag.generalFlag = true;
										}
										while (true)
										{
											Vertex clusterSeed = null;
											foreach (Vertex seedCandidate in comp.ar_Vertexs)
											{
												if (!BaseVertex.IsHidden(seedCandidate) && (!selectedOnly || !(seedCandidate.weight <= 0f)) && seedCandidate.generalFlag)
												{
													clusterSeed = seedCandidate;
													break;
												}
											}
											if (clusterSeed == null)
											{
												break;
											}
											ArrayList distanceCluster = new ArrayList();
											ArrayList clusterFrontier = new ArrayList();
											clusterFrontier.Add(clusterSeed);
											while (clusterFrontier.Count > 0)
											{
												foreach (Vertex clusterFrontierVertex in clusterFrontier)
												{
													clusterFrontierVertex.generalFlag = false;
													distanceCluster.Add(clusterFrontierVertex);
												}
												ArrayList nextClusterFrontier = new ArrayList();
												foreach (Vertex clusterFrontierSource in clusterFrontier)
												{
													foreach (Vertex nearbyCandidate in comp.ar_Vertexs)
													{
														if (!BaseVertex.IsHidden(nearbyCandidate) && (!selectedOnly || !(nearbyCandidate.weight <= 0f)) && nearbyCandidate.generalFlag)
														{
															if (ignoreThreshold)
															{
																nearbyCandidate.generalFlag = false;
																nextClusterFrontier.Add(nearbyCandidate);
															}
															else
															{
																Vector3 offsetToNearby = BaseVertex.ComputeWorldPosition(clusterFrontierSource) - BaseVertex.ComputeWorldPosition(nearbyCandidate);
																if (offsetToNearby.Length() < threshold)
																{
																	nearbyCandidate.generalFlag = false;
																	nextClusterFrontier.Add(nearbyCandidate);
																}
															}
														}
													}
												}
												clusterFrontier = nextClusterFrontier;
											}
											if (distanceCluster.Count > 0)
											{
												distanceClusters.Add(distanceCluster);
											}
										}
										// Flags are cleared on the whole component and set only on
										// cluster members, so the island search cannot leave the
										// cluster; islands follow non-hidden edges between
										// members.
										foreach (ArrayList clusterToSplit in distanceClusters)
										{
											ArrayList edgeIslands = new ArrayList();
											foreach (Vertex vertexToReset in comp.ar_Vertexs)
											{
												if (vertexToReset != null)
												{
													vertexToReset.generalFlag = false;
												}
											}
											foreach (object clusterMember in clusterToSplit)
											{
												((Vertex)clusterMember).generalFlag = true;
											}
											while (true)
											{
												Vertex islandSeed = null;
												foreach (Vertex unvisitedMember in clusterToSplit)
												{
													if (unvisitedMember.generalFlag)
													{
														islandSeed = unvisitedMember;
														break;
													}
												}
												if (islandSeed == null)
												{
													break;
												}
												ArrayList edgeIsland = new ArrayList();
												ArrayList islandFrontier = new ArrayList();
												islandFrontier.Add(islandSeed);
												while (islandFrontier.Count > 0)
												{
													foreach (Vertex islandFrontierVertex in islandFrontier)
													{
														islandFrontierVertex.generalFlag = false;
														edgeIsland.Add(islandFrontierVertex);
													}
													ArrayList nextIslandFrontier = new ArrayList();
													foreach (Vertex islandFrontierSource in islandFrontier)
													{
														foreach (Edge islandEdge in BaseVertex.GetEdgeArray(islandFrontierSource))
														{
															if (!BaseEdge.IsHidden(islandEdge))
															{
																Vertex islandNeighbour = ((BaseEdge.GetVertA(islandEdge) != islandFrontierSource) ? ((Vertex)BaseEdge.GetVertA(islandEdge)) : ((Vertex)BaseEdge.GetVertB(islandEdge)));
																if (islandNeighbour.generalFlag)
																{
																	islandNeighbour.generalFlag = false;
																	nextIslandFrontier.Add(islandNeighbour);
																}
															}
														}
													}
													islandFrontier = nextIslandFrontier;
												}
												if (edgeIsland.Count > 0)
												{
													edgeIslands.Add(edgeIsland);
												}
											}
											// The centroid is the local-space average of the
											// cluster members. Example: members at local x 0 and 2
											// give x 1 before the transform to world space.
											candidateCentroid = Vector3.Zero;
											foreach (Vertex clusterCentroidMember in clusterToSplit)
											{
												candidateCentroid += clusterCentroidMember.component.ar_VertexGeometryInfos[clusterCentroidMember.vertexIndexInArray].vPos_XXX;
											}
											if (clusterToSplit.Count > 0)
											{
												candidateCentroid *= 1f / (float)clusterToSplit.Count;
											}
											// A merge point exists only when collapsing. In vertex
											// mode, the previously point-selected vertex gives its
											// world position when it belongs to this cluster;
											// otherwise the cluster centroid is used.
											ReferenceVector3 mergePoint = null;
											if (isSelectionCollapsing)
											{
												if (modelDesigner.prevPointSelectedVertex != null && clusterToSplit.Contains(modelDesigner.prevPointSelectedVertex) && modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
												{
													mergePoint = new ReferenceVector3(BaseVertex.ComputeWorldPosition(modelDesigner.prevPointSelectedVertex));
												}
												else
												{
													mergePoint = new ReferenceVector3(Vector3.TransformCoordinate(candidateCentroid, comp.frame.CombinedTransformationMatrix));
												}
											}
											ArrayList islandRepresentatives = new ArrayList();
											// Islands of two or more are welded, after their
											// smooth-group polygons are gathered for the
											// optimization step.
											foreach (ArrayList islandToWeld in edgeIslands)
											{
												if (islandToWeld.Count > 1)
												{
													foreach (object islandVertexForPolys in islandToWeld)
													{
														foreach (Polygon islandPoly in BaseVertex.GetAllPolysFromSmoothGroups((Vertex)islandVertexForPolys))
														{
															if (!polysAroundWeld.Contains(islandPoly))
															{
																polysAroundWeld.Add(islandPoly);
															}
														}
													}
													foreach (Vertex islandVertexWelded in islandToWeld)
													{
														weldedVertices.Add(islandVertexWelded);
													}
													if (ModelUtil.WeldVertices(islandToWeld, threshold, true, weldPairDirectly, true, mergePoint))
													{
														anyWelded = true;
													}
													// When collapsing, each island's survivors are
													// found: island members are unflagged, then every
													// vertex still in ar_Vertexs is flagged, so only
													// members still in the component end up flagged.
													// Single-vertex islands count as representatives
													// whether collapsing or not.
													if (!isSelectionCollapsing)
													{
														continue;
													}
													foreach (object weldedIslandVertex in islandToWeld)
													{
														((Vertex)weldedIslandVertex).generalFlag = false;
													}
													foreach (Vertex vertexToSet in comp.ar_Vertexs)
													{
														if (vertexToSet != null)
														{
															vertexToSet.generalFlag = true;
														}
													}
													foreach (Vertex survivorCandidate in islandToWeld)
													{
														if (survivorCandidate.generalFlag)
														{
															islandRepresentatives.Add(survivorCandidate);
														}
													}
												}
												else if (islandToWeld.Count == 1)
												{
													islandRepresentatives.Add(islandToWeld[0]);
												}
											}
											// Representatives are welded one by one onto the first
											// with Util.Weld2Vertices at the merge point; fewer
											// than two leaves nothing to join.
											if (islandRepresentatives.Count <= 1)
											{
												continue;
											}
											Vertex firstRepresentative = (Vertex)islandRepresentatives[0];
											islandRepresentatives.Remove(firstRepresentative);
											weldedVertices.Add(firstRepresentative);
											foreach (Vertex otherRepresentative in islandRepresentatives)
											{
												weldedVertices.Add(otherRepresentative);
												if (Util.Weld2Vertices(otherRepresentative, firstRepresentative, true, false, false, true, false, mergePoint))
												{
													anyWelded = true;
												}
											}
										}
									}
									else
									{
										// Edge and polygon mode grow clusters along edges instead
										// of through space, so only vertices linked by a chain of
										// short edges weld together.
										ArrayList edgeClusters = new ArrayList();
										BaseVertex[] vertsToFlagForEdges = comp.ar_Vertexs;
										foreach (Vertex vertex8Flag in vertsToFlagForEdges)
										{
											vertex8Flag.generalFlag = true;
										}
										while (true)
										{
											Vertex edgeClusterSeed = null;
											foreach (Vertex edgeSeedCandidate in comp.ar_Vertexs)
											{
												if (!BaseVertex.IsHidden(edgeSeedCandidate) && (!selectedOnly || !(edgeSeedCandidate.weight <= 0f)) && edgeSeedCandidate.generalFlag)
												{
													edgeClusterSeed = edgeSeedCandidate;
													break;
												}
											}
											if (edgeClusterSeed == null)
											{
												break;
											}
											ArrayList edgeCluster = new ArrayList();
											ArrayList edgeFrontier = new ArrayList();
											edgeFrontier.Add(edgeClusterSeed);
											while (edgeFrontier.Count > 0)
											{
												foreach (Vertex edgeFrontierVertex in edgeFrontier)
												{
													edgeFrontierVertex.generalFlag = false;
													edgeCluster.Add(edgeFrontierVertex);
												}
												ArrayList nextEdgeFrontier = new ArrayList();
												foreach (Vertex edgeFrontierSource in edgeFrontier)
												{
													foreach (Edge frontierEdge in BaseVertex.GetEdgeArray(edgeFrontierSource))
													{
														// Hidden edges are never crossed; in edge or polygon
														// mode without characters passed in, only selected
														// edges are followed.
														if (BaseEdge.IsHidden(frontierEdge) || ((charactersIn == null && (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge || modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)) && !frontierEdge.selected))
														{
															continue;
														}
														Vertex edgeOtherVertex = ((BaseEdge.GetVertA(frontierEdge) != edgeFrontierSource) ? ((Vertex)BaseEdge.GetVertA(frontierEdge)) : ((Vertex)BaseEdge.GetVertB(frontierEdge)));
														// The vertex across the edge must be visible,
														// eligible under selectedOnly and not yet clustered.
														// Unless ignoreThreshold is set, the edge must also
														// be shorter than threshold: with 0.1, a 0.05 edge
														// joins and a 0.2 edge does not.
														if (BaseVertex.IsHidden(edgeOtherVertex) || (selectedOnly && !(edgeOtherVertex.weight > 0f)) || !edgeOtherVertex.generalFlag)
														{
															continue;
														}
														if (ignoreThreshold)
														{
															edgeOtherVertex.generalFlag = false;
															nextEdgeFrontier.Add(edgeOtherVertex);
															continue;
														}
														Vector3 offsetAlongEdge = BaseVertex.ComputeWorldPosition(edgeFrontierSource) - BaseVertex.ComputeWorldPosition(edgeOtherVertex);
														if (offsetAlongEdge.Length() < threshold)
														{
															edgeOtherVertex.generalFlag = false;
															nextEdgeFrontier.Add(edgeOtherVertex);
														}
													}
												}
												edgeFrontier = nextEdgeFrontier;
											}
											// Only clusters of two or more are kept for welding.
											if (edgeCluster.Count > 1)
											{
												edgeClusters.Add(edgeCluster);
											}
										}
										foreach (ArrayList edgeClusterToWeld in edgeClusters)
										{
											candidateCentroid = Vector3.Zero;
											foreach (Vertex edgeCentroidMember in edgeClusterToWeld)
											{
												candidateCentroid += edgeCentroidMember.component.ar_VertexGeometryInfos[edgeCentroidMember.vertexIndexInArray].vPos_XXX;
											}
											if (edgeClusterToWeld.Count > 0)
											{
												candidateCentroid *= 1f / (float)edgeClusterToWeld.Count;
											}
											ReferenceVector3 edgeMergePoint = null;
											if (isSelectionCollapsing)
											{
												if (modelDesigner.prevPointSelectedVertex != null && edgeClusterToWeld.Contains(modelDesigner.prevPointSelectedVertex) && modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
												{
													edgeMergePoint = new ReferenceVector3(BaseVertex.ComputeWorldPosition(modelDesigner.prevPointSelectedVertex));
												}
												else
												{
													edgeMergePoint = new ReferenceVector3(Vector3.TransformCoordinate(candidateCentroid, comp.frame.CombinedTransformationMatrix));
												}
											}
											foreach (Vertex edgeClusterVertex in edgeClusterToWeld)
											{
												weldedVertices.Add(edgeClusterVertex);
											}
											foreach (object edgeClusterVertexForPolys in edgeClusterToWeld)
											{
												foreach (Polygon edgeClusterPoly in BaseVertex.GetAllPolysFromSmoothGroups((Vertex)edgeClusterVertexForPolys))
												{
													if (!polysAroundWeld.Contains(edgeClusterPoly))
													{
														polysAroundWeld.Add(edgeClusterPoly);
													}
												}
											}
											if (ModelUtil.WeldVertices(edgeClusterToWeld, threshold, true, weldPairDirectly, true, edgeMergePoint))
											{
												anyWelded = true;
											}
										}
									}
								}
								else
								{
									// Mutual-nearest pairing: each candidate stores its nearest
									// other candidate in splitVertex, and only pairs that choose
									// each other weld. This branch runs only with weldToNearest
									// set, so the distance test always passes. Example: A–B 0.05
									// and B–C 0.04, so A picks B while B and C pick each other;
									// only B and C weld.
									foreach (Vertex candidateToReset in weldCandidates)
									{
										candidateToReset.generalFlag = true;
										candidateToReset.splitVertex = null;
									}
									foreach (Vertex pairingCandidate in weldCandidates)
									{
										Vertex nearestPartner = null;
										float nearestDistance = float.MaxValue;
										foreach (Vertex otherCandidate in weldCandidates)
										{
											if (pairingCandidate != otherCandidate)
											{
												float partnerDistance = (BaseVertex.ComputeWorldPosition(pairingCandidate) - BaseVertex.ComputeWorldPosition(otherCandidate)).Length();
												if ((partnerDistance < threshold || ignoreThreshold || weldToNearest) && partnerDistance < nearestDistance)
												{
													nearestDistance = partnerDistance;
													nearestPartner = otherCandidate;
												}
											}
										}
										pairingCandidate.splitVertex = nearestPartner;
									}
									ArrayList mutualPairStarts = new ArrayList();
									foreach (Vertex mutualCandidate in weldCandidates)
									{
										// Clearing both flags keeps a pair from being added a
										// second time from its other vertex.
										if (mutualCandidate.generalFlag && mutualCandidate.splitVertex != null && mutualCandidate.splitVertex.splitVertex == mutualCandidate)
										{
											mutualPairStarts.Add(mutualCandidate);
											mutualCandidate.generalFlag = false;
											mutualCandidate.splitVertex.generalFlag = false;
										}
									}
									ArrayList pairFirsts = new ArrayList();
									ArrayList pairSeconds = new ArrayList();
									foreach (Vertex mutualPairStart in mutualPairStarts)
									{
										pairFirsts.Add(mutualPairStart);
										pairSeconds.Add(mutualPairStart.splitVertex);
									}
									// splitVertex is reset before welding, since it is a shared
									// vertex field also read elsewhere, for example in
									// WeldVerticesAcrossMeshes.
									foreach (object candidateToUnlink in weldCandidates)
									{
										((Vertex)candidateToUnlink).splitVertex = null;
									}
									ArrayList pairedVertices = new ArrayList();
									for (int pairIndex = 0; pairIndex < pairFirsts.Count; pairIndex++)
									{
										Vertex pairFirst = (Vertex)pairFirsts[pairIndex];
										Vertex pairSecond = (Vertex)pairSeconds[pairIndex];
										pairedVertices.Add(pairFirst);
										pairedVertices.Add(pairSecond);
									}
									foreach (object pairedVertex in pairedVertices)
									{
										foreach (Polygon pairedVertexPoly in BaseVertex.GetAllPolysFromSmoothGroups((Vertex)pairedVertex))
										{
											if (!polysAroundWeld.Contains(pairedVertexPoly))
											{
												polysAroundWeld.Add(pairedVertexPoly);
											}
										}
									}
									for (int weldPairIndex = 0; weldPairIndex < pairFirsts.Count; weldPairIndex++)
									{
										Vertex weldPairFirst = (Vertex)pairFirsts[weldPairIndex];
										Vertex weldPairSecond = (Vertex)pairSeconds[weldPairIndex];
										weldedVertices.Add(weldPairFirst);
										weldedVertices.Add(weldPairSecond);
										if (ModelUtil.Weld2Vertices(weldPairFirst, weldPairSecond, true, false, false, true, true, null))
										{
											anyWelded = true;
										}
									}
								}
								// A component where nothing welded is left as it is; the rebuild
								// below runs only after a weld.
								if (!anyWelded)
								{
									continue;
								}
								// Polygons gathered around the welded vertices are optimized when
								// still in the component; ones gone after the weld are skipped.
								foreach (Polygon polyToOptimize in polysAroundWeld)
								{
									if (BasePolygon.ContainedInComponent(polyToOptimize))
									{
										Util.OptimizePolyTriangleFace(polyToOptimize);
									}
								}
								comp.TidyUpSubobjectArrays();
								anyComponentWelded = true;
								result = true;
								BaseVertex[] tidiedVertices = comp.ar_Vertexs;
								foreach (BaseVertex tidiedVertex in tidiedVertices)
								{
									BaseVertex.AssignAttachingSmoothGroup(tidiedVertex);
								}
								// Snapping covers all candidates; then polygons around welded
								// vertices still in the component are rewound, each once.
								if (canSnapToRetopoSurface && modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
								{
									SnapToRetopoReferenceObject(comp, weldCandidates);
									if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
									{
										ArrayList polysToRewind = new ArrayList();
										foreach (Vertex weldedVertex in weldedVertices)
										{
											if (BaseVertex.ContainedInComponent(weldedVertex))
											{
												foreach (Polygon weldedVertexPoly in BaseVertex.GetAllPolysFromSmoothGroups(weldedVertex))
												{
													if (!polysToRewind.Contains(weldedVertexPoly))
													{
														polysToRewind.Add(weldedVertexPoly);
													}
												}
											}
										}
										foreach (object polyToRewind in polysToRewind)
										{
											Util.RewindRetopoPolygon((Polygon)polyToRewind, false, false);
										}
									}
								}
								// The side picked earlier is the source for rebuilding the
								// mirrored side.
								if (modelDesigner.IsSymmetryFlagOn && comp.symmetryAxis > -1)
								{
									Util.RebuildSymmetrySide(comp, editPositiveSide);
								}
								comp.UpdateMesh();
								comp.selected = false;
								BaseComponent.ApplyVertexSmoothGroupInfoRecord(comp, modelDesigner.IsSymmetryFlagOn);
								if (!modelDesigner.IsSymmetryFlagOn)
								{
									BaseComponent.ClearSymmetryInfo(comp);
								}
								if (comp.subdivisionComponent != null)
								{
									Component.SubDivideComponent(comp, comp.subdivisionLevel);
								}
								// Candidates are unflagged, then every vertex still in the
								// component is flagged, leaving false only on candidates gone
								// after the weld.
								foreach (object candidateToClear in candidatesToUnflag)
								{
									((Vertex)candidateToClear).generalFlag = false;
								}
								BaseVertex[] remainingVertices = comp.ar_Vertexs;
								foreach (BaseVertex remainingVertex in remainingVertices)
								{
									((Vertex)remainingVertex).generalFlag = true;
								}
								// Selection is synchronized only for interactive calls; with
								// charactersIn the caller's selection is left alone.
								if (charactersIn == null)
								{
									switch (modelDesigner.currentObjectMode)
									{
									case ModelDesigner.ObjectMode.vertex:
										comp.SynclonizeSelectionByVertices();
										break;
									case ModelDesigner.ObjectMode.edge:
										comp.SynclonizeSelectionByEdges();
										break;
									case ModelDesigner.ObjectMode.polygon:
										comp.SynclonizeSelectionByPolygons();
										break;
									}
								}
							}
							chOne.ComputeProfileData();
						}
						if (anyComponentWelded)
						{
							int disabledNumVertexs = 0;
							foreach (object characterAfterWeld in charactersToWeld)
							{
								foreach (Component componentAfterWeld in ((CharacterHolder)characterAfterWeld).components)
								{
									if (componentAfterWeld.Disabled)
									{
										continue;
									}
									Component baseMeshAfterWeld = componentAfterWeld;
									if (baseMeshAfterWeld.Subdivided)
									{
										baseMeshAfterWeld = (Component)baseMeshAfterWeld.baseMeshComponent;
									}
									disabledNumVertexs += baseMeshAfterWeld.totalNumVertexs;
								}
							}
							// Rendering resumes and a full render runs before the optional dialog,
							// so the welded mesh is visible behind it.
							graphicWindow.renderBlocked = false;
							graphicWindow.FullRender(true, true);
							if (ShowWeldInfo && showInfoMessage)
							{
								// After the loop, disabledNumVertexs holds the vertex count after
								// welding, shown against vertexCountBefore (the count before).
								VertexWeldingInfoForm vertexWeldingInfoForm = new VertexWeldingInfoForm(graphicWindow, null, vertexCountBefore, disabledNumVertexs);
								modelDesigner.graphicWindow.ShowDialog(vertexWeldingInfoForm);
							}
							// On success the key is confirmed and redundant data dropped.
							if (createKey)
							{
								modelDesigner.undoRedoManager.ConfirmTemperaryKey();
								modelDesigner.undoRedoManager.RemoveRedundantData();
							}
						}
						else if (createKey)
						{
							// No component welded, so the key is unconfirmed; an exception instead
							// recovers the mesh from it in the catch below.
							modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
						}
					}
					catch (System.Exception ex)
					{
						if (AbstractGraphicWindow.DebugingStatic)
						{
							MessageBox.Show(ex.ToString());
						}
						if (createKey)
						{
							modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						}
					}
					// Smooth-group records are cleared for every key character's components,
					// welded or not.
					foreach (object keyCharacter in keyCharacters)
					{
						BaseComponent.ClearVertexSmoothGroupInfoRecord(((CharacterHolder)keyCharacter).components);
					}
					graphicWindow.renderBlocked = false;
					modelDesigner.changeFlags.selectionChanged = true;
				}
				// A selection built from the hover fallback is cleared afterwards.
				if (hoverSelectionCharacter != null)
				{
					hoverSelectionCharacter.ClearItemSelection();
					modelDesigner.changeFlags.selectionChanged = true;
				}
			}
			catch
			{
			}
			graphicWindow.renderBlocked = false;
			modelDesigner.mainForm.Cursor = cursor;
		}
		// A successful weld also releases any vertex held for click-to-click welding.
		if (result)
		{
			weldingVertex = null;
		}
		return result;
	}

	/// <summary>
	/// Runs the same sequence as the ten-argument WeldVertices, differing as follows: it does not
	/// optimize polygons around welded vertices, it snaps to the retopology reference whenever one
	/// exists, and in nearest mode a partner must still be under threshold unless ignoreThreshold
	/// is set.
	/// </summary>
	public bool WeldVertices_Obselete(bool treatAllAsSelectionIfNoSelection, bool selectedOnly, bool showInfoMessage, bool ignoreThreshold, float threshold, bool isSelectionCollapsing, bool weldToNearest, ArrayList charactersIn, bool createKey)
	{
		bool result = false;
		if (modelDesigner.characterCurrent != null || charactersIn != null)
		{
			Cursor cursor = modelDesigner.mainForm.Cursor;
			modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
			ArrayList charactersForWeld;
			if (charactersIn != null)
			{
				charactersForWeld = charactersIn;
			}
			else
			{
				charactersForWeld = modelDesigner.AllSelectedEditableMeshCharacters;
			}
			bool foundSelectedVertex = false;
			int totalVerticesBefore = 0;
			foreach (CharacterHolder characterCounted in charactersForWeld)
			{
				foreach (Component componentCounted in characterCounted.components)
				{
					if (componentCounted.Disabled)
					{
						continue;
					}
					Component baseMeshCounted = componentCounted;
					if (baseMeshCounted.Subdivided)
					{
						baseMeshCounted = (Component)baseMeshCounted.baseMeshComponent;
					}
					totalVerticesBefore += baseMeshCounted.totalNumVertexs;
					if (!treatAllAsSelectionIfNoSelection || !selectedOnly || foundSelectedVertex)
					{
						continue;
					}
					BaseVertex[] countedBaseMeshVertices = baseMeshCounted.ar_Vertexs;
					foreach (Vertex vertexChecked in countedBaseMeshVertices)
					{
						if (vertexChecked.weight > 0f)
						{
							foundSelectedVertex = true;
							break;
						}
					}
				}
			}
			if (treatAllAsSelectionIfNoSelection && selectedOnly && !foundSelectedVertex)
			{
				selectedOnly = false;
			}
			bool weldedAnyComponent = false;
			graphicWindow.renderBlocked = true;
			try
			{
				CharacterHolder hoveredCharacter = null;
				ArrayList charactersInKey = new ArrayList();
				ArrayList componentListsInKey = new ArrayList();
				ArrayList undoPolyListsInKey = new ArrayList();
				foreach (CharacterHolder characterToScan in charactersForWeld)
				{
					ArrayList componentsWithCandidates = new ArrayList();
					ArrayList undoPolyListPerComponent = new ArrayList();
					foreach (Component componentOfCharacter in characterToScan.components)
					{
						if (componentOfCharacter.Disabled)
						{
							continue;
						}
						Component componentToScan = componentOfCharacter;
						if (componentToScan.Subdivided)
						{
							componentToScan = (Component)componentToScan.baseMeshComponent;
						}
						ArrayList eligibleVertices = new ArrayList();
						foreach (Vertex vertexToCheck in componentToScan.ar_Vertexs)
						{
							if ((!selectedOnly || !(vertexToCheck.weight <= 0f)) && !BaseVertex.IsHidden(vertexToCheck))
							{
								eligibleVertices.Add(vertexToCheck);
							}
						}
						if (eligibleVertices.Count <= 0)
						{
							continue;
						}
						componentsWithCandidates.Add(componentToScan);
						ArrayList polysForUndo = new ArrayList();
						undoPolyListPerComponent.Add(polysForUndo);
						if (eligibleVertices.Count <= 0)
						{
							continue;
						}
						foreach (Polygon polyToClearFlag in componentToScan.ar_Polys)
						{
							polyToClearFlag.generalFlag = false;
						}
						foreach (Vertex eligibleVertex in eligibleVertices)
						{
							foreach (Edge eligibleVertexEdge in BaseVertex.GetEdgeArray(eligibleVertex))
							{
								if (BaseEdge.GetPolyA(eligibleVertexEdge) != null)
								{
									BaseEdge.GetPolyA(eligibleVertexEdge).generalFlag = true;
								}
								if (BaseEdge.GetPolyB(eligibleVertexEdge) != null)
								{
									BaseEdge.GetPolyB(eligibleVertexEdge).generalFlag = true;
								}
								foreach (Edge ringEdge in BaseVertex.GetEdgeArray((BaseEdge.GetVertA(eligibleVertexEdge) != eligibleVertex) ? BaseEdge.GetVertA(eligibleVertexEdge) : BaseEdge.GetVertB(eligibleVertexEdge)))
								{
									if (BaseEdge.GetPolyA(ringEdge) != null)
									{
										BaseEdge.GetPolyA(ringEdge).generalFlag = true;
									}
									if (BaseEdge.GetPolyB(ringEdge) != null)
									{
										BaseEdge.GetPolyB(ringEdge).generalFlag = true;
									}
								}
							}
						}
						foreach (Polygon polyToCapture in componentToScan.ar_Polys)
						{
							if (polyToCapture.generalFlag || (modelDesigner.IsSymmetryFlagOn && componentToScan.symmetryAxis > -1))
							{
								polysForUndo.Add(polyToCapture);
							}
						}
					}
					if (componentsWithCandidates.Count > 0)
					{
						charactersInKey.Add(characterToScan);
						componentListsInKey.Add(componentsWithCandidates);
						undoPolyListsInKey.Add(undoPolyListPerComponent);
					}
				}
				bool hoverReplacedSelection = false;
				if (charactersInKey.Count == 0 && charactersIn == null)
				{
					ArrayList hoveredVertices = new ArrayList();
					Edge highlightedEdge = modelDesigner.streamLineEngine.HighlightedEdge;
					Polygon highlightedPoly = modelDesigner.streamLineEngine.HighlightedPoly;
					if (highlightedEdge != null)
					{
						if (highlightedEdge.component.subdivisionParentComponent != null)
						{
							highlightedEdge = Edge.GetTopSubParentEdge(highlightedEdge);
						}
						hoveredVertices.Add(BaseEdge.GetVertA(highlightedEdge));
						hoveredVertices.Add(BaseEdge.GetVertB(highlightedEdge));
					}
					else if (highlightedPoly != null)
					{
						if (highlightedPoly.component.subdivisionParentComponent != null)
						{
							highlightedPoly = Polygon.GetTopSubParentPoly(highlightedPoly);
						}
						BaseVertex[] vertexArray = BasePolygon.GetVertexArray(highlightedPoly);
						foreach (BaseVertex hoveredPolyVertex in vertexArray)
						{
							hoveredVertices.Add(hoveredPolyVertex);
						}
					}
					if (hoveredVertices.Count > 1)
					{
						hoverReplacedSelection = true;
						Vertex firstHoveredVertex = (Vertex)hoveredVertices[0];
						hoveredCharacter = (CharacterHolder)firstHoveredVertex.component.characterHolder;
						Component hoveredComponent = (Component)firstHoveredVertex.component;
						if (charactersIn == null)
						{
							if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
							{
								hoveredComponent.MergeVertexSelection(hoveredVertices, ModelDesigner.SelectionOperator.replace);
							}
							else if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge || modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
							{
								ArrayList hoveredEdges = new ArrayList();
								if (highlightedEdge != null)
								{
									hoveredEdges.Add(highlightedEdge);
								}
								else if (highlightedPoly != null)
								{
									foreach (Edge hoveredPolyEdge in BasePolygon.GetEdgeArray(highlightedPoly))
									{
										hoveredEdges.Add(hoveredPolyEdge);
									}
								}
								if (hoveredEdges.Count > 0)
								{
									hoveredComponent.MergeEdgeSelection(hoveredEdges, ModelDesigner.SelectionOperator.replace);
								}
							}
						}
						charactersInKey.Add(hoveredCharacter);
						ArrayList hoveredComponentList = new ArrayList();
						hoveredComponentList.Add(hoveredComponent);
						componentListsInKey.Add(hoveredComponentList);
						ArrayList hoveredUndoPolyLists = new ArrayList();
						undoPolyListsInKey.Add(hoveredUndoPolyLists);
						ArrayList hoveredUndoPolys = new ArrayList();
						hoveredUndoPolyLists.Add(hoveredUndoPolys);
						foreach (Polygon hoveredPolyToClearFlag in hoveredComponent.ar_Polys)
						{
							hoveredPolyToClearFlag.generalFlag = false;
						}
						foreach (Vertex hoveredVertex in hoveredVertices)
						{
							foreach (Edge hoveredVertexEdge in BaseVertex.GetEdgeArray(hoveredVertex))
							{
								if (BaseEdge.GetPolyA(hoveredVertexEdge) != null)
								{
									BaseEdge.GetPolyA(hoveredVertexEdge).generalFlag = true;
								}
								if (BaseEdge.GetPolyB(hoveredVertexEdge) != null)
								{
									BaseEdge.GetPolyB(hoveredVertexEdge).generalFlag = true;
								}
								foreach (Edge hoveredRingEdge in BaseVertex.GetEdgeArray((BaseEdge.GetVertA(hoveredVertexEdge) != hoveredVertex) ? BaseEdge.GetVertA(hoveredVertexEdge) : BaseEdge.GetVertB(hoveredVertexEdge)))
								{
									if (BaseEdge.GetPolyA(hoveredRingEdge) != null)
									{
										BaseEdge.GetPolyA(hoveredRingEdge).generalFlag = true;
									}
									if (BaseEdge.GetPolyB(hoveredRingEdge) != null)
									{
										BaseEdge.GetPolyB(hoveredRingEdge).generalFlag = true;
									}
								}
							}
						}
						foreach (Polygon hoveredPolyToCapture in hoveredComponent.ar_Polys)
						{
							if (hoveredPolyToCapture.generalFlag || (modelDesigner.IsSymmetryFlagOn && hoveredComponent.symmetryAxis > -1))
							{
								hoveredUndoPolys.Add(hoveredPolyToCapture);
							}
						}
					}
				}
				if (charactersInKey.Count > 0)
				{
					if (createKey)
					{
						ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
						if (modelDesigner.IsSymmetryFlagOn)
						{
							undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
						}
						modelDesigner.undoRedoManager.CreateTemperaryWeldKey(charactersInKey, componentListsInKey, undoPolyListsInKey, undoRedoFlags);
						if (hoverReplacedSelection)
						{
							modelDesigner.undoRedoManager.RemoveComponentSelectionInfoFromTemporaryRecord();
						}
					}
					foreach (object componentsToRecord in componentListsInKey)
					{
						BaseComponent.RecordVertexSmoothGroupInfoRecord((ArrayList)componentsToRecord);
					}
					try
					{
						for (int n = 0; n < charactersInKey.Count; n++)
						{
							CharacterHolder chOne = (CharacterHolder)charactersInKey[n];
							ArrayList arOne1 = (ArrayList)componentListsInKey[n];
							foreach (Component comp in arOne1)
							{
								ArrayList candidatesToWeld = new ArrayList();
								ArrayList candidatesToClearFlag = new ArrayList();
								Vector3 centroidOfCandidates = Vector3.Zero;
								foreach (Vertex vertexOfComp in comp.ar_Vertexs)
								{
									if (!BaseVertex.IsHidden(vertexOfComp) && (!selectedOnly || !(vertexOfComp.weight <= 0f)))
									{
										candidatesToWeld.Add(vertexOfComp);
										candidatesToClearFlag.Add(vertexOfComp);
										centroidOfCandidates += vertexOfComp.component.ar_VertexGeometryInfos[vertexOfComp.vertexIndexInArray].vPos_XXX;
									}
								}
								if (candidatesToWeld.Count > 0)
								{
									centroidOfCandidates *= 1f / (float)candidatesToWeld.Count;
								}
								bool positiveSideEdited = true;
								if (modelDesigner.IsSymmetryFlagOn && comp.symmetryAxis > -1)
								{
									ArrayList candidatesOnPositiveSide = new ArrayList();
									ArrayList candidatesOnNegativeSide = new ArrayList();
									foreach (Vertex candidateOnSide in candidatesToWeld)
									{
										if (BaseVertex.IsSymmetricalPositive(candidateOnSide))
										{
											candidatesOnPositiveSide.Add(candidateOnSide);
										}
										else if (BaseVertex.IsSymmetricalNegative(candidateOnSide))
										{
											candidatesOnNegativeSide.Add(candidateOnSide);
										}
									}
									if (candidatesOnNegativeSide.Count > candidatesOnPositiveSide.Count)
									{
										positiveSideEdited = false;
									}
								}
								if (candidatesToWeld.Count <= 1)
								{
									continue;
								}
								bool directPairWeld = false;
								Vertex directPairVertA = null;
								Vertex vertB = null;
								if (candidatesToWeld.Count == 2 && charactersInKey.Count == 1 && arOne1.Count == 1)
								{
									directPairVertA = (Vertex)candidatesToWeld[0];
									vertB = (Vertex)candidatesToWeld[1];
									bool directPairConnected = false;
									foreach (Edge directPairEdge in BaseVertex.GetEdgeArray(directPairVertA))
									{
										if (BaseEdge.GetVertA(directPairEdge) == vertB || BaseEdge.GetVertB(directPairEdge) == vertB)
										{
											directPairConnected = true;
										}
									}
									if (!directPairConnected)
									{
										directPairWeld = true;
									}
								}
								bool weldedAny = false;
								ArrayList weldedVertices = new ArrayList();
								if (directPairWeld)
								{
									weldedVertices.Add(directPairVertA);
									weldedVertices.Add(vertB);
									weldedAny = ModelUtil.Weld2Vertices(directPairVertA, vertB, true, false, false, true, true, null);
								}
								else if (!weldToNearest)
								{
									if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
									{
										ArrayList clustersByDistance = new ArrayList();
										BaseVertex[] compVertsToFlag = comp.ar_Vertexs;
										foreach (Vertex compVertexToFlag in compVertsToFlag)
										{
											compVertexToFlag.generalFlag = true;
										}
										while (true)
										{
											Vertex seedOfCluster = null;
											foreach (Vertex possibleSeed in comp.ar_Vertexs)
											{
												if (!BaseVertex.IsHidden(possibleSeed) && (!selectedOnly || !(possibleSeed.weight <= 0f)) && possibleSeed.generalFlag)
												{
													seedOfCluster = possibleSeed;
													break;
												}
											}
											if (seedOfCluster == null)
											{
												break;
											}
											ArrayList clusterByDistance = new ArrayList();
											ArrayList distanceFrontier = new ArrayList();
											distanceFrontier.Add(seedOfCluster);
											while (distanceFrontier.Count > 0)
											{
												foreach (Vertex distanceFrontierVertex in distanceFrontier)
												{
													distanceFrontierVertex.generalFlag = false;
													clusterByDistance.Add(distanceFrontierVertex);
												}
												ArrayList nextDistanceFrontier = new ArrayList();
												foreach (Vertex distanceFrontierSource in distanceFrontier)
												{
													foreach (Vertex possibleNeighbour in comp.ar_Vertexs)
													{
														if (!BaseVertex.IsHidden(possibleNeighbour) && (!selectedOnly || !(possibleNeighbour.weight <= 0f)) && possibleNeighbour.generalFlag)
														{
															if (ignoreThreshold)
															{
																possibleNeighbour.generalFlag = false;
																nextDistanceFrontier.Add(possibleNeighbour);
															}
															else
															{
																Vector3 offsetToPossibleNeighbour = BaseVertex.ComputeWorldPosition(distanceFrontierSource) - BaseVertex.ComputeWorldPosition(possibleNeighbour);
																if (offsetToPossibleNeighbour.Length() < threshold)
																{
																	possibleNeighbour.generalFlag = false;
																	nextDistanceFrontier.Add(possibleNeighbour);
																}
															}
														}
													}
												}
												distanceFrontier = nextDistanceFrontier;
											}
											if (clusterByDistance.Count > 0)
											{
												clustersByDistance.Add(clusterByDistance);
											}
										}
										foreach (ArrayList clusterToIsland in clustersByDistance)
										{
											ArrayList islandsOfCluster = new ArrayList();
											foreach (Vertex vertexToReset in comp.ar_Vertexs)
											{
												if (vertexToReset != null)
												{
													vertexToReset.generalFlag = false;
												}
											}
											foreach (object memberToFlag in clusterToIsland)
											{
												((Vertex)memberToFlag).generalFlag = true;
											}
											while (true)
											{
												Vertex seedOfIsland = null;
												foreach (Vertex memberUnvisited in clusterToIsland)
												{
													if (memberUnvisited.generalFlag)
													{
														seedOfIsland = memberUnvisited;
														break;
													}
												}
												if (seedOfIsland == null)
												{
													break;
												}
												ArrayList islandOfCluster = new ArrayList();
												ArrayList frontierOfIsland = new ArrayList();
												frontierOfIsland.Add(seedOfIsland);
												while (frontierOfIsland.Count > 0)
												{
													foreach (Vertex frontierOfIslandVertex in frontierOfIsland)
													{
														frontierOfIslandVertex.generalFlag = false;
														islandOfCluster.Add(frontierOfIslandVertex);
													}
													ArrayList nextFrontierOfIsland = new ArrayList();
													foreach (Vertex frontierOfIslandSource in frontierOfIsland)
													{
														foreach (Edge edgeOfIsland in BaseVertex.GetEdgeArray(frontierOfIslandSource))
														{
															if (!BaseEdge.IsHidden(edgeOfIsland))
															{
																Vertex neighbourOfIsland = ((BaseEdge.GetVertA(edgeOfIsland) != frontierOfIslandSource) ? ((Vertex)BaseEdge.GetVertA(edgeOfIsland)) : ((Vertex)BaseEdge.GetVertB(edgeOfIsland)));
																if (neighbourOfIsland.generalFlag)
																{
																	neighbourOfIsland.generalFlag = false;
																	nextFrontierOfIsland.Add(neighbourOfIsland);
																}
															}
														}
													}
													frontierOfIsland = nextFrontierOfIsland;
												}
												if (islandOfCluster.Count > 0)
												{
													islandsOfCluster.Add(islandOfCluster);
												}
											}
											centroidOfCandidates = Vector3.Zero;
											foreach (Vertex memberForCentroid in clusterToIsland)
											{
												centroidOfCandidates += memberForCentroid.component.ar_VertexGeometryInfos[memberForCentroid.vertexIndexInArray].vPos_XXX;
											}
											if (clusterToIsland.Count > 0)
											{
												centroidOfCandidates *= 1f / (float)clusterToIsland.Count;
											}
											ReferenceVector3 clusterMergePoint = null;
											if (isSelectionCollapsing)
											{
												if (modelDesigner.prevPointSelectedVertex != null && clusterToIsland.Contains(modelDesigner.prevPointSelectedVertex) && modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
												{
													clusterMergePoint = new ReferenceVector3(BaseVertex.ComputeWorldPosition(modelDesigner.prevPointSelectedVertex));
												}
												else
												{
													clusterMergePoint = new ReferenceVector3(Vector3.TransformCoordinate(centroidOfCandidates, comp.frame.CombinedTransformationMatrix));
												}
											}
											ArrayList representativeVertices = new ArrayList();
											foreach (ArrayList islandForWeld in islandsOfCluster)
											{
												if (islandForWeld.Count > 1)
												{
													foreach (Vertex islandVertexToList in islandForWeld)
													{
														weldedVertices.Add(islandVertexToList);
													}
													if (ModelUtil.WeldVertices(islandForWeld, threshold, true, directPairWeld, true, clusterMergePoint))
													{
														weldedAny = true;
													}
													if (!isSelectionCollapsing)
													{
														continue;
													}
													foreach (object islandVertexToClearFlag in islandForWeld)
													{
														((Vertex)islandVertexToClearFlag).generalFlag = false;
													}
													foreach (Vertex vertexToSet in comp.ar_Vertexs)
													{
														if (vertexToSet != null)
														{
															vertexToSet.generalFlag = true;
														}
													}
													foreach (Vertex possibleSurvivor in islandForWeld)
													{
														if (possibleSurvivor.generalFlag)
														{
															representativeVertices.Add(possibleSurvivor);
														}
													}
												}
												else if (islandForWeld.Count == 1)
												{
													representativeVertices.Add(islandForWeld[0]);
												}
											}
											if (representativeVertices.Count <= 1)
											{
												continue;
											}
											Vertex firstRepresentativeVertex = (Vertex)representativeVertices[0];
											representativeVertices.Remove(firstRepresentativeVertex);
											weldedVertices.Add(firstRepresentativeVertex);
											foreach (Vertex otherRepresentativeVertex in representativeVertices)
											{
												weldedVertices.Add(otherRepresentativeVertex);
												if (Util.Weld2Vertices(otherRepresentativeVertex, firstRepresentativeVertex, true, false, false, true, false, clusterMergePoint))
												{
													weldedAny = true;
												}
											}
										}
									}
									else
									{
										ArrayList clustersAlongEdges = new ArrayList();
										BaseVertex[] compVertsToFlagForEdges = comp.ar_Vertexs;
										foreach (Vertex vertex8Flag in compVertsToFlagForEdges)
										{
											vertex8Flag.generalFlag = true;
										}
										while (true)
										{
											Vertex seedAlongEdges = null;
											foreach (Vertex possibleSeedAlongEdges in comp.ar_Vertexs)
											{
												if (!BaseVertex.IsHidden(possibleSeedAlongEdges) && (!selectedOnly || !(possibleSeedAlongEdges.weight <= 0f)) && possibleSeedAlongEdges.generalFlag)
												{
													seedAlongEdges = possibleSeedAlongEdges;
													break;
												}
											}
											if (seedAlongEdges == null)
											{
												break;
											}
											ArrayList clusterAlongEdges = new ArrayList();
											ArrayList frontierAlongEdges = new ArrayList();
											frontierAlongEdges.Add(seedAlongEdges);
											while (frontierAlongEdges.Count > 0)
											{
												foreach (Vertex frontierAlongEdgesVertex in frontierAlongEdges)
												{
													frontierAlongEdgesVertex.generalFlag = false;
													clusterAlongEdges.Add(frontierAlongEdgesVertex);
												}
												ArrayList nextFrontierAlongEdges = new ArrayList();
												foreach (Vertex frontierAlongEdgesSource in frontierAlongEdges)
												{
													foreach (Edge edgeFromFrontier in BaseVertex.GetEdgeArray(frontierAlongEdgesSource))
													{
														if (BaseEdge.IsHidden(edgeFromFrontier) || ((charactersIn == null && (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge || modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)) && !edgeFromFrontier.selected))
														{
															continue;
														}
														Vertex vertexAcrossEdge = ((BaseEdge.GetVertA(edgeFromFrontier) != frontierAlongEdgesSource) ? ((Vertex)BaseEdge.GetVertA(edgeFromFrontier)) : ((Vertex)BaseEdge.GetVertB(edgeFromFrontier)));
														if (BaseVertex.IsHidden(vertexAcrossEdge) || (selectedOnly && !(vertexAcrossEdge.weight > 0f)) || !vertexAcrossEdge.generalFlag)
														{
															continue;
														}
														if (ignoreThreshold)
														{
															vertexAcrossEdge.generalFlag = false;
															nextFrontierAlongEdges.Add(vertexAcrossEdge);
															continue;
														}
														Vector3 offsetAcrossEdge = BaseVertex.ComputeWorldPosition(frontierAlongEdgesSource) - BaseVertex.ComputeWorldPosition(vertexAcrossEdge);
														if (offsetAcrossEdge.Length() < threshold)
														{
															vertexAcrossEdge.generalFlag = false;
															nextFrontierAlongEdges.Add(vertexAcrossEdge);
														}
													}
												}
												frontierAlongEdges = nextFrontierAlongEdges;
											}
											if (clusterAlongEdges.Count > 1)
											{
												clustersAlongEdges.Add(clusterAlongEdges);
											}
										}
										foreach (ArrayList clusterAlongEdgesToWeld in clustersAlongEdges)
										{
											centroidOfCandidates = Vector3.Zero;
											foreach (Vertex memberAlongEdgesForCentroid in clusterAlongEdgesToWeld)
											{
												centroidOfCandidates += memberAlongEdgesForCentroid.component.ar_VertexGeometryInfos[memberAlongEdgesForCentroid.vertexIndexInArray].vPos_XXX;
											}
											if (clusterAlongEdgesToWeld.Count > 0)
											{
												centroidOfCandidates *= 1f / (float)clusterAlongEdgesToWeld.Count;
											}
											ReferenceVector3 mergePointAlongEdges = null;
											if (isSelectionCollapsing)
											{
												if (modelDesigner.prevPointSelectedVertex != null && clusterAlongEdgesToWeld.Contains(modelDesigner.prevPointSelectedVertex) && modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
												{
													mergePointAlongEdges = new ReferenceVector3(BaseVertex.ComputeWorldPosition(modelDesigner.prevPointSelectedVertex));
												}
												else
												{
													mergePointAlongEdges = new ReferenceVector3(Vector3.TransformCoordinate(centroidOfCandidates, comp.frame.CombinedTransformationMatrix));
												}
											}
											foreach (Vertex memberAlongEdgesToList in clusterAlongEdgesToWeld)
											{
												weldedVertices.Add(memberAlongEdgesToList);
											}
											if (ModelUtil.WeldVertices(clusterAlongEdgesToWeld, threshold, true, directPairWeld, true, mergePointAlongEdges))
											{
												weldedAny = true;
											}
										}
									}
								}
								else
								{
									foreach (Vertex candidateToInit in candidatesToWeld)
									{
										candidateToInit.generalFlag = true;
										candidateToInit.splitVertex = null;
									}
									foreach (Vertex candidateSeekingPartner in candidatesToWeld)
									{
										Vertex closestPartner = null;
										float closestDistance = float.MaxValue;
										foreach (Vertex possiblePartner in candidatesToWeld)
										{
											if (candidateSeekingPartner != possiblePartner)
											{
												float possiblePartnerDistance = (BaseVertex.ComputeWorldPosition(candidateSeekingPartner) - BaseVertex.ComputeWorldPosition(possiblePartner)).Length();
												// A partner must be closer than threshold unless
												// ignoreThreshold: with threshold 0.1, a candidate
												// whose nearest other lies 0.3 away gets none and is
												// not welded.
												if ((possiblePartnerDistance < threshold || ignoreThreshold) && possiblePartnerDistance < closestDistance)
												{
													closestDistance = possiblePartnerDistance;
													closestPartner = possiblePartner;
												}
											}
										}
										candidateSeekingPartner.splitVertex = closestPartner;
									}
									ArrayList mutualPairOwners = new ArrayList();
									foreach (Vertex possibleMutualCandidate in candidatesToWeld)
									{
										if (possibleMutualCandidate.generalFlag && possibleMutualCandidate.splitVertex != null && possibleMutualCandidate.splitVertex.splitVertex == possibleMutualCandidate)
										{
											mutualPairOwners.Add(possibleMutualCandidate);
											possibleMutualCandidate.generalFlag = false;
											possibleMutualCandidate.splitVertex.generalFlag = false;
										}
									}
									ArrayList firstsOfPairs = new ArrayList();
									ArrayList secondsOfPairs = new ArrayList();
									foreach (Vertex mutualPairOwner in mutualPairOwners)
									{
										firstsOfPairs.Add(mutualPairOwner);
										secondsOfPairs.Add(mutualPairOwner.splitVertex);
									}
									foreach (object candidateToClearPartner in candidatesToWeld)
									{
										((Vertex)candidateToClearPartner).splitVertex = null;
									}
									for (int pairToWeldIndex = 0; pairToWeldIndex < firstsOfPairs.Count; pairToWeldIndex++)
									{
										Vertex firstOfPair = (Vertex)firstsOfPairs[pairToWeldIndex];
										Vertex secondOfPair = (Vertex)secondsOfPairs[pairToWeldIndex];
										weldedVertices.Add(firstOfPair);
										weldedVertices.Add(secondOfPair);
										if (ModelUtil.Weld2Vertices(firstOfPair, secondOfPair, true, false, false, true, true, null))
										{
											weldedAny = true;
										}
									}
								}
								if (!weldedAny)
								{
									continue;
								}
								comp.TidyUpSubobjectArrays();
								weldedAnyComponent = true;
								result = true;
								BaseVertex[] tidiedCompVertices = comp.ar_Vertexs;
								foreach (BaseVertex tidiedCompVertex in tidiedCompVertices)
								{
									BaseVertex.AssignAttachingSmoothGroup(tidiedCompVertex);
								}
								if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
								{
									SnapToRetopoReferenceObject(comp, candidatesToWeld);
									if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
									{
										ArrayList polysToRewindAfterSnap = new ArrayList();
										foreach (Vertex weldedVertexForRewind in weldedVertices)
										{
											if (BaseVertex.ContainedInComponent(weldedVertexForRewind))
											{
												foreach (Polygon polyOfWeldedVertex in BaseVertex.GetAllPolysFromSmoothGroups(weldedVertexForRewind))
												{
													if (!polysToRewindAfterSnap.Contains(polyOfWeldedVertex))
													{
														polysToRewindAfterSnap.Add(polyOfWeldedVertex);
													}
												}
											}
										}
										foreach (object retopoPolyToRewind in polysToRewindAfterSnap)
										{
											Util.RewindRetopoPolygon((Polygon)retopoPolyToRewind, false, false);
										}
									}
								}
								if (modelDesigner.IsSymmetryFlagOn && comp.symmetryAxis > -1)
								{
									Util.RebuildSymmetrySide(comp, positiveSideEdited);
								}
								comp.UpdateMesh();
								comp.selected = false;
								BaseComponent.ApplyVertexSmoothGroupInfoRecord(comp, modelDesigner.IsSymmetryFlagOn);
								if (!modelDesigner.IsSymmetryFlagOn)
								{
									BaseComponent.ClearSymmetryInfo(comp);
								}
								if (comp.subdivisionComponent != null)
								{
									Component.SubDivideComponent(comp, comp.subdivisionLevel);
								}
								foreach (object candidateToUnmark in candidatesToClearFlag)
								{
									((Vertex)candidateToUnmark).generalFlag = false;
								}
								BaseVertex[] remainingCompVertices = comp.ar_Vertexs;
								foreach (BaseVertex remainingCompVertex in remainingCompVertices)
								{
									((Vertex)remainingCompVertex).generalFlag = true;
								}
								if (charactersIn == null)
								{
									switch (modelDesigner.currentObjectMode)
									{
									case ModelDesigner.ObjectMode.vertex:
										comp.SynclonizeSelectionByVertices();
										break;
									case ModelDesigner.ObjectMode.edge:
										comp.SynclonizeSelectionByEdges();
										break;
									case ModelDesigner.ObjectMode.polygon:
										comp.SynclonizeSelectionByPolygons();
										break;
									}
								}
							}
							chOne.ComputeProfileData();
						}
						if (weldedAnyComponent)
						{
							int disabledNumVertexs = 0;
							foreach (object characterCountedAfter in charactersForWeld)
							{
								foreach (Component componentCountedAfter in ((CharacterHolder)characterCountedAfter).components)
								{
									if (componentCountedAfter.Disabled)
									{
										continue;
									}
									Component baseMeshCountedAfter = componentCountedAfter;
									if (baseMeshCountedAfter.Subdivided)
									{
										baseMeshCountedAfter = (Component)baseMeshCountedAfter.baseMeshComponent;
									}
									disabledNumVertexs += baseMeshCountedAfter.totalNumVertexs;
								}
							}
							graphicWindow.renderBlocked = false;
							graphicWindow.FullRender(true, true);
							if (ShowWeldInfo && showInfoMessage)
							{
								VertexWeldingInfoForm vertexWeldingInfoForm = new VertexWeldingInfoForm(graphicWindow, null, totalVerticesBefore, disabledNumVertexs);
								modelDesigner.graphicWindow.ShowDialog(vertexWeldingInfoForm);
							}
							if (createKey)
							{
								modelDesigner.undoRedoManager.ConfirmTemperaryKey();
								modelDesigner.undoRedoManager.RemoveRedundantData();
							}
						}
						else if (createKey)
						{
							modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
						}
					}
					catch (System.Exception ex)
					{
						if (AbstractGraphicWindow.DebugingStatic)
						{
							MessageBox.Show(ex.ToString());
						}
						if (createKey)
						{
							modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						}
					}
					foreach (object characterInKey in charactersInKey)
					{
						BaseComponent.ClearVertexSmoothGroupInfoRecord(((CharacterHolder)characterInKey).components);
					}
					graphicWindow.renderBlocked = false;
					modelDesigner.changeFlags.selectionChanged = true;
				}
				if (hoveredCharacter != null)
				{
					hoveredCharacter.ClearItemSelection();
					modelDesigner.changeFlags.selectionChanged = true;
				}
			}
			catch
			{
			}
			graphicWindow.renderBlocked = false;
			modelDesigner.mainForm.Cursor = cursor;
		}
		if (result)
		{
			weldingVertex = null;
		}
		return result;
	}

	/// <summary>
	/// Snaps each vertex still in the component onto the retopology reference when one exists,
	/// storing a hit in local space, as in the unit-level snap. Then, with the symmetry flag on,
	/// vertices marked as symmetry center get their coordinate on the symmetry axis set to zero.
	/// </summary>
	public void SnapToRetopoReferenceObject(Component component, ArrayList verts)
	{
		if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
		{
			component.UpdateNormals(verts, false);
			for (int i = 0; i < verts.Count; i++)
			{
				Vertex snapVertex = (Vertex)verts[i];
				if (BaseVertex.ContainedInComponent(snapVertex))
				{
					Vector3 to = Vector3.Zero;
					Vector3 direction = Vector3.Zero;
					if (BaseVertex.ContainedInComponent(snapVertex))
					{
						BaseVertex.GetRetopProjectInfo(snapVertex, out to, out direction);
					}
					modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(to, direction, out Polygon polyIn, out Vector3 point4D);
					if (polyIn != null)
					{
						Vector3 snappedLocalPos = Vector3.TransformCoordinate(point4D, Matrix.Invert(component.frame.CombinedTransformationMatrix));
						snapVertex.component.ar_VertexGeometryInfos[snapVertex.vertexIndexInArray].vPos_XXX = snappedLocalPos;
					}
				}
			}
		}
		// Centering runs whenever the symmetry flag is on, with or without a reference object.
		if (!modelDesigner.IsSymmetryFlagOn)
		{
			return;
		}
		for (int j = 0; j < verts.Count; j++)
		{
			Vertex centerVertex = (Vertex)verts[j];
			if (centerVertex.component.symmetryAxis == -1 || centerVertex.component.ar_VertexSymmetryInfos[centerVertex.vertexIndexInArray].symmetryNone || !centerVertex.component.ar_VertexSymmetryInfos[centerVertex.vertexIndexInArray].symmetryCenter)
			{
				continue;
			}
			// Axis 0, 1 and 2 zero X, Y and Z; for example, axis 0 moves (0.003, 1, 2) to (0, 1,
			// 2).
			switch (centerVertex.component.symmetryAxis)
			{
			case 0:
				centerVertex.component.ar_VertexGeometryInfos[centerVertex.vertexIndexInArray].vPos_XXX.X = 0f;
				break;
			case 1:
				centerVertex.component.ar_VertexGeometryInfos[centerVertex.vertexIndexInArray].vPos_XXX.Y = 0f;
				break;
			case 2:
				centerVertex.component.ar_VertexGeometryInfos[centerVertex.vertexIndexInArray].vPos_XXX.Z = 0f;
				break;
			}
		}
	}

	/// <summary>
	/// Overload for callers outside the interactive tool: fromOutSide true leaves weldingVertex and
	/// vertexUnderCursor untouched.
	/// </summary>
	public void WeldTwoVertices(Vertex vertA, Vertex vertB, bool allowPivotVertex)
	{
		WeldTwoVertices(vertA, vertB, allowPivotVertex, fromOutSide: true);
	}

	/// <summary>
	/// Welds one pair under its own undo key. Vertices on different base meshes go through
	/// WeldVerticesAcrossMeshes instead. When called from the tool (fromOutSide false), the held
	/// vertex moves to the weld result so the user can keep welding from there. A failed integrity
	/// check after the weld throws inside the inner try, which recovers the mesh from the key.
	/// </summary>
	public void WeldTwoVertices(Vertex vertA, Vertex vertB, bool allowPivotVertex, bool fromOutSide, ReferenceVector3 refTargetPos = null)
	{
		// Vertices of different characters are never welded; the call returns without a key.
		if (vertA.component.characterHolder != vertB.component.characterHolder)
		{
			return;
		}
		try
		{
			// Both vertices are lifted to their top subdivision parents, so welding always happens
			// on the base mesh.
			if (vertA.component.subdivisionParentComponent != null)
			{
				vertA = Vertex.GetTopSubParentVertex(vertA);
			}
			if (vertB.component.subdivisionParentComponent != null)
			{
				vertB = Vertex.GetTopSubParentVertex(vertB);
			}
			if (vertA.component.baseMeshComponent != vertB.component.baseMeshComponent)
			{
				WeldVerticesAcrossMeshes(vertA, vertB);
				return;
			}
			// The positive side is kept unless one vertex is negative and the other is not
			// positive. Example: vertA negative and vertB on neither side gives false; vertA
			// negative and vertB positive stays true.
			bool keepPositiveSide = true;
			if (modelDesigner.IsSymmetryFlagOn && vertA.component.symmetryAxis > -1)
			{
				if (BaseVertex.IsSymmetricalNegative(vertA) && !BaseVertex.IsSymmetricalPositive(vertB))
				{
					keepPositiveSide = false;
				}
				else if (BaseVertex.IsSymmetricalNegative(vertB) && !BaseVertex.IsSymmetricalPositive(vertA))
				{
					keepPositiveSide = false;
				}
			}
			Component sharedComponent = (Component)vertA.component;
			ArrayList undoCharacters = new ArrayList();
			undoCharacters.Add(sharedComponent.characterHolder);
			ArrayList undoComponentLists = new ArrayList();
			ArrayList undoComponents = new ArrayList();
			undoComponentLists.Add(undoComponents);
			undoComponents.Add(sharedComponent);
			ArrayList undoPolyListsPerCharacter = new ArrayList();
			ArrayList undoPolyListsForComponents = new ArrayList();
			undoPolyListsPerCharacter.Add(undoPolyListsForComponents);
			ArrayList capturedPolys = new ArrayList();
			undoPolyListsForComponents.Add(capturedPolys);
			// With symmetry active every polygon goes into the key, since the mirrored side is
			// rebuilt; otherwise only polygons on edges of the two vertices, each once.
			if (modelDesigner.IsSymmetryFlagOn && sharedComponent.symmetryAxis > -1)
			{
				foreach (Polygon componentPoly in vertA.component.ar_Polys)
				{
					capturedPolys.Add(componentPoly);
				}
			}
			else
			{
				for (int j = 0; j < 2; j++)
				{
					Vertex endVertex = ((j == 0) ? vertA : vertB);
					foreach (Edge endVertexEdge in BaseVertex.GetEdgeArray(endVertex))
					{
						if (BaseEdge.GetPolyA(endVertexEdge) != null && !capturedPolys.Contains(BaseEdge.GetPolyA(endVertexEdge)))
						{
							capturedPolys.Add(BaseEdge.GetPolyA(endVertexEdge));
						}
						if (BaseEdge.GetPolyB(endVertexEdge) != null && !capturedPolys.Contains(BaseEdge.GetPolyB(endVertexEdge)))
						{
							capturedPolys.Add(BaseEdge.GetPolyB(endVertexEdge));
						}
					}
				}
			}
			ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
			if (modelDesigner.IsSymmetryFlagOn && sharedComponent.symmetryAxis > -1)
			{
				undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
			}
			modelDesigner.undoRedoManager.CreateTemperaryWeldKey(undoCharacters, undoComponentLists, undoPolyListsPerCharacter, undoRedoFlags);
			foreach (object recordComponentList in undoComponentLists)
			{
				BaseComponent.RecordVertexSmoothGroupInfoRecord((ArrayList)recordComponentList);
			}
			try
			{
				ArrayList polysAroundPair = new ArrayList();
				ArrayList weldPair = new ArrayList();
				weldPair.Add(vertA);
				weldPair.Add(vertB);
				foreach (object pairMember in weldPair)
				{
					foreach (Polygon pairMemberPoly in BaseVertex.GetAllPolysFromSmoothGroups((Vertex)pairMember))
					{
						if (!polysAroundPair.Contains(pairMemberPoly))
						{
							polysAroundPair.Add(pairMemberPoly);
						}
					}
				}
				// pivot keeps vertB for the integrity check after welding.
				Vertex pivot = vertB;
				// isSymmetrival is true when vertB is vertA's mirror, and both weld calls receive
				// it.
				bool isSymmetrival = modelDesigner.IsSymmetryFlagOn && Util.GetSymmetricalVertex(vertA) == vertB;
				// Util.Weld2Vertices is tried when ModelUtil.Weld2Vertices reports failure.
				if (!ModelUtil.Weld2Vertices(vertA, vertB, allowPivotVertex, false, false, true, isSymmetrival, refTargetPos))
				{
					Util.Weld2Vertices(vertA, vertB, allowPivotVertex, false, false, true, isSymmetrival, refTargetPos);
				}
				foreach (Polygon polyToReoptimize in polysAroundPair)
				{
					if (BasePolygon.ContainedInComponent(polyToReoptimize))
					{
						Util.OptimizePolyTriangleFace(polyToReoptimize);
					}
				}
				// Only the two welded vertices are snapped, and polygons around whichever of them
				// remain are rewound.
				if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
				{
					ArrayList verticesToSnap = new ArrayList();
					verticesToSnap.Add(vertA);
					verticesToSnap.Add(vertB);
					SnapToRetopoReferenceObject(sharedComponent, verticesToSnap);
					ArrayList snappedVertices = new ArrayList();
					snappedVertices.Add(vertA);
					snappedVertices.Add(vertB);
					ArrayList retopoPolys = new ArrayList();
					foreach (object snappedVertex in snappedVertices)
					{
						if (BaseVertex.ContainedInComponent((Vertex)snappedVertex))
						{
							foreach (Polygon snappedVertexPoly in BaseVertex.GetAllPolysFromSmoothGroups((Vertex)snappedVertex))
							{
								if (!retopoPolys.Contains(snappedVertexPoly))
								{
									retopoPolys.Add(snappedVertexPoly);
								}
							}
						}
					}
					foreach (object retopoPoly in retopoPolys)
					{
						Util.RewindRetopoPolygon((Polygon)retopoPoly, false, false);
					}
				}
				if (modelDesigner.IsSymmetryFlagOn && sharedComponent.symmetryAxis > -1)
				{
					Util.RebuildSymmetrySide(sharedComponent, keepPositiveSide);
				}
				sharedComponent.UpdateMesh();
				sharedComponent.selected = false;
				BaseComponent.ApplyVertexSmoothGroupInfoRecord(sharedComponent, modelDesigner.IsSymmetryFlagOn);
				if (!modelDesigner.IsSymmetryFlagOn)
				{
					BaseComponent.ClearSymmetryInfo(sharedComponent);
				}
				// Interactive calls continue from the result: the sub-vertex of vertB after
				// re-subdividing, otherwise the vertex that was under the cursor.
				if (sharedComponent.subdivisionComponent != null)
				{
					Component.SubDivideComponent(sharedComponent, sharedComponent.subdivisionLevel);
					if (!fromOutSide)
					{
						weldingVertex = Vertex.GetSubVertex(vertB);
						vertexUnderCursor = null;
					}
				}
				else if (!fromOutSide)
				{
					weldingVertex = vertexUnderCursor;
				}
				((CharacterHolder)sharedComponent.characterHolder).ComputeProfileData();
				if (!fromOutSide)
				{
					vertexUnderCursor = null;
				}
				// The check covers the smooth-group polygons of the pivot; failure releases the
				// held vertex for interactive calls and throws, so the catch restores the mesh
				// from the key.
				if (!Util.CheckComponentDataIntegrity(sharedComponent, BaseVertex.GetAllPolysFromSmoothGroups(pivot)))
				{
					if (!fromOutSide)
					{
						weldingVertex = null;
					}
					throw new System.Exception();
				}
				modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				modelDesigner.undoRedoManager.RemoveRedundantData();
			}
			catch (System.Exception ex)
			{
				if (AbstractGraphicWindow.DebugingStatic)
				{
					MessageBox.Show(ex.ToString());
				}
				modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
			}
			foreach (object undoCharacter in undoCharacters)
			{
				BaseComponent.ClearVertexSmoothGroupInfoRecord(((CharacterHolder)undoCharacter).components);
			}
		}
		catch (System.Exception outerError)
		{
			if (AbstractGraphicWindow.DebugingStatic)
			{
				MessageBox.Show(outerError.ToString());
			}
		}
	}

	/// <summary>
	/// Welds vertsA[i] to vertsB[i] for every i under one undo key that stores all polygons of the
	/// first vertex's component. arRefTargetPos, when given, supplies a target position per pair,
	/// except for pairs that are mirrors of each other.
	/// </summary>
	public void WeldParingVertices(ArrayList vertsA, ArrayList vertsB, bool allowPivotVertex, ArrayList arRefTargetPos)
	{
		// vertsA must be non-empty, and vertsB at least as long; an empty vertsA throws here,
		// before the try.
		Vertex firstVertexA = (Vertex)vertsA[0];
		try
		{
			bool positiveSideIsSource = true;
			if (modelDesigner.IsSymmetryFlagOn && firstVertexA.component.symmetryAxis > -1)
			{
				int negativeCount = 0;
				int positiveCount = 0;
				// Both vertices of each pair are counted per side; the positive side is kept
				// unless negatives outnumber positives, e.g. 3 negative to 2 positive makes it
				// false.
				for (int i = 0; i < vertsA.Count; i++)
				{
					Vertex countVertA = (Vertex)vertsA[i];
					Vertex countVertB = (Vertex)vertsB[i];
					if (BaseVertex.IsSymmetricalNegative(countVertA))
					{
						negativeCount++;
					}
					else if (BaseVertex.IsSymmetricalPositive(countVertA))
					{
						positiveCount++;
					}
					if (BaseVertex.IsSymmetricalNegative(countVertB))
					{
						negativeCount++;
					}
					else if (BaseVertex.IsSymmetricalPositive(countVertB))
					{
						positiveCount++;
					}
				}
				if (negativeCount > positiveCount)
				{
					positiveSideIsSource = false;
				}
			}
			Component pairsComponent = (Component)firstVertexA.component;
			ArrayList keyCharacterList = new ArrayList();
			keyCharacterList.Add(pairsComponent.characterHolder);
			ArrayList componentListsForKey = new ArrayList();
			ArrayList componentsForKey = new ArrayList();
			componentListsForKey.Add(componentsForKey);
			componentsForKey.Add(pairsComponent);
			ArrayList polyListsPerCharacterForKey = new ArrayList();
			ArrayList polyListsPerComponentForKey = new ArrayList();
			polyListsPerCharacterForKey.Add(polyListsPerComponentForKey);
			ArrayList polysForKey = new ArrayList();
			polyListsPerComponentForKey.Add(polysForKey);
			foreach (Polygon polyForKey in firstVertexA.component.ar_Polys)
			{
				polysForKey.Add(polyForKey);
			}
			ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
			if (modelDesigner.IsSymmetryFlagOn && pairsComponent.symmetryAxis > -1)
			{
				undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
			}
			modelDesigner.undoRedoManager.CreateTemperaryWeldKey(keyCharacterList, componentListsForKey, polyListsPerCharacterForKey, undoRedoFlags);
			foreach (object componentListToRecord in componentListsForKey)
			{
				BaseComponent.RecordVertexSmoothGroupInfoRecord((ArrayList)componentListToRecord);
			}
			try
			{
				ArrayList polysAroundPairs = new ArrayList();
				ArrayList allPairVertices = new ArrayList();
				for (int j = 0; j < vertsA.Count; j++)
				{
					Vertex listVertA = (Vertex)vertsA[j];
					Vertex listVertB = (Vertex)vertsB[j];
					allPairVertices.Add(listVertA);
					allPairVertices.Add(listVertB);
				}
				foreach (object pairVertexToScan in allPairVertices)
				{
					foreach (Polygon polyAroundPairVertex in BaseVertex.GetAllPolysFromSmoothGroups((Vertex)pairVertexToScan))
					{
						if (!polysAroundPairs.Contains(polyAroundPairVertex))
						{
							polysAroundPairs.Add(polyAroundPairVertex);
						}
					}
				}
				// Pairs are welded in list order, each falling back to Util.Weld2Vertices when
				// ModelUtil.Weld2Vertices reports failure.
				for (int k = 0; k < vertsA.Count; k++)
				{
					Vertex weldVertA = (Vertex)vertsA[k];
					Vertex weldVertB = (Vertex)vertsB[k];
					bool isSymmetrival = modelDesigner.IsSymmetryFlagOn && Util.GetSymmetricalVertex(weldVertA) == weldVertB;
					ReferenceVector3 refTargetPos = null;
					// Mirror pairs ignore arRefTargetPos and weld with no target position.
					if (arRefTargetPos != null && !isSymmetrival)
					{
						refTargetPos = (ReferenceVector3)arRefTargetPos[k];
					}
					if (!ModelUtil.Weld2Vertices(weldVertA, weldVertB, allowPivotVertex, false, false, true, isSymmetrival, refTargetPos))
					{
						Util.Weld2Vertices(weldVertA, weldVertB, allowPivotVertex, false, false, true, isSymmetrival, refTargetPos);
					}
				}
				foreach (Polygon polyToTidy in polysAroundPairs)
				{
					if (BasePolygon.ContainedInComponent(polyToTidy))
					{
						Util.OptimizePolyTriangleFace(polyToTidy);
					}
				}
				// All pair vertices are snapped, then polygons around the ones still in the
				// component are rewound.
				if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
				{
					ArrayList pairVerticesToSnap = new ArrayList();
					ArrayList pairVerticesSnapped = new ArrayList();
					for (int l = 0; l < vertsA.Count; l++)
					{
						Vertex snapVertA = (Vertex)vertsA[l];
						Vertex snapVertB = (Vertex)vertsB[l];
						pairVerticesToSnap.Add(snapVertA);
						pairVerticesToSnap.Add(snapVertB);
						pairVerticesSnapped.Add(snapVertA);
						pairVerticesSnapped.Add(snapVertB);
					}
					SnapToRetopoReferenceObject(pairsComponent, pairVerticesToSnap);
					ArrayList pairRetopoPolys = new ArrayList();
					foreach (Vertex pairSnappedVertex in pairVerticesSnapped)
					{
						if (BaseVertex.ContainedInComponent(pairSnappedVertex))
						{
							foreach (Polygon pairSnappedVertexPoly in BaseVertex.GetAllPolysFromSmoothGroups(pairSnappedVertex))
							{
								if (!pairRetopoPolys.Contains(pairSnappedVertexPoly))
								{
									pairRetopoPolys.Add(pairSnappedVertexPoly);
								}
							}
						}
					}
					foreach (object pairRetopoPoly in pairRetopoPolys)
					{
						Util.RewindRetopoPolygon((Polygon)pairRetopoPoly, false, false);
					}
				}
				if (modelDesigner.IsSymmetryFlagOn && pairsComponent.symmetryAxis > -1)
				{
					Util.RebuildSymmetrySide(pairsComponent, positiveSideIsSource);
				}
				pairsComponent.UpdateMesh();
				pairsComponent.selected = false;
				BaseComponent.ApplyVertexSmoothGroupInfoRecord(pairsComponent, modelDesigner.IsSymmetryFlagOn);
				if (!modelDesigner.IsSymmetryFlagOn)
				{
					BaseComponent.ClearSymmetryInfo(pairsComponent);
				}
				if (pairsComponent.subdivisionComponent != null)
				{
					Component.SubDivideComponent(pairsComponent, pairsComponent.subdivisionLevel);
				}
				((CharacterHolder)pairsComponent.characterHolder).ComputeProfileData();
				modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				modelDesigner.undoRedoManager.RemoveRedundantData();
			}
			catch (System.Exception ex)
			{
				if (AbstractGraphicWindow.DebugingStatic)
				{
					MessageBox.Show(ex.ToString());
				}
				modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
			}
			foreach (object keyCharacterToClear in keyCharacterList)
			{
				BaseComponent.ClearVertexSmoothGroupInfoRecord(((CharacterHolder)keyCharacterToClear).components);
			}
		}
		catch (System.Exception pairingOuterError)
		{
			if (AbstractGraphicWindow.DebugingStatic)
			{
				MessageBox.Show(pairingOuterError.ToString());
			}
		}
	}

	public override void OnAppFormKeyDown(object sender, KeyEventArgs e)
	{
		// Fires when either W or Alt is the key pressed while both are held, so the order of
		// pressing does not matter.
		if ((e.KeyCode == Keys.W || e.KeyCode == Keys.Menu) && modelDesigner.mainForm.Key_Alt_Down && modelDesigner.mainForm.Key_W_Down)
		{
			WeldVertices(selectedOnly: true, showInfoMessage: false, IgnoreThreshold, IgnoreThreshold);
		}
		base.OnAppFormKeyDown(sender, e);
	}

	/// <summary>
	/// During a drag, applies the pending mouse delta to the threshold, regroups, and re-welds when
	/// the grouping changed; a canceled action restores the mesh and ends the drag weld.
	/// </summary>
	public override void Update()
	{
		if (IsDragWeldStyle)
		{
			// deltaInWait is written by OnMouseMove and consumed here; only its sign matters to
			// AdjustAutoWeldThreshold, so one step is applied per update however far the mouse
			// moved.
			if (deltaInWait != 0)
			{
				weldThreshold = AdjustAutoWeldThreshold(deltaInWait, weldThreshold);
				deltaInWait = 0;
				if (selectionInfo != null)
				{
					// A threshold at or below generalSnapRange is passed as zero, which groups
					// nothing, so a tiny threshold welds nothing.
					selectionInfo.BuildWeldInfo(weldingSymmetryLine, (weldThreshold > My3DUtil.generalSnapRange) ? weldThreshold : 0f);
					if (selectionInfo.IsWeldInfoChanged())
					{
						// The mesh is restored from the temporary key before the new weld, so
						// PerformWeld works from the mesh as it was when the drag weld began.
						modelDesigner.undoRedoManager.RecoverFromTemperaryKey(false, true);
						modelDesigner.undoRedoManager.mouseUpPrevValueCreationBlockedFlag = false;
						selectionInfo.PerformWeld();
					}
				}
			}
			// On cancel the display is cleared and, when a drag weld is active, the mesh is
			// restored from the key.
			if (modelDesigner.changeFlags.actionCanceled)
			{
				AbstractGraphicWindow.strTransformationValueDisplay = null;
				AbstractGraphicWindow.ptTransformationOrigin = null;
				if (selectionInfo != null)
				{
					selectionInfo = null;
					modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					modelDesigner.changeFlags.selectionChanged = true;
				}
			}
		}
		base.Update();
	}

	/// <summary>
	/// Draws highlights for the held vertex and, in the selected view while the cursor is inside
	/// it, a solid and a stippled line from the held vertex to the cursor or the hovered target.
	/// </summary>
	public override void Render()
	{
		if (arVertsToHighlight != null)
		{
			foreach (ArrayList highlightList in arVertsToHighlight)
			{
				modelDesigner.streamLineEngine.RenderSecondHighlightVertices(highlightList);
			}
		}
		if (graphicWindow.IsCurrentPresentTargetSelected)
		{
			int selectedPresentTargetIndex = graphicWindow.SelectedPresentTargetIndex;
			// Screen positions come from the per-target arrays of the held vertex's component,
			// chosen by the selected target index as elsewhere.
			if (canRenderLine && weldingVertex != null)
			{
				Color color = Color.White;
				int solidArgb = color.ToArgb();
				color = Color.Black;
				int stippleArgb = color.ToArgb();
				Component heldVertComponent = (Component)weldingVertex.component;
				Vector2[] infos = new Vector2[2];
				float[] heldScrXs = heldVertComponent.ar_VertexScrPresentInfosScrX0;
				if (selectedPresentTargetIndex == 1)
				{
					heldScrXs = heldVertComponent.ar_VertexScrPresentInfosScrX1;
				}
				else if (selectedPresentTargetIndex == 2)
				{
					heldScrXs = heldVertComponent.ar_VertexScrPresentInfosScrX2;
				}
				else if (selectedPresentTargetIndex == 3)
				{
					heldScrXs = heldVertComponent.ar_VertexScrPresentInfosScrX3;
				}
				float[] heldScrYs = heldVertComponent.ar_VertexScrPresentInfosScrY0;
				if (selectedPresentTargetIndex == 1)
				{
					heldScrYs = heldVertComponent.ar_VertexScrPresentInfosScrY1;
				}
				else if (selectedPresentTargetIndex == 2)
				{
					heldScrYs = heldVertComponent.ar_VertexScrPresentInfosScrY2;
				}
				else if (selectedPresentTargetIndex == 3)
				{
					heldScrYs = heldVertComponent.ar_VertexScrPresentInfosScrY3;
				}
				infos[0] = new Vector2(heldScrXs[weldingVertex.vertexIndexInArray], heldScrYs[weldingVertex.vertexIndexInArray]);
				infos[1] = new Vector2(mouseX, mouseY);
				// With a valid target hovered, the line snaps to the target's screen position and
				// the stipple turns red instead of black.
				if (vertexUnderCursor != null)
				{
					Component cursorVertComponent = (Component)vertexUnderCursor.component;
					float[] cursorScrXs = cursorVertComponent.ar_VertexScrPresentInfosScrX0;
					if (selectedPresentTargetIndex == 1)
					{
						cursorScrXs = cursorVertComponent.ar_VertexScrPresentInfosScrX1;
					}
					else if (selectedPresentTargetIndex == 2)
					{
						cursorScrXs = cursorVertComponent.ar_VertexScrPresentInfosScrX2;
					}
					else if (selectedPresentTargetIndex == 3)
					{
						cursorScrXs = cursorVertComponent.ar_VertexScrPresentInfosScrX3;
					}
					float[] cursorScrYs = cursorVertComponent.ar_VertexScrPresentInfosScrY0;
					if (selectedPresentTargetIndex == 1)
					{
						cursorScrYs = cursorVertComponent.ar_VertexScrPresentInfosScrY1;
					}
					else if (selectedPresentTargetIndex == 2)
					{
						cursorScrYs = cursorVertComponent.ar_VertexScrPresentInfosScrY2;
					}
					else if (selectedPresentTargetIndex == 3)
					{
						cursorScrYs = cursorVertComponent.ar_VertexScrPresentInfosScrY3;
					}
					color = Color.Red;
					stippleArgb = color.ToArgb();
					infos[1] = new Vector2(cursorScrXs[vertexUnderCursor.vertexIndexInArray], cursorScrYs[vertexUnderCursor.vertexIndexInArray]);
				}
				graphicWindow.line_WD1.Begin();
				graphicWindow.line_WD1.Draw(infos, new Color4(solidArgb));
				graphicWindow.line_WD1.End();
				graphicWindow.line_Stipple_WD1.Begin();
				graphicWindow.line_Stipple_WD1.Draw(infos, new Color4(stippleArgb));
				graphicWindow.line_Stipple_WD1.End();
			}
		}
		base.Render();
	}

	/// <summary>
	/// Draws the threshold cage at the display point, the weld-to markers and the removed-count
	/// text while a drag weld is active and the view is not being navigated.
	/// </summary>
	public override void RenderTwo()
	{
		if (IsDragWeldStyle && selectionInfo != null && modelDesigner.graphicWindow.IsCurrentPresentTargetSelected && modelDesigner.graphicWindow.selectedPresentTarget.viewNavigateType == AbstractGraphicWindow.ViewNavigateType.None)
		{
			Vector3 displayPoint = GetDisplayPoint(modelDesigner, ref weldThresholdCursorAdjustPt);
			modelDesigner.graphicWindow.ClearZBuffer();
			// The Z buffer is cleared first so the cage and markers draw over the mesh.
			modelDesigner.tweakOp.RenderCage(displayPoint, 0.5f * weldThreshold, renderInOperationCenter: false, clearZBufferFirst: false);
			if (selectionInfo != null)
			{
				selectionInfo.RenderWeldToVerts();
				if (modelDesigner.streamLineEngine.WorkOnSubobjectsInAllModes)
				{
					modelDesigner.graphicWindow.Render_AbstractGraphicWindow_strTransformationValueDisplay();
				}
			}
		}
		base.RenderTwo();
	}

	/// <summary>
	/// Callers pass vertexUnderCursorInternal as the out argument, so setting detectedVertex to
	/// null clears the field, and assigning vertexUnderCursor below writes the same field. A
	/// highlighted vertex is taken when nothing is held, or when it is a valid partner for the held
	/// vertex.
	/// </summary>
	private void DetectUnderCursorVertex(int x, int y, out Vertex detectedVertex)
	{
		detectedVertex = null;
		if (modelDesigner.characterCurrent != null)
		{
			Vertex highlightedVertex = modelDesigner.streamLineEngine.HighlightedVertex;
			if (highlightedVertex != null && !highlightedVertex.isIsolated && highlightedVertex != weldingVertex)
			{
				if (weldingVertex == null)
				{
					vertexUnderCursor = highlightedVertex;
				}
				else if (IsTwoVertexValidForWelding(weldingVertex, highlightedVertex, AllowPivotVertex))
				{
					vertexUnderCursor = highlightedVertex;
				}
			}
		}
	}

	/// <summary>
	/// Two different vertices of one character are weldable when, on the same base mesh,
	/// ModelUtil.Is2VerticesWeldable accepts them or they share a polygon; on different meshes,
	/// when pivot vertices are allowed or both lie on an open border.
	/// </summary>
	public static bool IsTwoVertexValidForWelding(Vertex vertMove, Vertex vertTarget, bool allowPivotVertex)
	{
		if (vertTarget != vertMove && vertTarget.component.characterHolder == vertMove.component.characterHolder)
		{
			Vertex moveBase = vertMove;
			if (moveBase.component.subdivisionParentComponent != null)
			{
				moveBase = Vertex.GetTopSubParentVertex(moveBase);
			}
			Vertex targetBase = vertTarget;
			// vertMove is lifted to its top subdivision parent before the mesh comparison;
			// vertTarget is lifted only in the same-mesh branch.
			if (moveBase.component.baseMeshComponent == targetBase.component.baseMeshComponent)
			{
				if (targetBase.component.subdivisionParentComponent != null)
				{
					targetBase = Vertex.GetTopSubParentVertex(targetBase);
				}
				if (ModelUtil.Is2VerticesWeldable(moveBase, targetBase, allowPivotVertex, false))
				{
					return true;
				}
				if (Util.OnSamePolygon(moveBase, targetBase))
				{
					return true;
				}
			}
			else
			{
				// A vertex is on an open border when any of its edges lacks a polygon on one side.
				bool moveOnBorder = false;
				foreach (Edge moveEdge in BaseVertex.GetEdgeArray(moveBase))
				{
					if (BaseEdge.GetPolyA(moveEdge) == null || BaseEdge.GetPolyB(moveEdge) == null)
					{
						moveOnBorder = true;
					}
				}
				bool targetOnBorder = false;
				foreach (Edge targetEdge in BaseVertex.GetEdgeArray(targetBase))
				{
					if (BaseEdge.GetPolyA(targetEdge) == null || BaseEdge.GetPolyB(targetEdge) == null)
					{
						targetOnBorder = true;
					}
				}
				if (allowPivotVertex || (moveOnBorder && targetOnBorder))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The style is decided on a left press while this operation is current: holding a vertex
	/// forces click-to-click welding, otherwise the panel's drag setting decides.
	/// </summary>
	public override void OnMouseDown(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left && modelDesigner.currentOperation == this)
		{
			if (weldingVertex != null)
			{
				IsDragWeldStyle = false;
			}
			else
			{
				IsDragWeldStyle = modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.IsDragStyle;
			}
		}
		// A drag weld starts from a clean state: no selection info, threshold not passed, no value
		// display, no highlights.
		if (IsDragWeldStyle && e.Button == MouseButtons.Left)
		{
			selectionInfo = null;
			thresholdPassed = false;
			AbstractGraphicWindow.strTransformationValueDisplay = null;
			AbstractGraphicWindow.ptTransformationOrigin = null;
			modelDesigner.streamLineEngine.ClearHighlightedItems();
		}
		OnMouseDownCore(sender, e);
	}

	/// <summary>
	/// Called on a press, and again by OnMouseMove once a drag passes its threshold; that second
	/// call also reaches base.OnMouseDown with the move event.
	/// </summary>
	private void OnMouseDownCore(object sender, MouseEventArgs e)
	{
		if (IsDragWeldStyle)
		{
			if (e.Button == MouseButtons.Left)
			{
				// The first call records the press and sets the starting threshold; the second
				// collects the selection, which opens the temporary key, and does the first weld.
				if (!thresholdPassed)
				{
					mouseDownPt = new Point(e.X, e.Y);
					AbstractGraphicWindow.ptTransformationOrigin = new ReferencePoint(e.X, e.Y);
					mouseDownPtPrev2 = new Point(e.X, e.Y);
					weldThresholdCursorAdjustPt = GetPointForAutoWeldThresholdAdjusting(modelDesigner, e.X, e.Y);
					weldThreshold = InitializeWeldThreshold(modelDesigner, ref weldThresholdCursorAdjustPt);
				}
				else
				{
					selectionInfo = CollectSelectionInfo(modelDesigner, weldingSymmetryLine);
					if (selectionInfo != null)
					{
						selectionInfo.BuildWeldInfo(weldingSymmetryLine, (weldThreshold > My3DUtil.generalSnapRange) ? weldThreshold : 0f);
						selectionInfo.PerformWeld();
					}
				}
			}
		}
		else if (e.Button == MouseButtons.Left)
		{
			mouseX = e.X;
			mouseY = e.Y;
			// In channeled mode a click can pick a vertex that was not hovered beforehand.
			if (isInChanneledOperationMode && vertexUnderCursor == null)
			{
				DetectUnderCursorVertex(e.X, e.Y, out vertexUnderCursorInternal);
			}
			// The first click holds a vertex, and a click on a different vertex welds it to the
			// held one; a click away from any vertex releases everything.
			if (vertexUnderCursor != null)
			{
				if (weldingVertex != null && vertexUnderCursor != weldingVertex)
				{
					WeldTwoVertices(weldingVertex, vertexUnderCursor, AllowPivotVertex, fromOutSide: false);
					modelDesigner.changeFlags.selectionChanged = true;
					modelDesigner.graphicWindow.ResetCursor();
				}
				else
				{
					weldingVertex = vertexUnderCursor;
					vertexUnderCursor = null;
				}
				modelDesigner.graphicWindow.UpdateAllViews();
			}
			else
			{
				ClearInnerInfo();
			}
		}
		else if (e.Button == MouseButtons.Right)
		{
			// A right click releases the held vertex.
			weldingVertex = null;
		}
		base.OnMouseDown(sender, e);
	}

	public override void OnMouseMove(object sender, MouseEventArgs e)
	{
		if (IsDragWeldStyle)
		{
			// The drag begins when the cursor moves more than twice MinMouseMoveDirectionSensing
			// from the press on either axis; if that were 3, a 7-pixel move would start it.
			if (e.Button == MouseButtons.Left && (thresholdPassed || System.Math.Abs(e.X - mouseDownPt.X) > 2 * ModelDesigner.MinMouseMoveDirectionSensing || System.Math.Abs(e.Y - mouseDownPt.Y) > 2 * ModelDesigner.MinMouseMoveDirectionSensing))
			{
				if (!thresholdPassed)
				{
					thresholdPassed = true;
					OnMouseDownCore(sender, e);
				}
				// Only horizontal motion adjusts the threshold. Moves of 4, 4 and 4 pixels with a
				// resolution of 10 add to 12, which becomes the pending delta, and the sum
				// restarts at zero.
				int dragDeltaX = e.X - mouseDownPtPrev2.X;
				cursorMove2 += dragDeltaX;
				if (System.Math.Abs(cursorMove2) > ModelDesigner.StreamLineTool.CursorMoveResolution)
				{
					deltaInWait = cursorMove2;
					cursorMove2 = 0;
				}
				mouseDownPtPrev2 = new Point(e.X, e.Y);
			}
		}
		else if (e.Button == MouseButtons.None)
		{
			// Without buttons, the hover target is detected afresh, and the cursor shows a vertex
			// cursor when nothing is held or the weld cursor when a vertex is held.
			mouseX = e.X;
			mouseY = e.Y;
			vertexUnderCursor = null;
			DetectUnderCursorVertex(e.X, e.Y, out vertexUnderCursorInternal);
			if (vertexUnderCursor != null)
			{
				if (weldingVertex == null)
				{
					modelDesigner.graphicWindow.SetRenderTargetCursor(modelDesigner.hasVertexCursor);
				}
				else
				{
					modelDesigner.graphicWindow.SetRenderTargetCursor(modelDesigner.vertexWeldCursor);
				}
			}
			else
			{
				modelDesigner.graphicWindow.ResetCursor();
			}
		}
		base.OnMouseMove(sender, e);
	}

	/// <summary>
	/// A left release ends the drag: the key is confirmed when a weld happened, otherwise
	/// unconfirmed, and profile data is recomputed once.
	/// </summary>
	public override void OnMouseUp(object sender, MouseEventArgs e)
	{
		if (IsDragWeldStyle)
		{
			if (e.Button == MouseButtons.Left)
			{
				IsDragWeldStyle = false;
				AbstractGraphicWindow.strTransformationValueDisplay = null;
				AbstractGraphicWindow.ptTransformationOrigin = null;
				if (selectionInfo != null)
				{
					if (selectionInfo.weldPerformed)
					{
						modelDesigner.undoRedoManager.ConfirmTemperaryKey();
					}
					else
					{
						modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
					}
					selectionInfo.FinalUpdate();
					modelDesigner.changeFlags.selectionChanged = true;
				}
			}
			selectionInfo = null;
		}
		base.OnMouseUp(sender, e);
	}

	public override void OnMouseEnter(object sender, System.EventArgs e)
	{
		canRenderLine = true;
		base.OnMouseEnter(sender, e);
	}

	public override void OnMouseLeave(object sender, System.EventArgs e)
	{
		canRenderLine = false;
		base.OnMouseLeave(sender, e);
	}

	/// <summary>
	/// When the cursor is moved programmatically, the previous point shifts by the same amount so
	/// the next delta holds only real movement.
	/// </summary>
	public override void OffsetMousePoint(Point ptOld, Point ptNew, int difX, int difY)
	{
		mouseDownPtPrev2.X += difX;
		mouseDownPtPrev2.Y += difY;
		base.OffsetMousePoint(ptOld, ptNew, difX, difY);
	}

	/// <summary>
	/// Welds vertices on two different meshes of the current character: both components are
	/// duplicated into one component, the copies of vertA and vertB are found, and those are
	/// welded. The held vertex becomes the copy of vertB. A frames key is opened first and
	/// recovered if anything throws.
	/// </summary>
	public void WeldVerticesAcrossMeshes(Vertex vertA, Vertex vertB)
	{
		Cursor cursor = modelDesigner.mainForm.Cursor;
		modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
		ArrayList frameKeyCharacters = new ArrayList();
		frameKeyCharacters.Add(modelDesigner.characterCurrent);
		ArrayList frameKeyComponentLists = new ArrayList();
		frameKeyComponentLists.Add(new ArrayList());
		modelDesigner.undoRedoManager.CreateTemperaryComponentsFramesKey("Weld vertices", frameKeyCharacters, frameKeyComponentLists, null);
		graphicWindow.renderBlocked = true;
		try
		{
			Component meshA = (Component)vertA.component;
			Component meshB = (Component)vertB.component;
			ArrayList meshesToMerge = new ArrayList();
			meshesToMerge.Add(meshA);
			meshesToMerge.Add(meshB);
			Util.DuplicateComponents(modelDesigner.characterCurrent, meshesToMerge, true, true, out Component comp);
			((CharacterHolder)comp.characterHolder).ComputeProfileData();
			comp.Selected = false;
			if (comp.Subdivided)
			{
				comp = (Component)comp.baseMeshComponent;
			}
			Vertex mergedVertA = null;
			Vertex mergedVertB = null;
			// Each vertex of the duplicated component refers to its source through splitVertex,
			// which is how the copies of vertA and vertB are found.
			foreach (Vertex mergedVertex in comp.ar_Vertexs)
			{
				if (mergedVertex.splitVertex == vertA)
				{
					mergedVertA = mergedVertex;
				}
				if (mergedVertex.splitVertex == vertB)
				{
					mergedVertB = mergedVertex;
				}
			}
			vertA = mergedVertA;
			vertB = mergedVertB;
			comp.ClearSubObjectMarkers();
			ModelUtil.Weld2Vertices(vertA, vertB, AllowPivotVertex, false, false, true, false, null);
			comp.UpdateMesh();
			// The held vertex becomes the welded copy of vertB, or its sub-vertex after
			// re-subdividing, so the user can keep welding.
			weldingVertex = vertB;
			if (comp.subdivisionComponent != null)
			{
				Component.SubDivideComponent(comp, comp.subdivisionLevel);
				weldingVertex = Vertex.GetSubVertex(vertB);
			}
			((CharacterHolder)comp.characterHolder).ComputeProfileData();
			vertexUnderCursor = null;
			modelDesigner.characterCurrent.changeFlags.transformed = true;
			modelDesigner.undoRedoManager.ConfirmTemperaryKey();
		}
		catch (System.Exception ex)
		{
			if (AbstractGraphicWindow.DebugingStatic)
			{
				MessageBox.Show(ex.ToString());
			}
			modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
		}
		modelDesigner.graphicWindow.renderBlocked = false;
		modelDesigner.changeFlags.selectionChanged = true;
		modelDesigner.mainForm.Cursor = cursor;
	}

	/// <summary>
	/// Resets drag state and unchecks the pivot-vertex box each time the tool is activated.
	/// </summary>
	public override void Begin()
	{
		modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.OnActivate();
		IsDragWeldStyle = false;
		selectionInfo = null;
		thresholdPassed = false;
		AbstractGraphicWindow.strTransformationValueDisplay = null;
		AbstractGraphicWindow.ptTransformationOrigin = null;
		modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.cbxAllowPivotVertex.Checked = false;
		base.Begin();
	}

	public override void Exit()
	{
		IsDragWeldStyle = false;
		selectionInfo = null;
		thresholdPassed = false;
		AbstractGraphicWindow.strTransformationValueDisplay = null;
		AbstractGraphicWindow.ptTransformationOrigin = null;
		modelDesigner.mainForm.vertexModControl.vertexWeldCtrl.cbxAllowPivotVertex.Checked = false;
		base.Exit();
	}

	public override void OnCharacterChanged()
	{
		ClearInnerInfo();
		base.OnCharacterChanged();
	}

	public override void OnMeshModified()
	{
	}

	/// <summary>
	/// The first clear releases a held vertex; only when none is held is the selection cleared.
	/// </summary>
	public override bool ClearHoldingData()
	{
		if (weldingVertex != null)
		{
			weldingVertex = null;
			return true;
		}
		return modelDesigner.ClearSelection();
	}

	public override void ClearInnerInfo()
	{
		weldingVertex = null;
		vertexUnderCursor = null;
		base.ClearInnerInfo();
	}

	/// <summary>
	/// Every assignment clears the transformation origin and value display, so stale text does not
	/// stay on screen.
	/// </summary>
	protected SelectionInfo selectionInfo
	{
		get
		{
			return selectionInfoInternal;
		}
		set
		{
			AbstractGraphicWindow.ptTransformationOrigin = null;
			AbstractGraphicWindow.strTransformationValueDisplay = null;
			selectionInfoInternal = value;
		}
	}

	/// <summary>
	/// Finds the world point under the cursor used to place and size the threshold cage: a snap
	/// point counts only when it lies on a polygon. In retopology mode the cursor ray is also cast
	/// at the reference, and that hit wins when it is in front of the cursor and closer along the
	/// ray. Returns null when nothing is hit.
	/// </summary>
	public static ReferenceVector3 GetPointForAutoWeldThresholdAdjusting(ModelDesigner modelDesigner, float x, float y)
	{
		ReferenceVector3 bestPoint = null;
		object snapObject;
		ReferenceVector3 snapPoint = modelDesigner.GetSnapPoint(true, (ReferenceVector3)null, x, y, false, false, false, true, false, false, false, false, false, false, false, (CharacterHolder)null, out snapObject);
		if (snapPoint != null && snapObject is Polygon)
		{
			bestPoint = snapPoint;
		}
		Vector3 cursorPt = default(Vector3);
		Vector3 cursorDir = default(Vector3);
		if (modelDesigner.sceneExplorerControl.RetopoModeEnabled)
		{
			modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out cursorPt, out cursorDir);
			modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint((CharacterHolder)null, cursorPt, cursorDir, out Polygon polyIn, out Vector3 point4D);
			if (polyIn != null)
			{
				ReferenceVector3 retopoPoint = new ReferenceVector3(point4D);
				if (bestPoint == null)
				{
					bestPoint = retopoPoint;
				}
				else
				{
					// Depth is the distance along the cursor ray. Example: a snap hit at depth 5
					// and a reference hit at 3 gives the reference hit; a reference hit at -1 lies
					// behind the cursor and is ignored.
					float bestDepth = Vector3.Dot(bestPoint.v - cursorPt, cursorDir);
					float retopoDepth = Vector3.Dot(retopoPoint.v - cursorPt, cursorDir);
					if (retopoDepth < bestDepth && retopoDepth > 0f)
					{
						bestPoint = retopoPoint;
					}
				}
			}
		}
		return bestPoint;
	}

	/// <summary>
	/// Returns the cached point when there is one; otherwise picks under the cursor, then at the
	/// screen position of the look-at point, and as a last resort uses the look-at point itself.
	/// The result is stored back in the ref parameter, so later calls return the same point.
	/// </summary>
	public static Vector3 GetDisplayPoint(ModelDesigner modelDesigner, ref ReferenceVector3 weldTresholdCursorAdjustPt)
	{
		ReferenceVector3 displayRefPoint;
		if (weldTresholdCursorAdjustPt != null)
		{
			displayRefPoint = weldTresholdCursorAdjustPt;
		}
		else
		{
			displayRefPoint = GetPointForAutoWeldThresholdAdjusting(modelDesigner, modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.xCurrent, modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.yCurrent);
		}
		if (displayRefPoint == null)
		{
			ReferencePointF lookAtScreenPt = null;
			Vector3 cursorScreenPtFromWorldSpacePt = modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(modelDesigner.graphicWindow.vEyeLookAtPt);
			// The look-at point is used only when its screen depth lies strictly between 0 and 1,
			// inside the view's depth range.
			if (cursorScreenPtFromWorldSpacePt.Z > 0f && cursorScreenPtFromWorldSpacePt.Z < 1f)
			{
				lookAtScreenPt = new ReferencePointF(cursorScreenPtFromWorldSpacePt.X, cursorScreenPtFromWorldSpacePt.Y);
			}
			if (lookAtScreenPt != null)
			{
				displayRefPoint = GetPointForAutoWeldThresholdAdjusting(modelDesigner, lookAtScreenPt.X, lookAtScreenPt.Y);
			}
		}
		Vector3 result;
		if (displayRefPoint != null)
		{
			weldTresholdCursorAdjustPt = displayRefPoint;
			result = displayRefPoint.v;
		}
		else
		{
			result = modelDesigner.graphicWindow.vEyeLookAtPt;
			weldTresholdCursorAdjustPt = new ReferenceVector3(result);
		}
		return result;
	}

	/// <summary>
	/// Each step scales the threshold by 1 plus or minus MouseWheelSpeed/10, depending only on the
	/// sign of delta. If MouseWheelSpeed were 1, a threshold of 0.2 would become 0.22 after a
	/// rightward step and 0.18 after a leftward one.
	/// </summary>
	public static float AdjustAutoWeldThreshold(int delta, float weldThreshold)
	{
		if (delta != 0)
		{
			weldThreshold = (1f + AbstractGraphicWindow.MouseWheelSpeed * (float)System.Math.Sign(delta) / 10f) * weldThreshold;
		}
		return weldThreshold;
	}

	/// <summary>
	/// The starting threshold is half the world-space half-size of an 8-pixel gizmo at the display
	/// point, so it matches a few pixels on screen at any zoom.
	/// </summary>
	public static float InitializeWeldThreshold(ModelDesigner modelDesigner, ref ReferenceVector3 weldTresholdCursorAdjustPt)
	{
		float result = 0f;
		float gizmoPixelSize = 8f;
		Vector3 displayPoint = GetDisplayPoint(modelDesigner, ref weldTresholdCursorAdjustPt);
		result = 0.5f * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(modelDesigner.graphicWindow, displayPoint, new Vector2(gizmoPixelSize, gizmoPixelSize));
		return result;
	}

	/// <summary>
	/// Builds a SelectionInfo for the drag weld from all selected editable mesh characters, opening
	/// the temporary undo key through BuildSelectionHolder. Components with fewer than two
	/// qualifying vertices are left out; when none qualify it returns null and no key is created.
	/// </summary>
	public static SelectionInfo CollectSelectionInfo(ModelDesigner modelDesigner, bool weldingSymmetryLine)
	{
		SelectionInfo result = null;
		ArrayList allSelectedEditableMeshCharacters = modelDesigner.AllSelectedEditableMeshCharacters;
		int numVerticesBefore = 0;
		foreach (object characterForCount in allSelectedEditableMeshCharacters)
		{
			foreach (Component componentForCount in ((CharacterHolder)characterForCount).components)
			{
				if (componentForCount.Disabled)
				{
					continue;
				}
				Component baseMeshForCount = componentForCount;
				if (baseMeshForCount.Subdivided)
				{
					baseMeshForCount = (Component)baseMeshForCount.baseMeshComponent;
				}
				numVerticesBefore += baseMeshForCount.totalNumVertexs;
			}
		}
		// Symmetry-line welding works on every vertex, not only selected ones.
		bool selectedOnly = true;
		if (weldingSymmetryLine)
		{
			selectedOnly = false;
		}
		ArrayList selCharacters = new ArrayList();
		ArrayList selComponentLists = new ArrayList();
		ArrayList selPolyLists = new ArrayList();
		ArrayList selVertLists = new ArrayList();
		foreach (CharacterHolder selCandidateCharacter in allSelectedEditableMeshCharacters)
		{
			ArrayList charSelComponents = new ArrayList();
			ArrayList charSelPolyLists = new ArrayList();
			ArrayList charSelVertLists = new ArrayList();
			foreach (Component enabledComponent in selCandidateCharacter.components)
			{
				if (enabledComponent.Disabled)
				{
					continue;
				}
				Component editBaseMesh = enabledComponent;
				if (editBaseMesh.Subdivided)
				{
					editBaseMesh = (Component)editBaseMesh.baseMeshComponent;
				}
				// In symmetry-line mode, components are skipped when the symmetry flag is off or
				// they have no axis.
				if (weldingSymmetryLine && (!modelDesigner.IsSymmetryFlagOn || editBaseMesh.symmetryAxis < 0))
				{
					continue;
				}
				Rectangle viewport = new Rectangle(0, 0, modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width, modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height);
				bool isOrthorView = modelDesigner.graphicWindow.selectedPresentTarget.orthographicView;
				int selectedPresentTargetIndex = modelDesigner.graphicWindow.SelectedPresentTargetIndex;
				bool[] cullFlags = enabledComponent.ar_VertexCullInfos0;
				if (selectedPresentTargetIndex == 1)
				{
					cullFlags = enabledComponent.ar_VertexCullInfos1;
				}
				else if (selectedPresentTargetIndex == 2)
				{
					cullFlags = enabledComponent.ar_VertexCullInfos2;
				}
				else if (selectedPresentTargetIndex == 3)
				{
					cullFlags = enabledComponent.ar_VertexCullInfos3;
				}
				float[] screenXs = enabledComponent.ar_VertexScrPresentInfosScrX0;
				if (selectedPresentTargetIndex == 1)
				{
					screenXs = enabledComponent.ar_VertexScrPresentInfosScrX1;
				}
				else if (selectedPresentTargetIndex == 2)
				{
					screenXs = enabledComponent.ar_VertexScrPresentInfosScrX2;
				}
				else if (selectedPresentTargetIndex == 3)
				{
					screenXs = enabledComponent.ar_VertexScrPresentInfosScrX3;
				}
				float[] screenYs = enabledComponent.ar_VertexScrPresentInfosScrY0;
				if (selectedPresentTargetIndex == 1)
				{
					screenYs = enabledComponent.ar_VertexScrPresentInfosScrY1;
				}
				else if (selectedPresentTargetIndex == 2)
				{
					screenYs = enabledComponent.ar_VertexScrPresentInfosScrY2;
				}
				else if (selectedPresentTargetIndex == 3)
				{
					screenYs = enabledComponent.ar_VertexScrPresentInfosScrY3;
				}
				float[] screenZs = enabledComponent.ar_VertexScrPresentInfosScrZ0;
				if (selectedPresentTargetIndex == 1)
				{
					screenZs = enabledComponent.ar_VertexScrPresentInfosScrZ1;
				}
				else if (selectedPresentTargetIndex == 2)
				{
					screenZs = enabledComponent.ar_VertexScrPresentInfosScrZ2;
				}
				else if (selectedPresentTargetIndex == 3)
				{
					screenZs = enabledComponent.ar_VertexScrPresentInfosScrZ3;
				}
				// The eye and look-at points are brought into the base mesh's local space for the
				// visibility test.
				Matrix worldToLocal = Matrix.Invert(editBaseMesh.frame.CombinedTransformationMatrix);
				Vector3 vEyePt = Vector3.TransformCoordinate(modelDesigner.graphicWindow.selectedPresentTarget.vEyePt, worldToLocal);
				Vector3 vEyeLookAtPt = Vector3.TransformCoordinate(modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt, worldToLocal);
				ArrayList takingPartVerts = new ArrayList();
				foreach (Vertex meshVertex in editBaseMesh.ar_Vertexs)
				{
					// A vertex takes part when it is open in symmetry-line mode, or when it is not
					// hidden and (outside symmetry-line mode) selected.
					if (!(weldingSymmetryLine && Vertex.IsOpenVertex(meshVertex)) && !((!selectedOnly || meshVertex.weight > 0f) && !BaseVertex.IsHidden(meshVertex)))
					{
						continue;
					}
					// Only symmetry-line mode tests visibility; otherwise every qualifying vertex
					// counts as visible.
					bool isVisible = true;
					if (weldingSymmetryLine)
					{
						Vertex screenCacheVertex = meshVertex;
						if (editBaseMesh != enabledComponent)
						{
							screenCacheVertex = Vertex.GetSubVertex(meshVertex);
						}
						bool culled = cullFlags[screenCacheVertex.vertexIndexInArray];
						float scrZ = screenZs[screenCacheVertex.vertexIndexInArray];
						float scrX = screenXs[screenCacheVertex.vertexIndexInArray];
						float scrY = screenYs[screenCacheVertex.vertexIndexInArray];
						isVisible = IsVertexVisible(editBaseMesh, screenCacheVertex, culled, scrX, scrY, scrZ, viewport, vEyePt, vEyeLookAtPt, isOrthorView);
					}
					if (isVisible)
					{
						takingPartVerts.Add(meshVertex);
					}
				}
				if (takingPartVerts.Count <= 1)
				{
					continue;
				}
				// The undo key stores every polygon of each taking-part component; verts lists
				// stay parallel to the component lists.
				charSelComponents.Add(editBaseMesh);
				ArrayList componentUndoPolys = new ArrayList();
				charSelPolyLists.Add(componentUndoPolys);
				foreach (Polygon componentPolyForUndo in editBaseMesh.ar_Polys)
				{
					componentUndoPolys.Add(componentPolyForUndo);
				}
				ArrayList componentVertList = new ArrayList();
				charSelVertLists.Add(componentVertList);
				foreach (Vertex takingPartVert in takingPartVerts)
				{
					componentVertList.Add(takingPartVert);
				}
			}
			if (charSelComponents.Count > 0)
			{
				selCharacters.Add(selCandidateCharacter);
				selComponentLists.Add(charSelComponents);
				selPolyLists.Add(charSelPolyLists);
				selVertLists.Add(charSelVertLists);
			}
		}
		if (selCharacters.Count > 0)
		{
			result = BuildSelectionHolder(modelDesigner, weldingSymmetryLine, weldingSymmetryLineSelected: false, numVerticesBefore, selCharacters, selComponentLists, selPolyLists, selVertLists);
		}
		return result;
	}

	/// <summary>
	/// A vertex is visible when it is not culled, its screen depth lies strictly between 0 and 1
	/// and it is inside the viewport. It is then tested against the surface picked at its screen
	/// position: no hit, or a vertex in front of the hit, is visible. A vertex behind the hit is
	/// visible only within twice the tolerance-derived distance of it.
	/// </summary>
	private static bool IsVertexVisible(Component c, Vertex v, bool culled, float scrX, float scrY, float scrZ, Rectangle viewportRect, Vector3 vEyePt
		, Vector3 vEyeLookAtPt, bool isOrthorView)
	{
		bool result = false;
		if (!culled && scrZ > 0f && scrZ < 1f && viewportRect.Contains((int)scrX, (int)scrY))
		{
			object refObject;
			ReferenceVector3 pickedPoint = c.modelDesigner.streamLineEngine.DetectPoint(scrX, scrY, out refObject);
			if (pickedPoint != null)
			{
				Vector3 vertexLocalPos = c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
				if (c.modelDesigner.sceneExplorerControl.RetopoModeEnabled)
				{
					// In retopology mode the vertex is compared at the position it is rendered at,
					// not its stored one.
					vertexLocalPos = c.modelDesigner.streamLineEngine.AdvanceVertexRenderPositionInView(vertexLocalPos);
				}
				Vector3 viewDirection;
				if (isOrthorView)
				{
					viewDirection = vertexLocalPos - vEyePt;
				}
				else
				{
					viewDirection = vEyeLookAtPt - vEyePt;
				}
				// A positive dot product puts the vertex beyond the picked point along the view
				// direction.
				if (Vector3.Dot(viewDirection, vertexLocalPos - pickedPoint.v) > 0f)
				{
					float halfSizeStatic = 0.5f * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(c.modelDesigner.graphicWindow, pickedPoint.v, new Vector2(My3DUtil.RetopoScrZDistTolerance, My3DUtil.RetopoScrZDistTolerance));
					if ((pickedPoint.v - vertexLocalPos).Length() < 2f * halfSizeStatic)
					{
						result = true;
					}
				}
				else
				{
					result = true;
				}
			}
			else
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Opens the temporary weld key for the given characters, then builds one SelectionUnit per
	/// component from the parallel lists, where rArVerts[i][j] belongs to rArComponents[i][j]. The
	/// key must exist before PerformWeld so its changes can be confirmed, unconfirmed or recovered.
	/// </summary>
	private static SelectionInfo BuildSelectionHolder(ModelDesigner modelDesigner, bool weldingSymmetryLine, bool weldingSymmetryLineSelected, int numVerticesBefore, ArrayList rCharacters, ArrayList rArComponents, ArrayList rArPolys, ArrayList rArVerts, ArrayList vertsRange = null)
	{
		ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
		if (modelDesigner.IsSymmetryFlagOn)
		{
			undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
		}
		modelDesigner.undoRedoManager.CreateTemperaryWeldKey(rCharacters, rArComponents, rArPolys, undoRedoFlags);
		ArrayList builtUnits = new ArrayList();
		for (int i = 0; i < rCharacters.Count; i++)
		{
			ArrayList unitComponents = (ArrayList)rArComponents[i];
			ArrayList characterVertLists = (ArrayList)rArVerts[i];
			for (int j = 0; j < unitComponents.Count; j++)
			{
				ArrayList componentVerts = (ArrayList)characterVertLists[j];
				SelectionUnit newUnit = new SelectionUnit((Component)unitComponents[j], componentVerts, vertsRange, weldingSymmetryLine, weldingSymmetryLineSelected);
				builtUnits.Add(newUnit);
			}
		}
		return new SelectionInfo(modelDesigner, rCharacters, numVerticesBefore, builtUnits);
	}

	/// <summary>
	/// Welds open vertices to their mirrors in one pass: threshold -1 pairs every linked mirror
	/// regardless of distance, mirrors are accepted without a visibility test, and -1 as the before
	/// count suppresses the removed-count display. The key is confirmed only when a weld happened.
	/// </summary>
	public static void PerformSymmetryWeld(ModelDesigner modelDesigner, ArrayList rCharacters, ArrayList rArComponents, ArrayList rArPolys, ArrayList rArVerts, ArrayList vertsRange = null)
	{
		SelectionInfo selectionInfo = BuildSelectionHolder(modelDesigner, weldingSymmetryLine: true, weldingSymmetryLineSelected: true, -1, rCharacters, rArComponents, rArPolys, rArVerts, vertsRange);
		selectionInfo.BuildWeldInfo(weldingSymmetryLine: true, -1f);
		selectionInfo.PerformWeld();
		if (selectionInfo.weldPerformed)
		{
			modelDesigner.undoRedoManager.ConfirmTemperaryKey();
		}
		else
		{
			modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
		}
		selectionInfo.FinalUpdate();
		modelDesigner.changeFlags.selectionChanged = true;
	}
}
