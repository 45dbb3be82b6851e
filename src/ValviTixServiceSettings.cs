/*
 * A Unity component whose constructor, Start and Update are all empty, so it adds no behavior.
 */
using UnityEngine;
using System.Net.Security;
using System.Security.Authentication;
using ValviTix.Web;
using ValviTix;

public class ValviTixServiceSettings : MonoBehaviour
{
    
    public ValviTixServiceSettings()
    {
    }
     
    void Start()
    {

    }

    void Update()
    {
    }
}
