/*
 * Mirrors a COM enum of recurrence patterns; the explicit values, which have no member at 4, must
 * stay fixed because they cross the COM boundary.
 */
using System.Runtime.InteropServices;

namespace Redemption
{
    [TypeIdentifier("2d5e2d34-bed5-4b9f-9793-a31e26e6806e", "Redemption.rdoRecurrenceType")]
    public enum rdoRecurrenceType
    {
        olRecursDaily = 0,
        olRecursWeekly = 1,
        olRecursMonthly = 2,
        olRecursMonthNth = 3,
        olRecursYearly = 5,
        olRecursYearNth = 6
    }
}
