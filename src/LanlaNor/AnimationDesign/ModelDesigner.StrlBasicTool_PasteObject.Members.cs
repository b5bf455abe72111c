using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StrlBasicTool_PasteObject : StrlBasicTool_GenericTool
        {
            /// <summary>The transform applied to the pasted copies so far (moves, rotations, scale).</summary>
            public class PasteSettings
            {
                public float moveX;
                public float moveY;
                public float moveZ;
                public Matrix mat = Matrix.Identity;
                public Vector3 vScaleApplied = new Vector3(1f, 1f, 1f);
                public bool isUniformScale = true;
            }

            public PasteSettings settings = new PasteSettings();
            /// <summary>The StreamLine tool that runs this basic tool.</summary>
            public StreamLineTool streamLineTool;
            public PolygonCopyOptions polyCopyFrmIni;
            /// <summary>Set while a polygon copy still runs on the side thread.</summary>
            public bool polyCopyHanging;
            // No caller sets it; left off until its option is found.
            public bool CorerTransitionEnabled;

            // The paste source: the copied holder, whether it is already in the scene, and its copy infos.
            public CharacterHolder chCopied_Ini;
            public bool isSourceInScene_Ini;
            public ArrayList chInfos_Ini;
            public Vector3 chScale_Ini = new Vector3(1f, 1f, 1f);
            public bool iniObjectCreationDone;
            public bool isPolygonCopy;
            public bool individualPolySelection;

            // What the paste made: the single object, or the instances per selection group.
            public CharacterHolder createdObject;
            public ArrayList createdInstances = new ArrayList();
            public ArrayList instanceCharactersInCreation;
            public ArrayList selectionUnits;
            public ArrayList subobjectSelectionUnits;
            public ArrayList newChsInWait;
            public ArrayList newInstanceChsInWait;

            // Drag state of Transform.
            public System.Drawing.Point mouseDownPt;
            public bool moveThresholdSkipped;
            public int skipScale;
            public bool iniScaleSkipped;
            public bool singleScalePerformed;
            public Vector3 vScale = new Vector3(1f, 1f, 1f);
            public Vector3 vAccumulatedPerformedScale = new Vector3(1f, 1f, 1f);
            public float lastUniformScale = 1f;
            float accumulatedScale;
            float accumulatedPerformedScale = 1f;
            bool freeScaled;
            int stepPos;
            bool freeScaledAbs;
            float accumulatedScaleAbs;
            float accumulatedPerformedScaleAbs = 1f;
            float rotatedAngleX, rotatedAngleY, rotatedAngleZ;
            float performedRotationAngleX, performedRotationAngleY, performedRotationAngleZ;
            int lastScaleReadingX, lastScaleReadingY, lastScaleReadingZ;
            float totalRotationAngleX, totalRotationAngleY, totalRotationAngleZ;

            public StrlBasicTool_PasteObject(ModelDesigner modelDesigner)
                : base(modelDesigner)
            {
            }

            float angleSnapValue
            {
                get { return modelDesigner.graphicWindow.angleSnapValue; }
            }

            float stepValueScale
            {
                get { return modelDesigner.graphicWindow.scaleStepValue; }
            }

            /// <summary>Maya style adds the step (0 = none); the other style multiplies (1 = none).</summary>
            bool steppingEnabledScale
            {
                get
                {
                    if (modelDesigner.graphicWindow.MayaStyleScaleStepping)
                        return modelDesigner.graphicWindow.scaleStepValue > 0;
                    else
                        return !(modelDesigner.graphicWindow.scaleStepValue == 1);
                }
            }

            /// <summary>A new instance of ch for the paste; it goes into the scene later.</summary>
            public CharacterHolder CreateInstance(CharacterHolder ch)
            {
                return ch.CreateInstance(false);
            }

            /// <summary>Drops the list of instances shown while the paste is in creation.</summary>
            public void ClearInstancesInCreation()
            {
                if (instanceCharactersInCreation != null)
                    instanceCharactersInCreation.Clear();
            }

            /// <summary>A random copy info whose corner count matches numCorners; null when none does.</summary>
            public CharacterCopyInfo PickCharacterCopyInfo(Random rnd, int numCorners)
            {
                ArrayList matches = new ArrayList();
                if (chInfos_Ini != null)
                    foreach (CharacterCopyInfo info in chInfos_Ini)
                        if (info.numBluntsBorderBlunts == numCorners)
                            matches.Add(info);
                if (matches.Count == 0)
                    return null;
                return (CharacterCopyInfo)matches[rnd.Next(matches.Count)];
            }
        }
    }
}
