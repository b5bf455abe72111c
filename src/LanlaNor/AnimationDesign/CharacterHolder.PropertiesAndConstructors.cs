/*
 * Holds the state of one scene object in the model designer: visibility, freezing, selection,
 * hover, texture and vertex-colour display, and sharp or soft edge rendering. An instance keeps
 * its own hidden, selected and hover flags but forwards its render options to
 * instanceSourceCharacterHolder. A non-instance keeps its state on character or CharacterObject.
 * Setters that change state raise change flags on the holder, its components and modelDesigner,
 * and notify the scene explorer and views so later passes redraw and recompute.
 * UpdateInstanceMatrix pushes a transform delta from a source holder to all of its instances, with
 * special paths for mirrored and axis-flipped instances, and then marks their screen rectangles
 * stale.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;
using CustomVertex = LanlaNor.CustomVertex;


namespace LanlaNor.AnimationDesign
{
	public partial class CharacterHolder:BaseCharacterHolder
	{
		/// <summary>
		/// Both fields start at neutral values, an identity matrix and unit scale, so multiplying
		/// by them leaves a transform unchanged.
		/// </summary>
		public Matrix instanceBaseMatrixInternal = Matrix.Identity;
		public Vector3 vInstanceScaleInternal = new Vector3(1.0f,1.0f,1.0f);

		public Vector3 vInstanceScale_Save = new Vector3(1f,1f,1f);
		/// <summary>
		/// Reports booleanHidden, except that it returns false while the current operation is
		/// modelDesigner.booleanStackOp and the object mode is polygon, edge or vertex. In that
		/// combination the object counts as not hidden whatever booleanHidden holds.
		/// </summary>
		public bool BooleanHidden
		{
			get
			{
				return booleanHidden && (modelDesigner.currentOperation != modelDesigner.booleanStackOp || (modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon && modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.edge && modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.vertex));
			}
		}
		/// <summary>
		/// True only when the object is hidden and the hiding did not come from isolation
		/// (isolatedHidden false).
		/// </summary>
		public bool IsRetopoHidden
		{
			get
			{
				return hidden_XXX && !isolatedHidden;
			}
		}
		/// <summary>
		/// An instance stores its own flag in isInstanceHidden. A non-instance derives it by
		/// inverting CharacterObject.isDesignVisible. changeFlags.hiddenFlagDisabled makes the
		/// getter return false for non-instances, but the setter still writes through.
		/// </summary>
		public bool hidden_XXX
		{
			get
			{
				bool result;
				if (isInstance)
				{
					result = isInstanceHidden;
				}
				else
				{
					if (changeFlags.hiddenFlagDisabled)
					{
						result = false;
					}
					else
					{
						result = !CharacterObject.isDesignVisible;
					}
				}
				return result;
			}
			set
			{
				// The change test uses the getter's current result, so with hiddenFlagDisabled set
				// a non-instance compares the new value against false.
				bool hiddenChanged = !(value == hidden_XXX);
				if (isInstance)
				{
					isInstanceHidden = value;
				}
				else
				{
					CharacterObject.isDesignVisible = !value;
				}
				// Assigning the value the object already has stops after the write. Only a real
				// change notifies dependents and raises the flags that drive redraw and
				// screen-rect recomputation.
				if (hiddenChanged)
				{
					Character.UpdateViewportRenterEffectOptionsRequired = true;
					materialChanged = true;
					// currentOperation is null when no operation is active, so only it is guarded.
					// sceneExplorerControl and streamLineEngine are used without a check.
					if (modelDesigner.currentOperation != null)
					{
						modelDesigner.currentOperation.OnCharacterVisibleChanged();
					}
					modelDesigner.sceneExplorerControl.OnCharacterVisibleChanged();
					modelDesigner.streamLineEngine.OnCharacterVisibleChanged();
					foreach (Component component in components)
					{
						component.changeFlags.subObjectSelectionChanged = true;
					}
					selectionChanged = true;
					changeFlags.visibilityChanged = true;
					updatePolyScrRectRequired = true;
					changeFlags.newAddedIntoScene = true;
				}
			}
		}
		public bool FreezedSoUnsnapable
		{
			get
			{
				// Unsnappable when frozen with snapping to frozen objects turned off. It is also
				// unsnappable when polygon isolation is on and this holder is not selected. The
				// modelDesigner null check guards only the second clause.
				return (freezed && !SnapToFrozenObjectEnabled) || (modelDesigner != null && modelDesigner.isolateOn_Polygon && !Selected);
			}
		}
		public bool freezed
		{
			get
			{
				// Spline modify mode also counts as frozen. The setter writes only
				// freezedInternal, so while isInSplineModifyMode is true, assigning false still
				// leaves this getter true.
				return freezedInternal || isInSplineModifyMode;
			}
			set
			{
				// The change is detected against freezedInternal rather than the getter, so spline
				// modify mode does not suppress the notifications.
				bool freezeChanged = !(value == freezedInternal);
				freezedInternal = value;
				if (freezeChanged)
				{
					selectionChanged = true;
					modelDesigner.sceneExplorerControl.OnCharacterVisibleChanged();
					modelDesigner.OnRenderOptionChanged();
					modelDesigner.graphicWindow.UpdateAllViews();
					// Unfreezing also marks the screen rectangle stale and treats the object as
					// newly added. The views are redrawn again after those flags are set.
					if (!value)
					{
						updatePolyScrRectRequired = true;
						changeFlags.newAddedIntoScene = true;
						modelDesigner.graphicWindow.UpdateAllViews();
					}
					// The frozen state is copied onto the character when one is attached.
					if (character != null)
					{
						character.freezed = value;
					}
				}
			}
		}
		public bool hasItemsHidden
		{
			get
			{
				bool result;
				// For a subdivided component, hidden sub-items are looked up on its base mesh
				// component, while component.hidden is read from the component itself. The loop
				// returns true at the first match, and an empty component list yields false.
				foreach (Component component in components)
				{
					Component unsubdivided = component;
					if (unsubdivided.Subdivided)
					{
						unsubdivided = (Component)unsubdivided.baseMeshComponent;
					}
					if (component.hidden || unsubdivided.hasItemsHidden)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
		}
		public bool IsUnderCursor
		{
			get
			{
				// An instance reads its own isUnderCursor. A non-instance routes through
				// character, so with no character the getter returns false and the setter does
				// nothing.
				bool result;
				if (isInstance)
				{
					result = isUnderCursor;
				}
				else
				{
					result = (character != null && character.isUnderCursor);
				}
				return result;
			}
			set
			{
				if (isInstance)
				{
					isUnderCursor = value;
				}
				else
				{
					if (character != null)
					{
						character.isUnderCursor = value;
					}
				}
			}
		}
		public bool IsRetopoReference
		{
			get
			{
				// Once RefereshOnReferenceStateChanged has set isRotopoReferenceChanged, this
				// returns false even if the character is still flagged as a retopo reference.
				return character != null && character.isRetopoReference && !isRotopoReferenceChanged;
			}
		}
		/// <summary>
		/// Marks the reference state as changed, which makes IsRetopoReference false from then on.
		/// It forces every component to refresh its sub-object selection and clearDepressed state,
		/// and asks the designer to recompute paint pixel positions and render options.
		/// </summary>
		public void RefereshOnReferenceStateChanged()
		{
			isRotopoReferenceChanged = true;
			selectionChanged = true;
			foreach (Component component in components)
			{
				component.changeFlags.subObjectSelectionChanged = true;
				component.changeFlags.clearDepressed = true;
			}
			changeFlags.edgeSubdCreaseSettingChanged = true;
			changeFlags.newAddedIntoScene = true;
			modelDesigner.updatePaintPixelPositionRequired = true;
			modelDesigner.changeFlags.renderOptionChanged = true;
		}
		public bool Selected
		{
			get
			{
				// A non-instance reads selection from character, so it needs a non-null character
				// here.
				return isInstance ? selected : character.isSelectedForAnimationDesign;
			}
			set
			{
				// The scene explorer is told of a new selection before any state is written, so
				// Selected still returns the old value during that callback.
				if (value && !Selected)
				{
					modelDesigner.sceneExplorerControl.OnCharacterSelected(this);
				}
				if (value != Selected)
				{
					selectionChanged = true;
					modelDesigner.changeFlags.selectionChanged = true;
					modelDesigner.graphicWindow.UpdateAllViews();
				}
				// selectedTime is restamped on every assignment of true, even when the object is
				// already selected.
				if (value)
				{
					selectedTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
				}
				bool wasSelected;
				if (isInstance)
				{
					wasSelected = selected;
					selected = value;
				}
				else
				{
					// For a retopo reference under a cull mode other than None, a selection change
					// triggers a reference refresh. After that refresh IsRetopoReference reads
					// false, so later selection changes skip this branch.
					if (IsRetopoReference && modelDesigner != null && modelDesigner.ObjectCullMode != Cull.None && value != Selected)
					{
						RefereshOnReferenceStateChanged();
					}
					wasSelected = character.isSelectedForAnimationDesign;
					if (value != character.isSelectedForAnimationDesign)
					{
						// When the object becomes selected while UV seam colouring is shown, each
						// component's seam edge info is recomputed before the selection flag
						// flips.
						if (value && modelDesigner != null && modelDesigner.ShowUVSeamEdgeColor)
						{
							foreach (Component component in components)
							{
								component.UpdateEdgesUVSeamInfo();
							}
						}
						selectionChanged = true;
						character.isSelectedForAnimationDesign = value;
					}
				}
				// Selecting also unhides and unfreezes the object. This runs those setters, with
				// their notifications, when the state actually changes.
				if (value)
				{
					hidden_XXX = false;
					freezed = false;
				}
				// The hierarchy checkbox is synced only when the option is on and the checkbox
				// differs. On deselecting a previously selected holder whose node is the tree's
				// selected node, the tree selection is cleared before the checkbox is unchecked.
				if (modelDesigner.SynchronizeObjectHierarchyNodeSelection && hierarchyNode != null && hierarchyNode.Checked != value)
				{
					if (!value & wasSelected && hierarchyNode.TreeView != null && hierarchyNode.TreeView.SelectedNode == hierarchyNode)
					{
						hierarchyNode.TreeView.SelectedNode = null;
					}
					hierarchyNode.Checked = value;
				}
			}
		}
		public bool IsFrameEditable
		{
			get
			{
				// Only a mesh object can have its frames edited, and only if it is not a camera,
				// guide line, lattice or instance.
				return isMeshObject && !IsCameraObject && !isGuidLineObject && !IsLatticeObject && !isInstance;
			}
		}
		public bool IsScrDataThreadFirstFace
		{
			get
			{
				// With no components (null or empty) the result is true. Otherwise it is false
				// unless the holder is selected. When selected, any component with more than
				// 1,000,000 polygons makes it false; for example, components of 500,000 and
				// 1,200,000 polygons give false.
				bool result;
				if (components == null || components.Count == 0)
				{
					result = true;
				}
				else
				{
					if (this.Selected)
					{
						foreach (Component component in components)
						{
							if (component.ar_Polys.Length > 1000000)
							{
								result = false;
								return result;
							}
						}
						result = true;
					}
					else
					{
						result = false;
					}
				}
				return result;
			}
		}
		public bool IsCBCurve
		{
			get
			{
				// False unless character is a CurveCharacter, in which case the value comes from
				// that curve.
				bool result;
				if (character == null)
				{
					result = false;
				}
				else
				{
					if (!(character is CurveCharacter))
					{
						result = false;
					}
					else
					{
						result = (character as CurveCharacter).IsCBCurve;
					}
				}
				return result;
			}
		}
		public bool HasCurveBreakPoints
		{
			get
			{
				// Uses the same guard as IsCBCurve: false without a CurveCharacter, otherwise the
				// curve's own answer.
				bool result;
				if (character == null)
				{
					result = false;
				}
				else
				{
					if (!(character is CurveCharacter))
					{
						result = false;
					}
					else
					{
						result = (character as CurveCharacter).HasCurveBreakPoints;
					}
				}
				return result;
			}
		}
		public bool ShowTexture
		{
			get
			{
				// An instance forwards both get and set to its source. Toggling the option on one
				// instance therefore changes it for the source and for every instance that reads
				// from that source.
				bool result;
				if (isInstance)
				{
					result = instanceSourceCharacterHolder.ShowTexture;
				}
				else
				{
					result = CharacterObject.showTexture;
				}
				return result;
			}
			set
			{
				if (isInstance)
				{
					instanceSourceCharacterHolder.ShowTexture = value;
				}
				else
				{
					CharacterObject.showTexture = value;
				}
			}
		}
		public bool VertexColorRenderEnabled
		{
			get
			{
				// Reads the components of the source holder for an instance. It is true as soon as
				// any component is in vertex colour mode, and false with no components. The setter
				// applies one value to every component.
				bool result;
				CharacterHolder characterHolder = this;
				if (isInstance)
				{
					characterHolder = instanceSourceCharacterHolder;
				}
				foreach (Component component in characterHolder.components)
				{
					if (component.inVertexColorMode)
					{
						result = true;
						return result;
					}
				}
				result = false;
				return result;
			}
			set
			{
				CharacterHolder characterHolder = this;
				if (isInstance)
				{
					characterHolder = instanceSourceCharacterHolder;
				}
				foreach (Component component in characterHolder.components)
				{
					component.inVertexColorMode = value;
				}
			}
		}
		public bool RenderInSharpEdges
		{
			get
			{
				// An instance forwards to its source. A non-instance does nothing when the value
				// is unchanged; otherwise it rebuilds every component mesh in the new mode and
				// recomputes profile data.
				bool result;
				if (isInstance)
				{
					result = instanceSourceCharacterHolder.RenderInSharpEdges;
				}
				else
				{
					result = renderInSharpEdges;
				}
				return result;
			}
			set
			{
				if (isInstance)
				{
					instanceSourceCharacterHolder.RenderInSharpEdges = value;
				}
				else
				{
					if (renderInSharpEdges != value)
					{
						// When enabling, each base mesh's normals are snapshotted before
						// rebuilding and keyed by base mesh component. Hashtable.Add throws on a
						// duplicate key, so components must not share a base mesh component.
						Hashtable normalsByComponent = null;
						if (value)
						{
							normalsByComponent = new Hashtable();
							foreach (Component component in components)
							{
								BaseComponent baseComponent = component.baseMeshComponent;
								ArrayList savedNormals = baseComponent.RetrieveNormals();
								normalsByComponent.Add(baseComponent, savedNormals);
							}
						}
						renderInSharpEdges = value;
						bool meshesBuilt = true;
						try
						{
							foreach (Component component in components)
							{
								BaseComponent baseComponent = component.baseMeshComponent;
								// The normals reference is captured before UpdateMesh. When
								// turning the mode off it can then be reapplied to the rebuilt
								// mesh. A component that is its own base mesh also rebuilds its
								// render normals and is marked as transformed.
								ArrayList normalsBefore = baseComponent.normals;
								component.UpdateMesh();
								if (!value && normalsBefore != null)
								{
									baseComponent.ApplyNormals(normalsBefore);
									if (component == baseComponent)
									{
										baseComponent.UpdateVertexRenderNormals();
										baseComponent.changeFlags.geometryTransformed = true;
									}
								}
							}
							ComputeProfileData();
						}
						catch (NumVerticesOutOfRangeException ex)
						{
							if (renderInSharpEdges)
							{
								MessageBox.Show("Failed to create the object's sharp edge meshes.\r\nOne of the " + character.characterName + "'s meshes' resulting vertices number would be " + ex.numVertieces.ToString() + " which exceeds the limit of " + BaseComponent.maxNumberVertices.ToString() + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								meshesBuilt = false;
							}
							else
							{
								MessageBox.Show("An unexpected error occured and the program must be shut down.\r\nSorry for the inconvenience.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								global::System.Windows.Forms.Application.Exit();
							}
						}
						catch (NumFacesOutOfRangeException ex)
						{
							if (renderInSharpEdges)
							{
								MessageBox.Show("Failed to create the object's sharp edge meshes.\r\nOne of the " + character.characterName + "'s meshes' resulting faces number would be " + ex.numFaces.ToString() + " which exceeds the limit of " + BaseComponent.maxNumberFaces.ToString() + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								meshesBuilt = false;
							}
							else
							{
								MessageBox.Show("An unexpected error occured and the program must be shut down.\r\nSorry for the inconvenience.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								global::System.Windows.Forms.Application.Exit();
							}
						}
						catch
						{
							MessageBox.Show("An unexpected error occured and the program must be shut down.\r\nSorry for the inconvenience.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							global::System.Windows.Forms.Application.Exit();
						}
						// The snapshotted normals are restored after enabling whether the build
						// succeeded or not, and normalsModified is cleared.
						if (value)
						{
							foreach (Component component in components)
							{
								component.baseMeshComponent.normals = (ArrayList)normalsByComponent[component.baseMeshComponent];
								component.baseMeshComponent.normalsModified = false;
							}
						}
						// On a failed enable, the flag is reset to off, every mesh is rebuilt
						// again in the previous mode, and profile data is recomputed.
						if (!meshesBuilt)
						{
							if (value)
							{
								renderInSharpEdges = !value;
								foreach (Component component in components)
								{
									BaseComponent baseComponent = component.baseMeshComponent;
									ArrayList normalsBefore = baseComponent.normals;
									component.UpdateMesh();
									if (!value && normalsBefore != null)
									{
										baseComponent.ApplyNormals(normalsBefore);
										if (component == baseComponent)
										{
											baseComponent.UpdateVertexRenderNormals();
											baseComponent.changeFlags.geometryTransformed = true;
										}
									}
								}
								ComputeProfileData();
							}
							else
							{
								global::System.Windows.Forms.Application.Exit();
							}
						}
					}
				}
			}
		}
		public bool RenderInSoftEdges
		{
			get
			{
				// Follows the same procedure as RenderInSharpEdges: forward for instances,
				// snapshot normals when enabling, rebuild, restore, and roll back on a limit
				// failure. It uses renderInSoftEdges and soft edge messages instead.
				bool result;
				if (isInstance)
				{
					result = instanceSourceCharacterHolder.RenderInSoftEdges;
				}
				else
				{
					result = renderInSoftEdges;
				}
				return result;
			}
			set
			{
				if (isInstance)
				{
					instanceSourceCharacterHolder.RenderInSoftEdges = value;
				}
				else
				{
					if (renderInSoftEdges != value)
					{
						Hashtable normalsByComponent = null;
						if (value)
						{
							normalsByComponent = new Hashtable();
							foreach (Component component in components)
							{
								BaseComponent baseComponent = component.baseMeshComponent;
								ArrayList savedNormals = baseComponent.RetrieveNormals();
								normalsByComponent.Add(baseComponent, savedNormals);
							}
						}
						renderInSoftEdges = value;
						bool meshesBuilt = true;
						try
						{
							foreach (Component component in components)
							{
								BaseComponent baseComponent = component.baseMeshComponent;
								ArrayList normalsBefore = baseComponent.normals;
								component.UpdateMesh();
								if (!value && normalsBefore != null)
								{
									baseComponent.ApplyNormals(normalsBefore);
									if (component == baseComponent)
									{
										baseComponent.UpdateVertexRenderNormals();
										baseComponent.changeFlags.geometryTransformed = true;
									}
								}
							}
							ComputeProfileData();
						}
						catch (NumVerticesOutOfRangeException ex)
						{
							if (renderInSoftEdges)
							{
								MessageBox.Show("Failed to create the object's soft edge meshes.\r\nOne of the " + character.characterName + "'s meshes' resulting vertices number would be " + ex.numVertieces.ToString() + " which exceeds the limit of " + BaseComponent.maxNumberVertices.ToString() + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								meshesBuilt = false;
							}
							else
							{
								MessageBox.Show("An unexpected error occured and the program must be shut down.\r\nSorry for the inconvenience.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								global::System.Windows.Forms.Application.Exit();
							}
						}
						catch (NumFacesOutOfRangeException ex)
						{
							if (renderInSoftEdges)
							{
								MessageBox.Show("Failed to create the object's soft edge meshes.\r\nOne of the " + character.characterName + "'s meshes' resulting faces number would be " + ex.numFaces.ToString() + " which exceeds the limit of " + BaseComponent.maxNumberFaces.ToString() + ".", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								meshesBuilt = false;
							}
							else
							{
								MessageBox.Show("An unexpected error occured and the program must be shut down.\r\nSorry for the inconvenience.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								global::System.Windows.Forms.Application.Exit();
							}
						}
						catch
						{
							MessageBox.Show("An unexpected error occured and the program must be shut down.\r\nSorry for the inconvenience.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
							global::System.Windows.Forms.Application.Exit();
						}
						if (value)
						{
							foreach (Component component in components)
							{
								component.baseMeshComponent.normals = (ArrayList)normalsByComponent[component.baseMeshComponent];
								component.baseMeshComponent.normalsModified = false;
							}
						}
						if (!meshesBuilt)
						{
							if (value)
							{
								renderInSoftEdges = !value;
								foreach (Component component in components)
								{
									BaseComponent baseComponent = component.baseMeshComponent;
									ArrayList normalsBefore = baseComponent.normals;
									component.UpdateMesh();
									if (!value && normalsBefore != null)
									{
										baseComponent.ApplyNormals(normalsBefore);
										if (component == baseComponent)
										{
											baseComponent.UpdateVertexRenderNormals();
											baseComponent.changeFlags.geometryTransformed = true;
										}
									}
								}
								ComputeProfileData();
							}
							else
							{
								global::System.Windows.Forms.Application.Exit();
							}
						}
					}
				}
			}
		}
		public override bool updatePolyScrRectRequired
		{
			get
			{
				// True when the holder or any component has a transformed or visibility change
				// flag set, and otherwise the stored value. Assigning false therefore has no
				// effect while those flags remain set.
				bool result;
				if (changeFlags.transformed)
				{
					result = true;
				}
				else
				{
					if (changeFlags.visibilityChanged)
					{
						result = true;
					}
					else
					{
						foreach (Component component in components)
						{
							if (component.changeFlags.transformed)
							{
								result = true;
								return result;
							}
							if (component.changeFlags.visibilityChanged)
							{
								result = true;
								return result;
							}
						}
						result = updatePolyScrRectRequiredInternal;
					}
				}
				return result;
			}
			set
			{
				updatePolyScrRectRequiredInternal = value;
				// Only a non-instance being set to true propagates. Every holder in
				// modelDesigner.instanceCharacters whose source is this is marked too; false is
				// never propagated.
				if (!isInstance & value)
				{
					foreach (CharacterHolder characterHolder in modelDesigner.instanceCharacters)
					{
						if (characterHolder.instanceSourceCharacterHolder == this)
						{
							characterHolder.updatePolyScrRectRequired = true;
						}
					}
				}
			}
		}
		public string ObjectTypeString
		{
			get
			{
				// Any non-mesh object is "Spline". Among meshes, an instance is reported as
				// "Instance" even if it is a camera.
				string typeName = "";
				if (base.isMeshObject)
				{
					if (isInstance)
					{
						typeName = "Instance";
					}
					else
					{
						if (IsCameraObject)
						{
							typeName = "Camera";
						}
						else
						{
							typeName = "Standard";
						}
					}
				}
				else
				{
					typeName = "Spline";
				}
				return typeName;
			}
		}
		public ArrayList guidLines = new ArrayList();
		public Vector3[] boundingPoints = new Vector3[8];
		public Vector3[] boundingPointsSCR = new Vector3[8];
		public bool skinVisible = true;
		public Color specialColor = Color.Red;

		/// <summary>
		/// Four-vertex quad whose texture coordinates are filled in by the constructor.
		/// </summary>
		private CustomVertex.PositionColoredTextured[] backgroundImgVerts = new CustomVertex.PositionColoredTextured[4];
		/// <summary>
		/// Sets the edge rendering default from the main form's menu option and copies the static
		/// UV wrapping colours into this holder. It builds a white quad at z = 0 spanning -500 to
		/// 500 on both axes, mapping (-500, 500) to uv (0, 0) and (500, -500) to uv (1, 1), and
		/// creates changeFlags last.
		/// </summary>
		public CharacterHolder(ModelDesigner modelDesigner)
		{
			isBaseCharacterHolder = false;
			this.modelDesigner = modelDesigner;
			if (this.modelDesigner != null && this.modelDesigner.mainForm.mnuSharpEdgesOnOnNewObject.Checked)
			{
				// Writes the field directly, so the setter's mesh rebuild does not run during
				// construction.
				renderInSharpEdges = true;
			}
			UVWrapingLineColor = UVWrapingLineColorStatic;
			UVWrapingBgColor = UVWrapingBgColorStatic;
			UVWrapingSelectionColor = UVWrapingSelectionColorStatic;
			UVWrapingUnselectionColor = UVWrapingUnselectionColorStatic;
			UVWrpingGridColor = UVWrapingGridColorStatic;
			UVWrpingTileGridColor = UVWrapingTileGridColorStatic;
			UVWrpingTileGridColorNormal = UVWrapingTileGridColorNormalStatic;
			backgroundImgVerts = new CustomVertex.PositionColoredTextured[4];
			float size = 500f;
			this.backgroundImgVerts[0].Position = new Vector3(-size, size, 0f);
			this.backgroundImgVerts[0].Color = Color.White.ToArgb();
			this.backgroundImgVerts[0].Tu = 0f;
			this.backgroundImgVerts[0].Tv = 0f;
			this.backgroundImgVerts[1].Position = new Vector3(size, size, 0f);
			this.backgroundImgVerts[1].Color = Color.White.ToArgb();
			this.backgroundImgVerts[1].Tu = 1f;
			this.backgroundImgVerts[1].Tv = 0f;
			this.backgroundImgVerts[2].Position = new Vector3(-size, -size, 0f);
			this.backgroundImgVerts[2].Color = Color.White.ToArgb();
			this.backgroundImgVerts[2].Tu = 0f;
			this.backgroundImgVerts[2].Tv = 1f;
			this.backgroundImgVerts[3].Position = new Vector3(size, -size, 0f);
			this.backgroundImgVerts[3].Color = Color.White.ToArgb();
			this.backgroundImgVerts[3].Tu = 1f;
			this.backgroundImgVerts[3].Tv = 1f;
			changeFlags = new CharacterHolder.ChangeFlags(this);
		}
		/// <summary>
		/// The chained constructor applies every default first, then the character is attached.
		/// </summary>
		public CharacterHolder(ModelDesigner modelDesigner, Character character) : this(modelDesigner)
		{
			this.character = character;
		}
		/// <summary>
		/// Scans modelDesigner.AllCharacters on each call and returns a new list of the holders
		/// whose source is this one.
		/// </summary>
		public ArrayList GetAllInstances()
		{
			ArrayList instances = new ArrayList();
			foreach (CharacterHolder characterHolder in modelDesigner.AllCharacters)
			{
				if (characterHolder.instanceSourceCharacterHolder == this)
				{
					instances.Add(characterHolder);
				}
			}
			return instances;
		}
		public void UpdateInstanceMatrix(Matrix matDif, Matrix matOld, Matrix matNew)
		{
			// This overload also marks the instances' screen rectangles as stale.
			UpdateInstanceMatrix(matDif, matOld, matNew, true);
		}
		/// <summary>
		/// Applies the delta matDif to each instance's instanceBaseMatrix. The source is included
		/// in sourceAndInstances only for UpdateMirrorInstance, and its own matrix is not changed
		/// here.
		/// </summary>
		public void UpdateInstanceMatrix(Matrix matDif, Matrix matOld, Matrix matNew, bool updateInstancePolyScrRectRequiredState)
		{
			ArrayList allInstances = GetAllInstances();
			ArrayList sourceAndInstances = new ArrayList();
			sourceAndInstances.Add(this);
			foreach (object obj in allInstances)
			{
				CharacterHolder item = (CharacterHolder)obj;
				sourceAndInstances.Add(item);
			}
			ArrayList mirroredInstances = new ArrayList();
			Hashtable storedTransforms = new Hashtable();
			foreach (object obj2 in allInstances)
			{
				CharacterHolder characterHolder = (CharacterHolder)obj2;
				// Instance with a mirror source matrix. With matOld set to matDif and matNew to
				// identity, the base becomes Invert(S*R) * matDif * S * R * base. That result's
				// transform is stored for later, and the original base is put back.
				if (characterHolder.mirrorSourceMatrix != null)
				{
					mirroredInstances.Add(characterHolder);
					Matrix instanceBaseMatrix = characterHolder.instanceBaseMatrix;
					Matrix matrix = Matrix.Reflection(new Plane(characterHolder.mirrorPlanePos, characterHolder.mirrorPlaneNormal.v));
					matOld = matDif;
					matNew = Matrix.Identity;
					characterHolder.instanceBaseMatrix = Matrix.Invert(characterHolder.mirrorSourceMatrix.matrix * matrix) * Matrix.Invert(matNew) * matOld * characterHolder.mirrorSourceMatrix.matrix * matrix * characterHolder.instanceBaseMatrix;
					storedTransforms[characterHolder] = characterHolder.InstanceTransformMatrixWithoutScale;
					characterHolder.instanceBaseMatrix = instanceBaseMatrix;
				}
				else
				{
					// Instance with only a mirror plane. The plane is temporarily re-expressed in
					// the moved frame by base * Invert(matDif * base) and the moved transform is
					// stored. The plane and base are then restored, so the final matrix is set
					// after UpdateMirrorInstance.
					if (characterHolder.mirrorPlaneNormal != null)
					{
						mirroredInstances.Add(characterHolder);
						Vector3 v = characterHolder.mirrorPlaneNormal.v;
						Vector3 mirrorPlanePos = characterHolder.mirrorPlanePos;
						Matrix instanceBaseMatrix2 = characterHolder.instanceBaseMatrix;
						Matrix movedBaseMatrix = matDif * characterHolder.instanceBaseMatrix;
						characterHolder.mirrorPlaneNormal.v = Vector3.TransformNormal(characterHolder.mirrorPlaneNormal.v, characterHolder.instanceBaseMatrix * Matrix.Invert(movedBaseMatrix));
						characterHolder.mirrorPlanePos = Vector3.TransformCoordinate(characterHolder.mirrorPlanePos, characterHolder.instanceBaseMatrix * Matrix.Invert(movedBaseMatrix));
						characterHolder.instanceBaseMatrix = movedBaseMatrix;
						storedTransforms[characterHolder] = characterHolder.InstanceTransformMatrixWithoutScale;
						characterHolder.mirrorPlaneNormal.v = v;
						characterHolder.mirrorPlanePos = mirrorPlanePos;
						characterHolder.instanceBaseMatrix = instanceBaseMatrix2;
					}
					else
					{
						if (characterHolder.instanceFlipX || characterHolder.instanceFlipY || characterHolder.instanceFlipZ)
						{
							// Flipped instance. The rows for flipped axes are negated to unflip,
							// the delta is applied, and the rows are negated back. For example,
							// with flipX and row 1 of (-1,0,0), an identity matDif gives (1,0,0)
							// and then (-1,0,0) again, leaving it unchanged.
							Matrix unflippedBaseMatrix = characterHolder.instanceBaseMatrix;
							if (characterHolder.instanceFlipX)
							{
								unflippedBaseMatrix.M11 = -unflippedBaseMatrix.M11;
								unflippedBaseMatrix.M12 = -unflippedBaseMatrix.M12;
								unflippedBaseMatrix.M13 = -unflippedBaseMatrix.M13;
							}
							if (characterHolder.instanceFlipY)
							{
								unflippedBaseMatrix.M21 = -unflippedBaseMatrix.M21;
								unflippedBaseMatrix.M22 = -unflippedBaseMatrix.M22;
								unflippedBaseMatrix.M23 = -unflippedBaseMatrix.M23;
							}
							if (characterHolder.instanceFlipZ)
							{
								unflippedBaseMatrix.M31 = -unflippedBaseMatrix.M31;
								unflippedBaseMatrix.M32 = -unflippedBaseMatrix.M32;
								unflippedBaseMatrix.M33 = -unflippedBaseMatrix.M33;
							}
							Matrix movedFlippedMatrix = matDif * unflippedBaseMatrix;
							if (characterHolder.instanceFlipX)
							{
								movedFlippedMatrix.M11 = -movedFlippedMatrix.M11;
								movedFlippedMatrix.M12 = -movedFlippedMatrix.M12;
								movedFlippedMatrix.M13 = -movedFlippedMatrix.M13;
							}
							if (characterHolder.instanceFlipY)
							{
								movedFlippedMatrix.M21 = -movedFlippedMatrix.M21;
								movedFlippedMatrix.M22 = -movedFlippedMatrix.M22;
								movedFlippedMatrix.M23 = -movedFlippedMatrix.M23;
							}
							if (characterHolder.instanceFlipZ)
							{
								movedFlippedMatrix.M31 = -movedFlippedMatrix.M31;
								movedFlippedMatrix.M32 = -movedFlippedMatrix.M32;
								movedFlippedMatrix.M33 = -movedFlippedMatrix.M33;
							}
							characterHolder.instanceBaseMatrix = movedFlippedMatrix;
						}
						else
						{
							Matrix movedMatrix = matDif * characterHolder.instanceBaseMatrix;
							characterHolder.instanceBaseMatrix = movedMatrix;
						}
					}
				}
				// Every instance is marked as transformed, including mirrored ones whose matrix
				// was restored above.
				characterHolder.changeFlags.transformed = true;
			}
			modelDesigner.UpdateMirrorInstance(sourceAndInstances, false);
			// After UpdateMirrorInstance, each mirrored instance gets Invert(mirror matrix) *
			// stored transform. The mirror matrix is rebuilt from the current plane values.
			// Entries with no stored transform or no plane normal are skipped.
			foreach (object obj3 in mirroredInstances)
			{
				CharacterHolder mirroredHolder = (CharacterHolder)obj3;
				if (storedTransforms[mirroredHolder] != null && mirroredHolder.mirrorPlaneNormal != null)
				{
					Matrix storedTransform = (Matrix)storedTransforms[mirroredHolder];
					Matrix mirrorMatrix;
					if (mirroredHolder.mirrorSourceMatrix != null)
					{
						Matrix reflectionMatrix = Matrix.Reflection(new Plane(mirroredHolder.mirrorPlanePos, mirroredHolder.mirrorPlaneNormal.v));
						mirrorMatrix = mirroredHolder.mirrorSourceMatrix.matrix * reflectionMatrix;
					}
					else
					{
						mirrorMatrix = Matrix.Reflection(new Plane(mirroredHolder.mirrorPlanePos, mirroredHolder.mirrorPlaneNormal.v));
					}
					mirroredHolder.instanceBaseMatrix = Matrix.Invert(mirrorMatrix) * storedTransform;
				}
			}
			if (updateInstancePolyScrRectRequiredState)
			{
				UpdateInstancePolyScrRectRequiredState();
			}
		}
		/// <summary>
		/// Marks every present target's view as changed and every instance's screen rectangle as
		/// stale. The source holder itself is not marked here.
		/// </summary>
		public void UpdateInstancePolyScrRectRequiredState()
		{
			foreach (object obj in modelDesigner.graphicWindow.presentTargets)
			{
				AbstractGraphicWindow.PresentTarget presentTarget = (AbstractGraphicWindow.PresentTarget)obj;
				presentTarget.changeFlags.viewChanged = true;
			}
			foreach (object obj2 in GetAllInstances())
			{
				CharacterHolder characterHolder = (CharacterHolder)obj2;
				characterHolder.updatePolyScrRectRequired = true;
			}
		}

		public override void ComputeProfileData()
		{
			// Clears the pending-computation flag before running the base computation.
			computeProfileDataInWait = false;
			base.ComputeProfileData();
		}
	}
}
