namespace EmbreeSample
{
    /// <summary>
    /// Lambertian material: the same reflectance in every direction.
    /// </summary>
    public class Diffuse : IMaterial
    {
        private readonly Vector albedo;

        public Diffuse(Vector albedo)
        {
            this.albedo = albedo;
        }

        public Vector BRDF(Vector l, Vector v, Vector n)
        {
            return albedo;
        }
    }
}
