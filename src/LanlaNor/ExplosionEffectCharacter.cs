/*
 * Builds a particle explosion effect: a character whose bone action carries an ExplosionEffect,
 * and that effect holds ordered steps giving particle count, colors, shape rates and blink timing.
 * CreateNewBoneAction creates the animation type, and that type's constructor attaches the
 * ExplosionEffect. Static import and export routines move the effect flags and every step through
 * an XML DataSet whose tables and columns all come from one schema builder. Per-particle blink
 * state lives in arrays on the effect. Those arrays are sized to the largest step particle count
 * when a step is set or the effect is cloned onto a bone action, and realigned when the action's
 * acting time changes. Rendering wraps the effect's particle draw in saved and restored render
 * states.
 */
using System;
using System.Data;
using System.IO;
using System.Drawing;

using SlimDX.Direct3D9;
using SlimDX; 



namespace LanlaNor
{
	/// <summary>
	/// 폭발 이펙트 캐릭터
	/// </summary>
	[Character("ExplosionObject", IsEffectObject = true, CanHaveMultipleSkin = false)]
	public class ExplosionEffectCharacter : ParticleEffectCharacter
	{
		#region Basics
		/// <summary>
		/// Its constructor is what ties an ExplosionEffect to the action, so every action made by
		/// CreateNewBoneAction or CreateNewInstance carries one.
		/// </summary>
		public class ExplosionEffectCharacterAnimation : BoneAction
		{
			public ExplosionEffectCharacterAnimation(Character character, BoneAction.Type type, float scale) 
				: base(character, type, scale)
			{
				effectObject = new ExplosionEffectCharacter.ExplosionEffect(this);
			}

			public override BoneAction CreateNewInstance()
			{
				// The new action gets a fresh ExplosionEffect through its constructor, not a copy
				// of this action's steps or flags.
				BoneAction action = new ExplosionEffectCharacterAnimation(this.character, this.type, this.scale);
				
				return action;
			}
		}


		/// <summary>
		/// Holds the effect-wide flags and texture pack, plus per-particle blink state in parallel
		/// arrays indexed by particle number.
		/// </summary>
		public class ExplosionEffect : EffectObject, IUseTexcturePack
		{
			public TextureContainerCharacter.TexturePack texturePack = null;
			
			public bool isFlameStyleParticle = true;
			public bool isParticleRandomStyle = true;
			public bool isTransitionColor = true;
			public bool hasBlinkingSetting = true;
			public bool isGroupLevelBlinking = false;
			public bool blinkingFade = true;
			public bool blinkingBright = true;
			/// <summary>
			/// isDarkens, blinkingEnableds, blinkingEnableTimes and blinkingEnableCheckTimes share
			/// one length set by InitializeExplosionBlinkingData and stay null until it runs with
			/// hasBlinkingSetting on.
			/// </summary>
			public bool[] isDarkens = null;

			public bool[] blinkingEnableds = null;
			public float[] blinkingEnableTimes = null;
			public float[] blinkingEnableCheckTimes = null;
		
			public ExplosionEffectStep currentExplosionEffectStepSave = null;
			public float currentExplosionEffectStepSaveTime = 0;

			public ExplosionEffect(BoneAction boneAction) : base(boneAction)
			{
			}
			
			public override void SetStep(BasicStep step)
			{
				// The base call runs first, so the array sizing below sees the steps as the base
				// leaves them; the steps are then ordered by time.
				base.SetStep(step);

				this.InitializeExplosionBlinkingData();
				this.SortStepsByTime();
			}

			private void InitializeExplosionBlinkingData()
			{
				if(this.hasBlinkingSetting == true)
				{
					// The length becomes the largest numOfParticles over all steps: steps of 40,
					// 100 and 60 particles give arrays of 100, so one set of arrays serves
					// whichever step is current. With no steps the arrays are empty. Each step is
					// cast to ExplosionEffectStep, so another step type throws.
					int maxNumOfParticle = 0;

					// calculate max num of particle
					foreach(ExplosionEffectStep step in this.steps)
					{
						if(step.numOfParticles > maxNumOfParticle)
							maxNumOfParticle = step.numOfParticles;
					}
					
					// allocate memory
					this.isDarkens = new bool[maxNumOfParticle];

					// allocate memory
					this.blinkingEnableds = new bool[maxNumOfParticle];
					this.blinkingEnableTimes = new float[maxNumOfParticle];
					this.blinkingEnableCheckTimes = new float[maxNumOfParticle];

					// Seeded from only the millisecond part of the clock, so the seed ranges over
					// 0 to 999.
					Random rand = new Random(DateTime.Now.Millisecond);
					float blinkingEnableDefaultCheckTime = 0;
					
					for(int i = 0; i < maxNumOfParticle; i ++)
					{
						// The default check time is zero, so each particle may start blinking as
						// soon as acting time passes its enable time; blinkingEnableTimes keep
						// their zero default.
						this.blinkingEnableCheckTimes[i] = blinkingEnableDefaultCheckTime;
					}


					// Fade alone makes every particle darken, bright alone makes every particle
					// brighten, and both or neither pick per particle at random.
					if(blinkingFade == true && blinkingBright == false)
					{
						for(int i = 0; i < maxNumOfParticle; i ++)
						{
							this.isDarkens[i] = true;
						}
					}
					else if(blinkingFade == false && blinkingBright == true)
					{
						for(int i = 0; i < maxNumOfParticle; i ++)
						{
							this.isDarkens[i] = false;
						}
					}
					else
					{
						for(int i = 0; i < maxNumOfParticle; i ++)
						{
							this.isDarkens[i] = rand.Next(2) == 0 ? true : false;
						}
					}
				}
			}

