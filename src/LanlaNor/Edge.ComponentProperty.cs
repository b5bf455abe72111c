using LanlaNor.AnimationDesign;

namespace LanlaNor
{
    public partial class Edge
    {
        /// <summary>
        /// The owning component typed as the designer's Component (same storage as BaseEdge.component).
        /// </summary>
        public new Component component
        {
            get { return (Component)base.component; }
            set { base.component = value; }
        }
    }
}
