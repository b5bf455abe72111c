namespace LanlaNor.AnimationDesign
{
    using LanlaNor;
    using SlimDX;
    using System;
    using System.Collections;
    using System.Drawing;

    public partial class CharacterHolder : BaseCharacterHolder
    {
        /// <summary>
        /// Picks at the screen point: with subObjects the items of the current sub-object mode
        /// (as the two-argument form), with components the enabled components hit there.
        /// </summary>
        public void SelectItemAtPoint(Point pt, ArrayList objects, bool subObjects, bool components)
        {
            this.SelectItemAtPoint(pt, objects, subObjects, components, false);
        }

        /// <summary>
        /// As above; with curvePoints a spline object also adds its curve point nearest to the
        /// screen point within the mouse selection allowance (points behind the camera excluded).
        /// </summary>
        public void SelectItemAtPoint(Point pt, ArrayList objects, bool subObjects, bool components, bool curvePoints)
        {
            if (subObjects)
            {
                this.SelectItemAtPoint(pt, objects);
            }
            if (components)
            {
                this.SelectComponentAtPoint(pt, objects);
            }
            if (curvePoints && !this.isMeshObject && this.CharacterObject is CurveCharacter)
            {
                CurveCharacter curveCharacter = (CurveCharacter)this.CharacterObject;
                Curve curve = (Curve)curveCharacter.curves[0];
                ArrayList scrPositions = CurveCharacter.GetCurvePointScreenPositions(curveCharacter, 0);
                int nearest = -1;
                float nearestDist = float.MaxValue;
                for (int i = 0; i < scrPositions.Count && i < curve.points.Count; i++)
                {
                    Vector3 sPos = (Vector3)scrPositions[i];
                    float dx = Math.Abs(sPos.X - pt.X);
                    float dy = Math.Abs(sPos.Y - pt.Y);
                    if (dx < ModelDesigner.mouseSelectionAllowance && dy < ModelDesigner.mouseSelectionAllowance && sPos.Z > 0 && dx + dy < nearestDist)
                    {
                        nearest = i;
                        nearestDist = dx + dy;
                    }
                }
                if (nearest > -1)
                {
                    objects.Add(curve.points[nearest]);
                }
            }
        }
    }
}
