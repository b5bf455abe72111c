using System;

namespace LanlaNor
{
    /// <summary>
    /// This struct is passed by ref to the static helpers, so the caller's copy is the one that
    /// gets updated.
    /// </summary>
    public struct PolyVertexInfo
    {
        // cannot easily change the name of this variable
        public Int16 numVertexs_XXX;

        /// <summary>
        /// The first four indices live in these fields and the rest in vertexsExtended, so position
        /// i maps to vertexsExtended[i - 4] once i is 4 or more. A quad needs no heap array; a
        /// hexagon stores positions 4 and 5 in a two-element array.
        /// </summary>
        public Int32 vertex0;
        public Int32 vertex1;
        public Int32 vertex2;
        public Int32 vertex3;
        public Int32[] vertexsExtended;

        #region handle offsetting

        /// <summary>
        /// if faces are offset, this acts as a 1-dimensional array offset
        /// to know what the real array dimensionality is, see the parent object, namely
        /// BaseComponent
        /// </summary>
        public Int16 vertexOffset;
        /// <summary>
        /// TriFaces are super optimization for querying, you might only want to use them
        /// if you are voxelizing or doing something in a bounded context.
        /// Please keep in mind they are computed lazily, so by default they will not exist.
        /// </summary>
        public TriFace[] triFaces;

        #endregion

        #region utility methods

        #region edition of data structures

