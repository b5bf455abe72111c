/*
 * Defines hotkey commands for the animation design window, each a ShortCutViewOp subclass. Each
 * constructor sets the tool's name and hotkey options, and each Execute does its work through mo,
 * then calls base.Execute last, even when it did nothing. The view commands read the selected
 * present target and its cursor clerk. The input commands split a semicolon-separated inputString
 * into trimmed fields. The two customize commands also rewrite their menu captions whenever their
 * hotkey changes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>Turns the light tool (the light direction arrows in the viewport) on or off.</summary>
        public class ToggleLightToolOnOff : ShortCutViewOp
        {
            public ToggleLightToolOnOff(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Toggle Light Tool On/Off";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Each run flips the light tool: a cleared light manager is initialized again, and
                // a live one is cleared.
                if (mo.lightManager.Cleared)
                {
                    mo.lightManager.Initialize();
                }
                else
                {
                    mo.lightManager.Clear();
                }
                // Redraws every view so the toggled lights show at once, not only in the selected
                // view.
                mo.UpdateAllViews();
                base.Execute();
            }
        }

        /// <summary>
        /// Zooms the selected view to the rectangle dragged with the left button: from where the
        /// button went down to the cursor.
        /// </summary>
        public class ShortCutViewWindowZoomOp : ShortCutViewOp
        {
            public ShortCutViewWindowZoomOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "View Window Zoom";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                // The command is tied to the left mouse button. mouseButtonCanBeCustomized is
                // false, so the user cannot rebind it, and mouseButtonOriginal is kept equal to
                // mouseButton.
                usingMouseButton = true;
                mouseButtonCanBeCustomized = false;
                mouseButton = MouseButtons.Left;
                mouseButtonOriginal = MouseButtons.Left;
                executable = true;
            }

            public override void Execute()
            {
                AbstractGraphicWindow.PresentTarget ptv = mo.selectedPresentTarget;
                // With no selected target nothing zooms, but base.Execute below still runs.
                if (ptv != null)
                {
                    AbstractGraphicWindow.CursorClerk cc = ptv.cursorClerk;
                    // The corners go to WindowZoom as given, first the button-down point and then
                    // the current cursor. For example, a press at (100, 80) dragged to (300, 200)
                    // passes those two points.
                    mo.viewControlManager.WindowZoom(new Point(cc.mouseLeftBtnDownPosX, cc.mouseLeftBtnDownPosY), new Point(cc.XCurrent, cc.YCurrent));
                    mo.UpdateAllViews();
                }
                base.Execute();
            }
        }

        /// <summary>
        /// Moves the selected view, unturned and unzoomed, so that its focus point is the model
        /// point under the cursor.
        /// </summary>
        public class ShortCutViewFocusOp : ShortCutViewOp
        {
            public ShortCutViewFocusOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "View Focus";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                AbstractGraphicWindow.PresentTarget ptv = mo.selectedPresentTarget;
                if (ptv != null && mo.modelDesigner != null)
                {
                    ReferenceVector3 focus = mo.modelDesigner.GetCameraFocusPoint(ptv.cursorClerk.XCurrent, ptv.cursorClerk.YCurrent);
                    // A null focus means GetCameraFocusPoint found nothing under the cursor, so
                    // the view is left unchanged.
                    if (focus != null)
                    {
                        mo.MoveViewFocusTo(ptv, focus.v);
                    }
                }
                base.Execute();
            }
        }

        /// <summary>Moves the selected view, unturned and unzoomed, so that it looks at the centre of the selection.</summary>
        public class ShortCutSelectionFocusOp : ShortCutViewOp
        {
            public ShortCutSelectionFocusOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Selection Focus";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                AbstractGraphicWindow.PresentTarget ptv = mo.selectedPresentTarget;
                if (ptv != null && mo.modelDesigner != null)
                {
                    Vector3 center;
                    float radius;
                    bool emptyScene, isObjectBound;
                    // Only center and emptyScene are used here, and radius and isObjectBound are
                    // ignored.
                    mo.modelDesigner.GetBestFitViewInfo(ptv, false, true, false, out center, out radius, out emptyScene, out isObjectBound);
                    // An empty scene gives no centre to look at, so the view is not moved.
                    if (!emptyScene)
                    {
                        mo.MoveViewFocusTo(ptv, center);
                    }
                }
                base.Execute();
            }
        }

        /// <summary>
        /// While its keys are held, view navigation runs at the fine navigation speed: the window's
        /// fine navigation flag reads the held keys of this command.
        /// </summary>
        public class ShortCutOpIsFineNavigation : ShortCutViewOp
        {
            public ShortCutOpIsFineNavigation(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Fine Navigation";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                canActivateWithZeroKey = false;
                executable = true;
                // refIsFineNavigation is static, so building a second instance of this command
                // replaces the hook installed by the first one.
                AbstractGraphicWindow.refIsFineNavigation = new FineNavigationHeld(this);
            }

            private class FineNavigationHeld : GraphicWindowBoolean_IsFineNavigation
            {
                private readonly ShortCutOpIsFineNavigation op;

                public FineNavigationHeld(ShortCutOpIsFineNavigation op) : base(op.mo)
                {
                    this.op = op;
                }

                public override bool IsChecked()
                {
                    // The result is true when the base check holds, or when this command is
                    // enabled and its key is held. Because || short-circuits, KeyDowned is only
                    // queried when the base check is false.
                    return base.IsChecked() || (op.enabled && op.KeyDowned());
                }
            }
        }

        /// <summary>Aligns the selected view along the manipulator's axis, looking from its negative side.</summary>
        public class ShortCutViewAlignManipulatorNegOp : ShortCutViewOp
        {
            /// <summary>
            /// The axis index is 0, 1 or 2, as passed by the X, Y and Z subclasses below.
            /// </summary>
            private readonly int axis;

            public ShortCutViewAlignManipulatorNegOp(AnimationDesignGraphicWindow graphicWindow, int axis, string axisName) : base(graphicWindow)
            {
                this.axis = axis;
                // The tool name gets a minus sign before the axis, so axis name "X" gives "Align
                // View Along Manipulator -X".
                toolName = "Align View Along Manipulator -" + axisName;
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Outside model design mode only base.Execute runs.
                if (mo.designMode == DesignMode.modelDesign)
                {
                    mo.modelDesigner.AlignViewToAlongManipulator(this.axis);
                    // The flip comes after the alignment, which turns the aligned view around so
                    // it looks from the axis's negative side.
                    mo.FlipSelectedViewDirection();
                }
                base.Execute();
            }
        }

        /// <summary>
        /// Fixes the axis at 0 with the name "X". The Y and Z classes below use 1 and 2.
        /// </summary>
        public class ShortCutViewAlignManipulatorX_Neg : ShortCutViewAlignManipulatorNegOp
        {
            public ShortCutViewAlignManipulatorX_Neg(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 0, "X") { }
        }

        public class ShortCutViewAlignManipulatorY_Neg : ShortCutViewAlignManipulatorNegOp
        {
            public ShortCutViewAlignManipulatorY_Neg(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 1, "Y") { }
        }

        public class ShortCutViewAlignManipulatorZ_Neg : ShortCutViewAlignManipulatorNegOp
        {
            public ShortCutViewAlignManipulatorZ_Neg(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 2, "Z") { }
        }

        /// <summary>
        /// Turns the selected view to look straight at the surface point under the cursor, along
        /// the surface normal there, keeping the view distance.
        /// </summary>
        public class ShortCutViewAlignAlongSnappedSurfaceNormal : ShortCutViewOp
        {
            /// <summary>
            /// This is false here. The retopo subclass sets it to true after this constructor has
            /// run, and Execute passes it on to FindSurfacePointUnderCursor.
            /// </summary>
            protected bool retopoReferenceOnly;

            public ShortCutViewAlignAlongSnappedSurfaceNormal(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Align View Along Snapped Surface Normal";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                AbstractGraphicWindow.PresentTarget ptv = mo.selectedPresentTarget;
                if (ptv != null && mo.designMode == DesignMode.modelDesign)
                {
                    Vector3 point, normal;
                    if (mo.FindSurfacePointUnderCursor(ptv, this.retopoReferenceOnly, out point, out normal))
                    {
                        // The current eye-to-target distance is kept for the new eye. For example,
                        // an eye at (0,0,10) looking at the origin gives 10.
                        float distance = (ptv.vEyePt - ptv.vEyeLookAtPt).Length();
                        // A normal facing away from the eye is reversed, so the new eye stays on
                        // the viewer's side of the surface. For example, with the eye at (0,0,10),
                        // the point at the origin and a normal of (0,0,-1), the dot product is
                        // -10, so the normal becomes (0,0,1).
                        if (Vector3.Dot(normal, ptv.vEyePt - point) < 0)
                        {
                            normal = -normal;
                        }
                        // When the normal is nearly parallel to the current up vector (|dot| above
                        // 0.999), the up vector is replaced by the cross product of the normal
                        // with the X axis. Otherwise the current up is kept.
                        Vector3 up = Math.Abs(Vector3.Dot(normal, ptv.vEyeUp)) > 0.999f ? Vector3.Cross(normal, new Vector3(1, 0, 0)) : ptv.vEyeUp;
                        // The current view parameters are recorded before the view matrix is
                        // changed.
                        mo.viewControlManager.RecordViewParemeters(mo.SelectedPresentTargetIndex);
                        // The new eye sits distance along the normal from the point and looks back
                        // at it. For example, a point at the origin, a distance of 10 and a normal
                        // of (0,0,1) give an eye at (0,0,10).
                        ptv.CalculateViewMatrix(point + distance * normal, point, up);
                        ptv.SetAutoViewPlanePosition();
                        mo.OnViewChanged();
                        mo.UpdateAllViews();
                    }
                }
                base.Execute();
            }
        }

        /// <summary>The same as ShortCutViewAlignAlongSnappedSurfaceNormal, snapping to the retopology reference objects only.</summary>
        public class ShortCutViewAlignAlongSnappedSurfaceNormalRetopoReferenceOnly : ShortCutViewAlignAlongSnappedSurfaceNormal
        {
            public ShortCutViewAlignAlongSnappedSurfaceNormalRetopoReferenceOnly(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Align View Along Snapped Surface Normal (Retopo Reference Only)";
                retopoReferenceOnly = true;
            }
        }

        /// <summary>
        /// Base of the user commands that act on a text input (the fields of strInputParamFormat,
        /// separated by semicolons), set by the user tool or composite step that runs them.
        /// </summary>
        public class ShortCutViewInputOp : ShortCutViewOp
        {
            /// <summary>
            /// Starts empty. GetInputs also treats a null value as empty.
            /// </summary>
            public string inputString = string.Empty;

            public ShortCutViewInputOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
            }

            /// <summary>The trimmed fields of inputString.</summary>
            protected string[] GetInputs()
            {
                // Split keeps empty fields, so "notepad.exe;   " gives "notepad.exe" and "" after
                // trimming. An empty string still gives one empty field, so the array is never
                // empty.
                string[] inputs = (this.inputString ?? string.Empty).Split(';');
                for (int i = 0; i < inputs.Length; i++)
                {
                    inputs[i] = inputs[i].Trim();
                }
                return inputs;
            }

            /// <summary>
            /// Starts the program, document or address of the first input, with the second input as
            /// its arguments when withArguments; a failure becomes the operation error.
            /// </summary>
            protected void StartFirstInput(string failure, bool withArguments)
            {
                string[] inputs = GetInputs();
                // An empty first field starts nothing and sets no error.
                if (inputs.Length > 0 && inputs[0].Length > 0)
                {
                    try
                    {
                        // The second field becomes the arguments only when withArguments is set
                        // and that field exists. Otherwise an empty argument string is passed.
                        System.Diagnostics.Process.Start(inputs[0], withArguments && inputs.Length > 1 ? inputs[1] : string.Empty);
                    }
                    catch (Exception e)
                    {
                        // The failure is stored as text rather than thrown, so the caller's
                        // base.Execute still runs. For example, "Failed to launch " plus the path,
                        // then ": " and the exception message.
                        mo.strOperationError = failure + inputs[0] + ": " + e.Message;
                    }
                }
            }
        }

        /// <summary>User command: starts the program (with optional arguments) given as its input.</summary>
        public class LaunchApp : ShortCutViewInputOp
        {
            public LaunchApp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "P_Launch App";
                description = "Launch an application.";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                strInputParamFormat = "Path(string); Arguments(string)";
                strInputParamSample = "notepad.exe;   ";
            }

            public override void Execute()
            {
                // Passes true, so a second input field is used as the program's arguments.
                StartFirstInput("Failed to launch ", true);
                base.Execute();
            }
        }

        /// <summary>User command: opens the web address given as its input in the default browser.</summary>
        public class OpenUrl : ShortCutViewInputOp
        {
            public OpenUrl(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "P_Open Url";
                description = "Open a web page.";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                strInputParamFormat = "Url(string)";
                strInputParamSample = "https://";
            }

            public override void Execute()
            {
                // Passes false, so any field after the address is ignored.
                StartFirstInput("Failed to open ", false);
                base.Execute();
            }
        }

        /// <summary>User command: shows the message given as its input.</summary>
        public class ShowMessageBox : ShortCutViewInputOp
        {
            public ShowMessageBox(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "P_Show Message Box";
                description = "Show a message.";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                strInputParamFormat = "Message(string); Caption(string)";
                strInputParamSample = "Message;   Caption";
            }

            public override void Execute()
            {
                string[] inputs = GetInputs();
                // A missing field becomes an empty string. The sample "Message;   Caption" shows
                // "Message" with the caption "Caption".
                mo.myMessageBox.Show(inputs.Length > 0 ? inputs[0] : string.Empty, inputs.Length > 1 ? inputs[1] : string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
                base.Execute();
            }
        }

        /// <summary>Opens the tool (hotkey) customize form.</summary>
        class ShortCutCustomizeTools : ShortCutViewOp
        {
            public ShortCutCustomizeTools(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Customize Tools";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.LaunchCustomize(null, null);
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuCustomize.Text = "Tools    " + base.GetHotKeyString(true);
                // The related menu list is rebuilt on each hotkey change, so it holds only
                // mnuCustomize and never collects duplicates.
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuCustomize);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>Opens the tool customize form at the composite tools.</summary>
        class ShortCutCustomizeCompositeTools : ShortCutViewOp
        {
            public ShortCutCustomizeCompositeTools(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Customize Composite Tools";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                ArrayList compositeOps = mo.modelDesigner.shortCutToolManager.compositeOps;
                // Opens the customize form at "Composite Tools" with the first composite op's
                // idName, or null when the list is empty.
                mo.LaunchCustomize("Composite Tools", compositeOps.Count > 0 ? ((ShortCutOperation)compositeOps[0]).idName : null);
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                AnimationDesignForm form = (AnimationDesignForm)mo.mainForm;
                // Both composite tool menu items show the same hotkey string, each after its own
                // caption and four spaces.
                form.mnuCustomizeCompositeTool.Text = "Composite Tools    " + base.GetHotKeyString(true);
                form.mnuCustomizeCompositeTool2.Text = "Customize Composite Tools    " + base.GetHotKeyString(true);
                // The related menu list is replaced rather than appended to, so it holds exactly
                // the two composite tool menu items on every hotkey change.
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(form.mnuCustomizeCompositeTool);
                this.relatedMenus.Add(form.mnuCustomizeCompositeTool2);
                base.OnHotKeyChanged();
            }
        }
    }
}
