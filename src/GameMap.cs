/*
 * Builds a level's cylinder tower and runs periodic map jobs. Load destroys existing cylinders,
 * then lays out row × CYLINDER_COUNT_PER_CIRCLE pooled cylinders in rings, with odd rows turned by
 * half a step. While it does so, it collects colours through LevelData's LoadBegin, GetItemColor
 * and LoadOver sequence, then hands the group to MapService. On GAME_PHASE events it starts three
 * polling coroutines when the game runs, stops all coroutines on end, and restarts the progress
 * poll on start or none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XX;

// 地图
public class GameMap : MonoBehaviour, IEventHandler
{
    public GameObject cylinederGroup;

    private Coroutine levelProgressRoutine;

    // Use this for initialization
    void Start()
    {
        // Registers for GAME_PHASE as soon as the component starts.
        Initizlize();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Load(LevelData leveData)
    {
        // Old cylinders are destroyed rather than returned to the pool; Unity's Destroy takes
        // effect at the end of the frame.
        Clear();
        // The total height is rows × scale.y × 1.2; for example, 10 rows at scale 1 give 12.
        APP.GameData.CurTotalHeight = leveData.row * transform.localScale.y * 1.2f;

        // LoadBegin must run before GetItemColor because it creates the colour list that
        // GetItemColor fills; LoadOver then publishes the distinct colours.
        leveData.LoadBegin();
        APP.BILogService.LevelStart();

        for (int i=0; i<leveData.row; ++i)
        {
            // Odd rows are turned by half a step, which staggers each ring against the one below.
            float rowOffset = i % 2 == 0 ? 0: Constants.HALF_CYLINDER_STEP_ANGLE_IN_CIRCLE;
            float height = Constants.CYLINDER_ORIGIN_Y + i * transform.localScale.y * 1.2f;

            for (int j=0; j<Constants.CYLINDER_COUNT_PER_CIRCLE; ++j)
            {
                GameObject cylinder = APP.ResourceManager.Cylinder_Pool.Create();
                cylinder.name = "cylinder["+i+","+j+"]";

                cylinder.transform.parent = cylinederGroup.transform;
                // Cylinders are spawned kinematic, so physics does not move them at placement.
                cylinder.GetComponent<Rigidbody>().isKinematic = true;

                CylinderItem cylinderComp = cylinder.GetComponent<CylinderItem>();
                cylinderComp.InitRowCol(i, j);
                cylinderComp.SetColor(leveData.GetItemColor(i, j));

                float deg = Constants.CYLINDER_STEP_ANGLE_IN_CIRCLE * j;
                // Converts polar to Cartesian: on an even row, j = 0 sits at (CIRCLE_RADIUS,
                // height, 0).
                float x =Constants.CIRCLE_RADIUS* Mathf.Cos((deg + rowOffset) * Mathf.Deg2Rad);
                float z =Constants.CIRCLE_RADIUS* Mathf.Sin((deg + rowOffset) * Mathf.Deg2Rad);

                cylinder.transform.position = new Vector3(x, height, z);
            }
           
        }
        leveData.LoadOver();
        APP.MapService.InitLevel(cylinederGroup);
    }    

    void Clear()
    {
        foreach (Transform child in cylinederGroup.transform)
        {
            Destroy(child.gameObject);
        }
    }

    private IEnumerator CheckTopRowJob()
    {
        while(true)
        {
            yield return new WaitForSeconds(Common.CheckTimeInterval);
            APP.MapService.TopRowUpdate();
        }
    }

    private IEnumerator CheckLevelProgress()
    {
        while (true)
        {
            // Polls at twice the base interval and skips the check while the game is paused.
            yield return new WaitForSeconds(Common.CheckTimeInterval*2);
            if (!APP.GameService.GetGamePause())
            {
                APP.GameService.CheckLevelProgress();
            }
        }
    }


    private IEnumerator LockOrUnlockJob()
    {
        while(true)
        {
            // Waits 0.4 × the interval when LockOrUnlockUpdate returns true, and 0.06 × otherwise.
            if (APP.MapService.LockOrUnlockUpdate())
            {
                yield return new WaitForSeconds(Common.CheckTimeInterval * 0.4f);
            }
            else
            {
                yield return new WaitForSeconds(Common.CheckTimeInterval * 0.06f);
            }
        }
    }

    private IEnumerator CheckMissingCylinderItems()
    {
        while (true)
        {
            yield return new WaitForSeconds(Common.CheckTimeInterval);
            APP.MapService.SupplementCylinderItem();
        }
    }

    public void Initizlize()
    {
        APP.EventManager.AddEventListener(EventID.GAME_PHASE, this);
    }

    public void Dispose()
    {
        APP.EventManager.RemoveEventListener(EventID.GAME_PHASE);
    }

    public void OnHandler(int eventCode, object data)
    {
        if (eventCode == EventID.GAME_PHASE)
        {
            if (APP.GameData.IsGamePhase(GAME_PHASE.ON_RUN))
            {
                // These coroutines are not stored; only StopAllCoroutines in the ON_END branch
                // ends them.
                StartCoroutine(CheckTopRowJob());
                StartCoroutine(LockOrUnlockJob());
                StartCoroutine(CheckMissingCylinderItems());
            }           
            else if(APP.GameData.IsGamePhase(GAME_PHASE.ON_END))
            {
                // This also stops the progress poll started in the ON_START branch.
                StopAllCoroutines();
                APP.GameData.SetLastBulletDestory(true);
            }
            else if(APP.GameData.IsGamePhase(GAME_PHASE.ON_START) || APP.GameData.IsGamePhase(GAME_PHASE.NONE))
            {
                // Stops the running progress check before starting it again, so it never runs twice.
                if (levelProgressRoutine != null) StopCoroutine(levelProgressRoutine);
                levelProgressRoutine = StartCoroutine(CheckLevelProgress());
            }
                

        }
    }

}
