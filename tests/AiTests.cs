// The AI frameworks run through the game's own AI: an animal's animation tree, the Women state
// machine with the world's messages, and an animal's timed faint.
using CBehaviorTree;
using MStateMachine;
using UnityEngine;
using Xunit;

public class AiTests
{
	[Fact]
	public void AnimationTreeRunsTheFirstValidNodeAndSwitchesToAHigherOne()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("Bull");
		go.AddComponent<Rigidbody>();
		PlayerController controller = go.AddComponent<PlayerController>();
		controller.animationComponent = go.AddComponent<Animation>();
		Bull bull = new Bull(0, false, null);
		controller.animal = bull;
		bull.SetPlayerController(controller);
		bull.SetPropertyData(new PropertyData());
		BevTree<Animal> tree = AnimalTree.CreateanimationTree_Simulate(bull);

		bull.ChangeBaseAnimationState(Animal.BaseAnimationState.IDLE);
		tree.Update();
		Assert.Equal("idle", tree.Root.oGetActiveNode().GetDebugName());
		Assert.Equal("idle", bull.curAnimationName);

		// The walk selector comes before the idle one, so walking takes over from idling.
		bull.ChangeBaseAnimationState(Animal.BaseAnimationState.WALK);
		tree.Update();
		Assert.Equal("walk", tree.Root.oGetActiveNode().GetDebugName());
		Assert.Equal("walk", bull.curAnimationName);
		Assert.Equal("idle", bull.preAnimationName);
	}

	[Fact]
	public void WomenStateMachineChangesStateOnAMessageAndBackWhenDone()
	{
		EngineHost.Reset();
		BaseWorld world = new BaseWorld();
		Women women = new Women(7);
		BaseWorld.entityManager.registerEntity(women);

		BaseWorld.messageDispatcher.DispatchMessage(0, 0, 7, MessageType.MSG_GOHOME, null);
		Assert.Same(Women.BoilWater_State, women.getStateMachine().CurState);

		// The water passes 100 degrees on the 101st update, then she rests again.
		for (int i = 0; i < 100; i++)
		{
			world.Update();
		}
		Assert.Same(Women.BoilWater_State, women.getStateMachine().CurState);
		world.Update();
		Assert.Same(Women.Rest_State, women.getStateMachine().CurState);
	}

	[Fact]
	public void DelayedMessageArrivesAfterItsDelayInGameTime()
	{
		EngineHost.Reset();
		BaseWorld world = new BaseWorld();
		Women women = new Women(8);
		BaseWorld.entityManager.registerEntity(women);

		BaseWorld.messageDispatcher.DispatchMessage(1.0, 0, 8, MessageType.MSG_GOOUT, null);
		for (int i = 0; i < 20; i++)
		{
			EngineHost.Frame();
			world.Update();
		}
		Assert.Same(Women.Rest_State, women.getStateMachine().CurState);
		for (int i = 0; i < 20; i++)
		{
			EngineHost.Frame();
			world.Update();
		}
		Assert.Same(Women.Cook_State, women.getStateMachine().CurState);
	}

	[Fact]
	public void FaintPropertyEndsWhenItsDurationIsUp()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("Bull");
		Bull bull = new Bull(0, false, null);
		Motor motor = go.AddComponent<Motor>();
		// The motor's own FixedUpdate needs a whole racer; here it only has to be there to restart.
		motor.enabled = false;
		bull.SetMotor(motor);
		bull.faint_Property.SetValueAndDuration(2f, 1f);
		PropertyMachine<Animal> machine = new PropertyMachine<Animal>(bull);
		bull.ChangeBaseAnimationState(Animal.BaseAnimationState.FAINT);

		machine.AddProperty(bull.faint_Property);
		EngineHost.Frames(20);
		machine.Update();
		Assert.True(bull.IsFaint());

		// Once the second has passed, the faint exits and the animal walks on.
		EngineHost.Frames(20);
		machine.Update();
		Assert.True(bull.IsWalk());
	}

	[Fact]
	public void WalkersFleeAlongTheEscapeRouteAndStartANewRouteForward()
	{
		EngineHost.Reset();
		System.Func<string, Vector3[], PatrolRoute> route = (name, points) =>
		{
			PatrolRoute r = new GameObject(name).AddComponent<PatrolRoute>();
			foreach (Vector3 p in points)
			{
				GameObject point = new GameObject("P");
				point.transform.position = p;
				r.patrolPoints.Add(point.transform);
			}
			return r;
		};
		System.Func<GameObject> walker = () =>
		{
			GameObject go = new GameObject("Walker");
			go.SetActive(false);
			go.transform.parent = new GameObject("Region").transform;
			go.AddComponent<Rigidbody>().isKinematic = true;
			go.AddComponent<AIMotor>();
			return go;
		};

		// Escaping, the character runs for the escape route's nearest point (west), not along its patrol (north).
		GameObject fleeing = walker();
		AIMoveController move = fleeing.AddComponent<AIMoveController>();
		move.motor = fleeing.GetComponent<AIMotor>();
		move.patrolRoute = route("Patrol", new[] { new Vector3(0, 0, 10), new Vector3(10, 0, 10) });
		move.escapeRoute = route("Escape", new[] { new Vector3(-10, 0, 0), new Vector3(-20, 0, 0) });
		fleeing.SetActive(true);
		move.StartEscape();
		EngineHost.Frame();
		Assert.Equal(new Vector3(-1, 0, 0), move.motor.movementDirection);

		// A walker that turned back at the end of a ping-pong route walks a new route forward from its nearest point.
		GameObject person = walker();
		PeopleMoveController people = person.AddComponent<PeopleMoveController>();
		people.motor = person.GetComponent<AIMotor>();
		person.SetActive(true);
		person.transform.position = new Vector3(20, 0, 0);
		people.StartMove(new System.Collections.Generic.List<Vector3> { Vector3.zero, new Vector3(10, 0, 0), new Vector3(20, 0, 0) }, true, true, MoveType.WALK);
		EngineHost.Frame();
		person.transform.position = new Vector3(10, 0, 10);
		people.StartMove(new System.Collections.Generic.List<Vector3> { new Vector3(0, 0, 10), new Vector3(10, 0, 10), new Vector3(20, 0, 10) }, false, false, MoveType.RUN);
		EngineHost.Frames(2);
		Assert.Equal(new Vector3(1, 0, 0), people.motor.movementDirection);
	}
}
