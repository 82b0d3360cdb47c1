/*
 * Copies the chosen sorting layer name onto the particle renderer every frame when enabled, in the
 * editor as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(ParticleSystem))]
public class ParticleOrderer : MonoBehaviour 
{
	[SerializeField] private bool updateWhilePlaying;
	[SerializeField] private string sortingLayerName = "Default";

	// Update is called once per frame
	void Update () 
	{
		if(updateWhilePlaying)
		{
			SetSortingLayer();
		}
	}

	void SetSortingLayer()
	{
		particleSystem.renderer.sortingLayerName = sortingLayerName;
	}
}
