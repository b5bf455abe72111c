using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Keeps the instances of the scene in step with their sources.
    /// </summary>
    public class InstanceManager
    {
        private ModelDesigner modelDesigner;
        /// <summary>True while the simple instance form is open.</summary>
        public bool simpleInstanceFormActivated;

        public InstanceManager(ModelDesigner modelDesigner)
        {
            this.modelDesigner = modelDesigner;
        }

        /// <summary>
        /// Called after the given characters were transformed: every mirror instance made from one
        /// of them is placed again from its source, and so on for mirror instances of those.
        /// </summary>
        public void OnObjectTansformed(ArrayList modifiedCharacters)
        {
            if (modifiedCharacters == null || modifiedCharacters.Count == 0) return;
            ArrayList moved = new ArrayList(modifiedCharacters);
            for (int i = 0; i < moved.Count; i++)
            {
                foreach (CharacterHolder ch in this.modelDesigner.AllCharacters)
                {
                    if (ch.directInstanceSourceCharacterHolder != moved[i] || moved.Contains(ch)) continue;
                    if (ch.instanceMirrorMatrixInCreation == null || ch.instanceMirrorAxisInCreation == null) continue;
                    CharacterHolder.UpdateMirrorInstancePosition(ch);
                    moved.Add(ch);
                }
            }
        }
    }
}
