using UnityEngine;

// The pet's wear points; StartMenuWearItem puts an accessory on the point for its kind.
public class WearItems : MonoBehaviour
{
	public GameObject WearHatPoint;
	public GameObject WearGlassesPoint;
	public GameObject WearMoustachePoint;
	private GameObject worn;

	public void StartMenuWearItem(GameObject item)
	{
		// The menu shows and saves one accessory at a time, so whatever was worn comes off first,
		// also for "None". It is only hidden: the menu's accessories are its own scene objects.
		if (worn != null && worn != item)
		{
			worn.SetActive(false);
		}
		worn = null;
		if (item == null || item.name.ToLower() == "none")
		{
			return;
		}
		// The kind is read from the name: "glasses", "moustache" or "mustache"; anything else is a hat.
		var kind = item.name.ToLower();
		var point = kind.Contains("glasses") ? WearGlassesPoint : kind.Contains("moustache") || kind.Contains("mustache") ? WearMoustachePoint : WearHatPoint;
		var scale = item.transform.localScale;
		item.transform.parent = point.transform;
		item.transform.localPosition = Vector3.zero;
		item.transform.localRotation = Quaternion.identity;
		item.transform.localScale = scale;
		item.SetActive(true);
		worn = item;
	}
}
