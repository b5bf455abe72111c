using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class RadialMenuManager
        {
            /// <summary>
            /// Adds the radial menus to list: the top-level menus, and with includeChildMenus also
            /// the child menus their items open, each once.
            /// </summary>
            public void RetrieveRadialMenus(ArrayList list, bool includeChildMenus)
            {
                foreach (RadialMenuUnit unit in menuUnits)
                {
                    AddRadialMenu(list, unit, includeChildMenus);
                }
            }

            private static void AddRadialMenu(ArrayList list, RadialMenuUnit unit, bool includeChildMenus)
            {
                if (unit == null || list.Contains(unit)) return;
                list.Add(unit);
                if (!includeChildMenus) return;
                foreach (RadialMenuUnit.RadialMenuItem item in unit.radialMenuItems)
                {
                    AddRadialMenu(list, item.childMenu, true);
                }
                foreach (RadialMenuUnit.RadialMenuItem item in unit.linearMenuItems)
                {
                    AddRadialMenu(list, item.childMenu, true);
                }
            }
        }
    }
}
