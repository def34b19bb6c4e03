using UnityEngine;
using UI;

public class PageController : MonoBehaviour
{

	// Use this for initialization
	void Start () 
    {	
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
	
	void OnDestroy()
	{
	}
}
