// Stand-in for Office (Microsoft.Office.Core): the shared Office types the code names.
namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoCTrue = 1, msoFalse = 0 }
}
