/*
 * Checks that PlayerBase.UpdateBase fires the base's GameEventSystem events once their time has
 * passed and in time order, and that a moved or lengthened event fires once at its new time. It
 * also checks GameResource's multiply-and-add arithmetic and labels, and that TreeAnimation sways
 * a tree's sprite mesh together with its shadow. The constructor hooks three listeners that log
 * each fired event as its kind and id into fired. The tests compare against that log; xUnit makes
 * a new instance for each test, so the log starts empty.
 */
using System;
using System.Collections.Generic;
using Base;
using UnityEngine;
using Xunit;

// The base's timed events run by its clock, the resources' arithmetic, and a tree of the base.
[Collection("Engine")]
public class GameEventTests
{
	static readonly DateTime T0 = new DateTime(2026, 3, 10, 10, 0, 0);
	readonly GVar g = GVar.Instance;
	readonly List<string> fired = new List<string>();
	readonly PlayerBase playerBase = new PlayerBase();
	readonly GameEventSystem events;

	public GameEventTests()
	{
		// The engine and GVar.Instance are shared statics, which is why the class is in the Engine
		// collection: xUnit runs that collection's tests one at a time, and each test starts from
		// a reset engine.
		EngineHost.Reset();
		g.LoadCsvAndForceInit(null);
		g.user = new User();
		g.playerMap = new PlayerMap();
		g.timestamp = T0;
		g.playerBase = playerBase;
		events = playerBase.gameEventSystem;
		events.AddListenerForBoostEnded(id => fired.Add("boost " + id));
		events.AddListenerForUnitTrainingCompleted(id => fired.Add("training " + id));
		events.AddListenerForCardDevelopCompletedHandler(id => fired.Add("develop " + id));
	}

	[Fact]
	public void EventsFireInTimeOrderOnceTheirTimeHasPassed()
	{
		// The slot's building id and end time match the Training event added next; the test
		// expects firing that event to mark the slot trained and to put its units, ids 5 and 6,
		// into baseUnits.
		playerBase.unitSlots.Add(new UnitSlot { unitType = UnitBase.UnitType.Grenadier, ids = { 5, 6 }, buildingId = 3, trainingEndTime = T0.AddMinutes(3) });
		events.AddEvent(new GameEvent(GameEventType.Training, T0.AddMinutes(3), 3));
		events.AddEvent(new GameEvent(GameEventType.BoostEnded, T0.AddMinutes(1), 7));
		events.AddEvent(new GameEvent(GameEventType.Development, T0.AddMinutes(2), 4));

		// At exactly the first event's time nothing fires: an event fires only once the clock is
		// past it, not when the two are equal.
		playerBase.UpdateBase(T0.AddMinutes(1));
		Assert.Empty(fired);
		// 2.5 minutes passes the boost (1 min) and development (2 min) events but not the training
		// (3 min), and they fire in time order, not in the order they were added.
		playerBase.UpdateBase(T0.AddMinutes(2.5));
		Assert.Equal(new[] { "boost 7", "develop 4" }, fired);
		Assert.False(playerBase.unitSlots[0].isTrained);
		playerBase.UpdateBase(T0.AddMinutes(10));
		Assert.Equal(new[] { "boost 7", "develop 4", "training 3" }, fired);
		Assert.True(playerBase.unitSlots[0].isTrained);
		Assert.Equal(new[] { 5, 6 }, playerBase.baseUnits.ConvertAll(unit => unit.id));
		// -1 means no event is left to complete.
		Assert.Equal(-1, events.firstEventToCompleteIndex);
	}

	[Fact]
	public void AMovedTrainingEventFiresAtItsNewTime()
	{
		events.AddEvent(new GameEvent(GameEventType.Development, T0.AddMinutes(10), 4));
		events.AddEvent(new GameEvent(GameEventType.Training, T0.AddMinutes(10), 3));
		// Moves the Training event from 10 minutes to 2; the Development event at the old time
		// stays there, so only training has fired by minute 3.
		events.ResetTrainingCompleteTime(T0.AddMinutes(10), T0.AddMinutes(2));
		playerBase.UpdateBase(T0.AddMinutes(3));
		Assert.Equal(new[] { "training 3" }, fired);
		playerBase.UpdateBase(T0.AddMinutes(11));
		Assert.Equal(new[] { "training 3", "develop 4" }, fired);
	}

