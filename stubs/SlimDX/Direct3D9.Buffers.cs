// Stand-in for SlimDX.Direct3D9: vertex/index buffers, vertex declarations and elements. A buffer owns a byte[]
// of the created size; Lock hands back a DataStream over that memory, so what is written stays in the buffer.
using System;
using System.Collections.Generic;

namespace SlimDX.Direct3D9
{
    internal static class Memory
    {
        /// <summary>A stream over the whole of a resource's memory, starting at <paramref name="offset"/>.</summary>
        internal static DataStream Open(byte[] data, int offset)
        {
            DataStream stream = new DataStream(data, true, true);
            stream.Position = offset;
            return stream;
        }

        /// <summary>Bytes of one vertex of a flexible vertex format.</summary>
        internal static int VertexSize(VertexFormat format)
        {
            int f = (int)format;
            int size = 0;
            switch (f & (int)VertexFormat.PositionMask)
            {
                case (int)VertexFormat.Position: size = 12; break;
                case (int)VertexFormat.PositionRhw: size = 16; break;
                case (int)VertexFormat.PositionW: size = 16; break;
                case 0: size = 0; break;
                default: size = 12 + 4 * (((f & 0xe) - 4) / 2); break;
            }
            if ((f & (int)VertexFormat.Normal) != 0) size += 12;
            if ((f & (int)VertexFormat.PointSize) != 0) size += 4;
            if ((f & (int)VertexFormat.Diffuse) != 0) size += 4;
            if ((f & (int)VertexFormat.Specular) != 0) size += 4;
            int texCount = (f & (int)VertexFormat.TextureCountMask) >> 8;
            for (int i = 0; i < texCount; i++)
            {
                size += TexCoordSize(format, i);
            }
            return size;
        }

        /// <summary>Bytes of texture coordinate set i (D3DFVF_TEXCOORDSIZEn bits: 0 = 2 floats, 1 = 3, 2 = 4, 3 = 1).</summary>
        internal static int TexCoordSize(VertexFormat format, int i)
        {
            switch (((int)format >> (16 + 2 * i)) & 3)
            {
                case 1: return 12;
                case 2: return 16;
                case 3: return 4;
                default: return 8;
            }
        }

        /// <summary>The elements (offset, type, usage) of a flexible vertex format, in memory order.</summary>
        internal static VertexElement[] Elements(VertexFormat format)
        {
            List<VertexElement> list = new List<VertexElement>();
            int f = (int)format;
            short offset = 0;
            int position = f & (int)VertexFormat.PositionMask;
            if (position == (int)VertexFormat.PositionRhw)
            {
                list.Add(new VertexElement(0, offset, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.PositionTransformed, 0));
                offset += 16;
            }
            else if (position != 0)
            {
                list.Add(new VertexElement(0, offset, position == (int)VertexFormat.PositionW ? DeclarationType.Float4 : DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0));
                offset += (short)(position == (int)VertexFormat.PositionW ? 16 : 12);
                int betas = position == (int)VertexFormat.Position || position == (int)VertexFormat.PositionW ? 0 : ((position & 0xe) - 4) / 2;
                if (betas > 0)
                {
                    bool lastIsIndex = (f & ((int)VertexFormat.LastBetaUByte4 | (int)VertexFormat.LastBetaColor)) != 0;
                    int weights = lastIsIndex ? betas - 1 : betas;
                    if (weights > 0)
                    {
                        list.Add(new VertexElement(0, offset, (DeclarationType)(weights - 1), DeclarationMethod.Default, DeclarationUsage.BlendWeight, 0));
                        offset += (short)(4 * weights);
                    }
                    if (lastIsIndex)
                    {
                        list.Add(new VertexElement(0, offset, (f & (int)VertexFormat.LastBetaColor) != 0 ? DeclarationType.Color : DeclarationType.Ubyte4, DeclarationMethod.Default, DeclarationUsage.BlendIndices, 0));
                        offset += 4;
                    }
                }
            }
            if ((f & (int)VertexFormat.Normal) != 0)
            {
                list.Add(new VertexElement(0, offset, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Normal, 0));
                offset += 12;
            }
            if ((f & (int)VertexFormat.PointSize) != 0)
            {
                list.Add(new VertexElement(0, offset, DeclarationType.Float1, DeclarationMethod.Default, DeclarationUsage.PointSize, 0));
                offset += 4;
            }
            if ((f & (int)VertexFormat.Diffuse) != 0)
            {
                list.Add(new VertexElement(0, offset, DeclarationType.Color, DeclarationMethod.Default, DeclarationUsage.Color, 0));
                offset += 4;
            }
            if ((f & (int)VertexFormat.Specular) != 0)
            {
                list.Add(new VertexElement(0, offset, DeclarationType.Color, DeclarationMethod.Default, DeclarationUsage.Color, 1));
                offset += 4;
            }
            int texCount = (f & (int)VertexFormat.TextureCountMask) >> 8;
            for (int i = 0; i < texCount; i++)
            {
                int size = TexCoordSize(format, i);
                list.Add(new VertexElement(0, offset, (DeclarationType)(size / 4 - 1), DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, (byte)i));
                offset += (short)size;
            }
            list.Add(VertexElement.VertexDeclarationEnd);
            return list.ToArray();
        }

