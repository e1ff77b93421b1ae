/*
 * Rolls a boulder forward once launched and turns it into debris when it reaches this object's
 * trigger, which breaks the gate's opener. Enabling resets everything to waiting, and Launch
 * starts rolling only from waiting. While rolling, Update moves, lifts and spins the boulder.
 * Contact moves it to smashing, which shows the debris where the boulder was.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class cDungeon_BoulderBehaviour : MonoBehaviour {

	public GameObject m_Gate;
	public GameObject m_Boulder;
	public float m_Speed;

	public List<GameObject>  m_Destruction = new List<GameObject>(); 
	public AnimationCurve m_Height = new AnimationCurve();

	private SphereCollider m_Collider;
	private IDungeon_Opener m_Opener;
	private float m_fCircumference;
	private float m_fStartHeight;
	private Vector3 m_StartRotation;

	private enum eState {
		STATE_WAITING,
		STATE_ROLLING,
		STATE_SMASHING,
		STATE_DONE
	}
	private eState m_State;
	private float m_fTimer;


	void Awake ()
	{
		m_Collider = GetComponentInChildren<SphereCollider>();
		m_Opener = m_Gate.GetComponentInChildren<IDungeon_Opener>();
		// The bounds width is the sphere's world diameter, so this is the distance the boulder
		// covers in one full turn.
		m_fCircumference = m_Collider.bounds.size.x * Mathf.PI;

		m_fStartHeight = m_Boulder.transform.localPosition.y;
		m_StartRotation = m_Boulder.transform.localEulerAngles;
	}


	void OnEnable()
	{
		SetState( eState.STATE_WAITING );
	}


	void Update ()
	{
		switch (m_State) {
		case eState.STATE_ROLLING:
			m_fTimer += Time.deltaTime;
			Vector3 movement = new Vector3( 0, 0, m_Speed * Time.deltaTime );
			Vector3 position = m_Boulder.transform.localPosition;
			// Height is read from the curve at the time since rolling began and added to the
			// starting local height, while z keeps accumulating.
			position.y = m_fStartHeight + m_Height.Evaluate(m_fTimer);
			position.z += movement.z;
			m_Boulder.transform.localPosition = position;
			OnObjectMovement( movement );
			break;
		case eState.STATE_SMASHING:
			if( m_Destruction.Count <= 0 )
			{
				SetState( eState.STATE_DONE );
			}
			break;
		}
	}


	void OnTriggerEnter(Collider other)
	{
		// Only the boulder counts, and only while it is rolling, so each launch smashes at most
		// once.
		if( m_State == eState.STATE_ROLLING && other.gameObject == m_Boulder )
		{
			SetState( eState.STATE_SMASHING );
		}
	}


	void OnObjectMovement(Vector3 Movement)
	{
		// Dividing distance by circumference and multiplying by 360 gives degrees: with a 2-unit
		// diameter, 0.628 units of z travel turn the boulder 36 degrees about world right.
		float rotation_x = ( Movement.x / m_fCircumference ) * 360;
		float rotation_z = ( Movement.z / m_fCircumference ) * 360;
		
		m_Boulder.transform.Rotate( Vector3.right * rotation_z, Space.World );
		m_Boulder.transform.Rotate( Vector3.back * rotation_x, Space.World );
	}


	void SetState(eState State)
	{
		m_State = State;
		m_fTimer = 0;

		switch (State) 
		{
		case eState.STATE_WAITING:
			// The reset puts the boulder at local x and z zero with its start rotation, then hides
			// it and every debris object.
			m_Boulder.transform.localPosition = new Vector3( 0, m_fStartHeight + m_Height.Evaluate(0), 0 );
			m_Boulder.transform.localEulerAngles = m_StartRotation;
			m_Boulder.SetActive(false);
			for( int i=0; i<m_Destruction.Count; i++ )
			{
				m_Destruction[i].SetActive(false);
			}
			break;
		case eState.STATE_ROLLING:
			m_Boulder.SetActive(true);
			break;
		case eState.STATE_SMASHING:
			m_Boulder.SetActive(false);
			for( int i=0; i<m_Destruction.Count; i++ )
			{
				m_Destruction[i].SetActive(true);
				m_Destruction[i].transform.localPosition = m_Boulder.transform.localPosition;
			}
			m_Opener.Break();
			break;
		case eState.STATE_DONE:
			break;
		}
	}


	public void Launch()
	{
		if (m_State == eState.STATE_WAITING) 
		{
			SetState( eState.STATE_ROLLING );
		}
	}
}
