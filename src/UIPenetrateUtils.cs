/*
 * Reports whether the pointer is over a UI object, through the current EventSystem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPenetrateUtils : MonoBehaviour
{
    // 点击是否落在UI上
    public bool CheckUIRaycast()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }
}