        internal static int ElementSize(DeclarationType type)
        {
            switch (type)
            {
                case DeclarationType.Float1: case DeclarationType.Color: case DeclarationType.Ubyte4: case DeclarationType.Short2:
                case DeclarationType.UByte4N: case DeclarationType.Short2N: case DeclarationType.UShort2N: case DeclarationType.UDec3:
                case DeclarationType.Dec3N: case DeclarationType.HalfTwo:
                    return 4;
                case DeclarationType.Float2: case DeclarationType.Short4: case DeclarationType.Short4N: case DeclarationType.UShort4N:
                case DeclarationType.HalfFour:
                    return 8;
                case DeclarationType.Float3: return 12;
                case DeclarationType.Float4: return 16;
                default: return 0;
            }
        }

        /// <summary>Bytes of one vertex of stream 0 described by a declaration.</summary>
        internal static int VertexSize(VertexElement[] elements)
        {
            int size = 0;
            foreach (VertexElement e in elements)
            {
                if (e.Stream == 0 && e.Type != DeclarationType.Unused)
                {
                    size = Math.Max(size, e.Offset + ElementSize(e.Type));
                }
            }
            return size;
        }
    }

    public class VertexBuffer : Resource
    {
        internal byte[] data;

        public VertexBuffer(Device device, int sizeInBytes, Usage usage, VertexFormat format, Pool pool)
        {
            this.Device = device;
            // A size of zero or less gives an empty buffer here, where Direct3D refuses to create
            // such a buffer and SlimDX throws.
            this.data = new byte[Math.Max(0, sizeInBytes)];
            this.Description = new VertexBufferDescription { SizeInBytes = sizeInBytes, Usage = usage, FVF = format, Pool = pool, Format = Format.VertexData };
        }

        public VertexBufferDescription Description { get; private set; }

        /// <summary>
        /// The size and flags are ignored: the stream always spans the whole buffer from its start,
        /// positioned at offset, whereas SlimDX's locked stream covers only the requested range.
        /// Writes land straight in data, so nothing waits for Unlock.
        /// </summary>
        public DataStream Lock(int offset, int size, LockFlags flags)
        {
            return Memory.Open(this.data, offset);
        }

        /// <summary>
        /// Only reports success; the Lock stream stays usable afterwards, unlike the real locked
        /// pointer, which is no longer valid once the buffer is unlocked.
        /// </summary>
        public Result Unlock() { return ResultCode.Success; }
    }

    public struct VertexBufferDescription
    {
        public Format Format { get; set; }
        public Usage Usage { get; set; }
        public Pool Pool { get; set; }
        public int SizeInBytes { get; set; }
        public VertexFormat FVF { get; set; }
    }

    public class IndexBuffer : Resource
    {
        internal byte[] data;

        public IndexBuffer(Device device, int sizeInBytes, Usage usage, Pool pool, bool sixteenBit)
        {
            this.Device = device;
            // As with vertex buffers, a size of zero or less gives an empty array instead of a
            // failed creation.
            this.data = new byte[Math.Max(0, sizeInBytes)];
            this.Description = new IndexBufferDescription { SizeInBytes = sizeInBytes, Usage = usage, Pool = pool, Format = sixteenBit ? Format.Index16 : Format.Index32 };
        }

        public IndexBufferDescription Description { get; private set; }

        /// <summary>
        /// As in VertexBuffer.Lock, size and flags are ignored and the stream reaches to the end of
        /// the buffer.
        /// </summary>
        public DataStream Lock(int offset, int size, LockFlags flags)
        {
            return Memory.Open(this.data, offset);
        }

        public Result Unlock() { return ResultCode.Success; }
    }

    public struct IndexBufferDescription
    {
        public Format Format { get; set; }
        public Usage Usage { get; set; }
        public Pool Pool { get; set; }
        public int SizeInBytes { get; set; }
    }

    public struct VertexElement
    {
        public static readonly VertexElement VertexDeclarationEnd = new VertexElement(255, 0, DeclarationType.Unused, DeclarationMethod.Default, DeclarationUsage.Position, 0);

        public VertexElement(short stream, short offset, DeclarationType declarationType, DeclarationMethod declarationMethod, DeclarationUsage declarationUsage, byte usageIndex)
            : this()
        {
            this.Stream = stream;
            this.Offset = offset;
            this.Type = declarationType;
            this.Method = declarationMethod;
            this.Usage = declarationUsage;
            this.UsageIndex = usageIndex;
        }

        public short Stream { get; set; }
        public short Offset { get; set; }
        public DeclarationType Type { get; set; }
        public DeclarationMethod Method { get; set; }
        public DeclarationUsage Usage { get; set; }
        public byte UsageIndex { get; set; }
    }

    public class VertexDeclaration : Resource
    {
        public VertexDeclaration(Device device, VertexElement[] elements)
        {
            this.Device = device;
            this.Elements = (VertexElement[])elements.Clone();
        }

        public VertexElement[] Elements { get; private set; }
    }
}
