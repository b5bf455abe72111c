using System;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class TerrainHeightProcessingForm
	{
		/// <summary>
		/// Takes the heights straight from a mesh whose vertices lie on a regular X/Z lattice: the
		/// lattice steps are the smallest gaps between distinct X and between distinct Z values,
		/// and every vertex height goes into the cell of its lattice point.
		/// </summary>
		private void SetupHeightsInfoByGridMesh(TerrainCharacter character, CustomVertex.PositionNormal[] positionVertices)
		{
			float minX = float.MaxValue, maxX = float.MinValue, minZ = float.MaxValue, maxZ = float.MinValue;
			ArrayList xs = new ArrayList();
			ArrayList zs = new ArrayList();
			ArrayList heightsTemp = new ArrayList();
			foreach (CustomVertex.PositionNormal v in positionVertices)
			{
				Vector3 p = v.Position;
				minX = Math.Min(minX, p.X);
				maxX = Math.Max(maxX, p.X);
				minZ = Math.Min(minZ, p.Z);
				maxZ = Math.Max(maxZ, p.Z);
				xs.Add(p.X);
				zs.Add(p.Z);
				TerrainCharacter.BasicVertex vertex = new TerrainCharacter.BasicVertex();
				vertex.X = p.X;
				vertex.Y = p.Y;
				vertex.Z = p.Z;
				heightsTemp.Add(vertex);
			}
			character.minX = minX;
			character.maxX = maxX;
			character.minZ = minZ;
			character.maxZ = maxZ;
			FillLandHeightsDateArrayByGridPt(character, heightsTemp, minX, maxX, SmallestStep(xs), minZ, maxZ, SmallestStep(zs));
		}

		// The smallest gap between distinct sorted values (1 when all values are the same).
		private static float SmallestStep(ArrayList values)
		{
			values.Sort();
			float step = float.MaxValue;
			for (int i = 1; i < values.Count; i++)
			{
				float gap = (float)values[i] - (float)values[i - 1];
				if (gap > 1e-5f && gap < step)
				{
					step = gap;
				}
			}
			return step == float.MaxValue ? 1f : step;
		}
	}
}
