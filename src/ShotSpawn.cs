/*
 * Fires a copy of the shot prefab from this object's position when Fire1 is pressed, at most once
 * every delayTime seconds, and plays the shot sound. The animator's isFiring flag stays true from
 * a shot until the delay has passed again.
 */
using UnityEngine;

public class ShotSpawn : MonoBehaviour
{
    public GameObject shotPrefab;
    public float delayTime;
    float currentTime;
    public AudioSource bgm;
    public AudioClip shotSFX;
    public Animator anima;
    bool isFiring;
    // Start is called before the first frame update
    void Start()
    {
        // Starting at delayTime lets the first press fire at once.
        currentTime = delayTime;
        isFiring = false;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;
        if (currentTime >= delayTime)
        {
            isFiring = false;
        }
        if (Input.GetButtonDown("Fire1") == true)
        {
            if (currentTime >= delayTime)
            {
                isFiring = true;

                currentTime = 0f;
                GameObject shot = Instantiate(shotPrefab);

                float shotPositionY = this.transform.position.y;
                // Lower rows draw in front. A y of 1.2 floors to 1, which gives sorting order 2.
                shot.GetComponent<SpriteRenderer>().sortingOrder = 3 - (int)Mathf.Floor(shotPositionY);

                shot.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, shot.transform.position.z);

                bgm.PlayOneShot(shotSFX);
            }
        }
        anima.SetBool("isFiring",isFiring);
    }
}
