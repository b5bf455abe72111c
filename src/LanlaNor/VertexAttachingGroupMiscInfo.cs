/*
 * Holds per-vertex misc data laid out like the vertex's smooth group and attaching group infos: a
 * count, an inline first entry and an extended array for the rest. Create sizes one such struct
 * per attaching group info of a component, copying each count and allocating extended arrays of
 * matching length while leaving their entries at default values; GetVertexAttachingGroupArray then
 * flattens the attaching part.
 */
namespace LanlaNor
{
	/// <summary>
	/// Summary description for VertexAttachingGroupMiscInfo.
	/// </summary>
	public struct VertexAttachingGroupMiscInfo
		{
		public short numSmoothGroups;
		public VertexSmoothGroupMiscData smoothGroup0;
		public VertexSmoothGroupMiscData[] smoothGroupsExtended;

		public short numAttachingGroups;
		public VertexAttachingGroupMiscData attachingGroup0;
		public VertexAttachingGroupMiscData[] attachingGroupsExtended;

		public static void Create(BaseComponent c)
			{

			// The smooth group infos are read with the same index i, so ar_VertexSmoothGroupInfos
			// must be at least as long as ar_VertexAttachingGroupInfos.
			c.ar_VertexAttachingGroupMiscInfos=new VertexAttachingGroupMiscInfo[c.ar_VertexAttachingGroupInfos.Length];
			for(int i=0;i<c.ar_VertexAttachingGroupMiscInfos.Length;i++)
				{
				c.ar_VertexAttachingGroupMiscInfos[i].numSmoothGroups=c.ar_VertexSmoothGroupInfos[i].numSmoothGroups;
				if(c.ar_VertexSmoothGroupInfos[i].smoothGroupsExtended!=null)
					c.ar_VertexAttachingGroupMiscInfos[i].smoothGroupsExtended=new LanlaNor.VertexSmoothGroupMiscData[c.ar_VertexSmoothGroupInfos[i].smoothGroupsExtended.Length];
				}

			for(int i=0;i<c.ar_VertexAttachingGroupMiscInfos.Length;i++)
				{
				c.ar_VertexAttachingGroupMiscInfos[i].numAttachingGroups=c.ar_VertexAttachingGroupInfos[i].numAttachingGroups;
				if(c.ar_VertexAttachingGroupInfos[i].attachingGroupsExtended!=null)
					c.ar_VertexAttachingGroupMiscInfos[i].attachingGroupsExtended=new LanlaNor.VertexAttachingGroupMiscData[c.ar_VertexAttachingGroupInfos[i].attachingGroupsExtended.Length];
				}
			}

		public static VertexAttachingGroupMiscData[] GetVertexAttachingGroupArray(ref VertexAttachingGroupMiscInfo vagInfo)
			{
			// Slot 0 comes from attachingGroup0 and slot j+1 from attachingGroupsExtended[j].
			VertexAttachingGroupMiscData[] laData=new VertexAttachingGroupMiscData[(int)vagInfo.numAttachingGroups];
			switch (vagInfo.numAttachingGroups) 
				{
				case 0:
					break;
				case 1:
					laData[0]=vagInfo.attachingGroup0;
					break;
				default:
					laData[0]=vagInfo.attachingGroup0;
					for(int j=0;j<vagInfo.attachingGroupsExtended.Length;j++)
						laData[j+1]=vagInfo.attachingGroupsExtended[j];
					break;
				}
			return laData;
		}

		}
	}
