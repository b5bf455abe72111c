using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            #region 3DS

            /// <summary>
            /// The head of one 3DS chunk: its id, the stream position where it starts and its
            /// length in bytes, head included.
            /// </summary>
            public class ChunkInfo_3ds
            {
                public short id;
                public long offset;
                public long size;
            }

            /// <summary>
            /// The chunk ids of the 3DS format that the reader and writer handle.
            /// </summary>
            public enum ChunkType : short
            {
                MAIN3DS = 0x4D4D,
                EDIT3DS = 0x3D3D,
                EDIT_MATERIAL = unchecked((short)0xAFFF),
                MATNAME = unchecked((short)0xA000),
                AMBIENTCOLOR = unchecked((short)0xA010),
                DIFFUSECOLOR = unchecked((short)0xA020),
                SPECULARCOLOR = unchecked((short)0xA030),
                REFLECTION_SHINYNESS = unchecked((short)0xA040),
                REFLECTION_PERECENTAGE = unchecked((short)0xA041),
                TRANSPARENCY = unchecked((short)0xA050),
                TEXTURE = unchecked((short)0xA200),
                MAPPINGFILENAME = unchecked((short)0xA300),
                MAPPINGPARAM = unchecked((short)0xA351),
                MAPPINGSCALE = unchecked((short)0xA354),
                MAPPINGOFFSET = unchecked((short)0xA358),
                EDIT_OBJECT = 0x4000,
                EDIT_TRIMESH = 0x4100,
                POINT_ARRAY = 0x4110,
                FACE_ARRAY = 0x4120,
                FACE_MATERIAL = 0x4130,
                CHUNK3DS_TEXTUREVERTICES = 0x4140,
                FACE_SMOOTH = 0x4150,
                POINT_MATRIX = 0x4160,
                KEYFRAMER = unchecked((short)0xB000),
                FRAMES = unchecked((short)0xB002),
                KEYFRAMES_START_AND_END = unchecked((short)0xB008),
                CURRENT_FRAME = unchecked((short)0xB009),
                FRAMEINFO = unchecked((short)0xB010),
                PIVOT = unchecked((short)0xB013),
                POS_TRACK_TAG = unchecked((short)0xB020),
                ROT_TRACK_TAG = unchecked((short)0xB021),
                SCL_TRACK_TAG = unchecked((short)0xB022),
                TARGET_TRACK_TAG = unchecked((short)0xB029),
                HIERARCHY_POS = unchecked((short)0xB030),
            }

            /// <summary>
            /// A whole 3DS file as read: its meshes, materials, keyframer nodes and the frame
            /// hierarchy built from them.
            /// </summary>
            public class Object_3ds
            {
                public string filename;
                public ArrayList meshes = new ArrayList();
                public ArrayList skinMaterials = new ArrayList();
                public ArrayList frames = new ArrayList();
                public FrameDerived rootFrame;

                /// <summary>
                /// 3DS stores mesh points in world space. This moves every mesh's points into the
                /// local space of its own matrix, the space its frame is built in.
                /// </summary>
                public void TransformVerticesToLocal()
                {
                    foreach (Mesh_3ds mesh in this.meshes)
                    {
                        if (mesh.points == null)
                        {
                            continue;
                        }
                        Matrix toLocal = Matrix.Invert(mesh.matrix);
                        for (int i = 0; i < mesh.points.Length; i++)
                        {
                            mesh.points[i] = Vector3.TransformCoordinate(mesh.points[i], toLocal);
                        }
                    }
                }
            }

            /// <summary>
            /// One triangle mesh of a 3DS file. faceIndices holds three point indices per face.
            /// </summary>
            public class Mesh_3ds
            {
                public string name;
                public Vector3[] points;
                public float[] mappingUs;
                public float[] mappingVs;
                public int[] faceIndices;
                public int[] faceSmooths;
                public ArrayList materialFaceBundles = new ArrayList();
                public Matrix matrix = Matrix.Identity;
                public Frame_3ds frame_3ds;
            }

            /// <summary>
            /// The faces of one mesh that use the named material.
            /// </summary>
            public class MaterialFaceBundle_3ds
            {
                public string materialName;
                public ushort[] faceIndcies;
            }

            /// <summary>
            /// One keyframer node of a 3DS file with its position, rotation and scale tracks. The
            /// key arrays hold the frame number of each key, parallel to the value arrays.
            /// </summary>
            public class Frame_3ds
            {
                public FrameDerived frame;
                public Vector3 originalPos;
                public Matrix originalRotationMatrix = Matrix.Identity;
                public Vector3 originalScale = new Vector3(1, 1, 1);
                public int[] positionKeysPositions;
                public Vector3[] vPositions;
                public int[] rotationKeysPositions;
                public Matrix[] rotationMatrices;
                public int[] scaleKeysPositions;
                public Vector3[] vScales;

                /// <summary>
                /// Sets the frame's transform from a position, a rotation and a scale, applied
                /// as scale, then rotation, then translation.
                /// </summary>
                public void SetMatrix(Vector3 position, Matrix rotation, Vector3 scale)
                {
                    if (this.frame == null)
                    {
                        return;
                    }
                    Matrix rotationOnly = rotation;
                    rotationOnly.M41 = 0; rotationOnly.M42 = 0; rotationOnly.M43 = 0;
                    this.frame.transformPrev = ((Frame)this.frame).TransformationMatrix
                        = Matrix.Scaling(scale) * rotationOnly * Matrix.Translation(position);
                }

                /// <summary>
                /// Sets the frame's transform to the tracks' values at the given frame number,
                /// interpolating between the keys around it; a missing track keeps the node's
                /// original value.
                /// </summary>
                public void SetMatrix(float reading)
                {
                    Vector3 position = this.originalPos;
                    if (this.vPositions != null && this.vPositions.Length > 0)
                    {
                        int a, b; float t;
                        FindKeys(this.positionKeysPositions, this.vPositions.Length, reading, out a, out b, out t);
                        position = Vector3.Lerp(this.vPositions[a], this.vPositions[b], t);
                    }
                    Matrix rotation = this.originalRotationMatrix;
                    if (this.rotationMatrices != null && this.rotationMatrices.Length > 0)
                    {
                        int a, b; float t;
                        FindKeys(this.rotationKeysPositions, this.rotationMatrices.Length, reading, out a, out b, out t);
                        rotation = Matrix.RotationQuaternion(Slerp(Quaternion.RotationMatrix(this.rotationMatrices[a]),
                            Quaternion.RotationMatrix(this.rotationMatrices[b]), t));
                    }
                    Vector3 scale = this.originalScale;
                    if (this.vScales != null && this.vScales.Length > 0)
                    {
                        int a, b; float t;
                        FindKeys(this.scaleKeysPositions, this.vScales.Length, reading, out a, out b, out t);
                        scale = Vector3.Lerp(this.vScales[a], this.vScales[b], t);
                    }
                    SetMatrix(position, rotation, scale);
                }

                /// <summary>
                /// Puts the node's own (non-animated) transform back on the frame.
                /// </summary>
                public void RetrieveOriginalData()
                {
                    SetMatrix(this.originalPos, this.originalRotationMatrix, this.originalScale);
                }

                /// <summary>
                /// Finds the keys a and b around the frame number and the blend t between them.
                /// Without key numbers the keys are taken as frames 0, 1, 2, ...
                /// </summary>
                private static void FindKeys(int[] keys, int count, float reading, out int a, out int b, out float t)
                {
                    a = 0; b = 0; t = 0;
                    int n = (keys != null) ? Math.Min(keys.Length, count) : count;
                    if (n <= 1)
                    {
                        return;
                    }
                    Func<int, float> key = i => (keys != null) ? keys[i] : i;
                    if (reading <= key(0))
                    {
                        return;
                    }
                    if (reading >= key(n - 1))
                    {
                        a = b = n - 1;
                        return;
                    }
                    for (int i = 0; i < n - 1; i++)
                    {
                        if (reading >= key(i) && reading <= key(i + 1))
                        {
                            a = i;
                            b = i + 1;
                            float span = key(i + 1) - key(i);
                            t = span > 0 ? (reading - key(i)) / span : 0;
                            return;
                        }
                    }
                }

                private static Quaternion Slerp(Quaternion q0, Quaternion q1, float t)
                {
                    float dot = q0.X * q1.X + q0.Y * q1.Y + q0.Z * q1.Z + q0.W * q1.W;
                    if (dot < 0)
                    {
                        dot = -dot;
                        q1 = new Quaternion(-q1.X, -q1.Y, -q1.Z, -q1.W);
                    }
                    float w0 = 1 - t, w1 = t;
                    if (dot < 0.9995f)
                    {
                        float angle = (float)Math.Acos(dot);
                        float sin = (float)Math.Sin(angle);
                        w0 = (float)Math.Sin((1 - t) * angle) / sin;
                        w1 = (float)Math.Sin(t * angle) / sin;
                    }
                    Quaternion q = new Quaternion(w0 * q0.X + w1 * q1.X, w0 * q0.Y + w1 * q1.Y, w0 * q0.Z + w1 * q1.Z, w0 * q0.W + w1 * q1.W);
                    float length = (float)Math.Sqrt(q.X * q.X + q.Y * q.Y + q.Z * q.Z + q.W * q.W);
                    return length > 0 ? new Quaternion(q.X / length, q.Y / length, q.Z / length, q.W / length) : q1;
                }
            }

            #endregion 3DS

            #region OBJ

            /// <summary>
            /// An OBJ file as read: the point, texture and normal lists, and per object its
            /// faces, face materials, smoothing groups and polygon groups.
            /// </summary>
            public class Object_OBJ
            {
                public string objectName;
                public ArrayList objectNames = new ArrayList();
                public int faceFormat;
                public Vector3[] vPoints;
                public Vector3[] vTexturePoints;
                public Vector3[] vNormals;
                public ArrayList ar_vPoints = new ArrayList();
                public ArrayList ar_vPoints_Color = new ArrayList();
                public ArrayList ar_vTexturePoints = new ArrayList();
                public ArrayList ar_vNormals = new ArrayList();
                public ArrayList arFaceIndices;
                public ArrayList arFaceUVWs;
                public ArrayList arFaceNormals;
                public ArrayList arPolyGroups;
                public ArrayList faceMaterials;
                public ArrayList faceSmoothGroups;
                public ArrayList ar_arFaceIndices = new ArrayList();
                public ArrayList ar_arFaceUVWs = new ArrayList();
                public ArrayList ar_arFaceNormals = new ArrayList();
                public ArrayList ar_arPolyGroups = new ArrayList();
                public ArrayList ar_faceMaterials = new ArrayList();
                public ArrayList ar_faceSmoothGroups = new ArrayList();
                public ArrayList ar_existingPolyGroups = new ArrayList();
                public ArrayList skinMaterials = new ArrayList();
                public ArrayList skinMaterialsInPending = new ArrayList();
            }

            /// <summary>
            /// A vertex written to an OBJ file ("v" line) with its normals and texture points.
            /// index is its place in the file's point list, counted from 0.
            /// </summary>
            public class Point_OBJ
            {
                public BaseVertex vertx;
                public int index;
                public Point_OBJ_VSG[] vsgPoints;
                public Point_OBJ_VAG[] vagPoints;

                public Point_OBJ(BaseVertex vertex)
                {
                    this.vertx = vertex;
                }
            }

            /// <summary>
            /// A texture point ("vt" line) of one attaching group of a vertex.
            /// </summary>
            public class Point_OBJ_VAG
            {
                public int vag;
                public float u;
                public float v;
                public int index;

                public Point_OBJ_VAG(int vag, float u, float v)
                {
                    this.vag = vag;
                    this.u = u;
                    this.v = v;
                }
            }

            /// <summary>
            /// A normal ("vn" line) of one smoothing group of a vertex.
            /// </summary>
            public class Point_OBJ_VSG
            {
                public int vsg;
                public Vector3 normal;
                public int index;

                public Point_OBJ_VSG(int vsg, Vector3 normal)
                {
                    this.vsg = vsg;
                    this.normal = normal;
                }
            }

            /// <summary>
            /// The point indices of one face: the first four in point0..point3, any further ones
            /// in points; numCount is the total.
            /// </summary>
            public struct FaceInts
            {
                public int numCount;
                public int point0;
                public int point1;
                public int point2;
                public int point3;
                public ArrayList points;

                public static void AddPoint(ref FaceInts face, int point)
                {
                    switch (face.numCount)
                    {
                        case 0: face.point0 = point; break;
                        case 1: face.point1 = point; break;
                        case 2: face.point2 = point; break;
                        case 3: face.point3 = point; break;
                        default:
                            if (face.points == null)
                            {
                                face.points = new ArrayList();
                            }
                            face.points.Add(point);
                            break;
                    }
                    face.numCount++;
                }

                public static int[] GetPoints(ref FaceInts face)
                {
                    int[] result = new int[face.numCount];
                    for (int i = 0; i < face.numCount; i++)
                    {
                        switch (i)
                        {
                            case 0: result[i] = face.point0; break;
                            case 1: result[i] = face.point1; break;
                            case 2: result[i] = face.point2; break;
                            case 3: result[i] = face.point3; break;
                            default: result[i] = (int)face.points[i - 4]; break;
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// A FaceInts kept in a list; it holds its own copy of the overflow points.
            /// </summary>
            public class FaceInts_class
            {
                private FaceInts value;

                public FaceInts_class(ref FaceInts value)
                {
                    this.value = value;
                    if (value.points != null)
                    {
                        this.value.points = (ArrayList)value.points.Clone();
                    }
                }

                public void SetValue(ref FaceInts target)
                {
                    target = this.value;
                }
            }

            /// <summary>
            /// The polygons of an exported object that use one material.
            /// </summary>
            public class MaterialPolygon
            {
                public SkinMaterial skinMaterial;
                public ArrayList polygons;

                public MaterialPolygon(SkinMaterial skinMaterial, ArrayList polygons)
                {
                    this.skinMaterial = skinMaterial;
                    this.polygons = polygons;
                }
            }

            #endregion OBJ

            #region MD5

            /// <summary>
            /// One joint written to an MD5 file, with its printed name, parent id and pose.
            /// </summary>
            public class Frame_md5
            {
                public FrameDerived frame;
                public string name;
                public string printName;
                public int ID;
                public int parentID = -1;
                public string strParentID;
                public string strMatrix;
                public Frame_md5 parentFrame;
            }

            /// <summary>
            /// A joint pose as MD5 stores it: a position and a unit quaternion whose w is not
            /// stored and is taken as the non-positive root.
            /// </summary>
            public class MD5_FramePose
            {
                public float x, y, z;
                public float qx, qy, qz;

                public MD5_FramePose(Matrix matrix)
                {
                    this.x = matrix.M41;
                    this.y = matrix.M42;
                    this.z = matrix.M43;
                    // The scale is taken out of the rows before the rotation is read.
                    Vector3 r1 = new Vector3(matrix.M11, matrix.M12, matrix.M13);
                    Vector3 r2 = new Vector3(matrix.M21, matrix.M22, matrix.M23);
                    Vector3 r3 = new Vector3(matrix.M31, matrix.M32, matrix.M33);
                    float s1 = r1.Length(), s2 = r2.Length(), s3 = r3.Length();
                    Matrix rotation = Matrix.Identity;
                    if (s1 > 0) { rotation.M11 = r1.X / s1; rotation.M12 = r1.Y / s1; rotation.M13 = r1.Z / s1; }
                    if (s2 > 0) { rotation.M21 = r2.X / s2; rotation.M22 = r2.Y / s2; rotation.M23 = r2.Z / s2; }
                    if (s3 > 0) { rotation.M31 = r3.X / s3; rotation.M32 = r3.Y / s3; rotation.M33 = r3.Z / s3; }
                    Quaternion q = Quaternion.RotationMatrix(rotation);
                    float length = (float)Math.Sqrt(q.X * q.X + q.Y * q.Y + q.Z * q.Z + q.W * q.W);
                    if (length > 0)
                    {
                        q = new Quaternion(q.X / length, q.Y / length, q.Z / length, q.W / length);
                    }
                    if (q.W > 0)
                    {
                        q = new Quaternion(-q.X, -q.Y, -q.Z, -q.W);
                    }
                    this.qx = q.X;
                    this.qy = q.Y;
                    this.qz = q.Z;
                }

                public Matrix ToMatrix()
                {
                    float t = 1.0f - qx * qx - qy * qy - qz * qz;
                    float qw = t > 0 ? -(float)Math.Sqrt(t) : 0;
                    return Matrix.RotationQuaternion(new Quaternion(qx, qy, qz, qw)) * Matrix.Translation(x, y, z);
                }
            }

            private partial class Object_md5
            {
                /// <summary>
                /// Reads the numbers of an MD5 line after its keyword, ignoring the brackets.
                /// </summary>
                private static float[] ReadNumbers(string[] items)
                {
                    List<float> numbers = new List<float>();
                    for (int i = 1; i < items.Length; i++)
                    {
                        string item = items[i].Trim('(', ')', ' ');
                        float value;
                        if (item.Length > 0 && float.TryParse(item, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        {
                            numbers.Add(value);
                        }
                    }
                    return numbers.ToArray();
                }

                /// <summary>
                /// A mesh vertex: read from a "vert index ( u v ) startWeight countWeight" line,
                /// or, when exporting, the bone-space positions and weights it is bound with.
                /// </summary>
                private class Vert
                {
                    public int index;
                    public float u;
                    public float v;
                    public int startWeight;
                    public int countWeight;
                    public Vector3 vPos;
                    public Vector3[] vPositions;
                    public float[] weights;
                    public FrameDerived[] frames;

                    public Vert()
                    {
                    }

                    public Vert(string[] items)
                    {
                        float[] n = ReadNumbers(items);
                        if (n.Length < 5)
                        {
                            throw new FormatException("Invalid MD5 vert line.");
                        }
                        this.index = (int)n[0];
                        this.u = n[1];
                        this.v = n[2];
                        this.startWeight = (int)n[3];
                        this.countWeight = (int)n[4];
                    }
                }

                /// <summary>
                /// A triangle from a "tri index v0 v1 v2" line.
                /// </summary>
                private class Face
                {
                    public int index;
                    public int[] vertexIndices;

                    public Face(string[] items)
                    {
                        float[] n = ReadNumbers(items);
                        if (n.Length < 4)
                        {
                            throw new FormatException("Invalid MD5 tri line.");
                        }
                        this.index = (int)n[0];
                        this.vertexIndices = new int[] { (int)n[1], (int)n[2], (int)n[3] };
                    }
                }

                /// <summary>
                /// A weight from a "weight index joint bias ( x y z )" line.
                /// </summary>
                private class Weight
                {
                    public int index;
                    public int joint;
                    public float bias;
                    public Vector3 pos;

                    public Weight(string[] items)
                    {
                        float[] n = ReadNumbers(items);
                        if (n.Length < 6)
                        {
                            throw new FormatException("Invalid MD5 weight line.");
                        }
                        this.index = (int)n[0];
                        this.joint = (int)n[1];
                        this.bias = n[2];
                        this.pos = new Vector3(n[3], n[4], n[5]);
                    }
                }
            }

            #endregion MD5
        }
    }
}
