/*
 * Steers a rigidbody toward the pointer: each frame its heading turns by at most rotSpeed degrees
 * toward the target, and it moves at 0.8 times LineManager.Speed.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private bool bossFlg = false;

    private float rotSpeed = 3f;

    private float speed = 3f;

    private Vector3 target = Vector3.zero;

    /// <summary>
    /// Heading in degrees taken from the velocity; a zero velocity gives Atan2(0, 0) = 0, which
    /// faces +x.
    /// </summary>
    private float Direction
    {
        get
        {
            Vector3 v = GetComponent<Rigidbody>().velocity;
            return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
        }
    }

    void SetVelocity(float direction, float speed)
    {
        float vx = Mathf.Cos(Mathf.Deg2Rad * direction) * speed;
        float vy = Mathf.Sin(Mathf.Deg2Rad * direction) * speed;
        GetComponent<Rigidbody>().velocity = new Vector2(vx, vy);
    }

    public void Initialize(bool boss)
    {
        bossFlg = boss;
    }

    void Update()
    {
        speed = LineManager.Speed * 0.8f;
        Vector3 mousePos = Input.mousePosition;
        Vector3 tapPosition = cam.ScreenToWorldPoint(mousePos);

        Vector3 myPos = transform.position;
        target = myPos;

        Vector3 dir = tapPosition - myPos;
        float a1 = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // DeltaAngle gives the signed shortest turn; within 3 degrees the heading is kept.
        float diff = Mathf.DeltaAngle(Direction, a1);

        float a2 = Direction;
        if (Mathf.Abs(diff) < rotSpeed)
        {

        }
        else if (diff > 0)
        {
            a2 += rotSpeed;
        }
        else
        {
            a2 -= rotSpeed;
        }
        // 速度を設定（回転された方角へ動く。）
        SetVelocity(a2, speed);
    }
}
