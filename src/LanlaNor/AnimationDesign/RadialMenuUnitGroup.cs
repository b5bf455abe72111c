/*
 * Names a group and can link it to one parent group.
 */
namespace LanlaNor.AnimationDesign {
    public class RadialMenuUnitGroup {
        public string name;
        /// <summary>
        /// Stays null unless set later, because the constructor only sets the name.
        /// </summary>
        public RadialMenuUnitGroup parent = null;
        public RadialMenuUnitGroup(string name) {
            this.name = name;
        }
    }

}
