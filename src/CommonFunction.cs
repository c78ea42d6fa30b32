using System.Collections.Generic;
using UnityEngine;

public static class CommonFunction
{
    // 颜色表，按 COLOR_ID 排列：NONE, RED, YELLOW, BLUE, GREEN, PINK, PURPLE, DARK
    private static readonly string[] colorNumbers = { "#FFFFFF", "#E74C3C", "#F1C40F", "#3498DB", "#2ECC71", "#FF6FB5", "#9B59B6", "#3A3A3A" };

    private static Dictionary<COLOR_ID, Material> materials = new Dictionary<COLOR_ID, Material>();

    /// <summary>
    /// Upper-case "#RRGGBB", as ColorUtility.ToHtmlStringRGB writes it.
    /// </summary>
    public static string GetColorNumberByColorID(COLOR_ID id)
    {
        return colorNumbers[(int)id];
    }

    public static Material GetMaterialByColorID(COLOR_ID id)
    {
        Material material;
        if (!materials.TryGetValue(id, out material))
        {
            material = new Material(Shader.Find("Standard"));
            ColorUtility.TryParseHtmlString(GetColorNumberByColorID(id), out material.color);
            materials.Add(id, material);
        }
        return material;
    }

    /// <summary>
    /// True once the position is well outside the tower, seen from the camera.
    /// </summary>
    public static bool IsFarAwayCamera(Vector3 pos, Vector3 cameraPos)
    {
        return Vector3.Distance(pos, cameraPos) > 50;
    }

    /// <summary>
    /// Angle in degrees of (x, z), so that x = cos(angle) and z = sin(angle).
    /// </summary>
    public static float CalculateAngle(float x, float z)
    {
        return Mathf.Atan2(z, x) * Mathf.Rad2Deg;
    }

    public static float FilteMinNumber(float value, float limit)
    {
        return Mathf.Min(value, limit);
    }
}
