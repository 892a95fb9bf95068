/*
 * Scales a 960 by 640 reference layout to the current screen in either orientation: width is the
 * larger screen side, and height is the smaller side minus a panel strip on Kindle Fire. Each
 * multiplier is cached after its first read only when Version.IsIOs is true; on other platforms it
 * is recomputed on every read.
 */
using UnityEngine;

public static class DeviceMultipliers
{
    public static int DefaultHeight = 640;
	
	public static int DefaultWidth = 960; 
	
	const int AmazonFirePanelHeight = 4;	
	
	static bool horizontalMultiplierIsSet = false;
	
	static bool sizeMultiplierIsSet = false;
	
    static bool verticalMultiplierIsSet = false;

    static float horizontalMultiplier = 1;

    static float sizeMultiplier = 1;

    static float verticalMultiplier = 1;

    public static float HorizontalMultiplier
    {
        get
        {
            // For example, a 1920 by 1080 screen gives 1920 / 960 = 2.
            if (horizontalMultiplierIsSet == false || Version.IsIOs == false)
            {
                horizontalMultiplier = (float)ScreenWidth / (float)DefaultWidth;
                horizontalMultiplierIsSet = true;
            }

            return horizontalMultiplier;
        }
    }

	public static int ScreenHeight
	{
		get
		{	
			// Taking the smaller side makes landscape and portrait give the same value.
			int height = Screen.height < Screen.width ? Screen.height : Screen.width;		
			if (Version.Device == Device.KindleFire)
			{
				height -= AmazonFirePanelHeight;
			}
            return height;
        }
    }

	public static int ScreenWidth
	{
		get { return Screen.width > Screen.height ? Screen.width : Screen.height; }
    }

    public static float SizeMultiplier
    {
        get
        {
            if (sizeMultiplierIsSet == false || Version.IsIOs == false)
            {

                // The smaller ratio keeps the layout inside both axes: 1920 by 1080 gives min(1080
                // / 640 = 1.6875, 2) = 1.6875.
                sizeMultiplier = Mathf.Min((float)ScreenHeight / (float)DefaultHeight, (float)ScreenWidth / (float)DefaultWidth);
                sizeMultiplierIsSet = true;
            }

            return sizeMultiplier;
        }
    }

    public static float VerticalMultiplier
    {
        get
        {
            if (verticalMultiplierIsSet == false || Version.IsIOs == false)
            {
                verticalMultiplier = (float)ScreenHeight / (float)DefaultHeight;
                verticalMultiplierIsSet = true;
            }

            return verticalMultiplier;
        }
    }
}
