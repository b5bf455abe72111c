/*
 * Builds editable text meshes for the model designer. The text from the UI parameter control is
 * laid out as GDI+ glyph outlines, flattened to closed line loops and turned into a polygon mesh
 * component, which can then be extruded into a solid. The central CreateObject overload sorts
 * loops into outlines, holes and islands through the nested PolyLines class and cuts each outer
 * outline into an oversized bounding quad with Util.DividPolygon. It then drops faces outside
 * outlines or inside holes, simplifies the triangulation and optionally extrudes. CreateComponent
 * drives the normal tool path, while CreateObjectFromPts runs the same pipeline on arbitrary
 * world-space curves, including a bridging mode that returns a vertex-to-point table.
 * PolyLines.tolerance is static and reset on every CreateObject call, and generalFlag,
 * generalFlag1 and selected on edges, polygons and vertices serve only as scratch marks within one
 * pass.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using LanlaNor;

using SlimDX;
using SlimDX.Direct3D9;


namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Tool operation for placing text objects. It reads all of its parameters from
    /// bodyModControl.textParamControl and writes facing and extrusion back to it, so that control
    /// must exist before the constructor runs.
    /// </summary>
    public class CreateTextOp : CreateBasicObjectOp
    {
        /// <summary>
        /// Snapshot taken by SavePrimitiveSettingsAsDefault and written by SavePrimitiveSettings;
        /// defaultSceneScale holds graphicWindow.volumeScale as it was when the snapshot was taken.
        /// </summary>
        float defaultSceneScale, defaultExtrusion;
        /// <summary>
        /// defaultScale is pushed back to the control by LoadDefaultPrimitiveSettings, while
        /// defaultDeviation is only saved and loaded, never applied.
        /// </summary>
        float defaultDeviation, defaultScale;

        /// <summary>
        /// Returning null gives the base class no held character to refresh for screen updates
        /// while this tool runs.
        /// </summary>
        public override CharacterHolder CharacterForScrUpdate
        {
            get { return null; }
        }

        /// <summary>
        /// Read live from the text control each time, so toggling the option in the UI takes effect
        /// on the next snap without resetting the tool.
        /// </summary>
        protected override bool UsingSnapPtNormal
        {
            get
            {
                return modelDesigner.mainForm.bodyModControl.textParamControl.UsingSnapNormal;
            }
        }

        /// <summary>
        /// False keeps the tool open after a character is created on middle-button release,
        /// consistent with closeToolOnCharacterCreated being set to false in the constructor.
        /// </summary>
        protected override bool CloseToolOnCharacterCreatedOnMMBUp
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Snapping stays enabled for text placement.
        /// </summary>
        public override bool SnappingDisabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Vertex-count threshold for both OptimizePolygons overloads: only polygons with more than
        /// 100 vertices reach Util.OptimizePolygons; 100 or fewer are left unchanged.
        /// </summary>
        int polyOptimizeNumVertsThreshold = 100;

        /// <summary>
        /// Em size in path units passed to GraphicsPath.AddString. It also sets the component
        /// bounding radius and simplify threshold in CreateTextObject and the fixed vertical span
        /// used for UVs in CreateComponent, so changing it moves all three together.
        /// </summary>
        int CharSize = 1000;

        /// <summary>
        /// Hands the text checkbox and parameter control to the base, then wires the control's
        /// events to this operation; each event subscription stays for the lifetime of the control.
        /// </summary>
        public CreateTextOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.bodyModControl.cbxText, modelDesigner.mainForm.bodyModControl.textParamControl)
        {
            // The parameter group box of the text control serves as the settings panel shown for
            // this tool.
            this.gbxSettings = this.modelDesigner.mainForm.bodyModControl.textParamControl.gbxParams;

            // The tool stays active after a text object is created, so several texts can be placed
            // in a row.
            closeToolOnCharacterCreated = false;

            objectName = "Text";
            // Text objects are never offered as organic type.
            canBeOrganicType = false;

            // The control's create event rebuilds through the parameterless CreateObject override,
            // so it goes through the selection-bounding-box logic as well.
            this.modelDesigner.mainForm.bodyModControl.textParamControl.create += new
                TextParamControl.Create(CreateObject);

            // Pressing the font button discards the saved character so the next build uses the
            // newly chosen font.
            this.modelDesigner.mainForm.bodyModControl.textParamControl.btnFont.Click += new EventHandler(DeleteSavedCharacter);

            this.modelDesigner.mainForm.bodyModControl.textParamControl.onFacingOptionChanged += new
                TextParamControl.OnFacingOptionChanged(OnFacingOptionChanged);

            // Runs last because it reads Extrusion, Deviation and scale from the control and
            // graphicWindow.volumeScale, which are reachable only after the base constructor has
            // finished.
            SavePrimitiveSettingsAsDefault();
        }

        public override ArrayList GetOperationCueStrs()
        {
            // Only the common cue strings from the base class are added; text has no cues of its
            // own.
            ArrayList opCueStrs = new ArrayList();
            SetCommonOperationCueStrs(opCueStrs);

            return opCueStrs;
        }

        /// <summary>
        /// Single-polygon variant used on own-points polygons while building; the vertex count is
        /// read from the component's per-polygon info array at polyIndexInArray, not from the
        /// polygon object.
        /// </summary>
        void OptimizePolygons(Polygon poly)
        {
            if (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX > polyOptimizeNumVertsThreshold)
            {
                Util.OptimizePolygons(poly);
            }
        }
        /// <summary>
        /// List variant: keeps only polygons above the threshold and forwards them to
        /// Util.OptimizePolygons with the given flags. When none qualify it returns an empty list
        /// and hasChanges stays false, so callers see no change.
        /// </summary>
        ArrayList OptimizePolygons(Component c,
            ArrayList polysToWorkOn,
            bool mustDivide,
            int subobjectExpandAmount,
            bool isFlatPolyIn, out bool hasChanges
            )
        {
            hasChanges = false;

            // only work on polygons that have more than the thereshold number of sides
            ArrayList polysToWorkOn_ = new ArrayList();
            foreach (Polygon poly in polysToWorkOn)
            {
                if (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX > polyOptimizeNumVertsThreshold)
                {
                    polysToWorkOn_.Add(poly);
                }
            }
            if (polysToWorkOn_.Count > 0)
            {
                return Util.OptimizePolygons(c, polysToWorkOn_,
                    mustDivide, subobjectExpandAmount, isFlatPolyIn, out hasChanges);
            }
            else
            {
                return new ArrayList();
            }

        }
        /// <summary>
        /// Builds a flat mesh from loops of world points by using their X and Z and ignoring Y. The
        /// loops are rescaled to a fixed working size, passed through CreateObject with conflict
        /// checking, then scaled back into the XZ plane under matWorld. With chIn the geometry is
        /// written into that character's first component; otherwise a new character is created.
        /// Trouble points found on the loops are appended to troublePts in world XZ. It returns
        /// null when the extent check fails or any exception is thrown.
        /// </summary>
        public CharacterHolder CreateObjectFromPts(CharacterHolder chIn,
            ArrayList arPtsIn, Matrix matWorld, ArrayList troublePts, bool isForBridgingOp,
            out Hashtable tb_Vertex_VertexPtIndexInfo)
        {
            tb_Vertex_VertexPtIndexInfo = null;
            try
            {
                // World Z is negated into PointF.Y; CreateObject negates Y again when it builds
                // PolyLines, so the loops keep their original orientation in the XZ plane.
                ArrayList arPtsPf = new ArrayList();
                foreach (ArrayList ar in arPtsIn)
                {
                    ArrayList ar0 = new ArrayList();
                    arPtsPf.Add(ar0);
                    foreach (Vector3 p in ar)
                    {
                        ar0.Add(new PointF(p.X, -p.Z));
                    }
                }

                // Bounding box of all points. With no points the minimums stay at MaxValue, width
                // and height come out negative, the scale check fails and the method returns null.
                float minX = float.MaxValue;
                float maxX = float.MinValue;
                float minZ = float.MaxValue;
                float maxZ = float.MinValue;

                foreach (ArrayList ar in arPtsPf)
                {
                    foreach (PointF p in ar)
                    {
                        if (minX > p.X)
                        {
                            minX = p.X;
                        }
                        if (maxX < p.X)
                        {
                            maxX = p.X;
                        }
                        if (minZ > p.Y)
                        {
                            minZ = p.Y;
                        }
                        if (maxZ < p.Y)
                        {
                            maxZ = p.Y;
                        }
                    }
                }

                float width = maxX - minX;
                float height = maxZ - minZ;

                #region process to try to ensure that the number make sense in scenes that are really big or small
                // The loops are rescaled so that their larger side spans 10000 units, which keeps
                // the simplify threshold and PolyLines.tolerance meaningful for very large or very
                // small scenes; the threshold is therefore computed from 10000 rather than from
                // the real size.
                float distToSnapForCurveDesign_ = 10000f;
                float simplifyThreshold = Curve.curveSimplifyThreholdK * distToSnapForCurveDesign_;
                float xScale = width / distToSnapForCurveDesign_;
                float zScale = height / distToSnapForCurveDesign_;

                // Both extents divided by 10000 must lie strictly between 1e-9 and 1e9. Loops of
                // zero width or zero height, such as points all on one line, fail this test and
                // end with a null result.
                if (xScale > 1e-9f && xScale < 1e+9f
                    && zScale > 1e-9f && zScale < 1e+9f)
                {
                    // Example: width 2 and height 1 give xScale 0.0002 and zScale 0.0001, so s is
                    // 0.0002. X offsets from minX are divided by 0.0002 and then span 0 to 10000.
                    float s = Math.Max(xScale, zScale);
                    foreach (ArrayList ar in arPtsPf)
                    {
                        for (int j = 0; j < ar.Count; j++)
                        {
                            PointF p = (PointF)ar[j];
                            float x = minX + (p.X - minX) / s;
                            float z = -minZ + (p.Y + minZ) / s;
                            ar[j] = new PointF(x, z);
                        }
                    }

                    // remove dulplicated points
                    for (int j = 0; j < arPtsPf.Count; j++)
                    {
                        // Duplicate points are removed per loop in the scaled space, where
                        // simplifyThreshold applies; each loop is rebuilt as PointF afterwards.
                        ArrayList ar = (ArrayList)arPtsPf[j];
                        ArrayList ar3_or = new ArrayList();
                        foreach (PointF p in ar)
                        {
                            ar3_or.Add(new Vector3(p.X, p.Y, 0));
                        }
                        ArrayList ar3 = ar3_or;
                        // Bridging keeps every input point so that the returned table can refer to
                        // the caller's original point indices.
                        if (!isForBridgingOp)
                        {
                            ar3 = Curve.RemoveDuplicatedCurvePoints(ar3_or,
                                false, true, false, simplifyThreshold);
                        }
                        ArrayList ar2 = new ArrayList();

                        foreach (Vector3 p in ar3)
                        {
                            ar2.Add(new PointF(p.X, p.Y));
                        }
                        arPtsPf[j] = ar2;
                    }

                    #endregion
                    #region create mesh data

                    ArrayList ar1 = new ArrayList();

                    // One default material from the library is used both for the polygons built by
                    // CreateObject and as the new character's material list.
                    LanlaNor.SkinMaterial sm =
                        GetDefaultMaterial(
                        modelDesigner.materialLibraryControl.skinMaterials);

                    ar1.Add(sm);

                    // Records the world matrix, scale and minimums in static fields on Util, so
                    // they hold the values of the most recent call.
                    Util.refMatTest = new ReferenceMatrix(matWorld);
                    Util.scaleTest = s;
                    Util.minXTest = minX;
                    Util.minYTest = minZ;

                    #endregion

                    #region create component

                    Component c;
                    // With chIn the geometry goes into its first component, which must exist;
                    // otherwise a fresh component is built.
                    if (chIn != null)
                    {
                        c = (Component)chIn.components[0];
                    }
                    else
                    {
                        c = new Component();
                    }
                    // Bounding radius matches the scaled working coordinates while the mesh is
                    // built; it is replaced by the real extent once the scaling is undone.
                    c.boundingRadius = distToSnapForCurveDesign_;

                    int vertExpandAmout, edgeExpandAmout, polyExpandAmout;

                    #endregion

                    ArrayList textPts = new ArrayList();
                    ArrayList nonOwnPtsPolys = new ArrayList();

                    // Conflict checking is on and collects into textPts, extrusion is zero, and
                    // optimizePolys is off; own-points polygons created by CreateObject are
                    // returned in nonOwnPtsPolys.
                    CreateObject(c, sm, arPtsPf, simplifyThreshold,
                        0, true, textPts, false, nonOwnPtsPolys,
                        isForBridgingOp,
                        out vertExpandAmout, out edgeExpandAmout, out polyExpandAmout,
                        out tb_Vertex_VertexPtIndexInfo);


                    #region handler trouble points

                    // Trouble points come back in scaled X/Y and are mapped to world X/Z with the
                    // inverse of the scale, with Y set to 0.
                    foreach (Vector3 p in textPts)
                    {
                        troublePts.Add(new Vector3(minX + s * (p.X - minX), 0, minZ + s * (p.Y - minZ)));
                    }

                    #endregion

                    // undo the scaling
                    for (int j = 0; j < c.ar_Vertexs.Length; j++)
                    {
                        // Undoes the scaling around minX and minZ and moves the result from XY to
                        // XZ with Y 0, so the mesh lies flat under matWorld. Example: s 0.0002,
                        // minX 3 and scaled X 10003 give 3 + 0.0002 × 10000 = 5.
                        Vector3 p = c.ar_VertexGeometryInfos[j].vPos_XXX;
                        p.X = minX + s * (p.X - minX);
                        p.Y = minZ + s * (p.Y - minZ);

                        c.ar_VertexGeometryInfos[j].vPos_XXX.X = p.X;
                        c.ar_VertexGeometryInfos[j].vPos_XXX.Y = 0;
                        c.ar_VertexGeometryInfos[j].vPos_XXX.Z = p.Y;
                    }

                    #region create the returned character

                    CharacterHolder ch;
                    if (chIn != null)
                    {
                        ch = chIn;
                    }
                    else
                    {
                        // A new character named "Object" is created around the component with the
                        // single default material.
                        ch = CharacterHolder.CreateCharacter(modelDesigner, "Object", c, null, ar1);
                    }
                    // Base matrix and frame matrices are set before AlignGeometryCenter, so the
                    // pivot alignment sees the object at matWorld.
                    ch.character.baseMatrix = matWorld;
                    ch.character.UpdateFrameMatrices();

                    modelDesigner.characterPivotOp.AlignGeometryCenter(ch, true, false, false);

                    // Bounding radius becomes the real extent, and the expand amounts reported by
                    // CreateObject reserve memory for the optimizations that follow.
                    c.boundingRadius = Math.Max(width, height);
                    c.AllocateNewGeometryInMemory(vertExpandAmout, edgeExpandAmout, polyExpandAmout);

                    ArrayList triangles = new ArrayList();

                    // Own-points polygons only get triangle-face optimization. Other polygons with
                    // more than four vertices are queued for OptimizePolygons, which still skips
                    // those with 100 or fewer vertices; quads get triangle-face optimization and
                    // triangles are left as they are.
                    foreach (Polygon poly in c.ar_Polys)
                    {
                        if (poly != null)
                        {
                            if (nonOwnPtsPolys.Contains(poly))
                            {
                                Util.OptimizePolyTriangleFace(poly);
                            }
                            else
                            {
                                if (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX > 4)
                                {
                                    triangles.Add(poly);
                                }
                                else if (poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX > 3)
                                {
                                    Util.OptimizePolyTriangleFace(poly);
                                }
                            }
                        }
                    }

                    ArrayList polysToWorkOn = new ArrayList();

                    // enumerate all the polygons for performance concern
                    // otherwise, each time a polygon is optimizied, 
                    // polygon array will be enumerated to find some polygon to work on

                    foreach (Polygon poly in triangles)
                    {
                        // Each queued polygon is sent alone with mustDivide set and the polygon
                        // expand amount; hasChanges is not used.
                        polysToWorkOn.Clear();
                        polysToWorkOn.Add(poly);
                        bool hasChanges;
                        OptimizePolygons(c, polysToWorkOn, true, polyExpandAmout, true, out hasChanges);
                    }


                    // In bridging mode no edges are removed, so the vertices listed in the
                    // returned table stay in the mesh, and the character is not registered with
                    // the designer here.
                    if (isForBridgingOp)
                    {
                        // not optimize in the bridging op
                        c.TidyUpSubobjectArrays();
                    }
                    else
                    {
                        // Fan and triangle-pair simplification runs before TidyUpSubobjectArrays,
                        // which then compacts the arrays.
                        CreateTextOp.RemoveEdgesForSimplifying(c,
                            false, null);

                        c.TidyUpSubobjectArrays();

                        // Only a non-empty result is meshed, profiled, marked modified and
                        // registered as an "Add object" change; the scene explorer selection is
                        // then cleared and a default matcap assigned.
                        if (ch != null && c.ar_Polys.Length > 0)
                        {
                            c.UpdateMesh();
                            ch.ComputeProfileData();
                            ch.CharacterObject.UpdateAllFrameHashtable();
                            ch.modified = true;

                            ArrayList createdChs = new ArrayList();
                            createdChs.Add(ch);

                            // add the created object into the designer properly
                            modelDesigner.OnInfoAddRemoveCharacterHolder("Add object",
                                createdChs, new ArrayList(), new ArrayList(),
                                new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList(),
                                new ArrayList(), false, true, false, null);
                            modelDesigner.sceneExplorerControl.UnselectAllHierarchyGroups();
                            modelDesigner.mainForm.matCapControl.AssignDefaultMatcap(ch);
                        }
                    }

                    // Also returned in bridging mode, where the caller takes over the unregistered
                    // character.
                    return ch;

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any exception yields a null result and a null table; the message box appears
                // only in debug mode.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
                tb_Vertex_VertexPtIndexInfo = null;
            }
            // Also reached when the extent check fails, so the caller receives null without an
            // exception.
            return null;
        }

        protected override void OnCharacterCreated()
        {
            // Forwards the creation notice to the text control, which updates its own state.
            modelDesigner.mainForm.bodyModControl.textParamControl.OnCharacterCreated();
        }

        protected override void OnToolBegin()
        {
            // Lets the text control prepare when the tool starts.
            modelDesigner.mainForm.bodyModControl.textParamControl.OnToolBegin();
        }

        /// <summary>
        /// This property and the three below proxy checkboxes on the text control, so reading or
        /// writing them changes the UI state directly.
        /// </summary>
        bool createInOrigin
        {
            get { return modelDesigner.mainForm.bodyModControl.textParamControl.createInOrigin; }
            set { modelDesigner.mainForm.bodyModControl.textParamControl.createInOrigin = value; }
        }
        bool createInSelectedObjectsWorldBoundingBox
        {
            get { return modelDesigner.mainForm.bodyModControl.textParamControl.createInSelectedObjectsWorldBoundingBox; }
            set { modelDesigner.mainForm.bodyModControl.textParamControl.createInSelectedObjectsWorldBoundingBox = value; }
        }

        bool createInSelectedObjectsBoundingBox
        {
            get { return modelDesigner.mainForm.bodyModControl.textParamControl.createInSelectedObjectsBoundingBox; }
            set { modelDesigner.mainForm.bodyModControl.textParamControl.createInSelectedObjectsBoundingBox = value; }
        }

        bool createInSelectedSubobjctsBoundingBox
        {
            get { return modelDesigner.mainForm.bodyModControl.textParamControl.createInSelectedSubobjctsBoundingBox; }
            set { modelDesigner.mainForm.bodyModControl.textParamControl.createInSelectedSubobjctsBoundingBox = value; }
        }

        /// <summary>
        /// When this operation is active, nothing is created yet and one of the bounding-box
        /// options is on, the selection space supplies the placement. The object is then built and
        /// moved to the selection's reference matrix. In every other case the base class places it
        /// at the picked point.
        /// </summary>
        public override void CreateObject()
        {
            ReferenceMatrix refMat = null;
            float selectionWorldMinX = 0, selectionWorldMinY = 0, selectionWorldMinZ = 0;
            // Selection info is only gathered while this tool is current and has not created its
            // character yet.
            if (modelDesigner.currentOperation == this && createdCharacter == null)
            {
                if (createInSelectedObjectsBoundingBox
                    || createInSelectedSubobjctsBoundingBox
                    || createInSelectedObjectsWorldBoundingBox
                    )
                {
                    GetSelectionSpaceInfo(modelDesigner,
                        createInSelectedObjectsWorldBoundingBox,
                        createInSelectedObjectsBoundingBox,
                        createInSelectedSubobjctsBoundingBox,
                        out selectionWorldMinX,
                        out selectionWorldMinY,
                        out selectionWorldMinZ,
                        out refMat);
                }
            }
            if (refMat != null)
            {
                // When the selection's lowest world Y is positive, that value replaces the
                // extrusion, so the text is extruded to that height; zero or negative values leave
                // the extrusion unchanged.
                if (selectionWorldMinY > 0)
                {
                    modelDesigner.mainForm.bodyModControl.textParamControl.Extrusion = selectionWorldMinY;
                }

                // Builds the object, then overwrites its base matrix with the selection's
                // reference matrix.
                CreateTheObject(true);

                if (createdCharacter != null)
                {
                    createdCharacter.CharacterObject.BaseMatrix =
                        refMat.matrix;
                    // The reference matrix is recorded as the creation matrix before SetFacing
                    // applies the current facing axis on top of it.
                    objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;

                    SetFacing(createdCharacter);
                }
            }
            else
            {
                base.CreateObject();
            }
        }
        /// <summary>
        /// Builds a text mesh through SlimDX Mesh.CreateText with the control's Deviation and a
        /// fixed extrusion of 0.3. Trimmed empty text returns null, and any exception from
        /// CreateText is swallowed and also returns null.
        /// </summary>
        Mesh CreateMesh()
        {
            float deviation = modelDesigner.mainForm.bodyModControl.textParamControl.Deviation;

            System.Drawing.Font font = modelDesigner.mainForm.bodyModControl.textParamControl.textFont;
            string textString = modelDesigner.mainForm.bodyModControl.textParamControl.txtText.Text.Trim();

            if (textString != string.Empty)
            {
                Mesh m = null;
                try
                {
                    m = Mesh.CreateText(graphicWindow.device, font, textString, deviation, 0.3f);
                }
                catch
                {
                }
                return m;
            }
            return null;
        }

        /// <summary>
        /// Lays the trimmed text out as a flattened GDI+ path at CharSize em and splits it into
        /// closed loops. CreateObject then turns the loops into a mesh with extrusion, triangle
        /// optimization and simplification, and the face layout is optimized last. Empty text or a
        /// path with no points leaves the component untouched.
        /// </summary>
        void CreateTextObject(Component component, SkinMaterial sm)
        {
            // Flattening tolerance scales with Deviation: the default 0.025 gives 2.5 units on a
            // 1000-unit em, so a smaller Deviation yields more and shorter segments.
            float charFlatting = 100f * modelDesigner.mainForm.bodyModControl.textParamControl.Deviation;

            System.Drawing.Font refFont = modelDesigner.mainForm.bodyModControl.textParamControl.textFont;
            string textString = modelDesigner.mainForm.bodyModControl.textParamControl.txtText.Text.Trim();

            // AddString takes family, style and size separately, so bold, italic, underline and
            // strikeout are copied from the font into a style; the font's own size is ignored
            // because CharSize sets the em size.
            System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
            if (refFont.Bold)
            {
                style |= System.Drawing.FontStyle.Bold;
            }
            if (refFont.Italic)
            {
                style |= System.Drawing.FontStyle.Italic;
            }
            if (refFont.Underline)
            {
                style |= System.Drawing.FontStyle.Underline;
            }
            if (refFont.Strikeout)
            {
                style |= System.Drawing.FontStyle.Strikeout;
            }
            System.Drawing.Drawing2D.GraphicsPath characterPath = new System.Drawing.Drawing2D.GraphicsPath();
            characterPath.AddString(textString, refFont.FontFamily, (int)style, CharSize,
                new Point(0, 0), System.Drawing.StringFormat.GenericDefault);
            // Flatten with an identity matrix replaces curves with line segments in place, so
            // every point can be treated as a polygon corner.
            characterPath.Flatten(new System.Drawing.Drawing2D.Matrix(), charFlatting);

            byte[] pathTypes = characterPath.PathTypes;
            PointF[] points = characterPath.PathPoints;
            // Empty text gives a path with no points, and the method returns before anything is
            // added.
            if (points.Length == 0)
            {
                return;
            }

            // The loop split below needs a type for every point, so nothing is built when the two
            // array lengths differ.
            if (points.Length == pathTypes.Length)
            {
                #region convert from path units to a list of cohesive curves

                // Splits the flattened path into loops: a loop ends at the last point or at any
                // point whose type byte equals one of the two values tested. Loops of two or fewer
                // points are dropped because they cannot enclose an area.
                ArrayList arPts = new ArrayList();
                ArrayList a1 = new ArrayList();
                for (int i = 0; i < points.Length; i++)
                {
                    a1.Add(points[i]);
                    if ((i == points.Length - 1) || pathTypes[i] == 129 || pathTypes[i] == 161)
                    {
                        if (a1.Count > 2)
                        {
                            arPts.Add(a1);
                        }
                        a1 = new ArrayList();
                    }
                }

                characterPath.Dispose();

                #endregion

                // Bounding radius and simplify threshold are both tied to CharSize, in the same
                // way CreateObjectFromPts ties them to its 10000-unit working size.
                component.boundingRadius = CharSize;
                float extrusion = modelDesigner.mainForm.bodyModControl.textParamControl.Extrusion;

                ArrayList arFacingPolys = new ArrayList();
                int vertExpandAmount, edgeExpandAmount, polyExpandAmout;

                Hashtable tb_Vertex_PolyPtIndex;
                // Conflict checking is off (so troublePts may be null), polygon optimization is on
                // and bridging is off; the expand amounts and vertex table are not used
                // afterwards.
                CreateObject(component, sm, arPts, Curve.curveSimplifyThreholdK * CharSize, extrusion, false, null, true, arFacingPolys, false,
                    out vertExpandAmount, out edgeExpandAmount, out polyExpandAmout,
                    out tb_Vertex_PolyPtIndex);

                component.OptimizePolygonFaceLayout(false, null);
            }
        }

        /// <summary>
        /// Promotes grandchildren of the current loops to top level: each found loop is added to
        /// topPolyLines with its parent cleared, and its own parent's children are cleared. Rounds
        /// repeat on the newly promoted loops until none are found. Example: outline A, hole B,
        /// island C in B and hole D in C. Round one promotes C and clears B.children; round two
        /// finds no grandchildren under C, so C becomes a new outline with hole D.
        /// </summary>
        void RetrieveTopPolyLines(ArrayList topPolyLines)
        {
            ArrayList children = new ArrayList();
            foreach (object o in topPolyLines)
            {
                children.Add(o);
            }

            while (true)
            {
                ArrayList newChildren = new ArrayList();
                foreach (PolyLines pl in children)
                {
                    foreach (PolyLines pl1 in pl.children)
                    {
                        foreach (PolyLines pl2 in pl1.children)
                        {
                            newChildren.Add(pl2);
                            topPolyLines.Add(pl2);
                            pl2.parent = null;
                        }
                        pl1.children.Clear();
                    }
                }
                if (newChildren.Count == 0)
                {
                    break;
                }
                children = newChildren;
            }
        }

        /// <summary>
        /// Thins triangulations by removing interior edges. First, around each vertex with more
        /// than three edges and a single open fan, runs of edges whose neighbouring polygons
        /// qualify are removed. Second, shared edges of triangle pairs whose two end vertices each
        /// have exactly four edges are removed. With checkIfIsOpenVertex the work is restricted to
        /// vertsIn and to polygons made only of open vertices; vertsIn may be null only when that
        /// flag is false. Selection on edges is cleared at the end.
        /// </summary>
        public static void RemoveEdgesForSimplifying(Component component,
            bool checkIfIsOpenVertex, ArrayList vertsIn)
        {
            // generalFlag marks edges of polygons already chosen for merging in this pass, so it
            // starts cleared.
            foreach (Edge e in component.ar_Edges)
            {
                if (e != null)
                {
                    e.generalFlag = false;
                }
            }

            ArrayList edgesToRemove = new ArrayList();
            ArrayList startVertex_of_edgesToRemove = new ArrayList();

            foreach (Vertex v in component.ar_Vertexs)
            {
                if (v != null)
                {
                    // When filtering, vertices outside vertsIn are skipped through the empty
                    // branch.
                    if (checkIfIsOpenVertex && !vertsIn.Contains(v))
                    {
                    }
                    else
                    {
                        // Only vertices with more than three edges are treated as fan centres.
                        if (component.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges > 3)
                        {
                            ArrayList edgeLists;
                            ArrayList polyLists;
                            // only need to process one pair of edges and polys (front and end)
                            Util.OrderVertexEgesAndPolys(v, out edgeLists, out polyLists);

                            if (edgeLists.Count == 1 && polyLists.Count == 1)// only concern closed polys
                            {
                                ArrayList edges = (ArrayList)edgeLists[0];
                                ArrayList polys = (ArrayList)polyLists[0];

                                // A fan with exactly one more edge than polygons is open at both
                                // ends. Each inner edge j lies between polygons j-1 and j, so with
                                // edges e0..e4 and polygons p0..p3, e1 splits p0/p1, e2 splits
                                // p1/p2 and e3 splits p2/p3, while the end edges e0 and e4 are
                                // never removed.
                                if (edges.Count - polys.Count == 1)
                                {
                                    ArrayList polysToRemove = new ArrayList();
                                    ArrayList edgesToRemove0 = new ArrayList();
                                    for (int j = 1; j < edges.Count - 1; j++)
                                    {
                                        Edge e = (Edge)edges[j];
                                        Polygon pA = (Polygon)polys[j - 1];
                                        Polygon pB = (Polygon)polys[j];

                                        bool isAdgeToRemove = false;

                                        if (!e.generalFlag)
                                        {
                                            // Without filtering this stays true, so only the
                                            // triangle and first-vertex test below decides.
                                            bool polyIsAllOpenVerts = true;

                                            if (checkIfIsOpenVertex)
                                            {
                                                BasePolygon polyA = BaseEdge.GetPolyA(e);
                                                BasePolygon polyB = BaseEdge.GetPolyB(e);
                                                BasePolygon[] ap = new BasePolygon[2] { polyA, polyB, };

                                                for (int k = 0; k < 2; k++)
                                                {
                                                    BasePolygon p = ap[k];
                                                    if (p != null)
                                                    {
                                                        foreach (Vertex u in BasePolygon.GetVertexArray(p))
                                                        {
                                                            if (!Vertex.IsOpenVertex(u))
                                                            {
                                                                polyIsAllOpenVerts = false;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    if (!polyIsAllOpenVerts)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }

                                            if (polyIsAllOpenVerts)
                                            {
                                                BaseVertex[] vs = BasePolygon.GetVertexArray(pA);
                                                BaseVertex[] vs1 = BasePolygon.GetVertexArray(pB);
                                                // Both polygons beside the edge must be triangles or
                                                // have v as their first vertex for the edge to be
                                                // removable.
                                                if (vs.Length == 3 || vs[0] == v)
                                                {
                                                    if (vs1.Length == 3 || vs1[0] == v)
                                                    {
                                                        isAdgeToRemove = true;
                                                    }
                                                }
                                            }
                                        }

                                        if (isAdgeToRemove)
                                        {
                                            edgesToRemove0.Add(e);
                                            if (!polysToRemove.Contains(pA))
                                            {
                                                polysToRemove.Add(pA);
                                            }
                                            if (!polysToRemove.Contains(pB))
                                            {
                                                polysToRemove.Add(pB);
                                            }
                                        }
                                        else
                                        {
                                            // save current data
                                            if (edgesToRemove0.Count > 0)
                                            {
                                                // A non-removable edge closes the current run; each
                                                // run is stored with v as its fan centre, so
                                                // consecutive removable edges are merged together in
                                                // one call.
                                                edgesToRemove.Add(edgesToRemove0);
                                                startVertex_of_edgesToRemove.Add(v);

                                                edgesToRemove0 = new ArrayList();
                                            }
                                        }
                                    }

                                    // save current data
                                    if (edgesToRemove0.Count > 0)
                                    {
                                        // Stores the run that reaches the last inner edge.
                                        edgesToRemove.Add(edgesToRemove0);
                                        startVertex_of_edgesToRemove.Add(v);
                                    }

                                    // mark the edges of the polygons to remove
                                    foreach (Polygon p in polysToRemove)
                                    {
                                        // Flagging every edge of the chosen polygons stops later
                                        // vertices in this pass from selecting the same polygons
                                        // again.
                                        foreach (Edge e2 in BasePolygon.GetEdgeArray(p))
                                        {
                                            e2.generalFlag = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The polygon array is grown by the total number of edges to remove before any
            // removal, then Util.RemoveClosedEdges runs once per run with that run's fan centre.
            if (edgesToRemove.Count > 0)
            {
                // expand array
                int expandAmount = 0;
                foreach (ArrayList ar0 in edgesToRemove)
                {
                    expandAmount += ar0.Count;
                }
                component.ExpandPolyArray(expandAmount);

                for (int j = 0; j < edgesToRemove.Count; j++)
                {
                    ArrayList ar = (ArrayList)edgesToRemove[j];
                    Vertex v = (Vertex)startVertex_of_edgesToRemove[j];
                    Util.RemoveClosedEdges(component, ar, false, v);
                }
            }

            {
                // Second pass: shared edges of isolated triangle pairs, with the edge flags
                // cleared first so they can be reused.
                ArrayList edges = new ArrayList();

                foreach (Edge e in component.ar_Edges)
                {
                    if (e != null)
                    {
                        e.generalFlag = false;
                    }
                }

                foreach (Edge e in component.ar_Edges)
                {
                    if (e != null && !e.generalFlag)
                    {
                        bool isAdgeToRemove = true;

                        // With filtering, an edge needs at least one end in vertsIn, and every
                        // vertex of both adjacent polygons must be open.
                        if (checkIfIsOpenVertex)
                        {
                            BaseVertex va = BaseEdge.GetVertA(e);
                            BaseVertex vb = BaseEdge.GetVertB(e);
                            if (!vertsIn.Contains(va) && !vertsIn.Contains(vb))
                            {
                                isAdgeToRemove = false;
                            }
                            else
                            {
                                BasePolygon polyA = BaseEdge.GetPolyA(e);
                                BasePolygon polyB = BaseEdge.GetPolyB(e);
                                BasePolygon[] ap = new BasePolygon[2] { polyA, polyB, };

                                for (int k = 0; k < 2; k++)
                                {
                                    BasePolygon p = ap[k];
                                    if (p != null)
                                    {
                                        foreach (Vertex u in BasePolygon.GetVertexArray(p))
                                        {
                                            if (!Vertex.IsOpenVertex(u))
                                            {
                                                isAdgeToRemove = false;
                                                break;
                                            }
                                        }
                                    }
                                    if (!isAdgeToRemove)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        if (isAdgeToRemove)
                        {
                            BasePolygon pA = BaseEdge.GetPolyA(e);
                            BasePolygon pB = BaseEdge.GetPolyB(e);

                            if (pA != null && pB != null)
                            {
                                BaseVertex[] vs0 = BasePolygon.GetVertexArray(pA);
                                BaseVertex[] vs1 = BasePolygon.GetVertexArray(pB);
                                // Both sides must be triangles and both ends must have exactly
                                // four edges. Example: two triangles sharing edge ab, with a and b
                                // each having four edges, merge into one quad once ab is removed.
                                if (vs0.Length == 3 && vs1.Length == 3)
                                {
                                    BaseVertex va = BaseEdge.GetVertA(e);
                                    BaseVertex vb = BaseEdge.GetVertB(e);
                                    if (component.ar_VertexEdgeInfos[va.vertexIndexInArray].numEdges == 4
                                        && component.ar_VertexEdgeInfos[vb.vertexIndexInArray].numEdges == 4)
                                    {
                                        edges.Add(e);

                                        // Flagging all edges of both triangles keeps a
                                        // neighbouring pair from claiming one of these triangles.
                                        BaseEdge[] es = BasePolygon.GetEdgeArray(pA);
                                        BaseEdge[] es1 = BasePolygon.GetEdgeArray(pB);
                                        foreach (Edge e2 in es)
                                        {
                                            e2.generalFlag = true;
                                        }
                                        foreach (Edge e2 in es1)
                                        {
                                            e2.generalFlag = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (edges.Count > 0)
                {
                    // Room for one polygon per edge is reserved, and each edge is removed on its
                    // own with its A vertex as the reference vertex.
                    component.ExpandPolyArray(edges.Count);
                    ArrayList ar = new ArrayList();
                    foreach (Edge e in edges)
                    {
                        ar.Clear();
                        ar.Add(e);
                        Vertex v = (Vertex)BaseEdge.GetVertA(e);
                        Util.RemoveClosedEdges(component, ar, false, v);
                    }
                }

                foreach (Polygon poly in component.ar_Polys)
                {
                    if (poly != null)
                    {
                        // Triangle-face optimization runs on every remaining polygon.
                        Util.OptimizePolyTriangleFace(poly);
                    }
                }

                foreach (Edge e in component.ar_Edges)
                {
                    if (e != null)
                    {
                        // Clears edge selection so no edge is left selected once simplification
                        // ends.
                        e.selected = false;
                    }
                }
            }
        }
        /// <summary>
        /// Removes chosen interior edges from a mesh. Edges whose ends match in X and Y within
        /// 1e-7, differing only in Z, get generalFlag; edges sharing a polygon with one of those
        /// get generalFlag1. The remaining "plain" edges are candidates: per vertex one plain edge
        /// may be protected by setting generalFlag, and all plain edges still unflagged at the end
        /// are selected and removed together.
        /// </summary>
        void RemoveEdgesForSimplifying2(Component component)
        {
            float distThreshold = 1e-7f;

            ArrayList edgesToRemove = new ArrayList();

            foreach (Edge e in component.ar_Edges)
            {
                if (e != null)
                {
                    e.generalFlag = false;
                }
            }
            foreach (Edge e in component.ar_Edges)
            {
                if (e != null)
                {
                    BaseVertex v0 = BaseEdge.GetVertA(e);
                    BaseVertex v1 = BaseEdge.GetVertB(e);
                    Vector3 pos0 =
                         v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX;
                    Vector3 pos1 =
                         v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;

                    // Only X and Y are compared, so an edge running purely along Z is flagged.
                    if (Math.Abs(pos0.X - pos1.X) < distThreshold && Math.Abs(pos0.Y - pos1.Y) < distThreshold)
                    {
                        e.generalFlag = true;
                    }
                }
            }

            // generalFlag1 marks unflagged edges that share a polygon with a flagged edge.
            foreach (Edge e in component.ar_Edges)
            {
                if (e != null)
                {
                    if (!e.generalFlag)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            Polygon poly;
                            if (i == 0)
                            {
                                poly = (Polygon)BaseEdge.GetPolyA(e);
                            }
                            else
                            {
                                poly = (Polygon)BaseEdge.GetPolyB(e);
                            }
                            if (poly != null)
                            {
                                BaseEdge[] edges = BasePolygon.GetEdgeArray(poly);
                                foreach (BaseEdge e1 in edges)
                                {
                                    if (((Edge)e1).generalFlag)
                                    {
                                        e.generalFlag1 = true;
                                        break;
                                    }
                                }
                            }
                            if (e.generalFlag1)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Vertex generalFlag starts true and is cleared when some plain edge at the vertex
            // fails the "between" test below.
            foreach (Vertex v in component.ar_Vertexs)
            {
                if (v != null)
                {
                    v.generalFlag = true;
                }
            }

            foreach (Vertex v in component.ar_Vertexs)
            {
                if (v != null)
                {
                    Edge e0 = null;
                    Edge e1 = null;
                    BaseEdge[] edges = BaseVertex.GetEdgeArray(v);
                    foreach (Edge e in edges)
                    {
                        if (!e.generalFlag)
                        {
                            if (e.generalFlag1)
                            {
                                if (e0 == null)
                                {
                                    e0 = e;
                                }
                                else if (e1 == null)
                                {
                                    e1 = e;
                                    break;
                                }
                            }
                        }
                    }

                    // Both generalFlag1 edge directions are taken pointing away from v, and vm is
                    // their bisector. A plain edge passes when it points toward vm and lies
                    // between the two, shown by the cross products having opposite signs. Example:
                    // v0 (1,0,0), v1 (0,1,0) and v2 (0.7,0.7,0): dot(v2, vm) is positive,
                    // cross(v2, v0).z is -0.7 and cross(v2, v1).z is 0.7, so the edge passes.
                    if (e0 != null && e1 != null)
                    {
                        BaseVertex va0 = BaseEdge.GetVertA(e0);
                        BaseVertex vb0 = BaseEdge.GetVertB(e0);
                        Vector3 v0 = vb0.component.ar_VertexGeometryInfos[vb0.vertexIndexInArray].vPos_XXX
                         - va0.component.ar_VertexGeometryInfos[va0.vertexIndexInArray].vPos_XXX;
                        if (BaseEdge.GetVertA(e0) != v)
                        {
                            v0 = -v0;
                        }

                        BaseVertex va1 = BaseEdge.GetVertA(e1);
                        BaseVertex vb1 = BaseEdge.GetVertB(e1);
                        Vector3 v1 = vb1.component.ar_VertexGeometryInfos[vb1.vertexIndexInArray].vPos_XXX
                            - va1.component.ar_VertexGeometryInfos[va1.vertexIndexInArray].vPos_XXX;

                        if (BaseEdge.GetVertA(e1) != v)
                        {
                            v1 = -v1;
                        }

                        v0.Normalize();
                        v1.Normalize();

                        Vector3 vm = v0 + v1;

                        foreach (Edge e in edges)
                        {
                            if (!e.generalFlag && !e.generalFlag1)
                            {
                                BaseVertex va = BaseEdge.GetVertA(e);
                                BaseVertex vb = BaseEdge.GetVertB(e);
                                Vector3 v2 = vb.component.ar_VertexGeometryInfos[vb.vertexIndexInArray].vPos_XXX
                                    - va.component.ar_VertexGeometryInfos[va.vertexIndexInArray].vPos_XXX;

                                if (BaseEdge.GetVertA(e) != v)
                                {
                                    v2 = -v2;
                                }

                                v2.Normalize();

                                bool pass = false;
                                if (Vector3.Dot(v2, vm) > 0)
                                {
                                    Vector3 normalA = Vector3.Cross(v2, v0);
                                    Vector3 normalB = Vector3.Cross(v2, v1);
                                    if (Vector3.Dot(normalA, normalB) < 0)
                                    {
                                        pass = true;
                                    }
                                }
                                if (!pass)
                                {
                                    v.generalFlag = false;
                                    break;
                                }
                            }
                        }
                    }

                }
            }


            // Chooses edges to protect per vertex from its plain edges (neither flag set).
            foreach (Vertex v in component.ar_Vertexs)
            {
                if (v != null)
                {
                    ArrayList edges = new ArrayList();
                    foreach (Edge e in BaseVertex.GetEdgeArray(v))
                    {
                        if (!e.generalFlag && !e.generalFlag1)
                        {
                            edges.Add(e);
                        }
                    }

                    Edge edgeToRemove = null;
                    if (edges.Count > 0)
                    {
                        // A single plain edge is protected unless both of its ends touch a
                        // generalFlag1 edge of an adjacent polygon; only in that case does it stay
                        // removable.
                        if (edges.Count == 1)
                        {
                            Edge e = (Edge)edges[0];
                            bool id1A = false;
                            bool id1B = false;
                            for (int i = 0; i < 2; i++)
                            {
                                Polygon p;
                                if (i == 0)
                                {
                                    p = (Polygon)BaseEdge.GetPolyA(e);
                                }
                                else
                                {
                                    p = (Polygon)BaseEdge.GetPolyB(e);
                                }
                                if (p != null)
                                {
                                    BaseEdge[] edges1 = BasePolygon.GetEdgeArray(p);
                                    foreach (Edge e1 in edges1)
                                    {
                                        if (e1.generalFlag1)
                                        {
                                            if (BaseEdge.GetVertA(e1) == BaseEdge.GetVertA(e) || BaseEdge.GetVertB(e1) == BaseEdge.GetVertA(e))
                                            {
                                                id1A = true;
                                            }
                                            if (BaseEdge.GetVertA(e1) == BaseEdge.GetVertB(e) || BaseEdge.GetVertB(e1) == BaseEdge.GetVertB(e))
                                            {
                                                id1B = true;
                                            }
                                        }
                                        if (id1A && id1B)
                                        {
                                            break;
                                        }
                                    }

                                }

                                if (id1A && id1B)
                                {
                                    break;
                                }
                            }

                            if (!(id1A && id1B))
                            {
                                e.generalFlag = true;
                            }
                        }
                        else
                        {
                            // With several plain edges the shortest one gets generalFlag, which
                            // excludes it from removal despite the variable name.
                            float shortestDist = float.MaxValue;

                            foreach (Edge e in edges)
                            {
                                BaseVertex va = BaseEdge.GetVertA(e);
                                BaseVertex vb = BaseEdge.GetVertB(e);
                                Vector3 pos = va.component.ar_VertexGeometryInfos[va.vertexIndexInArray].vPos_XXX
                                    - vb.component.ar_VertexGeometryInfos[vb.vertexIndexInArray].vPos_XXX;
                                float dist = pos.Length();
                                if (dist < shortestDist)
                                {
                                    edgeToRemove = e;
                                    shortestDist = dist;
                                }
                            }
                        }
                    }
                    if (edgeToRemove != null)
                    {
                        edgeToRemove.generalFlag = true;
                    }
                }
            }

            // Whatever is still plain is selected and removed in one call, after the polygon array
            // has been grown by that count.
            foreach (Edge e in component.ar_Edges)
            {
                if (e != null && !e.generalFlag && !e.generalFlag1)
                {
                    e.selected = true;
                    edgesToRemove.Add(e);
                }
            }

            if (edgesToRemove.Count > 0)
            {
                component.ExpandPolyArray(edgesToRemove.Count);
                Util.RemoveClosedEdges(component, edgesToRemove, true);
            }
        }

        /// <summary>
        /// Turns point loops into a flat mesh in the XY plane at Z 0 and optionally extrudes it
        /// along negative Z. Loops become PolyLines, are nested by containment, and each top-level
        /// loop becomes either its own polygon or a bounding quad. The quad is cut along the loop
        /// and its nested loops; faces outside the outline or inside holes are removed. When
        /// optimizePolys is set the result is simplified, and the bridging flag keeps points and
        /// builds a vertex table.
        /// </summary>
        void CreateObject(Component component, SkinMaterial sm,
            ArrayList arPts, float simplifyThreshold, float extrusion, bool checkConflict, ArrayList troublePts,
            bool optimizePolys, ArrayList ownPtsPolys, bool isForBridgingOp,
            out int vertExpandAmount, out int edgeExpandAmount, out int polyExpandAmout, out Hashtable tb_Vertex_PolyPtIndex)
        {
            tb_Vertex_PolyPtIndex = null;

            // The shared static tolerance is set from the threshold, e.g. a threshold of K × 1000
            // gives a tolerance of K. Every PolyLines built afterwards, and the conflict tests,
            // use this value.
            PolyLines.tolerance = 0.001f * simplifyThreshold;

            // Expand amounts start at 1, so callers get a non-zero reserve even when no loop is
            // valid.
            vertExpandAmount = 1;
            edgeExpandAmount = 1;
            polyExpandAmout = 1;

            #region obtain input data
            ArrayList arPolyLines = new ArrayList();
            foreach (ArrayList ar in arPts)
            {
                ArrayList arc = new ArrayList();
                foreach (PointF p in ar)
                {
                    arc.Add(new Vector3(p.X, p.Y, 0));
                }

                ArrayList arc1 = arc;
                // Outside bridging mode duplicate and near-duplicate points are removed with the
                // given threshold.
                if (!isForBridgingOp)
                {
                    arc1 = Curve.RemoveDuplicatedCurvePoints(arc,
                   true, true, false, simplifyThreshold);
                }
                ArrayList ar1 = new ArrayList();
                foreach (Vector3 p in arc1)
                {
                    ar1.Add(new PointF(p.X, p.Y));
                }
                // Loops with fewer than three points after cleanup are dropped; the loop indices
                // in the returned table refer to the surviving order, not to arPts.
                if (ar1.Count > 2)
                {
                    Vector3[] pts2 = new Vector3[ar1.Count];
                    for (int i = 0; i < ar1.Count; i++)
                    {
                        PointF p = (PointF)ar1[i];
                        // PolyLines work in XZ: input Y becomes negative Z, and vertices later
                        // take Z back as Y. GDI+ y grows downward, so text ends up upright with Y
                        // pointing up.
                        pts2[i] = new Vector3(p.X, 0, -p.Y);
                    }

                    arPolyLines.Add(new PolyLines(pts2));
                }
            }

            #endregion

            #region test

            // pl0 contains pl when pl0's rectangle holds pl's rectangle and pl's first point lies
            // inside pl0's path. A loop is added to every container, and its parent is the last
            // container found; RegulateParentChildRelationShip corrects this later. The test costs
            // one check per pair of loops.
            foreach (PolyLines pl in arPolyLines)
            {
                foreach (PolyLines pl0 in arPolyLines)
                {
                    if (pl0 != pl
                        && !pl.children.Contains(pl0)
                        && pl0.rect.Contains(pl.rect)
                        && pl0.region.IsVisible(pl.points[0].X, pl.points[0].Z))
                    {
                        pl.parent = pl0;
                        pl0.children.Add(pl);
                    }
                }
            }
            #endregion

            ArrayList topPolyLines = null;

            #region filter out top level polyLines

            // Loops with no container are outer outlines.
            topPolyLines = new ArrayList();
            foreach (PolyLines pl in arPolyLines)
            {
                if (pl.parent == null)
                {
                    topPolyLines.Add(pl);
                }
            }

            #endregion

            bool polyLinesAreValid = false;

            // Bridging additionally requires the first loop to be top-level with at least one
            // child; otherwise nothing is built and the returned table stays null.
            if (
                (!isForBridgingOp && topPolyLines.Count > 0)
                ||
                (isForBridgingOp
                && topPolyLines.Count > 0
                && topPolyLines.Contains(arPolyLines[0])
                && ((PolyLines)
                    arPolyLines[0]).children != null
                    && ((PolyLines)
                            arPolyLines[0]).children.Count > 0)
                )
            {
                polyLinesAreValid = true;
                #region organize parent children relationship
                // Turns the all-containers lists into a tree of direct children.
                foreach (PolyLines pl in topPolyLines)
                {
                    pl.RegulateParentChildRelationShip();
                }

                #endregion

                #region retrieve top levels

                // Islands inside holes become outer outlines of their own.
                RetrieveTopPolyLines(topPolyLines);

                #endregion

                #region remove isolated islands

                // Children whose parent now points elsewhere are dropped from the list;
                // generalFlag is used as a temporary keep mark.
                foreach (PolyLines pl in topPolyLines)
                {
                    ArrayList isolatedChildren = new ArrayList();
                    foreach (PolyLines pl0 in pl.children)
                    {
                        if (pl0.parent != pl)
                        {
                            isolatedChildren.Add(pl0);
                        }
                    }
                    if (isolatedChildren.Count > 0)
                    {
                        foreach (PolyLines pl0 in pl.children)
                        {
                            pl0.generalFlag = true;
                        }
                        foreach (PolyLines pl0 in isolatedChildren)
                        {
                            pl0.generalFlag = false;
                        }
                        ArrayList validChildren = new ArrayList();
                        foreach (PolyLines pl0 in pl.children)
                        {
                            if (pl0.generalFlag)
                            {
                                validChildren.Add(pl0);
                            }
                        }
                        pl.children = validChildren;
                    }
                }

                #endregion

                #region test

                // Memory estimate: four quad corners per top loop plus every loop point, tripled
                // as slack. Example: one outline of 20 points with a hole of 10 gives (4 + 30) × 3
                // = 102 vertices and edges and (1 + 30) × 3 = 93 polygons; these figures are also
                // reported as expand amounts.
                int totalPts = 0;
                foreach (PolyLines pl1 in topPolyLines)
                {
                    totalPts += pl1.GetTotalPoints();
                }

                int totalVerts = 4 * topPolyLines.Count + totalPts;
                int totalEdges =
                    4 * topPolyLines.Count + totalPts;
                int totalPolys = topPolyLines.Count + totalPts;

                totalVerts *= 3;
                totalEdges *= 3;
                totalPolys *= 3;

                component.AllocateNewGeometryInMemory(totalVerts, totalEdges, totalPolys);

                vertExpandAmount = totalVerts;
                edgeExpandAmount = totalEdges;
                polyExpandAmout = totalPolys;

                // Each top loop receives either a polygon from its own points or an oversized
                // bounding quad to be cut.
                foreach (PolyLines pl in topPolyLines)
                {
                    pl.CreatePolygon(component, sm);
                }

                #endregion

                ArrayList removedPolyLines = new ArrayList();

                foreach (PolyLines pl in topPolyLines)
                {
                    // On cancellation the remaining top loops are not cut, but removal and
                    // extrusion below still run.
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                    {
                        break;
                    }

                    // An own-points polygon needs no cutting; one holder per vertex stores the
                    // result vertex so the bridging table can index it.
                    if (pl.isOwnPtsPoly)
                    {
                        ArrayList fcphs = new ArrayList();
                        pl.fcphs = fcphs;
                        foreach (Vertex v in BasePolygon.GetVertexArray(pl.poly))
                        {
                            ModelDesigner.FaceCutPointHolder fcph = new ModelDesigner.FaceCutPointHolder();
                            fcph.resultVertex = v;
                            fcphs.Add(fcph);
                        }

                        // Collected for the caller, which gives these polygons only triangle-face
                        // optimization.
                        ownPtsPolys.Add(pl.poly);

                        if (optimizePolys)
                        {
                            OptimizePolygons(pl.poly);
                        }
                    }
                    else
                    {

                        #region retrieve Cut Points from the polygon in which the polyLine locates

                        Polygon poly = pl.poly;

                        // create triangular face cut
                        ArrayList faceCutPoints = new ArrayList();

                        BaseVertex[] vs = BasePolygon.GetVertexArray(poly);
                        BaseEdge[] es = BasePolygon.GetEdgeArray(poly);
                        // The quad's corners become cut points, each carrying the edge before it
                        // and the edge after it; for j = 0 the previous edge wraps around to the
                        // last edge.
                        for (int j = 0; j < vs.Length; j++)
                        {
                            Vertex v = (Vertex)vs[j];

                            Edge e = (Edge)es[(es.Length + j - 1) % es.Length];
                            Edge e1 = (Edge)es[j];

                            ModelDesigner.FaceCutPointHolder fcph = new ModelDesigner.FaceCutPointHolder(new ModelDesigner.FaceCutPoint(null, null) { vertex = v });
                            fcph.resultVertex = v;
                            fcph.resultEdges.Add(e);
                            fcph.resultEdges.Add(e1);
                            Vector3 pos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                            // vPosUnfold stores the vertex's XY as (X, 0, Y) so it matches the XZ
                            // layout of the loop points.
                            fcph.vPosUnfold = new Vector3(pos.X, 0, pos.Y);
                            faceCutPoints.Add(fcph);
                        }

                        // Corner holders are linked to their neighbours as a closed ring.
                        for (int j = 0; j < vs.Length; j++)
                        {
                            ModelDesigner.FaceCutPointHolder fcph0 = (ModelDesigner.FaceCutPointHolder)faceCutPoints[(vs.Length + j - 1) % vs.Length];
                            ModelDesigner.FaceCutPointHolder fcph = (ModelDesigner.FaceCutPointHolder)faceCutPoints[j];
                            ModelDesigner.FaceCutPointHolder fcph1 = (ModelDesigner.FaceCutPointHolder)faceCutPoints[(j + 1) % vs.Length];

                            fcph.adjCutPointHolders.Add(fcph0);
                            fcph.adjCutPointHolders.Add(fcph1);

                        }

                        #region insert cut points coming from polylines

                        // The outer loop and all its descendants are inserted as cut rings in the
                        // quad's face; vPos_XXX maps the XZ points back to XY while vPosUnfold
                        // keeps XZ.
                        ArrayList polyLines = new ArrayList();
                        polyLines.Add(pl);
                        foreach (PolyLines pl1 in pl.GetContainingPolyLines())
                        {
                            polyLines.Add(pl1);
                        }

                        foreach (PolyLines pl1 in polyLines)
                        {
                            ArrayList fcphs = new ArrayList();
                            pl1.fcphs = fcphs;
                            for (int j = 0; j < pl1.points.Length; j++)
                            {
                                ModelDesigner.FaceCutPointHolder fcph = new ModelDesigner.FaceCutPointHolder(
                                    new ModelDesigner.FaceCutPoint(null, null)
                                    {
                                        face = new Face(pl1.poly)
                                    });
                                fcph.vPos_XXX = new ReferenceVector3(
                                    new Vector3(pl1.points[j].X, pl1.points[j].Z, 0));
                                fcph.vPosUnfold = pl1.points[j];
                                fcphs.Add(fcph);
                            }

                            // Each loop's holders are linked as a closed ring, with the first and
                            // last points adjacent.
                            for (int j = 0; j < fcphs.Count; j++)
                            {
                                ModelDesigner.FaceCutPointHolder fcph0 = (ModelDesigner.FaceCutPointHolder)fcphs[(fcphs.Count + j - 1) % fcphs.Count];
                                ModelDesigner.FaceCutPointHolder fcph = (ModelDesigner.FaceCutPointHolder)fcphs[j];
                                ModelDesigner.FaceCutPointHolder fcph1 = (ModelDesigner.FaceCutPointHolder)fcphs[(j + 1) % fcphs.Count];

                                fcph.adjCutPointHolders.Add(fcph0);
                                fcph.adjCutPointHolders.Add(fcph1);
                            }

                        }

                        #endregion

                        #region unknow test

                        // Only CreateObjectFromPts turns conflict checking on: self-crossing loops
                        // are marked removed, then every pair of surviving loops is tested segment
                        // by segment against each other.
                        if (checkConflict)
                        {
                            foreach (PolyLines pl1 in polyLines)
                            {
                                pl1.IntializeConflictTestingData();
                            }
                            foreach (PolyLines pl1 in polyLines)
                            {
                                pl1.CheckSelfConflict(troublePts);
                            }

                            for (int j = 0; j < polyLines.Count; j++)
                            {
                                PolyLines pl1 = (PolyLines)polyLines[j];

                                if (pl1.removed)
                                {
                                    continue;
                                }

                                for (int k = j + 1; k < polyLines.Count; k++)
                                {
                                    PolyLines pl2 = (PolyLines)polyLines[k];
                                    ArrayList polyCutLine2 = pl2.polyCutLineUnits;

                                    if (pl2.removed)
                                    {
                                        continue;
                                    }

                                    bool troubleFound = false;
                                    for (int m = 0; m < pl1.fcphs.Count; m++)
                                    {
                                        ModelDesigner.FaceCutPointHolder p0 = (ModelDesigner.FaceCutPointHolder)pl1.fcphs[m];
                                        ModelDesigner.FaceCutPointHolder p1 = (ModelDesigner.FaceCutPointHolder)pl1.fcphs[(m + 1) % pl1.fcphs.Count];

                                        ArrayList pts = new ArrayList();
                                        pts.Add(p0);

                                        ArrayList toPts = new ArrayList();
                                        toPts.Add(p1);

                                        bool faceCutSucceeded = false;

                                        if (!Util.ConnectPickedPts(null, pts, toPts, polyCutLine2, PolyLines.tolerance, ref faceCutSucceeded, true))
                                        {
                                            troublePts.Add(p0.PositionWorld);
                                            troublePts.Add(p1.PositionWorld);
                                            troubleFound = true;
                                            break;
                                        }
                                    }

                                    // On a crossing the outer loop pl always survives; between two
                                    // nested loops the shorter perimeter is removed. Trouble
                                    // points keep the first failing segment of pl1.
                                    if (troubleFound)
                                    {
                                        if (pl1 == pl)
                                        {
                                            pl2.removed = true;
                                        }
                                        else if (pl2 == pl)
                                        {
                                            pl1.removed = true;
                                        }
                                        else
                                        {
                                            if (pl1.length > pl2.length)
                                            {
                                                pl2.removed = true;
                                            }
                                            else
                                            {
                                                pl1.removed = true;
                                            }
                                        }
                                    }

                                    if (pl1.removed)
                                    {
                                        break;
                                    }
                                }
                            }

                            // Removed loops are detached from their parent so later walks over
                            // children skip them.
                            foreach (PolyLines pl1 in polyLines)
                            {
                                if (pl1.removed)
                                {
                                    if (pl1.parent != null)
                                    {
                                        pl1.parent.children.Remove(pl1);
                                    }
                                }
                            }
                        }

                        #endregion

                        // Only surviving loops add their points to the cut.
                        foreach (PolyLines pl1 in polyLines)
                        {
                            if (!pl1.removed)
                            {
                                for (int j = 0; j < pl1.points.Length; j++)
                                {
                                    faceCutPoints.Add(pl1.fcphs[j]);
                                }
                            }
                        }

                        #endregion

                        #region form new polygons

                        // Snapshots of the polygon, edge and vertex arrays before cutting;
                        // anything absent from them afterwards is geometry created by this cut.
                        BasePolygon[] edges0 = new BasePolygon[component.ar_Polys.Length];
                        for (int j = 0; j < edges0.Length; j++)
                        {
                            edges0[j] = component.ar_Polys[j];
                        }

                        BaseEdge[] edges1 = new BaseEdge[component.ar_Edges.Length];
                        for (int j = 0; j < edges1.Length; j++)
                        {
                            edges1[j] = component.ar_Edges[j];
                        }

                        BaseVertex[] verts0 = new BaseVertex[component.ar_Vertexs.Length];
                        for (int j = 0; j < verts0.Length; j++)
                        {
                            verts0[j] = component.ar_Vertexs[j];
                        }

                        bool removePolyOnly = false;

                        if (pl.removed)
                        {
                            removePolyOnly = true;
                        }
                        else
                        {
                            try
                            {
                                // If the division throws, everything this cut created is rolled
                                // back and the whole result is marked invalid, so no bridging
                                // table is built.
                                Util.DividPolygon(poly, faceCutPoints, isForBridgingOp, false);
                            }
                            catch (Exception ex)
                            {
                                if (AbstractGraphicWindow.DebugingStatic)
                                {
                                    MessageBox.Show(ex.ToString());
                                }

                                removePolyOnly = true;
                                polyLinesAreValid = false;
                            }
                        }

                        #region remove new edges behind the surface

                        // generalFlag is set on all polygons and cleared on the snapshot, so
                        // flagged ones are new.
                        foreach (BasePolygon p in component.ar_Polys)
                        {
                            if (p != null)
                            {
                                p.generalFlag = true;
                            }
                        }
                        foreach (BasePolygon p1 in edges0)
                        {
                            if (p1 != null)
                            {
                                p1.generalFlag = false;
                            }
                        }
                        ArrayList newPolys = new ArrayList();
                        foreach (BasePolygon p in component.ar_Polys)
                        {
                            if (p != null && p.generalFlag)
                            {
                                newPolys.Add(p);
                            }
                        }

                        // Rollback: the loop is recorded for removal, and the new polygons, edges
                        // and vertices are removed, followed by the bounding quad itself.
                        if (removePolyOnly)
                        {
                            removedPolyLines.Add(pl);
                            {
                                ArrayList newEdges = new ArrayList();

                                foreach (BaseEdge e in component.ar_Edges)
                                {
                                    if (e != null)
                                    {
                                        e.generalFlag = true;
                                    }
                                }
                                foreach (BaseEdge e in edges1)
                                {
                                    if (e != null)
                                    {
                                        e.generalFlag = false;
                                    }
                                }
                                foreach (BaseEdge e in component.ar_Edges)
                                {
                                    if (e != null && e.generalFlag)
                                    {
                                        newEdges.Add(e);
                                    }
                                }

                                ArrayList newVerts = new ArrayList();

                                foreach (BaseVertex v in component.ar_Vertexs)
                                {
                                    if (v != null)
                                    {
                                        v.generalFlag = true;
                                    }
                                }
                                foreach (BaseVertex v in verts0)
                                {
                                    if (v != null)
                                    {
                                        v.generalFlag = false;
                                    }
                                }
                                foreach (BaseVertex v in component.ar_Vertexs)
                                {
                                    if (v != null && v.generalFlag)
                                    {
                                        newVerts.Add(v);
                                    }
                                }

                                foreach (Polygon p in newPolys)
                                {
                                    component.RemovePolyFromArray(p);
                                }
                                foreach (Edge e in newEdges)
                                {
                                    component.RemoveEdgeFromArray(e);
                                }
                                foreach (Vertex v in newVerts)
                                {
                                    component.RemoveVertexFromArray(v);
                                }

                                pl.RemoveGeometry(component);
                            }
                        }
                        else
                        {
                            // Otherwise the polygons outside the outline or inside holes are
                            // recorded. polysForRemoval holds true for the polygons that stay,
                            // i.e. those not in polysToRemove.
                            pl.RetrievePolysToRemove(newPolys);

                            bool[] polysForRemoval = new bool[newPolys.Count];

                            foreach (Polygon p in newPolys)
                            {
                                p.generalFlag = true;
                            }
                            foreach (Polygon p in pl.polysToRemove)
                            {
                                p.generalFlag = false;
                            }
                            for (int j = 0; j < polysForRemoval.Length; j++)
                            {
                                polysForRemoval[j] = ((Polygon)(newPolys[j])).generalFlag;
                            }

                            // Only kept polygons still in the component are optimized: more than
                            // four vertices go to OptimizePolygons one by one, quads get
                            // triangle-face optimization.
                            if (optimizePolys)
                            {
                                ArrayList polysToOptimize = new ArrayList();

                                for (int j = 0; j < newPolys.Count; j++)
                                {
                                    if (polysForRemoval[j])
                                    {
                                        Polygon p0 = (Polygon)newPolys[j];
                                        if (BasePolygon.ContainedInComponent(p0))
                                        {
                                            if (p0.component.ar_PolyVertexInfos[p0.polyIndexInArray].numVertexs_XXX > 4)
                                            {
                                                polysToOptimize.Add(p0);
                                            }
                                            else if (p0.component.ar_PolyVertexInfos[p0.polyIndexInArray].numVertexs_XXX > 3)
                                            {
                                                Util.OptimizePolyTriangleFace(p0);
                                            }
                                        }
                                    }
                                }

                                // enumerate all the polygons for performance concern
                                // otherwise, each time a polygon is optimizied, 
                                // polygon array will be enumerated to find some polygon to work on
                                ArrayList polysToWorkOn = new ArrayList();
                                foreach (Polygon poly0 in polysToOptimize)
                                {
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                    {
                                        break;
                                    }
                                    polysToWorkOn.Clear();
                                    polysToWorkOn.Add(poly0);
                                    bool hasChanges;
                                    OptimizePolygons(component, polysToWorkOn, true, polyExpandAmout, true, out hasChanges);
                                }
                            }
                        }

                        #endregion

                        #endregion
                    }
                }

                #region test

                // Rolled-back loops leave the top list, so they contribute neither removals nor
                // extrusion edges.
                foreach (PolyLines pl in removedPolyLines)
                {
                    topPolyLines.Remove(pl);
                }

                #endregion

                #region RemovePolygons

                // Selection is made to match the removal list before Util.RemovePolygons is
                // called.
                ArrayList polygonsToRemove = new ArrayList();

                foreach (PolyLines pl in topPolyLines)
                {
                    foreach (Polygon poly in pl.polysToRemove)
                    {
                        polygonsToRemove.Add(poly);
                    }
                }

                if (polygonsToRemove.Count > 0)
                {
                    foreach (Polygon poly in component.ar_Polys)
                    {
                        if (poly != null)
                        {
                            poly.selected = false;
                        }
                    }
                    foreach (Polygon poly in polygonsToRemove)
                    {
                        component.ar_Polys[poly.polyIndexInArray].selected = true;
                    }
                    Util.RemovePolygons(component, polygonsToRemove);
                }
                #endregion

                // Simplification runs on the whole component after removal.
                if (optimizePolys)
                {
                    RemoveEdgesForSimplifying(component, false, null);
                }

                #region extrude

                // Extrusion: every polygon, vertex and edge gets a linked copy; the originals move
                // to Z = -extrusion, the copies stay at Z 0 as the front cap, and side walls join
                // each outline edge to its copy.
                if (extrusion > 0)
                {
                    ArrayList origPolys = new ArrayList();
                    ArrayList origVerts = new ArrayList();
                    ArrayList origEdges = new ArrayList();
                    ArrayList resultEdges = new ArrayList();
                    foreach (Polygon e in component.ar_Polys)
                    {
                        if (e != null)
                        {
                            origPolys.Add(e);
                        }
                    }
                    foreach (Vertex e in component.ar_Vertexs)
                    {
                        if (e != null)
                        {
                            origVerts.Add(e);
                        }
                    }
                    foreach (Edge e in component.ar_Edges)
                    {
                        if (e != null)
                        {
                            origEdges.Add(e);
                        }
                    }

                    foreach (PolyLines pl in topPolyLines)
                    {
                        foreach (Edge e in pl.RetrieveResultEdges())
                        {
                            resultEdges.Add(e);
                        }
                    }

                    // Reserve one copy per vertex, one per edge plus one per outline edge for the
                    // walls, and one per polygon plus one wall polygon per outline edge.
                    int a1 = origVerts.Count;
                    int a2 = origEdges.Count + resultEdges.Count;
                    int a3 = origPolys.Count + resultEdges.Count;

                    component.AllocateNewGeometryInMemory(a1, a2, a3);

                    // initialize split data
                    foreach (Polygon poly in origPolys)
                    {
                        // Each polygon copy keeps material and smooth flags and is linked both
                        // ways through splitPoly.
                        Polygon splitPoly = new Polygon(component);
                        component.AddPolyIntoArray(splitPoly);
                        splitPoly.skinMaterial = poly.skinMaterial;
                        splitPoly.smoothFlags = poly.smoothFlags;
                        splitPoly.splitPoly = poly;
                        poly.splitPoly = splitPoly;
                    }
                    foreach (Vertex v in origVerts)
                    {
                        Vertex splitVertex = new Vertex(component);
                        component.AddVertexIntoArray(splitVertex);
                        splitVertex.component.ar_VertexGeometryInfos[splitVertex.vertexIndexInArray].vPos_XXX =
                            v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                        splitVertex.splitVertex = v;
                        v.splitVertex = splitVertex;

                        // The copy takes the old position first, then the original is pushed back,
                        // leaving the copies as the front cap.
                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z = -extrusion;
                    }
                    foreach (Edge e in origEdges)
                    {
                        Edge splitEdge = new Edge(component);
                        component.AddEdgeIntoArray(splitEdge);
                        // Copied edges stay visible at all times and are linked both ways with
                        // their originals through the modelling aid info.
                        component.ar_EdgeModelingAidInfos[splitEdge.edgeIndexInArray].visibleAllTime = true;
                        component.ar_EdgeModelingAidInfos[splitEdge.edgeIndexInArray].splitEdge = e;
                        component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge = splitEdge;
                    }

                    // set split data
                    foreach (Edge e in origEdges)
                    {
                        // Copied edges are wired to the copied vertices and copied polygons,
                        // mirroring the originals.
                        Edge splitE = component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge;
                        BaseEdge.SetVertA(splitE, ((Vertex)BaseEdge.GetVertA(e)).splitVertex);
                        BaseEdge.SetVertB(splitE, ((Vertex)BaseEdge.GetVertB(e)).splitVertex);
                        BaseVertex.AddEdge(BaseEdge.GetVertA(splitE), splitE);
                        BaseVertex.AddEdge(BaseEdge.GetVertB(splitE), splitE);

                        if (BaseEdge.GetPolyA(e) != null)
                        {
                            BaseEdge.SetPolyA(splitE, (Polygon)BaseEdge.GetPolyA(e).splitPoly);
                        }
                        if (BaseEdge.GetPolyB(e) != null)
                        {
                            BaseEdge.SetPolyB(splitE, (Polygon)BaseEdge.GetPolyB(e).splitPoly);
                        }
                    }
                    foreach (Polygon poly in origPolys)
                    {
                        // Copies get the same vertex order and the copied edges.
                        Polygon splitPoly = (Polygon)poly.splitPoly;
                        foreach (Vertex v in BasePolygon.GetVertexArray(poly))
                        {
                            BasePolygon.AddVertex(splitPoly, v.splitVertex);
                        }
                        BaseVertex[] vs = BasePolygon.GetVertexArray(splitPoly);
                        BasePolygon.SetPolygonVertices(splitPoly, vs);
                        foreach (Edge e in BasePolygon.GetEdgeArray(poly))
                        {
                            BasePolygon.AddEdge(splitPoly, component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge);
                        }
                    }
                    // Smooth groups and attaching groups, which carry the UVs, are copied with
                    // every polygon replaced by its copy; group 0 and the extended groups are
                    // stored separately, hence the two branches.
                    foreach (Vertex v in origVerts)
                    {
                        Vertex v1 = v.splitVertex;
                        BaseVertex.FillAttachingGroupPolyArrayListFromSmoothGroup(v1);

                        // new atttaching smooth data
                        ArrayList ss = new ArrayList();
                        for (int i = 0; i < v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; i++)
                        {
                            VertexSmoothGroup s = new VertexSmoothGroup();
                            ArrayList ss0 = null;
                            if (i == 0)
                            {
                                ss0 = new ArrayList();
                                foreach (Polygon p in VertexSmoothGroup.GetPolyArray(v.component, ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0))
                                {
                                    ss0.Add(p.splitPoly);
                                }
                                VertexSmoothGroup.AddPolys(ref s, ss0);
                            }
                            else
                            {
                                ss0 = new ArrayList();
                                foreach (Polygon p in VertexSmoothGroup.GetPolyArray(v.component, ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[i - 1]))
                                {
                                    ss0.Add(p.splitPoly);
                                }
                                VertexSmoothGroup.AddPolys(ref s, ss0);
                            }
                            ss.Add(s);
                        }
                        BaseVertex.AddSmoothGroups(v1, ss);
                        ArrayList attachs = new ArrayList();
                        foreach (VertexAttachingGroup g in
                            VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray]))
                        {
                            VertexAttachingGroup g1 = g;
                            VertexAttachingGroup g2 = new VertexAttachingGroup();
                            g2.u = g1.u;
                            g2.v = g1.v;
                            BasePolygon[] p1 = VertexAttachingGroup.GetPolyArray(v.component, ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, ref g1);
                            BasePolygon[] p2 = new BasePolygon[p1.Length];
                            for (int i = 0; i < p1.Length; i++)
                            {
                                p2[i] = p1[i].splitPoly;
                            }
                            VertexAttachingGroup.AssignPolys(ref g2, p2);
                            attachs.Add(g2);
                        }
                        BaseVertex.AddAttachingGroups(v1, attachs);
                        BaseVertex.AssignAttachingSmoothGroup(v1);
                    }

                    {
                        ArrayList polys = new ArrayList();
                        foreach (Polygon poly in origPolys)
                        {
                            polys.Add(poly.splitPoly);
                        }
                        // Flipping the copies makes the two caps face opposite directions.
                        Util.FlipPolygons(component, polys);

                        foreach (Edge e in resultEdges)
                        {
                            Edge eo = e;
                            Edge e1 = component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge;

                            // A wall polygon is built wherever an outline edge or its copy still
                            // has an open side; vOrig is the original vertex at the copy's A end
                            // and vOrig1 the copy itself.
                            if (BaseEdge.GetPolyA(eo) == null
                                || BaseEdge.GetPolyB(eo) == null
                                || BaseEdge.GetPolyA(e1) == null
                                || BaseEdge.GetPolyB(e1) == null
                                )
                            {
                                Vertex vOrig =
                                    ((Vertex)BaseEdge.GetVertA(e1)).splitVertex;
                                Vertex vOrig1 = (Vertex)
                                    BaseEdge.GetVertA(e1);
                                ArrayList vs4;
                                Polygon poly4;
                                Util.CreatePolygonFromTwoOpenEdges(eo, e1, vOrig, vOrig1, out vs4, out poly4);
                            }
                        }

                        // All split links are cleared so later operations never follow them.
                        foreach (Polygon p in component.ar_Polys)
                        {
                            if (p != null)
                            {
                                p.splitPoly = null;
                            }
                        }
                        foreach (Vertex v in component.ar_Vertexs)
                        {
                            if (v != null)
                            {
                                v.splitVertex = null;
                            }
                        }
                        foreach (Edge e in component.ar_Edges)
                        {
                            if (e != null)
                            {
                                component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge = null;
                            }
                        }
                    }
                }
                #endregion
            }

            // The vertex table exists only in bridging mode when every cut succeeded.
            if (isForBridgingOp && polyLinesAreValid)
            {
                tb_Vertex_PolyPtIndex = new Hashtable();
            }

            for (int i = 0; i < arPolyLines.Count; i++)
            {
                PolyLines pl = (PolyLines)arPolyLines[i];
                // Every loop's path is disposed whatever the outcome, so PolyLines regions cannot
                // be used after this method.
                pl.region.Dispose();

                if (isForBridgingOp && polyLinesAreValid)
                {
                    if (pl.fcphs != null)
                    {
                        for (int j = 0; j < pl.fcphs.Count; j++)
                        {
                            ModelDesigner.FaceCutPointHolder fcph = (ModelDesigner.FaceCutPointHolder)pl.fcphs[j];
                            if (fcph.resultVertex != null)
                            {
                                // Maps a result vertex to (loop index, point index); for example
                                // the third point of the second surviving loop maps to (1, 2).
                                tb_Vertex_PolyPtIndex[fcph.resultVertex] = new Vector2(i, j);
                            }
                        }
                    }
                }
            }
        }

        protected override int FacingAxis
        {
            get { return facingAxis; }
            // Setting the axis also updates the control's facing checkboxes, keeping the UI in
            // step.
            set
            {
                modelDesigner.mainForm.bodyModControl.textParamControl.SetFacingOptionsCheckState(value);
                facingAxis = value;
            }
        }

        protected override void CycleFacingAxis()
        {
            // Cycles 0, 1, 2, 3 and back to 0, reapplies facing to the held and created
            // characters, then redraws all views.
            FacingAxis = (this.FacingAxis + 1) % 4;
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

        protected override Matrix FacingMatrix
        {
            get
            {
                // Axis 0 turns 90 degrees about Y, 1 is identity, 2 turns -90 degrees about X, 3
                // turns -90 degrees about X then -90 degrees about Z; any other value falls back
                // to identity.
                switch (this.FacingAxis)
                {
                    case 0:
                        {
                            return Matrix.RotationY(Geometry.DegreeToRadian(90.0f));
                        }
                    case 1:
                        {
                            return Matrix.Identity;
                        }
                    case 2:
                        {
                            return Matrix.RotationX(Geometry.DegreeToRadian(-90.0f));
                        }
                    case 3:
                        {
                            return Matrix.RotationX(
                                Geometry.DegreeToRadian(-90.0f))
                                * Matrix.RotationZ(Geometry.DegreeToRadian(-90.0f));
                        }
                    default:
                        {
                            return Matrix.Identity;
                        }
                }
            }
        }

        public override void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
        {
            modelDesigner.mainForm.bodyModControl.textParamControl.OnVolumeScaleChanged(volumeScalePrev, volumeScaleCurrent);
        }

        /// <summary>
        /// Writes one row to a "TextCreationSettings" table holding the defaults and the current
        /// values. The row is added before its fields are filled, which the DataTable allows. Any
        /// error is swallowed so the base settings are still saved.
        /// </summary>
        public override void SavePrimitiveSettings(DataSet ds)
        {
            try
            {
                DataTable tb = new DataTable("TextCreationSettings");
                ds.Tables.Add(tb);

                tb.Columns.Add(new DataColumn("defaultSceneScale", typeof(System.Single)));
                tb.Columns.Add(new DataColumn("defaultExtrusion", typeof(System.Single)));
                tb.Columns.Add(new DataColumn("defaultDeviation", typeof(System.Single)));
                tb.Columns.Add(new DataColumn("defaultScale", typeof(System.Single)));

                tb.Columns.Add(new DataColumn("scenScale", typeof(System.Single)));
                tb.Columns.Add(new DataColumn("Extrusion", typeof(System.Single)));
                tb.Columns.Add(new DataColumn("Deviation", typeof(System.Single)));
                tb.Columns.Add(new DataColumn("Scale", typeof(System.Single)));
                tb.Columns.Add(new DataColumn("FacingAxis", typeof(int)));

                DataRow row = tb.NewRow();

                tb.Rows.Add(row);

                row["defaultSceneScale"] = defaultSceneScale;
                row["defaultExtrusion"] = defaultExtrusion;


                row["defaultDeviation"] = defaultDeviation;
                row["defaultScale"] = defaultScale;

                // The window's current volume scale is saved so loading can tell whether a scene
                // scale was recorded.
                row["scenScale"] = graphicWindow.volumeScale;
                row["Extrusion"] = modelDesigner.mainForm.bodyModControl.textParamControl.Extrusion;
                row["Deviation"] = modelDesigner.mainForm.bodyModControl.textParamControl.Deviation;
                row["Scale"] = modelDesigner.mainForm.bodyModControl.textParamControl.scale;
                row["FacingAxis"] = FacingAxis;
            }
            catch (Exception ex)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }

            base.SavePrimitiveSettings(ds);
        }

        /// <summary>
        /// Reads back row 0 of the table; a missing table is skipped, and a table with no rows
        /// throws and is caught. Values are cast directly to float, so they must have been stored
        /// as Single.
        /// </summary>
        public override void LoadPrimitiveSettings(DataSet ds)
        {
            try
            {
                DataTable tb = ds.Tables["TextCreationSettings"];

                if (tb != null)
                {
                    DataRow row = tb.Rows[0];

                    this.defaultSceneScale = (float)row["defaultSceneScale"];
                    this.defaultExtrusion = (float)row["defaultExtrusion"];

                    this.defaultDeviation = (float)row["defaultDeviation"];
                    this.defaultScale = (float)row["defaultScale"];
                    // Extrusion and scale are restored only when the saved scene scale is
                    // positive.
                    if ((float)row["scenScale"] > 0)
                    {
                        modelDesigner.mainForm.bodyModControl.textParamControl.Extrusion = (float)row["Extrusion"];
                        modelDesigner.mainForm.bodyModControl.textParamControl.scale = (float)row["Scale"];
                    }
                    // FacingAxis is optional in the data, so it is read only when the column is
                    // present.
                    if (tb.Columns["FacingAxis"] != null)
                    {
                        FacingAxis = (int)row["FacingAxis"];
                    }
                }
            }
            catch (Exception ex)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }

            base.LoadPrimitiveSettings(ds);
        }

        public override void SavePrimitiveSettingsAsDefault()
        {
            // Takes the snapshot from the window and the control, then lets the base save its own
            // defaults.
            defaultSceneScale = graphicWindow.volumeScale;
            defaultExtrusion = modelDesigner.mainForm.bodyModControl.textParamControl.Extrusion;

            defaultDeviation = modelDesigner.mainForm.bodyModControl.textParamControl.Deviation;
            defaultScale = modelDesigner.mainForm.bodyModControl.textParamControl.scale;

            base.SavePrimitiveSettingsAsDefault();
        }

        public override void LoadDefaultPrimitiveSettings()
        {
            // Extrusion and scale take the saved defaults, while Deviation goes back to the fixed
            // 0.025.
            modelDesigner.mainForm.bodyModControl.textParamControl.Extrusion = defaultExtrusion;

            modelDesigner.mainForm.bodyModControl.textParamControl.Deviation = 0.025f;
            modelDesigner.mainForm.bodyModControl.textParamControl.scale = defaultScale;

            base.LoadDefaultPrimitiveSettings();
        }

        protected override Matrix ComputeObjectCreationMatrix(Vector3 creationPt)
        {
            // Starts from the base creation matrix and turns it so that its Z axis, which carries
            // the text height after CreateComponent's rotation, follows the camera's up direction.
            Matrix mat = base.ComputeObjectCreationMatrix(creationPt);

            // swap x and z if the current z axis is more perpendicular to the ViewAt vector than the x axis
            Matrix mView = Matrix.Invert(graphicWindow.selectedPresentTarget.matView);
            // The second row of the inverted view matrix is the camera's up direction in world
            // space.
            Vector3 vViewAt = new Vector3(mView.M21, mView.M22, mView.M23);
            Vector3 vX = new Vector3(mat.M11, mat.M12, mat.M13);
            Vector3 vZ = new Vector3(mat.M31, mat.M32, mat.M33);
            {
                // If X is more aligned with that direction than Z, the axes are rotated 90
                // degrees: new X is -Z and new Z is old X, which keeps the basis right-handed.
                if (Math.Abs(Vector3.Dot(vX, vViewAt))
                    > Math.Abs(Vector3.Dot(vZ, vViewAt)))
                {
                    Matrix swapped = mat;
                    swapped.M11 = -mat.M31;
                    swapped.M12 = -mat.M32;
                    swapped.M13 = -mat.M33;
                    swapped.M31 = mat.M11;
                    swapped.M32 = mat.M12;
                    swapped.M33 = mat.M13;
                    mat = swapped;
                }
            }

            Vector3 vY = new Vector3(mView.M21, mView.M22, mView.M23);
            vZ = new Vector3(mat.M31, mat.M32, mat.M33);
            // If Z points against the camera's up direction, X and Z are both negated, a
            // 180-degree turn about Y, so the text is not upside down.
            if (Vector3.Dot(vY, vZ) < 0)
            {
                mat.M11 = -mat.M11;
                mat.M12 = -mat.M12;
                mat.M13 = -mat.M13;
                mat.M31 = -mat.M31;
                mat.M32 = -mat.M32;
                mat.M33 = -mat.M33;
            }
            return mat;
        }

        protected override void AddCharacterIntoDesigner(CharacterHolder character)
        {
            // Text with no polygons is never added. Otherwise every polygon is selected for
            // AutoSmoothMeshObject with a 45-degree angle, then all polygons and edges are
            // deselected before the base adds the character.
            if (((Component)character.components[0]).ar_Polys.Length > 0)
            {
                foreach (Component c1 in character.components)
                {
                    foreach (Polygon p in c1.ar_Polys)
                    {
                        p.selected = true;
                    }
                }
                SmoothGroupOp.AutoSmoothMeshObject(character,
                    (float)Math.PI / 4,
                    false, false, false, true);

                foreach (Component c1 in character.components)
                {
                    foreach (Polygon p in c1.ar_Polys)
                    {
                        p.selected = false;
                    }
                    foreach (Edge e in c1.ar_Edges)
                    {
                        e.selected = false;
                    }

                }
                base.AddCharacterIntoDesigner(character);
            }
        }

        /// <summary>
        /// Builds the text through CreateTextObject and compacts the arrays. It then gives each
        /// vertex UVs from its XY position, centres and scales X and Y, keeps Z in raw units and
        /// rotates so the text stands with its height along Z.
        /// </summary>
        protected override void CreateComponent(bool final, out Component component, out ArrayList materials)
        {
            materials = new ArrayList();
            SkinMaterial sm = GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
            materials.Add(sm);

            component = new Component();
            CreateTextObject(component, sm);
            component.TidyUpSubobjectArrays();

            // Bounds start at plus and minus int.MaxValue as floats; an empty component leaves
            // them there, width comes out negative and UVs are skipped.
            float minX = int.MaxValue;
            float maxX = -int.MaxValue;
            float minZ = int.MaxValue;
            float maxZ = -int.MaxValue;
            foreach (Vertex v in component.ar_Vertexs)
            {
                Vector3 pos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                if (minX > pos.X)
                {
                    minX = pos.X;
                }
                if (maxX < pos.X)
                {
                    maxX = pos.X;
                }
                if (minZ > pos.Z)
                {
                    minZ = pos.Z;
                }
                if (maxZ < pos.Z)
                {
                    maxZ = pos.Z;
                }
            }

            // the character outlines span one character size vertically
            float minY = -CharSize;
            float maxY = 0f;

            float width = maxX - minX;
            float height = maxY - minY;
            float depth = maxZ - minZ;

            // UVs: U runs across the measured width, V runs down the fixed span. Example: Y = 0
            // gives V 0, Y = -1000 gives V 1, and Y = -250 gives V 0.25.
            if (width > 1e-9f && height > 1e-9f)
            {
                foreach (Vertex v in component.ar_Vertexs)
                {
                    Vector3 pos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                    float texU = (pos.X - minX) / width;
                    float texV = 1f - (pos.Y - minY) / height;
                    VertexAttachingGroupInfo.SetUVValue(ref component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray], texU, texV);
                }
            }

            // The centre uses the fixed Y span, and size is four times the larger of height and
            // depth. Example: with depth under 1000, size is 4000, so at scale 1 and volume scale
            // 1 each unit shrinks by 100/4000 = 0.025 and the 1000-unit em becomes 25 units high.
            Vector3 center = new Vector3(minX + 0.5f * width, minY + 0.5f * height, minZ + 0.5f * depth);
            float size = Math.Max(1e-9f, Math.Max(height, depth));
            size *= 4f;
            float scale = modelDesigner.mainForm.bodyModControl.textParamControl.scale;
            Matrix rotation = Matrix.RotationX((float)Math.PI / 2);

            foreach (Vertex v in component.ar_Vertexs)
            {
                // Z is saved and restored, so the extrusion depth keeps raw units and is neither
                // centred nor scaled.
                float z = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z;
                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX =
                    scale * (v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - center) * (100f / size);
                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX *= graphicWindow.volumeScale;
                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z = z;
                // Rotating by 90 degrees about X maps (x, y, z) to (x, -z, y), so glyph height
                // moves to Z and extrusion running from 0 to -extrusion becomes Y from 0 to
                // extrusion.
                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX =
                    Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, rotation);
            }

            foreach (Polygon p in component.ar_Polys)
            {
                // Every polygon gets the default material.
                p.skinMaterial = sm;
            }
        }

        /// <summary>
        /// One closed loop in the XZ plane, with its bounding rectangle, a GDI+ path for inside
        /// tests, its place in the containment tree and the mesh data created for it. CreateObject
        /// builds the tree, creates a polygon or bounding quad per outer loop, attaches cut point
        /// holders and later asks the loop which polygons lie outside it or inside its holes.
        /// </summary>
        class PolyLines
        {
            /// <summary>
            /// parent and children form the containment tree; until RegulateParentChildRelationShip
            /// runs, children may list loops that are only indirectly contained.
            /// </summary>
            public PolyLines parent;
            public PolyLines child;
            public ArrayList parents = new ArrayList();
            public ArrayList children = new ArrayList();
            public bool generalFlag;
            /// <summary>
            /// Loop points in XZ with Y 0.
            /// </summary>
            public Vector3[] points;
            /// <summary>
            /// X and Y of the rectangle hold minimum X and minimum Z.
            /// </summary>
            public RectangleF rect;
            public System.Drawing.Drawing2D.GraphicsPath region;   // a path, not a Region: Mono's Region aborts on IsVisible past ~1450 units, and outlines are scaled to 10000
            /// <summary>
            /// Segments built for conflict tests.
            /// </summary>
            public ArrayList polyCutLineUnits = new ArrayList();
            /// <summary>
            /// One cut point holder per loop point, or one per vertex for an own-points polygon.
            /// </summary>
            public ArrayList fcphs;
            /// <summary>
            /// Polygons found outside the outline or inside holes, filled by RetrievePolysToRemove.
            /// </summary>
            public ArrayList polysToRemove = new ArrayList();
            /// <summary>
            /// Shared by all instances and overwritten at the start of every CreateObject call.
            /// </summary>
            public static float tolerance = 0.001f * 1.000001f;
            /// <summary>
            /// The cut edges found along this loop, filled by RetrieveContainedPolys.
            /// </summary>
            public ArrayList resultEdges;
            /// <summary>
            /// Perimeter summed by IntializeConflictTestingData, used to decide which of two
            /// crossing loops is removed.
            /// </summary>
            public float length;
            public bool removed;

            /// <summary>
            /// The loop's own polygon when isOwnPtsPoly is true, otherwise its bounding quad.
            /// </summary>
            public Polygon poly;
            public bool isOwnPtsPoly;
            /// <summary>
            /// Pieces of the bounding quad, set only on the quad path and removed together by
            /// RemoveGeometry.
            /// </summary>
            Edge e0, e1, e2, e3;
            Vertex v0, v1, v2, v3;

            /// <summary>
            /// Stores the points and derives the bounding rectangle and a line-only path; the path
            /// is later used for IsVisible tests and is disposed by CreateObject.
            /// </summary>
            public PolyLines(Vector3[] points)
            {
                this.points = points;

                float minX = float.MaxValue;
                float maxX = float.MinValue;
                float minZ = float.MaxValue;
                float maxZ = float.MinValue;

                foreach (Vector3 p in points)
                {
                    if (minX > p.X)
                    {
                        minX = p.X;
                    }
                    if (maxX < p.X)
                    {
                        maxX = p.X;
                    }
                    if (minZ > p.Z)
                    {
                        minZ = p.Z;
                    }
                    if (maxZ < p.Z)
                    {
                        maxZ = p.Z;
                    }
                }
                rect = new RectangleF(minX, minZ, maxX - minX, maxZ - minZ);

                PointF[] ps = new PointF[points.Length];
                byte[] pathTypes = new byte[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    ps[i] = new PointF(points[i].X, points[i].Z);
                    pathTypes[i] = (byte)System.Drawing.Drawing2D.PathPointType.Line;
                }
                System.Drawing.Drawing2D.GraphicsPath pGraphics = new System.Drawing.Drawing2D.GraphicsPath(ps, pathTypes);
                region = pGraphics;
            }

            /// <summary>
            /// Collects every descendant breadth-first (children, their children and so on), each
            /// only once; the loop itself is not included.
            /// </summary>
            public ArrayList GetContainingPolyLines()
            {
                ArrayList polyLines = new ArrayList();

                #region v3

                ArrayList polyLinesOnCurrentLevel = new ArrayList();
                polyLinesOnCurrentLevel.Add(this);
                while (polyLinesOnCurrentLevel.Count > 0)
                {
                    ArrayList polyLinesOnNextLevel = new ArrayList();
                    foreach (PolyLines pl in polyLinesOnCurrentLevel)
                    {
                        foreach (PolyLines pl1 in pl.children)
                        {
                            if (!polyLines.Contains(pl1))
                            {
                                polyLines.Add(pl1);
                            }
                            if (!polyLinesOnNextLevel.Contains(pl1))
                            {
                                polyLinesOnNextLevel.Add(pl1);
                            }
                        }
                        polyLinesOnCurrentLevel = polyLinesOnNextLevel;
                    }

                }

                #endregion

                return polyLines;
            }
            /// <summary>
            /// First walks the tree breadth-first setting each child's parent to the loop listing
            /// it, so a loop listed at several depths ends with the deepest container as parent.
            /// Then every listing loop drops children whose parent is another loop. Example: A
            /// lists B and C, B lists C; the walk sets C's parent to A, then to B, and A drops C.
            /// </summary>
            public void RegulateParentChildRelationShip()
            {
                ArrayList polyLines = new ArrayList();

                #region make sure parent/childred are correct

                polyLines.Add(this);
                while (polyLines.Count > 0)
                {
                    ArrayList childrenPolyLines = new ArrayList();

                    foreach (PolyLines pl in polyLines)
                    {
                        foreach (PolyLines pl1 in pl.children)
                        {
                            pl1.parent = pl;
                            if (!childrenPolyLines.Contains(pl1))
                            {
                                childrenPolyLines.Add(pl1);
                            }
                        }
                        polyLines = childrenPolyLines;
                    }
                }

                #endregion

                #region eliminate any pl that is child of this but whose parent is not this

                polyLines = new ArrayList();
                polyLines.Add(this);
                foreach (PolyLines pl in GetContainingPolyLines())
                {
                    polyLines.Add(pl);
                }

                foreach (PolyLines pl1 in polyLines)
                {
                    ArrayList pl2 = new ArrayList();
                    foreach (PolyLines pl in pl1.children)
                    {
                        if (pl.parent != pl1)
                        {
                            pl2.Add(pl);
                        }
                    }
                    foreach (PolyLines pl in pl2)
                    {
                        pl1.children.Remove(pl);
                    }
                }

                #endregion
            }

            /// <summary>
            /// Builds one segment unit per consecutive pair of holders, closing the ring, and adds
            /// each segment's length to length; length is not reset first.
            /// </summary>
            public void IntializeConflictTestingData()
            {
                for (int i = 0; i < fcphs.Count; i++)
                {
                    ModelDesigner.FaceCutPointHolder fcph0 = (ModelDesigner.FaceCutPointHolder)fcphs[i];
                    ModelDesigner.FaceCutPointHolder fcph1 = (ModelDesigner.FaceCutPointHolder)fcphs[(i + 1) % fcphs.Count];

                    length +=
                        (fcph0.vPosUnfold - fcph1.vPosUnfold).Length();

                    Util.PolyCutLineUnit pcu = new
                        Util.PolyCutLineUnit(
                        fcph0, fcph1,
                    fcph0.vPosUnfold, fcph1.vPosUnfold,
                    tolerance, false);

                    polyCutLineUnits.Add(pcu);
                }
            }

            /// <summary>
            /// Tests each segment against all other segments of the same loop; on the first failure
            /// its two end points go to troublePts, the loop is marked removed and testing stops.
            /// </summary>
            public void CheckSelfConflict(ArrayList troublePts)
            {
                for (int i = 0; i < fcphs.Count; i++)
                {
                    ModelDesigner.FaceCutPointHolder fcph0 =
                        (ModelDesigner.FaceCutPointHolder)
                        fcphs[i];
                    ModelDesigner.FaceCutPointHolder fcph1 =
                        (ModelDesigner.FaceCutPointHolder)
                        fcphs[
                        (i + 1) % fcphs.Count];

                    ArrayList pts = new ArrayList();
                    pts.Add(fcph0);

                    ArrayList toPts = new ArrayList();
                    toPts.Add(fcph1);

                    ArrayList polyCutLines1 = new ArrayList();

                    for (int j = 0; j < polyCutLineUnits.Count; j++)
                    {
                        if (j != i)
                        {
                            polyCutLines1.Add(
                                polyCutLineUnits[j]);// may include faceCutLines that shouldn't be included
                        }
                    }

                    bool faceCutSucceeded = false;

                    if (!Util.ConnectPickedPts(null, pts, toPts,
                        polyCutLines1, tolerance, ref faceCutSucceeded, true))
                    {
                        troublePts.Add(fcph0.PositionWorld);
                        troublePts.Add(fcph1.PositionWorld);

                        this.removed = true;
                        break;
                    }

                }
            }

            /// <summary>
            /// Counts its own points plus those of all descendants, used for the memory estimate.
            /// </summary>
            public int GetTotalPoints()
            {
                int numPts = points.Length;

                foreach (PolyLines d1 in GetContainingPolyLines())
                {
                    numPts += d1.points.Length;
                }
                return numPts;
            }

            /// <summary>
            /// Builds an n-gon directly from the points with one smooth and attaching group per
            /// vertex, without the convexity test or normal flip of CreatePolyFromOwnPts.
            /// </summary>
            public void CreatePolygon_Old(Component component, SkinMaterial sm)
            {
                #region create polygon

                Polygon p = new Polygon(component);

                component.AddPolyIntoArray(p);
                p.skinMaterial = sm;

                BaseVertex[] vs = new BaseVertex[points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    Vertex v0 = new Vertex(component);
                    component.AddVertexIntoArray(v0);
                    component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX.X = points[i].X;
                    component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX.Y = points[i].Z;
                    component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX.Z = 0;

                    vs[i] = v0;
                }
                ArrayList polyEdges = new ArrayList();
                for (int i = 0; i < points.Length; i++)
                {
                    Edge e = new Edge(component);
                    component.AddEdgeIntoArray(e);

                    Vertex v0 = (Vertex)vs[i];
                    Vertex v1 = (Vertex)vs[(i + 1) % vs.Length];

                    BaseEdge.SetVertA(e, v0);
                    BaseEdge.SetVertB(e, v1);
                    BaseVertex.AddEdge(v0, e);
                    BaseVertex.AddEdge(v1, e);

                    polyEdges.Add(e);
                }
                BasePolygon.SetPolygonVertices(p, vs);
                BasePolygon.AssignEdges(p, polyEdges);

                foreach (Edge e in polyEdges)
                {
                    BaseEdge.SetPolyA(e, p);
                }
                #endregion

                #region create components for vertexs

                foreach (Vertex v in vs)
                {
                    VertexSmoothGroup s = new VertexSmoothGroup();
                    VertexSmoothGroup.AddPoly(ref s, p);
                    BaseVertex.AddSmoothGroup(v, ref s);

                    VertexAttachingGroup ag = new VertexAttachingGroup();
                    VertexAttachingGroup.AddPoly(ref ag, p);
                    BaseVertex.AddAttachingGroup(v, ref ag);
                    BaseVertex.AssignAttachingSmoothGroup(v);
                }

                #endregion

                this.poly = p;
            }
            /// <summary>
            /// Tries an own-points polygon first; otherwise builds a quad three times the
            /// rectangle's size, extended by one width and one height on every side. Example: a
            /// rectangle at (0,0) of size 10 × 5 gives corners (-10,-5), (-10,10), (20,10) and
            /// (20,-5).
            /// </summary>
            public void CreatePolygon(Component component, SkinMaterial sm)
            {
                CreatePolyFromOwnPts(component, sm);

                if (!isOwnPtsPoly)
                {
                    Vector3 pos = new Vector3(rect.X - rect.Width, rect.Y - rect.Height, 0);
                    Vector3 pos1 = new Vector3(rect.X - rect.Width, rect.Y - rect.Height + 3 * rect.Height, 0);
                    Vector3 pos2 = new Vector3(rect.X - rect.Width + 3 * rect.Width, rect.Y - rect.Height + 3 * rect.Height, 0);
                    Vector3 pos3 = new Vector3(rect.X - rect.Width + 3 * rect.Width, rect.Y - rect.Height, 0);

                    v0 = new Vertex(component);
                    component.AddVertexIntoArray(v0);
                    component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX = pos;

                    v1 = new Vertex(component);
                    component.AddVertexIntoArray(v1);
                    component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX = pos1;

                    v2 = new Vertex(component);
                    component.AddVertexIntoArray(v2);
                    component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX = pos2;

                    v3 = new Vertex(component);
                    component.AddVertexIntoArray(v3);
                    component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX = pos3;

                    e0 = new Edge(component);
                    e1 = new Edge(component);
                    e2 = new Edge(component);
                    e3 = new Edge(component);
                    component.AddEdgeIntoArray(e0);
                    component.AddEdgeIntoArray(e1);
                    component.AddEdgeIntoArray(e2);
                    component.AddEdgeIntoArray(e3);

                    BaseEdge.SetVertA(e0, v0);
                    BaseEdge.SetVertB(e0, v1);
                    BaseEdge.SetVertA(e1, v1);
                    BaseEdge.SetVertB(e1, v2);
                    BaseEdge.SetVertA(e2, v2);
                    BaseEdge.SetVertB(e2, v3);
                    BaseEdge.SetVertA(e3, v3);
                    BaseEdge.SetVertB(e3, v0);

                    BaseVertex.AddEdge(v0, e3);
                    BaseVertex.AddEdge(v0, e0);
                    BaseVertex.AddEdge(v1, e0);
                    BaseVertex.AddEdge(v1, e1);
                    BaseVertex.AddEdge(v2, e1);
                    BaseVertex.AddEdge(v2, e2);
                    BaseVertex.AddEdge(v3, e2);
                    BaseVertex.AddEdge(v3, e3);

                    Polygon p = new Polygon(component);
                    component.AddPolyIntoArray(p);
                    p.skinMaterial = sm;

                    BaseVertex[] vs = new BaseVertex[4];
                    vs[0] = v0;
                    vs[1] = v1;
                    vs[2] = v2;
                    vs[3] = v3;

                    BasePolygon.SetPolygonVertices(p, vs);

                    ArrayList es = new ArrayList();
                    es.Add(e0);
                    es.Add(e1);
                    es.Add(e2);
                    es.Add(e3);
                    BasePolygon.AssignEdges(p, es);

                    foreach (Edge e in es)
                    {
                        BaseEdge.SetPolyA(e, p);
                    }

                    foreach (BaseVertex v in vs)
                    {
                        Vertex vertex = (Vertex)v;
                        VertexSmoothGroup s = new VertexSmoothGroup();
                        VertexSmoothGroup.AddPoly(ref s, p);
                        BaseVertex.AddSmoothGroup(vertex, ref s);

                        VertexAttachingGroup ag = new VertexAttachingGroup();
                        VertexAttachingGroup.AddPoly(ref ag, p);
                        BaseVertex.AddAttachingGroup(vertex, ref ag);
                        BaseVertex.AssignAttachingSmoothGroup(vertex);
                    }

                    this.poly = p;
                }
            }

            /// <summary>
            /// Builds a polygon from the loop's own points only for a loop with no children, more
            /// than two points and a centroid inside its path. Each point must have neighbour
            /// directions summing toward the centroid and a dot product above the cosine of
            /// Curve.AngleThreshold plus 0.1 degree. If any point fails, nothing is built and the
            /// caller uses a bounding quad.
            /// </summary>
            void CreatePolyFromOwnPts(Component component, SkinMaterial sm)
            {
                if (children.Count == 0 && points.Length > 2)
                {

                    Vector3 center = Vector3.Zero;
                    foreach (Vector3 p in points)
                    {
                        center += p;
                    }
                    center /= points.Length;
                    if (region.IsVisible(center.X, center.Z))
                    {

                        float deltaAngleMax = Curve.AngleThreshold + Geometry.DegreeToRadian(0.1f);
                        float thresholdCos = (float)Math.Cos(deltaAngleMax);

                        bool isOwnPtsPoly0 = true;

                        for (int i = 0; i < points.Length; i++)
                        {
                            bool isReflex = false;

                            int iToTheLeft = (points.Length + i - 1) % points.Length;
                            int iToTheRight = (i + 1) % points.Length;

                            Vector3 pToTheLeft = points[iToTheLeft];
                            Vector3 pToItself = points[i];
                            Vector3 pToTheRight = points[iToTheRight];

                            Vector3 dirA = My3DUtil.NormalizeVector3(pToTheLeft - pToItself);
                            Vector3 dirB = My3DUtil.NormalizeVector3(pToTheRight - pToItself);

                            if (Vector3.Dot(center - pToItself, dirA + dirB) > 0)
                            {
                                if (Vector3.Dot(dirA, dirB) > thresholdCos)
                                {
                                    isReflex = true;
                                }
                            }

                            if (!isReflex)
                            {
                                isOwnPtsPoly0 = false;
                                break;
                            }
                        }

                        if (isOwnPtsPoly0)
                        {
                            Polygon p = new Polygon(component);
                            component.AddPolyIntoArray(p);
                            p.skinMaterial = sm;

                            Vertex[] vs = new Vertex[points.Length];
                            for (int i = 0; i < points.Length; i++)
                            {
                                Vertex v0 = new Vertex(component);
                                component.AddVertexIntoArray(v0);
                                component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX.X = points[i].X;
                                component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX.Y = points[i].Z;
                                component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX.Z = 0;
                                vs[i] = v0;
                            }

                            ArrayList edges = new ArrayList();

                            for (int i = 0; i < points.Length; i++)
                            {
                                Edge e = new Edge(component);
                                component.AddEdgeIntoArray(e);

                                Vertex v0 = (Vertex)vs[i];
                                Vertex v1 = (Vertex)vs[(i + 1) % vs.Length];

                                BaseEdge.SetVertA(e, v0);
                                BaseEdge.SetVertB(e, v1);
                                BaseVertex.AddEdge(v0, e);
                                BaseVertex.AddEdge(v1, e);

                                edges.Add(e);
                            }

                            BasePolygon.SetPolygonVertices(p, vs);
                            BasePolygon.AssignEdges(p, edges);

                            foreach (Edge e in edges)
                            {
                                BaseEdge.SetPolyA(e, p);
                            }

                            foreach (Vertex v in vs)
                            {
                                VertexSmoothGroup s = new VertexSmoothGroup();
                                VertexSmoothGroup.AddPoly(ref s, p);
                                BaseVertex.AddSmoothGroup(v, ref s);

                                VertexAttachingGroup ag = new VertexAttachingGroup();
                                VertexAttachingGroup.AddPoly(ref ag, p);
                                BaseVertex.AddAttachingGroup(v, ref ag);
                                BaseVertex.AssignAttachingSmoothGroup(v);
                            }

                            {
                                // A polygon whose average normal has positive Z is flipped, so
                                // own-points polygons face negative Z.
                                if (Vector3.Dot(BasePolygon.GetAverageNormal(p), new Vector3(0, 0, 1)) > 0)
                                {
                                    ArrayList ps = new ArrayList();
                                    ps.Add(p);
                                    Util.FlipPolygons(component, ps);
                                }
                            }

                            this.poly = p;
                            this.isOwnPtsPoly = true;
                        }
                    }
                }
            }
            /// <summary>
            /// Returns the polygons enclosed by this loop's cut ring. A common result edge is found
            /// between each pair of consecutive holders; if one pair has none, null is returned. A
            /// flood fill then starts from polygon A of the first ring edge and never crosses ring
            /// edges. If it reaches an open edge it started outside, so the complement within polys
            /// is returned instead.
            /// </summary>
            public ArrayList RetrieveContainedPolys(ArrayList polys)
            {
                if (fcphs != null && fcphs.Count > 1)
                {
                    #region form faceCut facets

                    ArrayList faceCutEdges = new ArrayList();
                    for (int i = 0; i < fcphs.Count; i++)
                    {
                        ModelDesigner.FaceCutPointHolder fcph0 = (ModelDesigner.FaceCutPointHolder)fcphs[i];
                        ModelDesigner.FaceCutPointHolder fcph1 = (ModelDesigner.FaceCutPointHolder)fcphs[(i + 1) % fcphs.Count];
                        if (fcph0.resultEdges != null && fcph1.resultEdges != null)
                        {
                            bool foundFaceCutEdge = false;
                            Edge faceCutEdge = null;

                            foreach (Edge e0 in fcph0.resultEdges)
                            {
                                foreach (Edge e1 in fcph1.resultEdges)
                                {
                                    if (e1 == e0)
                                    {
                                        foundFaceCutEdge = true;
                                        faceCutEdge = e0;
                                        break;
                                    }
                                }
                                if (foundFaceCutEdge)
                                {
                                    break;
                                }
                            }
                            if (!foundFaceCutEdge)
                            {
                                return null;
                            }
                            faceCutEdges.Add(faceCutEdge);
                        }
                    }

                    #endregion

                    // The flood fill runs only when every pair produced an edge.
                    if (faceCutEdges.Count == fcphs.Count) // to protect the following code.
                    {
                        resultEdges = faceCutEdges;
                        Edge faceCutEdge0 = (Edge)faceCutEdges[0];

                        if (BaseEdge.GetPolyA(faceCutEdge0) != null)
                        {
                            #region clear general flag of all edges and polygons                        
                            foreach (Edge e in faceCutEdge0.component.ar_Edges)
                            {
                                if (e != null)
                                {
                                    e.generalFlag = false;
                                }
                            }
                            foreach (Edge e in faceCutEdges)
                            {
                                e.generalFlag = true;
                            }
                            foreach (Polygon p in polys)
                            {
                                p.generalFlag = false;
                            }
                            #endregion

                            BasePolygon pInner = BaseEdge.GetPolyA(faceCutEdge0);
                            bool shouldNotContain = false;
                            ArrayList polysContained = new ArrayList();

                            ArrayList polysHappenToBeProcessed = new ArrayList();
                            polysHappenToBeProcessed.Add(pInner);
                            pInner.generalFlag = true;

                            while (polysHappenToBeProcessed.Count > 0)
                            {
                                ArrayList polysToBeProcessedNext = new ArrayList();
                                foreach (Polygon p in polysHappenToBeProcessed)
                                {
                                    polysContained.Add(p);

                                    foreach (Edge e in BasePolygon.GetEdgeArray(p))
                                    {
                                        if (!e.generalFlag)
                                        {
                                            BasePolygon pInner1 = BaseEdge.GetPolyA(e);
                                            BasePolygon pOuter1 = BaseEdge.GetPolyB(e);

                                            if (pInner1 == null || pOuter1 == null)
                                            {
                                                shouldNotContain = true;
                                            }
                                            if (pInner1 != null && !pInner1.generalFlag)
                                            {
                                                pInner1.generalFlag = true;

                                                polysToBeProcessedNext.Add(pInner1);
                                            }
                                            if (pOuter1 != null && !pOuter1.generalFlag)
                                            {
                                                pOuter1.generalFlag = true;

                                                polysToBeProcessedNext.Add(pOuter1);
                                            }
                                        }
                                    }
                                }
                                polysHappenToBeProcessed = polysToBeProcessedNext;
                            }
                            if (shouldNotContain)
                            {
                                #region enumerate all the uncotained polygons

                                foreach (Polygon p in polys)
                                {
                                    p.generalFlag = true;
                                }
                                foreach (Polygon p in polysContained)
                                {
                                    p.generalFlag = false;
                                }

                                polysContained.Clear();
                                foreach (Polygon p in polys)
                                {
                                    if (p.generalFlag)
                                    {
                                        polysContained.Add(p);
                                    }
                                }

                                return polysContained;
                                #endregion
                            }
                            else
                            {
                                return polysContained;
                            }
                        }
                    }
                }
                return null;
            }
            /// <summary>
            /// All polygons start selected. The loop and its descendants are visited level by level
            /// with alternating marks: level 0 deselects what it encloses, level 1 (holes) selects
            /// again, level 2 deselects, and so on. What remains selected lies outside the outline
            /// or inside holes. If any level cannot report its enclosed polygons, nothing is
            /// recorded.
            /// </summary>
            public void RetrievePolysToRemove(ArrayList polys)
            {
                foreach (Polygon p in polys)
                {
                    p.selected = true;
                }

                ArrayList polyLinesToCheck = new ArrayList();

                polyLinesToCheck.Add(this);
                bool select = false;

                while (polyLinesToCheck.Count > 0)
                {
                    {
                        foreach (PolyLines pl1 in polyLinesToCheck)
                        {
                            ArrayList polysTEST = pl1.RetrieveContainedPolys(polys);
                            if (polysTEST == null || polysTEST.Count == 0)
                            {
                                polysToRemove.Clear();
                                return;
                            }
                            foreach (Polygon p in polysTEST)
                            {
                                p.selected = select;
                            }
                        }
                    }

                    select = !select;

                    ArrayList nextPolyLinesToCheck = new ArrayList();
                    foreach (PolyLines pl1 in polyLinesToCheck)
                    {
                        foreach (PolyLines pl2 in pl1.children)
                        {
                            if (!nextPolyLinesToCheck.Contains(pl2))
                            {
                                nextPolyLinesToCheck.Add(pl2);
                            }
                        }
                        polyLinesToCheck = nextPolyLinesToCheck;
                    }
                }

                foreach (Polygon p in polys)
                {
                    if (p.selected)
                    {
                        this.polysToRemove.Add(p);
                        p.selected = false;
                    }
                }
            }
            /// <summary>
            /// Same alternating levels as RetrievePolysToRemove, but each polygon is classified by
            /// the centroid of its first three vertices tested against the rectangle and path of
            /// each loop.
            /// </summary>
            public void RetrievePolysToRemove_Obselete(ArrayList polys)
            {
                foreach (Polygon p in polys)
                {
                    p.selected = true;
                }

                ArrayList polyLinesToCheck = new ArrayList();

                polyLinesToCheck.Add(this);

                bool select = false;

                while (polyLinesToCheck.Count > 0)
                {
                    foreach (Polygon p in polys)
                    {
                        BaseVertex[] vs = BasePolygon.GetVertexArray(p);
                        Vector3 pos = (p.component.ar_VertexGeometryInfos[vs[0].vertexIndexInArray].vPos_XXX
                            + p.component.ar_VertexGeometryInfos[vs[1].vertexIndexInArray].vPos_XXX
                            + p.component.ar_VertexGeometryInfos[vs[2].vertexIndexInArray].vPos_XXX) / 3;

                        foreach (PolyLines pl in polyLinesToCheck)
                        {
                            if (pl.rect.Contains(pos.X, pos.Y) && pl.region.IsVisible(pos.X, pos.Y))
                            {
                                p.selected = select;
                                break;
                            }
                        }
                    }

                    ArrayList nextPolyLinesToCheck = new ArrayList();
                    foreach (PolyLines pl in polyLinesToCheck)
                    {
                        foreach (PolyLines pl1 in pl.children)
                        {
                            if (!nextPolyLinesToCheck.Contains(pl1))
                            {
                                nextPolyLinesToCheck.Add(pl1);
                            }
                        }
                        polyLinesToCheck = nextPolyLinesToCheck;
                    }

                    select = !select;
                }


                foreach (Polygon p in polys)
                {
                    if (p.selected)
                    {
                        this.polysToRemove.Add(p);
                        p.selected = false;
                    }
                }
            }

            /// <summary>
            /// Edges along the loop and all its descendants, used as outline edges for the
            /// extrusion walls; an own-points polygon simply contributes its own edges.
            /// </summary>
            public ArrayList RetrieveResultEdges()
            {
                ArrayList edges = new ArrayList();


                if (isOwnPtsPoly)
                {
                    foreach (BaseEdge e in BasePolygon.GetEdgeArray(poly))
                    {
                        edges.Add(e);
                    }
                }
                else
                {
                    ArrayList pls = new ArrayList();

                    pls.Add(this);

                    while (pls.Count > 0)
                    {

                        foreach (PolyLines pl0 in pls)
                        {
                            foreach (Edge e in pl0.resultEdges)
                            {
                                edges.Add(e);
                            }
                        }

                        ArrayList pls1 = new ArrayList();
                        foreach (PolyLines pl0 in pls)
                        {
                            foreach (PolyLines pl01 in pl0.children)
                            {
                                if (!pls1.Contains(pl01))
                                {
                                    pls1.Add(pl01);
                                }
                            }
                            pls = pls1;
                        }
                    }
                }
                return edges;
            }

            /// <summary>
            /// Removes the bounding quad's polygon, four edges and four vertices, used when a cut
            /// is rolled back.
            /// </summary>
            public void RemoveGeometry(Component component)
            {
                component.RemovePolyFromArray(poly);
                component.RemoveEdgeFromArray(e0);
                component.RemoveEdgeFromArray(e1);
                component.RemoveEdgeFromArray(e2);
                component.RemoveEdgeFromArray(e3);
                component.RemoveVertexFromArray(v0);
                component.RemoveVertexFromArray(v1);
                component.RemoveVertexFromArray(v2);
                component.RemoveVertexFromArray(v3);
            }
        }
    }
}
