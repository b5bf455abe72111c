using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        /// <summary>
        /// Polygons around a cut joint that lie on one side of the cutting plane.
        /// </summary>
        public class CutJointGroup
        {
            public ArrayList polys = new ArrayList();
            public bool OnPositiveSide;
        }
    }
}
