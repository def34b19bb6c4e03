/*
 * Switches three objects together (a spinner, a collider object and a label) so they appear and
 * vanish as one; the static accessor returns the most recently awakened instance, or null once it
 * is destroyed.
 */
using UnityEngine;

public class DataFetchingIndicator : MonoBehaviour { 

	public GameObject m_indicatorSpritObj;
	public GameObject m_colliderObj;
	public GameObject m_labelObj;
	
	Collider m_collider;
	static DataFetchingIndicator m_thisIndicator;
	
	public static DataFetchingIndicator GetInstance() {
		return m_thisIndicator;
	}
	
	void Awake () {
		m_thisIndicator = this;
		m_collider = collider;
		m_indicatorSpritObj.SetActive(false);
		m_colliderObj.SetActive(false);
		m_labelObj.SetActive(false);
	}
	
	void Start () {
		
	}
	
	void OnDestroy() {
		if (m_thisIndicator == this)
			m_thisIndicator = null;
	}
	
	public void StartActivityIndicator () {
		m_indicatorSpritObj.SetActive(true);
		m_colliderObj.SetActive(true);
		m_labelObj.SetActive(true);
	}
	
	public void StopActivityIndicator () {
		m_indicatorSpritObj.SetActive(false);
		m_colliderObj.SetActive(false);
		m_labelObj.SetActive(false);
	}
	
	public bool Isactive () {
		// The spinner stands for all three, since these methods always switch them together.
		return m_indicatorSpritObj.activeSelf;
	}
}
