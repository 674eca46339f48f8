using UnityEngine;

using RayFire;

/// <summary>
/// 给碎裂对象应用伤害
/// </summary>
public class ApplyDamageScript : MonoBehaviour
{
    /// <summary>
    /// 伤害值
    /// </summary>
    public float damageValue=50;

    /// <summary>
    /// 伤害半径
    /// </summary>
    public float damageRadius=2;

    /// <summary>
    /// 刚体对象
    /// </summary>
    public RayfireRigid rigid;

    /// <summary>
    /// 伤害中心点
    /// </summary>
    public Transform damagePoint;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("space"))
        {
            // Space applies damage once per press and needs a rigid assigned in the inspector.
            if (rigid!=null)
            {
                //1.伤害中心点
                Vector3 center = Vector3.zero;

                //如果对象存在
                if (damagePoint!=null)
                {
                    //则获取其坐标为伤害点
                    center = damagePoint.position;
                }

                //2.应用伤害
                rigid.ApplyDamage(damageValue, center, damageRadius);
            }
        }
    }
}
