/*
 * Holds one fixed block of dwell statistics in a low-frequency, reliable, non-zerocoded packet,
 * and converts it to and from wire bytes, OSD maps and a readable text dump. Decoding reads or
 * takes a header, then hands the following bytes to the nested block at the same offset. Encoding
 * sizes one buffer as a fixed 10 plus the block length plus any trailing acks, then writes header,
 * block and acks in that order. The nested block owns the field layout, and the OSD form wraps it
 * in a one-element array under "DwellInfo".
 */
using System;
using LibreMetaverse.StructuredData;
using LibreMetaverse.Interfaces;

namespace LibreMetaverse.Packets
{
	#region Log Dwell Time Packet
	public sealed class LogDwellTimePacket : Packet
	{
		/// <summary>Stats for the time spent in this sim</summary>
		public DwellInfoBlock DwellInfo;

		public override int Length
		{
			get
			{
				// Acks are not counted here, unlike ToBytes; e.g. with a 5-byte SimName the block
				// is 52 and this returns 62.
				int length = 10;
				if (this.DwellInfo != null) { length += this.DwellInfo.Length; }
				return length;
			}
		}
		/// <summary>Default constructor</summary>
		public LogDwellTimePacket()
		{
			// The default constructor also creates DwellInfo, so a freshly built packet encodes a
			// full block even before any field is set.
			this.HasVariableBlocks = false;
			this.Type = PacketType.LogDwellTime;
			this.Header = new Header();
			this.Header.Frequency = PacketFrequency.Low;
			this.Header.ID = 18;
			this.Header.Reliable = true;
			this.Header.Zerocoded = false;
			this.DwellInfo = new DwellInfoBlock();
		}

		/// <summary>Constructor, builds packet from raw bytes</summary>
		/// <param name="bytes">raw bytes</param>
		/// <param name="i">offset position to start read</param>
		public LogDwellTimePacket(byte[] bytes, ref int i) : this()
		{
			// packetEnd is the last valid index of the whole array; passing a null zero buffer
			// means a zerocoded payload is read as is, without decoding.
			int packetEnd = bytes.Length - 1;
			FromBytes(bytes, ref i, ref packetEnd, null);
		}

		/// <summary>Constructor, builds packet from raw bytes</summary>
		/// <param name="head">packet header</param>
		/// <param name="bytes">raw bytes</param>
		/// <param name="i">offset position to start read</param>
		public LogDwellTimePacket(Header head, byte[] bytes, ref int i) : this()
		{
			int packetEnd = bytes.Length - 1;
			FromBytes(head, bytes, ref i, ref packetEnd);
		}

		public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
		{
			this.Header.FromBytes(bytes, ref i, ref packetEnd);
			// Zero-decoding runs only when the header flag is set and the caller supplies a
			// buffer; bytes is then swapped so the block reads the decoded data from the same
			// offset i.
			if (this.Header.Zerocoded && zeroBuffer != null)
			{
				// ZeroDecode is handed an exclusive end (last index + 1), and its result minus one
				// turns back into a last index.
				packetEnd = Helpers.ZeroDecode(bytes, (packetEnd + 1), zeroBuffer) - 1;
				bytes = zeroBuffer;
			}
			if (this.DwellInfo == null) { this.DwellInfo = new DwellInfoBlock(); }
			this.DwellInfo.FromBytes(bytes, ref i);
		}

		/// <summary>
		/// The caller has already parsed the header, so bytes must be plain from i onward;
		/// packetEnd is not used and no zero-decoding is done.
		/// </summary>
		public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
		{
			this.Header = header;
			if (this.DwellInfo == null) { this.DwellInfo = new DwellInfoBlock(); }
			this.DwellInfo.FromBytes(bytes, ref i);
		}

		public override byte[] ToBytes()
		{
			int length = 10;
			if (this.DwellInfo != null) { length += this.DwellInfo.Length; }
			// Each ack adds 4 bytes, plus one extra byte once any are present, so 3 acks add 13.
			if (this.Header.AckList != null && this.Header.AckList.Length > 0)
			{ length += (this.Header.AckList.Length * 4) + 1; }
			byte[] bytes = new byte[length];
			int i = 0;
			// Order matters: the header is written first, the block next, and the acks last, after
			// the body.
			this.Header.ToBytes(bytes, ref i);
			if (this.DwellInfo != null) { this.DwellInfo.ToBytes(bytes, ref i); }
			if (this.Header.AckList != null && this.Header.AckList.Length > 0)
			{ this.Header.AcksToBytes(bytes, ref i); }
			return bytes;
		}
		
