/*
 * Places the finish at the level's current distance on z, keeping x and y.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{
    void Start()
    {
        transform.position = new Vector3(
            transform.position.x,transform.position.y,
            GameConfiguration.Instance.LevelData.DistanceNow);
    }
}
