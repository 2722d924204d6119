/*
 * Holds two fixed tables, Default and Updated, each with a Masculine and a Feminine set of eleven
 * priority and timeout pairs in the same order. Callers read these public arrays directly, since
 * nothing here chooses between them.
 */
namespace LibreMetaverse;

public static class LindenAttentions
{
    /// <summary>
    /// The field is readonly, but its array elements are not, so assigning to an element changes
    /// the table for every reader. Both sets here hold identical values.
    /// </summary>
    public static readonly AttentionSet[] Default =
        [
            new AttentionSet // Masculine defaults
            {
                // Index 0 is the Masculine set and index 1 the Feminine set. Entries are matched
                // by position, so inserting one shifts every later index.
                Name = "Masculine",
                Entries =
                [
                    new() { Priority = 0f, Timeout = 0f },
                    new() { Priority = 1f, Timeout = 3f },
                    new() { Priority = 3f, Timeout = 4f },
                    new() { Priority = 2f, Timeout = 2f },
                    new() { Priority = 3f, Timeout = 4f },
                    new() { Priority = 4f, Timeout = 1f },
                    new() { Priority = 0f, Timeout = -1f },
                    new() { Priority = 6f, Timeout = -1f },
                    new() { Priority = 6f, Timeout = -1f },
                    new() { Priority = 7f, Timeout = -1f },
                    new() { Priority = 0f, Timeout = 0f }
                ]
            },
            new AttentionSet // Feminine defaults
            {
                Name = "Feminine",
                Entries =
                [
                    new() { Priority = 0f, Timeout = 0f },
                    new() { Priority = 1f, Timeout = 3f },
                    new() { Priority = 3f, Timeout = 4f },
                    new() { Priority = 2f, Timeout = 2f },
                    new() { Priority = 3f, Timeout = 4f },
                    new() { Priority = 4f, Timeout = 1f },
                    new() { Priority = 0f, Timeout = -1f },
                    new() { Priority = 6f, Timeout = -1f },
                    new() { Priority = 6f, Timeout = -1f },
                    new() { Priority = 7f, Timeout = -1f },
                    new() { Priority = 0f, Timeout = 0f }
                ]
            }
        ];

    /// <summary>
    /// Has the same layout as Default. Against Default, the masculine set changes the fifth timeout
    /// from 4 to 3 and the seventh entry from priority 0, timeout -1 to 5, 3. It also changes the
    /// eighth and ninth priorities from 6 to 3.5, and the ninth timeout from -1 to 20.
    /// </summary>
    public static readonly AttentionSet[] Updated =
        [
            new AttentionSet // Masculine updated
            {
                // The Feminine set below differs from this one in the fifth and seventh timeouts,
                // which are 6 instead of 3. Its eighth and ninth priorities are 2.5 instead of
                // 3.5, and its ninth timeout is 10 instead of 20.
                Name = "Masculine",
                Entries =
                [
                    new() { Priority = 0f, Timeout = 0f },
                    new() { Priority = 1f, Timeout = 3f },
                    new() { Priority = 3f, Timeout = 4f },
                    new() { Priority = 2f, Timeout = 2f },
                    new() { Priority = 3f, Timeout = 3f },
                    new() { Priority = 4f, Timeout = 1f },
                    new() { Priority = 5f, Timeout = 3f },
                    new() { Priority = 3.5f, Timeout = -1f },
                    new() { Priority = 3.5f, Timeout = 20f },
                    new() { Priority = 7f, Timeout = -1f },
                    new() { Priority = 0f, Timeout = 0f }
                ]
            },
            new AttentionSet // Feminine updated
            {
                Name = "Feminine",
                Entries =
                [
                    new() { Priority = 0f, Timeout = 0f },
                    new() { Priority = 1f, Timeout = 3f },
                    new() { Priority = 3f, Timeout = 4f },
                    new() { Priority = 2f, Timeout = 2f },
                    new() { Priority = 3f, Timeout = 6f },
                    new() { Priority = 4f, Timeout = 1f },
                    new() { Priority = 5f, Timeout = 6f },
                    new() { Priority = 2.5f, Timeout = -1f },
                    new() { Priority = 2.5f, Timeout = 10f },
                    new() { Priority = 7f, Timeout = -1f },
                    new() { Priority = 0f, Timeout = 0f }
                ]
            }
        ];
}
