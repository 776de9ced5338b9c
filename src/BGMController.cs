/*
 * Plays the intro clip once, then switches the audio source to the looping clip when the intro
 * ends. When the shared player hp drops to zero or below, it stops the music and loads the
 * GameOver scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BGMController : MonoBehaviour
{
    public AudioSource bgm;
    public AudioClip intro;
    public AudioClip loop;
    public AudioClip outro;
    bool onceBool;
    // Start is called before the first frame update
    void Start()
    {
        onceBool = true;
        bgm.clip = intro;
        bgm.Play();
    }

    // Update is called once per frame
    void Update()
    {
        // isPlaying turns false when the non-looping intro finishes, which triggers the switch to
        // the looping clip.
        if(bgm.isPlaying == false && onceBool == true)
        {
            bgm.loop = true;
            bgm.clip = loop;
            bgm.Play();
        }
        if(PlayerMovement.hp <=0 && onceBool == true)
        {
            // Clearing the flag makes this block and the loop switch above run only once.
            onceBool = false;
            bgm.Stop();
            bgm.loop = false;
            bgm.clip = outro;
            SceneManager.LoadScene("GameOver");
        }
    }
}
