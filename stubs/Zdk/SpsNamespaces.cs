// Stand-in for the company SDK's namespaces that some scripts import and use nothing from.
namespace com.wellezo.sps.entity { internal static class Placeholder { } }
namespace com.wellezo.sps.enums { internal static class Placeholder { } }
namespace com.wellezo.sps.enums.Draft { internal static class Placeholder { } }
namespace com.wellezo.sps.data { internal static class Placeholder { } }
namespace com.wellezo.sps.dialog { internal static class Placeholder { } }
namespace com.wellezo.sps.config { internal static class Placeholder { } }
namespace com.wellezo.sps.actions { internal static class Placeholder { } }
namespace UI.Scripts.Gui.Lib { internal static class Placeholder { } }
