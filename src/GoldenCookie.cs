/*
 * Golden cookie that counts hits and reveals one of four crack children per tap that leaves it
 * alive. At zero hp it unregisters through CookieManager and, outside the tutorial, advances the
 * manager's phase before notifying GameManager, then plays a sound chosen by whether a tap
 * finished it.
 */
using UnityEngine;

public class GoldenCookie : CookieBase
{
    private int m_tapCount;

    private GameObject[] m_crackObjs = new GameObject[4];

    protected override void _Start()
    {
        base._Start();
        for (int i = 1; i < 5; i++)
        {
            m_crackObjs[i - 1] = transform.FindChild("Crack " + i).gameObject;
        }
    }

    protected override void _OnDestroy()
    {
        base._OnDestroy();
        m_crackObjs = null;
    }

    public override void NotifyDamage(int damage, bool fromTap)
    {
        ++m_tapCount;
        m_hp -= damage;
        if (m_hp <= 0)
        {
            CookieManager.Instance.NotifyCookieDestroyed(gameObject);
            if (!GameManager.Instance.IsTutorial)
            {
                CookieManager.Instance.ToggleModes();
                GameManager.Instance.NotifyGoldenCookieDestroyed(fromTap);
            }
            else
            {
                GameManager.Instance.NotifyTutorialGoldenCookieDestroyed(fromTap);
            }
            if (fromTap)
                GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxGoldenClickProper, m_transform.position, Space.World);
            else
                GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxConsumeImproper, m_transform.position, Space.World);
        }
        else if (fromTap)
        {
            // With hp starting at 5 and damage 1, taps one to four enable Crack 1 to Crack 4 and
            // the fifth destroys it; m_tapCount also counts non-tap hits.
            m_crackObjs[m_tapCount - 1].SetActive(true);
        }
    }
}
