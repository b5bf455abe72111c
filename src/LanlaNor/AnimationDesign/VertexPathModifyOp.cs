/*
 * Bends mesh vertices along a spline. Vertices are first bound to numSections evenly spaced
 * cross-section frames laid along an axis curve, and each frame is then re-placed at the matching
 * sample of a path curve, shaped by optional radius, scale, move and twist lookup curves.
 * VertexPathModifyOp drives the interactive session: Begin picks the mesh characters, DeformObject
 * builds the Section array on first use through CreateModifySection_Static and then runs
 * DoDeform_Static, Restore writes back recorded positions, and Apply turns the result into an undo
 * record. ComponentInfo holds per-component bindings and restore data, Section and its nested
 * units move the vertices, and DeformUnit keeps a binding that is re-applied when its curve
 * changes. The seven combo boxes, the saved curve names and the changingCharacterSelection flag
 * are shared by most handlers, and sections must be null before a new axis binding can be built.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Modeling operation tied to the spline-modify checkbox and its settings panel. It owns the
	/// live binding (sections and componentInfos), the meshes it deforms (mainCharacter and
	/// workOnCharacters) and any stored DeformUnits.
	/// </summary>
	public class VertexPathModifyOp : BaseModelingOperation
	{
		/// <summary>
		/// Set by the E button so that ending the operation keeps the deformation and its binding
		/// instead of restoring them; Begin and CancelModifier clear it again.
		/// </summary>
		private bool isInExitMode = false;
		/// <summary>
		/// Character that was current when the operation began; focus returns to it when no curve
		/// is being edited, and its removal from the scene ends the operation.
		/// </summary>
		private CharacterHolder mainCharacter = null;
		/// <summary>
		/// Curve resolved from the axis combo box; its shape decides the section frames that
		/// vertices are bound to, so changing it needs a full rebind.
		/// </summary>
		private CharacterHolder axisCurveCharacter = null;
		/// <summary>
		/// Curve resolved from the path combo box; DeformObject only moves vertices while this is
		/// set.
		/// </summary>
		private CharacterHolder pathCurveCharacter = null;
		/// <summary>
		/// Curve highlighted under the mouse while a pick key is held; a left click in OnMouseDown
		/// assigns it to the matching combo box.
		/// </summary>
		private CharacterHolder underCurveCharacter = null;
		/// <summary>
		/// True only after DeformObject has actually moved vertices, so RestoreCharactersToOriginal
		/// writes positions back only when there is something to undo.
		/// </summary>
		private bool modified = false;
		/// <summary>
		/// Binding built from the axis curve, one Section per frame; null means the next
		/// DeformObject has to rebind before it can deform.
		/// </summary>
		private Section[] sections;
		/// <summary>
		/// One ComponentInfo per mesh component that has bound vertices, holding the original
		/// positions and normals used by Restore and by Apply.
		/// </summary>
		private ArrayList componentInfos;
		private ComboBox cmbxAxisCurve;
		private ComboBox cmbxPathCurve;
		private ComboBox cmbxRadiusCurve, cmbxScaleCurve, cmbxScaleCurveZ, cmbxMoveScaleCurve, cmbxTwistScaleCurve;
		/// <summary>
		/// Last chosen curve names, kept by SaveCurveNames so SetLookupCurveContents can reselect
		/// them after the combo boxes are rebuilt, including across sessions.
		/// </summary>
		private string axisCurveNameSave = null, pathCurveNameSave = null;
		private string radiusCurveNameSave = null, scaleCurveNameSave = null, scaleCurveZNameSave = null, moveScaleCurveNameSave = null, twistScaleCurveNameSave = null;
		/// <summary>
		/// Mesh characters deformed together: every selected editable mesh plus mainCharacter.
		/// </summary>
		private ArrayList workOnCharacters = new ArrayList();
		/// <summary>
		/// Raised while the edit checkboxes switch the current character, so the character and
		/// selection events this causes do not restore or re-deform the mesh.
		/// </summary>
		public  bool changingCharacterSelection = false;
		/// <summary>
		/// Number of cross-sections along the axis curve and the sample count requested along the
		/// path. A larger value bends more smoothly but costs more, since a curved axis binds each
		/// vertex by searching every section.
		/// </summary>
		private int numSections = 10000;
		/// <summary>
		/// Stored bindings that are re-deformed when their curve is modified; filled by
		/// CreateDeformUnit and AddDeformUnits, emptied by RemoveDeformUnit or the public
		/// ClearSetupInfo.
		/// </summary>
		private ArrayList deformUnits = new ArrayList();
		/// <summary>
		/// Alignment radio buttons; when one is set, each section frame is turned so its matching
		/// local axis points along that world axis before vertices are placed.
		/// </summary>
		private bool AlignToX { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.rdbX.Checked; } }
		private bool AlignToY { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.rdbY.Checked; } }
		private bool AlignToZ { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.rdbZ.Checked; } }
		/// <summary>
		/// Panel settings are read live on every deform, so changing a control and calling
		/// DeformObject is enough to see the new result.
		/// </summary>
		private bool UsingSplineTangentSpaceMatrix { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.UsingSplineTangentSpaceMatrix; } }
		private bool AutoOrient { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.AutoOrient; } }
		private bool AutoAlignStartPos { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.AutoAlignStartPos; } }

		/// <summary>
		/// Clears the vertex smooth-group records once for each distinct character touched by the
		/// binding (the records were taken in CreateModifySection), then drops componentInfos.
		/// Characters are collected first so none is cleared twice.
		/// </summary>
		private void DisposeComponentInfos()
		{
			if (this.componentInfos != null)
            {
				ArrayList characters = new ArrayList();
				foreach (VertexPathModifyOp.ComponentInfo ci in this.componentInfos)
                {
					if (!characters.Contains(ci.component.characterHolder))
                    {
						characters.Add(ci.component.characterHolder);
                    }
                }
				foreach (CharacterHolder ch in characters)
                {
					BaseComponent.ClearVertexSmoothGroupInfoRecord(ch.components);
                }
            }
			this.componentInfos = null;
		}

		/// <summary>
		/// Panel values read on each deform: full turns spread along the path, the fraction of the
		/// path used, and a roll offset converted from degrees to radians.
		/// </summary>
		private float numTwist { get { return (float)this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.nudNumTwist.Value; } }
		private float percentage { get { return (float)this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.nudPercentage.Value; } }
		private float angleOffset { get { return Geometry.DegreeToRadian(modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.RotationX_Offset); } }
		/// <summary>
		/// Lock and plane flags passed straight into the scale lookup of DoDeform_Static.
		/// </summary>
		private bool ScaleLockedY { get { return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.ScaleLockedY; } }
		private bool ScaleLockedZ { get { return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.ScaleLockedZ; } }
		private bool ScaleY_YZPlane { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.ScaleY_YZPlane; } }
		private bool ScaleZ_YZPlane { get { return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.ScaleZ_YZPlane; } }

		/// <summary>
		/// While any pick key (R, S, M, T, P or A) is held, clicks choose lookup curves in
		/// OnMouseDown, so normal item selection is locked.
		/// </summary>
		public override bool ItemSelectionOpLocked
		{
			get
			{
				if (this.modelDesigner.mainForm.Key_R_Down) return true;  //  Lock when Key_R_Down
				if (this.modelDesigner.mainForm.Key_S_Down) return true;  //  Lock when Key_S_Down
				if (this.modelDesigner.mainForm.Key_M_Down) return true;  //  Lock when Key_M_Down
				if (this.modelDesigner.mainForm.Key_T_Down) return true;  //  Lock when Key_T_Down
				if (this.modelDesigner.mainForm.Key_P_Down) return true;  //  Lock when Key_P_Down
				if (this.modelDesigner.mainForm.Key_A_Down) return true;  //  Lock when Key_A_Down
				return false;
			}
		}

		/// <summary>
		/// Transforms are allowed only while one of the seven curve-edit checkboxes is on, that is
		/// while a chosen curve rather than the bound mesh is being edited.
		/// </summary>
		public override bool ItemTransformOpLocked
		{
			get
			{
				if (this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius.Checked) return false;
				if (this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale.Checked) return false;
				if (this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ.Checked) return false;
				if (this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove.Checked) return false;
				if (this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist.Checked) return false;
				if (this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath.Checked) return false;
				if (this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis.Checked) return false;
				return true; // Lock when TransformOp active
			}
		}

		/// <summary>
		/// Letter keys act as curve pick modifiers during this operation, and shortcut keys stay
		/// disabled the whole time it is active.
		/// </summary>
		public override bool ShortCutKeyDisabled
		{
			get
			{
				return true; // Disable CutKeys when Spline modify operation
			}
		}

		/// <summary>
		/// Read by OnAppFormKeyDown so that Return pressed inside the settings tab does not commit
		/// the modification.
		/// </summary>
		public override bool TabControlFocused
		{
			get
			{
				// Return true if TabControl has focus.
				return this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.TabControlFocused;
			}
		}

		/// <summary>
		/// Matches ItemSelectionOpLocked: clearing is disabled while a pick key is held, otherwise
		/// the base rule applies.
		/// </summary>
		public override bool ItemClearActionDisabled
		{
			get
			{
				if (this.modelDesigner.mainForm.Key_R_Down || this.modelDesigner.mainForm.Key_S_Down || this.modelDesigner.mainForm.Key_M_Down || this.modelDesigner.mainForm.Key_T_Down || this.modelDesigner.mainForm.Key_P_Down || this.modelDesigner.mainForm.Key_A_Down)
					return true;
				return base.ItemClearActionDisabled;
			}
		}

		/// <summary>
		/// Hooks the operation to the settings panel once: caches the seven combo boxes and
		/// subscribes every change, reset and edit-checkbox handler. Events therefore arrive even
		/// while the operation is inactive; the checkbox handler checks active and the combo
		/// handlers check focus before doing work.
		/// </summary>
		public VertexPathModifyOp(ModelDesigner modelDesigner)
			: base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxSplineModify, modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl)
		{
			this.helpKeyString = "Topics\\Modeling\\Vertex Section\\Mesh Vertex\\Spline Modify.htm";
			this.gbxSettings = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.gbxMain;
			this.isNormalInterruptMethod = false;

			this.cmbxAxisCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxAxisCurve;
			this.cmbxPathCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxPathCurve;
			this.cmbxRadiusCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxRadiusCurve;
			this.cmbxScaleCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxScaleCurve;
			this.cmbxScaleCurveZ = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxScaleCurveZ;
			this.cmbxMoveScaleCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxMoveScaleCurve;
			this.cmbxTwistScaleCurve = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxTwistScaleCurve;

			// Axis and value changes only set a flag and request a redraw; the deform itself runs
			// in the next Update.
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.onConstraintAxisChanged += new VertexSplineModifyCtrl.OnConstraintAxisChanged(this.OnConstraintAxisChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.onInputValueChanged += new VertexSplineModifyCtrl.OnInputValueChanged(this.OnInputValueChanged);

			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxApplyClick += new VertexSplineModifyCtrl.BtnClick(this.cbxApply_Click);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.btnEClick += new VertexSplineModifyCtrl.BtnClick(this.btnE_Click);


			// Every curve combo box and reset button leads to a re-deform; all seven edit
			// checkboxes share one handler that tells them apart by sender.
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxAxisCurve.SelectedIndexChanged += new EventHandler(cmbxAxisCurve_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxPathCurve.SelectedIndexChanged += new EventHandler(cmbxPathCurve_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxRadiusCurve.SelectedIndexChanged += new EventHandler(cmbxRadiusCurve_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.btnResetRadiusLookupCurve.Click += new EventHandler(btnResetRadiusLookupCurve_Click);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxScaleCurve.SelectedIndexChanged += new EventHandler(cmbxScaleCurve_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.btnResetScaleLookupCurve.Click += new EventHandler(btnResetScaleLookupCurve_Click);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxScaleCurveZ.SelectedIndexChanged += new EventHandler(cmbxScaleCurveZ_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.btnResetScaleLookupCurveZ.Click += new EventHandler(btnResetScaleLookupCurveZ_Click);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxMoveScaleCurve.SelectedIndexChanged += new EventHandler(cmbxMoveScaleCurve_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.btnResetMoveScaleLookupCurve.Click += new EventHandler(btnResetMoveScaleLookupCurve_Click);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cmbxTwistScaleCurve.SelectedIndexChanged += new EventHandler(cmbxTwistScaleCurve_SelectedIndexChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.btnResetTwistScaleLookupCurve.Click += new EventHandler(btnResetTwistScaleLookupCurve_Click);

			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
		}

		/// <summary>
		/// Defers the deform to Update. No Restore is needed because the sections keep each
		/// vertex's original offset and world position, so a re-deform starts from the binding, not
		/// from the bent mesh.
		/// </summary>
		private void OnConstraintAxisChanged()
		{
			this.updatInWait = true;
			this.graphicWindow.UpdateAllViews();
		}

		private void OnInputValueChanged()
		{
			this.updatInWait = true;
			this.graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Deferred-deform request set by panel events and consumed once by Update.
		/// </summary>
		private bool updatInWait = false;
		/// <summary>
		/// Runs at most one pending deform per update, however many panel events arrived since the
		/// last one.
		/// </summary>
		public override void Update()
		{
			if (this.updatInWait)
			{
				this.updatInWait = false;
				this.DeformObject(true);
			}
			base.Update();
		}

		/// <summary>
		/// True when the character is one of the meshes being deformed.
		/// </summary>
		public bool ModelDesignerCharacterCurrentIsModifyObject(CharacterHolder characterIn)
		{
			return this.workOnCharacters.Contains(characterIn);
		}

		/// <summary>
		/// True when the character is the curve chosen in any of the seven combo boxes; the
		/// character-change handlers use this to avoid rebinding while the user edits one of those
		/// curves.
		/// </summary>
		public bool ModelDesignerCharacterCurrentIsModifyCurve(CharacterHolder characterIn)
		{
			if (characterIn != null)
			{
				CharacterHolder ch = GetCurveCharacter(this.cmbxRadiusCurve);
				if (ch != null && ch == characterIn) return true;
				ch = GetCurveCharacter(this.cmbxScaleCurve);
				if (ch != null && ch == characterIn) return true;
				ch = GetCurveCharacter(this.cmbxScaleCurveZ);
				if (ch != null && ch == characterIn) return true;
				ch = GetCurveCharacter(this.cmbxMoveScaleCurve);
				if (ch != null && ch == characterIn) return true;
				ch = GetCurveCharacter(this.cmbxTwistScaleCurve);
				if (ch != null && ch == characterIn) return true;
				ch = GetCurveCharacter(this.cmbxPathCurve);
				if (ch != null && ch == characterIn) return true;
				ch = GetCurveCharacter(this.cmbxAxisCurve);
				if (ch != null && ch == characterIn) return true;
			}
			return false;
		}

		/// <summary>
		/// Resolves a combo box's selected name to the first non-mesh character with that name, or
		/// null when nothing is selected or no curve with that name exists any more.
		/// </summary>
		private CharacterHolder GetCurveCharacter(ComboBox cmbx)
		{
			CharacterHolder result = null;
			if (cmbx.SelectedIndex != -1)
			{
				string name = (string)cmbx.Items[cmbx.SelectedIndex];
				foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
				{
					if (!ch.isMeshObject && ch.name == name)
					{
						result = ch;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Keeps the seven edit checkboxes in step with the combo boxes and the current character:
		/// a checked box whose combo has no curve is cleared, and an unchecked box whose curve has
		/// become current is checked. Each change fires cbxEditCurve_CheckedChanged, so this is
		/// skipped during a checkbox-driven character switch.
		/// </summary>
		private void UpdateCurveEditButtonStates()
		{
			if (this.changingCharacterSelection)
				return;

			ComboBox cmbx;
			CheckBox cbx;
			CharacterHolder character;

			cmbx = this.cmbxRadiusCurve;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius;
			character = GetCurveCharacter(cmbx);
			if (cbx.Checked)
			{
				if (character == null)
					cbx.Checked = false;
			}
            else
            {
				if (character==this.modelDesigner.characterCurrent)
					cbx.Checked = true;
            }
			cmbx = this.cmbxScaleCurve;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale;
			character = GetCurveCharacter(cmbx);
			if (cbx.Checked)
			{
				if (character == null)
					cbx.Checked = false;
			}
			else
			{
				if (character == this.modelDesigner.characterCurrent)
					cbx.Checked = true;
			}
			cmbx = this.cmbxScaleCurveZ;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ;
			character = GetCurveCharacter(cmbx);
			if (cbx.Checked)
			{
				if (character == null)
					cbx.Checked = false;
			}
			else
			{
				if (character == this.modelDesigner.characterCurrent)
					cbx.Checked = true;
			}

			cmbx = this.cmbxMoveScaleCurve;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove;
			character = GetCurveCharacter(cmbx);
			if (cbx.Checked)
			{
				if (character == null)
					cbx.Checked = false;
			}
			else
			{
				if (character == this.modelDesigner.characterCurrent)
					cbx.Checked = true;
			}
			cmbx = this.cmbxTwistScaleCurve;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist;
			character = GetCurveCharacter(cmbx);
			if (cbx.Checked)
			{
				if (character == null)
					cbx.Checked = false;
			}
			else
			{
				if (character == this.modelDesigner.characterCurrent)
					cbx.Checked = true;
			}
			cmbx = this.cmbxPathCurve;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath;
			character = GetCurveCharacter(cmbx);
			if (cbx.Checked)
			{
				if (character == null)
					cbx.Checked = false;
			}
			else
			{
				if (character == this.modelDesigner.characterCurrent)
					cbx.Checked = true;
			}
			cmbx = this.cmbxAxisCurve;
			cbx = this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis;
			character = GetCurveCharacter(cmbx);
			if (cbx.Checked)
			{
				if (character == null)
					cbx.Checked = false;
			}
			else
			{
				if (character == this.modelDesigner.characterCurrent)
					cbx.Checked = true;
			}
		}

		/// <summary>
		/// Switches between editing a chosen curve and editing the bound mesh. Checking a box makes
		/// its curve current and clears the other six; checking a box whose combo has no curve
		/// clears it again. When all boxes end up clear, focus returns to mainCharacter and the
		/// work characters are reselected, or the operation ends if mainCharacter has left the
		/// scene.
		/// </summary>
		private void cbxEditCurve_CheckedChanged(object sender, EventArgs e)
		{
			// Monitor locks are re-entrant on the same thread, so the nested CheckedChanged calls
			// raised by setting other boxes below do not block.
			lock (this)
			{
				// Keeps OnCharacterChanged, OnSelectionChanged, Restore and DeformObject from
				// rebinding while CharacterCurrent is changed here.
				this.changingCharacterSelection = true;
				this.modelDesigner.changeFlags.selectionChanged = true;

				AnimationDesignForm.cbxSubOperation_CheckedChanged((CheckBox)sender, e);

				// While the operation is inactive, a checkbox change only gets the shared
				// sub-operation handling above.
				if (this.active)
				{
					if (((CheckBox)sender).Checked)
					{
						ComboBox cmbx = null;
						if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius)
						{
							cmbx = this.cmbxRadiusCurve;
						}
						else if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale)
						{
							cmbx = this.cmbxScaleCurve;
						}
						else if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ)
						{
							cmbx = this.cmbxScaleCurveZ;
						}
						else if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove)
						{
							cmbx = this.cmbxMoveScaleCurve;
						}
						else if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist)
						{
							cmbx = this.cmbxTwistScaleCurve;
						}
						else if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath)
						{
							cmbx = this.cmbxPathCurve;
						}
						else if (sender == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis)
						{
							cmbx = this.cmbxAxisCurve;
						}

						if (cmbx != null)
						{
							CharacterHolder ch = GetCurveCharacter(cmbx);
							// Unchecking re-enters this handler with Checked false, which then
							// runs the all-clear check further down.
							if (ch == null)
							{
								((CheckBox)sender).Checked = false;
							}
							else
							{
								// Assigned only when different, so no needless character-change
								// event is raised.
								if (this.modelDesigner.CharacterCurrent != ch) this.modelDesigner.CharacterCurrent = ch;
								// Calls the overload that keeps the edit boxes mutually exclusive.
								this.cbxEditCurve_CheckedChanged((CheckBox)sender);
							}
						}
					}

					if (!this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius.Checked &&
						!this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale.Checked &&
						!this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ.Checked &&
						!this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove.Checked &&
						!this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist.Checked &&
						!this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath.Checked &&
						!this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis.Checked)
					{
						// If meshSplineCharacters no longer holds mainCharacter, the deformed mesh
						// is gone and the operation ends.
						if (this.modelDesigner.meshSplineCharacters.Contains(mainCharacter))
						{
							if (this.modelDesigner.characterCurrent != mainCharacter)
								this.modelDesigner.CharacterCurrent = mainCharacter;
							foreach (CharacterHolder ch in this.workOnCharacters)
								ch.Selected = true;
							this.modelDesigner.changeFlags.selectionChanged = true;
						}
						else
						{
							this.modelDesigner.CurrentOperation = null;
						}
					}
				}
				this.changingCharacterSelection = false;
			}
		}

		/// <summary>
		/// Clears the six other edit checkboxes so at most one curve is edited at a time; each
		/// clear fires the event handler with Checked false.
		/// </summary>
		private void cbxEditCurve_CheckedChanged(CheckBox checkBox)
		{
			if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius)
			{
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis.Checked = false;
			}
			else if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale)
			{
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis.Checked = false;
			}
			else if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ)
			{
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis.Checked = false;
			}
			else if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove)
			{
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis.Checked = false;
			}
			else if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist)
			{
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis.Checked = false;
			}
			else if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath)
			{
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis.Checked = false;
			}
			else if (checkBox == this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis)
			{
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath.Checked = false;
			}
		}

		/// <summary>
		/// Commits the current deformation. For each distinct character it gathers, per component,
		/// the base mesh component, vertices2, their recorded original positions, the original
		/// normals or null, and the normal flags, in nested lists whose outer index matches cs.
		/// These become one confirmed undo record. No Restore runs, so vertices keep their deformed
		/// positions; the binding is then dropped and the operation ends, or its setup is cleared
		/// when it is not current.
		/// </summary>
		private void cbxApply_Click(Object sender, EventArgs e)
		{
			// Without a binding there is nothing to commit.
			if (this.sections != null)
			{
				ArrayList cs = new ArrayList();
				ArrayList oBeforeCs = new ArrayList();
				ArrayList vPsBeforeCs = new ArrayList();
				ArrayList vsBeforeCs = new ArrayList();
				ArrayList vPOsBeforeCs = new ArrayList();
				ArrayList nOsBeforeCs = new ArrayList();
				ArrayList vNCFsBeforeCs = new ArrayList();
				ArrayList vNMsBeforeCs = new ArrayList();

				// First pass collects each distinct character so the records can be grouped per
				// character.
				foreach (VertexPathModifyOp.ComponentInfo ci in this.componentInfos)
				{
					if (!cs.Contains(ci.component.characterHolder))
					{
						cs.Add(ci.component.characterHolder);
					}
				}

				foreach (CharacterHolder ch in cs)
				{
					ArrayList oBeforeChs = new ArrayList();
					ArrayList vPsBeforeChs = new ArrayList();
					ArrayList vsBeforeChs = new ArrayList();
					ArrayList vPOsBeforeChs = new ArrayList();
					ArrayList nOsBeforeChs = new ArrayList();
					ArrayList vNCFsBeforeChs = new ArrayList();
					ArrayList vNMsBeforeChs = new ArrayList();

					foreach (VertexPathModifyOp.ComponentInfo ci in this.componentInfos)
					{
						if (ci.component.characterHolder == ch)
						{
							oBeforeChs.Add(ci.component.baseMeshComponent);
							vPsBeforeChs.Add(new ArrayList());
							ArrayList vsBeforeChche = new ArrayList();
							// Values are copied into new lists, so dropping componentInfos
							// afterwards leaves the undo record intact.
							foreach (Vertex v in ci.vertices2)
							{
								vsBeforeChche.Add(v);
							}
							ArrayList vPosBeforeChche = new ArrayList();
							foreach (Vector3 vp in ci.vertexPositonsOriginal)
							{
								vPosBeforeChche.Add(vp);
							}
							// Stays null when the component had no normals to record, keeping the
							// per-component lists aligned by position.
							ArrayList nosBeforeChche = null;
							if (ci.normalsOriginal != null)
							{
								nosBeforeChche = new ArrayList();
								foreach (Vector3 v in ci.normalsOriginal)
								{
									nosBeforeChche.Add(v);
								}
							}
							vsBeforeChs.Add(vsBeforeChche);
							vPOsBeforeChs.Add(vPosBeforeChche);
							nOsBeforeChs.Add(nosBeforeChche);
							vNCFsBeforeChs.Add(ci.vertexNormalsCustomizedFlags);
							vNMsBeforeChs.Add(ci.normalsModified);
						}
					}


					oBeforeCs.Add(oBeforeChs);
					vPsBeforeCs.Add(vPsBeforeChs);
					vsBeforeCs.Add(vsBeforeChs);
					vPOsBeforeCs.Add(vPOsBeforeChs);
					nOsBeforeCs.Add(nOsBeforeChs);
					vNCFsBeforeCs.Add(vNCFsBeforeChs);
					vNMsBeforeCs.Add(vNMsBeforeChs);
				}
				// With no bound component no undo record is made.
				if (cs.Count > 0)
				{
					ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
					undoRedoFlags.polygonRetopoRewindDisabled = true;
					// Created as a temporary record and then confirmed, so the whole deformation
					// lands on the undo stack as a single step.
					this.modelDesigner.undoRedoManager.CreateTemperaryVertexNormalPositionRecord("Spline modify", cs, oBeforeCs, vPsBeforeCs, vsBeforeCs, vPOsBeforeCs, nOsBeforeCs, vNCFsBeforeCs, vNMsBeforeCs, false, undoRedoFlags);
					this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				}
				// sections is cleared first so that any later Restore finds no binding and leaves
				// the committed positions alone.
				this.sections = null;
				DisposeComponentInfos();
				// Ending the operation runs Exit, which clears the setup; otherwise the setup is
				// cleared directly, keeping the stored deformUnits.
				if (modelDesigner.currentOperation == this)
					this.modelDesigner.CurrentOperation = null;
				else
					ClearSetupInfo(false);
			}
		}

		/// <summary>
		/// Leaves the operation but keeps the deformation live: with isInExitMode set, Exit skips
		/// ClearSetupInfo, so the binding and original positions survive and
		/// RestoreObjectToOriginal and RestoreObjectToDeformed can still toggle the mesh until
		/// FinalizeModifier or CancelModifier.
		/// </summary>
		private void btnE_Click(Object sender, EventArgs e)
		{
			if (this.sections != null)
			{
				this.isInExitMode = true;
				this.modelDesigner.CurrentOperation = null;
			}
		}

		/// <summary>
		/// Commits a pending deformation the same way the Apply button does.
		/// </summary>
		public void FinalizeModifier()
		{
			cbxApply_Click(null, null);
		}

		/// <summary>
		/// Reports whether the operation was left through the E button with its deformation still
		/// pending.
		/// </summary>
		public bool IsInSplineModifyMode { get { return isInExitMode; } }

		/// <summary>
		/// Clears exit mode first so that Exit runs ClearSetupInfo, which restores the original
		/// vertex positions and drops the binding. Begin calls this on three other operations held
		/// by modelDesigner.
		/// </summary>
		public void CancelModifier()
		{
			this.isInExitMode = false;
			Exit();
		}

		/// <summary>
		/// Re-resolves axisCurveCharacter on every selection change, including programmatic ones
		/// from SetLookupCurveContents. Only a change the user makes (the combo has focus) restores
		/// and rebinds, because a new axis curve needs new sections.
		/// </summary>
		private void cmbxAxisCurve_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.cmbxAxisCurve.SelectedIndex != -1)
			{
				this.axisCurveCharacter = null;
				string name = (string)this.cmbxAxisCurve.Items[this.cmbxAxisCurve.SelectedIndex];
				foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
				{
					if (!ch.isMeshObject && ch.name == name)
					{
						this.axisCurveCharacter = ch;
						break;
					}
				}
				if (((Control)sender).ContainsFocus)
				{
					// Restore nulls sections, so the following DeformObject rebuilds the binding
					// from the new axis curve.
					Restore();
					DeformObject(true);
					SaveCurveNames();
				}
			}
		}

		/// <summary>
		/// Resolves pathCurveCharacter the same way; a new path keeps the existing binding, so it
		/// re-deforms without Restore.
		/// </summary>
		private void cmbxPathCurve_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.cmbxPathCurve.SelectedIndex != -1)
			{
				this.pathCurveCharacter = null;
				string name = (string)this.cmbxPathCurve.Items[this.cmbxPathCurve.SelectedIndex];
				foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
				{
					if (!ch.isMeshObject && ch.name == name)
					{
						this.pathCurveCharacter = ch;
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
		/// Lookup curves are resolved on demand by the Lookup properties, so a user change only
		/// needs a re-deform and a save of the names.
		/// </summary>
		private void cmbxRadiusCurve_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.cmbxRadiusCurve.SelectedIndex != -1 && ((Control)sender).ContainsFocus)
			{
				DeformObject(true);
				SaveCurveNames();
			}
		}

		/// <summary>
		/// Deselects the radius lookup and re-deforms without it. SaveCurveNames runs before this
		/// field is nulled, so the other saved names stay current while this one is forgotten and
		/// not reselected when the lists are rebuilt.
		/// </summary>
		private void btnResetRadiusLookupCurve_Click(object sender, EventArgs e)
		{
			if (this.cmbxRadiusCurve.SelectedIndex != -1)
			{
				this.cmbxRadiusCurve.SelectedIndex = -1;
				this.cmbxRadiusCurve.Text = string.Empty;

				SaveCurveNames();
				this.radiusCurveNameSave = null;

				DeformObject(true);
			}
		}

		/// <summary>
		/// Y scale lookup; when only one of the two scale curves is usable, DoDeform_Static uses it
		/// for both axes.
		/// </summary>
		private void cmbxScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.cmbxScaleCurve.SelectedIndex != -1 && ((Control)sender).ContainsFocus)
			{
				DeformObject(true);
				SaveCurveNames();
			}
		}

		/// <summary>
		/// Same reset pattern as the radius lookup, for the Y scale curve.
		/// </summary>
		private void btnResetScaleLookupCurve_Click(object sender, EventArgs e)
		{
			if (this.cmbxScaleCurve.SelectedIndex != -1)
			{
				this.cmbxScaleCurve.SelectedIndex = -1;
				this.cmbxScaleCurve.Text = string.Empty;

				SaveCurveNames();
				this.scaleCurveNameSave = null;

				DeformObject(true);
			}
		}

		/// <summary>
		/// Z scale lookup, also chosen by Ctrl+S and a click.
		/// </summary>
		private void cmbxScaleCurveZ_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.cmbxScaleCurveZ.SelectedIndex != -1 && ((Control)sender).ContainsFocus)
			{
				DeformObject(true);
				SaveCurveNames();
			}
		}

		/// <summary>
		/// Same reset pattern, for the Z scale curve.
		/// </summary>
		private void btnResetScaleLookupCurveZ_Click(object sender, EventArgs e)
		{
			if (this.cmbxScaleCurveZ.SelectedIndex != -1)
			{
				this.cmbxScaleCurveZ.SelectedIndex = -1;
				this.cmbxScaleCurveZ.Text = string.Empty;

				SaveCurveNames();
				this.scaleCurveZNameSave = null;

				DeformObject(true);
			}
		}

		/// <summary>
		/// Move lookup; this curve goes to the path sampler in DoDeform_Static rather than being
		/// applied per section.
		/// </summary>
		private void cmbxMoveScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.cmbxMoveScaleCurve.SelectedIndex != -1 && ((Control)sender).ContainsFocus)
			{
				DeformObject(true);
				SaveCurveNames();
			}
		}

		/// <summary>
		/// Same reset pattern, for the move curve.
		/// </summary>
		private void btnResetMoveScaleLookupCurve_Click(object sender, EventArgs e)
		{
			if (this.cmbxMoveScaleCurve.SelectedIndex != -1)
			{
				this.cmbxMoveScaleCurve.SelectedIndex = -1;
				this.cmbxMoveScaleCurve.Text = string.Empty;

				SaveCurveNames();
				this.moveScaleCurveNameSave = null;
				DeformObject(true);
			}
		}

		/// <summary>
		/// Twist lookup; it scales the twist added at each section.
		/// </summary>
		private void cmbxTwistScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.cmbxTwistScaleCurve.SelectedIndex != -1 && ((Control)sender).ContainsFocus)
			{
				DeformObject(true);
				SaveCurveNames();
			}
		}

		/// <summary>
		/// Same reset pattern, for the twist curve.
		/// </summary>
		private void btnResetTwistScaleLookupCurve_Click(object sender, EventArgs e)
		{
			if (this.cmbxTwistScaleCurve.SelectedIndex != -1)
			{
				this.cmbxTwistScaleCurve.SelectedIndex = -1;
				this.cmbxTwistScaleCurve.Text = string.Empty;

				SaveCurveNames();
				this.twistScaleCurveNameSave = null;

				DeformObject(true);
			}
		}

		/// <summary>
		/// Puts the bound vertices back at their recorded positions while keeping the operation's
		/// state; allowed while current or pending in exit mode. Exceptions are swallowed and shown
		/// only when AbstractGraphicWindow.DebugingStatic is set.
		/// </summary>
		public void RestoreObjectToOriginal()
		{
			try
			{
				if (this.modelDesigner.currentOperation == this || this.isInExitMode)
				{
					this.RestoreCharactersToOriginal();
				}
			}
			catch (Exception ex)
			{
				if (AbstractGraphicWindow.DebugingStatic)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Re-applies the deformation. After RestoreObjectToOriginal, sections is null, so
		/// DeformObject first rebinds from the restored positions.
		/// </summary>
		public void RestoreObjectToDeformed()
		{
			try
			{
				if (this.modelDesigner.currentOperation == this || this.isInExitMode)
				{
					this.DeformObject(true);
				}
			}
			catch (Exception ex)
			{
				if (AbstractGraphicWindow.DebugingStatic)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Cancels three other path-modify operations held by modelDesigner, then decides which
		/// meshes to work on. A fresh start takes the current character plus every selected
		/// editable mesh; a restart after the E button keeps the remembered main character and its
		/// list. Combo boxes are refilled without saving names first, so the names from the
		/// previous session are reselected, and an initial deform runs when an axis and a path are
		/// already known.
		/// </summary>
		public override void Begin()
		{
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.OnActivate();
			this.modelDesigner.vertexPathModifyOpSimple.CancelModifier();
			this.modelDesigner.vertexPathModifyOp_Taper.CancelModifier();
			this.modelDesigner.vertexPathModifyOp_Twist.CancelModifier();

			// A remembered main character that has been removed from the scene is forgotten
			// together with its work list.
			if (this.mainCharacter != null && !modelDesigner.AllCharacters.Contains(this.mainCharacter))
			{
				this.mainCharacter = null;
				this.workOnCharacters.Clear();
			}
			// The remembered setup is kept only when returning from exit mode with its main
			// character still present.
			if (!this.isInExitMode || this.mainCharacter == null)
			{
				this.mainCharacter = this.modelDesigner.characterCurrent;
				if (this.mainCharacter != null)
				{
					// mainCharacter is added last and only if missing, so it appears once even
					// when it is also selected.
					foreach (CharacterHolder ch in this.modelDesigner.AllSelectedEditableMeshCharacters)
						this.workOnCharacters.Add(ch);
					if (!this.workOnCharacters.Contains(this.mainCharacter)) this.workOnCharacters.Add(this.mainCharacter);
				}
			}
			this.isInExitMode = false;

			SetLookupCurveContents(false);
			DeformObject(true);
			base.Begin();
		}

		/// <summary>
		/// Saves the curve names, drops every curve highlight this operation may have set, and
		/// restores the mesh unless it is being left in exit mode. The vertex panel is then
		/// switched according to whether the current character is a curve.
		/// </summary>
		public override void Exit()
		{
			SaveCurveNames();
			changingCharacterSelection = false;

			if (this.pathCurveCharacter != null)
				CurveCharacter.SetCurveHighlightStatus((CurveCharacter)this.pathCurveCharacter.CharacterObject, 0, false);
			if (this.axisCurveCharacter != null)
				CurveCharacter.SetCurveHighlightStatus((CurveCharacter)this.axisCurveCharacter.CharacterObject, 0, false);
			if (this.underCurveCharacter != null)
				CurveCharacter.SetCurveHighlightStatus((CurveCharacter)this.underCurveCharacter.CharacterObject, 0, false);
			
			// Also clears the highlight on every unselected curve, covering curves lit by earlier
			// mouse moves.
			foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
            {
				if (!ch.Selected && !ch.isMeshObject)
                {
					CurveCharacter.SetCurveHighlightStatus((CurveCharacter)ch.CharacterObject, 0, false);
				}
			}

			if (!this.isInExitMode)
			{
				ClearSetupInfo(false);
			}
			base.Exit();
			if (this.modelDesigner.characterCurrent!=null && !this.modelDesigner.characterCurrent.isMeshObject)
				this.modelDesigner.mainForm.vertexModControl.SwitchMode(true);
			else
				this.modelDesigner.mainForm.vertexModControl.SwitchMode(false);
			InterruptActivationThread();
		}

		/// <summary>
		/// Full reset that also forgets the stored DeformUnits.
		/// </summary>
		public void ClearSetupInfo()
		{
			ClearSetupInfo(true);
		}

		/// <summary>
		/// Unchecks the edit boxes, restores the mesh under the same lock the checkbox handler
		/// uses, empties the combo boxes and curve references, and reselects the main and work
		/// characters before forgetting them. The saved curve names are kept for the next Begin.
		/// </summary>
		private void ClearSetupInfo(bool clearDeformUnits)
		{
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditRadius.Checked = false;
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScale.Checked = false;
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditScaleZ.Checked = false;
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditMove.Checked = false;
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditTwist.Checked = false;
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditPath.Checked = false;
			this.modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrl.cbxEditAxis.Checked = false;

			lock (this)
			{
				this.Restore();
				this.modified = false;
				this.sections = null;
				DisposeComponentInfos();
			}

			this.cmbxAxisCurve.Items.Clear();
			this.cmbxPathCurve.Items.Clear();
			this.cmbxRadiusCurve.Items.Clear();
			this.cmbxScaleCurve.Items.Clear();
			this.cmbxScaleCurveZ.Items.Clear();
			this.cmbxMoveScaleCurve.Items.Clear();
			this.cmbxTwistScaleCurve.Items.Clear();
			this.axisCurveCharacter = null;
			this.pathCurveCharacter = null;
			this.underCurveCharacter = null;

			if (this.mainCharacter != null)
			{
				if (this.modelDesigner.characterCurrent != this.mainCharacter)
					this.modelDesigner.CharacterCurrent = this.mainCharacter;
				foreach (CharacterHolder ch in this.workOnCharacters)
					ch.Selected = true;
				this.modelDesigner.changeFlags.selectionChanged = true;
				this.mainCharacter = null;
				this.workOnCharacters.Clear();
			}
			if (clearDeformUnits)
				this.deformUnits.Clear();
		}

		/// <summary>
		/// When the user switches to a character that is not one of the chosen curves, the curve
		/// lists are rebuilt and the mesh is restored and rebound. Switching to one of the curves
		/// keeps the binding, so editing a curve does not discard it. The operation ends if
		/// mainCharacter is no longer a scene character.
		/// </summary>
		public override void OnCharacterChanged()
		{
			if (!this.changingCharacterSelection && !ModelDesignerCharacterCurrentIsModifyCurve(modelDesigner.characterCurrent))
			{
				SetLookupCurveContents(true);
				Restore();
				this.DeformObject(true);
			}
			UpdateCurveEditButtonStates();
			if (!modelDesigner.meshSplineCharacters.Contains(this.mainCharacter))
				this.modelDesigner.CurrentOperation = null;
			base.OnCharacterChanged();
		}

		/// <summary>
		/// Rebinds when the main character's selection changes and real-time selection has
		/// finished, so the binding is rebuilt once from the new vertex state rather than on every
		/// intermediate change.
		/// </summary>
		public override void OnSelectionChanged()
		{
			if (!this.changingCharacterSelection && !ModelDesignerCharacterCurrentIsModifyCurve(this.modelDesigner.characterCurrent)
				&& this.mainCharacter == this.modelDesigner.characterCurrent && modelDesigner.realTimeSelectionFinished)
			{
				Restore();
				this.DeformObject(true);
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
		/// A changed axis curve forces a full restore and rebind; a change to the path or any
		/// lookup curve only re-deforms with the existing binding, and in that case the stored
		/// DeformUnits are told about the change too.
		/// </summary>
		public override void OnCurveModified(ArrayList curveCharacters)
		{
			// The mesh is restored first whenever the axis curve is the current character, whether
			// or not it appears in the list.
			if (GetCurveCharacter(this.cmbxAxisCurve) == modelDesigner.characterCurrent) Restore();
			if (curveCharacters != null)
			{
				if (curveCharacters.Contains(axisCurveCharacter))
				{
					Restore();
					DeformObject(true);
				}
				else
				{
					CharacterHolder pathCharacter = this.PathCharacter;
					CharacterHolder radiusCharacter = this.LookupRadiusCharacter;
					CharacterHolder scaleCharacter = this.LookupScaleCharacter;
					CharacterHolder scaleZCharacter = this.LookupScaleZCharacter;
					CharacterHolder moveScaleCharacter = this.LookupMoveScaleCharacter;
					CharacterHolder twistScaleCharacter = this.LookupTwistScaleCharacter;
					bool found = false;
					foreach (CharacterHolder ch in curveCharacters)
					{
						if (ch != null)
						{
							if (ch == axisCurveCharacter || ch == pathCharacter || ch == radiusCharacter || ch == scaleCharacter || ch == scaleZCharacter || ch == moveScaleCharacter || ch == twistScaleCharacter)
							{
								found = true;
								break;
							}
						}
					}
					if (found) DeformObject(true);

					foreach (DeformUnit unit in this.deformUnits)
                    {
						unit.OnCurveModified(curveCharacters);
					}
				}
			}
			base.OnCurveModified(curveCharacters);
		}

		/// <summary>
		/// For a mesh, clears the selection. For a curve, deselects the control points of its first
		/// curve and returns true only if any point was selected.
		/// </summary>
		public override bool ClearHoldingData()
		{
			if (this.modelDesigner.characterCurrent != null)
			{
				if (this.modelDesigner.characterCurrent.isMeshObject)
				{
					return this.modelDesigner.ClearSelection();
				}
				else
				{
					Curve curve = (Curve)((CurveCharacter)this.modelDesigner.characterCurrent.CharacterObject).curves[0];
					bool found = false;
					foreach (CubicPoint cp in curve.points)
					{
						if (cp.selected)
						{
							cp.selected = false;
							found = true;
						}
					}
					if (found)
					{
						this.modelDesigner.changeFlags.selectionChanged = true;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Return commits the deformation unless focus is inside the settings tab.
		/// </summary>
		public override void OnAppFormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
			{
				if (!this.TabControlFocused)
				{
					this.cbxApply_Click(null, null);
					this.modelDesigner.changeFlags.selectionChanged = true;
				}
			}
			base.OnAppFormKeyDown (sender, e);
		}
		public override void OnAppFormKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			base.OnAppFormKeyUp (sender, e);
		}
		/// <summary>
		/// With a pick key held, a left click on the curve highlighted by OnMouseMove assigns it to
		/// the matching combo box and re-deforms. Picking an axis curve restores first so the mesh
		/// is rebound. The base handler runs only while a pick key is held, so without one this
		/// override passes no click on.
		/// </summary>
		public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.modelDesigner.mainForm.Key_R_Down || this.modelDesigner.mainForm.Key_S_Down || this.modelDesigner.mainForm.Key_M_Down || this.modelDesigner.mainForm.Key_T_Down
				|| this.modelDesigner.mainForm.Key_P_Down || this.modelDesigner.mainForm.Key_A_Down || (this.modelDesigner.mainForm.Key_Ctrl_Down && this.modelDesigner.mainForm.Key_S_Down))
			{
				// Needs a curve highlighted by OnMouseMove; without one the click changes nothing.
				if (e.Button == System.Windows.Forms.MouseButtons.Left && this.underCurveCharacter != null)
				{
					// Ctrl+S is tested before plain S because S is down in both cases.
					if (this.modelDesigner.mainForm.Key_Ctrl_Down && this.modelDesigner.mainForm.Key_S_Down)
					{
						// Setting SelectedIndex raises SelectedIndexChanged, but the combo lacks
						// focus so that handler does not deform; the deform and the save are done
						// here instead.
						for (int i = 0 ; i < this.cmbxScaleCurveZ.Items.Count ; i++)
						{
							if ((string)this.cmbxScaleCurveZ.Items[i] == this.underCurveCharacter.name)
							{
								if (this.cmbxScaleCurveZ.SelectedIndex != i)
								{
									this.cmbxScaleCurveZ.SelectedIndex = i;
									this.DeformObject(true);
									SaveCurveNames();
								}
								break;
							}
						}
					}
					else if (this.modelDesigner.mainForm.Key_R_Down)
					{
						for (int i = 0 ; i < this.cmbxRadiusCurve.Items.Count ; i++)
						{
							if ((string)this.cmbxRadiusCurve.Items[i] == this.underCurveCharacter.name)
							{
								if (this.cmbxRadiusCurve.SelectedIndex != i)
								{
									this.cmbxRadiusCurve.SelectedIndex = i;
									this.DeformObject(true);
									SaveCurveNames();
								}
								break;
							}
						}
					}
					else if (this.modelDesigner.mainForm.Key_S_Down)
					{
						for (int i = 0 ; i < this.cmbxScaleCurve.Items.Count ; i++)
						{
							if ((string)this.cmbxScaleCurve.Items[i] == this.underCurveCharacter.name)
							{
								if (this.cmbxScaleCurve.SelectedIndex != i)
								{
									this.cmbxScaleCurve.SelectedIndex = i;
									this.DeformObject(true);
									SaveCurveNames();
								}
								break;
							}
						}
					}
					else if (this.modelDesigner.mainForm.Key_M_Down)
					{
						for (int i = 0; i < this.cmbxMoveScaleCurve.Items.Count; i++)
						{
							if ((string)this.cmbxMoveScaleCurve.Items[i] == this.underCurveCharacter.name)
							{
								if (this.cmbxMoveScaleCurve.SelectedIndex != i)
								{
									this.cmbxMoveScaleCurve.SelectedIndex = i;
									this.DeformObject(true);
									SaveCurveNames();
								}
								break;
							}
						}
					}
					else if (this.modelDesigner.mainForm.Key_T_Down)
					{
						for (int i = 0; i < this.cmbxTwistScaleCurve.Items.Count; i++)
						{
							if ((string)this.cmbxTwistScaleCurve.Items[i] == this.underCurveCharacter.name)
							{
								if (this.cmbxTwistScaleCurve.SelectedIndex != i)
								{
									this.cmbxTwistScaleCurve.SelectedIndex = i;
									this.DeformObject(true);
									SaveCurveNames();
								}
								break;
							}
						}
					}
					else if (this.modelDesigner.mainForm.Key_P_Down)
					{
						for (int i = 0 ; i < this.cmbxPathCurve.Items.Count ; i++)
						{
							if ((string)this.cmbxPathCurve.Items[i] == this.underCurveCharacter.name)
							{
								if (this.cmbxPathCurve.SelectedIndex != i)
								{
									// The path handler resolves pathCurveCharacter during this
									// assignment, before DeformObject reads it.
									this.cmbxPathCurve.SelectedIndex = i;
									this.DeformObject(true);
									SaveCurveNames();
								}
								break;
							}
						}
					}
					else if (this.modelDesigner.mainForm.Key_A_Down)
					{
						for (int i = 0 ; i < this.cmbxAxisCurve.Items.Count ; i++)
						{
							if ((string)this.cmbxAxisCurve.Items[i] == this.underCurveCharacter.name)
							{
								if (this.cmbxAxisCurve.SelectedIndex != i)
								{
									// The axis handler resolves axisCurveCharacter during this
									// assignment; Restore then nulls sections so DeformObject
									// binds to the new axis.
									this.cmbxAxisCurve.SelectedIndex = i;
									Restore();
									DeformObject(true);
									SaveCurveNames();
								}
								break;
							}
						}
					}
				}
				base.OnMouseDown(sender, e);
			}
		}

		/// <summary>
		/// Hover picking: with no button pressed, the previous highlight is dropped and, while a
		/// pick key is held, the first visible curve under the cursor is highlighted and remembered
		/// for OnMouseDown.
		/// </summary>
		public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((int)(e.Button) == 0)
			{
				// The highlight is recalculated on every plain move, so a curve stays lit only
				// while the pointer is over it and a pick key is held.
				if (this.underCurveCharacter != null) CurveCharacter.SetCurveHighlightStatus((CurveCharacter)this.underCurveCharacter.CharacterObject, 0, false);
				this.underCurveCharacter = null;
				if (this.modelDesigner.mainForm.Key_R_Down || this.modelDesigner.mainForm.Key_S_Down || this.modelDesigner.mainForm.Key_M_Down || this.modelDesigner.mainForm.Key_T_Down
					|| this.modelDesigner.mainForm.Key_P_Down || this.modelDesigner.mainForm.Key_A_Down || (this.modelDesigner.mainForm.Key_Ctrl_Down && this.modelDesigner.mainForm.Key_S_Down))
				{
					foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
					{
						// The current character is excluded so a curve being edited is not picked
						// as a lookup for itself.
						if (!ch.isMeshObject && ch != this.modelDesigner.characterCurrent)
						{
							CurveCharacter cc = (CurveCharacter)ch.CharacterObject;
							if (cc.curveVisible)
							{
								float pos;
								if (CurveCharacter.FindMouseOverPosition(cc, 0, new Point(e.X, e.Y), out pos))
								{
									this.underCurveCharacter = ch;
									CurveCharacter.SetCurveHighlightStatus((CurveCharacter)this.underCurveCharacter.CharacterObject, 0, true);
									break;
								}
							}
						}
					}
				}
			}
			base.OnMouseMove(sender, e);
		}

		/// <summary>
		/// Remembers each combo's selected name while active; a combo with no selection leaves its
		/// previous saved name untouched, which is why the reset handlers null their own field
		/// afterwards.
		/// </summary>
		private void SaveCurveNames()
		{
			if (this.active)
			{
				if (this.cmbxAxisCurve.Items.Count > 0 && this.cmbxAxisCurve.SelectedIndex > -1)
					this.axisCurveNameSave = (string)this.cmbxAxisCurve.Items[this.cmbxAxisCurve.SelectedIndex];
				if (this.cmbxPathCurve.Items.Count > 0 && this.cmbxPathCurve.SelectedIndex > -1)
					this.pathCurveNameSave = (string)this.cmbxPathCurve.Items[this.cmbxPathCurve.SelectedIndex];
				if (this.cmbxRadiusCurve.Items.Count > 0 && this.cmbxRadiusCurve.SelectedIndex > -1)
					this.radiusCurveNameSave = (string)this.cmbxRadiusCurve.Items[this.cmbxRadiusCurve.SelectedIndex];
				if (this.cmbxScaleCurve.Items.Count > 0 && this.cmbxScaleCurve.SelectedIndex > -1)
					this.scaleCurveNameSave = (string)this.cmbxScaleCurve.Items[this.cmbxScaleCurve.SelectedIndex];
				if (this.cmbxScaleCurveZ.Items.Count > 0 && this.cmbxScaleCurveZ.SelectedIndex > -1)
					this.scaleCurveZNameSave = (string)this.cmbxScaleCurveZ.Items[this.cmbxScaleCurveZ.SelectedIndex];
				if (this.cmbxMoveScaleCurve.Items.Count > 0 && this.cmbxMoveScaleCurve.SelectedIndex > -1)
					this.moveScaleCurveNameSave = (string)this.cmbxMoveScaleCurve.Items[this.cmbxMoveScaleCurve.SelectedIndex];
				if (this.cmbxTwistScaleCurve.Items.Count > 0 && this.cmbxTwistScaleCurve.SelectedIndex > -1)
					this.twistScaleCurveNameSave = (string)this.cmbxTwistScaleCurve.Items[this.cmbxTwistScaleCurve.SelectedIndex];
			}
		}

		/// <summary>
		/// Rebuilds all seven combo boxes from the scene's curve characters and reselects the saved
		/// names. Setting SelectedIndex fires the handlers, which resolve axisCurveCharacter and
		/// pathCurveCharacter without deforming because the combos lack focus.
		/// </summary>
		private void SetLookupCurveContents(bool saveCurveNamesFirst)
		{
			if (saveCurveNamesFirst) SaveCurveNames();

			this.cmbxAxisCurve.Text = string.Empty;
			this.cmbxPathCurve.Text = string.Empty;
			this.cmbxRadiusCurve.Text = string.Empty;
			this.cmbxScaleCurve.Text = string.Empty;
			this.cmbxScaleCurveZ.Text = string.Empty;
			this.cmbxMoveScaleCurve.Text = string.Empty;
			this.cmbxTwistScaleCurve.Text = string.Empty;
			this.cmbxAxisCurve.Items.Clear();
			this.cmbxPathCurve.Items.Clear();
			this.cmbxRadiusCurve.Items.Clear();
			this.cmbxScaleCurve.Items.Clear();
			this.cmbxScaleCurveZ.Items.Clear();
			this.cmbxMoveScaleCurve.Items.Clear();
			this.cmbxTwistScaleCurve.Items.Clear();

			ArrayList axisCurveNames = new ArrayList();
			ArrayList pathCurveNames = new ArrayList();
			ArrayList lookupCurveNames = new ArrayList();

			foreach (CharacterHolder cha in this.modelDesigner.meshSplineCharacters)
			{
				// Curves with break points, hidden curves and, below, curves with fewer than two
				// points are never offered.
				if (!cha.isMeshObject && !cha.HasCurveBreakPoints && !cha.hidden_XXX)
				{
					Curve cur = (Curve)((CurveCharacter)cha.CharacterObject).curves[0];

					if (cur.points.Count > 1) axisCurveNames.Add(cha.name);
					if (cur.points.Count > 1) pathCurveNames.Add(cha.name);
					// Closed curves are left out of the lookup lists; the axis and path lists
					// accept them.
					if (!cur.isEnclosed && cur.points.Count > 1) lookupCurveNames.Add(cha.name);

				}
			}

			if (axisCurveNames.Count > 0)
			{
				// Names are listed in sorted order, the same in every list.
				if (axisCurveNames.Count > 1) axisCurveNames.Sort();
				foreach (string name in axisCurveNames)
				{
					this.cmbxAxisCurve.Items.Add(name);
				}
			}

			if (pathCurveNames.Count > 0)
			{
				if (pathCurveNames.Count > 1) pathCurveNames.Sort();
				foreach (string name in pathCurveNames)
				{
					this.cmbxPathCurve.Items.Add(name);
				}
			}

			if (lookupCurveNames.Count > 0)
			{
				if (lookupCurveNames.Count > 1) lookupCurveNames.Sort();
				foreach (string name in lookupCurveNames)
				{
					this.cmbxRadiusCurve.Items.Add(name);
					this.cmbxScaleCurve.Items.Add(name);
					this.cmbxScaleCurveZ.Items.Add(name);
					this.cmbxMoveScaleCurve.Items.Add(name);
					this.cmbxTwistScaleCurve.Items.Add(name);
				}
			}

			// Reselects by saved name; a name no longer listed leaves the combo unselected.
			for (int i = 0; i < this.cmbxAxisCurve.Items.Count; i++)
			{
				if ((string)this.cmbxAxisCurve.Items[i] == this.axisCurveNameSave)
				{
					this.cmbxAxisCurve.SelectedIndex = i;
					break;
				}
			}

			for (int i = 0; i < this.cmbxPathCurve.Items.Count; i++)
			{
				if ((string)this.cmbxPathCurve.Items[i] == this.pathCurveNameSave)
				{
					this.cmbxPathCurve.SelectedIndex = i;
					break;
				}
			}

			for (int i = 0; i < this.cmbxRadiusCurve.Items.Count; i++)
			{
				if ((string)this.cmbxRadiusCurve.Items[i] == this.radiusCurveNameSave)
				{
					this.cmbxRadiusCurve.SelectedIndex = i;
					break;
				}
			}

			for (int i = 0; i < this.cmbxScaleCurve.Items.Count; i++)
			{
				if ((string)this.cmbxScaleCurve.Items[i] == this.scaleCurveNameSave)
				{
					this.cmbxScaleCurve.SelectedIndex = i;
					break;
				}
			}

			for (int i = 0; i < this.cmbxScaleCurveZ.Items.Count; i++)
			{
				if ((string)this.cmbxScaleCurveZ.Items[i] == this.scaleCurveZNameSave)
				{
					this.cmbxScaleCurveZ.SelectedIndex = i;
					break;
				}
			}

			for (int i = 0; i < this.cmbxMoveScaleCurve.Items.Count; i++)
			{
				if ((string)this.cmbxMoveScaleCurve.Items[i] == this.moveScaleCurveNameSave)
				{
					this.cmbxMoveScaleCurve.SelectedIndex = i;
					break;
				}
			}

			for (int i = 0; i < this.cmbxTwistScaleCurve.Items.Count; i++)
			{
				if ((string)this.cmbxTwistScaleCurve.Items[i] == this.twistScaleCurveNameSave)
				{
					this.cmbxTwistScaleCurve.SelectedIndex = i;
					break;
				}
			}
		}

		/// <summary>
		/// Cached path curve, unlike the lookup curves, which are resolved from their combo box on
		/// every read.
		/// </summary>
		private CharacterHolder PathCharacter
		{
			get
			{
				return this.pathCurveCharacter;
			}
		}

		/// <summary>
		/// Radius curve resolved by name on every read; null when nothing is selected or no
		/// matching curve exists.
		/// </summary>
		private CharacterHolder LookupRadiusCharacter
		{
			get
			{
				if (this.cmbxRadiusCurve.SelectedIndex != -1)
				{
					string name = (string)this.cmbxRadiusCurve.Items[this.cmbxRadiusCurve.SelectedIndex];
					foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
					{
						if (!ch.isMeshObject && ch.name == name)
						{
							return ch;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Same name lookup for the Y scale curve.
		/// </summary>
		private CharacterHolder LookupScaleCharacter
		{
			get
			{
				if (this.cmbxScaleCurve.SelectedIndex != -1)
				{
					string name = (string)this.cmbxScaleCurve.Items[this.cmbxScaleCurve.SelectedIndex];
					foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
					{
						if (!ch.isMeshObject && ch.name == name)
						{
							return ch;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Same name lookup for the Z scale curve.
		/// </summary>
		private CharacterHolder LookupScaleZCharacter
		{
			get
			{
				if (this.cmbxScaleCurveZ.SelectedIndex != -1)
				{
					string name = (string)this.cmbxScaleCurveZ.Items[this.cmbxScaleCurveZ.SelectedIndex];
					foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
					{
						if (!ch.isMeshObject && ch.name == name)
						{
							return ch;
						}
					}
				}
				return null;
			}
		}
		
		/// <summary>
		/// Same name lookup for the move curve.
		/// </summary>
		private CharacterHolder LookupMoveScaleCharacter
		{
			get
			{
				if (this.cmbxMoveScaleCurve.SelectedIndex != -1)
				{
					string name = (string)this.cmbxMoveScaleCurve.Items[this.cmbxMoveScaleCurve.SelectedIndex];
					foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
					{
						if (!ch.isMeshObject && ch.name == name)
						{
							return ch;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Same name lookup for the twist curve.
		/// </summary>
		private CharacterHolder LookupTwistScaleCharacter
		{
			get
			{
				if (this.cmbxTwistScaleCurve.SelectedIndex != -1)
				{
					string name = (string)this.cmbxTwistScaleCurve.Items[this.cmbxTwistScaleCurve.SelectedIndex];
					foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
					{
						if (!ch.isMeshObject && ch.name == name)
						{
							return ch;
						}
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
		/// Entry point for every re-deform. It builds the binding on demand when none exists and
		/// the main character is a mesh with an axis chosen, then, if a path is chosen, runs
		/// DoDeform and refreshes every touched component: symmetrical partners, mesh or
		/// subdivision data, normals, smooth groups and profile data, ending with a redraw.
		/// </summary>
		private void DeformObject(bool temporary)
		{
			// Ignored during a checkbox-driven character switch so the mesh is not reshaped
			// halfway through it.
			if (this.changingCharacterSelection) return;
			if (this.sections == null && this.mainCharacter!=null && this.mainCharacter.isMeshObject && this.axisCurveCharacter != null)
			{
				this.CreateModifySection(this.workOnCharacters, (CurveCharacter)this.axisCurveCharacter.CharacterObject);
			}
			// modified turns true only when a deform really runs, and that gates the restore in
			// RestoreCharactersToOriginal.
			this.modified = false;
			if (this.sections != null && this.pathCurveCharacter != null)
			{
				this.modified = true;
				// DoDeform nulls sections when the path start has no usable direction, so the next
				// call rebinds.
				this.DoDeform();
				foreach (CharacterHolder ch in this.workOnCharacters) ch.changeFlags.transformed = true;
				foreach (VertexPathModifyOp.ComponentInfo ci in this.componentInfos)
				{
					// With symmetry on, the side with more bound vertices is mirrored first and
					// the other side second.
					if (modelDesigner.IsSymmetryFlagOn && ci.component.symmetryAxis > -1)
					{
						if (ci.vertsN.Count > ci.vertsP.Count)
						{
							foreach (Vertex v in ci.vertsN)
							{
								Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
							}
							foreach (Vertex v in ci.vertsP)
							{
								Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
							}
						}
						else
						{
							foreach (Vertex v in ci.vertsP)
							{
								Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
							}
							foreach (Vertex v in ci.vertsN)
							{
								Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
							}
						}
					}
					// Subdivided components are refreshed from their base mesh; others update
					// vertex positions, normals and the mesh container's design-mode data
					// directly.
					if (ci.component.subdivisionComponent != null)
					{
						Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(ci.component, ci.vertices2, modelDesigner.IsSymmetryFlagOn);
					}
					else
					{
						ci.component.changeFlags.transformed = true;
						ci.component.UpdateMeshVerticesPositions(ci.vertices2);
						ci.component.UpdateNormals(ci.vertices2);
						((MeshContainerDerived)ci.component.frame.MeshContainer).UpdateOnDesignMode(ci.component.frame, false);
					}
					// Components whose normals were edited before the operation get their recorded
					// smooth-group normals re-applied to the moved vertices and their neighbours.
					if (ci.component.normalsModifiedBeforeOperation)
					{
						foreach (Vertex v in ci.vertices2)
						{
							if (v.vertexSmoothGroupInfoRecord != null) BaseVertex.SetSurroundingVerticesNormalModifyFlags(v);
						}
						BaseComponent.ApplyVertexSmoothGroupInfoRecord(ci.component, false);
					}
				}
				// Profile data is recomputed once per work character after all its components have
				// moved.
				foreach (CharacterHolder ch in this.workOnCharacters) 
					ch.ComputeProfileData();
				this.modelDesigner.graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Passes the live panel settings and the current curves to DoDeform_Static under a wait
		/// cursor; a false result drops the binding.
		/// </summary>
		private void DoDeform()
		{
			Cursor currentCursor = this.modelDesigner.mainForm.Cursor;
			this.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

			if (!DoDeform_Static(this.pathCurveCharacter, this.LookupRadiusCharacter, this.LookupScaleCharacter, this.LookupScaleZCharacter,
				this.LookupMoveScaleCharacter, this.LookupTwistScaleCharacter, this.numSections, this.percentage, this.angleOffset,
				this.UsingSplineTangentSpaceMatrix, this.AlignToX, this.AlignToY, this.AlignToZ, this.AutoAlignStartPos, this.AutoOrient,
				this.numTwist, this.ScaleLockedY, this.ScaleLockedZ, this.ScaleY_YZPlane, this.ScaleZ_YZPlane, this.sections))
			{
				this.sections = null;
			}

			this.modelDesigner.mainForm.Cursor = currentCursor;
		}

		/// <summary>
		/// Writes back the original positions and then drops componentInfos.
		/// RestoreCharactersToOriginal also nulls sections, so after Restore the next DeformObject
		/// rebinds from the axis curve.
		/// </summary>
		private void Restore()
		{
			if (this.changingCharacterSelection) return;
			Cursor currentCursor = this.modelDesigner.mainForm.Cursor;
			this.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

			this.RestoreCharactersToOriginal();
			this.modified = false;
			DisposeComponentInfos();

			this.modelDesigner.mainForm.Cursor = currentCursor;
		}

		/// <summary>
		/// Undoes a live deformation from the restore data taken at binding time: the positions of
		/// vertices2 including symmetric partners, the customized-normal flags, and the original
		/// normals. The binding is dropped in every case, even when there was nothing to restore.
		/// </summary>
		private void RestoreCharactersToOriginal()
		{
			if (this.sections != null && this.componentInfos != null && this.modified)
			{
				foreach (VertexPathModifyOp.ComponentInfo ci in this.componentInfos)
				{
					for (int i = 0; i < ci.vertices2.Count; i++)
					{
						Vertex v = (Vertex)ci.vertices2[i];
						v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)ci.vertexPositonsOriginal[i];
					}
					ci.component.UpdateMesh();
					// The customized-normal flags are restored only when the component's vertex
					// count still matches the recorded list.
					if (ci.vertexNormalsCustomizedFlags != null && ci.vertexNormalsCustomizedFlags.Count == ci.component.ar_Vertexs.Length)
					{
						for (int i = 0; i < ci.component.ar_Vertexs.Length; i++)
						{
							ci.component.ar_Vertexs[i].normalCustomized = (bool)ci.vertexNormalsCustomizedFlags[i];
						}
					}
					ci.component.ApplyNormals(ci.normalsOriginal);
					ci.component.changeFlags.transformed = true;
					if (ci.component.subdivisionComponent != null)
					{
						Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(ci.component, ci.vertices2, true);
					}
				}
				// Each character is profiled once, even when several of its components were bound.
				ArrayList characters = new ArrayList();
				foreach (VertexPathModifyOp.ComponentInfo ci in this.componentInfos)
				{
					if (!characters.Contains(ci.component.characterHolder))
					{
						characters.Add(ci.component.characterHolder);
					}
				}
				foreach (CharacterHolder ch in characters)
					ch.ComputeProfileData();
			}
			this.sections = null;
		}

		/// <summary>
		/// Saved binding of mesh components to a curve, re-deformed whenever that curve is in a
		/// modified list. It holds its own sections and component infos but takes the path, the
		/// lookup curves and every setting from the operation at deform time.
		/// </summary>
		public class DeformUnit
		{
			private ModelDesigner modelDesigner;
			public CharacterHolder chPath;
			public string chPathName;
			public VertexPathModifyOp.Section[] sections;
			public ArrayList componentInfos;
			public ArrayList workOnCharacterNames;
			public ArrayList workOnCharacters = new ArrayList();

			public DeformUnit(ModelDesigner modelDesigner)
			{
				this.modelDesigner = modelDesigner;
			}

			/// <summary>
			/// Builds the character list from the component infos right away.
			/// </summary>
			public DeformUnit(ModelDesigner modelDesigner, CharacterHolder chPath, VertexPathModifyOp.Section[] sections, ArrayList componentInfos)
			{
				this.modelDesigner = modelDesigner;
				this.chPath = chPath;
				this.sections = sections;
				this.componentInfos = componentInfos;
				Refresh();
			}

			/// <summary>
			/// Rebuilds the distinct character list from the component infos, in first-seen order.
			/// </summary>
			public void Refresh()
			{
				this.workOnCharacters.Clear();
				foreach (VertexPathModifyOp.ComponentInfo ci in this.componentInfos)
				{
					if (!this.workOnCharacters.Contains(ci.component.characterHolder))
					{
						this.workOnCharacters.Add(ci.component.characterHolder);
					}
				}
			}

			/// <summary>
			/// Only a change to the unit's own curve triggers a deform.
			/// </summary>
			public void OnCurveModified(ArrayList curveCharacters)
			{
				if (curveCharacters != null)
				{
					if (curveCharacters.Contains(this.chPath))
					{
						DoDeform();
					}
				}
			}

			/// <summary>
			/// Re-applies the operation's current path and settings to this unit's stored sections,
			/// then refreshes only components whose character still exists, skipping vertices that
			/// have left their component. Nothing happens while the operation has no path curve.
			/// </summary>
			public void DoDeform()
			{
				if (this.modelDesigner.vertexPathModifyOp.pathCurveCharacter == null) return;
				this.Refresh();
				VertexPathModifyOp.DoDeform_Static(this.modelDesigner.vertexPathModifyOp.pathCurveCharacter, 
					this.modelDesigner.vertexPathModifyOp.LookupRadiusCharacter, 
					this.modelDesigner.vertexPathModifyOp.LookupScaleCharacter, 
					this.modelDesigner.vertexPathModifyOp.LookupScaleZCharacter, 
					this.modelDesigner.vertexPathModifyOp.LookupMoveScaleCharacter, 
					this.modelDesigner.vertexPathModifyOp.LookupTwistScaleCharacter,
					this.modelDesigner.vertexPathModifyOp.numSections, 
					this.modelDesigner.vertexPathModifyOp.percentage,
					this.modelDesigner.vertexPathModifyOp.angleOffset,
					this.modelDesigner.vertexPathModifyOp.UsingSplineTangentSpaceMatrix, 
					this.modelDesigner.vertexPathModifyOp.AlignToX, 
					this.modelDesigner.vertexPathModifyOp.AlignToY, 
					this.modelDesigner.vertexPathModifyOp.AlignToZ, 
					this.modelDesigner.vertexPathModifyOp.AutoAlignStartPos, 
					this.modelDesigner.vertexPathModifyOp.AutoOrient, 
					this.modelDesigner.vertexPathModifyOp.numTwist,
					this.modelDesigner.vertexPathModifyOp.ScaleLockedY,
					this.modelDesigner.vertexPathModifyOp.ScaleLockedZ, 
					this.modelDesigner.vertexPathModifyOp.ScaleY_YZPlane, 
					this.modelDesigner.vertexPathModifyOp.ScaleZ_YZPlane, 
					this.sections);
				// Disposed characters are left out, so they are neither flagged nor profiled.
				ArrayList currrentCharacters = new ArrayList();
				foreach (CharacterHolder ch in this.workOnCharacters)
				{
					if (!ch.disposed)
						currrentCharacters.Add(ch);
				}
				foreach (CharacterHolder ch in currrentCharacters)
				{
					ch.changeFlags.transformed = true;
				}
				foreach (VertexPathModifyOp.ComponentInfo ci in this.componentInfos)
				{
					if (ci.component.characterHolder != null && !ci.component.characterHolder.disposed)
                    {
                        if (modelDesigner.IsSymmetryFlagOn  && ci.component.symmetryAxis > -1)
                        {
                            if (ci.vertsN.Count > ci.vertsP.Count)
                            {
                                foreach (Vertex v in ci.vertsN)
                                {
									if (BaseVertex.ContainedInComponent(v))
									{
										Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
									}
                                }
                                foreach (Vertex v in ci.vertsP)
                                {
									if (BaseVertex.ContainedInComponent(v))
									{
										Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
									}
                                }
                            }
                            else
                            {
                                foreach (Vertex v in ci.vertsP)
                                {
									if (BaseVertex.ContainedInComponent(v))
									{
										Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
									}
                                }
                                foreach (Vertex v in ci.vertsN)
                                {
									if (BaseVertex.ContainedInComponent(v))
									{
										Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
									}
                                }
                            }
                        }
                        // vertices2 is filtered only when some vertex has left its component,
                        // avoiding a copy in the usual case.
                        ArrayList vertices = ci.vertices2;
                        bool found = false;
                        foreach (Vertex v in vertices)
                        {
                            if (!BaseVertex.ContainedInComponent(v))
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            ArrayList vs = new ArrayList();
                            foreach (Vertex v in vertices)
                            {
                                if (BaseVertex.ContainedInComponent(v))
                                {
                                    vs.Add(v);
                                }
                            }
                            vertices = vs;
                        }
                        if (ci.component.subdivisionComponent != null)
                        {
                            Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(ci.component, vertices, modelDesigner.IsSymmetryFlagOn);
                        }
                        else
                        {
                            ci.component.changeFlags.transformed = true;
                            ci.component.UpdateMeshVerticesPositions(vertices);
                            ci.component.UpdateNormals(vertices);
                            ((MeshContainerDerived)ci.component.frame.MeshContainer).UpdateOnDesignMode(ci.component.frame, false);
                        }
                        if (ci.component.normalsModifiedBeforeOperation)
                        {
                            foreach (Vertex v in vertices)
                            {
                                if (v.vertexSmoothGroupInfoRecord != null) BaseVertex.SetSurroundingVerticesNormalModifyFlags(v);
                            }
                            BaseComponent.ApplyVertexSmoothGroupInfoRecord(ci.component, false);
                        }
                    }
                }
				foreach (CharacterHolder ch in currrentCharacters) 
					ch.ComputeProfileData();
				this.modelDesigner.graphicWindow.UpdateAllViews();
			}

			/// <summary>
			/// Snapshot for later reuse: it shares the curve and the section array, copies each
			/// component info (dropping components or vertices that no longer exist) and returns
			/// null when the curve is disposed or no component survives. AddDeformUnits initialises
			/// the copies.
			/// </summary>
			public VertexPathModifyOp.DeformUnit Copy()
			{
				if (this.chPath.disposed) return null;
				VertexPathModifyOp.DeformUnit copy = new VertexPathModifyOp.DeformUnit(this.modelDesigner);
				copy.chPath = this.chPath;
				copy.sections = this.sections;
				copy.componentInfos = new ArrayList();
				foreach (Object o in this.componentInfos)
				{
					VertexPathModifyOp.ComponentInfo ci = ((VertexPathModifyOp.ComponentInfo)o).Copy();
					if (ci != null)
						copy.componentInfos.Add(ci);
				}
				if (copy.componentInfos.Count == 0) return null;
				copy.Refresh();
				return copy;
			}
		}

		/// <summary>
		/// Re-adds saved units. A unit without a curve is skipped, as is any unit with a component
		/// info lacking a component or vertices. Valid units get their infos initialised and their
		/// vertices added to the unit's sections before the unit is stored; the name and index
		/// fields are cleared first.
		/// </summary>
		public void AddDeformUnits(ArrayList units)
		{
			foreach (VertexPathModifyOp.DeformUnit du in units)
			{
				du.chPathName = null;
				bool valid = du.chPath != null;
				if (valid)
				{
					foreach (VertexPathModifyOp.ComponentInfo ci in du.componentInfos)
					{
						ci.characterName = null;
						ci.componentName = null;
						ci.vertexIndices = null;
						if (ci.component == null || ci.vertices == null || ci.vertices.Count == 0)
						{
							valid = false;
						}
					}
				}
				if (valid)
				{
					foreach (VertexPathModifyOp.ComponentInfo ci in du.componentInfos)
					{
						ci.Initialize();
						ci.TransferDataToSection(du.sections);
					}
					this.deformUnits.Add(du);
				}
			}
		}

		/// <summary>
		/// Binds all selected editable meshes to the given curve, used as the axis, and stores the
		/// result, replacing any earlier unit for the same curve. Mesh characters and curves with
		/// fewer than two points are ignored, and nothing is stored when no section was built.
		/// </summary>
		public void CreateDeformUnit(CharacterHolder chPath)
		{
			if (!chPath.isMeshObject)
			{
				CurveCharacter cha = (CurveCharacter)chPath.character;
				if (((Curve)cha.curves[0]).points.Count > 1)
				{
					CharacterHolder chClone = chPath.Clone();
					Section[] sections = null;
					ArrayList componentInfos = null;
					VertexPathModifyOp.CreateModifySection_Static(this.modelDesigner.AllSelectedEditableMeshCharacters, cha, this.numSections, ref sections, ref componentInfos);
					if (sections != null && sections.Length != 0)
					{
						ArrayList uts = new ArrayList();
						foreach (VertexPathModifyOp.DeformUnit ut in deformUnits)
						{
							if (ut.chPath == chPath)
							{
								uts.Add(ut);
							}
						}
						foreach (VertexPathModifyOp.DeformUnit ut in uts)
						{
							deformUnits.Remove(ut);
						}
						deformUnits.Add(new VertexPathModifyOp.DeformUnit(this.modelDesigner, chPath, sections, componentInfos));
					}
					chClone.Dispose();
				}
			}
		}

		/// <summary>
		/// Drops every unit bound to the given curve; units are collected first because an
		/// ArrayList cannot be changed while it is being enumerated.
		/// </summary>
		public void RemoveDeformUnit(CharacterHolder chPath)
		{
			ArrayList uts = new ArrayList();
			foreach (VertexPathModifyOp.DeformUnit ut in deformUnits)
			{
				if (ut.chPath == chPath)
				{
					uts.Add(ut);
				}
			}
			foreach (VertexPathModifyOp.DeformUnit ut in uts)
			{
				deformUnits.Remove(ut);
			}
		}

		/// <summary>
		/// Returns copies of the stored units that still have a live curve and at least one live
		/// component.
		/// </summary>
		public ArrayList CopyDeformUnits()
		{
			ArrayList result = new ArrayList();
			foreach (VertexPathModifyOp.DeformUnit du in this.deformUnits)
			{
				if (du.Copy() != null) result.Add(du.Copy());
			}
			return result;
		}

		/// <summary>
		/// Moves every section's vertices onto the path curve. It samples the path into
		/// StackPoints, builds a start frame mat from the first direction, and derives
		/// matAlignFirstVertex, which carries the axis curve's first section frame onto the path
		/// start. Frames are propagated sample by sample with minimal rotation. Pass 0 records
		/// where section origins land for AutoOrient; pass 1 applies scale, radius, alignment and
		/// twist through Section.Transform. Returns false only when the start direction is zero; a
		/// path with fewer than two points returns true untouched.
		/// </summary>
		private static bool DoDeform_Static(CharacterHolder pathCurveCharacter, CharacterHolder LookupRadiusCharacter, CharacterHolder LookupScaleCharacter, 
			CharacterHolder LookupScaleZCharacter, CharacterHolder LookupMoveScaleCharacter, CharacterHolder LookupTwistScaleCharacter,
			int numSections, float percentage, float angleOffset, bool UsingSplineTangentSpaceMatrix, bool alignToX, bool alignToY, bool alignToZ, 
			bool AutoAlignStartPos, bool AutoOrient, float numTwist, bool ScaleLockedY, bool ScaleLockedZ, bool ScaleY_YZPlane, bool ScaleZ_YZPlane, Section[] sections)
		{
			int numSecs = numSections;
			CurveCharacter pathCurveCharacter_CC = (CurveCharacter)pathCurveCharacter.CharacterObject;
			Curve pathCurve = (Curve)pathCurveCharacter_CC.curves[0];
			
			if (pathCurve.points.Count < 2) 
				return true;
			// Lookup curves with fewer than two points are treated as absent.
			CurveCharacter lookupRadiusCurveCharacter = null;
			if (LookupRadiusCharacter != null)
			{
				lookupRadiusCurveCharacter = (CurveCharacter)LookupRadiusCharacter.CharacterObject;
				if (((Curve)lookupRadiusCurveCharacter.curves[0]).points.Count < 2) lookupRadiusCurveCharacter = null;
			}
			CurveCharacter lookupScaleCurveCharacter = null;
			if (LookupScaleCharacter != null)
			{
				lookupScaleCurveCharacter = (CurveCharacter)LookupScaleCharacter.CharacterObject;
				if (((Curve)lookupScaleCurveCharacter.curves[0]).points.Count < 2) lookupScaleCurveCharacter = null;
			}
			CurveCharacter lookupScaleCurveCharacterZ = null;
			if (LookupScaleZCharacter != null)
			{
				lookupScaleCurveCharacterZ = (CurveCharacter)LookupScaleZCharacter.CharacterObject;
				if (((Curve)lookupScaleCurveCharacterZ.curves[0]).points.Count < 2) lookupScaleCurveCharacterZ = null;
			}
			// When only one scale curve is usable it drives both Y and Z.
			if (lookupScaleCurveCharacter == null) lookupScaleCurveCharacter = lookupScaleCurveCharacterZ;
			if (lookupScaleCurveCharacterZ == null) lookupScaleCurveCharacterZ = lookupScaleCurveCharacter;

			CurveCharacter lookupMoveScaleCurveCharacter = null;
			if (LookupMoveScaleCharacter != null)
			{
				lookupMoveScaleCurveCharacter = (CurveCharacter)LookupMoveScaleCharacter.CharacterObject;
				if (((Curve)lookupMoveScaleCurveCharacter.curves[0]).points.Count < 2) lookupMoveScaleCurveCharacter = null;
			}
			CurveCharacter lookupTwistScaleCurveCharacter = null;
			if (LookupTwistScaleCharacter != null)
			{
				lookupTwistScaleCurveCharacter = (CurveCharacter)LookupTwistScaleCharacter.CharacterObject;
				if (((Curve)lookupTwistScaleCurveCharacter.curves[0]).points.Count < 2) lookupTwistScaleCurveCharacter = null;
			}
			bool doCurveDividTwice = false;
			int howManyPoints = numSecs;
			// A closed path used in full gets one sample fewer, because the first sample is
			// appended again below to close the loop.
			if (percentage == 1.0f && pathCurve.isEnclosed) howManyPoints--;
			Vector3[] rotatedPoints;
			float[] posInCurves;
			ArrayList positions;
			ArrayList directions;
			ArrayList tangentsDT;
			ArrayList tangentSpaceMatrixs0;
			ArrayList tangentSpaceMatrixs;
			// The move lookup curve goes to the sampler; the other lookups are applied per section
			// further down.
			CurveLatheOp.GetCurveDividPoints(true, false, false, percentage, false, true, true, pathCurveCharacter_CC, pathCurve, howManyPoints, null, false, false, false, lookupMoveScaleCurveCharacter, doCurveDividTwice,
				out rotatedPoints, out posInCurves, out positions, out directions, out tangentsDT, out tangentSpaceMatrixs0, out tangentSpaceMatrixs);

			// Closing the loop: duplicating the first sample at the end makes the last section
			// land where the first one does.
			if (pathCurve.isEnclosed && percentage == 1.0f)
			{
				positions.Add(positions[0]);
				directions.Add(directions[0]);
				tangentsDT.Add(tangentsDT[0]);
				Vector3[] rotatedPointsClosed = new Vector3[rotatedPoints.Length + 1];
				rotatedPoints.CopyTo(rotatedPointsClosed, 0);
				rotatedPointsClosed[rotatedPointsClosed.Length - 1] = rotatedPoints[0];
				rotatedPoints = rotatedPointsClosed;
				float[] posInCurvesClosed = new float[posInCurves.Length + 1];
				posInCurves.CopyTo(posInCurvesClosed, 0);
				posInCurvesClosed[posInCurvesClosed.Length - 1] = posInCurves[0];
				posInCurves = posInCurvesClosed;
				tangentSpaceMatrixs0.Add(tangentSpaceMatrixs0[0]);
				tangentSpaceMatrixs.Add(tangentSpaceMatrixs[0]);
			}

			StackPoint[] sps = new StackPoint[rotatedPoints.Length];
			for (int i = 0; i < sps.Length; i++)
			{
				sps[i] = new StackPoint();
				sps[i].vPos = rotatedPoints[i];
				sps[i].vDir = (Vector3)directions[i];
				sps[i].vTangentDT = (Vector3)tangentsDT[i];
				sps[i].posInCurve = posInCurves[i];
				// Spline tangent-space matrices are kept only when that option is on; otherwise
				// refMat stays null and frames are propagated from the direction alone.
				if (UsingSplineTangentSpaceMatrix)
				{
					sps[i].refMat = (ReferenceMatrix)tangentSpaceMatrixs[i];
				}
			}
			rotatedPoints = null;
			posInCurves = null;
			directions.Clear();

			// Start direction is the first sample's tangent, or the chord to the second sample
			// when the normalised tangent is not close to unit length or the path is a line list.
			Vector3 vPosFirst = sps[0].vDir;
			vPosFirst.Normalize();
			if (Math.Abs(1f - vPosFirst.Length()) > 0.1f || pathCurveCharacter_CC.lineList)
				vPosFirst = sps[1].vPos - sps[0].vPos;
			Vector3 vUp;

			// vUp is crossed with the world axis along which the direction has the smallest
			// component, the axis least parallel to it; e.g. direction (0.1, 0.9, 0.4) is crossed
			// with X, giving (0, 0.4, -0.9).
			if (Math.Abs(vPosFirst.X) <= Math.Abs(vPosFirst.Y) && Math.Abs(vPosFirst.X) <= Math.Abs(vPosFirst.Z))
			{
				vUp = Vector3.Cross(vPosFirst, new Vector3(1f, 0f, 0f));
			}
			else if (Math.Abs(vPosFirst.Y) <= Math.Abs(vPosFirst.X) && Math.Abs(vPosFirst.Y) <= Math.Abs(vPosFirst.Z))
			{
				vUp = Vector3.Cross(vPosFirst, new Vector3(0f, 1f, 0f));
			}
			else
			{
				vUp = Vector3.Cross(vPosFirst, new Vector3(0f, 0f, 1f));
			}

			// mat is the path's start frame: its rows are the direction, the up vector and their
			// cross product, translated to the first sample.
			Matrix mat = Matrix.Translation(sps[0].vPos);
			Vector3 v1 = My3DUtil.NormalizeVector3(vPosFirst);
			Vector3 v2 = My3DUtil.NormalizeVector3(vUp);
			Vector3 v3 = Vector3.Cross(v1, v2);
			// A zero direction means the path start has no usable tangent; the caller then drops
			// the binding.
			if (v1 == Vector3.Zero)
			{
				return false;
			}
			else
			{
				mat.M11 = v1.X;
				mat.M12 = v1.Y;
				mat.M13 = v1.Z;
				mat.M21 = v2.X;
				mat.M22 = v2.Y;
				mat.M23 = v2.Z;

				mat.M31 = v3.X;
				mat.M32 = v3.Y;
				mat.M33 = v3.Z;
			}

			// sections[0].matrix is the only section frame kept after binding, the axis curve's
			// start frame. It is rotated so its X axis points along the path start: a half turn
			// about local Y when the two are opposite, no turn when they already agree.
			Matrix matTangent = sections[0].matrix.matrix;
			Vector3 upObj = new Vector3(matTangent.M11, matTangent.M12, matTangent.M13);
			Vector3 rotateAxisObj = My3DUtil.NormalizeVector3(Vector3.Cross(upObj, v1));
			float angleObj = 0f;
			if (rotateAxisObj == Vector3.Zero)
			{
				rotateAxisObj = new Vector3(0f, 1f, 0f);
				if (Vector3.Dot(upObj, v1) < 0f)
					angleObj = (float)Math.PI;
			}
			else angleObj = My3DUtil.GetAngleBetweenTwoVectors(upObj, v1, rotateAxisObj);
			// The axis is taken into matTangent's local space first, so the rotation is applied
			// within that frame.
			rotateAxisObj = Vector3.TransformNormal(rotateAxisObj, Matrix.Invert(matTangent));
			matTangent = Matrix.RotationAxis(rotateAxisObj, angleObj) * matTangent;

			// matAlignFirstVertex maps section-local offsets into the path start frame: for the
			// first section, with m equal to mat, offset × matTangent × inverse(mat) × mat is
			// offset × matTangent, so the mesh keeps its place at the start and only turns to
			// follow the path.
			Matrix matAlignFirstVertexR = matTangent * Matrix.Invert(mat);
			Matrix matAlignFirstVertex = matAlignFirstVertexR;

			// With AutoAlignStartPos the axis start's translation is replaced by the path start,
			// so the mesh moves onto the path start instead of staying where it was.
			if (AutoAlignStartPos)
			{
				Matrix matAlignFirstVertexRtt = matTangent;
				matAlignFirstVertexRtt.M41 = mat.M41;
				matAlignFirstVertexRtt.M42 = mat.M42;
				matAlignFirstVertexRtt.M43 = mat.M43;
				matAlignFirstVertex = matAlignFirstVertexRtt * Matrix.Invert(mat);
			}

			// For a closed path used in full, a first propagation over the whole loop measures how
			// far the last frame's Y axis has rolled from the first. That roll divided by the step
			// count is spread evenly along the loop later so the ends meet; e.g. 0.6 rad over
			// 10001 frames gives 0.6 / 10000 = 0.00006 rad per step.
			float angleOfRotateX_Old = 0.0f;
			if (pathCurve.isEnclosed && percentage == 1.0f)
			{
				Matrix matPre = mat;
				ReferenceMatrix matTSMPre = null;
				ReferenceVector3 matTSM_DTPre = null;
				Matrix[] mats = new Matrix[sps.Length];
				for (int i = 0; i < sps.Length; i++)
				{
					StackPoint sp = sps[i];
					// Each frame starts as a copy of the previous one moved to the sample, then is
					// turned by the smallest rotation taking its X axis onto the sample direction,
					// which carries the roll forward without sudden flips.
					Matrix m = matPre;
					m.M41 = sp.vPos.X;
					m.M42 = sp.vPos.Y;
					m.M43 = sp.vPos.Z;
					Vector3 vDir = My3DUtil.NormalizeVector3(sps[i].vDir);
					vDir.Normalize();
					// Line-list paths and samples without a tangent take their direction from
					// neighbouring samples: the sum of the normalised incoming and outgoing steps,
					// or a one-sided difference at open ends.
					if (vDir == Vector3.Zero || pathCurveCharacter_CC.lineList)
					{
						if (pathCurveCharacter_CC.lineList)
						{
							if (i == 0 && !pathCurve.isEnclosed) vDir = sps[1].vPos - sps[0].vPos;
							else if (i == (sps.Length - 1) && !pathCurve.isEnclosed) vDir = sps[sps.Length - 1].vPos - sps[sps.Length - 2].vPos;
							else
							{
								StackPoint spPre = sps[((sps.Length + i - 1) % sps.Length)];
								StackPoint spNext = sps[((i + 1) % sps.Length)];
								Vector3 vPre = sp.vPos - spPre.vPos;
								Vector3 vNext = spNext.vPos - sp.vPos;
								vPre.Normalize();
								vNext.Normalize();
								vDir = vPre + vNext;
							}
						}
						else
						{
							if (pathCurve.isEnclosed || i < (sps.Length - 1))
								vDir = sps[((i + 1) % sps.Length)].vPos - sp.vPos;
							else
							{
								StackPoint spPre = sps[i - 1];
								vDir = sp.vPos - spPre.vPos;
							}
						}
						vDir = My3DUtil.NormalizeVector3(vDir);
					}
					if (vDir != Vector3.Zero)
					{
						Vector3 v101 = new Vector3(m.M11, m.M12, m.M13);
						Vector3 vTarget = vDir;
						Vector3 vSource = v101;

						float angle = My3DUtil.GetAngleBetweenTwoVectors(vSource, vTarget);
						Vector3 axis;
						// Near a half turn the cross product is unreliable, so the axis comes from
						// the step between the previous and the current origin instead.
						if (Vector3.Dot(vTarget, vSource) < 0f && Math.Abs(angle - (float)Math.PI) < My3DUtil.snapRangeAngleRadian)
						{
							Vector3 v102 = new Vector3(m.M41 - matPre.M41, m.M42 - matPre.M42, m.M43 - matPre.M43);
							axis = My3DUtil.NormalizeVector3(Vector3.Cross(vSource, v102));
						}
						else
							axis = My3DUtil.NormalizeVector3(Vector3.Cross(vSource, vTarget));
						if (axis != Vector3.Zero)
						{
							axis = Vector3.TransformNormal(axis, Matrix.Invert(m));
							m = Matrix.RotationAxis(axis, angle) * m;
						}
					}
					// With tangent-space matrices, the first sample stores the offset from its
					// spline matrix to the propagated frame, and later frames are that offset
					// times their own spline matrix.
					if (i == 0)
					{
						if (sp.refMat != null)
						{
							matTSM_DTPre = new ReferenceVector3(new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23));
							matTSMPre = new ReferenceMatrix(m * Matrix.Invert(sp.refMat.matrix));
						}
					}
					else if (matTSMPre != null && sp.refMat != null)
					{
						// A spline matrix's Y and Z rows are negated when its Y axis points
						// against the previous sample's, and the result's Y and Z are negated when
						// its Z axis opposes the propagated frame, keeping the orientation
						// continuous.
						if (matTSM_DTPre != null && Vector3.Dot(matTSM_DTPre.v, new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23)) < 0)
						{
							sp.refMat.matrix.M21 = -sp.refMat.matrix.M21;
							sp.refMat.matrix.M22 = -sp.refMat.matrix.M22;
							sp.refMat.matrix.M23 = -sp.refMat.matrix.M23;
							sp.refMat.matrix.M31 = -sp.refMat.matrix.M31;
							sp.refMat.matrix.M32 = -sp.refMat.matrix.M32;
							sp.refMat.matrix.M33 = -sp.refMat.matrix.M33;
						}
						matTSM_DTPre = new ReferenceVector3(new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23));
						Matrix mat2 = matTSMPre.matrix * sp.refMat.matrix;
						{
							Vector3 vZ1 = new Vector3(mat2.M31, mat2.M32, mat2.M33);
							Vector3 vZ2 = new Vector3(m.M31, m.M32, m.M33);
							if (Vector3.Dot(vZ1, vZ2) < 0)
							{
								mat2.M21 = -mat2.M21;
								mat2.M22 = -mat2.M22;
								mat2.M23 = -mat2.M23;
								mat2.M31 = -mat2.M31;
								mat2.M32 = -mat2.M32;
								mat2.M33 = -mat2.M33;
							}
						}

						m = mat2;
					}
					mats[i] = m;
					matPre = m;
				}

				Matrix mat00 = mats[0];
				Matrix mat01 = mats[mats.Length - 1];
				Vector3 vec1 = Vector3.TransformNormal(new Vector3(0f, 1f, 0f), mat00);
				Vector3 vec2 = Vector3.TransformNormal(new Vector3(0f, 1f, 0f), mat01);
				Vector3 vec3 = Vector3.TransformNormal(new Vector3(1f, 0f, 0f), mat00);
				angleOfRotateX_Old = My3DUtil.GetAngleBetweenTwoVectors(vec2, vec1, vec3) / (mats.Length - 1);
			}

			// Pass 0 only records where each section origin lands; pass 1 uses those points for
			// AutoOrient and then moves the vertices.
			bool scaleLockedY = ScaleLockedY;
			bool scaleLockedZ = ScaleLockedZ;
			ArrayList orientationPoints = new ArrayList();
			for (int i1 = 0; i1 < 2; i1++)
			{
				// targetMatrixOrientation stays identity in pass 0 and whenever AutoOrient is off.
				Matrix targetMatrixOrientation = Matrix.Identity;
				if (i1 == 1)
				{
					// AutoOrient turns the local X axis toward the line from the first to the
					// second recorded origin, expressed in the start frame's space.
					if (AutoOrient)
					{
						Vector3 targetOrientation = (Vector3)orientationPoints[1] - (Vector3)orientationPoints[0];
						targetOrientation = Vector3.TransformNormal(targetOrientation, Matrix.Invert(mat));
						targetOrientation = My3DUtil.NormalizeVector3(targetOrientation);
						if (targetOrientation != Vector3.Zero)
						{
							// If that line already lies along X the cross product is zero and no
							// orientation is applied.
							Vector3 rotationAxis = My3DUtil.NormalizeVector3(Vector3.Cross(new Vector3(1f, 0f, 0f), targetOrientation));
							if (rotationAxis != Vector3.Zero)
							{
								float angle = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(1f, 0f, 0f), targetOrientation);
								targetMatrixOrientation = Matrix.RotationAxis(rotationAxis, angle);
							}
						}
					}
				}
				Matrix matP = mat;
				ReferenceMatrix matTSMP = null;
				ReferenceVector3 matTSM_DTP = null;
				// Accumulated twist angle carried from sample to sample; reset at the start of
				// each pass so both passes compute the same angles.
				float angleOfRotateX_Base = 0.0f;

				for (int i = 0; i < sps.Length; i++)
				{
					StackPoint sp = sps[i];
					// Same frame propagation as the closed-loop pre-pass; the open ends use
					// one-sided differences only when the path is open or only partly used.
					Matrix m = matP;
					m.M41 = sp.vPos.X;
					m.M42 = sp.vPos.Y;
					m.M43 = sp.vPos.Z;
					Vector3 vDir = My3DUtil.NormalizeVector3(sps[i].vDir);
					vDir.Normalize();
					if (vDir == Vector3.Zero || pathCurveCharacter_CC.lineList)
					{
						if (pathCurveCharacter_CC.lineList)
						{
							if (i == 0)
							{
								if (!pathCurve.isEnclosed || percentage != 1.0f)
								{
									vDir = sps[1].vPos - sps[0].vPos;
								}
								else
								{
									StackPoint spPre = sps[sps.Length - 1];
									StackPoint spNext = sps[(i + 1) % sps.Length];
									Vector3 vPre = sp.vPos - spPre.vPos;
									Vector3 vNext = spNext.vPos - sp.vPos;
									vPre.Normalize();
									vNext.Normalize();
									vDir = vPre + vNext;
								}
							}
							else if (i == (sps.Length - 1))
							{
								if (!pathCurve.isEnclosed || percentage != 1.0f)
								{
									vDir = sps[sps.Length - 1].vPos - sps[sps.Length - 2].vPos;
								}
								else
								{
									StackPoint spPre = sps[(sps.Length + i - 1) % sps.Length];
									StackPoint spNext = sps[0];
									Vector3 vPre = sp.vPos - spPre.vPos;
									Vector3 vNext = spNext.vPos - sp.vPos;
									vPre.Normalize();
									vNext.Normalize();
									vDir = vPre + vNext;
								}
							}
							else
							{
								StackPoint spPre = sps[((sps.Length + i - 1) % sps.Length)];
								StackPoint spNext = sps[((i + 1) % sps.Length)];
								Vector3 vPre = sp.vPos - spPre.vPos;
								Vector3 vNext = spNext.vPos - sp.vPos;
								vPre.Normalize();
								vNext.Normalize();
								vDir = vPre + vNext;
							}
						}
						else
						{
							if (i < (sps.Length - 1) || (pathCurve.isEnclosed && percentage == 1.0f))
								vDir = sps[((i + 1) % sps.Length)].vPos - sp.vPos;
							else
							{
								StackPoint spPre = sps[i - 1];
								vDir = sp.vPos - spPre.vPos;
							}
						}
						vDir = My3DUtil.NormalizeVector3(vDir);
					}
					if (vDir != Vector3.Zero)
					{
						Vector3 v101 = new Vector3(m.M11, m.M12, m.M13);
						Vector3 vTarget = vDir;
						Vector3 vSource = v101;

						float angle = My3DUtil.GetAngleBetweenTwoVectors(vSource, vTarget);
						Vector3 axis;
						if (Vector3.Dot(vTarget, vSource) < 0f && Math.Abs(angle - (float)Math.PI) < My3DUtil.snapRangeAngleRadian)
						{
							Vector3 v102 = new Vector3(m.M41 - matP.M41, m.M42 - matP.M42, m.M43 - matP.M43);
							axis = My3DUtil.NormalizeVector3(Vector3.Cross(vSource, v102));
						}
						else
							axis = My3DUtil.NormalizeVector3(Vector3.Cross(vSource, vTarget));
						if (axis != Vector3.Zero)
						{
							axis = Vector3.TransformNormal(axis, Matrix.Invert(m));
							m = Matrix.RotationAxis(axis, angle) * m;
						}
					}
					if (i == 0)
					{
						if (sp.refMat != null)
						{
							matTSM_DTP = new ReferenceVector3(new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23));
							matTSMP = new ReferenceMatrix(m * Matrix.Invert(sp.refMat.matrix));
						}
					}
					else if (matTSMP != null && sp.refMat != null)
					{
						if (matTSM_DTP != null && Vector3.Dot(matTSM_DTP.v, new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23)) < 0)
						{
							sp.refMat.matrix.M21 = -sp.refMat.matrix.M21;
							sp.refMat.matrix.M22 = -sp.refMat.matrix.M22;
							sp.refMat.matrix.M23 = -sp.refMat.matrix.M23;
							sp.refMat.matrix.M31 = -sp.refMat.matrix.M31;
							sp.refMat.matrix.M32 = -sp.refMat.matrix.M32;
							sp.refMat.matrix.M33 = -sp.refMat.matrix.M33;
						}
						matTSM_DTP = new ReferenceVector3(new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23));
						Matrix mat2 = matTSMP.matrix * sp.refMat.matrix;
						{
							Vector3 vZ1 = new Vector3(mat2.M31, mat2.M32, mat2.M33);
							Vector3 vZ2 = new Vector3(m.M31, m.M32, m.M33);
							if (Vector3.Dot(vZ1, vZ2) < 0)
							{
								mat2.M21 = -mat2.M21;
								mat2.M22 = -mat2.M22;
								mat2.M23 = -mat2.M23;
								mat2.M31 = -mat2.M31;
								mat2.M32 = -mat2.M32;
								mat2.M33 = -mat2.M33;
							}
						}

						m = mat2;
					}

					matP = m;
					// Spreads the closed-loop roll correction: sample i gets i times the per-step
					// angle.
					if (angleOfRotateX_Old != 0.0f)
					{
						m = Matrix.RotationX(angleOfRotateX_Old * i) * m;
					}

					// Twist accumulates: each sample adds twistScale × numTwist × 2π / (n − 2),
					// with nothing added at the first. With numTwist 1, a constant scale of 1 and
					// n − 2 = 9999, sample 9999 reaches 2π, one full turn; angleOffset is added on
					// top without accumulating.
					Matrix matTwist = Matrix.Identity;
					float twistScale = 1f;
					if (lookupTwistScaleCurveCharacter != null)
					{
						// Lookup position is i / (n − 2), e.g. 5000 / 10000 = 0.5. When n is 2 the
						// division gives infinity or NaN and the lookup is skipped.
						float lookupTwistPosInCurve = (float)(i) / (float)(sps.Length - 2);
						if (!float.IsInfinity(lookupTwistPosInCurve) && !float.IsNaN(lookupTwistPosInCurve))
						{
							twistScale = CurveLatheOp.GetScaleOffsetFromCurve(lookupTwistScaleCurveCharacter, lookupTwistPosInCurve);
						}
					}
					float twistPersentage = 1f / (sps.Length - 2);
					if (i == 0) twistPersentage = 0f;
					float angleOfRotateX_Twist = angleOfRotateX_Base + twistScale * twistPersentage * numTwist * 2 * (float)Math.PI;
					matTwist = Matrix.RotationX(angleOfRotateX_Twist + angleOffset);
					angleOfRotateX_Base = angleOfRotateX_Twist;

					Matrix matS = Matrix.Identity;
					// Scaling applies only to sections that received vertices; a locked axis stays
					// at 1.
					if(lookupScaleCurveCharacter!=null && !sections[i].isEmpty)
                    {
						float lookupScalePosInCurve = (float)(i) / (float)(sps.Length - 2);
						if (!float.IsInfinity(lookupScalePosInCurve) && !float.IsNaN(lookupScalePosInCurve))
						{
							// The Y-Z plane flag is passed separately for each axis's lookup.
							float scaleOffsetY = CurveLatheOp.GetScaleOffsetFromCurve(lookupScaleCurveCharacter, lookupScalePosInCurve, ScaleY_YZPlane);
							float scaleOffsetZ = CurveLatheOp.GetScaleOffsetFromCurve(lookupScaleCurveCharacterZ, lookupScalePosInCurve, ScaleZ_YZPlane);
							matS = Matrix.Scaling(1f, scaleLockedY ? 1f : scaleOffsetY, scaleLockedZ ? 1f : scaleOffsetZ);
						}
					}

					Matrix matR = Matrix.Identity;
					// Radius offset: the direction is the Y-Z part of the alignment translation,
					// how far the mesh start sits across the path; offsets shorter than 10 ×
					// VolumeScaleSnapRange are ignored. The curve's X offset times the path length
					// is applied along that direction, expressed back in pre-alignment space.
					if (lookupRadiusCurveCharacter != null)
					{
						Vector3 directionR = new Vector3(0f, matAlignFirstVertex.M42, matAlignFirstVertex.M43);
						if (directionR.Length() < 10f * My3DUtil.VolumeScaleSnapRange) directionR = Vector3.Zero;
						directionR = My3DUtil.NormalizeVector3(directionR);
						if (directionR != Vector3.Zero)
						{
							float lookupRadiusPosInCurve = (float)(i) / (float)(sps.Length - 2);
							if (!float.IsInfinity(lookupRadiusPosInCurve) && !float.IsNaN(lookupRadiusPosInCurve))
							{
								matR = Matrix.Translation(Vector3.TransformNormal(((CurveLatheOp.GetXOffsetFromCurve(lookupRadiusCurveCharacter, lookupRadiusPosInCurve, pathCurve.TotalLength) * directionR)), Matrix.Invert(matAlignFirstVertex)));
							}
						}
					}



					// Offsets are row vectors, so these apply left to right: scale, orientation,
					// radius shift, start alignment, twist, and finally the sample frame m.
					Matrix mTotal = matS * targetMatrixOrientation * matR * matAlignFirstVertex * matTwist;
					// Pass 0 stores the image of the section origin for AutoOrient.
					if (i1 == 0)
					{
						Vector3 vPos = Vector3.TransformCoordinate(Vector3.Zero, mTotal * m);
						orientationPoints.Add(vPos);
					}
					else
					{
						Matrix mediaMatrix = Matrix.Identity;
						// Section i is placed by sample i.
						if (i > -1 || i < sections.Length) sections[i].Transform(m, mediaMatrix * mTotal, alignToX, alignToY, alignToZ);
						else
							if (AbstractGraphicWindow.DebugingStatic)
							throw new Exception();
					}
				}
			}
			return true;
		}

		/// <summary>
		/// One path or axis sample: position, tangent, second tangent, parameter along the curve
		/// and optional spline tangent-space matrix.
		/// </summary>
		private class StackPoint
		{
			public Vector3 vPos;
			public Vector3 vDir;
			public Vector3 vTangentDT;
			public float posInCurve;
			public ReferenceMatrix refMat;
		}

		/// <summary>
		/// Builds the operation's binding under a wait cursor, then records smooth-group info and
		/// restore data (current positions and normals) for every bound component, which Restore
		/// and Apply later read.
		/// </summary>
		private void CreateModifySection(ArrayList characters, CurveCharacter axisCurve)
		{
			Cursor currentCursor = this.modelDesigner.mainForm.Cursor;
			this.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

			CreateModifySection_Static(characters, axisCurve, this.numSections, ref this.sections, ref this.componentInfos);

			if (this.componentInfos != null)
			{
				foreach (VertexPathModifyOp.ComponentInfo ci in this.componentInfos)
				{
					BaseComponent.RecordVertexSmoothGroupInfoRecord(ci.component);
					ci.CreateRestoreInfo();
				}
			}

			this.modelDesigner.mainForm.Cursor = currentCursor;
		}

		/// <summary>
		/// Binds mesh vertices to numSections frames laid along an axis curve. Frames share one
		/// direction from the curve's first point, spaced over the chord for a straight two-point
		/// segment or over the whole curve length otherwise; a curved axis also gives each frame a
		/// refMatrix that follows the curve. Each visible vertex with non-zero weight gets a
		/// section and its position in that section's frame. Afterwards every frame but the first
		/// is dropped.
		/// </summary>
		private static void CreateModifySection_Static(ArrayList characters, CurveCharacter axisCurve, int numSections, ref Section[] sections, ref ArrayList componentInfos)
		{
			if (characters.Count > 0 && axisCurve != null)
			{
				axisCurve.CreateCurvePointMatrixInfos(0);
				Curve curve = (Curve)axisCurve.curves[0];
				if (curve.points.Count > 1)
				{
					// A two-point open segment counts as straight when it is a line list, has no
					// tangent at either end, or both tangents lie within 1 degree of the chord
					// (absolute cosine above cos 1°).
					bool lineDirection = false;
					if (curve.points.Count == 2 && !curve.isEnclosed)
					{
						if (axisCurve.lineList) lineDirection = true;
						else
						{
							CubicPoint cp1 = (CubicPoint)curve.points[0];
							CubicPoint cp2 = (CubicPoint)curve.points[1];
							if (cp1.outTangent == Vector3.Zero && cp2.inTangent == Vector3.Zero)
							{
								lineDirection = true;
							}
							else if (cp1.outTangent != Vector3.Zero && cp2.inTangent != Vector3.Zero)
							{
								Vector3 v1 = My3DUtil.NormalizeVector3(cp2.vPos - cp1.vPos);
								Vector3 vOut = My3DUtil.NormalizeVector3(cp1.outTangent);
								float angleOut = Math.Abs(Vector3.Dot(v1, vOut));
								Vector3 vIn = My3DUtil.NormalizeVector3(cp2.inTangent);
								float angleIn = Math.Abs(Vector3.Dot(v1, vIn));
								float angle = (float)Math.Cos(Geometry.DegreeToRadian(1f));
								if (angleOut > angle && angleIn > angle) lineDirection = true;
							}
						}
					}

					Vector3 vCenter = Vector3.Zero;
					Vector3 vDirection = Vector3.Zero;
					// The frame origin and X direction come from GetPointInfo for the curve's
					// points 0 and 1.
					axisCurve.GetPointInfo(0, 0, out vCenter);
					axisCurve.GetPointInfo(0, 1, out vDirection);

					Vector3 vDirectionOriginal = vDirection - vCenter;
					Vector3 vDirectionNormalized = vDirectionOriginal;
					vDirectionNormalized = My3DUtil.NormalizeVector3(vDirectionNormalized);

					if (vDirectionNormalized != Vector3.Zero)
					{
						// For a curved axis the frames are spread over the full curve length along
						// that direction, then bent by refMatrix below.
						if (!lineDirection) vDirectionOriginal = curve.TotalLength * vDirectionNormalized;
						// The X axis is built in the view definition's space and mapped back, so
						// the frame's Y and Z follow that view setup.
						vDirectionNormalized = Vector3.TransformNormal(vDirectionNormalized, Matrix.Invert(AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));

						Matrix matrixOriginal = My3DUtil.BuildMatrixFromXAxis(vDirectionNormalized);
						matrixOriginal *= AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix;
						matrixOriginal.M41 = vCenter.X;
						matrixOriginal.M42 = vCenter.Y;
						matrixOriginal.M43 = vCenter.Z;

						// found tells whether any visible vertex with non-zero weight exists;
						// without one no sections are built.
						float xMin = float.MaxValue;
						float xMax = float.MinValue;
						bool found = false;
						foreach (CharacterHolder ch in characters)
						{
							foreach (Component component in ch.components)
							{
								if (!component.Disabled)
								{
									Component cmp = component;
									if (cmp.Subdivided)
										cmp = (Component)cmp.baseMeshComponent;
									Matrix matrixMeshWorld = cmp.frame.CombinedTransformationMatrix * Matrix.Invert(matrixOriginal);

									foreach (Vertex v in cmp.ar_Vertexs)
                                    {
										if (!BaseVertex.IsHidden(v) && v.weight != 0f)
                                        {
											Vector3 vp = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, matrixMeshWorld);
											if (xMin > vp.X)
												xMin = vp.X;
											if (xMax < vp.X)
												xMax = vp.X;
											found = true;
                                        }
                                    }
								}
							}
						}

						if (found)
						{
							// Spacing is length / numSections, or length / (numSections − 1) for a
							// straight segment so the last section sits on the end point. E.g.
							// length 100 with 10000 sections gives 0.01, and the straight case
							// about 0.010001.
							float fractionLength = vDirectionOriginal.Length() / numSections;
							if (lineDirection) fractionLength = vDirectionOriginal.Length() / (numSections - 1);
							// A zero numSections gives infinity or NaN here, and then no sections
							// are made.
							if (!float.IsInfinity(fractionLength) && !float.IsNaN(fractionLength))
							{
								sections = new Section[numSections];
								componentInfos = new ArrayList();
								axisCurve.CreateCurvePointMatrixInfos(0);
								for (int i = 0; i < sections.Length; i++)
								{
									Matrix matNew = Matrix.Translation(new Vector3(i * fractionLength, 0f, 0f)) * matrixOriginal;
									sections[i] = new Section(matNew);
								}

								if (!lineDirection)
								{
									// Curved axis: samples numSections + 1 points and propagates
									// frames along them as DoDeform_Static does for the path,
									// storing each as a section's refMatrix.
									int howManyPoints = numSections + 1;
									ArrayList positions, directions, tangentDTs, tangentSpaceMatrixs, tangentSpaceMatrixs0;
									Vector3[] rotatedPositions;
									float[] posInCurves;
									CurveLatheOp.GetCurveDividPoints(1f, true, true, true, axisCurve, curve, howManyPoints, null, false, false, false, null, false,
										out rotatedPositions, out posInCurves, out positions, out directions, out tangentDTs, out tangentSpaceMatrixs0, out tangentSpaceMatrixs);

									StackPoint[] sps = new StackPoint[rotatedPositions.Length];
									for (int i = 0; i < sps.Length; i++)
									{
										sps[i] = new StackPoint();
										sps[i].vPos = rotatedPositions[i];
										sps[i].vDir = (Vector3)directions[i];
										sps[i].vTangentDT = (Vector3)tangentDTs[i];
										sps[i].posInCurve = posInCurves[i];
										sps[i].refMat = (ReferenceMatrix)tangentSpaceMatrixs[i];
									}
									rotatedPositions = null;
									posInCurves = null;
									directions.Clear();

									Matrix matP = matrixOriginal;
									ReferenceMatrix matTSMP = null;
									ReferenceVector3 matTSM_DTP = null;
									// The last sample gets no section of its own.
									for (int i = 0; i < sps.Length - 1; i++)
									{
										StackPoint sp = sps[i];
										Matrix m = matP;
										m.M41 = sp.vPos.X;
										m.M42 = sp.vPos.Y;
										m.M43 = sp.vPos.Z;
										Vector3 vDir = My3DUtil.NormalizeVector3(sps[i].vDir);
										vDir.Normalize();
										if (vDir == Vector3.Zero || axisCurve.lineList)
										{
											if (axisCurve.lineList)
											{
												if (i == 0)
												{
													if (!curve.isEnclosed) vDir = sps[1].vPos - sps[0].vPos;
													else
													{
														StackPoint spPre = sps[sps.Length - 1];
														StackPoint spNext = sps[(i + 1) % sps.Length];
														Vector3 vPre = sp.vPos - spPre.vPos;
														Vector3 vNext = spNext.vPos - sp.vPos;
														vPre.Normalize();
														vNext.Normalize();
														vDir = vPre + vNext;
													}
												}
												else if (i == (sps.Length - 1))
												{
													if (!curve.isEnclosed) vDir = sps[sps.Length - 1].vPos - sps[sps.Length - 2].vPos;
													else
													{
														StackPoint spPre = sps[(sps.Length + i - 1) % sps.Length];
														StackPoint spNext = sps[0];
														Vector3 vPre = sp.vPos - spPre.vPos;
														Vector3 vNext = spNext.vPos - sp.vPos;
														vPre.Normalize();
														vNext.Normalize();
														vDir = vPre + vNext;
													}
												}
												else
												{
													StackPoint spPre = sps[((sps.Length + i - 1) % sps.Length)];
													StackPoint spNext = sps[((i + 1) % sps.Length)];
													Vector3 vPre = sp.vPos - spPre.vPos;
													Vector3 vNext = spNext.vPos - sp.vPos;
													vPre.Normalize();
													vNext.Normalize();
													vDir = vPre + vNext;
												}
											}
											else
											{
												if (i < (sps.Length - 1) || curve.isEnclosed) vDir = sps[((i + 1) % sps.Length)].vPos - sp.vPos;
												else
												{
													StackPoint spPre = sps[i - 1];
													vDir = sp.vPos - spPre.vPos;
												}
											}
											vDir = My3DUtil.NormalizeVector3(vDir);
										}
										if (vDir != Vector3.Zero)
										{
											Vector3 v101 = new Vector3(m.M11, m.M12, m.M13);
											Vector3 v2 = vDir;
											Vector3 vSource = v101;

											float angle = My3DUtil.GetAngleBetweenTwoVectors(vSource, v2);
											Vector3 axis;
											if (Vector3.Dot(v2, vSource) < 0f && Math.Abs(angle - (float)Math.PI) < My3DUtil.snapRangeAngleRadian)
											{
												Vector3 v102 = new Vector3(m.M41 - matP.M41, m.M42 - matP.M42, m.M43 - matP.M43);
												axis = My3DUtil.NormalizeVector3(Vector3.Cross(vSource, v102));
											}
											else
												axis = My3DUtil.NormalizeVector3(Vector3.Cross(vSource, v2));
											if (axis != Vector3.Zero)
											{
												axis = Vector3.TransformNormal(axis, Matrix.Invert(m));
												m = Matrix.RotationAxis(axis, angle) * m;
											}
										}
										if (i == 0)
										{
											if (sp.refMat != null)
											{
												matTSM_DTP = new ReferenceVector3(new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23));
												matTSMP = new ReferenceMatrix(m * Matrix.Invert(sp.refMat.matrix));
											}
										}
										else if (matTSMP != null && sp.refMat != null)
										{
											if (matTSM_DTP != null && Vector3.Dot(matTSM_DTP.v, new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23)) < 0)
											{
												sp.refMat.matrix.M21 = -sp.refMat.matrix.M21;
												sp.refMat.matrix.M22 = -sp.refMat.matrix.M22;
												sp.refMat.matrix.M23 = -sp.refMat.matrix.M23;
												sp.refMat.matrix.M31 = -sp.refMat.matrix.M31;
												sp.refMat.matrix.M32 = -sp.refMat.matrix.M32;
												sp.refMat.matrix.M33 = -sp.refMat.matrix.M33;
											}
											matTSM_DTP = new ReferenceVector3(new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23));
											Matrix mat2 = matTSMP.matrix * sp.refMat.matrix;
											{
												Vector3 v1 = new Vector3(mat2.M31, mat2.M32, mat2.M33);
												Vector3 v2 = new Vector3(m.M31, m.M32, m.M33);
												if (Vector3.Dot(v1, v2) < 0)
												{
													mat2.M21 = -mat2.M21;
													mat2.M22 = -mat2.M22;
													mat2.M23 = -mat2.M23;
													mat2.M31 = -mat2.M31;
													mat2.M32 = -mat2.M32;
													mat2.M33 = -mat2.M33;
												}
											}

											m = mat2;
										}
										sections[i].refMatrix = new ReferenceMatrix(m);
										matP = m;
									}
								}

								if (lineDirection)
								{
									foreach (CharacterHolder ch in characters)
									{
										foreach (Component component in ch.components)
										{
											if (!component.Disabled)
											{
												Component cmp = component;
												if (cmp.Subdivided)
													cmp = (Component)cmp.baseMeshComponent;
												Matrix matrixMeshWorld = cmp.frame.CombinedTransformationMatrix * Matrix.Invert(matrixOriginal);
												ArrayList verticesContained = new ArrayList();
												ArrayList pWorlds = new ArrayList();
												ArrayList pOffsets = new ArrayList();
												ArrayList alphas = new ArrayList();
												ArrayList sectionIndexs = new ArrayList();
												foreach (Vertex v in cmp.ar_Vertexs)
												{
													if (!BaseVertex.IsHidden(v) && v.weight != 0f)
													{
														Vector3 vp = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, matrixMeshWorld);
														int index;
														// Straight axis: the index is the X distance in the
														// axis frame rounded to the nearest section and
														// clamped to the first and last. E.g. spacing 0.01
														// and x = 0.034 gives (0.034 + 0.005) / 0.01 = 3.9,
														// so section 3; any negative x gives section 0.
														float index0 = Math.Max(0f, (vp.X + 0.5f * fractionLength) / fractionLength);
														if (float.IsInfinity(index0) || float.IsInfinity(index0)) index = sections.Length - 1;
														else if (index0 < (float)sections.Length)
														{
															index = (int)index0;
															if (index > sections.Length - 1) index = sections.Length - 1;
														}
														else
															index = sections.Length - 1;

														verticesContained.Add(v);
														pWorlds.Add(Vector3.TransformCoordinate(cmp.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, cmp.frame.CombinedTransformationMatrix));
														// pOffsets holds the vertex in the section's own
														// frame, preferring refMatrix; deformation later
														// re-places that offset with the section's new
														// frame.
														pOffsets.Add(Vector3.TransformCoordinate(cmp.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, cmp.frame.CombinedTransformationMatrix * Matrix.Invert(sections[index].refMatrix == null ? sections[index].matrix.matrix : sections[index].refMatrix.matrix)));
														alphas.Add(v.weight);
														sectionIndexs.Add(index);
													}
												}

												if (verticesContained.Count > 0)
												{
													componentInfos.Add(new ComponentInfo(cmp, verticesContained, pWorlds, pOffsets, alphas, sectionIndexs));
												}
											}
										}
									}
								}
								else
								{
									foreach (CharacterHolder ch in characters)
									{
										foreach (Component component in ch.components)
										{
											if (!component.Disabled)
											{
												Component cmp = component;
												if (cmp.Subdivided)
													cmp = (Component)cmp.baseMeshComponent;
												ArrayList verticesContained = new ArrayList();
												ArrayList pWorlds = new ArrayList();
												ArrayList pOffsets = new ArrayList();
												ArrayList alphas = new ArrayList();
												ArrayList sectionIndexs = new ArrayList();
												foreach (Vertex v in cmp.ar_Vertexs)
												{
													if (!BaseVertex.IsHidden(v) && v.weight != 0f)
													{
														// Curved axis: each vertex goes to the section whose
														// origin is nearest in world space, a search over
														// every section for each vertex.
														Vector3 vp = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, cmp.frame.CombinedTransformationMatrix);
														float xMax1 = float.MaxValue;
														int index = -1;
														for (int ij = 0; ij < sections.Length; ij++)
														{
															Vector3 p1 = new Vector3(sections[ij].matrix.matrix.M41, sections[ij].matrix.matrix.M42, sections[ij].matrix.matrix.M43);
															if (sections[ij].refMatrix != null) p1 = new Vector3(sections[ij].refMatrix.matrix.M41, sections[ij].refMatrix.matrix.M42, sections[ij].refMatrix.matrix.M43);
															float xMax2 = (vp - p1).Length();
															if (xMax2 < xMax1)
															{
																xMax1 = xMax2;
																index = ij;
															}
														}
														if (index > -1)
														{
															verticesContained.Add(v);
															pWorlds.Add(Vector3.TransformCoordinate(cmp.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, cmp.frame.CombinedTransformationMatrix));
															pOffsets.Add(Vector3.TransformCoordinate(cmp.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, cmp.frame.CombinedTransformationMatrix * Matrix.Invert(sections[index].refMatrix == null ? sections[index].matrix.matrix : sections[index].refMatrix.matrix)));
															alphas.Add(v.weight);
															sectionIndexs.Add(index);
														}
													}
												}

												if (verticesContained.Count > 0)
												{
													componentInfos.Add(new ComponentInfo(cmp, verticesContained, pWorlds, pOffsets, alphas, sectionIndexs));
												}
											}
										}
									}
								}
								// Vertices are handed to their sections and the temporary frames
								// are then dropped; only sections[0].matrix survives, which
								// DoDeform_Static reads as the axis start frame.
								foreach (VertexPathModifyOp.ComponentInfo v in componentInfos) v.TransferDataToSection(sections);
								for (int i = 0; i < sections.Length; i++)
								{
									sections[i].refMatrix = null;
									if (i != 0)
									{
										sections[i].matrix = null;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// One cross-section of the binding: its frames are needed only while binding, and its
		/// ComponentUnits hold the bound vertices grouped by component.
		/// </summary>
		public class Section
		{
			public ReferenceMatrix matrix = null;
			public ReferenceMatrix refMatrix = null;
			private ArrayList componentUnits = null;
			/// <summary>
			/// A section with no vertices has no units; DoDeform_Static skips the scale lookup for
			/// it.
			/// </summary>
			public bool isEmpty { get { return componentUnits == null; } }

			public Section()
			{
			}

			public Section(Matrix matrix)
			{
				this.matrix = new ReferenceMatrix(matrix);
			}

			/// <summary>
			/// Adds a vertex with a precomputed world position and section-local offset, creating
			/// the component's unit on first use.
			/// </summary>
			public void AddVertex(Component component, Vertex vertex, Vector3 worldPos, Vector3 pos, float weight)
			{
				if (this.componentUnits == null) this.componentUnits = new ArrayList();
				ComponentUnit unit = null;
				foreach (ComponentUnit cpu in this.componentUnits)
				{
					if (cpu.component == component)
					{
						unit = cpu;
						break;
					}
				}
				if (unit == null)
				{
					unit = new ComponentUnit(component);
					this.componentUnits.Add(unit);
				}

				unit.AddVertex(vertex, worldPos, pos, weight);
			}

			/// <summary>
			/// Variant that computes the offset from the vertex's current position and this
			/// section's frame, preferring refMatrix.
			/// </summary>
			public void AddVertex(Component component, Vertex vertex)
			{
				if (this.componentUnits == null) this.componentUnits = new ArrayList();
				ComponentUnit unit = null;
				foreach (ComponentUnit cpu in this.componentUnits)
				{
					if (cpu.component == component)
					{
						unit = cpu;
						break;
					}
				}
				if (unit == null)
				{
					unit = new ComponentUnit(component);
					this.componentUnits.Add(unit);
				}
				unit.AddVertex(vertex, component.frame.CombinedTransformationMatrix * Matrix.Invert(this.refMatrix == null ? this.matrix.matrix : this.refMatrix.matrix));
			}

			/// <summary>
			/// Re-places all vertices of this section; a section without vertices does nothing.
			/// </summary>
			public void Transform(Matrix targetMatrix, Matrix mediaMatrix, bool alignToX, bool alignToY, bool alignToZ)
			{
				if (this.componentUnits != null)
					foreach (ComponentUnit cpu in this.componentUnits)
						cpu.Transform(targetMatrix, mediaMatrix, alignToX, alignToY, alignToZ);
			}

			/// <summary>
			/// Bound vertices of one component within one section.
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
				/// Places each vertex at its stored offset under mediaMatrix × targetMatrix,
				/// optionally turns the frame so one local axis points along a world axis, blends
				/// with the original world position by weight, converts back to component space and
				/// clamps. Skipped when the component or its character is gone.
				/// </summary>
				public void Transform(Matrix targetMatrix, Matrix mediaMatrix, bool alignToX, bool alignToY, bool alignToZ)
				{
					if (this.component.characterHolder == null || this.component.characterHolder.disposed) return;
					if (!this.component.ContainsInCharacterHolder) return;
					// mediaMatrix carries the per-section scale, radius, alignment and twist;
					// targetMatrix is the path frame.
					Matrix m0 = mediaMatrix * targetMatrix;
					Matrix m1;
					if (alignToX || alignToY || alignToZ)
					{
						Vector3 x0 = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(1f, 0f, 0f), m0));
						Vector3 y0 = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0f, 1f, 0f), m0));
						Vector3 z0 = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0f, 0f, 1f), m0));
						Vector3 x1 = new Vector3(1f, 0f, 0f);
						float angle = 0;
						// The frame turns by the angle between its chosen local axis and the world
						// axis, about their cross product in the frame's local space; when they
						// are already parallel the angle stays 0.
						if (alignToX)
						{
							x1 = My3DUtil.NormalizeVector3(Vector3.Cross(x0, new Vector3(1f, 0f, 0f)));
							if (x1 != Vector3.Zero)
								angle = My3DUtil.GetAngleBetweenTwoVectors(x0, new Vector3(1f, 0f, 0f));
						}
						else if (alignToY)
						{
							x1 = My3DUtil.NormalizeVector3(Vector3.Cross(y0, new Vector3(0f, 1f, 0f)));
							if (x1 != Vector3.Zero)
								angle = My3DUtil.GetAngleBetweenTwoVectors(y0, new Vector3(0f, 1f, 0f));
						}
						else if (alignToZ)
						{
							x1 = My3DUtil.NormalizeVector3(Vector3.Cross(z0, new Vector3(0f, 0f, 1f)));
							if (x1 != Vector3.Zero)
								angle = My3DUtil.GetAngleBetweenTwoVectors(z0, new Vector3(0f, 0f, 1f));
						}
						x1 = Vector3.TransformNormal(x1, Matrix.Invert(m0));
						m0 = Matrix.RotationAxis(x1, angle) * m0;
					}
					// m1 takes world results back into component space.
					m1 = Matrix.Invert(component.frame.CombinedTransformationMatrix);
					foreach (VertexHolder vh in this.vertexHolders)
					{
						// Vertices removed from their component since binding are skipped.
						if (!BaseVertex.ContainedInComponent(vh.vertex))
                        {
							continue;
                        }
						Vector3 v = Vector3.TransformCoordinate(vh.position, m0);
						// Weight blends the deformed and original positions: weight 0.5 with
						// deformed (2,0,0) and original (0,0,0) gives (1,0,0); weight 1 follows
						// the path fully.
						v = vh.weight * v + (1 - vh.weight) * vh.worldPosition;
						v = Vector3.TransformCoordinate(v, m1);
						// NaN or infinite coordinates become 0 and magnitudes are capped at
						// Util.maxPosValue, keeping positions finite whatever the frames produce.
						if (float.IsInfinity(v.X) || float.IsNaN(v.X)) v.X = 0f;
						if (float.IsInfinity(v.Y) || float.IsNaN(v.Y)) v.Y = 0f;
						if (float.IsInfinity(v.Z) || float.IsNaN(v.Z)) v.Z = 0f;
						if (Math.Abs(v.X) > Util.maxPosValue) v.X = Math.Sign(v.X) * Util.maxPosValue;
						if (Math.Abs(v.Y) > Util.maxPosValue) v.Y = Math.Sign(v.Y) * Util.maxPosValue;
						if (Math.Abs(v.Z) > Util.maxPosValue) v.Z = Math.Sign(v.Z) * Util.maxPosValue;
						vh.vertex.component.ar_VertexGeometryInfos[vh.vertex.vertexIndexInArray].vPos_XXX = v;
					}
				}

				/// <summary>
				/// Bound vertex with its section-local offset, its world position at binding time
				/// and its weight.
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

					/// <summary>
					/// Takes the weight and both positions from the vertex's current state.
					/// </summary>
					public VertexHolder(Vertex vertex, Matrix matrix)
					{
						this.vertex = vertex;
						this.weight = vertex.weight;
						this.position = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, matrix);
						this.worldPosition = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, this.vertex.component.frame.CombinedTransformationMatrix);
					}

				}

			}
		}

		/// <summary>
		/// Binding and restore data for one component. vertices and the ar* arrays are parallel
		/// (vertex i sits in section arSectionIndex[i] at offset arOffsetPosition[i]); vertices2
		/// adds symmetric partners, and after CreateRestoreInfo vertexPositonsOriginal is parallel
		/// to vertices2.
		/// </summary>
		public class ComponentInfo
		{
			public ArrayList vertices = new ArrayList();
			public ArrayList vertices2 = new ArrayList();
			public Component component;
			public string characterName;
			public string componentName;
			public int[] vertexIndices;
			public ArrayList vertexPositonsOriginal = new ArrayList();
			public ArrayList normalsOriginal;
			public ArrayList vertexNormalsCustomizedFlags;
			public bool normalsModified;
			public ArrayList vertsP = new ArrayList();
			public ArrayList vertsN = new ArrayList();
			public Vector3[] arWorldPosition;
			public Vector3[] arOffsetPosition;
			public float[] arWeight;
			public int[] arSectionIndex;

			public ComponentInfo()
			{
			}

			/// <summary>
			/// Copies the parallel lists into arrays and fills the symmetry lists; every list must
			/// have the same length as vertices.
			/// </summary>
			public ComponentInfo(Component component, ArrayList vertices, ArrayList arWorldPosition, ArrayList arOffsetPosition, ArrayList arWeight, ArrayList arSectionIndex)
			{
				this.component = component;
				this.arWorldPosition = new Vector3[arWorldPosition.Count];
				for (int i = 0; i < this.arWorldPosition.Length; i++) this.arWorldPosition[i] = (Vector3)arWorldPosition[i];
				this.arOffsetPosition = new Vector3[arOffsetPosition.Count];
				for (int i = 0; i < this.arOffsetPosition.Length; i++) this.arOffsetPosition[i] = (Vector3)arOffsetPosition[i];
				this.arWeight = new float[arWeight.Count];
				for (int i = 0; i < this.arWeight.Length; i++) this.arWeight[i] = (float)arWeight[i];
				this.arSectionIndex = new int[arSectionIndex.Count];
				for (int i = 0; i < this.arSectionIndex.Length; i++) this.arSectionIndex[i] = (int)arSectionIndex[i];
				foreach (Vertex v in vertices)
				{
					this.vertices.Add(v);
				}
				Initialize();
			}

			/// <summary>
			/// Fills vertices2 with the bound vertices and, for components with a symmetry axis,
			/// their mirror partners not already bound; also sorts bound vertices into positive and
			/// negative sides, leaving out centre and unmirrored ones.
			/// </summary>
			public void Initialize()
			{
				foreach (Vertex v in vertices)
				{
					this.vertices2.Add(v);
				}
				foreach (Vertex v in this.vertices)
				{
					if (this.component.symmetryAxis > -1)
					{
						if (!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone &&
							!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
						{
							if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
								this.vertsP.Add(v);
							else
								this.vertsN.Add(v);
						}
						BaseVertex v2 = BaseVertex.GetSymmetricalVertex(v);
						if (v2 != null && !this.vertices.Contains(v2))
						{
							this.vertices2.Add(v2);
							// Partner positions recorded here are replaced when CreateRestoreInfo
							// rebuilds the whole list.
							this.vertexPositonsOriginal.Add(v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX);
						}
					}
				}
			}

            /// <summary>
            /// Copies only vertices still in the component, compacting the four parallel arrays in
            /// the same order; returns null when the component is detached or no vertex survives.
            /// vertices2 and the side lists stay empty until Initialize.
            /// </summary>
            public VertexPathModifyOp.ComponentInfo Copy()
            {
				if (this.component.characterHolder == null || this.component.characterHolder.disposed) return null;
				if (!this.component.ContainsInCharacterHolder) return null;
				VertexPathModifyOp.ComponentInfo ci = new VertexPathModifyOp.ComponentInfo();
				ci.component = this.component;
				ci.vertices = new ArrayList();
				bool[] verticesContained = new bool[this.vertices.Count];
				for(int i = 0; i < this.vertices.Count; i++)
                {
					Vertex v = (Vertex)this.vertices[i];
					verticesContained[i] = BaseVertex.ContainedInComponent(v);
					if (verticesContained[i])
                    {
						ci.vertices.Add(v);
                    }
                }
				if (ci.vertices.Count == 0) return null;
				ci.arWorldPosition = new Vector3[ci.vertices.Count];
				ci.arOffsetPosition = new Vector3[ci.vertices.Count];
				ci.arWeight = new float[ci.vertices.Count];
				ci.arSectionIndex = new int[ci.vertices.Count];
				int index = 0;
				for (int i = 0; i < this.vertices.Count; i++)
                {
					if (verticesContained[i])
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
			/// Records the current positions of vertices2 in order, the component's normals and
			/// normal-modified flag, and, when normals exist, every vertex's normalCustomized flag
			/// in component vertex order.
			/// </summary>
			public void CreateRestoreInfo()
			{
				this.vertexPositonsOriginal = new ArrayList();
				foreach (Vertex v in this.vertices2)
				{
					this.vertexPositonsOriginal.Add(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
				}
				this.normalsOriginal = this.component.RetrieveNormals();
				this.normalsModified = this.component.normalsModified;
				if (this.normalsOriginal != null)
				{
					this.vertexNormalsCustomizedFlags = new ArrayList();
					foreach (Vertex v in this.component.ar_Vertexs)
					{
						this.vertexNormalsCustomizedFlags.Add(v.normalCustomized);
					}
				}
			}

			/// <summary>
			/// Adds each bound vertex to its section with its world position, offset and weight;
			/// sections must cover every arSectionIndex.
			/// </summary>
			public void TransferDataToSection(Section[] sections)
			{
				for (int i = 0; i < this.vertices.Count; i++)
				{
					sections[this.arSectionIndex[i]].AddVertex(this.component, (Vertex)this.vertices[i], this.arWorldPosition[i], this.arOffsetPosition[i], this.arWeight[i]);
				}
			}
		}
	}
}
