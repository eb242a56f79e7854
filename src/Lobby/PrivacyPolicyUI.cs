/*
 * Pop-up that shows a privacy policy panel once and remembers acceptance in PlayerPrefs. Show
 * reveals the canvas group before the base pop-up shows, unless the stored flag is already 1. The
 * agree toggle gates the OK button, and OK hides the panel and saves the flag so that later shows
 * skip it.
 */
using Games.Lobby;
using UnityEngine;
using UnityEngine.UI;

namespace Games.Lobby
{
    public class PrivacyPolicyUI : UIPopUpMenu
    {
        public CanvasGroup privacyPolicy;
        public Button agreeButton;
        public Button okButton;
        public Image tickButton;
        /// <summary>
        /// Starts false, so the first agree tap turns the tick and the OK button on; each later tap
        /// flips both.
        /// </summary>
        private bool agree = false;
        public string privacyPolicyURL;

        public const string IsPrivacyPolicyShown = "IsPrivacyPolicyShown";

        public override void Awake()
        {
            base.Awake();
        }

        public override void Show(bool animated)
        {
            ShowPrivacyPolicy();
            base.Show(animated);
        }

        public override void Hide(bool animated)
        {
            base.Hide(animated);
        }

        public void ShowPrivacyPolicy()
        {
            // An unset key reads as 0, so the panel shows until OK has been tapped once; base.Show
            // in Show still runs after this early return.
            if(PlayerPrefs.GetInt(IsPrivacyPolicyShown)== 1)
            {
                HidePrivacyPolicy();
                Hide(false);
                return;
            }

            privacyPolicy.alpha = 1;
            privacyPolicy.interactable = true;
            privacyPolicy.blocksRaycasts = true;
        }

        public void HidePrivacyPolicy()
        {
            privacyPolicy.alpha = 0;
            privacyPolicy.interactable = false;
            privacyPolicy.blocksRaycasts = false;
        }

        public void PrivacyPolicyOkTapped()
        {
            HidePrivacyPolicy();
            PlayerPrefs.SetInt(IsPrivacyPolicyShown, 1);
        }

        public void AgreeButtonTapped()
        {
            agree = !agree;
            if (agree)
            {
                tickButton.enabled = true;
                okButton.interactable = true;
            }
            else
            {
                tickButton.enabled = false;
                okButton.interactable = false;
            }
        }

        public void PrivacyPolicyButton()
        {
            Application.OpenURL(privacyPolicyURL);
        }
    }
}
