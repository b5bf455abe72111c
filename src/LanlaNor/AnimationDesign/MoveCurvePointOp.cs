/*
 * Lets the user drag a point of a spline curve, or one of its tangent handles, in the 3D view,
 * with snapping. A mouse-down captures a cubic point, a CB point or a handle, opens a temporary
 * undo key, records the world start position in initialPt and keeps the curve's own vertices out
 * of snapping. Each left-button mouse move computes a snap point and stores it in updateCueInfo,
 * and the next Update applies it to the curve. Mouse-up confirms or drops the undo key and clears
 * the drag state. Rendering projects every visible handle to screen coordinates in
 * scrTangentPoints, which the next hover test uses.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using LanlaNor.AnimationDesign;


namespace LanlaNor.AnimationDesign
{
	public class MoveCurvePointOp : BaseModelingOperation
    {
        /// <summary>
        /// Backing field for capturedCharacterHolder. It is kept even when the property getter
        /// hides it, so a holder that gains curve break points during the operation reads as null
        /// without being forgotten.
        /// </summary>
        CharacterHolder capturedCharacterHolderInternal = null;
        /// <summary>
        /// Yields the stored holder only while it has no curve break points, otherwise null. The
        /// character, curveCharacter and curve properties below are built on this one, so one null
        /// here makes every one of them null.
        /// </summary>
        private CharacterHolder capturedCharacterHolder
        {
            get
            {
                if (capturedCharacterHolderInternal != null &&
                    !capturedCharacterHolderInternal.HasCurveBreakPoints)
                {
                    return capturedCharacterHolderInternal;
                }
                
                return null;
            }
            set
            {
                capturedCharacterHolderInternal = value;
            }
        }

        /// <summary>
        /// The captured holder, but only when it is not a mesh object. OnMouseDown,
        /// MoveFromCueInfo_Old and UpdateTangent call methods on this value.
        /// </summary>
        private CharacterHolder character
        {
            get
            {
                if (capturedCharacterHolder != null &&
                    !capturedCharacterHolder.isMeshObject)
                {
                    return capturedCharacterHolder;
                }
                return null;
            }
        }

        /// <summary>
        /// Casts the captured object to CurveCharacter, and only while its curve is visible. A
        /// hidden curve therefore stops the drag code in OnMouseMoveCore, which requires this value
        /// to be non-null.
        /// </summary>
        private CurveCharacter curveCharacter
        {
            get
            {
                if (character != null &&
                    ((CurveCharacter)character.CharacterObject).curveVisible)
                {
                    return (CurveCharacter)character.CharacterObject;
                }
                return null;
            }
        }

        /// <summary>
        /// The first curve of the captured character, or null when there is none. All index checks
        /// against capturedPtIndex in this class use this curve.
        /// </summary>
        private Curve curve
        {
            get
            {
                if (curveCharacter != null &&
                    curveCharacter.curves.Count > 0)
                {
                    return (Curve)curveCharacter.curves[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Cubic point being dragged. It is also set when a handle is grabbed, so handle drags can
        /// be told apart only by the two highlight flags.
        /// </summary>
        CubicPoint capturedPt = null;
        /// <summary>
        /// Index of the captured point in curve.points. A value of -1 means nothing is captured;
        /// the handle code checks it against curve.NumPoints before use.
        /// </summary>
        int capturedPtIndex = -1;
        /// <summary>
        /// CB-curve point being dragged. When this is set, OnMouseMoveCore and MoveFromCueInfo take
        /// the CB branch before any cubic-point or handle branch.
        /// </summary>
        CBCurvePoint capturedPtCB = null;

        /// <summary>
        /// Set once a move has actually changed the curve. OnMouseUp reads it to choose between
        /// confirming and dropping the temporary undo key, and Update reads it before undoing on
        /// cancel.
        /// </summary>
        bool changeMade = false;

        /// <summary>
        /// Handle visibility used in channeled mode, or when another operation is current, because
        /// the checkbox in the settings panel is consulted only while this operation is active.
        /// </summary>
        public bool showTangentsInChanneledOperationMode = true;
        bool ShowTangents
        {
            get
            {
                if (isInChanneledOperationMode || modelDesigner.CurrentOperation != this)  
                {
                    //animation mode or not current op
                    return showTangentsInChanneledOperationMode;
                }
                else
                {
                    return modelDesigner.mainForm.vertexModControl.moveCurvePointCtrl.cbxShowTangent.Checked;
                }
            }
        }

        /// <summary>
        /// Last snap point found by OnMouseMoveCore. RenderCore draws it as the snap marker; it is
        /// null when no snap was found.
        /// </summary>
        ReferenceVector3 refSnapPt = null;

        /// <summary>
        /// Scale between stored tangent vectors and the handles on screen. A handle is drawn at
        /// 1/tangentK of the way from the point to the returned tangent point, and a dragged handle
        /// offset d becomes a tangent of tangentK*d. With the default 1.662, a handle dragged 1
        /// unit from the point gives a tangent 1.662 units long.
        /// </summary>
        public float tangentK = 1.662f;

        #region class ScrTangentPoint
        /// <summary>
        /// One on-screen tangent handle: the curve point it belongs to, whether it is the out
        /// handle, its pixel position and whether the mouse is over it. Instances are reused across
        /// frames so that isUnderCursor, set by the hover test, survives re-rendering.
        /// </summary>
        public class ScrTangentPoint
        {
            public CharacterHolder ch;
            public CurveCharacter curveCh;
            public Curve curve;
            public int ptIndex;

            public bool isOutTangent;
            public Vector2 vScr;

            public bool isUnderCursor;
        }
        #endregion

        /// <summary>
        /// Handles from the last render, used for hover tests and for grabbing handles on mouse
        /// down.
        /// </summary>
        ArrayList scrTangentPoints = new ArrayList();
        /// <summary>
        /// Scratch list filled during a render. When the render finishes, its contents replace
        /// scrTangentPoints, so a render never changes the list it is reading to reuse entries.
        /// </summary>
        ArrayList scrTangentPoints_Temp = new ArrayList();

        
                
        /// <summary>
        /// World-space start of the drag. It is the point itself for a point drag, or the displayed
        /// handle position for a handle drag. It is passed as the reference to the snap search.
        /// </summary>
        Vector3 initialPt;

        /// <summary>
        /// Axis most closely aligned with the cursor ray at mouse down; see OnMouseDown for how it
        /// is chosen.
        /// </summary>
        int planeNormalIndex = 0;//0 x 1 y 2 z

        /// <summary>
        /// World-space point position and tangents captured at mouse down for a handle drag. They
        /// are copied into each UpdateCueInfo, so every move frame measures the new handle against
        /// the same starting geometry.
        /// </summary>
        Vector3 vPosition;
        Vector3 inTangent;
        Vector3 outTangent;
        Vector3 inTangentPt;
        Vector3 outTangentPt;
        Vector2 inTangentPtScreen;
        Vector2 outTangentPtScreen;

        /// <summary>
        /// Tangent coupling mode. External callers set it through SetExternalCallSettings;
        /// otherwise it comes from the radio buttons in the settings panel.
        /// </summary>
        bool Symmetric
        {
            get
            {
                if (ExternalCallAndNotUsingInternalOptions)
                    return externalCallSymmetric;
                else
                    return modelDesigner.mainForm.vertexModControl.moveCurvePointCtrl.rdbCurveTangentSymmetry.Checked;
            }
        }

        bool Asymmetric
        {
            get
            {
                if (ExternalCallAndNotUsingInternalOptions)
                    return externalCallAsymmetric;
                else
                    return modelDesigner.mainForm.vertexModControl.moveCurvePointCtrl.rdbCurveTangentAsymmetry.Checked;
            }
        }

        /// <summary>
        /// Half-size in pixels of a handle's hit box and of its drawn square. Both use the same
        /// spline-vertex size, so what is drawn matches what can be grabbed.
        /// </summary>
        public int headSize
        {
            get
            {
                return Curve.SplineVertexSize; 
            }
        }

        bool MoveInViewPlane
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.moveCurvePointCtrl.MoveInViewPlane;
            }
        }

        public override bool ShowSplineVertex
        {
            get
            {
                return true;
            }
        }

        public override bool SplineVertexHighlightBlocked
        {
            get
            {
                return false;
            }
        }

        public override bool SnapToVertex
        {
            get
            {
                return modelDesigner.snappingManager.SnapToVertex;
            }
        }

		public override bool SnapToEdgeMidPoint
		{
			get
			{
				return modelDesigner.snappingManager.SnapToEdgeMidPoint;
			}
		}

		public override bool SnapToEdge
		{
			get
			{
				return modelDesigner.snappingManager.SnapToEdge;
			}
		}

		public override bool SnapToFace
		{
			get
			{
				return modelDesigner.snappingManager.SnapToFace;
			}
		}

		public override bool SnapToPolyCenter
		{
			get
			{
				return modelDesigner.snappingManager.SnapToPolyCenter;
			}
		}

		public override bool SnapToSpline
		{
			get
			{
				return modelDesigner.snappingManager.SnapToSpline;
			}
		}

        /// <summary>
        /// True when plane snapping is switched on in the snapping manager. Otherwise false only
        /// while a transform gizmo is highlighted, so plane snapping is on by default but yields to
        /// a highlighted gizmo.
        /// </summary>
        public override bool SnapToPlane
        {
            get
            {
                if (modelDesigner.snappingManager.SnapToPlane)
                    return true;
                //no transform widget highlited
                if (modelDesigner.transformManager.MotionGismoHighlited)
                    return false;
                
                return true; 
            }
        }

		public override bool SnapToGridPoint
		{
			get
			{
				return modelDesigner.snappingManager.SnapToGridPoint; 
			}
		}

		public override bool SnapToGridLine
		{
			get
			{
				return modelDesigner.snappingManager.SnapToGridLine;
			}
		}

        public override bool SnapToObject
        {
            get
            {
                return modelDesigner.snappingManager.SnapToObject;
            }
        }

        public override bool SnapToMesh
        {
            get
            {
                return modelDesigner.snappingManager.SnapToMesh;
            }
        }


        /// <summary>
        /// When set, every point of the curve is naturalized after a point move, rather than only
        /// the moved point.
        /// </summary>
        public bool NaturalizeWhole
        {
            get
            {
                return modelDesigner.AutoNaturalizeWholeOnSplinePointTransforming;
            }
        }

        /// <summary>
        /// Either auto-naturalize option makes the moved point be naturalized, unless
        /// NaturalizeWhole already applies.
        /// </summary>
        public bool NaturalizeAtPt
        {
            get
            {
                return modelDesigner.AutoNaturalizeOnSplinePointTransforming || modelDesigner.AutoNaturalizeOnSelectedAdjSplinePointTransforming;
            }
        }

        bool updateAllViews
        {
            get
            {
                return modelDesigner.mainForm.modellingControlTopBar.cbxUpdateAll.Checked;
            }
        }

        /// <summary>
        /// While a handle is hovered or held, item clearing is blocked, so a click on a handle does
        /// not clear the selection.
        /// </summary>
        public override bool ItemClearActionDisabled
        {
            get
            {
                if (inHandleHighLighted || outHandleHighLighted)
                {
                    return true;
                }
                return false;
            }
        }


        #region class UpdateCueInfo
        /// <summary>
        /// Snapshot of everything a pending move needs: the snap point, the captured objects, the
        /// handle flags and the starting geometry. OnMouseMoveCore fills it and Update applies it,
        /// so the change uses the state as it was when the mouse moved.
        /// </summary>
        class UpdateCueInfo
        {
            public ReferenceVector3 snapPt;
            public bool snapedToObjectItem;          

            public CharacterHolder character;
            public CurveCharacter curveCharacter;
            public Curve curve;
            public CubicPoint capturedPt;
            public CBCurvePoint capturedPtCB;
            
            public int capturedPtIndex;
            public bool inHandleHighLighted;
            public bool outHandleHighLighted;

            public Vector3 vPosition;
            public Vector3 inTangent;
            public Vector3 outTangent;

            public UpdateCueInfo(ReferenceVector3 snapPt, bool snapedToObjectItem)
            {
                this.snapPt = snapPt;
                this.snapedToObjectItem = snapedToObjectItem;
            }
        }
        #endregion

        /// <summary>
        /// Pending move. It is replaced by each qualifying mouse move and consumed and cleared by
        /// Update, so when several moves arrive between updates only the latest is applied.
        /// </summary>
        UpdateCueInfo updateCueInfo = null;

        /// <summary>
        /// Which handle is hovered or being dragged. The two are never both true after any
        /// assignment in this class; when both are false, a captured point is moved as a point.
        /// </summary>
        bool inHandleHighLighted = false;
        bool outHandleHighLighted = false;

        #region External Call Variable
        /// <summary>
        /// Coupling flags used instead of the panel radio buttons when the operation is driven from
        /// outside; set them with SetExternalCallSettings.
        /// </summary>
        public bool externalCallSymmetric = false;
        public bool externalCallAsymmetric = false;
        #endregion


		/// <summary>
		/// Registers with the base class using the panel's move-curve-point checkbox and control,
		/// and takes the settings group box from the same control.
		/// </summary>
		public MoveCurvePointOp(ModelDesigner modelDesigner) 
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxMoveCurvePoint, 
            modelDesigner.mainForm.vertexModControl.moveCurvePointCtrl)
		{
            helpKeyString = "Topics\\Modeling\\Vertex Section\\Spline Vertex\\Quick Move Spline Vertex.htm";
            gbxSettings = this.modelDesigner.mainForm.vertexModControl.moveCurvePointCtrl.gbxMain;
            
            // The operation does its own picking in OnMouseDown, so the base class's
            // item-selection behaviour is suppressed.
            itemSelectionOpSuppressed = true;
		}

        /// <summary>
        /// Stores the coupling flags for external use and clears externalCallUsingInternalOptions,
        /// so that when ExternalCallAndNotUsingInternalOptions holds, Symmetric and Asymmetric read
        /// these fields instead of the panel.
        /// </summary>
        public void SetExternalCallSettings(bool externalCallSymmetric, bool externalCallAsymmetric)
        {
            this.externalCallSymmetric = externalCallSymmetric;
            this.externalCallAsymmetric = externalCallAsymmetric;

            externalCallUsingInternalOptions = false;
        }


		/// <summary>
		/// Drops any capture and snap marker, and clears the snapping exclusions a previous drag
		/// left, before the base class starts the operation.
		/// </summary>
		public override void Begin()
		{
            capturedCharacterHolder = null;
            capturedPt = null;
            capturedPtCB = null;
            capturedPtIndex = -1;
            refSnapPt = null;
            modelDesigner.transformManager.ClearExcludeSnappingObjects_New();

            base.Begin();
		}


		/// <summary>
		/// Same reset as Begin, and also empties both handle lists so that no stale handle can be
		/// hovered or grabbed later.
		/// </summary>
		public override void Exit()
		{
            scrTangentPoints.Clear();
            scrTangentPoints_Temp.Clear();
            capturedCharacterHolder = null;
            capturedPt = null;
            capturedPtCB = null;
            capturedPtIndex = -1;
            refSnapPt = null;
            modelDesigner.transformManager.ClearExcludeSnappingObjects_New();

            base.Exit();
		}

        /// <summary>
        /// Reports that holding data was cleared (true) while a point or handle is held, without
        /// calling the base class; otherwise the base class decides.
        /// </summary>
        public override bool ClearHoldingData()
        {
            if (capturedPt != null || inHandleHighLighted || outHandleHighLighted)
            {
                return true;
            }
            else
                return base.ClearHoldingData();
        }

        /// <summary>
        /// Treated as mid-action whenever a point is captured or a handle is highlighted, which
        /// includes a handle merely hovered with no button down.
        /// </summary>
        public override bool OperationHanging
        {
            get
            {
                if (capturedPt != null ||
                    inHandleHighLighted ||
                    outHandleHighLighted)
                    return true;

                return base.OperationHanging;
            }
        }

		

		// Update the current operation
		public override void Update()
		{
            #region update from saved cue info
            // The field is read into a local and cleared after use, so each queued move is applied
            // exactly once even if the mouse handler queues a new one.
            UpdateCueInfo updateCueInfoLocal = updateCueInfo;
            if (updateCueInfoLocal != null)
            {
                MoveFromCueInfo(updateCueInfoLocal);
            }
            updateCueInfo = null;
            #endregion

            // On cancel during a drag that has changed the curve, the drag state is reset and the
            // curve is restored from the temporary undo record. Nothing happens when no temporary
            // record exists, and the capture fields then stay as they are.
            if (modelDesigner.changeFlags.actionCanceled && changeMade)
            {
                if (capturedPt != null ||
                    capturedPtCB != null ||
                    inHandleHighLighted ||
                    outHandleHighLighted)
                {
                    if (modelDesigner.undoRedoManager.HasTemperaryRecord)
                    {
                        changeMade = false;
                        capturedPt = null;
                        capturedPtCB = null;
                        inHandleHighLighted = false;
                        outHandleHighLighted = false;

                        // Restoring comes after the flags are cleared, so a later mouse move or
                        // mouse-up does not act on the rolled-back drag.
                        modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                    }
                }
            }
            
            base.Update();
		}


        /// <summary>
        /// Writes new tangents for one point, coupling the handle that was not dragged according to
        /// the mode. Symmetric copies the dragged tangent. Asymmetric points the other tangent
        /// along the dragged one but keeps its own length. With neither mode, both are written as
        /// given.
        /// </summary>
        private void UpdateTangent(int pointIndex, Vector3 inTangent, Vector3 outTangent)
        {
            if (inHandleHighLighted)
            {
                if (Symmetric)
                {
                    outTangent = inTangent;
                }
                else if (Asymmetric)
                {
                    //keep original the magnitude
                    if (inTangent != Vector3.Zero)
                    {
                        // Ratio of the other tangent's length to the dragged one's. For example,
                        // an in-tangent dragged to (2,0,0) with an out-tangent of length 6 gives
                        // 3, so the out-tangent becomes (6,0,0).
                        float belowFloat = outTangent.Length() / inTangent.Length();
                        if (float.IsNaN(belowFloat) || float.IsInfinity(belowFloat))
                        {
                            belowFloat = 1f;
                        }
                        // A non-finite ratio falls back to 1, and the ratio is capped at 100000. A
                        // zero-length other tangent gives 0, which leaves it at zero length.
                        belowFloat = Math.Min(100000f, belowFloat);
                        outTangent = inTangent * belowFloat;
                    }
                }
            }
            else
            {
                // Mirror of the branch above for a dragged out-handle: the in-tangent is the one
                // that is copied or rescaled.
                if (Symmetric)
                {
                    inTangent = outTangent;
                }
                else if (Asymmetric)
                {
                    //keep original the magnitude
                    if (outTangent != Vector3.Zero)
                    {
                        float belowFloat = inTangent.Length() / outTangent.Length();
                        if (float.IsNaN(belowFloat) || float.IsInfinity(belowFloat))
                        {
                            belowFloat = 1f;
                        }
                        belowFloat = Math.Min(100000f, belowFloat);
                        inTangent = outTangent * belowFloat;
                    }
                }
            }

            // Both tangents are written to curve 0 of the captured curve character; the profile
            // data is then rebuilt so that derived geometry follows the new shape.
            CurveCharacter.UpdateTangent(curveCharacter, 0, pointIndex, false, inTangent, outTangent,
                null, null);

            character.ComputeProfileData();

        }


        /// <summary>
        /// Turns a cursor motion given in world space into a world move at the depth of focusPt. In
        /// orthographic views the motion is used unchanged. In perspective views the part along the
        /// view direction is removed and the length is scaled by how much farther focusPt is from
        /// the eye than the screen point.
        /// </summary>
        public static void GetWorldTransformValueFromCursorValue(AbstractGraphicWindow.PresentTarget prt,
            Vector3 scrPtInWorldSpace, Vector3 scrMoveInWorldSpace, Vector3 focusPt,
            out Vector3 vMove)
        {
            if (prt.orthographicView)
            {
                vMove = scrMoveInWorldSpace;
            }
            else
            {
                Vector3 vPos = prt.vEyePt;
                Vector3 vForward = prt.vEyeLookAtPt - prt.vEyePt;
                vForward.Normalize();

                //the direction is here not right, but orignal ratio is good
                Vector3 vectOrthogonalToViewDir = My3DUtil.NormalizeVector3(
                    scrMoveInWorldSpace - Vector3.Dot(scrMoveInWorldSpace, vForward) * vForward);


                // Example: focusPt 10 units from the eye, screen point 1 unit away and a 0.2-unit
                // cursor motion give a ratio of 10 and a move of 2 units.
                Vector3 oriVector = focusPt - prt.vEyePt;

                Vector3 targetVector = scrPtInWorldSpace - prt.vEyePt;

                float ratio = (oriVector.Length() / targetVector.Length());

                // The direction is the normalized motion with its view-axis part removed; the
                // length is the scaled motion length.
                vMove = ratio * scrMoveInWorldSpace.Length() * vectOrthogonalToViewDir;

            }
        }

        /// <summary>
        /// Ends a drag on left-button release. The undo key is committed and OnCurveModified is
        /// raised only if a change was made; otherwise the temporary key is dropped.
        /// </summary>
        public override void OnMouseUp(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {


                modelDesigner.transformManager.ClearExcludeSnappingObjects_New();               

                if (changeMade)
                {
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                    modelDesigner.OnCurveModified(capturedCharacterHolder);
                }
                else
                {
                    modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                }

                // In channeled mode every point of the captured curve is deselected after the
                // drag, so the points do not stay selected.
                if (IsInChanneledOperationMode)
                {
                    if (capturedCharacterHolder != null)
                    {
                        foreach (CubicPoint pt in ((Curve)((CurveCharacter)capturedCharacterHolder.character).curves[0]).points)
                        {
                            pt.selected = false;
                        }
                    }
                }

                // The captured holder and index are kept, so a later mouse down can still refer to
                // the last curve. The point, handle flags and pending move are cleared, so a
                // queued move is not applied after release.
                capturedPt = null;
                capturedPtCB = null;
                changeMade = false;
                inHandleHighLighted = false;
                outHandleHighLighted = false;

                updateCueInfo = null;

                


                // Raising selectionChanged makes the designer refresh its selection-dependent
                // state after the drag.
                modelDesigner.changeFlags.selectionChanged = true;

                modelDesigner.transformManager.ClearExcludeSnappingObjects_New();
            }

            base.OnMouseUp(sender, e);
        }





		/// <summary>
		/// Starts a drag. A highlighted CB-curve point takes priority. Otherwise a tangent handle
		/// under the cursor, or a cubic point picked at the cursor, is captured. Any exception is
		/// swallowed (shown only in debug mode), and base.OnMouseDown is always called afterwards.
		/// </summary>
		public override void OnMouseDown(Object sender, MouseEventArgs e)
		{
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // The cursor is reset first, so a cursor shape left from hovering does not
                    // stay during the drag.
                    modelDesigner.graphicWindow.ResetCursor();

                    #region 0. cubic curve
                    // CB-curve path: taken only when the stream-line engine has a highlighted CB
                    // curve and its highlighted CB-point index lies inside curveCBPts.
                    if (modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter != null &&
                        modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter.IsCBCurve)
                    {
                        Curve curveS = ((CurveCharacter)modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter.CharacterObject).curves[0] as Curve;

                        if (modelDesigner.streamLineEngine.highlightedCBCurvePtIndex > -1 &&
                            modelDesigner.streamLineEngine.highlightedCBCurvePtIndex < curveS.curveCBPts.Count)
                        {
                            capturedCharacterHolder = modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter;

                            // Capturing the holder and the point happens before
                            // this.curveCharacter is read below, because that property is derived
                            // from the captured holder.
                            capturedPtCB = curveS.curveCBPts[modelDesigner.streamLineEngine.highlightedCBCurvePtIndex] as CBCurvePoint;

                            //curve transform matrix
                            Matrix matrixWorldMatrix;

                            CurveCharacter curveTemp = this.curveCharacter;

                            // World matrix of the curve: the combined transform of the first child
                            // frame when there is one, otherwise that of the root frame. The
                            // captured point's local position is moved into world space with it to
                            // give initialPt.
                            if (curveTemp.frameRoot.FirstChild != null)
                            {
                                matrixWorldMatrix = ((FrameDerived)curveTemp.frameRoot.FirstChild).CombinedTransformationMatrix;
                            }
                            else
                            {
                                matrixWorldMatrix = curveTemp.frameRoot.CombinedTransformationMatrix;
                            }
                            Vector3 temp1 = this.capturedPtCB.vPos;
                            Vector3 temp2;
                            temp2 = Vector3.TransformCoordinate(temp1, matrixWorldMatrix);
                            initialPt = temp2;

                            // Opens a temporary undo key before any change, so the drag can be
                            // cancelled or discarded as one unit.
                            modelDesigner.undoRedoManager.CreateTemperarySplineKey("Move spline vertex", this.character, false);

                            modelDesigner.transformManager.ClearExcludeSnappingObjects_New();
                            modelDesigner.transformManager.SetExcludeSnappingObjectsFromSplineVertices(capturedPtCB);                            
                            // The matching cubic point index, when there is one, is also published
                            // as the spline point to leave out of snapping, so the point cannot
                            // snap onto itself.
                            int ptIndex = Curve.GetRelatedCubicPointIndex(curveS, capturedPtCB);
                            if (ptIndex > -1)
                            {
                                ModelDesigner.TransformManager.excludeSnappingSplineCurve = curveS;
                                ModelDesigner.TransformManager.excludeSnappingSplineCurvePointIndex = ptIndex;
                            }
                        }
                    }
                    #endregion
                    else
                    {
                        #region 1. capturedCharacter != null && capturedCharacter is CurveCharacter? checking for hanging point

                        // Handle under the cursor, from the hover flags the last mouse move set on
                        // scrTangentPoints.
                        ScrTangentPoint scrTangentPointCaptured = null;
                        int mode = 0;
                        // This checks whether an eligible earlier capture still exists; mode
                        // starts at 0 and the search below runs only while it is 0.
                        if (capturedCharacterHolder != null &&
                            !capturedCharacterHolder.IsCBCurve &&
                            !capturedCharacterHolder.HasCurveBreakPoints &&
                            (curveCharacter == null || !curveCharacter.lineList) &&
                            capturedPtIndex > -1)
                        {
                            int ptIndex = capturedPtIndex;

                            int maxPointIndex = curve.NumPoints;
                        }

                        if (mode == 0)
                        {
                            // A cubic point highlighted by the engine on a non-mesh current
                            // character chooses the holder first; a handle under the cursor, found
                            // next, overrides it.
                            if (modelDesigner.characterCurrent != null &&
                                !modelDesigner.characterCurrent.isMeshObject &&
                                modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter != null &&
                                modelDesigner.streamLineEngine.highlightedCubicPtIndex > -1)
                            {
                                capturedCharacterHolder = modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter;
                            }

                            // The first handle flagged as under the cursor wins; its holder
                            // becomes the captured one even if it differs from the highlighted
                            // curve.
                            foreach (ScrTangentPoint scrTangentPoint in scrTangentPoints)
                            {
                                if (scrTangentPoint.isUnderCursor)
                                {
                                    if (capturedCharacterHolder != scrTangentPoint.ch)
                                    {
                                        //allow change
                                        capturedCharacterHolder = scrTangentPoint.ch;


                                    }

                                    scrTangentPointCaptured = scrTangentPoint;

                                    break;
                                }
                            }
                        }

                        // Opens the temporary undo key for any curve capture. If no point is
                        // actually hit further down, the key is dropped again.
                        if(character != null)
                        {
                            modelDesigner.undoRedoManager.CreateTemperarySplineKey("Tweak spline vertex", character, false);
                        }


                        // Grabbing a handle marks which side is held, records its point as
                        // capturedPt and index, and clears spline point selection. Handle drags
                        // therefore go through the handle branches, not the point branches.
                        if (scrTangentPointCaptured != null)
                        {
                            capturedCharacterHolder = scrTangentPointCaptured.ch;

                            if (scrTangentPointCaptured.isOutTangent)
                            {
                                inHandleHighLighted = false;
                                outHandleHighLighted = true;
                            }
                            else
                            {
                                inHandleHighLighted = true;
                                outHandleHighLighted = false;
                            }

                            capturedPtIndex = scrTangentPointCaptured.ptIndex;

                            // Taken from the handle's own curve at the handle's index, not from
                            // this.curve, so it refers to the point the handle was drawn for.
                            capturedPt = scrTangentPointCaptured.curve.points[scrTangentPointCaptured.ptIndex] as CubicPoint;


                            ArrayList pts = new ArrayList();

                            pts.Add(capturedPt);

                            // Replacing each selection with an empty list deselects the points of
                            // every selected editable spline.
                            foreach (CharacterHolder meshSplineCharacter in modelDesigner.AllSelectedEditableSplineCharacters)
                            {
                                meshSplineCharacter.MergeCurvePointsSelection(new ArrayList(), ModelDesigner.SelectionOperator.replace);
                            }


                            
                            modelDesigner.changeFlags.selectionChanged = true;
                            modelDesigner.transformManager.ClearExcludeSnappingObjects_New();

                            modelDesigner.transformManager.SetExcludeSnappingObjectsFromSplineVertices(capturedPt);                        
                        }

                        #endregion

                        // 2. do nothing if active obj is not a curve character
                        if (character != null)
                        {
                            #region 3. capture point

                            // The cursor ray is fetched to find which world axis it most nearly
                            // follows.
                            Vector3 camera = Vector3.Zero, dir = Vector3.Zero;
                            graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(out camera, out dir);


                            // Absolute cosines of the ray with each axis; the largest decides
                            // planeNormalIndex. For a ray of (0.2, -0.9, 0.3), |Y| = 0.9 wins and
                            // the index is 1. Ties go to X, then Y.
                            float absX = Math.Abs(Vector3.Dot(dir, new Vector3(1, 0, 0)));
                            float absY = Math.Abs(Vector3.Dot(dir, new Vector3(0, 1, 0)));
                            float absZ = Math.Abs(Vector3.Dot(dir, new Vector3(0, 0, 1)));

                            if ((absX >= absY) && (absX >= absZ))
                            {
                                planeNormalIndex = 0;
                            }
                            else if (absY >= absZ)
                            {
                                planeNormalIndex = 1;
                            }
                            else
                            {
                                planeNormalIndex = 2;
                            }

                            // No handle grabbed: pick an item under the cursor and accept it only
                            // if it is one of this curve's points.
                            if (scrTangentPointCaptured == null)
                            {
                                ArrayList worldSelected = new ArrayList();
                                // Picks into worldSelected at the mouse position; only the first
                                // hit is compared with the curve's points.
                                character.SelectItemAtPoint(new Point(e.X, e.Y), worldSelected, false, false, true);

                                bool catchedMe = false;


                                if (worldSelected.Count > 0)
                                {
                                    // A linear scan of the points also yields the index, which the
                                    // naturalize step and the handle code need later.
                                    for (int i = 0; i < curve.points.Count; i++)
                                    {
                                        if (curve.points[i] == worldSelected[0] as CubicPoint)
                                        {
                                            catchedMe = true;
                                            capturedPt = worldSelected[0] as CubicPoint;
                                            capturedPtIndex = i;                                    

                                            Matrix m;

                                            // Same world matrix choice as in the CB path: first
                                            // child frame if present, else the root frame.
                                            if (curveCharacter.frameRoot.FirstChild != null)
                                            {
                                                m = ((FrameDerived)curveCharacter.frameRoot.FirstChild).CombinedTransformationMatrix;
                                            }
                                            else
                                            {
                                                m = curveCharacter.frameRoot.CombinedTransformationMatrix;
                                            }

                                            Vector3 temp1 = this.capturedPt.vPos;
                                            Vector3 temp2;
                                            temp2 = Vector3.TransformCoordinate(temp1, m);
                                            initialPt = temp2;

                                            modelDesigner.transformManager.ClearExcludeSnappingObjects_New();
                                            modelDesigner.transformManager.SetExcludeSnappingObjectsFromSplineVertices(capturedPt);

                                            break;
                                        }
                                    }
                                }

                                // Nothing of this curve was hit, so the temporary undo key opened
                                // above is dropped and the click changes nothing.
                                if (catchedMe == false)
                                {
                                    //clear data earlier created
                                    modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                                }
                                else
                                {
                                    // The dragged curve's own character is left out of snapping,
                                    // so the point does not snap onto the curve it is being moved
                                    // along.
                                    ArrayList cressortedCh = new ArrayList();
                                    cressortedCh.Add(this.character);

                                    modelDesigner.transformManager.SetExcludeSnappingObjectsFromObjects(cressortedCh);
                                }
                            }
                            #endregion


                            #region 4. capture handles
                            else if (curveCharacter != null &&
                                curve != null &&
                                capturedPtIndex > -1 && capturedPtIndex < curve.NumPoints)
                            {
                                // Handle grab: world position and tangents of the point are read
                                // and the handle points are pulled in by 1/tangentK, so initialPt
                                // equals the handle position drawn on screen.
                                Vector3 vPosition;
                                Vector3 inTangent;
                                Vector3 outTangent;
                                Vector3 inTangentPt;
                                Vector3 outTangentPt;

                                GetCurvePtInfoInWorldSpace(
                                    capturedCharacterHolder, capturedPtIndex,
                                    out vPosition, out inTangent, out outTangent,
                                    out inTangentPt, out outTangentPt);

                                inTangentPt = vPosition + (1f / tangentK) * (inTangentPt - vPosition);
                                outTangentPt = vPosition + (1f / tangentK) * (outTangentPt - vPosition);

                                this.vPosition = vPosition;
                                this.inTangent = inTangent;
                                this.outTangent = outTangent;

                                this.inTangentPt = inTangentPt;
                                this.outTangentPt = outTangentPt;


                                // The snap search for a handle drag starts from the handle that is
                                // held, not from the curve point.
                                if (inHandleHighLighted)
                                {
                                    initialPt = this.inTangentPt;
                                }
                                else
                                {
                                    initialPt = this.outTangentPt;
                                }
                            }

                            #endregion
                        }
                    }
                }
            }
            catch (Exception caughtE)
            {
                // Exceptions are shown only when debugging is on; otherwise they are dropped, and
                // the base handler below still runs.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(caughtE.ToString());
                }
            }

			base.OnMouseDown(sender, e);
		}


		/// <summary>
		/// Mouse moves from the view go through the shared core with isFromExternal set to false.
		/// </summary>
		public override void OnMouseMove(Object sender, MouseEventArgs e)
		{
            OnMouseMoveCore(sender, e, false);
		}

        /// <summary>
        /// With no button down, hover-tests the handles. With the left button down over a visible
        /// curve, computes a snap point for whatever is captured and queues it for Update. It
        /// always ends by storing the snap point for rendering and calling the base handler, unless
        /// a move below the drag threshold returns early.
        /// </summary>
        public void OnMouseMoveCore(Object sender, MouseEventArgs e, bool isFromExternal)
        {
            ReferenceVector3 snapPt = null;

#region 0. if not releasing the left button
            if (e.Button == MouseButtons.None)
            {
                // Line-list curves show no handles, so hover state is left as it was for them.
                if (!(curveCharacter != null && curveCharacter.lineList))
                {
                    inHandleHighLighted = false;
                    outHandleHighLighted = false;
                    if (ShowTangents)
                    {
                        // All hover flags are cleared before the test, so at most one handle is
                        // marked.
                        foreach (ScrTangentPoint scrTangentPoint in scrTangentPoints)
                        {
                            scrTangentPoint.isUnderCursor = false;
                        }
                        foreach (ScrTangentPoint scrTangentPoint in scrTangentPoints)
                        {
                            // A handle is hit when the cursor lies within headSize pixels on both
                            // axes, a square box. With headSize 4 and a handle at (600, 450),
                            // cursor (603, 447) hits and (605, 450) misses.
                            if (Math.Abs(e.X - scrTangentPoint.vScr.X) <= headSize &&
                            Math.Abs(e.Y - scrTangentPoint.vScr.Y) <= headSize)
                            {
                                scrTangentPoint.isUnderCursor = true;

                                if (scrTangentPoint.isOutTangent)
                                {
                                    inHandleHighLighted = false;
                                    outHandleHighLighted = true;
                                }
                                else
                                {
                                    inHandleHighLighted = true;
                                    outHandleHighLighted = false;
                                }

                                break;
                            }
                        }
                    }
                }
            }
#endregion

            else if (e.Button == MouseButtons.Left && curveCharacter != null && curve != null)
            {

                #region 1. if captured raw pt

                // Only a captured point, CB point or held handle starts the snapping pipeline. A
                // left drag with nothing captured only updates refSnapPt, which is then null.
                if (e.Button == System.Windows.Forms.MouseButtons.Left &&
                    (capturedPt != null ||
                    capturedPtCB != null ||
                    inHandleHighLighted ||
                    outHandleHighLighted))
                {
                    // Curve-to-world matrix, read here; the CB branch below uses it for the
                    // point's world position.
                    Matrix matLocalWorld = curveCharacter.GetCurveSpaceMatrix();

                    snapPt = null;
                    bool snapedToObjectItem = true;
                    if (capturedPtCB != null)
                    {
                        #region cubic pt
                        // Motion under the threshold on both axes since the button went down
                        // returns at once. That leaves refSnapPt and base.OnMouseMove untouched
                        // and queues no move, so a plain click does not nudge the point.
                        if (Math.Abs(graphicWindow.selectedPresentTarget.cursorClerk.XMovedAbsLMB) < ModelDesigner.MinMouseMoveExtrusionThreshold &&
                            Math.Abs(graphicWindow.selectedPresentTarget.cursorClerk.YMovedAbsLMB) < ModelDesigner.MinMouseMoveExtrusionThreshold)
                        {
                            return;
                        }

                        // cbPt and the out parameters below are filled but not read later in this
                        // method.
                        Vector3 cbPt = Vector3.TransformCoordinate(capturedPtCB.vPos, matLocalWorld);

                        object snappedObject;
                        bool isOrthographicPlaneSnapping;


                        // CB points ask for a snap with isCBPoint true, which skips the cubic
                        // reference-point lookup in FetchSnapPoint_CubicCurve.
                        snapPt = FetchSnapPoint_CubicCurve(
                            true, false, e.X, e.Y,
                            out snappedObject, out isOrthographicPlaneSnapping);
                        #endregion
                    }
                    else if (capturedPt != null && !inHandleHighLighted && !outHandleHighLighted)
                    {
                        #region cubic curve handle pt
                        // Same threshold test as for CB points, applied to a plain point drag.
                        if (Math.Abs(graphicWindow.selectedPresentTarget.cursorClerk.XMovedAbsLMB) < ModelDesigner.MinMouseMoveExtrusionThreshold &&
                            Math.Abs(graphicWindow.selectedPresentTarget.cursorClerk.YMovedAbsLMB) < ModelDesigner.MinMouseMoveExtrusionThreshold)
                        {
                            return;
                        }

                        Vector3 realPt = initialPt;

                        object snappedObject;
                        bool isOrthographicPlaneSnapping;


                        // Cubic points use the same snap helper with isCBPoint false; real-time
                        // snapping is off in both calls.
                        snapPt = FetchSnapPoint_CubicCurve(
                            false,

                            false, e.X, e.Y,
                            out snappedObject, out isOrthographicPlaneSnapping);
                        #endregion
                    }
                    else if (inHandleHighLighted || outHandleHighLighted)
                    {
                        #region curve handle
                        // Handle drags use the same threshold, so a click on a handle does not
                        // move it.
                        if (Math.Abs(graphicWindow.selectedPresentTarget.cursorClerk.XMovedAbsLMB) < ModelDesigner.MinMouseMoveExtrusionThreshold &&
                            Math.Abs(graphicWindow.selectedPresentTarget.cursorClerk.YMovedAbsLMB) < ModelDesigner.MinMouseMoveExtrusionThreshold)
                        {
                            return;
                        }

                        if (curveCharacter != null &&
                            curve != null &&
                            capturedPtIndex > -1 && capturedPtIndex < curve.NumPoints)
                        {
                            Vector3 nonSnapPt = initialPt;
                            bool axisLocked = false;
                            object snappedObject;
                            bool isOrthographicPlaneSnapping;

                            // Handles go straight to the general snap search with initialPt as
                            // reference and axis lock off; the retopo and view-plane fallbacks in
                            // FetchSnapPoint_CubicCurve are not used here.
                            snapPt = CreateCurveOp.GetSnapPoint(
                                modelDesigner, MoveInViewPlane, new ReferenceVector3(nonSnapPt), axisLocked, SnapToPlane, SnapToGridPoint, SnapToGridLine,
                                SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline,
                                SnapToObject, SnapToMesh,
                                out snappedObject, out isOrthographicPlaneSnapping);
                        }
                        #endregion
                    }

                    if (snapPt != null)
                    {
                        // With a retopo reference object present, the snap point is projected to
                        // the screen and a ray through that pixel is cast into the scene. A
                        // polygon hit replaces the snap point, which keeps it on the reference
                        // surface.
                        if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                        {
                            Vector3 rayNearView = modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(snapPt.v);
                            // Depth must lie strictly between 0 and 1, that is inside the view's
                            // depth range; a point outside keeps its snapped position.
                            if (rayNearView.Z > 0.0f && rayNearView.Z < 1.0f)
                            {
                                Vector3 orig = Vector3.Zero, dir = Vector3.Zero;
                                modelDesigner.graphicWindow.SelectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(rayNearView.X, rayNearView.Y,
                                    out orig, out dir);

                                Polygon polygon;
                                Vector3 vIntersectPt;
                                // The holder argument is a null CharacterHolder; the cast only
                                // picks the overload. The intersection is used only when a polygon
                                // was hit.
                                modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint((CharacterHolder)null, orig, dir, out polygon, out vIntersectPt);
                                if (polygon != null)
                                {
                                    snapPt.v = vIntersectPt;
                                }
                            }
                        }

                        // The whole capture state is copied into the cue, so Update moves what was
                        // captured at this moment even if the fields change before it runs.
                        updateCueInfo = new UpdateCueInfo(snapPt, snapedToObjectItem);
                        updateCueInfo.character = character;
                        updateCueInfo.curveCharacter = curveCharacter;
                        updateCueInfo.curve = curve;
                        updateCueInfo.capturedPt = capturedPt;
                        updateCueInfo.capturedPtCB = capturedPtCB;
                        updateCueInfo.capturedPtIndex = capturedPtIndex;
                        updateCueInfo.inHandleHighLighted = this.inHandleHighLighted;
                        updateCueInfo.outHandleHighLighted = this.outHandleHighLighted;
                        updateCueInfo.vPosition = vPosition;
                        updateCueInfo.inTangent = inTangent;
                        updateCueInfo.outTangent = outTangent;
                    }

                }


                #endregion

            }
            // Stored even when null, which hides the snap marker when nothing snapped.
            refSnapPt = snapPt;
            base.OnMouseMove(sender, e);
        }

        /// <summary>
        /// Snap point for a dragged vertex. Retopo snapping is tried first, then the general search
        /// from initialPt, then the view plane. Whatever is found is confined to camera depth when
        /// plane snapping was orthographic, and to retopo rules in every case. Returns null only
        /// when all three sources fail.
        /// </summary>
        private ReferenceVector3 FetchSnapPoint_CubicCurve(bool isCBPoint, 
            bool realTimeSnap, float eX, float eY, out object snappedObject, out bool isOrthographicPlaneSnapping)
        {  
            snappedObject = null;
            isOrthographicPlaneSnapping = false;


            // Retopo snapping at the cursor pixel takes priority; the other searches run only when
            // it gives nothing.
            ReferenceVector3 snapPt = CreateCurveOp.GetRetopoSnapPoint(modelDesigner, eX, eY);
            if (snapPt == null)
            {
                //get the final apply point, reference on capturedPt or for cubic pt, reference on the last unsetuped pt
                ReferenceVector3 vRef = null;
                // For cubic points a reference is looked up: the captured point, or else the last
                // point, stepping back one when the last point is temporary. Its position is taken
                // through the curve holding matrix.
                if (!isCBPoint && curve != null)
                {
                    CubicPoint cPt = null;
                    if (capturedPtIndex > -1 && capturedPtIndex < curve.points.Count)
                    {
                        cPt = curve.points[capturedPtIndex] as CubicPoint;
                    }
                    else if (CurveCharacter.IsLastPointTemperary(curveCharacter, 0))
                    {
                        if (curve.points.Count > 1)
                        {
                            cPt = curve.points[curve.points.Count - 2] as CubicPoint;
                        }

                    }
                    else if (curve.points.Count > 0)
                    {
                        cPt = curve.points[curve.points.Count - 1] as CubicPoint;
                    }

                    if (cPt != null)
                    {
                        vRef = new ReferenceVector3(Vector3.TransformCoordinate(cPt.vPos, curveCharacter.GetCurveHoldingMatrix()));
                    }
                }
                // The reference passed to the snap search is initialPt, the drag's world start
                // position.
                vRef = new ReferenceVector3(initialPt);

                snapPt = CreateCurveOp.GetSnapPoint(
                    modelDesigner, MoveInViewPlane, vRef, realTimeSnap, SnapToPlane, SnapToGridPoint, SnapToGridLine,
                    SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline,
                    SnapToObject, SnapToMesh,
                    out snappedObject, out isOrthographicPlaneSnapping);
            }             
            // Last resort: a point on the view plane for this curve, so a drag still has a target
            // when nothing else was found.
            if (snapPt == null)
            {
                snapPt = CreateCurveOp.GetViewPlaneSnapPoint(modelDesigner, curveCharacter);
            }
            if (snapPt != null)
            {
                // Orthographic plane snapping gives no depth, so the point is placed at the camera
                // depth used for this curve.
                if (isOrthographicPlaneSnapping)
                {
                    CreateCurveOp.ConfineSnapPointOnCameraDepth(modelDesigner, snapPt, curveCharacter);
                }
                CreateCurveOp.ConfineSnapPointOnRetopoMode(modelDesigner, snapPt, modelDesigner.snappingManager.SnapToPlane);
            }
           

            return snapPt;
        }
            


        /// <summary>
        /// Applies a queued snap point using the operation's own fields rather than those saved in
        /// the cue; only the snap point is taken from the cue. Otherwise it follows the same steps
        /// as MoveFromCueInfo, without the mesh vertex-attaching step at the end.
        /// </summary>
        private void MoveFromCueInfo_Old(UpdateCueInfo updateCueInfoIn)
        {
            if (curveCharacter != null &&
                curve != null)
            {
                //if we are modifying the curve

                if (capturedPt != null ||
                    capturedPtCB != null ||
                    inHandleHighLighted ||
                    outHandleHighLighted)
                {
                    Matrix matLocalWorld = curveCharacter.GetCurveSpaceMatrix();

                    // CB point move: the point is placed at the snap position converted back to
                    // curve-local space, and the CB curve units are rebuilt.
                    if (capturedPtCB != null)
                    {
                        #region cubic pt

                        //if pts can get confused, check vertex distance to last pt
                        Vector3 rvPt;

                        rvPt = Vector3.TransformCoordinate(capturedPtCB.vPos, matLocalWorld);
                        float d1 = rvPt.Length();



                        float d2 = updateCueInfoIn.snapPt.v.Length();

                        bool right = false;
                        // The move applies only when the snap point is closer to the world origin
                        // than the point is now, or within pointCreateMaxRange of it. With the
                        // point 50 units out and a range of 1000, a snap at 800 is applied but one
                        // at 2000 is ignored.
                        if (d2 < d1 || d2 < graphicWindow.pointCreateMaxRange)
                        {
                            right = true;
                        }

                        if (right)
                        {
                            // The snap position is world space, so the inverse of the curve-space
                            // matrix brings it back into the point's local coordinates.
                            capturedPtCB.vPos = Vector3.TransformCoordinate(updateCueInfoIn.snapPt.v, Matrix.Invert(matLocalWorld));

                            Curve.BuildCBCurveUnits(curveCharacter, curve);

                            character.ComputeProfileData();
                            character.RenderBoundingBox(true);

                            changeMade = true;

                            if (updateAllViews)
                            {
                                graphicWindow.UpdateAllViews();
                            }
                        }
                        #endregion
                    }
                    else if (capturedPt != null && !inHandleHighLighted && !outHandleHighLighted)
                    {
                        #region cubic pt

                        //if pts can get confused, check vertex distance to last pt
                        Vector3 rvPt;
                        rvPt = Vector3.TransformCoordinate(capturedPt.vPos, matLocalWorld);
                        float d1 = rvPt.Length();

                        float d2 = updateCueInfoIn.snapPt.v.Length();

                        bool right = false;
                        if (d2 < d1 || d2 < graphicWindow.pointCreateMaxRange)
                        {
                            right = true;
                        }

                        if (right)
                        {
                            // Cubic point move, followed by optional naturalizing and a rebuild of
                            // curve segment 0.
                            capturedPt.vPos = Vector3.TransformCoordinate(updateCueInfoIn.snapPt.v, Matrix.Invert(matLocalWorld));

                            if (NaturalizeWhole)
                            {
                                ArrayList selectedSplinePts = new ArrayList();
                                for (int i = 0; i < curve.points.Count; i++)
                                {
                                    selectedSplinePts.Add(i);
                                }


                                // Full naturalize: passes over every index repeat while any
                                // NaturalizeAtPoint call returns true, for at most 12 passes
                                // (finishLoop 0 through 11), so a curve that never settles still
                                // ends the loop.
                                for (int finishLoop = 0; ; finishLoop++)
                                {
                                    bool hadUnNaturalizableLinks = false;
                                    foreach (int selectedSplinePt in selectedSplinePts)
                                    {
                                        if (CurveCharacter.NaturalizeAtPoint(curveCharacter, 0, selectedSplinePt))
                                        {
                                            hadUnNaturalizableLinks = true;
                                        }
                                    }

                                    if (!hadUnNaturalizableLinks)
                                    {
                                        break;
                                    }
                                    if (finishLoop > 10)
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (NaturalizeAtPt)
                            {
                                CurveCharacter.NaturalizeAtPoint(curveCharacter, 0, capturedPtIndex);
                            }

                            CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                            //one way to do this is to update tangent after each modification
                            character.ComputeProfileData();
                            character.RenderBoundingBox(true);

                            changeMade = true;
                            if (updateAllViews)
                            {
                                graphicWindow.UpdateAllViews();
                            }
                        }
                        #endregion
                    }
                    else if (inHandleHighLighted || outHandleHighLighted)
                    {
                        if (curveCharacter != null &&
                            curve != null &&
                            capturedPtIndex > -1 && capturedPtIndex < curve.NumPoints)
                        {
                            if (inHandleHighLighted)
                            {
                                Vector3 inTangentLocal;

                                inTangentLocal = tangentK * (vPosition - updateCueInfoIn.snapPt.v);

                                UpdateTangent(capturedPtIndex, inTangentLocal, outTangent);
                            }
                            else
                            {
                                Vector3 outTangentLocal;

                                outTangentLocal = tangentK * (updateCueInfoIn.snapPt.v - this.vPosition);

                                UpdateTangent(capturedPtIndex, inTangent, outTangentLocal);
                            }

                            CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                            //one way to do this is to update tangent after each modification
                            character.ComputeProfileData();
                            character.RenderBoundingBox(true);

                            changeMade = true;

                            if (updateAllViews)
                            {
                                graphicWindow.UpdateAllViews();
                            }
                        }

                    }

                }
            }            
        }

        /// <summary>
        /// Applies one queued move from the cue: it moves a CB point or a cubic point, or rewrites
        /// a tangent, then rebuilds the curve data, sets changeMade and redraws. Finally, any
        /// mesh-spline holder built on this curve re-applies its vertex attachment, so attached
        /// mesh vertices follow the curve.
        /// </summary>
        private void MoveFromCueInfo(UpdateCueInfo updateCueInfoIn)
        {
            if (updateCueInfoIn.curveCharacter != null &&
                updateCueInfoIn.curve != null)
            {
                //if we are modifying the curve

                if (updateCueInfoIn.capturedPt != null ||
                    updateCueInfoIn.capturedPtCB != null ||
                    updateCueInfoIn.inHandleHighLighted ||
                    updateCueInfoIn.outHandleHighLighted)
                {
                    // Curve-to-world matrix of the curve saved in the cue, used for both the
                    // distance check and the conversion back to local space.
                    Matrix matLocalWorld = updateCueInfoIn.curveCharacter.GetCurveSpaceMatrix();

                    if (updateCueInfoIn.capturedPtCB != null)
                    {
                        #region cubic pt

                        //if pts can get confused, check vertex distance to last pt
                        Vector3 rvPt;

                        // Distance check as in MoveFromCueInfo_Old: the CB point moves only if the
                        // snap is nearer the origin than the point, or inside pointCreateMaxRange.
                        rvPt = Vector3.TransformCoordinate(updateCueInfoIn.capturedPtCB.vPos, matLocalWorld);
                        float d1 = rvPt.Length();



                        float d2 = updateCueInfoIn.snapPt.v.Length();

                        bool right = false;
                        if (d2 < d1 || d2 < graphicWindow.pointCreateMaxRange)
                        {
                            right = true;
                        }

                        if (right)
                        {
                            // Writing the local position and then rebuilding the CB units is
                            // required; without the rebuild the drawn CB curve would not follow
                            // the moved point.
                            updateCueInfoIn.capturedPtCB.vPos = Vector3.TransformCoordinate(updateCueInfoIn.snapPt.v, Matrix.Invert(matLocalWorld));

                            Curve.BuildCBCurveUnits(updateCueInfoIn.curveCharacter, updateCueInfoIn.curve);

                            updateCueInfoIn.character.ComputeProfileData();
                            updateCueInfoIn.character.RenderBoundingBox(true);

                            changeMade = true;

                            if (updateAllViews)
                            {
                                graphicWindow.UpdateAllViews();
                            }
                        }
                        #endregion
                    }
                    else if (updateCueInfoIn.capturedPt != null && !updateCueInfoIn.inHandleHighLighted && !updateCueInfoIn.outHandleHighLighted)
                    {
                        #region cubic pt

                        //if pts can get confused, check vertex distance to last pt
                        Vector3 rvPt;
                        rvPt = Vector3.TransformCoordinate(updateCueInfoIn.capturedPt.vPos, matLocalWorld);
                        float d1 = rvPt.Length();

                        float d2 = updateCueInfoIn.snapPt.v.Length();

                        bool right = false;
                        if (d2 < d1 || d2 < graphicWindow.pointCreateMaxRange)
                        {
                            right = true;
                        }

                        if (right)
                        {
                            // The point is written before naturalizing, so the new tangents are
                            // worked out from its new position.
                            updateCueInfoIn.capturedPt.vPos = Vector3.TransformCoordinate(updateCueInfoIn.snapPt.v, Matrix.Invert(matLocalWorld));

                            // NaturalizeWhole takes precedence; NaturalizeAtPt then touches only
                            // the moved point's index from the cue.
                            if (NaturalizeWhole)
                            {
                                ArrayList selectedSplinePts = new ArrayList();
                                for (int i = 0; i < updateCueInfoIn.curve.points.Count; i++)
                                {
                                    selectedSplinePts.Add(i);
                                }


                                // Same bounded loop as in MoveFromCueInfo_Old: it stops after a
                                // pass in which no point reported a change, or after 12 passes.
                                for (int finishLoop = 0; ; finishLoop++)
                                {
                                    bool hadUnNaturalizableLinks = false;
                                    foreach (int selectedSplinePt in selectedSplinePts)
                                    {
                                        if (CurveCharacter.NaturalizeAtPoint(curveCharacter, 0, selectedSplinePt))
                                        {
                                            hadUnNaturalizableLinks = true;
                                        }
                                    }

                                    if (!hadUnNaturalizableLinks)
                                    {
                                        break;
                                    }
                                    if (finishLoop > 10)
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (NaturalizeAtPt)
                            {
                                CurveCharacter.NaturalizeAtPoint(updateCueInfoIn.curveCharacter, 0, updateCueInfoIn.capturedPtIndex);
                            }

                            // Segment 0 is rebuilt before the profile data and bounding box, so
                            // both reflect the new geometry.
                            CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                            //one way to do this is to update tangent after each modification
                            updateCueInfoIn.character.ComputeProfileData();
                            updateCueInfoIn.character.RenderBoundingBox(true);

                            changeMade = true;
                            if (updateAllViews)
                            {
                                graphicWindow.UpdateAllViews();
                            }
                        }
                        #endregion
                    }
                    else if (updateCueInfoIn.inHandleHighLighted || updateCueInfoIn.outHandleHighLighted)
                    {
                        if (updateCueInfoIn.curveCharacter != null &&
                            updateCueInfoIn.curve != null &&
                            updateCueInfoIn.capturedPtIndex > -1 && updateCueInfoIn.capturedPtIndex < updateCueInfoIn.curve.NumPoints)
                        {
                            if (updateCueInfoIn.inHandleHighLighted)
                            {
                                Vector3 inTangentLocal;

                                // In-tangent from the held handle: tangentK times the offset from
                                // the handle to the point, so it points toward the point. A handle
                                // 1 unit left of the point along X gives (1.662, 0, 0).
                                inTangentLocal = tangentK * (updateCueInfoIn.vPosition - updateCueInfoIn.snapPt.v);

                                UpdateTangent(updateCueInfoIn.capturedPtIndex, inTangentLocal, updateCueInfoIn.outTangent);
                            }
                            else
                            {
                                Vector3 outTangentLocal;

                                // Out-tangent: tangentK times the offset from the point to the
                                // handle. The other tangent passed in is the one saved at mouse
                                // down, which UpdateTangent may then rescale or copy.
                                outTangentLocal = tangentK * (updateCueInfoIn.snapPt.v - updateCueInfoIn.vPosition);

                                UpdateTangent(updateCueInfoIn.capturedPtIndex, updateCueInfoIn.inTangent, outTangentLocal);
                            }

                            CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                            //one way to do this is to update tangent after each modification
                            updateCueInfoIn.character.ComputeProfileData();
                            updateCueInfoIn.character.RenderBoundingBox(true);

                            changeMade = true;

                            if (updateAllViews)
                            {
                                graphicWindow.UpdateAllViews();
                            }
                        }

                    }

                    // Finds the first mesh-spline holder whose character is the edited curve; only
                    // that holder has its attached vertices updated.
                    CharacterHolder attachedMeshCharacterHolder = null;
                    foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                    {
                        if (ch.character == updateCueInfoIn.curveCharacter)
                        {
                            attachedMeshCharacterHolder = ch;
                            break;
                        }
                    }
                    if (attachedMeshCharacterHolder != null)
                    {
                        modelDesigner.OnCurveModified_ApplyVertexAttaching(attachedMeshCharacterHolder);
                    }

                }
            }
        }

        /// <summary>
        /// World-space point and tangent data for one point of a curve holder. All outputs stay
        /// zero when the holder is null, is a mesh or the index is outside 0 to NumPoints-1.
        /// </summary>
        public void GetCurvePtInfoInWorldSpace(CharacterHolder ch, int ptIndex,
            out Vector3 vPositionOut, out Vector3 inTangentOut, out Vector3 outTangentOut,
            out Vector3 inTangentPtOut, out Vector3 outTangentPtOut)
        {
            vPositionOut = Vector3.Zero;
            inTangentOut = Vector3.Zero;
            outTangentOut = Vector3.Zero;
            inTangentPtOut = Vector3.Zero;
            outTangentPtOut = Vector3.Zero;

            if (ch != null && !ch.isMeshObject)
            {
                CurveCharacter curveCharacter = (CurveCharacter)ch.character;
                Curve curve = (Curve)curveCharacter.curves[0];
                if (ptIndex > -1 && ptIndex < curve.NumPoints)
                {
                    bool toAllPts = false;
                    bool dragMode = true;
                    int dragPointIndex = -1;
                    Matrix matLocalToWorld = Matrix.Identity;
                    bool evenWhenHandlesVisible = false;
                    bool previewMode = true;
                    Vector3 matOutLocalToWorldOut = Vector3.Zero;
                    // The fixed arguments ask for drag-mode data on curve 0 from an identity
                    // local-to-world matrix, with no single drag point and not for all points; the
                    // matrix result is not used here.
                    Util.GetCurvePointWorkingMatrix(curveCharacter, 0, ptIndex,
                        evenWhenHandlesVisible, dragMode, matLocalToWorld, dragPointIndex, toAllPts, previewMode,
                    out vPositionOut,
                    out inTangentOut,
                    out outTangentOut,
                    out inTangentPtOut, out outTangentPtOut,
                    ref matOutLocalToWorldOut);
                }
            }
        }

        /// <summary>
        /// Normal rendering: not external and not a dummy pass, so the handles are drawn.
        /// </summary>
        public override void Render()
        {
            RenderCore(false);
        }

        public void RenderCore(bool isFromExternal)
        {
            RenderCore(isFromExternal, false);
        }

        /// <summary>
        /// Rebuilds the handle list and draws the handles, or only recomputes positions when
        /// isDummy is set. Then, on a real pass, draws the snap marker and the base operation's
        /// visuals.
        /// </summary>
        public void RenderCore(bool isFromExternal, bool isDummy)
        {
            scrTangentPoints_Temp.Clear();

            if (ShowTangents)
            {
                // First pass counts the points of selected editable splines that would show
                // handles: CB curves, curves with break points and line lists are left out.
                int ptCountCheck = 0;
                foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableSplineCharacters)
                {
                    if (ch.IsCBCurve ||
                        ch.HasCurveBreakPoints)
                    {
                        continue;
                    }
                    CurveCharacter curveCh = (CurveCharacter)ch.CharacterObject;
                    Curve curve = (Curve)curveCh.curves[0];

                    if (curveCh.lineList)
                    {
                        continue;
                    }
                    ptCountCheck += curve.points.Count;
                }

                // More than 100 such points turns on the limited mode, in which only the captured
                // point's handles are built.
                bool numPtsOverLimit = (ptCountCheck > 100);                


                int ptCount = 0;


                // ptCount runs across all holders, so the reuse lookup in the per-holder render
                // indexes the whole previous list in the same order.
                foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableSplineCharacters)
                {
                    RenderCore(ch, isDummy, numPtsOverLimit, ref ptCount, false, scrTangentPoints, scrTangentPoints_Temp);
                }

                // The fresh list replaces the old one, which drops handles of points that are no
                // longer shown.
                scrTangentPoints.Clear();
                foreach (ScrTangentPoint scrTangentPoint in scrTangentPoints_Temp)
                {
                    scrTangentPoints.Add(scrTangentPoint);                   
                }
            }
            else
            {
                scrTangentPoints.Clear();
            }

            // Dummy passes only refresh screen positions for hit-testing and draw nothing.
            if (!isDummy)
            {
                if (refSnapPt != null)
                {
                    modelDesigner.RenderSnapPoint(refSnapPt);
                }
                base.Render();
            }



        }

        

        /// <summary>
        /// Builds the screen handles of one curve holder, reusing objects from scrTangentPointsUsed
        /// where possible and appending to scrTangentPoints_TempUsed; ptCount advances by two per
        /// point shown. Handles are drawn unless isDummy is set. lastTwoPtOnly restricts the work
        /// to the final two points.
        /// </summary>
        public void RenderCore(CharacterHolder ch, bool isDummy, bool numPtsOverLimit, ref int ptCount, bool lastTwoPtOnly,
            ArrayList scrTangentPointsUsed, ArrayList scrTangentPoints_TempUsed)
        {
            if (ch.IsCBCurve ||
                ch.HasCurveBreakPoints)
            {
                return;
            }
            CurveCharacter curveCh = (CurveCharacter)ch.CharacterObject;
            Curve curve = (Curve)curveCh.curves[0];

            if (curveCh.lineList)
            {
                return;
            }

            // A line list whose tangents are all zero has no handles to show, so nothing is built
            // for it.
            if (CurveCharacter.IsLineListAndAllPointsAreZeroTangent(curveCh, 0))
            {
                return;
            }

            for (int i = 0; i < curve.points.Count; i++)
            {
                // With lastTwoPtOnly, indices below Count-2 are skipped; a curve with 5 points
                // processes only indices 3 and 4.
                if (lastTwoPtOnly && i < curve.points.Count - 2)
                    continue;

                //skip
                if (numPtsOverLimit)
                {
                    // Over the limit, a point is kept only if it is the captured point of the
                    // captured holder and that capture is still valid; every other point is
                    // skipped.
                    bool jumpCheck = false;
                    if (capturedCharacterHolder != null &&
                        !capturedCharacterHolder.IsCBCurve &&
                        !capturedCharacterHolder.HasCurveBreakPoints &&
                        (curveCharacter == null || !curveCharacter.lineList) &&
                        capturedPtIndex > -1 && this.curve != null && capturedPtIndex < this.curve.NumPoints)
                    {
                        if (ch == capturedCharacterHolder &&
                            i == capturedPtIndex)
                        {
                            jumpCheck = true;
                        }
                    }

                    if (!jumpCheck)
                    {
                        continue;
                    }
                }

                Vector3 vPosition;
                Vector3 inTangent;
                Vector3 outTangent;
                Vector3 inTangentPt;
                Vector3 outTangentPt;



                GetCurvePtInfoInWorldSpace(
                            ch, i,
                            out vPosition, out inTangent, out outTangent,
                            out inTangentPt, out outTangentPt);

                inTangentPt = vPosition + (1f / tangentK) * (inTangentPt - vPosition);
                outTangentPt = vPosition + (1f / tangentK) * (outTangentPt - vPosition);

                // Retopo lines are drawn shifted in view, so the point and handles are shifted the
                // same way to line up with the drawn curve.
                if (curve.isRenderedAsRetopoLine)
                {
                    vPosition = curve.AdvanceVertexRenderPositionInView(vPosition, graphicWindow);
                    inTangentPt = curve.AdvanceVertexRenderPositionInView(inTangentPt, graphicWindow);
                    outTangentPt = curve.AdvanceVertexRenderPositionInView(outTangentPt, graphicWindow);
                }

                // View times projection maps to normalized device coordinates, from -1 to 1 on X
                // and Y; Xc and Yc are half the viewport size in pixels.
                Matrix m = graphicWindow.matView * graphicWindow.matProj;
                Vector3 v1 = Vector3.TransformCoordinate(vPosition, m);
                Vector3 v2 = Vector3.TransformCoordinate(inTangentPt, m);
                Vector3 v3 = Vector3.TransformCoordinate(outTangentPt, m);
                float Xc = graphicWindow.device.Viewport.Width / 2.0f;
                float Yc = graphicWindow.device.Viewport.Height / 2.0f;

                #region tangent in
                ScrTangentPoint scrTangentPointIn = null;

                // Fast reuse: while the point order is unchanged since the last render, the entry
                // at index ptCount is this handle. Otherwise the list is searched, and a new entry
                // is made only when none matches, which keeps the hover flag.
                if (ptCount < scrTangentPointsUsed.Count)
                {
                    ScrTangentPoint stp = (ScrTangentPoint)scrTangentPointsUsed[ptCount];
                    if (stp.ch == ch &&
                        stp.curveCh == curveCh &&
                        stp.curve == curve &&
                        stp.ptIndex == i &&
                        stp.isOutTangent == false)
                    {
                        scrTangentPointIn = stp;
                    }
                }
                if (scrTangentPointIn == null)
                {
                    foreach (ScrTangentPoint stp in scrTangentPointsUsed)
                    {
                        if (stp.ch == ch &&
                                stp.curveCh == curveCh &&
                                stp.curve == curve &&
                                stp.ptIndex == i &&
                                stp.isOutTangent == false)
                        {
                            scrTangentPointIn = stp;
                            break;
                        }
                    }
                }
                if (scrTangentPointIn == null)
                {
                    scrTangentPointIn = new ScrTangentPoint();
                    scrTangentPointIn.ch = ch;
                    scrTangentPointIn.curveCh = curveCh;
                    scrTangentPointIn.curve = curve;
                    scrTangentPointIn.ptIndex = i;
                    scrTangentPointIn.isOutTangent = false;
                }


                // Device coordinates to pixels, with Y flipped because screen Y grows downward.
                // With an 800x600 viewport, (0.5, -0.5) maps to (600, 450).
                scrTangentPointIn.vScr = new Vector2(Xc + v2.X * Xc, Yc - v2.Y * Yc);

                // In-handle goes in before out-handle, so entries alternate in/out per point and
                // the index fast path keeps working.
                scrTangentPoints_TempUsed.Add(scrTangentPointIn);
                ptCount++;

                #endregion



                #region tangent out
                ScrTangentPoint scrTangentPointOut = null;

                // Same reuse order for the out-handle: index match first, then a search, then a
                // new entry.
                if (ptCount < scrTangentPointsUsed.Count)
                {
                    ScrTangentPoint stp2 = (ScrTangentPoint)scrTangentPointsUsed[ptCount];
                    if (stp2.ch == ch &&
                        stp2.curveCh == curveCh &&
                        stp2.curve == curve &&
                        stp2.ptIndex == i &&
                        stp2.isOutTangent == true)
                    {
                        scrTangentPointOut = stp2;
                    }
                }
                if (scrTangentPointOut == null)
                {
                    foreach (ScrTangentPoint stp in scrTangentPointsUsed)
                    {
                        if (stp.ch == ch &&
                                stp.curveCh == curveCh &&
                                stp.curve == curve &&
                                stp.ptIndex == i &&
                                stp.isOutTangent == true)
                        {
                            scrTangentPointOut = stp;
                            break;
                        }
                    }
                }
                if (scrTangentPointOut == null)
                {
                    scrTangentPointOut = new ScrTangentPoint();
                    scrTangentPointOut.ch = ch;
                    scrTangentPointOut.curveCh = curveCh;
                    scrTangentPointOut.curve = curve;
                    scrTangentPointOut.ptIndex = i;
                    scrTangentPointOut.isOutTangent = true;
                }


                scrTangentPointOut.vScr = new Vector2(Xc + v3.X * Xc, Yc - v3.Y * Yc);

                scrTangentPoints_TempUsed.Add(scrTangentPointOut);
                ptCount++;
                #endregion



                // Draws the lines from the point to both handles, then a closed five-point square
                // around each handle in device coordinates.
                if (!isDummy)
                {
                    Line l;

                    l = graphicWindow.line_WD1;
                    l.Begin();


                    int colorLine = Color.GreenYellow.ToArgb();
                    

                    Character.DrawLineFrom2PointsCliping(l, colorLine, graphicWindow, vPosition, inTangentPt, Matrix.Identity);
                    Character.DrawLineFrom2PointsCliping(l, colorLine, graphicWindow, vPosition, outTangentPt, Matrix.Identity);

                    int tangent1Color = Curve.CurvePointColorActive;
                    if (scrTangentPointIn.isUnderCursor)
                    {
                        tangent1Color = Curve.CurvePointColorSelected;
                    }
                    // headSize/Xc in device units equals headSize pixels, so the square spans
                    // exactly the box used by the hover test. The fifth vertex repeats the first
                    // to close the outline.
                    Vector3[] dotPts1 = new Vector3[5];
                    Vector3 p1 = new Vector3(v2.X - headSize / Xc, v2.Y - headSize / Yc, v2.Z);
                    dotPts1[0] = p1;
                    Vector3 p2 = new Vector3(v2.X - headSize / Xc, v2.Y + headSize / Yc, v2.Z);
                    dotPts1[1] = p2;
                    Vector3 p3 = new Vector3(v2.X + headSize / Xc, v2.Y + headSize / Yc, v2.Z);
                    dotPts1[2] = p3;
                    Vector3 p4 = new Vector3(v2.X + headSize / Xc, v2.Y - headSize / Yc, v2.Z);
                    dotPts1[3] = p4;
                    Vector3 p5 = new Vector3(v2.X - headSize / Xc, v2.Y - headSize / Yc, v2.Z);
                    dotPts1[4] = p5;
                    l.DrawTransformed(
                        dotPts1, Matrix.Identity, new Color4(tangent1Color));


                    // The out-handle square uses the selected color while it is under the cursor,
                    // like the in-handle.
                    int tangent2Color = Curve.CurvePointColorActive;
                    if (scrTangentPointOut.isUnderCursor)
                    {
                        tangent2Color = Curve.CurvePointColorSelected;
                    }

                    Vector3[] dotPts2 = new Vector3[5];
                    Vector3 p6 = new Vector3(v3.X - headSize / Xc, v3.Y - headSize / Yc, v3.Z);
                    dotPts2[0] = p6;
                    Vector3 p7 = new Vector3(v3.X - headSize / Xc, v3.Y + headSize / Yc, v3.Z);
                    dotPts2[1] = p7;
                    Vector3 p8 = new Vector3(v3.X + headSize / Xc, v3.Y + headSize / Yc, v3.Z);
                    dotPts2[2] = p8;
                    Vector3 p9 = new Vector3(v3.X + headSize / Xc, v3.Y - headSize / Yc, v3.Z);
                    dotPts2[3] = p9;
                    Vector3 p10 = new Vector3(v3.X - headSize / Xc, v3.Y - headSize / Yc, v3.Z);
                    dotPts2[4] = p10;
                    l.DrawTransformed(
                        dotPts2, Matrix.Identity, new Color4(tangent2Color));

                    l.End();
                }
            }
        }

        /// <summary>
        /// Builds and draws the handles of a single point i. Both lists may be null, and a negative
        /// ptCount turns off reuse. For retopo lines it also draws stippled lines over the handles,
        /// red for a tangent-locked point and black otherwise.
        /// </summary>
        public void RenderTangent(CharacterHolder ch,
            bool isDummy, int i, ref int ptCount, ArrayList scrTangentPointsUsed, ArrayList scrTangentPoints_TempUsed)
        {
            CurveCharacter curveCh = (CurveCharacter)ch.CharacterObject;
            Curve curve = (Curve)curveCh.curves[0];



            Vector3 vPosition;
            Vector3 inTangent;
            Vector3 outTangent;
            Vector3 inTangentPt;
            Vector3 outTangentPt;



            GetCurvePtInfoInWorldSpace(
                        ch, i,
                        out vPosition, out inTangent, out outTangent,
                        out inTangentPt, out outTangentPt);

            
            inTangentPt = vPosition + (1f / tangentK) * (inTangentPt - vPosition);
            outTangentPt = vPosition + (1f / tangentK) * (outTangentPt - vPosition);

            if (curve.isRenderedAsRetopoLine)
            {
                vPosition = curve.AdvanceVertexRenderPositionInView(vPosition, graphicWindow);
                inTangentPt = curve.AdvanceVertexRenderPositionInView(inTangentPt, graphicWindow);
                outTangentPt = curve.AdvanceVertexRenderPositionInView(outTangentPt, graphicWindow);
            }

            Matrix m = graphicWindow.matView * graphicWindow.matProj;
            Vector3 v1 = Vector3.TransformCoordinate(vPosition, m);
            Vector3 v2 = Vector3.TransformCoordinate(inTangentPt, m);
            Vector3 v3 = Vector3.TransformCoordinate(outTangentPt, m);
            float Xc = graphicWindow.device.Viewport.Width / 2.0f;
            float Yc = graphicWindow.device.Viewport.Height / 2.0f;

            #region tangent in
            ScrTangentPoint scrTangentPointIn = null;

            // Reuse is attempted only with a list and a non-negative ptCount; a new entry is made
            // otherwise, so any hover flag from earlier frames is not carried over.
            if (scrTangentPointsUsed != null && ptCount > -1)
            {
                if (ptCount < scrTangentPointsUsed.Count)
                {
                    ScrTangentPoint stp = (ScrTangentPoint)scrTangentPointsUsed[ptCount];
                    if (stp.ch == ch &&
                        stp.curveCh == curveCh &&
                        stp.curve == curve &&
                        stp.ptIndex == i &&
                        stp.isOutTangent == false)
                    {
                        scrTangentPointIn = stp;
                    }
                }
                if (scrTangentPointIn == null)
                {
                    foreach (ScrTangentPoint stp in scrTangentPointsUsed)
                    {
                        if (stp.ch == ch &&
                                stp.curveCh == curveCh &&
                                stp.curve == curve &&
                                stp.ptIndex == i &&
                                stp.isOutTangent == false)
                        {
                            scrTangentPointIn = stp;
                            break;
                        }
                    }
                }
            }
            // New entries start with isUnderCursor false and get their pixel position below like
            // reused ones.
            if (scrTangentPointIn == null)
            {
                scrTangentPointIn = new ScrTangentPoint();
                scrTangentPointIn.ch = ch;
                scrTangentPointIn.curveCh = curveCh;
                scrTangentPointIn.curve = curve;
                scrTangentPointIn.ptIndex = i;
                scrTangentPointIn.isOutTangent = false;
            }


            scrTangentPointIn.vScr = new Vector2(Xc + v2.X * Xc, Yc - v2.Y * Yc);

            // With no output list the handle is built and placed but not stored, so the hover test
            // cannot find it.
            if (scrTangentPoints_TempUsed != null)
            {
                scrTangentPoints_TempUsed.Add(scrTangentPointIn);
            }
            ptCount++;

            #endregion



            #region tangent out
            ScrTangentPoint scrTangentPointOut = null;

            if (scrTangentPointsUsed != null && ptCount > -1)
            {
                if (ptCount < scrTangentPointsUsed.Count)
                {
                    ScrTangentPoint stp2 = (ScrTangentPoint)scrTangentPointsUsed[ptCount];
                    if (stp2.ch == ch &&
                        stp2.curveCh == curveCh &&
                        stp2.curve == curve &&
                        stp2.ptIndex == i &&
                        stp2.isOutTangent == true)
                    {
                        scrTangentPointOut = stp2;
                    }
                }
                if (scrTangentPointOut == null)
                {
                    foreach (ScrTangentPoint stp in scrTangentPointsUsed)
                    {
                        if (stp.ch == ch &&
                                stp.curveCh == curveCh &&
                                stp.curve == curve &&
                                stp.ptIndex == i &&
                                stp.isOutTangent == true)
                        {
                            scrTangentPointOut = stp;
                            break;
                        }
                    }
                }
            }
            if (scrTangentPointOut == null)
            {
                scrTangentPointOut = new ScrTangentPoint();
                scrTangentPointOut.ch = ch;
                scrTangentPointOut.curveCh = curveCh;
                scrTangentPointOut.curve = curve;
                scrTangentPointOut.ptIndex = i;
                scrTangentPointOut.isOutTangent = true;
            }


            scrTangentPointOut.vScr = new Vector2(Xc + v3.X * Xc, Yc - v3.Y * Yc);

            if (scrTangentPoints_TempUsed != null)
            {
                scrTangentPoints_TempUsed.Add(scrTangentPointOut);
            }
            ptCount++;
            #endregion

            if (!isDummy)
            {
                CubicPoint cubicPt = (CubicPoint)curve.points[i];

                Line l;

                l = graphicWindow.line_WD1;
                l.Begin();


                int colorLine = Color.GreenYellow.ToArgb();
                int colorPointInHandle = Color.Black.ToArgb();
                int inTempLockNodeColor = Color.Red.ToArgb();
                

                Character.DrawLineFrom2PointsCliping(l, colorLine, graphicWindow, vPosition, inTangentPt, Matrix.Identity);
                Character.DrawLineFrom2PointsCliping(l, colorLine, graphicWindow, vPosition, outTangentPt, Matrix.Identity);

                int tangent1Color = Curve.CurvePointColorActive;
                if (scrTangentPointIn.isUnderCursor)
                {
                    tangent1Color = Curve.CurvePointColorSelected;
                }
                Vector3[] dotPts1 = new Vector3[5];
                Vector3 p1 = new Vector3(v2.X - headSize / Xc, v2.Y - headSize / Yc, v2.Z);
                dotPts1[0] = p1;
                Vector3 p2 = new Vector3(v2.X - headSize / Xc, v2.Y + headSize / Yc, v2.Z);
                dotPts1[1] = p2;
                Vector3 p3 = new Vector3(v2.X + headSize / Xc, v2.Y + headSize / Yc, v2.Z);
                dotPts1[2] = p3;
                Vector3 p4 = new Vector3(v2.X + headSize / Xc, v2.Y - headSize / Yc, v2.Z);
                dotPts1[3] = p4;
                Vector3 p5 = new Vector3(v2.X - headSize / Xc, v2.Y - headSize / Yc, v2.Z);
                dotPts1[4] = p5;
                l.DrawTransformed(
                    dotPts1, Matrix.Identity, new Color4(tangent1Color));


                int tangent2Color = Curve.CurvePointColorActive;
                if (scrTangentPointOut.isUnderCursor)
                {
                    tangent2Color = Curve.CurvePointColorSelected;
                }

                Vector3[] dotPts2 = new Vector3[5];
                Vector3 p6 = new Vector3(v3.X - headSize / Xc, v3.Y - headSize / Yc, v3.Z);
                dotPts2[0] = p6;
                Vector3 p7 = new Vector3(v3.X - headSize / Xc, v3.Y + headSize / Yc, v3.Z);
                dotPts2[1] = p7;
                Vector3 p8 = new Vector3(v3.X + headSize / Xc, v3.Y + headSize / Yc, v3.Z);
                dotPts2[2] = p8;
                Vector3 p9 = new Vector3(v3.X + headSize / Xc, v3.Y - headSize / Yc, v3.Z);
                dotPts2[3] = p9;
                Vector3 p10 = new Vector3(v3.X - headSize / Xc, v3.Y - headSize / Yc, v3.Z);
                dotPts2[4] = p10;
                l.DrawTransformed(
                    dotPts2, Matrix.Identity, new Color4(tangent2Color));

                l.End();


                // The extra stippled overlay is drawn only for retopo lines; its color marks
                // whether the point's tangent is locked.
                int lineHandleColor = colorPointInHandle;
                if (curve.isRetopoLine)
                {
                    if (cubicPt.TangentLocked)
                    {
                        lineHandleColor = inTempLockNodeColor;
                    }

                    l = graphicWindow.line_Stipple_WD1;
                    l.Begin();


                    Character.DrawLineFrom2PointsCliping(l, lineHandleColor, graphicWindow, vPosition, inTangentPt, Matrix.Identity);
                    Character.DrawLineFrom2PointsCliping(l, lineHandleColor, graphicWindow, vPosition, outTangentPt, Matrix.Identity);

                    l.End();

                }
            }
        }
    }
}
