/*
 * Builds and parses a packet carrying a variable number of 16-byte agent UUID blocks behind a
 * one-byte count. The parameterless constructor sets a low-frequency, reliable, non-zerocoded
 * header with ID 166 and an empty block array; parsing constructors chain to it and call
 * FromBytes, which reads the count and then each block. ToBytes writes everything into one array,
 * while ToBytesMultiple splits the blocks across as many datagrams as the MTU requires, attaching
 * acks only to the first. Blocks also convert to and from an OSD array and print into a text dump.
 */
using System;
using System.Text;
using System.Collections.Generic;
using LibreMetaverse;
using LibreMetaverse.Interfaces;
using LibreMetaverse.StructuredData;

namespace LibreMetaverse.Packets
{
	/// <summary>
	/// This Packet is sent to the server to initiate a system kick against a user
	/// </summary>
	public sealed class SystemKickUserPacket : Packet
	{
		public SystemKickUserPacket.AgentInfoBlock[] AgentInfo;
		public override int Length
		{
			get
			{
				// 10 header bytes plus one count byte, even for a null array, then 16 per block:
				// three agents give 10 + 1 + 48 = 59.
				int length = 10;
				if (AgentInfo != null)
				{
					length++;
					for (int j = 0; j < AgentInfo.Length; j++)
					{
						if (AgentInfo[j] != null)
						{
							length += AgentInfo[j].Length;
						}
					}
				}
				else { length++; }
				return length;
			}
		}
		public SystemKickUserPacket()
		{
			HasVariableBlocks = true;
			Type = PacketType.SystemKickUser;
			Header = new Header();
			Header.Frequency = PacketFrequency.Low;
			Header.ID = 166;
			Header.Reliable = true;
			Header.Zerocoded = false;
			AgentInfo = Array.Empty<SystemKickUserPacket.AgentInfoBlock>();
		}

		public SystemKickUserPacket(byte[] bytes, ref int i) : this()
		{
			int packetEnd = bytes.Length - 1;
			FromBytes(bytes, ref i, ref packetEnd, null);
		}

		public SystemKickUserPacket(Header head, byte[] bytes, ref int i) : this()
		{
			int packetEnd = bytes.Length - 1;
			FromBytes(head, bytes, ref i, ref packetEnd);
		}

		public override void FromBytes(byte[] bytes, ref int i, ref int packetEnd, byte[] zeroBuffer)
		{
			Header.FromBytes(bytes, ref i, ref packetEnd);
			if (Header.Zerocoded && zeroBuffer != null)
			{
				packetEnd = Helpers.ZeroDecode(bytes, packetEnd + 1, zeroBuffer) - 1;
				bytes = zeroBuffer;
			}
			// The count is a single byte, so a packet holds at most 255 blocks; an offset already
			// past the end throws before anything is read.
			int count = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
			// An existing array of the right length is reused and its blocks overwritten in place;
			// otherwise a new array of fresh blocks is made.
			if (this.AgentInfo == null || this.AgentInfo.Length != count)
			{
				AgentInfo = new SystemKickUserPacket.AgentInfoBlock[count];
				for (int j = 0; j < count; j++) { AgentInfo[j] = new SystemKickUserPacket.AgentInfoBlock(); }
			}
			for (int j = 0; j < count; j++)
			{ AgentInfo[j].FromBytes(bytes, ref i); }
		}

		public override void FromBytes(Header header, byte[] bytes, ref int i, ref int packetEnd)
		{
			Header = header;
			int count = i < bytes.Length ? bytes[i++] : throw new MalformedDataException();
			if (this.AgentInfo == null || this.AgentInfo.Length != count)
			{
				AgentInfo = new SystemKickUserPacket.AgentInfoBlock[count];
				for (int j = 0; j < count; j++) { AgentInfo[j] = new SystemKickUserPacket.AgentInfoBlock(); }
			}
			for (int j = 0; j < count; j++)
			{ AgentInfo[j].FromBytes(bytes, ref i); }
		}

		public override byte[] ToBytes()
		{
			int length = 10;
			if (AgentInfo != null)
			{
				length++;
				for (int j = 0; j < AgentInfo.Length; j++)
				{
					if (AgentInfo[j] != null)
					{
						length += AgentInfo[j].Length;
					}
				}
			}
			else { length++; }
			if (Header.AckList != null && Header.AckList.Length > 0) { length += Header.AckList.Length * 4 + 1; }
			byte[] bytes = new byte[length];
			int i = 0;
			Header.ToBytes(bytes, ref i);
			if (AgentInfo != null)
			{
				// The block count is written right after the header; a null array is encoded as a
				// count of 0.
				bytes[i++] = (byte)AgentInfo.Length;
				for (int j = 0; j < AgentInfo.Length; j++)
				{
					if (AgentInfo[j] != null)
					{
						AgentInfo[j].ToBytes(bytes, ref i);
					}
				}
			}
			else { bytes[i++] = 0; }
			if (Header.AckList != null && Header.AckList.Length > 0) { Header.AcksToBytes(bytes, ref i); }
			return bytes;
		}

