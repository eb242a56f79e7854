/*
 * Handles one grid item inside a Row: a breakable, a coin, a ball pickup or a laser. Start sets it
 * up by tag, and Ball calls in when it touches the item. A laser item moves its child ObjectBreak
 * onto its row or column, plays a sound and shows it for 0.05 seconds. Removal runs through
 * scaling: CheckForDeleting pops the item to 1.2 and polls Disable every 0.2 seconds until
 * GameManager allows deletion, then it shrinks to 0. DisableThisItem then spawns any PickUpBall,
 * marks the slot -1 in the parent Row and deactivates the item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Games.BricksBreaker
{
    public class Break : MonoBehaviour
    {
        public enum BreakType
        {
            None,
            Horizontal,
            Vertical
        }

        public BreakType breaktype;

        private float disableTime;
        public GameObject Parent;
        /// <summary>
        /// Increased by one on each laser hit.
        /// </summary>
        public int disableCount;
        public int targetDisableCount;

        private Vector3 startScale;

        public int myIndexInParent;

        public GameObject PickUpBall;
        public GameObject Ring;
        public GameObject ObjectBreak;

        private float targetScaleValue;

        /// <summary>
        /// Range of the ring pulse on BallPlus items.
        /// </summary>
        private float minScale = 0.65f;
        private float maxScale = 0.8f;

        private void Start()
        {
            disableTime = 0.05f;
            disableCount = 0;

            // A BallPlus item uses its first child as the ring, so that child must exist.
            if (this.gameObject.tag == "BallPlus")
            {
                Ring =
                    this.transform.GetChild(0).gameObject;
                StartCoroutine(RingAnimation());
            }

            // Items tagged Ignore deactivate themselves as soon as they start.
            if (this.gameObject.tag == "Ignore")
                this.gameObject.SetActive(false);

            if (this.gameObject.tag == "Coin")
            {
                transform.localScale = Vector3.one * 0.6f;
            }

            // The laser's original scale is kept so DisableObjectBreak can restore it after use.
            if (ObjectBreak != null)
            {
                startScale =
                    ObjectBreak.transform.localScale;
            }

            DisableObjectBreak();

            // Set to GameManager.currentScore when the item starts.
            targetDisableCount =
                GameManager.instance.currentScore;
        }

        void OnEnable()
        {
        }

        void OnDisable()
        {
        }

        IEnumerator RingAnimation()
        {
            // Pulses the ring between 0.65 and 0.8 at 2 units per second of vector distance; each
            // leg is about 0.26 long, so it takes about 0.13 seconds.
            while (this.gameObject)
            {
                while (Ring.transform.localScale !=
                       Vector3.one * (minScale))
                {
                    Ring.transform.localScale =
                        Vector3.MoveTowards(Ring.transform.localScale,
                            Vector3.one * (minScale),
                            2 * Time.deltaTime);
                    yield return null;
                }

                while (Ring.transform.localScale !=
                       Vector3.one * (maxScale))
                {
                    Ring.transform.localScale =
                        Vector3.MoveTowards(Ring.transform.localScale,
                            Vector3.one * (maxScale),
                            2 * Time.deltaTime);
                    yield return null;
                }

                yield return null;

            }
        }

        public void HorizontalBreak()
        {
            // Places the laser at x 0 on this item's row. It is then detached before
            // CheckForDeleting, so the item's scale pop does not scale it.
            ObjectBreak.transform.parent = null;
            ObjectBreak.transform.position =
                new Vector3(0, gameObject.transform.position.y, 0);
            ObjectBreak.transform.parent = this.gameObject.transform;

            GameManager.instance
                .PlayThisAudio(GameManager.instance.Laser,
                    GameManager.instance.LaserAudioEffectSource, 0.125f);
            disableCount++;

            ObjectBreak.transform.parent = null;
            CheckForDeleting();

            ObjectBreak.SetActive(true);
            Invoke("DisableObjectBreak", disableTime);
        }

        public void VerticalBreak()
        {
            ObjectBreak.transform.parent = null;
            // Places the laser on this item's column; after the shift up it sits at world y 1.
            ObjectBreak.transform.position =
                new Vector3(gameObject.transform.position.x, 0, 0);
            ObjectBreak.transform.parent = this.gameObject.transform;
            ObjectBreak.transform.position += Vector3.up * 1f;
            GameManager.instance
                .PlayThisAudio(GameManager.instance.Laser,
                    GameManager.instance.LaserAudioEffectSource, 0.125f);
            disableCount++;

            ObjectBreak.transform.parent = null;
            CheckForDeleting();

            ObjectBreak.SetActive(true);
            Invoke("DisableObjectBreak", disableTime);
        }

        public void Scale(float value)
        {
            // StopAllCoroutines cancels any scale already running, and on a BallPlus item it also
            // stops the ring pulse.
            targetScaleValue = value;
            StopAllCoroutines();
            StartCoroutine(ScaleObject());
        }

        IEnumerator ScaleObject()
        {
            while (transform.localScale.x != targetScaleValue)
            {
                transform.localScale =
                    Vector3.MoveTowards(transform.localScale,
                        Vector3.one *
                        targetScaleValue, 8 * Time.deltaTime);
                yield return null;
            }

            yield return null;

            
            // Reaching zero removes the item; any other target ends by easing back to 1.
            if(transform.localScale.x == 0)
            {
                DisableThisItem();
            }
            else
            {
                Scale(1f);
            }
        }

        public void DisableThisItem()
        {
            if (PickUpBall != null)
            {
                Instantiate(PickUpBall, transform.position, Quaternion.identity);
            }

            // -1 marks this slot as empty in the parent Row before the Row checks itself.
            Parent.GetComponent<Row>()
                .IsObstacleActive[myIndexInParent] = -1;

            Parent.GetComponent<Row>().CheckAndDestroy();
            this.gameObject.SetActive(false);
        }

        public void CheckForDeleting()
        {
            Scale(1.2f);
            CancelInvoke("Disable");
            // Polls Disable after 1 second and then every 0.2 seconds; cancelling first keeps one
            // repeating invoke even after repeated hits.
            InvokeRepeating("Disable", 1, 0.2f);
        }

        public void Disable()
        {
            // Ball sets this flag only when every ball is back, so hit items stay until the shot
            // ends.
            if (GameManager.instance.canDeletePowerUpsNow == true)
            {
                Scale(0f);
                CancelInvoke("Disable");
            }
        }

        /// <summary>
        /// Puts the laser back under the item with its original scale, then hides it.
        /// </summary>
        public void DisableObjectBreak()
        {
            if (ObjectBreak != null)
            {
                ObjectBreak.transform.parent = this.gameObject.transform;
                ObjectBreak.transform.localScale = startScale;
                ObjectBreak.SetActive(false);
            }
        }
    }
}
