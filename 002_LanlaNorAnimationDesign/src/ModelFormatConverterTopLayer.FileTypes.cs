using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            public class Object_3ds { }
            public class Mesh_3ds { }
            public class ChunkInfo_3ds { }
            public class Frame_3ds { }
            public class MaterialFaceBundle_3ds { }
            public class Object_OBJ { }
            public class Point_OBJ { public Point_OBJ(BaseVertex vertex) { } }
            public class Point_OBJ_VAG { public Point_OBJ_VAG(int index, float u, float v) { } }
            public class Point_OBJ_VSG { public Point_OBJ_VSG(int index, Vector3 normal) { } }
            public class Frame_md5 { }
            public class MD5_FramePose { public MD5_FramePose(Matrix matrix) { } }
            public struct FaceInts { }
            public class FaceInts_class { public FaceInts_class(ref FaceInts value) { } }
            public class MaterialPolygon { public MaterialPolygon(SkinMaterial skinMaterial, ArrayList polygons) { } }

            private partial class Object_md5
            {
                private class Vert { public Vert() { } public Vert(string[] items) { } }
                private class Face { public Face(string[] items) { } }
                private class Weight { public Weight(string[] items) { } }
            }
        }
    }
}
