/*
 * Wrapped cookie with two stages: a tap that leaves hp above zero but below 2 swaps in the
 * chocolate sprite and marks it unwrapped, and at zero hp it unregisters through CookieManager.
 * The closing sound depends on whether a tap ended it and, when consumed, on whether it was still
 * wrapped.
 */
using UnityEngine;

public class WrappedCookie : CookieBase
{
    public bool Wrapped{get {return m_wrapped;}}
    private bool m_wrapped = true;

    protected override void _Start()
    {
        base._Start();
        // Replaces any earlier hp with 2 when _Start runs; with damage 1 the first tap leaves 1
        // and unwraps, and the second destroys it.
        m_hp = 2;
    }

    public override void NotifyDamage(int damage, bool fromTap)
    {
        m_hp -= damage;
        if (m_hp <= 0)
        {
            CookieManager.Instance.NotifyCookieDestroyed(gameObject);
            if (fromTap)
            {
                GameManager.Instance.NotifyCookieBreak(this);
                GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxClickImproper, m_transform.position, Space.World);
                GameManager.Instance.GameSoundManager.PlaySoundOnce(GameSoundManager.GameSoundName.CookieBreak, 0f);
            }
            else
            {
                if (m_wrapped)
                    GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxConsumeImproper, m_transform.position, Space.World);
                else
                    GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxConsumeProper, m_transform.position, Space.World);
            }
        }
        else if(m_hp < 2 && fromTap)
        {
            GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxUnwrapPoof, m_transform.position, Space.World);
            GameManager.Instance.GameSoundManager.PlaySoundOnce(GameSoundManager.GameSoundName.WrapperBreak, 0f);
            m_renderer.sprite = CookieManager.Instance.ChocoSprite;
            m_wrapped = false;

            if (TutorialManager.Instance != null)
            {
                TutorialManager.Instance.OnWrappedCookieUnwrap();
            }
        }
    }
}
