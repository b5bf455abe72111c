/*
 * Implements the spline tangent editing mode: the user picks one spline point or break point, sees
 * its in and out tangent handles, and gizmo moves, rotations and alignments become new tangent
 * vectors or twist angles. Begin, OnMouseDown and Exit set the shared selection state, which is a
 * captured holder plus either a cubic point index or a break point index, and each of them leaves
 * at most one index set. GetTransform reads the chosen point back into the vPosition, tangent and
 * handle fields. Render projects those fields to the screen for drawing and for the hover test in
 * OnMouseMove, while Move, Update, Rotate and Align use them and call UpdateTangent before the
 * gizmo matrix is rebuilt from GetTransform. Button and checkbox handlers apply twist, reset and
 * flow edits to the captured curve and, if the option is on, to selected points on other selected
 * splines, creating and confirming an undo key before changing anything.
 */
using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Tangent editing operation. Checkbox and radio button states on curveTangentCtrl are read
	/// live through the private properties below, while the selection and the geometry of the
	/// chosen point are cached in fields.
	/// </summary>
	public class CurveTangentOp: BaseModelingOperation
	{
        /// <summary>
        /// Passes the tangent checkbox and control to the base operation, then subscribes each
        /// handler below to a widget of the tangent control; none of these subscriptions is removed
        /// in this class.
        /// </summary>
        public CurveTangentOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxTangent,
            modelDesigner.mainForm.vertexModControl.curveTangentCtrl)
        {
            this.helpKeyString = @"Topics\Modeling\Vertex Section\Spline Vertex\Set Spline Tangent.htm";
            // The settings group box handed to the base class is the tangent control's main group
            // box.
            this.gbxSettings = this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.gbxMain;
            
            this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.rdbInTangent.CheckedChanged +=
                new EventHandler(rdbInTangent_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.cbxCustomTagentMode.CheckedChanged +=
                new EventHandler(this.cbxCustomTagentMode_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.btnResetAllCustomTangents.Click +=
                new EventHandler(this.btnResetAllCustomTangents_Click);
            this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.btnResetCustomTangent.Click +=
                new EventHandler(this.btnResetCustomTangent_Click);
            this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.btnSetAsTwisted.Click +=
                new EventHandler(this.btnSetAsTwisted_Click);
            this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.btnToggleFlowStyle.Click +=
                new EventHandler(this.btnToggleFlowStyle_Click);
            this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.cbxAutoAdjustTangentFlow.CheckedChanged +=
                new EventHandler(this.cbxAutoAdjustTangentFlow_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.cbxTwist.CheckedChanged +=
                new EventHandler(this.cbxTwist_CheckedChanged);
        }

        /// <summary>
        /// Copies the checkbox into the captured curve and redraws. With no captured curve the
        /// value stays only in the checkbox, and Begin or OnMouseDown overwrites it with the
        /// curve's own flag the next time they capture a point.
        /// </summary>
        private void cbxAutoAdjustTangentFlow_CheckedChanged(object sender, EventArgs e)
        {
            Curve curve = this.curve;
            if (curve != null)
            {
                curve.autoAdjustTangentFlow = AutoAdjustTangentFlow;
                modelDesigner.graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Twist mode changes the branch taken by GetTransform, MoveCore, Move, Align and Rotate,
        /// so the designer's selectionChanged flag is raised here.
        /// </summary>
        private void cbxTwist_CheckedChanged(object sender, EventArgs e)
        {
            modelDesigner.changeFlags.selectionChanged = true;
        }

        /// <summary>
        /// Gives the target cubic points explicit in and out bitangents taken from their current
        /// reference frames. The targets are the captured point and, when
        /// TwistAffectAllSelectedPoints is on, every selected point on every selected spline
        /// holder. A side that already has a bitangent keeps it.
        /// </summary>
        private void btnSetAsTwisted_Click(object sender, EventArgs e)
        {
            // Holders whose curves will change, collected first so that a single undo key can
            // cover all of them before any point is edited.
            ArrayList ary = new ArrayList();

            // Stays null when nothing valid is captured, so the edit loop below then matches only
            // selected points.
            CubicPoint selectedPt = null;
            if (this.curveCharacter != null && this.selectedPointIndex > -1)
            {
                // Only the first curve of a curve character is read or edited anywhere in this
                // class.
                Curve curve = (Curve)this.curveCharacter.curves[0];
                if (this.selectedPointIndex > -1 && this.selectedPointIndex < curve.points.Count)
                {
                    selectedPt = (CubicPoint)curve.points[this.selectedPointIndex];
                    // character is the holder that curveCharacter came from, so the holder is
                    // queued rather than the curve.
                    ary.Add(character);
                }
            }

            if (TwistAffectAllSelectedPoints)
            {
                foreach (CharacterHolder chHolder in modelDesigner.meshSplineCharacters)
                {
                    if (chHolder.Selected && !chHolder.isMeshObject)
                    {
                        // Each holder is added on its first selected point. Both branches break
                        // out of the point loop only, and the Contains test keeps the captured
                        // holder from being listed twice when it is also selected.
                        foreach (CubicPoint pt in ((Curve)((CurveCharacter)chHolder.character).curves[0]).points)
                        {
                            if (pt.selected)
                            {
                                if (ary.Contains(chHolder))
                                    break;
                                else
                                {
                                    ary.Add(chHolder);

                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // With no target holder, nothing is recorded and nothing changes.
            if (ary.Count > 0)
            {
                // The undo key is created and confirmed before any point is modified.
                this.modelDesigner.undoRedoManager.CreateTemperarySplineKey("Set spline twisted", ary, false);

                this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                foreach (CharacterHolder ch in ary)
                {
                    CurveCharacter curveCharacter = (CurveCharacter)ch.character;
                    Curve curve = (Curve)curveCharacter.curves[0];
                    // Inverse of the curve's holding matrix. It brings world-space reference frame
                    // axes back into the curve's own space before they are stored on the point.
                    Matrix mat = Matrix.Invert(curveCharacter.GetCurveHoldingMatrix());
                    
                    foreach (CubicPoint pt in curve.points)
                    {
                        // A point qualifies if it is the captured point, or if it is selected
                        // while the all-selected option is on. With the option off, ary holds only
                        // the captured holder, so only selectedPt is changed.
                        if (pt == selectedPt || (pt.selected && TwistAffectAllSelectedPoints))
                        {
                            // The second row (M21 to M23) of the in-side reference frame becomes
                            // the in bitangent, in curve space. A point without a reference frame
                            // on that side is left alone.
                            if (pt.inBiTangent == null && pt.refInMatrix != null)
                            {
                                Vector3 refInMatSide = new Vector3(pt.refInMatrix.matrix.M11, pt.refInMatrix.matrix.M12, pt.refInMatrix.matrix.M13);
                                Vector3 refInMatTwist = new Vector3(pt.refInMatrix.matrix.M21, pt.refInMatrix.matrix.M22, pt.refInMatrix.matrix.M23);
                                pt.inBiTangent = new ReferenceVector3(Vector3.TransformNormal(refInMatTwist, mat));
                            }
                            // The out side follows the same rule, using the second row of the out
                            // reference frame.
                            if (pt.outBiTangent == null && pt.refOutMatrix != null)
                            {
                                Vector3 refOutMatSide = new Vector3(pt.refOutMatrix.matrix.M11, pt.refOutMatrix.matrix.M12, pt.refOutMatrix.matrix.M13);
                                Vector3 refOutMatTwist = new Vector3(pt.refOutMatrix.matrix.M21, pt.refOutMatrix.matrix.M22, pt.refOutMatrix.matrix.M23);
                                pt.outBiTangent = new ReferenceVector3(Vector3.TransformNormal(refOutMatTwist, mat));
                            }
                        }
                    }
                }

                // Raised after the edit so the designer reacts as it does to a selection change.
                modelDesigner.changeFlags.selectionChanged = true;
            }
        }

        /// <summary>
        /// Resets twist on the target points. If a break point is captured, it zeroes tangentTwist
        /// on break points and reapplies the twist to each curve. Otherwise, if a cubic point is
        /// captured, it calls ResetCustomTangents on cubic points. Target collection and undo
        /// follow btnSetAsTwisted, except that the captured holder is skipped explicitly during the
        /// scan.
        /// </summary>
        private void btnResetCustomTangent_Click(object sender, EventArgs e)
        {
            if (this.curveCharacter != null && this.selectedCBPointIndex > -1)
            {
                ArrayList ary = new ArrayList();

                CBCurvePoint selectedPt = null;
                Curve curve = (Curve)this.curveCharacter.curves[0];
                // An index past the end leaves selectedPt null and does not queue the captured
                // holder, so only selected points on other holders can still be reset.
                if (this.selectedCBPointIndex > -1 && this.selectedCBPointIndex < curve.curveCBPts.Count)
                {
                    selectedPt = (CBCurvePoint)curve.curveCBPts[this.selectedCBPointIndex];
                    ary.Add(character);
                }

                if (TwistAffectAllSelectedPoints)
                {
                    foreach (CharacterHolder chHolder in modelDesigner.meshSplineCharacters)
                    {
                        // The captured holder is excluded here because it was already queued above
                        // when its index was valid.
                        if (chHolder != character && chHolder.Selected && !chHolder.isMeshObject)
                        {
                            foreach (CBCurvePoint pt in ((Curve)((CurveCharacter)chHolder.character).curves[0]).curveCBPts)
                            {
                                if (pt.selected)
                                {
                                    if (ary.Contains(chHolder))
                                        break;
                                    else
                                    {
                                        ary.Add(chHolder);

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (ary.Count > 0)
                {
                    this.modelDesigner.undoRedoManager.CreateTemperarySplineKey("Reset spline twist", ary, false);

                    this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                    foreach (CharacterHolder ch in ary)
                    {
                        Curve c = (Curve)((CurveCharacter)ch.character).curves[0];

                        foreach (CBCurvePoint pt in c.curveCBPts)
                        {
                            if (pt == selectedPt || (pt.selected && TwistAffectAllSelectedPoints))
                            {
                                // Twist is set to zero on each qualifying break point first; the
                                // curve is recomputed afterwards, once, after all of its points
                                // are set.
                                pt.tangentTwist = 0;
                            }
                        }
                        
                        // Rebuilds the curve from the new tangentTwist values of its break points.
                        Curve.ApplyCBCurveTangentTwist(c);
                    }

                    modelDesigner.changeFlags.selectionChanged = true;
                }
            }
            else if (this.curveCharacter != null && this.selectedPointIndex > -1)
            {
                ArrayList ary = new ArrayList();

                CubicPoint selectedPt = null;
                Curve curve = (Curve)this.curveCharacter.curves[0];
                if (this.selectedPointIndex > -1 && this.selectedPointIndex < curve.points.Count)
                {
                    selectedPt = (CubicPoint)curve.points[this.selectedPointIndex];
                    ary.Add(character);
                }

                if (TwistAffectAllSelectedPoints)
                {
                    foreach (CharacterHolder chHolder in modelDesigner.meshSplineCharacters)
                    {
                        if (chHolder != character && chHolder.Selected && !chHolder.isMeshObject)
                        {
                            foreach (CubicPoint pt in ((Curve)((CurveCharacter)chHolder.character).curves[0]).points)
                            {
                                if (pt.selected)
                                {
                                    if (ary.Contains(chHolder))
                                        break;
                                    else
                                    {
                                        ary.Add(chHolder);

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (ary.Count > 0)
                {
                    this.modelDesigner.undoRedoManager.CreateTemperarySplineKey("Reset spline twist", ary, false);

                    this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                    foreach (CharacterHolder ch in ary)
                    {
                        Curve c = (Curve)((CurveCharacter)ch.character).curves[0];

                        foreach (CubicPoint pt in c.points)
                        {
                            if (pt == selectedPt || (pt.selected && TwistAffectAllSelectedPoints))
                            {
                                pt.ResetCustomTangents();
                            }
                        }


                    }

                    modelDesigner.changeFlags.selectionChanged = true;
                }
            }
            
        }

        /// <summary>
        /// Clears all twist on one whole curve. The target is the captured holder, or else the
        /// single selected spline holder. Example: with nothing captured and holders A and B
        /// selected, ch becomes A, then becomes null at B and the loop breaks, so nothing happens.
        /// </summary>
        private void btnResetAllCustomTangents_Click(object sender, EventArgs e)
        {
            CharacterHolder ch = null;
            if (this.curveCharacter != null && this.selectedPointIndex > -1)
                ch = character;
            else if (this.curveCharacter != null && this.selectedCBPointIndex > -1)
                ch = character;
            else
            {
                foreach (CharacterHolder chHolder in modelDesigner.meshSplineCharacters)
                    if (chHolder.Selected && !chHolder.isMeshObject)
                    {
                        if (ch == null)
                            ch = chHolder;
                        else
                        {
                            ch = null;
                            break;
                        }
                    }
            }

            if (ch != null)
            {
                this.modelDesigner.undoRedoManager.CreateTemperarySplineKey("Reset spline all twist", ch, false);

                this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                Curve curve = (Curve)((CurveCharacter)ch.character).curves[0];
                // A curve with a break point list is reset through tangentTwist and then
                // reapplied. Without such a list, every cubic point is reset on its own.
                if (curve.curveCBPts != null)
                {
                    foreach (CBCurvePoint pt in curve.curveCBPts)
                        pt.tangentTwist = 0;

                    Curve.ApplyCBCurveTangentTwist(curve);
                }
                else
                {
                    foreach (CubicPoint pt in curve.points)
                        pt.ResetCustomTangents();
                }

                modelDesigner.changeFlags.selectionChanged = true;
            }
        }

        /// <summary>
        /// Toggles the flow style of one curve, then rebuilds the point matrix infos so the
        /// orientations follow the new style. The curve is chosen as in btnResetAllCustomTangents,
        /// except that a captured break point alone does not count.
        /// </summary>
        private void btnToggleFlowStyle_Click(object sender, EventArgs e)
        {
            CharacterHolder ch = null;
            if (this.curveCharacter != null && this.selectedPointIndex > -1)
                ch = character;
            else
            {
                foreach (CharacterHolder chHolder in modelDesigner.meshSplineCharacters)
                    if (chHolder.Selected && !chHolder.isMeshObject)
                    {
                        if (ch == null)
                            ch = chHolder;
                        else
                        {
                            ch = null;
                            break;
                        }
                    }
            }

            if (ch != null)
            {
                this.modelDesigner.undoRedoManager.CreateTemperarySplineKey("Toggle spline tangent flow", ch, false);

                this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                Curve curve = (Curve)((CurveCharacter)ch.character).curves[0];

                // (0 + 1) % 2 = 1 and (1 + 1) % 2 = 0, so the style alternates between 0 and 1.
                curve.lineListFlowStyle = (curve.lineListFlowStyle + 1) % 2;
                

                ((CurveCharacter)ch.character).CreateCurvePointMatrixInfos(0);

                modelDesigner.changeFlags.selectionChanged = true;
            }
        }

        /// <summary>
        /// Only signals a refresh; nothing in this class reads this checkbox.
        /// </summary>
        private void cbxCustomTagentMode_CheckedChanged(object sender, EventArgs e)
        {
            modelDesigner.changeFlags.selectionChanged = true;
        }

		/// <summary>
		/// Starts the mode with a fresh selection. When the current character is a spline, it
		/// captures the first selected cubic point of the first selected spline holder in
		/// meshSplineCharacters order, and loads that curve's auto-adjust flag into the checkbox.
		/// Break points are never captured here.
		/// </summary>
		public override void Begin()
		{
            capturedCharacterHolder = null;
            selectedPointIndex = -1;
            selectedCBPointIndex = -1;

            if (modelDesigner.characterCurrent != null && !modelDesigner.characterCurrent.isMeshObject)
            {
                foreach (CharacterHolder chHolder in modelDesigner.meshSplineCharacters)
                {
                    if (!chHolder.isMeshObject && chHolder.Selected)
                    {
                        Curve curve = (Curve)((CurveCharacter)chHolder.character).curves[0];
                        for (int i = 0; i < curve.points.Count; ++i)
                        {
                            // The index is stored directly; the inner break then leaves the point
                            // loop after the first selected point.
                            if (((CubicPoint)curve.points[i]).selected)
                            {
                                capturedCharacterHolder = chHolder;
                                selectedPointIndex = i;

                                AutoAdjustTangentFlow = curve.autoAdjustTangentFlow;

                                break;
                            }
                        }
                    }
                    // Tested through the filtering getter. A holder with break points therefore
                    // reads back as null, the scan does not stop there, and a later holder can
                    // replace it.
                    if (capturedCharacterHolder != null)
                        break;
                }
            }

			base.Begin();
        }

        /// <summary>
        /// Drops the capture and both indexes, so the next Begin starts from nothing.
        /// </summary>
        public override void Exit()
        {
            capturedCharacterHolder = null;
            selectedPointIndex = -1;
            selectedCBPointIndex = -1;

            base.Exit();
        }
        
        private void rdbInTangent_CheckedChanged(object sender, EventArgs e)
        {
            modelDesigner.changeFlags.selectionChanged = true;
        }

        private CharacterHolder capturedCharacterHolderInternal = null;
        /// <summary>
        /// Wraps capturedCharacterHolderInternal. The setter stores any holder, but the getter
        /// filters it, so reading the property right after a write can return null.
        /// </summary>
        private CharacterHolder capturedCharacterHolder
        {
            get
            {
                // Curves with break points are treated as not captured unless a break point is
                // selected, so the cubic-point logic never edits them through this holder.
                if (capturedCharacterHolderInternal != null && (!capturedCharacterHolderInternal.HasCurveBreakPoints || selectedCBPointIndex > -1))
                    return capturedCharacterHolderInternal;
                else
                    return null;
            }

            set
            {
                capturedCharacterHolderInternal = value;
            }
        }

        /// <summary>
        /// The captured holder, or null when none survives the break-point filter or when it is a
        /// mesh object.
        /// </summary>
        public CharacterHolder character
        {
            get
            {
                if (capturedCharacterHolder != null && !capturedCharacterHolder.isMeshObject)
                    return capturedCharacterHolder;
                else
                    return null;
            }
        }

        /// <summary>
        /// Null when there is no capture or when the captured curve is hidden. The button handlers,
        /// Render, HasPoint and curve all test it before doing any work.
        /// </summary>
        private CurveCharacter curveCharacter
        {
            get
            {
                if (character != null)
                {
                    CurveCharacter curveCharacter = (CurveCharacter)character.CharacterObject;
                    if (curveCharacter.curveVisible)
                        return curveCharacter;
                }

                return null;
            }
        }

        /// <summary>
        /// First curve of the captured character, or null when there is no capture or the character
        /// has no curves.
        /// </summary>
        private Curve curve
        {
            get
            {
                if (curveCharacter != null)
                {
                    if (curveCharacter.curves.Count > 0)
                        return (Curve)curveCharacter.curves[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Symmetric and Asymmetric mirror two radio buttons. When neither is checked,
        /// UpdateTangent leaves the opposite tangent untouched.
        /// </summary>
        private bool Symmetric
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.rdbCurveTangentSymmetry.Checked;
            }
        }

        private bool Asymmetric
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.rdbCurveTangentAsymmetry.Checked;
            }
        }

        /// <summary>
        /// Fixed at false, so every test of it in this class takes its false branch. UpdateTangent
        /// therefore passes null handle vectors, and the space flags in GetTransform depend only on
        /// the transform manager and Twist.
        /// </summary>
        private bool isUserTangentMode
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Twist, TwistAffectAllSelectedPoints and AutoAdjustTangentFlow read the tangent control
        /// directly; AutoAdjustTangentFlow can also write it.
        /// </summary>
        private bool Twist
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.Twist;
            }
        }

        private bool TwistAffectAllSelectedPoints
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.TwistAffectAllSelectedPoints;
            }
        }

        private bool AutoAdjustTangentFlow
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.AutoAdjustTangentFlow;
            }
            set
            {
                this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.AutoAdjustTangentFlow = value;
            }
        }

        /// <summary>
        /// True when the in handle is the active handle. Setting it to false checks the out radio
        /// button rather than unchecking the in button.
        /// </summary>
        public bool InHandleSelected
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.rdbInTangent.Checked;
            }

            set
            {
                if (value)
                    this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.rdbInTangent.Checked = true;
                else
                    this.modelDesigner.mainForm.vertexModControl.curveTangentCtrl.rdbOutTangent.Checked = true;
            }
        }

        /// <summary>
        /// True whenever either index is set. IsOutHandleVisible uses the same condition, so both
        /// handles appear together.
        /// </summary>
        bool IsInHandleVisible
        {
            get
            {
                if (this.selectedPointIndex != -1 || this.selectedCBPointIndex != -1)
                    return true;
                else
                    return false;
            }
        }

        bool IsOutHandleVisible
        {
            get
            {
                if (this.selectedPointIndex != -1 || this.selectedCBPointIndex != -1)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Reports true while OnMouseMove has either handle highlighted.
        /// </summary>
        public override bool ItemClearActionDisabled
        {
            get
            {
                if (this.inHandleHighLighted || this.outHandleHighLighted)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// The three overrides below are constant answers to the base class: item selection
        /// suppressed, spline vertices shown, and vertex highlight not blocked.
        /// </summary>
        public override bool ItemSelectionSuppressed
        {
            get
            {
                return true;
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

        /// <summary>
        /// -1 means no point. After Begin or OnMouseDown, at most one of the two indexes is above
        /// -1.
        /// </summary>
        private int selectedPointIndex = -1;
        private int selectedCBPointIndex = -1;

        /// <summary>
        /// Ratio between a stored tangent and its drawn handle. GetTransform divides by it to place
        /// the handles, and MoveCore and Align multiply by it to turn a handle position back into a
        /// tangent. Example: a tangent reaching 3.324 units from the point is drawn 2 units away,
        /// and dragging the handle to 2 units gives back 3.324.
        /// </summary>
        private float tangentK = 1.662f;
        /// <summary>
        /// Colors packed as ARGB integers for the line-drawing helper; Render chooses among them
        /// based on which handle is active or hovered.
        /// </summary>
        private int handleNormalColor = Color.GreenYellow.ToArgb();
        private int handleInactiveColor = Color.Black.ToArgb();
        private int handleHighLightedColor = Color.Orange.ToArgb();

        protected Matrix gismoMatrix = Matrix.Identity;
        protected int maintainingAxisIndex = -1;
        /// <summary>
        /// Passed by reference to Util.GetCurvePointWorkingMatrix on each non-line-list
        /// GetTransform call, so whatever that method leaves in it carries over to the next call.
        /// </summary>
        protected Vector3 gismoMatVZSave = Vector3.Zero;

        /// <summary>
        /// World-space state written by GetTransform and read by Render, MoveCore, Rotate and
        /// Align. These fields are only as current as the last GetTransform call.
        /// </summary>
        protected Vector3 vPosition;
        protected Vector3 inTangent;
        protected Vector3 outTangent;
        protected Vector3 inTangentPt;
        protected Vector3 outTangentPt;

        /// <summary>
        /// Screen positions cached by Render for the hover test in OnMouseMove.
        /// </summary>
        private Vector2 vPositionScreen;
        private Vector2 inTangentPtScreen;
        private Vector2 outTangentPtScreen;

        /// <summary>
        /// Builds the gizmo matrix for the captured point and, as a side effect, refreshes
        /// vPosition, both tangents and both handle points. Break points and line-list points get
        /// collapsed handles, meaning zero tangents with both handle points on the point. Other
        /// cubic points get handles from Util.GetCurvePointWorkingMatrix, scaled by 1/tangentK.
        /// With nothing selected it returns identity.
        /// </summary>
        public Matrix GetTransform()
        {
            int pointIndex = this.selectedPointIndex;
            int pointCBIndex = this.selectedCBPointIndex;

            if (pointCBIndex > -1)
            {
                Matrix mat = Matrix.Identity;
                // If there is no curve, no break point list, or the index is out of range, the
                // result is identity and the cached fields keep their values from the previous
                // call.
                if (this.curve != null && this.curve.curveCBPts != null
                    && pointCBIndex < this.curve.curveCBPts.Count)
                {
                    CBCurvePoint cbpt = (CBCurvePoint)this.curve.curveCBPts[pointCBIndex];
                    // Break point positions are held in curve space, and the holding matrix
                    // carries them into world space.
                    vPosition = Vector3.TransformCoordinate(cbpt.vPos, this.curveCharacter.GetCurveHoldingMatrix());
                    int rpIndex = Curve.GetRelatedCubicPointIndex(this.curve, cbpt);
                    if (rpIndex > -1)
                    {
                        // Point matrix infos are rebuilt before the orientation is read, so the
                        // frame matches the current curve. If no related cubic point exists, the
                        // orientation stays identity.
                        curveCharacter.CreateCurvePointMatrixInfos(0);
                        ReferenceMatrix refMat = curveCharacter.GetOrientationMatrix(0, rpIndex);
                        if (refMat != null)
                            mat = refMat.matrix;
                    }

                    // Break points have no handles, so both handle points sit on the point itself
                    // and Render draws zero-length lines.
                    inTangent = outTangent = Vector3.Zero;
                    inTangentPt = outTangentPt = vPosition;

                    mat.M41 = vPosition.X;
                    mat.M42 = vPosition.Y;
                    mat.M43 = vPosition.Z;
                }

                return mat;
            }
            else
            {

                if (pointIndex > -1)
                {
                    // Line-list points have no tangent handles; instead the gizmo's X axis follows
                    // the direction to a neighbouring point.
                    if (this.curveCharacter.lineList)
                    {
                        Matrix gismoMat = Matrix.Identity;
                        curveCharacter.GetPointInfo(0, pointIndex, out vPosition);
                        inTangent = outTangent = Vector3.Zero;
                        inTangentPt = outTangentPt = vPosition;

                        gismoMat.M41 = vPosition.X;
                        gismoMat.M42 = vPosition.Y;
                        gismoMat.M43 = vPosition.Z;

                        Vector3 neighborDir = Vector3.Zero;

                        int i = pointIndex;

                        CubicPoint prevPt = null;
                        // Wraps around only on enclosed curves. Example: with 5 points, the
                        // previous index of point 0 is (5 + 0 - 1) % 5 = 4, and the next index of
                        // point 4 is (5 + 4 + 1) % 5 = 0.
                        if (i > 0 || curve.isEnclosed)
                            prevPt = (CubicPoint)curve.points[(curve.points.Count + i - 1) % curve.points.Count];

                        CubicPoint nextPt = null;
                        if (i < curve.points.Count - 1 || curve.isEnclosed)
                            nextPt = (CubicPoint)curve.points[(curve.points.Count + i + 1) % curve.points.Count];


                        // The previous neighbour is computed first and then overwritten by the
                        // next one when it exists, so the previous neighbour only decides the
                        // direction at the last point of an open curve.
                        if (prevPt != null)
                        {
                            int ii = (curve.points.Count + i - 1) % curve.points.Count;
                            Vector3 pt = Vector3.Zero;
                            curveCharacter.GetPointInfo(0, ii, out pt);
                            neighborDir = My3DUtil.NormalizeVector3(vPosition - pt);
                        }

                        if (nextPt != null)
                        {
                            int ii = (curve.points.Count + i + 1) % curve.points.Count;
                            Vector3 pt = Vector3.Zero;
                            curveCharacter.GetPointInfo(0, ii, out pt);
                            neighborDir = My3DUtil.NormalizeVector3(pt- vPosition);
                        }

                        // If neighborDir is still zero, the gizmo keeps the identity orientation
                        // and only its translation is set.
                        if (neighborDir != Vector3.Zero)
                        {
                            gismoMat = My3DUtil.BuildMatrixFromXAxis(neighborDir);
                            gismoMat.M41 = vPosition.X;
                            gismoMat.M42 = vPosition.Y;
                            gismoMat.M43 = vPosition.Z;
                        }

                        return gismoMat;
                    }
                    else
                    {
                        Matrix mat = Matrix.Identity;

                        int refAxisIndex = -1;
                        Matrix correctionMat = this.modelDesigner.transformManager.MatTransform;
                        // partSpace follows selection space or twist mode; globalSpace requires
                        // both parent space and twist mode.
                        bool partSpace = this.modelDesigner.transformManager.SelectionSpace || this.Twist || this.isUserTangentMode;
                        bool globalSpace = this.modelDesigner.transformManager.ParentSpace && this.Twist && !this.isUserTangentMode;
                        // Fills the point position, both tangents and both raw handle points.
                        mat = Util.GetCurvePointWorkingMatrix(this.curveCharacter, 0, pointIndex, 0, partSpace, globalSpace, correctionMat, refAxisIndex, false,
                            !this.InHandleSelected, this.isUserTangentMode,
                            out vPosition, out inTangent, out outTangent,
                            out inTangentPt, out outTangentPt, ref gismoMatVZSave);
                        // Pulls each handle toward the point by 1/tangentK. Example: a raw handle
                        // at vPosition + (1.662, 0, 0) becomes vPosition + (1, 0, 0).
                        this.inTangentPt = vPosition + 1 / tangentK * (inTangentPt - vPosition);
                        this.outTangentPt = vPosition + 1 / tangentK * (outTangentPt - vPosition);
                        // The gizmo sits on the active handle, so dragging the gizmo drags that
                        // handle.
                        if (this.InHandleSelected)
                        {
                            mat.M41 = this.inTangentPt.X;
                            mat.M42 = this.inTangentPt.Y;
                            mat.M43 = this.inTangentPt.Z;
                        }
                        else
                        {
                            mat.M41 = this.outTangentPt.X;
                            mat.M42 = this.outTangentPt.Y;
                            mat.M43 = this.outTangentPt.Z;
                        }

                        // In twist mode the gizmo moves back onto the point, since the twist
                        // rotates about it rather than moving a handle.
                        if (Twist)
                        {
                            mat.M41 = vPosition.X;
                            mat.M42 = vPosition.Y;
                            mat.M43 = vPosition.Z;
                        }

                        return mat;
                    }
                }
                // Reached when no index is set.
                return Matrix.Identity;
            }
        }
        #region =======HIGHLIGHT==========
        private bool inHandleHighLighted = false;
        private bool outHandleHighLighted = false;

        /// <summary>
        /// On a left click with the gizmo neither highlighted nor active, it tries three things in
        /// order: capture a newly highlighted cubic point, capture a newly highlighted break point,
        /// or make a hovered handle the active one. The base handler always runs afterwards.
        /// </summary>
        public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (this.modelDesigner.transformManager.gizmoHighlighted == false
                    && this.modelDesigner.transformManager.gizmoActivated == false)
                {
                    // A highlighted cubic point that differs from the current capture replaces it.
                    // Clicking the point that is already captured falls through to the handle test
                    // below.
                    if (modelDesigner.characterCurrent != null && !modelDesigner.characterCurrent.isMeshObject
                        && this.modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter != null
                        && this.modelDesigner.streamLineEngine.highlightedCubicPtIndex > -1
                        && (capturedCharacterHolder != this.modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter
                            || this.selectedPointIndex != this.modelDesigner.streamLineEngine.highlightedCubicPtIndex))
                    {
                        capturedCharacterHolder = this.modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter;
                        selectedPointIndex = this.modelDesigner.streamLineEngine.highlightedCubicPtIndex;
                        // The break point index is cleared so that only one kind of point is ever
                        // selected.
                        selectedCBPointIndex = -1;

                        Curve curve = this.curve;
                        if (curve != null)
                            AutoAdjustTangentFlow = curve.autoAdjustTangentFlow;
                    }
                    else if (modelDesigner.characterCurrent != null && !modelDesigner.characterCurrent.isMeshObject
                        && this.modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter != null
                        && this.modelDesigner.streamLineEngine.highlightedCBCurvePtIndex > -1
                        && (capturedCharacterHolder != this.modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter
                            || this.selectedCBPointIndex != this.modelDesigner.streamLineEngine.highlightedCBCurvePtIndex))
                    {
                        Curve curve = (Curve)((CurveCharacter)this.modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter.character).curves[0];
                        if (curve.curveCBPts != null && this.modelDesigner.streamLineEngine.highlightedCBCurvePtIndex < curve.curveCBPts.Count)
                        {
                            CBCurvePoint cbpt = (CBCurvePoint)curve.curveCBPts[this.modelDesigner.streamLineEngine.highlightedCBCurvePtIndex];

                            // Circle points and control points are never captured; clicking one
                            // leaves the selection as it was.
                            if (!cbpt.isCirclePt && !cbpt.isControlPt)
                            {
                                capturedCharacterHolder = this.modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter;
                                selectedCBPointIndex = this.modelDesigner.streamLineEngine.highlightedCBCurvePtIndex;
                                selectedPointIndex = -1;

                                Curve curve3 = this.curve;
                                if (curve3 != null)
                                    AutoAdjustTangentFlow = curve3.autoAdjustTangentFlow;
                            }
                        }
                    }
                    else if (inHandleHighLighted || outHandleHighLighted)
                    {
                        if (inHandleHighLighted)
                            InHandleSelected = true;
                        else
                            InHandleSelected = false;

                        this.graphicWindow.UpdateAllViews();
                    }
                }
            }
            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Runs only while no mouse button is pressed and the gizmo is not highlighted. It tests
        /// the cursor against the inactive handle's screen segment, using the positions from the
        /// last Render and a tolerance argument of 3. Both flags are cleared first, so moving off a
        /// handle removes its highlight on the next move.
        /// </summary>
        public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.None)
            {
                this.inHandleHighLighted = false;
                this.outHandleHighLighted = false;
                if (this.modelDesigner.transformManager.gizmoHighlighted == false)
                {
                    if (!InHandleSelected)
                        if (IsInHandleVisible
                            && My3DUtil.IsScreenPositionOverLine(new Point(e.X, e.Y), vPositionScreen, inTangentPtScreen, 3))
                        {
                            this.inHandleHighLighted = true;
                        }

                    // When the in handle is active, only the out handle can be hovered; when the
                    // out handle is active, only the in handle.
                    if (InHandleSelected)
                        if (IsOutHandleVisible && !this.inHandleHighLighted
                            && My3DUtil.IsScreenPositionOverLine(new Point(e.X, e.Y), vPositionScreen, outTangentPtScreen, 3))
                        {
                            this.outHandleHighLighted = true;
                        }
                }
            }
           
            base.OnMouseMove(sender, e);

        }
        #endregion
        /// <summary>
        /// When the curve has a break point list, only a valid break point index counts; otherwise
        /// only a valid cubic point index counts.
        /// </summary>
        public bool HasPoint()
        {
            if (this.character != null && this.curveCharacter != null && this.curve != null)
            {
                if (this.curve.curveCBPts != null)
                {
                    if (this.selectedCBPointIndex > -1 && this.selectedCBPointIndex < this.curve.curveCBPts.Count)
                        return true;
                }
                else
                {
                    if (this.selectedPointIndex > -1 && this.selectedPointIndex < this.curve.points.Count)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Queues a gizmo translation instead of applying it, and deltas add up until Update runs.
        /// Example: Move((1,0,0)) followed by Move((0,2,0)) produces a single MoveCore((1,2,0)).
        /// Ignored while Twist is on.
        /// </summary>
        public void Move(Vector3 vMoved)
        {
            if (this.Twist == true)
                return;

            MoveCueInfo info = this.moveCueInfo;
            if (info != null)
                info.vMoved += vMoved;
            else
                this.moveCueInfo = new MoveCueInfo(vMoved);
        }

        /// <summary>
        /// Holds the accumulated move delta; a null moveCueInfo means no move is pending.
        /// </summary>
        private class MoveCueInfo
        {
            public Vector3 vMoved;
            public MoveCueInfo(Vector3 vMoved)
            {
                this.vMoved = vMoved;
            }
        }

        private MoveCueInfo moveCueInfo = null;

        /// <summary>
        /// Applies the pending delta once, then clears the queue; the queue is cleared even when
        /// nothing was pending.
        /// </summary>
        public override void Update()
        {
            MoveCueInfo info = this.moveCueInfo;
            if (info != null)
                MoveCore(info.vMoved);
            this.moveCueInfo = null;
        }

        /// <summary>
        /// Turns a handle drag into a new tangent. Line-list curves and twist mode are ignored, and
        /// only selectedPointIndex is used, so a captured break point is not moved. It relies on
        /// the fields from the last GetTransform.
        /// </summary>
        public void MoveCore(Vector3 vMoved)
        {
            if (this.curveCharacter != null && this.curveCharacter.lineList)
                return;

            if (this.Twist == true)
                return;

            // The gizmo origin in world space. If a snap point is found, the delta is replaced so
            // that the gizmo lands exactly on it.
            Vector3 curPos = Vector3.TransformCoordinate(Vector3.Zero, this.modelDesigner.transformManager.MatTransform);
            ReferenceVector3 snappedPoint = this.modelDesigner.transformManager.SearchSnapPoint(curPos);
            if (snappedPoint != null)
                vMoved = snappedPoint.v - curPos;

            int pointIndex = this.selectedPointIndex;

            if (pointIndex > -1)
            {
                Matrix mat = this.modelDesigner.transformManager.MatTransform;

                Vector3 axisZ;

                // The second row of the gizmo matrix is used as the reference axis handed to
                // UpdateTangent.
                axisZ = new Vector3(mat.M21, mat.M22, mat.M23);

                if (this.InHandleSelected)
                {
                    // The in tangent is measured from the moved handle toward the point, so it
                    // points opposite to the in handle. Example: a handle at vPosition - (1,0,0)
                    // gives 1.662 × (1,0,0).
                    Vector3 newTanVZ = tangentK * (vPosition - (inTangentPt + vMoved));
                    // The reference axis is turned by the same rotation that takes the old tangent
                    // to the new one. For parallel or zero tangents the cross product is zero, and
                    // the axis is left as it was.
                    Vector3 normalAxis = My3DUtil.NormalizeVector3(Vector3.Cross(this.inTangent, newTanVZ));
                    if (normalAxis != Vector3.Zero)
                    {
                        float angle = My3DUtil.GetAngleBetweenTwoVectors(this.inTangent, newTanVZ);
                        axisZ = Vector3.TransformNormal(axisZ, Matrix.RotationAxis(normalAxis, angle));
                    }
                    UpdateTangent(pointIndex, newTanVZ, this.outTangent, axisZ);
                }
                else
                {
                    // Example: a handle at vPosition + (1,0,0) moved by (0,1,0) gives 1.662 ×
                    // (1,1,0) = (1.662, 1.662, 0).
                    Vector3 newTanVZ = tangentK * (outTangentPt + vMoved - vPosition);
                    Vector3 normalAxis = My3DUtil.NormalizeVector3(Vector3.Cross(this.outTangent, newTanVZ));
                    if (normalAxis != Vector3.Zero)
                    {
                        float angle = My3DUtil.GetAngleBetweenTwoVectors(this.outTangent, newTanVZ);
                        axisZ = Vector3.TransformNormal(axisZ, Matrix.RotationAxis(normalAxis, angle));
                    }

                    UpdateTangent(pointIndex, this.inTangent, newTanVZ, axisZ);
                }

                // Rebuilding the gizmo also refreshes the cached handle fields, so the next queued
                // delta starts from the new handle position.
                modelDesigner.transformManager.MatTransform = this.GetTransform();

                // Attached vertices are updated to follow the changed curve.
                if (this.character != null)
                    this.modelDesigner.OnCurveModified_ApplyVertexAttaching(this.character);
            }
        }

        /// <summary>
        /// Applies a gizmo rotation of spinAngle about axis spinAxis. With a break point captured,
        /// it only adds spinAngle to tangentTwist, in twist mode about axis 0. With a cubic point
        /// captured, it either rotates bitangents (twist mode, axis 0) or rotates the active
        /// tangent inside the gizmo frame.
        /// </summary>
        public void Rotate(Matrix matTransform, int spinAxis, float spinAngle)
        {
            int pointIndex = this.selectedPointIndex;
            int pointCBIndex = selectedCBPointIndex;

            if (pointCBIndex > -1)
            {
                if (this.Twist && spinAxis == 0 && this.curve != null && this.curve.curveCBPts != null && pointCBIndex < this.curve.curveCBPts.Count)
                {
                    CBCurvePoint selectedCBPt = (CBCurvePoint)this.curve.curveCBPts[pointCBIndex];

                    foreach (CBCurvePoint pt in this.curve.curveCBPts)
                    {
                        if (pt == selectedCBPt || (pt.selected && TwistAffectAllSelectedPoints))
                        {
                            // C# % keeps the sign of the left operand, so the result stays between
                            // -2π and 2π. Example: 6.0 + 0.5 = 6.5, and 6.5 % 6.283 gives about
                            // 0.217.
                            pt.tangentTwist = (pt.tangentTwist + spinAngle) % (2.0f * (float)Math.PI);
                        }
                    }

                    // Reapplied once, after every affected break point has its new angle.
                    Curve.ApplyCBCurveTangentTwist(this.curve);
                }

                if (this.character != null)
                    this.modelDesigner.OnCurveModified_ApplyVertexAttaching(this.character);
                return;
            }



            if (pointIndex > -1)
            {
                Vector3 tanVZ;
                if (this.InHandleSelected)
                {
                    tanVZ = this.inTangent;
                }
                else
                {
                    tanVZ = this.outTangent;
                }

                bool lineStyleTangent = this.curveCharacter != null && this.curveCharacter.lineList;

                // In twist mode, and on line-list curves, the tangent vector itself is never
                // rotated. On a line-list curve outside twist mode, nothing changes.
                if ( this.Twist || lineStyleTangent)
                {
                    if (this.Twist && spinAxis == 0)
                    {
                        // If the gizmo's X axis points against the active tangent, the angle is
                        // negated, so the twist sign is taken relative to the tangent and not to
                        // the gizmo.
                        if (Vector3.Dot(Vector3.TransformNormal(new Vector3(1, 0, 0), modelDesigner.transformManager.MatTransform), tanVZ) < 0)
                            spinAngle = -spinAngle;


                        Curve curve = this.curve;
                        if (pointIndex < curve.points.Count)
                        {
                            CubicPoint selectedPt = (CubicPoint)curve.points[pointIndex];
                            Matrix mat = Matrix.Invert(curveCharacter.GetCurveHoldingMatrix());
                            // Matrix infos are rebuilt first, so refInMatrix and refOutMatrix
                            // describe the current curve.
                            curveCharacter.CreateCurvePointMatrixInfos(0);
                            foreach (CubicPoint pt in curve.points)
                            {
                                if (pt == selectedPt || (pt.selected && TwistAffectAllSelectedPoints))
                                {
                                    float flipedAngleIn = 0;
                                    float flipedAngleOut = 0;
                                    bool doneIn = false;
                                    bool doneOut = false;
                                    // The active side receives spinAngle. With Symmetric or
                                    // Asymmetric checked, the other side receives the same angle;
                                    // otherwise only the active side changes.
                                    if (this.InHandleSelected && !lineStyleTangent)
                                    {
                                        flipedAngleIn += spinAngle;
                                        doneIn = true;

                                        if (Symmetric || Asymmetric)
                                        {
                                            flipedAngleOut = flipedAngleIn;
                                            doneOut = true;
                                        }
                                    }
                                    else
                                    {
                                        flipedAngleOut += spinAngle;
                                        doneOut = true;

                                        if (Symmetric || Asymmetric)
                                        {
                                            flipedAngleIn = flipedAngleOut;
                                            doneIn = true;
                                        }
                                    }
                                    if (doneIn)
                                    {
                                        if (pt.refInMatrix != null)
                                        {
                                            Vector3 refInMatSide = new Vector3(pt.refInMatrix.matrix.M11, pt.refInMatrix.matrix.M12, pt.refInMatrix.matrix.M13);
                                            Vector3 refInMatTwist = new Vector3(pt.refInMatrix.matrix.M21, pt.refInMatrix.matrix.M22, pt.refInMatrix.matrix.M23);
                                            Vector3 refInMatForward = new Vector3(pt.refInMatrix.matrix.M31, pt.refInMatrix.matrix.M32, pt.refInMatrix.matrix.M33);
                                            // Rotates the twist axis (second row) about the side
                                            // axis (first row) by the angle reduced modulo 2π,
                                            // then stores the result in curve space as the in
                                            // bitangent.
                                            if (spinAxis == 0)
                                                refInMatTwist = Vector3.TransformNormal(refInMatTwist, Matrix.RotationAxis(refInMatSide, flipedAngleIn % (2.0f * (float)Math.PI)));
                                            else if (spinAxis == 2)
                                                refInMatTwist = Vector3.TransformNormal(refInMatTwist, Matrix.RotationAxis(refInMatForward, flipedAngleIn % (2.0f * (float)Math.PI)));
                                            pt.inBiTangent = new ReferenceVector3(Vector3.TransformNormal(refInMatTwist, mat));

                                            if (spinAxis == 2)
                                                pt.inTangentCutomed = true;
                                        }

                                    }
                                    if (doneOut)
                                    {
                                        if (pt.refOutMatrix != null)
                                        {
                                            Vector3 refOutMatSide = new Vector3(pt.refOutMatrix.matrix.M11, pt.refOutMatrix.matrix.M12, pt.refOutMatrix.matrix.M13);
                                            Vector3 refOutMatTwist = new Vector3(pt.refOutMatrix.matrix.M21, pt.refOutMatrix.matrix.M22, pt.refOutMatrix.matrix.M23);
                                            Vector3 refOutMatForward = new Vector3(pt.refOutMatrix.matrix.M31, pt.refOutMatrix.matrix.M32, pt.refOutMatrix.matrix.M33);
                                            // Same rotation for the out side, using the out
                                            // reference frame.
                                            if (spinAxis == 0)
                                                refOutMatTwist = Vector3.TransformNormal(refOutMatTwist, Matrix.RotationAxis(refOutMatSide, flipedAngleOut % (2.0f * (float)Math.PI)));
                                            else if (spinAxis == 2)
                                                refOutMatTwist = Vector3.TransformNormal(refOutMatTwist, Matrix.RotationAxis(refOutMatForward, flipedAngleOut % (2.0f * (float)Math.PI)));
                                            pt.outBiTangent = new ReferenceVector3(Vector3.TransformNormal(refOutMatTwist, mat));

                                            if (spinAxis == 2)
                                                pt.outTangentCutomed = true;
                                        }

                                    }
                                }
                            }
                        }
                    }


                }
                else
                {
                    // Outside twist mode, the active tangent rotates about one axis of the gizmo
                    // frame.
                    Matrix revolveMat = Matrix.Identity;

                    if (spinAxis == 0)
                        revolveMat = Matrix.RotationX(spinAngle);
                    else if (spinAxis == 1)
                        revolveMat = Matrix.RotationY(spinAngle);
                    else if (spinAxis == 2)
                        revolveMat = Matrix.RotationZ(spinAngle);


                    // SlimDX multiplies row vectors on the left, so Invert(matTransform) ×
                    // revolveMat × matTransform takes the tangent into gizmo space, rotates it
                    // about the chosen axis, and brings it back.
                    tanVZ = Vector3.TransformNormal(tanVZ, Matrix.Invert(matTransform) * revolveMat * matTransform);

                    Matrix correctionMat = this.modelDesigner.transformManager.MatTransform;
                    Vector3 axisY = new Vector3(correctionMat.M21, correctionMat.M22, correctionMat.M23);
                    // The second row of the gizmo rotates together with the tangent and becomes
                    // the reference axis passed to UpdateTangent.
                    axisY = Vector3.TransformNormal(axisY, Matrix.Invert(matTransform) * revolveMat * matTransform);


                    if (this.InHandleSelected)
                        UpdateTangent(pointIndex, tanVZ, this.outTangent, axisY);
                    else
                        UpdateTangent(pointIndex, this.inTangent, tanVZ, axisY);

                }

                // The gizmo is rebuilt from the new tangents so that the next rotation starts from
                // the new state.
                this.modelDesigner.transformManager.MatTransform = this.GetTransform();
                if (this.character != null)
                    this.modelDesigner.OnCurveModified_ApplyVertexAttaching(this.character);

            }
        }

        /// <summary>
        /// Points the active tangent at the translation of alignToMatrix, scaled by tangentK as in
        /// MoveCore, with the same early returns for line-list curves and twist mode.
        /// </summary>
        public void Align(Matrix alignToMatrix)
        {
            if (this.curveCharacter != null && this.curveCharacter.lineList)
                return;

            if (this.Twist == true)
                return;

            Matrix neighborMat_R = this.modelDesigner.transformManager.MatTransform;
            Vector3 neighborDir_R = new Vector3(neighborMat_R.M21, neighborMat_R.M22, neighborMat_R.M23);

            int pointIndex = this.selectedPointIndex;
            if (pointIndex > -1)
            {
                Vector3 alignedPos = new Vector3(alignToMatrix.M41, alignToMatrix.M42, alignToMatrix.M43);

                Vector3 axisZ;
                axisZ = new Vector3(neighborMat_R.M21, neighborMat_R.M22, neighborMat_R.M23);

                if (this.InHandleSelected)
                {
                    // Example: alignedPos = vPosition + (0,0,1) gives an in tangent of (0, 0,
                    // -1.662), pointing away from the target in the same way the in handle's
                    // tangent does.
                    Vector3 newTanHZ = tangentK * (vPosition - alignedPos);
                    Vector3 normalAxis = My3DUtil.NormalizeVector3(Vector3.Cross(this.inTangent, newTanHZ));
                    if (normalAxis != Vector3.Zero)
                    {
                        float angle = My3DUtil.GetAngleBetweenTwoVectors(this.inTangent, newTanHZ);
                        axisZ = Vector3.TransformNormal(axisZ, Matrix.RotationAxis(normalAxis, angle));

                    }
                    UpdateTangent(pointIndex, newTanHZ, this.outTangent, axisZ);
                }
                else
                {
                    Vector3 newTanHZ = tangentK * (alignedPos - vPosition);
                    Vector3 normalAxis = My3DUtil.NormalizeVector3(Vector3.Cross(this.outTangent, newTanHZ));
                    if (normalAxis != Vector3.Zero)
                    {
                        float angle = My3DUtil.GetAngleBetweenTwoVectors(this.outTangent, newTanHZ);
                        axisZ = Vector3.TransformNormal(axisZ, Matrix.RotationAxis(normalAxis, angle));

                    }
                    UpdateTangent(pointIndex, this.inTangent, newTanHZ, axisZ);
                }
            }
        }

        /// <summary>
        /// Writes both tangents of the point. The edited side is taken as given, and the other side
        /// follows the symmetry radios. Symmetric copies the edited tangent exactly. Asymmetric
        /// keeps the other side's length but takes the edited side's direction. With neither
        /// checked, the other side stays as it was.
        /// </summary>
        private void UpdateTangent(int pointIndex, Vector3 inTangent, Vector3 outTangent, Vector3 tangentDT)
        {
            ReferenceVector3 inTanDt = null;
            ReferenceVector3 outTanDt = null;
            if (this.InHandleSelected)
            {
                if (isUserTangentMode)
                    inTanDt = new ReferenceVector3(tangentDT);

                if (Symmetric || (isUserTangentMode && Asymmetric))
                {
                    outTangent = inTangent;
                    if (isUserTangentMode)
                        outTanDt = new ReferenceVector3(tangentDT);
                }
                else if (Asymmetric)
                {
                    // Example: an edited in tangent of (3,0,0) and an out tangent of length 2 give
                    // out = (3,0,0) × 2/3 = (2,0,0). A zero edited tangent leaves the out tangent
                    // unchanged.
                    if (inTangent != Vector3.Zero)
                        outTangent = inTangent * (outTangent.Length() / inTangent.Length());
                }
            }
            else
            {
                if (isUserTangentMode)
                    outTanDt = new ReferenceVector3(tangentDT);

                if (Symmetric || (isUserTangentMode && Asymmetric))
                {
                    inTangent = outTangent;
                    if (isUserTangentMode)
                        inTanDt = new ReferenceVector3(tangentDT);
                }
                else if (Asymmetric)
                {
                    if (outTangent != Vector3.Zero)
                        inTangent = outTangent * (inTangent.Length() / outTangent.Length());
                }
            }

            // The handle vectors are null unless user tangent mode is on. Profile data is then
            // recomputed on the designer's current character.
            CurveCharacter.UpdateTangent(this.curveCharacter, 0, pointIndex, this.isUserTangentMode, inTangent, outTangent, inTanDt, outTanDt);

            this.modelDesigner.characterCurrent.ComputeProfileData();

        }

        /// <summary>
        /// Creates a temporary undo key for the captured holder; unlike the button handlers, it
        /// does not call ConfirmTemperaryKey.
        /// </summary>
        public void CreateKey()
        {
            if (this.character != null)
                this.modelDesigner.undoRedoManager.CreateTemperarySplineKey("Adjust spline tangent", this.character, false);
        }

        /// <summary>
        /// Draws the two handle lines and their square markers for the captured point, using the
        /// fields from the last GetTransform, and caches their screen positions for OnMouseMove.
        /// The base render always runs afterwards.
        /// </summary>
        public override void Render()
        {
            int pointIndex = this.selectedPointIndex;
            int pointCBIndex = this.selectedCBPointIndex;

            if (this.curveCharacter != null && this.curve != null)
            {
                    if (pointIndex > -1 && pointIndex < curve.NumPoints || curve.curveCBPts != null && pointCBIndex > -1 && pointCBIndex < curve.curveCBPts.Count)
                    {

                        Matrix matViewProj, matViewProjTemp;
                        matViewProj = (graphicWindow.matView * graphicWindow.matProj);
                        matViewProjTemp = (graphicWindow.matView * graphicWindow.matProj);



                        // TransformCoordinate divides by w, so points inside the view land in
                        // normalized device coordinates from -1 to 1.
                        Vector3 vPositionScreenTemp = Vector3.TransformCoordinate(vPosition, matViewProjTemp);
                        Vector3 inTangentPtTemp = Vector3.TransformCoordinate(inTangentPt, matViewProj);
                        Vector3 outTangentPtTemp = Vector3.TransformCoordinate(outTangentPt, matViewProj);

                        float widthHalf = graphicWindow.device.Viewport.Width / 2.0f;
                        float heightHalf = graphicWindow.device.Viewport.Height / 2.0f;

                        // Converts to pixels with Y flipped. Example: on an 800 × 600 viewport,
                        // normalized (0.5, 0.5) becomes (400 + 200, 300 - 150) = (600, 150).
                        vPositionScreen = new Vector2(widthHalf + vPositionScreenTemp.X * widthHalf, heightHalf - vPositionScreenTemp.Y * heightHalf);
                        inTangentPtScreen = new Vector2(widthHalf + inTangentPtTemp.X * widthHalf, heightHalf - inTangentPtTemp.Y * heightHalf);
                        outTangentPtScreen = new Vector2(widthHalf + outTangentPtTemp.X * widthHalf, heightHalf - outTangentPtTemp.Y * heightHalf);

                        SlimDX.Direct3D9.Line line2 = graphicWindow.line_WD1;

                        line2.Begin();


                        // The in line is orange when the out handle is active and the in line is
                        // hovered, green-yellow when the in handle is active, and black otherwise;
                        // the out line follows the mirrored rule.
                        if (IsInHandleVisible)
                            Character.DrawLineFrom2PointsCliping(line2, this.InHandleSelected == false && inHandleHighLighted == true ? this.handleHighLightedColor :
                                                this.InHandleSelected == true ? this.handleNormalColor : this.handleInactiveColor
                                                , graphicWindow, vPosition, inTangentPt, Matrix.Identity);

                        if (IsOutHandleVisible)
                            Character.DrawLineFrom2PointsCliping(line2, this.InHandleSelected == true && outHandleHighLighted == true ? this.handleHighLightedColor :
                                                this.InHandleSelected == true ? this.handleInactiveColor : this.handleNormalColor
                                                , graphicWindow, vPosition, outTangentPt, Matrix.Identity);
                        // Half the side length of the marker square, in pixels.
                        int rectSize = Curve.SplineVertexSize + 1;

                        if (IsInHandleVisible)
                        {
                            // Five corners, the first repeated last, close the square outline.
                            // Pixel offsets divided by the half-size become normalized units.
                            // Example: rectSize 5 on an 800-pixel-wide viewport gives 5 / 400 =
                            // 0.0125.
                            Vector3[] vertexes = new Vector3[] { new Vector3(inTangentPtTemp.X - rectSize / widthHalf, inTangentPtTemp.Y - rectSize / heightHalf, inTangentPtTemp.Z)
                                                    ,new Vector3(inTangentPtTemp.X - rectSize / widthHalf, inTangentPtTemp.Y + rectSize / heightHalf, inTangentPtTemp.Z )
                                                    ,new Vector3(inTangentPtTemp.X + rectSize / widthHalf, inTangentPtTemp.Y + rectSize / heightHalf, inTangentPtTemp.Z )
                                                    ,new Vector3(inTangentPtTemp.X + rectSize / widthHalf, inTangentPtTemp.Y - rectSize / heightHalf, inTangentPtTemp.Z )
                                                    ,new Vector3(inTangentPtTemp.X - rectSize / widthHalf, inTangentPtTemp.Y - rectSize / heightHalf, inTangentPtTemp.Z ) };
                            // The active handle's marker uses the selected point color, and the
                            // inactive one uses the active point color.
                            line2.DrawTransformed(vertexes, Matrix.Identity, new SlimDX.Color4(this.InHandleSelected == true ? Curve.CurvePointColorSelected : Curve.CurvePointColorActive));
                        }
                        else if (InHandleSelected == true)
                            InHandleSelected = false;

                        if (IsOutHandleVisible)
                        {
                            Vector3[] vertexes = new Vector3[] { new Vector3(outTangentPtTemp.X - rectSize / widthHalf, outTangentPtTemp.Y - rectSize / heightHalf, outTangentPtTemp.Z)
                                                    ,new Vector3(outTangentPtTemp.X - rectSize / widthHalf, outTangentPtTemp.Y + rectSize / heightHalf, outTangentPtTemp.Z )
                                                    ,new Vector3(outTangentPtTemp.X + rectSize / widthHalf, outTangentPtTemp.Y + rectSize / heightHalf, outTangentPtTemp.Z )
                                                    ,new Vector3(outTangentPtTemp.X + rectSize / widthHalf, outTangentPtTemp.Y - rectSize / heightHalf, outTangentPtTemp.Z )
                                                    ,new Vector3(outTangentPtTemp.X - rectSize / widthHalf, outTangentPtTemp.Y - rectSize / heightHalf, outTangentPtTemp.Z ) };
                            line2.DrawTransformed(vertexes, Matrix.Identity, new SlimDX.Color4(this.InHandleSelected == false ? Curve.CurvePointColorSelected : Curve.CurvePointColorActive));
                        }
                        else if (InHandleSelected == false)
                            InHandleSelected = true;



                        line2.End();

                    }
            }
            base.Render();
        }
    }
}
