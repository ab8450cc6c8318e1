/*
 * Builds the trees that drive an animal. Two methods build animation trees, a full one and a
 * reduced simulate variant. Both are priority selectors whose children are tried in the order they
 * are added. The third method builds the behaviour tree: a parallel root whose guard, attack and
 * moving branches each run under their own precondition. Each call makes a new tree bound to the
 * given animal, so no tree is shared between animals.
 */
using UnityEngine;
using CBehaviorTree;
public class AnimalTree
{
	public AnimalTree()
	{
		
	}
	
	/// <summary>
	/// Reduced animation tree: it has no victory, failure or prepare states, no blow-up, faint or
	/// collide nodes and no turning clips.
	/// </summary>
	public static BevTree<Animal> CreateanimationTree_Simulate(Animal animal)
	{
		BevTree<Animal> bevTree = new BevTree<Animal>(animal);
		
		// This root has a single child, so nothing plays unless the simulate playing precondition
		// holds.
		BevNode<Animal> nd_root = BevTreeFactory<Animal>.CreatePrioritySelectorNode(null, "animation_root_simulate");
		bevTree.Root = nd_root;
		Animation_Playing_Precondition_Simulate playingPrecondition = new Animation_Playing_Precondition_Simulate();
		BevNode<Animal> nd_playRoot = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_root, "animation_playRoot");
		nd_playRoot.SetNodePrecondition(playingPrecondition);
		// Glide is added first, so among the play-root children it is tried before jump, run, walk
		// and idle.
		nd_playRoot.AddChildNode(new Animation_Glide(nd_playRoot, null, "glide"));
		
		
		
