/*
 * Decides each frame whether the character is in cover and drives the Animator to match.
 * CoverInput casts a ray ahead from CoverDetector; on a hit, AutoCover enters cover only when the
 * character is standing still and the front, left and right detectors all touch a surface close
 * by. Update then drops cover on parkour or fast movement, sets CoverFull from the upper detector,
 * and fires the enter and exit triggers once per change. With no PhotonView the triggers are set
 * directly; with one, only the owner runs this and sends them as buffered RPCs.
 */
using UnityEngine;
using System.Collections;

public class CoverSystemControl : MonoBehaviour
{
	Animator anim;
	AnimStates AS_Script;
	AnimatorStateInfo stateInfo;

	bool CoverEntered;

	public LayerMask CastLayer;

	/// <summary>
	/// Last hit from CoverInput's forward ray; ProcessMatchTarget reads it before the next raycast,
	/// so it holds the previous frame's hit.
	/// </summary>
	RaycastHit Coverhit;
	[Header("Cover Stuffs")]
	public bool CloseCall = false;
	public bool Cover;
	public bool CoverFull;
	public bool CoverOutLeft;
	public bool CoverOutRight;
	public bool BlindFire;
	public float cvrdtector = 4;
	private float cvrdtectorSprint = 5;
	/// <summary>
	/// Inspector value of cvrdtector saved in Start, restored whenever the sprint range is not in
	/// use.
	/// </summary>
	private float cvrddetectordefault;
	public float cvrdCloseDist = 2.0f;
	public float cvrdDistanceAuto = 0.5f;

	public Transform CoverDetector;
	public Transform CoverDetectorLeft;
	public Transform CoverDetectorRight;
	public Transform CoverDetectorUp;

	/// <summary>
	/// Set by a close-range entry or DonePSlidin and cleared on leaving cover; while set, the
	/// longer sprint range is not used.
	/// </summary>
	bool doneSlidin;

	/// <summary>
	/// Normalized animation time window in which the foot is matched to the cover point.
	/// </summary>
	const float m_CoverMatchTargetStart = .05f;
	const float m_CoverMatchTargetStop = .5f;

	[SerializeField] bool IsAutoCover = false;
	

