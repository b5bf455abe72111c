/*
 * Stores one vertex's list of attaching groups in a struct that keeps the first group inline in
 * attachingGroup0 and the rest in attachingGroupsExtended, so logical index k maps to
 * attachingGroup0 when k is 0 and to attachingGroupsExtended[k-1] otherwise. Every method is
 * static and takes the struct by ref, so its changes land in the caller's storage. The add and
 * tidy methods flatten the groups into one array or list, change that, and pass it back to
 * AssignAttachingGroups, which rebuilds the split layout. The per-group methods walk k from 0 to
 * numAttachingGroups-1 and delegate to VertexAttachingGroup.
 */
using System;
using SlimDX;
using System.Collections;

namespace LanlaNor
{
	/// <summary>
	/// Summary description for VertexAttachingGroup.
	/// </summary>
	/// 
	public struct VertexAttachingGroupInfo
	{
		/// <summary>
		/// Number of valid groups; with a count of two or more, the default branches below expect
		/// attachingGroupsExtended to be non-null and to hold count-1 entries, which the assign
		/// methods produce.
		/// </summary>
		public short numAttachingGroups;
		public VertexAttachingGroup attachingGroup0;
		public VertexAttachingGroup[] attachingGroupsExtended;


		/// <summary>
		/// Replaces an infinite or NaN u or v with 0 in each of the first numAttachingGroups
		/// groups; finite values are kept.
		/// </summary>
		public static void CheckUVValueValidity(ref VertexAttachingGroupInfo vagInfo)
			{
			for(int k=0;k<vagInfo.numAttachingGroups;k++)
				{
				if(k==0)
					CheckUVValueValidity(ref vagInfo.attachingGroup0);
				else
					CheckUVValueValidity(ref vagInfo.attachingGroupsExtended[k-1]);
				}
			}

		/// <summary>
		/// Each coordinate is checked on its own, so u=NaN, v=0.5 becomes u=0, v=0.5.
		/// </summary>
		static void CheckUVValueValidity(ref VertexAttachingGroup vag)
			{
			if(float.IsInfinity(vag.u) || float.IsNaN(vag.u))
				vag.u=0.0f;
			if(float.IsInfinity(vag.v) || float.IsNaN(vag.v))
				vag.v=0.0f;
			}


		/// <summary>
		/// Copies the count and each group through VertexAttachingGroup.Clone; for two or more
		/// groups a new extended array sized like the source's is allocated, so the two structs do
		/// not share that array.
		/// </summary>
		public static void Clone(ref VertexAttachingGroupInfo vagInfo,ref VertexAttachingGroupInfo vagInfoSource)
			{

			vagInfo.numAttachingGroups=vagInfoSource.numAttachingGroups;

			switch (vagInfo.numAttachingGroups) 
				{
				case 0:
					break;
				case 1:
					VertexAttachingGroup.Clone(ref vagInfo.attachingGroup0,ref vagInfoSource.attachingGroup0);
					break;
				default:
					VertexAttachingGroup.Clone(ref vagInfo.attachingGroup0,ref vagInfoSource.attachingGroup0);
					vagInfo.attachingGroupsExtended=new VertexAttachingGroup[vagInfoSource.attachingGroupsExtended.Length];
					for(int j=0;j<vagInfo.attachingGroupsExtended.Length;j++)
						VertexAttachingGroup.Clone(ref vagInfo.attachingGroupsExtended[j],ref vagInfoSource.attachingGroupsExtended[j]);
				break;
				}

			}

		/// <summary>
		/// Makes vagInfo hold exactly the given group, dropping any extended groups.
		/// </summary>
		public static void AssignAttachingGroup(ref VertexAttachingGroupInfo vagInfo, ref VertexAttachingGroup vag)
			{
			vagInfo.numAttachingGroups=1;
			VertexAttachingGroup.Clone(ref vagInfo.attachingGroup0,ref vag);
			vagInfo.attachingGroupsExtended=null;
			}

		public static void AssignAttachingGroups(ref VertexAttachingGroupInfo vagInfo, ArrayList ar)
			{
			// The count is narrowed to short, so the list must hold at most short.MaxValue
			// entries. Element 0 goes to attachingGroup0 and the rest to a new extended array;
			// four elements give attachingGroup0=ar[0] and an extended array of three holding
			// ar[1], ar[2], ar[3].
			vagInfo.numAttachingGroups=(short)ar.Count;
			switch (vagInfo.numAttachingGroups) 
				{
				case 0:
					vagInfo.attachingGroupsExtended=null;
					break;
				case 1:
					// Each item is cast, so every ArrayList entry must be a VertexAttachingGroup
					// or the cast throws InvalidCastException.
					VertexAttachingGroup.Clone(ref vagInfo.attachingGroup0,(VertexAttachingGroup)ar[0]);
					vagInfo.attachingGroupsExtended=null;
					break;
				default:
					VertexAttachingGroup.Clone(ref vagInfo.attachingGroup0,(VertexAttachingGroup)ar[0]);
					vagInfo.attachingGroupsExtended=new VertexAttachingGroup[ar.Count-1];
					for(int j=0;j<vagInfo.attachingGroupsExtended.Length;j++)
						VertexAttachingGroup.Clone(ref vagInfo.attachingGroupsExtended[j],(VertexAttachingGroup)ar[j+1]);
					break;
				}
			}