		Animation_Jump_Precondition jump_pre = new Animation_Jump_Precondition();
		BevNode<Animal> nd_jumpSelector = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_playRoot, "jumpSelector");
		nd_jumpSelector.SetNodePrecondition(jump_pre);
		// In each movement selector the attack variant comes before the plain clip, so an attack
		// animation wins over the plain one whenever its node can run.
		nd_jumpSelector.AddChildNode(new Animation_Jump_Attack(nd_jumpSelector, null, "jumpAttack"));
		nd_jumpSelector.AddChildNode(new Animation_Jump(nd_jumpSelector, null, "jump"));

		
		
		Animation_Run_Precondition run_pre = new Animation_Run_Precondition();
		BevNode<Animal> nd_runSelector = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_playRoot, "runSelector");
		nd_runSelector.SetNodePrecondition(run_pre);
		nd_runSelector.AddChildNode(new Animation_Run_Attack(nd_runSelector, null, "runAttack"));
		nd_runSelector.AddChildNode(new Animation_Run(nd_runSelector, null, "run"));
		
		
		
		Animation_Walk_Precondition walk_pre = new Animation_Walk_Precondition();
		BevNode<Animal> nd_walkSelector = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_playRoot, "walkSelector");
		nd_walkSelector.SetNodePrecondition(walk_pre);
		nd_walkSelector.AddChildNode(new Animation_Walk_Attack(nd_walkSelector, null, "walkAttack"));
		nd_walkSelector.AddChildNode(new Animation_Walk(nd_walkSelector, null, "walk"));
		
		
		
		Animation_Idle_Precondition idle_pre = new Animation_Idle_Precondition();
		BevNode<Animal> nd_idleSelector = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_playRoot, "idleSelector");
		nd_idleSelector.SetNodePrecondition(idle_pre);
		nd_idleSelector.AddChildNode(new Animation_Idle_Attack(nd_idleSelector, null, "idleAttack"));
		nd_idleSelector.AddChildNode(new Animation_Idle(nd_idleSelector, null, "idle"));
		
		
		return bevTree;
	}
	
	/// <summary>
	/// Full animation tree: victory and failure are tried first, then the prepare idle, then
	/// everything gated by the playing precondition.
	/// </summary>
	public static BevTree<Animal> CreateAnimationTree(Animal animal)
	{
		BevTree<Animal> bevTree = new BevTree<Animal>(animal);
		
		BevNode<Animal> nd_root = BevTreeFactory<Animal>.CreatePrioritySelectorNode(null, "animation_root");
		bevTree.Root = nd_root;
		
		nd_root.AddChildNode(new Animation_Victory(nd_root, null, "victory"));
		nd_root.AddChildNode(new Animation_Failed(nd_root, null, "failed"));
		
		Animation_Perpare_Precondition prepare_pre = new Animation_Perpare_Precondition();
		// The idle clip node is used here again, gated by the prepare precondition.
		nd_root.AddChildNode(new Animation_Idle(nd_root, prepare_pre, "prepare_idle"));
		
		Animation_Playing_Precondition playingPrecondition = new Animation_Playing_Precondition();
		BevNode<Animal> nd_playRoot = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_root, "animation_playRoot");
		nd_playRoot.SetNodePrecondition(playingPrecondition);
		// Blow-up, faint and collide reactions are added ahead of the movement selectors, so they
		// override jump, run, walk and idle.
		nd_playRoot.AddChildNode(new Animation_BlowUp(nd_playRoot, null, "blowUp"));
		nd_playRoot.AddChildNode(new Animation_Faint(nd_playRoot, null, "faint"));
		nd_playRoot.AddChildNode(new Animation_Collide(nd_playRoot, null, "collide"));
		
		
		
		Animation_Jump_Precondition jump_pre = new Animation_Jump_Precondition();
		BevNode<Animal> nd_jumpSelector = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_playRoot, "jumpSelector");
		nd_jumpSelector.SetNodePrecondition(jump_pre);
		nd_jumpSelector.AddChildNode(new Animation_Jump_Attack(nd_jumpSelector, null, "jumpAttack"));
		nd_jumpSelector.AddChildNode(new Animation_Jump(nd_jumpSelector, null, "jump"));
		
		
		Animation_Run_Precondition run_pre = new Animation_Run_Precondition();
		BevNode<Animal> nd_runSelector = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_playRoot, "runSelector");
		nd_runSelector.SetNodePrecondition(run_pre);
		nd_runSelector.AddChildNode(new Animation_Run_Attack(nd_runSelector, null, "runAttack"));
		// The turning clips sit between the attack and the straight run, so a turn outranks the
		// plain run but not an attack; the walk selector follows the same order.
		nd_runSelector.AddChildNode(new Animation_Run_Left(nd_runSelector, null, "runLeft"));
		nd_runSelector.AddChildNode(new Animation_Run_Right(nd_runSelector, null, "runRight"));
		nd_runSelector.AddChildNode(new Animation_Run(nd_runSelector, null, "run"));
		
		
		
		Animation_Walk_Precondition walk_pre = new Animation_Walk_Precondition();
		BevNode<Animal> nd_walkSelector = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_playRoot, "walkSelector");
		nd_walkSelector.SetNodePrecondition(walk_pre);
		nd_walkSelector.AddChildNode(new Animation_Walk_Attack(nd_walkSelector, null, "walkAttack"));
		nd_walkSelector.AddChildNode(new Animation_Walk_Left(nd_walkSelector, null, "walkLeft"));
		nd_walkSelector.AddChildNode(new Animation_Walk_Right(nd_walkSelector, null, "walkRight"));
		nd_walkSelector.AddChildNode(new Animation_Walk(nd_walkSelector, null, "walk"));
		
		
		
		Animation_Idle_Precondition idle_pre = new Animation_Idle_Precondition();
		BevNode<Animal> nd_idleSelector = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_playRoot, "idleSelector");
		nd_idleSelector.SetNodePrecondition(idle_pre);
		nd_idleSelector.AddChildNode(new Animation_Idle_Attack(nd_idleSelector, null, "idleAttack"));
		nd_idleSelector.AddChildNode(new Animation_Idle(nd_idleSelector, null, "idle"));
		
		
		return bevTree;
	}
	
	/// <summary>
	/// The parallel root is gated by Play_Precondition, built with the AND finish condition, and
	/// runs its guard, attack and moving branches side by side.
	/// </summary>
	public static BevTree<Animal> CreateBevTree(Animal animal)
	{
		BevTree<Animal> bevTree = new BevTree<Animal>(animal);
		BevNode<Animal> nd_root = BevTreeFactory<Animal>.CreateParallelNode(null, E_ParallelFinishCondition.k_PFC_AND, "bev_root");
		bevTree.Root = nd_root;
		Play_Precondition playingPrecondition = new Play_Precondition();
		nd_root.SetNodePrecondition(playingPrecondition);
		
	
		Guard_Precondition guardPrecondition = new Guard_Precondition();
		BevNode<Animal> nd_guardSelector = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_root, "bev_guardSelector");
		nd_guardSelector.SetNodePrecondition(guardPrecondition);
		// The guard branch is gated by Guard_Precondition, and Unbetable is tried before Rebound.
		nd_guardSelector.AddChildNode(new Terminal_Unbetable(nd_guardSelector, null, "bev_unbetable"));
		nd_guardSelector.AddChildNode(new Terminal_Rebound(nd_guardSelector, null, "bev_rebound"));
		
		
		
		// This variable holds an Attack_Precondition, which gates the attack branch; its children
		// are tried in the order attack, collide, missile, UFO, rake, so a plain attack outranks
		// using an item.
		Attack_Precondition attackPrecondition = new Attack_Precondition();
		BevNode<Animal> nd_attackSelector = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_root, "bev_attckSelector");
		nd_attackSelector.SetNodePrecondition(attackPrecondition);
		nd_attackSelector.AddChildNode(new Terminal_Attack(nd_attackSelector, null, "bev_attck"));
		nd_attackSelector.AddChildNode(new Terminal_Collide(nd_attackSelector, null, "bev_collide"));
		nd_attackSelector.AddChildNode(new Terminal_Missile(nd_attackSelector, null, "bev_Missile"));
		nd_attackSelector.AddChildNode(new Terminal_UFO(nd_attackSelector, null, "bev_ufo"));
		nd_attackSelector.AddChildNode(new Terminal_Rake(nd_attackSelector, null, "bev_rake"));
		
		
		
		Moving_Precondition movingPrecondition = new Moving_Precondition();
		BevNode<Animal> nd_movingSelector = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_root, "bev_movingSelector");
		nd_movingSelector.SetNodePrecondition(movingPrecondition);
		// MoveToTarget is added before the avoid selector, so it is tried first among the moving
		// children.
		nd_movingSelector.AddChildNode( new Terminal_MoveToTarget(nd_movingSelector, null, "bev_moveToTarget"));
		
		
		Avoid_Precondition avoidPrecondition = new Avoid_Precondition();
		// The avoid selector is a child of the moving selector, so it is reached only through
		// Moving_Precondition and is also gated by its own Avoid_Precondition; going round is
		// tried before jumping over, and NotAvoid comes last.
		BevNode<Animal> nd_avoidSelector = BevTreeFactory<Animal>.CreatePrioritySelectorNode(nd_movingSelector, "bev_avoidSelector");
		nd_avoidSelector.SetNodePrecondition(avoidPrecondition);
		nd_avoidSelector.AddChildNode(new Terminal_MoveRoundToTarget(nd_avoidSelector, null, "bev_moveRoundToTarget"));
		nd_avoidSelector.AddChildNode(new Terminal_JumpOverToTarget(nd_avoidSelector, null, "bev_jumpOverToTarget"));
		nd_avoidSelector.AddChildNode(new Terminal_NotAvoidToTarget(nd_avoidSelector, null, "bev_notAvoidtoTarget"));
		return bevTree;
	}	
}
