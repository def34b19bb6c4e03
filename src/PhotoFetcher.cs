/*
 * Downloads a photo from m_photoURL once when the object starts and shows it on m_photoTexture.
 * The download runs as a coroutine on this component and is stopped in OnDestroy.
 */
using UnityEngine;
using System.Collections;

//Fetch photo from the URL.
public class PhotoFetcher : MonoBehaviour 
{
	//Check whether photo is fetched.
	private bool m_isPhotoFetched = false;

	//Photo URL.
	public string m_photoURL = string.Empty;

	//Photo texture
	public UITexture m_photoTexture = null;
	
	//Called when object is created.
	private void Awake ()
	{
		//Initialize the default values.
		m_isPhotoFetched = false;		
	}
	
	//Use this for initialization
	void Start () 
	{
		//Start fetching the image.
		FetchPhoto ();
	}
	
	//Update is called once per frame
	void Update () 
	{
	
	}
	
	///Called when "this" is about to destroy.
	private void OnDestroy ()
	{
		//Stop all coroutines.
		StopAllCoroutines ();
	}

	/// <summary>
	/// Call the photo texture reference and start the coroutine.
	/// </summary>
	private void FetchPhoto ()
	{
		// The coroutine belongs to this component, so StopAllCoroutines in OnDestroy ends it.
		StartCoroutine (FetchPhotoCoroutine ());
	}

	/// <summary>
	///  Start the coroutine that downloads the texture and set it in the texture renderer.
	/// </summary>
	/// <returns>The photo coroutine.</returns>
	IEnumerator FetchPhotoCoroutine ()
	{
		// A null or empty URL ends the coroutine after a log, leaving the texture unchanged.
		if (string.IsNullOrEmpty(m_photoURL))
		{

			DebugUtility.Log("Photo URL Not assigned or is Empty");
			yield break;
		}

		// Waits one frame at a time until the cache system is ready.
		while (!Caching.ready)
		{
			yield return null;
		}

		//Start the coroutine.
		WWW photoWWW = new WWW (m_photoURL);


		//Check if the coroutine is done.
		while (photoWWW.isDone == false) {

			// Logs progress every frame until the request completes.
			DebugUtility.Log ("Download progress : " + photoWWW.progress);
			yield return null;
		}

		//Check for the error if any occurs.		
		if (photoWWW.error != null) {

			// On error the log is the only result, and the existing texture stays.
			DebugUtility.Log ("WWW download had an error:" + photoWWW.error);
		} else {

			//Set the texture.
			m_photoTexture.mainTexture = photoWWW.texture;
		}
		photoWWW.Dispose ();
	}


}
