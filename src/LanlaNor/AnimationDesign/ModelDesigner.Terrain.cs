using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Terrain tool, Create New: a terrain grid in the scene with the heights of a height image
        /// the user picks, read as the library's terrain from an image is
        /// (AnimationExplorer.ReadTerrainHeights), its outer edges at the ground unless the panel's
        /// "including outer edges" is on, as one undo step.
        /// </summary>
        public void CreateTerrainFromImage()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            MyOpenFileDialog dialog = new MyOpenFileDialog("Terrain height image", false, graphicWindow, null, true,
                AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", AnimationExplorer.ImageFileFilter, 0, false, false);
            if (dialog.ShowMyDialog() != DialogResult.OK)
            {
                return;
            }
            float[,] heights;
            try
            {
                using (Bitmap image = new Bitmap(dialog.FileName))
                {
                    heights = AnimationExplorer.ReadTerrainHeights(image, AnimationExplorer.TerrainGridPoints, AnimationExplorer.TerrainGridPoints);
                }
            }
            catch (ArgumentException)
            {
                // A file that is no image is refused as the background image tool refuses it.
                MessageBox.Show("The selected file is invalid.");
                return;
            }
            if (!this.terrainCtrl.cbxIncludingOuterEdges.Checked)
            {
                // The outer edges are left out of the image's heights: they stay at the ground (black).
                int last = AnimationExplorer.TerrainGridPoints - 1;
                for (int k = 0; k <= last; k++)
                {
                    heights[0, k] = heights[last, k] = heights[k, 0] = heights[k, last] = 0f;
                }
            }
            CreateTerrain(heights, AnimationExplorer.TerrainGridSpacing, "Terrain");
        }

        /// <summary>
        /// Adds a grid of quads centred on the origin in the XZ plane, spacing apart, facing up,
        /// with heights[i, j] as the y of column i (along x) and row j (along z), as a new object.
        /// </summary>
        public CharacterHolder CreateTerrain(float[,] heights, float spacing, string name)
        {
            int numColumns = heights.GetLength(0);
            int numRows = heights.GetLength(1);
            Component component = new Component();
            component.ExpandVertexArray(numColumns * numRows);
            component.ExpandEdgeArray(numColumns * (numRows - 1) + numRows * (numColumns - 1));
            component.ExpandPolyArray((numColumns - 1) * (numRows - 1));
            Vertex[,] vertices = new Vertex[numColumns, numRows];
            for (int j = 0; j < numRows; j++)
            {
                for (int i = 0; i < numColumns; i++)
                {
                    Vertex v = new Vertex(component);
                    component.AddVertexIntoArray(v);
                    component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX =
                        new Vector3((i - (numColumns - 1) * 0.5f) * spacing, heights[i, j], (j - (numRows - 1) * 0.5f) * spacing);
                    vertices[i, j] = v;
                }
            }
            SkinMaterial skinMat = CreateBasicObjectOp.GetDefaultMaterial(materialLibraryControl.skinMaterials);
            for (int j = 0; j < numRows - 1; j++)
            {
                for (int i = 0; i < numColumns - 1; i++)
                {
                    Polygon poly;
                    Util.CreatePolygon(component, new ArrayList { vertices[i, j], vertices[i, j + 1], vertices[i + 1, j + 1], vertices[i + 1, j] }, null, out poly);
                    poly.skinMaterial = skinMat;
                }
            }
            CharacterHolder ch = CharacterHolder.CreateCharacter(this, name, component, null, new ArrayList { skinMat }, false, false, false);
            this.OnInfoAddCharacterHolder("Create terrain", new ArrayList { ch }, null, true);
            graphicWindow.UpdateAllViews();
            return ch;
        }

        /// <summary>
        /// Terrain tool, Create Height Maps: the heights of the selected meshes seen from above on
        /// the terrain grid over their extent, saved where the user says as a grey BMP
        /// (lowest black, highest white) or, with dds, as a DDS R32F of the heights; row 0 is the
        /// far (largest z) edge, as a height image is read.
        /// </summary>
        public void CreateTerrainHeightMap(bool dds)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            float[,] heights = SampleTerrainHeights(AllSelectedEditableMeshCharacters, AnimationExplorer.TerrainGridPoints, AnimationExplorer.TerrainGridPoints);
            if (heights == null)
            {
                return;
            }
            string ext = dds ? ".dds" : ".bmp";
            MySaveFileDialog dialog = new MySaveFileDialog("Height Map", false, null, graphicWindow, null, true,
                AbstractGraphicWindow.ApplicationFolderPathData + "\\Media", ext + " files (*" + ext + ")|*" + ext, 0, false);
            if (dialog.ShowMyDialog() != DialogResult.OK)
            {
                return;
            }
            SaveTerrainHeightMap(heights, AnimationStorer.CorrectFileName(dialog.FileName, ext), dds);
        }

        /// <summary>
        /// The top height of the meshes under each point of a numColumns x numRows grid over their
        /// X/Z extent (column i along x, row j along z), as a ray cast straight down would find it;
        /// points over no polygon take the lowest height. Null when the objects have no polygon.
        /// </summary>
        public static float[,] SampleTerrainHeights(ArrayList characters, int numColumns, int numRows)
        {
            ArrayList triangles = new ArrayList();
            Vector3 min = new Vector3(float.MaxValue), max = new Vector3(float.MinValue);
            foreach (CharacterHolder ch in characters)
            {
                foreach (Component c in ch.components)
                {
                    foreach (Polygon poly in c.ar_Polys)
                    {
                        if (poly == null)
                        {
                            continue;
                        }
                        BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
                        for (int k = 1; k + 1 < verts.Length; k++)
                        {
                            Vector3[] t = { BaseVertex.ComputeWorldPosition(verts[0]), BaseVertex.ComputeWorldPosition(verts[k]), BaseVertex.ComputeWorldPosition(verts[k + 1]) };
                            triangles.Add(t);
                            foreach (Vector3 p in t)
                            {
                                min = new Vector3(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
                                max = new Vector3(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
                            }
                        }
                    }
                }
            }
            if (triangles.Count == 0)
            {
                return null;
            }
            float[,] heights = new float[numColumns, numRows];
            for (int i = 0; i < numColumns; i++)
            {
                for (int j = 0; j < numRows; j++)
                {
                    float x = min.X + i * (max.X - min.X) / (numColumns - 1);
                    float z = min.Z + j * (max.Z - min.Z) / (numRows - 1);
                    float top = min.Y;
                    foreach (Vector3[] t in triangles)
                    {
                        // Barycentric weights of (x, z) in the triangle seen from above; a point on
                        // an edge or corner counts for the triangles that share it.
                        float d = (t[1].Z - t[2].Z) * (t[0].X - t[2].X) + (t[2].X - t[1].X) * (t[0].Z - t[2].Z);
                        if (Math.Abs(d) < 1e-12f)
                        {
                            continue;
                        }
                        float w0 = ((t[1].Z - t[2].Z) * (x - t[2].X) + (t[2].X - t[1].X) * (z - t[2].Z)) / d;
                        float w1 = ((t[2].Z - t[0].Z) * (x - t[2].X) + (t[0].X - t[2].X) * (z - t[2].Z)) / d;
                        float w2 = 1f - w0 - w1;
                        if (w0 >= -1e-4f && w1 >= -1e-4f && w2 >= -1e-4f)
                        {
                            top = Math.Max(top, w0 * t[0].Y + w1 * t[1].Y + w2 * t[2].Y);
                        }
                    }
                    heights[i, j] = top;
                }
            }
            return heights;
        }

        /// <summary>Writes the heights as a grey BMP (lowest black, highest white) or as a DDS R32F, row 0 the far (largest z) edge.</summary>
        public static void SaveTerrainHeightMap(float[,] heights, string fileName, bool dds)
        {
            int numColumns = heights.GetLength(0);
            int numRows = heights.GetLength(1);
            float[,] texels = new float[numColumns, numRows];
            float low = float.MaxValue, high = float.MinValue;
            for (int i = 0; i < numColumns; i++)
            {
                for (int j = 0; j < numRows; j++)
                {
                    texels[i, numRows - 1 - j] = heights[i, j];
                    low = Math.Min(low, heights[i, j]);
                    high = Math.Max(high, heights[i, j]);
                }
            }
            if (dds)
            {
                using (BinaryWriter writer = new BinaryWriter(new FileStream(fileName, FileMode.Create, FileAccess.Write)))
                {
                    new DdsFile().Save(writer, texels);
                }
                return;
            }
            using (Bitmap image = new Bitmap(numColumns, numRows))
            {
                for (int x = 0; x < numColumns; x++)
                {
                    for (int y = 0; y < numRows; y++)
                    {
                        int grey = high > low ? (int)Math.Round(255f * (texels[x, y] - low) / (high - low)) : 0;
                        image.SetPixel(x, y, Color.FromArgb(grey, grey, grey));
                    }
                }
                image.Save(fileName, System.Drawing.Imaging.ImageFormat.Bmp);
            }
        }
    }
}
