/*
 * Connection ids, connection states, a handler interface for connect, failed-connect and
 * disconnect events, and a command delegate; the handler and the delegate take the id as a ushort.
 * eCC_Battle shares value 1 with eCC_Fighter, and eCC_LS shares 0 with eCC_Main, so each pair
 * names a single connection.
 */
namespace GameEngine.NetWork.TCP
{
	public enum EConnClient
	{
		eCC_Main = 0,
		eCC_Fighter = 1,
		eCC_Battle = eCC_Fighter,	//战斗服
		eCC_LS = eCC_Main,			//登录连接
	}

	public enum EConnState
	{
		eCS_OnConnected = 0,
		eCS_OnConnectedFailed = 1,
		eCS_OnDisConnected = 2,
	}

	public interface IConnMgrHandler
	{
		void OnConnected(ushort eConnID, System.Net.Sockets.SocketAsyncEventArgs saea);
		void OnConnectedFailed(ushort eConnID, System.Net.Sockets.SocketAsyncEventArgs saea);
		void OnDisConnected(ushort eConnID, System.Net.Sockets.SocketAsyncEventArgs saea);
	}

	public delegate void OnServerCoreCmd(ushort eConnID, object message);
}
