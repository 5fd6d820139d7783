namespace Framework.NotificationCenter.Properties
{

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources
    {
        internal static System.Drawing.Bitmap eLock
        {
            get
            {
                object obj = ResourceManager.GetObject("eLock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap eLock_Warning_High
        {
            get
            {
                object obj = ResourceManager.GetObject("eLock_Warning_High", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap eLock_Warning_Low
        {
            get
            {
                object obj = ResourceManager.GetObject("eLock_Warning_Low", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Notification_arrowL_H
        {
            get
            {
                object obj = ResourceManager.GetObject("Notification_arrowL_H", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Notification_arrowL_N
        {
            get
            {
                object obj = ResourceManager.GetObject("Notification_arrowL_N", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Notification_arrowL_P
        {
            get
            {
                object obj = ResourceManager.GetObject("Notification_arrowL_P", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Notification_arrowR_H
        {
            get
            {
                object obj = ResourceManager.GetObject("Notification_arrowR_H", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Notification_arrowR_N
        {
            get
            {
                object obj = ResourceManager.GetObject("Notification_arrowR_N", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Notification_arrowR_P
        {
            get
            {
                object obj = ResourceManager.GetObject("Notification_arrowR_P", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Notification_close_H
        {
            get
            {
                object obj = ResourceManager.GetObject("Notification_close_H", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Notification_close_N
        {
            get
            {
                object obj = ResourceManager.GetObject("Notification_close_N", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Notification_close_P
        {
            get
            {
                object obj = ResourceManager.GetObject("Notification_close_P", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap NotificationInfoBg_MT
        {
            get
            {
                object obj = ResourceManager.GetObject("NotificationInfoBg_MT", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Warning_Hight
        {
            get
            {
                object obj = ResourceManager.GetObject("Warning_Hight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Warning_Low
        {
            get
            {
                object obj = ResourceManager.GetObject("Warning_Low", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Warning_Normal
        {
            get
            {
                object obj = ResourceManager.GetObject("Warning_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Framework.NotificationCenter.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
