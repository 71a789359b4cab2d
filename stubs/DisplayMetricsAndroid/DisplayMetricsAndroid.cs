// Stand-in for the DisplayMetricsAndroid helper: the display size in pixels, read from the engine's Screen.
public static class DisplayMetricsAndroid
{
    public static int WidthPixels
    {
        get { return UnityEngine.Screen.width; }
    }

    public static int HeightPixels
    {
        get { return UnityEngine.Screen.height; }
    }
}
