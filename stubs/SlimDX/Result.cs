// Stands in for SlimDX.Result (SlimDX, the managed DirectX wrapper, can't be had here): an HRESULT.
namespace SlimDX
{
    public struct Result
    {
        private readonly int m_code;

        internal Result(int code)
        {
            m_code = code;
        }

        public bool IsFailure
        {
            get { return m_code < 0; }
        }
    }
}
