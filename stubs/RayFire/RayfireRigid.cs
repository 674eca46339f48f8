// Stand-in for RayFire's breakable-object component, with only what AddRigidComponent and
// ApplyDamageScript use; the fracturing itself is not rebuilt: a demolished object is logged and
// removed.
using UnityEngine;

namespace RayFire
{
	public class RayfireRigid : MonoBehaviour
	{
		public SimType simulationType;
		public DemolitionType demolitionType;
		public ObjectType objectType;

		/// <summary>
		/// Damage at which the object is demolished
		/// </summary>
		private const float maxDamage = 100f;

		private float damage;

		/// /////////////////////////////////////////////////////////
		/// Initialize: simulated types get a rigidbody
		/// /////////////////////////////////////////////////////////

		public void Initialize()
		{
			Debug.Log( name + " initialized: " + simulationType + ", " + demolitionType + ", " + objectType );
			if ( simulationType != SimType.Static && GetComponent<Rigidbody>() == null )
			{
				gameObject.AddComponent<Rigidbody>();
			}
		}

		/// /////////////////////////////////////////////////////////
		/// Damage within radius of point, demolition at the limit
		/// /////////////////////////////////////////////////////////

		public void ApplyDamage( float damageValue, Vector3 damagePoint, float damageRadius )
		{
			if ( Vector3.Distance( transform.position, damagePoint ) > damageRadius )
			{
				return;
			}
			damage += damageValue;
			Debug.Log( name + " damage " + damage + " of " + maxDamage );
			if ( damage >= maxDamage )
			{
				Debug.Log( name + " demolished" );
				Destroy( gameObject );
			}
		}
	}
}
