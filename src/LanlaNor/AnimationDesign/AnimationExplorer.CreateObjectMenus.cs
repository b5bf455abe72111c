/*
 * Menu handlers for the animation explorer's character tree. Billboard, water, sky, flag, terrain,
 * light, camera and spline characters are created only under a selected group node: each handler
 * reads the selected node, calls the matching Create... method and, on success, rebuilds the type
 * and character tree around the new item. Effect and shape items are passed whole to
 * CreateEffectObject and CreateShape, and shape skins go only to character nodes that already have
 * children. Two small nested classes classify copy requests by which names are set, and
 * engage-tree nodes by depth. When the form closes, the selected paths of the character, animation
 * and engage-animation trees are copied into the form's ...TextSave fields.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using D3D = SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationExplorer : LanlaNor.FrontOperationForm
	{
		/// <summary>
		/// Describes what a copy operation covers; the three properties below decide its scope from
		/// which name fields are filled, with characterID of -1 meaning no character is chosen.
		/// </summary>
		private class AnimationCopyInfo
		{ 
			/// <summary>
			/// -1 is the unset marker; while it holds, all three Copy... properties return false
			/// whatever the names are.
			/// </summary>
			public int characterID = -1; 
			public string characterType;
			public string typeName;
			public string groupName;
			public string animationName;
			/// <summary>
			/// True when only the type is named, e.g. characterID 3, typeName "T", groupName and
			/// animationName null. characterType is not consulted by any of the three checks.
			/// </summary>
			public bool CopyWholeType
			{ 
				get
				{ 
					if (characterID != -1 && typeName != null && groupName == null && animationName == null)
						return true; 
					return false; 
				}
			}
			/// <summary>
			/// True when type and group are named but no animation; an animationName set while
			/// groupName is null matches none of the three properties.
			/// </summary>
			public bool CopyWholeGroup
			{ 
				get 
				{ 
					if (characterID != -1 && typeName != null && groupName != null && animationName == null) 
						return true; 
					return false;
				}
			}
			/// <summary>
			/// True only when all three names are set; since the three properties differ on which
			/// of groupName and animationName are null, at most one of them is true for any state.
			/// </summary>
			public bool CopySingleAnimation
			{ 
				get
				{ 
					if (characterID != -1 && typeName != null && groupName != null && animationName != null) 
						return true; 
					return false;
				}
			}
		}

		/// <summary>
		/// Classifies a node of the engage-animation tree by depth: a root node is flagged
		/// isGroupNode, a child of a root isAnimationNode, and a grandchild isCharacterNode; any
		/// deeper node gets none of the three flags.
		/// </summary>
		private class TVENodeAttribute
		{ 
			public TreeNode node;
			public bool isGroupNode = false;
			public bool isAnimationNode = false;
			public bool isCharacterNode = false;
			/// <summary>
			/// Set from the node's ForeColor, so it depends on intrinsic nodes being drawn in the
			/// explorer's intrinsicColor.
			/// </summary>
			public bool isIntrinsic = false;
		
			/// <summary>
			/// The explorer is passed only to read intrinsicColor; the depth checks walk upward
			/// from node, so node must not be null.
			/// </summary>
			public TVENodeAttribute(TreeNode node, AnimationExplorer explorer)
			{ 
				this.node = node;
				if (node.Parent == null)
					isGroupNode = true;
				else if (node.Parent.Parent == null)
					isAnimationNode = true;
				else if (node.Parent.Parent.Parent == null)
					isCharacterNode = true;	

				// Colour equality, not a stored flag, decides intrinsic status, so recolouring a
				// node changes the result.
				if (node.ForeColor == explorer.intrinsicColor)
					isIntrinsic = true;
			}
		}


		#region Menu

		#region TreeViewCharacter Operation

		#region Create a billboard character
		/// <summary>
		/// Creates a billboard character under the selected group node. CreateBillBoardCharacter
		/// fills modelName through ref and textureName through out and returns whether creation
		/// went ahead; only then is the tree rebuilt from the root, type and group texts plus the
		/// new names. Selecting a root, type or character node does nothing.
		/// </summary>
		private void menuItemTVCCreateBillBoard_Click(object sender, System.EventArgs e)
		{
			try{ 
				// The cast below assumes every node in treeViewCharacter is a TVCNodeAttribute.
				// The catch reports a failed cast, or any failure from the create call, to the
				// user.
				if (treeViewCharacter.SelectedNode != null)
				{
					BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
					if (tvcn.isGroupNode )
					{
						// The path texts are read before the create call, so the rebuild uses the
						// path the user had selected.
						string selectedRoot = tvcn.rootNode.Text;
						string selectedType = tvcn.typeNode.Text;
						string selectedGroup = tvcn.Text;

						string modelName = string.Empty;
						string textureName;
						if (CreateBillBoardCharacter(tvcn, false, ref modelName, out textureName))
						{
							PopulateTypeAndCharacterTreeNodes(selectedRoot, selectedType, selectedGroup, modelName, textureName);
						}
					}
				}
			}
			catch (Exception ex) { MessageBox.Show(this, ex.Message); }
		}
		#endregion

		#region Create a water character
		/// <summary>
		/// Same flow as the billboard handler, with CreateWaterCharacter doing the work and
		/// supplying the model and texture names.
		/// </summary>
		private void menuItemTVCCreateWaterCharacter_Click(object sender, System.EventArgs e)
		{
			try{
				if (treeViewCharacter.SelectedNode != null)
				{
					BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
					if (tvcn.isGroupNode )
					{
						string selectedRoot = tvcn.rootNode.Text;
						string selectedType = tvcn.typeNode.Text;
						string selectedGroup = tvcn.Text;

						string modelName = string.Empty;
						string textureName;
						if (CreateWaterCharacter(tvcn, false, ref modelName, out textureName))
						{
							PopulateTypeAndCharacterTreeNodes(selectedRoot, selectedType, selectedGroup, modelName, textureName);
						}
					}
				}
			}
			catch (Exception ex) { MessageBox.Show(this, ex.Message); }
		}
		#endregion

		#region Create a skybox character
		/// <summary>
		/// Same flow again, with CreateSkyBoxCharacter; only a group node selection leads to
		/// creation.
		/// </summary>
		private void menuItemmenuItemTVCCreateSkyBoxCharacter_Click(object sender, System.EventArgs e)
		{
			try{
				if (treeViewCharacter.SelectedNode != null)
				{
					BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
					if (tvcn.isGroupNode )
					{
						string selectedRoot = tvcn.rootNode.Text;
						string selectedType = tvcn.typeNode.Text;
						string selectedGroup = tvcn.Text;

						string modelName = string.Empty;
						string textureName;
						if (CreateSkyBoxCharacter(tvcn, false, ref modelName, out textureName))
						{
							PopulateTypeAndCharacterTreeNodes(selectedRoot, selectedType, selectedGroup, modelName, textureName);
						}
					}
				}
			}
			catch (Exception ex) { MessageBox.Show(this, ex.Message); }
		}
		#endregion

		#region Create a skydome character
		/// <summary>
		/// Same flow, with CreateSkyDomeCharacter; a false return leaves the tree untouched.
		/// </summary>
		private void menuItemmenuItemTVCCreateSkyDomeCharacter_Click(object sender, System.EventArgs e)
		{
			try{
				if (treeViewCharacter.SelectedNode != null)
				{
					BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
					if (tvcn.isGroupNode )
					{
						string selectedRoot = tvcn.rootNode.Text;
						string selectedType = tvcn.typeNode.Text;
						string selectedGroup = tvcn.Text;

						string modelName = string.Empty;
						string textureName;
						if (CreateSkyDomeCharacter(tvcn, false, ref modelName, out textureName))
						{
							PopulateTypeAndCharacterTreeNodes(selectedRoot, selectedType, selectedGroup, modelName, textureName);
						}
					}
				}
			}
			catch (Exception ex) { MessageBox.Show(this, ex.Message); }
		}
		#endregion
		
		#region Create a flag character
		/// <summary>
		/// Same flow, with CreateFlagCharacter filling modelName and textureName for the rebuild.
		/// </summary>
		private void menuItemTVCCreateFlagCharacter_Click(object sender, System.EventArgs e)
		{
			try{
				if (treeViewCharacter.SelectedNode != null)
				{
					BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
					if (tvcn.isGroupNode)
					{
						string selectedRoot = tvcn.rootNode.Text;
						string selectedType = tvcn.typeNode.Text;
						string selectedGroup = tvcn.Text;

						string modelName = string.Empty;
						string textureName;
						if (CreateFlagCharacter(tvcn, false, ref modelName, out textureName))
						{
							PopulateTypeAndCharacterTreeNodes(selectedRoot, selectedType, selectedGroup, modelName, textureName);
						}
					}
				}
			}
			catch (Exception ex) { MessageBox.Show(this, ex.Message); }
		}
		#endregion

		#region Create Terrain Character
		/// <summary>
		/// Terrain from an image. Passing false as the second argument here, and true in
		/// mnuPlane_Click, is the only difference between the two terrain handlers. modelName
		/// starts as null rather than empty. After success dsCharacterList is reloaded from
		/// AnimationStorer before the rebuild, which the billboard-style handlers above do not do.
		/// </summary>
		private void menuItemTVCCreateTerrainCharacterFromImage_Click(object sender, System.EventArgs e)
		{
			try{
				if (treeViewCharacter.SelectedNode != null)
				{
					BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
					if (tvcn.isGroupNode)
					{
						string modelName = null;
						string textureName;
						if (CreateTerrainCharacter(tvcn, false, false, ref modelName, out textureName))
						{
							// Reloaded so that the rebuild reads a character list that includes
							// the new terrain.
							dsCharacterList = AnimationStorer.GetCharacterListDataSet();
							PopulateTypeAndCharacterTreeNodes(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.groupNode.Text, modelName, textureName);
						}
					}
				}
			}
			catch (Exception ex) { MessageBox.Show(this, ex.Message); }
		}

		/// <summary>
		/// Same as the image variant, but passes true as the second argument to
		/// CreateTerrainCharacter.
		/// </summary>
		private void mnuPlane_Click(object sender, System.EventArgs e)
		{
			try{
				if (treeViewCharacter.SelectedNode != null)
				{
					BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
					if (tvcn.isGroupNode)
					{
						string modelName = null;
						string textureName;
						if (CreateTerrainCharacter(tvcn, true, false, ref modelName, out textureName))
						{
							dsCharacterList = AnimationStorer.GetCharacterListDataSet();
							PopulateTypeAndCharacterTreeNodes(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.groupNode.Text, modelName, textureName);
						}
					}
				}
			}
			catch (Exception ex) { MessageBox.Show(this, ex.Message); }
		}
		#endregion

		#region Create Intrinsic Character
		/// <summary>
		/// The light, camera and spline handlers share one pattern. They collect the texts of the
		/// group's direct children and derive a name from a base word with My3DUtil.GetUniqueName.
		/// They then create the character by path and name, reload the character list and rebuild
		/// the tree with an empty texture name.
		/// </summary>
		private void menuItemTVCCreateLightObject_Click(object sender, System.EventArgs e)
		{
			try{
				if (treeViewCharacter.SelectedNode != null)
				{
					BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
					if (tvcn.isGroupNode)
					{
						string roolNodeText = tvcn.rootNode.Text;
						string typeNodeText = tvcn.typeNode.Text;
						string groupNodeText = tvcn.Text;
						string defaultCharacterName = "light";

						// Only direct children are gathered, so uniqueness is checked within this
						// group alone, not across groups or types.
						ArrayList gnames = new ArrayList();
						foreach (TreeNode node in tvcn.Nodes)
						{
							gnames.Add(node.Text);
						}
						defaultCharacterName = My3DUtil.GetUniqueName(gnames, defaultCharacterName);
						// The character is created under the name chosen here, which is why the
						// same defaultCharacterName is passed to the rebuild as the model name.
						if (CreateLightCharacter(roolNodeText, typeNodeText, groupNodeText, defaultCharacterName))
						{
							dsCharacterList = AnimationStorer.GetCharacterListDataSet();
							PopulateTypeAndCharacterTreeNodes(roolNodeText, typeNodeText, groupNodeText, defaultCharacterName, string.Empty);
						}
					}
				}
			}
			catch (Exception ex) { MessageBox.Show(this, ex.Message); }
		}

		/// <summary>
		/// Uses the base name "camera" and CreateCameraCharacter; otherwise the same as the light
		/// handler.
		/// </summary>
		private void menuItemTVCCreateCameraObject_Click(object sender, System.EventArgs e)
		{
			try{
				if (treeViewCharacter.SelectedNode != null)
				{
					BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
					if (tvcn.isGroupNode)
					{
						string roolNodeText = tvcn.rootNode.Text;
						string typeNodeText = tvcn.typeNode.Text;
						string groupNodeText = tvcn.Text;
						string defaultCharacterName = "camera";
						ArrayList gnames = new ArrayList();
						foreach (TreeNode node in tvcn.Nodes)
						{
							gnames.Add(node.Text);
						}
						defaultCharacterName = My3DUtil.GetUniqueName(gnames, defaultCharacterName);
						if (CreateCameraCharacter(roolNodeText, typeNodeText, groupNodeText, defaultCharacterName))
						{
							dsCharacterList = AnimationStorer.GetCharacterListDataSet();
							PopulateTypeAndCharacterTreeNodes(roolNodeText, typeNodeText, groupNodeText, defaultCharacterName, string.Empty);
						}
					}
				}
			}
			catch (Exception ex) { MessageBox.Show(this, ex.Message); }
		}

		/// <summary>
		/// Uses the base name "spline" and CreateSplineCharacter; otherwise the same as the light
		/// handler.
		/// </summary>
		private void menuItemTVCCreateSplineObject_Click(object sender, System.EventArgs e)
		{
			try{
				if (treeViewCharacter.SelectedNode != null)
				{
					BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
					if (tvcn.isGroupNode)
					{
						string roolNodeText = tvcn.rootNode.Text;
						string typeNodeText = tvcn.typeNode.Text;
						string groupNodeText = tvcn.Text;
						string defaultCharacterName = "spline";
						ArrayList gnames = new ArrayList();
						foreach (TreeNode node in tvcn.Nodes)
						{
							gnames.Add(node.Text);
						}
						defaultCharacterName = My3DUtil.GetUniqueName(gnames, defaultCharacterName);
						if (CreateSplineCharacter(roolNodeText, typeNodeText, groupNodeText, defaultCharacterName))
						{
							dsCharacterList = AnimationStorer.GetCharacterListDataSet();
							PopulateTypeAndCharacterTreeNodes(roolNodeText, typeNodeText, groupNodeText, defaultCharacterName, string.Empty);
						}
					}
				}
			}
			catch (Exception ex) { MessageBox.Show(this, ex.Message); }
		}
		#endregion

		#region Create Effect Character
		/// <summary>
		/// Effect handlers pass only an object type string; any node checks or error handling live
		/// in CreateEffectObject, since these handlers have no try/catch of their own.
		/// </summary>
		private void menuItemTVCCreateDummyObject_Click(object sender, System.EventArgs e)
		{
			CreateEffectObject("DummyObject");
		}

		private void menuItemTVCCreateExplosionObject_Click(object sender, System.EventArgs e)
		{
			CreateEffectObject("ExplosionObject");
		}

		private void menuItemTVCCreateFlameObject_Click(object sender, System.EventArgs e)
		{
			CreateEffectObject("FlameObject");
		}

		private void menuItemTVCCreateHallow_Click(object sender, System.EventArgs e)
		{
			CreateEffectObject("HallowObject");
		}

		private void menuItemTVCCreateSweepFlameObject_Click(object sender, System.EventArgs e)
		{
			CreateEffectObject("SweepFlameObject");
		}
		#endregion

		#region Create Standard character
		/// <summary>
		/// Standard shapes: the first argument picks the shape, the second the character type
		/// "StandardObject", and false marks a new character rather than a skin added to an
		/// existing one.
		/// </summary>
		private void mnuPolygon_Click(object sender, System.EventArgs e)
		{
			CreateShape("Polygon", "StandardObject", false);
		}

		private void mnuBox_Click(object sender, System.EventArgs e)
		{
			CreateShape("Box", "StandardObject", false);
		}

		private void mnuCylinder_Click(object sender, System.EventArgs e)
		{
			CreateShape("Cylinder", "StandardObject", false);
		}

		private void mnuTorus_Click(object sender, System.EventArgs e)
		{
			CreateShape("Torus", "StandardObject", false);
		}

		private void mnuSphere_Click(object sender, System.EventArgs e)
		{
			CreateShape("Sphere", "StandardObject", false);
		}

		private void mnuTeapot_Click(object sender, System.EventArgs e)
		{
			CreateShape("Teapot", "StandardObject", false);
		}

		private void mnuText_Click(object sender, System.EventArgs e)
		{
			CreateShape("Text", "StandardObject", false);
		}
		#endregion

		#region Create Standard character skin
		/// <summary>
		/// Adds a polygon skin to the selected character, passing that character's own
		/// characterType instead of a fixed type, and true for the skin flag. A character node with
		/// no child nodes is skipped, as is any node that is not a character node, so a skin is
		/// added only next to existing children.
		/// </summary>
		private void mnuCreateStandardCharacterPlygonSkin_Click(object sender, System.EventArgs e)
		{
			if (treeViewCharacter.SelectedNode != null)
			{
				BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
				// Together with the check below, this means CreateShape runs only for a character
				// node whose Nodes.Count is at least 1.
				if (tvcn.isCharacterNode && tvcn.Nodes.Count == 0)							
					return;
				if (tvcn.isCharacterNode)
					CreateShape("Polygon", tvcn.characterType, true);
			}
		}

		/// <summary>
		/// Same rule as the polygon skin handler, with the null check written as an early return.
		/// </summary>
		private void mnuCreateStandardCharacterBoxSkin_Click(object sender, System.EventArgs e)
		{
			if (treeViewCharacter.SelectedNode == null)
				return;
			BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
			if (tvcn.isCharacterNode && tvcn.Nodes.Count == 0)							
				return;
			if (tvcn.isCharacterNode)
				CreateShape("Box", tvcn.characterType, true);
		}

		private void mnuCreateStandardCharacterCylinderSkin_Click(object sender, System.EventArgs e)
		{
			if (treeViewCharacter.SelectedNode == null)
				return;
			BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
			if (tvcn.isCharacterNode && tvcn.Nodes.Count == 0)							
				return;
			if (tvcn.isCharacterNode)
				CreateShape("Cylinder", tvcn.characterType, true);
		}

		private void mnuCreateStandardCharacterTorusSkin_Click(object sender, System.EventArgs e)
		{
			if (treeViewCharacter.SelectedNode == null)
				return;
			BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
			if (tvcn.isCharacterNode && tvcn.Nodes.Count == 0)							
				return;
			if (tvcn.isCharacterNode)
				CreateShape("Torus", tvcn.characterType, true);
		}

		private void mnuCreateStandardCharacterSphereSkin_Click(object sender, System.EventArgs e)
		{
			if (treeViewCharacter.SelectedNode == null)
				return;
			BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
			if (tvcn.isCharacterNode && tvcn.Nodes.Count == 0)							
				return;
			if (tvcn.isCharacterNode)
				CreateShape("Sphere", tvcn.characterType, true);
		}

		private void mnuCreateStandardCharacterTeapotSkin_Click(object sender, System.EventArgs e)
		{
			if (treeViewCharacter.SelectedNode == null)
				return;
			BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
			if (tvcn.isCharacterNode && tvcn.Nodes.Count == 0)							
				return;
			if (tvcn.isCharacterNode)
				CreateShape("Teapot", tvcn.characterType, true);
		}

		private void mnuCreateStandardCharacterTextSkin_Click(object sender, System.EventArgs e)
		{
			if (treeViewCharacter.SelectedNode == null)
				return;
			BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
			if (tvcn.isCharacterNode && tvcn.Nodes.Count == 0)							
				return;
			if (tvcn.isCharacterNode)
				CreateShape("Text", tvcn.characterType, true);
		}
		#endregion

		#region Create Simple Tween character
		/// <summary>
		/// Simple tween shapes use the character type "TweeningObject", with the same shape names
		/// and new-character flag as the standard set.
		/// </summary>
		private void mnuPolygonSimpleTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Polygon", "TweeningObject", false);
		}

		private void mnuBoxSimpleTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Box", "TweeningObject", false);
		}

		private void mnuCylinderSimpleTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Cylinder", "TweeningObject", false);
		}

		private void mnuTorusSimpleTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Torus", "TweeningObject", false);
		}

		private void mnuSphereSimpleTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Sphere", "TweeningObject", false);
		}

		private void mnuTeapotSimpleTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Teapot", "TweeningObject", false);
		}

		private void mnuTextSimpleTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Text", "TweeningObject", false);
		}
		#endregion

		#region Create Advanced Tween character
		/// <summary>
		/// Advanced tween shapes use the character type "AdvancedTweeningObject"; everything else
		/// matches the simple tween handlers.
		/// </summary>
		private void mnuPolygonAdvancedTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Polygon", "AdvancedTweeningObject", false);
		}

		private void mnuBoxAdvancedTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Box", "AdvancedTweeningObject", false);
		}

		private void mnuCylinderAdvancedTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Cylinder", "AdvancedTweeningObject", false);
		}

		private void mnuTorusAdvancedTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Torus", "AdvancedTweeningObject", false);
		}

		private void mnuSphereAdvancedTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Sphere", "AdvancedTweeningObject", false);
		}

		private void mnuTeapotAdvancedTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Teapot", "AdvancedTweeningObject", false);
		}

		private void mnuTextAdvancedTween_Click(object sender, System.EventArgs e)
		{
			CreateShape("Text", "AdvancedTweeningObject", false);
		}
		#endregion
		#endregion

		#region Animation Control
		/// <summary>
		/// Flips studioInfoSettingEnabled and sets the clicked menu item's check mark to match, so
		/// the two stay in step; sender must be a MenuItem or the cast throws.
		/// </summary>
		private void mnuEnableStudioInfoSetting_Click(object sender, System.EventArgs e)
		{
			if (studioInfoSettingEnabled == false)
			{
				studioInfoSettingEnabled = true;
				((MenuItem)sender).Checked = true;
			}
			else
			{
				studioInfoSettingEnabled = false;
				((MenuItem)sender).Checked = false;
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Stores the selection of all three trees when the form closes.
		/// </summary>
		private void AnimationExplorer_Closed(object sender, System.EventArgs e)
		{
			SaveSelection();
		}

		private void SaveSelection()
		{ 
			// The character tree's selected path is written through five ref fields, one per tree
			// level from root to mesh.
			SaveCharacterTreeViewSelectedNodePath(treeViewCharacter, ref characterRootNodeTextSave, ref characterTypeNodeTextSave, ref characterGroupNodeTextSave, ref characterNodeTextSave, ref characterMeshNodeTextSave);

			this.SaveATVSelectionInfo();
			this.SaveETVSelectionInfo();
		}

		/// <summary>
		/// Splits the engage tree's selected node into type, group and animation texts by depth.
		/// For example, selecting "walk" under "run" under "human" stores "human", "run" and
		/// "walk". A selected node deeper than depth two matches no branch and leaves the previous
		/// values in place.
		/// </summary>
		private void SaveETVSelectionInfo()
		{
			if (treeViewEngageAnimationList.SelectedNode != null)
			{
				// A TVENodeAttribute wraps the node because depth and colour are the only
				// classification this tree uses; its nodes are not cast.
				AnimationExplorer.TVENodeAttribute tvcn = new TVENodeAttribute(treeViewEngageAnimationList.SelectedNode, this);
				if (tvcn.isGroupNode )
				{
					// A root node is stored as the type text, and the group and animation texts
					// are cleared.
					engageAnimationTypeNodeTextSave = tvcn.node.Text;
					engageAnimationGroupNodeTextSave = null;
					engageAnimationNodeTextSave = null;
				}
				else if (tvcn.isAnimationNode)
				{
					engageAnimationTypeNodeTextSave = tvcn.node.Parent.Text;
					engageAnimationGroupNodeTextSave = tvcn.node.Text;
					engageAnimationNodeTextSave = null;
				}
				else if (tvcn.isCharacterNode)
				{
					engageAnimationTypeNodeTextSave = tvcn.node.Parent.Parent.Text;
					engageAnimationGroupNodeTextSave = tvcn.node.Parent.Text;
					engageAnimationNodeTextSave = tvcn.node.Text;
				}
			}
			else
			{
				// With no selection, all three saved texts are cleared.
				engageAnimationTypeNodeTextSave = null;
				engageAnimationGroupNodeTextSave = null;
				engageAnimationNodeTextSave = null;
			}
		}

		/// <summary>
		/// Same split for the animation list, but it reads the isTypeNode, isGroupNode and
		/// isAnimationNode flags of BaseExplorerOperation.AnimationNode, so the selected node must
		/// be of that class. If none of the flags is set, the saved texts keep their earlier
		/// values.
		/// </summary>
		private void SaveATVSelectionInfo()
		{
			if (treeViewAnimationList.SelectedNode != null)
			{
				BaseExplorerOperation.AnimationNode anode = (BaseExplorerOperation.AnimationNode)treeViewAnimationList.SelectedNode;
				if (anode.isTypeNode)
				{
					animationTypeNodeTextSave = anode.Text;
					animationGroupNodeTextSave = null;
					animationNodeTextSave = null;
				}
				else if (anode.isGroupNode)
				{
					animationTypeNodeTextSave = anode.Parent.Text;
					animationGroupNodeTextSave = anode.Text;
					animationNodeTextSave = null;
				}
				else if (anode.isAnimationNode)
				{
					animationTypeNodeTextSave = anode.Parent.Parent.Text;
					animationGroupNodeTextSave = anode.Parent.Text;
					animationNodeTextSave = anode.Text;
				}
			}
			else
			{
				animationTypeNodeTextSave = null;
				animationGroupNodeTextSave = null;
				animationNodeTextSave = null;
			}
		}

		private void mnuExport_Click(object sender, System.EventArgs e)
		{
			// The export form is shown modally through graphicWindow, and UpdateScene runs only
			// after that dialog returns.
			ExportForm form = new ExportForm(this.graphicWindow, this);
			graphicWindow.ShowDialog(form);
			base.UpdateScene();
		}

		private void mnuClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
