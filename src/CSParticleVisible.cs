/*
 * Plays or stops the particle systems on this object and its children. This happens when the
 * object becomes visible or invisible, and while it renders, depending on how near the player is
 * on the horizontal plane. SetObjectActive is the single switch, and m_IsPlay keeps repeated show
 * requests from restarting playback.
 */
using UnityEngine;

public class CSParticleVisible : MonoBehaviour
{
    ParticleSystem[] m_Particles;
    ParticleSystem[] m_ParticlesInChildren;
    bool m_IsPlay = false;
    /// <summary>
    /// It is compared against a squared distance, so the effective reach is about 17.3 units, the
    /// square root of 300.
    /// </summary>
    float m_ShowDistance = 300f;

    void Awake()
    {
        m_Particles = this.gameObject.GetComponents<ParticleSystem>();
        m_ParticlesInChildren = this.gameObject.GetComponentsInChildren<ParticleSystem>();
        this.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        SetObjectActive(false);
    }

    void OnBecameVisible()
    {
        SetObjectActive(true);
    }

    void OnBecameInvisible()
    {
        SetObjectActive(false);
    }

    void OnWillRenderObject()
    {
        if (CSPlayerControllerScript.Instance == null)
        {
            return;
        }

        Vector3 rPlayer = CSPlayerControllerScript.Instance.gameObject.transform.localPosition;
        Vector3 rParticle = this.gameObject.transform.localPosition;
        // This is the squared XZ distance. A player at (10, y, 10) and particles at (0, y, 0) give
        // 100 + 100 = 200, which is below 300, so the particles play.
        float rDistance = (rPlayer.x - rParticle.x) * (rPlayer.x - rParticle.x) + (rPlayer.z - rParticle.z) * (rPlayer.z - rParticle.z);
        if (rDistance < m_ShowDistance)
        {
            SetObjectActive(true);
        }
        else
        {
            SetObjectActive(false);
        }
    }

    void SetObjectActive(bool IsActive)
    {
        // Only a repeated show request is skipped; stop requests always run through.
        if (m_IsPlay && IsActive)
        {
            return;
        }
        m_IsPlay = IsActive;
        foreach (ParticleSystem item in m_Particles)
        {
            if (IsActive)
            {
                item.Play();
            }
            else
            {
                item.Stop();
            }
        }
        foreach (ParticleSystem item in m_ParticlesInChildren)
        {
            if (IsActive)
            {
                item.Play();
            }
            else
            {
                item.Stop();
            }
        }
    }
}
