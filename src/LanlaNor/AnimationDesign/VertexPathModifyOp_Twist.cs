/*
 * Bends, twists and offsets the weighted vertices of the selected meshes along a path curve, using
 * an axis curve to lay out the reference sections they are bound to. CreateModifySection_Static
 * cuts the axis into numSections sections and binds each weighted vertex to one, storing its
 * position in that section's frame. DoDeform_Static carries a frame along the path and calls
 * Section.Transform, which writes blended positions into the mesh. sections and componentInfos are
 * built together and dropped by Restore, so the next DeformObject rebinds from the restored mesh.
 * Apply hands the originals to the undo manager, and DeformUnit replays a binding whenever its
 * curve changes.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Stays the current modeling operation while the twist panel is in use; UI events, curve edits
	/// and selection changes all end up in DeformObject or Restore, and Apply or the Return key
	/// commits the result.
	/// </summary>
	public class VertexPathModifyOp_Twist : BaseModelingOperation
	{
		/// <summary>
		/// Number of sections the axis is cut into; the curve dividers are asked for one more
		/// sample than this. With a 200-unit axis each section spans 200 / 10000 = 0.02 units. On a
		/// curved axis every weighted vertex is compared with every section, so the value also sets
		/// the binding cost.
		/// </summary>
		int numSections = 10000;		
		
		#region settings                    

        #region helper
        /// <summary>
        /// One sample of a divided curve: its position, the direction the divider reported, the
        /// curve parameter and, when requested, the divider's own frame. Both static methods fill
        /// these the same way from the divider output.
        /// </summary>
        private class StackPoint
        {
            public Vector3 vPos;
            public Vector3 vDir;
            public Vector3 vTangentDT;
            public float posInCurve;
            /// <summary>
            /// Set only when a spline tangent frame is wanted; its Y and Z rows may be negated in
            /// place while frames are carried along the curve.
            /// </summary>
            public ReferenceMatrix refMat;
        }
        #endregion        

        /// <summary>
        /// Sections of the current binding; null means nothing is bound. CreateModifySection_Static
        /// sets it together with componentInfos, and RestoreCharactersToOriginal, Apply and a
        /// failed DoDeform set it back to null.
        /// </summary>
        Section[] sections;
		/// <summary>
		/// ComponentInfo entries of the current binding: bound vertices, their symmetric partners,
		/// and the originals needed for restore and undo.
		/// </summary>
		ArrayList componentInfos;
		
		/// <summary>
		/// Set by the E button so that Exit keeps the deformed mesh and the binding; the next Begin
		/// then resumes with the same characters.
		/// </summary>
		bool isInExitMode = false;		
		/// <summary>
		/// Character that was current when the operation began; the current character and the
		/// selection return to it when curve editing stops or the setup is cleared.
		/// </summary>
		CharacterHolder mainCharacter;
		/// <summary>
		/// Mesh characters whose vertices are bound: every selected editable mesh plus
		/// mainCharacter.
		/// </summary>
		ArrayList workOnCharacters = new ArrayList();

		/// <summary>
		/// Curve that positions the sections; choosing a different one needs a Restore so the
		/// vertices are rebound.
		/// </summary>
		CharacterHolder axisCurveCharacter;
		/// <summary>
		/// With no separate path chosen the getter falls back to the axis curve, so picking only an
		/// axis still gives DeformObject a path. Assigning null clears only the separate path.
		/// </summary>
		CharacterHolder pathCurveCharacter {
			get { return pathCurveCharacter2 ?? axisCurveCharacter; }
			set { pathCurveCharacter2 = value; }
		}
		CharacterHolder pathCurveCharacter2;
		/// <summary>
		/// Curve under the mouse while A is held; OnMouseMove highlights it and OnMouseDown assigns
		/// it.
		/// </summary>
		CharacterHolder underCurveCharacter;
		
        private ComboBox cmbxAxisCurve, cmbxPathCurve, cmbxRadiusCurve, cmbxScaleCurve, cmbxScaleCurveZ, cmbxMoveScaleCurve, cmbxTwistScaleCurve;
		
		/// <summary>
		/// Last chosen curve names, kept across list rebuilds and across Exit so
		/// SetLookupCurveContents can select them again.
		/// </summary>
		string axisCurveNameSave, pathCurveNameSave, radiusCurveNameSave, scaleCurveNameSave, scaleCurveZNameSave, moveScaleCurveNameSave, twistScaleCurveNameSave;
		/// <summary>
		/// True once DoDeform has written positions; RestoreCharactersToOriginal writes originals
		/// back only while it is set.
		/// </summary>
		bool modified = false;
		/// <summary>
		/// Alignment radio buttons, read live from the panel; Section.Transform honours only the
		/// first one set, in X, Y, Z order.
		/// </summary>
		bool alignToX { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.rdbX.Checked; } }
		bool alignToY { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.rdbY.Checked; } }
		bool alignToZ { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.rdbZ.Checked; } }
		bool UsingSplineTangentSpaceMatrix { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.UsingSplineTangentSpaceMatrix; } }        
		bool AutoOrient { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.AutoOrient; } }
        bool AutoAlignStartPos { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.AutoAlignStartPos; } }
		
		/// <summary>
		/// Releases the smooth-group records taken in CreateModifySection once per distinct
		/// character, then drops the binding list. With nothing bound it only sets the field to
		/// null.
		/// </summary>
		void DisposeComponentInfos() { 
			if (componentInfos != null) {
				ArrayList characters = new ArrayList();
				// A character can own several bound components, so duplicates are filtered before
				// clearing its records.
				foreach (ComponentInfo componentInfo in componentInfos) {
					if (!characters.Contains(componentInfo.component.characterHolder)) characters.Add(componentInfo.component.characterHolder);
				}
				foreach (CharacterHolder character in characters) {
					BaseComponent.ClearVertexSmoothGroupInfoRecord(character.components);
				}
			}
			componentInfos = null;
		}
		/// <summary>
		/// Number of full turns spread over the whole path, read from the panel on every deform.
		/// </summary>
		float numTwist { get { return (float)modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.nudNumTwist.Value; } }
        float percentage { get { return (float)modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.nudPercentage.Value; } }        
		bool ScaleLockedY { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.ScaleLockedY; } }
		bool ScaleLockedZ { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.ScaleLockedZ; } }
		bool ScaleY_YZPlane { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.ScaleY_YZPlane; } }
		bool ScaleZ_YZPlane { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.ScaleZ_YZPlane; } }        
        #endregion
		#region Constructor        

		/// <summary>
		/// Wires every panel control the twist uses to this operation; the checkbox and panel are
		/// also handed to the base operation.
		/// </summary>
		public VertexPathModifyOp_Twist(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxSplineModify_Twist, modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist)
		{
			helpKeyString = "Topics\\Modeling\\Vertex Section\\Mesh Vertex\\Spline Modify.htm";			
			gbxSettings = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.gbxMain;
			isNormalInterruptMethod = false;					

			cmbxAxisCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cmbxAxisCurve;
			cmbxPathCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cmbxPathCurve;
			cmbxRadiusCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cmbxRadiusCurve;
			cmbxScaleCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cmbxScaleCurve;
			cmbxScaleCurveZ = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cmbxScaleCurveZ;
			cmbxMoveScaleCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cmbxMoveScaleCurve;
			cmbxTwistScaleCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cmbxTwistScaleCurve;
			// Axis-constraint and input-value changes only mark a pending update; the deform
			// itself runs in Update.
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.onConstraintAxisChanged +=new VertexSplineModifyCtrl_Twist.OnConstraintAxisChanged(OnConstraintAxisChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.onInputValueChanged +=new VertexSplineModifyCtrl_Twist.OnInputValueChanged(OnInputValueChanged);			
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxApplyClick +=new VertexSplineModifyCtrl_Twist.BtnClick(cbxApply_Click);
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.btnEClick +=new VertexSplineModifyCtrl_Twist.BtnClick(btnE_Click);

			// The axis and path selection handlers also resolve axisCurveCharacter and
			// pathCurveCharacter, which DeformObject needs.
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cmbxAxisCurve.SelectedIndexChanged +=new EventHandler(cmbxAxisCurve_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cmbxPathCurve.SelectedIndexChanged +=new EventHandler(cmbxPathCurve_SelectedIndexChanged);
			cmbxRadiusCurve.SelectedIndexChanged +=new EventHandler(cmbxRadiusCurve_SelectedIndexChanged);
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.btnResetRadiusLookupCurve.Click +=new EventHandler(btnResetRadiusLookupCurve_Click);
			cmbxScaleCurve.SelectedIndexChanged +=new EventHandler(cmbxScaleCurve_SelectedIndexChanged);
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.btnResetScaleLookupCurve.Click +=new EventHandler(btnResetScaleLookupCurve_Click);
			cmbxScaleCurveZ.SelectedIndexChanged +=new EventHandler(cmbxScaleCurveZ_SelectedIndexChanged);
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.btnResetScaleLookupCurveZ.Click +=new EventHandler(btnResetScaleLookupCurveZ_Click);
			cmbxMoveScaleCurve.SelectedIndexChanged +=new EventHandler(cmbxMoveScaleCurve_SelectedIndexChanged);
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.btnResetMoveScaleLookupCurve.Click +=new EventHandler(btnResetMoveScaleLookupCurve_Click);
			cmbxTwistScaleCurve.SelectedIndexChanged +=new EventHandler(cmbxTwistScaleCurve_SelectedIndexChanged);
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.btnResetTwistScaleLookupCurve.Click +=new EventHandler(btnResetTwistScaleLookupCurve_Click);						
			
			// All seven edit boxes share one handler, which keeps them mutually exclusive and
			// switches the current character to the edited curve.
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditRadius.CheckedChanged +=new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScale.CheckedChanged +=new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScaleZ.CheckedChanged +=new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditMove.CheckedChanged +=new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditTwist.CheckedChanged +=new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath.CheckedChanged +=new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis.CheckedChanged +=new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxReverse.CheckedChanged +=new EventHandler(cbxReverse_CheckedChanged);
		}

		protected override void OpenFloatWindow() {
			modelDesigner.visualToolFloatControl.PutOnShow(this, graphicWindow.mainForm);
		}
		#endregion
		#region Visual Support                
        /// <summary>
        /// While A is held mouse clicks pick curves, so item selection is locked.
        /// </summary>
        public override bool ItemSelectionOpLocked 
		{ 
			get 
			{ 
				if (modelDesigner.mainForm.Key_A_Down) 
					return true; 
				
				return false; } 
		}

		/// <summary>
		/// Transform tools work only while the path or axis curve is being edited, which lets the
		/// user move curve points but not mesh items.
		/// </summary>
		public override bool ItemTransformOpLocked 
		{ 
			get 
			{
				if (modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath.Checked) return false;
				if (modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis.Checked) return false;
				
				return true; 
			} 
		}

		/// <summary>
		/// Shortcut keys are always off during this operation.
		/// </summary>
		public override bool ShortCutKeyDisabled { get { return true; } }

        public override bool TabControlFocused { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.TabControlFocused; } }
        /// <summary>
        /// Clearing is disabled while A is held for curve picking; otherwise the base class
        /// decides.
        /// </summary>
        public override bool ItemClearActionDisabled 
		{ 
			get 
			{ 
				if (modelDesigner.mainForm.Key_A_Down) 
					return true; 
				
				return base.ItemClearActionDisabled; 
			} 
		}                
        #endregion        

        /// <summary>
        /// Reversing the twist takes the same deferred route as the other inputs.
        /// </summary>
        private void cbxReverse_CheckedChanged(object sender, EventArgs e) {
            OnInputValueChanged();
        }

        /// <summary>
        /// Sets the pending flag and requests a redraw; several changes before the next Update cost
        /// only one deform.
        /// </summary>
        private void OnConstraintAxisChanged()
        {
            updatInWait = true;            
            graphicWindow.UpdateAllViews();
        }
        private void OnInputValueChanged()
        {
            updatInWait = true;            
            graphicWindow.UpdateAllViews();
        }        
        
        /// <summary>
        /// Pending-redeform flag set by input changes and consumed by Update.
        /// </summary>
        bool updatInWait = false;
        /// <summary>
        /// The flag is cleared before deforming, so a change arriving during DeformObject schedules
        /// one more pass.
        /// </summary>
        public override void Update()
        {
            if (updatInWait){
                updatInWait = false;                
                DeformObject(true);                
            }
            base.Update();
        }                

        /// <summary>
        /// Persistent bindings created by CreateDeformUnit or AddDeformUnits; each follows edits to
        /// its own curve, independent of the interactive twist.
        /// </summary>
        ArrayList deformUnits = new ArrayList();        

        #region model designer switch character support
        /// <summary>
        /// True when the character is one of the meshes being deformed.
        /// </summary>
        public bool ModelDesignerCharacterCurrentIsModifyObject(CharacterHolder characterIn)
		{
			if (workOnCharacters.Contains(characterIn)) return true;			
			
			return false;
		}
		/// <summary>
		/// True when the character is any of the seven chosen curves; callers use this to avoid
		/// rebinding while the user edits one of those curves.
		/// </summary>
		public bool ModelDesignerCharacterCurrentIsModifyCurve(CharacterHolder characterIn)
		{
			if (characterIn != null)
			{
				CharacterHolder ch = GetCurveCharacter(cmbxRadiusCurve);
				if (ch != null && ch == characterIn) return true;

				ch = GetCurveCharacter(cmbxScaleCurve);
				if (ch != null && ch == characterIn) return true;

				ch = GetCurveCharacter(cmbxScaleCurveZ);
				if (ch != null && ch == characterIn) return true;

				ch = GetCurveCharacter(cmbxMoveScaleCurve);
				if (ch != null && ch == characterIn) return true;

				ch = GetCurveCharacter(cmbxTwistScaleCurve);
				if (ch != null && ch == characterIn) return true;

				ch = GetCurveCharacter(cmbxPathCurve);
				if (ch != null && ch == characterIn) return true;

				ch = GetCurveCharacter(cmbxAxisCurve);
				if (ch != null && ch == characterIn) return true;
			}
			
			return false;
		}
        /// <summary>
        /// Resolves a combo selection by name to the first non-mesh character with that name; null
        /// when nothing is selected or the name no longer exists.
        /// </summary>
        CharacterHolder GetCurveCharacter(ComboBox cmbx)
		{
			CharacterHolder characterHolder = null;
			if (cmbx.SelectedIndex != -1) {
				string name = (string)cmbx.Items[cmbx.SelectedIndex];
				// Names are compared against meshSplineCharacters on each call, so a renamed or
				// deleted curve simply resolves to null.
				foreach(CharacterHolder ch in modelDesigner.meshSplineCharacters) {
					if (!ch.isMeshObject && ch.name == name) {
						characterHolder = ch;
						break;
					}
				}
			}
			return characterHolder;
		}
        #endregion
        /// <summary>
        /// Guard set while the edit boxes switch the current character; DeformObject, Restore and
        /// UpdateCurveEditButtonStates return at once while it is set, so intermediate character
        /// changes do not rebind vertices.
        /// </summary>
        public bool changingCharacterSelection = false;
        /// <summary>
        /// Keeps the seven edit boxes consistent with the current character: a checked box whose
        /// curve no longer resolves is unchecked, and an unchecked box whose curve has become
        /// current is checked. Each change raises cbxEditCurve_CheckedChanged.
        /// </summary>
        void UpdateCurveEditButtonStates()
		{			
			if (changingCharacterSelection) return;

			ComboBox cmbx;
			CheckBox cbx;
			CharacterHolder ch;

			#region radius
			cmbx = cmbxRadiusCurve;
			cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditRadius;
			ch = GetCurveCharacter(cmbx);
			// Example: if the radius combo names a curve and the user makes that curve current
			// elsewhere, ch equals characterCurrent and the box is checked.
			if (cbx.Checked) {
				if (ch == null) {
					cbx.Checked = false;
				}
			} else {
				if (ch == modelDesigner.characterCurrent) 
				{
					cbx.Checked = true;
				}
			}
			#endregion
			#region scale
			cmbx = cmbxScaleCurve;
			cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScale;
			ch = GetCurveCharacter(cmbx);
			if (cbx.Checked) {
				if (ch == null) {
					cbx.Checked = false;
				}
			} else {
				if (ch == modelDesigner.characterCurrent) 
				{
					cbx.Checked = true;
				}
			}
			#endregion
			#region scale Z
			cmbx = cmbxScaleCurveZ;
			cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScaleZ;
			ch = GetCurveCharacter(cmbx);
			if (cbx.Checked) {
				if (ch == null) {
					cbx.Checked = false;
				}
			} else {
				if (ch == modelDesigner.characterCurrent) 
				{
					cbx.Checked = true;
				}
			}
			#endregion
			#region move scale
			cmbx = cmbxMoveScaleCurve;
			cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditMove;
			ch = GetCurveCharacter(cmbx);
			if (cbx.Checked) {
				if (ch == null) {
					cbx.Checked = false;
				}
			} else {
				if (ch == modelDesigner.characterCurrent) 
				{
					cbx.Checked = true;
				}
			}
			#endregion
			#region twist
			cmbx = cmbxTwistScaleCurve;
			cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditTwist;
			ch = GetCurveCharacter(cmbx);
			if (cbx.Checked) {
				if (ch == null) {
					cbx.Checked = false;
				}
			} else {
				if (ch == modelDesigner.characterCurrent) 
				{
					cbx.Checked = true;
				}
			}
			#endregion
			#region path
			cmbx = cmbxPathCurve;
			cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath;
			ch = GetCurveCharacter(cmbx);
			if (cbx.Checked) {
				if (ch == null) {
					cbx.Checked = false;
				}
			} else {
				if (ch == modelDesigner.characterCurrent) 
				{
					cbx.Checked = true;
				}
			}
			#endregion
			#region axis
			cmbx = cmbxAxisCurve;
			cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis;
			ch = GetCurveCharacter(cmbx);
			if (cbx.Checked) {
				if (ch == null) {
					cbx.Checked = false;
					return;
				}
			} else {
				if (ch == modelDesigner.characterCurrent) 
				{
					cbx.Checked = true;
				}
			}
			#endregion			
		}
        /// <summary>
        /// Runs under a lock on this. Monitor locks are re-entrant on the same thread, so the
        /// nested CheckedChanged events raised by changing other boxes below do not block.
        /// </summary>
        private void cbxEditCurve_CheckedChanged(object sender, EventArgs e)
		{
			lock (this)
			{
				// Keeps DeformObject and Restore from reacting while the current character moves
				// to the edited curve.
				changingCharacterSelection = true;

				modelDesigner.changeFlags.selectionChanged = true;
				
				// The base sub-operation handling runs for every change, checked or unchecked,
				// before the twist-specific logic.
				AnimationDesignForm.cbxSubOperation_CheckedChanged((CheckBox)sender, e);

				// Beyond the base handling, changes made while the operation is inactive are
				// ignored.
				if (active)
				{
					if (((CheckBox)sender).Checked) {
						ComboBox cmbx = null;
						if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditRadius) cmbx = cmbxRadiusCurve;
						else if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScale) cmbx = cmbxScaleCurve;
						else if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScaleZ) cmbx = cmbxScaleCurveZ;
						else if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditMove) cmbx = cmbxMoveScaleCurve;
						else if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditTwist) cmbx = cmbxTwistScaleCurve;
						else if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath) cmbx = cmbxPathCurve;
						else if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis) cmbx = cmbxAxisCurve;

						if (cmbx != null) { 
							CharacterHolder ch = GetCurveCharacter(cmbx);
							// A box whose combo names no resolvable curve cannot stay checked;
							// unchecking it re-enters this handler.
							if (ch == null) {
								((CheckBox)sender).Checked = false;
							} else {
								// The curve becomes the current character so its points can be
								// edited.
								if (modelDesigner.CharacterCurrent != ch) {
									modelDesigner.CharacterCurrent = ch;
								}
								// Clears the other six boxes so only one curve is edited at a
								// time.
								cbxEditCurve_CheckedChanged((CheckBox)sender);
							}
						}
					}					
					
					// With no curve being edited, control returns to the mesh: mainCharacter
					// becomes current and every bound mesh is selected again. If mainCharacter has
					// left the scene, the operation ends instead.
					if (
						!modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditRadius.Checked
						&& !modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScale.Checked
						&& !modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScaleZ.Checked
						&& !modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditMove.Checked
						&& !modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditTwist.Checked
						&& !modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath.Checked
						&& !modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis.Checked							
						)
					{
						if (modelDesigner.meshSplineCharacters.Contains(mainCharacter)) 
						{
							if (modelDesigner.characterCurrent != mainCharacter) modelDesigner.CharacterCurrent = mainCharacter;

							foreach(object o in workOnCharacters) {
								CharacterHolder characterHolder = (CharacterHolder)o;
								characterHolder.Selected = true;
							}

							modelDesigner.changeFlags.selectionChanged = true;
						} else {
							modelDesigner.CurrentOperation = null;
						}
					}
				}

				changingCharacterSelection = false;
			}
		}
        /// <summary>
        /// Given the box just checked, clears the other six. Each uncheck re-enters the shared
        /// handler, but the sender box is still checked, so its all-unchecked branch does not run
        /// there.
        /// </summary>
        private void cbxEditCurve_CheckedChanged(CheckBox checkBox)
		{
			if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditRadius) {
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScale.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScaleZ.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditMove.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditTwist.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis.Checked = false;
			} else if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScale) {
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditRadius.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScaleZ.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditMove.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditTwist.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis.Checked = false;
			} else if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScaleZ) {
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditRadius.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScale.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditMove.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditTwist.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis.Checked = false;
			} else if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditMove) {
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditRadius.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScale.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScaleZ.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditTwist.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis.Checked = false;
			} else if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditTwist) {
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditRadius.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScale.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScaleZ.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditMove.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis.Checked = false;
			} else if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath) {
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditRadius.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScaleZ.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScale.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditMove.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditTwist.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis.Checked = false;
			} else if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis) {
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditRadius.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScale.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScaleZ.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditMove.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditTwist.Checked = false;
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath.Checked = false;
			}
		}
		/// <summary>
		/// Commits the current deformation. The mesh already holds the deformed positions; the
		/// lists built here give the undo manager, per character and per bound component, the moved
		/// vertices, their original positions, original normals, custom-normal flags and
		/// normal-modified state. Nothing happens when no sections are bound.
		/// </summary>
		private void cbxApply_Click(object sender, EventArgs e)
		{
			if (sections != null) {
				ArrayList characters = new ArrayList();
				ArrayList componentListArray = new ArrayList();
				ArrayList vertexListArray = new ArrayList();
				ArrayList arPositionOriginalArray = new ArrayList();
				ArrayList arPositionModifyArray = new ArrayList();
				ArrayList arNormalOriginalArray = new ArrayList();
				ArrayList arVertexNormalsCustomizedFlagsArray = new ArrayList();
				ArrayList arNormalsModifiedArray = new ArrayList();
									
				// Each character is collected once in first-seen order, so all the per-character
				// lists below line up by index.
				foreach (ComponentInfo componentInfo in componentInfos) {
					if (!characters.Contains(componentInfo.component.characterHolder)) characters.Add(componentInfo.component.characterHolder);
				}
				foreach (CharacterHolder characterHolder in characters) {
					ArrayList componentList = new ArrayList();
					ArrayList vertexList = new ArrayList();
					ArrayList arPositionOriginal = new ArrayList();
					ArrayList arPositionModify = new ArrayList();
					ArrayList arNormalOriginal = new ArrayList();
					ArrayList arVertexNormalsCustomizedFlags = new ArrayList();
					ArrayList arNormalsModified = new ArrayList();
					foreach (ComponentInfo componentInfo in componentInfos) {
						if (componentInfo.component.characterHolder == characterHolder) {
							// Inside a character the lists stay parallel with componentList, one
							// entry per bound component.
							componentList.Add(componentInfo.component.baseMeshComponent);									
							// Each component gets an empty vertex list; the moved vertices travel
							// in arPositionModify.
							vertexList.Add(new ArrayList());
							ArrayList verts = new ArrayList();
							// vertices2 includes symmetric partners and matches the order of
							// vertexPositonsOriginal.
							foreach (Vertex v in componentInfo.vertices2) {
								verts.Add(v);
							}
							ArrayList positionOriginal = new ArrayList();
							foreach(Vector3 v in componentInfo.vertexPositonsOriginal) {
								positionOriginal.Add(v);
							}
							// Stays null when the component had no stored normals, and the record
							// receives the null as is.
							ArrayList normalOriginal = null;
							if (componentInfo.normalsOriginal != null) {
								normalOriginal = new ArrayList();
								foreach(Vector3 v in componentInfo.normalsOriginal) {
									normalOriginal.Add(v);
								}
							}
							arPositionOriginal.Add(positionOriginal);
							arPositionModify.Add(verts);
							arNormalOriginal.Add(normalOriginal);
							arVertexNormalsCustomizedFlags.Add(componentInfo.vertexNormalsCustomizedFlags);
							arNormalsModified.Add(componentInfo.normalsModified);
						}
					}
					componentListArray.Add(componentList);
					vertexListArray.Add(vertexList);
					arPositionOriginalArray.Add(arPositionOriginal);
					arPositionModifyArray.Add(arPositionModify);
					arNormalOriginalArray.Add(arNormalOriginal);
					arVertexNormalsCustomizedFlagsArray.Add(arVertexNormalsCustomizedFlags);
					arNormalsModifiedArray.Add(arNormalsModified);
				}

				// The record is created as temporary and confirmed at once, giving a single undo
				// step named Twist modify.
				if (characters.Count > 0) {
					ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();					
					undoRedoFlags.polygonRetopoRewindDisabled = true;					
					modelDesigner.undoRedoManager.CreateTemperaryVertexNormalPositionRecord("Twist modify", 
						characters, componentListArray, vertexListArray, arPositionModifyArray, arPositionOriginalArray, arNormalOriginalArray, arVertexNormalsCustomizedFlagsArray, arNormalsModifiedArray,
						false,
						undoRedoFlags);
					modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				}

				// Dropping sections and bindings first makes the Restore inside the following Exit
				// or ClearSetupInfo find nothing to undo, so the deformed result stays in the
				// mesh.
				sections = null;
				
				DisposeComponentInfos();

				// Ending the operation triggers Exit; if another operation is current the setup is
				// cleared directly, keeping the deform units.
				if (modelDesigner.currentOperation == this) {
					modelDesigner.CurrentOperation = null;
				} else {
					ClearSetupInfo(false);
				}
			}
		}	
		/// <summary>
		/// Leaves the operation with the deformation still live: isInExitMode makes Exit skip
		/// ClearSetupInfo, and the next Begin reuses mainCharacter and its bound meshes.
		/// </summary>
		private void btnE_Click(object sender, EventArgs e)
		{
			if (sections != null) {
				isInExitMode = true;
				modelDesigner.CurrentOperation = null;
			}
		}
		/// <summary>
		/// Commits any bound deformation exactly as the Apply button does.
		/// </summary>
		public void FinalizeModifier()
		{			
			cbxApply_Click(null, null);
		}
		public bool IsInSplineModifyMode { get { return isInExitMode; } }
		/// <summary>
		/// Drops exit mode so Exit clears the setup, which restores original positions when a
		/// deformation is bound.
		/// </summary>
		public void CancelModifier()
		{
			isInExitMode = false;
			Exit();
		}
		/// <summary>
		/// Resolves the new axis by name. Only a user change, with the combo focused, rebinds:
		/// Restore discards the old sections so DeformObject rebuilds them on the new axis.
		/// Selections made by SetLookupCurveContents only set the field.
		/// </summary>
		private void cmbxAxisCurve_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbxAxisCurve.SelectedIndex != -1) {
				axisCurveCharacter = null;
				string name = (string)cmbxAxisCurve.Items[cmbxAxisCurve.SelectedIndex];
				foreach(CharacterHolder ch in modelDesigner.meshSplineCharacters) 
				{
					if (!ch.isMeshObject && ch.name == name) {
						axisCurveCharacter = ch;
						break;
					}
				}
				if (((Control)sender).ContainsFocus) 
				{
					Restore();
					DeformObject(true);
					SaveCurveNames();
				}
			}
		}
		/// <summary>
		/// A new path keeps the existing sections and vertex offsets; only the frames along the
		/// path change, so no Restore is needed.
		/// </summary>
		private void cmbxPathCurve_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbxPathCurve.SelectedIndex != -1) {
				pathCurveCharacter = null;
				string name = (string)cmbxPathCurve.Items[cmbxPathCurve.SelectedIndex];
				foreach(CharacterHolder ch in modelDesigner.meshSplineCharacters) 
				{
					if (!ch.isMeshObject && ch.name == name) {
						pathCurveCharacter = ch;
						break;
					}
				}
				if (((Control)sender).ContainsFocus) 
				{
					DeformObject(true);
					SaveCurveNames();
				}
			}
		}
		/// <summary>
		/// Lookup curves are resolved by name at deform time, so a user change needs only a
		/// redeform and a saved name.
		/// </summary>
		private void cmbxRadiusCurve_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbxRadiusCurve.SelectedIndex != -1) {
				if (((Control)sender).ContainsFocus) {
					DeformObject(true);
					SaveCurveNames();
				}
			}
		}
		/// <summary>
		/// Clears the radius curve. SaveCurveNames skips combos with no selection, so the old name
		/// would survive; nulling it afterwards stops the next list rebuild from selecting it
		/// again.
		/// </summary>
		private void btnResetRadiusLookupCurve_Click(object sender, EventArgs e)
		{
			if (cmbxRadiusCurve.SelectedIndex != -1) {
				cmbxRadiusCurve.SelectedIndex = -1;
				cmbxRadiusCurve.Text = String.Empty;
				SaveCurveNames();
				radiusCurveNameSave = null;

				DeformObject(true);
			}			
		}
		private void cmbxScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbxScaleCurve.SelectedIndex != -1) {
				if (((Control)sender).ContainsFocus) {
					DeformObject(true);
					SaveCurveNames();
				}
			}
		}
		/// <summary>
		/// Same reset sequence as for the radius curve, applied to the scale curve.
		/// </summary>
		private void btnResetScaleLookupCurve_Click(object sender, EventArgs e)
		{
			if (cmbxScaleCurve.SelectedIndex != -1) {
				cmbxScaleCurve.SelectedIndex = -1;
				cmbxScaleCurve.Text = String.Empty;
				SaveCurveNames();
				scaleCurveNameSave = null;

				DeformObject(true);
			}			
		}
		private void cmbxScaleCurveZ_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbxScaleCurveZ.SelectedIndex != -1) {
				if (((Control)sender).ContainsFocus) {
					DeformObject(true);
					SaveCurveNames();
				}
			}
		}
		/// <summary>
		/// Same reset sequence, applied to the Z scale curve.
		/// </summary>
		private void btnResetScaleLookupCurveZ_Click(object sender, EventArgs e)
		{
			if (cmbxScaleCurveZ.SelectedIndex != -1) {
				cmbxScaleCurveZ.SelectedIndex = -1;
				cmbxScaleCurveZ.Text = String.Empty;
				SaveCurveNames();
				scaleCurveZNameSave = null;

				DeformObject(true);
			}			
		}
		private void cmbxMoveScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbxMoveScaleCurve.SelectedIndex != -1) {
				if (((Control)sender).ContainsFocus) {
					DeformObject(true);
					SaveCurveNames();
				}
			}
		}
		/// <summary>
		/// Same reset sequence, applied to the move-scale curve.
		/// </summary>
		private void btnResetMoveScaleLookupCurve_Click(object sender, EventArgs e)
		{
			if (cmbxMoveScaleCurve.SelectedIndex != -1) {
				cmbxMoveScaleCurve.SelectedIndex = -1;
				cmbxMoveScaleCurve.Text = String.Empty;
				SaveCurveNames();
				moveScaleCurveNameSave = null;

				DeformObject(true);
			}			
		}
		private void cmbxTwistScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbxTwistScaleCurve.SelectedIndex != -1) {
				if (((Control)sender).ContainsFocus) {
					DeformObject(true);
					SaveCurveNames();
				}
			}
		}
		/// <summary>
		/// Same reset sequence, applied to the twist-scale curve.
		/// </summary>
		private void btnResetTwistScaleLookupCurve_Click(object sender, EventArgs e)
		{
			if (cmbxTwistScaleCurve.SelectedIndex != -1) {
				cmbxTwistScaleCurve.SelectedIndex = -1;
				cmbxTwistScaleCurve.Text = String.Empty;
				SaveCurveNames();
				twistScaleCurveNameSave = null;

				DeformObject(true);
			}			
		}

        /// <summary>
        /// Puts original positions back while this operation is current or left in exit mode;
        /// errors are shown only when debugging is on.
        /// </summary>
        public void RestoreObjectToOriginal()
        {
            try
            {
                if (modelDesigner.currentOperation == this || this.isInExitMode)
                {
                    // This also leaves sections null, so a later RestoreObjectToDeformed rebuilds
                    // the binding from the restored positions before deforming.
                    RestoreCharactersToOriginal();
                }
            }
            catch (System.Exception error)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(error.Message);
                }
            }
        }

        /// <summary>
        /// Reapplies the deformation with the current curves and panel settings.
        /// </summary>
        public void RestoreObjectToDeformed()
        {
            try
            {
                if (modelDesigner.currentOperation == this || this.isInExitMode)
                {
                    DeformObject(true);
                }
            }
            catch (System.Exception error)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(error.Message);
                }
            }
        }
        
        /// <summary>
        /// Starts or resumes the operation. A main character that no longer exists is forgotten. A
        /// fresh start binds the current character plus every selected editable mesh; a resume from
        /// exit mode keeps the previous set. The curve lists are rebuilt without saving first, so
        /// the names stored in the last session are selected, and a first deform runs.
        /// </summary>
        override public void Begin()
		{			
			if (mainCharacter != null && !modelDesigner.AllCharacters.Contains(mainCharacter)) { mainCharacter = null; workOnCharacters.Clear(); }
			
			if (!isInExitMode || mainCharacter == null) {
				mainCharacter = modelDesigner.characterCurrent;
				if (mainCharacter != null) {
					foreach(CharacterHolder c in modelDesigner.AllSelectedEditableMeshCharacters) 
					{
						workOnCharacters.Add(c);						
					}
					// The main character is added even when it is not among the selected editable
					// meshes.
					if (!workOnCharacters.Contains(mainCharacter)) workOnCharacters.Add(mainCharacter);
				}
			}
			isInExitMode = false;
			
			// Selecting saved names raises the combos' SelectedIndexChanged, which sets
			// axisCurveCharacter and pathCurveCharacter; those handlers deform only when their
			// combo has focus.
			SetLookupCurveContents(false);			
			
			// Deforms at once when an axis curve was selected; otherwise nothing is bound yet.
			DeformObject(true);

			base.Begin();
		}
		/// <summary>
		/// Saves the curve names for next time and removes the highlights set by curve picking;
		/// unselected curves are also unhighlighted.
		/// </summary>
		override public void Exit()
		{
			SaveCurveNames();

			changingCharacterSelection = false;

			if (pathCurveCharacter != null) CurveCharacter.SetCurveHighlightStatus((CurveCharacter)pathCurveCharacter.CharacterObject, 0, false);
			if (axisCurveCharacter != null) CurveCharacter.SetCurveHighlightStatus((CurveCharacter)axisCurveCharacter.CharacterObject, 0, false);
			if (underCurveCharacter != null) CurveCharacter.SetCurveHighlightStatus((CurveCharacter)underCurveCharacter.CharacterObject, 0, false);
			foreach(CharacterHolder c in modelDesigner.meshSplineCharacters) 
			{
				if (!c.Selected && !c.isMeshObject) CurveCharacter.SetCurveHighlightStatus((CurveCharacter)c.CharacterObject, 0, false);
			}

			// In exit mode the binding and deformed mesh are kept; otherwise they are restored and
			// cleared.
			if (!isInExitMode) ClearSetupInfo(false);
			
			base.Exit();
			// Switches the vertex panel to the curve or mesh layout according to the now current
			// character.
			if (modelDesigner.characterCurrent != null && !modelDesigner.characterCurrent.isMeshObject) 
				this.modelDesigner.mainForm.vertexModControl.SwitchMode(true);
			else
				this.modelDesigner.mainForm.vertexModControl.SwitchMode(false);

            InterruptActivationThread();
		}

		/// <summary>
		/// Public reset that also discards every deform unit.
		/// </summary>
		public void ClearSetupInfo()
		{
			ClearSetupInfo(true);
		}
		/// <summary>
		/// Unchecking the edit boxes first runs their handler while the binding still exists;
		/// Restore then writes originals back if a deformation is bound. Curve lists and references
		/// are emptied, and the bound meshes are selected again with mainCharacter current before
		/// the binding set is forgotten.
		/// </summary>
		private void ClearSetupInfo(bool clearDeformUnits)
		{
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditRadius.Checked = false;
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScale.Checked = false;
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditScaleZ.Checked = false;
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditMove.Checked = false;
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditTwist.Checked = false;
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditPath.Checked = false;
			modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxEditAxis.Checked = false;

			// Uses the same lock as the edit-box handler.
			lock (this) 
			{				
				this.Restore();
				modified = false;
				sections = null;
				DisposeComponentInfos();
			}			
			
			cmbxAxisCurve.Items.Clear();
			cmbxPathCurve.Items.Clear();
			cmbxRadiusCurve.Items.Clear();
			cmbxScaleCurve.Items.Clear();
			cmbxScaleCurveZ.Items.Clear();
			cmbxMoveScaleCurve.Items.Clear();
			cmbxTwistScaleCurve.Items.Clear();

			axisCurveCharacter = null;
			// Through the property this clears only the separate path; the getter then follows
			// axisCurveCharacter, nulled just above.
			pathCurveCharacter = null;
			underCurveCharacter = null;

			if (mainCharacter != null)
			{
				if (modelDesigner.characterCurrent != mainCharacter) modelDesigner.CharacterCurrent = mainCharacter;

				foreach(object o in workOnCharacters) {
					CharacterHolder characterHolder = (CharacterHolder)o;
					characterHolder.Selected = true;
				}

				modelDesigner.changeFlags.selectionChanged = true;

				mainCharacter = null;
				workOnCharacters.Clear();
			}

			// Apply and Exit pass false, so deform units outlive a single twist session.
			if (clearDeformUnits) deformUnits.Clear();
		}
		/// <summary>
		/// When the user switches to a character that is not one of the chosen curves, the curve
		/// lists are rebuilt with current names saved first, and the mesh is restored and rebound.
		/// Switching to a chosen curve leaves the deformation in place so that curve can be edited.
		/// </summary>
		public override void OnCharacterChanged()
		{
			if (!changingCharacterSelection && !ModelDesignerCharacterCurrentIsModifyCurve(modelDesigner.characterCurrent))
			{
				SetLookupCurveContents(true);				
				
				Restore();
				DeformObject(true);
			}

			// The edit boxes are always resynced, and the operation ends if mainCharacter has left
			// the scene.
			UpdateCurveEditButtonStates();

			if (!modelDesigner.meshSplineCharacters.Contains(mainCharacter)) { modelDesigner.CurrentOperation = null; }

			base.OnCharacterChanged();
		}
		/// <summary>
		/// A finished selection change on the main mesh changes vertex weights, so the binding is
		/// rebuilt from restored positions. Changes made while a curve is current, or before
		/// real-time selection has finished, are ignored.
		/// </summary>
		public override void OnSelectionChanged()
		{
			if (!changingCharacterSelection && !ModelDesignerCharacterCurrentIsModifyCurve(modelDesigner.characterCurrent) && mainCharacter == modelDesigner.characterCurrent && modelDesigner.realTimeSelectionFinished) {
				Restore();
				DeformObject(true);
			}

			base.OnSelectionChanged();
		}

		public override void OnSelectionCleared()
		{
			base.OnSelectionCleared();
		}

		public override void BeforeUndoRedo()
		{
			base.BeforeUndoRedo();
		}
		/// <summary>
		/// Edits to the axis curve rebind, because section placement and vertex offsets depend on
		/// it; edits to the path or any lookup curve only redeform the existing binding. Every
		/// deform unit is told as well and reacts only to its own curve.
		/// </summary>
		public override void OnCurveModified(ArrayList curveCharacters)
		{
			// While the axis curve is the current character, any curve modification first restores
			// the mesh and drops the binding.
			if (GetCurveCharacter(cmbxAxisCurve) == modelDesigner.characterCurrent) this.Restore();

			if (curveCharacters != null) {
				if (curveCharacters.Contains(axisCurveCharacter)) {
					Restore();
					DeformObject(true);
				} else {
					// The lookup properties search by name on each read, so they are read once
					// before the loop.
					CharacterHolder curveCharacterPath = PathCharacter;
					CharacterHolder curveCharacterLookupRadius = LookupRadiusCharacter;
					CharacterHolder curveCharacterLookupScale = LookupScaleCharacter;
					CharacterHolder curveCharacterLookupScaleZ = LookupScaleZCharacter;
					CharacterHolder curveCharacterLookupMoveScale = LookupMoveScaleCharacter;
					CharacterHolder curveCharacterLookupTwistScale = LookupTwistScaleCharacter;
					bool needToDeform = false;
					foreach (CharacterHolder ch in curveCharacters) {
						if (ch != null) {
							if (ch == axisCurveCharacter || ch == curveCharacterPath || ch == curveCharacterLookupRadius || ch == curveCharacterLookupScale || ch == curveCharacterLookupScaleZ || ch == curveCharacterLookupMoveScale || ch == curveCharacterLookupTwistScale) {
								needToDeform = true;
							}
						}
					}
					if (needToDeform) DeformObject(true);
					foreach(DeformUnit deformUnit in deformUnits) {
						deformUnit.OnCurveModified(curveCharacters);
					}
				}
			}

			base.OnCurveModified(curveCharacters);
		}

		/// <summary>
		/// For a mesh, clears the designer selection; for a curve, deselects the points of its
		/// first curve and reports whether any point had been selected.
		/// </summary>
		public override bool ClearHoldingData()
		{
			if (modelDesigner.characterCurrent != null) { 
				if (modelDesigner.characterCurrent.isMeshObject) {
					return modelDesigner.ClearSelection();
				} else {
					// Only the first curve of the curve character is touched.
					Curve curve = (Curve)((CurveCharacter)modelDesigner.characterCurrent.CharacterObject).curves[0];
					bool found = false;
					foreach(CubicPoint p in curve.points) {
						if (p.selected) {
							p.selected = false;
							found = true;
						}
					}
					if (found) { modelDesigner.changeFlags.selectionChanged = true; return true; }
				}
			}
			return false;
		}

		/// <summary>
		/// Return commits the deformation unless the panel's tab control has focus.
		/// </summary>
		public override void OnAppFormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return) {
                if (!TabControlFocused)
                {
                    cbxApply_Click(null, null);
                    modelDesigner.changeFlags.selectionChanged = true;
                }				
			}

			base.OnAppFormKeyDown(sender, e);
		}

		public override void OnAppFormKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			base.OnAppFormKeyUp(sender, e);
		}

		/// <summary>
		/// With A held, a left click on the highlighted curve assigns it: with P also held it
		/// becomes the path, otherwise the axis. The selection handlers deform only when their
		/// combo has focus, so deform and save are called here; the axis case restores first so the
		/// binding is rebuilt.
		/// </summary>
		public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (modelDesigner.mainForm.Key_A_Down) {
				if (e.Button == System.Windows.Forms.MouseButtons.Left && underCurveCharacter != null) {
					if (modelDesigner.mainForm.Key_P_Down) {
						for (int i = 0; i < cmbxPathCurve.Items.Count; i++) {
							if ((string)cmbxPathCurve.Items[i] == underCurveCharacter.name) {
								// Clicking the curve that is already selected changes nothing.
								if (cmbxPathCurve.SelectedIndex == i) break;
								cmbxPathCurve.SelectedIndex = i; 
								DeformObject(true);
								SaveCurveNames();
								break;
							}
						}
					} else if (modelDesigner.mainForm.Key_A_Down) {
						for (int i = 0; i < cmbxAxisCurve.Items.Count; i++) {
							if ((string)cmbxAxisCurve.Items[i] == underCurveCharacter.name) {
								if (cmbxAxisCurve.SelectedIndex == i) break;
								cmbxAxisCurve.SelectedIndex = i;
								Restore();
								DeformObject(true);
								SaveCurveNames();
								break;
							}
						}
					}
				}				
				base.OnMouseDown(sender, e);
			}
		}
		/// <summary>
		/// With no mouse button down the old highlight is cleared and, while A is held, the first
		/// visible curve under the cursor other than the current character is highlighted and
		/// remembered.
		/// </summary>
		public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((int)e.Button == 0) { 
				if (underCurveCharacter != null) CurveCharacter.SetCurveHighlightStatus((CurveCharacter)underCurveCharacter.CharacterObject, 0, false);
				underCurveCharacter = null;
				if (modelDesigner.mainForm.Key_A_Down) {
					foreach(CharacterHolder characterHolder in modelDesigner.meshSplineCharacters) {
						if (!characterHolder.isMeshObject && characterHolder != modelDesigner.characterCurrent) {					
							CurveCharacter curveCharacter = (CurveCharacter)characterHolder.CharacterObject;					
							float d;
							if (curveCharacter.curveVisible && CurveCharacter.FindMouseOverPosition(curveCharacter, 0, new Point(e.X, e.Y), out d))
							{
								underCurveCharacter = characterHolder;
								CurveCharacter.SetCurveHighlightStatus(curveCharacter, 0, true);
								break;
							}
						}					
					}
				}
			}
			base.OnMouseMove(sender, e);
		}

		
		/// <summary>
		/// Remembers the selected name of each combo that has a selection, and only while active;
		/// combos without a selection keep their previous saved name.
		/// </summary>
		private void SaveCurveNames()
		{
			if (this.active) {
				if (cmbxAxisCurve.Items.Count > 0 && cmbxAxisCurve.SelectedIndex > -1) {
					axisCurveNameSave = (string)cmbxAxisCurve.Items[cmbxAxisCurve.SelectedIndex];
				}
				if (cmbxPathCurve.Items.Count > 0 && cmbxPathCurve.SelectedIndex > -1) {
					pathCurveNameSave = (string)cmbxPathCurve.Items[cmbxPathCurve.SelectedIndex];
				}
				if (cmbxRadiusCurve.Items.Count > 0 && cmbxRadiusCurve.SelectedIndex > -1) {
					radiusCurveNameSave = (string)cmbxRadiusCurve.Items[cmbxRadiusCurve.SelectedIndex];
				}
				if (cmbxScaleCurve.Items.Count > 0 && cmbxScaleCurve.SelectedIndex > -1) {
					scaleCurveNameSave = (string)cmbxScaleCurve.Items[cmbxScaleCurve.SelectedIndex];
				}
				if (cmbxScaleCurveZ.Items.Count > 0 && cmbxScaleCurveZ.SelectedIndex > -1) {
					scaleCurveZNameSave = (string)cmbxScaleCurveZ.Items[cmbxScaleCurveZ.SelectedIndex];
				}
				if (cmbxMoveScaleCurve.Items.Count > 0 && cmbxMoveScaleCurve.SelectedIndex > -1) {
					moveScaleCurveNameSave = (string)cmbxMoveScaleCurve.Items[cmbxMoveScaleCurve.SelectedIndex];
				}
				if (cmbxTwistScaleCurve.Items.Count > 0 && cmbxTwistScaleCurve.SelectedIndex > -1) {
					twistScaleCurveNameSave = (string)cmbxTwistScaleCurve.Items[cmbxTwistScaleCurve.SelectedIndex];
				}
			}
		}

		/// <summary>
		/// Rebuilds the seven curve lists from the scene. A curve qualifies when it has no break
		/// points, is not hidden_XXX and has at least two points; axis and path lists accept open
		/// and closed curves, the five lookup lists only open ones. Names are sorted, and each
		/// combo selects its saved name again if it is still present.
		/// </summary>
		private void SetLookupCurveContents(bool saveCurveNamesFirst)
		{
			if (saveCurveNamesFirst) SaveCurveNames();
			// Texts are cleared along with the items so no stale name stays visible after the
			// rebuild.
			cmbxAxisCurve.Text = String.Empty;
			cmbxPathCurve.Text = String.Empty;
			cmbxRadiusCurve.Text = String.Empty;
			cmbxScaleCurve.Text = String.Empty;
			cmbxScaleCurveZ.Text = String.Empty;
			cmbxMoveScaleCurve.Text = String.Empty;
			cmbxTwistScaleCurve.Text = String.Empty;
			cmbxAxisCurve.Items.Clear();
			cmbxPathCurve.Items.Clear();
			cmbxRadiusCurve.Items.Clear();
			cmbxScaleCurve.Items.Clear();
			cmbxScaleCurveZ.Items.Clear();
			cmbxMoveScaleCurve.Items.Clear();
			cmbxTwistScaleCurve.Items.Clear();
			ArrayList arAxis = new ArrayList();
			ArrayList arPath = new ArrayList();
			ArrayList arLookup = new ArrayList();
			foreach(CharacterHolder ch in modelDesigner.meshSplineCharacters) 
			{
				if (!ch.isMeshObject && !ch.HasCurveBreakPoints && !ch.hidden_XXX)
				{
					// Only the first curve of each curve character is considered.
					Curve curve = (Curve)((CurveCharacter)ch.CharacterObject).curves[0];
					if (curve.points.Count > 1) arAxis.Add(ch.name);				
					if (curve.points.Count > 1) arPath.Add(ch.name);				
					if (!curve.isEnclosed && curve.points.Count > 1) arLookup.Add(ch.name);				
				}
			}			
			if (arAxis.Count > 0) {
				// ArrayList.Sort uses the default string comparer, so the order follows the
				// current culture.
				if (arAxis.Count > 1) arAxis.Sort();
				foreach(string name in arAxis) {
					cmbxAxisCurve.Items.Add(name);
				}
			}			
			if (arPath.Count > 0) {
				if (arPath.Count > 1) arPath.Sort();
				foreach(string name in arPath) {
					cmbxPathCurve.Items.Add(name);
				}
			}		
			if (arLookup.Count > 0) {
				if (arLookup.Count > 1) arLookup.Sort();
				foreach(string name in arLookup) {
					cmbxRadiusCurve.Items.Add(name);
					cmbxScaleCurve.Items.Add(name);
					cmbxScaleCurveZ.Items.Add(name);
					cmbxMoveScaleCurve.Items.Add(name);
					cmbxTwistScaleCurve.Items.Add(name);
				}
			}
			// Setting SelectedIndex raises SelectedIndexChanged; for the axis and path combos that
			// also sets the character fields.
			for (int cmbxindex = 0; cmbxindex < cmbxAxisCurve.Items.Count; cmbxindex ++) {				
				if ((string)cmbxAxisCurve.Items[cmbxindex] == axisCurveNameSave) {
					cmbxAxisCurve.SelectedIndex = cmbxindex;
					break;
				}
			}
			for (int cmbxindex = 0; cmbxindex < cmbxPathCurve.Items.Count; cmbxindex ++) {				
				if ((string)cmbxPathCurve.Items[cmbxindex] == pathCurveNameSave) {
					cmbxPathCurve.SelectedIndex = cmbxindex;
					break;
				}
			}
			for (int cmbxindex = 0; cmbxindex < cmbxRadiusCurve.Items.Count; cmbxindex ++) {				
				if ((string)cmbxRadiusCurve.Items[cmbxindex] == radiusCurveNameSave) {
					cmbxRadiusCurve.SelectedIndex = cmbxindex;
					break;
				}
			}
			for (int cmbxindex = 0; cmbxindex < cmbxScaleCurve.Items.Count; cmbxindex ++) {				
				if ((string)cmbxScaleCurve.Items[cmbxindex] == scaleCurveNameSave) {
					cmbxScaleCurve.SelectedIndex = cmbxindex;
					break;
				}
			}
			for (int cmbxindex = 0; cmbxindex < cmbxScaleCurveZ.Items.Count; cmbxindex ++) {				
				if ((string)cmbxScaleCurveZ.Items[cmbxindex] == scaleCurveZNameSave) {
					cmbxScaleCurveZ.SelectedIndex = cmbxindex;
					break;
				}
			}
			for (int cmbxindex = 0; cmbxindex < cmbxMoveScaleCurve.Items.Count; cmbxindex ++) {				
				if ((string)cmbxMoveScaleCurve.Items[cmbxindex] == moveScaleCurveNameSave) {
					cmbxMoveScaleCurve.SelectedIndex = cmbxindex;
					break;
				}
			}			
			for (int cmbxindex = 0; cmbxindex < cmbxTwistScaleCurve.Items.Count; cmbxindex ++) {				
				if ((string)cmbxTwistScaleCurve.Items[cmbxindex] == twistScaleCurveNameSave) {
					cmbxTwistScaleCurve.SelectedIndex = cmbxindex;
					break;
				}
			}			
		}		
		/// <summary>
		/// Path used by DoDeform; falls back to the axis curve through pathCurveCharacter.
		/// </summary>
		private CharacterHolder PathCharacter
		{ 
			get { return pathCurveCharacter; }
		}
		/// <summary>
		/// Resolves the radius lookup curve by name on each read, returning the first non-mesh
		/// match; null when nothing is selected or the name is gone.
		/// </summary>
		private CharacterHolder LookupRadiusCharacter
		{ 
			get { 
				if (cmbxRadiusCurve.SelectedIndex != -1) {
					string name = (string)cmbxRadiusCurve.Items[cmbxRadiusCurve.SelectedIndex];				
					foreach(CharacterHolder ch in modelDesigner.meshSplineCharacters) 
					{
						if (!ch.isMeshObject && ch.name == name) return ch;						
					}
				}
				return null; 
			}
		}
		/// <summary>
		/// Same by-name lookup for the scale curve.
		/// </summary>
		private CharacterHolder LookupScaleCharacter
		{ 
			get { 
				if (cmbxScaleCurve.SelectedIndex != -1) {
					string name = (string)cmbxScaleCurve.Items[cmbxScaleCurve.SelectedIndex];		
					foreach(CharacterHolder ch in modelDesigner.meshSplineCharacters) 
					{
						if (!ch.isMeshObject && ch.name == name) return ch;						
					}
				}
				return null; 
			}
		}
		/// <summary>
		/// Same by-name lookup for the Z scale curve; DoDeform_Static substitutes one scale curve
		/// for the other when only one is set.
		/// </summary>
		private CharacterHolder LookupScaleZCharacter
		{ 
			get { 
				if (cmbxScaleCurveZ.SelectedIndex != -1) {
					string name = (string)cmbxScaleCurveZ.Items[cmbxScaleCurveZ.SelectedIndex];		
					foreach(CharacterHolder ch in modelDesigner.meshSplineCharacters) 
					{
						if (!ch.isMeshObject && ch.name == name) return ch;						
					}
				}
				return null; 
			}
		}
		/// <summary>
		/// Same by-name lookup for the move-scale curve, which is handed to the path divider.
		/// </summary>
		private CharacterHolder LookupMoveScaleCharacter
		{ 
			get { 
				if (cmbxMoveScaleCurve.SelectedIndex != -1) {
					string name = (string)cmbxMoveScaleCurve.Items[cmbxMoveScaleCurve.SelectedIndex];				
					foreach(CharacterHolder ch in modelDesigner.meshSplineCharacters) 
					{
						if (!ch.isMeshObject && ch.name == name) return ch;						
					}
				}
				return null; 
			}
		}
		/// <summary>
		/// Same by-name lookup for the twist-scale curve.
		/// </summary>
		private CharacterHolder LookupTwistScaleCharacter
		{ 
			get { 
				if (cmbxTwistScaleCurve.SelectedIndex != -1) {
					string name = (string)cmbxTwistScaleCurve.Items[cmbxTwistScaleCurve.SelectedIndex];		
					foreach(CharacterHolder ch in modelDesigner.meshSplineCharacters) 
					{
						if (!ch.isMeshObject && ch.name == name) return ch;						
					}
				}
				return null; 
			}
		}		
		public override void RenderTwo()
		{
			base.RenderTwo();
		}		
		/// <summary>
		/// Builds the binding when needed and applies the deformation, then pushes new positions
		/// through symmetry, mesh buffers or subdivision, normals and profile data. A binding is
		/// built only for a mesh main character with an axis curve; deforming needs a binding and a
		/// path, and the axis serves as path when none is chosen.
		/// </summary>
		private void DeformObject(bool temporary) {
			if (changingCharacterSelection) return;
			
			if (this.sections == null && mainCharacter != null && mainCharacter.isMeshObject && axisCurveCharacter != null) {
				CreateModifySection(workOnCharacters, (CurveCharacter)axisCurveCharacter.CharacterObject);
			}
			// modified stays false when nothing is deformed, so a later restore has nothing to
			// write back.
			this.modified = false;
			if (this.sections != null && pathCurveCharacter != null ) { 
				this.modified = true;
				DoDeform();				
				foreach (object o in workOnCharacters) {
					CharacterHolder ch = (CharacterHolder)o;
					// Marks every bound character as transformed so dependants refresh.
					ch.changeFlags.transformed = true;
				}
				foreach (ComponentInfo componentInfo in this.componentInfos) {
					// With symmetry on, the side holding more bound vertices is passed to
					// UpdateSymmetricalVertexPosition first and the other side second; with equal
					// counts vertsP goes first.
					if (modelDesigner.IsSymmetryFlagOn && componentInfo.component.symmetryAxis > -1) { 
						if (componentInfo.vertsN.Count > componentInfo.vertsP.Count) {
							foreach(Vertex v in componentInfo.vertsN) {
								Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
							}
							foreach(Vertex v in componentInfo.vertsP) {
								Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
							}
						} else {
							foreach(Vertex v in componentInfo.vertsP) {
								Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
							}
							foreach(Vertex v in componentInfo.vertsN) {
								Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
							}
						}
					}
					// Subdivided components are refreshed through their base component; others
					// update their mesh vertices, normals and design-mode container directly.
					if (componentInfo.component.subdivisionComponent != null) {
						Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(componentInfo.component, componentInfo.vertices2, modelDesigner.IsSymmetryFlagOn);
					} else {
						componentInfo.component.changeFlags.transformed = true;
						componentInfo.component.UpdateMeshVerticesPositions(componentInfo.vertices2);
						componentInfo.component.UpdateNormals(componentInfo.vertices2);
						((MeshContainerDerived)((FrameDerived)componentInfo.component.frame).MeshContainer).UpdateOnDesignMode(componentInfo.component.frame, false);
					}
					// Components whose normals were edited before the twist get their smooth-group
					// records reapplied, after flagging the neighbours of each moved vertex that
					// has a record.
					if (componentInfo.component.normalsModifiedBeforeOperation) {
						foreach(Vertex v in componentInfo.vertices2) {
							if (v.vertexSmoothGroupInfoRecord != null) {
								BaseVertex.SetSurroundingVerticesNormalModifyFlags(v);
							}
						}
						BaseComponent.ApplyVertexSmoothGroupInfoRecord(componentInfo.component, false);
					}
				}
				foreach (object o in workOnCharacters) {
					CharacterHolder ch = (CharacterHolder)o;
					// Profile data is recomputed once per bound character after all components are
					// updated.
					ch.ComputeProfileData();
				}				
				modelDesigner.graphicWindow.UpdateAllViews();
			}			
		}
		/// <summary>
		/// Reads every setting from the panel and runs the static deform under a wait cursor. A
		/// false result, which only comes from a zero start direction on the path, discards the
		/// binding.
		/// </summary>
		private void DoDeform()
		{
			Cursor cur = modelDesigner.mainForm.Cursor;
			modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			if (!DoDeform_Static(
				this.pathCurveCharacter, this.LookupRadiusCharacter, this.LookupScaleCharacter, this.LookupScaleZCharacter, this.LookupMoveScaleCharacter, this.LookupTwistScaleCharacter,
				modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxReverse.Checked,
				numSections, this.percentage, this.UsingSplineTangentSpaceMatrix, this.alignToX, this.alignToY, this.alignToZ, this.AutoAlignStartPos, this.AutoOrient, this.numTwist, this.ScaleLockedY, this.ScaleLockedZ, this.ScaleY_YZPlane, this.ScaleZ_YZPlane,
				this.sections
				)
				) 
			{
				sections = null;
			}			
			modelDesigner.mainForm.Cursor = cur;
		}
		/// <summary>
		/// Builds the binding, then for each bound component records smooth groups and captures the
		/// originals used by restore and undo. Those originals must be undeformed positions, so
		/// rebinding always follows a Restore.
		/// </summary>
		private void CreateModifySection(ArrayList characters, CurveCharacter axisCurve)
		{
			Cursor cur = modelDesigner.mainForm.Cursor;
			modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			CreateModifySection_Static(characters, axisCurve, numSections, ref sections, ref componentInfos);
			if (componentInfos != null) {
				foreach (ComponentInfo componentInfo in componentInfos) {
					BaseComponent.RecordVertexSmoothGroupInfoRecord(componentInfo.component);
					// Captures positions of vertices2 in order, plus normals and custom-normal
					// flags.
					componentInfo.CreateRestoreInfo();
				}
			}
			modelDesigner.mainForm.Cursor = cur;
		}
		
		/// <summary>
		/// Moves every bound vertex along the path. The path is divided into numSections+1 samples
		/// and a frame is carried from sample to sample, turning its X row onto the local curve
		/// direction. Each section then receives that frame combined with a twist about X that
		/// grows linearly to numTwist full turns, an optional radius offset, and the fixed offset
		/// between section 0 and the path start.
		/// </summary>
		private static bool DoDeform_Static(
			CharacterHolder pathCurveCharacter, CharacterHolder LookupRadiusCharacter, CharacterHolder LookupScaleCharacter, CharacterHolder LookupScaleZCharacter, CharacterHolder LookupMoveScaleCharacter, CharacterHolder LookupTwistScaleCharacter,
			bool reverse,
			int numSections, float percentage, bool UsingSplineTangentSpaceMatrix, bool alignToX, bool alignToY, bool alignToZ, bool AutoAlignStartPos, bool AutoOrient, float numTwist, bool ScaleLockedY, bool ScaleLockedZ, bool ScaleY_YZPlane, bool ScaleZ_YZPlane,
			Section[] sections
			)
		{			
			int numSectionsActual = numSections + 1;
			CurveCharacter curveCharacter = (CurveCharacter)pathCurveCharacter.CharacterObject;			
			Curve curve = (Curve)curveCharacter.curves[0];
			// A path with fewer than two points leaves the mesh untouched but reports success, so
			// the binding is kept.
			if (curve.points.Count < 2) return true;
			CurveCharacter curveCharacterLookupRadius = null;
			// A lookup curve with fewer than two points is treated as absent.
			if (LookupRadiusCharacter != null) {
				curveCharacterLookupRadius = (CurveCharacter)LookupRadiusCharacter.CharacterObject;					
				if (((Curve)curveCharacterLookupRadius.curves[0]).points.Count < 2) curveCharacterLookupRadius = null;
			}
			CurveCharacter curveCharacterLookupScale = null;
			if (LookupScaleCharacter != null) {
				curveCharacterLookupScale = (CurveCharacter)LookupScaleCharacter.CharacterObject;
				if (((Curve)curveCharacterLookupScale.curves[0]).points.Count < 2) curveCharacterLookupScale = null;
			}
			CurveCharacter curveCharacterLookupScaleZ = null;
			if (LookupScaleZCharacter != null) {
				curveCharacterLookupScaleZ = (CurveCharacter)LookupScaleZCharacter.CharacterObject;
				if (((Curve)curveCharacterLookupScaleZ.curves[0]).points.Count < 2) curveCharacterLookupScaleZ = null;
			}
			// If only one of the two scale curves is usable, both directions use it.
			if (curveCharacterLookupScale == null) curveCharacterLookupScale = curveCharacterLookupScaleZ;
			if (curveCharacterLookupScaleZ == null) curveCharacterLookupScaleZ = curveCharacterLookupScale;
			CurveCharacter curveCharacterLookupMoveScale = null;
			if (LookupMoveScaleCharacter != null) {
				curveCharacterLookupMoveScale = (CurveCharacter)LookupMoveScaleCharacter.CharacterObject;
				if (((Curve)curveCharacterLookupMoveScale.curves[0]).points.Count < 2) curveCharacterLookupMoveScale = null; 
			}
			CurveCharacter curveCharacterLookupTwistScale = null;
			if (LookupTwistScaleCharacter != null) {
				curveCharacterLookupTwistScale = (CurveCharacter)LookupTwistScaleCharacter.CharacterObject;
				((Curve)curveCharacterLookupTwistScale.curves[0]).points.Count.ToString(); 
			}			
			// The path is always divided as a smooth curve here.
			bool linear = false;

			ArrayList axisList;
			ArrayList axisList2;
			Vector3[] dividPoints;
			float[] dividInCurve;
			ArrayList axisTangentInCurveGT;
			ArrayList axisTangentInCurveDT;
			ArrayList refMatrices;
			// Divides the path into samples with positions, directions and reference frames; the
			// move-scale curve is passed to the divider.
			CurveLatheOp.GetCurveDividPoints(1.0F, true, true, curveCharacter, curve, numSectionsActual, false, curveCharacterLookupMoveScale, linear, out dividPoints, out dividInCurve, out axisList, out axisList2, out axisTangentInCurveDT, out axisTangentInCurveGT, out refMatrices);
			
			// Copies the divider output into StackPoints; the divider arrays are released right
			// after.
			StackPoint[] stackPoints = new StackPoint[dividPoints.Length];
			for (int i = 0; i < stackPoints.Length; i ++) {
				stackPoints[i] = new StackPoint();
				stackPoints[i].vPos = dividPoints[i];
				stackPoints[i].vDir = (Vector3)axisList2[i];
				stackPoints[i].vTangentDT = (Vector3)axisTangentInCurveDT[i];
				stackPoints[i].posInCurve = dividInCurve[i];					
				if (UsingSplineTangentSpaceMatrix) {
					stackPoints[i].refMat = (ReferenceMatrix)refMatrices[i];
				}				
			}
			dividPoints = null;
			dividInCurve = null;
			axisList2.Clear();
						

			// Start frame: X along the first sample direction. If normalizing does not give a
			// length within 0.1 of one, or the curve is a line list, the first chord is used
			// instead.
			Vector3 vDirCurve = stackPoints[0].vDir;

			vDirCurve.Normalize();
			if (Math.Abs(1 - vDirCurve.Length()) > 0.1f || curveCharacter.lineList) vDirCurve = stackPoints[1].vPos - stackPoints[0].vPos;

			Vector3 vUp;

			// Up is the cross product with the world axis along which the direction has its
			// smallest component, the axis least parallel to it, so the result is non-zero for any
			// non-zero direction. Example: direction (0,0,1) picks (1,0,0), and up becomes
			// (0,1,0).
			if (Math.Abs(vDirCurve.X) <= Math.Abs(vDirCurve.Y) && Math.Abs(vDirCurve.X) <= Math.Abs(vDirCurve.Z)) {
				vUp = Vector3.Cross(vDirCurve, new Vector3(1, 0, 0));
			} else if (Math.Abs(vDirCurve.Y) <= Math.Abs(vDirCurve.X) && Math.Abs(vDirCurve.Y) <= Math.Abs(vDirCurve.Z)) {
				vUp = Vector3.Cross(vDirCurve, new Vector3(0, 1, 0));
			} else {
				vUp = Vector3.Cross(vDirCurve, new Vector3(0, 0, 1));
			}		

			// matCurve is the path's start frame: rows X = direction, Y = up, Z = X × Y,
			// translated to the first sample. SlimDX matrices hold basis vectors in rows and
			// translation in M41..M43.
			Matrix matCurve = Matrix.Translation(stackPoints[0].vPos);

			Vector3 vCurveUp = My3DUtil.NormalizeVector3(vDirCurve);
			Vector3 vCurveN = My3DUtil.NormalizeVector3(vUp);
			Vector3 vCurveV = Vector3.Cross(vCurveUp, vCurveN);

			// A zero start direction leaves no usable frame; the caller then drops the binding.
			if (vCurveUp == Vector3.Zero) {
				return false;
			}

			matCurve.M11 = vCurveUp.X;		matCurve.M12 = vCurveUp.Y;		matCurve.M13 = vCurveUp.Z;
			matCurve.M21 = vCurveN.X;		matCurve.M22 = vCurveN.Y;		matCurve.M23 = vCurveN.Z;
			matCurve.M31 = vCurveV.X;		matCurve.M32 = vCurveV.Y;		matCurve.M33 = vCurveV.Z;									
			
										
			// Section 0 is the only section that keeps its build matrix. Its X row is turned onto
			// the path's start direction; when the two are parallel the cross product is zero, so
			// local Y is used and a half turn is applied only if they point opposite ways.
			Matrix matCenterStart = sections[0].matrix.matrix;
			Vector3 matCenterStartUpAxis = new Vector3(matCenterStart.M11, matCenterStart.M12, matCenterStart.M13);
			Vector3 axis = My3DUtil.NormalizeVector3(Vector3.Cross(matCenterStartUpAxis, vCurveUp));
			float radians = 0;
			if (axis == Vector3.Zero) {
				axis = new Vector3(0, 1, 0);
				if (Vector3.Dot(matCenterStartUpAxis, vCurveUp) < 0) radians = 3.14159f;
			} else {
				radians = My3DUtil.GetAngleBetweenTwoVectors(matCenterStartUpAxis, vCurveUp, axis);
			}
			// The axis is converted into the section's local space because the rotation is
			// multiplied on the left, that is, applied before the section matrix.
			axis = Vector3.TransformNormal(axis, Matrix.Invert(matCenterStart));
			matCenterStart =  Matrix.RotationAxis(axis, radians) * matCenterStart;

			// matCombined maps section-0 space into path-start space. It carries the mesh's offset
			// from the path start, so each section keeps its original placement relative to the
			// moving frame.
			Matrix matCombined = matCenterStart * Matrix.Invert(matCurve);

			// AutoAlignStartPos gives section 0 the path start's translation, so the translation
			// cancels in matCombined and the mesh starts on the path instead of at its own offset.
			if (AutoAlignStartPos) {
				Matrix matCombined2 = matCenterStart;
				matCombined2.M41 = matCurve.M41;
				matCombined2.M42 = matCurve.M42;
				matCombined2.M43 = matCurve.M43;
				
				matCombined = matCombined2 * Matrix.Invert(matCurve);
			}

			bool scaleLockedY = ScaleLockedY;
			bool scaleLockedZ = ScaleLockedZ;
			
			ArrayList positions = new ArrayList();
			// Two passes over the same frames: pass 0 only records where each section origin
			// lands, pass 1 moves the vertices. AutoOrient in pass 1 uses the first two recorded
			// origins to turn local X onto the initial travel direction.
			for (int roundIndex = 0; roundIndex < 2; roundIndex++) {

				Matrix autoOrientMatrix = Matrix.Identity;

				if (roundIndex == 1) {
					// The direction is taken in matCurve's local space, and the rotation carries
					// local X onto it; a zero direction or zero axis leaves identity.
					if (AutoOrient) {
						Vector3 directionV = (Vector3)positions[1] - (Vector3)positions[0];
						directionV = Vector3.TransformNormal(directionV, Matrix.Invert(matCurve));
						directionV = My3DUtil.NormalizeVector3(directionV);
						if (directionV != Vector3.Zero) {
							Vector3 axis2 = My3DUtil.NormalizeVector3(Vector3.Cross(new Vector3 (1,0,0), directionV));
							if (axis2 != Vector3.Zero) {
								float angle2 = My3DUtil.GetAngleBetweenTwoVectors(new Vector3 (1,0,0), directionV);
								autoOrientMatrix = Matrix.RotationAxis(axis2, angle2);
							}
						}					
					}
				}

				// Each pass restarts the carried frame from matCurve and the twist angle from
				// zero.
				Matrix tantentSpaceMatrix = matCurve;
				ReferenceMatrix refMatrixOne = null;
				ReferenceVector3 refUpAxis = null;
				float angle = 0f;
				// The loop stops one sample short of the end: with numSections+1 samples, i runs
				// 0..numSections-1, one step per section.
				for (int i = 0; i < stackPoints.Length - 1; i ++ ) {
					StackPoint dividData = stackPoints[i];
					// The carried frame keeps its orientation and moves to this sample's position
					// before being turned.
					Matrix targetMatrix = tantentSpaceMatrix;
					targetMatrix.M41 = dividData.vPos.X;
					targetMatrix.M42 = dividData.vPos.Y;
					targetMatrix.M43 = dividData.vPos.Z;
					
					// Direction at this sample; when the divider gave none, or the curve is a line
					// list, it is rebuilt from neighbouring samples.
					Vector3 dirV = My3DUtil.NormalizeVector3(stackPoints[i].vDir); 
					dirV.Normalize();
					if (dirV == Vector3.Zero || curveCharacter.lineList) {
						if (curveCharacter.lineList) {
							// Line lists use the forward chord at an open start, otherwise the sum
							// of the unit chords before and after, wrapping with modulo on closed
							// curves. Example: chords (1,0,0) and (0,1,0) give (1,1,0), normalized
							// below.
							if (i == 0 && !curve.isEnclosed) dirV = stackPoints[1].vPos - stackPoints[0].vPos;
							else if (i == stackPoints.Length - 1 && !curve.isEnclosed) dirV = stackPoints[stackPoints.Length - 1].vPos - stackPoints[stackPoints.Length - 2].vPos;
							else {
								StackPoint vertexBefore = stackPoints[(stackPoints.Length + i - 1) % stackPoints.Length];
								StackPoint vertexAfter = stackPoints[(i + 1) % stackPoints.Length];
								Vector3 dir1 = dividData.vPos - vertexBefore.vPos;
								Vector3 dir2 = vertexAfter.vPos - dividData.vPos;
								dir1.Normalize();
								dir2.Normalize();
								dirV = dir1 + dir2;
							}
						} else {
							// Smooth curves without a reported direction use the forward chord,
							// wrapping on closed curves.
							if (curve.isEnclosed) {
								dirV = stackPoints[(i + 1) % stackPoints.Length].vPos - dividData.vPos;
							} else if (i < stackPoints.Length - 1) {
								dirV = stackPoints[(i + 1) % stackPoints.Length].vPos - dividData.vPos;
							} else {
								StackPoint lastDivid = stackPoints[i - 1];
								dirV = dividData.vPos - lastDivid.vPos;
							}
						}
						dirV = My3DUtil.NormalizeVector3(dirV);
					}
					
					// Minimal rotation turning the carried frame's X row onto the sample
					// direction, so the frame rolls as little as possible between samples.
					if (dirV != Vector3.Zero) {
						Vector3 nNow = new Vector3(targetMatrix.M11, targetMatrix.M12, targetMatrix.M13);
						
						Vector3 dirTarget = dirV;
						
						Vector3 dirNow = nNow;
						float angleDirection = My3DUtil.GetAngleBetweenTwoVectors(dirNow, dirTarget);	
						Vector3 axis2;
						// Near-opposite directions, within snapRangeAngleRadian of π, give an
						// unreliable cross product, so the axis comes from the carried X row and
						// the step just travelled.
						if (Vector3.Dot(dirTarget, dirNow) < 0 && Math.Abs(angleDirection - 3.14159f) < My3DUtil.snapRangeAngleRadian) {
							Vector3 normalSubject = new Vector3(targetMatrix.M41 - tantentSpaceMatrix.M41, targetMatrix.M42 - tantentSpaceMatrix.M42, targetMatrix.M43 - tantentSpaceMatrix.M43);									
							axis2 = My3DUtil.NormalizeVector3(Vector3.Cross(dirNow, normalSubject));
						} else {
							axis2 = My3DUtil.NormalizeVector3(Vector3.Cross(dirNow, dirTarget));
						}
						
						if (axis2 != Vector3.Zero) {
							// The axis moves into the frame's local space because the rotation is
							// applied on the left.
							axis2 = Vector3.TransformNormal(axis2, Matrix.Invert(targetMatrix));
							targetMatrix = Matrix.RotationAxis(axis2, angleDirection) * targetMatrix;
						}
					}
					// With reference frames, the first sample stores the offset between the
					// carried frame and the divider's frame in refMatrixOne.
					if (i == 0) {
						if (stackPoints[i].refMat != null) {
							refUpAxis = new ReferenceVector3(new Vector3(stackPoints[i].refMat.matrix.M21, stackPoints[i].refMat.matrix.M22, stackPoints[i].refMat.matrix.M23));
							refMatrixOne = new ReferenceMatrix(targetMatrix * Matrix.Invert(stackPoints[i].refMat.matrix));
						}
					} else if (refMatrixOne != null && stackPoints[i].refMat != null) {
						// A divider frame whose Y row points against the previous one is flipped,
						// negating Y and Z, a half turn about X, to keep continuity; the
						// ReferenceMatrix is changed in place.
						if (refUpAxis != null && Vector3.Dot(refUpAxis.v, new Vector3(stackPoints[i].refMat.matrix.M21, stackPoints[i].refMat.matrix.M22, stackPoints[i].refMat.matrix.M23)) < 0) {
							stackPoints[i].refMat.matrix.M21 = -stackPoints[i].refMat.matrix.M21;
							stackPoints[i].refMat.matrix.M22 = -stackPoints[i].refMat.matrix.M22;
							stackPoints[i].refMat.matrix.M23 = -stackPoints[i].refMat.matrix.M23;
							stackPoints[i].refMat.matrix.M31 = -stackPoints[i].refMat.matrix.M31;
							stackPoints[i].refMat.matrix.M32 = -stackPoints[i].refMat.matrix.M32;
							stackPoints[i].refMat.matrix.M33 = -stackPoints[i].refMat.matrix.M33;
						}
						refUpAxis = new ReferenceVector3(new Vector3(stackPoints[i].refMat.matrix.M21, stackPoints[i].refMat.matrix.M22, stackPoints[i].refMat.matrix.M23));
						// Later samples use the divider frame with the first-sample offset
						// reapplied; if its Z row opposes the carried frame's, Y and Z are flipped
						// again. Negating two rows keeps a proper rotation, so handedness is
						// preserved.
						Matrix matTest = refMatrixOne.matrix * stackPoints[i].refMat.matrix;
						SlimDX.Vector3 v1 = new Vector3(matTest.M31, matTest.M32, matTest.M33);
						SlimDX.Vector3 v2 = new Vector3(targetMatrix.M31, targetMatrix.M32, targetMatrix.M33);
						if (Vector3.Dot(v1, v2) < 0) {
							matTest.M21 = -matTest.M21;
							matTest.M22 = -matTest.M22;
							matTest.M23 = -matTest.M23;
							matTest.M31 = -matTest.M31;
							matTest.M32 = -matTest.M32;
							matTest.M33 = -matTest.M33;
						}
						targetMatrix = matTest;
					}					
					// The result is the frame carried to the next sample.
					tantentSpaceMatrix = targetMatrix;
					Matrix effectMatrix = Matrix.Identity;

					// Twist grows by 1/(n-2) of numTwist turns per step, n being the sample count,
					// with none at i = 0, so the last section, i = n-2, reaches numTwist × 2π.
					// Example: n = 10001 and numTwist = 2 give about 2π at section 5000 and 4π at
					// the last.
					float absAngle = (float)1 / (float)(stackPoints.Length - 2);
					if (i == 0) absAngle = 0;
					float xAngleRadians = angle + absAngle * numTwist * 2 * 3.14159F;
					angle = xAngleRadians;
					// Reverse subtracts from the total, so the twist runs from full at the first
					// section down to zero at the last.
					if (reverse) xAngleRadians = (numTwist) * 2 * 3.14159F - xAngleRadians;
					effectMatrix = Matrix.RotationX(xAngleRadians);
					
					Matrix matThickness = Matrix.Identity;
					Matrix matXOffset = Matrix.Identity;
					// Radius offset: the lookup curve is sampled at i/(n-2), from 0 at the first
					// section to 1 at the last, and the result pushes the section along the mesh's
					// Y/Z offset from the path start, expressed in section-0 space. An offset
					// shorter than ten VolumeScaleSnapRange gives no direction and no push.
					if (curveCharacterLookupRadius != null) {
						Vector3 directionTest = new Vector3(0f, matCombined.M42, matCombined.M43);
						if (directionTest.Length() < 10 * My3DUtil.VolumeScaleSnapRange) directionTest = Vector3.Zero;
						directionTest = My3DUtil.NormalizeVector3(directionTest);
						if (directionTest != Vector3.Zero) {
							float percentage2 = (float)i / (float)(stackPoints.Length - 2);
							if (!float.IsInfinity(percentage2) && !float.IsNaN(percentage2)) {
								matXOffset = Matrix.Translation(Vector3.TransformNormal(CurveLatheOp.GetXOffsetFromCurve(curveCharacterLookupRadius, percentage2, curve.TotalLength) * directionTest, Matrix.Invert(matCombined)));
							}
						}
					}
					// Applied in order: thickness and auto-orient in section space, radius offset,
					// matCombined into path-start space, then the twist about X; the carried frame
					// follows last.
					Matrix effectMatrix2 = matThickness * autoOrientMatrix * matXOffset * matCombined * effectMatrix;

					if (roundIndex == 0) {
						// Pass 0 records only where the section origin lands in world space.
						Vector3 pos = Vector3.TransformCoordinate(Vector3.Zero, effectMatrix2 * tantentSpaceMatrix);
						positions.Add(pos);
					} else {					
						Matrix effectMatrixTotal = Matrix.Identity;					
						if (i > -1 || i < sections.Length) {
							// Pass 1 hands the carried frame and the combined effect to the
							// section, which moves its vertices.
							sections[i].Transform(tantentSpaceMatrix, effectMatrixTotal * effectMatrix2, alignToX, alignToY, alignToZ);
						} else {
							if (AbstractGraphicWindow.DebugingStatic) throw new Exception();
						}
					}
				}
			}
			return true;
		}		

		/// <summary>
		/// Builds the binding on the axis curve. Needs at least one character, an axis with two or
		/// more points and one weighted vertex; otherwise sections and componentInfos are left
		/// unchanged. Sections are numSections straight steps along the axis direction; on a curved
		/// axis each also gets a frame carried along the curve. Every weighted vertex is stored in
		/// the frame of one section, and afterwards only section 0 keeps a matrix.
		/// </summary>
		private static void CreateModifySection_Static(ArrayList characters, CurveCharacter axisCurve, int numSections, ref Section[] sections, ref ArrayList componentInfos) {
			if (characters.Count > 0 && axisCurve != null) {				
				axisCurve.CreateCurvePointMatrixInfos(0);
				Curve curve1 = (Curve)axisCurve.curves[0];
				if (curve1.points.Count > 1) {			
					bool linear = false;
					// An open two-point axis with zero tangents on its single segment is straight;
					// such a linear axis binds vertices by their distance along it instead of by
					// nearest section.
					if (curve1.points.Count == 2 && !curve1.isEnclosed) {
						CubicPoint p00 = (CubicPoint)curve1.points[0];
						CubicPoint p01 = (CubicPoint)curve1.points[1];
						if (p00.outTangent == Vector3.Zero && p01.inTangent == Vector3.Zero) { 
							linear = true;
						}
					}
					// first and second are the positions for indices 0 and 1 of the axis; their
					// chord gives the base direction.
					Vector3 first = new SlimDX.Vector3();
					axisCurve.GetPointInfo(0, 0, out first);
					Vector3 second = new SlimDX.Vector3();
					axisCurve.GetPointInfo(0, 1, out second);
					Vector3 totalV = second - first;
					Vector3 dirV = totalV;

					dirV = My3DUtil.NormalizeVector3(dirV);
					if (dirV != Vector3.Zero) {
						// On a curved axis the total curve length replaces the chord length, so
						// the sections span the whole curve.
						if (!linear) {
							totalV = curve1.TotalLength * dirV;
						}
						// The section frame is built from the direction in view-definition space
						// and converted back, so how its Y and Z axes are chosen depends on the
						// present view; its origin is the first point.
						dirV = Vector3.TransformNormal(dirV, Matrix.Invert(AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
						SlimDX.Matrix offset = My3DUtil.BuildMatrixFromXAxis(dirV);
						offset = offset * AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix;
						offset.M41 = first.X;
						offset.M42 = first.Y;
						offset.M43 = first.Z;
						float minValue = Single.MaxValue;
						float maxValue = Single.MinValue;
						bool foundX = false;				
						// Scans the weighted vertices of enabled components, using the base mesh
						// when subdivided; foundX records whether any vertex has non-zero weight.
						foreach (object o in characters) {
							CharacterHolder cholder = (CharacterHolder)o;
							foreach(Component component2 in cholder.components) {
								if (!component2.Disabled) {
									Component component = (Component)component2;
									if (component.Subdivided) component = (Component)component.baseMeshComponent;
									
									Matrix matrixBase = component.frame.CombinedTransformationMatrix * Matrix.Invert(offset);
									foreach(Vertex v in component.ar_Vertexs) {
										if (GetVertexWeight(v) != 0) {
											Vector3 pos = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, matrixBase);
											if (minValue > pos.X) minValue = pos.X;
											if (maxValue < pos.X) maxValue = pos.X;
											foundX = true;
										}
									}
								}
							}
						}
						if (foundX) {
							// Section spacing. Example: axis length 200 with 10000 sections gives
							// 0.02; an infinite or NaN spacing leaves the binding unbuilt.
							float figureDistanceUnit = totalV.Length() / numSections;
							if (!float.IsInfinity(figureDistanceUnit) && !float.IsNaN(figureDistanceUnit)) {
								sections = new Section[numSections];
								componentInfos = new ArrayList();
								axisCurve.CreateCurvePointMatrixInfos(0);
								for (int i = 0; i < sections.Length; i ++) {
									// Section i sits i spacings along the frame's X axis from the
									// first point.
									Matrix matrix = Matrix.Translation(new Vector3(i * figureDistanceUnit, 0, 0)) * offset;								
									sections[i] = new Section(matrix);
								}
								// Curved axis: frames are carried along the divided axis as in
								// DoDeform_Static, always using the divider's reference frames,
								// and stored as each section's refMatrix.
								if (!linear) {					
									int numSectionsActual = numSections + 1;							
									Vector3[] dividPoints;
									float[] dividInCurve;
									ArrayList axisList;
									ArrayList axisList2;
									ArrayList axisInCurve;
									ArrayList axisTangentInCurveGT;
									ArrayList axisTangentInCurveDT;									
									bool linear3 = false;									
									CurveLatheOp.GetCurveDividPoints(1.0F, true, true, axisCurve, curve1, numSectionsActual, false, null, linear3, out dividPoints, out dividInCurve, out axisList, out axisList2, out axisTangentInCurveDT, out axisTangentInCurveGT, out axisInCurve);

									StackPoint[] stackPoints =new StackPoint[dividPoints.Length];
									for (int i = 0; i < stackPoints.Length; i ++) {
										stackPoints[i] = new StackPoint();
										stackPoints[i].vPos = dividPoints[i];
										stackPoints[i].vDir = (Vector3)axisList2[i];
										stackPoints[i].vTangentDT = (Vector3)axisTangentInCurveDT[i];
										stackPoints[i].posInCurve = dividInCurve[i];
										stackPoints[i].refMat = (ReferenceMatrix)axisInCurve[i];
									}
									dividPoints = null;
									dividInCurve = null;
									axisList2.Clear();

									// The carried frame starts as the straight section frame at
									// the first point.
									Matrix tantentSpaceMatrix = offset;											
									ReferenceMatrix refMatrixOne = null;
									ReferenceVector3 refUpAxis = null;
									for (int i = 0; i < stackPoints.Length - 1; i ++ ) {
										StackPoint stackPoint = stackPoints[i];
										Matrix targetMatrix = tantentSpaceMatrix;
										targetMatrix.M41 = stackPoint.vPos.X;
										targetMatrix.M42 = stackPoint.vPos.Y;
										targetMatrix.M43 = stackPoint.vPos.Z;
					
										Vector3 dirVPt = My3DUtil.NormalizeVector3(stackPoints[i].vDir); 
										dirVPt.Normalize();
										if (dirVPt == Vector3.Zero || axisCurve.lineList) {
											if (axisCurve.lineList) {
												if (i == 0 && !curve1.isEnclosed) dirVPt = stackPoints[1].vPos - stackPoints[0].vPos;
												else if (i == stackPoints.Length - 1 && !curve1.isEnclosed) dirVPt = stackPoints[stackPoints.Length - 1].vPos - stackPoints[stackPoints.Length - 2].vPos;
												else {
													StackPoint vertexBefore = stackPoints[(stackPoints.Length + i - 1) % stackPoints.Length];
													StackPoint vertexAfter = stackPoints[(i + 1) % stackPoints.Length];
													Vector3 dir1 = stackPoint.vPos - vertexBefore.vPos;
													Vector3 dir2 = vertexAfter.vPos - stackPoint.vPos;
													dir1.Normalize();
													dir2.Normalize();
													dirVPt = dir1 + dir2;
												}
											} else {
												if (curve1.isEnclosed) {
													dirVPt = stackPoints[(i + 1) % stackPoints.Length].vPos - stackPoint.vPos;
												} else if (i < stackPoints.Length - 1) {
													dirVPt = stackPoints[(i + 1) % stackPoints.Length].vPos - stackPoint.vPos;
												} else {
													StackPoint lastDivid = stackPoints[i - 1];
													dirVPt = stackPoint.vPos - lastDivid.vPos;
												}
											}
											dirVPt = My3DUtil.NormalizeVector3(dirVPt);
										}
					
										if (dirVPt != Vector3.Zero) {											
											Vector3 nNow = new Vector3(targetMatrix.M11, targetMatrix.M12, targetMatrix.M13);						
											Vector3 dirTarget = dirVPt;						
											Vector3 dirNow = nNow;
											float angleDirection = My3DUtil.GetAngleBetweenTwoVectors(dirNow, dirTarget);	
											Vector3 axis2;				
											if (Vector3.Dot(dirTarget, dirNow) < 0 && Math.Abs(angleDirection - 3.14159f) < My3DUtil.snapRangeAngleRadian) {
												Vector3 normalSubject = new Vector3(targetMatrix.M41 - tantentSpaceMatrix.M41, targetMatrix.M42 - tantentSpaceMatrix.M42, targetMatrix.M43 - tantentSpaceMatrix.M43);									
												axis2 = My3DUtil.NormalizeVector3(Vector3.Cross(dirNow, normalSubject));
											} else {
												axis2 = My3DUtil.NormalizeVector3(Vector3.Cross(dirNow, dirTarget));
											}								
											if (axis2 != Vector3.Zero) {
												axis2 = Vector3.TransformNormal(axis2, Matrix.Invert(targetMatrix));
												targetMatrix = Matrix.RotationAxis(axis2, angleDirection) * targetMatrix;
											}
										}
										if (i == 0) {
											if (stackPoints[i].refMat != null) {
												refUpAxis = new ReferenceVector3(new Vector3(stackPoints[i].refMat.matrix.M21, stackPoints[i].refMat.matrix.M22, stackPoints[i].refMat.matrix.M23));
												refMatrixOne = new ReferenceMatrix(targetMatrix * Matrix.Invert(stackPoints[i].refMat.matrix));
											}
										} else if (refMatrixOne != null && stackPoints[i].refMat != null) {
											if (refUpAxis != null && Vector3.Dot(refUpAxis.v, new Vector3(stackPoints[i].refMat.matrix.M21, stackPoints[i].refMat.matrix.M22, stackPoints[i].refMat.matrix.M23)) < 0) {
												stackPoints[i].refMat.matrix.M21 = -stackPoints[i].refMat.matrix.M21;
												stackPoints[i].refMat.matrix.M22 = -stackPoints[i].refMat.matrix.M22;
												stackPoints[i].refMat.matrix.M23 = -stackPoints[i].refMat.matrix.M23;
												stackPoints[i].refMat.matrix.M31 = -stackPoints[i].refMat.matrix.M31;
												stackPoints[i].refMat.matrix.M32 = -stackPoints[i].refMat.matrix.M32;
												stackPoints[i].refMat.matrix.M33 = -stackPoints[i].refMat.matrix.M33;
											}
											refUpAxis = new ReferenceVector3(new Vector3(stackPoints[i].refMat.matrix.M21, stackPoints[i].refMat.matrix.M22, stackPoints[i].refMat.matrix.M23));
											Matrix matTest = refMatrixOne.matrix * stackPoints[i].refMat.matrix;
											SlimDX.Vector3 v1 = new Vector3(matTest.M31, matTest.M32, matTest.M33);
											SlimDX.Vector3 v2 = new Vector3(targetMatrix.M31, targetMatrix.M32, targetMatrix.M33);
											if (Vector3.Dot(v1, v2) < 0) {
												matTest.M21 = -matTest.M21;
												matTest.M22 = -matTest.M22;
												matTest.M23 = -matTest.M23;
												matTest.M31 = -matTest.M31;
												matTest.M32 = -matTest.M32;
												matTest.M33 = -matTest.M33;
											}
											targetMatrix = matTest;
										}					
										// Only sections reached by the loop get a refMatrix; any
										// others keep their straight build matrix for binding.
										sections[i].refMatrix = new ReferenceMatrix(targetMatrix);
										tantentSpaceMatrix = targetMatrix;
									}
								}
								// Linear axis: the section index is the vertex's X in the section
								// frame divided by the spacing, truncated and clamped. Example
								// with spacing 0.02: x = 3.5 gives 175, x = -1 gives 0, and x =
								// 250 gives 12500, clamped to the last section.
								if (linear) {
									foreach (object o in characters) {
										CharacterHolder cholder = (CharacterHolder)o;
										foreach(Component component in cholder.components) {
											if (!component.Disabled) {
												Component component2 = component;
												if (component2.Subdivided) component2 = (Component)component2.baseMeshComponent;
												Matrix matrixBase = component2.frame.CombinedTransformationMatrix * Matrix.Invert(offset);
												ArrayList vertices = new ArrayList();
												ArrayList offsetPositions = new ArrayList();
												ArrayList worldPositions = new ArrayList();
												ArrayList weights = new ArrayList();
												ArrayList sectionIndices = new ArrayList();
												foreach(Vertex v in component2.ar_Vertexs) {
													if (GetVertexWeight(v) != 0) {
														Vector3 pos = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, matrixBase);
														int indexSection;
														float sectionIndex = Math.Max(0, pos.X) / figureDistanceUnit;															
														if (float.IsInfinity(sectionIndex) || float.IsInfinity(sectionIndex)) {
															indexSection = sections.Length - 1;
														} else {
															if (sectionIndex < sections.Length) {
																indexSection = (int)sectionIndex;
																if (indexSection > sections.Length - 1) indexSection = sections.Length - 1;
															} else {
																indexSection = sections.Length - 1;
															}
														}
														vertices.Add(v);
														worldPositions.Add(Vector3.TransformCoordinate(component2.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, component2.frame.CombinedTransformationMatrix));
														// Offset position: the vertex's world position
														// expressed in its section's frame, later carried by
														// that section's new frame.
														offsetPositions.Add(Vector3.TransformCoordinate(component2.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, component2.frame.CombinedTransformationMatrix * Matrix.Invert(sections[indexSection].refMatrix != null ? sections[indexSection].refMatrix.matrix : sections[indexSection].matrix.matrix)));
														weights.Add(GetVertexWeight(v));
														sectionIndices.Add(indexSection);
													}
												}
												// Components without any weighted vertex get no
												// ComponentInfo.
												if (vertices.Count > 0)
													componentInfos.Add(new ComponentInfo(component2, vertices, worldPositions, offsetPositions, weights, sectionIndices));
											}
										}
									}
								} else {
									// Curved axis: each weighted vertex goes to the section whose
									// origin is nearest in world space, comparing against every
									// section.
									foreach (object o in characters) {
										CharacterHolder cholder = (CharacterHolder)o;
										foreach(Component component in cholder.components) {
											if (!component.Disabled) {
												Component component2 = component;
												if (component2.Subdivided) component2 = (Component)component2.baseMeshComponent;

												ArrayList vertices = new ArrayList();
												ArrayList offsetPositions = new ArrayList();
												ArrayList worldPositions = new ArrayList();
												ArrayList weights = new ArrayList();
												ArrayList sectionIndices = new ArrayList();
												foreach(Vertex v in component2.ar_Vertexs) {
													if (GetVertexWeight(v) != 0) {
														Vector3 pos = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, component2.frame.CombinedTransformationMatrix);
														float dist = float.MaxValue;
														int sectionIndex = -1;
														for (int i = 0; i < sections.Length; i ++) {
															Vector3 posSection = new SlimDX.Vector3(sections[i].matrix.matrix.M41, sections[i].matrix.matrix.M42, sections[i].matrix.matrix.M43);
															if (sections[i].refMatrix != null) {
																posSection = new SlimDX.Vector3(sections[i].refMatrix.matrix.M41, sections[i].refMatrix.matrix.M42, sections[i].refMatrix.matrix.M43);
															}
															float distTest = (pos - posSection).Length();
															if (distTest < dist) {
																dist = distTest;
																sectionIndex = i;
															}
														}
														if (sectionIndex > -1) {
															vertices.Add(v);
															worldPositions.Add(Vector3.TransformCoordinate(component2.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, component2.frame.CombinedTransformationMatrix));
															offsetPositions.Add(Vector3.TransformCoordinate(component2.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, component2.frame.CombinedTransformationMatrix * Matrix.Invert(sections[sectionIndex].refMatrix != null ? sections[sectionIndex].refMatrix.matrix : sections[sectionIndex].matrix.matrix)));
															weights.Add(GetVertexWeight(v));
															sectionIndices.Add(sectionIndex);
														}
													}
												}
												if (vertices.Count > 0)
													componentInfos.Add(new ComponentInfo(component2, vertices, worldPositions, offsetPositions, weights, sectionIndices));
											}
										}
									}
								}
								// Copies each binding into its section's vertex holders; the
								// binding frames are then dropped, leaving only section 0's
								// matrix, which DoDeform_Static reads.
								foreach (object o in componentInfos)
								{
									((ComponentInfo)o).TransferDataToSection(sections);
								}
								for (int i = 0; i < sections.Length; i ++) {
									sections[i].refMatrix = null;
									if (i != 0) sections[i].matrix = null;
								}
							}
						}
					}
				}
			}					
		}
		/// <summary>
		/// Body and component modes move whole meshes, hidden vertices included, with weight 1;
		/// otherwise hidden vertices get 0 and the rest their stored weight. A weight of 0 leaves a
		/// vertex unbound.
		/// </summary>
		private static float GetVertexWeight(Vertex vertex) {
			if (((Component)vertex.component).modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.body || ((Component)vertex.component).modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.component) 
				return 1;
			else if (BaseVertex.IsHidden(vertex))
				return 0;
			else 
				return vertex.weight; 
		}

		/// <summary>
		/// Writes originals back, clears the modified flag and drops the binding and smooth-group
		/// records, so the next DeformObject rebinds. Does nothing while the edit boxes are
		/// switching characters.
		/// </summary>
		private void Restore() {
			if (changingCharacterSelection) return;
			Cursor cur = modelDesigner.mainForm.Cursor;
			modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			this.RestoreCharactersToOriginal();
			modified = false;
			DisposeComponentInfos();
			modelDesigner.mainForm.Cursor = cur;
		}
		/// <summary>
		/// Acts only when a deformation was actually written; vertexPositonsOriginal lines up by
		/// index with vertices2. Custom-normal flags are reapplied only when their count still
		/// equals the component's vertex count. sections is set to null in every case.
		/// </summary>
		private void RestoreCharactersToOriginal() {
			if (this.sections != null && this.componentInfos != null && this.modified) {
				foreach (ComponentInfo componentInfo in this.componentInfos) {		
					for (int i = 0; i < componentInfo.vertices2.Count; i ++) {
						Vertex v = (Vertex)componentInfo.vertices2[i];
						v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)componentInfo.vertexPositonsOriginal[i];						
					}
					componentInfo.component.UpdateMesh();
					if (componentInfo.vertexNormalsCustomizedFlags != null && componentInfo.vertexNormalsCustomizedFlags.Count == componentInfo.component.ar_Vertexs.Length) {
						for (int i = 0; i < componentInfo.component.ar_Vertexs.Length; i ++) {
							componentInfo.component.ar_Vertexs[i].normalCustomized = (bool)componentInfo.vertexNormalsCustomizedFlags[i];
						}
					}
					// Original normals are reapplied after the positions are written and the mesh
					// updated.
					componentInfo.component.ApplyNormals(componentInfo.normalsOriginal);
					componentInfo.component.changeFlags.transformed = true; 
					if (componentInfo.component.subdivisionComponent != null) {						
						Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(componentInfo.component, componentInfo.vertices2, true);
					}
				}
				// Profile data is recomputed once per distinct character after restoring.
				ArrayList characters = new ArrayList();
				foreach (ComponentInfo componentInfo in this.componentInfos) {
					if (!characters.Contains(componentInfo.component.characterHolder)) characters.Add(componentInfo.component.characterHolder);
				}
				foreach (object o in characters) {
					CharacterHolder ch = (CharacterHolder)o;
					ch.ComputeProfileData();
				}
			}
			this.sections = null;
		}

        /// <summary>
        /// Accepts units whose path character is set and whose every ComponentInfo still has a
        /// component and at least one vertex; the name fields are cleared first. Accepted units get
        /// their symmetric lists built and their vertices placed in their own sections.
        /// </summary>
        public void AddDeformUnits(ArrayList units)
        {
            foreach (DeformUnit unit in units)
            {
                unit.chPathName = null;
                bool bol = unit.chPath != null;
                if (bol)
                {
                    foreach (ComponentInfo ci in unit.componentInfos)
                    {
                        ci.characterName = null;
                        ci.componentName = null;
                        ci.vertexIndices = null;
                        if (ci.component == null || ci.vertices == null || ci.vertices.Count == 0) bol = false;
                    }
                }
                if (bol)
                {
                    foreach (ComponentInfo ci in unit.componentInfos)
                    {
                        ci.Initialize();
                        ci.TransferDataToSection(unit.sections);
                    }
                    deformUnits.Add(unit);
                }
            }
        }
        /// <summary>
        /// A stored binding of meshes to a curve that is replayed whenever that curve changes,
        /// without twist or lookup curves and with the start aligned to the path.
        /// </summary>
        public class DeformUnit
        {
            private ModelDesigner modelDesigner;
            public CharacterHolder chPath;
            public string chPathName;
            public bool reverse;
            public Section[] sections;
            public ArrayList workOnCharacters = new ArrayList();
            public ArrayList componentInfos;
            public ArrayList workOnCharacterNames;

            public DeformUnit(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
            }
            public DeformUnit(
                ModelDesigner modelDesigner,
                CharacterHolder chPath,
                bool reverse,
                Section[] sections,
                ArrayList componentInfos
                )
            {
                this.modelDesigner = modelDesigner;
                this.chPath = chPath;
                this.reverse = reverse;
                this.sections = sections;
                this.componentInfos = componentInfos;
                Refresh();
            }
            /// <summary>
            /// Recomputes the distinct characters touched by the component infos.
            /// </summary>
            public void Refresh()
            {
                workOnCharacters.Clear();
                foreach (ComponentInfo componentInfo in this.componentInfos)
                {
                    if (!workOnCharacters.Contains(componentInfo.component.characterHolder)) workOnCharacters.Add(componentInfo.component.characterHolder);
                }
            }
            public void OnCurveModified(ArrayList curveCharacters)
            {
                if (curveCharacters != null)
                {
                    if (curveCharacters.Contains(chPath))
                    {
                        DoDeform();
                    }
                }
            }
            /// <summary>
            /// Replays the deformation with fixed options: tangent frames on, start aligned, no
            /// twist, auto-orient or axis alignment. Then, for characters still alive, refreshes
            /// symmetry, meshes and normals as DeformObject does, skipping vertices no longer in
            /// their component.
            /// </summary>
            private void DoDeform()
            {
                this.Refresh();
                DoDeform_Static(
                    this.chPath, null, null, null, null, null,
                    reverse,
                    sections.Length, 1, true, false, false, false, true, false, 0, false, false, false, false,
                    this.sections
                    );
                ArrayList newCharacterHolders = new ArrayList();
                foreach (CharacterHolder ch in this.workOnCharacters)
                {
                    // Only characters that have not been disposed are marked and have their
                    // profiles recomputed.
                    if (ch.disposed == false) newCharacterHolders.Add(ch);
                }
                foreach (object o in newCharacterHolders)
                {
                    CharacterHolder ch = (CharacterHolder)o;
                    ch.changeFlags.transformed = true;
                }
                foreach (ComponentInfo componentInfo in this.componentInfos)
                {
                    if (componentInfo.component.characterHolder != null && componentInfo.component.characterHolder.disposed == false)
                    {
                        if (modelDesigner.IsSymmetryFlagOn && componentInfo.component.symmetryAxis > -1)
                        {
                            if (componentInfo.vertsN.Count > componentInfo.vertsP.Count)
                            {
                                foreach (Vertex v in componentInfo.vertsN)
                                {
                                    if (BaseVertex.ContainedInComponent(v)) Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                }
                                foreach (Vertex v in componentInfo.vertsP)
                                {
                                    if (BaseVertex.ContainedInComponent(v)) Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                }
                            }
                            else
                            {
                                foreach (Vertex v in componentInfo.vertsP)
                                {
                                    if (BaseVertex.ContainedInComponent(v)) Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                }
                                foreach (Vertex v in componentInfo.vertsN)
                                {
                                    if (BaseVertex.ContainedInComponent(v)) Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                }
                            }
                        }
                        // If any vertex has left its component, a filtered copy of the list is
                        // used for the updates.
                        ArrayList originalList = componentInfo.vertices2;
                        bool flag = false;
                        foreach (Vertex v in originalList)
                        {
                            if (!BaseVertex.ContainedInComponent(v))
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (flag)
                        {
                            ArrayList list = new ArrayList();
                            foreach (Vertex v in originalList)
                            {
                                if (BaseVertex.ContainedInComponent(v)) list.Add(v);
                            }
                            originalList = list;
                        }
                        if (componentInfo.component.subdivisionComponent != null)
                        {
                            Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(componentInfo.component, originalList, modelDesigner.IsSymmetryFlagOn);
                        }
                        else
                        {
                            componentInfo.component.changeFlags.transformed = true;
                            componentInfo.component.UpdateMeshVerticesPositions(originalList);
                            componentInfo.component.UpdateNormals(originalList);
                            ((MeshContainerDerived)((FrameDerived)componentInfo.component.frame).MeshContainer).UpdateOnDesignMode(componentInfo.component.frame, false);
                        }
                        if (componentInfo.component.normalsModifiedBeforeOperation)
                        {
                            foreach (Vertex v in originalList)
                            {
                                if (v.vertexSmoothGroupInfoRecord != null)
                                {
                                    BaseVertex.SetSurroundingVerticesNormalModifyFlags(v);
                                }
                            }
                            BaseComponent.ApplyVertexSmoothGroupInfoRecord(componentInfo.component, false);
                        }
                    }
                }
                foreach (CharacterHolder ch in newCharacterHolders)
                {
                    ch.ComputeProfileData();
                }
                modelDesigner.graphicWindow.UpdateAllViews();
            }

			/// <summary>
			/// Shares the path character and sections with this unit and copies each ComponentInfo,
			/// dropping removed vertices. Returns null when the path is disposed or no component
			/// survives. The copies leave vertices2 and the symmetry lists empty until Initialize
			/// runs.
			/// </summary>
			public DeformUnit Copy() {
                if (this.chPath.disposed) return null;
                DeformUnit unit = new DeformUnit(this.modelDesigner);
                unit.chPath = this.chPath;
                unit.sections = this.sections;
                unit.componentInfos = new ArrayList();
                foreach (object o in this.componentInfos)
                {
                    ComponentInfo ci = ((ComponentInfo)o).Copy();
                    if (ci != null) unit.componentInfos.Add(ci);
                }
                if (unit.componentInfos.Count == 0) return null;
                unit.Refresh();
                return unit;
            }

		}
        /// <summary>
        /// Binds all selected editable meshes to the given curve, which serves as both axis and
        /// path, and replaces any unit for the same curve. Later edits to the curve move those
        /// meshes through OnCurveModified. Nothing is added for mesh characters, curves under two
        /// points, or when no weighted vertex is found.
        /// </summary>
        public void CreateDeformUnit(CharacterHolder chPath)
        {
            if (!chPath.isMeshObject)
            {
                CurveCharacter curveCharacter = (CurveCharacter)chPath.character;
                if (((Curve)curveCharacter.curves[0]).points.Count > 1)
                {
                    CharacterHolder clonedChPath = chPath.Clone();
                    Section[] sections = null;
                    ArrayList componentInfos = null;
                    CreateModifySection_Static(modelDesigner.AllSelectedEditableMeshCharacters, curveCharacter, numSections, ref sections, ref componentInfos);
                    if (sections != null && sections.Length != 0)
                    {
                        ArrayList list = new ArrayList();
                        foreach (DeformUnit du in deformUnits)
                        {
                            if (du.chPath == chPath) list.Add(du);
                        }
                        foreach (DeformUnit du in list)
                        {
                            deformUnits.Remove(du);
                        }
                        deformUnits.Add(new DeformUnit(
                            modelDesigner,
                            chPath,
                            this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl_Twist.cbxReverse.Checked,
                            sections,
                            componentInfos
                            ));
                    }
                    clonedChPath.Dispose();
                }
            }
        }
        /// <summary>
        /// Removes every unit bound to the given curve.
        /// </summary>
        public void RemoveDeformUnit(CharacterHolder chPath)
        {
            ArrayList list = new ArrayList();
            foreach (DeformUnit du in deformUnits)
            {
                if (du.chPath == chPath) list.Add(du);
            }
            foreach (DeformUnit du in list)
            {
                deformUnits.Remove(du);
            }
        }
        /// <summary>
        /// Returns copies of the units that still have a live path and surviving vertices.
        /// </summary>
        public ArrayList CopyDeformUnits()
        {
            ArrayList list = new ArrayList();
            foreach (DeformUnit unit in deformUnits)
            {
                if (unit.Copy() != null) list.Add(unit.Copy());
            }
            return list;
        }

        /// <summary>
        /// One slice of the axis: its build frame, a frame carried along the curve during binding,
        /// and its bound vertices grouped by component.
        /// </summary>
        public class Section
        {
            /// <summary>
            /// Build frame; after binding only section 0 keeps it.
            /// </summary>
            public ReferenceMatrix matrix;
            /// <summary>
            /// Frame carried along a curved axis during binding; cleared once the vertices are
            /// stored.
            /// </summary>
            public ReferenceMatrix refMatrix = null;
            private ArrayList componentUnits;

            public Section()
            {
            }
            public Section(Matrix matrix)
            {
                this.matrix = new ReferenceMatrix(matrix);
            }

            /// <summary>
            /// True when no vertex was ever bound to this section.
            /// </summary>
            public bool isEmpty { get { return this.componentUnits == null; } }


            /// <summary>
            /// Adds a vertex with precomputed positions, creating the component's group on first
            /// use; groups are found by a linear search.
            /// </summary>
            public void AddVertex(Component component, Vertex vertex, Vector3 worldPos, Vector3 pos, float weight)
            {
                if (componentUnits == null) componentUnits = new ArrayList();
                ComponentUnit cu = null;
                foreach (ComponentUnit cu2 in componentUnits)
                {
                    if (cu2.component == component)
                    {
                        cu = cu2;
                        break;
                    }
                }
                if (cu == null)
                {
                    cu = new ComponentUnit(component);
                    componentUnits.Add(cu);
                }
                cu.AddVertex(vertex, worldPos, pos, weight);
            }
            /// <summary>
            /// Adds a vertex and computes its local position from the section's current frame,
            /// preferring refMatrix.
            /// </summary>
            public void AddVertex(Component component, Vertex vertex)
            {
                if (componentUnits == null) componentUnits = new ArrayList();
                ComponentUnit cu = null;
                foreach (ComponentUnit cu2 in componentUnits)
                {
                    if (cu2.component == component)
                    {
                        cu = cu2;
                        break;
                    }
                }
                if (cu == null)
                {
                    cu = new ComponentUnit(component);
                    componentUnits.Add(cu);
                }
                cu.AddVertex(vertex, component.frame.CombinedTransformationMatrix * Matrix.Invert(refMatrix != null ? refMatrix.matrix : matrix.matrix));
            }

            /// <summary>
            /// Moves every bound vertex by this section's new frame.
            /// </summary>
            public void Transform(Matrix targetMatrix, Matrix mediaMatrix, bool alignToX, bool alignToY, bool alignToZ)
            {
                if (componentUnits != null)
                {
                    foreach (object o in componentUnits)
                    {
                        ComponentUnit cu = (ComponentUnit)o;
                        cu.Transform(targetMatrix, mediaMatrix, alignToX, alignToY, alignToZ);
                    }
                }
            }

            /// <summary>
            /// Vertices of one component bound to a section.
            /// </summary>
            private class ComponentUnit
            {
                public Component component;
                private ArrayList vertexHolders = new ArrayList();
                public ComponentUnit(Component component)
                {
                    this.component = component;
                }
                public void AddVertex(Vertex vertex, Vector3 worldPos, Vector3 pos, float weight)
                {
                    vertexHolders.Add(new VertexHolder(vertex, worldPos, pos, weight));
                }
                public void AddVertex(Vertex vertex, Matrix matrix)
                {
                    vertexHolders.Add(new VertexHolder(vertex, matrix));
                }

                /// <summary>
                /// One bound vertex: local position in the section frame, original world position
                /// and weight.
                /// </summary>
                private class VertexHolder
                {
                    public Vertex vertex;
                    public float weight;
                    public Vector3 position;
                    public Vector3 worldPosition;
                    public VertexHolder(Vertex vertex, Vector3 worldPos, Vector3 pos, float weight)
                    {
                        this.vertex = vertex;
                        this.weight = weight;
                        this.position = pos;
                        this.worldPosition = worldPos;
                    }
                    public VertexHolder(Vertex vertex, Matrix matrix)
                    {
                        this.vertex = vertex;
                        this.weight = GetVertexWeight(vertex);
                        position = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, matrix);
                        worldPosition = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, this.vertex.component.frame.CombinedTransformationMatrix);
                    }
                }

                /// <summary>
                /// New position = local position through mediaMatrix then targetMatrix, optionally
                /// turned so one local axis matches the world axis, blended with the original by
                /// weight, then brought into component space. Components and vertices no longer in
                /// the scene are skipped.
                /// </summary>
                public void Transform(Matrix targetMatrix, Matrix mediaMatrix, bool alignToX, bool alignToY, bool alignToZ)
                {
                    if (component.characterHolder == null || component.characterHolder.disposed) return;

                    if (!component.ContainsInCharacterHolder) return;

                    Matrix matrix = mediaMatrix * targetMatrix;
                    // Alignment turns the chosen transformed axis onto the world axis by the
                    // smallest rotation; the axis is moved into local space because the rotation
                    // is applied on the left.
                    if (alignToX || alignToY || alignToZ) {
						SlimDX.Vector3 vecX = My3DUtil.NormalizeVector3(SlimDX.Vector3.TransformNormal(new SlimDX.Vector3(1, 0, 0), matrix));
						SlimDX.Vector3 vecY = My3DUtil.NormalizeVector3(SlimDX.Vector3.TransformNormal(new SlimDX.Vector3(0, 1, 0), matrix));
						SlimDX.Vector3 vecZ = My3DUtil.NormalizeVector3(SlimDX.Vector3.TransformNormal(new SlimDX.Vector3(0, 0, 1), matrix));
						SlimDX.Vector3 axis = new SlimDX.Vector3(1, 0, 0);
                        float radians = 0;
                        if (alignToX) {
                            axis = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(vecX, new SlimDX.Vector3(1, 0, 0)));
                            if (axis != Vector3.Zero) {
                                radians = My3DUtil.GetAngleBetweenTwoVectors(vecX, new SlimDX.Vector3(1, 0, 0));
                            }
                        } else if (alignToY) {
                            axis = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(vecY, new SlimDX.Vector3(0, 1, 0)));
                            if (axis != Vector3.Zero) {
                                radians = My3DUtil.GetAngleBetweenTwoVectors(vecY, new SlimDX.Vector3(0, 1, 0));
                            }
                        } else if (alignToZ) {
                            axis = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(vecZ, new SlimDX.Vector3(0, 0, 1)));
                            if (axis != Vector3.Zero) {
                                radians = My3DUtil.GetAngleBetweenTwoVectors(vecZ, new SlimDX.Vector3(0, 0, 1));
                            }
                        }
                        axis = Vector3.TransformNormal(axis, Matrix.Invert(matrix));
                        matrix = Matrix.RotationAxis(axis, radians) * matrix;
                    }
                    Matrix componentMartix = Matrix.Invert(component.frame.CombinedTransformationMatrix);
                    foreach (VertexHolder vh in vertexHolders) 
					{
                        if (BaseVertex.ContainedInComponent(vh.vertex)) {
                            Vector3 targetPos = Vector3.TransformCoordinate(vh.position, matrix);
                            // Example: weight 0.25 puts the vertex a quarter of the way from its
                            // original world position to the target.
                            Vector3 offsetedPos = vh.weight * targetPos + (1 - vh.weight) * vh.worldPosition;

                            offsetedPos = Vector3.TransformCoordinate(offsetedPos, componentMartix);

                            // Non-finite coordinates become 0 and large ones are clamped to
                            // ±Util.maxPosValue before writing.
                            if (float.IsInfinity(offsetedPos.X) || float.IsNaN(offsetedPos.X))
                            {
                                offsetedPos.X = 0;
                            }
                            if (float.IsInfinity(offsetedPos.Y) || float.IsNaN(offsetedPos.Y))
                            {
                                offsetedPos.Y = 0;
                            }
                            if (float.IsInfinity(offsetedPos.Z) || float.IsNaN(offsetedPos.Z))
                            {
                                offsetedPos.Z = 0;
                            }
                            if (Math.Abs(offsetedPos.X) > Util.maxPosValue)
                            {
                                offsetedPos.X = Math.Sign(offsetedPos.X) * Util.maxPosValue;
                            }
                            if (Math.Abs(offsetedPos.Y) > Util.maxPosValue)
                            {
                                offsetedPos.Y = Math.Sign(offsetedPos.Y) * Util.maxPosValue;
                            }
                            if (Math.Abs(offsetedPos.Z) > Util.maxPosValue)
                            {
                                offsetedPos.Z = Math.Sign(offsetedPos.Z) * Util.maxPosValue;
                            }
                            vh.vertex.component.ar_VertexGeometryInfos[vh.vertex.vertexIndexInArray].vPos_XXX = offsetedPos;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binding of one component: vertices with parallel arrays of world position, offset
        /// position, weight and section index; vertices2 adds symmetric partners; vertsP and vertsN
        /// split bound vertices by symmetry side; the rest are originals for restore and undo.
        /// </summary>
        public class ComponentInfo
        {
            public Component component;
            public string characterName;
            public string componentName;
            public int[] vertexIndices;
            public ArrayList vertices = new ArrayList();
            public ArrayList vertices2 = new ArrayList();
            public ArrayList normalsOriginal;
            public ArrayList vertexNormalsCustomizedFlags;
            public bool normalsModified;
            public ArrayList vertexPositonsOriginal = new ArrayList();
            public Vector3[] arWorldPosition;
            public Vector3[] arOffsetPosition;
            public float[] arWeight;
            public int[] arSectionIndex;
            public ArrayList vertsP = new ArrayList();
            public ArrayList vertsN = new ArrayList();

            public ComponentInfo()
            {
            }
            /// <summary>
            /// Copies the parallel lists into typed arrays; all must be indexed alike with
            /// vertices.
            /// </summary>
            public ComponentInfo(Component component, ArrayList vertices, ArrayList arWorldPosition, ArrayList arOffsetPosition, ArrayList arWeight, ArrayList arSectionIndex)
            {
                this.component = component;
                this.arWorldPosition = new Vector3[arWorldPosition.Count];
                for (int i = 0; i < this.arWorldPosition.Length; i ++) {
                    this.arWorldPosition[i] = (Vector3)arWorldPosition[i];
                }
                this.arOffsetPosition= new Vector3[arOffsetPosition.Count];
                for (int i = 0; i < this.arOffsetPosition.Length; i ++) {
                    this.arOffsetPosition[i] = (Vector3)arOffsetPosition[i];
                }
                this.arWeight = new float[arWeight.Count];
                for (int i = 0; i < this.arWeight.Length; i ++) {
                    this.arWeight[i] = (float)arWeight[i];
                }
                this.arSectionIndex = new int[arSectionIndex.Count];
                for (int i = 0; i < this.arSectionIndex.Length; i ++) {
                    this.arSectionIndex[i] = (int)arSectionIndex[i];
                }
                foreach(Vertex v in vertices) {
                    this.vertices.Add(v);
                }
                this.Initialize();
            }

            /// <summary>
            /// Appends to vertices2 and the side lists without clearing them. For symmetric
            /// components, vertices on the positive or negative side go to vertsP or vertsN, center
            /// and unpaired ones to neither, and each partner not already bound is added to
            /// vertices2 with its current position.
            /// </summary>
            public void Initialize()
            {
                foreach (Vertex v in this.vertices)
                {
                    this.vertices2.Add(v);
                }
                foreach (Vertex v in this.vertices)
                {
                    if (this.component.symmetryAxis > -1)
                    {
                        if (!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter) {
                            if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive) {
                                this.vertsP.Add(v);
                            } else {
                                this.vertsN.Add(v);
                            }
                        }
                        BaseVertex v2 = BaseVertex.GetSymmetricalVertex(v);
                        if (v2 != null && !this.vertices.Contains(v2))
                        {
                            this.vertices2.Add(v2);
                            this.vertexPositonsOriginal.Add(v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX);
                        }
                    }
                }
            }
            /// <summary>
            /// Returns a copy holding only vertices still in their component, with the parallel
            /// arrays filtered the same way; null when the component's character is gone or no
            /// vertex remains.
            /// </summary>
            public ComponentInfo Copy()
            {
                if ((this.component.characterHolder == null || this.component.characterHolder.disposed)) return null;
                if (!this.component.ContainsInCharacterHolder) return null;
                ComponentInfo ci = new ComponentInfo();
                ci.component = this.component;
                ci.vertices = new ArrayList();
                bool[] bols = new bool[this.vertices.Count];
                for (int i = 0; i < this.vertices.Count; i++)
                {
                    Vertex vertex = (Vertex)this.vertices[i];
                    bols[i] = BaseVertex.ContainedInComponent(vertex);
                    if (bols[i]) ci.vertices.Add(vertex);
                }
                if (ci.vertices.Count == 0) return null;
                ci.arWorldPosition = new Vector3[ci.vertices.Count];
                ci.arOffsetPosition = new Vector3[ci.vertices.Count];
                ci.arWeight = new float[ci.vertices.Count];
                ci.arSectionIndex = new int[ci.vertices.Count];
                int index = 0;
                for (int i = 0; i < this.vertices.Count; i++)
                {
                    if (bols[i])
                    {
                        ci.arWorldPosition[index] = this.arWorldPosition[i];
                        ci.arOffsetPosition[index] = this.arOffsetPosition[i];
                        ci.arWeight[index] = this.arWeight[i];
                        ci.arSectionIndex[index] = this.arSectionIndex[i];
                        index++;
                    }
                }
                return ci;
            }
            /// <summary>
            /// Captures the restore state: positions of vertices2 in order, the component's normals
            /// and normal-modified flag, and, when normals exist, each vertex's custom-normal flag.
            /// </summary>
            public void CreateRestoreInfo()
            {
                this.vertexPositonsOriginal = new ArrayList();
                foreach (Vertex v in vertices2)
                {
                    this.vertexPositonsOriginal.Add(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                }
                this.normalsOriginal = this.component.RetrieveNormals();
                this.normalsModified = this.component.normalsModified;
                if (normalsOriginal != null) {
                    vertexNormalsCustomizedFlags = new ArrayList();
                    foreach (Vertex v in this.component.ar_Vertexs)
                    {
                        this.vertexNormalsCustomizedFlags.Add(v.normalCustomized);
                    }
                }
            }
            /// <summary>
            /// Adds each bound vertex to the section named by its section index.
            /// </summary>
            public void TransferDataToSection(Section[] sections)
            {
                for (int i = 0; i < vertices.Count; i++)
                {
                    sections[this.arSectionIndex[i]].AddVertex(component, (Vertex)vertices[i], arWorldPosition[i], arOffsetPosition[i], arWeight[i]);
                }
            }
        }    
    }
}
