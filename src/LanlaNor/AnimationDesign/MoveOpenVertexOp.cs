/*
 * Drags the vertices that lie on open edges of the selected editable meshes along their edge or
 * face normals, driven by a left-button mouse drag. On a drag past the move thresholds,
 * CreateVertexSlideInfo builds a VertexSlideInfo with one SlideUnit_EdgeNormal per usable
 * component and opens a temporary undo key. Each later move turns the cursor offset from
 * dragStartPt into a world distance and queues it with Slide. Update applies the queued amount and
 * refreshes the meshes. Mouse up confirms or drops the temporary key, and a cancel recovers from
 * it.
 */
namespace LanlaNor.AnimationDesign
{
    using LanlaNor;
    using SlimDX;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    public class MoveOpenVertexOp : BaseModelingOperation
    {
        /// <summary>
        /// Set once the drag passes MinMouseMoveExtrusionThreshold on either axis; after that the
        /// threshold is not checked again until the next left-button press resets it.
        /// </summary>
        private bool moveThresholdSkipped;
        /// <summary>
        /// State of the current drag; null between drags and until the direction-sensing threshold
        /// is passed, and cleared on left press, left release and cancel.
        /// </summary>
        private VertexSlideInfo vertexSlideInfo;
        /// <summary>
        /// Client point where the slide info was created; the slide amount is always measured from
        /// here, so each move gives an absolute offset rather than an increment.
        /// </summary>
        private Point dragStartPt;
        /// <summary>
        /// World-space mean of the sliding vertices, taken once when the drag starts and used to
        /// scale pixels to world distance.
        /// </summary>
        private Vector3 selectionCenter;

        /// <summary>
        /// True whenever the designer reports no selection operator on.
        /// </summary>
        public override bool ItemSelectionOpLocked
        {
            get
            {
                return !modelDesigner.IsAnySelectionOperatorOn;
            }
        }

        public MoveOpenVertexOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxMoveOpenVertex, modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl)
        {
            // The base class receives the vertex-modification panel's checkbox and control for
            // this operation, and the settings group box is that same control's main group box.
            helpKeyString = "";
            gbxSettings = modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.gbxMain;
            isNormalSleepMethod = false;
            itemTransformOpLocked = true;
        }

        public override void Update()
        {
            // Runs the slide queued by OnMouseMove before the cancel check, so a drag is drawn in
            // the frame it was requested.
            if (vertexSlideInfo != null)
            {
                vertexSlideInfo.Update();
            }

            // On cancel, the drag is dropped and RecoverFromTemperaryKey is called only if a
            // temporary key was created; without a key the slide info stays until mouse up.
            if (modelDesigner.changeFlags.actionCanceled && vertexSlideInfo != null)
            {
                if (vertexSlideInfo.keyCreated)
                {
                    this.vertexSlideInfo = null;
                    modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                }
            }

            base.Update();
        }

