/*
 * While enabled, spawns a random prefab from routines every spawnTime seconds at one of four
 * positions, beginning on a random side. The static direction, shared by every instance, picks the
 * side.
 */
using System.Collections;
using UnityEngine;

public class SpawnController : MonoBehaviour
{
    public float spawnTime;

    public Vector2 topLocation;
    public Vector2 bottomLocation;
    public Vector2 leftLocation;
    public Vector2 rightLocation;

    public GameObject[] routines;

    public bool clockwise = true;

    public static int direction;

    void OnEnable()
    {
        // Integer Random.Range excludes its maximum, giving 0 to 3.
        direction = Random.Range(0, 4);
        StartCoroutine("Spawn");
    }

    void OnDisable()
    {
        StopCoroutine("Spawn");
    }

    private IEnumerator Spawn()
    {
        while (true)
        {
            GameObject routineObject = routines[Random.Range(0, routines.Length)];

            // Any value other than 0, 1 or 2 spawns at the top location.
            switch (direction)
            {
                case(0) :
                    Instantiate(routineObject, leftLocation, Quaternion.identity);
                    break;
                case(1) :
                    Instantiate(routineObject, bottomLocation, Quaternion.identity);
                    break;
                case(2) :
                    Instantiate(routineObject, rightLocation, Quaternion.identity);
                    break;
                default :
                    Instantiate(routineObject, topLocation, Quaternion.identity);
                    break;
            }

            if (clockwise)
                direction = (direction + 1) % 4;

            yield return new WaitForSeconds(spawnTime);
        }
    }
}
