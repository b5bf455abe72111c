/*
 * Declares a material contract that computes a Vector from three input Vectors.
 */
namespace EmbreeSample
{
    public interface IMaterial
    {
        Vector BRDF(Vector l, Vector v, Vector n);
    }
}
