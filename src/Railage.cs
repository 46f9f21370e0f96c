/*
 * Reveals a rail object and removes the marker that triggered it.
 */
using UnityEngine;

public class Railage : MonoBehaviour
{
	public GameObject railageObject;
	public GameObject checkStart;
	
	public void ShowRailage()
	{
		railageObject.SetActive(true);
		Destroy(checkStart);
	}
}