		/// <summary>
		/// A single fixed block always fits in one buffer, so this wraps ToBytes.
		/// </summary>
		public override byte[][] ToBytesMultiple() { return new[] { ToBytes() }; }

		/// <summary>Packet supports buffer pooling for encoding</summary>
		public override bool UsesBufferPooling => true;

		/// <summary>Packet to byte array with byte array pooling</summary>
		/// <param name="pool">Instance of <see cref="IByteBufferPool"/> to use</param>
		/// <param name="size">Length of encoded data</param>
		/// <returns>Encoded data buffer, which must not be returned to the pool</returns>
		public override byte[] ToBytes(IByteBufferPool pool, ref int size)
		{
			int length = 10;
			if (this.DwellInfo != null) { length += this.DwellInfo.Length; }
			if (this.Header.AckList != null && this.Header.AckList.Length > 0)
			{ length += (this.Header.AckList.Length * 4) + 1; }
		
            // size carries the encoded length, so callers use it instead of the leased array's
            // Length.
            size = length;
            byte[] bytes = pool.LeaseBytes(length);

            int i = 0;
			this.Header.ToBytes(bytes, ref i);
			if (this.DwellInfo != null) { this.DwellInfo.ToBytes(bytes, ref i); }
			if (this.Header.AckList != null && this.Header.AckList.Length > 0)
			{ this.Header.AcksToBytes(bytes, ref i); }
			return bytes;
		}

		/// <summary>Packet to byte array with byte array pooling</summary>
		/// <param name="pool">Instance of <see cref="IByteBufferPool"/> to use</param>
		/// <param name="sizes">Lengths of encoded data</param>
		/// <returns>Encoded data buffers, which must not be returned to the pool</returns>
		public override byte[][] ToBytesMultiple(IByteBufferPool pool, out int[] sizes)
		{
			// The pool is not used here; buffers come from ToBytesMultiple, and each size is that
			// array's length.
			byte[][] data = ToBytesMultiple();

            sizes = new int[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                sizes[i] = data[i].Length;
            }

            return data;
		}

		public override OSDMap PacketToOSD()
		{
			var body = new OSDMap();
			var dwellinfo = new OSDArray(1);
			// A null block still yields a one-element array holding an empty map, so the OSD shape
			// stays stable.
			dwellinfo.Add(this.DwellInfo != null ? this.DwellInfo.ToOSD() : new OSDMap());
			body["DwellInfo"] = dwellinfo;
			return body;
		}

		public override void PacketFromOSD(OSDMap _body)
		{
			// The block is updated only when the key holds a non-empty array whose first item is a
			// map; otherwise DwellInfo is left as it was, and extra items are ignored.
			if (_body.TryGetValue("DwellInfo", out var tmp_dwellinfo) && tmp_dwellinfo is OSDArray arr_dwellinfo && arr_dwellinfo.Count > 0 && arr_dwellinfo[0] is OSDMap map_dwellinfo) {
				if (this.DwellInfo == null) { this.DwellInfo = new DwellInfoBlock(); }
				this.DwellInfo.FromOSD(map_dwellinfo);
			}
		}

		internal override void DecodePayload(ref System.Text.StringBuilder _result)
		{
			var pktName = Type.ToString();
			_result.AppendFormat("{0,30}\n", "-- DwellInfo --");
			// The section heading is printed even when DwellInfo is null; only the field rows are
			// skipped.
			this.DwellInfo?.DecodeBlock(pktName, "DwellInfo", ref _result);
		}
		#region DwellInfo
		public sealed class DwellInfoBlock : PacketBlock
		{
			public UUID AgentID;
			public UUID SessionID;
			public float Duration;
			public byte[] SimName;
			public uint RegionX;
			public uint RegionY;
			public byte AvgAgentsInView;
			public byte AvgViewerFPS;

