// Stand-in for the billing plugin (VoxelBusters.NativePlugins): a store that answers each request one
// second of game time later, and answers unpaid. Only a test's own call may set `paid`.
using System.Collections;
using UnityEngine;

namespace VoxelBusters.NativePlugins {

	public enum eBillingTransactionState { PURCHASED, RESTORED, FAILED }

	public enum eBillingTransactionVerificationState { SUCCESS, FAILED }

	public class BillingProduct {
		public string Name, ProductIdentifier;
		public override string ToString () { return Name + " (" + ProductIdentifier + ")"; }
	}

	public class BillingTransaction {
		public eBillingTransactionState TransactionState;
		public eBillingTransactionVerificationState VerificationState;
	}

	public class BillingSettings {
		public BillingProduct[] Products = { new BillingProduct { Name = "Remove Ads", ProductIdentifier = "remove_ads" } };
	}

	public static class NPSettings {
		public static readonly BillingSettings Billing = new BillingSettings ();
	}

	public static class NPBinding {
		static Billing billing;
		// A Billing script on a persistent object made on first use.
		public static Billing Billing {
			get {
				if (!billing) {
					GameObject store = new GameObject ("NPBinding");
					Object.DontDestroyOnLoad (store);
					billing = store.AddComponent<Billing> ();
				}
				return billing;
			}
		}
	}

	public class Billing : MonoBehaviour {
		public static event System.Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
		public static event System.Action<BillingTransaction> DidFinishProductPurchaseEvent;
		public static event System.Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;
		public bool paid;

		public void RequestForBillingProducts (BillingProduct[] products) {
			StartCoroutine (Answer (() => DidFinishRequestForBillingProductsEvent?.Invoke (products, null)));
		}
		public void BuyProduct (BillingProduct product) {
			StartCoroutine (Answer (() => DidFinishProductPurchaseEvent?.Invoke (Transaction (paid ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED))));
		}
		public void RestorePurchases () {
			StartCoroutine (Answer (() => DidFinishRestoringPurchasesEvent?.Invoke (paid ? new[] { Transaction (eBillingTransactionState.RESTORED) } : new BillingTransaction[0], paid ? null : "No purchases to restore")));
		}
		BillingTransaction Transaction (eBillingTransactionState state) {
			return new BillingTransaction { TransactionState = state, VerificationState = paid ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.FAILED };
		}
		IEnumerator Answer (System.Action answer) {
			yield return new WaitForSeconds (1);
			answer ();
		}
	}
}
