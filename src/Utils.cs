/*
 * Formats race times for display and checks whether a moment has passed in local time.
 */
using System;

public class Utils {
    /// <summary>
    /// Seconds as "mm:ss.ff", e.g. 83.456 gives "01:23.45".
    /// </summary>
    public static string convertTime2String(float seconds) {
        // Truncates rather than rounds: 59.999 gives 5999 hundredths, "00:59.99".
        int hundredths = (int)(seconds * 100);
        return string.Format("{0:00}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
    }

    public static bool IsTimeArrived(DateTime time) {
        return DateTime.Now >= time;
    }
}
