using System;
using System.Collections.Concurrent;
using System.Text;

namespace LibreMetaverse.Packets
{
    /// <summary>
    /// Renders packets as readable text, a line a field. A caller may
    /// register a decoder for one field, by its "Packet.Block.Field" key, to
    /// write that field's line its own way.
    /// </summary>
    public static class PacketDecoder
    {
        private static readonly ConcurrentDictionary<string, Func<string, object, string>> Decoders =
            new ConcurrentDictionary<string, Func<string, object, string>>();

        /// <summary>
        /// Register a decoder for a field
        /// </summary>
        /// <param name="key">The field, as "Packet.Block.Field"</param>
        /// <param name="decoder">Given the field's name and value, gives the field's whole line</param>
        public static void AddCallback(string key, Func<string, object, string> decoder)
        {
            Decoders[key] = decoder;
        }

        /// <summary>
        /// The text of the decoder registered for a field, if any
        /// </summary>
        /// <returns>True, with the decoder's text, if one is registered under the key</returns>
        public static bool TrySpecialDecode(string key, object value, out string text)
        {
            if (Decoders.TryGetValue(key, out var decoder))
            {
                text = decoder(key.Substring(key.LastIndexOf('.') + 1), value);
                return true;
            }
            text = null;
            return false;
        }

        /// <summary>The packet as text: a line naming its type, then its blocks and fields</summary>
        public static string PacketToString(Packet packet)
        {
            StringBuilder result = new StringBuilder();
            result.AppendFormat("Packet Type: {0}\n", packet.Type);
            packet.DecodePayload(ref result);
            return result.ToString();
        }
    }
}
