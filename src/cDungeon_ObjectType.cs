/*
 * Tags a scene object with a category from eObjectTypes.
 */
using UnityEngine;

public class cDungeon_ObjectType : MonoBehaviour {

	public eObjectTypes m_Type;
}
