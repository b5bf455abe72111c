/*
 * Supplies IComparer implementations that order Vertex objects for non-generic sorts. The two
 * comparers with bodies share one way to place a vertex in world space. An isolated vertex uses
 * its own refVPos.v, and any other vertex reads vPos_XXX from its component's
 * ar_VertexGeometryInfos at vertexIndexInArray. Either position is then transformed by the
 * component frame's CombinedTransformationMatrix, so vertices from different components compare in
 * one common space. MeshVertToPointSortClass orders by distance to a fixed point, and
 * VertexSymmetrySortClass orders by a single chosen axis, ascending or descending.
 */
using System;
using System.Collections;

using Microsoft.Win32;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;

namespace LanlaNor.AnimationDesign { 
    public class VertexSortClass : IComparer {

        private AbstractGraphicWindow graphicWindow;

        public VertexSortClass(AbstractGraphicWindow graphicWindow) {
            this.graphicWindow = graphicWindow;
        }

        public int Compare(Object left, Object right) {
            int a = 0;

            return a;
        }
    }

    /// <summary>
    /// An ascending sort puts the vertices nearest comparePoint first, with distance taken as the
    /// largest per-axis absolute difference rather than Euclidean length.
    /// </summary>
    public class MeshVertToPointSortClass : IComparer {

        /// <summary>
        /// Set once in the constructor, so every comparison in one sort measures against the same
        /// point.
        /// </summary>
        Vector3 comparePoint;
        public int Compare(Object left, Object right) {
            // A null on either side compares as equal rather than throwing on the cast.
            if (left == null || right == null)
                return 0;
    
            Vertex a = (Vertex)left;
            Vertex b = (Vertex)right;

            // Both vertices must be in world space before measuring, because comparePoint is
            // compared against the transformed positions.
            Vector3 aVPos = Vector3.TransformCoordinate(a.isIsolated ? a.refVPos.v : a.component.ar_VertexGeometryInfos[a.vertexIndexInArray].vPos_XXX, a.component.frame.CombinedTransformationMatrix);
            Vector3 bVPos = Vector3.TransformCoordinate(b.isIsolated ? b.refVPos.v : b.component.ar_VertexGeometryInfos[b.vertexIndexInArray].vPos_XXX, b.component.frame.CombinedTransformationMatrix);
            // For example, world position (1, -5, 2) against point (0, 0, 0) gives max(1, 5, 2) =
            // 5.
            float aDiff = Math.Max(Math.Abs(aVPos.X - comparePoint.X), Math.Max(Math.Abs(aVPos.Y - comparePoint.Y), Math.Abs(aVPos.Z - comparePoint.Z)));
            float bDiff = Math.Max(Math.Abs(bVPos.X - comparePoint.X), Math.Max(Math.Abs(bVPos.Y - comparePoint.Y), Math.Abs(bVPos.Z - comparePoint.Z)));

            // Exact float equality is used, so two vertices at the same distance compare as equal.
            if (aDiff == bDiff)
                return 0;
            if (aDiff < bDiff)
                return -1;

            return 1;
        }

        public MeshVertToPointSortClass(Vector3 comparePoint) {
            this.comparePoint = comparePoint;
        }
    }

    //used to sort Vertexs by their original Mesh vertex position
    public class VertexSymmetrySortClass : IComparer { 

        /// <summary>
        /// 0 selects X, 1 selects Y and 2 selects Z; any other value skips the switch, so every
        /// non-null pair returns 1.
        /// </summary>
        private int symmetryAxis;
        private bool ascend;

        public VertexSymmetrySortClass(int symmetryAxis, bool ascend)  {
            this.symmetryAxis = symmetryAxis;
            this.ascend = ascend;
        }

        public int Compare(Object left, Object right)  {
            if (left == null || right == null)
                return 0;

            Vertex a = (Vertex)left;
            Vertex b = (Vertex)right;
            Vector3 d1 = Vector3.TransformCoordinate(a.isIsolated ? a.refVPos.v : a.component.ar_VertexGeometryInfos[a.vertexIndexInArray].vPos_XXX, a.component.frame.CombinedTransformationMatrix);
            Vector3 d2 = Vector3.TransformCoordinate(b.isIsolated ? b.refVPos.v : b.component.ar_VertexGeometryInfos[b.vertexIndexInArray].vPos_XXX, b.component.frame.CombinedTransformationMatrix);

            // With ascend, the smaller coordinate sorts first; for example, X values 1 and 3 give
            // -1.
            if (ascend) {
                
                switch (symmetryAxis) {
                    case 0:
                        if (d1.X == d2.X)
                            return 0;
                        if (d1.X < d2.X)
                            return -1;
                        break;
                    case 1:
                        if (d1.Y == d2.Y)
                            return 0;
                        if (d1.Y < d2.Y)
                            return -1;
                        break;
                    case 2:
                        if (d1.Z == d2.Z)
                            return 0;
                        if (d1.Z < d2.Z)
                            return -1;
                        break;
                }
                // This is reached when the first coordinate is larger, or when the axis is out of
                // range.
                return 1;
            }

            //descend
            switch (symmetryAxis) {
                case 0:
                        if (d1.X == d2.X)
                            return 0;
                        if (d1.X > d2.X)
                            return -1;
                        break;
                case 1:
                        if (d1.Y == d2.Y)
                            return 0;
                        if (d1.Y > d2.Y)
                            return -1;
                        break;
                case 2:
                        if (d1.Z == d2.Z)
                            return 0;
                        if (d1.Z > d2.Z)
                            return -1;
                        break;
            }
            return 1;
        }
    }
}
