using System;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class StrlBasicTool_PasteObject
        {
            /// <summary>
            /// One mouse-drag step on a pasted copy: the vertical mouse move and the modifier keys
            /// held (X/Y/Z translate, 1/2/3 rotate, A/S/D pick a scale axis).
            /// </summary>
            private class TransformInfo
            {
                public float difY;
                public bool Key_X_Down;
                public bool Key_Y_Down;
                public bool Key_Z_Down;
                public bool Key_1_Down;
                public bool Key_2_Down;
                public bool Key_3_Down;
                public bool Key_A_Down;
                public bool Key_S_Down;
                public bool Key_D_Down;
                public bool Key_Alt_Down;
            }
        }
    }
}
