/*
 * Keeps one smoothing group's normal and its list of member polygons, and provides static helpers
 * that read, rebuild and edit that list through a ref to the struct. Members are stored as polygon
 * indices: the first eight go in fields poly0 to poly7 and the rest go in polysExtended. Every
 * helper reads only as far as numPolys, and its default branch also takes in the overflow array
 * when the count is above eight. Most helpers that change the count get a flat list from
 * GetPolyList or GetPolyIndexList, change it, and pass it to an AssignPolys overload, which
 * rewrites the slots and sizes the overflow array. Helpers that take a BaseComponent look indices
 * up in its ar_Polys and set or read each polygon's generalFlag.
 * SetAllPolysGeneralFlagFromSmoothGroups and FillPolyWithGeneralFlagOn use that flag in turn to
 * gather polygons without repeats.
 */
namespace LanlaNor
{
    

    public partial struct VertexSmoothGroup
    {

        /// <summary>
        /// Both Clone overloads copy this vector across, and no other helper here computes or reads
        /// it.
        /// </summary>
        public SlimDX.Vector3 normal;


        /// <summary>
        /// None of the static helpers here read or write normal2. A group built by the
        /// BaseComponent Clone keeps it at its default value, and the ref Clone leaves g.normal2 as
        /// it was.
        /// </summary>
        public SlimDX.Vector3 normal2;

        /// <summary>
        /// Number of member polygons, and the value every helper switches on. When the count is
        /// eight or less, slots poly0 up to poly(numPolys-1) are live; above eight, all eight
        /// inline slots are live plus polysExtended. Slots at or past the count may hold old
        /// indices but are never read. The count is stored as a short, so AssignPolys casts the
        /// incoming length down to fit it.
        /// </summary>
        public short numPolys;

        /// <summary>
        /// First inline member index. The BaseComponent helpers treat each index as a position in
        /// the component's ar_Polys. The order poly0 to poly7, then polysExtended, is the
        /// membership order kept by every list and array these helpers return.
        /// </summary>
        public int poly0;


        public int poly1;

        public int poly2;

        public int poly3;

        public int poly4;

        public int poly5;

        public int poly6;

        /// <summary>
        /// Last inline slot. The ninth member goes to polysExtended[0], so member k, for k of 8 or
        /// more, sits at polysExtended[k - 8], which is how FillPolyWithGeneralFlagOn reads it.
        /// </summary>
        public int poly7;

        /// <summary>
        /// Overflow indices for members past the eighth. When numPolys is above eight the readers
        /// walk this array's whole Length, so it must then hold exactly numPolys - 8 entries; for
        /// example, numPolys 11 needs a three-entry array. AssignPolys and the index AddPoly
        /// overloads set it to null when the result has eight or fewer members, and Clear does the
        /// same.
        /// </summary>
        public int[] polysExtended;


       

        #region static methods

        /// <summary>
        /// Builds a new group with the source's normal and the same members, going through polygon
        /// objects. GetPolyArray looks each stored index up in c.ar_Polys, and AssignPolys then
        /// stores each polygon's polyIndexInArray. The copy therefore holds the index each polygon
        /// reports, which equals the source's stored index when the polygon sits at that position
        /// in ar_Polys. Every stored index must be valid in c.ar_Polys.
        /// </summary>
        public static VertexSmoothGroup Clone(BaseComponent c, ref VertexSmoothGroup sourceGroup)
        {
            VertexSmoothGroup newGroup = new VertexSmoothGroup();
            newGroup.normal = sourceGroup.normal;
            BasePolygon[] polys = VertexSmoothGroup.GetPolyArray(c, ref sourceGroup);
            // newGroup's overflow array is still null here, so for more than eight members
            // AssignPolys allocates a fresh array rather than writing into the source's.
            VertexSmoothGroup.AssignPolys(ref newGroup, polys);

            // The struct is returned by value; any overflow array it carries is the one
            // AssignPolys just allocated.
            return newGroup;
        }

        /// <summary>
        /// By-value overload. The call copies the struct, but its polysExtended reference still
        /// points at the caller's array. The ref overload it forwards to builds a new overflow
        /// array in its default branch, so g never ends up sharing that array.
        /// </summary>
        public static  void Clone(ref VertexSmoothGroup g, VertexSmoothGroup sourceGroup)
        {
            Clone(ref g, ref sourceGroup);
        }

        /// <summary>
        /// Copies the normal, the count and the live slots straight from the source into g, without
        /// touching any component. Only slots below the count are written, so g's higher inline
        /// slots and, for counts of eight or less, g's overflow field keep their old values. Every
        /// helper reads by numPolys, so those leftover values are never read.
        /// </summary>
        public static void Clone(ref VertexSmoothGroup g, ref VertexSmoothGroup sourceGroup)
        {
            g.normal = sourceGroup.normal;
            // The count is copied before the switch because the switch reads g.numPolys to decide
            // how many slots to copy.
            g.numPolys = sourceGroup.numPolys;

            // Each case copies exactly the first numPolys slots. Case 3, for example, copies
            // poly0, poly1 and poly2 and leaves poly3 to poly7 of g untouched.
            switch (g.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        g.poly0 = sourceGroup.poly0;
                        break;
                    }
                case 2:
                    {
                        g.poly0 = sourceGroup.poly0;
                        g.poly1 = sourceGroup.poly1;
                        break;
                    }
                case 3:
                    {
                        g.poly0 = sourceGroup.poly0;
                        g.poly1 = sourceGroup.poly1;
                        g.poly2 = sourceGroup.poly2;
                        break;
                    }
                case 4:
                    {
                        g.poly0 = sourceGroup.poly0;
                        g.poly1 = sourceGroup.poly1;
                        g.poly2 = sourceGroup.poly2;
                        g.poly3 = sourceGroup.poly3;
                        break;
                    }
                case 5:
                    {
                        g.poly0 = sourceGroup.poly0;
                        g.poly1 = sourceGroup.poly1;
                        g.poly2 = sourceGroup.poly2;
                        g.poly3 = sourceGroup.poly3;
                        g.poly4 = sourceGroup.poly4;
                        break;
                    }
                case 6:
                    {
                        g.poly0 = sourceGroup.poly0;
                        g.poly1 = sourceGroup.poly1;
                        g.poly2 = sourceGroup.poly2;
                        g.poly3 = sourceGroup.poly3;
                        g.poly4 = sourceGroup.poly4;
                        g.poly5 = sourceGroup.poly5;
                        break;
                    }
                case 7:
                    {
                        g.poly0 = sourceGroup.poly0;
                        g.poly1 = sourceGroup.poly1;
                        g.poly2 = sourceGroup.poly2;
                        g.poly3 = sourceGroup.poly3;
                        g.poly4 = sourceGroup.poly4;
                        g.poly5 = sourceGroup.poly5;
                        g.poly6 = sourceGroup.poly6;
                        break;
                    }
                case 8:
                    {
                        g.poly0 = sourceGroup.poly0;
                        g.poly1 = sourceGroup.poly1;
                        g.poly2 = sourceGroup.poly2;
                        g.poly3 = sourceGroup.poly3;
                        g.poly4 = sourceGroup.poly4;
                        g.poly5 = sourceGroup.poly5;
                        g.poly6 = sourceGroup.poly6;
                        g.poly7 = sourceGroup.poly7;
                        break;
                    }
                // Reached for counts above eight. All eight inline slots are live, and the
                // remaining members are in the source's overflow array, which must then be
                // non-null.
                default:
                    {
                        g.poly0 = sourceGroup.poly0;
                        g.poly1 = sourceGroup.poly1;
                        g.poly2 = sourceGroup.poly2;
                        g.poly3 = sourceGroup.poly3;
                        g.poly4 = sourceGroup.poly4;
                        g.poly5 = sourceGroup.poly5;
                        g.poly6 = sourceGroup.poly6;
                        g.poly7 = sourceGroup.poly7;


                        // A new array is allocated rather than sharing the source's reference.
                        // Later in-place edits such as ReplacePoly, OffsetPolyIndex or
                        // RemapPolyIndex on one group therefore do not show up in the other.
                        g.polysExtended = new int[sourceGroup.polysExtended.Length];
                        for (int i = 0; i < g.polysExtended.Length; i++)
                        {
                            g.polysExtended[i] = sourceGroup.polysExtended[i];
                        }

                        break;
                    }


            }
        }

        /// <summary>
        /// Empties the membership by setting the count to zero and dropping the overflow array. The
        /// normals and inline slots keep their values but are no longer read, because every read
        /// stops at numPolys. Has the same effect as ClearPolys.
        /// </summary>
        public static void Clear(ref VertexSmoothGroup vsg)
        {
            vsg.numPolys = 0;
            vsg.polysExtended = null;
            
        }

        /// <summary>
        /// Returns a new int array of the member indices in membership order: inline slots first,
        /// then the overflow entries from position 8 on. The stored ints are returned as they are,
        /// with no component lookup, unlike the BaseComponent overload, which reads
        /// polyIndexInArray. An empty group gives a zero-length array.
        /// </summary>
        public static int[] GetPolyIndexArray(ref VertexSmoothGroup vsg)
        {
            // The array is sized from the count. The method relies on polysExtended holding
            // exactly numPolys - 8 entries when the count is above eight, because the copy loop
            // below walks the overflow array's own Length.
            int[] polyIndices = new int[vsg.numPolys];

            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        polyIndices[0] = vsg.poly0;
                        break;
                    }
                case 2:
                    {
                        polyIndices[0] = vsg.poly0;
                        polyIndices[1] = vsg.poly1;
                        break;
                    }
                case 3:
                    {
                        polyIndices[0] = vsg.poly0;
                        polyIndices[1] = vsg.poly1;
                        polyIndices[2] = vsg.poly2;
                        break;
                    }
                case 4:
                    {
                        polyIndices[0] = vsg.poly0;
                        polyIndices[1] = vsg.poly1;
                        polyIndices[2] = vsg.poly2;
                        polyIndices[3] = vsg.poly3;
                        break;
                    }
                case 5:
                    {
                        polyIndices[0] = vsg.poly0;
                        polyIndices[1] = vsg.poly1;
                        polyIndices[2] = vsg.poly2;
                        polyIndices[3] = vsg.poly3;
                        polyIndices[4] = vsg.poly4;
                        break;
                    }
                case 6:
                    {
                        polyIndices[0] = vsg.poly0;
                        polyIndices[1] = vsg.poly1;
                        polyIndices[2] = vsg.poly2;
                        polyIndices[3] = vsg.poly3;
                        polyIndices[4] = vsg.poly4;
                        polyIndices[5] = vsg.poly5;
                        break;
                    }
                case 7:
                    {
                        polyIndices[0] = vsg.poly0;
                        polyIndices[1] = vsg.poly1;
                        polyIndices[2] = vsg.poly2;
                        polyIndices[3] = vsg.poly3;
                        polyIndices[4] = vsg.poly4;
                        polyIndices[5] = vsg.poly5;
                        polyIndices[6] = vsg.poly6;
                        break;
                    }
                case 8:
                    {
                        polyIndices[0] = vsg.poly0;
                        polyIndices[1] = vsg.poly1;
                        polyIndices[2] = vsg.poly2;
                        polyIndices[3] = vsg.poly3;
                        polyIndices[4] = vsg.poly4;
                        polyIndices[5] = vsg.poly5;
                        polyIndices[6] = vsg.poly6;
                        polyIndices[7] = vsg.poly7;
                        break;
                    }
                default:
                    {
                        polyIndices[0] = vsg.poly0;
                        polyIndices[1] = vsg.poly1;
                        polyIndices[2] = vsg.poly2;
                        polyIndices[3] = vsg.poly3;
                        polyIndices[4] = vsg.poly4;
                        polyIndices[5] = vsg.poly5;
                        polyIndices[6] = vsg.poly6;
                        polyIndices[7] = vsg.poly7;

                        // Overflow entry i goes to result position i + 8. With numPolys 10 and
                        // polysExtended {40, 41}, the result ends with 40 at position 8 and 41 at
                        // position 9.
                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            polyIndices[i+8] = vsg.polysExtended[i];
                        }

