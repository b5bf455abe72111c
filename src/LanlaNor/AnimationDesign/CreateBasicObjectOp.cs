using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Base of the primitive creation tools (plane, sphere, cylinder, ...). It holds the drag-create
    /// machinery (drag points on the work plane and the drag frame), the created object, the facing
    /// axis, the side polygon lists and side selection, the segment-drag cue, stepping, and the
    /// internal undo of parameter changes while the created object is still being edited.
    /// </summary>
    public class CreateBasicObjectOp : BaseModelingOperation, PrimitiveCreator
    {
        /// <summary>
        /// One segment-count or size step queued by a drag in segment mode and applied on the next update.
        /// </summary>
        public class SegModeCueInfo
        {
            public float extrudeScrLength;
            public float mouseDragX;
            public float mouseDragY;

            public SegModeCueInfo(float extrudeScrLength, float mouseDragX, float mouseDragY)
            {
                this.extrudeScrLength = extrudeScrLength;
                this.mouseDragX = mouseDragX;
                this.mouseDragY = mouseDragY;
            }
        }

        /// <summary>
        /// One internal undo state: the subclass's parameters and the object's matrix.
        /// </summary>
        class UndoRedoRecord
        {
            public object extraData;
            public Matrix baseMatrix;
        }

        /// <summary>Colour of the rubber band and indication lines drawn while dragging.</summary>
        public static int IndicationColor = Color.FromArgb(255, 255, 200, 0).ToArgb();

        /// <summary>Polygons of the created object on each side; filled by the subclasses' CreateComponent.</summary>
        public static ArrayList PolysTop = new ArrayList();
        public static ArrayList PolysBottom = new ArrayList();
        public static ArrayList PolysLeft = new ArrayList();
        public static ArrayList PolysRight = new ArrayList();
        public static ArrayList PolysFront = new ArrayList();
        public static ArrayList PolysBack = new ArrayList();

        protected CharacterHolder createdCharacter;
        /// <summary>Preview object built for drop-to-create; not in the scene until dropped.</summary>
        protected CharacterHolder characterInHold;
        /// <summary>Orientation given to the next object created by parameters (null: facing only).</summary>
        protected ReferenceMatrix characterMatrix;
        protected string objectName = "Object";
        protected bool closeToolOnCharacterCreated = true;
        protected bool canBeOrganicType = true;
        protected bool componentSimplified = false;
        protected int facingAxis = 1;
        bool organic = false;

        protected ReferenceVector3 dragStartPt;
        protected ReferenceVector3 dragSecondPt;
        protected ReferenceVector3 dragThirdPt;
        protected ReferenceVector3 dragFourthPt;
        protected Point dragThirdPtCursorPt;
        protected Point dragFourthPtCursorPt;
        /// <summary>Frame of the drag plane: Y is the plane normal, the origin is the first drag point.</summary>
        protected Matrix dragMatrix = Matrix.Identity;
        /// <summary>The drag frame before the facing matrix is applied.</summary>
        protected Matrix dragMatrixIni = Matrix.Identity;
        protected float movementFromdragSecondPt;
        protected float movementFromdragThirdPt;
        protected ReferenceVector3 refSnapPt;
        protected ReferenceVector3 refSnapPtSecond;
        protected Matrix objectOriginalCreationMatrix = Matrix.Identity;

        protected bool isInSegMode;
        protected SegModeCueInfo segModeCueInfo;
        protected int segAxis;

        protected bool topSideSelected;
        protected bool bottomSideSelected;
        protected bool leftSideSelected;
        protected bool rightSideSelected;
        protected bool frontSideSelected;
        protected bool backSideSelected;

        // stepping of size drags
        float accumulatedMove;
        float performedMove;
        int lastScaleReading;

        ArrayList undoRecords = new ArrayList();
        ArrayList redoRecords = new ArrayList();
        UndoRedoRecord temporaryRecord;

        public CreateBasicObjectOp(ModelDesigner modelDesigner, CheckBox cbxControl, Control opControl)
            : base(modelDesigner, cbxControl, opControl)
        {
            // The tool takes every left-button drag and click in the views: no selection runs beside it.
            itemSelectionOpLocked = true;
        }

        #region properties the tools override

        public CharacterHolder CreatedCharacter
        {
            get
            {
                return createdCharacter;
            }
        }

        /// <summary>The object whose screen info is refreshed while the tool runs.</summary>
        public virtual CharacterHolder CharacterForScrUpdate
        {
            get
            {
                return createdCharacter;
            }
        }

        /// <summary>The created object's character, or null.</summary>
        protected Character character
        {
            get
            {
                return createdCharacter != null ? createdCharacter.character : null;
            }
        }

        protected virtual bool Organic
        {
            get
            {
                return canBeOrganicType && organic;
            }
            set
            {
                organic = value;
            }
        }

        protected virtual bool UsingSnapPtNormal
        {
            get
            {
                return false;
            }
        }

        /// <summary>True: a click drops the object at the cursor instead of dragging it out.</summary>
        protected virtual bool DropToCreate
        {
            get
            {
                return false;
            }
        }

        protected virtual bool CloseToolOnCharacterCreatedOnMMBUp
        {
            get
            {
                return true;
            }
        }

        /// <summary>0: the object's up axis lies along X, 1: along Y (as built), 2: along Z.</summary>
        protected virtual int FacingAxis
        {
            get
            {
                return facingAxis;
            }
            set
            {
                facingAxis = value;
            }
        }

        protected virtual Matrix FacingMatrix
        {
            get
            {
                switch (FacingAxis)
                {
                    case 0:
                        return Matrix.RotationZ(Geometry.DegreeToRadian(-90.0f));
                    case 2:
                        return Matrix.RotationX(Geometry.DegreeToRadian(90.0f));
                    default:
                        return Matrix.Identity;
                }
            }
        }

        public virtual bool IsInSizeSettingMode
        {
            get
            {
                return topSideSelected || bottomSideSelected || leftSideSelected || rightSideSelected || frontSideSelected || backSideSelected;
            }
        }

        public override bool AllowInternalUndoRedo
        {
            get
            {
                return createdCharacter != null;
            }
        }

        #endregion

        #region hooks

        /// <summary>
        /// A changed panel value (or drag) rebuilds the object being created: the tool's
        /// CreateComponent builds the mesh again and it takes the old mesh's frame and name.
        /// </summary>
        protected virtual void OnObjectParamValueChanged()
        {
            if (createdCharacter != null)
            {
                Component component;
                ArrayList materials;
                CreateComponent(true, out component, out materials);
                Component old = (Component)createdCharacter.components[0];
                FrameDerived frame = old.frame;
                string name = frame.MeshContainer.Name;
                createdCharacter.RemoveComponents(new ArrayList { old });
                createdCharacter.AddComponent(component, name, frame);
                component.UpdateMesh();
                createdCharacter.ComputeProfileData();
                createdCharacter.modified = true;
                graphicWindow.UpdateAllViews();
            }
        }

        protected virtual void OnCharacterCreated()
        {
        }

        protected virtual void OnToolBegin()
        {
        }

        public virtual void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
        {
        }

        protected virtual void IncreaseSeg1(int val)
        {
        }

        protected virtual void IncreaseSeg2(int val)
        {
        }

        protected virtual void IncreaseSeg3(int val)
        {
        }

        protected virtual bool NoCull()
        {
            return false;
        }

        protected virtual void OnRecordCreated()
        {
        }

        protected virtual object RetrieveUndoRedoExtraData()
        {
            return null;
        }

        protected virtual void ApplyUndoRedoExtraData(object dataIn)
        {
            OnObjectParamValueChanged();
        }

        protected virtual void OnSidePolyToggled()
        {
        }

        /// <summary>Fills a new component (used by the default CreateComponent overload).</summary>
        protected virtual void CreateComponent(Component component, ArrayList materials, bool final)
        {
        }

        /// <summary>Builds the mesh of the primitive from the current parameters.</summary>
        protected virtual void CreateComponent(bool final, out Component component, out ArrayList materials)
        {
            materials = new ArrayList();
            materials.Add(GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials));
            component = new Component();
            CreateComponent(component, materials, final);
        }

        /// <summary>Builds the object from the panel's current parameters without adding it to the scene.</summary>
        public CharacterHolder CreateDetached(string name)
        {
            Component component;
            ArrayList materials;
            CreateComponent(true, out component, out materials);
            return CharacterHolder.CreateCharacter(modelDesigner, name, component, null, materials, false, false, false);
        }

        protected virtual void AddCharacterIntoDesigner(CharacterHolder character)
        {
            CharacterHolder.AddCharacterIntoDesigner(modelDesigner, character);
        }

        /// <summary>The placing frame of an object created at creationPt: the drag plane's orientation.</summary>
        protected virtual Matrix ComputeObjectCreationMatrix(Vector3 creationPt)
        {
            Matrix mat = GetDragPlaneMatrix();
            mat.M41 = creationPt.X;
            mat.M42 = creationPt.Y;
            mat.M43 = creationPt.Z;
            return mat;
        }

        protected virtual void CycleFacingAxis()
        {
            FacingAxis = (FacingAxis + 1) % 3;
            if (characterInHold != null)
            {
                SetFacing(characterInHold);
            }
            if (createdCharacter != null)
            {
                SetFacing(createdCharacter);
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Turns the object by the facing matrix from its original creation frame.</summary>
        protected virtual void SetFacing(CharacterHolder character)
        {
            if (character != null)
            {
                character.CharacterObject.BaseMatrix = FacingMatrix * objectOriginalCreationMatrix;
                character.character.UpdateFrameMatrices();
            }
        }

        protected void ResetFacingAxis()
        {
            FacingAxis = 1;
        }

        protected void OnFacingOptionChanged(int axis)
        {
            FacingAxis = axis;
            if (characterInHold != null)
            {
                SetFacing(characterInHold);
            }
            if (createdCharacter != null)
            {
                SetFacing(createdCharacter);
            }
            graphicWindow.UpdateAllViews();
        }

        #endregion

        #region side selection

        protected virtual void CycleSideSelection()
        {
            bool[] sides = new bool[] { topSideSelected, bottomSideSelected, leftSideSelected, rightSideSelected, frontSideSelected, backSideSelected };
            ArrayList[] lists = new ArrayList[] { PolysTop, PolysBottom, PolysLeft, PolysRight, PolysFront, PolysBack };
            int current = Array.IndexOf(sides, true);
            int next = -1;
            for (int i = 1; i <= 6; i++)
            {
                int k = (current + i + 6) % 6;
                if (lists[k].Count > 0)
                {
                    next = k;
                    break;
                }
            }
            SetSelectedSide(next);
            UpdateSidePolySelection();
            graphicWindow.UpdateAllViews();
        }

        void SetSelectedSide(int index)
        {
            topSideSelected = index == 0;
            bottomSideSelected = index == 1;
            leftSideSelected = index == 2;
            rightSideSelected = index == 3;
            frontSideSelected = index == 4;
            backSideSelected = index == 5;
        }

        /// <summary>Marks the polygons of the selected side selected, and the rest not.</summary>
        protected virtual void UpdateSidePolySelection()
        {
            if (createdCharacter == null)
            {
                return;
            }
            Component comp = (Component)createdCharacter.components[0];
            foreach (Polygon poly in comp.ar_Polys)
            {
                poly.selected = false;
            }
            ArrayList polys = topSideSelected ? PolysTop : bottomSideSelected ? PolysBottom : leftSideSelected ? PolysLeft :
                rightSideSelected ? PolysRight : frontSideSelected ? PolysFront : backSideSelected ? PolysBack : null;
            if (polys != null)
            {
                foreach (Polygon poly in polys)
                {
                    poly.selected = true;
                }
            }
            comp.changeFlags.subObjectSelectionChanged = true;
        }

        /// <summary>
        /// A side dragged past the opposite side becomes that opposite side.
        /// </summary>
        protected void HandleSideToggle(bool doSwitch)
        {
            if (!doSwitch)
            {
                return;
            }
            bool top = topSideSelected, left = leftSideSelected, front = frontSideSelected;
            bool bottom = bottomSideSelected, right = rightSideSelected, back = backSideSelected;
            topSideSelected = bottom;
            bottomSideSelected = top;
            leftSideSelected = right;
            rightSideSelected = left;
            frontSideSelected = back;
            backSideSelected = front;
            OnSidePolyToggled();
            UpdateSidePolySelection();
        }

        public virtual Matrix GetSideSettingMatrix()
        {
            return createdCharacter != null ? createdCharacter.character.baseMatrix : Matrix.Identity;
        }

        /// <summary>Resizes the selected side by a move (in the current view), a snap point or a typed move.</summary>
        public virtual void SetSizeCore(Vector3 vMoveIn, ReferenceVector3 snapPt, ReferenceVector3 refVMove)
        {
            SetSizeCore_WholeObject(ref vMoveIn, snapPt, refVMove);
        }

        /// <summary>
        /// With no side selected the move carries the whole object. Returns true when the move was
        /// handled that way.
        /// </summary>
        protected bool SetSizeCore_WholeObject(ref Vector3 vMoveIn, ReferenceVector3 snapPt, ReferenceVector3 refVMove)
        {
            if (createdCharacter == null || IsInSizeSettingMode)
            {
                return false;
            }
            Vector3 move = refVMove != null ? Vector3.TransformNormal(refVMove.v, createdCharacter.character.baseMatrix) : vMoveIn;
            if (snapPt != null)
            {
                Matrix cur = createdCharacter.character.baseMatrix;
                move = snapPt.v - new Vector3(cur.M41, cur.M42, cur.M43);
            }
            Matrix m = createdCharacter.character.baseMatrix * Matrix.Translation(move);
            createdCharacter.CharacterObject.BaseMatrix = m;
            createdCharacter.character.UpdateFrameMatrices();
            objectOriginalCreationMatrix = objectOriginalCreationMatrix * Matrix.Translation(move);
            vMoveIn = Vector3.Zero;
            return true;
        }

        /// <summary>The polygon of the component nearest the eye under the cursor, or null.</summary>
        protected Polygon FetchUnderCursorPolygon(Component component, MouseEventArgs e)
        {
            Vector3 pt, dir;
            graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(e.X, e.Y, out pt, out dir);
            Matrix world = component.frame.CombinedTransformationMatrix;
            Polygon nearest = null;
            float nearestDist = float.MaxValue;
            foreach (Polygon poly in component.ar_Polys)
            {
                ArrayList corners = GetPolygonCornersWorld(poly, world);
                for (int i = 1; i + 1 < corners.Count; i++)
                {
                    float dist;
                    if (RayHitsTriangle(pt, dir, (Vector3)corners[0], (Vector3)corners[i], (Vector3)corners[i + 1], out dist) && dist < nearestDist)
                    {
                        nearestDist = dist;
                        nearest = poly;
                    }
                }
            }
            return nearest;
        }

        static ArrayList GetPolygonCornersWorld(BasePolygon poly, Matrix world)
        {
            ArrayList corners = new ArrayList();
            BaseComponent c = poly.component;
            int n = c.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX;
            for (int i = 0; i < n; i++)
            {
                int vi;
                switch (i)
                {
                    case 0: vi = c.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0; break;
                    case 1: vi = c.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1; break;
                    case 2: vi = c.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2; break;
                    case 3: vi = c.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3; break;
                    default: vi = c.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[i - 4]; break;
                }
                corners.Add(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[vi].vPos_XXX, world));
            }
            return corners;
        }

        static bool RayHitsTriangle(Vector3 origin, Vector3 dir, Vector3 a, Vector3 b, Vector3 c, out float dist)
        {
            dist = 0;
            Vector3 e1 = b - a;
            Vector3 e2 = c - a;
            Vector3 p = Vector3.Cross(dir, e2);
            float det = Vector3.Dot(e1, p);
            if (Math.Abs(det) < 1e-12f)
            {
                return false;
            }
            float inv = 1.0f / det;
            Vector3 t = origin - a;
            float u = Vector3.Dot(t, p) * inv;
            if (u < 0 || u > 1)
            {
                return false;
            }
            Vector3 q = Vector3.Cross(t, e1);
            float v = Vector3.Dot(dir, q) * inv;
            if (v < 0 || u + v > 1)
            {
                return false;
            }
            dist = Vector3.Dot(e2, q) * inv;
            return dist >= 0;
        }

        #endregion

        #region drag points

        protected bool IsCursorWithinViewport(int x, int y)
        {
            Control target = graphicWindow.selectedPresentTarget.renderTarget;
            return target == null || target.ClientRectangle.Contains(x, y);
        }

        /// <summary>Keeps the mouse captured by the viewport while the cursor moves with no button held.</summary>
        protected void SetViewportCaptured()
        {
            Control target = graphicWindow.selectedPresentTarget.renderTarget;
            if (target != null)
            {
                target.Capture = true;
            }
        }

        /// <summary>
        /// The plane objects are dragged out on: the work plane when shown, the plane facing an
        /// orthographic view, else the ground. Y of the frame is the plane normal.
        /// </summary>
        protected Matrix GetDragPlaneMatrix()
        {
            if (graphicWindow.workPlane != null && graphicWindow.workPlane.visible)
            {
                return My3DUtil.NormalizeMatrix(graphicWindow.workplanePresentMatrix);
            }
            AbstractGraphicWindow.PresentTarget target = graphicWindow.selectedPresentTarget;
            if (target.orthographicView)
            {
                Vector3 viewDir = My3DUtil.NormalizeVector3(target.vEyePt - target.vEyeLookAtPt);
                Vector3 axis = new Vector3((float)Math.Round(viewDir.X), (float)Math.Round(viewDir.Y), (float)Math.Round(viewDir.Z));
                if (axis.Length() < 0.5f)
                {
                    axis = viewDir;
                }
                return My3DUtil.BuildMatrixFromYAxis(axis);
            }
            return Matrix.Identity;
        }

        /// <summary>The cursor ray's hit on the drag plane (the plane through the first drag point once set).</summary>
        protected ReferenceVector3 DetectDragePoint()
        {
            AbstractGraphicWindow.CursorClerk clerk = graphicWindow.selectedPresentTarget.cursorClerk;
            return DetectDragePoint(clerk.xCurrent, clerk.yCurrent);
        }

        ReferenceVector3 DetectDragePoint(int x, int y)
        {
            Vector3 pt, dir;
            graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out pt, out dir);
            Matrix plane = dragStartPt != null ? dragMatrixIni : GetDragPlaneMatrix();
            Vector3 planePt = new Vector3(plane.M41, plane.M42, plane.M43);
            Vector3 normal = new Vector3(plane.M21, plane.M22, plane.M23);
            if (dragStartPt != null && dragSecondPt != null && dragThirdPt != null)
            {
                // Beyond the base (its second point is still found on the base plane), the point
                // moves on the plane through the base that faces the eye.
                Vector3 toEye = graphicWindow.selectedPresentTarget.vEyePt - dragSecondPt.v;
                normal = My3DUtil.NormalizeVector3(toEye - normal * Vector3.Dot(toEye, normal));
                planePt = dragSecondPt.v;
                if (normal == Vector3.Zero)
                {
                    return null;
                }
            }
            Vector3 hit;
            bool inRange, parallel;
            My3DUtil.GetLineAndPlaneIntersetPoint(pt, dir, planePt, normal, out hit, out inRange, out parallel);
            if (parallel)
            {
                return null;
            }
            ReferenceVector3 refPt = new ReferenceVector3(hit);
            refPt.isPlaneSnapPoint = true;
            return refPt;
        }

        protected void DetectFirstDragePoint(int x, int y)
        {
            if (!IsCursorWithinViewport(x, y))
            {
                return;
            }
            dragStartPt = null;
            dragSecondPt = null;
            dragThirdPt = null;
            dragFourthPt = null;
            ReferenceVector3 pt = DetectDragePoint(x, y);
            if (pt != null)
            {
                dragStartPt = pt;
                refSnapPt = new ReferenceVector3(pt.v);
                dragMatrixIni = GetDragPlaneMatrix();
                dragMatrixIni.M41 = pt.v.X;
                dragMatrixIni.M42 = pt.v.Y;
                dragMatrixIni.M43 = pt.v.Z;
                dragMatrix = FacingMatrix * dragMatrixIni;
                movementFromdragSecondPt = 0;
                movementFromdragThirdPt = 0;
            }
        }

        /// <summary>Sets the second drag point once the cursor has left the first one.</summary>
        protected void DetectSecondDragePoint()
        {
            if (dragStartPt == null)
            {
                return;
            }
            ReferenceVector3 pt = DetectDragePoint(graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
            if (pt == null)
            {
                return;
            }
            if (dragSecondPt != null || (pt.v - dragStartPt.v).Length() > 0)
            {
                dragSecondPt = pt;
                refSnapPtSecond = new ReferenceVector3(pt.v);
            }
        }

        /// <summary>Orthonormalises the created object's matrix after a drag and updates its frames.</summary>
        protected void TidyUpObjectMatrix(CharacterHolder character)
        {
            if (character == null || character.character == null)
            {
                return;
            }
            Matrix m = character.character.baseMatrix;
            Matrix n = My3DUtil.NormalizeMatrix(m, true);
            n.M41 = m.M41;
            n.M42 = m.M42;
            n.M43 = m.M43;
            character.CharacterObject.BaseMatrix = n;
            character.character.UpdateFrameMatrices();
            BaseCharacterHolder.ConstraintRootFrameMatrix(character);
        }

        #endregion

        #region creation

        /// <summary>Builds the object from the current parameters and adds it to the designer.</summary>
        protected void CreateTheObject(bool final)
        {
            Component component;
            ArrayList materials;
            try
            {
                CreateComponent(final, out component, out materials);
            }
            catch (Exception ex)
            {
                // a tool throws to abort the creation (e.g. a declined huge mesh)
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
                return;
            }
            if (component == null)
            {
                return;
            }
            CharacterHolder ch = CharacterHolder.CreateCharacter(modelDesigner, objectName, component, null, materials);
            if (ch == null)
            {
                return;
            }
            if (NoCull())
            {
                ch.character.FaceCullMode = SlimDX.Direct3D9.Cull.None;
            }
            // The mesh (with its normals) and the bounds are built before the object enters the
            // scene, as the text tool does; picking reads both.
            component.UpdateMesh();
            ch.ComputeProfileData();
            ch.modified = true;
            createdCharacter = ch;
            AddCharacterIntoDesigner(ch);
            undoRecords.Clear();
            redoRecords.Clear();
            OnCharacterCreated();
        }

        /// <summary>Creates the object at the origin (or in characterMatrix) and closes the tool if asked.</summary>
        protected CharacterHolder CreateObjectAndCloseTool(bool closeTool, string name)
        {
            string nameOld = objectName;
            objectName = name;
            createdCharacter = null;
            CreateTheObject(true);
            objectName = nameOld;
            CharacterHolder ch = createdCharacter;
            if (ch != null)
            {
                // at the origin of the drag plane (the work plane's when it is shown)
                Matrix plane = GetDragPlaneMatrix();
                objectOriginalCreationMatrix = characterMatrix != null ? characterMatrix.matrix : ComputeObjectCreationMatrix(new Vector3(plane.M41, plane.M42, plane.M43));
                ch.CharacterObject.BaseMatrix = objectOriginalCreationMatrix;
                if (characterMatrix == null)
                {
                    SetFacing(ch);
                }
                TidyUpObjectMatrix(ch);
                modelDesigner.CharacterCurrent = ch;
                if (closeTool && closeToolOnCharacterCreated && modelDesigner.currentOperation == this)
                {
                    CloseTool();
                }
                else if (modelDesigner.currentOperation != this)
                {
                    // made with the tool closed (menu, composite tool): it is finished, so panel
                    // values put back afterwards do not rebuild it
                    createdCharacter = null;
                }
            }
            graphicWindow.UpdateAllViews();
            return ch;
        }

        void CloseTool()
        {
            ClearCreationInfo();
            createdCharacter = null;
            if (cbxControl != null)
            {
                cbxControl.Checked = false;
            }
            else if (modelDesigner.currentOperation == this)
            {
                modelDesigner.CurrentOperation = null;
            }
        }

        /// <summary>
        /// Called by the panel's create button: creates one object from the panel values. Once a
        /// drag has made the object the button reads Done, and it finishes that object instead.
        /// </summary>
        public virtual void CreateObject()
        {
            if (createdCharacter != null && modelDesigner.currentOperation == this)
            {
                FinishCreation();
                if (closeToolOnCharacterCreated)
                {
                    CloseTool();
                }
                return;
            }
            CreateObjectAndCloseTool(true, objectName);
        }

        /// <summary>
        /// Creates one object from the panel values without closing the tool (a composite tool's
        /// step). The object is finished, so the panel values put back afterwards do not rebuild it.
        /// </summary>
        protected void CreateObject_Params()
        {
            CreateObjectAndCloseTool(false, objectName);
            createdCharacter = null;
        }

        /// <summary>Creates the object at the end of a drag, in the drag frame.</summary>
        protected void CreateObject2()
        {
            CreateTheObject(true);
            if (createdCharacter != null)
            {
                createdCharacter.CharacterObject.BaseMatrix = dragMatrix;
                objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;
                modelDesigner.CharacterCurrent = createdCharacter;
            }
        }

        /// <summary>The preview kept for a drop is stale once a parameter changes.</summary>
        protected void DeleteSavedCharacter(object sender, EventArgs e)
        {
            characterInHold = null;
        }

        protected void cbxReset_Click(object sender, EventArgs e)
        {
            ResetFacingAxis();
            if (createdCharacter != null)
            {
                SetFacing(createdCharacter);
                graphicWindow.UpdateAllViews();
            }
        }

        public override void ResetPrimitiveCreation()
        {
            CreateUndoRedoKey(false);
            LoadDefaultPrimitiveSettings();
            if (createdCharacter != null)
            {
                OnObjectParamValueChanged();
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Forgets the drag and side state of the current creation.</summary>
        protected virtual void ClearCreationInfo()
        {
            dragStartPt = null;
            dragSecondPt = null;
            dragThirdPt = null;
            dragFourthPt = null;
            refSnapPt = null;
            refSnapPtSecond = null;
            movementFromdragSecondPt = 0;
            movementFromdragThirdPt = 0;
            isInSegMode = false;
            segModeCueInfo = null;
            temporaryRecord = null;
            SetSelectedSide(-1);
            characterMatrix = null;
            Control target = graphicWindow.selectedPresentTarget != null ? graphicWindow.selectedPresentTarget.renderTarget : null;
            if (target != null && target.Capture)
            {
                target.Capture = false;
            }
        }

        /// <summary>Ends the edit of the created object; the next drag creates a new one, and the panel reads Create as when the tool opens.</summary>
        void FinishCreation()
        {
            if (createdCharacter != null)
            {
                SetSelectedSide(-1);
                UpdateSidePolySelection();
            }
            ClearCreationInfo();
            createdCharacter = null;
            undoRecords.Clear();
            redoRecords.Clear();
            OnToolBegin();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>A step of the scene history ends the edit of the created object, so its own steps no longer come before the scene's.</summary>
        public override void OnUndoRedo()
        {
            base.OnUndoRedo();
            FinishCreation();
        }

        public override void Begin()
        {
            base.Begin();
            createdCharacter = null;
            characterInHold = null;
            ClearCreationInfo();
            OnToolBegin();
        }

        public override void Exit()
        {
            if (createdCharacter != null)
            {
                SetSelectedSide(-1);
                UpdateSidePolySelection();
            }
            ClearCreationInfo();
            createdCharacter = null;
            characterInHold = null;
            undoRecords.Clear();
            redoRecords.Clear();
            base.Exit();
        }

        #endregion

        #region mouse

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && DropToCreate && createdCharacter == null && IsCursorWithinViewport(e.X, e.Y))
            {
                ReferenceVector3 pt = DetectDragePoint(e.X, e.Y);
                if (pt != null)
                {
                    CreateTheObject(true);
                    if (createdCharacter != null)
                    {
                        objectOriginalCreationMatrix = ComputeObjectCreationMatrix(pt.v);
                        createdCharacter.CharacterObject.BaseMatrix = objectOriginalCreationMatrix;
                        SetFacing(createdCharacter);
                        modelDesigner.CharacterCurrent = createdCharacter;
                        graphicWindow.UpdateAllViews();
                    }
                }
            }
            else if (e.Button == MouseButtons.Right && createdCharacter != null && !isInSegMode &&
                !modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Alt_Down)
            {
                FinishCreation();
            }
            base.OnMouseDown(sender, e);
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle && createdCharacter != null && dragStartPt == null)
            {
                FinishCreation();
                if (CloseToolOnCharacterCreatedOnMMBUp && closeToolOnCharacterCreated)
                {
                    CloseTool();
                }
            }
            base.OnMouseUp(sender, e);
        }

        public override void OnMouseWheel(object sender, MouseEventArgs e)
        {
            if (createdCharacter != null && modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Ctrl_Down)
            {
                CycleSideSelection();
            }
            base.OnMouseWheel(sender, e);
        }

        public override void OnAppFormKeyDown(object sender, KeyEventArgs e)
        {
            if (createdCharacter != null || characterInHold != null)
            {
                if (e.KeyCode == Keys.Tab)
                {
                    CycleFacingAxis();
                }
                else if (createdCharacter != null && e.KeyCode >= Keys.D1 && e.KeyCode <= Keys.D3)
                {
                    // keys 1, 2, 3 add a segment along the first, second, third dimension; Shift removes one
                    int step = e.Shift ? -1 : 1;
                    if (e.KeyCode == Keys.D1)
                    {
                        IncreaseSeg1(step);
                    }
                    else if (e.KeyCode == Keys.D2)
                    {
                        IncreaseSeg2(step);
                    }
                    else
                    {
                        IncreaseSeg3(step);
                    }
                    graphicWindow.UpdateAllViews();
                }
            }
            base.OnAppFormKeyDown(sender, e);
        }

        protected void SetCommonOperationCueStrs(ArrayList strs)
        {
            if (strs == null)
            {
                return;
            }
            if (createdCharacter == null)
            {
                strs.Add(DropToCreate ? "Create<>LMB" : "Create<>LMB-Drag");
            }
            else
            {
                strs.Add("Cycle facing<>Tab");
                strs.Add("Cycle side<>Shift+Wheel");
                strs.Add("New object<>RMB");
                strs.Add("Finish<>MMB");
            }
        }

        #endregion

        #region stepping and drag amounts

        protected void InitializeSteppingValues()
        {
            accumulatedMove = 0;
            performedMove = 0;
            lastScaleReading = 0;
        }

        /// <summary>The stepped part of a size change: whole move steps when stepping is on.</summary>
        protected float ComputeIncreaseValue(float increase)
        {
            float stepValue = graphicWindow.moveStepValue;
            return My3DUtil.ComputeIncreaseValue_Move(increase, stepValue != 0, stepValue, ref accumulatedMove, ref performedMove, ref lastScaleReading);
        }

        /// <summary>
        /// The world length of a cursor drag of extrudeScrLength pixels at the created object's depth.
        /// </summary>
        protected float GetCursorWorldMoveAmount(float extrudeScrLength, float mouseDragX, float mouseDragY)
        {
            return ComputeExtrudeAmountFromMouseMove(1.0f) * extrudeScrLength;
        }

        #endregion

        #region PrimitiveCreator

        public void OnActionStart(bool temporaryKey)
        {
            CreateUndoRedoKey(temporaryKey);
        }

        public void OnActionFinish(bool cancel)
        {
            if (cancel)
            {
                temporaryRecord = null;
            }
            else
            {
                ConfirmTemporaryUndoRedoKey();
            }
        }

        /// <summary>A panel value changed by drag or typing: the created object follows.</summary>
        public virtual void OnValueChanged(object sender, float valOld, float valNew)
        {
            if (createdCharacter != null)
            {
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>World length of a cursor move at the depth of the created object (or the look-at point).</summary>
        public float ComputeExtrudeAmountFromMouseMove(float cursorMove)
        {
            AbstractGraphicWindow.PresentTarget target = graphicWindow.selectedPresentTarget;
            if (target.backBufferHeight <= 0)
            {
                return 0;
            }
            if (target.orthographicView)
            {
                return 2f / target.matProjOriginal.M22 * cursorMove / target.backBufferHeight / target.Get2DZoomScale();
            }
            Vector3 eyeDir = My3DUtil.NormalizeVector3(target.vEyeLookAtPt - target.vEyePt);
            Vector3 pt = target.vEyeLookAtPt;
            if (createdCharacter != null)
            {
                Matrix m = createdCharacter.character.baseMatrix;
                pt = new Vector3(m.M41, m.M42, m.M43);
            }
            else if (dragStartPt != null)
            {
                pt = dragStartPt.v;
            }
            float depth = Math.Abs(Vector3.Dot(eyeDir, pt - target.vEyePt));
            float halfHeight = depth * (float)Math.Tan(Geometry.DegreeToRadian(22.5f));
            return 2f * halfHeight * cursorMove / target.backBufferHeight;
        }

        public BaseGraphicWindow GetGraphicWindow()
        {
            return graphicWindow;
        }

        #endregion

        #region internal undo

        /// <summary>
        /// Records the current parameters and matrix for undo. A temporary key is kept aside
        /// until ConfirmTemporaryUndoRedoKey, so a gesture that changes nothing leaves no record.
        /// </summary>
        protected void CreateUndoRedoKey(bool temporary)
        {
            if (createdCharacter == null)
            {
                return;
            }
            UndoRedoRecord record = GrabRecord();
            if (temporary)
            {
                temporaryRecord = record;
            }
            else
            {
                PushRecord(record);
            }
        }

        protected void ConfirmTemporaryUndoRedoKey()
        {
            if (temporaryRecord != null)
            {
                if (!SameState(temporaryRecord, GrabRecord()))
                {
                    PushRecord(temporaryRecord);
                }
                temporaryRecord = null;
            }
        }

        /// <summary>True when two records hold the same matrix and parameters (the tools' parameters are arrays or plain fields).</summary>
        static bool SameState(UndoRedoRecord a, UndoRedoRecord b)
        {
            if (a.baseMatrix != b.baseMatrix)
            {
                return false;
            }
            if (a.extraData == null || a.extraData is Array)
            {
                return StructuralComparisons.StructuralEqualityComparer.Equals(a.extraData, b.extraData);
            }
            foreach (FieldInfo field in a.extraData.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!Equals(field.GetValue(a.extraData), field.GetValue(b.extraData)))
                {
                    return false;
                }
            }
            return true;
        }

        UndoRedoRecord GrabRecord()
        {
            UndoRedoRecord record = new UndoRedoRecord();
            record.extraData = RetrieveUndoRedoExtraData();
            record.baseMatrix = createdCharacter.character.baseMatrix;
            return record;
        }

        void PushRecord(UndoRedoRecord record)
        {
            undoRecords.Add(record);
            redoRecords.Clear();
            OnRecordCreated();
        }

        void ApplyRecord(UndoRedoRecord record)
        {
            ApplyUndoRedoExtraData(record.extraData);
            if (createdCharacter != null)
            {
                createdCharacter.CharacterObject.BaseMatrix = record.baseMatrix;
                createdCharacter.character.UpdateFrameMatrices();
            }
            graphicWindow.UpdateAllViews();
        }

        public override bool Undo()
        {
            if (!AllowInternalUndoRedo || undoRecords.Count == 0)
            {
                return false;
            }
            UndoRedoRecord record = (UndoRedoRecord)undoRecords[undoRecords.Count - 1];
            undoRecords.RemoveAt(undoRecords.Count - 1);
            redoRecords.Add(GrabRecord());
            ApplyRecord(record);
            return true;
        }

        public override bool Redo()
        {
            if (!AllowInternalUndoRedo || redoRecords.Count == 0)
            {
                return false;
            }
            UndoRedoRecord record = (UndoRedoRecord)redoRecords[redoRecords.Count - 1];
            redoRecords.RemoveAt(redoRecords.Count - 1);
            undoRecords.Add(GrabRecord());
            ApplyRecord(record);
            return true;
        }

        #endregion

        #region statics

        /// <summary>The library's default material, or the built-in default when the library has none.</summary>
        public static SkinMaterial GetDefaultMaterial(ArrayList skinMaterials)
        {
            if (skinMaterials != null)
            {
                foreach (SkinMaterial sm in skinMaterials)
                {
                    if (sm == SkinMaterial.DefaultMaterial || sm.isFixedDefaultMaterial)
                    {
                        return sm;
                    }
                }
            }
            if (SkinMaterial.DefaultMaterial == null)
            {
                SkinMaterial.DefaultMaterial = new SkinMaterial("Default");
                SkinMaterial.DefaultMaterial.isFixedDefaultMaterial = true;
            }
            return SkinMaterial.DefaultMaterial;
        }

        /// <summary>A repeatable colour for a seed.</summary>
        public static Color GetRandomColorCore(int seed)
        {
            Random rnd = new Random(seed);
            return Color.FromArgb(255, rnd.Next(40, 256), rnd.Next(40, 256), rnd.Next(40, 256));
        }

        /// <summary>The surface normal at a snapped vertex, edge or polygon (world space), or null.</summary>
        public static ReferenceVector3 GetSnapNormal(object snappedObject)
        {
            ReferenceMatrix m = GetSnapMatrix(snappedObject);
            if (m == null || snappedObject is ReferenceVector3)
            {
                return null;
            }
            return new ReferenceVector3(My3DUtil.NormalizeVector3(new Vector3(m.matrix.M21, m.matrix.M22, m.matrix.M23)));
        }

        /// <summary>
        /// A frame at a snapped item: its Y axis is the surface normal there and its origin the
        /// snapped position (world space). Null for anything else.
        /// </summary>
        public static ReferenceMatrix GetSnapMatrix(object snappedObject)
        {
            Vector3 pos, normal;
            if (snappedObject is Polygon)
            {
                Polygon p = (Polygon)snappedObject;
                Matrix world = p.component.frame.CombinedTransformationMatrix;
                pos = Vector3.TransformCoordinate(BasePolygon.GetPolygonCenter(p), world);
                normal = BasePolygon.GetAverageNormalBaseOnBorder_World(p);
            }
            else if (snappedObject is Edge)
            {
                Edge edge = (Edge)snappedObject;
                Matrix world = edge.component.frame.CombinedTransformationMatrix;
                pos = Vector3.TransformCoordinate(BaseEdge.GetEdgeCenter(edge), world);
                normal = Vector3.TransformNormal(BaseEdge.GetEdgeNormal(edge), world);
                Matrix em = My3DUtil.BuildMatrixFromYAxis(normal, new ReferenceMatrix(My3DUtil.BuildMatrixFromXAxis(BaseEdge.ComputeVector_World(edge))));
                em.M41 = pos.X;
                em.M42 = pos.Y;
                em.M43 = pos.Z;
                return new ReferenceMatrix(em);
            }
            else if (snappedObject is Vertex)
            {
                Vertex v = (Vertex)snappedObject;
                pos = v.ComputeWorldPosition();
                normal = v.component != null && v.component.frame != null ?
                    Vector3.TransformNormal(v.GetAverageNormal(false), v.component.frame.CombinedTransformationMatrix) : new Vector3(0, 1, 0);
            }
            else if (snappedObject is ReferenceVector3)
            {
                return new ReferenceMatrix(Matrix.Translation(((ReferenceVector3)snappedObject).v));
            }
            else
            {
                return null;
            }
            Matrix m = My3DUtil.BuildMatrixFromYAxis(normal);
            m.M41 = pos.X;
            m.M42 = pos.Y;
            m.M43 = pos.Z;
            return new ReferenceMatrix(m);
        }

        /// <summary>
        /// The size and frame of the selection to create an object in: the world-aligned box of the
        /// selected objects, their box in the first selected object's frame, or the box of the
        /// selected polygons and edges. refMatrix is null when nothing suitable is selected.
        /// </summary>
        public static void GetSelectionSpaceInfo(ModelDesigner modelDesigner, bool worldBoundingBox, bool objectsBoundingBox, bool subobjectsBoundingBox,
            out float sizeX, out float sizeY, out float sizeZ, out ReferenceMatrix refMatrix)
        {
            sizeX = sizeY = sizeZ = 0;
            refMatrix = null;
            ArrayList points = new ArrayList();
            Matrix frame = Matrix.Identity;
            bool frameSet = false;
            foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
            {
                if (!ch.isMeshObject)
                {
                    continue;
                }
                foreach (Component c in ch.components)
                {
                    Matrix world = c.frame.CombinedTransformationMatrix;
                    if (subobjectsBoundingBox)
                    {
                        foreach (Polygon p in c.ar_Polys)
                        {
                            if (p.selected)
                            {
                                points.AddRange(GetPolygonCornersWorld(p, world));
                            }
                        }
                        foreach (Edge e in c.ar_Edges)
                        {
                            if (e.selected)
                            {
                                points.Add(Vector3.TransformCoordinate(BaseEdge.GetVertAPos(e), world));
                                points.Add(Vector3.TransformCoordinate(BaseEdge.GetVertBPos(e), world));
                            }
                        }
                    }
                    else if (ch.Selected)
                    {
                        if (objectsBoundingBox && !worldBoundingBox && !frameSet)
                        {
                            frame = My3DUtil.NormalizeMatrix(ch.character.baseMatrix, true);
                            frame.M41 = frame.M42 = frame.M43 = 0;
                            frameSet = true;
                        }
                        for (int i = 0; i < c.ar_Vertexs.Length; i++)
                        {
                            points.Add(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[i].vPos_XXX, world));
                        }
                    }
                }
            }
            if (points.Count == 0)
            {
                return;
            }
            Matrix toFrame = Matrix.Invert(frame);
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 max = -min;
            foreach (Vector3 pw in points)
            {
                Vector3 pl = Vector3.TransformCoordinate(pw, toFrame);
                min = new Vector3(Math.Min(min.X, pl.X), Math.Min(min.Y, pl.Y), Math.Min(min.Z, pl.Z));
                max = new Vector3(Math.Max(max.X, pl.X), Math.Max(max.Y, pl.Y), Math.Max(max.Z, pl.Z));
            }
            sizeX = max.X - min.X;
            sizeY = max.Y - min.Y;
            sizeZ = max.Z - min.Z;
            Vector3 center = Vector3.TransformCoordinate(0.5f * (min + max), frame);
            frame.M41 = center.X;
            frame.M42 = center.Y;
            frame.M43 = center.Z;
            refMatrix = new ReferenceMatrix(frame);
        }

        #endregion
    }
}
