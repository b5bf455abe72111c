/*
 * Implements the interactive vertex chamfer: each target vertex gets a new vertex on every edge it
 * touches, and those vertices slide away from it by an amount taken from a mouse drag, the panel
 * value or the preview form. A drag or command calls ConstructChamfer, which records a temporary
 * undo key and builds one ChamferUnit per component through ConstructChamferInner.
 * MoveChamferPoints then repositions the units. Drag moves are queued and applied in Update.
 * FinishOperation, or closing the preview form, either confirms or recovers the temporary key. In
 * refine mode the original vertex stays and moves along its average normal; in chop mode it is
 * welded into a neighbour and its edges are removed. The flags chamferConstructed and chamfered,
 * the list chamferUnits and initialVertex form one shared state that every entry point resets
 * together.
 */
using System.Collections;
using System.Windows.Forms;

using SlimDX;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for VertexChamferOp.
	/// </summary>
	public class VertexChamferOp : BaseExtrudeOp
	{
		/// <summary>
		/// Non-null only while the preview form is open. The lock properties below report locked or
		/// hanging while it is set, and the button and mouse-up handlers return early.
		/// </summary>
		protected ExtrusionPreviewFormDerived extrudPreviewForm;

		private bool refineInternal;
		/// <summary>
		/// A copy of the value the shoulder flag had when it was last set to a non-null reference.
		/// DoChamferCommand restores the live flag from it on non-button calls, because mouse down,
		/// mouse up and ClearInnerInfo set the live reference to null.
		/// </summary>
		private ReferenceBoolean refPositiveShoulderExtrusionPrev = null;
		private ReferenceBoolean refPositiveShoulderExtrusionInernal = null;
		private float extrudeScaleInternal;
		private bool useSpline;
		private Vector3[] splinePts;

		/// <summary>
		/// Holds one ChamferUnit per component that had target vertices. chamferConstructed is
		/// derived from this list being non-empty after construction.
		/// </summary>
		private ArrayList chamferUnits = new ArrayList();
		/// <summary>
		/// World-space average of the selected visible vertices, computed in ConstructChamfer.
		/// ComputeExtrudeAmountFromMouseMove uses it to turn pixel motion into world distance at
		/// the selection's depth.
		/// </summary>
		private Vector3 selectionCenter;

		/// <summary>
		/// chamferConstructed means units exist over a temporary undo key. chamfered is set once
		/// ConstructChamferInner has changed topology. FinishOperation commits only when both are
		/// true and otherwise recovers the key.
		/// </summary>
		public bool chamferConstructed = false;
		private bool chamfered = false;

		/// <summary>
		/// Last mouse position seen by OnMouseMove, so each move yields a per-event delta.
		/// OffsetMousePoint shifts these values when the cursor is relocated, so the relocation
		/// does not read as a drag.
		/// </summary>
		private int xSave;
		private int ySave;
		/// <summary>
		/// Set by OnExtrudValueChanged and cleared by Update, which forwards the panel amount to
		/// the preview form. The rebuild therefore runs on the update pass rather than inside the
		/// control's value event.
		/// </summary>
		private bool updateInWait = false;

		/// <summary>
		/// Pending drag distance in pixels. Update applies it and then clears it, so moves that
		/// arrive between two updates are summed and applied once.
		/// </summary>
		private MoveChamferPointsCueInfo moveChamferPointsCueInfo = null;

		protected override Cursor cursor
		{
			get
			{
				return modelDesigner.chamferCursor;
			}
		}

		/// <summary>
		/// Assigning through this setter also writes the value into the panel, unless the extrusion
		/// follows the cursor or a spline line. Code that must not touch the panel assigns the
		/// backing field directly, as OnMouseDown and CreateExtrusionOnSegmentCommandCore do.
		/// </summary>
		protected override float TotalExtrudeAmount
		{
			get
			{
				return totalExtrudeAmount;
			}
			set
			{
				totalExtrudeAmount = value;

				if (!extrudeInCursorDirection && !extrudeAlongSplineLine)
					OnTotalExtrudeAmountChanged();
			}
		}

		/// <summary>
		/// Stays null until the channel-mode toggle in OnAppFormKeyDownInner creates it. On the
		/// external-call path refine reads channelStyle.i == 1 instead of refineInternal. Begin and
		/// Exit set it back to null.
		/// </summary>
		private ReferenceInt channelStyle = null;
		Vertex initialVertex = null;

		/// <summary>
		/// On the external-call path channelStyle takes priority, then refineInternal; otherwise
		/// the panel's Refine option decides. The setter only stores refineInternal, so it changes
		/// the result only on the external-call path.
		/// </summary>
		private bool refine
		{
			get
			{
				if (ExternalCallAndNotUsingInternalOptions)
				{
					if (channelStyle != null)
						return channelStyle.i == 1;

					return refineInternal;
				}
				return modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.Refine;
			}
			set
			{
				refineInternal = value;
			}
		}

		/// <summary>
		/// The setter also snapshots the value into refPositiveShoulderExtrusionPrev when it is
		/// non-null. Setting null leaves that snapshot untouched.
		/// </summary>
		public ReferenceBoolean refPositiveShoulderExtrusion
		{
			get
			{
				return refPositiveShoulderExtrusionInernal;
			}
			set
			{
				refPositiveShoulderExtrusionInernal = value;
				if (value != null)
					refPositiveShoulderExtrusionPrev = new ReferenceBoolean(value.b);
			}
		}

		/// <summary>
		/// The magnitude comes from the internal value or the panel. Without a preview form it is
		/// made negative when the flag exists and is false, otherwise positive, and that result is
		/// returned when the flag exists. In all other cases the magnitude takes the sign of
		/// totalExtrudeAmount. Example: panel 0.5, no form, flag null, total -2 gives -0.5; a total
		/// of 0 gives 0 because Math.Sign(0) is 0.
		/// </summary>
		public float ExtrudeScale
		{
			get
			{
				float result;
				if (ExternalCallAndNotUsingInternalOptions)
				{
					result = extrudeScaleInternal;
				}
				else
				{
					result = modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.ExtrudeScale;
				}

				// Extrude in both directions initially and single direction after.
				if (extrudPreviewForm == null)
				{
					if (refPositiveShoulderExtrusion != null && refPositiveShoulderExtrusion.b == false)
					{
						result = -System.Math.Abs(result);
					}
					else
					{
						result = System.Math.Abs(result);
					}
				}

				if (extrudPreviewForm == null && refPositiveShoulderExtrusion != null)
					return result;

				return System.Math.Sign(totalExtrudeAmount) * System.Math.Abs(result);

			}
			set
			{
				extrudeScaleInternal = value;
			}
		}

		private bool Reversed
		{
			get
			{
				return modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.Reversed;
			}
		}

		/// <summary>
		/// In chop mode this returns 1 whatever the panel holds. Code that needs the panel count in
		/// chop mode reads vertexChamferCtrl.Segment directly. The setter always writes the panel.
		/// </summary>
		protected override int Segment
		{
			get
			{
				if (!refine)
					return 1;

				return modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.Segment;
			}
			set
			{
				modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.Segment = value;
			}
		}

		/// <summary>
		/// A spline profile is used only when this operation is current, not in channeled mode, and
		/// refine plus the panel's spline option are both on.
		/// </summary>
		private bool UseSpline
		{
			get
			{
				// not ready when entering into operation mode.
				if (isInChanneledOperationMode)
					return false;

				if (modelDesigner.currentOperation != this)
					return false;
				return refine && modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.UseSpline;
			}
			set
			{
				modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.UseSpline = value;
			}
		}

		private bool reverseSpline
		{
			get
			{
				return modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.ReverseSpline;
			}
		}

		private bool inverseOffset
		{
			get
			{
				return modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.InverseOffset;
			}
		}

		private int numSplinePts
		{
			get
			{
				return splinePts.Length;
			}
		}

		/// <summary>
		/// Samples the scene's reference spline and turns it into a flat profile: it starts at the
		/// origin, its chord lies on +Y with length 1, and it lies in the XY plane. Returns true
		/// with pts only when the curve is open, has more than one point, samples to more than two
		/// points, and has a chord longer than generalSnapRange. Otherwise returns false with pts
		/// null.
		/// </summary>
		private bool RetrieveSplinePtsInfo(int segs, out Vector3[] pts)
		{
			pts = null;

			CharacterHolder refSc = modelDesigner.sceneExplorerControl.referenceSpline;
			// The reference must be a non-mesh object listed in meshSplineCharacters. Only the
			// first curve of the CurveCharacter is used.
			if (refSc != null && (refSc.isMeshObject == false && modelDesigner.meshSplineCharacters.Contains(refSc)))
			{
				CurveCharacter sp = (CurveCharacter)refSc.CharacterObject;
				Curve spline = (Curve)sp.curves[0];

				if (spline.isEnclosed == false && spline.points.Count > 1)
				{
					ArrayList normals = new ArrayList();

					int numPoints;

					// For an open curve numPoints is segs + 1 with a minimum of 2; for example
					// segs 4 gives 5 samples. A line-list curve instead keeps exactly its own
					// control point count.
					if (spline.isEnclosed)
						numPoints = System.Math.Max(3, segs);
					else
						numPoints = System.Math.Max(2, segs + 1);

					if (sp.lineList)
						numPoints = spline.points.Count;

					CurveLatheOp.GetCurveDividPoints(sp, spline, numPoints, true, null, false,
						out Vector3[] vertPositions, out float[] vCoordU, out _, out _, out _,
						out normals, out _);

					if (vertPositions.Length > 2)
					{
						// compute the center
						Vector3 center = Vector3.Zero;
						foreach (Vector3 vTemp in vertPositions)
							center += vTemp;
						center /= vertPositions.Length;

						// compute the average normal along the array order for orientation spline curve
						Vector3 averNormal = Vector3.Zero;
						// Sums the cross products of consecutive points taken about the center.
						// Each term is flipped to agree with the running sum, so the result is the
						// plane normal whatever direction the curve winds.
						for (int i = 0; i < vertPositions.Length - 1; i++)
						{
							Vector3 v = vertPositions[i];
							Vector3 vNormal1 = Vector3.Cross(vertPositions[i + 1] - center, v - center);

							if (Vector3.Dot(averNormal, vNormal1) < 0)
								vNormal1 = -vNormal1;

							averNormal += vNormal1;
						}
						averNormal = My3DUtil.NormalizeVector3(averNormal);

						// no orientation
						if (averNormal == Vector3.Zero)
						{
							Vector3 orig = vertPositions[0];
							Vector3 unitDir = vertPositions[vertPositions.Length - 1] - orig;

							if (System.Math.Abs(unitDir.X) < System.Math.Abs(unitDir.Y) && System.Math.Abs(unitDir.X) < System.Math.Abs(unitDir.Z))
								averNormal = My3DUtil.NormalizeVector3(Vector3.Cross(unitDir, new Vector3(1, 0, 0)));
							else if (System.Math.Abs(unitDir.Y) < System.Math.Abs(unitDir.X) && System.Math.Abs(unitDir.Y) < System.Math.Abs(unitDir.Z))
								averNormal = My3DUtil.NormalizeVector3(Vector3.Cross(unitDir, new Vector3(0, 1, 0)));
							else
								averNormal = My3DUtil.NormalizeVector3(Vector3.Cross(unitDir, new Vector3(0, 0, 1)));
						}

						// orientate the spline curve
						if (averNormal != Vector3.Zero)
						{
							// The target is +Z, or -Z when the normal is more than 89° away from
							// +Z. This keeps the rotation that follows to roughly 90° or less.
							Vector3 vOrient = new Vector3(0, 0, 1);
							if (Vector3.Dot(averNormal, vOrient) < (float)System.Math.Cos(Geometry.DegreeToRadian(89))) // very deviation
								vOrient = -vOrient;

							// Rotation is skipped when the normal is already within 0.1° of the
							// target axis.
							bool needToRotate = System.Math.Abs(Vector3.Dot(vOrient, averNormal)) < (float)System.Math.Cos(Geometry.DegreeToRadian(0.1f)); // very close;

							if (needToRotate)
							{
								Vector3 axis = Vector3.Cross(averNormal, vOrient);
								float angle = My3DUtil.GetAngleBetweenTwoVectors(averNormal, vOrient, axis);
								Matrix mat = Matrix.RotationAxis(axis, angle);

								for (int i = 0; i < vertPositions.Length; i++)
									vertPositions[i] = Vector3.TransformCoordinate(vertPositions[i], mat);
							}

							//average z should be 0;
							for (int i = 0; i < vertPositions.Length; i++)
								vertPositions[i].Z = 0;

							// reverse the list order if it's cw order
							if (vertPositions[0].Y > vertPositions[vertPositions.Length - 1].Y)
							{
								Vector3[] nVertPositions = new Vector3[vertPositions.Length];
								for (int i = 0; i < vertPositions.Length; i++)
									nVertPositions[i] = vertPositions[vertPositions.Length - 1 - i];

								vertPositions = nVertPositions;
							}

							bool iCal = inverseOffset;
							if (reverseSpline)
							{
								iCal = !iCal;

								// reverse the list order
								Vector3[] nVertPositions = new Vector3[vertPositions.Length];
								for (int i = 0; i < vertPositions.Length; i++)
									nVertPositions[i] = vertPositions[vertPositions.Length - 1 - i];

								vertPositions = nVertPositions;
							}

							// adjust the length and pos align to axis
							Vector3 vPt = vertPositions[0];

							Vector3 vDir = vertPositions[vertPositions.Length - 1] - vPt;
							if (vDir.Length() > My3DUtil.generalSnapRange)
							{
								float distLen = vDir.Length();

								vDir = My3DUtil.NormalizeVector3(vDir);

								if (vDir != Vector3.Zero)
								{
									float angleZ = My3DUtil.GetAngleBetweenTwoVectors(vDir, new Vector3(0, 1, 0), new Vector3(0, 0, 1));

									Matrix mat = Matrix.Invert(Matrix.Scaling(new Vector3(distLen, distLen, distLen)) * Matrix.RotationZ(-angleZ) * Matrix.Translation(vPt));

									for (int i = 0; i < vertPositions.Length; i++)
										vertPositions[i] = Vector3.TransformCoordinate(vertPositions[i], mat);

									// apply inverseOffset
									if (iCal)
									{
										for (int i = 0; i < vertPositions.Length; i++)
											vertPositions[i].X = -vertPositions[i].X;
									}

									pts = vertPositions;

									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}

		private bool updateAllViews
		{
			get
			{
				return modelDesigner.mainForm.modellingControlTopBar.cbxUpdateAll.Checked;
			}
		}

		/// <summary>
		/// True when the panel amount is exactly zero. CloseForm treats that as a cancel, so an
		/// empty preview is never committed.
		/// </summary>
		protected virtual bool EmptyExtrusion
		{
			get
			{
				return (float)modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.nudPtxPairExtrude.Value == 0;
			}
		}

		/// <summary>
		/// The four overrides from here to OperationHanging lock selection, transform and clear
		/// actions, and report the operation as hanging, for as long as the preview form is open.
		/// </summary>
		public override bool ItemSelectionOpLocked
		{
			get
			{
				if (extrudPreviewForm != null)
					return true;

				return base.ItemSelectionOpLocked;
			}
		}

		public override bool ItemTransformOpLocked
		{
			get
			{
				if (extrudPreviewForm != null)
					return true;

				return false;
			}
		}

		public override bool ItemTransformOpOnAllTime
		{
			get
			{
				if (extrudPreviewForm != null)
					return false;

				return base.ItemTransformOpOnAllTime;
			}
		}

		public override bool ItemClearActionDisabled
		{
			get
			{
				if (extrudPreviewForm != null)
					return true;

				return false;
			}
		}

		public override bool OperationHanging
		{
			get
			{
				if (extrudPreviewForm != null)
					return true;

				return false;
			}
		}

		/// <summary>
		/// Wheel zoom is off while a chamfer is constructed, because OnMouseWheel uses the wheel
		/// there to step the segment count.
		/// </summary>
		public override bool MouseWheelZoomViewDisabled
		{
			get
			{
				if (chamferConstructed)
					return true;

				return base.MouseWheelZoomViewDisabled;
			}
		}

		/// <summary>
		/// Wires the panel's buttons and its style and value events. Drags on ptxExtrude are
		/// converted by ConvertMousePoint and fed into the same OnMouseDown and OnMouseMove used
		/// for the viewport.
		/// </summary>
		public VertexChamferOp(ModelDesigner modelDesigner)
			: base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxChamfer, modelDesigner.mainForm.vertexModControl.vertexChamferCtrl)
		{
			helpKeyString = @"Topics\Modeling\Vertex Section\Mesh Vertex\Chamfer Vertex.htm";

			this.gbxSettings = this.modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.gbxMain;

			isNormalSleepMethod = false;
			isNormalInterruptMethod = false;

			this.modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.btnExtrude.Click += new System.EventHandler(this.btnExtrude_Click);
			this.modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);

			this.modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.onExtrudStyleChanged += new VertexChamferCtrl.OnExtrudStyleChanged(this.OnExtrudStyleChanged);
			this.modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.onExtrudValueChanged += new VertexChamferCtrl.OnExtrudValueChanged(this.OnExtrudValueChanged);

			this.modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.ptxExtrude.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ptxExtrude_MouseDown);
			this.modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.ptxExtrude.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ptxExtrude_MouseMove);
		}

		private void ptxExtrude_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				OnMouseDown(sender, this.ConvertMousePoint(e));
		}

		private void ptxExtrude_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				OnMouseMove(sender, this.ConvertMousePoint(e));
				// Drags on the panel control do not come from the viewport, so every view is
				// redrawn here to show the change.
				graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Extrude scale becomes 1 only when both extrude and refine are true, and 0 otherwise. For
		/// example, (true, false) gives 0, because chop mode has no vertex left to push along the
		/// normal.
		/// </summary>
		public void SetExternalCallSettings(bool refine, bool extrude)
		{
			externalCallUsingInternalOptions = false;

			this.refine = refine;

			if (extrude && refine)
				extrudeScaleInternal = 1;
			else
				extrudeScaleInternal = 0;
		}

		/// <summary>
		/// Applies a chamfer with the given options by writing them into the panel, running Apply,
		/// and restoring the previous panel values in the finally block. Any exception is swallowed
		/// and shown in a message box only in debug mode.
		/// </summary>
		public void Chamfer(float amount, bool chopCornerOff, bool refine, int segs, float extrudeScale)
		{
			try
			{
				VertexChamferCtrl chamferCtrl = modelDesigner.mainForm.vertexModControl.vertexChamferCtrl;

				bool oldChopChecked = chamferCtrl.rdbChop.Checked;
				bool oldRefinChecked = chamferCtrl.rdbRefine.Checked;
				int oldSegment = chamferCtrl.Segment;
				float oldExtrudScale = (float)((decimal)chamferCtrl.nudExtrudeScale.Value);

				// The caller's options are pushed into the panel for the duration of Apply and
				// then restored, so the user's settings stay as they were; they are restored on
				// an exception as well.
				try
				{
					chamferCtrl.rdbChop.Checked = chopCornerOff;
					chamferCtrl.rdbRefine.Checked = refine;
					chamferCtrl.Segment = segs;
					chamferCtrl.nudExtrudeScale.Value = (decimal)extrudeScale;

					Apply();
				}
				finally
				{
					chamferCtrl.rdbChop.Checked = oldChopChecked;
					chamferCtrl.rdbRefine.Checked = oldRefinChecked;
					chamferCtrl.Segment = oldSegment;
					chamferCtrl.nudExtrudeScale.Value = (decimal)oldExtrudScale;
				}
			}
			catch (System.Exception ex)
			{
				if (AbstractGraphicWindow.DebugingStatic)
					MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Serialises the panel as "amount; chop; refine; segs; scale", with amount and scale at
		/// four decimals. Example: "0.2500; False; True; 3; 1.0000". The order matches Chamfer's
		/// parameters.
		/// </summary>
		public override void CreateCompositeToolFromSettings()
		{
			VertexChamferCtrl tool = modelDesigner.mainForm.vertexModControl.vertexChamferCtrl;

			string toolName = @"Chamfer Vertex";
			string toolGrp = modelDesigner.shortCutToolManager.vertexToolGroupName;
			string toolOp = @"P_Chamfer Vertex";

			ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType elementType =
				ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType.Vertex;
			float amount = (float)tool.nudPtxPairExtrude.Value;
			bool chopCornerOff = tool.rdbChop.Checked;
			bool refine = tool.rdbRefine.Checked;
			int segs = tool.Segment;
			float extrudeScale = (float)((decimal)tool.nudExtrudeScale.Value);

			string parameterString = amount.ToString("f4") + @"; " +
				chopCornerOff.ToString() + "; " +
				refine.ToString() + "; " +
				segs.ToString() + "; " +
				extrudeScale.ToString("f4");

			modelDesigner.AddNewCompositeTool(toolName, toolGrp, toolOp, parameterString, elementType);

		}

		public void Apply()
		{
			btnExtrude_Click(null, null);
		}

		/// <summary>
		/// The float is converted to decimal for the numeric control, so a value outside the
		/// control's range is handled by the control, not here.
		/// </summary>
		public override void OnTotalExtrudeAmountChanged()
		{
			modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.nudPtxPairExtrude.Value = totalExtrudeAmount;
		}

		/// <summary>
		/// Ignored while the UI is blocked, while a chamfer is already constructed, or while the
		/// preview is open. All construction state is reset both before and after CreateExtrude, so
		/// a one-shot command leaves no units or flags behind.
		/// </summary>
		public void btnExtrude_Click(object sender, System.EventArgs e)
		{
			if (modelDesigner.UIProcessBlocked)
				return;

			if (chamferConstructed)
				return;

			if (extrudPreviewForm != null)
				return;

			chamfered = false;
			chamferConstructed = false;
			this.chamferUnits.Clear();
			initialVertex = null;

			ou = false;
			beveled = false;

			extrudeGroupSorted = false;
			ot.Clear();

			CreateExtrude(true);

			chamfered = false;
			chamferConstructed = false;
			this.chamferUnits.Clear();
			initialVertex = null;

			ou = false;
			beveled = false;

			extrudeGroupSorted = false;
			ot.Clear();
		}

		public void DoChamferCommand(bool isFromBtnCommand)
		{
			DoChamferCommand(isFromBtnCommand, true);
		}

		/// <summary>
		/// A panel amount of exactly zero does nothing. The first MoveChamferPoints call runs each
		/// unit's one-time work in Update2 (smoothing and segment creation, guarded by flags). The
		/// second call positions the vertices again on the resulting topology, starting from the
		/// same stored original positions.
		/// </summary>
		private void DoChamferCommand(bool isFromBtnCommand, bool exitOnDone)
		{
			float amount = (float)modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.nudPtxPairExtrude.Value;

			if (amount == 0)
				return;

			if (refPositiveShoulderExtrusionPrev != null && !isFromBtnCommand)
				refPositiveShoulderExtrusionInernal = new ReferenceBoolean(refPositiveShoulderExtrusionPrev.b);

			TotalExtrudeAmount = amount;
			ConstructChamfer(refine);

			if (chamferConstructed)
			{
				// dude to the bug of vertex welds on edges
				MoveChamferPoints(TotalExtrudeAmount);
				MoveChamferPoints(TotalExtrudeAmount);

				// With exitOnDone the result is committed at once through FinishOperation(false),
				// which skips the move-step threshold. Without it the key stays temporary so the
				// segment commands can rebuild it.
				if (exitOnDone)
				{
					// it may construct extrusion at temp directly
					// in modeling scene operator update function.
					if (chamferConstructed && Segment > 1)
						SubdivideExtrusion(Segment);

					FinishOperation(false);
				}
			}

			// The live shoulder flag is cleared after every command. The snapshot in
			// refPositiveShoulderExtrusionPrev is kept for the next non-button call.
			refPositiveShoulderExtrusionInernal = null;
		}

		private void CreateExtrude(bool exitOnDone)
		{
			DoChamferCommand(true, exitOnDone);
		}

		/// <summary>
		/// Opens the preview only when the current character is a mesh object. The form's
		/// constructor builds the chamfer and keeps its temporary key open until CloseForm.
		/// </summary>
		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			if (modelDesigner.UIProcessBlocked)
				return;

			if (chamferConstructed)
				return;

			if (extrudPreviewForm != null)
				return;

			float amount = (float)modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.nudPtxPairExtrude.Value;

			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
				extrudPreviewForm = new ExtrusionPreviewFormDerived(this, graphicWindow, null);
				extrudPreviewForm.Show();
			}
		}

		public override void Begin()
		{
			channelStyle = null;

			ConstraintExtrusionSegment();
			initialVertex = null;

			base.Begin();

			BuildChamferGroupData();

			PutActivationThreadToSleep();
		}

		public override void Exit()
		{
			channelStyle = null;

			ConstraintExtrusionSegment();
			initialVertex = null;

			// Closes the preview before the base exit. The form recovers the key when
			// ExitingOnCancleMode is true and confirms it otherwise.
			if (extrudPreviewForm != null)
				extrudPreviewForm.CloseForm(ExitingOnCancleMode);

			base.Exit();

			Clear();

			graphicWindow.RestoreCursor();

			InterruptActivationThread();
		}

		public override void SetAsChannelOperation()
		{
			ConstraintExtrusionSegment();
			initialVertex = null;

			base.SetAsChannelOperation();
		}

		public override void ExitChannelOperation()
		{
			ConstraintExtrusionSegment();
			initialVertex = null;

			base.ExitChannelOperation();
		}

		/// <summary>
		/// Plus and minus only record a pending step in incSegInWait. Any other key is stored and
		/// processed by OnAppFormKeyDownInner during Update, so geometry changes happen on the
		/// update pass.
		/// </summary>
		public override void OnAppFormKeyDown(object sender, KeyEventArgs e)
		{
			if (KeyboardControler.IsMinusKey(e.KeyCode) || KeyboardControler.IsPlusKey(e.KeyCode))
				incSegInWait = (KeyboardControler.IsMinusKey(e.KeyCode) ? -1 : 1);
			else
			{
				this.keyDownSender = sender;
				this.keyDownE = e;
			}

			base.OnAppFormKeyDown(sender, e);

			modelDesigner.graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Ignored while a construction is running. segSet is 0 when the option cycler is active,
		/// the key's segment count when one is given, and otherwise -1.
		/// </summary>
		private void OnAppFormKeyDownInner(object sender, KeyEventArgs e)
		{
			if (constructingExtrusion)
				return;

			int segSet = -1;

			if (modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated)
				segSet = 0;
			else
			{
				int segs = GetNumSegsFromKeyDown(modelDesigner);
				if (segs > -1)
					segSet = segs;
			}

			// In refine mode a positive count rebuilds the chamfer with that many segments, either
			// while constructed or during preview.
			if (refine && segSet > 0 && (chamferConstructed || this.InPreviewMode))
			{
				CreateExtrusionOnSegmentCommand(segSet);
			}
			else if (segSet == 0)
			{
				// In channeled mode the cycler toggles channelStyle between 0 and 1 and rebuilds.
				// The first toggle starts from the current refine state, so it always flips the
				// mode that the external-call path of refine reports.
				if (isInChanneledOperationMode && chamferConstructed && modelDesigner.undoRedoManager.HasTemperaryRecord)
				{
					if (channelStyle == null)
					{
						ReferenceInt style = new ReferenceInt(0);
						if (refine)
							style.i = 1;

						channelStyle = style;
					}

					channelStyle.i = (channelStyle.i + 1) % 2;

					CreateExtrusionOnSegmentCommandCore(Segment);
				}
			}
			else
				SetSelectionState();

			// Return or Enter confirms the preview, unless the tab control has focus.
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
			{
				if (!TabControlFocused)
				{
					if (extrudPreviewForm != null)
						extrudPreviewForm.CloseForm(false);
				}
			}

			base.OnAppFormKeyDown(sender, e);
		}

		/// <summary>
		/// Works only on a constructed chamfer with a temporary record. It stores the new count,
		/// recovers the mesh from the key, and rebuilds through CreateExtrude(false), so the result
		/// stays temporary and can still be dragged.
		/// </summary>
		private void CreateExtrusionOnSegmentCommandCore(int extrusionDivision)
		{
			if (chamferConstructed && modelDesigner.undoRedoManager.HasTemperaryRecord)
			{
				this.Segment = extrusionDivision;

				float bak_amount = totalExtrudeAmount;
				Vertex bak_vert = initialVertex;

				extrudeGroupSorted = false;

				ou = false;
				ot.Clear();

				chamferConstructed = false;
				chamfered = false;
				chamferUnits.Clear();

				modelDesigner.undoRedoManager.RecoverFromTemperaryKey(true);

				//add a new mouse up cmd to initialize mouse up value blocking flag
				modelDesigner.undoRedoManager.mouseUpPrevValueCreationBlockedFlag = false; // reset

				// initialVertex is put back after the recovery, so a chamfer started from the
				// highlighted vertex is rebuilt on that same vertex. ConstructChamfer uses
				// initialVertex when nothing is selected.
				initialVertex = bak_vert;

				// Assigned to the field so the panel is not rewritten. DoChamferCommand then reads
				// the panel amount again.
				totalExtrudeAmount = bak_amount;

				CreateExtrude(false);

				SubdivideExtrusion(extrusionDivision);
			}
		}

		/// <summary>
		/// Rebuilds only when the count really changes. Chop mode compares against the panel value
		/// because Segment always reports 1 there.
		/// </summary>
		private void CreateExtrusionOnSegmentCommand(int extrusionDivision)
		{
			if ((refine && Segment != extrusionDivision) || (!refine && modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.Segment != extrusionDivision))
			{
				CreateExtrusionOnSegmentCommandCore(extrusionDivision);
			}
		}

		private void SubdivideExtrusion(int extrusionDivision)
		{
		}

		public override void OnSegmentCommand()
		{
			if (extrudPreviewForm != null)
				extrudPreviewForm.CloseForm(false);

			base.OnSegmentCommand();
		}

		/// <summary>
		/// While chamfered, this returns true without running the base clearing.
		/// </summary>
		public override bool ClearHoldingData()
		{
			if (chamfered)
				return true;

			return base.ClearHoldingData();
		}

		public override void ClearInnerInfo()
		{
			refPositiveShoulderExtrusion = null;

			Clear();

			base.ClearInnerInfo();
		}

		public override void OnMeshModified()
		{
		}

		public override bool InAction
		{
			get
			{
				if (chamferConstructed)
					return true;

				return false;
			}
		}

		private void Clear()
		{
			chamferConstructed = false;
			chamfered = false;
			chamferUnits.Clear();
			initialVertex = null;
			moveChamferPointsCueInfo = null;
		}

		/// <summary>
		/// Rebuilds from the panel amount after a full state reset and moves the points once. It
		/// leaves the temporary key open for the preview form and returns whether units were built.
		/// </summary>
		private bool ExtrudPreview()
		{
			bool result = false;

			chamfered = false;
			chamferConstructed = false;
			chamferUnits.Clear();
			initialVertex = null;

			ou = false;
			beveled = false;

			extrudeGroupSorted = false;
			ot.Clear();

			float amount = (float)modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.nudPtxPairExtrude.Value;

			TotalExtrudeAmount = amount;
			ConstructChamfer(refine);

			if (chamferConstructed)
			{
				MoveChamferPoints(TotalExtrudeAmount);
				result = true;
			}

			if (chamferConstructed && Segment > 1)
				SubdivideExtrusion(Segment);

			return result;
		}

		private void OnExtrudStyleChanged()
		{
			if (extrudPreviewForm != null)
				extrudPreviewForm.OnExtrudStyleChanged();
		}

		private void OnExtrudValueChanged()
		{
			if (extrudPreviewForm != null)
			{
				updateInWait = true;
				graphicWindow.UpdateAllViews();
			}
		}

		public override void OnSelectionChanged()
		{
			BuildChamferGroupData();

			base.OnSelectionChanged();
		}

		/// <summary>
		/// Checks for any visible vertex with weight 1 in the enabled components of the selected
		/// editable meshes, using the base mesh of subdivided components. It stops at the first
		/// match. hasSelection gates the mouse handlers.
		/// </summary>
		public override void SetSelectionState()
		{
			bool bvSel = false;
			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
				foreach (CharacterHolder cSc in modelDesigner.AllSelectedEditableMeshCharacters)
				{
					foreach (Component comp in cSc.components)
					{
						if (comp.Disabled)
							continue;

						Component topComp = comp;
						if (topComp.Subdivided)
							topComp = (Component)topComp.baseMeshComponent;

						foreach (Vertex vert in topComp.ar_Vertexs)
						{
							if (BaseVertex.IsHidden(vert))
								continue;

							if (vert.weight == 1)
							{
								bvSel = true;
								break;
							}
						}
						if (bvSel)
							break;
					}

					if (bvSel)
						break;
				}
			}

			hasSelection = bvSel;

		}

		private void BuildChamferGroupData()
		{
		}

		/// <summary>
		/// Work queued by input handlers is done here in a fixed order: deferred key, segment step,
		/// queued drag, preview value, then cancel.
		/// </summary>
		public override void Update()
		{
			object sender = keyDownSender;
			KeyEventArgs e = keyDownE;
			if (sender != null && e != null)
				OnAppFormKeyDownInner(sender, e);
			keyDownSender = null;
			keyDownE = null;

			// Steps the count by one, clamped to 1..100. For example, 100 plus a wheel-up stays
			// 100. Chop mode steps the panel value because Segment reports 1.
			if (incSegInWait != 0)
			{
				int segSet;

				if (refine)
					segSet = System.Math.Max(1, System.Math.Min(100, Segment + (incSegInWait > 0 ? 1 : -1)));
				else
					segSet = System.Math.Max(1, System.Math.Min(100, modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.Segment + (incSegInWait > 0 ? 1 : -1)));

				CreateExtrusionOnSegmentCommand(segSet);
				incSegInWait = 0;
			}

			var moveCueInfo = moveChamferPointsCueInfo;
			if (moveCueInfo != null)
				moveCueInfo.Apply();
			moveChamferPointsCueInfo = null;

			if (updateInWait)
			{
				updateInWait = false;

				if (modelDesigner.characterCurrent != null && extrudPreviewForm != null)
				{
					float amount = (float)modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.nudPtxPairExtrude.Value;
					extrudPreviewForm.OnExtrudValueChanged(amount);
				}
			}

			// A cancel outside the preview recovers the temporary key and drops all units. The
			// preview form handles its own key.
			if (modelDesigner.changeFlags.actionCanceled)
			{
				AbstractGraphicWindow.strTransformationValueDisplay = null;
				AbstractGraphicWindow.ptTransformationOrigin = null;

				if (extrudPreviewForm == null && chamferConstructed && modelDesigner.undoRedoManager.HasTemperaryRecord)
				{
					chamferConstructed = false;
					chamfered = false;
					this.chamferUnits.Clear();
					ConstraintExtrusionSegment();
					initialVertex = null;


					modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
				}
			}

			base.Update();
		}

		/// <summary>
		/// A mouse-up commit requires the amount to be more than half the move step when stepping
		/// is set. For example, step 0.1 and amount 0.04 recover instead. Any exception during
		/// commit also recovers. Smooth-group records and inner state are cleared in every case.
		/// </summary>
		private void FinishOperation(bool fromMouseUp)
		{
			if (chamferConstructed)
			{
				if (chamfered)
				{
					try
					{
						bool applyExtrude = true;
						if (!(modelDesigner.graphicWindow.moveStepValue == 0) && fromMouseUp)
							applyExtrude = System.Math.Abs(TotalExtrudeAmount) > 0.5f * modelDesigner.graphicWindow.moveStepValue;

						if (applyExtrude)
						{
							UpdateChamferedComponents();

							modelDesigner.undoRedoManager.ConfirmTemperaryKey();
							modelDesigner.undoRedoManager.RemoveRedundantData();
						}
						else
							modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					}
					catch
					{
						modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					}
				}
				else
					modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
			}

			ClearVertexSmoothGroupInfoRecord();
			ClearInnerInfo();
		}

		private void ClearVertexSmoothGroupInfoRecord()
		{
			if (chamferUnits != null)
			{
				foreach (object extrudeUnit in chamferUnits)
					BaseComponent.ClearVertexSmoothGroupInfoRecord(((ChamferUnit)extrudeUnit).component);
			}
		}

		/// <summary>
		/// Finds the targets and records the undo key before ConstructChamferInner edits topology.
		/// With no weight-1 vertex (hidden ones included), initialVertex or the highlighted vertex,
		/// mapped to its top subdivision parent, is given weight 1 for the duration.
		/// </summary>
		private void ConstructChamfer(bool refine)
		{
			useSpline = false;

			if (UseSpline)
			{
				int segs = Segment;

				if (RetrieveSplinePtsInfo(segs, out Vector3[] pts) && pts != null && pts.Length > 2)
				{
					useSpline = true;
					splinePts = pts;
				}
			}

			accumulatedMoveAmount = 0;
			lastStepMoveJump = 0;

			if (modelDesigner.characterCurrent != null)
			{
				Component good = null;
				Vertex chosenVert = null;

				bool vertexSeleced = false;

				foreach (CharacterHolder cSc in modelDesigner.AllSelectedEditableMeshCharacters)
				{
					foreach (Component comp in cSc.components)
					{
						if (comp.Disabled)
							continue;

						Component topComp = comp;
						if (topComp.Subdivided)
							topComp = (Component)topComp.baseMeshComponent;

						foreach (Vertex vert in topComp.ar_Vertexs)
						{
							if (vert.weight == 1)
							{
								vertexSeleced = true;
								break;
							}
						}
						if (vertexSeleced)
							break;
					}

					if (vertexSeleced)
						break;
				}

				//if no selection, use the highlight point
				if (!vertexSeleced)
				{
					if (initialVertex != null)
					{
						// have been reset?
						chosenVert = initialVertex;
					}
					else
						chosenVert = modelDesigner.streamLineEngine.HighlightedVertex;

					if (chosenVert != null)
					{
						// work within the component
						if (chosenVert.component.subdivisionParentComponent != null)
							chosenVert = Vertex.GetTopSubParentVertex(chosenVert);

						if (chosenVert != null)
						{
							Vertex.SetVertexWeight(chosenVert, 1);
							good = (Component)chosenVert.component;

							// Chop mode removes the original vertex, so the highlight pointing at
							// it is cleared.
							if (!refine)
								modelDesigner.streamLineEngine.HighlightedVertex = null;
						}
					}

					initialVertex = chosenVert;
				}

				ArrayList chars = new ArrayList();
				ArrayList comps = new ArrayList();
				ArrayList polys = new ArrayList();
				int nVertSel = 0;

				selectionCenter = Vector3.Zero;

				foreach (CharacterHolder cSc in modelDesigner.AllSelectedEditableMeshCharacters)
				{
					ArrayList aComps = new ArrayList();
					ArrayList aPolys = new ArrayList();

					foreach (Component component in cSc.components)
					{
						if (component.Disabled)
							continue;

						Component topComp = component;
						if (topComp.Subdivided)
							topComp = (Component)topComp.baseMeshComponent;

						// For each component with visible selected vertices, polygons on any edge
						// of a selected vertex are marked through generalFlag. With active
						// symmetry, every polygon is kept instead, because the mirrored side is
						// rebuilt later.
						ArrayList selectedVertArray = new ArrayList();

						foreach (Vertex vert in topComp.ar_Vertexs)
						{
							if (vert.weight == 1 && !BaseVertex.IsHidden(vert))
							{
								selectedVertArray.Add(vert);
								selectionCenter += Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, vert.component.frame.CombinedTransformationMatrix);
								nVertSel++;
							}
						}

						if (selectedVertArray.Count > 0)
						{
							aComps.Add(topComp);

							foreach (Polygon poly in topComp.ar_Polys)
								poly.generalFlag = false;

							foreach (Vertex vert in selectedVertArray)
							{
								foreach (Edge edge in BaseVertex.GetEdgeArray(vert))
								{
									if (BaseEdge.GetPolyA(edge) != null)
										BaseEdge.GetPolyA(edge).generalFlag = true;
									if (BaseEdge.GetPolyB(edge) != null)
										BaseEdge.GetPolyB(edge).generalFlag = true;
								}
							}

							ArrayList affectPolyArray = new ArrayList();
							aPolys.Add(affectPolyArray);

							foreach (Polygon poly in topComp.ar_Polys)
								if (poly.generalFlag || (modelDesigner.IsSymmetryFlagOn && topComp.symmetryAxis > -1))
									affectPolyArray.Add(poly);
						}
					}

					if (aComps.Count > 0)
					{
						chars.Add(cSc);
						comps.Add(aComps);
						polys.Add(aPolys);
					}
				}

				if (chars.Count > 0)
				{
					// chars is non-empty only if at least one vertex was counted, so nVertSel is
					// never zero here.
					selectionCenter *= (1.0f / nVertSel);

					// The chosen vertex is unweighted while the undo key is recorded, then
					// weighted again so ConstructChamferInner sees it as a target.
					if (chosenVert != null)
						Vertex.SetVertexWeight(chosenVert, 0);

					ModelDesigner.UndoRedoManager.UndoRedoFlags flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();

					if (modelDesigner.IsSymmetryFlagOn)
						flags.vertexSymmetryInfoClearingSuppressed = true;

					modelDesigner.undoRedoManager.CreateTemperaryExtrudePolygonKey("Chamfer vertex", chars, comps, polys, flags);

					if (chosenVert != null)
						Vertex.SetVertexWeight(chosenVert, 1);

					// record graphics information
					foreach (ArrayList comArray in comps)
						BaseComponent.RecordVertexSmoothGroupInfoRecord(comArray);

					// On failure the key is recovered, so a partial topology edit is rolled back.
					// chamferConstructed stays as it was before the call.
					try
					{
						ConstructChamferInner(refine);
						chamferConstructed = chamferUnits.Count > 0;
					}
					catch (System.Exception ex)
					{
						if (AbstractGraphicWindow.DebugingStatic)
							MessageBox.Show(ex.ToString());
						modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					}

					if (good != null)
					{
						good.ClearItemSelection();
						modelDesigner.changeFlags.selectionChanged = true;
					}

					if (chosenVert != null)
					{
						((CharacterHolder)chosenVert.component.characterHolder).ClearItemSelection();
						modelDesigner.changeFlags.selectionChanged = true;
					}
				}
			}
		}

		/// <summary>
		/// Builds one ChamferUnit per enabled component, using the base mesh of subdivided ones.
		/// Target vertices are split on each touching edge, ring edges join the new vertices, and
		/// the data needed to move the new vertices later is recorded.
		/// </summary>
		private void ConstructChamferInner(bool refine)
		{
			foreach (CharacterHolder cSc in modelDesigner.AllSelectedEditableMeshCharacters)
				for (int iComp = 0; iComp < cSc.components.Count; iComp++)
				{
					Component comp = (Component)cSc.components[iComp];

					if (comp.Disabled)
						continue;

					Component topComp = comp;
					if (topComp.Subdivided)
						topComp = (Component)topComp.baseMeshComponent;

					ChamferUnit extrusionUnit = new ChamferUnit(this, topComp);

					// record moving data
					Component.RecordEdgeSmoothingStates(extrusionUnit.component);

					ArrayList vertexBreakEdgeGroups = new ArrayList();
					ArrayList vertexBreakEdgeGroupFlags = new ArrayList();

					ArrayList selectedVertArray = new ArrayList();

					ArrayList selectedVertSymPosArray = new ArrayList();
					ArrayList selectedVertSymNegArray = new ArrayList();

					foreach (Vertex vert in topComp.ar_Vertexs)
					{
						if (vert.weight == 1 && !BaseVertex.IsHidden(vert))
						{
							if (modelDesigner.IsSymmetryFlagOn && topComp.symmetryAxis > -1)
							{
								if (BaseVertex.IsSymmetricalPositive(vert))
									selectedVertSymPosArray.Add(vert);
								else if (BaseVertex.IsSymmetricalNegative(vert))
									selectedVertSymNegArray.Add(vert);
								else
									selectedVertArray.Add(vert);
							}
							else
								selectedVertArray.Add(vert);
						}
					}

					ArrayList targetVertArray = new ArrayList();
					// With symmetry, the side holding more selected vertices wins, and ties go to
					// positive. The targets are that side plus the unsided vertices. The other
					// side's selection is cleared; chop mode also clears the unsided weights.
					if (modelDesigner.IsSymmetryFlagOn && topComp.symmetryAxis > -1)
					{
						// build the valid chamfer vert array
						if (selectedVertSymPosArray.Count >= selectedVertSymNegArray.Count)
						{
							extrusionUnit.hasSelectedPositiveVertex = true;
							extrusionUnit.hasSelectedNegativeVertex = false;

							foreach (Vertex vert in selectedVertSymPosArray)
								targetVertArray.Add(vert);

							foreach (Vertex vert in selectedVertArray)
								targetVertArray.Add(vert);
						}
						else
						{
							extrusionUnit.hasSelectedPositiveVertex = false;
							extrusionUnit.hasSelectedNegativeVertex = true;

							foreach (Vertex vert in selectedVertSymNegArray)
								targetVertArray.Add(vert);

							foreach (Vertex vert in selectedVertArray)
								targetVertArray.Add(vert);
						}

						//pre block
						if (targetVertArray.Count > 0)
						{
							if (!refine)
							{
								foreach (Vertex vert in selectedVertArray)
									Vertex.SetVertexWeight(vert, 0);
							}

							if (extrusionUnit.hasSelectedPositiveVertex)
							{
								foreach (Vertex vert in selectedVertSymNegArray)
									Vertex.SetVertexWeight(vert, 0);
							}
							else
							{
								foreach (Vertex vert in selectedVertSymPosArray)
									Vertex.SetVertexWeight(vert, 0);
							}
						}

					}
					else
					{
						foreach (Vertex vert in selectedVertArray)
							targetVertArray.Add(vert);
					}

					if (targetVertArray.Count > 0)
					{
						ArrayList oldPolyArray = new ArrayList();

						foreach (Polygon poly in topComp.ar_Polys)
							if (poly != null)
								oldPolyArray.Add(poly);

						int polyCountToAdd = 0;
						int edgeCountToAdd = 0;
						int vertCountToAdd = 0;

						// Preallocates per target vertex with n edges: n polygons, 3n edges (4n in
						// chop) and 2n vertices (4n in chop). For example, 4 edges in refine mode
						// reserve 4, 12 and 8.
						foreach (Vertex vert in targetVertArray)
						{
							BaseEdge[] edges = BaseVertex.GetEdgeArray(vert);

							polyCountToAdd += edges.Length; // new polys for each corner as well
							edgeCountToAdd += 3 * edges.Length + (refine ? 0 : edges.Length);
							vertCountToAdd += 2 * edges.Length + (refine ? 0 : 2 * edges.Length);

							if (topComp.normalsModifiedBeforeOperation)
								BaseVertex.SetSurroundingVerticesNormalModifyFlags(vert);
						}
						topComp.AllocateNewGeometryInMemory(polyCountToAdd, edgeCountToAdd, vertCountToAdd);

						ArrayList breakVerts = new ArrayList();
						ArrayList allNewVerts = new ArrayList();
						ArrayList roundCornerUnits = new ArrayList();

						Hashtable newVert_orgVert_tb = new Hashtable();

						ArrayList vertexUVMoveInfos = new ArrayList();

						ArrayList moveDirs = new ArrayList();
						ArrayList originalPositions = new ArrayList();

						ArrayList preEdgesBrk = new ArrayList();

						ArrayList weldTargetVerts = new ArrayList();
						ArrayList weldSourceVerts = new ArrayList();

						ArrayList vertsToExtrude = new ArrayList();
						ArrayList extrudeOriginalPostions = new ArrayList();
						ArrayList extrudeDirs = new ArrayList();

						// Normals are taken before any edit, indexed like targetVertArray, so
						// later topology changes cannot alter them.
						ArrayList vertAvgNormals = new ArrayList();
						foreach (Vertex vertSel in targetVertArray)
							vertAvgNormals.Add(BaseVertex.GetAverageNormal(vertSel, false));

						// Pass 0 handles vertices on the symmetry center and pass 1 all others, so
						// center vertices are split first.
						for (int pass = 0; pass < 2; pass++)
							for (int iVertSel = 0; iVertSel < targetVertArray.Count; iVertSel++)
							{
								Vertex vertSel = (Vertex)targetVertArray[iVertSel];

								if (pass == 0)
								{
									if (!topComp.ar_VertexSymmetryInfos[vertSel.vertexIndexInArray].symmetryCenter)
										continue;
								}
								else if (pass == 1)
								{
									if (topComp.ar_VertexSymmetryInfos[vertSel.vertexIndexInArray].symmetryCenter)
										continue;
								}

								Vector3 avgNorm = (Vector3)vertAvgNormals[iVertSel];

								// edges adjunct to polys
								ModelUtil.OrderVertexEgesAndPolys(vertSel, false, out ArrayList sortedGroupArray, out ArrayList sortedGroupFlagArray);

								ArrayList _vertexBreakEdgeGroups = new ArrayList();
								vertexBreakEdgeGroups.Add(_vertexBreakEdgeGroups);

								ArrayList _vertexBreakEdgeGroupFlags = new ArrayList();
								vertexBreakEdgeGroupFlags.Add(_vertexBreakEdgeGroupFlags);

								if (sortedGroupArray != null && sortedGroupArray.Count > 0)
								{
									for (int iSortedGroup = 0; iSortedGroup < sortedGroupArray.Count; iSortedGroup++)
									{
										ArrayList sortedEdges = (ArrayList)sortedGroupArray[iSortedGroup];
										ArrayList sortedPolys = (ArrayList)sortedGroupFlagArray[iSortedGroup];

										ArrayList lEdgeArray = new ArrayList();
										ArrayList remoteVerts = new ArrayList();
										ArrayList breakEdges = new ArrayList();

										_vertexBreakEdgeGroups.Add(breakEdges);

										foreach (Edge lEdge in sortedEdges)
										{
											BaseVertex vertEdgeA = BaseEdge.GetVertA(lEdge);
											BaseVertex vertEdgeB = BaseEdge.GetVertB(lEdge);

											// used as edge dir
											Vector3 edgeDirNormend = vertEdgeB.component.ar_VertexGeometryInfos[vertEdgeB.vertexIndexInArray].vPos_XXX - vertEdgeA.component.ar_VertexGeometryInfos[vertEdgeA.vertexIndexInArray].vPos_XXX;
											Vector3 originalPos = vertEdgeA.component.ar_VertexGeometryInfos[vertEdgeA.vertexIndexInArray].vPos_XXX;
											float smoothingWeight_ = 0;

											// dir points from vertSel toward the edge's other end,
											// and originalPos is vertSel's own position.
											// MoveChamferPoints later places the new vertex at
											// originalPos + dir × amount, so it slides out from
											// the original vertex.
											BaseVertex oriVert = BaseEdge.GetVertB(lEdge);
											if (BaseEdge.GetVertA(lEdge) != vertSel)
											{
												oriVert = BaseEdge.GetVertA(lEdge);
												edgeDirNormend = -edgeDirNormend;
												smoothingWeight_ = 1;
												originalPos = vertEdgeB.component.ar_VertexGeometryInfos[vertEdgeB.vertexIndexInArray].vPos_XXX;
											}

											smoothingWeight_ = 0.3f;

											// The new vertex is inserted with weight 0.3. The half
											// that still touches vertSel becomes the break edge
											// and is re-oriented so vertA is vertSel.
											// CreateSegments and EdgeInsertVertex rely on that
											// orientation.
											Util.InsertOneVertexOnAnEdge(topComp, lEdge, smoothingWeight_, false, out Vertex vNewEnd, out Edge eL, out Edge eR);
											Edge breakEdge = ((BaseEdge.GetVertA(eL) == vertSel || BaseEdge.GetVertB(eL) == vertSel) ? eL : eR);

											if (BaseEdge.GetVertA(breakEdge) != vertSel)
											{
												BaseEdge.SetVertB(breakEdge, BaseEdge.GetVertA(breakEdge));
												BaseEdge.SetVertA(breakEdge, vertSel);
											}

											breakEdges.Add(breakEdge);

											// breakVerts, moveDirs, originalPositions and, later,
											// moveLimitVertices and moveLimitLengths are parallel
											// lists. ChamferUnit.MoveChamferPoints indexes all of
											// them with the same index.
											breakVerts.Add(vNewEnd);

											newVert_orgVert_tb[vNewEnd] = vertSel;

											vertexUVMoveInfos.Add(new VertexUVMoveInfo(vNewEnd, oriVert));

											moveDirs.Add(My3DUtil.NormalizeVector3(edgeDirNormend));
											originalPositions.Add(originalPos);

											lEdgeArray.Add(vNewEnd);
											remoteVerts.Add((vertEdgeA != vertSel) ? vertEdgeA : vertEdgeB);
										}

										// Equal edge and polygon counts mean a closed fan, which
										// is joined into a full ring, last to first. An open fan
										// on a border joins only neighbours. For example, 4
										// interior edges give 4 ring edges, and 3 border edges
										// give 2.
										if (sortedEdges.Count == sortedPolys.Count)
										{
											_vertexBreakEdgeGroupFlags.Add(true);

											for (int i = 0; i < sortedEdges.Count; i++)
											{
												Vertex vert1 = (Vertex)lEdgeArray[i];
												Vertex vert2 = (Vertex)lEdgeArray[(i + 1) % sortedEdges.Count];

												Util.CreateAnEdgeBtwTwoVertices(topComp, vert1, vert2, out _);
											}
										}
										else
										{
											_vertexBreakEdgeGroupFlags.Add(false);

											for (int i = 0; i < sortedEdges.Count - 1; i++)
											{
												Vertex vert1 = (Vertex)lEdgeArray[i];
												Vertex vert2 = (Vertex)lEdgeArray[i + 1];

												Util.CreateAnEdgeBtwTwoVertices(topComp, vert1, vert2, out Edge cornerEdge);

												// A rounded corner is built only in chop mode, with
												// one open group of two edges and a panel count
												// above 1. The two edges must not be parallel within
												// 1°, and the first must be a border edge.
												if (refine == false
													&& sortedGroupArray.Count == 1
													&& sortedEdges.Count == 2
													&& modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.Segment > 1)
												{
													Vertex oriVert1 = (Vertex)remoteVerts[i];
													Vertex oriVert2 = (Vertex)remoteVerts[i + 1];

													Vector3 unitDir1 = My3DUtil.NormalizeVector3(topComp.ar_VertexGeometryInfos[oriVert1.vertexIndexInArray].vPos_XXX - topComp.ar_VertexGeometryInfos[vertSel.vertexIndexInArray].vPos_XXX);
													Vector3 unitDir2 = My3DUtil.NormalizeVector3(topComp.ar_VertexGeometryInfos[oriVert2.vertexIndexInArray].vPos_XXX - topComp.ar_VertexGeometryInfos[vertSel.vertexIndexInArray].vPos_XXX);

													if (unitDir1 != Vector3.Zero && unitDir2 != Vector3.Zero &&
														System.Math.Abs(Vector3.Dot(unitDir1, unitDir2)) < (float)System.Math.Cos(Geometry.DegreeToRadian(1.0f))) // very deviation
													{
														Edge edgeConnected = (Edge)sortedEdges[0];

														// avoid the overlapping on crease
														if (BaseEdge.GetPolyA(edgeConnected) == null || BaseEdge.GetPolyB(edgeConnected) == null)
														{
															ArrayList posArray = new ArrayList();
															// Inserts count − 1 vertices at even fractions. For
															// example, count 4 gives 0.25, 0.5 and 0.75. The
															// ends are then added so RoundCornerUnit gets the
															// full chain.
															int subDivisionSegs = modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.Segment - 1;
															for (int iSeg = 0; iSeg < subDivisionSegs; iSeg++)
																posArray.Add((iSeg + 1) * (1f / (subDivisionSegs + 1)));

															Util.InsertVerticesOnAnEdge(topComp, cornerEdge, posArray, false, out ArrayList newVertArray, out ArrayList createdEdgeArray);

															foreach (Vertex v in newVertArray)
																allNewVerts.Add(v);

															newVertArray.Insert(0, vert1);
															newVertArray.Add(vert2);

															ChamferUnit.RoundCornerUnit roundCornerUnit = new ChamferUnit.RoundCornerUnit(extrusionUnit, topComp.ar_VertexGeometryInfos[vertSel.vertexIndexInArray].vPos_XXX, unitDir1, unitDir2, newVertArray);

															roundCornerUnits.Add(roundCornerUnit);
														}
													}
												}
											}
										}
									}

									BaseEdge[] vertSelEdgeArray = BaseVertex.GetEdgeArray(vertSel);
									foreach (Edge ae in vertSelEdgeArray)
									{
										preEdgesBrk.Add(ae);
									}

									// Refine keeps vertSel and extrudes it along its average
									// normal. Chop records it to be welded into the far end of its
									// first edge.
									if (refine)
									{
										vertsToExtrude.Add(vertSel);
										extrudeOriginalPostions.Add(vertSel.component.ar_VertexGeometryInfos[vertSel.vertexIndexInArray].vPos_XXX);

										extrudeDirs.Add(avgNorm);
									}
									else
									{
										BaseEdge ed = vertSelEdgeArray[0];
										BaseVertex edVertA = BaseEdge.GetVertA(ed);
										BaseVertex edVertB = BaseEdge.GetVertB(ed);

										weldTargetVerts.Add((edVertA != vertSel) ? edVertA : edVertB);
										weldSourceVerts.Add(vertSel);
									}
								}
							}

						// update the ends of the faces
						ArrayList moveLimitVertices = new ArrayList();
						ArrayList moveLimitLengths = new ArrayList();

						// Each break vertex is limited by a vertex it must not pass. This is the
						// first connected vertex that is neither the original nor split from the
						// same original. The length is measured between the originals and halved
						// when both ends move. Example: two selected vertices 1 apart give a limit
						// of 0.5 each.
						foreach (Vertex vert in breakVerts)
						{
							Vertex vertOri = (Vertex)newVert_orgVert_tb[vert];

							allNewVerts.Add(vert);

							// one end is the original
							// the other end is sorted by polys on this end
							BaseVertex remoteVert = null;
							float remoteVotSegLen = 0;

							foreach (BaseEdge bedge in BaseVertex.GetEdgeArray(vert))
							{
								Edge edge = (Edge)bedge;

								BaseVertex vertA = BaseEdge.GetVertA(edge);
								BaseVertex vertB = BaseEdge.GetVertB(edge);

								BaseVertex vertRemote = (vertA != vert) ? vertA : vertB;

								if (vertRemote != vertOri && newVert_orgVert_tb[vertRemote] != vertOri)
								{
									remoteVert = vertRemote;

									BaseVertex remoteVertForSeg = vertRemote;
									if (newVert_orgVert_tb[vertRemote] != null)
										remoteVertForSeg = (Vertex)newVert_orgVert_tb[vertRemote];

									remoteVotSegLen = (topComp.ar_VertexGeometryInfos[vertOri.vertexIndexInArray].vPos_XXX - topComp.ar_VertexGeometryInfos[remoteVertForSeg.vertexIndexInArray].vPos_XXX).Length();

									if (!breakVerts.Contains(vertRemote))
										break;

									remoteVotSegLen *= .5f;
									break;
								}
							}

							// When no such edge exists the limit vertex is null and the length 0.
							// MoveChamferPoints skips limiting when the limit vertex is null.
							moveLimitVertices.Add(remoteVert);

							moveLimitLengths.Add(remoteVotSegLen);
						}

						extrusionUnit.vertices = breakVerts;
						extrusionUnit.allNewVertices = allNewVerts;
						extrusionUnit.roundCornerUnits = roundCornerUnits;
						extrusionUnit.moveLimitVertices = moveLimitVertices;
						extrusionUnit.moveLimitLengths = moveLimitLengths;

						extrusionUnit.moveLimitReachedFlags = new bool[moveLimitVertices.Count];

						// Chop mode deselects all edges, weights the endpoints of the original
						// edges, welds each original vertex into its target (keeping the target's
						// symmetryCenter flag), then selects the surviving original edges and
						// removes them.
						if (!refine)
						{
							foreach (Edge e in topComp.ar_Edges)
								if (e != null)
									e.selected = false;

							foreach (Edge lEdge in preEdgesBrk)
							{
								Vertex.SetVertexWeight((Vertex)BaseEdge.GetVertA(lEdge), 1);
								Vertex.SetVertexWeight((Vertex)BaseEdge.GetVertB(lEdge), 1);
							}

							for (int iVert = 0; iVert < weldTargetVerts.Count; iVert++)
							{
								Vertex vert1 = (Vertex)weldTargetVerts[iVert];
								Vertex vert2 = (Vertex)weldSourceVerts[iVert];

								if (BaseVertex.ContainedInComponent(vert1) && BaseVertex.ContainedInComponent(vert2))
								{
									bool isSymmetricSelectedNorm = topComp.ar_VertexSymmetryInfos[vert1.vertexIndexInArray].symmetryCenter;
									ModelUtil.Weld2Vertices(vert2, vert1, true, false, false, false, false, null);
									topComp.ar_VertexSymmetryInfos[vert1.vertexIndexInArray].symmetryCenter = isSymmetricSelectedNorm;
								}
							}
							{
								ArrayList preDelete = new ArrayList();

								foreach (Edge lEdge in preEdgesBrk)
									if (BaseEdge.ContainedInComponent(lEdge))
										preDelete.Add(lEdge);

								foreach (Edge lEdge in preDelete)
									lEdge.selected = true;

								Util.RemoveEdges(topComp, true, true, false);
							}
						}

						// New polygons are those not in oldPolyArray. They are found by setting
						// generalFlag on every polygon and clearing it on the old ones, and are
						// then optimised into triangle faces.
						foreach (Polygon poly in topComp.ar_Polys)
							if (poly != null)
								poly.generalFlag = true;

						foreach (Polygon polyOld in oldPolyArray)
							polyOld.generalFlag = false;

						foreach (Polygon poly in topComp.ar_Polys)
							if (poly != null && poly.generalFlag)
							{
								extrusionUnit.polysToOptimize.Add(poly);

								Util.OptimizePolyTriangleFace(poly);
							}

						// Symmetry is rebuilt here only for a single segment. With more segments,
						// CreateSegments rebuilds it after inserting vertices.
						if (Segment == 1) // not multi-subbranch case
							if (modelDesigner.IsSymmetryFlagOn && extrusionUnit.component.symmetryAxis > -1)
							{
								Util.RebuildSymmetrySide(extrusionUnit.component, extrusionUnit.hasSelectedPositiveVertex);

								extrusionUnit.RemoveDeletedVerticesInUpdateVertices();

								// vertexUVMoveInfos add sym info
								foreach (VertexUVMoveInfo vertexUVMoveInfo in vertexUVMoveInfos)
									vertexUVMoveInfo.AddSymmetryInfo(extrusionUnit.hasSelectedPositiveVertex ? 1 : -1);

								// update move limit vertices
								extrusionUnit.UpdateMoveLimitVerticesOnSymmitrized();
							}

						chamfered = true;

						// remove any unused data, including polygons
						topComp.TidyUpSubobjectArrays();

						// must reset selection state
						topComp.selected = false;

						// not convenient for user workflow
						if (!modelDesigner.IsSymmetryFlagOn)
							BaseComponent.ClearSymmetryInfo(topComp);

						extrusionUnit.vertexUVMoveInfos = vertexUVMoveInfos;

						extrusionUnit.vertexBreakEdgeGroups = vertexBreakEdgeGroups;

						extrusionUnit.vertexBreakEdgeGroupFlags = vertexBreakEdgeGroupFlags;

						extrusionUnit.moveDirs = moveDirs;
						extrusionUnit.originalPositions = originalPositions;

						extrusionUnit.vertsToExtrude = vertsToExtrude;
						extrusionUnit.extrudeOriginalPositions = extrudeOriginalPostions;
						extrusionUnit.extrudeDirs = extrudeDirs;

						// prepare updateVertices
						foreach (Vertex vert in extrusionUnit.allNewVertices)
							vert.generalFlag = false;

						foreach (Vertex vert in extrusionUnit.vertsToExtrude)
							vert.generalFlag = false;

						foreach (Vertex vert in topComp.ar_Vertexs)
							if (vert != null)
								vert.generalFlag = true;

						foreach (Vertex vert in extrusionUnit.allNewVertices)
							if (vert.generalFlag)
							{
								// Mirror vertices on the selected side are added too, so both
								// halves are refreshed after each move.
								extrusionUnit.updateVertices.Add(vert);

								if (modelDesigner.IsSymmetryFlagOn && extrusionUnit.component.symmetryAxis > -1)
								{
									if ((BaseVertex.IsSymmetricalPositive(vert) && extrusionUnit.hasSelectedPositiveVertex) || (BaseVertex.IsSymmetricalNegative(vert) && extrusionUnit.hasSelectedNegativeVertex))
									{
										BaseVertex symVert = BaseVertex.GetSymmetricalVertex(vert);
										if (symVert != null)
											extrusionUnit.updateVertices.Add(symVert);
									}
								}
							}

						foreach (Vertex vert in extrusionUnit.vertsToExtrude)
							if (vert.generalFlag)
							{
								extrusionUnit.updateVertices.Add(vert);

								if (modelDesigner.IsSymmetryFlagOn && extrusionUnit.component.symmetryAxis > -1)
								{
									if ((BaseVertex.IsSymmetricalPositive(vert) && extrusionUnit.hasSelectedPositiveVertex) || (BaseVertex.IsSymmetricalNegative(vert) && extrusionUnit.hasSelectedNegativeVertex))
									{
										BaseVertex symVert = BaseVertex.GetSymmetricalVertex(vert);
										if (symVert != null)
											extrusionUnit.updateVertices.Add(symVert);
									}
								}
							}

						chamferUnits.Add(extrusionUnit);

						if (!refine)
						{
							foreach (Vertex v in topComp.ar_Vertexs)
								if (v != null)
									Vertex.SetVertexWeight(v, 0);
						}
					}
				}
		}

		/// <summary>
		/// Fine mode scales the raw pixels. With stepping enforced, the distance is rescaled so
		/// that one SteppingPixelInterval of motion equals one step value. The increment is then
		/// quantised by ComputeIncreaseValue_Move and added to the running total.
		/// </summary>
		private void MoveChamferPointsFromCueInfo(float cursorMove)
		{
			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
				if (modelDesigner.IsSmallTransformIncreament)
					cursorMove *= AbstractGraphicWindow.fineTransformNavigateSpeed;

				float dist = ComputeExtrudeAmountFromMouseMove(cursorMove);

				if (modelDesigner.EnsureSteppingHappeningInExtrusion)
				{
					float steps = graphicWindow.MoveSteppingValueSet;
					if (steps != 0)
					{
						float diff = ComputeExtrudeAmountFromMouseMove(modelDesigner.graphicWindow.SteppingPixelInterval);
						float units = steps / diff;

						if (!float.IsInfinity(units) && !float.IsNaN(units))
							dist *= units;
					}
				}

				dist = My3DUtil.ComputeIncreaseValue_Move(dist, steppingEnabled ? stepValue : 0,
					ref accumulatedMove, ref performedMove, ref lastScaleReading);

				TotalExtrudeAmount = TotalExtrudeAmount + dist;
				MoveChamferPoints(TotalExtrudeAmount);

				AbstractGraphicWindow.strTransformationValueDisplay = My3DUtil.ConvertFloatValueToUnitString(TotalExtrudeAmount);

				if (updateAllViews)
					graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// In perspective, depth along the view times tan 22.5° gives z, the half-height of a 45°
		/// frustum at that depth. Example: depth 10 gives z ≈ 4.14, and 100 px on an 800 px back
		/// buffer gives ≈ 1.04 units. Orthographic views use 2/M22 as view height. The result is
		/// divided by the 2D zoom.
		/// </summary>
		protected float ComputeExtrudeAmountFromMouseMove(float cursorMove)
		{
			AbstractGraphicWindow.PresentTarget target = graphicWindow.selectedPresentTarget;

			_ = target.vEyePt;
			Vector3 dirEye2Aim = target.vEyeLookAtPt - target.vEyePt;
			dirEye2Aim.Normalize();

			Vector3 eyeToPt = selectionCenter - target.vEyePt;

			// When the selection center lies outside the clipping planes, the look-at distance is
			// used as depth instead.
			if (target.cursorClerk.IsWorldPointBetweenClippingPlane(selectionCenter) == false)
				eyeToPt = target.vEyeLookAtPt - target.vEyePt;

			float z = System.Math.Abs(Vector3.Dot(dirEye2Aim, eyeToPt)) * (float)System.Math.Tan(Geometry.DegreeToRadian(22.5f));

			// The lower bound multiplies the radius by 0, so it is 0. The upper bound caps z at
			// 1000 object radii.
			z = System.Math.Max(0 * ((BasicVisibleObject)modelDesigner.characterCurrent.CharacterObject).ObjectRadius, z);

			z = System.Math.Min(1000 * ((BasicVisibleObject)modelDesigner.characterCurrent.CharacterObject).ObjectRadius, z);

			float dist = 2 * z * cursorMove / graphicWindow.selectedPresentTarget.backBufferHeight;

			if (graphicWindow.selectedPresentTarget.orthographicView)
				dist = 2.0f / graphicWindow.selectedPresentTarget.matProjOriginal.M22 * cursorMove / graphicWindow.selectedPresentTarget.backBufferHeight;

			dist /= graphicWindow.SelectedPresentTarget.Get2DZoomScale();

			return dist;
		}

		/// <summary>
		/// Mouse drags are only queued here and applied on the next Update, so several moves
		/// between frames are not each rebuilding geometry; further moves before that Update are
		/// added to the queued one.
		/// </summary>
		private void MoveChamferPoints(int cursorMove)
		{
			if (moveChamferPointsCueInfo != null)
				moveChamferPointsCueInfo.AddAmount(cursorMove);
			else
				moveChamferPointsCueInfo = new MoveChamferPointsCueInfo(this, cursorMove);
		}

		/// <summary>
		/// The float overload moves every unit at once, while the int overload only queues pixels
		/// for Update.
		/// </summary>
		private void MoveChamferPoints(float amount)
		{
			if (chamferUnits != null && chamferUnits.Count > 0)
				foreach (object extrudeUnit in chamferUnits)
					((ChamferUnit)extrudeUnit).MoveChamferPoints(amount);
		}

		/// <summary>
		/// Each unit's FinalUpdate welds vertices that reached their limit before the mesh and
		/// smoothing are refreshed. Profile data is computed once for each distinct character
		/// holder.
		/// </summary>
		private void UpdateChamferedComponents()
		{
			Cursor cursorTemp = graphicWindow.mainForm.Cursor;
			graphicWindow.mainForm.Cursor = Cursors.WaitCursor;

			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && chamfered)
			{
				foreach (ChamferUnit chamferUnit in chamferUnits)
				{
					chamferUnit.FinalUpdate();
					chamferUnit.component.UpdateMesh();
					chamferUnit.component.SynclonizeSelectionByVertices();
					chamferUnit.component.selected = false;
					BaseComponent.ApplyVertexSmoothGroupInfoRecord(chamferUnit.component, modelDesigner.IsSymmetryFlagOn);
				}

				ArrayList characterHolders = new ArrayList();
				foreach (ChamferUnit chamferUnit in chamferUnits)
				{
					if (!characterHolders.Contains(chamferUnit.component.characterHolder))
						characterHolders.Add(chamferUnit.component.characterHolder);
				}

				foreach (CharacterHolder characterHolder in characterHolders)
					characterHolder.ComputeProfileData();
			}

			ClearInnerInfo();
			modelDesigner.changeFlags.selectionChanged = true;
			graphicWindow.UpdateAllViews();

			graphicWindow.mainForm.Cursor = cursorTemp;
		}

		/// <summary>
		/// Nothing happens while the preview is open. Without a selection, an eligible highlight or
		/// a built chamfer, the method returns before the base handler. A left release commits
		/// through FinishOperation(true).
		/// </summary>
		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				refPositiveShoulderExtrusion = null;

			if (extrudPreviewForm != null)
				return;

			if (!hasSelection)
			{
				if (!isInChanneledOperationMode || modelDesigner.streamLineEngine.HighlightedVertex == null)
				{
					if (!chamferConstructed)
						return;
				}
			}

			if (e.Button == MouseButtons.Left)
			{
				AbstractGraphicWindow.strTransformationValueDisplay = null;
				AbstractGraphicWindow.ptTransformationOrigin = null;

				FinishOperation(true);
			}

			base.OnMouseUp(sender, e);
		}

		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				refPositiveShoulderExtrusion = null;

			if (!hasSelection)
			{
				if (!isInChanneledOperationMode || modelDesigner.streamLineEngine.HighlightedVertex == null)
				{
					if (!chamferConstructed)
						return;
				}
			}

			if (e.Button == MouseButtons.Left)
			{
				// With the preview open, a drag continues from the panel amount. The field is
				// written directly so the panel is not rewritten.
				if (extrudPreviewForm != null)
					totalExtrudeAmount = (float)modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.nudPtxPairExtrude.Value;

				mouseLeftBtnDownPt = new Vector2(e.X, e.Y);

				xSave = e.X;
				ySave = e.Y;
			}

			base.OnMouseDown(sender, e);
		}

		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (segmentKeyCommanding)
				return;

			if (!hasSelection)
			{
				if (!isInChanneledOperationMode || modelDesigner.streamLineEngine.HighlightedVertex == null)
				{
					if (!chamferConstructed)
						return;
				}
			}

			if ((e.Button & MouseButtons.Left) == MouseButtons.Left && mouseLeftBtnDown)
			{
				int moveX = e.X - xSave;
				int moveY = e.Y - ySave;

				xSave = e.X;
				ySave = e.Y;

				// Screen Y grows downward, so moving up gives a positive amount. Left-right mode
				// uses −moveX. Each invert setting flips the sign, and a false shoulder flag flips
				// it again.
				int cursorMove = -moveY;
				if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
					cursorMove = -cursorMove;

				if (AnimationDesignGraphicWindow.cursorLeftRightTransforming || AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
				{
					cursorMove = -moveX;
					if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
						cursorMove = -cursorMove;
				}

				if (extrudPreviewForm == null && refPositiveShoulderExtrusion != null)
					cursorMove = refPositiveShoulderExtrusion.b ? cursorMove : -cursorMove;

				if (System.Math.Abs(cursorMove) > 0)
				{
					// The first move resets the total and step accumulators. Construction waits
					// until the cursor is more than MinMouseMoveExtrusionThreshold pixels from the
					// press point, so a click does not chamfer.
					if (!chamferConstructed && extrudPreviewForm == null)
					{
						TotalExtrudeAmount = 0;

						accumulatedMove = 0;
						performedMove = 0;
						lastScaleReading = 0;

						AbstractGraphicWindow.ptTransformationOrigin = new ReferencePoint(e.X, e.Y);

						if (System.Math.Abs(mouseLeftBtnDownPt.X - e.X) > ModelDesigner.MinMouseMoveExtrusionThreshold
							|| System.Math.Abs(mouseLeftBtnDownPt.Y - e.Y) > ModelDesigner.MinMouseMoveExtrusionThreshold)
						{
							constructingExtrusion = true;

							ConstructChamfer(refine);

							if (chamferConstructed && Segment > 1)
								SubdivideExtrusion(Segment);

							constructingExtrusion = false;
						}
					}

					if (chamferConstructed)
						MoveChamferPoints(cursorMove);
				}
			}

			base.OnMouseMove(sender, e);
		}

		/// <summary>
		/// Only in refine mode with built units does the wheel queue a one-step segment change for
		/// Update.
		/// </summary>
		public override void OnMouseWheel(object sender, MouseEventArgs e)
		{
			if (chamferConstructed && chamferUnits != null && chamferUnits.Count > 0 && refine)
			{
				if (e.Delta > 0)
					incSegInWait = 1;
				else
					incSegInWait = -1;
			}

			base.OnMouseWheel(sender, e);
		}

		public override void OffsetMousePoint(System.Drawing.Point ptOld, System.Drawing.Point ptNew, int difX, int difY)
		{
			xSave += difX;
			ySave += difY;

			base.OffsetMousePoint(ptOld, ptNew, difX, difY);
		}

		/// <summary>
		/// Holds the pixel total queued between updates. Apply does nothing when the operation has
		/// no units left.
		/// </summary>
		private class MoveChamferPointsCueInfo
		{
			private VertexChamferOp operation;
			private int cursorMove;

			public MoveChamferPointsCueInfo(VertexChamferOp operation, int cursorMove)
			{
				this.operation = operation;
				this.cursorMove = cursorMove;
			}

			public void Apply()
			{
				if (operation.chamferUnits != null && operation.chamferUnits.Count > 0)
					operation.MoveChamferPointsFromCueInfo(cursorMove);
			}

			public void AddAmount(int cursorMove)
			{
				this.cursorMove += cursorMove;
			}
		}

		#region
		/// <summary>
		/// Per-component chamfer state. vertices, moveDirs, originalPositions, moveLimitVertices,
		/// moveLimitLengths and moveLimitReachedFlags share one index. vertsToExtrude,
		/// extrudeOriginalPositions and extrudeDirs share another.
		/// </summary>
		private class ChamferUnit
		{
			private VertexChamferOp operation;

			public Component component;
			public ArrayList vertices;
			public ArrayList allNewVertices;
			public ArrayList moveLimitVertices;
			public ArrayList moveLimitLengths;
			public bool[] moveLimitReachedFlags;
			public ArrayList updateVertices = new ArrayList();
			public ArrayList vertexUVMoveInfos;
			public ArrayList vertexBreakEdgeGroups;
			public ArrayList vertexBreakEdgeGroupFlags;

			public ArrayList moveDirs;
			public ArrayList originalPositions;

			public ArrayList vertsToExtrude;
			public ArrayList extrudeOriginalPositions;
			public ArrayList extrudeDirs;

			public bool hasSelectedNegativeVertex;
			public bool hasSelectedPositiveVertex;
			public ArrayList polysToOptimize = new ArrayList();

			private bool smoothingSorted = false;
			private bool subdivided = false;

			private ArrayList edgeInsertVerts = new ArrayList();
			private bool edgeInsertVertsAddedToUpdateVerts = false;

			private ArrayList vertexUVInsertInfoHolders = new ArrayList();

			public ArrayList roundCornerUnits;

			public ChamferUnit(VertexChamferOp operation, Component component)
			{
				this.operation = operation;

				this.component = component;
			}

			/// <summary>
			/// Mirrors a vertex only when symmetry is on and the vertex has symmetry data, and only
			/// when it is on the center or on the selected side.
			/// </summary>
			private void MoveSymmetryVertex(Vertex vert)
			{
				if (!BaseVertex.ContainedInComponent(vert))
					return;

				if (operation.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1
					&& vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryNone == false)
				{
					if (vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter
						|| (hasSelectedPositiveVertex && vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive)
						|| (hasSelectedNegativeVertex && vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive == false))
					{
						Util.UpdateSymmetricalVertexPosition(vert, vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
					}
				}
			}

			/// <summary>
			/// Without symmetry every vertex projects. With symmetry, only unsided, center or
			/// selected-side vertices project, and their mirrors follow through
			/// UpdateSymmetricalVertexPosition.
			/// </summary>
			private bool IsRetopoProjectable(Vertex vert, bool maintainSymmetry)
			{
				return !maintainSymmetry || vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryNone
					|| vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter
					|| ((!hasSelectedPositiveVertex || vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive)
						&& (!hasSelectedNegativeVertex || vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive == false));
			}

			/// <summary>
			/// Places each break vertex at its original position plus dir × min(amount, limit); the
			/// limit is halved when the limit vertex is the vertex's own mirror. Example: limit 0.5
			/// and amount 0.8 give 0.5 and set the reached flag. Refine vertices move amount ×
			/// extrudeScale along their normal.
			/// </summary>
			public void MoveChamferPoints(float amount)
			{
				// Only the magnitude moves edge vertices, whereas the extrusion direction comes
				// from ExtrudeScale's sign together with Reversed.
				amount = System.Math.Abs(amount);

				Hashtable vertex_moveAmount_tb = new Hashtable();

				for (int iVert = 0; iVert < vertices.Count; iVert++)
				{
					bool limitReached = false;

					Vertex vert = (Vertex)vertices[iVert];
					Vertex movePreLimitVert = (Vertex)moveLimitVertices[iVert];
					float moveLimitLength = (float)moveLimitLengths[iVert];

					if (BaseVertex.ContainedInComponent(vert))
					{
						Vector3 dir = (Vector3)moveDirs[iVert];
						Vector3 orgPos = (Vector3)originalPositions[iVert];

						float thisAmount = amount;

						// reject limit
						if (movePreLimitVert != null)
						{
							if (operation.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1
								&& BaseVertex.GetSymmetricalVertex(vert) == movePreLimitVert)
								moveLimitLength *= .5f;

							if (thisAmount > moveLimitLength)
							{
								limitReached = true;
								thisAmount = moveLimitLength;
							}
						}

						moveLimitReachedFlags[iVert] = limitReached;

						vertex_moveAmount_tb[vert] = thisAmount;

						vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = orgPos + dir * thisAmount;

						MoveSymmetryVertex(vert);
					}
				}

				foreach (object roundCornerUnit in roundCornerUnits)
					((RoundCornerUnit)roundCornerUnit).Update(vertex_moveAmount_tb);

				float extrudeScale = operation.ExtrudeScale;

				if (!operation.isInChanneledOperationMode)
					if (operation.Reversed)
						extrudeScale = -extrudeScale;

				for (int iVert = 0; iVert < vertsToExtrude.Count; iVert++)
				{
					Vertex vert = (Vertex)vertsToExtrude[iVert];

					if (BaseVertex.ContainedInComponent(vert))
					{
						Vector3 dir = (Vector3)extrudeDirs[iVert];
						Vector3 orgPos = (Vector3)extrudeOriginalPositions[iVert];

						vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = orgPos + extrudeScale * dir * amount;

						MoveSymmetryVertex(vert);
					}
				}

				foreach (EdgeInsertVertex vert in edgeInsertVerts)
				{
					if (vert.deleted)
						continue;

					vert.UpdatePos(operation);

					MoveSymmetryVertex((Vertex)vert.vert);
				}

				// With a retopology reference, all projection data is read before any vertex
				// moves. This keeps every ray based on unmoved positions. Moved vertices are then
				// mapped back through the inverse frame transform.
				if (component.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
				{
					bool maintainSymmetry = component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1;

					if (updateVertices != null && updateVertices.Count > 0)
					{
						component.UpdateNormals(updateVertices, false);

						ArrayList pos = new ArrayList();
						ArrayList nor = new ArrayList();

						for (int iVert = 0; iVert < updateVertices.Count; iVert++)
						{
							Vertex vert = (Vertex)updateVertices[iVert];

							Vector3 vPos = Vector3.Zero, vNor = Vector3.Zero;

							if (BaseVertex.ContainedInComponent(vert))
								BaseVertex.GetRetopProjectInfo(vert, out vPos, out vNor);

							pos.Add(vPos);
							nor.Add(vNor);
						}

						for (int iVert = 0; iVert < updateVertices.Count; iVert++)
						{
							Vertex vert = (Vertex)updateVertices[iVert];

							Vector3 vPos = (Vector3)pos[iVert];
							Vector3 vNor = (Vector3)nor[iVert];

							if (BaseVertex.ContainedInComponent(vert))
							{
								if (IsRetopoProjectable(vert, maintainSymmetry))
								{
									component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(vPos, vNor, out Polygon poly, out Vector3 ptIntersect);

									if (poly != null)
									{
										vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(ptIntersect, Matrix.Invert(component.frame.CombinedTransformationMatrix));

										if (component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
										{
											Util.UpdateSymmetricalVertexPosition(vert, vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
										}

									}

								}
							}
						}

						// Edge-insert vertices are re-interpolated from the projected ends, then
						// projected themselves in the same two-phase way.
						foreach (EdgeInsertVertex vert in edgeInsertVerts)
						{
							if (vert.deleted)
								continue;

							vert.UpdatePos(operation);

							MoveSymmetryVertex((Vertex)vert.vert);
						}

						//get projection information before updating
						{
							ArrayList eVerts = new ArrayList();

							foreach (EdgeInsertVertex vert in edgeInsertVerts)
							{
								if (vert.deleted)
									continue;

								Vertex evert = (Vertex)vert.vert;

								if (BaseVertex.ContainedInComponent(evert))
								{
									if (IsRetopoProjectable(evert, maintainSymmetry))
									{
										eVerts.Add(evert);
									}
								}
							}

							component.UpdateNormals(eVerts, false);

							pos = new ArrayList();
							nor = new ArrayList();

							for (int iVert = 0; iVert < edgeInsertVerts.Count; iVert++)
							{
								EdgeInsertVertex elwm = (EdgeInsertVertex)edgeInsertVerts[iVert];
								Vertex vert = (Vertex)elwm.vert;

								Vector3 vPos = Vector3.Zero, vNor = Vector3.Zero;

								if (!elwm.deleted && BaseVertex.ContainedInComponent(vert))
									BaseVertex.GetRetopProjectInfo(vert, out vPos, out vNor);

								pos.Add(vPos);
								nor.Add(vNor);
							}

							for (int iVert = 0; iVert < edgeInsertVerts.Count; iVert++)
							{
								EdgeInsertVertex _elwm = (EdgeInsertVertex)edgeInsertVerts[iVert];
								Vertex vert = (Vertex)_elwm.vert;

								Vector3 vPos = (Vector3)pos[iVert];
								Vector3 vNor = (Vector3)nor[iVert];

								if (!_elwm.deleted && BaseVertex.ContainedInComponent(vert))
								{
									if (IsRetopoProjectable(vert, maintainSymmetry))
									{
										component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(vPos, vNor, out Polygon poly, out Vector3 ptIntersect);

										if (poly != null)
										{
											vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(ptIntersect, Matrix.Invert(component.frame.CombinedTransformationMatrix));

											if (component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
											{
												Util.UpdateSymmetricalVertexPosition(vert, vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
											}
										}
									}
								}
							}
						}
					}
				}

				// Update2 performs the one-time smoothing and segment work before UVs are applied
				// and the mesh is refreshed.
				Update2();

				foreach (object vertexUVMoveInfo in vertexUVMoveInfos)
					((VertexUVMoveInfo)vertexUVMoveInfo).Apply(amount);

				foreach (object holder in vertexUVInsertInfoHolders)
				{
					((VertexUVInsertInfoHolder)holder).Apply();
				}

				Update();

			}

			/// <summary>
			/// After segments exist, the still-present edge-insert vertices not already listed,
			/// plus their mirrors, are added to updateVertices once.
			/// </summary>
			private void Update2()
			{
				if (subdivided)
				{
					if (edgeInsertVertsAddedToUpdateVerts == false)
					{
						edgeInsertVertsAddedToUpdateVerts = true;

						foreach (Vertex vert in component.ar_Vertexs)
							if (vert != null)
								vert.generalFlag = false;

						foreach (EdgeInsertVertex ev in edgeInsertVerts)
							if (ev.deleted == false)
								ev.vert.generalFlag = true;

						foreach (Vertex vert in updateVertices)
							vert.generalFlag = false;

						foreach (Vertex vert in component.ar_Vertexs)
							if (vert != null && vert.generalFlag)
							{
								vert.generalFlag = false;
								updateVertices.Add(vert);

								if (operation.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
								{
									BaseVertex symVert = BaseVertex.GetSymmetricalVertex(vert);
									if (symVert != null)
									{
										if (updateVertices.Contains(symVert) == false)
											updateVertices.Add(symVert);
									}
								}
							}
					}
				}

				SetSmoothingGroup(operation.Segment);
				CreateSegments(operation.Segment);
			}

			/// <summary>
			/// The subdivision path is used when a subdivision component exists and there are
			/// vertices to update. Otherwise the mesh is deformed and UVs are preserved afterwards.
			/// </summary>
			private void Update()
			{
				if (!component.meshNotUpdated)
				{
					if (component.subdivisionComponent != null && updateVertices != null && updateVertices.Count > 0)
						Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(component, updateVertices, component.modelDesigner.IsSymmetryFlagOn);
					else
					{
						component.UpdateAfterDeforming(updateVertices);

						// because other mesh operations are involved. We have to UV preserve operations after symmetry operations are done.
						component.UpdateMeshUVMappingsOnOperationUVPreserve();
					}
				}
			}

			/// <summary>
			/// Runs once per unit and inserts geometry only for a count above 1. Each surviving
			/// break edge gets count − 1 vertices at k/count; for example, count 3 gives 1/3 and
			/// 2/3. Same-index vertices on two break edges that share a polygon are joined, forming
			/// strips.
			/// </summary>
			public bool CreateSegments(int extrusionDivision)
			{
				if (!subdivided)
				{
					subdivided = true;

					if (extrusionDivision > 1 && vertexBreakEdgeGroups != null)
					{
						ArrayList allNewVerts = new ArrayList();

						int polyCountToAdd = 0;
						int edgeCountToAdd = 0;
						int vertCountToAdd = 0;

						for (int iGroup = 0; iGroup < vertexBreakEdgeGroups.Count; iGroup++)
						{
							ArrayList group = (ArrayList)vertexBreakEdgeGroups[iGroup];

							for (int iCorner = 0; iCorner < group.Count; iCorner++)
							{
								ArrayList corner = (ArrayList)group[iCorner];

								Util.ComputeNewGeometryForEdgeBridging(extrusionDivision, corner.Count, out int polyCountToAdd_, out int edgeCountToAdd_, out int vertCountToAdd_);
								polyCountToAdd += polyCountToAdd_;
								edgeCountToAdd += edgeCountToAdd_;
								vertCountToAdd += vertCountToAdd_;
							}
						}

						// Twice the counted geometry is reserved.
						component.AllocateNewGeometryInMemory(2 * polyCountToAdd, 2 * edgeCountToAdd, 2 * vertCountToAdd);

						// base edge groups based on the polygon instance order
						for (int iGroup = 0; iGroup < vertexBreakEdgeGroups.Count; iGroup++)
						{
							ArrayList group = (ArrayList)vertexBreakEdgeGroups[iGroup];

							for (int iCorner = 0; iCorner < group.Count; iCorner++)
							{
								ArrayList corner = (ArrayList)group[iCorner];

								ArrayList oldCorner = new ArrayList(corner);
								corner = new ArrayList();
								foreach (Edge compEdge in oldCorner)
								{
									if (BaseEdge.ContainedInComponent(compEdge))
										corner.Add(compEdge);
								}

								if (corner.Count < 1)
									continue;

								oldCorner = corner;
								ArrayList edgeVertsInsertInfos = new ArrayList();

								foreach (Edge edge in oldCorner)
								{
									ArrayList posArray = new ArrayList();
									for (int iBreak = 0; iBreak < extrusionDivision - 1; iBreak++)
										posArray.Add((float)(iBreak + 1) / extrusionDivision);

									Util.InsertVerticesOnAnEdge(component, edge, posArray, false, out ArrayList newVertArray, out ArrayList createdEdgeArray);

									for (int iVert = 0; iVert < newVertArray.Count; iVert++)
									{
										allNewVerts.Add(newVertArray[iVert]);
										// The stored fraction equals the insert fraction. Because
										// vertA is the original vertex, UpdatePos keeps these
										// vertices evenly spaced as the break vertex slides.
										edgeInsertVerts.Add(new EdgeInsertVertex((Vertex)newVertArray[iVert],
											((float)(iVert + 1) / (newVertArray.Count + 1)), BaseEdge.GetVertA(edge), BaseEdge.GetVertB(edge)));
									}

									edgeVertsInsertInfos.Add(newVertArray);
								}

								// create edge strips
								for (int iOldCorner = 0; iOldCorner < oldCorner.Count; iOldCorner++)
								{
									Edge edge = (Edge)oldCorner[iOldCorner];

									for (int iEgde2 = iOldCorner + 1; iEgde2 < oldCorner.Count; iEgde2++)
									{
										Edge edge2 = (Edge)oldCorner[iEgde2];

										if ((BaseEdge.GetPolyA(edge) != null && (BaseEdge.GetPolyA(edge) == BaseEdge.GetPolyA(edge2) || BaseEdge.GetPolyA(edge) == BaseEdge.GetPolyB(edge2)))
											|| (BaseEdge.GetPolyB(edge) != null && (BaseEdge.GetPolyB(edge) == BaseEdge.GetPolyA(edge2) || BaseEdge.GetPolyB(edge) == BaseEdge.GetPolyB(edge2))))
										{
											for (int iSeg = 0; iSeg < extrusionDivision - 1; iSeg++)
											{
												ArrayList vertices1 = (ArrayList)edgeVertsInsertInfos[iOldCorner];
												ArrayList vertices2 = (ArrayList)edgeVertsInsertInfos[iEgde2];

												Vertex vert1 = (Vertex)vertices1[iSeg];
												Vertex vert2 = (Vertex)vertices2[iSeg];

												Util.CreateAnEdgeBtwTwoVertices(component, vert1, vert2, out _);
											}
										}
									}

									ArrayList verts = (ArrayList)edgeVertsInsertInfos[iOldCorner];

									vertexUVInsertInfoHolders.Add(new VertexUVInsertInfoHolder(BaseEdge.GetVertA(edge), BaseEdge.GetVertB(edge), verts));
								}
							}
						}

						if (component.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
						{
							if (allNewVerts != null && allNewVerts.Count > 0)
							{
								component.UpdateNormals(allNewVerts, false);

								ArrayList pos = new ArrayList();
								ArrayList nor = new ArrayList();

								for (int iVert = 0; iVert < allNewVerts.Count; iVert++)
								{
									Vertex vert = (Vertex)allNewVerts[iVert];

									Vector3 vPos = Vector3.Zero, vNor = Vector3.Zero;

									if (BaseVertex.ContainedInComponent(vert))
										BaseVertex.GetRetopProjectInfo(vert, out vPos, out vNor);

									pos.Add(vPos);
									nor.Add(vNor);
								}

								for (int iVert = 0; iVert < allNewVerts.Count; iVert++)
								{
									Vertex vert = (Vertex)allNewVerts[iVert];

									if (BaseVertex.ContainedInComponent(vert))
									{
										Vector3 vPos = (Vector3)pos[iVert];
										Vector3 vNor = (Vector3)nor[iVert];

										component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(vPos, vNor, out Polygon poly, out Vector3 ptIntersect);

										if (poly != null)
											vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(ptIntersect, Matrix.Invert(component.frame.CombinedTransformationMatrix));
									}
								}
							}
						}

						// With symmetry data, the mirror side is rebuilt after the segments are
						// added, and UV helpers and move limits are updated to match.
						if (component.symmetryAxis > -1)
						{
							Util.RebuildSymmetrySide(component, hasSelectedPositiveVertex);

							RemoveDeletedVerticesInUpdateVertices();

							// vertexUVMoveInfos add sym info
							foreach (VertexUVMoveInfo vertexUVMoveInfo in vertexUVMoveInfos)
								vertexUVMoveInfo.AddSymmetryInfo(hasSelectedPositiveVertex ? 1 : -1);

							foreach (object obj in vertexUVInsertInfoHolders)
								((VertexUVInsertInfoHolder)obj).AddSymmetryInfo();

							// update move limit vertices
							UpdateMoveLimitVerticesOnSymmitrized();
						}

						component.UpdateMesh();
						component.SynclonizeSelectionByVertices();

						BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, operation.modelDesigner.IsSymmetryFlagOn);

						if (!operation.modelDesigner.IsSymmetryFlagOn)
							BaseComponent.ClearSymmetryInfo(component);

					}

					//*** this ensures extruding is undo-able and redo-able
					if (component.subdivisionComponent != null
						|| (int)component.subDivisionLevelInWait > 0)
						Component.SubDivideComponent(component, component.subdivisionComponent != null ? component.subdivisionLevel : component.subDivisionLevelInWait);

					((CharacterHolder)component.characterHolder).ComputeProfileData();
					operation.modelDesigner.changeFlags.selectionChanged = true;
					operation.modelDesigner.transformManager.Update();
				}

				return subdivided;
			}

			/// <summary>
			/// Rebuilds updateVertices in component order, keeping only vertices still present,
			/// plus their mirrors. The following flag pass marks as deleted every edge-insert
			/// vertex that is no longer in the component.
			/// </summary>
			public void RemoveDeletedVerticesInUpdateVertices()
			{
				foreach (Vertex vert in component.ar_Vertexs)
					if (vert != null)
						vert.generalFlag = false;

				foreach (Vertex vert in updateVertices)
					vert.generalFlag = true;

				updateVertices = new ArrayList();

				foreach (Vertex vert in component.ar_Vertexs)
					if (vert != null && vert.generalFlag)
					{
						vert.generalFlag = false;
						updateVertices.Add(vert);

						if (operation.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
						{
							BaseVertex symVert = BaseVertex.GetSymmetricalVertex(vert);
							if (symVert != null)
							{
								if (updateVertices.Contains(symVert) == false)
									updateVertices.Add(symVert);
							}
						}
					}

				foreach (EdgeInsertVertex vert in edgeInsertVerts)
					vert.vert.generalFlag = true;

				foreach (Vertex vert in component.ar_Vertexs)
					if (vert != null)
						vert.generalFlag = false;

				foreach (EdgeInsertVertex vert in edgeInsertVerts)
				{
					if (vert.vert.generalFlag)
					{
						vert.deleted = true;
					}
				}
			}

			/// <summary>
			/// Runs once. When segments are pending, only arrays are tidied, and CreateSegments
			/// does the mesh refresh.
			/// </summary>
			public void SetSmoothingGroup(int extrusionDivision)
			{
				if (smoothingSorted == false)
				{
					smoothingSorted = true;

					// build smoothing
					foreach (Edge edge in component.ar_Edges)
						Edge.SetupOldNewFlag(edge);

					foreach (Vertex vert in vertices)
						if (BaseVertex.Contains(vert, component.ar_Vertexs))
							BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(vert, Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle), true, true);

					bool extrudeNotUpdateMeshInternal = false;

					// subdivided and need inner smoothing connections.
					if (extrusionDivision > 1 && vertexBreakEdgeGroups != null)
						extrudeNotUpdateMeshInternal = true;

					if (extrudeNotUpdateMeshInternal == false)
					{
						component.UpdateMesh_ComputeObjectProfile();

						BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, operation.modelDesigner.IsSymmetryFlagOn);

					}
					else
					{
						component.TidyUpSubobjectArrays();
					}

				}
			}

			/// <summary>
			/// When symmetry rebuild removed a limit vertex, it is replaced by the vertex's mirror,
			/// provided an edge connects the two.
			/// </summary>
			public void UpdateMoveLimitVerticesOnSymmitrized()
			{
				for (int iVert = 0; iVert < vertices.Count; iVert++)
				{
					Vertex vert = (Vertex)vertices[iVert];

					if (BaseVertex.ContainedInComponent(vert))
					{
						if (!BaseVertex.ContainedInComponent((Vertex)moveLimitVertices[iVert]))
						{
							BaseVertex symVert = BaseVertex.GetSymmetricalVertex(vert);

							if (symVert != null)
							{
								BaseEdge[] edgeArray = BaseVertex.GetEdgeArray(vert);

								foreach (Edge edge in edgeArray)
								{
									if (BaseEdge.GetVertA(edge) == symVert || BaseEdge.GetVertB(edge) == symVert)
									{
										moveLimitVertices[iVert] = symVert;
										break;
									}
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// A vertex that hit its limit is welded into the limit vertex, merging chamfer edges
			/// that met. Symmetry, mesh and subdivision are refreshed only if a weld succeeded.
			/// </summary>
			public void FinalUpdate()
			{
				bool geomChanged = false;

				for (int iVert = 0; iVert < vertices.Count; iVert++)
				{
					if (moveLimitReachedFlags[iVert])
					{
						Vertex vert = (Vertex)vertices[iVert];

						if (!BaseVertex.ContainedInComponent(vert))
							continue;

						Vertex limitVert = (Vertex)moveLimitVertices[iVert];

						if (limitVert == null)
							continue;

						if (BaseVertex.ContainedInComponent(limitVert)) // check first, since the limitVert might have been removed from the topo
						{
							if (ModelUtil.Weld2Vertices(vert, limitVert, false, false, false, true, false, null))
								geomChanged = true;
						}
					}
				}

				if (geomChanged)
				{
					if (operation.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
						Util.RebuildSymmetrySide(component, hasSelectedPositiveVertex);

					component.UpdateMesh();

					// update the subdivison level
					if (component.subdivisionComponent != null)
						Component.SubDivideComponent(component, component.subdivisionLevel);
				}
			}

			private class EdgeInsertVertex
			{
				public BaseVertex vert;
				private float pos;
				private BaseVertex edgeVertA;
				private BaseVertex edgeVertB;

				public bool deleted = false;

				public EdgeInsertVertex(BaseVertex vert, float pos, BaseVertex edgeVertA, BaseVertex edgeVertB)
				{
					this.vert = vert;
					this.pos = pos;
					this.edgeVertA = edgeVertA;
					this.edgeVertB = edgeVertB;
				}

				/// <summary>
				/// Linear interpolation between the edge ends. This is skipped if any of the three
				/// vertices has been removed.
				/// </summary>
				public void UpdatePos(VertexChamferOp operation)
				{
					if (BaseVertex.ContainedInComponent(vert) && BaseVertex.ContainedInComponent(edgeVertA) && BaseVertex.ContainedInComponent(edgeVertB))
					{
						vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = (1 - pos)
							* edgeVertA.component.ar_VertexGeometryInfos[edgeVertA.vertexIndexInArray].vPos_XXX
							+ pos * edgeVertB.component.ar_VertexGeometryInfos[edgeVertB.vertexIndexInArray].vPos_XXX;
					}
				}
			}

			public class RoundCornerUnit
			{
				private ChamferUnit chamferUnit;
				private Component component;
				private Vector3 vTipPt;
				private Vector3 centerDir;
				private Vector3 dirA;
				private Vector3 dirB;
				private ArrayList verts;
				private float angle;
				private Vector3 vNormal;

				/// <summary>
				/// centerDir is the bisector and angle is half the opening angle. vNormal is the
				/// rotation axis for sweeping the arc.
				/// </summary>
				public RoundCornerUnit(ChamferUnit chamferUnit, Vector3 vTipPt, Vector3 dirA, Vector3 dirB, ArrayList verts)
				{
					this.chamferUnit = chamferUnit;
					this.component = chamferUnit.component;

					this.vTipPt = vTipPt;
					this.centerDir = My3DUtil.NormalizeVector3(dirA + dirB);
					this.dirA = dirA;
					this.dirB = dirB;
					this.verts = verts;

					this.angle = 0.5f * (float)Geometry.DotToAngle(Vector3.Dot(dirA, dirB));
					this.vNormal = -My3DUtil.NormalizeVector3(Vector3.Cross(dirA, dirB));
				}

				/// <summary>
				/// The chain is first spread evenly between its ends. When cos(angle) &lt; 0.001
				/// (opening near 180°) it stays straight. Otherwise the arc radius follows the
				/// smaller move amount of the present ends.
				/// </summary>
				public void Update(Hashtable vertex_moveAmount_tb)
				{
					if (verts == null || verts.Count < 2)
						return;

					Vertex vertEnd1 = (Vertex)verts[0];
					Vertex vertEnd2 = (Vertex)verts[verts.Count - 1];

					if (!BaseVertex.ContainedInComponent(vertEnd1) && !BaseVertex.ContainedInComponent(vertEnd2)) // if one is contained, the other is a target end
						return;

					// which end is target end
					Vector3 tEnd;
					if (BaseVertex.ContainedInComponent(vertEnd1))
						tEnd = component.ar_VertexGeometryInfos[vertEnd1.vertexIndexInArray].vPos_XXX;
					else
						tEnd = component.ar_VertexGeometryInfos[vertEnd2.vertexIndexInArray].vPos_XXX;

					Vector3 end = BaseVertex.ContainedInComponent(vertEnd2) ? component.ar_VertexGeometryInfos[vertEnd2.vertexIndexInArray].vPos_XXX : component.ar_VertexGeometryInfos[vertEnd1.vertexIndexInArray].vPos_XXX;

					for (int i = 1; i < verts.Count - 1; i++)
					{
						Vertex vert = (Vertex)verts[i];

						if (BaseVertex.ContainedInComponent(vert))
						{
							Vector3 newPos = tEnd + (float)i / (verts.Count - 1) * (end - tEnd);
							component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = newPos;

							chamferUnit.MoveSymmetryVertex(vert);
						}
					}

					if (System.Math.Cos(angle) < 0.001f)
						return;

					// to limit the interference
					ReferenceFloat limit = null;

					if (BaseVertex.ContainedInComponent(vertEnd1))
					{
						object obj = vertex_moveAmount_tb[vertEnd1];
						if (obj != null)
							limit = new ReferenceFloat((float)obj);
					}

					if (BaseVertex.ContainedInComponent(vertEnd2))
					{
						object obj = vertex_moveAmount_tb[vertEnd2];
						if (obj != null)
						{
							float val = (float)obj;

							if (limit == null)
								limit = new ReferenceFloat(val);
							else
							{
								if (limit.f > val)
									limit.f = val;
							}
						}
					}

					if (limit != null)
					{
						// The center lies at limit/cos(half angle) along the bisector, so the arc
						// touches both edges at distance limit. Example: a 90° corner with limit 1
						// gives ≈ 1.414 and radius 1.
						float len = limit.f / (float)System.Math.Cos(angle);

						if (float.IsInfinity(len) || float.IsNaN(len))
							return;

						Vector3 vCenter = vTipPt + len * centerDir;

						Vector3 vEnd1 = vTipPt + limit.f * dirA;
						Vector3 vEnd2 = vTipPt + limit.f * dirB;

						float angleFactor = My3DUtil.GetAngleBetweenTwoVectors(vEnd1 - vCenter, vEnd2 - vCenter, vNormal);
						Matrix mat1 = Matrix.Translation(vCenter);
						Matrix mat0 = Matrix.Invert(mat1);

						Vector3[] oPos = new Vector3[verts.Count];
						for (int i = 0; i < verts.Count; i++)
						{
							float angleEarIncre = i * angleFactor / (verts.Count - 1);

							Matrix matR = Matrix.RotationAxis(vNormal, angleEarIncre);
							Matrix mat = mat0 * matR * mat1;

							oPos[i] = Vector3.TransformCoordinate(vEnd1, mat);
						}

						Vector3 term0offset = Vector3.Zero;
						Vector3 term1offset = Vector3.Zero;

						if (BaseVertex.ContainedInComponent(vertEnd1))
							term0offset = component.ar_VertexGeometryInfos[vertEnd1.vertexIndexInArray].vPos_XXX - oPos[0];

						if (BaseVertex.ContainedInComponent(vertEnd2))
							term1offset = component.ar_VertexGeometryInfos[vertEnd2.vertexIndexInArray].vPos_XXX -
								oPos[oPos.Length - 1];


						// Blends the arc onto the actual end positions, with weights (1 − t)² for
						// the first offset and t² for the second. Example: the middle of 3
						// vertices gets a quarter of each.
						for (int i = 0; i < verts.Count; i++)
						{
							float factor = (float)i / (verts.Count - 1);
							float factorInv = System.Math.Max(0, 1 - factor);
							factor *= factor;
							factorInv *= factorInv;

							oPos[i] = oPos[i] + factorInv * term0offset + factor * term1offset;
						}

						for (int i = 0; i < verts.Count; i++)
						{
							Vertex vert = (Vertex)verts[i];

							if (BaseVertex.ContainedInComponent(vert))
							{
								Vector3 newPos = oPos[i];

								component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = newPos;

								chamferUnit.MoveSymmetryVertex(vert);
							}
						}
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// The constructor builds the preview under a wait cursor and shows ptxExtrude. keyCreated
		/// records whether a temporary key is open, and the other members act only when it is.
		/// </summary>
		protected class ExtrusionPreviewFormDerived : ExtrusionPreviewForm
		{
			private VertexChamferOp operation;
			// important
			private bool keyCreated = false;

			public ExtrusionPreviewFormDerived(VertexChamferOp operation, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
				: base("Vertex Chamfer Preview", graphicWindow, parentForm)
			{
				this.operation = operation;

				Cursor cursorTemp = Cursor;
				Cursor mnFrmCursorTemp = operation.modelDesigner.mainForm.Cursor;
				Cursor = Cursors.WaitCursor;
				operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

				keyCreated = this.operation.ExtrudPreview();

				Cursor = cursorTemp;
				operation.modelDesigner.mainForm.Cursor = mnFrmCursorTemp;

				this.graphicWindow.UpdateAllViews();

				this.operation.modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.ptxExtrude.Visible = true;
			}

			/// <summary>
			/// A zero amount forces cancel. With a key open, cancel recovers it, otherwise it is
			/// confirmed. Shared state is then reset, and the reference is cleared before Close.
			/// </summary>
			public override void CloseForm(bool cancel)
			{
				AbstractGraphicWindow.strTransformationValueDisplay = null;

				if (operation.EmptyExtrusion)
					cancel = true;

				Cursor cursorTemp = Cursor;
				Cursor mnFrmCursorTemp = operation.modelDesigner.mainForm.Cursor;
				Cursor = Cursors.WaitCursor;
				operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

				if (keyCreated)
				{
					foreach (object chamferUnit in operation.chamferUnits)
					{
						((ChamferUnit)chamferUnit).component.SynclonizeSelectionByVertices();
					}

					operation.modelDesigner.changeFlags.selectionChanged = true;

					keyCreated = false;

					if (cancel)
					{
						if (operation.modelDesigner.undoRedoManager.HasTemperaryRecord)
							operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					}
					else
					{
						operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
						operation.modelDesigner.undoRedoManager.RemoveRedundantData();

						//do not update frame
						operation.UpdateExtrudedComponents(true);
					}
				}

				operation.ClearVertexSmoothGroupInfoRecord();
				operation.chamfered = false;
				operation.chamferConstructed = false;
				operation.chamferUnits.Clear();
				operation.initialVertex = null;

				operation.ConstraintExtrusionSegment();

				operation.ou = false;
				operation.beveled = false;

				operation.extrudeGroupSorted = false;
				operation.ot.Clear();

				operation.modelDesigner.changeFlags.selectionChanged = true;



				this.Cursor = cursorTemp;
				operation.modelDesigner.mainForm.Cursor = mnFrmCursorTemp;

				operation.extrudPreviewForm = null;
				Close();

				graphicWindow.UpdateAllViews();

				this.operation.modelDesigner.mainForm.vertexModControl.vertexChamferCtrl.ptxExtrude.Visible = false;
			}

			/// <summary>
			/// Recovers the key, then builds the preview again with the new style.
			/// </summary>
			public void OnExtrudStyleChanged()
			{
				if (keyCreated)
				{
					Cursor cursorTemp = Cursor;
					Cursor mnFrmCursorTemp = operation.modelDesigner.mainForm.Cursor;

					Cursor = Cursors.WaitCursor;
					operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

					operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();

					this.keyCreated = operation.ExtrudPreview();

					Cursor = cursorTemp;
					operation.modelDesigner.mainForm.Cursor = mnFrmCursorTemp;

					graphicWindow.UpdateAllViews();
				}
			}

			/// <summary>
			/// Restores stored original positions before moving, so each new amount is applied from
			/// the same start rather than added up.
			/// </summary>
			public void OnExtrudValueChanged(float amount)
			{
				if (keyCreated)
				{
					Cursor cursorTemp = Cursor;
					Cursor mnFrmCursorTemp = operation.modelDesigner.mainForm.Cursor;

					Cursor = Cursors.WaitCursor;
					operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

					foreach (object extrudeUnit in operation.ot)
						((ExtrudeUnit)extrudeUnit).RestoreVertexOriginalPositions();

					operation.MoveChamferPoints(amount);

					Cursor = cursorTemp;
					operation.modelDesigner.mainForm.Cursor = mnFrmCursorTemp;

					graphicWindow.UpdateAllViews();
				}
			}

		}
	}
}
