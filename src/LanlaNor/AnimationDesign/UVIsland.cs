/*
 * Builds and serves one UV island. The constructor takes the polygons of a connected UV region and
 * uses a polygon-to-UVPoly table to gather each UV vertex once. It triangulates every polygon
 * twice: a fan in uvFaces for edge and angle topology, and a render triangulation in
 * uvFaces_polyRender. It then links boundary and diagonal edges to the triangles on each side and
 * measures 3D angles between neighbouring polygon edges at each vertex. BuildRenderData numbers
 * the vertices and fills the vertex and index arrays that RenderFaces and RenderEdges draw, so it
 * must run after positions or selection change and before those draws. ComputeTexelDensity
 * combines ComputeUVArea with ComputeIsland3DArea, and ComputeRegion turns the render triangles
 * into a GDI+ Region.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        private partial class UVIsland
        {
            /*each face here is a polygon triangle rendered with the original
             * polygon edges of the polygon*/
            public ArrayList uvFaces = new ArrayList();

            /*each face here is the collection of faces that breaks the
             * polygons down into triangles for rendering the faces for selection
             * and so forth- as is done for the edit poly mode*/
            public ArrayList uvFaces_polyRender = new ArrayList();
            /// <summary>
            /// Each UVPoly of the island, in the order of the polygon list given to the
            /// constructor; ComputeIsland3DArea indexes its area cache by this same order.
            /// </summary>
            public ArrayList uvPolys = new ArrayList();
            /// <summary>
            /// Edges this island created: a boundary edge is added only when no edge joining the
            /// same two vertices is already listed on the first vertex, plus the fan diagonals that
            /// are not polygon edges.
            /// </summary>
            public ArrayList uvEdges = new ArrayList();
            public bool renderVisible = true;
            int maxCellDefault = 100;

            /// <summary>
            /// Every polygon in islandPolys must have an entry in poly_uvPoly_table with at least
            /// three UV vertices; uvPolys, uvEdges, both face lists and the per-vertex angle data
            /// are all filled here, and BuildEdgeRenderInfo is called only after all of them exist.
            /// </summary>
            public UVIsland(UVUnwrapOp uvUnwrapOp, Component component,
                ArrayList islandPolys, Hashtable poly_uvPoly_table)
            {
                this.uvUnwrapOp = uvUnwrapOp;
                this.uvFrm = uvUnwrapOp.uvUnwrapForm;
                this.component = component;
                this.polys = islandPolys;
                //collect up the vertices, edges, and faces
                //by going through all the polygons
                foreach (Polygon polygon in islandPolys)
                {
                    // First pass marks every UV vertex of the island so the next pass can take
                    // each one the first time it is met; a vertex shared by several polygons is
                    // therefore collected once.
                    foreach (UVVertex v in ((UVPoly)poly_uvPoly_table[polygon])
                        .uvVertices)
                    {
                        v.generalFlag = true;
                    }
                }

                //gather up all of the vertices in the island by setting the 
                //general flag-- we want vertices only once no matter how many
                //edges or faces they are a part of
                ArrayList newUvVertices = new ArrayList();
                foreach (Polygon polygon in islandPolys)
                {
                    UVPoly uvPoly = (UVPoly)poly_uvPoly_table[polygon];
                    uvPolys.Add(uvPoly);
                    foreach (UVVertex v in uvPoly.uvVertices)
                    {
                        // Only the first visit still sees the flag set; clearing it here leaves
                        // every flag false again once the constructor has finished.
                        if (v.generalFlag)
                        {
                            newUvVertices.Add(v);
                            v.generalFlag = false;
                        }
                    }
                    // One fan triangle per vertex beyond two, so a quad gives 2 and a pentagon 3;
                    // a polygon needs at least three vertices for this size.
                    UVFace[] polyFaceTris = new UVFace[
                        uvPoly.uvVertices.Count - 2];
                    // The render triangulation comes from the component's per-polygon vertex info
                    // rather than from the fan built further down.
                    int vertexOffset = component.
                        ar_PolyVertexInfos[polygon.polyIndexInArray].vertexOffset;
                    
                    // With no offset and no stored triangles the polygon falls back to a plain fan
                    // from vertex 0, the same shape as the topology fan.
                    bool atOrigin = vertexOffset == 0 &&
                        component.ar_PolyVertexInfos[polygon.polyIndexInArray].triFaces == null;
                    if (!atOrigin)
                    {
                        // The loop count follows the component's vertex count for the polygon,
                        // while the corner numbers are used directly as positions in
                        // uvPoly.uvVertices, so they must stay below its count.
                        for (int i = 0; i <
                            component.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX - 2; i++)
                        {
                            int pt0;
                            int pt1;
                            int pt2;
                            // Stored triangles supply their own corner numbers, which are taken as
                            // they are.
                            if (component.ar_PolyVertexInfos[polygon.polyIndexInArray].triFaces != null)
                            {
                                //this data will be null in cases where we are
                                //modeling at 0, 0, 0- not sure yet why-
                                
                                pt0 = component.ar_PolyVertexInfos[
                                polygon.polyIndexInArray].triFaces[i].pt0;
                                pt1 = component.ar_PolyVertexInfos[
                                    polygon.polyIndexInArray].triFaces[i].pt1;
                                pt2 = component.ar_PolyVertexInfos[
                                    polygon.polyIndexInArray].triFaces[i].pt2;
                            }
                            else
                            {
                                //temp usage
                                pt0 = vertexOffset;
                                // Without stored triangles a fan is rotated to start at
                                // vertexOffset: for 5 vertices and offset 2 the loop yields
                                // (2,3,4), (2,4,0) and (2,0,1).
                                pt1 = (i + 1 + vertexOffset) % component.ar_PolyVertexInfos[
                                    polygon.polyIndexInArray].numVertexs_XXX;
                                pt2 = (i + 2 + vertexOffset) % component.ar_PolyVertexInfos[
                                    polygon.polyIndexInArray].numVertexs_XXX;
                            }
                            // Render triangles keep their UVPoly so BuildRenderData can sort them
                            // by that polygon's selection flag.
                            UVFace triFace = new UVFace(uvPoly);
                            uvFaces_polyRender.Add(triFace);
                            //so the data from before indicates edge numbers- not UVVertex
                            //indexes-- so we need to correlate UVVertex indices to edge
                            //indices- in the case where we are modeling at 0, the edge index
                            //is also the vertex index because of the offset
                            triFace.vertices[0] = (UVVertex)uvPoly.uvVertices[pt0];
                            triFace.vertices[1] = (UVVertex)uvPoly.uvVertices[pt1];
                            triFace.vertices[2] = (UVVertex)uvPoly.uvVertices[pt2];
                        }
                    }
                    else
                    {
                        // Plain fan from vertex 0: triangle i is (0, i+1, i+2), so a quad gives
                        // (0,1,2) and (0,2,3).
                        for (int i = 0; i < uvPoly.uvVertices.Count - 2; i++)
                        {
                            UVFace triFace = new UVFace(uvPoly);
                            uvFaces_polyRender.Add(triFace);
                            triFace.vertices[0] = (UVVertex)uvPoly.uvVertices[0];
                            triFace.vertices[1] = (UVVertex)uvPoly.uvVertices[i + 1];
                            triFace.vertices[2] = (UVVertex)uvPoly.uvVertices[i + 2];
                        }
                    }
                    //tri faces
                    for (int i = 0; i < uvPoly.uvVertices.Count - 2; i++)
                    {
                        // These topology triangles are kept in polyFaceTris so the edges below can
                        // be tied to them by position in the fan.
                        UVFace triFace = new UVFace(uvPoly);
                        uvFaces.Add(triFace);
                        polyFaceTris[i] = triFace;
                        triFace.vertices[0] = (UVVertex)uvPoly.uvVertices[0];
                        triFace.vertices[1] = (UVVertex)uvPoly.uvVertices[i + 1];
                        triFace.vertices[2] = (UVVertex)uvPoly.uvVertices[i + 2];
                        foreach (UVVertex v in triFace.vertices)
                        {
                            // Only topology triangles are registered on their vertices; render
                            // triangles are never added to a vertex's uvFaces.
                            v.uvFaces.Add(triFace);
                        }
                    }
                    //these are the lines for rendering only but are still valuable for use
                    UVEdge[] edges = new UVEdge[uvPoly.uvVertices.Count];
                    //need the edges from the poly
                    BaseEdge[] baseEdges = BasePolygon.GetEdgeArray(polygon);
                    // Walk the polygon boundary: edge i joins vertex i to vertex i+1, wrapping
                    // from the last vertex back to vertex 0, and takes baseEdges[i] as its 3D
                    // edge, so baseEdges must list the polygon's edges in the same order.
                    for (int i = 0; i < uvPoly.uvVertices.Count; i++)
                    {
                        UVVertex uvVertex = (UVVertex)uvPoly.uvVertices[i];
                        UVVertex uvVertex2 = (UVVertex)uvPoly.uvVertices[
                            (i + 1) % uvPoly.uvVertices.Count];
                        UVEdge edge = null;
                        // Reuse an edge that a neighbouring polygon of this island already made
                        // between these two vertices; this is how two polygons that share UV
                        // vertices end up with one edge and a face on each side.
                        foreach (UVEdge e in uvVertex.uvEdges)
                        {
                            if (e.vertA == uvVertex2 || e.vertB == uvVertex2)
                            {
                                edge = e;
                                break;
                            }
                        }
                        //this is an external edge because it does not bridge two triangles
                        if (edge == null)
                        {
                            // The true flag marks a polygon boundary edge; island and polyEdge are
                            // set only on creation, so a reused edge keeps those of the polygon
                            // that made it.
                            edge = new UVEdge(uvVertex, uvVertex2, true);
                            edge.island = this;
                            edge.polyEdge = baseEdges[i];
                            this.uvEdges.Add(edge);

                        }
                        edges[i] = edge;

                        // Choose the fan triangle that owns boundary edge i by clamping i-1 into
                        // 0..count-1: for a pentagon (3 triangles) edges 0 and 1 go to triangle 0,
                        // edge 2 to triangle 1, and edges 3 and 4 to triangle 2.
                        int index1 = Math.Min(polyFaceTris.Length - 1, Math.Max(0, i - 1));
                        // The first polygon to reach an edge fills faceA; an edge left with only
                        // faceA lies on the island border, and BuildRenderData draws it as a seam.
                        if (edge.faceA == null)
                        {
                            edge.faceA = polyFaceTris[index1];
                        }
                        else
                        {
                            // A second polygon reaching the same edge puts its triangle on the
                            // other side, which links the two polygons across the island.
                            edge.faceB = polyFaceTris[index1];
                        }
                    }
                    uvPoly.outerEdges = edges;
                    //Inside edges
                    UVEdge[] innerEdges = new UVEdge[uvPoly.uvVertices.Count - 3];
                    // A fan of n vertices has n-3 diagonals, each from vertex 0 to vertex i+2,
                    // separating triangles i and i+1; a triangle has none. For a pentagon, 0-2
                    // lies between triangles 0 and 1, and 0-3 between triangles 1 and 2.
                    for (int i = 0; i < uvPoly.uvVertices.Count - 3; i++)
                    {
                        UVVertex uvVertex = (UVVertex)uvPoly.uvVertices[0];
                        UVVertex uvVertex2 = (UVVertex)uvPoly.uvVertices[i + 2];
                        // false marks a diagonal, which the angle pass uses only to step across
                        // the fan and which edge rendering skips.
                        UVEdge edge = new UVEdge(uvVertex, uvVertex2, false);
                        edge.island = this;
                        this.uvEdges.Add(edge);
                        innerEdges[i] = edge;
                        edge.faceA = polyFaceTris[i];
                        edge.faceB = polyFaceTris[i + 1];
                    }
                    // A lone triangle takes the three boundary edges. Otherwise each fan triangle
                    // takes its two diagonals, with boundary edges replacing the missing diagonal
                    // at the two ends, plus its boundary edge opposite vertex 0. A quad gives
                    // triangle 0 = (edge 0, edge 1, diagonal 0-2) and triangle 1 = (diagonal 0-2,
                    // edge 2, edge 3).
                    if (polyFaceTris.Length == 1)
                    {
                        polyFaceTris[0].edges[0] = edges[0];
                        polyFaceTris[0].edges[1] = edges[1];
                        polyFaceTris[0].edges[2] = edges[2];
                    }
                    else
                    {
                        for (int i = 0; i < polyFaceTris.Length; i++)
                        {
                            if (i == 0)
                            {
                                polyFaceTris[i].edges[0] = edges[0];
                                polyFaceTris[i].edges[1] = edges[1];
                                polyFaceTris[i].edges[2] = innerEdges[0];

                            }
                            else if (i == polyFaceTris.Length - 1)
                            {
                                polyFaceTris[i].edges[0] = innerEdges[innerEdges.Length - 1];
                                polyFaceTris[i].edges[1] = edges[edges.Length - 2];
                                polyFaceTris[i].edges[2] = edges[edges.Length - 1];
                            }
                            else
                            {
                                polyFaceTris[i].edges[0] = innerEdges[i - 1];
                                polyFaceTris[i].edges[1] = edges[i + 1];
                                polyFaceTris[i].edges[2] = innerEdges[i];
                            }
                        }
                    }
                }
                // The island takes its vertex list only after every polygon has added its faces
                // and edges, because the angle pass below walks faces of neighbouring polygons.
                this.uvVertices = newUvVertices;
                //we have to do this here so we wait until all the data is available
                //for things like this calculation
                foreach (UVVertex uvVertex in uvVertices)
                {
                    uvVertex.uvIsland = this;
                    foreach (UVEdge uvEdge in uvVertex.uvEdges)
                    {
                        // Angles are measured only between polygon edges, one UVEdgeAngle per
                        // polygon edge at this vertex.
                        if (uvEdge.isPolygonEdge)
                        {
                            UVEdgeAngle uvEdgeAngle = new UVEdgeAngle();
                            uvEdgeAngle.vertex = uvVertex;
                            uvEdgeAngle.edge = uvEdge;
                            uvVertex.uvEdgeAngles.Add(uvEdgeAngle);
                            UVVertex otherVertex = (uvEdge.vertA == uvVertex) ? uvEdge.vertB : uvEdge.vertA;
                            // Direction and length come from 3D vertex positions in the component,
                            // not from UV positions, so edgeTexturePlaneLength is the edge's 3D
                            // length.
                            SlimDX.Vector3 vec = otherVertex.vertex.component.
                                ar_VertexGeometryInfos[otherVertex.vertex.vertexIndexInArray].vPos_XXX -
                                uvVertex.vertex.component.ar_VertexGeometryInfos[
                                    uvVertex.vertex.vertexIndexInArray].vPos_XXX;
                            uvEdgeAngle.edgeTexturePlaneLength = vec.Length();
                            vec = My3DUtil.NormalizeVector3(vec);
                            bool[] validValues = new bool[2];
                            // Side 0 follows faceA and side 1 follows faceB; a border edge has no
                            // face on one side, and that side stays invalid.
                            for (int i = 0; i < 2; i++)
                            {
                                UVFace face = (i == 0) ? uvEdge.faceA : uvEdge.faceB;
                                UVEdge otherEdge = null;
                                if (face != null)
                                {
                                    UVFace curFace = face;
                                    UVEdge startEdge = uvEdge;
                                    // Rotate around uvVertex through the fan. In the current
                                    // triangle take the other edge touching the vertex: a polygon
                                    // edge ends the search as the neighbour, while a diagonal
                                    // leads into the triangle on its far side. For pentagon vertex
                                    // 0 starting from edge 0-1, the walk crosses diagonals 0-2 and
                                    // 0-3 and stops at edge 4-0.
                                    while (curFace != null)
                                    {
                                        UVEdge curEdge = null;
                                        foreach (UVEdge edge in curFace.edges)
                                        {
                                            if (edge != startEdge)
                                            {
                                                if (edge.vertA == uvVertex || edge.vertB == uvVertex)
                                                {
                                                    curEdge = edge;
                                                    if (!edge.isPolygonEdge)
                                                    {
                                                        break;
                                                    }
                                                    otherEdge = edge;
                                                    break;
                                                }
                                            }
                                        }
                                        // Stop once the neighbour is found, or when the triangle
                                        // holds no other edge at this vertex.
                                        if (otherEdge != null || curEdge == null)
                                        {
                                            break;
                                        }
                                        startEdge = curEdge;
                                        // Diagonals built in this constructor always have both
                                        // faces set, so crossing one lands in the next fan
                                        // triangle of the same polygon.
                                        curFace = (curEdge.faceA != curFace) ? curEdge.faceA : curEdge.faceB;
                                    }
                                }
                                if (otherEdge != null)
                                {
                                    uvEdgeAngle.adjEdges[i] = otherEdge;
                                    // vec2 points from this vertex to the far end of the
                                    // neighbouring edge in 3D, the same convention as vec.
                                    UVVertex otherVertex2 = (otherEdge.vertA != uvVertex) ? otherEdge.vertA : otherEdge.vertB;
                                    SlimDX.Vector3 vec2 = otherVertex2.vertex.component.
                                        ar_VertexGeometryInfos[otherVertex2.vertex.vertexIndexInArray].vPos_XXX -
                                        uvVertex.vertex.component.ar_VertexGeometryInfos[
                                        uvVertex.vertex.vertexIndexInArray].vPos_XXX;
                                    vec2 = My3DUtil.NormalizeVector3(vec2);
                                    // The angle is measured about the vertex normal and the side
                                    // is marked valid only when both directions are non-zero;
                                    // otherwise isValids keeps false for that side.
                                    if (vec != SlimDX.Vector3.Zero && vec2 != SlimDX.Vector3.Zero)
                                    {
                                        uvEdgeAngle.edgeAngles[i] = My3DUtil.GetAngleBetweenTwoVectors(vec, vec2, uvVertex.normal);
                                        validValues[i] = true;
                                    }
                                }
                            }
                            uvEdgeAngle.isValids = validValues;
                        }
                    }
                }
                BuildEdgeRenderInfo();
            }
            /// <summary>
            /// Compares only the vertex, edge and polygon counts and the four uvRect values, each
            /// within 0.00001; positions inside the rectangle are not compared, so islands with
            /// equal counts and bounds count as the same.
            /// </summary>
            public bool IsSameUV(UVIsland srcIsland)
            {
                if (uvVertices.Count != srcIsland.uvVertices.Count ||
                    uvEdges.Count != srcIsland.uvEdges.Count ||
                    uvPolys.Count != srcIsland.uvPolys.Count)
                {
                    return false;
                }
                float tolerance = 0.00001f;
                if (Math.Abs(uvRect.X - srcIsland.uvRect.X) > tolerance)
                {
                    return false;
                }
                if (Math.Abs(uvRect.Y - srcIsland.uvRect.Y) > tolerance)
                {
                    return false;
                }
                if (Math.Abs(uvRect.Width - srcIsland.uvRect.Width) > tolerance)
                {
                    return false;
                }
                if (Math.Abs(uvRect.Height - srcIsland.uvRect.Height) > tolerance)
                {
                    return false;
                }
                return true;
            }
            /// <summary>
            /// Draws from the arrays BuildRenderData filled. Unselected triangles use one of three
            /// colour arrays that share positions and indices: red when flipped islands are shown
            /// and this island is flipped, blue when they are shown and it is not, and the
            /// background shade otherwise. Selected triangles are then drawn over them in the
            /// polygon colour.
            /// </summary>
            public void RenderFaces()
            {
                uvUnwrapOp.uvUnwrapForm.device.VertexFormat = UVUnwrapForm.CustomVertex.Format;
                if (uvUnwrapOp.uvUnwrapForm.showFlippedIslands)
                {
                    if (flipped)
                    {
                        uvUnwrapOp.uvUnwrapForm.device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.TriangleList,
                            0, renderVertices_Face.Length, numFaces_Unselected,
                            faceIndices_Unselected,
                            SlimDX.Direct3D9.Format.Index32, renderVertices_Face_Flipped,
                            UVUnwrapForm.CustomVertex.Size);
                    }
                    else
                    {
                        uvUnwrapOp.uvUnwrapForm.device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.TriangleList,
                            0, renderVertices_Face.Length, numFaces_Unselected,
                            faceIndices_Unselected,
                            SlimDX.Direct3D9.Format.Index32, renderVertices_Face_NotFlipped,
                            UVUnwrapForm.CustomVertex.Size);
                    }
                }
                else
                {
                    uvUnwrapOp.uvUnwrapForm.device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.TriangleList,
                        0, renderVertices_Face.Length, numFaces_Unselected,
                        faceIndices_Unselected,
                        SlimDX.Direct3D9.Format.Index32, renderVertices_Face,
                        UVUnwrapForm.CustomVertex.Size);
                }
                uvUnwrapOp.uvUnwrapForm.device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.TriangleList,
                    0, renderVertices_Face.Length, numFaces_Selected,
                    faceIndices_Selected,
                    SlimDX.Direct3D9.Format.Index32, renderVertices_Face_Selected,
                    UVUnwrapForm.CustomVertex.Size);
            }
            /// <summary>
            /// Three line lists over one vertex numbering: ordinary polygon edges, then seams, then
            /// selected edges, so the selection colour is drawn last and lies on top.
            /// </summary>
            public void RenderEdges()
            {
                uvUnwrapOp.uvUnwrapForm.device.VertexFormat = UVUnwrapForm.CustomVertex.Format;
                uvUnwrapOp.uvUnwrapForm.device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.LineList,
                    0, renderVertices_Edge.Length, renderEdgesCount, edgeIndices,
                    SlimDX.Direct3D9.Format.Index32, renderVertices_Edge,
                    UVUnwrapForm.CustomVertex.Size);
                uvUnwrapOp.uvUnwrapForm.device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.LineList,
                    0, renderVertices_Edge.Length, renderEdgesCount_Seam,
                    edgeIndices_Seam,
                    SlimDX.Direct3D9.Format.Index32, renderVertices_Edge_Seam,
                    UVUnwrapForm.CustomVertex.Size);
                uvUnwrapOp.uvUnwrapForm.device.DrawIndexedUserPrimitives(SlimDX.Direct3D9.PrimitiveType.LineList,
                    0, renderVertices_Edge.Length, renderEdgesCount_Selection,
                    edgeIndices_Selection,
                    SlimDX.Direct3D9.Format.Index32, renderVertices_Edge_Selection,
                    UVUnwrapForm.CustomVertex.Size);
            }
            /// <summary>
            /// Draws a 4-by-4 pixel area of vertexTexture at each UV vertex, shifted by half its
            /// size so it is centred on the position and tinted red; Begin and End must bracket the
            /// Draw calls.
            /// </summary>
            public void RenderVertices()
            {
                uvUnwrapOp.uvUnwrapForm.sprite_Vertex.Begin(SlimDX.Direct3D9.SpriteFlags.None);
                int length = 4;
                foreach (UVVertex v in uvVertices)
                {
                    uvUnwrapOp.uvUnwrapForm.sprite_Vertex.Draw(uvUnwrapOp.uvUnwrapForm.vertexTexture, new System.Nullable<Rectangle>
                        (new Rectangle(0, 0, length, length)), new System.Nullable<SlimDX.Vector3>(
                        new SlimDX.Vector3(0, 0, 0)), new System.Nullable<SlimDX.Vector3>(
                        new SlimDX.Vector3(v.pos.X - (length / 2f), v.pos.Y - (length / 2f), 0)), System.Drawing.Color.Red);
                }
                uvUnwrapOp.uvUnwrapForm.sprite_Vertex.End();
            }
            /// <summary>
            /// Must run before RenderFaces and RenderEdges whenever UV positions, selection,
            /// colours or the island's contents change.
            /// </summary>
            public void BuildRenderData()
            {
                // Each vertex's index becomes its position in uvVertices, the number every index
                // array below refers to.
                for (int i = 0; i < uvVertices.Count; i++)
                {
                    ((UVVertex)uvVertices[i]).index = i;
                }

                // The seven vertex arrays are reallocated only when the vertex count changes;
                // otherwise they are overwritten in place.
                if (renderVertices_Face == null || renderVertices_Face.Length !=
                    uvVertices.Count)
                {
                    renderVertices_Face = new UVUnwrapForm.CustomVertex[uvVertices.Count];
                    renderVertices_Face_Selected = new UVUnwrapForm.CustomVertex[uvVertices.Count];
                    renderVertices_Face_Flipped = new UVUnwrapForm.CustomVertex[uvVertices.Count];
                    renderVertices_Face_NotFlipped = new UVUnwrapForm.CustomVertex[uvVertices.Count];
                    renderVertices_Edge = new UVUnwrapForm.CustomVertex[uvVertices.Count];
                    renderVertices_Edge_Selection = new UVUnwrapForm.CustomVertex[uvVertices.Count];
                    renderVertices_Edge_Seam = new UVUnwrapForm.CustomVertex[uvVertices.Count];
                }
                int argb_Poly = Color.FromArgb(uvUnwrapOp.uvUnwrapForm.polyColorOpacity,
                        uvUnwrapOp.uvUnwrapForm.polyColor).ToArgb();
                int argb_Edge = uvUnwrapOp.uvUnwrapForm.lineColor.ToArgb();
                int argb_Selection = uvUnwrapOp.uvUnwrapForm.selectionColor.ToArgb();
                int argb_Seam = uvUnwrapOp.uvUnwrapForm.seamColor.ToArgb();
                int argb_Red = Color.FromArgb(uvUnwrapOp.uvUnwrapForm.polyColorOpacity, Color.Red).ToArgb();
                int argb_Blue = Color.FromArgb(uvUnwrapOp.uvUnwrapForm.polyColorOpacity, Color.Blue).ToArgb();
                Color bgColor = uvUnwrapOp.uvUnwrapForm.bgColor;
                // Unselected faces use a shade of the background moved 0.3 in brightness away from
                // it: a background of brightness 0.2 gives 0.5, and one of 0.8 also gives 0.5, so
                // faces stay visible on both dark and light backgrounds.
                float inverseBrightness = bgColor.GetBrightness();
                Color newColor = (inverseBrightness < 0.5f) ?
                    My3DUtil.GetLinearColorByBrightness(uvUnwrapOp.uvUnwrapForm.bgColor,
                    inverseBrightness + 0.3f) : My3DUtil.GetLinearColorByBrightness(
                    uvUnwrapOp.uvUnwrapForm.bgColor, inverseBrightness - 0.3f);
                int argb_Background = Color.FromArgb(uvUnwrapOp.uvUnwrapForm.polyColorOpacity,
                    newColor).ToArgb();

                // All seven arrays hold the same positions in the same order and differ only in
                // colour, so one set of indices works with any of them.
                for (int i = 0; i < renderVertices_Face.Length; i++)
                {
                    UVVertex v = (UVVertex)uvVertices[i];
                    //these first two custom vertices need to be the same
                    renderVertices_Edge[i].X = renderVertices_Face[i].X = (float)v.pos.X;
                    renderVertices_Edge[i].Y = renderVertices_Face[i].Y = (float)v.pos.Y;
                    renderVertices_Edge[i].Z = renderVertices_Face[i].Z = 0;
                    renderVertices_Edge[i].RHW = renderVertices_Face[i].RHW = 1;
                    renderVertices_Face_NotFlipped[i].X = renderVertices_Face_Flipped[i].X = (float)v.pos.X;
                    renderVertices_Face_NotFlipped[i].Y = renderVertices_Face_Flipped[i].Y = (float)v.pos.Y;
                    renderVertices_Face_NotFlipped[i].Z = renderVertices_Face_Flipped[i].Z = 0;
                    renderVertices_Face_NotFlipped[i].RHW = renderVertices_Face_Flipped[i].RHW = 1;
                    renderVertices_Face_Selected[i].X = (float)v.pos.X;
                    renderVertices_Face_Selected[i].Y = (float)v.pos.Y;
                    renderVertices_Face_Selected[i].Z = 0;
                    renderVertices_Face_Selected[i].RHW = 1;
                    renderVertices_Edge_Selection[i].X = renderVertices_Edge_Seam[i].X = (float)v.pos.X;
                    renderVertices_Edge_Selection[i].Y = renderVertices_Edge_Seam[i].Y = (float)v.pos.Y;
                    renderVertices_Edge_Selection[i].Z = renderVertices_Edge_Seam[i].Z = 0;
                    renderVertices_Edge_Selection[i].RHW = renderVertices_Edge_Seam[i].RHW = 1;
                    //now the colors
                    renderVertices_Face[i].Color = argb_Background;
                    renderVertices_Edge[i].Color = argb_Edge;
                    renderVertices_Face_Flipped[i].Color = argb_Red;
                    renderVertices_Face_NotFlipped[i].Color = argb_Blue;
                    renderVertices_Face_Selected[i].Color = argb_Poly;
                    renderVertices_Edge_Selection[i].Color = argb_Selection;
                    renderVertices_Edge_Seam[i].Color = argb_Seam;
                }
                //faces
                if (faceIndices_Unselected == null || faceIndices_Unselected.Length !=
                    3 * uvFaces.Count)
                {
                    faceIndices_Selected = new uint[3 * uvFaces.Count];
                    faceIndices_Unselected = new uint[3 * uvFaces.Count];
                }
                numFaces_Selected = 0;
                numFaces_Unselected = 0;
                // Each render triangle goes to the selected or the unselected list by its
                // polygon's flag, and the two counts become the primitive counts RenderFaces
                // passes to the device.
                for (int i = 0; i < uvFaces_polyRender.Count; i++)
                {
                    UVFace uvFace = (UVFace)uvFaces_polyRender[i];
                    if (uvFace.uvPoly.selected)
                    {
                        faceIndices_Selected[3 * numFaces_Selected] = (uint)uvFace.vertices[0].index;
                        faceIndices_Selected[3 * numFaces_Selected + 1] = (uint)uvFace.vertices[1].index;
                        faceIndices_Selected[3 * numFaces_Selected + 2] = (uint)uvFace.vertices[2].index;
                        numFaces_Selected++;
                    }
                    else
                    {
                        faceIndices_Unselected[3 * numFaces_Unselected] = (uint)uvFace.vertices[0].index;
                        faceIndices_Unselected[3 * numFaces_Unselected + 1] = (uint)uvFace.vertices[1].index;
                        faceIndices_Unselected[3 * numFaces_Unselected + 2] = (uint)uvFace.vertices[2].index;
                        numFaces_Unselected++;
                    }
                }
                //edges
                if (edgeIndices == null || edgeIndices.Length != uvEdges.Count)
                {
                    edgeIndices = new uint[2 * uvEdges.Count];
                    edgeIndices_Seam = new uint[2 * uvEdges.Count];
                    edgeIndices_Selection = new uint[2 * uvEdges.Count];
                }
                // Selected edges get the selection colour only when the form allows it; otherwise
                // they fall through to seam or plain.
                bool canShowSelectionColor = uvUnwrapOp.uvUnwrapForm.canShowEdgeSelectionColor;
                renderEdgesCount = 0;
                renderEdgesCount_Seam = 0;
                renderEdgesCount_Selection = 0;
                for (int i = 0; i < uvEdges.Count; i++)
                {
                    UVEdge uvEdge = (UVEdge)uvEdges[i];
                    // Diagonals are never drawn. A polygon edge is drawn as selected first, then
                    // as a seam when either face is missing (the island border), and otherwise as
                    // a plain edge.
                    if (uvEdge.isPolygonEdge)
                    {
                        if (canShowSelectionColor && uvEdge.selected)
                        {
                            edgeIndices_Selection[2 * renderEdgesCount_Selection] = (uint)uvEdge.vertA.index;
                            edgeIndices_Selection[2 * renderEdgesCount_Selection + 1] = (uint)uvEdge.vertB.index;
                            renderEdgesCount_Selection++;
                        }
                        else if (uvEdge.faceA == null || uvEdge.faceB == null)
                        {
                            edgeIndices_Seam[2 * renderEdgesCount_Seam] = (uint)uvEdge.vertA.index;
                            edgeIndices_Seam[2 * renderEdgesCount_Seam + 1] = (uint)uvEdge.vertB.index;
                            renderEdgesCount_Seam++;
                        }
                        else
                        {
                            edgeIndices[2 * renderEdgesCount] = (uint)uvEdge.vertA.index;
                            edgeIndices[2 * renderEdgesCount + 1] = (uint)uvEdge.vertB.index;
                            renderEdgesCount++;
                        }
                    }
                }
            }
            /// <summary>
            /// Density is sqrt(UV area / 3D area) times the texture resolution, divided by the unit
            /// scale. Example: a UV area of 0.25 and a 3D area of 4 give a ratio of 0.0625 and a
            /// root of 0.25; with resolution 1024 and scale 1 the result is 256.
            /// </summary>
            public float ComputeTexelDensity()
            {
                float sum_3d_area_polys = ComputeIsland3DArea();
                float ans = ComputeUVArea() / sum_3d_area_polys;
                // A zero 3D area yields infinity or NaN, and ratios above 1E+12 are handled the
                // same way, so callers get NaN instead of a number.
                if (float.IsNaN(ans) || float.IsInfinity(ans) || ans > 1E+12f)
                {
                    return float.NaN;
                }
                ans = (float)Math.Sqrt(ans);
                float modelScaleFactor;
                // The first enabled unit flag wins, checked in the order inch, meter, centimeter,
                // millimeter; with none set the scale is 1.
                if (AbstractGraphicWindow.useInchUnit)
                {
                    modelScaleFactor = AbstractGraphicWindow.inchUnitScale;
                }
                else if (AbstractGraphicWindow.useMeterUnit)
                {
                    modelScaleFactor = AbstractGraphicWindow.meterUnitScale;
                }
                else if (AbstractGraphicWindow.useCentimeterUnit)
                {
                    modelScaleFactor = AbstractGraphicWindow.centimeterUnitScale;
                }
                else if (AbstractGraphicWindow.useMillimeterUnit)
                {
                    modelScaleFactor = AbstractGraphicWindow.millimeterUnitScale;
                }
                else
                {
                    modelScaleFactor = 1f;
                }
                ans *= this.uvUnwrapOp.uvUnwrapForm.textureResolution;
                ans /= modelScaleFactor;
                return ans;
            }
            /// <summary>
            /// Caches each polygon's 3D area in areas_3d at its position in uvPolys, then sums the
            /// cache; the array is reused while the polygon count stays the same.
            /// </summary>
            public float ComputeIsland3DArea()
            {
                if (this.areas_3d == null || areas_3d.Length != uvPolys.Count)
                {
                    this.areas_3d = new float[uvPolys.Count];
                }
                // Runs sequentially when multithreading is off or there are no polygons. Otherwise
                // index ranges are spread over threads, and each index is written by exactly one
                // range, so the shared array needs no locking and is summed after Parallel.ForEach
                // returns.
                if (AbstractGraphicWindow.MultiThreadingDisabled || (uvPolys.Count < 1))
                {
                    for (int i = 0; i < uvPolys.Count; i++)
                    {
                        this.areas_3d[i] = BasePolygon.GetPolygonArea(component,
                            ((UVPoly)uvPolys[i]).poly.polyIndexInArray, true);
                    }
                }
                else
                {
                    Parallel.ForEach(Partitioner.Create(0, uvPolys.Count),
                    (range, loopState) =>
                    {
                        for (int i = range.Item1; i < range.Item2; i++)
                        {
                            this.areas_3d[i] = BasePolygon.GetPolygonArea(
                                component, ((UVPoly)uvPolys[i]).poly.polyIndexInArray, true);
                        }
                    }
                    );
                }

                float sum_3d_area_polys = 0f;
                foreach (float f in this.areas_3d)
                {
                    sum_3d_area_polys += f;
                }

                return sum_3d_area_polys;
            }
            /// <summary>
            /// Same caching and threading scheme as ComputeIsland3DArea, applied to the render
            /// triangles, whose areas add up to the polygon areas.
            /// </summary>
            public float ComputeUVArea()
            {
                //the polys are concave shapes made up of triangles so we have to add the triangle
                //areas up to get the full concave shape or poly area
                ArrayList uvFacesUsed = uvFaces_polyRender;
                if (this.areas_uv == null || areas_uv.Length != uvFacesUsed.Count)
                {
                    this.areas_uv = new float[uvFacesUsed.Count];
                }
                if (AbstractGraphicWindow.MultiThreadingDisabled || (uvFacesUsed.Count < 1))
                {
                    for (int i = 0; i < uvFacesUsed.Count; i++)
                    {
                        this.areas_uv[i] = UVFace.GetFaceArea((UVFace)uvFacesUsed[i]);
                    }
                }
                else
                {
                    Parallel.ForEach(Partitioner.Create(0, uvFacesUsed.Count),
                    (range, loopState) =>
                    {
                        for (int i = range.Item1; i < range.Item2; i++)
                        {
                            this.areas_uv[i] = UVFace.GetFaceArea(
                                (UVFace)uvFacesUsed[i]);
                        }
                    }
                    );
                }
                float sum_uv_area_polys = 0f;
                foreach (float f in this.areas_uv)
                {
                    sum_uv_area_polys += f;
                }
                return sum_uv_area_polys;
            }
            /// <summary>
            /// Builds a Region covering all render triangles. Each triangle becomes a four-point
            /// figure whose first corner is repeated, and is added to one path as a separate figure
            /// (connect false). Region is IDisposable and is handed to the caller undisposed.
            /// </summary>
            public Region ComputeRegion()
            {
                using (GraphicsPath outst = new GraphicsPath())
                {
                    if (outst != null)
                    {
                        foreach (UVFace f in uvFaces_polyRender)
                        {
                            PointF[] points = new PointF[4];
                            points[0].X = (float)f.vertices[0].pos.X;
                            points[0].Y = (float)f.vertices[0].pos.Y;
                            points[1].X = (float)f.vertices[1].pos.X;
                            points[1].Y = (float)f.vertices[1].pos.Y;
                            points[2].X = (float)f.vertices[2].pos.X;
                            points[2].Y = (float)f.vertices[2].pos.Y;
                            points[3].X = (float)f.vertices[0].pos.X;
                            points[3].Y = (float)f.vertices[0].pos.Y;
                            // NaN or infinite coordinates are replaced with 0 so every point
                            // handed to GDI+ is finite.
                            for (int i = 0; i < points.Length; i++)
                            {
                                if (float.IsNaN(points[i].X) || float.IsInfinity(points[i].X))
                                {
                                    points[i].X = 0f;
                                }
                                if (float.IsNaN(points[i].Y) || float.IsInfinity(points[i].Y))
                                {
                                    points[i].Y = 0f;
                                }
                            }
                            byte[] bytes = new byte[points.Length];
                            for (int i = 0; i < bytes.Length; i++)
                            {
                                bytes[i] = 1;
                            }
                            using (GraphicsPath path = new GraphicsPath(points, bytes))
                            {
                                if (path != null)
                                {
                                    outst.AddPath(path, false);
                                }
                            }
                        }
                        // The Region is created from the path before the using block disposes it.
                        return new Region(outst);
                    }
                }
                return null;
            }
        }
    }
}
