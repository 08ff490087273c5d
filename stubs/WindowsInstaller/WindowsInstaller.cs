// Stand-in for Windows Installer's custom-action library (Microsoft.Deployment.WindowsInstaller):
// the session a custom action gets, its CustomActionData, messages to the installer's user interface.
using System;
using System.Collections.Generic;

namespace Microsoft.Deployment.WindowsInstaller
{
    /// <summary>Marks a method that the installer runs as a custom action.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CustomActionAttribute : Attribute
    {
    }

    /// <summary>What a custom action returns to the installer.</summary>
    public enum ActionResult
    {
        Success = 0,
    }

    /// <summary>Kind of message sent to the installer.</summary>
    public enum InstallMessage
    {
        User = 0x03000000,
    }

    /// <summary>A message record; FormatString is its text.</summary>
    public class Record
    {
        public string FormatString { get; set; }
    }

    /// <summary>The KEY=VALUE;KEY=VALUE list the installer hands to a deferred custom action.</summary>
    public class CustomActionData
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public CustomActionData(string keyValueList)
        {
            foreach (string strPair in (keyValueList ?? "").Split(';'))
            {
                int intEq = strPair.IndexOf('=');
                if (intEq > 0) _values[strPair.Substring(0, intEq)] = strPair.Substring(intEq + 1);
            }
        }

        public string this[string key]
        {
            get { return _values[key]; }
        }
    }

    /// <summary>The installer session a custom action runs in; its user interface is the console.</summary>
    public class Session
    {
        public Session(CustomActionData customActionData)
        {
            CustomActionData = customActionData;
        }

        public CustomActionData CustomActionData { get; private set; }

        public void Message(InstallMessage messageType, Record record)
        {
            Console.WriteLine(messageType + ": " + record.FormatString);
        }
    }
}
