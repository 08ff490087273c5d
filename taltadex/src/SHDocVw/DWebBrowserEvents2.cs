/*
 * Parameterless callback type for the browser's download-complete COM event, matched by type
 * identifier.
 */
using System.Runtime.InteropServices;

namespace SHDocVw
{
    [TypeIdentifier("eab22ac0-30c1-11cf-a7eb-0000c05bae0b", "SHDocVw.DWebBrowserEvents2_DownloadCompleteEventHandler")]
    public delegate void DWebBrowserEvents2_DownloadCompleteEventHandler();
}
