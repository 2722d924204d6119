/*
 * Builds and parses a fixed-size packet whose single block carries a session UUID and a 32-bit
 * flag word, 20 bytes in all. The parameterless constructor sets a low-frequency, reliable,
 * non-zerocoded header with ID 164 and creates the block; both parsing constructors chain to it
 * and then call FromBytes. Encoding writes the header, the block and any appended acks into one
 * array sized up front. The block also round-trips through an OSD map and prints into a text dump.
 */
using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
	/// <summary>
	/// This packet is sent from the simulator in response to a KickUser
	/// packet.
	/// </summary>
	public sealed class KickUserAckPacket : Packet
	{
		public KickUserAckPacket.UserInfoBlock UserInfo;
		public override int Length
		{
			get
			{
				// Header allowance only; with the 20-byte block this gives 30, and acks are added
				// only when encoding.
				int length = 10;
				if (UserInfo != null) { length += UserInfo.Length; }
				return length;
			}
		}
		public KickUserAckPacket()
		{
			HasVariableBlocks = false;
			Type = PacketType.KickUserAck;
			Header = new Header();
			Header.Frequency = PacketFrequency.Low;
			Header.ID = 164;
			Header.Reliable = true;
			Header.Zerocoded = false;
			UserInfo = new KickUserAckPacket.UserInfoBlock();
		}

		public KickUserAckPacket(byte[] bytes, ref int i) : this()
		{
			// packetEnd starts at the array's last index, so the packet is taken to fill the rest
			// of the array.
			int packetEnd = bytes.Length - 1;
			FromBytes(bytes, ref i, ref packetEnd, null);
		}

		public KickUserAckPacket(Header head, byte[] bytes, ref int i) : this()
		{
			int packetEnd = bytes.Length - 1;
			FromBytes(head, bytes, ref i, ref packetEnd);
		}

		public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
		{
			// If the parsed header is zerocoded and a scratch buffer was supplied, the payload is
			// expanded into zeroBuffer and read from there with the same offset i.
			Header.FromBytes(bytes, ref i, ref packetEnd);
			if (Header.Zerocoded && zeroBuffer != null)
			{
				packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
				bytes = zeroBuffer;
			}
			if (UserInfo == null)
			{
				UserInfo = new KickUserAckPacket.UserInfoBlock();
			}
			UserInfo.FromBytes(bytes, ref i);
		}

		public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
		{
			// The caller's already-parsed header replaces the default; no zero-decoding happens
			// here, so i must point at the payload in bytes that are already plain.
			Header = header;
			if (UserInfo == null)
			{
				UserInfo = new KickUserAckPacket.UserInfoBlock();
			}
			UserInfo.FromBytes(bytes, ref i);
		}

		public override byte[] ToBytes()
		{
			int length = 10;
			if (UserInfo != null) { length += UserInfo.Length; }
			// Four bytes per ack plus one count byte: two acks add 9, giving 39 in total.
			if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
			byte[] bytes = new byte[length];
			int i = 0;
			Header.ToBytes(bytes, ref i);
			if (UserInfo != null)
			{
				UserInfo.ToBytes(bytes, ref i);
			}
			if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
			return bytes;
		}

		public override byte[][] ToBytesMultiple()
		{
			return new byte[][] { ToBytes() };
		}

		public override bool UsesBufferPooling => true;

#pragma warning disable CS0672
		/// <summary>
		/// Same bytes as ToBytes written into a pooled array; size carries the encoded length
		/// separately from the array's length.
		/// </summary>
		public override byte[] ToBytes(IByteBufferPool pool, ref int size)
		{
			int length = 10;
			if (UserInfo != null) { length += UserInfo.Length; }
			if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
			size = length;
			byte[] bytes = pool.LeaseBytes(length);
			int i = 0;
			Header.ToBytes(bytes, ref i);
			if (UserInfo != null)
			{
				UserInfo.ToBytes(bytes, ref i);
			}
			if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
			return bytes;
		}
#pragma warning restore CS0672

		public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
		{
			// The pool is ignored; sizes are the lengths of the single array ToBytes produced.
			byte[][] arr = ToBytesMultiple();
			sizes = new int[arr.Length];
			for (int i = 0; i < arr.Length; i++) { sizes[i] = arr[i].Length; }
			return arr;
		}

		public override OSDMap PacketToOSD()
		{
			OSDMap body = new OSDMap();
			OSDArray UserInfoArray = new OSDArray(1);
			UserInfoArray.Add(UserInfo != null ? UserInfo.ToOSD() : new OSDMap());
			body["UserInfo"] = UserInfoArray;
			return body;
		}

		public override void PacketFromOSD(OSDMap _body)
		{
			OSD _tmpOSD;
			if (_body.TryGetValue("UserInfo", out _tmpOSD))
			{
				// Only the first array element is read; anything else leaves UserInfo untouched.
				if (_tmpOSD is OSDArray _Arr && _Arr.Count > 0 && _Arr[0] is OSDMap _map)
				{
					if (UserInfo == null)
					{
						UserInfo = new KickUserAckPacket.UserInfoBlock();
					}
					UserInfo.FromOSD(_map);
				}
			}
		}

		internal override void DecodePayload(ref StringBuilder _result)
		{
		string packetName = this.Type.ToString();
		_result.AppendFormat("{0,30}\n", "-- UserInfo --");
		if (UserInfo != null) { UserInfo.DecodeBlock(packetName, "UserInfo", ref _result); }

		}

		public sealed class UserInfoBlock : PacketBlock
		{
			public UUID SessionID;
			public uint Flags;
			public override int Length
			{
				get
				{
					// 16-byte SessionID plus 4-byte Flags; the block has no variable part.
					return 16 + 4;
				}
			}

			public UserInfoBlock()
			{
			}
			public UserInfoBlock(byte[] bytes, ref int i)
			{
				FromBytes(bytes, ref i);
			}
			public override void FromBytes(byte[] bytes, ref int i)
			{
				try {
					SessionID = new UUID(bytes, i); i += 16;
					// Four bytes assembled little-endian: FF 00 00 80 gives 0x800000FF.
					Flags = bytes[i++] + ((uint)bytes[i++] << 8) + ((uint)bytes[i++] << 16) + ((uint)bytes[i++] << 24);
				}
				catch (Exception)
				{
					// An array too short for the 20 bytes surfaces as MalformedDataException
					// rather than an index error.
					throw new MalformedDataException();
				}
			}

			public override void ToBytes(byte[] bytes, ref int i)
			{
				GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
				SessionID.ToBytes(bytes, i); i += 16;
				GeneratedEnsure.EnsureRemaining(bytes, i, 4, "Flags");
				Utils.UIntToBytes(Flags, bytes, i); i += 4;
			}
			public OSDMap ToOSD() {
				OSDMap Body = new OSDMap();
				Body["SessionID"] = OSD.FromUUID(SessionID);
				// Flags is stored as raw bytes, not a number, and FromOSD reverses it with
				// BytesToUInt.
				Body["Flags"] = OSD.FromBinary(Utils.UIntToBytes(Flags));
				return Body;
			}
			public void FromOSD(OSDMap _map) {
				OSD _tmp;
				if (_map.TryGetValue("SessionID", out _tmp)) { SessionID = _tmp.AsUUID(); }
				if (_map.TryGetValue("Flags", out _tmp)) {
					byte[] raw = _tmp.AsBinary();
					// Null or fewer than 4 bytes sets Flags to 0.
					Flags = raw != null && raw.Length >= 4 ? Utils.BytesToUInt(raw) : 0;
				}
			}
			internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
			{
			    string decoded;
			    // A special decoder keyed "KickUserAck.UserInfo.SessionID" may replace the default
			    // padded line.
			    if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".SessionID", this.SessionID, out decoded))
			    {
			        _result.AppendLine(decoded);
			    }
			    else
			    {
				    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", this.SessionID, "UUID");
			    }
			    if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Flags", this.Flags, out decoded))
			    {
			        _result.AppendLine(decoded);
			    }
			    else
			    {
				    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Flags", this.Flags, "uint");
			    }
			}
		}

	}
}
