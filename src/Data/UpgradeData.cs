/*
 * Asset type for one upgrade: its sprite, header and description localization keys, its price and
 * the UpgradeType it stands for.
 */
using UnityEngine;

namespace Game.Data
{
    [CreateAssetMenu(fileName = "Upgrade Data", menuName = "Game Data/Upgrade Data")]
    public class UpgradeData : ScriptableObject
    {
        public Sprite UpgradeSprite;
        public string HeaderKey;
        public string DescriptionKey;
        public int UpgradePrice;
        public UpgradeType Upgrade;
    }
}
