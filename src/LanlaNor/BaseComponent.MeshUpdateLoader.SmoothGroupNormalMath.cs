/*
 * Computes smoothed normals for a mesh component's vertex groups and polygons, reading positions,
 * per-polygon vertex lists and per-polygon average normals from the arrays held by
 * `this.component`. `ComputeVertexSmoothGroupNormal` sums the `aveNormal` of each polygon in a
 * smooth group, weighted by polygon area when `faceWeightedNormal` is set, then normalizes the
 * sum. `GetAverageNormalBaseOnBorder` builds a polygon normal from its centroid and border edges.
 * Both share one rule, also packaged as `NormalizeVector3`: a result whose length is not near one
 * after normalizing becomes the zero vector. The `aveNormal` values must already be filled in
 * before group normals are computed, and `Clear` drops the component, so no compute method can run
 * after it.
 */
using System;
using SlimDX;
using static LanlaNor.Geometry;
using SlimDX.Direct3D9;

namespace LanlaNor
{
    /// <summary>
    /// Base Class for All Modeling Components
    /// </summary>
    public partial class BaseComponent
    {
        /// <summary>
        /// Vertex and edge indices of a triangle face
        /// </summary>
        public struct TriFaceVertexEdgeData
        {
            /// <summary>
            ///v0
            /// </summary>
            public int v0;
            /// <summary>
            ///v1
            /// </summary>
            public int v1;
            /// <summary>
            ///v2
            /// </summary>
            public int v2;
            /// <summary>
            ///e0
            /// </summary>
            public int e0;
            /// <summary>
            ///e1
            /// </summary>
            public int e1;
            /// <summary>
            ///e2
            /// </summary>
            public int e2;
        }



        



        /// <summary>
        /// Mesh data(new) loading...
        /// </summary>
        private partial class MeshUpdateLoader
        {
            /// <summary>
            /// Computes the normal of a vertex smooth group
            /// </summary>
            /// <param name="vsg"></param>
            /// <param name="vertex"></param>
            private void ComputeVertexSmoothGroupNormal(ref VertexSmoothGroup vsg, int vertex)
            {

                // Vertex Normal
                vsg.normal.X = 0.0f;
                // Both branches below add into `vsg.normal` with `+=`, so all three components
                // must start at zero; otherwise a value left from an earlier computation would
                // bias the new sum.
                vsg.normal.Y = 0.0f;
                vsg.normal.Z = 0.0f;

                // vertex normal 
                float totalArea;

                // In weighted mode each polygon's average normal is scaled by its area, so large
                // faces pull the result harder. Example: normals (0,0,1) with area 2 and (1,0,0)
                // with area 1 sum to (1,0,2), which normalizes to about (0.447,0,0.894). In
                // unweighted mode the same pair sums to (1,0,1), giving about (0.707,0,0.707).
                if (faceWeightedNormal)
                {
                    // Despite its name, `totalArea` holds only the area of the polygon handled in
                    // the current iteration; it is overwritten each pass and is not a running
                    // total.
                    totalArea = 0.0f;

                    // A group stores its first eight polygon indices in the inline fields `poly0`
                    // to `poly7` and any further ones in `polysExtended`. If `numPolys` is zero
                    // the loop is skipped and the zero normal falls through to the length check
                    // below, which keeps it at zero.
                    for (int i = 0; i < vsg.numPolys; i++)
                    {
                        // The switch only chooses which stored polygon slot the loop index refers
                        // to; each case ends with `continue`, which moves straight to the next
                        // index.
                        switch (i) {
                            case 0:
                                // The polygon's area scales each component of its average normal.
                                // A polygon of zero area therefore adds nothing, even if its
                                // normal is valid.
                                totalArea = BasePolygon.GetPolygonArea (this.component, vsg.poly0);
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly0].aveNormal.X * totalArea;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly0].aveNormal.Y * totalArea;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly0].aveNormal.Z * totalArea;
                                continue;

                            case 1:
                                totalArea = BasePolygon.GetPolygonArea (this.component, vsg.poly1);
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly1].aveNormal.X * totalArea;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly1].aveNormal.Y * totalArea;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly1].aveNormal.Z * totalArea;
                                continue;

