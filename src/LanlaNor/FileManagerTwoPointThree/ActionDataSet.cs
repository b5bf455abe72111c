/*
 * Holds one animation as a single object graph that BinaryFormatter writes and reads in one pass,
 * so the stored layout follows the field names and types of the classes here rather than a
 * hand-written format. WriteToFile serializes the whole set, including each table object and its
 * rows array; ReadFromFile deserializes a separate instance and only then moves its parts into
 * this one. Every table is a thin wrapper around one rows array that starts empty, and matrices
 * appear either as ReferenceMatrix objects or spelled out as sixteen float fields.
 * FrameStepTableRowSortClass supplies a frame-then-time order for frame step rows through the
 * non-generic IComparer interface.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// One saved animation (.ani file) of a library character: the misc settings and the step
	/// tables. Each table is an array of plain rows, written and read whole with the binary
	/// formatter.
	/// </summary>
	[Serializable]
	public partial class ActionDataSet
	{
		/// <summary>
		/// Each part is created up front, so a fresh set serializes with empty tables instead of
		/// null members, and code that fills it can assign rows without creating the table first.
		/// </summary>
		public ActionMiscInfo miscInfo = new ActionMiscInfo();
		public FrameStepTable frameStepTable = new FrameStepTable();
		public PinFrameStepTable pinFrameStepTable = new PinFrameStepTable();
		public FrameActionTable frameActionTable = new FrameActionTable();
		public ActionStepTable actionStepTable = new ActionStepTable();
		public GlowStepTable glowStepTable = new GlowStepTable();
		public SoundTimeMarkTable soundTimeMarkTable = new SoundTimeMarkTable();
		public SoundEffectTable soundEffectTable = new SoundEffectTable();
		public FreeFallGroupTable freeFallGroupTable = new FreeFallGroupTable();
		public FrameScaleTable frameScaleTable = new FrameScaleTable();
		public AttachFrameCombineMatrixTable attachFrameCombineMatrixTable = new AttachFrameCombineMatrixTable();
		public EmbededFrameTable embededFrameTable = new EmbededFrameTable();
		public SubTextureAnimationTable subTextureAnimationTable = new SubTextureAnimationTable();
		public MainTextureAnimationTable mainTextureAnimationTable = new MainTextureAnimationTable();

		/// <summary>
		/// FileMode.Create makes the file or truncates an existing one, and FileShare.None keeps
		/// other handles out until the stream closes; a failure midway leaves whatever bytes were
		/// already written.
		/// </summary>
		public void WriteToFile(string filePath)
		{
			using(FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				// The graph includes every field of every Serializable type reached from this
				// object, so adding, renaming or retyping a field in any class here changes what
				// is stored.
				new BinaryFormatter().Serialize(stream, this);
			}
		}

		/// <summary>
		/// Replaces the content of this data set with the one stored in the file.
		/// </summary>
		public void ReadFromFile(string filePath)
		{
			// The file is read into a separate instance first, so if opening, deserializing or the
			// cast fails, this set keeps its previous content.
			ActionDataSet loaded;
			using(FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				// The cast throws InvalidCastException when the file's root object is of another
				// type.
				loaded = (ActionDataSet)new BinaryFormatter().Deserialize(stream);
			}
			// Each part falls back to a new empty instance when the stored one is null, so callers
			// do not find a null table after loading; only the table object is replaced this way,
			// and a rows array stored as null stays null.
			this.miscInfo = loaded.miscInfo ?? new ActionMiscInfo();
			this.frameStepTable = loaded.frameStepTable ?? new FrameStepTable();
			this.pinFrameStepTable = loaded.pinFrameStepTable ?? new PinFrameStepTable();
			this.frameActionTable = loaded.frameActionTable ?? new FrameActionTable();
			this.actionStepTable = loaded.actionStepTable ?? new ActionStepTable();
			this.glowStepTable = loaded.glowStepTable ?? new GlowStepTable();
			this.soundTimeMarkTable = loaded.soundTimeMarkTable ?? new SoundTimeMarkTable();
			this.soundEffectTable = loaded.soundEffectTable ?? new SoundEffectTable();
			this.freeFallGroupTable = loaded.freeFallGroupTable ?? new FreeFallGroupTable();
			this.frameScaleTable = loaded.frameScaleTable ?? new FrameScaleTable();
			this.attachFrameCombineMatrixTable = loaded.attachFrameCombineMatrixTable ?? new AttachFrameCombineMatrixTable();
			this.embededFrameTable = loaded.embededFrameTable ?? new EmbededFrameTable();
			this.subTextureAnimationTable = loaded.subTextureAnimationTable ?? new SubTextureAnimationTable();
			this.mainTextureAnimationTable = loaded.mainTextureAnimationTable ?? new MainTextureAnimationTable();
		}
	}

	/// <summary>
	/// Per-animation settings with no table structure; four matrices are stored as sixteen separate
	/// float fields each, named M11 to M44 as in ReferenceMatrix, and the eye and direction vectors
	/// as separate X, Y and Z floats.
	/// </summary>
	[Serializable]
	public class ActionMiscInfo
	{
		public bool AttachingToCurveUpVectorFixedOnCurveCharacter;
		public float EyeDirX;
		public float EyeDirY;
		public float EyeDirZ;
		/// <summary>
		/// String fields may hold null, which the formatter restores as null rather than as an
		/// empty string.
		/// </summary>
		public string EyeFrameName;
		public float EyePosX;
		public float EyePosY;
		public float EyePosZ;
		public float EyeUpX;
		public float EyeUpY;
		public float EyeUpZ;
		public int FaceCullMode;
		public bool HasBindingSteps;
		public bool HasFrameHavingConstraint;
		public bool HasFrameHavingNailingConstraint;
		public bool IsBrightenShadow;
		public bool LightingEnabled;
		public bool NailingConstraintAppliedBeforeBindingConstriant;
		public float PosFrameFirstStepCombineMatrixM11;
		public float PosFrameFirstStepCombineMatrixM12;
		public float PosFrameFirstStepCombineMatrixM13;
		public float PosFrameFirstStepCombineMatrixM14;
		public float PosFrameFirstStepCombineMatrixM21;
		public float PosFrameFirstStepCombineMatrixM22;
		public float PosFrameFirstStepCombineMatrixM23;
		public float PosFrameFirstStepCombineMatrixM24;
		public float PosFrameFirstStepCombineMatrixM31;
		public float PosFrameFirstStepCombineMatrixM32;
		public float PosFrameFirstStepCombineMatrixM33;
		public float PosFrameFirstStepCombineMatrixM34;
		public float PosFrameFirstStepCombineMatrixM41;
		public float PosFrameFirstStepCombineMatrixM42;
		public float PosFrameFirstStepCombineMatrixM43;
		public float PosFrameFirstStepCombineMatrixM44;
		public float PosFrameFirstStepCombineToBaseMatrixM11;
		public float PosFrameFirstStepCombineToBaseMatrixM12;
		public float PosFrameFirstStepCombineToBaseMatrixM13;
		public float PosFrameFirstStepCombineToBaseMatrixM14;
		public float PosFrameFirstStepCombineToBaseMatrixM21;
		public float PosFrameFirstStepCombineToBaseMatrixM22;
		public float PosFrameFirstStepCombineToBaseMatrixM23;
		public float PosFrameFirstStepCombineToBaseMatrixM24;
		public float PosFrameFirstStepCombineToBaseMatrixM31;
		public float PosFrameFirstStepCombineToBaseMatrixM32;
		public float PosFrameFirstStepCombineToBaseMatrixM33;
		public float PosFrameFirstStepCombineToBaseMatrixM34;
		public float PosFrameFirstStepCombineToBaseMatrixM41;
		public float PosFrameFirstStepCombineToBaseMatrixM42;
		public float PosFrameFirstStepCombineToBaseMatrixM43;
		public float PosFrameFirstStepCombineToBaseMatrixM44;
		public float PosFrameLastStepCombineMatrixM11;
		public float PosFrameLastStepCombineMatrixM12;
		public float PosFrameLastStepCombineMatrixM13;
		public float PosFrameLastStepCombineMatrixM14;
		public float PosFrameLastStepCombineMatrixM21;
		public float PosFrameLastStepCombineMatrixM22;
		public float PosFrameLastStepCombineMatrixM23;
		public float PosFrameLastStepCombineMatrixM24;
		public float PosFrameLastStepCombineMatrixM31;
		public float PosFrameLastStepCombineMatrixM32;
		public float PosFrameLastStepCombineMatrixM33;
		public float PosFrameLastStepCombineMatrixM34;
		public float PosFrameLastStepCombineMatrixM41;
		public float PosFrameLastStepCombineMatrixM42;
		public float PosFrameLastStepCombineMatrixM43;
		public float PosFrameLastStepCombineMatrixM44;
		public float PosFrameLastStepCombineToBaseMatrixM11;
		public float PosFrameLastStepCombineToBaseMatrixM12;
		public float PosFrameLastStepCombineToBaseMatrixM13;
		public float PosFrameLastStepCombineToBaseMatrixM14;
		public float PosFrameLastStepCombineToBaseMatrixM21;
		public float PosFrameLastStepCombineToBaseMatrixM22;
		public float PosFrameLastStepCombineToBaseMatrixM23;
		public float PosFrameLastStepCombineToBaseMatrixM24;
		public float PosFrameLastStepCombineToBaseMatrixM31;
		public float PosFrameLastStepCombineToBaseMatrixM32;
		public float PosFrameLastStepCombineToBaseMatrixM33;
		public float PosFrameLastStepCombineToBaseMatrixM34;
		public float PosFrameLastStepCombineToBaseMatrixM41;
		public float PosFrameLastStepCombineToBaseMatrixM42;
		public float PosFrameLastStepCombineToBaseMatrixM43;
		public float PosFrameLastStepCombineToBaseMatrixM44;
		public float PositionFrameDirMainX;
		public float PositionFrameDirMainY;
		public float PositionFrameDirMainZ;
		public float PositionFrameDirSecondX;
		public float PositionFrameDirSecondY;
		public float PositionFrameDirSecondZ;
		public float PositionFrameFirstStepToGroundHeight;
		public float PositionFrameLastStepToGroundHeight;
		public string PositionFrameName;
		public bool RecordedFromFile;
		public bool RecordedFromFileBackGround;
		public bool ReverseAttachingToCurve;
		public float SecondsPerTimeScale;
		public float SecondsPerTimeScaleOnSoundRecording;
		public float SecondsPerTimeScaleOnSoundRecordingBackGround;
		public float ShadowScale;
		public int ShadowTransparency;
		public string ShadowTxCharacterGuid;
		public string ShadowTxMeshGuid;
		public int SoundVolume;
		public int SoundVolumeBackGround;
		/// <summary>
		/// The byte array is stored and restored whole, with no interpretation at this level; null
		/// stays null.
		/// </summary>
		public byte[] SpecialData;
		public int SpecularColorA;
		public int SpecularColorB;
		public int SpecularColorG;
		public int SpecularColorR;
		public int SpecularPower;
	}

	/// <summary>
	/// Every table class has this shape: one rows array initialized to an empty array, so a new
	/// table holds zero rows and can be enumerated without a null check.
	/// </summary>
	[Serializable]
	public class FrameStepTable
	{
		/// <summary>
		/// The array has a fixed size, so adding rows means building a new array and assigning it
		/// here.
		/// </summary>
		public FrameStepTableRow[] rows = new FrameStepTableRow[0];
	}

	/// <summary>
	/// FrameID and TimeScaleReading place a row in the step table, and FrameStepTableRowSortClass
	/// orders rows by these two fields.
	/// </summary>
	[Serializable]
	public class FrameStepTableRow
	{
		/// <summary>
		/// A separate Serializable object rather than inline floats; the formatter keeps object
		/// identity, so if two rows point to the same instance they still share one after loading,
		/// and null comes back as null.
		/// </summary>
		public LanlaNor.FileManager.ReferenceMatrix CombinedToBaseMatrix;
		public string FocusingCharacterName;
		public string FocusingFrameName;
		public int FrameID;
		public bool IsNailed;
		public bool IsParentRightHanded;
		public bool IsPinned;
		public bool IsRightHanded;
		public bool IsSpinToSuitNextKey;
		public bool IsSwingToSuitNextKey;
		public float MatScaleX;
		public float MatScaleY;
		public float MatScaleZ;
		public float MatrixPosX;
		public float MatrixPosY;
		public float MatrixPosZ;
		public bool OppositeParentBoundary;
		public int ParentBoundaryAngle;
		public float QuaternionW;
		public float QuaternionX;
		public float QuaternionY;
		public float QuaternionZ;
		public float ScaleX;
		public float ScaleY;
		public float ScaleZ;
		public bool SmothFinish;
		public bool SmothStart;
		public float SoftTf;
		public float SoftTfm;
		public float SoftTr;
		public float SoftTrm;
		public bool SoftingFinish;
		public bool SoftingStart;
		public float SpinSpeed;
		public string Style;
		public float SwingSpeed;
		public float SwingX;
		public float SwingY;
		public float SwingZ;
		public int TimeScaleReading;
		public AttachingInfo attachingInfo;
		/// <summary>
		/// A three-float vector object, restored with the row in the same way as the matrix above.
		/// </summary>
		public LanlaNor.FileManager.ReferenceVector3 ConstraintAxis;

		/// <summary>
		/// Nested types do not inherit Serializable from the outer class, so this attribute is what
		/// lets a row with a non-null attachingInfo be written; without it, serializing such a row
		/// throws.
		/// </summary>
		[Serializable]
		public class AttachingInfo
		{
		public string attachingCharacterName;
		public string attchingFrameName;
		public LanlaNor.FileManager.ReferenceMatrix attachingMatrix;
		public string attachingCurveCharacterName;
		public float attachingCurvePos;
		}
	}

	[Serializable]
	public class PinFrameStepTable
	{
		public PinFrameStepTableRow[] rows = new PinFrameStepTableRow[0];
	}

	/// <summary>
	/// Holds two matrices per row, the previous and the current, as thirty-two flattened floats,
	/// and names its frame by string instead of by FrameID.
	/// </summary>
	[Serializable]
	public class PinFrameStepTableRow
	{
		public float CurrentPinFrameCombineToBaseMatrixM11;
		public float CurrentPinFrameCombineToBaseMatrixM12;
		public float CurrentPinFrameCombineToBaseMatrixM13;
		public float CurrentPinFrameCombineToBaseMatrixM14;
		public float CurrentPinFrameCombineToBaseMatrixM21;
		public float CurrentPinFrameCombineToBaseMatrixM22;
		public float CurrentPinFrameCombineToBaseMatrixM23;
		public float CurrentPinFrameCombineToBaseMatrixM24;
		public float CurrentPinFrameCombineToBaseMatrixM31;
		public float CurrentPinFrameCombineToBaseMatrixM32;
		public float CurrentPinFrameCombineToBaseMatrixM33;
		public float CurrentPinFrameCombineToBaseMatrixM34;
		public float CurrentPinFrameCombineToBaseMatrixM41;
		public float CurrentPinFrameCombineToBaseMatrixM42;
		public float CurrentPinFrameCombineToBaseMatrixM43;
		public float CurrentPinFrameCombineToBaseMatrixM44;
		public string FrameName;
		public float PrevPinFrameCombineToBaseMatrixM11;
		public float PrevPinFrameCombineToBaseMatrixM12;
		public float PrevPinFrameCombineToBaseMatrixM13;
		public float PrevPinFrameCombineToBaseMatrixM14;
		public float PrevPinFrameCombineToBaseMatrixM21;
		public float PrevPinFrameCombineToBaseMatrixM22;
		public float PrevPinFrameCombineToBaseMatrixM23;
		public float PrevPinFrameCombineToBaseMatrixM24;
		public float PrevPinFrameCombineToBaseMatrixM31;
		public float PrevPinFrameCombineToBaseMatrixM32;
		public float PrevPinFrameCombineToBaseMatrixM33;
		public float PrevPinFrameCombineToBaseMatrixM34;
		public float PrevPinFrameCombineToBaseMatrixM41;
		public float PrevPinFrameCombineToBaseMatrixM42;
		public float PrevPinFrameCombineToBaseMatrixM43;
		public float PrevPinFrameCombineToBaseMatrixM44;
		public int TimeScaleReading;
	}

	[Serializable]
	public class FrameActionTable
	{
		public FrameActionTableRow[] rows = new FrameActionTableRow[0];
	}

	/// <summary>
	/// One flag per frame; nothing here keeps FrameID unique across rows.
	/// </summary>
	[Serializable]
	public class FrameActionTableRow
	{
		public int FrameID;
		public bool IsStartAndEndMatrixTheSame;
	}

	[Serializable]
	public class ActionStepTable
	{
		public ActionStepTableRow[] rows = new ActionStepTableRow[0];
	}

	/// <summary>
	/// Matrices are flattened into BaseMat fields here too, while other frames are referred to
	/// partly by name strings and partly by the three binding start FrameIDs.
	/// </summary>
	[Serializable]
	public class ActionStepTableRow
	{
		public string AttachCharacterName;
		public string AttachFrameName;
		public string AttachingToCurveEndFrameName;
		public string AttachingToCurveStartFrameName;
		public float BaseMatM11;
		public float BaseMatM12;
		public float BaseMatM13;
		public float BaseMatM14;
		public float BaseMatM21;
		public float BaseMatM22;
		public float BaseMatM23;
		public float BaseMatM24;
		public float BaseMatM31;
		public float BaseMatM32;
		public float BaseMatM33;
		public float BaseMatM34;
		public float BaseMatM41;
		public float BaseMatM42;
		public float BaseMatM43;
		public float BaseMatM44;
		public float BodyScale;
		public bool CanBindToGroundNormal;
		public bool CanChangeStepInAir;
		public bool CanInheritParentScale;
		public float CurveAttachingPos;
		public float CurveAttachingPosLeadFrameCurrentStep;
		public float CurveAttachingPosLeadFramePrevStep;
		public float CurveAttachingWeight;
		public float ExplosionGravity;
		public float ExplosionSize;
		public int FirstBindingStartFrameID;
		public float Gravity;
		public int ID;
		public bool IsSwirling;
		public int SecondBindingStartFrameID;
		public bool SmothFinish;
		public bool SmothStart;
		public float SoftTf;
		public float SoftTfm;
		public float SoftTr;
		public float SoftTrm;
		public bool SoftingFinish;
		public bool SoftingStart;
		public float SpeedHX;
		public float SpeedHZ;
		public float SpeedVY;
		public string StringConstraintEndFrameName;
		public string StringConstraintStartFrameName;
		public string Style;
		public int ThirdBindingStartFrameID;
		public int TimeScaleReading;
		public bool Visible;
	}

	[Serializable]
	public class GlowStepTable
	{
		public GlowStepTableRow[] rows = new GlowStepTableRow[0];
	}

	/// <summary>
	/// Colour channels are separate ints in A, B, G, R field order, and nothing at this level
	/// limits their range.
	/// </summary>
	[Serializable]
	public class GlowStepTableRow
	{
		public int GlowColorA;
		public int GlowColorB;
		public int GlowColorG;
		public int GlowColorR;
		public float GlowSize;
		public bool IsGlowEffectBright;
		public bool SmothFinish;
		public bool SmothStart;
		public float SoftTf;
		public float SoftTfm;
		public float SoftTr;
		public float SoftTrm;
		public bool SoftingFinish;
		public bool SoftingStart;
		public int TimeScaleReading;
	}

	[Serializable]
	public class SoundTimeMarkTable
	{
		public SoundTimeMarkTableRow[] rows = new SoundTimeMarkTableRow[0];
	}

	[Serializable]
	public class SoundTimeMarkTableRow
	{
		public bool BackGround;
		public bool On;
		/// <summary>
		/// TimeScaleReading is a float in this row but an int in the step rows, so copying between
		/// them needs an explicit conversion.
		/// </summary>
		public float TimeScaleReading;
	}

	[Serializable]
	public class SoundEffectTable
	{
		public SoundEffectTableRow[] rows = new SoundEffectTableRow[0];
	}

	/// <summary>
	/// Declares no fields, so a stored row carries no data of its own and the array records only
	/// how many rows there are.
	/// </summary>
	[Serializable]
	public class SoundEffectTableRow
	{

	}

	[Serializable]
	public class FreeFallGroupTable
	{
		public FreeFallGroupTableRow[] rows = new FreeFallGroupTableRow[0];
	}

	/// <summary>
	/// Three step numbers for start, highest and end; their relative order is not checked when rows
	/// are built or loaded.
	/// </summary>
	[Serializable]
	public class FreeFallGroupTableRow
	{
		public int EndStepNo;
		public int HighestStepNo;
		public int StartStepNo;
	}

	[Serializable]
	public class FrameScaleTable
	{
		public FrameScaleTableRow[] rows = new FrameScaleTableRow[0];
	}

	/// <summary>
	/// Keyed by FrameID like the frame step rows, with Scale and ScaleLength stored exactly as
	/// given.
	/// </summary>
	[Serializable]
	public class FrameScaleTableRow
	{
		public int FrameID;
		public float Scale;
		public float ScaleLength;
	}

	[Serializable]
	public class AttachFrameCombineMatrixTable
	{
		public AttachFrameCombineMatrixTableRow[] rows = new AttachFrameCombineMatrixTableRow[0];
	}

	/// <summary>
	/// Like the pin rows, each row holds two flattened matrices, here tied to a step by StepNo.
	/// </summary>
	[Serializable]
	public class AttachFrameCombineMatrixTableRow
	{
		public float AttachFrameCombinedMatrixM11;
		public float AttachFrameCombinedMatrixM12;
		public float AttachFrameCombinedMatrixM13;
		public float AttachFrameCombinedMatrixM14;
		public float AttachFrameCombinedMatrixM21;
		public float AttachFrameCombinedMatrixM22;
		public float AttachFrameCombinedMatrixM23;
		public float AttachFrameCombinedMatrixM24;
		public float AttachFrameCombinedMatrixM31;
		public float AttachFrameCombinedMatrixM32;
		public float AttachFrameCombinedMatrixM33;
		public float AttachFrameCombinedMatrixM34;
		public float AttachFrameCombinedMatrixM41;
		public float AttachFrameCombinedMatrixM42;
		public float AttachFrameCombinedMatrixM43;
		public float AttachFrameCombinedMatrixM44;
		public float AttachFrameCombinedToBaseMatrixM11;
		public float AttachFrameCombinedToBaseMatrixM12;
		public float AttachFrameCombinedToBaseMatrixM13;
		public float AttachFrameCombinedToBaseMatrixM14;
		public float AttachFrameCombinedToBaseMatrixM21;
		public float AttachFrameCombinedToBaseMatrixM22;
		public float AttachFrameCombinedToBaseMatrixM23;
		public float AttachFrameCombinedToBaseMatrixM24;
		public float AttachFrameCombinedToBaseMatrixM31;
		public float AttachFrameCombinedToBaseMatrixM32;
		public float AttachFrameCombinedToBaseMatrixM33;
		public float AttachFrameCombinedToBaseMatrixM34;
		public float AttachFrameCombinedToBaseMatrixM41;
		public float AttachFrameCombinedToBaseMatrixM42;
		public float AttachFrameCombinedToBaseMatrixM43;
		public float AttachFrameCombinedToBaseMatrixM44;
		public int StepNo;
	}

	[Serializable]
	public class EmbededFrameTable
	{
		public EmbededFrameTableRow[] rows = new EmbededFrameTableRow[0];
	}

	[Serializable]
	public class EmbededFrameTableRow
	{
		/// <summary>
		/// Only a FrameID per row; duplicates are stored as they are.
		/// </summary>
		public int FrameID;
	}

	[Serializable]
	public class SubTextureAnimationTable
	{
		public SubTextureAnimationTableRow[] rows = new SubTextureAnimationTableRow[0];
	}

	/// <summary>
	/// Guid and name references are kept as plain strings and are not parsed or checked on save or
	/// load.
	/// </summary>
	[Serializable]
	public class SubTextureAnimationTableRow
	{
		public bool Brighten;
		public float EffectStrength;
		public int MainID;
		public string MeshContainerName;
		public bool OnMainLightSide;
		public int Speed;
		public string TxContainerGuid;
	}

	[Serializable]
	public class MainTextureAnimationTable
	{
		public MainTextureAnimationTableRow[] rows = new MainTextureAnimationTableRow[0];
	}

	[Serializable]
	public class MainTextureAnimationTableRow
	{
		public int ID;
		/// <summary>
		/// The same string guid reference as the sub texture rows, with ID as an int key that
		/// nothing here keeps unique.
		/// </summary>
		public string MeshGuid;
	}

	/// <summary>
	/// Orders frame step rows by frame, then by time, the order the step table is stored in.
	/// </summary>
	public class FrameStepTableRowSortClass : IComparer
	{
		/// <summary>
		/// Both arguments are cast, so an object of another type throws InvalidCastException and a
		/// null argument throws NullReferenceException at the FrameID read; for example, rows with
		/// FrameID and TimeScaleReading of (2, 5), (1, 9) and (1, 3) sort to (1, 3), (1, 9), (2,
		/// 5).
		/// </summary>
		public int Compare(object x, object y)
		{
			FrameStepTableRow a = (FrameStepTableRow)x;
			FrameStepTableRow b = (FrameStepTableRow)y;
			// CompareTo gives the sign without subtracting, so very large or very negative IDs
			// cannot overflow into the wrong order.
			int result = a.FrameID.CompareTo(b.FrameID);
			if(result == 0)
			{
				// Ties on FrameID fall through to time, which keeps each frame's steps together in
				// time order.
				result = a.TimeScaleReading.CompareTo(b.TimeScaleReading);
			}
			return result;
		}
	}
}
