using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>Per-vertex interpolated value of a morph target (by vertex index).</summary>
        public delegate float if_interpolatedf(int vertexIndex);
        /// <summary>Per-vertex source value of a morph target (by vertex index).</summary>
        public delegate float if_sourcef(int vertexIndex);

        private partial class BooleanBlockUnit
        {
            /// <summary>
            /// First pass of the cut range: every face of bluA that meets no face of bluB within
            /// the smaller snap range of the two is marked outside the cut range.
            /// </summary>
            public static void SetFaceCutRangeStateFirstPass(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
            {
                MarkFacesOutsideCutRange(bluA.component, bluA, bluB, booleanSnapRange_Min(bluA.component, bluB.component));
            }
        }

        /// <summary>
        /// Drops vertices and edges deleted from the component from the block's own lists.
        /// </summary>
        private static void RemoveItems(BooleanBlockUnit blu, ArrayList removedVertices, ArrayList removedEdges)
        {
            foreach (object v in removedVertices)
            {
                blu.vertices.Remove(v);
            }
            foreach (object e in removedEdges)
            {
                blu.edges.Remove(e);
            }
        }

        public partial class SubobjectSelectionUnit
        {
            /// <summary>
            /// One unit per component of characterHolder with polygons to work on - its selected
            /// polygons with fromSelectedPolygons, else all - each split into connected groups.
            /// A group lists its polygons and their vertices, its border, its material and a local
            /// space: origin at the vertices' centre, Y along the group normal. Hidden polygons
            /// count only with includeHidden.
            /// </summary>
            public static ArrayList CreateLocalSelectionInfo(ModelDesigner modelDesigner, CharacterHolder characterHolder, bool fromSelectedPolygons, bool includeHidden)
            {
                ArrayList units = new ArrayList();
                foreach (Component c0 in characterHolder.components)
                {
                    if (c0.Disabled)
                    {
                        continue;
                    }
                    Component c = c0.Subdivided ? c0.baseMeshComponent : c0;
                    ArrayList polys = new ArrayList();
                    foreach (BasePolygon p in c.ar_Polys)
                    {
                        if (p != null && (!fromSelectedPolygons || p.selected) && (includeHidden || !p.hidden))
                        {
                            polys.Add(p);
                        }
                    }
                    if (polys.Count == 0)
                    {
                        continue;
                    }
                    SubobjectSelectionUnit unit = new SubobjectSelectionUnit();
                    unit.component = c;
                    foreach (PolygonSelectionGroup psg in BuildPolygonSelectionGroups(polys, false))
                    {
                        SubobjectSelectionGroup g = new SubobjectSelectionGroup();
                        Vector3 center = Vector3.Zero;
                        foreach (BasePolygon p in psg.polys)
                        {
                            g.polys_Ini.Add(p);
                            foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                            {
                                if (!g.vertices.Contains(v))
                                {
                                    g.vertices.Add(v);
                                    center += c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                                }
                            }
                        }
                        center /= g.vertices.Count;
                        g.mtrl = ((Polygon)psg.polys[0]).skinMaterial;
                        g.ComputePolyBorder();
                        Vector3 yAxis = psg.normal.Length() > 0f ? psg.normal : new Vector3(0f, 1f, 0f);
                        Vector3 xAxis = Vector3.Cross(yAxis, new Vector3(0f, 0f, 1f));
                        if (xAxis.Length() < 1e-4f)
                        {
                            xAxis = Vector3.Cross(yAxis, new Vector3(1f, 0f, 0f));
                        }
                        xAxis = Vector3.Normalize(xAxis);
                        Vector3 zAxis = Vector3.Cross(xAxis, yAxis);
                        Matrix m = Matrix.Identity;
                        m.M11 = xAxis.X; m.M12 = xAxis.Y; m.M13 = xAxis.Z;
                        m.M21 = yAxis.X; m.M22 = yAxis.Y; m.M23 = yAxis.Z;
                        m.M31 = zAxis.X; m.M32 = zAxis.Y; m.M33 = zAxis.Z;
                        m.M41 = center.X; m.M42 = center.Y; m.M43 = center.Z;
                        g.matrix_XXX = m;
                        unit.selectionGroups.Add(g);
                    }
                    units.Add(unit);
                }
                return units;
            }
        }

        /// <summary>
        /// Moves the polygons polysB of componentB, with their vertices and edges, into
        /// componentA: they are rebuilt in componentA (positions carried over into its space, UVs,
        /// groups and materials kept) and, with removeMovedItemFromPolyB, deleted from componentB.
        /// vert maps each old vertex to its new one.
        /// </summary>
        public static void MovePolygonsBtwComponents(Component componentA, Component componentB, ArrayList polysB, bool removeMovedItemFromPolyB, out Hashtable vert)
        {
            vert = new Hashtable();
            ArrayList vertices = new ArrayList(), edges = new ArrayList();
            foreach (BasePolygon p in polysB)
            {
                foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                {
                    if (!vertices.Contains(v))
                    {
                        vertices.Add(v);
                    }
                }
                foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                {
                    if (!edges.Contains(e))
                    {
                        edges.Add(e);
                    }
                }
            }
            CopyComponentContents(componentA, vertices, edges, polysB, true, vert);
            Matrix bToA = componentB.frame.CombinedTransformationMatrix * Matrix.Invert(componentA.frame.CombinedTransformationMatrix);
            foreach (Vertex nv in vert.Values)
            {
                componentA.ar_VertexGeometryInfos[nv.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(componentA.ar_VertexGeometryInfos[nv.vertexIndexInArray].vPos_XXX, bToA);
            }
            if (removeMovedItemFromPolyB)
            {
                Hashtable selection = new Hashtable();
                foreach (BasePolygon p in componentB.ar_Polys)
                {
                    if (p != null)
                    {
                        selection[p] = p.selected;
                        p.selected = polysB.Contains(p);
                    }
                }
                RemovePolygons(componentB, polysB);
                foreach (BasePolygon p in componentB.ar_Polys)
                {
                    if (p != null && selection.ContainsKey(p))
                    {
                        p.selected = (bool)selection[p];
                    }
                }
            }
        }
    }
}
