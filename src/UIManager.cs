/*
 * Keeps a stack of shown screens over one scene Canvas and creates screens on demand. Initizlize
 * must run first: it builds the tables, finds the Canvas and fills the name-to-resource-path table
 * from the UIConfig JSON. GetUIByType instantiates a screen prefab under the Canvas the first time
 * a name is requested and caches it. ShowUI and HideUI push screens onto the list and take them
 * off, sending pause and resume to whichever screen is on top. ManagerBase is the matching lazy
 * singleton base for managers, with a separate instance per type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : ManagerBase<UIManager>
{
    private Transform canvasTrans;
    private Dictionary<string, string> uiPathDict;
    /// <summary>
    /// Every screen created so far, shown or hidden, keyed by name; an entry leaves only when its
    /// screen is hidden with destroy.
    /// </summary>
    private Dictionary<string, UIBase> uiCacheDict;
    /// <summary>
    /// Shown screens from bottom to top; the last entry is the current top.
    /// </summary>
    private List<UIBase> uiList;
    private UIManager()
    { }
    public override void Initizlize() {
        base.Initizlize();
        uiPathDict = new Dictionary<string, string>();
        uiCacheDict = new Dictionary<string, UIBase>();
        uiList = new List<UIBase>();
        // Throws if no object named Canvas exists; GetUIByType parents new screens under this
        // transform.
        canvasTrans = GameObject.Find("Canvas").transform;
        
        LoadUIResources(); 
    }

    /// <summary>
    /// The current top is paused before the new screen is pushed on top of it; a screen already in
    /// the stack is taken out first, so it is never in it twice.
    /// </summary>
    public void ShowUI(string uiType,params object[] args) {
        // A name with no path yields null here, so the call then throws at ui.gameObject.
        UIBase ui = GetUIByType(uiType);
        uiList.Remove(ui);
        // Re-showing the current top B over [A, B] removes B, pauses A a second time and re-adds
        // B; B itself gets no OnPause.
        if (uiList.Count > 0) {
            uiList[uiList.Count - 1].OnPause();
        }
        ui.gameObject.SetActive(true);
        uiList.Add(ui);
        ui.OnShow(args);
     }
    public void HideUI(string uiName, bool isDestory = false) {

        if (uiList.Count <= 0)
        {
            Debug.LogWarning("UI栈为空");
            return;
        }

        // This can create and cache a screen that was never shown; the IndexOf check below then
        // returns without further effect.
        UIBase ui = GetUIByType(uiName);

        if (ui == null) {
            Debug.Log("UI 查找失败，请检查UI名称");
            return;
        }

        // The index is taken before removal so it can be compared with the new count: in [A, B,
        // C], hiding C gives index 2, equal to the new count 2, so B resumes; hiding B gives index
        // 1, so nothing resumes.
        int index = uiList.IndexOf(ui);
        if (index < 0) {
            return;
        }
        
        uiList.RemoveAt(index);
        // OnHide gets its default false here even when isDestory is true; destruction is signalled
        // through OnDestory below.
        ui.OnHide();
        
        // Resumes the new top only when the hidden screen was the top, the one that paused it.
        if (uiList.Count > 0 && index == uiList.Count) {
            uiList[uiList.Count - 1].OnResume();
        }
        
        if (isDestory) {
            ui.OnDestory();
            // With the cache entry gone, the next GetUIByType for this name loads a fresh prefab
            // copy.
            uiCacheDict.Remove(uiName);
            UnityEngine.GameObject.Destroy(ui.gameObject);
        }
    }

    public void SetUIIndex(string uiName, int index) {

        UIBase ui = GetUIByType(uiName);
        if (null == ui) {
            Debug.Log(uiName + " UI 类型无效，请检查命名");
            return;
        }
        
        // Sibling order under the parent sets draw order; later siblings draw on top.
        ui.transform.SetSiblingIndex(index);
    }

    public void SetUIToTop(string uiName) {
        // GetComponentsInChildren searches recursively and skips inactive objects by default, so
        // this counts the Canvas and its active descendants at every depth, not only direct
        // children.
        var uiCount = GameObject.Find("Canvas").GetComponentsInChildren<Transform>().Length;
        int uiCountIndex = uiCount - 1;//需要-1 从0开始
        SetUIIndex(uiName, uiCountIndex);
    }
    public UIBase GetUIByType(string uiType) {
        // The tables are created on demand, so a call made before Initizlize finds no path and
        // returns null instead of throwing.
        if (uiCacheDict == null) {
            uiCacheDict = new Dictionary<string, UIBase>();
        }
        if (uiPathDict == null) {
            uiPathDict = new Dictionary<string, string>();
        }

        UIBase ui = null;
        uiCacheDict.TryGetValue(uiType, out ui);
        if (ui == null) {
            string uiPath = "";
            uiPathDict.TryGetValue(uiType,out uiPath);
            if (!string.IsNullOrEmpty(uiPath)) {
                // The copy keeps its local transform under the Canvas (worldPositionStays false);
                // the prefab root must carry a UIBase component.
                ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(uiPath),canvasTrans,false).GetComponent<UIBase>();
               
                // The key can still be present when its cached screen compares equal to null, for
                // example after its GameObject was destroyed outside HideUI; the stale entry is
                // replaced.
                if (uiCacheDict.ContainsKey(uiType)) {
                    uiCacheDict.Remove(uiType);
                }
                
                uiCacheDict.Add(uiType, ui);
                // Records the index of the top screen when the screen is created, -1 when nothing
                // is shown; ShowUI does not update it later.
                ui.PreUIIndex =  uiList.Count - 1;
                ui.OnInit();
                ui.BindUIEvent();
                // New screens start inactive; ShowUI activates them.
                ui.gameObject.SetActive(false);
            }
        }
        return ui;
    }
    
    public bool GetIsShowing(string uiName) {
        UIBase ui = GetUIByType(uiName);
        if (ui == null) {
            Debug.Log("UI  未被初始化");
            return false;
        }
        // Needs both stack membership and an active hierarchy, so a listed screen under an
        // inactive parent counts as not showing.
        return uiList.Contains(ui) && ui.gameObject.activeInHierarchy;
    }
    
    private void LoadUIResources() {
        // A missing asset throws NullReferenceException at .text, and a repeated UIClassName
        // throws in Dictionary.Add below.
        TextAsset textAsset = Resources.Load<TextAsset>("JsonConfig/UIConfig");       
        string ui_config_data = textAsset.text;
        if (string.IsNullOrEmpty(ui_config_data)) {
            throw new Exception("json config is NULL");
        }        
        
        // LitJson maps JSON keys onto same-named public fields, so the root object needs a
        // uiTypeInfoList array of UIClassName/UIPath objects.
        UITypeInfoList uiTypeInfoList = LitJson.JsonMapper.ToObject<UITypeInfoList>(ui_config_data);
        for (int i = 0; i < uiTypeInfoList.uiTypeInfoList.Count; ++i) {
            UITypeInfo uiInfo = uiTypeInfoList.uiTypeInfoList[i];
            uiPathDict.Add(uiInfo.UIClassName,uiInfo.UIPath);
        }
    }
}

/// <summary>
/// 单例类基类
/// Manager 泛型类 约束整个游戏管理类
///  eg 玩家数据管理类   用户数据类
/// </summary>
/// <typeparam name="T"></typeparam>
public class ManagerBase<T> : MonoBehaviour where T : MonoBehaviour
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
            if (instance == null)
            {
                //场景中查找
                instance = (T)FindObjectOfType(typeof(T));
                // When the scene holds more than one object of T, the method returns early and
                // keeps the one found.
                if (FindObjectsOfType(typeof(T)).Length > 1)
                {
                    return;
                }
                //没有创建对象并且挂载脚本
                if (instance == null)
                {
                    instance = new GameObject().AddComponent<T>();
                    instance.name = "[singleton -- Manager]" + typeof(T);
                }
            }
        }

    }

    /// <summary>
    /// Destroying any manager of type T, for example on scene unload or quit, sets the flag for
    /// good, and GetInstance returns null after that.
    /// </summary>
    void OnDestroy()
    {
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
