using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo
        {
            #region helper objects of the tool

            /// <summary>The StreamLine tools the draw-mesh tool brings along, one per basic tool set.</summary>
            public class StreamLineTool_0 : StreamLineTool
            {
                public Strln_DrawRetopo drawRetopo;
                public StreamLineTool_0(Strln_DrawRetopo drawRetopo) : base(drawRetopo.modelDesigner) { this.drawRetopo = drawRetopo; }
            }

            public class StreamLineTool_1 : StreamLineTool
            {
                public Strln_DrawRetopo drawRetopo;
                public StreamLineTool_1(Strln_DrawRetopo drawRetopo) : base(drawRetopo.modelDesigner) { this.drawRetopo = drawRetopo; }
            }

            public class StreamLineTool_2 : StreamLineTool
            {
                public Strln_DrawRetopo drawRetopo;
                public StreamLineTool_2(Strln_DrawRetopo drawRetopo) : base(drawRetopo.modelDesigner) { this.drawRetopo = drawRetopo; }
            }

            public class StreamLineTool_3 : StreamLineTool
            {
                public Strln_DrawRetopo drawRetopo;
                public StreamLineTool_3(Strln_DrawRetopo drawRetopo) : base(drawRetopo.modelDesigner) { this.drawRetopo = drawRetopo; }
            }

            public StreamLineTool_0 streamLineTool_0;
            public StreamLineTool_1 streamLineTool_1;
            public StreamLineTool_2 streamLineTool_2;
            public StreamLineTool_3 streamLineTool_3;

            /// <summary>The dots the tool draws for line points: their size on screen and the pick reach it gives.</summary>
            public class DotSystem
            {
                public Strln_DrawRetopo op;
                /// <summary>Dot size in pixels.</summary>
                public float dotScrSize = 6f;

                public DotSystem(Strln_DrawRetopo op)
                {
                    this.op = op;
                }

                /// <summary>The screen size (pixels, x and y) within which a dot counts as visible near a surface point.</summary>
                public Vector2 vDotObjectVisibleThreshold
                {
                    get { return new Vector2(dotScrSize, dotScrSize); }
                }
            }

            public DotSystem dotSystem;

            /// <summary>The mouse points of the stroke being drawn.</summary>
            public class MousePointRecord
            {
                public Strln_DrawRetopo op;
                public ArrayList points = new ArrayList();

                public MousePointRecord(Strln_DrawRetopo op)
                {
                    this.op = op;
                }
            }

            /// <summary>Stands in for mouse buttons the tool presses on its own (such as a middle button held by a key).</summary>
            public class MBSimulator
            {
                public Strln_DrawRetopo op;

                public MBSimulator(Strln_DrawRetopo op)
                {
                    this.op = op;
                }
            }

            public MBSimulator mbSimulator;

            /// <summary>A target a loop vertex is bridged to: a vertex, or a point on a spline.</summary>
            public class BridgeObject
            {
                public Vertex vertex;
                public ReferenceVector3 refPos;
            }

            #endregion

            #region lines

            /// <summary>The screen data worked out for a line is stale once the line changed; it is dropped and rebuilt.</summary>
            void ClearHelperLines(CharacterHolder chCurve)
            {
                for (int i = scrLines.Count - 1; i >= 0; i--)
                {
                    if (((RetopoLine)scrLines[i]).chCurve == chCurve)
                    {
                        scrLines.RemoveAt(i);
                    }
                }
                highlightedLines.Remove(chCurve);
                updateScrDataRequired = true;
            }

            /// <summary>After a mesh was made from lines, the lines used up are removed and the screen data rebuilt.</summary>
            void ClearAfterMeshAction(ArrayList linesToRemove)
            {
                if (linesToRemove != null)
                {
                    foreach (CharacterHolder ch in linesToRemove)
                    {
                        chCurves.Remove(ch);
                        guideLines.Remove(ch);
                        chCurve_spline_table.Remove(ch);
                        highlightedLines.Remove(ch);
                        DisposeCurveObject(ch);
                    }
                }
                scrLines.Clear();
                scrFinalPts.Clear();
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>Marks each point of the curve snapped to a mesh vertex on the symmetry centre as lying on the centre.</summary>
            public void SetCurveSymmetryFlagBySnapVertex(CharacterHolder ch)
            {
                Curve curve = (Curve)((CurveCharacter)ch.character).curves[0];
                foreach (CubicPoint cp in curve.points)
                {
                    Vertex v = cp.obj as Vertex;
                    cp.snappedToSymmetryCenter = v != null && v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter;
                }
            }

            /// <summary>The mesh and axis symmetry works on: the current object's first mesh when symmetry is on.</summary>
            public void GetSymmetryIndex(out Component singleCharComponent, out int axis)
            {
                singleCharComponent = null;
                axis = -1;
                CharacterHolder ch = modelDesigner.characterCurrent;
                if (modelDesigner.IsSymmetryFlagOn && ch != null && ch.isMeshObject && ch.components.Count > 0)
                {
                    singleCharComponent = (Component)ch.components[0];
                    axis = singleCharComponent.symmetryAxis;
                }
            }


            /// <summary>
            /// For showing the mirrored side: a copy of each final point of the lines mirrored about
            /// the symmetry plane of the mesh symmetry works on; points on the plane are marked as
            /// centre points instead.
            /// </summary>
            ArrayList GetScrSymmetryFinalPoints(ArrayList lines)
            {
                ArrayList result = new ArrayList();
                Component comp;
                int axis;
                GetSymmetryIndex(out comp, out axis);
                if (comp == null || axis < 0)
                {
                    return result;
                }
                Matrix toWorld = comp.frame.CombinedTransformationMatrix;
                Matrix toLocal = Matrix.Invert(toWorld);
                ArrayList done = new ArrayList();
                foreach (RetopoLine line in lines)
                {
                    foreach (FinalPoint fp in line.finalPts)
                    {
                        if (done.Contains(fp))
                        {
                            continue;
                        }
                        done.Add(fp);
                        Vector3 local = Vector3.TransformCoordinate(fp.vPos, toLocal);
                        float c = axis == 0 ? local.X : axis == 1 ? local.Y : local.Z;
                        if (Math.Abs(c) <= My3DUtil.generalSnapRange)
                        {
                            fp.isSymmetryCenter = true;
                            fp.symmetryAxis = axis;
                            continue;
                        }
                        if (axis == 0) local.X = -local.X; else if (axis == 1) local.Y = -local.Y; else local.Z = -local.Z;
                        FinalPoint mirrored = new FinalPoint(new ArrayList(), fp.isValid);
                        mirrored.vPos = Vector3.TransformCoordinate(local, toWorld);
                        mirrored.refVPos = new ReferenceVector3(mirrored.vPos);
                        mirrored.normal = fp.normal;
                        mirrored.symmetryAxis = axis;
                        result.Add(mirrored);
                    }
                }
                return result;
            }

            #endregion

            #region reference surface

            /// <summary>The reference surface point under a world point's screen position; null when off screen or missed.</summary>
            public ReferenceVector3 GetScreenSnapPoint(Vector3 v)
            {
                ReferencePointF p = GetScreenPoint(v);
                if (p == null)
                {
                    return null;
                }
                return GetRetopReferenceSurfacePoint(p.X, p.Y);
            }

            /// <summary>The normal of the reference surface where the view ray through v meets it; null on a miss.</summary>
            public ReferenceVector3 GetReferenceSurfaceNormal(Vector3 v)
            {
                AbstractGraphicWindow.PresentTarget prt = modelDesigner.graphicWindow.selectedPresentTarget;
                Vector3 dir = prt.orthographicView ? prt.vEyeLookAtPt - prt.vEyePt : v - prt.vEyePt;
                dir = My3DUtil.NormalizeVector3(dir);
                Polygon poly;
                Vector3 hit;
                Vector3 start = prt.orthographicView ? v - dir * (prt.vEyePt - prt.vEyeLookAtPt).Length() : prt.vEyePt;
                modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(start, dir, out poly, out hit);
                if (poly == null)
                {
                    return null;
                }
                return new ReferenceVector3(PolygonWorldNormal(poly));
            }

            static Vector3 PolygonWorldNormal(BasePolygon poly)
            {
                BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
                Vector3 n = Vector3.Zero;
                for (int i = 0; i < verts.Length; i++)
                {
                    Vector3 p = BaseVertex.ComputeWorldPosition(verts[i]);
                    Vector3 q = BaseVertex.ComputeWorldPosition(verts[(i + 1) % verts.Length]);
                    n.X += (p.Y - q.Y) * (p.Z + q.Z);
                    n.Y += (p.Z - q.Z) * (p.X + q.X);
                    n.Z += (p.X - q.X) * (p.Y + q.Y);
                }
                return My3DUtil.NormalizeVector3(n);
            }

            #endregion

            #region mesh creation

            private Component CreateMesh(ArrayList polyHolders, ArrayList finalPts, bool isNormalCreation, bool use3DLineIntersectChecking)
            {
                ArrayList resultPolys;
                return CreateMesh(polyHolders, finalPts, isNormalCreation, use3DLineIntersectChecking, false, null, false, false, null, null, null, true, true, false, null, null, out resultPolys);
            }

            /// <summary>
            /// The new polygons were drawn facing the viewer; they are reversed when most of them
            /// face away from the eye.
            /// </summary>
            bool CheckIfPolygonWindingReversed(Component component, ArrayList polys)
            {
                AbstractGraphicWindow.PresentTarget prt = modelDesigner.graphicWindow.selectedPresentTarget;
                int away = 0, toward = 0;
                foreach (Polygon poly in polys)
                {
                    BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
                    Vector3 center = Vector3.Zero;
                    foreach (BaseVertex v in verts)
                    {
                        center += BaseVertex.ComputeWorldPosition(v);
                    }
                    center /= Math.Max(1, verts.Length);
                    Vector3 toEye = prt.orthographicView ? prt.vEyePt - prt.vEyeLookAtPt : prt.vEyePt - center;
                    if (Vector3.Dot(PolygonWorldNormal(poly), toEye) < 0)
                    {
                        away++;
                    }
                    else
                    {
                        toward++;
                    }
                }
                return away > toward;
            }

            /// <summary>
            /// Gives the new polygons a material of a random colour, added to their object; returns
            /// the materials made, for the undo record.
            /// </summary>
            ArrayList AssignMaterials(Component component, ArrayList polys)
            {
                ArrayList created = new ArrayList();
                if (polys == null || polys.Count == 0)
                {
                    return created;
                }
                Random random = new Random();
                CharacterHolder holder = component.characterHolder;
                SkinMaterial sm = new SkinMaterial("Retopo_" + (holder.GetMaterialList().Count + 1));
                sm.material.Diffuse = Color.FromArgb(255, random.Next(64, 256), random.Next(64, 256), random.Next(64, 256));
                sm.material.Ambient = sm.material.Diffuse;
                holder.AddMaterial(sm);
                foreach (Polygon poly in polys)
                {
                    poly.skinMaterial = sm;
                }
                created.Add(sm);
                return created;
            }

            #endregion

            #region patch

            /// <summary>
            /// A four-sided area between two hint lines (A, B) and two target lines (J, K). Each k
            /// value is where a corner sits along a line (0 start, 1 end): kA0 and kA1 on A,
            /// kB0/kB1 on B, kJ0/kJ1 on J and kK0/kK1 on K.
            /// </summary>
            private partial class Patch
            {
                public Strln_DrawRetopo op;
                public RetopoLine lineA, lineB, lineJ, lineK;
                public float kA0, kA1, kB0, kB1, kJ0, kJ1, kK0, kK1;
                /// <summary>The border points of the patch mesh (BorderObject), relaxed after the patch moves.</summary>
                public ArrayList borderObjects = new ArrayList();
                /// <summary>For a quad strip: its first inner point, and all inner points.</summary>
                public BorderObject quadStripInnerPt;
                public ArrayList innerPts;
                /// <summary>The splines across the patch, from J to K.</summary>
                public ArrayList splines = new ArrayList();

                public Patch(Strln_DrawRetopo op)
                {
                    this.op = op;
                }

                /// <summary>
                /// Lays the splines that divide the patch between the hint lines: one for each point
                /// of J lying between J's corners, running straight from that share of J's corner
                /// span to the same share of K's. With replace, the splines made before are disposed
                /// first.
                /// </summary>
                public void CreateSplines(bool replace)
                {
                    if (replace)
                    {
                        foreach (CharacterHolder ch in splines)
                        {
                            op.DisposeCurveObject(ch);
                        }
                        splines.Clear();
                    }
                    CurveCharacter ccJ = (CurveCharacter)lineJ.chCurve.character;
                    CurveCharacter ccK = (CurveCharacter)lineK.chCurve.character;
                    int count = 0;
                    foreach (ConnectPoint cp in lineJ.connectPts)
                    {
                        float k = cp.GetInLinePos();
                        if (k > Math.Min(kJ0, kJ1) && k < Math.Max(kJ0, kJ1))
                        {
                            count++;
                        }
                    }
                    for (int i = 1; i <= count; i++)
                    {
                        float s = (float)i / (count + 1);
                        Vector3 pJ = ccJ.GetPoint(0, kJ0 + s * (kJ1 - kJ0), true);
                        Vector3 pK = ccK.GetPoint(0, kK0 + s * (kK1 - kK0), true);
                        CharacterHolder ch = op.CreateACurveObject(false);
                        CurveCharacter cc = (CurveCharacter)ch.character;
                        Curve curve = (Curve)cc.curves[0];
                        Matrix toLocal = Matrix.Invert(cc.GetCurveHoldingMatrix());
                        ArrayList points = new ArrayList();
                        points.Add(new CubicPoint(Vector3.TransformCoordinate(pJ, toLocal)));
                        points.Add(new CubicPoint(Vector3.TransformCoordinate(pK, toLocal)));
                        curve.points = points;
                        CurveCharacter.SetupCurveSegment(cc, 0);
                        splines.Add(ch);
                    }
                }
            }

            #endregion

            #region screen data of the lines

            public partial class RetopoLine
            {
                /// <summary>The factor the screen widths were scaled by, and the offset the line was built with.</summary>
                public float scrWidthAdjustScale = 1f;
                public float lineOffset;
                /// <summary>The polygon edges between consecutive final points, made by BuildEdges.</summary>
                public ArrayList edges = new ArrayList();

                /// <summary>A line from a drawn curve: its points in world space, one per curve point.</summary>
                public RetopoLine(CharacterHolder chCurve, float scrWidthAdjustScale, float lineOffset)
                {
                    this.chCurve = chCurve;
                    this.scrWidthAdjustScale = scrWidthAdjustScale;
                    this.lineOffset = lineOffset;
                    CurveCharacter cc = (CurveCharacter)chCurve.character;
                    Curve curve = (Curve)cc.curves[0];
                    Matrix m = cc.GetCurveHoldingMatrix();
                    this.isClosed = curve.isEnclosed;
                    this.cpPts = new CubicPoint[curve.points.Count];
                    this.points3D = new Vector3[curve.points.Count];
                    for (int i = 0; i < curve.points.Count; i++)
                    {
                        this.cpPts[i] = (CubicPoint)curve.points[i];
                        this.points3D[i] = Vector3.TransformCoordinate(this.cpPts[i].vPos, m);
                    }
                }

                /// <summary>
                /// Orders the crossings along the line and merges neighbours closer than the
                /// tolerance (on screen, or in 3D by dist3D) into connect points.
                /// </summary>
                public void Sort(float tolerance, float dist3D, bool use3D, bool forMeshGenerating)
                {
                    ArrayList ordered = new ArrayList(intersectPts);
                    ordered.Sort(new IntersectPointComparer());
                    intersectPts = ordered;
                    connectPts = new ArrayList();
                    ConnectPoint current = null;
                    IntersectPoint prev = null;
                    foreach (IntersectPoint ip in intersectPts)
                    {
                        if (forMeshGenerating)
                        {
                            ip.CheckVertexSnap();
                        }
                        if (prev == null || !IsNear(prev, ip, tolerance, dist3D, use3D))
                        {
                            current = new ConnectPoint();
                            current.line = this;
                            connectPts.Add(current);
                        }
                        current.intersectPts.Add(ip);
                        ip.connectPt = current;
                        prev = ip;
                    }
                    // On a closed line the last crossings may wrap round onto the first ones.
                    if (isClosed && connectPts.Count > 1)
                    {
                        ConnectPoint first = (ConnectPoint)connectPts[0];
                        ConnectPoint last = (ConnectPoint)connectPts[connectPts.Count - 1];
                        if (IsNear((IntersectPoint)last.intersectPts[last.intersectPts.Count - 1], (IntersectPoint)first.intersectPts[0], tolerance, dist3D, use3D))
                        {
                            foreach (IntersectPoint ip in last.intersectPts)
                            {
                                first.intersectPts.Add(ip);
                                ip.connectPt = first;
                            }
                            connectPts.Remove(last);
                        }
                    }
                    foreach (ConnectPoint cp in connectPts)
                    {
                        float sum = 0f;
                        foreach (IntersectPoint ip in cp.intersectPts)
                        {
                            sum += ip.PosInCurve;
                        }
                        cp.posInCurve = sum / cp.intersectPts.Count;
                    }
                }

                static bool IsNear(IntersectPoint a, IntersectPoint b, float tolerance, float dist3D, bool use3D)
                {
                    if (use3D)
                    {
                        return (a.pos - b.pos).Length() <= dist3D;
                    }
                    return (a.vPos2D - b.vPos2D).Length() <= tolerance;
                }

                class IntersectPointComparer : IComparer
                {
                    public int Compare(object x, object y)
                    {
                        return ((IntersectPoint)x).PosInCurve.CompareTo(((IntersectPoint)y).PosInCurve);
                    }
                }

                /// <summary>Joins consecutive final points of the line by polygon edges (round to the first on a closed line).</summary>
                public void BuildEdges()
                {
                    edges.Clear();
                    int n = finalPts.Count;
                    int numEdges = isClosed && n > 2 ? n : n - 1;
                    for (int i = 0; i < numEdges; i++)
                    {
                        FinalPoint a = (FinalPoint)finalPts[i];
                        FinalPoint b = (FinalPoint)finalPts[(i + 1) % n];
                        PolyEdge e = (PolyEdge)a.tb_fpAdj_edge[b];
                        if (e == null)
                        {
                            e = new PolyEdge(a, b, null);
                            a.AddEdge(e);
                            b.AddEdge(e);
                        }
                        edges.Add(e);
                    }
                }
            }

            public partial class FinalPoint
            {
                /// <summary>
                /// Places the point at the mean of its crossings (at its snap vertex when it has one)
                /// and takes the direction to the eye as its normal.
                /// </summary>
                public void SetPosition(AbstractGraphicWindow.PresentTarget presentTarget, bool use3D)
                {
                    Vector3 sum = Vector3.Zero;
                    int count = 0;
                    foreach (ConnectPoint cp in connectPts)
                    {
                        foreach (IntersectPoint ip in cp.intersectPts)
                        {
                            sum += ip.pos;
                            count++;
                        }
                    }
                    if (vertexSnap != null)
                    {
                        vPos = BaseVertex.ComputeWorldPosition(vertexSnap);
                    }
                    else if (count > 0)
                    {
                        vPos = sum / count;
                    }
                    refVPos = new ReferenceVector3(vPos);
                    Vector3 toEye = presentTarget.orthographicView || use3D ? presentTarget.vEyePt - presentTarget.vEyeLookAtPt : presentTarget.vEyePt - vPos;
                    normal = My3DUtil.NormalizeVector3(toEye);
                }

                /// <summary>Orders the neighbours by angle round the point (about its normal), each once.</summary>
                public void SortAdjPoints(bool use3D)
                {
                    ArrayList unique = new ArrayList();
                    foreach (FinalPoint fp in adjPts)
                    {
                        if (fp != this && !unique.Contains(fp))
                        {
                            unique.Add(fp);
                        }
                    }
                    if (unique.Count > 1)
                    {
                        Vector3 n = normal;
                        Vector3 d0 = ((FinalPoint)unique[0]).vPos - vPos;
                        Vector3 xAxis = My3DUtil.NormalizeVector3(d0 - Vector3.Dot(d0, n) * n);
                        Vector3 yAxis = Vector3.Cross(n, xAxis);
                        float[] angles = new float[unique.Count];
                        object[] items = unique.ToArray();
                        for (int i = 0; i < items.Length; i++)
                        {
                            Vector3 d = ((FinalPoint)items[i]).vPos - vPos;
                            angles[i] = (float)Math.Atan2(Vector3.Dot(d, yAxis), Vector3.Dot(d, xAxis));
                        }
                        Array.Sort(angles, items);
                        unique = new ArrayList(items);
                    }
                    adjPts = unique;
                }
            }

            public partial class PolyHolder
            {
                /// <summary>A polygon through the loop of final points, with its outline, centre and perimeter on screen.</summary>
                public PolyHolder(ArrayList loop, ModelDesigner modelDesigner, bool use3D)
                {
                    polyPts = loop;
                    AbstractGraphicWindow.PresentTarget prt = modelDesigner.graphicWindow.selectedPresentTarget;
                    PointF[] scr = new PointF[loop.Count];
                    float cx = 0f, cy = 0f;
                    for (int i = 0; i < loop.Count; i++)
                    {
                        Vector2 p = prt.cursorClerk.GetScreenPtFromWorldSpacePt(((FinalPoint)loop[i]).vPos);
                        scr[i] = new PointF(p.X, p.Y);
                        cx += p.X;
                        cy += p.Y;
                    }
                    length2D = 0f;
                    for (int i = 0; i < scr.Length; i++)
                    {
                        PointF a = scr[i], b = scr[(i + 1) % scr.Length];
                        length2D += (float)Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                    }
                    if (loop.Count > 0)
                    {
                        center = new PointF(cx / loop.Count, cy / loop.Count);
                    }
                    if (scr.Length > 2)
                    {
                        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
                        path.AddPolygon(scr);
                        region = new Region(path);
                    }
                }

                /// <summary>The polygon is degenerate: fewer than three corners, or an outline of under 3 pixels a side.</summary>
                public bool ContainsSmallPolys()
                {
                    return polyPts.Count < 3 || length2D < 3f * polyPts.Count;
                }
            }

            #endregion

            #region splines and lines

            /// <summary>The screen position of the point the StreamLine tool snapped to; null when there is none.</summary>
            ReferencePointF GetScreenSnapPoint()
            {
                ReferenceVector3 sp = StreamLineTool.SnappingPoint;
                return sp == null ? null : GetScreenPoint(sp.v);
            }

            /// <summary>World positions of a curve's points and each point's share (0..1) of the curve's length along them.</summary>
            static void GetCurvePointShares(CharacterHolder ch, out Vector3[] world, out float[] shares)
            {
                CurveCharacter cc = (CurveCharacter)ch.character;
                Curve curve = (Curve)cc.curves[0];
                Matrix m = cc.GetCurveHoldingMatrix();
                world = new Vector3[curve.points.Count];
                shares = new float[curve.points.Count];
                float total = 0f;
                for (int i = 0; i < world.Length; i++)
                {
                    world[i] = Vector3.TransformCoordinate(((CubicPoint)curve.points[i]).vPos, m);
                    if (i > 0)
                    {
                        total += (world[i] - world[i - 1]).Length();
                    }
                    shares[i] = total;
                }
                for (int i = 0; i < shares.Length && total > 0f; i++)
                {
                    shares[i] /= total;
                }
            }

            /// <summary>
            /// Where the curve passes through the loop vertex v (one of origVerts): its share along
            /// the curve and its world position; false when no curve point is snapped to v.
            /// </summary>
            public bool GetClosestCurvePoint(Vertex v, ArrayList origVerts, CharacterHolder ch, out float t, out Vector3 pt)
            {
                t = 0f;
                pt = Vector3.Zero;
                if (origVerts != null && !origVerts.Contains(v))
                {
                    return false;
                }
                Curve curve = (Curve)((CurveCharacter)ch.character).curves[0];
                Vector3[] world;
                float[] shares;
                GetCurvePointShares(ch, out world, out shares);
                for (int i = 0; i < curve.points.Count; i++)
                {
                    if (((CubicPoint)curve.points[i]).obj == v)
                    {
                        t = shares[i];
                        pt = world[i];
                        return true;
                    }
                }
                return false;
            }

            /// <summary>The points where the curve crosses the component's symmetry plane, in world space, with their shares along the curve.</summary>
            public void FindSymmetryCutPoints(CharacterHolder ch, Component component, out ArrayList points, out ArrayList shares)
            {
                points = new ArrayList();
                shares = new ArrayList();
                int axis = component.symmetryAxis;
                if (axis < 0)
                {
                    return;
                }
                Vector3[] world;
                float[] s;
                GetCurvePointShares(ch, out world, out s);
                Matrix toLocal = Matrix.Invert(component.frame.CombinedTransformationMatrix);
                int n = world.Length;
                bool closed = ((Curve)((CurveCharacter)ch.character).curves[0]).isEnclosed;
                for (int i = 0; i < (closed ? n : n - 1); i++)
                {
                    int j = (i + 1) % n;
                    Vector3 a = Vector3.TransformCoordinate(world[i], toLocal);
                    Vector3 b = Vector3.TransformCoordinate(world[j], toLocal);
                    float ca = axis == 0 ? a.X : axis == 1 ? a.Y : a.Z;
                    float cb = axis == 0 ? b.X : axis == 1 ? b.Y : b.Z;
                    if ((ca <= 0f && cb > 0f) || (ca >= 0f && cb < 0f))
                    {
                        float f = ca / (ca - cb);
                        points.Add(world[i] + f * (world[j] - world[i]));
                        shares.Add(j == 0 ? s[i] + f * (1f - s[i]) : s[i] + f * (s[j] - s[i]));
                    }
                }
            }

            /// <summary>
            /// Puts a point into the spline of a spline-driven line where the cursor is on the line
            /// (selectedCurveLength); returns the index of the new spline point, or -1.
            /// </summary>
            int InsertLinePoint(CharacterHolder chLine, bool snapToSurface)
            {
                CharacterHolder chSpline = (CharacterHolder)chCurve_spline_table[chLine];
                if (chSpline == null)
                {
                    return -1;
                }
                CurveCharacter lineChar = (CurveCharacter)chLine.character;
                CurveCharacter splineChar = (CurveCharacter)chSpline.character;
                Vector3 w = lineChar.GetPoint(0, selectedCurveLength, true);
                float t;
                Vector3 onSpline;
                CurveCharacter.GetClosestPointOnCurve(splineChar, w, 0f, out t, out onSpline);
                int newIndex;
                if (!CurveCharacter.InsertPoint(splineChar, 0, t, out newIndex) || newIndex < 0)
                {
                    return -1;
                }
                if (snapToSurface)
                {
                    ReferenceVector3 s = GetScreenSnapPoint(onSpline);
                    if (s != null)
                    {
                        CubicPoint cp = (CubicPoint)((Curve)splineChar.curves[0]).points[newIndex];
                        cp.vPos = Vector3.TransformCoordinate(s.v, Matrix.Invert(splineChar.GetCurveHoldingMatrix()));
                    }
                }
                CurveCharacter.SetupCurveSegment(splineChar, 0);
                return newIndex;
            }

            /// <summary>
            /// A line made from a spline: a new curve through points sampled along the spline, 8 per
            /// spline segment; with keepEnclosed it is closed like the spline.
            /// </summary>
            CharacterHolder ConvertFromSpline(CharacterHolder chSpline, bool lineList, bool keepEnclosed)
            {
                CurveCharacter splineChar = (CurveCharacter)chSpline.character;
                Curve spline = (Curve)splineChar.curves[0];
                CharacterHolder ch = CreateACurveObject(lineList);
                CurveCharacter cc = (CurveCharacter)ch.character;
                Curve curve = (Curve)cc.curves[0];
                Matrix toLocal = Matrix.Invert(cc.GetCurveHoldingMatrix());
                bool enclosed = keepEnclosed && spline.isEnclosed;
                int segments = Math.Max(1, enclosed ? spline.points.Count : spline.points.Count - 1);
                int samples = segments * 8;
                ArrayList points = new ArrayList();
                for (int i = 0; i <= samples; i++)
                {
                    if (enclosed && i == samples)
                    {
                        break;
                    }
                    Vector3 w = splineChar.GetPoint(0, (float)i / samples, true);
                    points.Add(new CubicPoint(Vector3.TransformCoordinate(w, toLocal)));
                }
                curve.points = points;
                curve.isEnclosed = enclosed;
                CurveCharacter.SetupCurveSegment(cc, 0);
                return ch;
            }

            /// <summary>Lays the line back onto the reference surface after its spline changed, and keeps it tied to the spline.</summary>
            void ProjectSpline(CharacterHolder chLine, CharacterHolder chSpline)
            {
                if (modelDesigner_sceneExplorerControl_RetopoModeEnabled)
                {
                    CurveCharacter cc = (CurveCharacter)chLine.character;
                    Matrix m = cc.GetCurveHoldingMatrix();
                    Matrix toLocal = Matrix.Invert(m);
                    foreach (CubicPoint cp in ((Curve)cc.curves[0]).points)
                    {
                        ReferenceVector3 s = GetScreenSnapPoint(Vector3.TransformCoordinate(cp.vPos, m));
                        if (s != null)
                        {
                            cp.vPos = Vector3.TransformCoordinate(s.v, toLocal);
                        }
                    }
                    CurveCharacter.SetupCurveSegment(cc, 0);
                }
                chCurve_spline_table[chLine] = chSpline;
            }

            #endregion

            private partial class EdgeDragUnit
            {
                /// <summary>Where the drag started, and the point that stands in for the mouse when set.</summary>
                System.Drawing.Point startPt;
                ReferencePoint segRefPt;

                /// <summary>The point the StreamLine tool snapped to, if any.</summary>
                ReferenceVector3 SnappingPoint
                {
                    get { return StreamLineTool.SnappingPoint; }
                }

                /// <summary>An empty retopo curve, open or closed.</summary>
                CharacterHolder CreateACurveObject(bool lineList, bool enclosed)
                {
                    CharacterHolder ch = op.CreateACurveObject(lineList);
                    ((Curve)((CurveCharacter)ch.character).curves[0]).isEnclosed = enclosed;
                    return ch;
                }

                void DisposeCurveObject(CharacterHolder ch)
                {
                    op.DisposeCurveObject(ch);
                }

                /// <summary>
                /// Per point of the transform spline, its mirror partner about the mesh's symmetry
                /// plane: 0 for none (held on the plane), +(k+1) or -(k+1) for partner k on the
                /// positive or negative side. Partners come from the vertices the points stand for,
                /// else from the mirrored positions.
                /// </summary>
                void BuildTransformSplineSymmetryInfo()
                {
                    transformSplinePtSymmetryInfo = null;
                    if (chTransformSpline == null || transformSplineVerts == null || transformSplineVerts.Count == 0)
                    {
                        return;
                    }
                    Component compo = ((Vertex)transformSplineVerts[0]).component;
                    int axis = compo.symmetryAxis;
                    Curve curve = (Curve)((CurveCharacter)chTransformSpline.character).curves[0];
                    int n = curve.points.Count;
                    transformSplinePtSymmetryInfo = new int[n];
                    if (axis < 0)
                    {
                        return;
                    }
                    for (int i = 0; i < n; i++)
                    {
                        Vector3 p = ((CubicPoint)curve.points[i]).vPos;
                        float c = axis == 0 ? p.X : axis == 1 ? p.Y : p.Z;
                        int partner = -1;
                        if (n == transformSplineVerts.Count)
                        {
                            BaseVertex sym = BaseVertex.GetSymmetricalVertex((Vertex)transformSplineVerts[i]);
                            partner = sym == null ? -1 : transformSplineVerts.IndexOf(sym);
                        }
                        else
                        {
                            Vector3 mirror = p;
                            if (axis == 0) mirror.X = -mirror.X; else if (axis == 1) mirror.Y = -mirror.Y; else mirror.Z = -mirror.Z;
                            for (int j = 0; j < n && partner < 0; j++)
                            {
                                if (j != i && (((CubicPoint)curve.points[j]).vPos - mirror).Length() <= My3DUtil.generalSnapRange)
                                {
                                    partner = j;
                                }
                            }
                        }
                        if (partner >= 0 && partner != i)
                        {
                            transformSplinePtSymmetryInfo[i] = c >= 0f ? partner + 1 : -(partner + 1);
                        }
                    }
                }

                /// <summary>Lays the points of the loop's splines onto the reference surface under them.</summary>
                void SnapToRetopoSurface()
                {
                    if (vertexHolders == null)
                    {
                        return;
                    }
                    foreach (VertexHolder vH in vertexHolders)
                    {
                        if (vH.chCurve == null)
                        {
                            continue;
                        }
                        CurveCharacter cc = (CurveCharacter)vH.chCurve.character;
                        Matrix m = cc.GetCurveHoldingMatrix();
                        Matrix toLocal = Matrix.Invert(m);
                        foreach (CubicPoint cp in ((Curve)cc.curves[0]).points)
                        {
                            ReferenceVector3 s = op.GetScreenSnapPoint(Vector3.TransformCoordinate(cp.vPos, m));
                            if (s != null)
                            {
                                cp.vPos = Vector3.TransformCoordinate(s.v, toLocal);
                            }
                        }
                        CurveCharacter.SetupCurveSegment(cc, 0);
                    }
                }

                /// <summary>
                /// The cross splines of the dragged loop: for each inner point index of the vertex
                /// splines, a spline through that point of every vertex spline, in loop order.
                /// </summary>
                void CreateVSplines()
                {
                    if (splinesV != null)
                    {
                        foreach (CharacterHolder ch in splinesV)
                        {
                            op.DisposeCurveObject(ch);
                        }
                        splinesV = null;
                    }
                    if (vertexHolders == null || vertexHolders.Count < 2)
                    {
                        return;
                    }
                    int numPts = int.MaxValue;
                    foreach (VertexHolder vH in vertexHolders)
                    {
                        numPts = vH.chCurve == null ? 0 : Math.Min(numPts, ((Curve)((CurveCharacter)vH.chCurve.character).curves[0]).points.Count);
                    }
                    if (numPts < 2)
                    {
                        return;
                    }
                    splinesV = new CharacterHolder[numPts - 1];
                    for (int k = 1; k < numPts; k++)
                    {
                        CharacterHolder ch = CreateACurveObject(false, refLoopNormal != null);
                        CurveCharacter cc = (CurveCharacter)ch.character;
                        Matrix toLocal = Matrix.Invert(cc.GetCurveHoldingMatrix());
                        ArrayList points = new ArrayList();
                        foreach (VertexHolder vH in vertexHolders)
                        {
                            CurveCharacter vc = (CurveCharacter)vH.chCurve.character;
                            Vector3 w = Vector3.TransformCoordinate(((CubicPoint)((Curve)vc.curves[0]).points[k]).vPos, vc.GetCurveHoldingMatrix());
                            points.Add(new CubicPoint(Vector3.TransformCoordinate(w, toLocal)));
                        }
                        ((Curve)cc.curves[0]).points = points;
                        CurveCharacter.SetupCurveSegment(cc, 0);
                        splinesV[k - 1] = ch;
                    }
                }

                /// <summary>
                /// Worker-thread trace of where the plane (planePt_Thread, planeNormal_Thread) cuts the
                /// reference meshes: arPts_Thread gets each cut line as world points, and
                /// arCloseFlags_Thread whether it closes on itself.
                /// </summary>
                void GetCutLine()
                {
                    ArrayList segments = new ArrayList();
                    foreach (CharacterHolder ch in op.modelDesigner.sceneExplorerControl.retopoReferenceObjects)
                    {
                        foreach (Component c in ch.components)
                        {
                            foreach (BasePolygon poly in c.ar_Polys)
                            {
                                if (poly == null)
                                {
                                    continue;
                                }
                                BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
                                ArrayList hits = new ArrayList();
                                for (int i = 0; i < verts.Length; i++)
                                {
                                    Vector3 a = BaseVertex.ComputeWorldPosition(verts[i]);
                                    Vector3 b = BaseVertex.ComputeWorldPosition(verts[(i + 1) % verts.Length]);
                                    float da = Vector3.Dot(a - planePt_Thread, planeNormal_Thread);
                                    float db = Vector3.Dot(b - planePt_Thread, planeNormal_Thread);
                                    if ((da < 0f && db >= 0f) || (da >= 0f && db < 0f))
                                    {
                                        hits.Add(a + (da / (da - db)) * (b - a));
                                    }
                                }
                                if (hits.Count == 2)
                                {
                                    segments.Add(new Vector3[] { (Vector3)hits[0], (Vector3)hits[1] });
                                }
                            }
                        }
                    }
                    ArrayList lines = new ArrayList();
                    ArrayList closed = new ArrayList();
                    float tol = My3DUtil.generalSnapRange;
                    while (segments.Count > 0)
                    {
                        Vector3[] first = (Vector3[])segments[0];
                        segments.RemoveAt(0);
                        ArrayList pts = new ArrayList() { first[0], first[1] };
                        bool grown = true;
                        while (grown)
                        {
                            grown = false;
                            Vector3 end = (Vector3)pts[pts.Count - 1];
                            for (int i = 0; i < segments.Count; i++)
                            {
                                Vector3[] seg = (Vector3[])segments[i];
                                if ((seg[0] - end).Length() <= tol || (seg[1] - end).Length() <= tol)
                                {
                                    pts.Add((seg[0] - end).Length() <= tol ? seg[1] : seg[0]);
                                    segments.RemoveAt(i);
                                    grown = true;
                                    break;
                                }
                            }
                        }
                        bool isClosed = pts.Count > 3 && ((Vector3)pts[0] - (Vector3)pts[pts.Count - 1]).Length() <= tol;
                        if (isClosed)
                        {
                            pts.RemoveAt(pts.Count - 1);
                        }
                        lines.Add(pts);
                        closed.Add(isClosed);
                    }
                    this.arPts_Thread = lines;
                    this.arCloseFlags_Thread = closed;
                }
            }
        }
    }
}
