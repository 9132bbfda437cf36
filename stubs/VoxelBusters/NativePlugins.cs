// Native Plugins stand-in. Game services are not rebuilt: the local player signs in, reports are
// kept and printed, and the views print what was kept. Billing is not rebuilt: it always answers
// unpaid; only a test's own call (CompletePurchase) can finish a purchase.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        public static GameServicesBinding GameServices { get; } = new GameServicesBinding();
        public static Billing Billing { get; } = new Billing();
    }

    public enum eLeaderboardTimeScope { TODAY, WEEK, ALL_TIME }

    public class LocalUser
    {
        internal bool failSignIn;
        public bool IsAuthenticated { get; private set; }

        public void Authenticate(Action<bool, string> onCompletion)
        {
            IsAuthenticated = !failSignIn;
            onCompletion(IsAuthenticated, IsAuthenticated ? null : "sign-in failed");
        }

        public void SignOut(Action<bool, string> onCompletion)
        {
            IsAuthenticated = false;
            onCompletion(true, null);
        }
    }

    public class GameServicesBinding
    {
        public LocalUser LocalUser { get; internal set; } = new LocalUser();
        public Dictionary<string, double> Achievements { get; } = new Dictionary<string, double>();
        public Dictionary<string, long> Scores { get; } = new Dictionary<string, long>();

        public void ReportProgressWithGlobalID(string globalID, double percentComplete, Action<bool, string> onCompletion)
        {
            if (LocalUser.IsAuthenticated) Achievements[globalID] = percentComplete;
            Debug.Log("GameServices: achievement " + globalID + " " + percentComplete + "%");
            onCompletion(LocalUser.IsAuthenticated, LocalUser.IsAuthenticated ? null : "not signed in");
        }

        public void ReportScoreWithGlobalID(string globalID, long score, Action<bool, string> onCompletion)
        {
            if (LocalUser.IsAuthenticated) Scores[globalID] = score;
            Debug.Log("GameServices: score " + score + " to " + globalID);
            onCompletion(LocalUser.IsAuthenticated, LocalUser.IsAuthenticated ? null : "not signed in");
        }

        public void ShowAchievementsUI(Action<string> onCompletion)
        {
            Debug.Log("GameServices: achievements view: " + string.Join(", ", Achievements.Keys));
            onCompletion(null);
        }

        public void ShowLeaderboardUIWithGlobalID(string globalID, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
        {
            // The ID and time scope are ignored and every kept score is printed, unlike the
            // plugin, which opens only the leaderboard named by the ID.
            Debug.Log("GameServices: leaderboards view: " + string.Join(", ", Scores.Select(s => s.Key + "=" + s.Value)));
            onCompletion(null);
        }
    }

    public enum eBillingTransactionState { PURCHASED, FAILED }
    public enum eBillingTransactionVerificationState { SUCCESS, FAILED }

    public class BillingProduct
    {
        public string Name { get; set; }
        public string ProductIdentifier { get; set; }
    }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; internal set; }
        public eBillingTransactionState TransactionState { get; internal set; }
        public eBillingTransactionVerificationState VerificationState { get; internal set; }
    }

    public class Billing
    {
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        /// <summary>
        /// The empty body means no store is asked and no product list ever comes back, unlike the
        /// plugin, which requests the products from the store and reports the answer.
        /// </summary>
        public void RequestForBillingProducts(BillingProduct[] products) { }
        public bool IsProductPurchased(BillingProduct product) => false;

        /// <summary>No store: the purchase ends failed.</summary>
        public void BuyProduct(BillingProduct product) => Finish(product, eBillingTransactionState.FAILED, eBillingTransactionVerificationState.FAILED);

        public void RestorePurchases() => DidFinishRestoringPurchasesEvent?.Invoke(new BillingTransaction[0], null);

        /// <summary>For tests only: the store's answer for a purchase that went through.</summary>
        internal static void CompletePurchase(BillingProduct product) => Finish(product, eBillingTransactionState.PURCHASED, eBillingTransactionVerificationState.SUCCESS);

        static void Finish(BillingProduct product, eBillingTransactionState state, eBillingTransactionVerificationState verification)
        {
            Debug.Log("Billing: " + product.ProductIdentifier + " " + state);
            DidFinishProductPurchaseEvent?.Invoke(new BillingTransaction { ProductIdentifier = product.ProductIdentifier, TransactionState = state, VerificationState = verification });
        }
    }

    public class BillingSettings
    {
        public BillingProduct[] Products { get; set; } = new BillingProduct[0];
    }

    public static class NPSettings
    {
        public static BillingSettings Billing { get; } = new BillingSettings();
    }
}
