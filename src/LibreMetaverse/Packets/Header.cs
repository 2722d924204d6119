using System;
using System.Buffers.Binary;

namespace LibreMetaverse.Packets
{
    /// <summary>
    /// The header of a datagram: a flags byte, a big-endian sequence number,
    /// an extra-header length, then the message ID, whose size the frequency
    /// sets. Acknowledgements may follow the body: big-endian uints and, last,
    /// their count.
    /// </summary>
    public struct Header
    {
        public bool Reliable;
        public bool Resent;
        public bool Zerocoded;
        public bool AppendedAcks;
        public uint Sequence;
        public ushort ID;
        public PacketFrequency Frequency;
        /// <summary>Sequence numbers this datagram acknowledges</summary>
        public uint[] AckList;

        /// <summary>Count of header bytes for the frequency</summary>
        public int Length => Frequency == PacketFrequency.Low ? 10 : Frequency == PacketFrequency.Medium ? 8 : 7;

        /// <summary>Write the header; sets the appended-acks flag when AckList holds any</summary>
        public void ToBytes(byte[] bytes, ref int i)
        {
            GeneratedEnsure.EnsureRemaining(bytes, i, Length, "Header");
            byte flags = 0;
            if (Zerocoded) flags |= Helpers.MSG_ZEROCODED;
            if (Reliable) flags |= Helpers.MSG_RELIABLE;
            if (Resent) flags |= Helpers.MSG_RESENT;
            if (AckList != null && AckList.Length > 0) flags |= Helpers.MSG_APPENDED_ACKS;
            bytes[i++] = flags;
            BinaryPrimitives.WriteUInt32BigEndian(bytes.AsSpan(i), Sequence); i += 4;
            bytes[i++] = 0;

            switch (Frequency)
            {
                case PacketFrequency.High:
                    bytes[i++] = (byte)ID;
                    break;
                case PacketFrequency.Medium:
                    bytes[i++] = 0xFF;
                    bytes[i++] = (byte)ID;
                    break;
                default:
                    bytes[i++] = 0xFF;
                    bytes[i++] = 0xFF;
                    BinaryPrimitives.WriteUInt16BigEndian(bytes.AsSpan(i), ID); i += 2;
                    break;
            }
        }

        /// <summary>
        /// Read the header of a datagram, and the acks at its end. On return i
        /// is where the body starts once decoded, and packetEnd the last byte
        /// of the body.
        /// </summary>
        public void FromBytes(byte[] bytes, ref int i, ref int packetEnd)
        {
            try
            {
                int start = i;
                byte flags = bytes[i];
                Zerocoded = (flags & Helpers.MSG_ZEROCODED) != 0;
                Reliable = (flags & Helpers.MSG_RELIABLE) != 0;
                Resent = (flags & Helpers.MSG_RESENT) != 0;
                AppendedAcks = (flags & Helpers.MSG_APPENDED_ACKS) != 0;
                Sequence = BinaryPrimitives.ReadUInt32BigEndian(bytes.AsSpan(start + 1, 4));

                if (bytes[start + 6] != 0xFF)
                {
                    Frequency = PacketFrequency.High;
                    ID = bytes[start + 6];
                }
                else if (bytes[start + 7] != 0xFF)
                {
                    Frequency = PacketFrequency.Medium;
                    ID = bytes[start + 7];
                }
                else
                {
                    Frequency = PacketFrequency.Low;
                    // Zero-coded, an ID below 256 reads 00 01 (one zero) and its low byte
                    if (Zerocoded && bytes[start + 8] == 0 && bytes[start + 9] == 1)
                        ID = bytes[start + 10];
                    else
                        ID = BinaryPrimitives.ReadUInt16BigEndian(bytes.AsSpan(start + 8, 2));
                }
                i = start + Length;

                if (AppendedAcks)
                {
                    int count = bytes[packetEnd];
                    packetEnd -= count * 4 + 1;
                    AckList = new uint[count];
                    for (int a = 0; a < count; a++)
                        AckList[a] = BinaryPrimitives.ReadUInt32BigEndian(bytes.AsSpan(packetEnd + 1 + a * 4, 4));
                }
            }
            catch (Exception e) when (e is not MalformedDataException)
            {
                throw new MalformedDataException();
            }
        }

        /// <summary>Write AckList as appended acks: the sequence numbers, then their count</summary>
        public void AcksToBytes(byte[] bytes, ref int i)
        {
            GeneratedEnsure.EnsureRemaining(bytes, i, AckList.Length * 4 + 1, "AckList");
            foreach (uint ack in AckList)
            {
                BinaryPrimitives.WriteUInt32BigEndian(bytes.AsSpan(i), ack); i += 4;
            }
            bytes[i++] = (byte)AckList.Length;
        }
    }
}
