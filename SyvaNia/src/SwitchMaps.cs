/*
 * A shared string-to-int map, null until some code assigns it.
 */
using System.Collections.Generic;

#pragma warning disable 1591

internal class SwitchMaps
{
  internal static Dictionary<string, int> StringIndex;
}
