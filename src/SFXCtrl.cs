using UnityEngine;
using System;

/// <summary>
/// Wraps one live instance of an effect prefab. Create instantiates the prefab under a new wrapper
/// object parented to the manager, collects its particle systems and Animations (inactive ones
/// too), forces a single play if the effect is one-shot, and starts it. Update, called with a delta
/// time, stops a non-looping effect once nothing in it is still playing, and on a later call passes
/// itself to the manager's DisposeSFX. Play rebuilds the instance from the stored prefab while
/// keeping the attach target and visibility. Dispose detaches and destroys the wrapper, after which
/// IsValid is false and most methods return false.
/// </summary>
public class SFXCtrl : IDisposable 
{
	//-------------------------------
	// member, getter, setter
	//-------------------------------
	#region public membsers
	SFXID m_id = SFXID.Size;
	#endregion

	#region private members
	/// <summary>
	/// Used as the wrapper's parent, for naming, and as the receiver in DisposeSFX, so it must be
	/// non-null before Create.
	/// </summary>
	SFXManager 					m_sfxManager = null;				//SFX Manager
	
	UnityEngine.Animation[] 	m_SFXAnimations = null;	    	
	UnityEngine.ParticleSystem[] 	m_particleSystemArray = null ;
	
	// prefab & gameobject
	UnityEngine.GameObject 		m_prefabResource = null;			//SFX Animation Prefab	
	/// <summary>
	/// This is the wrapper object, not the prefab instance itself. The instance is its child at
	/// local zero, and all position, scale, attach and layer calls act on the wrapper.
	/// </summary>
	UnityEngine.GameObject 		m_SFXObj = null ;						//SFX Animation GameObject
	
	
	// Attache
	UnityEngine.GameObject 		m_attachedGameObj = null;			//GameObject attached to
	Transform 					m_transformAttachedTo = null;		//Transform will be attached to
	
	// status flags
	bool 						m_isUseParticleSystem = false;		//checker	SFX[Anim/Particle Visulize effect] use particle
	bool 						m_isDestroyed = false ;				//checker	Destroyed? 
	bool 						m_isLoop = false;					//checker 	Loop?
	bool 						m_isOneShot = false;				//checker	OneShot?
	bool 						m_attached = false;					//checker	Attached any gameobject?
	/// <summary>
	/// Set true by Create and Play and false by Stop. Update uses it to tell a running effect from
	/// one that is waiting to be released.
	/// </summary>
	bool 						m_isPlaying = false;				//checker	Playing?
	bool 						m_isVisible = false;				//checker	is Visible?
	
	bool 						m_isPause = false;					//checker	Pause?
	#endregion

	//-------------------------------
	// constructor, destructor
	//-------------------------------
	#region public 
	public SFXCtrl( SFXManager SFXSystem)
	{
		m_sfxManager = SFXSystem;
	}
	#endregion
	
	//-------------------------------
	// Methods
	//-------------------------------
	#region public methods	
	//*
	// Requisition
	// 1. create prefab resource at prefab
	// 
	public bool Create( UnityEngine.GameObject prefabResource, bool isOneShot, SFXID id )
	{
		// On a null prefab, nothing is changed and false is returned.
		if( prefabResource == null )
		{
			return false;
		}
		m_prefabResource = prefabResource;		
		m_isOneShot = isOneShot;
		m_SFXObj = _CreateSFXGameObject ( m_prefabResource );
		m_id = id;

		if( null == m_SFXObj )
		{
			// Without a wrapper IsValid is false, so the other methods turn into no-ops that
			// return false.
			m_prefabResource = null;
			return false ;
		}
		
		// The name takes the manager's TotalCount at the moment of creation.
		m_SFXObj.name = "SFX Object " + m_sfxManager.TotalCount();

		m_particleSystemArray = m_SFXObj.GetComponentsInChildren< UnityEngine.ParticleSystem > (true);
		if( null != m_particleSystemArray && m_particleSystemArray.Length > 0)
		{
			// This flag is only ever set to true. Once any particle system exists, Update judges
			// the end by particles alone.
			m_isUseParticleSystem = true;
		}

		m_SFXAnimations = m_SFXObj.transform.GetComponentsInChildren< UnityEngine.Animation > (true);


		// Looping is detected before it is cancelled, so m_isLoop describes the prefab as authored
		// unless the effect is one-shot.
		m_isLoop = _IsLoopSFX();
		if( m_isOneShot && m_isLoop )
		{
			// A one-shot effect is forced to play once: particle looping is turned off and each
			// animation's wrap mode is set to Once.
			_CancelLoop();	
		}

		// Must follow the assignment of m_SFXObj, because SetVisible does nothing while IsValid is
		// false.
		SetVisible(true);  //layer

		_PlayAnimations();	//start aniamation
		_PlayParticleSystems();	//start particle system

		m_isPlaying = true;
		return true;
	}

