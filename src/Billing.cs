using UnityEngine;
using System.Collections.Generic;
using OnePF;

public class Billing : MonoBehaviour {

	public const string SKU_money_5k = "money_5k";
	public const string SKU_money_13k = "money_13k";
	public const string SKU_money_25k = "money_25k";
	public const string SKU_money_50k = "money_50k";
	public const string SKU_gun_pack_small = "gun_pack_small";
	public const string SKU_all_gun = "all_gun";
	public const string SKU_ammo_100 = "ammo_100";
	public const string SKU_ammo_250 = "ammo_250";
	public const string SKU_ammo_500 = "ammo_500";
	public const string SKU_start_pack = "start_pack";

    public const string googleKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";


  int ammo;
  int pl_m;



	void Awake() {
		//OpenIAB events	
		
		OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
		
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
		
		OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
		OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
		
		OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
		
		OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
		
		#if !UNITY_WP8
		OpenIABEventManager.queryInventorySucceededEvent += ProductDataReceived;
		#endif
	}
	
public void buy_button (int id_button)
{
	if (id_button == 0)
	{
     OpenIAB.purchaseProduct(SKU_money_5k);
	}
	if (id_button == 1)
	{
     OpenIAB.purchaseProduct(SKU_money_13k);
	}
	if (id_button == 2)
	{
     OpenIAB.purchaseProduct(SKU_money_25k);
	}
	if (id_button == 3)
	{
     OpenIAB.purchaseProduct(SKU_money_50k);
	}
	if (id_button == 4)
	{
     OpenIAB.purchaseProduct(SKU_gun_pack_small);
	}
	if (id_button == 5)
	{
     OpenIAB.purchaseProduct(SKU_all_gun);
	}
	if (id_button == 6)
	{
     OpenIAB.purchaseProduct(SKU_ammo_100);
	}
	if (id_button == 7)
	{
     OpenIAB.purchaseProduct(SKU_ammo_250);
	}
	if (id_button == 8)
	{
     OpenIAB.purchaseProduct(SKU_ammo_500);
	}
    if (id_button == 9)
    {
      OpenIAB.purchaseProduct(SKU_start_pack);
    }
}

	void OnDestroy() {
		//Unsubscribe from events
		
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
		
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
		
		OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumePurchaseSucceeded;
		OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
		
		OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
		
		OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
		OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
		#if !UNITY_WP8
		OpenIABEventManager.queryInventorySucceededEvent -= ProductDataReceived;
		#endif
	}

