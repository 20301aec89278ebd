/*
 * Serializable byte-sized text format codes; none is zero, so it is the default.
 */
namespace OBTAVEL.Localization {
    [System.Serializable]
    public enum TextFormat : byte {
        none = 0,
        json = 1,
        xml = 2,
        Obsolete = 3
    }
}
