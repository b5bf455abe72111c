using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	public partial class ModelComponentInfo
	{
		/// <summary>
		/// Lattice-deformed positions, one per entry of vertexInfos. Loaders use them only when
		/// the lengths match.
		/// </summary>
		public ModelVertexInfo_Lattice[] vertexInfos_Lattice;
		public int subdToggleLevel;
		public int evenEdgeSpacingOnCreaseSubdivisionFlag;
		public bool[] polyIsolatedHiddenFlags;
		public bool isCC3StyleImport;
		// Index maps and extra positions, UVs and normals an imported file held beyond the
		// vertices, so that the object can be written back as it came.
		public int vLength;
		public int[] vIndexMap;
		public int[] vIndexMap2;
		public float[] vsExtraX;
		public float[] vsExtraY;
		public float[] vsExtraZ;
		public int vtLength;
		public int[] vtIndexMap;
		public int[] vtIndexMap2;
		public float[] vtsExtraX;
		public float[] vtsExtraY;
		public int vnLength;
		public int[] vnIndexMap;
		public int[] vnIndexMap2;
		public float[] vnsExtraX;
		public float[] vnsExtraY;
		public float[] vnsExtraZ;
		// Per-vertex curvature and ambient occlusion with their colour settings.
		public float[] vertexCurvatures;
		public bool vertexCurvatureColorContrastEnabled;
		public float vertexCurvatureMapScale;
		public System.Drawing.Color vertexCurvatureConvexColor;
		public System.Drawing.Color vertexCurvatureConcaveColor;
		public System.Drawing.Color vertexCurvatureFlatColor;
		public float[] vertexAOs;
		public float vertexAOScale;
		public bool vertexCurvatureColorIncludeAO;
		public bool vertexAOColorIncludeCurvature;
		public bool vertexAOColorDarker;
		public bool vertexColorIncludeCurvature;
		public bool vertexColorIncludeAO;
		public ModelComponentFaceBaryBindingInfo modelComponentFaceBaryBindingInfo;
		public ModelComponentVertexBaryBindingInfo modelComponentVertexBaryBindingInfo;
	}

	/// <summary>
	/// The face bindings of a saved component: four parallel lists, one entry per bound
	/// component, naming it by character and component name.
	/// </summary>
	[Serializable]
	public class ModelComponentFaceBaryBindingInfo
	{
		public ArrayList faceBaryBindingInfoCharacterNames;
		public ArrayList faceBaryBindingInfoComponentNames;
		public ArrayList rAr_FaceBaryBindingInfos;
		public ArrayList rAr_FaceBaryBindingDirectionInfos;
	}

	/// <summary>
	/// The vertex bindings of a saved component and the component they bind to.
	/// </summary>
	[Serializable]
	public class ModelComponentVertexBaryBindingInfo
	{
		public LanlaNor.VertexBaryBindingInfo[] ar_VertexBaryBindingInfos;
		public string vertexBaryBindingInfoCharacterName;
		public string vertexBaryBindingInfoComponentName;
		public bool isOriginalPosInWorldSpace;
	}
}
