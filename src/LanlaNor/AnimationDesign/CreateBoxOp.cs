using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Creates box objects: a closed box of quads with a segment count along each side, centred on
    /// its origin. Width runs along Z, length along X and height along Y. Besides the tool it builds
    /// boxes for code (lattices for the paste and projection tools) and the environment sky box.
    /// </summary>
    public class CreateBoxOp : CreateBasicObjectOp
    {
        /// <summary>Edge length of the sky box; large enough to enclose the scene seen from the camera.</summary>
        public static float SkyBoxSize = 20000f;

        float width = 100f;
        float length = 100f;
        float height = 100f;
        int widthSegs = 1;
        int lengthSegs = 1;
        int heightSegs = 1;
        bool facingInward;
        /// <summary>The next box carries a lattice (the panel's "Create as lattice object", or Create's asLattice).</summary>
        bool asLattice;

        BoxParamControl Ctrl
        {
            get { return modelDesigner.mainForm.bodyModControl.boxParamControl; }
        }

        protected override bool Organic
        {
            get { return !Ctrl.cbxOrganic.Checked; }
            set { Ctrl.cbxOrganic.Checked = !value; }
        }

        protected override bool UsingSnapPtNormal { get { return Ctrl.UsingSnapNormal; } }

        protected override bool DropToCreate { get { return Ctrl.DropToCreate; } }

        public override bool TabControlFocused { get { return Ctrl.TabControlFocused; } }

        // The body panel has no box button; Begin/Exit tick this one, which no panel shows. The
        // box panel holds the sizes and segment counts, starting at the tool's box size.
        public CreateBoxOp(ModelDesigner modelDesigner)
            : base(modelDesigner, new System.Windows.Forms.CheckBox(), modelDesigner.mainForm.bodyModControl.boxParamControl)
        {
            this.objectName = "Box";
            gbxSettings = Ctrl.gbxParams;
            Ctrl.SizeW = width;
            Ctrl.SizeL = length;
            Ctrl.SizeH = height;
            Ctrl.create += new BoxParamControl.Create(this.CreateObject);
            Ctrl.onObjectParamValueChanged += new BoxParamControl.OnObjectParamValueChanged(this.OnObjectParamValueChanged);
            Ctrl.cbxReset.Click += new EventHandler(cbxReset_Click);
            Ctrl.onFacingOptionChanged += new BoxParamControl.OnFacingOptionChanged(this.OnFacingOptionChanged);
            Ctrl.nTxtPairWidth.primitiveCreator = this;
            Ctrl.nTxtPairLength.primitiveCreator = this;
            Ctrl.nTxtPairHeight.primitiveCreator = this;
        }

        /// <summary>Takes the sizes and segment counts of the next box from the box panel.</summary>
        void ReadParams()
        {
            Ctrl.GetBoxParams(out width, out length, out height, out widthSegs, out lengthSegs, out heightSegs);
            facingInward = false;
            asLattice = Ctrl.cbxCreateAsLatticeObject.Checked;
        }

        /// <summary>
        /// Creates a box from the panel values (the menu item and the panel's Create button). With
        /// the tool open and one of the panel's "in selected" options on, the box fills the
        /// bounding box of the selected objects (in the world or in the first one's frame) or of
        /// the selected polygons and edges; otherwise it stands at the origin.
        /// </summary>
        public override void CreateObject()
        {
            ReadParams();
            ReferenceMatrix refMatrix = null;
            float sizeX = 0, sizeY = 0, sizeZ = 0;
            if (modelDesigner.currentOperation == this && createdCharacter == null &&
                (Ctrl.createInSelectedObjectsBoundingBox || Ctrl.createInSelectedSubobjctsBoundingBox || Ctrl.createInSelectedObjectsWorldBoundingBox))
            {
                GetSelectionSpaceInfo(modelDesigner, Ctrl.createInSelectedObjectsWorldBoundingBox, Ctrl.createInSelectedObjectsBoundingBox,
                    Ctrl.createInSelectedSubobjctsBoundingBox, out sizeX, out sizeY, out sizeZ, out refMatrix);
            }
            if (refMatrix == null)
            {
                base.CreateObject();
                return;
            }
            // a flat selection still gives a solid: a missing side takes the largest other one
            float largest = Math.Max(sizeX, Math.Max(sizeY, sizeZ));
            if (largest > 0)
            {
                Ctrl.SizeL = sizeX > 0 ? sizeX : largest;
                Ctrl.SizeH = sizeY > 0 ? sizeY : largest;
                Ctrl.SizeW = sizeZ > 0 ? sizeZ : largest;
                ReadParams();
            }
            CreateTheObject(true);
            if (createdCharacter != null)
            {
                createdCharacter.CharacterObject.BaseMatrix = refMatrix.matrix;
                objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;
                SetFacing(createdCharacter);
                modelDesigner.CharacterCurrent = createdCharacter;
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>The box's mesh, with its lattice when one is asked for.</summary>
        protected override void CreateComponent(bool final, out Component component, out ArrayList materials)
        {
            base.CreateComponent(final, out component, out materials);
            if (asLattice)
            {
                BuildLattice(component);
            }
        }

        /// <summary>A changed panel value rebuilds the box just created.</summary>
        protected override void OnObjectParamValueChanged()
        {
            if (createdCharacter != null)
            {
                ReadParams();
                ArrayList materials = createdCharacter.GetMaterialList();
                Component component = (Component)createdCharacter.components[0];
                bool lattice = component.IsLatticeObject;
                component.Clear(false, false);
                CreateComponent(component, materials, true);
                if (lattice)
                {
                    BuildLattice(component);
                }
                component.UpdateMesh();
                createdCharacter.ComputeProfileData();
                createdCharacter.updatePolyScrRectRequired = true;
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>A typed size comes before the box stores it (see NTxtUnitPair.BeforeValueChanged): it is stored first, as the other tools do.</summary>
        public override void OnValueChanged(object sender, float valOld, float valNew)
        {
            ((NTxtUnitPair)sender).Value = valNew;
            OnObjectParamValueChanged();
            base.OnValueChanged(sender, valOld, valNew);
        }

        /// <summary>An undo step of the open tool keeps the panel's sizes; applying it rebuilds the box at them.</summary>
        protected override object RetrieveUndoRedoExtraData()
        {
            return new float[] { Ctrl.SizeW, Ctrl.SizeL, Ctrl.SizeH };
        }

        protected override void ApplyUndoRedoExtraData(object dataIn)
        {
            float[] sizes = (float[])dataIn;
            Ctrl.SizeW = sizes[0];
            Ctrl.SizeL = sizes[1];
            Ctrl.SizeH = sizes[2];
            OnObjectParamValueChanged();
        }

        protected override void OnCharacterCreated()
        {
            Ctrl.OnCharacterCreated();
        }

        protected override void OnToolBegin()
        {
            Ctrl.OnToolBegin();
        }

        protected override int FacingAxis
        {
            get { return base.FacingAxis; }
            set
            {
                Ctrl.SetFacingOptionsCheckState(value);
                base.FacingAxis = value;
            }
        }

        public override void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
        {
            Ctrl.OnVolumeScaleChanged(volumeScalePrev, volumeScaleCurrent);
        }

        public override void OnPreferenceCustomized()
        {
            Ctrl.OnPreferenceCustomized();
        }

        /// <summary>
        /// Builds a box from the given sizes and segment counts without adding it to the scene.
        /// With asLattice the box carries a lattice over its volume, one lattice point per grid
        /// crossing, and can deform other objects.
        /// </summary>
        public CharacterHolder Create(float width, float length, float height, int widthSegs, int lengthSegs, int heightSegs, bool asLattice)
        {
            return Create(width, length, height, widthSegs, lengthSegs, heightSegs, asLattice, false);
        }

        /// <summary>As above; with addIntoScene the box is also added into the designer's scene.</summary>
        public CharacterHolder Create(float width, float length, float height, int widthSegs, int lengthSegs, int heightSegs, bool asLattice, bool addIntoScene)
        {
            this.width = width;
            this.length = length;
            this.height = height;
            this.widthSegs = Math.Max(1, widthSegs);
            this.lengthSegs = Math.Max(1, lengthSegs);
            this.heightSegs = Math.Max(1, heightSegs);
            this.facingInward = false;
            this.asLattice = asLattice;
            Component component;
            ArrayList materials;
            CreateComponent(true, out component, out materials);
            CharacterHolder ch = CharacterHolder.CreateCharacter(modelDesigner, asLattice ? "Lattice" : objectName, component, null, materials, false, false, addIntoScene);
            if (ch != null && addIntoScene)
            {
                ch.modified = true;
                AddCharacterIntoDesigner(ch);
            }
            return ch;
        }

        /// <summary>
        /// The environment sky box: a large box around the origin with its faces turned inward, so
        /// it is seen from inside when the environment map is rendered. It is not part of the scene.
        /// </summary>
        public CharacterHolder CreateSkyBox()
        {
            this.width = this.length = this.height = SkyBoxSize;
            this.widthSegs = this.lengthSegs = this.heightSegs = 1;
            this.facingInward = true;
            Component component = new Component();
            ArrayList materials = new ArrayList();
            SkinMaterial skyMaterial = new SkinMaterial("SkyBox");
            // lit by itself: the sky shows its colour without scene lights
            skyMaterial.material = new Material();
            skyMaterial.material.Diffuse = (Color4)Color.White;
            skyMaterial.material.Ambient = (Color4)Color.Black;
            skyMaterial.material.Emissive = (Color4)Color.FromArgb(255, 150, 180, 220);
            materials.Add(skyMaterial);
            CreateComponent(component, materials, true);
            this.facingInward = false;
            CharacterHolder ch = CharacterHolder.CreateCharacter(modelDesigner, "SkyBox", component, null, materials, false, false, false);
            if (ch != null)
            {
                ch.character.FaceCullMode = Cull.None;
                ch.character.UpdateFrameMatrices();
            }
            return ch;
        }

        /// <summary>
        /// Builds the box surface. The grid points are (i, j, k) with i over the length segments
        /// (X), j over the height segments (Y) and k over the width segments (Z); only the points on
        /// the surface become vertices, shared by the faces that meet there.
        /// </summary>
        protected override void CreateComponent(Component component, ArrayList materials, bool final)
        {
            int nx = lengthSegs, ny = heightSegs, nz = widthSegs;
            if (!final && (nx * ny + ny * nz + nx * nz) > 10000)
            {
                componentSimplified = true;
                nx = ny = nz = 1;
            }
            else
            {
                componentSimplified = false;
            }
            PolysTop.Clear(); PolysBottom.Clear(); PolysLeft.Clear(); PolysRight.Clear(); PolysFront.Clear(); PolysBack.Clear();
            ArrayList[] sideLists = new ArrayList[] { PolysRight, PolysLeft, PolysTop, PolysBottom, PolysBack, PolysFront };

            // vertices on the surface of the (nx+1) x (ny+1) x (nz+1) grid
            int[,,] vIndex = new int[nx + 1, ny + 1, nz + 1];
            int vCount = 0;
            for (int i = 0; i <= nx; i++)
                for (int j = 0; j <= ny; j++)
                    for (int k = 0; k <= nz; k++)
                        vIndex[i, j, k] = IsOnSurface(i, j, k, nx, ny, nz) ? vCount++ : -1;
            component.ExpandVertexArray(vCount);
            for (int n = 0; n < vCount; n++)
            {
                component.AddVertexIntoArray(new Vertex(component));
            }
            for (int i = 0; i <= nx; i++)
                for (int j = 0; j <= ny; j++)
                    for (int k = 0; k <= nz; k++)
                        if (vIndex[i, j, k] > -1)
                        {
                            component.ar_VertexGeometryInfos[vIndex[i, j, k]].vPos_XXX = GridPosition(i, j, k, nx, ny, nz);
                        }

            // Faces: +X, -X, +Y, -Y, +Z, -Z. Each face walks a grid (u, v) with v x u pointing out
            // of the box, so the corner order (u,v), (u,v+1), (u+1,v+1), (u+1,v) faces outward.
            int[][] faceAxes = new int[][] { new int[] { 2, 1 }, new int[] { 1, 2 }, new int[] { 0, 2 }, new int[] { 2, 0 }, new int[] { 1, 0 }, new int[] { 0, 1 } };
            int[] faceFixedAxis = new int[] { 0, 0, 1, 1, 2, 2 };
            int[] counts = new int[] { nx, ny, nz };
            ArrayList polyCorners = new ArrayList();
            ArrayList polyFace = new ArrayList();
            ArrayList polyUVs = new ArrayList();
            for (int f = 0; f < 6; f++)
            {
                int ua = faceAxes[f][0], va = faceAxes[f][1], fa = faceFixedAxis[f];
                int fixedVal = (f % 2 == 0) ? counts[fa] : 0;
                for (int u = 0; u < counts[ua]; u++)
                {
                    for (int v = 0; v < counts[va]; v++)
                    {
                        int[][] uv = new int[][] { new int[] { u, v }, new int[] { u, v + 1 }, new int[] { u + 1, v + 1 }, new int[] { u + 1, v } };
                        if (facingInward)
                        {
                            Array.Reverse(uv);
                        }
                        int[] corners = new int[4];
                        float[] uvs = new float[8];
                        for (int c = 0; c < 4; c++)
                        {
                            int[] g = new int[3];
                            g[fa] = fixedVal;
                            g[ua] = uv[c][0];
                            g[va] = uv[c][1];
                            corners[c] = vIndex[g[0], g[1], g[2]];
                            uvs[c * 2] = (float)uv[c][0] / counts[ua];
                            uvs[c * 2 + 1] = 1 - (float)uv[c][1] / counts[va];
                        }
                        polyCorners.Add(corners);
                        polyFace.Add(f);
                        polyUVs.Add(uvs);
                    }
                }
            }

            // edges, one per pair of neighbouring surface vertices
            Hashtable edgeTable = new Hashtable();
            ArrayList edgePairs = new ArrayList();
            foreach (int[] corners in polyCorners)
            {
                for (int c = 0; c < 4; c++)
                {
                    long key = EdgeKey(corners[c], corners[(c + 1) % 4]);
                    if (!edgeTable.ContainsKey(key))
                    {
                        edgeTable[key] = edgePairs.Count;
                        edgePairs.Add(new int[] { corners[c], corners[(c + 1) % 4] });
                    }
                }
            }
            component.ExpandEdgeArray(edgePairs.Count);
            for (int n = 0; n < edgePairs.Count; n++)
            {
                Edge e = new Edge(component);
                component.AddEdgeIntoArray(e);
                int[] pair = (int[])edgePairs[n];
                component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertA = pair[0];
                component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertB = pair[1];
                BaseVertex.AddEdge(BaseEdge.GetVertA(e), e);
                BaseVertex.AddEdge(BaseEdge.GetVertB(e), e);
            }

            // polygons; the polygon walking an edge from vertA to vertB is its PolyA
            component.ExpandPolyArray(polyCorners.Count);
            for (int n = 0; n < polyCorners.Count; n++)
            {
                component.AddPolyIntoArray(new Polygon(component));
            }
            SkinMaterial boxMaterial = (SkinMaterial)materials[0];
            for (int n = 0; n < polyCorners.Count; n++)
            {
                Polygon p = (Polygon)component.ar_Polys[n];
                int[] corners = (int[])polyCorners[n];
                BaseEdge[] edges = new BaseEdge[4];
                BaseVertex[] verts = new BaseVertex[4];
                for (int c = 0; c < 4; c++)
                {
                    int a = corners[c], b = corners[(c + 1) % 4];
                    Edge e = (Edge)component.ar_Edges[(int)edgeTable[EdgeKey(a, b)]];
                    edges[c] = e;
                    verts[c] = (Vertex)component.ar_Vertexs[a];
                    if (component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertA == a)
                    {
                        BaseEdge.SetPolyA(e, p);
                    }
                    else
                    {
                        BaseEdge.SetPolyB(e, p);
                    }
                }
                BasePolygon.AssignEdges(p, edges);
                Polygon.SetPolygonVertices(p, verts);
                p.skinMaterial = boxMaterial;
                // one smooth group per side keeps the box's corners sharp
                int f = (int)polyFace[n];
                Polygon.AddSmoothGroup(p, f + 1);
                sideLists[f].Add(p);
            }

            // Each vertex gets a smooth group and a UV group per side it lies on.
            ArrayList[] sidePolysAtVertex = new ArrayList[vCount * 6];
            float[] sideUVsAtVertex = new float[vCount * 12];
            for (int n = 0; n < polyCorners.Count; n++)
            {
                int[] corners = (int[])polyCorners[n];
                float[] uvs = (float[])polyUVs[n];
                for (int c = 0; c < 4; c++)
                {
                    int slot = corners[c] * 6 + (int)polyFace[n];
                    if (sidePolysAtVertex[slot] == null)
                    {
                        sidePolysAtVertex[slot] = new ArrayList();
                    }
                    sidePolysAtVertex[slot].Add(component.ar_Polys[n]);
                    sideUVsAtVertex[slot * 2] = uvs[c * 2];
                    sideUVsAtVertex[slot * 2 + 1] = uvs[c * 2 + 1];
                }
            }
            for (int vi = 0; vi < vCount; vi++)
            {
                Vertex vert = (Vertex)component.ar_Vertexs[vi];
                ArrayList attachingGroups = new ArrayList();
                for (int f = 0; f < 6; f++)
                {
                    int slot = vi * 6 + f;
                    if (sidePolysAtVertex[slot] != null)
                    {
                        VertexSmoothGroup smoothGroup = new VertexSmoothGroup();
                        VertexSmoothGroup.AddPolys(ref smoothGroup, sidePolysAtVertex[slot]);
                        vert.AddSmoothGroup(ref smoothGroup);
                        VertexAttachingGroup attachingGroup = new VertexAttachingGroup();
                        VertexAttachingGroup.AssignPolys(ref attachingGroup, sidePolysAtVertex[slot]);
                        attachingGroup.u = sideUVsAtVertex[slot * 2];
                        attachingGroup.v = sideUVsAtVertex[slot * 2 + 1];
                        attachingGroups.Add(attachingGroup);
                    }
                }
                vert.ClearAttachingGroups();
                vert.AssignAttachingGroups(attachingGroups);
                vert.AssignAttachingSmoothGroup();
            }

            foreach (Edge e in component.ar_Edges)
            {
                component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].visibleAllTime = true;
            }
        }

        /// <summary>
        /// Gives the box a lattice over its whole volume: dimension 0 along X (length), 1 along Y
        /// (height), 2 along Z (width). Points on the surface are tied to the box's vertices.
        /// </summary>
        void BuildLattice(Component component)
        {
            int nx = lengthSegs, ny = heightSegs, nz = widthSegs;
            component.ar_LatticeVertexs = new LatticeVertex[nx + 1, ny + 1, nz + 1];
            // surface vertices were made in this same i, j, k order (see CreateComponent)
            int vCount = 0;
            for (int i = 0; i <= nx; i++)
                for (int j = 0; j <= ny; j++)
                    for (int k = 0; k <= nz; k++)
                    {
                        LatticeVertex lv = new LatticeVertex(component);
                        lv.x = i;
                        lv.y = j;
                        lv.z = k;
                        lv.vPos = GridPosition(i, j, k, nx, ny, nz);
                        if (IsOnSurface(i, j, k, nx, ny, nz))
                        {
                            lv.vertex = (Vertex)component.ar_Vertexs[vCount++];
                        }
                        component.ar_LatticeVertexs[i, j, k] = lv;
                    }
            component.lattice_length = length;
            component.lattice_height = height;
            component.lattice_width = width;
        }

        #region mouse

        /// <summary>
        /// A left drag spans the base of the box on the drag plane, as the plane tool's drag does;
        /// the release creates the box over it, as high as the shorter side of the base.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && createdCharacter == null && !DropToCreate)
            {
                DetectFirstDragePoint(e.X, e.Y);
            }
            base.OnMouseDown(sender, e);
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && dragStartPt != null)
            {
                DetectSecondDragePoint();
                graphicWindow.UpdateAllViews();
            }
            base.OnMouseMove(sender, e);
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && dragStartPt != null && dragSecondPt != null && createdCharacter == null && !DropToCreate)
            {
                // the second point in the drag frame, whose origin is the first point; the base
                // lies in its XZ plane
                Vector3 v = Vector3.TransformCoordinate(dragSecondPt.v, Matrix.Invert(dragMatrix));
                length = Math.Abs(v.X);
                width = Math.Abs(v.Z);
                height = Math.Min(length, width);
                if (height > 0)
                {
                    Ctrl.SizeL = length;
                    Ctrl.SizeW = width;
                    Ctrl.SizeH = height;
                    ReadParams();
                    CreateObject2();
                    if (createdCharacter != null)
                    {
                        Vector3 center = new Vector3(Math.Min(0, v.X) + length / 2, height / 2, Math.Min(0, v.Z) + width / 2);
                        createdCharacter.CharacterObject.BaseMatrix = Matrix.Translation(center) * dragMatrix;
                        dragStartPt = null;
                        dragSecondPt = null;
                        TidyUpObjectMatrix(createdCharacter);
                        objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;
                        graphicWindow.UpdateAllViews();
                    }
                }
            }
            if (e.Button == MouseButtons.Left)
            {
                dragStartPt = null;
                dragSecondPt = null;
            }
            base.OnMouseUp(sender, e);
        }

        #endregion

        static bool IsOnSurface(int i, int j, int k, int nx, int ny, int nz)
        {
            return i == 0 || i == nx || j == 0 || j == ny || k == 0 || k == nz;
        }

        Vector3 GridPosition(int i, int j, int k, int nx, int ny, int nz)
        {
            return new Vector3(-length / 2 + length * i / nx, -height / 2 + height * j / ny, -width / 2 + width * k / nz);
        }

        static long EdgeKey(int a, int b)
        {
            return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
        }
    }
}
