using System;
using System.Diagnostics;
using taltadex;

namespace CBClientToolUpdater
{
    /// <summary>
    /// Started by CBCommonCodes.cClientTool from the CB network folder with the argument
    /// "UnInstallOldClientTool": uninstalls the old client tool before the new one is installed.
    /// </summary>
    static class Program
    {
        private const string OldClientToolProductName = "Calendar Browser Client";
        private const string OldClientToolProductCode = "{C005569F-756A-46E9-A762-8191B2C06CA2}";

        static void Main(string[] args)
        {
            if (!cCommonFunctions.LogAndCheck("Main", "CBClientToolUpdater.Program", "", "")) return;
            try
            {
                if (args.Length > 0 && args[0] == "UnInstallOldClientTool")
                {
                    if (!cCommonFunctions.UninstallProgramusingProductName(OldClientToolProductName))
                    {
                        cCommonFunctions.UninstallUsingProductCode(OldClientToolProductCode, "CBClientSetup.exe");
                    }
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
