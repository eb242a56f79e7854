/*
 * Drives a ball that is tinted with the selected color and pushed upward on Start. A pickup ball
 * is frozen at the base height -7.2 the first time it drops below it. Once the game sets
 * nowPickUpBallMovesToMainBall and FirstBall rests at that height, the pickup ball slides to
 * FirstBall and is destroyed on arrival.
 */
namespace Games.BricksBreaker
{
  using UnityEngine;
  using UnityEngine.UI;

  public class Misc : MonoBehaviour
  {
    public Rigidbody2D rb;
    public bool isPickupBall;
    public bool reachedAtBase;

    void Start()
    {
      GetComponent<SpriteRenderer>().sprite = GameManager.instance.BallColors[GameManager.instance.selectedColor];
      rb = this.gameObject.GetComponent<Rigidbody2D>();
      rb.AddForce(Vector2.up * 500);
    }

    void Update()
    {
      if (isPickupBall)
      {
        // reachedAtBase makes the freeze happen only once, and snapping y to exactly -7.2 matches
        // the height that FirstBall is compared against below.
        if (this.transform.position.y < -7.2f && !reachedAtBase)
        {
          rb.isKinematic = true;
          rb.gravityScale = 0;
          rb.Sleep();
          this.transform.position = new Vector3(this.transform.position.x, -7.2f, this.transform.position.z);
          reachedAtBase = true;
        }
        else if (GameManager.instance.FirstBall != null && reachedAtBase && GameManager.instance.nowPickUpBallMovesToMainBall)
        {
          if (GameManager.instance.FirstBall.transform.position.y == -7.2f)
          {
            GetComponent<SpriteRenderer>().sprite = GameManager.instance.BallColors[GameManager.instance.selectedColor];
            // MoveTowards never overshoots and lands exactly on the target, so the x comparison
            // below becomes true on arrival.
            this.transform.position = Vector3.MoveTowards(this.transform.position, GameManager.instance.FirstBall.transform.position, 50f * Time.deltaTime);
            if (this.transform.position.x == GameManager.instance.FirstBall.transform.position.x)
            {
              Destroy(this.gameObject);
            }
          }
        }
      }
    }
  }
}
