using System;

namespace EmbreeSample
{
    /// <summary>
    /// Energy-normalised Phong material: a diffuse part of weight (1 - specular) plus a white
    /// highlight of weight specular around the mirror direction, sharper for a larger shininess.
    /// </summary>
    public class Phong : IMaterial
    {
        private readonly Vector albedo;
        private readonly float specular;
        private readonly float shininess;

        public Phong(Vector albedo, float specular, float shininess)
        {
            this.albedo = albedo;
            this.specular = specular;
            this.shininess = shininess;
        }

        /// <param name="l">Unit direction towards the light.</param>
        /// <param name="v">Direction the view ray travels (towards the surface).</param>
        /// <param name="n">Unit surface normal.</param>
        public Vector BRDF(Vector l, Vector v, Vector n)
        {
            Vector reflected = n * (2 * Vector.Dot(n, l)) - l;
            float cos = Math.Max(0, Vector.Dot(reflected, -v.Normalize()));
            float highlight = specular * (shininess + 2) / (2 * (float)Math.PI) * (float)Math.Pow(cos, shininess);
            return albedo * ((1 - specular) / (float)Math.PI) + new Vector(highlight, highlight, highlight);
        }
    }
}
