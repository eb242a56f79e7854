/*
 * Clicking or tapping this object's collider calls GameManager.FastForward.
 */
using UnityEngine;

namespace Games.BricksBreaker
{
    public class FastForwardTouchAction : MonoBehaviour
    {
        private void OnMouseDown()
        {
            GameManager.instance.FastForward();
        }
    }
}
