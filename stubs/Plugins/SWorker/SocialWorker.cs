// Plug-in stand-in for the SNS poster: prints the post (text and image path) and answers Success.
using System;
using UnityEngine;

namespace SWorker
{
    public enum SocialWorkerResult
    {
        Success,
        NotAvailable,
        Error
    }

    public static class SocialWorker
    {
        public static void PostTwitter(string message, string url, string imagePath, Action<SocialWorkerResult> onResult)
        {
            Console.WriteLine("[SocialWorker] Twitter image=" + (imagePath ?? "none") + " url=" + url + "\n" + message);
            // Always answers Success at once, whereas the real plugin can report NotAvailable or
            // Error.
            if (onResult != null) onResult(SocialWorkerResult.Success);
        }

        public static void PostLine(string message, string imagePath, Action<SocialWorkerResult> onResult)
        {
            Console.WriteLine("[SocialWorker] LINE image=" + (imagePath ?? "none") + "\n" + message);
            if (onResult != null) onResult(SocialWorkerResult.Success);
        }

        public static float GetDensity()
        {
            return Screen.dpi / 160f;
        }
    }
}
