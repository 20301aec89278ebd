/*
 * Scene identifiers with None at zero and the rest numbered implicitly in declaration order, so
 * inserting or reordering members shifts every later value; for example MainMenu is 3 and
 * PurchaseMeNew is 29.
 */
namespace OBTAVEL {
    /// <summary>
    /// Current scene identifiers
    /// </summary>
    public enum Scenes : int {
        None = 0,
        HomeADSBox,
        RateMeScene,
        MainMenu,
        PurchaseMe,
        NewAdsDemo,
        NotifyTest,
        PopularTestLight,
        Scene0,
        Scene1,
        Scene2,
        Scene3,
        Scene4,
        Scene5,
        Scene6,
        Scene7,
        Scene8,
        Scene9,
        Start_scene,
        Final,
        Scene0_1,
        Scene1_1,
        Scene2_1,
        Scene3_1,
        Scene4_1,
        Scene5_1,
        Scene6_1,
        Scene7_1,
        Scene8_1,
        PurchaseMeNew
    }
}
