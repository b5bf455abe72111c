using System.Collections;
using System.Data;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelFormatConverter
    {
        /// <summary>
        /// Reads the OBJ file and stores each of its objects that has faces in the library group
        /// as a model of the given type: the first under characterName, the others under names
        /// made unique against existingNames. Faces without a material get a default one. True
        /// when at least one object was stored.
        /// </summary>
        public bool ImportOBJ(string fileName, string typeName, DataSet dsCharacterList,
            string studioName, string projectName, string groupName, string characterName, ArrayList existingNames)
        {
            SkinMaterial smIn = new SkinMaterial("Default");
            Object_OBJ object_OBJ = this.ReadOBJ(fileName, smIn);
            if (object_OBJ == null)
            {
                return false;
            }

            ArrayList names = existingNames != null ? new ArrayList(existingNames) : new ArrayList();
            bool saved = false;
            for (int i = 0; i < object_OBJ.objectNames.Count; i++)
            {
                ArrayList faces = (ArrayList)object_OBJ.ar_arFaceIndices[i];
                if (faces == null || faces.Count == 0)
                {
                    continue;
                }
                string name = saved ? My3DUtil.GetUniqueName(names, characterName + "_" + (string)object_OBJ.objectNames[i]) : characterName;
                BaseCharacterHolder characterHolder = this.ConvertOBJObjectToCharacterHolder(object_OBJ, i, name, smIn);
                if (AnimationStorer.SaveCharacterHolder(dsCharacterList, characterHolder, null, studioName, projectName, groupName, name, typeName, -1))
                {
                    names.Add(name);
                    saved = true;
                }
            }
            return saved;
        }
    }
}
