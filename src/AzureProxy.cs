/*
 * A Unity component whose Start and Update do nothing.
 */
using System.Linq.Expressions;

using BradaVik;
using GameSparks.Core;
using GameSparks.Api;
using UnityEngine;

public class AzureProxy : MonoBehaviour
{
	void Start()
    {
	}
	
	void Update()
    {
	}


}