		/// <summary>
		/// Same split as the ArrayList overload, taking elements by ref from the array.
		/// </summary>
		public static void AssignAttachingGroups(ref VertexAttachingGroupInfo vagInfo, VertexAttachingGroup[] ar)
			{
			vagInfo.numAttachingGroups=(short)ar.Length;
			switch (vagInfo.numAttachingGroups) 
				{
				case 0:
					vagInfo.attachingGroupsExtended=null;
					break;
				case 1:
					VertexAttachingGroup.Clone(ref vagInfo.attachingGroup0,ref ar[0]);
					vagInfo.attachingGroupsExtended=null;
					break;
				default:
					VertexAttachingGroup.Clone(ref vagInfo.attachingGroup0,ref ar[0]);
					vagInfo.attachingGroupsExtended=new VertexAttachingGroup[ar.Length-1];
					for(int j=0;j<vagInfo.attachingGroupsExtended.Length;j++)
						VertexAttachingGroup.Clone(ref vagInfo.attachingGroupsExtended[j],ref ar[j+1]);
				break;
				}
			}

		/// <summary>
		/// Flat copy of exactly numAttachingGroups entries, with no spare slots.
		/// </summary>
		public static VertexAttachingGroup[] GetVertexAttachingGroupArray(ref VertexAttachingGroupInfo vagInfo)
			{
			return ConstructVertexAttachingGroupArray(ref vagInfo, 0);
			}

		/// <summary>
		/// Flattens the groups into a new array with extendedLength spare trailing slots left at
		/// their default value for the caller to fill; three groups and extendedLength 2 give five
		/// entries, indexes 0 to 2 filled and 3 to 4 empty.
		/// </summary>
		public static VertexAttachingGroup[] ConstructVertexAttachingGroupArray(ref VertexAttachingGroupInfo vagInfo, int extendedLength)
			{
			VertexAttachingGroup[] laSmoothGroups=new VertexAttachingGroup[(int)vagInfo.numAttachingGroups+extendedLength];
			switch (vagInfo.numAttachingGroups) 
				{
				case 0:
					break;
				case 1:
					VertexAttachingGroup.Clone(ref laSmoothGroups[0],ref vagInfo.attachingGroup0);
					break;
				default:
					VertexAttachingGroup.Clone(ref laSmoothGroups[0],ref vagInfo.attachingGroup0);
					for(int j=0;j<vagInfo.attachingGroupsExtended.Length;j++)
						VertexAttachingGroup.Clone(ref laSmoothGroups[j+1],ref vagInfo.attachingGroupsExtended[j]);
					break;
				}
			return laSmoothGroups;
			}

		public static void AddAttachingGroup(ref VertexAttachingGroupInfo vagInfo, ref VertexAttachingGroup vag)
			{
			// One spare slot is reserved and filled with vag, then the whole array is reassigned,
			// so the count grows by one and vag becomes the last group.
			VertexAttachingGroup[] vags=ConstructVertexAttachingGroupArray(ref vagInfo, 1);
			vags[vags.Length-1]=vag;
			AssignAttachingGroups(ref vagInfo,vags);
			}

		public static void AddAttachingGroups(ref VertexAttachingGroupInfo vagInfo, ArrayList vagsIn)
			{
			// vagInfo.numAttachingGroups still holds the old count inside the loop because
			// AssignAttachingGroups runs only afterwards, so new items land right after the
			// existing ones; two existing groups and three new ones fill slots 2, 3 and 4.
			VertexAttachingGroup[] vags=ConstructVertexAttachingGroupArray(ref vagInfo, vagsIn.Count);
			for(int i=0;i<vagsIn.Count;i++)
				vags[vagInfo.numAttachingGroups+i]=(VertexAttachingGroup)vagsIn[i];
			AssignAttachingGroups(ref vagInfo,vags);
			}

		public static void AddAttachingGroups(ref VertexAttachingGroupInfo vagInfo,VertexAttachingGroup[] vagsIn)
			{
			// Array overload of the same append.
			VertexAttachingGroup[] vags=ConstructVertexAttachingGroupArray(ref vagInfo, vagsIn.Length);
			for(int i=0;i<vagsIn.Length;i++)
				vags[vagInfo.numAttachingGroups+i]=vagsIn[i];
			AssignAttachingGroups(ref vagInfo,vags);
			}

		
		/// <summary>
		/// Only the groups' polygon lists are changed here; the count stays, and
		/// TidyUpAttachingGroupArray is what drops groups left without polygons.
		/// </summary>
		public static void RemoveAttachingGroupPolys(ref VertexAttachingGroupInfo vagInfo, ArrayList polysIn)
			{
			for(int k=0;k<vagInfo.numAttachingGroups;k++)
				{
				if(k==0)
					VertexAttachingGroup.RemovePolys(ref vagInfo.attachingGroup0, polysIn);
				else
					VertexAttachingGroup.RemovePolys(ref vagInfo.attachingGroupsExtended[k-1], polysIn);
				}
			}

