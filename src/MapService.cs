/*
 * Tracks the level's cylinder stack. It finds the highest standing row and turns it into the total
 * height that other services read. It also darkens (locks) rows below a band at the top, so only
 * that band is playable. InitLevel must run first; it resets the row trackers. TopRowUpdate
 * rewrites the height when the top row changes and applies the first lock once. After that,
 * LockOrUnlockUpdate moves lastUnlockRow one row per call toward its goal.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class MapService : ServiceBase<MapService> 
{
    public GameObject cylinederGroup;   //地图节点
    public bool canClick;

    bool isNeedInitLevel = true;    //是否初始化地图
    int lastTopRow = -1;    //上一个最高行数
    int lastUnlockRow = 0; //上一个解锁行数，一开始设置为最小行数
    
    /// <summary>
    /// 初始化地图
    /// </summary>
    /// <param name="cylinederGroup">Cylindered group.</param>
    public void InitLevel (GameObject cylinederGroup)
    {
        this.cylinederGroup = cylinederGroup;
        isNeedInitLevel = true;
        lastTopRow = -1;
        lastUnlockRow = 0;
        canClick = false;

        if (APP.LevelDataManager.GetLevelIsShowAds(APP.GameData.GetCurGameLevel()))
        {
            APP.FaceBookAdsService.LoadInterstitialAds();
        }
        APP.FaceBookAdsService.LoadRewardedVidoe();
    }

    /// <summary>
    /// 获取关卡进度
    /// </summary>
    /// <returns>The vaild cylinder count.</returns>
    public Tuple<int,int> GetVaildCylinderCount()
    {
        int count = 0;
        // Inactive children are included. A cylinder counts when it has moved or is not active and
        // enabled, so the result is (counted, total) for GameService's progress percent.
        CylinderItem[] items = cylinederGroup.GetComponentsInChildren<CylinderItem>(true);
        for (int i = 0; i < items.Length; i++)
        {
            count += items[i].IsMoved() || !items[i].isActiveAndEnabled ? 1 : 0;
        }

        return new Tuple<int, int> (count, items.Length);
    }

    /// <summary>
    /// 更新最高行数
    /// </summary>
    public void TopRowUpdate()
    {
        CylinderItem[] cylinders = cylinederGroup.GetComponentsInChildren<CylinderItem>();
        int topRow = GetTopRow();
        if (topRow == lastTopRow)
        {
            return;
        }

        APP.GameData.CurTotalHeight = Constants.CYLINDER_ORIGIN_Y + topRow * transform.localScale.y * 1.2f;

        // On the first change only, locks every unmoved row at or below topRow minus the
        // enabled-layer count. lastUnlockRow stays 0, so later calls step up through those rows
        // again.
        if (isNeedInitLevel)
        {
            int onceRows = APP.GameData.GetCurGameLevel().Equals(0) ? Constants.MAX_ENABLE_LAYER_FIRST : Constants.MAX_ENABLE_LAYER;
            LockOrUnlockCylinders(cylinders, true, topRow - onceRows);
            isNeedInitLevel = false;
        }

        lastTopRow = topRow;
    }

    public int GetTopRow()
    {
        float maxHeight = 0;
        CylinderItem[] cylinders = cylinederGroup.GetComponentsInChildren<CylinderItem>();
        // Only active cylinders not in water count. maxHeight starts at 0, so if none is above 0,
        // the row is computed from height 0.
        for (int i = cylinders.Length - 1; i >= 0; i--)
        {
            CylinderItem cylinder = cylinders[i];
            if (!cylinder.isInWater && maxHeight < cylinder.transform.position.y)
            {
                maxHeight = cylinder.transform.position.y;
            }
        }

        // Rows are 1.2 apart above CYLINDER_ORIGIN_Y, so a top at origin + 6.1 gives 5.08, which
        // rounds to row 5.
        maxHeight = (maxHeight - Constants.CYLINDER_ORIGIN_Y) / 1.2f;
        return Mathf.RoundToInt(maxHeight);
    }

    public bool LockOrUnlockUpdate()
    {
        if (isNeedInitLevel)
        {
            return false;
        }

        bool isUnlock = false;
        CylinderItem[] lockCylinders = cylinederGroup.GetComponentsInChildren<CylinderItem>();
        int onceRows = APP.GameData.GetCurGameLevel().Equals(0) ? Constants.MAX_ENABLE_LAYER_FIRST : Constants.MAX_ENABLE_LAYER;
        int lockRows = this.lastTopRow - onceRows;

        // canClick turns on once the walk has caught up with the goal row.
        if (lockRows == this.lastUnlockRow)
        {
            canClick = true;
        }

        //当前解锁行在最大行左边
        if (this.lastUnlockRow < lockRows)
        {
            // With a last top row of 12 and, say, 6 enabled layers, the goal is 6. From 0, each
            // call raises lastUnlockRow by one and relocks rows up to it. If the top drops to row
            // 10, the goal becomes 4, and each call lowers lastUnlockRow, unlocks rows above it
            // and returns true.
            this.lastUnlockRow += 1;
        }
        else if (this.lastUnlockRow > lockRows)
        {
            this.lastUnlockRow -= 1;
            isUnlock = true;
        }
        else
        {
            return false;
        }

        LockOrUnlockCylinders(lockCylinders, isUnlock, this.lastUnlockRow);
        return isUnlock;
    }

    /// <summary>
    /// 设置补充方块
    /// </summary>
    public void SupplementCylinderItem()
    {
        CylinderItem[] cylinders = cylinederGroup.GetComponentsInChildren<CylinderItem>();
        for (int i = 0; i < cylinders.Length; i++)
        {
            CylinderItem v = cylinders[i];

            // Dark cylinders are the locked ones and are skipped on both sides. Each pair is
            // tested once, starting from the lower index.
            if(v.IsDarkColor())
            {
                continue;
            } 

            for (int j = i + 1; j < cylinders.Length; j++)
            {
                CylinderItem c = cylinders[j];

                if(c.IsDarkColor())
                {
                    continue;
                } 

                if (v.IsSameColor(c) && !v.IsContainsItem(c) && Vector3.Distance(v.transform.position,c.transform.position) <= Constants.CHECK_MISSINF_ITEM_DIS_LIMIT)
                {
                    v.SupplementItem(c);
                }
            }
        }
    }

    void LockOrUnlockCylinders(CylinderItem[] cylinders, bool isUnlock, int unlockLimitRow)
    {
        for (int i = 0; i < cylinders.Length; i++)
        {
            CylinderItem item = cylinders[i];
            if (item.IsMoved())
            {
                continue;
            }

            if (isUnlock)
            {
                if (item.row > unlockLimitRow)
                {
                    UnlockCylinder(item);
                }
            }
            else
            {
                if (item.row <= unlockLimitRow)
                {
                    LockCylinder(item);
                }
            }
        }
    }

    /// <summary>
    /// 锁定
    /// </summary>
    /// <param name="item">Item.</param>
    void LockCylinder(CylinderItem item)
    {
        // Sets the dark material and the DARK id but leaves originColorID unchanged, so
        // UnlockCylinder can restore the color.
        item.GetComponent<MeshRenderer>().material = CommonFunction.GetMaterialByColorID(COLOR_ID.DARK);
        item.curColorID = COLOR_ID.DARK;
        APP.EventManager.DispatchEvent(EventID.MOBLIE_VIBRATE, MOBLIE_VIBRATE_TYPE.LOCK);
    }

    /// <summary>
    /// 解锁
    /// </summary>
    /// <param name="item">Item.</param>
    void UnlockCylinder(CylinderItem item)
    {
        MeshRenderer renderer = item.GetComponent<MeshRenderer>();
        Rigidbody rigidbody = item.GetComponent<Rigidbody>();

        renderer.material = CommonFunction.GetMaterialByColorID(item.originColorID);
        item.curColorID = item.originColorID;
        // Turns physics back on so the cylinder can move. Each lock and each unlock also sends a
        // vibrate event.
        rigidbody.isKinematic = false;
        APP.EventManager.DispatchEvent(EventID.MOBLIE_VIBRATE, MOBLIE_VIBRATE_TYPE.UNLOCK);
    }
}
