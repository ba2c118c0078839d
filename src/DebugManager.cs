/*
 * Unqualified Debug calls in global-namespace code bind to this Debug rather than
 * UnityEngine.Debug, so they do nothing; the DebugManager hooks have empty bodies too.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Debug
{
    public static void Log(string logtext)
    {
    }
    public static void LogWarning(System.Exception e)
    {
    }
    public static void LogWarning(string logtext)
    {
    }
    public static void LogError(string logtext)
    {
    }
}

public class DebugManager : MonoBehaviour
{

    public void endStage(bool clear)
    {
    }

    public void clearAllStage()
    {
    }

    public void openAllCharacter()
    {
    }

    public void ResetData()
    {
    }
}
