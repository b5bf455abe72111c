/*
 * Keeps a per-vertex record of smooth group membership and normals, plus flags and a normals-array
 * position, apart from the component's ar_VertexSmoothGroupInfos entry it was built from.
 * CreateVertexSmoothGroupInfoRecord takes the vertex's current smooth groups, refreshes their
 * polygon lists with RecordPolygonSmoothGroupInfo, and takes each group's normal from a source
 * record, attaching the result to the vertex only when every group found one. ReverseNormal flips
 * the stored normals and Clone copies a record with its own extended smooth group array.
 */
using System;
using SlimDX;
using System.Collections;

namespace LanlaNor
{
	/// <summary>
	/// Summary description for VertexSmoothGroupInfoRecord.
	/// </summary>
	public class VertexSmoothGroupInfoRecord
	{
		public bool smoothGroupModified=false;
		public int selectionState=-1;
		public bool normalChanged=false;
		public int posInNormalsArray;

		public LanlaNor.VertexSmoothGroupInfo vertexSmoothGroupInfo;
		/// <summary>
		/// Not copied by Clone, so a clone starts with this null.
		/// </summary>
		public Vector3[] transformedNormals;

		/// <summary>
		/// Negates the normal of each of the first numSmoothGroups groups in place, so calling it
		/// twice restores the original normals; a null record is ignored.
		/// </summary>
		public static void ReverseNormal(VertexSmoothGroupInfoRecord r)
			{

			if(r!=null)
				{
				for(int i=0;i<r.vertexSmoothGroupInfo.numSmoothGroups;i++)
					{
					if(i==0)
						r.vertexSmoothGroupInfo.smoothGroup0.normal=-(r.vertexSmoothGroupInfo.smoothGroup0.normal);
					else
						r.vertexSmoothGroupInfo.smoothGroupsExtended[i-1].normal=-(r.vertexSmoothGroupInfo.smoothGroupsExtended[i-1].normal);
					}
				}
			}
		/// <summary>
		/// Copies polygon membership (numPolys, poly0 to poly7 and a fresh copy of polysExtended)
		/// for every group of the component's vertex entry into vr, leaving vr's normals as they
		/// are. It returns false and changes nothing when vr is null or its group count differs
		/// from the component's, because then the groups cannot be matched one to one. vr's
		/// extended array must already hold numSmoothGroups-1 entries.
		/// </summary>
		public static bool RecordPolygonSmoothGroupInfo(BaseComponent c, int vertexIndexInArray, VertexSmoothGroupInfoRecord vr)
			{

			if(vr!=null && vr.vertexSmoothGroupInfo.numSmoothGroups==c.ar_VertexSmoothGroupInfos[vertexIndexInArray].numSmoothGroups)
				{
				for(int j=0;j<vr.vertexSmoothGroupInfo.numSmoothGroups;j++)
					{
				

					if(j==0)
						{
						vr.vertexSmoothGroupInfo.smoothGroup0.numPolys=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroup0.numPolys;
						vr.vertexSmoothGroupInfo.smoothGroup0.poly0=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroup0.poly0;
						vr.vertexSmoothGroupInfo.smoothGroup0.poly1=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroup0.poly1;
						vr.vertexSmoothGroupInfo.smoothGroup0.poly2=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroup0.poly2;
						vr.vertexSmoothGroupInfo.smoothGroup0.poly3=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroup0.poly3;
						vr.vertexSmoothGroupInfo.smoothGroup0.poly4=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroup0.poly4;
						vr.vertexSmoothGroupInfo.smoothGroup0.poly5=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroup0.poly5;
						vr.vertexSmoothGroupInfo.smoothGroup0.poly6=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroup0.poly6;
						vr.vertexSmoothGroupInfo.smoothGroup0.poly7=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroup0.poly7;
						// When the component's polysExtended is null, vr keeps whatever
						// polysExtended it had.
						if(c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroup0.polysExtended!=null)
							{
							vr.vertexSmoothGroupInfo.smoothGroup0.polysExtended=new int[c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroup0.polysExtended.Length];
							for(int k=0;k<vr.vertexSmoothGroupInfo.smoothGroup0.polysExtended.Length;k++)
								vr.vertexSmoothGroupInfo.smoothGroup0.polysExtended[k]=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroup0.polysExtended[k];
							}
						}
					else
						{
						vr.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].numPolys=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroupsExtended[j-1].numPolys;
						vr.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].poly0=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroupsExtended[j-1].poly0;
						vr.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].poly1=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroupsExtended[j-1].poly1;
						vr.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].poly2=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroupsExtended[j-1].poly2;
						vr.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].poly3=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroupsExtended[j-1].poly3;
						vr.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].poly4=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroupsExtended[j-1].poly4;
						vr.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].poly5=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroupsExtended[j-1].poly5;
						vr.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].poly6=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroupsExtended[j-1].poly6;
						vr.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].poly7=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroupsExtended[j-1].poly7;
						if(c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroupsExtended[j-1].polysExtended!=null)
							{
							vr.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].polysExtended=new int[c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroupsExtended[j-1].polysExtended.Length];
							for(int k=0;k<vr.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].polysExtended.Length;k++)
								vr.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].polysExtended[k]=c.ar_VertexSmoothGroupInfos[vertexIndexInArray].smoothGroupsExtended[j-1].polysExtended[k];
							}
						}
					}
				return true;
				}

			return false;
			}


		/// <summary>
		/// This function constructs a new VertexSmoothGroupInfoRecord for a specified vertex. Each smooth group
		/// of the new record takes its normal from the source record's smooth group that contains all of its polygons.
		/// </summary>
		/// <param name="v">BaseVertex instance which is currently in the edit mode</param>
		/// <param name="rSource">Existing default VertexSmoothGroupInfoRecord instance (carrying correct normals)</param>
		/// <returns>true if a normal was found for every smooth group and the record was assigned to the vertex</returns>
		public static bool CreateVertexSmoothGroupInfoRecord(BaseVertex v, VertexSmoothGroupInfoRecord rSource)
			{

			VertexSmoothGroupInfoRecord r=new VertexSmoothGroupInfoRecord();
		
			r.vertexSmoothGroupInfo=v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray];
			// A new extended array is allocated so the record's extended groups are written into
			// an array of its own instead of the component's.
			if(v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended!=null)
				r.vertexSmoothGroupInfo.smoothGroupsExtended=new VertexSmoothGroup[v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended.Length];
			// The counts were just taken from the same entry, so the membership copy goes ahead;
			// its return value is not needed.
			RecordPolygonSmoothGroupInfo(v.component,v.vertexIndexInArray,r);

			for(int j=0;j<r.vertexSmoothGroupInfo.numSmoothGroups;j++)
				{
				ArrayList polyList=new ArrayList();
				if(j==0)
					VertexSmoothGroup.FillPolyList(v.component,ref r.vertexSmoothGroupInfo.smoothGroup0,polyList);
				else
					VertexSmoothGroup.FillPolyList(v.component,ref r.vertexSmoothGroupInfo.smoothGroupsExtended[j-1],polyList);

				Vector3 normal=new Vector3();
				bool normalFound=false;
				// The first source group, in index order, that contains every polygon of group j
				// supplies the normal; an empty polyList matches the first source group.
				for(int k=0;k<rSource.vertexSmoothGroupInfo.numSmoothGroups;k++)
					{
					ArrayList polyListInner=new ArrayList();
					if(k==0)
						VertexSmoothGroup.FillPolyList(v.component,ref rSource.vertexSmoothGroupInfo.smoothGroup0,polyListInner);
					else
						VertexSmoothGroup.FillPolyList(v.component,ref rSource.vertexSmoothGroupInfo.smoothGroupsExtended[k-1],polyListInner);

					// A source group can contain all of this group's polygons only if it has at
					// least as many, so smaller ones are skipped before the Contains scan; a group
					// with P1, P2 skips a source group {P1} and matches {P1, P2, P3}, taking that
					// group's normal.
					if(polyList.Count<=polyListInner.Count)
						{
						bool all=true;
						foreach(BasePolygon bp in polyList)
							{

							if(!polyListInner.Contains(bp))
								{
								all=false;
								break;
								}
							}

						if(all)
							{
							normalFound=true;
							if(k==0)
								normal=rSource.vertexSmoothGroupInfo.smoothGroup0.normal;
							else
								normal=rSource.vertexSmoothGroupInfo.smoothGroupsExtended[k-1].normal;
							}
						}

					if(normalFound)
						break;
					}

				// A single group without a matching source group aborts the whole call and v keeps
				// its previous record; a source record with no groups therefore fails unless the
				// new record has no groups either.
				if(!normalFound)
					return false;

				if(j==0)
					r.vertexSmoothGroupInfo.smoothGroup0.normal=normal;
				else
					r.vertexSmoothGroupInfo.smoothGroupsExtended[j-1].normal=normal;
				}
			// The record replaces v's only after a normal was found for every group.
			v.vertexSmoothGroupInfoRecord=r;
			return true;
			}


		public VertexSmoothGroupInfoRecord()
			{
			}
		/// <summary>
		/// Copies the flags, position and smooth group info, then gives the copy its own extended
		/// smooth group array filled element by element, so replacing entries in one record's
		/// extended array does not affect the other.
		/// </summary>
		public VertexSmoothGroupInfoRecord Clone()
			{

			VertexSmoothGroupInfoRecord r=new VertexSmoothGroupInfoRecord();
			r.smoothGroupModified=this.smoothGroupModified;
			r.normalChanged=this.normalChanged;
			r.selectionState=this.selectionState;
			r.posInNormalsArray=this.posInNormalsArray;

			r.vertexSmoothGroupInfo=this.vertexSmoothGroupInfo;

			if(this.vertexSmoothGroupInfo.smoothGroupsExtended!=null)
				{
				r.vertexSmoothGroupInfo.smoothGroupsExtended=new LanlaNor.VertexSmoothGroup[this.vertexSmoothGroupInfo.smoothGroupsExtended.Length];
				for(int i=0;i<this.vertexSmoothGroupInfo.smoothGroupsExtended.Length;i++)
					r.vertexSmoothGroupInfo.smoothGroupsExtended[i]=this.vertexSmoothGroupInfo.smoothGroupsExtended[i];
				}
			return r;

			}
		}
	}
