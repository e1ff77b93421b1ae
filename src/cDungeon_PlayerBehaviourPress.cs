/*
 * Squashes the player vertically, giving a Y scale of one minus the animated value, so a value of
 * 0.2 gives 0.8.
 */
using UnityEngine;



public class cDungeon_PlayerBehaviourPress : cDungeon_PlayerBehaviour 
{
	public cDungeon_PlayerBehaviourPress( AnimationCurve Animation ) : base( Animation, false )
	{
	}

	
	public override void Update()
	{
        base.Update();
	}
	
	public override float GetScaleY()
	{
		return 1.0f - m_fValue;
	}
}
