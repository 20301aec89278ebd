using UnityEngine;
namespace OBTAVEL.ADS {
    /// <summary>
    /// All known AD networks for usage
    /// </summary>
    public enum AdNetwork {
        /// <summary>
        /// Implicit values run from NeatPlug 0 to Appodeal 7; append new networks at the end.
        /// </summary>
        NeatPlug = 0,
        GoogleAds,
        HomeAds,
        MobFox,
        Kidoz,
        MidGAD,
        HighGAD,
        Appodeal,
    }
    //Positions of ad banner on screen. Top center by default
    public enum AdPosition : int {
        /// <summary>
        /// Values 0 to 8 are row times 3 plus column, e.g. Bottom_Right is 1 * 3 + 2 = 5.
        /// </summary>
        Top_Centered = 0,
        Top_Left = 1,
        Top_Right = 2,
        Bottom_Centered = 3,
        Bottom_Left = 4,
        Bottom_Right = 5,
        Middle_Centered = 6,
        Middle_Left = 7,
        Middle_Right = 8,
        Undefined = 9,
    }
}
