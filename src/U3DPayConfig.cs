/*
 * Keeps the inspector's list of purchasable items and, on Awake, builds a static map from chargeId
 * to item. Awake also sets Instance and keeps the object across scene loads. GetPayItem reads only
 * that map, so it returns null until an Awake with a non-empty list has run. getAllCharges reads
 * the list directly and picks MI or GP names by isMIPay.
 */
using UnityEngine;
using System.Collections.Generic;

public class U3DPayConfig : MonoBehaviour {

	public static  U3DPayConfig Instance;

	public List<PayItem> GPPayItems;
	static Dictionary<int,PayItem> payIndexMaps=new Dictionary<int, PayItem> ();
	public bool isMIPay=false;

	void Awake(){
		Instance = this;
		DontDestroyOnLoad (this.gameObject);

		if (GPPayItems == null || GPPayItems.Count == 0)
			return;
		payIndexMaps.Clear ();
		for (int i = 0; i < GPPayItems.Count; i++) {
			PayItem item = GPPayItems [i];
			if (item == null)
				continue;
			// Only items with a GP or iOS name are indexed, and a later item with the same
			// chargeId overwrites an earlier one.
			if (!string.IsNullOrEmpty (item.gpName) || !string.IsNullOrEmpty (item.iosName)) {
				payIndexMaps [item.chargeId] = item;
				Debug.Log ("++"+item.chargeId+" , "+item.gpName+" , "+item.gpPrice);
			}
		}
	}

	internal static PayItem GetPayItem(int chargeId){
		Debug.Log ("GetPayItem:" + chargeId+" , "+payIndexMaps.ContainsKey (chargeId));
		if (payIndexMaps == null || payIndexMaps.Count == 0)
			return null;
		if (!payIndexMaps.ContainsKey (chargeId))
			return null;
		return payIndexMaps [chargeId];
	}
	internal static string[] getAllCharges(){
		U3DPayConfig config = U3DPayConfig.Instance;
		if (config == null) {
			config = GameObject.FindObjectOfType<U3DPayConfig> ();
		}
		// The array follows list positions, so a null entry leaves a null slot at its index.
		string[] itemNames=new string[config.GPPayItems.Count];
		for (int i = 0; i < config.GPPayItems.Count; i++) {
			PayItem item = config.GPPayItems [i];
			if (item == null)
				continue;
			if (config.isMIPay) {
				itemNames [i] = item.miName;
			} else {
				itemNames [i] = item.gpName;
			}
		}
		return itemNames;
	}
}
