/*
 * Supplies the services GameSparks core asks PlatformBase for. These are a GameSparksTimer, HMAC
 * signing passed on to GameSparksUtil, and a GameSparksWebSocket set up with the URL and callbacks
 * before it is returned.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Platforms 
{
	public class DefaultPlatform : PlatformBase
	{
		public DefaultPlatform()
		{
		}

		public override IGameSparksTimer GetTimer ()
		{
			return new GameSparksTimer();
		}
		
		public override string MakeHmac(string stringToHmac, string secret)
		{
			return GameSparksUtil.MakeHmac(stringToHmac, secret);
		}

		public override IGameSparksWebSocket GetSocket (string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error)
		{
			GameSparksWebSocket socket = new GameSparksWebSocket();
			socket.Initialize(url, messageReceived, closed, opened, error);
			return socket;
		}
	}
}
