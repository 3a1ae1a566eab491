using System.IO;

namespace TalviRa.App
{
    /// <summary>
    /// Where the app keeps its files. The folders exist once this class is first used.
    /// </summary>
    public static class Configuration
    {
        public static string AppDataDirectory { get; } = Directory.CreateDirectory(
            Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "TalviRa")).FullName;

        public static string LogsDirectory { get; } = Directory.CreateDirectory(Path.Combine(AppDataDirectory, "logs")).FullName;
    }
}
