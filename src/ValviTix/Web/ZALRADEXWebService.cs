/*
 * Host keeps the server base address in static state and switches it between fixed addresses.
 * Utils attaches WebServiceProxy components to a GameObject and gives each one an Execute delegate
 * that sends a GET or POST with optional token and version headers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Net.NetworkInformation;

namespace ValviTix.Web
{
	public class Host
	{
		/// <summary>
		/// Because the field is public, code can change it without going through the Connect
		/// methods.
		/// </summary>
		public static string _serverHostName = "https://restservices.example";
		public static string HostName 
		{ 
			get { return _serverHostName; }
			private set { _serverHostName = value; }
		}
		
		public static void ConnectToLocalHost()
		{
			HostName = "http://localhost:18979";	
		}
		
		public static void ConnectToSandboxHost()
		{
			HostName = "https://sandbox.example";		
		}
		
		public static void ConnectToProductionHost()
		{
			HostName = "https://restservices.example";		
		}
	}
	
	public class Utils
	{
		public static WebServiceProxy CreateWebServiceProxy(GameObject gameObject)
		{
			return gameObject.AddComponent<WebServiceProxy>();
		}
		
		public static WebServiceProxy CreateWebProxy(GameObject gameObject, string address, string method, Guid userToken, string applicationVersion, string body = null)
		{
			WebServiceProxy proxy = CreateWebServiceProxy(gameObject);

			Dictionary<string, string> headers = new Dictionary<string, string>();
			// An empty Guid, or a null or empty version, leaves out that header instead of sending
			// a blank value.
			if (userToken != Guid.Empty)
				headers.Add("UserToken", userToken.ToString());
			if (!String.IsNullOrEmpty(applicationVersion))
				headers.Add("ClientVersion", applicationVersion);

			switch (method.ToUpper())
			{
			case "GET":
				// The request is not sent here; it waits until the caller invokes Execute.
				proxy.Execute = () => proxy.GET(address, headers, 180f, false);
				break;
			case "POST":
				proxy.Execute = () => proxy.POST(address, body, headers, 180f, false);
				break;
			// For any other method, the component just added is disposed and destroyed, and the
			// caller gets null.
			default:
				proxy.Dispose();
				UnityEngine.Object.DestroyObject(proxy);
				return null;
			}
			
			return proxy;
		}
	}
}
