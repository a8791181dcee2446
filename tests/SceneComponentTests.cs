/*
 * Checks four small scene components by adding them to bare GameObjects and stepping the engine,
 * with each test starting from EngineHost.Reset. Near compares floats, and vectors axis by axis,
 * within 0.001. Every outcome is read back from the transforms, materials and components after a
 * set number of frames: RotateObject's turn, the render queues that ParticleRenderOrder and its
 * switcher give, and TurretArise's scaling and self-removal.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The small scene components, run through the frame loop as the engine runs them.
[Collection("Engine")]
public class SceneComponentTests
{
	/// <summary>
	/// Thirty frames make one second.
	/// </summary>
	const float Frame = 1f / 30f;

	public SceneComponentTests()
	{
		EngineHost.Reset();
	}

	static void Near(float expected, float actual)
	{
		Assert.True(Math.Abs(expected - actual) < 1e-3f, "expected " + expected + ", got " + actual);
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		Near(expected.x, actual.x);
		Near(expected.y, actual.y);
		Near(expected.z, actual.z);
	}

	/// <summary>
	/// After 30 frames (one second) the expected turn is 12 degrees for speed 30 and -4 degrees for
	/// both -1 and 0.
	/// </summary>
	[Theory]
	[InlineData(30f, 12f)]
	[InlineData(-1f, -4f)]
	[InlineData(0f, -4f)]
	public void RotateObjectTurnsAboutItsForwardAxisAtItsFixedSpeed(float inspectorSpeed, float degreesPerSecond)
	{
		GameObject go = new GameObject("rotor");
		go.AddComponent<RotateObject>().speed = inspectorSpeed;

		EngineHost.RunFrames(30, Frame);

		// Turning by a about z takes up from (0,1,0) to (-sin a, cos a, 0); at 12 degrees that is
		// about (-0.208, 0.978, 0). Forward staying (0,0,1) shows the turn is about z alone.
		double angle = degreesPerSecond * Math.PI / 180.0;
		Near(new Vector3((float)-Math.Sin(angle), (float)Math.Cos(angle), 0f), go.transform.up);
		Near(new Vector3(0f, 0f, 1f), go.transform.forward);
	}

	[Fact]
	public void ParticleRenderOrderGivesTheRendererACopyWithItsQueueAndDestroysItWithTheObject()
	{
		GameObject go = new GameObject("sparks");
		Renderer ren = go.AddComponent<Renderer>();
		Material shared = new Material { renderQueue = 2000 };
		ren.sharedMaterial = shared;
		go.AddComponent<ParticleRenderOrder>().renderQueue = 3100;

		// One frame in, the renderer holds a new material with queue 3100 while the shared one
		// keeps 2000.
		EngineHost.Step(Frame);
		Material copy = ren.sharedMaterial;
		Assert.Equal((3100, 2000), (copy.renderQueue, shared.renderQueue));

		// Destroying the object destroys the copy too; Unity's overloaded == reports a destroyed
		// object as null.
		Object.Destroy(go);
		EngineHost.Step(Frame);
		Assert.True(copy == null);
	}

	[Fact]
	public void ParticleRenderOrderSwitcherSwitchesBetweenItsTwoQueues()
	{
		GameObject go = new GameObject("sparks");
		Renderer ren = go.AddComponent<Renderer>();
		Material shared = new Material { renderQueue = 2000 };
		ren.sharedMaterial = shared;
		ParticleRenderOrderSwitcher switcher = go.AddComponent<ParticleRenderOrderSwitcher>();
		switcher.renderQueue1 = 3000;
		switcher.renderQueue2 = 2995;

		// The first frame applies renderQueue1. SwitchRenderOrder(false) picks renderQueue2 and
		// true picks renderQueue1, while the shared material keeps 2000 throughout.
		EngineHost.Step(Frame);
		Assert.Equal(3000, ren.sharedMaterial.renderQueue);
		switcher.SwitchRenderOrder(false);
		Assert.Equal(2995, ren.sharedMaterial.renderQueue);
		switcher.SwitchRenderOrder(true);
		Assert.Equal(3000, ren.sharedMaterial.renderQueue);
		Assert.Equal(2000, shared.renderQueue);
	}

	[Fact]
	public void TurretAriseShowsThePartsScalesThroughTheMiddleToTheEndAndRemovesItself()
	{
		GameObject turret = new GameObject("turret");
		Transform wrapper = new GameObject("wrapper").transform;
		wrapper.parent = turret.transform;
		wrapper.localScale = new Vector3(2f, 2f, 2f);
		// part_01 to part_03 under the scaled wrapper, hidden until ActivateTurret shows them.
		Transform[] parts = new Transform[3];
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i] = new GameObject("part_0" + (i + 1)).transform;
			parts[i].parent = wrapper;
			parts[i].gameObject.SetActive(false);
		}
		Transform shadow = new GameObject("shadow").transform;
		shadow.parent = turret.transform;
		shadow.localScale = new Vector3(1.5f, 1.5f, 1f);
		shadow.gameObject.SetActive(false);
		TurretArise arise = turret.AddComponent<TurretArise>();

		arise.ActivateTurret(parts[0], parts[1], parts[2], shadow);
		Assert.All(parts, p => Assert.True(p.gameObject.activeSelf));
		Assert.True(shadow.gameObject.activeSelf);

		// 5 lerp units a second: each leg takes 0.2 s, ten fixed steps of 0.02 s.
		EngineHost.RunFrames(10, 0.02f);
		// After the first leg the wrapper has gone from (2,2,2) to the middle scale (1.6, 3, 2);
		// the shadow keeps its scale and the component is still attached.
		Near(new Vector3(1.6f, 3f, 2f), wrapper.localScale);
		Near(new Vector3(1.5f, 1.5f, 1f), shadow.localScale);
		Assert.True(turret.GetComponent<TurretArise>() != null);

		// Eleven more steps cover the second leg's ten, bringing the wrapper back to (2,2,2), and
		// the component has removed itself.
		EngineHost.RunFrames(11, 0.02f);
		Near(new Vector3(2f, 2f, 2f), wrapper.localScale);
		Near(new Vector3(1.5f, 1.5f, 1f), shadow.localScale);
		Assert.True(turret.GetComponent<TurretArise>() == null);
		// The destroyed component compares equal to null, while the turret object itself lives on.
		Assert.True(arise == null);
		Assert.False(turret == null);
	}
}
