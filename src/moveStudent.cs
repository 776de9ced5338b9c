/*
 * Moves a student toward higher x each frame, faster as the shared score grows. A shot tagged Tiro
 * that hits it while vulnerable flips the sprite and sends it backwards at speedReverse for
 * invulnerabilityTime seconds, after which it moves forward again. Reaching x -0.67 removes it and
 * takes damage from hp. Falling below x -34.56 removes it, adds 100 to score and may raise
 * hiscore.
 */
using UnityEngine;
using UnityEngine.UI;
public class moveStudent : MonoBehaviour
{
    public int damage;
    public float speed;
    float baseSpeed;
    public float speedReverse;
    float x;
    public LayerMask detectCollision;
    public float invulnerabilityTime;
    bool isVulnerable;
    float currentTime;
    public GameObject player;
    public Animator anima;
    // Start is called before the first frame update
    void Start()
    {
        isVulnerable = true;
        currentTime = invulnerabilityTime;
        player = GameObject.Find("Player");
        // Keeps the forward speed so it can be restored after the reversed phase.
        baseSpeed = speed;
    }

    // Update is called once per frame
    void Update()
    {
        if(isVulnerable == false)
        {
            x = transform.position.x + speed * Time.deltaTime;
            currentTime += Time.deltaTime;
            if (currentTime >= invulnerabilityTime)
            {
                speed = baseSpeed;
                isVulnerable = true;
                GetComponent<SpriteRenderer>().flipX = false;
            }
        }
        else
        {
            // Score adds one unit of speed per 1000 points, so at score 2500 a speed of 2 becomes
            // 4.5.
            x = transform.position.x + (speed+(PlayerMovement.score/1000f)) * Time.deltaTime;
        }
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
        if (x >= -0.67f)
        {
            Destroy(transform.gameObject);
            PlayerMovement.hp -= damage;
        }
        if(x < -34.56f)
        {
            Destroy(transform.gameObject);
            PlayerMovement.score += 100;
            if(PlayerMovement.hiscore < PlayerMovement.score)
            {
                PlayerMovement.hiscore = PlayerMovement.score;
            }
        }
        anima.SetBool("isVulnerable", isVulnerable);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(isVulnerable == true)
        {
            if (other.gameObject.CompareTag("Tiro"))
            {
                // Destroys the shot's parent, so the Tiro-tagged collider must sit on a child of
                // the shot object.
                Destroy(other.gameObject.transform.parent.gameObject);
                isVulnerable = false;
                GetComponent<SpriteRenderer>().flipX = true;
                // Negative speed pushes the student back toward x -34.56, where it is removed for
                // points.
                speed = -speedReverse;
                currentTime = 0f;
            }
        }
    }
}
