// Stands in for the game's server: listens on 127.0.0.1 and speaks NetClient's framed Container protocol, all in memory.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using ProtoBuf;

/// <summary>
/// Frames both ways are an Int32 length (little endian) and a serialized Container. Each batch of
/// client frames gets exactly one answer frame: whatever is queued for the connection, then a
/// "sync" last (NetClient stops reading a container at a sync while it is not playing). NetClient
/// answers every frame at once, so an answer holding nothing but the sync is held back for
/// SyncInterval to keep the exchange at a steady pace.
/// </summary>
public sealed partial class GameServer : IDisposable
{
    public const int DefaultPort = 10001;
    // NetClient's receive buffer is 2^20 - 1 bytes, the 4-byte prefix included.
    const int MaxFrame = 1048571;
    static readonly TimeSpan MinGap = TimeSpan.FromMilliseconds(100);

    public int Port { get; }
    public TimeSpan SyncInterval { get; set; } = TimeSpan.FromSeconds(2);

    readonly TcpListener listener;
    readonly CancellationTokenSource cts = new CancellationTokenSource();
    readonly object gate = new object();
    readonly List<Conn> conns = new List<Conn>();
    readonly List<Task> tasks = new List<Task>();
    int nextConnId, stopped;

    /// <summary>Starts listening on 127.0.0.1:port (0 picks a free port, see Port).</summary>
    public static GameServer Start(int port = DefaultPort) => new GameServer(port);

    GameServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Log("GameServer listening on 127.0.0.1:" + Port);
        tasks.Add(AcceptLoop());
    }

    /// <summary>Port: first argument, else GAME_SERVER_PORT, else 10001. Runs until Ctrl+C or SIGTERM, reading console lines (ConsoleLine) on standard input.</summary>
    public static int Main(string[] args)
    {
        string arg = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        int port = int.TryParse(arg, out int p) ? p : DefaultPort;
        using var done = new ManualResetEventSlim();
        using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; done.Set(); });
        using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); });
        using var server = Start(port);
        // The operator's console; a closed standard input leaves the server running. Started in the
        // background of a terminal (dotnet run ... &), it leaves the terminal alone: reading it would stop the process.
        if (Console.IsInputRedirected || tcgetpgrp(0) == getpgrp())
            new Thread(() => { for (string line; (line = Console.ReadLine()) != null;) Log(server.ConsoleLine(line)); }) { IsBackground = true }.Start();
        done.Wait();
        return 0;
    }

    [DllImport("libc")]
    static extern int tcgetpgrp(int fd);

    [DllImport("libc")]
    static extern int getpgrp();

    public void Stop()
    {
        if (Interlocked.Exchange(ref stopped, 1) == 1)
            return;
        cts.Cancel();
        listener.Stop();
        Task[] all;
        lock (gate)
        {
            foreach (Conn c in conns)
                c.Tcp.Close();
            all = tasks.ToArray();
        }
        try { Task.WaitAll(all, 3000); } catch (AggregateException) { }
        Log("GameServer stopped");
    }

    public void Dispose() => Stop();

    /// <summary>A player the server already holds, with the save it answers a load with, leading an alliance if one is named.</summary>
    public (long userId, long additionalId) AddPlayer(string name, byte[] save, string allianceName = null)
    {
        lock (gate)
        {
            Player p = NewPlayer(name, 0);
            p.Save = save;
            if (allianceName != null)
            {
                var a = new Alliance { Id = nextAllianceId++, Name = allianceName, Description = "" };
                alliances[a.Id] = a;
                Join(p, a, 1);
            }
            return (p.Id, p.AdditionalId);
        }
    }

    /// <summary>What the server says unasked (a correction, a war start or end): goes to every logged-in connection with its next answer.</summary>
    public void SendToAll<T>(string name, T message)
    {
        lock (gate)
            foreach (Conn c in conns.FindAll(c => c.Player != null && !c.Closed))
                Send(c, name, message, typeof(T).Name);
    }

    /// <summary>Closes every connection, as a server that drops its clients.</summary>
    public void DropConnections()
    {
        lock (gate)
            foreach (Conn c in conns)
                c.Tcp.Close();
    }

    async Task AcceptLoop()
    {
        while (!cts.IsCancellationRequested)
        {
            TcpClient tcp;
            try { tcp = await listener.AcceptTcpClientAsync(cts.Token); }
            catch (Exception) { break; }
            lock (gate)
            {
                Conn c = new Conn(++nextConnId, tcp);
                conns.Add(c);
                tasks.Add(Serve(c));
            }
        }
    }

    async Task Serve(Conn c)
    {
        Log(c, "connected from " + c.Tcp.Client.RemoteEndPoint);
        NetworkStream ns = c.Tcp.GetStream();
        byte[] chunk = new byte[65536];
        try
        {
            while (true)
            {
                int n = await ns.ReadAsync(chunk, cts.Token);
                if (n == 0)
                    break;
                c.Append(chunk, n);
                bool any = false;
                while (c.TryTakeFrame(out byte[] payload))
                {
                    any = true;
                    Receive(c, payload);
                }
                if (any)
                    await Answer(c, ns);
            }
        }
        catch (Exception e) when (!cts.IsCancellationRequested)
        {
            Log(c, "connection error: " + e.Message);
        }
        catch (Exception) { }
        lock (gate)
        {
            conns.Remove(c);
            c.Closed = true;
        }
        c.Tcp.Close();
        Log(c, "disconnected");
    }

    void Receive(Conn c, byte[] payload)
    {
        Container box;
        try { box = Serializer.Deserialize<Container>(new MemoryStream(payload)); }
        catch (Exception e) { Log(c, "<- unreadable container: " + e.Message); return; }
        string[] names = box.name ?? Array.Empty<string>();
        lock (gate)
        {
            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i] ?? string.Empty;
                byte[] data = box.data != null && i < box.data.Length && box.data[i] != null ? box.data[i] : Array.Empty<byte>();
                // The reconnect request goes outside NetClient's numbering (its number is always 0).
                int order = box.orderNumber != null && i < box.orderNumber.Length && name != "ReconnectWithId" ? box.orderNumber[i] : -1;
                if (order >= 0)
                {
                    c.Receipts.Add(order);
                    if (!c.Seen.Add(order))
                    {
                        // A sync sent again (NetClient re-sends unconfirmed ones) still asks for the receipts.
                        c.SyncAsked |= name == "sync";
                        Log(c, "<- " + name + " #" + order + " again (already handled, receipted again)");
                        continue;
                    }
                }
                string note;
                try { note = Handle(c, name, data); }
                catch (Exception e) { note = "could not be handled: " + e.Message; }
                Log(c, "<- " + name + (order >= 0 ? " #" + order : "") + " " + note);
            }
        }
    }

    async Task Answer(Conn c, NetworkStream ns)
    {
        while (true)
        {
            while (c.Wake.CurrentCount > 0)
                c.Wake.Wait(0);
            TimeSpan wait;
            lock (gate)
                wait = c.LastSend + (c.Outbox.Count > 0 ? MinGap : SyncInterval) - DateTime.UtcNow;
            if (wait <= TimeSpan.Zero)
                break;
            await c.Wake.WaitAsync(wait, cts.Token);
        }
        byte[] payload;
        lock (gate)
        {
            // Receipts go out only in answer to the client's own sync (or reconnect): NetClient
            // ignores a sync while it is not playing, and a number receipted then would be lost.
            int[] receipts = c.SyncAsked && c.Receipts.Count > 0 ? c.Receipts.ToArray() : null;
            if (c.SyncAsked)
                c.Receipts.Clear();
            c.SyncAsked = false;
            DateTime now = DateTime.UtcNow;
            Send(c, "sync", new SyncConnection(0, c.Coins, c.Supplies, c.Medals, c.Units, receipts, now, now),
                "receipts [" + (receipts == null ? "" : string.Join(",", receipts)) + "]");
            var names = new string[c.Outbox.Count];
            var datas = new byte[c.Outbox.Count][];
            var orders = new int[c.Outbox.Count];
            for (int i = 0; i < names.Length; i++)
            {
                (names[i], datas[i], string note) = c.Outbox[i];
                orders[i] = i;
                Log(c, "-> " + names[i] + " " + note);
            }
            c.Outbox.Clear();
            payload = Ser(new Container(names, datas, orders));
        }
        byte[] frame = new byte[4 + payload.Length];
        BinaryPrimitives.WriteInt32LittleEndian(frame, payload.Length);
        payload.CopyTo(frame, 4);
        await ns.WriteAsync(frame, cts.Token);
        c.LastSend = DateTime.UtcNow;
    }

    void Send<T>(Conn to, string name, T message, string note = "")
    {
        to.Outbox.Add((name, Ser(message), note));
        to.Wake.Release();
    }

    static T Read<T>(byte[] data) => Serializer.Deserialize<T>(new MemoryStream(data));

    static byte[] Ser<T>(T message)
    {
        var ms = new MemoryStream();
        Serializer.Serialize(ms, message);
        return ms.ToArray();
    }

    static void Log(string line) => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);

    static void Log(Conn c, string line) =>
        Log("#" + c.Id + (c.Player != null ? " " + c.Player.Name + "(" + c.Player.Id + ")" : "") + " " + line);

    sealed class Conn
    {
        public readonly int Id;
        public readonly TcpClient Tcp;
        public Player Player;
        public readonly List<(string name, byte[] data, string note)> Outbox = new List<(string, byte[], string)>();
        public List<int> Receipts = new List<int>();
        public HashSet<int> Seen = new HashSet<int>();
        public bool SyncAsked, Closed;
        public int Coins, Supplies, Medals, Units;
        public readonly SemaphoreSlim Wake = new SemaphoreSlim(0);
        public DateTime LastSend = DateTime.MinValue;
        byte[] buf = new byte[4096];
        int len;

        public Conn(int id, TcpClient tcp) { Id = id; Tcp = tcp; }

        public void Append(byte[] bytes, int n)
        {
            if (len + n > buf.Length)
                Array.Resize(ref buf, Math.Max(buf.Length * 2, len + n));
            Buffer.BlockCopy(bytes, 0, buf, len, n);
            len += n;
        }

        public bool TryTakeFrame(out byte[] payload)
        {
            payload = null;
            if (len < 4)
                return false;
            int n = BinaryPrimitives.ReadInt32LittleEndian(buf);
            if (n < 0 || n > MaxFrame)
                throw new InvalidDataException("invalid frame length " + n);
            if (len < 4 + n)
                return false;
            payload = buf.AsSpan(4, n).ToArray();
            Consume(4 + n);
            return true;
        }

        void Consume(int n)
        {
            Buffer.BlockCopy(buf, n, buf, 0, len - n);
            len -= n;
        }
    }
}
