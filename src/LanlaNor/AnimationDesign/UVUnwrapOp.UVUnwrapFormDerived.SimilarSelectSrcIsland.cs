using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        private partial class UVUnwrapFormDerived
        {
            /// <summary>
            /// A source island kept from 'Select Similar' by its polygons, so it can be found again
            /// after the UV islands have been rebuilt.
            /// </summary>
            public class SimilarSelectSrcIsland
            {
                private Hashtable tb_polys = new Hashtable();

                public SimilarSelectSrcIsland(UVIsland island)
                {
                    foreach (object poly in island.polys)
                    {
                        this.tb_polys[poly] = true;
                    }
                }

                /// <summary>
                /// True when the island is made of exactly the same polygons.
                /// </summary>
                public bool IsTheSame(UVIsland island)
                {
                    if (island.polys.Count != this.tb_polys.Count)
                    {
                        return false;
                    }
                    foreach (object poly in island.polys)
                    {
                        if (!this.tb_polys.ContainsKey(poly))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
        }
    }
}
