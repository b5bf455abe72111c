using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The designer's option and colour settings that the preference form and the preference
    /// load/save code of the graphic window read and write, and the small state its tools share.
    /// </summary>
    public partial class ModelDesigner
    {
        // Edge colours (held as Color); those the preference form applies start at its designed label colour.
        public static Color HardEdgeColor = Color.Green;
        public static Color HardEdgeColorInactive;
        public static Color HardenSoftenFlaggedEdgeColor = Color.Green;
        public static Color CreationEdgeColor = Color.Green;
        public static Color CreaseEdgeThickColor = Color.Green;
        public static Color CreaseEdgeThinColor = Color.Green;
        public static Color OpenEdgeColor = Color.Green;
        public static Color TextureObjEdgeColor;

        // Edge and guide colours (held as ARGB).
        public static int EdgeNormalColor1;
        public static int EdgeNormalColor2;
        public static int EdgeNormalColorInactive;
        public static int EdgeNormalColor1Instance;
        public static int EdgeNormalColor2Instance;
        public static int EdgeNormalColorInactiveInstance;
        public static int EdgeColorFreeze;
        public static int EdgeColorInObjectMode;
        public static int EdgeColorInObjectModeInactive;
        public static int EdgeUVSeamColor;
        public static int GuidLineColor = Color.Cyan.ToArgb();

        // Grid axes and hierarchy lines; the axes start red, green and blue at the preference
        // form's alpha.
        public static int GridAxisColorX = Color.Red.ToArgb();
        public static int GridAxisColorY = Color.Lime.ToArgb();
        public static int GridAxisColorZ = Color.Blue.ToArgb();
        public static int GridAxisAlpha = 100;
        public static int GridAxisWidthSet = 2;
        public static int HierarchyLineColor = Color.Yellow.ToArgb();
        public static int HierarchyLineColorOriginal = Color.Yellow.ToArgb();
        public static int HierarchyLineColorAlpha = 100;
        public static int HierarchArrowSizeSet = 16;

        // Key stroke display. Sizes start at the preference form's designed values.
        public static float KeyStrokeColorAlpha;
        public static float KeyStrokeColorAlpha_UI;
        public static float KeyStrokeIconScale = 0.5f;
        public static float KeyStrokeIconScale_UI = 0.5f;
        public static Color KeyStrokeColorBtns;
        public static Color KeyStrokeColorBtns1_UI;
        public static Color KeyStrokeColorBtns2_UI;
        public static Color KeyStrokeColorCircle;
        public static Color KeyStrokeColorCircle_UI;
        public static Color KeyStrokeColorKeys;
        public static Color KeyStrokeColorKeys1_UI;
        public static Color KeyStrokeColorKeys2_UI;

        // Auto save.
        public static bool AutoSaveEnabled;
        public static int AutoSaveTimeInterval = 10;
        public static int MaxNumAutoSaveFiles;

        // Subdivision.
        public static int startupSubdivisionLevel = 2;
        public static int PresetSubdivisionLevel;
        public static int SubdivisionIncreaseCapLevel = 2;
        public static int MaxSubdPolyNumber;

        // Selection, hotkey and mouse options.
        public static bool AllowSuobjectTypeHotkeyToggleBetweenObjectType;
        public static bool AllowSuobjectTypeHotkeyToggleBetweenPreviousType;
        public static bool AutoSelectLoopcutEdges;
        public static bool AutoSelectUnhiddenObjects;
        public static bool DisableSnappingBySpace;
        public static bool DoubleLMBClickEdgeForHoleSelection;
        public static bool MultiSelectionDisabledOnModeChanged;
        public static bool MultiSelectionTurnedOffOnModeChanged;
        public static bool MultiSelectionDisabledIfSelectionExisting;
        public static bool OcclusionSelectionSnappingIncludeRetopoReferenceObjects;
        public static bool RMBActionCancelEnabled;
        public static bool SwitchMarqueeSelectThroughFromMMBToLMB;
        public static bool SwitchPaintSelectFromMMBToLMB;
        public static bool SwitchSimilarFacingSelectFromMMBToLMB;
        public static float SelectSimilarThreshold;
        public static bool useSmallMouseSelectionAllowance;
        public static bool useExtraTinyMouseSelectionAllowance;

        // Modelling tool options.
        public static int EdgeDoubleLoopSlideConstraintStyle;
        public static int MinMouseMoveExtrusionThresholdSet = 6;   // the preference form's default, until preferences are read
        public static int PolygonExtrusionAutoWeldThreshAngle = 30;
        public static float RelaxDefaultWeight;
        public static float RelaxLoopDefaultWeight;
        public static bool SurfaceAlignIsDefaultCircularize;
        public static bool UseSplineDirectionStripStyle;
        public static int streamLineSelectionRotationSpeed;
        public static float StreamLineClickEventTiming = 0.15f;
        public static float StreamLineDelayEventTiming = 0.5f;
        public static float StreamLineMBEventTiming;

        // Materials, files and messages.
        public static bool MatCapAssignmentUndoRedoEnabled;
        public static bool MatCapDragDropAssignmentWorksOnlyOnSelectedObjects;
        public static bool LoadSceneWarningMsgDisabled;
        public static bool OptimizePolygonsWithOverlapFacesOnExporting;
        public static bool ShowFormatOptionsOnImportExport;
        public static bool UpdateCharacterScrRectsInSeperateThread;

        // Axis indices of the box parameters (width along X, height along Y, length along Z).
        public const int widthAxisIndex = 0;
        public const int heightAxisIndex = 1;
        public const int lenthAxisIndex = 2;

        // Debug points and lines the tools collect for display.
        public static ArrayList testPts = new ArrayList();
        public static ArrayList testPtsBold = new ArrayList();
        public static ArrayList testLinePts = new ArrayList();

        // Shared per-designer state.
        public bool loadingScene;
        public bool updateScrData_Forced;
        public bool modeChanged_MultiSelection;
        public bool TransformationValueDisplayEnabled;
        public string snappingEnabledString;
        public string snappingString;
        public List<string> snappingStrings = new List<string>();
        public ReferencePoint refPt_HotToolsList;
        public ReferencePoint BooleanCursorPt;
        public Matrix selectedPresentTargetMatVP;
        public WorldAxisModifyInfo worldAxisModifyInfo;
    }
}
