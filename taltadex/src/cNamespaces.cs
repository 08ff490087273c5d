// Namespaces that other folders import (003: taltadex.OutlookCode, Taltadex.Kortbasen) and that hold
// no type of their own; a namespace is only seen from another assembly through a type in it.
namespace taltadex.OutlookCode { internal static class cNamespace { } }
namespace Taltadex.Kortbasen { internal static class cNamespace { } }
