/*
 * Defines an effect character whose animation is a list of timed steps holding start and end
 * colors, transparency, blur strength, stretch rate and core strength. A new bone action is a
 * SweepFlameEffectCharacterAnimation, which attaches its own SweepFlameEffect to own the steps.
 * GetAnimationSepecialDataSetStream saves each step as a StepTable row in schema-less XML, and
 * SetSpecialAnimationData rebuilds the steps from it. Both use the columns from
 * GenerateAnimationSepecialDataSet. A static effect container and device list are shared by all
 * instances: InitializeCharacter builds the effect for a new device, and device_Disposing deletes
 * it.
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
	[CharacterAttribute("SweepFlameObject",IsEffectObject = true,CanHaveMultipleSkin = false)]
	public class SweepFlameEffectCharacter : EffectCharacter
	{
		private static EffectContainer sweepFlameRenderEffectContainer = new EffectContainer("Media\\Character\\Effects\\SweepFlame.fx");
		/// <summary>
		/// Devices whose effect has been built. A device's index here also selects its slot in
		/// parallel lists read by GetStaticDeviceObject.
		/// </summary>
		private	static ArrayList devices = new ArrayList();

		private Mesh ballMesh;
		
		private Effect sweepFlameRenderEffect;

        /// <summary>
        /// Each new action gets its own SweepFlameEffect. CreateNewInstance makes a fresh action
        /// with the same character, type and scale, without copying steps.
        /// </summary>
        public class SweepFlameEffectCharacterAnimation : BoneAction
		{
			public SweepFlameEffectCharacterAnimation(Character character,Type type,float scale) : base(character,type,scale)
			{
				this.effectObject = new SweepFlameEffect(this);
			}
			public override BoneAction CreateNewInstance()
			{
				return new SweepFlameEffectCharacterAnimation(this.character,this.type,this.scale);
			}
		}

		public class SweepFlameEffect : EffectObject
		{
			public SweepFlameEffect(BoneAction boneAction) : base(boneAction)
			{
			}
			
			/// <summary>
			/// Makes a detached copy with boneAction cleared. The parameterless step clone builds
			/// each new step from its existing parent, not from this copy.
			/// </summary>
			public override EffectObject Clone()
			{
				SweepFlameEffect copy = new SweepFlameEffect(this.boneAction);
	
				copy.boneAction = null;
				copy.canMoveFirstStep = canMoveFirstStep;
				foreach(EffectStep step in this.steps)
				{
					copy.steps.Add(step.Clone());
				}
				
				return copy;
			}
			/// <summary>
			/// Keeps the given action and passes the copy to each step clone as its parent, so the
			/// cloned steps belong to the new effect object.
			/// </summary>
			public override EffectObject Clone(BoneAction boneAction)
			{
				SweepFlameEffect copy = new SweepFlameEffect(boneAction);
	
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
		/// The fields have no initializers, so the two-argument constructor leaves them at their
		/// type defaults until they are assigned. A new field must also go into the full
		/// constructor, Clone, the StepTable columns and both data loops.
		/// </summary>
		public class SweepFlameEffectStep : EffectStep
		{
			public Color startColor;
			public Color endColor;
			public int transParency;
			public float blurStrength;
			public float stretchRate;
			public float coreStrength;
			
			
			
			
			public SweepFlameEffectStep(EffectObject effectObject,int timeScaleReading) : base(effectObject,timeScaleReading)
			{
			}
			/// <summary>
			/// The hallowBlurStrength argument is stored in blurStrength.
			/// </summary>
			public SweepFlameEffectStep(EffectObject effectObject,int timeScaleReading,Color startColor,Color endColor,int transParency,float hallowBlurStrength,float stretchRate,float coreStrength) : base(effectObject,timeScaleReading)
			{
				this.startColor = startColor;
				this.endColor = endColor;
				this.transParency = transParency;
				this.blurStrength = hallowBlurStrength;
				this.stretchRate = stretchRate;
				this.coreStrength = coreStrength;
			}
			
			/// <summary>
			/// Copies the constructor-level settings plus the base softing and smoothing fields.
			/// The parent is shared with this step.
			/// </summary>
			public override BasicStep Clone()
			{
	    		return new SweepFlameEffectStep(this.parent as EffectObject
											,this.timeScaleReading
											,this.startColor
											,this.endColor
											,this.transParency
											,this.blurStrength
											,this.stretchRate
											,this.coreStrength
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
			/// Both overloads clone first and then replace a single field, so every other setting
			/// carries over.
			/// </summary>
			public override BasicStep Clone(int timeScaleReading)
			{
	    		SweepFlameEffectStep copy = (SweepFlameEffectStep)this.Clone();
	    		copy.timeScaleReading = timeScaleReading;
	    		return copy;
	    	}
			public override BasicStep Clone(BaseStepContainer parent)
			{
	    		SweepFlameEffectStep copy = (SweepFlameEffectStep)this.Clone();
	    		copy.parent = parent;
	    		return copy;
	    	}
	    	
			public override void Update(float timeScaleReading,EffectStep nextStep)
			{
			}
		}
		

		/// <summary>
		/// Rebuilds steps from XML written by GetAnimationSepecialDataSetStream, reading from the
		/// stream's current position. The out values are always null. IgnoreSchema keeps the typed
		/// columns, so the unboxing casts work, but a missing value is DBNull and its cast throws.
		/// </summary>
		private static void SetSpecialAnimationData(Character characterIn,MemoryStream st,BoneAction boneAction,out IUseTexcturePack txUser,out string txCharacterGuid,out string txMeshGuid)//Stream
		{
			txUser = null;
			txCharacterGuid = null;
			txMeshGuid = null;
			
			// A character or action of another class throws InvalidCastException here, before any
			// data is read.
			SweepFlameEffectCharacter hEffect = (SweepFlameEffectCharacter)characterIn;
			SweepFlameEffectCharacterAnimation hAnim = (SweepFlameEffectCharacterAnimation)boneAction;
			
			DataSet animDataSet = GenerateAnimationSepecialDataSet(hEffect.TypeName);
			animDataSet.ReadXml(st,XmlReadMode.IgnoreSchema);

			foreach(DataRow row in (animDataSet.Tables["StepTable"]).Rows)
			{
				SweepFlameEffectStep step = new SweepFlameEffectStep(boneAction.effectObject,(int)row["TimeScaleReading"]);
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
				// Only RGB is stored, so alpha reloads as 255.
				step.startColor = Color.FromArgb(r,g,b);
				r = (int)row["endColorR"];
				g = (int)row["endColorG"];
				b = (int)row["endColorB"];
				step.endColor = Color.FromArgb(r,g,b);
				step.transParency = (int)row["transParency"];
				step.blurStrength = (float)row["blurStrength"];
				step.stretchRate = (float)row["stretchRate"];
				step.coreStrength = (float)row["coreStrength"];
				
				// Appends in row order after any steps already present. The list is not cleared
				// first.
				step.parent.steps.Add(step);
			}
			
			animDataSet.Dispose();
		}
		
		/// <summary>
		/// Writes one row per step of the current action. A step of another type makes the foreach
		/// cast throw. The stream is returned positioned after the XML.
		/// </summary>
		private static MemoryStream GetAnimationSepecialDataSetStream(Character characterIn)//Stream
		{
			SweepFlameEffectCharacter hEffect = (SweepFlameEffectCharacter)characterIn;
			SweepFlameEffectCharacterAnimation hAnim = (SweepFlameEffectCharacterAnimation)hEffect.boneAction;
			
			DataSet animDataSet = GenerateAnimationSepecialDataSet(hEffect.TypeName);
			DataTable tableStep = animDataSet.Tables["StepTable"];
			
			foreach(SweepFlameEffectStep step in hAnim.effectObject.steps)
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
				// Byte channels are widened to int for the int columns. Alpha is not saved.
				row["startColorR"] = (int)step.startColor.R;
				row["startColorG"] = (int)step.startColor.G;
				row["startColorB"] = (int)step.startColor.B;
				row["endColorR"] = (int)step.endColor.R;
				row["endColorG"] = (int)step.endColor.G;
				row["endColorB"] = (int)step.endColor.B;
				row["transParency"] = step.transParency;
				row["blurStrength"] = step.blurStrength;
				row["stretchRate"] = step.stretchRate;
				row["coreStrength"] = step.coreStrength;
			}		

			MemoryStream st = new MemoryStream();
			animDataSet.WriteXml(st,XmlWriteMode.IgnoreSchema);
			
			return st;
		}
		/// <summary>
		/// Shared schema for save and load. The data set name becomes the XML root, and the column
		/// names must match the strings in both loops.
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
			tableStep.Columns.Add(new DataColumn("blurStrength",typeof(float)));
			tableStep.Columns.Add(new DataColumn("stretchRate",typeof(float)));
			tableStep.Columns.Add(new DataColumn("coreStrength",typeof(float)));
			
			return animDataSet;
		}

		/// <summary>
		/// Linear search with ==. Returns -1 for an unregistered device.
		/// </summary>
		private static int GetDeviceIndex(Device device)
		{
			for(int i = 0; i < devices.Count; i++)
				if((Device)devices[i] == device)
					return i;
			
			return -1;
		}
		/// <summary>
		/// Returns null for an unknown device, for an index past the end of objects, or for an
		/// empty slot.
		/// </summary>
		private static object GetStaticDeviceObject(ArrayList objects,Device device)
		{
			int deviceIndex = GetDeviceIndex(device);
			
			if(-1 < deviceIndex && deviceIndex < objects.Count && objects[deviceIndex] != null)
				return objects[deviceIndex];
			
			return null;
		}
		
		/// <summary>
		/// Builds the effect on every call but adds the device only if it is new.
		/// InitializeCharacter calls this only for unregistered devices, so on that path the effect
		/// is built once per device.
		/// </summary>
		private static void SetStaticProperties(Device device)
		{
			sweepFlameRenderEffectContainer.BuildEffect(device);
			
			if(GetDeviceIndex(device) == -1)
				devices.Add(device);
		}
		/// <summary>
		/// Expects the Device as sender. After removal, a later InitializeCharacter on that device
		/// rebuilds the effect.
		/// </summary>
		public static void device_Disposing(object sender,EventArgs e)
		{
			Device device = (Device)sender;
			
			sweepFlameRenderEffectContainer.DeleteEffect(device);

			devices.Remove(device);
		}

		
		/// <summary>
		/// Character-level defaults. Clone copies all five to the new instance.
		/// </summary>
		public Color startColor = Color.Yellow;
		public Color endColor = Color.Red;
		public float blurStrength = 5F;
		public float stretchRate = 15F;
		public float coreStrength = 1F;
		
		public SweepFlameEffectCharacter() : base()
		{
		}
		
		public SweepFlameEffectCharacter(int characterID,int meshID,string meshGUID,bool isMeshIntrinsic,string characterName,string typeName,string characterGroupName,string characterGuid,bool isCharacterIntrinsic,string bodyMeshPath,string bodyMeshFileName,AbstractGraphicWindow graphicWindow,bool isInDesignMode,bool isInModifying) : base(characterID,meshID,meshGUID,isMeshIntrinsic,characterName,typeName,characterGroupName,characterGuid,isCharacterIntrinsic,bodyMeshPath,bodyMeshFileName,graphicWindow,isInDesignMode,isInModifying)
		{
		}
		
		public override BoneAction CreateNewBoneAction(BoneAction.Type boneActionType,float scale)
		{
			return new SweepFlameEffectCharacterAnimation(this,boneActionType,scale);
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
		/// Static setup runs only for an unregistered device. Base initialization always follows.
		/// </summary>
		public override bool InitializeCharacter(Device device)
		{
			if(GetDeviceIndex(device) == -1)
				SetStaticProperties(device);

			return base.InitializeCharacter(device);
		}
		
		/// <summary>
		/// Creates a fresh instance, copies the five settings, then returns the result of
		/// Clone(Character) on it.
		/// </summary>
		public override Character Clone()
		{
			SweepFlameEffectCharacter copy = new SweepFlameEffectCharacter();
			
			copy.startColor = this.startColor;
			copy.endColor = this.endColor;
	    	copy.blurStrength = this.blurStrength;
	    	copy.stretchRate = this.stretchRate;
	    	copy.coreStrength = this.coreStrength;
	    	
			return this.Clone(copy);
		}

		protected override void InitializeDeviceObjects(Device device)
		{
			base.InitializeDeviceObjects(device);
		}

		public override void Render()
		{
		}
		
		public void RenderSweepFlameEffect()
		{
		}
	}
}
