using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            /// <summary>The keys that only change another action while held; listed for customizing.</summary>
            public ArrayList shortCutModifierTools = new ArrayList();

            public ShortCutModelingModifierOp shortCutExcludeSelectionOp;
            public ShortCutModelingModifierOp shortCutSelectThroughOp;
            public ShortCutModelingModifierOp shortCutRayCastSelectionOp;
            public ShortCutModelingModifierOp shortCutMarqueeSelectionFacingReversedOp;
            public ShortCutModelingModifierOp shortCutStreamLineToolOptionCyclerOp;
            public ShortCutModelingModifierOp shortCutAutoSubdCreaseEnabledOp;
            public ShortCutModelingModifierOp shortCutEvenProportionalSlideToggleOp;

            /// <summary>
            /// Base of the modeling keys that do nothing on their own: the code running an action
            /// reads whether they are held (enabled and exactly their hotkeys down).
            /// </summary>
            public class ShortCutModelingModifierOp : ShortCutModelingOperation
            {
                public ShortCutModelingModifierOp(ModelDesigner modelDesigner, string name)
                    : base(modelDesigner)
                {
                    this.toolName = name;
                    this.groupName = modelDesigner.shortCutToolManager.commonToolGroupName;
                    this.groupColor = ShortCutOperation.CommonGroupColor;
                    this.canbeUserDisable = true;
                    this.maxHotKeys = 4;
                    this.hotKeyCanBeCustomized = true;
                    this.executable = false;
                    this.usingMouseButton = false;
                    modelDesigner.shortCutToolManager.shortCutModifierTools.Add(this);
                }

                public override bool ModeMatched()
                {
                    return true;
                }

                /// <summary>True while this key is enabled and held.</summary>
                public bool Activated
                {
                    get { return this.enabled && KeyMatched(); }
                }
            }

            /// <summary>Builds the modifier keys; the exclude key defaults to Ctrl, the others start unassigned.</summary>
            private void BuildModifierTools()
            {
                arModelingShortcutTools.Add(shortCutModifierTools);
                shortCutExcludeSelectionOp = new ShortCutModelingModifierOp(modelDesigner, "Exclude Selection Modifier");
                shortCutExcludeSelectionOp.InitializeHotKeys(true, false, Keys.ControlKey);
                shortCutSelectThroughOp = new ShortCutModelingModifierOp(modelDesigner, "Select Through Modifier");
                shortCutSelectThroughOp.InitializeHotKeys(true, false);
                shortCutRayCastSelectionOp = new ShortCutModelingModifierOp(modelDesigner, "Ray Cast Selection Modifier");
                shortCutRayCastSelectionOp.InitializeHotKeys(true, false);
                shortCutMarqueeSelectionFacingReversedOp = new ShortCutModelingModifierOp(modelDesigner, "Marquee Selection Facing Reversed Modifier");
                shortCutMarqueeSelectionFacingReversedOp.InitializeHotKeys(true, false);
                shortCutStreamLineToolOptionCyclerOp = new ShortCutModelingModifierOp(modelDesigner, "StreamLine Tool Option Cycler");
                shortCutStreamLineToolOptionCyclerOp.InitializeHotKeys(true, false);
                shortCutAutoSubdCreaseEnabledOp = new ShortCutModelingModifierOp(modelDesigner, "Auto Subd Crease Enabled Modifier");
                shortCutAutoSubdCreaseEnabledOp.InitializeHotKeys(true, false);
                shortCutEvenProportionalSlideToggleOp = new ShortCutModelingModifierOp(modelDesigner, "Even Proportional Slide Toggle");
                shortCutEvenProportionalSlideToggleOp.InitializeHotKeys(true, false);
            }

            static bool IsHeld(ShortCutModelingModifierOp op)
            {
                return op != null && op.Activated;
            }

            /// <summary>True while the select-through key is held: every element on the cursor ray is picked.</summary>
            public bool shortCutSelectThroughOp_KeyMatched()
            {
                return IsHeld(shortCutSelectThroughOp);
            }

            /// <summary>True while the ray-cast selection key is held: a click picks every hit along the ray.</summary>
            public bool rayCastSelectionEnabled()
            {
                return IsHeld(shortCutRayCastSelectionOp);
            }

            /// <summary>True while the key that inverts the marquee's raycast (facing) choice is held.</summary>
            public bool MarqueeSelectionFacingReversed
            {
                get { return IsHeld(shortCutMarqueeSelectionFacingReversedOp); }
            }

            /// <summary>True while the key cycling the StreamLine tool option (segments reset to 0) is held.</summary>
            public bool IsStreamLineToolOptionCyclerActivated
            {
                get { return IsHeld(shortCutStreamLineToolOptionCyclerOp); }
            }

            /// <summary>True while the key that rebuilds the extrusion with auto subd crease is held.</summary>
            public bool IsAutoSubdCreaseEnabledActivated
            {
                get { return IsHeld(shortCutAutoSubdCreaseEnabledOp); }
            }

            /// <summary>True while the key inverting the even/proportional slide preference is held.</summary>
            public bool IsEvenProportionalSlideToggleKeyActivated
            {
                get { return IsHeld(shortCutEvenProportionalSlideToggleOp); }
            }

            /// <summary>Adds imported composite tools to the manager and resolves their steps by name.</summary>
            public void AddCompositeToolsToArray(ArrayList tools)
            {
                foreach (object op in tools)
                {
                    if (!compositeOps.Contains(op))
                    {
                        compositeOps.Add(op);
                    }
                }
                modelDesigner.InitializeCompositeTools();
            }

            /// <summary>Sorts the composite tools by name, so the group menus list them in order.</summary>
            public void TidyUpGroupMenus()
            {
                compositeOps.Sort(new ShortCutOpSortByNameClass());
            }

            public partial class ShortCutHotWindows
            {
                /// <summary>The toggle of the same window; its name is shown for this command.</summary>
                public ShortCutOperation nameSourceOp;

                public override string GetToolDisplayText()
                {
                    if (nameSourceOp != null)
                    {
                        return "Hot Open " + nameSourceOp.GetToolName();
                    }
                    return base.GetToolDisplayText();
                }
            }
        }
    }
}
