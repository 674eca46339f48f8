using UnityEngine;

using RayFire;

/// <summary>
/// 添加刚体脚本
/// </summary>
public class AddRigidComponent : MonoBehaviour
{
    /// <summary>
    /// 对应的游戏对象
    /// </summary>
    public GameObject targetObject;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("space"))
        {
            // The types are set before Initialize() so it runs as a dynamic mesh that breaks at
            // runtime.
            if (targetObject != null && targetObject.GetComponent<RayfireRigid>() == null)
            {
                //1.添加组件
                RayfireRigid rays = targetObject.AddComponent<RayfireRigid>();

                //2.设置类型
                //动态模拟
                rays.simulationType = SimType.Dynamic;
                //在运行时
                rays.demolitionType = DemolitionType.Runtime;
                //网格
                rays.objectType = ObjectType.Mesh;

                //3.初始化
                rays.Initialize();
            }
        }
    }
}
