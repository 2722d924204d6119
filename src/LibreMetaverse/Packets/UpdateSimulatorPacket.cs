/*
 * Encodes and decodes a message carrying one block of region data. The block holds a region UUID,
 * a name as raw bytes with a one-byte length prefix, a 32-bit unsigned estate number and one
 * access byte. The packet class sizes buffers as 10 header bytes plus the block and any acks,
 * writes header, block and acks in that order, and reads the block after the header. Because the
 * name varies in length, the block's Length depends on SimName, and every encoder relies on it
 * matching what ToBytes writes. The same block also maps to and from LLSD and renders as text
 * through PacketDecoder.
 */
using System;
using LibreMetaverse.StructuredData;
using LibreMetaverse.Interfaces;

namespace LibreMetaverse.Packets
{
	#region Update Simulator Packet
	public sealed class UpdateSimulatorPacket : Packet
	{
		/// <summary>simulator and grid information is returned here</summary>
		public SimulatorInfoBlock SimulatorInfo;

		public override int Length
		{
			get
			{
				// With a 5-byte SimName the total is 10 + 16 + 1 + 5 + 4 + 1 = 37.
				int length = 10;
				if (this.SimulatorInfo != null) { length += this.SimulatorInfo.Length; }
				return length;
			}
		}
		/// <summary>Default constructor</summary>
		public UpdateSimulatorPacket()
		{
			// Low frequency with ID 17, reliable and not zero-coded. The block starts non-null
			// with a null SimName, which encodes as a single zero length byte.
			this.HasVariableBlocks = false;
			this.Type = PacketType.UpdateSimulator;
			this.Header = new Header();
			this.Header.Frequency = PacketFrequency.Low;
			this.Header.ID = 17;
			this.Header.Reliable = true;
			this.Header.Zerocoded = false;
			this.SimulatorInfo = new SimulatorInfoBlock();
		}

		/// <summary>Constructor, builds packet from raw bytes</summary>
		/// <param name="bytes">raw bytes</param>
		/// <param name="i">offset position to start read</param>
		public UpdateSimulatorPacket(byte[] bytes, ref int i) : this()
		{
			// packetEnd is the index of the last byte. A null zeroBuffer means no zero-decoding is
			// done here, so bytes must already be decoded.
			int packetEnd = bytes.Length - 1;
			FromBytes(bytes, ref i, ref packetEnd, null);
		}

		/// <summary>Constructor, builds packet from raw bytes</summary>
		/// <param name="head">packet header</param>
		/// <param name="bytes">raw bytes</param>
		/// <param name="i">offset position to start read</param>
		public UpdateSimulatorPacket(Header head, byte[] bytes, ref int i) : this()
		{
			int packetEnd = bytes.Length - 1;
			FromBytes(head, bytes, ref i, ref packetEnd);
		}

		public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
		{
			this.Header.FromBytes(bytes, ref i, ref packetEnd);
			// Zerocoded here is the flag just read from the wire, not the false set by the
			// constructor, so a zero-coded datagram is still expanded when a zeroBuffer is given.
			// The new packetEnd is ZeroDecode's result less one, and reading continues in
			// zeroBuffer at the same i.
			if (this.Header.Zerocoded && zeroBuffer != null)
			{
				packetEnd = Helpers.ZeroDecode(bytes, (packetEnd + 1), zeroBuffer) - 1;
				bytes = zeroBuffer;
			}
			if (this.SimulatorInfo == null) { this.SimulatorInfo = new SimulatorInfoBlock(); }
			this.SimulatorInfo.FromBytes(bytes, ref i);
		}

		public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
		{
			// Replaces the header wholesale with the caller's. packetEnd is unused, and bytes must
			// already be decoded.
			this.Header = header;
			if (this.SimulatorInfo == null) { this.SimulatorInfo = new SimulatorInfoBlock(); }
			this.SimulatorInfo.FromBytes(bytes, ref i);
		}

		public override byte[] ToBytes()
		{
			// Sized as Length is, plus four bytes per ack and one extra byte, so 3 acks add 13.
			int length = 10;
			if (this.SimulatorInfo != null) { length += this.SimulatorInfo.Length; }
			if (this.Header.AckList != null && this.Header.AckList.Length > 0)
			{ length += (this.Header.AckList.Length * 4) + 1; }
			byte[] bytes = new byte[length];
			int i = 0;
			this.Header.ToBytes(bytes, ref i);
			if (this.SimulatorInfo != null) { this.SimulatorInfo.ToBytes(bytes, ref i); }
			if (this.Header.AckList != null && this.Header.AckList.Length > 0)
			{ this.Header.AcksToBytes(bytes, ref i); }
			return bytes;
		}
		
