using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class ShortCutViewOp : ShortCutOperation
        {
            /// <summary>True while all of this command's hotkeys are held (other keys may be held too).</summary>
            public bool KeyDowned()
            {
                KeyboardControler keys = ((AnimationDesignForm)this.mo.mainForm).keyboardControler;
                if (keys == null || hotKeys == null || hotKeys.Count == 0)
                {
                    return false;
                }
                foreach (Keys key in hotKeys)
                {
                    if (!keys.IsKeyDown(key))
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// Hotkeys together with a mouse button given by index (0 left, 1 middle, 2 right), for
            /// commands that act where the cursor is clicked with the keys held.
            /// </summary>
            public void InitializeHotKeys(bool bActualKey, bool bLocationSpecific, int mouseButtonIndex, params Keys[] keys)
            {
                MouseButtons button = mouseButtonIndex == 2 ? MouseButtons.Right : mouseButtonIndex == 1 ? MouseButtons.Middle : MouseButtons.Left;
                this.usingMouseButton = true;
                this.mouseButton = button;
                this.mouseButtonOriginal = button;
                InitializeHotKeys(bActualKey, bLocationSpecific, keys);
            }

            /// <summary>Same as KeyDowned: all hotkeys of the command are held.</summary>
            public bool AllKeyPressed()
            {
                return KeyDowned();
            }

            /// <summary>
            /// True when the command uses no mouse button, or when button (the only pressed one) is
            /// the command's button.
            /// </summary>
            public bool MouseButtonMatched(MouseButtons button)
            {
                return !usingMouseButton || button == mouseButton;
            }
        }
    }
}
