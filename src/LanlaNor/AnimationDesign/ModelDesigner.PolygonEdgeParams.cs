using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region parameter commands (polygons, user windows)

        private static int ParamInt(string[] fields, int index, int defaultValue)
        {
            int n;
            return index < fields.Length && int.TryParse(fields[index], out n) ? n : defaultValue;
        }

        /// <summary>P_Enable/Disable User Windows: "Enable(bool); Word(string)".</summary>
        public void EnableDisableUserWindows_Params()
        {
            string[] fields = ParamsInputFields();
            mainForm.EnableDisableUserWindowsWithWord(ParamString(fields, 1), ParamBool(fields, 0, false));
        }

        /// <summary>
        /// P_Inset Polygon: "Amount(float); Segments(int); CreateNewPolygon(bool); Outset(bool);
        /// ByIndividualPolygon(bool); MaintainInnerShape(bool); FollowBorderShape(bool); EvenGap(bool)",
        /// as InsetPolygonOp.CreateCompositeToolFromSettings writes them; a missing field takes the
        /// inset panel's value (inner shape when no shape is chosen).
        /// </summary>
        public void InsetPolygon_Params()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            string[] fields = ParamsInputFields();
            InsetPolygonCtrl ctrl = mainForm.polygonModControl.insetPolygonCtrl;
            bool followInside = ParamBool(fields, 5, ctrl.rdbMaintainInnerShape.Checked);
            bool followBorder = ParamBool(fields, 6, ctrl.rdbFollowBorderShape.Checked);
            bool followOutside = ParamBool(fields, 7, ctrl.rdbEvenGap.Checked);
            if (!followInside && !followBorder && !followOutside)
            {
                followInside = true;
            }
            this.insetPolygonOp.Inset(ParamFloat(fields, 0, 0.1f), ParamInt(fields, 1, 1), ParamBool(fields, 2, ctrl.cbxCreatNewPoly.Checked),
                ParamBool(fields, 4, ctrl.rdbIndividual.Checked), ParamBool(fields, 3, ctrl.cbxOutSet.Checked), followInside, followBorder, followOutside);
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// P_Extrude/Bevel Polygon: "Extrude(float); Bevel(float); Segments(int); CreateNewPolygon(bool);
        /// ByIndividualPolygon(bool); InOneDirection(bool); InIndividualDirection(bool);
        /// InVertexNormalDirection(bool); InSelectedPolygonSideVertexNormalDirection(bool);
        /// InCursorDirection(bool)", as BevelPolygonOp.CreateCompositeToolFromSettings writes them; a
        /// missing field takes the bevel panel's value, with no direction chosen the vertex normal
        /// direction.
        /// </summary>
        public void ExtrudeBevelPolygon_Params()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            string[] fields = ParamsInputFields();
            BevelPolygonCtrl ctrl = mainForm.polygonModControl.bevelPolygonCtrl;
            bool inOneDirection = ParamBool(fields, 5, ctrl.rdbInOneDirection.Checked);
            bool inIndividualDirection = ParamBool(fields, 6, ctrl.rdbIndividualDir.Checked);
            bool inVertexNormalDirection = ParamBool(fields, 7, ctrl.rdbInVertexNormal.Checked) || (!inOneDirection && !inIndividualDirection);
            this.bevelPolygonOp.Extrude(ParamFloat(fields, 0, 0.1f), ParamFloat(fields, 1, 0f), ParamInt(fields, 2, 1), Vector3.Zero,
                ParamBool(fields, 3, ctrl.cbxCreatNewPoly.Checked), ParamBool(fields, 4, ctrl.rdbIndividual.Checked), inOneDirection, inIndividualDirection,
                inVertexNormalDirection, ParamBool(fields, 8, true), ParamBool(fields, 9, false));
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// P_Chamfer Edge: "Amount(float); ChopCornerOff(bool); Refine(bool); HardEdges(bool);
        /// Rounded(bool); Flat(bool); Segments(int); OffsetSegments(int); EqualAmount(bool);
        /// Option1(bool); BooleanStyle(bool); FlattenAxis(int); Option2(bool)", the order of
        /// ChamferEdgeOp.Chamfer in which ChamferEdgeOp.CreateCompositeToolFromSettings writes them.
        /// </summary>
        public void ChamferEdge_Params()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            string[] fields = ParamsInputFields();
            this.chamferEdgeOp.Chamfer(ParamFloat(fields, 0, 1f), ParamBool(fields, 1, false), ParamBool(fields, 2, true), ParamBool(fields, 3, false),
                ParamBool(fields, 4, false), ParamBool(fields, 5, true), ParamInt(fields, 6, 1), ParamInt(fields, 7, 0), ParamBool(fields, 8, this.EqualChamferAmount),
                ParamBool(fields, 9, this.EdgeChamferOption1Enabled), null, ParamBool(fields, 10, false), false, ParamInt(fields, 11, -1),
                ParamBool(fields, 12, this.EdgeChamferOption2Enabled));
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// P_Chamfer Vertex: "Amount(float); ChopCornerOff(bool); Refine(bool); Segments(int);
        /// ExtrudeScale(float)", the order of VertexChamferOp.Chamfer in which
        /// VertexChamferOp.CreateCompositeToolFromSettings writes them.
        /// </summary>
        public void ChamferVertex_Params()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            string[] fields = ParamsInputFields();
            this.vertexChamferOp.Chamfer(ParamFloat(fields, 0, 1f), ParamBool(fields, 1, false), ParamBool(fields, 2, true), ParamInt(fields, 3, 1),
                ParamFloat(fields, 4, 0f));
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// P_Duplicate Selected Polygons: "AsNewObject(bool)". Duplicates the selected polygons of
        /// the selected meshes without the option dialog, into a new object or in place.
        /// </summary>
        public void DuplicateSelectedPolygons_Params()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            bool asNewObject = ParamBool(ParamsInputFields(), 0, false);
            ArrayList createdCharacters, sourceComponents, borderVerts, chs, arBorderVerts, arBorderBlunts, arNumBorderBlunts;
            bool[] borderBlunts;
            int numBorderBlunts;
            DuplicatePolygons_Core_Core(null, true, false, asNewObject, false, false, false, false, false,
                out createdCharacters, out sourceComponents, out borderVerts, out borderBlunts, out numBorderBlunts,
                out chs, out arBorderVerts, out arBorderBlunts, out arNumBorderBlunts);
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// P_Delete Selected Polygons: "DeleteIsolatedVertices(bool)". Deletes the selected
        /// polygons without the option dialog.
        /// </summary>
        public void DeleteSelectedPolygons_Params()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            if (this.currentObjectMode != ObjectMode.polygon && !this.streamLineEngine.isElementSensitive)
            {
                return;
            }
            Cursor cursor = this.mainForm.Cursor;
            this.mainForm.Cursor = Cursors.WaitCursor;
            RemovePolygonsInternalCore(ParamBool(ParamsInputFields(), 0, true), null, null);
            this.mainForm.Cursor = cursor;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// P_Auto Smooth: "ThresholdAngle(float); SelectedPolygonsOnly(bool)", the angle in degrees.
        /// Splits the smoothing of the selected mesh objects at edges sharper than the angle.
        /// </summary>
        public void AutoSmooth_Params()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            string[] fields = ParamsInputFields();
            float thresholdAngle = Geometry.DegreeToRadian(ParamFloat(fields, 0, 30f));
            bool selectedPolysOnly = ParamBool(fields, 1, false);
            foreach (CharacterHolder ch in this.AllSelectedEditableMeshCharacters)
            {
                SmoothGroupOp.AutoSmoothMeshObject(ch, thresholdAngle, this.IsSymmetryFlagOn, false, true, selectedPolysOnly);
                ch.modified = true;
            }
            graphicWindow.UpdateAllViews();
        }

        #endregion
    }
}
