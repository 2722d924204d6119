/*
 * Finds an archetype's position in the shared Archetypes array by exact name, returning -1 when no
 * entry matches.
 */
using System;

namespace LibreMetaverse
{
    public static partial class Genepool
    {
        public static readonly GenepoolArchetype[] Archetypes = Array.Empty<GenepoolArchetype>();

        public static int FindIndex(string name)
        {
            for (var i = 0; i < Archetypes.Length; i++)
            {
                // String equality is ordinal and case-sensitive, and with duplicate names the
                // lowest index wins.
                if (Archetypes[i].Name == name)
                    return i;
            }
            return -1;
        }

    }
}
