/*
 * Turns single touches into button presses: a touch that begins over a button notifies it down,
 * and one that ends over that same button notifies it up. GetButton maps the screen point through
 * the main camera, fetched in Start, to 2D colliders.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
	private const int POP_UP_LAYER = 19;
	private const int MENU_UI_LAYER = 10;

	private static UIManager s_instance = null;

	Camera m_camera = null;
	Button m_currButton = null;

	public void Initialize()
	{
		m_camera = Camera.main;
	}

	public static UIManager Instance
	{
		get
		{
			return s_instance;
		}
	}

	void Awake()
	{
		s_instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		Initialize();
	}

	void OnDestroy()
	{
		s_instance = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(InputHandler.TouchCount == 1)
		{
			InputHandler.Touch touch = InputHandler.GetTouch(0);
			
			switch(touch.phase)
			{
				case TouchPhase.Began:
				{
					m_currButton = GetButton(touch.position);
					if(m_currButton != null)
					{
						m_currButton.NotifyButtonDown();
					}
				}
				break;
				
				case TouchPhase.Ended:
				{
					Button tmpButton = GetButton(touch.position);
					if(m_currButton != null)
					{
						// A release over another button or empty space sends no up event;
						// m_currButton is then dropped once no touches remain.
						if(m_currButton == tmpButton)
						{
							tmpButton.NotifyButtonUp();
							m_currButton = null;
						}
					}
				}
				break;
			}
		}
		else if(InputHandler.TouchCount == 0 &&
		        	m_currButton != null)
		{
			m_currButton = null;
		}
	}

	// Hit check
	public Button GetButton(Vector2 position)
	{
		Button currButton = null;

		Vector3 touchPosition = m_camera.ScreenToWorldPoint(position);
		
		Collider2D[] arrCollider = Physics2D.OverlapPointAll(touchPosition);
		
		foreach(Collider2D currCollider in arrCollider)
		{
			// Any collider on the "Cover" layer blocks every button under the point.
			if(currCollider.gameObject.layer == LayerMask.NameToLayer("Cover")){
				return null;
			}
			
			Button tempButton = currCollider.GetComponent<Button>();
			if(tempButton != null)
			{
				if(currButton != null)
				{
					// Pop-up buttons win: a menu UI button found first is replaced by a later
					// pop-up one, while a pop-up choice, or one on any other layer, is kept.
					switch(currButton.gameObject.layer)
					{
					case POP_UP_LAYER:
						break;

					case MENU_UI_LAYER:
					{
						if(tempButton.gameObject.layer == POP_UP_LAYER)
						{
							currButton = tempButton;
						}
					}
						break;
					}
				}
				else
				{
					currButton = tempButton;
				}
			}
		}

		return currButton;
	}
}
