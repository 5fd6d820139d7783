/*
 * STAND-IN for System.Management (WMI) and the BIOS device behind it. Mono's System.Management
 * throws NotImplementedException, so this small assembly takes its place with only the members
 * that Framework.Library (Helper.IsAlririoMachine) and Framework.Model.Controller (INT15Ctrl)
 * call. It holds two classes of instances:
 *   root\CIMV2 Win32_ComputerSystem  - Manufacturer read from /sys/class/dmi/id/sys_vendor;
 *   root\WMI   SystemSetting         - InstanceName ACPI\PNP0C14\0_0, a BIOS that keeps its
 *     supervisor and user passwords (as scan codes), boot sequence, asset tag, fast-boot, D2D and
 *     OBR-event flags in this process's memory, and answers the BIOS methods INT15Ctrl invokes.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public enum ImpersonationLevel
    {
        Default = 0,
        Anonymous = 1,
        Identify = 2,
        Impersonate = 3,
        Delegate = 4
    }

    public class ConnectionOptions
    {
        public ImpersonationLevel Impersonation { get; set; }
        public bool EnablePrivileges { get; set; }
    }

    public class InvokeMethodOptions
    {
    }

    public class ManagementScope
    {
        internal readonly string NamespacePath;

        public ManagementScope(string path, ConnectionOptions options)
        {
            // The connection options are ignored here, and the path is only trimmed and
            // upper-cased, unlike System.Management, which uses the options for the WMI
            // connection.
            NamespacePath = path.Trim('\\').ToUpperInvariant();
        }

        public void Connect()
        {
            // Connect here only checks the name against the two namespaces in Repository, whereas
            // System.Management connects to the WMI service.
            if (!Repository.Namespaces.Contains(NamespacePath))
                throw new ManagementException("Invalid namespace");
        }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ObjectQuery
    {
        internal readonly string QueryString;

        public ObjectQuery(string query)
        {
            QueryString = query;
        }
    }

    public class WqlObjectQuery : ObjectQuery
    {
        public WqlObjectQuery(string query) : base(query) { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string namespacePath;
        private readonly ObjectQuery query;

        public ManagementObjectSearcher(string queryString)
            : this(new ManagementScope("root\\CIMV2", null), new ObjectQuery(queryString))
        {
        }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            namespacePath = scope.NamespacePath;
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            // Only the form "select * from Class" is accepted here, and a WHERE clause or a
            // property list throws, whereas WQL in System.Management allows both.
            Match m = Regex.Match(query.QueryString, @"^\s*select\s+\*\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ManagementException("Invalid query");
            return new ManagementObjectCollection(Repository.Instances(namespacePath, m.Groups[1].Value));
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementBaseObject
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!Properties.TryGetValue(propertyName, out value))
                    throw new ManagementException("Not found");
                return value;
            }
        }

        public void SetPropertyValue(string propertyName, object propertyValue)
        {
            Properties[propertyName] = propertyValue;
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private readonly BiosSettings bios;

        public ManagementObject()
        {
        }

        internal ManagementObject(BiosSettings bios)
        {
            this.bios = bios;
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            if (bios == null || !BiosSettings.Methods.Contains(methodName))
                throw new ManagementException("Method not found");
            // The object returned here is empty, unlike System.Management, which returns an
            // instance of the method's in-parameters class with its properties defined.
            return new ManagementBaseObject();
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            if (bios == null)
                throw new ManagementException("Method not found");
            ManagementBaseObject outParams = new ManagementBaseObject();
            // The options argument is ignored here, whereas System.Management applies it to the
            // call.
            outParams.SetPropertyValue("uErrorCode", bios.Invoke(methodName, inParameters.Properties, outParams.Properties));
            return outParams;
        }
    }

    internal static class Repository
    {
        internal static readonly string[] Namespaces = { "ROOT\\CIMV2", "ROOT\\WMI" };
        private static readonly BiosSettings bios = new BiosSettings();

        internal static List<ManagementObject> Instances(string namespacePath, string className)
        {
            List<ManagementObject> result = new List<ManagementObject>();
            if (namespacePath == "ROOT\\CIMV2" && className.Equals("Win32_ComputerSystem", StringComparison.OrdinalIgnoreCase))
            {
                ManagementObject computer = new ManagementObject();
                string vendorFile = "/sys/class/dmi/id/sys_vendor";
                computer.SetPropertyValue("Manufacturer", File.Exists(vendorFile) ? File.ReadAllText(vendorFile).Trim() : Environment.MachineName);
                result.Add(computer);
            }
            else if (namespacePath == "ROOT\\WMI" && className.Equals("SystemSetting", StringComparison.OrdinalIgnoreCase))
            {
                ManagementObject setting = new ManagementObject(bios);
                setting.SetPropertyValue("InstanceName", "ACPI\\PNP0C14\\0_0");
                result.Add(setting);
            }
            return result;
        }
    }

    /// <summary>
    /// The BIOS settings held in memory, with the WMI methods of its SystemSetting class.
    /// </summary>
    internal class BiosSettings
    {
        internal static readonly string[] Methods =
        {
            "IsPasswordExist", "SetPassword", "CheckPassword", "GetBootSequence", "SetBootSequence",
            "GetAssetTag", "SetAssetTag", "GetFastBoot", "SetFastBoot", "GetD2DStatus", "EnableOBREvent"
        };

        private readonly uint[][] passwords = new uint[2][]; // [0] user, [1] supervisor
        private byte[] bootSequence = { 0, 1, 2, 3, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
        private string assetTag = "";
        private uint fastBoot = 0;
        private uint d2dStatus = 1;
        private uint obrEvent = 0;

        internal uint Invoke(string method, Dictionary<string, object> inParams, Dictionary<string, object> outParams)
        {
            lock (this)
            {
                switch (method)
                {
                    case "IsPasswordExist":
                        outParams["uExist"] = passwords[Level(inParams)] != null ? 1u : 0u;
                        return 0;
                    case "SetPassword":
                        int length = Convert.ToInt32(inParams["uPasswordLen"]);
                        passwords[Level(inParams)] = length == 0 ? null : ((uint[])inParams["szPassword"]).Take(length).ToArray();
                        return 0;
                    case "CheckPassword":
                        uint[] stored = passwords[Level(inParams)] ?? new uint[0];
                        uint[] given = ((uint[])inParams["szPassword"]).Take(Convert.ToInt32(inParams["uPasswordLen"])).ToArray();
                        outParams["uCheckResult"] = stored.SequenceEqual(given) ? 0u : 1u;
                        return 0;
                    case "GetBootSequence":
                        outParams["uBootSequence"] = (byte[])bootSequence.Clone();
                        return 0;
                    case "SetBootSequence":
                        bootSequence = ((int[])inParams["uBootSequence"]).Select(d => (byte)d).ToArray();
                        return 0;
                    case "GetAssetTag":
                        outParams["szAssetTag"] = assetTag;
                        return 0;
                    case "SetAssetTag":
                        assetTag = (string)inParams["szAssetTag"];
                        return 0;
                    case "GetFastBoot":
                        outParams["uBootFlag"] = fastBoot;
                        return 0;
                    case "SetFastBoot":
                        fastBoot = Convert.ToUInt32(inParams["uFastBootFlag"]);
                        return 0;
                    case "GetD2DStatus":
                        outParams["uStatus"] = d2dStatus;
                        return 0;
                    case "EnableOBREvent":
                        obrEvent = Convert.ToUInt32(inParams["uEnable"]);
                        return 0;
                }
                return 1;
            }
        }

        private static int Level(Dictionary<string, object> inParams)
        {
            return Convert.ToUInt32(inParams["uSupervisor"]) == 1u ? 1 : 0;
        }
    }
}
