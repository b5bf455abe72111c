/*
 * Orders GeneralGroup objects by name using case-sensitive string.Compare; a null on either side
 * compares as equal.
 */
using System.Collections;

namespace LanlaNor{
    public class GeneralGroupSortClass : IComparer {
        public int Compare(object left, object right) {
            if(left==null||right==null)
                return 0;
            GeneralGroup l,r;
            l=(GeneralGroup)left;
            r=(GeneralGroup)right;
            return (string.Compare(l.name,r.name,false));
        }
    }
}