			#region AbstractBoneActionComponent Members
						
			public override EffectObject Clone()
			{
				// Copies the flags and the texture pack reference, then detaches the copy by
				// clearing boneAction; unlike the overload below it does not build blink arrays,
				// so the copy's arrays stay null.
				ExplosionEffect newCopy = new ExplosionEffect(this.boneAction);
				newCopy.boneAction = null;
				newCopy.canMoveFirstStep = this.canMoveFirstStep;
				newCopy.texturePack = this.texturePack;
				newCopy.isFlameStyleParticle = this.isFlameStyleParticle;
				newCopy.isParticleRandomStyle = this.isParticleRandomStyle;
				newCopy.isTransitionColor = this.isTransitionColor;
				newCopy.hasBlinkingSetting = this.hasBlinkingSetting;
				newCopy.isGroupLevelBlinking = this.isGroupLevelBlinking;
				newCopy.blinkingFade = this.blinkingFade;
				newCopy.blinkingBright = this.blinkingBright;

				foreach(EffectStep step in this.steps)
				{
					// step.Clone() builds the step against the original parent; parent is then
					// repointed to the copy.
					EffectStep newStep = (EffectStep)step.Clone();
					newStep.parent = newCopy;
					newCopy.steps.Add(newStep);
				}

				return newCopy;
			}

			public override EffectObject Clone(BoneAction boneAction)
			{
				// The steps are cloned against the copy itself, and the step constructor reads the
				// character through parent.boneAction, so boneAction must be set here before the
				// loop.
				ExplosionEffect newCopy = new ExplosionEffect(boneAction);
				newCopy.canMoveFirstStep = this.canMoveFirstStep;
				newCopy.texturePack = this.texturePack;
				newCopy.isFlameStyleParticle = this.isFlameStyleParticle;
				newCopy.isParticleRandomStyle = this.isParticleRandomStyle;
				newCopy.isTransitionColor = this.isTransitionColor;
				newCopy.hasBlinkingSetting = this.hasBlinkingSetting;
				newCopy.isGroupLevelBlinking = this.isGroupLevelBlinking;
				newCopy.blinkingFade = this.blinkingFade;
				newCopy.blinkingBright = this.blinkingBright;

				foreach(EffectStep step in this.steps)
				{
					EffectStep newStep = (EffectStep)step.Clone(newCopy);
					newStep.parent = newCopy;
					newCopy.steps.Add(newStep);
				}
				
				// Sized only after every step is added, so the arrays cover the largest cloned
				// step.
				newCopy.InitializeExplosionBlinkingData();

				return newCopy;
			}

			#endregion

			#region IUseTexcturePack Members
			public override TextureContainerCharacter.TexturePack GetParticleTexturePack()
			{
				return this.texturePack;
			}
			#endregion

