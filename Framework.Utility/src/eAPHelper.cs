using System.Globalization;
using Framework.Library;

namespace Framework.Utility
{
    public class eAPHelper
    {
        /// <summary>
        /// The UI culture of the framework's programs: HKLM LanguageOverride, else the thread's.
        /// </summary>
        public static CultureInfo GetCurrentUICulture()
        {
            return ETFRegistryConfig.HKLM.LanguageOverride;
        }
    }
}
