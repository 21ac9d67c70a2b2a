/*
 * Thin wrappers over UnityEngine.Debug logging, plus assertions. Every method is marked
 * [Conditional], so a call is dropped, together with the evaluation of its arguments, unless the
 * calling code defines DEBUG (for logs and warnings) or ASSERT (for asserts). The Warning
 * overloads log only when their condition is false. The Assert overloads throw UnityException when
 * their condition is false.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class Common
{
    /// <summary>
    /// [Conditional] requires a void return. Building a string for a dropped call costs nothing,
    /// because its arguments are never evaluated.
    /// </summary>
    [Conditional("DEBUG")]
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    [Conditional("DEBUG")]
    public static void Log(string format, params object[] args)
    {
        // string.Format throws FormatException when the format names more arguments than args
        // holds.
        Debug.Log(string.Format(format, args));
    }

    /// <summary>
    /// With no using System, Object resolves to UnityEngine.Object. The context lets the editor
    /// highlight that object when the message is selected.
    /// </summary>
    [Conditional("DEBUG")]
    public static void LogWarning(object message, Object context)
    {
        Debug.LogWarning(message, context);
    }

    [Conditional("DEBUG")]
    public static void LogWarning(Object context, string format, params object[] args)
    {
        Debug.LogWarning(string.Format(format, args), context);
    }

    /// <summary>
    /// Logs only when the condition is false, like an assert that doesn't throw. For example,
    /// Warning(hp &gt; 0, msg) logs when hp is 0.
    /// </summary>
    [Conditional("DEBUG")]
    public static void Warning(bool condition, object message)
    {
        if (!condition)
            Debug.LogWarning(message);
    }

    [Conditional("DEBUG")]
    public static void Warning(bool condition, object message, Object context)
    {
        if (!condition)
            Debug.LogWarning(message, context);
    }

    [Conditional("DEBUG")]
    public static void Warning(bool condition, Object context, string format, params object[] args)
    {
        if (!condition)
            Debug.LogWarning(string.Format(format, args), context);
    }

    /// <summary>
    /// Asserts use their own ASSERT symbol, so they can be on in builds where logging is off. A
    /// false condition throws and unwinds the caller.
    /// </summary>
    [Conditional("ASSERT")]
    public static void Assert(bool condition)
    {
        if (!condition)
            throw new UnityException();
    }

    [Conditional("ASSERT")]
    public static void Assert(bool condition, string message)
    {
        if (!condition)
            throw new UnityException(message);
    }

    [Conditional("ASSERT")]
    public static void Assert(bool condition, string format, params object[] args)
    {
        if (!condition)
            throw new UnityException(string.Format(format, args));
    }
}
