using UnityEngine;

public class GrenadePhysicsScript : MonoBehaviour {
	protected Transform proTransform;
	/// <summary>
	/// 下落的持续时间
	/// </summary>
	public float life;
	
	/// <summary>
	/// 方向
	/// </summary>
	public Vector3 dir;

	protected float createdTime;

	public float forceValue = 15;

	// Use this for initialization
	// OnEnable runs before Start and has already launched the grenade.
	public void Start () {
	}
	
	/// <summary>
	/// When a pooled grenade is re-enabled, its timer resets and a fresh impulse is applied along
	/// dir.
	/// </summary>
	public void OnEnable()
	{
		InitInfo();
	}
	
	private void InitInfo()
	{
		proTransform = transform;
		createdTime = Time.time;
        rigidbody.AddForce(dir * forceValue, ForceMode.Impulse);
	}
	
	// Update is called once per frame
	public void Update () {
		if(rigidbody != null)
		{
			RaycastHit hitInfo = new RaycastHit();
			Ray ray = new Ray(transform.position + Vector3.up * 5f, Vector3.down);
			if(Physics.Raycast(ray, out hitInfo, 5)
				&& (Time.time - createdTime > life * 2f))
			{
				// Uses the same age limit as the removal below, so the explosion fires in the
				// frame the grenade is disabled. For example, life 1.5 means 3 seconds.
				ShootMgr.Instance.BombEffect();
			}
		}
		//移除
		if(Time.time - createdTime > life * 2f)
		{
			proTransform.gameObject.SetActive(false);
		}
	}
}
