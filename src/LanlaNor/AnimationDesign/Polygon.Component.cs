namespace LanlaNor.AnimationDesign
{
    public partial class Polygon
    {
        /// <summary>
        /// The owning component typed as the designer's Component (same storage as BasePolygon.component).
        /// </summary>
        public new Component component
        {
            get { return (Component)base.component; }
            set { base.component = value; }
        }

        /// <summary>Snap-range scale used when a pick ray should hit the polygon itself (UV painting).</summary>
        public static float PenetratedUV = 1f;
    }
}
