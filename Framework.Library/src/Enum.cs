using System;

namespace Framework.Library
{
	/// <summary>
	/// 系统枚举集合
	/// </summary>
	namespace Enum
	{
		/// <summary>
		/// Edges of the Windows desktop. The ABE prefix denotes application bar edges.
		/// </summary>
		public enum ABEdge : uint
		{
			ABE_LEFT = 0,
			ABE_TOP = 1,
			ABE_RIGHT = 2,
			ABE_BOTTOM = 3,
			ABE_FLOAT = 4
		}

		/// <summary>
		/// Notification messages, which an application bar can send 
		/// to the operating system through the SHAppBarMessage function.
		/// </summary>
		public enum ABMsg : uint
		{
			ABM_NEW = 0x00000000,
			ABM_REMOVE = 0x00000001,
			ABM_QUERYPOS = 0x00000002,
			ABM_SETPOS = 0x00000003,
			ABM_GETSTATE = 0x00000004,
			ABM_GETASKBARPOS = 0x00000005,
			ABM_ACTIVATE = 0x00000006,
			ABM_GETAUTOHIDEBAR = 0x00000007,
			ABM_SETAUTOHIDEBAR = 0x00000008,
			ABM_WINDOWPOSCHANGED = 0x00000009,
			ABM_SETSTATE = 0x0000000A
		}

		/// <summary>
		/// The application bar states that are supported by the operating system. 
		/// An application bar uses the ABM_SETAUTOHIDE notification message 
		/// to specify the supported state.
		/// </summary>
		[Flags]
		public enum ABState : uint
		{
			ABS_NONE = 0x00000000,
			ABS_AUTOHIDE = 0x00000001,
			ABS_ALWAYSONTOP = 0x00000002,
			ABS_BOTH = 0x00000003
		}

		/// <summary>
		/// Values that indicate notifications sent to an application bar 
		/// through a callback message.
		/// </summary>
		public enum ABNotify
		{
			ABN_STATECHANGE = 0,
			ABN_POSCHANGED,
			ABN_FULLSCREENAPP,
			ABN_WINDOWARRANGE,
		}

		public enum TaskBarState
		{
			AutoHide = (int)ABState.ABS_AUTOHIDE,
			AlwaysOnTop = (int)ABState.ABS_ALWAYSONTOP,
		}
	
		public enum eAPInstallState
		{
			InstallNothing = 0,
			InstalleLockOnly,
			InstalleRyOnly,
			InstalleLockeRy
		}

		public enum eRNeedPassword
		{
			NeedPassword = 0,
			DoNotNeedPassword,
		}

		public enum SkinEnum
		{
			Commercial,
			Consumer
		}

		public enum ContextMenuItemEnum
		{
            PortalSetup,
			PasswordSetup,
            NotificationCenter,
			Tutorial,
			OnlineSupport,
			About,
			Help,
			Exit
		}

		public enum ProcessRunType
		{
			Administrator,
			CurrentUser,
			Normal
		}

		/// <summary>
		/// 机器类型,台式机或笔记本
		/// </summary>
		public enum ComputerType
		{
			MachineType_DT = 0,
			MachineType_NB = 1,
			LowStart = 2
		}
		/// <summary>
		/// 密码类型
		/// </summary>
		public enum PasswordType
		{
			Supervisor = 0,
			User = 1
		}
		/// <summary>
		/// 密码操作类型，是创建密码，还是改变密码
		/// </summary>
		public enum PasswordOperation
		{
			CreatePassword = 0,
			ChangePassword = 1
		}

		/// <summary>
		/// DPI设置
		/// </summary>
		public enum DPISetting
		{
			DPI_96 = 0,
			DPI_120 = 1,
			Others = 2
		}

