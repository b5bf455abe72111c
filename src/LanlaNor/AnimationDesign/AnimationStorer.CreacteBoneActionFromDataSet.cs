/*
 * Resolves a character's action, given by type, group and name, to a numeric ID from that
 * character's individual data set, then builds the bone action through the ID-based overload.
 */
using System.Security.Policy;
using System.Windows.Forms;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using SlimDX.Direct3D9;
using System.Data;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationStorer
    {
        private static BoneAction CreacteBoneActionFromDataSet(DataSet dsCharacterList, Character character,
            string actionType, string actionGroupName, string actionName,
            BaseGraphicWindow graphicWindow, BaseSoundManager soundManager)
        {
            System.Data.DataSet dsCharacterIndividual = GetCharacterIndividualDataSet(character.characterID);
            // If no row matches, -1 stays as the ID and is passed to the overload unchanged.
            int actionId = -1;

            foreach (System.Data.DataRow dr in dsCharacterIndividual.Tables["ActionTable"].Rows)
            {
                if (actionType == (string)dr["TypeName"] && actionGroupName == (string)dr["GroupName"] 
                    && actionName == (string)dr["Name"])
                {
                    // The loop has no break, so when several rows match, the last matching row's
                    // ID wins.
                    actionId = (int)dr["ID"];
                }

            }

            return CreacteBoneActionFromDataSet(dsCharacterList, dsCharacterIndividual, character,
                actionId, graphicWindow, soundManager, null, false, true);
        }
    }
}
