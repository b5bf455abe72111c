using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
  public struct PositionUVStruct
  {
    public Vector3 vPos;
    public Vector2 uv;
  }

  /// <summary>
  /// The first four corners use fixed fields; corners beyond the fourth go in vertexsExtended.
  /// </summary>
  public struct PolygonVertexPostionUVInfo
  {
    public PositionUVStruct vertex0;
    public PositionUVStruct vertex1;
    public PositionUVStruct vertex2;
    public PositionUVStruct vertex3;
    public PositionUVStruct[] vertexsExtended;
  }

  // usage of this struct: even though vertex index sequence count greater than 4 is allowed. It is not optimized for the polygon with a lot of edge count.
  // so if you want to build a polygon with a lot of edge count, use seperate VertexAttachingGroup per vertex instead.
  public struct VertexAttachingGroupPolyIndex
  {
    /// <summary>
    /// The first four polygon indices use fixed fields; the rest go in polysExtended.
    /// </summary>
    public int poly0;
    public int poly1;
    public int poly2;
    public int poly3;
    public int[] polysExtended;
  }

  public struct VertexAttachingGroupPolyIndexInfo
  {
    public VertexAttachingGroupPolyIndex attachingGroup0;
    public VertexAttachingGroupPolyIndex[] attachingGroupsExtended; // this field may be null.
  }

  public struct VertexGeometryInfo
  {
    public Vector3 vPos_XXX;
    public int vertexColor;
    // hard corner for subd.
    public bool isSubdHardCorner;
    public bool isSubdHardCorner_Auto; // fill by auto algorithm but isSubdHardCorner is not auto, it is user defined!

    public Vector3 vPos_Lattice;
    /// <summary>
    /// A zero Vector3 is a valid lattice position, so this flag alone marks whether vPos_Lattice
    /// was set.
    /// </summary>
    public bool vPos_LatticeSet;
  }

  public struct VertexSkinInfo
  {
    /// <summary>
    /// Both arrays are null in a default instance.
    /// </summary>
    public float[] blendingWeights;
    public int[] blendingFrameIndices;
  }

  public struct PolygonFlag
  {
    public bool normalUpdateFlag;
    public float selectionTime;
  }

  public struct VertexFlag
  {
    public bool positionUpdateFlag;
    public bool normalUpdateFlag;
    public float selectionTime;
  }

  public struct VertexSmoothGroupMiscData
  {
    public int index;
  }

  public struct VertexAttachingGroupMiscData
  {
    public VertexAttachingGroup.TextrueTangentInfo textrueTangentInfo;
    public int index;
  }

  public struct VertexSymmetryInfo
  {
    /// <summary>
    /// In a default instance all three flags are false, so no symmetry state is set.
    /// </summary>
    public bool symmetryNone;
    public bool symmetryCenter;
    public bool symmetryPositive;
    public int symmetryVertexIndex;
  }
}
