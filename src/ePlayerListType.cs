/*
 * Selects which set of players a list holds: all, drafted, discarded or unknown.
 */
using UnityEngine;
public enum ePlayerListType
{
	ePlayerListType_all,
	ePlayerListType_drafted,
	ePlayerListType_discarded,
	ePlayerListType_unknown
}
