/*
 * Keeps a smoothing-group number together with an array of integer indices into a component's
 * ar_Polys array, and supplies static helpers that take the struct by ref so their changes reach
 * the caller's copy. Polygons are held only as their polyIndexInArray values. GetPolyArray and
 * GetPolyList turn indices back into BasePolygon objects by indexing c.ar_Polys, and the
 * AssignPolys overloads turn objects back into indices. The add and remove helpers build a new
 * list or array and write it back. The Replace, Remap and Offset helpers rewrite indices in place
 * after polygons are renumbered.
 */
namespace LanlaNor {
    using System.Collections;

    public struct VertexAttachingSmoothGroup {
        public short vertexSmoothGroup;
        /// <summary>
        /// Indices into a BaseComponent's ar_Polys, matched against BasePolygon.polyIndexInArray;
        /// null stands for no polygons, and the helpers test for it before reading elements.
        /// </summary>
        public int[] polysExtended;
        public int meshVertexIndex;

        /// <summary>
        /// Builds the copy by resolving each index to a polygon through c and reading back its
        /// polyIndexInArray, so it equals the source only while each polygon's stored index matches
        /// its slot in c.ar_Polys. A null source array leaves the result at its default, with group
        /// 0 and a null array.
        /// </summary>
        public static VertexAttachingSmoothGroup Clone(BaseComponent c, ref VertexAttachingSmoothGroup sourceGroup) {
            VertexAttachingSmoothGroup vsag = new VertexAttachingSmoothGroup();
            if (sourceGroup.polysExtended != null) {
                vsag.vertexSmoothGroup = sourceGroup.vertexSmoothGroup;
                BasePolygon[] polys = GetPolyArray(c, ref sourceGroup);
                AssignPolys(ref vsag, polys);
            }
            return vsag;
        }

        /// <summary>
        /// Takes the source by value so a caller can pass a non-assignable value; the ref overload
        /// then copies from this local copy.
        /// </summary>
        public static void Clone(ref VertexAttachingSmoothGroup vasg, VertexAttachingSmoothGroup sourceGroup) {
            Clone(ref vasg, ref sourceGroup);
        }

        /// <summary>
        /// Copies element by element into a fresh array, so the two groups never share
        /// polysExtended. Unlike the component overload, the smooth group is copied even when the
        /// source array is null.
        /// </summary>
        public static void Clone(ref VertexAttachingSmoothGroup vasg, ref VertexAttachingSmoothGroup sourceGroup) {
            vasg.vertexSmoothGroup = sourceGroup.vertexSmoothGroup;
            if (sourceGroup.polysExtended != null) {
                vasg.polysExtended = new int[sourceGroup.polysExtended.Length];
                for (int i = 0; i < vasg.polysExtended.Length; i++) {
                    vasg.polysExtended[i] = sourceGroup.polysExtended[i];
                }
            } else {
                vasg.polysExtended = null;
            }
        }

        /// <summary>
        /// Returns an empty array rather than null when there are no indices, so callers can loop
        /// over the result without a null check.
        /// </summary>
        public static BasePolygon[] GetPolyArray(BaseComponent c, ref VertexAttachingSmoothGroup vasg) {
            if (vasg.polysExtended != null) {
                BasePolygon[] bpa_Result = new BasePolygon[vasg.polysExtended.Length];
                for (int i = 0; i < vasg.polysExtended.Length; i++) {
                    bpa_Result[i] = c.ar_Polys[vasg.polysExtended[i]];
                }
                return bpa_Result;
            } else {
                return new BasePolygon[0];
            }
        }

        public static ArrayList GetPolyList(BaseComponent c, ref VertexAttachingSmoothGroup vasg) {
            ArrayList al_Result = new ArrayList();
            if (vasg.polysExtended != null) {
                for (int i = 0; i < vasg.polysExtended.Length; i++) {
                    al_Result.Add(c.ar_Polys[vasg.polysExtended[i]]);
                }
            }
            return al_Result;
        }

        /// <summary>
        /// Boxes each index into an ArrayList so that RemovePoly can use ArrayList.Remove, which
        /// drops the first equal element.
        /// </summary>
        public static ArrayList GetPolyIndexList(ref VertexAttachingSmoothGroup vasg) {
            ArrayList al_Result = new ArrayList();
            if (vasg.polysExtended != null) {
                for (int i = 0; i < vasg.polysExtended.Length; i++) {
                    al_Result.Add(vasg.polysExtended[i]);
                }
            }
            return al_Result;
        }

