using System.Collections;
using System.Drawing;
using System.Threading;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignGraphicWindow
	{
		// Settings and state fields the window's code and its preference/tool callers assign and read.
		public static bool VisualToolEventSuspended;
		public static float vertexSize;
		public static int marqueeStartThreshold;
		// The vertex colour tool's curvature colours start as a mesh's own (Component).
		public static Color VertexCurvatureFlatColor = Color.Gray;
		public static Color VertexCurvatureConvexColor = Color.White;
		public static Color VertexCurvatureConcaveColor = Color.Black;
		public static Color MarqueeSelectionColor;
		public static Color BrushCursorColor;
		/// <summary>The colour of checked (selected) object nodes in the trees: the form colour scheme's.</summary>
		public static Color TreeNodeCheckColor
		{
			get { return GraphicForm.FormColorScheme.TreeNodeCheckColor; }
			set { GraphicForm.FormColorScheme.TreeNodeCheckColor = value; }
		}
		public static Color modelVertexColorOriginal;
		public static Color modelSoftColorOriginal;
		public static Color modelSoftColor2Original;
		public static Color modelSilhouetteColorOriginal;
		public static Color modelSelectionColorOriginal;
		public static Color modelHighlightColorOriginal;
		public static Color modelHighlightColorOriginal2;
		public static Color modelBackFaceColorOriginal;
		// The preference form's default; the preference load keeps it at least 2.
		public static int OrthgraphicGridMinScrnInterval = 5;
		public static int FileSnapShotSize = 256;
		public static bool LoadDefaultSettingsOnStart;
		public static bool ExecutingImportNVilInstructions;
		public static bool ExecutingCompositeTool;
		public static Thread CompositeToolThread;
		public static bool evenEdgeSpacingOnCreaseSubdivisionSave;
		public static bool UseObjectOrientationInSuobjectSnapping;
		public static bool CursorSetTestingEnabled;

		public int SelectedCurveIndex;
		public int SelectedCurvePointIndex;
		public ArrayList SelectedCurvePointIndices;
		public WorldAxisPoint worldAxisPointUnderCursor;
		public float MoveSteppingValueSet;
		public bool IsRedirectModifierActivated;
		public bool ActionAffectSelectedBonesOnly;
		public bool ActionAffectSelectedSplineVerticesOnly;
		public bool supressWaterUpdate;
		/// <summary>The viewport text font of the present target being drawn (made with its device content).</summary>
		public SpriteFont spriteFont { get { return (SpriteFont)spriteFonts[CurrentPresentTarget]; } }
		/// <summary>Farthest distance from the origin at which a point is created on the grid plane: the default far view plane.</summary>
		public float pointCreateMaxRange = defaultFarViewPlanePos;
		public Character newSkinCharacter;
		public float newSkinMeshPaletteEntriesModifier;
		public string newAddedCharacterName;
		public float newAddedCharacterMeshPaletteEntriesModifier;
		public GhostSettingForm ghostSettingForm;
		public FileSoundRecordingSettingForm fileSoundRecordingSettingForm;
		public float[] snapShot_Depths;
		public float[] snapShot_DepthsBackFace;
		public ShortCutOperation executedShortcutOperation;
		public bool maintainFrameLocalPosOnCreateFrameKey;
		public bool inTweakIteration;
		public bool mouseWheelPerformed_UI;
		public bool lmbDoubleClicked_UI;
		public bool mainThreadEventBlocked;
		public float idleStartTime;
		public bool ViewNavigationHijectKeyDownCausingInputBlocked;
		public bool UIKeyStrokeSettingsChanged;
	}
}
