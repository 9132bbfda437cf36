/*
 * Handles in-app purchases through the billing plugin. A button press picks an index into the
 * configured product list, and the purchase event maps the bought product's identifier back to
 * that index to choose the outcome. Index 0 removes ads and indices 1 to 6 grant fixed TRI
 * amounts. Results appear on the ConfirmationPanel component of the same object, and restored
 * purchases only re-apply ad removal.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class IAPController : MonoBehaviour {
    private int productToBuy;
    BillingProduct[] products;

	// Use this for initialization
	void Start () {
        // Hides the remove-ads offer when ads were already turned off on an earlier run.
        if(!PlayerData.showAds) {
            GetComponent<ConfirmationPanel>().removeAdsButton.SetActive(false);
        }
	}
	
    /// <summary>
    /// Pairs with OnEnable, so repeated enable cycles don't stack handlers on the static events.
    /// </summary>
    void OnDisable() {
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }

    void OnEnable() {
        // The same configured array is kept in products, so its order defines the button ids and
        // the reward indices.
        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
        products = NPSettings.Billing.Products;
        Billing.DidFinishProductPurchaseEvent += OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
    }

    /// <summary>
    /// Adds the amount to the shared balance and saves straight away.
    /// </summary>
    void Reward(float amount) {
        GetComponent<ConfirmationPanel>().headerText.text = "Success";
        GetComponent<ConfirmationPanel>().descriptionText.text="Congratulations!\nYou have seccesfully purchased " + amount + " TRIs.";
        GameController.tris += amount;
        PlayerData.SaveData();
        GetComponent<ConfirmationPanel>().confirmationPanel.SetActive(true);
        GetComponent<ConfirmationPanel>().iapPanel.SetActive(true);
    }

    public void RemoveAds() {
        // Persisted under the showAds tag so the choice survives restarts; ShowAd in
        // GameOverHandler checks PlayerData.showAds before any interstitial.
        PlayerData.showAds = false;
        ES2.Save(PlayerData.showAds, "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=showAds");
        GetComponent<ConfirmationPanel>().headerText.text = "Success";
        GetComponent<ConfirmationPanel>().descriptionText.text="Congratulations! You have seccesfully removed ads!";
        GetComponent<ConfirmationPanel>().confirmationPanel.SetActive(true);
        GetComponent<ConfirmationPanel>().iapPanel.SetActive(true);
        GetComponent<ConfirmationPanel>().removeAdsButton.SetActive(false);
    }

    void Failure() {
        GetComponent<ConfirmationPanel>().headerText.text = "Failure";
        GetComponent<ConfirmationPanel>().descriptionText.text="Something went wrong! Please try again later.";
        GetComponent<ConfirmationPanel>().confirmationPanel.SetActive(true);
        GetComponent<ConfirmationPanel>().iapPanel.SetActive(true);
    }

    /// <summary>
    /// id must be a valid index into products; an out-of-range id throws.
    /// </summary>
    public void OnPressedBuyButton(int id) {
        productToBuy = id;
		BuyItem(products[id]);
	}

	void BuyItem(BillingProduct _product){
        // Check if item is already purchased
		if (NPBinding.Billing.IsProductPurchased(_product)){
            Debug.Log("Already Purchased");
            return;
        }

        // Buy product
		NPBinding.Billing.BuyProduct(_product);
	}

    void OnDidFinishTransaction(BillingTransaction _transaction){
        // Null, unverified or not-purchased transactions are ignored without feedback.
        if (_transaction != null && _transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS && _transaction.TransactionState == eBillingTransactionState.PURCHASED) {
            // For example, a product at index 3 grants 2500 TRIs, while the -1 returned for an
            // unknown identifier matches no branch.
            int purchasedProduct = IndexOfProduct(_transaction.ProductIdentifier);
            if(purchasedProduct == 0) {
                RemoveAds();
            }
            if(purchasedProduct == 1) {
                Reward(500);
            }
            if(purchasedProduct == 2) {
                Reward(1250);
            }
            if(purchasedProduct == 3) {
                Reward(2500);
            }
            if(purchasedProduct == 4) {
                Reward(5000);
            }
            if(purchasedProduct == 5) {
                Reward(7500);
            }
            if(purchasedProduct == 6) {
                Reward(25000);
            }
		}
    }

    /// <summary>
    /// Only index 0 is checked, so restoring brings back ad removal and never re-grants TRIs.
    /// </summary>
    void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error) {
        if(_transactions != null) {
            foreach (var _transaction in _transactions) {
                if(_transaction != null && IndexOfProduct(_transaction.ProductIdentifier) == 0) {
                    RemoveAds();
                }
            }
        }
    }

    /// <summary>
    /// Linear search by identifier. Returns -1 when the list is missing, the identifier is null or
    /// empty, or no entry matches.
    /// </summary>
    private int IndexOfProduct(string _productIdentifier) {
        if(products == null || string.IsNullOrEmpty(_productIdentifier)) {
            return -1;
        }
        for(int i = 0; i < products.Length; i++) {
            if(products[i] != null && products[i].ProductIdentifier == _productIdentifier) {
                return i;
            }
        }
        return -1;
    }
}
