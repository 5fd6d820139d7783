/*
 * Reads one Windows device setup class, given its GUID. The constructor does all the work in
 * order: it asks SetupAPI for the class name, walks the devices of the class that are currently
 * present to collect their names, then reads the class description from the class's installer
 * registry key. The properties only return what the constructor stored, and the class name and
 * description stay "Unknown" when they cannot be read. Device holds one collected name, and
 * Helper.IsNB counts the battery class's devices.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Runtime.InteropServices;
using static Framework.Library.Struct.SetupAPI;

namespace Framework.Library
{
    public class DeviceClass
    {
        /// <summary>
        /// Kept as a mutable field because every SetupAPI call below takes the GUID by ref.
        /// </summary>
        private Guid devGuid;
        public Guid DevGuid
        {
            get { return devGuid;}
        }

        private string className = "Unknown";
        public string ClassName
        {
            get { return className; }
        }

        private string classDesc = "Unknown";
        public string ClassDesc
        {
            get { return classDesc; }
        }

        private Collection<Device> devices = new Collection<Device>();
        public Collection<Device> Devices
        {
            get{return devices;}
        }

        public DeviceClass(Guid guid)
        {
            devGuid = guid;
            // The first call passes a zero-size buffer as a size query: it writes the needed
            // length into size, and the second call fills a buffer of that capacity. If size stays
            // 0, className keeps "Unknown".
            StringBuilder cls_name = new StringBuilder("");
            cls_name.Capacity = 0;
            uint size = 0;
            SetupAPI.SetupDiClassNameFromGuidA(ref devGuid, cls_name, size, ref size);
            if (size != 0)
            {
                cls_name.Capacity = (int)size;
                SetupAPI.SetupDiClassNameFromGuidA(ref devGuid, cls_name, size, ref size);
                className = cls_name.ToString();
            }

            // One buffer is reused for every device, and its capacity matches the MAX_DEV_LEN
            // length passed to the property reads.
            StringBuilder devName = new StringBuilder("");
            devName.Capacity = (int)Constant.SetupAPI.MAX_DEV_LEN;
            uint devIndex = 0;
            IntPtr hDevInfoSet; bool bResult;
            // DIGCF_PRESENT limits the set to present devices. An invalid handle returns at once,
            // so the device list stays empty and classDesc stays "Unknown".
            hDevInfoSet = SetupAPI.SetupDiGetClassDevsA(ref devGuid, 0, IntPtr.Zero, Constant.SetupAPI.DIGCF_PRESENT);
            if (hDevInfoSet.ToInt64() == Constant.SetupAPI.INVALID_HANDLE_VALUE)
                return;
            // devIndex grows by one per pass until SetupDiEnumDeviceInfo returns false past the
            // last device. A continue jumps to the while test with bResult still true.
            do
            {
                SP_DEVINFO_DATA info = new Struct.SetupAPI.SP_DEVINFO_DATA();
                // cbSize must equal the native SP_DEVINFO_DATA size, which depends on pointer
                // width because of its pointer-sized Reserved field and padding.
                info.cbSize = ((IntPtr.Size == 8) ? 32 : 28); //注意，就是这个地方要求32位环境写28， 64位环境写32。
                info.DevInst = 0;
                info.ClassGuid = Guid.Empty;
                info.Reserved = 0;
                
                bResult = SetupAPI.SetupDiEnumDeviceInfo(hDevInfoSet, devIndex, info);
                if (bResult)
                {
                    bool isDeviceAvailable = false;
                    UInt32 Status = 0;
                    UInt32 Problem = 0;
                    // If the status query fails, the device is treated as available and still gets
                    // a name.
                    if (CMAPI.CM_Get_DevNode_Status(ref Status, ref Problem, info.DevInst, 0) == Constant.CR_SUCCESS)
                    {
                        // A device with status bit 0x400 set or problem code 22 is skipped and
                        // never added to devices.
                        if ((Status & 0x400) != 0 || Problem == 22)
                            isDeviceAvailable = false;
                        else
                            isDeviceAvailable = true;

                        if (isDeviceAvailable == false)
                        {
                            // The continue bypasses the increment at the end of the loop, so the
                            // index has to advance here. Without it the same device would be
                            // enumerated forever.
                            devIndex++;
                            continue;
                        }
                    }

                    // The friendly name is preferred, and the device description is read only when
                    // no friendly name is returned.
                    if (SetupAPI.SetupDiGetDeviceRegistryPropertyA(hDevInfoSet, info, Constant.SetupAPI.SPDRP_FRIENDLYNAME, 0, devName, Constant.SetupAPI.MAX_DEV_LEN, IntPtr.Zero))
                        devices.Add(new Device(devName.ToString()));//friendlyname
                    else
                    {
                        SetupAPI.SetupDiGetDeviceRegistryPropertyA(hDevInfoSet, info, Constant.SetupAPI.SPDRP_DEVICEDESC, 0, devName, Constant.SetupAPI.MAX_DEV_LEN, IntPtr.Zero);
                        devices.Add(new Device(devName.ToString()));
                    }
                }
                devIndex++;
            } while (bResult);
            // Reached only when the set was created, since the invalid-handle case returned
            // earlier.
            SetupAPI.SetupDiDestroyDeviceInfoList(hDevInfoSet);

            IntPtr hkiKey = SetupAPI.SetupDiOpenClassRegKeyExA(ref devGuid, Constant.SetupAPI.MAXIMUM_ALLOWED, Constant.SetupAPI.DIOCR_INSTALLER, IntPtr.Zero, 0);
            if (hkiKey.ToInt64() == Constant.SetupAPI.INVALID_HANDLE_VALUE)
                return;
            else
            {
                uint len = Constant.SetupAPI.MAX_DEV_LEN;
                StringBuilder description = new StringBuilder("");
                description.Capacity = (int)Constant.SetupAPI.MAX_DEV_LEN;

                // A null subkey reads the default value of the opened class key, and a nonzero
                // return is an error code.
                uint error = SetupAPI.RegQueryValueA(hkiKey, 0, description, ref len);
                if(error != 0)
                    classDesc = "Unknown";
                else
                    classDesc = description.ToString();

                SetupAPI.RegCloseKey(hkiKey);
            }
        }
    }

    /// <summary>
    /// Holds one device name, set only by the constructor.
    /// </summary>
    public class Device
    {
        private string devname = "Unknown";

        public Device(string name)
        {
            devname = name;
        }

        public string Name
        {
            get { return devname; }
        }
    }
}
