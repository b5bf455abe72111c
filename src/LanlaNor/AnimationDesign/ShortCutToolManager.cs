/*
 * Defines the keyboard shortcut operators that live inside ModelDesigner.ShortCutToolManager:
 * temporary snapping toggles, align-to-cursor commands, move-by-last-measurement commands, and
 * manipulator and pivot selectors. Each constructor sets the tool's name and flags, and most base
 * constructors also add the instance to lists on modelDesigner.shortCutToolManager. That manager
 * must therefore already be assigned before any of these objects is built. Execute overrides call
 * one ModelDesigner action and then base.Execute. OnHotKeyChanged overrides refresh menu captions,
 * relatedMenus, radial menu entries or tooltips, and then call the base. The temporary snapping
 * operators time how long a hotkey is held between OnKeyDown and OnKeyUp, and they toggle snapping
 * only on a short tap.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Drawing.Design;
using RadialMenuCheckControl = LanlaNor.AnimationDesign.RadialMenuUnit.RadialMenuCheckControl;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner: IVertexSelector
    {
        #region Short Cut Tool Manager class

        public partial class ShortCutToolManager 
        {
            #region Snapping Temporary operators

            /// <summary>
            /// Temporary-snapping operator for edges. The key timing is handled by the base class;
            /// this class only decides which snapping flag flips when a tap is recognised.
            /// </summary>
            public class ShortCutOpEnableSnappingToEdgeTemporary : ShortCutOpBaseEnableSnappingTemporary
            {
                /// <summary>
                /// Base constructors run first, so the base's executable = false and its
                /// registration in SnappingTemporaryOps and topPriorityTools have already happened
                /// when these assignments run; executable = true here overrides the base value.
                /// </summary>
                public ShortCutOpEnableSnappingToEdgeTemporary(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Enable Snapping To Edge Temporary";
                    executable = true;
                    canbeUserDisable = false;
                    usingMouseButton = false;
                }

                /// <summary>
                /// Flips edge snapping, then forces the master snapping switch to match the new
                /// edge flag. Example: edge off and master off; after the toggle edge is on, on !=
                /// off, so master is switched on.
                /// </summary>
                public override void ToggleSnapping()
                {
                    //Need to toggle the snapping state to keep them in the same state before shorcut operation
                    modelDesigner.mainForm.modellingControlBottomBar.ToggleEdgeSnapping();
                    // Compares the edge flag after the toggle with the master state. Example: edge
                    // on and master on; the toggle turns edge off, off != on, so master is
                    // switched off. If edge was on while master was off, the toggle turns edge
                    // off, the two now match and master is left alone.
                    if(modelDesigner.mainForm.modellingControlBottomBar.SnapToEdge != modelDesigner.mainForm.modellingControlBottomBar.IsSnappingEnabled())
                    {
                        modelDesigner.mainForm.modellingControlBottomBar.ToggleSnapping();
                    }

                    // The base ToggleSnapping has an empty body, so this call adds no behaviour;
                    // it only keeps the override chain intact.
                    base.ToggleSnapping();
                }
            }

            /// <summary>
            /// Same tap-to-toggle pattern as the edge operator, applied to the edge mid-point
            /// snapping flag.
            /// </summary>
            public class ShortCutOpEnableSnappingToEdgeMidPointTemporary : ShortCutOpBaseEnableSnappingTemporary
            {
                public ShortCutOpEnableSnappingToEdgeMidPointTemporary(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Enable Snapping To Edge Mid-Point Temporary";
                    executable = true;
                    canbeUserDisable = false;
                    usingMouseButton = false;
                }

                public override void ToggleSnapping()
                {
                    //Need to toggle the snapping state to keep them in the same state before shorcut operation
                    modelDesigner.mainForm.modellingControlBottomBar.ToggleEdgeMidPointSnapping();
                    // Example: mid-point off and master off; the toggle turns mid-point on, on !=
                    // off, so master is turned on to match. If the two already agree after the
                    // toggle, master is not touched.
                    if (modelDesigner.mainForm.modellingControlBottomBar.SnapToEdgeMidPoint != modelDesigner.mainForm.modellingControlBottomBar.IsSnappingEnabled())
                    {
                        modelDesigner.mainForm.modellingControlBottomBar.ToggleSnapping();
                    }

                    base.ToggleSnapping();
                }
            }

            /// <summary>
            /// Same pattern for face snapping. Note that the toggle goes through ToggleFaceSnapping
            /// while the check below reads SnapToFace2.
            /// </summary>
            public class ShortCutOpEnableSnappingToFaceTemporary : ShortCutOpBaseEnableSnappingTemporary
            {
                public ShortCutOpEnableSnappingToFaceTemporary(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Enable Snapping To Face Temporary";
                    executable = true;
                    canbeUserDisable = false;
                    usingMouseButton = false;
                }

                public override void ToggleSnapping()
                {
                    //Need to toggle the snapping state to keep them in the same state before shorcut operation
                    modelDesigner.mainForm.modellingControlBottomBar.ToggleFaceSnapping();
                    // The master switch follows SnapToFace2 as it reads right after
                    // ToggleFaceSnapping, so both calls must refer to the same underlying flag for
                    // the two states to stay aligned.
                    if (modelDesigner.mainForm.modellingControlBottomBar.SnapToFace2 != modelDesigner.mainForm.modellingControlBottomBar.IsSnappingEnabled())
                    {
                        modelDesigner.mainForm.modellingControlBottomBar.ToggleSnapping();
                    }

                    base.ToggleSnapping();
                }
            }

            /// <summary>
            /// Same pattern for polygon-center snapping.
            /// </summary>
            public class ShortCutOpEnableSnappingToPolygonCenterTemporary : ShortCutOpBaseEnableSnappingTemporary
            {
                public ShortCutOpEnableSnappingToPolygonCenterTemporary(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Enable Snapping To Polygon Center Temporary";
                    executable = true;
                    canbeUserDisable = false;
                    usingMouseButton = false;
                }

                public override void ToggleSnapping()
                {
                    //Need to toggle the snapping state to keep them in the same state before shorcut operation
                    modelDesigner.mainForm.modellingControlBottomBar.TogglePolyCenterSnapping();
                    // Aligns the master switch to SnapToPolyCenter as it reads after the toggle.
                    // For example, turning polygon-center snapping on while master is off also
                    // turns master on.
                    if (modelDesigner.mainForm.modellingControlBottomBar.SnapToPolyCenter != modelDesigner.mainForm.modellingControlBottomBar.IsSnappingEnabled())
                    {
                        modelDesigner.mainForm.modellingControlBottomBar.ToggleSnapping();
                    }

                    base.ToggleSnapping();
                }
            }

            /// <summary>
            /// Same pattern for spline snapping.
            /// </summary>
            public class ShortCutOpEnableSnappingToSplineTemporary : ShortCutOpBaseEnableSnappingTemporary
            {
                public ShortCutOpEnableSnappingToSplineTemporary(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Enable Snapping To Spline Temporary";
                    executable = true;
                    canbeUserDisable = false;
                    usingMouseButton = false;
                }

                public override void ToggleSnapping()
                {
                    //Need to toggle the snapping state to keep them in the same state before shorcut operation
                    modelDesigner.mainForm.modellingControlBottomBar.ToggleSplineSnapping();
                    // Master snapping is switched only when it disagrees with SnapToSpline after
                    // the toggle. For example, turning spline snapping off while master is on also
                    // turns master off.
                    if (modelDesigner.mainForm.modellingControlBottomBar.SnapToSpline != modelDesigner.mainForm.modellingControlBottomBar.IsSnappingEnabled())
                    {
                        modelDesigner.mainForm.modellingControlBottomBar.ToggleSnapping();
                    }

                    base.ToggleSnapping();
                }
            }

            /// <summary>
            /// Same pattern for object snapping.
            /// </summary>
            public class ShortCutOpEnableSnappingToObjectTemporary : ShortCutOpBaseEnableSnappingTemporary
            {
                public ShortCutOpEnableSnappingToObjectTemporary(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Enable Snapping To Object Temporary";
                    executable = true;
                    canbeUserDisable = false;
                    usingMouseButton = false;
                }

                public override void ToggleSnapping()
                {
                    //Need to toggle the snapping state to keep them in the same state before shorcut operation
                    modelDesigner.mainForm.modellingControlBottomBar.ToggleObjectSnapping();
                    // Keeps the master switch equal to SnapToObject. Example: object snapping goes
                    // from off to on while master is off, so master is turned on.
                    if (modelDesigner.mainForm.modellingControlBottomBar.SnapToObject != modelDesigner.mainForm.modellingControlBottomBar.IsSnappingEnabled())
                    {
                        modelDesigner.mainForm.modellingControlBottomBar.ToggleSnapping();
                    }

                    base.ToggleSnapping();
                }
            }

            /// <summary>
            /// Same pattern for mesh snapping.
            /// </summary>
            public class ShortCutOpEnableSnappingToMeshTemporary : ShortCutOpBaseEnableSnappingTemporary
            {
                public ShortCutOpEnableSnappingToMeshTemporary(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Enable Snapping To Mesh Temporary";
                    executable = true;
                    canbeUserDisable = false;
                    usingMouseButton = false;
                }

                public override void ToggleSnapping()
                {
                    //Need to toggle the snapping state to keep them in the same state before shorcut operation
                    modelDesigner.mainForm.modellingControlBottomBar.ToggleMeshSnapping();
                    // Master follows SnapToMesh after the toggle. If the two already match,
                    // ToggleSnapping is skipped so that master is not flipped the wrong way.
                    if (modelDesigner.mainForm.modellingControlBottomBar.SnapToMesh != modelDesigner.mainForm.modellingControlBottomBar.IsSnappingEnabled())
                    {
                        modelDesigner.mainForm.modellingControlBottomBar.ToggleSnapping();
                    }

                    base.ToggleSnapping();
                }
            }

            /// <summary>
            /// Same pattern for plane snapping.
            /// </summary>
            public class ShortCutOpEnableSnappingToPlaneTemporary : ShortCutOpBaseEnableSnappingTemporary
            {
                public ShortCutOpEnableSnappingToPlaneTemporary(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Enable Snapping To Plane Temporary";
                    executable = true;
                    canbeUserDisable = false;
                    usingMouseButton = false;
                }

                public override void ToggleSnapping()
                {
                    //Need to toggle the snapping state to keep them in the same state before shorcut operation
                    modelDesigner.mainForm.modellingControlBottomBar.TogglePlaneSnapping();
                    // Master is aligned to SnapToPlane after the toggle. Example: plane goes from
                    // on to off while master is on, so master is turned off.
                    if (modelDesigner.mainForm.modellingControlBottomBar.SnapToPlane != modelDesigner.mainForm.modellingControlBottomBar.IsSnappingEnabled())
                    {
                        modelDesigner.mainForm.modellingControlBottomBar.ToggleSnapping();
                    }

                    base.ToggleSnapping();
                }
            }

            /// <summary>
            /// Same pattern for grid-point snapping.
            /// </summary>
            public class ShortCutOpEnableSnappingToGridPointTemporary : ShortCutOpBaseEnableSnappingTemporary
            {
                public ShortCutOpEnableSnappingToGridPointTemporary(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Enable Snapping To Grid Point Temporary";
                    executable = true;
                    canbeUserDisable = false;
                    usingMouseButton = false;
                }

                public override void ToggleSnapping()
                {
                    //Need to toggle the snapping state to keep them in the same state before shorcut operation
                    modelDesigner.mainForm.modellingControlBottomBar.ToggleGridPointSnapping();
                    // Master is aligned to SnapToGridPoint after the toggle, so turning the only
                    // grid-point option on also turns on snapping as a whole.
                    if (modelDesigner.mainForm.modellingControlBottomBar.SnapToGridPoint != modelDesigner.mainForm.modellingControlBottomBar.IsSnappingEnabled())
                    {
                        modelDesigner.mainForm.modellingControlBottomBar.ToggleSnapping();
                    }

                    base.ToggleSnapping();
                }
            }

            /// <summary>
            /// Same pattern for grid-line snapping.
            /// </summary>
            public class ShortCutOpEnableSnappingToGridLineTemporary : ShortCutOpBaseEnableSnappingTemporary
            {
                public ShortCutOpEnableSnappingToGridLineTemporary(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Enable Snapping To Grid Line Temporary";
                    executable = true;
                    canbeUserDisable = false;
                    usingMouseButton = false;
                }

                public override void ToggleSnapping()
                {
                    //Need to toggle the snapping state to keep them in the same state before shorcut operation
                    modelDesigner.mainForm.modellingControlBottomBar.ToggleGridLineSnapping();
                    // Master is aligned to SnapToGridLine after the toggle. Example: grid line
                    // goes from off to on while master is off, so master is turned on.
                    if (modelDesigner.mainForm.modellingControlBottomBar.SnapToGridLine != modelDesigner.mainForm.modellingControlBottomBar.IsSnappingEnabled())
                    {
                        modelDesigner.mainForm.modellingControlBottomBar.ToggleSnapping();
                    }

                    base.ToggleSnapping();
                }
            }

            /// <summary>
            /// Shared base for the temporary snapping operators. It records when its hotkey goes
            /// down, and on key-up it calls ToggleSnapping if the press was shorter than the
            /// stream-line click timing and the sticky option is enabled. Subclasses only supply
            /// ToggleSnapping.
            /// </summary>
            public class ShortCutOpBaseEnableSnappingTemporary : ShortCutOpSnappingSetting
            {
                /// <summary>
                /// True only between a matched OnKeyDown and the next OnKeyUp. OnKeyUp uses it to
                /// ignore key-ups that did not follow this operator's hotkey.
                /// </summary>
                bool hotKeyDown = false;               
                /// <summary>
                /// Timer reading taken at the matched key-down. It is compared with the reading at
                /// key-up to measure how long the key was held.
                /// </summary>
                float hotKeyDownTime = 0.0f;

                /// <summary>
                /// Every construction adds this instance to SnappingTemporaryOps, and through the
                /// base constructor also to topPriorityTools. Building the same operator twice
                /// would register it twice in both lists.
                /// </summary>
                public ShortCutOpBaseEnableSnappingTemporary (ModelDesigner modelDesigner)
                : base(modelDesigner)
                {
                    description = "Enable related snapping while the hotkey is being pressed down. " +
                        "If hotkey tap time is smaller than 'StreamLine Click Event Timing', " +
                        "it will toggle the related snapping persistently, provided 'Temporary snapping hotkey sticky enabled' option is enabled.";
                    // Subclass constructors run after this one and set executable back to true.
                    // canNotBeExecutedByKey is not reset there, so it stays true for every
                    // temporary snapping subclass as well.
                    executable = false;
                    canbeUserDisable = false;
                    usingMouseButton = false;

                    //Different from other ShortCutsnapping Tools, this base class is to be used by other classes,
                    //thus its self, itself can not be executed by key.
                    canNotBeExecutedByKey = true;

                    //Add itself into the temporary_Snapping ops
                    this.modelDesigner.shortCutToolManager.SnappingTemporaryOps.Add(this);
                }

                /// <summary>
                /// Starts timing a press, but only when KeyMatched reports this operator's hotkey.
                /// If the key-down arrives again before any key-up, the start time is overwritten,
                /// so the press is measured from the last matched key-down.
                /// </summary>
                public void OnKeyDown()
                {
                    if (KeyMatched())
                    {
                        hotKeyDown = true;
                        // Uses the same absolute timer that OnKeyUp reads, so that the difference
                        // between the two readings is a valid duration.
                        hotKeyDownTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                    }
                }

                /// <summary>
                /// Ends a press that OnKeyDown started. The key is not checked again here, so the
                /// first OnKeyUp call after a matched key-down is the one that closes the press.
                /// </summary>
                public void OnKeyUp()
                {
                    if (hotKeyDown)
                    {
                        // Example: key-down read 10.00 and key-up reads 10.15, giving 0.15. With a
                        // timing threshold of 0.2 and sticky mode on, 0.15 < 0.2, so snapping is
                        // toggled. A 0.25 hold, or sticky mode off, toggles nothing.
                        if (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - hotKeyDownTime < ModelDesigner.StreamLineClickEventTimingUsed 
                            && AnimationDesignGraphicWindow.TemporarySnappingHotKeyStickyEnabled)
                        {
                            ToggleSnapping();
                        }
                        //Reset it anyway
                        hotKeyDown = false;
                    }
                }

                /// <summary>
                /// Empty hook that subclasses override to flip their own snapping flag. Calling it
                /// on the base class changes nothing.
                /// </summary>
                public virtual void ToggleSnapping() { }

            }

            //Operators that can change snapping settings, such as enable snapping to ..
            public class ShortCutOpSnappingSetting : ShortCutSnappingTools
            {
                /// <summary>
                /// Operators that change snapping settings are marked to run unconditionally and
                /// are added to topPriorityTools. Both steps depend on
                /// modelDesigner.shortCutToolManager already existing at the time of construction.
                /// </summary>
                public ShortCutOpSnappingSetting(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    //As these are not actual operator, so set this to true
                    canExecuteUnconditionally = true;
                    //Add it into top priority tools
                    this.modelDesigner.shortCutToolManager.topPriorityTools.Add(this);
                }
            }

            /// <summary>
            /// Shortcut that aligns the selection to the object under the cursor. The alignment
            /// itself is done by AlignToUnderPtObject; this class only binds it to a key that the
            /// user can disable.
            /// </summary>
            class ShortCutOpSnapToObject : ShortCutSnappingTools
            {
                public ShortCutOpSnapToObject(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Align Selection To Under Cursor Object";
                    canbeUserDisable = true;
                }

                /// <summary>
                /// Runs the alignment first and then base.Execute, so any shared post-execution
                /// handling in the base sees the selection already aligned.
                /// </summary>
                public override void Execute()
                {
                    modelDesigner.AlignToUnderPtObject();
                    base.Execute();
                }

                /// <summary>
                /// Adds nothing to the base behaviour; no menu or radial entry is refreshed for
                /// this tool.
                /// </summary>
                protected override void OnHotKeyChanged()
                {
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Same as the object alignment shortcut, but it calls AlignToUnderPtObjectPosOnly for
            /// the position-only variant.
            /// </summary>
            class ShortCutOpSnapToObjectPositionOnly : ShortCutSnappingTools
            {
                public ShortCutOpSnapToObjectPositionOnly(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Align Selection To Under Cursor Object Position";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.AlignToUnderPtObjectPosOnly();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Orientation-only variant of the object alignment shortcut, which delegates to
            /// AlignToUnderPtObjectOrientationOnly.
            /// </summary>
            class ShortCutOpSnapToObjectOrientationOnly : ShortCutSnappingTools
            {
                public ShortCutOpSnapToObjectOrientationOnly(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Align Selection To Under Cursor Object Orientation";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.AlignToUnderPtObjectOrientationOnly();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Aligns the selection to the mesh under the cursor through AlignToUnderPtMesh. Flags
            /// and ordering are the same as for the object alignment shortcuts.
            /// </summary>
            class ShortCutOpSnapToMesh : ShortCutSnappingTools
            {
                public ShortCutOpSnapToMesh(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Align Selection To Under Cursor Mesh";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.AlignToUnderPtMesh();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Position-only variant of the mesh alignment, which delegates to
            /// AlignToUnderPtMeshPosOnly.
            /// </summary>
            class ShortCutOpSnapToMeshPositionOnly : ShortCutSnappingTools
            {
                public ShortCutOpSnapToMeshPositionOnly(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Align Selection To Under Cursor Mesh Position";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.AlignToUnderPtMeshPosOnly();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Orientation-only variant of the mesh alignment, which delegates to
            /// AlignToUnderPtMeshOrientationOnly.
            /// </summary>
            class ShortCutOpSnapToMeshOrientationOnly : ShortCutSnappingTools
            {
                public ShortCutOpSnapToMeshOrientationOnly(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Align Selection To Under Cursor Mesh Orientation";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.AlignToUnderPtMeshOrientationOnly();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Moves the selection by the last measured offset. It also has a redirect form that
            /// moves in the opposite direction.
            /// </summary>
            class ShortCutOpMoveByLastMeasurement : ShortCutSnappingTools
            {
                public ShortCutOpMoveByLastMeasurement(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Move By Last Measurement";
                    canbeUserDisable = true;

                    // Marks this tool as having a second action, which ExecuteRedirect supplies
                    // below.
                    hasRedirectFunction = true;
                }

                public override void Execute()
                {
                    modelDesigner.MoveByLastMeasurement();

                    base.Execute();
                }

                /// <summary>
                /// Redirect action: performs the move in the opposite direction, then calls the
                /// base redirect handler.
                /// </summary>
                public override void ExecuteRedirect()
                {
                    modelDesigner.MoveByLastMeasurementOppositeDirection();

                    base.ExecuteRedirect();
                }

                /// <summary>
                /// Whenever the hotkey changes, this appends the new key string to the menu
                /// caption, rebinds relatedMenus and updates the radial menu item that has this
                /// name in the common tools group.
                /// </summary>
                protected override void OnHotKeyChanged()
                {
                    //Update menu text and key stroke
                    modelDesigner.mainForm.mnuMoveByLastMeasurement.Text = "Move By Last Measurement    " + GetHotKeyString(true);

                    //Need to re-bind the menus here
                    this.relatedMenus = new ArrayList();
                    // A new list replaces the old one, so relatedMenus holds exactly this single
                    // menu item after every hotkey change instead of piling up duplicates.
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuMoveByLastMeasurement);

                    //Need to update the related radial menu items' display too
                    modelDesigner.radialMenuManager.SetHotKeyString(RadialMenuManager.commonToolsGroupName, "Move By Last Measurement", GetHotKeyString(true));

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// X-axis-only version of move by last measurement, with an opposite-direction
            /// redirect.
            /// </summary>
            class ShortCutOpMoveByLastMeasurementX : ShortCutSnappingTools
            {
                public ShortCutOpMoveByLastMeasurementX(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Move By Last Measurement X";
                    canbeUserDisable = true;
                    hasRedirectFunction = true;
                }

                public override void Execute()
                {
                    modelDesigner.MoveByLastMeasurementX();

                    base.Execute();
                }

                public override void ExecuteRedirect()
                {
                    modelDesigner.MoveByLastMeasurementXOppositeDirection();

                    base.ExecuteRedirect();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuMoveByLastMeasurementX.Text = "Move By Last Measurement X    " + GetHotKeyString(true);

                    //Need to re-bind the menus here
                    this.relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuMoveByLastMeasurementX);

                    // The radial item is looked up by the exact text "Move By Last MeasurementX"
                    // (no space before X), so this string must match the name used when the radial
                    // menu item was created.
                    modelDesigner.radialMenuManager.SetHotKeyString(RadialMenuManager.commonToolsGroupName, "Move By Last MeasurementX", GetHotKeyString(true));

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Y-axis-only version of move by last measurement, with an opposite-direction
            /// redirect.
            /// </summary>
            class ShortCutOpMoveByLastMeasurementY : ShortCutSnappingTools
            {
                public ShortCutOpMoveByLastMeasurementY(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Move By Last Measurement Y";
                    canbeUserDisable = true;
                    hasRedirectFunction = true;
                }

                public override void Execute()
                {
                    modelDesigner.MoveByLastMeasurementY();

                    base.Execute();
                }

                public override void ExecuteRedirect()
                {
                    modelDesigner.MoveByLastMeasurementYOppositeDirection();

                    base.ExecuteRedirect();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuMoveByLastMeasurementY.Text = "Move By Last Measurement Y    " + GetHotKeyString(true);

                    //Need to re-bind the menus here
                    this.relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuMoveByLastMeasurementY);

                    // Radial lookup uses "Move By Last MeasurementY" exactly as written, without a
                    // space.
                    modelDesigner.radialMenuManager.SetHotKeyString(RadialMenuManager.commonToolsGroupName, "Move By Last MeasurementY", GetHotKeyString(true));

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Z-axis-only version of move by last measurement, with an opposite-direction
            /// redirect.
            /// </summary>
            class ShortCutOpMoveByLastMeasurementZ : ShortCutSnappingTools
            {
                public ShortCutOpMoveByLastMeasurementZ(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Move By Last Measurement Z";
                    canbeUserDisable = true;
                    hasRedirectFunction = true;
                }

                public override void Execute()
                {
                    modelDesigner.MoveByLastMeasurementZ();

                    base.Execute();
                }

                public override void ExecuteRedirect()
                {
                    modelDesigner.MoveByLastMeasurementZOppositeDirection();

                    base.ExecuteRedirect();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuMoveByLastMeasurementZ.Text = "Move By Last Measurement Z    " + GetHotKeyString(true);

                    //Need to re-bind the menus here
                    this.relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuMoveByLastMeasurementZ);

                    // Radial lookup uses "Move By Last MeasurementZ" exactly as written, without a
                    // space.
                    modelDesigner.radialMenuManager.SetHotKeyString(RadialMenuManager.commonToolsGroupName, "Move By Last MeasurementZ", GetHotKeyString(true));

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Move by last measurement restricted to the XY plane, with an opposite-direction
            /// redirect.
            /// </summary>
            class ShortCutOpMoveByLastMeasurementXY : ShortCutSnappingTools
            {
                public ShortCutOpMoveByLastMeasurementXY(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Move By Last Measurement XY";
                    canbeUserDisable = true;
                    hasRedirectFunction = true;
                }

                public override void Execute()
                {
                    modelDesigner.MoveByLastMeasurementXY();

                    base.Execute();
                }

                public override void ExecuteRedirect()
                {
                    modelDesigner.MoveByLastMeasurementXYOppositeDirection();

                    base.ExecuteRedirect();
                }

                /// <summary>
                /// Unlike the single-axis tools, this one only refreshes the menu caption and
                /// relatedMenus; no radial menu entry is updated.
                /// </summary>
                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuMoveByLastMeasurementXY.Text = "Move By Last Measurement XY    " + GetHotKeyString(true);

                    this.relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuMoveByLastMeasurementXY);

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Move by last measurement restricted to the YZ plane, with an opposite-direction
            /// redirect.
            /// </summary>
            class ShortCutOpMoveByLastMeasurementYZ : ShortCutSnappingTools
            {
                public ShortCutOpMoveByLastMeasurementYZ(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Move By Last Measurement YZ";
                    canbeUserDisable = true;
                    hasRedirectFunction = true;
                }

                public override void Execute()
                {
                    modelDesigner.MoveByLastMeasurementYZ();

                    base.Execute();
                }

                public override void ExecuteRedirect()
                {
                    modelDesigner.MoveByLastMeasurementYZOppositeDirection();

                    base.ExecuteRedirect();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuMoveByLastMeasurementYZ.Text = "Move By Last Measurement YZ    " + GetHotKeyString(true);

                    this.relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuMoveByLastMeasurementYZ);

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Move by last measurement restricted to the ZX plane, with an opposite-direction
            /// redirect.
            /// </summary>
            class ShortCutOpMoveByLastMeasurementZX : ShortCutSnappingTools
            {
                public ShortCutOpMoveByLastMeasurementZX(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Move By Last Measurement ZX";
                    canbeUserDisable = true;
                    hasRedirectFunction = true;
                }

                public override void Execute()
                {
                    modelDesigner.MoveByLastMeasurementZX();

                    base.Execute();
                }

                /// <summary>
                /// Here the base redirect handler runs before the opposite-direction move, which is
                /// the reverse of the order in the other redirect methods in this file.
                /// </summary>
                public override void ExecuteRedirect()
                {
                    base.ExecuteRedirect();

                    modelDesigner.MoveByLastMeasurementZXOppositeDirection();
                }
              
                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuMoveByLastMeasurementZX.Text = "Move By Last Measurement ZX    " + GetHotKeyString(true);

                    this.relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuMoveByLastMeasurementZX);

                    base.OnHotKeyChanged();
                }
            }

            #endregion

            #region Modeling Manipulation operation

            /// <summary>
            /// Base for the manipulator and pivot shortcuts. It places each one in the manager's
            /// manipulator group, gives it the common modeling color and adds it to
            /// shortCutManipulatorTools.
            /// </summary>
            public class ShortCutModelingManipulation : ShortCutModelingOperation
            {
                public ShortCutModelingManipulation(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    // The group name is read from the manager at construction time, so a later
                    // change to manipulatorToolGroupName does not reach tools that already exist.
                    groupName = this.modelDesigner.shortCutToolManager.manipulatorToolGroupName;
                    groupColor = CommonModelingEdgeColor;

                    // Registration happens on every construction, so each instance built here
                    // appears once in shortCutManipulatorTools.
                    this.modelDesigner.shortCutToolManager.shortCutManipulatorTools.Add(this);
                }


                /// <summary>
                /// Always returns true, so wherever ModeMatched is checked, these shortcuts count
                /// as valid in every modeling mode.
                /// </summary>
                public override bool ModeMatched()
                {
                    return true;
                }

            }

            /// <summary>
            /// Switches the active manipulator to Move. The RadialMenuCheckControl ties this tool
            /// to mnuMoveManipulator so that the radial menu can show its checked state.
            /// </summary>
            class ShortCutTurnOnMoveManipulator : ShortCutModelingManipulation
            {
                public ShortCutTurnOnMoveManipulator(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Turn On Move-Manipulator";
                    toolNameInternal = "Turn On/Off Move_Manipulator";
                    canbeUserDisable = true;
                    // Flags the tool through isOnStreamLineExitCommandTool, which the four
                    // manipulator shortcuts all set and the pivot shortcuts do not.
                    isOnStreamLineExitCommandTool = true;

                    // rmc is created after toolName is set, and it is passed the same display
                    // text, so the radial entry and the tool share one label.
                    rmc = new RadialMenuCheckControl(this, "Turn On Move-Manipulator", this.modelDesigner.mainForm.mnuMoveManipulator, false, null);
                }

                /// <summary>
                /// Delegates to SetMoveManipulator3 and then runs the shared base handling.
                /// </summary>
                public override void Execute()
                {
                    modelDesigner.SetMoveManipulator3();

                    base.Execute();
                }

                /// <summary>
                /// Refreshes three places that show the hotkey (menu caption, relatedMenus and the
                /// bottom bar tooltips) and then calls the base.
                /// </summary>
                protected override void OnHotKeyChanged()
                {
                    //Update menu text and key stroke
                    modelDesigner.mainForm.mnuMoveManipulator.Text = "Move Manipulator    " + GetHotKeyString(true);

                    //Need to re-bind the menus here
                    this.relatedMenus = new ArrayList();
                    // The list is replaced rather than appended to, so after repeated hotkey
                    // changes it still contains only mnuMoveManipulator.
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuMoveManipulator);

                    //Also update mnu tooltip
                    modelDesigner.mainForm.modellingControlBottomBar.SetMoveToolTips(GetHotKeyString(true), this);

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Rotation version of the manipulator shortcut. It is wired to mnuRotateManipulator
            /// and SetRotateManipulator3, and its tooltips are updated through SetRotateToolTips.
            /// </summary>
            class ShortCutTurnOnRotateManipulator : ShortCutModelingManipulation
            {
                public ShortCutTurnOnRotateManipulator(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Turn On Rotation-Manipulator";
                    toolNameInternal = "Turn On/Off Rotation_Manipulator";
                    canbeUserDisable = true;
                    isOnStreamLineExitCommandTool = true;
                    rmc = new RadialMenuCheckControl(this, "Turn On Rotation-Manipulator", this.modelDesigner.mainForm.mnuRotateManipulator, false, null);
                }

                public override void Execute()
                {
                    modelDesigner.SetRotateManipulator3();

                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    //Update menu text and key stroke
                    modelDesigner.mainForm.mnuRotateManipulator.Text = "Rotate Manipulator    " + GetHotKeyString(true);

                    //Need to re-bind the menus here
                    this.relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuRotateManipulator);

                    //Also update mnu tooltip
                    modelDesigner.mainForm.modellingControlBottomBar.SetRotateToolTips(GetHotKeyString(true), this);

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Scale version of the manipulator shortcut. It is wired to mnuScaleManipulator and
            /// SetScaleManipulator3, and its tooltips are updated through SetScaleToolTips.
            /// </summary>
            class ShortCutTurnOnScaleManipulator : ShortCutModelingManipulation
            {
                public ShortCutTurnOnScaleManipulator(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Turn On Scale-Manipulator";
                    toolNameInternal = "Turn On/Off Scale_Manipulator";
                    canbeUserDisable = true;
                    isOnStreamLineExitCommandTool = true;
                    rmc = new RadialMenuCheckControl(this, "Turn On Scale-Manipulator", this.modelDesigner.mainForm.mnuScaleManipulator, false, null);
                }

                public override void Execute()
                {
                    modelDesigner.SetScaleManipulator3();

                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    //Update menu text and key stroke
                    modelDesigner.mainForm.mnuScaleManipulator.Text = "Scale Manipulator    " + GetHotKeyString(true);

                    //Need to re-bind the menus here
                    this.relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuScaleManipulator);

                    //Also update mnu tooltip
                    modelDesigner.mainForm.modellingControlBottomBar.SetScaleToolTips(GetHotKeyString(true), this);

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Universal version of the manipulator shortcut. It is wired to
            /// mnuUniversalManipulator and SetUniversalManipulator3, and its tooltips are updated
            /// through SetUMToolTips.
            /// </summary>
            class ShortCutTurnOnUniversalManipulator : ShortCutModelingManipulation
            {
                public ShortCutTurnOnUniversalManipulator(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Turn On Universal-Manipulator";
                    toolNameInternal = "Turn On/Off Universal_Manipulator";
                    canbeUserDisable = true;
                    isOnStreamLineExitCommandTool = true;
                    rmc = new RadialMenuCheckControl(this, "Turn On Universal-Manipulator", this.modelDesigner.mainForm.mnuUniversalManipulator, false, null);
                }

                public override void Execute()
                {
                    modelDesigner.SetUniversalManipulator3();

                    base.Execute();
                }

                /// <summary>
                /// Same refresh order as the other manipulator tools: caption, relatedMenus, bottom
                /// bar tooltip and then the base handler.
                /// </summary>
                protected override void OnHotKeyChanged()
                {
                    //Update menu text and key stroke
                    modelDesigner.mainForm.mnuUniversalManipulator.Text = "Universal Manipulator    " + GetHotKeyString(true);

                    //Need to re-bind the menus here
                    this.relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuUniversalManipulator);

                    //Also update mnu tooltip
                    modelDesigner.mainForm.modellingControlBottomBar.SetUMToolTips(GetHotKeyString(true), this);



                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Sets the manipulator pivot to world position. The trailing true passed to
            /// RadialMenuCheckControl is what separates the three pivot tools from the manipulator
            /// tools.
            /// </summary>
            class ShortCutPivotWorld : ShortCutModelingManipulation
            {
                public ShortCutPivotWorld(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Pivot(World)";
                    canbeUserDisable = true;

                    //Need to update the conditional radio button menu here
                    rmc = new RadialMenuCheckControl(this, toolName, this.modelDesigner.mainForm.mnuManipulatroPivotPosWorld, false, null, true);
                }

                /// <summary>
                /// Selects the pivot by checking the bottom bar's world radio button. The pivot
                /// mode itself changes through whatever handling that control has.
                /// </summary>
                public override void Execute()
                {
                    modelDesigner.mainForm.modellingControlBottomBar.rdbWorldPos.Checked = true;

                    base.Execute();
                }
                protected override void OnHotKeyChanged()
                {
                    //Update menu text and key stroke
                    modelDesigner.mainForm.mnuManipulatroPivotPosWorld.Text = "World    " + GetHotKeyString(true);

                    //Need to re-bind the menus here
                    this.relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuManipulatroPivotPosWorld);

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Sets the manipulator pivot to object position by checking rdbLocalPos on the bottom
            /// bar.
            /// </summary>
            class ShortCutPivotObject : ShortCutModelingManipulation
            {
                public ShortCutPivotObject(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Pivot(Object)";
                    canbeUserDisable = true;

                    rmc = new RadialMenuCheckControl(this, toolName, this.modelDesigner.mainForm.mnuManipulatroPivotPosObject, false, null, true);
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.modellingControlBottomBar.rdbLocalPos.Checked = true;

                    base.Execute();
                }
                /// <summary>
                /// Caption becomes "Object" followed by the hotkey string, and relatedMenus is
                /// reset to hold only the object pivot menu item.
                /// </summary>
                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuManipulatroPivotPosObject.Text = "Object    " + GetHotKeyString(true);

                    //Need to re-bind the menus here
                    this.relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuManipulatroPivotPosObject);

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Sets the manipulator pivot to selection position by checking rdbSelectionPos on the
            /// bottom bar.
            /// </summary>
            class ShortCutPivotSelection : ShortCutModelingManipulation
            {
                public ShortCutPivotSelection(ModelDesigner modelDesigner)
                    : base(modelDesigner)
                {
                    toolName = "Pivot(Selection)";
                    canbeUserDisable = true;

                    rmc = new RadialMenuCheckControl(this, toolName, this.modelDesigner.mainForm.mnuManipulatroPivotPosSelection, false, null, true);
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.modellingControlBottomBar.rdbSelectionPos.Checked = true;

                    base.Execute();
                }
                /// <summary>
                /// Caption becomes "Selection" followed by the hotkey string, and relatedMenus is
                /// reset to hold only the selection pivot menu item.
                /// </summary>
                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuManipulatroPivotPosSelection.Text = "Selection    " + GetHotKeyString(true);

                    //Need to re-bind the menus here
                    this.relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuManipulatroPivotPosSelection);

                    base.OnHotKeyChanged();
                }
            }
            #endregion
        }
        #endregion
    }
}
