using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            private partial class Collada
            {
                private partial class Model
                {
                    /// <summary>The document the model was read from; its libraries hold the meshes and materials the nodes refer to.</summary>
                    public Collada colladaObj;

                    /// <summary>The character holder built from the model, once there is one.</summary>
                    public CharacterHolder characterHolder;

                    /// <summary>The animation character paired with the model's frames by name.</summary>
                    public Character aniCharacter;

                    /// <summary>Each frame's matrix before conversion, each frame to its animation frame, and each animation frame's starting matrix.</summary>
                    public Hashtable frame_originalMatrix_table = new Hashtable();
                    public Hashtable frame_aniFrame_table = new Hashtable();
                    public Hashtable aniFrame_originalMatrix_table = new Hashtable();

                    /// <summary>
                    /// Builds the skin materials of every node's bound materials, shared across
                    /// the node tree, with their effects' textures, and the table from material
                    /// symbol to skin material.
                    /// </summary>
                    void CreateMaterials(AbstractGraphicWindow graphicWindow, out ArrayList ar_skinMaterial, out Hashtable symbol_skinMaterial_table)
                    {
                        ar_skinMaterial = new ArrayList();
                        symbol_skinMaterial_table = new Hashtable();
                        Hashtable skinMaterial_material_table = new Hashtable();
                        foreach (Node node in nodes)
                        {
                            node.CreateMaterials(this, ar_skinMaterial, symbol_skinMaterial_table, skinMaterial_material_table);
                        }
                        // Each takes the texture of its effect, looked for beside the file.
                        foreach (SkinMaterial skinMaterial in ar_skinMaterial)
                        {
                            Effect effect = ((ColladaMaterial)skinMaterial_material_table[skinMaterial]).effect;
                            string textureFileName = effect != null ? effect.GetTextureFileName(colladaObj.image_fileName_table) : null;
                            if (textureFileName != null)
                            {
                                CreateTexture((BaseGraphicWindow)graphicWindow, colladaObj.fileFolder, null, textureFileName, skinMaterial);
                            }
                        }
                    }
                }
            }
        }
    }
}
