/*
 * Declares a Unity component with no fields or methods of its own.
 */
using UnityEngine;

namespace Game
{
    public class ObjectPreviewCreator : MonoBehaviour
    {
    }
}
