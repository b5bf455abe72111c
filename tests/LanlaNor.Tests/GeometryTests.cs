using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Meshes built through the program's own polygon creation (Util.CreatePolygon).</summary>
    static class Meshes
    {
        /// <summary>
        /// A ModelDesigner needs the whole main form (its constructor builds every tool into the
        /// form's panels), so the steps that read designer settings get one made without its
        /// constructor, its form holding only unchecked menu items.
        /// </summary>
        public static ModelDesigner BareDesigner()
        {
            ModelDesigner md = (ModelDesigner)FormatterServices.GetUninitializedObject(typeof(ModelDesigner));
            AnimationDesignForm form = (AnimationDesignForm)FormatterServices.GetUninitializedObject(typeof(AnimationDesignForm));
            GC.SuppressFinalize(form);
            foreach (FieldInfo f in typeof(AnimationDesignForm).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == typeof(System.Windows.Forms.MenuItem)) f.SetValue(form, new System.Windows.Forms.MenuItem());
            md.mainForm = form;
            return md;
        }

        /// <summary>Puts the component into a new object the way the creation tools do.</summary>
        public static CharacterHolder InHolder(Component c)
        {
            return CharacterHolder.CreateCharacter(BareDesigner(), "Box", c, null, null, false, false, false);
        }

        public static Vertex AddVertex(Component c, float x, float y, float z)
        {
            Vertex v = new Vertex(c);
            c.AddVertexIntoArray(v);
            c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = new Vector3(x, y, z);
            return v;
        }

        /// <summary>A closed cube of six outward quads, side 2 around the origin; face 3 is the top (+Y).</summary>
        public static Component Cube()
        {
            Component c = new Component();
            Vertex[] v = new Vertex[8];
            for (int i = 0; i < 8; i++)
                v[i] = AddVertex(c, (i & 1) != 0 ? 1 : -1, (i & 2) != 0 ? 1 : -1, (i & 4) != 0 ? 1 : -1);
            int[][] faces = { new[] { 0, 2, 3, 1 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 }, new[] { 2, 6, 7, 3 }, new[] { 0, 4, 6, 2 }, new[] { 1, 3, 7, 5 } };
            foreach (int[] f in faces)
            {
                Polygon p;
                Util.CreatePolygon(c, new ArrayList { v[f[0]], v[f[1]], v[f[2]], v[f[3]] }, null, out p);
            }
            return c;
        }

        /// <summary>An open tube of n outward quads around Y, radius 1, vertex rings at y = 0..rings.</summary>
        public static Component Tube(int n, int rings, out Vertex[,] v)
        {
            Component c = new Component();
            v = new Vertex[rings + 1, n];
            for (int r = 0; r <= rings; r++)
                for (int i = 0; i < n; i++)
                    v[r, i] = AddVertex(c, (float)Math.Cos(2 * Math.PI * i / n), r, (float)Math.Sin(2 * Math.PI * i / n));
            for (int r = 0; r < rings; r++)
                for (int i = 0; i < n; i++)
                {
                    Polygon p;
                    Util.CreatePolygon(c, new ArrayList { v[r, i], v[r + 1, i], v[r + 1, (i + 1) % n], v[r, (i + 1) % n] }, null, out p);
                }
            return c;
        }

        public static Vector3 Pos(BaseVertex v)
        {
            return v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
        }

        /// <summary>Edges with a polygon missing on one side.</summary>
        public static int OpenEdges(Component c)
        {
            int n = 0;
            foreach (BaseEdge e in c.ar_Edges)
                if (e != null && (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)) n++;
            return n;
        }

        /// <summary>
        /// Asserts the mesh is well linked: polygons have distinct corners joined by their own
        /// edges, no two edges join the same vertices, and neighbours walk shared edges oppositely.
        /// </summary>
        public static void AssertSound(Component c)
        {
            Hashtable pairs = new Hashtable();
            foreach (BaseEdge e in c.ar_Edges)
            {
                if (e == null) continue;
                int a = BaseEdge.GetVertA(e).vertexIndexInArray, b = BaseEdge.GetVertB(e).vertexIndexInArray;
                Assert.NotEqual(a, b);
                string key = Math.Min(a, b) + "-" + Math.Max(a, b);
                Assert.False(pairs.ContainsKey(key), "two edges join " + key);
                pairs[key] = e;
            }
            foreach (BasePolygon p in c.ar_Polys)
            {
                if (p == null) continue;
                BaseVertex[] pv = BasePolygon.GetVertexArray(p);
                for (int i = 0; i < pv.Length; i++)
                {
                    Assert.Equal(i, Array.IndexOf(pv, pv[i]));
                    BaseEdge e = BaseVertex.GetCommonEdge(pv[i], pv[(i + 1) % pv.Length]);
                    Assert.NotNull(e);
                    Assert.Contains(e, BasePolygon.GetEdgeArray(p));
                    Assert.True(BaseEdge.GetPolyA(e) == p || BaseEdge.GetPolyB(e) == p);
                }
            }
            Assert.Equal(0, MisorientedEdges(c));
        }

        /// <summary>Edges whose two polygons walk them the same way (broken orientation).</summary>
        public static int MisorientedEdges(Component c)
        {
            int n = 0;
            foreach (BaseEdge e in c.ar_Edges)
            {
                if (e == null || BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null) continue;
                if (Walks(BaseEdge.GetPolyA(e), e) == Walks(BaseEdge.GetPolyB(e), e)) n++;
            }
            return n;
        }

        static bool Walks(BasePolygon p, BaseEdge e)
        {
            BaseVertex[] pv = BasePolygon.GetVertexArray(p);
            int k = Array.IndexOf(pv, BaseEdge.GetVertA(e));
            return pv[(k + 1) % pv.Length] == BaseEdge.GetVertB(e);
        }
    }

    public class GeometryTests
    {
        // The program's smoothing weights (Util.SubDivideComponent): 4 * 1.12 / n^2 per edge for n edges.
        const float Valence3Weight = 4f * 1.12f / 9f, Valence4Weight = 4f * 1.12f / 16f;

        [Fact]
        public void SubdividingCubeOnceGivesTwentyFourQuadsWithSmoothedPositions()
        {
            Component cube = Meshes.Cube();
            Assert.Equal(new[] { 8, 12, 6 }, new[] { cube.totalNumVertexs, cube.totalNumEdges, cube.totalNumPolys });

            // the level build the subdivision command runs before it rebuilds the shown mesh
            // (the mesh itself needs the Direct3D window)
            Component sub;
            Component.SubDivideComponent(cube, 1, out sub);

            Assert.NotSame(cube, sub);
            Assert.Same(sub, cube.mostSubDivisionMeshComponent);
            Assert.Same(cube, sub.baseMeshComponent);
            Assert.Equal(new[] { 26, 48, 24 }, new[] { sub.totalNumVertexs, sub.totalNumEdges, sub.totalNumPolys });
            for (int i = 0; i < sub.totalNumPolys; i++) Assert.Equal(4, BasePolygon.GetVertexArray(sub.ar_Polys[i]).Length);
            Assert.Equal(0, Meshes.OpenEdges(sub));
            Meshes.AssertSound(sub);
            // corners keep their index; edge points follow (8..19), face points last (20..25)
            float corner = 1f - Valence3Weight, edge = 1f - Valence4Weight;
            AssertNear(new Vector3(corner, corner, corner), Meshes.Pos(sub.ar_Vertexs[7]));
            AssertNear(new Vector3(-corner, -corner, -corner), Meshes.Pos(sub.ar_Vertexs[0]));
            for (int i = 8; i < 20; i++)
            {
                Vector3 p = Meshes.Pos(sub.ar_Vertexs[i]);
                Assert.Equal(2 * edge * edge, p.LengthSquared(), 4);
            }
            for (int i = 20; i < 26; i++) Assert.Equal(1f, Meshes.Pos(sub.ar_Vertexs[i]).Length(), 4);

            // a second level is built on top of the first: four quads per quad
            Component.SubDivideComponent(cube, 2, out sub);
            Assert.Equal(96, sub.totalNumPolys);
            Meshes.AssertSound(sub);
            // level 0 shows the base mesh again
            Component.SubDivideComponent(cube, 0, out sub);
            Assert.Same(cube, sub);
            Assert.Same(cube, cube.mostSubDivisionMeshComponent);
        }

        /// <summary>A cube creased at 0.5 built to level 3: the middle level's crease lies between the authored weight and the sharpened one.</summary>
        [Fact]
        public void CreaseWeightBlendsGraduallyAcrossTheLevels()
        {
            Component cube = Meshes.Cube();
            for (int i = 0; i < cube.totalNumEdges; i++) cube.ar_EdgeSubdCreaseValues[i].creaseWeight = 0.5f;
            Component sub;
            Component.SubDivideComponent(cube, 3, out sub);
            Assert.InRange(sub.subdivisionParentComponent.ar_EdgeSubdCreaseValues[0].creaseWeight, 0.6f, 0.9f);
        }

        [Fact]
        public void MovingCageUpdatesSubdivisionLikeAFreshBuild()
        {
            Component cube = Meshes.Cube();
            Component sub;
            Component.SubDivideComponent(cube, 2, out sub);
            Vector3 before = Meshes.Pos(sub.ar_Vertexs[7]);
            cube.ar_VertexGeometryInfos[7].vPos_XXX = new Vector3(2, 3, 2);
            Util.SmoothSubdivisionComponent(cube, true);
            Component updated = cube.mostSubDivisionMeshComponent;

            Component fresh = Meshes.Cube();
            fresh.ar_VertexGeometryInfos[7].vPos_XXX = new Vector3(2, 3, 2);
            Component expected;
            Component.SubDivideComponent(fresh, 2, out expected);

            Assert.Equal(expected.totalNumVertexs, updated.totalNumVertexs);
            for (int i = 0; i < expected.totalNumVertexs; i++)
                AssertNear(Meshes.Pos(expected.ar_Vertexs[i]), Meshes.Pos(updated.ar_Vertexs[i]));
            Assert.Same(sub, updated);
            Assert.True(Meshes.Pos(updated.ar_Vertexs[7]).Y - before.Y > 0.5f);
        }

        [Fact]
        public void RebuildingSymmetrySideMirrorsTheKeptHalf()
        {
            // a strip of four quads across x = 0; the negative half is lifted by 0.5
            Component c = new Component();
            c.symmetryAxis = 0;
            Vertex[,] v = new Vertex[2, 5];
            for (int r = 0; r < 2; r++)
                for (int i = 0; i < 5; i++)
                    v[r, i] = Meshes.AddVertex(c, i - 2, r + (i < 2 ? 0.5f : 0f), 0);
            for (int i = 0; i < 4; i++)
            {
                Polygon p;
                Util.CreatePolygon(c, new ArrayList { v[0, i], v[1, i], v[1, i + 1], v[0, i + 1] }, null, out p);
            }

            Util.RebuildSymmetrySide(c, true);
            c.TidyUpSubobjectArrays();

            Assert.Equal(new[] { 10, 13, 4 }, new[] { c.totalNumVertexs, c.totalNumEdges, c.totalNumPolys });
            Assert.Equal(10, Meshes.OpenEdges(c));
            Meshes.AssertSound(c);
            int mirrored = 0;
            for (int i = 0; i < c.totalNumVertexs; i++)
            {
                Vector3 p = Meshes.Pos(c.ar_Vertexs[i]);
                Assert.True(p.Y == 0f || p.Y == 1f, "vertex " + p + " kept the lifted height");
                if (p.X < 0) mirrored++;
            }
            Assert.Equal(4, mirrored);
        }

        [Fact]
        public void QuadCapClosesARingWithAGridOfQuads()
        {
            Vertex[,] v;
            Component c = Meshes.Tube(8, 1, out v);
            ArrayList ring = new ArrayList();
            for (int i = 0; i < 8; i++) ring.Add(v[1, i]);
            // the grid corners are the ring vertices weighted 1
            v[1, 0].weight = 1f;
            v[1, 2].weight = 1f;

            Util.QuadCap(c, ring);

            Assert.Equal(8 + 4, c.totalNumPolys);
            Assert.Equal(17, c.totalNumVertexs);
            for (int i = 8; i < 12; i++) Assert.Equal(4, BasePolygon.GetVertexArray(c.ar_Polys[i]).Length);
            AssertNear(new Vector3(0, 1, 0), Meshes.Pos(c.ar_Vertexs[16]));
            Assert.Equal(8, Meshes.OpenEdges(c)); // only the bottom ring stays open
            Meshes.AssertSound(c);
        }

        [Fact]
        public void RemovingTheEdgeBetweenTwoFacesKeepsTheSmoothingGroupsOfBoth()
        {
            Component c = Meshes.Cube();
            // the bottom (-Z) face and the front (-Y) face share the edge of vertices 0 and 1
            ((Polygon)c.ar_Polys[0]).smoothFlags = 1;
            ((Polygon)c.ar_Polys[2]).smoothFlags = 2;
            BaseEdge shared = BaseVertex.GetCommonEdge(c.ar_Vertexs[0], c.ar_Vertexs[1]);

            Util.RemoveClosedEdges(c, new ArrayList { shared }, false);
            c.TidyUpSubobjectArrays();

            Assert.Equal(5, c.totalNumPolys);
            Polygon merged = (Polygon)Array.Find(c.ar_Polys, p => BasePolygon.GetVertexArray(p).Length == 6);
            Assert.Equal(3, merged.smoothFlags);
            Meshes.AssertSound(c);
        }

        internal static void AssertNear(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).Length() < 1e-4f, "expected " + expected + " but was " + actual);
        }
    }
}
