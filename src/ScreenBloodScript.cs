using UnityEngine;

/// <summary>
/// The blood overlay in front of the main camera: each hit makes it more opaque, more for more
/// damage, and it fades away.
/// </summary>
public class ScreenBloodScript : MonoBehaviour
{
    /// <summary>
    /// Damage that shows the overlay fully opaque.
    /// </summary>
    private const float FULL_BLOOD_DAMAGE = 30f;
    private const float FADE_PER_SECOND = 0.5f;

    public float blood_alpha = 0f;

    void Start()
    {
        SetAlpha(blood_alpha);
    }

    void Update()
    {
        if (blood_alpha > 0)
        {
            SetAlpha(blood_alpha - FADE_PER_SECOND * Time.deltaTime);
        }
    }

    public void NewBlood(float _damage)
    {
        SetAlpha(blood_alpha + _damage / FULL_BLOOD_DAMAGE);
    }

    private void SetAlpha(float _alpha)
    {
        blood_alpha = Mathf.Clamp01(_alpha);
        Color color = renderer.material.color;
        color.a = blood_alpha;
        renderer.material.color = color;
        renderer.enabled = blood_alpha > 0;
    }
}
