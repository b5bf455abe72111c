/*
 * Provides shortcut commands that change shading, subdivision cage display, the head light, the
 * colour scheme and the pivot tool, and registers them with the shortcut tool manager. The
 * under-cursor commands share ShortCutRenderUnderCursorOp. Its Execute gathers the visible holders
 * under the cursor and passes each one to the subclass's Apply. It then raises the render-option
 * change and redraws every view once. Most Apply overrides go through SetFlags, which writes the
 * transparent, gray and wire-frame flags together so that one shading mode replaces the previous
 * one. The pivot options turn an on/off state into whether the pivot operation is the current one.
 */
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            #region render commands on the object under the cursor

            /// <summary>
            /// Render commands that act on the holders under the cursor instead of the selection;
            /// no menu item serves them, so they set the draw flags themselves.
            /// </summary>
            public abstract class ShortCutRenderUnderCursorOp : ShortCutModelingOperation
            {
                /// <summary>
                /// The constructor reads modelDesigner.shortCutToolManager while the object is
                /// still being built. That field must therefore already be assigned when any
                /// subclass is constructed, or the Add call below throws NullReferenceException.
                /// </summary>
                protected ShortCutRenderUnderCursorOp(ModelDesigner modelDesigner, string toolName)
                    : base(modelDesigner)
                {
                    this.toolName = toolName;
                    this.groupName = "Render";
                    this.canbeUserDisable = true;
                    modelDesigner.shortCutToolManager.shortCutRenderTools.Add(this);
                }

                /// <summary>
                /// Reports a match whatever the designer's current mode is, so these commands are
                /// never filtered out by mode.
                /// </summary>
                public override bool ModeMatched()
                {
                    return true;
                }

                /// <summary>The visible holders under the cursor.</summary>
                protected ArrayList UnderCursorCharacters
                {
                    // Builds a new list on every read, so it reflects the cursor at the moment
                    // Execute asks. When no visible holder is under the cursor the list is empty,
                    // and Apply is then never called.
                    get
                    {
                        ArrayList a = new ArrayList();
                        foreach (CharacterHolder ch in modelDesigner.AllCharacters)
                        {
                            if (ch.IsVisible && ch.IsUnderCursor) a.Add(ch);
                        }
                        return a;
                    }
                }

                /// <summary>
                /// Receives one holder at a time from Execute, and only holders that are both
                /// visible and under the cursor.
                /// </summary>
                protected abstract void Apply(CharacterHolder ch);

                public override void Execute()
                {
                    // While the UI is blocked, nothing is applied and no redraw is requested, but
                    // base.Execute still runs below.
                    if (!modelDesigner.UIProcessBlocked)
                    {
                        foreach (CharacterHolder ch in UnderCursorCharacters)
                        {
                            Apply(ch);
                        }
                        // The notification and the redraw happen once after the loop, not once per
                        // holder. They also run when the loop found no holder at all.
                        modelDesigner.OnRenderOptionChanged();
                        modelDesigner.graphicWindow.UpdateAllViews();
                    }
                    base.Execute();
                }

                /// <summary>
                /// Writes all three flags in one call, so no flag from an earlier mode is left set.
                /// For example, (false, true, false) turns a transparent object into solid gray by
                /// clearing drawInTransparent.
                /// </summary>
                protected static void SetFlags(CharacterHolder ch, bool transparent, bool gray, bool wireFrame)
                {
                    // Holders with no character are skipped without any error.
                    if (ch.character == null) return;
                    ch.character.drawInTransparent = transparent;
                    ch.character.drawInGray = gray;
                    ch.character.drawInWireFrame = wireFrame;
                }
            }

            class ShortCutOpRenderSolidUnderCursor : ShortCutRenderUnderCursorOp
            {
                public ShortCutOpRenderSolidUnderCursor(ModelDesigner modelDesigner) : base(modelDesigner, "Solid UnderCursor") { }
                protected override void Apply(CharacterHolder ch) { SetFlags(ch, false, false, false); }
            }

            class ShortCutOpRenderSolidGrayUnderCursor : ShortCutRenderUnderCursorOp
            {
                public ShortCutOpRenderSolidGrayUnderCursor(ModelDesigner modelDesigner) : base(modelDesigner, "Solid Gray UnderCursor") { }
                protected override void Apply(CharacterHolder ch) { SetFlags(ch, false, true, false); }
            }

            class ShortCutOpRenderTransparentUnderCursor : ShortCutRenderUnderCursorOp
            {
                public ShortCutOpRenderTransparentUnderCursor(ModelDesigner modelDesigner) : base(modelDesigner, "Transparent UnderCursor") { }
                protected override void Apply(CharacterHolder ch) { SetFlags(ch, true, false, false); }
            }

            class ShortCutOpRenderWireMeshUnderCursor : ShortCutRenderUnderCursorOp
            {
                public ShortCutOpRenderWireMeshUnderCursor(ModelDesigner modelDesigner) : base(modelDesigner, "Wire Mesh UnderCursor") { }
                protected override void Apply(CharacterHolder ch) { SetFlags(ch, false, false, true); }
            }

            /// <summary>Cycles solid, solid gray, transparent and wire mesh, as the other cycle commands do.</summary>
            class ShortCutOpCycleIndividualObjectShadingUnderCursor : ShortCutRenderUnderCursorOp
            {
                public ShortCutOpCycleIndividualObjectShadingUnderCursor(ModelDesigner modelDesigner) : base(modelDesigner, "Cycle Individual Object Shading UnderCursor") { }
                /// <summary>
                /// Reads the current flags and moves to the next mode in the cycle: solid, then
                /// solid gray, then transparent, then wire mesh, then back to solid.
                /// </summary>
                protected override void Apply(CharacterHolder ch)
                {
                    Character c = ch.character;
                    if (c == null) return;
                    // Only the first three pure states have a named successor, and every other
                    // combination falls to the last branch and resets to solid. For example, a
                    // wire mesh object (only drawInWireFrame set) becomes solid, and so does an
                    // object with both transparent and gray set.
                    if (!c.drawInTransparent && !c.drawInGray && !c.drawInWireFrame) SetFlags(ch, false, true, false);
                    else if (!c.drawInTransparent && c.drawInGray && !c.drawInWireFrame) SetFlags(ch, true, false, false);
                    else if (c.drawInTransparent && !c.drawInGray && !c.drawInWireFrame) SetFlags(ch, false, false, true);
                    else SetFlags(ch, false, false, false);
                }
            }

            /// <summary>
            /// The cage commands set ShowSubdCage on the holder itself instead of calling SetFlags.
            /// They therefore do not skip holders whose character is null, and they leave the
            /// shading flags unchanged.
            /// </summary>
            class ShortCutOpShowSubdivisionCageUnderCursor : ShortCutRenderUnderCursorOp
            {
                public ShortCutOpShowSubdivisionCageUnderCursor(ModelDesigner modelDesigner) : base(modelDesigner, "Show Subdivision Cage UnderCursor") { }
                protected override void Apply(CharacterHolder ch) { ch.ShowSubdCage = true; }
            }

            class ShortCutOpHideSubdivisionCageUnderCursor : ShortCutRenderUnderCursorOp
            {
                public ShortCutOpHideSubdivisionCageUnderCursor(ModelDesigner modelDesigner) : base(modelDesigner, "Hide Subdivision Cage UnderCursor") { }
                protected override void Apply(CharacterHolder ch) { ch.ShowSubdCage = false; }
            }

            #endregion

            #region render commands through the graphic window's menu

            /// <summary>
            /// These commands reach shading through the main form's general shading menu items via
            /// ShortCutRenderMenuOp, passing true as the third argument. They do not write
            /// per-holder flags as the under-cursor commands do.
            /// </summary>
            class ShortCutOpRenderSolidUnselected2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderSolidUnselected2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingSolidGeneral, true) { }
            }

            class ShortCutOpRenderSolidGrayUnselected2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderSolidGrayUnselected2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingSolidGrayGeneral, true) { }
            }

            class ShortCutOpRenderTransparentUnselected2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderTransparentUnselected2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingTransparentGeneral, true) { }
            }

            class ShortCutOpRenderWireMeshUnselected2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderWireMeshUnselected2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingWireMeshGeneral, true) { }
            }

            #endregion

            #region light and colour scheme

            /// <summary>Switches the head light on or off.</summary>
            class ShortCutOpHeadLightOn : ShortCutModelingOperation
            {
                /// <summary>
                /// Registers the same way as the under-cursor commands: in the Render group,
                /// disableable by the user, and added to shortCutRenderTools in the constructor, so
                /// the manager must already exist.
                /// </summary>
                public ShortCutOpHeadLightOn(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "Head Light On";
                    this.groupName = "Render";
                    this.canbeUserDisable = true;
                    modelDesigner.shortCutToolManager.shortCutRenderTools.Add(this);
                }

                public override bool ModeMatched()
                {
                    return true;
                }

                public override void Execute()
                {
                    // Each run inverts HeadLightOn, so two runs bring the light back to where it
                    // started. The views are redrawn right after.
                    modelDesigner.graphicWindow.HeadLightOn = !modelDesigner.graphicWindow.HeadLightOn;
                    modelDesigner.graphicWindow.UpdateAllViews();
                    base.Execute();
                }
            }

            /// <summary>Steps to the next colour scheme and repaints the modeling panels with it.</summary>
            class ShortCutOpCycleColorScheme : ShortCutModelingOperation
            {
                public ShortCutOpCycleColorScheme(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "Cycle Color Scheme";
                    this.groupName = "Render";
                    this.canbeUserDisable = true;
                    modelDesigner.shortCutToolManager.shortCutRenderTools.Add(this);
                }

                public override bool ModeMatched()
                {
                    return true;
                }

                public override void Execute()
                {
                    // Adds one and wraps with the modulo, so the index stays between 0 and
                    // numPreferenceColorScheme - 1. With three schemes, index 2 steps to (2 + 1) %
                    // 3 = 0. numPreferenceColorScheme must be positive, because a zero divisor
                    // throws DivideByZeroException.
                    AnimationDesignGraphicWindow.preferenceColorScheme =
                        (AnimationDesignGraphicWindow.preferenceColorScheme + 1) % AnimationDesignGraphicWindow.numPreferenceColorScheme;
                    // The bottom bar and the main control are repainted only after the index has
                    // changed, and the views are redrawn last.
                    modelDesigner.mainForm.modellingControlBottomBar.ApplyColorScheme();
                    modelDesigner.mainForm.modelDesignMainControl.ApplyColorScheme();
                    modelDesigner.graphicWindow.UpdateAllViews();
                    base.Execute();
                }
            }

            #endregion

            #region pivot tool

            /// <summary>The pivot tool as an on/off option: on while it is the current operation.</summary>
            public class ShortCutPivotOption : ShortCutBoolOptionOp
            {
                /// <summary>
                /// Passes the tool name and the mode value unchanged to ShortCutBoolOptionOp. The
                /// three subclasses below use 1, 0 and -1.
                /// </summary>
                public ShortCutPivotOption(ModelDesigner modelDesigner, string toolName, int mode) : base(modelDesigner, toolName, mode) { }

                protected override bool State
                {
                    // The state is derived, not stored. It is true exactly while the designer's
                    // current operation is characterPivotOp.
                    get { return modelDesigner.currentOperation == modelDesigner.characterPivotOp; }
                    set
                    {
                        // Writing the value the state already has does nothing. Otherwise the
                        // setter's only action is OpenPivotTool, and the written value itself is
                        // not kept.
                        if (value != State)
                            modelDesigner.OpenPivotTool();
                    }
                }
            }

            class ShortCutOp_TurnOn_Pivot : ShortCutPivotOption
            {
                public ShortCutOp_TurnOn_Pivot(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Pivot", 1) { }
            }

            class ShortCutOp_TurnOff_Pivot : ShortCutPivotOption
            {
                public ShortCutOp_TurnOff_Pivot(ModelDesigner modelDesigner) : base(modelDesigner, "Turn Off Pivot", 0) { }
            }

            class ShortCutOp_Restore_Pivot : ShortCutPivotOption
            {
                public ShortCutOp_Restore_Pivot(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Pivot", -1) { }
            }

            #endregion
        }
    }
}