			/// <summary>
			/// Advances one particle's blink cycle and tints diffuse in place; the ref arguments
			/// carry that particle's blink state between calls, and the float arguments are the
			/// step's timing.
			/// </summary>
			public void ProcessBlinking( 
				ref System.Drawing.Color diffuse, 
				ref bool isDarken, 
				ref bool blinkingEnabled, 
				ref float blinkingEnableTime,
				ref float blinkingEnableCheckTime,

				float blinkingStartTime, 
				float blinkingLastingTime,
				float blinkingEndTime,
				float blinkingStrength,
				float blinkRestStride
				)
			{
				// check blink situation
				if(this.boneAction.ActingTime != 0 && 
					this.boneAction.ActingTime - blinkingEnableTime > blinkingEnableCheckTime && 
					blinkingEnabled == false) 
				{
					// A blink starts when acting time is non-zero, the particle is idle, and more
					// than its check time has passed since its enable time: enable time 2 with
					// check time 3 starts once acting time passes 5.
					blinkingEnableTime = this.boneAction.ActingTime;
					blinkingEnabled = true;
				}

				float blinkingTotalLastingTime = 0;
				// Sum of the ramp-in, hold and ramp-out phases; if it is zero or less, diffuse is
				// never changed.
				blinkingTotalLastingTime = blinkingStartTime + blinkingLastingTime + blinkingEndTime;

				if(blinkingTotalLastingTime > 0)
				{
					if(blinkingEnabled == true)
					{
						if(this.boneAction.ActingTime - blinkingEnableTime < blinkingTotalLastingTime)
						{
							System.Drawing.Color targetColor;
							
							// Flame particles head to white, or to black when darkening; others
							// head to white, or to their own color at zero alpha when darkening.
							if(this.isFlameStyleParticle == true)
							{
								targetColor = System.Drawing.Color.White;
								if(isDarken == true)
									targetColor = System.Drawing.Color.Black;
							}
							else
							{
								if(isDarken == true)
									targetColor = System.Drawing.Color.FromArgb(0, diffuse);
								else
									targetColor = System.Drawing.Color.White;
							}
							
							// With start 1, lasting 1, end 1 and strength 1: elapsed 0.5 gives
							// factor 0.5, elapsed 1.5 gives 1, elapsed 2.5 gives 1 - 0.5 = 0.5. A
							// zero-length ramp uses the full strength instead of dividing by zero.
							float currentLastingTime = this.boneAction.ActingTime - blinkingEnableTime;
				
							if(currentLastingTime < blinkingStartTime)
							{
								diffuse = ColorOperator.Lerp(diffuse, targetColor, 
									blinkingStrength * (blinkingStartTime != 0 ? currentLastingTime / blinkingStartTime : 1) );
							}
							else if(currentLastingTime >= blinkingStartTime && currentLastingTime < blinkingStartTime + blinkingLastingTime)
							{
								diffuse = ColorOperator.Lerp(diffuse, targetColor, blinkingStrength);
							}
							else
							{
								diffuse = ColorOperator.Lerp(diffuse, targetColor, 
									blinkingStrength * (1 - ( blinkingEndTime != 0 ? (currentLastingTime - blinkingStartTime - blinkingLastingTime) / blinkingEndTime : 0 ) ) );
							}
						}
						else
						{
							// The cycle is over: the darken choice is redrawn by the same fade and
							// bright rule as initialization, and the next rest is a random
							// multiple of blinkRestStride.
							blinkingEnabled = false;
							
							if(blinkingFade == true && blinkingBright == false)
							{
								isDarken = true;
							}
							else if(blinkingFade == false && blinkingBright == true)
							{
								isDarken = false;
							}
							else
							{
								isDarken = boneAction.random.Next(2) == 0 ? true : false;
							}
							blinkingEnableCheckTime = blinkRestStride * (float)boneAction.random.NextDouble();
						}
					}
				}
			}

			/// <summary>
			/// Keeps blink timing aligned with the action clock; does nothing while the effect has
			/// no steps.
			/// </summary>
			public override void SettingsWhenActionActingTimeChanged(float oldActingTime, float newActingTime)
			{
				if(steps.Count > 0)
				{
					if(newActingTime == 0)
					{
						// Clearing the action flag at time zero makes the next non-zero time take
						// the branch below and restart every particle.
						this.boneAction.blinkingEnabled = false;
					}
					else if(this.boneAction.blinkingEnabled == false)
					{
						this.boneAction.blinkingEnabled = true;

						if(this.hasBlinkingSetting == true)
						{
							// The arrays are read by Length, so with hasBlinkingSetting on they
							// must already be allocated by InitializeExplosionBlinkingData.
							for(int i = 0; i < this.blinkingEnableds.Length; i ++)
							{
								this.blinkingEnableds[i] = false;
								// The enable time becomes now, so each particle waits out its
								// check time from this moment before blinking.
								this.blinkingEnableTimes[i] = newActingTime;
							}
						}
					}
					else if(newActingTime < oldActingTime && this.hasBlinkingSetting == true)
					{
						// When time moves backward, enable times are pulled to the new time so
						// elapsed times in ProcessBlinking do not go negative; enabled flags are
						// kept.
						for(int i = 0; i < this.blinkingEnableds.Length; i ++)
						{
							this.blinkingEnableTimes[i] = newActingTime;
						}
					}
				}		
			}
			
