// Stand-in for the DisplayMetricsAndroid plug-in, which reads the Android device's screen size in pixels.
// Here the player sets it.
public class DisplayMetricsAndroid
{
    public static int WidthPixels = 1280;
    public static int HeightPixels = 800;
}
