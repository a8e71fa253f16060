/*
 * Empty component with no fields or methods of its own.
 */
using Game.Data;
using TMPro;
using UnityEngine;

namespace Game
{
    public class ImprovementsApp : MonoBehaviour
    {
        
    }
}
