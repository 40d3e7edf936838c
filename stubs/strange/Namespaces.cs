// Replacement for StrangeIoC: namespaces that game files import without using a type from them.
// A using directive needs the namespace to exist, so each holds one internal marker.
namespace strange.framework.api { internal static class NamespaceMarker { } }
namespace strange.extensions.mediation { internal static class NamespaceMarker { } }
namespace strange.extensions.signal { internal static class NamespaceMarker { } }
namespace strange.extensions.pool.impl { internal static class NamespaceMarker { } }