			public override void Render()
			{
				// Draws only when a step is current and marked renderable; the count passed is
				// that step's numOfParticles, already capped by the step constructor.
				if(this.currentStepSave != null && this.currentStepSave != null && ((ExplosionEffectStep)this.currentStepSave).canRender == true)
				{
					((ParticleEffectCharacter)this.boneAction.character).RenderParticleEffect(
						((ExplosionEffectStep)this.currentStepSave).numOfParticles,
						this.texturePack,
						this.isFlameStyleParticle);
				}
				
			}

			public void SetTexturePack(TextureContainerCharacter.TexturePack txPack)
			{
				this.texturePack = txPack;
			}
		}

		/// <summary>
		/// One timed phase of the explosion; its fields are written and read back by export and
		/// import under matching column names.
		/// </summary>
		public class ExplosionEffectStep : EffectStep
		{
			public int  style;
			public float lastingTime;

			public float squashRate;
			public float ovalRate;
			public float spreadingRate;


			/// <summary>
			/// Default only; the constructor overwrites it and caps it by the character's particle
			/// vertex array.
			/// </summary>
			public int numOfParticles = 100;
			public float trnasparencyModifier = 0.5F;

			public System.Drawing.Color startColor = System.Drawing.Color.Empty;

			public System.Drawing.Color endColor = System.Drawing.Color.Empty;
			
			public float particleStartSize = 10;

			public float ringWidth = 0.25F;
			public float wallWidth = 0.25F;
			

			public float blinkingStartTime = 1;
			public float blinkingLastingTime = 1;
			public float blinkingEndTime = 1;
			public float blinkingStrength = 1;
			public float blinkRestStride = 10;

			float sphereStartRadius = 0.01F;
					
			/// <summary>
			/// Starts false and is not copied by Clone(parent), so a cloned step starts out
			/// unrenderable.
			/// </summary>
			public bool canRender = false;

			float[] particlePositionsStaticLengths = null;
			Vector3[] particlePositionsStatic = null;

			/// <summary>
			/// Pairs one particle's vertices with its distance to the eye point for sorting.
			/// </summary>
			private class ParticleUnit
			{
				public CustomVertex.PositionColoredTextured[] verts = null;
				public float disToEyePt;

				public ParticleUnit(CustomVertex.PositionColoredTextured[] verts, float disToEyePt)
				{
					this.verts = verts;
					this.disToEyePt = disToEyePt;
				}
			}

			private class ParticleUnitSortClass : System.Collections.IComparer
			{
				/// <summary>
				/// Farther units sort first: left 5 against right 3 returns -1, so drawing in this
				/// order goes back to front; a null on either side counts as equal.
				/// </summary>
				public int Compare(object left, object right)
				{
					if (left==null || right==null)
						return 0;
					ParticleUnit leftunit = (ParticleUnit)left;
					ParticleUnit rightunit = (ParticleUnit)right;

					if(leftunit.disToEyePt == rightunit.disToEyePt) return 0;
					else if (leftunit.disToEyePt < rightunit.disToEyePt) return 1;
					else return -1;
				}
			}
			
			/// <summary>
			/// The particle cap below reads particleVerts through this.parent, so the parent passed
			/// here must be an EffectObject whose bone action's character is an
			/// ExplosionEffectCharacter.
			/// </summary>
			public ExplosionEffectStep(EffectObject effectObject, 
				int timeScaleReading,
				float trnasparencyModifier,
				System.Drawing.Color startColor,
				System.Drawing.Color endColor,
				float lastingTime,
				float particleStartSize,
				int style,
				int numOfParticles,
				float squashRate,
				float ovalRate,
				float ringWidth,
				float wallWidth,
				float spreadingRate,
				float blinkingStartTime,
				float blinkingLastingTime,
				float blinkingEndTime,
				float blinkingStrength,
				float blinkRestStride
				) : base(effectObject, timeScaleReading)
			{
				this.timeScaleReading = timeScaleReading;
				this.trnasparencyModifier = trnasparencyModifier;
				this.startColor = startColor;
				this.endColor = endColor;
				this.lastingTime = lastingTime;
				this.particleStartSize = particleStartSize;

				this.numOfParticles = numOfParticles;
				// Caps the count at a quarter of the character's particle vertex array, four
				// vertices per particle: with 400 vertices, a request of 150 becomes 100.
				if(this.numOfParticles > ((ExplosionEffectCharacter)((EffectObject)this.parent).boneAction.character).particleVerts.Length / 4)
				{
					this.numOfParticles = ((ExplosionEffectCharacter)((EffectObject)this.parent).boneAction.character).particleVerts.Length / 4;
				}
				this.style = style;
				this.squashRate = squashRate;
				this.ovalRate = ovalRate;
				this.spreadingRate = spreadingRate;

				this.blinkingStartTime = blinkingStartTime;
				this.blinkingLastingTime = blinkingLastingTime;
				this.blinkingEndTime = blinkingEndTime;
				this.blinkingStrength = blinkingStrength;
				this.blinkRestStride = blinkRestStride;

				this.ringWidth = ringWidth;
				this.wallWidth = wallWidth;

				this.InitializeData();
			}