		/// <summary>
		/// The whole encoding is one array; nothing splits it at MTU, even when a long SimName and
		/// many acks enlarge it.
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
			if (this.SimulatorInfo != null) { length += this.SimulatorInfo.Length; }
			if (this.Header.AckList != null && this.Header.AckList.Length > 0)
			{ length += (this.Header.AckList.Length * 4) + 1; }

            // size is the count of bytes used. The leased array's length is up to the pool, so
            // only the first size bytes are the packet.
            size = length;
            byte[] bytes = pool.LeaseBytes(length);

            int i = 0;
			this.Header.ToBytes(bytes, ref i);
			if (this.SimulatorInfo != null) { this.SimulatorInfo.ToBytes(bytes, ref i); }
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
			// The pool is not used. The arrays come through ToBytesMultiple from ToBytes, which
			// allocates them with new, so each size is simply the array's length.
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
			var simulatorinfo = new OSDArray(1);
			// A null block still yields a one-element array holding an empty map.
			simulatorinfo.Add(this.SimulatorInfo != null ? this.SimulatorInfo.ToOSD() : new OSDMap());
			body["SimulatorInfo"] = simulatorinfo;
			return body;
		}

		public override void PacketFromOSD(OSDMap _body)
		{
			// The block is read only when the key holds an array whose first element is a map;
			// otherwise the block keeps its values. Extra elements are ignored.
			if (_body.TryGetValue("SimulatorInfo", out var tmp_simulatorinfo) && tmp_simulatorinfo is OSDArray arr_simulatorinfo && arr_simulatorinfo.Count > 0 && arr_simulatorinfo[0] is OSDMap map_simulatorinfo) {
				if (this.SimulatorInfo == null) { this.SimulatorInfo = new SimulatorInfoBlock(); }
				this.SimulatorInfo.FromOSD(map_simulatorinfo);
			}
		}

		internal override void DecodePayload(ref System.Text.StringBuilder _result)
		{
			var pktName = Type.ToString();
			_result.AppendFormat("{0,30}\n", "-- SimulatorInfo --");
			// The heading is written even when SimulatorInfo is null, and then no field lines
			// follow.
			this.SimulatorInfo?.DecodeBlock(pktName, "SimulatorInfo", ref _result);
		}
		#region SimulatorInfo
		public sealed class SimulatorInfoBlock : PacketBlock
		{
			public UUID RegionID;
			public byte[] SimName;
			public uint EstateID;
			public byte SimAccess;

			public override int Length {
				get
				{
					// RegionID takes 16 bytes, EstateID 4 and SimAccess 1, then one length byte
					// plus the name's bytes. A null SimName counts only the length byte, for 22 in
					// all, which matches the single zero that ToBytes writes.
					int length = 16 + 4 + 1;
					++length; if(this.SimName != null) { length += this.SimName.Length; }
					return length;
				}
			}

			public SimulatorInfoBlock() { }

			public SimulatorInfoBlock(byte[] bytes, ref int i) { FromBytes(bytes,ref i); }

			public override void FromBytes(byte[] bytes, ref int i)
			{
				try {
					this.RegionID = new UUID(bytes, i); i += 16;
					// The length prefix is one byte, so a name read here is 0 to 255 bytes. A zero
					// prefix gives an empty array rather than null. A prefix longer than what
					// remains makes BlockCopy throw, which is reported as MalformedDataException.
					int SimNameLength = bytes[i++];
					if(SimNameLength > 0) {
						this.SimName = new byte[SimNameLength];
						Buffer.BlockCopy(bytes, i, this.SimName, 0, SimNameLength);
						i += SimNameLength;
					} else { this.SimName = Array.Empty<byte>(); }
					// Little-endian, read left to right. Bytes 00 00 00 80 make the int sum
					// int.MinValue, and the cast to uint turns that into 2147483648.
					this.EstateID = (uint)(bytes[i++] + (bytes[i++] << 8) + (bytes[i++] << 16) + (bytes[i++] << 24));
					this.SimAccess = bytes[i++];
				} catch(Exception) { throw new MalformedDataException(); }
			}

