/*
 * Provides the shared lifecycle and default behaviour for the model designer's visual tools. The
 * constructor registers the tool with the main form and the designer's visual tool list, and ties
 * a toggle check box to the designer's current operation: checking the box makes this tool
 * current, and unchecking it calls Exit and clears it. Begin and Exit both cancel the side process
 * thread and clear snapping, show or hide the option control and float window, and reset per-tool
 * state through ClearInnerInfo. Most other members are virtual flags and event hooks for
 * subclasses; several hooks discard cached state by default, and channel mode changes which
 * options apply.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LanlaNor.AnimationDesign
{
    public class BaseModelingOperation : BaseLiveOnOperation
    {
        protected ModelDesigner modelDesigner = null;
        protected CheckBox cbxControl;
        protected Control opControl;
        /// <summary>
        /// When true, Begin leaves the option control invisible and FloatFormOptionControl returns
        /// null, but Exit still hides the control.
        /// </summary>
        protected bool opControlHidden = false;
        /// <summary>
        /// When set, Begin calls ConstrainObjectSelection(true, false) on the designer after
        /// opening the float window.
        /// </summary>
        protected bool constraintObjectSelectionToOneOnAtivated = false;
        public GroupBox gbxSettings = null;

        protected bool floatingFormSuppressed = false;
        /// <summary>The option control the visual tool float control holds while the tool runs (none when the float form is suppressed).</summary>
        public Control FloatFormOptionControl
        {
            // Returns null if either flag is set, and otherwise the option control, which may
            // itself be null.
            get { return floatingFormSuppressed || opControlHidden ? null : opControl; }
        }
        public bool controlPositionUnchangedInFloatForm = false;
        protected bool isInChanneledOperationMode = false;
        /// <summary>
        /// Maps the number keys 1 to 9 to a segment count by testing them in ascending order, so
        /// the lowest key held wins: with 2 and 5 both down the result is 2. Returns -1 when none
        /// of them is down, so callers must treat negative values as no request.
        /// </summary>
        public static int GetNumSegsFromKeyDown(ModelDesigner modelDesigner)
        {
            int numSegments = -1;
            if (modelDesigner.mainForm.Key_N1_Down)
            {
                numSegments = 1;
            }
            else if (modelDesigner.mainForm.Key_N2_Down)
            {
                numSegments = 2;
            }
            else if (modelDesigner.mainForm.Key_N3_Down)
            {
                numSegments = 3;
            }
            else if (modelDesigner.mainForm.Key_N4_Down)
            {
                numSegments = 4;
            }
            else if (modelDesigner.mainForm.Key_N5_Down)
            {
                numSegments = 5;
            }
            else if (modelDesigner.mainForm.Key_N6_Down)
            {
                numSegments = 6;
            }
            else if (modelDesigner.mainForm.Key_N7_Down)
            {
                numSegments = 7;
            }
            else if (modelDesigner.mainForm.Key_N8_Down)
            {
                numSegments = 8;
            }
            else if (modelDesigner.mainForm.Key_N9_Down)
            {
                numSegments = 9;
            }
            return numSegments;
        }


        public bool IsInChanneledOperationMode
        {
            get
            {
                return isInChanneledOperationMode;
            }
        }

        protected bool externalCallUsingInternalOptions = false;
        /// <summary>
        /// True only in channel mode, when SetExternalCallUsingInternalOptions has not been called,
        /// and when the streamline tool option panel is not showing this tool's own option control.
        /// Any one of those conditions makes it false.
        /// </summary>
        protected bool ExternalCallAndNotUsingInternalOptions
        {
            get
            {
                if (!isInChanneledOperationMode)
                {
                    return false;
                }

                if (externalCallUsingInternalOptions)
                {
                    return false;
                }

                // If the visible streamline panel belongs to an operation whose option control is
                // this one, the tool's internal options are on screen, so they count as in use.
                if (modelDesigner.streamLineToolOptionControl.Visible && modelDesigner.streamLineToolOptionControl.operation.GetToolOptionControl() == opControl)
                {
                    return false;
                }

                return true;
            }
        }


        
        protected bool vertexShouldPresented = false;
        public virtual bool VertexShouldPresented
        {
            get
            {
                return vertexShouldPresented;
            }
        }

        public virtual bool EdgesOnSelectedObjectMustShow
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// True while the designer is running a cancel command or while the selection mode manager
        /// is turning on; subclasses can use it to tell an exit caused by cancelling from an
        /// ordinary one.
        /// </summary>
        protected bool ExitingOnCancleMode
        {
            get
            {
                return modelDesigner.cancelingActionCommandIsExecuting || modelDesigner.transformManager.selectionModeManager.turningOn;
            }
        }

        protected bool allowSelectAtPointOnly = false;
        public bool AllowSelectAtPointOnly
        {
            get
            {
                return allowSelectAtPointOnly;
            }
        }

        /// <summary>
        /// Follows the virtual ItemSelectionOpLocked, so a subclass override of that property also
        /// changes this result.
        /// </summary>
        public bool PathSelectionOpLocked
        {
            get
            {
                return ItemSelectionOpLocked;
            }
        }

        protected bool itemSelectionOpSuppressed = false;
        public virtual bool ItemSelectionSuppressed
        {
            get
            {
                return itemSelectionOpSuppressed;
            }
        }
        
        protected bool itemSelectionOpLocked = false;
        public virtual bool ItemSelectionOpLocked
        {
            get
            {
                return itemSelectionOpLocked;
            }
        }
        
        protected bool itemTransformOpLocked = false;
        public virtual bool ItemTransformOpLocked
        {
            get
            {
                return itemTransformOpLocked;
            }
        }

        protected bool itemTransformOpOnAllTime = false;
        public virtual bool ItemTransformOpOnAllTime
        {
            get
            {
                return itemTransformOpOnAllTime;
            }
        }

        public virtual bool TabControlFocused
        {
            get
            {
                return false;
            }
        }

        public virtual bool AllowInternalUndoRedo
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// By default the tool counts as busy for as long as the graphic window's side process
        /// thread is running.
        /// </summary>
        public virtual bool OperationHanging
        {
            get
            {
                if (AbstractGraphicWindow.IsSideProcessThreadOn)
                {
                    return true;
                }
                return false;
            }
        }

        public virtual bool OperationTargetCaptured
        {
            get
            {
                return false;
            }
        }

        
        public virtual bool ManipulatorRederBlocked
        {
            get
            {
                return false;
            }
        }
        
        public virtual bool ItemClearActionDisabled
        {
            get
            {
                return false;
            }
        }
        
        public virtual bool RadialMenuDisabled
        {
            get
            {
                return false;
            }
        }

        public virtual bool CanPerformMouseUpSelectionClearAction
        {
            get
            {
                return false;
            }
        }

        public virtual bool PointSelectBolcked
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Keys that must all be held for shortcut keys to stay enabled; subclasses fill this list
        /// or override InternalHotKeys.
        /// </summary>
        protected ArrayList internalHotKeys = new ArrayList();
        protected virtual ArrayList InternalHotKeys
        {
            get
            {
                return internalHotKeys;
            }
        }
        /// <summary>
        /// Disabled while any of the five mouse buttons is down on the selected present target.
        /// Otherwise, disabled as soon as one listed hot key is not pressed, and enabled only when
        /// every listed key is held. Example: with hot keys Ctrl and Shift and only Ctrl pressed,
        /// the result is true. With an empty list and no mouse button down, the loop never runs and
        /// the result is false.
        /// </summary>
        public virtual bool ShortCutKeyDisabled
        {
            get
            {
                if(!modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown && !modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseMiddleBtnDown && !modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseRightBtnDown &&
                    !modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseX1BtnDown && !modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseX2BtnDown)
                {
                    foreach (Keys key in InternalHotKeys)
                    {
                        if (!modelDesigner.mainForm.keyboardControler.pressedDownKeys.Contains(key))
                        {
                            return true;
                        }
                    }
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The exact inverse of ShortCutKeyDisabled unless overridden.
        /// </summary>
        public virtual bool CanExitOnCompositeToolHotKey
        {
            get
            {
                if (ShortCutKeyDisabled)
                {
                    return false;
                }
                return true;
            }
        }
        
        public virtual bool HighlightSubobjectRenderZClearEnabled
        {
            get
            {
                return false;
            }
        }
        
        public virtual bool UsingManipulator
        {
            get
            {
                return false;
            }
        }
        
        public virtual ReferenceVector3 InterestPoint
        {
            get
            {
                return null;
            }
        }

        protected bool hideVertexRender = false;
        public virtual bool HideVertexRender
        {
            get
            {
                return hideVertexRender;
            }
        }

        protected bool isNormalSleepMethod = true;

        /// <summary>
        /// When a subclass clears this, Exit no longer calls InterruptActivationThread, leaving the
        /// interrupt to the subclass.
        /// </summary>
        protected bool isNormalInterruptMethod = true;
        /// <summary>
        /// Begin resets this to true on every activation; while it is false,
        /// InterruptActivationThread does nothing.
        /// </summary>
        public bool canInterruptCompositeThread = true;
        
        protected bool itemHighlightBlocked = false;
        public virtual bool ItemHighlightBlocked
        {
            get
            {
                return itemHighlightBlocked;
            }
        }

        protected bool hilightItemUnDefined = false;
        public virtual bool HilightItemUnDefined
        {
            get
            {
                return hilightItemUnDefined;
            }
        }
        
        protected bool vertexHilightBlocked = false;
        public virtual bool VertexHilightBlocked
        {
            get
            {
                return vertexHilightBlocked;
            }
        }
        
        protected bool edgeHilightBlocked = false;
        public virtual bool EdgeHilightBlocked
        {
            get
            {
                return edgeHilightBlocked;
            }
        }
        protected bool polygonHilightBlocked = false;
        public virtual bool PolygonHilightBlocked
        {
            get
            {
                return polygonHilightBlocked;
            }
        }
        public virtual bool StreamlineEngineSetContextItemOnMouseDown
        {
            get
            {
                return false;
            }
        }
        
        public virtual bool AllElementsCanBeHilghted
        {
            get
            {
                return false;
            }
        }
        public virtual bool MouseWheelZoomViewDisabled
        {
            get
            {
                return false;
            }
        }

        
        public bool canSelectThroughManipulator = false;
        public bool canActiveInAllModes = false;
        /// <summary>
        /// The check box and option control may be null. Without a check box the tool gets no main
        /// form link, no tool name from the box text and no CheckedChanged handler, but it is still
        /// added to the designer's visual tool list.
        /// </summary>
        public BaseModelingOperation(ModelDesigner modelDesigner, CheckBox cbxControl, Control opControl)
            : base(modelDesigner.graphicWindow)
        {
            this.modelDesigner = modelDesigner;
            this.cbxControl = cbxControl;
            this.opControl = opControl;
            if (this.cbxControl != null)
            {
                this.modelDesigner.mainForm.AddControlToolLink_Visual(this.cbxControl, this);
            }
            this.modelDesigner.visualTools.Add(this);
            if (this.cbxControl != null)
            {
                this.toolName = this.cbxControl.Text;
            }
            if (this.cbxControl != null)
            {
                // From here on, changes to the box drive the designer's current operation through
                // cbxControl_CheckedChanged.
                this.cbxControl.CheckedChanged += new EventHandler(cbxControl_CheckedChanged);
            }
        }
        
        public virtual ArrayList GetOperationCueStrs()
        {
            return null;
        }
        public virtual ArrayList ObjectsOfInterest
        {
            get
            {
                return null;
            }
        }

        public virtual void OnPreferenceCustomized()
        {
        }

        public virtual object GrapRecordData()
        {
            return null;
        }
        public virtual void SetRecordData(object objRecord)
        {
        }

        bool controlRegionSet = false;
        /// <summary>
        /// Checking makes this the current operation unless it already is, which avoids reassigning
        /// the same tool. Unchecking runs Exit first and only then clears CurrentOperation, and
        /// only if this tool is still the current one, so a tool that has already been replaced is
        /// not cleared.
        /// </summary>
        private void cbxControl_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxControl.Checked)
            {
                if (modelDesigner.currentOperation != this)
                {
                    modelDesigner.CurrentOperation = this;
                }
            }
            else
            {
                Exit();
                if (modelDesigner.currentOperation == this)
                {
                    modelDesigner.CurrentOperation = null;
                }
            }
        }

        private void cbxControl_Paint(object sender, PaintEventArgs e)
        {
            if (!controlRegionSet)
            {
                controlRegionSet = true;
                int arc = 13;
                System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
                gp.StartFigure();
                gp.AddArc(0, 0, arc, arc, 180, 90);
                gp.AddLine(arc, 0, cbxControl.Width - arc - 1, 0);
                gp.AddArc(cbxControl.Width - arc - 1, 0, arc, arc, 270, 90);
                gp.AddLine(cbxControl.Width, arc, cbxControl.Width, cbxControl.Height - arc);
                gp.AddArc(cbxControl.Width - arc - 1, cbxControl.Height - arc - 1, arc, arc, 0, 90);
                gp.AddLine(cbxControl.Width - arc - 1, cbxControl.Height, arc, cbxControl.Height);
                gp.AddArc(0, cbxControl.Height - arc - 1, arc, arc, 90, 90);
                gp.CloseFigure();
                cbxControl.Region = new Region(gp);
            }
            
            using (Brush brush = new SolidBrush(cbxControl.Checked ? Color.SkyBlue : cbxControl.Parent.BackColor))
            {
                e.Graphics.FillRectangle(brush, 0, 0, cbxControl.Width, cbxControl.Height);
            }
            SizeF sizeF = e.Graphics.MeasureString(cbxControl.Text, cbxControl.Font);
            PointF pf = new PointF((cbxControl.Width - sizeF.Width) / 2, (cbxControl.Height - sizeF.Height) / 2);
            if (pf.X < 0)
            {
                pf.X = 0;
            }
            if (pf.Y < 0)
            {
                pf.Y = 0;
            }
            using (Brush brush = new SolidBrush(cbxControl.ForeColor))
            {
                e.Graphics.DrawString(cbxControl.Text, cbxControl.Font, brush, pf);
            }
        }

        /// <summary>
        /// Makes the tool current and then checks its box; because the operation is current by
        /// then, the CheckedChanged handler does not assign it a second time.
        /// </summary>
        public void Activate()
        {
            if (modelDesigner.currentOperation != this)
            {
                modelDesigner.CurrentOperation = this;
            }
            cbxControl.Checked = true;
        }

        public void SetExternalCallUsingInternalOptions()
        {
            externalCallUsingInternalOptions = true;
        }

        /// <summary>
        /// Activation sequence. The side process is cancelled and snapping is cleared before any UI
        /// changes; the box is checked, the option control is shown, per-tool state is reset, the
        /// float window opens, and base.Begin runs last among the setup steps.
        /// </summary>
        public override void Begin()
        {
            LanlaNor.AbstractGraphicWindow.CancelSideProcessThread(graphicWindow);
            modelDesigner.ClearSnappingClerck();

            cbxControl.Checked = true;
            if (opControl != null && !opControlHidden)
            {
                opControl.Visible = true;
            }

            modelDesigner.changeFlags.selectionChanged = true;
            // Channel mode always ends on Begin, and ExitChannelOperation calls ClearInnerInfo
            // again plus ClearInnerInfoOnChannelOperationExit, so subclasses see that cleanup hook
            // on every activation, channeled or not.
            isInChanneledOperationMode = false;
            ClearInnerInfo();
            ExitChannelOperation();

            OpenFloatWindow();

            if (constraintObjectSelectionToOneOnAtivated)
            {
                modelDesigner.ConstrainObjectSelection(true, false);
            }

            // Restores interruptibility that a previous run may have turned off.
            canInterruptCompositeThread = true;


            base.Begin();

            if (isNormalSleepMethod)
            {
                PutActivationThreadToSleep();
            }
        }

        protected void PutActivationThreadToSleep()
        {
        }

        /// <summary>
        /// Subclasses override this to change how the float control is shown; by default it hands
        /// this tool and the main form to PutOnShow.
        /// </summary>
        protected virtual void OpenFloatWindow()
        {
            this.modelDesigner.visualToolFloatControl.PutOnShow(this, this.graphicWindow.mainForm);
        }
        /// <summary>
        /// Teardown mirrors Begin: it cancels the side process, clears snapping, closes the float
        /// control, unchecks and recolours the box, hides the option control, clears per-tool state
        /// and resets the cursor before base.Exit.
        /// </summary>
        public override void Exit()
        {
            LanlaNor.AbstractGraphicWindow.CancelSideProcessThread(graphicWindow);
            modelDesigner.ClearSnappingClerck();
            modelDesigner.visualToolFloatControl.ExitShow();
            

            // Setting Checked raises CheckedChanged when the value actually changes, and that
            // handler clears the designer's current operation if it is this tool.
            cbxControl.Checked = false;
            cbxControl.BackColor = Color.Empty;
            if (opControl != null)
            {
                opControl.Visible = false;
            }

            ClearInnerInfo();
            modelDesigner.graphicWindow.ResetCursor();
            base.Exit();
            // Marks the selection as changed only after base.Exit, so whatever reacts to the flag
            // sees the tool already exited.
            modelDesigner.changeFlags.selectionChanged = true;


            if (isNormalInterruptMethod)
            {
                InterruptActivationThread();
            }
        }

        /// <summary>
        /// Interrupts the composite tool thread only outside channel mode, only while interruption
        /// is allowed, and only if such a thread exists.
        /// </summary>
        protected void InterruptActivationThread()
        {
            if (!isInChanneledOperationMode && canInterruptCompositeThread)
            {
                if (AnimationDesignGraphicWindow.CompositeToolThread != null)
                {
                    AnimationDesignGraphicWindow.InterruptCompositeToolThread();
                }
            }
        }

        public virtual bool ClearHoldingData()
        {
            return false;
        }

        /// <summary>
        /// A right double-click always ends the tool and reports the event as handled.
        /// </summary>
        public bool OnMouseRightButtonDoubleClicked()
        {
            Exit();
            return true;
        }

        public virtual void ResetPrimitiveCreation()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void AfterActionCanceled()
        {
        }

        public virtual void RenderTwo()
        {
        }

        public virtual void RenderMesh()
        {
        }
        public virtual void OnRenderTimerClick()
        {
            
        }
        public virtual void OnLMBDoubleClicked()
        {
        }
        public virtual void OnSceneMouseDown(object sender, MouseEventArgs e)
        { 
        }

        public virtual void OffsetMousePoint(Point ptOld, Point ptNew, int difX, int difY)
        { 
        }

        public virtual void ClearInnerInfo()
        {
        }

        public virtual void ClearInnerInfoOnChannelOperationExit()
        {
        }
        
        
        public virtual bool TransformGizmoDisabled
        {
            get
            {
                return false;
            }
        }
        public virtual void OnActionCancelPerformed()
        {
        }
        
        public virtual void OnComponentVisibleChanged()
        {
        }
        
        public virtual void OnCharacterVisibleChanged()
        {
        }

        public virtual void BeforeAddCharacterFromStore()
        {
        }
        
        /// <summary>
        /// The default implementations of OnCharacterChanged, OnSelectionCleared, OnUndoRedo and
        /// the parameterless OnMeshModified discard cached state through ClearInnerInfo; an
        /// override that skips the base call keeps that state.
        /// </summary>
        public virtual void OnCharacterChanged()
        {
            ClearInnerInfo();
        }

        public virtual void OnCharacterChanged2()
        {
        }
        public virtual void OnComponentSelected(ArrayList components)
        {
        }
        
        public virtual void OnBoneSelected()
        {
        }
        public virtual void OnSelectionCleared()
        {
            ClearInnerInfo();
        }
        public virtual void OnSelectionChanged()
        {
        }

        public virtual void OnSelectionClearOperationFinished()
        {
        }

        public virtual void OnSymmetryEnabledChanged()
        {
        }

        public virtual void BeforeUndoRedoTemporaryKeyChanged()
        {
        }

        public virtual void OnTemporaryKeyConfirmed()
        {
        }

        public virtual void BeforeUndoRedo()
        {
        }
        public virtual void OnUndoRedo()
        {
            ClearInnerInfo();
        }

        public virtual bool Undo()
        {
            return false;
        }
        public virtual bool Redo()
        {
            return false;
        }

        public virtual void OnMeshModified()
        {
            ClearInnerInfo();
        }

        public virtual void OnMeshModified(Component component)
        {
        }
        public virtual void OnCurveModified(ArrayList curveCharacters)
        {
        }
        public virtual void OnEdgeColorChanged()
        {
        }
        public virtual void OnItemTransformed()
        {
        }

        /// <summary>
        /// Clears cached state before entering channel mode, so nothing gathered in normal mode
        /// carries over.
        /// </summary>
        public virtual void SetAsChannelOperation()
        {
            ClearInnerInfo();
            isInChanneledOperationMode = true;
        }
        /// <summary>
        /// Resets both the general and the channel-specific state before leaving channel mode;
        /// Begin calls this on every activation.
        /// </summary>
        public virtual void ExitChannelOperation()
        {
            ClearInnerInfo();
            ClearInnerInfoOnChannelOperationExit();
            isInChanneledOperationMode = false;
        }

        public virtual void OnOperationChannelStart()
        {
        }

        public virtual void OnOperationChannelFinish()
        {
        }

        public virtual void OnSelectionModeExecution()
        {
        }
        public virtual void OnUnitSettingChanged()
        {
        }
        /// <summary>
        /// Saving and loading are delegated only when the option control is a ToolOptionControl;
        /// with any other control, or none, the DataSet is left untouched.
        /// </summary>
        public virtual void SavePrimitiveSettings(System.Data.DataSet ds)
        {
            if (opControl!=null && opControl is ToolOptionControl)
            {
                ((ToolOptionControl)opControl).SaveCustomSettings(ds);
            }
        }
        public virtual void LoadPrimitiveSettings(System.Data.DataSet ds)
        {
            if (opControl != null && opControl is ToolOptionControl)
            {
                ((ToolOptionControl)opControl).LoadCustomSettings(ds);
            }
        }
        public virtual void SavePrimitiveSettingsAsDefault()
        {
        }
        public virtual void LoadDefaultPrimitiveSettings()
        {
        }
        public virtual void CreateCompositeToolFromSettings()
        {
        }
        public virtual void InitializeAfterGraphicEnvironmentCreated()
        {
        }
        public virtual void OnViewChanged()
        {
        }
        public virtual void OnSideProcessStart()
        {
        }
        public virtual void OnSideProcessStage()
        {
        }
        public virtual void OnSideProcessCancel()
        {
        }
        public virtual void OnSideProcessCanceled()
        {
        }

        public virtual bool ShowSplineVertex
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Unlike most flags here, spline vertex highlighting is blocked by default, so a subclass
        /// must override this to allow it.
        /// </summary>
        public virtual bool SplineVertexHighlightBlocked
        {
            get
            {
                return true;
            }
        }

        public virtual bool IsInSplineVertexMode
        {
            get
            {
                return false;
            }
        }

        

        public virtual bool SnappingDisabled
        {
            get
            {
                return false;
            }
        }
    }
}
