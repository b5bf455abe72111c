using System;
using System.Collections;
using System.Runtime.Serialization;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// Everything saved of one scene object (mesh, spline, lattice, camera, guide line or
	/// instance). The sections every object has exist from the start; the spline and lattice
	/// sections are created by the writer only for those objects.
	/// </summary>
	[Serializable]
	public partial class ModelInfo
	{
		public ModelCommonInfo modelCommonInfo = new ModelCommonInfo();
		public ModelCameraInfo modelCameraInfo = new ModelCameraInfo();
		public ModelGuidLineInfo modelGuidLineInfo = new ModelGuidLineInfo();
		public ModelInstanceInfo modelInstanceInfo = new ModelInstanceInfo();
		public ModelMiscInfo modelMiscInfo = new ModelMiscInfo();
		public ModelFrameInfoTable modelFrameInfoTable = new ModelFrameInfoTable();
		public ModelFrameEnvelopeInfoTable frameEnvelopeInfoTable = new ModelFrameEnvelopeInfoTable();
		public ModelSkinMaterialInfoTable skinMaterialInfoTable = new ModelSkinMaterialInfoTable();
		public ModelComponentInfoTable componentInfoTable = new ModelComponentInfoTable();
		public ModelTextureFileTable modelTextureFileTable = new ModelTextureFileTable();
		public ModelBGImageFileTable modelBGImageFileTable = new ModelBGImageFileTable();
		public ModelCurveInfo curveInfo;
		public ModelLatticeInfo modelLatticeInfo;

		/// <summary>
		/// Drops the geometry (the component records) once an object has been built from them.
		/// </summary>
		public void ClearGeoContents()
		{
			this.componentInfoTable.componentInfos = null;
		}
	}

	/// <summary>
	/// Group membership, place in the hierarchy and hidden states shared by every kind of object.
	/// </summary>
	[Serializable]
	public class ModelCommonInfo
	{
		public ArrayList groups;
		public bool isolatedHidden;
		public bool freezeSubsetHidden;
		/// <summary>The texts of the nodes above the object's hierarchy node, the top one first (older files have none).</summary>
		[OptionalField]
		public ArrayList hierarchyPath;
	}

	/// <summary>
	/// A saved camera object.
	/// </summary>
	[Serializable]
	public class ModelCameraInfo
	{
		public bool isCamera;
		public bool hidden;
		public bool freezed;
		public bool selected;
		public bool orthographicView;
		public float orthographicZoomScale;
		public float nearViewPlanePos;
		public float farViewPlanePos;
		public float eyeViewAngle;
		public float fAspect;
		public float lookAtPtDist;
		public float scale;
		public float cameraMatrixM11;
		public float cameraMatrixM12;
		public float cameraMatrixM13;
		public float cameraMatrixM14;
		public float cameraMatrixM21;
		public float cameraMatrixM22;
		public float cameraMatrixM23;
		public float cameraMatrixM24;
		public float cameraMatrixM31;
		public float cameraMatrixM32;
		public float cameraMatrixM33;
		public float cameraMatrixM34;
		public float cameraMatrixM41;
		public float cameraMatrixM42;
		public float cameraMatrixM43;
		public float cameraMatrixM44;
	}

	/// <summary>
	/// A saved guide line object.
	/// </summary>
	[Serializable]
	public class ModelGuidLineInfo
	{
		public float matrixM32;
		public float matrixM33;
		public float matrixM34;
		public float matrixM41;
		public float matrixM42;
		public float matrixM43;
		public float matrixM44;
		public bool isGuidLineObject;
		public bool hidden;
		public bool freezed;
		public bool selected;
		public float vPtAX;
		public float vPtAY;
		public float vPtAZ;
		public float vPtBX;
		public float vPtBY;
		public float vPtBZ;
		public float matrixM11;
		public float matrixM12;
		public float matrixM13;
		public float matrixM14;
		public float matrixM21;
		public float matrixM22;
		public float matrixM23;
		public float matrixM24;
		public float matrixM31;
	}

	/// <summary>
	/// A saved instance of another object.
	/// </summary>
	[Serializable]
	public class ModelInstanceInfo
	{
		public bool isInstance;
		public bool hidden;
		public bool freezed;
		public bool selected;
		public string instanceSourceObjectName;
		public SlimDX.Vector3 vInstanceScale;
		public SlimDX.Vector3 mirrorPlaneNormal;
		public LanlaNor.ReferenceMatrix mirrorSourceMatrix;
		public LanlaNor.ReferenceBoolean refPolygonOrderReversed;
		public SlimDX.Vector3 mirrorPlanePos;
		public bool instanceFlipX;
		public bool instanceFlipY;
		public bool instanceFlipZ;
		public string directInstanceSourceObjectName;
		public LanlaNor.ReferenceMatrix instanceMirrorMatrixInCreation;
		public LanlaNor.ReferenceVector3 instanceMirrorAxisInCreation;
		public float InstanceMatrixM11;
		public float InstanceMatrixM12;
		public float InstanceMatrixM13;
		public float InstanceMatrixM14;
		public float InstanceMatrixM21;
		public float InstanceMatrixM22;
		public float InstanceMatrixM23;
		public float InstanceMatrixM24;
		public float InstanceMatrixM31;
		public float InstanceMatrixM32;
		public float InstanceMatrixM33;
		public float InstanceMatrixM34;
		public float InstanceMatrixM41;
		public float InstanceMatrixM42;
		public float InstanceMatrixM43;
		public float InstanceMatrixM44;
	}

	/// <summary>
	/// Object settings: model matrix and scale, groups, display and render options.
	/// </summary>
	[Serializable]
	public class ModelMiscInfo
	{
		public float ModelScaleX;
		public float ModelScaleY;
		public float ModelScaleZ;
		public ModelPolygonGroupInfo[] polygonGroupInfos;
		public ModelPolygonGroupInfo[] edgeGroupInfos;
		public ModelPolygonGroupInfo[] vertexGroupInfos;
		public string[] edgeSubdCreaseGroupNames;
		public float ModelMatrixM11;
		public float ModelMatrixM12;
		public float ModelMatrixM13;
		public float ModelMatrixM14;
		public float ModelMatrixM21;
		public float ModelMatrixM22;
		public float ModelMatrixM23;
		public float ModelMatrixM24;
		public float ModelMatrixM31;
		public float ModelMatrixM32;
		public float ModelMatrixM33;
		public float ModelMatrixM34;
		public float ModelMatrixM41;
		public float ModelMatrixM42;
		public float ModelMatrixM43;
		public float ModelMatrixM44;
		public string matCapIdName;
		public float[] edgeSubdCreaseGroupWeights;
		public float ModelRadiusStatic;
		public float[] guidLinePtAX;
		public float[] guidLinePtAY;
		public float[] guidLinePtAZ;
		public float[] guidLinePtBX;
		public float[] guidLinePtBY;
		public float[] guidLinePtBZ;
		public bool[] guidLineHiddens;
		public bool isCurveObject;
		public bool autoSubdCrease;
		public bool isOrganicType;
		public bool isImagePlane;
		public bool drawInTransparent;
		public bool drawInGray;
		public bool drawInWireFrame;
		public bool renderInSharpEdges;
		public bool renderInSoftEdges;
		public bool showSubdCage;
		public bool canRenderInMatCap;
		public bool isShadowAcceptor;
		public float staticCubeMapUVScale;
		public string matCapFile;
		public float NormalModifier;
		public int UVWrapingLineColor;
		public int UVWrapingBgColor;
		public int UVWrapingSelectionColor;
		public int UVWrapingUnselectionColor;
		public int UVWrapingGridColor;
		public int[] paintColors;
		public int numGuidLines;
		public bool hidden;
		public bool freezed;
		public bool selected;
		public bool showTexture;
		public int symmetryAxis;
	}

	/// <summary>
	/// The frame hierarchy of a saved object.
	/// </summary>
	[Serializable]
	public class ModelFrameInfoTable
	{
		public System.Data.DataTable frameTable;
	}

	/// <summary>
	/// The skinning envelopes of a saved object, one per frame.
	/// </summary>
	[Serializable]
	public class ModelFrameEnvelopeInfoTable
	{
		public ModelFrameEnvelopeInfo[] modelFrameEnvelopeInfos;
	}

	/// <summary>
	/// The skin materials of a saved object.
	/// </summary>
	[Serializable]
	public class ModelSkinMaterialInfoTable
	{
		public ModelSkinMaterialInfo[] skinMaterialInfos;
	}

	/// <summary>
	/// The mesh components of a saved object.
	/// </summary>
	[Serializable]
	public class ModelComponentInfoTable
	{
		public ModelComponentInfo[] componentInfos;
	}
}
