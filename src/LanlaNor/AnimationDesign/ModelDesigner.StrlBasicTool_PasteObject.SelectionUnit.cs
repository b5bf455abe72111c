using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StrlBasicTool_PasteObject
        {
            public partial class SelectionUnit
            {
                public StrlBasicTool_PasteObject op;
                public Component component;
                public Util.SubobjectSelectionUnit subobjectSelectionUnit;
                /// <summary>One SelectionGroup per group of the sub-object selection unit, in its order.</summary>
                public ArrayList selectionGroups = new ArrayList();
                /// <summary>Groups of individually selected polygons, used instead of selectionGroups when op.individualPolySelection is set.</summary>
                public ArrayList selectionPatches = new ArrayList();
                /// <summary>Copies morph from the first source to the second along the chain of groups.</summary>
                public bool transitionEnabled;
                /// <summary>Where along the chain the morph is centred, in percent (clamped to 1..99 by its user).</summary>
                public float transitionBias = 50f;
                /// <summary>The unit's object was removed; the unit is skipped.</summary>
                public bool IsRemoved;

                public SelectionUnit(StrlBasicTool_PasteObject op, Component component, Util.SubobjectSelectionUnit subobjectSelectionUnit)
                {
                    this.op = op;
                    this.component = component;
                    this.subobjectSelectionUnit = subobjectSelectionUnit;
                    if (subobjectSelectionUnit.selectionGroups != null)
                    {
                        foreach (Util.SubobjectSelectionGroup g in subobjectSelectionUnit.selectionGroups)
                        {
                            SelectionGroup selectionGroup = new SelectionGroup(g);
                            selectionGroup.index = selectionGroups.Count;
                            selectionGroups.Add(selectionGroup);
                        }
                    }
                }

                /// <summary>A transition needs at least two groups to run between.</summary>
                public void CheckTransitionalAbility()
                {
                    transitionEnabled = selectionGroups.Count > 1;
                }

                /// <summary>
                /// Ends the stringing: every instance gets its group's saved scale, and the values
                /// later edits start from are recorded.
                /// </summary>
                public void StringSelectionGroups_End()
                {
                    foreach (SelectionGroup selectionGroup in selectionGroups)
                    {
                        CharacterHolder chInstance = selectionGroup.g.chInstance;
                        if (chInstance == null)
                            continue;
                        chInstance.vInstanceScale = selectionGroup.vScaleSave;
                        selectionGroup.chInstance_instanceBaseMatrix_Ini = chInstance.instanceBaseMatrix;
                        selectionGroup.chInstance_vInstanceScale_Ini = chInstance.vInstanceScale;
                    }
                }
            }
        }
    }
}
