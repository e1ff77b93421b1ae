/*
 * Adds a Clear extension to StringBuilder that does nothing on null and otherwise removes all
 * characters and sets the length to zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public static class ExtensionMethods
{
    //==============================================================================
	//Fastest way of clearing a StringBuilder
	public static void Clear( this StringBuilder sb )
	{
		if ( sb != null )
		{
		    sb.Remove(0, sb.Length);
		    sb.Length = 0;
		}
	}
}
