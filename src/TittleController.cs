using UnityEngine;
using UnityEngine.SceneManagement;

public class TittleController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Fire1 starts play; Esc quits the application.
        if(Input.GetButtonDown("Fire1") == true)
        {
            SceneManager.LoadScene("SampleScene");
        }
        if (Input.GetButtonDown("Esc") == true)
        {
            Application.Quit();
        }
    }
}
