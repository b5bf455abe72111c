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
        /// P_Inset Polygons: "Amount(float); Segments(int); ByIndividualPolygon(bool)". The other
        /// inset options come from the inset panel (inner shape when no shape is chosen).
        /// </summary>
        public void InsetPolygon_Params()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            string[] fields = ParamsInputFields();
            InsetPolygonCtrl ctrl = mainForm.polygonModControl.insetPolygonCtrl;
            bool followInside = ctrl.rdbMaintainInnerShape.Checked;
            bool followBorder = ctrl.rdbFollowBorderShape.Checked;
            bool followOutside = ctrl.rdbEvenGap.Checked;
            if (!followInside && !followBorder && !followOutside)
            {
                followInside = true;
            }
            this.insetPolygonOp.Inset(ParamFloat(fields, 0, 0.1f), ParamInt(fields, 1, 1), ctrl.cbxCreatNewPoly.Checked,
                ParamBool(fields, 2, false), ctrl.cbxOutSet.Checked, followInside, followBorder, followOutside);
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// P_Extrude/Bevel Polygons: "Extrude(float); Bevel(float); Segments(int)". New polygon,
        /// grouping and direction come from the bevel panel; cursor and spline directions fall
        /// back to the vertex normal direction.
        /// </summary>
        public void ExtrudeBevelPolygon_Params()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            string[] fields = ParamsInputFields();
            BevelPolygonCtrl ctrl = mainForm.polygonModControl.bevelPolygonCtrl;
            bool inOneDirection = ctrl.rdbInOneDirection.Checked;
            bool inIndividualDirection = ctrl.rdbIndividualDir.Checked;
            bool inVertexNormalDirection = ctrl.rdbInVertexNormal.Checked || (!inOneDirection && !inIndividualDirection);
            this.bevelPolygonOp.Extrude(ParamFloat(fields, 0, 0.1f), ParamFloat(fields, 1, 0f), ParamInt(fields, 2, 1), Vector3.Zero,
                ctrl.cbxCreatNewPoly.Checked, ctrl.rdbIndividual.Checked, inOneDirection, inIndividualDirection, inVertexNormalDirection, true, false);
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
