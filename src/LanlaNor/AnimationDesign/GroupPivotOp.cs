using System;
using LanlaNor;
using System.Windows;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Collections;
#if WIN64
using MPT_BASE_FLOAT_TYPE_XXX = System.Single;
using MPT_BASE_INT_TYPE_XXX = System.UInt64;
using MPT_1i = System.UInt32;
using MPT_1f = System.Single;
using MPT_2f = SlimDX.Vector2;
using MPT_3f = SlimDX.Vector3;
using MPT_4f = SlimDX.Vector4;
using MPT_4x4 = SlimDX.Matrix;
#else
using MPT_BASE_FLOAT_TYPE_XXX = System.Single;
using MPT_BASE_INT_TYPE_XXX = System.UInt32;
using MPT_1i = System.UInt32;
using MPT_1f = System.Single;
using MPT_2f = SlimDX.Vector2;
using MPT_3f = SlimDX.Vector3;
using MPT_4f = SlimDX.Vector4;
using MPT_4x4 = SlimDX.Matrix;
#endif

namespace LanlaNor.AnimationDesign
{   
    public class GroupPivotOp : BaseModelingOperation
    {
        public GroupPivotOp(ModelDesigner modelDesigner): base(modelDesigner, modelDesigner.mainForm.bodyModControl.cbxGroupPivot, modelDesigner.mainForm.bodyModControl.groupPivotControl)
        {
            gbxSettings = this.modelDesigner.mainForm.bodyModControl.groupPivotControl.gbxParams;
            this.modelDesigner.mainForm.bodyModControl.groupPivotControl.allignMeshPivotToBaseMatrix = this.AlignMeshPivotToBaseMatrix;
            this.modelDesigner.mainForm.bodyModControl.groupPivotControl.allignGeometryCenter = this.AlignGeometryCenter;
        }

        public override ArrayList GetOperationCueStrs()
        {
            ArrayList cues = new ArrayList();
            if (modelDesigner.transformManager.gizmoHighlighted == true)
            {
                if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 > -1 && modelDesigner.transformManager.motionGismo.selectedAxisIndex1 < 3)
                {
                    if (handleAxis > -1)
                    {
                        if (fixedAxis < 0)
                        {
                            cues.Add("Pick fixed axis<><>LMB/MMB");
                        }
                    }
                    else
                    {
                        cues.Add("Pick orient axis<>MMB/RMB");
                    }
                }
            }
            else
            {
                if (snapPt != null)
                {
                    cues.Add("Target: Snap point");
                }
                else
                {
                    cues.Add("Target: Origin");
                    cues.Add("Waiting for snap point");
                }
                if (handleAxis > -1)
                {
                    if (fixedAxis < 0)
                    {
                        cues.Add("Waiting for picking fixed axis");
                    }
                    cues.Add("");
                    if (fixedAxis > -1)
                    {
                        cues.Add("Align axis<>LMB/MMB");
                    }
                    else
                    {
                        cues.Add("Align axis(one axis fixed)<>LMB");
                        cues.Add("Align axis(no axis fixed)<>MMB");
                    }
                }
                else
                {
                    cues.Add("");
                    cues.Add("Location<>LMB");
                    cues.Add("Orientation<>MMB");
                    cues.Add("Location+Orientation<>RMB");
                    if (snapPt == null)
                    {
                        cues.Add("Align to selection center<>LMB+RMB");
                    }
                }
            }
            return cues;
        }

        public override bool SnapToVertex
        {
            get { return modelDesigner.snappingManager.SnapToVertex; }
        }

        public override bool SnapToEdgeMidPoint
        {
            get { return modelDesigner.snappingManager.SnapToEdgeMidPoint; }
        }

        public override bool SnapToEdge
        {
            get { return modelDesigner.snappingManager.SnapToEdge; }
        }

        public override bool SnapToFace
        {
            get { return modelDesigner.snappingManager.SnapToFace; }
        }

        public override bool SnapToPolyCenter
        {
            get { return modelDesigner.snappingManager.SnapToPolyCenter; }
        }

        public override bool SnapToSpline
        {
            get { return modelDesigner.snappingManager.SnapToSpline; }
        }

