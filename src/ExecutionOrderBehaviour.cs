using UnityEngine;

//This script is a component that registers with ExecutionOrderController to have
//custom update and late update functions executed in a prioritised order

public class ExecutionOrderBehaviour : MonoBehaviour, System.IComparable<ExecutionOrderBehaviour> {
	public int priority;
	
	/// <summary>
	/// Needs an ExecutionOrderController on the same GameObject.
	/// </summary>
	void OnEnable() {
		GetComponent<ExecutionOrderController>().Register(this);
	}
	
	/// <summary>
	/// Ascending priority: lower values run first.
	/// </summary>
	public int CompareTo(ExecutionOrderBehaviour other) {
		return priority.CompareTo(other.priority);
	}
	
	public virtual void UpdateCustom() {
	}
	
	public virtual void LateUpdateCustom() {
	}
}
