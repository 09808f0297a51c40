using UnityEngine;

public class GrenadeShotScript: MonoBehaviour
{

    public Transform targetTransform; // Target enemy position
    public Vector3 targetPos; // Target position of user click
    protected Transform proTransform; // Projectile position
    protected float createdTime; // Time the projectile was created or re-enabled
    /// <summary>
    /// Zero or less counts as already expired.
    /// </summary>
    public float life;    // Time in seconds that projectile stays alive


    public void Start()
    {
       InitInfo();
    }

    /// <summary>
    /// Re-enabling restarts the lifetime clock, so a reused grenade gets its full life again.
    /// </summary>
    public void OnEnable()
    {
        InitInfo();
    }

    private void InitInfo()
    {
        createdTime = Time.time;
    }

	public void Update ()
	{
                if( (Time.time - createdTime) >= life ) {
		}
	}

}