			void InitializeData()
			{
			}

			#region BasicStep 멤버

			public override BasicStep Clone()
			{
				// Clones into the same parent, so the copy's cap is checked against the same
				// character.
				return this.Clone(this.parent);
			}

			public override BasicStep Clone(int timeScaleReading)
			{
				// This overload clones in full first, then replaces only the time scale.
				ExplosionEffectStep newClone = (ExplosionEffectStep)this.Clone();
				newClone.timeScaleReading = timeScaleReading;

				return newClone;
			}

			public override BasicStep Clone(BaseStepContainer parent)
			{
				// The constructor call reapplies the particle cap against the new parent's
				// character; the smoothing fields are not constructor arguments, so they are
				// copied afterward.
				ExplosionEffectStep newClone = new ExplosionEffectStep((EffectObject)parent, 
					this.timeScaleReading,
					this.trnasparencyModifier,
					this.startColor,
					this.endColor,
					this.lastingTime,
					this.particleStartSize,
					this.style,
					this.numOfParticles,
					this.squashRate,
					this.ovalRate,
					this.ringWidth,
					this.wallWidth,
					this.spreadingRate,
					this.blinkingStartTime,
					this.blinkingLastingTime,
					this.blinkingEndTime,
					this.blinkingStrength,
					this.blinkRestStride);

				newClone.softingStart = this.softingStart;
				newClone.softingFinish = this.softingFinish;
				newClone.smothStart = this.smothStart;
				newClone.smothFinish = this.smothFinish;
				newClone.softTf = this.softTf;
				newClone.softTfm = this.softTfm;
				newClone.softTr = this.softTr;
				newClone.softTrm = this.softTrm;

				return newClone;
			}

			public override void Update(float timeScaleReading, EffectStep nextStep)
			{			
			}
			#endregion
		}
		#endregion

