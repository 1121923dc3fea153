/*
 * Sorts the screen into three resolution classes by its height over width.
 */
using UnityEngine;

public class DeviceUtil
{
    public static ResolutionType ScreenType()
    {
        // A ratio of 2 or more is the tall class and 1.34 or less the wide one. For example, 1125
        // by 2436 gives 2.17, the tall class, and 1080 by 1920 gives 1.78, the normal class.
        float ratio = (float)Screen.height / Screen.width;
        if (ratio >= 2f)
        {
            return ResolutionType.Screen_Large_IphoneX;
        }
        if (ratio <= 1.34f)
        {
            return ResolutionType.Screen_Large_Ipad;
        }
        return ResolutionType.Screen_Normal;
    }
}
