/*
 * Asset type listing info blocks, each tying an InfoTheme to a sprite and to the localization keys
 * of its header and description.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Data
{
    [CreateAssetMenu(fileName = "Info Data", menuName = "Game Data/Info Data")]
    public class InfoData : ScriptableObject
    {
        public List<InfoDataBlock> InfoDataBlocks = new List<InfoDataBlock>();
    }

    [Serializable]
    public class InfoDataBlock
    {
        public InfoTheme InfoTheme;
        public Sprite Sprite;
        public string HeaderKey;
        public string DescriptionKey;
    }
}