		public override byte[][] ToBytesMultiple() {
			List<byte[]> packets = new List<byte[]>();
			int i = 0;
			int fixedLength = 10;
			byte[] ackBytes = null;
			int acksLength = 0;
			if (Header.AckList != null && Header.AckList.Length > 0)
			{
				// Acks are serialized once into ackBytes, and the appended-acks flag is set before
				// the header is encoded so that headerBytes carries it.
				Header.AppendedAcks = true;
				ackBytes = new byte[(Header.AckList.Length * 4) + 1];
				Header.AcksToBytes(ackBytes, ref acksLength);
			}
			byte[] headerBytes = new byte[fixedLength];
			Header.ToBytes(headerBytes, ref i);
			// fixedLength now also covers the count byte, 11 bytes ahead of the blocks.
			fixedLength++;
			int variableCount = 0; int blockCount = 0;
			do {
				int variableLength = 0;
				blockCount = 0;
				i = variableCount;
				// Blocks are added while they fit within Packet.MTU together with the header,
				// count and any acks; a block that would overflow ends the packet unless it is the
				// first one, so every pass makes progress.
				while (fixedLength + variableLength + acksLength < Packet.MTU)  {
					if (i >= AgentInfo.Length)
					{
						break;
					}
					int blockLength = AgentInfo[i].Length;
					if (fixedLength + variableLength + blockLength + acksLength > Packet.MTU && i != variableCount) { break; } //MTU reached
					variableLength += blockLength; blockCount++;
					i++;
				}
				// Each datagram is sized exactly: with 4 blocks and no acks it is 11 + 64 = 75
				// bytes.
				byte[] packetBytes = new byte[fixedLength + variableLength + acksLength];
				int length = headerBytes.Length;
				Buffer.BlockCopy(headerBytes, 0, packetBytes, 0, length);
				// If this is not the first packet, clear the appended acks flag
				if (packets.Count > 0) { packetBytes[0] = (byte)(packetBytes[0] & ~Helpers.MSG_APPENDED_ACKS); }
				// The per-packet block count goes at offset 10, right after the copied header.
				packetBytes[length++] = (byte)blockCount;
				i = variableCount;
				while (i < (variableCount + blockCount))
				{
					AgentInfo[i].ToBytes(packetBytes, ref length);
					i++;
				}
				variableCount += blockCount;
				// Acks ride only on the first datagram; zeroing acksLength keeps them out of both
				// the size check and the copy for later ones.
				if (acksLength > 0) { Buffer.BlockCopy(ackBytes, 0, packetBytes, length, acksLength); acksLength = 0; }
				packets.Add(packetBytes);
			} while (variableCount < AgentInfo.Length);
			return packets.ToArray();
		}

		public override bool UsesBufferPooling => false;

#pragma warning disable CS0672
		/// <summary>
		/// The pool is not used; this returns a newly allocated array from ToBytes, matching
		/// UsesBufferPooling being false.
		/// </summary>
		public override byte[] ToBytes(IByteBufferPool pool, ref int size)
		{
			return ToBytes();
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
			// Each block becomes one map, with null entries written as empty maps so positions are
			// kept.
			OSDArray AgentInfoArray = new OSDArray(AgentInfo?.Length ?? 0);
			if (AgentInfo != null)
			{
				for (int _b = 0; _b < AgentInfo.Length; _b++)
				{
					AgentInfoArray.Add(AgentInfo[_b] != null ? AgentInfo[_b].ToOSD() : new OSDMap());
				}
			}
			body["AgentInfo"] = AgentInfoArray;
			return body;
		}

		public override void PacketFromOSD(OSDMap _body)
		{
			OSD _tmpOSD;
			if (_body.TryGetValue("AgentInfo", out _tmpOSD))
			{
				if (_tmpOSD is OSDArray _Arr)
				{
					// The array is replaced outright with one block per element; an element that
					// is not a map yields a block left at its default AgentID. A missing or
					// non-array value leaves AgentInfo unchanged.
					AgentInfo = new SystemKickUserPacket.AgentInfoBlock[_Arr.Count];
					for (int _b = 0; _b < _Arr.Count; _b++)
					{
						AgentInfo[_b] = new SystemKickUserPacket.AgentInfoBlock();
						if (_Arr[_b] is OSDMap _map) { AgentInfo[_b].FromOSD(_map); }
					}
				}
			}
		}

		internal override void DecodePayload(ref StringBuilder _result)
		{
		string packetName = this.Type.ToString();
		_result.AppendFormat("{0,30} []\n", "-- AgentInfo --");
		if (AgentInfo != null)
		{
			foreach (var _block in AgentInfo)
			{
				_block.DecodeBlock(packetName, "AgentInfo", ref _result);
				// A "***" line follows every block in the dump.
				_result.AppendFormat("{0,32}\n", "***");
			}
		}
		}

		public sealed class AgentInfoBlock : PacketBlock
		{
			public UUID AgentID;
			public override int Length
			{
				get
				{
					return 16;
				}
			}

			public AgentInfoBlock()
			{
			}
			public AgentInfoBlock(byte[] bytes, ref int i)
			{
				FromBytes(bytes, ref i);
			}
			public override void FromBytes(byte[] bytes, ref int i)
			{
				try {
					AgentID = new UUID(bytes, i); i += 16;
				}
				catch (Exception)
				{
					throw new MalformedDataException();
				}
			}

			public override void ToBytes(byte[] bytes, ref int i)
			{
				GeneratedEnsure.EnsureRemaining(bytes, i, 16, "AgentID");
				AgentID.ToBytes(bytes, i); i += 16;
			}
			public OSDMap ToOSD() {
				OSDMap Body = new OSDMap();
				Body["AgentID"] = OSD.FromUUID(AgentID);
				return Body;
			}
			public void FromOSD(OSDMap _map) {
				OSD _tmp;
				if (_map.TryGetValue("AgentID", out _tmp)) { AgentID = _tmp.AsUUID(); }
			}
			internal void DecodeBlock(string _pktName, string _blockName, ref StringBuilder _result)
			{
			    string decoded;
			    if (PacketDecoder.TrySpecialDecode(_pktName + "." + _blockName + ".AgentID", this.AgentID, out decoded))
			    {
			        _result.AppendLine(decoded);
			    }
			    else
			    {
				    _result.AppendFormat("{0,30}: {1,-40} [{2}]\n", "AgentID", this.AgentID, "UUID");
			    }
			}
		}

	}
}
