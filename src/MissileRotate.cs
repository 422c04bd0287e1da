/*
 * Each frame turns the object to face the pointer's world position through a LookAt2D extension,
 * using up as the reference axis.
 */
using UnityEngine;

public class MissileRotate : MonoBehaviour
{
    [SerializeField]
    private Camera cam;

    float rotSpeed = 3f;

    private float speed = 3f;

    void Update()
    {
        speed = LineManager.Speed * 0.5f;
        Vector3 mousePos = Input.mousePosition;

        // タッチしているスクリーン座標をワールド座標に変換する
        Vector3 tapPosition = cam.ScreenToWorldPoint(mousePos);

        transform.LookAt2D(tapPosition, Vector2.up);
    }
}
