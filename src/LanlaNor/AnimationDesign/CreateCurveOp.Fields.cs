/*
 * Holds the working state of CreateCurveOp in fields, plus two read-only accessors that reach the
 * spline's curve through the held character. The accessors are recomputed on every read, so they
 * always reflect the current character field, and each yields null instead of throwing when a link
 * in the chain is missing.
 */
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class CreateCurveOp
    {
        // State of the spline being created or edited; types from the assignments and uses in
        // the CreateCurveOp pieces.
        /// <summary>The curve object of the spline's holder (character), and its curve.</summary>
        private CurveCharacter curveCharacter
        {
            // The as cast gives null when the holder's inner character is not a CurveCharacter,
            // and a null holder also gives null.
            get { return this.character == null ? null : this.character.character as CurveCharacter; }
        }
        private Curve curve
        {
            // Only the first entry of curves is used. Count is checked first, so an empty list
            // gives null instead of an out-of-range index, while the explicit cast throws if that
            // entry is not a Curve.
            get { return this.curveCharacter == null || this.curveCharacter.curves.Count == 0 ? null : (Curve)this.curveCharacter.curves[0]; }
        }
        private ArrayList selectedCBPts;
        private UndoRedoManager undoRedoManager;
        private LanlaNor.CubicPoint capturedPt;
        private ReferenceVector3 refSnapPt_New;
        private bool modifyingExistingSpline;
        private SlimDX.Vector3 outTangent;
        private SlimDX.Vector3 inTangent;
        private bool isLineListType;
        private SlimDX.Vector3 initialPt;
        private bool inHandleHighLighted;
        private bool outHandleHighLighted;
        private bool changeMade;
        private UpdateCueInfo updateCueInfo;
        private bool lastCreatedCubicPtMousePtPassed;
        private bool cursorFallInFirstPoint;
        private LanlaNor.CBCurvePoint cpFullRoundJoint;
        private int convertStacks;
        private bool settingHeigh;
        private ReferenceVector3 refInsertPt;
        private int numPoints;
        private bool newCBPtAdded;
        private System.Drawing.Point lastCreatedCubicPtMousePt;
        private CubicPoint lastCreatedCubicPt;
        private bool isZeroCircleCenter;
        private bool isSquareType;
        private bool isRectangleType;
        private bool isFullRoundCenterJointPt;
        private bool iniTaskPerformed;
        private bool firstSnapPtDetectedOnChannelOperation;
        private bool cpturedTangentMoved;
        private int cpStart;
        private LanlaNor.CBCurvePoint cpFullRoundCircle;
        private bool chamfering;
        private float totalExtrudeScrLength;
        private int highlightedPt;
        private bool createMethodSet;
        private int capturedPt_Index;
        private bool byClicking;
        /// <summary>
        /// Both accessors above read through this field, so assigning it changes what
        /// curveCharacter and curve return on their next read.
        /// </summary>
        private CharacterHolder character;
        private CharacterHolder convertingCharacter;
        private LanlaNor.CBCurvePoint capturedCurvePt;
        /// <summary>
        /// These four lists start empty instead of null, whereas selectedCBPts has no initializer
        /// and starts null.
        /// </summary>
        private ArrayList chamferItems = new ArrayList();
        private ArrayList heightItems = new ArrayList();
        private int capturedPtIndex;
        private ArrayList scrTangentPoints = new ArrayList();
        private ArrayList scrTangentPoints_Temp = new ArrayList();
        private ReferenceVector3 refSnapPt2;
        private SlimDX.Vector3 vPosition;
        private int handleNormalColor;
    }
}
