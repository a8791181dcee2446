/*
 * Keeps one TCP connection to the game server and exchanges length-prefixed protobuf Container
 * frames over it, each frame holding parallel arrays of entry names and serialized payloads. Game
 * code queues actions through the Send and Load methods, which serialize a message and append it
 * to three parallel pending lists with a rising order number. SendContainer adds a sync, frames
 * the whole queue, writes it, and moves the entries into backup lists until a server sync confirms
 * their order numbers. Reading is a chain of asynchronous callbacks: OnBeginRead assembles a
 * frame, ProcessIncomingData applies each named entry to game and GUI state, then the queue is
 * sent and the next read started. IsConnected and Reconnect watch lastSyncTime and rebuild the
 * connection through Reset, Connect and SendReconnectMessage, while the queue and connection
 * methods take netClientLock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using System.Threading;
using System.Security.Cryptography;
using System.IO;
using System.Linq;
using Base;
using System.Collections;
using ProtoBuf;
using ProtoBuf.Meta;
using FenreTia.GameServerMessages;

/// <summary>
/// Static class, so one process has exactly one connection, one pending queue, one set of backups
/// and one pair of buffers, all shared by every caller on every thread.
/// </summary>
public static class NetClient
{
	/// <summary>
	/// Host that GetConnectiomUrl returns on non-Android platforms; Connect uses it for first
	/// connections and for reconnects when no usable reconnectDns has been received.
	/// </summary>
	private static string url = "game.server.example"; 
	/// <summary>
	/// Port used by Connect for both the normal host and reconnectDns.
	/// </summary>
	private static int port = 10001;
	/// <summary>
	/// Current connection. Connect replaces it and the resets close it and set it to null.
	/// SocketConnected is always given this field, so a callback from an older stream checks the
	/// newest client, not its own.
	/// </summary>
	private static TcpClient client;
	/// <summary>
	/// Stream of the current client. SendStream returns without writing while it is null, and
	/// OnBeginRead compares a callback's AsyncState with it to drop reads that belong to a
	/// connection the resets have closed.
	/// </summary>
	private static NetworkStream networkStream = null;
    /// <summary>
    /// Chunk size shared by writing and reading: WriteDataToServer writes at most this many bytes
    /// per call, BeginWrite sends the first chunk of a frame, and received is allocated with this
    /// length.
    /// </summary>
    private static int BUFFER_SIZE = 1024;
    /// <summary>
    /// Scratch buffer for the 4-byte async prefix read and for each synchronous chunk in
    /// OnBeginRead. Only one read per connection uses it at a time because the next BeginRead
    /// starts after the frame is handled; the resets allocate a new one.
    /// </summary>
    private static byte[] received = new byte[BUFFER_SIZE];
    /// <summary>
    /// Records the read argument of the latest SendStream call; the resets set it back to false.
    /// </summary>
    private static bool needToRead = false;
	/// <summary>
	/// Serializer used in both directions, for every single entry payload and for the wrapping
	/// Container.
	/// </summary>
	private static MyProtoBuffer protoBuffer = new MyProtoBuffer();
	/// <summary>
	/// Frame whose remainder past the first BUFFER_SIZE bytes may still be unwritten. A
	/// non-blocking SendStream sets it; OnBeginWrite, or the next SendStream if it runs first,
	/// writes the remainder and then it is cleared.
	/// </summary>
	private static MemoryStream sendStream;
	
	/// <summary>
	/// Pending queue held as three parallel lists: index i of names, datas and order numbers
	/// describes one action. AddContainer appends to all three at once and SendContainer sends and
	/// clears them together, so their counts always match.
	/// </summary>
	public static List<string> containerNames = new List<string>();
	/// <summary>
	/// An ArrayList of byte arrays; SendContainer copies the entries into a jagged array and the
	/// backup step casts each one back to byte[].
	/// </summary>
	public static ArrayList containerDatas = new ArrayList();
	public static List<int> containerOrderNumbers = new List<int>();
	
	/// <summary>
	/// Sent but unconfirmed actions, kept aligned with each other exactly like the pending lists. A
	/// sync's receipts remove matching entries, and whatever remains is put back at the front of
	/// the pending queue.
	/// </summary>
	public static List<string> backupContainerNames = new List<string>();
	public static ArrayList backupContainerDatas = new ArrayList();
	public static List<int> backupContainerOrderNumbers = new List<int>();
	/// <summary>
	/// Next order number given out by AddContainer. For example, after three actions have been
	/// queued it is 3 and those actions carried 0, 1 and 2.
	/// </summary>
	public static int currentOrderNumber = 0;
	
	/// <summary>
	/// Receipts from the last server sync; SendContainer puts them into the next SyncConnection.
	/// Null until the first sync with receipts arrives.
	/// </summary>
	public static int[] returnReceipts;

	/// <summary>
	/// Gate checked by many outgoing senders and by most incoming handlers. When false, those
	/// actions are not queued and those replies are not applied, although their entries still
	/// arrive.
	/// </summary>
	public static bool sendActionsToServer = true;
	
	/// <summary>
	/// Set, together with outOfSyncMessageText, only by the generic path of the OutOfSyncMessage
	/// handler. The resets clear this flag but leave the text.
	/// </summary>
	public static bool outOfSyncMessageReceived = false;
	public static string outOfSyncMessageText = string.Empty;
	
	/// <summary>
	/// Holds one whole incoming frame, the 4-byte length plus payload. It also sets the maximum
	/// message size.
	/// </summary>
	public static byte[] data = new byte[1048575]; //1 048 575   (2^20 -1)
	
	/// <summary>
	/// Last time a write finished, a sync arrived or a connection was set up. IsConnected measures
	/// both of its timeouts from here, and the reconnect paths refresh it so a fresh connection
	/// starts with a full window.
	/// </summary>
	public static DateTime lastSyncTime = DateTime.UtcNow;
	
	/// <summary>
	/// Guards the queues, buffers and connection fields. C# lock is re-entrant for the same thread,
	/// so methods that already hold it, such as OnBeginRead or Disconnect, can call SendContainer,
	/// AddContainer or SendStream, which lock again, without deadlocking.
	/// </summary>
	public static object netClientLock = new object();
	/// <summary>
	/// Set while an automatic reconnect resets and reconnects; it is cleared only when Connect
	/// succeeds, so a failed attempt leaves it true.
	/// </summary>
	public static bool tryingToReconnect = false;
	/// <summary>
	/// True from a successful reconnect until the first sync on the new connection. While it is
	/// true and justReconnected is false, SendContainer sends nothing and keeps the queue.
	/// </summary>
	public static bool reconnecting = false;
	/// <summary>
	/// Set by the first sync after a reconnect so SendContainer may send again; only the resets
	/// clear it.
	/// </summary>
	public static bool justReconnected = false;
	/// <summary>
	/// Set by Disconnect after its last send; SendContainer returns at once while it is true, until
	/// a reset clears it.
	/// </summary>
	public static bool disconnected = false;
	
	/// <summary>
	/// Public chat messages appended by the ChatMessage handler; nothing in this class removes
	/// them.
	/// </summary>
	public static List<ChatMessage> newChatMessages = new List<ChatMessage>();
	/// <summary>
	/// Replaced as a whole by each GetAllianceChatMessages reply, cleared by the LeaveAlliance
	/// handler and replaced by both resets.
	/// </summary>
	public static List<AllianceChatMessageItem> allianceChatMessagesList = new List<AllianceChatMessageItem>();
	public static int newAllianceChatMessagesAmount = 0;
	
	/// <summary>
	/// Set by the TroopDonationReceived handler once the donated unit's new ids have been queued
	/// for the server.
	/// </summary>
	public static bool troopDonateReceived = false;
	/// <summary>
	/// Amount added to the GreatAlly achievement when a DonateTroopsResults reply reports success;
	/// it is not assigned anywhere in this class.
	/// </summary>
	public static int donatedTroopValue = 0;
	
	/// <summary>
	/// Throttle for automatic reconnects: IsConnected and Reconnect only try when it is 0 or less
	/// and set it to 1 when they do, and some senders set it to 10. volatile makes each read see
	/// the latest value written by any thread.
	/// </summary>
	public static volatile float reconnectTimer = 0;
	
	/// <summary>
	/// Host from the server's PublicDnsMessage; Connect uses it only for reconnects and only when
	/// it is longer than one character.
	/// </summary>
	public static string reconnectDns = null;

	/// <summary>
	/// Set when a load request is queued and cleared when a load reply is fully applied; while it
	/// is true, IsConnected uses the longer resync threshold.
	/// </summary>
	private static bool loadingMode = false;
	/// <summary>
	/// While true, IsConnected reports a connection without checking timeouts, and on Android the
	/// read loop moves the game clock forward with wall-clock time.
	/// </summary>
	public static bool waitingForGameCenterAuthenticate = false;
	/// <summary>
	/// Has the same two effects as waitingForGameCenterAuthenticate, in the Android branch of
	/// OnBeginRead.
	/// </summary>
	public static bool waitingForInAppPurchase = false;
	/// <summary>
	/// Raw message text from the last EnemyBuildingInfo entry, kept as it arrived.
	/// </summary>
	public static string enemyBuildingResourcesServer = string.Empty;
	public static bool cheatCheckHasFailed = false;
	/// <summary>
	/// Set when a LoadWithUserId reply carries new ids that were adopted into GVar.
	/// </summary>
	public static bool saveUserId = false;
	public static bool useNewUserId = false;
	/// <summary>
	/// Together with applicationPauseTime, read only by the Android wait in OnBeginRead in this
	/// class; neither is assigned here.
	/// </summary>
	public static bool applicationPaused = false;
	public static DateTime applicationPauseTime = DateTime.MinValue;
	/// <summary>
	/// Cleared by each third-party login sender, and by both bag-item senders, before queueing; set
	/// when a ProtoUCLogin, ProtoDLLogin or ProtoThirdLogin reply is applied.
	/// </summary>
	public static bool bReciveUC = false;
	/// <summary>
	/// Set only by a ProtoThirdLogin reply, at the same time as PaySDK.AccessID and PaySDK.Token.
	/// </summary>
	public static bool bSetAccessID = false;

    /// <summary>
    /// Stores the three arrays under the lock, replacing the previous ones. Arrays are reference
    /// types, so the fields share the caller's arrays, and later changes by the caller show through
    /// here.
    /// </summary>
    public static void SetUnitPositions(int[] ids, short[] xs, short[] ys)
    {
        lock (netClientLock)
        {
            unitIds = ids;
            unitXs = xs;
            unitYs = ys;
        }
    }

	/// <summary>
	/// Writes sendStream synchronously from offset doneWriting up to its Length, so sendStream must
	/// be set first. Example: for a 2500-byte frame and doneWriting 1024 it writes 1024 bytes, then
	/// 452, then stops. If doneWriting is past the end, writeCount is negative and nothing is
	/// written. Exceptions are logged and not rethrown, so a caller cannot tell that a write was
	/// partial.
	/// </summary>
	public static void WriteDataToServer(NetworkStream net, int doneWriting)
	{
		lock (netClientLock)
		{
			try
			{
				// This writes from doneWriting to the end of the frame in the stream, in chunks of
				// at most BUFFER_SIZE bytes.
				int writeCount = Math.Min(BUFFER_SIZE, (int)sendStream.Length - doneWriting);
				while (writeCount > 0)
				{
				    // GetBuffer returns the underlying array, which can be longer than Length;
				    // writeCount is always bounded by Length, so spare capacity is never sent.
				    net.Write(sendStream.GetBuffer(), doneWriting, writeCount);
				    doneWriting += writeCount;
					writeCount = Math.Min(BUFFER_SIZE, (int)sendStream.Length - doneWriting);
				}				
			}
			catch (Exception e)
			{
				Debug.Log ("Exception writing data to server: " + e.Message);
			}
		}
	}
	
	/// <summary>
	/// Appends one serialized action to the pending queue under the lock. Nothing is sent here; the
	/// entry goes out with the next SendContainer, which runs after each received frame or when a
	/// caller such as LoadSaveFile or Disconnect asks for it.
	/// </summary>
	private static void AddContainer(string name, byte[] data)
	{
		lock (netClientLock)
		{
			containerNames.Add(name);
			containerDatas.Add(data);
			// Order numbers only increase and are unique per action. The server's receipts and the
			// backup lists match entries by them.
			containerOrderNumbers.Add(currentOrderNumber);
			currentOrderNumber += 1;
		}
	}
	
	/// <summary>
	/// Completion callback for the BeginWrite started in SendStream; AsyncState is the stream
	/// passed there. The remainder is written before EndWrite is called, and lastSyncTime is
	/// refreshed even when writing failed.
	/// </summary>
	public static void OnBeginWrite(IAsyncResult ar)
	{
		lock (netClientLock)
		{
		    NetworkStream network = (NetworkStream)ar.AsyncState;
			try
			{
				// BeginWrite sent the first BUFFER_SIZE bytes, so the rest is written from that
				// offset, unless a later send has already written it.
				if (sendStream != null)
					WriteDataToServer(network, BUFFER_SIZE);
				// Cleared so that the next SendStream does not write this frame's remainder a
				// second time.
				sendStream = null;
				network.EndWrite(ar);
			}
			catch (Exception e)
			{
                Debug.Log("Exception trying to write to server:");
                Debug.Log(e.Message);
			}
			lastSyncTime = DateTime.UtcNow;
		}
	}

    /// <summary>
    /// Writes one complete frame. With blocking true, the whole frame is written synchronously.
    /// Otherwise only the first BUFFER_SIZE bytes go through BeginWrite and OnBeginWrite writes the
    /// rest. A null stream or frame is ignored. Only argument and socket errors are caught here;
    /// other exceptions reach the caller, which in SendContainer logs them.
    /// </summary>
    public static void SendStream(MemoryStream memoryStream, bool read, bool blocking)
    {
		lock (netClientLock)
		{
			if (networkStream == null || memoryStream == null)
				return;
			
			try
			{
				NetworkStream network = networkStream;
				
				// The rest of an earlier frame whose callback has not run yet goes out first, so
				// frames never interleave.
				if (sendStream != null)
					WriteDataToServer(network, BUFFER_SIZE);
				sendStream = memoryStream;
				needToRead = read;
				// Example: a 600-byte frame gives writeCount 600, and OnBeginWrite then finds
				// nothing past offset 1024; a 3000-byte frame sends 1024 bytes now and the other
				// 1976 later.
				int writeCount = Math.Min(BUFFER_SIZE, (int)memoryStream.Length);
				if (blocking)
				{
					WriteDataToServer(network, 0);
					// Cleared here because a blocking send starts no callback that would clear it.
					sendStream = null;
				}
				else
				{
				    network.BeginWrite(memoryStream.GetBuffer(), 0, writeCount, new AsyncCallback(OnBeginWrite), network);
				}
			}
			catch (ArgumentNullException e)
			{
				Debug.Log(("ArgumentNullException: {0}" + e));
			}
			catch (SocketException e)
			{
				Debug.Log(("SocketException: {0}" + e));
			}
			// Refreshed whether or not the write succeeded; the early return for a missing stream
			// or frame skips this.
			lastSyncTime = DateTime.UtcNow;
		}
    }

    /// <summary>
    /// Callback for each 4-byte BeginRead. It completes the length prefix, reads the rest of the
    /// frame synchronously into data, dispatches it, sends the pending queue and starts the next
    /// prefix read. Together these form a loop that lasts as long as one connection. The whole body
    /// runs under netClientLock, so senders on other threads wait while a frame is read and
    /// handled.
    /// </summary>
    private static void OnBeginRead(IAsyncResult ar)
    {
		lock (netClientLock)
		{
			try
			{
				// A read of a connection that Reset has closed ends here: SocketConnected checks the
				// current client, and its Peek would wait behind the current connection's read.
				if (ar.AsyncState != networkStream)
					return;
				if (SocketConnected(client) == false)
					return;
				NetworkStream network = (NetworkStream)ar.AsyncState;
				if (network == null)
					return;
				// A MemoryStream over an existing array cannot grow, so every write lands inside
				// data, starting again at index 0 for each frame. The length check below keeps a
				// frame within the array's 1048575 bytes.
				MemoryStream memoryStream = new MemoryStream(data);
				BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
				// The first 4 bytes of every incoming frame are an Int32 length prefix, followed
				// by that many bytes of serialized Container. The first read asks for the prefix
				// alone and sits in received; the rest of a prefix it did not bring is read here.
				int first = network.EndRead(ar);
				int got = first;
				// EndRead may return fewer than the 4 bytes asked for, and this loop collects the
				// rest of the prefix. A read of 0 bytes means the peer closed the connection,
				// which ends the loop with first still below 4.
				while (first < 4 && got > 0)
				{
				    got = network.Read(received, first, 4 - first);
				    first += got;
				}
				// The prefix is copied into data at offset 0, where ProcessIncomingData reads it
				// again.
				binaryWriter.Write(received, 0, first);
				// BitConverter reads in the device's byte order, which matches the little-endian
				// Int32 that BinaryWriter writes on the sending side when the device is
				// little-endian.
				int remaining = BitConverter.ToInt32(received, 0);
				// Rejects a negative length or one whose payload would not fit after the 4-byte
				// prefix. The largest accepted value is 1048571, because data holds 1048575 bytes.
				if (remaining < 0 || remaining > data.Length - 4)
					throw new IOException("Invalid message length: " + remaining);
				// remaining counts the bytes still missing, and the extra 4 in the loop test
				// accounts for the prefix. For example, with a length of 3000 the frame is 3004
				// bytes. After the first 4 bytes, remaining is 2996, so the loop keeps reading
				// while remaining + 4, here 3000 bytes, is still outstanding. No read goes past
				// the frame's end.
				remaining -= first;
				// Reads block on the stream inside the lock until the frame is complete. If the
				// connection drops part-way, the method returns without processing the frame or
				// starting another read.
				while (remaining + 4 > 0)
				{
				    int bytesRead = network.Read(received, 0, Math.Min(received.Length, remaining + 4));
				    remaining -= bytesRead;
				    // Each chunk is appended after the bytes already written, so data ends up
				    // holding prefix plus payload in order, starting at index 0.
				    binaryWriter.Write(received, 0, bytesRead);
					// The connection is checked again after every chunk. If it has dropped, data
					// keeps a partial frame, which the next frame overwrites from index 0.
					if (SocketConnected(client) == false)
						return;
				}
				binaryWriter.Close();
				memoryStream.Close();
				// The whole frame has to be in data before this call, because ProcessIncomingData
				// reads the length prefix from data again.
				ProcessIncomingData();
				
				if (Application.platform == RuntimePlatform.Android)
				{
					// On Android the read thread waits here while the app is paused. The wait only
					// starts once the pause is more than 3 seconds old, and it polls every 250 ms.
					while (applicationPaused && applicationPauseTime.AddSeconds(3) < DateTime.UtcNow)
					{
						Thread.Sleep(250);
					}
					
					// While an external login or purchase dialog is open, the game timestamp is
					// moved forward by the wall-clock time that has passed since lastTimestamp, so
					// game time keeps running.
					if (waitingForGameCenterAuthenticate || waitingForInAppPurchase)
					{
						if (GVar.Instance.timestamp != DateTime.MinValue)
						{
							// Example: if lastTimestamp was 2 seconds ago, timestamp moves forward
							// 2 seconds and lastTimestamp becomes now, so the next frame adds only
							// the time that has passed since this one.
							GVar.Instance.timestamp += DateTime.Now - GVar.Instance.lastTimestamp;
							GVar.Instance.lastTimestamp = DateTime.Now;
						}
					}
				}
				
				// Each processed frame is answered at once with the pending batch, which includes
				// a sync, and then the next read is started. This response-driven loop is what
				// keeps lastSyncTime fresh.
				SendContainer();
				// The next read only begins after processing and sending have both finished. An
				// exception before this line ends the read loop until a reconnect starts a new
				// one.
				network.BeginRead(received, 0, 4, new AsyncCallback(OnBeginRead), network);
			}
			catch (Exception e)
			{
				// After this, no further read is started for this connection, and syncs stop
				// refreshing lastSyncTime until a reconnect starts a new read loop.
				Debug.Log("Exception in OnBeginRead: " + e.Message);
			}
		}
    }

    /// <summary>
    /// Turns the frame held in data into a Container and handles its entries by name in array
    /// order. Each handler deserializes the entry's bytes into its message type and writes the
    /// result into GVar, ServerGUIBridge, PaySDK or IAPAgent state, and some handlers queue replies
    /// through AddContainer. Exceptions are not caught here, so a failing entry abandons the rest
    /// of the frame and reaches OnBeginRead's catch.
    /// </summary>
    private static void ProcessIncomingData()
	{
		lock (netClientLock)
		{
	        // The length is read again from data and checked the same way as in OnBeginRead. The
	        // payload starts right after the 4-byte prefix.
	        int messageLength = BitConverter.ToInt32(data, 0);
	        if (messageLength < 0 || messageLength > data.Length - 4)
	            throw new IOException("Invalid message length: " + messageLength);
	        // Example: a length of 3000 copies data[4] through data[3003] into a 3000-byte
	        // payload; a length of 0 gives an empty payload.
	        byte[] payload = new byte[messageLength];
	        Buffer.BlockCopy(data, 4, payload, 0, messageLength);
	        Container container = new Container();
	        using (MemoryStream memoryStream = new MemoryStream(payload))
	        {
	            protoBuffer.Deserialize(memoryStream, container, typeof (Container));
	            // container.name and container.data are parallel arrays, and index i selects the
	            // payload that goes with name i. The entries are handled in the order the server
	            // sent them.
	            for (int i = 0; i < container.name.Length; i++)
	            {
                    // Names are compared with string.Equals, which is exact and case-sensitive. A
                    // name that matches no branch reaches the final else, where it is only logged.
                    if (container.name[i].Equals("CSVDataUpdate"))
                    {
                        Debug.Log("Received new CSV Data!");
                        using (MemoryStream memoryStreamForFile = new MemoryStream(container.data[i]))
                        {
                            CSVDataUpdateV2 proto = new CSVDataUpdateV2();
                            proto = (CSVDataUpdateV2)protoBuffer.Deserialize(memoryStreamForFile, proto, typeof(CSVDataUpdateV2));
                            // The whole update is passed to CSVCheckAndUpdateFiles, and processing
                            // then carries on with the next entry.
                            CSVCheckAndUpdateFiles.UpdateFiles(proto);
                        }
                    }
                    else if (container.name[i].Equals("load"))
                    {
						Debug.Log("loading..");
                        using (MemoryStream memoryStreamForFile = new MemoryStream(container.data[i]))
                        {
                            ProtoSaveFile proto = new ProtoSaveFile();
                            proto = (ProtoSaveFile)protoBuffer.Deserialize(memoryStreamForFile, proto, typeof(ProtoSaveFile));
							
							// A second own-base load while already in PlayerHq is ignored. This
							// keeps a re-sent "load" from replacing the base that is already
							// running.
							if (GVar.Instance.ownBaseLoadedFromNet && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.PlayerHq)
							{
								Debug.Log("TRYING TO LOAD OWN BASE AGAIN! ABORT! proto.user: " + proto.user + " proto.saveFileUser: " + proto.saveFileUser);
                                // continue skips only this entry, and later entries in the same
                                // container are still processed.
                                continue;
							}
							
                            // These saveFileUser values are markers from the server rather than
                            // user names. They set a flag and carry no save data to load.
                            if (proto.saveFileUser == "no_possible_enemies")
                            {
                                GVar.Instance.noEnemiesFound = true;
                                continue;
                            }
							
							if (proto.saveFileUser == "revenge_enemy_not_available")
							{
								GVar.Instance.revengeEnemyNotAvailable = true;
								GVar.Instance.revengeBattle = false;
                                continue;
							}
							
							// The CSV data is re-initialised before the save is applied, except
							// when the server reports "old_version".
							if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.PlayerHq && proto.user != "old_version")
							{
								Debug.Log("Init CSV");
								GVar.Instance.LoadCsvAndForceInit(null);
							}
							
							// A reply with no data still runs the status, clock and loadingMode
							// steps below, so flags and time are updated without loading a base.
							if (proto.data != null)
							{
	                            // The save system receives its own copy of the save bytes, made by
	                            // the block copy into dataArray.
	                            byte[] dataArray = new byte[proto.data.Length];
	                            Buffer.BlockCopy(proto.data, 0, dataArray, 0, dataArray.Length);
	                            // The second argument is true only for an enemy base, so an enemy
	                            // save is loaded in that mode and never as the player's own base.
	                            GVar.Instance.saveSystem.Load(dataArray, GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.EnemyHq);
							}
							
							Debug.Log(proto.user);
							if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.PlayerHq)
							{
								// This is set before the status markers are checked, so even a
								// locked, banned or outdated login makes a later own-base load in
								// PlayerHq hit the abort check above.
								GVar.Instance.ownBaseLoadedFromNet = true;
								// In PlayerHq, proto.user carries a status marker. Any value that
								// is not a known marker counts as a normal login: it clears every
								// block flag and sets netLoaded.
								if (proto.user == "_locked_")
								{
									GVar.Instance.lockedUserConnecting = true;
								}
								else if (proto.user == "_attacked_")
								{
									GVar.Instance.attackedUserConnecting = true;
								}
								else if (proto.user == "_banned_")
								{
									GVar.Instance.bannedUserConnecting = true;
								}
                                else if (proto.user == "_personalbreak_")
                                {
                                    GVar.Instance.personalBreakActive = true;
                                }
								else if (proto.user == "old_version")
								{
									GVar.Instance.olderVersionThanServer = true;
								}
								else 
								{
									GVar.Instance.lockedUserConnecting = false;
									GVar.Instance.attackedUserConnecting = false;
									GVar.Instance.bannedUserConnecting = false;
									GVar.Instance.olderVersionThanServer = false;
                                    GVar.Instance.personalBreakActive = false;
									GVar.Instance.netLoaded = true;
								}
							}
							
							// In EnemyHq, saveFileUser is taken as the enemy's name and marks the
							// enemy as loaded, which also counts as netLoaded.
							if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.EnemyHq)
							{
								GVar.Instance.enemyName = proto.saveFileUser;
								GVar.Instance.enemyLoadedFromServer = true;
								GVar.Instance.netLoaded = true;
								ControllerHelper.resourceGUI.isGotoBattle = false;
							}
							// The server's save timestamp becomes the game clock for every
							// successful load, whatever the map mode.
							GVar.Instance.SetTime(proto.timestamp);
							// Clearing loadingMode brings IsConnected back to its 7-second
							// threshold. The continue statements above skip this line, so a
							// rejected reload or a marker-only reply leaves loadingMode set.
							loadingMode = false;
                        }
                    }
                    else if (container.name[i].Equals("LoadWithUserId"))
                    {
						Debug.Log("loading player game..");
                        using (MemoryStream memoryStreamForFile = new MemoryStream(container.data[i]))
                        {
							// If we are loading, that preparation phase with Advert from PayServer has completed.
							if (PaySDK.isReload)
							{
								PaySDK.isReload = false;
							}
							
                            ProtoSaveFileWithUserId proto = new ProtoSaveFileWithUserId();
                            proto = (ProtoSaveFileWithUserId)protoBuffer.Deserialize(memoryStreamForFile, proto, typeof(ProtoSaveFileWithUserId));
							
							if (GVar.Instance.ownBaseLoadedFromNet && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.PlayerHq)
							{
								Debug.Log("TRYING TO LOAD OWN BASE AGAIN! ABORT! proto.user: " + proto.userName + " proto.userId: " + proto.userId);
                                continue;
							}
							
							// This mirrors the "load" branch: own-base CSV init happens unless the
							// server answered "old_version".
							if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.PlayerHq && proto.userName != "old_version")
							{
								Debug.Log("Init CSV");
								GVar.Instance.LoadCsvAndForceInit(null);
							}
                            // Set only in VisitHq. It makes saveSystem.Load below use the same
                            // mode as an enemy base.
                            bool loadingVisitBase = false;
							// A visited base counts as a successful load for the UI, so any
							// leftover block flags from the player's own login are cleared.
							if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.VisitHq)
							{
								Debug.Log("Loading other player for visiting");
								loadingVisitBase = true;
								GVar.Instance.lockedUserConnecting = false;
								GVar.Instance.bannedUserConnecting = false;
								GVar.Instance.attackedUserConnecting = false;
								GVar.Instance.olderVersionThanServer = false;
								GVar.Instance.personalBreakActive = false;
								GVar.Instance.netLoaded = true;
							}
								
							if (proto.data != null)
							{
	                            byte[] dataArray = new byte[proto.data.Length];
	                            Buffer.BlockCopy(proto.data, 0, dataArray, 0, dataArray.Length);
	                            // Visited bases are loaded the same way as enemy bases, not as the
	                            // player's own base.
	                            GVar.Instance.saveSystem.Load(dataArray, GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.EnemyHq || loadingVisitBase);
							}

                            // The server-assigned ids are adopted only when userId is positive and
                            // additionalId is non-zero. saveUserId signals that they should be
                            // persisted.
                            if (proto.userId > 0 && proto.additionalId != 0)
                            {
                                // The new id is written both to GVar.userId and to the user
                                // object, so the two copies stay the same.
                                GVar.Instance.userId = proto.userId;
                                GVar.Instance.user.userID = proto.userId;
                                GVar.Instance.additionalId = proto.additionalId;
                                saveUserId = true;
                                Debug.Log("Set new UserId: " + GVar.Instance.userId);
                                Debug.Log("Set new AdditionalId: " + GVar.Instance.additionalId);
                            }
							
							// Status codes are negative, so they never pass the positive-userId
							// check above; a blocked login therefore leaves the stored ids as they
							// were.
							if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.PlayerHq)
							{
                                GVar.Instance.ownBaseLoadedFromNet = true;
                                if (proto.userName == "old_version")
                                {
                                    GVar.Instance.olderVersionThanServer = true;
                                }
                                else
                                {
                                    // Non-positive userId values are status codes here: -1 locked,
                                    // -2 attacked, -3 banned, -4 personal break. Any other value
                                    // clears all the block flags.
                                    if (proto.userId == -1)
                                    {
                                        GVar.Instance.lockedUserConnecting = true;
                                    }
                                    else if (proto.userId == -2)
                                    {
                                        GVar.Instance.attackedUserConnecting = true;
                                    }
                                    else if (proto.userId == -3)
                                    {
                                        GVar.Instance.bannedUserConnecting = true;
                                    }
                                    else if (proto.userId == -4)
                                    {
                                        GVar.Instance.personalBreakActive = true;
                                    }
                                    else
                                    {
                                        GVar.Instance.lockedUserConnecting = false;
                                        GVar.Instance.attackedUserConnecting = false;
                                        GVar.Instance.bannedUserConnecting = false;
                                        GVar.Instance.olderVersionThanServer = false;
                                        GVar.Instance.personalBreakActive = false;
                                        GVar.Instance.netLoaded = true;
                                    }
                                }
                                // Unlike "load", this branch sets the clock only for the player's
                                // own base.
                                GVar.Instance.SetTime(proto.timestamp);
							}
							
							// Unlike the matching step in the load branch, this runs in every map
							// mode, but the continue for a rejected own-base reload still skips
							// it.
							loadingMode = false;
							
                            if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.EnemyHq)
                            {
                                // If a save arrives while in EnemyHq, the player was in a battle
                                // when reconnecting, so the battle is resumed.
                                ControllerHelper.resourceGUI.ReconnectToBattle();
                            }
                        }
                    }
                    else if (container.name[i].Equals("sync"))
                    {
                        using (MemoryStream memoryStreamForMessage = new MemoryStream(container.data[i]))
                        {
							// This is return, not continue. When not playing, a sync entry stops
							// processing of every later entry in the same container.
							if (!GVar.Instance.isPlaying)
								return;
                            SyncConnection proto = new SyncConnection();
                            proto = (SyncConnection)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(SyncConnection));
							
							// Each receipt is an order number the server has confirmed. The
							// matching entry leaves all three backup lists at the same index,
							// which keeps them aligned.
							if (proto.messageReceipts != null && proto.messageReceipts.Length > 0)
							{
							    foreach (int messageReceipt in proto.messageReceipts)
							    {
							        if (backupContainerOrderNumbers.Contains(messageReceipt))
							        {
							            // Example: with backups holding order numbers 5, 6 and 7
							            // and receipts 5 and 7, this loop removes two entries, and
							            // only 6 remains, at index 0 of all three lists.
							            int elementIndex = backupContainerOrderNumbers.IndexOf(messageReceipt);
							            backupContainerOrderNumbers.RemoveAt(elementIndex);
							            backupContainerNames.RemoveAt(elementIndex);
							            backupContainerDatas.RemoveAt(elementIndex);
							        }
							    }
							}

							// Any backup not confirmed and not already queued is put back at the
							// front of the pending queue. Walking backwards while inserting at
							// index 0 keeps the backups in their original order.
							for (int j = backupContainerDatas.Count - 1; j >= 0; j--)
							{
							    // This check on order numbers stops the same action from being
							    // queued twice when several syncs arrive before the queue is sent.
							    if (!containerOrderNumbers.Contains(backupContainerOrderNumbers[j]))
							    {
							        // Continuing the example, if the pending queue holds order
							        // number 8, entry 6 is inserted before it, giving 6 then 8. A
							        // second sync before the next send finds 6 already queued and
							        // leaves the queue as it is.
							        containerDatas.Insert(0, backupContainerDatas[j]);
							        containerNames.Insert(0, backupContainerNames[j]);
							        containerOrderNumbers.Insert(0, backupContainerOrderNumbers[j]);
							    }
							}
							
                            // The receipts are echoed back in the next outgoing SyncConnection.
                            // Receiving a sync also counts as activity for the timeout checks in
                            // IsConnected.
                            returnReceipts = proto.messageReceipts;
                            // The server's lastActivityTime is passed to PaySDK as the server
                            // time.
                            PaySDK.setSvrTime(proto.lastActivityTime);
							lastSyncTime = DateTime.UtcNow;
						}
						// The first sync after a reconnect ends the reconnect state.
						// justReconnected lets SendContainer send again.
						if (reconnecting)
						{
							reconnecting = false;
							justReconnected = true;
						}
					}
                    else if (container.name[i].Equals("OutOfSyncMessage"))
                    {
						// Most server messages are ignored while sendActionsToServer is false,
						// although the payload is still present in the container.
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
								OutOfSyncMessage proto = new OutOfSyncMessage();
								proto = (OutOfSyncMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(OutOfSyncMessage));
								
								// KICKOUT is checked separately, so it also falls through to the
								// else below and is stored as an out-of-sync message.
								if (proto.message.CompareTo("KICKOUT") == 0 && 
                                    !GVar.Instance.tooLongInactive)
								{
									Debug.Log("Got kicked out of server!");
									GVar.Instance.tooLongInactive = true;
								}
                                if (proto.message.CompareTo("PERSONALBREAK") == 0)
                                {
                                    if (!GVar.Instance.personalBreakJustActivated)
                                    {
                                        Debug.Log("Got kicked out of server (Personal Break)!");
                                        GVar.Instance.personalBreakJustActivated = true;
                                    }
                                }
                                else if (proto.message.CompareTo("MAINTENANCE") == 0)
                                {
                                    Debug.Log("Maintenance");
                                    ServerGUIBridge.maintenanceTriggered = true;
                                    ServerGUIBridge.maintenanceTime = proto.timestamp;
                                }
								else
								{
								    // Only this path records the message text. PERSONALBREAK and
								    // MAINTENANCE set their own flags and do not set
								    // outOfSyncMessageReceived.
								    outOfSyncMessageReceived = true;
								    outOfSyncMessageText = proto.message;
				
							        bool shouldLogError = true;

							        // The message text is split on spaces. The 4th word (parts[3])
							        // names the resource and the 7th word (parts[6]) is the
							        // server's value, which overwrites the local one. Any parse
							        // failure is swallowed and the message is then treated as a
							        // sync error.
							        if (outOfSyncMessageText.Contains("User has "))
							        {
									    // Example: a text split into the words User, has, only,
									    // coins, on, server: and 500 gives parts[3] coins and
									    // parts[6] 500, so user.coins becomes 500 and no logout
									    // follows. A resource word that is not in the switch
									    // leaves shouldLogError true.
									    string[] parts = outOfSyncMessageText.Split(' ');
									    try
									    {
										    if (parts.Length >= 7)
										    {
											    string resourceType = parts[3];
									            switch(resourceType)
									            {
									                case "medals":
									                    GVar.Instance.user.medals = int.Parse(parts[6]);
                                                        shouldLogError = false;
									                    break;
									                case "coins":
									                    GVar.Instance.user.coins = int.Parse(parts[6]);
                                                        shouldLogError = false;
									                    break;
									                case "supplies":
									                    GVar.Instance.user.supplies = int.Parse(parts[6]);
                                                        shouldLogError = false;
									                    break;
                                                    case "allianceMoney":
                                                        GVar.Instance.user.allianceMoney = int.Parse(parts[6]);
                                                        shouldLogError = false;
                                                        break;
                                                }
										    }
									    }
									    catch{}
							        }
								
							        // In release builds, an out-of-sync message that did not
							        // correct a resource forces a logout, and this happens only
							        // once.
							        if (shouldLogError && BuildHelper.isReleaseMode && !GVar.Instance.syncErrorLogOut)
							        {
								        Debug.Log("Sync error -> kick player out!");
								        GVar.Instance.syncErrorLogOut = true;
							        }
								}
						    }
						}
					}
					else if(container.name[i].Equals("BuildingDestroyInfo"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								OutOfSyncMessage proto = new OutOfSyncMessage();
								proto = (OutOfSyncMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(OutOfSyncMessage));
								// BuildingDestroyInfo reuses the OutOfSyncMessage type, and its
								// text is only logged; no game state changes.
								Debug.Log("Building destroyed on server (hp sync error). " + proto.message);
							}
						}
					}
					else if (container.name[i].Equals("CheatCheckFailed"))
                    {
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
								OutOfSyncMessage proto = new OutOfSyncMessage();
								proto = (OutOfSyncMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(OutOfSyncMessage));
								
								// The failure is only logged; cheatCheckHasFailed is not changed
								// here.
								Debug.Log("Cheat check failed on server: " + proto.message);
							}
						}
					}
					else if (container.name[i].Equals("CSVFilesSync"))
					{
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
								CSVFilesSync proto = new CSVFilesSync();
								proto = (CSVFilesSync)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(CSVFilesSync));
							}
						}
					}
					else if (container.name[i].Equals("UserList"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								UserList proto = new UserList();
								proto = (UserList)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(UserList));
								// The user list is a single comma-separated string. It is stored
								// sorted.
								string[] usersTemp = proto.users.Split(',');
								Array.Sort(usersTemp);
								GVar.Instance.debugAvailableEnemies = new List<string>(usersTemp);
							}
						}
					}
					else if (container.name[i].Equals("UserData") || container.name[i].Equals("UserInfo"))
					{
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
								UserInfo proto = new UserInfo();
								proto = (UserInfo)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(UserInfo));
								Debug.Log("Userdata received: " + GVar.Instance.user.userID + "," + proto.id);
								

                                if (PaySDK.isReload)
                                {
                                    PaySDK.isReload = false;
                                }
								// Alliance and war data are applied only when the info is about
								// this player and the player is not visiting. Info about other
								// players goes to enemyOrVisitPlayerInfo.
								if (GVar.Instance.user.userID == proto.id && GVar.Instance.playerMap.GetCurrentMapMode() != PlayerMap.MapMode.VisitHq)
								{
                                    GVar.Instance.user.allianceId = proto.allianceID;
                                    GVar.Instance.user.allianceStatus = proto.allianceStatus;
                                    // allianceId 0 means no alliance, so the member count and name
                                    // are cleared, including on the proto that is handed to the
                                    // GUI.
                                    if (GVar.Instance.user.allianceId == 0)
                                    {
                                        GVar.Instance.user.allianceMemberCount = 0;
										proto.allianceName = string.Empty;
										GVar.Instance.user.allianceName = string.Empty;
                                    }

                                    // The popup is shown only when the server's war id is newer
                                    // than the stored one. The id is stored right after, so the
                                    // same war never shows the popup twice.
                                    if (proto.isWarMaster && GVar.Instance.user.previousScheduledWarId < proto.previousScheduledWarId)
                                    {
                                        Debug.Log("Server says I am a new warmaster");
                                        Debug.Log(GVar.Instance.user.previousScheduledWarId + "   " + proto.previousScheduledWarId);
                                        ServerGUIBridge.showWarMasterPopup = true;
                                    }

                                    GVar.Instance.user.previousScheduledWarId = proto.previousScheduledWarId;
                                    ServerGUIBridge.playerAndAllianceInfo = proto;
                                    ServerGUIBridge.CallPlayerAndAllianceInfoReceived();
								}
                                else if (GVar.Instance.user.userID != proto.id && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.VisitHq)
                                {
                                    ServerGUIBridge.enemyOrVisitPlayerInfo = proto;
                                }
                                else if (GVar.Instance.user.userID != proto.id && GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.EnemyHq)
                                {
                                    ServerGUIBridge.enemyOrVisitPlayerInfo = proto;
                                }
								
							}
						}
					}
					else if (container.name[i].Equals("LeaveAlliance"))
					{
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
                                // Leaving clears all local alliance state and both war ids. -1 is
                                // the "no war" value used throughout.
                                GVar.Instance.user.allianceId = 0;
								GVar.Instance.user.allianceMemberCount = 0;
								GVar.Instance.user.allianceName = string.Empty;
								GVar.Instance.user.allianceBannerNumber = 0;
								GVar.Instance.user.allianceFrameNumber = 0;
								ServerGUIBridge.CallPlayerAllianceChanged();
								
								GVar.Instance.user.previousAllianceWarId = -1;
								GVar.Instance.user.allianceWarId = -1;
								
								if (allianceChatMessagesList != null) { allianceChatMessagesList.Clear(); }
								if (ChatSubMenu.allianceChatMessageContents != null) { ChatSubMenu.allianceChatMessageContents.Clear(); }
							}
						}
					}
					else if (container.name[i].Equals("ListAlliances"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								AllianceListMessage proto = new AllianceListMessage();
								proto = (AllianceListMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(AllianceListMessage));
								ServerGUIBridge.allianceListMessage = proto;
								ServerGUIBridge.CallJoinableAllianceListUpdated();
							}
						}
					}
					else if (container.name[i].Equals("ListAllianceUsers"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								AllianceUsersUpdate7 proto = new AllianceUsersUpdate7();
								proto = (AllianceUsersUpdate7)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(AllianceUsersUpdate7));
								ServerGUIBridge.allianceUsers = proto;
								ServerGUIBridge.CallAllianceListPlayersUpdated();
							}
						}
					}
					else if (container.name[i].Equals("JoinAlliance"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								ListByID proto = new ListByID();
								proto = (ListByID)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(ListByID));
								Debug.Log("JOIN ALLIANCE: " + proto.id);
								// Only the alliance id and the war ids are set here. The name,
								// member count and flags are set by the MyAllianceData handler.
								GVar.Instance.user.allianceId = proto.id;
								
                                GVar.Instance.user.previousAllianceWarId = -1;
							    GVar.Instance.user.allianceWarId = -1;
								
								ServerGUIBridge.CallPlayerAllianceChanged();
							}
						}
					}
					else if (container.name[i].Equals("GetAllianceData"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								GetAllianceData proto = new GetAllianceData();
								proto = (GetAllianceData)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(GetAllianceData));
								ServerGUIBridge.allianceData = proto;
								ServerGUIBridge.CallPlayerAllianceDataUpdated();
							}
						}
					}
					else if (container.name[i].Equals("MyAllianceData"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								GetAllianceData proto = new GetAllianceData();
								proto = (GetAllianceData)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(GetAllianceData));
								Debug.Log("Set member count to: " + proto.memberCount);
								GVar.Instance.user.allianceMemberCount = proto.memberCount;
								GVar.Instance.user.allianceName = proto.name;
								GVar.Instance.user.allianceBannerNumber = proto.flagBanner;
								GVar.Instance.user.allianceFrameNumber = proto.flagFrame;
								ServerGUIBridge.allianceData = proto;
								ServerGUIBridge.CallPlayerAllianceDataUpdated();
								// The join bonus is requested only while it has not been
								// collected.
								if (!GVar.Instance.user.allianceJoinBonusGot)
									GVar.Instance.user.getAllianceJoinBonus = true;
							}
						}
					}
					else if (container.name[i].Equals("CreateAlliance"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								ListByID proto = new ListByID();
								proto = (ListByID)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(ListByID));
								Debug.Log("CREATE ALLIANCE: " + proto.id);
								// Unlike JoinAlliance, creating an alliance leaves both war ids as
								// they are.
								GVar.Instance.user.allianceId = proto.id;
								ServerGUIBridge.CallPlayerAllianceChanged();
							}
						}
					}
					else if (container.name[i].Equals("RequestAllianceTopList"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								AllianceListMessage proto = new AllianceListMessage();
								proto = (AllianceListMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(AllianceListMessage));
								// ListAlliances and both top-list replies all write
								// allianceListMessage, so the GUI reads whichever of them arrived
								// last.
								ServerGUIBridge.allianceListMessage = proto;
								ServerGUIBridge.CallAlliancesTopListUpdated();
							}
						}
					}
					else if (container.name[i].Equals("RequestWarTopList"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								AllianceListMessage proto = new AllianceListMessage();
								proto = (AllianceListMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(AllianceListMessage));
								ServerGUIBridge.allianceListMessage = proto;
								ServerGUIBridge.CallAlliancesTopListUpdated();
							}
						}
					}
					else if (container.name[i].Equals("SearchAllianceAction"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								AllianceListMessage proto = new AllianceListMessage();
								proto = (AllianceListMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(AllianceListMessage));
								ServerGUIBridge.searchAllianceListMessage = proto; 
								ServerGUIBridge.CallSearchAllianceListUpdated();
							}
						}
					}
					else if (container.name[i].Equals("InitEnemySync"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								InitEnemySync proto = new InitEnemySync();
								proto = (InitEnemySync)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(InitEnemySync));
								// Only the server's initEnemyTime is taken from this message.
								GVar.Instance.initEnemyTime = proto.initEnemyTime;
							}
						}
					}
					else if (container.name[i].Equals("ChatMessage"))
					{
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
						        ChatMessage proto = new ChatMessage();
								proto = (ChatMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(ChatMessage));
								Debug.Log("Chat message: " + proto.name + ":" + proto.id + " Alliance: " + proto.allianceId + ": " + proto.message);
                                // Each message also becomes the quick-chat preview, so when a
                                // frame holds several, the last one is shown.
                                newChatMessages.Add(proto);
								
                                ControllerHelper.inGameGUIController.QuickChatMessage = proto;
                                ControllerHelper.inGameGUIController.NewQuickMsg = true;
							}
						}
					}
					else if (container.name[i].Equals("GetAllianceChatMessages"))
					{
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
                                GetAllianceChatMessages proto = new GetAllianceChatMessages();
								proto = (GetAllianceChatMessages)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(GetAllianceChatMessages));
								// The list is replaced rather than appended to. The first
								// comma-separated field of each message string is parsed as its
								// time and converted to UTC, and a malformed field throws out of
								// the whole frame.
								allianceChatMessagesList = new List<AllianceChatMessageItem>();
								if (proto.messages != null && proto.messages.Length > 0)
								{
									for (int j = 0; j < proto.messages.Length; j++)
									{
                                        ChatMessage chatMessage = new ChatMessage(proto.messages[j]);
										
										string[] fields = proto.messages[j].Split(',');
                                        // DateTime.Parse follows the device's current culture, and
                                        // ToUniversalTime treats a time with unspecified kind as
                                        // local time.
                                        DateTime messageTime = DateTime.Parse(fields[0]).ToUniversalTime();
										
										allianceChatMessagesList.Add(new AllianceChatMessageItem(chatMessage, messageTime));
									}
									// The unread count and the preview are updated only when the
									// reply has messages; an empty reply empties the list but
									// keeps the previous count and preview.
									newAllianceChatMessagesAmount = proto.newMessagesAmount;
                                    // The last entry in the array is taken as the newest message
                                    // for the quick-chat preview.
                                    ControllerHelper.inGameGUIController.QuickChatMessageAlliance = new ChatMessage(proto.messages[proto.messages.Length - 1]);
                                    ControllerHelper.inGameGUIController.NewAllianceQuickMsg = true;
								}
							}
						}
					}
					else if (container.name[i].Equals("GetAllianceBoardMessages"))
					{
						if (sendActionsToServer)
						{
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
								AllianceBoardMessages proto = new AllianceBoardMessages();
								proto = (AllianceBoardMessages)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(AllianceBoardMessages));
								
								try
								{
									if (proto != null)
									{
										if (proto.timeStamps != null)
										{
											// The board message fields arrive as parallel arrays
											// indexed by timeStamps. Any shorter array throws,
											// which the catch below turns into a log line, but the
											// GUI callback still fires.
											ServerGUIBridge.allianceBoardMessages = new AllianceBoardMessageItem[proto.timeStamps.Length];
											for (int j = 0; j < proto.timeStamps.Length; j++)
											{
												ServerGUIBridge.allianceBoardMessages[j] = new AllianceBoardMessageItem(
                                                    proto.posterIds[j],
                                                    proto.posterAllianceStatuss[j],
                                                    proto.posterNames[j],
                                                    proto.messageTopics[j],
                                                    proto.messageContents[j],
                                                    proto.timeStamps[j],
                                                    0);
											}
											
											// Only a non-empty board passes its current timestamps
											// to RemoveOldBoardReadTimeStamps on the user object.
											if (proto.timeStamps.Length > 0)
												GVar.Instance.user.RemoveOldBoardReadTimeStamps(new List<long>(proto.timeStamps));
											
											// The messages are sorted newest first by timestamp.
											Array.Sort(ServerGUIBridge.allianceBoardMessages, (x,y) => y.timeStamp.CompareTo(x.timeStamp));
										}
										else
										{
											// A reply with no timestamps clears the board, while
											// the topic below is still set.
											ServerGUIBridge.allianceBoardMessages = null;
										}
										
										ServerGUIBridge.allianceBoardTopic = proto.mainTopic;
									}
								}
								catch (Exception)
								{
									Debug.Log("Couldn't read alliance board data");
								}
								
								ServerGUIBridge.CallBoardMessagesReceived();
							}
						}
					}
					else if (container.name[i].Equals("TopListAction"))
					{
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
								TopListAction proto = new TopListAction();
								proto = (TopListAction)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(TopListAction));
								List<TopListItem> tempList = new List<TopListItem>();
						        // These are parallel arrays sized by names. Every other array must
						        // have at least as many entries.
						        for (int j = 0; j < proto.names.Length; j++)
						        {
						            tempList.Add(new TopListItem(proto.ids[j], proto.names[j], proto.battleRanks[j], proto.allianceIds[j], 
                                        proto.levels[j], proto.warMasters[j], proto.allianceNames[j], proto.allianceStatuses[j], 
                                        proto.allianceFrames[j], proto.allianceBanners[j]));
						        }
								// An empty names array produces an empty top list, and the GUI
								// callback still fires.
								ServerGUIBridge.topList = tempList.ToArray();
								
								ServerGUIBridge.CallPlayersTopListUpdated();
							}
						}
					}
					else if (container.name[i].Equals("OwnRankInToplist"))
					{
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
								Command proto = new Command();
								proto = (Command)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(Command));
								// The Command type is reused here, and only its parameter, the
								// player's own position, is read.
								ServerGUIBridge.myPosition = proto.parameter;
								ServerGUIBridge.CallPlayerRankReceived();
							}
						}
					}
					else if (container.name[i].Equals("WarInfo"))
					{
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
						        WarInfo proto = new WarInfo();
								proto = (WarInfo)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(WarInfo));
								Debug.Log("Set War id: " + proto.warId);
						        GVar.Instance.user.allianceWarId = proto.warId;
							}
						}
					}
					else if (container.name[i].Equals("GetWarInfo"))
					{
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
						        GetWarInfo proto = new GetWarInfo();
								proto = (GetWarInfo)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(GetWarInfo));
						        // Here the GUI callback runs before the war end and start times
						        // are stored, so a handler that reads them sees the values from
						        // before this message; GetPreviousWarInfo stores them first.
						        ServerGUIBridge.warInfo = proto;
						        ServerGUIBridge.CallWarInfoReceived();
						        GVar.Instance.user.currentWarEndTime = proto.currentWarEndTime;
						        GVar.Instance.user.nextWarStartTime = proto.nextWarStartTime;
						
							}
						}
					}
					else if (container.name[i].Equals("GetPreviousWarInfo"))
					{
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
						        GetWarInfo proto = new GetWarInfo();
								proto = (GetWarInfo)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(GetWarInfo));
                                GVar.Instance.user.currentWarEndTime = proto.currentWarEndTime;
                                GVar.Instance.user.nextWarStartTime = proto.nextWarStartTime;
						        ServerGUIBridge.warInfo = proto;
						        ServerGUIBridge.CallWarInfoReceived();
							}
						}
					}
					else if (container.name[i].Equals("WarEnded"))
					{
                        // WarEnded and WarStarted are applied even when sendActionsToServer is
                        // false.
                        Console.WriteLine("War ended");
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
						        GetWarInfo proto = new GetWarInfo();
								proto = (GetWarInfo)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(GetWarInfo));
                                // The finished war id moves into previousAllianceWarId, and the
                                // current id and league are reset to -1.
                                GVar.Instance.user.previousAllianceWarId = GVar.Instance.user.allianceWarId;
                                GVar.Instance.user.allianceWarId = -1;
                                GVar.Instance.user.currentWarLeague = -1;
						        ServerGUIBridge.warEndedInfo = proto;
						        ServerGUIBridge.CallWarEnded();
                                GVar.Instance.user.currentWarEndTime = proto.currentWarEndTime;
                                GVar.Instance.user.nextWarStartTime = proto.nextWarStartTime;

						    }
					}
					else if (container.name[i].Equals("WarStarted"))
					{
                        Console.WriteLine("War started");
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
						        GetWarInfo proto = new GetWarInfo();
								proto = (GetWarInfo)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(GetWarInfo));
						        GVar.Instance.user.allianceWarId = proto.warId;
                                // The war id and league come straight from the message, and a
                                // later WarEnded sets both back to -1.
                                GVar.Instance.user.currentWarLeague = proto.league;
						        ServerGUIBridge.warStartedInfo = proto;
						        ServerGUIBridge.CallWarStarted();
                                GVar.Instance.user.currentWarEndTime = proto.currentWarEndTime;
                                GVar.Instance.user.nextWarStartTime = proto.nextWarStartTime;

						    }
					}
                    else if (container.name[i].Equals("CannotJoinAllianceDuringWar"))
                    {
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
								Command proto = new Command();
								proto = (Command)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(Command));
                                Debug.Log("Cannot join alliance during war");
                                // A flag for the GUI; nothing in this class clears it.
                                ServerGUIBridge.allianceJoinFailedBecauseAllianceInWar = true;
							}
						}
					}
					else if (container.name[i].Equals("NewFirstGiftBag"))
					{
						// Gift bags, layout seeds, donations, country code, offers, video resets,
						// announcements, blueprint seeds, daily missions and the third-party
						// logins below are applied whatever sendActionsToServer holds.
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							GiftBagMessage proto = new GiftBagMessage();
							proto = (GiftBagMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(GiftBagMessage));
							if (proto != null)
							{
								GVar.Instance.user.firstGiftBag = proto.giftBag;
							}
						}
					}
					else if (container.name[i].Equals("NewSecondGiftBag"))
					{
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							GiftBagMessage proto = new GiftBagMessage();
							proto = (GiftBagMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(GiftBagMessage));
							if (proto != null)
							{
								GVar.Instance.user.secondGiftBag = proto.giftBag;
							}
						}
					}
					else if (container.name[i].Equals("NewBaseLayoutRandomSeeds"))
					{
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							BaseLayoutRandomSeedsMessage proto = new BaseLayoutRandomSeedsMessage();
							proto = (BaseLayoutRandomSeedsMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(BaseLayoutRandomSeedsMessage));
							if (proto != null)
							{
								Debug.Log("Got base layout random seeds. count:" + proto.randomSeeds.Length);
								// The seeds are copied into a new list, which replaces the
								// previous one.
								GVar.Instance.user.baseLayoutRandomSeeds = new List<int>(proto.randomSeeds);
							}
						}
					}
					else if (container.name[i].Equals("DonateTroopsResults"))
					{
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							Debug.Log("Donate troops result received");
							DonateTroopsAction proto = new DonateTroopsAction();
							proto = (DonateTroopsAction)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(DonateTroopsAction));
							if (proto != null)
							{
								Debug.Log("Valid result");
								// A negative receiverUserId is the server's failure marker for a
								// donation.
								if (proto.receiverUserId < 0)
								{
									Debug.Log("Donate failed!");
									ServerGUIBridge.donationFailed = true;
								}
								else
								{
									Debug.Log("Donate success. Remove slot: " + proto.unitSlot);
									ServerGUIBridge.donateSucceeded = true;
									ServerGUIBridge.donateUnitSlot = proto.unitSlot;
                                    GVar.Instance.achievementAgent.AddXToAchievement(AchievementType.GreatAlly, donatedTroopValue);
								}
							}
						}
					}
					else if (container.name[i].Equals("TroopDonationReceived"))
					{
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							Debug.Log("Troop donation received!");
							DonateTroopsAction proto = new DonateTroopsAction();
							proto = (DonateTroopsAction)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(DonateTroopsAction));
							if (proto != null)
							{
								Debug.Log("Valid result");
								ServerGUIBridge.troopDonationData = proto;
                                
                                // The request slot is switched to the received state before its
                                // unit type and levels are filled in from the message.
                                GVar.Instance.playerBase.requestUnitSlot.SetRequestState(global::Base.RequestUnitSlot.RequestState.RequestReceived);
                                GVar.Instance.playerBase.requestUnitSlot.unitType = (UnitBase.UnitType)proto.unitType;
                                GVar.Instance.playerBase.requestUnitSlot.damageLevel = proto.damageLevel;
                                GVar.Instance.playerBase.requestUnitSlot.healthLevel = proto.healthLevel;
                                GVar.Instance.playerBase.requestUnitSlot.sizeLevel = proto.sizeLevel;
                                // New unit ids are reserved for every slot the donated unit
                                // occupies at its size level. They are reported back to the server
                                // in the next batch.
                                byte sizeInSlots = GVar.Instance.GetUnitSizeAtLevel(GVar.Instance.playerBase.requestUnitSlot.unitType, proto.sizeLevel);
                                List<int> ourTempIds = new List<int>(GVar.Instance.playerBase.GetNextXUnitIdsAndIncreaseAfter(sizeInSlots));
                                GVar.Instance.playerBase.requestUnitSlot.SetIds(ourTempIds); 
                                troopDonateReceived = true;
                                // The queued ids go out in the batch that OnBeginRead sends right
                                // after this frame has been processed.
                                AddContainer("DonateTroopsIds", SerializeContainer(new DonateTroopsIdsMessage(ourTempIds.ToArray())));
								Debug.Log("Troops donation got: " + (UnitBase.UnitType)proto.unitType + ": " + proto.sizeLevel + "," + proto.damageLevel + "," + proto.healthLevel);
							}
						}
					}
					else if (container.name[i].Equals("EnemyBuildingInfo"))
					{
						if (sendActionsToServer)
						{
							using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
							{
								OutOfSyncMessage proto = new OutOfSyncMessage();
								proto = (OutOfSyncMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(OutOfSyncMessage));
								enemyBuildingResourcesServer = proto.message;
							}
						}
					}
					else if (container.name[i].Equals("GeneratedDestroyables"))
					{
						if (sendActionsToServer)
						{
							using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
							{
								GeneratedDestroyablesMessage proto = new GeneratedDestroyablesMessage();
								proto = (GeneratedDestroyablesMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(GeneratedDestroyablesMessage));
								// A message with no ids leaves the previous newDestroyablesMessage
								// in place.
								if (proto.ids != null && proto.ids.Length > 0)
								{
									Debug.Log("New destroyables generated!");
									ServerGUIBridge.newDestroyablesMessage = proto;
								}
							}
						}
					}
					else if (container.name[i].Equals("InAppPurchase"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
                                InAppPurchasMessage proto = new InAppPurchasMessage();
                                proto = (InAppPurchasMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(InAppPurchasMessage));
								// For this purchase type the result is only logged; no state
								// changes here.
								if (proto.success)
								{
									Debug.Log("Successfull in-app purchase!");
								}
								else
								{
									Debug.Log("Purchase failed!");
								}
							}
						}
					}
					else if (container.name[i].Equals("GooglePlayPurchase"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
                                InAppPurchaseMessageGooglePlay proto = new InAppPurchaseMessageGooglePlay();
                                proto = (InAppPurchaseMessageGooglePlay)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(InAppPurchaseMessageGooglePlay));
								if (proto.success)
								{
									Debug.Log("Successfull Google Play purchase!");
								}
								else
								{
                                    // The failure is passed to IAPAgent with the item id and the
                                    // verificationServerConnectionFailed flag from the message.
                                    IAPAgent.OurServerValidationFailed(proto.itemID, proto.verificationServerConnectionFailed);

									Debug.Log("Google Play purchase failed!");
								}
							}
						}
					}
                    else if (container.name[i].Equals("IapServerAvailable"))
                    {
                        if (sendActionsToServer)
                        {
                            // These two entries are handled by name alone; their payloads are
                            // never read.
                            IAPAgent.StartPurchaseAfterServerOk();
                        }
                    }
                    else if (container.name[i].Equals("IapServerNotAvailable"))
                    {
                        if (sendActionsToServer)
                        {
                            IAPAgent.DontStartPurchaseAfterServerFail();
                        }
                    }
					else if (container.name[i].Equals("DifferentGameFoundWithGameCenterID"))
					{
                        if (sendActionsToServer)
                        {
                            using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                            {
                                GameCenterIDMessage proto = new GameCenterIDMessage();
                                proto = (GameCenterIDMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(GameCenterIDMessage));
								// No account switch happens here; the new ids are left in
								// ServerGUIBridge for the GUI to act on.
								Debug.Log("Different game found with my game center id. New userID: " + proto.newUserId);
								ServerGUIBridge.differentGameCenterGameFound = true;
								ServerGUIBridge.differentGameCenterGameUserId = proto.newUserId;
                         		ServerGUIBridge.differentGameCenterGameAdditionalId = proto.newAdditionalId;
							}
						}
					}
					else if (container.name[i].Equals("FriendsData"))
					{
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
						        Debug.Log("Received friends data");
						        FriendsData proto = new FriendsData();
						        proto = (FriendsData)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(FriendsData));                        
						        ServerGUIBridge.friendsData = proto;
						        ServerGUIBridge.CallFriendsListReceived();
						    }
						}
					}
					else if (container.name[i].Equals("PublicDnsMessage"))
					{
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
						        PublicDnsMessage proto = new PublicDnsMessage();
						        proto = (PublicDnsMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(PublicDnsMessage));
                                Debug.Log("Received dns: " + proto.publicDns);
                                // Stored for the next Connect(true) and has no effect on the
                                // current connection.
                                reconnectDns = proto.publicDns;
						    }
						}
					}
                    else if (container.name[i].Equals("Command"))
                    {
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
						        Command proto = new Command();
						        proto = (Command)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(Command));
                                Debug.Log("Received command: " + proto.name);
                                if (proto.name.Equals("AdditionalReward"))
                                {
                                    // Only the AdditionalReward command is acted on, and its
                                    // parameter is given to the player as that many medals.
                                    GVar.Instance.user.GiveResource(new GameResource(proto.parameter, GameResource.ResourceType.Medals));
                                }
						    }
						} 
					}
					else if (container.name[i].Equals("CountryCode"))
					{
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							ClientIPMessage proto = new ClientIPMessage();
							proto = (ClientIPMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(ClientIPMessage));
							Debug.Log("Received country code: " + proto.clientIP);
							// ClientIPMessage is reused here, and its clientIP field carries the
							// country code.
							GVar.Instance.user.countryCode = proto.clientIP;
						}
					}
                    else if (container.name[i].Equals("SpecialOfferMessage"))
					{
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							SpecialOfferMessage proto = new SpecialOfferMessage();
							proto = (SpecialOfferMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(SpecialOfferMessage));
							Debug.Log("Received Special offer: " + proto.offerId + ", " + proto.hoursValid + "," + proto.offerStartTime);
                            // While the RechargeDouble promotion is enabled, an incoming special
                            // offer is ignored entirely.
                            if (!PaySDK.isPromotionEnable(PaySDK.Promotion.RechargeDouble))
                            {
                                GVar.Instance.user.currentSpecialOfferId = proto.offerId;
                                GVar.Instance.user.currentSpecialOfferLengthHours = proto.hoursValid;
                                GVar.Instance.user.currentSpecialOfferStartTime = proto.offerStartTime;
                                ServerGUIBridge.showDiscountPopup = true;
                            }
						}
					} 
                    else if (container.name[i].Equals("ResetVideosWatched"))
                    {
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							Debug.Log("Reset videos watched");
							Command proto = new Command();
							proto = (Command)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(Command));
				            GVar.Instance.user.videosWatchedToday = 0;
						}
                    }
                    else if (container.name[i].Equals("AnnouncementsMessage"))
                    {
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							Debug.Log("Got new announcements");
							AnnouncementsMessage proto = new AnnouncementsMessage();
							proto = (AnnouncementsMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(AnnouncementsMessage));
							if (proto != null)
							{
								// AnnouncementsMessage and LatestAnnouncements both replace
								// newsMessage, while GetUpdataNews writes newsAnnouncements
								// instead.
								ServerGUIBridge.newsMessage = proto;
							}
                        } 
                    }
                    else if (container.name[i].Equals("LatestAnnouncements"))
                    {
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							Debug.Log("Got new announcements (NEWS)");
							AnnouncementsMessage proto = new AnnouncementsMessage();
							proto = (AnnouncementsMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(AnnouncementsMessage));
							if (proto != null)
							{
								ServerGUIBridge.newsMessage = proto;
							}
                        } 
                    }
                    else if (container.name[i].Equals("BlueprintRandomSeed"))
                    {
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							Debug.Log("Got Blueprint random seed");
							BlueprintRandomSeed proto = new BlueprintRandomSeed();
							proto = (BlueprintRandomSeed)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(BlueprintRandomSeed));
							if (proto != null)
							{
                                GVar.Instance.battleController.InitBlueprintRandom(proto.seed);
							}
                        } 
                    }
                    else if (container.name[i].Equals("NewDailyMissions"))
                    {
                        using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                        {
                            DailyMissionsMessage proto = new DailyMissionsMessage();
                            proto = (DailyMissionsMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(DailyMissionsMessage));
                            if (proto != null)
                            {
                                List<DailyMissionTask> tempTaskList = new List<DailyMissionTask>();
                                for (int j = 0; j < proto.taskTypes.Length; j++)
                                {
                                    // taskTypes and taskCounters are parallel arrays sized by
                                    // taskTypes, and every task receives the message's single
                                    // hqLevel.
                                    tempTaskList.Add(new DailyMissionTask((DailyMissionType)proto.taskTypes[j], proto.hqLevel, proto.taskCounters[j]));
                                }
                                GVar.Instance.user.currentDailyMissionTasks = tempTaskList;
                                GVar.Instance.user.currentDailyMissionState = DailyMissionsState.MissionsGenerated;
                                GVar.Instance.user.allDailyMissionsCompletedBlueprintReward = (BlueprintType)proto.allCompletedRewardBlueprintType;
                                ServerGUIBridge.CallDailyMissionsReceived();
                            }
                        }
                    }
                    else if (container.name[i].Equals("InAppPurchaseAndroid"))
                    {
						if (sendActionsToServer)
						{
						    using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						    {
						        InAppPurchaseAndroid proto = new InAppPurchaseAndroid();
						        proto = (InAppPurchaseAndroid)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(InAppPurchaseAndroid));             

								Debug.Log("yyyyyyyyyyyyyy  InAppPurchaseAndroid " + proto.reason
                            		+ "\nchannelid="+proto.channelid 
                            		+ " ; isSpecialOfferPurchase=" + proto.isSpecialOfferPurchase 
                            		+ " ; itemID=" + proto.itemID 
                            		+ " ; purchaseData=" + proto.purchaseData 
                            		+ " ; reason=" + proto.reason
                            		+ " ; signature=" + proto.signature
                            		+ " ; success=" + proto.success
                            		+ " ; timestamp=" + proto.timestamp
                            		+ " ; verificationServerConnectionFailed=" + proto.verificationServerConnectionFailed);

                                // Reasons 1 and 2 validate the purchase and drop its pending pay
                                // id. Reason 2 is skipped when purchaseData is still in
                                // PaySDK.list. Reason 3 only drops the id. Reason 9999 uses the
                                // newer success path, and every other value is ignored.
                                switch (proto.reason)
                                {
                                    case -1:
                                        break;
                                    case 1:
                                        IAPAgent.OurServerValidationSuccess(proto);
                                        PaySDK.removePayID(proto.purchaseData);
                                        break;
                                    case 2:
                                        if (!PaySDK.list.Contains(proto.purchaseData))
                                        {
                                            IAPAgent.OurServerValidationSuccess(proto);
                                            PaySDK.removePayID(proto.purchaseData);
                                        }
                                        break;
                                    case 3:
                                        PaySDK.removePayID(proto.purchaseData);
                                        break;
                                    case 9999:
                                        IAPAgent.OurServerValidationSuccessNew(proto);
                                        break;
                                }
							}
						}
                    }
                    else if (container.name[i].Equals("ProtoUCLogin"))
                    {
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							ProtoUCLogin proto = new ProtoUCLogin();
							proto = (ProtoUCLogin)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(ProtoUCLogin));
							// Each third-party login reply replaces the user and additional ids
							// both in GVar and in PaySDK. bReciveUC tells callers waiting after a
							// send... call that the reply has arrived.
							if (proto != null)
							{
                                GVar.Instance.userId = proto.userId;
                                GVar.Instance.additionalId = proto.additionalId;
                                PaySDK.userID = proto.userId;
                                PaySDK.addtionalID = proto.additionalId;
                                bReciveUC = true;
							}
                        } 
                    }
                    else if (container.name[i].Equals("ProtoDLLogin"))
                    {
                        using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                        {
                            ProtoDLLogin proto = new ProtoDLLogin();
                            proto = (ProtoDLLogin)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(ProtoDLLogin));
                            if (proto != null)
                            {
                                GVar.Instance.userId = proto.userId;
                                GVar.Instance.additionalId = proto.additionalId;
                                PaySDK.userID = proto.userId;
                                PaySDK.addtionalID = proto.additionalId;
                                bReciveUC = true;
                            }
                        } 
                    }
                    else if (container.name[i].Equals("ProtoThirdLogin"))
                    {
                        using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
                        {
                            ProtoThirdLogin proto = new ProtoThirdLogin();
                            proto = (ProtoThirdLogin)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(ProtoThirdLogin));
                            if (proto != null)
                            {
                                // Besides the ids, this reply also stores the account id and token
                                // in PaySDK and sets bSetAccessID.
                                GVar.Instance.userId = proto.userId;
                                GVar.Instance.additionalId = proto.additionalId;
                                PaySDK.userID = proto.userId;
                                PaySDK.addtionalID = proto.additionalId;
                                PaySDK.AccessID = proto.accountId;
                                PaySDK.Token = proto.token;
                                bReciveUC = true;
                                bSetAccessID = true;
                            }
                        }
                    }
                    else if (container.name[i].Equals("GetUpdataNews"))
                    {
						using (var memoryStreamForMessage = new MemoryStream(container.data[i]))
						{
							Debug.Log("Got new announcements (NEWS)");
							AnnouncementsMessage proto = new AnnouncementsMessage();
							proto = (AnnouncementsMessage)protoBuffer.Deserialize(memoryStreamForMessage, proto, typeof(AnnouncementsMessage));
							if (proto != null)
							{
								ServerGUIBridge.newsAnnouncements = proto;
							}
                        } 
                    }
					else
					{
						// Names with no handler are logged, and the loop continues with the next
						// entry.
						Debug.Log("other message?");
                    }
                }
            }
		}
    }

    /// <summary>
    /// Serializes any message into an array sized exactly to the written bytes. It is used both for
    /// single entry payloads and for the outer Container, which therefore carries its entries as
    /// nested byte arrays.
    /// </summary>
    private static byte[] SerializeContainer(object c)
    {
        lock (netClientLock)
        {
            byte[] serialized = null;
            using (MemoryStream serializeStream = new MemoryStream())
            {
                protoBuffer.Serialize(serializeStream, c);
                // Only the serialized bytes, up to Position, are copied. GetBuffer can be longer
                // than the data written.
                serialized = new byte[serializeStream.Position];
                byte[] buffer = serializeStream.GetBuffer();
                Array.Copy(buffer, serialized, serialized.Length);
            }

            return serialized;
        }
    }
    
    /// <summary>
    /// Sends every pending action as one frame and then moves those entries into the backups. It
    /// runs after each received frame and whenever a caller asks for an immediate send. When
    /// nothing is queued and no sync is added, an empty Container still goes out.
    /// </summary>
    private static void SendContainer()
    {
        lock (netClientLock)
        {
            try
            {
				if (disconnected)
					return;
				
				// While a reconnect is in progress and no sync has confirmed it, nothing is sent
				// and the queue is kept as it is.
				if (reconnecting && !justReconnected)
				{
					Debug.Log("Don't send yet, reconnecting...");
					return;
				}
				// There is at most one sync per batch. A sync already in the queue, for example
				// one put back from backups, is not duplicated.
				bool syncFound = false;
				foreach (string name in containerNames)
				{
					if (name == "sync")
					{
						syncFound = true;
					}
				}
				// The sync carries the current resources, the unit count and the receipts from the
				// last server sync. It is what keeps both sides' states compared.
				if (!syncFound && GVar.Instance.isPlaying && !PaySDK.isReload)
				{
		            // The sync reports coins, supplies, medals and the number of base units, with
		            // 0 as its first field, the game clock and the last activity time.
		            SyncConnection sync = new SyncConnection(0, GVar.Instance.user.coins,
		                GVar.Instance.user.supplies, GVar.Instance.user.medals, GVar.Instance.playerBase.baseUnits.Count, returnReceipts, GVar.Instance.timestamp, 
                        UserActiveCheck.lastActivityTime);
		            AddContainer("sync", SerializeContainer(sync));
				}
				
		        MemoryStream memoryStream = new MemoryStream();
		        BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
				int datasLength = containerDatas.Count;
				// The ArrayList is copied in queue order, so index i of datas lines up with index
				// i of the name and order-number arrays.
				byte[][] datas = new byte[datasLength][];
				int count = 0;
				foreach (byte[] containerData in containerDatas)
				{
					datas[count] = containerData;
					count += 1;	
				}
				Container tempContainer = new Container(containerNames.ToArray(), datas, containerOrderNumbers.ToArray());

		        byte[] dataArray = SerializeContainer(tempContainer);
		        // The frame is an Int32 length followed by the serialized Container, which is the
		        // same layout OnBeginRead expects.
		        binaryWriter.Write(dataArray.Length);
		        binaryWriter.Write(dataArray);
				
		        // read is true and blocking false, so only the first chunk is written now and the
		        // rest follows in OnBeginWrite or in the next send.
		        SendStream(memoryStream, true, false);
            }
            catch (Exception e)
            {
				Debug.Log("Error sending message to server! " + e.Message);
			}
			
			// Mark containers to backup
			for (int j = 0; j < containerNames.Count; j++)
			{
			    // This runs even when the send threw, so a failed batch is still backed up and a
			    // later sync can put it back in the queue. Entries already in the backups, such as
			    // re-queued ones, are skipped by order number, so no order number is backed up
			    // twice.
			    if (!backupContainerOrderNumbers.Contains(containerOrderNumbers[j]))
			    {
			        backupContainerNames.Add(containerNames[j].Clone() as string);
			        byte[] myBytes = containerDatas[j] as byte[];
			        // Array.Clone gives the backup its own byte array, separate from the queued
			        // one.
			        backupContainerDatas.Add(myBytes.Clone() as byte[]);
			        backupContainerOrderNumbers.Add(containerOrderNumbers[j]);
			    }
			}
			
	        // The queue is cleared after backup, so an action lives in only one of the two lists
	        // until a sync puts it back.
	        containerDatas.Clear();
	        containerNames.Clear();
			containerOrderNumbers.Clear();


			
			// A requested stop takes effect after this final send. With isPlaying false, no
			// further syncs are added.
			if (GVar.Instance.requestStopSyncingToServer)
			{
				GVar.Instance.isPlaying = false;
			}
        }   
    }
    
    /// <summary>
    /// Opens a new TcpClient and stream and replaces client and networkStream. The parameter named
    /// reconnecting hides the static field of the same name, so the checks here use the argument.
    /// Any exception makes it return false, and client keeps its previous value if the TcpClient
    /// constructor throws.
    /// </summary>
    public static bool Connect(bool reconnecting)
    {
		lock (netClientLock)
		{
	        try
	        {
				// A reconnect prefers the address the server sent in PublicDnsMessage. A value of
				// one character or less falls back to the normal address.
				if (reconnecting && reconnectDns != null && reconnectDns.Length > 1)
				{
					Debug.Log("Reconnect with dns: " + reconnectDns);
		            client = new TcpClient(reconnectDns, port);
				}
				else
				{
		            client = new TcpClient(GetConnectiomUrl(), port);
				}
	            // Keep-alive lets the operating system probe an idle connection, so a dead peer is
	            // eventually reported as a socket error.
	            client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
	            networkStream = client.GetStream();

				// On reconnect, the read loop is started by SendReconnectMessage instead, after
				// the reconnect request has been written.
				if (!reconnecting)
		            networkStream.BeginRead(received, 0, 4, new AsyncCallback(OnBeginRead), networkStream);
	
				// On a reconnect, the caller refreshes lastSyncTime only after
				// SendReconnectMessage has been sent.
				if (!reconnecting)
					lastSyncTime = DateTime.UtcNow;
	        }
	        catch (ArgumentNullException e)
	        {
	            Debug.Log(("ArgumentNullException: {0}" + e));
				return false;
	        }
	        catch (SocketException e)
	        {
	            Debug.Log(("SocketException: {0}" + e));
				return false;
	        } catch (Exception)
	        {
				return false;
			}
			return true;
		}
    }
	
	/// <summary>
	/// Queues the local CSV hash. A CSVDataUpdate entry coming back is handled in
	/// ProcessIncomingData by CSVCheckAndUpdateFiles.
	/// </summary>
	public static void CheckCsvData(string myCsvDataMD5)
	{
		if (sendActionsToServer)
		{
			CSVDataUpdate proto = new CSVDataUpdate(myCsvDataMD5);
            AddContainer("CSVDataUpdate", SerializeContainer(proto));
		}
	}
    
    /// <summary>
    /// Queues a request for a save by name, with an empty byte array as the data and the current
    /// UTC time. With start false, the request waits for the next SendContainer. loadingMode is set
    /// after any immediate send and stays set until a load reply is applied.
    /// </summary>
    public static void LoadSaveFile(string name, string saveFileName, bool start)
    {
        lock (netClientLock)
        {
            ProtoSaveFile buildLayout = new ProtoSaveFile(name, saveFileName, new byte[0], "2.3.0.0", DateTime.UtcNow);
            AddContainer("load", SerializeContainer(buildLayout));
			if (start)
				SendContainer();
			loadingMode = true;
        }
    }

    public static void LoadSaveFileWithUserId(long userId, string userName, bool sendContainerImmediately, long additionalId,
        DateTime customTimeStamp)
    {
        lock (netClientLock)
        {
			DateTime tempValidTime = DateTime.UtcNow;
			// DateTime.MinValue means "no custom time", so the current UTC time is used.
			if (customTimeStamp != DateTime.MinValue)
			{
				tempValidTime = customTimeStamp;
			}
            ProtoSaveFileWithUserId buildLayout = new ProtoSaveFileWithUserId(userId, userName, new byte[0], "2.3.0.0", tempValidTime, additionalId);
            AddContainer("LoadWithUserId", SerializeContainer(buildLayout));
            GVar.Instance.DebugText("Loading with userId: " + userId);
            if (sendContainerImmediately)
                SendContainer();
			loadingMode = true;
        }
    }
	
	/// <summary>
	/// Unlike the other loaders, this one never sends immediately; the request goes out with the
	/// next SendContainer.
	/// </summary>
	public static void LoadSinglePlayerLevel(string name, string saveFileName, bool start)
	{
		lock (netClientLock)
        {
            ProtoSaveFile buildLayout = new ProtoSaveFile(name, saveFileName, new byte[0], "2.3.0.0", DateTime.UtcNow);
            AddContainer("loadSinglePlayer", SerializeContainer(buildLayout));
			loadingMode = true;
        }	
	}
	
	public static DeviceOS GetCurrentDeviceOs()
	{
		DeviceOS os = DeviceOS.iOS;

		// This always returns Android. The iOS default is overwritten.
		os = DeviceOS.Android;
		
		return os;
	}

	/// <summary>
	/// Building coordinates are bytes, so only positions 0 to 255 can be sent. This sender and most
	/// action senders below stamp the message with GVar.Instance.timestamp, the game clock, not the
	/// wall clock.
	/// </summary>
	public static void SendNewBuildingCommand(int buildingType, byte x, byte y)
	{
		if (sendActionsToServer)
		{
			NewBuildingAction proto = new NewBuildingAction(buildingType, x, y, GVar.Instance.timestamp);
            AddContainer("NewBuildingBuilt", SerializeContainer(proto));	
		}
	}

    /// <summary>
    /// The action enum is sent as its int value.
    /// </summary>
    public static void SendBuildingCommand(int buildingId, BuildingBase.BuildingActions action)
    {
		if (sendActionsToServer)
		{
        	BuildingAction proto = new BuildingAction(buildingId, (int)action, GVar.Instance.timestamp);
        	AddContainer("BuildingAction", SerializeContainer(proto));
		}
    }
    
	public static void SendDestroyableCommand(int destroyableId, DestroyableBase.DestroyableAction action)
	{
		if (sendActionsToServer)
		{
			DestroyableAction proto = new DestroyableAction(destroyableId, (int)action, GVar.Instance.timestamp);
			AddContainer("DestroyableAction", SerializeContainer(proto));			
		}
	}
	
	public static void SendTerrainChangeCommand(Base.TerrainType terrainType)
	{
		if (sendActionsToServer)
		{
			TerrainChangeMessage proto = new TerrainChangeMessage((int)terrainType);
			AddContainer("TerrainChange", SerializeContainer(proto));
		}
	}
    
    /// <summary>
    /// unitType and trainAmount travel as bytes, and the fifth constructor argument is always false
    /// from here.
    /// </summary>
    public static void SendAddUnitCommand(UnitBase.UnitType unitType, byte trainAmount, int buildingId, bool adding)
    {
		if (sendActionsToServer)
		{
        	TrainUnit proto = new TrainUnit((byte)unitType, trainAmount, buildingId, adding, false, GVar.Instance.timestamp);
        	AddContainer("TrainUnit", SerializeContainer(proto));
		}
    }
    
    public static void SendMoveCommand(string moveType, int id, int x, int y)
    {
		if (sendActionsToServer)
		{
        	// The coordinates are narrowed to byte, so only values from 0 to 255 keep their
        	// meaning.
        	MoveAction proto = new MoveAction(moveType, id, (byte)x, (byte)y, GVar.Instance.timestamp);
        	AddContainer("MoveAction", SerializeContainer(proto));		
		}
    }
    
    public static void SendAllocateUnitCommand(byte slot, byte unitType, bool adding)
    {
		if (sendActionsToServer)
		{
        	AllocateUnitAction proto = new AllocateUnitAction(slot, unitType, adding, GVar.Instance.timestamp);
        	AddContainer("AllocateUnitAction", SerializeContainer(proto));
		}
    }
    
    /// <summary>
    /// In ReplayHq nothing is queued, so a replay sends no battle actions; the same check guards
    /// deployment, battle end, generic commands and building attacks.
    /// </summary>
    public static void SendBuildingDamageCommand(int buildingId, int unitId, float damageBonus, BattleCardBase.CardType cardType, float damageReduction, float buildingHpAfterHit)
    {
		if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.ReplayHq)
			return;
		
		if (sendActionsToServer)
		{
			BuildingDamageAction proto = new BuildingDamageAction(buildingId, unitId, damageBonus, (int)cardType, damageReduction, buildingHpAfterHit, GVar.Instance.timestamp);
			AddContainer("BuildingDamageAction", SerializeContainer(proto));
		}
    }

    public static void SendDeployUnitCommand(int slot)
    {
		if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.ReplayHq)
			return;
		
		if (sendActionsToServer)
		{
        	DeployUnitAction proto = new DeployUnitAction(slot, GVar.Instance.timestamp);
        	AddContainer("DeployUnitAction", SerializeContainer(proto));
		}
    }
    
    public static void SendBattleEndCommand()
    {
		if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.ReplayHq)
			return;
		
		if (sendActionsToServer)
		{
        	BattleEndAction proto = new BattleEndAction(GVar.Instance.timestamp);
        	AddContainer("BattleEndAction", SerializeContainer(proto));
		    // Setting reconnectTimer holds off automatic reconnects, because Reconnect and
		    // IsConnected only try one when it is 0 or less.
		    reconnectTimer = 10;
		}
    }

    public static void SendResearchUnitCommand(UnitBase.UnitType unitType, ResearchType researchType)
    {
		if (sendActionsToServer)
		{
			ResearchUnitAction proto = new ResearchUnitAction((int)unitType, (byte)researchType, GVar.Instance.timestamp);
			AddContainer("ResearchUnitAction", SerializeContainer(proto));
		}
    }
    
    /// <summary>
    /// Generic named command with an integer parameter under the Command entry name;
    /// SendRequestLeaveFromAlliance and sendUpdataNews both go through it, so they inherit its
    /// ReplayHq and sendActionsToServer checks.
    /// </summary>
    public static void SendCommand(string command, int parameter = 0)
    {
		if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.ReplayHq)
			return;
		
		if (sendActionsToServer)
		{
	        Command proto = new Command(command, parameter, GVar.Instance.timestamp);
	        AddContainer("Command", SerializeContainer(proto));
		}
    }
	/// <summary>
	/// Same as the overload above, but the command carries the caller's actionTime instead of the
	/// game clock.
	/// </summary>
	public static void SendCommand(string command, DateTime actionTime, int parameter = 0)
	{
		
		if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.ReplayHq)
			return;
		
		if (sendActionsToServer)
		{
			Command proto = new Command(command, parameter,  actionTime);
			AddContainer("Command", SerializeContainer(proto));
		}
	}
	public static void SendFinishUnitTrainingCommand(int buildingId)
	{
		if (sendActionsToServer)
		{
			FinishUnitTrainingAction proto = new FinishUnitTrainingAction(buildingId, GVar.Instance.timestamp);
			AddContainer("FinishUnitTrainingAction", SerializeContainer(proto));
		}
	}

    /// <summary>
    /// The save name is sent without a timestamp.
    /// </summary>
    public static void SendSaveAsCommand(string name)
    {
		if (sendActionsToServer)
		{
        	SaveAsAction proto = new SaveAsAction(name);
        	AddContainer("SaveAsAction", SerializeContainer(proto));
		}
    }

    public static void SendRequestUserInfo()
    {
		if (sendActionsToServer)
		{
        	// Sends a ListByID with id 0 under UserInfo; replies named UserData or UserInfo are
        	// applied by the matching handler in ProcessIncomingData.
        	ListByID userInfoRequest = new ListByID(0);
        	AddContainer("UserInfo", SerializeContainer(userInfoRequest));
		}
    }

    /// <summary>
    /// Queued whether or not sendActionsToServer is true.
    /// </summary>
    public static void SendReserveUnitCommand(int buildingId, int unitType)
    {
        SetReserveUnitAction proto = new SetReserveUnitAction(buildingId, unitType);
        AddContainer("SetReserveUnitAction", SerializeContainer(proto));
    }

    /// <summary>
    /// Takes a snapshot of every building and destroyable position from their map checks into
    /// parallel arrays, where index i of the id, x and y arrays describes one object. Unlike most
    /// senders, it does not check sendActionsToServer.
    /// </summary>
    public static void SendNewLayoutAction(int layoutIndex)
    {
		int buildingCount = GVar.Instance.playerBase.baseBuildings.Count;
		int destroyablesCount = GVar.Instance.playerBase.baseDestroyables.Count;
		
		int[] buildingIds = new int[buildingCount];
		int[] buildingXs = new int[buildingCount];
		int[] buildingYs = new int[buildingCount];
		
		int[] destroyableIds = new int[destroyablesCount];
		int[] destroyableXs = new int[destroyablesCount];
		int[] destroyableYs = new int[destroyablesCount];
		
		
		for (int i = 0; i < buildingCount; i++)
		{
			BuildingBaseMapCheck mapCheck = GVar.Instance.playerBase.baseBuildings[i].GetMapCheck();
			buildingIds[i] = mapCheck.id;
			buildingXs[i] = mapCheck.xPos;
			buildingYs[i] = mapCheck.yPos;
		}
		
		for (int i = 0; i < destroyablesCount; i++)
		{
			DestroyableBaseMapCheck mapCheck = GVar.Instance.playerBase.baseDestroyables[i].GetMapCheck();
			destroyableIds[i] = mapCheck.id;
			destroyableXs[i] = mapCheck.xPos;
			destroyableYs[i] = mapCheck.yPos;
		}
		
        NewLayoutAction proto = new NewLayoutAction(layoutIndex, buildingIds, buildingXs, buildingYs,
			destroyableIds, destroyableXs, destroyableYs);
        AddContainer("NewLayoutAction", SerializeContainer(proto));
    }

    /// <summary>
    /// The message carries the player's name, id and alliance id with the text, and its third field
    /// is left empty.
    /// </summary>
    public static void SendChatMessage(string message)
    {
        ChatMessage proto = new ChatMessage(GVar.Instance.user.name, GVar.Instance.user.userID, string.Empty,
            GVar.Instance.user.allianceId, message);
        AddContainer("ChatMessage", SerializeContainer(proto));
    }

    public static void SendAllianceChatMessage(string message)
    {
        // Alliance chat adds two trailing fields, 0 and the game clock.
        AllianceChatMessage proto = new AllianceChatMessage(GVar.Instance.user.name, GVar.Instance.user.userID,  string.Empty, GVar.Instance.user.allianceId,
            message, 0, GVar.Instance.timestamp);
        AddContainer("AllianceChatMessage", SerializeContainer(proto));
    }

    /// <summary>
    /// The request carries only the alliance id, with a null message array and a count of 0; the
    /// reply replaces allianceChatMessagesList.
    /// </summary>
    public static void RequestAllianceChatMessages(long allianceId)
    {
        GetAllianceChatMessages proto = new GetAllianceChatMessages(allianceId, null, 0);
        AddContainer("GetAllianceChatMessages", SerializeContainer(proto));
    }
	
	/// <summary>
	/// Create, edit and delete all send the given item unchanged under the same entry name, so the
	/// item itself must carry which action is meant, as EditBoardTopic does with actionType.
	/// </summary>
	public static void CreateNewBoardMessage(AllianceBoardMessageItem newBoardMessage)
	{
        AddContainer("AllianceBoardMessageItem", SerializeContainer(newBoardMessage));
	}
	
	public static void EditBoardMessage(AllianceBoardMessageItem editedBoardMessage)
	{
        AddContainer("AllianceBoardMessageItem", SerializeContainer(editedBoardMessage));
	}
	
	public static void DeleteBoardMessage(AllianceBoardMessageItem deleteBoardMessage)
	{
        AddContainer("AllianceBoardMessageItem", SerializeContainer(deleteBoardMessage));
	}
	
	public static void RequestBoardMessages()
	{
	    AllianceBoardMessages proto = new AllianceBoardMessages();
	    AddContainer("GetAllianceBoardMessages", SerializeContainer(proto));
	}
	
	/// <summary>
	/// A topic change reuses the board item type and puts the new topic in messageContent.
	/// </summary>
	public static void EditBoardTopic(string newTopic)
	{
		AllianceBoardMessageItem message = new AllianceBoardMessageItem();
		message.messageContent = newTopic;
		message.actionType = 3;
		
        AddContainer("AllianceBoardMessageItem", SerializeContainer(message));
	}
	
	/// <summary>
	/// Marks a board message as seen by its timestamp in ticks.
	/// </summary>
	public static void AllianceBoardMessageSeen(long timeStampTicks)
	{
		var proto = new AllianceBoardMessageSeen(timeStampTicks);
		AddContainer("AllianceBoardMessageSeen", SerializeContainer(proto));
	}

    public static void SendRequestAlliancesList()
    {
		if (sendActionsToServer)
		{
        	AllianceListMessage message = new AllianceListMessage();
        	AddContainer("ListAlliances", SerializeContainer(message));
		}
    }

    public static void SendRequestAllianceUserList(long id)
    {
		if (sendActionsToServer)
		{
        	ListByID message = new ListByID(id);
        	AddContainer("ListAllianceUsers", SerializeContainer(message));
		}
    }
	
    public static void SendRequestJoinAlliance(long id)
    {
		if (sendActionsToServer)
		{
        	// Joining also sets reconnectTimer to 10, the same hold-off used by
        	// SendBattleEndCommand.
        	JoinAllianceAction message = new JoinAllianceAction(id, GVar.Instance.timestamp);
        	AddContainer("JoinAlliance", SerializeContainer(message));
	        reconnectTimer = 10;
		}
    }
    
    public static void SendRequestCreateAlliance(string allianceName, byte lockType, int minBattleRank, short flagFrame, short flagBanner,
        string description)
    {
		if (sendActionsToServer)
		{
        	CreateAlliance message = new CreateAlliance(allianceName, lockType, minBattleRank, flagFrame, flagBanner, description);
        	AddContainer("CreateAlliance", SerializeContainer(message));
		}
    }
    
    public static void SendRequestEditAlliance(string allianceName, byte lockType, int minBattleRank, short flagFrame, short flagBanner,
        string description)
    {
		if (sendActionsToServer)
		{
        	EditAlliance message = new EditAlliance(allianceName, lockType, minBattleRank, flagFrame, flagBanner, description);
        	AddContainer("EditAlliance", SerializeContainer(message));
		}
    }
    
    public static void SendRequestLeaveFromAlliance()
    {
		if (sendActionsToServer)
		{
			// Goes through SendCommand, which also skips ReplayHq; the LeaveAlliance reply handler
			// later clears the local alliance state.
			SendCommand("LeaveAlliance", 0);
		    reconnectTimer = 10;
		}
    }

    public static void SendGetAllianceData(long allianceId)
    {
        if (sendActionsToServer)
        {
            GetAllianceData message = new GetAllianceData();
            message.allianceId = allianceId;
            AddContainer("GetAllianceData", SerializeContainer(message));
        }
    }

    public static void SendReportPlayer(long myId, string myName, long reportedId, string reportedName, string reportedMessage)
    {
        if (sendActionsToServer)
        {
            ReportPlayerMessage proto = new ReportPlayerMessage(myName, myId, reportedName, reportedId, reportedMessage);
            AddContainer("ReportPlayer", SerializeContainer(proto));
        }
    }

    public static void RequestFriendsFromOurServer()
    {
    }

    /// <summary>
    /// Writes the reconnect request straight to the new stream, ahead of any queued actions. Those
    /// actions stay pending until the first sync sets justReconnected. client must be non-null;
    /// both reconnect paths call this only after Connect(true) has succeeded.
    /// </summary>
    public static void SendReconnectMessage(long userId)
    {
		if (sendActionsToServer)
		{
	        lock (netClientLock)
	        {
	            MemoryStream memoryStream = new MemoryStream();
	            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
	            string[] singleName = new string[1];
	            singleName[0] = "ReconnectWithId";
	            byte[][] singleData = new byte[1][];
	            singleData[0] = SerializeContainer(new ReconnectWithId(userId));
	            // This bypasses the queue and the order numbering. The order-number array is all
	            // zeros, and the message is never backed up.
	            Container container = new Container(singleName, singleData, new int[singleData.Length]);
	            byte[] dataArray = SerializeContainer(container);
	            binaryWriter.Write(dataArray.Length);
	            binaryWriter.Write(dataArray);
	        	SendStream(memoryStream, true, false);
	
	            // This starts the read loop for the new connection, which Connect skipped when
	            // reconnecting.
	            client.GetStream().BeginRead(received, 0, 4,
	                new AsyncCallback(OnBeginRead), networkStream);
	        }
		}
    }
    
    /// <summary>
    /// This and the following senders up to sendReplayDebugMessage build and queue their message
    /// under the lock and do not check sendActionsToServer.
    /// </summary>
    public static void SendEnterNameCommand(string value)
    {
        lock (netClientLock)
        {
            EnterNameAction enterName = new EnterNameAction(value);

            AddContainer("EnterNameAction", SerializeContainer(enterName));
        }
    }
    
    public static void SendAttackBuildingCommand(int slotId, int buildingId)
    {
        // Skipped in ReplayHq, like the other battle actions.
        if (GVar.Instance.playerMap.GetCurrentMapMode() == PlayerMap.MapMode.ReplayHq)
            return;
		
        lock (netClientLock)
        {
            AttackBuildingAction message = new AttackBuildingAction(slotId, buildingId, GVar.Instance.timestamp);

            AddContainer("AttackBuildingAction", SerializeContainer(message));
        }
    }

    public static void SendGetWarInfoCommand(int warId)
    {
        lock (netClientLock)
        {
            GetWarInfo message = new GetWarInfo(warId);

            AddContainer("GetWarInfo", SerializeContainer(message));
        }
    }

    public static void SendGetPreviousWarInfoCommand(int warId)
    {
        lock (netClientLock)
        {
            GetWarInfo message = new GetWarInfo(warId);

            AddContainer("GetPreviousWarInfo", SerializeContainer(message));
        }
    }

    /// <summary>
    /// The outcome is handled by the DonateTroopsResults branch, which reports success or failure
    /// to ServerGUIBridge.
    /// </summary>
    public static void SendDonateTroopsCommand(byte slot, UnitBase.UnitType unitType, long senderId, long receiverId)
    {
        lock (netClientLock)
        {
            DonateTroopsAction message = new DonateTroopsAction(slot, (byte)unitType, 0, 0, 0, senderId, receiverId);

            AddContainer("DonateTroops", SerializeContainer(message));
        }
    }

    /// <summary>
    /// The replay command's parameters travel as their int and float arrays, with the command type
    /// narrowed to a byte.
    /// </summary>
    public static void SendReplayCommand(int commandId, int fixedFrameNumber, ReplayObject.ReplayCommandType commandType, ReplayObject.ReplayCommandParameters commandParameters)
    {
        lock (netClientLock)
        {
            ReplayCommandMessage message = new ReplayCommandMessage(
                commandId, fixedFrameNumber, (byte)commandType,
                commandParameters.intParameters, commandParameters.floatParameters);

            AddContainer("ReplayCommandMessage", SerializeContainer(message));
        }
    }

    public static void SendAllianceAction(long targetUserId, byte actionType)
    {
	    lock (netClientLock)
	    {
	        AllianceAction message = new AllianceAction(targetUserId, actionType, GVar.Instance.timestamp);
	        AddContainer("AllianceAction", SerializeContainer(message));
		}
    }
    
    /// <summary>
    /// Same as the overload above, with a caller-supplied time instead of the game clock.
    /// </summary>
    public static void SendAllianceAction(long targetUserId, byte actionType, DateTime timestamp)
    {
	    lock (netClientLock)
	    {
	        AllianceAction message = new AllianceAction(targetUserId, actionType, timestamp);
	        AddContainer("AllianceAction", SerializeContainer(message));
		}
    }

    public static void SendAlliancePromotionAction(long targetUserId, AllianceAction.PromotionStatusType newRank)
    {
        lock (netClientLock)
        {
            AllianceAction message = new AllianceAction(targetUserId, 2, (byte)newRank, GVar.Instance.timestamp);
            AddContainer("AllianceAction", SerializeContainer(message));
        }
    }
	
	public static void SendInAppPurchase(byte itemIndex, string itemID, string receiptData, bool isSpecialOfferPurchase)
	{
        lock (netClientLock)
        {
            InAppPurchasMessage message = new InAppPurchasMessage(itemIndex, itemID, receiptData, isSpecialOfferPurchase, GVar.Instance.timestamp);
            AddContainer("InAppPurchase", SerializeContainer(message));
        }
	}
	
	/// <summary>
	/// Same as SendInAppPurchase, but the message also carries the transaction id.
	/// </summary>
	public static void SendInAppPurchaseNew(byte itemIndex, string itemID, string receiptData, bool isSpecialOfferPurchase, string transactionId)
	{
        lock (netClientLock)
        {
            InAppPurchasMessage message = new InAppPurchasMessage(itemIndex, itemID, receiptData, isSpecialOfferPurchase, GVar.Instance.timestamp);
			message.transactionID = transactionId;
            AddContainer("InAppPurchase", SerializeContainer(message));
        }
	}
	
	public static void SendGooglePlayIABPurchase(string itemID, string purchaseData, string signature, bool isSpecialOfferPurchase)
	{
		lock (netClientLock)
        {
            InAppPurchaseMessageGooglePlay message = new InAppPurchaseMessageGooglePlay(itemID, purchaseData, signature, GVar.Instance.timestamp, isSpecialOfferPurchase);
            AddContainer("InAppPurchaseMessageGooglePlay", SerializeContainer(message));
        }
	}
	
	public static void SendGameCenterID(string identifier)
	{
        lock (netClientLock)
        {
            GameCenterIDMessage message = new GameCenterIDMessage(identifier);
            AddContainer("GameCenterIDMessage", SerializeContainer(message));
        }
	}
	
	public static void SendFacebookID(string identifier)
	{
        lock (netClientLock)
        {
            FacebookIDMessage message = new FacebookIDMessage(identifier);
            AddContainer("FacebookIDMessage", SerializeContainer(message));
        }
	}
	
	/// <summary>
	/// Both push-notification senders use the same message type and differ only in entry name.
	/// </summary>
	public static void SendPushNotificationID(string identifier)
	{
		lock (netClientLock)
		{
			PushNotificationIDMessage message = new PushNotificationIDMessage(identifier);
			AddContainer("PushNotificationIDMessage", SerializeContainer(message));
		}
	}
	
    public static void SendAndroidPushNotificationID(string identifier)
    {
        lock (netClientLock)
        {
            PushNotificationIDMessage message = new PushNotificationIDMessage(identifier);
            AddContainer("AndroidPushNotificationIDMessage", SerializeContainer(message));
        }
    }
	
	public static void RequestFriendsData(string[] gameCenterIds, string[] facebookIds)
	{
        lock (netClientLock)
        {
            FriendsData message = new FriendsData(gameCenterIds, facebookIds);
            AddContainer("FriendsData", SerializeContainer(message));
        }
	}
	
	public static void SearchAlliance(string searchString)
	{
        lock (netClientLock)
        {
            var message = new SearchAllianceAction(searchString);
            AddContainer("SearchAllianceAction", SerializeContainer(message));
        }
	}
	
	public static void RequestPlayerTopList(string localizationId)
	{
		lock (netClientLock)
		{
			var message = new RequestTopList(false, localizationId, GVar.Instance.timestamp);
			AddContainer("RequestTopList", SerializeContainer(message));
		}
	}
	
    private static int[] unitIds = null;
    private static short[] unitXs = null;
    private static short[] unitYs = null;
	
	public static void SendUnitPositions(int[] ids, short[] xs, short[] ys)
	{
	}
	
	/// <summary>
	/// Sent under ClientIP; a reply named CountryCode reuses the same message type.
	/// </summary>
	public static void SendIP(string myExtIP)
	{
        lock (netClientLock)
        {
            ClientIPMessage message = new ClientIPMessage(myExtIP);
            AddContainer("ClientIP", SerializeContainer(message));
        }
	}

	public static void SendTeslaChargeLeftMessage(int buildingId, int chargeLeft)
	{
		lock (netClientLock)
        {
            TeslaTowerChargeLeft message = new TeslaTowerChargeLeft(buildingId, chargeLeft);
            AddContainer("TeslaTowerChargeLeft", SerializeContainer(message));
        }
	}
	
	public static void sendReplayDebugMessage(string item)
	{
		lock (netClientLock)
		{
			// Queued only when the build is not in Zalrizo mode and replay debugging is switched
			// on.
			if (!BuildHelper.isZalrizoBuildMode && Replay.useReplayDebug)
			{
				var message = new ReplayDebugMessage(item);
				AddContainer("ReplayDebugMessage", SerializeContainer(message));
			}
		}
	}
	
	public static void Disconnect()
	{
		lock (netClientLock)
		{
			// The close command is only sent over a live socket.
			if (SocketConnected(client) == false)
				return;
			
			try
			{
				if (sendActionsToServer)
				{
					if (client != null && !disconnected)
					{
						Debug.Log("Send close connection request");
						// The Close command is queued and sent before disconnected is set, because
						// SendContainer returns at once once that flag is true.
						Command proto = new Command("Close", 0, GVar.Instance.timestamp);
	       	 			AddContainer("Command", SerializeContainer(proto));
                        SendContainer();
						
						// Setting this flag makes SendContainer stop sending until Reset or
						// ResetInUC clears it.
						disconnected = true;
					}
				}
			}
			catch (Exception e)
			{
				Debug.Log("Disconnect failed: " + e.Message);
			}
		}
	}
	
	/// <summary>
	/// Like Reset, but this one also discards the pending queue. The backups and currentOrderNumber
	/// survive both resets, so unconfirmed actions can still be re-sent.
	/// </summary>
	public static void ResetInUC()
	{
		// Closing the client and stream makes any pending read callback reach OnBeginRead, which
		// returns at its stream check because networkStream no longer matches.
		lock (netClientLock)
		{
			if (client != null)
			    client.Close();
			client = null;
			
			if (networkStream != null)
			    networkStream.Close();
			networkStream = null;
			
			// The resets replace the buffers with new ones instead of clearing them.
			received = new byte[BUFFER_SIZE];
			needToRead = false;
			sendStream = null;
			
			containerNames = new List<string>();
			containerDatas = new ArrayList();
			containerOrderNumbers = new List<int>();

			data = new byte[1048575];
			
			outOfSyncMessageReceived = false;
			
			disconnected = false;
			justReconnected = false;
			reconnecting = false;
			
			allianceChatMessagesList = new List<AllianceChatMessageItem>();
		}
	}
	
	/// <summary>
	/// Used by both reconnect paths. The pending queue survives, so queued actions go out after the
	/// first sync on the new connection.
	/// </summary>
	public static void Reset()
	{
		lock (netClientLock)
		{
			if (client != null)
			    client.Close();
			client = null;
			
			if (networkStream != null)
			    networkStream.Close();
			networkStream = null;
			
			received = new byte[BUFFER_SIZE];
			needToRead = false;
			sendStream = null;

			data = new byte[1048575];
			
			outOfSyncMessageReceived = false;
			
			disconnected = false;
			justReconnected = false;
			reconnecting = false;
			
			allianceChatMessagesList = new List<AllianceChatMessageItem>();
		}
	}
	
	/// <summary>
	/// Reports whether the game should treat the connection as up, and can start an automatic
	/// reconnect as a side effect. Server-requested logouts report false first. A pay reload or a
	/// pending external login report true without checking the socket.
	/// </summary>
	public static bool IsConnected()
    {
		if (GVar.Instance.tooLongInactive || GVar.Instance.syncErrorLogOut || GVar.Instance.personalBreakJustActivated)
			return false;
		
		if (PaySDK.isReload)
			return true;

		lock (netClientLock)
		{
	        try
	        {
				if (waitingForGameCenterAuthenticate)
					return true;
				
                // With no sync for more than 20 seconds, the connection is reported as down before
                // any reconnect is attempted.
                if ((DateTime.UtcNow - lastSyncTime).TotalSeconds > 20)
                    return false;
				
				// Automatic reconnect is skipped while the server has blocked the login in any
				// way.
				if (!GVar.Instance.olderVersionThanServer && 
                        !GVar.Instance.lockedUserConnecting && 
                        !GVar.Instance.attackedUserConnecting && 
                        !GVar.Instance.bannedUserConnecting &&
                        !GVar.Instance.personalBreakActive)
				{
					// The resync threshold is 7 seconds, or 30 seconds while a load is pending.
					float maxTime = 7;
					if (loadingMode)
						maxTime = 30;
					// Example: 10 seconds without a sync, not loading, own base loaded and
					// reconnectTimer 0 leads to a reset and reconnect, then true; with
					// reconnectTimer 1 it only returns true. At 25 seconds, the 20-second check
					// above has already returned false.
					if ((DateTime.UtcNow - lastSyncTime).TotalSeconds > maxTime && !reconnecting && GVar.Instance.ownBaseLoadedFromNet)
					{
						// At most one attempt is made per reconnectTimer period. While an attempt
						// is pending, IsConnected reports true.
						if (reconnectTimer <= 0)
	                    {
	                    	reconnectTimer = 1;
	                        Debug.Log(("Sync > " + maxTime + "! Try to reconnect"));
	                        tryingToReconnect = true;
	                        Reset();
	                        if (Connect(true))
	                        {
	                            SendReconnectMessage(GVar.Instance.user.userID);
	                            reconnecting = true;
	                            tryingToReconnect = false;
								lastSyncTime = DateTime.UtcNow;
	                        }
	                    }
	                    return true;
					}
				}

				// Within the thresholds, or while a login is blocked, the answer is
				// TcpClient.Connected, which reflects the last socket operation rather than a
				// fresh probe.
				if (client != null)
	                return client.Connected;
				return false;
	        }
	        catch (Exception e)
	        {
	            Debug.Log("Exception when checking connection: " + e.Message);
	        }
	        return false;
		}
    }

    /// <summary>
    /// Forced reconnect with the same steps as IsConnected's, without its timeout and login-state
    /// checks. If Connect fails, tryingToReconnect stays set and reconnectTimer stays at 1.
    /// Exceptions are swallowed.
    /// </summary>
    public static void Reconnect()
    {
		lock (netClientLock)
		{
	        try
			{
	            if (reconnectTimer <= 0)
	            {
	            	reconnectTimer = 1;
	                tryingToReconnect = true;
	                Reset();
	                if (Connect(true))
	                {
	                    SendReconnectMessage(GVar.Instance.user.userID);
	                    reconnecting = true;
	                    tryingToReconnect = false;
	                    lastSyncTime = DateTime.UtcNow;
	                }
	            }
	        }
	        catch (Exception) {}
		}
    }
    
    /// <summary>
    /// On Android the host comes from PaySDK.sendMsgToSvr with MSG_ID_GetURL; every other platform
    /// uses url.
    /// </summary>
    public static string GetConnectiomUrl()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return PaySDK.sendMsgToSvr(PaySDK.MSG_ID_GetURL, string.Empty);
        }
        else
        {
            return url;
        }
    }
    
    /// <summary>
    /// Non-blocking liveness test: Poll with a 0 timeout returns at once. A socket that is not
    /// readable, or is readable with data waiting, counts as connected. Only a readable socket that
    /// peeks 0 bytes, or any exception, counts as closed.
    /// </summary>
    public static bool SocketConnected(TcpClient client)
    {
        try
        {
            if (client == null)
                return false;
            Socket socket = client.Client;
            if (socket == null) return false;
            // A socket that is readable but peeks 0 bytes has been closed by the remote side.
            if (socket.Poll(0, SelectMode.SelectRead))
            {
                byte[] buf = new byte[1];
                if (socket.Receive(buf, SocketFlags.Peek) == 0)
                {
                    return false;
                }
            }
            return true;
        }
        catch (Exception e)
        {
            Debug.Log("Exception checking socket connection: " + e.Message);
            return false;
        }
    }
    
    
    /// <summary>
    /// Same message and entry name as SendInAppPurchase.
    /// </summary>
    public static void SendInAppPurchaseTest(byte itemIndex, string itemID, string receiptData, bool isSpecialOfferPurchase)
	{
        lock (netClientLock)
        {
            InAppPurchasMessage message = new InAppPurchasMessage(itemIndex, itemID, receiptData, isSpecialOfferPurchase, GVar.Instance.timestamp);
            AddContainer("InAppPurchase", SerializeContainer(message));
        }
	}
	
	/// <summary>
	/// Queues an Android purchase for validation; the reply's reason code is handled by the
	/// InAppPurchaseAndroid branch in ProcessIncomingData.
	/// </summary>
	public static void InAppPurchaseAndroid(string itemID, string purchaseData, string signature, DateTime timestamp, bool isSpecialOffer, int channelID)
	{
        lock (netClientLock)
        {
			Debug.Log("CCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCCDDDDDDDDDD");
            InAppPurchaseAndroid message = new InAppPurchaseAndroid(itemID, purchaseData, signature, timestamp, isSpecialOffer, channelID);
            AddContainer("InAppPurchaseAndroid", SerializeContainer(message));
        }
	}
	
	
	
	public static void commonGiveResource(int amount, GameResource.ResourceType type)
	{
        lock (netClientLock)
        {
        }
	}

    /// <summary>
    /// bReciveUC is cleared before queueing, so a caller that polls it waits for a login reply that
    /// arrives after this request.
    /// </summary>
    public static void sendUcSidToServer(long userID, string sid, long addtionID)
    {
        lock (netClientLock)
        {
            bReciveUC = false;

            ProtoUCLogin message = new ProtoUCLogin();
			message.sid = sid;
			message.userId = userID;
			message.additionalId = addtionID;
			AddContainer("ProtoUCLogin", SerializeContainer(message));
        }
    }
	
	public static void sendDownjoySidToServer(long userID, long umid, string token, long addtionID)
    {
        lock (netClientLock)
        {
            bReciveUC = false;

            ProtoDLLogin message = new ProtoDLLogin();
			message.userId = userID;
			message.additionalId = addtionID;
			message.umid = umid;
			message.token = token;
			AddContainer("ProtoDLLogin", SerializeContainer(message));
        }
    }

    public static void sendProtoThirdLogin(long userID, long addtionID, string accountId = "", string token = "", int channelID = 0)
    {
        lock (netClientLock)
        {
            bReciveUC = false;

            // If the channel lookup returns non-numeric text, Convert.ToInt32 throws a
            // FormatException before AddContainer runs, so nothing is queued while bReciveUC has
            // already been cleared.
            ProtoThirdLogin message = new ProtoThirdLogin();
			message.userId = userID;
			message.additionalId = addtionID;
            // Zero or empty arguments are filled in from PaySDK.
            message.channelId = channelID == 0 ? Convert.ToInt32(PaySDK.sendMsgToSvr(PaySDK.MSG_ID_GetChannelID, string.Empty)) : channelID;
            message.accountId = accountId.Equals(string.Empty) ? PaySDK.sendMsgToSvr(PaySDK.MSG_ID_GetAccessID, string.Empty) : accountId;
			message.token = token.Equals(string.Empty) ? PaySDK.sendMsgToSvr(PaySDK.MSG_ID_GetAccessToken, string.Empty) : token;
			AddContainer("ProtoThirdLogin", SerializeContainer(message));
            UnityEngine.Debug.Log("11111111111111111---------sendProtoThirdLogin");
        }
    }

    /// <summary>
    /// Clears bReciveUC, as the login senders do, and sends the bag item's type, amount and
    /// building.
    /// </summary>
    public static void sendUseBagItem(int type, int amount, int buildingId)
    {
        lock (netClientLock)
        {
            bReciveUC = false;

            BagItemMessage message = new BagItemMessage();
            message.type = type;
            message.amount = amount;
            message.buildingId = buildingId;
            AddContainer("UseBagItem", SerializeContainer(message));
        }
    }

    public static void sendAddBagItem(int type, int amount)
    {
        lock (netClientLock)
        {
            bReciveUC = false;

            BagItemMessage message = new BagItemMessage();
            message.type = type;
            message.amount = amount;
            // -100 as buildingId separates an "add" from a "use" sent under the same UseBagItem
            // name.
            message.buildingId = -100;
            AddContainer("UseBagItem", SerializeContainer(message));
        }
    }

    /// <summary>
    /// Goes through SendCommand, so it is skipped in ReplayHq and when sendActionsToServer is
    /// false.
    /// </summary>
    public static void sendUpdataNews()
	{
		SendCommand("GetLatestAnnouncements");
	}
	
    /// <summary>
    /// Same framing, backup and clearing as SendContainer, including the disconnected and
    /// reconnecting checks, but it never appends a sync, so it sends only what is already queued.
    /// </summary>
    private static void SendContainerTest()
    {
        lock (netClientLock)
        {
            try
            {
				if (disconnected)
					return;
				
				if (reconnecting && !justReconnected)
				{
					Debug.Log("Don't send yet, reconnecting...");
					return;
				}
				bool syncFound = false;
				foreach (string name in containerNames)
				{
					if (name == "sync")
					{
						syncFound = true;
					}
				}
				
		        MemoryStream memoryStream = new MemoryStream();
		        BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
				int datasLength = containerDatas.Count;
				byte[][] datas = new byte[datasLength][];
				int count = 0;
				foreach (byte[] containerData in containerDatas)
				{
					datas[count] = containerData;
					count += 1;	
				}
				Container tempContainer = new Container(containerNames.ToArray(), datas, containerOrderNumbers.ToArray());

		        byte[] dataArray = SerializeContainer(tempContainer);
		        binaryWriter.Write(dataArray.Length);
		        binaryWriter.Write(dataArray);
				
		        SendStream(memoryStream, true, false);
            }
            catch (Exception e)
            {
				Debug.Log("Error sending message to server! " + e.Message);
			}
			
			// Mark containers to backup
			for (int j = 0; j < containerNames.Count; j++)
			{
			    // As in SendContainer, entries are backed up even when the send threw, and order
			    // numbers already in the backups are skipped.
			    if (!backupContainerOrderNumbers.Contains(containerOrderNumbers[j]))
			    {
			        backupContainerNames.Add(containerNames[j].Clone() as string);
			        byte[] myBytes = containerDatas[j] as byte[];
			        backupContainerDatas.Add(myBytes.Clone() as byte[]);
			        backupContainerOrderNumbers.Add(containerOrderNumbers[j]);
			    }
			}
	        containerDatas.Clear();
	        containerNames.Clear();
			containerOrderNumbers.Clear();
			
			if (GVar.Instance.requestStopSyncingToServer)
			{
				GVar.Instance.isPlaying = false;
			}
        }   
    }
}
