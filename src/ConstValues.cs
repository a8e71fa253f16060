/*
 * Shared 32-bit colors: white, and a red used for low slider fills.
 */
using UnityEngine;

namespace Game
{
    public static class ConstValues
    {
        public static Color32 WHITEColor = Color.white;
        public static Color32 REDColor   = new Color32(192, 57, 43, 255);
    }
}
