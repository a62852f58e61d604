// Framework namespaces that src/ imports but takes no type from; each needs one type to exist.
namespace Welririx.UI.Web.Data { internal static class NamespaceMarker { } }
namespace Welririx.Utilities { internal static class NamespaceMarker { } }
namespace Welririx.Diagnostics { internal static class NamespaceMarker { } }
namespace Welririx.LangRes { internal static class NamespaceMarker { } }
namespace Welririx.Core.Security { internal static class NamespaceMarker { } }
namespace Welririx.Core.Utils { internal static class NamespaceMarker { } }
namespace Welririx.Core.Logger { internal static class NamespaceMarker { } }
namespace Welririx.Core.Cache { internal static class NamespaceMarker { } }
namespace Welririx.Core.UI { internal static class NamespaceMarker { } }
namespace Welririx.Core.Queries { internal static class NamespaceMarker { } }
namespace Welririx.Core.AppletNavigation { internal static class NamespaceMarker { } }