		#region Static Operations
		/// <summary>
		/// Loads one exported XML stream into the effect of the given action: effect flags come
		/// from the first AnimationTable row, then one step is appended per StepTable row.
		/// </summary>
		private static void SetSpecialAnimationData(Character characterIn, MemoryStream st, BoneAction boneAction, 
			out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid)
		{
			txUser = null;
			txCharacterGuid = null;
			txMeshGuid = null;

			ExplosionEffectCharacter character = (ExplosionEffectCharacter)characterIn;

			ExplosionEffectCharacterAnimation boneAction2 = (ExplosionEffectCharacterAnimation)boneAction;

			DataSet dataSetImport = GenerateAnimationSepecialDataSet(character.TypeName);
			// IgnoreSchema fills the tables built just above, so each value takes that column's
			// type and the direct casts below hold; XML elements outside that schema are dropped.
			dataSetImport.ReadXml(st, XmlReadMode.IgnoreSchema);
			
			// input animation data
			DataRow animationRow = dataSetImport.Tables["AnimationTable"].Rows[0];
			
			ExplosionEffect constraint = (ExplosionEffect)boneAction2.effectObject;
			
			constraint.isParticleRandomStyle = (bool)animationRow["isParticleRandomStyle"];
			constraint.isTransitionColor = (bool)animationRow["isTransitionColor"];
			constraint.hasBlinkingSetting = (bool)animationRow["hasBlinkingSetting"];
			constraint.isGroupLevelBlinking = (bool)animationRow["isGroupLevelBlinking"];
			constraint.blinkingFade = (bool)animationRow["blinkingFade"];
			constraint.blinkingBright = (bool)animationRow["blinkingBright"];
			constraint.isFlameStyleParticle = (bool)animationRow["isFlameStyleParticle"];

			// When extracting animation, no texture is requested; otherwise the effect and both
			// texture guids are handed back through the out parameters, and texturePack is not set
			// here.
			if(!character.isForExtractingAnimation)
			{
				txUser = constraint;
				txCharacterGuid = (string)animationRow["particleTxCharacterGuid"];
				txMeshGuid = (string)animationRow["particleTxMeshGuid"];
			}
			else
			{
				txUser = null;
				txCharacterGuid = null;
				txMeshGuid = null;
			}
			
			// input step data
			foreach(DataRow row in dataSetImport.Tables["StepTable"].Rows)
			{
				int timeScaleReading = (int)row["TimeScaleReading"];
				// Colors are rebuilt from R, G and B with full alpha, matching the export, which
				// writes no alpha.
				System.Drawing.Color startColor = System.Drawing.Color.FromArgb(
					(int)row["startColorR"], 
					(int)row["startColorG"], 
					(int)row["startColorB"]);

				System.Drawing.Color endColor = System.Drawing.Color.FromArgb(
					(int)row["endColorR"], 
					(int)row["endColorG"], 
					(int)row["endColorB"]);
				int style = (int)row["style"];

				int numOfParticles = (int)row["numOfParticles"];
				float trnasparencyModifier = (float)row["trnasparencyModifier"];

				float lastingTime = (float)row["lastingTime"];
				float particleStartSize = (float)row["particleStartSize"]; 

				float squashRate = (float)row["squashRate"];
				float ovalRate = (float)row["ovalRate"];

				float ringWidth = (float)row["ringWidth"];
				float wallWidth = (float)row["wallWidth"];
				float spreadingRate = (float)row["spreadingRate"];

				float blinkingStartTime = (float)row["blinkingStartTime"];
				float blinkingLastingTime = (float)row["blinkingLastingTime"];
				float blinkingEndTime = (float)row["blinkingEndTime"];
				float blinkingStrength = (float)row["blinkingStrength"];
				float blinkRestStride = (float)row["blinkRestStride"];

				// The step constructor caps numOfParticles, so a stored count above the
				// character's capacity loads smaller.
				ExplosionEffectStep step = new ExplosionEffectStep(boneAction.effectObject, 
					timeScaleReading, 
					trnasparencyModifier,
					startColor,
					endColor,
					lastingTime,
					particleStartSize,
					style,
					numOfParticles,
					squashRate,
					ovalRate,
					ringWidth,
					wallWidth,
					spreadingRate,
					blinkingStartTime,
					blinkingLastingTime,
					blinkingEndTime,
					blinkingStrength,
					blinkRestStride);

				step.timeScaleReading = (int)row["TimeScaleReading"];
				step.softingStart = (bool)row["SoftingStart"];
				step.softingFinish = (bool)row["SoftingFinish"];
				step.smothStart = (bool)row["SmothStart"];
				step.smothFinish = (bool)row["SmothFinish"];
				step.softTf = (float)row["SoftTf"];
				step.softTfm = (float)row["SoftTfm"];
				step.softTr = (float)row["SoftTr"];
				step.softTrm = (float)row["SoftTrm"];
				
				// Appended to steps directly rather than through SetStep, so no sorting or blink
				// array sizing happens per row.
				step.parent.steps.Add(step);
			}

			// Runs once after all rows are loaded, removing and re-adding the last step through
			// its own methods; skipped when no step rows were read.
			if(boneAction.effectObject.steps.Count > 0)
			{
				EffectStep lastStep = (EffectStep)boneAction.effectObject.steps[boneAction.effectObject.steps.Count - 1];
				lastStep.Delete();
				lastStep.Add();
			}
			
			dataSetImport.Dispose();
		}

