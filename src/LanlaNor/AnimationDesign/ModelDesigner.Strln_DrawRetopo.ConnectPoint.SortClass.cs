using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class Strln_DrawRetopo
        {
            public partial class ConnectPoint
            {
                /// <summary>
                /// Orders connect points along their line, from its start to its end.
                /// </summary>
                public class SortClass : IComparer
                {
                    public int Compare(object left, object right)
                    {
                        return ((ConnectPoint)left).GetInLinePos().CompareTo(((ConnectPoint)right).GetInLinePos());
                    }
                }
            }
        }
    }
}
