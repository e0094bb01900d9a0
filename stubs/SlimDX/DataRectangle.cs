// Stands in for SlimDX.DataRectangle (SlimDX, the managed DirectX wrapper, can't be had here): a locked
// texture rectangle, its row pitch and the stream over its bytes.
namespace SlimDX
{
    public class DataRectangle
    {
        internal DataRectangle(int pitch, DataStream data)
        {
            Pitch = pitch;
            Data = data;
        }

        public int Pitch { get; set; }

        public DataStream Data { get; set; }
    }
}