			public override int Length {
				get
				{
					// Fixed part: two 16-byte UUIDs, three 4-byte values and two single bytes, 46
					// in all.
					int length = 16 + 16 + 4 + 4 + 4 + 1 + 1;
					// One length-prefix byte is always counted, so a null name costs 47 and a
					// 5-byte name 52.
					++length; if(this.SimName != null) { length += this.SimName.Length; }
					return length;
				}
			}

			public DwellInfoBlock() { }

			public DwellInfoBlock(byte[] bytes, ref int i) { FromBytes(bytes,ref i); }

			public override void FromBytes(byte[] bytes, ref int i)
			{
				// Any out-of-range read surfaces as MalformedDataException; i may already have
				// moved past the fields read before the failure.
				try {
					this.AgentID = new UUID(bytes, i); i += 16;
					this.SessionID = new UUID(bytes, i); i += 16;
					this.Duration = Utils.BytesToFloat(bytes, i); i += 4;
					// The name length is a single byte, so at most 255 bytes are read; a zero
					// length gives an empty array, not null.
					int SimNameLength = bytes[i++];
					if(SimNameLength > 0) {
						this.SimName = new byte[SimNameLength];
						Buffer.BlockCopy(bytes, i, this.SimName, 0, SimNameLength);
						i += SimNameLength;
					} else { this.SimName = Array.Empty<byte>(); }
					// Bytes are assembled low byte first: 00 01 00 00 gives 256.
					this.RegionX = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
					this.RegionY = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
					this.AvgAgentsInView = bytes[i++];
					this.AvgViewerFPS = bytes[i++];
				} catch(Exception) { throw new MalformedDataException(); }
			}

			public override void ToBytes(byte[] bytes, ref int i)
			{
				// Each field is checked for room before it is written, so a short buffer fails
				// naming the field.
				GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
				this.AgentID.ToBytes(bytes, i); i += 16;
				GeneratedEnsure.EnsureRemaining(bytes, i, 16, "SessionID");
				this.SessionID.ToBytes(bytes, i); i += 16;
				GeneratedEnsure.EnsureRemaining(bytes, i, 4, "Duration");
				Utils.FloatToBytes(this.Duration, bytes, i); i += 4;
				// A null SimName is written as a lone zero prefix, which FromBytes reads back as
				// an empty array.
				if (this.SimName != null) {
					GeneratedEnsure.EnsureRemaining(bytes, i, 1 + this.SimName.Length, "SimName");
					bytes[i++] = (byte)this.SimName.Length;
					Buffer.BlockCopy(this.SimName, 0, bytes, i, this.SimName.Length);
					i += this.SimName.Length;
				} else {
					GeneratedEnsure.EnsureRemaining(bytes, i, 1, "SimName");
					bytes[i++] = 0;
				}
				GeneratedEnsure.EnsureRemaining(bytes, i, 4, "RegionX");
				Utils.UIntToBytes(this.RegionX, bytes, i); i += 4;
				GeneratedEnsure.EnsureRemaining(bytes, i, 4, "RegionY");
				Utils.UIntToBytes(this.RegionY, bytes, i); i += 4;
				GeneratedEnsure.EnsureRemaining(bytes, i, 1, "AvgAgentsInView");
				bytes[i++] = this.AvgAgentsInView;
				GeneratedEnsure.EnsureRemaining(bytes, i, 1, "AvgViewerFPS");
				bytes[i++] = this.AvgViewerFPS;
			}

			public OSDMap ToOSD()
			{
				// RegionX and RegionY go out as 4-byte binaries rather than integers, and FromOSD
				// reads them back the same way; a null SimName becomes empty binary.
				return new OSDMap{
					["AgentID"] = OSD.FromUUID(this.AgentID),
					["SessionID"] = OSD.FromUUID(this.SessionID),
					["Duration"] = OSD.FromReal(this.Duration),
					["SimName"] = (this.SimName != null) ? OSD.FromBinary(this.SimName) : OSD.FromBinary(Array.Empty<byte>()),
					["RegionX"] = OSD.FromBinary(Utils.UIntToBytes(this.RegionX)),
					["RegionY"] = OSD.FromBinary(Utils.UIntToBytes(this.RegionY)),
					["AvgAgentsInView"] = OSD.FromInteger(this.AvgAgentsInView),
					["AvgViewerFPS"] = OSD.FromInteger(this.AvgViewerFPS)
				};
			}

