/*
 * Orders SkinMaterial objects by name using string.Compare, and treats a null on either side as
 * equal.
 */
using System.Collections;

namespace LanlaNor{
	public class SkinMaterialSortClass :IComparer{
		public int Compare(object left, object right){
			if ((left == null) || (right == null)){
				return 0;
			}
			SkinMaterial rt = (SkinMaterial) left;
			SkinMaterial lt = (SkinMaterial) right;
			return string.Compare(rt.name, lt.name);
		}
	}

}
