/*
 * Defines the Direct3D 9 vertex layouts for indexed vertex blending. Each struct pairs fields laid
 * out in fixed-function vertex order with a static VertexFormat describing the same bytes. The
 * layouts vary along two axes: how many float blend weights precede the packed matrix indices
 * (none to three), and whether a diffuse color, one texture coordinate pair, or both follow the
 * normal. A caller picks the struct that matches a mesh's data and uses its Format when creating
 * or drawing vertex buffers, so a struct and its flags must always change together.
 */
using SlimDX.Direct3D9;
using SlimDX;

namespace LanlaNor
{
    /// <summary>
    /// PositionBlend1 reserves one beta slot, and LastBetaUByte4 turns that slot into the four
    /// index bytes, so no float weight is stored. The stride is 12 + 4 + 12 = 28 bytes.
    /// </summary>
    public struct Vertex_PB1N
    {
        public Vector3 pos;
        /// <summary>
        /// Direct3D reads index1 through index4 as the four bytes of one 32-bit value, with index1
        /// as the lowest byte, and each byte selects a matrix. They must stay contiguous and
        /// directly after any weights, with no padding between them.
        /// </summary>
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;

        /// <summary>
        /// Each flag here must match a field above. Adding Diffuse or Texture1 without its field,
        /// or a field without its flag, makes the stride disagree with the struct size and misreads
        /// every later vertex.
        /// </summary>
        public static readonly VertexFormat Format = VertexFormat.PositionBlend1 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal;
    }

    public struct Vertex_PB2N
    {
        public Vector3 pos;
        /// <summary>
        /// With PositionBlend2, the first beta is a real float weight and the second holds the
        /// indices. The remaining matrix's weight is one minus the stored weights, so blend1 = 0.75
        /// leaves 0.25 for the second matrix.
        /// </summary>
        public float blend1;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend2 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal;
    }

    public struct Vertex_PB3N
    {
        public Vector3 pos;
        /// <summary>
        /// Two weights are stored here, and the third is derived. For example, 0.5 and 0.3 leave
        /// 0.2 for the third matrix.
        /// </summary>
        public float blend1;
        public float blend2;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend3 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal;
    }

    public struct Vertex_PB4N
    {
        public Vector3 pos;
        /// <summary>
        /// Three stored weights make this the widest blend block: 12 + 12 + 4 + 12 = 40 bytes per
        /// vertex.
        /// </summary>
        public float blend1;
        public float blend2;
        public float blend3;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend4 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal;
    }

    public struct Vertex_PB1NC
    {
        public Vector3 pos;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;
        /// <summary>
        /// The packed 32-bit diffuse color sits after the normal, because the fixed vertex order is
        /// position, blend data, normal, diffuse, then texture coordinates. The stride grows to 32
        /// bytes.
        /// </summary>
        public int color;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend1 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal | VertexFormat.Diffuse;
    }

    public struct Vertex_PB2NC
    {
        public Vector3 pos;
        public float blend1;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;
        public int color;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend2 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal | VertexFormat.Diffuse;
    }

    public struct Vertex_PB3NC
    {
        public Vector3 pos;
        public float blend1;
        public float blend2;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;
        public int color;

        /// <summary>
        /// Diffuse sets a flag bit rather than changing the blend count, so the same PositionBlend3
        /// value describes both this layout and the one without color.
        /// </summary>
        public static readonly VertexFormat Format = VertexFormat.PositionBlend3 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal | VertexFormat.Diffuse;
    }

    public struct Vertex_PB4NC
    {
        public Vector3 pos;
        public float blend1;
        public float blend2;
        public float blend3;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;
        public int color;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend4 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal | VertexFormat.Diffuse;
    }

    public struct Vertex_PB1NT
    {
        public Vector3 pos;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;
        /// <summary>
        /// Texture1 adds one coordinate set of two floats, tu then tv, so this vertex is 28 + 8 =
        /// 36 bytes.
        /// </summary>
        public float tu;
        public float tv;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend1 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal | VertexFormat.Texture1;
    }

    public struct Vertex_PB2NT
    {
        public Vector3 pos;
        public float blend1;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;
        public float tu;
        public float tv;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend2 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal | VertexFormat.Texture1;
    }

    public struct Vertex_PB3NT
    {
        public Vector3 pos;
        public float blend1;
        public float blend2;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;
        public float tu;
        public float tv;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend3 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal | VertexFormat.Texture1;
    }

    public struct Vertex_PB4NT
    {
        public Vector3 pos;
        public float blend1;
        public float blend2;
        public float blend3;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;
        public float tu;
        public float tv;

        /// <summary>
        /// Texture1 with no diffuse field means tu directly follows the normal; the stride here is
        /// 40 + 8 = 48 bytes.
        /// </summary>
        public static readonly VertexFormat Format = VertexFormat.PositionBlend4 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal | VertexFormat.Texture1;
    }

    public struct Vertex_PB1NCT
    {
        /// <summary>
        /// This combines every optional part with no float weights: 12 + 4 + 12 + 4 + 8 = 40 bytes.
        /// </summary>
        public Vector3 pos;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;
        public int color;
        public float tu;
        public float tv;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend1 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal | VertexFormat.Diffuse | VertexFormat.Texture1;
    }

    public struct Vertex_PB2NCT
    {
        public Vector3 pos;
        public float blend1;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;
        /// <summary>
        /// The color must come before tu and tv here as well, matching the order Diffuse and
        /// Texture1 imply in the format.
        /// </summary>
        public int color;
        public float tu;
        public float tv;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend2 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal | VertexFormat.Diffuse | VertexFormat.Texture1;
    }

    public struct Vertex_PB3NCT
    {
        public Vector3 pos;
        public float blend1;
        public float blend2;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;
        public int color;
        public float tu;
        public float tv;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend3 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal | VertexFormat.Diffuse | VertexFormat.Texture1;
    }

    public struct Vertex_PB4NCT
    {
        /// <summary>
        /// This is the largest layout: 12 + 12 + 4 + 12 + 4 + 8 = 52 bytes per vertex.
        /// </summary>
        public Vector3 pos;
        public float blend1;
        public float blend2;
        public float blend3;
        public byte index1;
        public byte index2;
        public byte index3;
        public byte index4;
        public Vector3 normal;
        public int color;
        public float tu;
        public float tv;

        public static readonly VertexFormat Format = VertexFormat.PositionBlend4 | VertexFormat.LastBetaUByte4 | VertexFormat.Normal | VertexFormat.Diffuse | VertexFormat.Texture1;
    }

}
