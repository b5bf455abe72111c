/*
 * Sets up the main design window of the animation editor, along with helpers that build
 * environment maps. The constructor seeds defaults, builds circle cursors and their scaled radii
 * as two parallel lists, and constructs the managers that take this window. It also hooks form
 * controls, timers and a system power event, and creates working folders on disk. It casts
 * mainForm to AnimationDesignForm, so it needs that form type. A suspend flag is raised by the
 * power event and cleared on the next form activation; environment map units are built from face
 * textures or from a grey gradient drawn pixel by pixel.
 */
using System;
using System.IO;
using SlimDX;
using LanlaNor;
using System.Windows.Forms ;
using System.Collections;
using System.Threading;
using System.Drawing;
using DevExpress.XtraEditors;
using System.Management;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// The base receives mainForm cast to GraphicForm plus the render target. The body fills
        /// plain defaults first, then cursors, then the managers that take this window, then event
        /// hooks. Directory creation and the form casts are not guarded, so their exceptions leave
        /// the constructor; only the three custom cursor builders and the OperationManager are
        /// wrapped in try blocks.
        /// </summary>
        public AnimationDesignGraphicWindow(LanlaNor.BaseAppForm mainForm, Control ourRenderTarget)
            : base((LanlaNor.GraphicForm)mainForm, ourRenderTarget)
        {
            undoLevels = 200 ;

            this.animationFeartureDisabled = true ;

            SteppingPixelInterval = 20;

            instructionIndex = -1;

            drawingFonts = new Hashtable();
            drawingFontsMedium = new Hashtable();
            spriteFonts = new Hashtable();
            // spriteFontPSizes and spriteFontsPs both have 24 entries, so an index valid for one
            // is valid for the other.
            spriteFontPSizes = new float[24];

            spriteFontsPs = new Hashtable[] {new Hashtable(), new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable(),
                                            new Hashtable(), new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable(),
                                            new Hashtable(), new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable()
                                            };

            // Five tables, separate from the 24 above.
            spriteFontsNs = new Hashtable[] {new Hashtable(), new Hashtable(),new Hashtable(),new Hashtable(),new Hashtable()};

            spriteFontsHalf = new Hashtable();
            spriteFontsMedium = new Hashtable();
            spriteFontsLarge = new Hashtable();
            
	    	gradientBGs = new Hashtable();
            headerSprites = new Hashtable();

            tb_MenuItem_Cam = new System.Collections.Hashtable();

            candrawGismos = true;

            // Each save array below has four entries, indexed 0 to 3.
            viewTypeSave = new AbstractGraphicWindow.ViewType[4];
            orthographicViewSave = new bool[4];

            orthoScaleSave = new float[4];
            gridVisibleSave = new bool[4];
            eyeViewAngleSave = new float[4];
            orthoLengtSave = new float[4];

            orthoLengthSave = new float[4];
            fAspectSave = new float[4];

            nearViewPlanePosSave = new float[4];
            farViewPlanePosSave = new float[4];

            vEyePtSave = new Vector3[4];
            vEyeLookAtPtSave = new Vector3[4];
            vEyeUpSave = new Vector3[4];
            matProjSave = new Matrix[4];

            viewOperations = new ArrayList();
            shortCutCommonOperations = new ArrayList();
            generalShortcutOps = new ArrayList();

            projectionMatrixRestored = new bool[4];

            // All four flags start true; nothing in this constructor sets any of them to false.
            for (int i = 0; i < projectionMatrixRestored.Length; i++)
            {
                projectionMatrixRestored[i] = true;
            }

            maxCharacterMatrixScale = 10.0f;

            // These ID holders start at -1, a value distinct from 0 and from any positive ID.
            newAddedCharacterID = -1;
            newAddedMeshID = -1;
            newAddedActionID = -1;

            newSkinMeshID = -1;
            newSkinCharacterID = -1;

            // Cursors below are added with nominal radii 4, 8, 12, 16, 20, 24, 28 and so on, so
            // index 6 selects the radius-28 cursor and its matching radius entry.
            circleCursorIndex = 6;

            // circleCursors and circleCursorRadiuses are parallel lists. Every Add to the first is
            // followed at once by an Add to the second, so a cursor and its radius share the same
            // index.
            circleCursors = new ArrayList();

            circleCursorRadiuses = new ArrayList();

            brushCursors = new ArrayList ();

            // ToArgb packs the colour into one int, with alpha in the top byte.
            clrKeyStates = System.Drawing.Color.Orange.ToArgb();
            clrLastExecutedCommand = AbstractGraphicWindow.HUDColor.ToArgb();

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

            showMeshSelected0 = true;
            showMeshSelected1 = true;
            showMeshSelected2 = true;
            showMeshSelected3 = true;

            showMeshUnselected0 = true;

            showEdges0 = true;
            showEdges1 = true;
            showEdges2 = true;
            showEdges3 = true;

            showVertices0 = true;
            showVertices1 = true;
            showVertices2 = true;
            showVertices3 = true;

            showPolygons0 = true;
            showPolygons1 = true;
            showPolygons2 = true;
            showPolygons3 = true;

            showGrid0 = true;
            showGrid1 = true;
            showGrid2 = true;
            showGrid3 = true;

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

            locationScrTxt = System.Drawing.Point.Empty;
            rectScrTxt = System.Drawing.Rectangle.Empty;

            // Alpha 150 of 255 makes this white rectangle about 59 percent opaque; the solid
            // variant uses full alpha black.
            scrTxtRectColor = System.Drawing.Color.FromArgb(150, System.Drawing.Color.White);
            scrTxtRectColor_Solid = System.Drawing.Color.FromArgb(255, System.Drawing.Color.Black);

            shadowHolderHidesBehindObjects = true;

            workplanePresentMatrixInternal = Matrix.Identity;

            GridSizeTextSize = new System.Drawing.Size(150, 16);
            viewTypeTextSize = new System.Drawing.Size(35, 16);
            viewStyleTextSize = new System.Drawing.Size(60, 16);

            keyActivatedToolInfos = new ArrayList();

            idleMouseMoveCheckTimeThreshold = 1.1f;

            idleMouseWheelTimeThreshold_UI = 0.4f;
            idleLmbDoubleClickTimeThreshold_UI = 0.4f;
            idleMouseWheelTimeThreshold = 0.4f;
            idleLmbDoubleClickTimeThreshold = 0.4f;

            viewToolGroupName = "View Navigation Tools";
            commonToolGroupName = "Common Shortcut Tools";

            idleLoopCheckTimeThresholdA = 0.5f;

            numHotToolUnits = 36;
            hotToolsListUnits = new ArrayList();

            SetViewRotatePivotStyleWithSelectionSelectionCenter();
            SetViewRotatePivotStyleNoSelectionCameraFocusPoint();

            // The redirect op is built with this window and then stored in
            // ShortCutOperation.redirectOperation, so that field refers to an op bound to this
            // window.
            shortCutRedirectModifierOp = new AnimationDesignGraphicWindow.ShortCutRedirectModifierOp(this);
            ShortCutOperation.redirectOperation = shortCutRedirectModifierOp;

            isMainWindow = true;

            // Each circle cursor comes from a .cur file plus its nominal radius, with
            // Cursors.SizeAll as the remaining argument. Only the 4, 8, 16, 32, 48, 80 and 120
            // cursors are also kept in fields; the rest are reachable only through circleCursors.
            circleCorsor_R4 = CreateCursor("circleCorsor_R4.cur", 4, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R4);

            // The radius is scaled by GUIScale and rounded by adding 0.5 and truncating. With
            // GUIScale 1.3, 4 gives 5.2 + 0.5 = 5.7, stored as 5; with 1.4 it gives 6.1, stored as
            // 6. The int is boxed into an untyped ArrayList, so readers cast it back.
            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 4 + 0.5f));

            circleCorsor_R8 = CreateCursor("circleCorsor_R8.cur", 8, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R8);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 8 + 0.5f));

            // A local only; after construction this cursor is reachable just through
            // circleCursors, at index 2.
            Cursor circleCorsor_R12 = CreateCursor("circleCorsor_R12.cur", 12, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R12);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 12 + 0.5f));

            circleCorsor_R16 = CreateCursor("circleCorsor_R16.cur", 16, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R16);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 16 + 0.5f));
          
            Cursor circleCorsor_R20 = CreateCursor("circleCorsor_R20.cur", 20, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R20);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 20 + 0.5f));
           
            Cursor circleCorsor_R24 = CreateCursor("circleCorsor_R24.cur", 24, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R24);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 24 + 0.5f));
          
            Cursor circleCorsor_R28 = CreateCursor("circleCorsor_R28.cur", 28, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R28);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 28 + 0.5f));
          
            circleCorsor_R32 = CreateCursor("circleCorsor_R32.cur", 32, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R32);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 32 + 0.5f));
            
            Cursor circleCorsor_R36 = CreateCursor("circleCorsor_R36.cur", 36, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R36);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 36 + 0.5f));
            
            Cursor circleCorsor_R40 = CreateCursor("circleCorsor_R40.cur", 40, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R40);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 40 + 0.5f));
           
            Cursor circleCorsor_R44 = CreateCursor("circleCorsor_R44.cur", 44, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R44);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 44 + 0.5f));
            
            circleCorsor_R48 = CreateCursor("circleCorsor_R48.cur", 48, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R48);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 48 + 0.5f));

            // From here the nominal radius steps by 8 (56, 64, 72, 80) instead of 4, so the list
            // is not evenly spaced.
            Cursor circleCorsor_R56 = CreateCursor("circleCorsor_R56.cur", 56, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R56);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 56 + 0.5f));
            
            Cursor circleCorsor_R64 = CreateCursor("circleCorsor_R64.cur", 64, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R64);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 64 + 0.5f));
            
            Cursor circleCorsor_R72 = CreateCursor("circleCorsor_R72.cur", 72, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R72);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 72 + 0.5f));

            circleCorsor_R80 = CreateCursor("circleCorsor_R80.cur", 80, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R80);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 80 + 0.5f));

            // After 80 the step becomes 10, running 90, 100, 110 and 120.
            Cursor circleCorsor_R90 = CreateCursor("circleCorsor_R90.cur", 90, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R90);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 90 + 0.5f));

            Cursor circleCorsor_R100 = CreateCursor("circleCorsor_R100.cur", 100, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R100);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 100 + 0.5f));

            Cursor circleCorsor_R110 = CreateCursor("circleCorsor_R110.cur", 110, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R110);

            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 110 + 0.5f));

            circleCorsor_R120 = CreateCursor("circleCorsor_R120.cur", 120, Cursors.SizeAll);

            this.circleCursors.Add(circleCorsor_R120);

            // This is the last of 20 circle cursors, at index 19, so valid indices for both
            // parallel lists run from 0 to 19.
            this.circleCursorRadiuses.Add((int)(My3DUtil.GUIScale * 120 + 0.5f));

            // Arrow-style cursors loaded from .cur files, each with Cursors.Arrow as the other
            // argument. Where a third argument is given, it is a ReferenceVector2 built with no
            // values.
            arrowCursor = CreateCursor("Arrow.cur", Cursors.Arrow);

             arrowCursorS = CreateCursor("ArrowS.cur", Cursors.Arrow, new LanlaNor.ReferenceVector2());

             arrowPlusCursor = CreateCursor("ArrowPlus.cur", Cursors.Arrow, new LanlaNor.ReferenceVector2());

             arrowMinusCursor = CreateCursor("ArrowMinus.cur", Cursors.Arrow, new LanlaNor.ReferenceVector2());

             arrowXCursor = CreateCursor("ArrowX.cur", Cursors.Arrow, new LanlaNor.ReferenceVector2());

           // Rotate, pan and zoom start as the plain arrow. The three try blocks below replace
           // them, either through their Create methods or through a single-file fallback.
           rotateViewCursor = Cursors.Arrow ;

            spinViewCursor = CreateCursor("UVRotateCursor.cur", Cursors.Arrow);

            moveCursor = CreateCursor("MoveCursor.cur", Cursors.Arrow);

            panViewCursor = Cursors.Arrow ;

            zoomViewCursor = Cursors.Arrow ;

            includeCursor = CreateCursor("includeCursor.cur", Cursors.Arrow);

            findMaterialCursor = CreateCursor("findMaterialCursor.cur", Cursors.Arrow);

            viewCursor = CreateCursor("View.cur", Cursors.Arrow, new ReferenceVector2());

            lightAdjCursor = CreateCursor("lightAdjCursor.cur", Cursors.Arrow, new ReferenceVector2());

            normalCursor = Cursors.Default;

            mouseUpCursor = normalCursor;

            // If building the zoom cursors throws, the error text is shown only when
            // DebugingStatic is set, and zoomViewCursor falls back to one cursor from
            // zoomViewCursor.cur. The pan and rotate blocks follow the same pattern with their own
            // files.
            try
            {
                CreateZoomCursors();
            }
            catch (System.Exception error)
            {
                if (DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(error.ToString());
                }
                zoomViewCursor = this.CreateCursor("zoomViewCursor.cur", Cursors.Arrow, new ReferenceVector2(0.33f, 0.33f));
            }

            try
            {
                CreatePanCursors();
            }
            catch (System.Exception error)
            {
                if (DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(error.ToString());
                }
                panViewCursor = CreateCursor("panViewCursor.cur", Cursors.Arrow);
            }

            try
            {
                CreateRotateCursors();
            }
            catch (System.Exception error)
            {
                if (DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(error.ToString());
                }
                rotateViewCursor = CreateCursor("rotationViewCursor.cur", Cursors.Arrow);
            }

            // A direct cast: it throws InvalidCastException unless mainForm is an
            // AnimationDesignForm. Every panel, combo box, radio button and track bar hooked below
            // is reached through this reference.
            AnimationDesignForm animationDesignForm = (AnimationDesignForm)this.mainForm ;

            // Gives the product name, a space, the version, then " Help.chm", all joined into one
            // file name.
            helpFileName = AbstractGraphicWindow.NVilProdName + " "+AbstractGraphicWindow.NVilVersion + " Help.chm";

            isForDesigning = true;

            // Each manager from here on takes this window in its constructor, so it sees the
            // fields set above it but none set below.
            shadowManger = new AnimationDesignGraphicWindow.ShadowManger(this);

            screenSnapInfo = new AnimationDesignGraphicWindow.ScreenSnapInfo(this);

            viewCornerGadgetManager = new AnimationDesignGraphicWindow.ViewCornerGadgetManager(this);

            smartTipsSystem = new SmartTipsSystem(this, animationDesignForm.panelSmartTips);

            toolInstantHelpSystem = new ToolInstantHelpSystem(this, animationDesignForm.panelToolInstantHelp, animationDesignForm.panelInstanHelp);

            undoRedoManager = new AnimationDesignGraphicWindow.UndoRedoManager(this);

            // The close callback is wired immediately after the box is built.
            myMessageBox = new FrontOperationMessageBoxForm((BaseGraphicWindow)this);

            myMessageBox.onMessageBoxClosed = new FrontOperationMessageBoxForm.OnMessageBoxClosed(this.OnMyMessageBoxClosed);


            soundManager = new SoundManager((System.Windows.Forms.Form)(AnimationDesignForm)this.mainForm, this);


            // A Windows Forms timer: OnHelpTimer_Tick runs on the UI thread about every 50 ms
            // while the message loop runs. It is disposed in the FormClosed handler at the end of
            // the constructor.
            helpTimer = new System.Windows.Forms.Timer();

            helpTimer.Interval = 50;

            helpTimer.Tick += new System.EventHandler(this.OnHelpTimer_Tick);

            helpTimer.Enabled = true;

            helpTimer.Start();

            this.timeScaler = new TimeScaler(this);

            viewControlManager = new AnimationDesignGraphicWindow.ViewControlManager(this);

            customizeFormManager = new CustomizeFormManager(this);

            lightManager = new LightManager(this);

            workPlane = new WorkPlane(this);

            // A failure here is shown in a message box whether or not DebugingStatic is set.
            // Construction then carries on without this statement assigning operationManager.
            try
            {
                operationManager = new OperationManager(this);
            }
            catch (System.Exception error)
            {
                System.Windows.Forms.MessageBox.Show(error.ToString());
            }

            curveCharacterManager = new CurveCharacterManager(this);

            meshModifier = new MeshModifier(this);

            modelDesigner = new ModelDesigner(this);

            // One handler serves both the main form and the render target, so a repaint of either
            // calls OnMainForm_Paint.
            this.mainForm.Paint += new PaintEventHandler(OnMainForm_Paint);
            this.RenderTarget.Paint += new PaintEventHandler(OnMainForm_Paint);

            animationDesignForm.cmbxCharacterName.KeyPress += new KeyPressEventHandler(CharacterNameTextBox_KeyPress);

            animationDesignForm.cmbxCharacterName.LostFocus += new System.EventHandler(this.CharacterNameTextBox_LostFocus);

            animationDesignForm.trackBarVolume.ValueChanged += new System.EventHandler(OnTrackBarVolumeChanged);

            // This runs before the radio-button handlers below are attached, so any CheckedChanged
            // it raises on those buttons reaches none of them.
            SetMainFormInterFaceMode();

            // Both animation-mode buttons share one handler, and the three mesh-edit buttons below
            // share another.
            animationDesignForm.rdbAnimationMode_Ani.CheckedChanged += new EventHandler(rdbAnimationMode_CheckedChanged);
            animationDesignForm.rdbAnimationMode_Spline.CheckedChanged += new EventHandler(rdbAnimationMode_CheckedChanged);

            animationDesignForm.rdbMeshEdit_Mesh.CheckedChanged +=new EventHandler (rdbMeshEditMode_CheckedChanged);
            animationDesignForm.rdbMeshEdit_Bone.CheckedChanged +=new EventHandler (rdbMeshEditMode_CheckedChanged);
            animationDesignForm.rdbMeshEdit_Paint.CheckedChanged +=new EventHandler (rdbMeshEditMode_CheckedChanged);

            // The timer is given a 1 ms interval but left disabled. Windows Forms timers cannot
            // tick faster than the system timer resolution, roughly 10 to 16 ms, so in practice it
            // ticks as often as that allows.
            grabData = new System.Windows.Forms.Timer();
            grabData.Interval = 1;
            grabData.Tick += new System.EventHandler(GrabData_Tick);
            grabData.Enabled = false ;

            // Working folders are created only when missing. DirectoryInfo.Create also makes any
            // missing parent folders; an I/O or permission error is not caught and ends the
            // constructor.
            DirectoryInfo soundTempDi = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets\\SoundTemp");

            if (!soundTempDi.Exists)
            {
                soundTempDi.Create();
            }

            DirectoryInfo torTempPath = new DirectoryInfo(AnimationStorer.AppTemperaryTextureFileStorageDirectory);

            if (!torTempPath.Exists)
            {
                torTempPath.Create();
            }

            DirectoryInfo myModelsPath = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\My Models");

            if (!myModelsPath.Exists)
            {
                myModelsPath.Create();
            }

            // The same variable is reused for the Paint Templets and Sound folders; only the path
            // changes.
            myModelsPath = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Paint Templets");

            if (!myModelsPath.Exists)
            {
                myModelsPath.Create();
            }

            myModelsPath = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Sound");

            if (!myModelsPath.Exists)
            {
                myModelsPath.Create();
            }

            ((Form)mainForm).KeyDown += new KeyEventHandler(OnMainForm_KeyDown);

            ((Form)mainForm).KeyUp += new KeyEventHandler(OnMainForm_KeyUp);

            animationDesignForm.cbxRecordSound.CheckedChanged += new EventHandler(cbxRecordSound_CheckedChanged);

            animationDesignForm.cmbxSoundRecordSource.SelectedIndexChanged += new EventHandler(cmbxSoundRecordSource_SelectedIndexChanged);

            // Two Floor objects are built. The second gets the extra true argument and is stored
            // as workplaneFloor.
            floor = new Floor(this);

            workplaneFloor = new Floor(this,true);

            // Reads the RegistryPath property once and keeps its value in the field.
            registryPath = RegistryPath ;

            ((Form)mainForm).Activated+=new System.EventHandler(mainForm_Activated);

            // Static event. It holds a reference to this window until it is unhooked, which the
            // closed form does; it also stops the help timer, which would tick on after it.
            Microsoft.Win32.SystemEvents.PowerModeChanged += OnPowerModeChanged;
            ((Form)mainForm).FormClosed += delegate
            {
                Microsoft.Win32.SystemEvents.PowerModeChanged -= OnPowerModeChanged;
                helpTimer.Dispose();
            };
        }


        /// <summary>
        /// Clears systemWakeUpFromSleep on the next activation of the main form. Together with
        /// OnPowerModeChanged, this keeps the flag true only from a suspend until the following
        /// activation; any other activation changes nothing.
        /// </summary>
        private void mainForm_Activated(object sender, System.EventArgs e)
        {
            if (systemWakeUpFromSleep)
            {
                systemWakeUpFromSleep = false;
            }
        }


        /// <summary>
        /// Only the Suspend mode sets the flag; Resume and StatusChange notifications leave it
        /// unchanged.
        /// </summary>
        private void OnPowerModeChanged(object s, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
            {
                systemWakeUpFromSleep = true;
            }
        }

        /// <summary>
        /// Does nothing unless Character.TestingEnvMap is set. Otherwise it builds a sky box
        /// through modelDesigner.createBoxOp and stores it in Character.envSkyBox, so it needs the
        /// modelDesigner that the constructor creates.
        /// </summary>
        public void CreateMatCapMaterialsFromList()
        {
            if (!LanlaNor.Character.TestingEnvMap)
            {
                return;
            }

            LanlaNor.Character.envSkyBox = modelDesigner.createBoxOp.CreateSkyBox();
        }


        /// <summary>
        /// Draws a 1024 by 1024 grey gradient and stores it as the default environment map unit.
        /// For each pixel it casts a ray from viewPos through the pixel and finds the border where
        /// the ray leaves the image. It takes how far along that ray the pixel lies, from 0 at
        /// viewPos to 1 at the border. That fraction, reshaped by an angle-based exponent, selects
        /// a shade between black and white.
        /// </summary>
        void CreateDefaultEnvMapUnit()
        {
            int size = 1024;
            Bitmap bmp = new Bitmap(size, size);

            int cellCountOfOneTile = 10;

            // viewPos is (512, 204.8): centred horizontally and a fifth of the way down the
            // bitmap.
            SlimDX.Vector2 viewPos = new SlimDX.Vector2(0.5f*size, 0.2f*size );

            for (int i = 0; i < bmp.Width; i++)
            {
                for (int j = 0; j < bmp.Height; j++)
                {
                    SlimDX.Vector2 testPos = new SlimDX.Vector2((float )i, (float)j);

                    System.Drawing.Color color = System.Drawing.Color.OrangeRed;


                    // Pixels less than one unit from viewPos are painted white and skip the ray
                    // test, which keeps v2 from being a zero vector below.
                    if ((viewPos - testPos).Length()<1)
                    {
                        color = System.Drawing.Color.White;
                    }
                    else
                    {
                        float interP = 0;
                        SlimDX.Vector2 v1 = viewPos;
                        SlimDX.Vector2 v2 = testPos - v1;
                        // minDist tracks the nearest border crossing ahead of viewPos; interP
                        // stays 0 if no edge yields a valid hit.
                        float minDist = float.MaxValue;

                        // The four cases walk the borders clockwise: the top edge from (0,0), the
                        // right from (size,0), the bottom from (size,size) and the left from
                        // (0,size). Each edge is edgeP + eT * edgeV for eT from 0 to 1.
                        for (int k = 0; k < 4; k++)
                        {
                            SlimDX.Vector2 edgeP = SlimDX.Vector2.Zero;
                            SlimDX.Vector2 edgeV = SlimDX.Vector2.Zero;
                            switch (k)
                            {
                                case 0:
                                    edgeP = new SlimDX.Vector2(0,0);
                                    edgeV = new SlimDX.Vector2(size, 0) - edgeP;
                                    break;
                                case 1:
                                    edgeP = new SlimDX.Vector2(size, 0);
                                    edgeV = new SlimDX.Vector2(size, size) - edgeP;
                                    break;
                                case 2:
                                    edgeP = new SlimDX.Vector2(size, size);
                                    edgeV = new SlimDX.Vector2(0, size) - edgeP;
                                    break;
                                default:
                                    edgeP = new SlimDX.Vector2(0, size);
                                    edgeV = new SlimDX.Vector2(0, 0) - edgeP;
                                    break;
                            }

                            float v1x = v1.X;
                            float v1y = v1.Y;
                            float v2x = v2.X;
                            float v2y = v2.Y;

                            float edgePx = edgeP.X;
                            float edgePy = edgeP.Y;

                            float edgeVx = edgeV.X;
                            float edgeVy = edgeV.Y;

                            // These two values are the same 2D cross product of v2 and edgeV with
                            // opposite signs. They are zero when the ray runs parallel to the
                            // edge, and the divisions below then give infinity or NaN, which the
                            // checks discard.
                            float abcParam = v2x * edgeVy - v2y * edgeVx;
                            float abcParam2 = edgeVx * v2y - edgeVy * v2x;

                            float aT = float.NaN;
                            float eT = float.NaN;

                            if (Math.Abs(abcParam) > Math.Abs(abcParam2))
                            {
                                aT = (edgePx * edgeVy - edgePy * edgeVx - (v1x * edgeVy - v1y * edgeVx)) / abcParam;
                                if (!float.IsNaN(aT) && !float.IsInfinity(aT))
                                {
                                    if (Math.Abs(edgeVx) > Math.Abs(edgeVy))
                                    {
                                        eT = (v1x + aT * v2x - edgePx) / edgeVx;
                                    }
                                    else
                                    {
                                        eT = (v1y + aT * v2y - edgePy) / edgeVy;
                                    }
                                }
                            }
                            else
                            {
                                // Solves v1 + aT*v2 = edgeP + eT*edgeV for eT by crossing both
                                // sides with v2, then recovers aT from the larger component of v2,
                                // so it never divides by a zero component. For pixel (512, 614),
                                // v2 is (0, 409.2). The bottom edge then gives eT = 0.5 and aT =
                                // 819.2 / 409.2, about 2.002.
                                eT = (v1x * v2y - v1y * v2x - (edgePx * v2y - edgePy * v2x)) / abcParam2;
                                if (!float.IsNaN(eT) && !float.IsInfinity(eT))
                                {
                                    if (Math.Abs(v2x) > Math.Abs(v2y))
                                    {
                                        aT = (edgePx + eT * edgeVx - v1x) / v2x;
                                    }
                                    else
                                    {
                                        aT = (edgePy + eT * edgeVy - v1y) / v2y;
                                    }
                                }
                            }

                            // In that example the top edge gives a negative aT, and the left and
                            // right edges are parallel to the ray, so their eT is infinite; only
                            // the bottom edge passes.
                            if (!float.IsNaN(aT) && !float.IsInfinity(aT) && !float.IsNaN(eT) && !float.IsInfinity(eT))
                            {
                                SlimDX.Vector2 interSectP = v1 + aT * v2;
                                float len1 = (v1 + v2 - v1).Length();
                                float len2 = (v1 + aT * v2 - v1).Length();
                                // len1 is |v2| and len2 is |aT * v2|, so interP_ is 1/|aT| and
                                // dist_ is (|aT| - 1) * |v2|. The dot test keeps only hits with aT
                                // above 0, ahead of viewPos. In the example interP_ is about
                                // 0.4995: the pixel lies halfway to the bottom border.
                                float interP_ = len1 / len2;
                                float dist_ = len2 - len1;
                                float dot = SlimDX.Vector2.Dot(interSectP - v1, v2);
                                // Among the forward hits, the smallest dist_ wins; that is the
                                // border the ray meets first.
                                if (minDist > dist_ && dot > 0 && !float.IsInfinity  (interP_) && !float.IsNaN(interP_))
                                {
                                    minDist = dist_;
                                    interP = interP_;
                                }
                            }
                        }

                        // interP is clamped to 0..1, so the Math.Pow below always gets a base in
                        // that range.
                        if (interP > 1)
                        {
                            interP = 1;
                        }
                        if (interP < 0)
                        {
                            interP = 0;
                        }

                        // Maps the ray's angle against the x axis to a factor. The angle in
                        // degrees is taken modulo 90, shifted by 45, and its absolute value is
                        // halved and scaled. For non-negative angles this gives 1 at 0 or 90
                        // degrees and 0.5 at 45. The straight-down ray in the example, at 90
                        // degrees, gets 1.
                        float interP2 = (float)Math.Abs(Geometry.RadianToDegree(My3DUtil.GetAngleBetweenTwoVectors(My3DUtil.NormalizeVector2(v2), new SlimDX.Vector2(1,0)))%90 - 45 )*0.5f/45 + 0.5f;

                        // interP becomes interP raised to interP2^interP. With interP2 = 1 the
                        // exponent is 1 and 0.4995 stays 0.4995. An interP2 below 1 makes the
                        // exponent below 1, which raises the value and lightens the shade for the
                        // same distance.
                        interP = (float)Math.Pow(interP, Math.Pow(interP2 , interP));

                        if ((int)(interP * cellCountOfOneTile+0.5f) % 2 == 0)
                        {
                            color = System.Drawing.Color.White;
                        }
                        else
                        {
                            color = System.Drawing.Color.Black;
                        }
                        // The pixel colour is a lerp from black to white by interP: 0 gives black,
                        // 1 gives white, and the example gives about mid grey.
                        Color4 black = new Color4(System.Drawing.Color.Black);

                        Color4 white = new Color4(System.Drawing.Color.White);

                        Color4 colorX = Color4.Lerp(black, white, interP);

                        color = colorX.ToColor();
                    }
                    // SetPixel runs once per pixel, so this is about a million calls for the 1024
                    // by 1024 bitmap.
                    bmp.SetPixel(i, j, color);
                }
            }

            // The bitmap is PNG-encoded into memory and copied into a byte array. The bitmap and
            // this stream are disposed before the texture is built from a fresh MemoryStream over
            // those bytes.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();

            bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);

            stream.Position = 0;
            byte[] byts = new byte[stream.Length];
            stream.Read(byts, 0, (int)stream.Length);
            stream.Close();
            stream.Dispose();
            bmp.Dispose();

            DeviceTextureBundle defaultEnvMap = DeviceTextureBundle.Create(new System.IO.MemoryStream(byts), this);

            // The collection initializer adds the bundle to the unit's existing textureBundles
            // collection. The unit, named "default", is stored in Character.defaultEnvMapUnit.
            LanlaNor.Character.defaultEnvMapUnit
            = new Character.EnvMapUnit("default"){textureBundles = { defaultEnvMap} };
        }

        void CreateTestEnvMapUnit()
        {
            // Loads six fixed absolute paths through the six-file overload. If
            // CreateEnvMapTextures reports failure, selectedEnvMapUnit is set to null.
            LanlaNor.Character.selectedEnvMapUnit = CreateEnvMapUnit("test", "C:\\DX90SDK\\Samples\\Media\\lobbyxneg.jpg",
                                                            "C:\\DX90SDK\\Samples\\Media\\lobbyxpos.jpg",
                                                            "C:\\DX90SDK\\Samples\\Media\\lobbyyneg.jpg",
                                                            "C:\\DX90SDK\\Samples\\Media\\lobbyypos.jpg",
                                                            "C:\\DX90SDK\\Samples\\Media\\lobbyzneg.jpg",
                                                            "C:\\DX90SDK\\Samples\\Media\\lobbyzpos.jpg");
        }

        /// <summary>
        /// Adds the face files in the order -X, +X, -Y, +Y, -Z, +Z, then builds textures with a
        /// null group name. It returns the new unit only when CreateEnvMapTextures returns true;
        /// otherwise it returns null.
        /// </summary>
        public Character.EnvMapUnit CreateEnvMapUnit(string name,
                                                    string fileXNeg,
                                                    string fileXPos,
                                                    string fileYNeg,
                                                    string fileYPos,
                                                    string fileZneg,
                                                    string fileZPos)
        {
            Character.EnvMapUnit newEnvMapUnitToCreate = new Character.EnvMapUnit(name);

            newEnvMapUnitToCreate.textureFiles.Add(fileXNeg);
            newEnvMapUnitToCreate.textureFiles.Add(fileXPos);
            newEnvMapUnitToCreate.textureFiles.Add(fileYNeg);
            newEnvMapUnitToCreate.textureFiles.Add(fileYPos);
            newEnvMapUnitToCreate.textureFiles.Add(fileZneg);
            newEnvMapUnitToCreate.textureFiles.Add(fileZPos);

            if (CreateEnvMapTextures(newEnvMapUnitToCreate, null))
            {
                return newEnvMapUnitToCreate;
            }

            return null;
        }

        /// <summary>
        /// Copies each txFiles entry in order and stores sourceObj and fileBytes on the unit before
        /// CreateEnvMapTextures runs, so that call receives them with the unit. A non-string entry
        /// throws InvalidCastException in the foreach, and a null txFiles throws
        /// NullReferenceException. It returns null when texture creation fails.
        /// </summary>
        public Character.EnvMapUnit CreateEnvMapUnit(string name,string groupName, ArrayList txFiles, byte[] fileBytes,object sourceObj)
        {
            Character.EnvMapUnit newEnvMapUnitToCreate = new Character.EnvMapUnit(name);
            newEnvMapUnitToCreate.sourceObj = sourceObj;

            foreach (string planeTex in txFiles)
            {
                newEnvMapUnitToCreate.textureFiles.Add(planeTex);
            }
            newEnvMapUnitToCreate.fileBytes = fileBytes;

            if (CreateEnvMapTextures(newEnvMapUnitToCreate,groupName))
            {
                return newEnvMapUnitToCreate;
            }

            return null;
        }

        /// <summary>
        /// Outside scene loading the getter returns false. While modelDesigner.loadingScene is
        /// true, a set matcapLoadingErrorMsgSupressedSceneLoadingFlag makes one read return false
        /// and clears the flag; every later read returns true. Reading the property therefore
        /// changes state: any read during loading can use up the single unsuppressed message.
        /// </summary>
        private bool matcapLoadingErrorMsgSupressed
        {
            get
            {
                if (modelDesigner.loadingScene)
                {
                    if (matcapLoadingErrorMsgSupressedSceneLoadingFlag)
                    {
                        matcapLoadingErrorMsgSupressedSceneLoadingFlag = false;
                        return false;
                    }

                    return true;
                }

                return false;
            }
        }
    }
}
