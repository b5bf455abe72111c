/*
 * Defines an effect character whose animation is a list of timed steps, each holding start and end
 * colors, transparency, blur strength and core, facing, brightness, ball-style and ring-width
 * settings. Creating a bone action builds a HallowEffectCharacterAnimation, whose constructor
 * attaches a HallowEffect that owns the step list. The steps round-trip through XML:
 * GetAnimationSepecialDataSetStream writes one StepTable row per step, and SetSpecialAnimationData
 * reads the rows back into new steps. Both use the column layout from
 * GenerateAnimationSepecialDataSet. Static mesh and effect containers and the devices list are
 * shared by all instances. Render checks visibility and the current action step, then wraps the
 * draw in a render-state save and restore.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;


namespace LanlaNor
{
	[CharacterAttribute("HallowObject",IsEffectObject = true,CanHaveMultipleSkin = false)]
	public class HallowEffectCharacter : EffectCharacter
	{
		/// <summary>
		/// These containers are static, so a single set serves every instance of this class rather
		/// than one set per character.
		/// </summary>
		private static GeneralMeshContainer ringMesh0Container = new GeneralMeshContainer();
		private static GeneralMeshContainer ringMesh1Container = new GeneralMeshContainer();
		private static GeneralMeshContainer ringMesh2Container = new GeneralMeshContainer();
		private static GeneralMeshContainer ringMesh3Container = new GeneralMeshContainer();
		private static GeneralMeshContainer ringMesh4Container = new GeneralMeshContainer();
		private static GeneralMeshContainer ringMesh5Container = new GeneralMeshContainer();
		private static GeneralMeshContainer ringMesh6Container = new GeneralMeshContainer();
		private static GeneralMeshContainer ringMesh7Container = new GeneralMeshContainer();
		private static EffectContainer haloEffectContainer = new EffectContainer("Media\\Character\\Effects\\Hallow.fx");

		/// <summary>
		/// Devices seen by this class. A device's index here is also its slot in any parallel list
		/// read through GetStaticDeviceObject.
		/// </summary>
		private	static ArrayList devices = new ArrayList();

		private Mesh ballMesh;
		private Mesh ringMesh0;
		private Mesh ringMesh1;
		private Mesh ringMesh2;
		private Mesh ringMesh3;
		private Mesh ringMesh4;
		private Mesh ringMesh5;
		private Mesh ringMesh6;
		private Mesh ringMesh7;
		
		private Effect hallowRenderEffect;

        /// <summary>
        /// Every new action gets its own HallowEffect from this constructor. CreateNewInstance
        /// builds a fresh action with the same character, type and scale, without copying this
        /// action's steps.
        /// </summary>
        public class HallowEffectCharacterAnimation : BoneAction
		{
			public HallowEffectCharacterAnimation(Character character,Type type,float scale) : base(character,type,scale)
			{
				this.effectObject = new HallowEffect(this);
			}
			public override BoneAction CreateNewInstance()
			{
				return new HallowEffectCharacterAnimation(this.character,this.type,this.scale);
			}
		}

		public class HallowEffect : EffectObject
		{
			public HallowEffect(BoneAction boneAction) : base(boneAction)
			{
			}
			
			/// <summary>
			/// Makes a detached copy: the constructor receives the current action, but boneAction
			/// is then cleared. Each step is cloned with the parameterless overload, which builds
			/// the new step from the existing step's parent rather than from this copy.
			/// </summary>
			public override EffectObject Clone()
			{
				HallowEffect copy = new HallowEffect(this.boneAction);
	
				copy.boneAction = null;
				copy.canMoveFirstStep = canMoveFirstStep;
				foreach(EffectStep step in this.steps)
				{
					copy.steps.Add(step.Clone());
				}
				
				return copy;
			}
			/// <summary>
			/// Unlike Clone(), this keeps the given action and passes the copy to each step clone
			/// as its new parent, so the steps belong to the new effect object.
			/// </summary>
			public override EffectObject Clone(BoneAction boneAction)
			{
				HallowEffect copy = new HallowEffect(boneAction);
	
				copy.canMoveFirstStep = canMoveFirstStep;
				foreach(EffectStep step in this.steps)
				{
					copy.steps.Add(step.Clone(copy));
				}
				
				return copy;
			}
			public override void Render()
			{
			}
		}
		
		/// <summary>
		/// One keyframe of the effect. A new field here must also be added to the full constructor,
		/// to Clone, to the StepTable columns and to both the save and load loops, or it is lost on
		/// copy or save.
		/// </summary>
		public class HallowEffectStep : EffectStep
		{
			public bool isSmallCore;
			public Color startColor = Color.White;
			public Color endColor = Color.DarkOrange;
			public int transParency = 150;
			public float blurStrength = 5F;
			
			public bool isEyeFacing = true;
			public bool isBright = true;
			public bool isBallStyle = true;
			
			public int ringWidth = 1;

			public HallowEffectStep(EffectObject effectObject,int timeScaleReading) : base(effectObject,timeScaleReading)
			{
			}
			public HallowEffectStep(EffectObject effectObject,int timeScaleReading,Color startColor,Color endColor,int transParency,bool isSmallCore,float blurStrength,bool isEyeFacing,bool isBright,bool isBallStyle,int ringWidth) : base(effectObject,timeScaleReading)
			{
				this.startColor = startColor;
				this.endColor = endColor;
				this.transParency = transParency;
				this.isSmallCore = isSmallCore;
				this.blurStrength = blurStrength;
				this.isEyeFacing = isEyeFacing;
				this.isBright = isBright;
				this.isBallStyle = isBallStyle;
				this.ringWidth = ringWidth;
			}
			
			public override BasicStep Clone()
			{
	    		// Copies the constructor-level settings plus the softing and smoothing fields of
	    		// the base step. The parent stays this step's parent.
	    		return new HallowEffectStep(this.parent as EffectObject
											,this.timeScaleReading
											,this.startColor
											,this.endColor
											,this.transParency
											,this.isSmallCore
											,this.blurStrength
											,this.isEyeFacing
											,this.isBright
											,this.isBallStyle
											,this.ringWidth
											){
	    											softingStart  = this.softingStart  ,
	    											softingFinish = this.softingFinish ,
	    											
	    											smothStart    = this.smothStart    ,
	    											smothFinish   = this.smothFinish   ,
	    											
	    											softTf        = this.softTf        ,
	    											softTfm       = this.softTfm       ,
	    											softTr        = this.softTr        ,
	    											softTrm       = this.softTrm       ,
	    										};
	    	}
			/// <summary>
			/// Both overloads below clone first and then overwrite a single field, so they keep
			/// every other copied setting.
			/// </summary>
			public override BasicStep Clone(int timeScaleReading)
			{
	    		HallowEffectStep copy = (HallowEffectStep)this.Clone();
	    		copy.timeScaleReading = timeScaleReading;
	    		return copy;
	    	}
			public override BasicStep Clone(BaseStepContainer parent)
			{
	    		HallowEffectStep copy = (HallowEffectStep)this.Clone();
	    		copy.parent = parent;
	    		return copy;
	    	}
	    	
			public override void Update(float timeScaleReading,EffectStep nextStep)
			{
			}
		}
		

		/// <summary>
		/// Rebuilds steps from XML written by GetAnimationSepecialDataSetStream. The three out
		/// values are always null here. ReadXml with IgnoreSchema keeps the typed columns from
		/// GenerateAnimationSepecialDataSet, and the unboxing casts below rely on them. A row
		/// missing a column holds DBNull, and its cast throws. ReadXml reads from the stream's
		/// current position.
		/// </summary>
		private static void SetSpecialAnimationData(Character characterIn,MemoryStream st,BoneAction boneAction,out IUseTexcturePack txUser,out string txCharacterGuid,out string txMeshGuid)//Stream
		{
			txUser = null;
			txCharacterGuid = null;
			txMeshGuid = null;
			
			// These casts act as type checks: a character or action of another class throws
			// InvalidCastException before anything is read.
			HallowEffectCharacter hEffect = (HallowEffectCharacter)characterIn;
			HallowEffectCharacterAnimation hAnim = (HallowEffectCharacterAnimation)boneAction;
			
			DataSet animDataSet = GenerateAnimationSepecialDataSet(hEffect.TypeName);
			animDataSet.ReadXml(st,XmlReadMode.IgnoreSchema);

			foreach(DataRow row in (animDataSet.Tables["StepTable"]).Rows)
			{
				HallowEffectStep step = new HallowEffectStep(boneAction.effectObject,(int)row["TimeScaleReading"]);
				step.softingStart = (bool)row["SoftingStart"];
				step.softingFinish = (bool)row["SoftingFinish"];
				step.smothStart = (bool)row["SmothStart"];
				step.smothFinish = (bool)row["SmothFinish"];
				step.softTf = (float)row["SoftTf"];
				step.softTfm = (float)row["SoftTfm"];
				step.softTr = (float)row["SoftTr"];
				step.softTrm = (float)row["SoftTrm"];
				int r,g,b;
				r = (int)row["startColorR"];
				g = (int)row["startColorG"];
				b = (int)row["startColorB"];
				// Only RGB is stored, so alpha comes back as 255. For example, a color saved with
				// alpha 100 reloads as fully opaque.
				step.startColor = Color.FromArgb(r,g,b);
				r = (int)row["endColorR"];
				g = (int)row["endColorG"];
				b = (int)row["endColorB"];
				step.endColor = Color.FromArgb(r,g,b);
				step.transParency = (int)row["transParency"];
				step.isSmallCore = (bool)row["isSmallCore"];
				step.blurStrength = (float)row["blurStrength"];
				step.isEyeFacing = (bool)row["isEyeFacing"];
				step.isBright = (bool)row["isBright"];
				step.isBallStyle = (bool)row["isBallStyle"];
				step.ringWidth = (int)row["ringWidth"];
				
				// Rows are appended in order after any steps the effect already holds. Nothing
				// clears the list first.
				step.parent.steps.Add(step);
			}
			
			animDataSet.Dispose();
		}
		
		/// <summary>
		/// Writes one row per step of the current action. Any step that is not a HallowEffectStep
		/// makes the foreach cast throw. The returned stream's position is left after the written
		/// XML.
		/// </summary>
		private static MemoryStream GetAnimationSepecialDataSetStream(Character characterIn)//Stream
		{
			HallowEffectCharacter hEffect = (HallowEffectCharacter)characterIn;
			HallowEffectCharacterAnimation hAnim = (HallowEffectCharacterAnimation)hEffect.boneAction;
			
			DataSet animDataSet = GenerateAnimationSepecialDataSet(hEffect.TypeName);
			DataTable tableStep = animDataSet.Tables["StepTable"];
			
			foreach(HallowEffectStep step in hAnim.effectObject.steps)
			{
				DataRow row = tableStep.NewRow();
				tableStep.Rows.Add(row);

				row["TimeScaleReading"] = step.timeScaleReading;
				row["SoftingStart"] = step.softingStart;
				row["SoftingFinish"] = step.softingFinish;
				row["SmothStart"] = step.smothStart;
				row["SmothFinish"] = step.smothFinish;
				row["SoftTf"] = step.softTf;
				row["SoftTfm"] = step.softTfm;
				row["SoftTr"] = step.softTr;
				row["SoftTrm"] = step.softTrm;
				// Byte channels are widened to int to match the int columns. The alpha channel is
				// not written.
				row["startColorR"] = (int)step.startColor.R;
				row["startColorG"] = (int)step.startColor.G;
				row["startColorB"] = (int)step.startColor.B;
				row["endColorR"] = (int)step.endColor.R;
				row["endColorG"] = (int)step.endColor.G;
				row["endColorB"] = (int)step.endColor.B;
				row["transParency"] = step.transParency;
				row["isSmallCore"] = step.isSmallCore;
				row["blurStrength"] = step.blurStrength;
				row["isEyeFacing"] = step.isEyeFacing;
				row["isBright"] = step.isBright;
				row["isBallStyle"] = step.isBallStyle;
				row["ringWidth"] = (int)step.ringWidth;
			}		

			MemoryStream st = new MemoryStream();
			animDataSet.WriteXml(st,XmlWriteMode.IgnoreSchema);
			
			return st;
		}
		/// <summary>
		/// Builds the empty schema shared by save and load. The data set name becomes the XML root
		/// element, and each column name here must match the strings used in both methods above.
		/// </summary>
		private static DataSet GenerateAnimationSepecialDataSet(string characterTypeName)
		{
			DataSet animDataSet = new DataSet(characterTypeName);

			DataTable tableStep = new DataTable("StepTable");
			animDataSet.Tables.Add(tableStep);

			tableStep.Columns.Add(new DataColumn("TimeScaleReading",typeof(int)));
			tableStep.Columns.Add(new DataColumn("SoftingStart",typeof(bool)));
			tableStep.Columns.Add(new DataColumn("SoftingFinish",typeof(bool)));
			tableStep.Columns.Add(new DataColumn("SmothStart",typeof(bool)));
			tableStep.Columns.Add(new DataColumn("SmothFinish",typeof(bool)));
			tableStep.Columns.Add(new DataColumn("SoftTf",typeof(float)));
			tableStep.Columns.Add(new DataColumn("SoftTfm",typeof(float)));
			tableStep.Columns.Add(new DataColumn("SoftTr",typeof(float)));
			tableStep.Columns.Add(new DataColumn("SoftTrm",typeof(float)));
			tableStep.Columns.Add(new DataColumn("startColorR",typeof(int)));
			tableStep.Columns.Add(new DataColumn("startColorG",typeof(int)));
			tableStep.Columns.Add(new DataColumn("startColorB",typeof(int)));
			tableStep.Columns.Add(new DataColumn("endColorR",typeof(int)));
			tableStep.Columns.Add(new DataColumn("endColorG",typeof(int)));
			tableStep.Columns.Add(new DataColumn("endColorB",typeof(int)));
			tableStep.Columns.Add(new DataColumn("transParency",typeof(int)));
			tableStep.Columns.Add(new DataColumn("isSmallCore",typeof(bool)));
			tableStep.Columns.Add(new DataColumn("blurStrength",typeof(float)));
			tableStep.Columns.Add(new DataColumn("isEyeFacing",typeof(bool)));
			tableStep.Columns.Add(new DataColumn("isBright",typeof(bool)));
			tableStep.Columns.Add(new DataColumn("isBallStyle",typeof(bool)));
			tableStep.Columns.Add(new DataColumn("ringWidth",typeof(int)));
			
			return animDataSet;
		}

		/// <summary>
		/// Linear search using ==. Returns -1 for a device that has not been registered.
		/// </summary>
		private static int GetDeviceIndex(Device device)
		{
			for(int i = 0; i < devices.Count; i++)
				if((Device)devices[i] == device)
					return i;
			
			return -1;
		}
		/// <summary>
		/// Treats objects as parallel to devices. It returns null for an unknown device, for an
		/// index past the end of objects, or for an empty slot. For example, a device at index 2
		/// with objects.Count of 2 gives null.
		/// </summary>
		private static object GetStaticDeviceObject(ArrayList objects,Device device)
		{
			int deviceIndex = GetDeviceIndex(device);
			
			if(-1 < deviceIndex && deviceIndex < objects.Count && objects[deviceIndex] != null)
				return objects[deviceIndex];
			
			return null;
		}
		
		private static void SetStaticProperties(Device device)
		{
		}
		private static void device_Disposing(object sender,EventArgs e)
		{
		}

		/// <summary>
		/// Alpha 150 with Yellow's RGB. The outer color uses the same alpha with Red.
		/// </summary>
		public Color hallowColorInner = Color.FromArgb(150,Color.Yellow);
		public Color hallowColorOuter = Color.FromArgb(150,Color.Red);
		public bool isSmallCore;
		public float blurStrength = 5F;
		
		public bool isEyeFacing = true;
		public bool isBright = true;
		public bool isBallStyle = true;
		
		public int ringWidth = 1;
		
		
		public HallowEffectCharacter() : base()
		{
		}
		
		public HallowEffectCharacter(int characterID,int meshID,string meshGUID,bool isMeshIntrinsic,string characterName,string typeName,string characterGroupName,string characterGuid,bool isCharacterIntrinsic,string bodyMeshPath,string bodyMeshFileName,AbstractGraphicWindow graphicWindow,bool isInDesignMode,bool isInModifying) : base(characterID,meshID,meshGUID,isMeshIntrinsic,characterName,typeName,characterGroupName,characterGuid,isCharacterIntrinsic,bodyMeshPath,bodyMeshFileName,graphicWindow,isInDesignMode,isInModifying)
		{
		}
		
		public override BoneAction CreateNewBoneAction(BoneAction.Type boneActionType,float scale)
		{
			return new HallowEffectCharacterAnimation(this,boneActionType,scale);
		}
		
		public override MemoryStream GetAnimationSepecialDataSetStream()//Stream
		{
			return GetAnimationSepecialDataSetStream(this);
		}
		public override void SetSpecialAnimationData(MemoryStream st,BoneAction boneAction,out IUseTexcturePack txUser,out string txCharacterGuid,out string txMeshGuid)//Stream
		{
			SetSpecialAnimationData(this,st,boneAction,out txUser,out txCharacterGuid,out txMeshGuid);
		}
		
		/// <summary>
		/// Per-device static setup runs only for a device not yet in devices. Base initialization
		/// runs in every case.
		/// </summary>
		public override bool InitializeCharacter(Device device)
		{
			if(GetDeviceIndex(device) == -1)
				SetStaticProperties(device);

			return base.InitializeCharacter(device);
		}
		
		/// <summary>
		/// Builds a fresh instance, copies the character-level settings, then passes it to
		/// Clone(Character) and returns that result. Any new public setting needs a copy line here
		/// too.
		/// </summary>
		public override Character Clone()
		{
			HallowEffectCharacter copy = new HallowEffectCharacter();
			
			copy.hallowColorInner = this.hallowColorInner;
			copy.hallowColorOuter = this.hallowColorOuter;
	    	copy.isSmallCore = this.isSmallCore;
	    	copy.blurStrength = this.blurStrength;
	    	copy.isEyeFacing = this.isEyeFacing;
	    	copy.isBright = this.isBright;
	    	copy.isBallStyle = this.isBallStyle;
	    	copy.ringWidth = this.ringWidth;
	    	
			return this.Clone(copy);
		}

		protected override void InitializeDeviceObjects(Device device)
		{
			base.InitializeDeviceObjects(device);
		}

		public override void Render()
		{
			// Skips drawing during the solid-material pass and whenever the character or its skin
			// is hidden or out of view.
			if(renderSolidMaterials || (!visible || !skinVisible || !IsInView))
				return;
			
			BoneAction boneAction = this.boneAction;
			if(boneAction != null)
			{
				// When an action exists, drawing waits for a current step if steps are defined,
				// and needs a present, visible current action step. With no action, these checks
				// are skipped.
				if(boneAction.effectObject.currentStepSave == null && boneAction.effectObject.steps.Count > 0)
					return;
				
				if(this.currentActionStep == null || !this.currentActionStep.visible)
					return;
			}
			
			
			// Keep RenderHallowEffect between SetRenderStates and RestoreRenderStates so the
			// states it draws with are put back afterwards.
			this.SaveRenderStates();
			this.SetRenderStates();
			
			
			this.RenderHallowEffect();
			
			
			this.RestoreRenderStates();
		}
		
		public void RenderHallowEffect()
		{
		}
	}
}
