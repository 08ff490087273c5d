/*
 * Mirrors a COM enum of calendar busy states, and its values zero to four cross the COM boundary
 * unchanged.
 */
using System.Runtime.InteropServices;

namespace Redemption
{
    [TypeIdentifier("2d5e2d34-bed5-4b9f-9793-a31e26e6806e", "Redemption.rdoBusyStatus")]
    public enum rdoBusyStatus
    {
        olFree = 0,
        olTentative = 1,
        olBusy = 2,
        olOutOfOffice = 3,
        olWorkingElsewhere = 4
    }
}
