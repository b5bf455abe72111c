/*
 * Fills one of four sets of boolean cull tables, chosen by a present-target index, for a
 * component's vertices, edges and polygons. When the character's face cull mode is None and its
 * holder is neither an instance nor being created, each entry takes the element's hidden state
 * from IsVertexHidden, IsEdgeHidden or the polygon's own hidden flag; otherwise every entry is set
 * to true. Each table is filled in order on the calling thread when multithreading is disabled,
 * and otherwise in contiguous index ranges across worker threads. Every loop polls
 * modelDesigner.updateScrDataRequired and stops once it is set, leaving entries not yet reached
 * with their previous values.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Xml.Serialization;
using SlimDX.Direct3D9;
using System.Collections.Concurrent;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : LanlaNor.BaseComponent
    {
        /// <summary>
        /// Runs three passes in order, vertices then edges then polygons, and skips any pass whose
        /// element array is empty. Results exist only in the selected table fields; nothing is
        /// returned. Edge results read the polygons' hidden flags directly rather than the polygon
        /// table, so no pass depends on the output of another.
        /// </summary>
        private void PresetElementCullStatus_ForSideThread(int presentTargetIndex)
        {
            // Returns before touching any table when a screen-data update is already pending. The
            // same flag is checked again on every loop iteration, so a request raised partway
            // through also ends the pass early.
            if (modelDesigner.updateScrDataRequired)
            {
                return;
            }

            // None is only the starting value; the character object's face cull mode replaces it
            // below.
            SlimDX.Direct3D9.Cull cm = SlimDX.Direct3D9.Cull.None;
            if (this != null)
            {
                // An instance takes its face cull mode from its source component's character
                // object, so it follows the source's setting rather than its own holder's.
                if (IsInstance) cm = instanceSourceBaseComponent.characterHolder.CharacterObject.FaceCullMode;
                else cm = characterHolder.CharacterObject.FaceCullMode;
            }

            // Index 1, 2 or 3 picks the matching vertex table. Index 0 and any other value,
            // whether negative or above 3, fall back to set 0, so an out-of-range index does not
            // throw here but writes into set 0.
            bool[] ar_VertexCullInfos = ar_VertexCullInfos0;
            if (presentTargetIndex == 1) ar_VertexCullInfos = ar_VertexCullInfos1;
            else if (presentTargetIndex == 2) ar_VertexCullInfos = ar_VertexCullInfos2;
            else if (presentTargetIndex == 3) ar_VertexCullInfos = ar_VertexCullInfos3;
            bool[] ar_ISOVertexCullInfos = ar_ISOVertexCullInfos0;
            if (presentTargetIndex == 1) ar_ISOVertexCullInfos = ar_ISOVertexCullInfos1;
            else if (presentTargetIndex == 2) ar_ISOVertexCullInfos = ar_ISOVertexCullInfos2;
            else if (presentTargetIndex == 3) ar_ISOVertexCullInfos = ar_ISOVertexCullInfos3;

            // An empty vertex array skips the whole vertex pass, so the vertex table keeps
            // whatever it held before.
            if (ar_Vertexs.Length > 0)
            {
                // isInstance is read from the character holder, which is a separate source from
                // the IsInstance property used above to choose where the cull mode comes from.
                bool isInstance = ((CharacterHolder)(object)characterHolder).isInstance;

                // Per-vertex hidden states are computed only when the cull mode is None, the
                // holder is not an instance and the holder is not being created. Every other
                // combination falls through to the branches below, which set each entry to true.
                if (cm == SlimDX.Direct3D9.Cull.None && !isInstance && !((CharacterHolder)(object)characterHolder).creating)
                {
                    if (isInstance)
                    {
                        if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Vertexs.Length < 1)
                        {
                            for (int i = 0; i < ar_Vertexs.Length; i++)
                            {
                                if (modelDesigner.updateScrDataRequired) break;
                                ar_VertexCullInfos[((BaseVertex)(object)ar_Vertexs[i]).vertexIndexInArray] = IsVertexHidden(((InstanceVertex)(object)ar_Vertexs[i]).vertex);
                            }
                        }
                        else
                        {
                            OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, ar_Vertexs.Length);

                            ParallelOptions parallelOptions = new ParallelOptions
                            {
                                MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
                            };

                            Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                            {
                                for (int i = range.Item1; i < range.Item2; i++)
                                {
                                    if (modelDesigner.updateScrDataRequired) break;
                                    ar_VertexCullInfos[((BaseVertex)(object)ar_Vertexs[i]).vertexIndexInArray] = IsVertexHidden(((InstanceVertex)(object)ar_Vertexs[i]).vertex);
                                }
                            });
                        }
                    }
                    else
                    {
                        // With multithreading disabled, a plain loop runs on the calling thread in
                        // index order.
                        if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Vertexs.Length < 1)
                        {
                            for (int i = 0; i < ar_Vertexs.Length; i++)
                            {
                                if (modelDesigner.updateScrDataRequired) break;
                                // The slot is chosen by the vertex's vertexIndexInArray field
                                // rather than by i, so the table follows the component's own
                                // indexing. IsVertexHidden supplies the value.
                                ar_VertexCullInfos[ar_Vertexs[i].vertexIndexInArray] = IsVertexHidden(ar_Vertexs[i]);
                            }
                        }
                        else
                        {
                            // Partitioner.Create(0, n) splits [0, n) into contiguous half-open
                            // ranges, with Item1 inclusive and Item2 exclusive. Each worker then
                            // loops over its own slice instead of making one delegate call per
                            // vertex.
                            OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, ar_Vertexs.Length);

                            // Keeps cores free for other work. With 8 processors the limit is 8 −
                            // 2 = 6, with 4 it is 4 − 1 = 3, with 2 it is 2 − 1 = 1, and with 1 it
                            // is Math.Max(1, 0) = 1, so at least one worker always runs.
                            ParallelOptions parallelOptions = new ParallelOptions
                            {
                                MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
                            };

                            // Parallel.ForEach returns only after every range has finished or
                            // stopped, so the vertex pass is over before the edge pass begins.
                            // Ranges write concurrently, and their slots stay disjoint only while
                            // no two vertices share a vertexIndexInArray.
                            Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                            {
                                for (int i = range.Item1; i < range.Item2; i++)
                                {
                                    // This break ends only the current range's loop; each other
                                    // range stops at its own check of the flag.
                                    if (modelDesigner.updateScrDataRequired) break;
                                    ar_VertexCullInfos[ar_Vertexs[i].vertexIndexInArray] = IsVertexHidden(ar_Vertexs[i]);
                                }
                            });
                        }
                    }

                }
                else if (((CharacterHolder)(object)characterHolder).isInstance)
                {
                    // When the holder is an instance, every vertex entry is set to true, using the
                    // same sequential-or-partitioned choice and the same early stop.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Vertexs.Length < 1)
                    {
                        for (int i = 0; i < ar_Vertexs.Length; i++)
                        {
                            if (modelDesigner.updateScrDataRequired) break;
                            // The value is true regardless of the vertex's own flags.
                            ar_VertexCullInfos[ar_Vertexs[i].vertexIndexInArray] = true;
                        }
                    }
                    else
                    {
                        OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, ar_Vertexs.Length);

                        ParallelOptions parallelOptions = new ParallelOptions
                        {
                            MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
                        };

                        Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                if (modelDesigner.updateScrDataRequired) break;
                                ar_VertexCullInfos[ar_Vertexs[i].vertexIndexInArray] = true;
                            }
                        });
                    }
                }
                else
                {
                    // Reached when the cull mode is not None or the holder is being created. This
                    // branch also sets every entry to true, so within the vertex pass only the
                    // first branch can ever write false.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Vertexs.Length < 1)
                    {
                        for (int i = 0; i < ar_Vertexs.Length; i++)
                        {
                            if (modelDesigner.updateScrDataRequired) break;
                            ar_VertexCullInfos[ar_Vertexs[i].vertexIndexInArray] = true;
                        }
                    }
                    else
                    {
                        OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, ar_Vertexs.Length);

                        ParallelOptions parallelOptions = new ParallelOptions
                        {
                            MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
                        };

                        Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                if (modelDesigner.updateScrDataRequired) break;
                                ar_VertexCullInfos[ar_Vertexs[i].vertexIndexInArray] = true;
                            }
                        });
                    }
                }
            }
            // An empty edge array skips the edge pass and leaves the edge table unchanged.
            if (ar_Edges.Length > 0)
            {
                // The edge table is chosen by the same rule as the vertex table: 1, 2 and 3 pick
                // their own set, and any other index uses set 0.
                bool[] ar_EdgeCullInfos = ar_EdgeCullInfos0;
                if (presentTargetIndex == 1) ar_EdgeCullInfos = ar_EdgeCullInfos1;
                else if (presentTargetIndex == 2) ar_EdgeCullInfos = ar_EdgeCullInfos2;
                else if (presentTargetIndex == 3) ar_EdgeCullInfos = ar_EdgeCullInfos3;

                bool isInstance = ((CharacterHolder)(object)characterHolder).isInstance;

                // The same three-way split as for vertices applies: per-edge states are computed
                // only for cull mode None on a holder that is neither an instance nor being
                // created.
                if (cm == SlimDX.Direct3D9.Cull.None && !isInstance && !((CharacterHolder)(object)characterHolder).creating)
                {
                    if (isInstance)
                    {
                        if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Edges.Length < 1)
                        {
                            for (int i = 0; i < ar_Edges.Length; i++)
                            {
                                if (modelDesigner.updateScrDataRequired) break;
                                ar_EdgeCullInfos[((BaseEdge)(object)ar_Edges[i]).edgeIndexInArray] = IsEdgeHidden(((InstanceEdge)(object)ar_Edges[i]).edge);
                            }
                        }
                        else
                        {
                            OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, ar_Edges.Length);

                            ParallelOptions parallelOptions = new ParallelOptions
                            {
                                MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
                            };

                            Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                            {
                                for (int i = range.Item1; i < range.Item2; i++)
                                {
                                    if (modelDesigner.updateScrDataRequired) break;
                                    ar_EdgeCullInfos[((BaseEdge)(object)ar_Edges[i]).edgeIndexInArray] = IsEdgeHidden(((InstanceEdge)(object)ar_Edges[i]).edge);
                                }
                            });
                        }
                    }
                    else
                    {
                        // With multithreading disabled, the edges are walked in order on the
                        // calling thread.
                        if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Edges.Length < 1)
                        {
                            for (int i = 0; i < ar_Edges.Length; i++)
                            {
                                if (modelDesigner.updateScrDataRequired) break;
                                // IsEdgeHidden derives the state from the edge's subdivision flag
                                // and the hidden flags of its neighbouring polygons, looked up
                                // through the edge's own component.
                                ar_EdgeCullInfos[ar_Edges[i].edgeIndexInArray] = IsEdgeHidden(ar_Edges[i]);
                            }
                        }
                        else
                        {
                            // The edge array is split into contiguous ranges in the same way as
                            // the vertex array, under the same parallelism limit.
                            OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, ar_Edges.Length);

                            ParallelOptions parallelOptions = new ParallelOptions
                            {
                                MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
                            };

                            Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                            {
                                for (int i = range.Item1; i < range.Item2; i++)
                                {
                                    if (modelDesigner.updateScrDataRequired) break;
                                    // Each range writes only the slots named by edgeIndexInArray
                                    // and stops at the first iteration that sees the update flag
                                    // set.
                                    ar_EdgeCullInfos[ar_Edges[i].edgeIndexInArray] = IsEdgeHidden(ar_Edges[i]);
                                }
                            });
                        }
                    }
                }
                else if (((CharacterHolder)(object)characterHolder).isInstance)
                {
                    // When the holder is an instance, every edge entry is set to true.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Edges.Length < 1)
                    {
                        for (int i = 0; i < ar_Edges.Length; i++)
                        {
                            if (modelDesigner.updateScrDataRequired) break;
                            ar_EdgeCullInfos[ar_Edges[i].edgeIndexInArray] = true;
                        }
                    }
                    else
                    {
                        OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, ar_Edges.Length);

                        ParallelOptions parallelOptions = new ParallelOptions
                        {
                            MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
                        };

                        Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                if (modelDesigner.updateScrDataRequired) break;
                                ar_EdgeCullInfos[ar_Edges[i].edgeIndexInArray] = true;
                            }
                        });
                    }
                }
                else
                {
                    // Reached when the cull mode is not None or the holder is being created; every
                    // edge entry is set to true.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Edges.Length < 1)
                    {
                        for (int i = 0; i < ar_Edges.Length; i++)
                        {
                            if (modelDesigner.updateScrDataRequired) break;
                            ar_EdgeCullInfos[ar_Edges[i].edgeIndexInArray] = true;
                        }
                    }
                    else
                    {
                        OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, ar_Edges.Length);

                        ParallelOptions parallelOptions = new ParallelOptions
                        {
                            MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
                        };

                        Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                if (modelDesigner.updateScrDataRequired) break;
                                ar_EdgeCullInfos[ar_Edges[i].edgeIndexInArray] = true;
                            }
                        });
                    }
                }
            }

            // An empty polygon array skips the polygon pass and leaves the polygon table
            // unchanged.
            if (ar_Polys.Length > 0)
            {
                // The polygon table is chosen by the same index rule, with set 0 as the fallback
                // for anything other than 1, 2 or 3.
                bool[] ar_PolygonCullInfos = ar_PolygonCullInfos0;
                if (presentTargetIndex == 1) ar_PolygonCullInfos = ar_PolygonCullInfos1;
                else if (presentTargetIndex == 2) ar_PolygonCullInfos = ar_PolygonCullInfos2;
                else if (presentTargetIndex == 3) ar_PolygonCullInfos = ar_PolygonCullInfos3;

                bool isInstance = ((CharacterHolder)(object)characterHolder).isInstance;

                // The same condition as the vertex and edge passes decides between real
                // per-polygon states and an all-true fill.
                if (cm == SlimDX.Direct3D9.Cull.None && !isInstance && !((CharacterHolder)(object)characterHolder).creating)
                {
                    if (isInstance)
                    {
                        if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
                        {
                            for (int i = 0; i < ar_Polys.Length; i++)
                            {
                                if (modelDesigner.updateScrDataRequired) break;
                                ar_PolygonCullInfos[((InstancePolygon)(object)ar_Polys[i]).polyIndexInArray] = ((InstancePolygon)(object)ar_Polys[i]).polygon.hidden;
                            }
                        }
                        else
                        {
                            OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, ar_Polys.Length);

                            ParallelOptions parallelOptions = new ParallelOptions
                            {
                                MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
                            };

                            Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                            {
                                for (int i = range.Item1; i < range.Item2; i++)
                                {
                                    if (modelDesigner.updateScrDataRequired) break;
                                    ar_PolygonCullInfos[((InstancePolygon)(object)ar_Polys[i]).polyIndexInArray] = ((InstancePolygon)(object)ar_Polys[i]).polygon.hidden;
                                }
                            });
                        }
                    }
                    else
                    {
                        // With multithreading disabled, the polygons are copied in order on the
                        // calling thread.
                        if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
                        {
                            for (int i = 0; i < ar_Polys.Length; i++)
                            {
                                if (modelDesigner.updateScrDataRequired) break;
                                // Polygons need no helper method: the entry copies the polygon's
                                // own hidden flag. A polygon whose hidden flag is false therefore
                                // gets false, and one whose flag is true gets true.
                                ar_PolygonCullInfos[ar_Polys[i].polyIndexInArray] = ar_Polys[i].hidden;
                            }
                        }
                        else
                        {
                            // The polygon array is split into contiguous ranges in the same way as
                            // the vertex and edge arrays, under the same parallelism limit.
                            OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, ar_Polys.Length);

                            ParallelOptions parallelOptions = new ParallelOptions
                            {
                                MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
                            };

                            Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                            {
                                for (int i = range.Item1; i < range.Item2; i++)
                                {
                                    if (modelDesigner.updateScrDataRequired) break;
                                    ar_PolygonCullInfos[ar_Polys[i].polyIndexInArray] = ar_Polys[i].hidden;
                                }
                            });
                        }
                    }
                }
                else if (((CharacterHolder)(object)characterHolder).isInstance)
                {
                    // When the holder is an instance, each element is cast to InstancePolygon to
                    // reach its polyIndexInArray, and every entry is set to true.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
                    {
                        for (int i = 0; i < ar_Polys.Length; i++)
                        {
                            if (modelDesigner.updateScrDataRequired) break;
                            ar_PolygonCullInfos[((InstancePolygon)(object)ar_Polys[i]).polyIndexInArray] = true;
                        }
                    }
                    else
                    {
                        OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, ar_Polys.Length);

                        ParallelOptions parallelOptions = new ParallelOptions
                        {
                            MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
                        };

                        Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                if (modelDesigner.updateScrDataRequired) break;
                                ar_PolygonCullInfos[((InstancePolygon)(object)ar_Polys[i]).polyIndexInArray] = true;
                            }
                        });
                    }
                }
                else
                {
                    // Reached when the cull mode is not None or the holder is being created; every
                    // polygon entry is set to true through the element's own polyIndexInArray.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
                    {
                        for (int i = 0; i < ar_Polys.Length; i++)
                        {
                            if (modelDesigner.updateScrDataRequired) break;
                            ar_PolygonCullInfos[ar_Polys[i].polyIndexInArray] = true;
                        }
                    }
                    else
                    {
                        OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, ar_Polys.Length);

                        ParallelOptions parallelOptions = new ParallelOptions
                        {
                            MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
                        };

                        Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                if (modelDesigner.updateScrDataRequired) break;
                                ar_PolygonCullInfos[ar_Polys[i].polyIndexInArray] = true;
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether an edge counts as hidden. All lookups go through edge.component and
        /// edge.edgeIndexInArray, so the answer comes from the arrays of the component that owns
        /// the edge, not necessarily this one.
        /// </summary>
        private bool IsEdgeHidden(LanlaNor.BaseEdge edge)
        {
            // A subdivision-hidden edge is hidden whatever the state of its polygons.
            if (edge.component.ar_Edges[edge.edgeIndexInArray].subdivisionHidden) return true;

            // polyA and polyB hold indices of the polygons adjacent to the edge, and a negative
            // value means that side has none. A visible polygon on either side makes the edge
            // visible.
            if
            (
                edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA > -1 &&
                edge.component.ar_Polys[edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA].hidden == false
            ) return false;

            // Example: if polyA is 5 and hidden while polyB is 9 and visible, the first test fails
            // and this one returns false.
            if
            (
                edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB > -1 &&
                edge.component.ar_Polys[edge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB].hidden == false
            ) return false;

            // Reached when no adjacent polygon is visible. This includes an edge with polyA and
            // polyB both −1, which has no polygons at all and so counts as hidden.
            return true;
        }

        /// <summary>
        /// Decides whether a vertex counts as hidden, either from the vertex object itself or from
        /// its owning component's vertex array.
        /// </summary>
        private bool IsVertexHidden(LanlaNor.BaseVertex vertex)
        {
            // An isolated vertex depends only on its own selfHidden flag. Any other vertex is read
            // through its component's ar_Vertexs entry and is hidden if selfHidden, polyHidden or
            // subdivisionHidden is set; for example, selfHidden false with polyHidden true gives
            // true.
            if (vertex.isIsolated) return vertex.selfHidden;
            else return (vertex.component.ar_Vertexs[vertex.vertexIndexInArray].selfHidden || vertex.component.ar_Vertexs[vertex.vertexIndexInArray].polyHidden || vertex.component.ar_Vertexs[vertex.vertexIndexInArray].subdivisionHidden);
        }
    }
}
