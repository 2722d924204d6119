namespace LibreMetaverse
{
    /// <summary>
    /// Protocol constants and the zero-coding of datagrams
    /// </summary>
    public static class Helpers
    {
        /// <summary>Header flag: the datagram body is zero-coded</summary>
        public const byte MSG_ZEROCODED = 0x80;
        /// <summary>Header flag: the sender wants an acknowledgement</summary>
        public const byte MSG_RELIABLE = 0x40;
        /// <summary>Header flag: the datagram is sent again</summary>
        public const byte MSG_RESENT = 0x20;
        /// <summary>Header flag: acknowledgements follow the body</summary>
        public const byte MSG_APPENDED_ACKS = 0x10;

        /// <summary>
        /// Decode a zero-coded datagram: after the 6-byte header, a zero byte
        /// is followed by the count of zeros it stands for
        /// </summary>
        /// <param name="src">The zero-coded datagram</param>
        /// <param name="srclen">Count of bytes of src to decode</param>
        /// <param name="dest">Buffer the decoded datagram is written to</param>
        /// <returns>The decoded length</returns>
        /// <exception cref="Packets.MalformedDataException">A zero has no count byte
        /// before srclen, or the zeros do not fit in dest</exception>
        public static int ZeroDecode(byte[] src, int srclen, byte[] dest)
        {
            // Precondition: srclen is at most src.Length and dest holds at least min(6, srclen)
            // bytes, because the header copy below does not check dest.
            int zerolen = 0;
            int i = 0;
            // The 6-byte header is copied as it is, so a zero byte there is not expanded and takes
            // no count byte.
            for (; i < 6 && i < srclen; i++)
                dest[zerolen++] = src[i];

            for (; i < srclen; i++)
            {
                if (src[i] == 0x00)
                {
                    // Test i + 1 first so the count byte is never read at or past srclen. The
                    // check comes before any writes, so dest is not overrun. Example: 0x00 0x03
                    // writes three zeros, and 0x00 0x00 writes none.
                    if (i + 1 >= srclen || zerolen + src[i + 1] > dest.Length)
                        throw new Packets.MalformedDataException();
                    for (byte j = 0; j < src[i + 1]; j++)
                        dest[zerolen++] = 0x00;
                    // Skip the count byte that was just used.
                    i++;
                }
                else
                {
                    if (zerolen >= dest.Length)
                        throw new Packets.MalformedDataException();
                    dest[zerolen++] = src[i];
                }
            }
            // Example: a header followed by 05 00 02 07 decodes to the header plus 05 00 00 07, so
            // the result is 10.
            return zerolen;
        }
    }
}
