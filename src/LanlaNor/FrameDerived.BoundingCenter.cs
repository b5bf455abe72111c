namespace LanlaNor
{
    using SlimDX;

    public partial class FrameDerived
    {
        // The centre of the frame's mesh bounds, cached by the animation saver (AnimationSaveForm)
        // once hasTraced is set; the Loc values hold the negated centre, the pivot's inverse
        // translation.
        [System.Xml.Serialization.XmlIgnore]
        public bool hasTraced;
        [System.Xml.Serialization.XmlIgnore]
        public Vector3 boundingCenter;
        [System.Xml.Serialization.XmlIgnore]
        public float boundingCenterLocX;
        [System.Xml.Serialization.XmlIgnore]
        public float boundingCenterLocY;
        [System.Xml.Serialization.XmlIgnore]
        public float boundingCenterLocZ;
    }
}
