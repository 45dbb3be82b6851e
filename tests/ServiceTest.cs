using System.Net;
using System.Net.Sockets;
using PuzzleBankServer;
using UnityEngine;

/// <summary>A test with the PuzzleBank stand-in running on a free port, the game pointed at it.</summary>
public abstract class ServiceTest : GameTest
{
    protected readonly PuzzleBankService server;

    protected ServiceTest()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = PuzzleBankService.Start(port);
        PlayerPrefs.SetInt("InitialCoinCredit", 1);
        PuzzleBank.SharedInstance.ServiceEndPoint = server.Url;
    }

    public override void Dispose()
    {
        server.Dispose();
        base.Dispose();
    }
}
