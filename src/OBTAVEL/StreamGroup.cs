/*
 * Stream group codes FX, VOICE and MUSIC, fixed at 0, 1 and 2.
 */
namespace OBTAVEL {
    public enum StreamGroup {
        FX = 0,
        VOICE = 1,
        MUSIC = 2
    }
}
