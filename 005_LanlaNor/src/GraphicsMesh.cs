/// <summary>
/// A mesh loaded from a file, kept in system memory with a device copy for rendering, with its
/// materials and textures (the plain mesh helper of the DirectX sample framework).
/// </summary>
public class GraphicsMesh : ProgressiveGraphicsMesh
{
}
