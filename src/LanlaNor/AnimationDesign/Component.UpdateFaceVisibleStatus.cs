/*
 * Computes a visibility flag for each triangle of the component's polygons and writes it into one
 * of four visible-info arrays, chosen by a present target index along with the matching front- and
 * back-facing arrays. Each flag comes from the triangle's stored front/back facing flags and,
 * outside creating mode, from the face cull mode of the owning character, or of the instance
 * source's character for instance components. The work runs either as one sequential loop or split
 * into index ranges across threads, and both paths apply the same per-polygon logic. When
 * modelDesigner.updateScrDataRequired is raised, the pass stops and leaves entries already written
 * in place and the rest unchanged.
 */
using System;
using SlimDX;
using System.Windows.Forms;
using SlimDX.Direct3D9;
using SlimDX.Direct2D;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using File = System.IO.File;
using MessageBox = System.Windows.Forms.MessageBox;
using Path = System.IO.Path;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : LanlaNor.BaseComponent
    {
        /// <summary>
        /// Reads facing flags and writes visibility flags in the sets selected by
        /// presentTargetIndex. Hidden polygons keep whatever visibility their entries held before.
        /// When characterInCreatingMode is true, visibility depends on the front-facing flag alone.
        /// </summary>
        public void UpdateFaceVisibleStatus_ForSideThread(int presentTargetIndex, bool characterInCreatingMode)
        {
            // A pending screen-data update makes this pass pointless, so nothing is written.
            if (modelDesigner.updateScrDataRequired)
            {
                return;
            }

            // With no polygons there is nothing to classify, and this return also means the loops
            // below always see at least one polygon.
            if (ar_Polys.Length == 0)
            {
                return;
            }
            // Indices 1, 2 and 3 pick their own set, and any other value, such as 0, 4 or -1,
            // falls back to set 0. The same mapping is repeated for the back-facing and visible
            // arrays so that all three refer to one target.
            BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos0;
            if (presentTargetIndex == 1)
            {
                ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos1;
            }
            else if(presentTargetIndex == 2)
            {
                ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos2;
            }
            else if (presentTargetIndex == 3)
            {
                ar_BasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos3;
            }
            BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos0;
            if (presentTargetIndex == 1)
            {
                ar_BasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos1;
            }
            else if (presentTargetIndex == 2)
            {
                ar_BasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos2;
            }
            else if (presentTargetIndex == 3)
            {
                ar_BasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos3;
            }
            BasePolygonVisibleInfo[] ar_BasePolygonVisibleInfos = ar_BasePolygonVisibleInfos0;
            if (presentTargetIndex == 1)
            {
                ar_BasePolygonVisibleInfos = ar_BasePolygonVisibleInfos1;
            }
            else if (presentTargetIndex == 2)
            {
                ar_BasePolygonVisibleInfos = ar_BasePolygonVisibleInfos2;
            }
            else if (presentTargetIndex == 3)
            {
                ar_BasePolygonVisibleInfos = ar_BasePolygonVisibleInfos3;
            }

            // Decides once for the whole pass whether ar_Polys holds InstancePolygon wrappers or
            // plain Polygon entries, and the casts below rely on that.
            bool isInstance = (characterHolder as CharacterHolder).isInstance;

            // The sequential path is taken when multithreading is disabled; otherwise the parallel
            // branch below processes the same indices.
            if (AbstractGraphicWindow.MultiThreadingDisabled || (ar_Polys.Length < 1))
            {
                for (int polyIndex = 0; polyIndex < ar_Polys.Length; polyIndex++)
                {
                    // Checked for each polygon so that a newly requested update stops the pass
                    // midway, and polygons after this point keep their old visibility.
                    if (modelDesigner.updateScrDataRequired)
                    {
                        break;
                    }

                    Polygon poly;
                    InstancePolygon instancePoly = null;
                    if (isInstance)
                    {
                        // Facing data is read through the wrapped polygon's index, while the
                        // result is stored at the instance polygon's own index.
                        instancePoly = ar_Polys[polyIndex] as InstancePolygon;
                        poly = instancePoly.polygon;
                    }
                    else
                    {
                        poly = ar_Polys[polyIndex] as Polygon;
                        instancePoly = null;
                    }

                    // Hidden polygons are skipped entirely, so their visibility entries are
                    // neither cleared nor recomputed.
                    if (poly.hidden)
                    {
                        continue;
                    }

                    // A polygon with n vertices yields n - 2 triangles, so 5 vertices give 3.
                    // Triangles 0 and 1 use the dedicated fields and triangle 2 uses Extended[0].
                    // With fewer than 3 vertices the count is zero or negative and the loop does
                    // not run.
                    int numTriangles = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2;
                    for (int i = 0; i < numTriangles; i++)
                    {
                        bool frontFacingValue;
                        if (i == 0)
                        {
                            frontFacingValue = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings0;
                        }
                        else if (i == 1)
                        {
                            frontFacingValue = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings1;
                        }
                        else
                        {
                            // The extended arrays start at triangle 2, hence the offset of 2.
                            frontFacingValue = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacingsExtended[i - 2];
                        }
                        bool backFacingValue;
                        if (i == 0)
                        {
                            backFacingValue = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacings0;
                        }
                        else if (i == 1)
                        {
                            backFacingValue = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacings1;
                        }
                        else
                        {
                            backFacingValue = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacingsExtended[i - 2];
                        }

                        bool visible;
                        
                        if (isInstance)
                        {
                            if (characterInCreatingMode)
                            {
                                visible = frontFacingValue;
                            }
                            else
                            {
                                // A triangle is visible when it is front-facing under
                                // Counterclockwise or None culling, or back-facing under Clockwise
                                // culling. For example, front=true and back=false with Clockwise
                                // give false, while the same flags with None give true. Instances
                                // take the cull mode from instanceSourceComponent's character, not
                                // from their own.
                                visible = ((frontFacingValue && ((instanceSourceComponent.characterHolder.CharacterObject).FaceCullMode == Cull.Counterclockwise || (instanceSourceComponent.characterHolder.CharacterObject).FaceCullMode == Cull.None))
                                    || (backFacingValue && ((instanceSourceComponent.characterHolder.CharacterObject).FaceCullMode == Cull.Clockwise)));
                            }

                            if (i == 0)
                            {
                                // Written at the instance polygon's index, so two instances of the
                                // same source polygon keep separate flags.
                                ar_BasePolygonVisibleInfos[instancePoly.polyIndexInArray].visibles0 = visible;
                            }
                            else if (i == 1)
                            {
                                ar_BasePolygonVisibleInfos[instancePoly.polyIndexInArray].visibles1 = visible;
                            }
                            else
                            {
                                ar_BasePolygonVisibleInfos[instancePoly.polyIndexInArray].visiblesExtended[i - 2] = visible;
                            }
                        }
                        else
                        {
                            if (characterInCreatingMode)
                            {
                                visible = frontFacingValue;
                            }
                            else
                            {
                                // Applies the same rule as for instances, but uses this
                                // component's own character cull mode.
                                visible = ((frontFacingValue && characterHolder.CharacterObject.FaceCullMode == Cull.Counterclockwise) || (frontFacingValue && characterHolder.CharacterObject.FaceCullMode == Cull.None)) || ((backFacingValue && characterHolder.CharacterObject.FaceCullMode == Cull.Clockwise));
                            }


                            if (i == 0)
                            {
                                ar_BasePolygonVisibleInfos[poly.polyIndexInArray].visibles0 = visible;
                            }
                            else if (i == 1)
                            {
                                ar_BasePolygonVisibleInfos[poly.polyIndexInArray].visibles1 = visible;
                            }
                            else
                            {
                                ar_BasePolygonVisibleInfos[poly.polyIndexInArray].visiblesExtended[i - 2] = visible;
                            }

                        }
                    }
                }
            }
            else
            {

                // Splits the range 0 to Length into contiguous ranges, and each range tuple covers
                // Item1 up to but not including Item2.
                var partitioner = System.Collections.Concurrent.Partitioner.Create(0, ar_Polys.Length);
                // Leaves one core free, or two when there are more than four. For example, 8 cores
                // give 6 workers, 4 give 3, and 1 core gives max(1, 0) = 1.
                var options = new ParallelOptions { MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - ((Environment.ProcessorCount > 4) ? 2 : 1)) };
                Parallel.ForEach(partitioner, options, (range, loopState) =>
                {
                    // Each worker walks only its own contiguous slice of polygon indices.
                    for (int polyIndex = range.Item1; polyIndex < range.Item2; polyIndex++)
                    {

                        // break leaves only this worker's range loop. Other ranges stop only when
                        // their own check sees the flag, so some may still be written after it is
                        // raised.
                        if (modelDesigner.updateScrDataRequired)
                        {
                            break;
                        }

                        // This body repeats the sequential loop, so any change to the visibility
                        // rule or the triangle indexing must be made in both places.
                        Polygon poly;
                        InstancePolygon instancePoly = null;
                        if (isInstance)
                        {
                            instancePoly = ar_Polys[polyIndex] as InstancePolygon;
                            poly = instancePoly.polygon;
                        }
                        else
                        {
                            poly = ar_Polys[polyIndex] as Polygon;
                            instancePoly = null;
                        }

                        if (poly.hidden)
                        {
                            continue;
                        }

                        // The triangle count is read from the polygon's owning component, which
                        // for instances is the source component, not this one.
                        int numTriangles = poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2;
                        for (int i = 0; i < numTriangles; i++)
                        {
                            bool frontFacingValue;
                            if (i == 0)
                            {
                                frontFacingValue = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings0;
                            }
                            else if (i == 1)
                            {
                                frontFacingValue = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacings1;
                            }
                            else
                            {
                                frontFacingValue = ar_BasePolygonFrontFacingInfos[poly.polyIndexInArray].frontFacingsExtended[i - 2];
                            }
                            bool backFacingValue;
                            if (i == 0)
                            {
                                backFacingValue = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacings0;
                            }
                            else if (i == 1)
                            {
                                backFacingValue = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacings1;
                            }
                            else
                            {
                                backFacingValue = ar_BasePolygonBackFacingInfos[poly.polyIndexInArray].backFacingsExtended[i - 2];
                            }

                            bool visible;
                            if (isInstance)
                            {
                                if (characterInCreatingMode)
                                {
                                    visible = frontFacingValue;
                                }
                                else
                                {
                                    // Uses the instance source's cull mode, exactly as in the
                                    // sequential branch.
                                    visible = ((frontFacingValue && ((instanceSourceComponent.characterHolder.CharacterObject).FaceCullMode == Cull.Counterclockwise || (instanceSourceComponent.characterHolder.CharacterObject).FaceCullMode == Cull.None))
                                        || (backFacingValue && ((instanceSourceComponent.characterHolder.CharacterObject).FaceCullMode == Cull.Clockwise)));
                                }


                                if (i == 0)
                                {
                                    ar_BasePolygonVisibleInfos[instancePoly.polyIndexInArray].visibles0 = visible;
                                }
                                else if (i == 1)
                                {
                                    ar_BasePolygonVisibleInfos[instancePoly.polyIndexInArray].visibles1 = visible;
                                }
                                else
                                {
                                    ar_BasePolygonVisibleInfos[instancePoly.polyIndexInArray].visiblesExtended[i - 2] = visible;
                                }
                            }
                            else
                            {
                                if (characterInCreatingMode)
                                {
                                    visible = frontFacingValue;
                                }
                                else
                                {
                                    // Uses this component's own cull mode, exactly as in the
                                    // sequential branch.
                                    visible = ((frontFacingValue && characterHolder.CharacterObject.FaceCullMode == Cull.Counterclockwise) || (frontFacingValue && characterHolder.CharacterObject.FaceCullMode == Cull.None)) || ((backFacingValue && characterHolder.CharacterObject.FaceCullMode == Cull.Clockwise));
                                }



                                if (i == 0)
                                {
                                    ar_BasePolygonVisibleInfos[poly.polyIndexInArray].visibles0 = visible;
                                }
                                else if (i == 1)
                                {
                                    ar_BasePolygonVisibleInfos[poly.polyIndexInArray].visibles1 = visible;
                                }
                                else
                                {
                                    // Triangles from index 2 onward land in the extended array at
                                    // i - 2, matching the offset used when reading the facing
                                    // flags.
                                    ar_BasePolygonVisibleInfos[poly.polyIndexInArray].visiblesExtended[i - 2] = visible;
                                }

                            }
                        }
                    }
                });
            }
        }

    }

}
