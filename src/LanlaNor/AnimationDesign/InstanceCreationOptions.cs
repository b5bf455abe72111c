using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The instance creation options window. ModelDesigner.InstanceCreationOptionsDerived builds
    /// on it and holds the radial and linear placement of the instances.
    /// </summary>
    public class InstanceCreationOptions : FrontOperationForm
    {
    }
}
