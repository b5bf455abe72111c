using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region random selection

        /// <summary>When set, region selections keep only a random share (randomSelectionRatio) of the hit elements.</summary>
        public bool randomSelectionEnabled;
        public float randomSelectionRatio = 0.5f;
        private Random randomSelectionRandom = new Random();

        /// <summary>
        /// With random selection on, replaces items by a new list holding each of its elements
        /// with the chance randomSelectionRatio; otherwise items is left as it is.
        /// </summary>
        public void ProcessRandomSelection(ref ArrayList items)
        {
            if (!this.randomSelectionEnabled || items == null || items.Count == 0)
            {
                return;
            }
            ArrayList kept = new ArrayList();
            foreach (object o in items)
            {
                if (this.randomSelectionRandom.NextDouble() < this.randomSelectionRatio)
                {
                    kept.Add(o);
                }
            }
            items = kept;
        }

        #endregion

        #region lattice

        /// <summary>Stores in each lattice point of component its grid indices in ar_LatticeVertexs.</summary>
        public static void SetLatticeArrayIndex(Component component)
        {
            if (component.ar_LatticeVertexs == null)
            {
                return;
            }
            for (int i = 0; i < component.ar_LatticeVertexs.GetLength(0); i++)
            {
                for (int j = 0; j < component.ar_LatticeVertexs.GetLength(1); j++)
                {
                    for (int k = 0; k < component.ar_LatticeVertexs.GetLength(2); k++)
                    {
                        LatticeVertex lv = component.ar_LatticeVertexs[i, j, k];
                        if (lv == null) continue;
                        lv.x = i;
                        lv.y = j;
                        lv.z = k;
                    }
                }
            }
        }

        #endregion

        #region self boolean

        /// <summary>
        /// Self boolean of a mesh: its selected polygons (or polysIn of componentIn) are moved into
        /// a second mesh, which is then unioned back into the rest (split false), or cut against
        /// it and added back so both sides are split along the intersection (split true). With
        /// componentIn null, every selected editable mesh with selected polygons is processed.
        /// </summary>
        public void SelfBoolean(bool split, Component componentIn, ArrayList polysIn)
        {
            ArrayList comps = new ArrayList();
            ArrayList polyLists = new ArrayList();
            if (componentIn != null)
            {
                ArrayList polys = polysIn != null ? polysIn : SelectedPolygonsOf(componentIn);
                if (polys.Count > 0 && polys.Count < componentIn.totalNumPolys)
                {
                    comps.Add(componentIn);
                    polyLists.Add(polys);
                }
            }
            else
            {
                foreach (CharacterHolder ch in this.AllSelectedEditableMeshCharacters)
                {
                    if (ch.isInstance) continue;
                    foreach (Component c in GetCombinableComponents(ch, false))
                    {
                        ArrayList polys = SelectedPolygonsOf(c);
                        if (polys.Count > 0 && polys.Count < c.totalNumPolys)
                        {
                            comps.Add(c);
                            polyLists.Add(polys);
                        }
                    }
                }
            }
            if (comps.Count == 0)
            {
                return;
            }

            ArrayList holders = new ArrayList();
            foreach (Component c in comps)
            {
                if (!holders.Contains(c.characterHolder)) holders.Add(c.characterHolder);
            }
            Cursor cursorPrev = mainForm.Cursor;
            mainForm.Cursor = Cursors.WaitCursor;
            graphicWindow.renderBlocked = true;
            undoRedoManager.CreateTemperary(split ? "Self boolean (split)" : "Self boolean (union)", null, holders);
            try
            {
                for (int i = 0; i < comps.Count; i++)
                {
                    Component c = (Component)comps[i];
                    ArrayList polys = (ArrayList)polyLists[i];
                    CharacterHolder ch = c.characterHolder;

                    // The second mesh is a scratch copy of the polygons in c's space (as Util.CopyComponent makes).
                    Component second = new Component();
                    second.frame = c.frame;
                    second.characterHolder = c.characterHolder;
                    AddPolyCopies(second, polys);
                    second.symmetryAxis = c.symmetryAxis;
                    second.symmetryWeld = c.symmetryWeld;

                    foreach (Polygon p in polys) p.selected = true;
                    Util.RemovePolygons(c, polys);
                    c.TidyUpSubobjectArrays();
                    c.UpdateMesh();

                    if (split)
                    {
                        Util.DoMeshBoolean(c, second, this.BooleanFullConnectionLines, false, false, false, false, false, false, false, false, false, true, false, false, false);
                        // The split pieces of the second mesh go back into c.
                        Util.DoMeshBoolean(c, second, this.BooleanFullConnectionLines, true, true, true, false, false, false, false, false, false, false, false, false, false);
                    }
                    else
                    {
                        Util.DoMeshBoolean(c, second, this.BooleanFullConnectionLines, false, false, true, false, false, false, false, false, false, false, false, false, false);
                    }
                    second.Dispose();
                    c.TidyUpSubobjectArrays();
                    c.UpdateMesh();
                    Util.RemoveFaceInfoData(c);
                    c.SynclonizeSelectionByComponent();
                    ch.ComputeProfileData();
                    ch.modified = true;
                    Component.ClearVertexSmoothGroupInfoRecord(ch.components);
                }
                undoRedoManager.ConfirmTemperaryKey();
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(e.ToString());
                undoRedoManager.RecoverFromTemperaryKey();
            }
            graphicWindow.renderBlocked = false;
            mainForm.Cursor = cursorPrev;
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>The selected polygons of component.</summary>
        private static ArrayList SelectedPolygonsOf(Component component)
        {
            ArrayList polys = new ArrayList();
            foreach (Polygon p in component.ar_Polys)
            {
                if (p != null && p.selected) polys.Add(p);
            }
            return polys;
        }

        #endregion

        #region GUI

        /// <summary>
        /// Shows in the View, Selection and Geometry menus only the sections of mode: a section
        /// starts at one of the Object/Mesh/Polygon/Edge/Vertex/Spline "Commands n Tools" or
        /// "Selections" items and runs up to the next one (the Selection menu's last section up to
        /// the separator before the loop selections); items before the first section, the loop
        /// and later selections and the spline section stay shown.
        /// </summary>
        public void SetGUIBaseOnObjectMode_MenuItem(ObjectMode mode)
        {
            // The section headers are told by their captions ("Polygon Commands n Tools", "Polygon Selections", ...).
            Hashtable headerModes = new Hashtable();
            headerModes["Object"] = ObjectMode.body;
            headerModes["Mesh"] = ObjectMode.component;
            headerModes["Polygon"] = ObjectMode.polygon;
            headerModes["Edge"] = ObjectMode.edge;
            headerModes["Vertex"] = ObjectMode.vertex;
            headerModes["Spline"] = ObjectMode.none;
            MenuItem[] tops = { mainForm.mnuView, mainForm.mnuModelingSelections, mainForm.mnuGeometry };
            foreach (MenuItem top in tops)
            {
                object current = null;
                for (int i = 0; i < top.MenuItems.Count; i++)
                {
                    MenuItem mi = top.MenuItems[i];
                    string[] words = (mi.Text ?? string.Empty).Split(' ');
                    if (words.Length > 1 && headerModes.ContainsKey(words[0]) && (mi.Text.EndsWith(" Commands n Tools") || mi.Text.EndsWith(" Selections")))
                    {
                        current = headerModes[words[0]];
                    }
                    else if (i + 1 < top.MenuItems.Count && top.MenuItems[i + 1] == mainForm.mnuContextualLoopSelectionGap)
                    {
                        current = null;
                    }
                    if (current != null)
                    {
                        ObjectMode sectionMode = (ObjectMode)current;
                        mi.Visible = sectionMode == mode || sectionMode == ObjectMode.none;
                    }
                }
            }
        }

        /// <summary>Opens (or closes) the boolean stack tool in mesh mode, as the boolean tool.</summary>
        private void OpenBooleanStackTool() { OpenTool(this.booleanStackOp, ObjectMode.component, true, false); }

        /// <summary>HUD line of the path selection tool while it is active, else null.</summary>
        public string StrPathSelect
        {
            get
            {
                if (this.edgePathSelectOp == null || this.currentOperation != this.edgePathSelectOp)
                {
                    return null;
                }
                EdgePathSelectCtrl ctrl = mainForm.edgeModControl.edgePathSelectCtrl;
                return "Path select: length " + ctrl.Length + ", gap " + ctrl.Gap + ", offset " + ctrl.Offset;
            }
        }

        /// <summary>Applies changed GUI scale values that take effect at once (toolbar icons) and redraws.</summary>
        public void UpdateOnGeneralScaleValueChanged()
        {
            mainForm.SetTooBarIconSize();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>The user tool window commands take their names and menu captions from the renamed panels again.</summary>
        public void OnUserToolsWindowNameChanged()
        {
            foreach (ShortCutOperation op in this.shortCutToolManager.shortCutWindows)
            {
                op.SetHotKeys(op.GetHotKeys());
            }
        }

        #endregion

        #region parameter commands

        /// <summary>
        /// Value input of the P_ command being run (its fields separated by semicolons, in the
        /// order of the command's strInputParamFormat), set by whoever runs the command.
        /// </summary>
        public string paramsInputString;

        /// <summary>The trimmed fields of paramsInputString.</summary>
        private string[] ParamsInputFields()
        {
            string[] fields = (this.paramsInputString ?? string.Empty).Split(';');
            for (int i = 0; i < fields.Length; i++)
            {
                fields[i] = fields[i].Trim();
            }
            return fields;
        }

        private static bool ParamBool(string[] fields, int index, bool defaultValue)
        {
            bool b;
            return index < fields.Length && bool.TryParse(fields[index], out b) ? b : defaultValue;
        }

        private static float ParamFloat(string[] fields, int index, float defaultValue)
        {
            float f;
            return index < fields.Length && float.TryParse(fields[index], out f) ? f : defaultValue;
        }

        private static string ParamString(string[] fields, int index)
        {
            return index < fields.Length ? fields[index] : string.Empty;
        }

        /// <summary>P_Show/Hide User Windows: "Show(bool); Word(string)".</summary>
        public void ShowHideUserWindows_Params()
        {
            string[] fields = ParamsInputFields();
            mainForm.ShowHideUserWindowsWithWord(ParamString(fields, 1), ParamBool(fields, 0, false));
        }

        /// <summary>P_Show/Hide User Group: "Show(bool); GroupIDs(string)", the IDs separated by spaces.</summary>
        public void ShowHideUserWindowGroup_Params()
        {
            string[] fields = ParamsInputFields();
            bool show = ParamBool(fields, 0, false);
            ArrayList ids = new ArrayList(ParamString(fields, 1).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            foreach (UserToolWindowControl w in mainForm.userToolWindowControls)
            {
                bool changed = false;
                foreach (UserToolWindowControl.ToolGroup g in w.toolGroups)
                {
                    if (ids.Contains(g.Id))
                    {
                        g.hiddenAllTime = !show;
                        changed = true;
                    }
                }
                if (changed)
                {
                    UserToolWindowControl.ButtonSettingChanged = true;
                    w.RelocateControls();
                    w.Invalidate(true);
                }
            }
        }

        /// <summary>P_Show/Hide User Button: "Show(bool); ButtonIDs(string)", the IDs separated by spaces.</summary>
        public void ShowHideUserWindowButton_Params()
        {
            string[] fields = ParamsInputFields();
            bool show = ParamBool(fields, 0, false);
            ArrayList ids = new ArrayList(ParamString(fields, 1).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            foreach (UserToolWindowControl w in mainForm.userToolWindowControls)
            {
                bool changed = false;
                foreach (UserToolWindowControl.ToolGroup g in w.toolGroups)
                {
                    foreach (UserToolWindowControl.ToolButton tb in g.toolBtns)
                    {
                        if (ids.Contains(tb.strID))
                        {
                            tb.visible2 = show;
                            changed = true;
                        }
                    }
                }
                if (changed)
                {
                    UserToolWindowControl.ButtonSettingChanged = true;
                    w.RelocateControls();
                    w.Invalidate(true);
                }
            }
        }

        /// <summary>P_Select Concave/Convex Polygons: "Concave(bool)", selects the concave or the convex quads.</summary>
        public void SelectConcaveConvexPolygons_Params()
        {
            if (ParamBool(ParamsInputFields(), 0, true))
                SelectConcavePolys();
            else
                SelectConvexPolys();
        }

        /// <summary>
        /// P_Select Retopo Offset Polygons: "Offset(float)". Selects the polygons whose centre lies
        /// farther than Offset from the retopology reference surface, measured along the polygon
        /// normal, and those whose normal line misses the reference.
        /// </summary>
        public void SelectRetopoOffsetPolygons_Params()
        {
            if (!sceneExplorerControl.HasRetopoReferenceObject)
            {
                return;
            }
            float offset = Math.Abs(ParamFloat(ParamsInputFields(), 0, 0f));
            SelectPolygonsWhere(delegate (Polygon p)
            {
                BaseVertex[] pv = BasePolygon.GetVertexArray(p);
                if (pv.Length < 3) return false;
                Vector3 center = Vector3.Zero;
                foreach (BaseVertex v in pv) center += BaseVertex.ComputeWorldPosition(v);
                center *= 1f / pv.Length;
                Vector3 p0 = BaseVertex.ComputeWorldPosition(pv[0]);
                Vector3 normal = Vector3.Cross(BaseVertex.ComputeWorldPosition(pv[1]) - p0, BaseVertex.ComputeWorldPosition(pv[2]) - p0);
                if (normal.Length() == 0f) return false;
                normal.Normalize();
                Vector3 hit;
                if (!sceneExplorerControl.GetNonScreenIntersectPoint(center, normal, out hit)) return true;
                return Vector3.Distance(hit, center) > offset;
            }, "Select Retopo Offset Polygons");
        }

        /// <summary>
        /// P_SetClipPlanes: "AppAutoSet(bool); AppAutoSetFarPlane(bool); NearPlane(float);
        /// FarPlane(float); NearPlaneScale(float); FarPlaneScale(float)" for the selected viewport;
        /// a value of 0 leaves that setting unchanged.
        /// </summary>
        public void ViewportClipPlanes_Params()
        {
            AbstractGraphicWindow.PresentTarget target = graphicWindow.selectedPresentTarget;
            if (target == null)
            {
                return;
            }
            string[] fields = ParamsInputFields();
            target.usingUserClippingPlanes = !ParamBool(fields, 0, !target.usingUserClippingPlanes);
            target.computeAutoFarClipPlaneBaseOnSceneObjects = ParamBool(fields, 1, target.computeAutoFarClipPlaneBaseOnSceneObjects);
            float nearPlane = ParamFloat(fields, 2, 0f);
            float farPlane = ParamFloat(fields, 3, 0f);
            float nearScale = ParamFloat(fields, 4, 0f);
            float farScale = ParamFloat(fields, 5, 0f);
            if (nearPlane != 0f) target.nearViewPlanePos = nearPlane;
            if (farPlane != 0f) target.farViewPlanePos = farPlane;
            if (nearScale != 0f) AbstractGraphicWindow.PresentTarget.NearPlaneScale = nearScale;
            if (farScale != 0f) AbstractGraphicWindow.PresentTarget.FarPlaneScale = farScale;
            target.RefreshProjectionMatrix();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>P_Create Cylinder: "Radius1; Radius2; Length; Slices; Stacks; Caps; QuadCap", as the cylinder tool's settings are written.</summary>
        public void CreateCylinder_Params()
        {
            string[] fields = ParamsInputFields();
            createCylinderOp.Create(ParamFloat(fields, 0, 50f), ParamFloat(fields, 1, 50f), ParamFloat(fields, 2, 100f), (int)ParamFloat(fields, 3, 16f),
                (int)ParamFloat(fields, 4, 1f), (int)ParamFloat(fields, 5, 1f), ParamBool(fields, 6, false));
        }

        /// <summary>P_Create Sphere: "Radius; Slices; Stacks; QuadCap".</summary>
        public void CreateSphere_Params()
        {
            string[] fields = ParamsInputFields();
            createSphereOp.Create(ParamFloat(fields, 0, 50f), (int)ParamFloat(fields, 1, 16f), (int)ParamFloat(fields, 2, 8f), ParamBool(fields, 3, false));
        }

        /// <summary>P_Create Plane: "Width; Length; WidthSegs; LengthSegs".</summary>
        public void CreatePlane_Params()
        {
            string[] fields = ParamsInputFields();
            createPlaneOp.Create(ParamFloat(fields, 0, 100f), ParamFloat(fields, 1, 100f), (int)ParamFloat(fields, 2, 1f), (int)ParamFloat(fields, 3, 1f));
        }

        /// <summary>P_Create Torus: "Radius1; Radius2; Slides; Rings".</summary>
        public void CreateTorus_Params()
        {
            string[] fields = ParamsInputFields();
            createTorusOp.Create(ParamFloat(fields, 0, 20f), ParamFloat(fields, 1, 50f), (int)ParamFloat(fields, 2, 16f), (int)ParamFloat(fields, 3, 8f));
        }

        /// <summary>P_Create GeoSphere: "Radius; Level; Icosa; Octa; Tetra".</summary>
        public void CreateGeoSphere_Params()
        {
            string[] fields = ParamsInputFields();
            createGeoSphereOp.Create(ParamFloat(fields, 0, 50f), (int)ParamFloat(fields, 1, 2f), ParamBool(fields, 2, true), ParamBool(fields, 3, false), ParamBool(fields, 4, false));
        }

        /// <summary>P_Create NGon: "Radius1; Radius2; Sides".</summary>
        public void CreateNGon_Params()
        {
            string[] fields = ParamsInputFields();
            createNGonOp.Create(ParamFloat(fields, 0, 50f), ParamFloat(fields, 1, 50f), (int)ParamFloat(fields, 2, 6f));
        }

        #endregion
    }
}
