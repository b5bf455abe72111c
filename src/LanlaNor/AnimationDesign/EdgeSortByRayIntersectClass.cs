/*
 * Orders edges, or InstanceEdge wrappers around them, by the screen-ray hit point stored for each
 * edge in its Component's ar_EdgeScrPresentInfos. The comparer copies the eye position and view
 * direction from the graphic window's selected present target when it is built. For each compared
 * item it rebuilds the world point on the edge from rayIntersectPos, mapping instance edges back
 * through their object and instance matrices. Items are ranked by offcursorPt first and, when
 * those lie within 1 of each other, by depth along the view direction. EdgeModelingAidInfo is a
 * per-edge flag record that the comparer does not read.
 */
using System;
using System.Collections;
using System.Drawing;
using LanlaNor;
using SlimDX;


namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Per-edge screen record, read by Compare through Component.ar_EdgeScrPresentInfos at
    /// edgeIndexInArray.
    /// </summary>
    public struct EdgeScrPresentInfo
    {
        public bool isInView;
        public PointF scrPtA;
        public PointF scrPtB;
        /// <summary>
        /// Compare uses this as a lerp factor from vertex A to vertex B: 0 gives A, 1 gives B, and
        /// 0.25 gives the point a quarter of the way along the edge.
        /// </summary>
        public float rayIntersectPos2;//0 to 1
        public float rayIntersectPos
        {
            get { return rayIntersectPos2; }
            set { rayIntersectPos2 = value; }
        }

        /// <summary>
        /// Primary sort key in Compare: a larger value sorts earlier, unless the two values differ
        /// by 1 or less.
        /// </summary>
        public float offcursorPt;//used in sorting
    }

    public struct EdgeModelingAidInfo
    {
        public bool polyHidden;
        public bool visibleAllTime;
        public bool isFromOriginalSubEdge;
        public bool isUVObjectSeamEdge;
        public bool isUVSeamEdge;
        public bool isUVPeltEdge;
        public bool isHardEdge;
        public bool isCreaseEdge;
        public bool hardenFlag;
        public bool softenFlag;
        public bool snappingExcludeFlag;

        public Border border;


        //used for polyCut
        public Edge splitEdge2;
        public Edge splitEdge
        {
            get { return splitEdge2; }
            set { splitEdge2 = value; }
        }
        public ModelDesigner.CutRoute cutRoute;
        public bool onPositiveSide;
        public bool onCutPlane;
    }

    /// <summary>
    /// EdgeSortByRayIntersect:sort offAxis edges by their backscreen screen ray intersection pt (rayIntersectPos)
    /// </summary>
    public class EdgeSortByRayIntersectClass : IComparer
    {
 //private data
        AbstractGraphicWindow graphicWindow;
        /// <summary>
        /// Eye position and look vector, captured once in the constructor; if the camera moves, a
        /// new comparer is needed for the depth ordering to match it.
        /// </summary>
        Vector3 vEye;
        /// <summary>
        /// Not normalized, so the depth dot products are scaled by its length, which changes
        /// neither their order nor their equality.
        /// </summary>
        Vector3 globalDirection;

 //constructors
        public EdgeSortByRayIntersectClass(AbstractGraphicWindow graphicWindow)
        {
            this.graphicWindow = graphicWindow;
            vEye = graphicWindow.selectedPresentTarget.vEyePt;
            globalDirection = graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt;
        }

 //mathods
        public int Compare(object left, object right)
        {
            // A null on either side compares equal to everything.
            if (left == null || right == null)
                return 0;

            Vector3 vLeft, vRight;
            float offcursorPtA;
            float offcursorPtB;
            if (left is InstanceEdge)
            {
                InstanceEdge ie = (InstanceEdge)left;
                // Maps a world point back through the inverse of the source object's matrix, then
                // applies its vScale and the instance holder's transform (SlimDX multiplies row
                // vectors left to right), placing the hit point where the instance shows it.
                Matrix invObjectMatrix = Matrix.Invert(((BasicVisibleObject)((Component)ie.component).instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) * Matrix.Scaling(((BasicVisibleObject)((Component)ie.component).instanceSourceComponent.characterHolder.CharacterObject).vScale) * ((CharacterHolder)ie.component.characterHolder).InstanceTransformMatrix;
                BaseVertex vA = BaseEdge.GetVertA(ie.edge);
                BaseVertex vB = BaseEdge.GetVertB(ie.edge);
                // The source edge's endpoints are first taken to world space with their own
                // frame's combined matrix; they are interpolated afterwards.
                Vector3 vertA = Vector3.TransformCoordinate(vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX, ie.edge.component.frame.CombinedTransformationMatrix);
                Vector3 vertB = Vector3.TransformCoordinate(vB.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX, ie.edge.component.frame.CombinedTransformationMatrix);

                // The screen info and offcursorPt come from the instance's component, while the
                // vertex positions come from the source edge's component.
                vLeft = Vector3.TransformCoordinate(vertA + ((Component)ie.component).ar_EdgeScrPresentInfos[ie.edgeIndexInArray].rayIntersectPos * (vertB - vertA), invObjectMatrix);
                offcursorPtA = ((Component)ie.component).ar_EdgeScrPresentInfos[ie.edgeIndexInArray].offcursorPt;
            }
            else
            {
                // A plain Edge interpolates in local space and transforms once; for an affine
                // frame matrix this gives the same point as transforming both endpoints first.
                Edge ed = (Edge)left;
                Component comp = ((Component)ed.component);
                BaseVertex vA = BaseEdge.GetVertA(ed);
                BaseVertex vB = BaseEdge.GetVertB(ed);
                //vLeft using Transform method to get vec
                vLeft = Vector3.TransformCoordinate(vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX + comp.ar_EdgeScrPresentInfos[ed.edgeIndexInArray].rayIntersectPos * (vB.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX - vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX), ed.component.frame.CombinedTransformationMatrix);
                offcursorPtA = ((Component)ed.component).ar_EdgeScrPresentInfos[ed.edgeIndexInArray].offcursorPt;
            }

            // Same computation as for the left item, giving vRight and offcursorPtB.
            if (right is InstanceEdge)
            {
                InstanceEdge ie = (InstanceEdge)right;
                Matrix invObjectMatrix = Matrix.Invert(((BasicVisibleObject)((Component)ie.component).instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) * Matrix.Scaling(((BasicVisibleObject)((Component)ie.component).instanceSourceComponent.characterHolder.CharacterObject).vScale) * ((CharacterHolder)ie.component.characterHolder).InstanceTransformMatrix;
                BaseVertex vA = BaseEdge.GetVertA(ie.edge);
                BaseVertex vB = BaseEdge.GetVertB(ie.edge);
                Vector3 vertA = Vector3.TransformCoordinate(vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX, ie.edge.component.frame.CombinedTransformationMatrix);
                Vector3 vertB = Vector3.TransformCoordinate(vB.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX, ie.edge.component.frame.CombinedTransformationMatrix);

                vRight = Vector3.TransformCoordinate(vertA + ((Component)ie.component).ar_EdgeScrPresentInfos[ie.edgeIndexInArray].rayIntersectPos * (vertB - vertA), invObjectMatrix);
                offcursorPtB = ((Component)ie.component).ar_EdgeScrPresentInfos[ie.edgeIndexInArray].offcursorPt;
            }
            else
            {
                Edge ed = (Edge)right;
                Component comp = ((Component)ed.component);
                BaseVertex vA = BaseEdge.GetVertA(ed);
                BaseVertex vB = BaseEdge.GetVertB(ed);

                //vRight using Transform method to get vec
                vRight = Vector3.TransformCoordinate(vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX + comp.ar_EdgeScrPresentInfos[ed.edgeIndexInArray].rayIntersectPos * (vB.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX - vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX), ed.component.frame.CombinedTransformationMatrix);

                offcursorPtB = ((Component)ed.component).ar_EdgeScrPresentInfos[ed.edgeIndexInArray].offcursorPt;
            }


            // Example: offcursorPtA 5 and B 2 differ by 3, so the order comes from offcursorPt
            // alone and A < B is false, returning -1 and putting left first.
            if (System.Math.Abs(offcursorPtA - offcursorPtB) > 1f)
            {
                if (offcursorPtA == offcursorPtB)
                    return 0;
                else if (offcursorPtA < offcursorPtB)
                    return 1;
                else
                    return -1;
            }
            else
            {
                // Both points are measured from the eye along the view direction: dot1 10 against
                // dot2 4 returns -1, so the farther point sorts first.
                Vector3 vLength = (vLeft - vEye);
                Vector3 vWidth = (vRight - vEye);
                float dot1 = Vector3.Dot(vLength, globalDirection);
                float dot2 = Vector3.Dot(vWidth, globalDirection);
                if (dot1 == dot2)
                    return 0;
                else if (dot1 < dot2)
                    return 1;
                else
                    return -1;
            }
        }
    }
}
