/*
 * Drives one ball color entry in the shop. Unlock state lives in PlayerPrefs under IsBricksBreaker
 * plus the color index plus "unlocked": 1 when unlocked, 0 or missing when locked, and color 0
 * needs no unlock. Start shows the lock and price on locked colors. SelectThisBall picks an
 * unlocked color, and UnlockThisBall spends coins to unlock and select one, saving coins and
 * selection to PlayerPrefs. A lock that cannot be bought pulses through ScaleLock and ScaleObject.
 */
namespace Games.BricksBreaker
{
  using UnityEngine;
  using System.Collections;
  using System.Collections.Generic;
  using UnityEngine.UI;

  public class ShopSet : MonoBehaviour
  {
    public Image BallColor;
    public Image Selected;
    public Text NumberOfCoinsRequiredToUnlockText;
    public GameObject LockedObject;
    public int numberOfBallColor;
    public int NumberOfCoinsRequiredToUnlock;
    private float targetScaleValue;
    private IEnumerator scaleObjectRoutine;

    void Start()
    {
      BallColor.sprite = GameManager.instance.BallColors[numberOfBallColor];
      if (numberOfBallColor != 0)
      {
        if (PlayerPrefs.GetInt(GameManager.IsBricksBreaker + numberOfBallColor + "unlocked") == 0)
        {
          NumberOfCoinsRequiredToUnlockText.text = "" + NumberOfCoinsRequiredToUnlock;
          LockedObject.SetActive(true);
          Selected.enabled = false;
        }
      }
    }

    //If the Ball color is unlocked than the lock object is hidden and the color of ball is selected;
    public void SelectThisBall()
    {
      if (numberOfBallColor == 0)
      {
        // Clearing the highlight on every entry first leaves only this one selected.
        GameManager.instance.ResetSelectedInShopScreen();
        Selected.enabled = true;
        PlayerPrefs.SetInt(GameManager.SelectedColorBricksBreaker, numberOfBallColor);
      }
      else
      {
        if (PlayerPrefs.GetInt(GameManager.IsBricksBreaker + numberOfBallColor + "unlocked") == 1)
        {
          GameManager.instance.ResetSelectedInShopScreen();
          LockedObject.SetActive(false);
          Selected.enabled = true;
          PlayerPrefs.SetInt(GameManager.SelectedColorBricksBreaker, numberOfBallColor);
        }
      }
    }

    // if the ball is locked then when clicked it will call this function and checks if the player has the amount of coins required to unlock or not

    public void UnlockThisBall()
    {
      if (PlayerPrefs.GetInt(GameManager.IsBricksBreaker + numberOfBallColor + "unlocked") == 0)
      {
        if (GameManager.instance.numberOfCoins >= NumberOfCoinsRequiredToUnlock)
        {
          AdManager.instance.ShowInterstitial();
          GameManager.instance.ResetSelectedInShopScreen();
          // Coins are deducted, saved and shown before the color is stored as unlocked and
          // selected.
          GameManager.instance.numberOfCoins -= NumberOfCoinsRequiredToUnlock;
          PlayerPrefs.SetInt(GameManager.SavedNumberOfCoinsBricksBreaker, GameManager.instance.numberOfCoins);
          GameManager.instance.ShopScreenNumberOfCoinsText.text = "" + GameManager.instance.numberOfCoins;
          PlayerPrefs.SetInt(GameManager.IsBricksBreaker + numberOfBallColor + "unlocked", 1);
          LockedObject.SetActive(false);
          Selected.enabled = true;
          PlayerPrefs.SetInt(GameManager.SelectedColorBricksBreaker, numberOfBallColor);
        }
        else
        {
          // Too few coins pulses the lock up to 1.2 and back to 1.
          ScaleLock(1.2f);
        }
      }
      else
      {
        ScaleLock(1.2f);
      }
    }

    public void ScaleLock(float value)
    {
      print(value);
      targetScaleValue = value;
      // Stopping the previous routine keeps a single pulse running, so two routines never pull the
      // scale toward different targets.
      if (scaleObjectRoutine != null)
        StopCoroutine(scaleObjectRoutine);
      scaleObjectRoutine = ScaleObject();
      StartCoroutine(scaleObjectRoutine);
    }
    // if player dont have enough coins to unlock for a particular ball than the "LockedObject" will animate/scale up and down.
    private IEnumerator ScaleObject()
    {
      // MoveTowards lands exactly on the target, which ends the loop; at 8 units per second, going
      // from 1 to 1.2 takes 0.025 s.
      while (LockedObject.transform.localScale.x != targetScaleValue)
      {
        LockedObject.transform.localScale = Vector3.MoveTowards(LockedObject.transform.localScale, Vector3.one * targetScaleValue, 8f * Time.deltaTime);
        yield return null;
      }
      yield return null;
      // After growing to 1.2, it calls ScaleLock(1f) to shrink back; once back at 1 this check
      // fails and the pulse stops.
      if (LockedObject.transform.localScale.x != 1)
      {
        ScaleLock(1f);
      }
    }

    void Update()
    {

    }
  }
}
