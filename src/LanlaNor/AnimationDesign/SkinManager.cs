using System;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The skinning target of the skin tools: the component of the current object chosen in the
    /// skin panel, and the bone chosen in its bone list.
    /// </summary>
    public class SkinManager
    {
        private ModelDesigner modelDesigner;

        public SkinManager(ModelDesigner modelDesigner)
        {
            this.modelDesigner = modelDesigner;
        }

        private SkinModControl SkinPanel
        {
            get { return this.modelDesigner.mainForm != null ? this.modelDesigner.mainForm.skinModControl : null; }
        }

        /// <summary>
        /// The component of the current mesh object named in the skin panel's component box, or
        /// its first component when none is named; null without a current mesh object.
        /// </summary>
        public Component SkinningComponent
        {
            get
            {
                CharacterHolder ch = this.modelDesigner.characterCurrent;
                if (ch == null || !ch.isMeshObject || ch.components.Count == 0) return null;
                string name = this.SkinPanel != null ? this.SkinPanel.cmbxComponent.Text.Trim() : "";
                Component first = null;
                foreach (object o in ch.components)
                {
                    Component c = o as Component;
                    if (c == null) continue;
                    if (first == null) first = c;
                    if (name.Length > 0 && c.Name != null && c.Name.Trim() == name) return c;
                }
                return first;
            }
        }

        /// <summary>The bone of the skinning component selected in the skin panel's bone list, or null.</summary>
        public FrameDerived SkinningFrame
        {
            get
            {
                Component c = this.SkinningComponent;
                if (c == null || this.SkinPanel == null) return null;
                string name = this.SkinPanel.lbxSkinBones.SelectedItem as string;
                FrameDerived[] frames = c.GetFrames();
                if (name == null || frames == null) return null;
                foreach (FrameDerived f in frames)
                {
                    if (f != null && f.Name == name) return f;
                }
                return null;
            }
        }

        /// <summary>Index of the skinning bone among the blending frames of the skinning component, -1 for none.</summary>
        public int SelectedFrameBlendingIndex
        {
            get
            {
                Component c = this.SkinningComponent;
                FrameDerived f = this.SkinningFrame;
                if (c == null || f == null) return -1;
                FrameDerived[] frames = c.GetFrames();
                return frames == null ? -1 : Array.IndexOf(frames, f);
            }
        }

        /// <summary>Marks the skin of the skinning component and its object as changed.</summary>
        public void SetSkinModifiedFlag()
        {
            Component c = this.SkinningComponent;
            if (c == null) return;
            c.changeFlags.skinModified = true;
            this.modelDesigner.characterCurrent.changeFlags.skinModified = true;
            this.modelDesigner.SceneModified = true;
        }
    }
}
