/*
 * Stores one animation action of a character: a keyframe track per character frame in
 * frameActionsHashtable, a position track, optional effect and additional tracks, a pin track, and
 * sound, shadow and render settings. The static pin helpers first refresh constraint flags, then
 * scan every tick up to the cached maxBoneActionKeyTime, pose the character at pinned ticks and
 * restore the saved frame matrices afterwards. The attaching helpers compare the current and next
 * position steps to decide which curve frames a step binds to. Cloning and transplanting rebuild
 * the tracks against a target character by frame name, then copy shared settings and call
 * SortTime, which must run before the pin scan so its loops reach the last key.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml.Serialization;
using SlimDX;
using SlimDX.Direct3D9;
using SlimDX.DirectSound;

namespace LanlaNor
{
  // -----------------------------------------------------------------------
  // BoneAction
  // 存放动作的类
  // -----------------------------------------------------------------------
  public class BoneAction
  {
    #region static methods and fields
    #region 帧相关的动作约束

    /// <summary>
    /// 搜索BoneAction中所有帧动作的关键帧，设置hasFrameHavingConstraint和hasFrameHavingNailingConstraint标志
    /// </summary>
    /// <param name="boneAction"></param>
    private static void CheckFrameConstraintFlag(BoneAction boneAction)
    {
      // Set when any step has a focusing frame or an attaching target. The nailing flag is only
      // ever raised here, never lowered, so a true value from an earlier call stays true.
      bool foundConstraint = false;
      foreach (FrameAction frameAction in boneAction.frameActionsHashtable.Values)
      {
        // The scan stops once a step with a focusing or attaching constraint and a nailed step
        // have both been found.
        if (foundConstraint && boneAction.hasFrameHavingNailingConstraint)
        {
          break;
        }

        // Every step of the track is examined, because either kind of constraint can sit on any
        // key, not just the first.
        foreach (FrameActionStep frameActionStep in frameAction.steps)
        {
          if (frameActionStep.isNailed)
          {
            boneAction.hasFrameHavingNailingConstraint = true;
          }

          // Because && binds tighter than ||, this reads: focusingFrame is set, or attachingInfo
          // exists and names either an attaching frame or a curve character.
          if (frameActionStep.focusingFrame != null ||
              frameActionStep.attachingInfo != null && (frameActionStep.attachingInfo.attachingFrame != null || frameActionStep.attachingInfo.attachingCurveCharacter != null))
          {
            foundConstraint = true;
            // This break ends only the step loop of the current track; the check at the top of the
            // outer loop then ends the whole scan.
            if (boneAction.hasFrameHavingNailingConstraint)
            {
              break;
            }
          }
        }
      }

      // Assigned once after the scan, so a value left over from before is cleared when no step has
      // such a constraint any more.
      boneAction.hasFrameHavingConstraint = foundConstraint;
    }
    #endregion


    #region 相应于动作的钉子位置信息
    /// <summary>
    /// Refreshes the cached pin data for a single frame at one tick. pinFrame must be a key of
    /// frameActionsHashtable, and the character's tracks must already have been scanned once by
    /// GeneratePinFrameInfos.
    /// </summary>
    public static void GeneratePinFrameInfo(BoneAction boneAction, FrameDerived pinFrame, int timeScaleReading)
    {
      FrameActionStep prevFrameActionStep;
      int prevFrameActionStepIndex;
      FrameActionStep currentFrameActionStep;
      int currentFrameActionStepIndex;
      FrameActionStep nextFrameActionStep;
      int nextFrameActionStepIndex;
      FrameAction frameAction = (FrameAction)(boneAction.frameActionsHashtable[pinFrame]);
      frameAction.GetPrevAndCurrentAndNextSteps(timeScaleReading, out prevFrameActionStep, out prevFrameActionStepIndex, out currentFrameActionStep, out currentFrameActionStepIndex, out nextFrameActionStep, out nextFrameActionStepIndex);
      // The current step is used as returned, and its time is not compared with timeScaleReading.
      // Only pinned steps can have a cached PinFrameStep.
      if (currentFrameActionStep != null && currentFrameActionStep.isPinned)
      {
        bool founded = false;
        foreach (PinFrameStep cachedPinFrameStep in boneAction.pinFrameObject.steps)
        {
          if (cachedPinFrameStep.timeScaleReading == timeScaleReading)
          {
            cachedPinFrameStep.frameActionStep = currentFrameActionStep;
            // SlimDX Matrix is a struct, so this stores a copy of the step's matrix. The cache
            // stays fixed until this method or a full rebuild runs again.
            cachedPinFrameStep.currentPinFrameCombineToBaseMatrix = cachedPinFrameStep.frameActionStep.combinedToBaseMatrix.matrix;
            founded = true;
            break;
          }
        }

        // 如果数据已经出错，需要重新生成所有的钉子数据
        if (!founded)
        {
          // No cached step at this tick means the cache no longer matches the tracks, so every pin
          // step is rebuilt from scratch.
          GeneratePinFrameInfos(boneAction, timeScaleReading);
        }
      }
    }

    /// <summary>
    /// Rebuilds pinFrameObject from the tracks in four stages: it refreshes the flags, forces a
    /// root pin if needed, collects one pin per tick, and then computes each pin's link to the
    /// previous pin. Along the way it saves the character pose and puts it back. Nothing happens
    /// when character is null.
    /// </summary>
    public static void GeneratePinFrameInfos(BoneAction boneAction, int currentTimeScaleReading)
    {
      CheckFrameConstraintFlag(boneAction);
      if (boneAction.character != null)
      {
        // The pose is saved because character.UpdateFrames below overwrites these per-frame
        // values. All four arrays are indexed like allFrames.
        Matrix[] prevMatrixs = new Matrix[boneAction.character.allFrames.Length];
        Matrix[] combineMatrixs = new Matrix[boneAction.character.allFrames.Length];
        Matrix[] combineMatrixsToChildren = new Matrix[boneAction.character.allFrames.Length];
        Vector3[] vScales = new Vector3[boneAction.character.allFrames.Length];
        for (int i = 0; i < boneAction.character.allFrames.Length; i++)
        {
          prevMatrixs[i] = boneAction.character.allFrames[i].TransformMatrixPrev;
          combineMatrixs[i] = boneAction.character.allFrames[i].CombinedTransformationMatrix;
          combineMatrixsToChildren[i] = boneAction.character.allFrames[i].combinedMatToChildren;
          vScales[i] = boneAction.character.allFrames[i].vScale;
        }

        // This stays true only when no track has a pinned first step. For example, with three
        // tracks whose first keys are all unpinned, the root track's first key is forced to be
        // pinned below, so there is always a pin to start from.
        bool hasAnyPin = true;
        foreach (FrameAction frameAction in boneAction.frameActionsHashtable.Values)
        {
          if (frameAction.steps.Count > 0 && ((FrameActionStep)(frameAction.steps[0])).isPinned)
          {
            hasAnyPin = false;
            break;
          }
        }

        if (hasAnyPin)
        {
          // FrameRoot的第一帧是一定（强制）钉死的
          FrameActionStep frameRootFirstStep = (FrameActionStep)((FrameAction)(boneAction.frameActionsHashtable[boneAction.character.frameRoot])).steps[0];
          frameRootFirstStep.isPinned = true;
          // Under SlimDX's row-vector convention, the scaling by vScale is applied before the
          // settings matrix.
          frameRootFirstStep.combinedToBaseMatrix = new ReferenceMatrix(Matrix.Scaling(frameRootFirstStep.boneActionSettings.vScale) * frameRootFirstStep.boneActionSettings.matrix);
        }


        // The list is emptied and built again, so pin steps from earlier calls do not survive.
        boneAction.pinFrameObject.steps.Clear();
        // Each tick from 0 to maxBoneActionKeyTime inclusive adds at most one pin step. It comes
        // from the first track, in Hashtable enumeration order, that has a pinned key at exactly
        // that tick.
        for (int f = 0; f <= boneAction.maxBoneActionKeyTime; f++)
        {
          foreach (FrameAction frameAction in boneAction.frameActionsHashtable.Values)
          {
            FrameActionStep prevFrameActionStep;
            int prevFrameActionStepIndex;
            FrameActionStep currentFrameActionStep;
            int currentFrameActionStepIndex;
            FrameActionStep nextFrameActionStep;
            int nextFrameActionStepIndex;
            frameAction.GetPrevAndCurrentAndNextSteps(f, out prevFrameActionStep, out prevFrameActionStepIndex, out currentFrameActionStep, out currentFrameActionStepIndex, out nextFrameActionStep, out nextFrameActionStepIndex);
            // The equality test skips ticks where the current step is a key from an earlier time,
            // so each pinned key is added at its own tick only.
            if (currentFrameActionStep != null && currentFrameActionStep.timeScaleReading == f && currentFrameActionStep.isPinned)
            {
              PinFrameStep pinFrameStep = new PinFrameStep();
              pinFrameStep.parent = boneAction.pinFrameObject;
              pinFrameStep.frameActionStep = currentFrameActionStep;
              pinFrameStep.currentPinFrameCombineToBaseMatrix = pinFrameStep.frameActionStep.combinedToBaseMatrix.matrix;
              boneAction.pinFrameObject.steps.Add(pinFrameStep);
              break;
            }
          }
        }

        Character character = boneAction.character;
        if (boneAction.pinFrameObject.steps.Count > 0)
        {
          // 为每个PinStep计算每一帧的信息（不严格反映时间的关系） := 时间索引
          foreach (PinFrameStep pinFrameStep in boneAction.pinFrameObject.steps)
          {
            // The step's own key time is copied in so that SortStepsByTime and the tick lookups
            // below can work on the pin list.
            pinFrameStep.timeScaleReading = pinFrameStep.frameActionStep.timeScaleReading;
          }
          boneAction.pinFrameObject.SortStepsByTime();
          // This walks the same tick range again. It acts only where the current pin's key falls
          // exactly on the tick and an earlier pin exists.
          for (int timeScaleReading = 0; timeScaleReading <= character.boneAction.maxBoneActionKeyTime; timeScaleReading++)
          {
            PinFrameStep prevPinFrameStep;
            int prevPinFrameStepIndex;
            PinFrameStep currentPinFrameStep;
            int currentPinFrameStepIndex;
            PinFrameStep nextPinFrameStep;
            int nextPinFrameStepIndex;
            character.boneAction.pinFrameObject.GetPrevAndCurrentAndNextStep(timeScaleReading, out prevPinFrameStep, out prevPinFrameStepIndex, out currentPinFrameStep, out currentPinFrameStepIndex, out nextPinFrameStep, out nextPinFrameStepIndex);
            if (currentPinFrameStep.frameActionStep.timeScaleReading == timeScaleReading && prevPinFrameStep != null)
            {
              // This poses the whole character at this tick, so the combine-to-root matrices read
              // below reflect the pose at that moment.
              character.UpdateFrames(timeScaleReading, false);

              // Inverting the pinned frame's frame-to-root matrix and multiplying by its
              // frame-to-base matrix gives the root-to-base placement implied by the current pin.
              // The previous pin's frame-to-root matrix, taken at this tick's pose, is then
              // carried through that placement into base space.
              Matrix prevPinFrameCombineToWorldMatrix = Matrix.Invert(FrameDerived.GetFrameCombineToRootFrameMarix(((FrameAction)currentPinFrameStep.frameActionStep.parent).frame)) * currentPinFrameStep.frameActionStep.combinedToBaseMatrix.matrix;
              Matrix prevParentCombineToRoot = FrameDerived.GetFrameCombineToRootFrameMarix(((FrameAction)prevPinFrameStep.frameActionStep.parent).frame);
              currentPinFrameStep.prevPinFrameCombineToBaseMatrix = prevParentCombineToRoot * prevPinFrameCombineToWorldMatrix;
            }
          }

          // 重置整体姿态
          for (int i = 0; i < boneAction.character.allFrames.Length; i++)
          {
            // The restore runs only inside this branch, because only this branch calls
            // UpdateFrames and changes the pose.
            boneAction.character.allFrames[i].TransformMatrixPrev = prevMatrixs[i];
            boneAction.character.allFrames[i].CombinedTransformationMatrix = combineMatrixs[i];
            boneAction.character.allFrames[i].combinedMatToChildren = combineMatrixsToChildren[i];
            boneAction.character.allFrames[i].vScale = vScales[i];
          }
        }
      }
    }
    #endregion


    #region 动作中的绑定

    /// <summary>
    /// 对于自然移动来说，绑定的目标是目标关键帧区间之内的。
    /// 而对于某些关键帧不是由自然移动赋值的情况下，第一个关键帧会被关键帧准备记录接管，绑定的目标米有了，应该向后延续绑定目标
    /// 如果当前的关键帧和下一个关键帧都绑定的同一个角色，那么记录在当前关键帧上已知的绑定数组
    ///  </summary>
    ///  <param name="currentStep">当前关键帧，不能为null</param>
    ///  <param name="nextStep">下一个关键帧，可能为null</param>
    ///  <returns>根据当前关键帧和下一个关键帧的信息，得到的针对曲线绑定角色的绑定数组</returns>
    public static FrameDerived[] FindEffectiveAttachingToCurveFrames(Character character, BoneActionStep currentStep, BoneActionStep nextStep)
    {
      // Result stays null unless one of the two cases below fills it. Elements are shared
      // references; only the array is new.
      FrameDerived[] attachingToCurveFrames = null;
      // With no next step, the current step's whole array is used as is.
      if (nextStep == null && currentStep != null)
      {
        #region 如果下一个关键帧为null，那么只考虑当前关键帧的情况
        if (currentStep.attachingToCurveFrames != null && currentStep.attachingToCurveFrames.Length != 0)
        {
          attachingToCurveFrames = new FrameDerived[currentStep.attachingToCurveFrames.Length];
          for (int i = 0; i < currentStep.attachingToCurveFrames.Length; i++)
          {
            attachingToCurveFrames[i] = currentStep.attachingToCurveFrames[i];
          }
        }
        #endregion
      }
      else if (currentStep != null && nextStep != null &&
        currentStep.frameAttachTo != null && nextStep.frameAttachTo != null &&
        currentStep.frameAttachTo.character == nextStep.frameAttachTo.character &&
        currentStep.attachingToCurveFrames != null && currentStep.attachingToCurveFrames.Length != 0 &&
        nextStep.attachingToCurveFrames != null && nextStep.attachingToCurveFrames.Length != 0)
      {
        #region 否则检验当前的关键帧和下一个帧绑定角色的绑定次序
        // 如果当前的关键帧和下一个关键帧都绑定同一个角色，那么用当前的关键帧中的绑定数组作为相关的曲线绑定角色的绑定结果
        if (currentStep.attachingToCurveFrames[0] == nextStep.attachingToCurveFrames[0] &&
          currentStep.attachingToCurveFrames[currentStep.attachingToCurveFrames.Length - 1] == nextStep.attachingToCurveFrames[nextStep.attachingToCurveFrames.Length - 1])
        {
          // Both arrays start and end on the same frames, so the current array is taken whole.
          // Elements in between are not compared.
          attachingToCurveFrames = new FrameDerived[currentStep.attachingToCurveFrames.Length];
          for (int i = 0; i < currentStep.attachingToCurveFrames.Length; i++)
          {
            attachingToCurveFrames[i] = currentStep.attachingToCurveFrames[i];
          }
        }
        else
        {
          #region 否则找到当前关键帧的绑定数组和下一个关键帧的绑定数组之间的关系
          // Looks for current[0] inside next and extends the match while both arrays agree. For
          // example, current [A,B,C] and next [X,A,B,D] yield [A,B]. The outer loop keeps going,
          // so every run that starts at a later match of current[0] is appended too.
          ArrayList attachingSequence = new ArrayList();
          for (int i = 0; i < nextStep.attachingToCurveFrames.Length; i++)
          {
            if (nextStep.attachingToCurveFrames[i] == currentStep.attachingToCurveFrames[0])
            {
              int ni = i;
              int ci = 0;
              attachingSequence.Add(nextStep.attachingToCurveFrames[i]);
              while (++ni < nextStep.attachingToCurveFrames.Length &&
                ++ci < currentStep.attachingToCurveFrames.Length &&
                nextStep.attachingToCurveFrames[ni] == currentStep.attachingToCurveFrames[ci])
              {
                attachingSequence.Add(nextStep.attachingToCurveFrames[ni]);
              }
            }
          }

          // This is the reverse search: it finds next[0] inside current. For example, current
          // [X,A,B] and next [A,B,C] yield [A,B].
          if (attachingSequence.Count == 0)
          {
            for (int i = 0; i < currentStep.attachingToCurveFrames.Length; i++)
            {
              if (currentStep.attachingToCurveFrames[i] == nextStep.attachingToCurveFrames[0])
              {
                int ci = i;
                int ni = 0;
                attachingSequence.Add(currentStep.attachingToCurveFrames[i]);
                while (++ci < currentStep.attachingToCurveFrames.Length &&
                  ++ni < nextStep.attachingToCurveFrames.Length &&
                  currentStep.attachingToCurveFrames[ci] == nextStep.attachingToCurveFrames[ni])
                {
                  attachingSequence.Add(currentStep.attachingToCurveFrames[ci]);
                }
              }
            }
          }

          // If neither direction finds an overlap, the result stays null and the method returns
          // null.
          if (attachingSequence.Count > 0)
          {
            attachingToCurveFrames = new FrameDerived[attachingSequence.Count];
            for (int i = 0; i < attachingToCurveFrames.Length; i++)
            {
              attachingToCurveFrames[i] = (FrameDerived)attachingSequence[i];
            }
          }
          #endregion
        }
        #endregion
      }

      if (attachingToCurveFrames != null && attachingToCurveFrames.Length != 0)
      {
        #region 如果是哺乳纲的曲线绑定角色，相关的绑定的Frame应该是Bone的动画帧
        // Animation-blending characters bind to each frame's animationBlendFrame, so the array is
        // mapped element by element into a new array.
        if (character.isAnimationBlendingCharacter)
        {
          FrameDerived[] boneAnimationFrames = new FrameDerived[attachingToCurveFrames.Length];
          for (int i = 0; i < attachingToCurveFrames.Length; i++)
          {
            boneAnimationFrames[i] = attachingToCurveFrames[i].animationBlendFrame;
          }
          return boneAnimationFrames;
        }
        #endregion

        return attachingToCurveFrames;
      }

      return null;
    }

    /// <summary>
    /// Returns true only when the position track resolves some curve frames at this tick and the
    /// attached curve character reports IsVlid. The out values can still be filled when it returns
    /// false.
    /// </summary>
    public static bool IsAttachingToCurveCharacter(Character character, int timeScaleReading, out CurveCharacter curveCharacter, out FrameDerived[] effectiveAttachingToCurveFrames)
    {
      BoneActionStep prevStep = null;
      int prevStepIndex = 0;
      BoneActionStep nextStep = null;
      int nextStepIndex = 0;

      curveCharacter = null;
      effectiveAttachingToCurveFrames = null;
      if (character.boneAction != null && character.boneAction.positionAction != null)
      {
        // prevStep is the position key the time falls on or after, and nextStep is the key after
        // it; both may be null.
        character.boneAction.positionAction.GetCurrentAndNextSteps(timeScaleReading, out prevStep, out prevStepIndex, out nextStep, out nextStepIndex);
        if (prevStep != null)
        {
          // At an exact key, or after the last key, only that step's own array counts; between two
          // keys, the overlap of both decides.
          if (prevStep.timeScaleReading == timeScaleReading ||
            nextStep == null)
          {
            effectiveAttachingToCurveFrames = FindEffectiveAttachingToCurveFrames(character, prevStep, null);
          }
          else
          {
            effectiveAttachingToCurveFrames = FindEffectiveAttachingToCurveFrames(character, prevStep, nextStep);
          }

          // The type test always reads prevStep.frameAttachTo.character. For blending characters,
          // the cast below uses the blend frame's character instead.
          if (effectiveAttachingToCurveFrames != null && effectiveAttachingToCurveFrames.Length != 0 && prevStep.frameAttachTo.character is CurveCharacter)
          {
            if (character.isAnimationBlendingCharacter)
            {
              curveCharacter = (CurveCharacter)prevStep.frameAttachTo.animationBlendFrame.character;
            }
            else
            {
              curveCharacter = (CurveCharacter)prevStep.frameAttachTo.character;
            }

            // If the curve character is not valid, false is returned, but curveCharacter and
            // effectiveAttachingToCurveFrames keep the values set above.
            if (curveCharacter.IsVlid)
            {
              return true;
            }
          }
        }
      }

      return false;
    }
    #endregion

    public bool suspended = false;
    public bool disabled = false;
    public int engageID = 0;
    public Type type = Type.Standard;
    public string groupName = "";
    public string name;
    public int meshID;
    public string characterName;
    public string boneActionGuid;
    public bool isStartAndEndFramesPositionTheSame = false;
    // 动作中的位置是以某一个帧为准的，默认状态下（HorizontalStylePositionFrameAdjusting为true以及水平型动作）位置为最底部的帧
    public bool isPrimary = true;
    /// <summary>
    /// Set to the character's frameRoot by the constructor, and replaced by a frame with the same
    /// name when cloning or transplanting.
    /// </summary>
    public FrameDerived positionFrame;
    public float positionFrameFirstStepToGroundHeight = 0;
    public float positionFrameLastStepToGroundHeight = 0;
    public FrameDerived eyeFrame = null;
    public Vector3 eyePosInEyeFrame;
    public int actionID = -1;
    public bool isHorizontalStylePositionFrameAdjusting = true;
    public Vector3 positionFrameDirectionMain = new Vector3(0, 0, -1);
    public Vector3 positionFrameDirectionSecond = new Vector3(1, 0, 0);
    public Matrix positionFrameFirstStepCombineMatrix = Matrix.Identity;
    public Matrix positionFrameFirstStepCombineToBaseMatrix = Matrix.Identity;
    public Matrix positionFrameLastStepCombineMatrix = Matrix.Identity;
    public Matrix positionFrameLastStepCombineToBaseMatrix = Matrix.Identity;
    public Vector3 eyeDirInEyeFrame = new Vector3(1, 0, 0);
    public Vector3 eyeUpInEyeFrame = new Vector3(0, 1, 0);
    public bool totalAttaching = false;
    public bool totalAttachingFree = true;
    public bool firstStepAttachingFree = true;
    public bool lastStepAttachingFree = true;
    public bool hasBindingSteps = false;
    public Character character;
    /// <summary>
    /// Copied by TransplantCommonPropertiesStatic. Keys are measured in ticks of the time scale,
    /// and this value gives the seconds per tick.
    /// </summary>
    public float secondsPerTimeScale;
    public float scale;
    public PositionAction positionAction;
    public AdditionalAction additionalAction;
    public ArrayList FrameFreshScaleSets = new ArrayList();
    /// <summary>
    /// Keys are the character's FrameDerived objects and values are their FrameAction tracks. The
    /// constructor adds one entry per frame, and the clones re-key the entries to the target
    /// character's frames by name.
    /// </summary>
    public Hashtable frameActionsHashtable = new Hashtable();
    /// <summary>
    /// This array is copied, not shared, by every clone path; its elements are the same frame
    /// objects, or frames looked up by name on a new character.
    /// </summary>
    public FrameDerived[] framesInAnimation = null;
    public Color specularColor = Color.Empty;
    /// <summary>
    /// Passed together with specularColor to the character's SetSpecularSetting during Transplant.
    /// </summary>
    public int specularPower = -1;
    public bool lightingEnabled = true;
    public Cull faceCullMode = Cull.Counterclockwise;

    public bool reverseAttachingToCurve = false;
    public bool attachingToCurveUpVectorFixedOnCurveCharacter = true;
    public bool nailingConstraintAppliedBeforeBindingConstriant = false;
    // 这两个Flag由方法CheckFrameConstraintFlag来检查FrameActionStep中的所有属性，找到新的值，并且将结果保存在这两个变量中
    // 以下变量用于加速Update的计算
    public bool hasFrameHavingConstraint = false;
    public bool hasFrameHavingNailingConstraint = false;

    public BoneActionStep currentActingStep = null;
    public SecondarySoundBuffer secondaryBuffer;
    /// <summary>
    /// The clone for another character assigns this same stream reference and builds a new buffer
    /// from it, so both actions read one MemoryStream.
    /// </summary>
    public MemoryStream soundStream;
    /// <summary>
    /// soundFrequencyModifier中比较高的频率倍数
    /// </summary>
    public float soundFrequencyModifier;
    public float secondsPerTimeScaleOnPlaying;
    public float speedModifierOnPlaying;
    public bool recordedFromFile = false;
    public float secondsPerTimeScaleOnRecording;
    public int normalVolume;
    public bool isOnNormalVolume;
    public bool muted = false;
    /// <summary>
    /// When secondsPerTimeScaleOnRecording is positive, the clone for another character assigns
    /// this same list, so both actions share it rather than holding copies.
    /// </summary>
    public ArrayList timeMarks = new ArrayList();
    public Random random;
    public ArrayList effectInfos = new ArrayList();

    #region Shadow section
    /// <summary>
    /// Written through ActingTime, so the effect object is told both the old and the new value.
    /// </summary>
    private float actingTime = 0;
    public float shadowScale = 1;
    public TextureContainerCharacter.TexturePack shadowTexturePack;
    public bool isBrightenShadow = true;
    public int shadowTransparency = 150;
    // 眨眼
    public bool blinkingEnabled;
    // 光效
    public EffectObject effectObject = null;
    // 新版图像动画
    public TextureAnimationObject textureAnimationObject = null;
    /// <summary>
    /// Created by the constructor only when a character is given. GeneratePinFrameInfos clears and
    /// rebuilds it.
    /// </summary>
    public PinFrameObject pinFrameObject = null;

    /// <summary>
    /// These are caches filled by SortTime, and they stay stale until it runs after the tracks
    /// change. The pin scans loop up to maxBoneActionKeyTime.
    /// </summary>
    public int maxBoneActionKeyTime = 0;
    public int maxActionKeyTime = 0;

    #endregion
    #endregion

    #region constructors
    /// <summary>
    /// With a null character, no position track, frame tracks, pin object or effect is created. A
    /// glow effect is attached only for characters that are not DummyEffectCharacter.
    /// </summary>
    public BoneAction(Character character, Type type, float scale)
    {
      this.character = character;
      this.type = type;
      this.scale = scale;
      this.random = new Random(DateTime.Now.Millisecond);

      if (character != null)
      {
        this.positionFrame = character.frameRoot;
        this.positionAction = new PositionAction(this);
        foreach (FrameDerived frame in this.character.allFrames)
        {
          // Gives the action one track per frame, so lookups by any character frame find an entry.
          frameActionsHashtable[frame] = new FrameAction(this, frame);
        }
        this.pinFrameObject = new PinFrameObject(this);

        if (!(this.character is DummyEffectCharacter))
        {
          this.effectObject = new GlowEffect(this);
        }
      }
    }

    #endregion


    #region Properties
    /// <summary>
    /// Setting this rescales the physical size of the position steps by the ratio of the new scale
    /// to the old one. For example, going from 2 to 3 scales them by 1.5.
    /// </summary>
    public float Scale
    {
      get
      {
        return scale;
      }
      set
      {
        // The ratio has to be taken before scale is overwritten on the next line.
        this.positionAction.ScaleStepPhisicalSize(value / this.scale);
        this.scale = value;
      }
    }

    /// <summary>
    /// Unlike Scale, this leaves the position steps alone and pushes the value onto the character
    /// as a uniform VScale.
    /// </summary>
    public float ScaleSet
    {
      set
      {
        this.scale = value;
        character.VScale = new Vector3(value, value, value);
      }
    }

    public float ActingTime
    {
      get
      {
        return actingTime;
      }
      set
      {
        // The effect is notified before the field changes, so it receives the old actingTime as
        // its first argument.
        if (effectObject != null)
        {
          effectObject.SettingsWhenActionActingTimeChanged(actingTime, value);
        }
        actingTime = value;
      }
    }
    #endregion

    #region protected internal methods
    /// <summary>
    /// This virtual hook lets derived actions copy extra fields; the clone and transplant paths
    /// call it on the object whose override should run.
    /// </summary>
    protected virtual void TransplantCommonProperties(BoneAction sourceAction, BoneAction targetAction, bool changeDefaultData)
    {
      TransplantCommonPropertiesStatic(sourceAction, targetAction, changeDefaultData);
    }

    #region static methods

    /// <summary>
    /// Copies the action for the same character. CreateNewInstance keeps the derived type, and its
    /// constructor-built tracks are then replaced with clones of the source tracks.
    /// </summary>
    private static BoneAction Clone(BoneAction sourceBoneAction)
    {
      #region 为每一个帧动作数组设置当前的对象
      BoneAction targetAction = sourceBoneAction.CreateNewInstance();
      targetAction.positionFrame = sourceBoneAction.positionFrame;
      targetAction.eyeFrame = sourceBoneAction.eyeFrame;
      targetAction.character = sourceBoneAction.character;

      foreach (FrameFreshScaleSet frameFreshScaleSet in sourceBoneAction.FrameFreshScaleSets)
      {
        targetAction.FrameFreshScaleSets.Add(frameFreshScaleSet.Clone());
      }
      foreach (FrameDerived frame in sourceBoneAction.character.allFrames)
      {
        // 复制的结果是targetBoneAction的FrameAction会有与sourceBoneAction的frame相同的名称，这样方便后面的两条语句来重设targetAction中的frame
        FrameAction targetFrameAction = ((FrameAction)(sourceBoneAction.frameActionsHashtable[frame])).Clone(targetAction, frame.Name);
        targetAction.frameActionsHashtable[frame] = targetFrameAction;
      }
      // This runs after the tracks are in place. It clones the position, effect, additional and
      // pin objects; SortTime then caches maximum times that include them.
      sourceBoneAction.TransplantCommonProperties(sourceBoneAction, targetAction, true);
      targetAction.SortTime();
      if (sourceBoneAction.framesInAnimation != null)
      {
        targetAction.framesInAnimation = new FrameDerived[sourceBoneAction.framesInAnimation.Length];
        for (int i = 0; i < sourceBoneAction.framesInAnimation.Length; i++)
        {
          targetAction.framesInAnimation[i] = sourceBoneAction.framesInAnimation[i];
        }
      }
      #endregion

      return targetAction;
    }

    /// <summary>
    /// Copies the action onto another character, and maps every frame reference by name through
    /// character.GetFrame.
    /// </summary>
    private static BoneAction Clone(Character character, BaseSoundManager soundManager, BoneAction sourceBoneAction)
    {
      BoneAction targetAction = sourceBoneAction.CreateNewInstance();
      // A missing position frame falls back to the new character's root; a missing eye frame stays
      // null.
      targetAction.positionFrame = sourceBoneAction.positionFrame != null ? character.GetFrame(sourceBoneAction.positionFrame.Name) : character.frameRoot;
      targetAction.eyeFrame = sourceBoneAction.eyeFrame != null ? character.GetFrame(sourceBoneAction.eyeFrame.Name) : null;
      targetAction.character = character;
      foreach (FrameFreshScaleSet frameFreshScaleSet in sourceBoneAction.FrameFreshScaleSets)
      {
        targetAction.FrameFreshScaleSets.Add(frameFreshScaleSet.Clone(character));
      }

      // CreateNewInstance built its tracks against the source action's character, so those entries
      // are removed before tracks keyed by the new character's frames are added.
      targetAction.frameActionsHashtable.Clear();
      foreach (FrameDerived frame in sourceBoneAction.frameActionsHashtable.Keys)
      {
        FrameAction frameAction = (FrameAction)sourceBoneAction.frameActionsHashtable[frame];
        FrameDerived characterFrame = character.GetFrame(frame.Name);
        FrameAction targetFrameAction = frameAction.Clone(targetAction, characterFrame);
        targetAction.frameActionsHashtable[characterFrame] = targetFrameAction;
      }

      if (sourceBoneAction.soundStream != null)
      {
        targetAction.soundStream = sourceBoneAction.soundStream;
        // A new sound buffer is created from the shared stream, and its volume is set only when
        // the buffer exists.
        targetAction.secondaryBuffer = soundManager.CreateSoundBufferFromMemoryStream(sourceBoneAction.soundStream, sourceBoneAction.effectInfos);
        if (targetAction.secondaryBuffer != null)
        {
          targetAction.secondaryBuffer.Volume = sourceBoneAction.normalVolume;
        }
      }
      targetAction.recordedFromFile = sourceBoneAction.recordedFromFile;
      targetAction.soundFrequencyModifier = sourceBoneAction.soundFrequencyModifier;
      targetAction.secondsPerTimeScaleOnRecording = sourceBoneAction.secondsPerTimeScaleOnRecording;
      // A positive recording time takes the volume from the source action's buffer and shares its
      // timeMarks list.
      if (targetAction.secondsPerTimeScaleOnRecording > 0)
      {
        if (targetAction.secondaryBuffer != null)
        {
          targetAction.secondaryBuffer.Volume = sourceBoneAction.secondaryBuffer.Volume;
        }
        targetAction.timeMarks = sourceBoneAction.timeMarks;
      }
      // These remaining sound settings are copied by assignment, so effectInfos is the same list
      // in both actions.
      targetAction.effectInfos = sourceBoneAction.effectInfos;
      targetAction.normalVolume = sourceBoneAction.normalVolume;
      targetAction.isOnNormalVolume = sourceBoneAction.isOnNormalVolume;
      targetAction.muted = sourceBoneAction.muted;
      targetAction.random = new Random(DateTime.Now.Millisecond);

      if (sourceBoneAction.framesInAnimation != null)
      {
        targetAction.framesInAnimation = new FrameDerived[sourceBoneAction.framesInAnimation.Length];
        for (int i = 0; i < sourceBoneAction.framesInAnimation.Length; i++)
        {
          targetAction.framesInAnimation[i] = character.GetFrame(sourceBoneAction.framesInAnimation[i].Name);
        }
      }
      sourceBoneAction.TransplantCommonProperties(sourceBoneAction, targetAction, true);
      targetAction.SortTime();
      // 设置曲线动画角色能够在动作改变后马上更新位置和显示
      if (character is CurveCharacter)
      {
        ((CurveCharacter)character).canUpdate = true;
      }

      return targetAction;
    }

    /// <summary>
    /// Data flows from boneAction into sourceBoneAction, which is the action being overwritten. The
    /// tracks are cloned by frame, and the framesInAnimation array is copied.
    /// </summary>
    private static void Transplant(BoneAction boneAction, bool changeDefaultData, BoneAction sourceBoneAction)
    {
      if (changeDefaultData)
      {
        // The replacement frames are looked up by name on boneAction's character, which becomes
        // this action's character a few lines below.
        sourceBoneAction.positionFrame = boneAction.positionFrame != null ? boneAction.character.GetFrame(boneAction.positionFrame.Name) : boneAction.character.frameRoot;
        sourceBoneAction.eyeFrame = boneAction.eyeFrame != null ? boneAction.character.GetFrame(boneAction.eyeFrame.Name) : null;
      }
      // The call goes to the character still held before the swap, using this action's own current
      // specular values.
      sourceBoneAction.character.SetSpecularSetting(sourceBoneAction.specularColor, sourceBoneAction.specularPower);

      sourceBoneAction.character = boneAction.character;
      sourceBoneAction.character.VScale = new Vector3(boneAction.scale, boneAction.scale, boneAction.scale);
      sourceBoneAction.character.ActionLevelScale = boneAction.scale;

      sourceBoneAction.FrameFreshScaleSets.Clear();
      foreach (FrameFreshScaleSet frameFreshScaleSet in boneAction.FrameFreshScaleSets)
      {
        sourceBoneAction.FrameFreshScaleSets.Add(frameFreshScaleSet.Clone());
      }
      // Iterates the new character's frames and reads boneAction's tracks with the same frame
      // objects as keys, so both must refer to one character.
      foreach (FrameDerived frame in sourceBoneAction.character.allFrames)
      {
        // 复制的结果是targetBoneAction的FrameAction会有与sourceBoneAction的frame相同的名称，这样方便后面的两条语句来重设targetAction中的frame
        FrameAction targetFrameAction = ((FrameAction)(boneAction.frameActionsHashtable[frame])).Clone(sourceBoneAction, frame.Name);
        sourceBoneAction.frameActionsHashtable[frame] = targetFrameAction;
      }
      // Called on sourceBoneAction so that its override of the hook runs.
      sourceBoneAction.TransplantCommonProperties(boneAction, sourceBoneAction, changeDefaultData);

      sourceBoneAction.SortTime();

      if (boneAction.framesInAnimation != null)
      {
        sourceBoneAction.framesInAnimation = new FrameDerived[boneAction.framesInAnimation.Length];
        for (int i = 0; i < boneAction.framesInAnimation.Length; i++)
        {
          sourceBoneAction.framesInAnimation[i] = boneAction.framesInAnimation[i];
        }
      }

      // 设置曲线动画角色能够在动作改变后马上更新位置和显示
      if (sourceBoneAction.character is CurveCharacter)
      {
        ((CurveCharacter)sourceBoneAction.character).canUpdate = true;
      }
    }
    #endregion

    #region static methods
    /// <summary>
    /// Copies identity, timing, scale, attaching and constraint settings every time. The eye,
    /// direction, lighting, shadow and blinking settings are copied only when changeDefaultData is
    /// true. sourceAction must have a positionAction and a pinFrameObject.
    /// </summary>
    private static void TransplantCommonPropertiesStatic(BoneAction sourceAction, BoneAction targetAction, bool changeDefaultData)
    {
      targetAction.actionID = sourceAction.actionID;
      targetAction.boneActionGuid = sourceAction.boneActionGuid;
      targetAction.engageID = sourceAction.engageID;
      targetAction.type = sourceAction.type;
      targetAction.groupName = sourceAction.groupName;
      targetAction.name = sourceAction.name;
      targetAction.meshID = sourceAction.meshID;
      targetAction.characterName = sourceAction.characterName;
      targetAction.isStartAndEndFramesPositionTheSame = sourceAction.isStartAndEndFramesPositionTheSame;
      targetAction.isHorizontalStylePositionFrameAdjusting = sourceAction.isHorizontalStylePositionFrameAdjusting;
      targetAction.positionFrameFirstStepCombineMatrix = sourceAction.positionFrameFirstStepCombineMatrix;
      targetAction.positionFrameFirstStepCombineToBaseMatrix = sourceAction.positionFrameFirstStepCombineToBaseMatrix;
      targetAction.positionFrameFirstStepToGroundHeight = sourceAction.positionFrameFirstStepToGroundHeight;
      targetAction.positionFrameLastStepCombineMatrix = sourceAction.positionFrameLastStepCombineMatrix;
      targetAction.positionFrameLastStepCombineToBaseMatrix = sourceAction.positionFrameLastStepCombineToBaseMatrix;
      targetAction.positionFrameLastStepToGroundHeight = sourceAction.positionFrameLastStepToGroundHeight;
      // 这个变量是确定是否有步骤的绑定结束时间有效
      targetAction.hasBindingSteps = sourceAction.hasBindingSteps;
      targetAction.reverseAttachingToCurve = sourceAction.reverseAttachingToCurve;
      targetAction.attachingToCurveUpVectorFixedOnCurveCharacter = sourceAction.attachingToCurveUpVectorFixedOnCurveCharacter;
      targetAction.hasFrameHavingConstraint = sourceAction.hasFrameHavingConstraint;
      targetAction.hasFrameHavingNailingConstraint = sourceAction.hasFrameHavingNailingConstraint;
      targetAction.secondsPerTimeScale = sourceAction.secondsPerTimeScale;
      targetAction.scale = sourceAction.scale;
      targetAction.nailingConstraintAppliedBeforeBindingConstriant = sourceAction.nailingConstraintAppliedBeforeBindingConstriant;

      if (changeDefaultData)
      {
        targetAction.positionFrameDirectionMain = sourceAction.positionFrameDirectionMain;
        targetAction.positionFrameDirectionSecond = sourceAction.positionFrameDirectionSecond;
        targetAction.eyeDirInEyeFrame = sourceAction.eyeDirInEyeFrame;
        targetAction.eyeUpInEyeFrame = sourceAction.eyeUpInEyeFrame;
        targetAction.eyePosInEyeFrame = sourceAction.eyePosInEyeFrame;
        targetAction.specularColor = sourceAction.specularColor;
        targetAction.specularPower = sourceAction.specularPower;
        targetAction.lightingEnabled = sourceAction.lightingEnabled;
        targetAction.faceCullMode = sourceAction.faceCullMode;
        targetAction.shadowTexturePack = sourceAction.shadowTexturePack;
        targetAction.shadowScale = sourceAction.shadowScale;
        targetAction.isBrightenShadow = sourceAction.isBrightenShadow;
        targetAction.shadowTransparency = sourceAction.shadowTransparency;
        targetAction.blinkingEnabled = sourceAction.blinkingEnabled;
      }

      // The sub-objects are cloned against targetAction, so they point at their new owner rather
      // than the source.
      targetAction.positionAction = sourceAction.positionAction.Clone(targetAction);
      if (sourceAction.effectObject != null)
      {
        targetAction.effectObject = sourceAction.effectObject.Clone(targetAction);
      }
      if (sourceAction.additionalAction != null)
      {
        targetAction.additionalAction = sourceAction.additionalAction.Clone(targetAction);
      }

      targetAction.pinFrameObject = sourceAction.pinFrameObject.Clone(targetAction);
    }
    #endregion
    #endregion

    #region public methods
    /// <summary>
    /// Overwrites this action with the data of boneAction, as described in the static Transplant.
    /// </summary>
    virtual public void Transplant(BoneAction boneAction, bool changeDefaultData)
    {
      Transplant(boneAction, changeDefaultData, this);
    }

    /// <summary>
    /// Clone paths go through this method, so a derived class must override it to keep its own
    /// type.
    /// </summary>
    virtual public BoneAction CreateNewInstance()
    {
      return new BoneAction(this.character, this.type, this.scale);
    }

    /// <summary>
    /// 此方法复制出来的BoneAction在播放时可能出现与原始数据不符的情况。比如本方法不复制soundmanagers及其中的Buffer
    /// </summary>
    /// <returns></returns>
    virtual public BoneAction Clone()
    {
      return BoneAction.Clone(this);
    }

    virtual public BoneAction Clone(Character character, BaseSoundManager soundManager)
    {
      return BoneAction.Clone(character, soundManager, this);
    }

    /// <summary>
    /// Must be called after steps are added or removed, because the max-time fields are read
    /// directly by the pin scans.
    /// </summary>
    virtual public void SortTime()
    {
      this.maxActionKeyTime = this.MaxActionKeyTime;
      this.maxBoneActionKeyTime = this.MaxBoneActionKeyTime;
    }

    /// <summary>
    /// Returns the effect object's own step list, not a copy; it is null when there is no effect.
    /// </summary>
    public ArrayList GetEffectSteps()
    {
      if (this.effectObject != null)
      {
        return this.effectObject.steps;
      }

      return null;
    }

    public void UpdateEffect(float timeScaleReading)
    {
      if (effectObject != null)
      {
        effectObject.Update(timeScaleReading);
      }
    }

    public void RenderEffect()
    {
      if (effectObject != null)
      {
        effectObject.Render();
      }
    }
    #endregion

    #region nested types
    public enum Type
    {
      /// <summary>
      /// The Description attributes from System.ComponentModel supply the display text for the
      /// first three kinds.
      /// </summary>
      [Description("全局动作")]
      Standard,
      [Description("被绑定动作")]
      Engaged,
      [Description("内嵌动作")]
      Embeded,
      // The player's and the library's kinds of action, kept after the three above so that
      // their stored numbers stay the same.
      Offensive, TransiantExpression, NoType, PoseAction, KeyFrameAction, Motion,
      Main, MainWithEngage, Slave, ReverseOnly, Walking, Running,
      Primary, Secondary, Additional
    }

    #endregion

    #region Determine the duration of Boneaction

    /// <summary>
    /// Reads the last step, which assumes the steps are sorted by time. An empty track gives 0.
    /// </summary>
    protected int MaxPositionKeyTime
    {
      get
      {
        if (this.positionAction.steps.Count > 0)
        {
          return ((BaseStep)this.positionAction.steps[this.positionAction.steps.Count - 1]).timeScaleReading;
        }

        return 0;
      }
    }

    /// <summary>
    /// The largest last-key time across all frame tracks, with null or empty tracks counting as 0.
    /// For example, tracks ending at 12 and 30 plus one empty track give 30.
    /// </summary>
    protected int MaxFrameActionKeyTime
    {
      get
      {
        int maxFrameActionKeyTime = 0;
        foreach (FrameAction frameAction in this.frameActionsHashtable.Values)
        {
          int curTime = 0;
          if (frameAction != null && frameAction.steps.Count > 0)
          {
            curTime = ((BaseStep)frameAction.steps[frameAction.steps.Count - 1]).timeScaleReading;
          }

          if (maxFrameActionKeyTime < curTime)
          {
            maxFrameActionKeyTime = curTime;
          }
        }

        return maxFrameActionKeyTime;
      }
    }

    protected int MaxEffectKeyTime
    {
      get
      {
        if (this.effectObject != null && this.effectObject.steps.Count > 0)
        {
          return ((BaseStep)this.effectObject.steps[this.effectObject.steps.Count - 1]).timeScaleReading;
        }

        return 0;
      }
    }

    public int MaxAdditionalActionKeyTime
    {
      get
      {
        if (this.additionalAction != null && this.additionalAction.steps.Count > 0)
        {
          return ((BaseStep)this.additionalAction.steps[this.additionalAction.steps.Count - 1]).timeScaleReading;
        }

        return 0;
      }
    }

    /// <summary>
    /// Effect and additional tracks are left out, so pose loops stop at the last position or frame
    /// key. For example, keys ending at 40, 30 and an effect at 55 give 40 here but 55 from
    /// MaxActionKeyTime.
    /// </summary>
    public int MaxBoneActionKeyTime
    {
      get
      {
        return Math.Max(this.MaxPositionKeyTime, this.MaxFrameActionKeyTime);
      }
    }

    /// <summary>
    /// This is the full length of the action over all four track kinds. It is virtual, so derived
    /// actions can add their own tracks.
    /// </summary>
    public virtual int MaxActionKeyTime
    {
      get
      {
        return Math.Max(this.MaxPositionKeyTime, Math.Max(this.MaxFrameActionKeyTime, Math.Max(this.MaxEffectKeyTime, this.MaxAdditionalActionKeyTime)));
      }
    }

    #endregion
  }
}
