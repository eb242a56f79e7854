/*
 * Runs one Bricks Breaker session in Unity. It switches between the menu, shop, help, pause and
 * game-over screens, and it starts a new game or rebuilds a saved one. Each turn it spawns a row
 * of obstacles and steps every row down through yPositions, fires a volley of balls, and tracks
 * score, coins and ball count. The game ends when a row with live bricks reaches the last
 * position. The static instance is set in Awake and again in Start, and this class's own
 * coroutines reach state through it. Progress is kept in PlayerPrefs under the key constants
 * below: Start loads it through RetrieveStateOfGamePlay before StartGamePlay uses it, and every
 * row drop schedules SaveStateOfGamePlay one second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Games.Lobby;
using UnityEngine;
using UnityEngine.UI;

namespace Games.BricksBreaker
{
    // THIS CLASS IS USED TO HAVE ALL THE ESSENTIAL FUNCTIONS WHICH ARE REQUIRED FOR GAME LOGIC......For Beginners these functions are easy to understand.
    public class GameManager : MonoBehaviour
    {
        public bool nowPickUpBallMovesToMainBall;
        public bool canShowPickUpBallTextValue;

        /// <summary>
        /// Every new or restored row is spawned here before MoveToNextYPosition steps it down to
        /// the entries of yPositions.
        /// </summary>
        public Vector3 InitialPosition; // THIS VARIABLE IS USED TO HAVE THE INITIAL POSITION OF OUR ROW PREFAB.

        /// <summary>
        /// Target heights for a row, indexed by Row.currentYPositionNumber. Reaching index Length -
        /// 1 runs the game-over check, and a row found at Length - 3 before a drop triggers a
        /// screenshot.
        /// </summary>
        public float[] yPositions;

        public Text currentScoreText; // THIS VARIABLE IS USED TO SHOW THE CURRENT SCORE.
        public Text HighScoreText; // THIS VARIABLE IS USED TO STORE OUR HIGHSCORE.
        public Text MainMenuCoinsText; // THIS VARIABLE IS USED TO STORE CURRENT COINS.
        public Text GamePlayCoinsText;
        public Text GameOverScreenCoinsText;

        /// <summary>
        /// Each IncreaseScore call adds one and spawns a new row, so the score advances with the
        /// turns; a new game starts it at 25.
        /// </summary>
        public int currentScore; // THIS VARIABLE IS USED TO STORE CURRENT SCORE.
        public int highScore; // THIS VARIABLE IS USED TO STORE HIGH SCORE.

        public float CurrentXPositionForMonster;
        public int ReachedBackToDownAfterRelease;

        public AudioClip BallObjectHitSound; // THIS VARIABLE IS USED FOR ASSIGNING SOUND TO EXPLODE BALL AUDIO SOURCE
        public AudioClip SpreadBallHitSound; // THIS VARIABLE IS USED FOR ASSIGNING SOUND TO SPREAD BALL AUDIO SOURCE
        public AudioClip LevelUpSound; // THIS VARIABLE IS USED FOR ASSIGNING SOUND TO ROWSPOINT INCREASING AUDIO SOURCE

        public AudioSource AudioEffectSource; // THIS VARIABLE IS USED TO HAVE SEPARATE AUDIOSOURCE FOR EFFECTS.
        public AudioSource BallHitAudioEffectSource; // THIS VARIABLE IS USED TO HAVE SEPARATE AUDIOSOURCE FOR EFFECTS.
        public AudioSource LaserAudioEffectSource;
        public AudioSource NumberOfCoinsBallPlusAudioSource; // THIS VARIABLE IS USED TO HAVE SEPARATE AUDIOSOURCE FOR SCORE CALCULATION/NUMBER OF BALLS FOR EFFECTS.
        public AudioSource SpreadBallAudioEffectSource; // THIS VARIABLE IS USED TO HAVE SEPARATE AUDIOSOURCE FOR SPREAD BALL EFFECTS.

        public AudioSource TimerOneMoreChance;
        public AudioSource CoinIncreaseCounter;

        public GameObject Arrow; // THIS VARIABLE IS USED FOR HOLDING ARROW OBJECT IN ANGLE CALCULATION.
        public GameObject[] PathInArrow;

        public Color[] StartColors;
        public Color[] NumberTextColors;

        public GameObject GamePlayEnvironment;
        /// <summary>
        /// In-memory coin count. Most writers store it under SavedNumberOfCoinsBricksBreaker
        /// straight away, and several screens reload it from there before showing it.
        /// </summary>
        public int numberOfCoins;

        public bool canDeletePowerUpsNow;

        public Transform holder;
        public bool isCoinRewardedRequested;

        public bool isExtraLifeRewarded;
        public AudioClip ButtonClickSound;
        public AudioClip ExplodeSound;

        public bool canDragAndRelease;

        public GameObject MonsterHoldingBall;

        public GameObject GamePlayBG;

        public int[] scoreSets;

        /// <summary>
        /// Static, so it keeps its value across the scene reloads in ReloadGamePlay and
        /// ReloadLevel. Start reads it to go straight into StartGamePlay when true, or to open the
        /// main menu when false.
        /// </summary>
        public static bool reloadGame;

        public static GameObject SpawnPoolObject;
        public GameObject SpawnPoolPrefab;

        public Sprite[] BallColors;

        public string BannerAdAndroid;
        public string InterstitalAdAndroid;

        public string BannerAdIOS;
        public string InterstitalAdIOS;

        public SpriteRenderer[] aimBalls;

        public GameObject SplashScreenFake;
        /// <summary>
        /// Static flag that DisableSplashScreen sets on the first Start. On later Starts after a
        /// reload, the fake splash object is hidden at once and OpenMainMenu plays its click sound.
        /// </summary>
        public static bool OnlyOnceSplashScreen;
        public GameObject FFButton;
        public GameObject FFLabel;

        public float elapsedTimeSinceBallFired;
        /// <summary>
        /// PlayerPrefs key strings. Changing any of them leaves data already saved under the old
        /// text unreadable.
        /// </summary>
        public const string DidShowFastForwardBricksBreaker = "DidShowFastForwardBricksBreaker";
        public const string SoundOffBricksBreaker = "SoundOffBricksBreaker";

        public const string SelectedColorBricksBreaker = "SelectedColorBricksBreaker";
        public const string BallPosXBricksBreaker = "BallPosXBricksBreaker";
        public const string BallPosYBricksBreaker = "BallPosYBricksBreaker";
        public const string BallPosZBricksBreaker = "BallPosZBricksBreaker";
        public const string SavedNumberOfRowsBricksBreaker = "SavedNumberOfRowsBricksBreaker";
        public const string ShouldGamePlayBeRestoredBricksBreaker = "ShouldGamePlayBeRestoredBricksBreaker";
        public const string SavedCurrentScoreBricksBreaker = "SavedCurrentScoreBricksBreaker";
        /// <summary>
        /// Written by SaveStateOfGamePlay and read by RetrieveStateOfGamePlay and TwitterShare. The
        /// best score shown during play and sent to statistics comes from HighScoreBricksBreaker
        /// instead.
        /// </summary>
        public const string SavedHighScoreBricksBreaker = "SavedHighScoreBricksBreaker";
        /// <summary>
        /// PlayerPrefs stores the key text, not the constant name, so keep this string as it is or
        /// saved coins are lost.
        /// </summary>
        public const string SavedNumberOfCoinsBricksBreaker = "SavedNumerOfCoinsBricksBreaker";
        public const string HighScoreBricksBreaker = "HighScoreBricksBreaker";
        public const string IsTelbetorFbSharedBricksBreaker = "IsTelbetorFbShared";
        public const string IsTelbetorTwitterSharedBricksBreaker = "IsTelbetorTwitterShared";
        public const string IsRensaRixFbSharedBricksBreaker = "IsRensaRixFbShared";
        public const string SavedNumberOfBallsBricksBreaker = "SavedNumberOfBallsBricksBreaker";

        /// <summary>
        /// Prefix for per-row keys, built as prefix + row counter + field name + slot index. For
        /// example, slot 5 of saved row 2 has its value under RowDataBricksBreaker + "2" +
        /// "ValueOfObstacle" + "5".
        /// </summary>
        public const string RowDataBricksBreaker = "RowDataBricksBreaker";
        public const string IsBricksBreaker = "IsBricksBreaker";
        public GameObject YouWon20CoinsObject;
        public int collectedNumberOfPickUpBalls;
        /// <summary>
        /// Countdown used by InstantiateAndGiveforceInDirection. It holds the index of the next
        /// ball slot to fill and the number shown on the label.
        /// </summary>
        public int tempNumberOfBalls;

        /// <summary>
        /// Holds only one object. A later DestroyThis call replaces it before an earlier pending
        /// DestroyNow runs.
        /// </summary>
        public GameObject destroyThisObj;
        public bool isCollectedBallCoroutineRunning;

        public GameObject BallPrefab;

        /// <summary>
        /// The single "xN" ball-count label. It is parented to FirstBall between volleys and
        /// detached while balls are being fired.
        /// </summary>
        public GameObject OnlyNumberOfTextUsed;
        public GameObject NumberOfTextPrefab;
        public static GameManager instance = null;
        public int selectedColor;

        public GameObject FirstGamePlayHelp;

        public AudioClip CoinCollect;
        public AudioClip Laser;
        public GameObject RowPrefab; // THIS VARIABLE IS USED TO HOLD THE SINGLE ROW OF OBSTACLES PREFAB.

        /// <summary>
        /// Ring buffer of live rows. numberOfInstantiatedRowPrefabs is the next slot to fill and
        /// wraps to 0 at Length, so a new row replaces the reference already held in that slot.
        /// </summary>
        public GameObject[] InstantiatedRowPrefabs; // THIS VARIABLE IS USED TO HOLD THE MEMORY OF INSTANTIATED ROWS OF OUR PREFAB.
        private int numberOfInstantiatedRowPrefabs; // THIS VARIABLE IS USED TO HOLD THE COUNT OF INSTANTIATED ROWS OF OUR PREFAB.

        private bool takeScreenshot;
        private int tempObjectCount;

        public bool isrowMoving;

        public AudioClip GameOverSound; // THIS VARIABLE IS USED FOR ASSINGING SOUND TO GAME OVER ROW AUDIO SOURCE
        public GameObject GameOverScreen; // THIS VARIABLE IS USED FOR HOLDING OUR GAMEOVER SCREEN;

        public static int NumberOfTimesGamePlayedCountForAD;

        public static int numberOfTimesGamePlayed;
        /// <summary>
        /// Buffer slot just after the row that last passed below y -6 at the bottom position.
        /// ContinueGamePlayAfterDeath hides the row held in this slot.
        /// </summary>
        public int DisableThisRowAfterRevive;
        public GameObject GetOneMoreChance;
        public GameObject ContinuePlaying;
        /// <summary>
        /// Set by ContinueGamePlayAfterDeath. Once it is true, GameOver shows neither second-chance
        /// button.
        /// </summary>
        public bool rewardedVideoAdOnlyOnce; // THIS VARIABLE IS USED TO HOLD THE VALUE IF PLAYER HAS WATCHED REWARDED AD ONLY ONCE.

        public bool isDead; // THIS VARIABLE IS USED FOR CHECKING THAT PLAYER IS DEAD OR NOT. IF IT IS TRUE THEN GAME OVER SCREEN IS GIVEN TO THE PLAYER;

        public Text HighScoreTextInGameOver; // THIS VARIABLE IS USED FOR ASSIGNING HIGHSCORE TEXT AFTER GAME OVER.
        public Text CurrentScoreTextInGameOver; // THIS VARIABLE IS USED FOR ASSIGNING CURRENT SCORE TEXT AFTER GAMEOVER

        public int numberOfBalls; // THIS VARIABLE IS USED FOR HOLDING LATEST NUMBER OF BALLS
        public int tempLastReleasedNumberOfBalls; // THIS VARIABLE IS USED FOR HOLDING TEMP NUMBER OF BALLS

        public GameObject FirstBall; // IN BRICKS BREAKER THE DRAG AND RELEASE ARROW IS FIXED AT ONE POSITION AND NEW INSTANCES OF BALLS ARE USED FOR ARROW TO GIVE DIRECTION.
        // THIS VARIABLE IS USED FOR HOLDING THIS FIRSTBALL OBJECT.

        public AudioClip BallPlusSound; // THIS VARIABLE IS USED FOR ASSIGNING SOUND TO NUMBER OF BALL INCREASER OBJECT AUDIO SOURCE

        public ScrollRect HowToPlayScroll; // THIS VARIABLE IS USED TO HOLD THE SCROLL RECT OF HELP SCREEN
        public Image HelpPage1;
        public Image HelpPage2;
        public GameObject GamePlayScreen; // THIS VARIABLE IS USED TO HOLD OUR GAMEPLAY SCREEN

        public Image SoundButton; // THIS VARIABLE IS USED TO HOLD THE SOUND BUTTON IMAGE (ON/OFF) OF PAUSE SCREEN.
        public Image SoundButton1;
        public Sprite SoundOn; // THIS VARIABLE IS USED TO HOLD THE SOUND BUTTON IMAGE (ON/OFF) OF PAUSE SCREEN.
        public Sprite SoundOff; // THIS VARIABLE IS USED TO HOLD THE SOUND BUTTON IMAGE (ON/OFF) OF PAUSE SCREEN.

        public Image MusicOffLineObj; // THIS VARIABLE IS USED TO HOLD THE IMAGE OF MUSIC OFF ON/OFF IN PAUSE SCREEN.
        public Image MusicOffLineObj1; // THIS VARIABLE IS USED TO HOLD THE IMAGE OF MUSIC OFF ON/OFF IN PAUSE SCREEN.
        public GameObject PauseScreen; // THIS VARIABLE IS USED TO HOLD THE PAUSE SCREEN

        /// <summary>
        /// Row speed in units per second. It is raised to 1000 while a saved game is rebuilt so the
        /// rows snap into place, and ResetTargetSpeed puts it back to 6.
        /// </summary>
        public float targetSpeed = 6f; // THIS VARIABLE IS USED TO FOR SPEED OF ROWS WHEN THEY ARE LOWERED
        /// <summary>
        /// Also the length of the FillImageTimer countdown. Fill drops by 1 / fillImageTmer per
        /// second, so with 5 it runs from 1 to 0 in about 5 seconds.
        /// </summary>
        public float fillImageTmer = 5f; // THIS VARIABLE IS USED TO HOLD THE VALUE OF TIME TO DO SOMETHING AFTER 5 SECONDS
        private float targetVolume = 0.3f; // THIS VARIABLE IS USED TO HOLD OUR TARGET VOLUME VALUE

        public AudioClip TapSound; // THIS VARIABLE IS USED TO HOLD OUR BUTTON CLICK SOUND.

        public GameObject MainMenu; // THIS VARIABLE IS USED TO HOLD OUR MAIN MENU SCREEN

        public GameObject BallSelection;

        public GameObject ShopScreen; // THIS VARIABLE IS USED TO HOLD OUR SHOP SCREEN.

        public Text ShopScreenNumberOfCoinsText; // THIS VARIABLE IS USED TO HOLD THE SHOPSCREEN COINS TEXT

        public ScrollRect ShopScroll; // THIS VARIABLE IS USED TO HOLD SHOP SCREEN SCROLLRECT OBJECT.

        public GameObject RensaRixFacebookObject;

        public GameObject TelbetorTwitterObject;
        public GameObject TelbetorFacebookObject;

        public GameObject[] ShopSets;

        public GameObject VideoCoinObject; // THIS VARIABLE IS USED TO HOLD HOWTOGET 20 COINS SCREEN OBJECT.

        private string gamelink = "google.com";
        private string textToShare; // THIS VARIABLE TO HOLD THE SHARING TEXT.

        public GameObject[] SelectedInShare;
        public GameObject[] BallInShare;

        public Animation HandAnim;

        public GameObject NextFirstBall;

        /// <summary>
        /// Slot 0 holds FirstBall, and slots 1 to numberOfBalls - 1 get fresh balls on each volley,
        /// so the array must hold at least numberOfBalls entries.
        /// </summary>
        public GameObject[] InstantiatedBallsInDragAndRelease;
        private byte[] screenshot;

        public Texture2D tempTexture;

        /// <summary>
        /// Equals 1 while a saved game is being rebuilt. It shortens the delay in
        /// MoveToNextYPosition and blocks the row save in SaveStateOfGamePlay until
        /// ResetTargetSpeed sets it back to 0.
        /// </summary>
        public int ShouldGamePlayBeRestored;
        /// <summary>
        /// The highest saved row counter, not a count. SaveStateOfGamePlay stores the last counter
        /// it used, so 3 means rows 0 to 3 were saved, and the loops here run with &lt;=.
        /// </summary>
        public int SavedNumberOfRows;
        public GameObject[] InstantiateSavedRows;

        /// <summary>
        /// Staging copy of the saved rows, indexed by counter. It needs at least SavedNumberOfRows
        /// + 1 entries, each with seven-slot arrays.
        /// </summary>
        public Game.SavedRow[] RowData;

        /// <summary>
        /// Sets the singleton before any Start runs. An aspect of exactly 0.5 gets size 13 here,
        /// but SetMainCameraOrthographicSize in Start overwrites it.
        /// </summary>
        private void Awake()
        {
            instance = this;
            if (Camera.main.aspect == 0.5f) Camera.main.orthographicSize = 13f;
            Debug.Log(Camera.main.aspect.ToString());
        }

        /// <summary>
        /// Game speed stays at 4 until something resets timeScale. Meanwhile TogglePauseAndPlay and
        /// SetPathInArrow do nothing, because each acts only at exactly 1 or 0.
        /// </summary>
        public void FastForward()
        {
            Time.timeScale = 4f;
            FFButton.SetActive(false);
            FFLabel.SetActive(false);
            PlayerPrefs.SetInt(DidShowFastForwardBricksBreaker, 1);
        }

        public void DisableSplashScreen()
        {
            OnlyOnceSplashScreen = true;
        }

        /// <summary>
        /// Fits the playfield to a 640x1136 reference. The base size is 1136 / 4 / 25 = 11.36,
        /// which is used for any screen as wide as the reference aspect (about 0.563) or wider.
        /// </summary>
        public void SetMainCameraOrthographicSize()
        {
            var divisor = 25;
            var referenceWidth = 640f;
            var referenceHeight = 1136f;

            var referenceAspect = referenceWidth / referenceHeight;
            var screenAspect = (float) Screen.width / Screen.height;

            if (screenAspect >= referenceAspect)
                Camera.main.orthographicSize = referenceHeight / 4f / divisor;
            else
            {
                // Narrower screens get a larger size to keep the width. For example, 1080x2340 has
                // aspect 0.4615, so the ratio is about 1.22 and the size about 13.87.
                var aspectRatio = referenceAspect / screenAspect;
                Camera.main.orthographicSize = referenceHeight / 4f / divisor * aspectRatio;
            }
        }

        // IN THIS FUNCTION WE ARE INITIALY SETTING UP OUR REQUIRED VARIABLES.
        private void Start()
        {
            SetMainCameraOrthographicSize();
            // A value of -1 is SleepTimeout.NeverSleep, so the display does not dim during play.
            Screen.sleepTimeout = -1;
            FFButton.SetActive(false);
            FFLabel.SetActive(false);
            // On the first Start the flag is only set and the splash object is left as it is.
            // After a reload it is hidden straight away.
            if(!OnlyOnceSplashScreen)
                DisableSplashScreen();
            else {
                SplashScreenFake.SetActive(false);
           
            }
      
            // Must run before the coin texts below and before StartGamePlay, which relies on the
            // ShouldGamePlayBeRestored, SavedNumberOfRows and RowData values loaded here.
            RetrieveStateOfGamePlay();
            VideoCoinObject.SetActive(false);
            YouWon20CoinsObject.SetActive(false);
            MainMenuCoinsText.text = GameOverScreenCoinsText.text = GamePlayCoinsText.text = numberOfCoins + "";
            canDeletePowerUpsNow = false;
            PauseScreen.SetActive(false);
            GameOverScreen.SetActive(false);
            MainMenu.SetActive(false);
            ShopScreen.SetActive(false);
            instance = this;
            Time.timeScale = 1f;

            // A missing key reads as 0, so sound starts on by default.
            if (PlayerPrefs.GetInt(SoundOffBricksBreaker) == 0)
                AudioListener.volume = 1f;
            else if (PlayerPrefs.GetInt(SoundOffBricksBreaker) == 1)
                AudioListener.volume = 0f;

            // Only the sound-on case changes anything, by hiding both off-marker images.
            if (AudioListener.volume == 0)
            {
            }
            else if (AudioListener.volume == 1)
            {
                MusicOffLineObj.enabled = false;
                MusicOffLineObj1.enabled = false;
            }

            // Needs reloadGame and OnlyOnceSplashScreen, which keep their values across scene
            // reloads.
            if (reloadGame)
                StartGamePlay();
            else
                OpenMainMenu();
        }

        /// <summary>
        /// Coroutine for one volley. FirstBall stays in slot 0 and is not re-created. Counting down
        /// from numberOfBalls - 1, each step waits waitTime, sets the label, removes any older
        /// non-first ball in that slot, and spawns a new ball pushed along dir. With 25 balls it
        /// spawns 24, labelled x24 down to x1.
        /// </summary>
        public IEnumerator InstantiateAndGiveforceInDirection(Vector2 dir, float waitTime, Vector3 startPositionForBallPrefab)
        {
            FirstGamePlayHelp.SetActive(false);
            tempNumberOfBalls = instance.numberOfBalls - 1;
            instance.InstantiatedBallsInDragAndRelease[0] = instance.FirstBall; // THIS IS THE FIRST NEW INSTANCE WE ARE TAKING WHEN WE RELEASE. OTHERWISE COLLIDER GIVES PROBLEM.
            while (tempNumberOfBalls > 0)
            {
                yield return new WaitForSeconds(waitTime);
                instance.OnlyNumberOfTextUsed.GetComponent<TextMesh>().text = "x" + tempNumberOfBalls;
                if (instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls] != null)
                    if (!instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls].GetComponent<Ball>().isFirstBall)
                    {
                        // If the label is still a child of the old ball, it is detached first,
                        // because destroying a parent in Unity also destroys its children.
                        if (instance.OnlyNumberOfTextUsed.transform.parent !=
                            instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls].transform)
                            Destroy(instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls]);
                        else
                        {
                            instance.OnlyNumberOfTextUsed.transform.parent = null;
                            Destroy(instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls]);
                        }
                    }

                instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls] = Instantiate(instance.BallPrefab, startPositionForBallPrefab, Quaternion.identity);
                instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls].GetComponent<Ball>().ApplyForce(dir);
                instance.InstantiatedBallsInDragAndRelease[tempNumberOfBalls].GetComponent<Ball>().PositionInArray =
                    tempNumberOfBalls;

                tempNumberOfBalls--;
            }

            // Waits one frame after the last spawn, then clears the label and puts it back above
            // FirstBall.
            yield return null;
            instance.OnlyNumberOfTextUsed.GetComponent<TextMesh>().text = "";
            instance.OnlyNumberOfTextUsed.transform.parent = instance.FirstBall.transform;
            instance.OnlyNumberOfTextUsed.transform.localPosition = new Vector3(-0.3f, 0.9f, 0f);
        }

        /// <summary>
        /// Both singletons must exist whenever this component is enabled or disabled. OnDisable
        /// removes exactly the handlers added here.
        /// </summary>
        private void OnEnable()
        {
            Games.Lobby.AdManager.instance.RewardSuccessful += Rewarded;
            UnityEngine.SceneManagement.SceneManager.sceneLoaded +=
                ViewGameLoader.instance.OnSceneLoaded;
        }

        private void OnDisable()
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -=
                ViewGameLoader.instance.OnSceneLoaded;
            Games.Lobby.AdManager.instance.RewardSuccessful -= Rewarded;
        }

        /// <summary>
        /// Handler for AdManager's reward event. The mode argument is not checked.
        /// </summary>
        public void Rewarded(GameMode mode)
        {
            AdManager.instance.ShowRewardBasedVideo();
        }

        /// <summary>
        /// DestroyNow runs after the given seconds through Invoke, so the delay follows scaled game
        /// time.
        /// </summary>
        public void DestroyThis(GameObject obj, float time)
        {
            destroyThisObj = obj;
            Invoke("DestroyNow", time);
        }

        public void DestroyNow()
        {
            if (destroyThisObj != null)
                Destroy(destroyThisObj);
        }

        /// <summary>
        /// Floats a label up one unit per second while its alpha fades by 0.75 per second, until it
        /// reaches y -3. From y -5 it rises for about 2 seconds, but alpha 1 reaches 0 after about
        /// 1.33 seconds. A label already at or above -3 is destroyed at once.
        /// </summary>
        public IEnumerator CollectedBallsText(GameObject Text)
        {
            if (Text)
            {
                while (Text.transform.position.y < -3f)
                {
                    isCollectedBallCoroutineRunning = true;
                    var alpha = Mathf.MoveTowards(Text.GetComponent<TextMesh>().color.a, 0f, .75f * Time.deltaTime);
                    Text.GetComponent<TextMesh>().color = new Color(Text.GetComponent<TextMesh>().color.r,
                        Text.GetComponent<TextMesh>().color.g, Text.GetComponent<TextMesh>().color.b, alpha);
                    Text.transform.position += Vector3.up * Time.deltaTime;
                    yield return null;


                    // The label may be destroyed by another script between frames. This check
                    // stops the coroutine before it touches the destroyed object.
                    if (Text == null)
                        yield break;
                }
            }

            isCollectedBallCoroutineRunning = false;
            Destroy(Text);
        }

        /// <summary>
        /// Creates a new FirstBall at (0, -7.2, 0) with the ball-count label attached, then either
        /// rebuilds the saved game or starts a new one. Afterwards it refreshes the score, best
        /// score and coin texts from the fields and PlayerPrefs.
        /// </summary>
        public void StartGamePlay()
        {
            FFButton.SetActive(false);
            FFLabel.SetActive(false);
            AdManager.instance.ShowInterstitial();
            // Index into BallColors, so the saved value must be within that array's range.
            selectedColor = PlayerPrefs.GetInt(SelectedColorBricksBreaker);
            for (var i = 0; i < aimBalls.Length; i++) aimBalls[i].sprite = instance.BallColors[selectedColor];
            Arrow.SetActive(false);
            PauseScreen.SetActive(false);
            GameOverScreen.SetActive(false);
            isDead = false;
            canDeletePowerUpsNow = false;
            FirstBall = Instantiate(BallPrefab, Vector3.up * -7.2f, Quaternion.identity);
            FirstBall.GetComponent<Ball>().isFirstBall = true;
            OnlyNumberOfTextUsed =
                Instantiate(NumberOfTextPrefab, Vector3.up * 0f, Quaternion.identity); // THIS IS THE TEXT OF NUMBER OF BALLS.
            OnlyNumberOfTextUsed.transform.parent = FirstBall.transform;
            OnlyNumberOfTextUsed.transform.localPosition = new Vector3(-0.3f, 0.9f, 0f);
            MainMenu.SetActive(false);
            GamePlayScreen.SetActive(true);
            GamePlayBG.SetActive(true);
            GamePlayEnvironment.SetActive(true);
            FirstBall.GetComponent<Ball>().SetText(); // THIS IS THE BALL TEXT.
            FirstBall.GetComponent<Ball>().isFirstBall = true;
            numberOfInstantiatedRowPrefabs = 0;
            PlayThisAudio(ButtonClickSound, AudioEffectSource);
            if (ShouldGamePlayBeRestored == 1)
            {
                FirstBall.transform.position = new Vector3(PlayerPrefs.GetFloat(BallPosXBricksBreaker), PlayerPrefs.GetFloat(BallPosYBricksBreaker), PlayerPrefs.GetFloat(BallPosZBricksBreaker));
                // A saved ball higher than -7.2 is moved to (0, -7.2, 0), which also loses its
                // saved x.
                if (FirstBall.transform.position.y > -7.2f) FirstBall.transform.position = Vector3.up * -7.2f;
                // A saved counter of 7 means eight rows were saved. RetrieveStateOfGamePlay loads
                // no rows in that case, so it is handled as an immediate game over and the saved
                // state is reset.
                if (SavedNumberOfRows == 7)
                {
                    isDead = true;
                    SavedNumberOfRows = 0;
                    PlayerPrefs.SetInt(SavedNumberOfRowsBricksBreaker, 0);
                    PlayerPrefs.SetInt(ShouldGamePlayBeRestoredBricksBreaker, 0);
                    GameOver();
                }
                else
                {
                    InstantiateAccordingly();
                    instance.OnlyNumberOfTextUsed.GetComponent<TextMesh>().text = "x" + numberOfBalls;
                }
            }
            else
            {
                // For a new game currentScore and numberOfBalls both start at 25.
                currentScore = 25;
                numberOfBalls = 25;
                // The first row appears 0.1 seconds later through Invoke, and
                // InstantiateAndLowerPrefabs skips it if isDead is true by then.
                Invoke("InstantiateAndLowerPrefabs", 0.1f);
                instance.OnlyNumberOfTextUsed.GetComponent<TextMesh>().text = "x" + numberOfBalls;
            }

            // The help overlay shows only when the score is exactly 1. A new game sets 25 above,
            // so only a restored score of 1 brings it up.
            if (currentScore == 1) FirstGamePlayHelp.SetActive(true);
            else FirstGamePlayHelp.SetActive(false);

            highScore = PlayerPrefs.GetInt(HighScoreBricksBreaker);
            HighScoreText.text = "" + highScore;
            HighScoreTextInGameOver.text = "BEST " + highScore;

            CurrentScoreTextInGameOver.text = currentScoreText.text = "" + currentScore;

            numberOfCoins = PlayerPrefs.GetInt(SavedNumberOfCoinsBricksBreaker);
            GamePlayCoinsText.text = "" + numberOfCoins;
        }

        /// <summary>
        /// Replaces the clip the source holds and restarts it, so two sounds sent to one source cut
        /// each other off. Volume defaults to 0.3.
        /// </summary>
        public void PlayThisAudio(AudioClip audio, AudioSource source, float value = 0.3f)
        {
            source.clip = audio;
            source.volume = value;
            source.Play();
        }

        public void IncreaseNumberOfCoins()
        {
            numberOfCoins++;
            PlayerPrefs.SetInt(SavedNumberOfCoinsBricksBreaker, numberOfCoins);
            // Reads back the value just stored, so the field matches PlayerPrefs.
            numberOfCoins = PlayerPrefs.GetInt(SavedNumberOfCoinsBricksBreaker);
            PlayThisAudio(CoinCollect, NumberOfCoinsBallPlusAudioSource, 0.25f);
            GamePlayCoinsText.text = "" + numberOfCoins;
        }

        /// <summary>
        /// Appends the slot index to the row's name, for example " : 3" for slot 3. The counter
        /// runs from 0 to Length - 1 and then wraps to 0.
        /// </summary>
        public void InstantiateAtInitialPosition()
        {
            InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs] =
                Instantiate(RowPrefab, InitialPosition, Quaternion.identity);
            InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].name = InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].name + " : " + numberOfInstantiatedRowPrefabs;
            InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].SetActive(true);
            numberOfInstantiatedRowPrefabs++;
            if (numberOfInstantiatedRowPrefabs == InstantiatedRowPrefabs.Length) numberOfInstantiatedRowPrefabs = 0;
        }

        /// <summary>
        /// Starts one MoveToNextYPosition coroutine for each non-null row, so all rows move at the
        /// same time. A row found at index Length - 3 before the move triggers a delayed
        /// screenshot.
        /// </summary>
        public void LowerAllRowPrefabs()
        {
            takeScreenshot = false;
            for (var i = 0; i < InstantiatedRowPrefabs.Length; i++)
                if (InstantiatedRowPrefabs[i] != null)
                {
                    if (InstantiatedRowPrefabs[i].GetComponent<Row>().currentYPositionNumber == yPositions.Length - 3)
                        takeScreenshot = true;
                    StartCoroutine(MoveToNextYPosition(InstantiatedRowPrefabs[i]));
                }

            // Debounces the save: each call cancels any pending SaveStateOfGamePlay and schedules
            // a new one a second later, so quick drops lead to a single save.
            CancelInvoke("SaveStateOfGamePlay");
            Invoke("SaveStateOfGamePlay", 1f);
            if (takeScreenshot)
                StartCoroutine(Takescreenshot());
            PlayThisAudio(LevelUpSound, NumberOfCoinsBallPlusAudioSource, 1f);
        }

        /// <summary>
        /// Waits 0.35 seconds in total, or only 0.1 seconds during a restore (when speed also jumps
        /// to 1000). It then moves the row to yPositions[current + 1] and advances its index.
        /// </summary>
        private IEnumerator MoveToNextYPosition(GameObject rowObject)
        {
            if (ShouldGamePlayBeRestored == 1)
                targetSpeed = 1000f;
            else
                yield return new WaitForSeconds(0.25f);

            yield return new WaitForSeconds(0.1f);
            isrowMoving = true;

            float targetYpos;
            if (rowObject != null)
            {
                if (rowObject.GetComponent<Row>().currentYPositionNumber + 1 < yPositions.Length)
                {
                    targetYpos = yPositions[rowObject.GetComponent<Row>().currentYPositionNumber + 1];

                    if (rowObject != null)
                    {
                        // The exact float comparison ends the loop because Vector3.MoveTowards
                        // returns the target itself once it is within one step.
                        while (rowObject.transform.position.y != targetYpos)
                        {
                            rowObject.transform.position = Vector3.MoveTowards(rowObject.transform.position,
                                new Vector3(rowObject.transform.position.x, targetYpos,
                                    rowObject.transform.position.z), targetSpeed * Time.deltaTime);
                            yield return null;
                            if (rowObject == null)
                                yield break;
                        }

                        yield return null;
                    }
                    yield return null;
                }

                // This runs even when the row was already at the last index and did not move, so
                // the index can then pass yPositions.Length - 1.
                rowObject.GetComponent<Row>().currentYPositionNumber++;

                // At the last position, any slot object tagged Untagged with an active SpriteColor
                // ends the game, so a single live brick is enough. Objects with other tags are not
                // counted.
                if (rowObject.GetComponent<Row>().currentYPositionNumber == yPositions.Length - 1)
                {
                    tempObjectCount = 0;
                    for (var j = 0; j < rowObject.GetComponent<Row>().InstantiatedObjectsInRow.Length; j++)
                        if (rowObject.GetComponent<Row>().InstantiatedObjectsInRow[j] != null)
                            if (rowObject.GetComponent<Row>().InstantiatedObjectsInRow[j].tag == "Untagged")
                                if (rowObject.GetComponent<Row>().InstantiatedObjectsInRow[j].GetComponent<Row>()
                                    .SpriteColor.gameObject.activeInHierarchy)
                                    tempObjectCount++;

                    if (tempObjectCount > 0)
                        GameOver();
                    // A bottom row below y -6 is destroyed, and the slot after it is kept for
                    // revival. A row in slot Length - 1 wraps to 0.
                    if (rowObject.transform.position.y < -6f)
                    {
                        int tempInt = 0;
                        for (int k = 0; k < InstantiatedRowPrefabs.Length; k++)
                            if (rowObject == InstantiatedRowPrefabs[k])
                            {
                                tempInt = k;
                                break;
                            }
                        tempInt++;
                        if (tempInt > InstantiatedRowPrefabs.Length - 1)
                            tempInt = 0;
                        DisableThisRowAfterRevive = tempInt;

                        Destroy(rowObject);
                    }
                }
            }

            // Needs a Camera component on this same GameObject, and it is enabled after every row
            // move.
            GetComponent<Camera>().enabled = true;
            // All row coroutines share this one flag, so the first one to finish clears it.
            isrowMoving = false;
        }

        /// <summary>
        /// Counts down with scaled time, so a paused game at timeScale 0 freezes the fill. The
        /// image is hidden once the timer drops below zero.
        /// </summary>
        private IEnumerator FillImageTimer(Image image, float timer)
        {
            while (timer >= 0f)
            {
                timer -= Time.deltaTime;
                image.fillAmount -= 1 / fillImageTmer * Time.deltaTime;
                yield return null;
            }

            image.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reports the stored best score to statistics and clears the restore flag. If no revive
        /// has been used yet, it shows one of two second-chance buttons with a countdown fill. Then
        /// it marks the player dead and shows the game-over screen.
        /// </summary>
        public void GameOver()
        {
            // Statistics get the best score, which IncreaseScore saves as soon as it rises.
            InventoryManager.instance.gameStatistitcs.UpdateData(GameMode.BricksBreaker,
                PlayerPrefs.GetInt(HighScoreBricksBreaker));
            PlayerPrefs.SetInt(ShouldGamePlayBeRestoredBricksBreaker, 0);
            ContinuePlaying.SetActive(false);
            GetOneMoreChance.SetActive(false);
            if (!rewardedVideoAdOnlyOnce)
            {
                // Random.Range(0, 10) returns 0 to 9, so values 6 to 9 (4 in 10) show
                // GetOneMoreChance and 0 to 5 (6 in 10) show ContinuePlaying.
                if (UnityEngine.Random.Range(0, 10) > 5)
                {
                    GetOneMoreChance.SetActive(true);
                    GetOneMoreChance.GetComponent<Image>().fillAmount = 1f;
                    StartCoroutine(FillImageTimer(GetOneMoreChance.GetComponent<Image>(), fillImageTmer));
                }
                else
                {
                    ContinuePlaying.SetActive(true);
                    ContinuePlaying.GetComponent<Image>().fillAmount = 1f;
                    StartCoroutine(FillImageTimer(ContinuePlaying.GetComponent<Image>(), fillImageTmer));
                }
            }

            NumberOfTimesGamePlayedCountForAD++;
            
            numberOfTimesGamePlayed ++;

            AdManager.instance.ShowInterstitial();
            {
                isDead = true;
                ClearSavedGameState();
                GameOverScreen.SetActive(true);
                numberOfCoins = PlayerPrefs.GetInt(SavedNumberOfCoinsBricksBreaker);
                GameOverScreenCoinsText.text = "" + numberOfCoins;
                FirstBall.transform.position = new Vector3(FirstBall.transform.position.x, -7.2f,
                    FirstBall.transform.position.z);
            }
        }

        /// <summary>
        /// No new row is spawned while the player is dead, which includes the time the main menu is
        /// open.
        /// </summary>
        public void InstantiateAndLowerPrefabs()
        {
            if (!isDead)
            {
                InstantiateAtInitialPosition();
                LowerAllRowPrefabs();
            }
        }

        public void IncreaseScore()
        {
            currentScore++;
            CurrentScoreTextInGameOver.text = currentScoreText.text = "" + currentScore;
            // A new best is saved at once under HighScoreBricksBreaker, where StartGamePlay and
            // GameOver read it.
            if (currentScore > highScore)
            {
                highScore = currentScore;
                PlayerPrefs.SetInt(HighScoreBricksBreaker, highScore);
                HighScoreText.text = "" + highScore;
                HighScoreTextInGameOver.text = "BEST " + highScore;
            }

            // Every score point spawns a row and lowers all rows, so scoring also moves the turn
            // forward.
            InstantiateAndLowerPrefabs();
        }

        /// <summary>
        /// Raises the ball count for the next volley and also counts collected pickups.
        /// </summary>
        public void IncreaseBallCount()
        {
            numberOfBalls++;
            PlayThisAudio(BallPlusSound, NumberOfCoinsBallPlusAudioSource, 0.25f);
            collectedNumberOfPickUpBalls++;
        }

        /// <summary>
        /// Spaces the aiming dots from a drag value. The value is divided by 500 and clamped to 0
        /// to 0.6; dot 0 sits at x -2.25 and each next dot lies 0.3 + value further left. A value
        /// of 150 gives 0.3, so the dots sit at -2.25, -2.85 and -3.45.
        /// </summary>
        public void SetPathInArrow(float value)
        {
            if (Time.timeScale == 1f)
            {
                value /= 500f;
                value = Mathf.Clamp(value, 0f, 0.6f);
                PathInArrow[0].transform.localPosition = Vector3.left * 2.25f;
                for (var i = 1; i < PathInArrow.Length; i++)
                    PathInArrow[i].transform.localPosition = new Vector3(
                        PathInArrow[i - 1].transform.localPosition.x - 0.3f - value,
                        PathInArrow[i].transform.localPosition.y, PathInArrow[i].transform.localPosition.z);
                // The new scale is 0.3 plus the current scale times value, so each call builds on
                // the previous scale instead of starting from a fixed base.
                for (var i = 0; i < PathInArrow.Length; i++)
                    PathInArrow[i].transform.localScale =
                        Vector3.one * 0.3f + PathInArrow[i].transform.localScale * value;
            }
        }

        /// <summary>
        /// A game that is still running is saved so the next launch can restore it. After a death,
        /// only the restore flag is cleared.
        /// </summary>
        private void OnApplicationQuit()
        {
            if (!isDead) SaveStateOfGamePlay();
            else ClearSavedGameState();
        }

        /// <summary>
        /// Highlights the page dot for whichever half of the scroll range is showing. Exactly 0.5
        /// counts as page 1.
        /// </summary>
        public void HelpScroll()
        {
            if (HowToPlayScroll.horizontalNormalizedPosition > .5f)
            {
                HelpPage2.GetComponent<Image>().color = Color.white;
                HelpPage1.GetComponent<Image>().color = Color.gray;
            }
            else
            {
                HelpPage1.GetComponent<Image>().color = Color.white;
                HelpPage2.GetComponent<Image>().color = Color.gray;
            }
        }

        /// <summary>
        /// GetKey is true on every frame the key is held down, not only the first frame.
        /// </summary>
        private void Update()
        {
            if (Input.GetKey(
                KeyCode
                    .R)) //IF THE PLAYER PRESSES 'R' KEY THEN THE GAME RESTARTS. THIS FUNCTION IS USED TO RESTART THE GAME ON PC BUILD.
                ReloadLevel();
        }

        /// <summary>
        /// Restarts straight into play. reloadGame true makes the next Start call StartGamePlay,
        /// and the cleared restore flag makes that a new game.
        /// </summary>
        public void ReloadGamePlay()
        {
            Games.Lobby.AdManager.instance.ShowInterstitial(GameMode.BricksBreaker);
            reloadGame = true;
            ClearSavedGameState();
            AdManager.instance.RemoveRewardListener();
            Games.Lobby.GameManager.instance.Reload(SceneName.PlayBricksBreaker.ToString());
        }

        /// <summary>
        /// Reloads to the main menu. The running game is saved for restore only if the player is
        /// alive and canDragAndRelease is true; otherwise the restore flag is cleared.
        /// </summary>
        public void ReloadLevel()
        {
            Games.Lobby.AdManager.instance.ShowInterstitial(GameMode.BricksBreaker);
            reloadGame = false;
            if (!isDead) // RESTORE THE GAMEPLAY ONLY IF GAME IS NOT OVER. ELSE START A NEW GAME '
            {
                if (canDragAndRelease) SaveStateOfGamePlay();
                else ClearSavedGameState();
            }
            else
            {
                ClearSavedGameState();
            }
            AdManager.instance.RemoveRewardListener();
            Games.Lobby.GameManager.instance.Reload(SceneName.PlayBricksBreaker.ToString());
        }

        public void OpenHelpScreen()
        {
            PlayHandAnim();
            PlayThisAudio(ButtonClickSound, AudioEffectSource);
            MainMenu.SetActive(false);
            GamePlayScreen.SetActive(false);
            if (HowToPlayScroll.horizontalNormalizedPosition > .5f)
            {
                HelpPage2.GetComponent<Image>().color = Color.white;
                HelpPage1.GetComponent<Image>().color = Color.gray;
            }
            else
            {
                HelpPage1.GetComponent<Image>().color = Color.white;
                HelpPage2.GetComponent<Image>().color = Color.gray;
            }
        }

        public void CloseHelpScreen()
        {
            PlayThisAudio(ButtonClickSound, AudioEffectSource);
            MainMenu.SetActive(true);
            GamePlayScreen.SetActive(false);
        }

        /// <summary>
        /// Acts only at volumes of exactly 0 and 1, and any other volume leaves everything
        /// unchanged. The choice is stored under SoundOffBricksBreaker, which Start reads.
        /// </summary>
        public void ToggleSound()
        {
            PlayThisAudio(ButtonClickSound, AudioEffectSource);
            if (AudioListener.volume == 0)
            {
                AudioListener.volume = 1f;
                SoundButton.sprite = SoundOn;
                SoundButton1.sprite = SoundOn;
                MusicOffLineObj.enabled = false;
                MusicOffLineObj1.enabled = false;
                PlayerPrefs.SetInt(SoundOffBricksBreaker, 0);
            }
            else if (AudioListener.volume == 1)
            {
                AudioListener.volume = 0f;
                SoundButton.sprite = SoundOff;
                SoundButton1.sprite = SoundOff;
                PlayerPrefs.SetInt(SoundOffBricksBreaker, 1);
            }
        }

        /// <summary>
        /// Handles only timeScale values of exactly 1 and 0, so at fast-forward speed 4 this button
        /// does nothing.
        /// </summary>
        public void TogglePauseAndPlay()
        {
            PlayThisAudio(ButtonClickSound, AudioEffectSource);
            if (Time.timeScale == 1f)
            {
                GamePlayScreen.SetActive(false);
                PauseScreen.SetActive(true);
                Time.timeScale = 0f;
            }
            else if (Time.timeScale == 0f)
            {
                Time.timeScale = 1f;
                GamePlayScreen.SetActive(true);
                PauseScreen.SetActive(false);
            }
        }

        /// <summary>
        /// Setting isDead stops new rows and blocks the row save while the menu is open.
        /// </summary>
        public void OpenMainMenu()
        {
            ShopScreen.SetActive(false);
            MainMenuCoinsText.text = "" + numberOfCoins;
            Time.timeScale = 1f;
            if (OnlyOnceSplashScreen) PlayThisAudio(ButtonClickSound, AudioEffectSource);
            GamePlayBG.SetActive(false);
            GamePlayEnvironment.SetActive(false);
            isDead = true;
            MainMenu.SetActive(true);
        }

        /// <summary>
        /// The check mark shows only when the saved color index is below ShopSets.Length, but the
        /// aim balls still index BallColors with it. The screen polls CheckAndDestroyAd every
        /// second until the shop closes.
        /// </summary>
        public void OpenShopScreen()
        {
            Debug.Log("hide banner here");
            FFButton.SetActive(false);
            FFLabel.SetActive(false);
            ShopScroll.horizontalNormalizedPosition = 1f;
            ShopScroll.verticalNormalizedPosition = 1f;
            ResetSelectedInShopScreen();
            selectedColor = PlayerPrefs.GetInt(SelectedColorBricksBreaker);
            for (var i = 0; i < aimBalls.Length; i++) aimBalls[i].sprite = instance.BallColors[selectedColor];
            if (selectedColor < ShopSets.Length) ShopSets[selectedColor].GetComponent<ShopSet>().Selected.enabled = true;
            numberOfCoins = PlayerPrefs.GetInt(SavedNumberOfCoinsBricksBreaker);
            ShopScreen.SetActive(true);
            PlayThisAudio(ButtonClickSound, AudioEffectSource);
            ShopScreenNumberOfCoinsText.text = MainMenuCoinsText.text = "" + numberOfCoins;
            MainMenu.SetActive(false);
            InvokeRepeating("CheckAndDestroyAd", 1f, 1f);
        }

        /// <summary>
        /// Cancels its own repeating Invoke once the shop screen is no longer active in the
        /// hierarchy.
        /// </summary>
        public void CheckAndDestroyAd()
        {
            if (ShopScreen.activeInHierarchy is true)
            {
            }
            else
            {
                CancelInvoke("CheckAndDestroyAd");
            }
        }

        public void ResetSelectedInShopScreen()
        {
            for (var i = 0; i < ShopSets.Length; i++) ShopSets[i].GetComponent<ShopSet>().Selected.enabled = false;
            for (var i = 0; i < instance.SelectedInShare.Length; i++) instance.SelectedInShare[i].SetActive(false);
        }

        /// <summary>
        /// Calls OpenMainMenu, which also marks the player dead and hides the play area.
        /// </summary>
        public void CloseShopScreen()
        {
            ShopScreen.SetActive(false);
            OpenMainMenu();
            CancelInvoke("CheckAndDestroyAd");
            Debug.Log("show again banner");
        }

        /// <summary>
        /// Opens the Google Play listing built from this app's Application.identifier.
        /// </summary>
        public void Share()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        }

        /// <summary>
        /// Only reloads highScore from the saved-state key; nothing is posted.
        /// </summary>
        public void TwitterShare()
        {
            highScore = PlayerPrefs.GetInt(SavedHighScoreBricksBreaker);
        }

        public void Rate()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.aldatra.halloween.ballz.bricks");
        }

        public void NoAds()
        {
        }

        public void LobbyButtonClicked()
        {
            Games.Lobby.GameManager.instance.Lobby();
        }

        /// <summary>
        /// Starts from the stored count rather than the field. For example, a stored 40 plus 20
        /// saves 60 and shows 60 on all four coin labels.
        /// </summary>
        public void IncreaseCoins(int increaseBynumberOfCoins)
        {
            numberOfCoins = PlayerPrefs.GetInt(SavedNumberOfCoinsBricksBreaker);
            numberOfCoins += increaseBynumberOfCoins;
            PlayerPrefs.SetInt(SavedNumberOfCoinsBricksBreaker, numberOfCoins);
            IncreaseCoinsAnim(increaseBynumberOfCoins);
        }

        /// <summary>
        /// Saves numberOfCoins again and copies it to the shop, menu, play and game-over coin
        /// labels.
        /// </summary>
        public void IncreaseCoinsAnim(int value)
        {
            PlayerPrefs.SetInt(SavedNumberOfCoinsBricksBreaker, numberOfCoins);
            ShopScreenNumberOfCoinsText.text = MainMenuCoinsText.text = GamePlayCoinsText.text = GameOverScreenCoinsText.text = "" + numberOfCoins;
        }

        public void Inapp200()
        {
        }

        public void Inapp500()
        {
        }

        public void Inapp900()
        {
        }

        public void RewardExtraLife()
        {
            ContinueGamePlayAfterDeath();
        }

        /// <summary>
        /// Flags the request as a coin reward before asking for the ad. If no rewarded ad is
        /// loaded, both reward flags are cleared so no reward stays pending.
        /// </summary>
        public void GetCoinsByWatchingAVideo()
        {
            isCoinRewardedRequested = true;
            if (MediationManager.instance.IsRewardedLoaded())
            {
                Games.Lobby.AdManager.instance.ShowRewardedAd(GameMode.BricksBreaker);
            }
            else
            {
                isExtraLifeRewarded = false;
                isCoinRewardedRequested = false;
            }

            Debug.Log("show rewarded ad and reward getcoins by watching video");
        }

        /// <summary>
        /// Flags the request as an extra life before asking for the ad, and clears both flags when
        /// no rewarded ad is loaded.
        /// </summary>
        public void OneMoreChanceRewardedVideo()
        {
            isExtraLifeRewarded = true;
            if (MediationManager.instance.IsRewardedLoaded())
            {
                Games.Lobby.AdManager.instance.ShowRewardedAd(GameMode.BricksBreaker);
            }
            else
            {
                isExtraLifeRewarded = false;
                isCoinRewardedRequested = false;
            }

            Debug.Log("show rewarded ad and ad one more chance rewarded video");
        }

        public void EnableThis(GameObject obj)
        {
        }

        public void DisableThis(GameObject obj)
        {
        }

        /// <summary>
        /// Stores share slot 0 as done, clears every other check mark, then shows the ball and
        /// check mark for slot 0.
        /// </summary>
        public void DoThisForTelbetorFacebook()
        {
            ResetSelectedInShopScreen();
            PlayerPrefs.SetInt(IsTelbetorFbSharedBricksBreaker, 1);
            BallInShare[0].SetActive(true);
            SelectedInShare[0].SetActive(true);
        }

        /// <summary>
        /// Opens the page, and one second later marks share slot 1 through Invoke, whatever
        /// happened on the page.
        /// </summary>
        public void TelbetorTwitter()
        {
            Invoke("DoThisForTelbetorTwitter", 1f);
            Application.OpenURL("https://twitter.com/telbetorgames");
        }

        public void DoThisForTelbetorTwitter()
        {
            ResetSelectedInShopScreen();
            PlayerPrefs.SetInt(IsTelbetorTwitterSharedBricksBreaker, 1);
            BallInShare[1].SetActive(true);
            SelectedInShare[1].SetActive(true);
        }

        public void RensaRixFacebook()
        {
            Invoke("DoThisForRensaRixFacebook", 1f);
            Application.OpenURL("https://www.facebook.com/rensarix/");
        }

        public void DoThisForRensaRixFacebook()
        {
            ResetSelectedInShopScreen();
            PlayerPrefs.SetInt(IsRensaRixFbSharedBricksBreaker, 1);
            BallInShare[2].SetActive(true);
            SelectedInShare[2].SetActive(true);
        }

        /// <summary>
        /// Revives the player by re-showing the ball in slot 0 and hiding the row in
        /// DisableThisRowAfterRevive. Setting rewardedVideoAdOnlyOnce means the next GameOver
        /// offers no second chance.
        /// </summary>
        public void ContinueGamePlayAfterDeath()
        {
            FFButton.SetActive(false);
            FFLabel.SetActive(false);
            GameOverScreen.SetActive(false);
            isDead = false;
            InstantiatedBallsInDragAndRelease[0].SetActive(true);
            // That buffer slot must hold a row, or this call throws.
            InstantiatedRowPrefabs[DisableThisRowAfterRevive].SetActive(false);
            rewardedVideoAdOnlyOnce = true;
        }

        /// <summary>
        /// Adds 20 coins through IncreaseCoins, which saves them and refreshes every coin label.
        /// </summary>
        public void RewardGetCoinsByWatchingVideo()
        {
            IncreaseCoins(20);
            YouWon20CoinsObject.SetActive(true);
            VideoCoinObject.SetActive(false);
        }

        public void RestorePurchases()
        {
        }

        public void PlayHandAnim()
        {
        }

        /// <summary>
        /// Keeps one full-screen RGB24 capture in tempTexture and destroys the previous one to free
        /// its memory. Nothing is captured if the player died during the wait.
        /// </summary>
        private IEnumerator Takescreenshot()
        {
            yield return new WaitForSeconds(1f);
            // ReadPixels must run after the frame has finished rendering, so the capture waits for
            // the end of the frame.
            yield return new WaitForEndOfFrame();
            if (!isDead)
            {
                int width = Screen.width;
                int height = Screen.height;
                Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
                tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
                tex.Apply();
                if (tempTexture != null)
                    Destroy(tempTexture);
                tempTexture = tex;
            }
        }

        /// <summary>
        /// Loads scores, coins, ball count, the restore flag and the saved row counter. When a
        /// restore is pending and fewer than 7 rows are saved, it fills RowData with seven slots
        /// per row from the per-row keys.
        /// </summary>
        public void RetrieveStateOfGamePlay()
        {
            currentScore = PlayerPrefs.GetInt(SavedCurrentScoreBricksBreaker);
            highScore = PlayerPrefs.GetInt(SavedHighScoreBricksBreaker);
            numberOfCoins = PlayerPrefs.GetInt(SavedNumberOfCoinsBricksBreaker);
            numberOfBalls = PlayerPrefs.GetInt(SavedNumberOfBallsBricksBreaker);
            ShouldGamePlayBeRestored = PlayerPrefs.GetInt(ShouldGamePlayBeRestoredBricksBreaker);
            SavedNumberOfRows = PlayerPrefs.GetInt(SavedNumberOfRowsBricksBreaker);
            print("SavedNumberOfRows" + SavedNumberOfRows);

            if (ShouldGamePlayBeRestored == 1)
            {
                if (SavedNumberOfRows < 7)
                {
                    int counter = 0;
                    // counter advances even when a slot is skipped, so the RowData index always
                    // equals i. A counter of 3 loads rows 0 to 3.
                    for (int i = 0; i <= SavedNumberOfRows; i++)
                    {
                        if (InstantiatedRowPrefabs[i] == null)
                        {
                            for (int j = 0; j < 7; j++)
                            {
                                RowData[counter].ObstaclesObject[j] = PlayerPrefs.GetInt(RowDataBricksBreaker + counter + "ObstaclesObject" + j);
                                RowData[counter].ObstaclesTypeOfObject[j] = PlayerPrefs.GetInt(RowDataBricksBreaker + counter + "ObstaclesTypeOfObject" + j);
                                RowData[counter].IsObstacleActive[j] = PlayerPrefs.GetInt(RowDataBricksBreaker + counter + "IsObstacleActive" + j);
                                RowData[counter].ValueOfObstacle[j] = PlayerPrefs.GetInt(RowDataBricksBreaker + counter + "ValueOfObstacle" + j);
                            }
                            RowData[counter].currentYPositionNumber = PlayerPrefs.GetInt(RowDataBricksBreaker + counter + "currentYPositionNumber");
                        }
                        counter++;
                    }
                }
            }

        }

        /// <summary>
        /// Rebuilds rows 0 to SavedNumberOfRows from RowData into buffer slots, starting at
        /// numberOfInstantiatedRowPrefabs. StartGamePlay sets that to 0, which keeps the RowData
        /// index and the slot index equal.
        /// </summary>
        public void InstantiateAccordingly()
        {
            for (int i = 0; i <= SavedNumberOfRows; i++)
            {
                if (!isDead)
                {
                    InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs] =
                        Instantiate(RowPrefab, InitialPosition, Quaternion.identity);
                    InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].name = InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].name + " : " + numberOfInstantiatedRowPrefabs;                  
                    for (int j = 0; j < 7; j++)
                    {
                        InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].GetComponent<Row>().TypeOfObjectInRow[j].Object = RowData[numberOfInstantiatedRowPrefabs].ObstaclesObject[j];
                        InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].GetComponent<Row>().TypeOfObjectInRow[j].TypeOfObject = RowData[numberOfInstantiatedRowPrefabs].ObstaclesTypeOfObject[j];
                        InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].GetComponent<Row>().IsObstacleActive[j] = RowData[numberOfInstantiatedRowPrefabs].IsObstacleActive[j];
                        InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].GetComponent<Row>().ValueOfObstacle[j] = RowData[numberOfInstantiatedRowPrefabs].ValueOfObstacle[j];
                    }
                    // Set one lower than saved because LowerAllRowPrefabs then moves every row
                    // forward one step at speed 1000. A saved index of 4 becomes 3 and then moves
                    // to yPositions[4].
                    InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].GetComponent<Row>().currentYPositionNumber = RowData[numberOfInstantiatedRowPrefabs].currentYPositionNumber - 1;
                    InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].GetComponent<Row>().shouldRestoreData = true;
                    InstantiatedRowPrefabs[numberOfInstantiatedRowPrefabs].SetActive(true);
                    numberOfInstantiatedRowPrefabs++;
                    if (numberOfInstantiatedRowPrefabs == InstantiatedRowPrefabs.Length) numberOfInstantiatedRowPrefabs = 0;
                }
            }
            LowerAllRowPrefabs();
            // Two seconds later ResetTargetSpeed ends restore mode, which lets SaveStateOfGamePlay
            // save rows again.
            Invoke("ResetTargetSpeed", 2f);
        }

        public void ResetTargetSpeed()
        {
            ShouldGamePlayBeRestored = 0;
            targetSpeed = 6f;
        }

        /// <summary>
        /// Score, best score, coins and ball count are always written. Row data and the restore
        /// flag are written only when the player is alive, dragging is allowed, no restore is
        /// running and no row is moving.
        /// </summary>
        public void SaveStateOfGamePlay()
        {
            PlayerPrefs.SetInt(SavedCurrentScoreBricksBreaker, currentScore);
            PlayerPrefs.SetInt(SavedHighScoreBricksBreaker, highScore);
            PlayerPrefs.SetInt(SavedNumberOfCoinsBricksBreaker, numberOfCoins);
            PlayerPrefs.SetInt(SavedNumberOfBallsBricksBreaker, numberOfBalls);
            // Row data written here is what RetrieveStateOfGamePlay and InstantiateAccordingly
            // read back on the next launch.
            if (!isDead && canDragAndRelease && ShouldGamePlayBeRestored == 0 && isrowMoving == false)
            {
                PlayerPrefs.SetInt(ShouldGamePlayBeRestoredBricksBreaker, 1);
                if (InstantiatedBallsInDragAndRelease[0] != null)
                {
                    PlayerPrefs.SetFloat(BallPosXBricksBreaker, InstantiatedBallsInDragAndRelease[0].transform.position.x);
                    PlayerPrefs.SetFloat(BallPosYBricksBreaker, InstantiatedBallsInDragAndRelease[0].transform.position.y);
                    PlayerPrefs.SetFloat(BallPosZBricksBreaker, InstantiatedBallsInDragAndRelease[0].transform.position.z);
                }

                // Rows are written in buffer order with a dense counter that skips empty or
                // inactive slots, so buffer slot 5 may be saved as row 2.
                int counter = 0;
                for (int i = 0; i < InstantiatedRowPrefabs.Length; i++)
                    if (InstantiatedRowPrefabs[i] != null && InstantiatedRowPrefabs[i].activeInHierarchy)
                    {
                        for (int j = 0; j < 7; j++)
                        {
                            PlayerPrefs.SetInt(RowDataBricksBreaker + counter + "ObstaclesObject" + j, InstantiatedRowPrefabs[i].GetComponent<Row>().TypeOfObjectInRow[j].Object);
                            PlayerPrefs.SetInt(RowDataBricksBreaker + counter + "ObstaclesTypeOfObject" + j, InstantiatedRowPrefabs[i].GetComponent<Row>().TypeOfObjectInRow[j].TypeOfObject);
                            RowData[counter].ObstaclesObject[j] = InstantiatedRowPrefabs[i].GetComponent<Row>().TypeOfObjectInRow[j].Object;
                            RowData[counter].ObstaclesTypeOfObject[j] = InstantiatedRowPrefabs[i].GetComponent<Row>().TypeOfObjectInRow[j].TypeOfObject;
                            PlayerPrefs.SetInt(RowDataBricksBreaker + counter + "IsObstacleActive" + j, InstantiatedRowPrefabs[i].GetComponent<Row>().IsObstacleActive[j]);
                            PlayerPrefs.SetInt(RowDataBricksBreaker + counter + "ValueOfObstacle" + j, InstantiatedRowPrefabs[i].GetComponent<Row>().ValueOfObstacle[j]);
                            RowData[counter].IsObstacleActive[j] = InstantiatedRowPrefabs[i].GetComponent<Row>().IsObstacleActive[j];
                            RowData[counter].ValueOfObstacle[j] = InstantiatedRowPrefabs[i].GetComponent<Row>().ValueOfObstacle[j];
                        }
                        PlayerPrefs.SetInt(RowDataBricksBreaker + counter + "currentYPositionNumber", InstantiatedRowPrefabs[i].GetComponent<Row>().currentYPositionNumber);
                        RowData[counter].currentYPositionNumber = InstantiatedRowPrefabs[i].GetComponent<Row>().currentYPositionNumber;
                        // Ends holding the last counter used. With no active rows it is not
                        // written at all and keeps its earlier value.
                        PlayerPrefs.SetInt(SavedNumberOfRowsBricksBreaker, counter);
                        counter++;
                    }
            }
        }

        /// <summary>
        /// Clears only the restore flag. The row keys stay in PlayerPrefs but are ignored while the
        /// flag is 0.
        /// </summary>
        public void ClearSavedGameState()
        {
            PlayerPrefs.SetInt(ShouldGamePlayBeRestoredBricksBreaker, 0);
        }
    }
}
