/*
 * Lifts its object upward in local space at speed units per second and destroys it one second
 * after Start.
 */
using UnityEngine;

/// <summary>
/// 控制银币上浮
/// </summary>
public class FloatUp : MonoBehaviour
{
    public float speed = 1f;

    void Start()
    {
        Destroy(gameObject, 1);
    }

    void Update()
    {
        transform.Translate(Vector3.up * Time.deltaTime * speed);
    }
}
