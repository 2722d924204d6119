namespace LibreMetaverse
{
    /// <summary>How long and how keenly an avatar looks at one kind of thing</summary>
    public struct Attention
    {
        public float Priority;
        public float Timeout;
    }

    /// <summary>A named set of attentions, such as LindenAttentions holds</summary>
    public class AttentionSet
    {
        public string Name;
        public Attention[] Entries;
    }
}
