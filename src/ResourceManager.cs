/*
 * Loads four prefabs and wraps each in an ObjectPool built from create, init and reset callbacks;
 * InitObjectPool must run before any pool is used. Cylinders and bullets are pooled as
 * GameObjects, while both particle pools hold ParticleSystem components cloned from their prefabs.
 * The public Destory methods deactivate an object and hand it back with Recliam. The bullet
 * version calls StopShoot first, so a pooled bullet keeps no flight state.
 */
using UnityEngine;
using XX;

// 资源管理
public class ResourceManager : ManagerBase<ResourceManager>
{
    // 圆柱
    public ObjectPool<GameObject> Cylinder_Pool;
    // 子弹
    public ObjectPool<GameObject> Bullet_Pool;
    // 粒子
    public ObjectPool<ParticleSystem> Particle_Pool;
    // 胜利粒子
    public ObjectPool<ParticleSystem> VictoryParticle_Pool;

    GameObject bullet = null;
    GameObject cylinder = null;
    ParticleSystem partSystem = null;
    ParticleSystem victoryPartSystem = null;
    private ResourceManager()
    {
    }

    public void InitObjectPool()
    {
        bullet = Resources.Load("Prefabs/Game/Bullet") as GameObject;
        cylinder = Resources.Load("Prefabs/Game/Cylinder") as GameObject;
        // Instantiating a component clones its whole GameObject and returns the matching component
        // on the copy.
        partSystem = Resources.Load<GameObject>("Prefabs/Game/PS").GetComponent<ParticleSystem>();
        victoryPartSystem = Resources.Load<GameObject>("Prefabs/Game/ConfettiFountainRainbow").GetComponent<ParticleSystem>();
        // Each pool receives its create, init and reset functions in that order.
        Cylinder_Pool = new ObjectPool<GameObject>(CreateCyclinder, InitCylinder, ResetCylinder);
        Bullet_Pool = new ObjectPool<GameObject>(CreateBullet, InitBullet, ResetBullet);
        Particle_Pool = new ObjectPool<ParticleSystem>(CreateParticle, InitParticle, ResetParticle);
        VictoryParticle_Pool = new ObjectPool<ParticleSystem>(CreateVictoryParticle,InitVictoryPartice,ResetVictoryParticle);
    }

    GameObject CreateCyclinder()
    {
        return GameObject.Instantiate(cylinder);
    }
    GameObject CreateBullet()
    {
        return GameObject.Instantiate(bullet);
    }
    ParticleSystem CreateParticle()
    {
        return GameObject.Instantiate(partSystem);
    }

    ParticleSystem CreateVictoryParticle()
    {
        return GameObject.Instantiate(victoryPartSystem);
    }

    private void InitCylinder(GameObject obj)
    {
        obj.SetActive(true);
    }

    private void ResetCylinder(GameObject obj)
    {
        obj.transform.rotation = Quaternion.identity;
        obj.transform.position = Vector3.zero;
        obj.GetComponent<MeshRenderer>().material = null;
        // Clears the colour ids and the in-water flag so a reused cylinder starts with no colour.
        obj.GetComponent<CylinderItem>().curColorID = COLOR_ID.NONE;
        obj.GetComponent<CylinderItem>().originColorID = COLOR_ID.NONE;
        obj.GetComponent<CylinderItem>().isInWater = false;
        obj.name = "";
    }

    public void DestoryCylinder(GameObject obj)
    {
        obj.SetActive(false);
        Cylinder_Pool.Recliam(obj);
    }

    private void InitBullet(GameObject obj)
    {
        obj.SetActive(true);
        Vector3 cachePos = Camera.main.transform.position;
        // Places the bullet at the camera position with x and z negated; Shoot later moves it to
        // the launch point.
        obj.transform.position = new Vector3(-cachePos.x, cachePos.y, -cachePos.z);
        obj.transform.rotation = Quaternion.identity;
    }

    private void ResetBullet(GameObject obj)
    {
        obj.GetComponent<Rigidbody>().velocity = Vector3.zero;
        obj.GetComponent<MeshRenderer>().material = null;
    }

    public void DestoryBullet(GameObject obj)
    {
        // Resets flight state and velocity before the bullet is deactivated and reclaimed.
        obj.GetComponent<Bullet>().StopShoot();
        obj.SetActive(false);
        Bullet_Pool.Recliam(obj);
    }

    private void InitParticle(ParticleSystem particle)
    {
        particle.gameObject.SetActive(true);
    }
    private void InitVictoryPartice(ParticleSystem particle)
    {
        particle.gameObject.SetActive(true);
    }
    private void ResetVictoryParticle(ParticleSystem particle)
    {
        particle.Stop();
    }

    private void DestoryVictoryParticle(ParticleSystem particle)
    {
        particle.gameObject.SetActive(false);
        APP.ResourceManager.VictoryParticle_Pool.Recliam(particle);
    }

    private void ResetParticle(ParticleSystem particle)
    {
        particle.Stop();
    }

    public void DestoryParticle(ParticleSystem particle)
    {
        particle.gameObject.SetActive(false);
        APP.ResourceManager.Particle_Pool.Recliam(particle);        
    }

    public override void Initizlize()
    {
        base.Initizlize();
    }

    public override void Dispose()
    {
        base.Dispose();
    }
}
