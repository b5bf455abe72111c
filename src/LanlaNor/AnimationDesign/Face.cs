/*
 * Face stores one triangle of a Polygon and caches the geometry used for fast collision and
 * overlap tests. The static BuildRectangle reads the three vertices' world positions and fills the
 * cached fields: the raw bounding box, two padded 2D rectangles for the front and right
 * projections, a bounding sphere, a unit normal and the index of the longest edge. All three
 * entries of vertices must be set before BuildRectangle runs, and the cached fields hold defaults
 * until it does.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;

using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public class Face
    {
        // holders for the points of this Face...
        public Vertex[] vertices = new Vertex[3];

        public int indexInArray;
        public bool generalFlag;

        // must be a reference to the corresponding Polygon object its a pick from.
        public Polygon poly;

        public int faceIndex;

        // determines if its outside the cut regon
        public bool isInvalidFace;

        // the faces edges (FaceEdges)..
        //      can do this: faceEdges[i].vertA to access the vertices....
        public ArrayList faceEdges = new ArrayList();

        // the rect. for drawing on the FRONT and RIGHT projection maps
        public RectangleF frontRect;
        public RectangleF rightRect;

        public float unfoldAngle;

        public ArrayList faceCutPointHolders = new ArrayList();

        // stored variables for fast collision testing, mainly...   
        public Vector3 vPos0;
        public Vector3 vPos1;
        public Vector3 vPos2;
        /// <summary>
        /// bxPos is the minimum corner and bxWx, bxWy, bxWz the extents of the unpadded world-space
        /// box, so the box spans bxPos to bxPos plus the widths.
        /// </summary>
        public Vector3 bxPos;
        public float bxWx;
        public float bxWy;
        public float bxWz;

        /// <summary>
        /// center is the centroid of the three world positions and radius is 1.1 times the farthest
        /// vertex distance from it.
        /// </summary>
        public Vector3 center;
        public float radius;

        public Vector3 normal;
        public int maxLengthEdgeIndex;

        public bool outsideCutRange;

        public Face(Polygon poly)
        {
            this.poly = poly;
        }

        /// <summary>
        /// Reads vertices 0 to 2 and vertex 1's component for the padding, so all three vertices
        /// and that component must be non-null.
        /// </summary>
        public static void BuildRectangle(Face face)
        {
            Vertex v0 = face.vertices[0];
            Vertex v1 = face.vertices[1];
            Vertex v2 = face.vertices[2];
            Vector3 p0 = v0.ComputeWorldPosition( );
            Vector3 p1 = v1.ComputeWorldPosition( );
            Vector3 p2 = v2.ComputeWorldPosition( );

            face.vPos0 = p0;
            face.vPos1 = p1;
            face.vPos2 = p2;

            float min_x, max_x, min_y, max_y, min_z, max_z;
            min_x = Math.Min(p0.X, Math.Min(p1.X, p2.X));
            max_x = Math.Max(p0.X, Math.Max(p1.X, p2.X));
            min_y = Math.Min(p0.Y, Math.Min(p1.Y, p2.Y));
            max_y = Math.Max(p0.Y, Math.Max(p1.Y, p2.Y));
            min_z = Math.Min(p0.Z, Math.Min(p1.Z, p2.Z));
            max_z = Math.Max(p0.Z, Math.Max(p1.Z, p2.Z));

            // below values are doubles of face.rect.'s - used in collision checking ops.
            face.bxPos.X = min_x;
            face.bxPos.Y = min_y;
            face.bxPos.Z = min_z;

            face.bxWx = max_x - min_x;
            face.bxWy = max_y - min_y;
            face.bxWz = max_z - min_z;

            float regionalRange = My3DUtil.GetSnapRange(v1.component.boundingRadius);

            // Each side is pushed out by twice the snap range, so an extent grows by four times
            // it; for example x from 0 to 4 with range 0.5 becomes -1 to 5.
            min_x -= 2 * regionalRange;
            max_x += 2 * regionalRange;
            min_y -= 2 * regionalRange;
            max_y += 2 * regionalRange;
            min_z -= 2 * regionalRange;
            max_z += 2 * regionalRange;


            // The front rectangle puts the y range on its X axis and the x range on its Y axis;
            // the right rectangle puts z on X and y on Y.
            face.frontRect.X = min_y;
            face.frontRect.Y = min_x;
            face.frontRect.Width = max_y - min_y;
            face.frontRect.Height = max_x - min_x;

            face.rightRect.X = min_z;
            face.rightRect.Y = min_y;
            face.rightRect.Width = max_z - min_z;
            face.rightRect.Height = max_y - min_y;

            face.center = (p0 + p1 + p2) * (1.0f / 3.0f);

            float len0 = (p0 - face.center).Length( );
            float len1 = (p1 - face.center).Length( );
            float len2 = (p2 - face.center).Length( );
            // The 10% margin keeps every vertex strictly inside the sphere.
            face.radius = 1.1f * Math.Max(len0, Math.Max(len1, len2));

            // The normal is taken at the corner whose two edge vectors have the smallest absolute
            // dot product, the corner nearest a right angle, which avoids a near-degenerate cross
            // product; the three cross products share one winding, so only precision changes, and
            // ties keep the earlier corner.
            Vector3 V = Vector3.Cross(p1 - p0, p2 - p0);
            float minVal = Math.Abs(Vector3.Dot(p1 - p0, p2 - p0));
            for (int i = 1; i < 3; ++i)
            {
                float nu;
                if (i == 1)
                {
                    nu = Math.Abs(Vector3.Dot(p2 - p1, p0 - p1));
                }
                else
                {
                    nu = Math.Abs(Vector3.Dot(p0 - p2, p1 - p2));
                }
                if (nu < minVal)
                {
                    minVal = nu;
                    if (i == 1)
                    {
                        V = Vector3.Cross(p2 - p1, p0 - p1);
                    }
                    else
                    {
                        V = Vector3.Cross(p0 - p2, p1 - p2);
                    }
                }
            }
            V = My3DUtil.NormalizeVector3(V);
            face.normal = V;

            float le0 = (p1 - p0).Length( );
            float le1 = (p2 - p1).Length( );
            float le2 = (p0 - p2).Length( );

            // Edge 0 runs p0 to p1, edge 1 p1 to p2, edge 2 p2 to p0; ties go to the lower index,
            // so lengths 3, 4, 4 give 1.
            if (le0 >= le1 && le0 >= le2)
            {
                face.maxLengthEdgeIndex = 0;
            }
            else if (le1 >= le2)
            {
                face.maxLengthEdgeIndex = 1;
            }
            else
            {
                face.maxLengthEdgeIndex = 2;
            }
        }
    }
}
