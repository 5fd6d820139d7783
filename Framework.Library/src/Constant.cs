using System;

namespace Framework.Library
{
    /// <summary>
    /// Constants of the Windows API calls.
    /// </summary>
    public class Constant
    {
        public const uint CR_SUCCESS = 0x00000000;

        public class SetupAPI
        {
            public static readonly Guid BatteryGUID = new Guid("72631e54-78a4-11d0-bcf7-00aa00b7b32a");
            public const uint DIGCF_PRESENT = 0x00000002;
            public const uint DIOCR_INSTALLER = 0x00000001;
            public const int INVALID_HANDLE_VALUE = -1;
            public const uint MAXIMUM_ALLOWED = 0x02000000;
            public const uint MAX_DEV_LEN = 1000;
            public const uint SPDRP_DEVICEDESC = 0x00000000;
            public const uint SPDRP_FRIENDLYNAME = 0x0000000C;
        }
    }

    /// <summary>
    /// Values shared across the framework.
    /// </summary>
    public class GlobalSpace
    {
        public enum MachineType
        {
            Pelravo = 0,
            Alririo = 1
        }

        public class ShowWindowType
        {
            public const int SW_RESTORE = 9;
        }

        public class SwpFlags
        {
            public const uint SWP_NOSIZE = 0x0001;
            public const uint SWP_NOZORDER = 0x0004;
            public const uint SWP_NOACTIVATE = 0x0010;
        }
    }
}