                        break;
                    }


            }

            return polyIndices;
        }

        /// <summary>
        /// Looks up every member index in c.ar_Polys and returns the polygon objects in membership
        /// order. Each stored index must be a valid position in ar_Polys. Used by Clone and by the
        /// BaseComponent overload of GetPolyIndexArray.
        /// </summary>
        public static BasePolygon[] GetPolyArray(BaseComponent c, ref VertexSmoothGroup vsg)
        {
            // The array length is the count, so a zero count returns an empty array and makes no
            // lookups.
            BasePolygon[] polys = new BasePolygon[vsg.numPolys];

            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        polys[0] = c.ar_Polys[vsg.poly0];
                        break;
                    }
                case 2:
                    {
                        polys[0] = c.ar_Polys[vsg.poly0];
                        polys[1] = c.ar_Polys[vsg.poly1];
                        break;
                    }
                case 3:
                    {
                        polys[0] = c.ar_Polys[vsg.poly0];
                        polys[1] = c.ar_Polys[vsg.poly1];
                        polys[2] = c.ar_Polys[vsg.poly2];
                        break;
                    } 
                case 4:
                    {
                        polys[0] = c.ar_Polys[vsg.poly0];
                        polys[1] = c.ar_Polys[vsg.poly1];
                        polys[2] = c.ar_Polys[vsg.poly2];
                        polys[3] = c.ar_Polys[vsg.poly3];
                        break;
                    } 
                case 5:
                    {
                        polys[0] = c.ar_Polys[vsg.poly0];
                        polys[1] = c.ar_Polys[vsg.poly1];
                        polys[2] = c.ar_Polys[vsg.poly2];
                        polys[3] = c.ar_Polys[vsg.poly3];
                        polys[4] = c.ar_Polys[vsg.poly4];
                        break;
                    } 
                case 6:
                    {
                        polys[0] = c.ar_Polys[vsg.poly0];
                        polys[1] = c.ar_Polys[vsg.poly1];
                        polys[2] = c.ar_Polys[vsg.poly2];
                        polys[3] = c.ar_Polys[vsg.poly3];
                        polys[4] = c.ar_Polys[vsg.poly4];
                        polys[5] = c.ar_Polys[vsg.poly5];
                        break;
                    }
                case 7:
                    {
                        polys[0] = c.ar_Polys[vsg.poly0];
                        polys[1] = c.ar_Polys[vsg.poly1];
                        polys[2] = c.ar_Polys[vsg.poly2];
                        polys[3] = c.ar_Polys[vsg.poly3];
                        polys[4] = c.ar_Polys[vsg.poly4];
                        polys[5] = c.ar_Polys[vsg.poly5];
                        polys[6] = c.ar_Polys[vsg.poly6];
                        break;
                    }
                case 8:
                    {
                        polys[0] = c.ar_Polys[vsg.poly0];
                        polys[1] = c.ar_Polys[vsg.poly1];
                        polys[2] = c.ar_Polys[vsg.poly2];
                        polys[3] = c.ar_Polys[vsg.poly3];
                        polys[4] = c.ar_Polys[vsg.poly4];
                        polys[5] = c.ar_Polys[vsg.poly5];
                        polys[6] = c.ar_Polys[vsg.poly6];
                        polys[7] = c.ar_Polys[vsg.poly7];
                        break;
                    }
                default:
                    {
                        polys[0] = c.ar_Polys[vsg.poly0];
                        polys[1] = c.ar_Polys[vsg.poly1];
                        polys[2] = c.ar_Polys[vsg.poly2];
                        polys[3] = c.ar_Polys[vsg.poly3];
                        polys[4] = c.ar_Polys[vsg.poly4];
                        polys[5] = c.ar_Polys[vsg.poly5];
                        polys[6] = c.ar_Polys[vsg.poly6];
                        polys[7] = c.ar_Polys[vsg.poly7];

                        // Overflow entry i looks up into result slot i + 8, matching the layout of
                        // GetPolyIndexArray.
                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            polys[i + 8] = c.ar_Polys[vsg.polysExtended[i]];
                        }

                        break;
                    }


            }

            return polys;
        }

        /// <summary>
        /// Unlike the one-argument GetPolyIndexArray, this overload takes its indices from each
        /// looked-up polygon's own polyIndexInArray rather than from the stored ints. The two agree
        /// when every member polygon reports its own position in c.ar_Polys. For example, a stored
        /// 5 whose ar_Polys[5] reports 5 comes back as 5, while one that reports 7 comes back as 7.
        /// </summary>
        public static int[] GetPolyIndexArray(BaseComponent c, ref VertexSmoothGroup vsg)
        {

            BasePolygon[] polys = GetPolyArray(c, ref vsg);
            int[] polyIndices = new int[polys.Length];
            for (int i = 0; i < polys.Length; i++ )
            {
                polyIndices[i] = polys[i].polyIndexInArray;
            }

            return polyIndices;
        }

        /// <summary>
        /// Does the same lookups as GetPolyArray but returns a growable ArrayList of BasePolygon.
        /// AddPoly and AddPolys extend this list before passing it back to AssignPolys. An empty
        /// group gives an empty list, not null.
        /// </summary>
        public static System.Collections.ArrayList GetPolyList(BaseComponent c, ref VertexSmoothGroup vsg)
        {
            System.Collections.ArrayList polys = new System.Collections.ArrayList();

            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        break;
                    }
                case 2:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        break;
                    }
                case 3:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        break;
                    }
                case 4:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        polys.Add(c.ar_Polys[vsg.poly3]);
                        break;
                    }
                case 5:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        polys.Add(c.ar_Polys[vsg.poly3]);
                        polys.Add(c.ar_Polys[vsg.poly4]);
                        break;
                    }
                case 6:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        polys.Add(c.ar_Polys[vsg.poly3]);
                        polys.Add(c.ar_Polys[vsg.poly4]);
                        polys.Add(c.ar_Polys[vsg.poly5]);
                        break;
                    }
                case 7:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        polys.Add(c.ar_Polys[vsg.poly3]);
                        polys.Add(c.ar_Polys[vsg.poly4]);
                        polys.Add(c.ar_Polys[vsg.poly5]);
                        polys.Add(c.ar_Polys[vsg.poly6]);
                        break;
                    }
                case 8:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        polys.Add(c.ar_Polys[vsg.poly3]);
                        polys.Add(c.ar_Polys[vsg.poly4]);
                        polys.Add(c.ar_Polys[vsg.poly5]);
                        polys.Add(c.ar_Polys[vsg.poly6]);
                        polys.Add(c.ar_Polys[vsg.poly7]);
                        break;
                    }
                default:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        polys.Add(c.ar_Polys[vsg.poly3]);
                        polys.Add(c.ar_Polys[vsg.poly4]);
                        polys.Add(c.ar_Polys[vsg.poly5]);
                        polys.Add(c.ar_Polys[vsg.poly6]);
                        polys.Add(c.ar_Polys[vsg.poly7]);

                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            polys.Add(c.ar_Polys[vsg.polysExtended[i]]);
                        }

                        break;
                    }


            }

            return polys;

        }

        /// <summary>
        /// Builds an ArrayList of the raw stored indices in membership order. The remove helpers,
        /// the index AddPolys and the list-based ReplacePoly edit this list and then turn it back
        /// into an int array for AssignPolys.
        /// </summary>
        public static System.Collections.ArrayList GetPolyIndexList(ref VertexSmoothGroup vsg)
        {
            // Each element is a boxed int, so callers cast with (int) when reading it back, and
            // ArrayList.Remove finds elements by value equality.
            System.Collections.ArrayList polys = new System.Collections.ArrayList();

            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        polys.Add(vsg.poly0);
                        break;
                    }
                case 2:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        break;
                    }
                case 3:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        break;
                    }
                case 4:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        polys.Add(vsg.poly3);
                        break;
                    }
                case 5:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        polys.Add(vsg.poly3);
                        polys.Add(vsg.poly4);
                        break;
                    }
                case 6:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        polys.Add(vsg.poly3);
                        polys.Add(vsg.poly4);
                        polys.Add(vsg.poly5);
                        break;
                    }
                case 7:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        polys.Add(vsg.poly3);
                        polys.Add(vsg.poly4);
                        polys.Add(vsg.poly5);
                        polys.Add(vsg.poly6);
                        break;
                    }
                case 8:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        polys.Add(vsg.poly3);
                        polys.Add(vsg.poly4);
                        polys.Add(vsg.poly5);
                        polys.Add(vsg.poly6);
                        polys.Add(vsg.poly7);
                        break;
                    }
                default:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        polys.Add(vsg.poly3);
                        polys.Add(vsg.poly4);
                        polys.Add(vsg.poly5);
                        polys.Add(vsg.poly6);
                        polys.Add(vsg.poly7);

                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            polys.Add(vsg.polysExtended[i]);
                        }

                        break;
                    }


            }

            return polys;
        }
        /// <summary>
        /// Sets generalFlag to true on every member polygon in c.ar_Polys. This is the marking step
        /// that FillPolyWithGeneralFlagOn pairs with. Marking several groups and then filling from
        /// them collects a shared polygon only once, because the fill clears the flag as it takes
        /// each polygon. Has the same effect as SetAllPolyFlagFromSmoothGroups.
        /// </summary>
        public static void SetAllPolysGeneralFlagFromSmoothGroups(BaseComponent c, ref VertexSmoothGroup vsg)
        {
            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        break;
                    }
                case 2:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;

                        break;
                    }
                case 3:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;

                        break;
                    }
                case 4:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        c.ar_Polys[vsg.poly3].generalFlag = true;

                        break;
                    }
                case 5:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        c.ar_Polys[vsg.poly3].generalFlag = true;
                        c.ar_Polys[vsg.poly4].generalFlag = true;

                        break;
                    }
                case 6:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        c.ar_Polys[vsg.poly3].generalFlag = true;
                        c.ar_Polys[vsg.poly4].generalFlag = true;
                        c.ar_Polys[vsg.poly5].generalFlag = true;

                        break;
                    }
                case 7:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        c.ar_Polys[vsg.poly3].generalFlag = true;
                        c.ar_Polys[vsg.poly4].generalFlag = true;
                        c.ar_Polys[vsg.poly5].generalFlag = true;
                        c.ar_Polys[vsg.poly6].generalFlag = true;

                        break;
                    }
                case 8:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        c.ar_Polys[vsg.poly3].generalFlag = true;
                        c.ar_Polys[vsg.poly4].generalFlag = true;
                        c.ar_Polys[vsg.poly5].generalFlag = true;
                        c.ar_Polys[vsg.poly6].generalFlag = true;
                        c.ar_Polys[vsg.poly7].generalFlag = true;

                        break;
                    }
                default:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        c.ar_Polys[vsg.poly3].generalFlag = true;
                        c.ar_Polys[vsg.poly4].generalFlag = true;
                        c.ar_Polys[vsg.poly5].generalFlag = true;
                        c.ar_Polys[vsg.poly6].generalFlag = true;
                        c.ar_Polys[vsg.poly7].generalFlag = true;

                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            c.ar_Polys[vsg.polysExtended[i]].generalFlag = true;
                        }

                        break;
                    }


            }


        }

        /// <summary>
        /// Writes the given value to every member polygon's flag, so passing false undoes an
        /// earlier marking for this group's polygons. The flag lives on the polygon, not the group,
        /// so a polygon shared with other groups changes for those groups as well.
        /// </summary>
        public static void SetAllPolysGeneralFlagFromSmoothGroups(BaseComponent c, ref VertexSmoothGroup vsg, bool flag)
        {
            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = flag;
                        break;
                    }
                case 2:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = flag;
                        c.ar_Polys[vsg.poly1].generalFlag = flag;

                        break;
                    }
                case 3:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = flag;
                        c.ar_Polys[vsg.poly1].generalFlag = flag;
                        c.ar_Polys[vsg.poly2].generalFlag = flag;

                        break;
                    }
                case 4:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = flag;
                        c.ar_Polys[vsg.poly1].generalFlag = flag;
                        c.ar_Polys[vsg.poly2].generalFlag = flag;
                        c.ar_Polys[vsg.poly3].generalFlag = flag;

                        break;
                    }
                case 5:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = flag;
                        c.ar_Polys[vsg.poly1].generalFlag = flag;
                        c.ar_Polys[vsg.poly2].generalFlag = flag;
                        c.ar_Polys[vsg.poly3].generalFlag = flag;
                        c.ar_Polys[vsg.poly4].generalFlag = flag;

                        break;
                    }
                case 6:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = flag;
                        c.ar_Polys[vsg.poly1].generalFlag = flag;
                        c.ar_Polys[vsg.poly2].generalFlag = flag;
                        c.ar_Polys[vsg.poly3].generalFlag = flag;
                        c.ar_Polys[vsg.poly4].generalFlag = flag;
                        c.ar_Polys[vsg.poly5].generalFlag = flag;

                        break;
                    }
                case 7:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = flag;
                        c.ar_Polys[vsg.poly1].generalFlag = flag;
                        c.ar_Polys[vsg.poly2].generalFlag = flag;
                        c.ar_Polys[vsg.poly3].generalFlag = flag;
                        c.ar_Polys[vsg.poly4].generalFlag = flag;
                        c.ar_Polys[vsg.poly5].generalFlag = flag;
                        c.ar_Polys[vsg.poly6].generalFlag = flag;

                        break;
                    }
                case 8:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = flag;
                        c.ar_Polys[vsg.poly1].generalFlag = flag;
                        c.ar_Polys[vsg.poly2].generalFlag = flag;
                        c.ar_Polys[vsg.poly3].generalFlag = flag;
                        c.ar_Polys[vsg.poly4].generalFlag = flag;
                        c.ar_Polys[vsg.poly5].generalFlag = flag;
                        c.ar_Polys[vsg.poly6].generalFlag = flag;
                        c.ar_Polys[vsg.poly7].generalFlag = flag;

                        break;
                    }
                default:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = flag;
                        c.ar_Polys[vsg.poly1].generalFlag = flag;
                        c.ar_Polys[vsg.poly2].generalFlag = flag;
                        c.ar_Polys[vsg.poly3].generalFlag = flag;
                        c.ar_Polys[vsg.poly4].generalFlag = flag;
                        c.ar_Polys[vsg.poly5].generalFlag = flag;
                        c.ar_Polys[vsg.poly6].generalFlag = flag;
                        c.ar_Polys[vsg.poly7].generalFlag = flag;

                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            c.ar_Polys[vsg.polysExtended[i]].generalFlag = flag;
                        }

                        break;
                    }


            }


        }
        /// <summary>
        /// Appends to the caller's list each member polygon whose generalFlag is set, clearing the
        /// flag as it goes. After several groups are marked with
        /// SetAllPolysGeneralFlagFromSmoothGroups, filling from all of them gives a list with no
        /// repeated polygons. Members whose flag was never set are skipped. The list is added to,
        /// not cleared first.
        /// </summary>
        public static void FillPolyWithGeneralFlagOn(BaseComponent c, ref VertexSmoothGroup vsg, System.Collections.ArrayList polys)
        {

            // Loops over membership positions instead of switching on the count, and the switch
            // below maps each position i to its slot.
            for (int i = 0; i < vsg.numPolys; i++)
            {
                // Every non-negative i matches one of the cases below, so this starting value is
                // always overwritten before it is used.
                int poly = -1;
                switch (i)
                {
                    case 0:
                        {
                            poly = vsg.poly0;
                            break;
                        }
                    case 1:
                        {
                            poly = vsg.poly1;
                            break;
                        }
                    case 2:
                        {
                            poly = vsg.poly2;
                            break;
                        }
                    case 3:
                        {
                            poly = vsg.poly3;
                            break;
                        }
                    case 4:
                        {
                            poly = vsg.poly4;
                            break;
                        }
                    case 5:
                        {
                            poly = vsg.poly5;
                            break;
                        }
                    case 6:
                        {
                            poly = vsg.poly6;
                            break;
                        }
                    case 7:
                        {
                            poly = vsg.poly7;
                            break;
                        }
                    default:
                        {
                            // Positions 8 and up come from the overflow array; with numPolys 10, i
                            // = 9 reads polysExtended[1].
                            poly = vsg.polysExtended[i - 8];
                            break;
                        }
                }


                // The test and the clear happen together, so an index listed twice in the same
                // group is still appended only once.
                if (c.ar_Polys[poly].generalFlag)
                {
                    c.ar_Polys[poly].generalFlag = false;
                    polys.Add(c.ar_Polys[poly]);
                }
            }

        }


        /// <summary>
        /// Appends every member polygon from c.ar_Polys to the caller's list in membership order.
        /// It does not touch generalFlag and does not check for polygons already in the list. The
        /// content matches GetPolyList, but this form lets several groups feed one list.
        /// </summary>
        public static void FillPolyList(BaseComponent c, ref VertexSmoothGroup vsg, System.Collections.ArrayList polys)
        {
            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        break;
                    }
                case 2:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        break;
                    }
                case 3:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        break;
                    }
                case 4:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        polys.Add(c.ar_Polys[vsg.poly3]);
                        break;
                    }
                case 5:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        polys.Add(c.ar_Polys[vsg.poly3]);
                        polys.Add(c.ar_Polys[vsg.poly4]);
                        break;
                    }
                case 6:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        polys.Add(c.ar_Polys[vsg.poly3]);
                        polys.Add(c.ar_Polys[vsg.poly4]);
                        polys.Add(c.ar_Polys[vsg.poly5]);
                        break;
                    }
                case 7:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        polys.Add(c.ar_Polys[vsg.poly3]);
                        polys.Add(c.ar_Polys[vsg.poly4]);
                        polys.Add(c.ar_Polys[vsg.poly5]);
                        polys.Add(c.ar_Polys[vsg.poly6]);
                        break;
                    }
                case 8:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        polys.Add(c.ar_Polys[vsg.poly3]);
                        polys.Add(c.ar_Polys[vsg.poly4]);
                        polys.Add(c.ar_Polys[vsg.poly5]);
                        polys.Add(c.ar_Polys[vsg.poly6]);
                        polys.Add(c.ar_Polys[vsg.poly7]);
                        break;
                    }
                default:
                    {
                        polys.Add(c.ar_Polys[vsg.poly0]);
                        polys.Add(c.ar_Polys[vsg.poly1]);
                        polys.Add(c.ar_Polys[vsg.poly2]);
                        polys.Add(c.ar_Polys[vsg.poly3]);
                        polys.Add(c.ar_Polys[vsg.poly4]);
                        polys.Add(c.ar_Polys[vsg.poly5]);
                        polys.Add(c.ar_Polys[vsg.poly6]);
                        polys.Add(c.ar_Polys[vsg.poly7]);

                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            polys.Add(c.ar_Polys[vsg.polysExtended[i]]);
                        }

                        break;
                    }


            }

        }

        /// <summary>
        /// Appends the raw stored indices, boxed as ints, to the caller's list in membership order.
        /// No component is needed and the list is not checked for existing entries, so an index
        /// shared by several groups appears once per group.
        /// </summary>
        public static void FillPolyIndexList(ref VertexSmoothGroup vsg, System.Collections.ArrayList polys)
        {
            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        polys.Add(vsg.poly0);
                        break;
                    }
                case 2:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        break;
                    }
                case 3:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        break;
                    }
                case 4:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        polys.Add(vsg.poly3);
                        break;
                    }
                case 5:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        polys.Add(vsg.poly3);
                        polys.Add(vsg.poly4);
                        break;
                    }
                case 6:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        polys.Add(vsg.poly3);
                        polys.Add(vsg.poly4);
                        polys.Add(vsg.poly5);
                        break;
                    }
                case 7:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        polys.Add(vsg.poly3);
                        polys.Add(vsg.poly4);
                        polys.Add(vsg.poly5);
                        polys.Add(vsg.poly6);
                        break;
                    }
                case 8:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        polys.Add(vsg.poly3);
                        polys.Add(vsg.poly4);
                        polys.Add(vsg.poly5);
                        polys.Add(vsg.poly6);
                        polys.Add(vsg.poly7);
                        break;
                    }
                default:
                    {
                        polys.Add(vsg.poly0);
                        polys.Add(vsg.poly1);
                        polys.Add(vsg.poly2);
                        polys.Add(vsg.poly3);
                        polys.Add(vsg.poly4);
                        polys.Add(vsg.poly5);
                        polys.Add(vsg.poly6);
                        polys.Add(vsg.poly7);

                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            polys.Add(vsg.polysExtended[i]);
                        }

                        break;
                    }


            }

        }

        /// <summary>
        /// Sets generalFlag to true on every member polygon. It walks the slots the same way as the
        /// two-argument SetAllPolysGeneralFlagFromSmoothGroups and gives the same result.
        /// </summary>
        public static void SetAllPolyFlagFromSmoothGroups(BaseComponent c, ref VertexSmoothGroup vsg)
        {
            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        break;
                    }
                case 2:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        
                        break;
                    }
                case 3:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        
                        break;
                    }
                case 4:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        c.ar_Polys[vsg.poly3].generalFlag = true;
                        
                        break;
                    }
                case 5:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        c.ar_Polys[vsg.poly3].generalFlag = true;
                        c.ar_Polys[vsg.poly4].generalFlag = true;
                        
                        break;
                    }
                case 6:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        c.ar_Polys[vsg.poly3].generalFlag = true;
                        c.ar_Polys[vsg.poly4].generalFlag = true;
                        c.ar_Polys[vsg.poly5].generalFlag = true;
                        
                        break;
                    }
                case 7:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        c.ar_Polys[vsg.poly3].generalFlag = true;
                        c.ar_Polys[vsg.poly4].generalFlag = true;
                        c.ar_Polys[vsg.poly5].generalFlag = true;
                        c.ar_Polys[vsg.poly6].generalFlag = true;
                        
                        break;
                    }
                case 8:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        c.ar_Polys[vsg.poly3].generalFlag = true;
                        c.ar_Polys[vsg.poly4].generalFlag = true;
                        c.ar_Polys[vsg.poly5].generalFlag = true;
                        c.ar_Polys[vsg.poly6].generalFlag = true;
                        c.ar_Polys[vsg.poly7].generalFlag = true;
                        
                        break;
                    }
                default:
                    {
                        c.ar_Polys[vsg.poly0].generalFlag = true;
                        c.ar_Polys[vsg.poly1].generalFlag = true;
                        c.ar_Polys[vsg.poly2].generalFlag = true;
                        c.ar_Polys[vsg.poly3].generalFlag = true;
                        c.ar_Polys[vsg.poly4].generalFlag = true;
                        c.ar_Polys[vsg.poly5].generalFlag = true;
                        c.ar_Polys[vsg.poly6].generalFlag = true;
                        c.ar_Polys[vsg.poly7].generalFlag = true;

                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            c.ar_Polys[vsg.polysExtended[i]].generalFlag = true;
                        }

                        break;
                    }


            }


        }



        /// <summary>
        /// Tests membership by polygon object by comparing the polygon's polyIndexInArray with the
        /// stored indices. It answers for whichever polygon currently reports that index. A null
        /// polygon is reported as not a member instead of being dereferenced.
        /// </summary>
        public static bool ContainsPoly(ref VertexSmoothGroup vsg, BasePolygon poly)
        {
            if (poly == null)
                return false;

            return VertexSmoothGroup.ContainsPoly(ref vsg, poly.polyIndexInArray);
        }

        /// <summary>
        /// Scans only the live slots, in order, and stops at the first match. Slots past the count
        /// are not compared, so an old index left behind by Clear or by a shrinking AssignPolys
        /// does not count. For example, with numPolys 2 and an old 7 still in poly2, asking for 7
        /// returns false.
        /// </summary>
        public static bool ContainsPoly(ref VertexSmoothGroup vsg, int poly)
        {
            
            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        if (poly == vsg.poly0)
                        {
                            return true;
                        }
                        break;
                    }
                case 2:
                    {
                        if (poly == vsg.poly0)
                        {
                            return true;
                        }
                        if (poly == vsg.poly1)
                        {
                            return true;
                        }
                        break;
                    }
                case 3:
                    {
                        if (poly == vsg.poly0)
                        {
                            return true;
                        }
                        if (poly == vsg.poly1)
                        {
                            return true;
                        }
                        if (poly == vsg.poly2)
                        {
                            return true;
                        }

                        break;
                    }
                case 4:
                    {
                        if (poly == vsg.poly0)
                        {
                            return true;
                        }
                        if (poly == vsg.poly1)
                        {
                            return true;
                        }
                        if (poly == vsg.poly2)
                        {
                            return true;
                        }
                        if (poly == vsg.poly3)
                        {
                            return true;
                        }

                        break;
                    }
                case 5:
                    {
                        if (poly == vsg.poly0)
                        {
                            return true;
                        }
                        if (poly == vsg.poly1)
                        {
                            return true;
                        }
                        if (poly == vsg.poly2)
                        {
                            return true;
                        }
                        if (poly == vsg.poly3)
                        {
                            return true;
                        }
                        if (poly == vsg.poly4)
                        {
                            return true;
                        }

                        break;
                    }
                case 6:
                    {
                        if (poly == vsg.poly0)
                        {
                            return true;
                        }
                        if (poly == vsg.poly1)
                        {
                            return true;
                        }
                        if (poly == vsg.poly2)
                        {
                            return true;
                        }
                        if (poly == vsg.poly3)
                        {
                            return true;
                        }
                        if (poly == vsg.poly4)
                        {
                            return true;
                        }
                        if (poly == vsg.poly5)
                        {
                            return true;
                        }

                        break;
                    }
                case 7:
                    {
                        if (poly == vsg.poly0)
                        {
                            return true;
                        }
                        if (poly == vsg.poly1)
                        {
                            return true;
                        }
                        if (poly == vsg.poly2)
                        {
                            return true;
                        }
                        if (poly == vsg.poly3)
                        {
                            return true;
                        }
                        if (poly == vsg.poly4)
                        {
                            return true;
                        }
                        if (poly == vsg.poly5)
                        {
                            return true;
                        }
                        if (poly == vsg.poly6)
                        {
                            return true;
                        }

                        break;
                    }
                case 8:
                    {
                        if (poly == vsg.poly0)
                        {
                            return true;
                        }
                        if (poly == vsg.poly1)
                        {
                            return true;
                        }
                        if (poly == vsg.poly2)
                        {
                            return true;
                        }
                        if (poly == vsg.poly3)
                        {
                            return true;
                        }
                        if (poly == vsg.poly4)
                        {
                            return true;
                        }
                        if (poly == vsg.poly5)
                        {
                            return true;
                        }
                        if (poly == vsg.poly6)
                        {
                            return true;
                        }
                        if (poly == vsg.poly7)
                        {
                            return true;
                        }

                        break;
                    }
                default:
                    {
                        if (poly == vsg.poly0)
                        {
                            return true;
                        }
                        if (poly == vsg.poly1)
                        {
                            return true;
                        }
                        if (poly == vsg.poly2)
                        {
                            return true;
                        }
                        if (poly == vsg.poly3)
                        {
                            return true;
                        }
                        if (poly == vsg.poly4)
                        {
                            return true;
                        }
                        if (poly == vsg.poly5)
                        {
                            return true;
                        }
                        if (poly == vsg.poly6)
                        {
                            return true;
                        }
                        if (poly == vsg.poly7)
                        {
                            return true;
                        }

                        // For counts above eight the overflow array is searched as well, entry by
                        // entry.
                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            if (poly == vsg.polysExtended[i])
                            {
                                return true;
                            }
                        }
                        

                        break;
                    }


            }

            // Reached when nothing matched, including for an empty group.
            return false;
        }

        /// <summary>
        /// Replaces the whole membership with the given polygons, storing each one's
        /// polyIndexInArray in order. The normals are left unchanged. For eight or fewer polygons
        /// the overflow array is dropped. Above eight, the existing overflow array is reused if it
        /// already has the right length and replaced otherwise.
        /// </summary>
        public static void AssignPolys(ref VertexSmoothGroup vsg, BasePolygon[] polys)
        {
            // The count is set before the switch so that it matches the new membership whichever
            // branch runs. The cast to short means the array must have at most 32767 elements for
            // the count to stay correct.
            vsg.numPolys = (short)polys.Length;

            switch (polys.Length)
            {
                case 0:
                    {
                        // Setting null here means an overflow array from an earlier, larger
                        // membership is not kept once the group holds eight or fewer members.
                        vsg.polysExtended = null;
                        break;
                    }
                case 1:
                    {
                        vsg.poly0 = polys[0].polyIndexInArray;

                        vsg.polysExtended = null;
                        break;
                    }
                case 2:
                    {
                        vsg.poly0 = polys[0].polyIndexInArray;
                        vsg.poly1 = polys[1].polyIndexInArray;

                        vsg.polysExtended = null;
                        break;
                    }
                case 3:
                    {
                        vsg.poly0 = polys[0].polyIndexInArray;
                        vsg.poly1 = polys[1].polyIndexInArray;
                        vsg.poly2 = polys[2].polyIndexInArray;

                        vsg.polysExtended = null;
                        break;
                    }
                case 4:
                    {
                        vsg.poly0 = polys[0].polyIndexInArray;
                        vsg.poly1 = polys[1].polyIndexInArray;
                        vsg.poly2 = polys[2].polyIndexInArray;
                        vsg.poly3 = polys[3].polyIndexInArray;

                        vsg.polysExtended = null;
                        break;
                    }
                case 5:
                    {
                        vsg.poly0 = polys[0].polyIndexInArray;
                        vsg.poly1 = polys[1].polyIndexInArray;
                        vsg.poly2 = polys[2].polyIndexInArray;
                        vsg.poly3 = polys[3].polyIndexInArray;
                        vsg.poly4 = polys[4].polyIndexInArray;

                        vsg.polysExtended = null;
                        break;
                    }
                case 6:
                    {
                        vsg.poly0 = polys[0].polyIndexInArray;
                        vsg.poly1 = polys[1].polyIndexInArray;
                        vsg.poly2 = polys[2].polyIndexInArray;
                        vsg.poly3 = polys[3].polyIndexInArray;
                        vsg.poly4 = polys[4].polyIndexInArray;
                        vsg.poly5 = polys[5].polyIndexInArray;

                        vsg.polysExtended = null;
                        break;
                    }
                case 7:
                    {
                        vsg.poly0 = polys[0].polyIndexInArray;
                        vsg.poly1 = polys[1].polyIndexInArray;
                        vsg.poly2 = polys[2].polyIndexInArray;
                        vsg.poly3 = polys[3].polyIndexInArray;
                        vsg.poly4 = polys[4].polyIndexInArray;
                        vsg.poly5 = polys[5].polyIndexInArray;
                        vsg.poly6 = polys[6].polyIndexInArray;

                        vsg.polysExtended = null;
                        break;
                    }
                case 8:
                    {
                        vsg.poly0 = polys[0].polyIndexInArray;
                        vsg.poly1 = polys[1].polyIndexInArray;
                        vsg.poly2 = polys[2].polyIndexInArray;
                        vsg.poly3 = polys[3].polyIndexInArray;
                        vsg.poly4 = polys[4].polyIndexInArray;
                        vsg.poly5 = polys[5].polyIndexInArray;
                        vsg.poly6 = polys[6].polyIndexInArray;
                        vsg.poly7 = polys[7].polyIndexInArray;

                        vsg.polysExtended = null;
                        break;
                    }
                default:
                    {
                        vsg.poly0 = polys[0].polyIndexInArray;
                        vsg.poly1 = polys[1].polyIndexInArray;
                        vsg.poly2 = polys[2].polyIndexInArray;
                        vsg.poly3 = polys[3].polyIndexInArray;
                        vsg.poly4 = polys[4].polyIndexInArray;
                        vsg.poly5 = polys[5].polyIndexInArray;
                        vsg.poly6 = polys[6].polyIndexInArray;
                        vsg.poly7 = polys[7].polyIndexInArray;

                        // Reuses the existing overflow array when its length already fits, writing
                        // into it in place. The struct holds only a reference, so any copy of this
                        // group made by plain assignment shares that array and sees the new
                        // values. For example, going from 11 to 11 members keeps the three-entry
                        // array, while going from 11 to 12 allocates a four-entry one.
                        if (vsg.polysExtended == null || vsg.polysExtended.Length != polys.Length - 8)
                        {
                            vsg.polysExtended = new int[polys.Length - 8];
                        }

                        // Polygon i + 8 goes to overflow entry i, so the polygon at input position
                        // 10 lands in polysExtended[2].
                        for (int i = 0; i < (polys.Length) - 8; i++)
                        {
                            vsg.polysExtended[i] = polys[i + 8].polyIndexInArray;
                        }

                        break;
                    }


            }

        }

        /// <summary>
        /// Works like the BasePolygon overload but stores the given ints directly, with no
        /// component or polyIndexInArray involved. The add, remove and list-replace helpers that
        /// work on index lists all end here. The count must fit in a short, so the array can hold
        /// at most 32767 entries.
        /// </summary>
        public static void AssignPolys(ref VertexSmoothGroup vsg, int[] polys)
        {
            vsg.numPolys = (short)polys.Length;

            switch (polys.Length)
            {
                case 0:
                    {
                        vsg.polysExtended = null;
                        break;
                    }
                case 1:
                    {
                        vsg.poly0 = polys[0];

                        vsg.polysExtended = null;
                        break;
                    }
                case 2:
                    {
                        vsg.poly0 = polys[0];
                        vsg.poly1 = polys[1];

                        vsg.polysExtended = null;
                        break;
                    }
                case 3:
                    {
                        vsg.poly0 = polys[0];
                        vsg.poly1 = polys[1];
                        vsg.poly2 = polys[2];

                        vsg.polysExtended = null;
                        break;
                    }
                case 4:
                    {
                        vsg.poly0 = polys[0];
                        vsg.poly1 = polys[1];
                        vsg.poly2 = polys[2];
                        vsg.poly3 = polys[3];

                        vsg.polysExtended = null;
                        break;
                    }
                case 5:
                    {
                        vsg.poly0 = polys[0];
                        vsg.poly1 = polys[1];
                        vsg.poly2 = polys[2];
                        vsg.poly3 = polys[3];
                        vsg.poly4 = polys[4];

                        vsg.polysExtended = null;
                        break;
                    }
                case 6:
                    {
                        vsg.poly0 = polys[0];
                        vsg.poly1 = polys[1];
                        vsg.poly2 = polys[2];
                        vsg.poly3 = polys[3];
                        vsg.poly4 = polys[4];
                        vsg.poly5 = polys[5];

                        vsg.polysExtended = null;
                        break;
                    }
                case 7:
                    {
                        vsg.poly0 = polys[0];
                        vsg.poly1 = polys[1];
                        vsg.poly2 = polys[2];
                        vsg.poly3 = polys[3];
                        vsg.poly4 = polys[4];
                        vsg.poly5 = polys[5];
                        vsg.poly6 = polys[6];

                        vsg.polysExtended = null;
                        break;
                    }
                case 8:
                    {
                        vsg.poly0 = polys[0];
                        vsg.poly1 = polys[1];
                        vsg.poly2 = polys[2];
                        vsg.poly3 = polys[3];
                        vsg.poly4 = polys[4];
                        vsg.poly5 = polys[5];
                        vsg.poly6 = polys[6];
                        vsg.poly7 = polys[7];

                        vsg.polysExtended = null;
                        break;
                    }
                default:
                    {
                        vsg.poly0 = polys[0];
                        vsg.poly1 = polys[1];
                        vsg.poly2 = polys[2];
                        vsg.poly3 = polys[3];
                        vsg.poly4 = polys[4];
                        vsg.poly5 = polys[5];
                        vsg.poly6 = polys[6];
                        vsg.poly7 = polys[7];

                        // Same reuse rule as the BasePolygon overload: an array of length numPolys
                        // - 8 is overwritten in place, and otherwise a new one is made.
                        if (vsg.polysExtended == null ||vsg.polysExtended.Length != polys.Length - 8)
                        {
                            vsg.polysExtended = new int[polys.Length - 8];
                            
                        }

                        for (int i = 0; i < (polys.Length) - 8; i++)
                        {
                            vsg.polysExtended[i] = polys[i+8];
                        }

                        break;
                    }


            }

        }

        /// <summary>
        /// Takes in a list of polygons
        ///  and replaces all the old polys with smooth group info from
        ///  with the new info,
        ///  where the new polys are in the same order as the old polys
        /// </summary>
        public static void AssignPolys(ref VertexSmoothGroup vsg, System.Collections.ArrayList polys)
        {
            // Each element is cast to BasePolygon, so the list must hold only polygons. Any other
            // element type throws InvalidCastException before the group is touched.
            BasePolygon[] polysList = new BasePolygon[polys.Count];
            for (int i = 0; i < polys.Count; i++ )
            {
                polysList[i] = (BasePolygon)polys[i];
            }

            // Passing the array on means the stored indices come from each polygon's
            // polyIndexInArray, and the overflow reuse rule applies.
            VertexSmoothGroup.AssignPolys(ref vsg, polysList);
        }

        /// <summary>
        /// Appends one polygon by rebuilding the whole membership. The current members are looked
        /// up through the new polygon's own component, the polygon is added at the end, and the
        /// list is assigned back. Every existing member index must therefore be valid in
        /// poly.component's ar_Polys. No duplicate check is made.
        /// </summary>
        public static void AddPoly(ref VertexSmoothGroup vsg, BasePolygon poly)
        {
            // A member index outside that component's ar_Polys throws here, before the group has
            // changed.
            System.Collections.ArrayList polys = VertexSmoothGroup.GetPolyList(poly.component, ref vsg);
            polys.Add(poly);
            // AssignPolys rewrites every slot from the polygons' polyIndexInArray, so the existing
            // members and the new one are all re-stored as their polygons report them.
            VertexSmoothGroup.AssignPolys(ref vsg, polys);

        }

        /// <summary>
        /// Appends an index directly, without a component, into the next free slot chosen by the
        /// current count, then raises the count. Duplicates are not checked, so adding an index
        /// that is already a member lists it twice.
        /// </summary>
        public static void AddPoly(ref VertexSmoothGroup vsg, int poly)
        {

            // The current count is the position of the new member; with 3 members, the new index
            // goes to poly3.
            switch (vsg.numPolys)
            {
                case 0:
                    {
                        vsg.poly0 = poly;
                        // Clearing the overflow field keeps it null while the group has eight or
                        // fewer members.
                        vsg.polysExtended = null;
                        break;
                    }
                case 1:
                    {
                        vsg.poly1 = poly;
                        vsg.polysExtended = null;
                        break;
                    }
                case 2:
                    {
                        vsg.poly2 = poly;
                        vsg.polysExtended = null;
                        break;
                    }
                case 3:
                    {
                        vsg.poly3 = poly;
                        vsg.polysExtended = null;
                        break;
                    }
                case 4:
                    {
                        vsg.poly4 = poly;
                        vsg.polysExtended = null;
                        break;
                    }
                case 5:
                    {
                        vsg.poly5 = poly;
                        vsg.polysExtended = null;
                        break;
                    }
                case 6:
                    {
                        vsg.poly6 = poly;
                        vsg.polysExtended = null;
                        break;
                    }
                case 7:
                    {
                        vsg.poly7 = poly;
                        vsg.polysExtended = null;
                        break;
                    }
                // A group of exactly eight has no overflow yet, so a one-entry array is created
                // for the ninth member.
                case 8:
                    {
                        vsg.polysExtended = new int[1];
                        vsg.polysExtended[0] = poly;
                        break;
                    }
                // Above eight, the overflow array grows by one: a new, longer array is filled from
                // the old one and the new index goes last. Each append therefore copies every
                // overflow entry. For example, 10 members with overflow {a, b} become overflow {a,
                // b, poly} and a count of 11.
                default:
                    {
                        int[] oldPolys = vsg.polysExtended;
                        vsg.polysExtended = new int[oldPolys.Length + 1];
                        for (int i = 0; i < oldPolys.Length; i++)
                        {
                            vsg.polysExtended[i] = oldPolys[i];
                        }

                        vsg.polysExtended[vsg.polysExtended.Length-1] = poly;

                        break;
                    }
            }
            // The count is raised after the switch because the switch needs the old count to pick
            // the slot.
            vsg.numPolys++;
        }

        /// <summary>
        /// Appends two indices, first then second, using the same slot choice as the single-index
        /// AddPoly, and raises the count by two. The pair can straddle the last inline slot and the
        /// overflow array.
        /// </summary>
        public static void AddPoly(ref VertexSmoothGroup vsg, int poly1, int poly2)
        {
            switch (vsg.numPolys)
            {
                case 0:
                    {
                        vsg.poly0 = poly1;
                        vsg.poly1 = poly2;
                        vsg.polysExtended = null;
                        break;
                    }
                case 1:
                    {
                        vsg.poly1 = poly1;
                        vsg.poly2 = poly2;
                        vsg.polysExtended = null;
                        break;
                    }
                case 2:
                    {
                        vsg.poly2 = poly1;
                        vsg.poly3 = poly2;
                        vsg.polysExtended = null;
                        break;
                    }
                case 3:
                    {
                        vsg.poly3 = poly1;
                        vsg.poly4 = poly2;
                        vsg.polysExtended = null;
                        break;
                    }
                case 4:
                    {
                        vsg.poly4 = poly1;
                        vsg.poly5 = poly2;
                        vsg.polysExtended = null;
                        break;
                    }
                case 5:
                    {
                        vsg.poly5 = poly1;
                        vsg.poly6 = poly2;
                        vsg.polysExtended = null;
                        break;
                    }
                case 6:
                    {
                        vsg.poly6 = poly1;
                        vsg.poly7 = poly2;
                        vsg.polysExtended = null;
                        break;
                    }
                // With seven members, the first index fills poly7 and the second starts a new
                // one-entry overflow array, giving nine members.
                case 7:
                    {
                        vsg.poly7 = poly1;
                        vsg.polysExtended = new int[1];
                        vsg.polysExtended[0] = poly2;
                        break;
                    }
                // With eight members, both indices go into a new two-entry overflow array.
                case 8:
                    {
                        vsg.polysExtended = new int[2];
                        vsg.polysExtended[0] = poly1;
                        vsg.polysExtended[1] = poly2;
                        break;
                    }
                // Above eight, the overflow array grows by two and the pair fills its last two
                // entries. For example, 9 members with overflow {a} become {a, poly1, poly2} and
                // 11 members.
                default:
                    {
                        int[] oldPolys = vsg.polysExtended;
                        vsg.polysExtended = new int[oldPolys.Length + 2];
                        for (int i = 0; i < oldPolys.Length; i++)
                        {
                            vsg.polysExtended[i] = oldPolys[i];
                        }

                        vsg.polysExtended[vsg.polysExtended.Length - 2] = poly1;
                        vsg.polysExtended[vsg.polysExtended.Length - 1] = poly2;
                        break;
                    }
            }
            // The two separate increments add two to the short count, after the switch has already
            // read the old value.
            vsg.numPolys++;
            vsg.numPolys++;
        }

        /// <summary>
        /// Appends several polygons by rebuilding through the first polygon's component. Existing
        /// members are looked up in that component's ar_Polys, the new polygons are added after
        /// them in order, and AssignPolys stores each polygon's polyIndexInArray. Only the first
        /// polygon's component is used for the lookups.
        /// </summary>
        public static void AddPolys(ref VertexSmoothGroup vsg, BasePolygon[] polysIn)
        {
            // The early return matters because the component is taken from polysIn[0]; an empty
            // input leaves the group unchanged.
            if (polysIn.Length == 0)
                return;

            // GetPolyList looks up the current members before the new ones are added, so the old
            // indices must be valid in this component's ar_Polys.
            System.Collections.ArrayList polys = VertexSmoothGroup.GetPolyList(polysIn[0].component, ref vsg);
            foreach(BasePolygon p in polysIn)
            {
                polys.Add(p);
            }

            VertexSmoothGroup.AssignPolys(ref vsg, polys);
        }

        /// <summary>
        /// Appends raw indices without any component. The current indices are read as a boxed list,
        /// the new ones are added after them, the list is unboxed into an int array, and
        /// AssignPolys rewrites the slots. Duplicates are kept.
        /// </summary>
        public static void AddPolys(ref VertexSmoothGroup vsg, int[] polysIn)
        {
            if (polysIn.Length == 0)
                return;

            // The existing indices come first, so the new ones follow them in membership order.
            System.Collections.ArrayList indices = VertexSmoothGroup.GetPolyIndexList(ref vsg);
            foreach(int i in polysIn)
            {
                indices.Add(i);
            }
            // AssignPolys takes an int array, so the boxed list is unboxed element by element
            // here.
            int[] polyIndices = new int[indices.Count];
            for (int i = 0; i < indices.Count; i++)
            {
                polyIndices[i] = (int)indices[i];
            }
            VertexSmoothGroup.AssignPolys(ref vsg, polyIndices);
        }

        /// <summary>
        /// ArrayList form of AddPolys. The first element supplies the component, and every element
        /// is cast to BasePolygon in the foreach, so a list holding any other type throws.
        /// </summary>
        public static void AddPolys(ref VertexSmoothGroup vsg, System.Collections.ArrayList polysIn)
        {
            // Count is never negative, so this test catches an empty list, which would otherwise
            // fail when reading element 0.
            if (polysIn.Count <= 0)
                return;


            System.Collections.ArrayList polys = VertexSmoothGroup.GetPolyList(((BasePolygon)polysIn[0]).component, ref vsg);
            foreach (BasePolygon p in polysIn)
            {
                polys.Add(p);
            }

            VertexSmoothGroup.AssignPolys(ref vsg, polys);

        }

        /// <summary>
        /// Removes a polygon by its polyIndexInArray. The stored indices are listed, the first
        /// equal entry is taken out, and the rest are assigned back in their old order. Only one
        /// occurrence is removed. If the index is not a member, the membership stays the same,
        /// though the slots are still rewritten. For example, members {4, 7, 9} minus the polygon
        /// that reports 7 give {4, 9}.
        /// </summary>
        public static void RemovePoly(ref VertexSmoothGroup vsg, BasePolygon poly)
        {
            System.Collections.ArrayList polys = VertexSmoothGroup.GetPolyIndexList(ref vsg);
            // ArrayList.Remove compares with Equals, so the boxed int argument matches a boxed
            // stored index of the same value.
            polys.Remove(poly.polyIndexInArray);
            int[] polyIndices = new int[polys.Count];

            for (int i = 0; i < polyIndices.Length; i++)
            {
                polyIndices[i] = (int)polys[i];
            }

            // Assigning back lowers the count and moves later members up one slot. Going from nine
            // members to eight also drops the overflow array.
            VertexSmoothGroup.AssignPolys(ref vsg, polyIndices);
        }

        /// <summary>
        /// Index form of RemovePoly, with the same first-occurrence rule and order keeping; no
        /// component or polygon object is needed.
        /// </summary>
        public static void RemovePoly(ref VertexSmoothGroup vsg, int poly)
        {
            System.Collections.ArrayList polys = VertexSmoothGroup.GetPolyIndexList(ref vsg);
            polys.Remove(poly);
            int[] polyIndices = new int[polys.Count];

            for (int i = 0; i < polyIndices.Length; i++)
            {
                polyIndices[i] = (int)polys[i];
            }

            VertexSmoothGroup.AssignPolys(ref vsg, polyIndices);
        }

        /// <summary>
        /// Removes several polygons by polyIndexInArray in one rebuild, one occurrence per input
        /// polygon. Listing a polygon twice in the input removes two occurrences if the group holds
        /// two. Indices that are not members are ignored.
        /// </summary>
        public static void RemovePolys(ref VertexSmoothGroup vsg, BasePolygon[] polysIn)
        {
            if (polysIn.Length == 0 )
                return;

            System.Collections.ArrayList polys = VertexSmoothGroup.GetPolyIndexList(ref vsg);
            foreach (BasePolygon p in polysIn)
            {
                // Each input polygon removes at most one matching entry: the first one still in
                // the list.
                polys.Remove(p.polyIndexInArray);
            }

            int[] polyIndices = new int[polys.Count];

            for (int i = 0; i < polyIndices.Length; i++)
            {
                polyIndices[i] = (int)polys[i];
            }

            VertexSmoothGroup.AssignPolys(ref vsg, polyIndices);
        }

        /// <summary>
        /// ArrayList form of RemovePolys, with the same rules; each element is cast to BasePolygon
        /// in the foreach.
        /// </summary>
        public static void RemovePolys(ref VertexSmoothGroup vsg, System.Collections.ArrayList polysIn)
        {
            if (polysIn.Count <= 0)
                return;

            System.Collections.ArrayList polys = VertexSmoothGroup.GetPolyIndexList(ref vsg);
            foreach (BasePolygon p in polysIn)
            {
                polys.Remove(p.polyIndexInArray);
            }

            int[] polyIndices = new int[polys.Count];

            for (int i = 0; i < polyIndices.Length; i++)
            {
                polyIndices[i] = (int)polys[i];
            }

            VertexSmoothGroup.AssignPolys(ref vsg, polyIndices);
        }

        /// <summary>
        /// Swaps a set of old polygons for one new polygon. Every stored index that equals the
        /// polyIndexInArray of any old polygon is dropped, and if anything was dropped, the new
        /// polygon's index is appended at the end and true is returned. With no match, the group is
        /// left unchanged and false is returned. For example, members {3, 5, 8}, old polygons
        /// reporting 5 and 8, and a new polygon reporting 12 give {3, 12}.
        /// </summary>
        public static bool ReplacePoly(ref VertexSmoothGroup vsg, System.Collections.ArrayList oldPolys,
                      BasePolygon polyNew)
        {
            System.Collections.ArrayList polys = VertexSmoothGroup.GetPolyIndexList(ref vsg);
            System.Collections.ArrayList polysFiltered = new System.Collections.ArrayList();
            // Unlike the Remove call in RemovePoly, this filter drops every occurrence of a
            // matching index, not just the first.
            foreach (int i in polys)
            {
                bool skip = false;
                // Each stored index is compared against the whole old list, so the cost grows with
                // the number of members times the number of old polygons.
                foreach (BasePolygon p in oldPolys)
                {
                    if (p.polyIndexInArray == i)
                    {
                        skip = true;
                        break;
                    }
                }

                if (!skip)
                {
                    polysFiltered.Add(i);
                }
            }

            // A shorter filtered list shows that at least one old polygon was a member, and only
            // then is the new polygon added. The new index is not checked against the remaining
            // members, so a new polygon that is already a member appears twice.
            if (polysFiltered.Count != polys.Count)
            {
                polysFiltered.Add(polyNew.polyIndexInArray);
                int[] polyIndices = new int[polysFiltered.Count];

                for (int i = 0; i < polyIndices.Length; i++)
                {
                    polyIndices[i] = (int)polysFiltered[i];
                }

                // AssignPolys reslots the filtered list, so members after a dropped one move up
                // and the new index sits last.
                VertexSmoothGroup.AssignPolys(ref vsg, polyIndices);
                return true;
            }
            
            return false;

        }
    

        /// <summary>
        /// Replaces one member in place: the first slot holding polyOld's polyIndexInArray gets
        /// polyNew's index, and its position and the count stay the same. The argument order is new
        /// before old. Returns false and changes nothing when polyOld is not a member; only the
        /// first occurrence is replaced.
        /// </summary>
        public static bool ReplacePoly(ref VertexSmoothGroup vsg, BasePolygon polyNew, BasePolygon polyOld)
        {
            // Slots are checked in membership order, so with members {6, 2, 6} and an old index of
            // 6, only poly0 changes.
            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        if (vsg.poly0 == polyOld.polyIndexInArray)
                        {
                            vsg.poly0 = polyNew.polyIndexInArray;
                            return true;
                        }
                        break;
                    }
                case 2:
                    {
                         if (vsg.poly0 == polyOld.polyIndexInArray)
                         {
                             vsg.poly0 = polyNew.polyIndexInArray;
                             return true;
                         }
                         if (vsg.poly1 == polyOld.polyIndexInArray)
                         {
                             vsg.poly1 = polyNew.polyIndexInArray;
                             return true;
                         }
                         break;
                    }
                case 3:
                    {
                         if (vsg.poly0 == polyOld.polyIndexInArray)
                         {
                             vsg.poly0 = polyNew.polyIndexInArray;
                             return true;
                         }
                         if (vsg.poly1 == polyOld.polyIndexInArray)
                         {
                             vsg.poly1 = polyNew.polyIndexInArray;
                             return true;
                         }
                         if (vsg.poly2 == polyOld.polyIndexInArray)
                         {
                             vsg.poly2 = polyNew.polyIndexInArray;
                             return true;
                         }

                        break;
                    }
                case 4:
                    {
                        if (vsg.poly0 == polyOld.polyIndexInArray)
                        {
                            vsg.poly0 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly1 == polyOld.polyIndexInArray)
                        {
                            vsg.poly1 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly2 == polyOld.polyIndexInArray)
                        {
                            vsg.poly2 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly3 == polyOld.polyIndexInArray)
                        {
                            vsg.poly3 = polyNew.polyIndexInArray;
                            return true;
                        }

                        break;
                    }
                case 5:
                    {
                         if (vsg.poly0 == polyOld.polyIndexInArray)
                         {
                             vsg.poly0 = polyNew.polyIndexInArray;
                             return true;
                         }
                         if (vsg.poly1 == polyOld.polyIndexInArray)
                         {
                             vsg.poly1 = polyNew.polyIndexInArray;
                             return true;
                         }
                         if (vsg.poly2 == polyOld.polyIndexInArray)
                         {
                             vsg.poly2 = polyNew.polyIndexInArray;
                             return true;
                         }
                         if (vsg.poly3 == polyOld.polyIndexInArray)
                         {
                             vsg.poly3 = polyNew.polyIndexInArray;
                             return true;
                         }
                         if (vsg.poly4 == polyOld.polyIndexInArray)
                         {
                             vsg.poly4 = polyNew.polyIndexInArray;
                             return true;
                         }
                        break;
                    }
                case 6:
                    {
                         if (vsg.poly0 == polyOld.polyIndexInArray)
                         {
                             vsg.poly0 = polyNew.polyIndexInArray;
                             return true;
                         }
                         if (vsg.poly1 == polyOld.polyIndexInArray)
                         {
                             vsg.poly1 = polyNew.polyIndexInArray;
                             return true;
                         }
                         if (vsg.poly2 == polyOld.polyIndexInArray)
                         {
                             vsg.poly2 = polyNew.polyIndexInArray;
                             return true;
                         }
                         if (vsg.poly3 == polyOld.polyIndexInArray)
                         {
                             vsg.poly3 = polyNew.polyIndexInArray;
                             return true;
                         }
                         if (vsg.poly4 == polyOld.polyIndexInArray)
                         {
                             vsg.poly4 = polyNew.polyIndexInArray;
                             return true;
                         }
                         if (vsg.poly5 == polyOld.polyIndexInArray)
                         {
                             vsg.poly5 = polyNew.polyIndexInArray;
                             return true;
                         }

                        break;
                    }
                case 7:
                    {
                        if (vsg.poly0 == polyOld.polyIndexInArray)
                        {
                            vsg.poly0 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly1 == polyOld.polyIndexInArray)
                        {
                            vsg.poly1 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly2 == polyOld.polyIndexInArray)
                        {
                            vsg.poly2 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly3 == polyOld.polyIndexInArray)
                        {
                            vsg.poly3 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly4 == polyOld.polyIndexInArray)
                        {
                            vsg.poly4 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly5 == polyOld.polyIndexInArray)
                        {
                            vsg.poly5 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly6 == polyOld.polyIndexInArray)
                        {
                            vsg.poly6 = polyNew.polyIndexInArray;
                            return true;
                        }
                        break;

                    }
                case 8:
                    {
                        if (vsg.poly0 == polyOld.polyIndexInArray)
                        {
                            vsg.poly0 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly1 == polyOld.polyIndexInArray)
                        {
                            vsg.poly1 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly2 == polyOld.polyIndexInArray)
                        {
                            vsg.poly2 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly3 == polyOld.polyIndexInArray)
                        {
                            vsg.poly3 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly4 == polyOld.polyIndexInArray)
                        {
                            vsg.poly4 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly5 == polyOld.polyIndexInArray)
                        {
                            vsg.poly5 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly6 == polyOld.polyIndexInArray)
                        {
                            vsg.poly6 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly7 == polyOld.polyIndexInArray)
                        {
                            vsg.poly7 = polyNew.polyIndexInArray;
                            return true;
                        }

                        break;
                    }
                    

                default:
                    {
                        if (vsg.poly0 == polyOld.polyIndexInArray)
                        {
                            vsg.poly0 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly1 == polyOld.polyIndexInArray)
                        {
                            vsg.poly1 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly2 == polyOld.polyIndexInArray)
                        {
                            vsg.poly2 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly3 == polyOld.polyIndexInArray)
                        {
                            vsg.poly3 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly4 == polyOld.polyIndexInArray)
                        {
                            vsg.poly4 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly5 == polyOld.polyIndexInArray)
                        {
                            vsg.poly5 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly6 == polyOld.polyIndexInArray)
                        {
                            vsg.poly6 = polyNew.polyIndexInArray;
                            return true;
                        }
                        if (vsg.poly7 == polyOld.polyIndexInArray)
                        {
                            vsg.poly7 = polyNew.polyIndexInArray;
                            return true;
                        }
                        // Overflow entries are searched after the eight inline slots. A match is
                        // overwritten in the existing array, which any plain copy of this struct
                        // shares.
                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            if (vsg.polysExtended[i] == polyOld.polyIndexInArray)
                            {
                                vsg.polysExtended[i] = polyNew.polyIndexInArray;
                                return true;
                            }
                        }

                        break;
                    }


            }
            // Reached with no match, including for an empty group.
            return false;
        }

        /// <summary>
        /// Index form of the in-place ReplacePoly, with the same new-before-old argument order,
        /// first-match rule and return value; no polygon objects are read.
        /// </summary>
        public static bool ReplacePoly(ref VertexSmoothGroup vsg, int polyNew, int polyOld)
        {
            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        if (vsg.poly0 == polyOld)
                        {
                            vsg.poly0 = polyNew;
                            return true;
                        }
                        break;
                    }
                case 2:
                    {
                        if (vsg.poly0 == polyOld)
                        {
                            vsg.poly0 = polyNew;
                            return true;
                        }
                        if (vsg.poly1 == polyOld)
                        {
                            vsg.poly1 = polyNew;
                            return true;
                        }
                        break;
                    }
                case 3:
                    {
                        if (vsg.poly0 == polyOld)
                        {
                            vsg.poly0 = polyNew;
                            return true;
                        }
                        if (vsg.poly1 == polyOld)
                        {
                            vsg.poly1 = polyNew;
                            return true;
                        }
                        if (vsg.poly2 == polyOld)
                        {
                            vsg.poly2 = polyNew;
                            return true;
                        }

                        break;
                    }
                case 4:
                    {
                        if (vsg.poly0 == polyOld)
                        {
                            vsg.poly0 = polyNew;
                            return true;
                        }
                        if (vsg.poly1 == polyOld)
                        {
                            vsg.poly1 = polyNew;
                            return true;
                        }
                        if (vsg.poly2 == polyOld)
                        {
                            vsg.poly2 = polyNew;
                            return true;
                        }
                        if (vsg.poly3 == polyOld)
                        {
                            vsg.poly3 = polyNew;
                            return true;
                        }

                        break;
                    }
                case 5:
                    {
                        if (vsg.poly0 == polyOld)
                        {
                            vsg.poly0 = polyNew;
                            return true;
                        }
                        if (vsg.poly1 == polyOld)
                        {
                            vsg.poly1 = polyNew;
                            return true;
                        }
                        if (vsg.poly2 == polyOld)
                        {
                            vsg.poly2 = polyNew;
                            return true;
                        }
                        if (vsg.poly3 == polyOld)
                        {
                            vsg.poly3 = polyNew;
                            return true;
                        }
                        if (vsg.poly4 == polyOld)
                        {
                            vsg.poly4 = polyNew;
                            return true;
                        }
                        break;
                    }
                case 6:
                    {
                        if (vsg.poly0 == polyOld)
                        {
                            vsg.poly0 = polyNew;
                            return true;
                        }
                        if (vsg.poly1 == polyOld)
                        {
                            vsg.poly1 = polyNew;
                            return true;
                        }
                        if (vsg.poly2 == polyOld)
                        {
                            vsg.poly2 = polyNew;
                            return true;
                        }
                        if (vsg.poly3 == polyOld)
                        {
                            vsg.poly3 = polyNew;
                            return true;
                        }
                        if (vsg.poly4 == polyOld)
                        {
                            vsg.poly4 = polyNew;
                            return true;
                        }
                        if (vsg.poly5 == polyOld)
                        {
                            vsg.poly5 = polyNew;
                            return true;
                        }

                        break;
                    }
                case 7:
                    {
                        if (vsg.poly0 == polyOld)
                        {
                            vsg.poly0 = polyNew;
                            return true;
                        }
                        if (vsg.poly1 == polyOld)
                        {
                            vsg.poly1 = polyNew;
                            return true;
                        }
                        if (vsg.poly2 == polyOld)
                        {
                            vsg.poly2 = polyNew;
                            return true;
                        }
                        if (vsg.poly3 == polyOld)
                        {
                            vsg.poly3 = polyNew;
                            return true;
                        }
                        if (vsg.poly4 == polyOld)
                        {
                            vsg.poly4 = polyNew;
                            return true;
                        }
                        if (vsg.poly5 == polyOld)
                        {
                            vsg.poly5 = polyNew;
                            return true;
                        }
                        if (vsg.poly6 == polyOld)
                        {
                            vsg.poly6 = polyNew;
                            return true;
                        }
                        break;

                    }
                case 8:
                    {
                        if (vsg.poly0 == polyOld)
                        {
                            vsg.poly0 = polyNew;
                            return true;
                        }
                        if (vsg.poly1 == polyOld)
                        {
                            vsg.poly1 = polyNew;
                            return true;
                        }
                        if (vsg.poly2 == polyOld)
                        {
                            vsg.poly2 = polyNew;
                            return true;
                        }
                        if (vsg.poly3 == polyOld)
                        {
                            vsg.poly3 = polyNew;
                            return true;
                        }
                        if (vsg.poly4 == polyOld)
                        {
                            vsg.poly4 = polyNew;
                            return true;
                        }
                        if (vsg.poly5 == polyOld)
                        {
                            vsg.poly5 = polyNew;
                            return true;
                        }
                        if (vsg.poly6 == polyOld)
                        {
                            vsg.poly6 = polyNew;
                            return true;
                        }
                        if (vsg.poly7 == polyOld)
                        {
                            vsg.poly7 = polyNew;
                            return true;
                        }

                        break;
                    }


                default:
                    {
                        if (vsg.poly0 == polyOld)
                        {
                            vsg.poly0 = polyNew;
                            return true;
                        }
                        if (vsg.poly1 == polyOld)
                        {
                            vsg.poly1 = polyNew;
                            return true;
                        }
                        if (vsg.poly2 == polyOld)
                        {
                            vsg.poly2 = polyNew;
                            return true;
                        }
                        if (vsg.poly3 == polyOld)
                        {
                            vsg.poly3 = polyNew;
                            return true;
                        }
                        if (vsg.poly4 == polyOld)
                        {
                            vsg.poly4 = polyNew;
                            return true;
                        }
                        if (vsg.poly5 == polyOld)
                        {
                            vsg.poly5 = polyNew;
                            return true;
                        }
                        if (vsg.poly6 == polyOld)
                        {
                            vsg.poly6 = polyNew;
                            return true;
                        }
                        if (vsg.poly7 == polyOld)
                        {
                            vsg.poly7 = polyNew;
                            return true;
                        }
                        // The overflow array is edited in place rather than reallocated, so the
                        // count and the array length stay as they were.
                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            if (vsg.polysExtended[i] == polyOld)
                            {
                                vsg.polysExtended[i] = polyNew;
                                return true;
                            }
                        }

                        break;
                    }


            }
            return false;
        }

        /// <summary>
        /// Maps every member index through a Hashtable from old index to new index, in place,
        /// keeping order and count. Keys are looked up as boxed ints, which Hashtable matches by
        /// value, and each value is cast back with (int). Every member index must be a key whose
        /// value is a boxed int. A missing key returns null, and unboxing null throws, so an
        /// incomplete table stops partway with some slots already changed.
        /// </summary>
        public static void ReplacePoly(ref VertexSmoothGroup vsg, System.Collections.Hashtable oldPoly_newPoly_table)
        {
            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                           // With the single member {4} and a table mapping 4 to 10, the group
                           // becomes {10}.
                           vsg.poly0 = (int)oldPoly_newPoly_table[vsg.poly0]; 
                        break;
                    }
                case 2:
                    {
                        vsg.poly0 = (int)oldPoly_newPoly_table[vsg.poly0]; 
                        vsg.poly1 = (int)oldPoly_newPoly_table[vsg.poly1]; 

                        break;
                    }
                case 3:
                    {
                        vsg.poly0 = (int)oldPoly_newPoly_table[vsg.poly0]; 
                        vsg.poly1 = (int)oldPoly_newPoly_table[vsg.poly1]; 
                        vsg.poly2 = (int)oldPoly_newPoly_table[vsg.poly2]; 


                        break;
                    }
                case 4:
                    {
                        vsg.poly0 = (int)oldPoly_newPoly_table[vsg.poly0]; 
                        vsg.poly1 = (int)oldPoly_newPoly_table[vsg.poly1]; 
                        vsg.poly2 = (int)oldPoly_newPoly_table[vsg.poly2]; 
                        vsg.poly3 = (int)oldPoly_newPoly_table[vsg.poly3]; 

                        break;
                    }
                case 5:
                    {
                        vsg.poly0 = (int)oldPoly_newPoly_table[vsg.poly0]; 
                        vsg.poly1 = (int)oldPoly_newPoly_table[vsg.poly1]; 
                        vsg.poly2 = (int)oldPoly_newPoly_table[vsg.poly2]; 
                        vsg.poly3 = (int)oldPoly_newPoly_table[vsg.poly3]; 
                        vsg.poly4 = (int)oldPoly_newPoly_table[vsg.poly4]; 
                        break;
                    }
                case 6:
                    {
                        vsg.poly0 = (int)oldPoly_newPoly_table[vsg.poly0]; 
                        vsg.poly1 = (int)oldPoly_newPoly_table[vsg.poly1]; 
                        vsg.poly2 = (int)oldPoly_newPoly_table[vsg.poly2]; 
                        vsg.poly3 = (int)oldPoly_newPoly_table[vsg.poly3]; 
                        vsg.poly4 = (int)oldPoly_newPoly_table[vsg.poly4]; 
                        vsg.poly5 = (int)oldPoly_newPoly_table[vsg.poly5]; 

                        break;
                    }
                case 7:
                    {
                        vsg.poly0 = (int)oldPoly_newPoly_table[vsg.poly0]; 
                        vsg.poly1 = (int)oldPoly_newPoly_table[vsg.poly1]; 
                        vsg.poly2 = (int)oldPoly_newPoly_table[vsg.poly2]; 
                        vsg.poly3 = (int)oldPoly_newPoly_table[vsg.poly3]; 
                        vsg.poly4 = (int)oldPoly_newPoly_table[vsg.poly4]; 
                        vsg.poly5 = (int)oldPoly_newPoly_table[vsg.poly5]; 
                        vsg.poly6 = (int)oldPoly_newPoly_table[vsg.poly6]; 
                        break;

                    }
                case 8:
                    {
                        vsg.poly0 = (int)oldPoly_newPoly_table[vsg.poly0];
                        vsg.poly1 = (int)oldPoly_newPoly_table[vsg.poly1];
                        vsg.poly2 = (int)oldPoly_newPoly_table[vsg.poly2];
                        vsg.poly3 = (int)oldPoly_newPoly_table[vsg.poly3];
                        vsg.poly4 = (int)oldPoly_newPoly_table[vsg.poly4];
                        vsg.poly5 = (int)oldPoly_newPoly_table[vsg.poly5];
                        vsg.poly6 = (int)oldPoly_newPoly_table[vsg.poly6];
                        vsg.poly7 = (int)oldPoly_newPoly_table[vsg.poly7];

                        break;
                    }


                default:
                    {
                        vsg.poly0 = (int)oldPoly_newPoly_table[vsg.poly0];
                        vsg.poly1 = (int)oldPoly_newPoly_table[vsg.poly1];
                        vsg.poly2 = (int)oldPoly_newPoly_table[vsg.poly2];
                        vsg.poly3 = (int)oldPoly_newPoly_table[vsg.poly3];
                        vsg.poly4 = (int)oldPoly_newPoly_table[vsg.poly4];
                        vsg.poly5 = (int)oldPoly_newPoly_table[vsg.poly5];
                        vsg.poly6 = (int)oldPoly_newPoly_table[vsg.poly6];
                        vsg.poly7 = (int)oldPoly_newPoly_table[vsg.poly7];
                        
                        // Overflow entries are mapped the same way, in place in the existing
                        // array.
                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            vsg.polysExtended[i] = (int)oldPoly_newPoly_table[vsg.polysExtended[i]];
                        }

                        break;
                    }


            }

        }
        /// <summary>
        /// Shifts every member index by the same amount, keeping count and order; for example,
        /// members {2, 5} with offset 100 become {102, 105}. A negative offset shifts down. The
        /// results must still be valid positions in ar_Polys before any BaseComponent helper is
        /// used on this group.
        /// </summary>
        public static void OffsetPolyIndex(ref VertexSmoothGroup vsg, int offset)
        {
             switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                           vsg.poly0+=offset; 
                        break;
                    }
                case 2:
                    {
                        vsg.poly0+=offset; 
                        vsg.poly1+=offset; 

                        break;
                    }
                case 3:
                    {
                        vsg.poly0+=offset; 
                        vsg.poly1+=offset; 
                        vsg.poly2+=offset; 


                        break;
                    }
                case 4:
                    {
                        vsg.poly0+=offset; 
                        vsg.poly1+=offset; 
                        vsg.poly2+=offset; 
                        vsg.poly3+=offset; 

                        break;
                    }
                case 5:
                    {
                        vsg.poly0+=offset; 
                        vsg.poly1+=offset; 
                        vsg.poly2+=offset; 
                        vsg.poly3+=offset; 
                        vsg.poly4+=offset; 
                        break;
                    }
                case 6:
                    {
                        vsg.poly0+=offset; 
                        vsg.poly1+=offset; 
                        vsg.poly2+=offset; 
                        vsg.poly3+=offset; 
                        vsg.poly4+=offset; 
                        vsg.poly5+=offset; 

                        break;
                    }
                case 7:
                    {
                        vsg.poly0+=offset; 
                        vsg.poly1+=offset; 
                        vsg.poly2+=offset; 
                        vsg.poly3+=offset; 
                        vsg.poly4+=offset; 
                        vsg.poly5+=offset; 
                        vsg.poly6+=offset; 
                        break;

                    }
                case 8:
                    {
                        vsg.poly0+=offset;
                        vsg.poly1+=offset;
                        vsg.poly2+=offset;
                        vsg.poly3+=offset;
                        vsg.poly4+=offset;
                        vsg.poly5+=offset;
                        vsg.poly6+=offset;
                        vsg.poly7+=offset;

                        break;
                    }


                default:
                    {
                        vsg.poly0+=offset;
                        vsg.poly1+=offset;
                        vsg.poly2+=offset;
                        vsg.poly3+=offset;
                        vsg.poly4+=offset;
                        vsg.poly5+=offset;
                        vsg.poly6+=offset;
                        vsg.poly7+=offset;
                        
                        // Overflow entries are shifted in place in the existing array.
                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            vsg.polysExtended[i]+=offset;
                        }

                        break;
                    }


            }
        }

        /// <summary>
        /// Same effect as Clear: the count drops to zero and the overflow array is released, while
        /// the normals stay. The old inline values remain but are no longer read.
        /// </summary>
        public static void ClearPolys(ref VertexSmoothGroup vsg)
        {
            vsg.numPolys = 0;
            vsg.polysExtended = null;
        }

        /// <summary>
        /// Maps each member index through an array, in place, keeping order and count: index k
        /// becomes polyIndexMap[k]. The array must be longer than every member index, or the lookup
        /// throws IndexOutOfRangeException with earlier slots already remapped. For example, with
        /// polyIndexMap {5, 3, 9}, members {2, 0} become {9, 5}.
        /// </summary>
        public static void RemapPolyIndex(ref VertexSmoothGroup vsg, int[] polyIndexMap)
        {

                switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                           // Two members that map to the same value end up as a repeated index; no
                           // merging is done.
                           vsg.poly0 = polyIndexMap[vsg.poly0]; 
                        break;
                    }
                case 2:
                    {
                        vsg.poly0 = polyIndexMap[vsg.poly0]; 
                        vsg.poly1 = polyIndexMap[vsg.poly1]; 

                        break;
                    }
                case 3:
                    {
                        vsg.poly0 = polyIndexMap[vsg.poly0]; 
                        vsg.poly1 = polyIndexMap[vsg.poly1]; 
                        vsg.poly2 = polyIndexMap[vsg.poly2]; 


                        break;
                    }
                case 4:
                    {
                        vsg.poly0 = polyIndexMap[vsg.poly0]; 
                        vsg.poly1 = polyIndexMap[vsg.poly1]; 
                        vsg.poly2 = polyIndexMap[vsg.poly2]; 
                        vsg.poly3 = polyIndexMap[vsg.poly3]; 

                        break;
                    }
                case 5:
                    {
                        vsg.poly0 = polyIndexMap[vsg.poly0]; 
                        vsg.poly1 = polyIndexMap[vsg.poly1]; 
                        vsg.poly2 = polyIndexMap[vsg.poly2]; 
                        vsg.poly3 = polyIndexMap[vsg.poly3]; 
                        vsg.poly4 = polyIndexMap[vsg.poly4]; 
                        break;
                    }
                case 6:
                    {
                        vsg.poly0 = polyIndexMap[vsg.poly0]; 
                        vsg.poly1 = polyIndexMap[vsg.poly1]; 
                        vsg.poly2 = polyIndexMap[vsg.poly2]; 
                        vsg.poly3 = polyIndexMap[vsg.poly3]; 
                        vsg.poly4 = polyIndexMap[vsg.poly4]; 
                        vsg.poly5 = polyIndexMap[vsg.poly5]; 

                        break;
                    }
                case 7:
                    {
                        vsg.poly0 = polyIndexMap[vsg.poly0]; 
                        vsg.poly1 = polyIndexMap[vsg.poly1]; 
                        vsg.poly2 = polyIndexMap[vsg.poly2]; 
                        vsg.poly3 = polyIndexMap[vsg.poly3]; 
                        vsg.poly4 = polyIndexMap[vsg.poly4]; 
                        vsg.poly5 = polyIndexMap[vsg.poly5]; 
                        vsg.poly6 = polyIndexMap[vsg.poly6]; 
                        break;

                    }
                case 8:
                    {
                        vsg.poly0 = polyIndexMap[vsg.poly0];
                        vsg.poly1 = polyIndexMap[vsg.poly1];
                        vsg.poly2 = polyIndexMap[vsg.poly2];
                        vsg.poly3 = polyIndexMap[vsg.poly3];
                        vsg.poly4 = polyIndexMap[vsg.poly4];
                        vsg.poly5 = polyIndexMap[vsg.poly5];
                        vsg.poly6 = polyIndexMap[vsg.poly6];
                        vsg.poly7 = polyIndexMap[vsg.poly7];

                        break;
                    }


                default:
                    {
                        vsg.poly0 = polyIndexMap[vsg.poly0];
                        vsg.poly1 = polyIndexMap[vsg.poly1];
                        vsg.poly2 = polyIndexMap[vsg.poly2];
                        vsg.poly3 = polyIndexMap[vsg.poly3];
                        vsg.poly4 = polyIndexMap[vsg.poly4];
                        vsg.poly5 = polyIndexMap[vsg.poly5];
                        vsg.poly6 = polyIndexMap[vsg.poly6];
                        vsg.poly7 = polyIndexMap[vsg.poly7];
                        
                        // Overflow entries are remapped in place within the existing array.
                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            vsg.polysExtended[i] = polyIndexMap[vsg.polysExtended[i]];
                        }

                        break;
                    }


            }
        }

        /// <summary>
        /// Hashtable form of RemapPolyIndex, with the same rules as the Hashtable ReplacePoly. Keys
        /// are boxed ints matched by value, and every member index must be a key. A missing key
        /// gives null, and unboxing it with (int) throws after earlier slots have already changed.
        /// </summary>
        public static void RemapPolyIndex(ref VertexSmoothGroup vsg, System.Collections.Hashtable polyIndexMap)
        {

            switch (vsg.numPolys)
            {
                case 0:
                    {
                        break;
                    }
                case 1:
                    {
                        // With the single member {3} and a table mapping 3 to 0, the group becomes
                        // {0}.
                        vsg.poly0 = (int)polyIndexMap[vsg.poly0]; 
                        break;
                    }
                case 2:
                    {
                        vsg.poly0 = (int)polyIndexMap[vsg.poly0];
                        vsg.poly1 = (int)polyIndexMap[vsg.poly1];
                        break;
                    }
                case 3:
                    {
                        vsg.poly0 = (int)polyIndexMap[vsg.poly0];
                        vsg.poly1 = (int)polyIndexMap[vsg.poly1];
                        vsg.poly2 = (int)polyIndexMap[vsg.poly2];
                        break;
                    }
                case 4:
                    {
                        vsg.poly0 = (int)polyIndexMap[vsg.poly0];
                        vsg.poly1 = (int)polyIndexMap[vsg.poly1];
                        vsg.poly2 = (int)polyIndexMap[vsg.poly2];
                        vsg.poly3 = (int)polyIndexMap[vsg.poly3];
                        break;
                    }
                case 5:
                    {
                        vsg.poly0 = (int)polyIndexMap[vsg.poly0];
                        vsg.poly1 = (int)polyIndexMap[vsg.poly1];
                        vsg.poly2 = (int)polyIndexMap[vsg.poly2];
                        vsg.poly3 = (int)polyIndexMap[vsg.poly3];
                        vsg.poly4 = (int)polyIndexMap[vsg.poly4];
                        break;
                    }
                case 6:
                    {
                        vsg.poly0 = (int)polyIndexMap[vsg.poly0];
                        vsg.poly1 = (int)polyIndexMap[vsg.poly1];
                        vsg.poly2 = (int)polyIndexMap[vsg.poly2];
                        vsg.poly3 = (int)polyIndexMap[vsg.poly3];
                        vsg.poly4 = (int)polyIndexMap[vsg.poly4];
                        vsg.poly5 = (int)polyIndexMap[vsg.poly5];
                        break;
                    }
                case 7:
                    {
                        vsg.poly0 = (int)polyIndexMap[vsg.poly0];
                        vsg.poly1 = (int)polyIndexMap[vsg.poly1];
                        vsg.poly2 = (int)polyIndexMap[vsg.poly2];
                        vsg.poly3 = (int)polyIndexMap[vsg.poly3];
                        vsg.poly4 = (int)polyIndexMap[vsg.poly4];
                        vsg.poly5 = (int)polyIndexMap[vsg.poly5];
                        vsg.poly6 = (int)polyIndexMap[vsg.poly6];
                        break;

                    }
                case 8:
                    {
                        vsg.poly0 = (int)polyIndexMap[vsg.poly0];
                        vsg.poly1 = (int)polyIndexMap[vsg.poly1];
                        vsg.poly2 = (int)polyIndexMap[vsg.poly2];
                        vsg.poly3 = (int)polyIndexMap[vsg.poly3];
                        vsg.poly4 = (int)polyIndexMap[vsg.poly4];
                        vsg.poly5 = (int)polyIndexMap[vsg.poly5];
                        vsg.poly6 = (int)polyIndexMap[vsg.poly6];
                        vsg.poly7 = (int)polyIndexMap[vsg.poly7];

                        break;
                    }


                default:
                    {
                        vsg.poly0 = (int)polyIndexMap[vsg.poly0];
                        vsg.poly1 = (int)polyIndexMap[vsg.poly1];
                        vsg.poly2 = (int)polyIndexMap[vsg.poly2];
                        vsg.poly3 = (int)polyIndexMap[vsg.poly3];
                        vsg.poly4 = (int)polyIndexMap[vsg.poly4];
                        vsg.poly5 = (int)polyIndexMap[vsg.poly5];
                        vsg.poly6 = (int)polyIndexMap[vsg.poly6];
                        vsg.poly7 = (int)polyIndexMap[vsg.poly7];


                        for (int i = 0; i < vsg.polysExtended.Length; i++)
                        {
                            vsg.polysExtended[i] = (int)polyIndexMap[vsg.polysExtended[i]];
                        }

                        break;
                    }


            }
        }

        #endregion
    }

}
