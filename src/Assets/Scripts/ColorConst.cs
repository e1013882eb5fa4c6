/*
 * Maps small integers to fixed Unity colors, with a grey-blue fallback and a fully transparent
 * color. Each channel is a 0–255 byte value divided by 255.0f, because Unity's Color takes floats
 * from 0 to 1. The methods share no state and can be called in any order.
 */
using UnityEngine;

public class ColorConst
{
    /// <summary>
    /// Inputs 0 to 10 each have a color, and 0 and 10 give the same one. Any other input, negative
    /// ones included, falls to the default, which equals GetNeutralColor. Alpha stays at its
    /// default of 1.
    /// </summary>
    public static Color GetNumberColor(int nbre)
    {
        switch (nbre)
        {
            // The float divisor matters: 161/255 in integer math is 0, while 161/255.0f is about
            // 0.631.
            case 0:     return new Color((255/255.0f), (161/255.0f), (18/255.0f));

            case 1:     return new Color((168/255.0f), (217/255.0f), (0/255.0f));

            case 2:     return new Color((255/255.0f), (92/255.0f), (70/255.0f));
                  
            case 3:     return new Color((255/255.0f), (233/255.0f), (73/255.0f));
                    
            case 4:     return new Color((74/255.0f), (114/255.0f), (186/255.0f));
                    
            case 5:     return new Color((240/255.0f), (39/255.0f), (93/255.0f));

            case 6:     return new Color((251/255.0f), (200/255.0f), (0/255.0f));

            case 7:     return new Color((0/255.0f), (201/255.0f), (221/255.0f));

            case 8:     return new Color((225/255.0f), (100/255.0f), (172/255.0f));

            case 9:     return new Color((0/255.0f), (188/255.0f), (154/255.0f));

            case 10:    return new Color((255/255.0f), (161/255.0f), (18/255.0f));

            default:    return new Color((191/255.0f), (208/255.0f), (225/255.0f));
        }
    }

    public static Color GetInvisibleColor()
    {
        // This is white with alpha 0, so anything drawn with it is fully transparent.
        return new Color((255/255.0f), (255/255.0f), (255/255.0f), (0));
    }

    public static Color GetNeutralColor()
    {
        return new Color((191/255.0f), (208/255.0f), (225/255.0f));
    }

    /// <summary>
    /// This uses the same table as GetNumberColor except for input 3, which gives (249, 218, 92)
    /// instead of (255, 233, 73).
    /// </summary>
    public static Color GetColorSettingNoEffective(int nbre)
    {
        switch (nbre)
        {
            case 0: return new Color((255 / 255.0f), (161 / 255.0f), (18 / 255.0f));

            case 1: return new Color((168 / 255.0f), (217 / 255.0f), (0 / 255.0f));

            case 2: return new Color((255 / 255.0f), (92 / 255.0f), (70 / 255.0f));

            case 3: return new Color((249 / 255.0f), (218 / 255.0f), (92 / 255.0f));

            case 4: return new Color((74 / 255.0f), (114 / 255.0f), (186 / 255.0f));

            case 5: return new Color((240 / 255.0f), (39 / 255.0f), (93 / 255.0f));

            case 6: return new Color((251 / 255.0f), (200 / 255.0f), (0 / 255.0f));

            case 7: return new Color((0 / 255.0f), (201 / 255.0f), (221 / 255.0f));

            case 8: return new Color((225 / 255.0f), (100 / 255.0f), (172 / 255.0f));

            case 9: return new Color((0 / 255.0f), (188 / 255.0f), (154 / 255.0f));

            case 10: return new Color((255 / 255.0f), (161 / 255.0f), (18 / 255.0f));

            default: return new Color((191 / 255.0f), (208 / 255.0f), (225 / 255.0f));
        }
    }
}
