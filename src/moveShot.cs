using UnityEngine;

public class moveShot : MonoBehaviour
{
    public float speed;
    float x;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        x = transform.position.x + speed * Time.deltaTime;
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
        // Only leftward travel is checked, so this relies on speed being negative.
        if(x <= -32.75)
        {
            Destroy(transform.gameObject);
        }
    }
}
