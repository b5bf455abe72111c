/*
 * Collects a growing list of edge indices per vertex. The first eight are kept inline in fields so
 * that no array is allocated, and any further ones go into a heap array. AddEdge must receive the
 * struct by ref, because this is a value type and an update to a copy would be lost.
 */
using System;

using Microsoft.Win32;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;

namespace LanlaNor.AnimationDesign { 

    //Stores a small number of edge refs for later faces creation
    public struct VertexFaceEdgeInfo {
        /// <summary>
        /// Counts every edge added: edge k is in edgeK for k below 8 and in edgesExtended[k - 8]
        /// otherwise.
        /// </summary>
        public short numEdges;
        public int edge0;
        public int edge1;
        public int edge2;
        public int edge3;
        public int edge4;
        public int edge5;
        public int edge6;
        public int edge7;

        /// <summary>
        /// Stays null until a ninth edge is added.
        /// </summary>
        public int[] edgesExtended;

        public static void AddEdge(ref VertexFaceEdgeInfo vei, int edge) {
            switch (vei.numEdges) {
                case 0:
                    vei.edge0 = edge;
                    break;
                case 1:
                    vei.edge1 = edge;
                    break;
                case 2:
                    vei.edge2 = edge;
                    break;
                case 3:
                    vei.edge3 = edge;
                    break;
                case 4:
                    vei.edge4 = edge;
                    break;
                case 5:
                    vei.edge5 = edge;
                    break;
                case 6:
                    vei.edge6 = edge;
                    break;
                case 7:
                    vei.edge7 = edge;
                    break;
                // The array grows by one on each call, so the tenth edge copies one element into a
                // new array of length 2.
                default:
                    //rarely executed
                    if (vei.edgesExtended == null) {
                        vei.edgesExtended = new int[1];
                        vei.edgesExtended[0] = edge;
                    }
                    else {
                        int[] ary2 = new int[vei.edgesExtended.Length + 1];
                        vei.edgesExtended.CopyTo(ary2, 0);
                        ary2[ary2.Length - 1] = edge;
                        vei.edgesExtended = ary2;
                    }
                    break;
            }
            // Incremented after the slot is chosen, so numEdges always indexes the next free slot.
            vei.numEdges++;
        }
    }
}
