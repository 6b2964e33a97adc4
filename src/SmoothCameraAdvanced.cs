/*
 * Keeps a camera rig trailing a target at a set distance and eased height, and can fade renderers
 * between the forklift and the camera. raycastCamera fades each newly hit renderer and records
 * this pass's hits. raycastClearCamera then restores the saved shader of any cached renderer the
 * last pass missed, running once per raycast pass because of m_cleared.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmoothCameraAdvanced : MonoBehaviour
{
	[SerializeField]
	private float distance = 10.0f;
	public float height = 5.0f; 
	[SerializeField]
	Transform target;
	[SerializeField]
	float rotationDamping;
	[SerializeField]
	float heightDamping;
	public bool m_on;
	public float alphaColor = 0.3f; //transparency level
	/// <summary>
	/// Renderers faded so far with their saved shader, keyed by GameObject name, so two objects
	/// with the same name share one entry.
	/// </summary>
	Dictionary<string, RendererEx> m_renderers = new Dictionary<string, RendererEx>();
	Dictionary<string, RendererEx> m_hitRenderers = new Dictionary<string, RendererEx>();
	bool m_cleared;

	// Start is called before first Update
	void Start (){
	}
	void LateUpdate (){
		if(!target)
			return;

		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height; 
		
		float currentRotationAngle =transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Each frame closes a fraction rotationDamping*deltaTime of the remaining gap: with
		// damping 3 at 0.02 s that is 6%, so the rig lags and then catches up smoothly.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		transform.position = target.position; 
		// Steps back along the eased yaw: at yaw 0 forward is +z, so with distance 10 the rig sits
		// 10 units behind the target on z.
		transform.position -= currentRotation* Vector3.forward * distance; 
		transform.position = new Vector3(transform.position.x,currentHeight, transform.position.z); 
		transform.LookAt(target);
	}
	/// <summary>
	/// Fades every renderer hit between the forklift and the camera, and keeps its original shader
	/// once per object name. The names hit in this pass are recorded in m_hitRenderers.
	/// </summary>
	void raycastCamera()
	{
		// Falls back to the world origin when no ForkInputControl exists.
		Vector3 pos = Vector3.zero;
		ForkInputControl FIC = (ForkInputControl)FindObjectOfType(typeof(ForkInputControl));
		if(FIC)
			pos = FIC.transform.position;
		Vector3 dir =  GetComponentInChildren<Camera>().transform.position - pos;
		RaycastHit[] rch = Physics.RaycastAll(pos,dir.normalized,2000);
		m_hitRenderers.Clear();
		foreach(RaycastHit hit in rch)
		{
			Renderer rend = hit.collider.GetComponent<Renderer>();
			if(!rend)
				continue;
			string name = rend.gameObject.name;
			if(!m_renderers.ContainsKey(name))
			{
				m_renderers[name] = new RendererEx();
				m_renderers[name].renderer = rend;
				m_renderers[name].shader = rend.material.shader;
				rend.material.shader = Shader.Find("Transparent/Diffuse");
				Color tmp = rend.material.color;
				tmp.a = alphaColor;
				rend.material.color = tmp;
			}
			m_hitRenderers[name] = m_renderers[name];
			
			
		}
		m_cleared = false;
	}
	void raycastClearCamera()
	{
		if(!m_cleared)
		{
			Dictionary<string, RendererEx> dic = new Dictionary<string, RendererEx>();
			foreach(KeyValuePair<string,RendererEx> kp in m_renderers)
			{
				if(!m_hitRenderers.ContainsKey(kp.Key))
				{
					m_renderers[kp.Key].renderer.material.shader =m_renderers[kp.Key].shader; 
					dic[kp.Key] = m_renderers[kp.Key] ;
				}
				
			}
			// Removal happens in a second loop because the dictionary cannot change while it is
			// being enumerated.
			foreach(KeyValuePair<string,RendererEx> kp in dic)
			{
				if(m_renderers.ContainsKey(kp.Key))
					m_renderers.Remove(kp.Key);
			}
			m_cleared = true;
		}
	}
}
