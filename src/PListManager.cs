/*
 * Declares an empty class with a constructor that does nothing.
 */
using UnityEngine;

public class PListManager
{
	public PListManager ()
	{
	
	}


}
