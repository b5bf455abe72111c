using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The object properties dialog as the designer opens it from the object menu: in modeling
    /// mode the second pair of counts holds the object's polygons and bones.
    /// </summary>
    public class ObjectPropertiesInfoFormDerived : ObjectPropertiesInfoForm
    {
        public ObjectPropertiesInfoFormDerived(bool isInModelingMode, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm,
            Character character, int numVertices, int numFaces, FrameDerived frame, int numPolygons, int numBones)
            : base(isInModelingMode, graphicWindow, parentForm, character, numVertices, numFaces, frame, numPolygons, numBones)
        {
        }
    }
}
