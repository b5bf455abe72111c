/*
 * Holds a character ID with ArrayList collections for mesh IDs and mesh protection statuses, each
 * created empty for every instance.
 */
namespace LanlaNor.AnimationDesign
{
    public class ExportingCharacterInfo
    {
        public int                  characterID;
        /// <summary>
        /// ArrayList stores entries as object, so readers must cast each one back, and value types
        /// are boxed.
        /// </summary>
        public System.Collections.ArrayList meshIDs     = new System.Collections.ArrayList();
        public System.Collections.ArrayList meshCopyrightProtectionStatus = new System.Collections.ArrayList();
        public System.Collections.ArrayList meshShareProtectionStatius = new System.Collections.ArrayList();
        public System.Collections.ArrayList meshOverrideProtectionStatus = new System.Collections.ArrayList();

        public System.Collections.ArrayList meshCopyrightProtectionEnableStatus = new System.Collections.ArrayList();
        public System.Collections.ArrayList meshShareProtectionEnableStatus = new System.Collections.ArrayList();

    }
}
