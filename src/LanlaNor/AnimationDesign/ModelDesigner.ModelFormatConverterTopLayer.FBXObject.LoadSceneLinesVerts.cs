/*
 * Reads a text drawing made of alternating code and value lines and turns its LINE, POLYLINE,
 * CIRCLE, ARC, ELLIPSE and SPLINE entities into lists of 3D points, which it cleans and attaches
 * to new nodes in the given scene. A single read loop keeps flags and coordinate variables for the
 * entity in progress. Whenever IsDxfLineModeChangeMet reports a boundary, that entity is
 * tessellated into splineVerts, with matching entries in splineClosed and splineTypes, and all of
 * its state is reset. After reading, a tolerance scaled from the bounding box drives duplicate
 * removal, loop closing, chain joining and the dropping of repeated curves. The parallel lists
 * must stay index-aligned until the final compaction.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using SlimDX;
using LanlaNor;
using Fbx;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            private partial class FBXObject
            {
                /// <summary>
                /// The method returns nothing; its only output is the new FbxNode objects added to
                /// the list read from scene.nodes. Each surviving curve gets its own node named
                /// from the base "DXF_Line". When putAllLinesInOneSpline is set and more than one
                /// curve survives, all curves are concatenated into one open node, and its breakPts
                /// list marks where each piece ends. Nodes are added only after parsing and cleanup
                /// finish.
                /// </summary>
                private void LoadScene_LinesVerts(string file, FbxScene scene, bool putAllLinesInOneSpline)
                {
                    #region Declare Variables
                    // nodes is written to only in the final loop. An exception thrown while
                    // opening or reading the file therefore leaves this list untouched. Exceptions
                    // from spline evaluation are caught further down and do not reach here.
                    ArrayList nodes = scene.nodes;

                    // vertices collects loose points. These are whatever ReadDXFPoint gathers from
                    // lines outside every entity, plus the lists that are left with exactly one
                    // point during the joining pass. It is not attached to any node in this
                    // method.
                    ArrayList vertices = new ArrayList();
                    // splineVerts, splineClosed and splineTypes grow together, and entry i of each
                    // describes the same curve. In splineTypes, 0 is a point list kept as
                    // generated, 1 is a bulge-expanded polyline that later goes through
                    // RemoveDuplicatedCurvePoints, and 2 is a sampled spline that later goes
                    // through SimplifyCurvePoints. Every Add to one of the three lists is paired
                    // with an Add to the other two.
                    ArrayList splineVerts = new ArrayList();//Array of Array
                    ArrayList splineClosed = new ArrayList();
                    ArrayList splineTypes = new ArrayList();
                    ArrayList tempSplineVerts = null;
                    // Normally at most one entity flag is set. An ARC followed by an AcDbCircle
                    // line sets both isArc and isCircle; the flush checks isArc first, so that
                    // entity is still drawn as an arc. isNewVertex is set on every line inside a
                    // 3DFACE and is cleared only by the next POLYLINE keyword. While it is set, a
                    // polyline flush emits nothing.
                    bool is3DFace = false;
                    bool isLINEPolyline = false;
                    bool isNewVertex = false;
                    bool isCircle = false;
                    bool isArc = false;
                    bool isEllipse = false;
                    bool isLine = false;
                    bool isSpline = false;

                    // Each of these holds the value of lineNumer at the moment its entity keyword
                    // was seen. Value lines sit an even distance after the keyword line and code
                    // lines an odd distance, so the parity test in the reading branches picks out
                    // values. Example: a keyword at count 5 makes 6 a code line and 7 a value
                    // line.
                    int lineLengthLINEPolyline = 0;
                    int lineLengthCircle = 0;
                    int lineLengthArc = 0;
                    int lineLengthEllipse = 0;
                    int lineLengthLine = 0;
                    int lineLengthSpline = 0;

                    // The bounding box starts with opposite extremes, so the first point examined
                    // sets both the minimum and the maximum on each axis.
                    float xMin = float.MaxValue;
                    float xMax = float.MinValue;
                    float yMin = float.MaxValue;
                    float yMax = float.MinValue;
                    float zMin = float.MaxValue;
                    float zMax = float.MinValue;
                    // duplicatedDistance is the single tolerance passed to every overlap test
                    // after parsing. It is Curve.curveSimplifyThreholdK times the largest extent
                    // of the bounding box, so the tolerance grows with the size of the drawing.
                    float duplicatedDistance;
                    // newBreakPts is filled only on the merge path, where all curves are
                    // concatenated into one list. On the per-curve path every node gets null break
                    // points instead.
                    ArrayList newBreakPts = null;
                    #endregion
                    using (StreamReader sutfr = new StreamReader(file, Encoding.Default))
                    {
                        // lineGeneral accumulates every line read outside an entity. The whole
                        // growing list is passed to ReadDXFPoint on each such line. It is cleared
                        // only when a 3DFACE or POLYLINE keyword is seen.
                        ArrayList lineGeneral = new ArrayList();
                        // vec4Vertices holds one ReferenceVector4 per polyline vertex. X, Y and Z
                        // come from codes 10, 20 and 30, and W stores the code 42 value, which the
                        // flush uses as the bulge toward the next vertex.
                        ArrayList vec4Vertices = new ArrayList();
                        string line;
                        bool isVertices = false;

                        // previousLine is the trimmed text of the previous non-empty line, i.e.
                        // the code that the current value line belongs to. It is assigned only at
                        // the very end of each iteration, so every branch sees the code and not
                        // the current line.
                        string previousLine = null;
                        // Circles, arcs and ellipses share the centre variables circleX to circleZ
                        // and the angle pair ellipseAngle1/ellipseAngle2. Circle and arc angles
                        // are read as degrees and converted at flush time. Ellipse angles are used
                        // directly as radians and compared against 2π.
                        float circleX = 0;
                        float circleY = 0;
                        float circleZ = 0;
                        float circleR = 0;
                        float ellipseXNormal = 0;
                        float ellipseYNormal = 0;
                        float ellipseZNormal = 1;
                        float ellipseXAxis = 0;
                        float ellipseYAxis = 0;
                        float ellipseZAxis = 0;
                        float ellipseRatio = 0;
                        float ellipseAngle1 = 0;
                        float ellipseAngle2 = 0;
                        // These hold the two endpoints of a LINE: codes 10, 20, 30 give the first
                        // point and 11, 21, 31 the second. They return to zero at every flush and
                        // at every LINE keyword.
                        float lineX1 = 0;
                        float lineY1 = 0;
                        float lineZ1 = 0;
                        float lineX2 = 0;
                        float lineY2 = 0;
                        float lineZ2 = 0;
                        ReferenceVector3 planeR = null;
                        // isSplineLine is set when bit 1 of a polyline's code 70 value is on. It
                        // marks the emitted polyline as closed and lets the last vertex's bulge
                        // draw an arc back to the first vertex.
                        bool isSplineLine = false;

                        // For splines, codes 10/20/30 build control points, 11/21/31 build fit
                        // points, 40 appends knots, 41 appends weights, 70 sets the flags and 71
                        // sets the degree. Every value is appended in file order, so knot and
                        // weight order follows the file.
                        ArrayList splineCtrlPts = new ArrayList();//SPLINE is similar Polyline, simulate SPLINE by line segments
                        ArrayList linePts = new ArrayList();
                        ArrayList knots = new ArrayList();
                        ArrayList weights = new ArrayList();
                        int splineDegree2 = 0;
                        int splineFlag = 0;                        

                        // lineNumer counts only non-empty lines. Blank lines therefore do not
                        // shift the odd/even pairing of codes and values that the parity tests
                        // rely on.
                        int lineNumer = 0;
                        while ((line = sutfr.ReadLine()) != null)
                        {
                            string lineT = line.Trim();
                            if (lineT != string.Empty)
                            {
                                lineNumer++;

                                // The flush runs before the keyword tests below. This lets the
                                // line that ends one entity also start the next entity in the same
                                // iteration. An entity whose flag was cleared by a failed parse
                                // matches no branch here and emits nothing.
                                if (IsDxfLineModeChangeMet(lineT, isLINEPolyline))
                                {
                                    #region  Save Circle/Arc/Plane Loop
                                    // A CIRCLE whose start and end angles differ is drawn as an
                                    // open arc, the same as an ARC. When no angles were read, both
                                    // stay at 0 and the entity falls to the full-circle branch. A
                                    // radius of zero or less emits no entry, so the three lists
                                    // stay aligned.
                                    if (isArc || (isCircle && ellipseAngle1 != ellipseAngle2))
                                    {
                                        if (circleR > 0)
                                        {
                                            ArrayList newSplineVert_LINEPolyline = new ArrayList();
                                            splineVerts.Add(newSplineVert_LINEPolyline);
                                            splineClosed.Add(false);                                            
                                            splineTypes.Add(0);
                                            int strides = 120;
                                            float step = (float)Math.PI * 2 / strides;
                                            float arcStartAngle = LanlaNor.Geometry.DegreeToRadian(ellipseAngle1);
                                            float arcEndAngle = LanlaNor.Geometry.DegreeToRadian(ellipseAngle2);
                                            Vector3 v1 = new Vector3((float)Math.Cos(arcStartAngle), (float)Math.Sin(arcStartAngle), 0);
                                            Vector3 v2 = new Vector3((float)Math.Cos(arcEndAngle), (float)Math.Sin(arcEndAngle), 0);
                                            float angle = My3DUtil.GetAngleBetweenTwoVectors(v1, v2, new Vector3(0, 0, 1));
                                            // The arc reuses the full-circle resolution of 2π/120
                                            // (3 degrees). If GetAngleBetweenTwoVectors gives π/2
                                            // for an arc from 0 to 90 degrees, strides is
                                            // (int)(1.5708/0.05236 + 0.5) = 30. The floor of 2
                                            // keeps the later division by strides - 1 away from
                                            // zero.
                                            strides = Math.Max(2, (int)(Math.Abs(angle) / step + 0.5f));
                                            // When the start and end directions nearly coincide,
                                            // the measured angle is unreliable. The raw difference
                                            // of the converted angles is used instead, sampled
                                            // with just two points.
                                            if (Math.Abs(angle) < My3DUtil.snapRangeAngleRadian)
                                            {
                                                angle = arcEndAngle - arcStartAngle;
                                                strides = 2;
                                            }
                                            // Dividing by strides - 1 makes the last sample land
                                            // exactly on the end angle. In the 90 degree example,
                                            // step is 1.5708/29, and 30 points run from 0 to π/2
                                            // inclusive.
                                            step = angle / (strides - 1);
                                            Vector3 center = new Vector3(circleX, circleY, circleZ);
                                            for (int i = 0; i < strides; i++)
                                            {
                                                float x = circleR * (float)Math.Cos(arcStartAngle + i * step);
                                                float y = circleR * (float)Math.Sin(arcStartAngle + i * step);
                                                Vector3 cc = center + new Vector3(x, y, 0);
                                                newSplineVert_LINEPolyline.Add(cc);
                                            }
                                        }
                                    }
                                    else if (isCircle)
                                    {
                                        if (circleR > 0)
                                        {
                                            ArrayList newSplineVert_LINEPolyline = new ArrayList();
                                            splineVerts.Add(newSplineVert_LINEPolyline);
                                            splineClosed.Add(true);                                            
                                            splineTypes.Add(0);
                                            // A full circle gets 120 points, one every 3 degrees
                                            // from angle 0, and is marked closed. The start point
                                            // is therefore not repeated at the end. All points lie
                                            // in a plane parallel to XY at the centre's Z.
                                            int strides = 120;
                                            float step = (float)Math.PI * 2 / strides;
                                            Vector3 center = new Vector3(circleX, circleY, circleZ);
                                            for (int i = 0; i < strides; i++)
                                            {
                                                float x = circleR * (float)Math.Cos(i * step);
                                                float y = circleR * (float)Math.Sin(i * step);
                                                Vector3 cc = center + new Vector3(x, y, 0);
                                                newSplineVert_LINEPolyline.Add(cc);
                                            }
                                        }
                                    }
                                    else if (isEllipse)
                                    {
                                        // An ellipse whose major-axis vector is all zero still has
                                        // its reset value. It is skipped, and no entry is added to
                                        // any of the three lists.
                                        if (ellipseXAxis != 0 || ellipseYAxis != 0 || ellipseZAxis != 0)
                                        {
                                            float periodAngle = 2 * (float)Math.PI;
                                            // isCircle2 marks a complete ellipse: the start is
                                            // exactly 0 and the end is within snapRangeAngleRadian
                                            // of 2π. Such an ellipse is marked closed and is not
                                            // folded or re-stepped below.
                                            bool isCircle2 = ellipseAngle1 == 0 && Math.Abs(periodAngle - ellipseAngle2) < My3DUtil.snapRangeAngleRadian;
                                            ArrayList newSplineVert_LINEPolyline = new ArrayList();
                                            splineVerts.Add(newSplineVert_LINEPolyline);
                                            splineClosed.Add(isCircle2);                                            
                                            splineTypes.Add(0);
                                            int strides = 120;

                                            float anglS = ellipseAngle1;
                                            float anglE = ellipseAngle2;
                                            // For a partial ellipse both angles are folded into
                                            // the range 0 to 2π. Example: -1 % 2π stays -1 and
                                            // then becomes 5.283. If the end is still below the
                                            // start, 2π is added to it. A start of 5.5 and an end
                                            // of 0.5 therefore give an end of 6.783 and a span of
                                            // 1.283 rad that crosses angle 0.
                                            if (!isCircle2)
                                            {
                                                if (anglS > periodAngle)
                                                {
                                                    anglS = anglS % periodAngle;
                                                }
                                                if (anglS < 0)
                                                {
                                                    anglS = anglS % periodAngle;
                                                    if (anglS < 0)
                                                    {
                                                        anglS += periodAngle;
                                                    }
                                                }
                                                if (anglE > periodAngle)
                                                {
                                                    anglE = anglE % periodAngle;
                                                }
                                                if (anglE < 0)
                                                {
                                                    anglE = anglE % periodAngle;
                                                    if (anglE < 0)
                                                    {
                                                        anglE += periodAngle;
                                                    }
                                                }
                                                if (anglE < anglS)
                                                {
                                                    anglE += periodAngle;
                                                }
                                            }

                                            // step starts as span/120. For a complete ellipse it
                                            // stays 2π/120, giving 120 points with no repeated
                                            // end.
                                            float step = anglE - anglS;

                                            step /= strides;                                            
                                            if (!isCircle2)
                                            {
                                                // For a partial ellipse, span/(span/120) + 0.5
                                                // truncates back to 120 strides. step then becomes
                                                // span/119, so the 120 samples include both the
                                                // start angle and the end angle.
                                                strides = Math.Max(2, (int)(Math.Abs(anglE - anglS) / step + 0.5f));
                                                step = (anglE - anglS) / (strides - 1);
                                            }
                                            Vector3 center = new Vector3(circleX, circleY, circleZ);
                                            Vector3 xAxis = new Vector3(ellipseXAxis, ellipseYAxis, ellipseZAxis);
                                            // The major radius is the length of the axis vector,
                                            // and the minor radius is ellipseRatio times that
                                            // length. The points are first built around the origin
                                            // in the XY plane and are moved into place below.
                                            float rEllipse = xAxis.Length();
                                            for (int i = 0; i < strides; i++)
                                            {
                                                float x1 = rEllipse * (float)Math.Cos(anglS + i * step);
                                                float y1 = ellipseRatio * rEllipse * (float)Math.Sin(anglS + i * step);
                                                Vector3 cc = new Vector3(x1, y1, 0);
                                                newSplineVert_LINEPolyline.Add(cc);
                                            }

                                            bool transformPts = false;
                                            if (ellipseYAxis != 0 || ellipseZAxis != 0)
                                            {
                                                float angle = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(1, 0, 0), xAxis);
                                                Vector3 axis = My3DUtil.NormalizeVector3(Vector3.Cross(new Vector3(1, 0, 0), xAxis));
                                                // The cross product is zero when the axis is
                                                // parallel to X, including along -X. In that case no
                                                // rotation matrix is built here, and the points are
                                                // placed by the branch below.
                                                if (axis != Vector3.Zero)
                                                {
                                                    transformPts = true;
                                                    // The rotation turns +X onto the major-axis
                                                    // direction about their common perpendicular. SlimDX
                                                    // matrices act on row vectors, so writing the centre
                                                    // into M41 to M43 makes TransformCoordinate rotate
                                                    // first and then translate. Example: axis (0,2,0)
                                                    // gives a quarter turn about +Z, and (2,0,0) maps to
                                                    // (0,2,0) plus the centre.
                                                    Matrix m = Matrix.RotationAxis(axis, angle);
                                                    m.M41 = center.X;
                                                    m.M42 = center.Y;
                                                    m.M43 = center.Z;
                                                    ArrayList newPts = new ArrayList();
                                                    foreach (Vector3 pt in newSplineVert_LINEPolyline)
                                                    {
                                                        newPts.Add(Vector3.TransformCoordinate(pt, m));
                                                    }
                                                    // The transformed points are copied back into the
                                                    // same list object that splineVerts already holds.
                                                    // Assigning a new list to the local variable would
                                                    // leave the stored entry with the untransformed
                                                    // points.
                                                    newSplineVert_LINEPolyline.Clear();
                                                    foreach (Vector3 pt in newPts)
                                                    {
                                                        newSplineVert_LINEPolyline.Add(pt);
                                                    }
                                                }
                                            }
                                            // Covers axes along X, where no rotation matrix was
                                            // built. The points still need the center offset, and
                                            // an axis along -X is turned half a turn about Z first.
                                            if (!transformPts)
                                            {
                                                ArrayList newPts = new ArrayList();
                                                foreach (Vector3 pt in newSplineVert_LINEPolyline)
                                                {
                                                    newPts.Add(ellipseXAxis < 0 ? center + new Vector3(-pt.X, -pt.Y, pt.Z) : center + pt);
                                                }
                                                newSplineVert_LINEPolyline.Clear();
                                                foreach (Vector3 pt in newPts)
                                                {
                                                    newSplineVert_LINEPolyline.Add(pt);
                                                }
                                            }
                                        }
                                    }
                                    else if (isLine)
                                    {
                                        // A line with all six coordinates zero looks the same as
                                        // the reset state and is treated as never read. A
                                        // zero-length line at the origin is therefore dropped.
                                        if (lineX1 != 0 || lineY1 != 0 || lineZ1 != 0 || lineX2 != 0 || lineY2 != 0 || lineZ2 != 0)
                                        {
                                            ArrayList newSplineVert_LINEPolyline = new ArrayList();
                                            splineVerts.Add(newSplineVert_LINEPolyline);
                                            splineClosed.Add(false);                                     
                                            splineTypes.Add(0);
                                            newSplineVert_LINEPolyline.Add(new Vector3(lineX1, lineY1, lineZ1));
                                            newSplineVert_LINEPolyline.Add(new Vector3(lineX2, lineY2, lineZ2));
                                        }
                                    }
                                    else if (isLINEPolyline)
                                    {

                                        // Nothing is emitted when fewer than two vertices were
                                        // read, or when a 3DFACE has set isNewVertex since the
                                        // last POLYLINE keyword. In that case no entry is added,
                                        // so the three lists stay aligned.
                                        if (!isNewVertex && vec4Vertices.Count > 1)
                                        {
                                            ArrayList newSplineVert_LINEPolyline = new ArrayList();
                                            for (int i = 0; i < vec4Vertices.Count; i++)//Convert polyline to spine
                                            {
                                                ReferenceVector4 v = (ReferenceVector4)vec4Vertices[i];
                                                if (v != null)
                                                {
                                                    bool isOutputPt = false;
                                                    // A vertex with a non-zero W is expanded into arc
                                                    // points toward the next vertex. A vertex with W
                                                    // equal to 0, or whose arc cannot be built, is
                                                    // copied as a single point and its W is dropped.
                                                    if (v.v.W != 0)
                                                    {
                                                        // The modulo wraps the last vertex onto the first.
                                                        // The check below uses that wrap only when
                                                        // isSplineLine marks the polyline as closed; an open
                                                        // polyline's last vertex is always copied plainly.
                                                        ReferenceVector4 v2 = (ReferenceVector4)vec4Vertices[(i + 1) % vec4Vertices.Count];
                                                        if (v2 != null)
                                                        {
                                                            if (isSplineLine || i != vec4Vertices.Count - 1)
                                                            {
                                                                Vector3 v12 = new Vector3(v.v.X, v.v.Y, v.v.Z);
                                                                Vector3 v22 = new Vector3(v2.v.X, v2.v.Y, v2.v.Z);
                                                                Vector3 middle = v22 - v12;//vector
                                                                float halfLength = 0.5f * middle.Length();
                                                                float bulge = Math.Abs(v.v.W);//It will be always positive
                                                                                              //https://math.stackexchange.com/questions/2584249/get-the-radius-from-the-chord-length-and-the-bulge-value
                                                                if (bulge > 0.0001f * halfLength)//must be None Zero
                                                                {
                                                                    float arcTan = (float)Math.Atan(bulge);
                                                                    float hBulge = bulge * halfLength;
                                                                    // hBulge is the sagitta s (bulge times half chord
                                                                    // c), and radius = (s² + c²)/(2s). Example: a chord
                                                                    // from (0,0,0) to (2,0,0) with bulge 0.5 gives c =
                                                                    // 1, s = 0.5 and radius = (0.25 + 1)/1 = 1.25.
                                                                    float radius = (hBulge * hBulge + halfLength * halfLength) / (2 * hBulge);
                                                                    // vertical is the in-plane perpendicular to the
                                                                    // chord, taken from chord × Z. It is zero for a
                                                                    // chord parallel to Z, and such a vertex is copied
                                                                    // plainly. In the example, (2,0,0) × (0,0,1) =
                                                                    // (0,-2,0), which normalises to (0,-1,0).
                                                                    Vector3 vertical = My3DUtil.NormalizeVector3(Vector3.Cross(middle, new Vector3(0, 0, 1)));
                                                                    if (vertical != Vector3.Zero)
                                                                    {
                                                                        // onCurveX to onCurveZ hold the arc centre. It lies
                                                                        // radius - s from the chord midpoint along vertical,
                                                                        // on the side chosen by the sign of W. In the
                                                                        // example, W > 0 gives factor -1 and radius - s =
                                                                        // 0.75, so the centre is (1, 0.75, 0).
                                                                        float onCurveX = v12.X + 0.5f * middle.X + (v.v.W > 0 ? -1.0f : 1.0f) * (radius - hBulge) * vertical.X;
                                                                        float onCurveY = v12.Y + 0.5f * middle.Y + (v.v.W > 0 ? -1.0f : 1.0f) * (radius - hBulge) * vertical.Y;
                                                                        float onCurveZ = v12.Z + 0.5f * middle.Z + (v.v.W > 0 ? -1.0f : 1.0f) * (radius - hBulge) * vertical.Z;

                                                                        // vec11 and vec12 run from the centre to the two
                                                                        // chord ends, and both have length equal to the
                                                                        // radius. In the example they are (-1,-0.75,0) and
                                                                        // (1,-0.75,0), each of length 1.25.
                                                                        Vector3 vec11 = new Vector3(v12.X - onCurveX, v12.Y - onCurveY, v12.Z - onCurveZ);
                                                                        Vector3 vec12 = new Vector3(v22.X - onCurveX, v22.Y - onCurveY, v22.Z - onCurveZ);

                                                                        // The arc plane normal is zero when the two radii
                                                                        // are parallel, for example when both ends lie
                                                                        // exactly opposite through the centre. In that case
                                                                        // the vertex is copied as a single point.
                                                                        Vector3 axis = My3DUtil.NormalizeVector3(Vector3.Cross(vec11, vec12));
                                                                        if (axis != Vector3.Zero)
                                                                        {
                                                                            int i3 = 120;
                                                                            float step = 2 * (float)Math.PI / i3;
                                                                            float arcAngle = My3DUtil.GetAngleBetweenTwoVectors(vec11, vec12, axis);
                                                                            if (arcAngle > My3DUtil.snapRangeAngleRadian)
                                                                            {
                                                                                // When s > c the arc is more than half a circle, but
                                                                                // the angle between the two radii measures the short
                                                                                // way. Taking 2π minus that angle, and negating the
                                                                                // rotation below, walks the long way round instead.
                                                                                if (hBulge > halfLength)
                                                                                {
                                                                                    arcAngle = 2 * (float)Math.PI - arcAngle;
                                                                                }
                                                                                // The arc uses the same 3 degree resolution with at
                                                                                // least two points. In the example the radii are
                                                                                // about 1.855 rad apart, so i3 = (int)(1.855/0.05236
                                                                                // + 0.5) = 35 and step = 1.855/34.
                                                                                i3 = Math.Max(2, (int)(Math.Abs(arcAngle) / step + 0.5f));
                                                                                step = arcAngle / (i3 - 1);
                                                                                // The loop stops before the last sample, so the arc
                                                                                // ends one step short of the next vertex. That
                                                                                // vertex adds itself on its own turn, which avoids a
                                                                                // duplicate point. The example yields 34 points,
                                                                                // starting with the vertex itself at rotation 0.
                                                                                for (int ii = 0; ii < i3 - 1; ii++)
                                                                                {
                                                                                    float angle = ii * step;
                                                                                    if (hBulge > halfLength)
                                                                                    {
                                                                                        angle = -angle;
                                                                                    }
                                                                                    Matrix m = Matrix.RotationAxis(axis, angle);

                                                                                    Vector3 vec = Vector3.TransformNormal(vec11, m);
                                                                                    Vector3 hhL = new Vector3(onCurveX, onCurveY, onCurveZ) + vec;
                                                                                    newSplineVert_LINEPolyline.Add(hhL);
                                                                                }
                                                                                isOutputPt = true;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    if (!isOutputPt)
                                                    {
                                                        newSplineVert_LINEPolyline.Add(new Vector3(v.v.X, v.v.Y, v.v.Z));
                                                    }
                                                }
                                            }
                                            // The expanded polyline is stored as type 1, and its
                                            // closed flag comes from isSplineLine.
                                            splineVerts.Add(newSplineVert_LINEPolyline);
                                            splineClosed.Add(isSplineLine);
                                            splineTypes.Add(1);
                                        }
                                    }
                                    else if (isSpline)
                                    {
                                        bool isClosedSpline = false;
                                        // Bit 1 of the code 70 value marks the spline as closed.
                                        if ((splineFlag & (0x01)) == (0x01))
                                        {
                                            isClosedSpline = true;
                                        }
                                        if (splineCtrlPts.Count > 1)
                                        {
                                            bool isSplineCreated = false;
                                            // Sampling needs a positive degree and at least one
                                            // knot. Without them, or when evaluation throws, the
                                            // control points are used directly as a type 0 point
                                            // list.
                                            if (splineDegree2 > 0 && knots.Count > 0)
                                            {
                                                try
                                                {
                                                    ArrayList newSplineVert_SPLINE = new ArrayList();
                                                    // The spline is sampled at 36 points per control
                                                    // point; 4 control points give 144 samples.
                                                    int sampleCount = 36 * splineCtrlPts.Count;
                                                    // When the weight count matches the control point
                                                    // count, NurbsObject evaluates a rational curve.
                                                    // Otherwise the weights are ignored and BSplinePoint
                                                    // is used. For a closed spline the final NURBS
                                                    // sample is dropped, and the closed flag joins the
                                                    // end back to the start.
                                                    if (weights.Count == splineCtrlPts.Count)
                                                    {
                                                        NurbsObject nurbs = new NurbsObject(splineDegree2, splineCtrlPts, knots, weights);
                                                        SlimDX.Vector3[] pos = nurbs.evaluate(sampleCount);
                                                        for(int f= 0; f < pos.Length; ++f)
                                                        {
                                                            if (isClosedSpline && f == pos.Length - 1)
                                                            {
                                                                break;
                                                            }
                                                            newSplineVert_SPLINE.Add(pos[f]);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The knots are stored as boxed floats, so each is
                                                        // unboxed as float before widening to double. max
                                                        // ends up as the largest knot, or 0 if every knot is
                                                        // 0 or below.
                                                        double[] preCtrlPts = new double[knots.Count];
                                                        double max = 0;
                                                        for (int i = 0; i < preCtrlPts.Length; i++)
                                                        {
                                                            double v = (float)knots[i];
                                                            preCtrlPts[i] = v;
                                                            if (max < v)
                                                            {
                                                                max = v;
                                                            }
                                                        }                                                        
                                                        // If no knot is positive, no samples are made. The
                                                        // empty list is still added as type 2 and counted as
                                                        // created, and the later filters that keep only
                                                        // lists with two or more points remove it.
                                                        if (max > 0)
                                                        {
                                                            // For an open spline, stride = max/(n - 1), so the
                                                            // last sample reaches max. For a closed spline,
                                                            // max/n stops one stride short so the start is not
                                                            // repeated. Example: 144 samples with max 1 gives
                                                            // 1/143, and i = 143 evaluates at 1.0; Math.Min
                                                            // stops rounding from passing max.
                                                            double stride = 1.0 / (sampleCount - 1);
                                                            if (isClosedSpline)
                                                            {
                                                                stride = 1.0 / sampleCount;
                                                            }
                                                            stride = stride * max;
                                                            SlimDX.Vector3[] vPositions = new SlimDX.Vector3[sampleCount];
                                                            // The sampleCount < 1 check keeps Partitioner.Create from
                                                            // receiving an empty range.
                                                            if (AbstractGraphicWindow.MultiThreadingDisabled || sampleCount < 1)
                                                            {
                                                                for (int i = 0; i < sampleCount; i++)
                                                                {
                                                                    double knotValue = Math.Min(max, i * stride);
                                                                    vPositions[i] = BSplinePoint(splineCtrlPts, splineDegree2, preCtrlPts, knotValue);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                //multiple thread    
                                                                Parallel.ForEach(
                                                                    Partitioner.Create(0, sampleCount),
                                                                    (range, loopState) =>
                                                                    {
                                                                        // Partitioner.Create(0, n) hands out non-overlapping
                                                                        // index ranges, so each slot of vPositions is
                                                                        // written by one task only. Parallel.ForEach returns
                                                                        // after every range has finished, so the copy below
                                                                        // sees every sample.
                                                                        for (int i = range.Item1; i < range.Item2; ++i)
                                                                        {
                                                                            double knotValue = Math.Min(max, i * stride);
                                                                            vPositions[i] = BSplinePoint(splineCtrlPts, splineDegree2, preCtrlPts, knotValue);
                                                                        }
                                                                    }
                                                                );
                                                            }
                                                            foreach (Vector3 v in vPositions)
                                                            {
                                                                newSplineVert_SPLINE.Add(v);
                                                            }
                                                        }
                                                    }
                                                    
                                                    splineVerts.Add(newSplineVert_SPLINE);
                                                    splineClosed.Add(isClosedSpline);
                                                    splineTypes.Add(2);
                                                    isSplineCreated = true;
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Exceptions are swallowed here, and a message box
                                                    // appears only when DebugingStatic is set.
                                                    // splineVerts.Add comes after evaluation, so a throw
                                                    // leaves the three lists aligned and the fallback
                                                    // below adds the single entry.
                                                    if (AbstractGraphicWindow.DebugingStatic)
                                                    {
                                                        System.Windows.Forms.MessageBox.Show(ex.ToString());
                                                    }
                                                }
                                            }
                                            if (!isSplineCreated)
                                            {
                                                ArrayList newSplineVert_SPLINE = new ArrayList();
                                                splineVerts.Add(newSplineVert_SPLINE);
                                                splineClosed.Add(isClosedSpline);
                                                splineTypes.Add(0);
                                                foreach (Vector3 vv in splineCtrlPts)
                                                {
                                                    newSplineVert_SPLINE.Add(vv);
                                                }
                                            }
                                        }
                                        else if (linePts.Count > 1)
                                        {
                                            // With fewer than two control points but at least two
                                            // fit points, the fit points become a plain type 0
                                            // list. With neither, the spline emits nothing.
                                            ArrayList newSplineVert_SPLINE = new ArrayList();
                                            splineVerts.Add(newSplineVert_SPLINE);
                                            splineClosed.Add(isClosedSpline);                                            
                                            splineTypes.Add(0);
                                            foreach (Vector3 vv in linePts)
                                            {
                                                newSplineVert_SPLINE.Add(vv);
                                            }
                                        }
                                    }
                                    #endregion

                                    #region 
                                    // All per-entity flags, coordinates and lists are reset at
                                    // every boundary, so values from one entity never carry into
                                    // the next. Ellipse normal Z is reset to 1, not 0. isNewVertex
                                    // is deliberately not part of this reset.
                                    is3DFace = false;
                                    isLINEPolyline = false;
                                    isCircle = false;
                                    isArc = false;
                                    isEllipse = false;
                                    isLine = false;
                                    isSpline = false;
                                    circleX = 0; circleY = 0; circleZ = 0; circleR = 0;
                                    ellipseXNormal = 0; ellipseYNormal = 0; ellipseZNormal = 1;
                                    ellipseXAxis = 0; ellipseYAxis = 0; ellipseZAxis = 0;
                                    ellipseRatio = 0;
                                    ellipseAngle1 = 0; ellipseAngle2 = 0;
                                    lineX1 = 0; lineY1 = 0; lineZ1 = 0;
                                    lineX2 = 0; lineY2 = 0; lineZ2 = 0;
                                    planeR = null;
                                    isVertices = false;

                                    vec4Vertices = new ArrayList();
                                    isSplineLine = false;

                                    splineCtrlPts = new ArrayList();
                                    linePts = new ArrayList();
                                    knots = new ArrayList();
                                    weights = new ArrayList();
                                    splineDegree2 = 0;
                                    splineFlag = 0;
                                    #endregion
                                }

                                #region Read Geometry to Create Graphic
                                // Each keyword is compared against the whole trimmed line,
                                // ignoring case. Any line equal to a keyword starts that entity,
                                // including a value line such as a name that reads "LINE".
                                if (string.Compare(lineT, "3DFACE", true) == 0)
                                {
                                    is3DFace = true;
                                    lineGeneral.Clear();
                                }
                                else if (string.Compare(lineT, "POLYLINE", true) == 0 || string.Compare(lineT, "AcDbPolyline", true) == 0)
                                {
                                    isLINEPolyline = true;
                                    lineLengthLINEPolyline = lineNumer;
                                    isNewVertex = false;
                                    // A type 0 entry with an empty list is appended as soon as the
                                    // keyword is seen. This is separate from the entry the flush
                                    // adds, and lists with fewer than two points are dropped after
                                    // parsing.
                                    tempSplineVerts = new ArrayList();
                                    splineVerts.Add(tempSplineVerts);
                                    splineClosed.Add(false);
                                    splineTypes.Add(0);
                                    lineGeneral.Clear();
                                    isVertices = false;
                                }
                                else if (string.Compare(lineT, "AcDbCircle", true) == 0)
                                {
                                    // Centre, radius, normal and angles are cleared so that the
                                    // arc-or-circle decision at flush time sees only this entity's
                                    // values.
                                    isCircle = true;
                                    lineLengthCircle = lineNumer;
                                    circleX = 0; circleY = 0; circleZ = 0; circleR = 0;
                                    ellipseXNormal = 0; ellipseYNormal = 0; ellipseZNormal = 1;
                                    ellipseAngle1 = 0; ellipseAngle2 = 0;
                                }
                                else if (string.Compare(lineT, "CIRCLE", true) == 0)
                                {
                                    isCircle = true;
                                    lineLengthCircle = lineNumer;
                                    circleX = 0; circleY = 0; circleZ = 0; circleR = 0;
                                    ellipseXNormal = 0; ellipseYNormal = 0; ellipseZNormal = 1;
                                    ellipseAngle1 = 0; ellipseAngle2 = 0;
                                }
                                else if (string.Compare(lineT, "ARC", true) == 0)
                                {
                                    // ARC clears the same shared variables as CIRCLE. A later
                                    // AcDbCircle line in the same entity clears them again before
                                    // any value is read, so nothing is lost.
                                    isArc = true;
                                    lineLengthArc = lineNumer;
                                    circleX = 0; circleY = 0; circleZ = 0; circleR = 0;
                                    ellipseXNormal = 0; ellipseYNormal = 0; ellipseZNormal = 1;
                                    ellipseAngle1 = 0; ellipseAngle2 = 0;
                                }
                                else if (string.Compare(lineT, "AcDbEllipse", true) == 0)
                                {
                                    // The ellipse keywords only set the mode; the last flush has
                                    // already reset the ellipse variables.
                                    isEllipse = true;
                                    lineLengthEllipse = lineNumer;
                                }
                                else if (string.Compare(lineT, "ELLIPSE", true) == 0)
                                {
                                    isEllipse = true;
                                    lineLengthEllipse = lineNumer;
                                }
                                else if (string.Compare(lineT, "LINE", true) == 0 || string.Compare(lineT, "AcDbLine", true) == 0)
                                {
                                    isLine = true;
                                    lineLengthLine = lineNumer;
                                    lineX1 = 0; lineY1 = 0; lineZ1 = 0;
                                    lineX2 = 0; lineY2 = 0; lineZ2 = 0;
                                }
                                else if (string.Compare(lineT, "SPLINE", true) == 0 || string.Compare(lineT, "AcDbSpline", true) == 0)
                                {
                                    isSpline = true;
                                    lineLengthSpline = lineNumer;
                                }

                                // Outside every entity, each line is appended to lineGeneral and
                                // ReadDXFPoint is called with the growing list and vertices.
                                if (!is3DFace && !isLINEPolyline && !isCircle && !isArc && !isEllipse && !isLine && !isSpline)
                                {
                                    lineGeneral.Add(lineT);
                                    ReadDXFPoint(lineGeneral, vertices);

                                }
                                #region Read 3DFace
                                else if (is3DFace)
                                {
                                    // Inside a 3DFACE no coordinates are read. The only effect is
                                    // setting isNewVertex, which blocks the next polyline flush
                                    // until another POLYLINE keyword clears it.
                                    isNewVertex = true;//'VERTEX' flag
                                }
                                #endregion
                                #region Read Polyline
                                else if (isLINEPolyline && (lineNumer - lineLengthLINEPolyline) % 2 == 0)
                                {
                                    // Only the first VERTEX line of a polyline clears
                                    // vec4Vertices. Later VERTEX lines change nothing, because
                                    // each code 10 value already starts a new vertex.
                                    if (string.Compare(lineT, "VERTEX", true) == 0 || string.Compare(lineT, "AcDbVertex", true) == 0)//vertex
                                    {
                                        if (!isVertices)
                                        {
                                            vec4Vertices.Clear();
                                            isVertices = true;
                                        }
                                    }
                                    else if (previousLine == "10")
                                    {
                                        // A code 10 value appends a new vertex with Y, Z and W at
                                        // zero, and codes 20, 30 and 42 then fill in the latest
                                        // vertex. Values that arrive before any code 10 are
                                        // ignored. A value that fails to parse clears
                                        // isLINEPolyline, so the polyline is never emitted and
                                        // later lines go to the general path.
                                        float xi;
                                        if (!float_TryParse(lineT, out xi))
                                        {
                                            isLINEPolyline = false;
                                        }
                                        else
                                        {
                                            vec4Vertices.Add(new ReferenceVector4(new Vector4(xi, 0, 0, 0)));
                                        }
                                    }
                                    else if (previousLine == "20")
                                    {
                                        // The cast result has its v field assigned directly, which
                                        // compiles only if ReferenceVector4 is a reference type.
                                        // The stored vertex is therefore updated in place, with no
                                        // write-back needed.
                                        float yi;
                                        if (!float_TryParse(lineT, out yi))
                                        {
                                            isLINEPolyline = false;
                                        }
                                        else if(vec4Vertices.Count > 0)
                                        {
                                            ((ReferenceVector4)(vec4Vertices[vec4Vertices.Count - 1])).v.Y = yi;
                                        }
                                    }
                                    else if (previousLine == "30")
                                    {
                                        float zi;
                                        if (!float_TryParse(lineT, out zi))
                                        {
                                            isLINEPolyline = false;
                                        }
                                        else if (vec4Vertices.Count > 0)
                                        {
                                            ((ReferenceVector4)(vec4Vertices[vec4Vertices.Count - 1])).v.Z = zi;
                                        }
                                    }
                                    else if (previousLine == "42")//for LINEPolyline path
                                    {
                                        float u;
                                        if (!float_TryParse(lineT, out u))
                                        {
                                            isLINEPolyline = false;
                                        }
                                        else if (vec4Vertices.Count > 0)
                                        {
                                            ((ReferenceVector4)(vec4Vertices[vec4Vertices.Count - 1])).v.W = u;
                                        }                                        
                                    }
                                    else if (previousLine == "70")//for LINEPolyline path
                                    {
                                        int ff;
                                        // Only bit 1 of the polyline's code 70 value is used. A
                                        // value that does not parse leaves isSplineLine unchanged
                                        // and does not end the polyline.
                                        if (int.TryParse(lineT, out ff) && (ff & 1) == 1)
                                        {
                                            isSplineLine = true;
                                        }
                                    }
                                }
                                #endregion
                                #region Read Circle
                                else if (isCircle && (lineNumer - lineLengthCircle) % 2 == 0)
                                {
                                    // Each recognised code fills one shared variable. Codes 210 to
                                    // 230 fill the ellipseXNormal to ellipseZNormal variables. Any
                                    // value that fails to parse clears isCircle, so the flush
                                    // skips the entity and later lines fall to the general path.
                                    if (string.Compare(previousLine, "10", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out circleX))
                                        {
                                            isCircle = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "20", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out circleY))
                                        {
                                            isCircle = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "30", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out circleZ))
                                        {
                                            isCircle = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "40", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out circleR))
                                        {
                                            isCircle = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "210", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseXNormal))
                                        {
                                            isCircle = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "220", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseYNormal))
                                        {
                                            isCircle = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "230", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseZNormal))
                                        {
                                            isCircle = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "50", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseAngle1))
                                        {
                                            isCircle = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "51", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseAngle2))
                                        {
                                            isCircle = false;

                                        }
                                    }
                                }
                                #endregion
                                #region Read Arc
                                else if (isArc && (lineNumer - lineLengthArc) % 2 == 0)
                                {
                                    // When isCircle is also set, the circle branch above runs
                                    // instead, because it comes first in this chain. It fills the
                                    // same shared variables, so the arc still gets its values.
                                    if (string.Compare(previousLine, "10", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out circleX))
                                        {
                                            isArc = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "20", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out circleY))
                                        {
                                            isArc = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "30", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out circleZ))
                                        {
                                            isArc = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "40", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out circleR))
                                        {
                                            isArc = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "210", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseXNormal))
                                        {
                                            isArc = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "220", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseYNormal))
                                        {
                                            isArc = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "230", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseZNormal))
                                        {
                                            isArc = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "50", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseAngle1))
                                        {
                                            isArc = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "51", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseAngle2))
                                        {
                                            isArc = false;

                                        }
                                    }
                                }
                                #endregion
                                #region Read Ellipse
                                else if (isEllipse && (lineNumer - lineLengthEllipse) % 2 == 0)
                                {
                                    if (string.Compare(previousLine, "10", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out circleX))
                                        {
                                            isEllipse = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "20", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out circleY))
                                        {
                                            isEllipse = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "30", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out circleZ))
                                        {
                                            isEllipse = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "40", true) == 0)
                                    {
                                        // For ellipses, code 40 fills ellipseRatio rather than
                                        // circleR, and codes 41 and 42 give the start and end
                                        // angles. Codes 11, 21 and 31 give the major-axis vector,
                                        // whose length becomes the major radius.
                                        if (!float_TryParse(lineT, out ellipseRatio))
                                        {
                                            isEllipse = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "210", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseXNormal))
                                        {
                                            isEllipse = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "220", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseYNormal))
                                        {
                                            isEllipse = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "230", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseZNormal))
                                        {
                                            isEllipse = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "41", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseAngle1))
                                        {
                                            isEllipse = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "42", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseAngle2))
                                        {
                                            isEllipse = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "11", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseXAxis))
                                        {
                                            isEllipse = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "21", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseYAxis))
                                        {
                                            isEllipse = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "31", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out ellipseZAxis))
                                        {
                                            isEllipse = false;

                                        }
                                    }
                                }
                                #endregion
                                #region Read Line 
                                else if (isLine && (lineNumer - lineLengthLine) % 2 == 0)
                                {
                                    // Codes 10 to 30 fill the first endpoint and codes 11 to 31
                                    // the second. A parse failure clears isLine, and the line is
                                    // not emitted.
                                    if (string.Compare(previousLine, "10", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out lineX1))
                                        {
                                            isLine = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "20", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out lineY1))
                                        {
                                            isLine = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "30", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out lineZ1))
                                        {
                                            isLine = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "11", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out lineX2))
                                        {
                                            isLine = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "21", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out lineY2))
                                        {
                                            isLine = false;

                                        }
                                    }
                                    else if (string.Compare(previousLine, "31", true) == 0)
                                    {
                                        if (!float_TryParse(lineT, out lineZ2))
                                        {
                                            isLine = false;

                                        }
                                    }
                                }
                                #endregion
                                #region Read SPLINE path 
                                else if (isSpline && (lineNumer - lineLengthSpline) % 2 == 0)
                                {
                                    if (string.Compare(previousLine, "10", true) == 0)
                                    {
                                        float controlX;
                                        if (!float_TryParse(lineT, out controlX))
                                        {
                                            isSpline = false;

                                        }
                                        else
                                        {
                                            splineCtrlPts.Add(new Vector3(controlX, 0, 0));
                                        }
                                    }
                                    else if (string.Compare(previousLine, "20", true) == 0)
                                    {
                                        float controlY;
                                        if (!float_TryParse(lineT, out controlY))
                                        {
                                            isSpline = false;

                                        }
                                        else if(splineCtrlPts.Count > 0)
                                        {
                                            // Vector3 is a struct, so the boxed copy is read out,
                                            // changed and written back into its slot. Changing v
                                            // alone would leave the stored point unchanged. The
                                            // same pattern is used for the Z value and for fit
                                            // points.
                                            Vector3 v = (Vector3)(splineCtrlPts[splineCtrlPts.Count - 1]);
                                            v.Y = controlY;
                                            splineCtrlPts[splineCtrlPts.Count - 1] = v;
                                        }
                                    }
                                    else if (string.Compare(previousLine, "30", true) == 0)
                                    {
                                        float controlZ;
                                        if (!float_TryParse(lineT, out controlZ))
                                        {
                                            isSpline = false;
                                        }
                                        else if (splineCtrlPts.Count > 0)
                                        {
                                            Vector3 v = (Vector3)(splineCtrlPts[splineCtrlPts.Count - 1]);
                                            v.Z = controlZ;
                                            splineCtrlPts[splineCtrlPts.Count - 1] = v;
                                        }
                                    }
                                    else if (string.Compare(previousLine, "11", true) == 0)
                                    {
                                        float fitX;
                                        if (!float_TryParse(lineT, out fitX))
                                        {
                                            isSpline = false;

                                        }
                                        else
                                        {
                                            linePts.Add(new Vector3(fitX, 0, 0));
                                        }
                                    }
                                    else if (string.Compare(previousLine, "21", true) == 0)
                                    {
                                        float fitY;
                                        if (!float_TryParse(lineT, out fitY))
                                        {
                                            isSpline = false;

                                        }
                                        else if(linePts.Count > 0)
                                        {
                                            Vector3 v = (Vector3)(linePts[linePts.Count - 1]);
                                            v.Y = fitY;
                                            linePts[linePts.Count - 1] = v;
                                        }                                        
                                    }
                                    else if (string.Compare(previousLine, "31", true) == 0)
                                    {
                                        float fitZ;
                                        if (!float_TryParse(lineT, out fitZ))
                                        {
                                            isSpline = false;
                                        }
                                        else if (linePts.Count > 0)
                                        {
                                            Vector3 v = (Vector3)(linePts[linePts.Count - 1]);
                                            v.Z = fitZ;
                                            linePts[linePts.Count - 1] = v;
                                        }                                        
                                    }
                                    else if (string.Compare(previousLine, "40", true) == 0)//knots list
                                    {
                                        float knotValue;
                                        if (!float_TryParse(lineT, out knotValue))
                                        {
                                            isSpline = false;

                                        }
                                        else
                                        {
                                            knots.Add(knotValue);
                                        }
                                    }
                                    else if (string.Compare(previousLine, "41", true) == 0)//weights list    
                                    {
                                        float weight;
                                        if (!float_TryParse(lineT, out weight))
                                        {
                                            isSpline = false;

                                        }
                                        else
                                        {
                                            weights.Add(weight);
                                        }
                                    }
                                    else if (previousLine == "70")
                                    {
                                        // A code 70 or 71 value that fails to parse keeps the
                                        // earlier flag or degree and does not end the spline,
                                        // unlike the coordinate, knot and weight codes.
                                        int ff;
                                        if (int.TryParse(lineT, out ff))
                                        {
                                            splineFlag = ff;
                                        }
                                    }
                                    else if (previousLine == "71")//"degree"                                     
                                    {
                                        int dToDeg;
                                        if (int.TryParse(lineT, out dToDeg))
                                        {
                                            splineDegree2 = dToDeg;
                                        }                                        
                                    }
                                }
                                #endregion
                                #endregion
                                // This assignment is the last step of each iteration, so the next
                                // line sees the current one as its code.
                                previousLine = lineT;
                            }
                        }
                    }

                    #region Delete Unique DXF Points
                    // Only lists with two or more points extend the bounding box; single points
                    // and empty lists are ignored.
                    foreach (ArrayList ar2 in splineVerts)
                    {
                        if (ar2.Count > 1)
                        {
                            foreach (Vector3 v in ar2)
                            {
                                if (xMin > v.X)
                                {
                                    xMin = v.X;
                                }
                                if (xMax < v.X)
                                {
                                    xMax = v.X;
                                }
                                if (yMin > v.Y)
                                {
                                    yMin = v.Y;
                                }
                                if (yMax < v.Y)
                                {
                                    yMax = v.Y;
                                }
                                if (zMin > v.Z)
                                {
                                    zMin = v.Z;
                                }
                                if (zMax < v.Z)
                                {
                                    zMax = v.Z;
                                }
                            }
                        }
                    }

                    // The tolerance comes from the largest extent of the box. Example: extents of
                    // 100, 40 and 0 give K times 100.
                    duplicatedDistance = Curve.curveSimplifyThreholdK * Math.Max(xMax - xMin, Math.Max(yMax - yMin, zMax - zMin));
                    for (int i = 0; i < splineVerts.Count; i++)
                    {
                        ArrayList newSplineVert = (ArrayList)(splineVerts[i]);
                        int type = (int)splineTypes[i];
                        // Type 0 lists (circles, arcs, ellipses, lines and fallback splines) are
                        // kept exactly as generated; only polylines and sampled splines are
                        // thinned here.
                        if (type == 1)//polyline                            
                        {
                            splineVerts[i] = Curve.RemoveDuplicatedCurvePoints(newSplineVert, (bool)splineClosed[i], true, false, duplicatedDistance);
                        }
                        else if (type == 2)//SPLINE
                        {
                            splineVerts[i] = Curve.SimplifyCurvePoints(newSplineVert, (bool)splineClosed[i], true, duplicatedDistance);
                        }
                    }

                    for (int i = 0; i < splineVerts.Count; i++)
                    {
                        ArrayList newSplineVert = (ArrayList)(splineVerts[i]);
                        // For a closed list of more than three points whose last point overlaps
                        // its first, the last point is removed, because the closed flag already
                        // joins the two.
                        if ((bool)splineClosed[i] && newSplineVert.Count > 3)
                        {
                            Vector3 v1 = (Vector3)newSplineVert[0];
                            Vector3 v2 = (Vector3)newSplineVert[newSplineVert.Count - 1];
                            if (Curve.IsDxfPointOverlap(v1, v2, duplicatedDistance))
                            {
                                newSplineVert.RemoveAt(newSplineVert.Count - 1);
                                splineClosed[i] = true;
                            }
                        }
                    }

                    //Join open lines whose end points overlap, single points go to the vertex list
                    bool[] isFinished = new bool[splineVerts.Count];
                    // Joining repeats in passes until a pass merges nothing. isFinished marks an
                    // open list that found no partner in a pass, and such a list is not examined
                    // again.
                    bool isChanged;
                    do
                    {
                        isChanged = false;
                        for (int i = 0; i < splineVerts.Count; i++)
                        {
                            if (!isFinished[i])
                            {
                                bool isExtended = false;
                                ArrayList newSplineVert = (ArrayList)(splineVerts[i]);
                                bool isClosedI = (bool)(splineClosed[i]);
                                // A single-point list is moved into vertices and emptied, so every
                                // later step ignores it.
                                if (newSplineVert.Count == 1)
                                {
                                    foreach (Vector3 v in newSplineVert)
                                    {
                                        vertices.Add(v);
                                    }
                                    newSplineVert.Clear();
                                }
                                else if (newSplineVert.Count > 1)
                                {
                                    // Closed lists never join. The continue skips setting
                                    // isFinished, so they are revisited on each pass but never
                                    // change.
                                    if (isClosedI)
                                    {
                                        continue;
                                    }
                                    Vector3 startPt = (Vector3)newSplineVert[0];
                                    Vector3 endPt = (Vector3)newSplineVert[newSplineVert.Count - 1];
                                    for (int j = i + 1; j < splineVerts.Count; j++)
                                    {
                                        ArrayList newSplineVert2 = (ArrayList)(splineVerts[j]);
                                        if (!(bool)(splineClosed[j]) && newSplineVert2.Count > 1)
                                        {
                                            Vector3 startPt2 = (Vector3)newSplineVert2[0];
                                            Vector3 endPt2 = (Vector3)newSplineVert2[newSplineVert2.Count - 1];
                                            bool isConnected = false;
                                            // Four end pairings are tried against later open lists
                                            // only. The shared point of list j is always skipped,
                                            // so the joint appears once. Example: i = [A,B] and j
                                            // = [B,C] meet end-to-start, and C is appended to give
                                            // [A,B,C].
                                            if (Curve.IsDxfPointOverlap(startPt, startPt2, duplicatedDistance))
                                            {
                                                isConnected = true;
                                                // For a start-to-start match, j's points after its
                                                // first are pushed onto the front one at a time,
                                                // which reverses them. Example: i = [B,A] and j =
                                                // [B,C,D] give [D,C,B,A].
                                                for (int ii = 1; ii < newSplineVert2.Count; ii++)
                                                {
                                                    newSplineVert.Insert(0, newSplineVert2[ii]);
                                                }
                                            }
                                            else if (Curve.IsDxfPointOverlap(startPt, endPt2, duplicatedDistance))
                                            {
                                                isConnected = true;
                                                // For a start-to-end match, walking j backwards
                                                // while inserting at index 0 keeps j's order.
                                                // Example: i = [B,A] and j = [D,C,B] insert C, then
                                                // D, giving [D,C,B,A].
                                                for (int ii = newSplineVert2.Count - 2; ii > -1; ii--)
                                                {
                                                    newSplineVert.Insert(0, newSplineVert2[ii]);
                                                }
                                            }
                                            else if (Curve.IsDxfPointOverlap(endPt, startPt2, duplicatedDistance))
                                            {
                                                isConnected = true;
                                                for (int ii = 1; ii < newSplineVert2.Count; ii++)
                                                {
                                                    newSplineVert.Add(newSplineVert2[ii]);
                                                }
                                            }
                                            else if (Curve.IsDxfPointOverlap(endPt, endPt2, duplicatedDistance))
                                            {
                                                isConnected = true;
                                                for (int ii = newSplineVert2.Count - 2; ii > -1; ii--)
                                                {
                                                    newSplineVert.Add(newSplineVert2[ii]);
                                                }
                                            }
                                            if (isConnected)
                                            {
                                                isChanged = true;
                                                isExtended = true;
                                                // The absorbed list is emptied, so its count fails
                                                // later tests. The ends of i are refreshed so that
                                                // further lists in the same pass can attach to the
                                                // new ends.
                                                newSplineVert2.Clear();
                                                startPt = (Vector3)newSplineVert[0];
                                                endPt = (Vector3)newSplineVert[newSplineVert.Count - 1];
                                            }
                                        }
                                    }
                                }
                                // A list that merged stays unfinished and is tried again in the
                                // next pass, since its new ends may now meet lists it missed
                                // before.
                                if (!isExtended)
                                {
                                    isFinished[i] = true;
                                }
                            }
                        }
                    } while (isChanged);

                    //Close joined lines whose end points overlap
                    for (int i = 0; i < splineVerts.Count; i++)
                    {
                        // Joined chains of more than three points whose ends overlap become
                        // closed, and the repeated last point is dropped.
                        if (!(bool)(splineClosed[i]))
                        {
                            ArrayList newSplineVert = (ArrayList)(splineVerts[i]);
                            if (newSplineVert.Count > 3)
                            {
                                Vector3 v1 = (Vector3)newSplineVert[0];
                                Vector3 v2 = (Vector3)newSplineVert[newSplineVert.Count - 1];
                                if (Curve.IsDxfPointOverlap(v1, v2, duplicatedDistance))
                                {
                                    newSplineVert.RemoveAt(newSplineVert.Count - 1);
                                    splineClosed[i] = true;
                                }
                            }
                        }
                    }

                    for (int i = 0; i < splineVerts.Count; i++)
                    {
                        ArrayList newSplineVert = (ArrayList)(splineVerts[i]);
                        // A two-point list whose points overlap has no length within tolerance,
                        // and it is replaced by an empty list.
                        if (newSplineVert.Count == 2 && Curve.IsDxfPointOverlap((Vector3)(newSplineVert[0]), (Vector3)(newSplineVert[1]), duplicatedDistance))
                        {
                            splineVerts[i] = new ArrayList();
                        }
                    }
                    for (int i = 0; i < splineVerts.Count; i++)
                    {
                        ArrayList newSplineVert = (ArrayList)(splineVerts[i]);
                        bool isClosedI = (bool)(splineClosed[i]);
                        bool overlapped = false;
                        for (int j = i + 1; j < splineVerts.Count; j++)
                        {
                            ArrayList newSplineVert2 = (ArrayList)(splineVerts[j]);
                            bool IsClosedJ = (bool)(splineClosed[j]);
                            // Each list is compared only with later lists that have the same point
                            // count and the same closed flag. The first test matches points in the
                            // same order.
                            if (newSplineVert.Count == newSplineVert2.Count && isClosedI == IsClosedJ)
                            {
                                overlapped = true;
                                for (int ii = 0; ii < newSplineVert.Count; ii++)
                                {
                                    if (!Curve.IsDxfPointOverlap((Vector3)(newSplineVert[ii]), (Vector3)(newSplineVert2[ii]), duplicatedDistance))
                                    {
                                        overlapped = false;
                                        break;
                                    }
                                }
                                if (!overlapped)
                                {
                                    // A four-point list also counts as a duplicate when each of
                                    // its points overlaps some point of the other list and all
                                    // four indices are used. Rotated orders such as b,c,d,a
                                    // therefore match as well.
                                    if (newSplineVert.Count == 4)//check a,b,c,d and d,c,b,a
                                    {
                                        overlapped = true;
                                        ArrayList index = new ArrayList();
                                        for (int ii = 0; ii < newSplineVert.Count; ii++)
                                        {
                                            Vector3 v1 = (Vector3)(newSplineVert[ii]);
                                            bool iOverlapped = false;

                                            for (int jj = 0; jj < newSplineVert2.Count; jj++)
                                            {
                                                Vector3 v2 = (Vector3)(newSplineVert2[jj]);
                                                if (Curve.IsDxfPointOverlap(v1, v2, duplicatedDistance))
                                                {
                                                    index.Add(jj);
                                                    iOverlapped = true;
                                                    break;
                                                }
                                            }
                                            if (!iOverlapped)
                                            {
                                                overlapped = false;
                                                break;
                                            }
                                        }
                                        if (overlapped)
                                        {
                                            // The index check rejects cases where two points of
                                            // list i matched the same point of list j, for example
                                            // when list j repeats a point.
                                            if (!index.Contains(0) || !index.Contains(1) || !index.Contains(2) || !index.Contains(3))
                                            {
                                                overlapped = false;
                                            }
                                        }
                                    }
                                }
                            }
                            if (overlapped)
                            {
                                break;
                            }
                        }
                        if (overlapped)
                        {
                            // Of two matching curves, the earlier one is emptied and the later one
                            // is kept.
                            splineVerts[i] = new ArrayList();
                        }
                    }

                    ArrayList arrSplineVerts = new ArrayList();
                    ArrayList arrSplineClosed = new ArrayList();
                    for (int i = 0; i < splineVerts.Count; i++)
                    {
                        ArrayList newSplineVert = (ArrayList)(splineVerts[i]);
                        bool nc = (bool)(splineClosed[i]);
                        // Compaction keeps only lists with two or more points. From here on
                        // splineVerts and splineClosed hold only real curves and stay aligned.
                        if (newSplineVert.Count > 1)
                        {
                            arrSplineVerts.Add(newSplineVert);
                            arrSplineClosed.Add(nc);
                        }
                    }
                    splineVerts = arrSplineVerts;
                    splineClosed = arrSplineClosed;

                    ArrayList arrSplineVerts2 = new ArrayList();
                    ArrayList arrSplineClosed2 = new ArrayList();
                    ArrayList breakPtss = new ArrayList();

                    // The merge path needs more than one curve. A single curve takes the else
                    // branch and gets null break points.
                    if (putAllLinesInOneSpline && splineVerts.Count > 1)
                    {
                        ArrayList xyz = new ArrayList();
                        newBreakPts = new ArrayList();
                        newBreakPts.Add(0);
                        for (int i = 0; i < splineVerts.Count; i++)
                        {
                            ArrayList newSplineVert = (ArrayList)(splineVerts[i]);
                            bool nc = (bool)(splineClosed[i]);
                            if (newSplineVert.Count > 1)
                            {
                                foreach (Vector3 v in newSplineVert)
                                {
                                    xyz.Add(v);
                                }
                                // The merged list is marked open, so each closed curve repeats its
                                // first point to close its loop visibly. Example: an open curve of
                                // 3 points followed by a closed curve of 4 gives 3 + 5 = 8 points
                                // and newBreakPts [0, 3, 8].
                                if (nc)
                                {
                                    xyz.Add(newSplineVert[0]);
                                }
                                newBreakPts.Add(xyz.Count);
                            }
                        }
                        // A break list holding only 0 and one end marks a single piece, and it is
                        // replaced by null.
                        if (newBreakPts.Count < 3)
                        {
                            newBreakPts = null;
                        }                        
                        if (xyz.Count > 1)
                        {
                            arrSplineVerts2.Add(xyz);
                            breakPtss.Add(newBreakPts);
                            arrSplineClosed2.Add(false);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < splineVerts.Count; i++)
                        {
                            ArrayList newSplineVert = (ArrayList)(splineVerts[i]);
                            if (newSplineVert.Count > 1)
                            {
                                arrSplineVerts2.Add(newSplineVert);
                                breakPtss.Add(null);
                                arrSplineClosed2.Add(splineClosed[i]);
                            }
                        }
                    }
                    splineVerts = arrSplineVerts2;
                    splineClosed = arrSplineClosed2;
                    ArrayList usedNames = new ArrayList();
                    if (splineVerts.Count > 0)
                    {
                        for (int i = 0; i < splineVerts.Count; i++)
                        {
                            ArrayList splineVert = (ArrayList)(splineVerts[i]);
                            // GetUniqueName receives the names used so far and the base name. Each
                            // chosen name is recorded, so the next node gets a different name.
                            // breakPtss[i] is null except for the merged list.
                            FbxNode node = new FbxNode(My3DUtil.GetUniqueName(usedNames, "DXF_Line"));
                            usedNames.Add(node.GetName());
                            nodes.Add(node);
                            node.splineVerts = splineVert;
                            node.breakPts = (ArrayList)breakPtss[i];
                            node.splineClosed = (bool)(splineClosed[i]);                            
                        }
                    }
                    #endregion
                }
            }
        }
    }
}
