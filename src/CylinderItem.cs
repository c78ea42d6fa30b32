/*
 * One coloured cylinder of the tower. It records the same-coloured cylinders it touches in
 * curAdjacentList, adding them on collision enter or stay and removing them from both lists on
 * exit. A bullet of its colour triggers Clear, which hides it and recursively clears active,
 * non-dark, out-of-water neighbours, so a connected group of one colour vanishes together. Once
 * displaced, or after entering water, FixedUpdate applies forces: a large downward push while out
 * of water, and buoyancy with drag while in it.
 */
using System.Collections.Generic;
using UnityEngine;
using XX;

public class CylinderItem : MonoBehaviour
{
    // 浮力相关
    const float waterDrag = 10.0f;
    const float grivatyFactor = 100.0f;
    const float naviGrivatyFactor = 300.0f;

    /// <summary>
    /// Recomputed on each underwater physics step from the water object, which is found by tag at
    /// Start.
    /// </summary>
    private float waterY = 0;
    private GameObject water;

    // 当前的颜色枚举ID
    public COLOR_ID curColorID = COLOR_ID.NONE;
    // 初始颜色枚举ID
    public COLOR_ID originColorID = COLOR_ID.NONE;
    // 是否接触到了水面
    public bool isInWater = false;

    // 所属的行数
    public int row { get; private set; } = -1;
    // 所属的列数
    public int col { get; private set; } = -1;

    // 设置该方块当前的邻接方块集合
    private List<CylinderItem> curAdjacentList = new List<CylinderItem>();

    // 初始位置
    public Vector3 originPosition = Vector3.zero;

    float floatageVelocity = 0;
    /// <summary>
    /// Scales the horizontal push in CalcFloatage. It starts at 20 and is eased by SmoothDamp
    /// toward 1 over roughly 5 s of underwater steps; floatageVelocity holds SmoothDamp's running
    /// state.
    /// </summary>
    float floatageFactor = 20;

    private ParticleSystem particle;