		/// <summary>
		/// Removes every group whose polysExtended is null or empty and keeps the others in order.
		/// A first pass only detects whether such a group exists, so the struct is rebuilt only
		/// when something must go; groups A, B, C with B empty become count 2, attachingGroup0=A,
		/// extended=[C]. Emptiness is judged by polysExtended alone.
		/// </summary>
		public static void TidyUpAttachingGroupArray(ref VertexAttachingGroupInfo vagInfo)
			{
			
			bool bDeleteSome=false;
			switch (vagInfo.numAttachingGroups) 
				{
				case 0:
					break;
				case 1:
					if(vagInfo.attachingGroup0.polysExtended==null || vagInfo.attachingGroup0.polysExtended.Length==0)
						bDeleteSome=true;
					break;
				default:
					if(vagInfo.attachingGroup0.polysExtended==null || vagInfo.attachingGroup0.polysExtended.Length==0)
						bDeleteSome=true;
					else
						{
						for(int j=0;j<vagInfo.attachingGroupsExtended.Length;j++)
							{
							if(vagInfo.attachingGroupsExtended[j].polysExtended==null || vagInfo.attachingGroupsExtended[j].polysExtended.Length==0)
								{
								bDeleteSome=true;
								break;
								}
							}
						}
				break;
				}

			if(bDeleteSome)
				{
				VertexAttachingGroup[] vags=GetVertexAttachingGroupArray(ref vagInfo);
				ArrayList vags1=new ArrayList();

				switch (vagInfo.numAttachingGroups) 
					{
					case 0:
						break;
					case 1:
						if(vagInfo.attachingGroup0.polysExtended!=null && vagInfo.attachingGroup0.polysExtended.Length!=0)
							vags1.Add(vagInfo.attachingGroup0);
						break;
					default:
						if(vagInfo.attachingGroup0.polysExtended!=null && vagInfo.attachingGroup0.polysExtended.Length!=0)
							vags1.Add(vagInfo.attachingGroup0);
						for(int j=0;j<vagInfo.attachingGroupsExtended.Length;j++)
							{
							if(vagInfo.attachingGroupsExtended[j].polysExtended!=null && vagInfo.attachingGroupsExtended[j].polysExtended.Length!=0)
								vags1.Add(vagInfo.attachingGroupsExtended[j]);
							}
					break;
					}
				// If every group was dropped the list is empty, giving a count of 0 and a null
				// extended array.
				AssignAttachingGroups(ref vagInfo,vags1);
				}

			}


		/// <summary>
		/// Resets to no groups, also replacing attachingGroup0 with a fresh default value.
		/// </summary>
		public static void ClearAttachingGroups(ref VertexAttachingGroupInfo vagInfo)
			{
			vagInfo.numAttachingGroups=0;
			vagInfo.attachingGroup0=new VertexAttachingGroup();
			vagInfo.attachingGroupsExtended=null;
			}


		/// <summary>
		/// Gives all current groups the same u and v; entries past the count are untouched.
		/// </summary>
		public static void SetUVValue(ref VertexAttachingGroupInfo vagInfo, float u, float v)
			{
			for(int k=0;k<vagInfo.numAttachingGroups;k++)
				{
				if(k==0)
					{
					vagInfo.attachingGroup0.u=u;
					vagInfo.attachingGroup0.v=v;
					}
				else
					{
					vagInfo.attachingGroupsExtended[k-1].u=u;
					vagInfo.attachingGroupsExtended[k-1].v=v;
					}
				}
			}


		/// <summary>
		/// polyIndexMap is passed unchanged to each group's RemapPolyIndex.
		/// </summary>
		public static void RemapPolyIndex(ref VertexAttachingGroupInfo vagInfo, int[] polyIndexMap)
			{
			for(int k=0;k<vagInfo.numAttachingGroups;k++)
				{
				if(k==0)
					VertexAttachingGroup.RemapPolyIndex(ref vagInfo.attachingGroup0, polyIndexMap);
				else
					VertexAttachingGroup.RemapPolyIndex(ref vagInfo.attachingGroupsExtended[k-1], polyIndexMap);
				}


			}

		/// <summary>
		/// Returns the groups in logical order 0 to count-1 as a new ArrayList, the same form
		/// AssignAttachingGroups accepts.
		/// </summary>
		public static ArrayList GetAttachingGroups(ref VertexAttachingGroupInfo vagInfo)
			{
			ArrayList ar=new ArrayList();

			for(int k=0;k<vagInfo.numAttachingGroups;k++)
				{
				if(k==0)
					ar.Add(vagInfo.attachingGroup0);
				else
					ar.Add(vagInfo.attachingGroupsExtended[k-1]);
				}

			return ar;

			}

		}
}