        /// <summary>
        /// Compares only polyIndexInArray, so a polygon from another component with the same index
        /// also matches; a null poly gives false.
        /// </summary>
        public static bool ContainsPoly(ref VertexAttachingSmoothGroup vasg, BasePolygon poly) {
            if (poly != null && vasg.polysExtended != null) {
                for (int i = 0; i < vasg.polysExtended.Length; i++) {
                    if (poly.polyIndexInArray == vasg.polysExtended[i]) {
                        return true;
                    }
                }
            }
            return false;
        }

        public static void AssignPolys(ref VertexAttachingSmoothGroup vasg, BasePolygon[] polys) {
            // Reuses the existing array when the lengths match and overwrites it in place, so any
            // other holder of that same array reference sees the new values; otherwise it
            // allocates a new array.
            if (vasg.polysExtended == null || vasg.polysExtended.Length != polys.Length) {
                vasg.polysExtended = new int[polys.Length];
            }
            for (int i = 0; i < polys.Length; i++) {
                vasg.polysExtended[i] = polys[i].polyIndexInArray;
            }
        }
        public static void AssignPolys(ref VertexAttachingSmoothGroup vasg, int[] polys) {
            if (vasg.polysExtended == null || vasg.polysExtended.Length != polys.Length) {
                vasg.polysExtended = new int[polys.Length];
            }
            for (int i = 0; i < polys.Length; i++) {
                vasg.polysExtended[i] = polys[i];
            }
        }

        /// <summary>
        /// Casts each item, so the list must hold only BasePolygon objects or the cast throws
        /// InvalidCastException.
        /// </summary>
        public static void AssignPolys(ref VertexAttachingSmoothGroup vasg, ArrayList polys) {
            BasePolygon[] bpa_Polys = new BasePolygon[polys.Count];
            for (int i = 0; i < polys.Count; i++) {
                bpa_Polys[i] = (BasePolygon)polys[i];
            }
            AssignPolys(ref vasg, bpa_Polys);
        }

        /// <summary>
        /// Resolves the existing indices against the ar_Polys of poly's own component, then
        /// converts them all back to indices. No duplicate check is made.
        /// </summary>
        public static void AddPoly(ref VertexAttachingSmoothGroup vasg, BasePolygon poly) {
            ArrayList polys = GetPolyList(poly.component, ref vasg);
            polys.Add(poly);
            AssignPolys(ref vasg, polys);
        }

        /// <summary>
        /// Grows the array by one into a new array, leaving the old one untouched: for example, [3,
        /// 7] plus 9 becomes [3, 7, 9].
        /// </summary>
        public static void AddPoly(ref VertexAttachingSmoothGroup vasg, int poly) {
            if (vasg.polysExtended == null) {
                vasg.polysExtended = new int[] { poly };
            } else {
                int[] polys = new int[vasg.polysExtended.Length + 1];
                for (int i = 0; i < vasg.polysExtended.Length; i++) {
                    polys[i] = vasg.polysExtended[i];
                }
                polys[polys.Length - 1] = poly;
                vasg.polysExtended = polys;
            }
        }

        /// <summary>
        /// Works like the single add but appends two indices in order: for example, [4] with 5 and
        /// 6 becomes [4, 5, 6].
        /// </summary>
        public static void AddPoly(ref VertexAttachingSmoothGroup vsag, int poly1, int poly2) {
            if (vsag.polysExtended == null) {
                vsag.polysExtended = new int[] { poly1, poly2 };
            } else {
                int[] polys = new int[vsag.polysExtended.Length + 2];
                for (int i = 0; i < vsag.polysExtended.Length; i++) {
                    polys[i] = vsag.polysExtended[i];
                }
                polys[polys.Length - 2] = poly1;
                polys[polys.Length - 1] = poly2;
                vsag.polysExtended = polys;
            }
        }

