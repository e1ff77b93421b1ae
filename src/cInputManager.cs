/*
 * Turns single-finger touch into tap-down, swipe and tap-up calls on one registered IReceiveInput,
 * and gates both that touch handling and the UI EventSystem with a bitmask of named blockers.
 * Callers set and clear blockers through SetInputBlockerActive. LateUpdate processes touch only
 * when no touch-mask bit is set, then drops the AdFramework and FFMessage bits once those systems
 * are idle, always drops TouchInputNextFrame, and re-enables the EventSystem when no event-system
 * bit remains. Touch state lasts through the release frame and clears on the first later frame
 * with no touches.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class cInputManager : MonoBehaviour {

    /// <summary>
    /// Bits 0x01 to 0x10 fall in both masks below, so they block touch and the EventSystem.
    /// GameTouchInput and TouchInputNextFrame block only touch, and GameEventSystem blocks only the
    /// EventSystem.
    /// </summary>
    public enum InputBlocker
    {
        None = 0,

        AdFramework = 0x01,
        FFMessage = 0x02,
        Tutorial = 0x04,
        Purchasing = 0x08,
        Transition = 0x10,

        GameTouchInput = 0x100,
        TouchInputNextFrame = 0x200,

        GameEventSystem = 0x10000
    }

	//Variables
	private bool m_bPressed				= false;
	private bool m_bSwiped				= false;
	private bool m_bResetNextFrame		= false;		//tells the input manager to send the OnUp event, and then reset the controller for the subsequent frame
	/// <summary>
	/// Copied from the receiver on registration; at its initial 0, every Moved or Stationary frame
	/// counts as a swipe.
	/// </summary>
	private float m_fSwipeMinimumLength	= 0.0f;

	//end points of the last detected swipe
	private Vector2 m_EndPosition		= Vector2.zero;
	private Vector2 m_StartPosition		= Vector2.zero;

	//input handling
	private EventSystem m_EventSystem;
	private StandaloneInputModule m_InputModule;

	public IReceiveInput m_InputReceiver;

	//input blockers targeted at touch input
	private const int msc_TouchInputMask = 0xffff;

	//input blockers intended for the event system (tends to apply for the entire application)
	private const int msc_EventSystemMask = 0xff00ff;

	/// <summary>
	/// An OR of InputBlocker values; any nonzero value makes IsInputBlocked return true.
	/// </summary>
	private int m_InputBlockers;

	//***************************************************************************************
	void Awake()
	{
		m_EventSystem = this.GetComponent<EventSystem>();
		m_InputModule = this.GetComponent<StandaloneInputModule>();
		m_InputModule.forceModuleActive = false;

		// Registers itself on cMasterManager, which is where dungeon input managers find it to
		// register as receivers.
		cMasterManager.GetInstance().m_InputManager = this;
	}


	//***************************************************************************************
	void OnEnable()
	{
		// Clears touch state left over from before the component was disabled.
		ResetInput();
	}

	//***************************************************************************************
	//set the EventSystem state.
	private void SetEventSystemEnabled( bool bEnabled )
	{
		m_EventSystem.enabled = bEnabled;
		m_InputModule.enabled = bEnabled;
	}

	//***************************************************************************************
	//add or remove input blocker mask
	public void SetInputBlockerActive( InputBlocker blocker, bool active = true )
	{
		// Example: setting Tutorial makes the mask 0x04 and disables the EventSystem, while
		// setting only GameTouchInput (0x100) stops touch but leaves the EventSystem enabled.
		// Clearing a bit that was not set leaves the mask unchanged but still re-applies the
		// EventSystem state.
		if( active )
			m_InputBlockers |= (int) blocker;
		else
			m_InputBlockers &= ~((int) blocker);

		//handle enabling/disabling UI event system 
		if( ( m_InputBlockers & msc_EventSystemMask ) != 0 )
			SetEventSystemEnabled( false );
		else
			SetEventSystemEnabled(true);
	}

	//***************************************************************************************
	public bool IsInputBlocked()
	{
		return m_InputBlockers != 0;
	}


	//***************************************************************************************
	void LateUpdate()
	{
		//use inputmask
		if( ( m_InputBlockers & msc_TouchInputMask ) == 0 && m_InputReceiver != null)
		{
			// While any touch-mask bit is set, this is skipped entirely, including the reset of
			// touch state after a release.
			ProcessTouchInput();
		}

		//reset the blocker if it no longer exists
		if( m_InputBlockers != 0 )
		{
			// Only AdFramework and FFMessage clear themselves by polling; the other blockers stay
			// set until cleared through SetInputBlockerActive.
			if( ( m_InputBlockers & ( (int) InputBlocker.AdFramework ) ) != 0 && !AdFrameworkInterface.GetInstance ().IsActive () )
				m_InputBlockers &= ~( (int) InputBlocker.AdFramework );
		
			if( ( m_InputBlockers & ( (int) InputBlocker.FFMessage ) ) != 0 && !ElneRex.FFMessageManager.GetInstance().IsBusy (false) )
				m_InputBlockers &= ~( (int) InputBlocker.FFMessage );

			// Cleared after touch processing was skipped above, so this bit blocks a single
			// LateUpdate pass.
			m_InputBlockers &= ~( (int) InputBlocker.TouchInputNextFrame );

			//reenable the event system when no longer blocked
			if( ( m_InputBlockers & msc_EventSystemMask ) == 0 )
				SetEventSystemEnabled( true );
		}
	}

	//***************************************************************************************
	//***************************************************************************************
	void ProcessTouchInput()
	{
		if(Input.touchCount > 0)
		{
			// Only the first touch is tracked; other fingers are ignored.
			Touch touch = Input.GetTouch(0);
			if(touch.phase == TouchPhase.Began)
			{
				m_EndPosition		= touch.position;
				m_StartPosition		= touch.position;
				m_bPressed			= true;
				
				m_InputReceiver.ProcessTapDown(m_StartPosition);
			}
			else if (m_bPressed)
			{
				if( touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary )
				{
					m_EndPosition = touch.position;
					// The swipe is sent as soon as the distance reaches the threshold, during the
					// press rather than at release.
					if(IsSwipe() )
					{
						m_bSwiped = true;
						
						m_InputReceiver.ProcessSwipe( m_StartPosition, m_EndPosition );
					}
				}
				else if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					m_EndPosition		= touch.position;
					
					m_bPressed			= false;

					//set this to catch the down event next frame
					m_bResetNextFrame	= true;

					// Tap-up is sent on every release, including one that already produced a
					// swipe, and for cancelled touches.
					m_InputReceiver.ProcessTapUp( m_StartPosition, m_EndPosition );
				}
			}
		}
		else if( m_bResetNextFrame ) //the first blank frame post input
		{
			// Runs on the first frame without touches after a release, so IsTap and GetSwipe can
			// still be read in the release frame.
			ResetInput();
		}
	}

	//***************************************************************************************
	//***************************************************************************************
	bool IsSwipe()
	{
		// After a swipe has fired this returns false, so it fires once per touch; IsTap and GetSwipe
		// also read m_bSwiped.
		if(m_bSwiped == false)
		{
			float length = (m_EndPosition - m_StartPosition).magnitude;
			return length >= m_fSwipeMinimumLength ;
		}
		else
			return false;
	}

	//***************************************************************************************
	//***************************************************************************************
	public bool IsTap()
	{
		// True only after release, when no swipe fired and the final distance is under the
		// threshold.
		return !m_bSwiped && !IsSwipe() && m_bResetNextFrame;
	}

	//***************************************************************************************
	//***************************************************************************************
	public bool GetSwipe( ref Vector2 start, ref Vector2 end )
	{
		// start and end are filled whenever a swipe fired or now qualifies, even while still
		// pressed, but true is returned only after release.
		if( m_bSwiped || IsSwipe() )
		{
			start = m_StartPosition;
			end = m_EndPosition;

			return m_bResetNextFrame;
		}
		return false;
	}
	
	//***************************************************************************************
	//***************************************************************************************
	public void ResetInput()
	{
		m_bResetNextFrame	= false;

		m_bPressed			= false;
		m_bSwiped			= false;
		
		m_StartPosition			= Vector3.zero;
		m_EndPosition			= m_StartPosition;
	}
	
	//***************************************************************************************
	//***************************************************************************************
	public bool IsPressed()
	{
		return m_bPressed;
	}
	
	//***************************************************************************************
	//***************************************************************************************
	public bool HasSwiped()
	{
		return m_bSwiped;
	}

	//***************************************************************************************
	//***************************************************************************************
	public bool IsPressed( ref Vector2 position, bool bTouchBegan )
	{
		// Reads Input directly, ignoring blockers and receiver state; returns true only in the
		// frame when touch 0 began or ended, as chosen by bTouchBegan.
		if(Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if( (bTouchBegan && touch.phase == TouchPhase.Began) ||
			   (!bTouchBegan && touch.phase == TouchPhase.Ended))
			{
				position.x = touch.position.x;
				position.y = touch.position.y;

				return true;
			}
		}
		return false;
	}



	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	//***************************************************************************************
	public void RegisterInputReceiver(IReceiveInput receiver, bool bReceive)
	{
		if (bReceive)
		{
			// The last registration wins and replaces any current receiver; its minimum swipe
			// length is copied once here.
			m_InputReceiver = receiver;

			m_fSwipeMinimumLength = m_InputReceiver.GetMinimumSwipeLength();
		}
		else if (m_InputReceiver == receiver)
		{
			// Only the current receiver can unregister, so an older receiver's OnDestroy does not
			// remove a newer one; the copied swipe length stays in place.
			m_InputReceiver = null;
		}	
	}

}
