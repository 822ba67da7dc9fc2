namespace DSS.Data
{
    /// <summary>
    /// Stored as TargetType codes 0 to 4.
    /// </summary>
    public enum ScanTargetType
    {
        unknown = 0,
        FixedDisk = 1,
        CommonFolder = 2,
        CustomFolder = 3,
        TargetGroup = 4,
    }

    /// <summary>
    /// The tasks; large-file and duplicate tasks also name their scan-target tables.
    /// </summary>
    public enum TaskType
    {
        LargeFileTask = 0,
        DuplicateTask = 1,
        JunkFileTask = 2,
        WebFileTask = 3,
    }

    /// <summary>
    /// A folder or disk that a large-file or duplicate scan searches.
    /// </summary>
    public class ScanTarget
    {
        public ScanTarget(string name, string fullPath, ScanTargetType type, bool? isSelected)
        {
            Name = name;
            FullPath = fullPath;
            TargetType = (int)type;
            IsSelected = isSelected;
        }

        public string Name { get; set; }
        public string FullPath { get; set; }
        public string Description { get; set; }
        public int TargetType { get; set; }
        public bool? IsSelected { get; set; }
    }
}