        /// <summary>
        /// assignment of vertex array to fixed parameters and to vertexsExtends
        /// parameter
        /// </summary>
        /// <param name="vertexs"></param>
        public static void AssignVertexs(ref PolyVertexInfo pvi, BaseVertex[] vertexs)
        {
            // The length is narrowed to Int16, so this layout assumes fewer than 32768 vertices
            // per face. A null array throws here, before any field changes.
            pvi.numVertexs_XXX = (Int16)vertexs.Length;

            if (pvi.numVertexs_XXX > 4)
            {
                // The extended array is replaced on every call, even when the count is unchanged.
                // A face of 7 vertices gets a 3-element array.
                pvi.vertexsExtended = new Int32[pvi.numVertexs_XXX - 4];
            }
            else
            {
                // With four or fewer vertices, the array is dropped. The default branches rely on
                // count > 4 whenever the array is non-null.
                pvi.vertexsExtended = null;
            }

            // Fixed slots past the new count are not cleared, so they may keep indices from an
            // earlier assignment. Only positions below numVertexs_XXX are meaningful, and every
            // reader must bound itself by that count.
            for (int i = 0; i < pvi.numVertexs_XXX; ++i)
            {
                switch (i)
                {
                    // tag: universal_fromone_toN
                    case 0:
                        {
                            pvi.vertex0 = vertexs[i].vertexIndexInArray;
                            break;
                        }
                    case 1:
                        {
                            pvi.vertex1 = vertexs[i].vertexIndexInArray;
                            break;
                        }
                    case 2:
                        {
                            pvi.vertex2 = vertexs[i].vertexIndexInArray;
                            break;
                        }
                    case 3:
                        {
                            pvi.vertex3 = vertexs[i].vertexIndexInArray;
                            break;
                        }
                    default:
                        {
                            //The index i is 4 bigger than the position in the extended array.
                            pvi.vertexsExtended[i - 4] = vertexs[i].vertexIndexInArray;
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// assignment of an ArrayList of vertexs
        /// </summary>
        /// <param name="vertexs"></param>
        public static void AssignVertexs(ref PolyVertexInfo pvi, System.Collections.ArrayList vertexs)
        {

            BaseVertex[] bvs = new BaseVertex[vertexs.Count];

            for(int i = 0; i < vertexs.Count; ++i)
            {
                // An element of another type throws InvalidCastException here. A null element
                // passes the cast but fails later when its vertexIndexInArray is read.
                bvs[i] = (BaseVertex)vertexs[i];
            }

            // The list is copied into an array so that both overloads share one layout rule.
            AssignVertexs(ref pvi, bvs);
        }
        #endregion

        #region get vertexs of pvi
        /// <summary>
        /// returns an array of the vertexs in the PolyVertexInfo struct. Useful if you want
        /// to more easily know the data structures you are referencing
        /// </summary>
        /// <returns></returns>
        public static BaseVertex[] GetVertexArray(BaseComponent c, ref PolyVertexInfo pvi)
        {
            // An empty face (count 0) yields an empty array.
            BaseVertex[] ret_val = new BaseVertex[pvi.numVertexs_XXX];

            for (int i = 0; i < pvi.numVertexs_XXX; ++i)
            {
                switch (i)
                {
                    // tag: universal_fromone_toN
                    case 0:
                        {
                            // The stored values are positions in c.ar_Vertexs. They only stay
                            // valid while that array is not reordered or compacted.
                            ret_val[i] = c.ar_Vertexs[pvi.vertex0];
                            break;
                        }
                    case 1:
                        {
                            ret_val[i] = c.ar_Vertexs[pvi.vertex1];
                            break;
                        }
                    case 2:
                        {
                            ret_val[i] = c.ar_Vertexs[pvi.vertex2];
                            break;
                        }
                    case 3:
                        {
                            ret_val[i] = c.ar_Vertexs[pvi.vertex3];
                            break;
                        }
                    default:
                        {
                            ret_val[i] = c.ar_Vertexs[pvi.vertexsExtended[i - 4]];
                            break;
                        }
                }
            }

            return ret_val;
        }
        /// <summary>
        /// given some 0-based index, i, (not the same as field indices in FaceVertexOffset
        /// which are fromone_TON) retrieves the vertex
        /// </summary>
        /// <param name="c">the object you are retrieving the vertex from</param>
        /// <param name="pvi"></param>
        /// <param name="i">0 based index</param>
        /// <returns></returns>
        public static BaseVertex GetVertex(BaseComponent c, ref PolyVertexInfo pvi, int i)
        {
            // i is not checked against numVertexs_XXX. Callers must keep 0 <= i < count: an i of 0
            // to 3 past the count returns a stale slot, and a negative i reaches the default
            // branch with a negative extended index.
            switch (i)
            {
                // tag: universal_fromone_toN
                case 0:
                    {
                        return c.ar_Vertexs[pvi.vertex0];
                    }
                case 1:
                    {
                        return c.ar_Vertexs[pvi.vertex1];
                    }
                case 2:
                    {
                        return c.ar_Vertexs[pvi.vertex2];
                    }
                case 3:
                    {
                        return c.ar_Vertexs[pvi.vertex3];
                    }
                default:
                    {
                        return c.ar_Vertexs[pvi.vertexsExtended[i - 4]];
                    }
            }

        }
        /// <summary>
        /// index of the vertex within this polygon, by referencing the pvi
        /// This is used when working with surface edge relationships 
        /// note:
        /// it returns the 0-based position, or -1 if the vertex is not referenced.
        /// </summary>
        /// <param name="c"></param>
        /// <param name="pvi"></param>
        /// <param name="vertex"></param>
        /// <returns></returns>
        public static int IndexOf(BaseComponent c, ref PolyVertexInfo pvi, int vertex)
        {
			// The scan stops at the count, so stale fixed slots never match. With duplicate
			// indices, the first position found is returned.
			Int32  position = 0;
			while (position < pvi.numVertexs_XXX){
                switch (position)
                {
                    // tag: universal_fromone_toN
                    case 0:
                        {
                            if (vertex == pvi.vertex0) { return position; }
                            break;
                        }
                    case 1:
                        {
                            if (vertex == pvi.vertex1) { return position; }
                            break;
                        }
                    case 2:
                        {
                            if (vertex == pvi.vertex2) { return position; }
                            break;
                        }
                    case 3:
                        {
                            if (vertex == pvi.vertex3) { return position; }
                            break;
                        }
                    default:
                        {
                            if (vertex == pvi.vertexsExtended[position - 4]) { return position; }
                            break;
                        }
                }//end switch
                ++position;
            }//end while

            return -1;
        }
        #endregion
        #endregion

    }

    /// <summary>
    /// This struct uses the same layout as PolyVertexInfo: edge0 to edge3 hold positions 0 to 3,
    /// and edgesExtended[i - 4] holds the rest.
    /// </summary>
    public struct PolyEdgeInfo
    {
        public Int16 numEdges_XXX;// cannot easily change the name of this variable

        public Int32 edge0;
        public Int32 edge1;
        public Int32 edge2;
        public Int32 edge3;
        public Int32[] edgesExtended;

        #region utility methods

        #region edition of data structures

        /// <summary>
        /// assignment of edge array to fixed parameters and to edgesExtended
        /// parameter
        /// </summary>
        /// <param name="edges"></param>
        public static void AssignEdges(ref PolyEdgeInfo pei, BaseEdge[] edges)
        {
            // The count is narrowed to Int16, and a null array throws before any field changes.
            // Fixed slots past the new count keep old values.
            pei.numEdges_XXX = (Int16)edges.Length;

            if (pei.numEdges_XXX > 4)
            {
                // Five edges give a one-element extended array. Four or fewer leave it null.
                pei.edgesExtended = new Int32[pei.numEdges_XXX - 4];
            }
            else
            {
                pei.edgesExtended = null;
            }

            for (int i = 0; i < pei.numEdges_XXX; ++i)
            {
                switch (i)
                {
                    // tag: universal_fromone_toN
                    case 0:
                        {
                            pei.edge0 = edges[i].edgeIndexInArray;
                            break;
                        }
                    case 1:
                        {
                            pei.edge1 = edges[i].edgeIndexInArray;
                            break;
                        }
                    case 2:
                        {
                            pei.edge2 = edges[i].edgeIndexInArray;
                            break;
                        }
                    case 3:
                        {
                            pei.edge3 = edges[i].edgeIndexInArray;
                            break;
                        }
                    default:
                        {
                            pei.edgesExtended[i - 4] = edges[i].edgeIndexInArray;
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// assignment of an ArrayList of edges
        /// </summary>
        /// <param name="edges"></param>
        public static void AssignEdges(ref PolyEdgeInfo pei, System.Collections.ArrayList edges)
        {
            // A non-BaseEdge element throws InvalidCastException. A null element fails when
            // edgeIndexInArray is read.
            BaseEdge [] bes = new BaseEdge[edges.Count];

            for(int i = 0; i < edges.Count; ++i)
            {
                bes[i] = (BaseEdge)edges[i];
            }

            AssignEdges(ref pei, bes);
        }
        #endregion

        #region get edges of pae
        /// <summary>
        /// returns an array of the edges in the PolyEdgeInfo struct. 
        /// Useful if you want to more easily know the data structures you are referencing
        /// </summary>
        /// <returns></returns>
        public static BaseEdge[] GetEdgeArray(BaseComponent c, ref PolyEdgeInfo pei)
        {
            BaseEdge[] ret_val = new BaseEdge[pei.numEdges_XXX];

            for (int i = 0; i < pei.numEdges_XXX; ++i)
            {
                switch (i)
                {
                    // tag: universal_fromone_toN
                    case 0:
                        {
                            // These values are positions in c.ar_Edges and follow the same
                            // validity rule as vertex indices.
                            ret_val[i] = c.ar_Edges[pei.edge0];
                            break;
                        }
                    case 1:
                        {
                            ret_val[i] = c.ar_Edges[pei.edge1];
                            break;
                        }
                    case 2:
                        {
                            ret_val[i] = c.ar_Edges[pei.edge2];
                            break;
                        }
                    case 3:
                        {
                            ret_val[i] = c.ar_Edges[pei.edge3];
                            break;
                        }
                    default:
                        {
                            ret_val[i] = c.ar_Edges[pei.edgesExtended[i-4]];
                            break;
                        }
                }
            }

            return ret_val;
        }
        /// <summary>
        /// get's the edge at position i. Keeping in mind that i is 0-based in terms
        /// of the pae's edge0, edge1, etc.
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static int GetEdgeIndexInArray(BaseComponent c, ref PolyEdgeInfo pei, int i)
        {
            // This returns the stored index into c.ar_Edges, not the edge itself. Callers must
            // keep 0 <= i < numEdges_XXX, as in GetVertex.
            switch (i)
            {
                // tag: universal_fromone_toN
                case 0:
                    {
                        return pei.edge0;
                    }
                case 1:
                    {
                        return pei.edge1;
                    }
                case 2:
                    {
                        return pei.edge2;
                    }
                case 3:
                    {
                        return pei.edge3;
                    }
                default:
                    {
                        return pei.edgesExtended[i - 4];
                    }
            }

        }
        /// <summary>
        /// 0-based position of the edge index within this, or -1 if not referenced.
        /// </summary>
        /// <param name="c"></param>
        /// <param name="pei"></param>
        /// <param name="edge"></param>
        /// <returns></returns>
        public static int IndexOf(BaseComponent c, ref PolyEdgeInfo pei, int edge)
        {
            // This is a linear scan bounded by the count. It returns the first matching position,
            // or -1 for an empty face or a missing edge.
            int position = 0;
            while (position < pei.numEdges_XXX)
            {
                switch (position)
                {
                    // tag: universal_fromone_toN
                    case 0:
                        {
                            if (edge == pei.edge0) { return position; }
                            break;
                        }
                    case 1:
                        {
                            if (edge == pei.edge1) { return position; }
                            break;
                        }
                    case 2:
                        {
                            if (edge == pei.edge2) { return position; }
                            break;
                        }
                    case 3:
                        {
                            if (edge == pei.edge3) { return position; }
                            break;
                        }
                    default:
                        {
                            if (edge == pei.edgesExtended[position - 4]) { return position; }
                            break;
                        }
                }//end switch
                ++position;
            }//end while

            return -1;
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// index starts at 0 and both flags start at false. Only the name is set by the constructor.
    /// </summary>
    public class GeneralGroup
    {
        public String name;
        public int index;
        public Boolean generalFlag;
        public Boolean generalFlag1;

        public GeneralGroup(String name)
        {
            this.name = name;
        }

        /// <summary>
        /// Returning the name lets list controls show the group by its name. A null name yields
        /// null here.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }
}
