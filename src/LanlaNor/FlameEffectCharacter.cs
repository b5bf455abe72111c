/*
 * Implements a flame particle effect character: each bone action owns a FlameEffect, which holds a
 * list of FlameEffectStep keyframes carrying shape, colour, motion and blinking settings plus
 * random per-particle geometry. Animation data makes a round trip through an XML MemoryStream: the
 * writer emits one AnimationTable row of effect-wide flags and one StepTable row per step, and the
 * reader rebuilds steps in that same order against the same schema. A dependent step inherits its
 * counts from, and maps its particle positions out of, the step before it, so the order in which
 * steps enter the list matters. Whenever steps are set or deleted, FlameEffect rebuilds per-group
 * or per-particle blinking state, which ProcessBlinking and SettingsWhenActionActingTimeChanged
 * then update over time.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;

using System.Drawing;
using System.Collections;
using System.IO;
using System.Data;

namespace LanlaNor
{
    /// <summary>
    /// 火焰效果对象类型
    /// </summary>
    [CharacterAttribute("FlameObject", IsEffectObject = true, CanHaveMultipleSkin = false)]
    public class FlameEffectCharacter : ParticleEffectCharacter
    {
        #region static methods

        /// <summary>
        /// Restores a FlameEffect from a stream produced by GetAnimationSepecialDataSetStream. The
        /// character must be a FlameEffectCharacter and boneAction must carry a FlameEffect, or the
        /// casts throw. Steps are appended to whatever the effect already holds, and nothing here
        /// clears the list first.
        /// </summary>
        private static void SetSpecialAnimationData(Character characterIn, MemoryStream st, BoneAction boneAction, 
            out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid)
        {
            // Cast to the concrete type so the extraction flag can be read further down.
            FlameEffectCharacter character = (FlameEffectCharacter)characterIn;
            // This is the target action passed in by the caller, not necessarily the character's
            // own boneAction.
            FlameEffectCharacterAnimation animation = (FlameEffectCharacterAnimation)boneAction;

            //根据character的类型名称来获取相应的DataSet结构（包括Table和Column的定义，但没有Row）
            DataSet dataSetCharacter = GenerateAnimationSepecialDataSet(character.TypeName);
            //通过读取Stream填充dataSet中的Table，从而获得动画数据
            dataSetCharacter.ReadXml(st, XmlReadMode.IgnoreSchema);

            // With XmlReadMode.IgnoreSchema, elements are read into the columns that
            // GenerateAnimationSepecialDataSet defined and anything that does not match is
            // discarded. There must be at least one AnimationTable row, or Rows[0] throws, and a
            // missing cell comes back as DBNull, which makes the unboxing casts below throw.
            DataRow rowAnimation = dataSetCharacter.Tables["AnimationTable"].Rows[0];
            // Same object as boneAction.effectObject, which the step constructor later receives as
            // its parent.
            FlameEffect effect = (FlameEffectCharacter.FlameEffect)animation.effectObject;

            // The effect-wide flags are applied before any step is built, because the step
            // constructor and InitializeData read isRandomBending from the parent to choose each
            // step's bend axis.
            effect.isRandomBending = (bool)rowAnimation["isRandomBending"];
            effect.isParticleRandomStyle = (bool)rowAnimation["isParticleRandomStyle"];
            effect.isTransitionColor = (bool)rowAnimation[("isTransitionColor")];
            effect.hasBlinkingSetting = (bool)rowAnimation["hasBlinkingSetting"];
            effect.isGroupLevelBlinking = (bool)rowAnimation["isGroupLevelBlinking"];
            effect.blinkingFade = (bool)rowAnimation["blinkingFade"];
            effect.blinkingBright = (bool)rowAnimation["blinkingBright"];
            effect.isFlameStyleParticle = (bool)rowAnimation["isFlameStyleParticle"];
            //如果character还未被加入GraphicWindow，即原始character暂时不可用，则texutrePack属性返回空值
            if (!character.isForExtractingAnimation)
            {
                // The effect is handed back as the texture user together with the stored guids, so
                // the caller can resolve them into a pack and pass it to SetTexturePack. If the
                // effect was saved without a pack, both guids are empty strings.
                txUser = effect;
                txCharacterGuid = (string)rowAnimation["particleTxCharacterGuid"];
                txMeshGuid = (string)rowAnimation["particleTxMeshGuid"];
            }
            else
            {
                // On the extraction path, all three outputs are null and no texture binding is
                // requested.
                txUser = null;
                txCharacterGuid = null;
                txMeshGuid = null;
            }

            // Rows come back in the order the steps were written. Each new step's constructor sees
            // the steps added by earlier iterations: a dependent step inherits counts from them,
            // and its random geometry is copied from the first earlier step that has the same
            // source shape.
            foreach (DataRow step in dataSetCharacter.Tables["StepTable"].Rows)
            {
                // Each cast must match the column type declared in
                // GenerateAnimationSepecialDataSet (int, float or bool), or it throws
                // InvalidCastException.
                int timeScaleReading = (int)step["TimeScaleReading"];
                // Colours are rebuilt from RGB alone, so Color.FromArgb gives them alpha 255. A
                // component outside 0 to 255 makes FromArgb throw ArgumentException.
                Color startColor = Color.FromArgb((int)step["startColorR"], (int)step["startColorG"], (int)step["startColorB"]);
                Color endColor = Color.FromArgb((int)step["endColorR"], (int)step["endColorG"], (int)step["endColorB"]);

                bool independent = (bool)step["independent"];
                int numGroups = (int)step["numGroups"];
                int numParticlesPerGroup = (int)step["numParticlesPerGroup"];
                float particleRadiusStart = (float)step["particleRadiusStart"];
                float coneAngle = (float)step["coneAngle"];
                float curveAngle = (float)step["curveAngle"];
                float curveRate = (float)step["curveRate"];
                int numCurves = (int)step["numCurves"];
                float trnasparencyModifier = (float)step["trnasparencyModifier"];
                float flameLength = (float)step["flameLength"];
                float moveSpeed = (float)step["moveSpeed"];
                float lastingTime = (float)step["lastingTime"];
                float softStartTime = (float)step["softStartTime"];
                float softEndTime = (float)step["softEndTime"];
                float bendAngle = (float)step["bendAngle"];
                float bendRate = (float)step["bendRate"];
                int numBends = (int)step["numBends"];
                float swingAngle = (float)step["swingAngle"];
                float swingRate = (float)step["swingRate"];
                int numSwings = (int)step["numSwings"];
                float sourceSqareRatio = (float)step["sourceSqareRatio"];
                float groupMingleRate = (float)step["groupMingleRate"];
                float gainIncreaseRate = (float)step["gainIncreaseRate"];
                bool isPlaneSource = (bool)step["isPlaneSource"];
                bool isFlatSqare = (bool)step["isFlatSqare"];
                float wallWidth = (float)step["wallWidth"];
                float blinkingStartTime = (float)step["blinkingStartTime"];
                float blinkingLastingTime = (float)step["blinkingLastingTime"];
                float blinkingEndTime = (float)step["blinkingEndTime"];
                float blinkingStrength = (float)step["blinkingStrength"];
                float blinkRestStride = (float)step["blinkRestStride"];

                // The constructor clamps the particle count, generates this step's geometry and
                // may copy geometry from an earlier step, but it does not add the step to the
                // list.
                FlameEffectStep flameEffectStep = new FlameEffectStep(boneAction.effectObject,
                    timeScaleReading, independent, numGroups, numParticlesPerGroup, particleRadiusStart, coneAngle,
                    curveAngle, curveRate, numCurves, trnasparencyModifier, startColor, endColor,
                    flameLength, moveSpeed, lastingTime, softStartTime, softEndTime, bendAngle, bendRate, numBends,
                    swingAngle, swingRate, numSwings,
                    sourceSqareRatio, groupMingleRate, gainIncreaseRate, isPlaneSource, isFlatSqare, wallWidth,
                    blinkingStartTime, blinkingLastingTime, blinkingEndTime, blinkingStrength, blinkRestStride
                    );

                // The softening fields are not constructor parameters, so they are assigned after
                // construction, the same way Clone(bool, bool) does it.
                flameEffectStep.softingStart = (bool)step["SoftingStart"];
                flameEffectStep.softingFinish = (bool)step["SoftingFinish"];
                flameEffectStep.smothStart = (bool)step["SmothStart"];
                flameEffectStep.smothFinish = (bool)step["SmothFinish"];
                flameEffectStep.softTf = (float)step["SoftTf"];
                flameEffectStep.softTfm = (float)step["SoftTfm"];
                flameEffectStep.softTr = (float)step["SoftTr"];
                flameEffectStep.softTrm = (float)step["SoftTrm"];
                // Added straight to the list rather than through SetStep, so no shape reset, no
                // re-cloning of dependents, no blinking-array setup and no sorting happens during
                // load.
                flameEffectStep.parent.steps.Add(flameEffectStep);
            }
            // Once a stream has held at least one step row, the last step is removed and
            // re-registered through its own Delete and Add. Clone(BoneAction) repeats this after
            // copying steps.
            if (boneAction.effectObject.steps.Count > 0)
            {
                // The last entry in list order, which is the last StepTable row read.
                EffectStep step=(EffectStep)boneAction.effectObject.steps[boneAction.effectObject.steps.Count - 1];
                step.Delete();
                step.Add();
            }
            // Only the DataSet is disposed; the stream belongs to the caller.
            dataSetCharacter.Dispose();
        }

        /// <summary>
        /// 把当前动画序列中每一帧的动画特殊数据信息装换成一个Stream对象
        /// </summary>
        /// <returns></returns>
        private static MemoryStream GetAnimationSepecialDataSetStream(Character characterIn)
        {
            // Only the character's own current boneAction is written out. The casts throw if that
            // action is not a FlameEffectCharacterAnimation or if its effect is not a FlameEffect.
            FlameEffectCharacter character = (FlameEffectCharacter)characterIn;
            FlameEffectCharacterAnimation animation = (FlameEffectCharacterAnimation)character.boneAction;

            //根据character的类型名称来获取相应的DataSet结构（包括Table和Column的定义，但没有Row）
            DataSet dataSetCharacter= GenerateAnimationSepecialDataSet(character.TypeName);            
            
            //动画其他特殊数据表
            DataTable tableAnimation=dataSetCharacter.Tables["AnimationTable"];
            // Exactly one AnimationTable row is written, which is the Rows[0] the reader expects.
            DataRow rowAnimation = tableAnimation.NewRow();
            tableAnimation.Rows.Add(rowAnimation);
            FlameEffect effect = (FlameEffectCharacter.FlameEffect)animation.effectObject;
            rowAnimation["isRandomBending"] = effect.isRandomBending;
            rowAnimation["isParticleRandomStyle"] = effect.isParticleRandomStyle;
            rowAnimation["isTransitionColor"] = effect.isTransitionColor;
            rowAnimation["hasBlinkingSetting"] = effect.hasBlinkingSetting;
            rowAnimation["isGroupLevelBlinking"] = effect.isGroupLevelBlinking;
            rowAnimation["blinkingFade"] = effect.blinkingFade;
            rowAnimation["blinkingBright"] = effect.blinkingBright;
            rowAnimation["isFlameStyleParticle"] = effect.isFlameStyleParticle;
            // Both guids fall back to empty strings when no texture pack is set, and the reader
            // returns those strings unchanged through its out parameters.
            rowAnimation["particleTxCharacterGuid"] = effect.texturePack != null ? effect.texturePack.container.characterGuid : string.Empty;
            rowAnimation["particleTxMeshGuid"] = effect.texturePack != null ? effect.texturePack.meshGuid : string.Empty; ;

            // The column names written here must stay identical to those read in
            // SetSpecialAnimationData and declared in GenerateAnimationSepecialDataSet. A name
            // used in only one of the three places breaks the round trip.
            DataTable tableStep = dataSetCharacter.Tables["StepTable"];
            //填充有效数据
            foreach (FlameEffectCharacter.FlameEffectStep flameEffectStep in animation.effectObject.steps)
            {
                // One row is written per step, in list order, and that order is the order in which
                // the reader rebuilds them. The foreach cast throws if the list holds any other
                // step type.
                DataRow rowStep = tableStep.NewRow();
                tableStep.Rows.Add(rowStep);
                rowStep["TimeScaleReading"] = flameEffectStep.timeScaleReading;
                rowStep["SoftingStart"] = flameEffectStep.softingStart;
                rowStep["SoftingFinish"] = flameEffectStep.softingFinish;
                rowStep["SmothStart"] = flameEffectStep.smothStart;
                rowStep["SmothFinish"] = flameEffectStep.smothFinish;
                rowStep["SoftTf"] = flameEffectStep.softTf;
                rowStep["SoftTfm"] = flameEffectStep.softTfm;
                rowStep["SoftTr"] = flameEffectStep.softTr;
                rowStep["SoftTrm"] = flameEffectStep.softTrm;

                // Only the R, G and B bytes are stored, as ints. An opaque colour such as the
                // default DarkOrange makes an exact round trip, while a start colour with alpha
                // below 255 comes back fully opaque.
                rowStep["startColorR"] = flameEffectStep.startColor.R;
                rowStep["startColorG"] = flameEffectStep.startColor.G;
                rowStep["startColorB"] = flameEffectStep.startColor.B;
                rowStep["endColorR"] = flameEffectStep.endColor.R;
                rowStep["endColorG"] = flameEffectStep.endColor.G;
                rowStep["endColorB"] = flameEffectStep.endColor.B;

                rowStep["independent"] = flameEffectStep.independent;
                rowStep["numGroups"] = flameEffectStep.numGroups;
                rowStep["numParticlesPerGroup"] = flameEffectStep.numParticlesPerGroup;
                rowStep["particleRadiusStart"] = flameEffectStep.particleRadiusStart;
                rowStep["coneAngle"] = flameEffectStep.coneAngle;
                rowStep["curveAngle"] = flameEffectStep.curveAngle;
                rowStep["curveRate"] = flameEffectStep.curveRate;
                rowStep["numCurves"] = flameEffectStep.numCurves;
                rowStep["trnasparencyModifier"] = flameEffectStep.trnasparencyModifier;
                rowStep["flameLength"] = flameEffectStep.flameLength;
                rowStep["moveSpeed"] = flameEffectStep.moveSpeed;
                rowStep["lastingTime"] = flameEffectStep.lastingTime;
                rowStep["softStartTime"] = flameEffectStep.softStartTime;
                rowStep["softEndTime"] = flameEffectStep.softEndTime;
                rowStep["bendAngle"] = flameEffectStep.bendAngle;
                rowStep["bendRate"] = flameEffectStep.bendRate;
                rowStep["numBends"] = flameEffectStep.numBends;
                rowStep["swingAngle"] = flameEffectStep.swingAngle;
                rowStep["swingRate"] = flameEffectStep.swingRate;
                rowStep["numSwings"] = flameEffectStep.numSwings;
                rowStep["sourceSqareRatio"] = flameEffectStep.sourceSqareRatio;
                rowStep["groupMingleRate"] = flameEffectStep.groupMingleRate;
                rowStep["gainIncreaseRate"] = flameEffectStep.gainIncreaseRate;
                rowStep["isPlaneSource"] = flameEffectStep.isPlaneSource;
                rowStep["isFlatSqare"] = flameEffectStep.isFlatSqare;
                rowStep["wallWidth"] = flameEffectStep.wallWidth;
                rowStep["blinkingStartTime"] = flameEffectStep.blinkingStartTime;
                rowStep["blinkingLastingTime"] = flameEffectStep.blinkingLastingTime;
                rowStep["blinkingEndTime"] = flameEffectStep.blinkingEndTime;
                rowStep["blinkingStrength"] = flameEffectStep.blinkingStrength;
                rowStep["blinkRestStride"] = flameEffectStep.blinkRestStride;
            }
            // The XML carries no schema, so a reader must first build the same tables. WriteXml
            // leaves the MemoryStream positioned at its end, so it has to be rewound before it is
            // read.
            MemoryStream st = new MemoryStream();
            dataSetCharacter.WriteXml(st, XmlWriteMode.IgnoreSchema);
            //不能在这dispose掉dataset
            return st;
        }

        /// <summary>
        /// Builds the empty, row-less schema shared by the writer and the reader. Every column must
        /// be declared here with the type the other two methods cast to. The DataSet is named after
        /// the character type name, and a DataSet's name becomes the root element of its XML.
        /// </summary>
        private static DataSet GenerateAnimationSepecialDataSet(string characterTypeName)
        {
            // No rows are created here; the writer adds them, and in the reader they are filled
            // from the stream.
            DataSet dataSetCharacter = new DataSet(characterTypeName);
            //动画其他特殊数据表
            DataTable tableAnimation = new DataTable("AnimationTable");
            dataSetCharacter.Tables.Add(tableAnimation);

            // These effect-wide flags map one-to-one onto the same-named FlameEffect fields.
            tableAnimation.Columns.Add(new DataColumn("isRandomBending", typeof(bool)));
            tableAnimation.Columns.Add(new DataColumn("isParticleRandomStyle", typeof(bool)));
            tableAnimation.Columns.Add(new DataColumn("isTransitionColor", typeof(bool)));
            tableAnimation.Columns.Add(new DataColumn("hasBlinkingSetting", typeof(bool)));
            tableAnimation.Columns.Add(new DataColumn("isGroupLevelBlinking", typeof(bool)));
            tableAnimation.Columns.Add(new DataColumn("blinkingFade", typeof(bool)));
            tableAnimation.Columns.Add(new DataColumn("blinkingBright", typeof(bool)));
            // The two guids identify the particle texture by its container character and its mesh.
            tableAnimation.Columns.Add(new DataColumn("particleTxCharacterGuid", typeof(string)));
            tableAnimation.Columns.Add(new DataColumn("particleTxMeshGuid", typeof(string)));
            tableAnimation.Columns.Add(new DataColumn("isFlameStyleParticle", typeof(bool)));

            DataTable tableStep = new DataTable("StepTable");
            dataSetCharacter.Tables.Add(tableStep);

            // Holds each step's timeScaleReading, its position on the animation timeline.
            tableStep.Columns.Add(new DataColumn("TimeScaleReading", typeof(int)));
            tableStep.Columns.Add(new DataColumn("SoftingStart", typeof(bool)));
            tableStep.Columns.Add(new DataColumn("SoftingFinish", typeof(bool)));
            tableStep.Columns.Add(new DataColumn("SmothStart", typeof(bool)));
            tableStep.Columns.Add(new DataColumn("SmothFinish", typeof(bool)));
            tableStep.Columns.Add(new DataColumn("SoftTf", typeof(float)));
            tableStep.Columns.Add(new DataColumn("SoftTfm", typeof(float)));
            tableStep.Columns.Add(new DataColumn("SoftTr", typeof(float)));
            tableStep.Columns.Add(new DataColumn("SoftTrm", typeof(float)));

            // Colour components are kept as separate int columns because only R, G and B are
            // serialised.
            tableStep.Columns.Add(new DataColumn("startColorR", typeof(int)));
            tableStep.Columns.Add(new DataColumn("startColorG", typeof(int)));
            tableStep.Columns.Add(new DataColumn("startColorB", typeof(int)));
            tableStep.Columns.Add(new DataColumn("endColorR", typeof(int)));
            tableStep.Columns.Add(new DataColumn("endColorG", typeof(int)));
            tableStep.Columns.Add(new DataColumn("endColorB", typeof(int)));

            // The remaining columns mirror the FlameEffectStep constructor parameters under the
            // same spellings, including the field names trnasparencyModifier and sourceSqareRatio.
            tableStep.Columns.Add(new DataColumn("independent", typeof(bool)));
            tableStep.Columns.Add(new DataColumn("numGroups", typeof(int)));
            tableStep.Columns.Add(new DataColumn("numParticlesPerGroup", typeof(int)));
            tableStep.Columns.Add(new DataColumn("particleRadiusStart", typeof(float)));
            tableStep.Columns.Add(new DataColumn("coneAngle", typeof(float)));
            tableStep.Columns.Add(new DataColumn("curveAngle", typeof(float)));
            tableStep.Columns.Add(new DataColumn("curveRate", typeof(float)));
            tableStep.Columns.Add(new DataColumn("numCurves", typeof(int)));
            tableStep.Columns.Add(new DataColumn("trnasparencyModifier", typeof(float)));
            tableStep.Columns.Add(new DataColumn("flameLength", typeof(float)));
            tableStep.Columns.Add(new DataColumn("moveSpeed", typeof(float)));
            tableStep.Columns.Add(new DataColumn("lastingTime", typeof(float)));
            tableStep.Columns.Add(new DataColumn("softStartTime", typeof(float)));
            tableStep.Columns.Add(new DataColumn("softEndTime", typeof(float)));
            tableStep.Columns.Add(new DataColumn("bendAngle", typeof(float)));
            tableStep.Columns.Add(new DataColumn("bendRate", typeof(float)));
            tableStep.Columns.Add(new DataColumn("numBends", typeof(int)));
            tableStep.Columns.Add(new DataColumn("swingAngle", typeof(float)));
            tableStep.Columns.Add(new DataColumn("swingRate", typeof(float)));
            tableStep.Columns.Add(new DataColumn("numSwings", typeof(int)));
            tableStep.Columns.Add(new DataColumn("sourceSqareRatio", typeof(float)));
            tableStep.Columns.Add(new DataColumn("groupMingleRate", typeof(float)));
            tableStep.Columns.Add(new DataColumn("gainIncreaseRate", typeof(float)));
            tableStep.Columns.Add(new DataColumn("isPlaneSource", typeof(bool)));
            tableStep.Columns.Add(new DataColumn("isFlatSqare", typeof(bool)));
            tableStep.Columns.Add(new DataColumn("wallWidth", typeof(float)));
            tableStep.Columns.Add(new DataColumn("blinkingStartTime", typeof(float)));
            tableStep.Columns.Add(new DataColumn("blinkingLastingTime", typeof(float)));
            tableStep.Columns.Add(new DataColumn("blinkingEndTime", typeof(float)));
            tableStep.Columns.Add(new DataColumn("blinkingStrength", typeof(float)));
            tableStep.Columns.Add(new DataColumn("blinkRestStride", typeof(float)));

            return dataSetCharacter;
        }

        #endregion

        /// <summary>
        /// Lets Clone create an empty instance, which base.Clone(target) then fills.
        /// </summary>
        public FlameEffectCharacter() { }

        /// <summary>
        /// Every argument goes straight to ParticleEffectCharacter; the constructor adds no
        /// flame-specific state.
        /// </summary>
        public FlameEffectCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic, string characterName, string typeName, string characterGroupName, string characterGuid,
            bool isCharacterIntrinsic, string bodyMeshPath, string bodyMeshFileName, AbstractGraphicWindow graphicWindow, bool isInDesignMode,bool isInModifying)
            : base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic, bodyMeshPath, bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying)
        {
        }

        #region 实现Character的虚方法，因为动画特殊数据的不一样

        /// <summary>
        /// Every bone action made for this character is a FlameEffectCharacterAnimation, whose
        /// constructor attaches a new empty FlameEffect. The casts in the two static serialisation
        /// methods depend on this.
        /// </summary>
        public override BoneAction CreateNewBoneAction(BoneAction.Type boneActionType, float scale)
        {
            return new FlameEffectCharacterAnimation(this, boneActionType, scale);
        }


        /// <summary>
        /// Instance entry point that serialises this character's current bone action.
        /// </summary>
        public override MemoryStream GetAnimationSepecialDataSetStream()
        {

            return FlameEffectCharacter.GetAnimationSepecialDataSetStream(this);
        }


        /// <summary>
        /// 当一帧动画所属的对象被copy后，需要设置其动画的特殊数据
        /// </summary>
        /// <param name="st">保存动画特殊数据的Stream</param>
        /// <param name="boneAction">需要设置特殊数据的动画</param>
        public override void SetSpecialAnimationData(MemoryStream  st,BoneAction boneAction,  out IUseTexcturePack txUser,out string txCharacterGuid,  out string txMeshGuid)
        {
            // Forwards to the static reader with this character, which decides whether the texture
            // outputs are filled.
            FlameEffectCharacter.SetSpecialAnimationData(this,st, boneAction, out  txUser, out  txCharacterGuid,  out txMeshGuid); 
        }

        #endregion

        /// <summary>
        /// 该方法以深度克隆的方式创建当前对象的一个副本;
        /// </summary>
        /// <returns>当前对象的一个副本</returns>
        public override Character Clone()
        {
            // A FlameEffectCharacter target is passed to base.Clone so the copy keeps its concrete
            // type.
            FlameEffectCharacter target = new FlameEffectCharacter();
            return base.Clone(target);
        }

        public override void Render()
        {
            // The flame draws only when renderSolidMaterials is false, so it is skipped in the
            // solid-material pass. It also needs the character and its skin to be visible and in
            // view.
            if (!renderSolidMaterials && visible && skinVisible && IsInView)
            {
                //如果该骨骼在视野范围内才允许渲染
                //渲染effect对象
                if (boneAction!=null && currentActionStep!=null && currentActionStep.visible)
                {
                    // States are saved, changed, used and then restored in that order, so whatever
                    // the effect sets does not carry over into later draws.
                    SaveRenderStates();
                    SetRenderStates();

                    // The effect draws the particles of its current step through the character's
                    // RenderParticleEffect.
                    boneAction.effectObject.Render();

                    RestoreRenderStates();
                }
                // A character with no bone action gets an outline instead. A character whose bone
                // action exists but whose current step is null or invisible draws nothing.
                if (boneAction == null)
                    this.DrawEffectObjectOutLine();


            }
        }

        /// <summary>
        /// A bone action whose effect object is always a FlameEffect created by its own
        /// constructor.
        /// </summary>
        public class FlameEffectCharacterAnimation : BoneAction
        {
            public FlameEffectCharacterAnimation(Character character, Type type, float scale)
                : base(character, type, scale)
            {
                // Attached in the constructor, so even a new action without steps already has a
                // FlameEffect to serialise or render.
                effectObject = new FlameEffect(this);
            }

            /// <summary>
            /// 该方法以创建新的骨骼动作对象的方式创建当前骨骼动作对象的一个副本;
            /// </summary>
            /// <returns>当前骨骼动作对象的一个副本</returns>
            public override BoneAction CreateNewInstance()
            {
                // Returns a new action with the same character, type and scale but a new empty
                // FlameEffect; no steps are carried over.
                return new FlameEffectCharacterAnimation(character, type, scale);
            }
        }


        /// <summary>
        /// Holds a flame animation's steps, its effect-wide style and blinking flags, and the
        /// running blinking state. Steps are meant to be changed through SetStep, MoveStep and
        /// DeleteStep, which rebuild the blinking arrays and re-sort the list afterwards.
        /// </summary>
        public class FlameEffect : EffectObject, IUseTexcturePack
        {
            /// <summary>
            /// Stays null until SetTexturePack runs; Render passes it on as it is, even when null.
            /// </summary>
            public TextureContainerCharacter.TexturePack texturePack = null;
            /// <summary>
            /// Also picks the colours ProcessBlinking moves toward: white and black for flame
            /// style, white or transparent otherwise.
            /// </summary>
            public bool isFlameStyleParticle = true;

            /// <summary>
            /// Picks between a random bend axis per step, set in the YZ plane, and the fixed axis
            /// (0,0,1).
            /// </summary>
            public bool isRandomBending = true;
            public bool isParticleRandomStyle = true;
            public bool isTransitionColor = true;
            /// <summary>
            /// When true, blinking is tracked per group in the 1D arrays; when false, it is tracked
            /// per particle in the 2D arrays.
            /// </summary>
            public bool isGroupLevelBlinking = false;
            /// <summary>
            /// When false, InitializeExplosionBlinkingDataAndCheckIfFlameStepsStartEndUnited sets
            /// all eight blinking arrays to null.
            /// </summary>
            public bool hasBlinkingSetting = true;
            public bool blinkingFade = true;
            public bool blinkingBright = true;
            //当blinkingFade和blinkingBright都为true时，需要为每组或每粒子记录一个isDarken标志
            public bool[] isDarkens = null;
            /// <summary>
            /// Indexed by group and sized to the largest numGroups among the steps. After an
            /// initialisation only one of the 1D and 2D array sets is non-null.
            /// </summary>
            public bool[] blinkingEnableds = null;
            public float[] blinkingEnableTimes = null;
            public float[] blinkingEnableCheckTimes = null;
            //当blinkingFade和blinkingBright都为true时，需要为每组或每粒子记录一个isDarken标志
            public bool[,] isDarkens2 = null;
            /// <summary>
            /// Indexed by [group, particle] and sized to the largest group count by the largest
            /// per-group particle count among the steps.
            /// </summary>
            public bool[,] blinkingEnableds2 = null;
            public float[,] blinkingEnableTimes2 = null;
            public float[,] blinkingEnableCheckTimes2 = null;

            /// <summary>
            /// Set while SetStep rebuilds every step for a new source shape, so the nested SetStep
            /// calls skip the shape check and the cloning.
            /// </summary>
            public bool isResetingSteps = false;
            /// <summary>
            /// The step that last ran Update. Update compares itself with it to detect that
            /// playback has moved on to a different step.
            /// </summary>
            public FlameEffectStep currentFlameEffectStepSave = null;
            /// <summary>
            /// The timeScaleReading of the last Update call; a larger saved value means playback
            /// went backwards within the same step.
            /// </summary>
            public float currentFlameEffectStepSaveTime = 0f;
            //当flameEffects动画序列有至少2个步骤且第1和第最后一个步骤共有但不独立且具有相同的粒子数量时，两骨骼动作的粒子数量同步
            //并且在第1个和最后个步骤之间的步骤不会影响动画的播放效果
            public bool isFlameStepsStartAndEndUnited = false;

            /// <summary>
            /// When the current step changes, Update copies this value into minMovDisSave2.
            /// </summary>
            public float minMovDisSave = 0f;
            public float minMovDisSave2 = 0f;
            public int minPosSave = 0;
            public int offSetPos = 0;

            /// <summary>
            /// Updates one blinking entry, for a group or for a particle, through its ref
            /// parameters, and changes diffuse while a blink is running. Timing comes from
            /// boneAction.ActingTime, so nothing starts while the acting time is 0.
            /// </summary>
            public void ProcessBlinking(ref Color diffuse, ref bool isDarken, ref bool blinkingEnabled, ref float blinkingEnableTime, ref float blinkingEnableCheckTime, 
                float blinkingStartTime, float blinkingLastingTime, float blinkingEndTime, float blinkingStrength, float blinkRestStride)
            {
                //只要动画序列中有不为0的效果（因为恰好为0的效果是不可见的，只能动画时间恰好为0，即不知道动作是否执行）就会加动画执行时间与开始状态结束状态的时间差大于blinkingEnableCheckTime时标记blinkingEnabled 
                if (boneAction.ActingTime != 0 && boneAction.ActingTime - blinkingEnableTime > blinkingEnableCheckTime && !blinkingEnabled)
                {
                    // The cycle's start is recorded here. The rest interval
                    // blinkingEnableCheckTime is measured from the previous cycle's start, not
                    // from its end.
                    blinkingEnableTime = boneAction.ActingTime;
                    blinkingEnabled = true;
                }
                // Example: start 1, lasting 1 and end 1 give a 3-unit cycle. If all three are 0,
                // the total is 0 and diffuse is never changed.
                float totalTime = blinkingStartTime + blinkingLastingTime + blinkingEndTime;
                if (totalTime > 0 && blinkingEnabled)
                {
                    // Inside the cycle, diffuse is changed and the method returns. Once the cycle
                    // has run its full length, control falls through to the reset below.
                    if ((boneAction.ActingTime - blinkingEnableTime) < totalTime)
                    {
                        Color colorblinkingDestination;
                        //若当前粒子是火焰方式，则亮暗是火焰方式的亮暗，否则为粒子属性方式的亮暗（比如当MaterialDiffuse为非白色时，亮度更改方式与当前粒子方式就不一致）
                        if (isFlameStyleParticle)
                        {
                            // Flame-style particles brighten toward white or darken toward black.
                            colorblinkingDestination = Color.White;
                            if (isDarken)
                                colorblinkingDestination = Color.Black;
                        }
                        else
                        {
                            if (isDarken)
                            {
                                // For other particles, darkening keeps the RGB of diffuse and
                                // targets alpha 0, so the particle fades out instead of turning
                                // black.
                                colorblinkingDestination = Color.FromArgb(0, diffuse);
                            }
                            else
                                colorblinkingDestination = Color.White;
                        }

                        // Time since this cycle's start, which selects the ramp-in, plateau or
                        // ramp-out phase.
                        float blinkingSubedTime = boneAction.ActingTime - blinkingEnableTime;
                        if (blinkingSubedTime < blinkingStartTime)
                        {
                            // Ramp-in: with start 1 and strength 1, an elapsed 0.5 gives a factor
                            // of 0.5, and a strength of 0.6 gives 0.3. A start time of 0 never
                            // reaches this branch, since elapsed is never below 0.
                            diffuse = ColorOperator.Lerp(diffuse, colorblinkingDestination, blinkingStrength * (blinkingStartTime != 0 ? blinkingSubedTime / blinkingStartTime : 1));
                            return;
                        }
                        else if (blinkingSubedTime < blinkingStartTime + blinkingLastingTime)
                        {
                            // Plateau: the factor is the full blinkingStrength for the whole
                            // lasting time.
                            diffuse = ColorOperator.Lerp(diffuse, colorblinkingDestination, blinkingStrength);
                            return;
                        }
                        else
                        {
                            // Ramp-out: with start 1, lasting 1, end 1 and strength 1, an elapsed
                            // 2.5 gives 1 − 0.5 = 0.5, falling to 0 as the cycle ends.
                            diffuse = ColorOperator.Lerp(diffuse, colorblinkingDestination, blinkingStrength * (1 - (blinkingEndTime != 0 ? (blinkingSubedTime - blinkingStartTime - blinkingLastingTime) / blinkingEndTime : 0)));
                            return;
                        }
                    }
                    // When only fade is set, the next cycle darkens; when only bright is set, it
                    // brightens; when both or neither are set, a coin flip from the bone action's
                    // random decides.
                    blinkingEnabled = false;//当动作结束时，置blinkingEnabled=false
                    //计算下一个闪烁周期的isDarken
                    if (blinkingFade && !blinkingBright)
                        isDarken = true;
                    else if (!blinkingFade && blinkingBright)
                        isDarken = false;
                    else
                        isDarken = boneAction.random.Next(2) == 0;
                    // The next rest interval lies in [0, blinkRestStride), for example [0, 10)
                    // with the default stride. Because it is measured from the last start, any
                    // value below the cycle length lets the next blink begin as soon as this one
                    // ends.
                    blinkingEnableCheckTime = blinkRestStride * (float)boneAction.random.NextDouble();
                }
            }

            /// <summary>
            /// No flame-specific setup happens here; steps and blinking arrays are filled later.
            /// </summary>
            public FlameEffect(BoneAction boneAction)
                : base(boneAction)
            {

            }

            /// <summary>
            /// Makes a detached copy: its boneAction is cleared after construction. Each step copy
            /// is built while its parent is still this effect, so its geometry copy looks among
            /// this effect's steps, and only afterwards is it moved onto the target.
            /// </summary>
            public override EffectObject Clone()
            {
                FlameEffect target = new FlameEffect(this.boneAction);
                // The constructor needs an action for the base class, so the reference is cleared
                // only once construction is done.
                target.boneAction = null;
                target.canMoveFirstStep = this.canMoveFirstStep;
                target.texturePack = this.texturePack;
                target.isFlameStyleParticle = isFlameStyleParticle;
                target.isRandomBending = isRandomBending;
                target.isParticleRandomStyle = isParticleRandomStyle;
                target.isTransitionColor = isTransitionColor;
                target.hasBlinkingSetting = hasBlinkingSetting;
                target.isGroupLevelBlinking = isGroupLevelBlinking;
                target.blinkingFade = blinkingFade;
                target.blinkingBright = blinkingBright;
                foreach (FlameEffectStep step in this.steps)
                {
                    // BasicStep.Clone returns the base type, so the result is cast before its
                    // parent is reassigned.
                    EffectStep e = (EffectStep)step.Clone();
                    e.parent = target;
                    target.steps.Add(e);
                }
                return target;       
            }

            /// <summary>
            /// Copies the effect onto another bone action and then rebuilds what depends on step
            /// order: each step's geometry, the last step's registration and the blinking arrays.
            /// </summary>
            public override EffectObject Clone(BoneAction boneAction)
            {
                FlameEffect target = new FlameEffect(boneAction);
                target.canMoveFirstStep = this.canMoveFirstStep;
                target.texturePack = this.texturePack;
                target.isFlameStyleParticle = isFlameStyleParticle;
                target.isRandomBending = isRandomBending;
                target.isParticleRandomStyle = isParticleRandomStyle;
                target.isTransitionColor = isTransitionColor;
                target.hasBlinkingSetting = hasBlinkingSetting;
                target.isGroupLevelBlinking = isGroupLevelBlinking;
                target.blinkingFade = blinkingFade;
                target.blinkingBright = blinkingBright;
                foreach (FlameEffectStep step in this.steps)
                {
                    // step.Clone(target) calls Clone() and then sets the parent, so the
                    // constructor inside it still ran with this effect as parent.
                    EffectStep e = (EffectStep)step.Clone(target);
                    e.parent = target;
                    ((FlameEffectStep)e).initializeData();
                    target.steps.Add(e);
                }
                // The last copy is re-registered through Delete and Add, as
                // SetSpecialAnimationData does. Indexing with this.steps.Count works because both
                // lists hold the same number of steps.
                if (target.steps.Count > 0)
                {
                    EffectStep step=(EffectStep)target.steps[this.steps.Count - 1];
                    step.Delete();
                    step.Add();
                }

                // Sizes the copy's blinking arrays and sets its start and end flag from the copied
                // steps.
                target.InitializeExplosionBlinkingDataAndCheckIfFlameStepsStartEndUnited();

                return target;
            }

            /// <summary>
            /// Adds or replaces a step while keeping the rule that every step has the same source
            /// type and flat shape as the first step. A change of shape rebuilds the whole list.
            /// </summary>
            public override void SetStep(BasicStep step)
            {
                if (!isResetingSteps)
                {
                    FlameEffectStep newFlameEffectStep = (FlameEffectStep)step;
                    if (steps.Count > 0)
                    {
                        // The incoming step is compared only with the first step, because after a
                        // reset every step shares its shape.
                        bool sourceTypeChanged = ((FlameEffectStep)steps[0]).isPlaneSource != newFlameEffectStep.isPlaneSource;
                        // A flat-shape difference counts only when the source type is the same; a
                        // source-type change already triggers the reset.
                        bool flatShapeChanged = ((FlameEffectStep)steps[0]).isPlaneSource == newFlameEffectStep.isPlaneSource && ((FlameEffectStep)steps[0]).isFlatSqare != newFlameEffectStep.isFlatSqare;

                        if (sourceTypeChanged || flatShapeChanged)
                        {
                            isResetingSteps = true;
                            // The old list is kept for iteration while steps is replaced, since
                            // the nested SetStep calls add to the new list.
                            ArrayList oldSteps = steps;
                            // The list is emptied before re-adding. The recursive SetStep calls
                            // skip the shape check and the clone while resetting, so the
                            // recursion goes only one level deep.
                            steps = new ArrayList();
                            foreach (FlameEffectStep s in oldSteps)
                            {
                                // Each old step is rebuilt through its constructor with the new
                                // shape, so it gets new random geometry for that shape.
                                FlameEffectStep s2 = s.Clone(newFlameEffectStep.isPlaneSource, newFlameEffectStep.isFlatSqare);
                                SetStep(s2);
                            }
                        }
                    }
                    // Cleared whether or not a reset happened, so later calls check the shape
                    // again.
                    isResetingSteps = false;
                    // A copy is stored, not the caller's object, and its constructor regenerates
                    // geometry against the steps now in the list. This clone is skipped during a
                    // reset because those steps are already new.
                    step = (EffectStep)step.Clone();
                }
                base.SetStep(step);
                FlameEffectStep flameEffectStep = (FlameEffectStep)step;

                // After the step is located, each following dependent step is re-cloned until the
                // first independent one. Example: for A (independent), B and C (dependent) and D
                // (independent), changing A re-clones B and C and stops at D.
                for (int i = 0; i < steps.Count; i++)
                {
                    if ((FlameEffectStep)steps[i] == flameEffectStep)
                    {
                        for (int j = i + 1; j < steps.Count; j++)
                        {
                            FlameEffectStep step1 = (FlameEffectStep)steps[j];
                            if (!step1.independent)
                                steps[j] = step1.Clone();
                            else
                                break;
                        }
                        // Only the first match is handled.
                        break;
                    }
                }

                // Blinking arrays and the start and end flag are rebuilt after every change,
                // because step counts may have changed.
                this.InitializeExplosionBlinkingDataAndCheckIfFlameStepsStartEndUnited();

                SortStepsByTime();
            }
            
            /// <summary>
            /// Sizes and seeds the blinking arrays from the steps, then decides whether the first
            /// and last steps match closely enough for looping playback to share geometry between
            /// them.
            /// </summary>
            private void InitializeExplosionBlinkingDataAndCheckIfFlameStepsStartEndUnited()
            {
                // The largest counts across all steps are used so that any step's indices fit.
                // Example: steps of 10×50 and 17×40 give arrays sized 17×50.
                int numGroups = 0, numParticlesPerGroup = 0;
                foreach (FlameEffectStep step in steps)
                {
                    if (numGroups < step.numGroups)
                        numGroups = step.numGroups;
                    if (numParticlesPerGroup < step.numParticlesPerGroup)
                        numParticlesPerGroup = step.numParticlesPerGroup;
                }
                if (hasBlinkingSetting)
                {
                    //要求每个步骤的闪烁歇止间隔周期都相同，所以用第一个步骤的
                    float blinkRestStride = 0;
                    if (steps.Count > 0)
                        blinkRestStride = ((FlameEffectStep)steps[0]).blinkRestStride;
                    if (isGroupLevelBlinking)
                    {
                        isDarkens2 = null;
                        blinkingEnableds2 = null;
                        blinkingEnableTimes2 = null;
                        blinkingEnableCheckTimes2 = null;
                        // New arrays start with blinking disabled and enable times of 0, so each
                        // group's first blink depends on its random check time.
                        isDarkens = new bool[numGroups];
                        blinkingEnableds = new bool[numGroups];
                        blinkingEnableTimes = new float[numGroups];
                        blinkingEnableCheckTimes = new float[numGroups];
                        System.DateTime dt = System.DateTime.Now;
                        Random random = new Random(dt.Millisecond);
                        for (int i = 0; i < numGroups; i++)
                            blinkingEnableCheckTimes[i] = blinkRestStride * (float)random.NextDouble();
                        // Same direction rule as ProcessBlinking: fade only darkens, bright only
                        // brightens, and both or neither are chosen at random per group.
                        if (blinkingFade && !blinkingBright)
                        {
                            for (int i = 0; i < numGroups; i++)
                                isDarkens[i] = true;
                        }
                        else if (!blinkingFade && blinkingBright)
                        {
                            for (int i = 0; i < numGroups; i++)
                                isDarkens[i] = false;
                        }
                        else
                        {
                            for (int i = 0; i < numGroups; i++)
                                isDarkens[i] = random.Next(2) == 0;
                        }
                    }
                    else
                    {
                        // Per-particle mode clears the group arrays so that only the 2D set is
                        // live.
                        isDarkens = null;
                        blinkingEnableds = null;
                        blinkingEnableTimes = null;
                        blinkingEnableCheckTimes = null;
                        isDarkens2 = new bool[numGroups, numParticlesPerGroup]; 
                        blinkingEnableds2 = new bool[numGroups, numParticlesPerGroup];
                        blinkingEnableTimes2 = new float[numGroups, numParticlesPerGroup];
                        blinkingEnableCheckTimes2 = new float[numGroups, numParticlesPerGroup];
                        System.DateTime dt = System.DateTime.Now;
                        Random random = new Random(dt.Millisecond);
                        for (int i = 0; i < numGroups; i++)
                            for (int j = 0; j < numParticlesPerGroup; j++)
                                blinkingEnableCheckTimes2[i, j] = blinkRestStride * (float)random.NextDouble();
                        // The direction rule is the same as in group mode, applied to each [group,
                        // particle] entry.
                        if (blinkingFade && !blinkingBright)
                        {
                            for (int i = 0; i < numGroups; i++)
                                for (int j = 0; j < numParticlesPerGroup; j++)
                                    isDarkens2[i, j] = true;
                        }
                        else if (!blinkingFade && blinkingBright)
                        {
                            for (int i = 0; i < numGroups; i++)
                                for (int j = 0; j < numParticlesPerGroup; j++)
                                    isDarkens2[i, j] = false;
                        }
                        else
                        {
                            for (int i = 0; i < numGroups; i++)
                                for (int j = 0; j < numParticlesPerGroup; j++)
                                    isDarkens2[i, j] = random.Next(2) == 0;
                        }
                    }
                }
                else
                {
                    // Without blinking, every array is null; SettingsWhenActionActingTimeChanged
                    // touches them only when hasBlinkingSetting is true.
                    isDarkens = null;
                    blinkingEnableds = null;
                    blinkingEnableTimes = null;
                    blinkingEnableCheckTimes = null;
                    isDarkens2 = null;
                    blinkingEnableds2 = null;
                    blinkingEnableTimes2 = null;
                    blinkingEnableCheckTimes2 = null;
                }
                //当flameEffectStep动画序列至少有2个步骤时，下面判断第1和第最后一个步骤是否共有但不独立且具有相同的粒子数量
                if (steps.Count > 1)
                {
                    // First and last are taken in list order as it stands at this call.
                    FlameEffectStep firstStep = (FlameEffectStep)steps[0];
                    FlameEffectStep lastStep = (FlameEffectStep)steps[steps.Count - 1];
                    if (!firstStep.independent && !lastStep.independent)
                    {
                        // The int fields are subtracted as integers, so for them the epsilon test
                        // means exact equality; the colours are compared exactly as well.
                        float epsilont = 0.00001f;
                        if (System.Math.Abs(firstStep.numGroups - lastStep.numGroups) < epsilont
                         && System.Math.Abs(firstStep.numParticlesPerGroup - lastStep.numParticlesPerGroup) < epsilont
                         && System.Math.Abs(firstStep.particleRadiusStart - lastStep.particleRadiusStart) < epsilont
                         && System.Math.Abs(firstStep.coneAngle - lastStep.coneAngle) < epsilont
                         && System.Math.Abs(firstStep.curveAngle - lastStep.curveAngle) < epsilont
                         && System.Math.Abs(firstStep.curveRate - lastStep.curveRate) < epsilont
                         && firstStep.startColor == lastStep.startColor
                         && firstStep.endColor == lastStep.endColor
                         && System.Math.Abs(firstStep.flameLength - lastStep.flameLength) < epsilont
                         && System.Math.Abs(firstStep.moveSpeed - lastStep.moveSpeed) < epsilont
                         && System.Math.Abs(firstStep.lastingTime - lastStep.lastingTime) < epsilont
                         && System.Math.Abs(firstStep.softStartTime - lastStep.softStartTime) < epsilont
                         && System.Math.Abs(firstStep.softEndTime - lastStep.softEndTime) < epsilont
                         && System.Math.Abs(firstStep.bendAngle - lastStep.bendAngle) < epsilont
                         && System.Math.Abs(firstStep.bendRate - lastStep.bendRate) < epsilont
                         && System.Math.Abs(firstStep.numBends - lastStep.numBends) < epsilont
                         && System.Math.Abs(firstStep.swingAngle - lastStep.swingAngle) < epsilont
                         && System.Math.Abs(firstStep.swingRate - lastStep.swingRate) < epsilont
                         && System.Math.Abs(firstStep.numSwings - lastStep.numSwings) < epsilont)
                        {
                            // When the flag is set, Update makes the first step share the last
                            // step's geometry arrays, so a loop passes from the end back to the
                            // start without a jump.
                            isFlameStepsStartAndEndUnited = true;
                            return;
                        }
                    }
                }
                isFlameStepsStartAndEndUnited = false;
            }

            /// <summary>
            /// Moves a step to a new time. The neighbours are found at the old time, before the
            /// move.
            /// </summary>
            public override void MoveStep(BasicStep step, int oldTimeScaleReading)
            {
                //若(新时间-前一个关键步骤时间)<=0或(后一个关键步骤时间-新时间)<=0，则把该关键步骤删除并克隆一个，再添加到该动作序列中

                EffectStep prevStep, currStep, nextStep;
                GetPrevAndCurrentAndNextEffectStep(oldTimeScaleReading, out prevStep, out currStep, out nextStep);

                // Uses strict comparisons, so a step moved onto the same time as a neighbour stays
                // where it is. Example: with steps at 0, 10 and 20, moving 10 to 15 changes
                // nothing, while moving it to 25 passes 20 and re-inserts it.
                if ((prevStep != null) && ((prevStep.timeScaleReading) > (step.timeScaleReading)))
                {
                    // The step is deleted, cloned and re-added, so its dependent data is
                    // regenerated at its new position.
                    step.Delete();
                    step = (EffectStep)step.Clone();
                    step.Add();
                }

                else if ((nextStep != null) && (nextStep.timeScaleReading < step.timeScaleReading))
                {
                    step.Delete();
                    step = (EffectStep)step.Clone();
                    step.Add();
                }

            }

            /// <summary>
            /// If the removed step is independent and the next step is dependent, the next step is
            /// promoted to independent so that it starts its own chain.
            /// </summary>
            public override void DeleteStep(BasicStep step)
            {
                if (((FlameEffectStep)step).independent)
                {
                    for (int i = 0; i < steps.Count; i++)
                    {
                        if ((FlameEffectStep)steps[i] == step)
                        {
                            // Nothing follows the last step, so there is nothing to promote.
                            if (i >= steps.Count - 1)
                                break;
                            FlameEffectStep nextStep = (FlameEffectStep)steps[i + 1];
                            if (nextStep.independent)
                                break;
                            else
                            {
                                nextStep.independent = true;
                                break;
                            }
                        }
                    }
                }
                // After removal, the blinking arrays are resized for the remaining steps and the
                // list is re-sorted.
                steps.Remove(step);
                this.InitializeExplosionBlinkingDataAndCheckIfFlameStepsStartEndUnited();
                SortStepsByTime();
            }

            #region IUseTexcturePack 成员

            /// <summary>
            /// Returns the pack set through SetTexturePack, or null if none has been set.
            /// </summary>
            public override TextureContainerCharacter.TexturePack GetParticleTexturePack()
            {
                return texturePack;
            }

            /// <summary>
            /// Sets the starting radius of every step. The radius is not an input to
            /// initializeData, so no geometry is rebuilt.
            /// </summary>
            public void SetParticleSizeForAllSteps(float pSize)
            {
                foreach (FlameEffectStep step in steps)
                {
                    step.particleRadiusStart = pSize;

                }
            }



            #endregion

            /// <summary>
            /// Keeps the blinking clocks consistent when the acting time jumps. The arrays must
            /// already exist through
            /// InitializeExplosionBlinkingDataAndCheckIfFlameStepsStartEndUnited whenever
            /// hasBlinkingSetting is true.
            /// </summary>
            public override void SettingsWhenActionActingTimeChanged(float oldActingTime, float newActingTime)
            {

                if (steps.Count > 0)
                {
                    // An acting time of 0 switches blinking off at the action level;
                    // ProcessBlinking also never starts a cycle at time 0.
                    if (newActingTime == 0)
                        boneAction.blinkingEnabled = false;
                    else if (!boneAction.blinkingEnabled)
                    {
                        // The first non-zero time after blinking was off turns it on and restarts
                        // every entry's clock at that time.
                        boneAction.blinkingEnabled = true;
                        if (hasBlinkingSetting)
                        {
                            if (isGroupLevelBlinking)
                            {
                                // Loop bounds come from the enabled array, which was allocated
                                // with the same size as the time array.
                                for (int i = 0; i < blinkingEnableds.Length; i++)
                                {
                                    blinkingEnableds[i] = false;
                                    blinkingEnableTimes[i] = newActingTime;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < blinkingEnableds2.GetLength(0); i++)
                                    for (int j = 0; j < blinkingEnableds2.GetLength(1); j++)
                                    {
                                        blinkingEnableds2[i, j] = false;
                                        blinkingEnableTimes2[i, j] = newActingTime;
                                    }
                            }
                        }
                    }
                    else
                    {
                        // Example: jumping from 9 back to 4 sets every enable time to 4, so
                        // ActingTime minus the enable time does not go negative.
                        if (newActingTime < oldActingTime)//如果动作的动画时间更前了，那么闪烁工作的激活时间也被摄到该时间
                        {
                            if (hasBlinkingSetting)
                            {
                                if (isGroupLevelBlinking)
                                {
                                    for (int i = 0; i < blinkingEnableds.Length; i++)
                                        blinkingEnableTimes[i] = newActingTime;
                                }
                                else
                                {
                                    for (int i = 0; i < blinkingEnableds2.GetLength(0); i++)
                                        for (int j = 0; j < blinkingEnableds2.GetLength(1); j++)
                                            blinkingEnableTimes2[i, j] = newActingTime;
                                }
                            }
                        }

                    }
                }
            }

            #region 渲染

            /// <summary>
            /// Draws nothing until a current step is set and its canRender is true.
            /// </summary>
            public override void Render()
            {
                if (currentStepSave!=null && ((FlameEffectStep)currentStepSave).canRender)
                {
                    ((ParticleEffectCharacter)boneAction.character).RenderParticleEffect(((FlameEffectStep)currentStepSave).NumOfParticles, texturePack, isFlameStyleParticle);
                }
            }
            #endregion

            #region IUseTexturePack 成员


            /// <summary>
            /// Called by whoever resolves the guids that SetSpecialAnimationData returned with this
            /// effect as the texture user.
            /// </summary>
            public void SetTexturePack(TextureContainerCharacter.TexturePack txPack)
            {
                texturePack = txPack;
            }

            #endregion

        }

        /// <summary>
        /// One keyframe of a flame animation. It holds the flame parameters plus random
        /// per-particle geometry, built in its constructor and again by initializeData.
        /// </summary>
        public class FlameEffectStep : EffectStep
        {
            /// <summary>
            /// Render draws nothing for a step while this is false.
            /// </summary>
            public bool canRender = false;
            /// <summary>
            /// A dependent step (false) takes its counts and particle positions from the step
            /// before it; see initializeData.
            /// </summary>
            public bool independent = true;
            /// <summary>
            /// Total particles drawn for this step. The constructor caps it near 1000.
            /// </summary>
            public int NumOfParticles
            {
                get
                {
                    return numGroups * numParticlesPerGroup;
                }
            }
            /// <summary>
            /// The defaults give 17 × 50 = 850 particles, below the cap.
            /// </summary>
            public int numGroups = 17;
            public int numParticlesPerGroup = 50;
            public float particleRadiusStart = 1;//step的初始值，后面粒子的size会随着变化

            //基本的几何形状有如下两种：Cone和Plane（每种含有两个参数）
            //Cone形状的参数：锥角（锥角越大开口越大）和截面是否为圆形（否的话为椭圆）
            //Plane形状的参数：位于锥底部是否为平面（否的话为球）和截面是否为方形（否的话为椭圆或圆）
            public float coneAngle = Geometry.DegreeToRadian(10f);
            /// <summary>
            /// Curvature target used in the spinAnglesStatic formula, together with coneAngle.
            /// </summary>
            public float curveAngle = Geometry.DegreeToRadian(-30f);
            public float curveRate = 0.25f;
            public int numCurves = 3;
            /// <summary>
            /// Passed through to serialisation and cloning; nothing else in this class reads it.
            /// </summary>
            public float trnasparencyModifier = 0.5f;

            public Color startColor = Color.White;
            public Color endColor = Color.DarkOrange;

            /// <summary>
            /// Total length shared among the groups. With 3 groups and gainIncreaseRate 1.1, the
            /// first group's length is 200 / 3.31 ≈ 60.42.
            /// </summary>
            public float flameLength = 200.0f;
            public float moveSpeed = 1.0f;
            public float lastingTime = 0;
            public float softStartTime = 5;
            public float softEndTime = 3;

            public float bendAngle = Geometry.DegreeToRadian(50.5f);
            public float bendRate = 0.5f;
            public int numBends = 3;

            public float swingAngle = Geometry.DegreeToRadian(150.0f);
            public float swingRate = 0.7f;
            public int numSwings = 3;

            /// <summary>
            /// Scales the Z extent of the source shape relative to Y; 1 keeps it symmetric.
            /// </summary>
            public float sourceSqareRatio = 1.0f;
            /// <summary>
            /// Width of the random offsets: at 1.25, each offset lies in [−0.625, 0.625).
            /// </summary>
            public float groupMingleRate = 1.25f;
            /// <summary>
            /// Ratio between consecutive groups' lengths in the geometric split of flameLength.
            /// </summary>
            public float gainIncreaseRate = 1.1f;
            public bool isPlaneSource = true;
            public bool isFlatSqare = true;
            /// <summary>
            /// Fraction of sourceSize that forms the band where plane-source particles are placed;
            /// 1 fills the whole square.
            /// </summary>
            public float wallWidth = 0.5f;
            /// <summary>
            /// Length of the first group, worked out by the InitializeData methods from flameLength
            /// and gainIncreaseRate.
            /// </summary>
            private float groupIncreamentStart = 0;
            /// <summary>
            /// Half-extent of the source shape; the constructor sets it to 50 again.
            /// </summary>
            private float sourceSize = 50.0f;

            public float blinkingStartTime = 1.0f;
            public float blinkingLastingTime = 1.0f;
            public float blinkingEndTime = 1.0f;
            public float blinkingStrength = 1;
            public float blinkRestStride = 10.0f;

            /// <summary>
            /// Each step has its own generator, used for its geometry.
            /// </summary>
            public Random random;


            /// <summary>
            /// X的平面
            /// </summary>
            public Vector3[] particlePositionsStatic = null;
            /// <summary>
            /// All these arrays have numParticlesPerGroup entries, one per particle position in a
            /// group, so every group uses the same layout.
            /// </summary>
            public Vector3[] particleDirs = null;

            public float[] positionOffSets = null;

            public Vector3[] vPosOffSets = null;

            public Vector3[] spinDirs = null;
            public float[] spinAnglesStatic = null;

            /// <summary>
            /// Axis the step's bend turns about; Update gives the next step a new random value.
            /// </summary>
            public Vector3 bendSpinDir;
            /// <summary>
            /// Set to true only for the duration of an Update call.
            /// </summary>
            public bool settingOffSetPos = false;

            /// <summary>
            /// Builds a step and its geometry. The step is not added to parent.steps, and parent
            /// must already be the FlameEffect that was passed in, because it is read below.
            /// </summary>
            public FlameEffectStep(EffectObject effectObject, int timeScaleReading, bool independent, int numGroups,
                int numParticlesPerGroup, float particleRadiusStart, float coneAngle, float curveAngle, float curveRate, int numCurves, float trnasparencyModifier, Color startColor, Color endColor,
                float flameLength, float moveSpeed, float lastingTime, float softingStartTime, float softingEndTime,
                float bendAngle, float bendRate, int numBends, float swingAngle, float swingRate, int numSwings,
                float sourceSqareRatio, float groupMingleRate, float gainIncreaseRate, bool isPlaneSource, bool isFlatSqare, float wallWidth,
                float blinkingStartTime, float blinkingLastingTime, float blinkingEndTime, float blinkingStrength, float blinkRestStride
                )
                : base(effectObject, timeScaleReading)
            {
                this.independent = independent;
                this.numGroups = numGroups;
                this.numParticlesPerGroup = numParticlesPerGroup;
                // Integer division caps the total near 1000. Example: 17 groups × 100 = 1700, so
                // each group gets 1000 / 17 = 58, for 986 particles in all.
                if (NumOfParticles > 1000)
                    this.numParticlesPerGroup = 1000 / this.numGroups;
                this.particleRadiusStart = particleRadiusStart;
                this.coneAngle = coneAngle;
                this.curveAngle = curveAngle;
                this.curveRate = curveRate;
                this.numCurves = numCurves;
                this.startColor = startColor;
                this.trnasparencyModifier = trnasparencyModifier;//仅在开始和结尾状态为独立时才有性能，起中间粒子的透明度由火焰长度及单组粒子数决定
                this.endColor = endColor;
                this.flameLength = flameLength;
                this.moveSpeed = moveSpeed;
                this.lastingTime = lastingTime;
                this.softStartTime = softingStartTime;
                this.softEndTime = softingEndTime;
                this.bendAngle = bendAngle;
                this.bendRate = bendRate;
                this.numBends = numBends;
                this.swingAngle = swingAngle;
                this.swingRate = swingRate;
                this.numSwings = numSwings;
                this.groupMingleRate = groupMingleRate;
                this.gainIncreaseRate = gainIncreaseRate;
                this.isPlaneSource = isPlaneSource;
                this.isFlatSqare = isFlatSqare;
                this.sourceSqareRatio = sourceSqareRatio;
                this.wallWidth = wallWidth;
                this.blinkingStartTime = blinkingStartTime;
                this.blinkingLastingTime = blinkingLastingTime;
                this.blinkingEndTime = blinkingEndTime;
                this.blinkingStrength = blinkingStrength;
                this.blinkRestStride = blinkRestStride;

                //为提升生成效率，将以下属性的随机生成放到这个构造函数中进行。
                //+ 初始化存放一个队列所有粒子的初始状态参数的数组
                //+ 初始化存放每个粒子（组）的初始相对位置偏移量的数组
                //+ 初始化存放每个粒子每时每刻都不会变化的弯曲方向的数组
                //当该属性为真的时候，核心参数改变之后，根据粒子个数初始化时重用已有的随机值
                //实现方式：找到一个相同核心属性的FireEffectStep，令这个object的相应属性值等于另一个对象的相应属性值

                //下面是生成随机数据后续用过程需要使用以及一直固定不变的数据；
                //以其他值为基准的状态参数属性
                //这些随机生成的数据包含以下有关火焰效果的参数：

                sourceSize = 50;

                // Seeded from the clock's millisecond field.
                System.DateTime dt = System.DateTime.Now;
                random = new Random(dt.Millisecond);

                // Builds this step's geometry before the copy below can overwrite it.
                initializeData();

                // Without random bending, every step already in the list is set back to the fixed
                // axis; this step got that axis from initializeData.
                if (!((FlameEffect)parent).isRandomBending)
                {
                    //当设置为不随机的bend，则所有step的bendSpinDir均为(0,0,1)
                    foreach (FlameEffectStep step in parent.steps)
                        step.bendSpinDir = new Vector3(0, 0, 1);
                }

                // Copies random geometry from the first existing step with the same shape, ratio,
                // wall width, cone angle and per-group count, so steps of the same shape share one
                // layout. bendSpinDir is not copied.
                foreach (FlameEffectStep step in parent.steps)
                    if (step.isPlaneSource == this.isPlaneSource && step.isFlatSqare == this.isFlatSqare &&
                        System.Math.Abs(step.sourceSqareRatio - this.sourceSqareRatio) < 0.0000001f &&
                        System.Math.Abs(step.wallWidth - this.wallWidth) < 0.0000001f &&
                        System.Math.Abs(step.coneAngle - this.coneAngle) < 0.0000001f &&
                        step.numParticlesPerGroup == this.numParticlesPerGroup)
                    {
                        // CopyTo copies the contents into this step's own arrays, which are the
                        // same length because numParticlesPerGroup matches.
                        step.particlePositionsStatic.CopyTo(particlePositionsStatic, 0);
                        step.particleDirs.CopyTo(particleDirs, 0);
                        step.positionOffSets.CopyTo(positionOffSets, 0);
                        step.vPosOffSets.CopyTo(vPosOffSets, 0);
                        step.spinDirs.CopyTo(spinDirs, 0);
                        step.spinAnglesStatic.CopyTo(spinAnglesStatic, 0);
                        break;
                    }
                ;
            }

            /// <summary>
            /// Rebuilds the per-particle arrays and groupIncreamentStart for this step's source
            /// type. A dependent step is rebuilt from a source step taken from the parent's list.
            /// </summary>
            public void initializeData()
            {
                FlameEffectStep dependOnStep = null;
                // If the step reported as current for this time sits at another time, it is the
                // source; if it sits exactly at this time, the previous step is used, so a step
                // never depends on one at its own time.
                if (!independent)
                {
                    EffectStep prevStep, currEffectStep, nextStep;
                    ((EffectObject)parent).GetPrevAndCurrentAndNextEffectStep(timeScaleReading, out prevStep, out currEffectStep, out nextStep);
                    if (currEffectStep != null)
                    {
                        if (currEffectStep.timeScaleReading != timeScaleReading)
                            dependOnStep = (FlameEffectStep)currEffectStep;
                        else if (prevStep != null)
                            dependOnStep = (FlameEffectStep)prevStep;
                        if (dependOnStep != null)
                        {
                            // The counts are inherited so that index i in this step's arrays
                            // matches index i in the source's arrays.
                            numGroups = dependOnStep.numGroups;
                            numParticlesPerGroup = dependOnStep.numParticlesPerGroup;
                            numBends = dependOnStep.numBends;
                            numSwings = dependOnStep.numSwings;
                            numCurves = dependOnStep.numCurves;
                        }
                    }
                }
                // A ball source places points on a spherical cap; a plane source places them in
                // the YZ plane.
                if (!isPlaneSource)
                    InitializeDataBallStyle(dependOnStep);
                else
                    InitializeDataPlaneStyle(dependOnStep);
            }

            /// <summary>
            /// Generates points on a sphere of radius sourceSize within coneAngle of +X, or
            /// rescales a source step's points to the new cone angle.
            /// </summary>
            private void InitializeDataBallStyle(FlameEffectStep dependOnStep)
            {

                float sqareSize = sourceSize;

                //球状火焰效果生成的数据：（粒子分群数量和每群的粒子数量是一定的）
                //1、球的任意位置的方向矢量
                //2、在cone状态下每个位置矢量的旋转轴向矢量。
                //3、每个群组的相对位置矢量

                double spinAngle = random.NextDouble() * System.Math.PI * 2;//每个粒子经自身bend变形后，再在X轴自传的角度
                double tempAngle = random.NextDouble() * System.Math.PI * 2;//产生随机的旋转轴，即齐步平面上的位置，然后增加一个x方向的随机值

                // A random bend axis lies in the YZ plane, at right angles to the X axis.
                if (((FlameEffect)parent).isRandomBending)
                    bendSpinDir = new Vector3(0, (float)System.Math.Cos(tempAngle), (float)System.Math.Sin(tempAngle));//每个组定义一个弯曲范围是在某个平顶上的值，浮动通过改变降低该火焰被看穿的可能性
                else
                    bendSpinDir = new Vector3(0, 0, 1);
                //为每个粒子设置不会变形的方向信息
                particlePositionsStatic = new Vector3[numParticlesPerGroup];
                // New arrays are allocated on every call, so arrays shared by reference with
                // another step are not written into.
                particleDirs = new Vector3[numParticlesPerGroup];
                positionOffSets = new float[numParticlesPerGroup];
                vPosOffSets = new Vector3[numParticlesPerGroup];
                spinDirs = new Vector3[numParticlesPerGroup];
                spinAnglesStatic = new float[numParticlesPerGroup];
                for (int i = 0; i < numParticlesPerGroup; i++)
                {
                    // The polar angle from +X is uniform in [0, coneAngle), for example under 10°
                    // with the default cone.
                    spinAngle = random.NextDouble() * coneAngle; //定义1，coneAngle代表的范围为-PI到PI,现在代表是0到PI
                    tempAngle = random.NextDouble() * System.Math.PI * 2;//定义2：产生随机粒子方向，先在锥面上产生随机向量

                    // A point on the sphere of radius sourceSize, with Z scaled by
                    // sourceSqareRatio.
                    float x = sqareSize * (float)System.Math.Cos(spinAngle);
                    float y = sqareSize * (float)System.Math.Sin(spinAngle) * (float)System.Math.Cos(tempAngle);
                    float z = sqareSize * sourceSqareRatio * (float)System.Math.Sin(spinAngle) * (float)System.Math.Sin(tempAngle);

                    if (dependOnStep == null)
                    {
                        InitializeSinglePointBallStyle(i, x, y, z);
                    }
                    else
                    {
                        //对坐标位置进行倾斜角度变换
                        Vector3 dirAxisZ_Default = new Vector3(1, 0, 0);
                        // Rescaling divides by the source's cone angle, so it needs both cone
                        // angles to be non-zero.
                        if (coneAngle != 0 && dependOnStep.coneAngle != 0)
                        {
                            spinDirs[i] = dependOnStep.spinDirs[i];
                            positionOffSets[i] = dependOnStep.positionOffSets[i];
                            vPosOffSets[i] = dependOnStep.vPosOffSets[i];
                            float dependOnPointAngle = My3DUtil.GetAngleBetweenTwoVectors(dependOnStep.particlePositionsStatic[i], dirAxisZ_Default);
                            // Example: a point 6° from +X under a 12° source cone has a scaled
                            // angle of 20 × 6 / 12 = 10° under a 20° cone, so a 4° difference is
                            // the rotation applied about the copied spin axis.
                            float spinAngleOfEffectStateAngle = coneAngle * dependOnPointAngle / dependOnStep.coneAngle - dependOnPointAngle;
                            Matrix matChangingTest = Matrix.RotationAxis(dependOnStep.spinDirs[i], -spinAngleOfEffectStateAngle);

                            //在点的起始位置添加一个轴角度旋转，根据这个轴旋转出动画中期各个点的变化，这个初始旋转即实现了动画起始产生时有一个连续的过程。
                            //原因：若不这样，在火焰起始发射的位置，火焰将会被卷曲成内弯曲形状
                            particlePositionsStatic[i] = Vector3.TransformCoordinate(dependOnStep.particlePositionsStatic[i], matChangingTest);
                            // Normalised to give the direction, then scaled back to sourceSize for
                            // the position.
                            particlePositionsStatic[i].Normalize();
                            particleDirs[i] = particlePositionsStatic[i];
                            particlePositionsStatic[i] = particlePositionsStatic[i] * sourceSize;

                            float testSpinAngle = My3DUtil.GetAngleBetweenTwoVectors(particleDirs[i], dirAxisZ_Default);
                            float defultSpinAngle;
                            //依照第2步的计算虽然 某点的位置出现改变，但不应该每个点都会改变自身化弯曲的正负方向，只有部分点会改变。
                            if (coneAngle != 0)
                                defultSpinAngle = curveAngle * (float)testSpinAngle / coneAngle;
                            else
                                defultSpinAngle = curveAngle;
                            // Example: curveAngle −30°, coneAngle 10° and a point at 5° give a
                            // default of −15°, so the stored angle is 20°.
                            spinAnglesStatic[i] = testSpinAngle - defultSpinAngle;
                        }
                        else
                        {
                            // With a zero cone angle, the point is generated again but keeps the
                            // source's offsets.
                            InitializeSinglePointBallStyle(i, x, y, z);
                            positionOffSets[i] = dependOnStep.positionOffSets[i];
                            vPosOffSets[i] = dependOnStep.vPosOffSets[i];
                        }

                    }
                }

                //初始化 groupIncreamentStart 属性
                float totalIncreasement = 0;
                // Sums the geometric series 1 + r + … + r^(n−1). For 3 groups at 1.1 that is 3.31,
                // so with length 200 the groups get about 60.42, 66.47 and 73.11.
                for (int i = 0; i < numGroups; i++)
                {
                    float tempIn = 1;
                    for (int j = 0; j < i; j++)
                        tempIn *= gainIncreaseRate; //定义了火焰长度递增的方式: gainIncreaseRate是倍率
                    totalIncreasement += tempIn;
                }
                // With numGroups at 0 the sum is 0 and the division gives a non-finite value.
                groupIncreamentStart = flameLength / totalIncreasement;
            }

            /// <summary>
            /// Sets one ball-style particle from a sampled point: its direction, its random
            /// offsets, its spin axis and its stored spin angle.
            /// </summary>
            void InitializeSinglePointBallStyle(int i, float randx, float randy, float randz)
            {
                particlePositionsStatic[i] = new Vector3(randx, randy, randz);
                particleDirs[i] = particlePositionsStatic[i];
                particleDirs[i].Normalize();

                // Scalar and vector offsets are drawn independently in ±groupMingleRate/2 on each
                // axis.
                positionOffSets[i] = groupMingleRate * ((float)random.NextDouble() - 0.5f);
                vPosOffSets[i] = groupMingleRate * new Vector3((float)(random.NextDouble() - 0.5f),
                    (float)(random.NextDouble() - 0.5f), (float)(random.NextDouble() - 0.5f));

                // The spin axis is the cross product of the position and +X; (0,1,0) is used when
                // the dot test fails.
                Vector3 defaultVector = new Vector3(1, 0, 0);
                float dotValue = Vector3.Dot(defaultVector, particlePositionsStatic[i]);
                if (System.Math.Abs((1f - System.Math.Abs(dotValue))) > 0.00001f)
                {
                    //当弯曲角度为0时，下面spinDirs实际上为不准确的值，但由于弯曲角度为0时，实际用到这个值的时候并不多，
                    //并且可以避免另外分支代码转折的编码，实际只在当火焰大小发生变化时会用到该值，后面其值得大小将会被另外计算
                    spinDirs[i] = Vector3.Cross(particlePositionsStatic[i], defaultVector);
                    spinDirs[i].Normalize();
                }
                else
                {
                    spinDirs[i] = new Vector3(0, 1, 0);
                }
                //再次根据每个几何点绕x轴的弯曲角度变化计算定义3中相对于左边原点的spinAngleStatic；

                float testSpinAngle = My3DUtil.GetAngleBetweenTwoVectors(particlePositionsStatic[i], defaultVector);

                float defultSpinAngle;
                //依照第2步的计算虽然 某点的位置出现改变，但不应该每个点都会改变自身化弯曲的正负方向，只有部分点会改变。
                if (coneAngle != 0)
                    defultSpinAngle = curveAngle * (float)testSpinAngle / coneAngle;
                else
                    defultSpinAngle = curveAngle;
                // Same formula as the rescaled path. With a zero cone, the default is curveAngle
                // itself, so the stored angle is the point's angle minus curveAngle.
                spinAnglesStatic[i] = testSpinAngle - defultSpinAngle;
            }

            /// <summary>
            /// Generates the plane-source points in the YZ plane, or maps them over from a source
            /// step, then splits flameLength among the groups as the ball path does.
            /// </summary>
            private void InitializeDataPlaneStyle(FlameEffectStep dependOnStep)
            {
                double tempAngle = random.NextDouble() * System.Math.PI * 2;//产生随机的旋转轴，即齐步平面上的位置，然后增加一个x方向的随机值

                if (((FlameEffect)parent).isRandomBending)
                    bendSpinDir = new Vector3(0, (float)System.Math.Cos(tempAngle), (float)System.Math.Sin(tempAngle));//每个组定义一个弯曲范围是在某个平顶上的值，浮动通过改变降低该火焰被看穿的可能性
                else
                    bendSpinDir = new Vector3(0, 0, 1);
                particlePositionsStatic = new Vector3[numParticlesPerGroup];
                particleDirs = new Vector3[numParticlesPerGroup];
                positionOffSets = new float[numParticlesPerGroup];
                vPosOffSets = new Vector3[numParticlesPerGroup];
                spinDirs = new Vector3[numParticlesPerGroup];
                spinAnglesStatic = new float[numParticlesPerGroup];
                // Each index is filled by one of two overloads: fresh sampling, or mapping from
                // the source step.
                for (int i = 0; i < numParticlesPerGroup; i++)
                {
                    //PlaneStyle生成的几何数据为
                    //1、平面任意位置的方向矢量
                    //2、每个位置矢量的旋转轴向矢量。
                    //3、每个群组的相对位置矢量
                    if (dependOnStep == null)
                        InitializeSinglePointPlaneStyle(i);
                    else
                        InitializeSinglePointPlaneStyle(i, dependOnStep);
                }
                float totalIncreasement = 0;
                for (int i = 0; i < numGroups; i++)
                {
                    float tempIn = 1;
                    for (int j = 0; j < i; j++)
                        tempIn *= gainIncreaseRate; //定义了火焰长度递增的方式: gainIncreaseRate是倍率
                    totalIncreasement += tempIn;
                }
                groupIncreamentStart = flameLength / totalIncreasement;
            }

            /// <summary>
            /// Samples one point on a plane source: a square frame or an elliptical ring whose
            /// thickness is set by wallWidth. It then aims the point away from a virtual apex on
            /// the −X axis.
            /// </summary>
            void InitializeSinglePointPlaneStyle(int i)
            {
                float sourceX, sourceY;
                if (isFlatSqare)
                {
                    // A wall width of exactly 1 samples uniformly over the whole rectangle,
                    // ±sourceSize in Y and ±sourceSize·ratio in Z.
                    if (wallWidth == 1)
                    {
                        //生成平面方格内任意位置的坐标
                        sourceX = sourceSize * 2.0f * ((float)random.NextDouble() - 0.5f);
                        sourceY = sourceSqareRatio * sourceSize * 2.0f * ((float)random.NextDouble() - 0.5f);
                    }
                    else
                    {
                        //生成平面方格内任意位置的坐标
                        if (((float)random.NextDouble() - 0.5f) > 0)
                        {
                            // Re-draws until the value is non-zero, so Math.Sign always gives ±1.
                            float tempF = (float)random.NextDouble() - 0.5f;
                            while (tempF == 0)
                                tempF = (float)random.NextDouble() - 0.5f;
                            // Band sampling: with size 50 and wall 0.5, |X| falls in [25, 50), so
                            // points sit in the outer frame. A coin flip decides which axis the
                            // band applies to.
                            sourceX = System.Math.Sign(tempF) * (sourceSize - sourceSize * wallWidth + 2.0f * System.Math.Abs(tempF) * sourceSize * wallWidth);
                            sourceY = sourceSqareRatio * sourceSize * 2.0f * ((float)random.NextDouble() - 0.5f);
                        }
                        else
                        {
                            sourceX = sourceSize * 2.0f * ((float)random.NextDouble() - 0.5f);
                            float tempF = (float)random.NextDouble() - 0.5f;
                            while (tempF == 0)
                                tempF = (float)random.NextDouble() - 0.5f;
                            sourceY = System.Math.Sign(tempF) * sourceSqareRatio * (sourceSize - sourceSize * wallWidth + 2.0f * System.Math.Abs(tempF) * sourceSize * wallWidth);
                        }
                    }
                }
                else
                {
                    // The ring runs from the inner radius sourceSize·(1 − wallWidth) to
                    // sourceSize.
                    float longSideLength = sourceSize;
                    float shortSideLegnth = sourceSize - wallWidth * sourceSize;
                    // Example: with wall 0.5, the ring is 25 to 50, so a is 37.5 ± 12.5, and Z is
                    // then scaled by the ratio.
                    float a = shortSideLegnth + (longSideLength - shortSideLegnth) / 2 + ((float)random.NextDouble() - 0.5f) * wallWidth * sourceSize;
                    double theta = random.NextDouble() * System.Math.PI * 2;
                    sourceX = a * (float)System.Math.Cos(theta);
                    sourceY = sourceSqareRatio * a * (float)System.Math.Sin(theta);
                }
                // The sampled pair is written to Y and Z, with X at 0.
                particlePositionsStatic[i] = new Vector3(0, sourceX, sourceY);
                positionOffSets[i] = groupMingleRate * ((float)random.NextDouble() - 0.5f);
                vPosOffSets[i] = groupMingleRate * new Vector3((float)(random.NextDouble() - 0.5f),
                    (float)(random.NextDouble() - 0.5f), (float)(random.NextDouble() - 0.5f));

                //实现以同一个规则使同一个平面上的每个点产生变化
                //设置虚拟光源中心点
                Vector3 pointOrginal = Vector3.Zero;
                // The apex sits at X = −sourceSize / tan(coneAngle); a 10° cone puts it at about
                // −283.6. A negative cone puts it on +X, and the direction is negated at the end.
                pointOrginal.X = -sourceSize / (float)System.Math.Tan(coneAngle);
                // A zero cone angle gives an infinite apex, so the direction falls back to +X and
                // the stored spin angle to −curveAngle.
                if (!float.IsInfinity(pointOrginal.X))
                {
                    particleDirs[i] = particlePositionsStatic[i] - pointOrginal;
                    particleDirs[i].Normalize();
                    float tempAngleCenter = My3DUtil.GetAngleBetweenTwoVectors(particlePositionsStatic[i] - pointOrginal, new Vector3(1, 0, 0));
                    float defultSpinAngle;
                    //依照第2步的计算虽然 某点的位置出现改变，但不应该每个点都会改变自身化弯曲的正负方向，只有部分点会改变。
                    if (coneAngle != 0)
                        defultSpinAngle = curveAngle * (float)tempAngleCenter / coneAngle;
                    else
                        defultSpinAngle = curveAngle;
                    spinAnglesStatic[i] = tempAngleCenter - defultSpinAngle;

                }
                else
                {
                    particleDirs[i] = new Vector3(1, 0, 0);
                    spinAnglesStatic[i] = -curveAngle;
                }
                //设置每个点的自转轴（与平面的法线共轭的方向）
                float testValue = Vector3.Dot(new Vector3(1, 0, 0), particlePositionsStatic[i]);
                if (System.Math.Abs(1f - System.Math.Abs(testValue)) > 0.00001f)
                {
                    spinDirs[i] = Vector3.Cross(particlePositionsStatic[i], new Vector3(1, 0, 0));
                    spinDirs[i].Normalize();
                }
                else
                {
                    spinDirs[i] = new Vector3(0, 1, 0);
                }
                //将火焰效果的小于0（方向为反）的情况考虑；
                if (0 > coneAngle) particleDirs[i] = -particleDirs[i];
            }

            /// <summary>
            /// Builds particle i from the source step's particle i, keeping its spin axis and
            /// offsets and remapping its position into this step's band. If one step is square and
            /// the other elliptical, the position is copied unchanged.
            /// </summary>
            void InitializeSinglePointPlaneStyle(int i, FlameEffectStep dependOnStep)
            {
                Vector3 firstParticleInDepedentStep = new Vector3(1, 0, 0);

                spinDirs[i] = dependOnStep.spinDirs[i];
                positionOffSets[i] = dependOnStep.positionOffSets[i];
                vPosOffSets[i] = dependOnStep.vPosOffSets[i];
                particlePositionsStatic[i] = dependOnStep.particlePositionsStatic[i];
                // The square-to-square mapping works on each axis separately.
                if (dependOnStep.isFlatSqare && isFlatSqare)
                {
                    float tempY = dependOnStep.particlePositionsStatic[i].Y;
                    float tempYNew;
                    // Positions in the band are mapped linearly from band to band. Example: old
                    // wall 0.5 (inner edge 25) and y = 40 become 40 + 15 × 0.2 / 0.5 = 46 for a
                    // new wall of 0.2 (inner edge 40). Inner points scale by the size ratio.
                    if (System.Math.Abs(tempY) > dependOnStep.sourceSize - dependOnStep.wallWidth * dependOnStep.sourceSize)
                    {
                        tempYNew = sourceSize - wallWidth * sourceSize + ((float)System.Math.Abs(tempY) - (dependOnStep.sourceSize - dependOnStep.wallWidth * dependOnStep.sourceSize)) * wallWidth / dependOnStep.wallWidth;
                        tempYNew = tempYNew * System.Math.Sign(tempY);
                    }
                    else
                    {
                        tempYNew = tempY * sourceSize / dependOnStep.sourceSize;
                    }
                    float tempZ = dependOnStep.particlePositionsStatic[i].Z;
                    float tempZNew;
                    // A source ratio near 0 holds no Z information, so Z is sampled again.
                    if (dependOnStep.sourceSqareRatio > 0.001f)
                    {
                        if (System.Math.Abs(tempZ) > dependOnStep.sourceSqareRatio * (dependOnStep.sourceSize - dependOnStep.wallWidth * dependOnStep.sourceSize))
                        {
                            tempZNew = sourceSqareRatio * (sourceSize - wallWidth * sourceSize) + ((float)System.Math.Abs(tempZ) - dependOnStep.sourceSqareRatio * (dependOnStep.sourceSize - dependOnStep.wallWidth * dependOnStep.sourceSize)) * wallWidth * sourceSqareRatio / (dependOnStep.wallWidth * dependOnStep.sourceSqareRatio);
                            tempZNew = tempZNew * System.Math.Sign(tempZ);
                        }
                        else
                        {
                            tempZNew = tempZ * sourceSize * sourceSqareRatio / (dependOnStep.sourceSize * dependOnStep.sourceSqareRatio);
                        }
                    }
                    else
                    {
                        // If Y landed in the band, Z may be anywhere; otherwise Z is placed in the
                        // band, so the point stays on the frame.
                        if (System.Math.Abs(tempYNew) > sourceSize - wallWidth * sourceSize)
                        {
                            tempZNew = sourceSqareRatio * sourceSize * 2.0f * ((float)random.NextDouble() - 0.5f);
                        }
                        else
                        {
                            float tempF = (float)random.NextDouble() - 0.5f;
                            while (tempF == 0)
                                tempF = (float)random.NextDouble() - 0.5f;
                            tempZNew = System.Math.Sign(tempF) * sourceSqareRatio * (sourceSize - sourceSize * wallWidth + 2.0f * System.Math.Abs(tempF) * sourceSize * wallWidth);
                        }
                    }
                    particlePositionsStatic[i] = new Vector3(0, tempYNew, tempZNew);
                }
                else if (!dependOnStep.isFlatSqare && !isFlatSqare)
                {
                    // The ellipse-to-ellipse mapping works in polar form.
                    if (dependOnStep.sourceSqareRatio > 0.001f)
                    {
                        // Z is divided by the source ratio to undo the squash, giving the point's
                        // angle and its distance from the centre.
                        float subAngle = My3DUtil.GetPositionAngleByTwoAxisValues(dependOnStep.particlePositionsStatic[i].Y,
                                                                             dependOnStep.particlePositionsStatic[i].Z / dependOnStep.sourceSqareRatio);
                        float preD = (float)System.Math.Sqrt(dependOnStep.particlePositionsStatic[i].Y * dependOnStep.particlePositionsStatic[i].Y
                                                            + dependOnStep.particlePositionsStatic[i].Z / dependOnStep.sourceSqareRatio * (dependOnStep.particlePositionsStatic[i].Z / dependOnStep.sourceSqareRatio));

                        float longSideLength = dependOnStep.sourceSize;
                        float shortSideLegnth = dependOnStep.sourceSize - dependOnStep.wallWidth * dependOnStep.sourceSize;

                        float longSideLengthNew = sourceSize;
                        float shortSideLegnthNew = sourceSize - wallWidth * sourceSize;


                        // The radius is mapped linearly between rings. Example: from 25–50 to
                        // 40–50, a distance of 30 becomes 40 + 5 × 10 / 25 = 42.
                        float d = shortSideLegnthNew + (preD - shortSideLegnth) * (longSideLengthNew - shortSideLegnthNew) / (longSideLength - shortSideLegnth);

                        particlePositionsStatic[i] = new Vector3(0,
                            d * (float)System.Math.Cos(subAngle), sourceSqareRatio * d * (float)System.Math.Sin(subAngle));
                    }
                    else
                    {
                        // A source ratio near 0 collapses the ring onto the Y axis, so a distance
                        // and an angle are chosen again in a way consistent with the old Y.
                        float longSideLength = dependOnStep.sourceSize;
                        float shortSideLegnth = dependOnStep.sourceSize - dependOnStep.wallWidth * dependOnStep.sourceSize;

                        // The new distance is drawn between |y| and the old outer radius.
                        float preD = (float)System.Math.Abs(dependOnStep.particlePositionsStatic[i].Y) + (float)random.NextDouble() * (longSideLength - (float)System.Math.Abs(dependOnStep.particlePositionsStatic[i].Y));

                        // The ratio is clamped to [−1, 1] before Geometry.DotToAngle turns it into
                        // an angle.
                        float tempF = dependOnStep.particlePositionsStatic[i].Y / preD;
                        if (tempF > 1) tempF = 1;
                        if (tempF < -1) tempF = -1;
                        int tempS = 0;
                        // Re-draws until the sign is non-zero, so the random side is ±1.
                        while (tempS == 0)
                            tempS = System.Math.Sign((float)random.NextDouble() - 0.5f);
                        float angle = tempS * (float)Geometry.DotToAngle(tempF);

                        float longSideLengthNew = sourceSize;
                        float shortSideLegnthNew = sourceSize - wallWidth * sourceSize;

                        float d = shortSideLegnthNew + (preD - shortSideLegnth) * (longSideLengthNew - shortSideLegnthNew) / (longSideLength - shortSideLegnth);

                        particlePositionsStatic[i] = new Vector3(0,
                            d * (float)System.Math.Cos(angle), sourceSqareRatio * d * (float)System.Math.Sin(angle));
                    }
                }

                //实现以同一个规则使同一个平面上的每个点产生变化
                //设置虚拟光源中心点
                Vector3 pointOrginal = Vector3.Zero;
                // The same apex rule as for fresh plane points, so rescaled and fresh points fan
                // out alike.
                pointOrginal.X = -sourceSize / (float)System.Math.Tan(coneAngle);
                if (!float.IsInfinity(pointOrginal.X))
                {
                    particleDirs[i] = particlePositionsStatic[i] - pointOrginal;
                    particleDirs[i].Normalize();
                    float tempAngleCenter = My3DUtil.GetAngleBetweenTwoVectors(particlePositionsStatic[i] - pointOrginal, firstParticleInDepedentStep);

                    float defultSpinAngle;
                    //依照第2步的计算虽然 某点的位置出现改变，但不应该每个点都会改变自身化弯曲的正负方向，只有部分点会改变。
                    if (coneAngle != 0)
                        defultSpinAngle = curveAngle * (float)tempAngleCenter / coneAngle;
                    else
                        defultSpinAngle = curveAngle;
                    spinAnglesStatic[i] = tempAngleCenter - defultSpinAngle;

                }
                else
                {
                    particleDirs[i] = new Vector3(1, 0, 0);
                    spinAnglesStatic[i] = -curveAngle;
                }
                //防止火焰效果的小于0（方向为反）的情况
                if (0 > coneAngle) particleDirs[i] = -particleDirs[i];

            }

            /// <summary>
            /// Every clone goes through the constructor, so geometry is regenerated and may then be
            /// copied from a matching step in the parent.
            /// </summary>
            public override BasicStep Clone()
            {
                return Clone(isPlaneSource, isFlatSqare);
            }

            /// <summary>
            /// The time is changed only after construction, so initializeData ran with the original
            /// time.
            /// </summary>
            public override BasicStep Clone(int timeScaleReading)
            {
                FlameEffectStep step = (FlameEffectStep)this.Clone();
                step.timeScaleReading = timeScaleReading;
                return step;
            }

            /// <summary>
            /// The parent is changed only after construction, so geometry was worked out against
            /// the original parent's steps.
            /// </summary>
            public override BasicStep Clone(BaseStepContainer parent)
            {
                FlameEffectStep step = (FlameEffectStep)this.Clone();
                step.parent = parent;
                return step;
            }

            //创造一个isPlaneSource和isFlatSqare为给定值、其余属性都相同的FlameEffectStep
            public FlameEffectStep Clone(bool isPlaneSource, bool isFlatSqare)
            {
                // The constructor covers every serialised parameter; the object initializer adds
                // the four softening flags and four softening times it does not take.
                return new FlameEffectStep((EffectObject)parent, timeScaleReading, independent, numGroups,
                 numParticlesPerGroup, particleRadiusStart, coneAngle, curveAngle, curveRate, numCurves, trnasparencyModifier, startColor, endColor,
                 flameLength, moveSpeed, lastingTime, softStartTime, softEndTime,
                 bendAngle, bendRate, numBends, swingAngle, swingRate, numSwings,
                 sourceSqareRatio, groupMingleRate, gainIncreaseRate, isPlaneSource, isFlatSqare, wallWidth,
                 blinkingStartTime, blinkingLastingTime, blinkingEndTime, blinkingStrength, blinkRestStride)
                {
                    softingStart = this.softingStart,
                    softingFinish = this.softingFinish,
                    smothStart = this.smothStart,
                    smothFinish = this.smothFinish,
                    softTf = this.softTf,
                    softTfm = this.softTfm,
                    softTr = this.softTr,
                    softTrm = this.softTrm
                };
            }

            /// <summary>
            /// Runs each frame for the active step. It tracks step changes and time reversals on
            /// the parent, then picks an update mode from this step's and the next step's
            /// independence.
            /// </summary>
            public override void Update(float timeScaleReading, EffectStep nextStep)
            {

                FlameEffectStep fnextStep = (FlameEffectStep)nextStep;

                // The current step has changed, so offsets are being set again and the parent
                // records this step.
                if (((FlameEffect)parent).currentFlameEffectStepSave != this)
                {
                    settingOffSetPos = true;

                    ((FlameEffect)parent).minMovDisSave2 = ((FlameEffect)parent).minMovDisSave;
                    ((FlameEffect)parent).currentFlameEffectStepSave = this;
                    // When the first and last steps match, the first step takes the last step's
                    // arrays by reference, so both steps use the same instances.
                    if (((FlameEffect)parent).isFlameStepsStartAndEndUnited && this == (FlameEffectStep)parent.steps[0])
                    {
                        FlameEffectStep lastStep = (FlameEffectStep)parent.steps[parent.steps.Count - 1];
                        this.bendSpinDir = lastStep.bendSpinDir;
                        this.particlePositionsStatic = lastStep.particlePositionsStatic;
                        this.positionOffSets = lastStep.positionOffSets;
                        this.vPosOffSets = lastStep.vPosOffSets;
                        this.spinDirs = lastStep.spinDirs;
                        this.spinAnglesStatic = lastStep.spinAnglesStatic;
                    }
                    // With random bending, the next step gets a new random axis in the YZ plane.
                    // When there is no next step and the flag above is set, the first step gets
                    // the new axis for the following loop.
                    if (((FlameEffect)parent).isRandomBending)
                    {
                        Random random = ((EffectObject)parent).boneAction.random;
                        if (fnextStep != null)
                        {
                            double tempAngle = random.NextDouble() * System.Math.PI * 2;
                            fnextStep.bendSpinDir = new Vector3(0, (float)System.Math.Cos(tempAngle), (float)System.Math.Sin(tempAngle));
                        }
                        else
                        {
                            if (((FlameEffect)parent).isFlameStepsStartAndEndUnited)
                            {
                                if (parent.steps.Count > 1)
                                {
                                    double tempAngle = random.NextDouble() * System.Math.PI * 2;
                                    ((FlameEffectStep)parent.steps[0]).bendSpinDir = new Vector3(0, (float)System.Math.Cos(tempAngle), (float)System.Math.Sin(tempAngle));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A saved time later than this call's time means playback jumped back within
                    // the same step, which is treated like entering the step again.
                    if (((FlameEffect)parent).currentFlameEffectStepSaveTime > timeScaleReading)
                    {
                        settingOffSetPos = true;
                        ((FlameEffect)parent).minMovDisSave2 = ((FlameEffect)parent).minMovDisSave;
                        ((FlameEffect)parent).currentFlameEffectStepSave = this;
                    }
                    else
                    {
                        // With exactly two steps, the second takes the first's bend axis while the
                        // same step continues.
                        if (parent.steps.Count == 2)
                        {
                            ((FlameEffectStep)parent.steps[1]).bendSpinDir = ((FlameEffectStep)parent.steps[0]).bendSpinDir;
                        }
                    }
                }


                ((FlameEffect)parent).currentFlameEffectStepSaveTime = timeScaleReading;


                // Independent followed by none or by an independent step is Independent;
                // independent followed by a dependent step is Starting; dependent followed by none
                // or by an independent step is Finishing; otherwise it is Dependent.
                if (independent)
                {
                    if (fnextStep == null || fnextStep.independent)  //起始的dependent都是true，而independent若不为true则保持false；
                    {
                        UpdateWithPurporse(UpdatePurporse.Independent, timeScaleReading, null);
                    }
                    else
                    {
                        UpdateWithPurporse(UpdatePurporse.Starting, timeScaleReading, (FlameEffectStep)nextStep);
                    }
                }
                else
                {
                    if (fnextStep == null || fnextStep.independent)
                    {
                        UpdateWithPurporse(UpdatePurporse.Finishing, timeScaleReading, null);
                    }
                    else
                    {
                        UpdateWithPurporse(UpdatePurporse.Dependent, timeScaleReading, fnextStep);
                    }
                }


                // The offset-setting flag holds only for this call.
                settingOffSetPos = false;
            }

            #region 新增的方法

            private void UpdateWithPurporse(UpdatePurporse purporse, float timeScaleReading, FlameEffectStep nextStep)
            {
            }

            private bool GetStage(UpdatePurporse purporse, float timeAdvanced, out float softingFactor, out short softingStage)
            {
                softingFactor = 0;
                softingStage = 0;

                return true;
            }

            /// <summary>
            /// 获取用于把局部坐标系中的3D图像映射到世界坐标系中的矩阵
            /// </summary>
            /// <returns></returns>
            private Matrix GetSpinToEyeMatrix()
            {
                return Matrix.Identity;
            }

            private float GetPositionOffSetFromOffSetArray(int originalOffSet, int arrayOffSet)
            {

                int offSet = originalOffSet;
                return positionOffSets[offSet];
            }

            private Vector3 GetVPositionOffSetFromOffSetArray(int originalOffSet, int arrayOffSet)
            {
                int offSet = originalOffSet;
                return vPosOffSets[offSet];
            }

            /// <summary>
            /// 计算光与焰相遇时，根据光的速度，根据用户设定好的火焰速度来决定和计算当前火焰的状态和应有的特效
            /// </summary>
            /// <param name="timeAdvanced">光所到达的世界长度</param>
            /// <param name="currentMoveSpeed">火焰的速度</param>
            /// <param name="groupIncreament">火焰设定的一个长度 他与火焰喷发设定的陈述有关，当单位有12个时，是设定的6倍，但实际火焰的速度没有6倍；</param>
            /// <param name="flameLengthInternal">火焰实际应喷发的长度</param>
            /// <param name="minPos">光本帧刚刚开始省去的数量（数量单位为粒子队数）</param>
            /// <param name="moveDises">火焰实际的路程</param>
            private void CalculatBasicAdvancePositions(float timeAdvanced, float currentMoveSpeed, float groupIncreament, out float flameLengthInternal, out int minPos, out float[] moveDises)
            {
                flameLengthInternal = 0;
                minPos = 0;
                moveDises = null;
            }

            /// <summary>
            /// 根据一个给定的世界空间矩阵和每个粒子的粒子矩阵，数值信息等填充一个分群粒子顶点数组；
            /// 这些信息包括粒子的位置信息、可指定的颜色信息、可指定的纹理坐标信息
            /// </summary>
            private void FillVertexArray(int diffuseInt, float particleRadius, Matrix matTemp, float disToEyePt,
                ArrayList particleUnits, int i, int j)
            {
            }

            #endregion

            #region public for clone and Set
            /// <summary>
            /// Pairs one particle's vertices with its distance to the eye so particles can be
            /// sorted.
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

            /// <summary>
            /// Sorts particle units in descending order of distance, so the farthest come first.
            /// </summary>
            private class ParticleUnitSortClass : IComparer
            {
                /// <summary>
                /// 升序排列的先累加数量小的，降序排列的先添加距离目标远的属性
                /// </summary>
                /// <param name="left"></param>
                /// <param name="right"></param>
                /// <returns></returns>
                public int Compare(object left, object right)
                {
                    // A null on either side compares as equal.
                    if (left == null || right == null)
                        return 0;
                    else
                    {
                        ParticleUnit leftParicleUnit = (ParticleUnit)left;
                        ParticleUnit rightParicleUnit = (ParticleUnit)right;
                        if (leftParicleUnit.disToEyePt == rightParicleUnit.disToEyePt)
                            return 0;
                        else
                        {
                            // A smaller distance on the left returns 1, which places closer units
                            // after farther ones.
                            if (leftParicleUnit.disToEyePt < rightParicleUnit.disToEyePt)
                                return 1;
                            else
                                return -1;
                        }
                    }
                }
            }
            #endregion


            /// <summary>
            /// The four update modes Update picks from the independence of this step and the next
            /// one.
            /// </summary>
            enum UpdatePurporse
            {
                Independent, Starting, Dependent, Finishing
            }
        }
    }
}
