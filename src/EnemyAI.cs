/*
 * Every time_frequence seconds, picks a random point and sends this object's NavMeshAgent toward
 * it, restarting the timer each time.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour 
{
    public int time_frequence;

    float start_time;
    NavMeshAgent ai_agent;

	void Start () 
    {
        start_time = Time.time;
        ai_agent = gameObject.transform.GetComponent<NavMeshAgent>();
    }
	
	void Update () 
    {
        if (Time.time - start_time > time_frequence)
        {
            start_time = Time.time;
            ai_agent.SetDestination(GetRandomePos());
        }


	}

    Vector3 GetRandomePos()
    {
        // The integer overload of Random.Range excludes its upper bound, so x and z are whole
        // numbers from 0 to 20.
        float _x = Random.Range(0, 21);
        float _y = 0.0f;
        float _z = Random.Range(0, 21);

        return new Vector3(_x, _y, _z);
    }
}
