/*
 * Holds one texture coordinate (u, v) for a vertex, the polygons that coordinate applies to, and a
 * set of smooth-group records, with static helpers that read and edit the struct through ref
 * parameters so changes land on the caller's storage and not on a copy. The first smooth group is
 * stored inline in smoothGroup0 and any others go in smoothGroupsExtended. Every multi-group
 * change is rebuilt through ConstructVertexAttachingSmoothGroupArray and
 * AssignVertexAttachingSmoothGroups, which clone each element. When polysExtended is null the
 * group holds no explicit polygon list, and the overloads that also take a VertexSmoothGroup read
 * membership from that smooth group instead. Polygon entries are positions in the component's
 * ar_Polys, and the remap, offset and replace helpers rewrite them together with the smooth
 * groups' own indexes. The nested class sums angle-weighted texture tangents over a fan
 * triangulation of each polygon, reading each corner's UV from that corner's attaching groups.
 */
using System;
using System.Collections;

namespace LanlaNor
{
	/// <summary>
	/// This is a struct because I hate C#'s garbage collector.
	/// </summary>
	public partial struct VertexAttachingGroup
	{
		/// <summary>
		/// Count of smooth groups held: 0 means none, 1 means only smoothGroup0 is valid, and n
		/// &gt; 1 means smoothGroupsExtended holds the other n - 1.
		/// </summary>
		public short numSmoothGroups;
		public VertexAttachingSmoothGroup smoothGroup0;
		/// <summary>
		/// Null unless there are two or more smooth groups; entry i is logical smooth group i + 1.
		/// </summary>
		public VertexAttachingSmoothGroup[] smoothGroupsExtended;

		/// <summary>
		/// Texture coordinates for this group; ComputeTextureTangent reads them per triangle
		/// corner.
		/// </summary>
		public float u;
		public float v;

		public int meshVertexIndex;

		/// <summary>
		/// A list of Integers (indexes in a Component's polygon array), which this group
		/// contains.
		/// This will usually be null.
		/// </summary>
		public int[] polysExtended;

		/// <summary>
		/// Unboxes each ArrayList element into a typed array, so every element must be a
		/// VertexAttachingGroup or the cast throws; a null list gives an empty array.
		/// </summary>
		public static VertexAttachingGroup[] Convert(ArrayList vags)
		{
			if(vags == null)
				vags = new ArrayList();
			VertexAttachingGroup[] ret = new VertexAttachingGroup[vags.Count];
			for(int i=0; i<vags.Count; i++)
			{
				ret[i] = (VertexAttachingGroup)vags[i];
			}
			return ret;
		}

		/// <summary>
		/// Splits the list into the inline first slot and an overflow array of Count - 1 clones;
		/// with an empty list only the count and the overflow array are reset, and smoothGroup0
		/// keeps its old contents.
		/// </summary>
		public static void AssignVertexAttachingSmoothGroups(ref VertexAttachingGroup vag, ArrayList ar)
		{
			vag.numSmoothGroups = (short)ar.Count;
			switch(vag.numSmoothGroups)
			{
				case 0:
					vag.smoothGroupsExtended = null;
					break;
				case 1:
					VertexAttachingSmoothGroup.Clone(ref vag.smoothGroup0, (VertexAttachingSmoothGroup)ar[0]);
					vag.smoothGroupsExtended = null;
					break;
				default:
					VertexAttachingSmoothGroup.Clone(ref vag.smoothGroup0, (VertexAttachingSmoothGroup)ar[0]);
					vag.smoothGroupsExtended = new VertexAttachingSmoothGroup[ar.Count-1];
					for(int i=0; i<vag.smoothGroupsExtended.Length; i++)
					{
						VertexAttachingSmoothGroup.Clone(ref vag.smoothGroupsExtended[i], (VertexAttachingSmoothGroup)ar[i+1]);
					}
					break;
			}
		}

		/// <summary>
		/// Same split as the ArrayList overload, reading the elements by ref from a typed array.
		/// </summary>
		public static void AssignVertexAttachingSmoothGroups(ref VertexAttachingGroup vag, VertexAttachingSmoothGroup[] ar)
		{
			vag.numSmoothGroups = (short)ar.Length;
			switch(vag.numSmoothGroups)
			{
				case 0:
					vag.smoothGroupsExtended = null;
					break;
				case 1:
					VertexAttachingSmoothGroup.Clone(ref vag.smoothGroup0, ref ar[0]);
					vag.smoothGroupsExtended = null;
					break;
				default:
					VertexAttachingSmoothGroup.Clone(ref vag.smoothGroup0, ref ar[0]);
					vag.smoothGroupsExtended = new VertexAttachingSmoothGroup[ar.Length-1];
					for(int i=0; i<vag.smoothGroupsExtended.Length; i++)
					{
						VertexAttachingSmoothGroup.Clone(ref vag.smoothGroupsExtended[i], ref  ar[i+1]);
					}
					break;
			}
		}

		/// <summary>
		/// Returns a cloned, flat copy of the smooth groups with no spare slots, so editing the
		/// result does not touch vag.
		/// </summary>
		public static VertexAttachingSmoothGroup[] GetVertexAttachingSmoothGroupArray(ref VertexAttachingGroup vag)
		{
			return ConstructVertexAttachingSmoothGroupArray(ref vag, 0);
		}

