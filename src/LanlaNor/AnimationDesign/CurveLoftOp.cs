/*
 * Builds a lofted mesh preview from spline characters and commits it to the designer on request.
 * The vertex rings come from one of two sources: a profile pair with optional lookup curves chosen
 * in combo boxes, or an ordered list of splines picked with P and lofted through their centroids.
 * CreateObject disposes the old preview and calls CreateCharacter, whose CreateComponent runs one
 * of two static ring builders and stitches the rings into quads with adjacency, UVs and smooth
 * groups. Control changes, curve edits and clicks with S, F or P held all lead back to
 * CreateObject, some of them deferred through updateInWait to Update. AddObjectIntoDesigner hands
 * the preview over and resets the setup.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Modeling operation that owns at most one preview character at a time and an ordered
	/// loftSplines list for multi-lofts. A spline may appear in that list more than once, and a
	/// list that ends with its own first entry is treated as a closed path by
	/// CreateComponentStatic_MultiLoft.
	/// </summary>
	public class CurveLoftOp : BaseModelingOperation
	{
	//	Fields

			private ArrayList loftSplines = new ArrayList();

			/// <summary>
			/// Set by btnE_Click when a preview exists. While it is true, Begin keeps the
			/// previously chosen profile curves and Exit leaves the setup intact instead of calling
			/// ClearSetupInfo.
			/// </summary>
			bool	isInExitMode = false;

			/// <summary>
			/// First profile curve. It also serves as the path source in round tube style, and it
			/// becomes the current character again when lookup-curve editing ends. Begin drops it
			/// once it is no longer among the designer's characters.
			/// </summary>
			CharacterHolder mainCharacter = null;
			/// <summary>
			/// Second profile curve, taken in Begin from a two-spline selection. Unless a
			/// multi-loft is active, CreateComponent needs both this field and mainCharacter before
			/// it builds anything.
			/// </summary>
			CharacterHolder mainCharacter2 = null;
			
			/// <summary>
			/// The preview holder this operation owns. Every rebuild disposes the previous one
			/// first. AddObjectIntoDesigner hands it to the designer and nulls the field so that
			/// ClearSetupInfo will not dispose it.
			/// </summary>
			CharacterHolder character = null;
			/// <summary>
			/// Backing store for pathCurveCharacter. The path combo handler writes it and
			/// ClearSetupInfo clears it.
			/// </summary>
			CharacterHolder pathCurveCharacterInternal = null;
			/// <summary>
			/// Spline under the mouse while S, F or P is held. OnMouseMove highlights it, and the
			/// next click in OnMouseDown acts on it.
			/// </summary>
			CharacterHolder underCurveCharacter = null;

			/// <summary>
			/// Segment counts read from the spinners at the last build. AddObjectIntoDesigner
			/// compares them with the spinners and rebuilds when either one differs.
			/// </summary>
			int creatingCurveASegs = 0;
			int creatingCurveBSegs = 0;
			/// <summary>
			/// Points and closed flag used to emit an extra spline object on apply when
			/// generateSplineObject is on. The builders fill splinePoints through their out
			/// parameter, and CreateComponent resets splineClosed to false on each build.
			/// </summary>
			ArrayList splinePoints = null;
			bool splineClosed = false;

			/// <summary>
			/// Cached references to the loft control's combo boxes. Each combo names a spline by
			/// text, and that name is resolved to a character on demand.
			/// </summary>
			ComboBox cmbxPathCurve = null;
			ComboBox cmbxRadiusCurve = null;
			ComboBox cmbxScaleCurve = null;
			ComboBox cmbxScaleCurveZ = null;
			ComboBox cmbxMoveScaleCurve = null;
			ComboBox cmbxTwistScaleCurve = null;

			ComboBox cmbxProfileSecondCurve = null;
			ComboBox cmbxProfileInterpulateCurve = null;

			/// <summary>
			/// Last selected name for each combo box. SaveCurveNames records them,
			/// SetLookupCurveContents reselects them after refilling the lists, and the reset
			/// buttons null them so a cleared choice stays cleared.
			/// </summary>
			string	pathCurveNameSave = null;
			string radiusCurveNameSave = null;
			string scaleCurveNameSave = null;
			string scaleCurveZNameSave = null;
			string moveScaleCurveNameSave = null;
			string twistScaleCurveNameSave = null;

			string profileSecondCurveNameSave = null;
			string profileInterpulateCurveNameSave = null;

			/// <summary>
			/// Re-entrancy guard raised while the edit check boxes move the designer's current
			/// character. CreateObject and UpdateCurveEditButtonStates return early while it is
			/// set, so the resulting character changes do not rebuild the preview or toggle boxes
			/// again.
			/// </summary>
			public bool changingCharacterSelection = false;

			/// <summary>
			/// Merges several control changes into one rebuild. The change handlers set it and
			/// request a redraw, and Update then performs a single CreateObject.
			/// </summary>
			bool updateInWait = false;

	//	Properties

			private CharacterHolder pathCurveCharacter
			{
				// In round tube style the profile curve itself serves as the path, so the getter
				// returns mainCharacter. The setter always writes the internal field, which takes
				// effect again once round tube style is off.
				get
				{
					if ( this.roundTubeStyle )
					{
						return this.mainCharacter;
					}

					return this.pathCurveCharacterInternal;
				}
				set
				{
					this.pathCurveCharacterInternal = value;
				}
			}

			/// <summary>
			/// Axis radio buttons of the loft control, read live on each access. CreateComponent
			/// copies them into locals before calling CreateComponentStatic.
			/// </summary>
			private bool alignToX
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.rdbX.Checked;
				}
			}
			private bool alignToY
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.rdbY.Checked;
				}
			}
			private bool alignToZ
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.rdbZ.Checked;
				}
			}

			/// <summary>
			/// Twist count from the numeric control, converted from decimal to float.
			/// </summary>
			private float numTwist
			{
				get
				{
					return (float)modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudNumTwist.Value;
				}
			}

			/// <summary>
			/// Live reads of loft control settings. CreateComponent copies them into locals once
			/// per build, so a single build sees one consistent set of values.
			/// </summary>
			private bool ScaleLockedY
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.ScaleLockedY;
				}
			}

			private bool ScaleLockedZ
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.ScaleLockedZ;
				}
			}

			private bool roundTubeStyle
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.RoundTubeStyle;
				}
			}

			private float TubeRadius
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.TubeRadius;
				}
			}

			private bool ScaleAtLineListCorners
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.ScaleAtLineListCorners;
				}
			}

			private bool generateSplineObject
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.GenerageSpline;
				}
			}

			private bool flipPoly
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxFlipPoly.Checked;
				}
			}

			private bool EvenPathSegments
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEvenPathSegments.Checked;
				}
			}

            private bool ReverseCurveOrder
            {
                get
                {
                    return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxReverseCurveOrder.Checked;
                }
            }

			private bool UsingSplineTangentSpaceMatrix
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.UsingSplineTangentSpaceMatrix;
				}
			}

			private bool AutoOrient
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.AutoOrient;
				}
			}
			/// <summary>
			/// Keeps item selection locked while S, F or P is down, so clicks made with those keys
			/// pick curves for this operation instead of changing the selection.
			/// </summary>
			public override bool ItemSelectionOpLocked
			{
				get
				{
					if ( this.modelDesigner.mainForm.Key_S_Down )
						return true;
					if ( this.modelDesigner.mainForm.Key_F_Down )
						return true;
					if ( this.modelDesigner.mainForm.Key_P_Down )
						return true;

					return false;
				}
			}

			public override bool ShortCutKeyDisabled
			{
				get
				{
					return true;
				}
			}

			/// <summary>
			/// OnAppFormKeyDown reads this to ignore Return while the loft control's tab control
			/// has focus.
			/// </summary>
			public override bool TabControlFocused
			{
				get
				{
					return modelDesigner.mainForm.vertexModControl.curveLoftCtrl.TabControlFocused;
				}
			}

			/// <summary>
			/// Uses the same S, F and P test as ItemSelectionOpLocked, so a click meant to pick a
			/// curve does not clear items; otherwise the base decides.
			/// </summary>
			public override bool ItemClearActionDisabled
			{
				get
				{
					if ( this.modelDesigner.mainForm.Key_S_Down || this.modelDesigner.mainForm.Key_F_Down || this.modelDesigner.mainForm.Key_P_Down )
						return true;

					return base.ItemClearActionDisabled;
				}
			}

			/// <summary>
			/// These three overrides keep spline vertices shown, highlightable and in spline vertex
			/// mode for as long as the operation runs.
			/// </summary>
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

			public override bool IsInSplineVertexMode
			{
				get
				{
					return true;
				}
			}




	//	Constructors

			public CurveLoftOp( ModelDesigner modelDesigner ) : base( modelDesigner, modelDesigner.mainForm.vertexModControl.cbxLoft, modelDesigner.mainForm.vertexModControl.curveLoftCtrl)
			{
				// Caches the loft control's combo boxes and subscribes this operation to the
				// control's notifications, buttons, combo selections and check boxes.
				this.helpKeyString = "Topics\\Modeling\\Vertex Section\\Spline Vertex\\Spline Loft.htm";
				this.gbxSettings = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.gbxMain;
				this.itemSelectionOpLocked = true;

				cmbxPathCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxPathCurve;
				cmbxRadiusCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxRadiusCurve;
				cmbxScaleCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxScaleCurve;
				cmbxScaleCurveZ = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxScaleCurveZ;
				cmbxMoveScaleCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxMoveScaleCurve;
				cmbxTwistScaleCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxTwistScaleCurve;

				cmbxProfileSecondCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxProfileSecondCurve;
				cmbxProfileInterpulateCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxProfileInterpulateCurve;

				// These three notifications only mark updateInWait, so a burst of value changes
				// costs one rebuild in Update.
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.onLineListCornerScaleOptionChanged += ( new CurveLoftCtrl.OnLineListCornerScaleOptionChanged( this.OnLineListCornerScaleOptionChanged ) );
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.onConstraintAxisChanged += ( new CurveLoftCtrl.OnConstraintAxisChanged( this.OnConstraintAxisChanged ) );
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.onInputValueChanged += ( new CurveLoftCtrl.OnInputValueChanged( this.OnInputValueChanged ) );

				// The Apply and E buttons call cbxApply_Click and btnE_Click. The Return key and
				// the E key release reach the same two methods through OnAppFormKeyDown and
				// OnAppFormKeyUp.
				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxApplyClick += ( new CurveLoftCtrl.BtnClick( this.cbxApply_Click ) );
				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnEClick += ( new CurveLoftCtrl.BtnClick( this.btnE_Click ) );


				// Each lookup combo has a selection handler that rebuilds only for user-driven
				// changes. Its reset button clears the choice together with its saved name.
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxPathCurve.SelectedIndexChanged += new EventHandler( cmbxPathCurve_SelectedIndexChanged );

				cmbxRadiusCurve.SelectedIndexChanged += new EventHandler(cmbxRadiusCurve_SelectedIndexChanged);
				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetRadiusLookupCurve.Click += new EventHandler(btnResetRadiusLookupCurve_Click);

				cmbxScaleCurve.SelectedIndexChanged += new EventHandler(cmbxScaleCurve_SelectedIndexChanged);
				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetScaleLookupCurve.Click += new EventHandler(btnResetScaleLookupCurve_Click);

				cmbxScaleCurveZ.SelectedIndexChanged += new EventHandler(cmbxScaleCurveZ_SelectedIndexChanged);
				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetScaleLookupCurveZ.Click += new EventHandler(btnResetScaleLookupCurveZ_Click);

				cmbxMoveScaleCurve.SelectedIndexChanged += new EventHandler(cmbxMoveScaleCurve_SelectedIndexChanged);
				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetMoveScaleLookupCurve.Click += new EventHandler(btnResetMoveScaleLookupCurve_Click);

				cmbxTwistScaleCurve.SelectedIndexChanged += new EventHandler(cmbxTwistScaleCurve_SelectedIndexChanged);
				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetTwistScaleLookupCurve.Click += new EventHandler(btnResetTwistScaleLookupCurve_Click);

				cmbxProfileSecondCurve.SelectedIndexChanged += new EventHandler(cmbxProfileSecondCurve_SelectedIndexChanged);
				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetSecondProfileCurve.Click += new EventHandler(btnResetProfileSecondLookupCurve_Click);

				cmbxProfileInterpulateCurve.SelectedIndexChanged += new EventHandler(cmbxProfileInterpulateCurve_SelectedIndexChanged);
				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetProfileInterpulateCurve.Click += new EventHandler(btnResetProfileInterpulateLookupCurve_Click);

				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxFlipPoly.CheckedChanged += new EventHandler(cbxFlipPoly_CheckedChanged);



				// All eight edit check boxes share one handler, which tells them apart by
				// comparing the sender with each control.
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.CheckedChanged += new System.EventHandler( this.cbxEditCurve_CheckedChanged );
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.CheckedChanged += new System.EventHandler( this.cbxEditCurve_CheckedChanged );
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.CheckedChanged += new System.EventHandler( this.cbxEditCurve_CheckedChanged );
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.CheckedChanged += new System.EventHandler( this.cbxEditCurve_CheckedChanged );
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.CheckedChanged += new System.EventHandler( this.cbxEditCurve_CheckedChanged );

				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.CheckedChanged += new System.EventHandler( this.cbxEditCurve_CheckedChanged );
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.CheckedChanged += new System.EventHandler( this.cbxEditCurve_CheckedChanged );
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.CheckedChanged += new System.EventHandler( this.cbxEditCurve_CheckedChanged );

				// Supplies the starting tube radius whenever the control asks for one.
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.onInitializeTubeRadiusValue += ( new CurveLoftCtrl.OnInitializeTubeRadiusValue( this.OnInitializeTubeRadiusValue ) );
			}

	//	Methods





			public override ArrayList GetOperationCueStrs()
			{
				// Cue strings use a key<>description form. In OnMouseDown, S assigns the curve
				// under the mouse to the radius combo and F assigns it to the scale combo.
				ArrayList arCues = new ArrayList();
				arCues.Add( "S<>Start curve" );
				arCues.Add( "F<>Finish curve" );
				return arCues;
			}

			/// <summary>
			/// Sets the tube radius to one hundredth of the current object's radius, so an object
			/// radius of 250 gives 2.5. With no current character, the control keeps its value.
			/// </summary>
			private void OnInitializeTubeRadiusValue()
			{
				if (	this.modelDesigner.CharacterCurrent != null &&
						this.modelDesigner.CharacterCurrent.CharacterObject != null )
				{
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nTxtPairRadius.Value = 0.01f * this.modelDesigner.CharacterCurrent.CharacterObject.ObjectRadius;
				}
			}


			/// <summary>
			/// Each of these three handlers defers the rebuild to Update through updateInWait and
			/// asks all views to redraw.
			/// </summary>
			private void OnLineListCornerScaleOptionChanged()
			{
				this.updateInWait = true;
				this.graphicWindow.UpdateAllViews();
			}

			private void OnConstraintAxisChanged()
			{
				this.updateInWait = true;
				this.graphicWindow.UpdateAllViews();
			}

			private void OnInputValueChanged()
			{
				this.updateInWait = true;
				this.graphicWindow.UpdateAllViews();
			}

			/// <summary>
			/// The flag is cleared before CreateObject runs, so a change that arrives during the
			/// build schedules a fresh rebuild instead of being lost.
			/// </summary>
			public override void Update()
			{
				if ( this.updateInWait )
				{
					this.updateInWait = false;
					this.CreateObject( true );
				}

				base.Update();
			}





			/// <summary>
			/// Resolves a combo's selected name to the first non-mesh character with that name in
			/// meshSplineCharacters. It returns null when nothing is selected or nothing matches,
			/// and with duplicate names the earlier character wins.
			/// </summary>
			private CharacterHolder GetCurveCharacter( ComboBox cmbx )
			{
                CharacterHolder returnVal = null;

				if ( cmbx.SelectedIndex != -1 )
				{
					string name = ( string )cmbx.Items[ cmbx.SelectedIndex ];
					foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
					{
						if ( !ch.isMeshObject && ch.name == name )
						{
							returnVal = ch;
							break;
						}
					}
				}

                return returnVal;
			}
			/// <summary>
			/// Keeps each edit check box consistent with its combo. A checked box whose combo names
			/// no existing spline is unchecked, and an unchecked box whose combo resolves to the
			/// current character is checked. Each Checked assignment fires
			/// cbxEditCurve_CheckedChanged, which can move the current character.
			/// </summary>
			private void UpdateCurveEditButtonStates()
			{
				// Skipped while the edit handler itself is moving the current character; otherwise
				// the two methods would toggle each other.
				if ( this.changingCharacterSelection )
				{
					return;
				}

				ComboBox cmbx = this.cmbxRadiusCurve;
				CheckBox cbx = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius;
				CharacterHolder ch = this.GetCurveCharacter( cmbx );

				// The same two-way rule is applied to the remaining seven pairs of combo and check
				// box below.
				if ( cbx.Checked )
				{
					if ( ch == null )
					{
						cbx.Checked = false;
					}
				}
				else
				{
					if ( ch == this.modelDesigner.characterCurrent )
					{
						cbx.Checked = true;
					}
				}


				cmbx = this.cmbxScaleCurve;
				cbx = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale;
				ch = this.GetCurveCharacter( cmbx );

				if ( cbx.Checked )
				{
					if ( ch == null )
					{
						cbx.Checked = false;
					}
				}
				else
				{
					if ( ch == this.modelDesigner.characterCurrent )
					{
						cbx.Checked = true;
					}
				}

				cmbx = this.cmbxScaleCurveZ;
				cbx = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ;
				ch = this.GetCurveCharacter( cmbx );

				if ( cbx.Checked )
				{
					if ( ch == null )
					{
						cbx.Checked = false;
					}
				}
				else
				{
					if ( ch == this.modelDesigner.characterCurrent )
					{
						cbx.Checked = true;
					}
				}

				cmbx = this.cmbxMoveScaleCurve;
				cbx = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove;
				ch = this.GetCurveCharacter( cmbx );

				if ( cbx.Checked )
				{
					if ( ch == null )
					{
						cbx.Checked = false;
					}
				}
				else
				{
					if ( ch == this.modelDesigner.characterCurrent )
					{
						cbx.Checked = true;
					}
				}

				cmbx = this.cmbxTwistScaleCurve;
				cbx = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist;
				ch = this.GetCurveCharacter( cmbx );

				if ( cbx.Checked )
				{
					if ( ch == null )
					{
						cbx.Checked = false;
					}
				}
				else
				{
					if ( ch == this.modelDesigner.characterCurrent )
					{
						cbx.Checked = true;
					}
				}

				cmbx = this.cmbxPathCurve;
				cbx = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath;
				ch = this.GetCurveCharacter( cmbx );

				if ( cbx.Checked )
				{
					if ( ch == null )
					{
						cbx.Checked = false;
					}
				}
				else
				{
					if ( ch == this.modelDesigner.characterCurrent )
					{
						cbx.Checked = true;
					}
				}

				cmbx = this.cmbxProfileSecondCurve;
				cbx = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond;
				ch = this.GetCurveCharacter( cmbx );

				if ( cbx.Checked )
				{
					if ( ch == null )
					{
						cbx.Checked = false;
					}
				}
				else
				{
					if ( ch == this.modelDesigner.characterCurrent )
					{
						cbx.Checked = true;
					}
				}

				cmbx = this.cmbxProfileInterpulateCurve;
				cbx = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate;
				ch = this.GetCurveCharacter( cmbx );

				if ( cbx.Checked )
				{
					if ( ch == null )
					{
						cbx.Checked = false;
					}
				}
				else
				{
					if ( ch == this.modelDesigner.characterCurrent )
					{
						cbx.Checked = true;
					}
				}
			}

			/// <summary>
			/// Handles all eight edit check boxes. Checking one makes the spline named in its combo
			/// the current character so it can be edited, and unchecks the other seven. When none
			/// stay checked, every other spline is deselected and the two profile curves regain
			/// their current and selected state.
			/// </summary>
			private void cbxEditCurve_CheckedChanged( object sender, EventArgs e )
			{
	    		// Monitor locks are reentrant on the same thread, and setting Checked below raises
	    		// this handler again from inside the lock.
	    		lock (this)
	    		{
					// Holds off CreateObject and UpdateCurveEditButtonStates while the current
					// character changes below.
					this.changingCharacterSelection = true;
					this.modelDesigner.changeFlags.selectionChanged = true;

	                AnimationDesignForm.cbxSubOperation_CheckedChanged( ( CheckBox )sender, e );
	                
	                // When the operation is not active, only the shared sub-operation handler
	                // runs.
	                if ( this.active )
	                {
	                	if ( ( ( CheckBox )sender ).Checked )
	                	{
		                	ComboBox cmbx = null;

		                	if ( sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius )
		                	{
		                		cmbx = this.cmbxRadiusCurve;
		                	}
		                	else if ( sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale )
		                	{
		                		cmbx = this.cmbxScaleCurve;
		                	}
							else if ( sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ )
							{
								cmbx = this.cmbxScaleCurveZ;
							}
		                	else if ( sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove )
		                	{
		                		cmbx = this.cmbxMoveScaleCurve;
		                	}
		                	else if ( sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist )
		                	{
		                		cmbx = this.cmbxTwistScaleCurve;
		                	}
		                	else if ( sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath )
		                	{
		                		cmbx = this.cmbxPathCurve;
		                	}
		                	else if ( sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond )
		                	{
		                		cmbx = this.cmbxProfileSecondCurve;
		                	}
		                	else if ( sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate )
		                	{
		                		cmbx = this.cmbxProfileInterpulateCurve;
		                	}

		                	// An unrecognised sender leaves cmbx null, and nothing is switched.
		                	if ( cmbx != null )
		                	{
		                		CharacterHolder ch = this.GetCurveCharacter( cmbx );

		                		// A box cannot stay checked without a curve to edit. Unchecking it
		                		// re-enters this handler.
		                		if ( ch == null )
		                		{
		                			( ( CheckBox )sender ).Checked = false;
		                		}
		                		else
		                		{
		                			if ( this.modelDesigner.CharacterCurrent != ch )
		                			{
		                				this.modelDesigner.CharacterCurrent = ch;
		                			}

		                			// Deselecting the second profile keeps it from being edited
		                			// together with the chosen curve.
		                			if ( this.mainCharacter2 != null )
		                			{
		                				this.mainCharacter2.Selected = false;
		                			}

									this.modelDesigner.changeFlags.selectionChanged = true;
		                			// The overload unchecks the other seven boxes, so at most one
		                			// stays checked.
		                			this.cbxEditCurve_CheckedChanged( ( CheckBox )sender );
		                		}
		                	}
		                }

	                	// With no box left checked, editing has ended and the profile pair is
	                	// restored as the designer's working state.
	                	if (	!this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked &&
	                			!this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked &&
								!this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked &&
	                			!this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked &&
	                			!this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked &&
	                			!this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked &&
	                			!this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked &&
	                			!this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked )
	                	{
	                		// Deselects every spline except the two profile curves, which keep
	                		// their state.
	                		foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
	                		{
	                			if ( ch != this.mainCharacter && ch != this.mainCharacter2 )
	                			{
	                				ch.Selected = false;
	                			}
	                		}

	                		// The Contains checks skip profile curves that have since been removed
	                		// from the designer.
	                		if ( this.modelDesigner.characterCurrent != this.mainCharacter &&
	                				this.modelDesigner.meshSplineCharacters.Contains( this.mainCharacter ) )
	                		{
	                			this.modelDesigner.CharacterCurrent = this.mainCharacter;
	                		}
	                		if ( this.mainCharacter2 != null && this.modelDesigner.meshSplineCharacters.Contains( this.mainCharacter2 ) )
	                		{
	                			this.mainCharacter2.Selected = true;
	                		}

							this.modelDesigner.changeFlags.selectionChanged = true;
	                	}
	                }

					// Cleared at the end of the lock, so later character changes rebuild the
					// preview again.
					this.changingCharacterSelection = false;
				}
			}

			/// <summary>
			/// Enforces a single checked edit box: for the box given, it sets each of the other
			/// seven to false. Each change raises cbxEditCurve_CheckedChanged for that box.
			/// </summary>
			private void cbxEditCurve_CheckedChanged( CheckBox checkBox )
			{
	            if ( checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius )
	            {
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
	            }
	            else if ( checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale )
	            {
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
	            }
				else if ( checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ )
				{
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
				}
	            else if ( checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove )
	            {
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
	            }
	            else if ( checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist )
	            {
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
	            }
	            else if ( checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath )
	            {
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
	            }
	            else if ( checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond )
	            {
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
	            }
	            else if ( checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate )
	            {
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
					this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
	            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
	            }

			}



			/// <summary>
			/// CreateComponent bakes the winding order into the polygons, so flipping requires a
			/// full rebuild.
			/// </summary>
			private void cbxFlipPoly_CheckedChanged( object sender, EventArgs e )
			{
				this.CreateObject( true );
			}

			/// <summary>
			/// Resolves and stores the path curve even for programmatic selections, so the field
			/// matches the combo after SetLookupCurveContents refills it.
			/// </summary>
			private void cmbxPathCurve_SelectedIndexChanged( object sender, EventArgs e )
			{
				if ( this.cmbxPathCurve.SelectedIndex != -1 )
				{
					// Cleared first so that a name with no matching spline leaves no stale path
					// behind.
					this.pathCurveCharacter = null;
					string name = ( string )this.cmbxPathCurve.Items[ this.cmbxPathCurve.SelectedIndex ];
					foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
					{
						if ( !ch.isMeshObject && ch.name == name )
						{
							this.pathCurveCharacter = ch;
							break;
						}
					}

					// Rebuilds and saves only when the user changed the combo. Programmatic
					// SelectedIndex changes made while lists are refilled happen without focus,
					// and would otherwise trigger a rebuild for each restored selection.
					if (( ( Control )sender ).ContainsFocus )
					{
						this.CreateObject( true );
						this.SaveCurveNames();
					}
				}


			}

			/// <summary>
			/// Uses the same focus rule as the path combo: the preview is rebuilt and the name
			/// remembered only for user-driven selections.
			/// </summary>
			private void cmbxRadiusCurve_SelectedIndexChanged(object sender, EventArgs e)
			{
				if (cmbxRadiusCurve.SelectedIndex != -1)
				{
					if (((Control)sender).ContainsFocus)
					{
						this.CreateObject(true);
						this.SaveCurveNames();
					}
				}
			}


			/// <summary>
			/// Clears the radius choice and rebuilds the preview without it.
			/// </summary>
			private void btnResetRadiusLookupCurve_Click(object sender, EventArgs e)
			{
				if (this.cmbxRadiusCurve.SelectedIndex != -1)
				{
					this.cmbxRadiusCurve.SelectedIndex = -1;
					this.cmbxRadiusCurve.Text = string.Empty;
					// SaveCurveNames skips combos with no selection, so it would keep the old
					// radius name. Nulling the name afterwards stops the next refill from
					// selecting it again.
					this.SaveCurveNames();
					this.radiusCurveNameSave = null;
					
					this.CreateObject(true);
				}
			}

			private void cmbxScaleCurve_SelectedIndexChanged( object sender, EventArgs e )
			{
				if (cmbxScaleCurve.SelectedIndex != -1)
				{
					if (((Control)sender).ContainsFocus)
					{
						this.CreateObject(true);
						this.SaveCurveNames();
					}
				}
			}


			/// <summary>
			/// Follows the radius reset pattern for the scale curve: clear the selection, save the
			/// other names, forget this one and rebuild.
			/// </summary>
			private void btnResetScaleLookupCurve_Click( object sender, EventArgs e )
			{
				if ( this.cmbxScaleCurve.SelectedIndex != -1 )
				{
					this.cmbxScaleCurve.SelectedIndex = -1;
					this.cmbxScaleCurve.Text = string.Empty;
					this.SaveCurveNames();
					this.scaleCurveNameSave = null;
					
					this.CreateObject( true );
				}
			}


		private void cmbxScaleCurveZ_SelectedIndexChanged( object sender, EventArgs e )
		{
			if ( this.cmbxScaleCurveZ.SelectedIndex != -1 )
			{
				if ( ( ( Control )sender ).ContainsFocus )
				{
					this.CreateObject( true );
					this.SaveCurveNames();
				}
			}
		}


		/// <summary>
		/// Follows the same reset pattern for the Z scale curve.
		/// </summary>
		private void btnResetScaleLookupCurveZ_Click( object sender, EventArgs e )
		{
			if ( this.cmbxScaleCurveZ.SelectedIndex != -1 )
			{
				this.cmbxScaleCurveZ.SelectedIndex = -1;
				this.cmbxScaleCurveZ.Text = string.Empty;
				this.SaveCurveNames();
				this.scaleCurveZNameSave = null;

				this.CreateObject( true );
			}
		}


		private void cmbxMoveScaleCurve_SelectedIndexChanged( object sender, EventArgs e )
			{
				if (cmbxMoveScaleCurve.SelectedIndex != -1)
				{
					if (((Control)sender).ContainsFocus)
					{
						this.CreateObject(true);
						this.SaveCurveNames();
					}
				}
			}


			/// <summary>
			/// Follows the same reset pattern for the move curve.
			/// </summary>
			private void btnResetMoveScaleLookupCurve_Click( object sender, EventArgs e )
			{
				if ( this.cmbxMoveScaleCurve.SelectedIndex != -1 )
				{
					this.cmbxMoveScaleCurve.SelectedIndex = -1;
					this.cmbxMoveScaleCurve.Text = string.Empty;
					this.SaveCurveNames();
					this.moveScaleCurveNameSave = null;
					
					this.CreateObject( true );
				}
			}

			private void cmbxTwistScaleCurve_SelectedIndexChanged( object sender, EventArgs e )
			{
				if (cmbxTwistScaleCurve.SelectedIndex != -1)
				{
					if (((Control)sender).ContainsFocus)
					{
						this.CreateObject(true);
						this.SaveCurveNames();
					}
				}
			}


			/// <summary>
			/// Follows the same reset pattern for the twist curve.
			/// </summary>
			private void btnResetTwistScaleLookupCurve_Click( object sender, EventArgs e )
			{
				if ( this.cmbxTwistScaleCurve.SelectedIndex != -1 )
				{
					this.cmbxTwistScaleCurve.SelectedIndex = -1;
					this.cmbxTwistScaleCurve.Text = string.Empty;
					this.SaveCurveNames();
					this.twistScaleCurveNameSave = null;
					
					this.CreateObject( true );
				}
			}


			private void cmbxProfileSecondCurve_SelectedIndexChanged( object sender, EventArgs e )
			{
				if (cmbxProfileSecondCurve.SelectedIndex != -1)
				{
					if (((Control)sender).ContainsFocus)
					{
						this.CreateObject(true);
						this.SaveCurveNames();
					}
				}
			}


			/// <summary>
			/// Follows the same reset pattern for the second profile combo.
			/// </summary>
			private void btnResetProfileSecondLookupCurve_Click( object sender, EventArgs e )
			{
				if ( this.cmbxProfileSecondCurve.SelectedIndex != -1 )
				{
					this.cmbxProfileSecondCurve.SelectedIndex = -1;
					this.cmbxProfileSecondCurve.Text = string.Empty;
					this.SaveCurveNames();
					this.profileSecondCurveNameSave = null;
					
					this.CreateObject( true );
				}
			}


			private void cmbxProfileInterpulateCurve_SelectedIndexChanged( object sender, EventArgs e )
			{
				if (cmbxProfileInterpulateCurve.SelectedIndex != -1)
				{
					if (((Control)sender).ContainsFocus)
					{
						this.CreateObject(true);
						this.SaveCurveNames();
					}
				}
			}


			/// <summary>
			/// Follows the same reset pattern for the interpolation curve combo.
			/// </summary>
			private void btnResetProfileInterpulateLookupCurve_Click( object sender, EventArgs e )
			{
				if ( this.cmbxProfileInterpulateCurve.SelectedIndex != -1 )
				{
					this.cmbxProfileInterpulateCurve.SelectedIndex = -1;
					this.cmbxProfileInterpulateCurve.Text = string.Empty;
					this.SaveCurveNames();
					this.profileInterpulateCurveNameSave = null;
					
					this.CreateObject( true );
				}
			}


			/// <summary>
			/// Starts the operation. It decides the profile pair, refills the combos with the saved
			/// choices and builds the first preview.
			/// </summary>
			public override void Begin()
			{
				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.OnActivate();

				// Caps both segment spinners at 100 when the operation starts. Values below 100
				// are kept.
				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCtrlPairSegsA.SetValue( Math.Min( 100.0f, modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCtrlPairSegsA.GetValue() ) );
				modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCtrlPairSegsB.SetValue( Math.Min( 100.0f, modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCtrlPairSegsB.GetValue() ) );


				// Drops profile curves that no longer exist in the designer, so holders from an
				// earlier session are not lofted.
				if ( this.mainCharacter != null && !this.modelDesigner.AllCharacters.Contains( this.mainCharacter ) )
				{
					this.mainCharacter = null;
				}
				if ( this.mainCharacter2 != null && !this.modelDesigner.AllCharacters.Contains( this.mainCharacter2 ) )
				{
					this.mainCharacter2 = null;
				}

				// Outside exit mode, or when no profile survived, profile A becomes the current
				// character if that character is a spline whose first curve has more than one
				// point. Otherwise any earlier choice is kept.
				if ( !this.isInExitMode || this.mainCharacter == null )
				{
					if ( this.modelDesigner.characterCurrent != null && !this.modelDesigner.characterCurrent.isMeshObject && ( ( Curve )( ( CurveCharacter )this.modelDesigner.characterCurrent.character ).curves[ 0 ] ).points.Count > 1 )
					{
						this.mainCharacter = this.modelDesigner.characterCurrent;
					}
				}
				// Profile B is taken only when exactly two editable splines are selected. It is
				// the one that is not profile A and has at least two points; with any other
				// selection count the previous value stays.
				if ( !this.isInExitMode || this.mainCharacter2 == null )
				{
					ArrayList selCharacters = this.modelDesigner.AllSelectedEditableSplineCharacters;
					if ( selCharacters.Count == 2 )
					{
						foreach ( CharacterHolder ch in selCharacters )
						{
							if ( ch != this.mainCharacter && !ch.isMeshObject && ( ( Curve )( ( CurveCharacter )ch.character ).curves[ 0 ] ).points.Count > 1 )
							{
								this.mainCharacter2 = ch;
								break;
							}
						}
					}
				}
				// Exit mode carries the setup over only one Begin.
				this.isInExitMode = false;

				// Passes false so the names saved at the end of the last session are reselected
				// rather than overwritten from the empty combos.
				SetLookupCurveContents( false );

				this.CreateObject( true );

				base.Begin();
			}

			protected override void OpenFloatWindow()
			{
				this.modelDesigner.visualToolFloatControl.PutOnShow( this, this.graphicWindow.mainForm );
			}

			/// <summary>
			/// Saves the combo choices, removes highlights, and clears the setup unless E put the
			/// operation into exit mode.
			/// </summary>
			public override void Exit()
			{
				this.SaveCurveNames();
				this.changingCharacterSelection = false;

				// The path and hovered curves lose their highlight whether or not they are
				// selected. The loop below unhighlights only unselected splines.
				if ( this.pathCurveCharacter != null )
				{
					CurveCharacter.SetCurveHighlightStatus( ( CurveCharacter )this.pathCurveCharacter.CharacterObject, 0, false );
				}
				if ( this.underCurveCharacter != null )
				{
					CurveCharacter.SetCurveHighlightStatus( ( CurveCharacter )this.underCurveCharacter.CharacterObject, 0, false );
				}

				foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
				{
					if ( !ch.Selected && !ch.isMeshObject )
					{
						CurveCharacter.SetCurveHighlightStatus( ( CurveCharacter )ch.CharacterObject, 0, false );
					}
				}

				// In exit mode the preview and the profile pair are kept for the next Begin.
				if ( !this.isInExitMode )
				{
					this.ClearSetupInfo();
				}
				base.Exit();
			}

			/// <summary>
			/// Resets to an empty setup. It unchecks the edit boxes, disposes the preview unless
			/// the designer's list already holds it, and empties the combo lists and the multi-loft
			/// list. It also makes profile A current again. The saved names are kept so the next
			/// session can reselect them.
			/// </summary>
			public void ClearSetupInfo()
			{
            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
				this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
            	this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;

				// A preview that has been added to meshSplineCharacters belongs to the designer
				// and must not be disposed here.
				if ( this.character != null && !this.modelDesigner.meshSplineCharacters.Contains( this.character ) )
				{
					// The field is cleared before Dispose so nothing can reach the disposed holder
					// through it.
					CharacterHolder ch = this.character;
					this.character = null;
					ch.Dispose();
				}

				this.splinePoints = null;

				this.cmbxPathCurve.Items.Clear();
				this.cmbxRadiusCurve.Items.Clear();
				this.cmbxScaleCurve.Items.Clear();
				this.cmbxScaleCurveZ.Items.Clear();
				this.cmbxMoveScaleCurve.Items.Clear();
				this.cmbxTwistScaleCurve.Items.Clear();

				this.cmbxProfileSecondCurve.Items.Clear();
				this.cmbxProfileInterpulateCurve.Items.Clear();

				this.pathCurveCharacter = null;
				this.underCurveCharacter = null;



				// Profile A is made current again before the field forgets it.
				if ( this.mainCharacter != null )
				{
					if ( this.modelDesigner.characterCurrent != this.mainCharacter )
					{
						this.modelDesigner.CharacterCurrent = this.mainCharacter;
					}

					this.mainCharacter = null;
				}
				this.mainCharacter2 = null;

				this.loftSplines.Clear();
			}


			/// <summary>
			/// Draws the preview's components, then their edges in flat colour: lighting off,
			/// position-colour vertices, no texture and the selection material. Lighting is
			/// restored after each component's edges.
			/// </summary>
			public override void Render()
			{
				// Skips the preview entirely while the hide-unselected key and its matching mouse
				// button are both down.
				if ( !( this.modelDesigner.graphicWindow.hideUnselectedCharacterOp.KeyDowned() && this.modelDesigner.graphicWindow.hideUnselectedCharacterOp.MouseButtonMatched( this.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton ) ) )
				{
					if ( this.character != null )
					{
						foreach ( Component component in this.character.components )
						{
							component.Render();



							Device device = this.modelDesigner.graphicWindow.device;
							// Lighting is read after component.Render, so the value restored
							// afterwards is the state that Render left behind.
							bool oldLighting = device.GetRenderState( RenderState.Lighting ) != 0;
							device.SetRenderState( RenderState.Lighting, false );
							device.VertexFormat = CustomVertex.PositionColored.Format;
							device.SetTexture( 0, null );					
							device.Material = Component.polygonSelectionMaterial;
							Component.DeviceDrawEdgeNotInitilized = true;
							component.RenderEdges();
							Component.DeviceDrawEdgeNotInitilized = true;
							device.SetRenderState( RenderState.Lighting, oldLighting );
						}
					}
				}

				base.Render();
			}

			/// <summary>
			/// Draws the preview mesh alpha blended, source alpha over inverse source alpha, with
			/// solid materials off. Lighting, specular, fog, cull, fill and the stage 0 colour and
			/// alpha settings are first copied into Character's static fields and written back
			/// afterwards. Alpha blending is switched off at the end.
			/// </summary>
			public override void RenderMesh()
			{
				if ( !( this.modelDesigner.graphicWindow.hideUnselectedCharacterOp.KeyDowned() && this.modelDesigner.graphicWindow.hideUnselectedCharacterOp.MouseButtonMatched( this.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton ) ) )
				{
					if ( this.character != null )
					{
						// The saved values are placed in Character's static Device fields, and
						// those same fields are written back to the device below.
						bool oldRenderStateLighting = this.graphicWindow.device.GetRenderState( RenderState.Lighting ) != 0;
						Character.DeviceLightingEnanbled = oldRenderStateLighting;
						Character.DeviceSpecularEnable = this.graphicWindow.device.GetRenderState( RenderState.SpecularEnable ) != 0.0f;
	    				bool oldRenderStateFogEnable = this.graphicWindow.device.GetRenderState( RenderState.FogEnable ) != 0;
	    				SlimDX.Direct3D9.Cull oldRenderStateCullMode = ( SlimDX.Direct3D9.Cull )this.graphicWindow.device.GetRenderState( RenderState.CullMode );
						Character.DeviceCull = oldRenderStateCullMode;
							SlimDX.Direct3D9.FillMode oldRenderStateFillMode = ( SlimDX.Direct3D9.FillMode )this.graphicWindow.device.GetRenderState( RenderState.FillMode );
							Character.DeviceFillMode = oldRenderStateFillMode;
							Character.DeviceColorArgument1 = ( TextureArgument )this.graphicWindow.device.GetTextureStageState( 0, TextureStage.ColorArg1 );
							Character.DeviceColorArgument2 = ( TextureArgument )this.graphicWindow.device.GetTextureStageState( 0, TextureStage.ColorArg2 );
							Character.DeviceColorOperation = ( TextureOperation )this.graphicWindow.device.GetTextureStageState( 0, TextureStage.ColorOperation );
							Character.DeviceAlphaArgument1 = ( TextureArgument )this.graphicWindow.device.GetTextureStageState( 0, TextureStage.AlphaArg1 );
							Character.DeviceAlphaArgument2 = ( TextureArgument )this.graphicWindow.device.GetTextureStageState( 0, TextureStage.AlphaArg2 );
							Character.DeviceAlphaOperation = ( TextureOperation )this.graphicWindow.device.GetTextureStageState( 0, TextureStage.AlphaOperation );

						// Alpha blending makes the uncommitted preview see-through, matching the
						// drawInTransparent2 flag set in CreateCharacter.
						this.graphicWindow.device.SetRenderState( RenderState.AlphaBlendEnable, true );
	    				this.graphicWindow.device.SetRenderState( RenderState.SourceBlend, Blend.SourceAlpha );
	    				this.graphicWindow.device.SetRenderState( RenderState.DestinationBlend, Blend.InverseSourceAlpha );
	    				this.character.CharacterObject.renderSolidMaterials = false;
	    				this.character.CharacterObject.Render();
							this.graphicWindow.device.SetRenderState( RenderState.Lighting, oldRenderStateLighting );
							this.graphicWindow.device.SetRenderState( RenderState.FogEnable, oldRenderStateFogEnable );
							this.graphicWindow.device.SetRenderState( RenderState.CullMode, oldRenderStateCullMode );
							this.graphicWindow.device.SetRenderState( RenderState.FillMode, oldRenderStateFillMode );
							this.graphicWindow.device.SetRenderState( RenderState.SpecularEnable, Character.DeviceSpecularEnable );
						this.graphicWindow.device.SetRenderState( RenderState.AlphaBlendEnable, false );
						this.graphicWindow.device.SetTextureStageState( 0, TextureStage.ColorArg1, Character.DeviceColorArgument1 );
						this.graphicWindow.device.SetTextureStageState( 0, TextureStage.ColorArg2, Character.DeviceColorArgument2 );
						this.graphicWindow.device.SetTextureStageState( 0, TextureStage.ColorOperation, Character.DeviceColorOperation );
						this.graphicWindow.device.SetTextureStageState( 0, TextureStage.AlphaArg1, Character.DeviceAlphaArgument1 );
						this.graphicWindow.device.SetTextureStageState( 0, TextureStage.AlphaArg2, Character.DeviceAlphaArgument2 );
						this.graphicWindow.device.SetTextureStageState( 0, TextureStage.AlphaOperation, Character.DeviceAlphaOperation );
						this.graphicWindow.RefreshLightEnable();
					}
				}

				base.RenderMesh();
			}

			/// <summary>
			/// A character change can add, remove or rename splines. The combo lists are therefore
			/// rebuilt, saving the current choices first, and the edit boxes are resynchronised.
			/// </summary>
			public override void OnCharacterChanged()
			{
				SetLookupCurveContents( true );
				UpdateCurveEditButtonStates();

				base.OnCharacterChanged();
			}

			/// <summary>
			/// Marks the preview so its edges are redrawn in the new colour.
			/// </summary>
			public override void OnEdgeColorChanged()
			{
				if ( this.character != null )
				{
				    this.character.selectionChanged = true;
				}
				base.OnEdgeColorChanged();
			}

			/// <summary>
			/// Rebuilds the preview when any modified spline feeds it: either profile, the path
			/// outside round tube style, any lookup curve or a multi-loft member. In round tube
			/// style the path is profile A, which is already checked. The inputs are resolved once
			/// before the loop, because each lookup property scans meshSplineCharacters.
			/// </summary>
			public override void OnCurveModified( ArrayList curveCharacters )
			{
				if ( curveCharacters != null )
				{
					CharacterHolder profileCharacter = this.ProfileCharacter;
					CharacterHolder profileSecondCharacter = this.mainCharacter2;
					CharacterHolder pathCharacter = this.PathCharacter;
					CharacterHolder lookupRadiusCharacter = this.LookupRadiusCharacter;
					CharacterHolder lookupScaleCharacter = this.LookupScaleCharacter;
					CharacterHolder lookupScaleZCharacter = this.LookupScaleZCharacter;
					CharacterHolder lookupMoveScaleCharacter = this.LookupMoveScaleCharacter;
					CharacterHolder lookupTwistScaleCharacter = this.LookupTwistScaleCharacter;
					CharacterHolder profileSecondCharacterInLoft = this.ProfileSecondCharacter;
					CharacterHolder profileInterpulateCharacter = this.ProfileInterpulateCharacter;

					bool needUpdated = false;
					foreach ( CharacterHolder ch in curveCharacters )
					{
						if ( ch != null )
						{
							if (	ch == profileCharacter ||
									ch == profileSecondCharacter ||
									( ( ch == pathCharacter && !this.roundTubeStyle ) ||
									ch == lookupRadiusCharacter ||
									ch == lookupScaleCharacter ||
									ch == lookupScaleZCharacter ||
									ch == lookupMoveScaleCharacter ||
									ch == lookupTwistScaleCharacter ||
									ch == profileSecondCharacterInLoft ||
									ch == profileInterpulateCharacter ||
									this.loftSplines.Contains( ch ) ) )
							{
								needUpdated = true;
								break;
							}
						}
					}

					if ( needUpdated )
					{
						this.CreateObject( true );
					}
				}

				base.OnCurveModified( curveCharacters );
			}

			/// <summary>
			/// Deselects every selected point of the current spline's first curve. It returns true
			/// and flags a selection change only if at least one point was selected.
			/// </summary>
			public override bool ClearHoldingData()
			{
				if ( this.modelDesigner.characterCurrent != null && !this.modelDesigner.characterCurrent.isMeshObject )
				{
					Curve curve = ( Curve )( ( CurveCharacter )this.modelDesigner.characterCurrent.CharacterObject ).curves[ 0 ];
					bool result = false;
					foreach ( CubicPoint cp in curve.points )
					{
						if ( cp.selected )
						{
							cp.selected = false;
							result = true;
						}
					}

					if ( result )
					{
						this.modelDesigner.changeFlags.selectionChanged = true;
						return true;
					}
				}
				return false;
			}

			public override void OnAppFormKeyDown( object sender, KeyEventArgs e )
			{
				// Return commits the preview unless focus is inside the loft control's tab
				// control.
				if ( e.KeyCode == Keys.Return || e.KeyCode == Keys.Return )
				{
					if ( !this.TabControlFocused )
					{
						cbxApply_Click( null, null );
						this.modelDesigner.changeFlags.selectionChanged = true;
					}
				}

				base.OnAppFormKeyDown( sender, e );
			}

			public override void OnAppFormKeyUp( object sender, KeyEventArgs e )
			{
				// Releasing E takes the same path as the E button.
				if ( e.KeyCode == Keys.E )
				{
					this.btnE_Click( null, null );
					this.modelDesigner.changeFlags.selectionChanged = true;
				}

				base.OnAppFormKeyUp( sender, e );
			}

			/// <summary>
			/// Acts only while S, F or P is held, and only then passes the event to the base. With
			/// a curve under the mouse, S plus left assigns it to the radius combo and F plus left
			/// to the scale combo. P adds it to the multi-loft list with the left button or removes
			/// it with the right. A right click on empty space clears the multi-loft list.
			/// </summary>
			public override void OnMouseDown( object sender, MouseEventArgs e )
			{
				if ( this.modelDesigner.mainForm.Key_S_Down || this.modelDesigner.mainForm.Key_F_Down || this.modelDesigner.mainForm.Key_P_Down )
				{
		        	if ( e.Button == MouseButtons.Left || e.Button == MouseButtons.Right )
		        	{
		        		if ( this.underCurveCharacter != null )
		        		{
		   					if ( this.modelDesigner.mainForm.Key_S_Down )
		   					{
		   						if ( e.Button == MouseButtons.Left )
		   						{
				        			// Finds the combo entry that carries the hovered spline's
				        			// name. Choosing the entry that is already selected does
				        			// nothing.
				        			for ( int i = 0; i < this.cmbxRadiusCurve.Items.Count; i++ )
				        			{
				        				string name = ( string )this.cmbxRadiusCurve.Items[ i ];
				        				if ( name == this.underCurveCharacter.name )
				        				{
				        					// Setting SelectedIndex here does not rebuild through
				        					// the combo handler, which requires focus, so the
				        					// rebuild and name save are done explicitly.
				        					if ( this.cmbxRadiusCurve.SelectedIndex != i )
				        					{
				            					this.cmbxRadiusCurve.SelectedIndex = i;
												this.CreateObject( true );
												this.SaveCurveNames();
											}
				            				break;
				        				}
				        			}
		   						}
		   					}
		   					else if ( this.modelDesigner.mainForm.Key_F_Down )
		   					{
		   						if ( e.Button == MouseButtons.Left )
		   						{
				        			for ( int i = 0; i < this.cmbxScaleCurve.Items.Count; i++ )
				        			{
				        				string name = ( string )this.cmbxScaleCurve.Items[ i ];
				        				if ( name == this.underCurveCharacter.name )
				        				{
				        					if ( this.cmbxScaleCurve.SelectedIndex != i )
				        					{
				            					this.cmbxScaleCurve.SelectedIndex = i;
												this.CreateObject( true );
												this.SaveCurveNames();
											}
				            				break;
				        				}
				        			}
		   						}
		   					}
		   					else if ( this.modelDesigner.mainForm.Key_P_Down )
		   					{
		   						if ( e.Button == MouseButtons.Left )
		   						{
		   							// Duplicates are allowed, and appending the first spline again
		   							// makes the multi-loft path closed. Remove drops only the
		   							// first occurrence.
		   							this.loftSplines.Add( this.underCurveCharacter );
		   						}
		   						else if ( e.Button == MouseButtons.Right )
		   						{
		   							this.loftSplines.Remove( this.underCurveCharacter );
		   						}

		   						// A multi-loft needs at least two entries. With fewer, the current
		   						// preview is disposed instead of rebuilt.
		   						if ( this.loftSplines.Count > 1 )
		   						{
		   							this.CreateObject( true );
		   						}
		   						else if ( this.character != null )
		   						{
		   							CharacterHolder ch = this.character;
		   							this.character = null;
		   							ch.Dispose();
		   						}
		   					}
		   				}
		   				else
		   				{
		   					if ( e.Button == MouseButtons.Right )
		   					{
                                // The preview is disposed only when a multi-loft was active, since
                                // only then did the list produce it.
                                if (this.loftSplines.Count > 1 && this.character != null)
                                {
                                    CharacterHolder ch = this.character;
                                    this.character = null;
                                    ch.Dispose();
                                }

		   						this.loftSplines.Clear();
		   					}
		   				}
		        	}

					base.OnMouseDown ( sender, e );
				}
			}





			/// <summary>
			/// While no button is down, re-evaluates which spline is under the mouse. The previous
			/// highlight is removed, and with S, F or P held the first visible spline hit by
			/// FindMouseOverPosition is highlighted and stored. The profile curves are skipped
			/// except while P is held, when they may join a multi-loft.
			/// </summary>
			public override void OnMouseMove( object sender, MouseEventArgs e )
			{
            	if ( e.Button == MouseButtons.None )
            	{
            		if ( this.underCurveCharacter != null )
            		{
						CurveCharacter.SetCurveHighlightStatus( ( CurveCharacter )this.underCurveCharacter.CharacterObject, 0, false );
					}
            		this.underCurveCharacter = null;

	            	if ( this.modelDesigner.mainForm.Key_S_Down || this.modelDesigner.mainForm.Key_F_Down || this.modelDesigner.mainForm.Key_P_Down )
	            	{
						foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
						{
							if ( !ch.isMeshObject )
							{
								// Parsed as (neither profile curve) or (P held), because && binds
								// tighter than ||.
								if ( ch != this.mainCharacter && ch != this.mainCharacter2 || this.modelDesigner.mainForm.Key_P_Down )
								{
					            	CurveCharacter tryCharacter = ( CurveCharacter )ch.CharacterObject;
					            	float scaledLocation;
					            	if ( tryCharacter.curveVisible && CurveCharacter.FindMouseOverPosition( tryCharacter, 0, new Point( e.X, e.Y ), out scaledLocation ) )
					            	{
					            		this.underCurveCharacter = ch;
				            			CurveCharacter.SetCurveHighlightStatus( tryCharacter, 0, true );
					            		break;
					            	}
					            }
							}
						}
	            	}
		        }

				base.OnMouseMove( sender, e );
			}

			/// <summary>
			/// Stores the selected name of every combo that has a selection. Combos without one
			/// keep their previous saved name, and nothing is stored while the operation is
			/// inactive.
			/// </summary>
			private void SaveCurveNames()
			{
				if ( this.active )
				{
					if ( this.cmbxPathCurve.Items.Count > 0 && this.cmbxPathCurve.SelectedIndex > -1 )
					{
						this.pathCurveNameSave = ( string )this.cmbxPathCurve.Items[ this.cmbxPathCurve.SelectedIndex ];
					}
	       			if ( this.cmbxRadiusCurve.Items.Count > 0 && this.cmbxRadiusCurve.SelectedIndex > -1 )
					{
						this.radiusCurveNameSave = ( string )this.cmbxRadiusCurve.Items[ this.cmbxRadiusCurve.SelectedIndex ];
					}
		        	if ( this.cmbxScaleCurve.Items.Count > 0 && this.cmbxScaleCurve.SelectedIndex > -1 )
					{
						this.scaleCurveNameSave = ( string )this.cmbxScaleCurve.Items[ this.cmbxScaleCurve.SelectedIndex ];
					}
					if ( this.cmbxScaleCurveZ.Items.Count > 0 && this.cmbxScaleCurveZ.SelectedIndex > -1 )
					{
						this.scaleCurveZNameSave = ( string )this.cmbxScaleCurveZ.Items[ this.cmbxScaleCurveZ.SelectedIndex ];
					}
		        	if ( this.cmbxMoveScaleCurve.Items.Count > 0 && this.cmbxMoveScaleCurve.SelectedIndex > -1 )
					{
						this.moveScaleCurveNameSave = ( string )this.cmbxMoveScaleCurve.Items[ this.cmbxMoveScaleCurve.SelectedIndex ];
					}
				if ( this.cmbxTwistScaleCurve.Items.Count > 0 && this.cmbxTwistScaleCurve.SelectedIndex > -1 )
					{
						this.twistScaleCurveNameSave = ( string )this.cmbxTwistScaleCurve.Items[ this.cmbxTwistScaleCurve.SelectedIndex ];
					}

		        	if ( this.cmbxProfileSecondCurve.Items.Count > 0 && this.cmbxProfileSecondCurve.SelectedIndex > -1 )
					{
						this.profileSecondCurveNameSave = ( string )this.cmbxProfileSecondCurve.Items[ this.cmbxProfileSecondCurve.SelectedIndex ];
					}
					if ( this.cmbxProfileInterpulateCurve.Items.Count > 0 && this.cmbxProfileInterpulateCurve.SelectedIndex > -1 )
					{
						this.profileInterpulateCurveNameSave = ( string )this.cmbxProfileInterpulateCurve.Items[ this.cmbxProfileInterpulateCurve.SelectedIndex ];
					}
				}
			}

			/// <summary>
			/// Rebuilds all eight combo lists from the designer's splines and reselects the saved
			/// names. The path and second-profile combos list every spline whose first curve has at
			/// least two points, and the lookup combos list only the open ones. Names are sorted,
			/// and a saved name missing from the new list leaves its combo empty.
			/// </summary>
			private void SetLookupCurveContents( bool saveCurveNamesFirst )
			{
				// Begin passes false so the leftover contents of the combos do not overwrite the
				// saved names.
				if ( saveCurveNamesFirst )
				{
					this.SaveCurveNames();
				}

				// Text is cleared as well as Items, so a combo whose saved name no longer exists
				// shows nothing.
				this.cmbxPathCurve.Text = string.Empty;
				this.cmbxRadiusCurve.Text = string.Empty;
				this.cmbxScaleCurve.Text = string.Empty;
				this.cmbxScaleCurveZ.Text = string.Empty;
				this.cmbxMoveScaleCurve.Text = string.Empty;
				this.cmbxTwistScaleCurve.Text = string.Empty;

		       	this.cmbxProfileSecondCurve.Text = string.Empty;
		        	this.cmbxProfileInterpulateCurve.Text = string.Empty;

				this.cmbxPathCurve.Items.Clear();
				this.cmbxRadiusCurve.Items.Clear();
				this.cmbxScaleCurve.Items.Clear();
				this.cmbxScaleCurveZ.Items.Clear();
				this.cmbxMoveScaleCurve.Items.Clear();
				this.cmbxTwistScaleCurve.Items.Clear();

				this.cmbxProfileSecondCurve.Items.Clear();
				this.cmbxProfileInterpulateCurve.Items.Clear();

				ArrayList names1sub = new ArrayList();
				ArrayList names2sub = new ArrayList();

				foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
				{
					if ( !ch.isMeshObject )
					{
						Curve curve = ( Curve )( ( CurveCharacter )ch.CharacterObject ).curves[ 0 ];

						// Every spline with at least two points can serve as a path or a second
						// profile.
						if ( curve.points.Count > 1 )
						{
							names1sub.Add( ch.name );
						}
						// Lookup combos accept only open splines, because their samples run from
						// one end to the other.
						if ( !curve.isEnclosed && curve.points.Count > 1 )
						{
							names2sub.Add( ch.name );
						}
					}

				}

				if ( names1sub.Count > 0 )
				{
					if ( names1sub.Count > 1 )
					{
						names1sub.Sort();
					}

					foreach ( string name in names1sub )
					{
						this.cmbxPathCurve.Items.Add( name );
						this.cmbxProfileSecondCurve.Items.Add( name );
					}
				}
				if ( names2sub.Count > 0 )
				{
					if ( names2sub.Count > 1 )
					{
						names2sub.Sort();
					}

					foreach ( string name in names2sub )
					{
						this.cmbxRadiusCurve.Items.Add( name );
						this.cmbxScaleCurve.Items.Add( name );
						this.cmbxScaleCurveZ.Items.Add( name );
						this.cmbxMoveScaleCurve.Items.Add( name );
						this.cmbxTwistScaleCurve.Items.Add( name );

						this.cmbxProfileInterpulateCurve.Items.Add( name );
					}
				}

				// Setting SelectedIndex raises the selection handlers. Without focus they only
				// resolve the path curve and do not rebuild.
				for ( int i = 0; i < this.cmbxPathCurve.Items.Count; i++ )
				{
					if ( ( string )this.cmbxPathCurve.Items[ i ] == this.pathCurveNameSave )
					{
						this.cmbxPathCurve.SelectedIndex = i;
						break;
					}
				}
		      	for ( int i = 0; i < this.cmbxRadiusCurve.Items.Count; i++ )
				{
					if ( ( string )this.cmbxRadiusCurve.Items[ i ] == this.radiusCurveNameSave )
					{
						this.cmbxRadiusCurve.SelectedIndex = i;
						break;
					}
				}
				for ( int i = 0; i < this.cmbxScaleCurve.Items.Count; i++ )
				{
					if ( ( string )this.cmbxScaleCurve.Items[ i ] == this.scaleCurveNameSave )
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
				for ( int i = 0; i < this.cmbxMoveScaleCurve.Items.Count; i++ )
				{
					if ( ( string )this.cmbxMoveScaleCurve.Items[ i ] == this.moveScaleCurveNameSave )
					{
						this.cmbxMoveScaleCurve.SelectedIndex = i;
						break;
					}
				}
				for ( int i = 0; i < this.cmbxTwistScaleCurve.Items.Count; i++ )
				{
					if ( ( string )this.cmbxTwistScaleCurve.Items[ i ] == this.twistScaleCurveNameSave )
					{
						this.cmbxTwistScaleCurve.SelectedIndex = i;
						break;
					}
				}


		      	for ( int i = 0; i < this.cmbxProfileSecondCurve.Items.Count; i++ )
				{
					if ( ( string )this.cmbxProfileSecondCurve.Items[ i ] == this.profileSecondCurveNameSave )
					{
						this.cmbxProfileSecondCurve.SelectedIndex = i;
						break;
					}
				}
				for ( int i = 0; i < this.cmbxProfileInterpulateCurve.Items.Count; i++ )
				{
					if ( ( string )this.cmbxProfileInterpulateCurve.Items[ i ] == this.profileInterpulateCurveNameSave )
					{
						this.cmbxProfileInterpulateCurve.SelectedIndex = i;
						break;
					}
				}
			}

			private void cbxApply_Click( object sender, EventArgs e )
			{
				// The Apply button, the Return key and FinalizeModifier all commit through this
				// call.
				this.AddObjectIntoDesigner();
			}

			private void btnE_Click( object sender, EventArgs e )
			{
            	// E has an effect only while a preview exists. It sets exit mode, which Exit and
            	// the next Begin read to keep the preview and profile pair, and then clears the
            	// designer's current operation.
            	if ( this.character != null )
            	{
            		this.isInExitMode = true;

					this.modelDesigner.CurrentOperation = null;
				}
			}

			public void FinalizeModifier()
			{
				this.cbxApply_Click( null, null );
			}

			/// <summary>
			/// True from the moment E is pressed until the next Begin or CancelModifier.
			/// </summary>
			public bool IsInSplineModifyMode
			{
				get
				{
					return this.isInExitMode;
				}
			}
			public void CancelModifier()
			{
				// Leaves exit mode first so that Exit performs the full ClearSetupInfo.
				this.isInExitMode = false;

				this.Exit();
			}

			/// <summary>
			/// ProfileCharacter and PathCharacter are plain aliases read by CreateComponent and
			/// OnCurveModified.
			/// </summary>
			private CharacterHolder ProfileCharacter
			{
				get
				{
					return this.mainCharacter;
				}
			}
			private CharacterHolder PathCharacter
			{
				get
				{
					return this.pathCurveCharacter;
				}
			}
			/// <summary>
			/// Each Lookup property repeats GetCurveCharacter's search for one combo: the first
			/// non-mesh spline with the selected name, or null.
			/// </summary>
			private CharacterHolder LookupRadiusCharacter
			{
				get
				{
		        	if ( this.cmbxRadiusCurve.SelectedIndex != -1 )
					{
						string name = ( string )this.cmbxRadiusCurve.Items[ this.cmbxRadiusCurve.SelectedIndex ];
						foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
						{
							if ( !ch.isMeshObject && ch.name == name )
							{
								return ch;
							}
						}
					}
					return null;
				}
			}
			private CharacterHolder LookupScaleCharacter
			{
				get
				{
		        	if ( this.cmbxScaleCurve.SelectedIndex != -1 )
					{
						string name = ( string )this.cmbxScaleCurve.Items[ this.cmbxScaleCurve.SelectedIndex ];
						foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
						{
							if ( !ch.isMeshObject && ch.name == name )
							{
								return ch;
							}
						}
					}
					return null;
				}
			}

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
			private CharacterHolder LookupMoveScaleCharacter
			{
				get
				{
		        	if ( this.cmbxMoveScaleCurve.SelectedIndex != -1 )
					{
						string name = ( string )this.cmbxMoveScaleCurve.Items[ this.cmbxMoveScaleCurve.SelectedIndex ];
						foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
						{
							if ( !ch.isMeshObject && ch.name == name )
							{
								return ch;
							}
						}
					}
					return null;
				}
			}
			private CharacterHolder LookupTwistScaleCharacter
			{
				get
				{
		        	if ( this.cmbxTwistScaleCurve.SelectedIndex != -1 )
					{
						string name = ( string )this.cmbxTwistScaleCurve.Items[ this.cmbxTwistScaleCurve.SelectedIndex ];
						foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
						{
							if ( !ch.isMeshObject && ch.name == name )
							{
								return ch;
							}
						}
					}
					return null;
				}
			}

			private CharacterHolder ProfileSecondCharacter
			{
				get
				{
		        	if ( this.cmbxProfileSecondCurve.SelectedIndex != -1 )
					{
						string name = ( string )this.cmbxProfileSecondCurve.Items[ this.cmbxProfileSecondCurve.SelectedIndex ];
						foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
						{
							if ( !ch.isMeshObject && ch.name == name )
							{
								return ch;
							}
						}
					}
					return null;
				}
			}

			private CharacterHolder ProfileInterpulateCharacter
			{
				get
				{
		        	if ( this.cmbxProfileInterpulateCurve.SelectedIndex != -1 )
					{
						string name = ( string )this.cmbxProfileInterpulateCurve.Items[ this.cmbxProfileInterpulateCurve.SelectedIndex ];
						foreach ( CharacterHolder ch in this.modelDesigner.meshSplineCharacters )
						{
							if ( !ch.isMeshObject && ch.name == name )
							{
								return ch;
							}
						}
					}
					return null;
				}
			}




			/// <summary>
			/// One station along the sweep path: position, tangent, second tangent vector,
			/// parameter along the path and, when the path curve provides one, its orientation
			/// frame.
			/// </summary>
			private class StackPoint
			{
				public   	Vector3	vPos			= Vector3.Zero;
				public   	Vector3	vDir			= Vector3.Zero;
				public   	Vector3	vTangentDT		= Vector3.Zero;
				public   	float		posInCurve		= 0.0f;

				/// <summary>
				/// When set, CreateComponentStatic_MultiLoft places the cross-section with this
				/// matrix instead of a plain translation to vPos.
				/// </summary>
				public   	ReferenceMatrix refMat		= null;
			}

			/// <summary>
			/// Returns the cross product of the normalised tangent and second tangent vector, which
			/// is perpendicular to both, or zero when the pair is degenerate. Its length is the
			/// sine of the angle between them, so it is unit length only for perpendicular inputs.
			/// For example, (1,0,0) and (0,2,0) give a ratio of 0.5 and return (0,0,1).
			/// </summary>
			private static Vector3 ComputeCurvePtSideDirection( Vector3 vTangent, Vector3 vTangentDT )
			{
				//	Give a vector that is perpendicular to the frame's tangent.

				float ratio;
				float magC = vTangent.Length();
				float magNC = vTangentDT.Length();
				// Divides the shorter length by the longer, so the ratio is at most 1. One zero
				// vector gives 0 and two give NaN, and both cases are rejected below.
				if ( magC > magNC )
				{
					ratio = magNC / magC;
				}
				else
				{
					ratio = magC / magNC;
				}

				// Vectors whose lengths differ by more than a factor of 100 count as degenerate.
				if ( !float.IsInfinity( ratio ) && !float.IsNaN( ratio ) && Math.Abs( ratio ) > 0.01f )
				{
					vTangent.Normalize();
					vTangentDT.Normalize();

					// Vectors within 10 degrees of parallel, where the absolute dot product
					// reaches cos 10° (about 0.985), yield no stable side direction.
					if ( System.Math.Abs( Vector3.Dot( vTangent, vTangentDT ) ) < ( float )System.Math.Cos( 10.0 * Math.PI / 180.0 ) )
					{
						return Vector3.Cross( vTangent, vTangentDT );
					}
				}

				return Vector3.Zero;
			}

			/// <summary>
			/// Builds the loft mesh as a new Component. Vertex rings come from
			/// CreateComponentStatic_MultiLoft for picked splines or from CreateComponentStatic for
			/// the profile pair. Each ring is one station along the sweep with one vertex per
			/// profile division. The rings are stitched into quads, edges receive their
			/// neighbouring polygons, vertices get UV attaching groups, and polygons get smooth
			/// groups and the default material. Both outputs stay null when neither source is
			/// ready.
			/// </summary>
			private void CreateComponent( bool temporary, out Component component, out ArrayList materials )
			{
				component = null;
				materials = null;
				// Building requires two or more picked splines, or both profile curves present as
				// splines.
				if ( this.loftSplines.Count > 1 || ( this.mainCharacter != null && !this.mainCharacter.isMeshObject && this.mainCharacter2 != null && !this.mainCharacter2.isMeshObject ) )
				{
					component = new Component();
					materials = new ArrayList();

					// A single default skin material is shared by all polygons.
					SkinMaterial op = CreateBasicObjectOp.GetDefaultMaterial( this.modelDesigner.materialLibraryControl.skinMaterials );
					materials.Add( op );

					// Recorded so AddObjectIntoDesigner can tell whether the spinners changed
					// after this build.
					this.creatingCurveASegs = ( int )this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCurveASegs.Value;
					this.creatingCurveBSegs = ( int )this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCurveBSegs.Value;

					CurveCharacter splineCurveCharacter = null;
					Curve splineCurve = null;
					bool splineClosed = false;
					bool profileLineList = false;
					Curve curveB = null;

					this.splinePoints = new ArrayList();
					this.splineClosed = false;

					ArrayList[] arLoopVertices;
					int initialPtsLength;
					ArrayList arTxMapValues;
					ArrayList arTxMapValuesB;
					ArrayList smoothBreaksB;
					ArrayList smoothBreaks;
					bool profileCurveCheatedAsNonLineList;
					bool curveBCheatedAsNonLineList;

					// Picked splines take precedence over the profile pair. A single picked spline
					// throws, CreateCharacter catches the exception, and no preview is built.
					if ( this.loftSplines.Count > 0 )
					{
						if ( this.loftSplines.Count < 2 )
							throw new Exception();

						// The first picked spline supplies the profile's closed flag and the
						// control points later used for line-list UV lengths.
						splineCurveCharacter = ( CurveCharacter )( ( CharacterHolder )this.loftSplines[ 0 ] ).CharacterObject;
						splineCurve = ( Curve )splineCurveCharacter.curves[ 0 ];
						splineClosed = splineCurve.isEnclosed;
						profileLineList = splineCurveCharacter.lineList;

	            		bool evenPathSegments = this.EvenPathSegments;
	           			// The multi-loft returns its path curve as curveB, which decides
	           			// pathClosed below. It also overwrites profileLineList with whether all
	           			// picked splines are line lists with equal point counts.
	           			CreateComponentStatic_MultiLoft( this.modelDesigner, this.loftSplines, false, evenPathSegments, this.creatingCurveASegs, this.creatingCurveBSegs, out this.splinePoints, out arLoopVertices, out initialPtsLength, out arTxMapValues, out arTxMapValuesB, out smoothBreaksB, out smoothBreaks, out profileCurveCheatedAsNonLineList, out curveBCheatedAsNonLineList, out profileLineList, out curveB );
					}
					else
					{
						// The profile-pair branch starts here.
						if ( this.ProfileCharacter != null )
						{
							splineCurveCharacter = ( CurveCharacter )this.ProfileCharacter.CharacterObject;
						}
						splineCurve = ( Curve )splineCurveCharacter.curves[ 0 ];
						splineClosed = splineCurve.isEnclosed;
						// Round tube style treats the profile as a smooth closed loop, whatever
						// the curve's own flags say.
						if ( this.roundTubeStyle )
						{
				    		splineClosed = true;
						}
						profileLineList = splineCurveCharacter.lineList;
	            		if ( this.roundTubeStyle )
						{
				    		profileLineList = false;
						}
			      		// A profile needs at least two points.
			      		if ( splineCurve.points.Count < 2 )
			        		throw new Exception();

						CurveCharacter pathCurveCharacter = null;
						if ( this.PathCharacter != null )
						{
							pathCurveCharacter = ( CurveCharacter )this.PathCharacter.CharacterObject;
						}
						CurveCharacter lookupRadiusCurveCharacter = null;
		      			if ( this.LookupRadiusCharacter != null )
				      	{
							lookupRadiusCurveCharacter = ( CurveCharacter )this.LookupRadiusCharacter.CharacterObject;
						}
						CurveCharacter lookupScaleCurveCharacter = null;
		      			if ( this.LookupScaleCharacter != null )
		      			{
							lookupScaleCurveCharacter = ( CurveCharacter )this.LookupScaleCharacter.CharacterObject;
						}
						CurveCharacter lookupScaleCurveCharacterZ = null;
						if (this.LookupScaleZCharacter != null)
						{
							lookupScaleCurveCharacterZ = (CurveCharacter)this.LookupScaleZCharacter.CharacterObject;
						}
						// One scale lookup curve can serve both axes: whichever of the Y and Z
						// combos is set fills in for the other.
						if (lookupScaleCurveCharacter == null)
						{
							lookupScaleCurveCharacter = lookupScaleCurveCharacterZ;
						}
						if (lookupScaleCurveCharacterZ == null)
						{
							lookupScaleCurveCharacterZ = lookupScaleCurveCharacter;
						}
						CurveCharacter lookupMoveScaleCurveCharacter = null;
		      			if ( this.LookupMoveScaleCharacter != null )
		      			{
				     		lookupMoveScaleCurveCharacter = ( CurveCharacter )this.LookupMoveScaleCharacter.CharacterObject;
						}
						CurveCharacter lookupTwistScaleCurveCharacter = null;
		      			if ( this.LookupTwistScaleCharacter != null )
		      			{
							lookupTwistScaleCurveCharacter = ( CurveCharacter )this.LookupTwistScaleCharacter.CharacterObject;
						}

						CurveCharacter profileSecondCurveCharacter = null;
						CurveCharacter profileInterpulateCurveCharacter = null;
						if ( this.ProfileInterpulateCharacter != null )
						{
							profileInterpulateCurveCharacter = ( CurveCharacter )this.ProfileInterpulateCharacter.CharacterObject;
						}

						// exitTube means profile A gets reversed so its ends pair with the nearer
						// ends of profile B. The straight pairing (start to start plus end to end)
						// is compared with the crossed pairing. Example: A runs from (0,0,0) to
						// (1,0,0) and B from (1,1,0) to (0,1,0); the straight sum is about 2.83
						// and the crossed sum is 2, so A is reversed.
						bool exitTube = false;
				      	if ( this.mainCharacter2 != null )
				      	{
				          	profileSecondCurveCharacter = ( CurveCharacter )this.mainCharacter2.CharacterObject;
				          	Vector3 start1 = splineCurveCharacter.GetPoint( 0, 0.0f, true );
							Vector3 end1 = splineCurveCharacter.GetPoint( 0, 1.0f, true );
							Vector3 start2 = profileSecondCurveCharacter.GetPoint( 0, 0.0f, true );
							Vector3 end2 = profileSecondCurveCharacter.GetPoint( 0, 1.0f, true );

				          	Vector3 v = start1 - start2;
				          	float length1 = v.Length();
				          	v = end1 - end2;

				          	float length = length1 + v.Length();

				          	v = start1 - end2;
				          	float length12 = v.Length();
				          	v = end1 - start2;

				          	if ( length12 + v.Length() < length )
				          	{
				          		exitTube = true;
				          	}
				    	}

				      	// The reverse order option inverts the automatic decision.
				      	if ( this.ReverseCurveOrder )
				      	{
				      		exitTube = !exitTube;
				      	}

				    	if ( exitTube )
				    	{
				    		// A clone is reversed so the user's curve stays unchanged. Its segment
				    		// data is set up again after the reversal.
				    		splineCurveCharacter = ( CurveCharacter )splineCurveCharacter.Clone();
				    		splineCurve = ( Curve )splineCurveCharacter.curves[ 0 ];
				    		Curve.ReverseOrder( splineCurve );

				    		CurveCharacter.SetupCurveSegment( splineCurveCharacter, 0 );
				    	}

				    	bool scaleLockedY = this.ScaleLockedY;
				      	bool scaleLockedZ = this.ScaleLockedZ;
				    	bool usingSplineTangentSpaceMatrix = this.UsingSplineTangentSpaceMatrix;

				    	bool cbxAutoOrientAChecked = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxAutoOrientA.Checked;
				    	bool scaleAtLineListCorners = this.ScaleAtLineListCorners;

		        		float numTwist = this.numTwist;

						bool reverseScaleModifyOrder = false;
		        		bool autoOrient = this.AutoOrient;
		        		bool alignToX = this.alignToX;
	            		bool alignToY = this.alignToY;
			        	bool alignToZ = this.alignToZ;

			       		CreateComponentStatic( splineCurveCharacter, pathCurveCharacter, lookupRadiusCurveCharacter, lookupScaleCurveCharacter, lookupScaleCurveCharacterZ, scaleLockedY, scaleLockedZ, lookupMoveScaleCurveCharacter, lookupTwistScaleCurveCharacter, profileSecondCurveCharacter, profileInterpulateCurveCharacter, null, Vector3.Zero, this.roundTubeStyle, this.TubeRadius, this.creatingCurveASegs, this.creatingCurveBSegs, usingSplineTangentSpaceMatrix, cbxAutoOrientAChecked,
			      			scaleAtLineListCorners,
			      			numTwist,
			      			0.0f,
							reverseScaleModifyOrder,
			      			autoOrient, alignToX, alignToY, alignToZ,
							out this.splinePoints, out arLoopVertices, out initialPtsLength, out arTxMapValues, out arTxMapValuesB, out smoothBreaksB, out smoothBreaks, out profileCurveCheatedAsNonLineList, out curveBCheatedAsNonLineList );
					}

					// When the builder had to resample line-list profiles as smooth curves, the
					// UVs come from the returned map values instead of control-point lengths.
					if ( profileCurveCheatedAsNonLineList )
					{
						profileLineList = false;
					}

					// Only a multi-loft path can close the sweep. In the profile-pair branch
					// curveB stays null, and the rings form an open strip.
					bool pathClosed = curveB != null && curveB.isEnclosed;

					int totalVertices = 0;
					int totalEdges = 0;
					int totalPolys = 0;

					// Vertices are counted first so the component's vertex array is sized once.
					for ( int i = 0; i < arLoopVertices.Length; i++ )
					{
						totalVertices += arLoopVertices[ i ].Count;
					}
					component.ExpandVertexArray( totalVertices );

					// loftVertices[i] holds the Vertex objects of ring i, in the same order as the
					// positions the builder returned.
					ArrayList[] loftVertices = new ArrayList[ arLoopVertices.Length ];
					for ( int i = 0; i < arLoopVertices.Length; i++ )
					{
						ArrayList arLoopVerts = arLoopVertices[ i ];

						loftVertices[ i ] = new ArrayList();
						foreach ( Vector3 vLoopVert in arLoopVerts )
						{
							Vertex v = new Vertex( component );
							component.AddVertexIntoArray( v );
							component.ar_VertexGeometryInfos[ v.vertexIndexInArray ].vPos_XXX = vLoopVert;
							loftVertices[ i ].Add( v );
						}
					}

					// Edge count: each ring contributes one edge per vertex when the profile is
					// closed and one fewer when it is open. Each gap between rings contributes one
					// edge per vertex; a closed path has one gap per ring and an open path one
					// fewer. Example: 3 open rings of 4 vertices on an open path give 3×3 + 2×4 =
					// 17 edges.
					for ( int i = 0; i < loftVertices.Length; i++ )
					{
						ArrayList arVerts = loftVertices[ i ];
						for ( int k = 0; k < ( ( splineClosed ) ? arVerts.Count : arVerts.Count - 1 ); k++ )
						{
							totalEdges++;
						}
					}

					int polyA = ( pathClosed ) ? loftVertices.Length : loftVertices.Length - 1;
					for ( int i = 0; i < polyA; i++ )
					{
						ArrayList arVertsA = loftVertices[ i ];
						for ( int j = 0; j < arVertsA.Count; j++ )
						{
							totalEdges++;
						}
					}
					component.ExpandEdgeArray( totalEdges );



					// Ring edges: arStackEdgesA[i][k] joins vertex k to vertex k+1 of ring i,
					// wrapping to vertex 0 when the profile is closed.
					ArrayList[] arStackEdgesA = new ArrayList[ loftVertices.Length ];
					for ( int i = 0; i < loftVertices.Length; i++ )
					{
						arStackEdgesA[ i ] = new ArrayList();
						ArrayList arVerts = loftVertices[ i ];

						for ( int k = 0; k < ( ( splineClosed ) ? arVerts.Count : arVerts.Count - 1 ); k++ )
						{
							Edge e = new Edge( component );
							component.AddEdgeIntoArray( e );
							arStackEdgesA[ i ].Add( e );

							Vertex vA = ( Vertex )arVerts[ k ];
							Vertex vB = ( Vertex )arVerts[ ( k + 1 ) % arVerts.Count ];
							component.ar_EdgeGeometryInfos[ e.edgeIndexInArray ].vertA = vA.vertexIndexInArray;
							component.ar_EdgeGeometryInfos[ e.edgeIndexInArray ].vertB = vB.vertexIndexInArray;

							// Each edge registers with both of its vertices, and the
							// vertex-to-polygon lookups below go through these links.
							BaseVertex.AddEdge( BaseEdge.GetVertA( e ), e );
							BaseVertex.AddEdge( BaseEdge.GetVertB( e ), e );
						}
					}

					// Cross edges: arStackEdgesB[i][k] joins vertex k of ring i to vertex k of the
					// next ring, wrapping from the last ring to the first on a closed path. Every
					// ring must therefore hold the same number of vertices.
					ArrayList[] arStackEdgesB = new ArrayList[ ( pathClosed ) ? loftVertices.Length : loftVertices.Length - 1 ];
					for ( int i = 0; i < arStackEdgesB.Length; i++ )
					{
						arStackEdgesB[ i ] = new ArrayList();
						ArrayList arVertsA = loftVertices[ i ];
						ArrayList arVertsB = loftVertices[ ( i + 1 ) % loftVertices.Length ];

						for ( int k = 0; k < arVertsA.Count; k++ )
						{
							Edge e = new Edge( component );
							component.AddEdgeIntoArray( e );
							arStackEdgesB[ i ].Add( e );

							Vertex vA = ( Vertex )arVertsA[ k ];
							Vertex vB = ( Vertex )arVertsB[ k ];
							component.ar_EdgeGeometryInfos[ e.edgeIndexInArray ].vertA = vA.vertexIndexInArray;
							component.ar_EdgeGeometryInfos[ e.edgeIndexInArray ].vertB = vB.vertexIndexInArray;

							BaseVertex.AddEdge( BaseEdge.GetVertA( e ), e );
							BaseVertex.AddEdge( BaseEdge.GetVertB( e ), e );
						}
					}


					// One quad is made per ring edge in every gap; the 17-edge example above
					// yields 2×3 = 6 polygons.
					for ( int i = 0, iMax = arStackEdgesB.Length; i < iMax; i++ )
					{
						ArrayList arEdgesA = arStackEdgesA[ i ];
						for ( int k = 0; k < arEdgesA.Count; k++ )
						{
							totalPolys++;
						}
					}
					component.ExpandPolyArray( totalPolys );

					ArrayList[] stackPolys = new ArrayList[ arStackEdgesB.Length ];
					for ( int i = 0; i < stackPolys.Length; i++ )
					{
						stackPolys[ i ] = new ArrayList();
						ArrayList arEdgesB = arStackEdgesB[ i ];
						ArrayList arEdgesA = arStackEdgesA[ i ];
						ArrayList arNextEdgesA = arStackEdgesA[ ( i + 1 ) % arStackEdgesA.Length ];
						ArrayList arVertsA = loftVertices[ i ];
						ArrayList arVertsB = loftVertices[ ( i + 1 ) % loftVertices.Length ];

						// Quad k between rings i and i+1 uses vertices k and k+1 of both rings.
						// Its four edges are the cross edges at k and k+1 and the ring edges at k
						// on rings i and i+1.
						for ( int k = 0; k < arEdgesA.Count; k++ )
						{
							Polygon p = new Polygon( component );
							component.AddPolyIntoArray( p );
							stackPolys[ i ].Add( p );

							// eAB and eStackB are the cross edges at k and k+1, eStackA lies on
							// ring i, and eNextAB lies on ring i+1.
							Edge eAB = ( Edge )arEdgesB[ k ];
							Edge eNextAB = ( Edge )arNextEdgesA[ k ];
							Edge eStackA = ( Edge )arEdgesA[ k ];
							Edge eStackB = ( Edge )arEdgesB[ ( k + 1 ) % arEdgesB.Count ];

							Vertex vStackA = ( Vertex )arVertsB[ k ];
							Vertex vStackB = ( Vertex )arVertsA[ k ];
							Vertex vStackC = ( Vertex )arVertsA[ ( k + 1 ) % arVertsA.Count ];
							Vertex vStackD = ( Vertex )arVertsB[ ( k + 1 ) % arVertsB.Count ];

							ArrayList arVertices = new ArrayList();
							// Flipping reverses the vertex order to next k, next k+1, this k+1,
							// this k, and the edge order with it, which turns the face around.
							if ( flipPoly )
							{
								arVertices.Add( vStackA );
								arVertices.Add( vStackD );
								arVertices.Add( vStackC );
								arVertices.Add( vStackB );

								BaseEdge[] assignedEdges = new BaseEdge[] { eNextAB, eStackB, eStackA, eAB };
	                			BasePolygon.AssignEdges( p, assignedEdges );
	               			}
	               			else
	               			{
								// Default winding is next ring k, this ring k, this ring k+1, next
								// ring k+1, with the edges listed in the same cyclic order.
								arVertices.Add( vStackA );
								arVertices.Add( vStackB );
								arVertices.Add( vStackC );
								arVertices.Add( vStackD );

								BaseEdge[] assignedEdges = new BaseEdge[] { eAB, eStackA, eStackB, eNextAB };
	                			BasePolygon.AssignEdges( p, assignedEdges );
	               			}

							BasePolygon.SetPolygonVertices( p, BaseVertex.Convert( arVertices ) );
						}
					}

					// Ring edges border the quad row before their ring (polyA) and the row after
					// it (polyB). On an open path the first ring has no row before it and the last
					// ring has none after it, so those sides stay null.
					for ( int i = 0; i < arStackEdgesA.Length; i++ )
					{
						ArrayList arEdgesA = arStackEdgesA[ i ];
						ArrayList arPolyA = null;
						ArrayList arPolyB = null;
						if ( pathClosed )
						{
							arPolyA = stackPolys[ ( stackPolys.Length + i - 1 ) % stackPolys.Length ];
							arPolyB = stackPolys[ i ];
						}
						else
						{
							if ( ( i - 1 ) > -1 )
							{
								arPolyA = stackPolys[ ( stackPolys.Length + i - 1 ) % stackPolys.Length ];
							}
							if ( i < stackPolys.Length )
							{
								arPolyB = stackPolys[ i ];
							}
						}

						for ( int k = 0; k < arEdgesA.Count; k++ )
						{
							Edge e = ( Edge )arEdgesA[ k ];
							Polygon pA = ( arPolyA != null ) ? ( Polygon )arPolyA[ k ] : null;
							Polygon pB = ( arPolyB != null ) ? ( Polygon )arPolyB[ k ] : null;
							BaseEdge.SetPolyA( e, pA );
							BaseEdge.SetPolyB( e, pB );
						}
					}

					// A cross edge at k borders quad k-1 (polyA) and quad k (polyB) of its row. On
					// an open profile the first cross edge has no quad before it and the last has
					// none after it.
					for ( int i = 0; i < arStackEdgesB.Length; i++ )
					{
						ArrayList arEdgesB = arStackEdgesB[ i ];
						ArrayList arPolyB = stackPolys[ i ];

						for ( int k = 0; k < arEdgesB.Count; k++ )
						{
							Edge e = ( Edge )arEdgesB[ k ];
							if ( splineClosed )
							{
								BaseEdge.SetPolyA( e, ( Polygon )arPolyB[ ( arPolyB.Count + k - 1 ) % arPolyB.Count ] );
								BaseEdge.SetPolyB( e, ( Polygon )arPolyB[ k ] );
							}
							else
							{
								if ( ( k - 1 ) > -1 )
								{
									BaseEdge.SetPolyA( e, ( Polygon )arPolyB[ ( arPolyB.Count + k - 1 ) % arPolyB.Count ] );
								}
								if ( k < arPolyB.Count )
								{
									BaseEdge.SetPolyB( e, ( Polygon )arPolyB[ k ] );
								}
							}
						}
					}


					// Every vertex starts with one smooth group and one attaching group that hold
					// all polygons around it. Seams and UVs are split out below.
					foreach ( BaseVertex bv in component.ar_Vertexs )
					{
						Vertex v = ( Vertex )bv;
						ArrayList arAttachedPolys = BaseVertex.GetAllPolysFromEdges( v );
						VertexSmoothGroup vsg = new VertexSmoothGroup();
						VertexSmoothGroup.AddPolys( ref vsg, arAttachedPolys );
						BaseVertex.AddSmoothGroup( v, ref vsg );

						VertexAttachingGroup vag = new VertexAttachingGroup();
						VertexAttachingGroup.AssignPolys( ref vag, arAttachedPolys );
						BaseVertex.AssignAttachingGroup( v, ref vag );
						BaseVertex.AssignAttachingSmoothGroup( v );
					}




					// Length of the profile's control polygon, including the closing segment only
					// for closed profiles. Line-list UVs divide cumulative lengths by it: open
					// points (0,0,0), (3,0,0) and (3,4,0) total 7, so the middle point gets u =
					// 3/7.
					float totalPathLength = 0.0f;
					for ( int i = 0; i < splineCurve.points.Count; i++ )
					{
						CubicPoint cpA = ( CubicPoint )splineCurve.points[ i ];
						CubicPoint cpB = ( CubicPoint )splineCurve.points[ ( i + 1 ) % splineCurve.points.Count ];
						totalPathLength += ( cpA.vPos - cpB.vPos ).Length();
						if ( !splineClosed && i == splineCurve.points.Count - 2 )
						{
							break;
						}
					}


					// Assigns UVs, with u running along the profile and v along the path. Vertices
					// on a seam receive separate attaching groups, so one vertex can carry 0 on
					// one side and 1 on the other.
					for ( int i = 0; i < loftVertices.Length; i++ )
					{
						ArrayList vertices = loftVertices[ i ];
						ArrayList prevPolys = null;
						ArrayList nextPolys = null;
						if ( pathClosed )
						{
							prevPolys = stackPolys[ ( stackPolys.Length + i - 1 ) % stackPolys.Length ];
							nextPolys = stackPolys[ i ];
						}
						else
						{
							if ( ( i - 1 ) > -1 )
							{
								prevPolys = stackPolys[ ( stackPolys.Length + i - 1 ) % stackPolys.Length ];
							}
							if ( i < stackPolys.Length )
							{
								nextPolys = stackPolys[ i ];
							}
						}

						// On a closed path, ring 0 is also where the path wraps. Its vertices take
						// v = 1 toward the last row of quads and v = 0 toward the first row.
						if ( i == 0 && pathClosed )
						{
							for ( int k = 0; k < initialPtsLength; k++ )
							{
								Vertex v = ( Vertex )vertices[ k ];
								float u;
								// Line-list profiles take u from the cumulative control-polygon
								// length up to point k. Other profiles use the builder's map
								// values.
								if ( profileLineList )
								{
									float scaledPathLengthSoFar = 0.0f;
									for ( int j = 0; j < k; j++ )
									{
										CubicPoint cpA = ( CubicPoint )splineCurve.points[ j ];
										CubicPoint cpB = ( CubicPoint )splineCurve.points[ ( j + 1 ) % splineCurve.points.Count ];
										scaledPathLengthSoFar += ( cpA.vPos - cpB.vPos ).Length();
									}
									u = scaledPathLengthSoFar / totalPathLength;
								}
								else
								{
									u = ( float )arTxMapValues[ k ];
								}

								// On a closed profile, vertex 0 also lies on the u seam. With both
								// seams it needs four groups, one per corner, at (u,v) of (1,1),
								// (0,1), (1,0) and (0,0), each holding a single adjoining quad.
								if ( k == 0 && splineClosed )
								{
									VertexAttachingGroup attachingGroup0 = new VertexAttachingGroup();
									attachingGroup0.u = 1.0f;
									attachingGroup0.v = 1.0f;
									// With k = 0, the index initialPtsLength + k - 1 selects the
									// last quad in the row, which wraps back to vertex 0.
									VertexAttachingGroup.AddPoly( ref attachingGroup0, ( Polygon )prevPolys[ initialPtsLength + k - 1 ] );
									VertexAttachingGroup attachingGroup1 = new VertexAttachingGroup();
									attachingGroup1.u = 0.0f;
									attachingGroup1.v = 1.0f;
									VertexAttachingGroup.AddPoly( ref attachingGroup1, ( Polygon )prevPolys[ k ] );
									VertexAttachingGroup attachingGroup2 = new VertexAttachingGroup();
									attachingGroup2.u = 1.0f;
									attachingGroup2.v = 0.0f;
									VertexAttachingGroup.AddPoly( ref attachingGroup2, ( Polygon )nextPolys[ initialPtsLength + k - 1 ] );
									VertexAttachingGroup attachingGroup3 = new VertexAttachingGroup();
									attachingGroup3.u = 0.0f;
									attachingGroup3.v = 0.0f;
									VertexAttachingGroup.AddPoly( ref attachingGroup3, ( Polygon )nextPolys[ k ] );

									ArrayList list = new ArrayList();
									list.Add( attachingGroup0 );
									list.Add( attachingGroup1 );
									list.Add( attachingGroup2 );
									list.Add( attachingGroup3 );
									BaseVertex.AssignAttachingGroups( v, list );
									BaseVertex.AssignAttachingSmoothGroup( v );
								}
								else
								{
									// Otherwise the vertex gets two groups, split only along the
									// path seam. The index checks allow for an open profile's end
									// vertices, which touch one quad per row.
									VertexAttachingGroup attachingGroup0 = new VertexAttachingGroup();
									attachingGroup0.u = u;
									attachingGroup0.v = 1.0f;
									if ( splineClosed || k > 0 )
									{
										VertexAttachingGroup.AddPoly( ref attachingGroup0, ( Polygon )prevPolys[ ( prevPolys.Count + k - 1 ) % prevPolys.Count ] );
									}
									if ( k < prevPolys.Count )
									{
										VertexAttachingGroup.AddPoly( ref attachingGroup0, ( Polygon )prevPolys[ k ] );
									}

									VertexAttachingGroup attachingGroup1 = new VertexAttachingGroup();
									attachingGroup1.u = u;
									attachingGroup1.v = 0.0f;
									if ( splineClosed || k > 0 )
									{
										VertexAttachingGroup.AddPoly( ref attachingGroup1, ( Polygon )nextPolys[ ( nextPolys.Count + k - 1 ) % nextPolys.Count ] );
									}
									if ( k < nextPolys.Count )
									{
										VertexAttachingGroup.AddPoly( ref attachingGroup1, ( Polygon )nextPolys[ k ] );
									}

									ArrayList list = new ArrayList();
									list.Add( attachingGroup0 );
									list.Add( attachingGroup1 );
									BaseVertex.AssignAttachingGroups( v, list );
									BaseVertex.AssignAttachingSmoothGroup( v );
								}
							}
						}
						else
						{
							// Rings away from the path seam take v from the path map values.
							float v = ( float )arTxMapValuesB[ i ];
							for ( int k = 0; k < vertices.Count; k++ )
							{
								Vertex vi = ( Vertex )vertices[ k ];
								float u;
								if ( profileLineList )
								{
									float scaledPathLengthSoFar = 0.0f;
									for ( int j = 0; j < k; j++ )
									{
										CubicPoint cpA = ( CubicPoint )splineCurve.points[ j ];
										CubicPoint cpB = ( CubicPoint )splineCurve.points[ ( j + 1 ) % splineCurve.points.Count ];
										scaledPathLengthSoFar += ( cpA.vPos - cpB.vPos ).Length();
									}
									u = scaledPathLengthSoFar / totalPathLength;
								}
								else
								{
									u = ( float )arTxMapValues[ k ];
								}

								// Vertex 0 of a closed profile splits along the u seam: u = 1 with
								// the last quad of each adjacent row and u = 0 with the first.
								if ( k == 0 && splineClosed )
								{
									VertexAttachingGroup attachingGroup0 = new VertexAttachingGroup();
									attachingGroup0.u = 1.0f;
									attachingGroup0.v = v;
									if ( prevPolys != null )
									{
										VertexAttachingGroup.AddPoly( ref attachingGroup0, ( Polygon )prevPolys[ ( initialPtsLength - 1 ) ] );
									}
									if ( nextPolys != null )
									{
										VertexAttachingGroup.AddPoly( ref attachingGroup0, ( Polygon )nextPolys[ ( initialPtsLength - 1 ) ] );
									}

									VertexAttachingGroup attachingGroup1 = new VertexAttachingGroup();
									attachingGroup1.u = 0.0f;
									attachingGroup1.v = v;
									if ( prevPolys != null )
									{
										VertexAttachingGroup.AddPoly( ref attachingGroup1, ( Polygon )prevPolys[ 0 ] );
									}
									if ( nextPolys != null )
									{
										VertexAttachingGroup.AddPoly( ref attachingGroup1, ( Polygon )nextPolys[ 0 ] );
									}

									ArrayList attachingGroups = new ArrayList();
									attachingGroups.Add( attachingGroup0 );
		    						attachingGroups.Add( attachingGroup1 );
			            			BaseVertex.AssignAttachingGroups( vi, attachingGroups );
			            			BaseVertex.AssignAttachingSmoothGroup( vi );
								}
								else
								{
									// All other vertices keep the single attaching group created
									// earlier and only receive their UV.
									vi.component.ar_VertexAttachingGroupInfos[ vi.vertexIndexInArray ].attachingGroup0.u = u;
									vi.component.ar_VertexAttachingGroupInfos[ vi.vertexIndexInArray ].attachingGroup0.v = v;
								}
							}
						}
					}






					// Assigns smooth groups. currentGroupA flips between 1 and 2 at each smooth
					// break along the path, and currentGroupB does the same along the profile; the
					// pair selects one of nine groups. Group 3 keeps the last region of a closed
					// loop apart from the first region when a break also sits on the seam. The
					// special flags instead merge the two regions when the seam is smooth.
					int currentGroupA = 1;
					int currentGroupB;
					bool specialOccurA = false;
					bool specialOccurB;

					for ( int i = 0; i < stackPolys.Length; i++ )
					{
						// Entry 0 never toggles, so the first row always opens a region in group
						// 1.
						if ( i > 0 && ( bool )smoothBreaksB[ i ] == true )
						{
							if ( currentGroupA == 1 )
							{
								currentGroupA = 2;
							}
							else
							{
								currentGroupA = 1;
							}

							if ( pathClosed )
							{
								bool lastSmoothBreak = true;
								for ( int j = i + 1; j < smoothBreaksB.Count; j++ )
								{
									if ( ( bool )smoothBreaksB[ j ] == true )
									{
										lastSmoothBreak = false;
										break;
									}
								}
								// At the last break of a closed loop there are two cases. If the
								// seam is also a break and the last region would reuse group 1,
								// that region moves to group 3 so it does not smooth into the
								// first region. If the seam is smooth and the last region is in
								// group 2, its polygons later also take the first region's group.
								if ( lastSmoothBreak )
								{
									// occuring only if it has closed smooth group

									if ( ( bool )smoothBreaksB[ 0 ] == true )
									{
										// compatible
										if ( currentGroupA == 1 )
										{
											currentGroupA = 3;
										}
									}
									else
									{
										// incompatible
										if ( currentGroupA == 2 )
										{
											specialOccurA = true;
										}
									}
								}
							}
						}
						ArrayList polyRowA = stackPolys[ i ];

						currentGroupB = 1;
						specialOccurB = false;

						for ( int k = 0; k < polyRowA.Count; k++ )
						{
							// The same rule applies along the profile. On a closed profile of four
							// quads, breaks at 0, 1 and 2 give groups 1, 2, 3, 3. A single break
							// at 2 gives 1, 1, 2, 2, and quad 3 also takes quad 0's group so the
							// seam stays smooth.
							if ( k > 0 && ( bool )smoothBreaks[ k ] == true )
							{
								if ( currentGroupB == 1 )
								{
									currentGroupB = 2;
								}
								else
								{
									currentGroupB = 1;
								}

								if ( splineClosed )
								{
									bool lastSmoothBreak = true;
									for ( int j = k + 1; j < smoothBreaks.Count; j++ )
									{
										if ( ( bool )smoothBreaks[ j ] == true )
										{
											lastSmoothBreak = false;
											break;
										}
									}
									if ( lastSmoothBreak )
									{
										// occuring only if it has closed smooth group

										if ( ( bool )smoothBreaks[ 0 ] == true )
										{
											// compatible
											if ( currentGroupB == 1 )
											{
												currentGroupB = 3;
											}
										}
										else
										{
											// incompatible
											if ( currentGroupB == 2 )
											{
												specialOccurB = true;
											}
										}
									}
								}
							}

							// Combines the pair into one group. For A = 1, B values 1, 2 and 3
							// give groups 1, 2 and 7; for A = 2 they give 3, 4 and 8; for A = 3
							// they give 5, 6 and 9. For example, A = 2 with B = 1 gives group 3.
							int currentGroup;
							if ( currentGroupA == 1 )
							{
								if ( currentGroupB == 1 )
								{
									currentGroup = 1;
								}
								else if ( currentGroupB == 2 )
								{
									currentGroup = 2;
								}
								else
								{
									currentGroup = 7;
								}
							}
							else if ( currentGroupA == 2 )
							{
								if ( currentGroupB == 1 )
								{
									currentGroup = 3;
								}
								else if ( currentGroupB == 2 )
								{
									currentGroup = 4;
								}
								else
								{
									currentGroup = 8;
								}
							}
							else
							{
								if ( currentGroupB == 1 )
								{
									currentGroup = 5;
								}
								else if ( currentGroupB == 2 )
								{
									currentGroup = 6;
								}
								else
								{
									currentGroup = 9;
								}
							}


							Polygon pA = ( Polygon )polyRowA[ k ];
							// smoothFlags is reset before the group is added, so each polygon
							// starts from exactly one group.
							pA.smoothFlags = 0;
							Polygon.AddSmoothGroup( pA, currentGroup );
							//	Following...
							//	This code is to relate the special smooth group between most left and most right Edges of the Polygon
							if ( k == polyRowA.Count - 1 && specialOccurB )
							{
								// When the profile seam is smooth, the last quad of the row also
								// joins the first quad's group.
								Polygon pB = ( Polygon )polyRowA[ 0 ];
								if ( pB.smoothFlags != 0 )
								{
									Polygon.AddSmoothGroup( pA, Polygon.GetFirstSmoothGroup( pB ) );
								}
							}
						}

						//	Following...
						//	This code is to relate the special smooth group between up and down Edges of the closed stacked polys
						if ( i == stackPolys.Length - 1 && specialOccurA )
						{
							// When the path seam is smooth, the last row likewise joins the first
							// row's groups, polygon by polygon.
							ArrayList polyRowB = stackPolys[ 0 ];
							for ( int k = 0; k < polyRowA.Count; k++ )
							{
								Polygon pA = ( Polygon )polyRowB[ k ];
								Polygon pB = ( Polygon )polyRowA[ k ];
								if ( pA.smoothFlags != 0 )
								{
									Polygon.AddSmoothGroup( pB, Polygon.GetFirstSmoothGroup( pA ) );
								}
							}
						}
					}

					// Vertex smooth groups are recomputed from the polygon groups just assigned.
					foreach ( BaseVertex bv in component.ar_Vertexs )
					{
						Vertex v = ( Vertex )bv;
						BaseVertex.AssignSmoothGroupNew( v );
						BaseVertex.AssignAttachingSmoothGroup( v );
					}

					foreach ( BasePolygon bp in component.ar_Polys )
					{
						Polygon p = ( Polygon )bp;
						p.skinMaterial = op;
					}
				}
			}



	    	/// <summary>
	    	/// Lofts through an ordered list of splines. Each spline's point centroid becomes a
	    	/// control point of a new path curve, curveB, which is closed when the list ends with
	    	/// its first entry. Every profile is divided into the same number of points and
	    	/// expressed in the path frame at its control point. Each station along the path then
	    	/// blends the profiles on either side of it and places the result with its own frame.
	    	/// </summary>
	    	private static void CreateComponentStatic_MultiLoft( ModelDesigner modelDesigner, ArrayList loftSplines, bool lineListPath, bool isEvenPathSeg, int creatingCurveASegs, int creatingCurveBSegs, out ArrayList splinePoints, out ArrayList[] arLoopVertices, out int initialPtsLength, out ArrayList arTxMapValues, out ArrayList arTxMapValuesB, out ArrayList smoothBreaksB, out ArrayList smoothBreaks, out bool profileCurveCheatedAsNonLineList, out bool curveBCheatedAsNonLineList, out bool isAllLineListWithSamePoints, out Curve curveB )
	    	{
				ArrayList controlPoints = new ArrayList();
				bool loopedPath = false;
				isAllLineListWithSamePoints = true;
				Curve previousCurve = null;
				// The loop stops at a repeated first entry, so that entry does not add a second
				// control point.
				for ( int i = 0; i < loftSplines.Count; i++ )
				{
					if ( i == loftSplines.Count - 1 && loftSplines[ i ] == loftSplines[ 0 ] )
					{
						loopedPath = true;
						break;
					}

					CurveCharacter profCharacter = ( CurveCharacter )( ( CharacterHolder )loftSplines[ i ] ).character;
					Curve profCurve = ( Curve )profCharacter.curves[ 0 ];

		        	// Stays true only if every profile is a line list and each has as many points
		        	// as the one before it.
		        	if ( i > 0 )
		        	{
		        		if ( !profCharacter.lineList || profCurve.points.Count != previousCurve.points.Count )
		        		{
		        			isAllLineListWithSamePoints = false;
		        		}
		        	}
		        	else
		        	{
		 	       		if ( !profCharacter.lineList )
				        {
			    	   		isAllLineListWithSamePoints = false;
						}
		      		}

		        	previousCurve = profCurve;

		        	// The centroid of the spline's points becomes its control point on the path. A
		        	// spline with fewer than two points throws, which abandons the preview.
		        	Vector3 vCenter = Vector3.Zero;
		      		if ( profCurve.points.Count > 1 )
		      		{
	            		for ( int j = 0; j < profCurve.points.Count; j++ )
	            		{
							Vector3 point = Vector3.Zero;
							profCharacter.GetPointInfo( 0, j, out point );
							vCenter += point;
						}
						vCenter *= 1.0f / profCurve.points.Count;
			        	controlPoints.Add( vCenter );
					}
					else
					{
						throw new Exception();
					}
				}

				// The path curve is created through CreateCurveOp from the centroids. Its point
				// matrices are computed before any positions or orientations are queried.
				CurveCharacter curveCharacterB = ( CurveCharacter )CreateCurveOp.CreateCurveObject( modelDesigner, controlPoints, loopedPath, lineListPath ).character;
				curveCharacterB.CreateCurvePointMatrixInfos( 0 );
				curveB = ( Curve )curveCharacterB.curves[ 0 ];

				// Default station count. The even-segment option overrides it, and so does the
				// per-span list built below when that option is off.
				int segmentsB = creatingCurveBSegs + 1;
				if ( isEvenPathSeg )
				{
					if ( curveB.isEnclosed )
					{
			           segmentsB = Math.Max( 3, creatingCurveBSegs );
			        }
			        else
			        {
			           segmentsB = Math.Max( 2, creatingCurveBSegs + 1 );
			        }

			        if ( curveCharacterB.lineList )
			        {
			        	segmentsB = curveB.points.Count;
			        }
			    }

				// Curve parameter of each control point, that is, the stations where the path
				// passes exactly through a profile's centroid.
				float[] prefinedStops = new float[ curveB.points.Count ];
				for ( int i = 0; i < curveB.points.Count; i++ )
				{
					prefinedStops[ i ] = CurveCharacter.GetPointInCurvePosition( curveCharacterB, 0, i );
				}

				// Without even segmentation, and for a smooth path, each span between control
				// points gets creatingCurveBSegs evenly spaced stops, so every profile position is
				// sampled exactly. Example: an open path with stops 0, 0.4 and 1 and two segments
				// per span gives 0, 0.2, 0.4, 0.7 and 1.
				float[] evenPathSegArray = null;
				if ( !isEvenPathSeg && !curveCharacterB.lineList )
				{
				   	ArrayList list = new ArrayList();

						// On a closed path the last span runs from the last stop to 1.0, where the
						// path returns to its start. Stops 0, 0.3 and 0.6 with two segments give
						// 0, 0.15, 0.3, 0.45, 0.6 and 0.8.
						if ( curveB.isEnclosed )
						{
							for ( int i = 0; i < curveB.points.Count; i++ )
							{
								float prefinedStopA = prefinedStops[ i ];
								float prefinedStopB = prefinedStops[ ( i + 1 ) % curveB.points.Count ];
								for ( int j = 0; j < creatingCurveBSegs; j++ )
								{
									list.Add( prefinedStopA + j * ( ( ( i < curveB.points.Count - 1 ) ? prefinedStopB : 1.0f ) - prefinedStopA ) / creatingCurveBSegs );
								}
							}
						}
						else
						{
							for ( int i = 0; i < curveB.points.Count - 1; i++ )
							{
								float prefinedStopA = prefinedStops[ i ];
								float prefinedStopB = prefinedStops[ i + 1 ];
								for ( int j = 0; j < creatingCurveBSegs; j++ )
								{
									list.Add( prefinedStopA + j * ( prefinedStopB - prefinedStopA ) / creatingCurveBSegs );
								}

								// An open path adds its final stop once, after the last span.
								if ( i == curveB.points.Count - 2 )
								{
									list.Add( prefinedStopB );
								}
							}
						}

					evenPathSegArray = new float[ list.Count ];
					for ( int i = 0; i < evenPathSegArray.Length; i++ )
					{
						evenPathSegArray[ i ] = ( float )list[ i ];
					}
					segmentsB = evenPathSegArray.Length;
				}

				curveBCheatedAsNonLineList = false;
		      	Vector3[] arListCurveDividPoints;
				float[] arListCurveDividStops;
				ArrayList arAllTangents;
				ArrayList arAllTangentsDT;
				ArrayList arListCurveDividMatrix;

		      	// Samples the path at the chosen stops and returns positions, parameters, tangents
		      	// and optional orientation matrices for each station.
		      	CurveLatheOp.GetCurveDividPoints( 1.0f, false, true, curveBCheatedAsNonLineList, curveCharacterB, curveB, segmentsB, evenPathSegArray, true, false, false, null, false, out arListCurveDividPoints, out arListCurveDividStops, out arTxMapValuesB, out arAllTangents, out arAllTangentsDT, out smoothBreaksB, out arListCurveDividMatrix );
		      	segmentsB = arListCurveDividPoints.Length;

		      	// The map values and smooth breaks from that call are replaced. v becomes each
		      	// station's path parameter, and a station counts as a smooth break only when the
		      	// path is a line list.
		      	arTxMapValuesB = new ArrayList();
				smoothBreaksB = new ArrayList();

				StackPoint[] arStackPoints = new StackPoint[ arListCurveDividPoints.Length ];
				for ( int i = 0; i < arStackPoints.Length; i++ )
				{
					arStackPoints[ i ] = new StackPoint();
					arStackPoints[ i ].vPos = arListCurveDividPoints[ i ];
					arStackPoints[ i ].vDir = ( Vector3 )arAllTangents[ i ];
					arStackPoints[ i ].vTangentDT = ( Vector3 )arAllTangentsDT[ i ];
					arStackPoints[ i ].posInCurve = arListCurveDividStops[ i ];

					ReferenceMatrix refMat = ( ReferenceMatrix )arListCurveDividMatrix[ i ];
					arStackPoints[ i ].refMat = refMat;
					// With an orientation matrix, the station's direction comes from the matrix's
					// first row and its second tangent vector from the third row.
					if ( refMat != null )
					{
						arStackPoints[ i ].vDir = new Vector3( refMat.matrix.M11, refMat.matrix.M12, refMat.matrix.M13 );
						arStackPoints[ i ].vTangentDT = new Vector3( refMat.matrix.M31, refMat.matrix.M32, refMat.matrix.M33 );
					}
					arTxMapValuesB.Add( arStackPoints[ i ].posInCurve );
					smoothBreaksB.Add( curveCharacterB.lineList );
				}

				arListCurveDividPoints = null;
				arListCurveDividStops = null;
				arAllTangents.Clear();

				profileCurveCheatedAsNonLineList = false;
				curveBCheatedAsNonLineList = false;

				splinePoints = new ArrayList();

				CurveCharacter profileCharacter = ( CurveCharacter )( ( CharacterHolder )loftSplines[ 0 ] ).character;
				Curve profileCurve = ( Curve )profileCharacter.curves[ 0 ];
				// Profile point count: at least three when the first profile is closed and at
				// least two when it is open. When all profiles are line lists with equal counts,
				// their own point count is used.
				int segmentsA = creatingCurveASegs + 1;
				if ( profileCurve.isEnclosed )
				{
		           segmentsA = Math.Max( 3, creatingCurveASegs );
		        }
		        else
		        {
		           segmentsA = Math.Max( 2, creatingCurveASegs + 1 );
		        }
		        // The & operator on two bools evaluates both operands and yields a logical and.
		        if ( profileCharacter.lineList & isAllLineListWithSamePoints )
		        {
		        	segmentsA = profileCurve.points.Count;
		        }


				// One division array per path control point, that is, per picked spline. Profile i
				// is divided and paired with control point i.
				Vector3[][] divPointInfos = new Vector3[ curveB.points.Count ][];
				arTxMapValues = null;
				smoothBreaks = null;

		        curveCharacterB.CreateCurvePointMatrixInfos( 0 );
				for ( int i = 0; i < curveB.points.Count; i++ )
				{
					CurveCharacter profCharacter = ( CurveCharacter )( ( CharacterHolder )loftSplines[ i ] ).character;
					Curve profCurve = ( Curve )profCharacter.curves[ 0 ];

		        	Vector3[] pointList;
		        	float[] posInCurveList;
		        	ArrayList tangents;
		        	ArrayList tangentsDT;
		        	ArrayList matrixList;
		        	// Divides profile i into exactly segmentsA points. Any other count throws,
		        	// because rings must match vertex for vertex.
		        	CurveLatheOp.GetCurveDividPoints( 1.0f, false, true, !isAllLineListWithSamePoints, profCharacter, profCurve, segmentsA, null, false, false, true, null, false, out pointList, out posInCurveList, out arTxMapValues, out tangents, out tangentsDT, out smoothBreaks, out matrixList );
		        	if ( pointList.Length != segmentsA )
		        		throw new Exception();


		        	// Transforming by the inverse of the path frame at control point i moves the
		        	// profile into that frame's local space, so the station frame can place it
		        	// again later.
		        	ReferenceMatrix specialRefMat = curveCharacterB.GetOrientationMatrix( 0, i );
		      		if ( specialRefMat != null )
		      		{
		      			Matrix refMat = Matrix.Invert( specialRefMat.matrix );
						for ( int j = 0; j < pointList.Length; j++ )
						{
							pointList[ j ] = Vector3.TransformCoordinate( pointList[ j ], refMat );
						}
		      		}

		     		divPointInfos[ i ] = pointList;
		     	}

				arLoopVertices = new ArrayList[ arStackPoints.Length ];
				for ( int i = 0; i < arStackPoints.Length; i++ )
				{
					StackPoint sp = arStackPoints[ i ];
					// Each station's parameter is clamped into the range 0 to 1 before the span
					// search.
					if ( sp.posInCurve > 1.0f )
					{
						sp.posInCurve = 1.0f;
					}
					if ( sp.posInCurve < 0.0f )
					{
						sp.posInCurve = 0.0f;
					}

		    		arLoopVertices[ i ] = new ArrayList();
	        		ArrayList arLoopVert = arLoopVertices[ i ];

	        		float posInCurveB = sp.posInCurve;

	        		int divPointIndex;
		        	float divPointScale;

		        	// Finds the span around the station: divPointIndex is the control point at its
		        	// start and divPointScale is the fraction through it. On a closed path the
		        	// last span runs from the last stop to 1.0 and blends with profile 0. Stops 0,
		        	// 0.3 and 0.6 with a station at 0.8 give index 2 and scale 0.5.
		        	if ( curveB.isEnclosed )
		        	{
		        		divPointIndex = 0;
		        		divPointScale = 0.0f;
		        		for ( int j = 1; j < prefinedStops.Length + 1; j++ )
		        		{
							if ( j == prefinedStops.Length )
			        		{
			        			if ( posInCurveB <= 1.0f )
			        			{
				        			divPointIndex = j - 1;
									divPointScale = ( posInCurveB - prefinedStops[ j - 1 ] ) / ( 1.0f - prefinedStops[ j - 1 ] );
								}
								break;
							}
							else if ( posInCurveB < prefinedStops[ j ] )
							{
	         	   				divPointIndex = j - 1;
						   		divPointScale = ( posInCurveB - prefinedStops[ j - 1 ] ) / ( prefinedStops[ j ] - prefinedStops[ j - 1 ] );
						   		break;
							}
						}
		        	}
		        	else
		        	{
		        		// On an open path, a station at or past the last stop lands in the final
		        		// span with scale 1, which places it on the last profile. Stops 0, 0.4 and
		        		// 1 with a station at 0.7 give index 1 and scale 0.5.
		        		divPointIndex = prefinedStops.Length - 2;
		        		divPointScale = 1.0f;
		        		for ( int j = 1; j < prefinedStops.Length; j++ )
		        		{
							if ( posInCurveB < prefinedStops[ j ] )
							{
	         	   				divPointIndex = j - 1;
						   		divPointScale = ( posInCurveB - prefinedStops[ j - 1 ] ) / ( prefinedStops[ j ] - prefinedStops[ j - 1 ] );
						   		break;
							}
						}
		        	}

		        	// Two control points at the same parameter give 0/0, and the scale then falls
		        	// back to the start of the span.
		        	if ( float.IsNaN( divPointScale ) || float.IsInfinity( divPointScale ) )
		        		divPointScale = 0;




				    // Stations with an orientation matrix place the profiles with it; other
				    // stations only translate them to the station position.
				    Matrix stackPointMatrix = Matrix.Translation( sp.vPos );
		       	    if ( sp.refMat != null )
		       	    {
		       	    	stackPointMatrix = sp.refMat.matrix;
		       	    }

				    Vector3[] divPointsA = divPointInfos[ divPointIndex ];
				    // The modulo wraps the last span of a closed path back to the first profile.
				    // On an open path the index stays below the last profile, so the modulo has no
				    // effect there.
				    Vector3[] divPointsB = divPointInfos[ ( divPointIndex + 1 ) % divPointInfos.GetLength( 0 ) ];
		  	      	for ( int j = 0; j < divPointsA.Length; j++ )
		  	      	{
		  	      		Vector3 pointA = Vector3.TransformCoordinate( divPointsA[ j ], stackPointMatrix );
		  	      		Vector3 pointB = Vector3.TransformCoordinate( divPointsB[ j ], stackPointMatrix );
		  	      		// Blends the two placed profiles linearly, point by point.
		  	      		Vector3 newPt = ( 1.0f - divPointScale ) * pointA + ( divPointScale ) * pointB;
		  	      		arLoopVert.Add( newPt );
		  	      	}
				}

				// Every ring holds this many vertices, and CreateComponent uses the count for its
				// seam handling.
				initialPtsLength = divPointInfos[ 0 ].Length;
			}

			/// <summary>
			/// Builds vertex rings between two profile curves. Both profiles are divided at
			/// matching parameters, and ring i blends them by its parameter i/(n-1), so the first
			/// ring lies on the first profile and the last ring on the second. The curve from the
			/// radius combo supplies a sample per ring for the cross-section's first point, and the
			/// scale combo's curve supplies one for its last point. These samples either shift the
			/// blended points or, in tangent space mode, replace them.
			/// </summary>
			private static void CreateComponentStatic( CurveCharacter curveCharacter, CurveCharacter curveCharacterB, CurveCharacter lookupRadiusCurveCharacter, CurveCharacter lookupScaleCurveCharacter, CurveCharacter lookupScaleCurveCharacterZ, bool scaleLockedY, bool scaleLockedZ, CurveCharacter lookupMoveScaleCurveCharacter, CurveCharacter lookupTwistScaleCurveCharacter, CurveCharacter curveCharacter2, CurveCharacter lookupInterPulatecurveCharacter, ArrayList ptsIn, Vector3 ptsCenter, bool roundTubeStyle, float TubeRadius, int creatingCurveASegs, int creatingCurveBSegs, bool UsingSplineTangentSpaceMatrix, bool cbxAutoOrientAChecked, bool ScaleAtLineListCorners, float numTwist, float numSelfTwist, bool reverseScaleModifyOrder, bool AutoOrient, bool alignToX, bool alignToY, bool alignToZ, out ArrayList splinePoints, out ArrayList[] arLoopVertices, out int initialPtsLength, out ArrayList arTxMapValues, out ArrayList arTxMapValuesB, out ArrayList smoothBreaksB, out ArrayList smoothBreaks, out bool profileCurveCheatedAsNonLineList, out bool curveBCheatedAsNonLineList )
			{
				profileCurveCheatedAsNonLineList = false;
				curveBCheatedAsNonLineList = false;

				splinePoints = new ArrayList();
		      	Curve profCurve = ( Curve )curveCharacter.curves[ 0 ];
		      	bool profileLineList = curveCharacter.lineList;

				// Ring count is creatingCurveBSegs + 1, evenly spaced in parameter; 4 segments
				// give 5 rings at 0, 0.25, 0.5, 0.75 and 1.
				int creatingCurveBSegments = creatingCurveBSegs + 1;

				// Profile point count: at least three for a round tube or closed profile and at
				// least two for an open one. A line-list profile uses its own point count instead,
				// and the count before that override is kept for resampling.
				int creatingCurveASegments = creatingCurveASegs + 1;
				if ( roundTubeStyle )
				{
		       		creatingCurveASegments = Math.Max( 3, creatingCurveASegs );
		      	}
		      	else if ( profCurve.isEnclosed )
		      	{
		           creatingCurveASegments = Math.Max( 3, creatingCurveASegs );
		      	}
		      	else
		      	{
		           creatingCurveASegments = Math.Max( 2, creatingCurveASegs + 1 );
		      	}
		      	int creatingCurveASegmentsAuto = creatingCurveASegments;
		      	if ( profileLineList )
		        {
		        	creatingCurveASegments = profCurve.points.Count;
		        }


				Vector3[] arCurveDividPoints;
				float[] arCurveDividStops;
				ArrayList arCurveTangents;
				ArrayList arCurveTangentsDT;
				ArrayList arCurveDividMatrix;

		      	// First division of profile A, at its natural stops.
		      	CurveLatheOp.GetCurveDividPoints( curveCharacter, profCurve, creatingCurveASegments, true, null, false, out arCurveDividPoints, out arCurveDividStops, out arTxMapValues, out arCurveTangents, out arCurveTangentsDT, out smoothBreaks, out arCurveDividMatrix );
		    	Vector3[] arCurveDividPointsB = null;
		    	float[] arCurveDividStopsB = null;
				CurveCharacter orgCurveCharacter;

				// Divides the second profile the same way, using its own point count when it is a
				// line list.
				if ( curveCharacter2 != null )
				{
					orgCurveCharacter = curveCharacter2;
					Curve orgCurve = ( Curve )orgCurveCharacter.curves[ 0 ];
			        int orgCurveSegments = creatingCurveASegmentsAuto;
				      	if ( orgCurveCharacter.lineList )
				        {
				        	orgCurveSegments = orgCurve.points.Count;
				        }


					ArrayList dummyArCurveDividMatrix;
					ArrayList dummyOrgTangents;
					ArrayList dummyOrgTangentsDT;
					ArrayList dummyTxMapValues;
					ArrayList dummySmoothBreaks;
			        CurveLatheOp.GetCurveDividPoints( orgCurveCharacter, orgCurve, orgCurveSegments, true, null, false, out arCurveDividPointsB, out arCurveDividStopsB, out dummyTxMapValues, out dummyOrgTangents, out dummyOrgTangentsDT, out dummySmoothBreaks, out dummyArCurveDividMatrix );




					// A profile counts as linear when it is a line list or every tangent is zero.
					// On an open curve, the outer tangent of each end point is not checked.
					bool pCLinearTypeA = curveCharacter.lineList;
					if ( !pCLinearTypeA && profCurve.points.Count > 1.0f )
					{
						pCLinearTypeA = true;
						for ( int i = 0; i < profCurve.points.Count; i++ )
						{
							CubicPoint cp = ( CubicPoint )profCurve.points[ i ];
							if ( i == 0 && !profCurve.isEnclosed )
							{
								if ( cp.outTangent != Vector3.Zero )
								{
									pCLinearTypeA = false;
									break;
								}
							}
							else if ( i == profCurve.points.Count - 1 && !profCurve.isEnclosed )
							{
								if ( cp.inTangent != Vector3.Zero )
								{
									pCLinearTypeA = false;
									break;
								}
							}
							else
							{
								if ( cp.inTangent != Vector3.Zero || cp.outTangent != Vector3.Zero )
								{
									pCLinearTypeA = false;
									break;
								}
							}
						}
					}

					bool pCLinearTypeB = orgCurveCharacter.lineList;
					if ( !pCLinearTypeB && orgCurve.points.Count > 1.0f )
					{
						pCLinearTypeB = true;
						for ( int i = 0; i < orgCurve.points.Count; i++ )
						{
							CubicPoint cp = ( CubicPoint )orgCurve.points[ i ];
							if ( i == 0 && !orgCurve.isEnclosed )
							{
								if ( cp.outTangent != Vector3.Zero )
								{
									pCLinearTypeB = false;
									break;
								}
							}
							else if ( i == orgCurve.points.Count - 1 && !orgCurve.isEnclosed )
							{
								if ( cp.inTangent != Vector3.Zero )
								{
									pCLinearTypeB = false;
									break;
								}
							}
							else
							{
								if ( cp.inTangent != Vector3.Zero || cp.outTangent != Vector3.Zero )
								{
									pCLinearTypeB = false;
									break;
								}
							}
						}
					}



					// Corner-to-corner matching is kept only when both profiles are linear and
					// produced the same number of points. Otherwise both are resampled at one
					// shared set of stops, so point j lies at the same parameter on both.
					if ( !(	pCLinearTypeA && pCLinearTypeB &&
		        			arCurveDividPoints.Length == arCurveDividPointsB.Length ) )
					{
						// Reported back to CreateComponent, which then takes UVs from map values
						// instead of line-list lengths.
						profileCurveCheatedAsNonLineList = true;
				     	
						// Both profiles are first divided with the automatic count, so each
						// contributes its natural stops.
						CurveLatheOp.GetCurveDividPoints( 1.0f, true, false, true, curveCharacter, profCurve, creatingCurveASegmentsAuto, null, false, false, true, null, false, out arCurveDividPoints, out arCurveDividStops, out arTxMapValues, out arCurveTangents, out arCurveTangentsDT, out smoothBreaks, out arCurveDividMatrix );
				     	CurveLatheOp.GetCurveDividPoints( 1.0f, true, false, true, curveCharacter2, orgCurve, creatingCurveASegmentsAuto, null, false, false, true, null, false, out arCurveDividPointsB, out arCurveDividStopsB, out dummyTxMapValues, out dummyOrgTangents, out dummyOrgTangentsDT, out dummySmoothBreaks, out dummyArCurveDividMatrix );



	   				ArrayList stackPointsA = new ArrayList();
	   				foreach ( float f in arCurveDividStops )
	   				{
	   					stackPointsA.Add( f );
	   				}

	   				foreach ( float f in arCurveDividStopsB )
	   				{
	   					stackPointsA.Add( f );
	   				}

	   				// The stops of both profiles are merged and sorted, and any stop within
	   				// limitScaleOffset of the stop just before it is dropped. Merging {0, 0.5, 1}
	   				// with {0, 0.3, 0.5, 1} gives 0, 0.3, 0.5 and 1.
	   				stackPointsA.Sort();

	   				ArrayList stackPointsB = new ArrayList();
			        float lastStop = 0.0f;
					// The threshold shrinks as the point count grows: 9 points give 0.01 / 10 =
					// 0.001.
					float limitScaleOffset = 0.01f * ( 1.0f / ( creatingCurveASegments + 1 ) );
			        for ( int i = 0; i < stackPointsA.Count; i++ )
			        {
			        	float newStop = ( float )stackPointsA[ i ];
						if ( i == 0 )
						{
							stackPointsB.Add( newStop );
						}
						else
						{
							if ( newStop - lastStop > limitScaleOffset )
							{
								stackPointsB.Add( newStop );
								lastStop = newStop;
							}
						}
						// lastStop follows every stop, kept or not, so the test compares
						// neighbours in the sorted list rather than the last stop that was kept.
						lastStop = newStop;
			        }

					float[] optimizedCBSegs = new float[ stackPointsB.Count ];
					for ( int i = 0; i < optimizedCBSegs.Length; i++ )
	   				{
	   					optimizedCBSegs[ i ] = ( float )stackPointsB[ i ];
	   				}



					// Both profiles are divided again at the shared stops, which gives them equal
					// counts.
					CurveLatheOp.GetCurveDividPoints( 1.0f, true, false, true, curveCharacter, profCurve, optimizedCBSegs.Length, optimizedCBSegs, false, false, true, null, false, out arCurveDividPoints, out arCurveDividStops, out arTxMapValues, out arCurveTangents, out arCurveTangentsDT, out smoothBreaks, out arCurveDividMatrix );
				     	CurveLatheOp.GetCurveDividPoints( 1.0f, true, false, true, curveCharacter2, orgCurve, optimizedCBSegs.Length, optimizedCBSegs, false, false, true, null, false, out arCurveDividPointsB, out arCurveDividStopsB, out dummyTxMapValues, out dummyOrgTangents, out dummyOrgTangentsDT, out dummySmoothBreaks, out dummyArCurveDividMatrix );
					}
		    	}






				// Stations along this loft are evenly spaced and never mark smooth breaks.
				arTxMapValuesB = new ArrayList();
				smoothBreaksB = new ArrayList();

				StackPoint[] arStackPoints = new StackPoint[ creatingCurveBSegments ];
				Vector3 posA = Vector3.Zero;
				Vector3 dirA = Vector3.Zero;
				Vector3 vTangentDT = Vector3.Zero;
				int matrixX = 0;

				for ( int i = 0; i < arStackPoints.Length; i++ )
				{
					arStackPoints[ i ] = new StackPoint();
					arStackPoints[ i ].posInCurve = ( ( float )i ) / ( creatingCurveBSegments - 1 );

					arTxMapValuesB.Add( arStackPoints[ i ].posInCurve );
					smoothBreaksB.Add( false );
				}

				// -----	All

				ArrayList arHardCornered3;
		      	// Samples the radius combo's curve at each ring's parameter. The samples are
		      	// reversed when the curve's end lies nearer than its start to profile A's first
		      	// point, so sample 0 always comes from the end nearer that point.
		      	if ( lookupRadiusCurveCharacter != null )
		      	{
					Vector3[] arHardCornered1 = new Vector3[ creatingCurveBSegments ];
					for ( int j = 0; j < creatingCurveBSegments; j++ )
					{
						lookupRadiusCurveCharacter.GetPoint( 0, ( ( float ) j ) / ( creatingCurveBSegments - 1 ), true, out posA, out dirA, out vTangentDT, out matrixX );
						arHardCornered1[ j ] = posA;
					}
					if ( ( arHardCornered1[ arHardCornered1.Length - 1 ] - arCurveDividPoints[ 0 ] ).Length() < ( arHardCornered1[ 0 ] - arCurveDividPoints[ 0 ] ).Length() )
						{
						Vector3[] arHardCornered2 = new Vector3[ creatingCurveBSegments ];
						for ( int j = 0; j < creatingCurveBSegments; j++ )
						{
							arHardCornered2[ j ] = arHardCornered1[ creatingCurveBSegments - 1 - j ];
						}
						arHardCornered1 = arHardCornered2;
					}
					arHardCornered3 = new ArrayList( arHardCornered1 );
				}
				else
				{
	            	arHardCornered3 = null;
				}






				ArrayList arHardCornered7;
				// The scale combo's curve is sampled the same way but oriented against profile A's
				// last point.
				if ( lookupScaleCurveCharacter != null )
				{
					Vector3[] arHardCornered5 = new Vector3[ creatingCurveBSegments ];
					for ( int j = 0; j < creatingCurveBSegments; j++ )
					{
		               	lookupScaleCurveCharacter.GetPoint( 0, ( ( float ) j ) / ( creatingCurveBSegments - 1 ), true, out posA, out dirA, out vTangentDT, out matrixX );
						arHardCornered5[ j ] = posA;
					}
					if ( ( arHardCornered5[ arHardCornered5.Length - 1 ] - arCurveDividPoints[ arCurveDividPoints.Length - 1 ] ).Length() < ( arHardCornered5[ 0 ] - arCurveDividPoints[ arCurveDividPoints.Length - 1 ] ).Length() )
					{
						Vector3[] arHardCornered6 = new Vector3[ creatingCurveBSegments ];
						for ( int j = 0; j < creatingCurveBSegments; j++ )
						{
							arHardCornered6[ j ] = arHardCornered5[ creatingCurveBSegments - 1 - j ];
						}
						arHardCornered5 = arHardCornered6;
					}
					arHardCornered7 = new ArrayList( arHardCornered5 );
				}
				else
				{
					arHardCornered7 = null;
				}






		      	arLoopVertices = new ArrayList[ arStackPoints.Length ];

				// Point matrices are set up before any orientation matrices are queried.
				curveCharacter.CreateCurvePointMatrixInfos( 0 );

				if ( curveCharacter2 != null )
				{
					curveCharacter2.CreateCurvePointMatrixInfos( 0 );
				}

				// Orientation frames of both profiles at each division stop, used only in tangent
				// space mode. A stop without a frame keeps the array's default matrix.
				Matrix[] arrayCurveTangentSpaceMatrixA = new Matrix[ arCurveDividStops.Length ];
				Matrix[] arrayCurveTangentSpaceMatrixB = new Matrix[ arCurveDividStops.Length ];
				for ( int i = 0; i < arrayCurveTangentSpaceMatrixA.Length; i++ )
				{
					ReferenceMatrix refMatA = curveCharacter.GetOrientationMatrix( 0, arCurveDividStops[ i ], true, false );
					if ( refMatA != null )
					{
						arrayCurveTangentSpaceMatrixA[ i ] = refMatA.matrix;
					}

					ReferenceMatrix refMatB = curveCharacter2.GetOrientationMatrix( 0, arCurveDividStopsB[ i ], true, false );
					if ( refMatB != null )
					{
						arrayCurveTangentSpaceMatrixB[ i ] = refMatB.matrix;
					}
				}

				for ( int i = 0; i < arStackPoints.Length; i++ )
				{
					StackPoint sp = arStackPoints[ i ];
					arLoopVertices[ i ] = new ArrayList();
        			ArrayList arLoopVert = arLoopVertices[ i ];

					ReferenceVector3 interCenterA = null;
					if ( arHardCornered3 != null )
					{
						interCenterA = new ReferenceVector3( ( Vector3 )arHardCornered3[ i ] );
					}

					ReferenceVector3 interCenterB = null;
					if ( arHardCornered7 != null )
					{
						interCenterB = new ReferenceVector3( ( Vector3 )arHardCornered7[ i ] );
					}


					// Ring base: the two profiles blended by the ring's parameter f10.
					Vector3[] arConicalPoints = new Vector3[ arCurveDividStops.Length ];
					float f10 = sp.posInCurve;
					for ( int j = 0; j < arCurveDividStops.Length; j++ )
					{
	        			Vector3 vA  = arCurveDividPoints[ j ];
	              		Vector3 vB = arCurveDividPointsB[ j ];
						Vector3 vC = (  1.0f - f10 ) * vA + f10 * vB;
						arConicalPoints[ j ] = vC;
					}

					// Tangent space mode: each rail sample is carried to every division point
					// through that profile's frame change, starting from its first division for
					// the radius rail or its last division for the scale rail. The results for the
					// two profiles are blended by f10. With any rail present, these carried points
					// replace the blended base points.
					if ( UsingSplineTangentSpaceMatrix )
					{
						if ( interCenterA != null && interCenterB != null )
						{
							for ( int j = 0; j < arCurveDividStops.Length; j++ )
							{
								Vector3 vSrcLocalA = Vector3.TransformCoordinate( interCenterA.v, Matrix.Invert( arrayCurveTangentSpaceMatrixA[ 0 ] ) * arrayCurveTangentSpaceMatrixA[ j ] );
								Vector3 vSrcLocalB = Vector3.TransformCoordinate( interCenterA.v, Matrix.Invert( arrayCurveTangentSpaceMatrixB[ 0 ] ) * arrayCurveTangentSpaceMatrixB[ j ] );
								Vector3 v1 = ( 1.0f - f10 ) * vSrcLocalA + f10 * vSrcLocalB;

								Vector3 vDstLocalA = Vector3.TransformCoordinate( interCenterB.v, Matrix.Invert( arrayCurveTangentSpaceMatrixA[ arrayCurveTangentSpaceMatrixA.Length - 1 ] ) * arrayCurveTangentSpaceMatrixA[ j ] );
								Vector3 vDstLocalB = Vector3.TransformCoordinate( interCenterB.v, Matrix.Invert( arrayCurveTangentSpaceMatrixB[ arrayCurveTangentSpaceMatrixB.Length - 1 ] ) * arrayCurveTangentSpaceMatrixB[ j ] );
								Vector3 v2 = ( 1.0f - f10 ) * vDstLocalA + f10 * vDstLocalB;

								float tangentStopA = arCurveDividStops[ j ];
								float tangentStopB = arCurveDividStopsB[ j ];
								// With both rails, a point at stop 0 follows the radius rail and a
								// point at stop 1 follows the scale rail, with a linear blend in
								// between.
								float tangentScalar = ( 1.0f - f10 ) * tangentStopA + f10 * tangentStopB;

								arConicalPoints[ j ] = ( 1.0f - tangentScalar ) * v1 + tangentScalar  * v2;
							}
						}
						else if ( interCenterA != null )
						{
							for ( int j = 0; j < arCurveDividStops.Length; j++ )
							{
								Vector3 vSrcLocalA = Vector3.TransformCoordinate( interCenterA.v, Matrix.Invert( arrayCurveTangentSpaceMatrixA[ 0 ] ) * arrayCurveTangentSpaceMatrixA[ j ] );
								Vector3 vSrcLocalB = Vector3.TransformCoordinate( interCenterA.v, Matrix.Invert( arrayCurveTangentSpaceMatrixB[ 0 ] ) * arrayCurveTangentSpaceMatrixB[ j ] );
								Vector3 vFnl = ( 1.0f - f10 ) * vSrcLocalA + f10 * vSrcLocalB;
								arConicalPoints[ j ] = vFnl;
							}
						}
						else if ( interCenterB != null )
						{
							for ( int j = 0; j < arCurveDividStops.Length; j++ )
							{
								Vector3 vDstLocalA = Vector3.TransformCoordinate( interCenterB.v, Matrix.Invert( arrayCurveTangentSpaceMatrixA[ arrayCurveTangentSpaceMatrixA.Length - 1 ] ) * arrayCurveTangentSpaceMatrixA[ j ] );
								Vector3 vDstLocalB = Vector3.TransformCoordinate( interCenterB.v, Matrix.Invert( arrayCurveTangentSpaceMatrixB[ arrayCurveTangentSpaceMatrixB.Length - 1 ] ) * arrayCurveTangentSpaceMatrixB[ j ] );
								Vector3 vFnl = ( 1.0f - f10 ) * vDstLocalA + f10 * vDstLocalB;
								arConicalPoints[ j ] = vFnl;
							}
						}
					}
					else
					{
						// Translation mode with both rails: each point is shifted by a blend of
						// the start offset (radius sample minus first point) and the end offset
						// (scale sample minus last point), weighted by its division stop. Points
						// (0,0,0) and (1,0,0) at stops 0 and 1, with samples (0,5,0) and (1,6,0),
						// move to (0,5,0) and (1,6,0).
						if ( interCenterA != null && interCenterB != null )
						{
							Vector3 diffA = ( interCenterA.v - arConicalPoints[ 0 ] );
							Vector3 diffB = ( interCenterB.v - arConicalPoints[ arConicalPoints.Length - 1 ] );

							for ( int j = 0; j < arCurveDividStops.Length; j++ )
							{
								float interAlphaA = arCurveDividStops[ j ];
								float interAlphaB = arCurveDividStopsB[ j ];
								float interAlphaScalar = ( 1.0f - f10 ) * interAlphaA + f10 * interAlphaB;

								arConicalPoints[ j ] += ( 1.0f - interAlphaScalar ) * diffA + interAlphaScalar * diffB;
							}
						}
						else if ( interCenterA != null )
						{
							// With only the radius rail, the whole cross-section moves rigidly so
							// its first point sits on the radius sample.
							Vector3 diffA = ( interCenterA.v - arConicalPoints[ 0 ] );
							for ( int j = 0; j < arCurveDividStops.Length; j++ )
							{
								arConicalPoints[ j ] += diffA;
							}
						}
						else if ( interCenterB != null )
						{
							// With only the scale rail, the whole cross-section moves rigidly so
							// its last point sits on the scale sample.
							Vector3 diffB = ( interCenterB.v - arConicalPoints[ arConicalPoints.Length - 1 ] );
							for ( int j = 0; j < arCurveDividStops.Length; j++ )
							{
								arConicalPoints[ j ]  += diffB;
							}
						}
					}



					for ( int j = 0; j < arConicalPoints.Length; j++ )
					{
						arLoopVert.Add( arConicalPoints[ j ] );
					}
				}

				// Every ring holds this many vertices, the count of profile A's division points.
				initialPtsLength = arCurveDividPoints.Length;
			}




	//	Methods

			private CharacterHolder CreateCharacter( bool temporary )
			{
				// Wraps CreateComponent's result in a new holder named Spline_Loft, marks it as
				// selected for animation design and drawn transparent, and registers it with the
				// designer. Any exception, including a component that could not be built, returns
				// null; the message is shown only in debugging mode.
				try
				{
					Component component;
					ArrayList materials;
			    	this.CreateComponent( temporary, out component, out materials );
					if ( component == null )
						throw new Exception();

					CharacterHolder ch = CharacterHolder.CreateCharacter( this.modelDesigner, "Spline_Loft", component, ( Curve )null, materials );
					ch.CharacterObject.isSelectedForAnimationDesign = true;
					ch.CharacterObject.drawInTransparent2 = true;
		  			( ch.CharacterObject ).UpdateFrameMatrices();
					// The component's back link to its holder is set before UpdateMesh runs.
					component.characterHolder = ch;
					component.UpdateMesh();

					ch.ComputeProfileData();

					this.modelDesigner.UpdateCharacter( ch );

					return ch;
		       	}
		       	catch ( Exception ex )
		       	{
		       		if ( this.graphicWindow.Debuging )
		       		{
			       		MessageBox.Show( ex.ToString() );
		       		}
		       	}

				return null;
			}

			/// <summary>
			/// Replaces the preview. It disposes the old one, then builds a new one when a
			/// multi-loft has two or more splines, or when both profile curves are visible splines
			/// still in meshSplineCharacters. A round tube with zero radius leaves no preview.
			/// Views are redrawn in every case, so a removed preview also disappears from the
			/// screen.
			/// </summary>
			private void CreateObject( bool	temporary )
			{
				// Suppressed while an edit check box is moving the current character.
				if ( this.changingCharacterSelection )
				{
					return;
				}

		        if ( this.character != null )
		       	{
		       		CharacterHolder ch = this.character;
		       		this.character = null;
		           	ch.Dispose();
		       	}

				if ( this.roundTubeStyle && this.TubeRadius == 0.0f )
				{
					return;
				}

				// Membership is checked because a profile may have been deleted from the designer
				// after it was chosen.
				bool hadBeenSelectedChCurve = this.modelDesigner.meshSplineCharacters.Contains( this.mainCharacter );
				bool hadBeenSelectedChCurve2 = this.modelDesigner.meshSplineCharacters.Contains( this.mainCharacter2 );

				// && binds tighter than ||, so the membership checks apply only to the profile
				// pair and not to a multi-loft.
				if ( this.loftSplines.Count > 1 || ( this.mainCharacter != null && !this.mainCharacter.isMeshObject && ( ( CurveCharacter )this.mainCharacter.CharacterObject ).curveVisible && this.mainCharacter2 != null && !this.mainCharacter2.isMeshObject && ( ( CurveCharacter )this.mainCharacter2.CharacterObject ).curveVisible ) && hadBeenSelectedChCurve && hadBeenSelectedChCurve2 )
				{
					// The cursor is restored after the build even when the build fails, because
					// both CreateCharacter and this try block catch exceptions.
					Cursor oldCursor = this.modelDesigner.mainForm.Cursor;
				        this.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

						try
						{
							this.character = this.CreateCharacter( temporary );
						}
						catch ( Exception ex )
						{
			       		if ( this.graphicWindow.Debuging )
			       		{
				       		MessageBox.Show( ex.ToString() );
			       		}
						}

			        this.modelDesigner.mainForm.Cursor = oldCursor;
				}

				this.graphicWindow.UpdateAllViews();
			}

			/// <summary>
			/// Commits the preview. It first rebuilds it if the segment spinners changed since the
			/// last build, then turns it into a regular character and adds it to the designer,
			/// optionally with a spline built from splinePoints. Finally it resets the setup and
			/// selects the new objects.
			/// </summary>
			private void AddObjectIntoDesigner()
			{
				Cursor oldCursor = this.modelDesigner.mainForm.Cursor;
			        this.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

				if ( this.character != null )
				{
					// The last build recorded the spinner values in creatingCurveASegs and
					// creatingCurveBSegs, and a mismatch means the preview no longer matches the
					// controls.
					if ( this.creatingCurveASegs != ( int )this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCurveASegs.Value ||
			     			this.creatingCurveBSegs != ( int )this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCurveBSegs.Value )
			    	{
						this.CreateObject( false );
			    	}
				}

				// Checked again because the rebuild may have failed and left no preview.
				if ( this.character != null )
				{
					// Clears the preview-only flags so the mesh behaves as a normal, modified
					// character.
					this.character.creating = false;
					this.character.CharacterObject.isSelectedForAnimationDesign = false;

					foreach ( Component component in this.character.components )
					{
						component.UpdateMesh();
					}

					this.character.ComputeProfileData();

					// set important flags
					this.character.modified = true;	// relative to original
					this.character.CharacterObject.drawInTransparent2 = false;

		  			ArrayList arCharacters = new ArrayList();

		  			arCharacters.Add( this.character );

		    		if ( this.generateSplineObject )
		    		{
		  				// An extra spline object needs at least two points.
		  				if ( this.splinePoints != null && this.splinePoints.Count > 1 )
		  				{
		  					CharacterHolder chCurve = CreateCurveOp.CreateCurveObject( this.modelDesigner, this.splinePoints, this.splineClosed );
		  					if ( chCurve != null )
		  					{
		  						arCharacters.Add( chCurve );
		  					}
		  				}
		  			}

		  			CharacterHolder.AddCharactersIntoDesigner( this.modelDesigner, arCharacters, false );

					// These fields are cleared before teardown so that ClearSetupInfo does not
					// dispose the committed character or keep the old profiles.
					this.mainCharacter = null;
					this.mainCharacter2 = null;
					this.loftSplines.Clear();
					this.character = null;

					// When this operation is the designer's current one, the current operation is
					// cleared; otherwise ClearSetupInfo runs here directly.
					if ( this.modelDesigner.currentOperation == this )
					{
		    			this.modelDesigner.CurrentOperation = null;
		    		}
		    		else
		    		{
		    			this.ClearSetupInfo();
		    		}

		  			// Hierarchy group selection is dropped before the new objects are selected.
		  			this.modelDesigner.sceneExplorerControl.UnselectAllHierarchyGroups();

					CurveTubeOp.SelectObjects( this.modelDesigner, arCharacters );
				}

				this.modelDesigner.mainForm.Cursor = oldCursor;
			}
	}
}
