// Stand-in for the RFLibrary namespaces that the game imports without using anything from them.
namespace RFLibrary.SerializationTools { }

namespace RFLibrary.UI { }
