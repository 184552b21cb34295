// A stand-in for Unity's network and master server: no game server is run; the host registers
// hosts and a connection is only recorded.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
	public class HostData
	{
		public string gameName, comment;
		public int connectedPlayers, playerLimit;
		public string[] ip;
	}

	public struct NetworkPlayer
	{
		/// <summary>This machine's own address, looked up by its host name.</summary>
		public string ipAddress
		{
			get { return Dns.GetHostAddresses(Dns.GetHostName()).First(a => a.AddressFamily == AddressFamily.InterNetwork).ToString(); }
		}
	}

	public static class Network
	{
		public static bool isClient;
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }

		/// <summary>Connects, then calls OnConnectedToServer on the scene's scripts.</summary>
		public static void Connect(HostData host)
		{
			isClient = true;
			Engine.Log("connected to " + host.gameName);
			Engine.Scripts().ForEach(s => s.Send("OnConnectedToServer"));
		}

		public static void Disconnect()
		{
			isClient = false;
			Engine.Log("disconnected");
		}
	}

	public static class MasterServer
	{
		private static List<KeyValuePair<string, HostData>> hosts = new List<KeyValuePair<string, HostData>>();
		private static string requestedType;
		private static HostData[] received = new HostData[0];

		/// <summary>A game server registers, under the game type that the clients ask for.</summary>
		public static void RegisterHost(HostData host) { hosts.Add(new KeyValuePair<string, HostData>(requestedType, host)); }

		public static void RequestHostList(string gameType)
		{
			requestedType = gameType;
			received = hosts.Where(h => h.Key == gameType).Select(h => h.Value).ToArray();
		}

		/// <summary>What the last request brought back.</summary>
		public static HostData[] PollHostList() { return received; }
	}
}
