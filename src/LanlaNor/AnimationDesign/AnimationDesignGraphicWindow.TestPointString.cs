using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>
        /// Labelled debug markers (world-space points with a text) collected by the modeling code.
        /// </summary>
        public static ArrayList testPointStrings = new ArrayList();

        /// <summary>
        /// A debug marker: a world-space point and the label drawn beside it.
        /// </summary>
        public class TestPointString
        {
            public Vector3 vPos;
            public string text;

            public TestPointString(Vector3 vPos, string text)
            {
                this.vPos = vPos;
                this.text = text;
            }
        }
    }
}
