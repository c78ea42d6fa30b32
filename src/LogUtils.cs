/*
 * Module-tagged logging over UnityEngine.Debug. Each instance holds a module name and a color, and
 * every call prefixes the message with the module name inside a rich-text color tag. Instances are
 * built only through Create. Create keeps one instance per module name in a shared static
 * dictionary, so the four static loggers and any later Create with the same name share an
 * instance.
 */
using System;
using System.Collections.Generic;

public class LogUtils
{
    // 模块
    private string module;
    // 字体颜色
    private string color;

    /// <summary>
    /// Must stay declared above Sys, Res, Net and UI: static fields initialize in text order, and
    /// Create needs the dictionary to exist already. It is never cleared, so a module's first color
    /// stays for the whole process.
    /// </summary>
    public static Dictionary<string, LogUtils> selfDebugs = new Dictionary<string, LogUtils>();

    /// <summary>
    /// 系统日志
    /// </summary>
    public static LogUtils Sys = Create("SYS", "#000000");

    /// <summary>
    /// 资源日志
    /// </summary>
    public static LogUtils Res = Create("RES", "#008000");

    /// <summary>
    /// 网络日志
    /// </summary>
    public static LogUtils Net = Create("NET", "#add8e6");

    /// <summary>
    /// UI日志
    /// </summary>
    public static LogUtils UI = Create("UI", "#008080");

    private LogUtils(string module, string color)
    {
        // 模块
        this.module = module;
        // 颜色
        this.color = color;
    }

    /// <summary>
    /// 创建日志
    /// </summary>
    /// <param name="module"> 模块名称 </param>
    /// <param name="color"> 模块颜色 </param>
    /// <returns></returns>
    public static LogUtils Create(string module, string color= "black")
    {
        // A repeated module name returns the existing logger and ignores the color argument; for
        // example, Create("SYS", "red") still returns the #000000 SYS logger.
        if (selfDebugs.ContainsKey(module))
            return selfDebugs[module];
        
        LogUtils logUtils = new LogUtils(module,color);
        selfDebugs.Add(module, logUtils);
        return logUtils;
    }

    public void Log(string str)
    {
        UnityEngine.Debug.Log(Tag(str));
    }
    #region 重载
    public void LogError(object message)
    {
        UnityEngine.Debug.LogError(Tag(message));
    }
    public void LogException(Exception exception)
    {
        // The exception goes through string concatenation, so its ToString text is logged as an
        // error rather than through Debug.LogException.
        UnityEngine.Debug.LogError(Tag(exception));
    }
    public void LogWarning(object message)
    {
        UnityEngine.Debug.LogWarning(Tag(message));
    }
    public void LogFormat(string format, params object[] args)
    {
        // Only the format string gets the tag; Unity fills the args into it afterwards.
        UnityEngine.Debug.LogFormat(Tag(format), args);
    }
    public void LogErrorFormat(string format, params object[] args)
    {
        UnityEngine.Debug.LogErrorFormat(Tag(format), args);
    }
    public void LogWarningFormat(string format, params object[] args)
    {
        UnityEngine.Debug.LogWarningFormat(Tag(format), args);
    }
    // 加上模块名和颜色
    private string Tag(object message)
    {
        // Unity's Console renders the rich-text tag as colored text; for example, Res.Log("x")
        // produces <color=#008000>[RES]</color> x.
        return "<color=" + color + ">[" + module + "]</color> " + message;
    }
    #endregion
}
