// Stands in for the game's server: what it answers to each message name NetClient sends, from players and alliances held in memory.
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class GameServer
{
    readonly Dictionary<long, Player> players = new Dictionary<long, Player>();
    readonly Dictionary<long, Alliance> alliances = new Dictionary<long, Alliance>();
    readonly Dictionary<string, byte[]> namedSaves = new Dictionary<string, byte[]>();
    long nextPlayerId = 1, nextAllianceId = 1;

    sealed class Player
    {
        public long Id, AdditionalId, AllianceId;
        public string Name;
        public byte[] Save;
        public byte AllianceStatus;
        public int BattleRank = 0, Level = 1;
        // The alliance chat line of the player's open request for units, until a member donates.
        public string UnitRequest;
        public Conn Conn;
        public DailyMissionsMessage Daily;
        public DateTime DailyCooldownEnd;
        public int? SyncedCoins, SyncedSupplies, SyncedUnits;
    }

    sealed class Alliance
    {
        public long Id;
        public string Name, Description;
        public int Type, MinRank;
        public short Frame, Banner;
        public readonly List<Player> Members = new List<Player>();
        public readonly List<string> Chat = new List<string>();
    }

    // Called under gate. Returns the note for the log line.
    string Handle(Conn c, string name, byte[] data)
    {
        Player me = c.Player;
        switch (name)
        {
            case "sync":
            {
                var q = Read<SyncConnection>(data);
                (c.Coins, c.Supplies, c.Medals, c.Units) = (q.coins, q.supplies, q.medals, q.totalUnitsAmount);
                c.SyncAsked = true;
                if (me != null)
                {
                    CountDaily(me, 1, q.coins - (me.SyncedCoins ?? q.coins));
                    CountDaily(me, 2, q.supplies - (me.SyncedSupplies ?? q.supplies));
                    CountDaily(me, 3, q.totalUnitsAmount - (me.SyncedUnits ?? q.totalUnitsAmount));
                    (me.SyncedCoins, me.SyncedSupplies, me.SyncedUnits) = (q.coins, q.supplies, q.totalUnitsAmount);
                }
                return "coins=" + q.coins + " supplies=" + q.supplies + " medals=" + q.medals + " units=" + q.totalUnitsAmount;
            }
            case "ReconnectWithId":
            {
                var q = Read<ReconnectWithId>(data);
                Player p = players.GetValueOrDefault(q.userId) ?? NewPlayer(null, q.userId);
                Conn old = p.Conn;
                if (old != null && old != c)
                {
                    // Carries over what the dropped connection still owed the client.
                    c.Receipts.InsertRange(0, old.Receipts);
                    c.Seen.UnionWith(old.Seen);
                    c.Outbox.InsertRange(0, old.Outbox);
                    old.Receipts.Clear();
                    old.Outbox.Clear();
                    old.Tcp.Close();
                }
                Bind(c, p);
                c.SyncAsked = true;
                return "user " + q.userId;
            }
            case "load":
            case "loadSinglePlayer":
            {
                var q = Read<ProtoSaveFile>(data);
                if (me == null)
                    Bind(c, me = players.Values.FirstOrDefault(p => p.Name == q.user) ?? NewPlayer(q.user, 0));
                bool own = string.IsNullOrEmpty(q.saveFileUser) || q.saveFileUser == q.user || q.saveFileUser == me.Name;
                if (q.data != null && q.data.Length > 0)
                {
                    if (own) me.Save = q.data;
                    else namedSaves[q.saveFileUser] = q.data;
                }
                string file = own ? me.Name : q.saveFileUser;
                byte[] save = own ? me.Save : namedSaves.GetValueOrDefault(file) ?? players.Values.FirstOrDefault(p => p.Name == file)?.Save;
                if (save == null && !own)
                    file = "no_possible_enemies";
                Send(c, "load", new ProtoSaveFile(me.Name, file, save, q.versionNumber, DateTime.UtcNow),
                    "ProtoSaveFile user=" + me.Name + " saveFileUser=" + file + " save=" + (save?.Length ?? 0) + " bytes");
                if (own)
                    HandOutDailyMissions(c, me);
                return "user=" + q.user + " saveFileUser=" + q.saveFileUser;
            }
            case "LoadWithUserId":
            {
                var q = Read<ProtoSaveFileWithUserId>(data);
                Player p = players.GetValueOrDefault(q.userId);
                long additionalId = 0;
                if (me == null)
                {
                    if (p == null || p.AdditionalId != q.additionalId)
                        p = NewPlayer(q.userName, 0);
                    Bind(c, me = p);
                    if (q.data != null && q.data.Length > 0)
                        p.Save = q.data;
                }
                // Only the player's own load carries the additional id: NetClient adopts the ids of
                // any answer whose additionalId is not 0, a visited base's included.
                if (p == null || p == me)
                    additionalId = (p = me).AdditionalId;
                Send(c, "LoadWithUserId", new ProtoSaveFileWithUserId(p.Id, p.Name, p.Save, q.versionNumber, DateTime.UtcNow, additionalId),
                    "ProtoSaveFileWithUserId userId=" + p.Id + " userName=" + p.Name + " additionalId=" + additionalId + " save=" + (p.Save?.Length ?? 0) + " bytes");
                if (p == me)
                    HandOutDailyMissions(c, me);
                return "userId=" + q.userId + " userName=" + q.userName;
            }
            case "SaveAsAction":
            {
                var q = Read<SaveAsAction>(data);
                if (me?.Save == null || string.IsNullOrEmpty(q.saveName))
                    return "name=" + q.saveName + " (no save held, nothing stored)";
                namedSaves[q.saveName] = me.Save;
                return "name=" + q.saveName + " (player's save stored under it)";
            }
            case "EnterNameAction":
            {
                var q = Read<EnterNameAction>(data);
                if (me != null && !string.IsNullOrEmpty(q.name))
                    me.Name = q.name;
                return "name=" + q.name;
            }
            case "UserInfo":
            {
                var q = Read<ListByID>(data);
                Player p = q.id == 0 ? me : players.GetValueOrDefault(q.id);
                UserInfo info = p == null ? new UserInfo { id = q.id, name = "", allianceName = "", countryID = "" } : Info(p);
                Send(c, "UserInfo", info, "UserInfo id=" + info.id + " name=" + info.name + " alliance=" + info.allianceID);
                return "id=" + q.id;
            }
            case "ChatMessage":
            {
                var q = Read<ChatMessage>(data);
                q.allianceName = AllianceOf(me)?.Name ?? "";
                q.name = string.IsNullOrEmpty(q.name) ? me?.Name : q.name;
                foreach (Conn o in conns.Where(o => o.Player != null && !o.Closed))
                    Send(o, "ChatMessage", q, "ChatMessage from " + q.name + ": " + q.message);
                return q.name + ": " + q.message;
            }
            case "AllianceChatMessage":
            {
                var q = Read<AllianceChatMessage>(data);
                Alliance a = AllianceOf(me) ?? alliances.GetValueOrDefault(q.allianceId);
                if (a == null)
                    return q.message + " (sender in no alliance, dropped)";
                AllianceChatLine(a, q.specialMessageType, me, q.message, q.name, q.id);
                return q.name + " to alliance " + a.Id + ": " + q.message;
            }
            case "GetAllianceChatMessages":
            {
                var q = Read<GetAllianceChatMessages>(data);
                Alliance a = alliances.GetValueOrDefault(q.allianceId) ?? AllianceOf(me);
                string[] lines = a != null && a.Chat.Count > 0 ? a.Chat.ToArray() : null;
                Send(c, name, new GetAllianceChatMessages(a?.Id ?? q.allianceId, lines, 0), "GetAllianceChatMessages " + (lines?.Length ?? 0) + " lines");
                return "alliance " + q.allianceId;
            }
            case "ListAlliances":
                Send(c, name, AllianceList(alliances.Values), "AllianceListMessage " + alliances.Count + " alliances");
                return "";
            case "SearchAllianceAction":
            {
                var q = Read<SearchAllianceAction>(data);
                var found = alliances.Values.Where(a => a.Name.Contains(q.searchString ?? "", StringComparison.OrdinalIgnoreCase)).ToList();
                Send(c, name, AllianceList(found), "AllianceListMessage " + found.Count + " alliances");
                return "search=" + q.searchString;
            }
            case "ListAllianceUsers":
            {
                var q = Read<ListByID>(data);
                Alliance a = alliances.GetValueOrDefault(q.id) ?? (q.id == 0 ? AllianceOf(me) : null);
                if (a == null)
                    return "alliance " + q.id + " (unknown, no answer)";
                var m = a.Members;
                Send(c, name, new AllianceUsersUpdate7
                {
                    names = m.Select(p => p.Name).ToArray(), ids = m.Select(p => p.Id).ToArray(),
                    statuses = m.Select(p => (int)p.AllianceStatus).ToArray(), battleRanks = m.Select(p => p.BattleRank).ToArray(),
                    levels = m.Select(p => p.Level).ToArray(), warMasters = m.Select(p => false).ToArray(),
                    unitsDonated = m.Select(p => 0).ToArray(), unitsReceived = m.Select(p => 0).ToArray(),
                    lastActivityTimes = m.Select(p => DateTime.UtcNow).ToArray(),
                }, "AllianceUsersUpdate7 " + m.Count + " members");
                return "alliance " + q.id;
            }
            case "GetAllianceData":
            {
                var q = Read<GetAllianceData>(data);
                Alliance a = alliances.GetValueOrDefault(q.allianceId);
                if (a == null)
                    return "alliance " + q.allianceId + " (unknown, no answer)";
                Send(c, name, AllianceData(a), "GetAllianceData " + a.Name);
                return "alliance " + q.allianceId;
            }
            case "JoinAlliance":
            {
                var q = Read<JoinAllianceAction>(data);
                Alliance a = alliances.GetValueOrDefault(q.allianceId);
                if (me == null || a == null)
                    return "alliance " + q.allianceId + " (unknown or not logged in, no answer)";
                Leave(me);
                Join(me, a, 101);
                Send(c, "JoinAlliance", new ListByID(a.Id), "ListByID " + a.Id);
                Send(c, "MyAllianceData", AllianceData(a), "GetAllianceData " + a.Name);
                Send(c, "UserInfo", Info(me), "UserInfo alliance status " + me.AllianceStatus);
                return "alliance " + q.allianceId;
            }
            case "CreateAlliance":
            {
                var q = Read<CreateAlliance>(data);
                if (me == null)
                    return "(not logged in, no answer)";
                Leave(me);
                var a = new Alliance
                {
                    Id = nextAllianceId++, Name = q.allianceName ?? "", Description = q.description ?? "", Type = q.lockType,
                    MinRank = q.miniumBattleRank, Frame = q.flagFrame, Banner = q.flagBanner,
                };
                alliances[a.Id] = a;
                Join(me, a, 1);
                Send(c, "CreateAlliance", new ListByID(a.Id), "ListByID " + a.Id);
                Send(c, "MyAllianceData", AllianceData(a), "GetAllianceData " + a.Name);
                Send(c, "UserInfo", Info(me), "UserInfo alliance status " + me.AllianceStatus);
                return "name=" + q.allianceName;
            }
            case "EditAlliance":
            {
                var q = Read<EditAlliance>(data);
                Alliance a = AllianceOf(me);
                if (a == null)
                    return "(in no alliance, no answer)";
                (a.Name, a.Description, a.Type, a.MinRank, a.Frame, a.Banner) =
                    (q.allianceName ?? a.Name, q.description ?? "", q.lockType, q.miniumBattleRank, q.flagFrame, q.flagBanner);
                Send(c, "MyAllianceData", AllianceData(a), "GetAllianceData " + a.Name);
                return "name=" + q.allianceName;
            }
            case "AllianceAction":
            {
                // Only a promotion (action 2) is known: a commander or captain gives a member of his alliance the rank.
                var q = Read<AllianceAction>(data);
                Player p = players.GetValueOrDefault(q.targetUserId);
                if (q.actionType != 2 || me == null || p == null || p == me || me.AllianceId == 0 || p.AllianceId != me.AllianceId || (me.AllianceStatus != 1 && me.AllianceStatus != 2))
                    return "action " + q.actionType + " on " + q.targetUserId + " (not allowed, ignored)";
                p.AllianceStatus = q.promotionStatus;
                if (p.Conn != null && !p.Conn.Closed)
                    Send(p.Conn, "UserInfo", Info(p), "UserInfo alliance status " + p.AllianceStatus);
                return "rank " + q.promotionStatus + " to " + p.Name;
            }
            case "Command":
            {
                var q = Read<Command>(data);
                if (q.name == "LeaveAlliance" && me != null)
                {
                    Leave(me);
                    Send(c, "LeaveAlliance", q, "Command LeaveAlliance");
                    return "LeaveAlliance";
                }
                // IAPAgent asks before each purchase; validation itself stays refused (below).
                if (q.name == "CheckIapServer")
                {
                    Send(c, "IapServerAvailable", q, "Command CheckIapServer");
                    return "CheckIapServer";
                }
                if (q.name == "RequestUnits" && AllianceOf(me) != null && me.UnitRequest == null)
                {
                    me.UnitRequest = AllianceChatLine(AllianceOf(me), 1, me, "");
                    return q.name;
                }
                // The debug panel's enemy picker: the other players, by name.
                if (q.name == "GetFreeEnemies")
                {
                    string[] names = players.Values.Where(p => p != me && !string.IsNullOrEmpty(p.Name)).Select(p => p.Name).ToArray();
                    Send(c, "UserList", new UserList { users = string.Join(",", names) }, "UserList " + names.Length + " players");
                    return q.name;
                }
                if (q.name == "GetLatestAnnouncements")
                {
                    Send(c, "LatestAnnouncements", Announcements(), "AnnouncementsMessage " + announcements.Count + " announcements");
                    return q.name;
                }
                if (q.name == "RequestPlayerTopList" || q.name == "RequestAllianceTopList")
                    return TopList(c, me, q.name == "RequestAllianceTopList");
                if (q.name.Contains("DailyMissions") && me != null)
                    return DailyMissionsCommand(me, q.name);
                return q.name + " " + q.parameter + " (accepted, ignored)";
            }
            case "RequestTopList":
                return TopList(c, me, Read<RequestTopList>(data).isAlliance);
            case "GetWarInfo":
            case "GetPreviousWarInfo":
            {
                var q = Read<GetWarInfo>(data);
                GetWarInfo w = War(q.warId);
                Send(c, name, w, "GetWarInfo war " + w.warId + " with " + (w.allianceIds?.Length ?? 0) + " alliances");
                return "war " + q.warId;
            }
            case "DonateTroops":
            {
                var q = Read<DonateTroopsAction>(data);
                Player receiver = players.GetValueOrDefault(q.receiverUserId);
                Conn to = receiver?.Conn;
                if (to == null || to.Closed || receiver.UnitRequest == null || receiver.AllianceId != me?.AllianceId)
                {
                    q.receiverUserId = -1;
                    Send(c, "DonateTroopsResults", q, "DonateTroopsAction failed (receiver not connected or with no open request in the alliance)");
                    return "unit " + q.unitType + " to an absent player or no request";
                }
                // The request line becomes a donated one (specialMessageType 3, the donor's name as its message).
                Alliance a = AllianceOf(me);
                a.Chat.Remove(receiver.UnitRequest);
                receiver.UnitRequest = null;
                AllianceChatLine(a, 3, receiver, me.Name);
                q.donatorName = me?.Name ?? "";
                // The client sends no levels and this server holds no research: the unit comes at level 1.
                (q.damageLevel, q.healthLevel, q.sizeLevel) = ((byte)1, (byte)1, (byte)1);
                Send(to, "TroopDonationReceived", q, "DonateTroopsAction unit " + q.unitType + " from " + q.donatorName);
                Send(c, "DonateTroopsResults", q, "DonateTroopsAction slot " + q.unitSlot + " delivered");
                return "unit " + q.unitType + " to " + q.receiverUserId;
            }
            // The building menus' unit actions: accepted, logged with what they carry.
            case "TrainUnit":
            {
                var q = Read<TrainUnit>(data);
                return (q.adding ? "adds " : "takes back ") + q.trainAmount + " of unit " + q.unitType + " in building " + q.buildingId;
            }
            case "FinishUnitTrainingAction":
                return "building " + Read<FinishUnitTrainingAction>(data).buildingId + " finishes its training now";
            case "ResearchUnitAction":
            {
                var q = Read<ResearchUnitAction>(data);
                return "unit " + q.unitType + " research " + q.researchType;
            }
            case "SetReserveUnitAction":
            {
                var q = Read<SetReserveUnitAction>(data);
                return "building " + q.buildingId + " holds unit " + q.unitType;
            }
            // Every purchase validation is refused.
            case "InAppPurchase":
            {
                var q = Read<InAppPurchasMessage>(data);
                q.success = false;
                Send(c, "InAppPurchase", q, "InAppPurchasMessage success=false");
                return q.itemID + " (refused)";
            }
            case "InAppPurchaseMessageGooglePlay":
            {
                var q = Read<InAppPurchaseMessageGooglePlay>(data);
                q.success = false;
                q.verificationServerConnectionFailed = false;
                Send(c, "GooglePlayPurchase", q, "InAppPurchaseMessageGooglePlay success=false");
                return q.itemID + " (refused)";
            }
            case "InAppPurchaseAndroid":
            {
                var q = Read<InAppPurchaseAndroid>(data);
                q.success = false;
                q.reason = -1;
                Send(c, "InAppPurchaseAndroid", q, "InAppPurchaseAndroid success=false reason=-1");
                return q.itemID + " (refused)";
            }
            case "MoveAction":
            {
                var q = Read<MoveAction>(data);
                return q.moveType + " " + q.id + " to " + q.x + "," + q.y;
            }
            default:
                return "(accepted, ignored)";
        }
    }

    // Adds a line to the alliance chat and sends the chat to the members; returns the line.
    string AllianceChatLine(Alliance a, int type, Player from, string message, string name = null, long id = 0)
    {
        // NetClient reads these lines as "time,specialMessageType,name,id,message".
        string line = DateTime.UtcNow.ToString("o") + "," + type + "," + (string.IsNullOrEmpty(name) ? from?.Name ?? "" : name).Replace(',', ' ') + "," + (from?.Id ?? id) + "," + message;
        a.Chat.Add(line);
        if (a.Chat.Count > 50)
            a.Chat.RemoveAt(0);
        foreach (Player m in a.Members.Where(m => m.Conn != null && !m.Conn.Closed))
            Send(m.Conn, "GetAllianceChatMessages", new GetAllianceChatMessages(a.Id, a.Chat.ToArray(), 1), "GetAllianceChatMessages " + a.Chat.Count + " lines");
        return line;
    }

    string TopList(Conn c, Player me, bool alliance)
    {
        if (alliance)
        {
            Send(c, "RequestAllianceTopList", AllianceList(alliances.Values.OrderByDescending(RankOf)), "AllianceListMessage " + alliances.Count + " alliances");
            return "alliances";
        }
        var top = players.Values.OrderByDescending(p => p.BattleRank).ThenBy(p => p.Id).Take(100).ToList();
        Send(c, "TopListAction", new TopListAction
        {
            names = top.Select(p => p.Name).ToArray(), ids = top.Select(p => p.Id).ToArray(),
            battleRanks = top.Select(p => p.BattleRank).ToArray(), allianceIds = top.Select(p => p.AllianceId).ToArray(),
            levels = top.Select(p => p.Level).ToArray(), allianceNames = top.Select(p => AllianceOf(p)?.Name ?? "").ToArray(),
            allianceStatuses = top.Select(p => (short)p.AllianceStatus).ToArray(),
            allianceFrames = top.Select(p => AllianceOf(p)?.Frame ?? 0).ToArray(),
            allianceBanners = top.Select(p => AllianceOf(p)?.Banner ?? 0).ToArray(), warMasters = top.Select(p => false).ToArray(),
        }, "TopListAction " + top.Count + " players");
        int rank = me == null ? 0 : players.Values.OrderByDescending(p => p.BattleRank).ThenBy(p => p.Id).ToList().IndexOf(me) + 1;
        Send(c, "OwnRankInToplist", new Command("OwnRankInToplist", rank, DateTime.UtcNow), "Command " + rank);
        return "players";
    }

    // The client's DailyMissionType, in its order. The server counts what the syncs gain in coins,
    // supplies and units as collected and trained, and no battles won (a battle's end does not say
    // who won), so it hands out only the three it counts. It holds no base, so it makes the missions
    // for HQ level 1.
    static readonly string[] DailyMissionTypes = { "WinBattles", "CollectCoins", "CollectSupplies", "TrainUnits" };
    const int DailyMissionsPerDay = 3, BlueprintTypes = 4;
    // general.csv's "Daily missions cooldown hours".
    static readonly TimeSpan DailyMissionsCooldown = TimeSpan.FromHours(4);

    // A player's own load is the client's ask for its day's missions: new ones once the last
    // cooldown is over, else the running ones with their counters.
    void HandOutDailyMissions(Conn c, Player p)
    {
        if (p.Daily == null && DateTime.UtcNow < p.DailyCooldownEnd)
            return;
        if (p.Daily == null)
        {
            var types = Enumerable.Range(1, DailyMissionTypes.Length - 1).OrderBy(_ => Random.Shared.Next()).Take(DailyMissionsPerDay);
            p.Daily = new DailyMissionsMessage
            {
                startTime = DateTime.UtcNow, hqLevel = 1, taskTypes = types.Select(t => (byte)t).ToArray(),
                taskCounters = new int[DailyMissionsPerDay], allCompletedRewardBlueprintType = (byte)Random.Shared.Next(BlueprintTypes),
            };
        }
        Send(c, "NewDailyMissions", p.Daily, "DailyMissionsMessage " + string.Join(",", p.Daily.taskTypes.Select((t, i) => DailyMissionTypes[t] + " " + p.Daily.taskCounters[i])));
    }

    static void CountDaily(Player p, int type, int amount)
    {
        int i = p.Daily == null || amount <= 0 ? -1 : Array.IndexOf(p.Daily.taskTypes, (byte)type);
        if (i >= 0)
            p.Daily.taskCounters[i] += amount;
    }

    static string DailyMissionsCommand(Player p, string command)
    {
        if (command.StartsWith("StartDailyMissionsCooldown"))
        {
            p.Daily = null;
            p.DailyCooldownEnd = DateTime.UtcNow + DailyMissionsCooldown;
            return command + " (cooldown until " + p.DailyCooldownEnd.ToString("HH:mm") + ")";
        }
        return command + (p.Daily == null ? " (no missions held)" : " (missions " + string.Join(",", p.Daily.taskCounters) + ")");
    }

    Player NewPlayer(string name, long id)
    {
        var p = new Player { Id = id > 0 ? id : nextPlayerId, AdditionalId = Random.Shared.NextInt64(1, long.MaxValue) };
        nextPlayerId = Math.Max(nextPlayerId, p.Id + 1);
        p.Name = string.IsNullOrEmpty(name) ? "Player" + p.Id : name;
        players[p.Id] = p;
        return p;
    }

    static void Bind(Conn c, Player p)
    {
        c.Player = p;
        p.Conn = c;
    }

    Alliance AllianceOf(Player p) => p == null ? null : alliances.GetValueOrDefault(p.AllianceId);

    static int RankOf(Alliance a) => a.Members.Sum(m => m.BattleRank);

    static void Join(Player p, Alliance a, byte status)
    {
        a.Members.Add(p);
        (p.AllianceId, p.AllianceStatus) = (a.Id, status);
    }

    void Leave(Player p)
    {
        Alliance a = AllianceOf(p);
        (p.AllianceId, p.AllianceStatus) = (0, 0);
        p.UnitRequest = null;
        if (a == null)
            return;
        a.Members.Remove(p);
        if (a.Members.Count == 0)
            alliances.Remove(a.Id);
    }

    UserInfo Info(Player p)
    {
        Alliance a = AllianceOf(p);
        return new UserInfo
        {
            id = p.Id, name = p.Name, allianceID = p.AllianceId, battleRank = p.BattleRank, allianceName = a?.Name ?? "",
            level = p.Level, allianceStatus = p.AllianceStatus, countryID = "",
        };
    }

    static GetAllianceData AllianceData(Alliance a) => new GetAllianceData
    {
        allianceId = a.Id, name = a.Name, description = a.Description, battleRank = RankOf(a), type = a.Type,
        minRank = a.MinRank, memberCount = a.Members.Count, flagFrame = a.Frame, flagBanner = a.Banner,
    };

    static AllianceListMessage AllianceList(IEnumerable<Alliance> all)
    {
        var l = all.ToList();
        return new AllianceListMessage
        {
            names = l.Select(a => a.Name).ToArray(), ids = l.Select(a => a.Id).ToArray(), battleRanks = l.Select(RankOf).ToArray(),
            playerCounts = l.Select(a => a.Members.Count).ToArray(), minRanks = l.Select(a => a.MinRank).ToArray(),
            description = l.Select(a => a.Description).ToArray(), types = l.Select(a => a.Type).ToArray(),
            flagFrames = l.Select(a => a.Frame).ToArray(), flagBanners = l.Select(a => a.Banner).ToArray(),
            totalWarBullets = l.Select(a => 0).ToArray(),
        };
    }

    /// <summary>
    /// A war started on the console (GameServer.Console.cs) between its two alliances; any other war
    /// id: the first five alliances the server holds. All at score 0, ending at
    /// the next midnight UTC. The client reads allianceIds, allianceScores, the flag arrays and
    /// lastAttacks ("allianceId,ticks") in parallel, and playerScores as "userId,allianceId,bonus,score,won".
    /// </summary>
    GetWarInfo War(int warId)
    {
        var l = wars.TryGetValue(warId, out Alliance[] inWar) ? inWar.ToList() : alliances.Values.OrderBy(a => a.Id).Take(5).ToList();
        DateTime end = DateTime.UtcNow.Date.AddDays(1);
        var w = new GetWarInfo(warId) { currentWarEndTime = end, nextWarStartTime = end.AddDays(1) };
        if (l.Count == 0)
            return w;
        w.allianceIds = l.Select(a => a.Id).ToArray();
        w.allianceNames = l.Select(a => a.Name).ToArray();
        w.allianceScores = l.Select(a => 0).ToArray();
        w.allianceMemberCounts = l.Select(a => a.Members.Count).ToArray();
        w.allianceFlagFrames = l.Select(a => a.Frame).ToArray();
        w.allianceFlagBanners = l.Select(a => a.Banner).ToArray();
        w.lastAttacks = l.Select(a => a.Id + ",0").ToArray();
        w.playerScores = l.SelectMany(a => a.Members.Select(m => m.Id + "," + a.Id + ",0,0,0")).ToArray();
        return w;
    }
}