        public override bool SnapToPlane
        {
            get { return modelDesigner.snappingManager.SnapToPlane; }
        }

        public override bool SnapToGridPoint
        {
            get { return modelDesigner.snappingManager.SnapToGridPoint; }
        }

        public override bool SnapToGridLine
        {
            get { return modelDesigner.snappingManager.SnapToGridLine; }
        }

        public override bool SnapToObject
        {
            get { return modelDesigner.snappingManager.SnapToObject; }
        }

        public override bool SnapToMesh
        {
            get { return modelDesigner.snappingManager.SnapToMesh; }
        }

        public override bool OperationTargetCaptured
        {
            get
            {
                return snapPt != null;
            }
        }

        public override bool ItemClearActionDisabled
        {
            get
            {
                return true;
            }
        }

        public override void ClearInnerInfo()
        {
            modelDesigner.changeFlags.selectionChanged = true;
            modelDesigner.graphicWindow.ResetCursor();
            rotationAxis = -1;
            handleAxis = -1;
            this.snapPt = null;
            this.snappedObject = null;
            base.ClearInnerInfo();
        }

        public override void Render()
        {
            CharacterHolder characterCurrent = modelDesigner.characterCurrent;
            if (characterCurrent != null && characterCurrent.isMeshObject && !characterCurrent.isInstance)
            {
                Matrix mat = characterCurrent.CharacterObject.ObjectMatrix;
                int color0 = LanlaNor.Character.selectedBaseLineColor;
                int colorX = LanlaNor.Character.selectedBaseLineColorX;
                int colorY = LanlaNor.Character.selectedBaseLineColorY;
                int colorZ = LanlaNor.Character.selectedBaseLineColorZ;
                float scale = 0.12f;
                Vector3 xPt = scale * characterCurrent.CharacterObject.objectRadius * new Vector3(1, 0, 0);
                Vector3 _xPt = scale * characterCurrent.CharacterObject.objectRadius * new Vector3(-1, 0, 0);
                Vector3 yPt = scale * characterCurrent.CharacterObject.objectRadius * new Vector3(0, 1, 0);
                Vector3 _yPt = scale * characterCurrent.CharacterObject.objectRadius * new Vector3(0, -1, 0);
                Vector3 zPt = scale * characterCurrent.CharacterObject.objectRadius * new Vector3(0, 0, 1);
                Vector3 zPt_ = scale * characterCurrent.CharacterObject.objectRadius * new Vector3(0, 0, -1);
                Line line_WD1 = graphicWindow.line_WD1;
                if (line_WD1 != null)
                {
                    line_WD1.Begin();
                    LanlaNor.Character.DrawLineFrom2PointsCliping(line_WD1, color0, graphicWindow, Vector3.Zero, _xPt, mat);
                    LanlaNor.Character.DrawLineFrom2PointsCliping(line_WD1, color0, graphicWindow, Vector3.Zero, _yPt, mat);
                    LanlaNor.Character.DrawLineFrom2PointsCliping(line_WD1, color0, graphicWindow, Vector3.Zero, zPt_, mat);
                    LanlaNor.Character.DrawLineFrom2PointsCliping(line_WD1, colorX, graphicWindow, xPt, Vector3.Zero, mat);
                    LanlaNor.Character.DrawLineFrom2PointsCliping(line_WD1, colorY, graphicWindow, yPt, Vector3.Zero, mat);
                    LanlaNor.Character.DrawLineFrom2PointsCliping(line_WD1, colorZ, graphicWindow, zPt, Vector3.Zero, mat);
                    line_WD1.End();
                }
            }
            if (modelDesigner.graphicWindow.IsCurrentPresentTargetSelected)
            {
                int color_WhiteFlat = System.Drawing.Color.White.ToArgb();
                int color_RedFlat = System.Drawing.Color.Black.ToArgb();
                Vector2[] points = new Vector2[2];
                if (handleAxis != -1)
                {
                    Vector3 endPt = modelDesigner.transformManager.motionGismo.GetAxisEndPoint(handleAxis, alignToOppositeDir);
                    points[0] = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(endPt);
                    points[1] = new Vector2(graphicWindow.selectedPresentTarget.cursorClerk.XCurrent, graphicWindow.selectedPresentTarget.cursorClerk.YCurrent);
                    ReferenceVector3 _snapPt = snapPt;
                    if (_snapPt != null)
                    {
                        color_RedFlat = System.Drawing.Color.Red.ToArgb();
                        points[1] = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(_snapPt.v);
                    }
                    modelDesigner.graphicWindow.line_WD1.Begin();
                    modelDesigner.graphicWindow.line_WD1.Draw(points, new SlimDX.Color4(color_WhiteFlat));
                    modelDesigner.graphicWindow.line_WD1.End();
                    modelDesigner.graphicWindow.line_Stipple_WD1.Begin();
                    modelDesigner.graphicWindow.line_Stipple_WD1.Draw(points, new SlimDX.Color4(color_RedFlat));
                    modelDesigner.graphicWindow.line_Stipple_WD1.End();
                    if (fixedAxis > -1)
                    {
                        if (fixedAxis != handleAxis)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                endPt = modelDesigner.transformManager.motionGismo.GetAxisEndPoint(fixedAxis, i == 0);
                                points[0] = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(endPt);
                                points[1] = new Vector2(graphicWindow.selectedPresentTarget.cursorClerk.XCurrent, graphicWindow.selectedPresentTarget.cursorClerk.YCurrent);
                                if (_snapPt != null)
                                {
                                    color_RedFlat = System.Drawing.Color.Red.ToArgb();
                                    points[1] = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(_snapPt.v);
                                }
                                modelDesigner.graphicWindow.line_WD1.Begin();
                                modelDesigner.graphicWindow.line_WD1.Draw(points, new SlimDX.Color4(color_WhiteFlat));
                                modelDesigner.graphicWindow.line_WD1.End();
                                modelDesigner.graphicWindow.line_Stipple_WD1.Begin();
                                modelDesigner.graphicWindow.line_Stipple_WD1.Draw(points, new SlimDX.Color4(color_RedFlat));
                                modelDesigner.graphicWindow.line_Stipple_WD1.End();
                            }
                        }
                    }
                }
                ReferenceVector3 drawingPlaneCenter = snapPt;
                if (drawingPlaneCenter == null)
                {
                    if (graphicWindow.workPlane.VisibleAndLocked)
                    {
                        drawingPlaneCenter = new ReferenceVector3(new Vector3(graphicWindow.workPlane.matrix.M41, graphicWindow.workPlane.matrix.M42, graphicWindow.workPlane.matrix.M43));
                    }
                    else
                    {
                        drawingPlaneCenter = new ReferenceVector3(Vector3.Zero);
                    }
                }
                if (handleAxis <= -1 || snapPt == null)
                {
                    if (modelDesigner.transformManager.gizmoHighlighted == false)
                    {
                        points[0] = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(drawingPlaneCenter.v);
                        points[1] = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(Vector3.Zero, modelDesigner.transformManager.MatTransform));
                        color_RedFlat = System.Drawing.Color.Red.ToArgb();
                        modelDesigner.graphicWindow.line_WD1.Begin();
                        modelDesigner.graphicWindow.line_WD1.Draw(points, new SlimDX.Color4(color_WhiteFlat));
                        modelDesigner.graphicWindow.line_WD1.End();
                        modelDesigner.graphicWindow.line_Stipple_WD1.Begin();
                        modelDesigner.graphicWindow.line_Stipple_WD1.Draw(points, new SlimDX.Color4(color_RedFlat));
                        modelDesigner.graphicWindow.line_Stipple_WD1.End();
                    }
                }
            }
            if (snapPt != null)
            {
                modelDesigner.RenderSnapPoint(snapPt);
            }
            base.Render();
        }

        public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (isInChanneledOperationMode)
            {
                if (e.Button == MouseButtons.Middle)
                {
                    e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
                }
                modelDesigner.transformManager.OnMouseMoveCore(sender, e);
            }
            if (e.Button == MouseButtons.None)
            {
                this.snappedObject = null;
                snapPt = modelDesigner.GetSnapPoint(false, null, (float)e.X, (float)e.Y, this.SnapToPlane, this.SnapToGridPoint, this.SnapToGridLine, this.SnapToFace, this.SnapToPolyCenter, this.SnapToEdge, this.SnapToEdgeMidPoint, this.SnapToVertex, this.SnapToSpline, this.SnapToObject, this.SnapToMesh, null, out this.snappedObject);
            }
            base.OnMouseMove(sender, e);
        }

        public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            bool handlingHandleAxis = (this.handleAxis == -1) ? false : true;
            if (isInChanneledOperationMode)
            {
                if (this.handleAxis != -1)
                {
                    if (modelDesigner.transformManager.gizmoHighlighted == true)
                    {
                        if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 > -1 && modelDesigner.transformManager.motionGismo.selectedAxisIndex1 < 3 &&
                            modelDesigner.transformManager.motionGismo.selectedAxisIndex1 != handleAxis)
                        {
                            fixedAxis = modelDesigner.transformManager.motionGismo.selectedAxisIndex1;
                        }
                    }
                    else if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle)
                    {
                        ReferenceVector3 drawingPlaneCenter = snapPt;
                        if (drawingPlaneCenter == null)
                        {
                            if (graphicWindow.workPlane.VisibleAndLocked)
                            {
                                drawingPlaneCenter = new ReferenceVector3(new Vector3(graphicWindow.workPlane.matrix.M41, graphicWindow.workPlane.matrix.M42, graphicWindow.workPlane.matrix.M43));
                            }
                            else
                            {
                                drawingPlaneCenter = new ReferenceVector3(Vector3.Zero);
                            }
                        }
                        if (this.handleAxis != -1 && drawingPlaneCenter != null)
                        {
                            if (fixedAxis > -1)
                            {
                                Vector3 targetPtLocal = Vector3.TransformCoordinate(drawingPlaneCenter.v, Matrix.Invert(modelDesigner.transformManager.MatTransform));
                                switch (fixedAxis)
                                {
                                    case (0):
                                        targetPtLocal.X = 0;
                                        break;
                                    case (1):
                                        targetPtLocal.Y = 0;
                                        break;
                                    case (2):
                                        targetPtLocal.Z = 0;
                                        break;
                                }
                                drawingPlaneCenter.v = Vector3.TransformCoordinate(targetPtLocal, modelDesigner.transformManager.MatTransform);
                            }
                            float angle;
                            int axis;
                            Matrix mat;
                            ComputeRotationAngle((e.Button == MouseButtons.Left) && (fixedAxis < 0), handleAxis, drawingPlaneCenter.v, modelDesigner.transformManager.MatTransform, out angle, out axis, out mat);
                            if (angle != 0)
                            {
                                modelDesigner.transformManager.CreateSelectionPositionKey();
                                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                                modelDesigner.transformManager.RotateSelections(axis, angle, mat);
                            }
                            this.handleAxis = -1;
                        }
                    }
                }
                else if (modelDesigner.transformManager.gizmoHighlighted == true)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        modelDesigner.transformManager.OnMouseDownCore(sender, e, false);
                    }
                    else if (graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton == e.Button)
                    {
                        this.alignToOppositeDir = modelDesigner.transformManager.motionGismo.touchedInNegativePart;
                        SelectRotationAxis(modelDesigner.transformManager.motionGismo.selectedAxisIndex1, modelDesigner.transformManager.MatTransform);
                    }
                }
            }
            if (!handlingHandleAxis && !modelDesigner.transformManager.gizmoHighlighted)
            {
                if ((!modelDesigner.transformManager.gizmoHighlighted && e.Button == MouseButtons.Left) || e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right)
                {
                    Matrix matrix = Matrix.Identity;
                    if (snapPt != null)
                    {
                        matrix = modelDesigner.transformManager.MatTransform;
                        matrix.M41 = snapPt.v.X;
                        matrix.M42 = snapPt.v.Y;
                        matrix.M43 = snapPt.v.Z;
                        var refMat = CreateBasicObjectOp.GetSnapMatrix(snappedObject);
                        if (refMat != null)
                        {
                            matrix = refMat.matrix;
                            matrix.M41 = snapPt.v.X;
                            matrix.M42 = snapPt.v.Y;
                            matrix.M43 = snapPt.v.Z;
                        }
                    }
                    else
                    {
                        if ((e.Button == MouseButtons.Left && graphicWindow.selectedPresentTarget.cursorClerk.mouseRightBtnDown == true)
                            || (e.Button == MouseButtons.Right && graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown == true))
                        {
                            AlignGeometryCenter(false);
                            base.OnMouseDown(sender, e);
                            return;
                        }
                        else if ((e.Button == MouseButtons.Left && graphicWindow.selectedPresentTarget.cursorClerk.mouseMiddleBtnDown == true)
                         || (e.Button == MouseButtons.Middle && graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown == true))
                        {
                            AlignGeometryCenter(true);
                            base.OnMouseDown(sender, e);
                            return;
                        }
                        else if (graphicWindow.workPlane.VisibleAndLocked)
                        {
                            matrix = graphicWindow.workPlane.matrix;
                        }
                        else
                        {
                            matrix = LanlaNor.AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix;
                        }
                    }
                    modelDesigner.transformManager.AlignToTransform(matrix, e.Button == MouseButtons.Left || e.Button==MouseButtons.Right, e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right);
                }
            }
            base.OnMouseDown(sender, e);
        }
        /// <summary>
        /// The mesh pivots of the group's objects (selected, as a click on the group selects them,
        /// the same objects AlignGeometryCenter measures) go to each object's base, as the Object
        /// Pivot tool's button of the same name does.
        /// </summary>
        private void AlignMeshPivotToBaseMatrix(bool positionOnly)
        {
            var pivotTreeNode = modelDesigner.sceneExplorerControl.SelectedGroupNode;
            if (pivotTreeNode != null)
            {
                modelDesigner.characterPivotOp.AlignMeshPivotToBaseMatrix(positionOnly);
            }
        }

        private void AlignGeometryCenter(bool boundingBoxCenter)
        {
            var pivotTreeNode = modelDesigner.sceneExplorerControl.SelectedGroupNode;
            if (pivotTreeNode != null)
            {
                Vector3 centerOfAverage = Vector3.Zero;
                Vector3 centerOfBoundingBox = Vector3.Zero;
                float boundingBoxXWidth = 0;
                float boundingBoxYWidth = 0;
                float boundingBoxZWidth = 0;
                float minX = Int32.MaxValue;
                float maxX = Int32.MinValue;
                float minY = Int32.MaxValue;
                float maxY = Int32.MinValue;
                float minZ = Int32.MaxValue;
                float maxZ = Int32.MinValue;
                Vector3 sumVolume = Vector3.Zero;
                int sum = 0;
                foreach (CharacterHolder ch in modelDesigner.AllCharacters)
                {
                    if (ch.Selected)
                    {
                        if (!ch.isMeshObject)
                        {
                            var chCurve = (CurveCharacter)ch.character;
                            bool processed = false;
                            if (chCurve.curves.Count > 0)
                            {
                                var curve = (Curve)chCurve.curves[0];
                                if (curve.points.Count > 0)
                                {
                                    Vector3 PtTemp;
                                    Matrix matw = (chCurve.frameRoot.FirstChild != null ? (FrameDerived)chCurve.frameRoot.FirstChild : chCurve.frameRoot).CombinedTransformationMatrix;
                                    if (curve.points.Count > 1 && curve.segments.Count > 0)
                                    {
                                        foreach (var seg in curve.segments)
                                        {
                                            foreach (Vector3 vPt in ((CubicCurveSegment)seg).vPts)
                                            {
                                                PtTemp = Vector3.TransformCoordinate(vPt, matw);
                                                if (minX > PtTemp.X) minX = PtTemp.X;
                                                if (maxX < PtTemp.X) maxX = PtTemp.X;
                                                if (minY > PtTemp.Y) minY = PtTemp.Y;
                                                if (maxY < PtTemp.Y) maxY = PtTemp.Y;
                                                if (minZ > PtTemp.Z) minZ = PtTemp.Z;
                                                if (maxZ < PtTemp.Z) maxZ = PtTemp.Z;
                                                processed = true;
                                                sumVolume += PtTemp;
                                                sum++;
                                            }
                                        }
                                    }
                                }
                            }
                            if (!processed)
                            {
                                var matw = ch.character.ObjectMatrix;
                                Vector3 ptTrans = Vector3.TransformCoordinate(Vector3.Zero, matw);
                                if (minX > ptTrans.X) minX = ptTrans.X;
                                if (maxX < ptTrans.X) maxX = ptTrans.X;
                                if (minY > ptTrans.Y) minY = ptTrans.Y;
                                if (maxY < ptTrans.Y) maxY = ptTrans.Y;
                                if (minZ > ptTrans.Z) minZ = ptTrans.Z;
                                if (maxZ < ptTrans.Z) maxZ = ptTrans.Z;
                                processed = true;
                                sumVolume += ptTrans;
                                sum++;
                            }
                        }
                        else if (ch.isInstance)
                        {
                            Vector3 PtTemp;
                            bool processed = false;
                            var src = ch.instanceSourceCharacterHolder;
                            foreach (Component comp in ch.components)
                            {
                                var mat = comp.instanceSourceComponent.frame.CombinedTransformationMatrix * Matrix.Invert(src.character.ObjectMatrix) * ch.InstanceTransformMatrix;
                                foreach (var vert in comp.ar_Vertexs)
                                {
                                    var vt = ((InstanceVertex)vert).vertex;
                                    PtTemp = Vector3.TransformCoordinate(vt.component.ar_VertexGeometryInfos[vt.vertexIndexInArray].vPos_XXX, mat);
                                    if (minX > PtTemp.X) minX = PtTemp.X;
                                    if (maxX < PtTemp.X) maxX = PtTemp.X;
                                    if (minY > PtTemp.Y) minY = PtTemp.Y;
                                    if (maxY < PtTemp.Y) maxY = PtTemp.Y;
                                    if (minZ > PtTemp.Z) minZ = PtTemp.Z;
                                    if (maxZ < PtTemp.Z) maxZ = PtTemp.Z;
                                    processed = true;
                                    sumVolume += PtTemp;
                                    sum++;
                                }
                            }
                            if (!processed)
                            {
                                var matCon = ch.InstanceTransformMatrix;
                                Vector3 ptTrans = Vector3.TransformCoordinate(Vector3.Zero, matCon);
                                if (minX > ptTrans.X) minX = ptTrans.X;
                                if (maxX < ptTrans.X) maxX = ptTrans.X;
                                if (minY > ptTrans.Y) minY = ptTrans.Y;
                                if (maxY < ptTrans.Y) maxY = ptTrans.Y;
                                if (minZ > ptTrans.Z) minZ = ptTrans.Z;
                                if (maxZ < ptTrans.Z) maxZ = ptTrans.Z;
                                processed = true;
                                sumVolume += ptTrans;
                                sum++;
                            }
                        }
                        else
                        {
                            bool processed = false;
                            Vector3 PtTemp;
                            foreach (Component comp in ch.components)
                            {
                                var mat = comp.frame.CombinedTransformationMatrix;
                                foreach (Vertex vert in comp.ar_Vertexs)
                                {
                                    PtTemp = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, mat);
                                    if (minX > PtTemp.X) minX = PtTemp.X;
                                    if (maxX < PtTemp.X) maxX = PtTemp.X;
                                    if (minY > PtTemp.Y) minY = PtTemp.Y;
                                    if (maxY < PtTemp.Y) maxY = PtTemp.Y;
                                    if (minZ > PtTemp.Z) minZ = PtTemp.Z;
                                    if (maxZ < PtTemp.Z) maxZ = PtTemp.Z;
                                    processed = true;
                                    sumVolume += PtTemp;
                                    sum++;
                                }
                            }
                            if (!processed)
                            {
                                var matCon = ch.character.ObjectMatrix;
                                Vector3 ptTrans = Vector3.TransformCoordinate(Vector3.Zero, matCon);
                                if (minX > ptTrans.X) minX = ptTrans.X;
                                if (maxX < ptTrans.X) maxX = ptTrans.X;
                                if (minY > ptTrans.Y) minY = ptTrans.Y;
                                if (maxY < ptTrans.Y) maxY = ptTrans.Y;
                                if (minZ > ptTrans.Z) minZ = ptTrans.Z;
                                if (maxZ < ptTrans.Z) maxZ = ptTrans.Z;
                                processed = true;
                                sumVolume += ptTrans;
                                sum++;
                            }
                        }
                    }
                }
                if (sum > 0)
                {
                    centerOfAverage = sumVolume * (1.0f / sum);
                    boundingBoxXWidth = maxX - minX;
                    boundingBoxYWidth = maxY - minY;
                    boundingBoxZWidth = maxZ - minZ;
                    centerOfBoundingBox = new Vector3((minX + boundingBoxXWidth / 2), (minY + boundingBoxYWidth / 2), (minZ + boundingBoxZWidth / 2));
                }
                else
                {
                    return;
                }
                Vector3 pt;
                if (boundingBoxCenter)
                {
                    pt = centerOfBoundingBox;
                }
                else
                {
                    pt = centerOfAverage;
                }
                Matrix mat2 = pivotTreeNode.matrix;
                mat2.M41 = pt.X;
                mat2.M42 = pt.Y;
                mat2.M43 = pt.Z;
                AlignToTransform(mat2, false, false, true);
            }
        }

        public void AlignToTransform(Matrix matrix, bool positionOnly, bool orientationOnly, bool createKey)
        {
            if (AnimationDesignGraphicWindow.ExecutingCompositeTool || AnimationDesignGraphicWindow.ExecutingImportNVilInstructions)
            {
                modelDesigner.changeFlags.selectionChanged = true;
                modelDesigner.transformManager.Update();
            }
            var pivotTreeNode = modelDesigner.sceneExplorerControl.SelectedGroupNode;
            if (pivotTreeNode != null)
            {
                Matrix mat = pivotTreeNode.matrix;
                if (positionOnly)
                {
                    matrix.M11 = mat.M11;
                    matrix.M12 = mat.M12;
                    matrix.M13 = mat.M13;
                    matrix.M21 = mat.M21;
                    matrix.M22 = mat.M22;
                    matrix.M23 = mat.M23;
                    matrix.M31 = mat.M31;
                    matrix.M32 = mat.M32;
                    matrix.M33 = mat.M33;
                }
                if (orientationOnly)
                {
                    matrix.M41 = mat.M41;
                    matrix.M42 = mat.M42;
                    matrix.M43 = mat.M43;
                }
                if (createKey)
                {
                    modelDesigner.undoRedoManager.CreateTemperaryGroupPivotManipulationKey(null);
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                }
                pivotTreeNode.matrix = LanlaNor.My3DUtil.NormalizeMatrix(matrix);
            }
        }

        public override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (isInChanneledOperationMode)
            {
                if (e.Button == MouseButtons.Middle)
                {
                    e = new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta);
                }
                modelDesigner.transformManager.OnMouseUpCore(sender, e, true);
            }
            base.OnMouseUp(sender, e);
        }
        int rotationAxis = -1;
        private int handleAxisInternal = -1;
        private int handleAxis
        {
            get 
            {
                return handleAxisInternal; 
            }
            set
            {
                handleAxisInternal = value;
                if (value < 0)
                {
                    fixedAxis = -1;
                }
            }
        }
        int fixedAxis = -1;
        bool alignToOppositeDir;
        ReferenceVector3 snapPt;
        object snappedObject;

        public void SelectRotationAxis(int handleAxis, Matrix mat)
        {
            SelectionRotationSnapOp.SelectRotationAxis(graphicWindow, handleAxis, mat, out rotationAxis);
            this.handleAxis = handleAxis;
        }

        public void ComputeRotationAngle(bool usingManipulatorAxisForRotation, int handleAxis, Vector3 targetPt, Matrix mat, out float angle, out int axis, out Matrix matOut)
        {
            SelectionRotationSnapOp.ComputeRotationAngle(usingManipulatorAxisForRotation, modelDesigner, rotationAxis, handleAxis, alignToOppositeDir, targetPt, mat, out angle, out axis, out matOut);
        }
    }
}
