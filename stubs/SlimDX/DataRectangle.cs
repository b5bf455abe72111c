// Stand-in for SlimDX (root namespace): DataRectangle, a locked 2D region: its bytes and the
// number of bytes from one row to the next.
namespace SlimDX
{
    public class DataRectangle
    {
        public DataRectangle(int pitch, DataStream data)
        {
            this.Pitch = pitch;
            this.Data = data;
        }

        public int Pitch { get; private set; }
        public DataStream Data { get; private set; }
    }
}