	void Start()
	{
		// Setting up the references.
		if (anim == null)
		{
			anim = GetComponent<Animator>();
		}
		AS_Script = GetComponent<AnimStates>();
		cvrddetectordefault = cvrdtector;
	}

	
	void Update()
	{
		// With no PhotonView the character runs offline; with one, only the owning client runs
		// this, and other clients act only on the RPCs.
		if (!GetComponent<PhotonView>())
		{
			if (GetComponent<Health>().alive)
			{
				CoverInput();
			}
			else
			{
				Cover = false;
			}

			AS_Script.InCover = Cover;

			if (Cover)
			{
				// Cover is dropped during parkour, when sprinting backwards, or at any speed above
				// 0.9 either way; the last case also clears auto cover so it must be armed again.
				if (anim.GetFloat("ParkourState") > 0.8f)
				{
					Cover = false;
				}

				if (AS_Script.Sprint && AS_Script.Speed < 0)
				{
					Cover = false;
				}
				else if(Mathf.Abs(AS_Script.Speed) > 0.9f)
				{
					Cover = false;
					IsAutoCover = false;
				}

				CoverSystem();
			}
			else
			{
				CoverFull = false;
			}

			// CoverEntered latches so StartCover fires once per entry and ExitCover once per exit.
			if (Cover && !CoverEntered)
			{
				CoverEntered = true;
				anim.SetTrigger("StartCover");
			}

			if (!Cover && CoverEntered)
			{
				CoverEntered = false;
				// The exit trigger fires only when ParkourState is below 0.1, so leaving cover
				// through parkour does not play the exit animation.
				if (anim.GetFloat("ParkourState") < 0.1)
				{
					anim.SetTrigger("ExitCover");
				}
			}

			// Sprinting forward stretches the detection range from the default to 5, until a slide
			// has been done.
			if (AS_Script.Speed > 0 && AS_Script.Sprint && !doneSlidin)
			{
				cvrdtector = cvrdtectorSprint;
			}
			else
			{
				cvrdtector = cvrddetectordefault;
			}

			if (CloseCall)
			{
				doneSlidin = true;
			}

			if (!Cover)
			{
				doneSlidin = false;
			}

			anim.SetBool("CloseCCall", CloseCall);
			anim.SetBool("CoverFull", CoverFull);
		}
		else if (GetComponent<PhotonView>().isMine)
		{
			if (GetComponent<Health>().alive)
			{
				CoverInput();
			}
			else
			{
				Cover = false;
			}

			AS_Script.InCover = Cover;

			if (Cover)
			{
				if (anim.GetFloat("ParkourState") > 0.8f)
				{
					Cover = false;
				}

				if (AS_Script.Sprint && AS_Script.Speed < 0)
				{
					Cover = false;
				}
				else if(Mathf.Abs(AS_Script.Speed) > 0.9f)
				{
					Cover = false;
					IsAutoCover = false;
				}

				CoverSystem();
			}
			else
			{
				CoverFull = false;
			}

			if (Cover && !CoverEntered)
			{
				CoverEntered = true;
				// AllBuffered also sends the trigger to players who join later.
				GetComponent<PhotonView>().RPC("SlideToCover", PhotonTargets.AllBuffered);
			}

			if (!Cover && CoverEntered)
			{
				CoverEntered = false;
				if (anim.GetFloat("ParkourState") < 0.1)
				{
					GetComponent<PhotonView>().RPC("GetOutOfCover", PhotonTargets.AllBuffered);
				}
			}

			if (AS_Script.Speed > 0 && AS_Script.Sprint && !doneSlidin)
			{
				cvrdtector = cvrdtectorSprint;
			}
			else
			{
				cvrdtector = cvrddetectordefault;
			}

			if (CloseCall)
			{
				doneSlidin = true;
			}

			if (!Cover)
			{
				doneSlidin = false;
			}

			anim.SetBool("CloseCCall", CloseCall);
			anim.SetBool("CoverFull", CoverFull);
		}
	}

	/// <summary>
	/// Auto cover mode
	/// </summary>
	public void AutoCover()
	{
		// Moving faster than 0.1, sprinting or aiming disarms auto cover. Otherwise it arms only
		// when out of cover and all three detectors hit within cvrdDistanceAuto; once armed it
		// stays so until disarmed.
		if (AS_Script.Sprint || AS_Script.Speed > 0.1f || AS_Script.Aiming)
		{
			IsAutoCover = false;
		}
		else if(!IsAutoCover)
		{
			IsAutoCover = !Cover && IsRaycastHit(CoverDetector, cvrdDistanceAuto, CastLayer)
				&& IsRaycastHit(CoverDetectorRight, cvrdDistanceAuto, CastLayer)
				&& IsRaycastHit(CoverDetectorLeft, cvrdDistanceAuto, CastLayer) ? true : IsAutoCover;
		}
	}

	// Auto cover condition
	Ray ray;
	RaycastHit myHit;
	bool IsRaycastHit(Transform rayTrans, float distance, LayerMask layer)
	{
		// Casts along the detector's own forward axis, while CoverInput uses the character's
		// forward.
		ray = new Ray(rayTrans.position, rayTrans.forward);
		if (Physics.Raycast(ray, out myHit, distance, layer))
		{
			return true;
		}
		return false;
	}

	// Take cover mode
	void CoverInput()
	{
		ProcessMatchTarget();
		
		ray = new Ray(CoverDetector.position, transform.forward);
		if (Physics.Raycast(ray, out Coverhit, cvrdtector, CastLayer))
		{
			AutoCover();
			if (IsAutoCover && !Cover)
			{
				// Compares squared distances; with cvrdCloseDist 2, a hit 1.5 m away gives 2.25,
				// not over 4, so CloseCall is true.
				if((transform.position - Coverhit.point).sqrMagnitude > cvrdCloseDist * cvrdCloseDist)
				{
					CloseCall = false;
				}
				else
				{
					CloseCall = true;
				}
				
				// Only reached when out of cover, so the toggle here always enters cover.
				TakeCover();
			}
		}
		else
		{
			// No surface ahead ends cover and disarms auto cover.
			CloseCall = false;
			Cover = false;
			IsAutoCover = false;
		}

		Debug.DrawRay(Coverhit.point, CoverDetector.forward * -1, Color.blue);
	}

