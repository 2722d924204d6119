// Namespaces that files of this library import and that hold no type here
namespace LibreMetaverse.Types { }
namespace LibreMetaverse.Voice { }
