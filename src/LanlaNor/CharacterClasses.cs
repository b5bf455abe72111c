/*
 * Defines small data holders shared by the rest of the program. SurfaceTriangle takes three corner
 * points and derives a unit normal, a centroid and a bounding radius from them, and it marks
 * itself invalid when the corners are degenerate. PhisicalPoint and FullPhisicalPoint carry
 * terrain samples. The Reference classes box value types such as vectors, matrices, numbers,
 * colors and rectangles, so several owners holding the same instance see each other's changes.
 * ReferenceVector3 can also resolve its linked vector from a curve instead of a stored field.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using Matrix = SlimDX.Matrix;
using SlimDX.Direct3D9;

namespace LanlaNor
{
    public class SurfaceTriangle
    {
        public Vector3 vPt0;
        public Vector3 vPt1;
        public Vector3 vPt2;
        public Vector3 vNormal;
        public Vector3 vCenterPt;
        public float radius;
        /// <summary>
        /// Starts true, but the parameterless constructor never calls SetProperties, so the normal,
        /// centroid and radius stay zero until SetProperties is called.
        /// </summary>
        public bool isValid = true;

        public SurfaceTriangle() { }

        public SurfaceTriangle(Vector3 vPt0, Vector3 vPt1, Vector3 vPt2, bool isValid)
        {
            this.vPt0 = vPt0;
            this.vPt1 = vPt1;
            this.vPt2 = vPt2;
            this.isValid = isValid;
            // When false is passed, the derived fields are left at zero and the triangle stays
            // invalid without any check.
            if (this.isValid)
                SetProperties(this);
        }

        /// <summary>
        /// Mutates the triangle in place and stops at the first failing test: repeated corners
        /// first, then collinear edges.
        /// </summary>
        public static void SetProperties(SurfaceTriangle triangle)
        {
            // Polygon should have 3 different points.
            if (triangle.vPt0 == triangle.vPt1 ||
                triangle.vPt0 == triangle.vPt2 ||
                triangle.vPt1 == triangle.vPt2)
            {
                triangle.isValid = false;
                return;
            }

            // Cross product of the two edges leaving vPt0, so its direction follows the winding
            // vPt0, vPt1, vPt2. On the collinear exit just below, this unnormalized value stays in
            // vNormal.
            triangle.vNormal = Vector3.Cross(triangle.vPt1 - triangle.vPt0, triangle.vPt2 - triangle.vPt0);
            if (My3DUtil.TwoVectorsAlligned(triangle.vPt1 - triangle.vPt0, triangle.vPt2 - triangle.vPt0))
            {
                triangle.isValid = false;
                return;
            }
            // Runs only after the alignment check, so a near-zero cross product is never scaled to
            // unit length.
            triangle.vNormal.Normalize();   // important.

            // Centroid. For example, corners (0,0,0), (3,0,0) and (0,3,0) give (1,1,0);
            // 0.33333334f is the float nearest to one third.
            triangle.vCenterPt = (triangle.vPt0 + triangle.vPt1 + triangle.vPt2) * 0.33333334f;
            triangle.radius = My3DUtil.GetObjectRadius(triangle.vCenterPt, new Vector3[] { triangle.vPt0, triangle.vPt1, triangle.vPt2 });
        }

        /// <summary>
        /// Goes through the constructor, so the derived fields are recomputed rather than copied,
        /// and an invalid source yields a clone with zero normal, centroid and radius.
        /// </summary>
        public SurfaceTriangle Clone()
        {
            return new SurfaceTriangle(vPt0, vPt1, vPt2, isValid);
        }
    }

    /// <summary>
    /// Height starts as NaN and normal as zero until the three-argument constructor or a caller
    /// sets them.
    /// </summary>
    public class PhisicalPoint
    {
        public float height = float.NaN;
        public Vector3 normal = Vector3.Zero;
        public TerrainCharacter character;

        public PhisicalPoint() { }
        public PhisicalPoint(float height, Vector3 normal, TerrainCharacter character)
        {
            this.height = height;
            this.normal = normal;
            this.character = character;
        }
    }

    /// <summary>
    /// A struct, so unlike the classes below it is copied on assignment.
    /// </summary>
    public struct FullPhisicalPoint
    {
        public Vector3 position;
        public Vector3 normal;

        public FullPhisicalPoint(Vector3 position, Vector3 normal)
        {
            this.position = position;
            this.normal = normal;
        }
    }

    /// <summary>
    /// Wrapping the value in a class lets it be passed and changed by reference. Only some of these
    /// wrappers are marked Serializable.
    /// </summary>
    [Serializable]
    public class ReferenceMatrix
    {
        public Matrix matrix;

        public ReferenceMatrix(Matrix matrix)
        {
            this.matrix = matrix;
        }
    }

    public class ReferenceVector4
    {
        public Vector4 v;

        public ReferenceVector4(Vector4 v)
        {
            this.v = v;
        }
    }

    [Serializable]
    public class ReferenceVector3
    {
        public Vector3 v;
        /// <summary>
        /// Static, so one value is shared by every instance.
        /// </summary>
        public static float pointRadius;

        public ReferenceVector3 refVInternal = null;
        /// <summary>
        /// When curveCharacter is set, the stored refVInternal is ignored and a normal is computed
        /// from curve 0 on each read. Because matrix infos are created and cleared around every
        /// call, each read rebuilds them.
        /// </summary>
        public ReferenceVector3 refV
        {
            set 
            {
                refVInternal = value;
            }
            get
            {
                if (curveCharacter != null)
                {
                    Curve curve = (Curve)curveCharacter.curves[0];
                    // An in-range cubicPointIndex selects a control point; otherwise curvePos is
                    // passed to GetCurveNormal.
                    if (cubicPointIndex > -1 && cubicPointIndex < curve.points.Count)
                    {
                        curveCharacter.CreateCurvePointMatrixInfos(0);
                        ReferenceVector3 rV = curveCharacter.GetCurveNormal(0, cubicPointIndex);
                        curveCharacter.ClearCurvePointMatrixInfos(0);
                        return rV;
                    }
                    else
                    {
                        curveCharacter.CreateCurvePointMatrixInfos(0);
                        ReferenceVector3 rV = curveCharacter.GetCurveNormal(0, curvePos);
                        curveCharacter.ClearCurvePointMatrixInfos(0);
                        return rV;
                    }
                }
                else
                    return refVInternal;
            }
        }
        /// <summary>
        /// The default of -1 falls outside the index check in refV, so curvePos is used.
        /// </summary>
        public int cubicPointIndex = -1;
        public bool isPlaneSnapPoint;
        public bool isSplineSnapPoint;
        /// <summary>
        /// Not serialized, so after deserialization it is null and refV returns refVInternal.
        /// </summary>
        [NonSerialized]
        public CurveCharacter curveCharacter;
        public float curvePos;
        public bool isGuideLinePoint = false;

        public ReferenceVector3(Vector3 v)
        {
            this.v = v;
        }
    }

    public class ReferenceObjectVector3 : ReferenceVector3
    {
        /// <summary>
        /// Arbitrary payload attached alongside the inherited vector.
        /// </summary>
        public object obj;

        public ReferenceObjectVector3(Vector3 v, object obj) : base(v)
        {
            this.obj = obj;
        }
    }

    public class ReferenceVector2
    {
        public Vector2 v;

        public ReferenceVector2() { }

        public ReferenceVector2(float x, float y)
        {
            v.X = x;
            v.Y = y;
        }

        public ReferenceVector2(Vector2 v)
        {
            this.v = v;
        }
    }

    public class ReferenceFloat
    {
        public float f;
        public bool flag = false;

        public ReferenceFloat(float f)
        {
            this.f = f;
        }

        public ReferenceFloat(float f, bool flag)
        {
            this.f = f;
            this.flag = flag;
        }
    }

    public class ReferenceColor
    {
        public Color color;

        public ReferenceColor(Color color)
        {
            this.color = color;
        }
    }

    [Serializable]
    public class ReferenceInt
    {
        public int i;

        public ReferenceInt(int i)
        {
            this.i = i;
        }
    }

    [Serializable]
    public class ReferenceBoolean
    {
        public bool b;

        public ReferenceBoolean(bool b)
        {
            this.b = b;
        }
    }

    public class ReferenceContextBoolean
    {
        public bool b;

        public ReferenceContextBoolean() { }

        /// <summary>
        /// The getter returns b, and the setter discards its value in this class. Being virtual, it
        /// lets a subclass supply context-dependent behaviour.
        /// </summary>
        public virtual bool value
        {
            get { return b; }
            set { }
        }
    }

    public class ReferenceDecimal
    {
        public decimal d;

        public ReferenceDecimal(decimal d)
        {
            this.d = d;
        }
    }

    public class ReferencePoint
    {
        public int X;
        public int Y;

        public ReferencePoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Copies the coordinates into mutable fields, so later changes do not affect the source
        /// Point.
        /// </summary>
        public ReferencePoint(Point pt)
        {
            X = pt.X;
            Y = pt.Y;
        }
    }

    public class ReferencePointF
    {
        public float X;
        public float Y;

        public ReferencePointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public ReferencePointF(PointF pt)
        {
            X = pt.X;
            Y = pt.Y;
        }
    }

    public class ReferenceRectangle
    {
        public Rectangle rect;

        public ReferenceRectangle(Rectangle rect)
        {
            this.rect = rect;
        }
    }

    public class ReferenceRectangleF
    {
        public RectangleF rect;

        public ReferenceRectangleF(RectangleF rect)
        {
            this.rect = rect;
        }
    }

    public class ReferenceSize
    {
        public int w;
        public int h;

        /// <summary>
        /// Width and height are stored as plain ints with no range check.
        /// </summary>
        public ReferenceSize(int w, int h)
        {
            this.w = w;
            this.h = h;
        }
    }

    public class ReferenceSizeF
    {
        public float w;
        public float h;

        public ReferenceSizeF(float w, float h)
        {
            this.w = w;
            this.h = h;
        }
    }
}
