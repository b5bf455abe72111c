/*
 * Turns the retopology tool's drawn curves into crossing points and then, depending on the call,
 * into screen guide data, a four-sided patch, or polygon loops handed to mesh building. The method
 * clones each source curve and projects every working copy into back-buffer pixel space. It then
 * records where lines share a vertex, cross in 2D, or pass within a world-distance threshold in
 * 3D. Crossings are sorted along each line, merged across lines into FinalPoint objects, and
 * linked to the neighbours they follow on each line. intersectTestObjects and hintObj select which
 * output is produced; every return path first disposes the clones, and the long loops poll
 * updateScrDataRequired on both the designer and the tool so they can stop early.
 */
using SlimDX;
using System;
using System.Collections.Concurrent;
using System.Collections;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
public partial class ModelDesigner : IVertexSelector
{
    public partial class Strln_DrawRetopo : StrLn_BuiltInTool
    {
        /// <summary>
        /// intersectTestObjects selects the branch: null runs the patch or mesh branch, an empty
        /// list runs the guide-line branch that fills both out lists, and a non-empty list is
        /// rewritten in place to hold the RetopoLine objects of the curves it named. hintObj is
        /// matched against each line's holder after cloning, so a hint that is neither a source
        /// curve nor an intersect test object finds no line and the hint steps do nothing.
        /// </summary>
        private void CreateGeometryCore_ScrDataGenerating(CharacterHolder hintObj, bool isPatchSecondTry, ArrayList intersectTestObjects, bool isForNewLineProcessing, bool canCheckIntersectDistance, bool use3DLineIntersectChecking, bool forMeshGenerating
            , bool forScrDataGenerating, bool forPathchFetching
            // out values
            , out ArrayList finalPtsOut
            , out ArrayList scrLinesOut
            )
        {
            // Both outputs start empty, so every early return yields empty lists; only the
            // guide-line branch ever adds to them.
            finalPtsOut = new ArrayList();
            scrLinesOut = new ArrayList();

            for (int crvIndex = 0; crvIndex < 2; crvIndex++)
            {
                if (crvIndex == 1)
                {
                    break;
                }

                // objs holds the source holders for this pass; with crvIndex 0 that is chCurves,
                // and every later step works on clones of these rather than on the holders
                // themselves.
                ArrayList objs;
                if (crvIndex == 0)
                {
                    objs = chCurves;
                }
                else
                {
                    objs = guideLines;
                }

                // The selected present target supplies the back-buffer size for the pixel frame
                // and the view and projection matrices used to project every line point below.
                AbstractGraphicWindow.PresentTarget presentTarget = modelDesigner.graphicWindow.selectedPresentTarget;

                int wndLargerSize = Math.Max(200, Math.Max(presentTarget.backBufferWidth, presentTarget.backBufferHeight));
                // Half sizes are clamped to at least 100 pixels, so a small or zero-sized back
                // buffer still gives a usable frame; for a 150-pixel-wide buffer halfWndWidth is
                // 100 rather than 75, and wndRect is then 200 wide.
                float halfWndWidth = Math.Max(100.0f, 0.5f * (float)presentTarget.backBufferWidth);
                float halfWndHeight = Math.Max(100.0f, 0.5f * (float)presentTarget.backBufferHeight);
                // wndRect is the whole pixel frame with its origin at the top-left corner; it
                // bounds line refinement and, in guide-line mode, decides which segments count as
                // off screen.
                System.Drawing.RectangleF wndRect = new System.Drawing.RectangleF(0, 0, 2.0f * halfWndWidth, 2.0f * halfWndHeight);

                // In screen projection mode points are mapped to pixels and the match tolerance is
                // a fixed half pixel; the branches keyed on the other value work in a
                // camera-aligned frame scaled to the curves' own extent instead.
                bool scrProjectionMode = true;
                // Only an empty, non-null list selects the guide-line branch; a null list and a
                // list with entries both leave this false.
                bool forGuideLinesOnly = (intersectTestObjects != null) && (intersectTestObjects.Count == 0);
                {
                    // loopCountIndex stays 0 throughout this method, so every test below that
                    // compares it with 0 reduces to its other terms; it is still handed to the
                    // extra-line and patch helpers.
                    int loopCountIndex = 0;
                    // opObjs is the working set that becomes the RetopoLine list: the clones of
                    // objs first, in objs order, then any intersect test objects not already
                    // present.
                    ArrayList opObjs = new ArrayList();
                    // make srccopies to nullify original information
                    Hashtable src2cpy = new Hashtable();
                    // cpy2src's keys are exactly the clones made here; every exit path walks them
                    // to dispose the temporary curves, including clones later filtered out of
                    // opObjs for having too few points.
                    Hashtable cpy2src = new Hashtable();
                    // Each source appears once in objs, so each gets exactly one clone and one
                    // entry in each map.
                    foreach(CharacterHolder ch in objs)
                    {
                        // Cloning keeps refinement and line building away from the user's curves;
                        // SetupCurveSegment is run on the clone's curve character before any of
                        // its points are sampled.
                        CharacterHolder chCpy = Clone(ch);
                        CurveCharacter.SetupCurveSegment((CurveCharacter)chCpy.character, 0);
                        src2cpy[ch] = chCpy;
                        cpy2src[chCpy] = ch;
                        // Only the clones go into the working set here; the source holders stay
                        // out of intersection entirely.
                        opObjs.Add(chCpy);
                    }
                    // The null test comes first because the Hashtable indexer throws on a null
                    // key; a hint found among the sources is swapped for its clone so that it
                    // compares equal to line.chCurve, which holds clones.
                    if ((hintObj != null) && (src2cpy[hintObj] != null))
                    {
                        hintObj = (CharacterHolder)src2cpy[hintObj];
                    }
                    if (intersectTestObjects != null)
                    {
                        // Entries that are sources in objs are replaced by their clones and all
                        // others are kept as given, in the same order.
                        ArrayList intCheckHolders = new ArrayList();
                        foreach (CharacterHolder ch in intersectTestObjects)
                        {
                            CharacterHolder chAdj = ch;
                            if (src2cpy[ch] != null)
                            {
                                chAdj = (CharacterHolder)src2cpy[ch];
                            }
                            // A holder absent from src2cpy gives null from the indexer, so it is
                            // added unchanged.
                            intCheckHolders.Add(chAdj);
                        }
                        // The list is cleared and refilled rather than reassigned, so the caller's
                        // own instance sees the clone references and later the RetopoLine results.
                        intersectTestObjects.Clear();
                        foreach (CharacterHolder ch in intCheckHolders)
                        {

                            intersectTestObjects.Add(ch);
                        }

                        // Test objects that are not clones join the working set uncloned, so they
                        // are intersected too, but they are not in cpy2src and are never disposed
                        // here.
                        foreach (CharacterHolder ch in intersectTestObjects)
                        {
                            // Contains stops a clone that is both in objs and in the test list
                            // from being added a second time.
                            if (!opObjs.Contains(ch))
                            {
                                opObjs.Add(ch);
                            }
                        }
                    }
                    // A line needs at least one segment, so holders whose first curve has fewer
                    // than two points are dropped; a stroke of a single point takes no part in
                    // intersection.
                    ArrayList validOpObjs = new ArrayList();
                    foreach (CharacterHolder ch in opObjs)
                    {
                        if (((Curve)(((CurveCharacter)ch.character).curves[0])).points.Count > 1)
                        {
                            validOpObjs.Add(ch);
                        }
                    }
                    // From here on opObjs holds only usable lines; dropped clones remain in
                    // cpy2src and are still disposed at the end.
                    opObjs = validOpObjs;
                    // make data 
                    ArrayList ptLines = new ArrayList();
                    ArrayList extraLines = new ArrayList();

                    Hashtable h_ptProxyPairs;
                    // Only the patch and mesh branch asks for extra projection lines, so ptLines
                    // and extraLines stay empty on both intersect-test branches. ptLines is later
                    // used to exclude polygons bounded wholly by those lines, and extraLines are
                    // removed from opObjs before patch building.
                    if (intersectTestObjects == null)
                    {
                        CreateExtraLinesForProjectionProcess(opObjs, hintObj, isPatchSecondTry, ptLines, extraLines, loopCountIndex, out h_ptProxyPairs);
                    }
                    // With nothing left to intersect, the clones are disposed and the method
                    // returns with empty outputs.
                    if (opObjs.Count == 0)
                    {
                        // dispose temporary curve objects src2cpy cpy2src
                        foreach (CharacterHolder chCpy in cpy2src.Keys)
                        {
                            // Disposal goes by cpy2src keys, so it covers every clone made, not
                            // just those still in opObjs.
                            DisposeCurveObject(chCpy);
                        }
                        return;
                    }
                    else if (opObjs.Count < 2)
                    {
                        // A single line has nothing to cross, so the method returns, except on a
                        // second patch try with a hint, where the line's own vertex points can
                        // still close a loop, or in guide-line mode, where a lone open line still
                        // reports its two endpoints.
                        if (!((hintObj != null) && isPatchSecondTry && (opObjs.Count > 0)))
                        {
                            if (!forGuideLinesOnly)
                            {
                                // dispose temporary curve objects src2cpy cpy2src
                                foreach (CharacterHolder chCpy in cpy2src.Keys)
                                {
                                    DisposeCurveObject(chCpy);
                                }
                                return;
                            }
                        }
                    }
                    // The threshold stays null unless one of the distance checks below applies;
                    // whenever use3DLineIntersectChecking is set it is assigned, which the 3D
                    // crossing test and the per-line sort rely on when they read its value without
                    // a null check.
                    ReferenceFloat refIntersectDistThreshold = null;
                    // Distance checks run for 3D crossing, or for 2D crossing with
                    // canCheckIntersectDistance when patches are being fetched or when
                    // modelDesigner_sceneExplorerControl_RetopoModeEnabled is false.
                    if (use3DLineIntersectChecking ||
                        (canCheckIntersectDistance && (forPathchFetching || !modelDesigner_sceneExplorerControl_RetopoModeEnabled)))
                    {
                        // Pixel thresholds are turned into world distances at a reference point:
                        // the mean world position of all control points inside the view cone, or
                        // the camera's look-at point when none are visible.
                        Vector3 vCenterOfVisibleEditPts = Vector3.Zero;
                        int cntVisibleEditPt = 0;
                        //find base world location
                        ArrayList liveSrcLines = new ArrayList();
                        // Points are gathered from the source holders and from every working
                        // holder, so sources, clones and uncloned test objects all contribute,
                        // each holder once.
                        foreach (CharacterHolder liveChO in src2cpy.Keys)
                        {
                            liveSrcLines.Add(liveChO);
                        }
                        foreach (CharacterHolder oriChO in opObjs)
                        {
                            if (!liveSrcLines.Contains(oriChO))
                            {
                                liveSrcLines.Add(oriChO);
                            }
                        }
                        foreach (CharacterHolder oriChO in liveSrcLines)
                        {
                            CurveCharacter chC = (CurveCharacter)oriChO.character;
                            Curve crv = (Curve)chC.curves[0];
                            // Control points are stored local to their curve, so each is moved to
                            // world space with the curve's holding matrix before the view-cone
                            // test.
                            Matrix matht = chC.GetCurveHoldingMatrix();
                            foreach(CubicPoint cp in crv.points)
                            {
                                // The cone test runs on world positions; points outside it add
                                // nothing to the mean, so off-screen parts of long strokes do not
                                // pull the reference point away.
                                Vector3 pos = Vector3.TransformCoordinate(cp.vPos, matht);
                                if (modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.IsWorldPointInsideViewCone(pos))
                                {
                                    cntVisibleEditPt += 1;
                                    // Only the sum and the count are kept; the mean is taken once
                                    // after all lines are scanned.
                                    vCenterOfVisibleEditPts += pos;
                                }
                            }
                        }
                        if (cntVisibleEditPt > 0)
                        {
                            // For example, three visible points at world x 0, 2 and 4 average to x
                            // 2.
                            vCenterOfVisibleEditPts = vCenterOfVisibleEditPts * (1.0f / (float)cntVisibleEditPt);
                        }
                        else
                        {
                            // With no visible control points the look-at point is used, which
                            // keeps the threshold defined instead of dividing by zero.
                            vCenterOfVisibleEditPts = modelDesigner.graphicWindow.vEyeLookAtPt;
                        }
                        //4:8 pixel distance in driect x normalized scr space
                        if (canCheckIntersectDistance)
                        {
                            // The 8-pixel gizmo size is converted by
                            // GetGismoWroldSpaceHalfSizeStatic to a world half-size at the
                            // reference point, and half of that becomes the 2D distance threshold.
                            float sizeThreshold = 8.0f;
                            float distThreshold = 0.5f * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(modelDesigner.graphicWindow, vCenterOfVisibleEditPts, new Vector2(sizeThreshold, sizeThreshold));
                            refIntersectDistThreshold = new ReferenceFloat(distThreshold);
                        }

                        if (use3DLineIntersectChecking)
                        {
                            // The 3D test uses a tighter 3-pixel size and replaces any 8-pixel
                            // value set just above when both flags are on.
                            float sizeThreshold = 3.0f;
                            float distThreshold = 0.5f * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(modelDesigner.graphicWindow, vCenterOfVisibleEditPts, new Vector2(sizeThreshold, sizeThreshold));

                            // auto weld half distance
                            float halfAutoWeldThreDist = 0.5f * AnimationDesignGraphicWindow.DrawMeshAutoWeldThreshold;
                            // The threshold never falls below half the mesh auto-weld distance; if
                            // 3 pixels map to 0.002 units and the weld distance is 0.01, the
                            // threshold becomes 0.005.
                            if(distThreshold < halfAutoWeldThreDist)
                            {
                                distThreshold = halfAutoWeldThreDist;
                            }

                            // ReferenceFloat wraps the value in an object, so the null test later
                            // tells whether any threshold applies.
                            refIntersectDistThreshold = new ReferenceFloat(distThreshold);
                        }
                    }

                    // oversampling curve
                    if (scrProjectionMode)
                    {
                        // dist threshold handle it
                        RefineLines_ScrDataGenerating(src2cpy, wndRect, forGuideLinesOnly, use3DLineIntersectChecking, 2.0f, refIntersectDistThreshold != null ? refIntersectDistThreshold.f : 0.0f, forScrDataGenerating);
                    }
                    else
                    {
                        // Without projection refinement src2cpy is dropped; the later lookup that
                        // matches test objects through it checks for null first.
                        src2cpy = null;
                    }
                    // we need scale factor to avoid some calcualtion errors while patch bulding and intersection point checking

                    float scrWidthAdjustScale;
                    // Outside projection mode the scale maps the largest world extent of all
                    // points to 10000 units; a bounding box 2.5 units across on its longest axis
                    // gives a scale of 4000.
                    if (!scrProjectionMode)
                    {
                        float minX = float.MaxValue, maxX = float.MinValue;
                        float minY = float.MaxValue, maxY = float.MinValue;
                        float minZ = float.MaxValue, maxZ = float.MinValue;
                        foreach (CharacterHolder ptLine in opObjs)
                        {
                            CurveCharacter curveCharacter = (CurveCharacter)ptLine.character;
                            Curve crv = (Curve)curveCharacter.curves[0];
                            Matrix ctMat = curveCharacter.GetCurveHoldingMatrix();
                            foreach (CubicPoint cp in crv.points)
                            {
                                Vector3 vPos = Vector3.TransformCoordinate(cp.vPos, ctMat);
                                if (minX > vPos.X)
                                {
                                    minX = vPos.X;
                                }
                                if (maxX < vPos.X)
                                {
                                    maxX = vPos.X;
                                }
                                if (minY > vPos.Y)
                                {
                                    minY = vPos.Y;
                                }
                                if (maxY < vPos.Y)
                                {
                                    maxY = vPos.Y;
                                }
                                if (minZ > vPos.Z)
                                {
                                    minZ = vPos.Z;
                                }
                                if (maxZ < vPos.Z)
                                {
                                    maxZ = vPos.Z;
                                }
                            }
                        }

                        // The longest of the three axis extents is used, so a curve lying flat in
                        // one plane still gets a finite scale from the other two.
                        float maxLength = Math.Max(maxX - minX, Math.Max(maxY - minY, maxZ - minZ));
                        scrWidthAdjustScale = 10000.0f / maxLength;
                        // If every point coincides the extent is zero and the scale infinite, so
                        // the clones are disposed and nothing is built.
                        if(float.IsInfinity(scrWidthAdjustScale) || float.IsNaN(scrWidthAdjustScale))
                        {
                            // dispose temporary curve objects src2cpy cpy2src
                            foreach (CharacterHolder chCpy in cpy2src.Keys)
                            {
                                DisposeCurveObject(chCpy);
                            }
                            return;
                        }
                    }
                    else
                    {
                        // Pixel coordinates are used as they are, so the scale is 1.
                        scrWidthAdjustScale = 1.0f;
                    }
                    ArrayList lines = new ArrayList();
                    foreach (CharacterHolder ch in opObjs)
                    {
                        CurveCharacter curveCharacter = (CurveCharacter)ch.character;
                        Curve crv = (Curve)curveCharacter.curves[0];
                        // Each RetopoLine wraps one working holder and is built with the scale;
                        // its points3D, cpPts and isClosed drive all the geometry below.
                        lines.Add(new RetopoLine(ch, scrWidthAdjustScale, (hintObj != null) ? 0.0f : 0.0f));
                    }
                    // Indices follow opObjs order and are set only after the list is complete.
                    for (int index = 0; index < lines.Count; index++)
                    {
                        ((RetopoLine)lines[index]).index = index;
                    }
                    // make data to compare with src data
                    // build matViewProj from screen geometry data
                    Matrix matViewProj;
                    if ( scrProjectionMode)
                    {
                        // matViewProj holds the inverse of view times projection here; it is
                        // inverted again below, so the matrix actually applied to points is view
                        // times projection, taking world points to normalized device coordinates.
                        matViewProj = Matrix.Invert(presentTarget.matView * presentTarget.matProj);
                    }
                    else
                    {
                        // Outside projection mode the frame is built from the eye-to-target
                        // direction, and its inverse below maps world points into that
                        // camera-aligned frame.
                        matViewProj = My3DUtil.BuildMatrixFromZAxis(presentTarget.vEyePt - presentTarget.vEyeLookAtPt);
                    }
                    float tolerance;
                    {
                        float minX = float.MaxValue, maxX = float.MinValue;
                        float minY = float.MaxValue, maxY = float.MinValue;
                        // matInv is the matrix applied to every point of every line; the second
                        // inversion recovers the forward transform from whichever matrix was built
                        // above.
                        Matrix matInv = Matrix.Invert(matViewProj);
                        // In projection mode 2D positions are scaled by half the window size to
                        // reach pixels; otherwise frame coordinates are used unscaled.
                        Vector2 scale2DPos = scrProjectionMode ?
                            new Vector2(halfWndWidth, halfWndHeight) : new Vector2(1.0f, 1.0f);
                        foreach (RetopoLine line in lines)
                        {
                            // Per point the line stores its 2D position, whether it lies in the
                            // visible depth range, and in points2DAdj the 2D position of the
                            // following point, which after the last point wraps to the first.
                            line.points2D = new Vector2[line.points3D.Length];
                            line.points2DZ = new bool[line.points3D.Length];
                            line.points2DAdj = new Vector2[line.points3D.Length];
                            for (int index = 0; index < line.points3D.Length; index++)
                            {
                                // TransformCoordinate divides by w, so X and Y come out in the −1
                                // to 1 range across the view and Z is the depth value.
                                Vector3 pt3D = Vector3.TransformCoordinate(line.points3D[index], matInv);

                                // Only a perspective projection needs the depth test; the flag is
                                // set per point and combined per segment further down.
                                if (scrProjectionMode && !presentTarget.orthographicView)
                                {
                                    // With a perspective projection a point counts as visible only
                                    // when its depth lies strictly between 0 and 1, which excludes
                                    // points behind the near plane or beyond the far plane.
                                    line.points2DZ[index] = pt3D.Z > 0.0f && pt3D.Z < 1.0f;
                                }
                                else
                                {
                                    // Orthographic views and the non-projection frame mark every
                                    // point visible.
                                    line.points2DZ[index] = true;
                                }

                                if (scrProjectionMode)
                                {
                                    // Device coordinates become pixels with Y flipped so it grows
                                    // downwards: with halfWndWidth 400 and halfWndHeight 300, x
                                    // −0.5 maps to 200 and y 0.5 maps to 150.
                                    line.points2D[index] = new Vector2(scale2DPos.X * (pt3D.X + 1.0f), scale2DPos.Y * (-pt3D.Y + 1.0f));
                                }
                                else
                                {
                                    line.points2D[index] = new Vector2(scale2DPos.X * pt3D.X, scale2DPos.Y * pt3D.Y);
                                }

                                // The bounds track device or frame coordinates, not pixels; they
                                // only feed the tolerance, which projection mode then overrides.
                                if (minX > pt3D.X)
                                {
                                    minX = pt3D.X;
                                }
                                if (maxX < pt3D.X)
                                {
                                    maxX = pt3D.X;
                                }
                                // Y bounds are kept alongside X so the tolerance follows the
                                // larger of the two spans.
                                if (minY > pt3D.Y)
                                {
                                    minY = pt3D.Y;
                                }
                                if (maxY < pt3D.Y)
                                {
                                    maxY = pt3D.Y;
                                }

                                // The modulo makes the last point's neighbour the first point,
                                // which is the closing segment of an enclosed line; on an open
                                // line that last entry belongs to no segment.
                                pt3D = Vector3.TransformCoordinate(line.points3D[(index + 1) % line.points3D.Length], matInv);
                                if (scrProjectionMode)
                                {
                                    line.points2DAdj[index] = new Vector2(scale2DPos.X * (pt3D.X + 1.0f), scale2DPos.Y * (-pt3D.Y + 1.0f));
                                }
                                else
                                {
                                    line.points2DAdj[index] = new Vector2(scale2DPos.X * pt3D.X, scale2DPos.Y * pt3D.Y);
                                }
                            }
                        }
                        // The span is the larger of the X and Y extents over every point of every
                        // line.
                        float maxDist = Math.Max(maxX - minX, maxY - minY);
                        // The tolerance is one ten-thousandth of that span, e.g. 0.0003 for a span
                        // of 3; in projection mode it is replaced by half a pixel.
                        tolerance = 0.0001f * maxDist;
                        if (scrProjectionMode)
                        {
                            tolerance = 0.5f;
                        }
                        foreach (RetopoLine line in lines)
                        {
                            // A closed line has one segment per point, the last wrapping to the
                            // first; an open line with n points has n − 1. rects, segDirs and
                            // segHiddens are all indexed by segment.
                            if (line.isClosed)
                            {
                                line.rects = new System.Drawing.RectangleF[line.points3D.Length];
                                line.segDirs = new Vector4[line.points3D.Length];
                                line.segHiddens = new bool[line.points3D.Length];
                            }
                            else
                            {
                                // An open line reaches here with at least two points, so these
                                // arrays have at least one entry.
                                line.rects = new System.Drawing.RectangleF[line.points3D.Length - 1];
                                line.segDirs = new Vector4[line.points3D.Length - 1];
                                line.segHiddens = new bool[line.points3D.Length - 1];
                            }
                            // Segment index i joins point i to point i + 1, wrapping to point 0 on
                            // the closing segment of a closed line.
                            for (int index = 0; index < line.rects.Length; index++)
                            {
                                // A segment is processed only when both of its end points are in
                                // the visible depth range.
                                if (line.points2DZ[index] && line.points2DZ[(1 + index) % line.points2DZ.Length])
                                {
                                    // Visible segments start unhidden; guide-line mode and masking
                                    // below can still hide them.
                                    line.segHiddens[index] = false;

                                    // The bounding box is widened by the tolerance on every side,
                                    // so a purely horizontal or vertical segment still has a
                                    // non-empty box, and near misses within half a pixel still
                                    // overlap.
                                    Vector2 orgPos = line.points2D[index];
                                    // The modulo again maps the closing segment's end onto point
                                    // 0.
                                    Vector2 dstPos = line.points2D[(1 + index) % line.points2D.Length];
                                    // rect used to check quick area overlap
                                    line.rects[index] = new System.Drawing.RectangleF(
                                        new PointF(Math.Min(orgPos.X, dstPos.X) - tolerance, Math.Min(orgPos.Y, dstPos.Y) - tolerance),
                                        new SizeF(Math.Abs(dstPos.X - orgPos.X) + (2.0f * tolerance), Math.Abs(dstPos.Y - orgPos.Y) + (2.0f * tolerance)));
                                    // find unit vector
                                    Vector2 vOriDir = My3DUtil.NormalizeVector2(new Vector2(dstPos.X - orgPos.X, dstPos.Y - orgPos.Y));
                                    // find vector length
                                    float mag2D = (dstPos - orgPos).Length();
                                    // The W length is measured on world points; the modulo uses
                                    // the 2D array length, which matches points3D.
                                    float mag3D = (line.points3D[(1 + index) % line.points2D.Length] - line.points3D[index]).Length();
                                    // segDirs packs the 2D unit direction in X and Y, the pixel
                                    // length in Z and the world length in W; a segment from
                                    // (10,10) to (13,14) gets (0.6, 0.8, 5, world length). Z
                                    // scales positions passed to GetIntersectPosition and W those
                                    // passed to GetIntersectPosition3D.
                                    line.segDirs[index] = new Vector4(vOriDir.X, vOriDir.Y, mag2D, mag3D);

                                    // length2D sums the pixel lengths of visible segments only;
                                    // the polygon and sort steps read it later.
                                    line.length2D += mag2D;

                                    // this is for speedup proces
                                    if (forGuideLinesOnly && !wndRect.IntersectsWith(line.rects[index]))
                                    {
                                        // In guide-line mode a segment whose widened box lies
                                        // wholly outside the window is hidden, so the 2D crossing
                                        // test skips it.
                                        line.segHiddens[index] = true;
                                    }
                                }
                                else
                                {
                                    // force not to process this sector when we use intersection points function
                                    line.segHiddens[index] = true;
                                    // An invisible segment keeps a zero direction and gets a pixel
                                    // length of ten tolerances, 5 in projection mode, rather than
                                    // zero.
                                    line.segDirs[index].Z = 10.0f * tolerance;
                                }
                            }

                            // On the intersect-test branches, the line whose holder is this tool's
                            // chCurve can have points masked out by index through maskedPts.
                            if (intersectTestObjects != null)
                            {
                                // Masking applies only when maskedPts has entries and only to the
                                // line whose holder is the same object as this.chCurve.
                                if((maskedPts.Count > 0) && line.chCurve == this.chCurve)
                                {
                                    bool[] maskes = new bool[line.points3D.Length];
                                    // Indices outside the point range are ignored; each valid
                                    // index marks one point.
                                    for(int xCnt = 0; xCnt < maskedPts.Count; xCnt++)
                                    {
                                        // maskedPts entries are cast to int one by one, so each
                                        // must be a boxed integer.
                                        int index = (int)maskedPts[xCnt];
                                        if ((index > -1) && (index < maskes.Length))
                                        {
                                            maskes[index] = true;
                                        }
                                    }

                                    for (int index = 0; index < line.rects.Length; index++)
                                    {
                                        // A segment is hidden when its end point is masked:
                                        // masking point 3 hides segment 2, and masking point 0 on
                                        // a closed line hides the wrapping segment, while on an
                                        // open line point 0 ends no segment and hides nothing.
                                        if (maskes[((1 + index) % maskes.Length)])
                                        {
                                            line.segHiddens[index] = true;
                                        }
                                    }
                                }


                            }
                        }
                    }

                    // The first pass pairs every two lines once, lower index first, and links
                    // control points that hold the same Vertex object, so strokes snapped to the
                    // same mesh vertex meet even where their drawn segments do not cross.
                    for (int index = 0; index < (lines.Count - 1); index++)
                    {
                        // When a new screen-data update has been requested, the passes stop early,
                        // keeping whatever crossings were found so far.
                        if (forScrDataGenerating && 
                            (modelDesigner.updateScrDataRequired ||
                            this.updateScrDataRequired))
                        {
                            break;
                        }

                        // lineI runs to the second-to-last line; lineK then covers every later
                        // line, so no pair is tested twice.
                        RetopoLine lineI = (RetopoLine)lines[index];
                        for (int index2 = index + 1; index2 < lines.Count; index2++)
                        {
                            if (forScrDataGenerating &&
                            (modelDesigner.updateScrDataRequired ||
                            this.updateScrDataRequired))
                            {
                                break;
                            }

                            // lineK is always a later line than lineI, so a match adds exactly one
                            // point to each of the two lines.
                            RetopoLine lineK = (RetopoLine)lines[index2];

                            // The loop runs one past the last segment so every control point is
                            // visited, the extra index standing for the end of the last segment.
                            // An open line with 4 points gives indices 0 to 3 over 3 segments;
                            // hiddenIndex clamps the extra one back to segment 2.
                            for (int segIndex = 0; segIndex < lineI.rects.Length + 1; segIndex++)
                            {
                                // hiddenIndex is the segment the point belongs to: its start for
                                // ordinary indices, its end for the extra one.
                                int hiddenIndex = segIndex;
                                if (segIndex >= lineI.rects.Length)
                                {
                                    hiddenIndex = segIndex - 1;
                                }
                                // this is not efficient exist strategy. we need other way like checking segment list index range
                                if (!lineI.segHiddens[hiddenIndex] || use3DLineIntersectChecking)
                                {
                                    // Hidden segments are skipped in 2D mode, while 3D checking
                                    // visits all of them; the control point index wraps by cpPts
                                    // length, so on a closed line the extra index returns to point
                                    // 0.
                                    CubicPoint cpI = lineI.cpPts[segIndex % lineI.cpPts.Length];
                                    if (lineK.rects.Length != 0)
                                    {
                                        for (int subIndex = 0; subIndex < (lineK.rects.Length + 1); subIndex++)
                                        {
                                            int hiddenSubIndex = subIndex;
                                            if (subIndex >= lineK.rects.Length)
                                            {
                                                hiddenSubIndex = subIndex - 1;
                                            }
                                            // this is another strategy
                                            if (!lineK.segHiddens[hiddenSubIndex] || use3DLineIntersectChecking)
                                            {
                                                // lineK's control points are visited the same way,
                                                // including the extra end index.
                                                CubicPoint cpK = lineK.cpPts[subIndex % lineK.cpPts.Length];

                                                // Only identical Vertex objects match; control
                                                // points with no object, or with an object of
                                                // another type, never pair in this pass.
                                                if ((cpI.obj != null) && (cpI.obj is Vertex) && (cpI.obj == cpK.obj))
                                                {
                                                    // Each match makes a pair of intersect points, one
                                                    // per line, linked to each other through relatedPt;
                                                    // this pass appends them straight to intersectPts,
                                                    // while the crossing pass goes through
                                                    // AddIntersectPoint.
                                                    IntersectPoint ipLineI = new IntersectPoint(lineI);

                                                    // ptIndex names the segment; k then says whether the
                                                    // point lies at its start or its end.
                                                    ipLineI.ptIndex = hiddenIndex;

                                                    IntersectPoint ipLineK = new IntersectPoint(lineK);

                                                    ipLineK.ptIndex = hiddenSubIndex;

                                                    ipLineI.relatedPt = ipLineK;
                                                    ipLineK.relatedPt = ipLineI;

                                                    lineI.intersectPts.Add(ipLineI);
                                                    lineK.intersectPts.Add(ipLineK);

                                                    // For the extra index the point sits at the far end
                                                    // of the last segment, with k 1 and the following
                                                    // point's 2D position; otherwise it sits at the
                                                    // segment start with k 0. In 3D mode the position is
                                                    // recomputed along the world length.
                                                    if (segIndex >= lineI.rects.Length)
                                                    {
                                                        // in case of enclosed curve
                                                        ipLineI.pos = lineI.GetIntersectPosition(hiddenIndex, lineI.segDirs[hiddenIndex].Z);
                                                        if (use3DLineIntersectChecking)
                                                        {
                                                            ipLineI.pos = lineI.GetIntersectPosition3D(hiddenIndex, lineI.segDirs[hiddenIndex].W);
                                                        }
                                                        // k 1 with the segment's length places the point
                                                        // exactly on the next control point without needing
                                                        // a following segment.
                                                        ipLineI.k = 1;

                                                        ipLineI.vPos2D = lineI.points2DAdj[hiddenIndex];
                                                    }
                                                    else
                                                    {
                                                        // A zero parameter places the point on the segment's
                                                        // first control point.
                                                        ipLineI.pos = lineI.GetIntersectPosition(hiddenIndex, 0);
                                                        if (use3DLineIntersectChecking)
                                                        {
                                                            ipLineI.pos = lineI.GetIntersectPosition3D(hiddenIndex, 0);
                                                        }
                                                        ipLineI.k = 0;

                                                        ipLineI.vPos2D = lineI.points2D[hiddenIndex];
                                                    }

                                                    // lineK's point is placed by the same rule,
                                                    // independently of where lineI's point was placed.
                                                    if (subIndex >= lineK.rects.Length)
                                                    {
                                                        // in case of enclosed curve
                                                        ipLineK.pos = lineK.GetIntersectPosition(hiddenSubIndex, lineK.segDirs[hiddenSubIndex].Z);
                                                        if (use3DLineIntersectChecking)
                                                        {
                                                            ipLineK.pos = lineK.GetIntersectPosition3D(hiddenSubIndex, lineK.segDirs[hiddenSubIndex].W);
                                                        }
                                                        ipLineK.k = 1;

                                                        ipLineK.vPos2D = lineK.points2DAdj[hiddenSubIndex];
                                                    }
                                                    else
                                                    {
                                                        ipLineK.pos = lineK.GetIntersectPosition(hiddenSubIndex, 0);
                                                        if (use3DLineIntersectChecking)
                                                        {
                                                            ipLineK.pos = lineK.GetIntersectPosition3D(hiddenSubIndex, 0);
                                                        }
                                                        ipLineK.k = 0;

                                                        ipLineK.vPos2D = lineK.points2D[hiddenSubIndex];
                                                    }


                                                    // Snap checks run only after both positions of the
                                                    // pair have been set.
                                                    ipLineI.CheckVertexSnap();
                                                    ipLineK.CheckVertexSnap();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The second pass tests segment pairs of every two lines: each visible segment
                    // of lineI against all segments of lineK, the lineK segments split into ranges
                    // processed in parallel.
                    for (int index = 0; index < (lines.Count - 1); index++)
                    {
                        if (forScrDataGenerating &&
                            (modelDesigner.updateScrDataRequired ||
                            this.updateScrDataRequired))
                        {
                            break;
                        }

                        RetopoLine lineI = (RetopoLine)lines[index];
                        for (int index2 = index + 1; index2 < lines.Count; index2++)
                        {
                            if (forScrDataGenerating &&
                            (modelDesigner.updateScrDataRequired ||
                            this.updateScrDataRequired))
                            {
                                break;
                            }

                            RetopoLine lineK = (RetopoLine)lines[index2];

                            // cntI is advanced only at the bottom of the loop or at a skip, so
                            // each lineI segment is handled once.
                            int cntI = 0;
                            // A while loop walks lineI's segments so the cancel check can leave it
                            // between segments.
                            while(cntI < lineI.rects.Length)
                            {
                                if (forScrDataGenerating &&
                                    (modelDesigner.updateScrDataRequired ||
                                    this.updateScrDataRequired))
                                {
                                    break;
                                }

                                int segIndex = cntI;
                                // Hidden lineI segments are skipped unless 3D checking is on.
                                if(lineI.segHiddens[segIndex] && !use3DLineIntersectChecking)
                                {
                                    cntI = segIndex + 1;
                                    continue;
                                }

                                // A line with no segments is skipped here rather than giving an
                                // empty partition.
                                if(lineK.rects.Length != 0)
                                {
                                    // The range partitioner hands each worker a block of
                                    // consecutive lineK segment indices. During screen-data
                                    // generation one or two cores are left free: 8 cores give 6
                                    // workers, 4 give 3, and a single core still gets 1.
                                    OrderablePartitioner<Tuple<int, int>> rangePartitioner = Partitioner.Create(0, lineK.rects.Length);
                                    ParallelOptions po=new ParallelOptions{
                                        MaxDegreeOfParallelism=forScrDataGenerating?Math.Max(1,Environment.ProcessorCount - (Environment.ProcessorCount > 4?2:1)): Environment.ProcessorCount
                                    };

                                    // Workers share lineI and lineK and add crossing pairs to both
                                    // lines from inside this loop body.
                                    Parallel.ForEach(rangePartitioner, po, (range, loopState) =>
                                    {
                                        for (int subIndex = range.Item1; subIndex < range.Item2; subIndex++)
                                        {
                                            // This break ends only the current range; other
                                            // workers stop when they reach the same check.
                                            if (forScrDataGenerating &&
                                                (modelDesigner.updateScrDataRequired ||
                                                this.updateScrDataRequired))
                                            {
                                                break;
                                            }

                                            // Hidden lineK segments are skipped unless 3D checking
                                            // is on.
                                            if (lineK.segHiddens[subIndex] && !use3DLineIntersectChecking)
                                            {
                                                continue;
                                            }
                                            if (use3DLineIntersectChecking)
                                            {
                                                // The threshold is non-null here because 3D checking
                                                // always sets it.
                                                float distThreshold = refIntersectDistThreshold.f; ;
                                                // Segment ends wrap with the modulo, so the closing
                                                // segment of an enclosed line ends at its first
                                                // point.
                                                Vector3 pos3DI0 = lineI.points3D[segIndex];
                                                Vector3 pos3DI1 = lineI.points3D[(1 + segIndex) % lineI.points3D.Length];
                                                Vector3 pos3DK0 = lineK.points3D[subIndex];
                                                Vector3 pos3DK1 = lineK.points3D[(1 + subIndex) % lineK.points3D.Length];
                                                bool crossFlag = false;
                                                float kI; // comp
                                                float kK;
                                                bool accurateFlagI, accFlagSubI; // comp
                                                #region new method
                                                // IsTwoLineintersecting compares the two world
                                                // segments using the threshold and returns a
                                                // parameter along each, kI and kK, plus two accuracy
                                                // flags.
                                                if (IsTwoLineintersecting(
                                                    pos3DI0, pos3DI1, pos3DK0, pos3DK1,
                                                    distThreshold, // for comparison
                                                    out kI,
                                                    out kK,
                                                    out accurateFlagI,
                                                    out accFlagSubI
                                                    )
                                                    )
                                                {
                                                    // crossFlag only records the result locally; the
                                                    // fallback below runs in the else branch, not on
                                                    // this flag.
                                                    crossFlag = true;
                                                    float Ix0 = lineI.points2D[segIndex].X;
                                                    float Iy0 = lineI.points2D[segIndex].Y;
                                                    float IuX = lineI.segDirs[segIndex].X;
                                                    float IuY = lineI.segDirs[segIndex].Y;
                                                    float Kx0 = lineK.points2D[subIndex].X;
                                                    float Ky0 = lineK.points2D[subIndex].Y;
                                                    float KuX = lineK.segDirs[subIndex].X;
                                                    float KuY = lineK.segDirs[subIndex].Y;

                                                    IntersectPoint ipLineI = new IntersectPoint(lineI);
                                                    IntersectPoint ipLineK = new IntersectPoint(lineK);

                                                    ipLineI.ptIndex = segIndex;
                                                    // The world position is taken at kI times the
                                                    // segment's world length, and likewise kK for lineK.
                                                    ipLineI.pos = lineI.GetIntersectPosition3D(segIndex, kI * lineI.segDirs[segIndex].W);
                                                    ipLineI.k = kI;
                                                    ipLineI.vPos2D = new Vector2(Ix0 + kI * IuX, Iy0 + kI * IuY);
                                                    // The returned accuracy flags are stored on the
                                                    // intersect points for later steps to read.
                                                    ipLineI.isAccuratePosValue = accurateFlagI;
                                                    ipLineI.isAccuratePosValue2 = accFlagSubI;
                                                    ipLineK.ptIndex = subIndex;
                                                    ipLineK.pos = lineK.GetIntersectPosition3D(subIndex, kK * lineK.segDirs[subIndex].W);
                                                    ipLineK.k = kK;
                                                    ipLineK.vPos2D = new Vector2(Kx0 + kK * KuX, Ky0 + kK * KuY);
                                                    ipLineK.isAccuratePosValue = accurateFlagI;
                                                    ipLineK.isAccuratePosValue2 = accFlagSubI;
                                                    ipLineI.relatedPt = ipLineK;
                                                    ipLineK.relatedPt = ipLineI;
                                                    ipLineI.CheckVertexSnap();
                                                    ipLineK.CheckVertexSnap();

                                                    // A 3D crossing is dropped when either line's 2D
                                                    // position lies inside any mask.
                                                    bool maskedFlag = false;
                                                    foreach(Mask mask in masks)
                                                    {
                                                        if (mask.Contains(ipLineI.vPos2D.X, ipLineI.vPos2D.Y) ||
                                                            mask.Contains(ipLineK.vPos2D.X, ipLineK.vPos2D.Y))
                                                        {
                                                            maskedFlag = true;
                                                            break;
                                                        }
                                                    }
                                                    // Unmasked pairs go through AddIntersectPoint on
                                                    // each line.
                                                    if(!maskedFlag)
                                                    {
                                                        lineI.AddIntersectPoint(ipLineI);
                                                        lineK.AddIntersectPoint(ipLineK);
                                                    }
                                                }
                                                #endregion
                                                else
                                                {
                                                    // When the segments do not meet, the closest pair of
                                                    // their world end points is found: case 0 is
                                                    // start–start, 1 lineI start with lineK end, 2 lineI
                                                    // end with lineK start, and 3 end–end.
                                                    float fDist;// comp
                                                    float fMin = float.MaxValue;
                                                    int subCountMin = -1;
                                                    // Each of the four distances is compared in turn,
                                                    // and only a strictly smaller one replaces the
                                                    // current minimum, so ties keep the earlier case.
                                                    for (int subCount = 0; subCount < 4; subCount++)
                                                    {
                                                        if (subCount == 0)
                                                        {
                                                            fDist = (pos3DI0 - pos3DK0).Length();
                                                            if (fDist < fMin)
                                                            {
                                                                fMin = fDist;
                                                                subCountMin = 0;
                                                            }
                                                        }
                                                        else if (subCount == 1)
                                                        {
                                                            fDist = (pos3DI0 - pos3DK1).Length();
                                                            if (fDist < fMin)
                                                            {
                                                                fMin = fDist;
                                                                subCountMin = 1;
                                                            }
                                                        }
                                                        else if (subCount == 2)
                                                        {
                                                            fDist = (pos3DI1 - pos3DK0).Length();
                                                            if (fDist < fMin)
                                                            {
                                                                fMin = fDist;
                                                                subCountMin = 2;
                                                            }
                                                        }
                                                        else if (subCount == 3)
                                                        {
                                                            fDist = (pos3DI1 - pos3DK1).Length();
                                                            if (fDist < fMin)
                                                            {
                                                                fMin = fDist;
                                                                subCountMin = 3;
                                                            }
                                                        }
                                                    }

                                                    // subCountMin stays −1 only if no distance was below
                                                    // float.MaxValue, for example when every distance is
                                                    // NaN.
                                                    if (subCountMin != -1)
                                                    {
                                                        // The ends count as touching only within a tenth of
                                                        // the threshold: a threshold of 0.05 accepts ends
                                                        // under 0.005 apart.
                                                        if (fMin < (0.1f * distThreshold))
                                                        {
                                                            crossFlag = true;
                                                            IntersectPoint ipLineI = new IntersectPoint(lineI);
                                                            ipLineI.ptIndex = segIndex;

                                                            IntersectPoint ipLineK = new IntersectPoint(lineK);
                                                            ipLineK.ptIndex = subIndex;

                                                            ipLineI.relatedPt = ipLineK;
                                                            ipLineK.relatedPt = ipLineI;

                                                            // An end at a segment start gets k 0 and its own 2D
                                                            // point; an end at a segment end gets k 1, the world
                                                            // length and the following 2D point.
                                                            switch (subCountMin)
                                                            {
                                                                case 0:
                                                                    ipLineI.pos = lineI.GetIntersectPosition3D(segIndex, 0);
                                                                    ipLineI.k = 0;
                                                                    ipLineI.vPos2D = lineI.points2D[segIndex];
                                                                    ipLineK.pos = lineK.GetIntersectPosition3D(subIndex, 0);
                                                                    ipLineK.k = 0;
                                                                    ipLineK.vPos2D = lineK.points2D[subIndex];
                                                                    break;
                                                                case 1:
                                                                    ipLineI.pos = lineI.GetIntersectPosition3D(segIndex, 0);
                                                                    ipLineI.k = 0;
                                                                    ipLineI.vPos2D = lineI.points2D[segIndex];
                                                                    ipLineK.pos = lineK.GetIntersectPosition3D(subIndex, lineK.segDirs[subIndex].W);
                                                                    ipLineK.k = 1;
                                                                    ipLineK.vPos2D = lineK.points2DAdj[subIndex];
                                                                    break;
                                                                case 2:
                                                                    ipLineI.pos = lineI.GetIntersectPosition3D(segIndex, lineI.segDirs[segIndex].W);
                                                                    ipLineI.k = 1;
                                                                    ipLineI.vPos2D = lineI.points2DAdj[segIndex];
                                                                    ipLineK.pos = lineK.GetIntersectPosition3D(subIndex, 0);
                                                                    ipLineK.k = 0;
                                                                    ipLineK.vPos2D = lineK.points2D[subIndex];
                                                                    break;
                                                                case 3:
                                                                    ipLineI.pos = lineI.GetIntersectPosition3D(segIndex, lineI.segDirs[segIndex].W);
                                                                    ipLineI.k = 1;
                                                                    ipLineI.vPos2D = lineI.points2DAdj[segIndex];
                                                                    ipLineK.pos = lineK.GetIntersectPosition3D(subIndex, lineK.segDirs[subIndex].W);
                                                                    ipLineK.k = 1;
                                                                    ipLineK.vPos2D = lineK.points2DAdj[subIndex];
                                                                    break;
                                                            }

                                                            ipLineI.CheckVertexSnap();
                                                            ipLineK.CheckVertexSnap();
                                                            bool maskedFlag = false;
                                                            foreach (Mask mask in masks)
                                                            {
                                                                if (mask.Contains(ipLineI.vPos2D.X, ipLineI.vPos2D.Y) ||
                                                                    mask.Contains(ipLineK.vPos2D.X, ipLineK.vPos2D.Y))
                                                                {
                                                                    maskedFlag = true;
                                                                    break;
                                                                }
                                                            }
                                                            if (!maskedFlag)
                                                            {
                                                                lineI.AddIntersectPoint(ipLineI);
                                                                lineK.AddIntersectPoint(ipLineK);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else if (lineI.rects[segIndex].IntersectsWith(lineK.rects[subIndex]))
                                            {
                                                // check if intersect point if valid
                                                bool crossFlag = false;
                                                // 2D crossings are solved only when both segments
                                                // are longer than a thousandth of the tolerance,
                                                // 0.0005 pixels in projection mode, since shorter
                                                // segments have no reliable direction.
                                                if (!((lineI.segDirs[segIndex].Z < 0.001f * tolerance) ||
                                                    (lineK.segDirs[subIndex].Z < 0.001f * tolerance)))
                                                {
                                                    // Starts and unit directions come from the projected
                                                    // points and segDirs, so the parameters below are
                                                    // measured in pixels.
                                                    float Ix0 = lineI.points2D[segIndex].X;
                                                    float Iy0 = lineI.points2D[segIndex].Y;
                                                    float Iux = lineI.segDirs[segIndex].X;
                                                    float Iuy = lineI.segDirs[segIndex].Y;
                                                    float Kx0 = lineK.points2D[subIndex].X;
                                                    float Ky0 = lineK.points2D[subIndex].Y;
                                                    float Kux = lineK.segDirs[subIndex].X;
                                                    float Kuy = lineK.segDirs[subIndex].Y;
                                                    // The lines are written as P = I0 + s1·Iu and Q = K0
                                                    // + s2·Ku. den is the 2D cross product of the
                                                    // directions and sub_den the same with operands
                                                    // swapped; parallel segments give a zero denominator
                                                    // and an infinite or NaN result, which the checks
                                                    // below reject.
                                                    float den = Iux * Kuy - Iuy * Kux;
                                                    float sub_den = Kux * Iuy - Kuy * Iux;
                                                    float scalar1 = float.NaN;
                                                    float scalar2 = float.NaN;
                                                    if (Math.Abs(den) > Math.Abs(sub_den))
                                                    {
                                                        scalar1 = (Kx0 * Kuy - Ky0 * Kux - (Ix0 * Kuy - Iy0 * Kux)) / den;
                                                        if (!float.IsNaN(scalar1) && !float.IsInfinity(scalar1))
                                                        {
                                                            if (Math.Abs(Kux) > Math.Abs(Kuy))
                                                            {
                                                                scalar2 = (Ix0 + scalar1 * Iux - Kx0) / Kux;
                                                            }
                                                            else
                                                            {
                                                                scalar2 = (Iy0 + scalar1 * Iuy - Ky0) / Kuy;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // This formula gives lineK's parameter directly;
                                                        // lineI's is then read off its larger direction
                                                        // component.
                                                        scalar2 = (Ix0 * Iuy - Iy0 * Iux - (Kx0 * Iuy - Ky0 * Iux)) / sub_den;
                                                        if (!float.IsNaN(scalar2) && !float.IsInfinity(scalar2))
                                                        {
                                                            if (Math.Abs(Iux) > Math.Abs(Iuy))
                                                            {
                                                                scalar1 = (Kx0 + scalar2 * Kux - Ix0) / Iux;
                                                            }
                                                            else
                                                            {
                                                                scalar1 = (Ky0 + scalar2 * Kuy - Iy0) / Iuy;
                                                            }
                                                        }
                                                    }
                                                    // Both parameters must lie on their segments,
                                                    // widened by the tolerance at each end: on a
                                                    // 10-pixel segment with half-pixel tolerance, s1
                                                    // must be between −0.5 and 10.5.
                                                    if ((!float.IsNaN(scalar1)) && (!float.IsInfinity(scalar1))
                                                        && (!float.IsNaN(scalar2)) && (!float.IsInfinity(scalar2))
                                                        && ((scalar1 > -tolerance) && (scalar1 < lineI.segDirs[segIndex].Z + tolerance))
                                                        && ((scalar2 > -tolerance) && (scalar2 < lineK.segDirs[subIndex].Z + tolerance))
                                                        )
                                                    {
                                                        // Setting crossFlag skips the end-point fallback
                                                        // below, even if the pair is then masked or rejected
                                                        // by distance.
                                                        crossFlag = true;

                                                        IntersectPoint ipLineI = new IntersectPoint(lineI);
                                                        ipLineI.ptIndex = segIndex;
                                                        ipLineI.pos = lineI.GetIntersectPosition(segIndex, scalar1);
                                                        // k normalises the pixel parameter by the segment
                                                        // length, so s1 = 5 on a 10-pixel segment gives 0.5;
                                                        // within the tolerance it can fall slightly outside
                                                        // 0 to 1.
                                                        ipLineI.k = scalar1 / lineI.segDirs[segIndex].Z;
                                                        // The 2D position is the start plus s1 pixels along
                                                        // the unit direction.
                                                        ipLineI.vPos2D = new Vector2(Ix0 + scalar1 * Iux, Iy0 + scalar1 * Iuy);
                                                        ipLineI.isAccuratePosValue = true;
                                                        IntersectPoint ipLineK = new IntersectPoint(lineK);
                                                        ipLineK.ptIndex = subIndex;
                                                        ipLineK.pos = lineK.GetIntersectPosition(subIndex, scalar2);
                                                        ipLineK.k = scalar2 / lineK.segDirs[subIndex].Z;
                                                        ipLineK.vPos2D = new Vector2(Kx0 + scalar2 * Kux, Ky0 + scalar2 * Kuy);
                                                        ipLineK.isAccuratePosValue = true;
                                                        ipLineI.relatedPt = ipLineK;
                                                        ipLineK.relatedPt = ipLineI;
                                                        ipLineI.CheckVertexSnap();
                                                        ipLineK.CheckVertexSnap();

                                                        bool maskedFlag = false;
                                                        // For 2D crossings only lineI's position is tested
                                                        // against the masks.
                                                        foreach (Mask mask in masks)
                                                        {
                                                            if (mask.Contains(ipLineI.vPos2D.X, ipLineI.vPos2D.Y))
                                                            {
                                                                maskedFlag = true;
                                                                break;
                                                            }
                                                        }
                                                        // Masked pairs are dropped before the distance check
                                                        // is even made.
                                                        if (!maskedFlag)
                                                        {
                                                            bool minDistCheckDone = false;
                                                            // With a distance threshold the pair is kept only
                                                            // when IsTwoIntersectPointsDistanceOverTolerance
                                                            // returns false for it, so a crossing seen on screen
                                                            // can still be rejected by that check.
                                                            if (refIntersectDistThreshold != null)
                                                            {
                                                                minDistCheckDone = IntersectPoint.IsTwoIntersectPointsDistanceOverTolerance(ipLineI, ipLineK, refIntersectDistThreshold.f);
                                                            }

                                                            if (!minDistCheckDone)
                                                            {
                                                                lineI.AddIntersectPoint(ipLineI);
                                                                lineK.AddIntersectPoint(ipLineK);
                                                            }
                                                        }
                                                    }
                                                    // Segments whose boxes overlap but which do not
                                                    // cross within range may still touch at their ends,
                                                    // so the closest pair of 2D end points is tested.
                                                    // Here case 1 pairs lineI's end with lineK's start
                                                    // and case 2 lineI's start with lineK's end, the
                                                    // reverse of the 3D numbering.
                                                    if (!crossFlag)
                                                    {
                                                        float fDist;// comp
                                                        float fMin = float.MaxValue;
                                                        int subCountMin = -1;
                                                        // As in the 3D fallback, a tie keeps the earlier
                                                        // case.
                                                        for (int subCount = 0; subCount < 4; subCount++)
                                                        {
                                                            if (subCount == 0)
                                                            {
                                                                fDist = (lineK.points2D[subIndex] - lineI.points2D[segIndex]).Length();
                                                                if (fDist < fMin)
                                                                {
                                                                    fMin = fDist;
                                                                    subCountMin = 0;
                                                                }
                                                            }
                                                            else if (subCount == 1)
                                                            {
                                                                fDist = (lineK.points2D[subIndex] - lineI.points2DAdj[segIndex]).Length();
                                                                if (fDist < fMin)
                                                                {
                                                                    fMin = fDist;
                                                                    subCountMin = 1;
                                                                }
                                                            }
                                                            else if (subCount == 2)
                                                            {
                                                                fDist = (lineK.points2DAdj[subIndex] - lineI.points2D[segIndex]).Length();
                                                                if (fDist < fMin)
                                                                {
                                                                    fMin = fDist;
                                                                    subCountMin = 2;
                                                                }
                                                            }
                                                            else if (subCount == 3)
                                                            {
                                                                fDist = (lineK.points2DAdj[subIndex] - lineI.points2DAdj[segIndex]).Length();
                                                                if (fDist < fMin)
                                                                {
                                                                    fMin = fDist;
                                                                    subCountMin = 3;
                                                                }
                                                            }
                                                        }

                                                        // A result is kept only if some distance was below
                                                        // float.MaxValue.
                                                        if (subCountMin != -1)
                                                        {
                                                            // Ends must lie within the tolerance, half a pixel
                                                            // in projection mode: ends 0.3 pixels apart are
                                                            // joined, ends 0.6 apart are not.
                                                            if (fMin < tolerance)
                                                            {
                                                                crossFlag = true;
                                                                IntersectPoint ipLineI = new IntersectPoint(lineI);
                                                                ipLineI.ptIndex = segIndex;

                                                                IntersectPoint ipLineK = new IntersectPoint(lineK);
                                                                ipLineK.ptIndex = subIndex;

                                                                ipLineI.relatedPt = ipLineK;
                                                                ipLineK.relatedPt = ipLineI;

                                                                // An end at a segment start gets k 0; an end at a
                                                                // segment end gets k 1 and the pixel length Z as its
                                                                // parameter.
                                                                switch (subCountMin)
                                                                {
                                                                    case 0:
                                                                        ipLineI.pos = lineI.GetIntersectPosition(segIndex, 0);
                                                                        ipLineI.k = 0;
                                                                        ipLineI.vPos2D = lineI.points2D[segIndex];
                                                                        ipLineK.pos = lineK.GetIntersectPosition(subIndex, 0);
                                                                        ipLineK.k = 0;
                                                                        ipLineK.vPos2D = lineK.points2D[subIndex];
                                                                        break;
                                                                    case 1:
                                                                        ipLineI.pos = lineI.GetIntersectPosition(segIndex, lineI.segDirs[segIndex].Z);
                                                                        ipLineI.k = 1;
                                                                        ipLineI.vPos2D = lineI.points2DAdj[segIndex];
                                                                        ipLineK.pos = lineK.GetIntersectPosition(subIndex, 0);
                                                                        ipLineK.k = 0;
                                                                        ipLineK.vPos2D = lineK.points2D[subIndex];
                                                                        break;
                                                                    case 2:
                                                                        ipLineI.pos = lineI.GetIntersectPosition(segIndex, 0);
                                                                        ipLineI.k = 0;
                                                                        ipLineI.vPos2D = lineI.points2D[segIndex];
                                                                        ipLineK.pos = lineK.GetIntersectPosition(subIndex, lineK.segDirs[subIndex].Z);
                                                                        ipLineK.k = 1;
                                                                        ipLineK.vPos2D = lineK.points2DAdj[subIndex];
                                                                        break;
                                                                    case 3:
                                                                        ipLineI.pos = lineI.GetIntersectPosition(segIndex, lineI.segDirs[segIndex].Z);
                                                                        ipLineI.k = 1;
                                                                        ipLineI.vPos2D = lineI.points2DAdj[segIndex];
                                                                        ipLineK.pos = lineK.GetIntersectPosition(subIndex, lineK.segDirs[subIndex].Z);
                                                                        ipLineK.k = 1;
                                                                        ipLineK.vPos2D = lineK.points2DAdj[subIndex];
                                                                        break;
                                                                }
                                                                // Snapping, masking and the distance check follow
                                                                // the same order as for a true crossing.
                                                                ipLineI.CheckVertexSnap();
                                                                ipLineK.CheckVertexSnap();

                                                                bool maskedFlag = false;
                                                                foreach (Mask mask in masks)
                                                                {
                                                                    if (mask.Contains(ipLineI.vPos2D.X, ipLineI.vPos2D.Y))
                                                                    {
                                                                        maskedFlag = true;
                                                                        break;
                                                                    }
                                                                }
                                                                if (!maskedFlag)
                                                                {
                                                                    bool minDistCheckDone = false;
                                                                    if (refIntersectDistThreshold != null)
                                                                    {
                                                                        minDistCheckDone = IntersectPoint.IsTwoIntersectPointsDistanceOverTolerance(ipLineI, ipLineK, refIntersectDistThreshold.f);
                                                                    }

                                                                    if (!minDistCheckDone)
                                                                    {
                                                                        lineI.AddIntersectPoint(ipLineI);
                                                                        lineK.AddIntersectPoint(ipLineK);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    });
                                }
                                // The next lineI segment is taken only after every lineK range has
                                // finished.
                                cntI = segIndex + 1;
                            }
                        }
                    }

                    // handle last point to create patches
                    if ((hintObj != null) && isPatchSecondTry && (loopCountIndex == 0))
                    {
                        // On a second patch try, every control point of an open line that holds a
                        // Vertex becomes an unpaired intersect point at k 0 with that vertex set,
                        // so a stroke ending on the mesh can close a loop through it.
                        foreach (RetopoLine line in lines)
                        {
                            if (!line.isClosed)
                            {
                                // The point count is read from the line's holder, which at this
                                // stage is still the clone used to build the line.
                                Curve crv = (Curve)((CurveCharacter)line.chCurve.character).curves[0];
                                if (crv.points.Count > 1)
                                {
                                    for (int index = 0; index < crv.points.Count; index++)
                                    {
                                        CubicPoint cp = (CubicPoint)crv.points[index];
                                        if ((cp.obj != null) && (cp.obj is Vertex))
                                        {
                                            IntersectPoint ipLineI = new IntersectPoint(line);
                                            line.intersectPts.Add(ipLineI);
                                            ipLineI.ptIndex = index;
                                            // ptIndex here is a point index used as a segment
                                            // start, so the position is that control point itself.
                                            ipLineI.pos = line.GetIntersectPosition(index, 0);
                                            ipLineI.k = 0;
                                            ipLineI.vPos2D = line.points2D[index];
                                            // These points have no relatedPt, so they never join
                                            // another line's point when groups are formed.
                                            ipLineI.vertex = (Vertex)cp.obj;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Each line's intersect points are sorted independently in parallel; the
                    // threshold is read only with 3D checking, when it is known to be set. The
                    // connectPts read below are those each line holds after sorting.
                    Parallel.ForEach(Partitioner.Create(0, lines.Count), new ParallelOptions
                    {
                        MaxDegreeOfParallelism = forScrDataGenerating ? Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4?2:1)) : Environment.ProcessorCount
                    }, (range, loopState) =>
                    {
                        // Each worker owns a block of line indices, and no line is sorted by two
                        // workers.
                        for (int lnKIndex = range.Item1; lnKIndex < range.Item2; lnKIndex++)
                        {
                            if (forScrDataGenerating &&
                             (modelDesigner.updateScrDataRequired ||
                             this.updateScrDataRequired))
                            {
                                break;
                            }
                            ((RetopoLine)lines[lnKIndex]).Sort(tolerance, use3DLineIntersectChecking ? refIntersectDistThreshold.f : 0.0f, use3DLineIntersectChecking, forMeshGenerating);
                        }
                    });


                    // In guide-line mode an open line left with no connect points after sorting
                    // gets intersect points at its first and last control points, so an isolated
                    // stroke still yields final points.
                    if (forGuideLinesOnly)
                    {
                        Parallel.ForEach(Partitioner.Create(0, lines.Count), new ParallelOptions
                        {
                            MaxDegreeOfParallelism = forScrDataGenerating?Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1)): Environment.ProcessorCount
                        }, (range, loopState) =>
                        {
                            for (int lKIndex = range.Item1; lKIndex < range.Item2; lKIndex++)
                            {
                                if (forScrDataGenerating &&
                             (modelDesigner.updateScrDataRequired ||
                             this.updateScrDataRequired))
                                {
                                    break;
                                }

                                RetopoLine line = (RetopoLine)lines[lKIndex];
                                // Lines that already have connect points keep their crossings and
                                // get no extra end points.
                                if (line.connectPts.Count == 0)
                                {
                                    Curve crv = (Curve)((CurveCharacter)line.chCurve.character).curves[0];
                                    // Closed curves and curves with fewer than two points are
                                    // skipped.
                                    if ((crv.points.Count > 1) && (!crv.isEnclosed))
                                    {
                                        for (int tmpI = 0; tmpI < 2; tmpI++)
                                        {
                                            CubicPoint cp = ((tmpI == 0) ? (CubicPoint)crv.points[0] : (CubicPoint)crv.points[crv.points.Count - 1]);
                                            {
                                                IntersectPoint ipLineI = new IntersectPoint(line);
                                                int ptIndex;
                                                if (tmpI == 0)
                                                {
                                                    ptIndex = 0;
                                                    // The start is inserted at the front and the end
                                                    // appended at the back, so the list begins and ends
                                                    // on the curve's ends before it is sorted again.
                                                    line.intersectPts.Insert(0, ipLineI);
                                                }
                                                else
                                                {
                                                    ptIndex = crv.points.Count - 1;
                                                    line.intersectPts.Add(ipLineI);
                                                }
                                                ipLineI.ptIndex = ptIndex;
                                                ipLineI.pos = line.GetIntersectPosition(ptIndex, 0);
                                                ipLineI.k = 0;
                                                ipLineI.vPos2D = line.points2D[ptIndex];
                                                // A control point that carries a Vertex passes it
                                                // on, so the end can snap to the mesh.
                                                if ((cp.obj != null) && (cp.obj is Vertex))
                                                {
                                                    ipLineI.vertex = (Vertex)cp.obj;
                                                }
                                            }
                                        }
                                        // The second sort runs without 3D checking and with no
                                        // threshold, whatever the mode of the first sort.
                                        line.Sort(tolerance, 0, false, forMeshGenerating);
                                    }
                                }
                            }
                        });
                    }

                    // Connect points linked through the relatedPt of unmerged intersect points are
                    // gathered breadth first into groups, and each group becomes one FinalPoint
                    // shared by all the lines meeting there.
                    ArrayList connectHolders = new ArrayList();
                    // make connected point holders
                    foreach (RetopoLine line in lines)
                    {
                        foreach (ConnectPoint cp in line.connectPts)
                        {
                            // sorted marks connect points already owned by a group; sorted2 marks
                            // those reached while building the current one.
                            if (!cp.sorted)
                            {
                                ArrayList pickedItems = new ArrayList();
                                bool finalSortFlag = true;

                                // The search starts from this single connect point and grows one
                                // link-step per round.
                                ArrayList currItems = new ArrayList();
                                currItems.Add(cp);

                                while (true)
                                {
                                    ArrayList nextItems = new ArrayList();
                                    // prepare nextItems 1st stage
                                    foreach (ConnectPoint item0 in currItems)
                                    {
                                        // Every point of the current round is picked and marked
                                        // visited before its links are followed.
                                        pickedItems.Add(item0);
                                        item0.sorted2 = true;
                                    }
                                    foreach (ConnectPoint item0 in currItems)
                                    {
                                        foreach (IntersectPoint ip in item0.intersectPts)
                                        {
                                            // Reaching a connect point an earlier group already
                                            // owns clears finalSortFlag and ends the search; the
                                            // group is still created with what was picked.
                                            if ((ip.relatedPt != null) && !ip.merged)
                                            {
                                                // The neighbour is the connect point owning the
                                                // other half of the intersect pair, usually on
                                                // another line.
                                                ConnectPoint item1 = ip.relatedPt.connectPt;
                                                if (item1.sorted)
                                                {
                                                    finalSortFlag = false;
                                                    break;
                                                }
                                                else if (!item1.sorted2)
                                                {
                                                    nextItems.Add(item1);
                                                    item1.sorted2 = true;
                                                }
                                            }
                                        }
                                        if (!finalSortFlag)
                                        {
                                            break;
                                        }
                                    }
                                    if (!finalSortFlag)
                                    {
                                        break;
                                    }
                                    else if ((!finalSortFlag) || (nextItems.Count == 0))
                                    {
                                        // The search ends when a round finds no new connect
                                        // points.
                                        break;
                                    }
                                    else
                                    {
                                        currItems = nextItems;
                                    }
                                }

                                // no more adjacent intersect point and final
                                foreach (ConnectPoint item in pickedItems)
                                {
                                    // Marking every picked point sorted stops the outer loops from
                                    // starting another group at any of them.
                                    item.sorted = true;
                                }

                                // The flag is true only for a conflict-free group of at least two
                                // connect points, or for any conflict-free group on a second patch
                                // try; two crossing lines give a group of 2 and true, while a lone
                                // end point gives false outside that case.
                                FinalPoint fp = new FinalPoint(pickedItems, finalSortFlag && ((pickedItems.Count > 1) ||(hintObj != null) && isPatchSecondTry && (loopCountIndex == 0)));
                                connectHolders.Add(fp);
                            }
                        }
                    }

                    // Each line lists its final points in the order of its sorted intersect
                    // points, each once; that order defines the neighbours used next.
                    foreach (RetopoLine line in lines)
                    {
                        foreach (IntersectPoint ip in line.intersectPts)
                        {
                            // Intersect points with no connect point, or whose connect point has
                            // no final point, are skipped.
                            if ((ip.connectPt != null) && (ip.connectPt.finalPt != null) && !line.finalPts.Contains(ip.connectPt.finalPt))
                            {
                                line.finalPts.Add(ip.connectPt.finalPt);
                            }
                        }
                    }
                    // find adjacent points for  each final point
                    // find connect points
                    foreach (FinalPoint fp in connectHolders)
                    {
                        foreach (object item0 in fp.connectPts)
                        {
                            RetopoLine line = ((ConnectPoint)item0).line;
                            // On a closed line with final points [P, Q, R], P gets R and Q as
                            // neighbours; on an open line the first and last points get only one
                            // neighbour from that line. A closed line with a single final point
                            // adds none.
                            for (int index = 0; index < line.finalPts.Count; index++)
                            {
                                if (line.finalPts[index] == fp)
                                {
                                    // A final point on several lines collects neighbours from each
                                    // of them, so its adjPts can exceed two entries.
                                    if (line.isClosed)
                                    {
                                        if (line.finalPts.Count > 1)
                                        {
                                            fp.adjPts.Add(line.finalPts[(line.finalPts.Count + index - 1) % line.finalPts.Count]);
                                            fp.adjPts.Add(line.finalPts[(index + 1) % line.finalPts.Count]);
                                        }
                                    }
                                    else
                                    {
                                        // Open lines do not wrap, so line ends only gain the
                                        // neighbour on their inner side.
                                        if (index > 0)
                                        {
                                            fp.adjPts.Add(line.finalPts[index - 1]);
                                        }
                                        if (index < (line.finalPts.Count - 1))
                                        {
                                            fp.adjPts.Add(line.finalPts[index + 1]);
                                        }
                                    }
                                }
                            }
                        }

                        // set normalized position
                        fp.SetPosition(modelDesigner.graphicWindow.selectedPresentTarget, use3DLineIntersectChecking);
                    }

                    // Indices follow connectHolders order and are set before the neighbour lists
                    // are sorted.
                    for (int index = 0; index < (connectHolders.Count); index++)
                    {
                        ((FinalPoint)(connectHolders[index])).index = index;
                    }
                    foreach (FinalPoint connectHolder in connectHolders)
                    {
                        // The loop walk below steps to the neighbour that follows the one it
                        // arrived from in adjPts, so this ordering determines which cycles get
                        // traced.
                        connectHolder.SortAdjPoints(use3DLineIntersectChecking);
                    }
                    // restore refined lines to original holders
                    RestoreRefinedLines_ScrDataGenerating(src2cpy, lines);
                    // On the intersect-test branches lines are pointed back from clones to their
                    // source holders, because the clones are disposed before returning; uncloned
                    // test objects are left as they are.
                    if (intersectTestObjects != null)
                    {
                        foreach (RetopoLine line in lines)
                        {
                            // cpy2src gives null for holders that are not clones, so those lines
                            // keep their holder.
                            if (cpy2src[line.chCurve] != null)
                            {
                                line.chCurve = (CharacterHolder)cpy2src[line.chCurve];
                            }
                        }


                        // Lines are added after BuildEdges, then all final points, then the
                        // symmetry final points computed from the same lines.
                        if (forGuideLinesOnly) // for scr data
                        {
                            // for retopo guide lines testing only
                            if(crvIndex == 0)
                            {
                                foreach (RetopoLine line in lines)
                                {
                                    // BuildEdges runs on each line before it is handed out, after
                                    // its holder has been pointed back to the source.
                                    line.BuildEdges();
                                    scrLinesOut.Add(line);
                                }
                            }

                            foreach (FinalPoint fp in connectHolders)
                            {
                                finalPtsOut.Add(fp);
                            }

                            if (crvIndex == 1 && AbstractGraphicWindow.DebugingStatic)
                            {
                                modelDesigner.mainForm.Text = "" + DateTime.Now.Millisecond + ", " + connectHolders.Count;
                            }

                            if (crvIndex == 0)
                            {
                                // Symmetry final points go after the ordinary ones in the same
                                // output list.
                                foreach (FinalPoint fp in GetScrSymmetryFinalPoints(lines))
                                {
                                    finalPtsOut.Add(fp);
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the test list is replaced by the RetopoLine objects of the
                            // curves it named. A line matches directly when it came from an
                            // uncloned test object, or through src2cpy when its holder is a source
                            // whose clone was put in the list earlier.
                            ArrayList middleChecked = new ArrayList();
                            foreach (RetopoLine line in lines)
                            {
                                if (intersectTestObjects.Contains(line.chCurve) ||
                                    ((src2cpy != null) && (src2cpy[line.chCurve] != null) && intersectTestObjects.Contains(src2cpy[line.chCurve])))
                                {
                                    middleChecked.Add(line);
                                }
                            }
                            // Clearing and refilling again keeps the caller's list instance, which
                            // now holds lines instead of holders.
                            intersectTestObjects.Clear();
                            foreach (RetopoLine line in middleChecked)
                            {
                                intersectTestObjects.Add(line);
                            }
                        }


                        // dispose temporary curve objects src2cpy cpy2src
                        foreach (CharacterHolder chCpy in cpy2src.Keys)
                        {
                            // Clones are disposed only after every line has been pointed back to
                            // its source.
                            DisposeCurveObject(chCpy);
                        }
                    }
                    else
                    {
                        // A hint on the first try attempts a four-sided patch around the hint line
                        // and returns whether or not one is made.
                        if (hintObj != null && !isPatchSecondTry)
                        {
                            RetopoLine hintLine01 = null;
                            RetopoLine hintLine02 = null;
                            RetopoLine targetLine03 = null;
                            RetopoLine targetLine04 = null;

                            foreach (RetopoLine line in lines)
                            {
                                // The hint line must carry exactly two final points, which become
                                // two of the patch corners.
                                if ((line.chCurve == hintObj) && (line.finalPts.Count == 2))
                                {
                                    hintLine01 = line;
                                    break;
                                }
                            }

                            if (hintLine01 != null)
                            {
                                // fp0 and fp1 are taken in the order the hint line lists them.
                                FinalPoint fp0 = (FinalPoint)hintLine01.finalPts[0];
                                FinalPoint fp1 = (FinalPoint)hintLine01.finalPts[1];

                                FinalPoint adjFp0 = null;
                                FinalPoint adjFp1 = null;
                                // Each corner's other neighbour, the one that is not the opposite
                                // corner, gives the remaining two corners; fp0.adjPts [fp1, X]
                                // gives X. Corners with other than two neighbours give none.
                                if (fp0.adjPts.Count == 2)
                                {
                                    FinalPoint adjFp0_0 = (FinalPoint)fp0.adjPts[0];
                                    FinalPoint adjFp0_1 = (FinalPoint)fp0.adjPts[1];
                                    if (adjFp0_0 != fp1)
                                    {
                                        adjFp0 = adjFp0_0;
                                    }
                                    else
                                    {
                                        adjFp0 = adjFp0_1;
                                    }
                                }

                                if (fp1.adjPts.Count == 2)
                                {
                                    FinalPoint adjFp1_0 = (FinalPoint)fp1.adjPts[0];
                                    FinalPoint adjFp1_1 = (FinalPoint)fp1.adjPts[1];
                                    if (adjFp1_0 != fp0)
                                    {
                                        adjFp1 = adjFp1_0;
                                    }
                                    else
                                    {
                                        adjFp1 = adjFp1_1;
                                    }
                                }

                                // The quad fp0, fp1, adjFp1, adjFp0 needs two far corners that
                                // exist and differ.
                                if (adjFp0 != null && adjFp1 != null && adjFp0 != adjFp1)
                                {
                                    FinalPoint[] finalPts = new FinalPoint[4];

                                    finalPts[0] = fp0;
                                    finalPts[1] = fp1;
                                    finalPts[2] = adjFp0;
                                    finalPts[3] = adjFp1;

                                    // For each corner the distinct lines through it are collected,
                                    // so each side can be found as a line shared by two corners.
                                    ArrayList[] arrLines = new ArrayList[4];
                                    for (int index = 0; index < 4; index++)
                                    {
                                        arrLines[index] = new ArrayList();
                                        foreach (ConnectPoint connectPt in finalPts[index].connectPts)
                                        {
                                            // A line with several connect points at one corner is
                                            // listed once.
                                            if (!arrLines[index].Contains(connectPt.line))
                                            {
                                                arrLines[index].Add(connectPt.line);
                                            }
                                        }
                                    }

                                    // Sides are lines shared by corner pairs: fp0–fp1 gives
                                    // hintLine01, the far corners hintLine02, fp0 and its
                                    // neighbour targetLine03, fp1 and its neighbour targetLine04.
                                    // The break leaves only the inner loop, so when several lines
                                    // qualify the last match in outer order is kept.
                                    foreach(RetopoLine arrA in arrLines[0])
                                    {
                                        foreach(RetopoLine arrB in arrLines[1])
                                        {
                                            if(arrB == arrA)
                                            {
                                                hintLine01 = arrA;
                                                break;
                                            }
                                        }
                                    }
                                    foreach (RetopoLine arrA in arrLines[2])
                                    {
                                        foreach (RetopoLine arrB in arrLines[3])
                                        {
                                            if (arrB == arrA)
                                            {
                                                hintLine02 = arrA;
                                                break;
                                            }
                                        }
                                    }
                                    foreach (RetopoLine arrA in arrLines[0])
                                    {
                                        foreach (RetopoLine arrB in arrLines[2])
                                        {
                                            if (arrB == arrA)
                                            {
                                                targetLine03 = arrA;
                                                break;
                                            }
                                        }
                                    }
                                    foreach (RetopoLine arrA in arrLines[1])
                                    {
                                        foreach (RetopoLine arrB in arrLines[3])
                                        {
                                            if (arrB == arrA)
                                            {
                                                targetLine04 = arrA;
                                                break;
                                            }
                                        }
                                    }
                                }

                                if (hintLine01 != null && hintLine02 != null && 
                                    targetLine03 != null && targetLine04 != null
                                    )
                                {
                                    // All four sides must be open lines, and all different, which
                                    // the distinct count confirms.
                                    if (!hintLine01.isClosed && !hintLine02.isClosed && 
                                        !targetLine03.isClosed && !targetLine04.isClosed
                                        )
                                    {
                                        // The four sides are gathered so duplicates can be
                                        // counted.
                                        ArrayList arrCrvs = new ArrayList();
                                        arrCrvs.Add(hintLine01);
                                        arrCrvs.Add(hintLine02);
                                        arrCrvs.Add(targetLine03);
                                        arrCrvs.Add(targetLine04);

                                        ArrayList arrLines = new ArrayList();
                                        foreach (RetopoLine crvAdj in arrCrvs)
                                        {
                                            if (!arrLines.Contains(crvAdj))
                                            {
                                                arrLines.Add(crvAdj);
                                            }
                                        }

                                        // Four distinct lines means no single line serves as two
                                        // sides of the patch.
                                        if (arrLines.Count == 4)
                                        {
                                            // Each side is described by the in-line positions of
                                            // its two corners on that line.
                                            float f_k0_A1 = fp0.GetInLinePos(hintLine01);
                                            float f_k1_A1 = fp1.GetInLinePos(hintLine01);
                                            float f_k0_B1 = adjFp0.GetInLinePos(hintLine02);
                                            float f_k1_B1 = adjFp1.GetInLinePos(hintLine02);
                                            float f_k0_C1 = fp0.GetInLinePos(targetLine03);
                                            float f_k1_C1 = adjFp0.GetInLinePos(targetLine03);
                                            float f_k0_D1 = fp1.GetInLinePos(targetLine04);
                                            float f_k1_D1 = adjFp1.GetInLinePos(targetLine04);

                                            // The patch receives all four sides and all eight
                                            // positions before CreateSplines is called on it.
                                            patch = new Patch(this);
                                            patch.lineA = hintLine01;
                                            patch.lineB = hintLine02;
                                            patch.lineJ = targetLine03;
                                            patch.lineK = targetLine04;
                                            patch.kA0 = f_k0_A1;
                                            patch.kA1 = f_k1_A1;
                                            patch.kB0 = f_k0_B1;
                                            patch.kB1 = f_k1_B1;
                                            patch.kJ0 = f_k0_C1;
                                            patch.kJ1 = f_k1_C1;
                                            patch.kK0 = f_k0_D1;
                                            patch.kK1 = f_k1_D1;
                                            patch.CreateSplines(true);
                                        }
                                    }
                                }
                            }

                            // dispose temporary curve objects src2cpy cpy2src
                            foreach (CharacterHolder chCpy in cpy2src.Keys)
                            {
                                DisposeCurveObject(chCpy);
                            }

                            return;
                        }
                        else
                        {
                            // Without a first-try hint, closed loops of final points are traced
                            // and turned into polygons; arrLoops holds each loop as an ordered
                            // list, and arrLoopForHint the quad found around the click.
                            ArrayList arrLoops = new ArrayList();
                            ArrayList arrLoopForHint = null;
                            ConnectPoint hintLnCpIndex1 = null;
                            ConnectPoint hintLnCpIndex2 = null;
                            if (hintObj != null)
                            {
                                // The hint's curve, which by now is the clone, is read for its
                                // enclosed flag.
                                Curve crv = (Curve)((CurveCharacter)hintObj.character).curves[0];
                                RetopoLine hintLine = null;
                                foreach (RetopoLine line in lines)
                                {
                                    if (line.chCurve == hintObj)
                                    {
                                        hintLine = line;
                                        break;
                                    }
                                }
                                // A hint with no line of its own leaves both bracketing points
                                // null.
                                if (hintLine != null)
                                {
                                    if (hintLine.connectPts.Count > 1)
                                    {
                                        // With at least two connect points on the hint line, the
                                        // pair bracketing selectedCurveLength is found. On an
                                        // enclosed curve a value past the last or before the first
                                        // uses the wrapping pair (last, first): with positions
                                        // 0.2, 0.5, 0.8, a value of 0.6 picks 0.5 and 0.8, and 0.9
                                        // picks 0.8 and 0.2.
                                        ConnectPoint c1 = (ConnectPoint)hintLine.connectPts[hintLine.connectPts.Count - 1];
                                        ConnectPoint c0 = (ConnectPoint)hintLine.connectPts[0];
                                        if (crv.isEnclosed &&
                                            ((selectedCurveLength >= c1.GetInLinePos()) || (selectedCurveLength <= c0.GetInLinePos())))
                                        {
                                            hintLnCpIndex1 = c1;
                                            hintLnCpIndex2 = c0;
                                        }
                                        else
                                        {
                                            for (int tmpIndex = 0; tmpIndex < (hintLine.connectPts.Count - 1); tmpIndex++)
                                            {
                                                c1 = (ConnectPoint)hintLine.connectPts[tmpIndex];
                                                c0 = (ConnectPoint)hintLine.connectPts[tmpIndex + 1];
                                                // Both bounds are inclusive, so a value exactly on a
                                                // connect point matches the first pair that contains
                                                // it.
                                                if ((selectedCurveLength >= c1.GetInLinePos()) && (selectedCurveLength <= c0.GetInLinePos()))
                                                {
                                                    hintLnCpIndex1 = c1;
                                                    hintLnCpIndex2 = c0;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                if ((hintLnCpIndex1 != null) && (hintLnCpIndex2 != null))
                                {
                                    FinalPoint fastFp = null;
                                    FinalPoint fastToFp = null;
                                    // The final points owning the two bracketing connect points
                                    // are looked up; a final point owning both is taken only as
                                    // the start.
                                    foreach (FinalPoint fp in connectHolders)
                                    {
                                        if (fp.connectPts.Contains(hintLnCpIndex1))
                                        {
                                            fastFp = fp;
                                        }
                                        else if (fp.connectPts.Contains(hintLnCpIndex2))
                                        {
                                            fastToFp = fp;
                                        }
                                    }

                                    // Both ends must belong to final points for the quad search to
                                    // run.
                                    if ((fastFp != null) && (fastToFp != null))
                                    {
                                        // A four-point cycle start, neighbour, shared neighbour,
                                        // end is searched, where the end is adjacent to the
                                        // start's shared neighbour; the first cycle found becomes
                                        // the hint loop and the search stops.
                                        bool innerBreak = false;
                                        foreach (FinalPoint adjFp in fastFp.adjPts)
                                        {
                                            if (fastToFp != adjFp)
                                            {
                                                foreach (FinalPoint adjAdjFp in adjFp.adjPts)
                                                {
                                                    if (adjAdjFp != fastFp)
                                                    {
                                                        foreach (FinalPoint adjAdjAdjFp in fastToFp.adjPts)
                                                        {
                                                            if (adjAdjAdjFp != fastFp)
                                                            {
                                                                if (adjAdjAdjFp == adjAdjFp)
                                                                {
                                                                    // The path lists the quad in walking order from the
                                                                    // start point.
                                                                    ArrayList path = new ArrayList();
                                                                    path.Add(fastFp);
                                                                    path.Add(adjFp);
                                                                    path.Add(adjAdjFp);
                                                                    path.Add(fastToFp);

                                                                    arrLoops.Add(path);
                                                                    arrLoopForHint = path;

                                                                    innerBreak = true;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        if (innerBreak)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (innerBreak)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // With 3D checking, final points with a nonzero normal are moved ahead
                            // of those without, keeping their relative order, so walks begin from
                            // points whose normal can seed the running normal.
                            if (use3DLineIntersectChecking)
                            {
                                ArrayList normalValidItems = new ArrayList();
                                ArrayList normalInValidItems = new ArrayList();
                                // The two lists together keep every final point, so only the order
                                // changes.
                                foreach (FinalPoint fp in connectHolders)
                                {
                                    if (fp.normal != Vector3.Zero)
                                    {
                                        normalValidItems.Add(fp);
                                    }
                                    else
                                    {
                                        normalInValidItems.Add(fp);
                                    }
                                }
                                connectHolders.Clear();
                                foreach (FinalPoint fp in normalValidItems)
                                {
                                    connectHolders.Add(fp);
                                }
                                foreach(FinalPoint fp in normalInValidItems)
                                {
                                    connectHolders.Add(fp);
                                }
                            }
                            // Every final point may start walks; each walk's start also seeds the
                            // running normal.
                            for (int index = 0; index < connectHolders.Count; index++)
                            {
                                FinalPoint fp0 = (FinalPoint)connectHolders[index];
                                Vector3 normalCandi = fp0.normal;
                                // With a hint, unsnapped final points start walks only when they
                                // own one of the hint's bracketing connect points; snapped points
                                // always may.
                                if ((hintObj != null) && (fp0.vertexSnap == null))
                                {
                                    bool connectedToHint = false;
                                    foreach (ConnectPoint cp in fp0.connectPts)
                                    {
                                        if (cp == hintLnCpIndex1 || cp == hintLnCpIndex2)
                                        {
                                            connectedToHint = true;
                                            break;
                                        }
                                    }
                                    if (!connectedToHint)
                                    {
                                        continue;
                                    }
                                }
                                // Invalid final points start no walk, and a walk ends on reaching
                                // one.
                                if (fp0.isValid)
                                {
                                    // A walk starts in each neighbour direction and keeps the
                                    // visited final points, starting point included, as the
                                    // candidate loop.
                                    for (int adjNo = 0; adjNo < fp0.adjPts.Count; adjNo++)
                                    {
                                        FinalPoint prevFp = fp0;
                                        FinalPoint currFp = (FinalPoint)fp0.adjPts[adjNo]; // first target
                                        ArrayList paths = new ArrayList();
                                        paths.Add(fp0);

                                        while (true)
                                        {
                                            // An invalid point stops the walk before it is added.
                                            if (!currFp.isValid)
                                            {
                                                break;
                                            }
                                            // find norml direction
                                            paths.Add(currFp);
                                            // With a hint, reaching a snapped end point with one
                                            // neighbour on the same mesh component as the start's
                                            // snap closes an open loop along the mesh; it is kept
                                            // unless a loop with the same size and members already
                                            // exists.
                                            if ((hintObj != null) && (loopCountIndex == 0) &&
                                                (currFp.adjPts.Count == 1) && 
                                                (currFp.vertexSnap != null) && 
                                                (fp0.vertexSnap != null) &&
                                                (currFp.vertexSnap.component == fp0.vertexSnap.component))
                                            {
                                                // check duplicated candidate
                                                bool addFlag = true;
                                                // Two loops count as the same when they have equal
                                                // size and every member of the recorded one is in
                                                // the new path, whatever the order.
                                                foreach(ArrayList check in arrLoops)
                                                {
                                                    if(check.Count == paths.Count)
                                                    {
                                                        bool allContained = true;
                                                        foreach(FinalPoint fp in check)
                                                        {
                                                            if(!paths.Contains(fp))
                                                            {
                                                                allContained = false;
                                                                break;
                                                            }
                                                        }

                                                        if(allContained)
                                                        {
                                                            addFlag = false;
                                                            break;
                                                        }
                                                    }
                                                }

                                                if (!addFlag)
                                                {
                                                    break;
                                                }

                                                // The open loop is recorded and the walk ends.
                                                arrLoops.Add(paths);
                                                break;
                                            }
                                            // Walks longer than 500 points are abandoned.
                                            if (paths.Count > 500)
                                            {
                                                break;
                                            }

                                            bool flipedFlag = false;
                                            // The running normal starts as the start point's
                                            // normal; a point whose normal faces the other way
                                            // reverses the turning direction, and its normal is
                                            // folded in with the sign that matches.
                                            if (use3DLineIntersectChecking)
                                            {
                                                // A negative dot product marks the current point's
                                                // normal as opposed to the running one.
                                                flipedFlag = Vector3.Dot(normalCandi, currFp.normal) < 0;
                                                normalCandi = My3DUtil.NormalizeVector3(normalCandi + (flipedFlag ? -currFp.normal : currFp.normal));
                                            }

                                            FinalPoint nextFp = null;
                                            // The next point is the neighbour after the one just
                                            // left in adjPts order, or the one before it when
                                            // flipped: with adjPts [A, B, C, D] and arrival from B
                                            // the walk goes to C, or to A when flipped.
                                            for (int targetNo = 0; targetNo < currFp.adjPts.Count; targetNo++)
                                            {
                                                if (currFp.adjPts[targetNo] == prevFp)
                                                {
                                                    if (flipedFlag)
                                                    {
                                                        nextFp = (FinalPoint)currFp.adjPts[(currFp.adjPts.Count + targetNo - 1) % currFp.adjPts.Count];
                                                    }
                                                    else
                                                    {
                                                        nextFp = (FinalPoint)currFp.adjPts[(targetNo + 1) % currFp.adjPts.Count];
                                                    }
                                                    break;
                                                }
                                            }

                                            // If the previous point is not among the current
                                            // point's neighbours there is no next point and the
                                            // walk stops.
                                            if (nextFp == null)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                bool addFlag = false;
                                                // A snapped, single-neighbour point on the start's
                                                // component is appended and ends the walk as an open
                                                // loop.
                                                if (
                                                    (hintObj != null) && (loopCountIndex == 0) &&
                                                    (nextFp.adjPts.Count == 1) && 
                                                    (nextFp.vertexSnap != null) && 
                                                    (fp0.vertexSnap != null) && 
                                                    (nextFp.vertexSnap.component == fp0.vertexSnap.component))
                                                {
                                                    paths.Add(nextFp);
                                                    addFlag = true;
                                                }
                                                
                                                // Reaching a point already on the path ends the
                                                // walk; the path is recorded only when it returns to
                                                // the start after at least three points, or ends at
                                                // a snapped point after at least two, and no
                                                // recorded loop has the same members.
                                                if (paths.Contains(nextFp) || addFlag)
                                                {
                                                    if ((nextFp == fp0 || addFlag) && (paths.Count > 2 || (addFlag && paths.Count > 1)))
                                                    {
                                                        bool addFlag02 = true;
                                                        foreach (ArrayList check in arrLoops)
                                                        {
                                                            if (check.Count == paths.Count)
                                                            {
                                                                bool allContained = true;
                                                                foreach (FinalPoint fp in check)
                                                                {
                                                                    if (!paths.Contains(fp))
                                                                    {
                                                                        allContained = false;
                                                                        break;
                                                                    }
                                                                }

                                                                if (allContained)
                                                                {
                                                                    addFlag02 = false;
                                                                    break;
                                                                }
                                                            }
                                                        }

                                                        if (addFlag02)
                                                        {
                                                            arrLoops.Add(paths);
                                                        }
                                                    }
                                                    break;
                                                }
                                                else
                                                {
                                                    // Otherwise the walk advances one step, remembering
                                                    // where it came from.
                                                    prevFp = currFp;
                                                    currFp = nextFp;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // polyHolders collects one PolyHolder for each traced loop that passes
                            // the check below.
                            ArrayList polyHolders = new ArrayList();

                            // this is alignhment issue(temporal solution)
                            PolyHolder modSelPoly = null;
                            // Each traced loop becomes a PolyHolder unless it fails the
                            // open-border check.
                            foreach (ArrayList arrLoop in arrLoops)
                            {
                                //we have to separte out incorrect loop directions 
                                bool validLoop = true;
                                // The border check applies only when a hint is set.
                                if ((hintObj != null) && (loopCountIndex == 0))
                                {
                                    FinalPoint fpS = (FinalPoint)arrLoop[0];
                                    FinalPoint fpE = (FinalPoint)arrLoop[arrLoop.Count - 1];

                                    // A loop whose ends are both snapped, single-neighbour points
                                    // must start and end on the same mesh component, and must
                                    // follow an open border.
                                    if (fpS.vertexSnap != null && fpE.vertexSnap != null &&
                                        fpS.adjPts.Count == 1 && fpE.adjPts.Count == 1)
                                    {
                                        //A to A is only valid case
                                        if (fpS.vertexSnap.component != fpE.vertexSnap.component)
                                        {
                                            validLoop = false;
                                        }
                                        if (validLoop)
                                        {
                                            // The walk ran from the start point to the last, so
                                            // the border is searched from the last vertex back to
                                            // the start.
                                            Vertex lastVertex = fpE.vertexSnap;
                                            Vertex startVertex = fpS.vertexSnap;
                                            // Edges at the last vertex that miss a polygon on
                                            // either side are border edges; from each one the open
                                            // edge loop is followed and cut after the start
                                            // vertex, and the loop is valid if no other final
                                            // point snaps to a vertex on that stretch.
                                            BaseEdge[] edgeArr = BaseVertex.GetEdgeArray(lastVertex);
                                            bool hole01Valid = false;
                                            foreach (Edge edge in edgeArr)
                                            {
                                                if ((BaseEdge.GetPolyA(edge) == null ||
                                                BaseEdge.GetPolyB(edge) == null))
                                                {
                                                    bool wikedEdge;
                                                    ArrayList borders;
                                                    ArrayList holeVertices;
                                                    Vertex otherVertex = ((BaseEdge.GetVertA(edge) != lastVertex) ?
                                                        (Vertex)BaseEdge.GetVertA(edge) : (Vertex)BaseEdge.GetVertB(edge));
                                                    // The edge's vertex that is not the last vertex is
                                                    // passed as the direction to follow.
                                                    GetOpenEdgeLoop(edge, otherVertex, out wikedEdge, out borders, out holeVertices);
                                                    if (holeVertices.Contains(startVertex))
                                                    {
                                                        ArrayList adj = new ArrayList();
                                                        // holeVertices is cut to its run up to and including
                                                        // the start vertex.
                                                        foreach (Vertex v in holeVertices)
                                                        {
                                                            adj.Add(v);
                                                            if (v == startVertex)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                        holeVertices = adj;
                                                        bool hole01Touch = false;
                                                        // The loop's own end points are ignored; any other
                                                        // final point snapped onto that stretch rejects this
                                                        // border edge.
                                                        foreach (FinalPoint fp in connectHolders)
                                                        {
                                                            if (fp.vertexSnap != null && fp != fpS && fp != fpE && holeVertices.Contains(fp.vertexSnap))
                                                            {
                                                                hole01Touch = true;
                                                                break;
                                                            }
                                                        }
                                                        if (!hole01Touch)
                                                        {
                                                            hole01Valid = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (!hole01Valid)
                                            {
                                                validLoop = false;
                                            }
                                        }
                                    }
                                }

                                if (validLoop)
                                {
                                    // Valid loops are wrapped with the designer and the 3D flag.
                                    PolyHolder ph = new PolyHolder(arrLoop, modelDesigner, use3DLineIntersectChecking);
                                    polyHolders.Add(ph);

                                    // The PolyHolder built from the hint quad is remembered so the
                                    // 2D overlap removal never excludes it.
                                    if (arrLoop == arrLoopForHint)
                                    {
                                        modSelPoly = ph;
                                    }
                                }
                            }

                            if (polyHolders.Count > 0)
                            {
                                ArrayList excludeItems = new ArrayList();
                                // In 2D mode a polygon whose region contains another polygon's
                                // centre is an outer ring around it. With a hint, if both or
                                // neither contain the click point the longer perimeter goes; if
                                // only the inner one contains it, the outer goes. Without a hint
                                // the longer perimeter goes.
                                if (!use3DLineIntersectChecking)
                                {
                                    foreach (PolyHolder polyI in polyHolders)
                                    {
                                        if (polyI != modSelPoly)
                                        {
                                            foreach (PolyHolder polyK in polyHolders)
                                            {
                                                // The region test is against the other polygon's
                                                // centre only, not its whole outline.
                                                if ((polyK != polyI) && (polyI.region.IsVisible(polyK.center)))
                                                {
                                                    if (hintObj != null)
                                                    {
                                                        // ContainsClickPoint is asked of both polygons for
                                                        // the same hint curve.
                                                        bool innerPickedI = ContainsClickPoint(polyI.polyPts, hintObj);
                                                        bool innerPickedK = ContainsClickPoint(polyK.polyPts, hintObj);
                                                        if (innerPickedI && innerPickedK || (!innerPickedI && !innerPickedK))
                                                        {
                                                            if (polyI.length2D > polyK.length2D)
                                                            {
                                                                excludeItems.Add(polyI);
                                                                break;
                                                            }
                                                        }
                                                        else if (innerPickedK && !innerPickedI)
                                                        {
                                                            excludeItems.Add(polyI);
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (polyI.length2D > polyK.length2D)
                                                        {
                                                            excludeItems.Add(polyI);
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // when small polygon are in the poly, remove all
                                    bool[] exclusions = new bool[polyHolders.Count];
                                    Parallel.ForEach(Partitioner.Create(0, polyHolders.Count), new ParallelOptions
                                    {
                                        MaxDegreeOfParallelism = forScrDataGenerating ? Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1)) : Environment.ProcessorCount
                                    }, (range, loopState) =>
                                    {
                                        for (int index = range.Item1; index < range.Item2; index++)
                                        {
                                            if (forScrDataGenerating &&
                                                (modelDesigner.updateScrDataRequired ||
                                                this.updateScrDataRequired))
                                            {
                                                break;
                                            }
                                            // A polygon reported to contain small polygons is
                                            // marked for exclusion.
                                            if (((PolyHolder)polyHolders[index]).ContainsSmallPolys())
                                            {
                                                exclusions[index] = true;
                                            }
                                        }
                                    });

                                    ArrayList nextCandis = new ArrayList();
                                    // Excluded polygons release their regions; the rest move on to
                                    // the narrow-angle check.
                                    for(int index = 0; index < exclusions.Length; index++)
                                    {
                                        if(!exclusions[index])
                                        {
                                            // to loop next routine
                                            nextCandis.Add(polyHolders[index]);
                                        }
                                        else
                                        {
                                            ((PolyHolder)polyHolders[index]).DisposeRegion();
                                        }
                                    }

                                    polyHolders = nextCandis;



                                    // For every final point, the indices of the polygons using it
                                    // and its position in each are stored in two parallel lists.
                                    Hashtable fp2PpHolders = new Hashtable();
                                    Hashtable fp2Indices = new Hashtable();
                                    foreach (FinalPoint fp in connectHolders)
                                    {
                                        ArrayList phIndices = new ArrayList();
                                        ArrayList indices = new ArrayList();
                                        // Both lists exist for every final point even when no
                                        // polygon uses it.
                                        fp2PpHolders[fp] = phIndices;
                                        fp2Indices[fp] = indices;
                                        for (int polyHolderIndex = 0; polyHolderIndex < polyHolders.Count; polyHolderIndex++)
                                        {
                                            PolyHolder polyHolder = (PolyHolder)polyHolders[polyHolderIndex];
                                            for (int index = 0; index < polyHolder.polyPts.Count; index++)
                                            {
                                                if (polyHolder.polyPts[index] == fp)
                                                {
                                                    phIndices.Add(polyHolderIndex);
                                                    indices.Add(index);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // EXCLUDE POLYGON THAT HAVE NARROW ANGLE
                                    ArrayList checks = new ArrayList();
                                    for (int polyIndex = 0; polyIndex < polyHolders.Count; polyIndex++)
                                    {
                                        PolyHolder phCheck = (PolyHolder)polyHolders[polyIndex];
                                        // Quads are never tested; other polygons are checked for a
                                        // narrow corner at final points shared with another
                                        // polygon.
                                        if (phCheck.polyPts.Count == 4)
                                        {
                                            continue;
                                        }
                                        // search narrow point
                                        bool narrowFlag = false;
                                        // The polygon centre is the mean of its corner positions.
                                        Vector3 polyCenter = Vector3.Zero;
                                        foreach (FinalPoint polyPt in phCheck.polyPts)
                                        {
                                            polyCenter += polyPt.vPos;
                                        }
                                        // The corner's two edges and the direction to the centre
                                        // are later projected onto the plane from ComputeGeometry.
                                        polyCenter *= 1.0f / (float)phCheck.polyPts.Count;
                                        Vector3 polyXRef, polyZRef;
                                        // ComputeGeometry gives polyZRef, the reference normal
                                        // whose component is removed from the corner directions.
                                        FinalPoint.ComputeGeometry(phCheck.polyPts, polyCenter, out polyXRef, out polyZRef);
                                        // cos 60°, 0.5, is the cut-off for neighbour directions
                                        // measured against the corner normal.
                                        float cosSearchRange = (float)(Math.Cos(Geometry.DegreeToRadian(60)));
                                        for (int polyPtIndex = 0; polyPtIndex < phCheck.polyPts.Count; polyPtIndex++)
                                        {
                                            FinalPoint polyPt = (FinalPoint)phCheck.polyPts[polyPtIndex];
                                            if (fp2PpHolders[polyPt] != null)
                                            {
                                                ArrayList polyHolderIndices = (ArrayList)fp2PpHolders[polyPt];
                                                // Only corners shared by more than one polygon can
                                                // have a foreign edge inside them.
                                                if (polyHolderIndices.Count > 1)
                                                {
                                                    FinalPoint polyPtPrev = (FinalPoint)phCheck.polyPts[(phCheck.polyPts.Count + polyPtIndex - 1) % phCheck.polyPts.Count];
                                                    FinalPoint polyPtNext = (FinalPoint)phCheck.polyPts[(polyPtIndex + 1) % phCheck.polyPts.Count];
                                                    // Directions are unit vectors before flattening;
                                                    // flattening is not followed by renormalising.
                                                    Vector3 vDirPrev = My3DUtil.NormalizeVector3(polyPtPrev.vPos - polyPt.vPos);
                                                    Vector3 vDirNext = My3DUtil.NormalizeVector3(polyPtNext.vPos - polyPt.vPos);
                                                    Vector3 vDirCenter = My3DUtil.NormalizeVector3(polyCenter - polyPt.vPos);
                                                    //flat
                                                    vDirPrev -= polyZRef * (Vector3.Dot(vDirPrev, polyZRef));
                                                    vDirNext -= polyZRef * (Vector3.Dot(vDirNext, polyZRef));
                                                    vDirCenter -= polyZRef * (Vector3.Dot(vDirCenter, polyZRef));
                                                    Vector3 resultPrev = Vector3.Zero;
                                                    Vector3 vDirPrevZ = Vector3.Zero;
                                                    float searchRange = 1.0f;
                                                    // When the two edges are not collinear within 1
                                                    // degree, their sum gives the corner bisector and
                                                    // their cross product the corner normal; otherwise
                                                    // the second test uses the direction to the centre
                                                    // to build them.
                                                    if (Math.Abs(Vector3.Dot(vDirPrev, vDirNext)) < Math.Cos(Geometry.DegreeToRadian(searchRange)))
                                                    {
                                                        resultPrev = My3DUtil.NormalizeVector3(vDirPrev + vDirNext);
                                                        vDirPrevZ = My3DUtil.NormalizeVector3(Vector3.Cross(vDirPrev, vDirNext));
                                                    }
                                                    else if (Math.Abs(Vector3.Dot(vDirPrev, vDirCenter)) < Math.Cos(Geometry.DegreeToRadian(searchRange)))
                                                    {
                                                        // For nearly collinear edges the bisector is
                                                        // perpendicular to the previous edge within the
                                                        // plane it spans with the centre direction.
                                                        resultPrev = Vector3.Cross(My3DUtil.NormalizeVector3(Vector3.Cross(vDirPrev, vDirCenter)), vDirPrev);
                                                        vDirPrevZ = My3DUtil.NormalizeVector3(Vector3.Cross(vDirPrev, vDirCenter));
                                                    }
                                                    // this is narrow corner
                                                    if (resultPrev != Vector3.Zero && vDirPrevZ != Vector3.Zero)
                                                    {
                                                        // The bisector is turned to face the polygon centre.
                                                        if (Vector3.Dot(resultPrev, vDirCenter) < 0)
                                                        {
                                                            resultPrev = -resultPrev;
                                                        }
                                                        // cosDefaultSearchName is the cosine between an edge
                                                        // and the bisector, roughly the corner's half angle;
                                                        // about 0.71 for a right-angled corner.
                                                        float cosDefaultSearchName = Vector3.Dot(vDirPrev, resultPrev);
                                                        //search others
                                                        ArrayList others = (ArrayList)fp2Indices[polyPt];
                                                        for (int otherIndex = 0; otherIndex < polyHolderIndices.Count; otherIndex++)
                                                        {
                                                            if ((int)polyHolderIndices[otherIndex] == polyIndex)
                                                            {
                                                                continue;
                                                            }

                                                            PolyHolder polyHolder = (PolyHolder)polyHolders[(int)polyHolderIndices[otherIndex]];
                                                            // Each other polygon sharing the point contributes
                                                            // its neighbours on either side of that point,
                                                            // except points that are also this polygon's
                                                            // neighbours.
                                                            int largerPolyHeadIndex = (int)others[otherIndex];
                                                            FinalPoint polyHead = (FinalPoint)polyHolder.polyPts[largerPolyHeadIndex];
                                                            FinalPoint polyPrev = (FinalPoint)polyHolder.polyPts[(polyHolder.polyPts.Count + largerPolyHeadIndex - 1) % polyHolder.polyPts.Count];
                                                            FinalPoint polyNext = (FinalPoint)polyHolder.polyPts[(largerPolyHeadIndex + 1) % polyHolder.polyPts.Count];
                                                            FinalPoint[] fpHolder = new FinalPoint[2] { polyPrev, polyNext };
                                                            for (int fpIndex = 0; fpIndex < 2; fpIndex++)
                                                            {
                                                                FinalPoint fpNeighbor = fpHolder[fpIndex];
                                                                if (fpNeighbor == polyPtPrev || fpNeighbor == polyPtNext)
                                                                {
                                                                    continue;
                                                                }
                                                                // The neighbour's direction is measured from the
                                                                // shared corner.
                                                                Vector3 neighborDir = My3DUtil.NormalizeVector3(fpNeighbor.vPos - polyPt.vPos);
                                                                float cosYGap = Vector3.Dot(neighborDir, vDirPrevZ);
                                                                // Neighbours more than 30 degrees out of the
                                                                // corner's plane are ignored: the test skips them
                                                                // when the cosine to the corner normal is at least
                                                                // 0.5.
                                                                if (Math.Abs(cosYGap) >= cosSearchRange)
                                                                {
                                                                    continue;
                                                                }
                                                                // The remaining direction is flattened into the
                                                                // corner's plane and renormalised before comparing.
                                                                neighborDir = My3DUtil.NormalizeVector3(neighborDir - (cosYGap * vDirPrevZ));
                                                                // A neighbour edge closer to the bisector than the
                                                                // corner's own edges lies inside the corner and
                                                                // marks the polygon narrow; inside a right angle, an
                                                                // edge 20 degrees off the bisector has cosine 0.94,
                                                                // above 0.71.
                                                                if (Vector3.Dot(neighborDir, resultPrev) > cosDefaultSearchName)
                                                                {
                                                                    narrowFlag = true;
                                                                    break;
                                                                }
                                                            }
                                                            if (narrowFlag)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (narrowFlag)
                                            {
                                                break;
                                            }
                                        }
                                        // A single narrow corner is enough to mark the whole
                                        // polygon.
                                        if (narrowFlag)
                                        {
                                            checks.Add(phCheck);
                                        }
                                    }

                                    // Narrow polygons are removed and their regions released.
                                    if (checks.Count > 0)
                                    {
                                        ArrayList modifiedItems = new ArrayList();
                                        foreach (PolyHolder item in polyHolders)
                                        {
                                            if (!checks.Contains(item))
                                            {
                                                modifiedItems.Add(item);
                                            }
                                            else
                                            {
                                                item.DisposeRegion();
                                            }
                                        }
                                        polyHolders = modifiedItems;
                                    }
                                }

                                // Polygons whose every side runs along one of the extra projection
                                // lines are excluded.
                                if (ptLines.Count > 0)
                                {
                                    foreach (PolyHolder polyI in polyHolders)
                                    {
                                        if (!excludeItems.Contains(polyI))
                                        {
                                            // Each side needs a line shared by both of its corners
                                            // whose holder is in ptLines.
                                            bool allOnPtLines = true;
                                            for (int ptIndex = 0; ptIndex < polyI.polyPts.Count; ptIndex++)
                                            {
                                                FinalPoint fpA = (FinalPoint)polyI.polyPts[ptIndex];
                                                FinalPoint fpB = (FinalPoint)polyI.polyPts[(ptIndex + 1) % polyI.polyPts.Count];
                                                bool sharedLineFound = false;
                                                foreach (ConnectPoint cpA in fpA.connectPts)
                                                {
                                                    foreach (ConnectPoint cpB in fpB.connectPts)
                                                    {
                                                        // One shared line per side is enough; the search for
                                                        // that side then stops.
                                                        if (cpA.line == cpB.line && ptLines.Contains(cpA.line.chCurve))
                                                        {
                                                            sharedLineFound = true;
                                                            break;
                                                        }
                                                    }
                                                    if (sharedLineFound)
                                                    {
                                                        break;
                                                    }
                                                }
                                                if (!sharedLineFound)
                                                {
                                                    allOnPtLines = false;
                                                    break;
                                                }
                                            }
                                            if (allOnPtLines)
                                            {
                                                // Such polygons are queued in excludeItems like the
                                                // 2D overlap losers.
                                                excludeItems.Add(polyI);
                                            }
                                        }
                                    }
                                }

                                // With 3D checking and more than one polygon, polygons with more
                                // than six corners are excluded.
                                if (use3DLineIntersectChecking && polyHolders.Count > 1)
                                {
                                    foreach (PolyHolder polyI in polyHolders)
                                    {
                                        if (polyI.polyPts.Count > 6)
                                        {
                                            excludeItems.Add(polyI);
                                        }
                                    }
                                }

                                // The Contains check keeps a polygon listed twice from being
                                // removed and released twice.
                                foreach (PolyHolder item in excludeItems)
                                {
                                    if (polyHolders.Contains(item))
                                    {
                                        polyHolders.Remove(item);
                                        item.DisposeRegion();
                                    }
                                }
                            }

                            // Regions are used only by the tests above and are released for every
                            // remaining polygon before the holders are passed on.
                            foreach (PolyHolder item in polyHolders)
                            {
                                item.DisposeRegion();
                            }

                            if (hintObj != null)
                            {
                                // Extra lines are taken out of the working set before patch
                                // information is built from the polygons.
                                if (extraLines.Count > 0)
                                {
                                    foreach (CharacterHolder extraLine in extraLines)
                                    {
                                        opObjs.Remove(extraLine);
                                    }
                                }
                                // When BuildPatchInfo succeeds the clones are disposed and the
                                // method returns; otherwise it falls through to the final
                                // disposal.
                                if (BuildPatchInfo(hintObj, polyHolders, connectHolders, extraLines, loopCountIndex, use3DLineIntersectChecking, false))
                                {
                                    // dispose temporary curve objects src2cpy cpy2src
                                    foreach (CharacterHolder chCpy in cpy2src.Keys)
                                    {
                                        DisposeCurveObject(chCpy);
                                    }
                                    return;
                                }
                            }
                            else
                            {
                                if (polyHolders.Count > 0)
                                {
                                    if (use3DLineIntersectChecking)
                                    {
                                        // With 3D checking, polygon sides become PolyEdge objects
                                        // shared between the polygons on either side, matched by
                                        // their two final points in either direction.
                                        foreach (PolyHolder ph in polyHolders)
                                        {
                                            ph.polyEdges = new PolyEdge[ph.polyPts.Count];
                                        }
                                        ArrayList polyEdges = new ArrayList();
                                        foreach (PolyHolder ph in polyHolders)
                                        {
                                            for (int edgeIndex = 0; edgeIndex < ph.polyPts.Count; edgeIndex++)
                                            {
                                                // A side already filled is left as it is.
                                                if (ph.polyEdges[edgeIndex] == null)
                                                {
                                                    FinalPoint fpA = (FinalPoint)ph.polyPts[edgeIndex];
                                                    FinalPoint fpB = (FinalPoint)ph.polyPts[(edgeIndex + 1) % ph.polyPts.Count];
                                                    bool sharedFlag = false;
                                                    foreach (PolyEdge pe in polyEdges)
                                                    {
                                                        if ((pe.fpA == fpA && pe.fpB == fpB) || (pe.fpA == fpB && pe.fpB == fpA))
                                                        {
                                                            // A matching edge takes this polygon in its first
                                                            // free slot; an edge whose two slots are both filled
                                                            // is not reused.
                                                            if (pe.phA == null)
                                                            {
                                                                pe.phA = ph;
                                                                ph.polyEdges[edgeIndex] = pe;
                                                                sharedFlag = true;
                                                            }
                                                            else if (pe.phB == null)
                                                            {
                                                                pe.phB = ph;
                                                                ph.polyEdges[edgeIndex] = pe;
                                                                sharedFlag = true;
                                                            }
                                                        }
                                                    }
                                                    // With no usable match a new edge is created for
                                                    // this polygon and recorded for later polygons to
                                                    // share.
                                                    if (!sharedFlag)
                                                    {
                                                        ph.polyEdges[edgeIndex] = new PolyEdge(fpA, fpB, ph);
                                                        polyEdges.Add(ph.polyEdges[edgeIndex]);
                                                    }
                                                }
                                            }
                                        }

                                        foreach (PolyHolder ph in polyHolders)
                                        {
                                            // generalFlag marks polygons already placed in a
                                            // group.
                                            ph.generalFlag = false;
                                        }

                                        // group connected polygons, starting from ones touching snapped vertices
                                        ArrayList polyGroups = new ArrayList();
                                        // Each round picks one seed and grows one group; the
                                        // rounds end when every polygon is placed.
                                        while (true)
                                        {
                                            // A group's seed is the first unplaced polygon with a
                                            // corner snapped to a mesh vertex; without one, the
                                            // unplaced polygon with the fewest corners, the
                                            // earliest on ties. For unsnapped polygons with 5, 4
                                            // and 6 corners the 4-corner one is chosen.
                                            PolyHolder seed = null;
                                            foreach (PolyHolder ph in polyHolders)
                                            {
                                                if (!ph.generalFlag)
                                                {
                                                    bool snapFound = false;
                                                    for (int ptIndex = 0; ptIndex < ph.polyPts.Count; ptIndex++)
                                                    {
                                                        FinalPoint polyPt = (FinalPoint)ph.polyPts[ptIndex];
                                                        if (polyPt.vertexSnap != null)
                                                        {
                                                            seed = ph;
                                                            snapFound = true;
                                                            break;
                                                        }
                                                    }
                                                    if (snapFound)
                                                    {
                                                        break;
                                                    }
                                                    if (seed != null)
                                                    {
                                                        if (ph.polyPts.Count < seed.polyPts.Count)
                                                        {
                                                            seed = ph;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        seed = ph;
                                                    }
                                                }
                                            }
                                            // No unplaced polygon is left, so grouping is done.
                                            if (seed == null)
                                            {
                                                break;
                                            }

                                            ArrayList polyGroup = new ArrayList();
                                            ArrayList currPolys = new ArrayList();
                                            currPolys.Add(seed);
                                            // The group grows breadth first across shared edges
                                            // until no unplaced neighbour remains.
                                            while (true)
                                            {
                                                foreach (PolyHolder ph in currPolys)
                                                {
                                                    ph.generalFlag = true;
                                                    polyGroup.Add(ph);
                                                }
                                                ArrayList nextPolys = new ArrayList();
                                                foreach (PolyHolder ph in currPolys)
                                                {
                                                    foreach (PolyEdge pe in ph.polyEdges)
                                                    {
                                                        // Either side of an edge can be the polygon itself,
                                                        // which is already flagged and so is not added
                                                        // again.
                                                        if (pe.phA != null && !pe.phA.generalFlag)
                                                        {
                                                            pe.phA.generalFlag = true;
                                                            nextPolys.Add(pe.phA);
                                                        }
                                                        if (pe.phB != null && !pe.phB.generalFlag)
                                                        {
                                                            pe.phB.generalFlag = true;
                                                            nextPolys.Add(pe.phB);
                                                        }
                                                    }
                                                }
                                                // A round that adds no polygon completes the group.
                                                if (nextPolys.Count == 0)
                                                {
                                                    break;
                                                }
                                                currPolys = nextPolys;
                                            }
                                            polyGroups.Add(polyGroup);
                                        }

                                        // Polygons are listed group by group, each group in the
                                        // order it was reached, and mesh building receives them in
                                        // that order.
                                        ArrayList orderedPolys = new ArrayList();
                                        foreach (ArrayList polyGroup in polyGroups)
                                        {
                                            foreach (PolyHolder ph in polyGroup)
                                            {
                                                orderedPolys.Add(ph);
                                            }
                                        }
                                        polyHolders = orderedPolys;
                                    }
                                    // CreateMesh runs on the remaining polygons and all final
                                    // points, with or without the 3D ordering.
                                    CreateMesh(polyHolders, connectHolders, true, use3DLineIntersectChecking);
                                }

                                // dispose temporary curve objects src2cpy cpy2src
                                foreach (CharacterHolder chCpy in cpy2src.Keys)
                                {
                                    DisposeCurveObject(chCpy);
                                }
                                return;
                            }
                        }

                        // dispose temporary curve objects src2cpy cpy2src
                        foreach (CharacterHolder chCpy in cpy2src.Keys)
                        {
                            // Reached when BuildPatchInfo fails on the hint branch, so the clones
                            // are still released.
                            DisposeCurveObject(chCpy);
                        }
                    }
                }
            }
        }
    }
}
}
