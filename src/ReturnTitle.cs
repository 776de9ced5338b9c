using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnTitle : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Esc returns to the title screen; Fire1 starts a new game.
        if(Input.GetButtonDown("Esc") == true)
        {
            SceneManager.LoadScene("Title");
        }
        if(Input.GetButtonDown("Fire1") == true)
        {
            SceneManager.LoadScene("SampleScene");
        }
    }
}
