using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A geo edge with its neighbouring faces.
    /// </summary>
    public struct EdgeFaceInfo
    {
        /// <summary>
        /// The edge these neighbour-face fields describe; the cut point list is ordered along it
        /// from Vertex0 to Vertex1.
        /// </summary>
        public FaceEdge faceEdge;
        /// <summary>
        /// The sorted(from Vertex0 to Vertex1) FaceCutPointHolder list.
        /// </summary>
        public System.Collections.ArrayList sortedFaceCutPointHolders;
        /// <summary>
        /// For the option 'bool union, bool subtract,..',the border edges are not at internal position.
        /// </summary>
        public bool isBooleanBorderEdge;
    }
    /// <summary>
    /// local: X Y Z same with parent
    /// world: X Y Z same with World
    /// Between: X direction = Gismo to selection bounding center direction, Y direction = hence Between , Z direction = hence Y and X   
    /// </summary>
    public enum GismoOrientStyle
    {
        /// <summary>
        /// Orientation is resolved per gizmo use, so adding a member means every place that builds
        /// the gizmo axes must handle it.
        /// </summary>
        local,
        world,
        Between,
        /// <summary>
        /// Axes follow the screen rather than any scene frame.
        /// </summary>
        screen
    }
    /// <summary>
    /// The returned items should be RadialMenuItemPath objects
    /// </summary>
    public interface IRadialMenuProvider
    {
        /// <summary>
        /// The lists are untyped ArrayLists, so callers cast each item and a wrong element type
        /// only fails at run time.
        /// </summary>
        System.Collections.ArrayList GetMenuUnits();
        System.Collections.ArrayList GetMenuItems();
        System.Collections.ArrayList GetMenuUnitGroupItems();
        RadialMenuUnit CreateUserMenuUnit(string menuID, string menuName, RadialMenuUnit.ElementType elementType, bool isChild);
        RadialMenuUnit CreateUserMenuUnit(string menuName, RadialMenuUnit.ElementType elementType, bool isSubobjectSet, bool isAllModesSet);
        void Remove(RadialMenuUnit radialMenuUnit);
        /// <summary>
        /// Takes the unit list and the group list together, matching what GetMenuUnits and
        /// GetMenuUnitGroupItems return.
        /// </summary>
        void Restore(System.Collections.ArrayList menuUnits, System.Collections.ArrayList menuUnitGroupItems);
        void UpdateOnStreamLineToolContentsChanged();
        void UpdateOnCompositeToolContentsChanged();
        void OnSettingFormClosed();
        System.Collections.ArrayList GetRadialMenuUnitGroups();
        void SetRadialMenuUnitGroups(ArrayList groups);
    }
    /// <summary>
    /// Contract every editor tool implements so hotkeys, mouse bindings, smart tips and the
    /// customize list can treat tools alike.
    /// </summary>
    public interface ITool
    {
        /// <summary>
        /// SaveCurrentStates, ClearSavedStates and RestoreFromSaveStates form one snapshot cycle;
        /// restore relies on a prior save.
        /// </summary>
        void SaveCurrentStates();
        void ClearSavedStates();
        void RestoreFromSaveStates();
        /// <summary>
        /// Keys is a params array, so a call with no keys is legal and leaves the tool without a
        /// hotkey.
        /// </summary>
        void InitializeHotKeys(bool enabled, bool canShowInSmartTips, params Keys[] keys);
        void ResetHotKeys();
        string GetGroupName();
        System.Drawing.Color GetGroupColor();
        string GetToolIDName();
        string GetToolName();
        string GetToolDisplayText();
        string GetToolShortName();
        string GetDescription();
        string GetHotKeyString();
        /// <summary>
        /// The original hotkey values are kept apart from the current ones so ResetHotKeys and the
        /// customize list can show or return to them.
        /// </summary>
        string GetOriginalHotKeyString();
        void SetLabelColor(System.Drawing.Color color, System.Drawing.Color foreColor);
        bool CanShowInCustomizeList();
        bool CanShowOnSmartTips();
        bool CanNeverShowOnSmartTips();
        void SetShowOnSmartTipsStatus(bool canShowOnSmartTips);
        bool IsEnabled();
        bool EnableStatusCanBeCustomized();
        void SetEnabledStatus(bool enabled);
        ArrayList GetOriginalHotKeys();
        ArrayList GetHotKeys();
        /// <summary>
        /// New hotkeys are passed untyped; the count is expected to stay within GetMaxNumHotKeys.
        /// </summary>
        void SetHotKeys(ArrayList hotKeysNew);
        int GetMaxNumHotKeys();
        bool CanHotKeyBeCustomized();
        bool IsHotKeyCustomizedNotRecommended();
        /// <summary>
        /// Tells whether the tool may still be activated when it has no hotkey assigned.
        /// </summary>
        bool CanActivateWithZeroKey();
        MouseButtons GetOriginalMouseButton();
        MouseButtons GetMouseButton();
        void SetMouseButtons(MouseButtons mouseButton);
        bool CanMouseButtonBeCustomized();
        bool UsingMouseButton();
        bool UsingMouseScroll();
        bool IsMouseButtonUndifined();
        bool HasRedirectFunction();
        /// <summary>
        /// Executable is the gate to check before Execute.
        /// </summary>
        bool Executable();
        void Execute();
        bool ModeMatched();
        bool ExcludedToStreamLineToolCommandMapping();
        System.Windows.Forms.Label GetToolNameLabel();
        System.Windows.Forms.Label GetHotkeysLabel();
        string GetElementTypeString();
    }
    /// <summary>
    /// The interface for the option control associated with stream line tool, cleave tool and utility tool.
    /// </summary>
    public interface IToolOptionControl
    {
        ToolOptionControl GetToolOptionControl();
        bool AutoShowStreamLineToolOptionDialog();
        bool ControlPositionUnchangedInFloatForm();
        void SetCtrlSticky(bool val);
        void SetAutoShowStreamLineToolOptionDialog(bool val);
        void SetControlPositionUnchangedInFloatForm(bool val);
        string DisplayTitleName();
    }
    /// <summary>
    /// IUndoRedo defines the interface doing Undo or Redo action.
    /// GetActionDescriptions will get str array (count:Undo, array content|count:Redo, array content).
    /// </summary>
    public interface IUndoRedo
    {
        /// <summary>
        /// For undo or redo, returns the descriptions of the pending actions in that direction.
        /// </summary>
        ArrayList GetActionDiscriptions(bool forUndo);
        /// <summary>
        /// passes is how many steps are undone or redone in one call.
        /// </summary>
        void DoAction(int passes, bool forUndo);
    }
    public delegate void OnUnitSettingChanged();
    /// <summary>
    /// Interface defining for the vertex selection tool group.
    /// </summary>
    public interface IVertexSelector
    {
        /// <summary>
        /// Is dragging to select region mode??
        /// </summary>
        bool IsWindowSelectionStyle();
        /// <summary>
        /// The selection region should be displayed with the style defined in DesignerLookPath
        /// </summary>
        SlimDX.Direct3D9.Line GetVertexSelectionLine();
        /// <summary>
        /// Second line object drawn with the selection region, kept apart from the front one.
        /// </summary>
        SlimDX.Direct3D9.Line GetVertexSelectionLine_Back();
        /// <summary>
        /// The vertex selection operation begins.
        /// </summary>
        void OnVertexSelectionOpBegin(VertexSelectionOperation op);
        /// <summary>
        /// The vertex selection operation ends.
        /// </summary>
        void OnVertexSelectionExit(VertexSelectionOperation op);
        /// <summary>
        /// Cursor needs to be updated.
        /// </summary>
        void ResetCursor();
        void SetSingleSelectionCursor(int x, int y);
        void SetClosingCursor();
        /// <summary>
        /// finish and exit tell whether the drag is ending, so selection can be done live or only
        /// once at the end.
        /// </summary>
        bool CanDoRealTimeSelection(bool finish, bool exit);
        bool IsRaycastSelection(MouseButtons mouseBtn);
        bool middleMouseDownSingleSelection();
        bool SelectVertexAtPoint(System.Drawing.Point pt, System.Windows.Forms.MouseEventArgs e);
        /// <summary>
        /// raycast decides whether hidden vertices are left out by a ray test.
        /// </summary>
        void SelectVertexFromRectangle(System.Drawing.Rectangle rect, System.Drawing.Region region, bool raycast);
        void SelectVertexFromCircle(SlimDX.Vector2 centerPt, float radius, bool raycast);
        /// <summary>
        /// The bounding rectangle of all rects is passed as well so one coarse test can come before
        /// the per-rectangle ones.
        /// </summary>
        void SelectVertexFromRetangles(RectangleF boundingRect, System.Drawing.RectangleF[] rects, System.Drawing.Region region, bool raycast);
        void OnSelectionPerformed();
        void SetSelectionRegionPoints(System.Drawing.Point[] pts, MouseButtons mouseBtn);
    }
    /// <summary>
    /// The faces and internal edges of one polygon
    /// </summary>
    public struct PolygonFaceInfo
    {
        /// <summary>
        /// faces, faceNormals and internalEdges describe one polygon; a normal is expected per
        /// face.
        /// </summary>
        public Face[] faces;
        public FaceEdge[] internalEdges;
        public ArrayList flatFaceGroups;
        public SlimDX.Vector3[] faceNormals;
        public ArrayList faceCutPointHolders;
        public ModelDesigner.BooleanPolygonGroup booleanPolyGroup;
    }
    /// <summary>
    /// Per-polygon flags used by cutting, boolean and snapping tools.
    /// </summary>
    public struct PolygonModelingAidInfo
    {
        public bool isInner;
        public bool isOuter;
        public ArrayList cuts;
        public bool cut;
        public bool OnPositiveSide;
        public bool onCutPlane;
        public Polygon.GeoProfile geoProfile;
        public bool snappingExcludeFlag;
    }
    public struct PolygonRegionInfo
    {
        /// <summary>
        /// Region is a GDI+ object that holds an unmanaged handle, so copies of this struct share
        /// one region.
        /// </summary>
        public float scale;
        public System.Drawing.Region region;
    }
    /// <summary>
    /// Screen presentation and ray hit info of one polygon
    /// </summary>
    public struct PolygonScrPresentInfo
    {
        /// <summary>
        /// Hit face and edge are indices into the polygon's arrays; U and V are the hit's texture
        /// coordinates.
        /// </summary>
        public int rayIntersetFaceIndex;
        public int rayIntersetFaceEdgeIndex;
        public float rayIntersetPointTxU;
        public float rayIntersetPointTxV;
        public SlimDX.Vector3 rayIntersetPoint;
        public bool renderVisible;
        public System.Drawing.RectangleF scrRect;
        /// <summary>
        /// numScrPts counts the screen points used: scrPt0 to scrPt3 first, and extraScrPts for any
        /// beyond four.
        /// </summary>
        public int numScrPts;
        public System.Drawing.PointF scrPt0;
        public System.Drawing.PointF scrPt1;
        public System.Drawing.PointF scrPt2;
        public System.Drawing.PointF scrPt3;
        public System.Drawing.PointF[] extraScrPts;
    }
    /// <summary>
    /// Callback set a primitive creation tool implements while the user drags out a shape.
    /// </summary>
    public interface PrimitiveCreator
    {
        void OnActionStart(bool temporaryKey);
        /// <summary>
        /// cancel is true when the action is abandoned rather than committed.
        /// </summary>
        void OnActionFinish(bool cancel);
        void OnValueChanged(object sender, float valOld, float valNew);
        /// <summary>
        /// Maps cursor travel to an extrusion amount.
        /// </summary>
        float ComputeExtrudeAmountFromMouseMove(float cursorMove);
        /// <summary>
        /// Redirect the WindowProc function to mGraphicWindow
        /// </summary>
        BaseGraphicWindow GetGraphicWindow();
    }
    /// <summary>
    /// The face and edges associated with one vertex
    /// </summary>
    public struct VertexFaceInfo
    {
        public bool outsideCutRange;
        public ArrayList faceEdges;
        public ArrayList faces;
        /// <summary>
        /// List of FaceCutPointHolder.Arraylist of vertices that ...
        /// </summary>
        public ArrayList arEmptyFaceGroupVertices;
        public ModelDesigner.FaceCutPointHolder faceCutPointHolder;
        /// <summary>
        /// Vertex position in the unfolded layout.
        /// </summary>
        public SlimDX.Vector3 vPosUnfold; // postion of a vertex
    }
    /// <summary>
    /// Mirror or symmetry computing info
    /// </summary>
    public struct VertexGeoSymmetryInfo
    {
        /// <summary>
        /// Should keep its position during mirroring
        /// </summary>
        public bool isSymmetryCenter;
        /// <summary>
        /// only in negative side could do mirroring 
        /// </summary>
        public bool isSymmetryNegative;
        /// <summary>
        /// Only in positive side could do mirroring 
        /// </summary>
        public bool isSymmetryPositive;
        /// <summary>
        /// Index of the mirrored partner vertex in the same vertex list.
        /// </summary>
        public int matchingSymmetricVertexIndex;
    }
    /// <summary>
    /// The Surface Slot is used to redirecting the hit face of Surface Slide action to the next face
    /// </summary>
    public struct VertexModelingAidInfo
    {
        /// <summary>
        /// The suitable distance for surface soft selection tool. Its value depends on the distance along dragging to the hitPoint.
        /// </summary>
        public float surfaceSofltSelectionDistance;
        /// <summary>
        /// Flags per vertex that keep it out of snapping or mark it for auto weld.
        /// </summary>
        public bool snappingExcludeFlag;
        public bool autoWeldFlag;
    }
    public struct VertexRenderingInfo
    {
        // the world position for rendering. here the vertex will be scaled with ew/editRegionRadius so that the gizmo could jut in the vertex center.
        public SlimDX.Vector3 worldPositionRender;
        /// <summary>
        /// after transform ,world position of vertex own, used when scale vertices in mirrorScalingMode.
        /// </summary>
        public SlimDX.Vector3 worldPositionRenderVertex;
        /// <summary>
        /// The projected position on screen.
        /// </summary>
        public SlimDX.Vector3 projPosition;
        /// <summary>
        /// The vertex buffer index.
        /// </summary>
        public int renderBufferPos;
        /// <summary>
        /// Separate buffer index for the UV-map vertex buffer.
        /// </summary>
        public int renderBufferPosUV;
        /// <summary>
        /// A noise offset for vertex color. This noise makes the vertex color more real.
        /// </summary>
        public float noise;
        public bool uvmapingSelected;
        /// <summary>
        /// cached for getSimilarity 
        /// </summary>
        public float toPaintCenterLength;
        /// <summary>
        /// Packed colours stored as int.
        /// </summary>
        public int skinWeightColor;
        public int color;
    }
}
