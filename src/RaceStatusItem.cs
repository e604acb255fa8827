/*
 * Base state for RaceManager's status machine: it holds the manager and the status MoveStatusNext
 * switches to, with empty hooks for subclasses.
 */
using UnityEngine;

public class RaceStatusItem
{	
	protected RaceManager mgr;
	protected RaceStatus next;
	
	public RaceStatusItem(RaceManager mgr, RaceStatus next) {
		this.mgr = mgr;
		this.next = next;
	}
	
	protected void MoveStatusNext() {
		mgr.SwitchStatus(next);
	}
	
	public virtual void Enter(RaceStatus from) {}
	public virtual void Leave(RaceStatus to) {}
	public virtual void Update() {}
}