	[PunRPC]
	void SlideToCover()
	{
		anim.SetTrigger("StartCover");
	}

	[PunRPC]
	void GetOutOfCover()
	{
		anim.SetTrigger("ExitCover");
	}

	void CoverSystem()
	{
		// Cover out left detector
		Ray CoverHeightLTDtctR = new Ray(CoverDetectorLeft.position, transform.forward);
		RaycastHit CoverHeightLTDtctHR;

		// Cover out right detector
		Ray CoverHeightRTDtctR = new Ray(CoverDetectorRight.position, transform.forward);
		RaycastHit CoverHeightRTDtctHR;

		// Cover Full detector
		Ray CoverHeightFullDtctR = new Ray(CoverDetectorUp.position, transform.forward);
		RaycastHit CoverHeightFullDtctHR;

		// Cover Full
		if (Physics.Raycast(CoverHeightFullDtctR, out CoverHeightFullDtctHR, cvrdCloseDist))
		{
			CoverFull = true;
		}
		else
		{
			CoverFull = false;
		}

		// Right & left detector
		if (Cover)
		{
		}
		else
		{
			// Reached when Update cleared Cover earlier in the same frame.
			CoverOutLeft = false;
			CoverOutRight = false;
		}
	}

	/// <summary>
	/// Rotates the player toward the cover
	/// </summary>
	/// <param name="TargetDirection">Direction to detect the wall normal</param>
	IEnumerator CoverSetup(Vector3 TargetDirection)
	{
		if (!Cover)
		{
			yield break;
		}

		// Rotate the player toward the wall relative to wall normals
		Quaternion targetRot = Quaternion.LookRotation(TargetDirection, transform.up);

		if (!Cover || AS_Script.Aiming)
		{
			yield break;
		}

		// One step toward the wall: at 60 fps the factor 8 × 1/60 moves about 13% of the way, then
		// the coroutine ends after one frame.
		Quaternion newRot = Quaternion.Lerp(transform.rotation, targetRot, 8 * Time.deltaTime);
		transform.rotation = newRot;
		yield return null;
	}

	[PunRPC]
	public void TakeCover()
	{
		Cover = !Cover;
	}

	/// <summary>
	/// Marks the sliding as done
	/// </summary>
	public void DonePSlidin()
	{
		doneSlidin = true;
	}

	/// <summary>
	/// Used for matching the target with the player's new position
	/// </summary>
    void ProcessMatchTarget()
	{
		// Matching is skipped while layer 0 is blending between states.
		if (anim.IsInTransition(0))
		{
			return;
		}

		stateInfo = anim.GetCurrentAnimatorStateInfo(0);

		// A zero hit point is the default before any hit is stored, so matching waits for a real
		// one; only position is matched (rotation weight 0).
		if (stateInfo.IsName("SlideRHS") && Coverhit.point != new Vector3(0, 0, 0))
		{
			anim.MatchTarget(
							Coverhit.point,
							new Quaternion(),
							AvatarTarget.RightFoot,
							new MatchTargetWeightMask(Vector3.one, 0),
							m_CoverMatchTargetStart,
							m_CoverMatchTargetStop);
		}

		if (stateInfo.IsName("SlideLHS") && Coverhit.point != new Vector3(0, 0, 0))
		{
			anim.MatchTarget(
							Coverhit.point,
							new Quaternion(),
							AvatarTarget.LeftFoot,
							new MatchTargetWeightMask(Vector3.one, 0),
							m_CoverMatchTargetStart,
							m_CoverMatchTargetStop);
		}
	}
}
