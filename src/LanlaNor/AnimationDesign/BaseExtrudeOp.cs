/*
 * Holds the shared state and input handling for extrude-style modeling operations, with many
 * virtual properties and hooks for subclasses to override. Whether an extrusion group is sorted
 * decides InAction, and setting that flag also zeroes the extrude and bevel totals. Key presses
 * are stored by OnAppFormKeyDown and replayed on the next Update through OnAppFormKeyDownInner.
 * Queued segment changes and pending cue infos are applied in that same Update pass. Rebuilding an
 * extrusion with a new segment count goes through CreateExtrusionOnSegmentCommandCore, which saves
 * the amounts, calls the undo manager's RecoverFromTemperaryKey, restores them and then calls
 * CreateExtrude. Begin, Exit, SetAsChannelOperation and ExitChannelOperation each reset the same
 * group of per-activation fields before calling the base class.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

using SlimDX;
using LanlaNor;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{	
	public partial class BaseExtrudeOp : BaseModelingOperation
	{
		#region declaration

		protected float accumulatedMove; // to accumulate the stepped extrus
		protected float performedMove; // to accumulate the stepped extrusa
		/// <summary>
		/// Set back to 0, together with accumulatedMove and performedMove, when the key handler
		/// starts a new push-pull extrusion.
		/// </summary>
		protected int lastScaleReading;

		/// <summary>
		/// ClearPushPullStateInfo sets all three of these reference holders to null, so they stay
		/// null until something assigns them again.
		/// </summary>
		protected ReferenceFloat refAccumulatedMove;
		protected ReferenceFloat refPerformedMove;
		protected ReferenceInt refLastScaleReading;

		protected float gizmoSizeMultiplier = 1f;

		protected float auxAmountA;
		protected bool auxFlagA;
		protected int auxCount;
		protected float auxAmountB;
		protected float auxAmountC;
		
		protected bool auxFlagB;
	
		/// <summary>
		/// Set to the current cursor position by OnSegmentCommand, and shifted by the same deltas
		/// as the cursor in OffsetMousePoint.
		/// </summary>
		protected SlimDX.Vector2 mouseLeftBtnDownPt;

		/// <summary>
		/// Writing this field directly skips the OnTotalExtrudeAmountChanged notification that the
		/// TotalExtrudeAmount setter sends. Any assignment to extrudeGroupSorted also zeroes it.
		/// </summary>
		public float totalExtrudeAmount;
		protected float totalBevelAmount;
		protected float accumulatedMoveAmount;
		protected float lastStepMoveJump;
		protected float accumulatedBevelAmount;
		protected float lastStepBevelJump;

		/// <summary>
		/// Backing flag for hasSelection. Its setter leaves it unchanged while a mouse button is
		/// down, except in channeled mode.
		/// </summary>
		private bool hasSelectionInternal;

		/// <summary>
		/// Flipped by Ctrl with Alt held when another operation is current and
		/// BothAutoWeldSnapEnabled is false on the extrude polygon operation.
		/// </summary>
		public bool AutoWeldAutoWeldSnapAlways = false;

		/// <summary>
		/// Snapshot taken by RecordAutoSubdCreaseFlag. Null means nothing is recorded, and
		/// RecoverAutoSubdCreaseFlag sets it back to null after use.
		/// </summary>
		protected ReferenceBoolean refAutoCreaseEnabled = null;

		protected ReferenceVector3 refGizmoDirMove;
		protected ReferenceFloat refAutoWeldExtrudeAmount;

		protected bool autoWeldPerformed;

		protected bool auxFlagC;

		/// <summary>
		/// Null unless the key handler creates it. When set, its b value overrides the modifier
		/// keys in PolygonGroupingInversed. Begin, Exit and the channel start and exit methods
		/// reset it to null.
		/// </summary>
		protected ReferenceBoolean refPolygonGroupingInversed;
		private ReferenceInt channelStyleExtrudeDirInternal = null;

		protected bool extrudeIndividualPoly;
		protected bool extrudeIndividualVertexNormal;

		protected bool extrudeInCursorDirection;

		protected bool externalCallAxisMove;

		protected ReferenceBoolean refUsingVertexOriginalNormal;

		private bool usingVertexOriginalNormal;

		private Vector3 averageNormal;

		protected Vector3 extrudeCenter;
		public ReferenceMatrix refSelectionMatrix;

		private Vector3 selectionCenter;

		/// <summary>
		/// Backing value for extrudeGroupSorted, which is also the whole condition for InAction.
		/// </summary>
		private bool extrudeGroupSortedInternal;

		protected bool extruded;

		/// <summary>
		///  if this is beveled
		/// </summary>
		protected bool beveled;

		/// <summary>
		///  if there is any snaping point highlited
		/// </summary>
		protected ReferenceVector3 snapPt;

		/// <summary>
		///  if this is inset tool 
		/// </summary>
		protected bool isInsetTool;

		protected bool isExtrudeBevelTool;

		protected bool isLastStyleOutsetInternal;

		/// <summary>
		/// While true, stored key presses replayed by Update are ignored. ClearInnerInfo resets it.
		/// </summary>
		protected bool constructingExtrusion;

		protected bool segmentKeyCommanding;

		protected Vector3 gizmoDirMove;
		protected Polygon initialPoly2;
		protected Polygon initialPoly;

		/// <summary>
		/// Queued segment step: +1, -1, or 0 for none. It is set by the mouse wheel or the plus and
		/// minus keys, applied in Update and then reset to 0.
		/// </summary>
		protected int incSegInWait;

		/// <summary>
		/// The most recent non-plus/minus key press. A later press before the next Update
		/// overwrites it, so Update replays at most one press per pass.
		/// </summary>
		protected object keyDownSender;
		protected KeyEventArgs keyDownE;

		protected SlimDX.Vector3 extrudeDir;

		/// <summary>
		/// Cue infos are applied once in Update and then dropped. ClearInnerInfo discards any that
		/// are still pending.
		/// </summary>
		private MoveExtrudeGroupCueInfo moveExtrudeGroupCueInfo;
		private BevelExtrudeGroupCueInfo bevelExtrudeGroupCueInfo;

		/// <summary>
		/// Static fields, so every instance of any derived operation shares these values.
		/// </summary>
		public static bool isOverlapVariant;
		public static bool isOverlappingStyle;

		private bool bTest;
		protected bool isInitialMove;

		protected bool pushPullStarted;
		public bool pushPullTransformLockReleased;
		protected bool pushPullExtrudeWaiting;
		/// <summary>
		/// Shifted along with mouseLeftBtnDownPt in OffsetMousePoint. Set to null when a new
		/// push-pull extrusion starts or when the push-pull state is cleared.
		/// </summary>
		protected ReferencePoint refPtPushPull;

		/// <summary>
		/// These references are cleared by ClearHighlightAndSelectionRecord. The three _Subd flags
		/// below are not reset there.
		/// </summary>
		protected Polygon highlightedPolygonOnActivation;
		protected Edge highlightedEdgeOnActivation;
		protected Vertex highlightedVertexOnActivation;
		protected bool highlightedPolygonOnActivation_Subd;
		protected bool highlightedEdgeOnActivation_Subd;
		protected bool highlightedVertexOnActivation_Subd;

		/// <summary>
		/// Reports false in channeled mode whatever the key state, so channeled operations ignore
		/// this modifier.
		/// </summary>
		protected bool ShiftKeyDown
		{
			get
			{
				if (!isInChanneledOperationMode && modelDesigner.mainForm.Key_S_Down)
				{
					return true;
				}
				return false;
			}
		}

		protected bool AltKeyDown
		{
			get
			{
				if (!isInChanneledOperationMode && modelDesigner.mainForm.Key_A_Down)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Any nonzero moveStepValue, negative included, turns stepping on. Only exactly 0 turns it
		/// off.
		/// </summary>
		protected bool steppingEnabled
		{
			get
			{
				if (graphicWindow.moveStepValue == 0F)
				{
					return false;
				}
				return true;
			}
		}

		protected float stepValue
		{
			get
			{
				return graphicWindow.moveStepValue;
			}
		}

		protected virtual bool IsScaleInsetStyle
		{
			get
			{
				return false;
			}
		}


		/// <summary>
		/// Uses two conventions. With Maya-style stepping, scaleStepValue is a step size and
		/// stepping is on only when it is positive. Otherwise exactly 1 means off and any other
		/// value, 0 included, means on.
		/// </summary>
		private bool steppingEnabledScale
		{
			get
			{
				if (modelDesigner.graphicWindow.MayaStyleScaleStepping)
				{
					return modelDesigner.graphicWindow.scaleStepValue > 0f;
				}
				if (modelDesigner.graphicWindow.scaleStepValue == 1f)
				{
					return false;
				}
				return true;
			}
		}

		private float stepValueScale
		{
			get
			{
				return modelDesigner.graphicWindow.scaleStepValue;
			}
		}

		protected virtual bool createNewPoly
		{
			get
			{
				return true;
			}
		}

		protected virtual bool InPreviewMode
		{
			get
			{
				return false;
			}
		}

		protected virtual bool AxisDirection
		{
			get
			{
				return false;
			}
		}

		protected ArrayList extrudeUnits = new ArrayList();
		public Matrix selectionMatrix = Matrix.Identity;

		private int segment = 1;

		protected virtual bool CanUpdateSurfaceDeform
		{
			get
			{
				return false;
			}
		}

		protected virtual float totalExtrudeAmountOnControl
		{
			get
			{
				return 0f;
			}
		}

		/// <summary>
		/// The setter stores the value first and then notifies, but only when extruding neither in
		/// cursor direction nor along a spline line.
		/// </summary>
		protected virtual float TotalExtrudeAmount
		{
			get
			{
				return totalExtrudeAmount;
			}
			set
			{
				totalExtrudeAmount = value;
				if (!extrudeInCursorDirection && !extrudeAlongSplineLine)
				{
					OnTotalExtrudeAmountChanged();
				}
			}
		}

		/// <summary>
		/// Like TotalExtrudeAmount, this notifies only when not extruding along a spline line.
		/// Assigning totalBevelAmount directly never notifies.
		/// </summary>
		protected float TotalBevelAmount
		{
			get
			{
				return totalBevelAmount;
			}
			set
			{
				totalBevelAmount = value;
				if (!extrudeAlongSplineLine)
				{
					OnTotalBevelAmountChanged();
				}
			}
		}

		protected virtual float RandomWeight
		{
			get
			{
				return 0f;
			}
		}

		protected virtual float RandomWeight2
		{
			get
			{
				return 0f;
			}
		}

		protected virtual float RandomPercent
		{
			get
			{
				return 0.5f;
			}
		}

		protected virtual bool AllowIndividualVertexRandom
		{
			get
			{
				return false;
			}
		}

		public virtual void OnTotalExtrudeAmountChanged()
		{ }
		public virtual void OnTotalBevelAmountChanged()
		{}

		protected virtual bool inSecondStage
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// During an action, returns the stored flag as is. Otherwise it reports false while a
		/// selection operator is on outside channeled mode, or while the transform gizmo is
		/// activated. For example, a stored true with the gizmo active and no action reads as
		/// false.
		/// </summary>
		public bool hasSelection
		{
			get
			{
				if (InAction)
				{
					return hasSelectionInternal;
				}
				else
				{
					if (!isInChanneledOperationMode && modelDesigner.IsAnySelectionOperatorOn)
					{
						return false;
					}
					if (modelDesigner.transformManager.gizmoActivated)
					{
						return false;
					}
				}
				return hasSelectionInternal;
			}
			// A value assigned while the left, middle or right button is held is dropped, unless
			// in channeled mode. An accepted value refreshes the cursor at once.
			set
			{
				if(isInChanneledOperationMode ||
					!modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown && 
					(!modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseMiddleBtnDown && 
					!modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseRightBtnDown))
				{
					this.hasSelectionInternal = value;
					this.SetCursor();
				}
			}
		}

		/// <summary>
		/// Item selection stays locked for as long as hasSelection reports true.
		/// </summary>
		public override bool ItemSelectionOpLocked
		{
			get
			{
				return hasSelection;
			}
		}

		public override bool ItemTransformOpOnAllTime
		{
			get
			{
				return true;
			}
		}

		protected virtual bool ActionCancelEnabled
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Converts the degree setting to radians, so a setting of 30 gives about 0.5236.
		/// </summary>
		private float AutoWeldThreshAngle
		{
			get
			{
				return Geometry.DegreeToRadian((float)ModelDesigner.PolygonExtrusionAutoWeldThreshAngle);
			}
		}

		protected virtual bool AutoWeldEnabled
		{
			get
			{
				return false;
			}
		}

		private bool AutoRemoveOverlappingPolygons
		{
			get
			{
				return true;
			}
		}

		protected virtual bool AutoWeldSnapEnabled
		{
			get
			{
				return false;
			}
		}

		protected bool SnapToSurface
		{
			get
			{
				return false;
			}
		}

		protected virtual bool InsetOutsetInterchangeable
		{
			get
			{
				return false;
			}
		}

		protected virtual bool extrudeSeparatelyInternal
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Only operations called externally that ignore internal options can invert grouping. An
		/// explicit reference wins; otherwise the option cycler or the redirect modifier being
		/// active inverts it.
		/// </summary>
		protected bool PolygonGroupingInversed
		{
			get
			{
				if (ExternalCallAndNotUsingInternalOptions)
				{
					if (refPolygonGroupingInversed != null)
					{
						return refPolygonGroupingInversed.b;
					}
					else if (modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated || modelDesigner.graphicWindow.IsRedirectModifierActivated)
					{

						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		///  only used in channeled style operations 
		/// that orientation of outcome is to be determined 
		/// by external given parameter, and ignoring the interal options
		/// </summary>
		protected ReferenceInt channelStyleExtrudeDir
		{
			// In push-pull mode the getter hides any stored direction and returns null. The setter
			// always stores the value it is given.
			get
			{
				if (IsInPushPullMode)
				{
					return null;
				}
				else
				{
					return channelStyleExtrudeDirInternal;
				}
			}
			set
			{
				channelStyleExtrudeDirInternal = value;
			}
		}

		protected virtual bool extrudeIndividualPolyInternal
		{
			get
			{
				return false;
			}
		}

		protected virtual bool extrudeIndividualNormalInternal
		{
			get
			{
				return false;
			}
		}

		protected virtual bool extrudeInCursorDirectionInternal
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// True as soon as any unit reports projectConformPerformed. A null or empty unit list
		/// gives false.
		/// </summary>
		protected bool IsInConformMode
		{
			get
			{
				if (extrudeUnits != null)
				{
					foreach (ExtrudeUnit extrudeUnit in this.extrudeUnits)
					{
						if (extrudeUnit.projectConformPerformed)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		protected bool IsMouseMoveStyle
		{
			get
			{
				return !extrudeInCursorDirectionInternal;
			}
		}

		protected virtual bool extrudeAlongSplineLine
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// An explicit reference takes priority over the X key. Without one, holding X selects the
		/// vertices' original normals.
		/// </summary>
		protected bool usingVertexOriginalNormalInternal
		{
			get
			{
				if (refUsingVertexOriginalNormal != null)
				{
					return refUsingVertexOriginalNormal.b;
				}
				if (modelDesigner.mainForm.Key_X_Down)
				{
					return true;
				}
				return false;
			}
		}

		protected void ClearExtrudeUnitsArray()
		{
			this.extrudeUnits.Clear();
		}

		/// <summary>
		/// Every assignment, true included, zeroes both totals and resets the scale-inset state.
		/// Code that needs the amounts afterwards must save them before setting this, as
		/// CreateExtrusionOnSegmentCommandCore does.
		/// </summary>
		public bool extrudeGroupSorted
		{
			get
			{
				return extrudeGroupSortedInternal;
			}
			set
			{
				extrudeGroupSortedInternal = value;
				totalExtrudeAmount = 0f;
				totalBevelAmount = 0f;
				ResetScaleInsetState();
			}
		}

		protected virtual bool vravStyleInset
		{
			get
			{
				return false;
			}
		}

		protected virtual bool isLastStyleOutset
		{
			get
			{
				return isLastStyleOutsetInternal;
			}
			set
			{
				isLastStyleOutsetInternal = value;
			}
		}

		protected virtual bool FollowInsideShapInInset
		{
			get
			{
				return true;
			}
		}

		protected virtual bool OutsetStyle
		{
			get
			{
				return false;
			}
		}

		protected virtual bool CreatePolygonExtrusionOnSegmentCommandEnabled
		{
			get
			{
				return false;
			}
		}

		#endregion

		private bool updateAllViews
		{
			get
			{
				return modelDesigner.mainForm.modellingControlTopBar.cbxUpdateAll.Checked;
			}
		}

		#region overrides

		public BaseExtrudeOp(ModelDesigner modelDesigner, System.Windows.Forms.CheckBox cbxControl, System.Windows.Forms.Control opControl)
			: base(modelDesigner, cbxControl, opControl)
		{
		}

		/// <summary>
		/// Being in action means exactly that an extrusion group is sorted.
		/// </summary>
		public override bool InAction
		{
			get
			{
				if (extrudeGroupSorted)
				{
					return true;
				}
				return false;
			}
		}

		public override bool UsingManipulator
		{
			get
			{
				return extrudeInCursorDirectionInternal;
			}
		}

		public override bool SnapToVertex
		{
			get
			{
				return !SnappingInPushPullModeDisabled && modelDesigner.snappingManager.SnapToVertex;
			}
		}

		public override bool SnapToEdgeMidPoint
		{
			get
			{
				return !SnappingInPushPullModeDisabled && modelDesigner.snappingManager.SnapToEdgeMidPoint;
			}
		}

		public override bool SnapToEdge
		{
			get
			{
				return !SnappingInPushPullModeDisabled && modelDesigner.snappingManager.SnapToEdge;
			}
		}

		public override bool SnapToFace
		{
			get
			{
				return !SnappingInPushPullModeDisabled && modelDesigner.snappingManager.SnapToFace;
			}
		}

		public override bool SnapToPolyCenter
		{
			get
			{
				return !SnappingInPushPullModeDisabled && modelDesigner.snappingManager.SnapToPolyCenter;
			}
		}

		public override bool SnapToSpline
		{
			get
			{
				return !SnappingInPushPullModeDisabled && modelDesigner.snappingManager.SnapToSpline;
			}
		}

		public override bool SnapToPlane
		{
			get
			{
				return !SnappingInPushPullModeDisabled && modelDesigner.snappingManager.SnapToPlane;
			}
		}

		public override bool SnapToGridPoint
		{
			get
			{
				return !SnappingInPushPullModeDisabled && modelDesigner.snappingManager.SnapToGridPoint;
			}
		}

		public override bool SnapToGridLine
		{
			get
			{
				return !SnappingInPushPullModeDisabled && modelDesigner.snappingManager.SnapToGridLine;
			}
		}

		public override bool SnapToObject
		{
			get
			{
				return !SnappingInPushPullModeDisabled && modelDesigner.snappingManager.SnapToObject;
			}
		}

		public override bool SnapToMesh
		{
			get
			{
				return !SnappingInPushPullModeDisabled && modelDesigner.snappingManager.SnapToMesh;
			}
		}

		/// <summary>
		/// In push-pull mode, every snap type below stays off until Alt+C releases the transform
		/// lock.
		/// </summary>
		private bool SnappingInPushPullModeDisabled
		{
			get
			{
				if (IsInPushPullMode && !pushPullTransformLockReleased)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Both tables are emptied by ClearPushPullStateInfo.
		/// </summary>
		private System.Collections.Hashtable component_pushPullPolys_tb = new System.Collections.Hashtable();
		private System.Collections.Hashtable component_pushPullEdges_tb = new System.Collections.Hashtable();

		/// <summary>
		/// ClearHighlightAndSelectionRecord replaces these lists with new instances instead of
		/// clearing them, so a list read earlier keeps its old contents.
		/// </summary>
		protected System.Collections.ArrayList rCharacters_Record = new System.Collections.ArrayList();
		protected System.Collections.ArrayList rArComponents_Record = new System.Collections.ArrayList();
		protected System.Collections.ArrayList rArPolys_Record = new System.Collections.ArrayList();

		/// <summary>
		/// Reads the lock state from modelDesigner.extrudePolygonOp, not from this instance. The
		/// Space entry is listed only once the lock is released. Outside push-pull mode the list is
		/// empty.
		/// </summary>
		public override System.Collections.ArrayList GetOperationCueStrs()
		{
			System.Collections.ArrayList a = new System.Collections.ArrayList();
			if (IsInPushPullMode)
			{
				a.Add("No jump-snap<>Alt");
				a.Add((modelDesigner.extrudePolygonOp.pushPullTransformLockReleased ? "Disable" : "Enable") + " free-move<>Alt+C");
				if (modelDesigner.extrudePolygonOp.pushPullTransformLockReleased)
				{
					a.Add("New extrusion<>Space");
				}
			}
			return a;
		}

		/// <summary>
		/// Remaps the cursor according to static window flags; the first flag set wins. A point
		/// (10,20) becomes (20,-10), (-20,-10) or (10,-20) for the three flags, or stays as is.
		/// Button, click count and wheel delta are kept.
		/// </summary>
		protected MouseEventArgs ConvertMousePoint(MouseEventArgs e)
		{
			System.Drawing.Point pt;
			if (AnimationDesignGraphicWindow.cursorLeftRightTransforming)
			{
				pt = new System.Drawing.Point(e.Y, -e.X);
			}
			else if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
			{
				pt = new System.Drawing.Point(-e.Y, -e.X);
			}
			else if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
			{
				pt = new System.Drawing.Point(e.X, -e.Y);
			}
			else
			{
				pt = new System.Drawing.Point(e.X, e.Y);
			}
			return new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
		}
		#endregion

		/// <summary>
		/// Shows the operation's cursor while there is a selection, and the window's normal cursor
		/// otherwise.
		/// </summary>
		private void SetCursor()
		{
			if (hasSelection)
			{
				graphicWindow.SetRenderTargetCursor(this.cursor);
				return;
			}
			graphicWindow.RestoreCursor();
		}

		#region inherited virtual member
		/// <summary>
		/// Clears the per-activation state before base.Begin. The grouping reference is nulled a
		/// second time after base.Begin and SetSelectionState, so BuildExtrudeGroupData starts with
		/// it null whatever those calls did.
		/// </summary>
		public override void Begin()
		{
			ConstraintExtrusionSegment();
			initialPoly = null;
			initialPoly2 = null;
			refPolygonGroupingInversed = null;
			channelStyleExtrudeDir = null;

			ClearPushPullStateInfo();

			base.Begin();
			SetSelectionState();
			refPolygonGroupingInversed = null;
			BuildExtrudeGroupData();
		}

		/// <summary>
		/// Push-pull state and highlight records are cleared before base.Exit. Setting
		/// extrudeGroupSorted to false afterwards also zeroes the extrude and bevel totals.
		/// </summary>
		public override void Exit()
		{
			ConstraintExtrusionSegment();
			initialPoly = null;
			initialPoly2 = null;
			refPolygonGroupingInversed = null;
			channelStyleExtrudeDir = null;

			ClearPushPullStateInfo();
			ClearHighlightAndSelectionRecord();

			base.Exit();
			extrudeGroupSorted = false;
			extruded = false;
			beveled = false;
			snapPt = null;
			ClearExtrudeUnitsArray();
			this.graphicWindow.RestoreCursor();
		}

		/// <summary>
		/// Resets the same fields as Begin, but keeps the highlight and selection records.
		/// </summary>
		public override void SetAsChannelOperation()
		{
			ConstraintExtrusionSegment();
			initialPoly = null;
			initialPoly2 = null;
			refPolygonGroupingInversed = null;
			channelStyleExtrudeDir = null;
			ClearPushPullStateInfo();
			base.SetAsChannelOperation();
		}

		/// <summary>
		/// Does nothing at all, base call included, while the offset-polygon selection form is
		/// shown.
		/// </summary>
		public override void ExitChannelOperation()
		{
			if (modelDesigner.selectRetopoOffsetPolysForm == null ||
				!modelDesigner.selectRetopoOffsetPolysForm.Visible)
			{ 
				ConstraintExtrusionSegment();
				initialPoly = null;
				initialPoly2 = null;
				refPolygonGroupingInversed = null;
				channelStyleExtrudeDir = null;
				ClearPushPullStateInfo();

				ClearHighlightAndSelectionRecord();
				base.ExitChannelOperation();
			}
		}

		protected void ClearHighlightAndSelectionRecord()
		{ 
			highlightedPolygonOnActivation = null;
			highlightedEdgeOnActivation = null;
			highlightedVertexOnActivation = null;

			this.rCharacters_Record = new ArrayList();
			this.rArComponents_Record = new ArrayList();
			this.rArPolys_Record = new ArrayList();
		}

		protected void ClearPushPullStateInfo()
		{
			pushPullStarted = false;
			component_pushPullPolys_tb.Clear();
			component_pushPullEdges_tb.Clear();
			pushPullTransformLockReleased = false;
			this.pushPullExtrudeWaiting = false;
			refPtPushPull = null;

			refAccumulatedMove = null;
			refPerformedMove = null;
			refLastScaleReading = null;
		}

		protected virtual int Segment
		{
			get
			{
				return segment;
			}
			set
			{
				this.segment = value;
			}
		}

		protected void ConstraintExtrusionSegment()
		{
		}

		private System.Collections.ArrayList displayPts = new System.Collections.ArrayList();

		/// <summary>
		/// Maps the local point through the component frame's combined matrix. With symmetry axis
		/// 0, 1 or 2, the local point is negated on that axis before mapping and added as a second
		/// point, so (1,2,3) on axis 0 also adds (-1,2,3).
		/// </summary>
		private void AddDisplayPoint(Vector3 pt, Vertex vert, Component c)
		{
			SlimDX.Vector3 v = SlimDX.Vector3.TransformCoordinate(pt, c.frame.CombinedTransformationMatrix);
			this.displayPts.Add(v);
			if (c.symmetryAxis > -1)
			{
				v = pt;
				switch (c.symmetryAxis)
				{
					case 0:
					v.X = -v.X;
					break;
					case 1:
					v.Y = -v.Y;
					break;
					case 2:
					v.Z = -v.Z;
					break;
				}
				v = SlimDX.Vector3.TransformCoordinate(v, c.frame.CombinedTransformationMatrix);
				this.displayPts.Add(v);
			}
		}

		private void ClearDisplayPoints()
		{
			this.displayPts.Clear();
		}

		/// <summary>
		/// The order is fixed: replay the stored key press, apply any queued segment step, apply
		/// cue infos, check for cancel, then run base.Update. Each queued item is cleared after
		/// use, so it runs only once.
		/// </summary>
		public override void Update()
		{
			Object sender = this.keyDownSender;
			KeyEventArgs e = this.keyDownE;
			if (sender != null && e != null)
			{
				OnAppFormKeyDownInner(sender, e);
			}
			this.keyDownSender = null;
			this.keyDownE = null;

			if (incSegInWait != 0)
			{
				// Steps Segment by one and clamps it to 1..100. With Segment at 100 and +1 the
				// result stays 100; with Segment at 1 and -1 it stays 1.
				int num = System.Math.Max(1, System.Math.Min(100, Segment + (incSegInWait > 0 ? 1 : -1)));
				this.CreateExtrusionOnSegmentCommand(num);
				incSegInWait = 0;
			}

			MoveExtrudeGroupCueInfo moveExtrudeGroupCueInfo1 = this.moveExtrudeGroupCueInfo;
			if (moveExtrudeGroupCueInfo1 != null)
			{
				moveExtrudeGroupCueInfo1.Apply();
			}
			this.moveExtrudeGroupCueInfo = null;

			BevelExtrudeGroupCueInfo bevelExtrudeGroupCueInfo1 = this.bevelExtrudeGroupCueInfo;
			if (bevelExtrudeGroupCueInfo1 != null)
			{
				bevelExtrudeGroupCueInfo1.Apply();
			}
			this.bevelExtrudeGroupCueInfo = null;

			if (modelDesigner.changeFlags.actionCanceled == true)
			{
				if (ActionCancelEnabled)
				{
					CancelAction();
				}
			}
			base.Update();
		}

		/// <summary>
		/// Display strings, the snap point and push-pull state are always cleared. The rollback
		/// runs only with a sorted group and a temporary undo record. Flags and units are cleared
		/// before RecoverFromTemperaryKey, and the crease flag is restored before the
		/// OnActionCanceled hook.
		/// </summary>
		private void CancelAction()
		{ 
			LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = null;
			LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = null;

			snapPt = null;
			this.ClearPushPullStateInfo();

			if (extrudeGroupSorted && modelDesigner.undoRedoManager.HasTemperaryRecord)
			{
				this.extrudeGroupSorted = false;
				this.extruded = false;

				this.ClearExtrudeUnitsArray();
				this.ConstraintExtrusionSegment();
				this.initialPoly = null;
				this.initialPoly2 = null;
				modelDesigner.undoRedoManager.RecoverFromTemperaryKey();

				RecoverAutoSubdCreaseFlag();

				this.OnActionCanceled();
			}
		}

		public override void Render()
		{
			modelDesigner.RenderSnapPoint(snapPt);
			base.Render();
		}

		/// <summary>
		/// Clears the Z buffer before drawing the stored points, so earlier depth values do not
		/// hide them.
		/// </summary>
		public override void RenderTwo()
		{
			if (this.displayPts != null && this.displayPts.Count > 0)
			{
				this.graphicWindow.ClearZBuffer();
				this.modelDesigner.streamLineEngine.RenderPoints(this.displayPts);
			}
			base.RenderTwo();
		}

		protected virtual void OnActionCanceled()
		{
		}

		/// <summary>
		/// Once something has been extruded or beveled, this reports true without touching the
		/// selection. Otherwise it returns the result of clearing the selection.
		/// </summary>
		public override bool ClearHoldingData()
		{
			if (this.extruded || this.beveled)
			{
				return true;
			}
			return this.modelDesigner.ClearSelection();
		}

		/// <summary>
		/// Drops display points, units, pending cue infos and action flags before the base clears
		/// its own data. Setting extrudeGroupSorted here also zeroes the totals.
		/// </summary>
		public override void ClearInnerInfo()
		{
			this.ClearDisplayPoints();
			this.ClearExtrudeUnitsArray();
			this.extrudeGroupSorted = false;
			this.extruded = false;
			this.beveled = false;
			this.moveExtrudeGroupCueInfo = null;
			this.bevelExtrudeGroupCueInfo = null;
			this.constructingExtrusion = false;
			this.segmentKeyCommanding = false;
			base.ClearInnerInfo();
		}

		public override void OnSelectionChanged()
		{
			SetSelectionState();
			base.OnSelectionChanged();
		}

		public override void OnMouseEnter(object sender, EventArgs e)
		{
			SetSelectionState();
			base.OnMouseEnter(sender, e);
		}

		/// <summary>
		/// The cursor is refreshed only while hovering with no button held, outside channeled mode.
		/// </summary>
		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.None && !isInChanneledOperationMode)
			{
				this.SetCursor();
			}
			base.OnMouseMove(sender, e);
		}

		/// <summary>
		/// Queues a segment step only when segment commands are enabled, a group is sorted and
		/// units exist. A delta of 0 counts as -1.
		/// </summary>
		public override void OnMouseWheel(object sender, MouseEventArgs e)
		{
			if (CreatePolygonExtrusionOnSegmentCommandEnabled)
			{
				if (extrudeGroupSorted)
				{
					if (extrudeUnits != null)
					{
						if (extrudeUnits.Count > 0)
						{
							if (e.Delta > 0)
							{
								incSegInWait = 1;
							}
							else
							{
								incSegInWait = -1;
							}
						}
					}
				}
			}
			base.OnMouseWheel(sender, e);
		}

		/// <summary>
		/// Saves the current auto-crease state so RecoverAutoSubdCreaseFlag can put it back.
		/// </summary>
		protected void RecordAutoSubdCreaseFlag()
		{
			refAutoCreaseEnabled = new ReferenceBoolean(modelDesigner.AutoSubdCreaseEnabled);
		}

		/// <summary>
		/// Calls the toggle only when the saved and current states differ, then discards the
		/// snapshot, so a second call does nothing.
		/// </summary>
		protected void RecoverAutoSubdCreaseFlag()
		{
			if (refAutoCreaseEnabled != null)
			{
				if (refAutoCreaseEnabled.b != modelDesigner.AutoSubdCreaseEnabled)
				{
					modelDesigner.ToggleAutoSubdCreaseEnabled();
				}
				refAutoCreaseEnabled = null;
			}
		}

		/// <summary>
		/// Clears the transform value display and moves the button-down point to the current
		/// cursor, so later movement is measured from here.
		/// </summary>
		public virtual void OnSegmentCommand()
		{
			LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = null;
			LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = null;

			this.graphicWindow.selectedPresentTarget.cursorClerk.mouseBtnDownPoint = new System.Drawing.Point(this.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, this.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
			this.mouseLeftBtnDownPt = new SlimDX.Vector2((float)this.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, (float)this.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);

			modelDesigner.undoRedoManager.mouseUpPrevValueCreationBlockedFlag = true;
		}

		/// <summary>
		/// Returns before the base call in overlapping style. Plus and minus queue a segment step;
		/// any other key is stored for Update to replay. All views are updated after the base call
		/// either way.
		/// </summary>
		public override void OnAppFormKeyDown(object sender, KeyEventArgs e)
		{ 
			if (IsOverlappingStyle)
			{ 
				return;
			}

			if (LanlaNor.KeyboardControler.IsMinusKey(e.KeyCode) ||
				LanlaNor.KeyboardControler.IsPlusKey(e.KeyCode))
			{
				incSegInWait = LanlaNor.KeyboardControler.IsMinusKey(e.KeyCode) ? -1 : 1;
			}
			else
			{ 
				keyDownSender = sender;
				keyDownE = e;
			}

			base.OnAppFormKeyDown(sender, e);
			modelDesigner.graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// numSeg is -1 when no count is given. It is 0 when the redirect modifier or the option
		/// cycler is active, and otherwise the count read from the keys. A positive count rebuilds
		/// a sorted or previewed extrusion outside push-pull mode; anything else refreshes the
		/// selection state.
		/// </summary>
		private void OnAppFormKeyDownInner(Object sender, KeyEventArgs e)
		{
			if (IsOverlappingStyle)
			{ 
				return;
			}

			if (constructingExtrusion)
			{
				return;
			}

			if (!createNewPoly && !isInsetTool)
			{
				return;
			}

			int numSeg = -1;

			if (modelDesigner.graphicWindow.IsRedirectModifierActivated)
			{
				numSeg = 0;
			}
			else if (modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated)
			{
				numSeg = 0;
			}
			else
			{
				int res = BaseModelingOperation.GetNumSegsFromKeyDown(modelDesigner);
				if (res > -1)
				{
					numSeg = res;
				}
			}

			if (numSeg > 0 && createNewPoly && (extrudeGroupSorted || InPreviewMode))
			{
				if (!IsInPushPullMode)
				{
					this.CreateExtrusionOnSegmentCommand(numSeg);
				}
			}
			else
			{
				SetSelectionState();
			}

			if (numSeg < 1)
			{
				// Alt+C in push-pull mode releases the transform lock (free-move, with snapping)
				// or locks it again, as the operation cue shows.
				if (e.KeyCode == Keys.C && modelDesigner.mainForm.Key_Alt_Down && this.IsInPushPullMode)
				{
					this.pushPullTransformLockReleased = !this.pushPullTransformLockReleased;
					return;
				}

				// Ctrl with Alt toggles always-on auto-weld snapping. If an extrusion of a
				// non-bevel tool is in progress, it is first rolled back with the undo manager and
				// all extrusion state is cleared before the push-pull hook runs.
				if (e.KeyCode == Keys.ControlKey)
				{
					if (modelDesigner.mainForm.Key_Alt_Down && modelDesigner.currentOperation != this)
					{
						if (!modelDesigner.extrudePolygonOp.BothAutoWeldSnapEnabled)
						{
							this.AutoWeldAutoWeldSnapAlways = !this.AutoWeldAutoWeldSnapAlways;
							if (this.extrudeGroupSorted && this.extruded && !this.isExtrudeBevelTool)
							{
								this.ClearPushPullStateInfo();
								modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
								modelDesigner.undoRedoManager.mouseUpPrevValueCreationBlockedFlag = false;
								this.extrudeGroupSorted = false;
								this.extruded = false;
								this.ClearExtrudeUnitsArray();
								this.ConstraintExtrusionSegment();
								this.initialPoly = null;
								this.initialPoly2 = null;
								RecoverAutoSubdCreaseFlag();
								this.TotalBevelAmount = 0f;
							}
							this.OnPushPullModeChanged();
							return;
						}
					}
				}

				// With the cycler active and no Alt, a started push-pull with a released lock
				// begins a new extrusion. The move counters and extrude total restart from 0.
				if (modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated &&
					!modelDesigner.mainForm.Key_Alt_Down)
				{
					if (this.IsInPushPullMode && pushPullStarted && pushPullTransformLockReleased)
					{
						StartNewPushPullExtrusion();
						this.refPtPushPull = null;
						this.TotalExtrudeAmount = 0f;
						this.accumulatedMove = 0f;
						this.performedMove = 0f;
						this.lastScaleReading = 0;
						return;
					}
				}
			}

			// numSeg of 0 rebuilds with the current segment count. In channeled mode the redirect
			// modifier instead flips grouping and then rebuilds, and the cycler changes the
			// channel style.
			if (numSeg == 0)
			{
				if (!IsInPushPullMode)
				{
					if (this.extrudeGroupSorted && modelDesigner.undoRedoManager.HasTemperaryRecord)
					{
						if (modelDesigner.shortCutToolManager.IsAutoSubdCreaseEnabledActivated)
						{
							CreateExtrusionOnSegmentCommandCore(this.SegmentUsed);
							return;
						}
						if (this.isInChanneledOperationMode)
						{
							if (modelDesigner.graphicWindow.IsRedirectModifierActivated)
							{
								if (this.refPolygonGroupingInversed != null)
								{
									this.refPolygonGroupingInversed.b = !this.refPolygonGroupingInversed.b;
								}
								CreateExtrusionOnSegmentCommandCore(this.SegmentUsed);
								return;
							}
							else if (modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated)
							{
								CycleChannelStyle();
								return;
							}
						}
					}
					else if (this.isInChanneledOperationMode)
					{
						if (modelDesigner.graphicWindow.IsRedirectModifierActivated)
						{
							// A reference created here starts at false and is flipped right away,
							// so the first rebuild uses inverted grouping.
							if (ExternalCallAndNotUsingInternalOptions && refPolygonGroupingInversed == null)
							{
								refPolygonGroupingInversed = new ReferenceBoolean(false);
							}
							if (refPolygonGroupingInversed != null)
							{
								refPolygonGroupingInversed.b = !refPolygonGroupingInversed.b;
							}
							CreateExtrusionOnSegmentCommandCore(this.SegmentUsed);
						}
					}
				}
			}
		}

		protected virtual void OnPushPullModeChanged()
		{ }

		protected virtual void CycleChannelStyle()
		{ }

		/// <summary>
		/// Rebuilds with the current extrude total.
		/// </summary>
		protected void CreateExtrusionOnSegmentCommandCore(int extrusionDivision)
		{
			CreateExtrusionOnSegmentCommandCore(extrusionDivision, totalExtrudeAmount);
		}

		/// <summary>
		/// Does nothing unless a group is sorted and a temporary undo record exists. The bevel
		/// total and initialPoly are saved first, because clearing extrudeGroupSorted zeroes the
		/// totals. They are restored after RecoverFromTemperaryKey(true), and only then is the
		/// extrusion created and subdivided.
		/// </summary>
		protected void CreateExtrusionOnSegmentCommandCore(int extrusionDivision, float amount)
		{
			if (this.extrudeGroupSorted && modelDesigner.undoRedoManager.HasTemperaryRecord)
			{
				Segment = extrusionDivision;
				float singleBevel = this.totalBevelAmount;
				Polygon polyCenter = this.initialPoly;
				this.initialPoly2 = null;
				this.extrudeGroupSorted = false;
				this.extruded = false;
				this.ClearExtrudeUnitsArray();

				this.ClearPushPullStateInfo();

				modelDesigner.undoRedoManager.RecoverFromTemperaryKey(true);
				modelDesigner.undoRedoManager.mouseUpPrevValueCreationBlockedFlag = false;

				this.initialPoly = polyCenter;
				this.totalExtrudeAmount = amount;
				this.totalBevelAmount = singleBevel;
				
				CreateExtrude(false);
				SubdivideExtrusion(extrusionDivision);
			}
		}

		/// <summary>
		/// Push-pull and overlapping styles force one division, always rebuild, and then restore
		/// the old Segment. Otherwise it rebuilds only when enabled and the count differs from
		/// SegmentUsed, so asking for 3 when 3 is in use does nothing.
		/// </summary>
		void CreateExtrusionOnSegmentCommand(int extrusionDivision)
		{
			int oldSeg = Segment;
			if (IsInPushPullMode || IsOverlappingStyle)
			{
				extrusionDivision = 1;
				oldSeg = Segment;
			}


			if (CreatePolygonExtrusionOnSegmentCommandEnabled && this.SegmentUsed != extrusionDivision || (IsInPushPullMode || IsOverlappingStyle))
			{
				CreateExtrusionOnSegmentCommandCore(extrusionDivision);
			}
			if (IsInPushPullMode || IsOverlappingStyle)
			{
				Segment = oldSeg;
			}
		}

		protected virtual void CreateExtrude(bool exitOnDone)
		{ }

		protected void SubdivideExtrusion(int extrusionDivision)
		{ }

		/// <summary>
		/// Key releases can change modifier-dependent state, so the selection state is recomputed
		/// first.
		/// </summary>
		public override void OnAppFormKeyUp(object sender, KeyEventArgs e)
		{
			SetSelectionState();
			base.OnAppFormKeyUp(sender, e);
		}

		public override void ClearKeysStatus()
		{
			SetSelectionState();
			base.ClearKeysStatus();
		}

		public override void OnOperationChannelStart()
		{
			SetSelectionState();
			base.OnOperationChannelStart();
		}

		/// <summary>
		/// Like ExitChannelOperation, this is skipped entirely while the offset-polygon selection
		/// form is visible.
		/// </summary>
		public override void OnOperationChannelFinish()
		{
			if (modelDesigner.selectRetopoOffsetPolysForm == null ||
				!modelDesigner.selectRetopoOffsetPolysForm.Visible)
			{ 
				extrudeGroupSorted = false;
				extruded = false;
				beveled = false;
				ClearExtrudeUnitsArray();
				this.graphicWindow.RestoreCursor();
				base.OnOperationChannelFinish();
			}
		}

		/// <summary>
		/// Moves the stored button-down and push-pull points by the cursor offset, so distances
		/// measured from them are not changed by the jump.
		/// </summary>
		public override void OffsetMousePoint(System.Drawing.Point ptOld, System.Drawing.Point ptNew, int difX, int difY)
		{
			mouseLeftBtnDownPt.X += difX;
			mouseLeftBtnDownPt.Y += difY;

			if (refPtPushPull != null)
			{
				refPtPushPull.X += difX;
				refPtPushPull.Y += difY;
			}

			base.OffsetMousePoint(ptOld, ptNew, difX, difY);
		}
		#endregion

		public virtual void SetSelectionState()
		{ 
		}
	}
}
