using UnityEngine;

/// <summary>
/// Sample script showing how equipped items can be visually attached to creatures in their hands.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the wanted prefab to the held hand.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again does nothing and returns the existing child; passing
		// null only removes the old child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null)
			{
				Destroy(mChild);
			}

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation);
				Transform myTrans = mChild.transform;
				// After parenting, local position, rotation and scale are reset so the child sits
				// exactly on this point at unit scale.
				myTrans.parent = t;
				myTrans.localPosition = Vector3.zero;
				myTrans.localRotation = Quaternion.identity;
				myTrans.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
