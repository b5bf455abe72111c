/*
 * Holds a polygon texture group's name and an index that starts at zero; ToString returns the
 * name, so the group displays by it.
 */
namespace LanlaNor
{
    // ****
    // *** class PolygonTextureGroup
    // ***

    public class PolygonTextureGroup
    {
        // *** constructor
        public PolygonTextureGroup(string groupName)
        {
            this.groupName = groupName;
        }

        // *** to short string
        public override string ToString()
        {
            return groupName;
        }

        // *** group name
        public string groupName;
        public int index = 0;
    }

}
