/*
 * Runs UV unwrapping for polygon meshes in the model designer. It connects the unwrap control
 * panel's callbacks to this operation, sends mouse input to either the UV editor form or the 3D
 * scene while an iterative unwrap runs, and answers the lock and highlight queries the designer
 * makes. A quick unwrap goes from QuickUnwrapInternal to a modal iteration form, then to
 * QuickUnwrap_SideThread, then to QuickUnwrap. QuickUnwrap calls Unfold, then pulls and relaxes
 * the groups found in peltUnfoldGroups one at a time, keeping snapshots so that a user stop can
 * roll back. Static helpers split the polygons around a vertex into fans separated by UV seam
 * edges, and an exporter writes the current groups to OBJ and MTL files.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        #region public variables
        public bool SynchronizeUVSelectionAndPolygonSelection;
        #endregion
        #region private variables
        private MethodInvoker mi;
        /// <summary>
        /// Null until a UV editor form exists; every forwarding method below except UpdateTexture
        /// checks for null first.
        /// </summary>
        private UVUnwrapFormDerived uvUnwrapForm;
        private Matrix mappingMatrix;

        private float minMappingX;
        private float maxMappingX;

        private float minMappingY;
        private float maxMappingY;

        /// <summary>
        /// Snapshot of the previous mapping character's VScale and baseMatrix, taken in the
        /// mappingCharacter setter and applied to the next non-null character.
        /// </summary>
        private MappingCharacterInfo mappingCharacterInfo;
        private CharacterHolder mappingCharacterInternal;

        private float boundingBoxWidth;
        private float boundingBoxLength;
        private float boundingBoxHeight;
        private Vector3 boundingBoxCenterPoint;

        /// <summary>
        /// A bool field with no reader or writer in this file.
        /// </summary>
        private bool peltFunctionEnabledCannotBeChanged;

        /// <summary>
        /// Backing field for peltUnfoldGroups. Assign it through the property so the control's pelt
        /// functions are disabled on every change.
        /// </summary>
        private ArrayList peltUnfoldGroupsInternal;
        private ArrayList pathEdges;
        private ArrayList textureGroups = new ArrayList();
        private ArrayList textureGroupPolys = new ArrayList();
        /// <summary>
        /// Stored as a packed ARGB integer, not as a Color.
        /// </summary>
        private int pathEdgeColor = Color.LightSalmon.ToArgb();

        private Vertex selectedVertex;
        private Vertex underCursorVertex;
        private Edge underCursorEdge;

        private int mouseX;
        private int mouseY;

        bool autoUnfoldActivedFromeMenu;
        /// <summary>
        /// Navigation latches set on mouse down in quick unwrap mode. While one is set, moves and
        /// the next mouse up go to the same target even if the cursor crosses the UV form's border.
        /// </summary>
        private bool isSceneInNavigationMode;
        private bool isUVFormInNavigationMode;
        /// <summary>
        /// True only for the duration of QuickUnwrap(IterationForm, …); it is cleared after the
        /// iteration form closes.
        /// </summary>
        private bool IsInDirectDrawMode;
        bool isInQuickUnwrapMode;

        float checkTime;

        /// <summary>
        /// Set to true once a quick unwrap has finished, together with the UV form's own
        /// wait-render flags.
        /// </summary>
        bool drawUVInWait = false;

        private bool update3DToUV;
        private bool update3DToUV2;
        private bool updateUVTo3D;
        private bool updateUVOnMeshModifiedBlocked;
        #endregion
        #region events

        /// <summary>
        /// True only while a quick unwrap is running and autoUnfoldViewDirection is false, that is,
        /// when the unwrap was started from a menu or the control's view-direction option is off.
        /// Outside quick unwrap mode it is always false.
        /// </summary>
        private bool IsInPeltMode
        {
            get
            {
                return this.autoUnfoldViewDirection == false; 
            }
        }
        /// <summary>
        /// Builds attaching groups around a vertex from every polygon in its smooth groups, with u
        /// and v set to 0 and the original UVs kept.
        /// </summary>
        public static void BuildPolyAttachingGroupMarkedUVSeam(Vertex vert)
        {
            ArrayList polys = BaseVertex.GetAllPolysFromSmoothGroups(vert);
            BuildPolyAttachingGroup(vert, polys, 0, 0, true);
        }
        private static void BuildPolyAttachingGroup(Vertex vert, ArrayList polys, float u, float v)
        {
            BuildPolyAttachingGroup(vert, polys, u, v, false);
        }
        /// <summary>
        /// Intersects the caller's polygons with the vertex's smooth-group polygons, splits them
        /// into seam-separated fans if any edge at the vertex is a pelt seam, and hands each fan to
        /// Vertex.BuildPolyAttachingGroup with the same u, v and maintainOriginalUV.
        /// </summary>
        private static void BuildPolyAttachingGroup(Vertex vert, ArrayList polys, float u, float v, bool maintainOriginalUV)
        {
            Component component = vert.component;
            ArrayList expandedPolys = BaseVertex.GetAllPolysFromSmoothGroups(vert);

            ArrayList eligiblePolys = new ArrayList();
            // generalFlag is a scratch marker on shared polygons. It is cleared on the expanded
            // set first, so that only polygons in both lists pass the filter below, kept in
            // smooth-group order.
            foreach (Polygon poly in expandedPolys) poly.generalFlag = false;
            foreach (Polygon poly in polys) poly.generalFlag = true;
            foreach (Polygon poly in expandedPolys) if (poly.generalFlag) eligiblePolys.Add(poly);


            bool hasPeltEdge = false;
            foreach (Edge edge in BaseVertex.GetEdgeArray(vert))
            {
                if (component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge)
                {
                    hasPeltEdge = true;
                    break;
                }
            }
            ArrayList groupPolyList = new ArrayList();

            // With no seam edge at the vertex, all eligible polygons form a single group.
            // Otherwise each unvisited polygon starts a new fan. For example, four faces around a
            // vertex with seams on two opposite edges give two fans of two faces each. A seam on
            // just one edge of a closed fan still leaves one group, because the fan stays
            // connected the other way round.
            if (!hasPeltEdge)
            {
                groupPolyList.Add(eligiblePolys);
            }
            else
            {
                // The flag now means "not yet placed in a fan". GrowTextureAttachingPolys clears
                // it, so each eligible polygon lands in exactly one group.
                foreach (Polygon poly in eligiblePolys) poly.generalFlag = true;
                foreach (Polygon poly in eligiblePolys)
                {
                    if (poly.generalFlag)
                    {
                        ArrayList attachedPolys = new ArrayList();
                        GrowTextureAttachingPolys(vert, poly, attachedPolys);
                        groupPolyList.Add(attachedPolys);
                    }
                }
            }
            foreach (ArrayList polyList in groupPolyList)
            {
                Vertex.BuildPolyAttachingGroup(vert, polyList, u, v, maintainOriginalUV);
            }
        }
        /// <summary>
        /// Depth-first flood fill that adds poly, marks it visited, and crosses only edges that are
        /// both incident to the vertex and not UV pelt seams, visiting either neighbouring polygon
        /// that still has generalFlag set. It recurses once per polygon in the fan.
        /// </summary>
        private static void GrowTextureAttachingPolys(Vertex vertex, Polygon poly, ArrayList adjPolys)
        {
            Component component = vertex.component;
            adjPolys.Add(poly);
            poly.generalFlag = false;
            BaseEdge[] polyEdges = BasePolygon.GetEdgeArray(poly);
            BaseEdge[] vertEdges = BaseVertex.GetEdgeArray(vertex);

            foreach (Edge edge in polyEdges)
            {
                if (component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge == false)
                {
                    if (BaseEdge.Contains(edge, vertEdges))
                    {
                        for (int polyIndex = 0; polyIndex < 2; polyIndex++)
                        {
                            Polygon adjPoly;
                            if (polyIndex == 0) adjPoly = (Polygon)BaseEdge.GetPolyA(edge);
                            else adjPoly = (Polygon)BaseEdge.GetPolyB(edge);
                            // GetPolyA or GetPolyB can be null on a border edge, and a cleared
                            // flag stops revisits, which keeps the recursion finite.
                            if (adjPoly != null && adjPoly.generalFlag == true)
                            {
                                GrowTextureAttachingPolys(vertex, adjPoly, adjPolys);
                            }
                        }
                    }
                }
            }
        }
        private int numProcessors
        {
            get
            {
                return 1;
            }
        }
        public bool HasMappingCharactger
        {
            get
            {
                return this.mappingCharacter != null;
            }
        }
        /// <summary>
        /// Normalized world matrix of the mapping character's object, or the identity when there is
        /// no mapping character.
        /// </summary>
        public Matrix MappingObjectMatrix
        {
            get
            {
                if (this.mappingCharacter != null)
                {
                    return My3DUtil.NormalizeMatrix(mappingCharacter.CharacterObject.ObjectMatrix);
                }
                return Matrix.Identity;
            }
        }

        /// <summary>
        /// Replacing the character first saves the old one's VScale and baseMatrix. The new
        /// character then receives the latest snapshot, so the mapping object keeps its scale and
        /// placement across replacements. Setting it to null keeps the snapshot for the next
        /// non-null assignment. Every set marks the selection as changed and redraws all views.
        /// </summary>
        private CharacterHolder mappingCharacter
        {
            get
            {
                return this.mappingCharacterInternal;
            }
            set
            {
                if (this.mappingCharacterInternal != null)
                {
                    mappingCharacterInfo = new MappingCharacterInfo(
                        this.mappingCharacterInternal.CharacterObject.VScale,
                         this.mappingCharacterInternal.CharacterObject.baseMatrix);
                }

                if (mappingCharacterInfo != null && value != null)
                {
                    value.CharacterObject.VScale = mappingCharacterInfo.vScale;
                    value.CharacterObject.baseMatrix = mappingCharacterInfo.baseMatrix;
                    // baseMatrix and VScale were changed directly, so the frame matrices are
                    // rebuilt before the next render.
                    value.CharacterObject.UpdateFrameMatrices();
                }
                this.mappingCharacterInternal = value;
                modelDesigner.changeFlags.selectionChanged = true;
                this.modelDesigner.graphicWindow.UpdateAllViews();
            }
        }

        private ArrayList peltUnfoldGroups
        {
            get
            {
                return this.peltUnfoldGroupsInternal;

            }
            set
            {
                this.peltUnfoldGroupsInternal = value;
                // Any assignment, null included, disables the control's pelt functions.
                this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.EnableDisablePeltFuctions(false);
                
            }
        }

        /// <summary>
        /// The seam-building state lives on the unwrap control, not on this operation; the lock
        /// properties below read it from there.
        /// </summary>
        public bool BuildingSeams
        {
            get
            {
                return this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.BuildingSeams;
            }
            set
            {
                this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.BuildingSeams = value;
            }
        }



        /// <summary>
        /// Key-less navigation is allowed only while a quick unwrap is running.
        /// </summary>
        public bool AllowKeyLessNavigation
        {
            get
            {
                return this.isInQuickUnwrapMode;
            }
        }
        #endregion
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="UVUnwrapOp"/> class.
        /// </summary>
        public UVUnwrapOp(ModelDesigner modelDesigner)
            : base(modelDesigner,
            modelDesigner.mainForm.polygonModControl.cbxUVUnwrap,
            modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl)
        {
            // Base-class settings first. The control's click events are added with +=, but its
            // delegate slots are assigned with =, so each slot below keeps only this operation's
            // handler.
            this.helpKeyString = @"Topics\Modeling\Polygon Section\Texture UV Mapping.htm";
            this.gbxSettings = this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.gbxParam;

            this.isNormalSleepMethod = false;
            this.isNormalInterruptMethod = false;
            this.canActiveInAllModes = true;

            // GotFocus and Enter share one handler that clears the UV form's stored key states
            // when the main window takes focus back.
            this.modelDesigner.graphicWindow.mainForm.GotFocus += new EventHandler(mainForm_GotFocus);
            this.modelDesigner.graphicWindow.mainForm.Enter += new EventHandler(mainForm_GotFocus);

            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxGrowClick += new UVUnwrapCtrl.OnCtrlClick(cbxGrow_Click);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxAutoGenClick += new UVUnwrapCtrl.OnCtrlClick(cbxAutoGen_Click);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.onMappingMethodChanged = new UVUnwrapCtrl.OnMappingMethodChanged(OnMappingStyleChanged);

            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.onSeamBuildingModeChanged = new UVUnwrapCtrl.OnSeamBuildingModeChanged(OnSeamBuildingModeChanged);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.selectPolygonsByTextureGroupName = new UVUnwrapCtrl.SelectPolygonsByTextureGroupName(SelectPolygonsByTextureGroupName);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.onTextureGroupNameChanged = new UVUnwrapCtrl.OnTextureGroupNameChanged(OnTextureGroupNameChanged);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.createPlanarMap = new UVUnwrapCtrl.CreatePlanarMap(CreatePlanarMap);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.applySeams = new UVUnwrapCtrl.ApplySeams(ApplySeams);

            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.makeGroup = new UVUnwrapCtrl.MakeGroup(MakeTextureGroup);

            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.onMappingDirectionChanged = new UVUnwrapCtrl.OnMappingDirectionChanged(OnMappingDirectionChanged);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.resetMappingObject = new UVUnwrapCtrl.ResetMappingObject(ResetMappingObject);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.unfold = new UVUnwrapCtrl.Unfold(Unfold);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.peltPull = new UVUnwrapCtrl.PeltPull(PeltPull);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.peltRelax = new UVUnwrapCtrl.PeltRelax(PeltRelax);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.peltRelease = new UVUnwrapCtrl.PeltRelease(PeltRelease);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.peltRelaxEdge = new UVUnwrapCtrl.PeltRelaxEdge(PeltRelaxEdge);

            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.simpleUnfold = new UVUnwrapCtrl.SimpleUnfold(SimpleUnfold);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.simpleRelax = new UVUnwrapCtrl.SimpleRelax(SimpleRelax);

            this.modelDesigner.mainForm.Activated += new EventHandler(mainForm_Activated);
        }
        void mainForm_Activated(object sender, EventArgs e)
        {

        }
        public void UnTopMost()
        {
            if (uvUnwrapForm != null)
            {
                 uvUnwrapForm.TopMost = false;
            }
        }
        public void SetTopMost()
        {
            if (uvUnwrapForm != null)
            {
                AbstractGraphicWindow.SetFormTopMost(uvUnwrapForm);
            }
        }
        public void UpdateTexture()
        {
            uvUnwrapForm.UpdateTexture();
        }

        public void OnDisableKeyCapturedDown(Keys key)
        {
            if (uvUnwrapForm != null)
            {
                uvUnwrapForm.OnDisableKeyCapturedDown(key);
            }
        }

        public void OnDisableKeyCapturedUp(Keys key)
        {
            if (uvUnwrapForm != null)
            {
                uvUnwrapForm.OnDisableKeyCapturedUp(key);
            }
        }
        /// <summary>
        /// True whenever a UV editor form exists, whether or not it is activated.
        /// </summary>
        public bool ActvatedFormRequireKeyboardIntercept()
        {
            if (uvUnwrapForm != null)
            {
                return true;
            }
            return false;
        }
        public void TurnOffSeamTool()
        {
            this.BuildingSeams = false;
        }
        public bool IsComponentSelectedForUV(Component component)
        {
            if (uvUnwrapForm != null && uvUnwrapForm.IsComponentSelectedForUV(component))
            {
                return true;
            }
            return false;
        }
        #endregion
        #region event handling
        void mainForm_GotFocus(object sender, EventArgs e)
        {
            if (uvUnwrapForm != null)
            {
                uvUnwrapForm.ClearLocalKeysStates();
            }
        }

        public override bool CanPerformMouseUpSelectionClearAction
        {
            get
            {
                return true;
            }
        }
        public override bool ItemSelectionOpLocked
        {
            get
            {
                return this.BuildingSeams;
            }
        }
        /// <summary>
        /// Transform operations are locked unless a mapping character exists, so only the mapping
        /// object can be moved while this operation is active.
        /// </summary>
        public override bool ItemTransformOpLocked
        {
            get
            {
                if (this.HasMappingCharactger)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Designer shortcut keys are suppressed only while the UV form exists and reports itself
        /// activated.
        /// </summary>
        public override bool ShortCutKeyDisabled
        {
            get
            {
                return uvUnwrapForm != null && uvUnwrapForm.FormActivated;
            }
        }
        public override bool ItemHighlightBlocked
        {
            get
            {
                return this.BuildingSeams;
            }
        }
        public override bool ItemClearActionDisabled
        {
            get
            {
                return this.BuildingSeams;
            }
        }



        private void cbxGrow_Click(object sender, EventArgs e)
        {
            if (this.modelDesigner.UIProcessBlocked) return;
            this.modelDesigner.GrowPolygonSelection(1000);
        }


        /// <summary>
        /// Needs exactly one mesh in the UV form and at least one visible selected polygon on it.
        /// The baking options dialog must return OK before AutoGen runs, with a wait cursor shown
        /// for the call. Whatever the outcome, texture grouping is disabled afterwards and the
        /// mapping character is cleared, which goes through its setter.
        /// </summary>
        private void cbxAutoGen_Click(object sender, EventArgs e)
        {
            if (this.modelDesigner.UIProcessBlocked) return;
            if (this.uvUnwrapForm.components.Count == 1)
            {
                Component component = (Component)uvUnwrapForm.components[0];

                ArrayList usedPolys = new ArrayList();
                foreach (Polygon poly in component.ar_Polys)
                {
                    if (poly.hidden == false && poly.selected)
                    {
                        usedPolys.Add(poly);
                    }
                }
                if (usedPolys.Count > 0)
                {
                    TextureBakingOptions options = new TextureBakingOptions(this.modelDesigner.graphicWindow, null);
                    if (modelDesigner.graphicWindow.ShowDialog(options) == DialogResult.OK)
                    {
                        Cursor oldCursor = modelDesigner.mainForm.Cursor; modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                        AutoGen(component, usedPolys, options.TextureSize, options.FullLighting, options.SceneLighting, options.LightingOff, options.SpecularOff, options.TopViewOnly, options.BackGroundColor);
                        modelDesigner.mainForm.Cursor = oldCursor;
                    }
                }
                else
                {
                    modelDesigner.graphicWindow.myMessageBox.Show("Mesh '" + component.Name + "' has no selected polygons.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                this.graphicWindow.myMessageBox.Show("This operation can only work on one mesh.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.DisableTextureGrouping();
            this.mappingCharacter = null;
        }
        private void MakeSureUVFormIsGood()
        {

        }
        /// <summary>
        /// Forces the simple-unfold checkbox on for one quick unwrap from the current UVs, then
        /// restores it. QuickUnwrap shows a modal form, so the restore runs only after that form
        /// closes.
        /// </summary>
        private void RelaxFromExistingUVs()
        {
            bool original = this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxSimpleUnfold.Checked;
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxSimpleUnfold.Checked = true; QuickUnwrap(true, true);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxSimpleUnfold.Checked = original;
        }

        /// <summary>
        /// Same checkbox toggle as RelaxFromExistingUVs, but the unwrap does not start from the
        /// existing UVs.
        /// </summary>
        private void ProjectUnwrap()
        {
            bool original = this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxSimpleUnfold.Checked;
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxSimpleUnfold.Checked = true; QuickUnwrap(false, true);
            this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxSimpleUnfold.Checked = original;
        }

        /// <summary>
        /// Outside quick unwrap mode this is always true. Inside it, a menu-started unwrap forces
        /// false, and otherwise the control's setting decides.
        /// </summary>
        private bool autoUnfoldViewDirection
        {
            get
            {
                if (!this.isInQuickUnwrapMode) return true;
                if (autoUnfoldActivedFromeMenu) return false;
                return modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.autoUnfoldViewDirection;
            }
        }
        /// <summary>
        /// Mouse down during a quick unwrap goes to the UV form if the cursor lies within the
        /// form's bounds and to the scene otherwise. It also latches that target for the following
        /// moves and the mouse up.
        /// </summary>
        private void OnIterationFormMouseDown(MouseEventArgs e)
        {
            if (uvUnwrapForm != null)
            {
                Point p = uvUnwrapForm.PointToClient(Cursor.Position);
                int x = 0;
                int y = uvUnwrapForm.Top;
                Rectangle r = uvUnwrapForm.RectangleToScreen(uvUnwrapForm.ClientRectangle);
                // The rectangle starts at x 0 and at the form's top minus the screen top of its
                // client area, which is negative by the height of the title area, and it spans the
                // whole form size. This lets a press on the caption count as inside the form.
                r = new Rectangle(new Point(x, y - r.Top), uvUnwrapForm.Size);
                if (r.Contains(p.X, p.Y))
                {
                    isUVFormInNavigationMode = true;
                    uvUnwrapForm.OnIterationFormMouseDown(e);
                }
                else
                {
                    isSceneInNavigationMode = true;
                    this.modelDesigner.OnIterationFormMouseDown(e);
                }
            }
        }

        /// <summary>
        /// A latched target takes every move. With no latch, for example a move without a prior
        /// press, each move is hit-tested against the same rectangle that mouse down uses.
        /// </summary>
        private void OnIterationFormMouseMove(MouseEventArgs e)
        {
            if (uvUnwrapForm != null)
            {
                Point p = uvUnwrapForm.PointToClient(Cursor.Position);
                if (isSceneInNavigationMode)
                {
                    this.modelDesigner.OnIterationFormMouseMove(e);
                    return;
                }
                if (isUVFormInNavigationMode)
                {
                    uvUnwrapForm.OnIterationFormMouseMove(e);
                    return;
                }
                {
                    int x = 0;
                    int y = uvUnwrapForm.Top;
                    Rectangle r = uvUnwrapForm.RectangleToScreen(uvUnwrapForm.ClientRectangle);
                    r = new Rectangle(new Point(x, y - r.Top), uvUnwrapForm.Size);
                    if (r.Contains(p.X, p.Y))
                    {
                        uvUnwrapForm.OnIterationFormMouseMove(e);
                    }
                    else
                    {
                        this.modelDesigner.OnIterationFormMouseMove(e);
                    }
                }
            }
        }

        /// <summary>
        /// Clears whichever latch is set and delivers the release to that target. With no latch it
        /// hit-tests a rectangle at the client origin with the form's size.
        /// </summary>
        private void OnIterationFormMouseUp(MouseEventArgs e)
        {
            if (uvUnwrapForm != null)
            {
                Point p = uvUnwrapForm.PointToClient(Cursor.Position);
                if (isSceneInNavigationMode)
                {
                    isSceneInNavigationMode = false;
                    this.modelDesigner.OnIterationFormMouseUp(e);
                }
                else if (isUVFormInNavigationMode)
                {
                    isUVFormInNavigationMode = false;
                    uvUnwrapForm.OnIterationFormMouseUp(e);
                }
                else
                {
                    Rectangle r = new Rectangle(new Point(0, 0), uvUnwrapForm.Size);
                    if (r.Contains(p.X, p.Y))
                    {
                        uvUnwrapForm.OnIterationFormMouseUp(e);
                    }
                    else
                    {
                        this.modelDesigner.OnIterationFormMouseUp(e);
                    }
                }
            }
        }

        /// <summary>
        /// Records whether the unwrap came from a menu, which autoUnfoldViewDirection reads, and
        /// always uses the polygon selection.
        /// </summary>
        private void QuickUnwrap(bool useExistingUVs, bool isFromMenu)
        {
            this.autoUnfoldActivedFromeMenu = isFromMenu;
            QuickUnwrapInternal(useExistingUVs, true);
        }

        /// <summary>
        /// Runs only when the UI is not blocked and none of the sphere, cylinder, box, pelt or
        /// seam-editing modes is checked. It then shows a modal iteration form that runs
        /// QuickUnwrap_SideThread with the two flags boxed in an object array, and routes the
        /// form's hooked mouse events through the three handlers above.
        /// </summary>
        private void QuickUnwrapInternal(bool useExistingUVs, bool usePolygonSelection)
        {
            if (!this.modelDesigner.UIProcessBlocked)
            {
                if (!modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxSphere.Checked &&
                !modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxCylinder.Checked &&
                !modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxBox.Checked &&
                !modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxPelt.Checked &&
                !modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxEditSeamsGeneral.Checked &&
                !modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxEditSeamsSimpleUnfold.Checked
                )
                {
                    object[] paramObjects = { useExistingUVs, usePolygonSelection};

                    ModelDesigner.IterationForm iterationForm = new ModelDesigner.IterationForm(
                    new ModelDesigner.IterationForm.IterationFunction(QuickUnwrap_SideThread),
                    null,
                    paramObjects,
                    -1,
                    false,
                      graphicWindow,
                    null
                    );
                    iterationForm.isStandAloneForm = true;
                    iterationForm.MouseDownAction += new BodyPaintWaitForm.MouseAction(OnIterationFormMouseDown);
                    iterationForm.MouseMoveAction += new BodyPaintWaitForm.MouseAction(OnIterationFormMouseMove);
                    iterationForm.MouseUpAction += new BodyPaintWaitForm.MouseAction(OnIterationFormMouseUp);
                    iterationForm.StartMouseHook();
                    iterationForm.ShowDialog();
                };
            }
        }

        /// <summary>
        /// Unboxes the flags in the order QuickUnwrapInternal packed them: index 0 is
        /// useExistingUVs and index 1 is usePolygonSelection.
        /// </summary>
        private void QuickUnwrap_SideThread(
             ModelDesigner.IterationForm iterationForm,
            object[] paramObjects)
        {
            bool useExistingUVs = (bool)paramObjects[0];
            bool usePolygonSelection = (bool)paramObjects[1];

            QuickUnwrap(iterationForm, useExistingUVs, usePolygonSelection);
        }
        /// <summary>
        /// Unfolds the selection and then pulls and relaxes each resulting group in turn.
        /// Exceptions are shown only in debug mode. The cleanup after the try runs either way,
        /// closing the iteration form and resetting every mode and navigation flag.
        /// </summary>
        private void QuickUnwrap(
            ModelDesigner.IterationForm iterationForm,
            bool useExistingUVs, bool usePolygonSelection)
        {
            IsInDirectDrawMode = true;
            this.isInQuickUnwrapMode = true;
            try
            {
                if (iterationForm != null)
                {
                    uvUnwrapForm.OnIterationFormLoad();
                }
                MakeSureUVFormIsGood();
                Unfold(true, useExistingUVs, usePolygonSelection, true, true);
                if (this.peltUnfoldGroups != null && this.peltUnfoldGroups.Count > 0)
                {
                    // Copies the groups to a local list, because peltUnfoldGroups is cleared and
                    // refilled with just the current group on each pass below.
                    ArrayList unfoldGroups = new ArrayList();
                    foreach (object obj in peltUnfoldGroups)
                    {
                        unfoldGroups.Add(obj);
                    }

                    if (iterationForm != null)
                    {
                        // The finite-loop checkbox appears only for a single group outside pelt
                        // mode, the same case in which the do-while below keeps repeating rounds.
                        iterationForm.SetCbxFiniteLoopVisible(
                            unfoldGroups.Count == 1 && this.IsInPeltMode == false);
                    }
                    // Every group is shifted by (1, 1) in UV space and shifted back when its turn
                    // comes, so groups still waiting sit outside the unit square while the current
                    // one is worked on.
                    for (int i = 0; i < unfoldGroups.Count; i++)
                    {
                        foreach (VertexInfo vInfo in ((UnfoldGroup)unfoldGroups[i]).vertexInfos)
                        {
                            vInfo.vagu += 1f;
                            vInfo.vagv += 1f;
                        }
                    }

                    for (int groupIndex = 0; groupIndex < unfoldGroups.Count; groupIndex++)
                    {
                        if (unfoldGroups.Count > 1) iterationForm.SetProgressPosString(
                            (groupIndex + 1).ToString() + "/" + unfoldGroups.Count.ToString());
                        UnfoldGroup ug = (UnfoldGroup)unfoldGroups[groupIndex];
                        foreach (VertexInfo vInfo in ug.vertexInfos)
                        {
                            vInfo.vagu -= 1f;
                            vInfo.vagv -= 1f;
                        }

                        this.peltUnfoldGroups.Clear();
                        this.peltUnfoldGroups.Add(ug);
                        uvUnwrapForm.SetUIEnableStates(false);
                        {
                            bool terminate = false;
                            // Groups that lie entirely in one plane skip pull and relax unless the
                            // unwrap starts from existing UVs. They only go through ResetUVSize.
                            if (ug.isAllPolysInSamePlane == false || useExistingUVs)
                            {
                                Vector2[] v2s = null;
                                do
                                {
                                    int pullIterationNum = 16;
                                    for (int i = 0; i < pullIterationNum; i++)
                                    {
                                        // The first pull of a fresh unwrap uses strength 0.1 and
                                        // every later pull uses 0.01. The last argument is
                                        // progress through the 16 steps; at i = 4 it is 4/16 =
                                        // 0.25.
                                        PeltPull(100, i == 0 && !useExistingUVs ? 0.1f : 0.01f, false, (float)i / pullIterationNum, ref terminate, iterationForm);
                                        // A group that grows oversized leaves the 16-step round
                                        // early, before rendering and before the snapshot is taken.
                                        // A stop by the user skips the relax step and reverts below.
                                        if (ug.IsOverSized() && !terminate) break;

                                        if (!terminate) PeltRelax(100, 0.025f, false, (float)i / pullIterationNum, ref terminate, iterationForm);
                                        if (ug.IsOverSized() && !terminate) break;

                                        uvUnwrapForm.FullRender();
                                        uvUnwrapForm.UpdateMeshUVMappings();
                                        this.modelDesigner.graphicWindow.FullRender();

                                        //when user manually terminate the process, revert back to un-touched conditions
                                        if (terminate)
                                        {
                                            // Restores the last snapshot taken after a completed
                                            // step. If the stop arrives during the first step, v2s
                                            // is still null and the UVs stay as they are.
                                            // Restoring by index relies on vertexInfos keeping its
                                            // order.
                                            if (v2s != null)
                                            {
                                                for (int j = 0; j < v2s.Length; j++)
                                                {
                                                    VertexInfo vInfo = (VertexInfo)ug.vertexInfos[j];
                                                    vInfo.vagu = v2s[j].X;
                                                    vInfo.vagv = v2s[j].Y;
                                                }
                                            }
                                            break;
                                        }else
                                        {
                                            // Snapshots every vertex's UV after each completed
                                            // step, allocating the buffer once per group.
                                            if (v2s == null) v2s = new Vector2[ug.vertexInfos.Count];
                                            for (int j = 0; j < v2s.Length; j++)
                                            {
                                                VertexInfo vInfo = (VertexInfo)ug.vertexInfos[j];
                                                v2s[j].X = vInfo.vagu;
                                                v2s[j].Y = vInfo.vagv;
                                            }
                                        }
                                    }
                                } while (!terminate && unfoldGroups.Count == 1 && iterationForm != null && iterationForm.autoStopEnabled == false);
                            }

                            // Every group is resized with its index and the group count, including
                            // one the user just stopped.
                            ug.ResetUVSize(unfoldGroups.Count, groupIndex, true);

                            uvUnwrapForm.FullRender();
                            // On a stop, the groups not yet reached take back their (1, 1) shift
                            // before the loop exits. With three groups and a stop in group index
                            // 1, only group 2 is shifted back here, because groups 0 and 1 were
                            // shifted back when their turns began.
                            if (terminate)
                            {
                                for (int k = groupIndex + 1; k < unfoldGroups.Count; k++)
                                {
                                    foreach (VertexInfo restInfo in ((UnfoldGroup)unfoldGroups[k]).vertexInfos)
                                    {
                                        restInfo.vagu -= 1f;
                                        restInfo.vagv -= 1f;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    uvUnwrapForm.UpdateMeshUVMappings();
                }
                OnMappingStyleChanged(false);
            }
            catch (Exception e)
            {
                if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(e.ToString());
                }
            }

            // These flags are set after the work finishes or fails, so the UV form re-renders
            // while waiting and updates its flip state.
            uvUnwrapForm.FullRenderInWait = true;
            uvUnwrapForm.FlipStateUpdateNeeded = true;
            drawUVInWait = true;
            try
            {
                if (iterationForm != null)
                {
                    iterationForm.CloseForm();
                    uvUnwrapForm.OnIterationClosed();
                }
            }
            catch (Exception e)
            {
                if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(e.ToString());
                }
            }
            // Setting the groups to null goes through the property setter, which disables the pelt
            // functions again.
            this.peltUnfoldGroups = null;
            IsInDirectDrawMode = false;
            this.isInQuickUnwrapMode = false;
            isUVFormInNavigationMode = false;
            isSceneInNavigationMode = false;
            modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk
                .canAdjustView = false;
        }
        /// <summary>
        /// Formats with six decimals and drops trailing zeros, along with the dot when nothing
        /// remains after it. For example, 1.5 gives "1.500000" and then "1.5", 2 gives "2.000000"
        /// and then "2", and -0.5 gives "-0.5". Text with no '.' comes back unchanged.
        /// </summary>
        private static string GetTrimedFloatString(float fValue)
        {
            string valueStr = fValue.ToString("f6");
            int valueStrLength = valueStr.Length;
            int firstTrimIndex = -1;

            int trimAmount = 0;
            bool isDotValid = false;
            // The scan runs from the end and stops at the dot. Zeros count toward trimAmount only
            // until the first non-zero digit, so zeros inside the decimals survive.
            for (int i = valueStrLength -1; i > -1; i--)
            {
                if (valueStr[i] == '0')
                {
                    if (!isDotValid) trimAmount++;
                }else if (valueStr[i] == '.')
                {
                    firstTrimIndex = i;
                    break;
                }else
                {
                    isDotValid = true;
                }
            }

            if (firstTrimIndex > 0 && trimAmount > 0)
            {
                // If all six decimals are zero, the dot goes too: in "2.000000" the dot is at
                // index 1 and 1 + 6 + 1 equals the length 8, so the result is "2".
                if (firstTrimIndex + trimAmount + 1 == valueStr.Length)
                {
                    return valueStr.Substring(0, firstTrimIndex);
                }
                else
                {
                    return valueStr.Substring(0, valueStr.Length - trimAmount);
                }
            }else
            {
                return valueStr;
            }
        }
        /// <summary>
        /// Writes the current unfold groups as an OBJ file and a companion MTL file under a fixed
        /// folder and file name. Each vertex gets a world-space position line and a UV line, each
        /// group gets one material with default SkinMaterial settings, and hole-fill vertices are
        /// left out.
        /// </summary>
        private void WriteUnfoldGroupToObjFile()
        {
            string unfolderRoot = @"C:/Users/devuser/Desktop/XAtlasDotNet/";
            string fileName = "ZZZ";
            string vgmPath = unfolderRoot + "Models/" + fileName + ".obj";
            string mtlPath = unfolderRoot + "Models/" + fileName + ".mtl";
            ArrayList skinMaterials = new ArrayList();
            using (StreamWriter w = new StreamWriter(vgmPath, false, System.Text.Encoding.Default))
            {
                w.WriteLine();
                w.WriteLine("mtllib " + fileName + ".mtl");
                int indice = 0;
                Hashtable vertexIndices = new Hashtable();
                // v and vt lines are written in pairs, so one zero-based counter indexes both. The
                // hashtable maps each mesh vertex to its index for the face lines.
                foreach (UnfoldGroup ug in this.peltUnfoldGroups)
                {
                    foreach (VertexInfo vInfo in ug.vertexInfos)
                    {
                        if (!vInfo.isHoleFillVertex)
                        {
                            // Positions are taken through the component frame's combined
                            // transformation, so the file holds world coordinates.
                            Vector3 vPos = Vector3.TransformCoordinate(vInfo.vertex.component.ar_VertexGeometryInfos[vInfo.vertex.vertexIndexInArray].vPos_XXX, vInfo.vertex.component.frame.CombinedTransformationMatrix);
                            w.WriteLine("v " + GetTrimedFloatString(vPos.X) + " " + GetTrimedFloatString(vPos.Y) + " " + GetTrimedFloatString(vPos.Z));
                            w.WriteLine("vt " + GetTrimedFloatString(vInfo.vagu) + " " + GetTrimedFloatString(vInfo.vagv));
                            vertexIndices[vInfo.vertex] = indice;
                            indice++;
                        }
                    }
                }
                for (int groupIndex = 0; groupIndex < peltUnfoldGroups.Count; groupIndex++)
                {
                    UnfoldGroup ug = (UnfoldGroup)peltUnfoldGroups[groupIndex];
                    SkinMaterial sm = new SkinMaterial();
                    sm.name = "m" + groupIndex.ToString();
                    skinMaterials.Add(sm);
                    w.WriteLine("usemtl " + sm.name);
                    foreach (Polygon poly in ug.polys)
                    {
                        string polyString = "f";
                        foreach (Vertex vertex in BasePolygon.GetVertexArray(poly))
                        {
                            // OBJ indices start at 1, hence the +1. Each corner refers to the same
                            // index for position and UV, as "v/vt".
                            int curIndice = ((int)vertexIndices[vertex]) + 1;
                            polyString += " " + curIndice + "/" + curIndice;
                        }
                        w.WriteLine(polyString);
                    }
                }
                w.WriteLine();
                w.Close();
                w.Dispose();
            }

            using (StreamWriter w = new StreamWriter(mtlPath, false, System.Text.Encoding.Default))
            {
                foreach (SkinMaterial sm in skinMaterials)
                {
                    w.WriteLine();
                    w.WriteLine("newmtl " + sm.name);
                    WriteColorOBJ(sm.material.Ambient.ToColor(), "Ka", w);
                    WriteColorOBJ(sm.material.Diffuse.ToColor(), "Kd", w);
                    WriteColorOBJ(sm.material.Specular.ToColor(), "Ks", w);
                    // Dissolve (d) is capped at 1 and the specular exponent (Ns) at 1000 before
                    // writing.
                    float truncateA = sm.material.Diffuse.Alpha;
                    if (truncateA > 1.0f) truncateA = 1.0f;
                    w.WriteLine("d " + GetTrimedFloatString(truncateA));
                    float truncateP = sm.material.Power;
                    if (truncateP > 1000.0f) truncateP = 1000.0f;
                    w.WriteLine("Ns " + truncateP.ToString());
                }
                w.Close();
                w.Dispose();
            }
        }
        #endregion
    }
}
