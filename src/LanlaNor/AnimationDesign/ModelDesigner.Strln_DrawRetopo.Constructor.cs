/*
 * Sets up the Draw Mesh retopology tool, a class nested inside ModelDesigner and built on
 * StrLn_BuiltInTool. Field initializers create the empty ArrayList and Hashtable working stores
 * and the RTF-formatted help snippets. The constructor then replaces the inherited help strings
 * with their "2" variants, builds the sub-tools and the dot system, and points the drawMeshControl
 * delegates at this instance's handlers. It goes on to assemble helpText, set the base-class
 * behaviour flags and subscribe the control's context-menu items. Anything thrown inside the try
 * block is swallowed unless AbstractGraphicWindow.DebugingStatic is set, and the menu
 * subscriptions after that block still run when it fails.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using SlimDX;

using SlimDX.Direct3D9;

using System.Threading;




namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Summary description for ModelDesigner.
    /// </summary>
    /// 

    public partial class ModelDesigner : IVertexSelector
    {

        public partial class Strln_DrawRetopo : StrLn_BuiltInTool
        {

            #region variables

            /// <summary>
            /// Held as a System.Drawing.Point, so it carries integer coordinates; it starts at (0,
            /// 0) until other code assigns it.
            /// </summary>
            System.Drawing.Point VHPt = new System.Drawing.Point(0, 0);


            /// <summary>
            /// Every collection in this block is a non-generic ArrayList or Hashtable. Items are
            /// stored as object and each reader has to cast them back, so a wrong cast fails only
            /// at run time, not at compile time.
            /// </summary>
            ArrayList maskedPts = new ArrayList();


            /// <summary>
            /// Normal lines and guide lines keep separate highlight lists, matching the separate
            /// normal-line and guide-line menu actions wired in the constructor.
            /// </summary>
            ArrayList highlightedLines = new ArrayList();
            ArrayList highlightedGuideLines = new ArrayList();


            /// <summary>
            /// chCurves and the Hashtable beside it form a pair; the Save, FromFile and LastUsed
            /// fields further down repeat the same list-plus-table pattern.
            /// </summary>
            ArrayList chCurves = new ArrayList();
            Hashtable chCurve_spline_table = new Hashtable();


            /// <summary>
            /// Fixed bounds of 2 and 1000; nothing in this constructor changes them.
            /// </summary>
            int minGroupLineNum = 2;
            int maxGroupLineNum = 1000;
            ArrayList groupLines = new ArrayList();
            ArrayList groupLines2 = new ArrayList();

            /// <summary>
            /// Starts as NaN rather than as a number. NaN compares unequal to every value, itself
            /// included, so a check on this field has to use float.IsNaN instead of ==.
            /// </summary>
            float splineInsertPos = float.NaN;

            ArrayList excludeKeys = new ArrayList();


            /// <summary>
            /// Left null by its declaration and created near the end of the constructor's try
            /// block, so it stays null if an earlier step in that block throws.
            /// </summary>
            UndoRedoManager undoRedoManager;
            bool externalUndoRedoLinked = true;



            /// <summary>
            /// Like undoRedoManager, it is only created inside the constructor's try block and
            /// receives this instance.
            /// </summary>
            MousePointRecord mousePointRecord;


            /// <summary>
            /// The help snippets use RTF control words: \b turns bold on, \b0 turns it off and
            /// \line starts a new line. The doubled backslashes in the C# source become single
            /// backslashes in the string.
            /// </summary>
            string str_RESUME = "\\b RESUME\\b0  " + "\\line" + "   --Resume the drawing of a drawn line, \\b Caps-Lock+RMB-Click\\b0  the line near any of its two ends. Then continue its drawing or \\b RMB\\b0  click another line to \\b connect\\b0. " + "\\line" + "   --To \\b exit\\b0  extending mode, \\b RMB\\b0  click. " + "\\line" + "   --When extending a line, tap \\b Ctrl+Caps-Lock\\b0  will \\b terminate\\b0  current extending and create a \\b new line\\b0  starting from the last point of the last extending line, the new line will be in extending mode." + "\\line" + "   --If the line to be resumed is created from a spline, the line will be turned back into \\b spline\\b0  instead of extending. To not to turn back into spline, press down additional key \\b Ctrl\\b0." + "";

            string str_JOIN = "\\b JOIN\\b0  " + "\\line" + "   --Join two lines by connecting one end of the clicked line to the nearest end of another line." + "";

            string str_BREAK = "\\b BREAK\\b0  " + "\\line" + "   --Break a line into two at click point." + "";

            string str_CLOSE = "\\b CLOSE\\b0  " + "\\line" + "   --Close an open line." + "";


            string str_REFINE = "\\b REFINE\\b0  " + "\\line" + "   --Refine a line, one level subdivision. Click the line with this option On. It only works in retopo mode. The refined line will be projected onto the reference object." + "";


            string str_REMOVE = "\\b REMOVE\\b0  " + "\\line" + "   --Remove a line, \\b Shift+RMB\\b0  click at it. Or click \\b Delete\\b0  key while the line is highlighed." + "";

            string str_MASK = "\\b MASK\\b0  " + "\\line" + "   --Mask provides the way to exclude some line intersection points in line intersecting testing and snappings in related line operations. " + "\\line" + "   --To create a mask, \\b LMB\\b0  click with this option on. A mask can be moved by dragging it. To remove, \\b RMB\\b0." + "";


            string str_IMPORT = "\\b IMPORT\\b0  " + "\\line" + "   --Import lines from selected or all visible scene splines. If lines are imported from scene splines, vertex snapping will be checked automatically so new mesh can join to existing mesh." + "";

            /// <summary>
            /// Like the other str_ snippets, this one goes through RemoveRTF when helpText is
            /// built. Field initializers run before the constructor body, so every snippet already
            /// holds its text by then.
            /// </summary>
            string str_AUTOWELDTHRESHOLD = "\\b AUTO-WELD-THRESHOLD\\b0  " + "\\line" + "   --The auto weld threshold is used to weld the generated vertices within new mesh. " + "\\line" + "   --It can be adjusted while this option is turned on. \\b LMB+Drag\\b0  for value adjusting.  \\b MMB-Click\\b0  for resetting to zero. " + "\\line" + "   --If not used, to avoid any accidental welding, set this value to zero." + "";


            string str_Color = "\\b Color\\b0  " + "\\line" + "   --Adjust vertex curvature/AO color map scale value of the retopo reference object provided the object's vertex curvature/AO color settings has been set up through this tool, vertex mode > Geometry > Vertex Color. " + "\\line" + "   --\\b LMB+Drag\\b0  for curvature scale value adjusting.  \\b MMB-Click\\b0  for resetting curvature value to 4. " + "\\line" + "   --\\b Shift+LMB+Drag\\b0  for AO scale value adjusting.  \\b Shift+MMB-Click\\b0  for resetting AO value to -0.5." + "";


            /// <summary>
            /// The last snippet declared here. It still appears in helpText, as item 18.
            /// </summary>
            string str_SETVIEW = "\\b SETVIEW\\b0  " + "\\line" + "   -- Hotkey: \\b Alt+C\\b0." + "\\line" + "   -- \\b LMB\\b0 : Align to under cursor surface or line normal." + "\\line" + "   -- \\b MMB\\b0 : Best fit." + "\\line" + "   -- \\b RMB\\b0 : Set focus point." + "\\line" + "   -- \\b Alt+Ctrl+LMB\\b0 : Toggle symmetry plane visible." + "\\line" + "   -- \\b Alt+Ctrl+RMB\\b0 : Cycle symmetry plane axis." + "";


            /// <summary>
            /// Three lists sharing the FromFile suffix: curves, splines and spline targets.
            /// </summary>
            ArrayList chCurvesFromFile = new ArrayList();
            ArrayList chSplinesFromFile = new ArrayList();
            ArrayList chSplineTargetsFromFile = new ArrayList();

            /// <summary>
            /// A second list-and-table pair with the Save suffix, declared with the same types as
            /// chCurves and chCurve_spline_table.
            /// </summary>
            ArrayList chCurvesSave = new ArrayList();
            Hashtable chCurve_spline_tableSave = new Hashtable();

            bool hiddenLinePtsHighlightEnabled = true;
            /// <summary>
            /// True for every new instance; nothing in the constructor clears it.
            /// </summary>
            bool firstTimeActivation = true;

            ArrayList scrFinalPts = new ArrayList();
            ArrayList scrLines = new ArrayList();

            float idleTimeThreshold = 0.2f;

            /// <summary>
            /// A third list-and-table pair, this one with the LastUsed suffix. The constructor
            /// separately wires a mnuImportLastUsed menu item.
            /// </summary>
            ArrayList chCurvesUsedInLastRun = new ArrayList();
            Hashtable chCurve_spline_tableLastUsed = new Hashtable();

            ArrayList masks = new ArrayList();
            ArrayList testPts = new ArrayList();

            ArrayList scrTangentPoints = new ArrayList();
            ArrayList scrTangentPoints_Temp = new ArrayList();

            /// <summary>
            /// -1 lies outside the index range of any list, so it cannot be mistaken for index 0.
            /// </summary>
            int isolatedSplintPtIndex = -1;

            ArrayList ar_curveDrawMouseEventArgsInWait = new ArrayList();
            ArrayList TemporaryAddedLinePoints = new ArrayList();

            Hashtable tb_ch_L = new Hashtable();

            float weldTresholdRenderPeriod = 1f;

            ArrayList quadPolyHolders = new ArrayList();

            /// <summary>
            /// TimeSpan(1, 1, 1) is one hour, one minute and one second, so the stored moment
            /// starts 3661 seconds before construction rather than at the current time.
            /// </summary>
            DateTime performingMultiPatchesStartTime = DateTime.Now - new TimeSpan(1, 1, 1);

            /// <summary>
            /// Plain ArrayList instances are not synchronized, so any access to these two lists
            /// from more than one thread needs its own locking.
            /// </summary>
            ArrayList arIntersectPts_SideThread_Standard = new ArrayList();
            ArrayList arIntersectPts_SideThread_N = new ArrayList();

            /// <summary>
            /// The only public field in this block, so code outside the class can read or replace
            /// createdMeshPolys directly.
            /// </summary>
            public ArrayList createdMeshPolys = new ArrayList();

            /// <summary>
            /// The seed is the millisecond part of the clock, a value from 0 to 999. Two instances
            /// seeded with the same millisecond value produce the same sequence.
            /// </summary>
            Random rnd = new Random(DateTime.Now.Millisecond);

            #endregion
            /// <summary>
            /// Passes modelDesigner to the StrLn_BuiltInTool constructor. C# runs this class's
            /// field initializers first, then the base constructor, then this body, so every field
            /// above exists when the body starts.
            /// </summary>
            public Strln_DrawRetopo(ModelDesigner modelDesigner) : base(modelDesigner)
            {



                // The inherited str_ strings are overwritten before helpText is built. helpText
                // reads str_DRAW, str_CUT, str_TRANSFORM, str_EXTRUDE, str_FILL, str_BRIDGE,
                // str_PATCH, str_TWEAK and the three Mesh strings, so moving these assignments
                // below it would put the earlier values into the help.
                str_MeshTweak = str_MeshTweak2;
                str_MeshBrush = str_MeshBrush2;
                str_MeshCut = str_MeshCut2;

                str_TWEAK = str_TWEAK2;
                str_DRAW = str_DRAW2;



                str_EXTRUDE = str_EXTRUDE2;
                str_PATCH = str_PATCH2;
                str_BRIDGE = str_BRIDGE2;
                str_FILL = str_FILL2;
                str_CUT = str_CUT2;
                str_TRANSFORM = str_TRANSFORM2;



                // The try block stops at its first exception. Later steps in it, such as toolName,
                // the flags, undoRedoManager, mousePointRecord and mbSimulator, then keep their
                // default values.
                try
                {
                    // The four numbered sub-tools and the dot system each receive this instance.
                    // That is why they are built here: a field initializer cannot reference this.
                    streamLineTool_0 = new StreamLineTool_0(this);
                    streamLineTool_1 = new StreamLineTool_1(this);
                    streamLineTool_2 = new StreamLineTool_2(this);
                    streamLineTool_3 = new StreamLineTool_3(this);

                    dotSystem = new DotSystem(this);

                    // toolOptionControl is the same drawMeshControl whose delegate fields are
                    // assigned next.
                    toolOptionControl = modelDesigner.streamLineEngine.drawMeshControl;

                    autoShowStreamLineToolOptionDialog = true;
                    autoShowStreamLineToolOptionDialogAllways = true;


                    // Each delegate field on drawMeshControl is bound to a method of this
                    // instance, so the control calls back into this tool. Assigning with =
                    // replaces whatever delegate the field held before, so the last tool
                    // constructed owns these callbacks.
                    modelDesigner.streamLineEngine.drawMeshControl.undo = new DrawMeshControl.Undo(UndoLine);

                    modelDesigner.streamLineEngine.drawMeshControl.redo = new DrawMeshControl.Redo(RedoLine);

                    // The scene-level pair reuses the Undo and Redo delegate types of the
                    // line-level pair but points at UndoScene and RedoScene.
                    modelDesigner.streamLineEngine.drawMeshControl.undoScene = new DrawMeshControl.Undo(UndoScene);

                    modelDesigner.streamLineEngine.drawMeshControl.redoScene = new DrawMeshControl.Redo(RedoScene);

                    // Import and ImportFromScene share the DrawMeshControl.Import delegate type,
                    // so both methods have the same signature.
                    modelDesigner.streamLineEngine.drawMeshControl.import = new DrawMeshControl.Import(Import);

                    modelDesigner.streamLineEngine.drawMeshControl.importScene = new DrawMeshControl.Import(ImportFromScene);

                    modelDesigner.streamLineEngine.drawMeshControl.addRetopoReference = new DrawMeshControl.AddRetopoReference(AddRetopoReference);

                    modelDesigner.streamLineEngine.drawMeshControl.symmetryCut = new DrawMeshControl.SymmetryCut(SymmetryCut);

                    // convertToMesh points at btnConvertLinesToMesh_Click, the same method that is
                    // later subscribed to btnConvertLinesToMesh.Click.
                    modelDesigner.streamLineEngine.drawMeshControl.convertToMesh = new DrawMeshControl.ConvertToMesh(btnConvertLinesToMesh_Click);

                    // btnHelp_Click is reached through this delegate only: the control's own
                    // btnHelp.Click handler calls it, so a click toggles the help once.
                    modelDesigner.streamLineEngine.drawMeshControl.toggleTxtHelpVisible = new DrawMeshControl.ToggleTxtHelpVisible(btnHelp_Click);

                    modelDesigner.streamLineEngine.drawMeshControl.onOptChanged = new DrawMeshControl.OnOptChanged(OnOptChanged);

                    modelDesigner.streamLineEngine.drawMeshControl.onOptionControlEnter = new DrawMeshControl.OnOptionControlEnter(OnOptionControlEnter);

                    modelDesigner.streamLineEngine.drawMeshControl.setTxtHotkeyVisible = new DrawMeshControl.SetTxtHotkeyVisible(SetTxtHotkeyVisible);

                    modelDesigner.streamLineEngine.drawMeshControl.onControlSizeChanged = new DrawMeshControl.OnControlSizeChanged(OnControlSizeChanged);

                    // helpText is assembled once, here. Each str_ snippet goes through RemoveRTF
                    // and gets a numbered prefix and a \r\n separator, except str_MeshCut, which
                    // ends the string. Strings are immutable, so later changes to the str_ fields
                    // do not alter this text.
                    helpText = "Draw grid lines to create polygons. The mesh will be created by tapping Enter/(Alt+Enter) keys or clicking MMB mouse button.\r\n" +

                        "  To extend the existing mesh, draw lines from the existing mesh vertices. If a line is drawn from an existing mesh vertex, the open edges of this vertex will be treated as lines by the program when generating new mesh.\r\n" +

                        "  Lines will be drawn on reference object(which must not be selected in scene) or on viewport plane depending on retopo mode enabled or not.\r\n" +

                        "  When using Enter to generate mesh. Only polygons with less than 7 edges can be generated if polygons to be generated are more than one. To ensure correct result, it is recommended that the edge length is more than 5 pixels long, which can be observed on those edges parallel to the screen.\r\n" +

                        "  When using Alt+Enter to generate mesh, viewport camera direction is used for projecting lines onto a plane for processing. The grid lines should be in a shape close to flat, not too much 3D so all the polygons will face the camera, or the result may not be as expected. This method is generally more reliable for correct result and it can generate polygons with more than 6 edges.\r\n" +

                        "  Caps-Lock key is used extensively. It may not be able for some people to use. Fortnuately it is customizable.It is the default hotkey of this tool, Customize > Tools > Common Shortcut Tools > Redirect Modifier. Just change it to any other key and use that key instead.\r\n" +

                        "  If want to disable snapping during an operation while mouse button being pressed, press down Alt key. If want to disable snapping to mesh vertex/edge only, press down Space key.\r\n" +

                        "  A right click context menu is provided for another way of accessing tools. It can only be brough up in Draw mode. Some tools only available in the context menu.\r\n" +

                        "  There are three option tools, Draw_Mesh_Tool LMB/MMB/RMB_Simulator. It is used in conjunction with Draw Mesh tool. The pressing and releasing of its hotkeys are used to simulate mouse button's pressing and releasing. Default Key: A, S and D. This makes it possible not have to use mouse buttons in most cases. This can be useful when fingers tired or uncomfortable. It can be enabled in the right click context menu.\r\n" +

                        "  To turn its interface on/off, tap Home key or do it in the right click context menu.\r\n" +

                        "  WAYS:\r\n" +

                        "      1-- " + RemoveRTF(str_DRAW) + "\r\n" +


                        "      2-- " + RemoveRTF(str_RESUME) + "\r\n" +

                        "      3-- " + RemoveRTF(str_JOIN) + "\r\n" +

                        "      4-- " + RemoveRTF(str_BREAK) + "\r\n" +

                        "      5-- " + RemoveRTF(str_REFINE) + "\r\n" +

                        "      6-- " + RemoveRTF(str_CLOSE) + "\r\n" +

                        "      7-- " + RemoveRTF(str_CUT) + "\r\n" +

                        "      8-- " + RemoveRTF(str_TRANSFORM) + "\r\n" +

                        "      9-- " + RemoveRTF(str_REMOVE) + "\r\n" +


                        "      10-- " + RemoveRTF(str_EXTRUDE) + "\r\n" +

                        "      11-- " + RemoveRTF(str_FILL) + "\r\n" +

                        "      12-- " + RemoveRTF(str_BRIDGE) + "\r\n" +

                        "      13-- " + RemoveRTF(str_PATCH) + "\r\n" +


                        "      15-- " + RemoveRTF(str_IMPORT) + "\r\n" +

                        "      16-- " + RemoveRTF(str_AUTOWELDTHRESHOLD) + "\r\n" +



                        "      17-- " + RemoveRTF(str_Color) + "\r\n" +

                        "      18-- " + RemoveRTF(str_SETVIEW) + "\r\n" +


                        "      19-- " + RemoveRTF(str_TWEAK) + "\r\n" +

                        "      20-- " + RemoveRTF(str_MeshTweak) + "\r\n" +

                        "      21-- " + RemoveRTF(str_MeshBrush) + "\r\n" +

                        "      22-- " + RemoveRTF(str_MeshCut)

                        ;



                    // Set only after helpText, inside the same try block, so a failure while
                    // building the help leaves toolName unset.
                    toolName = "Draw Mesh";

                    elementType = StreamLineTool.ElementType.AllModes;

                    positionSensitive = false;

                    // The polygon, edge and vertex selection flags of the stream line engine are
                    // all blocked internally, and voidSelectionAllowed is turned off together with
                    // them.
                    streamLineEnginePolygonSelectionBlockedInternal = true;
                    streamLineEngineEdgeSelectionBlockedInternal = true;
                    streamLineEngineVertexSelectionBlockedInternal = true;
                    voidSelectionAllowed = false;



                    allowTappedToStayLive = true;

                    mouseRemapDisabled = true;

                    viewNavigationEnabledInternal = true;

                    // Two members with nearly identical names, one starting upper-case and one
                    // with an Internal suffix; they are separate, and both are set to true.
                    RedirectBackToMainBySelectionkeyDownDisabled = true;

                    redirectBackToMainBySelectionkeyDownDisabledInternal = true;

                    neverRedirectLeftMiddleMouseEventBackToMain = true;

                    optionControlVisibleCanNotBeChangeByBasicTool = true;

                    // The two Original arrays are indexed in step: slot n of the group-name array
                    // holds the group of the tool named in slot n of the tool-name array. Only
                    // slots 1 to 3 are filled here; slot 0 is not touched.
                    basicToolGroupNamesOriginal[1] = "Edge Tools";
                    basicToolNamesOriginal[1] = "Loop_Tidy_EdgeMidPosition";


                    basicToolGroupNamesOriginal[2] = "Edge Tools";
                    basicToolNamesOriginal[2] = "Quad_Cap";


                    basicToolGroupNamesOriginal[3] = "Vertex Tools";
                    basicToolNamesOriginal[3] = "Vertex_Extrude";



                    // Built after the delegate wiring above. Those delegates bind to this
                    // instance's methods, not to undoRedoManager, so the binding itself does not
                    // depend on this order.
                    undoRedoManager = new UndoRedoManager(this);

                    mousePointRecord = new MousePointRecord(this);

                    // The last of the three helper objects that receive this instance.
                    mbSimulator = new MBSimulator(this);

                    // Subscribes to a check box on the main form's bottom bar. With +=, every
                    // constructed instance adds its own handler, and nothing in this constructor
                    // removes it.
                    modelDesigner.mainForm.modellingControlBottomBar.cbxSymmetry.CheckedChanged += new EventHandler(cbxSymmetry_CheckedChanged);

                    // A second route into btnConvertLinesToMesh_Click, next to the convertToMesh
                    // delegate set earlier.
                    modelDesigner.streamLineEngine.drawMeshControl.btnConvertLinesToMesh.Click += new EventHandler(btnConvertLinesToMesh_Click);
                }
                catch (Exception ex)
                {
                    // The exception is shown in a MessageBox only when
                    // AbstractGraphicWindow.DebugingStatic is true. Otherwise it is dropped and
                    // construction continues with the menu subscriptions below.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }

                // From here on the subscriptions sit outside the try block, so they run even when
                // a step inside it threw. Each uses += on drawMeshControl's items, so a second
                // Strln_DrawRetopo built on the same modelDesigner would add a second handler to
                // each item.
                modelDesigner.streamLineEngine.drawMeshControl.contexMenuLine.Popup += new EventHandler(contexMenuLine_Popup);

                modelDesigner.streamLineEngine.drawMeshControl.mnuDelete.Click += new EventHandler(mnuDelete_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuDeleteAll.Click += new EventHandler(mnuDeleteAll_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuBreak.Click += new EventHandler(mnuBreak_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuJoin.Click += new EventHandler(mnuJoin_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuResume.Click += new EventHandler(mnuResume_Click);

                // Guide lines have their own remove-all item, separate from the mnuDeleteAll item
                // above.
                modelDesigner.streamLineEngine.drawMeshControl.mnuRemoveAllGuideLine.Click += new EventHandler(mnuRemoveAllGuideLine_Click);





                // The convert and copy-and-convert items each get a distinct handler, one for each
                // direction: towards guide lines or towards normal lines.
                modelDesigner.streamLineEngine.drawMeshControl.mnuconvertToGuideLine.Click += new EventHandler(mnuconvertToGuideLine_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuConvertAllToGuideLines.Click += new EventHandler(mnuConvertAllToGuideLines_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuConvertAllToNormalLines.Click += new EventHandler(mnuConvertAllToNormalLines_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuCopyAndConvertHighlighted.Click += new EventHandler(mnuCopyAndConvertHighlighted_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuCopyAndConvertToAllNormalLines.Click += new EventHandler(mnuCopyAndConvertToAllNormalLines_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuCopyAndConvertToGuideLines.Click += new EventHandler(mnuCopyAndConvertToGuideLines_Click);
                

                // The plain and 3D mesh cuts are separate items with separate handlers.
                modelDesigner.streamLineEngine.drawMeshControl.mnuCutMesh.Click += new EventHandler(mnuCutMesh_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuCutMesh3D.Click += new EventHandler(mnuCutMesh3D_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuCloseLine.Click += new EventHandler(mnuCloseLine_Click);


                modelDesigner.streamLineEngine.drawMeshControl.mnuAlignToSymmetryPlane.Click += new EventHandler(mnuAlignToSymmetryPlane_Click);
                modelDesigner.streamLineEngine.drawMeshControl.mnuGenerateSymmetryLine.Click += new EventHandler(mnuGenerateSymmetryLine_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGenerateGuideLinesFromMeshPoles.Click += new EventHandler(mnuGenerateGuideLinesFromMeshPoles_Click);

                // Three symmetry-cut items: for the clicked line, for all normal lines and for all
                // guide lines.
                modelDesigner.streamLineEngine.drawMeshControl.mnuSymmetryCut.Click += new EventHandler(mnuSymmetryCut_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuSymmetryCutAllNormalLines.Click += new EventHandler(mnuSymmetryCutAllNormalLines_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuSymmetryCutAllGuideLines.Click += new EventHandler(mnuSymmetryCutAllGuideLines_Click);




                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineVisible.Click += new EventHandler(mnuGuideLineVisible_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineFrozen.Click += new EventHandler(mnuGuideLineFrozen_Click);

                // mnuConvertToMesh uses its own mnuConvertToMesh_Click handler, distinct from
                // btnConvertLinesToMesh_Click.
                modelDesigner.streamLineEngine.drawMeshControl.mnuConvertToMesh.Click += new EventHandler(mnuConvertToMesh_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuImportFromScene.Click += new EventHandler(mnuImportFromScene_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuImportLastUsed.Click += new EventHandler(mnuImportLastUsed_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuSymmetry.Click += new EventHandler(mnuSymmetry_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuReference.Click += new EventHandler(mnuReference_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuAssignedTools.Click += new EventHandler(mnuAssignedTools_Click);

                // Menu items for switching the working mode between Draw, Mesh Brush, Mesh Cut and
                // Mesh Tweak.
                modelDesigner.streamLineEngine.drawMeshControl.mnuDraw.Click += new EventHandler(mnuDraw_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuMeshBrush.Click += new EventHandler(mnuMeshBrush_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuMeshCut.Click += new EventHandler(mnuMeshCut_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuMeshTweak.Click += new EventHandler(mnuMeshTweak_Click);


                // Each item with the UI suffix gets its own handler.
                modelDesigner.streamLineEngine.drawMeshControl.mnuAutoWeldThresholdUI.Click += new EventHandler(mnuAutoWeldThresholdUI_Click);


                modelDesigner.streamLineEngine.drawMeshControl.mnuBreakUI.Click += new EventHandler(mnuBreakUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuBridgeUI.Click += new EventHandler(mnuBridgeUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuCloseUI.Click += new EventHandler(mnuCloseUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuColorUI.Click += new EventHandler(mnuColorUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuCutUI.Click += new EventHandler(mnuCutUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuExtrudeUI.Click += new EventHandler(mnuExtrudeUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuFillUI.Click += new EventHandler(mnuFillUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuJoinUI.Click += new EventHandler(mnuJoinUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuPatchUI.Click += new EventHandler(mnuPatchUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuRefineUI.Click += new EventHandler(mnuRefineUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuRemoveUI.Click += new EventHandler(mnuRemoveUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuResumeUI.Click += new EventHandler(mnuResumeUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuSetViewUI.Click += new EventHandler(mnuSetViewUI_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuTransformUI.Click += new EventHandler(mnuTransformUI_Click);



                // Interface visibility and the mouse button simulator both have context-menu
                // entries.
                modelDesigner.streamLineEngine.drawMeshControl.mnuUIVisible.Click += new EventHandler(mnuUIVisible_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuMouseButtonSimulatorEnabled.Click += new EventHandler(mnuMouseButtonSimulatorEnabled_Click);

                
                modelDesigner.streamLineEngine.drawMeshControl.mnuRemoveAllDots.Click += new EventHandler(mnuRemoveAllDots_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuExportLinesIntoScene.Click += new EventHandler(mnuExportLinesIntoScene_Click);




                // The width items run from 1 to 10 in steps of one, then from 12 to 20 in steps of
                // two. Each has its own handler rather than one shared handler that reads the
                // sender.
                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth1.Click += new EventHandler(mnuGuideLineWidth1_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth2.Click += new EventHandler(mnuGuideLineWidth2_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth3.Click += new EventHandler(mnuGuideLineWidth3_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth4.Click += new EventHandler(mnuGuideLineWidth4_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth5.Click += new EventHandler(mnuGuideLineWidth5_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth6.Click += new EventHandler(mnuGuideLineWidth6_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth7.Click += new EventHandler(mnuGuideLineWidth7_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth8.Click += new EventHandler(mnuGuideLineWidth8_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth9.Click += new EventHandler(mnuGuideLineWidth9_Click); 

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth10.Click += new EventHandler(mnuGuideLineWidth10_Click);
                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth12.Click += new EventHandler(mnuGuideLineWidth12_Click);
                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth14.Click += new EventHandler(mnuGuideLineWidth14_Click);
                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth16.Click += new EventHandler(mnuGuideLineWidth16_Click);
                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth18.Click += new EventHandler(mnuGuideLineWidth18_Click);
                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineWidth20.Click += new EventHandler(mnuGuideLineWidth20_Click);




                // Ten transparency items, numbered 0 to 9, again with one handler each.
                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineTransparency0.Click += new EventHandler(mnuGuideLineTransparency0_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineTransparency1.Click += new EventHandler(mnuGuideLineTransparency1_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineTransparency2.Click += new EventHandler(mnuGuideLineTransparency2_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineTransparency3.Click += new EventHandler(mnuGuideLineTransparency3_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineTransparency4.Click += new EventHandler(mnuGuideLineTransparency4_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineTransparency5.Click += new EventHandler(mnuGuideLineTransparency5_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineTransparency6.Click += new EventHandler(mnuGuideLineTransparency6_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineTransparency7.Click += new EventHandler(mnuGuideLineTransparency7_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineTransparency8.Click += new EventHandler(mnuGuideLineTransparency8_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuGuideLineTransparency9.Click += new EventHandler(mnuGuideLineTransparency9_Click);



                // Colour items for individual lines, the default colour, the highlight colour and
                // resets.
                modelDesigner.streamLineEngine.drawMeshControl.mnuIndividualColor.Click += new EventHandler(mnuIndividualColor_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuResetIndividualColor.Click += new EventHandler(mnuResetIndividualColor_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuDefaultColor.Click += new EventHandler(mnuDefaultColor_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuHighlightColor.Click += new EventHandler(mnuHighlightColor_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuResetAllToDefaultColor.Click += new EventHandler(mnuResetAllToDefaultColor_Click);



                // Three hide items (all guide lines, the highlighted line's colour group, the
                // highlighted line) and three matching unhide items.
                modelDesigner.streamLineEngine.drawMeshControl.mnuHideVertexAlongAllGuideLines.Click += new EventHandler(mnuHideVertexAlongAllGuideLines_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuHideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine.Click += new EventHandler(mnuHideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuHideVertexAlongHighlightedGuideLine.Click += new EventHandler(mnuHideVertexAlongHighlightedGuideLine_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuUnhideVertices.Click += new EventHandler(mnuUnhideVertices_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuUnhideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine.Click += new EventHandler(mnuUnhideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuUnhideVertexAlongHighlightedGuideLine.Click += new EventHandler(mnuUnhideVertexAlongHighlightedGuideLine_Click);




                
                // Two projection actions for highlighted splines: switch to the current setting,
                // or cycle through the options.
                modelDesigner.streamLineEngine.drawMeshControl.mnuSwitchHighlightedSplinesToCurrentProjectionSetting.Click += new EventHandler(mnuSwitchHighlightedSplinesToCurrentProjectionSetting_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuCycleHighlightedSplinesProjectionOption.Click += new EventHandler(mnuCycleHighlightedSplinesProjectionOption_Click);

                // Seven dot-colour items follow, one for each kind of dot: object, symmetry,
                // vertex snap, highlighted, and the three spline projection kinds.
                modelDesigner.streamLineEngine.drawMeshControl.mnuDotObjectColor.Click += new EventHandler(mnuDotObjectColor_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuDotObjectSymmetryColor.Click += new EventHandler(mnuDotObjectSymmetryColor_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuDotObjectVertexSnapColor.Click += new EventHandler(mnuDotObjectVertexSnapColor_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuHighlightedDotColor.Click += new EventHandler(mnuHighlightedDotColor_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuSplineCameraProjectionDotColor.Click += new EventHandler(mnuSplineCameraProjectionDotColor_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuSplineNormalProjectionDotColor.Click += new EventHandler(mnuSplineNormalProjectionDotColor_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuSplineSnapNormalProjectionDotColor.Click += new EventHandler(mnuSplineSnapNormalProjectionDotColor_Click);

                // Four patch-style items: standard, quad, triangle and quad strip.
                modelDesigner.streamLineEngine.drawMeshControl.mnustandardPatch.Click += new EventHandler(mnustandardPatch_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuQuadPatch.Click += new EventHandler(mnuQuadPatch_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuTrianglePatch.Click += new EventHandler(mnuTrianglePatch_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuQuadStripPatch.Click += new EventHandler(mnuQuadStripPatch_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuCreateVoronoiLines.Click += new EventHandler(mnuCreateVoronoiLines_Click);

                // Quad strips can be created in three variants (plain, Relax and Simple), each
                // with its own handler.
                modelDesigner.streamLineEngine.drawMeshControl.mnuCreateQuadStrips.Click += new EventHandler(mnuCreateQuadStrips_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuCreateQuadStripsRelax.Click += new EventHandler(mnuCreateQuadStripsRelax_Click);

                modelDesigner.streamLineEngine.drawMeshControl.mnuCreateQuadStripsSimple.Click += new EventHandler(mnuCreateQuadStripsSimple_Click);

                // The last subscription; the constructor ends here.
                modelDesigner.streamLineEngine.drawMeshControl.mnuCreateNGonPatch.Click += new EventHandler(mnuCreateNGonPatch_Click);
            }
        }


    }
}