	void Start () {
		
		OpenIAB.mapSku(SKU_money_5k, OpenIAB_Android.STORE_GOOGLE, SKU_money_5k);
		OpenIAB.mapSku(SKU_money_13k, OpenIAB_Android.STORE_GOOGLE, SKU_money_13k);
		OpenIAB.mapSku(SKU_money_25k, OpenIAB_Android.STORE_GOOGLE, SKU_money_25k);
		OpenIAB.mapSku(SKU_money_50k, OpenIAB_Android.STORE_GOOGLE, SKU_money_50k);
		OpenIAB.mapSku(SKU_gun_pack_small, OpenIAB_Android.STORE_GOOGLE, SKU_gun_pack_small);
		OpenIAB.mapSku(SKU_all_gun, OpenIAB_Android.STORE_GOOGLE, SKU_all_gun);
		OpenIAB.mapSku(SKU_ammo_100, OpenIAB_Android.STORE_GOOGLE, SKU_ammo_100);
		OpenIAB.mapSku(SKU_ammo_250, OpenIAB_Android.STORE_GOOGLE, SKU_ammo_250);
		OpenIAB.mapSku(SKU_ammo_500, OpenIAB_Android.STORE_GOOGLE, SKU_ammo_500);
		OpenIAB.mapSku(SKU_start_pack, OpenIAB_Android.STORE_GOOGLE, SKU_start_pack);

        var options = new Options();
        options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, googleKey);
        OpenIAB.init(options);
	}

    // запрос о доступных покупках
    void OnBillingSupported() {

        OpenIAB.queryInventory(new string[]{SKU_money_5k});
        OpenIAB.queryInventory(new string[]{SKU_money_13k});
        OpenIAB.queryInventory(new string[]{SKU_money_25k});
        OpenIAB.queryInventory(new string[]{SKU_money_50k});
	    OpenIAB.queryInventory(new string[]{SKU_gun_pack_small});
	    OpenIAB.queryInventory(new string[]{SKU_all_gun});
	    OpenIAB.queryInventory(new string[]{SKU_ammo_100});
	    OpenIAB.queryInventory(new string[]{SKU_ammo_250});
	    OpenIAB.queryInventory(new string[]{SKU_ammo_500});
	    OpenIAB.queryInventory(new string[]{SKU_start_pack});

    }

    void Update()
    {
      pl_m = PlayerPrefs.GetInt("pl_m");
    }
	
	void OnBillingNotSupported(string error) {
	}
	
	void OnQueryInventoryFailed(string error) {
	}
	
	// Обработка полученных покупок
	void ProductDataReceived(Inventory inv) {
    List<Purchase> all_purchase = inv.GetAllPurchases();
    for (int i = 0; i < all_purchase.Count; i++)
    {
      OpenIAB.consumeProduct(all_purchase[i]);
    }
	}
	
	void OnPurchaseSucceded(Purchase purchase) {
		
    // money
if (purchase.Sku == SKU_money_5k)
{
  pl_m += 5000;
  PlayerPrefs.SetInt("pl_m", pl_m);
  if (Application.loadedLevelName != "menu")
  {
  UI_element.enable_add_loot = true;
  }
}
if (purchase.Sku == SKU_money_13k)
{
  pl_m += 14500;
  PlayerPrefs.SetInt("pl_m", pl_m);
  if (Application.loadedLevelName != "menu")
  {
  UI_element.enable_add_loot = true;
  }
}
if (purchase.Sku == SKU_money_25k)
{
  pl_m += 25000;
  PlayerPrefs.SetInt("pl_m", pl_m);
  if (Application.loadedLevelName != "menu")
  {
  UI_element.enable_add_loot = true;
  }
}
if (purchase.Sku == SKU_money_50k)
{
  pl_m += 50000;
  PlayerPrefs.SetInt("pl_m", pl_m);
  if (Application.loadedLevelName != "menu")
  {
  UI_element.enable_add_loot = true;
  }
}
// pack && pack
if (purchase.Sku == SKU_gun_pack_small)
{
PlayerPrefs.SetInt("buy_gun_2", 1);
PlayerPrefs.SetInt("buy_gun_3", 1);
PlayerPrefs.SetInt("buy_gun_5", 1);
}
if (purchase.Sku == SKU_all_gun)
{
PlayerPrefs.SetInt("buy_gun_1", 1);
PlayerPrefs.SetInt("buy_gun_2", 1);
PlayerPrefs.SetInt("buy_gun_3", 1);
PlayerPrefs.SetInt("buy_gun_4", 1);
PlayerPrefs.SetInt("buy_gun_5", 1);
PlayerPrefs.SetInt("buy_gun_6", 1);
PlayerPrefs.SetInt("buy_gun_7", 1);
}
// ammo && ammo
if (purchase.Sku == SKU_ammo_100)
{
  for (int i = 1; i < 8; i++)
  {
  ammo = PlayerPrefs.GetInt("ammunition_GUN_" + i);
  ammo += 100;
  PlayerPrefs.SetInt("ammunition_GUN_" + i, ammo);
  }
}
if (purchase.Sku == SKU_ammo_250)
{
  for (int i = 1; i < 8; i++)
  {
  ammo = PlayerPrefs.GetInt("ammunition_GUN_" + i);
  ammo += 250;
  PlayerPrefs.SetInt("ammunition_GUN_" + i, ammo);
  }
}
if (purchase.Sku == SKU_ammo_500)
{
  for (int i = 1; i < 8; i++)
  {
  ammo = PlayerPrefs.GetInt("ammunition_GUN_" + i);
  ammo += 500;
  PlayerPrefs.SetInt("ammunition_GUN_" + i, ammo);
  }
  
}
if (purchase.Sku == SKU_start_pack)
{
PlayerPrefs.SetInt("buy_gun_2", 1);
PlayerPrefs.SetInt("buy_gun_3", 1);
PlayerPrefs.SetInt("buy_gun_5", 1);
int ammo_2 = PlayerPrefs.GetInt("ammunition_GUN_2");
int ammo_3 = PlayerPrefs.GetInt("ammunition_GUN_3");
int ammo_5 = PlayerPrefs.GetInt("ammunition_GUN_5");
ammo_2 += 100;
ammo_3 += 100;
ammo_5 += 100;

PlayerPrefs.SetInt("ammunition_GUN_2", ammo_2);
PlayerPrefs.SetInt("ammunition_GUN_3", ammo_3);
PlayerPrefs.SetInt("ammunition_GUN_5", ammo_5);
}
	}
	void OnPurchaseFailed(int errorCode, string error) {}
	void OnConsumePurchaseSucceeded(Purchase purchase) {}
	void OnConsumePurchaseFailed(string error) {}
	void OnTransactionRestored(string sku) {}
	void OnRestoreSucceeded() {}
	void OnRestoreFailed(string error) {}
}
