/*
 * Fills a fixed dialog with the details of one animation. The constructor takes the character's
 * name from the list data set. It then finds the action row in the character's data set, or else
 * in the engage data set, and writes the labels. FindAction does the row search for both sources.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Shows an animation chosen in an export list: the character, the animation's type, group
    /// and name as stored in the library, and its ID. The animation is looked up in the
    /// character's action table, or in the engage action set for engage animations.
    /// </summary>
    public partial class AnimationPreviewForm : FrontOperationForm
    {
        public AnimationPreviewForm(DataSet dsCharacterList, DataSet dsEngage, DataSet dsCharacter, string typeName, string groupName, string animationName, int characterID)
        {
            this.InitializeComponent();
            string characterName = string.Empty;
            if (dsCharacterList != null && dsCharacterList.Tables["CharacterTable"] != null)
            {
                foreach (DataRow row in dsCharacterList.Tables["CharacterTable"].Rows)
                {
                    // Rows whose ID is not a boxed int are skipped. The loop never breaks, so with
                    // duplicate IDs the last row's name is shown, and an unknown ID leaves the
                    // name empty.
                    if (row["ID"] is int && (int)row["ID"] == characterID)
                    {
                        characterName = row["Name"] as string ?? string.Empty;
                    }
                }
            }
            DataRow actionRow = FindAction(dsCharacter, typeName, groupName, animationName);
            // The engage set is searched only when the character's own table has no match, so an
            // action found in both shows the character's ID.
            if (actionRow == null)
            {
                actionRow = FindAction(dsEngage, typeName, groupName, animationName);
            }
            this.Text = "Animation - " + animationName;
            this.lblCharacter.Text = "Character: " + characterName;
            this.lblType.Text = "Type: " + typeName;
            this.lblGroup.Text = "Group: " + groupName;
            this.lblName.Text = "Animation: " + animationName;
            this.lblID.Text = actionRow != null ? "ID: " + actionRow["ID"] : "Not found in the library";
        }

        private static DataRow FindAction(DataSet ds, string typeName, string groupName, string animationName)
        {
            if (ds == null || ds.Tables["ActionTable"] == null)
            {
                return null;
            }
            DataTable table = ds.Tables["ActionTable"];
            foreach (DataRow row in table.Rows)
            {
                // The first matching row wins. Type and group are compared only when their columns
                // exist, so a table without a TypeName column matches on name and group alone.
                if ((row["Name"] as string) == animationName
                    && (!table.Columns.Contains("TypeName") || (row["TypeName"] as string) == typeName)
                    && (!table.Columns.Contains("GroupName") || (row["GroupName"] as string) == groupName))
                {
                    return row;
                }
            }
            return null;
        }
    }
}
