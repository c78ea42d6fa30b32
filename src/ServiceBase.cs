/*
 * Lazy singleton base for MonoBehaviour services. GetInstance returns a cached static instance; on
 * first use it finds one in the scene or creates a new GameObject carrying the component. Each
 * closed type T has its own instance, flag and lock. Once any object of that type is destroyed,
 * the flag stays set and GetInstance returns null from then on.
 */
using UnityEngine;
/// <summary>
/// 单例类基类
/// Manager 泛型类 约束整个游戏管理类
///  eg 玩家数据管理类   用户数据类
/// </summary>
/// <typeparam name="T"></typeparam>
public class ServiceBase<T> : MonoBehaviour where T : MonoBehaviour
{
    //static static 单例不受scene 影响
    //单例类的对象的静态对象
    private static T instance;
    //提供访问类的对象的接口
    private static bool applicationIsQuitting = false;
    private static object initLock = new object();
    public static T GetInstance()
    {
        //游戏主场景销毁
        if (applicationIsQuitting)
        {
            return null;
        }

        if (instance == null)
        {
            CreateInstance();
        }
        return instance;
    }

    //创建对象方法
    static void CreateInstance()
    {
        lock (initLock)
        {
            // Checked again inside the lock so that two callers cannot both create an object.
            if (instance == null)
            {
                //场景中查找
                instance = (T) FindObjectOfType(typeof(T));
                // When the scene holds more than one object of T, the method returns early and
                // keeps the one FindObjectOfType picked.
                if (FindObjectsOfType(typeof(T)).Length > 1)
                {
                    return;
                }
                //没有创建对象并且挂载脚本
                if (instance == null)
                {
                    instance = new GameObject().AddComponent<T>();
                    instance.name = "[singleton -- Service]" + typeof(T);
                }
            }
        }

    }

    void OnDestroy() {
        applicationIsQuitting = true;
    }
    /// <summary>
    /// 启动时初始化监听器
    /// </summary>
    public virtual void Initizlize()
    { }
    /// <summary>
    /// 释放
    /// </summary>
    public virtual void Dispose()
    { }
}
