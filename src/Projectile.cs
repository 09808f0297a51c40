/*
 * Moves an object toward a target along an arc. Init, called after the target and speed are set,
 * measures the distance to the target, its midpoint and a per-frame step. Update then adds that
 * step each frame, turns to face the target horizontally and adjusts the height. The object
 * destroys itself once its height reaches zero or below, and IsCollideWithDst compares the
 * box-collider bounds of the two objects.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float p_factor_a = 0f;

    public float p_speed = 0f;

    public int p_rotate_type = 0;

    private const float total_rotate_angle = 90f;
    float p_rotateSpeed = 0f;

    public GameObject p_dstObj;

    float p_distance_target = 0;

    Vector3 p_moveDir = Vector3.zero;
    Vector3 p_moveSpeed = Vector3.zero;
    Vector3 p_midPos = Vector3.zero;

    float start_time;

    float duration;

    // Use this for initialization
    void Start()
    {
    }

    public void SetDstObject(GameObject _obj)
    {
        p_dstObj = _obj;
    }

    public void SetProjectileSpeed(float _speed)
    {
        p_speed = _speed;
    }

    public void Init()
    {
        p_moveDir = Vector3.zero;
        p_moveSpeed = Vector3.zero;
        p_midPos = Vector3.zero;
        p_distance_target = 0;
        if (p_dstObj == null)
        {
            return;
        }

        // Without a target, the motion fields stay zero and Update returns early.
        p_distance_target = Vector3.Distance(p_dstObj.transform.position, this.transform.position);
        p_moveDir = Vector3.Normalize(p_dstObj.transform.position - this.transform.position);
        p_midPos = this.transform.position + p_moveDir * (p_distance_target / 2);

        // The step is fixed here from this frame's deltaTime and reused each frame; for example,
        // speed 10 at 0.02 s gives 0.2 units per frame.
        p_moveSpeed = p_moveDir * p_speed * Time.deltaTime;

        Vector3 temp = new Vector3(p_moveDir.x, 0, p_moveDir.z);
        this.transform.rotation = Quaternion.LookRotation(temp);


        // Timing is measured along whichever horizontal axis has the larger step.
        if (Mathf.Abs(p_moveSpeed.x) > Mathf.Abs(p_moveSpeed.z))
        {
            //计算时间
            float diff_x = Mathf.Abs(p_dstObj.transform.position.x - this.transform.position.x);
            if (p_moveSpeed.x == 0)
            {
                p_moveSpeed.x = 1;
            }
            // Counted in frames: 10 units along x at 0.2 per frame gives 50, so p_rotateSpeed is
            // 90 / 50 = 1.8, then 2.34 after the 1.3 factor below.
            float state_time = diff_x / Mathf.Abs(p_moveSpeed.x);
            if (state_time == 0)
            {
                state_time = 1;
            }

            duration = state_time;
            p_rotateSpeed = total_rotate_angle / state_time;
        }
        else
        {
            float diff_z = Mathf.Abs(p_dstObj.transform.position.z - this.transform.position.z);
            float state_time = diff_z / Mathf.Abs(p_moveSpeed.z);
            if (state_time == 0)
            {
                state_time = 1;
            }
            duration = state_time;
            p_rotateSpeed = total_rotate_angle / state_time;
        }
        p_rotateSpeed = Mathf.Abs(p_rotateSpeed);
        p_rotateSpeed *= 1.3f;
        start_time = Time.time;
    }

    void Update()
    {
        if (p_dstObj == null || this.gameObject == null)
        {
            return;
        }

        Vector3 now_pos = this.transform.position;
        Vector3 dst_dir = Vector3.Normalize(p_dstObj.transform.position - this.transform.position);
        dst_dir = new Vector3(dst_dir.x, 0, dst_dir.z);
        // Facing follows the target's current position, while the step keeps the direction fixed
        // in Init.
        this.transform.rotation = Quaternion.LookRotation(dst_dir);
        now_pos += p_moveSpeed;
        float origin_y = this.transform.position.y;
        // The height change uses the fixed 0.2 and the distance d past the midpoint on the same
        // axis, counted in the direction of travel: each frame adds a·(0.04 + 0.4·d), so its
        // sign flips near the midpoint.
        float cur_time = 0.2f;
        Debug.Log("p_moveSpeed===="+p_moveSpeed);
        if (Mathf.Abs(p_moveSpeed.x) > Mathf.Abs(p_moveSpeed.z))
        {
            // Example with a = 1, moving along +x: 3 units before the midpoint, 0.04 + 0.4·(−3) =
            // −1.16; 2 units past it, the change is +0.84.
            origin_y += p_factor_a * (cur_time * cur_time + 2 * cur_time * (now_pos.x - p_midPos.x) * Mathf.Sign(p_moveSpeed.x));
        }
        else
        {
            origin_y += p_factor_a * (cur_time * cur_time + 2 * cur_time * (now_pos.z - p_midPos.z) * Mathf.Sign(p_moveSpeed.z));
        }
        
        this.transform.position = new Vector3(now_pos.x, origin_y, now_pos.z);
        

        // Height zero or below counts as the ground, and the object is removed at once rather than
        // at the end of the frame.
        if (this.transform.position.y <= 0)
        {
            GameObject.DestroyImmediate(this.gameObject);
        }
    }

    public bool IsCollideWithDst()
    {
        // If either object lacks a BoxCollider, the result is false rather than an error, but
        // p_dstObj itself must be set.
        BoxCollider col_boom = this.transform.GetComponent<BoxCollider>();
        BoxCollider col_dst = p_dstObj.transform.GetComponent<BoxCollider>();
        if (col_boom == null || col_dst == null)
        {
            return false;
        }

        bool isIntersect = col_boom.bounds.Intersects(col_dst.bounds);
        if (isIntersect)
        {
            return true;
        }
        return false;
    }

    bool IsNearbyDst()
    {
        bool isNear = false;
        float diff = Vector3.Distance(p_dstObj.transform.position, this.transform.position);
        if (diff < 1)
        {
            isNear = true;
        }
        return isNear;
    }
}