		/// <summary>
		/// Win32 设备能力常数
		/// </summary>
		public enum DeviceCap
		{
			/// <summary>
			/// 设备驱动程序版本
			/// </summary>
			DRIVERVERSION = 0,
			/// <summary>
			/// 设备技术
			/// </summary>
			TECHNOLOGY = 2,
			/// <summary>
			/// 水平大小（毫米）
			/// </summary>
			HORZSIZE = 4,
			/// <summary>
			/// 垂直大小（毫米）
			/// </summary>
			VERTSIZE = 6,
			/// <summary>
			/// 水平宽度（像素）
			/// </summary>
			HORZRES = 8,
			/// <summary>
			/// 垂直高度（像素）
			/// </summary>
			VERTRES = 10,
			/// <summary>
			/// 每个像素的位数
			/// </summary>
			BITSPIXEL = 12,
			/// <summary>
			/// 位平面数
			/// </summary>
			PLANES = 14,
			/// <summary>
			/// 画刷数目
			/// </summary>
			NUMBRUSHES = 16,
			/// <summary>
			/// 钢笔数目
			/// </summary>
			NUMPENS = 18,
			/// <summary>
			/// 标记数目
			/// </summary>
			NUMMARKERS = 20,
			/// <summary>
			/// 字体数目
			/// </summary>
			NUMFONTS = 22,
			/// <summary>
			/// 颜色入口数目
			/// </summary>
			NUMCOLORS = 24,
			/// <summary>
			/// 要求的大小
			/// </summary>
			PDEVICESIZE = 26,
			/// <summary>
			/// 曲线功能
			/// </summary>
			CURVECAPS = 28,
			/// <summary>
			/// 线形功能
			/// </summary>
			LINECAPS = 30,
			/// <summary>
			/// 多边形功能
			/// </summary>
			POLYGONALCAPS = 32,
			/// <summary>
			/// 文字功能
			/// </summary>
			TEXTCAPS = 34,
			/// <summary>
			/// 裁剪功能
			/// </summary>
			CLIPCAPS = 36,
			/// <summary>
			/// 光栅功能
			/// </summary>
			RASTERCAPS = 38,
			/// <summary>
			/// 相对于 Pixel X 的水平因子
			/// </summary>
			ASPECTX = 40,
			/// <summary>
			/// 相对于 Pixel Y 的垂直因子
			/// </summary>
			ASPECTY = 42,
			/// <summary>
			/// 相对于对角线的宽度因子
			/// </summary>
			ASPECTXY = 44,
			/// <summary>
			/// 阴影和混色功能
			/// </summary>
			SHADEBLENDCAPS = 45,
			/// <summary>
			/// 逻辑英寸上的水平像素数目
			/// </summary>
			LOGPIXELSX = 88,
			/// <summary>
			/// 逻辑英寸上的垂直像素数目
			/// </summary>
			LOGPIXELSY = 90,
			/// <summary>
			/// 颜色表中项目数目
			/// </summary>
			SIZEPALETTE = 104,
			/// <summary>
			/// 保留项目数目
			/// </summary>
			NUMRESERVED = 106,
			/// <summary>
			/// 实际颜色分辨率
			/// </summary>
			COLORRES = 108,
			/// <summary>
			/// 物理宽度（以像素为单位）
			/// </summary>
			PHYSICALWIDTH = 110,
			/// <summary>
			/// 绘图区域左边到物理区域左边的水平距离（以像素为单位）
			/// </summary>
			PHYSICALOFFSETX = 112,
			/// <summary>
			/// 绘图区域顶边到物理区域顶边的垂直距离（以像素为单位）
			/// </summary>
			PHYSICALOFFSETY = 113,
			/// <summary>
			/// 水平比例因子
			/// </summary>
			SCALTINGFACTORX = 114,
			/// <summary>
			/// 垂直比例因子
			/// </summary>
			SCALINGFACTORY = 115,
			/// <summary>
			/// 当前窗口刷新速度（以 hz 为单位）
			///</summary>
			VREFRESH = 116,
			/// <summary>
			/// 垂直桌面的高度（以像素为单位）
			/// </summary>
			DESKTOPVERTRES = 117,
            /// <summary>
            /// 水平桌面的宽度（以像素为单位）
            /// </summary>
            DESKTOPHORZRES = 118,
			/// <summary>
			/// 首选位块传输对齐
			/// </summary>
			BLTAIGMENT = 119,
		}
		public enum SingleInstanceCheck
		{
			DuplicateInstance, //only can have one instance
			NewInstance //can have more than one instance
		}

