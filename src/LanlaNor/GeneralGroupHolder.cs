/*
 * Keeps a list of GeneralGroup objects and compares two holders by which groups they contain,
 * treating a null holder like an empty one.
 */
using System;
using System.Collections;

namespace LanlaNor{
    public class GeneralGroupHolder {
        public ArrayList  groups=new ArrayList();

        public GeneralGroupHolder() {

        }

        public static bool SameGroup(GeneralGroupHolder pghA, GeneralGroupHolder pghB) {

            if ((pghA == null) || (pghA.groups.Count == 0)) {
                if((pghB==null)||(pghB.groups.Count==0)){
                    return true;
                }
                return false;
            }

            if ((pghB == null) || (pghB.groups.Count == 0)) {
                return false;
            }

            if (pghA.groups.Count != pghB.groups.Count) {
                return false;
            }

            // Marks every group of A, then clears the mark on every group of B, so a group still
            // marked belongs only to A. Equal counts make this a membership test by object
            // reference. The generalFlag values stay altered after the call.
            foreach (GeneralGroup generalGroup in pghA.groups) {
                generalGroup.generalFlag = true;
            }

            foreach (GeneralGroup generalGroup in pghB.groups) {
                generalGroup.generalFlag = false;
            }

            bool returnVal = true;

            foreach (GeneralGroup generalGroup in pghA.groups) {
                if (generalGroup.generalFlag == true) {
                    returnVal = false;
                    break;
                }
            }

            return returnVal;
        }
    }
}
