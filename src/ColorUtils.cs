/*
 * Converts 0–255 channel values into Unity's 0–1 Color range, clamping out-of-range input first,
 * so 128 becomes about 0.502 and 300 becomes 1. The Set methods change one channel of the caller's
 * Color through ref, and CreateRGBColor builds a whole one.
 */
using UnityEngine;

public static class ColorUtils
{

    public static void SetRed(ref Color c, float r)
    {
        c.r = Mathf.Clamp(r, 0, 255)/255;
    }

    public static void SetGreen(ref Color c, float g)
    {
        c.g = Mathf.Clamp(g, 0, 255) / 255;
    }


    public static void SetBlue(ref Color c, float b)
    {
        c.b = Mathf.Clamp(b, 0, 255) / 255;
    }

    public static void SetAlpha(ref Color c, float a)
    {
        c.a = Mathf.Clamp(a, 0, 255) / 255;
    }


    public static Color CreateRGBColor(float r, float g, float b, float a)
    {
        var c = new Color();
        c.r = Mathf.Clamp(r, 0, 255) / 255;
        c.g = Mathf.Clamp(g, 0, 255) / 255;
        c.b = Mathf.Clamp(b, 0, 255) / 255;
        c.a = Mathf.Clamp(a, 0, 255) / 255;

        return c;
    }


    public static Color CreateRGBColor(float r, float g, float b)
    {
        // Alpha 255 becomes 1, so this form gives a fully opaque color.
        return CreateRGBColor(r, g, b, 255);
    }

}
