/*
 * Builds a static table that maps gesture labels to direction chains such as "_Dn_Up". Each chain
 * is made only of the eight tokens that ScreenTouchFingerScript.DirectionDetect emits (R, UpR, Up,
 * UpL, L, DnL, Dn, DnR), each with a leading underscore. ScreenTouchFingerScript.Start calls
 * AddData to fill gestPack. After each stroke, TestGestures scans every entry and compares the
 * stroke's accumulated gestDir to each value by exact string equality, then shows the matching
 * key. Matching is order-sensitive and all-or-nothing, so a chain that appears nowhere here yields
 * no label. The number suffix in a key plays no part in matching.
 */
using System.Collections.Generic;

/// <summary>
/// Holds only static state, so the one table is shared by every caller and outlives any single
/// component that reads it.
/// </summary>
public static class GestureData
{

    /// <summary>
    /// The key is the label written to the on-screen text, and the value is the chain compared
    /// against gestDir. Lookup runs from value to key by scanning, so several keys may hold the
    /// same value, and each of them then counts as a match.
    /// </summary>
    public static Dictionary<string, string> gestPack = new Dictionary<string, string>();
    /// <summary>
    /// Dictionary.Add throws ArgumentException when a key already exists, so this may run only once
    /// while gestPack still holds its entries. A second call without first clearing the static
    /// dictionary fails on the first key.
    /// </summary>
    public static void AddData()
    {
        // Single-segment strokes. A drag with no detected corner gets exactly one token, added by
        // LateUpdate when the finger lifts, so a straight swipe right gives "_R" and matches
        // HorLine_0. Diagonal single tokens such as "_UpR" have no entry and give no label.
        gestPack.Add("HorLine_0", "_R");
        gestPack.Add("HorLine_1", "_L");
        gestPack.Add("VerLine_0", "_Up");
        gestPack.Add("VerLine_1", "_Dn");

        // Two-segment strokes that go down and come back up, with straight or diagonal tokens
        // accepted for either half. For example, down-right then up-right gives "_DnR_UpR" (V_0),
        // while a straight down-then-up gives "_Dn_Up" (V_2).
        gestPack.Add("V_0", "_DnR_UpR");
        gestPack.Add("V_1", "_DnL_UpL");
        gestPack.Add("V_2", "_Dn_Up");
        gestPack.Add("V_3", "_DnR_Up");
        gestPack.Add("V_4", "_Dn_UpL");
        gestPack.Add("V_5", "_Dn_UpR");
        gestPack.Add("V_6", "_DnL_Up");

        // The V group with the order reversed: up first, then down, as in "_Up_Dn" for A_2.
        gestPack.Add("A_0", "_UpR_DnR");
        gestPack.Add("A_1", "_UpL_DnL");
        gestPack.Add("A_2", "_Up_Dn");
        gestPack.Add("A_3", "_UpR_Dn");
        gestPack.Add("A_4", "_Up_DnL");
        gestPack.Add("A_5", "_Up_DnR");
        gestPack.Add("A_6", "_UpL_Dn");

        // Three-segment strokes that leave and return along one axis, as in "_R_DnL_R": right,
        // back down-left, then right again. A chain like "_R_L_R" is reachable because a token is
        // emitted at every detected corner, from the net travel since the previous corner, not
        // only when the compass sector changes.
        gestPack.Add("Z_0", "_R_DnL_R");
        gestPack.Add("Z_1", "_R_L_R");
        gestPack.Add("Z_2", "_L_UpR_L");
        gestPack.Add("Z_3", "_L_R_L");
        gestPack.Add("Z_4", "_DnR_L_DnR");
        gestPack.Add("Z_5", "_DnR_DnL_R");
        gestPack.Add("Z_6", "_DnR_DnL_DnR");

        // Three-segment strokes that start downward and finish upward with a sideways middle part.
        gestPack.Add("U_0", "_Dn_R_Up");
        // Holds the same chain as U_0, so one stroke matches both keys. TestGestures logs each
        // match, and the label keeps whichever key it enumerates last.
        gestPack.Add("U_1", "_Dn_R_Up");
        gestPack.Add("U_2", "_Dn_UpR_Up");
        gestPack.Add("U_3", "_Dn_L_Up");
        gestPack.Add("U_4", "_Dn_UpL_Up");
        gestPack.Add("U_5", "_DnR_UpR_Up");
        gestPack.Add("U_6", "_DnL_UpL_Up");
        gestPack.Add("U_7", "_Dn_L_UpL");
        gestPack.Add("U_8", "_DnL_DnR_UpR");
        gestPack.Add("U_9", "_Dn_R_UpR");
        gestPack.Add("U_10", "_Dn_DnR_UpR");
        gestPack.Add("U_11", "_Dn_DnR_Up");
        gestPack.Add("U_12", "_DnL_UpL_UpR");
        

        // Counterclockwise loops. A circle can start anywhere and can be cut into chains of
        // differing length depending on where corners fall, so many rotations and lengths of the
        // same loop are listed. In angles measured from screen right, CCW_1 runs L 180, Dn 270, R
        // 0, UpR 45, UpL 135, L 180, turning counterclockwise at each step.
        gestPack.Add("Circle_CCW_1", "_L_Dn_R_UpR_UpL_L");
        gestPack.Add("Circle_CCW_2", "_L_DnR_UpR_UpL_L");
        gestPack.Add("Circle_CCW_3", "_DnL_Dn_R_Up_L");
        gestPack.Add("Circle_CCW_4", "_UpR_UpL_L_Dn_DnR");
        gestPack.Add("Circle_CCW_5", "_L_DnR_R_Up_L");
        gestPack.Add("Circle_CCW_6", "_DnL_DnR_R_Up_L");
        gestPack.Add("Circle_CCW_7", "_L_Dn_R_Up_UpL");
        gestPack.Add("Circle_CCW_8", "_UpL_DnL_DnR_R_Up");
        gestPack.Add("Circle_CCW_9", "_Up_L_Dn_DnR");
        // Same chain as Circle_CCW_4, so a stroke producing it matches both keys.
        gestPack.Add("Circle_CCW_10", "_UpR_UpL_L_Dn_DnR");
        gestPack.Add("Circle_CCW_11", "_DnL_DnR_UpR_UpL_L");
        gestPack.Add("Circle_CCW_12", "_Dn_L_UpL_R");
        gestPack.Add("Circle_CCW_13", "_Up_L_DnL_DnR");
        gestPack.Add("Circle_CCW_14", "_UpR_UpL_L_Dn_R");
        gestPack.Add("Circle_CCW_15", "_DnL_DnR_UpR_L");
        gestPack.Add("Circle_CCW_16", "_Dn_R_Up_L_DnL");
        gestPack.Add("Circle_CCW_17", "_R_UpL_L_Dn_R");
        gestPack.Add("Circle_CCW_18", "_R_UpR_UpL_L_Dn");
        gestPack.Add("Circle_CCW_19", "_R_UpL_L_Dn");
        gestPack.Add("Circle_CCW_20", "_Up_L_DnR");
        gestPack.Add("Circle_CCW_21", "_DnR_UpR_UpL_DnL_DnR");
        gestPack.Add("Circle_CCW_22", "_DnL_DnR_R_Up_L_DnL");
        gestPack.Add("Circle_CCW_23", "_R_Up_L_DnL_DnR_R");
        gestPack.Add("Circle_CCW_24", "_DnL_DnR_R_UpL_L");
        gestPack.Add("Circle_CCW_25", "_UpL_DnL_DnR_UpR_Up");
        gestPack.Add("Circle_CCW_26", "_L_DnR_UpR_UpL_L_Dn");
        gestPack.Add("Circle_CCW_27", "_DnL_DnR_R_Up_L_L");
        gestPack.Add("Circle_CCW_28", "_Up_L_DnR_R");
        gestPack.Add("Circle_CCW_29", "_Up_DnL_DnR");
        gestPack.Add("Circle_CCW_30", "_R_UpL_L_DnR");
        gestPack.Add("Circle_CCW_31", "_DnL_R_UpL");
        gestPack.Add("Circle_CCW_32", "_UpR_L_DnR");
        gestPack.Add("Circle_CCW_33", "_L_DnR_R");
        // A token repeated back to back ("_R_R") can still occur in gestDir. DirectionDetect drops
        // the repeat only from gestDirections and its red dots, never from the string that is
        // matched.
        gestPack.Add("Circle_CCW_34", "_L_R_R");
        gestPack.Add("Circle_CCW_35", "_DnR_Up_L");
        gestPack.Add("Circle_CCW_36", "_R_UpL_L");
        // Only two tokens, up-right then down-left, a half-turn reversal. A loop with few detected
        // corners reduces to its net directions between them, and this short chain is accepted as
        // a circle.
        gestPack.Add("Circle_CCW_37", "_UpR_DnL");
        gestPack.Add("Circle_CCW_38", "_L_DnR_UpR");
        gestPack.Add("Circle_CCW_39", "_DnL_R_UpR_UpL_L");
        gestPack.Add("Circle_CCW_40", "_R_UpL_DnL");
        gestPack.Add("Circle_CCW_41", "_UpR_DnL_DnR");
        gestPack.Add("Circle_CCW_42", "_Dn_UpR_L");
        gestPack.Add("Circle_CCW_43", "_R_L_DnL");
        gestPack.Add("Circle_CCW_44", "_UpL_DnR_R");
        gestPack.Add("Circle_CCW_45", "_UpL_Dn_R");
        gestPack.Add("Circle_CCW_46", "_L_DnL_DnR");
        gestPack.Add("Circle_CCW_47", "_L_DnR_R_UpL");
        gestPack.Add("Circle_CCW_48", "_DnR_UpL_L");
        gestPack.Add("Circle_CCW_49", "_DnL_R_L");
        gestPack.Add("Circle_CCW_50", "_DnL_R_UpR_L_L");
        gestPack.Add("Circle_CCW_51", "_DnR_Up_DnL");
        gestPack.Add("Circle_CCW_52", "_DnL_R_L_L");
        gestPack.Add("Circle_CCW_53", "_DnR_UpL_DnL");
        gestPack.Add("Circle_CCW_54", "_DnR_UpR_L");
        gestPack.Add("Circle_CCW_55", "_R_UpR_UpL_L");
        gestPack.Add("Circle_CCW_56", "_R_UpR_L_DnL");
        gestPack.Add("Circle_CCW_57", "_UpR_L_DnL");
        gestPack.Add("Circle_CCW_58", "_UpL_DnL_R");
        gestPack.Add("Circle_CCW_59", "_UpR_L_Dn_R_Up_L");
        gestPack.Add("Circle_CCW_60", "_DnL_R_Up_L");
        gestPack.Add("Circle_CCW_61", "_DnL_R_UpR_L");
        gestPack.Add("Circle_CCW_62", "_DnL_DnR_R_L_L");
        gestPack.Add("Circle_CCW_63", "_DnL_R_R_UpL_L");
        gestPack.Add("Circle_CCW_64", "_UpR_UpL_L_DnR");

        // The same key pattern continues. Keys only need to be distinct, so numbering may go on
        // past any point as long as no number repeats.
        gestPack.Add("Circle_CCW_65", "_UpR_L_DnL_R");
        gestPack.Add("Circle_CCW_66", "_UpR_L_DnL_DnR");
        gestPack.Add("Circle_CCW_67", "_UpR_L_Dn");
        gestPack.Add("Circle_CCW_68", "_DnR_R_UpL_L");
        gestPack.Add("Circle_CCW_69", "_R_UpR_L");
        gestPack.Add("Circle_CCW_70", "_DnL_R_UpL_L");
        gestPack.Add("Circle_CCW_71", "_L_DnR_R_UpL_L");
        gestPack.Add("Circle_CCW_72", "_Dn_R_UpR_L");
        gestPack.Add("Circle_CCW_73", "_UpR_L_DnR_R");
        gestPack.Add("Circle_CCW_74", "_UpR_L_Dn_R");
        gestPack.Add("Circle_CCW_75", "_R_UpL_DnL_DnR");
        gestPack.Add("Circle_CCW_76", "_R_UpR_L_Dn");
        gestPack.Add("Circle_CCW_77", "_L_DnL_DnR_R");
        gestPack.Add("Circle_CCW_78", "_R_Up_UpL_DnL");
        gestPack.Add("Circle_CCW_79", "_R_Up_L_DnL_DnR");
        gestPack.Add("Circle_CCW_80", "_R_L_DnL_DnR");
        gestPack.Add("Circle_CCW_81", "_DnR_Up_L_DnR");
        gestPack.Add("Circle_CCW_82", "_DnR_UpR_UpL_DnL");
        gestPack.Add("Circle_CCW_83", "_UpR_UpL_DnL_R");
        gestPack.Add("Circle_CCW_84", "_DnL_DnR_UpR_UpL_DnL");
        gestPack.Add("Circle_CCW_85", "_DnR_R_L_DnL");
        gestPack.Add("Circle_CCW_86", "_DnR_R_Up_L_DnL");
        gestPack.Add("Circle_CCW_87", "_R_Up_L_DnL");
        gestPack.Add("Circle_CCW_88", "_R_UpL_L_DnL");
        gestPack.Add("Circle_CCW_89", "_Dn_R_UpR_UpL_DnL_Dn");
        gestPack.Add("Circle_CCW_90", "_Dn_R_UpR_L_DnL");
        gestPack.Add("Circle_CCW_91", "_L_R_UpR_L");
        gestPack.Add("Circle_CCW_92", "_DnL_R_R_L_L");
        gestPack.Add("Circle_CCW_93", "_Dn_R_UpL_L");
        gestPack.Add("Circle_CCW_94", "_DnR_R_L_L");
        gestPack.Add("Circle_CCW_95", "_L_DnR_R_L");
        gestPack.Add("Circle_CCW_96", "_L_R_R_UpL_L");
        gestPack.Add("Circle_CCW_97", "_DnR_R_L");
        gestPack.Add("Circle_CCW_98", "_L_DnR_UpR_L");
        gestPack.Add("Circle_CCW_99", "_L_Dn_R_UpL");
        gestPack.Add("Circle_CCW_100", "_L_R_UpR_UpL");
        gestPack.Add("Circle_CCW_101", "_DnL_DnR_R_UpL");
        gestPack.Add("Circle_CCW_102", "_DnL_DnR_UpR_UpL");
        gestPack.Add("Circle_CCW_103", "_DnR_UpR_L_DnL");
        gestPack.Add("Circle_CCW_104", "_Dn_R_UpR_L_L");
        gestPack.Add("Circle_CCW_105", "_DnR_UpR_UpL_L");
        gestPack.Add("Circle_CCW_106", "_Dn_R_UpL_DnL");
        gestPack.Add("Circle_CCW_107", "_DnR_R_UpL_DnL");
        gestPack.Add("Circle_CCW_108", "_Dn_R_UpR_UpL_DnL");
        gestPack.Add("Circle_CCW_109", "_DnL_R_UpR_UpL_DnL");
        gestPack.Add("Circle_CCW_110", "_Dn_UpR_UpL_L");
        gestPack.Add("Circle_CCW_111", "_Up_L_DnL_R");
        gestPack.Add("Circle_CCW_112", "_UpR_UpL_DnL_Dn");
        gestPack.Add("Circle_CCW_113", "_DnL_R_R_UpL_DnL");
        gestPack.Add("Circle_CCW_114", "_DnR_UpR_L_L");
        gestPack.Add("Circle_CCW_115", "_DnL_R_UpR_L_DnL");
        gestPack.Add("Circle_CCW_116", "_UpR_UpL_DnL_DnR");
        gestPack.Add("Circle_CCW_117", "_Dn_DnR_UpR_UpL_L");
        gestPack.Add("Circle_CCW_118", "_Dn_UpR_UpL_DnL");
        gestPack.Add("Circle_CCW_119", "_DnL_R_Up_DnL");
        gestPack.Add("Circle_CCW_120", "_Dn_R_L_DnL");
        gestPack.Add("Circle_CCW_121", "_L_DnL_DnR_UpR_UpL");
        gestPack.Add("Circle_CCW_122", "_R_L_Dn");
        gestPack.Add("Circle_CCW_123", "_Dn_UpR_UpL");
        gestPack.Add("Circle_CCW_124", "_UpL_L_DnR_R");
        gestPack.Add("Circle_CCW_125", "_UpR_L_R");

        // Clockwise loops, built the same way with the turn order reversed. CW_2 runs R 360, DnL
        // 225, L 180, UpR 45, so each step lowers the angle that DirectionDetect measures from
        // screen right.
        gestPack.Add("Circle_CW_1", "_DnR_UpL");
        gestPack.Add("Circle_CW_2", "_R_DnL_L_UpR");
        gestPack.Add("Circle_CW_3", "_DnR_L_UpR");
        // Same chain as Circle_CW_71, so both keys match the same stroke.
        gestPack.Add("Circle_CW_4", "_R_DnL_L");
        gestPack.Add("Circle_CW_5", "_Up_R_Dn_L_UpL");
        gestPack.Add("Circle_CW_6", "_L_UpR_R_DnL");
        gestPack.Add("Circle_CW_7", "_Dn_UpL_DnR");
        gestPack.Add("Circle_CW_8", "_UpL_UpR_DnR_DnL_L");
        gestPack.Add("Circle_CW_9", "_R_DnR_DnL_L");
        gestPack.Add("Circle_CW_10", "_L_R_DnR");
        gestPack.Add("Circle_CW_11", "_UpL_UpR_R_DnL_L");
        gestPack.Add("Circle_CW_12", "_R_DnL_L_Up_UpR");
        gestPack.Add("Circle_CW_13", "_R_Dn_L_UpL_UpR");
        gestPack.Add("Circle_CW_14", "_R_DnR_DnL_L_UpR");
        gestPack.Add("Circle_CW_15", "_UpR_DnR_DnL_L_UpR");
        gestPack.Add("Circle_CW_16", "_DnR_DnL_L_UpR");
        gestPack.Add("Circle_CW_17", "_R_DnL_L_UpR_R");
        gestPack.Add("Circle_CW_18", "_DnR_L_UpL_R");
        gestPack.Add("Circle_CW_19", "_R_L_UpL_UpR");
        gestPack.Add("Circle_CW_20", "_R_DnL_L_Up_R");
        gestPack.Add("Circle_CW_21", "_DnR_L_UpL_UpR_R");
        gestPack.Add("Circle_CW_22", "_R_Dn_L_Up_UpR");
        gestPack.Add("Circle_CW_23", "_R_Dn_L_UpL");
        gestPack.Add("Circle_CW_24", "_R_DnL_L_Up");
        gestPack.Add("Circle_CW_25", "_Dn_L_Up_UpR");
        gestPack.Add("Circle_CW_26", "_DnR_DnL_L_UpR_R");
        gestPack.Add("Circle_CW_27", "_DnR_L_UpL_R_R");
        gestPack.Add("Circle_CW_28", "_DnL_L_UpR_R");
        gestPack.Add("Circle_CW_29", "_UpR_DnR_DnL_L");
        gestPack.Add("Circle_CW_30", "_L_UpR_R_Dn");
        gestPack.Add("Circle_CW_31", "_Dn_L_UpR_R");
        gestPack.Add("Circle_CW_32", "_UpR_R_DnL_L");
        gestPack.Add("Circle_CW_33", "_R_DnR_L_UpL");
        gestPack.Add("Circle_CW_34", "_Up_R_DnL_L");
        gestPack.Add("Circle_CW_35", "_UpL_R_DnR_DnL_L");
        gestPack.Add("Circle_CW_36", "_UpL_R_DnL_L");
        gestPack.Add("Circle_CW_37", "_UpL_R_R_DnL_L");
        gestPack.Add("Circle_CW_38", "_R_L_L_UpR");
        gestPack.Add("Circle_CW_39", "_L_UpR_R");
        gestPack.Add("Circle_CW_40", "_UpL_R_DnR_L_L");
        gestPack.Add("Circle_CW_41", "_UpL_R_R_L_UpL");
        gestPack.Add("Circle_CW_42", "_Up_R_DnR_DnL_L");
        gestPack.Add("Circle_CW_43", "_R_DnL_UpL");
        gestPack.Add("Circle_CW_44", "_Dn_L_Up_R_DnR");
        gestPack.Add("Circle_CW_45", "_DnR_L_Up_R");
        gestPack.Add("Circle_CW_46", "_R_DnL_UpL_UpR");
        gestPack.Add("Circle_CW_47", "_DnR_L_Up_UpR");
        gestPack.Add("Circle_CW_48", "_R_Dn_L_UpR");
        gestPack.Add("Circle_CW_49", "_R_DnR_L_UpL_UpR");
        gestPack.Add("Circle_CW_50", "_R_Dn_DnL_UpL_UpR");
        gestPack.Add("Circle_CW_51", "_UpL_UpR_DnR_L");
        gestPack.Add("Circle_CW_52", "_UpL_R_DnR_L");
        gestPack.Add("Circle_CW_53", "_UpR_R_L");
        gestPack.Add("Circle_CW_54", "_Up_R_DnR_L_UpL");
        gestPack.Add("Circle_CW_55", "_UpL_R_Dn_L");
        gestPack.Add("Circle_CW_56", "_UpR_R_Dn_L");
        gestPack.Add("Circle_CW_57", "_UpR_DnR_DnL_UpL");
        gestPack.Add("Circle_CW_58", "_UpR_DnR_L_UpL");
        gestPack.Add("Circle_CW_59", "_UpR_R_DnL_L_UpR");
        gestPack.Add("Circle_CW_60", "_DnR_L_UpL_UpR");
        gestPack.Add("Circle_CW_61", "_R_L_UpR");
        gestPack.Add("Circle_CW_62", "_R_Dn_L_UpL_R");
        gestPack.Add("Circle_CW_63", "_R_DnL_L_R");
        gestPack.Add("Circle_CW_64", "_UpR_DnR_L_Up");
        gestPack.Add("Circle_CW_65", "_DnR_L_L_UpR");
        gestPack.Add("Circle_CW_66", "_R_L_L_R");
        gestPack.Add("Circle_CW_67", "_DnR_L_UpR_R");
        gestPack.Add("Circle_CW_68", "_DnR_DnL_UpL_UpR_R");
        gestPack.Add("Circle_CW_69", "_R_L_UpL_R");
        gestPack.Add("Circle_CW_70", "_DnR_DnL_UpL_UpR");
        gestPack.Add("Circle_CW_71", "_R_DnL_L");
        gestPack.Add("Circle_CW_72", "_UpR_R_DnL_UpL");
        gestPack.Add("Circle_CW_73", "_UpR_R_L_L");
        gestPack.Add("Circle_CW_74", "_R_DnR_L_L");
        gestPack.Add("Circle_CW_75", "_L_UpR_R_L");
        gestPack.Add("Circle_CW_76", "_DnL_L_R_R");
        gestPack.Add("Circle_CW_77", "_L_UpL_R");
        gestPack.Add("Circle_CW_78", "_R_DnR_L");
        gestPack.Add("Circle_CW_79", "_R_Dn_UpL");
        gestPack.Add("Circle_CW_80", "_L_R_DnL");
        gestPack.Add("Circle_CW_81", "_DnL_L_R_DnR");
        gestPack.Add("Circle_CW_82", "_R_L_UpL");
        gestPack.Add("Circle_CW_83", "_R_L_UpR_R");
        gestPack.Add("Circle_CW_84", "_R_DnL_UpL_R");
        gestPack.Add("Circle_CW_85", "_DnR_DnL_UpL_R");
        gestPack.Add("Circle_CW_86", "_DnR_L_UpL");
        gestPack.Add("Circle_CW_87", "_DnR_DnL_L_R");
        gestPack.Add("Circle_CW_88", "_R_Dn_L_R");
        gestPack.Add("Circle_CW_89", "_DnR_L_L_UpR_R");
        gestPack.Add("Circle_CW_90", "_DnR_L_L_R");
        gestPack.Add("Circle_CW_91", "_UpL_R_DnR_DnL");
        gestPack.Add("Circle_CW_92", "_UpR_DnR_L_L");
        gestPack.Add("Circle_CW_93", "_DnR_L_R");
        gestPack.Add("Circle_CW_94", "_R_L_Up_R");
        gestPack.Add("Circle_CW_95", "_L_R_DnR_DnL");
        gestPack.Add("Circle_CW_96", "_DnL_UpL_UpR_R_DnL");
        gestPack.Add("Circle_CW_97", "_L_UpR_DnR_DnL");
        gestPack.Add("Circle_CW_98", "_R_DnR_L_UpR");
        gestPack.Add("Circle_CW_99", "_UpL_UpR_DnR");
        gestPack.Add("Circle_CW_100", "_UpL_R_DnL");
        gestPack.Add("Circle_CW_101", "_UpR_R_L_UpL");
        gestPack.Add("Circle_CW_102", "_Up_R_L_UpL");
        gestPack.Add("Circle_CW_103", "_UpL_R_DnR_DnL_UpL");
        gestPack.Add("Circle_CW_104", "_R_L_Up");
        gestPack.Add("Circle_CW_105", "_UpL_R_DnR");
        gestPack.Add("Circle_CW_106", "_DnL_R_Up_DnL");
        gestPack.Add("Circle_CW_107", "_DnR_DnL_Up_R");
        gestPack.Add("Circle_CW_108", "_DnR_L_Up");
        gestPack.Add("Circle_CW_109", "_Up_R_L_L");
        gestPack.Add("Circle_CW_110", "_UpL_R_Dn");
        gestPack.Add("Circle_CW_111", "_UpR_DnR_L");
        gestPack.Add("Circle_CW_112", "_DnR_DnL_UpL");
        gestPack.Add("Circle_CW_113", "_UpL_UpR_DnR_DnL");
        // New patterns go before the closing brace with an unused key. Values may use only the
        // eight tokens, each with its leading underscore, because the comparison is plain string
        // equality with no normalization.
        gestPack.Add("Circle_CW_114", "_R_R_L_L");


    }

}
