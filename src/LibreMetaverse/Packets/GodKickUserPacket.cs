/*
 * Builds and parses a packet with one fixed block holding three UUIDs, a 32-bit flag word and a
 * byte field behind a 2-byte length prefix. The parameterless constructor sets a low-frequency,
 * reliable, non-zerocoded header with ID 165 and creates the block, and both parsing constructors
 * chain to it before calling FromBytes. Encoding sizes one array from a 10-byte header allowance,
 * the block's Length and any ack trailer, then writes header, block and acks in that order. The
 * block also round-trips through an OSD map and prints into a text dump through PacketDecoder.
 */
using System;
using System.Text;
using LibreMetaverse;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
	/// <summary>
	/// This packet tells the simulator to kick a user.
	/// </summary>
	public sealed class GodKickUserPacket : Packet
	{
		public GodKickUserPacket.UserInfoBlock UserInfo;
		public override int Length
		{
			get
			{
				// Ten bytes are set aside for the header; appended acks are not counted here and
				// are added only when the packet is encoded.
				int length = 10;
				if (UserInfo != null) { length += UserInfo.Length; }
				return length;
			}
		}
		public GodKickUserPacket()
		{
			HasVariableBlocks = false;
			Type = PacketType.GodKickUser;
			Header = new Header();
			Header.Frequency = PacketFrequency.Low;
			Header.ID = 165;
			Header.Reliable = true;
			Header.Zerocoded = false;
			UserInfo = new GodKickUserPacket.UserInfoBlock();
		}

		public GodKickUserPacket(byte[] bytes, ref int i) : this()
		{
			int packetEnd = bytes.Length - 1;
			FromBytes(bytes, ref i, ref packetEnd, null);
		}

		public GodKickUserPacket(Header head, byte[] bytes, ref int i) : this()
		{
			int packetEnd = bytes.Length - 1;
			FromBytes(head, bytes, ref i, ref packetEnd);
		}

		public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
		{
			// Header parsing advances i; for a zerocoded header with a scratch buffer, the payload
			// is expanded into zeroBuffer, which then stands in for bytes for the rest of the
			// read.
			Header.FromBytes(bytes, ref i, ref packetEnd);
			if (Header.Zerocoded && zeroBuffer != null)
			{
				packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
				bytes = zeroBuffer;
			}
			if (UserInfo == null)
			{
				UserInfo = new GodKickUserPacket.UserInfoBlock();
			}
			UserInfo.FromBytes(bytes, ref i);
		}

		/// <summary>
		/// For a header the caller has already parsed: i must point at the first payload byte, and
		/// no zero-decoding happens here, so bytes must already be plain.
		/// </summary>
		public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
		{
			Header = header;
			if (UserInfo == null)
			{
				UserInfo = new GodKickUserPacket.UserInfoBlock();
			}
			UserInfo.FromBytes(bytes, ref i);
		}

		public override byte[] ToBytes()
		{
			int length = 10;
			if (UserInfo != null) { length += UserInfo.Length; }
			// The ack trailer takes 4 bytes per ack plus one count byte, so three acks add 13
			// bytes.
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
		/// Same layout as ToBytes, written into a leased array; size receives the encoded length
		/// apart from the array's own length.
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
				// Only the first element is read; a missing key, a non-array value or an empty
				// array leaves UserInfo as it was.
				if (_tmpOSD is OSDArray _Arr && _Arr.Count > 0 && _Arr[0] is OSDMap _map)
				{
					if (UserInfo == null)
					{
						UserInfo = new GodKickUserPacket.UserInfoBlock();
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

		/// <summary>
		/// Wire layout: GodID, GodSessionID and AgentID at 16 bytes each, KickFlags at 4 bytes,
		/// then a 2-byte length followed by the Reason bytes.
		/// </summary>
		public sealed class UserInfoBlock : PacketBlock
		{
			public UUID GodID;
			public UUID GodSessionID;
			public UUID AgentID;
			public uint KickFlags;
			public byte[] Reason;
			public override int Length
			{
				get
				{
					// 52 is three 16-byte UUIDs plus the 4-byte flag word, and 2 more hold
					// Reason's length prefix; a 10-byte Reason gives 64.
					int length = 52;
					length += 2;
					if (Reason != null) { length += Reason.Length; }
					return length;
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
					GodID = new UUID(bytes, i); i += 16;
					GodSessionID = new UUID(bytes, i); i += 16;
					AgentID = new UUID(bytes, i); i += 16;
					// Little-endian: the bytes 01 02 00 00 give 0x0201, which is 513.
					KickFlags = bytes[i++] + ((uint)bytes[i++] << 8) + ((uint)bytes[i++] << 16) + ((uint)bytes[i++] << 24);
					// The 16-bit length is also little-endian; this local shadows the Length
					// property inside the method.
					int Length = bytes[i++] + (bytes[i++] << 8);
					// A zero length gives an empty array rather than null, so Reason is never null
					// after a successful read.
					if(Length > 0) {
						Reason = new byte[Length];
						Buffer.BlockCopy(bytes, i, Reason, 0, Length); i += Length;
					} else { Reason = Array.Empty<byte>(); }
				}
				catch (Exception)
				{
					// Any failure, such as reading past the end of a short array, surfaces as
					// MalformedDataException.
					throw new MalformedDataException();
				}
			}

			public override void ToBytes(byte[] bytes, ref int i)
			{
				GeneratedEnsure.EnsureRemaining(bytes, i, 16, "GodID");
				GodID.ToBytes(bytes, i); i += 16;
				GeneratedEnsure.EnsureRemaining(bytes, i, 16, "GodSessionID");
				GodSessionID.ToBytes(bytes, i); i += 16;
				GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
				AgentID.ToBytes(bytes, i); i += 16;
				GeneratedEnsure.EnsureRemaining(bytes, i, 4, "KickFlags");
				Utils.UIntToBytes(KickFlags, bytes, i); i += 4;
				if (Reason != null) {
					GeneratedEnsure.EnsureRemaining(bytes, i, 2 + Reason.Length, "Reason");
					// The length prefix is written low byte first: a 300-byte Reason gives 0x2C
					// then 0x01.
					bytes[i++] = (byte)(Reason.Length % 256);
					bytes[i++] = (byte)((Reason.Length >> 8) % 256);
					Buffer.BlockCopy(Reason, 0, bytes, i, Reason.Length); i += Reason.Length;
				} else {
					// A null Reason is written as a zero length, which FromBytes reads back as an
					// empty array.
					GeneratedEnsure.EnsureRemaining(bytes, i, 2, "Reason");
					bytes[i++] = 0;
					bytes[i++] = 0;
				}
			}
			public OSDMap ToOSD() {
				OSDMap Body = new OSDMap();
				Body["GodID"] = OSD.FromUUID(GodID);
				Body["GodSessionID"] = OSD.FromUUID(GodSessionID);
				Body["AgentID"] = OSD.FromUUID(AgentID);
				Body["KickFlags"] = OSD.FromBinary(Utils.UIntToBytes(KickFlags));
				Body["Reason"] = Reason != null ? OSD.FromBinary(Reason) : OSD.FromBinary(Array.Empty<byte>());
				return Body;
			}
			public void FromOSD(OSDMap _map) {
				OSD _tmp;
				if (_map.TryGetValue("GodID", out _tmp)) { GodID = _tmp.AsUUID(); }
				if (_map.TryGetValue("GodSessionID", out _tmp)) { GodSessionID = _tmp.AsUUID(); }
				if (_map.TryGetValue("AgentID", out _tmp)) { AgentID = _tmp.AsUUID(); }
				if (_map.TryGetValue("KickFlags", out _tmp)) {
					byte[] raw = _tmp.AsBinary();
					// A value that is null or shorter than 4 bytes sets KickFlags to 0.
					KickFlags = raw != null && raw.Length >= 4 ? Utils.BytesToUInt(raw) : 0;
				}
				if (_map.TryGetValue("Reason", out _tmp)) {
					// A string value is converted with StringToBytes; any other type goes through
					// AsBinary, with null replaced by an empty array.
					Reason = _tmp.Type != OSDType.String ? _tmp.AsBinary() ?? Array.Empty<byte>() : Utils.StringToBytes(_tmp.AsString()); }
			}
			internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
			{
			    string decoded;
			    // A special decoder registered under "packet.block.field" may supply the whole
			    // line; otherwise the name is right-aligned in 30 columns and the value
			    // left-aligned in 40, followed by its type.
			    if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GodID", this.GodID, out decoded))
			    {
			        _result.AppendLine(decoded);
			    }
			    else
			    {
				    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GodID", this.GodID, "UUID");
			    }
			    if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".GodSessionID", this.GodSessionID, out decoded))
			    {
			        _result.AppendLine(decoded);
			    }
			    else
			    {
				    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "GodSessionID", this.GodSessionID, "UUID");
			    }
			    if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AgentID", this.AgentID, out decoded))
			    {
			        _result.AppendLine(decoded);
			    }
			    else
			    {
				    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", this.AgentID, "UUID");
			    }
			    if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".KickFlags", this.KickFlags, out decoded))
			    {
			        _result.AppendLine(decoded);
			    }
			    else
			    {
				    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "KickFlags", this.KickFlags, "uint");
			    }
			    if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".Reason", this.Reason, out decoded))
			    {
			        _result.AppendLine(decoded);
			    }
			    else
			    {
				    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Reason", Utils.BytesToString(this.Reason ?? Array.Empty<byte>()), "String");
			    }
			}
		}

	}
}
