namespace LanlaNor
{
    public partial class BasePolygon
    {
        /// <summary>Stores the border-based normal as this polygon's cached average normal.</summary>
        public void ComputeNormals() { ComputeNormals(this); }
    }
}
