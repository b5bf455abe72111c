/*
 * Holds the state that the UV window's partial files share: the Direct2D, Direct3D9 and GDI+
 * drawing resources, the colours and brushes built from them, the cursors, the texture view state,
 * and the current tool and mouse state. UpdateRenderTarget fills the render fields and brushes
 * whenever the client size changes. UpdateBrushColor recolours those brushes in place.
 * DisposeRenderObjects releases them on a rebuild, after a failed build and on close. Several
 * members are computed properties that read toolbar buttons, menu items and text boxes directly,
 * so they show the controls' current state rather than a stored copy.
 */
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapForm
    {
        // The constructor (UVUnwrapForm.Members.cs) makes the cursors, the free-form manipulator and
        // the UV window with its colours (CreateUVWindow); UpdateRenderTarget makes the Direct2D objects
        // and brushes on the first render.

        // The window the UV layout is drawn in, and the drawing resources (Direct2D on it, GDI+ as fallback).
        internal System.Windows.Forms.Control ctrlUVWindow;
        /// <summary>
        /// UpdateRenderTarget replaces this on every rebuild. DisposeRenderObjects disposes it but
        /// leaves the field set, so a non-null value does not mean the factory is still usable.
        /// </summary>
        internal SlimDX.Direct2D.Factory factory;
        private SlimDX.DirectWrite.Factory writeFactory;
        /// <summary>
        /// Bound to the form's Handle, with a pixel size equal to the client size at the moment it
        /// was built.
        /// </summary>
        private SlimDX.Direct2D.WindowRenderTarget renderTarget;
        internal SlimDX.Direct2D.BitmapRenderTarget bitmapTarget;
        /// <summary>
        /// This is the last client size a target was built for, and UpdateRenderTarget rebuilds
        /// only when ClientSize differs from it. Its default is 0x0, so a first call made while the
        /// client area is 0x0 builds nothing.
        /// </summary>
        private System.Drawing.Size renderTargetSize;
        /// <summary>
        /// This stays false until the first successful build. After that, every rebuild sets
        /// FullRenderInWait instead.
        /// </summary>
        private bool renderTargetInitialized;
        /// <summary>
        /// Once this is true, UpdateRenderTarget returns at once. Nothing shown here ever sets it
        /// back to false.
        /// </summary>
        private bool renderFailed;
        /// <summary>
        /// This is the only render field that DisposeRenderObjects sets back to null.
        /// </summary>
        private SlimDX.Direct2D.Bitmap finalD2DBitmap;
        /// <summary>
        /// Disposed by DisposeRenderObjects and cleared, together with srcBitmap, on every rebuild.
        /// </summary>
        private SlimDX.Direct2D.Bitmap txBitmap2D;
        private SlimDX.DirectWrite.TextFormat textFormat;
        internal SlimDX.Direct2D.StrokeStyle strokeStyle_Solid;
        internal SlimDX.Direct2D.StrokeStyle strokeStyle_Dash;
        private SlimDX.Direct2D.StrokeStyle strokeStyle_Dot;
        /// <summary>
        /// The device objects are released only while useSlimDX3D is true.
        /// </summary>
        internal SlimDX.Direct3D9.Device device;
        internal SlimDX.Direct3D9.Line line_Grid;
        /// <summary>
        /// CreateVertexTexture builds this as a 4x4 solid white texture, and vertexTextureLocked as
        /// a lockIniSize square with only its border opaque. Each call disposes the previous
        /// textures before building new ones.
        /// </summary>
        internal SlimDX.Direct3D9.Texture vertexTexture;
        internal SlimDX.Direct3D9.Texture vertexTextureLocked;
        private SlimDX.Direct3D9.Texture textureUsing;
        /// <summary>
        /// Dispose3DDeviceObjects sets only this device field back to null.
        /// </summary>
        private SlimDX.Direct3D9.Texture textureUsed;
        private System.Drawing.Graphics graphics;
        private System.Drawing.Graphics drawingGraphics;
        private System.Drawing.Graphics imageGraphics;
        private System.Drawing.Bitmap drawingBitmap;
        private System.Drawing.Bitmap presentBitmap;
        private bool useSlimdx;
        /// <summary>
        /// UpdateRenderTarget reads this to decide whether to recreate the device objects, and
        /// DisposeRenderObjects reads it to decide whether to release them. Changing it between a
        /// build and a release therefore changes which device objects get recreated and which get
        /// released.
        /// </summary>
        private bool useSlimDX3D;
        private bool drawDisabled;

        // Brushes
        private SlimDX.Direct2D.SolidColorBrush myBrush;
        private SlimDX.Direct2D.SolidColorBrush gridBrush;
        /// <summary>
        /// DisposeRenderObjects releases this brush and every brush listed after it through
        /// testBrush only when edgeBrush is non-null.
        /// </summary>
        internal SlimDX.Direct2D.SolidColorBrush edgeBrush;
        internal SlimDX.Direct2D.SolidColorBrush seamBrush;
        internal SlimDX.Direct2D.SolidColorBrush edgeSelectedBrush;
        internal SlimDX.Direct2D.SolidColorBrush vertexBrush;
        internal SlimDX.Direct2D.SolidColorBrush vertexSelectedBrush;
        internal SlimDX.Direct2D.SolidColorBrush vertexSoftSelectedBrush;
        internal SlimDX.Direct2D.SolidColorBrush vertexOverlapBrush;
        internal SlimDX.Direct2D.SolidColorBrush polyBrush;
        internal SlimDX.Direct2D.SolidColorBrush islandBrush;
        /// <summary>
        /// These four brushes are created on renderTarget, not bitmapTarget, so they belong with
        /// drawing onto the window target.
        /// </summary>
        private SlimDX.Direct2D.SolidColorBrush selectionBrush1;
        private SlimDX.Direct2D.SolidColorBrush selectionBrush2;
        private SlimDX.Direct2D.SolidColorBrush linkBrush1;
        private SlimDX.Direct2D.SolidColorBrush linkBrush2;
        private SlimDX.Direct2D.SolidColorBrush manipulatorBrush1;
        private SlimDX.Direct2D.SolidColorBrush manipulatorBrush2;
        internal SlimDX.Direct2D.SolidColorBrush pelt_ControlLine_Brush;
        internal SlimDX.Direct2D.SolidColorBrush pelt_Controlstring_Brush;
        private SlimDX.Direct2D.SolidColorBrush pelt_EdgeTension_Brush;
        private SlimDX.Direct2D.SolidColorBrush pelt_EdgeTensionShrunk_Brush;
        /// <summary>
        /// Created on renderTarget and disposed outside the edgeBrush group.
        /// </summary>
        private SlimDX.Direct2D.SolidColorBrush textBrush;

        // Colours
        private System.Drawing.Color gridColor;
        internal System.Drawing.Color lineColor;
        internal System.Drawing.Color seamColor;
        internal System.Drawing.Color lineColor_Selected;
        internal System.Drawing.Color overlappingColor;
        internal System.Drawing.Color polyColor;
        /// <summary>
        /// This is the alpha given to both polyBrush and islandBrush through Color.FromArgb, which
        /// throws for values outside 0 to 255. A throw during a build is caught by
        /// UpdateRenderTarget, which then sets renderFailed.
        /// </summary>
        internal int polyColorOpacity;

        // Cursors
        private System.Windows.Forms.Cursor brushCursor;
        private System.Windows.Forms.Cursor normalCursor;
        private System.Windows.Forms.Cursor moveCursor;
        private System.Windows.Forms.Cursor rotateCursor;
        private System.Windows.Forms.Cursor scaleCursor;
        private System.Windows.Forms.Cursor vertexCursor;
        private System.Windows.Forms.Cursor uvWeldCursor;
        private System.Windows.Forms.Cursor panViewCursor;
        private System.Windows.Forms.Cursor zoomViewCursor;
        private System.Windows.Forms.Cursor moveCursorU;
        private System.Windows.Forms.Cursor moveCursorV;
        private System.Windows.Forms.Cursor scaleCursorU;
        private System.Windows.Forms.Cursor scaleCursorV;
        private System.Windows.Forms.Cursor circleCorsor_R8;
        private System.Windows.Forms.Cursor circleCorsor_R16;
        private System.Windows.Forms.Cursor circleCorsor_R32;
        private System.Windows.Forms.Cursor circleCorsor_R48;
        private System.Windows.Forms.Cursor circleCorsor_R80;
        private System.Windows.Forms.Cursor circleCorsor_R120;

        // Textures shown under the layout
        private ArrayList textures;
        private int textureIndex;
        private System.Drawing.Bitmap txBitmap;
        private ArrayList txBitmaps;
        private System.Drawing.Color[,] originalColors;
        internal System.Drawing.Size textureSize;
        internal System.Drawing.Point offset;
        private System.Drawing.Point tilePt;
        private bool tileCaptured;
        private float brightness;
        private float brightnessInernal;
        private float highWidthAspect;
        private SlimDX.Vector2 monitorScale;

        // View, tools and items
        private ViewOption viewOption;
        /// <summary>
        /// FormClosed disposes this without a null check.
        /// </summary>
        private FreeFormManipulator freeFormManipulator;
        // The sub-object mode follows the checked mode button (vertex when none other is).
        internal ObjectMode objectMode { get { return cbxEdge.Checked ? ObjectMode.edge : cbxPolygon.Checked ? ObjectMode.polygon : cbxIsland.Checked ? ObjectMode.island : ObjectMode.vertex; } }
        /// <summary>
        /// ReplaceButtons adds one CheckBoxTwin to this list for each control it wraps, except
        /// btnApplyTargetTD. The field has no initializer, so it must be assigned before
        /// ReplaceButtons runs.
        /// </summary>
        private ArrayList cbts;
        private ArrayList topControls;
        /// <summary>
        /// ReplaceMenus sets this from the converted mainMenu1. It stays null if the conversion
        /// throws before that assignment.
        /// </summary>
        private System.Windows.Forms.MenuStrip menuStrip1;
        private object underCursorUVVertex;
        private object previousClickedUVVertex;
        private object underCursorUVEdge;
        private object previousClickedUVEdge;
        internal object islandDragMoveInfo;
        private SlimDX.Vector2 freeFormFunctionPoint;
        private SlimDX.Vector2 accumulatedScale;
        internal SlimDX.Vector2 selectedItemMassCenter;
        private float rotatedAngle;
        private float performedRotationAngle;
        private int brushRadius;
        private System.Drawing.Rectangle selectionRect;
        private string lblTotalPointsText;
        private string lblSelectedPointsText;
        private System.Windows.Forms.RadioButton mouseDownToolRDBButton;
        private bool mouseDownToolRDBButtonChecked;

        // Mouse state
        internal int mouseX;
        internal int mouseY;
        internal int mouseDownX;
        private int mouseDownY;
        private ReferencePoint refLastCursorPt;
        internal ReferencePoint edgeDetectFreezePt;
        internal bool leftMoustBtnDown;
        internal bool rightMouseBtnDown;
        private bool middleMouseBtnDown;
        private bool drawSelectionRect;
        private bool mouseMoveBlocked;
        private bool hasSelectionBeforeMBDown;
        private bool selectMoveKeyCreated;
        private bool moveThresholdSkipped;
        private bool brushDragging;
        private bool objectBrushed;
        internal bool itemPosChanged;
        private bool isAnySelectionOperatorKeyDownOnLMBDown;
        private bool inRelaxingMode;
        internal bool inFreeFormMode { get { return rdbFreeForm.Checked; } }
        private bool inVertexMoveMode { get { return rdbMove.Checked; } }
        // A press on an item may drag it in the move and free-form tools.
        private bool inDragManipulationMode { get { return inVertexMoveMode || inFreeFormMode; } }
        internal bool updateOnMouseUpOnly { get { return mnuUpdateOnMouseUpOnly.Checked; } }
        private bool formMinized;
        internal bool FlipStateUpdateNeeded;

        // Pending redraws
        internal bool FullRenderInWait;
        private bool drawBaseABSInWait;
        /// <summary>
        /// Created on bitmapTarget in pink and released as part of the edgeBrush group.
        /// </summary>
        internal SlimDX.Direct2D.SolidColorBrush testBrush;

        // Settings mirrored into viewOption
        // The texel density panel's Resolution, Padding and Target Texel Density; a box holding no
        // number gives the panel's first value.
        internal int textureResolution { get { int value; return int.TryParse(txtRes.Text, out value) ? value : 1024; } }
        /// <summary>
        /// Only text that fails to parse falls back to the default. For example, "-4" gives -4 and
        /// "abc" gives 16.
        /// </summary>
        internal int textureMargin { get { int value; return int.TryParse(txtMargin.Text, out value) ? value : 16; } }
        /// <summary>
        /// Parsed with the current culture's number format, so a decimal separator that does not
        /// match that culture fails to parse and gives 12.
        /// </summary>
        internal float targetTexelDensity { get { float value; return float.TryParse(txtTargetTD.Text, out value) ? value : 12; } }
        /// <summary>
        /// Starts on.
        /// </summary>
        private bool showTexture = true;
        // The tile hot spots (island drag, pack into a tile) work while the tile grid is shown.
        private bool showUdimGrid { get { return mnuShowTileGrid.Checked; } }
        private SlimDX.Direct3D9.Texture selectedTexture;
        private System.Drawing.Bitmap srcBitmap;
        private ArrayList txBitmapSizes;
        /// <summary>
        /// Starts as an empty list, unlike cbts, which has no initializer.
        /// </summary>
        private ArrayList toolRdbs = new ArrayList();
        private string thisText;
        private SlimDX.Vector2 vOffset;
        private SlimDX.Vector2 vSizeInternal;
        private SlimDX.Vector2 freeFormFunctionScale;
        private bool usepresentBitmap;
        private bool imageBindingUpdateDisabled;

        // Rotation stepping state for My3DUtil.ComputeIncreaseValue_Rotate
        private float angleSnapValue;
        private float totalRotationAngle;
        private int lastScaleReading;

        // More mouse state
        private bool mouseLeftBtnDown;
        private bool mouseRightBtnDown;
        private bool mouseMiddleBtnDown;
        private bool mouseX1BtnDown;
        private bool mouseX2BtnDown;
        private bool mouseIniMoved;
        internal bool lmbDoubleClicked;
        private bool cursorPtReset;
        /// <summary>
        /// FormClosing sets this before FormClosed disposes the manipulator and render objects.
        /// Nothing shown here sets it back to false.
        /// </summary>
        private bool frmClosed;
        internal bool movingItems;
        private bool selectComponentPerformedOnLMBDown;
        private bool canChangeToRectSelectOnLMBMove;
        private int mouseOverX;
        private int mouseOverY;
        private float mouseRightButtonDownTimeSave;
        // Pixels the cursor must travel from the press before a drag becomes a rectangle selection.
        private int rectSelectMinSize = 3;
        private System.Drawing.Point cursorPosOnLoad;
        // Which sides (negative/positive X and Y) a vertex selection may extend to
        private bool nX;
        private bool pX;
        private bool nY;
        private bool pY;
    }
}
