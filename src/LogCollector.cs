/*
 * Forwards messages, exceptions and errors to the Unity console, and appends each one plus CRLF to
 * a single static string that GetLog returns.
 */
using UnityEngine;
public class LogCollector : MonoBehaviour
{
    /// <summary>
    /// Starts null and grows for the whole session with no trimming. GetLog returns null until
    /// something has been logged.
    /// </summary>
    private static string _msg;

    public static void LogMessage(string msg)
    {
        Debug.Log(msg);
        _msg += msg + "\r\n";
    }

    public static void LogException(System.Exception exception)
    {
        Debug.LogException(exception);
        // Only the exception message is kept here; the stack trace goes to the console alone.
        _msg += exception.Message + "\r\n";
    }

    public static void LogError(object error)
    {
        Debug.LogError(error);
        _msg += error + "\r\n";
    }

    public static string GetLog()
    {
        return _msg;
    }
}