	//*
	// call when.
	// 1. Create
	// 2. Play
	// 
	UnityEngine.GameObject _CreateSFXGameObject ( UnityEngine.GameObject prefab  )
	{
		if ( prefab == null )
		{
			return null;
		}
		
		UnityEngine.GameObject instance = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(prefab);
		if ( instance != null ) 
		{
			// An empty wrapper holds the instance at its local origin. Reparenting the wrapper
			// later with AttachObject keeps the instance's zero offset from its new parent.
			UnityEngine.GameObject wrapT = new UnityEngine.GameObject();
			instance.transform.parent = wrapT.transform;
			wrapT.transform.parent = m_sfxManager.transform ;
			instance.transform.localPosition = new Vector3( 0,0,0 );
			return wrapT;
		}
		return null;
	}

	//*
	// call when.
	// 1. Create
	//
	void _CancelLoop()
	{		
		if( null != m_particleSystemArray && m_particleSystemArray.Length > 0 ) 
		{
			foreach( UnityEngine.ParticleSystem particleSystem in m_particleSystemArray )
			{
				if( particleSystem != null ) 
				{
					particleSystem.loop = false;
				}
			} 
		}
		
		if( m_SFXAnimations != null ) 
		{
			foreach( UnityEngine.Animation anim in m_SFXAnimations ) 
			{
				if( anim.clip != null ) 
				{
					// Set on this instance's component, not on the clip asset that other effects share.
					anim.wrapMode = UnityEngine.WrapMode.Once;
				}
			}
		}
		// With the loop cleared, IsLoop returns false, so Update watches this effect for its end.
		m_isLoop = false;
	}//end of function

	//* 
	//called when
	//
	// 1. Create
	//
	bool _IsLoopSFX()
	{
		// If any particle system loops, the effect is looping. If none do, it is non-looping only
		// when some Animation's clip has the Once wrap mode. An effect with neither particles nor
		// animations counts as looping. For example, non-looping particles plus an animation whose
		// clip wraps with Loop still give true.
		bool isLoop = true;

		if( null != m_particleSystemArray && m_particleSystemArray.Length > 0 ) 
		{
			bool isNoLoop =	true;	
			foreach( UnityEngine.ParticleSystem particleSystem in m_particleSystemArray )
			{
				if( particleSystem != null && particleSystem.loop == true) 
				{
					isNoLoop = false;
					break;
				}
			} 
			
			isLoop = !isNoLoop;
			if( isLoop == true)
			{
				return isLoop;
			}
		} 
		
		if( m_SFXAnimations != null ) 
		{
			foreach( UnityEngine.Animation anim in m_SFXAnimations ) 
			{
				if( anim.clip != null && anim.clip.wrapMode == UnityEngine.WrapMode.Once) 
				{
					isLoop = false;
					break;
				}
			}
		}		
		return isLoop;
	}

	public void Dispose() 
	{
		// The destroyed flag makes repeat calls do nothing. Particle systems are not stopped one
		// by one; destroying the wrapper takes them with it, and Unity carries out Object.Destroy
		// at the end of the frame.
		if( !m_isDestroyed )
		{
			_DettachObject();
			m_prefabResource = null;
			
			_StopAnimations();
			m_SFXAnimations = null;
			m_particleSystemArray = null;
			
			if( null != m_SFXObj )
			{
				UnityEngine.Object.Destroy( m_SFXObj );
				m_SFXObj = null ;
			}
			
			m_isDestroyed = true;
		}
	}

