/*
 * Shows or hides a group of AnimatedEntry components together by forwarding Show and Hide to each
 * entry in a list, which can be filled in the inspector or by scanning this object and its
 * children.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatedCanvas : MonoBehaviour {
	public List<AnimatedEntry> animatedEntries;

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Looks only two levels deep and appends without clearing, so a second call adds duplicate
	/// entries.
	/// </summary>
	void FindAnimatedEntryChildren() {
		//FIRST LEVEL CHILDREN
		if(GetComponent<AnimatedEntry>()) {
			animatedEntries.Add(GetComponent<AnimatedEntry>());
		}
		foreach(Transform child in transform) {
			if(child.GetComponent<AnimatedEntry>()) {
				animatedEntries.Add(child.GetComponent<AnimatedEntry>());
			}


			//SECOND LEVEL CHILDREN
			foreach(Transform child2 in child) {
				if(child2.GetComponent<AnimatedEntry>()) {
					animatedEntries.Add(child2.GetComponent<AnimatedEntry>());
				}	
			}
		}
	}

	//Show Animated Canvas
	public void Show() {
		foreach(AnimatedEntry animatedEntry in animatedEntries) {
			// Skips entries whose objects were destroyed or left empty.
			if(animatedEntry != null) {
				animatedEntry.Show();
			}
		}
	}

	//Hide Animated Canvas
	public void Hide() {
		foreach(AnimatedEntry animatedEntry in animatedEntries) {
			if(animatedEntry != null) {
				animatedEntry.Hide();
			}
		}
	}
}
