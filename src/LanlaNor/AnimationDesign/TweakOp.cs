/*
 * Holds the settings and derived state of a vertex tweak and brush-painting operation built on
 * BaseModelingOperation. Almost every getter picks its source in the same way: while
 * isInChanneledOperationMode is set it answers from the externalCall* fields, and otherwise from
 * the tweak control panel, the bottom bar or the keyboard. The mode property takes GetOriginalMode
 * and then applies a Shift-key override. Weight, brush radius and the cursor and highlight
 * overrides are all decided from that mode. Every brush radius goes through one stored value that
 * is rescaled to the selected viewport. The constructor hooks up the tweak control's events and
 * builds three unit-circle vertex rings.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	/// Summary description for TweakOp.
	public partial class TweakOp : BaseModelingOperation
	{
		/// <summary>
		/// The externalCall* fields decide behaviour while isInChanneledOperationMode is set. When
		/// it is clear, the getters below ignore most of them and read the tweak control or the
		/// keyboard instead.
		/// </summary>
		bool externalCallAutoSelect = false;
		bool externalCallUseExistingSelection = false;
		public int externalCallTransformStyle;
		public bool externalCallFreesRotationStyle = false;
		bool externalCallConstraintItemMove = false;
		bool externalCallFaceConstraintItemMove = false;
		bool externalCallNormalMove = false;
		bool externalCallRelax = false;
		bool externalCallPickThrough = false;
		bool externalCallRayPick = false;
		bool externalCallPointPick = false;
		bool externalCallMultiSelection = false;
		bool externalCallScaleInViewPlane = false;
		public bool externalCallManipulatorSpaceDefault;
		public bool externalCallSingleAxisConstraint = false;
		bool extercalCallStandardTweakMoveStyle;
		public bool externalCallNormalMoveRespectPolygonNormal;
		public bool softSelectionAdjustingOnChannelOperation = false;
		/// <summary>
		/// GetOriginalMode returns this only in channeled brush style when
		/// ExternalCallAndNotUsingInternalOptions holds. Any other case derives the mode from
		/// flags.
		/// </summary>
		Mode externalCallMode = Mode.move;
        
		bool externalCallBrushStyle = false;

		public CharacterHolder captruedCharacterHolder;

		private bool DropNewSelection
		{
			get
			{
				// Returns true regardless of mode or settings.
				return true;
			}
		}

		public bool SoftSelectionEnabled
		{
			get
			{
				// True if any of these holds: the designer's own soft selection is on, point
				// picking is active, a channeled non-brush call uses pick-through, or the
				// designer's current operation is polygonCreateOp.
				return (modelDesigner.SoftSelectionEnabled
					|| PointPick || (isInChanneledOperationMode && !externalCallBrushStyle && PickThrough) || modelDesigner.currentOperation == modelDesigner.polygonCreateOp); 
			}
		}
		bool PickThrough { get { return externalCallPickThrough; } }

		bool RayPick { get { return externalCallRayPick; } }

		public bool ScaleInViewPlane
		{
			get
			{
				// A channeled call fixes the value through its flag. Interactively, holding Shift
				// turns on scaling in the view plane.
				if (this.IsInChanneledOperationMode)
					return externalCallScaleInViewPlane;
				return modelDesigner.mainForm.Key_Shift_Down;
			}
		}
		public bool ExternalCallConstraintItemMove { get { return externalCallConstraintItemMove; } }
		public bool ExternalCallFaceConstraintItemMove { get { return externalCallFaceConstraintItemMove; } }

		/// <summary>
		/// Returns 0, 1 or 2 for move, rotate or scale. The bottom-bar check boxes are tested in
		/// that order and the first checked one wins, so with move and rotate both checked the
		/// result is 0. With none checked it is also 0.
		/// </summary>
		public  int TransformStyle
		{
			get
			{
				if (this.isInChanneledOperationMode)
					return externalCallTransformStyle;

				if (modelDesigner.mainForm.modellingControlBottomBar.cbxMove.Checked)
					return 0;
				if (modelDesigner.mainForm.modellingControlBottomBar.cbxRotate.Checked)
					return 1;
				if (modelDesigner.mainForm.modellingControlBottomBar.cbxScale.Checked)
					return 2;
				return 0;
			}
		}

		public bool FreesRotationStyle
		{
			get
			{
				// Only a channeled call that did not request free rotation turns it off.
				// Interactive use always allows it.
				if (this.isInChanneledOperationMode && !externalCallFreesRotationStyle)
					return false;
				return true;
			}
		}

		public bool IsInTweakMode { get { return mode == Mode.tweak; } }
		public bool InTweakMode					{ get { return mode == Mode.tweak; } }

		public Edge SelectedEdge { get { return underCursorEdge; } }

		SlimDX.Direct3D9.Line line { get { return graphicWindow.line_WD1; } }

		public enum Mode { tweak, pull, push, inflate, cave, relax, relaxUV, move, flatten, pinch, extend, morph, transform, none } 

		/// <summary>
		/// A value of -1 means no axis of the motion gizmo is selected in that slot.
		/// </summary>
		public int transformManager_motionGismo_selectedAxisIndex1 = -1;
		public int transformManager_motionGismo_selectedAxisIndex2 = -1;
		public int transformManager_motionGismo_selectedAxisIndex3 = -1;
		/// <summary>
		/// Applies the Shift override to GetOriginalMode. Interactively, Shift turns any non-tweak
		/// mode into relax, so pull with Shift gives relax. In channeled brush style, Shift swaps
		/// relax to relaxUV and any other non-tweak mode to relax. Tweak mode is never overridden.
		/// </summary>
		Mode mode
		{
			get
			{
				Mode originalMode = GetOriginalMode();
				if (isInChanneledOperationMode)
				{
                    if (externalCallBrushStyle && modelDesigner.mainForm.Key_Shift_Down)
                    {
                        if (originalMode != TweakOp.Mode.tweak)
                        {
                            if (originalMode == TweakOp.Mode.relax)
                            {
                                originalMode = TweakOp.Mode.relaxUV;
                            }
                            else
                            {
                                originalMode = TweakOp.Mode.relax;
                            }
                        }
                    }
				}
				else
				{
					if (modelDesigner.mainForm.Key_Shift_Down && originalMode != TweakOp.Mode.tweak)
						originalMode = Mode.relax;
				}
				return originalMode;
			}
		}

		/// <summary>
		/// For a channeled non-brush call the choice is inflate if normal move is set, then relax,
		/// then tweak. A channeled brush call returns externalCallMode only when internal options
		/// are not in use, and otherwise falls through. The tweak control flags are tested in a
		/// fixed order and the first set flag wins. With none set, channeled brush style gets move
		/// and everything else gets tweak.
		/// </summary>
		private Mode GetOriginalMode()
		{
			if (isInChanneledOperationMode)
			{
				if (externalCallBrushStyle)
				{

					if (ExternalCallAndNotUsingInternalOptions)
						return externalCallMode;
				}
				else
				{
					if (externalCallNormalMove)
						return TweakOp.Mode.inflate;
					else if (externalCallRelax)
						return Mode.relax;
					else
						return Mode.tweak;
				}
			}

			if (modelDesigner.mainForm.vertexModControl.tweakCtrl.Pull)
				return TweakOp.Mode.pull;
			else if (modelDesigner.mainForm.vertexModControl.tweakCtrl.Push)
				return TweakOp.Mode.push;
			else if (modelDesigner.mainForm.vertexModControl.tweakCtrl.Inflate)
				return TweakOp.Mode.inflate;
			else if (modelDesigner.mainForm.vertexModControl.tweakCtrl.Cave)
				return TweakOp.Mode.cave;
			else if (modelDesigner.mainForm.vertexModControl.tweakCtrl.Smooth)
				return TweakOp.Mode.relax;
			else if (modelDesigner.mainForm.vertexModControl.tweakCtrl.SmoothUV)
				return TweakOp.Mode.relaxUV;
			else if (modelDesigner.mainForm.vertexModControl.tweakCtrl.TweakMove)
				return TweakOp.Mode.move;
			else if (modelDesigner.mainForm.vertexModControl.tweakCtrl.Flatten)
				return TweakOp.Mode.flatten;
			else if (modelDesigner.mainForm.vertexModControl.tweakCtrl.Pinch)
				return TweakOp.Mode.pinch;
			else if (modelDesigner.mainForm.vertexModControl.tweakCtrl.Extend)
				return TweakOp.Mode.extend;
			else if (modelDesigner.mainForm.vertexModControl.tweakCtrl.Morph)
				return TweakOp.Mode.morph;
			else if (this.isInChanneledOperationMode && externalCallBrushStyle)
				return Mode.move;
			else
				return Mode.tweak;
		}
		/// <summary>
		/// True only for channeled non-brush calls.
		/// </summary>
		public bool PureVertexNormal
		{
			get
			{
				if (isInChanneledOperationMode && !externalCallBrushStyle)
					return true;
				else
					return false;
			}
		}
		public bool ScrSpace
		{
			get { return modelDesigner.mainForm.vertexModControl.tweakCtrl.ScrSpace; }
		}
		public bool PointPickShortcut
		{
			get
			{
				return externalCallPointPick;
			}
			set
			{
				modelDesigner.mainForm.vertexModControl.tweakCtrl.PointPickShortcut = value;
			}
		}
		/// <summary>
		/// In a channeled call, pick-through overrides point picking and forces it off. Otherwise
		/// the channeled value comes from the external shortcut flag.
		/// </summary>
		public bool PointPick
		{
			get
			{
				if (isInChanneledOperationMode)
				{
					if (PickThrough)
						return false;
					return PointPickShortcut;
				}
				
				return modelDesigner.mainForm.vertexModControl.tweakCtrl.PointPick;
			}
		}
		public bool SubobjectPickModeDependent
		{
			get { return !externalCallMultiSelection;}
			set { modelDesigner.mainForm.vertexModControl.tweakCtrl.SubobjectPickModeDependent = value;}
		}
		public bool SingleAxisConstraint
		{
			get
			{
				// A channeled call uses its own flag. Interactive use follows the tweak control.
				if (isInChanneledOperationMode)
					return externalCallSingleAxisConstraint;
				
				return modelDesigner.mainForm.vertexModControl.tweakCtrl.SingleAxisConstraint;
			}
		}

		public int ActionIteration
		{
			get
			{
				return modelDesigner.mainForm.vertexModControl.tweakCtrl.ActionIteration;
			}
		}

		/// <summary>
		/// Move and flatten never use cursor control. Channeled calls use it only outside brush
		/// style, and interactive use follows the tweak control.
		/// </summary>
		bool UseCursorControl
		{
			get
			{
				if ((mode == Mode.move)
					|| (mode == Mode.flatten))
					return false;
				if (isInChanneledOperationMode)
					return !externalCallBrushStyle;
				return modelDesigner.mainForm.vertexModControl.tweakCtrl.UseCursorControl;
			}
		}

		/// <summary>
		/// While this is true, ItemTransformOpOnAllTime reports false even in tweak mode.
		/// </summary>
		public bool tweaking = false;
		public bool tweakingTransformSet = false;
        bool softSelectionWheeled = false;


		public bool hasSelectionBeforeTweaking = false;


		/// <summary>
		/// The constructor fills these as unit circles around the X, Y and Z axes.
		/// </summary>
		CustomVertex.PositionColored[] boneJointVertsX = new CustomVertex.PositionColored[numBoneJointVerts];
		CustomVertex.PositionColored[] boneJointVertsY = new CustomVertex.PositionColored[numBoneJointVerts];
		CustomVertex.PositionColored[] boneJointVertsZ = new CustomVertex.PositionColored[numBoneJointVerts];

		System.Drawing.Color pullColor = System.Drawing.Color.FromArgb(70, System.Drawing.Color.Black);
		System.Drawing.Color blowColor = System.Drawing.Color.Black;
		System.Drawing.Color expandColor = System.Drawing.Color.Black;
		System.Drawing.Color smoothColor = System.Drawing.Color.Black;
		Hashtable viewportScaleInfoTable_pull = new Hashtable();
		Hashtable viewportScaleInfoTable_push = new Hashtable();
		Hashtable viewportScaleInfoTable_inflate = new Hashtable();
		Hashtable viewportScaleInfoTable_cave = new Hashtable();
		Hashtable viewportScaleInfoTable_relax = new Hashtable();
		Hashtable viewportScaleInfoTable_relaxUV = new Hashtable();
		Hashtable viewportScaleInfoTable_move = new Hashtable();
		Hashtable viewportScaleInfoTable_flatten = new Hashtable();
		Hashtable viewportScaleInfoTable_pinch = new Hashtable();
		Hashtable viewportScaleInfoTable_extend = new Hashtable();
		Hashtable viewportScaleInfoTable_morph = new Hashtable();
		/// <summary>
		/// The one stored brush radius. Every per-mode radius property below reads and writes this
		/// field, directly or through paintRadius_relax.
		/// </summary>
		float paintRadius_relax2 = 64f;
		float paintRadiusInternal2 = 64f;

		
		/// <summary>
		/// These are copied from graphicWindow in the constructor.
		/// </summary>
		System.Windows.Forms.Cursor circleCorsor_R8; 
		System.Windows.Forms.Cursor circleCorsor_R16; 
		System.Windows.Forms.Cursor circleCorsor_R32; 
		System.Windows.Forms.Cursor circleCorsor_R48; 
		System.Windows.Forms.Cursor circleCorsor_R80; 
		System.Windows.Forms.Cursor circleCorsor_R120; 
		Hashtable viewportScaleInfoTable = new Hashtable();
		int paintRadius = 64;
		float minDisplayMinutes = 2;
		int maxRenderFrame = 100;
		float minDisplayTimeInterval = 0.01f;

		ArrayList brushCursorRadius = new ArrayList();
                          
		
		AnimationDesignGraphicWindow.BrushCursor brushCursor;


		bool tweakKeyCreated = false;
		bool vertexSelectionChanged = false;

		bool painting = false;

		ViewportScaleInfo[] viewportScaleInfo = new ViewportScaleInfo[4];
		ViewportScaleInfo[] viewportScaleInfo_pull = new ViewportScaleInfo[4];                       
		ViewportScaleInfo[] viewportScaleInfo_push = new ViewportScaleInfo[4];
		ViewportScaleInfo[] viewportScaleInfo_inflate = new ViewportScaleInfo[4];
		ViewportScaleInfo[] viewportScaleInfo_cave = new ViewportScaleInfo[4];
		ViewportScaleInfo[] viewportScaleInfo_relax = new ViewportScaleInfo[4];
		ViewportScaleInfo[] viewportScaleInfo_relaxUV = new ViewportScaleInfo[4];
		ViewportScaleInfo[] viewportScaleInfo_move = new ViewportScaleInfo[4];
		ViewportScaleInfo[] viewportScaleInfo_flatten = new ViewportScaleInfo[4];
		ViewportScaleInfo[] viewportScaleInfo_pinch = new ViewportScaleInfo[4];
		ViewportScaleInfo[] viewportScaleInfo_extend = new ViewportScaleInfo[4];
		ViewportScaleInfo[] viewportScaleInfo_morph = new ViewportScaleInfo[4];

		ReferenceVector3 refBottomPaintPoint = null;

		bool paintWaiting = false;

		bool isPaintAtPoint = false;

		bool creatingPaintKey = false;

		Point paintPt;

		Vector3 cursorMove;

		Vector3 initialPaintPt;

		public bool axisConstraintSet = false;

		ReferenceVector3 refInterceptPoint = null;

		public Vertex underCursorVertex = null;
		public Edge underCursorEdge = null;         
		public Polygon underCursorPoly = null;

		public Vector3 interceptPoint = new Vector3(0f, 0f, 0f);

		Point mouseLeftBtnDownPos;

        public Vertex fetchedCursorVertex = null;
		public Edge fetchedCursorEdge = null;
		public Polygon fetchedCursorPoly = null;
		public CharacterHolder fetchedObject = null;

		bool changed = false;

		bool dragging = false;
		int mouseXSave = 0, mouseYSave = 0;
		Point mouseDownPtPrev = new Point(0, 0);
		Point cursorPrevPt;
		bool brushChangedByDragging = false;

		ArrayList componentVertexPositionRecords;

		Polygon polyCapturedOnStart = null;
		bool polyCapturedOnStartSet = false;

		Point LMBDownPt;
		Point LMBPrevPt;
		Point LMBIncreamentToPrev;
		Point LMBIncreamentToDown;

		Vector3 selectionCenter;


		bool inVertexSelectionMode = false;

		ReferencePoint RMBDownPt;

		public MouseTracer mouseTracer;
		public MouseTracerBrush mouseTracerBrush;

		private float paintRadius_relax
		{
			set
			{
				paintRadius_relax2 = value;
                foreach (AbstractGraphicWindow.PresentTarget target in graphicWindow.presentTargets)
				{
					viewportScaleInfoTable_relax[target] = new ViewportScaleInfo(target);
				}
			}
			get
			{
                AbstractGraphicWindow.PresentTarget target = graphicWindow.selectedPresentTarget;
				if ((viewportScaleInfoTable_relax[target] != null))
				{
					ViewportScaleInfo prev = (ViewportScaleInfo) viewportScaleInfoTable_relax[target];
                    ViewportScaleInfo cur = new ViewportScaleInfo(target);

					return (((cur.size / prev.size) * ((prev.scale * prev.eyeLineLength) / 
						(cur.scale * cur.eyeLineLength)) * paintRadius_relax2));
				}
				else
				{
					return paintRadius_relax2;
				}
            }
		}


		/// <summary>
		/// Like every *2 property below, this reads and writes paintRadius_relax2 directly with no
		/// viewport scaling.
		/// </summary>
		private float paintRadius_relaxUV2
		{
			set
			{
				paintRadius_relax2 = value;
			}
			get
			{
				return this.paintRadius_relax2;
			}
		}

		/// <summary>
		/// Like every non-2 per-mode property below, this forwards to paintRadius_relax. So all
		/// brush modes share one viewport-scaled radius, and setting it for one mode changes it for
		/// all.
		/// </summary>
		private float paintRadius_relaxUV
		{
			set
			{
				paintRadius_relax = value;
			}
			get
			{
				return this.paintRadius_relax;
			}
		}


		private float paintRadius_move2
		{
			set
			{
				paintRadius_relax2 = value;
			}
			get
			{
				return this.paintRadius_relax2;
			}
		}

		private float paintRadius_move
		{
			set
			{
				paintRadius_relax = value;
			}
			get
			{
				return this.paintRadius_relax;
			}
		}



		private float paintRadius_flatten2
		{
			set
			{
				paintRadius_relax2 = value;
			}
			get
			{
				return this.paintRadius_relax2;
			}
		}

		private float paintRadius_flatten
		{
			set
			{
				paintRadius_relax = value;
			}
			get
			{
				return this.paintRadius_relax;
			}
		}



		private float paintRadius_pinch2
		{
			set
			{
				paintRadius_relax2 = value;
			}
			get
			{
				return this.paintRadius_relax2;
			}
		}

		private float paintRadius_pinch
		{
			set
			{
				paintRadius_relax = value;
			}
			get
			{
				return this.paintRadius_relax;
			}
		}



		private float paintRadius_extend2
		{
			set
			{
				paintRadius_relax2 = value;
			}
			get
			{
				return this.paintRadius_relax2;
			}
		}

		private float paintRadius_extend
		{
			set
			{
				paintRadius_relax = value;
			}
			get
			{
				return this.paintRadius_relax;
			}
		}

		private float paintRadius_morph2
		{
			set
			{
				paintRadius_relax2 = value;
			}
			get
			{
				return this.paintRadius_relax2;
			}
		}

		private float paintRadius_morph
		{
			set
			{
				paintRadius_relax = value;
			}
			get
			{
				return this.paintRadius_relax;
			}
		}

		private float paintRadius_pull2
		{
			set
			{
				paintRadius_relax2 = value;
			}
			get
			{
				return this.paintRadius_relax2;
			}
		}

		private float paintRadius_pull
		{
			set
			{
				paintRadius_relax = value;
			}
			get
			{
				return this.paintRadius_relax;
			}
		}

		private float paintRadius_push2
		{
			set
			{
				paintRadius_relax2 = value;
			}
			get
			{
				return this.paintRadius_relax2;
			}
		}

		private float paintRadius_push
		{
			set
			{
				paintRadius_relax = value;
			}
			get
			{
				return this.paintRadius_relax;
			}
		}

		private float paintRadius_inflate2
		{
			set
			{
				paintRadius_relax2 = value;
			}
			get
			{
				return this.paintRadius_relax2;
			}
		}

		private float paintRadius_inflate
		{
			set
			{
				paintRadius_relax = value;
			}
			get
			{
				return this.paintRadius_relax;
			}
		}

		private float paintRadius_cave2
		{
			set
			{
				paintRadius_relax2 = value;
			}
			get
			{
				return this.paintRadius_relax2;
			}
		}

		private float paintRadius_cave
		{
			set
			{
				paintRadius_relax = value;
			}
			get
			{
				return this.paintRadius_relax;
			}
		}

		/// <summary>
		/// Maps the streamline engine's brush-mode string to a Mode. "explode" maps to inflate. A
		/// string that matches no case falls back to GetOriginalMode.
		/// </summary>
		private Mode brushMode
		{
			get
			{
				switch (modelDesigner.streamLineEngine.strBrushMode)
				{
					case "pull":
						return TweakOp.Mode.pull;
					case "push":
						return TweakOp.Mode.push;
					case "explode":
						return TweakOp.Mode.inflate;
					case "cave":
						return TweakOp.Mode.cave;
					case "smooth":
						return TweakOp.Mode.relax;
					case "smoothUV":
						return TweakOp.Mode.relaxUV;
					case "flatten":
						return TweakOp.Mode.flatten;
					case "pinch":
						return TweakOp.Mode.pinch;
					case "extend":
						return TweakOp.Mode.extend;
					case "move":
						return TweakOp.Mode.move;
					case "morph":
						return TweakOp.Mode.morph;
				}
				return GetOriginalMode();
			}
		}

		/// <summary>
		/// Dispatches on brushMode to a per-mode radius. Because those all share paintRadius_relax,
		/// the brush modes listed here get the same scaled value. For tweak, transform and none,
		/// the setter changes nothing and the getter returns paintRadiusInternal2.
		/// </summary>
		private float paintRadiusInternal
		{
			set
			{
				Mode m = brushMode;
				switch (m)
				{
					case TweakOp.Mode.pull:
					{
						paintRadius_pull = value;
						break;
					}
					case TweakOp.Mode.push:
					{
						paintRadius_push = value;
						break;
					}
					case TweakOp.Mode.inflate:
					{
						paintRadius_inflate = value;
						break;
					}
					case TweakOp.Mode.cave:
					{
						paintRadius_cave = value;
						break;
					}
					case TweakOp.Mode.relax:
					{
						paintRadius_relax = value;
						break;
					}
					case TweakOp.Mode.relaxUV:
					{
						paintRadius_relaxUV = value;
						break;
					}
					case TweakOp.Mode.move:
					{
						paintRadius_move = value;
						break;
					}
					case TweakOp.Mode.flatten:
					{
						paintRadius_flatten = value;
						break;
					}
					case TweakOp.Mode.pinch:
					{
						paintRadius_pinch = value;
						break;
					}
					case TweakOp.Mode.extend:
					{
						paintRadius_extend = value;
						break;
					}
					case TweakOp.Mode.morph:
					{
						paintRadius_morph = value;
						break;
					}
				}
			}

			get
			{
				Mode m = brushMode;
				switch (m)
				{
					case TweakOp.Mode.pull:
					{
						return paintRadius_pull;
					}
					case TweakOp.Mode.push:
					{
						return paintRadius_push;
					}
					case TweakOp.Mode.inflate:
					{
						return paintRadius_inflate;
					}
					case TweakOp.Mode.cave:
					{
						return paintRadius_cave;
					}
					case TweakOp.Mode.relax:
					{
						return paintRadius_relax;
					}
					case TweakOp.Mode.relaxUV:
					{
						return paintRadius_relaxUV;
					}
					case TweakOp.Mode.move:
					{
						return paintRadius_move;
					}
					case TweakOp.Mode.flatten:
					{
						return paintRadius_flatten;
					}
					case TweakOp.Mode.pinch:
					{
						return paintRadius_pinch;
					}
					case TweakOp.Mode.extend:
					{
						return paintRadius_extend;
					}
					case TweakOp.Mode.morph:
					{
						return paintRadius_morph;
					}
				}
				return paintRadiusInternal2;
			}
		}


        bool EvenBrushWeight
        {
            get
            {
                // Returns false regardless of mode or settings.
                return false;
            }
        }

		bool BrushStyleWeight 
		{
			get
			{
					// Returns true regardless of mode or settings.
					return true;
			}
		}

        int BrushStylePos
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.tweakCtrl.BrushStyle;
            }
        }

		/// <summary>
		/// A channeled non-brush call uses fixed strengths: 1 for normal move, else 0.5 with Caps
		/// Lock down or 0.1 without. Otherwise stylus pressure, when enabled, is clamped to [0,1],
		/// so 1.3 gives 1 and -0.2 gives 0. Without a stylus the per-mode weight comes from the
		/// tweak control. The choice uses GetOriginalMode, so the Shift relax override does not
		/// change which weight is read. Tweak mode yields 0.
		/// </summary>
		float Weight
		{
			get
			{
				if (isInChanneledOperationMode && !externalCallBrushStyle)
				{
					if (externalCallNormalMove)
					{
						return 1f;
					}
					else
					{
						if (modelDesigner.mainForm.Key_CapsLock_Down)
							return 0.5f;
						return 0.1f;
					}
				}
				float returnValue = 0;
				if (AbstractGraphicWindow.UseStylusPressure)
				{
					returnValue = System.Math.Max(0, System.Math.Min(1, AbstractGraphicWindow.StylusPressure));
				}
				else
				{
					switch (GetOriginalMode())
					{
						case Mode.pull:
						{
							returnValue = modelDesigner.mainForm.vertexModControl.tweakCtrl.PullWeight;
							break;
						}
						case Mode.push:
						{
							returnValue = modelDesigner.mainForm.vertexModControl.tweakCtrl.PushWeight;
							break;
						}
						case Mode.move:
						{
							returnValue = modelDesigner.mainForm.vertexModControl.tweakCtrl.MoveWeight;
							break;
						}
						case Mode.inflate:
						{
							returnValue = modelDesigner.mainForm.vertexModControl.tweakCtrl.InflateWeight;
							break;
						}
						case Mode.cave:
						{
							returnValue = modelDesigner.mainForm.vertexModControl.tweakCtrl.CaveWeight;
							break;
						}
						case Mode.relax:
						{
							returnValue = modelDesigner.mainForm.vertexModControl.tweakCtrl.SmoothWeight;
							break;
						}
						case Mode.relaxUV:
						{
							returnValue = modelDesigner.mainForm.vertexModControl.tweakCtrl.SmoothUVWeight;
							break;
						}
						case Mode.flatten:
						{
							returnValue = modelDesigner.mainForm.vertexModControl.tweakCtrl.FlattenWeight;
							break;
						}
						case Mode.pinch:
						{
							returnValue = modelDesigner.mainForm.vertexModControl.tweakCtrl.PinchWeight;
							break;
						}
						case Mode.extend:
						{
							returnValue = modelDesigner.mainForm.vertexModControl.tweakCtrl.ExtendWeight;
							break;
						}
						case Mode.morph:
						{
							returnValue = modelDesigner.mainForm.vertexModControl.tweakCtrl.MorphWeight;
							break;
						}
					}
				}
				return returnValue;
			}
		}


		/// <summary>
		/// Subscribes to the tweak control's mode-change and Apply events and gives it the
		/// brush-size increase and decrease callbacks. It then builds the three bone-joint rings.
		/// </summary>
		public TweakOp(ModelDesigner modelDesigner)
			: base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxTweakVertex, modelDesigner.mainForm.vertexModControl.tweakCtrl)
		{
			helpKeyString = @"Topics\Modeling\Vertex Section\Mesh Vertex\Tweak.htm";
			gbxSettings = this.modelDesigner.mainForm.vertexModControl.tweakCtrl.gbxMain;
			
			isNormalSleepMethod = false;

			this.modelDesigner.mainForm.vertexModControl.tweakCtrl.onModeChanged += new TweakCtrl.OnModeChanged(OnModeChanged);
			this.modelDesigner.mainForm.vertexModControl.tweakCtrl.btnApply.Click += new EventHandler(btnApply_Click);

			this.modelDesigner.mainForm.vertexModControl.tweakCtrl.increaseBrushSize = IncreaseBrushSize;
			this.modelDesigner.mainForm.vertexModControl.tweakCtrl.decreaseBrushSize = DecreaseBrushSize;

			circleCorsor_R8 = graphicWindow.circleCorsor_R8; 
			circleCorsor_R16 = graphicWindow.circleCorsor_R16; 
			circleCorsor_R32 = graphicWindow.circleCorsor_R32; 
			circleCorsor_R48 = graphicWindow.circleCorsor_R48; 
			circleCorsor_R80 = graphicWindow.circleCorsor_R80; 
			circleCorsor_R120 = graphicWindow.circleCorsor_R120; 

			// Ring 0 lies in the YZ plane, ring 1 in XZ and ring 2 in XY. Every point is coloured
			// with pullColor, which is black at alpha 70.
			for (int i = 0; i < 3; i++)
			{
				CustomVertex.PositionColored[] boneJointVerts = null;
				switch (i)
				{
					case 0:
					{
						boneJointVertsX = new CustomVertex.PositionColored[numBoneJointVerts];
						boneJointVerts = boneJointVertsX;
						break;
					}
					case 1:
					{
						boneJointVertsY = new CustomVertex.PositionColored[numBoneJointVerts];
						boneJointVerts = boneJointVertsY;
						break;
					}
					case 2:
					{
						boneJointVertsZ = new CustomVertex.PositionColored[numBoneJointVerts];
						boneJointVerts = boneJointVertsZ;
						break;
					}
				}
				for (int j = 0; j < numBoneJointVerts; j++)
				{

					// Dividing by numBoneJointVerts - 1 makes the last point land on 2π, the same
					// position as the first, so the ring closes. For example, 5 points give a step
					// of π/2 at angles 0, π/2, π, 3π/2 and 2π.
					float step = (float)(2 * System.Math.PI) / (numBoneJointVerts - 1f);
					float u = j * step;
					Vector3 posVect = Vector3.Zero;
					switch (i)
					{
						case 0:
						{
							posVect = new Vector3(0f, (float)System.Math.Cos(u), (float)System.Math.Sin(u));
							break;
						}
						case 1:
						{
							posVect = new Vector3((float)System.Math.Sin(u), 0f, (float)System.Math.Cos(u));
							break;
						}
						case 2:
						{
							posVect = new Vector3((float)System.Math.Cos(u), (float)System.Math.Sin(u), 0f);
							break;
						}
					}
					boneJointVerts[j].Position = posVect;
					boneJointVerts[j].Color = pullColor.ToArgb();
				}
			}
		}

		public override ArrayList GetOperationCueStrs()
		{
			return new ArrayList() { "Brush size<>RMB+drag", "Relax<>Shift", "Opposite effect<>Alt" };
		}

		/// <summary>
		/// Each shorter overload forwards to the next longer one and fills the added parameters
		/// with false. This one sets point pick and multi-selection to false.
		/// </summary>
		public void SetExternalCallSettings(bool externalCallAutoSelect, bool externalCallUseExistingSelection, int externalCallTransformStyle, bool externalCallFreesRotationStyle, bool externalCallConstraintItemMove, bool externalCallNormalMove, bool externalCallRelax, bool externalCallFaceConstraintItemMove, bool externalCallPickThrough, bool externalCallRayPick)
		{
			SetExternalCallSettings(externalCallAutoSelect, externalCallUseExistingSelection, externalCallTransformStyle, externalCallFreesRotationStyle, externalCallConstraintItemMove, externalCallNormalMove, externalCallRelax, externalCallFaceConstraintItemMove, externalCallPickThrough, externalCallRayPick, false, false);
		}

		public void SetExternalCallSettings(bool externalCallAutoSelect, bool externalCallUseExistingSelection, int externalCallTransformStyle, bool externalCallFreesRotationStyle, bool externalCallConstraintItemMove, bool externalCallNormalMove, bool externalCallRelax, bool externalCallFaceConstraintItemMove, bool externalCallPickThrough, bool externalCallRayPick, bool externalCallPointPick, bool externalCallMultiSelection)
		{
			SetExternalCallSettings(externalCallAutoSelect, externalCallUseExistingSelection, externalCallTransformStyle, externalCallFreesRotationStyle, externalCallConstraintItemMove, externalCallNormalMove, externalCallRelax, externalCallFaceConstraintItemMove, externalCallPickThrough, externalCallRayPick, externalCallPointPick, externalCallMultiSelection, false);
		}

		/// <summary>
		/// Adds two more false arguments and calls the fifteen-parameter overload.
		/// </summary>
		public void SetExternalCallSettings(bool externalCallAutoSelect, bool externalCallUseExistingSelection, int externalCallTransformStyle, bool externalCallFreesRotationStyle, bool externalCallConstraintItemMove, bool externalCallNormalMove, bool externalCallRelax, bool externalCallFaceConstraintItemMove, bool externalCallPickThrough, bool externalCallRayPick, bool externalCallPointPick, bool externalCallMultiSelection, bool externalCallScaleInViewPlane)
		{
			SetExternalCallSettings(externalCallAutoSelect, externalCallUseExistingSelection, externalCallTransformStyle, externalCallFreesRotationStyle, externalCallConstraintItemMove, externalCallNormalMove, externalCallRelax, externalCallFaceConstraintItemMove, externalCallPickThrough, externalCallRayPick, externalCallPointPick, externalCallMultiSelection, externalCallScaleInViewPlane, false, false);
		}


        #region Mode wrappers

		/// <summary>
		/// Channeled calls never work on subobjects in all modes. Interactively they do only when
		/// cursor control is off and the mode is not tweak.
		/// </summary>
		bool WorkOnSubobjectsInAllModes
		{
			get
			{
				if (isInChanneledOperationMode)
					return false;
				else
				{
					if (UseCursorControl)
						return false;
					else if (mode != Mode.tweak)
						return true;
					else
						return false;
				}
			}
		}


		/// <summary>
		/// Every branch returns false, so the flipped effect is off in all modes and in both
		/// channeled and interactive use.
		/// </summary>
		bool effectFlipped
		{
			get
			{
				if ((mode == Mode.move)
					|| (mode == Mode.flatten))
					return false;
                if (isInChanneledOperationMode)
                    return false;
                return false;
			}
		}

		bool showFallOutCircle
		{
			get
			{
				// A channeled non-brush call always shows the falloff circle. Otherwise the tweak
				// control decides.
				if (isInChanneledOperationMode && !externalCallBrushStyle)
				{
					return true;
				}
				else
				{
					return modelDesigner.mainForm.vertexModControl.tweakCtrl.ShowFallOutCircle;
				}
			}

		}

		#endregion

		public bool HasVerticesInPainting
		{
			// A null or empty record list both count as having no vertices.
			get {return (componentVertexPositionRecords != null) && (componentVertexPositionRecords.Count > 0);}
		}

        bool usingUpdatePainting = true;

		#region Overrides

		public override bool VertexShouldPresented
		{
			get
			{
				// Vertices are shown in vertex object mode, or whenever the designer's soft
				// selection is on.
				if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
					return true;
				return modelDesigner.SoftSelectionEnabled;
			}
		}
		public override bool ItemSelectionOpLocked
		{
			get
			{
				return true;
			}
		}

		public override bool ItemTransformOpOnAllTime
		{
			get
			{
				// Transform stays on only in tweak mode and only when no tweak is in progress.
				return (mode == Mode.tweak) && !tweaking;
			}
		}

		public override bool ItemTransformOpLocked
		{
			get
			{
				return mode != Mode.tweak;
			}
		}

		public override bool ManipulatorRederBlocked
		{
			get
			{
				// Blocked while any vertex, edge or polygon has been fetched under the cursor, or
				// whenever the mode is not tweak.
				return ((fetchedCursorVertex != null)
					|| (fetchedCursorEdge != null)
					|| (fetchedCursorPoly != null)
					|| (mode != Mode.tweak));
			}
		}

		public override bool HilightItemUnDefined
		{
			get
			{
				// Highlighting is left undefined in tweak mode unless point picking is active.
				return (mode == Mode.tweak && !PointPick);
			}
		}

		public override bool ItemHighlightBlocked
		{ 
			get { 
				// Brush modes always block item highlighting. Tweak mode defers to the base
				// operation.
				if (mode != Mode.tweak)
					return true;
				return base.ItemHighlightBlocked;
			}
		}

		public override bool MouseWheelZoomViewDisabled
		{ 
			get { 
				// Returns true in every case.
				return true;
			}
		}

		bool CanUpdateSurfaceDeform
		{
			get
			{
				// True only for a channeled non-brush call that requests normal move.
				if (isInChanneledOperationMode && !externalCallBrushStyle && externalCallNormalMove)
					return true;
				else
					return false;

			}
		}
		#endregion
    }
}
