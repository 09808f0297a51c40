/*
 * Stores an enemy's type, weapon, speed, state code, intelligence and damage as public integers,
 * with named constants for five state codes. SetState only overwrites the stored code.
 */
using UnityEngine;

public class Enemy : GameEntity 
{
    public const int STATE_IDLE = 0;
    public const int STATE_WALK = 1;
    public const int STATE_RUN = 2;
    public const int STATE_SHOOT_STAND = 3;
    public const int STATE_SHOOT_KNEEL = 4;

    public int e_type;
    public int weapon_type;

    public int moving_speed;
    public int e_state;
    public int e_intelligence;
    public int e_damage;

    float start_time;

	void Start () 
    {
        // Time.time is seconds since the game started, captured once when the component first
        // runs.
        start_time = Time.time;
	}
	
	void Update () 
    {
	}

    public void SetState(int _state)
    {
        e_state = _state;
    }

    public void InitState(int _state)
    {
        switch (_state) 
        {
            case STATE_IDLE:
                break;
            default:
                break;
        }
    }
}
