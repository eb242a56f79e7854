/*
 * One task row in the description pop-up: SetData shows the tick only when isChecked is true and
 * sets the row text.
 */
using Games.Lobby;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Games.Lobby
{
    public class TaskInformation : MonoBehaviour
    {
        public Image tickMark;
        public Text information;

        public void SetData(bool isChecked,string message)
        {
            tickMark.enabled = isChecked;
            information.text = message;
        }
    }
}
