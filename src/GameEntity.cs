using UnityEngine;

/// <summary>
/// Plain base for the game's characters: it wraps the scene object and plays its animations.
/// </summary>
public class GameEntity
{
    public GameObject entityObject;

    public GameObject GetObject()
    {
        return entityObject;
    }

    public virtual Vector3 GetPosition()
    {
        return entityObject.transform.position;
    }

    public virtual void SetPosition(Vector3 _pos)
    {
        entityObject.transform.position = _pos;
    }

    public void PlayAnimation(string _anim_name, WrapMode _mode)
    {
        PlayEntityAnimation(entityObject, _anim_name, _mode, 1.0f);
    }

    public bool IsPlayingAnimation(string _anim_name)
    {
        Animation anim = entityObject.animation;
        return anim != null && anim.IsPlaying(_anim_name);
    }

    /// <summary>
    /// Objects without an Animation are skipped.
    /// </summary>
    public static void PlayEntityAnimation(GameObject _obj, string _anim_name, WrapMode _mode, float _speed)
    {
        Animation anim = _obj.animation;
        if (anim == null)
        {
            return;
        }
        anim[_anim_name].wrapMode = _mode;
        anim[_anim_name].speed = _speed;
        anim.Play(_anim_name);
    }

    public static Object Instantiate(Object _original)
    {
        return Object.Instantiate(_original);
    }
}
