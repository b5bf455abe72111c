using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        private partial class InstanceCreationOptionsDerived
        {
            /// <summary>
            /// The instances placed together in one step of a radial instance run.
            /// </summary>
            public class InstanceUnit
            {
                public ArrayList characters = new ArrayList();
            }
        }
    }
}
