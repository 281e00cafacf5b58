/*
 * Falling cookie that, the first time it drops below the manager's change height, plays a poof
 * sound and swaps to the camo sprite; on lethal damage it picks its sound only from whether the
 * hit was a tap, ignoring cookie type.
 */
using UnityEngine;

public class CamoCookie : CookieBase
{
	bool m_changedTexture;
	float m_changeHeight;

	protected override void _Start ()
	{
		base._Start ();
		m_changeHeight = CookieManager.Instance.ChangeHeight;
	}

	protected override void _Update ()
	{
		base._Update ();
		if(!m_changedTexture)
		{
			if(m_transform.position.y < m_changeHeight)
			{
				GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxCamoPoof
						,m_transform.position);
				m_renderer.sprite = CookieManager.Instance.CamoSprite;
				// Latched so the poof and sprite swap happen only once.
				m_changedTexture = true;
			}
		}
	}

	public override void NotifyDamage (int damage,bool fromTap)
	{
		m_hp -= damage;
		if(m_hp <= 0)
		{
			CookieManager.Instance.NotifyCookieDestroyed(gameObject);
			if(fromTap)
			{
				GameManager.Instance.NotifyCookieBreak(this);
			}

			if(fromTap)
			{
				GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxClickProper,
						m_transform.position);
			}
			else
			{
				GameManager.Instance.SfxManager.PlaySFXOneShot(SFXID.SfxConsumeImproper,
						m_transform.position);
			}
		}
	}

	public bool HasTransformed()
	{
		return m_changedTexture;
	}
}
