using UnityEngine;

public class State : IState {

	public State () {}

	//########################
	//#	Attributes
	//########################
	public StateMachine p_stateMachine = null;		//for getting access to the StateMachine owns this state, used in changeState() and the like
	/// <summary>
	/// Set by StateMachine just before enter, so the field is null in the constructor.
	/// </summary>
	public StateMachine stateMachine {
		get{ return p_stateMachine; }
		set{ p_stateMachine = value; }
	}

	//########################
	//#	Interface functions
	//########################
	public virtual void enter(IStatedObject _parent){}	//override, entering the state
	public virtual void execute(){}						//override, execute the state (i.e. do stuff), use update() of the parent class for this.
	public virtual void exit(){}						//override, leave state (i.e. cleaning up).

}

/// <summary>
/// PROGRAMMER INSTRUCTIONS:
/// 
/// create an inherit of the State class - creating State classes ; 
/// the inherited classes work as the states for a StateMachine you will be using on your game objects. 
/// Make a state machine for your game object (a StateMachine), 
/// give it your parent object in the constructor and call the following in an update() function of the object:
/// some_state_machine.update();
/// this updates the current state
/// 
/// NOTE: enter, execute and exit can use the stateMachine variable from the State base class in changeState. Do not use this in constructor or the last changeState in exit.
/// </summary>		
public class StateMachine {

	public delegate void StateMachineEventHandler ();
	public event StateMachineEventHandler event_StateChanged;
	public event StateMachineEventHandler event_ChangeStateCalled;
    /// <summary>
    /// Points at the most recently constructed machine. Each new StateMachine replaces it.
    /// </summary>
    public static StateMachine instance = null;
    /// <summary>
    /// Returns the previous state of the current machine (instance).
    /// </summary>
    public static IState getnextState()
    {
        return instance.m_previousState;
    }
	public StateMachine(IStatedObject _parent) {
        // Registers this machine as the global instance.
        instance = this;
        m_parent = _parent;
	}
    public StateMachine()
    {
        instance = this;
    }

	//########################
	//#	Attributes
	//########################
	private IStatedObject 	m_parent;					//contains parental class
	private IState 			m_currentState = null;		//contains the current state class
	private IState      m_previousState = null;		//contains the previous state class
	private IState 			m_globalState = null;		//contains state class defining don't care between states
	/// <summary>
	/// A non-null value means a change is pending. While pending, the current and global states are
	/// not executed.
	/// </summary>
	public IState m_changeToState = null;		//contains the state the object stateMachine object is going to change to at update

	//########################
	//#	Public functions
	//########################
	public IState getCurrentState() {
		return m_currentState;
	}

	public IState getPreviousState() {
		return m_previousState;	
	}

	public IState getGlobalState() {
		return m_globalState;
	}

	/// <summary>
	/// Counts down once per update call. A delay of 2 changes state on the third update, provided
	/// that call is a draw tick.
	/// </summary>
	public int m_changeStateDelay = 0;				//delay state changes
	private int m_changeStateDefaultDelay = 0;		//delay state changes
	public bool m_setPreviousState = true;			//True if we want the current state to be the previous state before changing
	public void update() {
		update( true );
	}
	//if isDrawTick = false, do only logic, true = both
	public void update(bool isDrawTick) {

		// States are not executed while a change is waiting, including during its delay.
		if( m_changeToState == null )
		{
			if( m_globalState != null ) {
				m_globalState.execute();
			}
			if( m_currentState != null ) {
				m_currentState.execute();
			}
		}
		// Changes happen only on draw ticks, so logic-only ticks leave the old state in place.
		if( m_changeToState != null && m_changeStateDelay <= 0  && isDrawTick) 
		{
			//##### CHANGE STATE HERE TO ALLOW CHANGING WITHIN EXIT/ENTER FUNCTIONS #####
			if( m_currentState != null ) {
				if(m_setPreviousState){
					// Skipped when setPreviousState is false, so the transition leaves no trace in
					// the previous state.
					m_previousState = m_currentState;
				}
				FDebug.Log("Exiting " + m_currentState.ToString() + " state...");
                m_currentState.exit(); //>>>>>> NOTE: DO NOT USE changeState in exit <<<<<<<
			}
			m_currentState = m_changeToState; 
            FTouchManager.flushTouches();
            FDebug.Log("Entering " + m_currentState.ToString() + " state...");
            // Assigned before enter so enter can call changeState on this machine.
            m_currentState.stateMachine = this;
			m_currentState.enter(m_parent);
            if (event_StateChanged != null) {
                event_StateChanged();
            }
            // Cleared before the execute below. A changeState made inside enter is discarded,
            // while one made inside this execute stays pending for a later update.
            m_changeToState = null;
			m_currentState.execute();	//execute once when changing states!
		}
		// The decrement comes after the check, so delay 0 changes on the same call.
		if ( m_changeStateDelay > 0 ) {
			m_changeStateDelay--;
		}
	}//----end of update----
	
