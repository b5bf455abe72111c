using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// The scene's material library: every SkinMaterial the designed characters share, shown as
	/// preview icons. Materials are created, assigned to the selection, replaced, copied and
	/// deleted here; the other material windows delegate to it.
	/// </summary>
	public partial class MaterialLibraryControl : System.Windows.Forms.UserControl
	{
		/// <summary>Scale of the material preview icons, saved with the preferences.</summary>
		public static float MaterialIconScale = 1.0f;

		/// <summary>
		/// Gives ptx a checkerboard background so transparent materials show as such. The bitmap is
		/// made once and shared through bitmap; failed stops further attempts after an error.
		/// </summary>
		public static void CreateMaterialImageBackGroundImage(ref bool failed, ref Bitmap bitmap, PictureBox ptx)
		{
			if (bitmap == null && !failed)
			{
				try
				{
					int w = Math.Max(8, ptx.Width), h = Math.Max(8, ptx.Height), cell = Math.Max(4, w / 8);
					bitmap = new Bitmap(w, h);
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						g.Clear(Color.White);
						for (int y = 0; y < h; y += cell)
							for (int x = ((y / cell) % 2) * cell; x < w; x += 2 * cell)
								g.FillRectangle(Brushes.LightGray, x, y, cell, cell);
					}
				}
				catch (Exception)
				{
					failed = true;
					bitmap = null;
				}
			}
			if (bitmap != null)
			{
				ptx.BackgroundImage = bitmap;
				ptx.BackgroundImageLayout = ImageLayout.Stretch;
			}
		}

		public ArrayList skinMaterials = new ArrayList();
		private AnimationDesignForm mainForm;
		private Hashtable material_Item_Table = new Hashtable();
		private SkinMaterial copiedMaterial;
		private SkinMaterial lastAssignedMaterial;
		/// <summary>The materials AddSceneMaterials took from the scene's objects.</summary>
		private Hashtable sceneMaterials = new Hashtable();

		private AnimationDesignGraphicWindow graphicWindow
		{
			get { return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow; }
		}

		public MaterialLibraryControl(AnimationDesignForm mainForm)
		{
			InitializeComponent();
			this.mainForm = mainForm;
			int size = (int)(48 * MaterialIconScale * My3DUtil.GUIScale + 0.5f);
			this.imageList1.ImageSize = new Size(Math.Max(16, Math.Min(256, size)), Math.Max(16, Math.Min(256, size)));
		}

		#region library contents

		/// <summary>
		/// Adds sm with its preview unless the library holds it already. The Simple Material panel
		/// shows the library's materials: it follows each one added, removed and renamed here.
		/// </summary>
		public void AddMaterial(SkinMaterial sm)
		{
			if (sm == null || skinMaterials.Contains(sm)) return;
			skinMaterials.Add(sm);
			ListViewItem item = new ListViewItem(sm.name);
			item.Tag = sm;
			material_Item_Table[sm] = item;
			listView1.Items.Add(item);
			mainForm.simpleMaterialControl.AddMaterial(sm, SetImage(sm));
		}

		/// <summary>
		/// Adds the materials the scene's objects use that the library does not hold yet; it runs
		/// when the panel comes into view and, while it is in view, when the views are drawn anew.
		/// Those it took from the scene leave again once no object uses them (after a delete, or an
		/// undo that takes an object out); ones made with New or loaded stay.
		/// </summary>
		public void AddSceneMaterials()
		{
			if (graphicWindow == null || graphicWindow.modelDesigner == null) return;
			ArrayList used = new ArrayList();
			foreach (CharacterHolder ch in graphicWindow.modelDesigner.AllModelCharacters) used.AddRange(ch.GetUsedMaterialList());
			foreach (SkinMaterial sm in new ArrayList(sceneMaterials.Keys))
			{
				if (!used.Contains(sm) && sm != AnimationDesignGraphicWindow.fixedDefaultMaterial) { sceneMaterials.Remove(sm); RemoveMaterial(sm); }
			}
			foreach (SkinMaterial sm in used)
			{
				if (!skinMaterials.Contains(sm)) { sceneMaterials[sm] = sm; AddMaterial(sm); }
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible) AddSceneMaterials();
		}

		public void RemoveMaterial(SkinMaterial sm)
		{
			if (sm == null) return;
			skinMaterials.Remove(sm);
			mainForm.simpleMaterialControl.RemoveMaterial(sm);
			ListViewItem item = (ListViewItem)material_Item_Table[sm];
			if (item != null)
			{
				listView1.Items.Remove(item);
				material_Item_Table.Remove(sm);
			}
		}

		public ArrayList GetExistingMaterialNames()
		{
			ArrayList names = new ArrayList();
			foreach (SkinMaterial sm in skinMaterials) names.Add(sm.name);
			return names;
		}

		/// <summary>The texture files the library's materials use, each once.</summary>
		public ArrayList GetTexutureFileNames()
		{
			ArrayList fileNames = new ArrayList();
			foreach (SkinMaterial sm in skinMaterials)
			{
				if (!fileNames.Contains(sm.fileNameOnObject)) fileNames.Add(sm.fileNameOnObject);
				if (!fileNames.Contains(sm.fileNameOnSource)) fileNames.Add(sm.fileNameOnSource);
			}
			return fileNames;
		}

		public SkinMaterial AddNewItem(SkinMaterial mtrl)
		{
			return AddNewItem(mtrl, true);
		}

		/// <summary>
		/// Adds mtrl, or with null a new material in the primitive object colours under a unique
		/// name, and optionally selects it. Returns the material added.
		/// </summary>
		public SkinMaterial AddNewItem(SkinMaterial mtrl, bool select)
		{
			if (mtrl == null) mtrl = CreateNewMaterial(null, "Mtrl_01");
			else if (GetExistingMaterialNames().Contains(mtrl.name)) mtrl.name = My3DUtil.GetUniqueName(GetExistingMaterialNames(), mtrl.name);
			AddMaterial(mtrl);
			if (select) SelectMaterial(mtrl);
			return mtrl;
		}

		/// <summary>
		/// Makes a material (not yet in the library) with the colours of mtrlIn, or the primitive
		/// object colours without it, named name made unique in the library.
		/// </summary>
		public SkinMaterial CreateNewMaterial(SkinMaterial mtrlIn, string name)
		{
			SkinMaterial mtrl = new SkinMaterial(My3DUtil.GetUniqueName(GetExistingMaterialNames(), name));
			if (mtrlIn != null)
			{
				mtrl.material.Diffuse = mtrlIn.material.Diffuse;
				mtrl.material.Ambient = mtrlIn.material.Ambient;
				mtrl.material.Emissive = mtrlIn.material.Emissive;
				mtrl.material.Specular = mtrlIn.material.Specular;
				mtrl.material.Power = mtrlIn.material.Power;
			}
			else
			{
				mtrl.material.Diffuse = new SlimDX.Color4(SkinMaterial.primitiveObjectColor);
				mtrl.material.Ambient = new SlimDX.Color4(SkinMaterial.primitiveObjectAmbientColor);
				mtrl.material.Emissive = new SlimDX.Color4(SkinMaterial.primitiveObjectEmissiveColor);
				mtrl.material.Specular = new SlimDX.Color4(SkinMaterial.primitiveObjectSpecularColor);
				mtrl.material.Power = SkinMaterial.primitiveObjectSpecularPower;
			}
			return mtrl;
		}

		/// <summary>Rebuilds the preview of mtrl in the list and returns it.</summary>
		public Image SetImage(SkinMaterial mtrl)
		{
			Image img = CreateMaterialImage(mtrl, imageList1.ImageSize.Width, imageList1.ImageSize.Height);
			ListViewItem item = (ListViewItem)material_Item_Table[mtrl];
			if (item != null)
			{
				string key = mtrl.GetHashCode().ToString();
				if (imageList1.Images.ContainsKey(key)) imageList1.Images.RemoveByKey(key);
				imageList1.Images.Add(key, (Image)img.Clone());
				item.ImageKey = key;
				item.Text = mtrl.name;
			}
			return img;
		}

		/// <summary>Brings names and previews of all materials up to date.</summary>
		public void UpdateContents()
		{
			foreach (SkinMaterial sm in skinMaterials) SetImage(sm);
			listView1.Invalidate();
		}

		/// <summary>
		/// Draws a lit sphere in the material's colours: ambient plus diffuse by the light angle plus
		/// a specular highlight of the material's power, over the texture when it is on disk.
		/// </summary>
		public Image CreateMaterialImage(SkinMaterial mtrl, int width, int height)
		{
			Bitmap bmp = new Bitmap(Math.Max(1, width), Math.Max(1, height));
			int d = Math.Min(bmp.Width, bmp.Height) - 2;
			if (d <= 0) return bmp;
			float cx = bmp.Width / 2f, cy = bmp.Height / 2f, r = d / 2f;
			Color dif = mtrl.material.Diffuse.ToColor(), amb = mtrl.material.Ambient.ToColor();
			Color emi = mtrl.material.Emissive.ToColor(), spe = mtrl.material.Specular.ToColor();
			float power = Math.Max(1f, mtrl.material.Power);
			Bitmap tex = null;
			try
			{
				if (mtrl.fileNameOnMachine != null && File.Exists(mtrl.fileNameOnMachine)) tex = new Bitmap(mtrl.fileNameOnMachine);
			}
			catch (Exception) { tex = null; }
			float lx = -0.45f, ly = -0.55f, lz = 0.7f;
			float ll = (float)Math.Sqrt(lx * lx + ly * ly + lz * lz);
			lx /= ll; ly /= ll; lz /= ll;
			for (int y = 0; y < bmp.Height; y++)
			{
				for (int x = 0; x < bmp.Width; x++)
				{
					float nx = (x + 0.5f - cx) / r, ny = (y + 0.5f - cy) / r;
					float n2 = nx * nx + ny * ny;
					if (n2 > 1f) continue;
					float nz = (float)Math.Sqrt(1f - n2);
					float lambert = Math.Max(0f, nx * lx + ny * ly + nz * lz);
					float hz = lz + 1f, hl = (float)Math.Sqrt(lx * lx + ly * ly + hz * hz);
					float specular = (float)Math.Pow(Math.Max(0f, (nx * lx + ny * ly + nz * hz) / hl), power);
					Color baseColor = dif;
					if (tex != null)
					{
						int tx = (int)((nx + 1f) / 2f * (tex.Width - 1)), ty = (int)((ny + 1f) / 2f * (tex.Height - 1));
						Color t = tex.GetPixel(tx, ty);
						baseColor = Color.FromArgb(dif.A, t.R * dif.R / 255, t.G * dif.G / 255, t.B * dif.B / 255);
					}
					int red = (int)(emi.R + amb.R * 0.25f + baseColor.R * lambert + spe.R * specular);
					int green = (int)(emi.G + amb.G * 0.25f + baseColor.G * lambert + spe.G * specular);
					int blue = (int)(emi.B + amb.B * 0.25f + baseColor.B * lambert + spe.B * specular);
					bmp.SetPixel(x, y, Color.FromArgb(Math.Max(32, (int)dif.A), Math.Min(255, red), Math.Min(255, green), Math.Min(255, blue)));
				}
			}
			if (tex != null) tex.Dispose();
			return bmp;
		}

		#endregion

		#region selection in the library

		public SkinMaterial SelectedMaterial
		{
			get { ArrayList selected = SelectedItems(); return (selected.Count > 0) ? (SkinMaterial)((ListViewItem)selected[0]).Tag : null; }
		}

		/// <summary>The list's selected items, read from the items: under Mono, SelectedItems stays empty until the list has a handle, which it lacks while its panel has never shown.</summary>
		private ArrayList SelectedItems()
		{
			ArrayList selected = new ArrayList();
			foreach (ListViewItem item in listView1.Items) if (item.Selected) selected.Add(item);
			return selected;
		}

		/// <summary>Selects mtrl alone in the list; false when the library does not hold it.</summary>
		public bool SelectMaterial(SkinMaterial mtrl)
		{
			ListViewItem item = (mtrl != null) ? (ListViewItem)material_Item_Table[mtrl] : null;
			if (item == null) return false;
			foreach (ListViewItem selected in SelectedItems()) selected.Selected = false;
			item.Selected = true;
			item.EnsureVisible();
			return true;
		}

		#endregion

		#region the scene

		/// <summary>All designed characters' components.</summary>
		private ArrayList AllComponents()
		{
			ArrayList result = new ArrayList();
			if (mainForm.graphicWindow == null) return result;
			foreach (object o in graphicWindow.modelDesigner.AllModelCharacters)
			{
				BaseCharacterHolder ch = o as BaseCharacterHolder;
				if (ch != null) result.AddRange(ch.components);
			}
			return result;
		}

		/// <summary>
		/// Recomputes which materials a component's polygons use; each goes into its object's material
		/// list too (its own, or the library it shares), from which the exporters name the materials.
		/// </summary>
		private static void UpdateUsedMaterials(BaseComponent com)
		{
			com.skinMaterialsUsed.Clear();
			for (int i = 0; i < com.totalNumPolys; i++)
			{
				BasePolygon p = com.ar_Polys[i];
				if (p != null && p.skinMaterial != null && !com.skinMaterialsUsed.Contains(p.skinMaterial))
				{
					com.skinMaterialsUsed.Add(p.skinMaterial);
					com.characterHolder.AddMaterial(p.skinMaterial);
				}
			}
		}

		/// <summary>
		/// Records the state of the characters that use mtrl, and mtrl's colours and power, as one undo step before it is changed; the scene counts as changed.
		/// </summary>
		public void CreateMaterialModifyRecord(string description, SkinMaterial mtrl)
		{
			graphicWindow.modelDesigner.SceneModified = true;
			ModelDesigner.UndoRedoManager undoRedoManager = graphicWindow.modelDesigner.undoRedoManager;
			if (undoRedoManager == null) return;
			ArrayList characters = new ArrayList();
			foreach (object o in graphicWindow.modelDesigner.AllModelCharacters)
			{
				BaseCharacterHolder ch = o as BaseCharacterHolder;
				if (ch == null) continue;
				foreach (BaseComponent com in ch.components)
				{
					if (com.skinMaterialsUsed.Contains(mtrl) && !characters.Contains(ch)) characters.Add(ch);
				}
			}
			ModelDesigner.UndoRedoManager.Record record = undoRedoManager.CreateTemperary(description, null, characters);
			ArrayList materials = new ArrayList();
			materials.Add(mtrl);
			record.AppendMaterialsRecord(materials);
			undoRedoManager.ConfirmTemperaryKey();
		}

		/// <summary>Records the characters of scope as one undo step before their polygons take another material; the scene counts as changed.</summary>
		internal void CreateAssignRecord(object scope)
		{
			graphicWindow.modelDesigner.SceneModified = true;
			ModelDesigner.UndoRedoManager undoRedoManager = graphicWindow.modelDesigner.undoRedoManager;
			if (undoRedoManager == null) return;
			undoRedoManager.CreateTemperary("Assign material", null, scope);
			undoRedoManager.ConfirmTemperaryKey();
		}

		/// <summary>
		/// Gives mtrl, in the element modes, to the selected polygons of the selected characters, or,
		/// in the other modes or when no polygon is selected, to every polygon of the selected
		/// characters. Returns whether anything changed.
		/// </summary>
		private bool AssignMaterial(SkinMaterial mtrl)
		{
			if (mtrl == null || mainForm.graphicWindow == null) return false;
			ModelDesigner.ObjectMode mode = graphicWindow.modelDesigner.currentObjectMode;
			bool elementMode = mode == ModelDesigner.ObjectMode.vertex || mode == ModelDesigner.ObjectMode.edge || mode == ModelDesigner.ObjectMode.polygon || mode == ModelDesigner.ObjectMode.border;
			ArrayList targets = new ArrayList();
			ArrayList selectedCharacterComponents = new ArrayList();
			foreach (object o in graphicWindow.modelDesigner.AllModelCharacters)
			{
				CharacterHolder ch = o as CharacterHolder;
				if (ch == null || !ch.Selected) continue;
				foreach (BaseComponent com in ch.components)
				{
					for (int i = 0; i < com.totalNumPolys; i++)
					{
						if (elementMode && com.ar_Polys[i] != null && com.ar_Polys[i].selected) targets.Add(com.ar_Polys[i]);
					}
					selectedCharacterComponents.Add(com);
				}
			}
			if (targets.Count == 0)
			{
				foreach (BaseComponent com in selectedCharacterComponents)
					for (int i = 0; i < com.totalNumPolys; i++)
						if (com.ar_Polys[i] != null) targets.Add(com.ar_Polys[i]);
			}
			if (targets.Count == 0) return false;
			CreateAssignRecord(selectedCharacterComponents);
			AddMaterial(mtrl);
			foreach (BasePolygon p in targets)
			{
				p.skinMaterial = mtrl;
			}
			foreach (BaseComponent com in AllComponents()) UpdateUsedMaterials(com);
			lastAssignedMaterial = mtrl;
			graphicWindow.UpdateAllViews();
			return true;
		}

		/// <summary>Assigns the material selected in the library.</summary>
		public void Assign()
		{
			AssignMaterial(SelectedMaterial);
		}

		public void AssignLastAssignedMaterial()
		{
			if (lastAssignedMaterial != null && skinMaterials.Contains(lastAssignedMaterial)) AssignMaterial(lastAssignedMaterial);
		}

		public void CreateNewMaterialAndAssign()
		{
			CreateNewMaterialAndAssign(null, null, true);
		}

		/// <summary>
		/// Adds a new material with the colours of mtrlIn, named name (or mtrlIn's name, or
		/// "Mtrl_01"), assigns it to the selection and optionally selects it in the library.
		/// </summary>
		public SkinMaterial CreateNewMaterialAndAssign(SkinMaterial mtrlIn, string name, bool select)
		{
			if (name == null) name = (mtrlIn != null) ? mtrlIn.name : "Mtrl_01";
			SkinMaterial mtrl = AddNewItem(CreateNewMaterial(mtrlIn, name), select);
			AssignMaterial(mtrl);
			return mtrl;
		}

		/// <summary>Every polygon using oldMtrl takes newMtrl; oldMtrl stays in the library.</summary>
		public void ReplaceMaterial(SkinMaterial newMtrl, SkinMaterial oldMtrl)
		{
			if (newMtrl == null || oldMtrl == null || newMtrl == oldMtrl) return;
			CreateMaterialModifyRecord("Replace material", oldMtrl);
			AddMaterial(newMtrl);
			foreach (BaseComponent com in AllComponents())
			{
				if (!com.skinMaterialsUsed.Contains(oldMtrl)) continue;
				for (int i = 0; i < com.totalNumPolys; i++)
				{
					if (com.ar_Polys[i] != null && com.ar_Polys[i].skinMaterial == oldMtrl) com.ar_Polys[i].skinMaterial = newMtrl;
				}
				UpdateUsedMaterials(com);
			}
			graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Drops a material dragged from another material window (the picture ptx) into the library
		/// and assigns it to the selection.
		/// </summary>
		public void DropMaterial(PictureBox ptx, int keyState)
		{
			SkinMaterial mtrl = null;
			if (mainForm.materialLibraryControl2 != null) mtrl = mainForm.materialLibraryControl2.GetMaterial(ptx);
			if (mtrl == null && mainForm.simpleMaterialControl != null) mtrl = mainForm.simpleMaterialControl.GetMaterial(ptx);
			if (mtrl == null) return;
			if (!skinMaterials.Contains(mtrl)) mtrl = AddNewItem(CreateNewMaterial(mtrl, mtrl.name), true);
			else SelectMaterial(mtrl);
			AssignMaterial(mtrl);
		}

		/// <summary>
		/// Drops mtrl onto obj: a polygon takes it, a component or character gives it to all its
		/// polygons. The view's drop records the undo step, once for all the polygons it drops on.
		/// </summary>
		public void DropMaterial(object obj, SkinMaterial mtrl)
		{
			if (mtrl == null || obj == null) return;
			ArrayList comps = new ArrayList();
			if (obj is BasePolygon)
			{
				AddMaterial(mtrl);
				((BasePolygon)obj).skinMaterial = mtrl;
				comps.AddRange(AllComponents());
			}
			else if (obj is BaseComponent) comps.Add(obj);
			else if (obj is BaseCharacterHolder) comps.AddRange(((BaseCharacterHolder)obj).components);
			if (!(obj is BasePolygon))
			{
				AddMaterial(mtrl);
				foreach (BaseComponent com in comps)
					for (int i = 0; i < com.totalNumPolys; i++)
						if (com.ar_Polys[i] != null) com.ar_Polys[i].skinMaterial = mtrl;
			}
			foreach (BaseComponent com in comps) UpdateUsedMaterials(com);
			lastAssignedMaterial = mtrl;
			graphicWindow.UpdateAllViews();
		}

		/// <summary>Deletes the selected materials that no polygon uses; used ones are kept.</summary>
		public void DeleteSelectedMaterials()
		{
			ArrayList used = UsedMaterials();
			ArrayList toDelete = new ArrayList();
			foreach (ListViewItem item in SelectedItems()) toDelete.Add(item.Tag);
			foreach (SkinMaterial sm in toDelete)
			{
				if (used.Contains(sm))
				{
					MessageBox.Show("Material \"" + sm.name + "\" is in use and cannot be deleted.", "Delete Material", MessageBoxButtons.OK, MessageBoxIcon.Information);
					continue;
				}
				RemoveMaterial(sm);
			}
		}

		public void DeleteUnusedMaterials()
		{
			ArrayList used = UsedMaterials();
			foreach (SkinMaterial sm in new ArrayList(skinMaterials))
			{
				if (!used.Contains(sm) && sm != AnimationDesignGraphicWindow.fixedDefaultMaterial) RemoveMaterial(sm);
			}
		}

		private ArrayList UsedMaterials()
		{
			ArrayList used = new ArrayList();
			foreach (BaseComponent com in AllComponents())
				foreach (SkinMaterial sm in com.skinMaterialsUsed)
					if (!used.Contains(sm)) used.Add(sm);
			return used;
		}

		public void Copy(SkinMaterial mtrl)
		{
			copiedMaterial = mtrl;
		}

		/// <summary>Pastes the copied material's colours and power onto the selected material.</summary>
		public void cbxPasteTo_Click(object sender, EventArgs e)
		{
			SkinMaterial target = SelectedMaterial;
			if (copiedMaterial == null || target == null || target == copiedMaterial) return;
			CreateMaterialModifyRecord("Paste material", target);
			target.material.Diffuse = copiedMaterial.material.Diffuse;
			target.material.Ambient = copiedMaterial.material.Ambient;
			target.material.Emissive = copiedMaterial.material.Emissive;
			target.material.Specular = copiedMaterial.material.Specular;
			target.material.Power = copiedMaterial.material.Power;
			ShowMaterialChange(target);
			graphicWindow.UpdateAllViews();
		}

		/// <summary>Shows sm's new colours and power: its picture here and on the Simple Material panel, and the material editor's fields.</summary>
		public void ShowMaterialChange(SkinMaterial sm)
		{
			mainForm.simpleMaterialControl.UpdateImage(sm, SetImage(sm));
			mainForm.simpleMaterialControl.UpdateEditContents();
			mainForm.materialLibraryControl2.UpdateEditContents();
		}

		/// <summary>Makes the selected material the default: it moves to the head of the library.</summary>
		public void cbxSetAsDefault_Click(object sender, EventArgs e)
		{
			SkinMaterial mtrl = SelectedMaterial;
			if (mtrl == null) return;
			skinMaterials.Remove(mtrl);
			skinMaterials.Insert(0, mtrl);
			ListViewItem item = (ListViewItem)material_Item_Table[mtrl];
			listView1.Items.Remove(item);
			listView1.Items.Insert(0, item);
		}

		/// <summary>New objects take the selected material whatever the library's default is.</summary>
		public void setAsFixedDefaultMaterialToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SkinMaterial mtrl = SelectedMaterial;
			if (mtrl == null) return;
			if (AnimationDesignGraphicWindow.fixedDefaultMaterial != null) AnimationDesignGraphicWindow.fixedDefaultMaterial.isFixedDefaultMaterial = false;
			mtrl.isFixedDefaultMaterial = true;
			AnimationDesignGraphicWindow.fixedDefaultMaterial = mtrl;
		}

		public void clearFixedDefaultMaterialToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (AnimationDesignGraphicWindow.fixedDefaultMaterial != null) AnimationDesignGraphicWindow.fixedDefaultMaterial.isFixedDefaultMaterial = false;
			AnimationDesignGraphicWindow.fixedDefaultMaterial = null;
		}

		/// <summary>Selects the polygons that use the selected material; add keeps the current selection.</summary>
		public void SelectPolygonByMaterial(bool add)
		{
			SkinMaterial mtrl = SelectedMaterial;
			if (mtrl == null) return;
			foreach (BaseComponent com in AllComponents())
				for (int i = 0; i < com.totalNumPolys; i++)
				{
					BasePolygon p = com.ar_Polys[i];
					if (p == null) continue;
					if (p.skinMaterial == mtrl) p.selected = true;
					else if (!add) p.selected = false;
				}
			graphicWindow.UpdateAllViews();
		}

		/// <summary>Selects the characters with a polygon of the selected material.</summary>
		public void SelectObjectsByMaterial(bool add)
		{
			SkinMaterial mtrl = SelectedMaterial;
			if (mtrl == null) return;
			foreach (object o in graphicWindow.modelDesigner.AllModelCharacters)
			{
				CharacterHolder ch = o as CharacterHolder;
				if (ch == null) continue;
				bool uses = false;
				foreach (BaseComponent com in ch.components) if (com.skinMaterialsUsed.Contains(mtrl)) uses = true;
				if (uses) ch.Selected = true;
				else if (!add) ch.Selected = false;
			}
			graphicWindow.UpdateAllViews();
		}

		/// <summary>Selects by the material, adding to what is selected.</summary>
		public void SelectObjectsByMaterialCascade()
		{
			SelectObjectsByMaterial(true);
		}

		/// <summary>Selects the objects that use any material of the selected objects.</summary>
		public void SelectObjectsCascadeByMaterial()
		{
			ArrayList materials = new ArrayList();
			foreach (object o in graphicWindow.modelDesigner.AllModelCharacters)
			{
				CharacterHolder ch = o as CharacterHolder;
				if (ch == null || !ch.Selected) continue;
				foreach (BaseComponent com in ch.components) foreach (SkinMaterial sm in com.skinMaterialsUsed) if (!materials.Contains(sm)) materials.Add(sm);
			}
			foreach (object o in graphicWindow.modelDesigner.AllModelCharacters)
			{
				CharacterHolder ch = o as CharacterHolder;
				if (ch == null) continue;
				foreach (BaseComponent com in ch.components) foreach (SkinMaterial sm in com.skinMaterialsUsed) if (materials.Contains(sm)) ch.Selected = true;
			}
			graphicWindow.UpdateAllViews();
		}

		/// <summary>Selects the objects of the selected material and copies them to the clipboard as Collada.</summary>
		public void SelectObjectsAndClipBoardCopyByMaterial_Dae(bool add)
		{
			SelectObjectsByMaterial(add);
			mainForm.mnuClipboardCopyDae.PerformClick();
		}

		/// <summary>Selects the objects of the selected material and copies them to the clipboard as FBX.</summary>
		public void SelectObjectsAndClipBoardCopyByMaterial_Fbx(bool add)
		{
			SelectObjectsByMaterial(add);
			mainForm.mnuClipboardCopyFbx.PerformClick();
		}

		/// <summary>Selects the objects of the selected material and copies them to the clipboard as OBJ.</summary>
		public void SelectObjectsAndClipBoardCopyByMaterial_Obj(bool add)
		{
			SelectObjectsByMaterial(add);
			mainForm.mnuClipboardCopyObj.PerformClick();
		}

		#endregion

		#region list events

		private void listView1_DoubleClick(object sender, EventArgs e)
		{
			Assign();
		}

		/// <summary>
		/// Only a left press on the selected material renames it. Mono's list begins a rename on any press of the
		/// selected item, ending an open one first with the queued events handled, the button's release among them,
		/// which clears the pressed item that the press reads next: a right click during a rename ended the program.
		/// </summary>
		private void listView1_MouseDown(object sender, MouseEventArgs e)
		{
			listView1.LabelEdit = e.Button == MouseButtons.Left;
		}

		private void listView1_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			if (e.Label == null) return;
			SkinMaterial mtrl = (SkinMaterial)listView1.Items[e.Item].Tag;
			string name = e.Label.Trim();
			if (name == string.Empty || (name != mtrl.name && GetExistingMaterialNames().Contains(name)))
			{
				e.CancelEdit = true;
				return;
			}
			mtrl.name = name;
			mainForm.simpleMaterialControl.UpdateMaterialName(mtrl);
			graphicWindow.modelDesigner.SceneModified = true;
		}

		private void newToolStripMenuItem_Click(object sender, EventArgs e) { AddNewItem(null); }
		private void assignToolStripMenuItem_Click(object sender, EventArgs e) { Assign(); }
		private void deleteToolStripMenuItem_Click(object sender, EventArgs e) { DeleteSelectedMaterials(); }
		private void deleteUnusedToolStripMenuItem_Click(object sender, EventArgs e) { DeleteUnusedMaterials(); }
		private void copyToolStripMenuItem_Click(object sender, EventArgs e) { Copy(SelectedMaterial); }

		#endregion
	}
}