			public override void ToBytes(byte[] bytes, ref int i)
			{
				// Each field is checked for room before it is written, so a short buffer throws
				// ArgumentException naming that field, with the earlier fields already written.
				GeneratedEnsure.EnsureRemaining(bytes, i, 16, "RegionID");
				this.RegionID.ToBytes(bytes, i); i += 16;
				if (this.SimName != null) {
					// One check covers the length byte and the name's bytes together.
					GeneratedEnsure.EnsureRemaining(bytes, i, 1 + this.SimName.Length, "SimName");
					bytes[i++] = (byte)this.SimName.Length;
					Buffer.BlockCopy(this.SimName, 0, bytes, i, this.SimName.Length);
					i += this.SimName.Length;
				} else {
					GeneratedEnsure.EnsureRemaining(bytes, i, 1, "SimName");
					bytes[i++] = 0;
				}
				GeneratedEnsure.EnsureRemaining(bytes, i, 4, "EstateID");
				Utils.UIntToBytes(this.EstateID, bytes, i); i += 4;
				GeneratedEnsure.EnsureRemaining(bytes, i, 1, "SimAccess");
				bytes[i++] = this.SimAccess;
			}

			public OSDMap ToOSD()
			{
				// EstateID goes to LLSD as binary from Utils.UIntToBytes, not as an integer, and
				// FromOSD reads it back from binary. A null SimName is stored as empty binary.
				return new OSDMap{
					["RegionID"] = OSD.FromUUID(this.RegionID),
					["SimName"] = (this.SimName != null) ? OSD.FromBinary(this.SimName) : OSD.FromBinary(Array.Empty<byte>()),
					["EstateID"] = OSD.FromBinary(Utils.UIntToBytes(this.EstateID)),
					["SimAccess"] = OSD.FromInteger(this.SimAccess)
				};
			}

			public void FromOSD(OSDMap _map)
			{
				if (_map.TryGetValue("RegionID", out var tmp_RegionID)) {
					this.RegionID = tmp_RegionID.AsUUID();
				}
				if (_map.TryGetValue("SimName", out var tmp_SimName)) {
					// A string value is converted with Utils.StringToBytes. Any other type is
					// taken as binary, and a null result becomes an empty array.
					this.SimName = tmp_SimName.Type != OSDType.String ? (tmp_SimName.AsBinary() ?? Array.Empty<byte>()) : Utils.StringToBytes(tmp_SimName.AsString());
				}
				if (_map.TryGetValue("EstateID", out var tmp_EstateID)) {
					byte[] bytes_EstateID = tmp_EstateID.AsBinary();
					// Fewer than 4 bytes, or none, set EstateID to 0 rather than leaving it
					// unchanged.
					this.EstateID = (bytes_EstateID != null && bytes_EstateID.Length >= 4) ? Utils.BytesToUInt(bytes_EstateID) : 0;
				}
				if (_map.TryGetValue("SimAccess", out var tmp_SimAccess)) {
					// The integer is narrowed to a byte by keeping its low 8 bits, so 300 becomes
					// 44.
					this.SimAccess = (byte)tmp_SimAccess.AsInteger();
				}
			}

			internal void DecodeBlock(string _pktName, string _blockName, ref System.Text.StringBuilder _result)
			{
				// Keys take the form UpdateSimulator.SimulatorInfo.RegionID. A decoder registered
				// for SimName receives the raw byte array. The default line instead shows the name
				// converted by Utils.BytesToString, with null shown as empty.
				if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.RegionID", this.RegionID, out var strRegionID)) {
					_result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "RegionID", this.RegionID, "UUID");
				} else { _result.AppendLine(strRegionID); }
				if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SimName", this.SimName, out var strSimName)) {
					_result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SimName", Utils.BytesToString(this.SimName ?? Array.Empty<byte>()), "String");
				} else { _result.AppendLine(strSimName); }
				if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.EstateID", this.EstateID, out var strEstateID)) {
					_result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "EstateID", this.EstateID, "uint");
				} else { _result.AppendLine(strEstateID); }
				if (!PacketDecoder.TrySpecialDecode($"{_pktName}.{_blockName}.SimAccess", this.SimAccess, out var strSimAccess)) {
					_result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "SimAccess", this.SimAccess, "byte");
				} else { _result.AppendLine(strSimAccess); }
			}
		}
		#endregion SimulatorInfo
	}
	#endregion Update Simulator Packet
}
