/*
 * When a collider tagged "Box" enters this trigger, fires one random pen from PencilsManager
 * toward a point three units ahead of the box's parent, using the heavy rigidbody obstacle shot.
 */
using UnityEngine;

/// <summary>
/// 障碍物探测器
/// </summary>
public class ObstaclesDetector : MonoBehaviour
{
    [SerializeField]
    private Transform parent;

    void Start()
    {
       
    }

    void Update()
    {
       
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Box"))
        {
            print("Yeaaaah Box");
            PencilsManager.instantce.shootRandomChild(other.transform.parent.transform.position + Vector3.forward * 3,
                true);
        }
    }

}
