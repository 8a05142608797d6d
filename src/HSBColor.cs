/*
 * Converts a hue in degrees plus saturation and brightness in 0..1 into an opaque RGB Color; zero
 * saturation gives gray at the brightness level.
 */
using UnityEngine;

public class HSBColor
{
    public static Color ToColor (float hue, float saturation, float brightness)
	{
        float r = brightness;
        float g = brightness;
        float b = brightness;
        
        if (saturation != 0)
		{
            float max = brightness;
            float dif = brightness * saturation;
            float min = brightness - dif;

            // Each 60° sector fixes one channel at max and one at min and ramps the third. At hue
            // 90 with saturation and brightness 1, red is 0.5, green is 1 and blue is 0.
            float h = hue % 360;
            
            if (h < 60)
			{
                r = max;
                g = h * dif / 60 + min;
                b = min;
             } else if (h < 120)
			{
				r = -(h - 120) * dif / 60 + min;
                g = max;
                b = min;
             } else if (h < 180)
			{
                r = min;
                g = max;
                b = (h - 120) * dif / 60 + min;
             } else if (h < 240)
			{
                r = min;
                g = -(h - 240) * dif / 60 + min;
                b = max;
             } else if (h < 300)
			{
                r = (h - 240) * dif / 60 + min;
                g = min;
                b = max;
             } else if (h <= 360)
			{
                r = max;
                g = min;
                b = -(h - 360) * dif / 60 + min;
             } else
			 {
                r =  0;
                g =  0;
                b =  0;
			}
		}
		
		return new Color(Mathf.Clamp01(r),Mathf.Clamp01(g),Mathf.Clamp01(b),1);
	}
}