		/// <summary>
		/// Allocates numSmoothGroups + extendedLength slots, clones the existing groups into the
		/// front and leaves the trailing slots at default for the caller to fill; for example 3
		/// groups with extendedLength 2 give length 5 with slots 0 to 2 filled.
		/// </summary>
		public static VertexAttachingSmoothGroup[] ConstructVertexAttachingSmoothGroupArray(ref VertexAttachingGroup vag, int extendedLength)
		{
			VertexAttachingSmoothGroup[] ret = new VertexAttachingSmoothGroup[vag.numSmoothGroups + extendedLength];
			switch(vag.numSmoothGroups)
			{
				case 0:
					break;
				case 1:
					VertexAttachingSmoothGroup.Clone(ref ret[0], ref vag.smoothGroup0);
					break;
				default:
					VertexAttachingSmoothGroup.Clone(ref ret[0], ref vag.smoothGroup0);
					for(int i=0; i<vag.smoothGroupsExtended.Length; i++)
					{
						VertexAttachingSmoothGroup.Clone(ref ret[i+1], ref vag.smoothGroupsExtended[i]);
					}
					break;
			}
			return ret;
		}

		/// <summary>
		/// Appends one smooth group by building an array one slot longer, putting the new group
		/// last and reassigning, so every group is cloned again on each call.
		/// </summary>
		public static void AddVertexAttachingSmoothGroups(ref VertexAttachingGroup vag, ref VertexAttachingSmoothGroup smoothGroup)
		{
			VertexAttachingSmoothGroup[] ar = VertexAttachingGroup.ConstructVertexAttachingSmoothGroupArray(ref vag, 1);
			ar[ar.Length-1] = smoothGroup;
			VertexAttachingGroup.AssignVertexAttachingSmoothGroups(ref vag, ar);
		}

		/// <summary>
		/// Trailing slots start at the old numSmoothGroups, which is read before
		/// AssignVertexAttachingSmoothGroups updates the count; the list elements must be
		/// VertexAttachingSmoothGroup values.
		/// </summary>
		public static void AddVertexAttachingSmoothGroups(ref VertexAttachingGroup vag, ArrayList smoothGroupsIn)
		{
			VertexAttachingSmoothGroup[] ar = VertexAttachingGroup.ConstructVertexAttachingSmoothGroupArray(ref vag, smoothGroupsIn.Count);
			for(int i=0; i<smoothGroupsIn.Count; i++)
			{
				ar[vag.numSmoothGroups + i] = (VertexAttachingSmoothGroup)smoothGroupsIn[i];
			}
			VertexAttachingGroup.AssignVertexAttachingSmoothGroups(ref vag, ar);
		}

		public static void AddVertexAttachingSmoothGroups(ref VertexAttachingGroup vag, VertexAttachingSmoothGroup[] smoothGroupsIn)
		{
			VertexAttachingSmoothGroup[] ar = VertexAttachingGroup.ConstructVertexAttachingSmoothGroupArray(ref vag, smoothGroupsIn.Length);
			for(int i=0; i<smoothGroupsIn.Length; i++)
			{
				ar[vag.numSmoothGroups + i] = smoothGroupsIn[i];
			}
			VertexAttachingGroup.AssignVertexAttachingSmoothGroups(ref vag, ar);
		}

		/// <summary>
		/// Drops smooth groups whose polysExtended array has length 0, but only when this group has
		/// an explicit polygon list; each smooth group's polysExtended is read for its Length, so
		/// the scan expects it to be non-null.
		/// </summary>
		public static void TidyUpVertexAttachingSmoothGroupArray(ref VertexAttachingGroup vag)
		{
			if(vag.polysExtended != null)
			{
				bool tidyUp = false;
				switch(vag.numSmoothGroups)
				{
					case 0:
						break;
					case 1:
						if(vag.smoothGroup0.polysExtended.Length == 0)
						{
							tidyUp = true;
						}
						break;
					default:
						if(vag.smoothGroup0.polysExtended.Length == 0)
						{
							tidyUp = true;
						}
						else
						{
							for(int i=0; i<vag.smoothGroupsExtended.Length; i++)
							{
								if(vag.smoothGroupsExtended[i].polysExtended.Length == 0)
								{
									tidyUp = true;
									break;
								}
							}
						}
						break;
				}
				// The rebuild runs only when the first pass found an empty group, so the common
				// case allocates nothing; surviving groups keep their order and are cloned back in
				// by AssignVertexAttachingSmoothGroups.
				if(tidyUp)
				{
					VertexAttachingSmoothGroup[] ar1 = GetVertexAttachingSmoothGroupArray(ref vag);
					ArrayList ar2 = new ArrayList();
					switch(vag.numSmoothGroups)
					{
						case 0:
							break;
						case 1:
							if(vag.smoothGroup0.polysExtended.Length != 0)
							{
								ar2.Add(vag.smoothGroup0);
							}
							break;
						default:
							if(vag.smoothGroup0.polysExtended.Length != 0)
							{
								ar2.Add(vag.smoothGroup0);
							}
							for(int i=0; i<vag.smoothGroupsExtended.Length; i++)
							{
								if(vag.smoothGroupsExtended[i].polysExtended.Length != 0)
								{
									ar2.Add(vag.smoothGroupsExtended[i]);
								}
							}
							break;
					}
					VertexAttachingGroup.AssignVertexAttachingSmoothGroups(ref vag, ar2);
				}
			}
		}

		/// <summary>
		/// Resets the count and both storage slots, leaving u, v and the polygon list unchanged.
		/// </summary>
		public static void ClearVertexAttachingSmoothGroups(ref VertexAttachingGroup vag)
		{
			vag.numSmoothGroups = 0;
			vag.smoothGroup0 = new VertexAttachingSmoothGroup();
			vag.smoothGroupsExtended = null;
		}

		/// <summary>
		/// Replaces each polygon index p with polyIndexMap[p]; for example a map whose entry 1
		/// holds 5 turns index 1 into 5. Every stored index must be a valid position in the map,
		/// and nothing is remapped when polysExtended is null.
		/// </summary>
		public static void RemapPolyIndex(ref VertexAttachingGroup vag, int[] polyIndexMap)
		{
			if(vag.polysExtended != null)
			{
				for(int j=0; j<vag.polysExtended.Length; j++)
				{
					vag.polysExtended[j] = polyIndexMap[vag.polysExtended[j]];
				}
				for(int j=0;j<vag.numSmoothGroups; j++)
				{
					if(j == 0)
					{
						VertexAttachingSmoothGroup.RemapPolyIndex(ref vag.smoothGroup0, polyIndexMap);
					}
					else
					{
						VertexAttachingSmoothGroup.RemapPolyIndex(ref vag.smoothGroupsExtended[j-1], polyIndexMap);
					}
				}
			}
		}

