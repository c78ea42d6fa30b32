/*
 * Abstract base for screens that UIManager drives. OnInit and BindUIEvent run once after the
 * screen is created, OnShow and OnHide run on show and hide, OnPause and OnResume run when the
 * screen is covered or uncovered, OnDestory runs before destruction, and OnHandler receives
 * events.
 */
using UnityEngine;


public abstract class UIBase : MonoBehaviour, IEventHandler
{
    private int preUIIndex;

    public int PreUIIndex
    {
        get => preUIIndex;
        set => preUIIndex = value;
    }

    public abstract void OnInit();
    public abstract void OnShow(object[] prama);
    public virtual void BindUIEvent()
    {
        
    }     
    
    public abstract void OnHide(bool isDestory = false);
    public virtual void OnPause()
    {
        
    }
    public virtual void OnResume()
    {
        
    }

    public virtual void OnDestory()
    {
        
    }
    public abstract void OnHandler(int eventCode, object data);
}