	//*
	// 1. Update every tick time
	// 
	public void Update ( float dt ) 
	{
		if( !IsValid() )
		{
			return ;
		}
		
		_CheckPause();	

		// Looping effects are never ended here. They stay until Stop or Dispose is called from
		// outside.
		if( !IsLoop() )
		{	
			//check playng 
			if( m_isPlaying == true )
			{
				// Both flags are true while something is still playing. Stop runs only when both
				// are false.
				bool isEndParticleSystem = false;
				bool isEndAnimation = false;
				
				// Particles take priority. For example, an effect whose particles have finished is
				// stopped even if one of its animations is still running.
				if( m_isUseParticleSystem )
				{
					bool isPlaying = false;
					foreach( UnityEngine.ParticleSystem particleSystem in m_particleSystemArray )
					{
						if( null != particleSystem && particleSystem.isPlaying ) 
						{
							isPlaying = true;
							break;
						}	
					}					
					isEndParticleSystem =  isPlaying;
				}
				else
				{
					if( m_SFXAnimations != null ) 
					{
						bool isPlaying  = false;
						foreach( UnityEngine.Animation anim in m_SFXAnimations )
						{
							if( anim.clip != null && anim.isPlaying ) 
							{
								isPlaying =  true;
								break;
							}
						}
						isEndAnimation =  isPlaying;
					}
				}
				
				if( isEndParticleSystem == false && isEndAnimation == false )
				{
					Stop();
				}
			}
			else
			{
				//check for release
				m_sfxManager.DisposeSFX( this );
			}
		}//end of check end condition
	}

	//*
	// 1. Play Animation
	//
	// Requirement
	// 1. Find attached gameObject
	// 
	public bool Play()
	{
		if( !IsValid() )
		{
			return false;
		}
		
		// Clears any pause first, so the rebuilt effect does not start with a stale pause flag.
		UnPause();

		//1. Find attached gameObject
		UnityEngine.GameObject attachedObj = GetAttachGameObject();
		
		//2. Dettach Object
		_DettachObject();
		
		//3. Animation & Particle System StopAll and Clean 
		_StopParticleSystems();
		m_particleSystemArray = null;
		
		_StopAnimations();
		m_SFXAnimations = null;
		
		//4. Destroy prev
		if( null != m_SFXObj )
		{
			UnityEngine.Object.Destroy( m_SFXObj );
			m_SFXObj = null ;
		}
		
		//5. Create SFX Object
		m_SFXObj = _CreateSFXGameObject ( m_prefabResource );
		
		//6. Attached to
		if( attachedObj != null && attachedObj == true ) //null이 아니고 살아있다. 
		{
			AttachObject ( attachedObj.transform );
		}
		
		//7. Particle System Recreate
		m_particleSystemArray = m_SFXObj.GetComponentsInChildren< UnityEngine.ParticleSystem >(true);
		if( null != m_particleSystemArray && m_particleSystemArray.Length > 0)
		{
			m_isUseParticleSystem = true;
		}
		
		//8. Animation Recreate
		m_SFXAnimations = m_SFXObj.transform.GetComponentsInChildren< UnityEngine.Animation > (true);

		// The fresh copy loops as the prefab does, so a one-shot effect is made to play once again.
		if( m_isOneShot && _IsLoopSFX() )
		{
			_CancelLoop();
		}

		// The new instance starts on the prefab's layers, so the last visibility setting is
		// applied again.
		SetVisible(m_isVisible);
		
		//9. Animation & Particle System start
		_PlayAnimations();
		_PlayParticleSystems();
		m_isPlaying = true;
		
		return true;
	}

	//* 
	// called when
	// 1. SFXCtrl.Create()
	// 2. SFXCtrl.Play()
	//
	void _PlayAnimations()
	{
		if( null == m_SFXAnimations )
		{
			return ;
		}
		
		foreach( UnityEngine.Animation anim in m_SFXAnimations )
		{
			if( anim != null )
			{
				anim.Play () ;
			}
		}		
	}

	//* 
	// called when
	// 1. SFXCtrl.Create()
	// 2. SFXCtrl.Play()
	//
	void _PlayParticleSystems()
	{
		if( null == m_particleSystemArray )
		{
			return ;
		}
		
		foreach( UnityEngine.ParticleSystem particleSystem in m_particleSystemArray )
		{
			// Uses Unity's bool conversion, so a null or destroyed system is skipped.
			if( particleSystem )
			{
				particleSystem.Play();
			}
		}	
	}

