using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Creating terrain objects of the character library: a grid mesh built flat or from the grey
	/// levels of an image, or a mesh file; the land heights are generated from the mesh before the
	/// terrain is stored.
	/// </summary>
	public partial class AnimationExplorer
	{
		/// <summary>Distance between two grid points of a generated terrain.</summary>
		internal const float TerrainGridSpacing = 2f;
		/// <summary>Height given to white in a height image (black is 0).</summary>
		internal const float TerrainMaxHeight = 20f;
		/// <summary>Grid points along each side of a generated terrain.</summary>
		internal const int TerrainGridPoints = 51;

		private void mnuPlaneSkin_Click(object sender, System.EventArgs e)
		{
			if (treeViewCharacter.SelectedNode == null)
				return;
			BaseExplorerOperation.TVCNodeAttribute tvcn = (BaseExplorerOperation.TVCNodeAttribute)treeViewCharacter.SelectedNode;
			if (tvcn.isCharacterNode && tvcn.Nodes.Count == 0)
				return;
			if (tvcn.isCharacterNode)
			{
				string modelName = null;
				string textureName;
				if (CreateTerrainCharacter(tvcn, true, true, ref modelName, out textureName))
					PopulateTypeAndCharacterTreeNodes(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.groupNode.Text, tvcn.Text, textureName);
			}
		}

		private void menuItemImportTerrainSkinFromImageFile_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn = treeViewCharacter.SelectedNode as BaseExplorerOperation.TVCNodeAttribute;
			if (tvcn == null || !tvcn.isCharacterNode || tvcn.characterID == -1)
				return;
			string modelName = null;
			string textureName;
			if (CreateTerrainCharacter(tvcn, false, true, ref modelName, out textureName))
				PopulateTypeAndCharacterTreeNodes(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.groupNode.Text, tvcn.Text, textureName);
		}

		/// <summary>Creates a terrain in the selected group from an X file; its heights are sampled from the mesh.</summary>
		private void menuItemTVCCreateTerrainCharacterFromMeshFile_Click(object sender, System.EventArgs e)
		{
			BaseExplorerOperation.TVCNodeAttribute tvcn;
			string fileName = AskFileForSelectedGroup("x files (*.x)|*.x", out tvcn);
			if (fileName == null)
				return;
			string characterName = UniqueNameInGroup(tvcn, AnimationStorer.GetFileNameNoExtensionFromFullName(fileName));
			if (SaveTerrainCharacter(tvcn, false, fileName, true, characterName, string.Empty,
				AnimationStorer.GeneratCharacterThumbneilImage(fileName, (AbstractGraphicWindow)this.graphicWindow)))
			{
				PopulateTypeAndCharacterTreeNodes(tvcn.rootNode.Text, tvcn.typeNode.Text, tvcn.Text, characterName, null);
			}
		}

		/// <summary>
		/// Builds a terrain grid (flat with isPlane, else with heights from the grey levels of an
		/// image the user picks) and stores it in the group of tvcn (named characterName, or
		/// "terrain" made unique in the group when empty), or with isForSkin as a new skin of the
		/// character tvcn. textureName is the skin name: the image's file name, or "Plane". False
		/// when the user cancels or the terrain cannot be built.
		/// </summary>
		private bool CreateTerrainCharacter(BaseExplorerOperation.TVCNodeAttribute tvcn, bool isPlane, bool isForSkin, ref string characterName, out string textureName)
		{
			textureName = null;
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			int numColumns = TerrainGridPoints;
			int numRows = TerrainGridPoints;
			float[,] heights = new float[numColumns, numRows];
			string skinName = "Plane";
			Bitmap thumbnail = null;
			if (!isPlane)
			{
				MyOpenFileDialog dialog = new MyOpenFileDialog("Terrain height image", false, window, null, true,
					AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", ImageFileFilter, 0, false, false);
				if (dialog.ShowMyDialog() != DialogResult.OK)
					return false;
				using (Bitmap image = new Bitmap(dialog.FileName))
				{
					heights = ReadTerrainHeights(image, numColumns, numRows);
					thumbnail = new Bitmap(image);
				}
				skinName = AnimationStorer.GetFileNameNoExtensionFromFullName(dialog.FileName);
			}
			if (isForSkin)
				characterName = tvcn.Text;
			else if (string.IsNullOrEmpty(characterName))
			{
				ArrayList names = new ArrayList();
				foreach (TreeNode node in tvcn.Nodes)
					names.Add(node.Text);
				characterName = My3DUtil.GetUniqueName(names, "terrain");
			}

			string xFile = Path.Combine(Path.GetTempPath(), (isPlane ? "Plane" : "Terrain") + ".x");
			try
			{
				WriteTerrainGridXFile(xFile, heights, TerrainGridSpacing);
				if (thumbnail == null)
					thumbnail = AnimationStorer.GeneratCharacterThumbneilImage(xFile, window);
				if (!SaveTerrainCharacter(tvcn, isForSkin, xFile, false, characterName, skinName, thumbnail))
					return false;
			}
			finally
			{
				if (thumbnail != null)
					thumbnail.Dispose();
				try
				{
					File.Delete(xFile);
				}
				catch (IOException) { }
			}
			textureName = skinName;
			return true;
		}

		/// <summary>
		/// The grey levels of the image sampled on a numColumns x numRows grid as terrain heights
		/// (white TerrainMaxHeight, black 0); row 0 of the image is the far (largest z) edge.
		/// </summary>
		internal static float[,] ReadTerrainHeights(Bitmap image, int numColumns, int numRows)
		{
			float[,] heights = new float[numColumns, numRows];
			for (int i = 0; i < numColumns; i++)
			{
				for (int j = 0; j < numRows; j++)
				{
					Color c = image.GetPixel(i * (image.Width - 1) / (numColumns - 1), (numRows - 1 - j) * (image.Height - 1) / (numRows - 1));
					heights[i, j] = (c.R * 0.299f + c.G * 0.587f + c.B * 0.114f) / 255f * TerrainMaxHeight;
				}
			}
			return heights;
		}

		/// <summary>
		/// Loads a terrain on the X file, generates its land heights from the mesh (by sampling a
		/// grid, or from the mesh's own grid points when bySampling is false) and adds it to the
		/// group of tvcn, or with isForSkin as a skin of the character tvcn.
		/// </summary>
		private bool SaveTerrainCharacter(BaseExplorerOperation.TVCNodeAttribute tvcn, bool isForSkin, string xFile, bool bySampling,
			string characterName, string skinName, Bitmap thumbnail)
		{
			AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
			TerrainCharacter character = new TerrainCharacter(-1, -1, string.Empty, false, string.Empty, string.Empty, string.Empty, string.Empty, false,
				Path.GetDirectoryName(xFile) + Path.DirectorySeparatorChar, Path.GetFileName(xFile), window, false, false);
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (!character.InitializeCharacter(window.device, true))
				{
					MessageBox.Show("Failed to create the " + characterName + " object.");
					return false;
				}
				MeshContainerDerived meshContainer = (MeshContainerDerived)character.frameRoot.MeshContainer;
				TerrainHeightProcessingForm form = new TerrainHeightProcessingForm(character, meshContainer.MeshData.Mesh, bySampling, this.graphicWindow, this);
				if (this.graphicWindow.ShowDialog(form) != DialogResult.OK)
					return false;
				int characterID, meshID;
				if (isForSkin)
				{
					characterID = tvcn.characterID;
					System.Data.DataSet dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
					if (dsCharacter == null)
						return false;
					AnimationStorer.PopulateCharacterIndividualDataSet(dsCharacter, character, skinName, true, false, out meshID);
				}
				else
				{
					if (this.dsCharacterList == null)
						this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
					characterID = -1;
					AnimationStorer.AddCharacterToDataSet(this.dsCharacterList, character, ref characterID, tvcn.rootNode.Text, tvcn.typeNode.Text,
						tvcn.Text, characterName, skinName, out meshID);
				}
				AnimationStorer.SaveCharacterThumbneilImage(thumbnail, characterID, meshID);
				this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
				return true;
			}
			finally
			{
				character.Dispose();
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Writes a text X file holding one mesh: a grid centred on the origin in the XZ plane,
		/// spacing apart, with heights[i, j] as the y of column i (along x) and row j (along z),
		/// vertex normals, texture coordinates spanning the grid and one white material.
		/// </summary>
		private static void WriteTerrainGridXFile(string fileName, float[,] heights, float spacing)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			int numColumns = heights.GetLength(0);
			int numRows = heights.GetLength(1);
			int numVertices = numColumns * numRows;
			int numFaces = (numColumns - 1) * (numRows - 1) * 2;
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("xof 0303txt 0032");
			sb.AppendLine("Frame Terrain {");
			sb.AppendLine(" FrameTransformMatrix { 1.0,0.0,0.0,0.0,0.0,1.0,0.0,0.0,0.0,0.0,1.0,0.0,0.0,0.0,0.0,1.0;; }");
			sb.AppendLine(" Mesh TerrainMesh {");
			sb.AppendLine("  " + numVertices + ";");
			for (int j = 0; j < numRows; j++)
			{
				for (int i = 0; i < numColumns; i++)
				{
					float x = (i - (numColumns - 1) * 0.5f) * spacing;
					float z = (j - (numRows - 1) * 0.5f) * spacing;
					sb.Append("  " + x.ToString("R", ci) + ";" + heights[i, j].ToString("R", ci) + ";" + z.ToString("R", ci) + ";");
					sb.AppendLine(j * numColumns + i == numVertices - 1 ? ";" : ",");
				}
			}
			string faces = GetTerrainGridFaces(numColumns, numRows, numFaces);
			sb.AppendLine("  " + numFaces + ";");
			sb.Append(faces);

			sb.AppendLine("  MeshNormals {");
			sb.AppendLine("   " + numVertices + ";");
			for (int j = 0; j < numRows; j++)
			{
				for (int i = 0; i < numColumns; i++)
				{
					// Central differences of the heights (one-sided at the edges).
					float dx = (heights[Math.Min(i + 1, numColumns - 1), j] - heights[Math.Max(i - 1, 0), j]) / ((Math.Min(i + 1, numColumns - 1) - Math.Max(i - 1, 0)) * spacing);
					float dz = (heights[i, Math.Min(j + 1, numRows - 1)] - heights[i, Math.Max(j - 1, 0)]) / ((Math.Min(j + 1, numRows - 1) - Math.Max(j - 1, 0)) * spacing);
					SlimDX.Vector3 n = SlimDX.Vector3.Normalize(new SlimDX.Vector3(-dx, 1f, -dz));
					sb.Append("   " + n.X.ToString("R", ci) + ";" + n.Y.ToString("R", ci) + ";" + n.Z.ToString("R", ci) + ";");
					sb.AppendLine(j * numColumns + i == numVertices - 1 ? ";" : ",");
				}
			}
			sb.AppendLine("   " + numFaces + ";");
			sb.Append(faces);
			sb.AppendLine("  }");

			sb.AppendLine("  MeshTextureCoords {");
			sb.AppendLine("   " + numVertices + ";");
			for (int j = 0; j < numRows; j++)
			{
				for (int i = 0; i < numColumns; i++)
				{
					float u = (float)i / (numColumns - 1);
					float v = 1f - (float)j / (numRows - 1);
					sb.Append("   " + u.ToString("R", ci) + ";" + v.ToString("R", ci) + ";");
					sb.AppendLine(j * numColumns + i == numVertices - 1 ? ";" : ",");
				}
			}
			sb.AppendLine("  }");

			sb.AppendLine("  MeshMaterialList {");
			sb.AppendLine("   1;");
			sb.AppendLine("   " + numFaces + ";");
			for (int f = 0; f < numFaces; f++)
				sb.AppendLine("   0" + (f == numFaces - 1 ? ";" : ","));
			sb.AppendLine("   Material {");
			sb.AppendLine("    1.0;1.0;1.0;1.0;;");
			sb.AppendLine("    0.0;");
			sb.AppendLine("    0.0;0.0;0.0;;");
			sb.AppendLine("    0.0;0.0;0.0;;");
			sb.AppendLine("   }");
			sb.AppendLine("  }");
			sb.AppendLine(" }");
			sb.AppendLine("}");
			File.WriteAllText(fileName, sb.ToString());
		}

		/// <summary>The face list of the grid: two clockwise (seen from above) triangles per cell.</summary>
		private static string GetTerrainGridFaces(int numColumns, int numRows, int numFaces)
		{
			StringBuilder sb = new StringBuilder();
			int f = 0;
			for (int j = 0; j < numRows - 1; j++)
			{
				for (int i = 0; i < numColumns - 1; i++)
				{
					int v = j * numColumns + i;
					sb.AppendLine("  3;" + v + "," + (v + numColumns) + "," + (v + 1) + ";,");
					f++;
					sb.AppendLine("  3;" + (v + 1) + "," + (v + numColumns) + "," + (v + numColumns + 1) + ";" + (++f == numFaces ? ";" : ","));
				}
			}
			return sb.ToString();
		}
	}
}
