using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>Opens the floor texture settings of the floor and redraws the views with the result.</summary>
        private void SetFloor()
        {
            this.floor.SetTexture();
            this.UpdateAllViews();
        }

        /// <summary>Adds the object held in the pending IDs (newAddedCharacterID, newAddedMeshID, newAddedActionID) to the scene.</summary>
        private Character AddCharacterToScene()
        {
            return this.AddCharacterToSceneDetail();
        }

        /// <summary>A water key at the reading holding the drop settings and copies of the drops.</summary>
        public void CreateWaterKey(Character character, int timeScaleReading, bool randomSet, int maxRandomDrops, float randomMaxWeight, ArrayList drops)
        {
            WaterCharacter.WaterActionStep step = new WaterCharacter.WaterActionStep();
            step.timeScaleReading = timeScaleReading;
            step.randomSet = randomSet;
            step.maxRandomDrops = maxRandomDrops;
            step.randomMaxWeight = randomMaxWeight;
            step.drops = new ArrayList();
            foreach (WaterCharacter.WaterActionStep.WaterDrop drop in drops)
            {
                step.drops.Add(drop.Clone());
            }
            PutAdditionalActionStep(character, step);
        }

        /// <summary>A flag (cloth) key at the reading holding the wind settings; matrix is the wind direction.</summary>
        public void CreateFlagKey(Character character, int timeScaleReading, bool isLocalWind, bool randomDirection, bool randomAround, bool randomHorizontalOnly,
            bool randomHorizontalAndUpward, bool randomHorizontalAndDownward, bool randomAllDirection, bool randomAroundLocal, Matrix matrix, float windStrength, float turbulenceStrength)
        {
            FlagCharacter.ClothActionStep step = new FlagCharacter.ClothActionStep();
            step.timeScaleReading = timeScaleReading;
            step.isLocalWind = isLocalWind;
            step.randomDirection = randomDirection;
            step.randomAround = randomAround;
            step.randomHorizontalOnly = randomHorizontalOnly;
            step.randomHorizontalAndUpward = randomHorizontalAndUpward;
            step.randomHorizontalAndDownward = randomHorizontalAndDownward;
            step.randomAllDirection = randomAllDirection;
            step.randomAroundLocal = randomAroundLocal;
            step.windDirMatrix = matrix;
            step.windStrength = windStrength;
            step.turbulenceStrength = turbulenceStrength;
            PutAdditionalActionStep(character, step);
        }

        /// <summary>
        /// The smoothing groups (bit positions 0 to 31 of smoothFlags) used by any polygon of the
        /// current modelling object, in ascending order.
        /// </summary>
        public ArrayList GetCurrentCharacterPolygonSmoothIndices()
        {
            ArrayList indices = new ArrayList();
            CharacterHolder characterCurrent = this.modelDesigner.characterCurrent;
            if (characterCurrent == null)
            {
                return indices;
            }
            int usedFlags = 0;
            foreach (Component component in characterCurrent.components)
            {
                foreach (Polygon p in component.ar_Polys)
                {
                    if (p != null)
                    {
                        usedFlags |= p.smoothFlags;
                    }
                }
            }
            for (int i = 0; i < 32; i++)
            {
                if ((usedFlags & (1 << i)) != 0)
                {
                    indices.Add(i);
                }
            }
            return indices;
        }
    }
}