        /// <summary>
        /// Empty input returns early because the component is read from the first polygon, and all
        /// existing indices are resolved against that component.
        /// </summary>
        public static void AddPolys(ref VertexAttachingSmoothGroup vasg, ArrayList polysIn) {
            if (polysIn.Count > 0) {
                ArrayList polys = GetPolyList(((BasePolygon)polysIn[0]).component, ref vasg);
                foreach (BasePolygon bp in polysIn) {
                    polys.Add(bp);
                }
                AssignPolys(ref vasg, polys);
            }
        }

        /// <summary>
        /// Removes only the first occurrence of the index: for example, [2, 5, 2] without 2 becomes
        /// [5, 2]. The shorter count makes AssignPolys allocate a new array.
        /// </summary>
        public static void RemovePoly(ref VertexAttachingSmoothGroup vasg, BasePolygon poly) {
            if (vasg.polysExtended == null) return;
            ArrayList polys = GetPolyIndexList(ref vasg);
            polys.Remove(poly.polyIndexInArray);
            int[] polyResult = new int[polys.Count];
            for (int i = 0; i < polyResult.Length; i++) {
                polyResult[i] = (int)polys[i];
            }
            AssignPolys(ref vasg, polyResult);
        }

        /// <summary>
        /// Changes only the first matching slot, edits the array in place, and reports whether a
        /// match was found.
        /// </summary>
        public static bool ReplacePoly(ref VertexAttachingSmoothGroup vasg, BasePolygon polyNew, BasePolygon polyOld) {
            if (vasg.polysExtended != null) {
                for (int i = 0; i < vasg.polysExtended.Length; i++) {
                    if (vasg.polysExtended[i] == polyOld.polyIndexInArray) {
                        vasg.polysExtended[i] = polyNew.polyIndexInArray;
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool ReplacePoly(ref VertexAttachingSmoothGroup vasg, int polyNew, int polyOld) {
            if (vasg.polysExtended != null) {
                for (int i = 0; i < vasg.polysExtended.Length; i++) {
                    if (vasg.polysExtended[i] == polyOld) {
                        vasg.polysExtended[i] = polyNew;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// polyIndexMap is indexed by old index and holds the new one: for example, map [2, 0, 1]
        /// turns [0, 2] into [2, 1].
        /// </summary>
        public static void RemapPolyIndex(ref VertexAttachingSmoothGroup vasg, int[] polyIndexMap) {
            if (vasg.polysExtended != null) {
                for (int i = 0; i < vasg.polysExtended.Length; i++) {
                    vasg.polysExtended[i] = polyIndexMap[vasg.polysExtended[i]];
                }
            }
        }

        /// <summary>
        /// Looks up each boxed old index as a Hashtable key; the unboxing cast needs every stored
        /// index to be present with an int value.
        /// </summary>
        public static void ReplacePoly(ref VertexAttachingSmoothGroup vasg, Hashtable polyIndexMap) {
            if (vasg.polysExtended != null) {
                for (int i = 0; i < vasg.polysExtended.Length; i++) {
                    vasg.polysExtended[i] = (int)polyIndexMap[vasg.polysExtended[i]];
                }
            }
        }

        /// <summary>
        /// Adds offset to every index in place: for example, an offset of 10 turns [0, 3] into [10,
        /// 13].
        /// </summary>
        public static void OffsetPolyIndex(ref VertexAttachingSmoothGroup vasg, int offset) {
            if (vasg.polysExtended != null) {
                for (int i = 0; i < vasg.polysExtended.Length; i++) {
                    vasg.polysExtended[i] += offset;
                }
            }
        }

        /// <summary>
        /// Reports equality only when both structs hold the same polysExtended reference, or both
        /// hold null, and ignores vertexSmoothGroup and meshVertexIndex. A null obj, or one of
        /// another type, throws on the unboxing cast.
        /// </summary>
        public override bool Equals(object obj) {
            VertexAttachingSmoothGroup vasg = (VertexAttachingSmoothGroup)obj;
            if (vasg.polysExtended != this.polysExtended) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sums the indices, so order does not matter: [1, 2] and [2, 1] both give 3, and a null
        /// array gives 0.
        /// </summary>
        public override int GetHashCode() {
            int hash = 0;
            if (this.polysExtended != null) {
                for (int i = 0; i < this.polysExtended.Length; i++) {
                    hash += this.polysExtended[i].GetHashCode();
                }
            }
            return hash;
        }
    }
}
