/*
 * Process-wide static state: the save device, whether it was checked, save container and file
 * names, and the high score.
 */
namespace funnel
{
    public class Global
    {
        public static EasyStorage.IAsyncSaveDevice SaveDevice;

        public static bool hasCheckedDevice = false;

        public static string containerName = "Farbles_Save";
        public static string fileName_options = "Farbles_Options";
        public static string fileName_game = "HighScore";

        public static int highScore = 0;

    }
}
