/*
 * Runs the bake-maps tool. It tracks a target component A, chosen in a combo box from the current
 * character, and a source component B, which is A itself when the low/high "same" flag is set. On
 * Bake it checks that both are still present, picks a map title and extension from the panel's
 * mode flags, asks for a file and opens a modal progress form. Most settings are read live from
 * the control panel through properties, not stored here. The cached rayIntersectInfos grid is set
 * to null whenever A, B, the max ray value or a transform changes, so it gets built again.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class ComponentNormalMapOp : BaseModelingOperation
	{
		#region ComponentNormalMapOp members

		/// <summary>
		/// Backing field for ComponentA. After the setter runs, a non-null value is always a name
		/// present in cmbxComponentA, because an unlisted component is reset to null.
		/// </summary>
		private Component componentA;
		/// <summary>
		/// Returned by ComponentB only while the same-component flag is off.
		/// OnSameComponentFlagChanged clears it whenever that flag toggles.
		/// </summary>
		private Component componentBInternal;

		/// <summary>
		/// These panel-backed properties hold no state of their own. Each read goes to the control,
		/// so values always reflect the current UI.
		/// </summary>
		private ComboBox cmbxComponentA { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.cmbxComponentA; } }
		private CheckBox cbxPickB { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.cbxPickB; } }
		private Size mapSize { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.TextureMapSize; } }

		public Component ComponentA
		{
			get
			{
				return componentA;
			}
			set
			{
				rayIntersectInfos = null; // values are set to null to have the data calculated again in the render
																	// it attempts to access the data due to conditional check, that is checkinning to see if the value is null or not

				componentA = value;
				// The load-viewer checkbox follows whether a component was passed in, before the
				// name lookup below can reset componentA to null.
				modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.cbxLoadViewer.Enabled = (componentA != null);

				if (componentA != null)
				{
					// Exact, case-sensitive linear search of the combo items for the component's
					// name.
					int index = -1;
					for (int i = 0; i < cmbxComponentA.Items.Count; i++)
					{
						if (((string)cmbxComponentA.Items[i]) == componentA.Name)
						{
							index = i;
							break;
						}
					}
					if (index != -1)
					{
						// The index is assigned only when it differs, because assigning it raises
						// SelectedIndexChanged. The handler then finds component == componentA and
						// does not call this setter again.
						if (index != cmbxComponentA.SelectedIndex)
							cmbxComponentA.SelectedIndex = index;
					}
					else
					{
						// A name missing from the list clears both the combo selection and the
						// field. Setting -1 also raises SelectedIndexChanged, which ignores
						// negative indexes.
						cmbxComponentA.SelectedIndex = -1;
						componentA = null;
					}
				}
				else
				{
					cmbxComponentA.SelectedIndex = -1;
				}
			}
		}

		public Component ComponentB
		{
			get
			{
				// With the same-component flag on, A serves as both target and source, whatever
				// componentBInternal holds.
				if (LowHighComponentTheSame)
					return componentA;
				else
					return componentBInternal;
			}
			set
			{
				rayIntersectInfos = null; // values are set to null to have the the data calculated again in the render
																	// it attempts to access the data due to conditional check, that is checkinning to see if the value is null or not

				componentBInternal = value;
				if (value != null)
				{
					// Shows the owning character's name and the component's name in the read-only
					// B fields; null empties both.
					modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.txtCharacterBName.Text = value.characterHolder.name;
					modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.txtComponentBName.Text = value.Name;
				}
				else
				{
					modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.txtCharacterBName.Text = string.Empty;
					modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.txtComponentBName.Text = string.Empty;
				}
			}
		}

		public bool PickingB
		{
			set
			{
				// No backing field: the checkbox itself is the picking-B state.
				cbxPickB.Checked = value;
			}

			get
			{
				return cbxPickB.Checked;
			}
		}

		private Control AORenderControl { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.AORenderControl; } }
		private bool vertexColorMap { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.VertexColorMap; } }
		public bool shadowMap { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.ShadowMap; } }
		private bool ambientOcclMap { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.AOMap; } }
		private bool diffuseMap { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.DiffuseMap; } }
		private bool displacementMap { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.DisplacementMap; } }
		private bool objectSpaceMap { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.ObjectSpace; } }
		private bool normalMapMode { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.NormalMap; } }
		private bool LowHighComponentTheSame { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.LowHighComponentTheSame; } }
		private float maxRay { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.MaxRay; }
			set { modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.MaxRay = value;} }
		private Color backColor
		{
			get
			{
				// Keeps the panel colour's RGB but forces alpha to 0, so the background is fully
				// transparent.
				return Color.FromArgb(0,modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.MapBackColor);
			}
		}
		public bool Bleed { get { return modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.Bleed; } }
		private int numProcessors { get { return AbstractGraphicWindow.numCores; } }

		private int maxCell = 50;
		private int aoRenderSize = 32;
		private int aoGeoSphereSegment = 2;

		// Contants precalculated
		private float cosFOV = (float)Math.Cos(1.0576695267085636);
		private float removableLight = 0.6f;
		#endregion

		/// <summary>
		/// Passes the normal-map checkbox and control to the base operation, then subscribes to the
		/// combo, the Bake button and the panel's same-flag, max-ray and load-viewer events.
		/// </summary>
		public ComponentNormalMapOp(ModelDesigner modelDesigner) : base (modelDesigner, modelDesigner.mainForm.componentModControl.cbxNormalMap, modelDesigner.mainForm.componentModControl.componentNormalMapCtrl)
		{
			this.helpKeyString = "Topics\\Modeling\\Component Section\\Bake maps.htm";
			this.gbxSettings = this.modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.gbxMain;
			this.allowSelectAtPointOnly = true;
			this.constraintObjectSelectionToOneOnAtivated = true;
			cmbxComponentA.SelectedIndexChanged += new EventHandler(cmbxComponentA_SelectedIndexChanged);
			this.modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.btnBake.Click += new EventHandler(cbxBake_Click);

			modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.onSameComponentFlagChanged += new ComponentNormalMapCtrl.OnSameComponentFlagChanged(OnSameComponentFlagChanged);
			modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.onMaxRayValueAltered += new ComponentNormalMapCtrl.OnMaxRayValueAltered(OnMaxRayValueAltered);
			modelDesigner.mainForm.componentModControl.componentNormalMapCtrl.loadViewer += new ComponentNormalMapCtrl.LoadViewer(LoadViewer);
		}

		private void OnSameComponentFlagChanged()
		{
			// Dropping B when the flag toggles avoids keeping a source chosen under the other
			// mode.
			ComponentB = null;
		}

		private void OnMaxRayValueAltered()
		{
			// A different ray length makes cached intersections stale, so they are dropped for a
			// rebuild.
			rayIntersectInfos = null;
		}

		private void LoadViewer()
		{
			LoadViewer(null);
		}

		/// <summary>
		/// Copies component A's material textures into [x, y] pixel grids, builds A's mesh, and
		/// shows it in a modal BumpMapViewer with the optional map file. Afterward, the mesh is
		/// always refreshed and a selection change is flagged, whether or not the viewer opened.
		/// </summary>
		private void LoadViewer(string mapFile)
		{
			if (componentA != null)
			{
				ExtendedMaterial[] materials = componentA.frame.MeshContainer.GetMaterials();

				// Copy the texture file names and materials because GetMesh() sometimes will clone the component and its material if the component
				// animates the second time it is accessed. Some componenst do animate on the first access because AP excites from the enxt
				// attempt to accesss the mesh because operation sometimes do more than one pass which accesses the mesh again in the next pass.
				ArrayList skinMaterialSet = componentA.skinMaterialsUsed;
				// One slot per material. A slot stays null when its material has no skin material,
				// texture bundle or first texture, or when reading it throws.
				int[][,] textures = new int[materials.Length][,];
				for (int ii = 0; ii < materials.Length; ii++)
				{
					try
					{
						// Skin materials are matched to mesh materials by position. An index past
						// the list's end throws and is swallowed by the empty catch.
						SkinMaterial sm = (SkinMaterial)skinMaterialSet[ii];

						if ((sm != null) && (sm.textureBundle != null))
						{
							SlimDX.Direct3D9.Texture bt = (SlimDX.Direct3D9.Texture)sm.textureBundle.textures[0];

							if (bt != null)
							{
								Surface surface = bt.GetSurfaceLevel(0);
								int[] pixels = My3DUtil.GetColorIntArrayFromTexture(bt);
								int width = surface.Description.Width;
								int height = surface.Description.Height;
								int[,] pixels2D = new int[width, height];
								for (int jj = 0; jj < width; jj++)
								{
									for (int kk = 0; kk < height; kk++)
									{
										// The flat array is row-major. With width 4, pixel (x=1,
										// y=2) comes from pixels[2*4+1] = pixels[9].
										pixels2D[jj, kk] = pixels[kk * surface.Description.Width + jj];
									}
								}
								bt.UnlockRectangle(0);
								surface.Dispose();
								textures[ii] = pixels2D;
							}
						}
					}
					catch
					{
					}
				}

				// The flag is raised only around BuildMesh and profile computation. It is lowered
				// again even when BuildMesh throws, because the catch does not rethrow.
				componentA.fetchingMesh = true;
				int[] vertMemberArray = null;

				Mesh dxMesh = null;

				try
				{
					dxMesh = componentA.BuildMesh(graphicWindow, out vertMemberArray);
					componentA.characterHolder.ComputeProfileData();
				}
				catch (Exception er)
				{
					// Debug builds show the full exception with stack trace; otherwise only the
					// message is shown.
					if (AbstractGraphicWindow.DebugingStatic)
					{
						MessageBox.Show(er.ToString());
					}
					else
					{
						MessageBox.Show(er.Message);
					}
				}
				componentA.fetchingMesh = false;

				// The viewer opens only when the mesh and vertex map were both produced. A failed
				// build skips it, but the mesh update below still runs.
				if ((dxMesh != null) && (vertMemberArray != null) && (materials != null))
				{
					for (int jj = 0; jj < materials.Length; jj++)
					{
						// Texture file names are cleared so the viewer works from the pixel grids
						// passed in, not from files.
						materials[jj].TextureFileName = null;
					}
					BumpMapViewer frm = new BumpMapViewer(dxMesh, vertMemberArray, materials, textures, mapFile, graphicWindow);
					modelDesigner.graphicWindow.ShowDialog(frm);
				}
				componentA.UpdateMesh();
				componentA.characterHolder.ComputeProfileData();

				modelDesigner.changeFlags.selectionChanged = true;
			}
		}

		private void OnMapCreated()
		{
		}

		#region Bake Maps
		/// <summary>
		/// Bake button handler. It revalidates A against the current character's components and B
		/// against the mesh-spline characters, then either starts a bake or clears whichever
		/// component failed the check.
		/// </summary>
		private void cbxBake_Click(object sender, EventArgs e)
		{
			numMissedPixels = 0;
			mapCreated = false;
			Component projectToComponentTemp = null;
			Component projectComponentTemp = null;
			// A counts as valid only if the same instance, compared by reference, is still in the
			// current character's component list.
			if (componentA != null)
			{
				foreach (object obj in modelDesigner.characterCurrent.components)
				{
					if (((Component)obj) == componentA)
					{
						projectToComponentTemp = componentA;
						break;
					}
				}
			}
			// Only B's own character holder is searched. The outer loop breaks after that holder
			// whether or not B was found in it.
			if (ComponentB != null)
			{
				foreach (CharacterHolder cc in modelDesigner.meshSplineCharacters)
				{
					if (cc == ComponentB.characterHolder)
					{
						foreach (object obj in cc.components)
						{
							if (((Component)obj) == ComponentB)
							{
								projectComponentTemp = ComponentB;
								break;
							}
						}
						break;
					}
				}
			}

			#region Check if there is a componentA and if there is a complementB
			// the program must make sure that there is also a second component, or at least the two possible components are the same the
			// user wants to bake the componentA with
			if ((projectToComponentTemp != null) && (projectComponentTemp != null))
			{
				// excute a pre-calculated polygon vertex ID
				// first loop is polygons and the second is the vertices of the polygon
				Int32 tempPolyVertexIDs = 20000;
				Int32 numPolys = 0;
				foreach (Polygon poly in projectComponentTemp.ar_Polys)
				{
					numPolys += BasePolygon.NumPolyVertexs_XXX(poly) - 2;
				}

				bool allowProjectMapOps;
				if (graphicWindow.Debuging)
				{
					allowProjectMapOps = true;
				}
				else
				{
					allowProjectMapOps = graphicWindow.floor.CheckCharacterStates(AbstractGraphicWindow.ProdName, AbstractGraphicWindow.Version);
				}

				string ext = ".bmp";
				string titleName = "Normal_Map_TS";
				// The if/else order sets the priority: displacement, vertex colour, AO, shadow,
				// diffuse, object-space normal. With no flag set, the tangent-space normal title
				// stays.
				if (displacementMap)
				{
					titleName = "Displacement_Map";
					BumpMapOptions bns = new BumpMapOptions(graphicWindow);
					// Cancelling the options dialog aborts the bake before the save dialog.
					// Declining BMP switches the extension to .dds.
					if (DialogResult.OK != modelDesigner.graphicWindow.ShowDialog(bns))
					{
						return;
					}
					else
					{
						if (!bns.Bmp)
						{
							ext = ".dds";
						}
					}
				}
				else if (vertexColorMap)
				{
					titleName = "Vertex_Color_Map";
				}
				else if (ambientOcclMap)
				{
					titleName = "AO_Map";
				}
				else if (shadowMap)
				{
					titleName = "Shadow_Map";
				}
				else if (diffuseMap)
				{
					titleName = "Diffuse_Map";
				}
				else if (objectSpaceMap)
				{
					titleName = "Normal_Map_OS";
				}

				// With ext ".bmp", the filter built here is ".bmp files (*.bmp)|*.bmp".
				MySaveFileDialog dialog = new MySaveFileDialog(titleName, graphicWindow, null, true,
					AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Sample Textures", ext + " files (*" + ext + ")|*" + ext, 0, false);

				fileName = null;
				// fileName stays null on cancel, so the progress form below is skipped. The 3D
				// view is refreshed in either case.
				if (dialog.ShowMyDialog() == DialogResult.OK)
				{
					fileName = AnimationStorer.CorrectFileName(dialog.FileName, ext);
				}
				graphicWindow.Refresh3DEvironment();

				if (fileName != null)
				{
					// The DDS flag, the progress counter and the progress form are set up before
					// the modal form opens. ShowDialog blocks until the form closes.
					this.ddsFormat = (ext == ".dds");
					this.dataInitializingProgress = 0;
					this.processForm = new BodyPaintWaitFormDerived(this, modelDesigner.graphicWindow);
					modelDesigner.graphicWindow.ShowDialog(processForm);
				}
			}
			else
			{
				// Each invalid side is cleared on its own. A still-valid A or B is kept for the
				// next attempt.
				if (projectToComponentTemp == null)
				{
					ComponentA = null;
				}
				if (projectComponentTemp == null)
				{
					ComponentB = null;
				}
			}
			#endregion
		}

		/// <summary>
		/// Per-bake state. fileName and ddsFormat come from the save dialog;
		/// dataInitializingProgress starts at 0 for the progress form; numMissedPixels and
		/// mapCreated are reset at each Bake click.
		/// </summary>
		private BodyPaintWaitFormDerived processForm;
		public float dataInitializingProgress;
		private string fileName;
		private bool ddsFormat;
		private int numMissedPixels;
		private bool mapCreated;
		/// <summary>
		/// Cached per-pixel intersection results. They are set to null by the ComponentA/ComponentB
		/// setters, OnMaxRayValueAltered, OnItemTransformed and Exit.
		/// </summary>
		private RayIntersectInfo[,] rayIntersectInfos;
		/// <summary>
		/// AO renderer and light direction/weight lists. They are released in Exit and after each
		/// DoAction.
		/// </summary>
		private AORenderer aoRenderer;
		private ArrayList aoRays;
		private ArrayList aoEyePts;
		private ArrayList aoEyeLookAtPts;
		private ArrayList aoEyeUps;
		private ArrayList lightDirs;
		private ArrayList lightWeights;
		private float totalLightWeight;
		private int count;

		private bool debug;
		private bool operationActing;

		/// <summary>
		/// Clear empties the combo and both components before BuildList refills it from the current
		/// character.
		/// </summary>
		public override void Begin()
		{
			this.operationActing = false;
			Clear();
			BuildList(false);
			base.Begin();
		}

		/// <summary>
		/// BuildList(true) leaves the combo empty. The AO renderer is disposed here so no device
		/// resource outlives the operation.
		/// </summary>
		public override void Exit()
		{
			BuildList(true);
			Clear();
			cbxPickB.Checked = false;
			rayIntersectInfos = null;
			if (aoRenderer != null)
			{
				aoRenderer.Dispose();
				aoRenderer = null;
			}
			lightDirs = null;
			lightWeights = null;

			base.Exit();
		}

		public override void OnCharacterChanged()
		{
			Clear();
			BuildList(false);
			base.OnCharacterChanged();
		}

		public override void OnUndoRedo()
		{
			Clear();
			BuildList(false);
			base.OnUndoRedo();
		}

		public override void OnComponentVisibleChanged()
		{
			// The combo is rebuilt unless the names of enabled components already match its items.
			// For example, enabled "Arm","Leg" against items "Arm","Leg" skips the rebuild.
			bool rebuild = true;
			ArrayList components = new ArrayList();
			if (modelDesigner.characterCurrent!=null)
			{
				foreach(Component component in modelDesigner.characterCurrent.components)
				{
					if (!component.Disabled)
						components.Add(component.Name);
				}
			}
			// Equal counts plus every enabled name found (trimmed) means no rebuild. With zero
			// enabled components, it always rebuilds.
			if ((components.Count!=0)&&(cmbxComponentA.Items.Count==components.Count))
			{
				rebuild = false;
				foreach(string name in components)
				{
					bool found = false;
					foreach(string name1 in cmbxComponentA.Items)
					{
						if (name.Trim()==name1.Trim())
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						rebuild = true;
						break;
					}
				}
			}
			
			if (rebuild)
				BuildList(false);
			base.OnComponentVisibleChanged();
		}

		public override void OnItemTransformed()
		{
			rayIntersectInfos = null;
			base.OnItemTransformed();
		}

		private void cmbxComponentA_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbxComponentA.SelectedIndex > -1)
			{
				string name = ((string)cmbxComponentA.Items[cmbxComponentA.SelectedIndex]);
				if (modelDesigner.characterCurrent != null)
				{
					// Undo keys are created only while the combo has focus. Index changes made by
					// ComponentA's setter while focus is elsewhere therefore add none.
					if (cmbxComponentA.ContainsFocus)
						modelDesigner.undoRedoManager.CreateComponentSelectionKey();

					Component component = null;
					foreach (Component comp in modelDesigner.characterCurrent.components)
					{
						if (comp.Name == name)
						{
							component = comp;
							break;
						}
					}

					// A listed name with no matching component empties the list and resets A to
					// null.
					if (component == null)
					{
						BuildList(true);
					}
					// Makes the chosen component the only selected one in the character.
					if (component != null)
					{
						foreach (object obj in modelDesigner.characterCurrent.components)
							((Component)obj).Selected = false;
						component.Selected = true;
					}

					// The comparison keeps the setter from running again when it was the setter
					// that changed the index.
					if (component != componentA)
						ComponentA = component;
				}
			}
		}

		/// <summary>
		/// Always empties the combo and sets A to null first. With clearList false, it then lists
		/// sorted names of enabled components that have at least one polygon whose hidden flag is
		/// false.
		/// </summary>
		private void BuildList(bool clearList)
		{
			// first make sure the vars are cleared
			cmbxComponentA.Items.Clear();
			cmbxComponentA.Text = string.Empty;
			ComponentA = null;

			// and do not allow the build if the clear flag is true
			if (!clearList)
			{
				// Only include the texturable items
				if (modelDesigner.characterCurrent != null)
				{
					ArrayList a = new ArrayList();					
					foreach (Component component in modelDesigner.characterCurrent.components)
					{
						if (!(component).Disabled)
						{
							// The flag is set true once a non-hidden polygon is found; only such
							// components are listed.
							bool isEmpty = false;
							foreach (BasePolygon poly in component.ar_Polys)
							{
								if (!((Polygon)poly).hidden)
								{
									isEmpty = true;
									break;
								}
							}
							if (isEmpty)	a.Add(component.Name);
						}
					}

					if (a.Count > 1)
					{
						a.Sort();
					}

					foreach (string s in a)
					{
						cmbxComponentA.Items.Add(s);
					}
				}
			}
		}

		/// <summary>
		/// Unlike BuildList, this also drops B and the AO ray list, and it does not refill the
		/// combo.
		/// </summary>
		private void Clear()
		{
			cmbxComponentA.Items.Clear();
			cmbxComponentA.Text = string.Empty;
			ComponentA = null;
			ComponentB = null;
			aoRays = null;
		}

		public override bool CanPerformMouseUpSelectionClearAction
		{
			get
			{
				// Blocks mouse-up selection clearing while DoAction is running.
				return !operationActing;
			}
		}

		/// <summary>
		/// Clears in two steps. If picking B is on, only that is turned off. A later call clears A
		/// and B. Returns whether anything changed.
		/// </summary>
		public override bool ClearHoldingData()
		{
			bool cleared = false;
			if (PickingB)
			{
				PickingB = false;
				cleared = true;
			}
			else
			{
				if ((componentA != null) || (ComponentB != null))
				{
					ComponentA = null;
					ComponentB = null;
					cleared = true;
				}
			}

			return cleared;
		}

		public override void OnSelectionCleared()
		{
			ComponentA = null;
			ComponentB = null;
			base.OnSelectionCleared();
		}

		private bool ComponentTextured(Component component)
		{
			bool ret = false;
			// Textured if either the position-normal-textured or the coloured variant of the
			// vertex array exists.
			if (((MeshContainerDerived)(object)component.frame.MeshContainer).vertsPositionNormalTextured != null)	ret = true;
			if (((MeshContainerDerived)(object)component.frame.MeshContainer).vertsPositionNormalColoredTextured != null)	ret = true;

			return ret;
		}

		/// <summary>
		/// Derives the tangent (U) from the triangle's edge and UV deltas, orthogonalises it
		/// against the pixel normal, and returns the inverse of the U, -V, N basis. It returns
		/// identity when the UV mapping is degenerate or the inverse is not finite.
		/// </summary>
		private Matrix CreateTextureSpaceMatrix(Vector3 pixelNormal, Component.FaceNormalInfo faceNormalInfo)
		{
			Matrix ret = Matrix.Identity;
			
			Vector3 vPos1 = faceNormalInfo.vPos1; Vector3 vPos2 = faceNormalInfo.vPos2; Vector3 vPos3 = faceNormalInfo.vPos3;
			float u1 = faceNormalInfo.u1; float u2 = faceNormalInfo.u2; float u3 = faceNormalInfo.u3;
			float v1 = faceNormalInfo.v1; float v2 = faceNormalInfo.v2; float v3 = faceNormalInfo.v3;
      // Standard UV-gradient solve. For UVs (0,0),(1,0),(0,1) on positions
      // (0,0,0),(1,0,0),(0,1,0), the denominator is 1, giving U=(1,0,0), and V's denominator is
      // -1, giving V=(0,1,0).
      Vector3 _U = ((((v3 - v1) * (vPos2 - vPos1)) - ((v2 - v1) * (vPos3 - vPos1))) * (1.0f / (((u2 - u1) * (v3 - v1)) - ((v2 - v1) * (u3 - u1)))));
			Vector3 _V = ((((u3 - u1) * (vPos2 - vPos1)) - ((u2 - u1) * (vPos3 - vPos1))) * (1.0f / (((v2 - v1) * (u3 - u1)) - ((u2 - u1) * (v3 - v1)))));
			// Collinear or repeated UVs make a denominator zero, giving infinity or NaN, and the
			// identity matrix is returned.
			if ((!float.IsInfinity(_U.X)) && (!float.IsNaN(_U.X)) && (!float.IsInfinity(_U.Y)) && (!float.IsNaN(_U.Y)) && (!float.IsInfinity(_U.Z)) && (!float.IsNaN(_U.Z))
				&& (!float.IsInfinity(_V.X)) && (!float.IsNaN(_V.X)) && (!float.IsInfinity(_V.Y)) && (!float.IsNaN(_V.Y)) && (!float.IsInfinity(_V.Z)) && (!float.IsNaN(_V.Z)))
			{
				// The UV-derived V is only used in the finiteness check. V and U are then rebuilt
				// from N and U by cross products, so both end up perpendicular to N. With
				// N=(0,0,1) and U=(1,0,0), V=(0,1,0) and U stays (1,0,0).
				Vector3 _N = pixelNormal;

				// Cross normals to make TBN base
				_V = Vector3.Cross(_N, _U);
				_U = Vector3.Cross(_V, _N);

				// Normalize
				_U = My3DUtil.NormalizeVector3(_U);
				_V = My3DUtil.NormalizeVector3(_V);
				_N = My3DUtil.NormalizeVector3(_N);

				// Reverse V from World space to Texture space
				_V = -_V;

				// Make TBN Inverse Matrix
				// Use "managed code version" - because SlimDX has transpose them.
				Matrix _TbnInvMatrix = Matrix.Identity;
				_TbnInvMatrix.M11 = _U.X; _TbnInvMatrix.M12 = _U.Y; _TbnInvMatrix.M13 = _U.Z;
				_TbnInvMatrix.M21 = _V.X; _TbnInvMatrix.M22 = _V.Y; _TbnInvMatrix.M23 = _V.Z;
				_TbnInvMatrix.M31 = _N.X; _TbnInvMatrix.M32 = _N.Y; _TbnInvMatrix.M33 = _N.Z;

				// The basis is stored as rows; any non-finite entry in its inverse leaves ret as
				// identity.
				_TbnInvMatrix = Matrix.Invert(_TbnInvMatrix);

				if ((!float.IsInfinity(_TbnInvMatrix.M11)) && (!float.IsNaN(_TbnInvMatrix.M11)) && (!float.IsInfinity(_TbnInvMatrix.M12)) && (!float.IsNaN(_TbnInvMatrix.M12)) && (!float.IsInfinity(_TbnInvMatrix.M13)) && (!float.IsNaN(_TbnInvMatrix.M13)) && (!float.IsInfinity(_TbnInvMatrix.M14)) && (!float.IsNaN(_TbnInvMatrix.M14))
					&& (!float.IsInfinity(_TbnInvMatrix.M21)) && (!float.IsNaN(_TbnInvMatrix.M21)) && (!float.IsInfinity(_TbnInvMatrix.M22)) && (!float.IsNaN(_TbnInvMatrix.M22)) && (!float.IsInfinity(_TbnInvMatrix.M23)) && (!float.IsNaN(_TbnInvMatrix.M23)) && (!float.IsInfinity(_TbnInvMatrix.M24)) && (!float.IsNaN(_TbnInvMatrix.M24))
					&& (!float.IsInfinity(_TbnInvMatrix.M31)) && (!float.IsNaN(_TbnInvMatrix.M31)) && (!float.IsInfinity(_TbnInvMatrix.M32)) && (!float.IsNaN(_TbnInvMatrix.M32)) && (!float.IsInfinity(_TbnInvMatrix.M33)) && (!float.IsNaN(_TbnInvMatrix.M33)) && (!float.IsInfinity(_TbnInvMatrix.M34)) && (!float.IsNaN(_TbnInvMatrix.M34)) 
					&& (!float.IsInfinity(_TbnInvMatrix.M41)) && (!float.IsNaN(_TbnInvMatrix.M41)) && (!float.IsInfinity(_TbnInvMatrix.M42)) && (!float.IsNaN(_TbnInvMatrix.M42)) && (!float.IsInfinity(_TbnInvMatrix.M43)) && (!float.IsNaN(_TbnInvMatrix.M43)) && (!float.IsInfinity(_TbnInvMatrix.M44)) && (!float.IsNaN(_TbnInvMatrix.M44)))
				{
					ret = _TbnInvMatrix;
				}
			}
			return ret;
		}

		/// <summary>
		/// Same basis construction, but the tangent comes from the caller. Non-finite tangent or
		/// bitangent values are zeroed, and a non-finite normal returns identity.
		/// </summary>
		private Matrix CreateTextureSpaceMatrix(Vector3 pixelNormal, Vector3 pixelTextureTangent, Vector3 pixelTextrueBitangent)
		{
			Matrix ret = Matrix.Identity;
			Vector3 _N = pixelNormal;
			Vector3 _U = pixelTextureTangent;
			Vector3 _V = pixelTextrueBitangent;

			if ((!float.IsInfinity(_N.X)) && (!float.IsNaN(_N.X)) && (!float.IsInfinity(_N.Y)) && (!float.IsNaN(_N.Y)) && (!float.IsInfinity(_N.Z)) && (!float.IsNaN(_N.Z)))
			{
				if ((float.IsInfinity(_U.X)) || (float.IsNaN(_U.X)) || (float.IsInfinity(_U.Y)) || (float.IsNaN(_U.Y)) || (float.IsInfinity(_U.Z)) || (float.IsNaN(_U.Z)))
				{
					_U = Vector3.Zero;	// sometimes the tangent and bitanget are nulled to recalculate again, but they are not able to be calculated, becaue of some weidness with the texture coordinates
															// so for the time these two are zeroed. This seems be rare, and especially in conjunction with the relief maps, it does not effect the bake-map
															// calculations, since the relief map does not need to rely on textures to exist, at least not in the current processing
				}

				if ((float.IsInfinity(_V.X)) || (float.IsNaN(_V.X)) || (float.IsInfinity(_V.Y)) || (float.IsNaN(_V.Y)) || (float.IsInfinity(_V.Z)) || (float.IsNaN(_V.Z)))
				{
					_V = Vector3.Zero;	// sometimes the tangent and bitanget are nulled to recalculate again, but they are not able to be calculated, becaue of some weidness with the texture coordinates
															// so for the time these two are zeroed. This seems be rare, and especially in conjunction with the relief maps, it does not effect the bake-map
															// calculations, since the relief map does not need to rely on textures to exist, at least not in the current processing
				}

				// The passed bitangent is replaced here, so only N and U shape the result.
				_V = Vector3.Cross(_N, _U);
				_U = Vector3.Cross(_V, _N);

				_U = My3DUtil.NormalizeVector3(_U);
				_V = My3DUtil.NormalizeVector3(_V);
				_N = My3DUtil.NormalizeVector3(_N);

				_V = -_V;

				Matrix _TbnInvMatrix = Matrix.Identity;
				_TbnInvMatrix.M11 = _U.X; _TbnInvMatrix.M12 = _U.Y; _TbnInvMatrix.M13 = _U.Z;
				_TbnInvMatrix.M21 = _V.X; _TbnInvMatrix.M22 = _V.Y; _TbnInvMatrix.M23 = _V.Z;
				_TbnInvMatrix.M31 = _N.X; _TbnInvMatrix.M32 = _N.Y; _TbnInvMatrix.M33 = _N.Z;

				_TbnInvMatrix = Matrix.Invert(_TbnInvMatrix);

				if ((!float.IsInfinity(_TbnInvMatrix.M11)) && (!float.IsNaN(_TbnInvMatrix.M11)) && (!float.IsInfinity(_TbnInvMatrix.M12)) && (!float.IsNaN(_TbnInvMatrix.M12)) && (!float.IsInfinity(_TbnInvMatrix.M13)) && (!float.IsNaN(_TbnInvMatrix.M13)) && (!float.IsInfinity(_TbnInvMatrix.M14)) && (!float.IsNaN(_TbnInvMatrix.M14))
					&& (!float.IsInfinity(_TbnInvMatrix.M21)) && (!float.IsNaN(_TbnInvMatrix.M21)) && (!float.IsInfinity(_TbnInvMatrix.M22)) && (!float.IsNaN(_TbnInvMatrix.M22)) && (!float.IsInfinity(_TbnInvMatrix.M23)) && (!float.IsNaN(_TbnInvMatrix.M23)) && (!float.IsInfinity(_TbnInvMatrix.M24)) && (!float.IsNaN(_TbnInvMatrix.M24))
					&& (!float.IsInfinity(_TbnInvMatrix.M31)) && (!float.IsNaN(_TbnInvMatrix.M31)) && (!float.IsInfinity(_TbnInvMatrix.M32)) && (!float.IsNaN(_TbnInvMatrix.M32)) && (!float.IsInfinity(_TbnInvMatrix.M33)) && (!float.IsNaN(_TbnInvMatrix.M33)) && (!float.IsInfinity(_TbnInvMatrix.M34)) && (!float.IsNaN(_TbnInvMatrix.M34))
					&& (!float.IsInfinity(_TbnInvMatrix.M41)) && (!float.IsNaN(_TbnInvMatrix.M41)) && (!float.IsInfinity(_TbnInvMatrix.M42)) && (!float.IsNaN(_TbnInvMatrix.M42)) && (!float.IsInfinity(_TbnInvMatrix.M43)) && (!float.IsNaN(_TbnInvMatrix.M43)) && (!float.IsInfinity(_TbnInvMatrix.M44)) && (!float.IsNaN(_TbnInvMatrix.M44)))
				{
					ret = _TbnInvMatrix;
				}
			}
			return ret;
		}

		#endregion

		private ArrayList Verts = new ArrayList();
		private ArrayList Ns = new ArrayList();
		private ArrayList Ts = new ArrayList();
		private ArrayList Bs = new ArrayList();
		private ArrayList Norms = new ArrayList();	// Collect normals inside of stitch edges

		// Method for real execution

		private void DoAction()
		{
			// The flag is held true during DoActionCore so CanPerformMouseUpSelectionClearAction
			// refuses selection clears meanwhile.
			this.operationActing = true;

			DoActionCore();

			this.operationActing = false;

			// When body-paint data setup was quit, the missed-pixel count is reset to 0.
			if (componentA.characterHolder.quitingBodyPaintDataSetup)
			{
				numMissedPixels = 0;
			}
			// AO and light data are rebuilt on each bake, so they are released right after it.
			if (aoRenderer != null)
			{
				aoRenderer.Dispose();
				aoRenderer = null;
			}
			lightDirs = null;
			lightWeights = null;

			// Closing the progress form ends the modal ShowDialog started in cbxBake_Click.
			if (processForm != null) processForm.CloseForm();
		}

		private static bool UseOneAORay = false;
	}
}
