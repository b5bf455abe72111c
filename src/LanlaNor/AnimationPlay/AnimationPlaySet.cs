using System;
using System.Collections;

namespace LanlaNor.AnimationPlay
{
    /// <summary>
    /// A play set as it is edited and stored: the guid of the stored set it came from (null or
    /// empty when it was never saved) and its characters, as MasterCharacterInfo objects with
    /// their animation infos.
    /// </summary>
    public class AnimationPlaySet
    {
        public string setGuid = null;
        public ArrayList characterInfos = new ArrayList();
    }
}