		//	surgery
		public static VertexAttachingGroup Clone(BaseComponent component, ref VertexAttachingGroup vagSourceGroup)
		{
			// Builds a fresh group rather than copying fields, so meshVertexIndex is left at its
			// default.
			VertexAttachingGroup vag = new VertexAttachingGroup();

			vag.u = vagSourceGroup.u;
			vag.v = vagSourceGroup.v;
			
			if(vagSourceGroup.polysExtended != null)
			{
				// Polygon indexes are resolved to polygon objects in component and then read back
				// through polyIndexInArray, so the copy takes each polygon's current index; each
				// smooth group is cloned against the same component.
				VertexAttachingGroup.AssignPolys(ref vag, VertexAttachingGroup.GetPolyArray(component, ref vagSourceGroup));
				ArrayList ar = new ArrayList();
				VertexAttachingSmoothGroup[] ar2 = VertexAttachingGroup.GetVertexAttachingSmoothGroupArray(ref vagSourceGroup);
				for(int i=0; i<ar2.Length; i++)
				{
					ar.Add(VertexAttachingSmoothGroup.Clone(component, ref ar2[i]));
				}
				VertexAttachingGroup.AssignVertexAttachingSmoothGroups(ref vag, ar);
			}
			else
			{
				// Without an explicit list only the count is carried over; smoothGroup0 and
				// smoothGroupsExtended stay at their defaults in the new struct.
				vag.numSmoothGroups = vagSourceGroup.numSmoothGroups;
			}

			return vag;
		}

		/// <summary>
		/// By-value overload that forwards to the ref version; the source is a local copy, so the
		/// source caller's struct is only read.
		/// </summary>
		public static void Clone(ref VertexAttachingGroup g, VertexAttachingGroup sourceGroup)
		{
			Clone(ref g, ref sourceGroup);
		}

		/// <summary>
		/// Copies into an existing struct, so any field not written here, such as meshVertexIndex,
		/// keeps whatever g held before.
		/// </summary>
		public static void Clone(ref VertexAttachingGroup g, ref VertexAttachingGroup sourceGroup)
		{
			g.u = sourceGroup.u;
			g.v = sourceGroup.v;

			// The index array is copied element by element, so g and sourceGroup do not share it;
			// when the source list is null, g keeps its previous polysExtended.
			if(sourceGroup.polysExtended != null)
			{
				g.polysExtended = new int[sourceGroup.polysExtended.Length];
				for(int i=0; i<g.polysExtended.Length; i++)
				{
					g.polysExtended[i] = sourceGroup.polysExtended[i];
				}
			}

			g.numSmoothGroups = sourceGroup.numSmoothGroups;
			// With a count of 0, g's old smooth group storage is left in place; only the count
			// marks it as empty.
			switch(g.numSmoothGroups)
			{
				case 0:
					break;
				case 1:
					VertexAttachingSmoothGroup.Clone(ref g.smoothGroup0, ref sourceGroup.smoothGroup0);
					g.smoothGroupsExtended = null;
					break;
				default:
					VertexAttachingSmoothGroup.Clone(ref g.smoothGroup0, ref sourceGroup.smoothGroup0);
					g.smoothGroupsExtended = new VertexAttachingSmoothGroup[sourceGroup.smoothGroupsExtended.Length];
					for(int i=0; i<g.smoothGroupsExtended.Length; i++)
					{
						VertexAttachingSmoothGroup.Clone(ref g.smoothGroupsExtended[i], ref sourceGroup.smoothGroupsExtended[i]);
					}
					break;
			}
		}

		/// <summary>
		/// Turns implicit membership into an explicit list by taking the smooth group's polygon
		/// indexes as this group's polysExtended.
		/// </summary>
		public static void FillPolyArrayListFromSmoothGroup(BaseComponent c, ref VertexSmoothGroup vsg, ref VertexAttachingGroup vag)
		{
			vag.polysExtended = VertexSmoothGroup.GetPolyIndexArray(c, ref vsg);
		}

		/// <summary>
		/// Uses the explicit list when there is one and otherwise falls back to the smooth group's
		/// polygons.
		/// </summary>
		public static BasePolygon[] GetPolyArray(BaseComponent c, ref VertexSmoothGroup vsg, ref VertexAttachingGroup vag)
		{
			if(vag.polysExtended != null)
			{
				return VertexAttachingGroup.GetPolyArray(c, ref vag);
			}
			else
			{
				return VertexSmoothGroup.GetPolyArray(c, ref vsg);
			}
		}

		/// <summary>
		/// Resolves each stored index through c.ar_Polys, so c must be the component the indexes
		/// were built against; a null list gives an empty array.
		/// </summary>
		public static BasePolygon[] GetPolyArray(BaseComponent c, ref VertexAttachingGroup vag)
		{
			if(vag.polysExtended != null)
			{
				BasePolygon[] ret = new BasePolygon[vag.polysExtended.Length];
				for(int i=0; i<vag.polysExtended.Length; i++)
				{
					ret[i] = c.ar_Polys[vag.polysExtended[i]];
				}
				return ret;
			}
			return new BasePolygon[0];
		}

