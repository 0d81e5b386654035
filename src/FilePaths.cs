/*
 * Works out the service's data folders and enumeration-model file paths once, when the class is
 * first used. On Unix-reported platforms they go under a fixed system directory; on every other
 * platform they go beside the executable.
 */
namespace WindToolsService.Common
{
    public static class FilePaths
    {
        public const string CONFIG_FILES_EXTENSION = ".json";
        public const string CONFIG_IMAGES_EXTENSION = ".png";

        // Use different path for Linux deployment
        private static string GetPath(string path) {
            // Any platform value other than Unix falls through to the base-directory branch.
            if(Environment.OSVersion.Platform != PlatformID.Unix)
            {
                return Path.Combine(AppContext.BaseDirectory, path);
            }
            // Plain concatenation, so the relative part is appended unchanged to the fixed prefix.
            return "/var/lib/windtools/" + path;
        }

        /// <summary>
        /// These fields are set once, during static initialization, in the order they are written.
        /// </summary>
        public static string CONFIG_FILES_PATH = GetPath("config-files");
        public static string CONFIG_IMAGES_PATH = GetPath("config-images");
        public static string CUMULUS_FILES_PATH = GetPath("cumulus-files");
        public static string LOG_FILES_PATH = GetPath("logs");

        /// <summary>
        /// The inner Path.Combine uses the current OS separator before GetPath adds the root.
        /// </summary>
        public static string TCP_ENUMERATION_MODEL_PATH = GetPath(Path.Combine("enumeration-models", "TcpEnumerationModel.json"));
        public static string SERIAL_ENUMERATION_MODEL_PATH = GetPath(Path.Combine("enumeration-models", "SerialEnumerationModel.json"));
    }
}
