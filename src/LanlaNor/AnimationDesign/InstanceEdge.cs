/*
 * Pairs a source Edge with the Component given to the base; the comparer reads geometry from the
 * edge and screen info from the component.
 */
using System.Windows.Forms;
using System.Web.Services;
using LanlaNor.AnimationDesign;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public class InstanceEdge : BaseEdge
    {
 //constructors
        public InstanceEdge(Component component, Edge edge)
            : base(component)
        {
            this.edge = edge;
        }

 //private data
        public Edge edge;
    }
}
