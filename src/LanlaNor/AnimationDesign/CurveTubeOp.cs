/*
 * Builds tube meshes along the selected spline curves, shows them as translucent previews, and
 * adds them to the scene when the user applies. Begin gathers the path curves into pathCharacters.
 * CreateObject disposes the old previews and builds one preview per visible path through
 * CreateCharacter and CreateComponent, which hand the sweep itself to
 * CurveSlideOp.CreateComponent_Static using values read live from the curveTubeCtrl panel. Panel
 * events either set updateInWait, so the rebuild happens in the next Update, or rebuild at once.
 * AddObjectIntoDesigner finalizes the previews, walking createdCharacters, arSplinePoints and
 * arSplineClosed by the same index.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
   public class CurveTubeOp:BaseModelingOperation
   {
      /// <summary>
      /// These properties read the panel controls on every access, so each rebuild uses whatever
      /// values the controls hold at that moment.
      /// </summary>
      private float numTwist { get { return (float)modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudNumTwist.Value; } }
      private float numRotation { get { return (float)modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudNumRotation.Value; } }
      private float TubeRadius { get { return modelDesigner.mainForm.vertexModControl.curveTubeCtrl.TubeRadius; } }
      private bool ScaleAtLineListCorners { get { return modelDesigner.mainForm.vertexModControl.curveTubeCtrl.ScaleAtLineListCorners; } }
      private bool generateSplineObject { get { return modelDesigner.mainForm.vertexModControl.curveTubeCtrl.GenerageSpline; } }
      private bool flipPoly { get { return modelDesigner.mainForm.vertexModControl.curveTubeCtrl.cbxFlipPoly.Checked; } }
      private bool UsingSplineTangentSpaceMatrix { get { return modelDesigner.mainForm.vertexModControl.curveTubeCtrl.UsingSplineTangentSpaceMatrix; } }
      private bool AutoOrient { get { return modelDesigner.mainForm.vertexModControl.curveTubeCtrl.AutoOrient; } }

      public override bool ItemSelectionOpLocked { get { return false; } }
      public override bool ShortCutKeyDisabled { get { return true; } }
      /// <summary>
      /// OnAppFormKeyDown checks this so that Enter does not apply the tube while a panel tab
      /// control has focus.
      /// </summary>
      public override bool TabControlFocused { get { return modelDesigner.mainForm.vertexModControl.curveTubeCtrl.TabControlFocused; ; } }
      /// <summary>
      /// Returns true while any of the R, S, M, T or P keys is held, which blocks clearing the item
      /// selection during those key actions; otherwise the base class decides.
      /// </summary>
      public override bool ItemClearActionDisabled
      {
         get
         {
            if (modelDesigner.mainForm.Key_R_Down || modelDesigner.mainForm.Key_S_Down
               || modelDesigner.mainForm.Key_M_Down || modelDesigner.mainForm.Key_T_Down || modelDesigner.mainForm.Key_P_Down)
            {
               return true;
            }
            return base.ItemClearActionDisabled;
         }
      }
      public override bool ShowSplineVertex { get { return true; } }
      public override bool SplineVertexHighlightBlocked { get { return false; } }
      public override bool IsInSplineVertexMode
      {
         get
         {
            return true;
         }
      }
      /// <summary>
      /// pathCharacters is the curve characters to define curve path
      /// </summary>
      private ArrayList pathCharacters = new ArrayList();
      /// <summary>
      /// Holds the preview characters built by CreateObject. Each successful build also adds one
      /// entry to arSplinePoints and one to arSplineClosed, so index i in all three lists refers to
      /// the same path curve.
      /// </summary>
      private ArrayList createdCharacters = new ArrayList();
      private ArrayList arSplinePoints = new ArrayList();
      private ArrayList arSplineClosed = new ArrayList();
      /// <summary>
      /// Set by btnE_Click. While it is true, Exit keeps the paths and previews, and the next Begin
      /// reuses the kept paths instead of taking the current selection.
      /// </summary>
      private bool isInExitMode = false;

      /// <summary>
      /// Wires the panel events to this operation. Radius, axis and input changes defer a rebuild
      /// to Update, Flip Poly rebuilds immediately, Apply commits the previews, and the E button
      /// ends the operation in exit mode.
      /// </summary>
      public CurveTubeOp(ModelDesigner modelDesigner)
         : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxTube, modelDesigner.mainForm.vertexModControl.curveTubeCtrl)
      {
         helpKeyString = @"Topics\Modeling\Vertex Section\Spline Vertex\Spline Slide.htm";

         gbxSettings = this.modelDesigner.mainForm.vertexModControl.curveTubeCtrl.gbxMain;
         itemSelectionOpLocked = true;
         hideVertexRender = true;

         this.modelDesigner.mainForm.vertexModControl.curveTubeCtrl.onLineListCornerScaleOptionChanged += new CurveTubeCtrl.OnLineListCornerScaleOptionChanged(OnLineListCornerScaleOptionChanged);
         this.modelDesigner.mainForm.vertexModControl.curveTubeCtrl.onConstraintAxisChanged += new CurveTubeCtrl.OnConstraintAxisChanged(OnConstraintAxisChanged);
         this.modelDesigner.mainForm.vertexModControl.curveTubeCtrl.onInputValueChanged += new CurveTubeCtrl.OnInputValueChanged(OnInputValueChanged);

         modelDesigner.mainForm.vertexModControl.curveTubeCtrl.cbxApplyClick += new CurveTubeCtrl.BtnClick(cbxApply_Click);
         modelDesigner.mainForm.vertexModControl.curveTubeCtrl.btnEClick += new CurveTubeCtrl.BtnClick(btnE_Click);
         modelDesigner.mainForm.vertexModControl.curveTubeCtrl.cbxFlipPoly.CheckedChanged += new EventHandler(cbxFlipPoly_CheckedChanged);
         this.modelDesigner.mainForm.vertexModControl.curveTubeCtrl.onInitializeTubeRadiusValue += new CurveTubeCtrl.OnInitializeTubeRadiusValue(OnInitializeTubeRadiusValue);
      }
      /// <summary>
      /// Writes a one-row "CurveTubeOpSettings" table holding the panel values. Any exception is
      /// swallowed and only shown in debug mode, and the base settings are saved either way.
      /// </summary>
      public override void SavePrimitiveSettings(DataSet ds)
      {
         try
         {
            DataTable td = new DataTable("CurveTubeOpSettings");
            ds.Tables.Add(td);
            td.Columns.Add(new DataColumn("cbxOrganic", typeof(Boolean)));
            td.Columns.Add(new DataColumn("cbxUsePathCurveTangentSpaces", typeof(Boolean)));
            td.Columns.Add(new DataColumn("TubeRadius", typeof(Single)));
            td.Columns.Add(new DataColumn("nudNumRotation", typeof(Single)));
            td.Columns.Add(new DataColumn("nudNumTwist", typeof(Single)));
            td.Columns.Add(new DataColumn("nudCtrlPairSegsA", typeof(Single)));
            td.Columns.Add(new DataColumn("nudCtrlPairSegsB", typeof(Single)));

            DataRow dr = td.NewRow();
            td.Rows.Add(dr);

            dr["cbxOrganic"] = modelDesigner.mainForm.vertexModControl.curveTubeCtrl.cbxOrganic.Checked;
            dr["cbxUsePathCurveTangentSpaces"] = modelDesigner.mainForm.vertexModControl.curveTubeCtrl.cbxUsePathCurveTangentSpaces.Checked;
            dr["TubeRadius"] = modelDesigner.mainForm.vertexModControl.curveTubeCtrl.TubeRadius;
            dr["nudNumRotation"] = (float)modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudNumRotation.Value;
            dr["nudNumTwist"] = (float)modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudNumTwist.Value;
            dr["nudCtrlPairSegsA"] = modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudCtrlPairSegsA.GetValue();
            dr["nudCtrlPairSegsB"] = modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudCtrlPairSegsB.GetValue();
         }
         catch (Exception exc)
         {
            if (AbstractGraphicWindow.DebugingStatic)
            {
               MessageBox.Show(exc.ToString());
            }
         }
         base.SavePrimitiveSettings(ds);
      }
      /// <summary>
      /// Restores the panel from row 0 of the settings table. The two check boxes are always read,
      /// but the radius, rotation, twist and pair-segment values are read only if a TubeRadius
      /// column exists. An empty table throws, which is caught like any other error.
      /// </summary>
      public override void LoadPrimitiveSettings(DataSet ds)
      {
         try
         {
            DataTable settingTable = ds.Tables["CurveTubeOpSettings"];
            if (settingTable != null)
            {
               DataRow dr = settingTable.Rows[0];
               modelDesigner.mainForm.vertexModControl.curveTubeCtrl.cbxOrganic.Checked = (bool)dr["cbxOrganic"];
               modelDesigner.mainForm.vertexModControl.curveTubeCtrl.cbxUsePathCurveTangentSpaces.Checked = (bool)dr["cbxUsePathCurveTangentSpaces"];
               if (settingTable.Columns["TubeRadius"] != null)
               {
                  modelDesigner.mainForm.vertexModControl.curveTubeCtrl.TubeRadius = (Single)dr["TubeRadius"];
                  modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudNumRotation.Value = (decimal)(Single)dr["nudNumRotation"];
                  modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudNumTwist.Value = (decimal)(Single)dr["nudNumTwist"];
                  modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudCtrlPairSegsA.SetValue((Single)dr["nudCtrlPairSegsA"], false);
                  modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudCtrlPairSegsB.SetValue((Single)dr["nudCtrlPairSegsB"], false);
               }
            }
         }
         catch (Exception exc)
         {
            if (AbstractGraphicWindow.DebugingStatic)
            {
               MessageBox.Show(exc.ToString());
            }
         }
         base.LoadPrimitiveSettings(ds); 
      }

      /// <summary>
      /// Seeds the pair radius at 1% of the current object's radius. For example, an ObjectRadius
      /// of 50 gives 0.5.
      /// </summary>
      private void OnInitializeTubeRadiusValue()
      {
         if (modelDesigner.CharacterCurrent != null && modelDesigner.CharacterCurrent.CharacterObject != null)
         {
            modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nTxtPairRadius.Value = 0.01f * modelDesigner.CharacterCurrent.CharacterObject.ObjectRadius;
         }
      }
      /// <summary>
      /// Changing a panel option only sets updateInWait and requests a redraw. The real rebuild
      /// happens in Update, so several changes made before the next Update lead to a single
      /// CreateObject call.
      /// </summary>
      private void OnLineListCornerScaleOptionChanged()
      {
         updateInWait = true;
         graphicWindow.UpdateAllViews();
      }
      private void OnConstraintAxisChanged()
      {
         updateInWait = true;
         graphicWindow.UpdateAllViews();
      }
      private void OnInputValueChanged()
      {
         updateInWait = true;
         graphicWindow.UpdateAllViews();
      }
      private bool updateInWait = false;
      /// <summary>
      /// Clears the flag before rebuilding, so a rebuild asked for during CreateObject is not lost.
      /// The preview is rebuilt as temporary.
      /// </summary>
      public override void Update()
      {
         if (updateInWait)
         {
            updateInWait = false;
            CreateObject(true);
         }
         base.Update();
      }

      /// <summary>
      /// Flipping polygon orientation rebuilds right away rather than waiting for Update.
      /// </summary>
      private void cbxFlipPoly_CheckedChanged(object sender, EventArgs e)
      {
         CreateObject(true);
      }
      /// <summary>
      /// Begin modifier operation and create the preview objects
      /// </summary>
      public override void Begin()
      {
         // Limits both pair-segment counts to at most 100 before the first build; for example, 250
         // becomes 100 and 40 stays 40.
         modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudCtrlPairSegsA.SetValue(Math.Min(100, modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudCtrlPairSegsA.GetValue())); ;
         modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudCtrlPairSegsB.SetValue(Math.Min(100, modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudCtrlPairSegsB.GetValue()));
         // remove deleted characters and charcters with zero points
         ArrayList chars = new ArrayList();
         // Keeps only the earlier paths that are still in meshSplineCharacters and whose first
         // curve still has at least two points, which drops deleted curves and curves with nothing
         // to sweep along.
         foreach (CharacterHolder ch in pathCharacters)
         {
            if (modelDesigner.meshSplineCharacters.Contains(ch) && ((Curve)((CurveCharacter)ch.character).curves[0]).points.Count > 1)
            {
               chars.Add(ch);
            }
         }
         // switch to use new characters. 
         pathCharacters = chars;

         // get all others if no selection
         if (!isInExitMode || pathCharacters.Count == 0)
         {
            // Outside exit mode, or when no earlier path is left, adds every selected editable
            // spline whose first curve has more than one point.
            foreach (CharacterHolder h in modelDesigner.AllSelectedEditableSplineCharacters)
            {
               if (((Curve)((LanlaNor.CurveCharacter)h.character).curves[0]).points.Count > 1)
               {
                  pathCharacters.Add(h);
               }
            }
         }
         // Exit mode ends here, and the previews are built before base.Begin runs.
         isInExitMode = false;
         CreateObject(true);
         base.Begin();
      }



      /// <summary>
      /// open VisualFloatWindow
      /// </summary>
      protected override void OpenFloatWindow()
      {
         modelDesigner.visualToolFloatControl.PutOnShow(this, graphicWindow.mainForm);
      }
      /// <summary>
      /// Exit modify operation. 
      /// </summary>
      public override void Exit()
      {
         // In exit mode the paths and previews survive so that the next Begin can pick them up;
         // otherwise everything is discarded.
         if (!isInExitMode)
         {
            ClearSetupInfo();
         }
         base.Exit();
      }
      /// <summary>
      /// Disposes each preview that is not in meshSplineCharacters and then empties all four lists.
      /// Characters that already belong to the designer are kept.
      /// </summary>
      public void ClearSetupInfo()
      {
         foreach (CharacterHolder ch in createdCharacters)
         {
            if (!modelDesigner.meshSplineCharacters.Contains(ch))
            {
               ch.Dispose();
            }
         }
         pathCharacters.Clear();
         createdCharacters.Clear();
         arSplinePoints.Clear();
         arSplineClosed.Clear();
      }
      /// <summary>
      /// Render graph in mofifier operation
      /// </summary>
      public override void Render()
      {
         // Skips drawing the previews while the hide-unselected key is held together with its
         // matching mouse button. For each component, the faces are drawn first, then the edges
         // with lighting off, position-colored vertices, no texture and the polygon-selection
         // material.
         if (!(modelDesigner.graphicWindow.hideUnselectedCharacterOp.KeyDowned()
               && modelDesigner.graphicWindow.hideUnselectedCharacterOp.MouseButtonMatched(
                   modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton)))
         {
            foreach (CharacterHolder ch in createdCharacters)
            {
               foreach (Component c in ch.components)
               {
                  c.Render();
                  Device device = modelDesigner.graphicWindow.device;
                  // Get original lighting status
                  bool origLightingEnable = device.GetRenderState(RenderState.Lighting) != 0;
                  // set for Edge render
                  device.SetRenderState(RenderState.Lighting, false);

                  device.VertexFormat = CustomVertex.PositionColored.Format;
                  device.SetTexture(0, null);

                  device.Material = Component.polygonSelectionMaterial;

                  // The flag is set both before and after RenderEdges, so it is left true for
                  // whichever edge drawing comes next.
                  Component.DeviceDrawEdgeNotInitilized = true;
                  c.RenderEdges();
                  Component.DeviceDrawEdgeNotInitilized = true;
                  // restore
                  device.SetRenderState(RenderState.Lighting, origLightingEnable);
               }
            }
         }
         base.Render();
      }
      public override void RenderMesh()
      {
         if (!(modelDesigner.graphicWindow.hideUnselectedCharacterOp.KeyDowned()
              && modelDesigner.graphicWindow.hideUnselectedCharacterOp.MouseButtonMatched(
                  modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton)))
         {
            foreach (CharacterHolder ch in createdCharacters)
            {
               // Copies the current device and texture-stage state into the Character statics,
               // turns on source-alpha blending so the preview draws translucent, and renders it
               // without solid materials. It then writes the captured state back; alpha blending
               // is switched off afterward.
               bool devicelightingEnable = graphicWindow.device.GetRenderState(RenderState.Lighting) != 0;
               Character.DeviceLightingEnanbled = devicelightingEnable;
               Character.DeviceSpecularEnable = (graphicWindow.device.GetRenderState(RenderState.SpecularEnable) != 0);
               bool deviceFogEnable = graphicWindow.device.GetRenderState(RenderState.FogEnable) != 0;
               Cull devicecullMode = (Cull)graphicWindow.device.GetRenderState(RenderState.CullMode);
               Character.DeviceCull = devicecullMode;
               FillMode deviceFillMode = (FillMode)graphicWindow.device.GetRenderState(RenderState.FillMode);
               Character.DeviceFillMode = deviceFillMode;
               Character.DeviceColorArgument1 = (TextureArgument)graphicWindow.device.GetTextureStageState(0, TextureStage.ColorArg1);
               Character.DeviceColorArgument2 = (TextureArgument)graphicWindow.device.GetTextureStageState(0, TextureStage.ColorArg2);
               Character.DeviceColorOperation = (TextureOperation)graphicWindow.device.GetTextureStageState(0, TextureStage.ColorOperation);
               Character.DeviceAlphaArgument1 = (TextureArgument)graphicWindow.device.GetTextureStageState(0, TextureStage.AlphaArg1);
               Character.DeviceAlphaArgument2 = (TextureArgument)graphicWindow.device.GetTextureStageState(0, TextureStage.AlphaArg2);
               Character.DeviceAlphaOperation = (TextureOperation)graphicWindow.device.GetTextureStageState(0, TextureStage.AlphaOperation);
               graphicWindow.device.SetRenderState(RenderState.AlphaBlendEnable, true);
               graphicWindow.device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
               graphicWindow.device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
               ch.CharacterObject.renderSolidMaterials = false;
               ch.CharacterObject.Render();
               graphicWindow.device.SetRenderState(RenderState.Lighting, devicelightingEnable);
               graphicWindow.device.SetRenderState(RenderState.FogEnable, deviceFogEnable);
               graphicWindow.device.SetRenderState(RenderState.CullMode, devicecullMode);
               graphicWindow.device.SetRenderState(RenderState.FillMode, deviceFillMode);
               graphicWindow.device.SetRenderState(RenderState.SpecularEnable, Character.DeviceSpecularEnable);
               graphicWindow.device.SetRenderState(RenderState.AlphaBlendEnable, false);
               graphicWindow.device.SetTextureStageState(0, TextureStage.ColorArg1, Character.DeviceColorArgument1);
               graphicWindow.device.SetTextureStageState(0, TextureStage.ColorArg2, Character.DeviceColorArgument2);
               graphicWindow.device.SetTextureStageState(0, TextureStage.ColorOperation, Character.DeviceColorOperation);
               graphicWindow.device.SetTextureStageState(0, TextureStage.AlphaArg1, Character.DeviceAlphaArgument1);
               graphicWindow.device.SetTextureStageState(0, TextureStage.AlphaArg2, Character.DeviceAlphaArgument2);
               graphicWindow.device.SetTextureStageState(0, TextureStage.AlphaOperation, Character.DeviceAlphaOperation);
               graphicWindow.RefreshLightEnable();
            }
         }
         base.RenderMesh();
      }
      public override void OnCharacterChanged()
      {
         base.OnCharacterChanged();
      }
      public override void OnEdgeColorChanged()
      {
         // Marks every preview's selection as changed so that its edges are drawn again in the new
         // color.
         foreach (CharacterHolder ch in createdCharacters)
         {
            ch.selectionChanged = true;
         }
         base.OnEdgeColorChanged();
      }
      /// <summary>
      /// Rebuilds the previews only when at least one modified curve is one of the paths. Null
      /// entries are ignored, and the loop stops at the first match.
      /// </summary>
      public override void OnCurveModified(ArrayList curveCharacters)
      {
         if (curveCharacters != null)
         {
            bool changed = false;
            foreach (CharacterHolder ch in curveCharacters)
            {
               if (ch != null && pathCharacters.Contains(ch))
               {
                  changed = true;
                  break;
               }
            }
            if (changed)
            {
               CreateObject(true);
            }
         }
         base.OnCurveModified(curveCharacters);
      }
      /// <summary>
      /// Deselects every selected point on the first curve of the current spline character. It
      /// returns true and flags a selection change only if some point was selected. With no current
      /// character, or a mesh character, it returns false.
      /// </summary>
      public override bool ClearHoldingData()
      {
         if (modelDesigner.characterCurrent != null && !modelDesigner.characterCurrent.isMeshObject)
         {
            CurveCharacter currentCurve = ((CurveCharacter)modelDesigner.characterCurrent.CharacterObject);
            Curve curve = (Curve)currentCurve.curves[0];
            bool changed = false;
            foreach (CubicPoint cp in curve.points)
            {
               if (cp.selected)
               {
                  cp.selected = false;
                  changed = true;
               }
            }
            if (changed)
            {
               modelDesigner.changeFlags.selectionChanged = true;
               return true;
            }
         }
         return false;
      }
      public override void OnAppFormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
      {

         // Keys.Return | Keys.Return equals Keys.Return, so pressing Enter applies the tube unless
         // a panel tab control has focus.
         if (e.KeyCode == (Keys.Return | Keys.Return))
         {
            if (!TabControlFocused)
            {
               cbxApply_Click(null, null);
               modelDesigner.changeFlags.selectionChanged = true;
            }
         }

         base.OnAppFormKeyDown(sender, e);
      }
      public override void OnAppFormKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
      {
         base.OnAppFormKeyUp(sender, e);
      }
      private void cbxApply_Click(object sender, EventArgs e)
      {
         AddObjectIntoDesigner();
      }
      /// <summary>
      /// Works only when previews exist. It sets exit mode before clearing CurrentOperation, so an
      /// Exit that follows keeps the setup for the next Begin.
      /// </summary>
      void btnE_Click(object sender, EventArgs e)
      {
         if (createdCharacters.Count > 0)
         {
            isInExitMode = true;
            modelDesigner.CurrentOperation = null;
         }
      }
      // for visual tool window
      public void FinalizeModifier()
      {
         cbxApply_Click(null, null);
      }
      public bool IsInSplineModifyMode { get { return isInExitMode; } }
      /// <summary>
      /// Clears exit mode first, so Exit discards the paths and previews instead of keeping them.
      /// </summary>
      public void CancelModifier()
      {
         isInExitMode = false;
         Exit();
      }
      private class StackPoint
      {
         public Vector3 vPos;
         public Vector3 vDir;
         public Vector3 vTangentDT;
         public float posInCurve;
         public ReferenceMatrix refMat;
      }
      /// <summary>
      /// 	Creates a vector perpendicular to the two supplied tangent vectors when the direction
      ///     changes significantly between them - otherwise a zero vector is returned
      /// </summary>
      private static Vector3 ComputeCurvePtSideDirection(Vector3 vTangent, Vector3 vTangentDT)
      {
         // Ref.: 3D Math Primer for Graphics & Game Development P273 - P274
         float total, dtTotal;

         total = vTangent.Length();
         dtTotal = vTangentDT.Length();

         float fRatioOfChange;
         if (total > dtTotal)
            fRatioOfChange = dtTotal / total;
         else
            fRatioOfChange = total / dtTotal;

         // Normalize the tangents to make the comparison thresholds nice and isotropic
         vTangent.Normalize();
         vTangentDT.Normalize();

         // Is there a significant change in tangent direction?
         if (!Single.IsInfinity(fRatioOfChange) &&
            !Single.IsNaN(fRatioOfChange) &&
            Math.Abs(fRatioOfChange) > 0.01f &&
            Math.Abs(Vector3.Dot(vTangent, vTangentDT)) <
            (float)Math.Cos(Geometry.DegreeToRadian(10)))
            return Vector3.Cross(vTangent, vTangentDT);

         return Vector3.Zero;
      }

      /// <summary>
      /// Saves the panel's segment counts in creatingCurveASegs and creatingCurveBSegs so that
      /// AddObjectIntoDesigner can detect later changes. A path with fewer than two points throws,
      /// and callers turn that into a skipped path. The sweep itself is delegated, with the path
      /// curve passed as both curveCharacter and pathCurve and every auxiliary curve passed as
      /// null.
      /// </summary>
      private void CreateComponent(CharacterHolder pathCharacter,
                                   bool temporary, out Component component, out ArrayList materials, out ArrayList splinePointsOut, out bool splineClosedOut)
      {
         creatingCurveASegs = (int)modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudCurveASegs.Value;
         creatingCurveBSegs = (int)modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudCurveBSegs.Value;
         CurveCharacter pathCurve = (CurveCharacter)pathCharacter.CharacterObject;
         Curve pathCrvIntf = (Curve)pathCurve.curves[0];

         CurveCharacter curveCharacter = pathCurve;
         bool singleLine = pathCurve.lineList;

         // Does this curve zero points or one (it would not have a trajectory or direction) - we
         // could attempt to step back to the character and generate a direction from the initial
         // orientation - but culling here is probably just as good.
         if (pathCrvIntf.points.Count < 2)
         {
            throw new Exception();
         }

         #region === COMPUTE THE FULL CURVE LENGTH =========================================
         float crvLength = 0;
         CubicPoint firstPoint, secondPoint;
         for (int i = 0; i < pathCrvIntf.points.Count; i++)
         {
            firstPoint = (CubicPoint)pathCrvIntf.points[i];
            secondPoint = (CubicPoint)pathCrvIntf.points[(i + 1) % pathCrvIntf.points.Count];
            // Sum up the length
            crvLength += (firstPoint.vPos - secondPoint.vPos).Length();
            if (!pathCrvIntf.isEnclosed && i == pathCrvIntf.points.Count - 2)
            {
               break;
            }
         }
         #endregion

         splinePointsOut = new ArrayList();
         // The closed flag starts from the path's IsEnclosed value and goes in by ref, together
         // with the spline point list, so the callee can fill or change both.
         splineClosedOut = pathCrvIntf.IsEnclosed;
         CurveCharacter lineSideCurve = null;
         CurveCharacter trackDirectionCurve = null;
         CurveCharacter squareRotationCurve = null;
         CurveCharacter squareScaleCurve = null;
         CurveCharacter radiusScaleOrLengthCurve = null;
         CurveCharacter usedLineCurve = null;
         CurveCharacter lineGenerationCurve = null;
         CurveSlideOp.CreateComponent_Static(temporary,
             modelDesigner,
             creatingCurveASegs,
             creatingCurveBSegs,
             false,
             false,
             true,
             TubeRadius,
             UsingSplineTangentSpaceMatrix,
             false,
             ScaleAtLineListCorners,
             numTwist,
             numRotation,
             ref splinePointsOut,
             ref splineClosedOut,
             AutoOrient,
             false,// zeroLocalAxisForTrackingLine,
             false, // rotateAroundCustomAxis,
             false,// custAxisSpaceIsTrackingLine,
             flipPoly,
             curveCharacter,
             pathCurve,
             lineSideCurve,
             trackDirectionCurve,
             squareRotationCurve,
             squareScaleCurve,
             radiusScaleOrLengthCurve,
             usedLineCurve,
             lineGenerationCurve,
             out component,
             out materials);
      }

      /// <summary>
      /// Creates the tube character by sweeping a cross-section along the path curve
      /// </summary>
      private CharacterHolder CreateCharacter(CharacterHolder pathCharacter,
                                   bool temporary, out ArrayList splinePointsOut, out bool splineClosedOut)
      {
         // The out values are set first so they are assigned even when an exception is caught.
         splinePointsOut = null;
         splineClosedOut = false;
         try
         {
            Component component;
            ArrayList materials;
            // Any failure, including a null component, ends in the catch block and returns null;
            // the error is shown only in debug mode.
            CreateComponent(pathCharacter, temporary, out component, out materials, out splinePointsOut, out splineClosedOut);
            if (component == null)
            {
               throw new Exception();
            }

            // The new character is marked selected and drawn transparent as a preview. The
            // component is linked to its holder before UpdateMesh, and the holder is registered
            // with the designer.
            CharacterHolder newCharacter = CharacterHolder.CreateCharacter(modelDesigner, "Spline_Slide", component, null, materials);
            newCharacter.CharacterObject.isSelectedForAnimationDesign = true;
            newCharacter.CharacterObject.drawInTransparent2 = true;
            newCharacter.CharacterObject.UpdateFrameMatrices();
            component.characterHolder = newCharacter;
            component.UpdateMesh();
            newCharacter.ComputeProfileData();
            modelDesigner.UpdateCharacter(newCharacter);
            return newCharacter;
         }
         catch (Exception ex)
         {
            if (graphicWindow.Debuging)
            {
               MessageBox.Show(ex.ToString());
            }
         }
         return null;
      }

      /// <summary>
      /// Create tube objects based on the path curves
      /// </summary>
      /// <param name="temporary">
      /// if true, this operation is only to show result and do not allow any modification
      /// </param>
      private void CreateObject(bool temporary)
      {
         // These are now out of date
         foreach (CharacterHolder ch in createdCharacters)
         {
            ch.Dispose();
         }
         createdCharacters.Clear();
         arSplinePoints.Clear();
         arSplineClosed.Clear();

         if (TubeRadius == 0)
         {
            return;
         }
         if (pathCharacters.Count > 0)
         {
            Cursor orginalCursor = modelDesigner.mainForm.Cursor;
            modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

            foreach (CharacterHolder pathCharacter in pathCharacters)
            {
               // Curves that are not visible are skipped. The three lists grow only when a build
               // succeeds, so a failed path never knocks them out of alignment.
               if (((CurveCharacter)pathCharacter.CharacterObject).curveVisible)
               {
                  try
                  {
                     ArrayList splinePoints;
                     bool splineClosed;
                     CharacterHolder createdCharacter = CreateCharacter(pathCharacter, temporary,out splinePoints,out splineClosed );
                     if (createdCharacter != null)
                     {
                        createdCharacters.Add(createdCharacter);
                        arSplinePoints.Add(splinePoints);
                        arSplineClosed.Add(splineClosed);
                     }
                  }
                  catch (Exception ex)
                  {
                     if (graphicWindow.Debuging)
                     {
                        MessageBox.Show(ex.ToString());
                     }
                  }
               }
            }
            modelDesigner.mainForm.Cursor = orginalCursor;
         }


         graphicWindow.UpdateAllViews();
      }

      /// <summary>
      /// Segment counts used by the last build; AddObjectIntoDesigner compares them with the panel
      /// to decide whether the preview is stale.
      /// </summary>
      private int creatingCurveASegs = 0;
      private int creatingCurveBSegs = 0;
      /// <summary>
      /// Create object and add it into Designer
      /// </summary>
      private void AddObjectIntoDesigner()
      {
         // If the segment counts changed since the last preview, the objects are rebuilt as
         // non-temporary before committing. Otherwise the existing previews are committed as they
         // are.
         Cursor orginalCursor = modelDesigner.mainForm.Cursor;
         modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

         if (createdCharacters.Count > 0)
         {
            if (creatingCurveASegs != (int)modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudCurveASegs.Value
               || creatingCurveBSegs != (int)modelDesigner.mainForm.vertexModControl.curveTubeCtrl.nudCurveBSegs.Value)
            {
               CreateObject(false);
            }
         }

         if (createdCharacters.Count > 0)
         {
            ArrayList newCharacters = new ArrayList();
            for (int i = 0; i < createdCharacters.Count; i++)
            {
               CharacterHolder createdCharacter = (CharacterHolder)createdCharacters[i];

               // When cbxOrganic is unchecked, the tube is flagged organic and every vertex is
               // smoothed with a zero threshold angle. When it is checked, the tube is flagged
               // non-organic and hardEdgeThresholdAngle, converted to radians, is used. In both
               // cases the polygon smoothing flags are reset.
               if (!modelDesigner.mainForm.vertexModControl.curveTubeCtrl.cbxOrganic.Checked)
               {
                  createdCharacter.isOrganicType = true;

                  // all vertex smooth out
                  foreach (Component co in createdCharacter.components)
                  {
                     co.UpdateMesh();
                     foreach (Vertex v in co.ar_Vertexs)
                     {
                        BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(v, 0, false, false);
                     }
                     foreach (Polygon p in co.ar_Polys)
                     {
                        p.smoothFlags = 0;
                     }
                  }
                  if (modelDesigner.mainForm.mnuSharpEdgesOnOnNewOrganicObject.Checked)
                  {
                     createdCharacter.renderInSharpEdges = true;
                  }
               }
               else
               {
                  createdCharacter.isOrganicType = false;
                  // all vertex smooth out according to AnimationDesignGraphicWindow.hardEdgeThresholdAngle
                  foreach (Component co in createdCharacter.components)
                  {
                     co.UpdateMesh();
                     foreach (Vertex v in co.ar_Vertexs)
                     {
                        BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(v, Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle), false, false);
                     }
                     foreach (Polygon p in co.ar_Polys)
                     {
                        p.smoothFlags = 0;
                     }
                  }
               }

               // Turns the preview into a normal character: no longer creating, not selected for
               // animation design, not transparent, with its mesh and profile data refreshed and
               // marked as modified.
               createdCharacter.creating = false;
               createdCharacter.CharacterObject.isSelectedForAnimationDesign = false;

               foreach (Component c in createdCharacter.components)
               {
                  c.UpdateMesh();
               }
               createdCharacter.ComputeProfileData();
               createdCharacter.modified = true;
               createdCharacter.CharacterObject.drawInTransparent2 = false;
               newCharacters.Add(createdCharacter);
               // Uses index i to fetch the spline data built for this tube. A curve object is
               // added as well only when the option is on and at least two points exist.
               ArrayList splinePoints = (ArrayList)arSplinePoints[i];
               bool splineClosed = (bool)arSplineClosed[i];
               if (generateSplineObject && splinePoints != null && splinePoints.Count > 1)
               {
                  CharacterHolder ch = CreateCurveOp.CreateCurveObject(modelDesigner, splinePoints, splineClosed);
                  if (ch != null)
                  {
                     newCharacters.Add(ch);
                  }
               }
            }
            // All new characters are added in one call. The lists are emptied afterward so that
            // ending the operation or calling ClearSetupInfo cannot dispose characters that now
            // belong to the designer.
            CharacterHolder.AddCharactersIntoDesigner(modelDesigner, newCharacters, false);

            pathCharacters.Clear();
            createdCharacters.Clear();
            arSplinePoints.Clear();
            arSplineClosed.Clear();
            if (modelDesigner.currentOperation == this)
            {
               modelDesigner.CurrentOperation = null;
            }
            else
            {
               ClearSetupInfo();
            }
            modelDesigner.sceneExplorerControl.UnselectAllHierarchyGroups();
            SelectObjects(modelDesigner, newCharacters);
         }
         modelDesigner.mainForm.Cursor = orginalCursor;
      }
      /// <summary>
      /// Deselects every character and then selects the given ones, making the first of them
      /// current. A null or empty list changes nothing.
      /// </summary>
      static public void SelectObjects(ModelDesigner modelDesigner, ArrayList characters)
      {
         if (characters != null && characters.Count > 0)
         {
            foreach (CharacterHolder ch in modelDesigner.AllCharacters)
            {
               ch.Selected = false;
            }

            foreach (CharacterHolder ch in characters)
            {
               ch.Selected = true;
            }
            modelDesigner.CharacterCurrent = (CharacterHolder)characters[0];
         }
      }

   }
}
