using UnityEngine;
using System.Collections.Generic;

//This script runs the custom update and late update functions of the registered
//ExecutionOrderBehaviour components in a prioritised order

public class ExecutionOrderController : MonoBehaviour {
	public List<ExecutionOrderBehaviour> behaviours = new List<ExecutionOrderBehaviour>();
	
	public void Register(ExecutionOrderBehaviour behaviour) {
		// The Contains check stops re-enabling from adding a duplicate. Sorting after each add
		// keeps priority order.
		if(!behaviours.Contains(behaviour)) {
			behaviours.Add(behaviour);
			behaviours.Sort();
		}
	}
	
	void Update() {
		// Custom updates are skipped while paused or on zero-length frames.
		if(Time.deltaTime == 0f || Time.timeScale == 0f)
			return;
		
		foreach(ExecutionOrderBehaviour b in behaviours) {
			b.UpdateCustom();
		}
	}
	
	void LateUpdate() {
		if(Time.deltaTime == 0f || Time.timeScale == 0f)
			return;
		
		foreach(ExecutionOrderBehaviour b in behaviours) {
			b.LateUpdateCustom();
		}
	}
}
