/*
 * Flies the bomb toward `target` along a curved path, then hides it and triggers
 * `ShootMgr.Instance.BombEffect` when it lands. `Init` must be called after `target` is set; it
 * records the launch time and start distance and starts the `Shoot` coroutine. Each frame `Shoot`
 * re-aims the bomb and calls `IsBombLand` to decide when to stop.
 */
using UnityEngine;
using System.Collections;

public class ProjectileBomb : MonoBehaviour 
{
	public GameObject target;
	
	private float distanceToTarget;
	private float createdTime;
	
	public float speed = 20f;
	public float initAngle = 35f;
	
	private bool move = true;

	void Start () 
	{
	}

	void OnEnable () 
	{
	}
	
	public void Init()
	{
		createdTime = Time.time;
		
		gameObject.transform.eulerAngles = Vector3.zero;
		
		distanceToTarget = Vector3.Distance(transform.position, target.transform.position);
		StartCoroutine(Shoot());
	}	
	IEnumerator Shoot () 
	{
		while(move) 
		{
			Vector3 targetPos = target.transform.position;
			transform.LookAt(targetPos);
			
			//targetPos로 갈수록 각도 낮아짐
			float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * initAngle;			
			transform.rotation *= Quaternion.Euler( Mathf.Clamp(-angle, -42.0f, 42.0f), 0, 0);

			//target와 내사이의 거리(max값)
			float currentDist = Vector3.Distance(transform.position, target.transform.position);
			
			
			// After 2.5 seconds of flight, speed grows by 2 units per second.
			if( ( Time.time - createdTime ) > 2.5f)
			{
				speed += Time.deltaTime * 2;				
			}
			
			if( IsBombLand( ))
			{
				move = false;
				yield return null;
			}
			
			// The step is capped at the remaining distance so the bomb does not fly past the
			// target.
			transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
			
			yield return null;
		}
	}
	
	/// <summary>
	/// The bomb counts as landed if ground lies within 2 units below it after 2 seconds of flight,
	/// or in any case after 5 seconds.
	/// </summary>
	bool IsBombLand()
	{
		RaycastHit hit = new RaycastHit();
			
		bool bLand = false;
		
		Ray ray = new Ray( transform.position, Vector3.down );		
		if( Physics.Raycast( ray, out hit, 2.0f ) )
		{
			if( ( Time.time - createdTime ) > 2f )
			{
				bLand = true;
			}
		}
		
		if( ( Time.time - createdTime ) > 5f )
		{
			bLand = true;
		}
		
		if( bLand )
		{
			gameObject.SetActive( false );
			ShootMgr.Instance.BombEffect();
		}
		
		return bLand;
	}
}
