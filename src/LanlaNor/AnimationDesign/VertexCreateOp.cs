/*
 * Runs a vertex-placing modeling tool: a left click either inserts a vertex on the edge under the
 * cursor or adds an isolated vertex at the snapped point, or at the view-plane point if there is
 * none, and creates a new mesh object when there is no target component. Each placed or clicked
 * vertex is appended to selectedVertices. Clicking the first vertex again once more than two are
 * gathered passes the chain to polygonCreateOp to build a polygon, and RenderTwo draws a line from
 * the chain to the cursor. The target component comes from a combo box, which is refilled whenever
 * WorkingCharacter is set. In channeled mode it is instead the only editable component of the
 * current character. Edge insertion is wrapped in a temporary undo key, which is confirmed on
 * success and recovered from on an exception.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign {
	// ================================ class VertexCreateOp ================================
	
	public class VertexCreateOp : BaseModelingOperation
	{
		#region fields and constants
		
		/// <summary>
		/// Backing field for WorkingCharacter; assign it through the property so the component
		/// combo box is rebuilt.
		/// </summary>
		private CharacterHolder		workingCharacter = null;
		
		/// <summary>
		/// Setting this rebuilds the component combo from the trimmed names of components that are
		/// neither disabled nor subdivided. It then selects one, which fires
		/// cmbxComponent_SelectedIndexChanged and so sets WorkingComponent. Setting null leaves the
		/// combo empty and clears WorkingComponent.
		/// </summary>
		private CharacterHolder	WorkingCharacter {
			get {
				return workingCharacter;
			}
			set {
				workingCharacter = value;
				
				// The combo is emptied for both null and non-null values, so no stale names remain
				// from a previous character.
				modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.Items.Clear();
				modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.Text = string.Empty;
				
				if (value != null) {
					ArrayList		LL = new ArrayList();
					foreach (Component component in workingCharacter.components) {
						if (!component.Disabled && !component.Subdivided) {
							LL.Add(component.Name.Trim());
						}
					}
					// Names are sorted, so combo indices don't match component indices; the
					// selection handler maps back by name.
					if (LL.Count>1) {
						LL.Sort();
					}
					foreach (string strCom in LL) {
						modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.Items.Add(strCom);
					}
					
					// Choose the first component flagged selected, or else the first enabled,
					// unsubdivided one.
					if (workingCharacter.components.Count>0) {
						Component		AA = null;
						Component		BB = null;
						
						for (int i=0; i<workingCharacter.components.Count; i++) {
							Component		component = (Component)WorkingCharacter.components[i];
							// AA may be disabled or subdivided because only the selected flag is
							// tested. Its name is then not in the list, the loop below finds no
							// match, and the combo is left with no selection.
							if (AA==null) {
								if (component.selected) {
									AA = component;
								}
							}
							if (BB==null) {
								if (!component.Disabled && !component.Subdivided) {
									BB = component;
								}
							}
						}
						Component		ComputedWC = null;
						if (AA!=null) {
							ComputedWC = AA;
						} else {
							if (BB!=null) {
								ComputedWC = BB;
							}
						}
						if (ComputedWC!=null) {
							// Matching is by trimmed name; if two components share a name, the
							// first sorted item with that name is picked.
							for (int i=0; i<modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.Items.Count; i++) {
								if ((((string)modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.Items[i]).Trim() == ComputedWC.Name.Trim())) {
									modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.SelectedIndex = i;
									break;
								}
							}
							return;
						}
					}
				} else {
					// Clearing the component through the property also drops edgeUnderCursor.
					WorkingComponent = null;
				}
			}
		}

		private Component	workingComponent = null;
		
		/// <summary>
		/// Edge found by DetectUnderCursorItems and the parameter along it: the ray hit position,
		/// or 0.5 when edge-midpoint snapping is on.
		/// </summary>
		private Edge				edgeUnderCursor = null;
		private float				edgePos = 0;
		/// <summary>
		/// Last snap result, written through out parameters by DetectUnderCursorItems. It is kept
		/// between mouse events, used as the isolated-vertex position on click, and drawn in
		/// RenderTwo.
		/// </summary>
		private object				snappedObject = null;
		private ReferenceVector3	snapPt = null;
		/// <summary>
		/// Set only in channeled mode, when there is nowhere to put a vertex; ClearInnerInfo resets
		/// it.
		/// </summary>
		public bool					failedToCreateVertex = false;
		
		#endregion
		

		
		#region properties
		
		/// <summary>
		/// In channeled mode the combo is ignored. The result is the current character's single
		/// enabled, unsubdivided component, but only when exactly one editable mesh character is
		/// selected. With two such components, or none, the result is null.
		/// </summary>
		public Component	WorkingComponent {
			get {
				if (isInChanneledOperationMode) {
					if ((modelDesigner.characterCurrent!=null) && (modelDesigner.AllSelectedEditableMeshCharacters.Count == 1)) {
						ArrayList	edts = new ArrayList();
						foreach (Component component in modelDesigner.characterCurrent.components) {
							if (!component.Disabled && !component.Subdivided) {
								edts.Add(component);
							}
						}
						if (edts.Count == 1) {
							return (Component)edts[0];
						}
					}
					return null;
				} else {
					return workingComponent;
				}
			}
			// edgeUnderCursor belongs to the previous component, so it is dropped on every change.
			set {
				workingComponent = value;
				
				edgeUnderCursor = null;
			}
		}

		/// <summary>
		/// Only indices below the item count are applied; with an empty combo every assignment is
		/// ignored.
		/// </summary>
		public int		SelectedComponentIndex {
			get {
				return modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.SelectedIndex;
			}
			set {
				if ((modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.Items.Count>0) && (modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.Items.Count>value)) {
					modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.SelectedIndex = value;
				}
			}
		}
		
		
		/// <summary>
		/// When plane snapping is off, DetectSnapPoint falls back to the plane through the look-at
		/// point facing the eye.
		/// </summary>
		public bool		placeNewVertexInViewPlane {
			get {
				return (!SnapToPlane);
			}
		}
		
		
		/// <summary>
		/// Alt held together with the snap checkbox makes the wheel cycle snapping modes instead of
		/// zooming.
		/// </summary>
		private bool	SnappingOnWBMEnable {
			get {
				return modelDesigner.mainForm.Key_Alt_Down && modelDesigner.mainForm.modellingControlBottomBar.cbxPosSnapEnabled.Checked;
			}
		}
		
		
		/// <summary>
		/// A started vertex chain counts as a pending, in-progress operation, even if the base
		/// reports none.
		/// </summary>
		public override bool	OperationHanging {
			get {
				if (selectedVertices.Count>0) {
					return true;
				}
				return base.OperationHanging;
			}
		}
		
		public override bool	InAction {
			get {
				if (selectedVertices.Count>0) {
					return true;
				}
				return base.InAction;
			}
		}

		
		public override bool	MouseWheelZoomViewDisabled {
			get {
				return SnappingOnWBMEnable;
			}
		}
		
		
		/// <summary>
		/// The snap flags below are all read live from the shared snapping manager, so toolbar
		/// changes take effect on the next detection.
		/// </summary>
		public override bool SnapToVertex {
			get {
				return modelDesigner.snappingManager.SnapToVertex;
			}
		}

		
		public override bool SnapToEdgeMidPoint {
			get {
				return modelDesigner.snappingManager.SnapToEdgeMidPoint;
			}
		}
		
		
		public override bool SnapToEdge {
			get {
				return modelDesigner.snappingManager.SnapToEdge;
			}
		}
		
		
		public override bool SnapToFace {
			get {
				return modelDesigner.snappingManager.SnapToFace;
			}
		}
		
		
		public override bool SnapToPolyCenter {
			get {
				return modelDesigner.snappingManager.SnapToPolyCenter;
			}
		}
		
		
		public override bool SnapToSpline {
			get {
				return modelDesigner.snappingManager.SnapToSpline;
			}
		}
		
		
		public override bool SnapToPlane {
			get {
				return modelDesigner.snappingManager.SnapToPlane;
			}
		}
		
		
		public override bool SnapToGridPoint {
			get {
				return modelDesigner.snappingManager.SnapToGridPoint;
			}
		}
		
		
		public override bool SnapToGridLine {
			get {
				return modelDesigner.snappingManager.SnapToGridLine;
			}
		}
		
		
		public override bool SnapToObject {
			get {
				return modelDesigner.snappingManager.SnapToObject;
			}
		}
		
		
		public override bool SnapToMesh {
			get {
				return modelDesigner.snappingManager.SnapToMesh;
			}
		}
		
		#endregion
		

		

		/// <summary>
		/// Vertices clicked or created, in click order. The chain's consecutive pairs become
		/// polygon sides when it is closed.
		/// </summary>
		public ArrayList		selectedVertices = new ArrayList();
		private ArrayList		runThroughEdges = new ArrayList();

		
		#region constructors
		
		/// <summary>
		/// The combo event is subscribed once per instance and never removed here.
		/// </summary>
		public VertexCreateOp(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxCreate, modelDesigner.mainForm.vertexModControl.vertexCreateCtrl)
		{
			helpKeyString = "Topics\\Modeling\\Vertex Section\\Mesh Vertex\\Creat-Insert Vertex.htm";
			
			gbxSettings = this.modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.gbxMain;
			
			itemSelectionOpLocked = true;
			vertexShouldPresented = true;
			constraintObjectSelectionToOneOnAtivated = true;

			this.modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.SelectedIndexChanged += new System.EventHandler(cmbxComponent_SelectedIndexChanged);
		}
		
		#endregion
		
		
		#region methods
		
		/// <summary>
		/// Maps the chosen combo text back to a component by trimmed name, because the list is
		/// sorted and filtered. Any failure to match leaves WorkingComponent null. All views are
		/// redrawn afterwards.
		/// </summary>
		private void		cmbxComponent_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (workingCharacter!=null) {
				if ((modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.SelectedIndex != -1) && (modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.SelectedIndex < workingCharacter.components.Count)) {
					int		componentIndex = -1;
					string	componentName = ((string)modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.Items[modelDesigner.mainForm.vertexModControl.vertexCreateCtrl.cmbxComponent.SelectedIndex]).Trim();
					for (int i=0; i<workingCharacter.components.Count; i++) {
						if (((Component)workingCharacter.components[i]).Name.Trim() == componentName) {
							componentIndex = i;
							break;
						}
					}
					if (componentIndex != -1) {
						WorkingComponent = (Component)workingCharacter.components[componentIndex];
						// A disabled match is made visible and editable again before use.
						if (workingComponent.Disabled) {
							workingComponent.hidden = false;
							workingComponent.Freezed = false;
						}
						
					} else {
						WorkingComponent = null;
					}
				} else {
					WorkingComponent = null;
				}
			} else {
				WorkingComponent = null;
			}
			
			((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
		}
		
		
		/// <summary>
		/// Only mesh objects can receive vertices; anything else, or null, clears the working
		/// character.
		/// </summary>
		private void		InitializeObject(CharacterHolder characterHolder)
		{
			if ((characterHolder!=null) && (characterHolder.isMeshObject)) {
				WorkingCharacter = characterHolder;
			} else {
				WorkingCharacter = null;
			}
		}
		

		/// <summary>
		/// Runs snap detection into the snapPt and snappedObject fields. An edge is accepted only
		/// if it is not hidden, and its component is on the working component's character, not
		/// hidden, not frozen, and is the working component itself (any such component in channeled
		/// mode). This only ever sets edgeUnderCursor, so callers clear it first.
		/// </summary>
		private void		DetectUnderCursorItems(bool realTimeDetection, int x, int y)
		{
			DetectSnapPoint(realTimeDetection, x, y, out snapPt, out snappedObject);

			if (snappedObject != null) {
				if (snapPt != null) {
					if (snappedObject is Edge) {
						if (WorkingComponent != null) {
							Edge		edge = (Edge)snappedObject;
							Component	itsC = (Component)edge.component;
							if (Edge.IsHidden(edge) == false) {
								if (itsC.characterHolder == WorkingComponent.characterHolder) {
									if ((itsC.hidden == false) && (itsC.Freezed == false)) {
										if (isInChanneledOperationMode || (itsC == WorkingComponent)) {
											edgeUnderCursor = edge;
											// rayIntersectPos is the cursor ray's position along
											// the edge, as stored in the component's per-edge
											// screen info.
											edgePos = itsC.ar_EdgeScrPresentInfos[edge.edgeIndexInArray].rayIntersectPos;
											if (SnapToEdgeMidPoint) {
												edgePos = 0.5f;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Asks GetSnapPoint for a point using every current snap flag. If plane snapping is off
		/// and nothing snapped, it intersects the cursor ray with the plane through the look-at
		/// point whose normal points toward the eye. A ray parallel to that plane leaves the point
		/// null.
		/// </summary>
		public void		DetectSnapPoint(bool realTimeDetection, int x, int y, 
		out ReferenceVector3 snappingPoint, out object snappingObject)
		{
			// These locals shadow the fields; results reach the fields only when a caller passes
			// them as the out arguments.
			ReferenceVector3	snapPt = null;
			object				snappedObject = null;
			
			snapPt = modelDesigner.GetSnapPoint(realTimeDetection, null, x, y, 
				SnapToPlane, SnapToGridPoint, SnapToGridLine, SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, 
				SnapToSpline, SnapToObject, SnapToMesh, null, out snappedObject);
			
			if (placeNewVertexInViewPlane) {
				if (snapPt == null) {
					// Plane normal: the unit vector from the look-at point toward the eye.
					Vector3		vLookEye = My3DUtil.NormalizeVector3(((AbstractGraphicWindow)graphicWindow).SelectedPresentTarget.vEyePt - ((AbstractGraphicWindow)graphicWindow).SelectedPresentTarget.vEyeLookAtPt);
					Vector3		vLookAtPt = ((AbstractGraphicWindow)graphicWindow).SelectedPresentTarget.vEyeLookAtPt;
					Vector3		cursorPtInWorldSpace = Vector3.Zero;
					Vector3		cursorDirInWorldSpace = Vector3.Zero;
					((AbstractGraphicWindow)graphicWindow).SelectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace((float)x, (float)y, out cursorPtInWorldSpace, out cursorDirInWorldSpace);
					Vector3		interPt = Vector3.Zero;
					bool			insec = false;
					bool			parallel = false;
					My3DUtil.GetLineAndPlaneIntersetPoint(cursorPtInWorldSpace, cursorDirInWorldSpace, vLookAtPt, vLookEye, ref interPt, ref insec, ref parallel);
					if (insec) {
						snapPt = new ReferenceVector3(interPt);
					}
				}
			}
			
			snappingPoint = snapPt;
			snappingObject = snappedObject;
		}
		
		
		/// <summary>
		/// The edge parameter comes from the edge's ray hit position unless inEdgePosIn overrides
		/// it. A created vertex is appended to the chain.
		/// </summary>
		private void		CreateVertex(ReferenceVector3 snapingPt, object snappingObject, ReferenceFloat inEdgePosIn)
		{
			Edge	edge = null;
			float	posInEdge = 0;
			if (snappingObject != null) {
				if (snappingObject is Edge) {
					edge = (Edge)snappingObject;
					posInEdge = ((Component)edge.component).ar_EdgeScrPresentInfos[edge.edgeIndexInArray].rayIntersectPos;
					if (inEdgePosIn != null) {
						posInEdge = inEdgePosIn.f;
					}
				}
			}
	
			Vertex		foundOrCreatedVertex = CreateVertexInternal(edge, posInEdge, snapingPt);
			if (foundOrCreatedVertex!=null) {
				selectedVertices.Add(foundOrCreatedVertex);
			}
		}
		
		
		/// <summary>
		/// Builds a new character named "object" with one empty component and the default skin
		/// material, placed at the origin. It is registered through OnInfoAddCharacterHolder and
		/// made current. Returns null on failure; the exception is shown only in debug mode.
		/// </summary>
		private CharacterHolder		CreateObject()
		{
			try {
				Component		component = new Component();
				
				ArrayList	materials = new ArrayList();
				
				SkinMaterial	skinMaterial = CreateBasicObjectOp.GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
				materials.Add(skinMaterial);
				
				String		NewSelectedObjectName = "object";
				
				CharacterHolder	cH = CharacterHolder.CreateCharacter(modelDesigner, NewSelectedObjectName, component, null, materials);
				if (cH!=null) {
					cH.CharacterObject.Position = Vector3.Zero;
					cH.CharacterObject.UpdateAllFrameHashtable();
					cH.modified = true;
					
					BaseCharacterHolder.ConstraintRootFrameMatrix(cH);
					
					ArrayList	addCharList = new ArrayList();
					addCharList.Add(cH);
					modelDesigner.OnInfoAddCharacterHolder("Add object", addCharList, null, true);
					
					modelDesigner.CharacterCurrent = cH;
					
					return cH;
				}
			}
			catch (Exception e) {
				if (AbstractGraphicWindow.DebugingStatic) {
					MessageBox.Show(e.ToString());
				}
			}
			
			return null;
		}
		
		
		/// <summary>
		/// Returns the new vertex or null. With an edge, it inserts a vertex on that edge under an
		/// undo key. Without an edge but with a point, it adds an isolated vertex, creating an
		/// object if there is no target component.
		/// </summary>
		private Vertex		CreateVertexInternal(Edge edge, float posInEdge, ReferenceVector3 vPt)
		{
			Vertex		createdVertex = null;
			
			bool			hintFlag = false;
			if (edge!=null) {
				hintFlag = true;
			} else {
				if (WorkingComponent!=null) {
					hintFlag = true;
				}
			}
			// The refusal applies only when a current character exists. With no current character,
			// no edge and no working component, the code falls through to create a fresh object
			// for an isolated vertex.
			if ((hintFlag == false) && (modelDesigner.characterCurrent!=null)) {
				if (isInChanneledOperationMode) {
					failedToCreateVertex = true;
				} else {
					modelDesigner.graphicWindow.myMessageBox.Show("Failed to create an isolated vertex. Make sure there is only one selected object and only one visible/unfreezed/unsubdivided mesh in the scene, so the program will know where to put the new vertex.");
				}
				return null;
			}
			
			Component		targetComponent = WorkingComponent;
			if (edge != null) {
				targetComponent = (Component)edge.component;
			}
			
			if (targetComponent != null) {
				// Subdivided components are refused, matching the filter used for the combo list.
				if (targetComponent.subdivisionLevel != 0) {
					return null;
				}
			}
			
			if (edge!=null) {
				// Inserting on the negative side of a symmetric mesh tells RebuildSymmetrySide not
				// to regenerate from the existing extra info.
				bool			existingSymmetryExtraInfoGenerationFlag = true;
				if ((modelDesigner.IsSymmetryFlagOn) && (targetComponent.symmetryAxis>-1)) {
					if (Edge.IsSymmetricalNegative(edge)) {
						existingSymmetryExtraInfoGenerationFlag = false;
					}
				}
				
				// The undo key takes nested lists: characters, then components per character, then
				// kept polygons per component. Here there is one of each.
				ArrayList		componentChArList = new ArrayList();
				componentChArList.Add(targetComponent.characterHolder);
				ArrayList		componentComArListArList = new ArrayList();
				ArrayList		componentComArList0 = new ArrayList();
				componentComArListArList.Add(componentComArList0);
				ArrayList		keptExtraInfoArListArList = new ArrayList();
				ArrayList		keptExtraInfoArList0 = new ArrayList();
				keptExtraInfoArListArList.Add(keptExtraInfoArList0);
				componentComArList0.Add(targetComponent);
				ArrayList		polyArList0 = new ArrayList();
				keptExtraInfoArList0.Add(polyArList0);
				// With symmetry every polygon is kept, because the rebuild touches the whole
				// component; otherwise only the edge's one or two adjacent polygons.
				if ((modelDesigner.IsSymmetryFlagOn) && (targetComponent.symmetryAxis>-1)) {
					foreach (Polygon poly in targetComponent.ar_Polys) {
						polyArList0.Add(poly);
					}
				} else {
					if (Edge.GetPolyA(edge) != null) {
						polyArList0.Add(Edge.GetPolyA(edge));
					}
					if (Edge.GetPolyB(edge) != null) {
						polyArList0.Add(Edge.GetPolyB(edge));
					}
				}
				
				
				ModelDesigner.UndoRedoManager.UndoRedoFlags
					uFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
				if ((modelDesigner.IsSymmetryFlagOn) && (targetComponent.symmetryAxis>-1)) {
					uFlags.vertexSymmetryInfoClearingSuppressed = true;
				}
				
				// The temporary key is taken before any mesh change, so RecoverFromTemperaryKey
				// can restore the mesh if insertion throws. Smooth-group info is recorded now,
				// reapplied after UpdateMesh, and cleared afterwards on both paths.
				modelDesigner.undoRedoManager.CreateTemperaryInsertVertexKey(componentChArList, componentComArListArList, keptExtraInfoArListArList, uFlags);
				foreach (ArrayList comArList in componentComArListArList) {
					BaseComponent.RecordVertexSmoothGroupInfoRecord(comArList);
				}
				
				Edge.SetSurroundingVerticesNormalModifyFlags(edge);
				
				try {
					// selectedVertices is reassigned to this copy at the end, so anything the
					// insertion steps do to the list is discarded.
					ArrayList		origSelectedVArList = new ArrayList();
					foreach(Vertex v in selectedVertices) {
						origSelectedVArList.Add(v);
					}
					{
						Vertex		createdVert;
						Util.InsertOneVertexOnAnEdge(targetComponent, edge, posInEdge, true, out createdVert);
						
						edge = null;
						
						// The new vertex gets weight 0 both here and in the isolated path.
						Vertex.SetVertexWeight(createdVert, 0.0f);
						
						if ((modelDesigner.IsSymmetryFlagOn) && (targetComponent.symmetryAxis>-1)) {
							Util.RebuildSymmetrySide(targetComponent, existingSymmetryExtraInfoGenerationFlag);
						}
						targetComponent.UpdateMesh();
						BaseComponent.ApplyVertexSmoothGroupInfoRecord(targetComponent, modelDesigner.IsSymmetryFlagOn);
						((CharacterHolder)targetComponent.characterHolder).ComputeProfileData();
						
						targetComponent.selected = false;
						modelDesigner.changeFlags.selectionChanged = true;
						
						// The key is confirmed only after the mesh, smooth groups and profile data
						// are updated.
						modelDesigner.undoRedoManager.ConfirmTemperaryKey();
						modelDesigner.undoRedoManager.RemoveRedundantData();
						
						createdVertex = createdVert;
						
						selectedVertices = origSelectedVArList;
					}
				} catch(Exception e) {
					if (AbstractGraphicWindow.DebugingStatic) {
						MessageBox.Show(e.ToString());
					}
					modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					createdVertex = null;
				}
				foreach (ArrayList comArList in componentComArListArList) {
					BaseComponent.ClearVertexSmoothGroupInfoRecord(comArList);
				}
			} else if (vPt!=null) {
				// Isolated vertex at vPt. A newly created object becomes the target: in channeled
				// mode directly, otherwise through WorkingCharacter and WorkingComponent, which
				// refills the combo.
				bool		isObjectCreated = false;
				if (targetComponent == null) {
					CharacterHolder		createdCharacter = CreateObject();
					if (createdCharacter != null) {
						if (isInChanneledOperationMode) {
							targetComponent = (Component)createdCharacter.components[0];
						} else {
							WorkingCharacter = createdCharacter;
							WorkingComponent = (Component)createdCharacter.components[0];
							targetComponent = WorkingComponent;
						}
						isObjectCreated = true;
					}
				}
				if (targetComponent != null) {
					// A new object was already recorded by CreateObject, so the isolated-vertex
					// undo key is added only for existing components.
					if (isObjectCreated == false) {
						modelDesigner.undoRedoManager.CreateIsolatedVertexCreationKey(targetComponent);
					}
					Vertex		createdVert = new Vertex(targetComponent);
					// vPt is in world space; the inverse combined frame matrix converts it to the
					// component's local space.
					targetComponent.AddISOVertexIntoArray(createdVert, Vector3.TransformCoordinate(vPt.v, Matrix.Invert(targetComponent.frame.CombinedTransformationMatrix)));

					Vertex.SetVertexWeight(createdVert, 0.0f);
					
					targetComponent.selected = false;
					targetComponent.characterHolder.ComputeProfileData();
					modelDesigner.changeFlags.selectionChanged = true;
					
					createdVertex = createdVert;
				}
			}
	
			return createdVertex;
		}
		
		
		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			OnMouseMove(sender, e, false);
		}
		
		/// <summary>
		/// With no button down, each move clears the previous edge and reruns non-real-time
		/// detection, so the hover state and snap point track the cursor.
		/// </summary>
		public void		OnMouseMove(object sender, MouseEventArgs e, bool isExternalCall)
		{
			int		cWindowIndex = ((AbstractGraphicWindow)this.modelDesigner.graphicWindow).SelectedPresentTargetIndex;
			
			if (e.Button == MouseButtons.None) {
				edgeUnderCursor = null;
				Component		modellingComponent = WorkingComponent;
				
				DetectUnderCursorItems(false, e.X, e.Y);
			}
			
			base.OnMouseMove(sender, e);
		}


		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			OnMouseDown(sender, e, false);
		}
		
		
		/// <summary>
		/// A subdivided working component blocks clicks entirely, without calling base. Right or
		/// middle clicks clear the chain. Left clicks use the highlighted vertex if it is on the
		/// working component; otherwise they create a vertex at the edge or snap point.
		/// </summary>
		public void OnMouseDown(object sender, MouseEventArgs e, bool exiting)
		{
			if (WorkingComponent != null) {
				if (WorkingComponent.subdivisionLevel > 0) {
					return;
				}
			}
			
			Component		modellingComponent = WorkingComponent;
			
			if (e.Button == MouseButtons.Left) {
				Vertex			modeledVtx = modelDesigner.streamLineEngine.HighlightedVertex;
				
				if (((modeledVtx != null) && (modeledVtx.component == WorkingComponent)) | exiting) {
					// Example: with chain [v0,v1,v2], clicking v0 closes the loop; clicking a new
					// v3 appends it; clicking v1 again does nothing.
					if (!selectedVertices.Contains(modeledVtx) | ((selectedVertices.Count > 2) && (modeledVtx == selectedVertices[0]))) {			// ======== ID21 == mark1
						if ((selectedVertices.Count > 2) && (modeledVtx == selectedVertices[0])) {
							ArrayList		presentedEdges = new ArrayList();
							// For each consecutive pair, with the last wrapping to the first via
							// modulo, an existing edge joining them is reused only if it is a
							// border edge. Otherwise null is passed. Isolated vertices have no
							// edges.
							for (int i=0; i<selectedVertices.Count; i++) {
								Vertex		presentedVert = (Vertex)selectedVertices[i];
								Vertex		nextPresentedVert = (Vertex)selectedVertices[(i+1)%selectedVertices.Count];
								Edge		geoEdge = null;
								if (!presentedVert.isIsolated && !nextPresentedVert.isIsolated) {
									foreach (Edge edge in Vertex.GetEdgeArray(presentedVert)) {
										if ((Edge.GetVertA(edge) == nextPresentedVert) || (Edge.GetVertB(edge) == nextPresentedVert)) {
											if ((Edge.GetPolyA(edge) == null) || (Edge.GetPolyB(edge) == null)) {
												geoEdge = edge;
											}
											break;
										}
									}
								}
								presentedEdges.Add(geoEdge);
							}
							modelDesigner.polygonCreateOp.CreatePolygonFromSelectedVertices(WorkingComponent, selectedVertices, presentedEdges);
							ClearInnerInfo();
						} else {
							// When exiting, the chain may only be closed, never extended.
							if (!exiting) {
								selectedVertices.Add(modeledVtx);
							}
						}
					}
				} else {
					edgeUnderCursor = null;
					DetectUnderCursorItems(true, e.X, e.Y);
					// In retopo mode with no edge hit, the cursor ray is cast into the scene. A
					// hit supplies the point when nothing snapped. It also replaces the snapped
					// point, unless the snap was on a polygon of the hit triangle's component.
					if ((edgeUnderCursor == null) && modelDesigner.sceneExplorerControl.RetopoModeEnabled) {
						Vector3							cursorPtInWorldSpace = Vector3.Zero;
						Vector3							cursorDirInWorldSpace = Vector3.Zero;
						((AbstractGraphicWindow)graphicWindow).SelectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace((float)e.X, (float)e.Y, out cursorPtInWorldSpace, out cursorDirInWorldSpace);
						
						Polygon		intersectedTri;
						Vector3		refVPos;
						modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(null, cursorPtInWorldSpace, cursorDirInWorldSpace, out intersectedTri, out refVPos);
						if (intersectedTri != null) {
							if (snapPt == null) {
								snapPt = new ReferenceVector3(refVPos);
							} else {
								if (snappedObject != null && snappedObject is Vertex) {
									BaseComponent		comB = ((Vertex)snappedObject).component;
									BaseComponent		comC = intersectedTri.component;
								}
								if (snappedObject != null && snappedObject is Edge) {
									BaseComponent		comB = ((Edge)snappedObject).component;
									BaseComponent		comC = intersectedTri.component;
								}
								if (snappedObject != null && snappedObject is Polygon && ((Polygon)snappedObject).component == intersectedTri.component) {
									// let snapPt be produced from snappedObject
								} else {
									Vector3		line1 = Vector3.Subtract(((AbstractGraphicWindow)graphicWindow).SelectedPresentTarget.vEyeLookAtPt, ((AbstractGraphicWindow)graphicWindow).SelectedPresentTarget.vEyePt);
									Vector3		line2 = Vector3.Subtract(snapPt.v, ((AbstractGraphicWindow)graphicWindow).SelectedPresentTarget.vEyePt);
									Vector3		line3 = Vector3.Subtract(refVPos, ((AbstractGraphicWindow)graphicWindow).SelectedPresentTarget.vEyePt);
									snapPt.v = refVPos;
								}
							}
						}
					}
					Vertex		foundOrCreatedVertex = CreateVertexInternal(edgeUnderCursor, edgePos, snapPt);
					if (foundOrCreatedVertex != null) {
						// A vertex on another component, such as a freshly created object,
						// restarts the chain instead of joining it.
						if (foundOrCreatedVertex.component == WorkingComponent) {
							selectedVertices.Add(foundOrCreatedVertex);
						} else {
							selectedVertices.Clear();
						}
						ArrayList		electedVertArrayList = new ArrayList();
						electedVertArrayList.Add(foundOrCreatedVertex);
						((CharacterHolder)foundOrCreatedVertex.component.characterHolder).ComputeProfileData();
						((CharacterHolder)foundOrCreatedVertex.component.characterHolder).RenderBoundingBox(true);
					}
				}
			} else {
				selectedVertices.Clear();
			}
			
			base.OnMouseDown(sender, e);
		}
		

		/// <summary>
		/// When snapping-on-wheel is active, the cursor position is stored, and a positive delta
		/// cycles snapping up, otherwise down; base handling still follows.
		/// </summary>
		public override void OnMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.SnappingOnWBMEnable) {
				this.modelDesigner.generalMousePtMark = new System.Drawing.Point(((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.cursorClerk.xCurrent, ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.cursorClerk.yCurrent);
				
				if (e.Delta > 0) {
					this.modelDesigner.CycleSnappingsUp();
				} else {
					this.modelDesigner.CycleSnappingsDown();
				}
			}
			
			base.OnMouseWheel(sender, e);			
		}

		
		/// <summary>
		/// The working character must be chosen from the current character before base start-up.
		/// </summary>
		public override void Begin()
		{
			InitializeObject(modelDesigner.characterCurrent);
			
			base.Begin();
		}


		/// <summary>
		/// Clears the working character and component and the hovered edge before base cleanup.
		/// </summary>
		public override void Exit()
		{
			WorkingCharacter = null;
			WorkingComponent = null;
			edgeUnderCursor = null;
			
			base.Exit();
		}
		
		
		/// <summary>
		/// Drops the chain, snap result and hovered edge; it runs after a polygon is built and on
		/// undo/redo, when held vertices may be stale.
		/// </summary>
		public override void		ClearInnerInfo()
		{
			failedToCreateVertex = false;
			
			selectedVertices.Clear();
			runThroughEdges.Clear();
			
			snappedObject = null;
			snapPt = null;
			
			edgeUnderCursor = null;
			
			base.ClearInnerInfo();
		}
		
		
		public override void		OnUndoRedo()
		{
			ClearInnerInfo();
			
			base.OnUndoRedo();
		}

		
		/// <summary>
		/// In the active viewport, builds a polyline through the chain plus one trailing point and
		/// draws it solid white, then stippled black. Example: three vertices give four points and
		/// three segments, the last leading to the cursor end.
		/// </summary>
		public override void RenderTwo()
		{
			if (((AbstractGraphicWindow)graphicWindow).IsCurrentPresentTargetSelected) {
				if (selectedVertices.Count > 0) {
					// Screen coordinates are kept in per-viewport arrays 0 to 3; any index other
					// than 1, 2 or 3 uses set 0.
					int		cW = ((AbstractGraphicWindow)graphicWindow).SelectedPresentTargetIndex;
					Vector2		preCreationHintPt = new Vector2(((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.cursorClerk.xCurrent, ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.cursorClerk.yCurrent);
					
					int		ccc1 = System.Drawing.Color.White.ToArgb();
					int		ccc2 = System.Drawing.Color.Black.ToArgb();
					
					Vector2[]		scrVertArr = new Vector2[selectedVertices.Count+1];
					
					for (int i=0; i<selectedVertices.Count; i++) {
						Vertex			Vert = (Vertex)selectedVertices[i];
						bool independent = Vert.isIsolated;
						Component		componentUnderSM = (Component)Vert.component;
						float[]			arScreenCoordsX = componentUnderSM.ar_VertexScrPresentInfosScrX0;
						if (cW == 1) {
							arScreenCoordsX = componentUnderSM.ar_VertexScrPresentInfosScrX1;
						} else if (cW == 2) {
							arScreenCoordsX = componentUnderSM.ar_VertexScrPresentInfosScrX2;
						} else if (cW == 3) {
							arScreenCoordsX = componentUnderSM.ar_VertexScrPresentInfosScrX3;
						}
						float[]			arScreenCoordsY = componentUnderSM.ar_VertexScrPresentInfosScrY0;
						if (cW == 1) {
							arScreenCoordsY = componentUnderSM.ar_VertexScrPresentInfosScrY1;
						} else if (cW == 2) {
							arScreenCoordsY = componentUnderSM.ar_VertexScrPresentInfosScrY2;
						} else if (cW == 3) {
							arScreenCoordsY = componentUnderSM.ar_VertexScrPresentInfosScrY3;
						}
						float[]			arScreenCoordsZ = componentUnderSM.ar_VertexScrPresentInfosScrZ0;
						if (cW == 1) {
							arScreenCoordsZ = componentUnderSM.ar_VertexScrPresentInfosScrZ1;
						} else if (cW == 2) {
							arScreenCoordsZ = componentUnderSM.ar_VertexScrPresentInfosScrZ2;
						} else if (cW == 3) {
							arScreenCoordsZ = componentUnderSM.ar_VertexScrPresentInfosScrZ3;
						}
						
						float[]			arifScreenCoordsX = componentUnderSM.ar_ISOVertexScrPresentInfosScrX0;
						if (cW == 1) {
							arifScreenCoordsX = componentUnderSM.ar_ISOVertexScrPresentInfosScrX1;
						} else if (cW == 2) {
							arifScreenCoordsX = componentUnderSM.ar_ISOVertexScrPresentInfosScrX2;
						} else if (cW == 3) {
							arifScreenCoordsX = componentUnderSM.ar_ISOVertexScrPresentInfosScrX3;
						}
						float[]			arifScreenCoordsY = componentUnderSM.ar_ISOVertexScrPresentInfosScrY0;
						if (cW == 1) {
							arifScreenCoordsY = componentUnderSM.ar_ISOVertexScrPresentInfosScrY1;
						} else if (cW == 2) {
							arifScreenCoordsY = componentUnderSM.ar_ISOVertexScrPresentInfosScrY2;
						} else if (cW == 3) {
							arifScreenCoordsY = componentUnderSM.ar_ISOVertexScrPresentInfosScrY3;
						}
						float[]			arifScreenCoordsZ = componentUnderSM.ar_ISOVertexScrPresentInfosScrZ0;
						if (cW == 1) {
							arifScreenCoordsZ = componentUnderSM.ar_ISOVertexScrPresentInfosScrZ1;
						} else if (cW == 2) {
							arifScreenCoordsZ = componentUnderSM.ar_ISOVertexScrPresentInfosScrZ2;
						} else if (cW == 3) {
							arifScreenCoordsZ = componentUnderSM.ar_ISOVertexScrPresentInfosScrZ3;
						}
						
						// Isolated vertices are stored in separate ISO arrays, indexed by the same
						// vertexIndexInArray field.
						if (independent) {
							scrVertArr[i] = new Vector2(
								(arifScreenCoordsX[Vert.vertexIndexInArray]), (arifScreenCoordsY[Vert.vertexIndexInArray]));
						} else {
							scrVertArr[i] = new Vector2(
								(arScreenCoordsX[Vert.vertexIndexInArray]), (arScreenCoordsY[Vert.vertexIndexInArray]));
						}
					}
					// The trailing point defaults to the cursor. It is moved to the highlighted
					// vertex when clicking it would append or close the chain, or otherwise to the
					// snap point.
					scrVertArr[scrVertArr.Length-1] = preCreationHintPt;
					Vertex		modeledVert = modelDesigner.streamLineEngine.HighlightedVertex;
					if (modeledVert != null && modeledVert.component == WorkingComponent) {
						if (!selectedVertices.Contains(modeledVert) | ((selectedVertices.Count > 2) && (modeledVert == selectedVertices[0]))) {						// ======== ID21 == mark2					
							Vector3		selPt;
							if (modeledVert.isIsolated) {
								selPt = modeledVert.refVPos.v;
							} else {
								// vPos_XXX is in local space, so it is transformed by the frame
								// matrix before projection to the screen.
								selPt = modeledVert.component.ar_VertexGeometryInfos[modeledVert.vertexIndexInArray].vPos_XXX;
							}
							Component	itsC = (Component)modeledVert.component;
							scrVertArr[scrVertArr.Length-1] = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(selPt, itsC.frame.CombinedTransformationMatrix));
						}
					} else {
						if (snapPt != null) {
							scrVertArr[scrVertArr.Length-1] = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(snapPt.v);
						}
					}
					((AbstractGraphicWindow)graphicWindow).line_WD1.Begin();
					((AbstractGraphicWindow)graphicWindow).line_WD1.Draw(scrVertArr, new SlimDX.Color4(ccc1));
					((AbstractGraphicWindow)graphicWindow).line_WD1.End();
					((AbstractGraphicWindow)graphicWindow).line_Stipple_WD1.Begin();
					((AbstractGraphicWindow)graphicWindow).line_Stipple_WD1.Draw(scrVertArr, new SlimDX.Color4(ccc2));
					((AbstractGraphicWindow)graphicWindow).line_Stipple_WD1.End();
				}
			}
			
			// The snap marker is drawn whenever a snap point exists, even with no chain or outside
			// the active viewport.
			if (snapPt != null) {
				modelDesigner.RenderSnapPoint(snapPt);
			}
			
			base.RenderTwo();
		}
		

		/// <summary>
		/// Reinitializes from the new current character. Base runs only when the current character
		/// is null or is not a mesh (then WorkingCharacter is null); a mesh becomes
		/// WorkingCharacter and skips base.
		/// </summary>
		public override void OnCharacterChanged()
		{
			InitializeObject(modelDesigner.characterCurrent);
			if (modelDesigner.characterCurrent == null || modelDesigner.characterCurrent != WorkingCharacter) {
				base.OnCharacterChanged();
			}
		}
		
		#endregion

	}
	
}
