/*
 * Holds the index of one library character as plain serializable containers: MeshDataSet keeps a
 * character ID and one table object per kind of record, and each table wraps nothing but an array
 * of row objects. Rows are flat fields with no methods, so vectors, matrices and colours are split
 * into separate floats or ints. Integer keys such as MeshID and ParentFrameID are plain values;
 * nothing in these classes checks that they match the ID of any row.
 */
using System;
using System.Collections;
using System.IO;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// The index of one library character (its Character.xml file): meshes, ambient colours,
	/// frames, animations and animation groups as plain rows for the binary formatter.
	/// </summary>
	[Serializable]
	public class MeshDataSet
	{
		public int characterID;
		/// <summary>
		/// A new set starts with every table present and empty. After deserialization the fields
		/// hold whatever was saved, and the initializers do not run again.
		/// </summary>
		public MeshTable meshTable = new MeshTable();
		public AmbientTable ambientTable = new AmbientTable();
		public FrameTable frameTable = new FrameTable();
		public AnimationTable animationTable = new AnimationTable();
		public AnimationGroupTable animationGroupTable = new AnimationGroupTable();
	}

	[Serializable]
	public class MeshTable
	{
		/// <summary>
		/// Starts as a zero-length array, so a loop over rows runs no times on a new table. Adding
		/// a row means assigning a larger array, because arrays cannot grow.
		/// </summary>
		public MeshTableRow[] rows = new MeshTableRow[0];
	}

	[Serializable]
	public class MeshTableRow
	{
		/// <summary>
		/// The two copy-right flags and the two share flags further down are independent booleans,
		/// and nothing here keeps them consistent with each other.
		/// </summary>
		public bool CopyRightProtected;
		public bool CopyRightProtectionEnabled;
		public string Description;
		public bool ExportToXFileDisabled;
		/// <summary>
		/// The EyeDir, EyePos and EyeUp vectors and the PosFDM and PosFDS vectors below are each
		/// stored as three separate floats, X then Y then Z.
		/// </summary>
		public float EyeDirX;
		public float EyeDirY;
		public float EyeDirZ;
		public string EyeFN;
		public float EyePosX;
		public float EyePosY;
		public float EyePosZ;
		public float EyeUpX;
		public float EyeUpY;
		public float EyeUpZ;
		public int FaceCullMode;
		public string GUID;
		public bool HasAlpha;
		public int ID;
		public bool IsBrightenShadow;
		public bool IsExportFree;
		public bool IsIntrinsic;
		public bool IsModelFormat;
		public bool LightingEnabled;
		public float MeshPaletteEntriesModifier;
		public int NumFaces;
		public int NumVertices;
		public int Num_columns;
		public int Num_rows;
		public float ObjectRadiusStatic;
		public string OriginalGUID;
		public float PosFDMX;
		public float PosFDMY;
		public float PosFDMZ;
		public float PosFDSX;
		public float PosFDSY;
		public float PosFDSZ;
		public string PosFN;
		public float Scale;
		public float ShadowScale;
		public int ShadowTransparency;
		public string ShadowTxCharacterGuid;
		public string ShadowTxMeshGuid;
		public bool ShareProtected;
		public bool ShareProtectionEnabled;
		/// <summary>
		/// The specular colour is held as four separate int channels. Their range is not limited
		/// here.
		/// </summary>
		public int SpecClrA;
		public int SpecClrB;
		public int SpecClrG;
		public int SpecClrR;
		/// <summary>
		/// A raw byte payload saved as it stands. It may be null.
		/// </summary>
		public byte[] SpecificData;
		public int SpecularPower;
	}

	[Serializable]
	public class AmbientTable
	{
		public AmbientTableRow[] rows = new AmbientTableRow[0];
	}

	[Serializable]
	public class AmbientTableRow
	{
		/// <summary>
		/// The ambient colour is held as separate R, G and B ints.
		/// </summary>
		public int Attribute;
		public int B;
		public int G;
		public string MeshContainerName;
		public int MeshID;
		public int R;
	}

	[Serializable]
	public class FrameTable
	{
		public FrameTableRow[] rows = new FrameTableRow[0];
	}

	[Serializable]
	public class FrameTableRow
	{
		public float FPMRX;
		public float FPMRY;
		public float FPMRZ;
		public float FPRRX;
		public float FPRRY;
		public float FPRRZ;
		public int ID;
		public bool IsIKEndBone;
		public bool IsLeftSide;
		public bool IsSymmetryCenterFrame;
		public bool LeftHanded;
		/// <summary>
		/// The frame matrix is held as sixteen floats named by row then column, from MatM11 to
		/// MatM44. Rebuilding the matrix needs all sixteen.
		/// </summary>
		public float MatM11;
		public float MatM12;
		public float MatM13;
		public float MatM14;
		public float MatM21;
		public float MatM22;
		public float MatM23;
		public float MatM24;
		public float MatM31;
		public float MatM32;
		public float MatM33;
		public float MatM34;
		public float MatM41;
		public float MatM42;
		public float MatM43;
		public float MatM44;
		public bool MirrorAxisIsZ;
		public string Name;
		/// <summary>
		/// A plain int with no check that a row with this ID exists.
		/// </summary>
		public int ParentFrameID;
		public float Scale;
		public float ScaleLength;
		public string SymmetryCounterPartFrameName;
	}

	[Serializable]
	public class AnimationTable
	{
		public AnimationTableRow[] rows = new AnimationTableRow[0];
	}

	[Serializable]
	public class AnimationTableRow
	{
		/// <summary>
		/// The character and the animation's group are referred to by name strings, not by row
		/// index.
		/// </summary>
		public string CharacterName;
		public bool DynamicPosition;
		public int EngageID;
		public bool FirstStepAttachingFree;
		public string GUID;
		public string GroupName;
		public int ID;
		public bool IsIntrinsic;
		public bool IsStartAndEndFramesPositionTheSame;
		public int KeysPerScale;
		public bool LastStepAttachingFree;
		public int MaxTimeScaleReading;
		public int MeshID;
		public string Name;
		public int PlayBackType;
		public float Scale;
		public float SecondsPerTimeScale;
		public bool TotalAttaching;
		public bool TotalAttachingFree;
		public string TypeName;
	}

	[Serializable]
	public class AnimationGroupTable
	{
		public AnimationGroupTableRow[] rows = new AnimationGroupTableRow[0];
	}

	[Serializable]
	public class AnimationGroupTableRow
	{
		/// <summary>
		/// Groups are stored by GUID and name only, and no animation list is held here.
		/// </summary>
		public string GUID;
		public bool IsIntrinsic;
		public string Name;
		public string TypeName;
	}
}
