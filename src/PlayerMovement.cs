using UnityEngine;
using UnityEngine.UI;
public class PlayerMovement : MonoBehaviour
{
    public float speed;
    public Transform movePoint;
    public LayerMask detectCollision;
    public Text txtScore;
    public Text txtHP;
    public Text txtHiScore;
    public static int score;
    public static int hp;
    public static int hiscore = 10000;
    // Start is called before the first frame update
    void Start()
    {
        // Statics persist across scene loads, so score and hp are reset each time the play scene starts.
        score = 0;
        hp=5;
    }

    // Update is called once per frame
    void Update()
    {
        txtScore.text = score.ToString();
        txtHP.text = hp.ToString();
        txtHiScore.text = hiscore.ToString();

        transform.position = Vector3.MoveTowards(transform.position, movePoint.position, speed * Time.deltaTime);

        // Input is read only after the player has fully reached movePoint, so one step finishes
        // before the next begins.
        if(Vector3.Distance(transform.position,movePoint.position)<= 0f)
        {
            if(Mathf.Abs(Input.GetAxisRaw("Vertical")) == 1f)
            {
                // A lane change is refused when a collider on detectCollision lies within 0.2
                // units of the target point.
                if(!Physics2D.OverlapCircle(movePoint.position + new Vector3(0f,Input.GetAxisRaw("Vertical"),0f),0.2f,detectCollision))
                {
                    movePoint.position += new Vector3(0f, Input.GetAxisRaw("Vertical"),0f);
                    // Reset so one held key press does not cause a second step on a later frame.
                    Input.ResetInputAxes();
                }
            }
        }
    }
}
