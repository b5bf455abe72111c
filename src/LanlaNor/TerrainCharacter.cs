/*
 * Treats a terrain as a character built from one mesh. Loading the body records its vertex and
 * face counts, and GetProperties reports them later. A height grid, landHeights, is addressed
 * through the minX/minZ bounds and the intervalX/intervalZ spacing. GenerateHeightsData pulls
 * positions and triangles from a mesh and passes them to one of two setup routines. Nested
 * comparers order boxed vertices and floats, for use with non-generic sorts such as
 * ArrayList.Sort.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;



using SlimDX.Direct3D9;
using SlimDX;


using Microsoft.CSharp;
using System.CodeDom.Compiler;

namespace LanlaNor
{
    /// <summary>
    /// The attribute registers this type under "TerrainObject" as a mesh object that may be
    /// exported to an X file.
    /// </summary>
    [CharacterAttribute("TerrainObject", IsMeshObject = true, CanExportToXFile = true)]
    public class TerrainCharacter : Character
    {
        public TerrainCharacter()
            : base()
        {
        }

        /// <summary>
        /// Every argument is passed to the base constructor unchanged; a terrain adds no
        /// construction logic of its own.
        /// </summary>
        public TerrainCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic, string characterName,
           string typeName, string characterGroupName, string characterGuid, bool isCharacterIntrinsic,
            string bodyMeshPath, string bodyMeshFileName, LanlaNor.AbstractGraphicWindow graphicWindow,
            bool isInDesignMode, bool isInModifying)
            : base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic,
           bodyMeshPath, bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying)
        {
       
        }

        public override Character Clone()
        {
            // A blank TerrainCharacter goes to base.Clone so that the clone keeps the derived type
            // rather than a plain Character.
            TerrainCharacter retChrater = new TerrainCharacter();
            return base.Clone(retChrater);
        }
        public override void GetProperties(out int numVertices, out int numFaces)
        {
            MeshContainerDerived mesh = (MeshContainerDerived)this.frameRoot.MeshContainer;

            // The counts are the fields stored by CreateAnimation, not values read from the live
            // mesh, so they reflect the last load.
            numVertices = this.numVertices;
            numFaces = this.numFaces;
        }
        /// <summary>
        /// Loads the terrain as one mesh on the root frame (from the body file, or from xFileStream
        /// when the terrain comes from the library) with its materials, and keeps the counts that
        /// GetProperties reports. The file's bytes are kept for storing the terrain.
        /// </summary>
        protected override void CreateAnimation(string file)
        {
            SlimDX.Direct3D9.Mesh mesh;
            SlimDX.Direct3D9.ExtendedMaterial[] materials;
            this.CreateSingleMeshBody(file, out mesh, out materials);

            // If no mesh was produced, both counts fall back to 0 instead of throwing.
            this.numVertices = mesh != null ? mesh.VertexCount : 0;
            this.numFaces = mesh != null ? mesh.FaceCount : 0;
        }

        public void GetMeshGridDivisionInfo(out int numWidthCount, out int numHeightCount)
        {
            numWidthCount = 0;
            numHeightCount = 0;
        }

        public static void GenerateHeightsData(TerrainCharacter character, SlimDX.Direct3D9.Mesh mesh, bool bySampling, int columnCounts, int rowCounts)
        {
            SlimDX.Direct3D9.Mesh copyMesh;
            CustomVertex.PositionNormal[] positionVertices;

            // The helper returns the triangle list, the position/normal vertices and a working
            // copy of the mesh; only the arrays are used afterwards.
            var TriangleList = My3DUtil.GetPositionNormalMeshTriangleList(mesh, out copyMesh, out positionVertices);
            // The copy is disposed at once, because the vertex and triangle arrays are all the
            // height setup needs.
            copyMesh.Dispose();

            // When bySampling is false, only the vertices are used. When it is true, the triangles
            // are used with the requested column and row counts.
            if (bySampling == false)
            { 
                SetupHeightsInfoByGridMesh(character, positionVertices);
            }
            else
            {
                SetupHeightsInfoBySampling(character, TriangleList, columnCounts, rowCounts, positionVertices);
            }
        }
        private static void SetupHeightsInfoBySampling(TerrainCharacter character, SurfaceTriangle[] TriangleList, int numColumns, int numRows, CustomVertex.PositionNormal[] positionVertices)
        {
        }

        private static void SetupHeightsInfoByGridMesh(TerrainCharacter character, CustomVertex.PositionNormal[] positionVertices)
        {
        }
        private static void FillLandHeightsDateArrayByGridPt(TerrainCharacter character, System.Collections.ArrayList heightsTemp, float minX, float maxX, float intervalX, float minZ, float maxZ, float intervalZ)
        {
        }

        private TerrainCharacter.LandHeight GetHeightsAtPt(float x, float z)
        {
            // The grid index is found by rounding to the nearest cell. For example, with minX 0,
            // intervalX 2 and x 3.2: 3.2/2 + 0.5 = 2.1, which truncates to column 2. A point more
            // than half an interval below the minimum gives a negative index and throws
            // IndexOutOfRangeException. landHeights must already be allocated.
            return this.landHeights[(int)((x - this.minX) / this.intervalX + 0.5f), (int)((z - this.minZ) / this.intervalZ + 0.5f)];
        }

        public void GetHeigthsArrayForSourceFile(out int heigthsArrayDimension0, out int heigthsArrayDimension1, out float[][] heigthsArray)
        {
            heigthsArrayDimension0 = this.landHeights.GetLength(0);
            heigthsArrayDimension1 = this.landHeights.GetLength(1);

            // One inner array is made per grid cell, so a 51 by 51 grid gives 2601 entries. The
            // inner arrays are left null here.
            heigthsArray = new float[heigthsArrayDimension0 * heigthsArrayDimension1][];
        }

        public void SetupHeights(int heigthsArrayDimension0, int heigthsArrayDimension1, float[][] heigthsArray)
        {
        }

        public bool ContainsWorldPt(SlimDX.Vector3 vPt)
        {
            // The world point is handed to the local test unchanged, with no transform applied.
            return this.ContaindLocalPt(vPt);
        }

        private bool ContaindLocalPt(SlimDX.Vector3 vPt)
        {
            return false;
        }
        
        public PhisicalPoint GetPhisicalPtForWorldPt(SlimDX.Vector3 vPt)
        {
            return null;
        }

        private PhisicalPoint GetPhisicalPtForLocalPt(SlimDX.Vector3 vPt)
        {
            return null;
        }

        private PhisicalPoint GetHeightFromTriangle(SlimDX.Vector3[] vs, float x, float y, float z)
        {
            return null;
        }

        private FullPhisicalPoint GetWorldSpaceFullPhisicalPoint(SlimDX.Vector3 localPt, SlimDX.Vector3 localNormal)
        {
            // The point and normal are passed straight through in the space they were given.
            return new FullPhisicalPoint(localPt, localNormal);
        }
    
        public ArrayList GetTartgetPointFromProjectionPoint(float maxDistance, SlimDX.Vector3 projectionPoint, SlimDX.Vector3 projectionDirection, bool isBackward)
        {
            return null;
        }

        public override void ChangeCharacterSkin(Character characterWithNewSkin)
        {
            // Changing the skin is left entirely to the base class.
            base.ChangeCharacterSkin(characterWithNewSkin);
        }

        protected override void RenderBegin()
        {
        }
        
        private void DrawMesh(bool drawMaterialWithTransparent)
        {
        }

        private void DrawMeshSecondPass(MeshContainerDerived mesh)
        {
        }

        public override void DrawGlow(SlimDX.Direct3D9.Material glowMaterial, float glowSize, bool isGlowBright)
        {
        }

        private void RenderGlow(SlimDX.Direct3D9.Material glowMaterial)
        {
        }
        private void DrawMeshInWireGlow()
        {
        }
        public override Vector3 ObjectCenter
        {
            get
            {
                // The object's position serves as its center; no mesh bounds are used.
                return this.Position;
            }
        }

        /// <summary>
        /// The bounds and spacing locate landHeights cells in GetHeightsAtPt. intervalZ starts at
        /// int.MaxValue converted to float, while intervalX starts at 0.
        /// </summary>
        public float minZ, maxZ, minX, maxX, intervalZ = 2147483647, intervalX;
        /// <summary>
        /// The grid size defaults to 51 by 51.
        /// </summary>
        public int numRows = 51;
        public int numColumns = 51;
        /// <summary>
        /// The array is indexed [x cell, z cell], matching the order of the two expressions in
        /// GetHeightsAtPt.
        /// </summary>
        public TerrainCharacter.LandHeight[,] landHeights;
        private SurfaceTriangle[] triangleList;
        public byte[] textureFileBytes;
        public string textureFileName;
        public int numVertices;
        public int numFaces;
        /// <summary>
        /// Each instance starts with its own empty heightsTemp list. heights stays null until
        /// something assigns it.
        /// </summary>
        public class LandHeight
        {
            public LandHeight()
            {
            }
            public float[] heights;
            public ArrayList heightsTemp = new ArrayList();
        }
        /// <summary>
        /// The fields are declared in X, Z, Y order, which sets their layout in memory.
        /// </summary>
        public struct BasicVertex
        {
            public float X;
            public float Z;
            public float Y;
        }
        public class VerticesSortClassX : System.Collections.IComparer
        {
            public int Compare(object left, object right)
            {
                // A null on either side compares as equal to anything, so nulls are never moved
                // ahead of vertices.
                if ((left == null) || (right == null)) return 0;
                // Items must be boxed BasicVertex values; anything else throws
                // InvalidCastException on unboxing.
                BasicVertex leftBasicVertex = (BasicVertex)left;
                BasicVertex rightBasicVertex = (BasicVertex)right;
                // Vertices with equal X compare as equal whatever their Z or Y, so their relative
                // order after sorting is not fixed.
                if (leftBasicVertex.X == rightBasicVertex.X) return 0;
                if (leftBasicVertex.X < rightBasicVertex.X)
                    return -1;
                else
                    return 1;
            }
        }
        public class VerticesSortClassZ : System.Collections.IComparer
        {
            public int Compare(object left, object right)
            {
                if ((left == null) || (right == null)) return 0;
                BasicVertex leftBasicVertex = (BasicVertex)left;
                BasicVertex rightBasicVertex = (BasicVertex)right;
                // This mirrors the X comparer but orders vertices by Z only.
                if (leftBasicVertex.Z == rightBasicVertex.Z) return 0;
                if (leftBasicVertex.Z < rightBasicVertex.Z)
                    return -1;
                else
                    return 1;
            }
        }

        public class FloatSortClass : System.Collections.IComparer
        {
            public int Compare(object left, object right)
            {
                if ((left == null) || (right == null)) return 0;
                // Only boxed floats unbox here; a boxed double or int throws InvalidCastException.
                float leftValue = (float)left;
                float rightValue = (float)right;
                if (leftValue == rightValue) return 0;
                if (leftValue < rightValue)
                    return -1;
                else
                    return 1;
            }
        }
    }
}