		/// <summary>
		/// Same lookup as GetPolyArray but into an ArrayList the caller may then extend, as the
		/// AddPoly overloads do.
		/// </summary>
		public static ArrayList GetPolyList(BaseComponent c, ref VertexAttachingGroup vag)
		{
			ArrayList ret = new ArrayList();
			if(vag.polysExtended != null)
			{
				for(int i=0; i<vag.polysExtended.Length; i++)
				{
					ret.Add(c.ar_Polys[vag.polysExtended[i]]);
				}
			}
			return ret;
		}

		public static ArrayList GetPolyList(BaseComponent c, ref VertexSmoothGroup vsg, ref VertexAttachingGroup vag)
		{
			if(vag.polysExtended != null)
			{
				ArrayList ret = new ArrayList();
				for(int i=0; i<vag.polysExtended.Length; i++)
				{
					ret.Add(c.ar_Polys[vag.polysExtended[i]]);
				}
				return ret;
			}
			else
			{
				return VertexSmoothGroup.GetPolyList(c, ref vsg);
			}
		}

		/// <summary>
		/// Boxes each index into an ArrayList so RemovePoly can delete by value.
		/// </summary>
		public static ArrayList GetPolyIndexList(ref VertexAttachingGroup vag)
		{
			ArrayList ret = new ArrayList();
			if(vag.polysExtended != null)
			{
				for(int i=0; i<vag.polysExtended.Length; i++)
				{
					ret.Add(vag.polysExtended[i]);
				}
			}
			return ret;
		}

		/// <summary>
		/// Searches only the explicit list by the polygon's polyIndexInArray; a null polygon or
		/// null list gives false.
		/// </summary>
		public static bool ContainsPoly(ref VertexAttachingGroup vag, BasePolygon poly)
		{
			if(poly == null)
				return false;
			return VertexAttachingGroup.ContainsPoly(ref vag, poly.polyIndexInArray);
		}

		public static bool ContainsPoly(ref VertexSmoothGroup vsg, ref VertexAttachingGroup vag, BasePolygon poly)
		{
			if(poly != null)
			{
				if(vag.polysExtended != null)
				{
					return VertexAttachingGroup.ContainsPoly(ref vag, poly.polyIndexInArray);
				}
				else
				{
					return VertexSmoothGroup.ContainsPoly(ref vsg, poly.polyIndexInArray);
				}
			}
			return false;
		}

		/// <summary>
		/// Linear search of the explicit list; when there is none, the answer comes from the smooth
		/// group.
		/// </summary>
		public static bool ContainsPoly(ref VertexSmoothGroup vsg, ref VertexAttachingGroup vag, int poly)
		{
			if(vag.polysExtended != null)
			{
				for(int i=0; i<vag.polysExtended.Length; i++)
				{
					if(poly == vag.polysExtended[i])
					{
						return true;
					}
				}
			}
			else
			{
				return VertexSmoothGroup.ContainsPoly(ref vsg, poly);
			}
			return false;
		}