    // Use this for initialization
    void Start()
    {
        isInWater = false;
        water = GameObject.FindGameObjectWithTag("Water");
        // Captured once at Start; IsMoved measures displacement from this point.
        originPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void InitRowCol(int row, int col)
    {
        this.row = row;
        this.col = col;
    }

    public void SetColor(COLOR_ID color)
    {
        curColorID = color;
        // Sets both the current and the original colour id, then swaps in the material for that
        // colour.
        originColorID = color;
        gameObject.GetComponent<MeshRenderer>().material = CommonFunction.GetMaterialByColorID(color);
    }
    // 是否被移动过
    public bool IsMoved()
    {
        // A cylinder counts as moved once it is at least one world unit from originPosition.
        return Vector3.Distance(originPosition, transform.position) >= 1;
    }
    // 是否含有某个Item在邻接集合中
    public bool IsContainsItem(CylinderItem item)
    {
        return curAdjacentList.Contains(item);
    }
    // 是否相邻的圆柱体是相同的颜色
    public bool IsSameColor(CylinderItem item)
    {
        return curColorID.Equals(item.curColorID);
    }

    public bool IsDarkColor()
    {
        return curColorID.Equals(COLOR_ID.DARK);
    }

    public void SupplementItem(CylinderItem item)
    {
        curAdjacentList.Add(item);
    }

    private void FixedUpdate()
    {
        // 当圆柱体动了，并且处于非粘稳定的状态下，赋予它一个向心的力
        if (IsMoved() && !isInWater)
        {
            // The force is five times the cylinder's x and z coordinates horizontally, plus 100 ×
            // gravity downward. With gravity at -9.81 and position (2, y, 0), the force is (10,
            // -981, 0).
            Vector3 pos = transform.position * 5;
            Vector3 dir = new Vector3(pos.x, Physics.gravity.y * grivatyFactor, pos.z);
            GetComponent<Rigidbody>().AddForce(dir);
        }

        if (isInWater)
        {
            CalcFloatage();          
            // 赋予浮力
            GetComponent<Rigidbody>().drag = waterDrag;
        }
    }

    private void CalcFloatage()
    {
        // The water surface is taken as 0.5 below the water object's position.
        waterY = water.transform.position.y - 0.5f;
        Transform trans = transform;
        float curCylinderBottomY = trans.position.y - trans.localScale.y;
        if (waterY > curCylinderBottomY)
        {
            float depth = 0;
            // Depth is measured from y - scale.y / 2 and capped at scale.y. For example, scale.y
            // 1, y 0 and waterY 0.3 give 0.3 - (-0.5) = 0.8, so the upward force is 300 × |g| ×
            // scale.x × scale.z × 0.8.
            if (waterY - (trans.position.y - trans.localScale.y / 2) > trans.localScale.y)
            {
                depth = trans.localScale.y;
            }
            else
            {
                depth = waterY - (trans.position.y - trans.localScale.y / 2);
            }
            Vector3 pos = transform.position * floatageFactor;
            // The push above was already computed with the previous factor; this update applies
            // from the next step.
            floatageFactor = Mathf.SmoothDamp(floatageFactor, 1, ref floatageVelocity, 5);
            GetComponent<Rigidbody>().AddForce(pos.x, naviGrivatyFactor * Mathf.Abs(Physics.gravity.y) * trans.localScale.x * trans.localScale.z * depth, pos.z);           
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        Bullet bullet = collision.gameObject.GetComponent<Bullet>();        
        CylinderItem cylinder = collision.collider.GetComponent<CylinderItem>();

        // The bullet's own collision handler returns the bullet to the pool on this same colour
        // match.
        if (bullet != null && curColorID == bullet.curBulletColorID)
        {
            APP.EventManager.DispatchEvent(EventID.GAMEPLAY_SHOOTTING, null);
            Clear();
        }

        if (cylinder != null && curColorID == cylinder.curColorID)
        {
            if (!curAdjacentList.Contains(cylinder))
            {
                curAdjacentList.Add(cylinder);
            }
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        CylinderItem otherItem = collision.gameObject.GetComponent<CylinderItem>();
        // Dark cylinders never join a list through a stay contact.
        if (otherItem == null || otherItem.curColorID == COLOR_ID.DARK)
        {
            return;
        }
        if (curColorID == otherItem.curColorID)
        {
            if (!curAdjacentList.Contains(otherItem))
            {
                curAdjacentList.Add(otherItem);
            }
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        CylinderItem cylinder = collision.gameObject.GetComponent<CylinderItem>();
        // Separating from an in-water or dark cylinder leaves both lists unchanged.
        if (cylinder == null || cylinder.isInWater || cylinder.curColorID == COLOR_ID.DARK)
        {
            return;
        }
        // 碰撞离开了则从双方的邻近集合中移除
        if (curAdjacentList.Contains(cylinder))
        {
            // Removes this cylinder from the other one's list as well, so the link goes away on
            // both sides.
            cylinder.RemoveFromAdjacentList(this);
            curAdjacentList.Remove(cylinder);
        }
    }


    private void RemoveFromAdjacentList(CylinderItem cylinder)
    {
        if (cylinder == null)
        {
            return;
        }

        if (curAdjacentList.Contains(cylinder))
        {
            curAdjacentList.Remove(cylinder);
        }
    }

    private void Clear()
    {
        // Deactivating before the loop stops cycles: if A and B list each other, clearing B finds
        // A inactive and skips it.
        gameObject.SetActive(false);
        PlayPargticleAnim(transform.position);
        APP.EventManager.DispatchEvent(EventID.MOBLIE_VIBRATE, MOBLIE_VIBRATE_TYPE.ELIMINATE);
        for (int i = 0; i < curAdjacentList.Count; ++i)
        {
            CylinderItem tmp = curAdjacentList[i];
            if (tmp == null)
            {
                continue;
            }
            // Neighbours that are already cleared, dark or in the water stop the chain, so these
            // keep the rest of the group standing.
            if (tmp.gameObject.activeInHierarchy && tmp.curColorID != COLOR_ID.DARK && !tmp.isInWater)
            {
                tmp.gameObject.SetActive(false);
                PlayPargticleAnim(tmp.transform.position);
                tmp.Clear();
            }

        }
    }

    private void PlayPargticleAnim(Vector3 pos)
    {
        // The tint comes from this cylinder's material, even when pos is a neighbour's position.
        particle = APP.ResourceManager.Particle_Pool.Create();
        ParticleSystem.MainModule main = particle.main;
        main.stopAction = ParticleSystemStopAction.Destroy;
        ParticleSystem.MinMaxGradient gra = new ParticleSystem.MinMaxGradient
        {
            mode = ParticleSystemGradientMode.Color,
            color = this.gameObject.GetComponent<MeshRenderer>().material.color
        };
        main.startColor = gra;

        particle.transform.position = pos;
        particle.Play();
    }
}
