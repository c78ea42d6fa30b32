/*
 * Generic pool that reuses instances. Create pops a cached object or builds one with the supplied
 * factory, then runs the optional init callback. Recliam runs the optional reset callback and
 * pushes the object back, so reuse is last-in first-out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool<T> where T : class
{
    /// <summary>
    /// 创建对象后初始化
    /// </summary>
    private System.Action<T> mInit;
    /// <summary>
    /// 回收时重置对象
    /// </summary>
    private System.Action<T> mReset;
    /// <summary>
    /// 创建新对象委托
    /// </summary>
    private System.Func<T> mNew;
    /// <summary>
    /// 缓存对象的容器
    /// </summary>
    private Stack<T> mStack;
    public ObjectPool(System.Func<T> _new,System.Action<T> _init = null,System.Action<T> _reset = null) { 
        this.mNew = _new;
        this.mInit = _init;
        this.mReset = _reset;
        this.mStack = new Stack<T>();
    }

    public T Create() {
        T t;
        // Only an empty stack calls the factory; init runs on both new and reused objects.
        if (this.mStack.Count == 0) {
            t = this.mNew();
        } else {
            t = this.mStack.Pop();
        }
        if (mInit != null) { 
            mInit(t);
        }
        return t;
    }

    public void Recliam(T t) {
        if (mReset != null) {
            mReset(t);
        }
        mStack.Push(t);
    }

    public void Clear() {
        // Drops cached objects without running reset; objects already handed out are unaffected.
        mStack.Clear();
    }
}