		/// <summary>
		/// Writes this character's effect in the same two-table layout: one AnimationTable row,
		/// then one StepTable row per step in list order.
		/// </summary>
		private static MemoryStream GetAnimationSepecialDataSetStream(Character characterIn)
		{
			ExplosionEffectCharacter character = (ExplosionEffectCharacter)characterIn;

			ExplosionEffectCharacterAnimation boneAction2 = (ExplosionEffectCharacterAnimation)character.boneAction;
			
			DataSet dataSetExport = GenerateAnimationSepecialDataSet(character.TypeName);
			DataTable animationTable = dataSetExport.Tables["AnimationTable"];

			DataRow animationRow = animationTable.NewRow();
			animationTable.Rows.Add(animationRow);
			
			ExplosionEffect constraint = (ExplosionEffect)boneAction2.effectObject;

			animationRow["isParticleRandomStyle"] = constraint.isParticleRandomStyle;
			animationRow["isTransitionColor"] = constraint.isTransitionColor;
			animationRow["hasBlinkingSetting"] = constraint.hasBlinkingSetting;
			animationRow["isGroupLevelBlinking"] = constraint.isGroupLevelBlinking;
			animationRow["blinkingFade"] = constraint.blinkingFade;
			animationRow["blinkingBright"] = constraint.blinkingBright;
			animationRow["isFlameStyleParticle"] = constraint.isFlameStyleParticle;

			// Without a texture pack, both guids are written as empty strings.
			animationRow["particleTxCharacterGuid"] = constraint.texturePack != null ? constraint.texturePack.container.characterGuid : string.Empty;
			animationRow["particleTxMeshGuid"] = constraint.texturePack != null ? constraint.texturePack.meshGuid : string.Empty;;

			DataTable stepTable = dataSetExport.Tables["StepTable"];
			
			// Each step is cast to ExplosionEffectStep, so a step of another type throws here.
			foreach(ExplosionEffectStep step in boneAction2.effectObject.steps)
			{
				DataRow stepRow = stepTable.NewRow();
				stepTable.Rows.Add(stepRow);

				stepRow["TimeScaleReading"] = step.timeScaleReading;
				stepRow["SoftingStart"] = step.softingStart;
				stepRow["SoftingFinish"] = step.softingFinish;
				stepRow["SmothStart"] = step.smothStart;
				stepRow["SmothFinish"] = step.smothFinish;
				stepRow["SoftTf"] = step.softTf;
				stepRow["SoftTfm"] = step.softTfm;
				stepRow["SoftTr"] = step.softTr;
				stepRow["SoftTrm"] = step.softTrm;

				// Only R, G and B are stored, so any alpha in startColor or endColor is lost on a
				// round trip.
				stepRow["startColorR"] = step.startColor.R;
				stepRow["startColorG"] = step.startColor.G;
				stepRow["startColorB"] = step.startColor.B;
				stepRow["endColorR"] = step.endColor.R;
				stepRow["endColorG"] = step.endColor.G;
				stepRow["endColorB"] = step.endColor.B;
				stepRow["style"] = step.style;
				stepRow["numOfParticles"] = step.numOfParticles;
				stepRow["trnasparencyModifier"] = step.trnasparencyModifier;
				stepRow["lastingTime"] = step.lastingTime;

				stepRow["particleStartSize"] = step.particleStartSize;
				stepRow["squashRate"] = step.squashRate;
				stepRow["ovalRate"] = step.ovalRate;
				stepRow["spreadingRate"] = step.spreadingRate;

				stepRow["ringWidth"] = step.ringWidth;
				stepRow["wallWidth"] = step.wallWidth;
			
				stepRow["blinkingStartTime"] = step.blinkingStartTime;
				stepRow["blinkingLastingTime"] = step.blinkingLastingTime;
				stepRow["blinkingEndTime"] = step.blinkingEndTime;
				stepRow["blinkingStrength"] = step.blinkingStrength;
				stepRow["blinkRestStride"] = step.blinkRestStride;
			}
			
			MemoryStream st = new MemoryStream();
			// After WriteXml the stream position sits at its end, so a reader must seek back to
			// zero before loading it.
			dataSetExport.WriteXml(st, XmlWriteMode.IgnoreSchema);
			return st;
		}

		/// <summary>
		/// Sole source of table and column names and types for both export and import, so a new
		/// saved field needs a column here plus matching lines in both routines. The DataSet name,
		/// the character type name, becomes the XML root element.
		/// </summary>
		private static DataSet GenerateAnimationSepecialDataSet(string characterTypeName)
		{
			DataSet importDataSet = new DataSet(characterTypeName);
			
			DataTable constraintTable = new DataTable("AnimationTable");
			importDataSet.Tables.Add(constraintTable);
			
			constraintTable.Columns.Add(new DataColumn("isParticleRandomStyle", typeof(bool)));
			constraintTable.Columns.Add(new DataColumn("isTransitionColor", typeof(bool)));
			constraintTable.Columns.Add(new DataColumn("hasBlinkingSetting", typeof(bool)));
			constraintTable.Columns.Add(new DataColumn("isGroupLevelBlinking", typeof(bool)));
			constraintTable.Columns.Add(new DataColumn("blinkingFade", typeof(bool)));
			constraintTable.Columns.Add(new DataColumn("blinkingBright", typeof(bool)));
			
			constraintTable.Columns.Add(new DataColumn("particleTxCharacterGuid", typeof(string)));
			constraintTable.Columns.Add(new DataColumn("particleTxMeshGuid", typeof(string)));
			constraintTable.Columns.Add(new DataColumn("isFlameStyleParticle", typeof(bool)));
			
			DataTable stepTable = new DataTable("StepTable");
			importDataSet.Tables.Add(stepTable);
			
			stepTable.Columns.Add(new DataColumn("TimeScaleReading", typeof(int)));
			stepTable.Columns.Add(new DataColumn("SoftingStart", typeof(bool)));
			stepTable.Columns.Add(new DataColumn("SoftingFinish", typeof(bool)));
			stepTable.Columns.Add(new DataColumn("SmothStart", typeof(bool)));
			stepTable.Columns.Add(new DataColumn("SmothFinish", typeof(bool)));
			stepTable.Columns.Add(new DataColumn("SoftTf", typeof(float)));
			stepTable.Columns.Add(new DataColumn("SoftTfm", typeof(float)));
			stepTable.Columns.Add(new DataColumn("SoftTr", typeof(float)));
			stepTable.Columns.Add(new DataColumn("SoftTrm", typeof(float)));

			stepTable.Columns.Add(new DataColumn("startColorR", typeof(int)));
			stepTable.Columns.Add(new DataColumn("startColorG", typeof(int)));
			stepTable.Columns.Add(new DataColumn("startColorB", typeof(int)));
			stepTable.Columns.Add(new DataColumn("endColorR", typeof(int)));
			stepTable.Columns.Add(new DataColumn("endColorG", typeof(int)));
			stepTable.Columns.Add(new DataColumn("endColorB", typeof(int)));

			stepTable.Columns.Add(new DataColumn("style", typeof(int)));
			
			stepTable.Columns.Add(new DataColumn("numOfParticles", typeof(int)));
			stepTable.Columns.Add(new DataColumn("trnasparencyModifier", typeof(float)));
			stepTable.Columns.Add(new DataColumn("lastingTime", typeof(float)));

			stepTable.Columns.Add(new DataColumn("particleStartSize", typeof(float)));
			stepTable.Columns.Add(new DataColumn("squashRate", typeof(float)));
			stepTable.Columns.Add(new DataColumn("ovalRate", typeof(float)));
			stepTable.Columns.Add(new DataColumn("spreadingRate", typeof(float)));

			stepTable.Columns.Add(new DataColumn("ringWidth", typeof(float)));
			stepTable.Columns.Add(new DataColumn("wallWidth", typeof(float)));

			stepTable.Columns.Add(new DataColumn("blinkingStartTime", typeof(float)));
			stepTable.Columns.Add(new DataColumn("blinkingLastingTime", typeof(float)));
			stepTable.Columns.Add(new DataColumn("blinkingEndTime", typeof(float)));
			stepTable.Columns.Add(new DataColumn("blinkingStrength", typeof(float)));
			stepTable.Columns.Add(new DataColumn("blinkRestStride", typeof(float)));
			
			return importDataSet;
		}
		#endregion

