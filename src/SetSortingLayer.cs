/*
 * Copies the configured sorting layer name and sorting order onto this object's renderer once, at
 * start.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour
{
    public string layerName = "GameObject";
    public int sortingOrder = 5;

    void Start()
    {
        GetComponent<Renderer>().sortingLayerName = layerName;
        GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
}
