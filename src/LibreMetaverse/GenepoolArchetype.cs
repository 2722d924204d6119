/*
 * Readonly value types pairing a name with an array of parameter entries, each an id, a name and a
 * float value.
 */
namespace LibreMetaverse
{

    public readonly struct ArchetypeParam
    {
        public int Id { get; init; }
        public string Name { get; init; }
        public float Value { get; init; }
    }

    public readonly struct GenepoolArchetype
    {
        public string Name { get; init; }
        public ArchetypeParam[] Params { get; init; }
    }
}
