/*
 * Runs every ball in a shot. The ball marked first reads a mouse drag, aims the arrow, and on
 * release fires itself and has GameManager spawn the other balls along the same direction. A ball
 * that hits the object tagged Down stops and slides to the x of the first ball to land, at y -7.2,
 * then waits until every released ball has come back. Once all are back, the first lander becomes
 * FirstBall, round state is reset, the score rises and dragging is allowed again. State is shared
 * through GameManager.instance fields such as ReachedBackToDownAfterRelease,
 * tempLastReleasedNumberOfBalls and canDragAndRelease, and a self-rescheduling IncreaseTimer shows
 * the fast-forward button while a shot runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Games.BricksBreaker
{
    public class Ball : MonoBehaviour
    {
        public Rigidbody2D rigid;
        public bool isFirstBall;
        public bool didReachBottom;
        private float maxValue = -2;
        public bool timerIsRunning;
        private int numberOfBalls;
        private int collectedNumberOfPickUpBalls;
        public GameObject NumberOfNewBallsText;
        private Vector3 beginPos;
        private Vector3 currentPos;
        /// <summary>
        /// Multiplied by the unit drag direction to give the force of a shot, so every shot gets
        /// the same push whatever the drag length.
        /// </summary>
        public float maxSpeed = 0.1035f;
        private Vector3 diff;
        private Vector3 rotation;
        private int tempCount;
        private int tempNumberOfBalls;
        private Vector3 startPositionForBallPrefab;

        public float waitTime;
        private int lastCountOfnumberOfBalls;

        /// <summary>
        /// Set to 0 when this ball becomes FirstBall at the end of a round.
        /// </summary>
        public int PositionInArray;
        private float alphaComponent = 1.0f;

        private void Start()
        {
            // The sprite comes from GameManager.BallColors at index selectedColor, so that index
            // must be within the array.
            gameObject.GetComponent<SpriteRenderer>().sprite = GameManager.instance.BallColors[GameManager.instance.selectedColor];
            gameObject.GetComponent<SpriteRenderer>().enabled =
                true;

            // Only the ball GameManager holds as FirstBall enables aiming and shows the ball-count
            // label when it starts.
            if (GameManager.instance.FirstBall == gameObject)
            {
                GameManager.instance.canDragAndRelease = true;
                GameManager.instance.OnlyNumberOfTextUsed.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Spawns a floating "+N" label at the count label's position for balls picked up during
        /// the shot. It runs only when N is above zero, popups are allowed and the popup coroutine
        /// is not already running; the copy is parented to GameManager.holder and handed to
        /// DestroyThis with 4.
        /// </summary>
        public void SetTextAsCollectedPickUpBalls()
        {
            collectedNumberOfPickUpBalls =
                GameManager.instance.collectedNumberOfPickUpBalls;
            if (GameManager.instance.OnlyNumberOfTextUsed != null &&
                collectedNumberOfPickUpBalls > 0 &&
                GameManager.instance.canShowPickUpBallTextValue &&
                !GameManager.instance.isCollectedBallCoroutineRunning)
            {
                Vector3 pos = GameManager.instance.OnlyNumberOfTextUsed.transform
                    .position;
                GameObject instance = Instantiate(NumberOfNewBallsText, pos,
                    Quaternion.identity);
                instance.transform.parent = GameManager.instance.holder;
                instance.GetComponent<TextMesh>().text =
                    "+" + collectedNumberOfPickUpBalls;
                StartCoroutine(GameManager.instance.CollectedBallsText(instance));
                GameManager.instance.DestroyThis(instance, 4);
            }
        }

        /// <summary>
        /// Writes the count as "x" plus the number, for example "x12" for 12 balls, turns the label
        /// white, then tries the pickup popup.
        /// </summary>
        public void SetText()
        {
            numberOfBalls = GameManager.instance.numberOfBalls;
            if (GameManager.instance.OnlyNumberOfTextUsed != null)
            {
                GameManager.instance.OnlyNumberOfTextUsed.GetComponent<TextMesh>()
                    .color = Color.white;


                GameManager.instance.OnlyNumberOfTextUsed.GetComponent<TextMesh>()
                            .text =
                    "x" + numberOfBalls;
                SetTextAsCollectedPickUpBalls();
            }

        }

        private void Update()
        {
            // Once the player is dead, every ball deactivates itself in its next Update.
            if (GameManager.instance.isDead)
            {
                gameObject.SetActive(false);
            }

            // Only the first ball reads input, and only while Time.timeScale is exactly 1, so
            // aiming is ignored during a sped-up shot.
            if (isFirstBall && Time.timeScale == 1f)
            {
                if (Input.GetMouseButtonDown(0) &&
                    GameManager.instance.canDragAndRelease == true)
                {
                    beginPos = Input.mousePosition;
                    // Pressing blocks Break.Disable from removing power-ups until all balls are
                    // back, when the round end sets this flag to true again.
                    GameManager.instance.canDeletePowerUpsNow = false;
                    GameManager.instance.Arrow.transform.position =
                        GameManager.instance.FirstBall.transform.position;
                }

                // Slot 1 holding the same object as slot 0 would block the release check below,
                // which needs slot 1 to be null, so it is cleared here.
                if (Input.GetMouseButton(0) &&
                    GameManager.instance.InstantiatedBallsInDragAndRelease[1]
                    == GameManager.instance.InstantiatedBallsInDragAndRelease[0]
                )
                    GameManager.instance.InstantiatedBallsInDragAndRelease[1] =
                        null;

                if (Input.GetMouseButton(0) &&
                    GameManager.instance.canDragAndRelease == true)
                {
                    currentPos = Input.mousePosition;
                    diff = currentPos - beginPos;
                    GameManager.instance.Arrow.transform.position =
                        GameManager.instance.FirstBall.transform.position;

                    // The arrow path is sized from the drag length in screen pixels.
                    GameManager.instance.SetPathInArrow(diff.magnitude);

                    // The shot counts only for a drag of more than 20 pixels downward; any other
                    // drag hides the arrow and a release does nothing.
                    if (diff.y < -20)
                    {
                        GameManager.instance.Arrow.SetActive(true);
                        // Angle of the drag vector in degrees; a drag straight down gives -90.
                        float rot_z = Mathf.Atan2(currentPos.y - beginPos.y,
                                          currentPos.x -
                                          beginPos.x) * Mathf.Rad2Deg;
                        rotation.z = rot_z;

                        GameManager.instance.Arrow.transform.eulerAngles =
                            rotation;
                    }
                    else
                    {
                        GameManager.instance.Arrow.SetActive(false);
                    }
                }

                if (Input.GetMouseButtonUp(0))
                {
                    GameManager.instance.Arrow.SetActive(false);
                }

                // A release fires only when aiming is allowed, slot 1 is empty, no row is moving,
                // the player is alive and the drag went down by more than 20 pixels.
                if (Input.GetMouseButtonUp(0) &&
                    GameManager.instance.canDragAndRelease == true &&
                    GameManager.instance.InstantiatedBallsInDragAndRelease[1] ==
                    null
                    && !GameManager.instance.isrowMoving
                    && !GameManager.instance.isDead && diff.y < -20)
                {
                    // Destroys leftover balls in slots from 1 up, except FirstBall. The count
                    // label is unparented first when it hangs on one of them, because destroying a
                    // GameObject also destroys its children.
                    for (int i = 1;
                         i < GameManager.instance.InstantiatedBallsInDragAndRelease.Length;
                         i++)
                    {
                        if (GameManager.instance
                                .InstantiatedBallsInDragAndRelease[i] != null &&
                            GameManager.instance
                                .InstantiatedBallsInDragAndRelease[i] !=
                            GameManager.instance.FirstBall)
                        {
                            if (GameManager.instance
                                .OnlyNumberOfTextUsed.transform.parent !=
                                GameManager.instance.InstantiatedBallsInDragAndRelease[i]
                                    .transform)
                            {
                                Destroy(GameManager.instance
                                    .InstantiatedBallsInDragAndRelease[i]);
                            }
                            else
                            {
                                GameManager.instance
                                    .OnlyNumberOfTextUsed.transform.parent =
                                    null;
                                Destroy(GameManager.instance
                                    .InstantiatedBallsInDragAndRelease[i]);
                            }
                        }
                    }

                    // The ball count at release is kept in tempLastReleasedNumberOfBalls, the
                    // target the return counter has to reach before the round can end.
                    tempNumberOfBalls = GameManager.instance.numberOfBalls;

                    GameManager.instance.canDragAndRelease = false;
                    GameManager.instance.canDeletePowerUpsNow = false;
                    GameManager.instance.tempLastReleasedNumberOfBalls =
                        tempNumberOfBalls;

                    // Resets both the shared and the local pickup counts for the new shot.
                    GameManager.instance.collectedNumberOfPickUpBalls =
                        collectedNumberOfPickUpBalls = 0;
                    // Fires against the drag. Dragging from (500, 800) to (500, 600) gives diff
                    // (0, -200) and dir (0, 0.1035), straight up.
                    Vector2 dir = -diff.normalized * maxSpeed;
                    ApplyForce(dir);
                    // The return counter must start at zero, because the first ball to land is
                    // found by seeing this value still at zero.
                    GameManager.instance.ReachedBackToDownAfterRelease = 0;

                    if (isFirstBall == true)
                        DetachNumberText();

                    // Game state is saved before the shot plays out.
                    GameManager.instance.SaveStateOfGamePlay();
                    didReachBottom = false;
                    // elapsedTimeSinceBallFired counts IncreaseTimer ticks from this release.
                    GameManager.instance.elapsedTimeSinceBallFired = 0;
                    startPositionForBallPrefab = transform.position;

                    // The timer and the label glow start only when the fast-forward button is
                    // hidden and no timer is running. They are cancelled first so that each has
                    // one pending Invoke.
                    if (!GameManager.instance.FFButton.activeSelf &&
                        !timerIsRunning)
                    {
                        CancelInvoke("IncreaseTimer");
                        IncreaseTimer();
                        CancelInvoke("GlowTextAnimation");
                        GlowTextAnimation();
                    }

                    StartInstantiating(dir);
                }
            }
        }

        /// <summary>
        /// Flips the fast-forward label's alpha between 1 and 0.4 once a second until the balls are
        /// back or aiming is allowed again. The exact float compare works because only the two
        /// literals are ever assigned.
        /// </summary>
        private void GlowTextAnimation()
        {
            if (alphaComponent == 1f)
            {
                alphaComponent = 0.4f;

            }
            else
            {
                alphaComponent = 1f;
            }

            GameManager.instance.FFLabel.GetComponent<SpriteRenderer>().color =
                new Color(1f, 1f, 1f,
                    alphaComponent);
            if (didReachBottom ||
                GameManager.instance.canDragAndRelease == true)
            {
                CancelInvoke("GlowTextAnimation");
            }
            else
            {
                CancelInvoke("GlowTextAnimation");
                Invoke("GlowTextAnimation", 1f);
            }
        }

        // send number of balls and respective direction in path.
        // we use an Array which would store respective direction for number of balls
        // every instantiated ball uses this array to follow the respective direction
        public void StartInstantiating(Vector2 dir)
        {
            // Only the first ball spawns the rest, and only while slot 1 is empty, so one release
            // starts a single spawning coroutine.
            if (isFirstBall == true &&
                GameManager.instance.InstantiatedBallsInDragAndRelease[1] ==
                null)
            {
                GameManager.instance.nowPickUpBallMovesToMainBall
                    = false;
                System.GC.Collect();
                GameManager.instance.canDragAndRelease = false;
                StopCoroutine(
                    GameManager.instance.InstantiateAndGiveforceInDirection(
                        dir,
                        waitTime, startPositionForBallPrefab));
                // The first ball's collider is switched back on here, because
                // MoveTowardsNewXPostion turned it off when the ball landed in the last round.
                EnableCollider();
                StartCoroutine(
                    GameManager.instance.InstantiateAndGiveforceInDirection(
                        dir,
                        waitTime, startPositionForBallPrefab));
            }

        }

        public void DetachNumberText()
        {
            // Leaves the count label at its world position while the first ball flies off.
            GameManager.instance.OnlyNumberOfTextUsed.transform.parent = null;
        }

        public void ApplyForce(Vector2 dir)
        {
            rigid.AddForce(dir);
        }

        public void EnableCollider()
        {
            gameObject.GetComponent<CircleCollider2D>().enabled = true;
        }

        /// <summary>
        /// obj is always this ball's own GameObject, because OnCollisionEnter2D passes gameObject.
        /// </summary>
        IEnumerator MoveTowardsNewXPostion(GameObject obj)
        {
            // The collider goes off and the velocity is zeroed so the ball stops bouncing while it
            // slides to the gathering point.
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            rigid.velocity = Vector2.zero;

            // A counter still at zero means this is the first ball to land in the round. It
            // becomes NextFirstBall and sets the x at which all balls gather.
            if (GameManager.instance
                    .ReachedBackToDownAfterRelease == 0)
            {
                GameManager.instance.NextFirstBall = obj;
                GameManager.instance.CurrentXPositionForMonster =
                    obj.transform.position.x;
                // The counter is zero inside this branch, so the label is moved onto the new
                // leader only when GameManager.tempNumberOfBalls is zero.
                if (GameManager.instance.tempNumberOfBalls ==
                        GameManager.instance
                            .ReachedBackToDownAfterRelease)
                {
                    GameManager.instance.OnlyNumberOfTextUsed.transform.parent =
                        GameManager.instance.NextFirstBall.transform;
                    GameManager.instance.OnlyNumberOfTextUsed
                            .transform.localPosition =
                        new Vector3(-0.3f, 0.9f,
                            0);
                }
            }

            // Counts the ball as returned at the moment it lands, before it slides.
            GameManager.instance.ReachedBackToDownAfterRelease++;
            // Slides at 25 units per second until both coordinates match exactly, which
            // MoveTowards does reach; a ball 5 units away arrives in about 0.2 seconds.
            while ((obj.transform.position.x !=
                    GameManager.instance.CurrentXPositionForMonster ||
                    obj.transform.position.y != -7.2f))
            {
                obj.transform.position = Vector3.MoveTowards(
                    obj.transform.position,
                    new Vector3(
                        GameManager.instance
                            .CurrentXPositionForMonster, -7.2f,
                        obj.transform.position.z),
                    25f * Time.deltaTime);
                yield return null;
            }

            // Balls other than the leader are hidden once they arrive, so only one ball shows at
            // the gathering point.
            if (GameManager.instance.NextFirstBall != obj)
            {
                obj.GetComponent<SpriteRenderer>().enabled = false;
            }


            yield return new WaitForSeconds(0.1f);
            yield return null;
            // Waits until the counter reaches the released count or aiming has been allowed again.
            while (GameManager.instance
                       .ReachedBackToDownAfterRelease !=
                   GameManager.instance
                       .tempLastReleasedNumberOfBalls &&
                   GameManager.instance.canDragAndRelease == false)
            {
                yield return null;
            }


            // Every ball except the leader destroys itself, unparenting the count label first so
            // it is not destroyed with it. Destroying the ball also stops this coroutine at its
            // next yield.
            if (obj != GameManager.instance.NextFirstBall)
            {
                if (GameManager.instance
                    .OnlyNumberOfTextUsed.transform.parent !=
                    obj.transform)
                {
                    Destroy(obj);
                }
                else
                {
                    GameManager.instance
                        .OnlyNumberOfTextUsed.transform.parent = null;
                    Destroy(obj);
                }
            }

            if (GameManager.instance
                    .tempLastReleasedNumberOfBalls ==
                GameManager.instance
                    .ReachedBackToDownAfterRelease)
            {
                GameManager.instance.FirstBall =
                    GameManager.instance.NextFirstBall;
                // The leader takes slot 0 and becomes the aiming ball for the next shot.
                GameManager.instance.FirstBall.GetComponent<Ball>()
                    .PositionInArray = 0;
                GameManager.instance.InstantiatedBallsInDragAndRelease[0] =
                    GameManager.instance.FirstBall;
                GameManager.instance.FirstBall.GetComponent<Ball>()
                    .isFirstBall = true;
                Debug.Log("All balls reached back down");
                didReachBottom = true;
                CancelInvoke("IncreaseTimer");
                CancelInvoke("GlowTextAnimation");
                timerIsRunning = false;

                // Returns to normal speed, which also lets the first ball read input again.
                Time.timeScale = 1f;

                GameManager.instance.FFLabel.SetActive(false);
                GameManager.instance.FFButton.SetActive(false);
                timerIsRunning = false;

                // Allows Break.Disable to remove the power-ups that were hit during this shot.
                GameManager.instance.canDeletePowerUpsNow = true;
                GameManager.instance.ReachedBackToDownAfterRelease = 0;

                GameManager.instance.IncreaseScore();

                GameManager.instance.OnlyNumberOfTextUsed.SetActive(true);
                GameManager.instance.canShowPickUpBallTextValue = true;
                GameManager.instance.nowPickUpBallMovesToMainBall = true;
                SetTextAsCollectedPickUpBalls();

                // Aiming is allowed again only 0.2 seconds after the round ends.
                yield return new WaitForSeconds(0.2f);
                GameManager.instance.canDragAndRelease = true;
            }
            yield return new WaitForSeconds(0.2f);
            
            // Refreshes the count on whichever ball is FirstBall; destroyed balls never get this
            // far.
            GameManager.instance.FirstBall.GetComponent<Ball>().SetText();

        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            // Each trigger tag is handed to the Break component on the touched object; BallPlus
            // and Coin also raise their counts in GameManager.
            if (col.gameObject.tag == "BallPlus")
            {
                col.gameObject.GetComponent<Break>()
                    .DisableThisItem();
                GameManager.instance.IncreaseBallCount();
            }
            else if (col.gameObject.tag == "VerticalBreak")
            {
                col.gameObject.GetComponent<Break>().VerticalBreak();
            }
            else if (col.gameObject.tag == "HorizontalBreak")
            {
                col.gameObject.GetComponent<Break>().HorizontalBreak();
            }
            else if (col.gameObject.tag == "Coin")
            {
                col.gameObject.GetComponent<Break>()
                    .DisableThisItem();
                GameManager.instance.IncreaseNumberOfCoins();
            }
            else if (col.gameObject.tag == "SpreadBall")
            {
                // A spread item starts its removal, then sends this ball off in a random upward
                // direction.
                col.gameObject.GetComponent<Break>().CheckForDeleting();
                RandomizeDirectionSpeed();
                GameManager.instance.PlayThisAudio(
                    GameManager.instance.SpreadBallHitSound,
                    GameManager.instance.SpreadBallAudioEffectSource,
                    0.285f);
            }
        }

        /// <summary>
        /// Velocity is zeroed so the new push alone sets the direction. The x is drawn from -2.5 to
        /// 2.5 with y fixed at 1, so the ball always heads up, at most about 68 degrees off
        /// vertical when x is 2.5.
        /// </summary>
        public void RandomizeDirectionSpeed()
        {
            rigid.velocity = Vector2.zero;
            diff = new Vector3(Random.Range(-2.5f, 2.5f), 1, 0);
            Vector2 dir = diff.normalized * maxSpeed;
            rigid.AddForce(dir);
        }

        private void OnCollisionEnter2D(Collision2D col)
        {
            // Landing on Down starts the return slide; if GameManager.tempNumberOfBalls is zero,
            // the count label is first placed at its offset on its current parent.
            if (col.gameObject.tag == "Down")
            {
                if (GameManager.instance.tempNumberOfBalls == 0)
                {
                    GameManager.instance
                        .OnlyNumberOfTextUsed.transform.localPosition =
                        new Vector3(
                            -0.3f, 0.9f, 0);
                }

                StartCoroutine
                (MoveTowardsNewXPostion(gameObject));
            }
            else if (col.gameObject.tag != "Boundary")
            {
                GameManager.instance.PlayThisAudio(
                    GameManager.instance.BallObjectHitSound,
                    GameManager.instance.AudioEffectSource,
                    0.3f);
            }
        }

        /// <summary>
        /// Ticks once a second through Invoke. Release calls it at once with the count at 0, so the
        /// counts are 1, 2 and then 3 about two seconds later, when the fast-forward button appears
        /// if balls are still out. One tick after that, the button-visible branch ends the timer.
        /// </summary>
        private void IncreaseTimer()
        {
            timerIsRunning = true;
            GameManager.instance.elapsedTimeSinceBallFired++;

            // Once aiming is allowed the round is over, so the button, the label and both invokes
            // are stopped.
            if (GameManager.instance.canDragAndRelease == true)
            {
                GameManager.instance.FFButton.SetActive(false);
                GameManager.instance.FFLabel.SetActive(false);

                timerIsRunning = false;
                CancelInvoke("GlowTextAnimation");
                CancelInvoke("IncreaseTimer");
            }
            else if (GameManager.instance.FFButton.activeSelf)
            {
                CancelInvoke("IncreaseTimer");
                timerIsRunning = false;

                if (GameManager.instance.elapsedTimeSinceBallFired < 3)
                {
                    GameManager.instance.FFButton.SetActive(false);
                    GameManager.instance.FFLabel.SetActive(false);
                }

            }
            else if (GameManager.instance.elapsedTimeSinceBallFired > 2)
            {
                if (didReachBottom == true)
                {
                    GameManager.instance.FFButton.SetActive(false);
                    GameManager.instance.FFLabel.SetActive(false);
                    CancelInvoke("GlowTextAnimation");
                    CancelInvoke("IncreaseTimer");
                    timerIsRunning = false;
                }
                else
                {
                    GameManager.instance.FFButton.SetActive(true);
                    // The label shows only while the DidShowFastForwardBricksBreaker preference is
                    // not 1.
                    if (PlayerPrefs.GetInt(
                            GameManager.DidShowFastForwardBricksBreaker) != 1)
                    {
                        GameManager.instance.FFLabel.SetActive(true);
                    }

                    CancelInvoke("IncreaseTimer");
                    Invoke("IncreaseTimer", 1);
                }

                timerIsRunning = false;
            }
            else
            {
                CancelInvoke("IncreaseTimer");
                Invoke("IncreaseTimer", 1);
            }
        }


    }
}
