// Calls each job of the library once: packets on the wire, as LLSD maps and as
// text; LindenAttentions; inventory through MessagePack; a COLLADA GLSL pass.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using LibreMetaverse;
using LibreMetaverse.ImportExport.Collada14;
using LibreMetaverse.Packets;
using LibreMetaverse.StructuredData;
using MessagePack;

static UUID Id() => new UUID { Guid = Guid.NewGuid() };

// A packet with several blocks, to bytes and back
var sound = new PreloadSoundPacket();
sound.Header.Sequence = 42;
sound.Header.AckList = new uint[] { 40, 41 };
sound.DataBlock = new PreloadSoundPacket.DataBlockBlock[3];
for (int b = 0; b < 3; b++)
    sound.DataBlock[b] = new PreloadSoundPacket.DataBlockBlock { ObjectID = Id(), OwnerID = Id(), SoundID = Id() };
byte[] bytes = sound.ToBytes();
int i = 0;
var decoded = new PreloadSoundPacket(bytes, ref i);
Console.WriteLine($"{decoded.Type}: {bytes.Length} bytes, sequence {decoded.Header.Sequence}, acks {string.Join(",", decoded.Header.AckList)}");
foreach (var block in decoded.DataBlock)
    Console.WriteLine($"  object {block.ObjectID} owner {block.OwnerID} sound {block.SoundID}");

// The same kind of packet as an LLSD map, field by field
var query = new DirPlacesQueryPacket();
query.AgentData.AgentID = Id();
query.QueryData.QueryText = Utils.StringToBytes("sandbox");
query.QueryData.QueryFlags = 0x400;
foreach (var (blockName, blocks) in query.PacketToOSD())
    foreach (OSDMap map in (OSDArray)blocks)
        foreach (var (field, value) in map)
            Console.WriteLine($"  {blockName}.{field} = {(value.Type == OSDType.Binary ? Convert.ToHexString(value.AsBinary()) : value.AsString())} ({value.Type})");

// The packet as text
Console.Write(PacketDecoder.PacketToString(query));

// One entry of LindenAttentions
var attention = LindenAttentions.Default[0];
Console.WriteLine($"{attention.Name} attention 1: priority {attention.Entries[1].Priority}, timeout {attention.Entries[1].Timeout}");

// A small inventory tree through MessagePack
var folder = new InventoryFolder(Id()) { Name = "Notes", PreferredType = FolderType.Notecard };
var nodes = new List<InventoryNode>
{
    new InventoryNode(folder),
    new InventoryNode(new InventoryNotecard(Id()) { Name = "Shopping list", ParentUUID = folder.UUID }),
    new InventoryNode(new InventoryLSL(Id()) { Name = "Door script", ParentUUID = folder.UUID }),
};
byte[] packed = MessagePackSerializer.Serialize(nodes, MessagePackOptions.Default);
var back = MessagePackSerializer.Deserialize<List<InventoryNode>>(packed, MessagePackOptions.Default);
back[0].Nodes.AddRange(back.GetRange(1, back.Count - 1)); // Nodes is not serialised: rebuild the tree
Console.WriteLine($"{packed.Length} bytes of inventory: {back[0]}");
foreach (var child in back[0].Nodes)
    Console.WriteLine($"  {child} ({child.Data.GetType().Name})");

// A COLLADA GLSL pass read from text
const string xml = @"<pass sid=""p0"" xmlns=""http://www.collada.org/2005/11/COLLADASchema""><shader stage=""VERTEXPROGRAM"">
  <compiler_target>ARB</compiler_target><name source=""vs_src"">main</name>
  <bind symbol=""scale""><float>2.5</float></bind><bind symbol=""light""><param ref=""lightPos""/></bind></shader></pass>";
var serializer = new XmlSerializer(typeof(effectFx_profile_abstractProfile_GLSLTechniquePass),
    new XmlRootAttribute("pass") { Namespace = "http://www.collada.org/2005/11/COLLADASchema" });
var pass = (effectFx_profile_abstractProfile_GLSLTechniquePass)serializer.Deserialize(new StringReader(xml));
foreach (var item in pass.Items)
    if (item is effectFx_profile_abstractProfile_GLSLTechniquePassShader shader)
    {
        Console.WriteLine($"pass {pass.sid}: {shader.stage} shader, target {shader.compiler_target?.Value}, entry {shader.name.Value} from {shader.name.source}");
        foreach (var bind in shader.bind)
            Console.WriteLine($"  bind {bind.symbol} <- {bind.ItemElementName} {(bind.Item is effectFx_profile_abstractProfile_GLSLTechniquePassShaderBindParam p ? p.@ref : bind.Item)}");
    }
