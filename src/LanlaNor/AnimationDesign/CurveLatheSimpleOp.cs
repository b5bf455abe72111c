using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The simple spline lathe tool, tied to its button and option panel. Each editable spline
    /// selected when the tool begins is spun about the world axis the panel picks (X, Y or Z,
    /// through the origin), in the panel's spin and curve segments, turns and move per turn
    /// along the axis; the previews follow the panel and Apply adds them to the scene, as the
    /// spline tube tool does.
    /// </summary>
    public class CurveLatheSimpleOp : BaseModelingOperation
    {
        CurveLatheSimpleCtrl Ctrl
        {
            get
            {
                return (CurveLatheSimpleCtrl)opControl;
            }
        }

        /// <summary>The profile splines and their lathe previews, index for index.</summary>
        private ArrayList profileCharacters = new ArrayList();
        private ArrayList createdCharacters = new ArrayList();
        private bool isInExitMode = false;
        private bool updateInWait = false;

        public CurveLatheSimpleOp(ModelDesigner modelDesigner)
            : this(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxLatheSimple, modelDesigner.mainForm.vertexModControl.curveLatheSimpleCtrl)
        {
        }

        /// <summary>The same tool on another button and panel (Spline Lathe).</summary>
        protected CurveLatheSimpleOp(ModelDesigner modelDesigner, CheckBox cbxControl, CurveLatheSimpleCtrl ctrl)
            : base(modelDesigner, cbxControl, ctrl)
        {
            gbxSettings = ctrl.gbxMain;
            Ctrl.onInputValueChanged += new CurveLatheSimpleCtrl.OnInputValueChanged(OnInputValueChanged);
            Ctrl.onInitializeMovePerTurnValue += new CurveLatheSimpleCtrl.OnInitializeMovePerTurnValue(OnInitializeMovePerTurnValue);
            Ctrl.cbxApplyClick += new CurveLatheSimpleCtrl.BtnClick(cbxApply_Click);
            Ctrl.btnEClick += new CurveLatheSimpleCtrl.BtnClick(btnE_Click);
            // the panel raises nothing for its axis and polygon options
            EventHandler optionChanged = delegate { OnInputValueChanged(); };
            Ctrl.rdbX.CheckedChanged += optionChanged;
            Ctrl.rdbY.CheckedChanged += optionChanged;
            Ctrl.rdbZ.CheckedChanged += optionChanged;
            Ctrl.cbxFlipPoly.CheckedChanged += optionChanged;
            Ctrl.cbxOrganic.CheckedChanged += optionChanged;
        }

        private void OnInputValueChanged()
        {
            updateInWait = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>A move per turn dragged up or down from zero starts at 1% of the current object's radius.</summary>
        private void OnInitializeMovePerTurnValue(int drag)
        {
            if (modelDesigner.CharacterCurrent != null && modelDesigner.CharacterCurrent.CharacterObject != null)
            {
                Ctrl.nudPtxPairMovePerTurn.Value = Math.Sign(drag) * 0.01f * modelDesigner.CharacterCurrent.CharacterObject.ObjectRadius;
            }
        }

        public override void Update()
        {
            if (updateInWait)
            {
                updateInWait = false;
                CreateObject(true);
            }
            base.Update();
        }

        /// <summary>Takes the selected editable splines as profiles (those kept by E stay) and builds the previews.</summary>
        public override void Begin()
        {
            ArrayList chars = new ArrayList();
            foreach (CharacterHolder ch in profileCharacters)
            {
                if (modelDesigner.meshSplineCharacters.Contains(ch))
                {
                    chars.Add(ch);
                }
            }
            profileCharacters = chars;
            if (!isInExitMode || profileCharacters.Count == 0)
            {
                foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableSplineCharacters)
                {
                    if (!profileCharacters.Contains(ch) && ((Curve)((CurveCharacter)ch.character).curves[0]).points.Count > 1)
                    {
                        profileCharacters.Add(ch);
                    }
                }
            }
            isInExitMode = false;
            CreateObject(true);
            base.Begin();
        }

        public override void Exit()
        {
            if (!isInExitMode)
            {
                ClearSetupInfo();
            }
            base.Exit();
        }

        private void ClearSetupInfo()
        {
            foreach (CharacterHolder ch in createdCharacters)
            {
                if (!modelDesigner.meshSplineCharacters.Contains(ch))
                {
                    ch.Dispose();
                }
            }
            profileCharacters.Clear();
            createdCharacters.Clear();
        }

        public override void RenderMesh()
        {
            foreach (CharacterHolder ch in createdCharacters)
            {
                ch.CharacterObject.Render();
            }
            base.RenderMesh();
        }

        private void cbxApply_Click(object sender, EventArgs e)
        {
            AddObjectIntoDesigner();
        }

        /// <summary>E: leaves the tool to edit the splines; the next start of the tool lathes the same ones.</summary>
        private void btnE_Click(object sender, EventArgs e)
        {
            if (createdCharacters.Count > 0)
            {
                isInExitMode = true;
                modelDesigner.CurrentOperation = null;
            }
        }

        /// <summary>As Spline Loft: Return applies unless the panel's tab cycling has the focus.</summary>
        public override void OnAppFormKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (!Ctrl.TabControlFocused)
                {
                    cbxApply_Click(null, null);
                    modelDesigner.changeFlags.selectionChanged = true;
                }
            }
            base.OnAppFormKeyDown(sender, e);
        }

        /// <summary>As Spline Loft: E does what the panel's E button does.</summary>
        public override void OnAppFormKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.E)
            {
                btnE_Click(null, null);
                modelDesigner.changeFlags.selectionChanged = true;
            }
            base.OnAppFormKeyUp(sender, e);
        }

        /// <summary>Rebuilds the previews from the panel's values.</summary>
        private void CreateObject(bool temporary)
        {
            foreach (CharacterHolder ch in createdCharacters)
            {
                ch.Dispose();
            }
            createdCharacters.Clear();
            foreach (CharacterHolder profile in profileCharacters)
            {
                if (!((CurveCharacter)profile.CharacterObject).curveVisible)
                {
                    continue;
                }
                try
                {
                    ArrayList materials = new ArrayList();
                    Component component = CreateComponent((CurveCharacter)profile.CharacterObject, materials);
                    CharacterHolder ch = CharacterHolder.CreateCharacter(modelDesigner, "Spline_Lathe", component, null, materials);
                    ch.CharacterObject.isSelectedForAnimationDesign = temporary;
                    ch.CharacterObject.drawInTransparent2 = temporary;
                    ch.CharacterObject.UpdateFrameMatrices();
                    component.characterHolder = ch;
                    // as the spline tube: "Hard E" keeps edges sharper than the hard edge angle, else all is smooth
                    ch.isOrganicType = !Ctrl.cbxOrganic.Checked;
                    component.UpdateMesh();
                    foreach (Vertex v in component.ar_Vertexs)
                    {
                        BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(v, Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle), false, false);
                    }
                    component.UpdateMesh();
                    ch.ComputeProfileData();
                    modelDesigner.UpdateCharacter(ch);
                    createdCharacters.Add(ch);
                }
                catch (Exception ex)
                {
                    if (graphicWindow.Debuging)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// The lathe of one profile: the profile divided into the curve segments (world space) is
        /// copied once per spin step, turned about the axis and moved along it; neighbouring copies
        /// are joined by quads. Profile points on the axis are shared by all copies (triangles
        /// there). One full turn with no move closes the lathe round.
        /// </summary>
        private Component CreateComponent(CurveCharacter profile, ArrayList materials)
        {
            Curve curve = (Curve)profile.curves[0];
            int curveSegs = (int)Ctrl.nudCurveSegs.Value;
            Vector3[] points;
            float[] posInCurve;
            ArrayList txMapValues, tangents, tangentsDT, smoothBreaks, refMatrices;
            CurveLatheOp.GetCurveDividPoints(profile, curve, curve.isEnclosed ? curveSegs : curveSegs + 1, true, null, false,
                out points, out posInCurve, out txMapValues, out tangents, out tangentsDT, out smoothBreaks, out refMatrices);

            Vector3 axis = Ctrl.rdbX.Checked ? Vector3.UnitX : (Ctrl.rdbZ.Checked ? Vector3.UnitZ : Vector3.UnitY);
            float turns = (float)Ctrl.nudNumTurn.Value;
            float movePerTurn = Ctrl.nudPtxPairMovePerTurn.Value;
            int steps = Math.Max(1, (int)Math.Round(Math.Abs(turns) * (int)Ctrl.nudSpinSegs.Value));
            bool closedRound = Math.Abs(turns) == 1f && movePerTurn == 0f;
            int numCopies = closedRound ? steps : steps + 1;
            int n = points.Length;

            Component component = new Component();
            SkinMaterial skinMat = CreateBasicObjectOp.GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
            materials.Add(skinMat);
            component.AllocateNewGeometryInMemory(numCopies * n, 2 * (numCopies + 1) * n, numCopies * n);
            Vertex[,] verts = new Vertex[numCopies, n];
            for (int r = 0; r < numCopies; r++)
            {
                float t = turns * r / steps;
                Matrix m = Matrix.RotationAxis(axis, 2f * (float)Math.PI * t) * Matrix.Translation(axis * (movePerTurn * t));
                for (int k = 0; k < n; k++)
                {
                    Vector3 p = points[k];
                    if (r > 0 && (p - Vector3.Dot(p, axis) * axis).Length() < My3DUtil.generalSnapRange)
                    {
                        verts[r, k] = verts[0, k];
                        continue;
                    }
                    verts[r, k] = new Vertex(component);
                    component.AddVertexIntoArray(verts[r, k]);
                    component.ar_VertexGeometryInfos[verts[r, k].vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(p, m);
                }
            }
            for (int r = 0; r < (closedRound ? numCopies : numCopies - 1); r++)
            {
                int r2 = (r + 1) % numCopies;
                for (int k = 0; k < (curve.isEnclosed ? n : n - 1); k++)
                {
                    int k2 = (k + 1) % n;
                    ArrayList corners = new ArrayList();
                    foreach (Vertex v in new Vertex[] { verts[r, k], verts[r, k2], verts[r2, k2], verts[r2, k] })
                    {
                        if (!corners.Contains(v))
                        {
                            corners.Add(v);
                        }
                    }
                    if (corners.Count < 3)
                    {
                        continue;
                    }
                    if (Ctrl.cbxFlipPoly.Checked)
                    {
                        corners.Reverse();
                    }
                    Polygon poly;
                    Util.CreatePolygon(component, corners, null, out poly);
                    poly.skinMaterial = skinMat;
                }
            }
            component.TidyUpSubobjectArrays();
            return component;
        }

        /// <summary>Apply: the lathes, built once more from the panel, join the scene and become the selection.</summary>
        private void AddObjectIntoDesigner()
        {
            CreateObject(false);
            if (createdCharacters.Count > 0)
            {
                ArrayList newCharacters = new ArrayList(createdCharacters);
                foreach (CharacterHolder ch in newCharacters)
                {
                    ch.creating = false;
                    ch.modified = true;
                }
                CharacterHolder.AddCharactersIntoDesigner(modelDesigner, newCharacters, false);
                profileCharacters.Clear();
                createdCharacters.Clear();
                if (modelDesigner.currentOperation == this)
                {
                    modelDesigner.CurrentOperation = null;
                }
                modelDesigner.sceneExplorerControl.UnselectAllHierarchyGroups();
                CurveTubeOp.SelectObjects(modelDesigner, newCharacters);
            }
        }
    }
}