			public void FromOSD(OSDMap _map)
			{
				// Each field changes only when its key is present; missing keys keep the current
				// values.
				if (_map.TryGetValue("AgentID", out var tmp_AgentID)) {
					this.AgentID = tmp_AgentID.AsUUID();
				}
				if (_map.TryGetValue("SessionID", out var tmp_SessionID)) {
					this.SessionID = tmp_SessionID.AsUUID();
				}
				if (_map.TryGetValue("Duration", out var tmp_Duration)) {
					this.Duration = (float)tmp_Duration.AsReal();
				}
				if (_map.TryGetValue("SimName", out var tmp_SimName)) {
					// A string value is turned into bytes via Utils.StringToBytes; any other type
					// is read as binary, with null becoming an empty array.
					this.SimName = tmp_SimName.Type != OSDType.String ? (tmp_SimName.AsBinary() ?? Array.Empty<byte>()) : Utils.StringToBytes(tmp_SimName.AsString());
				}
				if (_map.TryGetValue("RegionX", out var tmp_RegionX)) {
					byte[] bytes_RegionX = tmp_RegionX.AsBinary();
					// A null or shorter-than-4-byte value sets the coordinate to 0, not leaving it
					// unchanged.
					this.RegionX = (bytes_RegionX != null && bytes_RegionX.Length >= 4) ? Utils.BytesToUInt(bytes_RegionX) : 0;
				}
				if (_map.TryGetValue("RegionY", out var tmp_RegionY)) {
					byte[] bytes_RegionY = tmp_RegionY.AsBinary();
					this.RegionY = (bytes_RegionY != null && bytes_RegionY.Length >= 4) ? Utils.BytesToUInt(bytes_RegionY) : 0;
				}
				if (_map.TryGetValue("AvgAgentsInView", out var tmp_AvgAgentsInView)) {
					// The cast keeps only the low 8 bits, so 300 becomes 44.
					this.AvgAgentsInView = (byte)tmp_AvgAgentsInView.AsInteger();
				}
				if (_map.TryGetValue("AvgViewerFPS", out var tmp_AvgViewerFPS)) {
					this.AvgViewerFPS = (byte)tmp_AvgViewerFPS.AsInteger();
				}
			}

			internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
			{
				// TrySpecialDecode is keyed by a "packet.block.field" path; when it produces text,
				// that line replaces the default padded row of name, value and type.
				if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AgentID", this.AgentID, out var strAgentID)) {
					_result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", this.AgentID, "UUID");
				} else { _result.AppendLine(strAgentID); }
				if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SessionID", this.SessionID, out var strSessionID)) {
					_result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SessionID", this.SessionID, "UUID");
				} else { _result.AppendLine(strSessionID); }
				if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.Duration", this.Duration, out var strDuration)) {
					_result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "Duration", this.Duration, "float");
				} else { _result.AppendLine(strDuration); }
				if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SimName", this.SimName, out var strSimName)) {
					// SimName is shown as text, and a null name prints as empty.
					_result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SimName", Utils.BytesToString(this.SimName ?? Array.Empty<byte>()), "String");
				} else { _result.AppendLine(strSimName); }
				if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.RegionX", this.RegionX, out var strRegionX)) {
					_result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RegionX", this.RegionX, "uint");
				} else { _result.AppendLine(strRegionX); }
				if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.RegionY", this.RegionY, out var strRegionY)) {
					_result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RegionY", this.RegionY, "uint");
				} else { _result.AppendLine(strRegionY); }
				if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AvgAgentsInView", this.AvgAgentsInView, out var strAvgAgentsInView)) {
					_result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AvgAgentsInView", this.AvgAgentsInView, "byte");
				} else { _result.AppendLine(strAvgAgentsInView); }
				if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.AvgViewerFPS", this.AvgViewerFPS, out var strAvgViewerFPS)) {
					_result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AvgViewerFPS", this.AvgViewerFPS, "byte");
				} else { _result.AppendLine(strAvgViewerFPS); }
			}
		}
		#endregion DwellInfo
	}
	#endregion Log Dwell Time Packet
}
