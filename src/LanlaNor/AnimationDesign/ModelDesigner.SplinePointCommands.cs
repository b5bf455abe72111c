using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Spline point commands: tangents zeroed or naturalized, direction reversed, sharp points
    /// selected.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Runs edit on every curve of the editable splines as one undoable step; edit returns
        /// true when it changed the curve, whose segments are then rebuilt.
        /// </summary>
        private void EditSplineCurves(string description, Func<CurveCharacter, int, Curve, bool> edit)
        {
            if (UIProcessBlocked) return;
            ArrayList splines = this.AllVisibleEditableSplineCharacters;
            if (splines.Count == 0) return;
            this.undoRedoManager.CreateTemperarySplineKey(description, splines, true);
            bool changed = false;
            foreach (CharacterHolder ch in splines)
            {
                CurveCharacter cc = ch.character as CurveCharacter;
                if (cc == null) continue;
                bool chChanged = false;
                for (int ci = 0; ci < cc.curves.Count; ci++)
                {
                    Curve curve = cc.GetCurve(ci);
                    if (edit(cc, ci, curve))
                    {
                        CurveCharacter.SetupCurveSegment(cc, ci);
                        chChanged = true;
                    }
                }
                if (chChanged)
                {
                    changed = true;
                    this.OnCurveModified_ApplyVertexAttaching(ch);
                    this.OnCurveModified(ch);
                }
            }
            if (changed) this.undoRedoManager.ConfirmTemperaryKey();
            else this.undoRedoManager.ClearTemporaryKey();
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>Sets the in and/or out tangents of the selected points to zero.</summary>
        private void ZeroTangents(bool inTangent, bool outTangent, string description)
        {
            EditSplineCurves(description, delegate (CurveCharacter cc, int ci, Curve curve)
            {
                bool changed = false;
                foreach (CubicPoint pt in curve.points)
                {
                    if (!pt.selected) continue;
                    if (inTangent) pt.inTangent = Vector3.Zero;
                    if (outTangent) pt.outTangent = Vector3.Zero;
                    changed = true;
                }
                return changed;
            });
        }

        private void ZeroInTagent() { ZeroTangents(true, false, "Zero in-tangent"); }
        private void ZeroOutTagent() { ZeroTangents(false, true, "Zero out-tangent"); }
        private void ZeroInOutTagent() { ZeroTangents(true, true, "Zero tangents"); }

        /// <summary>Recomputes every tangent of the splines from their points.</summary>
        private void NaturalizeSplineWhole()
        {
            EditSplineCurves("Naturalize spline", delegate (CurveCharacter cc, int ci, Curve curve)
            {
                ArrayList modified;
                return CurveCharacter.NaturalizeAllTangents(cc, ci, out modified);
            });
        }

        /// <summary>Recomputes the tangents at the selected points only.</summary>
        private void NaturalizeSplineSelectedPoints()
        {
            EditSplineCurves("Naturalize spline points", delegate (CurveCharacter cc, int ci, Curve curve)
            {
                bool changed = false;
                for (int i = 0; i < curve.points.Count; i++)
                {
                    if (((CubicPoint)curve.points[i]).selected && CurveCharacter.NaturalizeAtPoint(cc, ci, i))
                    {
                        changed = true;
                    }
                }
                return changed;
            });
        }

        /// <summary>Reverses the direction of the splines: point order flips, and in and out tangents swap sides.</summary>
        private void ReverseCurveOrder()
        {
            EditSplineCurves("Reverse spline", delegate (CurveCharacter cc, int ci, Curve curve)
            {
                if (curve.points.Count < 2) return false;
                curve.points.Reverse();
                foreach (CubicPoint pt in curve.points)
                {
                    Vector3 t = pt.inTangent;
                    pt.inTangent = -pt.outTangent;
                    pt.outTangent = -t;
                }
                return true;
            });
        }

        /// <summary>Selects the spline points where the curve has a corner: a zero tangent, or in and out tangents that do not line up.</summary>
        public void SelectSharpCurvePoints()
        {
            if (UIProcessBlocked) return;
            ArrayList splines = this.AllVisibleEditableSplineCharacters;
            this.undoRedoManager.CreateSplineVertexSelectionKey();
            foreach (CharacterHolder ch in splines)
            {
                CurveCharacter cc = ch.character as CurveCharacter;
                if (cc == null) continue;
                for (int ci = 0; ci < cc.curves.Count; ci++)
                {
                    foreach (CubicPoint pt in cc.GetCurve(ci).points)
                    {
                        Vector3 a = pt.inTangent, b = pt.outTangent;
                        float la = a.Length(), lb = b.Length();
                        pt.selected = la < 1e-6f || lb < 1e-6f || Vector3.Dot(a, b) / (la * lb) < 0.9998f;
                    }
                }
            }
            this.changeFlags.selectionChanged = true;
            this.graphicWindow.UpdateAllViews();
        }
    }
}
