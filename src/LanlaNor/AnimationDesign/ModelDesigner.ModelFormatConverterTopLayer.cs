/*
 * Writes a model out in the 3DS chunk layout and reads a 3DS file into a saved character. On
 * export, WriteMainChunk writes an editor chunk (materials, then meshes with vertices, UVs, faces,
 * smoothing, face materials and a local matrix), followed by a keyframer chunk whose nodes come
 * from a depth-first walk of the frame tree. Every payload is bracketed by WriteChunkInfoStart and
 * WriteChunkInfoEnd, and the pairs must close innermost first, so nested helpers always run
 * between their parent's start and end. Keyframe output depends on SetFrameHierarchyLevel
 * numbering the frames beforehand and on transformPrev being filled for the frames that get
 * written. Import3ds parses the file, asks for import options, builds and saves a character, and
 * can then sample the file's tracks into a separate animation character.
 */
using System;
using System.IO;
using System.Drawing;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Runtime.InteropServices;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            #region other 3ds methods
            /// <summary>
            /// Writes each character followed by a single '\0' terminator, with no chunk header of
            /// its own; callers place it inside an open chunk or ahead of nested chunks. A null or
            /// empty string writes nothing at all, not even the terminator.
            /// BinaryWriter.Write(char) encodes through the writer's encoding, so a non-ASCII
            /// character can take more than one byte.
            /// </summary>
            private void WriteStringChunk(string str, BinaryWriter writer)
            {
                if (str != null && str != string.Empty)
                {
                    for (int i = 0; i < str.Length; ++i)
                    {
                        writer.Write(str[i]);
                    }
                    writer.Write('\0');
                }
            }
            /// <summary>
            /// Wraps the colour in chunk 17 (0x0011) with a 3-byte payload of R, G and B; alpha is
            /// dropped here and is written separately as the transparency percent.
            /// </summary>
            private void WriteColorChunk(Color color, System.IO.FileStream st, BinaryWriter writer)
            {
                ChunkInfo_3ds colrInfo = this.WriteChunkInfoStart(17, st, writer);	//	Color
                writer.Write(color.R);
                writer.Write(color.G);
                writer.Write(color.B);
                WriteChunkInfoEnd(colrInfo, st, writer);
            }
            /// <summary>
            /// Payload is one 4-byte float written as given, so callers decide its range, such as
            /// 0..1 or 0..9.99.
            /// </summary>
            private void WritePercentChunk(float val, System.IO.FileStream st, BinaryWriter writer)
            {
                ChunkInfo_3ds pctInfo = this.WriteChunkInfoStart(0x0031, st, writer);	//	Percent
                writer.Write(val);
                WriteChunkInfoEnd(pctInfo, st, writer);
            }
            /// <summary>
            /// Writes 12 floats, 48 bytes: the three rotation/scale rows and then the translation
            /// row. The fourth column (M14, M24, M34, M44) is left out, so a projective matrix
            /// loses that column.
            /// </summary>
            private void WriteMatrixChunk(Matrix matrix, BinaryWriter writer)
            {
                writer.Write(matrix.M11);
                writer.Write(matrix.M12);
                writer.Write(matrix.M13);

                writer.Write(matrix.M21);
                writer.Write(matrix.M22);
                writer.Write(matrix.M23);

                writer.Write(matrix.M31);
                writer.Write(matrix.M32);
                writer.Write(matrix.M33);

                writer.Write(matrix.M41);
                writer.Write(matrix.M42);
                writer.Write(matrix.M43);
            }
            /// <summary>
            /// The editor chunk (0x3D3D) and the keyframer chunk (0xB000) are written one after the
            /// other as siblings, not nested. Editor data goes first, and the keyframer pass then
            /// fills in frame levels and transformPrev on object_3ds.rootFrame and its frames.
            /// </summary>
            private void WriteMainChunk(Object_3ds object_3ds, System.IO.FileStream st, BinaryWriter writer)
            {
                ChunkInfo_3ds mainInfo = this.WriteChunkInfoStart(0x3D3D, st, writer);
                {
                    WriteEditChunk(object_3ds, st, writer);
                }
                WriteChunkInfoEnd(mainInfo, st, writer);

                ChunkInfo_3ds keyFrameInfo = this.WriteChunkInfoStart(unchecked((short)0xB000), st, writer);
                {
                    WriteKeyFrameChunk(object_3ds, st, writer);
                }
                WriteChunkInfoEnd(keyFrameInfo, st, writer);
            }
            /// <summary>
            /// Every material is written before any mesh. Meshes whose faceIndices are null or
            /// empty are skipped completely. The keyframer pass uses the same face test, so a frame
            /// whose meshes are all faceless is exported as a dummy node.
            /// </summary>
            private void WriteEditChunk(Object_3ds object_3ds, System.IO.FileStream st, BinaryWriter writer)
            {
                foreach (SkinMaterial mtr in object_3ds.skinMaterials)
                {
                    // Each material gets its own 0xAFFF block, so N materials produce N sibling
                    // blocks.
                    ChunkInfo_3ds mcsInfo = this.WriteChunkInfoStart(unchecked((short)0xAFFF), st, writer);
                    {
                        WriteMaterialChunk(mtr, st, writer);
                    }
                    WriteChunkInfoEnd(mcsInfo, st, writer);
                }

                foreach (Mesh_3ds mesh in object_3ds.meshes)
                {
                    if (mesh.faceIndices != null && mesh.faceIndices.Length > 0)
                    {
                        ChunkInfo_3ds ecsInfo = this.WriteChunkInfoStart(0x4000, st, writer);
                        WriteEditObjectChunk(mesh, st, writer);
                        WriteChunkInfoEnd(ecsInfo, st, writer);
                    }
                }
            }
            /// <summary>
            /// Writes the material sub-chunks in a fixed order: name, ambient, diffuse, specular,
            /// shininess, shininess strength, transparency and texture. Each colour is wrapped
            /// twice, once by the outer property chunk and once by WriteColorChunk's own colour
            /// chunk.
            /// </summary>
            private void WriteMaterialChunk(SkinMaterial mtr, System.IO.FileStream st, BinaryWriter writer)
            {
                ChunkInfo_3ds matInfo = this.WriteChunkInfoStart(unchecked((short)0xA000), st, writer);	//	SkinMaterial name
                this.WriteStringChunk(mtr.name, writer);
                WriteChunkInfoEnd(matInfo, st, writer);

                ChunkInfo_3ds ambInfo = this.WriteChunkInfoStart(unchecked((short)0xA010), st, writer);	//	SkinMaterial ambient
                this.WriteColorChunk(mtr.material.Ambient.ToColor(), st, writer);
                WriteChunkInfoEnd(ambInfo, st, writer);

                ChunkInfo_3ds difInfo = this.WriteChunkInfoStart(unchecked((short)0xA020), st, writer);	//	SkinMaterial diffuse
                this.WriteColorChunk(mtr.material.Diffuse.ToColor(), st, writer);
                WriteChunkInfoEnd(difInfo, st, writer);

                ChunkInfo_3ds specInfo = this.WriteChunkInfoStart(unchecked((short)0xA030), st, writer);	//	SkinMaterial specular
                this.WriteColorChunk(mtr.material.Specular.ToColor(), st, writer);
                WriteChunkInfoEnd(specInfo, st, writer);

                ChunkInfo_3ds shiInfo = this.WriteChunkInfoStart(unchecked((short)0xA040), st, writer);	//	SkinMaterial shininess
                // Shininess is the fourth root of Power/1000, clamped to at most 1. Power 16 gives
                // 0.016^0.25 ≈ 0.356, Power 1000 gives 1, and Power 5000 is clamped to 1.
                float factor0 = 1000.0f;
                float val0 = (float)Math.Pow((mtr.material.Power / factor0), 0.25f);
                val0 = Math.Min(1.0f, val0);
                this.WritePercentChunk(val0, st, writer);
                WriteChunkInfoEnd(shiInfo, st, writer);

                ChunkInfo_3ds shinsInfo = this.WriteChunkInfoStart(unchecked((short)0xA041), st, writer);	//	SkinMaterial shininess strength
                // GetBrightness returns HSL lightness in 0..1, so strength lies in 0..9.99. White
                // specular gives 9.99, and grey 128,128,128 gives about 0.502 × 9.99 ≈ 5.01.
                float val1 = mtr.material.Specular.ToColor().GetBrightness() * 9.99f;
                this.WritePercentChunk(val1, st, writer);
                WriteChunkInfoEnd(shinsInfo, st, writer);

                ChunkInfo_3ds trInfo = this.WriteChunkInfoStart(unchecked((short)0xA050), st, writer);	//	SkinMaterial transparency
                // Transparency is the inverse of diffuse alpha scaled to 0..1. A=255 gives 0, A=0
                // gives 1, and A=128 gives 127/255 ≈ 0.498.
                float val2 = 255 - mtr.material.Diffuse.ToColor().A;
                val2 /= 255.0f;
                this.WritePercentChunk(val2, st, writer);
                WriteChunkInfoEnd(trInfo, st, writer);

                // The texture chunk is always written, even when it ends up empty because the
                // material has no file name.
                ChunkInfo_3ds txInfo = this.WriteChunkInfoStart(unchecked((short)0xa200), st, writer);	//	Texture
                this.WriteTextureChunk(mtr, st, writer);
                WriteChunkInfoEnd(txInfo, st, writer);
            }
            private void WriteTextureChunk(SkinMaterial mtr, System.IO.FileStream st, BinaryWriter writer)
            {
                // Only null skips the file-name sub-chunk; an empty name still opens it, but
                // WriteStringChunk then writes no bytes inside it.
                if (mtr.fileNameOnObject != null)
                {
                    ChunkInfo_3ds mapInfo = this.WriteChunkInfoStart(unchecked((short)0xa300), st, writer);	// Texture's file name
                    WriteStringChunk(mtr.fileNameOnObject, writer);
                    WriteChunkInfoEnd(mapInfo, st, writer);
                }
            }
            /// <summary>
            /// The object name must come before the 0x4100 sub-chunk because it is the leading
            /// payload of the 0x4000 chunk opened by WriteEditChunk. A null or empty mesh name adds
            /// no bytes, not even a terminator.
            /// </summary>
            private void WriteEditObjectChunk(Mesh_3ds mesh, System.IO.FileStream st, BinaryWriter writer)
            {
                // object name
                WriteStringChunk(mesh.name, writer);

                ChunkInfo_3ds nobInfo = this.WriteChunkInfoStart(0x4100, st, writer);	// Mesh
                WriteMeshChunk(mesh, st, writer);
                WriteChunkInfoEnd(nobInfo, st, writer);
            }
            /// <summary>
            /// Order inside the mesh chunk: vertices, optional UVs, faces (with smoothing and
            /// material groups nested inside), then the local matrix. The matrix comes from the
            /// frame's CombinedTransformationMatrix, so mesh.frame_3ds.frame must not be null.
            /// </summary>
            private void WriteMeshChunk(Mesh_3ds mesh, System.IO.FileStream st, BinaryWriter writer)
            {
                ChunkInfo_3ds vxInfo = this.WriteChunkInfoStart(0x4110, st, writer);	//	Position of vertices
                WriteVertexChunk(mesh, writer);
                WriteChunkInfoEnd(vxInfo, st, writer);

                // UVs are written only when mappingUs has entries; mappingVs is not checked here.
                if (mesh.mappingUs != null && mesh.mappingUs.Length > 0)
                {
                    ChunkInfo_3ds uvInfo = this.WriteChunkInfoStart(0x4140, st, writer);	//	Position of uv
                    WriteUVMapChunk(mesh, writer);
                    WriteChunkInfoEnd(uvInfo, st, writer);
                }

                ChunkInfo_3ds faceInfo = this.WriteChunkInfoStart(0x4120, st, writer);		//	Face
                WriteFaceChunk(mesh, st, writer);
                WriteChunkInfoEnd(faceInfo, st, writer);

                ChunkInfo_3ds matInfo = this.WriteChunkInfoStart(0x4160, st, writer);	//	Matrix
                WriteMatrixChunk(mesh.frame_3ds.frame.CombinedTransformationMatrix, writer);
                WriteChunkInfoEnd(matInfo, st, writer);
            }
            /// <summary>
            /// The count is cast to ushort, so it wraps above 65535; 70000 points would be written
            /// as 4464 while all 70000 positions still follow. Each point takes 12 bytes (X, Y, Z
            /// floats).
            /// </summary>
            private void WriteVertexChunk(Mesh_3ds mesh, BinaryWriter writer)
            {
                writer.Write((ushort)(mesh.points.Length));
                foreach (Vector3 val in mesh.points)
                {
                    writer.Write(val.X);
                    writer.Write(val.Y);
                    writer.Write(val.Z);
                }
            }
            /// <summary>
            /// The count and the loop both follow points.Length, not the UV arrays. Both mappingUs
            /// and mappingVs must therefore hold at least as many entries as there are points, or
            /// indexing throws.
            /// </summary>
            private void WriteUVMapChunk(Mesh_3ds mesh, BinaryWriter writer)
            {
                writer.Write((ushort)(mesh.points.Length));
                for (int iIndex = 0; iIndex < mesh.points.Length; ++iIndex)
                {
                    writer.Write(mesh.mappingUs[iIndex]);
                    writer.Write(mesh.mappingVs[iIndex]);
                }
            }
            private void WriteFaceChunk(Mesh_3ds mesh, System.IO.FileStream st, BinaryWriter writer)
            {
                // Integer division drops trailing indices that do not complete a triangle; 10
                // indices give 3 faces, and the tenth is not written.
                int faceCount = mesh.faceIndices.Length / 3;
                writer.Write((ushort)faceCount);
                for (int iIndex = 0; iIndex < faceCount; ++iIndex)
                {
                    writer.Write((ushort)(mesh.faceIndices[3 * iIndex]));
                    writer.Write((ushort)(mesh.faceIndices[3 * iIndex + 1]));
                    writer.Write((ushort)(mesh.faceIndices[3 * iIndex + 2]));
                    // Per-face flag word, always written as 0 here; each face takes 8 bytes.
                    writer.Write((ushort)0);
                }
                // The smoothing and face-material chunks are opened before the face chunk's
                // WriteChunkInfoEnd runs, so they are nested inside the 0x4120 chunk after the
                // face list.
                ChunkInfo_3ds smInfo = this.WriteChunkInfoStart(0x4150, st, writer);	//	Smooth
                WriteFaceSmoothChunk(mesh, writer);
                WriteChunkInfoEnd(smInfo, st, writer);

                // One 0x4130 chunk is written per bundle; an empty materialFaceBundles collection
                // writes none.
                foreach (MaterialFaceBundle_3ds mtrBundle in mesh.materialFaceBundles)
                {
                    ChunkInfo_3ds mfInfo = this.WriteChunkInfoStart(0x4130, st, writer);	//	Material Face
                    WriteFaceMatrialChunk(mtrBundle, writer);
                    WriteChunkInfoEnd(mfInfo, st, writer);
                }
            }
            /// <summary>
            /// Layout: material name with terminator, a ushort count, then the face indices. The
            /// width of each index follows the element type of faceIndcies, because writer.Write
            /// picks its overload from that type.
            /// </summary>
            private void WriteFaceMatrialChunk(MaterialFaceBundle_3ds mtrBundle, BinaryWriter writer)
            {
                // object name
                WriteStringChunk(mtrBundle.materialName, writer);

                // face indcies number
                writer.Write((ushort)(mtrBundle.faceIndcies.Length));
                for (int iIndex = 0; iIndex < mtrBundle.faceIndcies.Length; ++iIndex)
                {
                    writer.Write(mtrBundle.faceIndcies[iIndex]);
                }
            }
            /// <summary>
            /// Writes one 4-byte int per entry of faceSmooths, with no count prefix. The number of
            /// entries should match the face count for a reader that expects one mask per face.
            /// </summary>
            private void WriteFaceSmoothChunk(Mesh_3ds mesh, BinaryWriter writer)
            {
                foreach (int iSmooth in mesh.faceSmooths)
                {
                    writer.Write(iSmooth);
                }
            }

            /// <summary>
            /// Prepares the frame tree before writing nodes. If any mesh sits on the root frame,
            /// the root becomes a real node with parent index -1 and sequence number 0. Otherwise
            /// the root gets level -2, which makes the writer skip it, and sequence -1, so its
            /// children get parent index -1.
            /// </summary>
            private void WriteKeyFrameChunk(Object_3ds object_3ds, System.IO.FileStream st, BinaryWriter writer)
            {
                bool isDummy = false;
                // Any mesh counts here, even one without faces.
                foreach (Mesh_3ds mesh_3ds in object_3ds.meshes)
                {
                    if (mesh_3ds.frame_3ds.frame == object_3ds.rootFrame)
                    {
                        isDummy = true;
                        break;
                    }
                }

                if (isDummy == true)
                {
                    object_3ds.rootFrame.frameLevel = -1;
                    object_3ds.rootFrame.frameSubLevel = 0;

                    // Only the root's transformPrev is set in this branch; the other written
                    // frames are expected to carry a transformPrev already.
                    object_3ds.rootFrame.transformPrev
                        = object_3ds.rootFrame.CombinedTransformationMatrix;
                }
                else
                {
                    object_3ds.rootFrame.frameLevel = -2;
                    object_3ds.rootFrame.frameSubLevel = -1;

                    // With no written root, the direct child bone frames become top-level nodes,
                    // so their transformPrev takes their combined (world) matrix. The node tracks
                    // then hold world placement for these frames.
                    FrameDerived[] derivedFrames
                        = FrameDerived.FindDirectChildBoneFrames(object_3ds.rootFrame, false);
                    if (derivedFrames != null && derivedFrames.Length > 0)
                    {
                        foreach (FrameDerived derivedFrame in derivedFrames)
                        {
                            derivedFrame.transformPrev
                                = derivedFrame.CombinedTransformationMatrix;
                        }
                    }
                }

                // Numbering starts from the root's own sequence number: 0 when it is written, -1
                // when it is skipped.
                int currentHierarchyLevel = object_3ds.rootFrame.frameSubLevel;
                this.SetFrameHierarchyLevel(object_3ds.rootFrame, true, ref currentHierarchyLevel);

                this.WriteKeyFrameChunk(object_3ds, object_3ds.rootFrame, st, writer);
            }
            /// <summary>
            /// Assigns pre-order sequence numbers. frameSubLevel is the frame's own index and
            /// frameLevel is its parent's index. A first child gets parent index + 1; a sibling
            /// gets 1 + the last number handed out, which comes after the whole subtree of the
            /// earlier sibling. With root 0: child A gets level 0, sub 1; A's child A1 gets level
            /// 1, sub 2; A's sibling B gets level 0, sub 3. The root keeps its preset values
            /// because it has no parent.
            /// </summary>
            private void SetFrameHierarchyLevel(
                FrameDerived frame, bool firstChild, ref int currentHierarchyLevel)
            {
                if (frame.parentFrame != null)
                {
                    if (firstChild == true)
                    {
                        frame.frameLevel = frame.parentFrame.frameSubLevel;
                        frame.frameSubLevel = 1 + frame.frameLevel;
                    }
                    else
                    {
                        frame.frameLevel = frame.parentFrame.frameSubLevel;

                        frame.frameSubLevel = 1 + currentHierarchyLevel;
                    }
                    // Each assignment advances the shared counter through ref, so later siblings
                    // are numbered after everything already visited.
                    currentHierarchyLevel = frame.frameSubLevel;
                }

                if (frame.FirstChild != null)
                {
                    this.SetFrameHierarchyLevel((FrameDerived)(frame.FirstChild), true,
                        ref currentHierarchyLevel);
                }

                if (frame.Sibling != null)
                {
                    this.SetFrameHierarchyLevel((FrameDerived)(frame.Sibling),
                        false, ref currentHierarchyLevel);
                }
            }

            /// <summary>
            /// Walks the tree in the same FirstChild-then-Sibling pre-order that
            /// SetFrameHierarchyLevel used. This keeps node order in the file matched to the
            /// sequence numbers that parent indices refer to. A skipped frame (level -2) still has
            /// its children and siblings visited.
            /// </summary>
            private void WriteKeyFrameChunk(
                Object_3ds object_3ds, FrameDerived frame, System.IO.FileStream st, BinaryWriter writer)
            {
                if (frame.frameLevel > -2)
                {
                    // The flag starts true and turns false only when some mesh with faces is
                    // attached to this frame. It is passed on as isDummy, so frames without such a
                    // mesh are written under the dummy name.
                    bool frameHasMesh = true;
                    foreach (Mesh_3ds mesh_3ds in object_3ds.meshes)
                    {
                        if (mesh_3ds.frame_3ds.frame == frame
                            && mesh_3ds.faceIndices != null
                            && mesh_3ds.faceIndices.Length > 0)
                        {
                            frameHasMesh = false;
                        }
                    }

                    ChunkInfo_3ds kfhFrInfo = this.WriteChunkInfoStart(unchecked((short)0xb002), st, writer);
                    {
                        WriteKeyFrameDescChunk(frame, frameHasMesh, st, writer);
                    }
                    WriteChunkInfoEnd(kfhFrInfo, st, writer);
                }

                if (frame.FirstChild != null)
                {
                    WriteKeyFrameChunk(object_3ds, (FrameDerived)frame.FirstChild, st, writer);
                }

                if (frame.Sibling != null)
                {
                    WriteKeyFrameChunk(object_3ds, (FrameDerived)(frame.Sibling), st, writer);
                }
            }
            /// <summary>
            /// Writes one node: header, instance name, pivot, then position, rotation and scale
            /// tracks. Each track carries a zeroed header, a key count of 1, a key at time 0 with
            /// zero flags, and the key values taken from transformPrev.
            /// </summary>
            private void WriteKeyFrameDescChunk(FrameDerived frame, bool isDummy, System.IO.FileStream st, BinaryWriter writer)
            {
                ChunkInfo_3ds kfhrInfo = this.WriteChunkInfoStart(unchecked((short)0xB010), st, writer);
                WriteKeyFrameHierarchyChunk(frame, isDummy, st, writer);
                WriteChunkInfoEnd(kfhrInfo, st, writer);

                ChunkInfo_3ds kfohrInfo = this.WriteChunkInfoStart(unchecked((short)0xB011), st, writer);
                WriteStringChunk(frame.Name, writer);
                WriteChunkInfoEnd(kfohrInfo, st, writer);

                ChunkInfo_3ds pivnstInfo = this.WriteChunkInfoStart(unchecked((short)0xB013), st, writer);
                // Pivot is always written as the origin.
                writer.Write(0F);
                writer.Write(0F);
                writer.Write(0F);
                WriteChunkInfoEnd(pivnstInfo, st, writer);

                ChunkInfo_3ds tncknkInfo = this.WriteChunkInfoStart(unchecked((short)0xb020), st, writer);
                {
                    writer.Write((short)0);
                    writer.Write(0F);
                    writer.Write(0F);
                    writer.Write(1);
                    writer.Write(0);
                    writer.Write((short)0);
                    // The position key is the translation row of transformPrev.
                    writer.Write(frame.transformPrev.M41);
                    writer.Write(frame.transformPrev.M42);
                    writer.Write(frame.transformPrev.M43);
                }
                WriteChunkInfoEnd(tncknkInfo, st, writer);

                ChunkInfo_3ds toattnInfo = this.WriteChunkInfoStart(unchecked((short)0xb021), st, writer);
                {
                    writer.Write((short)0);
                    writer.Write(0F);
                    writer.Write(0F);
                    writer.Write(1);
                    writer.Write(0);
                    writer.Write((short)0);

                    Matrix tnmMatrix = frame.transformPrev;
                    bool bLeft = My3DUtil.IsMatrixLeftHanded(frame.transformPrev);
                    // When this frame's handedness differs from its parent's, the first column
                    // (M11, M21, M31) is negated before extracting rotation. This mirrors the X
                    // component of each basis row, so the quaternion comes from a proper rotation.
                    if (frame.parentFrame != null && frame.isRightHanded != frame.parentFrame.isRightHanded)
                    {
                        tnmMatrix.M11 = -tnmMatrix.M11;
                        tnmMatrix.M21 = -tnmMatrix.M21;
                        tnmMatrix.M31 = -tnmMatrix.M31;
                    }

                    // The matrix is normalized before conversion, so any scale in the rows does
                    // not distort the quaternion; scale goes to the 0xB022 track instead.
                    Quaternion q = Quaternion.RotationMatrix(My3DUtil.NormalizeMatrix(tnmMatrix));

                    Vector3 axis = new Vector3(1F, 0F, 0F); float cosHalfAngle = 0F;
                    My3DUtil.QuaternionToAxisAngle(q, ref axis, ref cosHalfAngle);

                    // A degenerate matrix can give NaN or infinite values. Any of these falls back
                    // to axis (1,0,0) with a value of 0, so the file never holds non-finite
                    // rotation data.
                    if (float.IsNaN(cosHalfAngle) || float.IsNaN(axis.X)
                        || float.IsNaN(axis.Y) || float.IsNaN(axis.Z)
                        || float.IsInfinity(cosHalfAngle) || float.IsInfinity(axis.X)
                        || float.IsInfinity(axis.Y) || float.IsInfinity(axis.Z))
                    {
                        axis = new Vector3(1F, 0F, 0F); cosHalfAngle = 0F;
                    }
                    axis.Normalize();

                    // Four floats follow: the negated value from QuaternionToAxisAngle, then the
                    // normalized axis.
                    writer.Write(-cosHalfAngle);
                    writer.Write(axis.X);
                    writer.Write(axis.Y);
                    writer.Write(axis.Z);
                }
                WriteChunkInfoEnd(toattnInfo, st, writer);

                ChunkInfo_3ds tsclnInfo = this.WriteChunkInfoStart(unchecked((short)0xb022), st, writer);
                {
                    writer.Write((short)0);
                    writer.Write(0F);
                    writer.Write(0F);
                    writer.Write(1);
                    writer.Write(0);
                    writer.Write((short)0);
                    // Scale per axis is the length of the matching row, so a row of (2,0,0) gives
                    // 2 and an unscaled row gives 1.
                    writer.Write(new Vector3(frame.transformPrev.M11, frame.transformPrev.M12, frame.transformPrev.M13).Length());
                    writer.Write(new Vector3(frame.transformPrev.M21, frame.transformPrev.M22, frame.transformPrev.M23).Length());
                    writer.Write(new Vector3(frame.transformPrev.M31, frame.transformPrev.M32, frame.transformPrev.M33).Length());
                }
                WriteChunkInfoEnd(tsclnInfo, st, writer);
            }
            /// <summary>
            /// Node header payload: a terminated name (the literal "$$$DUMMY" for dummy nodes), two
            /// zero flag words, then the parent's sequence number as a short, which is -1 for a
            /// top-level node.
            /// </summary>
            private void WriteKeyFrameHierarchyChunk(FrameDerived frame, bool isDummy,
                System.IO.FileStream st, BinaryWriter writer)
            {
                if (isDummy)
                {
                    WriteStringChunk("$$$DUMMY", writer);
                }
                else
                {
                    WriteStringChunk(frame.Name, writer);
                }

                writer.Write((ushort)0);
                writer.Write((ushort)0);
                writer.Write((short)frame.frameLevel);
            }

            /// <summary>
            /// Returns true only when the character was saved. A cancelled options dialog returns
            /// false, and a file read failure throws. Animation import runs after the save, and its
            /// failures are reported but do not change the result.
            /// </summary>
            public bool Import3ds(
                Form activatingForm,
                string fileName, string typeName, DataSet dsCharacterList,
                string studioName, string projectName, string groupName, string characterName)
            {
                bool bOK = false;

                // Load the static file information
                FileStream st = new System.IO.FileStream(fileName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read);
                Object_3ds object_3ds = null;
                // The stream is closed on both the failure and success paths before any UI is
                // shown, so the file stays open only while chunks are parsed.
                try
                {
                    st.Position = 0;
                    object_3ds = new Object_3ds();
                    object_3ds.filename = fileName;
                    ChunkInfo_3ds chunk_3ds = this.ReadChunkInfo(st);
                    this.ReadMainChunk(chunk_3ds, st, object_3ds);
                }
                catch (Exception ex)
                {
                    st.Close();
                    throw ex;
                }
                st.Close();

                if (object_3ds == null)
                {
                    throw new Exception();
                }

                // Finds the largest key time over all position, rotation and scale tracks. For
                // example, position keys 0, 10, 30 and rotation keys 0, 45 give 45. Zero means no
                // keys later than time 0, which later disables animation import.
                int iStepTotalFrames = 0;
                try
                {
                    foreach (Frame_3ds frame_3ds in object_3ds.frames)
                    {
                        // Key times are scanned only for tracks whose value array exists, so a
                        // track with key positions but no values is ignored.
                        if (frame_3ds.vPositions != null)
                        {
                            foreach (int iPosition in frame_3ds.positionKeysPositions)
                            {
                                if (iPosition > iStepTotalFrames)
                                {
                                    iStepTotalFrames = iPosition;
                                }
                            }
                        }
                        if (frame_3ds.rotationMatrices != null)
                        {
                            foreach (int iPosition in frame_3ds.rotationKeysPositions)
                            {
                                if (iPosition > iStepTotalFrames)
                                {
                                    iStepTotalFrames = iPosition;
                                }
                            }
                        }
                        if (frame_3ds.vScales != null)
                        {
                            foreach (int iPosition in frame_3ds.scaleKeysPositions)
                            {
                                if (iPosition > iStepTotalFrames)
                                {
                                    iStepTotalFrames = iPosition;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while scanning keeps the largest time found so far and only shows
                    // the exception in debug mode.
                    if (this.graphicWindow.Debuging == true)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }

                File3dsImportOptions fmiForm = new File3dsImportOptions(iStepTotalFrames, this.graphicWindow, (FrontOperationForm)null);
                if (this.graphicWindow.ShowDialog(fmiForm) == DialogResult.OK)
                {
                    activatingForm.Cursor = Cursors.WaitCursor;
                    this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;

                    bool convertAnimation = fmiForm.ApplyAnimation;

                    BaseCharacterHolder holder
                        = this.Convert3dsObjectToCharacterHolder(object_3ds, characterName, convertAnimation);

                    // The rows swap Y and Z: a row vector (x, y, z) times this matrix gives (x, z,
                    // y). It is passed to DoCommonImportTask and later to
                    // ConvertToLeftHandedSystem for each animation sample.
                    SlimDX.Matrix matrixAxis = SlimDX.Matrix.Identity;
                    {
                        matrixAxis.M11 = 1.0F; matrixAxis.M12 = 0.0F; matrixAxis.M13 = 0.0F;
                        matrixAxis.M21 = 0.0F; matrixAxis.M22 = 0.0F; matrixAxis.M23 = 1.0F;
                        matrixAxis.M31 = 0.0F; matrixAxis.M32 = 1.0F; matrixAxis.M33 = 0.0F;
                    }

                    // Records each frame's transformPrev, together with the holder's root frame,
                    // before the common import task runs. SlimDX.Matrix is a value type, so these
                    // are snapshots. framesHashTable maps a frame back to its Frame_3ds track data
                    // for sampling.
                    Hashtable transformHashTable = new Hashtable();
                    Hashtable framesHashTable = new Hashtable();
                    foreach (Frame_3ds scaleInfo in object_3ds.frames)
                    {
                        transformHashTable[scaleInfo.frame] = scaleInfo.frame.transformPrev;
                        framesHashTable[scaleInfo.frame] = scaleInfo;
                    }

                    transformHashTable[holder.CharacterObject.frameRoot]
                        = holder.CharacterObject.frameRoot.transformPrev;

                    this.DoCommonImportTask(holder, true, matrixAxis, true, true);

                    // Custom normals are built only when one of the edge render modes is on;
                    // smoothing groups are assigned for every vertex afterwards either way.
                    if (holder.renderInSharpEdges == true || holder.renderInSoftEdges == true)
                    {
                        foreach (BaseComponent comp in holder.components)
                        {
                            comp.SetUpCustomNormals();
                        }
                    }


                    foreach (BaseComponent comp in holder.components)
                    {
                        foreach (BaseVertex baseVertex in comp.ar_Vertexs)
                        {
                            BaseVertex.AssignAttachingSmoothGroup(baseVertex);
                        }
                    }

                    System.Drawing.Bitmap thumbImage = null;
                    {
                        if (AnimationStorer.SaveCharacterHolder(dsCharacterList, holder,
                            thumbImage, studioName, projectName, groupName,
                            characterName, typeName, -1) == true)
                        {
                            bOK = true;

                            if (fmiForm.ImportAnimation == true
                                && iStepTotalFrames > 0 && fmiForm.AnimationLength > 0)
                            {
                                try
                                {
                                    // The animation character is named from the character name
                                    // plus "_x", made unique among characters in the same studio,
                                    // project and group.
                                    string animationCharacterName = characterName + "_x";
                                    ArrayList tempNames = new ArrayList();
                                    foreach (DataRow drCharacter in dsCharacterList.Tables["CharacterTable"].Rows)
                                    {
                                        if (((string)drCharacter["StudioName"]) == studioName &&
                                        ((string)drCharacter["ProjectName"]) == projectName &&
                                        ((string)drCharacter["GroupName"]) == groupName)
                                        {
                                            tempNames.Add((string)drCharacter["Name"]);
                                        }
                                    }
                                    animationCharacterName = My3DUtil.GetUniqueName(tempNames, animationCharacterName);

                                    Character characterAnimation
                                        = CreateAnimationCharacter(this.graphicWindow,
                                        holder, dsCharacterList, 
                                        studioName, projectName, groupName,  
                                        animationCharacterName);

                                    if (characterAnimation != null)
                                    {
                                        // Maps each frame of the imported character to the
                                        // matching frame of the animation copy; an entry may have
                                        // a null target, which is skipped below.
                                        Hashtable frameLinkedHashTable
                                            = BuildFrameLinkTableBTWTwoIdeticalCharacters(
                                            holder.CharacterObject, characterAnimation);

                                        // Puts the pre-import snapshots back onto transformPrev
                                        // and TransformationMatrix, so sampling starts from the
                                        // file's own matrices rather than those left by the common
                                        // import task.
                                        foreach (FrameDerived frame3ds in transformHashTable.Keys)
                                        {
                                            frame3ds.transformPrev
                                                = ((Frame)frame3ds).TransformationMatrix
                                                = (SlimDX.Matrix)transformHashTable[frame3ds];
                                        }

                                        BoneAction boneAction = CreateBoneAction(characterAnimation, 0.1f);
                                        // The loop is inclusive, giving AnimationLength + 1
                                        // samples spread evenly over 0..iStepTotalFrames. With 100
                                        // file frames and length 20, readings are 0, 5, …, 100
                                        // across 21 samples.
                                        for (int iNoFrame = 0; iNoFrame < fmiForm.AnimationLength + 1; ++iNoFrame)
                                        {
                                            float reading = ((float)iNoFrame * iStepTotalFrames ) / fmiForm.AnimationLength;

                                            foreach (Frame_3ds frame_3ds in object_3ds.frames)
                                            {
                                                frame_3ds.SetMatrix(reading);
                                            }

                                            // Saves each linked frame's sampled transform, so it
                                            // can be put back after the axis conversion below has
                                            // been applied and copied to the targets.
                                            Hashtable originalHashTable = new Hashtable();
                                            foreach (FrameDerived frame3ds in frameLinkedHashTable.Keys)
                                            {
                                                originalHashTable[frame3ds] = frame3ds.transformPrev;
                                            }
                                            this.ConvertToLeftHandedSystem(holder.CharacterObject, holder, matrixAxis);

                                            foreach (FrameDerived original in frameLinkedHashTable.Keys)
                                            {
                                                FrameDerived target
                                                    = (FrameDerived)frameLinkedHashTable[original];

                                                if (target != null)
                                                {
                                                    // The target takes the converted matrix and scale;
                                                    // the original frames are then reset so the
                                                    // conversion is not applied on top of itself in the
                                                    // next sample.
                                                    target.transformPrev = ((Frame)target).TransformationMatrix
                                                        = original.transformPrev;
                                                    target.vScale = original.vScale;
                                                }
                                            }

                                            foreach (FrameDerived frame3ds in originalHashTable.Keys)
                                            {
                                                frame3ds.transformPrev = ((Frame)frame3ds).TransformationMatrix
                                                        = (SlimDX.Matrix)originalHashTable[frame3ds];
                                            }

                                            // Builds one step per linked frame for this sample.
                                            // timeScaleReading is the sample index, not the file
                                            // time, so steps are spaced by one time-scale unit.
                                            foreach (FrameDerived original in frameLinkedHashTable.Keys)
                                            {
                                                Frame_3ds frame_3ds = (Frame_3ds)framesHashTable[original];

                                                FrameDerived target
                                                    = (FrameDerived)frameLinkedHashTable[original];

                                                FrameAction fa
                                                    = (FrameAction)boneAction.frameActionsHashtable[target];

                                                FrameActionStep fas
                                                    = new FrameActionStep();
                                                fas.timeScaleReading = iNoFrame;
                                                fas.parent = fa;
                                                fas.boneActionSettings = new BoneActionSettings();
                                                fas.boneActionSettings.parentBoundaryAngle = 0;
                                                // A frame with no Frame_3ds entry keeps the
                                                // transform copied in above, without rescaling.
                                                if (frame_3ds != null)
                                                {
                                                    Matrix frameMatrix
                                                        = target.TransformationMatrix;
                                                    if (target.parentFrame != null)
                                                    {
                                                        // Multiplying by the parent's scale folds it into
                                                        // this frame's rows before row lengths are measured.
                                                        frameMatrix
                                                            *= Matrix.Scaling(
                                                            target.parentFrame.vScale);
                                                    }

                                                    Vector3 vVector
                                                        = new Vector3(
                                                        frameMatrix.M11, frameMatrix.M12,
                                                        frameMatrix.M13);
                                                    Vector3 vVectorY
                                                        = new Vector3(
                                                        frameMatrix.M21, frameMatrix.M22,
                                                        frameMatrix.M23);
                                                    Vector3 vVectorZ
                                                        = new Vector3(
                                                        frameMatrix.M31, frameMatrix.M32,
                                                        frameMatrix.M33);

                                                    // Scale is measured relative to originalScale, and
                                                    // each row is divided by it. A row of length 4 with
                                                    // originalScale 2 gives vScale 2, and the stored row
                                                    // shrinks to length 2. A row of length 2 gives
                                                    // vScale 1 and stays unchanged. The translation row
                                                    // keeps the value copied in earlier.
                                                    target.vScale = new Vector3(
                                                        vVector.Length() / frame_3ds.originalScale.X,
                                                        vVectorY.Length() / frame_3ds.originalScale.Y,
                                                        vVectorZ.Length() / frame_3ds.originalScale.Z);
                                                    target.transformPrev.M11 = frameMatrix.M11 / target.vScale.X;
                                                    target.transformPrev.M12 = frameMatrix.M12 / target.vScale.X;
                                                    target.transformPrev.M13 = frameMatrix.M13 / target.vScale.X;
                                                    target.transformPrev.M21 = frameMatrix.M21 / target.vScale.Y;
                                                    target.transformPrev.M22 = frameMatrix.M22 / target.vScale.Y;
                                                    target.transformPrev.M23 = frameMatrix.M23 / target.vScale.Y;
                                                    target.transformPrev.M31 = frameMatrix.M31 / target.vScale.Z;
                                                    target.transformPrev.M32 = frameMatrix.M32 / target.vScale.Z;
                                                    target.transformPrev.M33 = frameMatrix.M33 / target.vScale.Z;
                                                    fas.boneActionSettings.matrix
                                                        = target.transformPrev;
                                                    fas.boneActionSettings.vScale
                                                        = target.vScale;
                                                }
                                                else
                                                {
                                                    fas.boneActionSettings.matrix
                                                        = target.transformPrev;
                                                    fas.boneActionSettings.vScale
                                                        = target.vScale;
                                                }

                                                fa.steps.Add(fas);

                                                // Only the first sample of a top-level target is
                                                // pinned, with its base matrix built as scale then
                                                // rotation from the settings just stored.
                                                if (iNoFrame == 0 && target.parentFrame == null)
                                                {
                                                    fas.isPinned = true;
                                                    fas.combinedToBaseMatrix
                                                        = new ReferenceMatrix(
                                                        Matrix.Scaling(fas.boneActionSettings.vScale)
                                                        * fas.boneActionSettings.matrix);

                                                    BoneAction.GeneratePinFrameInfo(
                                                        boneAction, target, 0);
                                                }
                                            }
                                        }

                                        // Steps were appended frame by frame within each sample,
                                        // so each action's list is sorted by time before saving.
                                        foreach (FrameAction frameAction in boneAction.frameActionsHashtable.Values)
                                        {
                                            frameAction.SortStepsByTime();
                                        }
                                        DataSet dsIndividualData
                                            = AnimationStorer.GetCharacterIndividualDataSet(characterAnimation.characterID);

                                        string group = "Imported_Animations";
                                        string category = "imported_animation";

                                        characterAnimation.characterName = animationCharacterName;
                                        AnimationSaveForm.AddAnimationIntoCharacterAnimationCollection(dsIndividualData,
                                            characterAnimation, this.graphicWindow,
                                            BoneAction.Type.Standard, boneAction.secondsPerTimeScale,
                                            Guid.NewGuid().ToString(), category, group);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any failure in animation import is reported here, while the
                                    // saved character and the true result stand.
                                    if (this.graphicWindow.Debuging == true)
                                    {
                                        MessageBox.Show(ex.ToString());
                                    }
                                    MessageBox.Show("Failed to import animation.");
                                }
                            }
                        }
                    }
                }

                return bOK;
            }
        }
        #endregion
    }
}
