/*
 * Each shooting event sets a shared end time 0.3 s ahead. While Time.time is before it, every
 * Update takes back the camera's previous random offset and applies a new one of up to 0.15 on x
 * and y. Once the time has passed, the last offset is removed.
 */
using UnityEngine;

/// <summary>
/// Shakes the camera it sits on for a moment after each hit.
/// </summary>
public class ShakeScreenFX : MonoBehaviour, IEventHandler
{
    private const float SHAKE_TIME = 0.3f;
    private const float SHAKE_RANGE = 0.15f;
    private static float shakeEndTime = -1;
    private Vector3 lastOffset;

    public static bool IsShake()
    {
        return Time.time < shakeEndTime;
    }

    private void Start()
    {
        shakeEndTime = -1;
        APP.EventManager.AddEventListener(EventID.GAMEPLAY_SHOOTTING, this);
    }

    public void OnHandler(int eventCode, object data)
    {
        shakeEndTime = Time.time + SHAKE_TIME;
    }

    // 每帧换一个偏移，结束时还原
    private void Update()
    {
        transform.position -= lastOffset;
        lastOffset = IsShake() ? new Vector3(Random.Range(-SHAKE_RANGE, SHAKE_RANGE), Random.Range(-SHAKE_RANGE, SHAKE_RANGE), 0) : Vector3.zero;
        transform.position += lastOffset;
    }
}
