namespace LibreMetaverse.Interfaces
{
    /// <summary>
    /// A pool of byte buffers that packets encode into. The caller hands one
    /// in; the library holds none.
    /// </summary>
    public interface IByteBufferPool
    {
        /// <summary>A buffer of at least <paramref name="minimumLength"/> bytes</summary>
        byte[] LeaseBytes(int minimumLength);
    }
}
