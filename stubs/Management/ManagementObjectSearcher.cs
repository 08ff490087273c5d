// Stand-in for WMI (System.Management): the query "SELECT * FROM Win32_Product WHERE Name = '<name>'" over the products
// installed as Windows lists them (HKLM Software\Microsoft\Windows\CurrentVersion\Uninstall\<key>, value DisplayName),
// and a product's Uninstall method, which removes its entry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace System.Management
{
    /// <summary>Runs a WQL query; only the Win32_Product query by Name that the code writes.</summary>
    public class ManagementObjectSearcher : IDisposable
    {
        internal const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
        private readonly string strName;

        public ManagementObjectSearcher(string queryString)
        {
            Match m = Regex.Match(queryString, @"^\s*SELECT\s+\*\s+FROM\s+Win32_Product\s+WHERE\s+Name\s*=\s*'((?:[^'\\]|\\.)*)'\s*$", RegexOptions.IgnoreCase);
            if (!m.Success) throw new ArgumentException("Invalid query: " + queryString);
            strName = Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1");
        }

        /// <summary>The products whose DisplayName is the name asked for.</summary>
        public ManagementObjectCollection Get()
        {
            using (RegistryKey objKey = Registry.LocalMachine.OpenSubKey(UninstallKey))
            {
                string[] strKeys = objKey == null ? new string[0] : objKey.GetSubKeyNames().Where(k =>
                {
                    using (RegistryKey objProduct = objKey.OpenSubKey(k)) return string.Equals(objProduct.GetValue("DisplayName") as string, strName, StringComparison.OrdinalIgnoreCase);
                }).ToArray();
                return new ManagementObjectCollection(strKeys.Select(k => new ManagementObject(k)).ToList());
            }
        }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objItems;
        internal ManagementObjectCollection(List<ManagementObject> items) { objItems = items; }
        public int Count => objItems.Count;
        public IEnumerator GetEnumerator() { return objItems.GetEnumerator(); }
    }

    /// <summary>An installed product (its key under Uninstall).</summary>
    public class ManagementObject
    {
        private readonly string strKey;
        internal ManagementObject(string key) { strKey = key; }

        /// <summary>Uninstall: removes the product's entry and returns 0 (done); other methods are not there.</summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            if (methodName != "Uninstall") throw new ArgumentException("Not a method of Win32_Product here: " + methodName);
            Registry.LocalMachine.DeleteSubKeyTree(ManagementObjectSearcher.UninstallKey + @"\" + strKey);
            return 0u;
        }
    }
}
