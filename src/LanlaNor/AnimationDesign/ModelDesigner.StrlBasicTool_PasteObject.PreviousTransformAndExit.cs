using System;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StrlBasicTool_PasteObject : StrlBasicTool_GenericTool
        {
            /// <summary>The transform of the last paste, kept when a new paste is inserted.</summary>
            public static PasteSettings previousSettings;

            /// <summary>Keeps a copy of the current paste transform as the previous one.</summary>
            void SaveCurrentTransformInfosAsPrevious()
            {
                PasteSettings s = new PasteSettings();
                s.moveX = settings.moveX;
                s.moveY = settings.moveY;
                s.moveZ = settings.moveZ;
                s.mat = settings.mat;
                s.vScaleApplied = settings.vScaleApplied;
                s.isUniformScale = settings.isUniformScale;
                previousSettings = s;
            }

            /// <summary>The paste is done: the copy no longer hangs, the in-creation instances go and the tool exits.</summary>
            void OnExit()
            {
                polyCopyHanging = false;
                ClearInstancesInCreation();
                streamLineTool.ExitActiveBasicStreamLineTool();
                modelDesigner.graphicWindow.UpdateAllViews();
            }
        }
    }
}
