using UnityEngine;

/// <summary>
/// Touch state of the current frame, read from the mouse button: a drag, a release, and a tap (a release
/// after a press that barely moved).
/// </summary>
public static class TouchUtil
{
    private const float TAP_MOVE_LIMIT = 10f;
    private static Vector3 pressPos;
    private static float movedDistance;
    private static int lastFrame = -1;

    public static void Init()
    {
        pressPos = Vector3.zero;
        movedDistance = 0;
        lastFrame = -1;
    }

    private static void Refresh()
    {
        if (lastFrame == Time.frameCount)
        {
            return;
        }
        lastFrame = Time.frameCount;
        if (Input.GetMouseButtonDown(0))
        {
            pressPos = Input.mousePosition;
            movedDistance = 0;
        }
        movedDistance = Mathf.Max(movedDistance, Vector3.Distance(pressPos, Input.mousePosition));
    }

    public static bool TouchMoved()
    {
        Refresh();
        return Input.GetMouseButton(0) && Input.GetAxis("Mouse X") != 0;
    }

    public static bool TouchEnded()
    {
        Refresh();
        return Input.GetMouseButtonUp(0);
    }

    public static bool Tap()
    {
        Refresh();
        return Input.GetMouseButtonUp(0) && movedDistance < TAP_MOVE_LIMIT;
    }
}
