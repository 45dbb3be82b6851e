/*
 * Sets the particle renderer's sorting layer on Start. sortingOrder is applied only when it
 * differs from -100, so -100 leaves the existing order untouched.
 */
using UnityEngine;

public class SetParticleSortingLayer : MonoBehaviour
{
    public string sortingLayerName;
    public int sortingOrder = -100;

	void Start ()
	{
	    GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayerName;

	    if( sortingOrder != -100 )
        {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
        }
	}
}
