/*
 * Implements the polygon inset, outset and bevel tool, taking its settings mostly from
 * insetPolygonCtrl, with overrides for the draw-mesh tool and for external callers. A build always
 * collects the selected region, opens a temporary undo key, sorts the extrude group, computes its
 * centre and bevels it. The build is then confirmed with ConfirmTemperaryKey or rolled back with
 * RecoverFromTemperaryKey. There are three paths: the Inset button, Apply or scripted Inset build
 * and commit at once; a mouse drag builds on the first move past a threshold, bevels on each later
 * move and commits or rolls back in OnMouseUp; the preview form builds via ExtrudPreview,
 * re-bevels as the value changes and settles in CloseForm. The paths share extrudeGroupSorted,
 * beveled, ot and the pending temporary key, so each guards against the others running at the same
 * time.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Data;

using 
	SlimDX;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public class InsetPolygonOp: BaseExtrudeOp
	{

		/// <summary>
		/// Backing value read and written by TotalExtrudeAmount only when createNewPoly is false,
		/// so bevel amounts are kept apart from the inset amount stored in totalExtrudeAmount.
		/// </summary>
		protected float totalExtrudeAmountBevel = 0;

		/// <summary>
		/// Routes to one of two backing fields according to createNewPoly, so toggling the
		/// create-new-polygon checkbox changes which stored amount is read and written.
		/// </summary>
		protected override float TotalExtrudeAmount
		{
			get
			{
				if (createNewPoly)
				{
					return totalExtrudeAmount;
				}
				else
				{
					return totalExtrudeAmountBevel;
				}
			}
			set
			{
				if (createNewPoly)
				{
					totalExtrudeAmount = value;
					// The change notification fires only for a plain inset: never in channeled
					// mode, cursor-direction or spline extrusion, and never in bevel mode, where
					// the value is just stored.
					if
					(
					!isInChanneledOperationMode
					&& !extrudeInCursorDirection
					&& !extrudeAlongSplineLine
					)
					{
						OnTotalExtrudeAmountChanged();
					}
				}
				else
				{
					totalExtrudeAmountBevel = value;
				}
			}
		}

		/// <summary>
		/// Label passed to CreateTemperaryInsetPolygonKey for the undo record; when createNewPoly
		/// is false the result is always "Bevel polygon", whatever OutsetStyle says.
		/// </summary>
		private string recordName
		{
			get
			{
				if (createNewPoly)
				{
					if (OutsetStyle)
					{
						return "Outset polygon";
					}
					else 
					{
						return "Inset polygon";
					}
				}
				else
				{
					return "Bevel polygon";
				}

			}
		}

		/// <summary>
		/// Style indexes 0 to 3 used when ExternalCallAndNotUsingInternalOptions holds: 0 makes
		/// vravStyleInset true, 2 makes FollowInsideShapInInset false, and 3 makes
		/// IsScaleInsetStyle true. Inset starts at 1 and outset at 2, and CycleChannelStyle steps
		/// them modulo 4.
		/// </summary>
		private int shapeStyleInsetInternal = 1;
		private int shapeStyleOutsetInternal = 2;

		/// <summary>
		/// While the draw-mesh tool is active the getter always returns 1, even right after the
		/// setter has written a different value into the control.
		/// </summary>
		protected override int Segment
		{
			get
			{
				if (modelDesigner.streamLineEngine.IsDrawMeshToolActivated)
				{
					return 1;
				}
				return modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.Segment;
			}
			set
			{
				modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.Segment = value;
			}
		}

		protected override bool ActionCancelEnabled
		{
			get
			{
				// Cancelling is only offered while no preview form is open; the preview form
				// settles its own key in CloseForm.
				return extrudPreviewForm == null;
			}
		}

		/// <summary>
		/// Each control event is hooked once here for the life of the operation. The control's
		/// buttons, style and value events, and the ptxExtrude drag box are routed into this
		/// instance.
		/// </summary>
		public InsetPolygonOp( ModelDesigner modelDesigner )
			:base(modelDesigner, modelDesigner.mainForm.polygonModControl.cbxInset, modelDesigner.mainForm.polygonModControl.insetPolygonCtrl)
		{
			helpKeyString = "Topics\\Modeling\\Polygon Section\\Inset Polygon.htm";
			gbxSettings = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.gbxParam;
			isInsetTool = true;
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.btnInset.Click += new EventHandler(btnInset_Click);
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.btnPreview.Click += new EventHandler(btnPreview_Click);
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.onExtrudStyleChanged += new InsetPolygonCtrl.OnExtrudStyleChanged(OnExtrudStyleChanged);
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.onExtrudValueChanged += new InsetPolygonCtrl.OnExtrudValueChanged(OnExtrudValueChanged);
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.ptxExtrude.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ptxExtrude_MouseDown);
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.ptxExtrude.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ptxExtrude_MouseMove);
		}
		
		/// <summary>
		/// With the draw-mesh tool active the getter reads the control's ShapeStyle and ignores the
		/// internal field; the setter always writes only the internal field.
		/// </summary>
		private int shapeStyleInset
		{
			get
			{
				if (modelDesigner.streamLineEngine.IsDrawMeshToolActivated)
				{
					return modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.ShapeStyle;
				}

				return shapeStyleInsetInternal;
			}
			set
			{
				shapeStyleInsetInternal = value;
			}
		}

		private int shapeStyleOutset
		{
			get
			{
				if (modelDesigner.streamLineEngine.IsDrawMeshToolActivated)
				{
					return modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.ShapeStyle;
				}

				return shapeStyleOutsetInternal;
			}
			set
			{
				shapeStyleOutsetInternal = value;
			}
		}

		/// <summary>
		/// True when the chosen style index is 0. For external calls, the outset or inset internal
		/// index is chosen according to OutsetStyle; otherwise the control's ShapeStyle is read.
		/// </summary>
		protected override bool vravStyleInset
		{
			get 
			{
				if (ExternalCallAndNotUsingInternalOptions)
				{
					if (OutsetStyle)
					{
						return shapeStyleOutset == 0;
					}
					else
					{
						return shapeStyleInset == 0;
					}
				}
				else
				{
					return modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.ShapeStyle == 0;
				}
			}
		}
		/// <summary>
		/// True for styles 0, 1 and 3 and false only for style 2, with the style source chosen as
		/// in vravStyleInset.
		/// </summary>
		protected override bool FollowInsideShapInInset
		{
			get 
			{
				if (ExternalCallAndNotUsingInternalOptions)
				{
					if (OutsetStyle)
					{
						return shapeStyleOutset != 2;
					}
					else
					{
						return shapeStyleInset != 2;
					}
				}
				else
				{
					return modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.ShapeStyle != 2;
				}
			}
		}

		/// <summary>
		/// if argument InsetOutsetInterchangeable is true, when user use the insetting transformation, the tool can be changed 
		/// to outset tool or inset tool .
		/// </summary>
		protected override bool InsetOutsetInterchangeable
		{
			get 
			{
				// The draw-mesh tool always allows switching; channeled mode uses the public
				// InsetOutsetInterchangeableInChannelOp field; otherwise the control decides.
				if (modelDesigner.streamLineEngine.IsDrawMeshToolActivated)
				{
					return true;
				}

				if (isInChanneledOperationMode)
				{
					return InsetOutsetInterchangeableInChannelOp;
				}
				else
				{
					return modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.InsetOutsetInterchangeable;
				}
			}
		}

		/// <summary>
		/// Extrude Scale style has been enabled.
		/// </summary>
		protected override bool IsScaleInsetStyle
		{
			get 
			{
				// Style 3 is the scale style; CreateExtrudeInner then tests the scale value for
				// the no-op case instead of the amount, and totalBevelAmount is not updated.
				if (ExternalCallAndNotUsingInternalOptions)
				{
					if (OutsetStyle)
					{
						return shapeStyleOutset == 3;
					}
					else
					{
						return shapeStyleInset == 3;
					}
				}
				else
				{
					return modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.ShapeStyle == 3;
				}
			}
		}
		/// <summary>
		/// Only meaningful when creating new polygons, since bevel mode is never outset. The order
		/// of precedence is: refIsLastStyleOutset when set, then the sign of the first drag delta
		/// (negative means outset), then the outset checkbox. For example, a drag whose first delta
		/// is -4 stores -4 and yields outset until Inset(bool) clears it.
		/// </summary>
		protected override bool OutsetStyle
		{
			get 
			{
				if (createNewPoly)
				{
					if (refIsLastStyleOutset != null)
					{
						return refIsLastStyleOutset.b;
					}
					else
					if (refInitialExtrudeScrLength != null)
					{
						return refInitialExtrudeScrLength.f < 0;
					}
					else
					{
						return modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.cbxOutSet.Checked;
					}
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Reads straight from the outset checkbox, while the setter stores the value both in
		/// isLastStyleOutsetInternal and in the checkbox.
		/// </summary>
		protected override bool isLastStyleOutset
		{
			get
			{
				return modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.cbxOutSet.Checked;
			}
			set
			{
				this.isLastStyleOutsetInternal = value;
				modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.cbxOutSet.Checked = value;
			}
		}

		/// <summary>
		/// False means bevel mode: recordName becomes "Bevel polygon", OutsetStyle is false and the
		/// extrusion-on-segment command is disabled. The draw-mesh tool forces true, and external
		/// calls use the value given to SetExternalCallSettings.
		/// </summary>
		protected override bool createNewPoly
		{
			get 
			{
				if (modelDesigner.streamLineEngine.IsDrawMeshToolActivated)
				{
					return true;
				}

				if (ExternalCallAndNotUsingInternalOptions)
				{
					return this.extrernalCallCreateNewPoly;
				}
				else
				{
					return modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.cbxCreatNewPoly.Checked;
				}
			}
		}
		/// <summary>
		/// Read by InsetOutsetInterchangeable only in channeled mode; it defaults to true.
		/// </summary>
		public bool InsetOutsetInterchangeableInChannelOp = true;

		/// <summary>
		/// Writes one row with the four shape-radio states into a table named
		/// "PolygonInsetSettings". These column names are the keys LoadPrimitiveSettings reads, so
		/// renaming any of them stops saved values from loading. If the data set already holds a
		/// table of that name, DataTableCollection.Add throws DuplicateNameException. That
		/// exception, like any other here, is only shown in debug mode, and the base settings are
		/// still saved.
		/// </summary>
		public override void SavePrimitiveSettings(DataSet ds)
		{
			try
			{
				System.Data.DataTable tblSetting = new System.Data.DataTable("PolygonInsetSettings");
				ds.Tables.Add(tblSetting);
				tblSetting.Columns.Add(new DataColumn("MatinTainInnerShape", typeof(bool)));
				tblSetting.Columns.Add(new DataColumn("rdbFollowBorderShape", typeof(bool)));
				tblSetting.Columns.Add(new DataColumn("rdbEvenGap", typeof(bool)));
				tblSetting.Columns.Add(new DataColumn("rdbScale", typeof(bool)));

				DataRow rowSetting = tblSetting.NewRow();
				// The row is attached before its values are set, which is allowed because
				// assigning through the indexer still updates the attached row.
				tblSetting.Rows.Add(rowSetting);
				rowSetting["MatinTainInnerShape"] = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbMaintainInnerShape.Checked;
				rowSetting["rdbFollowBorderShape"] = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbFollowBorderShape.Checked;
				rowSetting["rdbEvenGap"] = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbEvenGap.Checked;
				rowSetting["rdbScale"] = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbScale.Checked;
			}
			catch (System.Exception ex)
			{
				if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
				{
					System.Windows.Forms.MessageBox.Show(ex.ToString());
				}
			}
			base.SavePrimitiveSettings(ds);
		}
		/// <summary>
		/// A missing table leaves the controls unchanged, and an empty table makes Rows[0] throw,
		/// which is caught. The presence of the rdbScale column chooses between two layouts. With
		/// it, all four radios are read. Without it, only MatinTainInnerShape is read, rdbEvenGap
		/// gets its negation, and the other two radios keep their current state.
		/// </summary>
		public override void LoadPrimitiveSettings(DataSet ds)
		{
			try
			{
				System.Data.DataTable tblSetting = ds.Tables["PolygonInsetSettings"];
				if (tblSetting != null)
				{
					DataRow rowSetting = tblSetting.Rows[0]; 
					if (tblSetting.Columns["rdbScale"] != null)
					{
						modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbMaintainInnerShape.Checked = (bool)rowSetting["MatinTainInnerShape"];
						modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbFollowBorderShape.Checked = (bool)rowSetting["rdbFollowBorderShape"];
						modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbEvenGap.Checked = (bool)rowSetting["rdbEvenGap"];
						modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbScale.Checked = (bool)rowSetting["rdbScale"];
					}
					else
					{
						modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbMaintainInnerShape.Checked = (bool)rowSetting["MatinTainInnerShape"];
						modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbEvenGap.Checked = !((bool)rowSetting["MatinTainInnerShape"]);
					}


				}
			}
			catch (System.Exception ex)
			{
				if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
				{
					System.Windows.Forms.MessageBox.Show(ex.ToString());
				}
			}

			// Runs even after a failed load, so at least one of the four shape options is always
			// checked when loading finishes.
			if
			(
				!modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbMaintainInnerShape.Checked
				&& !modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbFollowBorderShape.Checked
				&& !modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbEvenGap.Checked
				&& !modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbScale.Checked
			)
			{
				modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbMaintainInnerShape.Checked = true;
			}


			base.LoadPrimitiveSettings(ds);
		}
		
		/// <summary>
		/// Set only through SetExternalCallSettings; createNewPoly reads extrernalCallCreateNewPoly
		/// when ExternalCallAndNotUsingInternalOptions holds.
		/// </summary>
		bool extrernalCallCreateNewPoly = false;
		bool extrernalOutset = false;
		/// <summary>
		/// Null means the value is not set. OutsetStyle checks refIsLastStyleOutset first and
		/// refInitialExtrudeScrLength second. OnMouseMove fills refInitialExtrudeScrLength with the
		/// first drag delta, and Inset(bool) clears it.
		/// </summary>
		private LanlaNor.ReferenceBoolean refIsLastStyleOutset = null;
		private LanlaNor.ReferenceFloat refInitialExtrudeScrLength = null;
		/// <summary>
		/// Last mouse position seen, from which OnMouseMove takes per-move deltas; OffsetMousePoint
		/// shifts it.
		/// </summary>
		private int xSave = 0;
		private int ySave = 0;

		/// <summary>
		/// Lets a left-button press on the control's drag box drive the same OnMouseDown path as
		/// the viewport, after ConvertMousePoint maps the point.
		/// </summary>
		protected void ptxExtrude_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				OnMouseDown(sender, ConvertMousePoint(e));
			}
		}

		protected void ptxExtrude_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Uses a bit test, so the move still counts when other buttons are held together with
			// the left one; the views are redrawn after each such move.
			if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
			{
				OnMouseMove(sender, ConvertMousePoint(e));
				graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Clears externalCallUsingInternalOptions and stores the values consulted by createNewPoly
		/// while ExternalCallAndNotUsingInternalOptions holds.
		/// </summary>
		public void SetExternalCallSettings(bool extrernalCallCreateNewPoly, bool extrernalOutset)
		{
			externalCallUsingInternalOptions = false;
			this.extrernalCallCreateNewPoly = extrernalCallCreateNewPoly;
			this.extrernalOutset = extrernalOutset;
		}

		protected ExtrusionPreviewFormDerived extrudPreviewForm = null;
		/// <summary>
		/// An open preview is settled first, confirmed or rolled back according to
		/// ExitingOnCancleMode, before the base exit runs.
		/// </summary>
		public override void Exit()
		{
			if (extrudPreviewForm != null)
			{
				extrudPreviewForm.CloseForm(this.ExitingOnCancleMode);
			}
			recyclingChannelStyle = false;
			base.Exit ();
		}



		/// <summary>
		/// Clears the recycling flag so a new channel operation starts with the zero-amount guard
		/// in CreateExtrudeInner active.
		/// </summary>
		public override void SetAsChannelOperation()
		{
			recyclingChannelStyle = false;
			base.SetAsChannelOperation();
		}

		public override void ClearInnerInfo()
		{
			base.ClearInnerInfo();
		}

		/// <summary>
		/// The override has an empty body and does not call the base, so mesh-modified
		/// notifications cause no action in this operation.
		/// </summary>
		public override void OnMeshModified()
		{
		}

		/// <summary>
		/// Sets hasSelection when any enabled component of the current character has a selected
		/// polygon, looking at the base mesh of subdivided components; it scans only
		/// characterCurrent.
		/// </summary>
		public void SetSelectionState_Obselete()
		{
			bool selected = false;

			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
				foreach (Component component in modelDesigner.characterCurrent.components)
				{
					if (!component.Disabled)
					{

						Component c = component;
						if (c.Subdivided)
						{
							c = c.baseMeshComponent;
						}

						foreach (Polygon poly in c.ar_Polys)
						{
							if (poly.selected)
							{
								selected = true;
								break;
							}
						}
					}
					if (selected)
						break;
				}
			}
			hasSelection = selected;
		}

		/// <summary>
		/// Scans every selected editable mesh character but only when characterCurrent is a mesh.
		/// Each break leaves one loop level, and the flag checks after the inner loops stop the
		/// outer ones at the first selected polygon. This version reads each component's own
		/// polygon list.
		/// </summary>
		public override void SetSelectionState()
		{
			bool selected = false;

			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
				foreach (CharacterHolder character in modelDesigner.AllSelectedEditableMeshCharacters)
				{
					foreach (Component component in character.components)
					{
						if (!component.Disabled)
						{
							foreach (Polygon poly in component.ar_Polys)
							{
								if (poly.selected)
								{
									selected = true;
									break;
								}
							}
						}
						if (selected)
							break;
					}
					if (selected)
						break;
				}
			}
			hasSelection = selected;
		}


		/// <summary>
		/// The preview form reference doubles as the preview-mode flag; CloseForm nulls it.
		/// </summary>
		protected override bool InPreviewMode
		{
			get
			{
				return extrudPreviewForm != null;
			}
		}

		/// <summary>
		/// The draw-mesh tool always works on the group; external calls follow
		/// PolygonGroupingInversed; otherwise the control's grouping setting decides.
		/// </summary>
		private bool ByIndividualPolygon
		{
			get 
			{
				if (modelDesigner.streamLineEngine.IsDrawMeshToolActivated)
				{
					return false;
				}

				if (ExternalCallAndNotUsingInternalOptions)
				{
					if (PolygonGroupingInversed)
					{
						return true;
					}
					else
						return false;
				}
				else
				{
				
					return modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.ByIndividualPolygon;

				}
			}
		}

		/// <summary>
		/// 覆盖Cursor，用以改变AnimationDesgn主窗口图形区的图标
		/// </summary>
		protected override System.Windows.Forms.Cursor cursor 
		{
			get
			{
				return modelDesigner.insetCursor;
			}
		}

		/// <summary>
		/// An exactly zero amount in the control; CloseForm treats it as a cancel so an empty
		/// preview is rolled back instead of committed.
		/// </summary>
		private bool EmptyExtrusion
		{
			get
			{
				return ((float)modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.nudPtxPairExtrude.Value) == 0.0f;
			}
		}

		/// <summary>
		/// Mirrors totalBevelAmount into the amount control; as with any NumericUpDown, a value
		/// outside its Minimum and Maximum throws ArgumentOutOfRangeException.
		/// </summary>
		public override void OnTotalBevelAmountChanged()
		{
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.nudPtxPairExtrude.Value = totalBevelAmount;
		}

		/// <summary>
		/// The extrusion-on-segment command is allowed only when creating new polygons, never in
		/// bevel mode.
		/// </summary>
		protected override bool CreatePolygonExtrusionOnSegmentCommandEnabled
		{
			get 
			{
				if (!createNewPoly)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// True only for the duration of CycleChannelStyle, and also cleared by Exit and
		/// SetAsChannelOperation; while it is true CreateExtrudeInner skips its zero-amount early
		/// return.
		/// </summary>
		bool recyclingChannelStyle = false;

		/// <summary>
		/// Steps the style index by one modulo 4, so 3 wraps to 0, then rebuilds with the current
		/// Segment. External calls step the outset or inset internal index according to
		/// OutsetStyle; otherwise the control's ShapeStyle is stepped.
		/// </summary>
		protected override void CycleChannelStyle()
		{
			recyclingChannelStyle = true;

			if (ExternalCallAndNotUsingInternalOptions)
			{
				if (OutsetStyle)
				{
					shapeStyleOutset = (shapeStyleOutset + 1) % 4;
				}
				else
				{
					shapeStyleInset = (shapeStyleInset + 1) % 4;
				}
				CreateExtrusionOnSegmentCommandCore(Segment);
			}
			else
			{
                modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.ShapeStyle = (modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.ShapeStyle + 1) % 4;
				CreateExtrusionOnSegmentCommandCore(Segment);
			}
			
			recyclingChannelStyle = false;
		}

		/// <summary>
		/// Scripted inset: because the build reads its settings from the controls, the nine current
		/// control states are saved, the arguments are written into the controls, Inset(true) runs
		/// with a zero amount allowed, and the saved states are put back. followOutsideShape maps
		/// to rdbEvenGap, and rdbScale is forced off, so the scale style never applies here.
		/// </summary>
		public void Inset(float amount, int segs, bool createNewPoly, bool byIndividualPolygon, bool isOutset, bool followInsideShape, bool followBorderShape, bool followOutsideShape)
		{
			float nudValue = (float)modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.nudPtxPairExtrude.Value;
			int nudSegmentsValue = this.Segment;
			bool cbxCreatNewPolyChecked = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.cbxCreatNewPoly.Checked;
			bool rdbPolygonGroupChecked = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbIndividual.Checked;
			bool cbxOutSetChecked = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.cbxOutSet.Checked;
			bool rdbMaintainInnerShapeChecked = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbMaintainInnerShape.Checked;
			bool rdbFollowBorderShapeChecked = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbFollowBorderShape.Checked;
			bool rdbEvenGapChecked = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbEvenGap.Checked;
			bool rdbScaleChecked = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbScale.Checked;

			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.nudPtxPairExtrude.Value = amount;
			this.Segment = segs;
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.cbxCreatNewPoly.Checked = createNewPoly;

			// The individual and group radios are always set as a complementary pair so exactly
			// one of them ends up checked.
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbIndividual.Checked = byIndividualPolygon;
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbGroup.Checked = !byIndividualPolygon;

			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.cbxOutSet.Checked = isOutset;

			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbMaintainInnerShape.Checked = followInsideShape;
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbFollowBorderShape.Checked = followBorderShape;
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbEvenGap.Checked = followOutsideShape;
			
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbScale.Checked = false;

			this.Inset(true);

			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.nudPtxPairExtrude.Value = nudValue;
			this.Segment = nudSegmentsValue;
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.cbxCreatNewPoly.Checked = cbxCreatNewPolyChecked;
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbIndividual.Checked = rdbPolygonGroupChecked;
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbGroup.Checked = !rdbPolygonGroupChecked;

			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.cbxOutSet.Checked = cbxOutSetChecked;

			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbMaintainInnerShape.Checked = rdbMaintainInnerShapeChecked;
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbFollowBorderShape.Checked = rdbFollowBorderShapeChecked;
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbEvenGap.Checked = rdbEvenGapChecked;
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.rdbScale.Checked = rdbScaleChecked;

		}

        /// <summary>
        /// Serialises the current settings into one "; "-separated string in this order: amount
        /// with four decimals, segments, create-new, outset, individual, maintain, follow border,
        /// even gap. Outset comes before individual here, unlike the order of Inset's parameters.
        /// For example: "0.2500; 2; True; False; True; True; False; False".
        /// </summary>
        public override void CreateCompositeToolFromSettings()
        {
            InsetPolygonCtrl insetPolygonCtrl = modelDesigner.mainForm.polygonModControl.insetPolygonCtrl;

            string name = "Inset Polygon";
            string keyName = modelDesigner.shortCutToolManager.polygonToolGroupName;
            string actionName = "P_Inset Polygon";
            ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType elementType = ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType.Polygon;
            float nudValue = (float)insetPolygonCtrl.nudPtxPairExtrude.Value;
            int nudSegmentsValue = Segment;
            bool cbxCreatNewPolyChecked = insetPolygonCtrl.cbxCreatNewPoly.Checked;
            bool rdbPolygonGroupChecked = insetPolygonCtrl.rdbIndividual.Checked;
            bool cbxOutSetChecked = insetPolygonCtrl.cbxOutSet.Checked;
            bool rdbMaintainInnerShapeChecked = insetPolygonCtrl.rdbMaintainInnerShape.Checked;
            bool rdbFollowBorderShapeChecked = insetPolygonCtrl.rdbFollowBorderShape.Checked;
            bool rdbEvenGapChecked = insetPolygonCtrl.rdbEvenGap.Checked;
            // The scale radio is not stored, so when none of the three stored shape options is
            // checked, for example with scale chosen, maintain-inner-shape is written as true.
            if (!rdbMaintainInnerShapeChecked && !rdbFollowBorderShapeChecked && !rdbEvenGapChecked)
            {
                rdbMaintainInnerShapeChecked = true;
            }

            string parameters = nudValue.ToString("f4") + "; " + nudSegmentsValue.ToString() + "; " + cbxCreatNewPolyChecked.ToString() + "; " + cbxOutSetChecked.ToString() + "; " + rdbPolygonGroupChecked.ToString() + "; " + rdbMaintainInnerShapeChecked.ToString() + "; " + rdbFollowBorderShapeChecked.ToString() + "; " + rdbEvenGapChecked.ToString();


            modelDesigner.AddNewCompositeTool(name, keyName, actionName, parameters, elementType);
        }


		/// <summary>
		/// RecordLastValue saves the amount control and RestoreLastValue writes it back and returns
		/// it; lastValue is 0 until the first RecordLastValue call.
		/// </summary>
		private float lastValue = 0;
		public void RecordLastValue()
		{
			lastValue = (float)modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.nudPtxPairExtrude.Value;
		}
		public float RestoreLastValue()
		{
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.nudPtxPairExtrude.Value = lastValue;
			return lastValue;
		}

		public void SetAmount(float val)
		{
			modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.nudPtxPairExtrude.Value = val;
		}

		/// <summary>
		/// Channeled operations always get a weight of 0; otherwise the control's value is used.
		/// </summary>
		protected override float RandomWeight
		{
			get
			{
				if (this.isInChanneledOperationMode)
				{
					return 0.0f;
				}

				return modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.RandomWeight;
			}
		}

		/// <summary>
		/// Runs the same path as the Inset button, so a zero amount is refused.
		/// </summary>
		public void Apply()
		{
			this.btnInset_Click(null, null);
		}

		private void btnInset_Click(object sender, System.EventArgs e)
		{
			Inset(false);
		}

		/// <summary>
		/// Does nothing while the UI is blocked, a preview is open or a drag build is in progress.
		/// It clears the drag-sign record first so OutsetStyle falls back to the checkbox, builds
		/// and commits in one step, and then clears refIsLastStyleOutset.
		/// </summary>
		public void Inset(bool allowZeroInset)
		{
			if (modelDesigner.UIProcessBlocked)
				return;
			if (extrudPreviewForm != null)
				return;
			if ( extrudeGroupSorted )
				return;
			refInitialExtrudeScrLength = null;
            CreateExtrudeInner(allowZeroInset, true);
			refIsLastStyleOutset = null;
		}

		/// <summary>
		/// Builds without allowing a zero amount; CreateExtrude uses this overload.
		/// </summary>
		private void CreateExtrudeInner(bool exitOnDone)
		{
            CreateExtrudeInner(false, exitOnDone);
		}
        /// <summary>
        /// Main one-shot build. The zero guard checks the scale when IsScaleInsetStyle holds and
        /// the amount otherwise. For example, an amount of 0 from the button returns here, the same
        /// amount through scripted Inset continues because allowZeroInset is true, and
        /// CycleChannelStyle always continues.
        /// </summary>
        private void CreateExtrudeInner(bool allowZeroInset, bool exitOnDone)
        {
			float knownExtrusion = (float)modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.nudPtxPairExtrude.Value;
			float knownExtrusionScale = oj;
			if ( !recyclingChannelStyle)
			{
				if (IsScaleInsetStyle)
				{
					if ( knownExtrusionScale == 1.0f && !allowZeroInset )
					{
						return;
					}
				}
				else if (knownExtrusion == 0.0f && !allowZeroInset)
				{
					return;
				}
			}
            // The shared build state is reset so nothing from an earlier build leaks into this
            // one.
            ou = false;
            beveled = false;
            extrudeGroupSorted = false;
            ot.Clear();

            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
				Polygon poly1 = null;
                // In channeled mode with nothing selected, the polygon in initialPoly (or else the
                // highlighted one) is selected for the build, lifted to its top parent when
                // subdivided, and remembered in initialPoly. The selection is removed again at the
                // end of the method.
                if (isInChanneledOperationMode)
                {
					bool hasSelection = false;
					foreach (CharacterHolder character in modelDesigner.AllSelectedEditableMeshCharacters)
					{

						foreach (Component component in character.components)
						{
							if (!component.Disabled)
							{
								Component c = component;
								if (c.Subdivided)
								{
									c = c.baseMeshComponent;
								}

								foreach (Polygon poly in c.ar_Polys)
								{
									if (poly.selected)
									{
										hasSelection = true;
										break;
									}
								}
							}
							if (hasSelection)
								break;
						}
						if (hasSelection)
							break;

					}

					if (!hasSelection)
					{
                        poly1 = modelDesigner.streamLineEngine.HighlightedPoly;
                        if (initialPoly != null)
                        {
                            poly1 = initialPoly;
                        }

						if (poly1 != null)
						{
							if (poly1.component.Subdivided)
							{
								poly1 = Polygon.GetTopSubParentPoly(poly1);
							}
							poly1.selected = true;

						}
                        initialPoly = poly1;
                    }
                }
                // Set before collecting edges because it decides which edges of the selected
                // polygons are kept.
                extrudeIndividualPoly = ByIndividualPolygon;


				// Three index-aligned lists, one entry per contributing character: the characters
				// themselves; in polygonsOfCharactersToExtrude, that character's component list;
				// and in edgeListOfCharactersToExtrude, that character's list of per-component
				// polygon lists.
				ArrayList charactersToExtrude = new ArrayList();
				ArrayList polygonsOfCharactersToExtrude = new ArrayList();
				ArrayList edgeListOfCharactersToExtrude = new ArrayList();
				foreach (CharacterHolder character in modelDesigner.AllSelectedEditableMeshCharacters)
				{
					ArrayList charactersToExtrude_Single = new ArrayList();
					ArrayList polygonsOfCharactersToExtrude_Single = new ArrayList();
					foreach (Component component in character.components)
					{
						if (!component.Disabled)
						{
							Component c = component;
							if (c.Subdivided)
							{
								c = c.baseMeshComponent;
							}

							ArrayList edgeArray = new ArrayList();
							foreach (Polygon poly in c.ar_Polys)
							{
								if (poly.selected)
								{
									// Individual mode keeps every edge of every selected polygon.
									// Group mode keeps an edge only when either side is missing or
									// unselected, which is the border of the selected region. For
									// two adjacent selected quads, group mode keeps 6 edges and
									// drops the shared one both times it is seen, while individual
									// mode keeps 8 entries, the shared edge twice.
									foreach (Edge edge in BasePolygon.GetEdgeArray(poly))
									{
										if (extrudeIndividualPoly)
										{
											edgeArray.Add(edge);
										}
										else
										{
											if (BaseEdge.GetPolyA(edge) == null || !((Polygon)(BaseEdge.GetPolyA(edge))).selected)
											{
												edgeArray.Add(edge);
											}
											else if (BaseEdge.GetPolyB(edge) == null || !((Polygon)(BaseEdge.GetPolyB(edge))).selected)
											{
												edgeArray.Add(edge);
											}
										}
									}
								}
							}
							// generalFlag is cleared on every polygon of the component and then
							// set on each polygon touching any edge at either end of a kept edge,
							// which marks the ring of polygons around the border vertices.
							if (edgeArray.Count > 0)
							{
								charactersToExtrude_Single.Add(c);
								foreach (Polygon poly in c.ar_Polys)
								{
									poly.generalFlag = false;
								}
								foreach (Edge edge in edgeArray)
								{
									for (int i = 0; i < 2; i++)
									{
										Vertex vert;
										if (i == 0)
										{
											vert = ((Vertex)BaseEdge.GetVertA(edge));
										}
										else
										{
											vert = ((Vertex)BaseEdge.GetVertB(edge));
										}
										foreach (Edge edge2 in BaseVertex.GetEdgeArray(vert))
										{
											if (BaseEdge.GetPolyA(edge2) != null)
											{
												BaseEdge.GetPolyA(edge2).generalFlag = true;
											}
											if (BaseEdge.GetPolyB(edge2) != null)
											{
												BaseEdge.GetPolyB(edge2).generalFlag = true;
											}
										}
									}
								}
								ArrayList polys = new ArrayList();
								polygonsOfCharactersToExtrude_Single.Add(polys);
								foreach (Polygon poly in c.ar_Polys)
								{
									// The && binds tighter than the ||, so with symmetry on and a
									// component symmetry axis of 0 or more, every polygon of the
									// component is recorded, not only the flagged ones.
									if (poly.generalFlag || modelDesigner.IsSymmetryFlagOn && c.symmetryAxis > -1)
									{
										polys.Add(poly);
									}
								}
							}
						}
					}
					// A character is added only when at least one of its components contributed
					// edges, which keeps the three lists index-aligned.
					if (charactersToExtrude_Single.Count > 0)
					{
						charactersToExtrude.Add(character);
						polygonsOfCharactersToExtrude.Add(charactersToExtrude_Single);
						edgeListOfCharactersToExtrude.Add(polygonsOfCharactersToExtrude_Single);
					}

				}

				// When nothing was collected, no undo key is made and the mesh is untouched; only
				// the temporary channeled selection is removed.
				if (charactersToExtrude.Count > 0)
				{
					// The key is created while poly1 is unselected, and poly1 is reselected right
					// after, so the temporary selection is present only for the build steps.
					if (poly1 != null)
					{
						poly1.selected = false;
					}

                    // Vertex positions are always keyed, and clearing of vertex symmetry info is
                    // suppressed when symmetry is on or in bevel mode.
                    ModelDesigner.UndoRedoManager.UndoRedoFlags urf = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                    urf.createVertexPositionKey = true;
					if (modelDesigner.IsSymmetryFlagOn || !createNewPoly)
					{
						urf.vertexSymmetryInfoClearingSuppressed = true;
					}
					modelDesigner.undoRedoManager.CreateTemperaryInsetPolygonKey(recordName, charactersToExtrude, polygonsOfCharactersToExtrude, edgeListOfCharactersToExtrude, urf);
					if (poly1 != null)
					{
						poly1.selected = true;
					}

					// Each entry passed here is one character's component list, taken from
					// polygonsOfCharactersToExtrude.
					foreach (Object obj in polygonsOfCharactersToExtrude)
					{
						BaseComponent.RecordVertexSmoothGroupInfoRecord((System.Collections.ArrayList)obj);
					}

					// The order matters: the group is sorted, then its centre is computed, then it
					// is bevelled. totalBevelAmount records the amount except in the scale style.
					// With exitOnDone, segments are subdivided when more than one is set and the
					// group sorted, and the key is then confirmed and pruned; without it, the
					// temporary key stays pending.
					try
					{
                        SortExtrudeGroup();
						ComputeExtrudeCenter();
                        BevelExtrudeGroup(knownExtrusion, knownExtrusionScale);
						if (!IsScaleInsetStyle)
						{
							totalBevelAmount = knownExtrusion;
						}

						if (exitOnDone)
						{
							if (extrudeGroupSorted)
							{
								if (this.Segment > 1)
								{
									SubdivideExtrusion(this.Segment);
								}
							}
							UpdateExtrudedComponents();
							modelDesigner.undoRedoManager.ConfirmTemperaryKey();
							modelDesigner.undoRedoManager.RemoveRedundantData();
						}
					}
					catch
					{
						ou = false;
						beveled = false;
                        extrudeGroupSorted = false;
						ot.Clear();
						modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					}

					modelDesigner.changeFlags.selectionChanged = true;
				}

				if (poly1 != null)
				{
					poly1.selected = false;
				}

            }
        }

		/// <summary>
		/// Builds without allowing a zero amount and clears refIsLastStyleOutset before the base
		/// step runs.
		/// </summary>
		protected override void CreateExtrude(bool exitOnDone)
		{
			CreateExtrudeInner(exitOnDone);
			refIsLastStyleOutset = null;
			base.CreateExtrude(exitOnDone);
		}

        /// <summary>
        /// Uses the same guards as Inset(bool); constructing the form runs ExtrudPreview, and only
        /// a mesh character gets a preview.
        /// </summary>
        private void btnPreview_Click(object sender, System.EventArgs e)
        {
			if (modelDesigner.UIProcessBlocked)
				return;
			if (extrudPreviewForm != null)
				return;
			if ( extrudeGroupSorted )
				return;

            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
					extrudPreviewForm = new ExtrusionPreviewFormDerived(this, graphicWindow, null);
					extrudPreviewForm.Show();
            }
		}

		/// <summary>
		/// While a preview is open, selection is locked; otherwise the base decides.
		/// </summary>
		public override bool ItemSelectionOpLocked
		{
			get
			{
				if (extrudPreviewForm != null)
				{
					return true;
				}
				return base.ItemSelectionOpLocked;
			}
		}
		/// <summary>
		/// Locked only while a preview is open, and otherwise false regardless of the base.
		/// </summary>
		public override bool ItemTransformOpLocked
		{
			get
			{
				if (extrudPreviewForm != null)
				{
					return true;
				}
				
				return false;
			}
		}

		/// <summary>
		/// Forced off while a preview is open so no always-on transform runs over the preview
		/// geometry; otherwise the base decides.
		/// </summary>
		public override bool ItemTransformOpOnAllTime
		{
			get
			{
				if (extrudPreviewForm != null)
				{
					return false;
				}
				return  base.ItemTransformOpOnAllTime;
			}
		}

		/// <summary>
		/// Clearing is disabled while a preview is open, and otherwise always allowed.
		/// </summary>
		public override bool ItemClearActionDisabled
		{
			get 
			{
				if (extrudPreviewForm != null)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Reports the operation as pending exactly while the preview form is open.
		/// </summary>
		public override bool OperationHanging
		{
			get
			{
				if (extrudPreviewForm != null)
				{
					return true;
				}
				
				return false;
			}
		}

		/// <summary>
		/// Wheel zoom is disabled while a build is in progress, that is, while extrudeGroupSorted
		/// is true.
		/// </summary>
		public override bool MouseWheelZoomViewDisabled
		{
			get
			{

				if (this.extrudeGroupSorted)
				{
					return true;
				}

				return base.MouseWheelZoomViewDisabled;
			}
		}

		/// <summary>
		/// Performs the same selection collection and temporary-key creation as CreateExtrudeInner
		/// but stops before any geometry step. It returns true only when a temporary key was
		/// created, which ExtrudPreview then builds on.
		/// </summary>
		private bool CreateUndoKey()
		{
			bool ok = false;
			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
				Polygon poly1 = null;
                if (isInChanneledOperationMode)
                {
					bool hasSelection = false;
					foreach (CharacterHolder character in modelDesigner.AllSelectedEditableMeshCharacters)
					{

						foreach (Component component in character.components)
						{
							if (!component.Disabled)
							{
								Component c = component;
								if (c.Subdivided)
								{
									c = c.baseMeshComponent;
								}

								foreach (Polygon poly in c.ar_Polys)
								{
									if (poly.selected)
									{
										hasSelection = true;
										break;
									}
								}
							}
							if (hasSelection)
								break;
						}
						if (hasSelection)
							break;
					}

					if (!hasSelection)
					{
                        poly1 = modelDesigner.streamLineEngine.HighlightedPoly;
                        if (initialPoly != null)
                        {
                            poly1 = initialPoly;
                        }

						if (poly1 != null)
						{
							if (poly1.component.Subdivided)
							{
								poly1 = Polygon.GetTopSubParentPoly(poly1);
							}

							poly1.selected = true;

						}
                        initialPoly = poly1;
                    }
                }
                // This assignment comes after ExtrudPreview's own assignment from
                // extrudeIndividualPolyInternal, so ByIndividualPolygon is the value in effect
                // when the group is sorted.
                extrudeIndividualPoly = ByIndividualPolygon;


				ArrayList charactersToExtrude = new ArrayList();
				ArrayList polygonsOfCharactersToExtrude = new ArrayList();
				ArrayList edgeListOfCharactersToExtrude = new ArrayList();
				foreach (CharacterHolder character in modelDesigner.AllSelectedEditableMeshCharacters)
				{
					ArrayList charactersToExtrude_Single = new ArrayList();
					ArrayList polygonsOfCharactersToExtrude_Single = new ArrayList();
					foreach (Component component in character.components)
					{
						if (!component.Disabled)
						{
							Component c = component;
							if (c.Subdivided)
							{
								c = c.baseMeshComponent;
							}

							ArrayList edgeArray = new ArrayList();
							foreach (Polygon poly in c.ar_Polys)
							{
								if (poly.selected)
								{
									foreach (Edge edge in BasePolygon.GetEdgeArray(poly))
									{
										if (extrudeIndividualPoly)
										{
											edgeArray.Add(edge);
										}
										else
										{
											if (BaseEdge.GetPolyA(edge) == null || !((Polygon)(BaseEdge.GetPolyA(edge))).selected)
											{
												edgeArray.Add(edge);
											}
											else if (BaseEdge.GetPolyB(edge) == null || !((Polygon)(BaseEdge.GetPolyB(edge))).selected)
											{
												edgeArray.Add(edge);
											}
										}
									}
								}
							}
							if (edgeArray.Count > 0)
							{
								charactersToExtrude_Single.Add(c);
								foreach (Polygon poly in c.ar_Polys)
								{
									poly.generalFlag = false;
								}
								foreach (Edge edge in edgeArray)
								{
									for (int i = 0; i < 2; i++)
									{
										Vertex vert;
										if (i == 0)
										{
											vert = ((Vertex)BaseEdge.GetVertA(edge));
										}
										else
										{
											vert = ((Vertex)BaseEdge.GetVertB(edge));
										}
										foreach (Edge edge2 in BaseVertex.GetEdgeArray(vert))
										{
											if (BaseEdge.GetPolyA(edge2) != null)
											{
												BaseEdge.GetPolyA(edge2).generalFlag = true;
											}
											if (BaseEdge.GetPolyB(edge2) != null)
											{
												BaseEdge.GetPolyB(edge2).generalFlag = true;
											}
										}
									}
								}
								ArrayList polys = new ArrayList();
								polygonsOfCharactersToExtrude_Single.Add(polys);
								foreach (Polygon poly in c.ar_Polys)
								{
									if (poly.generalFlag || modelDesigner.IsSymmetryFlagOn && c.symmetryAxis > -1)
									{
										polys.Add(poly);
									}
								}
							}
						}
					}
					if (charactersToExtrude_Single.Count > 0)
					{
						charactersToExtrude.Add(character);
						polygonsOfCharactersToExtrude.Add(charactersToExtrude_Single);
						edgeListOfCharactersToExtrude.Add(polygonsOfCharactersToExtrude_Single);
					}
				}
				
				if (charactersToExtrude.Count > 0)
				{
					if (poly1 != null)
					{
						poly1.selected = false;
					}

                    ModelDesigner.UndoRedoManager.UndoRedoFlags urf = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                    urf.createVertexPositionKey = true;
					if (modelDesigner.IsSymmetryFlagOn || !createNewPoly)
					{
						urf.vertexSymmetryInfoClearingSuppressed = true;
					}
					modelDesigner.undoRedoManager.CreateTemperaryInsetPolygonKey(recordName, charactersToExtrude, polygonsOfCharactersToExtrude, edgeListOfCharactersToExtrude, urf);
					if (poly1 != null)
					{
						poly1.selected = true;
					}

					foreach (Object obj in polygonsOfCharactersToExtrude)
					{
						BaseComponent.RecordVertexSmoothGroupInfoRecord((System.Collections.ArrayList)obj);
					}
					ok = true;
				}
				if (poly1 != null)
				{
					poly1.selected = false;
				}

			}

			return ok;
		}

		/// <summary>
		/// Builds the preview geometry on a fresh temporary key and returns true only when the
		/// sorted group is non-empty. The form's keyCreated takes this result.
		/// </summary>
		private bool ExtrudPreview()
        {
            extrudeIndividualPoly = extrudeIndividualPolyInternal;
                   
            ou = false;
            beveled = false;
            extrudeGroupSorted = false;
            ot.Clear();

            if (CreateUndoKey())
            {
                try
                {
					float knownExtrusion = (float)modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.nudPtxPairExtrude.Value;

					// Original vertex positions are recorded per unit so OnExtrudValueChanged can
					// restore them before each re-bevel instead of bevelling on top of the
					// previous result.
					SortExtrudeGroup();
					foreach (BaseExtrudeOp.ExtrudeUnit unit in ot)
					{
						unit.RecordVertexOriginalPositions();
					}
					foreach (BaseExtrudeOp.ExtrudeUnit unit in ot)
					{
						unit.component.SynclonizeSelectionByPolygons();
					}

					if (ot != null && ot.Count > 0)
					{
						ComputeExtrudeCenter();
                        BevelExtrudeGroup(knownExtrusion, oj);
						// The preview creates segments per unit, while the button and drag paths
						// call SubdivideExtrusion.
						if ( Segment > 1)
						{
                            foreach (BaseExtrudeOp.ExtrudeUnit unit in ot)
                            {
                                unit.CreateSegments(Segment);
                            }
						}
						return true; 
					}
				}
				catch
				{
					ou = false;
					beveled = false;
                    extrudeGroupSorted = false;
					ot.Clear();
					modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
				}

			}

			// Reached on every path that did not return true; initialPoly and initialPoly2 are
			// deselected so no temporary selection outlives a failed preview.
			if (initialPoly != null)
			{
				initialPoly.selected = false;
			}
			if (initialPoly2 != null)
			{
				initialPoly2.selected = false;
			}

			return false;
		}

        private void OnExtrudStyleChanged()
        {
            // A style change with a preview open makes the form roll back and rebuild the preview
            // with the new style.
            if (extrudPreviewForm != null)
            {
                extrudPreviewForm.OnExtrudStyleChanged();
            }
        }

        private void OnExtrudValueChanged()
        {
            // A value change only marks an update and requests a redraw; Update applies it on its
            // next call, so several changes before then collapse into one re-bevel with the latest
            // control value.
            if (extrudPreviewForm != null)
            {
				updateInWait = true;
				this.graphicWindow.UpdateAllViews();
            }
        }

		private bool updateInWait = false;
		/// <summary>
		/// Consumes the pending flag at most once per call and passes the control's current amount
		/// to the open preview before the base update.
		/// </summary>
		public override void Update()
		{
			if (updateInWait)
			{
				updateInWait = false;
				if (extrudPreviewForm != null)
				{
					float amount = (float)modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.nudPtxPairExtrude.Value;
					extrudPreviewForm.OnExtrudValueChanged(amount);
				}
			}
			base.Update();
		}

		public override void OnAppFormKeyDown(Object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter, when the tab control does not have focus, closes an open preview as a commit,
			// although CloseForm still cancels a zero amount; the key always reaches the base
			// handler too.
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
			{
				if (!TabControlFocused  )
				{
					if (extrudPreviewForm != null)
					{
						extrudPreviewForm.CloseForm(false);
					}
				}
			}

			base.OnAppFormKeyDown(sender, e);
		}

		public override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Ignored while a preview is open, since the preview form settles its own key.
			if (extrudPreviewForm != null)
				return;
			// Without a selection, only channeled mode with a highlighted polygon goes on; every
			// other case returns without calling the base.
			if (!hasSelection)
			{
				if (isInChanneledOperationMode && modelDesigner.streamLineEngine.HighlightedPoly != null)
				{
					
				}
				else
				{
					return;
				}
			}

			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				AnimationDesignGraphicWindow.strTransformationValueDisplay = null;
				AnimationDesignGraphicWindow.ptTransformationOrigin = null;
				if (initialPoly2 != null)
				{
					((CharacterHolder)(initialPoly2.component.characterHolder)).ClearItemSelection();
					modelDesigner.changeFlags.selectionChanged = true;
				}

				// A drag built a group, so its temporary key must now be settled. With a nonzero
				// move step, the bevel is kept only when its magnitude exceeds half a step. For
				// example, with a step of 0.1 a total of 0.04 is rolled back and 0.06 is
				// committed; with a step of 0, any bevelled result is committed.
				if (extrudeGroupSorted)
				{
					if (beveled)
					{
						try
						{
							bool beveledComitted = true;
							if (modelDesigner.graphicWindow.moveStepValue != 0.0f)
							{
								beveledComitted = (System.Math.Abs(TotalBevelAmount) > 0.5f * modelDesigner.graphicWindow.moveStepValue);
							}
							if (beveledComitted)
							{
								UpdateExtrudedComponents();
								modelDesigner.undoRedoManager.ConfirmTemperaryKey();
								modelDesigner.undoRedoManager.RemoveRedundantData();
							
							}
							else
							{
								modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
							}
						}
						catch
						{
							modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						}
					}
					else 
					{
						modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					}
					// Restores the auto-subdivision crease flag recorded by OnMouseMove when the
					// drag built its group.
					RecoverAutoSubdCreaseFlag();
				}
                // The shared state is reset after every left release, built or not, so the next
                // press starts a fresh drag.
                extrudeGroupSorted = false;
                ot.Clear();
				ConstraintExtrusionSegment();
				initialPoly = null;
				initialPoly2 = null;
				ClearHighlightAndSelectionRecord();
                modelDesigner.changeFlags.selectionChanged = true;
			}

			base.OnMouseUp(sender, e);
		}

		public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Uses the same selection guard as OnMouseUp; without a selection or a channeled
			// highlight, the base handler is not reached.
			if (!hasSelection)
			{
				if (isInChanneledOperationMode && modelDesigner.streamLineEngine.HighlightedPoly != null)
				{
					
				}
				else
				{
					return;
				}
			}

			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// With a preview open, a drag continues from the amount currently in the control.
				if (extrudPreviewForm != null)
				{
					totalBevelAmount = (float)modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.nudPtxPairExtrude.Value;
				}
				// The press point is the reference for the drag threshold in OnMouseMove, and
				// xSave and ySave are the base for its per-move deltas.
				mouseLeftBtnDownPt = new Vector2(e.X, e.Y);
				xSave = e.X;
				ySave = e.Y;
			}

			base.OnMouseDown(sender, e);
		}

		/// <summary>
		/// Modeless preview window; keyCreated is true while a temporary key made by ExtrudPreview
		/// is pending and must be settled in CloseForm.
		/// </summary>
		protected class ExtrusionPreviewFormDerived : ExtrusionPreviewForm
		{
			private InsetPolygonOp operation;
			private bool keyCreated = false;

            public ExtrusionPreviewFormDerived(InsetPolygonOp operation, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                : base("Polygon Inset Preview",  graphicWindow, parentForm)
			{
				this.operation = operation;
				// The wait cursor is shown on both this form and the main form while ExtrudPreview
				// runs, then both earlier cursors are restored and the drag box is shown for this
				// preview.
				System.Windows.Forms.Cursor cursorHere = this.Cursor;
				System.Windows.Forms.Cursor oldCursor = this.operation.modelDesigner.mainForm.Cursor;
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				this.operation.modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				keyCreated = this.operation.ExtrudPreview();

				this.Cursor = cursorHere;
				this.operation.modelDesigner.mainForm.Cursor = oldCursor;
				this.graphicWindow.UpdateAllViews();
				this.operation.modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.ptxExtrude.Visible = true;
			}

			/// <summary>
			/// A zero amount forces a cancel. A pending key is rolled back on cancel (only if a
			/// temporary record still exists), or updated, confirmed and pruned otherwise. The
			/// shared state is always reset, and the operation's reference is cleared before
			/// closing so its guards allow a new build.
			/// </summary>
			public override void CloseForm(bool cancel)
			{
				AnimationDesignGraphicWindow.strTransformationValueDisplay = null;
				if (this.operation.EmptyExtrusion)
				{
					cancel = true;
				}

				System.Windows.Forms.Cursor cursorHere = this.Cursor;
				System.Windows.Forms.Cursor oldCursor = this.operation.modelDesigner.mainForm.Cursor;
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				this.operation.modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				if (keyCreated)
				{
					keyCreated = false;

					if (cancel)
					{
						if (this.operation.modelDesigner.undoRedoManager.HasTemperaryRecord)
						{
							this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						}
					}
					else
					{
						this.operation.UpdateExtrudedComponents(true);
						this.operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
						this.operation.modelDesigner.undoRedoManager.RemoveRedundantData();
					}
				}
                operation.ou = false;
                operation.beveled = false;
                operation.extrudeGroupSorted = false;
                operation.ot.Clear();
				operation.ConstraintExtrusionSegment();
				this.operation.ClearPushPullStateInfo();

				this.operation.modelDesigner.changeFlags.selectionChanged = true;
				this.Cursor = cursorHere;
				this.operation.modelDesigner.mainForm.Cursor = oldCursor;
				this.operation.extrudPreviewForm = null;
				base.Close();
				this.graphicWindow.UpdateAllViews();
				this.operation.modelDesigner.mainForm.polygonModControl.insetPolygonCtrl.ptxExtrude.Visible = false;
			}

			/// <summary>
			/// Rolls back to the key and rebuilds with the new style; keyCreated takes the rebuild
			/// result, so after a failed rebuild later style and value changes are ignored.
			/// </summary>
			public void OnExtrudStyleChanged()
			{
				if (keyCreated)
				{
					System.Windows.Forms.Cursor cursorHere = this.Cursor;
					System.Windows.Forms.Cursor oldCursor = this.operation.modelDesigner.mainForm.Cursor;
					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
					this.operation.modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;
					this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					keyCreated = this.operation.ExtrudPreview();
					this.Cursor = cursorHere;
					this.operation.modelDesigner.mainForm.Cursor = oldCursor;
					this.graphicWindow.UpdateAllViews();
				}
			}
			/// <summary>
			/// Re-bevels in place: restores the positions recorded in ExtrudPreview, recomputes the
			/// centre and bevels with the new amount, without making a new undo key.
			/// </summary>
			public void OnExtrudValueChanged(float amount)
			{
				if (keyCreated)
				{
					System.Windows.Forms.Cursor cursorHere = this.Cursor;
					System.Windows.Forms.Cursor oldCursor = this.operation.modelDesigner.mainForm.Cursor;
					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
					this.operation.modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

					foreach (BaseExtrudeOp.ExtrudeUnit unit in this.operation.ot)
					{
						unit.RestoreVertexOriginalPositions();
					}

					this.operation.ComputeExtrudeCenter();
                    this.operation.BevelExtrudeGroup(amount);

					this.Cursor = cursorHere;
					this.operation.modelDesigner.mainForm.Cursor = oldCursor;

					this.graphicWindow.UpdateAllViews();
				}

			}
		}

		public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Without a selection, only channeled mode with a highlighted polygon goes on;
			// otherwise the move is dropped before the base handler.
			if (!hasSelection)
			{
				if (!isInChanneledOperationMode || modelDesigner.streamLineEngine.HighlightedPoly == null)
				{
					return;
				}
			}

            if (segmentKeyCommanding)
            {
                return;
            }

			if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left 
				&& mouseLeftBtnDown)
			{
				// The default delta is vertical, with upward motion positive: moving from y 200 to
				// 195 gives ny of -5 and slactV of 5. The up-down invert flag flips the sign.
				// Left-right mode uses -dx instead, so moving left is positive, and its own invert
				// flag flips that.
				int x = e.X - xSave;
                int ny = e.Y - ySave;
				xSave = e.X;
				ySave = e.Y;

				int slactV = -ny;
				if ( AnimationDesignGraphicWindow.cursorUpDownTransformingInvert )
				{
					slactV = -slactV;
				}
				if ( AnimationDesignGraphicWindow.cursorLeftRightTransforming || AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
				{
					slactV = -x;
					if ( AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert )
					{
						slactV = -slactV;
					}
				}

				// A zero delta changes nothing here; the base handler still runs.
				if ( Math.Abs(slactV) > 0 )
				{
                    // Until a group is built and while no preview is open, each move resets the
                    // drag accumulators and the overlay origin. The build starts only once the
                    // cursor has moved more than MinMouseMoveExtrusionThreshold from the press
                    // point on either axis. For example, with a threshold of 3 and a press at
                    // (100,100), (102,103) waits and (100,104) builds.
                    if (extrudeGroupSorted == false && extrudPreviewForm == null)
                    {
                        accumulatedMove = 0;
						performedMove = 0.0f;
                        lastScaleReading = 0;
                        oh = 1.0f;
                        oj = 1.0f;// maintain a scale value of 1 until the mouse moves. (user is waiting for visual feedback)
                        ok = false;
                        ol = 0;
						om = 0.0f;
						oo = 0;
                        oq = false;

						AnimationDesignGraphicWindow.ptTransformationOrigin = new LanlaNor.ReferencePoint(e.X, e.Y);


                        if (Math.Abs(mouseLeftBtnDownPt.X - e.X) > ModelDesigner.MinMouseMoveExtrusionThreshold || Math.Abs(mouseLeftBtnDownPt.Y - e.Y) > ModelDesigner.MinMouseMoveExtrusionThreshold)
                        {
							RecordHighlightedSubobjects();
							RecordPolygonSelection();
							// The sign of the first delta is kept: a negative value makes
							// OutsetStyle report outset, and in non-scale styles it flips every
							// later delta so the drag keeps growing in its first direction.
							refInitialExtrudeScrLength = new LanlaNor.ReferenceFloat(slactV);
							constructingExtrusion = true;
							// initialPoly is cleared just before the channeled fallback, so poly1
							// there comes from the highlighted polygon.
							initialPoly = null;
							initialPoly2 = null;
							Polygon poly1 = null;
                            if (isInChanneledOperationMode)
                            {
								bool hasSelection = false;
								foreach (CharacterHolder character in modelDesigner.AllSelectedEditableMeshCharacters)
								{

									foreach (Component component in character.components)
									{
										if (!component.Disabled)
										{
											Component c = component;
											if (c.Subdivided)
											{
												c = c.baseMeshComponent;
											}

											foreach (Polygon poly in c.ar_Polys)
											{
												if (poly.selected)
												{
													hasSelection = true;
													break;
												}
											}
										}
										if (hasSelection)
											break;
									}
									if (hasSelection)
										break;
								}

								if (!hasSelection)
								{
                                    poly1 = modelDesigner.streamLineEngine.HighlightedPoly;
                                    if (initialPoly != null)
                                    {
                                        poly1 = initialPoly;
                                    }

									if (poly1 != null)
									{
										if (poly1.component.Subdivided)
										{
											poly1 = Polygon.GetTopSubParentPoly(poly1);
										}

										if (poly1 != null)
										    poly1.selected = true;
									}
                                    initialPoly = poly1;
                                }
							}

                            extrudeIndividualPoly = ByIndividualPolygon;


							ArrayList charactersToExtrude = new ArrayList();
							ArrayList polygonsOfCharactersToExtrude = new ArrayList();
							ArrayList edgeListOfCharactersToExtrude = new ArrayList();

							foreach (CharacterHolder character in modelDesigner.AllSelectedEditableMeshCharacters)
							{
								ArrayList charactersToExtrude_Single = new ArrayList();
								ArrayList polygonsOfCharactersToExtrude_Single = new ArrayList();
								foreach (Component component in character.components)
								{
									if (!component.Disabled)
									{
										Component c = component;
										if (c.Subdivided)
										{
											c = c.baseMeshComponent;
										}

										ArrayList edgeArray = new ArrayList();
										foreach (Polygon poly in c.ar_Polys)
										{
											if (poly.selected)
											{
												foreach (Edge edge in BasePolygon.GetEdgeArray(poly))
												{
													if (extrudeIndividualPoly)
													{
														edgeArray.Add(edge);
													}
													else
													{
														if (BaseEdge.GetPolyA(edge) == null || !((Polygon)(BaseEdge.GetPolyA(edge))).selected)
														{
															edgeArray.Add(edge);
														}
														else if (BaseEdge.GetPolyB(edge) == null || !((Polygon)(BaseEdge.GetPolyB(edge))).selected)
														{
															edgeArray.Add(edge);
														}
													}
												}
											}
										}
										if (edgeArray.Count > 0)
										{
											charactersToExtrude_Single.Add(c);
											foreach (Polygon poly in c.ar_Polys)
											{
												poly.generalFlag = false;
											}
											foreach (Edge edge in edgeArray)
											{
												for (int i = 0; i < 2; i++)
												{
													Vertex vert;
													if (i == 0)
													{
														vert = ((Vertex)BaseEdge.GetVertA(edge));
													}
													else
													{
														vert = ((Vertex)BaseEdge.GetVertB(edge));
													}
													foreach (Edge edge2 in BaseVertex.GetEdgeArray(vert))
													{
														if (BaseEdge.GetPolyA(edge2) != null)
														{
															BaseEdge.GetPolyA(edge2).generalFlag = true;
														}
														if (BaseEdge.GetPolyB(edge2) != null)
														{
															BaseEdge.GetPolyB(edge2).generalFlag = true;
														}
													}
												}
											}
											ArrayList polys = new ArrayList();
											polygonsOfCharactersToExtrude_Single.Add(polys);
											foreach (Polygon poly in c.ar_Polys)
											{
												if (poly.generalFlag || modelDesigner.IsSymmetryFlagOn && c.symmetryAxis > -1)
												{
													polys.Add(poly);
												}
											}
										}
									}
								}
								if (charactersToExtrude_Single.Count > 0)
								{
									charactersToExtrude.Add(character);
									polygonsOfCharactersToExtrude.Add(charactersToExtrude_Single);
									edgeListOfCharactersToExtrude.Add(polygonsOfCharactersToExtrude_Single);
								}
							}


							if (charactersToExtrude.Count > 0)
							{
								if (poly1 != null)
								{
									poly1.selected = false;
								}

                                ModelDesigner.UndoRedoManager.UndoRedoFlags urf = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                                urf.createVertexPositionKey = true;
								if (modelDesigner.IsSymmetryFlagOn || !createNewPoly)
								{
									urf.vertexSymmetryInfoClearingSuppressed = true;
								}
								modelDesigner.undoRedoManager.CreateTemperaryInsetPolygonKey(recordName, charactersToExtrude, polygonsOfCharactersToExtrude, edgeListOfCharactersToExtrude, urf);
								if (poly1 != null)
								{
									poly1.selected = true;
								}

								foreach (Object obj in polygonsOfCharactersToExtrude)
								{
									BaseComponent.RecordVertexSmoothGroupInfoRecord((System.Collections.ArrayList)obj);
								}

								SortExtrudeGroup();
                                ComputeExtrudeCenter();
								refIsLastStyleOutset = null;

								// The crease flag recorded here is restored in OnMouseUp, and
								// segments are subdivided once, at build time, when more than one
								// is set.
								if ( extrudeGroupSorted )
								{
									RecordAutoSubdCreaseFlag();
									if ( Segment > 1 )
									{
										SubdivideExtrusion(Segment);
									}
								}
							}

							if (poly1 != null)
							{
								poly1.selected = false;
								((CharacterHolder)(poly1.component.characterHolder)).ClearItemSelection(); // Deselect characters that were losing their selection when cancelling operation
								modelDesigner.changeFlags.selectionChanged = true;
							}

							// constructingExtrusion is true only while the group is being
							// collected and built on the first qualifying move.
							constructingExtrusion = false;
						}
                    }

                    // Each move after the build bevels by the signed delta, so the total
                    // accumulates from the per-move increments.
                    if (extrudeGroupSorted)
                    {
                        if (!IsScaleInsetStyle)
						{
							if (refInitialExtrudeScrLength != null && refInitialExtrudeScrLength.f < 0.0f)
							{
								slactV = -slactV;
							}
						}
						BevelExtrudeGroup(slactV);
                    }
				}
			}

			base.OnMouseMove(sender, e);
		}

        public override void OnSegmentCommand()
        {
            
            // Before the segment command runs, an open preview is closed as a commit, which
            // CloseForm still cancels for a zero amount.
            if (extrudPreviewForm != null)
            {
                extrudPreviewForm.CloseForm(false);
            }
            base.OnSegmentCommand();
        }

        public override void OffsetMousePoint(Point ptOld, Point ptNew, int difX, int difY)
        {
            // Shifts the saved position by the same offset, so the next delta in OnMouseMove is
            // measured from the moved point; for example, an xSave of 300 with a difX of -200
            // becomes 100.
            xSave += difX;
            ySave += difY;
            base.OffsetMousePoint(ptOld, ptNew, difX, difY);
        }
	}
}