	//########################
	//#	Public functions
	//########################
	public void changeState( IState newState, bool setPreviousState = true ) {
        // Any pending back key press is dropped whenever a state change is requested.
        if (Main.BACK_KEY_PRESSED)
        {
            Main.BACK_KEY_PRESSED = false;
        }
        changeState( newState, m_changeStateDefaultDelay, setPreviousState );
	}

	//reference for delaying
	public void changeState( IState newState, int delay, bool setPreviousState = true ) {
        // Page tracking for Flurry: the old next page becomes the previous page, and the new
        // state's name becomes the next page.
        FlurryWin8.previousPage = FlurryWin8.nextPage;
        FlurryWin8.nextPage = newState.ToString();

        // A second call before the change happens replaces the target state and restarts the
        // delay.
        m_changeToState = newState;			//set state change
		m_changeStateDelay = delay;			//set change delay
		m_setPreviousState = setPreviousState;
        if (event_ChangeStateCalled != null)
        {
            event_ChangeStateCalled();
        }
        //This helps the new scene not to leave cruft sitting around in memory.
        Resources.UnloadUnusedAssets();

    }

	//reference for changing default delay
	public void setDefaultDelay( int delay ) {
		m_changeStateDefaultDelay = delay;		//set change delay
	}

	//returns the number of ticks left until state change
	public int getCurrentDelayLeft() {
		return m_changeStateDelay;
	}

	//can also be used right at initialization
	public void changeGlobalState( IState newState ) {
		// A null newState is ignored and the existing global state is kept.
		if( m_globalState != null && newState != null ) {
			m_globalState.exit();
			m_globalState = newState; 
			m_globalState.stateMachine = this;
			m_globalState.enter(m_parent);
		}else if( newState != null ) {
			m_globalState = newState; 
			m_globalState.stateMachine = this;
			m_globalState.enter(m_parent);
		}
	}

	/// <summary>
	/// Goes through changeState with the default delay and records the current state as previous.
	/// Calling this twice returns to where it started.
	/// </summary>
	public void revertToPreviousState() {
		if( m_previousState != null ) {
            FlurryWin8.nextPage = m_previousState.ToString();
            changeState( m_previousState, true );
		}
	}

	/// <summary>
	/// Exits the current state and then the global state. Any pending m_changeToState stays set.
	/// </summary>
	public void destroy() {
		//note: this part is CRITICAL. The Exit function still have access to resources that are soon to be gone (string -> char* issue) which could cause the game to crash.
		if( m_currentState != null ) 
		{ 
			m_currentState.exit(); 
			m_currentState = null;
		}
		if( m_globalState != null ) 
		{ 
			m_globalState.exit(); 
			m_globalState = null;
		}
	}

	/// <summary>
	/// True from changeState until the change happens in update.
	/// </summary>
	public bool isWaitingForStateChange()
	{
		return (m_changeToState != null);
	}
}