		#region Constructor/Destructor
		public ExplosionEffectCharacter()
		{
		}
		public ExplosionEffectCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic, string characterName, string typeName, string characterGroupName, 
			string characterGuid, bool isCharacterIntrinsic,
			string bodyMeshPath, string bodyMeshFileName, 
			AbstractGraphicWindow graphicWindow, bool isInDesignMode, bool isInModifying) 
			: base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName,
			characterGuid, isCharacterIntrinsic,
			bodyMeshPath, bodyMeshFileName, 
			graphicWindow, isInDesignMode, isInModifying)
		{
		}

		#endregion

		#region Character member overriding
		public override BoneAction CreateNewBoneAction(BoneAction.Type boneActionType, float scale)
		{
			// Returning the animation subclass guarantees an ExplosionEffect as effectObject,
			// which import and export cast to.
			BoneAction action = new ExplosionEffectCharacterAnimation(this, boneActionType, scale);
	
			return action;
		}

		public override MemoryStream GetAnimationSepecialDataSetStream()
		{
			// The instance overrides forward to the static routines with this character.
			return GetAnimationSepecialDataSetStream((Character)this);
		}
		public override void SetSpecialAnimationData(MemoryStream st, BoneAction boneAction, 
			out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid)
		{
			ExplosionEffectCharacter.SetSpecialAnimationData((Character)this, st, boneAction,
				out txUser, out txCharacterGuid, out txMeshGuid);
		}
		
		public override Character Clone()
		{
			// Creates an empty instance of this type and lets the base Clone(Character) fill it,
			// so the copy keeps the explosion type.
			ExplosionEffectCharacter newClone = new ExplosionEffectCharacter();
			
			return Clone(newClone);
		}

		#endregion
				
		#region Operation
		/// <summary>
		/// render character
		/// </summary>
		public override void Render()
		{
			// Draws nothing during the solid-materials pass; otherwise only when the character is
			// visible, its skin is visible and it is in view.
			if(renderSolidMaterials == false)
			{
				if(this.visible == true && this.skinVisible == true && this.IsInView == true)
				{
					// render explosion effect only
					if(this.boneAction != null && this.currentActionStep != null && this.currentActionStep.visible == true)
					{
						// States are saved before and restored after the effect draw, so the
						// particle render states do not carry over into later draws.
						this.SaveRenderStates();
						this.SetRenderStates();
									
						boneAction.effectObject.Render();

						this.RestoreRenderStates();
					}

					// With no bone action there is no effect to draw, so only the outline is
					// drawn.
					if(this.boneAction == null)
					{
						DrawEffectObjectOutLine();
					}
				}
			}
		}
		#endregion
	}
}
