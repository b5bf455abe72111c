/*
 * Turns a crease weight in [0,1] and a current/final subdivision level pair into a sharpness
 * scale. There are four private static variants that share no state and do not call one another.
 * Each multiplies a base term built from the weight by a level-ratio factor raised to the weight,
 * so the result stays near 1 until the current level nears the final one.
 */
using System;

namespace LanlaNor.AnimationDesign
{

    public partial class Util
    {
        /// <summary>
        /// Example: weight 0.5, level 2 of 3 gives a base of 0.9375^0.125, about 0.992, and a
        /// factor of (0.5^3)^0.5, about 0.354, for a result of about 0.351.
        /// </summary>
        private static float ComputeSubdivisionModifierValueUncreaseSide(float creaseWeightTemp, int subdivisionLevel, int finalSubLevel)
        {
            float originalCreaseWeight = creaseWeightTemp;

            // spread it out
            for (int i = 0; i < (subdivisionLevel - 1); i++)
                creaseWeightTemp *= (creaseWeightTemp * creaseWeightTemp);

            float sharpness;
            if (finalSubLevel != 1)
                sharpness = (float)Math.Pow(creaseWeightTemp * ((float)(subdivisionLevel - 1) / (float)(finalSubLevel - 1) - 1.0f) + 1.0f, creaseWeightTemp);
            else
                sharpness = (float)Math.Pow(-creaseWeightTemp + 1.0f, creaseWeightTemp);

            float modifyFactor = 1.0f;
            if (finalSubLevel != 1)
            {
                modifyFactor = (float)(subdivisionLevel - 1) / (float)(finalSubLevel - 1);
                modifyFactor *= modifyFactor * modifyFactor;
                // Without this floor, the first level would give a ratio of 0, and the factor
                // would be 0 or 1 depending on the weight.
                if (modifyFactor < 0.0001f) modifyFactor = 0.0001f;
            }

            // The weight from before the cubing loop is used here, so the level falloff does not
            // shrink along with the base term.
            modifyFactor = (float)Math.Pow(modifyFactor, originalCreaseWeight);

            sharpness *= modifyFactor;
            return sharpness;
        }

        private static float ComputeSubdivisionModifierValue(float creaseWeightOriginal, int subdivisionLevel, int finalSubLevel)
        {
            // Shifts both levels down one so the first two levels share a ratio of 0. A final
            // level of 2 then becomes 1 and takes the no-ratio branch.
            if (subdivisionLevel > 1)
            {
                subdivisionLevel--;
                finalSubLevel--;
            }

            float sharpness;
            float modifyFactor = 1.0f;

            float modifyFactor2 = 0;
            if (finalSubLevel != 1)
            {
                modifyFactor = modifyFactor2 = (float)(subdivisionLevel - 1) / (float)(finalSubLevel - 1);
                if (modifyFactor < 0.0001f) modifyFactor = 0.0001f;
                modifyFactor2 = (1.0f - modifyFactor2);
                if (modifyFactor2 < 0.0001f) modifyFactor2 = 0.0001f;
            }

            // Example: weight 0.5, levels 3 of 4 become 2 of 3, giving a ratio of 0.5 and a factor
            // of about 0.707, for a total of about 0.701.
            modifyFactor = (float)Math.Pow(modifyFactor, creaseWeightOriginal);

            float temp = creaseWeightOriginal;
            for (int i = 0; i < (subdivisionLevel - 1); i++)
                temp *= (temp * temp);

            if (finalSubLevel != 1)
                sharpness = (float)Math.Pow(temp * ((float)(subdivisionLevel - 1) / (float)(finalSubLevel - 1) - 1.0f) + 1.0f, temp);
            else
                sharpness = (float)Math.Pow(-temp + 1.0f, temp);


            sharpness *= modifyFactor;
            return sharpness;
        }



        private static float ComputeSubdivisionModifierValue_New2(float creaseWeightOriginal, int subdivisionLevel, int finalSubLevel)
        {
            float sharpness;
            float modifyFactor = 1.0f;

            if (finalSubLevel != 1)
                modifyFactor = (float)(subdivisionLevel) / (float)(finalSubLevel);

            modifyFactor = (float)Math.Pow(modifyFactor, creaseWeightOriginal);

            float temp = creaseWeightOriginal;
            sharpness = (float)Math.Pow((1.0f - temp), temp);

            sharpness *= modifyFactor;
            return sharpness;
        }

        private static float ComputeSubdivisionModifierValue_New(float creaseWeightOriginal, int subdivisionLevel, int finalSubLevel)
        {
            // The squared weight drives both terms. Weight 0.5 with levels 2 of 3 gives 0.75^0.25
            // times 0.0001^0.25, about 0.093.
            creaseWeightOriginal *= creaseWeightOriginal;
            if (subdivisionLevel > 1)
            {
                subdivisionLevel--;
                finalSubLevel--;
            }

            float sharpness;
            float modifyFactor = 1.0f;

            float modifyFactor2 = 0;
            if (finalSubLevel != 1)
            {
                modifyFactor = modifyFactor2 = (float)(subdivisionLevel - 1) / (float)(finalSubLevel - 1);
                if (modifyFactor < 0.0001f) modifyFactor = 0.0001f;
                modifyFactor2 = (1.0f - modifyFactor2);
                if (modifyFactor2 < 0.0001f) modifyFactor2 = 0.0001f;
            }

            modifyFactor = (float)Math.Pow(modifyFactor, creaseWeightOriginal);

            float temp = creaseWeightOriginal;
            sharpness = (float)Math.Pow(-temp + 1.0f, temp);

            sharpness *= modifyFactor;
            return sharpness;
        }


    }
}