	//*
	// called when
	// 1. When it will destroy 
	//
	void _StopAnimations()
	{
		if( null == m_SFXAnimations )
		{
			return ;
		}
		
		foreach( UnityEngine.Animation anim in m_SFXAnimations )
		{
			if( anim != null )
			{
				anim.Stop() ;
			}
		}		
	}
	
	//*
	// called when
	// 1. When it will destroy 
	//
	void _StopParticleSystems()
	{
		if( null == m_particleSystemArray )
		{
			return ;
		}
		
		foreach( UnityEngine.ParticleSystem particleSystem in m_particleSystemArray )
		{
			if( particleSystem ) 
			{
				particleSystem.Stop();
			}
		}		
	}
	
	//*
	// call when
	// 1. Update
	// 
	public bool Stop()
	{
		if( !IsValid() )
		{
			return false;
		}
		
		// Animation speeds are restored before stopping. The layers are then switched to the
		// hidden layer without changing m_isVisible, so a later Play shows the effect again if it
		// was visible before.
		UnPause();

		_StopAnimations();
		_StopParticleSystems();
		
		_SetLayers( "SFXInvisible" );
		
		m_isPlaying = false;
		
		return true;
	}


	public bool IsPlaying()
	{
		if(!IsValid())
		{
			return false;
		}
		
		return m_isPlaying;
	}
	
	public bool IsVisble()
	{
		return m_isVisible;
	}

	public bool IsLoop()
	{
		if( !IsValid() )
		{
			return false;
		}
		
		return m_isLoop;
	}
	
	public bool IsOneShot()
	{
		return m_isOneShot;
	}
	
	public bool IsValid()
	{
		// The == null test uses Unity's overloaded equality, so a wrapper destroyed elsewhere also
		// makes this false.
		return !( m_isDestroyed || m_SFXObj == null );
	}
	
	public bool IsAttachObject () 
	{
		return m_attached;
	}
	
	public bool IsUseParticleSystem	
	{
		get { return m_isUseParticleSystem;}
	}

	public bool IsPause()
	{
		return m_isPause;
	}
	
	/// <summary>
	/// Returns null when nothing is attached, after a detach, or when the target has been
	/// destroyed.
	/// </summary>
	public UnityEngine.GameObject GetAttachGameObject () 
	{
		if( null == m_attachedGameObj )
		{
			return null ;
		}
		else
		{
			if( !m_attachedGameObj ) //null일 아니지만 존재하지 않는 객체이다.
			{
				return null ;
			}
		}
		return m_attachedGameObj;
	}
	
	public SFXID ID
	{
		get { return m_id;}
	}
	
	//attach to 
	public bool AttachObject ( UnityEngine.Transform parentTransform ) 
	{
		if ( !IsValid() || parentTransform == null )
		{
			return false ;
		}
		
		m_transformAttachedTo = parentTransform;
		// The wrapper follows the target from here on, sitting at its origin.
		m_SFXObj.transform.parent = parentTransform;
		m_SFXObj.transform.localPosition = new Vector3 ( 0 , 0 , 0 ) ;
		m_attachedGameObj = parentTransform.gameObject;
		
		m_attached = true;
		return true;
	}
	
	//parent is sfxManager, if it detached
	public bool DettachObject () 
	{
		if ( !IsValid() || m_transformAttachedTo == null )
		{
			return false ;
		}
		return _DettachObject();
	}
	
	bool _DettachObject() 
	{
		if( m_attached == true )
		{
			if( m_SFXObj != null )
			{
				// Returns the wrapper to the manager's origin, the same place Create puts it.
				m_SFXObj.transform.parent = m_sfxManager.transform;
				m_SFXObj.transform.localPosition = new Vector3 ( 0 , 0 , 0 ) ;
			}
			m_attachedGameObj = null;
			m_attached = false;
			return true;
		}
		return false;
	}
	
	public bool Pause( bool isPause )
	{
		if( isPause )
		{
			return Pause();
		}
		else
		{
			return UnPause();
		}
	}
	
	void _CheckPause()
	{
		if(! m_isPause)
		{
			return;
		}
	}
	
