using System;
using System.IO;
using System.Text;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            // Chunk-level reading and writing of 3DS files. A chunk starts with its 2-byte id and
            // a 4-byte length that counts the whole chunk, head included; all values are
            // little-endian.

            /// <summary>
            /// Reads a chunk head at the current position. offset is where the chunk starts.
            /// </summary>
            ChunkInfo_3ds ReadChunkInfo(Stream st)
            {
                ChunkInfo_3ds chunkInfo = new ChunkInfo_3ds();
                chunkInfo.offset = st.Position;
                chunkInfo.id = unchecked((short)ReadUShort(st));
                chunkInfo.size = (uint)ReadInt(st);
                return chunkInfo;
            }

            /// <summary>
            /// Writes a chunk head with a length still unknown; WriteChunkInfoEnd fills it in.
            /// </summary>
            ChunkInfo_3ds WriteChunkInfoStart(short id, Stream st, BinaryWriter writer)
            {
                writer.Flush();
                ChunkInfo_3ds chunkInfo = new ChunkInfo_3ds();
                chunkInfo.id = id;
                chunkInfo.offset = st.Position;
                writer.Write(id);
                writer.Write(0);
                return chunkInfo;
            }

            /// <summary>
            /// Closes a chunk opened by WriteChunkInfoStart: its length is written into the head
            /// and the stream goes back to the chunk's end.
            /// </summary>
            void WriteChunkInfoEnd(ChunkInfo_3ds chunkInfo, Stream st, BinaryWriter writer)
            {
                writer.Flush();
                long endPos = st.Position;
                chunkInfo.size = endPos - chunkInfo.offset;
                st.Position = chunkInfo.offset + 2;
                writer.Write((int)chunkInfo.size);
                writer.Flush();
                st.Position = endPos;
            }

            static byte[] ReadBytes_3ds(Stream st, int count)
            {
                byte[] buffer = new byte[count];
                int offset = 0;
                while (offset < count)
                {
                    int read = st.Read(buffer, offset, count - offset);
                    if (read <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    offset += read;
                }
                return buffer;
            }

            static ushort ReadUShort(Stream st)
            {
                byte[] b = ReadBytes_3ds(st, 2);
                return (ushort)(b[0] | (b[1] << 8));
            }

            static int ReadInt(Stream st)
            {
                byte[] b = ReadBytes_3ds(st, 4);
                return b[0] | (b[1] << 8) | (b[2] << 16) | (b[3] << 24);
            }

            static float ReadFloat(Stream st)
            {
                byte[] b = ReadBytes_3ds(st, 4);
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(b);
                }
                return BitConverter.ToSingle(b, 0);
            }

            /// <summary>
            /// Reads a zero-terminated string.
            /// </summary>
            static string ReadString_3ds(Stream st)
            {
                StringBuilder result = new StringBuilder();
                while (true)
                {
                    int c = st.ReadByte();
                    if (c <= 0)
                    {
                        break;
                    }
                    result.Append((char)c);
                }
                return result.ToString();
            }

            /// <summary>
            /// The 4x3 matrix of a mesh (rows X, Y, Z axis and origin) as a 4x4 matrix.
            /// </summary>
            static Matrix ReadMatrixChunk(Stream st)
            {
                Matrix matrix = Matrix.Identity;
                matrix.M11 = ReadFloat(st); matrix.M12 = ReadFloat(st); matrix.M13 = ReadFloat(st);
                matrix.M21 = ReadFloat(st); matrix.M22 = ReadFloat(st); matrix.M23 = ReadFloat(st);
                matrix.M31 = ReadFloat(st); matrix.M32 = ReadFloat(st); matrix.M33 = ReadFloat(st);
                matrix.M41 = ReadFloat(st); matrix.M42 = ReadFloat(st); matrix.M43 = ReadFloat(st);
                return matrix;
            }

            /// <summary>
            /// Reads one keyframer node (0xB002): its header (name, flags and the level stored
            /// as the last short, which the hierarchy building reads as frameLevel), the
            /// instance name that replaces a dummy header name, and its position, rotation and
            /// scale tracks. Rotation keys hold a negated angle and an axis, each key relative to
            /// the one before it. The node's own transform is taken from the first key of each
            /// track.
            /// </summary>
            Frame_3ds ReadKeyFrameDesChunk(ChunkInfo_3ds chunkInfo, Stream st)
            {
                Frame_3ds frame_3ds = new Frame_3ds();
                FrameDerived frame = new FrameDerived();
                frame_3ds.frame = frame;
                string headerName = null;
                string instanceName = null;
                while (st.Position + 6 <= chunkInfo.offset + chunkInfo.size)
                {
                    ChunkInfo_3ds sub = ReadChunkInfo(st);
                    switch (sub.id)
                    {
                        case (short)ChunkType.FRAMEINFO:
                            headerName = ReadString_3ds(st);
                            ReadUShort(st);
                            ReadUShort(st);
                            frame.frameLevel = unchecked((short)ReadUShort(st));
                            break;
                        case unchecked((short)0xB011):
                            instanceName = ReadString_3ds(st);
                            break;
                        case (short)ChunkType.POS_TRACK_TAG:
                            {
                                int numKeys = ReadTrackHeader(st);
                                frame_3ds.positionKeysPositions = new int[numKeys];
                                frame_3ds.vPositions = new Vector3[numKeys];
                                for (int i = 0; i < numKeys; i++)
                                {
                                    frame_3ds.positionKeysPositions[i] = ReadKeyHeader(st);
                                    frame_3ds.vPositions[i] = new Vector3(ReadFloat(st), ReadFloat(st), ReadFloat(st));
                                }
                            }
                            break;
                        case (short)ChunkType.ROT_TRACK_TAG:
                            {
                                int numKeys = ReadTrackHeader(st);
                                frame_3ds.rotationKeysPositions = new int[numKeys];
                                frame_3ds.rotationMatrices = new Matrix[numKeys];
                                Matrix rotation = Matrix.Identity;
                                for (int i = 0; i < numKeys; i++)
                                {
                                    frame_3ds.rotationKeysPositions[i] = ReadKeyHeader(st);
                                    float angle = -ReadFloat(st);
                                    Vector3 axis = new Vector3(ReadFloat(st), ReadFloat(st), ReadFloat(st));
                                    Matrix keyRotation = (axis.Length() > 0) ? Matrix.RotationAxis(Vector3.Normalize(axis), angle) : Matrix.Identity;
                                    rotation = (i == 0) ? keyRotation : rotation * keyRotation;
                                    frame_3ds.rotationMatrices[i] = rotation;
                                }
                            }
                            break;
                        case (short)ChunkType.SCL_TRACK_TAG:
                            {
                                int numKeys = ReadTrackHeader(st);
                                frame_3ds.scaleKeysPositions = new int[numKeys];
                                frame_3ds.vScales = new Vector3[numKeys];
                                for (int i = 0; i < numKeys; i++)
                                {
                                    frame_3ds.scaleKeysPositions[i] = ReadKeyHeader(st);
                                    frame_3ds.vScales[i] = new Vector3(ReadFloat(st), ReadFloat(st), ReadFloat(st));
                                }
                            }
                            break;
                    }
                    if (sub.size < 6 || sub.offset + sub.size > chunkInfo.offset + chunkInfo.size)
                    {
                        break;
                    }
                    st.Position = sub.offset + sub.size;
                }
                frame.Name = (instanceName != null && instanceName.Length > 0) ? instanceName
                    : (headerName != "$$$DUMMY" ? headerName : null);
                if (frame_3ds.vPositions != null && frame_3ds.vPositions.Length > 0)
                {
                    frame_3ds.originalPos = frame_3ds.vPositions[0];
                }
                if (frame_3ds.rotationMatrices != null && frame_3ds.rotationMatrices.Length > 0)
                {
                    frame_3ds.originalRotationMatrix = frame_3ds.rotationMatrices[0];
                }
                if (frame_3ds.vScales != null && frame_3ds.vScales.Length > 0)
                {
                    frame_3ds.originalScale = frame_3ds.vScales[0];
                }
                frame_3ds.RetrieveOriginalData();
                return frame_3ds;
            }

            /// <summary>
            /// Reads a track header (flags and two unused values) and returns its key count.
            /// </summary>
            static int ReadTrackHeader(Stream st)
            {
                ReadUShort(st);
                ReadInt(st);
                ReadInt(st);
                int numKeys = ReadInt(st);
                if (numKeys < 0 || numKeys > (st.Length - st.Position) / 6)
                {
                    throw new InvalidDataException("Invalid 3DS key count.");
                }
                return numKeys;
            }

            /// <summary>
            /// Reads a key's frame number and skips the spline values its flags announce (one
            /// float for each of the five lowest bits).
            /// </summary>
            static int ReadKeyHeader(Stream st)
            {
                int frameNumber = ReadInt(st);
                ushort flags = ReadUShort(st);
                for (int bit = 0; bit < 5; bit++)
                {
                    if ((flags & (1 << bit)) != 0)
                    {
                        ReadFloat(st);
                    }
                }
                return frameNumber;
            }

            /// <summary>
            /// Reads the colour held by a colour property chunk: the first float (0x10, 0x13) or
            /// byte (0x11, 0x12) colour sub-chunk in it. Black when there is none.
            /// </summary>
            Color4 ReadColorChunk(ChunkInfo_3ds chunkInfo, Stream st)
            {
                while (st.Position + 6 <= chunkInfo.offset + chunkInfo.size)
                {
                    ChunkInfo_3ds sub = ReadChunkInfo(st);
                    if (sub.id == 0x10 || sub.id == 0x13)
                    {
                        return new Color4(1f, ReadFloat(st), ReadFloat(st), ReadFloat(st));
                    }
                    if (sub.id == 0x11 || sub.id == 0x12)
                    {
                        byte[] rgb = ReadBytes_3ds(st, 3);
                        return new Color4(1f, rgb[0] / 255f, rgb[1] / 255f, rgb[2] / 255f);
                    }
                    if (sub.size < 6)
                    {
                        break;
                    }
                    st.Position = sub.offset + sub.size;
                }
                return new Color4(1f, 0f, 0f, 0f);
            }

            /// <summary>
            /// Reads the amount held by a percentage property chunk: a float sub-chunk (0x31) is
            /// taken as it stands, a short integer percentage (0x30) is divided by 100.
            /// </summary>
            float ReadPercentChunk(ChunkInfo_3ds chunkInfo, Stream st)
            {
                while (st.Position + 6 <= chunkInfo.offset + chunkInfo.size)
                {
                    ChunkInfo_3ds sub = ReadChunkInfo(st);
                    if (sub.id == 0x31)
                    {
                        return ReadFloat(st);
                    }
                    if (sub.id == 0x30)
                    {
                        return unchecked((short)ReadUShort(st)) / 100f;
                    }
                    if (sub.size < 6)
                    {
                        break;
                    }
                    st.Position = sub.offset + sub.size;
                }
                return 0f;
            }
        }
    }
}
