/*
 * Fades a full-screen GUITexture overlay between clear and translucent black. Fade sets the
 * direction and duration and re-enables the component, Update advances elapsed time while a fade
 * is active, and FadeUpdate scales the colour by progress. When the time runs out the fade stops
 * and the component disables itself; a finished fade-out also hides the texture.
 */
using UnityEngine;


public class CCurtain : MonoBehaviour
{
    public UnityEngine.GUITexture  m_texture;

    public enum State
    {
        NONE,
        IN ,
        OUT
    };

    /// <summary>
    /// Scaling this by progress scales its alpha, so a half-done fade-in shows alpha 0.15.
    /// </summary>
    private readonly Color FADE_IN_COLOR = new Color(0f, 0f, 0f, 0.3f);

    private float m_elapsedTime;
    private float m_fLifeTime;
    private State m_eFadeType;

    void Start()
    {
        int sx = Screen.width;
        int sy = Screen.height;

        if (sx < sy)
        {
            sx = Screen.height;
            sy = Screen.width;
        }

        // Uses the larger screen side as width whatever the orientation, so a 720x1280 screen
        // gives a 1280x720 inset centred on the texture's position.
        m_texture.pixelInset = new Rect(-sx / 2, -sy / 2, sx, sy);
    }

    void Update()
    {
        if(m_eFadeType != State.NONE)
        {
            m_elapsedTime += Time.deltaTime;
            FadeUpdate();
        }
    }

    private void FadeUpdate()
    {
        bool bEnd = false;
        // Clamping keeps the final frame at exactly full or zero alpha even when deltaTime
        // overshoots.
        if (m_elapsedTime > m_fLifeTime)
        {
            m_elapsedTime = m_fLifeTime;
            bEnd = true;
        }

        if (m_eFadeType == State.IN)
        {
            m_texture.color = FADE_IN_COLOR * (m_elapsedTime / m_fLifeTime);
        }
        else if (m_eFadeType == State.OUT)
        {
            m_texture.color = FADE_IN_COLOR * (1 - (m_elapsedTime / m_fLifeTime));
        }

        if(bEnd)
        {
            if ( m_eFadeType == State.OUT)
            {
				m_texture.enabled = false;
            }

            m_eFadeType = State.NONE;
            enabled = false;
        }
    }

    public void Fade(bool bIn)
    {
        Fade(bIn, 0.5f);
    }

    public void Fade(bool bIn, float fLifeTime)
    {
        enabled = true;
		m_texture.enabled = true;
        m_fLifeTime = fLifeTime;
        m_elapsedTime = 0f;

        if (bIn)
        {
            m_eFadeType = State.IN;
            m_texture.color = Color.clear;
        }
        else
        {
            m_eFadeType = State.OUT;
            m_texture.color = FADE_IN_COLOR;
        }

        // A zero or negative duration becomes 1 with elapsed already 1, so the final colour shows
        // at once; since 1 > 1 is false, the fade ends on the next Update.
        if (m_fLifeTime <= 0f)
        {
            m_fLifeTime = m_elapsedTime = 1f;
            FadeUpdate();
        }
    }
}
