using UnityEngine;

[RequireComponent(typeof(Animator))]

public class IKControl : MonoBehaviour {

	protected Animator animator;
	public bool ikActive = false;
	public Transform rightHandObj = null;
	public Transform leftHandObj = null;
	public Transform lookObj = null;

	void Start () 
	{
		animator = GetComponent<Animator>();
	}

	//a callback for calculating IK
	void OnAnimatorIK()
	{
		// Unity calls this only on layers with IK Pass enabled.
		if(animator) {
			//if the IK is active, set the position and rotation directly to the goal.
			if(ikActive) {

				// Set the look target position, if one has been assigned
				if(lookObj != null) {
					// A weight of 0.3 turns the head only partly toward the target.
					animator.SetLookAtWeight(0.3f);
					animator.SetLookAtPosition(lookObj.position);
				}
				
				// Set the right hand target position and rotation, if one has been assigned
				if(rightHandObj != null) {
					// A weight of 1 makes the goal fully override the animated hand.
					animator.SetIKPositionWeight(AvatarIKGoal.RightHand,1);
					animator.SetIKRotationWeight(AvatarIKGoal.RightHand,1);
					animator.SetIKPosition(AvatarIKGoal.RightHand,rightHandObj.position);
					animator.SetIKRotation(AvatarIKGoal.RightHand,rightHandObj.rotation);
				}

				// Set the left hand target position and rotation, if one has been assigned
				if (leftHandObj != null) {
					animator.SetIKPositionWeight(AvatarIKGoal.LeftHand,1);
					animator.SetIKRotationWeight(AvatarIKGoal.LeftHand,1);
					animator.SetIKPosition(AvatarIKGoal.LeftHand,leftHandObj.position);
					animator.SetIKRotation(AvatarIKGoal.LeftHand,leftHandObj.rotation);
				}        
			}
			else {
				// When inactive, the right hand and look weights return to 0 so the animation
				// plays unchanged.
				animator.SetIKPositionWeight(AvatarIKGoal.RightHand,0);
				animator.SetIKRotationWeight(AvatarIKGoal.RightHand,0); 
				animator.SetLookAtWeight(0);
			}
		}
	}    
}
