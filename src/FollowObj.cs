/*
 * After the game starts, each LateUpdate lifts this object at speedFollow units per second until
 * it rises above transformObj; it never moves down.
 */
using UnityEngine;

public class FollowObj : MonoBehaviour
{
    public Transform transformObj;
    public float speedFollow;
    void LateUpdate()
    {
        Follow();
    }
    void Follow()
    {
        if (GamePlayController.instance.isStartGame == false)
        {
            return;
        }
        if (transform.position.y > transformObj.position.y)
        {
            return;
        }
        Vector3 move = transform.position;
        move.y += Time.deltaTime * speedFollow;
        transform.position = move;
    }
}
