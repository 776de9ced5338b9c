/*
 * Every spawnRate seconds, creates one of two student prefabs at x -34.56 in one of four lanes.
 */
using UnityEngine;

public class SpawnController : MonoBehaviour
{
    public GameObject[] studentPrefab = new GameObject[2];
    public float spawnRate;
    public float currentTime;
    float spawnPosition;
    int studentType;
    int random;
    // Start is called before the first frame update
    void Start()
    {
        currentTime = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;
        if (currentTime >= spawnRate)
        {
            currentTime = 0f;
            // Range(0, 4) returns 0 to 3, so the lanes sit at y -1.6, -0.6, 0.4 or 1.4. A roll of
            // 2 gives y 0.4 and sorting order 1, which keeps lower lanes in front.
            random = Random.Range(0, 4);
            spawnPosition = -1.6f + random;
            studentType = Random.Range(0, 2);
            GameObject student = Instantiate(studentPrefab[studentType]);
            student.GetComponent<SpriteRenderer>().sortingOrder = 3-random;
            student.transform.position = new Vector3(-34.56f, spawnPosition, student.transform.position.z);
        }
    }
}
