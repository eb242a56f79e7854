/*
 * Pop-up that lists the current profile level's tasks, with a tick for each completed one. Show
 * runs the base pop-up, then FillData builds one TaskInformation row per task under parentInfo and
 * enables the scroll rect and layout group. Hide and ResetData destroy those rows, empty the list
 * and disable both components again, so each showing starts with no rows.
 */
using Games.Lobby;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Games.Lobby
{
    public class ProfileDescriptionUIPopup : UIPopUpMenu {
        /// <summary>
        /// Set in Awake, so other scripts can reach the pop-up only after it has awoken.
        /// </summary>
        public static ProfileDescriptionUIPopup instance;
        public List<TaskInformation> taskInformationList;
        public ScrollRect scrollRect;
        public LayoutGroup layoutGroup;
        public TaskInformation taskInformation;
        public Transform parentInfo;
        public Text profileName;

        public override void Awake()
        {
            instance = this;
            base.Awake();
        }

        public override void Show(bool animated)
        {
            base.Show(animated);
            FillData();
            scrollRect.enabled = true;
            layoutGroup.enabled = true;
        }

        public override void Hide(bool animated)
        {
            base.Hide(animated);
            ResetData();
        }

        public override void PopUpAppeared()
        {
            base.PopUpAppeared();
        }

        public override void PopUpDisappeared()
        {
            base.PopUpDisappeared();
        }

        public void ResetData()
        {
            foreach(TaskInformation info in taskInformationList)
            {
                Destroy(info.gameObject);
            }
            taskInformationList.Clear();
           
            scrollRect.enabled = false;
            layoutGroup.enabled = false;
        }

        public void FillData()
        {
            string taskDisplay = string.Empty;
            bool isCompleted = false;

            int profile = (int)Profile.instance.profileLevel;
            // The list is indexed by the level's integer value, so it needs an entry at that
            // position for every level the profile can hold.
            LevelAchievement currentLevel  = InventoryManager.instance.levelAchievementLists[profile];
            profileName.text = currentLevel.profile.ToString();
            foreach (Task achievement in currentLevel.taskList)
            {
                taskDisplay = achievement.taskInfo;
                isCompleted = achievement.isTaskCompleted;
                // This local shadows the static instance field; it is the new row, not the pop-up.
                TaskInformation instance =  Instantiate(taskInformation,parentInfo);
                taskInformationList.Add(instance);
                instance.SetData(isCompleted, taskDisplay);
            }
        }

        public void ClosePopUp()
        {
            Hide(true);
            ResetData();
            scrollRect.enabled = false;
            layoutGroup.enabled = false;
        }
    }
}
