/*
 * Serializes one model component (name, display flags, normals, blend matrices, texture groups,
 * vertices, polygons, edges and related groups) to and from a binary chunk, with the helper
 * classes below as its records. Write and Read must walk the same sequence of fields: a fixed
 * header of scalars, then length-prefixed arrays where -1 marks a null array. Read treats
 * everything from the edge list onward as optional and loads each later section only while the
 * stream position is still inside the chunk. Counts read from the stream are checked against the
 * bytes left in the chunk or against the arrays already loaded before anything is allocated or
 * indexed.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using LanlaNor.FileManager;

namespace LanlaNor.FileManagerTwoPointThree
{
	[Serializable]
	public partial class ModelComponentInfo : LanlaNor.FileManager.ChunkUnit
	{
		public string name;
		public int frameIndex;
		public bool freezed;
		public bool hidden;
		public bool inVertexColorMode;
		/// <summary>
		/// Defaults to -1 for components built in code; Read always replaces it with the stored
		/// value.
		/// </summary>
		public int symmetryAxis = -1;
		public bool symmetryWeld;
		public int subdivisionLevel;
		/// <summary>
		/// normalsX, normalsY and normalsZ share one stored count: the X array's length is written
		/// once, then the X block, the Y block and the Z block, so Read sizes all three from that
		/// single count.
		/// </summary>
		public float[] normalsX;
		public float[] normalsY;
		public float[] normalsZ;
		public bool individualVertexNormalCustomizedInfoFound;
		/// <summary>
		/// blendingFrameIndices sets the count for the sixteen matrix-element arrays below, one
		/// array per element position; Write emits each of those arrays for exactly this many
		/// entries.
		/// </summary>
		public int[] blendingFrameIndices;
		public float[] blendingOffsetMatrixM11s;
		public float[] blendingOffsetMatrixM12s;
		public float[] blendingOffsetMatrixM13s;
		public float[] blendingOffsetMatrixM14s;
		public float[] blendingOffsetMatrixM21s;
		public float[] blendingOffsetMatrixM22s;
		public float[] blendingOffsetMatrixM23s;
		public float[] blendingOffsetMatrixM24s;
		public float[] blendingOffsetMatrixM31s;
		public float[] blendingOffsetMatrixM32s;
		public float[] blendingOffsetMatrixM33s;
		public float[] blendingOffsetMatrixM34s;
		public float[] blendingOffsetMatrixM41s;
		public float[] blendingOffsetMatrixM42s;
		public float[] blendingOffsetMatrixM43s;
		public float[] blendingOffsetMatrixM44s;
		public ModelTextureGroupInfo[] textureGroupInfos;
		/// <summary>
		/// Stored before vertexInfos with the same per-vertex layout; the later per-vertex sections
		/// (groups, hard corners, customized normals) apply only to vertexInfos.
		/// </summary>
		public ModelVertexInfo[] isolatedVertexInfos;
		public ModelVertexInfo[] vertexInfos;
		public ModelEdgeInfo[] edgeInfos;
		public ModelEdgeCreaseInfo[] edgeCreaseInfos;
		public ModelEdgeGroupInfo[] edgeGroupInfos;
		public ModelPolygonInfo[] polyInfos;
		/// <summary>
		/// Stored as its own value after the edge list, separate from edgeInfos.Length, and loaded
		/// by Read only when the chunk still has data at that point.
		/// </summary>
		public int numEdges;
		#region Inherited Abstract Methods
		
		/// <summary>
		/// Overrides the base class's abstract chunk code with a fixed value for this record.
		/// </summary>
		protected override ushort chunkCode
		{ get{ return 20817; } }

		public override void Write(BinaryWriter writer)
		{
			
			
			WriteChunkHead(writer); // CHUNK---------

			// Scalar header, read back in the same order by Read.
			LanlaNor.FileManager.FileUtil.WriteString(name, writer);
			writer.Write(frameIndex);
			writer.Write(freezed);
			writer.Write(hidden);
			writer.Write(inVertexColorMode);
			writer.Write(symmetryAxis);
			writer.Write(symmetryWeld);
			writer.Write(subdivisionLevel);
			
			// -1 stands for a null array and 0 for an empty one; Read leaves the field untouched
			// on a negative count and allocates a zero-length array on 0.
			if(normalsX == null)
			{
				writer.Write(-1);
			}
			else
			{
				writer.Write(normalsX.Length);
				for(int i = 0; i < normalsX.Length; i++)
				{
					writer.Write(normalsX[i]);
				}
			}
			// No count goes before the Y and Z blocks, because Read reuses the X count for them; Y
			// and Z must therefore hold at least normalsX.Length entries.
			if(normalsX != null)
			{
				for(int i = 0; i < normalsY.Length; i++)
				{
					writer.Write(normalsY[i]);
				}
				for(int i = 0; i < normalsZ.Length; i++)
				{
					writer.Write(normalsZ[i]);
				}
			}
			
			if(blendingFrameIndices == null)
			{
				writer.Write(-1);
			}
			else
			{
				writer.Write(blendingFrameIndices.Length);
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingFrameIndices[i]);
				}
			}
			// Each matrix-element array is written for blendingFrameIndices.Length entries, one
			// whole column after another, matching Read's sixteen loops.
			if(blendingFrameIndices != null)
			{
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM11s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM12s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM13s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM14s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM21s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM22s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM23s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM24s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM31s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM32s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM33s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM34s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM41s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM42s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM43s[i]);
				}
				for(int i = 0; i < blendingFrameIndices.Length; i++)
				{
					writer.Write(blendingOffsetMatrixM44s[i]);
				}
			}
			
			// Only the group names are stored; Read builds a new ModelTextureGroupInfo for each
			// name.
			if(textureGroupInfos == null)
			{
				writer.Write(-1);
			}
			else
			{
				writer.Write(textureGroupInfos.Length);
				for(int i = 0; i < textureGroupInfos.Length; i++)
				{
					LanlaNor.FileManager.FileUtil.WriteString(textureGroupInfos[i].name, writer);
				}
			}
			
			// Pass 0 writes isolatedVertexInfos and pass 1 writes vertexInfos with the same
			// per-vertex layout; Read runs the same two-pass loop and assigns the arrays in the
			// same order.
			for(int iSection = 0; iSection < 2; iSection++)
			{
				ModelVertexInfo[] vertexInfos_temp;
				if(iSection == 0)
				{
					vertexInfos_temp = isolatedVertexInfos;
				}
				else
				{
					vertexInfos_temp = vertexInfos;
				}
				
				if(vertexInfos_temp == null)
				{
					writer.Write(-1);
				}
				else
				{
					writer.Write(vertexInfos_temp.Length);
					for(int i = 0; i < vertexInfos_temp.Length; i++)
					{
						ModelVertexInfo info = vertexInfos_temp[i];
						writer.Write(info.selfHidden);
						writer.Write(info.polyHidden);
						writer.Write(info.symmetryNone);
						writer.Write(info.symmetryCenter);
						writer.Write(info.symmetryPositive);
						writer.Write(info.symmetryVertexIndex);
						writer.Write(info.x);
						writer.Write(info.y);
						writer.Write(info.z);
						writer.Write(info.vertexColor);

						// The weights have no count of their own: they follow the indices and
						// reuse the indices' length, so blendingWeights must be at least that
						// long.
						if(info.blendingIndices == null)
						{
							writer.Write(-1);
						}
						else
						{
							writer.Write(info.blendingIndices.Length);
							for(int j = 0; j < info.blendingIndices.Length; j++)
							{
								writer.Write(info.blendingIndices[j]);
							}
							for(int j = 0; j < info.blendingIndices.Length; j++)
							{
								writer.Write(info.blendingWeights[j]);
							}
						}

						// Per vertex, a count of smooth groups, then for each group its own
						// length-prefixed polygon index list.
						if(info.smoothGroupInfos == null)
						{
							writer.Write(-1);
						}
						else
						{
							writer.Write(info.smoothGroupInfos.Length);
							for(int j = 0; j < info.smoothGroupInfos.Length; j++)
							{
								ModelVertexSmoothGroupInfo smoothGroupInfo = info.smoothGroupInfos[j];
								if(smoothGroupInfo.polygonIndices == null)
								{
									writer.Write(-1);
								}
								else
								{
									writer.Write(smoothGroupInfo.polygonIndices.Length);
									for(int k = 0; k < smoothGroupInfo.polygonIndices.Length; k++)
									{
										writer.Write(smoothGroupInfo.polygonIndices[k]);
									}
								}
							}
						}

						// Each attaching group writes u and v before its polygon index list.
						if(info.attachingGroupInfos == null)
						{
							writer.Write(-1);
						}
						else
						{
							writer.Write(info.attachingGroupInfos.Length);
							for(int j = 0; j < info.attachingGroupInfos.Length; j++)
							{
								ModelVertexAttachingGroupInfo attachingGroupInfo = info.attachingGroupInfos[j];
								writer.Write(attachingGroupInfo.u);
								writer.Write(attachingGroupInfo.v);
								if(attachingGroupInfo.polygonIndices == null)
								{
									writer.Write(-1);
								}
								else
								{
									writer.Write(attachingGroupInfo.polygonIndices.Length);
									for(int k = 0; k < attachingGroupInfo.polygonIndices.Length; k++)
									{
										writer.Write(attachingGroupInfo.polygonIndices[k]);
									}
								}
							}
						}
					}
				}
			}

			// Per polygon: hidden flag, symmetry and material indices, group index list, texture
			// group index, vertex index list, then smooth flags.
			if(polyInfos == null)
			{
				writer.Write(-1);
			}
			else
			{
				writer.Write(polyInfos.Length);
				for(int i = 0; i < polyInfos.Length; i++)
				{
					ModelPolygonInfo info = polyInfos[i];
					
					writer.Write(info.hidden);
					writer.Write(info.symmetryPolyIndex);
					writer.Write(info.skinMaterialIndex);
					
					if(info.polyGroupIndices == null)
					{
						writer.Write(-1);
					}
					else
					{
						writer.Write(info.polyGroupIndices.Length);
						for(int j = 0; j < info.polyGroupIndices.Length; j++)
						{
							writer.Write(info.polyGroupIndices[j]);
						}
					}
					writer.Write(info.textureGroupIndex);
					
					if(info.vertexIndices == null)
					{
						writer.Write(-1);
					}
					else
					{
						writer.Write(info.vertexIndices.Length);
						for(int j = 0; j < info.vertexIndices.Length; j++)
						{
							writer.Write(info.vertexIndices[j]);
						}
					}
					
					writer.Write(info.smoothFlags);
				}
			}
			
			// Edges store their vertex pair and crease weight here; creaseGroup is written
			// separately in the final section.
			if(edgeInfos == null)
			{
				writer.Write(-1);
			}
			else
			{
				writer.Write(edgeInfos.Length);
				for(int i = 0; i < edgeInfos.Length; i++)
				{
					ModelEdgeInfo info = edgeInfos[i];
					writer.Write(info.vertexAIndex);
					writer.Write(info.vertexBIndex);
					writer.Write(info.creaseWeight);
				}
			}
			writer.Write(numEdges);

			// This section is paired with the vertex-group section after it; Read loads both under
			// a single end-of-chunk check.
			if(edgeGroupInfos == null)
			{
				writer.Write(-1);
			}
			else
			{
				writer.Write(edgeGroupInfos.Length);
				for(int i = 0; i < edgeGroupInfos.Length; i++)
				{
					ModelEdgeGroupInfo info = edgeGroupInfos[i];
					writer.Write(info.vertexAIndex);
					writer.Write(info.vertexBIndex);

					if(info.edgeGroupIndices == null)
					{
						writer.Write(-1);
					}
					else
					{
						writer.Write(info.edgeGroupIndices.Length);
						for(int j = 0; j < info.edgeGroupIndices.Length; j++)
						{
							writer.Write(info.edgeGroupIndices[j]);
						}
					}
				}
			}

			// One group index list per main vertex; isolated vertices get none.
			if(vertexInfos == null)
			{
				writer.Write(-1);
			}
			else
			{
				writer.Write(vertexInfos.Length);
				for(int i = 0; i < vertexInfos.Length; i++)
				{
					ModelVertexInfo info = vertexInfos[i];
					if(info.vertexGroupIndices == null)
					{
						writer.Write(-1);
					}
					else
					{
						writer.Write(info.vertexGroupIndices.Length);
						for(int j = 0; j < info.vertexGroupIndices.Length; j++)
						{
							writer.Write(info.vertexGroupIndices[j]);
						}
					}
				}
			}
			
			// Crease entries are stored as three floats each, with no edge reference of their own.
			if(edgeCreaseInfos == null)
			{
				writer.Write(-1);
			}
			else
			{
				writer.Write(edgeCreaseInfos.Length);
				for(int i = 0; i < edgeCreaseInfos.Length; i++)
				{
					ModelEdgeCreaseInfo info = edgeCreaseInfos[i];
					
					writer.Write(info.creaseBias);
					writer.Write(info.creaseBiasWeightA);
					writer.Write(info.creaseBiasWeightB);
				}
			}

			{
				// Writes one hard-corner flag per main vertex after repeating the vertex count, so
				// Read can check that count against the vertices it already loaded.
				ModelVertexInfo[] vertexInfos_temp = vertexInfos;
				if(vertexInfos_temp == null)
				{
					writer.Write(-1);
				}
				else
				{
					writer.Write(vertexInfos_temp.Length);
					for(int i = 0; i < vertexInfos_temp.Length; i++)
					{
						ModelVertexInfo info = vertexInfos_temp[i];
						writer.Write(info.isSubdHardCorner);
					}
				}
			}
			
			{
				// The customized-normal flags follow the same pattern: vertex count, then one flag
				// per main vertex.
				ModelVertexInfo[] vertexInfos_temp = vertexInfos;
				if(vertexInfos_temp == null)
				{
					writer.Write(-1);
				}
				else
				{
					writer.Write(vertexInfos_temp.Length);
					for(int i = 0; i < vertexInfos_temp.Length; i++)
					{
						ModelVertexInfo info = vertexInfos_temp[i];
						writer.Write(info.normalCustomized);
					}
				}
			}
			
			// Repeats the edge count, then one crease group per edge; Read checks this count
			// against the edges it loaded earlier.
			if(edgeInfos == null)
			{
				writer.Write(-1);
			}
			else
			{
				writer.Write(edgeInfos.Length);
				for(int i = 0; i < edgeInfos.Length; i++)
				{
					ModelEdgeInfo info = edgeInfos[i];
					writer.Write(info.creaseGroup);
				}
			}
			
			FinshChunkWriting(writer);   // End CHUNK-------
		}

		public override void Read(Stream stream)
		{
			// The fields below are read in exactly the order Write emits them; any change to one
			// method must be made to the other.
			ReadChunkHead(stream);
			
			name = LanlaNor.FileManager.FileUtil.ReadString(stream);
			frameIndex = LanlaNor.FileManager.FileUtil.ReadInt(stream);
			freezed = LanlaNor.FileManager.FileUtil.ReadBoolean(stream);
			hidden = LanlaNor.FileManager.FileUtil.ReadBoolean(stream);
			inVertexColorMode = LanlaNor.FileManager.FileUtil.ReadBoolean(stream);
			symmetryAxis = LanlaNor.FileManager.FileUtil.ReadInt(stream);
			symmetryWeld = LanlaNor.FileManager.FileUtil.ReadBoolean(stream);
			subdivisionLevel = LanlaNor.FileManager.FileUtil.ReadInt(stream);
			
			// One count serves all three normal arrays; a negative count leaves them as they were.
			int length_normals = LanlaNor.FileManager.FileUtil.ReadInt(stream);
			if(length_normals >= 0)
			{
				// Called before allocating so a corrupt count cannot request arrays larger than
				// the chunk could hold.
				EnsureCountFits(stream, length_normals);
				normalsX = new float[length_normals];
				normalsY = new float[length_normals];
				normalsZ = new float[length_normals];
				for(int i = 0; i < length_normals; i++)
				{
					normalsX[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_normals; i++)
				{
					normalsY[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_normals; i++)
				{
					normalsZ[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
			}
			
			// The sixteen matrix-element arrays are all sized from this one count, mirroring
			// Write.
			int length_blending = LanlaNor.FileManager.FileUtil.ReadInt(stream);
			if(length_blending >= 0)
			{
				EnsureCountFits(stream, length_blending);
				blendingFrameIndices = new int[length_blending];
				blendingOffsetMatrixM11s = new float[length_blending];
				blendingOffsetMatrixM12s = new float[length_blending];
				blendingOffsetMatrixM13s = new float[length_blending];
				blendingOffsetMatrixM14s = new float[length_blending];
				blendingOffsetMatrixM21s = new float[length_blending];
				blendingOffsetMatrixM22s = new float[length_blending];
				blendingOffsetMatrixM23s = new float[length_blending];
				blendingOffsetMatrixM24s = new float[length_blending];
				blendingOffsetMatrixM31s = new float[length_blending];
				blendingOffsetMatrixM32s = new float[length_blending];
				blendingOffsetMatrixM33s = new float[length_blending];
				blendingOffsetMatrixM34s = new float[length_blending];
				blendingOffsetMatrixM41s = new float[length_blending];
				blendingOffsetMatrixM42s = new float[length_blending];
				blendingOffsetMatrixM43s = new float[length_blending];
				blendingOffsetMatrixM44s = new float[length_blending];
				for(int i = 0; i < length_blending; i++)
				{
					blendingFrameIndices[i] = LanlaNor.FileManager.FileUtil.ReadInt(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM11s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM12s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM13s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM14s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM21s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM22s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM23s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM24s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM31s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM32s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM33s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM34s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM41s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM42s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM43s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
				for(int i = 0; i < length_blending; i++)
				{
					blendingOffsetMatrixM44s[i] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
				}
			}
			
			int length_textureGroup = LanlaNor.FileManager.FileUtil.ReadInt(stream);
			if(length_textureGroup >= 0)
			{
				EnsureCountFits(stream, length_textureGroup);
				textureGroupInfos = new ModelTextureGroupInfo[length_textureGroup];
				for(int i = 0; i < length_textureGroup; i++)
				{
					textureGroupInfos[i] = new ModelTextureGroupInfo();
					textureGroupInfos[i].name = LanlaNor.FileManager.FileUtil.ReadString(stream);
				}
			}
			
			// Pass 0 fills isolatedVertexInfos and pass 1 fills vertexInfos; a negative count for
			// either leaves that field unchanged.
			for(int iSection = 0; iSection < 2; iSection++)
			{
				int length_vertex = LanlaNor.FileManager.FileUtil.ReadInt(stream);
				if(length_vertex >= 0)
				{
					EnsureCountFits(stream, length_vertex);
					// The array is assigned to its field before the per-vertex reads, so the field
					// is already set even if a later read throws partway through.
					ModelVertexInfo[] vertexInfos_temp = new ModelVertexInfo[length_vertex];
					if(iSection == 0)
					{
						isolatedVertexInfos = vertexInfos_temp;
					}
					else
					{
						vertexInfos = vertexInfos_temp;
					}

					for(int i = 0; i < length_vertex; i++)
					{
						ModelVertexInfo info = new ModelVertexInfo();
						vertexInfos_temp[i] = info;
						info.selfHidden = LanlaNor.FileManager.FileUtil.ReadBoolean(stream);
						info.polyHidden = LanlaNor.FileManager.FileUtil.ReadBoolean(stream);
						info.symmetryNone = LanlaNor.FileManager.FileUtil.ReadBoolean(stream);
						info.symmetryCenter = LanlaNor.FileManager.FileUtil.ReadBoolean(stream);
						info.symmetryPositive = LanlaNor.FileManager.FileUtil.ReadBoolean(stream);
						info.symmetryVertexIndex = LanlaNor.FileManager.FileUtil.ReadInt(stream);
						info.x = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
						info.y = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
						info.z = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
						info.vertexColor = LanlaNor.FileManager.FileUtil.ReadInt(stream);

						// Indices and weights are both sized from this one count and read as two
						// consecutive blocks.
						int numberOfVertexBlendingIndices = LanlaNor.FileManager.FileUtil.ReadInt(stream);
						if(numberOfVertexBlendingIndices >= 0)
						{
							EnsureCountFits(stream, numberOfVertexBlendingIndices);
							info.blendingIndices = new int[numberOfVertexBlendingIndices];
							info.blendingWeights = new float[numberOfVertexBlendingIndices];
							for(int j = 0; j < numberOfVertexBlendingIndices; j++)
							{
								info.blendingIndices[j] = LanlaNor.FileManager.FileUtil.ReadInt(stream);
							}
							for(int j = 0; j < numberOfVertexBlendingIndices; j++)
							{
								info.blendingWeights[j] = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
							}
						}

						// Each smooth group is created even when its polygon count is negative, in
						// which case its polygonIndices stays null.
						int numberOfSmoothGroupInfos = LanlaNor.FileManager.FileUtil.ReadInt(stream);
						if(numberOfSmoothGroupInfos >= 0)
						{
							EnsureCountFits(stream, numberOfSmoothGroupInfos);
							info.smoothGroupInfos = new ModelVertexSmoothGroupInfo[numberOfSmoothGroupInfos];
							for(int j = 0; j < numberOfSmoothGroupInfos; j++)
							{
								info.smoothGroupInfos[j] = new ModelVertexSmoothGroupInfo();
								int numberOfPolygonInfos = LanlaNor.FileManager.FileUtil.ReadInt(stream);
								if(numberOfPolygonInfos >= 0)
								{
									EnsureCountFits(stream, numberOfPolygonInfos);
									info.smoothGroupInfos[j].polygonIndices = new int[numberOfPolygonInfos];
									for(int k = 0; k < numberOfPolygonInfos; k++)
									{
										info.smoothGroupInfos[j].polygonIndices[k] = LanlaNor.FileManager.FileUtil.ReadInt(stream);
									}
								}
							}
						}

						// u and v come before the polygon count in each attaching group, as Write
						// stores them.
						int numberOfAttachingGroupInfos = LanlaNor.FileManager.FileUtil.ReadInt(stream);
						if(numberOfAttachingGroupInfos >= 0)
						{
							EnsureCountFits(stream, numberOfAttachingGroupInfos);
							info.attachingGroupInfos = new ModelVertexAttachingGroupInfo[numberOfAttachingGroupInfos];
							for(int j = 0; j < numberOfAttachingGroupInfos; j++)
							{
								info.attachingGroupInfos[j] = new ModelVertexAttachingGroupInfo();
								info.attachingGroupInfos[j].u = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
								info.attachingGroupInfos[j].v = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
										
								int numberOfPolygonInfos = LanlaNor.FileManager.FileUtil.ReadInt(stream);
								if(numberOfPolygonInfos >= 0)
								{
									EnsureCountFits(stream, numberOfPolygonInfos);
									info.attachingGroupInfos[j].polygonIndices = new int[numberOfPolygonInfos];
									for(int k = 0; k < numberOfPolygonInfos; k++)
									{
										info.attachingGroupInfos[j].polygonIndices[k] = LanlaNor.FileManager.FileUtil.ReadInt(stream);
									}
								}
							}
						}
					}
				}
			}

			// Polygons are required data: there is no end-of-chunk check before this count.
			int length_poly = LanlaNor.FileManager.FileUtil.ReadInt(stream);
			if(length_poly >= 0)
			{
				EnsureCountFits(stream, length_poly);
				polyInfos = new ModelPolygonInfo[length_poly];

				for(int i = 0; i < length_poly; i++)
				{
					ModelPolygonInfo info = new ModelPolygonInfo();
					polyInfos[i] = info;							
					info.hidden = LanlaNor.FileManager.FileUtil.ReadBoolean(stream);
					info.symmetryPolyIndex = LanlaNor.FileManager.FileUtil.ReadInt(stream);
					info.skinMaterialIndex = LanlaNor.FileManager.FileUtil.ReadInt(stream);
								
					int numberOfGroupIndices = LanlaNor.FileManager.FileUtil.ReadInt(stream);
					if(numberOfGroupIndices >= 0)
					{
						EnsureCountFits(stream, numberOfGroupIndices);
						info.polyGroupIndices = new int[numberOfGroupIndices];
						for(int j = 0; j < numberOfGroupIndices; j++)
						{
							info.polyGroupIndices[j] = LanlaNor.FileManager.FileUtil.ReadInt(stream);
						}
					}
					info.textureGroupIndex = LanlaNor.FileManager.FileUtil.ReadInt(stream);

					int numberOfVertexIndices = LanlaNor.FileManager.FileUtil.ReadInt(stream);
					if(numberOfVertexIndices >= 0)
					{
						EnsureCountFits(stream, numberOfVertexIndices);
						info.vertexIndices = new int[numberOfVertexIndices];
						for(int j = 0; j < numberOfVertexIndices; j++)
						{
							info.vertexIndices[j] = LanlaNor.FileManager.FileUtil.ReadInt(stream);
						}
					}
							
					info.smoothFlags = LanlaNor.FileManager.FileUtil.ReadInt(stream);
				}
			}

			// From here on each section is optional: it is read only if the position is still
			// below the end expression used in EnsureCountFits, so a chunk that stops after the
			// polygons loads with edges and later data left at their defaults.
			if(stream.Position < readerStartPos - 2 + chungLength)
			{
				int length_edge = LanlaNor.FileManager.FileUtil.ReadInt(stream);
				if(length_edge >= 0)
				{
					EnsureCountFits(stream, length_edge);
					edgeInfos = new ModelEdgeInfo[length_edge];

					for(int i = 0; i < length_edge; i++)
					{
						edgeInfos[i] = new ModelEdgeInfo();
						edgeInfos[i].vertexAIndex = LanlaNor.FileManager.FileUtil.ReadInt(stream);
						edgeInfos[i].vertexBIndex = LanlaNor.FileManager.FileUtil.ReadInt(stream);
						edgeInfos[i].creaseWeight = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
					}
				}
			}
			
			// numEdges is independent of the edge list length and has its own end-of-chunk check.
			if(stream.Position < readerStartPos - 2 + chungLength)
			{
				numEdges = LanlaNor.FileManager.FileUtil.ReadInt(stream);
			}
			
			// Edge groups and vertex groups are read under this single check, matching their
			// adjacent placement in Write.
			if(stream.Position < readerStartPos - 2 + chungLength)
			{
				int length_edgeGroup = LanlaNor.FileManager.FileUtil.ReadInt(stream);
				if(length_edgeGroup >= 0)
				{
					EnsureCountFits(stream, length_edgeGroup);
					edgeGroupInfos = new ModelEdgeGroupInfo[length_edgeGroup];

					for(int i = 0; i < length_edgeGroup; i++)
					{
						ModelEdgeGroupInfo info = new ModelEdgeGroupInfo();
						edgeGroupInfos[i] = info;

						info.vertexAIndex = LanlaNor.FileManager.FileUtil.ReadInt(stream);
						info.vertexBIndex = LanlaNor.FileManager.FileUtil.ReadInt(stream);
						int numberOfEdgeGroupIndices = LanlaNor.FileManager.FileUtil.ReadInt(stream);
						if(numberOfEdgeGroupIndices >= 0)
						{
							EnsureCountFits(stream, numberOfEdgeGroupIndices);
							info.edgeGroupIndices = new int[numberOfEdgeGroupIndices];
							// Loops over the array's own length, which equals the count just read.
							for(int j = 0; j < info.edgeGroupIndices.Length; j++)
							{
								info.edgeGroupIndices[j] = LanlaNor.FileManager.FileUtil.ReadInt(stream);
							}
						}
					}
				}
				
				// Only the sign of this count is used; the loop below runs over the loaded
				// vertexInfos, and Write stores vertexInfos.Length here, so the two agree for data
				// Write produced.
				int length_vertexGroup = LanlaNor.FileManager.FileUtil.ReadInt(stream);
				if(length_vertexGroup >= 0)
				{
					// A non-negative vertex-group count with no main vertices loaded is treated as
					// corrupt data rather than skipped.
					if(vertexInfos == null)
					{
						throw new InvalidDataException("Vertex group data found without vertices.");
					}
					// Reads one length-prefixed group list per main vertex; isolated vertices are
					// not included.
					for(int j = 0; j < vertexInfos.Length; j++)
					{
						ModelVertexInfo info = vertexInfos[j];

						int numberOfGroupIndices = LanlaNor.FileManager.FileUtil.ReadInt(stream);
						if(numberOfGroupIndices >= 0)
						{
							EnsureCountFits(stream, numberOfGroupIndices);
							info.vertexGroupIndices = new int[numberOfGroupIndices];
							for(int k = 0; k < numberOfGroupIndices; k++)
							{
								info.vertexGroupIndices[k] = LanlaNor.FileManager.FileUtil.ReadInt(stream);
							}
						}
					}
				}
			}

			if(stream.Position < readerStartPos - 2 + chungLength)
			{
				int length_edgeCrease = LanlaNor.FileManager.FileUtil.ReadInt(stream);
				if(length_edgeCrease >= 0)
				{
					EnsureCountFits(stream, length_edgeCrease);
					edgeCreaseInfos = new ModelEdgeCreaseInfo[length_edgeCrease];

					for(int i = 0; i < length_edgeCrease; i++)
					{
						edgeCreaseInfos[i] = new ModelEdgeCreaseInfo();
						
						edgeCreaseInfos[i].creaseBias = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
						edgeCreaseInfos[i].creaseBiasWeightA = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
						edgeCreaseInfos[i].creaseBiasWeightB = LanlaNor.FileManager.FileUtil.ReadFloat(stream);
					}
				}
			}

			if(stream.Position < readerStartPos - 2 + chungLength)
			{
				// Flags are assigned to the vertices loaded earlier, so the count is checked
				// against vertexInfos instead of the remaining bytes.
				int length_subdHardCorner = LanlaNor.FileManager.FileUtil.ReadInt(stream);
				if(length_subdHardCorner >= 0)
				{
					// With 4 loaded vertices a count of 4 passes and 5 throws; with vertexInfos
					// null only a count of 0 passes.
					EnsureIndexCount(length_subdHardCorner, this.vertexInfos);
					ModelVertexInfo[] vertexInfos_temp = this.vertexInfos;
					for(int i = 0; i < length_subdHardCorner; i++)
					{
						ModelVertexInfo info = vertexInfos_temp[i];
						info.isSubdHardCorner = LanlaNor.FileManager.FileUtil.ReadBoolean(stream);
					}
				}
			}
			
			if(stream.Position < readerStartPos - 2 + chungLength)
			{
				// Set whenever this section is present, even if its count is -1, so it records the
				// section's presence rather than its contents.
				this.individualVertexNormalCustomizedInfoFound = true;
				int length_normalCustomized = LanlaNor.FileManager.FileUtil.ReadInt(stream);
				if(length_normalCustomized >= 0)
				{
					// Same bound as the hard-corner section: the count may not exceed the number
					// of loaded main vertices.
					EnsureIndexCount(length_normalCustomized, this.vertexInfos);
					ModelVertexInfo[] vertexInfos_temp = this.vertexInfos;
					for(int i = 0; i < length_normalCustomized; i++)
					{
						ModelVertexInfo info = vertexInfos_temp[i];
						info.normalCustomized = LanlaNor.FileManager.FileUtil.ReadBoolean(stream);
					}
				}
			}
			
			if(stream.Position < readerStartPos - 2 + chungLength)
			{
				int length_creaseGroup = LanlaNor.FileManager.FileUtil.ReadInt(stream);
				if(length_creaseGroup >= 0)
				{
					// The count may not exceed the loaded edges, so a chunk holding crease groups
					// but no edge list fails on any positive count.
					EnsureIndexCount(length_creaseGroup, this.edgeInfos);
					for(int i = 0; i < length_creaseGroup; i++)
					{
						this.edgeInfos[i].creaseGroup =
							LanlaNor.FileManager.FileUtil.ReadInt(stream);
					}
				}
			}
			
			FinishChunkReading(stream);
		}
		#endregion

		/// <summary>
		/// Compares an element count with the bytes left before the chunk end; with the end at 1000
		/// and the position at 980, a count of 20 passes and 25 throws, since every element takes
		/// at least one byte.
		/// </summary>
		private void EnsureCountFits(Stream stream, int count)
		{
			if(count > readerStartPos - 2 + chungLength - stream.Position)
			{
				throw new InvalidDataException("Element count exceeds the remaining chunk data.");
			}
		}

		/// <summary>
		/// A null target counts as length 0, so any positive count against a missing array throws.
		/// </summary>
		private static void EnsureIndexCount(int count, Array target)
		{
			if(count > (target == null ? 0 : target.Length))
			{
				throw new InvalidDataException("Element count exceeds the number of loaded elements.");
			}
		}
	}

	[Serializable]
	public class ModelPolygonGroupInfo
	{
		public string name;
	}

	//XmcGen_0210_1101_23.46.12: Begin ModelTextureGroupInfo
	[Serializable]
	public class ModelTextureGroupInfo
	{
		/// <summary>
		/// The only texture-group field the component chunk stores.
		/// </summary>
		public string name;
	}
	//End ModelTextureGroupInfo

	//XmcGen_0210_1101_23.46.12: Begin ModelVertexInfo
	[Serializable]
	public class ModelVertexInfo
	{
		/// <summary>
		/// Stored in a later section than the vertex's other fields and loaded only for main
		/// vertices.
		/// </summary>
		public int[] vertexGroupIndices;
		public bool selfHidden;
		public bool polyHidden;
		/// <summary>
		/// Defaults to true for vertices created in code; Read overwrites it from the stream.
		/// </summary>
		public bool symmetryNone = true; //XmcGen_0220_1117_12.01.06: Added Field statement.
		public bool symmetryCenter;
		public bool symmetryPositive;
		/// <summary>
		/// Defaults to -1 for vertices created in code; Read always replaces it.
		/// </summary>
		public int symmetryVertexIndex = -1;
		public float x;
		public float y;
		public float z;
		public int vertexColor;
		public bool isSubdHardCorner;
		public bool normalCustomized; // XmcGen_1220_1229_10.28.01: Need this because we have to save vertex normals
		/// <summary>
		/// Parallel to blendingWeights: the chunk stores one shared count for both arrays.
		/// </summary>
		public int[] blendingIndices;
		public float[] blendingWeights;
		public int[]edgeIndices;
		public ModelVertexSmoothGroupInfo[] smoothGroupInfos;
		public ModelVertexAttachingGroupInfo[] attachingGroupInfos;
	}
	//End ModelVertexInfo

	//XmcGen_0220_1117_12.01.06: Begin ModelVertexSmoothGroupInfo
	[Serializable]
	public class ModelVertexSmoothGroupInfo
	{
		/// <summary>
		/// Length-prefixed in the chunk; -1 marks null.
		/// </summary>
		public int[] polygonIndices;
	}
	//End ModelVertexSmoothGroupInfo

	//XmcGen_0220_1117_12.01.06: Begin ModelVertexAttachingGroupInfo
	[Serializable]
	public class ModelVertexAttachingGroupInfo
	{
		/// <summary>
		/// u and v are stored ahead of polygonIndices in each attaching group.
		/// </summary>
		public float u;
		public float v;
		public int[] polygonIndices;
	}
	//End ModelVertexAttachingGroupInfo

	//XmcGen_0210_1101_23.46.12: Begin ModelEdgeInfo
	[Serializable]
	public class ModelEdgeInfo
	{
		public int vertexAIndex;
		public int vertexBIndex;
		public float creaseWeight;
		/// <summary>
		/// Stored in the component's last optional section, one value per edge, apart from the
		/// edge's other fields.
		/// </summary>
		public int creaseGroup;
		public bool hardenFlag;
		public bool softenFlag;
	}
	//End ModelEdgeInfo

	//XmcGen_0220_1117_12.01.06: Begin ModelEdgeCreaseInfo
	[Serializable]
	public class ModelEdgeCreaseInfo
	{
		/// <summary>
		/// The chunk stores these three floats in this order for each crease entry.
		/// </summary>
		public float creaseBias;
		public float creaseBiasWeightA;
		public float creaseBiasWeightB;
	}
	//End ModelEdgeCreaseInfo

	//XmcGen_0210_1101_23.46.12: Begin ModelEdgeGroupInfo
	[Serializable]
	public class ModelEdgeGroupInfo
	{
		public int vertexAIndex;
		public int vertexBIndex;
		/// <summary>
		/// Length-prefixed after the vertex pair; -1 marks null.
		/// </summary>
		public int[] edgeGroupIndices;
	}
	//End ModelEdgeGroupInfo

	//XmcGen_0220_1117_12.01.06: Begin ModelPolygonInfo
	[Serializable]
	public class ModelPolygonInfo
	{
		public bool hidden;
		/// <summary>
		/// Defaults to -1 for polygons created in code; Read always replaces it.
		/// </summary>
		public int symmetryPolyIndex = -1;
		public int skinMaterialIndex;
		public int[] polyGroupIndices;
		public int textureGroupIndex;
		/// <summary>
		/// Length-prefixed in the chunk; Read leaves it null on a negative count.
		/// </summary>
		public int[] vertexIndices;
		public int[] edgeIndices;
		/// <summary>
		/// Written after the vertex index list as the last value of each polygon.
		/// </summary>
		public int smoothFlags;
		public bool isolatedHidden;
		public bool isUVTopoCopySrc;
	}
	//End ModelPolygonInfo
}