		public static bool ContainsPoly(ref VertexAttachingGroup vag, int poly)
		{
			if(vag.polysExtended != null)
			{
				for(int i=0; i<vag.polysExtended.Length; i++)
				{
					if(poly == vag.polysExtended[i])
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// A null or empty input sets polysExtended to null, which callers read as having no
		/// explicit list.
		/// </summary>
		public static void AssignPolys(ref VertexAttachingGroup vag, BasePolygon[] polys)
		{
			if(polys == null || polys.Length == 0)
			{
				vag.polysExtended = null;
				return;
			}
			// An existing array of the same length is overwritten in place; since arrays are
			// reference types, any other struct copy that holds the same array sees the new
			// indexes too.
			if(vag.polysExtended == null || vag.polysExtended.Length != polys.Length )
			{
				vag.polysExtended = new int[polys.Length];
			}
			for(int i=0; i<polys.Length; i++)
			{
				vag.polysExtended[i] = polys[i].polyIndexInArray;
			}
		}

		public static void AssignPolys(ref VertexAttachingGroup vag, int[] polys)
		{
			if(polys == null || polys.Length == 0)
			{
				vag.polysExtended = null;
				return;
			}
			if(vag.polysExtended == null || vag.polysExtended.Length != polys.Length )
			{
				vag.polysExtended = new int[polys.Length];
			}
			for(int i=0; i<polys.Length; i++)
			{
				vag.polysExtended[i] = polys[i];
			}
		}

		/// <summary>
		/// Every element must be a BasePolygon, and an empty list ends with polysExtended null
		/// through the array overload.
		/// </summary>
		public static void AssignPolys(ref VertexAttachingGroup vag, ArrayList polys)
		{
			BasePolygon[] ar = new BasePolygon[polys.Count];
			for(int i=0; i<polys.Count; i++)
			{
				ar[i] = (BasePolygon)polys[i];
			}
			VertexAttachingGroup.AssignPolys(ref vag, ar);
		}

		/// <summary>
		/// Appends by resolving the current indexes to polygons through poly.component and
		/// reassigning; duplicates are not checked, so adding a polygon already present stores it
		/// twice.
		/// </summary>
		public static void AddPoly(ref VertexAttachingGroup vag, BasePolygon poly)
		{
			System.Collections.ArrayList ar = GetPolyList(poly.component, ref vag);
			ar.Add(poly);
			AssignPolys(ref vag, ar);
		}

		/// <summary>
		/// Grows the array by one and puts the new index last, with no duplicate check; a null list
		/// becomes a one-element array.
		/// </summary>
		public static void AddPoly(ref VertexAttachingGroup vag, int poly)
		{
			if(vag.polysExtended == null)
			{
				int[] ret = new int[1];
				ret[0] = poly;
				vag.polysExtended = ret;
				return;
			}
			else
			{
				int[] ret = new int[vag.polysExtended.Length + 1];
				for(int i=0; i<vag.polysExtended.Length; i++)
				{
					ret[i] = vag.polysExtended[i];
				}
				ret[ret.Length-1] = poly;

				vag.polysExtended = ret;
			}
		}

		/// <summary>
		/// Same as the single-index overload but adds two indexes in the order given.
		/// </summary>
		public static void AddPoly(ref VertexAttachingGroup vag, int poly1, int poly2)
		{
			if(vag.polysExtended == null)
			{
				int[] ret = new int[2];
				ret[0] = poly1;
				ret[1] = poly2;
				vag.polysExtended = ret;
				return;
			}
			else
			{
				int[] ret = new int[vag.polysExtended.Length + 2];
				for(int i=0; i<vag.polysExtended.Length; i++)
				{
					ret[i] = vag.polysExtended[i];
				}
				ret[ret.Length-2] = poly1;
				ret[ret.Length-1] = poly2;

				vag.polysExtended = ret;
			}
		}

		/// <summary>
		/// The first polygon's component is used to resolve the existing indexes, so all polygons
		/// are expected to belong to the same component; an empty input returns before anything is
		/// read.
		/// </summary>
		public static void AddPolys(ref VertexAttachingGroup vag, BasePolygon[] polysIn)
		{
			if(polysIn.Length == 0)
				return;
			System.Collections.ArrayList ar = GetPolyList(polysIn[0].component, ref vag);
			foreach(BasePolygon poly in polysIn)
			{
				ar.Add(poly);
			}
			AssignPolys(ref vag, ar);
		}

		public static void AddPolys(ref VertexAttachingGroup vag, System.Collections.ArrayList polysIn)
		{
			if(polysIn.Count == 0)
				return;
			System.Collections.ArrayList ar = GetPolyList(((BasePolygon)polysIn[0]).component, ref vag);
			foreach(BasePolygon poly in polysIn)
			{
				ar.Add(poly);
			}
			AssignPolys(ref vag, ar);
		}

		/// <summary>
		/// Works on a boxed index list; if the removal empties it, AssignPolys sets polysExtended
		/// to null.
		/// </summary>
		public static void RemovePoly(ref VertexAttachingGroup vag, BasePolygon poly)
		{
			if(vag.polysExtended == null)
				return;
			System.Collections.ArrayList ar = GetPolyIndexList(ref vag);
			// ArrayList.Remove deletes only the first equal boxed int, so [4, 7, 4] minus 4 gives
			// [7, 4].
			ar.Remove(poly.polyIndexInArray);
			int[] ret = new int[ar.Count];
			for(int i=0; i<ret.Length; i++)
			{
				ret[i] = (int)ar[i];
			}
			AssignPolys(ref vag, ret);
		}

		/// <summary>
		/// Each polygon removes one occurrence of its index; polygons not in the list are ignored.
		/// </summary>
		public static void RemovePolys(ref VertexAttachingGroup vag, System.Collections.ArrayList polysIn)
		{
			if(vag.polysExtended == null)
				return;
			if(polysIn.Count == 0)
				return;
			System.Collections.ArrayList ar = GetPolyIndexList(ref vag);
			foreach(BasePolygon poly in polysIn)
			{
				ar.Remove(poly.polyIndexInArray);
			}
			int[] ret = new int[ar.Count];
			for(int i=0; i<ret.Length; i++)
			{
				ret[i] = (int)ar[i];
			}
			AssignPolys(ref vag, ret);
		}

		/// <summary>
		/// Should only be called from VertexAttachingSmoothGroup.ReplacePoly()
		/// </summary>
		/// <param name="vag"></param>
		/// <param name="polyNew"></param>
		/// <param name="polyOld"></param>
		/// <returns></returns>
		public static bool ReplacePoly_NotToAttachingSmoothLevel(ref VertexAttachingGroup vag, BasePolygon polyNew, BasePolygon polyOld)
		{
			if(vag.polysExtended != null)
			{
				for(int i=0; i<vag.polysExtended.Length; i++)
				{
					if(vag.polysExtended[i] == polyOld.polyIndexInArray)
					{
						vag.polysExtended[i] = polyNew.polyIndexInArray;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces only the first matching index in this group's own list and leaves the smooth
		/// groups alone; returns whether a match was found.
		/// </summary>
		public static bool ReplacePoly_NotToAttachingSmoothLevel(ref VertexAttachingGroup vag, int polyNew, int polyOld)
		{
			if(vag.polysExtended != null)
			{
				for(int i=0; i<vag.polysExtended.Length; i++)
				{
					if(vag.polysExtended[i] == polyOld)
					{
						vag.polysExtended[i] = polyNew;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces the first matching index here and, only if one was found, passes the change
		/// down to the smooth groups.
		/// </summary>
		public static bool ReplacePoly(ref VertexAttachingGroup vag, int polyNew, int polyOld)
		{
			bool ret = false;
			if(vag.polysExtended != null)
			{
				for(int i=0; i<vag.polysExtended.Length; i++)
				{
					if(vag.polysExtended[i] == polyOld)
					{
						vag.polysExtended[i] = polyNew;
						ret = true;
						break;
					}
				}
				if(ret)
				{
					// Stops at the first smooth group that reports a replacement, so at most one
					// smooth group is changed per call.
					for(int j=0;j<vag.numSmoothGroups; j++)
					{
						bool step = false;
						if(j == 0)
						{
							step = VertexAttachingSmoothGroup.ReplacePoly(ref vag.smoothGroup0, polyNew, polyOld);
						}
						else
						{
							step = VertexAttachingSmoothGroup.ReplacePoly(ref vag.smoothGroupsExtended[j-1], polyNew, polyOld);
						}
						if(step)
							break;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Updates the smooth groups first and then this group's list, using the same table for
		/// both.
		/// </summary>
		public static void ReplacePoly(ref VertexAttachingGroup vag, Hashtable oldPoly_newPoly_table)
		{
			if(vag.polysExtended != null)
			{
				for(int j=0; j<vag.numSmoothGroups; j++)
				{
					if(j == 0)
					{
						VertexAttachingSmoothGroup.ReplacePoly(ref vag.smoothGroup0, oldPoly_newPoly_table);
					}
					else
					{
						VertexAttachingSmoothGroup.ReplacePoly(ref vag.smoothGroupsExtended[j-1], oldPoly_newPoly_table);
					}
				}
				for(int i=0; i<vag.polysExtended.Length; i++)
				{
					// Each stored index is a boxed int key; every index must be in the table,
					// because a missing key returns null and the unboxing cast throws.
					vag.polysExtended[i] = (int)oldPoly_newPoly_table[vag.polysExtended[i]];
				}
			}
		}

		/// <summary>
		/// Adds offset to every polygon index here and in each smooth group, so an offset of 10
		/// turns [0, 3] into [10, 13]; nothing changes when polysExtended is null.
		/// </summary>
		public static void OffsetPolyIndex(ref VertexAttachingGroup vag, int offset)
		{
			if(vag.polysExtended != null)
			{
				for(int j=0; j<vag.polysExtended.Length; j++)
				{
					vag.polysExtended[j] += offset;
				}
				for(int j=0;j<vag.numSmoothGroups; j++)
				{
					if(j == 0)
					{
						VertexAttachingSmoothGroup.OffsetPolyIndex(ref vag.smoothGroup0, offset);
					}
					else
					{
						VertexAttachingSmoothGroup.OffsetPolyIndex(ref vag.smoothGroupsExtended[j-1], offset);
					}
				}
			}
		}

		/// <summary>
		/// Result of ComputeTextureTengents: a tangent and bitangent at one vertex, each normalized
		/// after the weighted sum.
		/// </summary>
		public class TextrueTangentInfo
		{
			public SlimDX.Vector3 txTangent;
			public SlimDX.Vector3 txBitangent;

			/// <summary>
			/// Each polygon in the group is split into a fan of triangles (vertex0, vertex k+1,
			/// vertex k+2). Each fan triangle that touches v adds its normalized tangent and
			/// bitangent, weighted by the face angle at v's corner.
			/// </summary>
			public static TextrueTangentInfo ComputeTextureTengents(ref VertexAttachingGroup vag, BaseVertex v)
			{
				BaseComponent c = v.component;
				SlimDX.Vector3 vertexNormal = BaseVertex.GetAverageNormal(v, false);

				TextrueTangentInfo ret = new TextrueTangentInfo();
				ret.txTangent = SlimDX.Vector3.Zero;
				ret.txBitangent = SlimDX.Vector3.Zero;

				// Polygons come from the explicit list or, without one, from the first smooth
				// group of v's smooth-group info.
				int numPolys;
				if(vag.polysExtended != null)
				{
					numPolys = vag.polysExtended.Length;
				}
				else
				{
					numPolys = c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.numPolys;
				}
				for(int i=0; i<numPolys; i++)
				{
					int poly;
					if(vag.polysExtended != null)
					{
						poly = vag.polysExtended[i];
					}
					else
					{
						// The smooth group keeps its first eight polygon indexes in poly0 to poly7
						// and the rest in polysExtended, so entry i >= 8 is polysExtended[i - 8].
						switch(i)
						{
							case 0:
								poly = c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.poly0;
								break;
							case 1:
								poly = c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.poly1;
								break;
							case 2:
								poly = c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.poly2;
								break;
							case 3:
								poly = c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.poly3;
								break;
							case 4:
								poly = c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.poly4;
								break;
							case 5:
								poly = c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.poly5;
								break;
							case 6:
								poly = c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.poly6;
								break;
							case 7:
								poly = c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.poly7;
								break;
							default:
								poly = c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.polysExtended[i-8];
								break;
						}
					}

					FaceAngles fa0, fa1;
					FaceAngles[] fas; //probably not the prefered variable name when dealing with an aray.

					// fa0 and fa1 hold the angles of fan triangles 0 and 1 and fas[k - 2] those of
					// triangle k; angle0, angle1 and angle2 are used as the weights for a
					// triangle's first, second and third corners.
					BasePolygon.ComputeFaceAngles(v.component.ar_Polys[poly], out fa0, out fa1, out fas);

					// Polygon corners follow the same layout: vertex0 to vertex3 inline and corner
					// j >= 4 at vertexsExtended[j - 4]. vert0 is the hub that every fan triangle
					// starts from.
					int numVert = c.ar_PolyVertexInfos[poly].numVertexs_XXX;
					int vert0 = c.ar_PolyVertexInfos[poly].vertex0;
					for(int j=0; j<numVert; j++)
					{
						int vert;
						switch(j)
						{
							case 0:
								vert = c.ar_PolyVertexInfos[poly].vertex0;
								break;
							case 1:
								vert = c.ar_PolyVertexInfos[poly].vertex1;
								break;
							case 2:
								vert = c.ar_PolyVertexInfos[poly].vertex2;
								break;
							case 3:
								vert = c.ar_PolyVertexInfos[poly].vertex3;
								break;
							default:
								vert = c.ar_PolyVertexInfos[poly].vertexsExtended[j-4];
								break;
						}
						if(vert == v.vertexIndexInArray)
						{
							//we have a match! lets compute texture tengents
							//for each triangle that touches this vertex
							if(j == 0)
							{
								// Corner 0 is the hub, so it lies in every fan triangle k = 0 to
								// numVert - 3, and each one is weighted by its angle0.
								int vert1;
								int vert2;
								for(int k=0; k<numVert-2; k++)
								{
									switch(k+1)
									{
										case 0:
											vert1 = c.ar_PolyVertexInfos[poly].vertex0;
											break;
										case 1:
											vert1 = c.ar_PolyVertexInfos[poly].vertex1;
											break;
										case 2:
											vert1 = c.ar_PolyVertexInfos[poly].vertex2;
											break;
										case 3:
											vert1 = c.ar_PolyVertexInfos[poly].vertex3;
											break;
										default:
											vert1 = c.ar_PolyVertexInfos[poly].vertexsExtended[k+1-4];
											break;
									}
									switch(k+2)
									{
										case 0:
											vert2 = c.ar_PolyVertexInfos[poly].vertex0;
											break;
										case 1:
											vert2 = c.ar_PolyVertexInfos[poly].vertex1;
											break;
										case 2:
											vert2 = c.ar_PolyVertexInfos[poly].vertex2;
											break;
										case 3:
											vert2 = c.ar_PolyVertexInfos[poly].vertex3;
											break;
										default:
											vert2 = c.ar_PolyVertexInfos[poly].vertexsExtended[k+2-4];
											break;
									}

									SlimDX.Vector3 tangent;
									SlimDX.Vector3 bitangent;
									ComputeTextureTangent(c, poly, vertexNormal, vert0, vert1, vert2, out tangent, out bitangent);

									float angleMult;
									switch(k)
									{
										case 0:
											angleMult = fa0.angle0;
											break;
										case 1:
											angleMult = fa1.angle0;
											break;
										default:
											angleMult = fas[k-2].angle0;
											break;
									}
									ret.txTangent += My3DUtil.NormalizeVector3(tangent) * angleMult;
									ret.txBitangent += My3DUtil.NormalizeVector3(bitangent) * angleMult;
								}
							}
							else if(j == 1)
							{
								// Corner 1 lies only in triangle 0 (vertex0, vertex1, vertex2), as
								// its second corner, so fa0.angle1 is the weight.
								int vert1 = c.ar_PolyVertexInfos[poly].vertex1;
								int vert2 = c.ar_PolyVertexInfos[poly].vertex2;
								SlimDX.Vector3 tangent;
								SlimDX.Vector3 bitangent;
								ComputeTextureTangent(c, poly, vertexNormal, vert0, vert1, vert2, out tangent, out bitangent);

								float angleMult;
								angleMult = fa0.angle1;
								ret.txTangent += My3DUtil.NormalizeVector3(tangent) * angleMult;
								ret.txBitangent += My3DUtil.NormalizeVector3(bitangent) * angleMult;
							}
							else if(j == numVert-1)
							{
								// The last corner lies only in the last triangle, numVert - 3, as
								// its third corner; for a quad that is triangle 1 (vertex0,
								// vertex2, vertex3) weighted by fa1.angle2.
								int vert1;
								int vert2;
								switch(numVert-2)
								{
									case 0:
										vert1 = c.ar_PolyVertexInfos[poly].vertex0;
										break;
									case 1:
										vert1 = c.ar_PolyVertexInfos[poly].vertex1;
										break;
									case 2:
										vert1 = c.ar_PolyVertexInfos[poly].vertex2;
										break;
									case 3:
										vert1 = c.ar_PolyVertexInfos[poly].vertex3;
										break;
									default:
										vert1 = c.ar_PolyVertexInfos[poly].vertexsExtended[numVert-2-4];
										break;
								}
								switch(numVert-1)
								{
									case 0:
										vert2 = c.ar_PolyVertexInfos[poly].vertex0;
										break;
									case 1:
										vert2 = c.ar_PolyVertexInfos[poly].vertex1;
										break;
									case 2:
										vert2 = c.ar_PolyVertexInfos[poly].vertex2;
										break;
									case 3:
										vert2 = c.ar_PolyVertexInfos[poly].vertex3;
										break;
									default:
										vert2 = c.ar_PolyVertexInfos[poly].vertexsExtended[numVert-1-4];
										break;
								}
								SlimDX.Vector3 tangent;
								SlimDX.Vector3 bitangent;
								ComputeTextureTangent(c, poly, vertexNormal, vert0, vert1, vert2, out tangent, out bitangent);

								float angleMult;
								// numVertexs_XXX - 3 is the index of the last fan triangle, so 0
								// selects fa0, 1 selects fa1, and higher values select fas[index -
								// 2].
								switch(c.ar_PolyVertexInfos[poly].numVertexs_XXX-3)
								{
									case 0:
										angleMult = fa0.angle2;
										break;
									case 1:
										angleMult = fa1.angle2;
										break;
									default:
										angleMult = fas[c.ar_PolyVertexInfos[poly].numVertexs_XXX-3-2].angle2;
										break;
								}
								ret.txTangent += My3DUtil.NormalizeVector3(tangent) * angleMult;
								ret.txBitangent += My3DUtil.NormalizeVector3(bitangent) * angleMult;
							}
							else
							{
								// A middle corner j lies in two triangles: triangle j - 2 as its
								// third corner and triangle j - 1 as its second. For a quad with j
								// = 2 these are (vertex0, vertex1, vertex2) with fa0.angle2 and
								// (vertex0, vertex2, vertex3) with fa1.angle1.
								int vert1;
								int vert2;
								
								switch(j-1)
								{
									case 0:
										vert1 = c.ar_PolyVertexInfos[poly].vertex0;
										break;
									case 1:
										vert1 = c.ar_PolyVertexInfos[poly].vertex1;
										break;
									case 2:
										vert1 = c.ar_PolyVertexInfos[poly].vertex2;
										break;
									case 3:
										vert1 = c.ar_PolyVertexInfos[poly].vertex3;
										break;
									default:
										vert1 = c.ar_PolyVertexInfos[poly].vertexsExtended[j-1-4];
										break;
								}
								switch(j)
								{
									case 0:
										vert2 = c.ar_PolyVertexInfos[poly].vertex0;
										break;
									case 1:
										vert2 = c.ar_PolyVertexInfos[poly].vertex1;
										break;
									case 2:
										vert2 = c.ar_PolyVertexInfos[poly].vertex2;
										break;
									case 3:
										vert2 = c.ar_PolyVertexInfos[poly].vertex3;
										break;
									default:
										vert2 = c.ar_PolyVertexInfos[poly].vertexsExtended[j-4];
										break;
								}

								SlimDX.Vector3 tangent;
								SlimDX.Vector3 bitangent;
								ComputeTextureTangent(c, poly, vertexNormal, vert0, vert1, vert2, out tangent, out bitangent);

								float angleMult;
								switch(j-2)
								{
									case 0:
										angleMult = fa0.angle2;
										break;
									case 1:
										angleMult = fa1.angle2;
										break;
									default:
										angleMult = fas[j-2-2].angle2;
										break;
								}
								ret.txTangent += My3DUtil.NormalizeVector3(tangent) * angleMult;
								ret.txBitangent += My3DUtil.NormalizeVector3(bitangent) * angleMult;

								// The vert1 and vert2 variables are reused for the second
								// triangle, j - 1, whose far corners are vertex j and vertex j +
								// 1.
								switch(j)
								{
									case 0:
										vert1 = c.ar_PolyVertexInfos[poly].vertex0;
										break;
									case 1:
										vert1 = c.ar_PolyVertexInfos[poly].vertex1;
										break;
									case 2:
										vert1 = c.ar_PolyVertexInfos[poly].vertex2;
										break;
									case 3:
										vert1 = c.ar_PolyVertexInfos[poly].vertex3;
										break;
									default:
										vert1 = c.ar_PolyVertexInfos[poly].vertexsExtended[j-4];
										break;
								}
								switch(j+1)
								{
									case 0:
										vert2 = c.ar_PolyVertexInfos[poly].vertex0;
										break;
									case 1:
										vert2 = c.ar_PolyVertexInfos[poly].vertex1;
										break;
									case 2:
										vert2 = c.ar_PolyVertexInfos[poly].vertex2;
										break;
									case 3:
										vert2 = c.ar_PolyVertexInfos[poly].vertex3;
										break;
									default:
										vert2 = c.ar_PolyVertexInfos[poly].vertexsExtended[j+1-4];
										break;
								}

								ComputeTextureTangent(c, poly, vertexNormal, vert0, vert1, vert2, out tangent, out bitangent);

								switch(j-1)
								{
									case 0:
										angleMult = fa0.angle1;
										break;
									case 1:
										angleMult = fa1.angle1;
										break;
									default:
										angleMult = fas[j-1-2].angle1;
										break;
								}
								ret.txTangent += My3DUtil.NormalizeVector3(tangent) * angleMult;
								ret.txBitangent += My3DUtil.NormalizeVector3(bitangent) * angleMult;
							}
							// Only the first corner that matches v is used in each polygon.
							break;
						}
					}
				}

				// The sums are normalized once at the end, so the angle weights set only the
				// direction, not the length.
				ret.txTangent = My3DUtil.NormalizeVector3(ret.txTangent);
				ret.txBitangent = My3DUtil.NormalizeVector3(ret.txBitangent);

				return ret;
			}

			/// <summary>
			/// The three parameters are the triangle's corners in fan order; callers pass the
			/// polygon's vertex0 first. UVs for a corner come from that corner's attaching groups
			/// and default to 0 when no group there covers poly.
			/// </summary>
			private static void ComputeTextureTangent(BaseComponent c, int poly, SlimDX.Vector3 vertexNormal, int vert1, int vert2, int vert3, out SlimDX.Vector3 tangent, out SlimDX.Vector3 bitangent)
			{
				tangent = SlimDX.Vector3.Zero;
				bitangent = SlimDX.Vector3.Zero;

				float[] u = new float[3];
				float[] v1 = new float[3];
				for(int k=0; k<3; k++)
				{
					int vert;
					switch(k)
					{
						case 0:
							vert = vert1;
							break;
						case 1:
							vert = vert2;
							break;
						default:
							vert = vert3;
							break;
					}

					// The first of the vertex's attaching groups that covers poly supplies the UV,
					// so group order decides which UV a seam vertex uses.
					VertexAttachingGroup[] vags = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref c.ar_VertexAttachingGroupInfos[vert]);

					for(int l=0; l<vags.Length; l++)
					{
						// An explicit group matches when its own list holds poly; a group without
						// a list matches when the vertex's first smooth group holds poly.
						if(vags[l].polysExtended != null)
						{
							//for explicitly attached uv seams
							if(VertexAttachingGroup.ContainsPoly(ref vags[l], poly))
							{
								u[k] = vags[l].u;
								v1[k] = vags[l].v;
								break;
							}
						}
						else
						{
							//for smoothgroup deduced uv seams
							if(VertexSmoothGroup.ContainsPoly(ref c.ar_VertexSmoothGroupInfos[vert].smoothGroup0, poly))
							{
								u[k] = vags[l].u;
								v1[k] = vags[l].v;
								break;
							}
						}
					}
				}

				// Positions and the gathered UVs go into My3DUtil.ComputeTextureTangent; u[k] and
				// v1[k] belong to corner k in parameter order.
				My3DUtil.ComputeTextureTangent(c.ar_VertexGeometryInfos[vert1].vPos_XXX, c.ar_VertexGeometryInfos[vert2].vPos_XXX, c.ar_VertexGeometryInfos[vert3].vPos_XXX, u[0], u[1], u[2], v1[0], v1[1], v1[2], out tangent, out bitangent);

				//so we can see what the texture tangent looks like at the vertex, we adjust it to be roughly perpendicular
				tangent = tangent - (SlimDX.Vector3.Dot(tangent, vertexNormal) * vertexNormal);
				// Subtracting the projection onto vertexNormal removes the component along the
				// normal, which leaves the vector perpendicular to it when the normal has unit
				// length.
				bitangent = bitangent - (SlimDX.Vector3.Dot(bitangent, vertexNormal) * vertexNormal);
			}
		}
	}
}
