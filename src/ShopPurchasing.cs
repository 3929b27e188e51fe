/*
 * Registers five consumable chip packs with the store and buys them by id. The store controller
 * arrives through OnInitialized; before that, or when a purchase fails, purchasingError is shown.
 * A completed purchase adds chips to Main.totalMoney and refreshes the balance text.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The shop's chip packs, bought through the store; BuyN buys N thousand chips.
/// </summary>
public class ShopPurchasing : IStoreListener {

	/// <summary>
	/// Null until the store calls OnInitialized.
	/// </summary>
	private IStoreController store;

	public void InitializePurchasing(){
		ConfigurationBuilder builder = ConfigurationBuilder.Instance();
		foreach (string id in new string[] { "Buy10", "Buy60", "Buy130", "Buy300", "Buy1200" }) {
			builder.AddProduct(id, ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public void Buy10(){ BuyProduct("Buy10"); }
	public void Buy60(){ BuyProduct("Buy60"); }
	public void Buy130(){ BuyProduct("Buy130"); }
	public void Buy300(){ BuyProduct("Buy300"); }
	public void Buy1200(){ BuyProduct("Buy1200"); }

	private void BuyProduct(string id){
		if (store == null) {
			Main.main.purchasingError.SetActive(true);
			return;
		}
		store.InitiatePurchase(id);
	}

	public void OnInitialized(IStoreController controller){
		store = controller;
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e){
		// Substring(3) drops "Buy", so "Buy130" adds 130 000 chips.
		Main.totalMoney += long.Parse(e.purchasedProduct.definition.id.Substring(3)) * 1000;
		Main.main.totalMoneyTex.text = Main.moneyStr(Main.totalMoney);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason){
		Main.main.purchasingError.SetActive(true);
	}
}
