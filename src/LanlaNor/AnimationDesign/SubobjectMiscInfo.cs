/*
 * Plain record pairing an integer id with an integer order number.
 */
namespace LanlaNor.AnimationDesign
{
    public class SubobjectMiscInfo
    {
        public int id;
        public int orderNum;
    }
}