	[Fact]
	public void ABoostLengthenedAgainEndsOnceAtItsNewEnd()
	{
		BuildingBase hq = playerBase.AddNewBuilding(BuildingType.HQ, new Vector2i(18, 18));
		// Two one-hour boosts (3600 seconds each) from T0 end at two hours; the second replaces
		// the first end instead of adding another BoostEnded event.
		hq.ActivateBoost(3600);
		hq.ActivateBoost(3600);
		// A removal needs the type and the time.
		events.RemoveEvent(GameEventType.Training, T0.AddHours(2));
		// At 1.5 hours the first hour is over, yet nothing fires, because the end has moved to two
		// hours.
		playerBase.UpdateBase(T0.AddHours(1.5));
		Assert.Empty(fired);
		playerBase.UpdateBase(T0.AddHours(2.5));
		Assert.Equal(new[] { "boost " + hq.id }, fired);
		// The empty list shows that no stale end from the first boost is left.
		Assert.Empty(events.eventList);
	}

	[Fact]
	public void ResourcesMultiplyRoundingUpAndAddUnderTheSecondType()
	{
		GameResource coins = new GameResource(10, GameResource.ResourceType.Coins);
		// 10 × 1.25 = 12.5 rounds up to 13 and 10 × 0.01 = 0.1 rounds up to 1, while 10 × 0 stays
		// 0; the type is kept.
		Assert.Equal(13, (coins * 1.25f).amount);
		Assert.Equal(1, (coins * 0.01f).amount);
		Assert.Equal(0, (coins * 0f).amount);
		Assert.Equal(GameResource.ResourceType.Coins, (coins * 2f).type);
		// Amounts add (10 + 7 = 17), and the sum takes the right operand's type, Supplies, whose
		// label carries steelTag.
		GameResource sum = coins + new GameResource(7, GameResource.ResourceType.Supplies);
		Assert.Equal(17, sum.amount);
		Assert.Equal(GameResource.ResourceType.Supplies, sum.type);
		Assert.Equal("17" + StringHelper.steelTag, sum.ToString());
		Assert.Equal("0" + StringHelper.coinsTag, GameResource.None().ToString());
		Assert.Equal(StringHelper.medalsTag, new GameResource(1, GameResource.ResourceType.Medals).GetTypeNguiIcon());
		Assert.Equal(StringHelper.allianceTag, new GameResource(1, GameResource.ResourceType.AllianceMoney).GetTypeNguiIcon());
	}

	[Theory]
	[InlineData(TerrainType.Grass, true)]
	[InlineData(TerrainType.Snow, false)]
	public void ATreeSwaysWithItsShadowExceptOnSnow(TerrainType terrain, bool sways)
	{
		playerBase.terrainType = terrain;
		// As a tree of the base is made: Tree/Wrapper/Pivot/Sprite/SpriteChild, its shadow Tree/Shadow/SpriteChild.
		GameObject tree = new GameObject("Tree");
		Mesh shadow = Quad(Child("Shadow/SpriteChild", tree.transform));
		GameObject sprite = Child("Wrapper/Pivot/Sprite/SpriteChild", tree.transform);
		Mesh mesh = Quad(sprite);
		// TreeAnimation goes on the sprite only; the test expects it to move the shadow's mesh in
		// step with the sprite's mesh.
		sprite.AddComponent<TreeAnimation>();

		float largest = 0f;
		// 150 frames of 1/30 s is five seconds of game time.
		for (int i = 0; i < 150; i++)
		{
			EngineHost.Step(1f / 30f);
			largest = Math.Max(largest, Math.Abs(mesh.vertices[0].x));
			// Each frame the shadow's top vertices (0 and 1, y = 1) follow the sprite's, and the
			// bottom-left vertex stays at x 0, so only the top sways.
			Assert.Equal(mesh.vertices[0].x, shadow.vertices[0].x);
			Assert.Equal(mesh.vertices[1].x - 1f, shadow.vertices[1].x - 1f);
			Assert.Equal(0f, mesh.vertices[2].x);
		}
		// On grass the top moves more than 0.001 at some point, on snow it never does, and either
		// way it stays within 0.08.
		Assert.Equal(sways, largest > 0.001f);
		Assert.True(largest <= 0.08f);
	}

	/// <summary>
	/// Makes one GameObject per name in the path, each parented to the one made before, and returns
	/// the last; parent is reused as the running parent.
	/// </summary>
	static GameObject Child(string path, Transform parent)
	{
		GameObject go = null;
		foreach (string name in path.Split('/'))
		{
			go = new GameObject(name);
			go.transform.parent = parent;
			parent = go.transform;
		}
		return go;
	}

	/// <summary>
	/// A unit square in the x-y plane with vertices top-left, top-right, bottom-left, bottom-right;
	/// the mesh goes into a new MeshFilter on go and is returned so the test can read its vertices
	/// each frame.
	/// </summary>
	static Mesh Quad(GameObject go)
	{
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(0, 0, 0), new Vector3(1, 0, 0) };
		go.AddComponent<MeshFilter>().mesh = mesh;
		return mesh;
	}
}