	// Pause
	public bool Pause()
	{
		// Only a valid, playing, unpaused effect can be paused. Animations are frozen by setting
		// each AnimationState's speed to 0.
		if(!IsValid() || ! m_isPlaying || m_isPause)
		{
			return false;
		}
		
		if( null != m_particleSystemArray && m_particleSystemArray.Length > 0 ) 
		{
			foreach( UnityEngine.ParticleSystem particleSystem in m_particleSystemArray )
			{
				if( particleSystem != null ) 
				{
					particleSystem.Pause();
				}
			} 
		}
		
		if( m_SFXAnimations != null ) 
		{
			foreach( UnityEngine.Animation anim in m_SFXAnimations ) 
			{
				foreach( AnimationState animState in anim )
				{
					animState.speed = 0.0f;
				}
			}
		}
		
		m_isPause = true;
		return true;
	}

	//unpause
	public bool UnPause()
	{
		if( !IsValid() || ! m_isPlaying || !m_isPause )
		{
			return false;
		}
		
		if( null != m_particleSystemArray && m_particleSystemArray.Length > 0 ) 
		{
			foreach( UnityEngine.ParticleSystem particleSystem in m_particleSystemArray )
			{
				if( particleSystem != null ) 
				{
					// ParticleSystem.Play resumes a paused system from where it stopped.
					particleSystem.Play();
				}
			} 
		}
		
		if( m_SFXAnimations != null ) 
		{
			foreach( UnityEngine.Animation anim in m_SFXAnimations ) 
			{
				foreach( AnimationState animState in anim )
				{
					// Resume sets every state's speed to 1.0, whatever it was before the pause.
					animState.speed = 1.0f;
				}
			}
		}
		
		m_isPause = false;
		return true;
	}

	//Visible Control
	public bool SetVisible( bool bVisible )
	{
		if( !IsValid() )
		{
			return false ;
		}
		
		m_isVisible = bVisible;
		if( bVisible )
		{
			_SetLayers( "SFXVisible" );
		}
		else
		{
			_SetLayers( "SFXInvisible" );
		}
		
		return true ;
	}

	//set layer
	void _SetLayers( string layer )
	{
		// This sets the wrapper's own layer. The lines after it also cover every child, active or
		// not, reached through its components.
		m_SFXObj.layer = UnityEngine.LayerMask.NameToLayer ( layer );
		
		UnityEngine.GameObject gameObj = m_SFXObj.gameObject ;
		if( gameObj != null )
		{
			gameObj.layer = UnityEngine.LayerMask.NameToLayer ( layer );
		}
		
		UnityEngine.Component[] components = m_SFXObj.GetComponentsInChildren< UnityEngine.Component > (true);
		if( null != components ) 
		{
			for ( int i = 0 ;i < components.Length ;++i )
			{
				if( null != components[i]
				   && null != components[i].gameObject )
				{
					components[i].gameObject.layer = UnityEngine.LayerMask.NameToLayer ( layer );
				}
			}
		}
	}	
	
	//Position And Rotation Control
	public bool SetPosition ( UnityEngine.Vector3 pos , Space space )
	{
		if( !IsValid() )
		{
			return false ;
		}
		// World sets the world position. Self sets the position relative to the current parent,
		// which is either the manager or the attach target. Any other value returns false.
		switch ( space ) 
		{
		case Space.World : 
			m_SFXObj.transform.position = pos ; 
			return true ;
		case Space.Self :
			m_SFXObj.transform.localPosition = pos ; 
			return true ;
		default : 
			break ;
		}
		return false ;
	}
	
	public bool SetRotation ( UnityEngine.Quaternion rotation , Space space )
	{
		if( !IsValid() )
		{
			return false ;
		}
		switch ( space ) 
		{
		case Space.World : 
			m_SFXObj.transform.rotation = rotation ; 
			return true ;
		case Space.Self :
			m_SFXObj.transform.localRotation = rotation ; 
			return true ;
		default : 
			break ;
		}
		return false ;
	}
	
	//scale
	public bool SetLocalScale ( UnityEngine.Vector3 scale )
	{
		if( !IsValid() )
		{
			return false ;
		}
		m_SFXObj.transform.localScale = scale ;
		return true ;
	}

	UnityEngine.ParticleSystem[] ParticleSystemArray
	{ 
		get { return m_particleSystemArray;} 
	}
	#endregion
}
