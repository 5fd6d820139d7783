namespace Framework.Utility.Library
{
    /// <summary>
    /// Notice priorities; they are the notices' severities (see NotifySeverity).
    /// </summary>
    public class EnumPriority
    {
        public const int PRIORITY_HIGH = 0;
    }
}