        /// <summary>
        /// Converts a pixel offset into a world distance, or returns 0 when there is no current
        /// mesh character.
        /// </summary>
        private float ComputeExtrudeAmountFromMouseMove(float cursorMove)
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
                AbstractGraphicWindow.PresentTarget presentTarget = modelDesigner.graphicWindow.selectedPresentTarget;
                // In perspective, the depth of the selection centre along the view direction times
                // tan 22.5° gives half the visible height at that depth. Example: depth 10 gives
                // 10 × 0.4142 = 4.142, a full height of 8.284, and with a 600-pixel back buffer a
                // 60-pixel move becomes 8.284 × 60 / 600 ≈ 0.828.
                Vector3 zAxisDir = presentTarget.vEyeLookAtPt - presentTarget.vEyePt;
                zAxisDir.Normalize();
                Vector3 normalVector = selectionCenter - presentTarget.vEyePt;
                // If the selection centre lies outside the clipping planes, the look-at point's
                // depth is used instead.
                if (!presentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(selectionCenter))
                {
                    normalVector = presentTarget.vEyeLookAtPt - presentTarget.vEyePt;
                }
                float dist = Math.Abs(Vector3.Dot(zAxisDir, normalVector)) * (float)Math.Tan(Geometry.DegreeToRadian(22.5f));
                // Keeps the half-height within 0 to 1000 times the character's object radius.
                dist = Math.Max(0f * modelDesigner.characterCurrent.CharacterObject.ObjectRadius, dist);
                dist = Math.Min(1000f * modelDesigner.characterCurrent.CharacterObject.ObjectRadius, dist);
                float scrWidth = 2f * dist;
                float extrudeDist = scrWidth * cursorMove / modelDesigner.graphicWindow.selectedPresentTarget.backBufferHeight;
                if (modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
                {
                    // For an orthographic projection M22 is 2 divided by the view height, so 2 /
                    // M22 is that height and the depth-based value is replaced.
                    scrWidth = 2f / (float)(modelDesigner.graphicWindow.selectedPresentTarget.matProjOriginal.M22) * cursorMove / modelDesigner.graphicWindow.selectedPresentTarget.backBufferHeight;
                    extrudeDist = scrWidth;
                }
                // The result is divided by the target's 2D zoom scale.
                extrudeDist /= modelDesigner.graphicWindow.SelectedPresentTarget.Get2DZoomScale();
                return extrudeDist;
            }
            else
            {
                return 0;
            }
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Each left press starts a fresh drag. Any old slide info is dropped here without any
            // undo-key call.
            if (e.Button == MouseButtons.Left)
            {
                moveThresholdSkipped = false;
                vertexSlideInfo = null;
            }
            base.OnMouseDown(sender, e);
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // The first threshold only starts the drag. The slide info is made at most once
                // per drag, and only after the direction-sensing threshold is also passed.
                if (moveThresholdSkipped ||
                    Math.Abs(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.XMovedAbs) > ModelDesigner.MinMouseMoveExtrusionThreshold ||
                    Math.Abs(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.YMovedAbs) > ModelDesigner.MinMouseMoveExtrusionThreshold)
                {
                    moveThresholdSkipped = true;
                    if (vertexSlideInfo == null)
                    {
                        if (Math.Abs(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.XMovedAbs) > ModelDesigner.MinMouseMoveDirectionSensing ||
                            Math.Abs(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.YMovedAbs) > ModelDesigner.MinMouseMoveDirectionSensing)
                        {
                            CreateVertexSlideInfo();
                            // The start point is the cursor at the moment the slide info is
                            // created, not the press point.
                            dragStartPt = new Point(e.X, e.Y);
                            if (vertexSlideInfo != null)
                            {
                                selectionCenter = vertexSlideInfo.ComputeSelectionCenter();
                            }
                        }
                    }
                    if (vertexSlideInfo != null)
                    {
                        // Vertical movement is used by default, downwards positive. The left-right
                        // settings replace it, so any up-down inversion is lost. Example: start
                        // (100,200), cursor (130,170) gives -30 vertically, 30 left-right, or -30
                        // left-right inverted.
                        int moveAmt = e.Y - dragStartPt.Y;
                        if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
                        {
                            moveAmt = -moveAmt;
                        }
                        if (AnimationDesignGraphicWindow.cursorLeftRightTransforming ||
                            AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                        {
                            moveAmt = e.X - dragStartPt.X;
                            if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                            {
                                moveAmt = -moveAmt;
                            }
                        }
                        float extrudeAmt = ComputeExtrudeAmountFromMouseMove(moveAmt);
                        // Slide only queues the amount; the vertices move on the next Update.
                        vertexSlideInfo.Slide(extrudeAmt);
                        modelDesigner.graphicWindow.UpdateAllViews();
                    }
                }
            }

