/*
 * Spawns floating coin amount labels. Each static call loads the basic or premium prefab from
 * Resources, writes "+" or "-" and the amount, pushes the label upward by YPower and starts
 * CoinsDisplayInfo's fade and self-destroy.
 */
using UnityEngine;

public class RecieveAndSpendCoinEffController : MonoBehaviour {
	public static string CoinsDisplayPath = "prefabs/visual/coinsDisplay";
	public static string PremiumuCoinsDisplayPath = "prefabs/visual/premiumCoinsDisplay";

	public static int YPower = 25;
	public static void CreateGainCoinsEff(Vector3 v, int coins){
		GenerateEff(Resources.Load(CoinsDisplayPath) as GameObject, v, coins, "+");
	}
	public static void CreateGainPremiumCoinsEff(Vector3 v, int coins){
		GenerateEff(Resources.Load(PremiumuCoinsDisplayPath) as GameObject, v, coins, "+");
	}

	public static void CreateSpendCoinsEff(Vector3 v, int coins){
		GenerateEff(Resources.Load(CoinsDisplayPath) as GameObject, v, coins, "-");
	}
	public static void CreateSpendPremiumCoinsEff(Vector3 v, int coins){
		GenerateEff(Resources.Load(PremiumuCoinsDisplayPath) as GameObject, v, coins, "-");
	}

	/// <summary>
	/// The prefab must carry a CoinsDisplayInfo and a Rigidbody. init is called last so the timers
	/// start after the text and the force are set.
	/// </summary>
	private static void GenerateEff(GameObject prefab, Vector3 v, int amount, string sign){
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.position = v;
		
		CoinsDisplayInfo cdi = go.GetComponent<CoinsDisplayInfo>();
		cdi.gainOrSpendIconText.text = sign;
		cdi.coinsText.text = amount.ToString();
		
		Vector3 force = new Vector3(0,YPower,0);
		go.rigidbody.AddForce(force);
		cdi.init();
	}
}
