namespace DSS.Properties {
    using System;

    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DSS.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to items found.
        /// </summary>
        internal static string IDS_TEXT_ItemsFound {
            get {
                return ResourceManager.GetString("IDS_TEXT_ItemsFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to in size.
        /// </summary>
        internal static string IDS_LARGEFILES_SIZEDESC {
            get {
                return ResourceManager.GetString("IDS_LARGEFILES_SIZEDESC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Large Files.
        /// </summary>
        internal static string IDS_Task_Name_LargeFile {
            get {
                return ResourceManager.GetString("IDS_Task_Name_LargeFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Duplicate Files.
        /// </summary>
        internal static string IDS_Task_Name_Duplicate {
            get {
                return ResourceManager.GetString("IDS_Task_Name_Duplicate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Junk Files.
        /// </summary>
        internal static string IDS_Task_Name_JunkFile {
            get {
                return ResourceManager.GetString("IDS_Task_Name_JunkFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Web Files.
        /// </summary>
        internal static string IDS_Task_Name_InternetFile {
            get {
                return ResourceManager.GetString("IDS_Task_Name_InternetFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Find the largest files on your disks..
        /// </summary>
        internal static string IDS_Task_Description_LargeFile {
            get {
                return ResourceManager.GetString("IDS_Task_Description_LargeFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Find files whose contents are the same..
        /// </summary>
        internal static string IDS_Task_Description_Duplicate {
            get {
                return ResourceManager.GetString("IDS_Task_Description_Duplicate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Find temporary files that programs left behind..
        /// </summary>
        internal static string IDS_Task_Description_TempFile {
            get {
                return ResourceManager.GetString("IDS_Task_Description_TempFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Find the files that web browsers keep in their caches..
        /// </summary>
        internal static string IDS_Task_Description_WebFile {
            get {
                return ResourceManager.GetString("IDS_Task_Description_WebFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Looking for large files....
        /// </summary>
        internal static string IDS_OVERVIEW_LARGEFILES_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_OVERVIEW_LARGEFILES_DESCRIPTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Comparing files for duplicates....
        /// </summary>
        internal static string IDS_OVERVIEW_DUPLICATES_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_OVERVIEW_DUPLICATES_DESCRIPTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Looking for temporary files....
        /// </summary>
        internal static string IDS_OVERVIEW_JUNK_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_OVERVIEW_JUNK_DESCRIPTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Looking for cached web files....
        /// </summary>
        internal static string IDS_OVERVIEW_WEB_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_OVERVIEW_WEB_DESCRIPTION", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select all.
        /// </summary>
        internal static string IDS_Overview_StartScan_SelectAll {
            get {
                return ResourceManager.GetString("IDS_Overview_StartScan_SelectAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to scan is running....
        /// </summary>
        internal static string IDS_TEXT_SCANRESULTSUMMARY_RUNNING {
            get {
                return ResourceManager.GetString("IDS_TEXT_SCANRESULTSUMMARY_RUNNING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to scan is finished..
        /// </summary>
        internal static string IDS_TEXT_SCANRESULTSUMMARY_FINISHED {
            get {
                return ResourceManager.GetString("IDS_TEXT_SCANRESULTSUMMARY_FINISHED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to scan was canceled..
        /// </summary>
        internal static string IDS_TEXT_SCANRESULTSUMMARY_CANCELED {
            get {
                return ResourceManager.GetString("IDS_TEXT_SCANRESULTSUMMARY_CANCELED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Canceled.
        /// </summary>
        internal static string IDS_OVERVIEW_TASKSTATE_CANCELED {
            get {
                return ResourceManager.GetString("IDS_OVERVIEW_TASKSTATE_CANCELED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1000.
        /// </summary>
        internal static string HELP_ID_OVERVIEW {
            get {
                return ResourceManager.GetString("HELP_ID_OVERVIEW", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1001.
        /// </summary>
        internal static string HELP_ID_LARGEFILE {
            get {
                return ResourceManager.GetString("HELP_ID_LARGEFILE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1002.
        /// </summary>
        internal static string HELP_ID_DUPLICATE {
            get {
                return ResourceManager.GetString("HELP_ID_DUPLICATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1003.
        /// </summary>
        internal static string HELP_ID_JUNKFILE {
            get {
                return ResourceManager.GetString("HELP_ID_JUNKFILE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1004.
        /// </summary>
        internal static string HELP_ID_WEBFILE {
            get {
                return ResourceManager.GetString("HELP_ID_WEBFILE", resourceCulture);
            }
        }
    }
}
