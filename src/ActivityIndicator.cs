/*
 * Exposes one spinner through a static accessor, which returns null until Awake runs and again
 * after destruction; callers turn the spinner on and off.
 */
using UnityEngine;

public class ActivityIndicator : MonoBehaviour {

	public GameObject m_indicatorSpritObj;

	Collider m_collider;
	static ActivityIndicator m_thisIndicator;

	public static ActivityIndicator GetInstance() {
		return m_thisIndicator;
	}

	void Awake () {
		m_thisIndicator = this;
		m_collider = collider;
		// Starts hidden until StartActivityIndicator is called.
		m_indicatorSpritObj.SetActive(false);
	}

	void Start () {
		
	}

	void OnDestroy() {
		m_thisIndicator = null;
	}

	public void StartActivityIndicator () {
		if(!m_indicatorSpritObj.activeSelf)
			m_indicatorSpritObj.SetActive(true);
	}

	public void StopActivityIndicator () {
		m_indicatorSpritObj.SetActive(false);
	}

	public bool Isactive () {
		return m_indicatorSpritObj.activeSelf;
	}
}