                            case 2:
                                totalArea = BasePolygon.GetPolygonArea (this.component, vsg.poly2);
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly2].aveNormal.X * totalArea;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly2].aveNormal.Y * totalArea;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly2].aveNormal.Z * totalArea;
                                continue;

                            case 3:
                                totalArea = BasePolygon.GetPolygonArea (this.component, vsg.poly3);
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly3].aveNormal.X * totalArea;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly3].aveNormal.Y * totalArea;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly3].aveNormal.Z * totalArea;
                                continue;

                            case 4:
                                totalArea = BasePolygon.GetPolygonArea (this.component, vsg.poly4);
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly4].aveNormal.X * totalArea;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly4].aveNormal.Y * totalArea;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly4].aveNormal.Z * totalArea;
                                continue;

                            case 5:
                                totalArea = BasePolygon.GetPolygonArea (this.component, vsg.poly5);
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly5].aveNormal.X * totalArea;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly5].aveNormal.Y * totalArea;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly5].aveNormal.Z * totalArea;
                                continue;

                            case 6:
                                totalArea = BasePolygon.GetPolygonArea (this.component, vsg.poly6);
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly6].aveNormal.X * totalArea;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly6].aveNormal.Y * totalArea;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly6].aveNormal.Z * totalArea;
                                continue;

                            case 7:
                                totalArea = BasePolygon.GetPolygonArea (this.component, vsg.poly7);
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly7].aveNormal.X * totalArea;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly7].aveNormal.Y * totalArea;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly7].aveNormal.Z * totalArea;
                                continue;

                            // Indices from eight upward are shifted down by eight. With `numPolys`
                            // = 10, indices 8 and 9 read `polysExtended[0]` and
                            // `polysExtended[1]`, so that array must hold at least `numPolys` - 8
                            // entries.
                            default:
                                totalArea = BasePolygon.GetPolygonArea (this.component, vsg.polysExtended[i-8]);
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.polysExtended[i - 8]].aveNormal.X * totalArea;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.polysExtended[i - 8]].aveNormal.Y * totalArea;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.polysExtended[i - 8]].aveNormal.Z * totalArea;
                                continue;
                        }
                    }
                }
                else
                {
                    // The unweighted branch walks the same slot layout as above but adds each
                    // polygon's average normal with equal weight.
                    for (int j = 0; j < vsg.numPolys; j++)
                    {
                        switch (j)
                        {
                            case 0:
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly0].aveNormal.X;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly0].aveNormal.Y;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly0].aveNormal.Z;
                                continue;
                            case 1:
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly1].aveNormal.X;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly1].aveNormal.Y;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly1].aveNormal.Z;
                                continue;
                            case 2:
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly2].aveNormal.X;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly2].aveNormal.Y;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly2].aveNormal.Z;
                                continue;
                            case 3:
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly3].aveNormal.X;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly3].aveNormal.Y;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly3].aveNormal.Z;
                                continue;
                            case 4:
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly4].aveNormal.X;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly4].aveNormal.Y;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly4].aveNormal.Z;
                                continue;
                            case 5:
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly5].aveNormal.X;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly5].aveNormal.Y;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly5].aveNormal.Z;
                                continue;
                            case 6:
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly6].aveNormal.X;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly6].aveNormal.Y;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly6].aveNormal.Z;
                                continue;
                            case 7:
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.poly7].aveNormal.X;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.poly7].aveNormal.Y;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.poly7].aveNormal.Z;
                                continue;
                            default:
                                vsg.normal.X += this.component.ar_BasePolygonModelingAidInfos[vsg.polysExtended[j - 8]].aveNormal.X;
                                vsg.normal.Y += this.component.ar_BasePolygonModelingAidInfos[vsg.polysExtended[j - 8]].aveNormal.Y;
                                vsg.normal.Z += this.component.ar_BasePolygonModelingAidInfos[vsg.polysExtended[j - 8]].aveNormal.Z;
                                continue;
                        }
                    }
                }


                // After normalizing, any length outside (0.9, 1.1) is treated as a failed normal
                // and replaced with the zero vector. This covers a sum that cancels out, such as
                // two opposite normals giving (0,0,0). It also covers NaN components, because
                // every comparison with NaN is false and so falls to the `else` branch.
                vsg.normal.Normalize();
                float length = vsg.normal.Length();
                if (length > 0.9f && length < 1.1f)  //normalized
                {
                }
                else
                {
                    vsg.normal.X = 0;
                    vsg.normal.Y = 0;
                    vsg.normal.Z = 0;
                }

                // `normal2` receives a copy of the final normal only while the static flag is set.
                // When the flag is off, `normal2` keeps whatever value it held before this call.
                if (BaseComponent.AllowCustomNormalTransformOnSoftArea)
                {
                    vsg.normal2.X = vsg.normal.X;
                    vsg.normal2.Y = vsg.normal.Y;
                    vsg.normal2.Z = vsg.normal.Z;
                }

            }

            /// <summary>
            /// Renormal the normal of polys based on border vertex
            /// </summary>
            public Vector3 GetAverageNormalBaseOnBorder(int poly)
            {
                // `rt` first accumulates the polygon's vertex positions and is then scaled to
                // their mean, the centroid. Example: a unit square (0,0,0), (1,0,0), (1,1,0),
                // (0,1,0) gives `rt` = (0.5,0.5,0).
                Vector3 rt = Vector3.Zero;

                // Polygon vertices follow the same split layout as smooth groups: the first four
                // are in `vertex0` to `vertex3`, and the rest are in `vertexsExtended` at index i
                // - 4. The `default` case ends with `break` rather than `continue`, which has the
                // same effect here because nothing follows the switch in the loop body.
                for (int i = 0; i < this.component.ar_PolyVertexInfos[poly].numVertexs_XXX; i++)
                {
                    switch (i) {
                        case 0:
                            rt.X += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex0].vPos_XXX.X;
                            rt.Y += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex0].vPos_XXX.Y;
                            rt.Z += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex0].vPos_XXX.Z;
                            continue;

                        case 1:
                            rt.X += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex1].vPos_XXX.X;
                            rt.Y += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex1].vPos_XXX.Y;
                            rt.Z += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex1].vPos_XXX.Z;
                            continue;

                        case 2:
                            rt.X += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex2].vPos_XXX.X;
                            rt.Y += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex2].vPos_XXX.Y;
                            rt.Z += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex2].vPos_XXX.Z;
                            continue;

                        case 3:
                            rt.X += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex3].vPos_XXX.X;
                            rt.Y += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex3].vPos_XXX.Y;
                            rt.Z += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex3].vPos_XXX.Z;
                            continue;

                        default:
                            rt.X += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertexsExtended[i - 4]].vPos_XXX.X;
                            rt.Y += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertexsExtended[i - 4]].vPos_XXX.Y;
                            rt.Z += this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertexsExtended[i - 4]].vPos_XXX.Z;
                            break;
                    }

                }

                // Multiplying by the reciprocal of the vertex count turns the sum into the
                // centroid. With zero vertices both loops are skipped, `vN` stays zero, and the
                // length check at the end returns the zero vector.
                rt.X *= (1.0f / this.component.ar_PolyVertexInfos[poly].numVertexs_XXX);
                rt.Y *= (1.0f / this.component.ar_PolyVertexInfos[poly].numVertexs_XXX);
                rt.Z *= (1.0f / this.component.ar_PolyVertexInfos[poly].numVertexs_XXX);



                Vector3 vN = Vector3.Zero;
                Vector3 v1 = Vector3.Zero;
                Vector3 v2 = Vector3.Zero;
                Vector3 vVer = Vector3.Zero;

                // Each border edge (current vertex, next vertex) forms a triangle with the
                // centroid, and the cross products of the two centroid-relative vectors are
                // summed. For the unit square, each edge adds (0,0,0.5), so `vN` becomes (0,0,2)
                // and normalizes to (0,0,1). Listing the same vertices in the opposite order would
                // give (0,0,-1).
                for (int i = 0; i < this.component.ar_PolyVertexInfos[poly].numVertexs_XXX; i++)
                {

                    switch (i) {
                        case 0:
                            vVer.X = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex0].vPos_XXX.X);
                            vVer.Y = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex0].vPos_XXX.Y);
                            vVer.Z = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex0].vPos_XXX.Z);

                            break;

                        case 1:
                            vVer.X = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex1].vPos_XXX.X);
                            vVer.Y = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex1].vPos_XXX.Y);
                            vVer.Z = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex1].vPos_XXX.Z);

                            break;

                        case 2:
                            vVer.X = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex2].vPos_XXX.X);
                            vVer.Y = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex2].vPos_XXX.Y);
                            vVer.Z = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex2].vPos_XXX.Z);

                            break;

                        case 3:
                            vVer.X = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex3].vPos_XXX.X);
                            vVer.Y = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex3].vPos_XXX.Y);
                            vVer.Z = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex3].vPos_XXX.Z);

                            break;
                        default:
                            vVer.X = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertexsExtended[i - 4]].vPos_XXX.X);
                            vVer.Y = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertexsExtended[i - 4]].vPos_XXX.Y);
                            vVer.Z = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertexsExtended[i - 4]].vPos_XXX.Z);

                            break;
                    }


                    // The modulo wraps the last vertex back to the first so the closing edge is
                    // included. For a 5-vertex polygon, i = 4 pairs with index 0 (`vertex0`),
                    // while i = 3 pairs with index 4, which is `vertexsExtended[0]`.
                    switch (((i + 1) % this.component.ar_PolyVertexInfos[poly].numVertexs_XXX))
                    {
                        case 0:
                            v2.X = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex0].vPos_XXX.X);
                            v2.Y = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex0].vPos_XXX.Y);
                            v2.Z = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex0].vPos_XXX.Z);

                            break;

                        case 1:
                            v2.X = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex1].vPos_XXX.X);
                            v2.Y = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex1].vPos_XXX.Y);
                            v2.Z = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex1].vPos_XXX.Z);
                            break;

                        case 2:
                            v2.X = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex2].vPos_XXX.X);
                            v2.Y = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex2].vPos_XXX.Y);
                            v2.Z = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex2].vPos_XXX.Z);

                            break;

                        case 3:
                            v2.X = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex3].vPos_XXX.X);
                            v2.Y = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex3].vPos_XXX.Y);
                            v2.Z = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertex3].vPos_XXX.Z);
                            break;
                        default:
                            // The wrapped index gets the same shift by four as the current vertex,
                            // so only indices of four or more reach `vertexsExtended`.
                            v2.X = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertexsExtended[(((i + 1) % this.component.ar_PolyVertexInfos[poly].numVertexs_XXX) - 4)]].vPos_XXX.X);
                            v2.Y = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertexsExtended[(((i + 1) % this.component.ar_PolyVertexInfos[poly].numVertexs_XXX) - 4)]].vPos_XXX.Y);
                            v2.Z = (this.component.ar_VertexGeometryInfos[this.component.ar_PolyVertexInfos[poly].vertexsExtended[(((i + 1) % this.component.ar_PolyVertexInfos[poly].numVertexs_XXX) - 4)]].vPos_XXX.Z);

                            break;
                    }



                    // These three lines compute (vVer - rt) × (v2 - rt) with the same component
                    // formula as `CrossVector3`, written inline on the centroid-relative
                    // coordinates.
                    v1.X = (vVer.Y - rt.Y) * (v2.Z - rt.Z) - (v2.Y - rt.Y) * (vVer.Z - rt.Z);
                    v1.Y = (vVer.Z - rt.Z) * (v2.X - rt.X) - (v2.Z - rt.Z) * (vVer.X - rt.X);
                    v1.Z = (vVer.X - rt.X) * (v2.Y - rt.Y) - (v2.X - rt.X) * (vVer.Y - rt.Y);

                    vN.X += v1.X;
                    vN.Y += v1.Y;
                    vN.Z += v1.Z;


                }


                // The same near-unit length test as in the smooth-group method applies here: a
                // polygon whose fan cross products cancel or overflow returns the zero vector
                // instead of a unit normal.
                vN.Normalize();
                float fLength = vN.Length();
                if (fLength > 0.9f && fLength < 1.1f)  //normalized
                { }
                else
                {
                    vN.X = 0.0f;
                    vN.Y = 0.0f;
                    vN.Z = 0.0f;
                }
                return vN;
            }

            /// <summary>
            /// Writes vL × vR into `vr` using the right-handed formula. Example: (1,0,0) × (0,1,0)
            /// yields (0,0,1).
            /// </summary>
            private void CrossVector3(Vector3 vL, Vector3 vR, ref Vector3 vr)
            {
                //// Cross product
                vr.X = vL.Y * vR.Z - vR.Y * vL.Z;
                vr.Y = vL.Z * vR.X - vR.Z * vL.X;
                vr.Z = vL.X * vR.Y - vR.X * vL.Y;
            }
            /// <summary>
            /// Returns the plain dot product. For two unit vectors this is the cosine of the angle
            /// between them, which is how `GetAngleBetweenTwoVectors` uses it.
            /// </summary>
            private float DotVector3(Vector3 vL, Vector3 vR)
            {
                return (float)(vL.X * vR.X + vL.Y * vR.Y + vR.Z * vL.Z);
            }

            /// <summary>
            /// Normalizes `v` in place and then applies the length test used elsewhere in this
            /// class: a result not within (0.9, 1.1) of unit length, including NaN, becomes exactly
            /// (0,0,0).
            /// </summary>
            private void NormalizeVector3(ref Vector3 v)
            {
                v.Normalize();
                float fLength = v.Length();
                if (fLength > 0.9f && fLength < 1.1f)  //normalized
                {
                }
                else
                {
                    v.X = 0.0f;
                    v.Y = 0.0f;
                    v.Z = 0.0f;
                }
            }


            /// <summary>
            /// `Vector3` is a struct passed by value, so normalizing `v1` and `v2` here changes
            /// only local copies, never the caller's vectors.
            /// </summary>
            private float GetAngleBetweenTwoVectors(Vector3 v1, Vector3 v2)
            {
                NormalizeVector3(ref v1);
                NormalizeVector3(ref v2);

                // The exact comparison with `Vector3.Zero` works because `NormalizeVector3` writes
                // literal zeros on failure. A degenerate input therefore yields 0, the same value
                // reported for parallel vectors.
                if (v1 == Vector3.Zero || v2 == Vector3.Zero)
                    return 0.0f;

                // Even unit vectors can produce a dot product slightly above 1 or below -1 through
                // float rounding, for example 1.0000001. The clamps keep the value inside the
                // range a cosine can take before `DotToAngle` converts it.
                float dot = DotVector3(v1, v2);

                if (dot > 1.0f)
                    dot = 1.0f;
                if (dot < -1.0f)
                    dot = -1.0f;

                return (float)LanlaNor.Geometry.DotToAngle(dot);
            }
            /// <summary>
            /// Releases all references held by the loader
            /// </summary>
            public void Clear()
            {
                // Every field below is set to null. Any later call to the compute methods would
                // throw a `NullReferenceException` when it reaches `this.component`.
                this.component = null;
                this.mesh = null;

                this.polysToComputeNormal = null;
                this.arPolysToComputeNormal = null;

                this.vertsToComputNormal = null;
                this.arVertsToComputNormal = null;

                this.vertsToUpdateNormals = null;
            }
        }
    }
}
