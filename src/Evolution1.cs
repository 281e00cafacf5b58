/*
 * Loads 29 animation frames once per instance and sets 15 fps and the frame count before
 * base._Initialize runs.
 */
using UnityEngine;

public class Evolution1 : Evolution
{
	private const string SPRITE_PATH = "Menu/Monster/Source/Evolution1/spritesheet_evo01_";
	private const float FPS = 15f;
	private const int FRAME_COUNT = 29;

	/// <summary>
	/// One-based two-digit suffix: frame 0 loads 01, frame 28 loads 29.
	/// </summary>
	private string SpritePath(int num)
	{
		return SPRITE_PATH + num.ToString("00");
	}

	protected override void _Initialize()
	{
		if(m_arrSprite == null)
		{
			m_arrSprite = new Sprite[FRAME_COUNT];
			for(int i = 0; i < FRAME_COUNT; ++i)
			{
				m_arrSprite[i] = Resources.Load<Sprite>(SpritePath((i + 1)));
			}
		}

		m_fps = FPS;
		m_frameCount = FRAME_COUNT;

		base._Initialize();
	}
}