            base.OnMouseMove(sender, e);
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Undo calls happen only when a key exists. A drag that slid confirms it after
                // clearing smooth-group records, and one that never slid unconfirms it.
                if (vertexSlideInfo != null && vertexSlideInfo.keyCreated)
                {
                    if (vertexSlideInfo.slided)
                    {
                        vertexSlideInfo.FinalUpdate();
                        modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                    }
                    else
                    {
                        modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                    }
                }
                vertexSlideInfo = null;
            }

            base.OnMouseUp(sender, e);
        }

        public override void OffsetMousePoint(Point ptOld, Point ptNew, int difX, int difY)
        {
            // Shifts the start point by the same offset as the cursor, so the measured offset from
            // the start stays unchanged.
            dragStartPt.X += difX;
            dragStartPt.Y += difY;
            base.OffsetMousePoint(ptOld, ptNew, difX, difY);
        }

        /// <summary>
        /// Builds three lists kept in step by index: characters, each character's component list,
        /// and each character's per-component vertex lists. A character is added only when at least
        /// one of its components gave a unit, so index p matches across all three.
        /// </summary>
        private void CreateVertexSlideInfo()
        {
            vertexSlideInfo = new VertexSlideInfo(modelDesigner);
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
                ArrayList allTransformedCharacters = new ArrayList();
                ArrayList allValidatedComponents = new ArrayList();
                ArrayList allValidatedComponents_allVerts = new ArrayList();
                foreach (CharacterHolder character in modelDesigner.AllSelectedEditableMeshCharacters)
                {
                    ArrayList validatedComponents = new ArrayList();
                    ArrayList validatedComponents_verts = new ArrayList();
                    foreach (Component cr in character.components)
                    {
                        // Disabled components are skipped. For a subdivided component the vertices
                        // of its base mesh component are used.
                        if (!cr.Disabled)
                        {
                            Component component = cr;
                            if (component.Subdivided)
                            {
                                component = (Component)component.baseMeshComponent;
                            }
                            SlideUnit_EdgeNormal slideUnit = new SlideUnit_EdgeNormal(modelDesigner, component);
                            // Components with no qualifying vertices get no unit and no entry in
                            // the record lists.
                            if (slideUnit.verts.Count > 0)
                            {
                                vertexSlideInfo.slideUnits.Add(slideUnit);

                                validatedComponents.Add(component);
                                ArrayList verts = new ArrayList();
                                foreach (Vertex vert in slideUnit.verts)
                                {
                                    verts.Add(vert);
                                }
                                validatedComponents_verts.Add(verts);
                            }
                        }
                    }
                    if (validatedComponents.Count > 0)
                    {
                        allTransformedCharacters.Add(character);
                        allValidatedComponents.Add(validatedComponents);
                        allValidatedComponents_allVerts.Add(validatedComponents_verts);
                    }
                }

                // The undo key is made only when there is at least one unit; otherwise keyCreated
                // stays false and mouse up makes no undo call.
                if (vertexSlideInfo.slideUnits.Count > 0)
                {
                    ArrayList allTransformedCharacters_allValidatedComponents_allVertss = new ArrayList();
                    for (int p = 0; p < allTransformedCharacters.Count; p++)
                    {
                        ArrayList cVts = (ArrayList)allValidatedComponents[p];
                        ArrayList cVertss = (ArrayList)allValidatedComponents_allVerts[p];
                        ArrayList cVertss_toRecord = new ArrayList();
                        for (int c = 0; c < cVts.Count; c++)
                        {
                            Component component = (Component)cVts[c];
                            ArrayList vertssTemp = (ArrayList)cVertss[c];
                            // With symmetry on and a symmetry axis set on the component, each
                            // vertex's symmetric counterpart is added to the recorded list. The
                            // Contains check stops a duplicate when a vertex and its mirror are
                            // both open-edge vertices.
                            if (modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                            {
                                ArrayList allVerts = new ArrayList();
                                foreach (Vertex vert in vertssTemp)
                                {
                                    allVerts.Add(vert);
                                }
                                foreach (Vertex vert in vertssTemp)
                                {
                                    BaseVertex symVert = BaseVertex.GetSymmetricalVertex(vert);
                                    if (symVert != null && !allVerts.Contains(symVert))
                                    {
                                        allVerts.Add(symVert);
                                    }
                                }
                                vertssTemp = allVerts;
                            }
                            cVertss_toRecord.Add(vertssTemp);
                        }
                        allTransformedCharacters_allValidatedComponents_allVertss.Add(cVertss_toRecord);
                    }
                    vertexSlideInfo.keyCreated = true;
                    modelDesigner.undoRedoManager.CreateTemperaryVertexPositionRecord("Move vertices", allTransformedCharacters, allValidatedComponents, null, allTransformedCharacters_allValidatedComponents_allVertss, false);

                    // Each entry here is one character's component list. The smooth-group info
                    // recorded now is re-applied after every slide and cleared in FinalUpdate.
                    foreach (ArrayList vertss in allValidatedComponents)
                    {
                        BaseComponent.RecordVertexSmoothGroupInfoRecord(vertss);
                    }

                }
            }
        }

        /// <summary>
        /// Holds the slide units of one drag, the latest requested amount and the flags read on
        /// mouse up.
        /// </summary>
        private class VertexSlideInfo
        {
            private ModelDesigner modelDesigner;
            /// <summary>
            /// Set only when Alt is held as the slide info is created; otherwise it stays null.
            /// </summary>
            public ReferencePoint cursorIniPt;
            /// <summary>
            /// Latest requested amount, null until the first Slide. It is never cleared, so every
            /// Update re-applies it. Because Move starts from the stored original positions,
            /// repeating the same amount gives the same result.
            /// </summary>
            private ReferenceFloat slidePosInWait;

            public ArrayList slideUnits = new ArrayList();

            /// <summary>
            /// Becomes true on the first SlidedFromCue that has at least one unit.
            /// </summary>
            public bool slided;
            public bool keyCreated;

            public VertexSlideInfo(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
                if (this.modelDesigner.mainForm.Key_Alt_Down)
                {
                    this.cursorIniPt = new ReferencePoint(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseBtnDownPoint.X,
                                                          modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.mouseBtnDownPoint.Y);
                }
            }

            public void Update()
            {
                if (slidePosInWait != null)
                {
                    SlidedFromCue(slidePosInWait.f);
                }
            }

            /// <summary>
            /// If several moves come between two updates, only the last amount is applied.
            /// </summary>
            public void Slide(float moveAmount)
            {
                slidePosInWait = new ReferenceFloat(moveAmount);
                modelDesigner.graphicWindow.UpdateView();
            }

            public void SlidedFromCue(float moveAmount)
            {
                // Each unit moves from its original positions, then its component's mesh data is
                // refreshed.
                foreach (SlideUnit_EdgeNormal slideUnit in slideUnits)
                {
                    slided = true;
                    Component component = slideUnit.component;
                    ArrayList verts = slideUnit.verts;
                    slideUnit.Move(moveAmount);

                    UpdateMeshAfterSlide(component, verts);
                }
            }

            /// <summary>
            /// With symmetry, generalFlag marks unvisited vertices. All vertices are set true, then
            /// each moved vertex still true is passed with its new position to
            /// UpdateSymmetricalVertexPosition, cleared and listed, along with its counterpart if
            /// still true. Example: verts {A, B} with B mirroring A lists both while processing A
            /// and skips B.
            /// </summary>
            private void UpdateMeshAfterSlide(Component component, ArrayList verts)
            {
                component.changeFlags.transformed = true;
                ArrayList allVerts = verts;
                if (modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                {
                    allVerts = new ArrayList();
                    foreach (Vertex vert in component.ar_Vertexs)
                    {
                        vert.generalFlag = true;
                    }
                    foreach (Vertex vert in verts)
                    {
                        if (vert.generalFlag)
                        {
                            Util.UpdateSymmetricalVertexPosition(vert, vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);

                            vert.generalFlag = false;
                            allVerts.Add(vert);
                            BaseVertex vert2 = BaseVertex.GetSymmetricalVertex(vert);
                            if (vert2 != null)
                            {
                                if (vert2.generalFlag)
                                {
                                    vert2.generalFlag = false;
                                    allVerts.Add(vert2);
                                }
                            }
                        }
                    }
                }

                // With a subdivision component, the update gets the vertices without mirrored
                // additions plus the symmetry flag. Otherwise the deform update gets the list that
                // includes mirrored vertices.
                if (component.subdivisionComponent != null)
                {
                    ArrayList verts2 = new ArrayList();
                    foreach (Vertex vert in verts)
                    {
                        verts2.Add(vert);
                    }
                    Component.UpdateSubdivisionComponentAfterBaseComponentTransformedAndClearNormalCustomizedFlag(component, Component.GetNormalAffectedVerts(component, verts2), modelDesigner.IsSymmetryFlagOn);
                }
                else
                {
                    component.UpdateAfterDeformingAndClearNormalCustomizedFlag(Component.GetNormalAffectedVerts(component, allVerts));
                }

                // Re-applies the smooth-group info recorded when the drag started.
                BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, false);
            }

            /// <summary>
            /// Called only on mouse up after a slide; clears the smooth-group record of each unit's
            /// component.
            /// </summary>
            public void FinalUpdate()
            {
                foreach (SlideUnit_EdgeNormal slideUnit in slideUnits)
                {
                    BaseComponent.ClearVertexSmoothGroupInfoRecord(slideUnit.component);
                }
            }

            /// <summary>
            /// Plain average of the world positions of every vertex in every unit. Example:
            /// vertices at (0,0,0) and (2,0,0) give (1,0,0).
            /// </summary>
            internal Vector3 ComputeSelectionCenter()
            {
                Vector3 selectionCenter = Vector3.Zero;
                int vertexCounter = 0;
                foreach (SlideUnit_EdgeNormal slideUnit in slideUnits)
                {
                    vertexCounter += slideUnit.verts.Count;
                    foreach (Vertex vert in slideUnit.verts)
                    {
                        selectionCenter += BaseVertex.ComputeWorldPosition(vert);
                    }
                }
                selectionCenter /= vertexCounter;
                return selectionCenter;
            }
        }

        /// <summary>
        /// One component's sliding vertices, in lists kept in step by index: vertex, original
        /// position, edge normal and face normal. A vertex is included only when its weight is
        /// non-zero and GetOpenEdgeNormals succeeds. All values are captured once, at creation.
        /// </summary>
        private class SlideUnit_EdgeNormal
        {
            public SlideUnit_EdgeNormal(ModelDesigner modelDesigner, Component component)
            {
                this.verts = new ArrayList();
                this.positions_Original = new ArrayList();
                this.dirs_Edge = new ArrayList();
                this.dirs_Face = new ArrayList();
                this.modelDesigner = modelDesigner;
                this.component = component;
                Vector3 edgeNormalDir, faceNormalDir;

                foreach (Vertex vert in this.component.ar_Vertexs)
                {
                    if (vert.weight != 0 && vert.GetOpenEdgeNormals(out edgeNormalDir, out faceNormalDir))
                    {
                        this.verts.Add(vert);
                        this.positions_Original.Add(this.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
                        this.dirs_Edge.Add(edgeNormalDir);
                        this.dirs_Face.Add(faceNormalDir);
                    }
                }
            }

            private ModelDesigner modelDesigner;
            public Component component;
            public ArrayList verts;
            private ArrayList positions_Original;
            private ArrayList dirs_Edge;
            private ArrayList dirs_Face;

            /// <summary>
            /// Sets each vertex to its original position plus moveAmount times a unit direction,
            /// chosen from the face or edge normal by the FaceNormal setting.
            /// </summary>
            internal void Move(float moveAmount)
            {
                Matrix matTrans = Matrix.Identity;
                // When any axis is checked, an axis frame is chosen from the World, Object or
                // transform-manager setting, multiplied by the inverse of the component's combined
                // transform and normalized. In Object mode this gives the identity before
                // normalizing.
                if (modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.X ||
                    modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.Y ||
                    modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.Z)
                {
                    if (modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.World)
                    {
                        matTrans = modelDesigner.graphicWindow.selectedPresentTarget.directionalViewDefinitionMatrix;
                    }
                    else if (modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.Object)
                    {
                        matTrans = component.frame.CombinedTransformationMatrix;
                    }
                    else
                    {
                        matTrans = modelDesigner.transformManager.MatTransform;
                    }
                    matTrans *= Matrix.Invert(this.component.frame.CombinedTransformationMatrix);
                    matTrans = My3DUtil.NormalizeMatrix(matTrans);
                }

                for (int i = 0; i < verts.Count; i++)
                {
                    Vertex vert = (Vertex)verts[i];
                    Vector3 vPos_Original = (Vector3)positions_Original[i];
                    Vector3 normalDir;
                    if (modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.FaceNormal)
                    {
                        normalDir = (Vector3)dirs_Face[i];
                    }
                    else
                    {
                        normalDir = (Vector3)dirs_Edge[i];
                    }

                    // The part of the direction along each checked axis, read from the matrix
                    // rows, is removed. Example: normal (0.6,0.8,0) with X checked and x axis
                    // (1,0,0) becomes (0,0.8,0), then (0,1,0) once normalized.
                    if (modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.X ||
                        modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.Y ||
                        modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.Z)
                    {
                        Vector3 xAxisDir = new Vector3(matTrans.M11, matTrans.M12, matTrans.M13);
                        Vector3 yAxisDir = new Vector3(matTrans.M21, matTrans.M22, matTrans.M23);
                        Vector3 zAxisDir = new Vector3(matTrans.M31, matTrans.M32, matTrans.M33);
                        if (modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.X)
                        {
                            normalDir -= Vector3.Dot(normalDir, xAxisDir) * xAxisDir;
                        }
                        if (modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.Y)
                        {
                            normalDir -= Vector3.Dot(normalDir, yAxisDir) * yAxisDir;
                        }
                        if (modelDesigner.mainForm.vertexModControl.moveOpenVertexCtrl.Z)
                        {
                            normalDir -= Vector3.Dot(normalDir, zAxisDir) * zAxisDir;
                        }
                    }
                    normalDir = My3DUtil.NormalizeVector3(normalDir);

                    // Writes the new position into the component's vertex geometry info at the
                    // vertex's index.
                    component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = vPos_Original + moveAmount * normalDir;
                }
            }
        }
    }
}
