// Stand-in for Windows Installer running a custom action: builds the Session with the CustomActionData given on
// the command line and calls the named [CustomAction] method of SetupActions.dll (next to this exe).
// Usage: SetupHost.exe <ActionName> "KEY=VALUE;KEY=VALUE"
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Deployment.WindowsInstaller;

static class SetupHost
{
    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: SetupHost.exe <ActionName> \"KEY=VALUE;KEY=VALUE\"");
            return 2;
        }
        Assembly objAssembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SetupActions.dll"));
        MethodInfo objAction = objAssembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
            .FirstOrDefault(m => m.Name == args[0] && m.IsDefined(typeof(CustomActionAttribute), false));
        if (objAction == null)
        {
            Console.Error.WriteLine("no custom action " + args[0]);
            return 2;
        }
        Session objSession = new Session(new CustomActionData(args.Length > 1 ? args[1] : ""));
        ActionResult objResult = (ActionResult)objAction.Invoke(null, new object[] { objSession });
        Console.WriteLine(args[0] + ": " + objResult);
        return objResult == ActionResult.Success ? 0 : 1;
    }
}
