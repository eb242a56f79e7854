/*
 * Holds the task list for one profile level. Activate and DeActivate walk every task in order,
 * calling Enable or Disable so that each task hooks or unhooks its completion check.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games.Lobby
{
    public class LevelAchievement : MonoBehaviour
    {
        public ProfileLevel profile;
        public List<Task> taskList;

        public void Activate()
        {
            foreach(Task task in taskList)
            {
                task.Enable();
            }
        }

        public void DeActivate()
        {
            foreach (Task task in taskList)
            {
                task.Disable();
            }
        }

        public float CalculatePercentage()
        {
            return 0;
        }

        public bool isCompleted()
        {
            return false;
        }
    }
}
