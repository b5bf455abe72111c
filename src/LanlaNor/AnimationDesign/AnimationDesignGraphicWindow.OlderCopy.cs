/*
 * Builds the main animation-design window: the constructor fills in defaults, allocates the font
 * and texture caches and the four-slot saved view state, loads the brush and tool cursors, creates
 * the helper managers, hooks form, control, timer and system events, and makes sure the data
 * folders exist. The managers receive this window and the form cast to AnimationDesignForm, so
 * that cast must succeed before any of them is built. A power-suspend flag is set by the system
 * power event and cleared the next time the main form is activated. The remaining methods build
 * environment-map units: a procedural gradient texture, a unit from six face images, and an
 * optional sky box, each stored on static Character fields.
 */
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using System;
using System.IO;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public AnimationDesignGraphicWindow(BaseAppForm mainForm, Control ourRenderTarget) :
            base((GraphicForm)mainForm, ourRenderTarget)
        {             
            // Plain defaults applied before any helper object is created, so the managers built
            // further down find them already set.
            undoLevels = 200;
            animationFeartureDisabled = true;
            SteppingPixelInterval = 20;

            instructionIndex = -1;           

            drawingFonts = new Hashtable();

            drawingFontsMedium = new Hashtable();

            spriteFonts = new Hashtable();
            // The 24 sizes line up one-to-one with the 24 hashtables in spriteFontsPs created
            // next; keep both counts in step if either changes.
            spriteFontPSizes = new float[24];

            spriteFontsPs = new Hashtable[] {       new Hashtable(),  new Hashtable(),  new Hashtable(),  new Hashtable() , 
                                                    new Hashtable(),  new Hashtable(),  new Hashtable(),  new Hashtable() ,
                                                    new Hashtable(),  new Hashtable(),  new Hashtable(),  new Hashtable() , 
                                                    new Hashtable(),  new Hashtable(),  new Hashtable(),  new Hashtable() ,
                                                    new Hashtable(),  new Hashtable(),  new Hashtable(),  new Hashtable() , 
                                                    new Hashtable(),  new Hashtable(),  new Hashtable(),  new Hashtable() , };

            // Five separate caches, unlike the 24 above; the two counts are independent of each
            // other.
            spriteFontsNs = new Hashtable[] { new Hashtable(), new Hashtable(), new Hashtable(), new Hashtable()  ,   new Hashtable()  };

            spriteFontsHalf = new Hashtable();

            spriteFontsMedium = new Hashtable();

            spriteFontsLarge = new Hashtable();

            gradientBGs = new Hashtable();

            headerSprites = new Hashtable();

            candrawGismos = true;

            // Each saved-state array has four slots, indexes 0 to 3, the same count as the
            // numbered flag fields such as computeAutoFarClipPlaneBaseOnSceneObjects0 to 3 and
            // showGrid0 to 3 below.
            viewTypeSave = new AbstractGraphicWindow.ViewType[4];
            orthographicViewSave = new bool[4];
            orthoScaleSave = new float[4];
            gridVisibleSave = new bool[4];
            eyeViewAngleSave = new float[4];
            fAspectSave = new float[4];
            nearViewPlanePosSave = new float[4];
            farViewPlanePosSave = new float[4];
            vEyePtSave = new Vector3[4];
            vEyeLookAtPtSave = new Vector3[4];
            vEyeUpSave = new Vector3[4];
            matProjSave = new Matrix[4];

            // Every element starts false here and is set to true by the loop after the shortcut
            // redirect is installed.
            projectionMatrixRestored = new bool[4];

            maxCharacterMatrixScale = 10.0f;
            newAddedCharacterID = -1; newAddedMeshID = -1; newAddedActionID = -1;
            newSkinMeshID = -1; newSkinCharacterID = -1;

            // Index into circleCursors, which is filled further down in ascending radius order 4,
            // 8, 12, 16, 20, 24, 28, ...; index 6 therefore selects the radius-28 cursor.
            circleCursorIndex = 6;
            circleCursors = new ArrayList();
            circleCursorRadiuses = new ArrayList();

            brushCursors = new ArrayList();

            clrKeyStates = Color.Orange.ToArgb();

            clrLastExecutedCommand = HUDColor.ToArgb();


            screenSnapShotSize = 512;
            screenSnapShotSizeH = 512;

            ghostCharacters = new ArrayList();

            UIControlsAnimation = new ArrayList();
            UIControlsModification = new ArrayList();
            UIControlsModeling = new ArrayList();

            DiscardObjectTransformingOptionsOnLoad = true;
            themeNames = new ArrayList();

            errorFiles = new ArrayList();

            computeAutoFarClipPlaneBaseOnSceneObjects0 = true;
            computeAutoFarClipPlaneBaseOnSceneObjects1 = true;
            computeAutoFarClipPlaneBaseOnSceneObjects2 = true;
            computeAutoFarClipPlaneBaseOnSceneObjects3 = true;

            designModeIndex = 3;

            showMeshSelected0 = true; showMeshSelected1 = true; showMeshSelected2 = true; showMeshSelected3 = true;
            showMeshUnselected0 = true; 

            showEdges0 = true; showEdges1 = true; showEdges2 = true; showEdges3 = true;
            showVertices0 = true; showVertices1 = true; showVertices2 = true; showVertices3 = true; 
            showPolygons0 = true; showPolygons1 = true; showPolygons2 = true; showPolygons3 = true; 

            showGrid0 = true; showGrid1 = true; showGrid2 = true; showGrid3 = true;

            autoHideDockingPanelsBeforeFullScreen = new ArrayList();
            floatDockingPanelsBeforeFullScreen = new ArrayList();

            savedDockingInfosOnDesignModeChanged = new ArrayList();

            animationSpeed = 0.1f;

            viewportFontSize_Normal = 14;
            viewportFontSize_Half = 28;
            viewportFontSize_Medium = 50;
            viewportFontSize_Large = 76;

            idleLoopCheckTimeThreshold2 = 1;

            keyPressedCheckTimeThreshold = 0.1f;

            renderInputStringAtCursor = true;
            canRenderScrTxtRect = true;
            locationScrTxt = Point.Empty;

            rectScrTxt = Rectangle.Empty;

            // Alpha 150 of 255 makes this a see-through white, while the _Solid variant is fully
            // opaque black.
            scrTxtRectColor = Color.FromArgb(150, Color.White);
            scrTxtRectColor_Solid = Color.FromArgb(255, Color.Black);

            shadowHolderHidesBehindObjects = true;

            // Identity leaves points unchanged, whereas new Matrix() on this struct is all zeros;
            // the two fields therefore start with different values.
            workplanePresentMatrixInternal = Matrix.Identity;
            matrixPairWithworkplanePresentMatrixInternal = new Matrix();

            GridSizeTextSize = new Size(150, 16);
            viewTypeTextSize = new Size(35, 16);
            viewStyleTextSize = new Size(60, 16);

            keyActivatedToolInfos = new ArrayList();

            idleMouseMoveCheckTimeThreshold = 1.1f; 

            tb_MenuItem_Cam = new Hashtable();

            idleMouseWheelTimeThreshold_UI = 0.4f;
            idleLmbDoubleClickTimeThreshold_UI = 0.4f;
            idleMouseWheelTimeThreshold = 0.4f;
            idleLmbDoubleClickTimeThreshold = 0.4f;

            viewToolGroupName = "View Navigation Tools";
            commonToolGroupName = "Common Shortcut Tools";

            viewOperations = new ArrayList();
            shortCutCommonOperations = new ArrayList();

            generalShortcutOps = new ArrayList();

            idleLoopCheckTimeThresholdA = 0.5f;

            // Only the count is set here; hotToolsListUnits starts empty.
            numHotToolUnits = 36;
            hotToolsListUnits = new ArrayList();

            SetViewRotatePivotStyleWithSelectionSelectionCenter();
            SetViewRotatePivotStyleNoSelectionCameraFocusPoint();

            // The redirect object is assigned through the ShortCutOperation type, so it is shared
            // rather than held per window, and each window built here replaces the one set by the
            // previous window.
            shortCutRedirectModifierOp = new ShortCutRedirectModifierOp(this);
            ShortCutOperation.redirectOperation = shortCutRedirectModifierOp;

            isMainWindow = true;

            // Marks all four slots as restored, overwriting the false values the new bool[4] gave
            // them.
            for (int i = 0; i < projectionMatrixRestored.Length; i++)
            {
                projectionMatrixRestored[i] = true;
            }

            // Shared local for the radii that get no named field; only R4, R8, R16, R32, R48, R80
            // and R120 are also kept in their own fields.
            Cursor circleCursor;

            circleCorsor_R4 = CreateCursor("circleCorsor_R4.cur", 4, Cursors.SizeAll);
            circleCursors.Add(circleCorsor_R4);
            // The list of radii stays parallel to circleCursors, so an index picks a cursor and
            // its scaled radius together. The radius is scaled by GUIScale and rounded to the
            // nearest integer by adding 0.5 before truncation, e.g. GUIScale 1.5 and radius 12
            // give 18.0 + 0.5 = 18.5, which truncates to 18.
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 4.0f + 0.5f));

            circleCorsor_R8 = CreateCursor("circleCorsor_R8.cur", 8, Cursors.SizeAll);
            circleCursors.Add(circleCorsor_R8);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 8.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R12.cur", 12, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 12.0f + 0.5f));

            circleCorsor_R16 = CreateCursor("circleCorsor_R16.cur", 16, Cursors.SizeAll);
            circleCursors.Add(circleCorsor_R16);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 16.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R20.cur", 20, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 20.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R24.cur", 24, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 24.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R28.cur", 28, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 28.0f + 0.5f));

            circleCorsor_R32 = CreateCursor("circleCorsor_R32.cur", 32, Cursors.SizeAll);
            circleCursors.Add(circleCorsor_R32);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 32.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R36.cur", 36, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 36.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R40.cur", 40, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 40.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R44.cur", 44, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 44.0f + 0.5f));

            circleCorsor_R48 = CreateCursor("circleCorsor_R48.cur", 48, Cursors.SizeAll);
            circleCursors.Add(circleCorsor_R48);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 48.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R56.cur", 56, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 56.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R64.cur", 64, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 64.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R72.cur", 72, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 72.0f + 0.5f));

            circleCorsor_R80 = CreateCursor("circleCorsor_R80.cur", 80, Cursors.SizeAll);
            circleCursors.Add(circleCorsor_R80);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 80.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R90.cur", 90, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 90.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R100.cur", 100, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 100.0f + 0.5f));

            circleCursor = CreateCursor("circleCorsor_R110.cur", 110, Cursors.SizeAll);
            circleCursors.Add(circleCursor);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 110.0f + 0.5f));

            circleCorsor_R120 = CreateCursor("circleCorsor_R120.cur", 120, Cursors.SizeAll);
            circleCursors.Add(circleCorsor_R120);
            circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 120.0f + 0.5f));

            // Rotate, pan and zoom cursors start as Cursors.Arrow, so each holds a value before
            // the builder calls below try to replace it.
            arrowCursor = CreateCursor("Arrow.cur", Cursors.Arrow);
            arrowCursorS = CreateCursor("ArrowS.cur", Cursors.Arrow, new ReferenceVector2());
            arrowPlusCursor = CreateCursor("ArrowPlus.cur", Cursors.Arrow, new ReferenceVector2());
            arrowMinusCursor = CreateCursor("ArrowMinus.cur", Cursors.Arrow, new ReferenceVector2());
            arrowXCursor = CreateCursor("ArrowX.cur", Cursors.Arrow, new ReferenceVector2());
            rotateViewCursor = Cursors.Arrow;
            spinViewCursor = CreateCursor("UVRotateCursor.cur", Cursors.Arrow);
            moveCursor = CreateCursor("MoveCursor.cur", Cursors.Arrow);
            panViewCursor = Cursors.Arrow;
            zoomViewCursor = Cursors.Arrow;
            includeCursor = CreateCursor("includeCursor.cur", Cursors.Arrow);
            findMaterialCursor = CreateCursor("findMaterialCursor.cur", Cursors.Arrow);
            viewCursor = CreateCursor("View.cur", Cursors.Arrow, new ReferenceVector2());
            lightAdjCursor = CreateCursor("lightAdjCursor.cur", Cursors.Arrow, new ReferenceVector2());
            normalCursor = Cursors.Default;
            // Same object as normalCursor, not a separate cursor.
            mouseUpCursor = normalCursor;

            // When building the zoom cursor set throws, the error is shown only if DebugingStatic
            // is set, and a single zoom cursor is loaded from its own file in its place.
            try
            {
                CreateZoomCursors();
            }
            catch (Exception ex)
            {
                if (DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
                zoomViewCursor = CreateCursor("zoomViewCursor.cur", Cursors.Arrow, new ReferenceVector2(0.33f, 0.33f));
            }

            // Same fallback pattern as the zoom cursors: a failure is shown only in debug mode,
            // then one pan cursor file is used.
            try
            {
                CreatePanCursors();
            }
            catch (Exception ex)
            {
                if (DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
                panViewCursor = CreateCursor("panViewCursor.cur", Cursors.Arrow);
            }

            // Same fallback pattern for the rotate cursors.
            try
            {
                CreateRotateCursors();
            }
            catch (Exception ex)
            {
                if (DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
                rotateViewCursor = CreateCursor("rotationViewCursor.cur", Cursors.Arrow);
            }

            // Explicit cast; a main form of any other type throws InvalidCastException here,
            // before any of the managers below are created.
            global::LanlaNor.AnimationDesign.AnimationDesignForm appForm = (global::LanlaNor.AnimationDesign.AnimationDesignForm)this.mainForm;

            // The name is joined from the product name and version with single spaces, e.g. a name
            // "A" and version "2" give "A 2 Help.chm".
            helpFileName = NVilProdName + " " + NVilVersion + " Help.chm";

            isForDesigning = true;

            shadowManger = new ShadowManger(this);
            screenSnapInfo = new ScreenSnapInfo(this);

            viewCornerGadgetManager = new ViewCornerGadgetManager(this);
            // Both help systems are handed panels from the cast form, so they depend on the cast
            // above having succeeded.
            smartTipsSystem = new SmartTipsSystem(
                 this, appForm.panelSmartTips
                );

            toolInstantHelpSystem = new ToolInstantHelpSystem(
                this, appForm.panelToolInstantHelp, appForm.panelInstanHelp
                );

            undoRedoManager = new UndoRedoManager(this);

            myMessageBox = new FrontOperationMessageBoxForm(this);
            // Plain assignment, so this replaces any earlier close callback instead of adding
            // another.
            myMessageBox.onMessageBoxClosed = OnMyMessageBoxClosed;

            soundManager = new SoundManager(this.mainForm,  this);

            // Ticks every 50 ms from construction onward; Enabled = true already starts the timer,
            // and Start only repeats that.
            helpTimer = new System.Windows.Forms.Timer();
            helpTimer.Interval = 50;
            helpTimer.Tick += new EventHandler(OnHelpTimer_Tick);
            helpTimer.Enabled = true;
            helpTimer.Start();

            timeScaler = new TimeScaler(this);
            viewControlManager = new ViewControlManager(this);
            customizeFormManager = new CustomizeFormManager(this);

            lightManager = new LightManager(this);

            workPlane = new WorkPlane(this);

            // A failure here is reported in a message box and construction continues, so the
            // managers created after it are still built.
            try
            {
                operationManager = new OperationManager(this);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            curveCharacterManager = new CurveCharacterManager(this);
            meshModifier = new MeshModifier(this);
            modelDesigner = new ModelDesigner(this);

            // One handler serves both the form and the render target, so painting either one runs
            // OnMainForm_Paint.
            mainForm.Paint += new PaintEventHandler(OnMainForm_Paint);
            RenderTarget.Paint += new PaintEventHandler(OnMainForm_Paint);

            appForm.cmbxCharacterName.KeyPress += new KeyPressEventHandler(CharacterNameTextBox_KeyPress);
            appForm.cmbxCharacterName.LostFocus += new EventHandler(CharacterNameTextBox_LostFocus);

            appForm.trackBarVolume.ValueChanged += new EventHandler(OnTrackBarVolumeChanged);

            // Called before the two groups of radio-button handlers are hooked, so any
            // CheckedChanged raised while it runs does not reach those handlers.
            SetMainFormInterFaceMode();

            appForm.rdbAnimationMode_Ani.CheckedChanged += new EventHandler(rdbAnimationMode_CheckedChanged);
            appForm.rdbAnimationMode_Spline.CheckedChanged += new EventHandler(rdbAnimationMode_CheckedChanged);

            appForm.rdbMeshEdit_Mesh.CheckedChanged += new EventHandler(rdbMeshEditMode_CheckedChanged);
            appForm.rdbMeshEdit_Bone.CheckedChanged += new EventHandler(rdbMeshEditMode_CheckedChanged);
            appForm.rdbMeshEdit_Paint.CheckedChanged += new EventHandler(rdbMeshEditMode_CheckedChanged);

            // Interval of 1 ms, but the timer is created disabled and does not tick until it is
            // enabled elsewhere.
            grabData = new System.Windows.Forms.Timer();
            grabData.Interval = 1;
            grabData.Tick += new EventHandler(GrabData_Tick);
            grabData.Enabled = false;

            // Each data folder is created only when it is missing; DirectoryInfo.Create also
            // creates any missing parent folders along the path.
            DirectoryInfo dirInfo = new DirectoryInfo(ApplicationFolderPathData + @"\Media\Animation Data\Base Data Sets\SoundTemp");

            if (!dirInfo.Exists) { dirInfo.Create(); }

            dirInfo = new DirectoryInfo(AnimationStorer.AppTemperaryTextureFileStorageDirectory);
            

            if (!dirInfo.Exists) { dirInfo.Create(); }

            dirInfo = new DirectoryInfo(ApplicationFolderPathData + @"\Media\My Models");

            if (!dirInfo.Exists) { dirInfo.Create(); }

            dirInfo = new DirectoryInfo(ApplicationFolderPathData + @"\Media\Paint Templets");

            if (!dirInfo.Exists) { dirInfo.Create(); }

            dirInfo = new DirectoryInfo(ApplicationFolderPathData + @"\Media\Sound");

            if (!dirInfo.Exists) { dirInfo.Create(); }

            mainForm.KeyDown += new KeyEventHandler(OnMainForm_KeyDown);
            mainForm.KeyUp += new KeyEventHandler(OnMainForm_KeyUp);

            appForm.cbxRecordSound.CheckedChanged += new EventHandler(cbxRecordSound_CheckedChanged);
            appForm.cmbxSoundRecordSource.SelectedIndexChanged += new EventHandler(cmbxSoundRecordSource_SelectedIndexChanged);

            floor = new Floor(this);
            workplaneFloor = new Floor(this, true);

            // The @ is only the C# verbatim-identifier prefix, so this reads the same RegistryPath
            // member.
            registryPath = @RegistryPath;

            mainForm.Activated += new EventHandler(mainForm_Activated);

            // SystemEvents.PowerModeChanged is a static system-wide event, so the handler is
            // raised for power changes of the whole machine.
            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(OnPowerModeChanged);


        }

        /// <summary>
        /// Clears the flag that OnPowerModeChanged sets on suspend; the first activation after
        /// waking resets it, and later activations change nothing.
        /// </summary>
        void mainForm_Activated(object sender, EventArgs e)
        {
            if (systemWakeUpFromSleep)
            {
                systemWakeUpFromSleep = false;
            }

        }

        /// <summary>
        /// Only a Suspend notification sets the flag; Resume and status-change notifications leave
        /// it as it is.
        /// </summary>
        void OnPowerModeChanged(object s, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
            {
                systemWakeUpFromSleep = true;
            }
           
        }

        /// <summary>
        /// Nothing is built unless Character.TestingEnvMap is set; when it is, the sky box from the
        /// box-creation operation is stored in the static Character.envSkyBox.
        /// </summary>
        public void CreateMatCapMaterialsFromList()
        {
            if (Character.TestingEnvMap)
            {
                
                Character.envSkyBox = modelDesigner.createBoxOp.CreateSkyBox();
            }

        }

        /// <summary>
        /// Draws a 1024 by 1024 radial grey ramp centred on a point near the top of the image: each
        /// pixel's grey level is how far it lies along the ray from the centre to the image border,
        /// black near the centre and white at the border. The picture is encoded as PNG and becomes
        /// the texture of the static default environment-map unit.
        /// </summary>
        private void CreateDefaultEnvMapUnit()
        {

            int height = 1024;
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(height, height);

            int num = 10;

            // Centre of the ramp at x = 512, y = 204.8 in pixel units.
            Vector2 vTarget = new Vector2(0.5f * height, 0.2f * height);

            for (int i = 0; i < bitmap.Width; i++)
            {
                for (int j = 0; j < bitmap.Height; j++)
                {

                    Vector2 vPoint = new Vector2(i, j);

                    System.Drawing.Color colr = System.Drawing.Color.OrangeRed;
                    // Pixels less than one pixel from the centre are written white, because the
                    // ray direction there is too short to give a useful direction.
                    if ((vTarget - vPoint).Length() < 1)
                    {
                        colr = System.Drawing.Color.White;
                    }
                    else
                    {
                        float blackRate = 0;
                        // The ray from the centre through the pixel is P1 + tD * P2, so tD = 1
                        // lands exactly on the pixel.
                        Vector2 vP1 = vTarget;
                        Vector2 vP2 = vPoint- vP1;
                        float toExtPtDist = float.MaxValue;

                        // Each pass intersects the ray with the infinite line through one edge of
                        // the image, running corner to corner: top, right, bottom, then left.
                        for (int k = 0; k < 4; k++)
                        {
                            Vector2 vP3 = Vector2.Zero;
                            Vector2 vP4 = Vector2.Zero;

                            switch (k)
                            {
                                case 0:
                                    vP3 = new Vector2(0, 0);
                                    vP4 = new Vector2(height, 0) - vP3;
                                    break;
                                case 1:
                                    vP3 = new Vector2(height, 0);
                                    vP4 = new Vector2(height, height) - vP3;
                                    break;
                                case 2:
                                    vP3 = new Vector2(height, height);
                                    vP4 = new Vector2(0, height) - vP3;
                                    break;
                                default:
                                    vP3 = new Vector2(0, height);
                                    vP4 = new Vector2(0, 0) - vP3;
                                    break;
                            }

                            // Solves P1 + tD * P2 = P3 + tA * P4. lenD and lenA are the 2D cross
                            // products of the two directions in opposite order, so they have the
                            // same size and opposite sign; zero means the ray is parallel to the
                            // edge.
                            float x1 = vP1.X, y1 = vP1.Y, dx1 = vP2.X, dy1 = vP2.Y, x3 = vP3.X, y3 = vP3.Y, dx3 = vP4.X, dy3 = vP4.Y;

                            float lenD = (dx1 * dy3) - (dy1 * dx3);

                            float lenA = (dx3 * dy1) - (dy3 * dx1);

                            float tD = float.NaN;
                            float tA = float.NaN;

                            if (Math.Abs(lenD) > Math.Abs(lenA))
                            {
                                tD = (x3 * dy3 - y3 * dx3 - (x1 * dy3 - y1 * dx3)) / lenD;

                                if (!float.IsNaN(tD) && !float.IsInfinity(tD))
                                {
                                    if (Math.Abs(dx3) > Math.Abs(dy3))
                                    {
                                        tA = (x1 + tD * dx1 - x3) / dx3;
                                    }
                                    else
                                    {
                                        tA = (y1 + tD * dy1 - y3) / dy3;
                                    }
                                }
                            }
                            else
                            {
                                // For a parallel edge lenA is 0 and the division yields infinity
                                // or NaN, which the checks below discard. tD is then recovered
                                // from whichever axis of P2 is larger, to avoid dividing by a
                                // near-zero component.
                                tA = (x1 * dy1 - y1 * dx1 - (x3 * dy1 - y3 * dx1)) / lenA;

                                if (!float.IsNaN(tA) && !float.IsInfinity(tA))
                                {
                                    if (Math.Abs(dx1) > Math.Abs(dy1))
                                    {
                                        tD = (x3 + tA * dx3 - x1) / dx1;
                                    }
                                    else
                                    {
                                        tD = (y3 + tA * dy3 - y1) / dy1;
                                    }
                                }
                            }

                            // Both parameters must be finite for the edge to count; tA is not
                            // limited to the edge's own length, because for a point inside the
                            // square the nearest forward hit on the four edge lines is always the
                            // border point.
                            if (!float.IsNaN(tD) && !float.IsInfinity(tD) && !float.IsNaN(tA) && !float.IsInfinity(tA))
                            {
                                Vector2 vIntPtA = vP1 + tD * vP2;

                                Vector2 vIntPtB = (vIntPtA - vP1);

                                // dist2BoundaryPt is really the centre-to-pixel distance |P2|, and
                                // dist2IntPt is the centre-to-edge distance |tD * P2|, so their
                                // ratio is 1 / tD. Example: pixel (512, 102.4) gives P2 = (0,
                                // -102.4); the top edge is hit at tD = 2, giving 0.5.
                                float dist2BoundaryPt = (vP1 + vP2 - vP1).Length();
                                float dist2IntPt = (vP1 + tD * vP2 - vP1).Length();

                                float blackRateTemp = dist2BoundaryPt / dist2IntPt;
                                float toExtPtDistTemp = dist2IntPt - dist2BoundaryPt;
                                // The dot product of tD * P2 with P2 is positive only when tD > 0,
                                // that is, when the edge lies ahead of the centre in the pixel's
                                // direction. Edges behind the centre, such as the bottom edge for
                                // pixels above it, are dropped.
                                float tempDPa = Vector2.Dot(vIntPtB, vP2);

                                // Keeps the forward hit closest to the pixel, which is where the
                                // ray leaves the square; its ratio becomes blackRate.
                                if (toExtPtDist > toExtPtDistTemp)
                                {
                                    if (tempDPa > 0)
                                    {
                                        if (!float.IsInfinity(blackRateTemp) && !float.IsNaN(blackRateTemp))
                                        {
                                            toExtPtDist = toExtPtDistTemp;
                                            blackRate = blackRateTemp;
                                           
                                        }
                                    }                           
                                }
                            }
                        }

                        // Clamps blackRate to the range 0 to 1.
                        if (blackRate > 1)
                        {
                            blackRate = 1;
                        }

                        if (blackRate < 0)
                        {
                            blackRate = 0;
                        }

                        {
                            // Shapes the ramp by direction. The angle to +X is taken modulo 90 and
                            // measured from 45, so power runs from 0.5 on a diagonal up to 1.0
                            // along an axis. Example: on a diagonal with blackRate 0.5, the
                            // exponent is 0.5^0.5 = 0.707 and the result is 0.5^0.707 ≈ 0.61,
                            // while along an axis the rate stays 0.5.
                            float angle = My3DUtil.GetAngleBetweenTwoVectors(My3DUtil.NormalizeVector2(vP2), new Vector2(1,0));
                            angle = Geometry.RadianToDegree(angle);
                            angle = angle % 90;
                            float abs = Math.Abs(angle - 45);
                            float power = abs * 0.5f / 45 + 0.5f;
                    
                            blackRate = (float)Math.Pow(blackRate, Math.Pow(power, blackRate));
                        }

                        int segment = (int)(blackRate * num + 0.5f);

                        if (segment % 2 == 0)
                        {
                            colr = System.Drawing.Color.White;
                        }
                        else
                        {
                            colr = System.Drawing.Color.Black;
                        }

                         SlimDX.Color4 cr = new SlimDX.Color4(System.Drawing.Color.Black);

                         SlimDX.Color4 cg = new SlimDX.Color4(System.Drawing.Color.White);

                         // The final colour is a linear blend from black at rate 0 to white at
                         // rate 1, so the grey level follows the shaped rate directly.
                         SlimDX.Color4 crg = SlimDX.Color4.Lerp(cr, cg, blackRate);

                         colr = crg.ToColor();

                    }


                    bitmap.SetPixel(i, j, colr);
      
                }
            }

            // The bitmap is encoded to PNG in memory and copied into a byte array, so the bitmap
            // and the first stream can be disposed before the texture bundle is built from a
            // second stream over those bytes.
            MemoryStream ms = new MemoryStream();
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            ms.Position = 0;
            byte[] imgbuff = new byte[ms.Length];
            ms.Read(imgbuff, 0, (int)ms.Length);

            ms.Close();
            ms.Dispose();
            bitmap.Dispose();
            DeviceTextureBundle bundle = DeviceTextureBundle.Create(new MemoryStream(imgbuff), this);

            // Replaces the static default unit on every call and gives it the single texture built
            // above.
            Character.defaultEnvMapUnit = new Character.EnvMapUnit("default");
            Character.defaultEnvMapUnit.textureBundles.Add(bundle);
            
        }
        
        /// <summary>
        /// Stores the unit built from six fixed face images as the static selected unit; that unit
        /// is null when the textures cannot be created.
        /// </summary>
        private void CreateTestEnvMapUnit()
        {
            Character.selectedEnvMapUnit = CreateEnvMapUnit(
                    "test", "C:\\DX90SDK\\Samples\\Media\\lobbyxneg.jpg",
                    "C:\\DX90SDK\\Samples\\Media\\lobbyxpos.jpg",
                    "C:\\DX90SDK\\Samples\\Media\\lobbyyneg.jpg",
                    "C:\\DX90SDK\\Samples\\Media\\lobbyypos.jpg",
                    "C:\\DX90SDK\\Samples\\Media\\lobbyzneg.jpg",
                    "C:\\DX90SDK\\Samples\\Media\\lobbyzpos.jpg");
        }

        /// <summary>
        /// Collects the six face images of a cube environment map in the fixed order X-, X+, Y-,
        /// Y+, Z-, Z+, then builds their textures. The unit is returned only when
        /// CreateEnvMapTextures reports success; otherwise the caller gets null and the partly
        /// filled unit is dropped.
        /// </summary>
        public Character.EnvMapUnit CreateEnvMapUnit(string name, string fileXNeg, string fileXPos, string fileYNeg, string fileYPos, string fileZneg, string fileZPos)
        {
            Character.EnvMapUnit eu = new Character.EnvMapUnit(name);

            eu.textureFiles.Add(fileXNeg);
            eu.textureFiles.Add(fileXPos);
            eu.textureFiles.Add(fileYNeg);
            eu.textureFiles.Add(fileYPos);
            eu.textureFiles.Add(fileZneg);
            eu.textureFiles.Add(fileZPos);

            if (CreateEnvMapTextures(eu, null))
            {
                return eu;
            }
            else
            {
                return null;
            }
        }

    }

    
}
