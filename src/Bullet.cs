/*
 * Moves a fired ball along an arc computed by hand in FixedUpdate, not by rigidbody gravity. The
 * arc is aimed so the ball reaches the target in about shootTime. If it hits a cylinder of another
 * colour, or any tagged collider that is not a cylinder, it gets a sideways push and falls with
 * slowed gravity time. A same-coloured cylinder removes the ball. During the run phase it is also
 * returned to the pool once it gets too far from the camera.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public COLOR_ID curBulletColorID;
    public bool isShoot = false;

    const float shootTime = 0.3f;
    /// <summary>
    /// The extra 6 of upward speed added in Shoot cancels the drop from this gravity over
    /// shootTime: 6 × 0.3 = 1.8 and 40 × 0.3² / 2 = 1.8, so the ball reaches the target height at
    /// about 0.3 s.
    /// </summary>
    const float G = -40;

    private Vector3 shootSpeedDir = Vector3.zero;
    private Vector3 shootTarget = Vector3.zero;
    private Vector3 shootOrigin = Vector3.zero;

    private Vector3 curGrivaty = Vector3.zero;
    private float dTime = 0;

    private bool isBounce = false;

    public void Shoot(GameObject target)
    {
        // Firing a ball that is already in flight clears its old flight state first.
        if (isShoot)
        {
            StopShoot();
        }
        APP.GameData.SetLastBulletDestory(true);
        isShoot = true;
        // The launch point is fixed in viewport space: horizontal centre, 14% up the screen, 10
        // units in front of the camera.
        transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.14f, 10.0f));
        shootOrigin = transform.position;
        shootTarget = target.transform.position;

        float x = (shootTarget.x - shootOrigin.x) / shootTime;
        // The velocity is the displacement divided by shootTime. For example, a target 3 units
        // above the origin gives 3 / 0.3 + 6 = 16 upward.
        float y = (shootTarget.y - shootOrigin.y) / shootTime + 6.0f;
        float z = (shootTarget.z - shootOrigin.z) / shootTime;

        shootSpeedDir = new Vector3(x, y, z);
        curGrivaty = Vector3.zero;
    }

    public void StopShoot()
    {
        isShoot = false;
        isBounce = false;
        shootSpeedDir = Vector3.zero;
        shootTarget = Vector3.zero;
        shootOrigin = Vector3.zero;
        curGrivaty = Vector3.zero;
        dTime = 0;
        transform.eulerAngles = Vector3.zero;
        transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    void FixedUpdate()
    {
        if(!isShoot)
        {
            return;
        }

        // 重力加速度公式: V = GT
        dTime += isBounce ? Time.fixedDeltaTime/4.0f : Time.fixedDeltaTime;
        // After a bounce, the gravity clock runs at a quarter rate, so the ball sinks slowly while
        // the rigidbody force pushes it sideways.
        curGrivaty.y = G * dTime;
        // 位移=原来位置+ (水平速度向量+当前的重力加速度向量) *时间修正
        transform.position += (shootSpeedDir + curGrivaty) * Time.fixedDeltaTime;
    }

    private void Update()
    {
        if (!APP.GameData.IsGamePhase(GAME_PHASE.ON_RUN))
        {
            return;
        }
        if (CommonFunction.IsFarAwayCamera(gameObject.transform.position, Camera.main.transform.position))
        {
            ReduceSelf();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // A collider whose tag is null or empty is ignored entirely.
        if (string.IsNullOrEmpty(collision.collider.tag))
        {
            return;
        }
        CylinderItem cylinderItem = collision.gameObject.GetComponent<CylinderItem>();
        if (cylinderItem == null || !cylinderItem.curColorID.Equals(curBulletColorID))
        {
            // The push is the horizontal offset from the other object's centre, scaled by 20 here
            // and by 10 in AddForce. StopShoot zeroes the launch speed, and isShoot is then set
            // again so FixedUpdate keeps applying the slowed gravity.
            Vector3 targetDir = (transform.position - collision.gameObject.transform.position) * 20;
            Vector3 bounceDir = new Vector3(targetDir.x, 0, targetDir.z);

            StopShoot();
            gameObject.transform.GetComponent<Rigidbody>().AddForce(bounceDir * 10);
            isShoot = true;
            isBounce = true;
            APP.EventManager.DispatchEvent(EventID.MOBLIE_VIBRATE, MOBLIE_VIBRATE_TYPE.BOUNCE);
        }
        else if(cylinderItem.curColorID.Equals(curBulletColorID))
        {
            ReduceSelf();                            
        }
    }

    private void ReduceSelf()
    {
        // Returning the ball to the pool also calls StopShoot, so a reused ball starts with no
        // flight state.
        APP.ResourceManager.DestoryBullet(this.gameObject);
    }
}
