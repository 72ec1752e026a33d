// Stand-in for Behavior Designer (BehaviorDesigner.Runtime and .Tasks). The task graph of a tree
// lives in an editor-made asset (an ExternalBehaviorTree such as "BehaviorTree/OtherPlayerAITree")
// that does not exist here, so a BehaviorTree is a plain component that holds its
// ExternalBehavior and runs no task. Task and its Action/Conditional kinds keep the hooks the
// game's tasks override, and reach the owner's object through gameObject/transform.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	public abstract class ExternalBehavior : UnityEngine.Object
	{
	}

	public class ExternalBehaviorTree : ExternalBehavior
	{
	}

	public abstract class Behavior : MonoBehaviour
	{
		public ExternalBehavior ExternalBehavior { get; set; }
	}

	public class BehaviorTree : Behavior
	{
	}
}

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus
	{
		Inactive,
		Failure,
		Success,
		Running,
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class TaskCategoryAttribute : Attribute
	{
		public readonly string Category;

		public TaskCategoryAttribute(string category) { Category = category; }
	}

	public abstract class Task
	{
		// The object of the tree that runs the task.
		protected GameObject gameObject;
		protected Transform transform;

		public virtual void OnAwake() { }
		public virtual void OnStart() { }
		public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
		public virtual void OnEnd() { }

		protected T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public abstract class Action : Task
	{
	}

	public abstract class Conditional : Task
	{
	}
}
