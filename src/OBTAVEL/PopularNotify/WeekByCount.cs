/*
 * Serializable struct holding a single byte array named day, of any length.
 */
using System;

namespace OBTAVEL.PopularNotify {
    [Serializable]
    public struct WeekByCount  {
        public byte[] day;
    }
}
