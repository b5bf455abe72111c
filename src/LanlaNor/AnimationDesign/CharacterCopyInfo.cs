using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// One source object of a paste: the copied holder, and the instances made from it during the
    /// paste (the last entry is the base instance that hands its matrix and scale to the copy).
    /// </summary>
    public class CharacterCopyInfo
    {
        public CharacterHolder ch;
        public ArrayList chInstances = new ArrayList();
        /// <summary>Border vertices of the copy, which of them are corners (blunts), and how many.</summary>
        public ArrayList borderVerts;
        public bool[] borderBlunts;
        public int numBluntsBorderBlunts;

        public CharacterCopyInfo(CharacterHolder ch)
        {
            this.ch = ch;
        }
    }
}
