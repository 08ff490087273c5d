// Namespaces that the installer pages import (frmStartCopy, frmUpgrade: taltadex.Common;
// frmSettings, frmSelectLanguage: taltadex.Core); no type is taken from them.
namespace taltadex.Common { }
namespace taltadex.Core { }