		/// <summary>
		/// 开始菜单、面板设置或程序运行的默认分类选项
		/// </summary>
		public enum eAxMode
		{
			RunMode = 0,
			PanelMode = 1,
			ColorMode = 2
		}

		public enum LogSeverityLevel
		{
			LOGDEBUG = 0,
			LOGINFO = 1,
			LOGWARN = 2,
			LOGERROR = 3,
			LOGFATAL = 4
		}
		public enum SettingScope
		{
			LocalMachine = 0,
			CurrentUser = 1,
		}

		public enum ETFRegistryValue
		{
			Startup = 0,
			VisualEffect = 1,
			Dock = 2,
			ETTab = 3,
			ERProtected = 4,
			PDATA = 5,
			HDATA = 6,
		}

		public enum MachineType
		{
			NonAlririoMachine = 0,
			AlririoMachine = 1
		}

		public enum SECURITY_IMPERSONATION_LEVEL
		{
			SecurityAnonymous = 0,
			SecurityIdentification = 1,
			SecurityImpersonation = 2,
			SecurityDelegation = 3
		}
		public enum TOKEN_INFORMATION_CLASS
		{
			TokenUser = 1,
			TokenGroup = 2,
			TokenPrivileges = 3,
			TokenOwner = 4,
			TokenPrimaryGroup = 5,
			TokenDefaultDacl = 6,
			TokenSource = 7,
			TokenType = 8,
			TokenImpersonationLevel = 9,
			TokenStatistics = 10,
			TokenRestrictedSids = 11,
			TokenSessionId = 12,
			TokenGroupsAndPrivileges = 13,
			TokenSessionReference = 14,
			TokenSandBoxInert = 15,
			TokenAuditPolicy = 16,
			TokenOrigin = 17
		}
		public enum TOKEN_TYPE
		{
			TokenPrimary = 1,
			TokenImpersonation = 2
		}

		public enum NotificationType
		{
			Main = 0,
			NotificationCenter = 1
		}

		public enum NotifySeverity
		{
			HIGH = 0,
			NORMAL = 1,
			LOW = 2
		}

		public enum ReadStatus
		{
			READ = 0,
			UNREAD = 1
		}

		public enum ACERBRANDENUM
		{
			ALRIRIO = 0,
			EMACHINES = 1,
			GATEWAY = 2,
			PACKARDBELL = 3,
		}

		public enum UIStyle
		{
			Aspire,
			TravelMate,
			None
		}

		public enum BIOSUserLevel
		{
			USER = 0,
			ADMIN
		}

		public enum RegistryRoot
		{
			CLASSESROOT,
			CURRENTCONFIG,
			LOCALMACHINE,
			CURRENTUSER
		}

        public enum EllipseSurface
        {
            Left,
            Right,
            Length
        }

        public enum IsInt15UseWMI : uint
        {
            UseDriver = 0,
            UseWMI = 1
        }

        public enum SECURITY_PREDEFINED_IDENTIFIER_AUTHORITIES
        {
            SECURITY_NT_AUTHORITY = 5
        }

        public enum SECURITY_RELATIVE_IDENTIFIER
        {
            SECURITY_BUILTIN_DOMAIN_RID = 0x00000020
        }

        public enum SECURITY_BUILTIN_DOMAIN_IDENTIFIER
        {
            DOMAIN_ALIAS_RID_ADMINS = 0x00000220
        }
    }
}
