/*
 * Runs in-app purchases from start to reward. Initialize restores the last verification status and
 * three transaction histories from obscured prefs, subscribes to the purchase client's events and
 * connects. Purchase sets a busy flag and loading overlay, with a timer that clears them after 5
 * s. PurchaseFinished records the transaction and hands it to ValidatePurchase. If the last
 * validation passed or the player is whitelisted, the reward is given at once; otherwise it waits
 * for a successful server result. Award maps each product id to gems, level-ups, packs or the
 * starter pack and records the transaction so consumables are not rewarded twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Google2u;
using DG.Tweening;
using rowIds = Google2u.Localization.rowIds;

namespace Welrinor
{
    public class BillingManager : WelrinorSingleton<BillingManager> {

        #region Enums
        public enum VerificationStatus
        {
            NONE,
            VERIFIED,
            FAILED,
            PENDING,
            ERROR
        }
        #endregion

        #region PlayerPref KEYS
        /// <summary>
        /// Starts as VERIFIED, and Initialize also defaults to VERIFIED, so on a fresh install the
        /// first purchase is rewarded before server validation.
        /// </summary>
        public VerificationStatus lastVerificationStatus = VerificationStatus.VERIFIED;
        const string PP_KEY_LastVerificationStatus = "BillingManager.LastVerificationStatus";
        const string PP_KEY_PurchasedTransactions = "BillingManager.PurchasedTransaction";
        const string PP_KEY_AwardedTransactions = "BillingManager.AwardedTransaction";
        const string PP_KEY_VerifiedTransactions = "BillingManager.VerifiedTransaction";
        /// <summary>
        /// Purchased grows on each successful purchase callback, Awarded after each Award, and
        /// Verified only for verified, non-test purchases that reach analytics reporting; Save
        /// writes all three under the keys above.
        /// </summary>
        public TransactionHistory Verified = new TransactionHistory();
        public TransactionHistory Awarded = new TransactionHistory();
        public TransactionHistory Purchased = new TransactionHistory();
        public string LastConnectionStatus = string.Empty;
        #endregion

        #region Class
        [Serializable]
        public class BillingTransaction
        {
            public BillingTransaction() {
            }

            public BillingTransaction(string transactionId, string productId) {
                TransactionId = transactionId;
                ProductId = productId;
            }
            public string TransactionId { get; set; }
            public string ProductId { get; set; }
        }

        [Serializable]
        public class TransactionHistory
        {
            public List<BillingTransaction> Transactions = new List<BillingTransaction>();
            public TransactionHistory() {
            }
            public bool Contains(string transactionId) {
                return Transactions.Any(x => x.TransactionId == transactionId);
            }

            public bool ContainsProduct(string productId) {
                return Transactions.Any(x => x.ProductId == productId);
            }

            public void Add(string transactionId, string productId) {
                // A repeated transaction id is ignored even if its product id differs.
                if (!Contains(transactionId)) { Transactions.Add(new BillingTransaction(transactionId, productId)); } }

            public int Count() {
                return Transactions.Count;
            }
        }

        public static class Analytics {

            public const string CATEGORY = "Purchase";
            public const string START = "Start";
            public const string FINISHED = "Finished";
            public const string CANCELLED = "Cancelled";
            public const string VERIFYING = "Verifying";
            public const string VERIFIED = "Verified";
            public const string VERIFICATION_ERROR = "VerificationError";
            public const string VERIFIED_FAIL = "VerifiedFailed";
            public const string AWARD = "Award";
            public const string PURCHASE_VALIDATION = "PurchaseValidation";
        }
        #endregion

        #region Constants
        public class Ids {
            public const string GOLD_S = "GemSmall";
            public const string GOLD_M = "GemMedium";
            public const string GOLD_L = "GemLarge";
            public const string GOLD_XL = "GemExtraLarge";
            public const string GOLD_XXL = "GemExtraExtraLarge";
            public const string WELCOME_PACK = "WelcomePack";
            public const string PREMIUM_PACK = "PremiumPack";
            public const string LEVELUP_1 = "LevelUp1";
            public const string LEVELUP_2 = "LevelUp2";
            public const string LEVELUP_5 = "LevelUp5";
            public const string LEVELUP_10 = "LevelUp10";
            public const string CHRISTMAS_PACK = "ChristmasPack";
            public const string INDEPENDENCE_PACK = "IndependencePack";
            public const string STARTER_PACK = "StarterPack";
        }
        /// <summary>
        /// Immutable
        /// </summary>
        public class Currency
        {
            private Currency() {
            }
            public int Gold {
                get; private set;
            }

            public int Diamond {
                get; private set;
            }

            public int Bomb {
                get; private set;
            }

            public int Colorful {
                get; private set;
            }

            public int Hearts {
                get; private set;
            }

            public int InfiniteLifeHours {
                get; private set;
            }

            public static Currency Empty() {
                return new Currency();
            }

            public static Currency FromGold(int gold) {
                return new Currency {
                    Gold = gold,
                };
            }

            /// <summary>
            /// sale is a percentage: gold 100 with sale 20 gives 100 × 1.2 = 120, and the cast
            /// truncates, so gold 7 with sale 15 gives 8.05, which becomes 8.
            /// </summary>
            public static Currency FromGems(int gold, int diamond, int sale) {
                return new Currency {
                    Gold = (int)(gold * (1 + (sale / 100.0f))),
                    Diamond = (int)(diamond * (1 + (sale / 100.0f))),
                };
            }

            /// <summary>
            /// Infinite life is capped at 100 hours; any larger value becomes 100.
            /// </summary>
            public static Currency FromBoost(int hearts, int bomb, int colorful, int infiniteLifeHours) {
                return new Currency {
                    Hearts = hearts,
                    Bomb = bomb,
                    Colorful =colorful,
                    InfiniteLifeHours = Math.Min(infiniteLifeHours, 100),
                };
            }

            /// <summary>
            /// Same percentage formula as FromGems, applied to gold only; calling it twice
            /// compounds the sale.
            /// </summary>
            public void AddGoldSale(int sale) {
                Gold = (int)(Gold * (1 + (sale / 100.0f)));
            }
        }
        #endregion

        #region State

        /// <summary>
        /// Blocks a second Purchase until PurchaseFinished runs or the 5 s reset timer fires.
        /// </summary>
        public bool IsProcessing = false;
        private const float RESET_PROCESSING_TIME = 5.0f;
        /// <summary>
        /// LeanTween id of the pending reset, so a new SetProcessing can cancel the old timer.
        /// </summary>
        private int? processingTween = null;
        /// <summary>
        /// Carried from Purchase to the item hit in ReportVerifiedPurchaseToAnalytics; cleared when
        /// a purchase fails.
        /// </summary>
        private string purchaseSource;
        /// <summary>
        /// Keeps at most one purchase-failed dialog on screen; the dialog's Closed handler clears
        /// it.
        /// </summary>
        private bool isCancelDialogVisible = false;
        #endregion

        #region Events
        /// <summary>
        /// Static actions start as no-ops so they can be invoked with no listeners.
        /// </summary>
        public static Action BillingLoaded = () =>
        {
          
        };

        public static Action ProductAwarded = () =>
        {
          
        };

        /// <summary>
        /// Raised only when the starter pack is awarded.
        /// </summary>
        public static event Action FreeContinue = () =>
        {
         
        };
        #endregion

        #region Override Unity functions
        public void Initialize () {
            WelrinorLog.Info(gameObject.name + " Initialize");
            //Initializes saved states
            lastVerificationStatus = (VerificationStatus) CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(PP_KEY_LastVerificationStatus, (int) VerificationStatus.VERIFIED);
            Purchased = WelrinorJsonConvert.DeserializeObscuredPrefs<TransactionHistory>(PP_KEY_PurchasedTransactions, Purchased);
            Awarded = WelrinorJsonConvert.DeserializeObscuredPrefs<TransactionHistory>(PP_KEY_AwardedTransactions, Awarded);
            Verified = WelrinorJsonConvert.DeserializeObscuredPrefs<TransactionHistory>(PP_KEY_VerifiedTransactions, Verified);

            // Each handler is removed before it is added, so repeated Initialize calls, including
            // retries from BillingFinished, never subscribe twice.
            UM_InAppPurchaseManager.Client.OnServiceConnected -= BillingFinished;
            UM_InAppPurchaseManager.Client.OnServiceConnected += BillingFinished;
            UM_InAppPurchaseManager.Client.OnPurchaseFinished -= PurchaseFinished;
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += PurchaseFinished;
            UM_InAppPurchaseManager.Client.OnRestoreFinished -= RestoreFinished;
            UM_InAppPurchaseManager.Client.OnRestoreFinished += RestoreFinished;
            // The connection result arrives in BillingFinished.
            UM_InAppPurchaseManager.Client.Connect();
            WelrinorSingleton<Welrinor.Dalmelix.API.DalmelixPurchaseValidator>.Instance.Initialize();
            isCancelDialogVisible = false;
        }

        /// <summary>
        /// Persists the verification status and the three histories after the base save.
        /// </summary>
        protected override void Save() {
            base.Save();
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(PP_KEY_LastVerificationStatus, (int) lastVerificationStatus);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(PP_KEY_PurchasedTransactions, WelrinorJsonConvert.Serialize(Purchased));
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(PP_KEY_AwardedTransactions, WelrinorJsonConvert.Serialize(Awarded));
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(PP_KEY_VerifiedTransactions, WelrinorJsonConvert.Serialize(Verified));
        }

        public void Reload () {
            WelrinorLog.Info(gameObject.name + "Reloading inventory ");
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();

            // Results arrive in RestoreFinished, which shows a toast only on success.
            UM_InAppPurchaseManager.Client.RestorePurchases();
        }

        private void RestoreFinished (UM_BaseResult result) {
            if (result.IsSucceeded) {
                // The toast appears after 1 s and ignores time scale, so it still shows while the
                // game is paused.
                LeanTween.delayedCall(gameObject, 1f,
                () => {
                    WelrinorSingletonSafe<WelrinorToast>.Instance.ShowWelrinor(TextStrings.Get(Google2u.Localization.rowIds.ID_RESTORE_COMPLETED), 4);
                }).setIgnoreTimeScale(true);    
            }
        }

        #endregion

        #region Public callbacks
        private void BillingFinished (UM_BillingConnectionResult res) {
            // Removing first keeps at most one retry subscription; on failure Initialize is
            // re-added so it reruns when the internet returns.
            WelrinorReachability.InternetAvailable -= this.Initialize;
            if (res.isSuccess) {
                LastConnectionStatus = "Success";
                WelrinorLog.Info("BillingManager: Billing Data Successfully Loaded");
                BillingLoaded();
            } else {
                LastConnectionStatus = "BillingManager: Failure Billing connection [" + res.code + "]: " + res.message;
                // A failure is logged as an error when the network is reachable and only as a
                // warning when offline.
                if (WelrinorSingleton<WelrinorReachability>.Instance.IsReachable) {
                    WelrinorLog.Error(LastConnectionStatus);
                } else {
                    WelrinorLog.Warn(LastConnectionStatus);
                }
                WelrinorReachability.InternetAvailable += this.Initialize;
            }
        }

        private void SetProcessing () {
            IsProcessing = true;
            WelrinorSingletonSafe<WelrinorLoading>.Instance.Show();
            CancelProcessingTween();
            // The failsafe timer clears the busy state if no purchase callback arrives within
            // RESET_PROCESSING_TIME.
            processingTween = LeanTween.delayedCall(RESET_PROCESSING_TIME, ResetProcessing).setIgnoreTimeScale(true).id;
        }

        private void ResetProcessing () {
            CancelProcessingTween();
            IsProcessing = false;
            WelrinorSingletonSafe<WelrinorLoading>.Instance.Hide();
        }

        private void CancelProcessingTween () {
            if (processingTween.HasValue) { LeanTween.cancel(processingTween.Value); }
        }

        public void Purchase (string id, string source = null) {
            // When disconnected it only reconnects and returns, so the caller must try the
            // purchase again.
            if (!UM_InAppPurchaseManager.Client.IsConnected) {
                UM_InAppPurchaseManager.Client.Connect();
                return;
            }
            if (IsProcessing) {
                WelrinorLog.Error("BillingManager is still processing and you are trying to buy item");
                return;
            }
            WelrinorLog.Info(gameObject.name + "Purchasing: " + id);
            WelrinorGoogleAnalytics.Client.SendEventHit(Analytics.CATEGORY, id, Analytics.START);
            SetProcessing();
            purchaseSource = source;
            UM_InAppPurchaseManager.Client.Purchase(id);
        }

        private void PurchaseFinished (UM_PurchaseResult purchase) {
            // Runs first so both success and failure clear the busy state and the overlay.
            ResetProcessing();
            var purchaseId = GetPurchaseId(purchase);
            if (purchase.isSuccess) {
                WelrinorLog.Info(gameObject.name + "[Success] Product " + purchase.product.id + " purchased and consumed.");
                // Recorded before validation, so Purchased also holds transactions that later fail
                // verification.
                Purchased.Add(purchase.TransactionId, purchase.product.id);
		        ValidatePurchase(purchase);
                WelrinorGoogleAnalytics.Client.SendEventHit(Analytics.CATEGORY, purchaseId, purchase.TransactionId);
            } else {
                purchaseSource = null;
                // The dialog opens 0.5 s later, ignoring time scale; ShowCancelPurchaseDialog
                // drops repeat calls while one is open.
                LeanTween.delayedCall(0.5f, ShowCancelPurchaseDialog).setIgnoreTimeScale(true);
                WelrinorLog.Info(purchase.product.id + " purchase Failed");
                WelrinorGoogleAnalytics.Client.SendEventHit(Analytics.CATEGORY, purchaseId, Analytics.CANCELLED);
            }
        }

        private void ShowCancelPurchaseDialog () {
            if (isCancelDialogVisible) { return; }
            isCancelDialogVisible = true;
            WelrinorSingletonSafe<WelrinorDialog>.Instance.Show(
                    TextStrings.Get(rowIds.ID_NO_CHARGE),//title
                    TextStrings.Get(rowIds.ID_PURCHASE_FAILED),//message
                    null,//no text as dismiss should just continue on game when closed
                    true,
                    WelrinorSingletonSafe<SpriteLoader>.Instance.others.purchaseFailed
                ).Closed += delegate {
                    isCancelDialogVisible = false;
                };
        }

        /// <summary>
        /// The player counts as whitelisted when the remote config whitelist holds the advertiser
        /// id or the device id; any exception in that check is swallowed, and spending then
        /// decides.
        /// </summary>
        private bool IsWhiteListed() {
            try {
                if (WelrinorSingleton<ConfigDownloader>.Instance.config.whiteList.Contains(WelrinorSingleton<WelrinorIdentifiers>.Instance.WelrinorAdvertiserId) ||
                    WelrinorSingleton<ConfigDownloader>.Instance.config.whiteList.Contains(WelrinorSingleton<WelrinorIdentifiers>.Instance.DeviceId)) {
                    return true;
                }
            } catch (Exception) {
                // ignored
            }
            // Strictly more than 10 dollars; exactly 10 is not enough.
            return WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() > 10;
        }
        public void ValidatePurchase(UM_PurchaseResult purchase) {
            WelrinorGoogleAnalytics.Client.SendEventHit(Analytics.CATEGORY, GetPurchaseId(purchase), Analytics.VERIFYING);
            // By default the reward waits for the server: the award happens in ValidationFinished
            // only if the result succeeds.
            Action<Welrinor.Dalmelix.API.DalmelixPurchaseValidator.DalmelixValidationResult> validationFinishedDelegate = (
                (result) => { ValidationFinishedAward(result); });
            WelrinorLog.Info(lastVerificationStatus + " : Validating purchase: " + purchase);
            // Rewarded now, and the delegate is switched so the later result cannot award a second
            // time.
            if (lastVerificationStatus == VerificationStatus.VERIFIED || IsWhiteListed()) {
                Award(purchase);
                validationFinishedDelegate = (result) => { ValidationFinishedNoAward(result); };
            }
            // Until a result sets VERIFIED or FAILED, later purchases in this session take the
            // deferred path unless the player is whitelisted.
            lastVerificationStatus = VerificationStatus.PENDING;
            // On the UWP_AMAZON engine no server call is made; a test result carrying the purchase
            // is passed straight to the delegate.
            if (UltimateMobileSettings.Instance.PlatformEngine == UM_PlatformDependencies.UWP_AMAZON) {
                validationFinishedDelegate(new Welrinor.Dalmelix.API.DalmelixPurchaseValidator.DalmelixValidationResult {
                    Status = 0,
                    MyData = purchase,
                    Data = new Welrinor.Dalmelix.API.DalmelixPurchaseValidator.DalmelixValidationResult.ServerData() {
                        IsTest = true
                    }
                });
            } else {
                // The purchase is passed as customData, and ValidationFinished reads it back from
                // result.MyData.
                WelrinorSingleton<Welrinor.Dalmelix.API.DalmelixPurchaseValidator>.Instance.ValidatePurchaseGoogle(
                    purchase.TransactionId,
                    purchase.Google_PurchaseInfo.OriginalJson,
                    purchase.Google_PurchaseInfo.Signature,
                    purchase.product.AndroidId,
                    purchase.product.id,
                    purchase.product.ActualPriceValue,
                    purchase.product.CurrencyCode,
                    validationFinishedDelegate,
                    WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.GetCurrentOrMaxLevel(),
                    WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.GetMaxLevel(),
                    customData: purchase);
            }

        }

        private void ValidationFinishedNoAward(Welrinor.Dalmelix.API.DalmelixPurchaseValidator.DalmelixValidationResult result) {
            ValidationFinished(result, false);
        }

        private void ValidationFinishedAward(Welrinor.Dalmelix.API.DalmelixPurchaseValidator.DalmelixValidationResult result) {
            ValidationFinished(result, true);
        }

        /// <summary>
        /// Returns "Default" for a null purchase or product, an empty id, or the placeholder
        /// "new_product"; used as the analytics label.
        /// </summary>
        private string GetPurchaseId(UM_PurchaseResult purchase) {
            if(purchase!=null && purchase.product!=null && !string.IsNullOrEmpty(purchase.product.id) &&
                !purchase.product.id.Equals("new_product")) {
                return purchase.product.id;
            } else {
                return "Default";
            }
        }
        
        private void ValidationFinished (Welrinor.Dalmelix.API.DalmelixPurchaseValidator.DalmelixValidationResult result, bool canAward) {
            WelrinorLog.Info("ValidationFinished result: " + result.ToJson());
            // A null result marks the status FAILED and nothing is rewarded.
            if(result == null) {
                WelrinorLog.Error("Null result in ValidationFinished ");
                lastVerificationStatus = VerificationStatus.FAILED;
                return;
            }
            // MyData must hold the UM_PurchaseResult passed in by ValidatePurchase.
            UM_PurchaseResult purchase = (UM_PurchaseResult)result.MyData;
            string productId = GetPurchaseId(purchase);
            if (purchase != null) {
                // The label is VERIFIED for a verified success, VERIFICATION_ERROR for a success
                // that is not verified, and VERIFIED_FAIL otherwise.
                WelrinorGoogleAnalytics.Client.SendEventHit(Analytics.CATEGORY,
                    productId,
                    result.IsVerifiedSuccess ? Analytics.VERIFIED
                    : result.IsSuccess ? Analytics.VERIFICATION_ERROR
                    : Analytics.VERIFIED_FAIL);
            } else {
                WelrinorLog.Error("ValidationFinished purchase is null");
            }
            // Any successful result rewards a deferred purchase and resets the status to VERIFIED;
            // only a verified success updates tier data and analytics.
            if (result.IsSuccess) {
                if (canAward) { Award(purchase); }
                lastVerificationStatus = VerificationStatus.VERIFIED;
                if (result.IsVerifiedSuccess) {
                    if (LocalAnalytics.HasData) {
                        // A GemLarge purchase adds its tier of 10 to TierValue.
                        WelrinorSingleton<LocalAnalytics>.Instance.LocalData.TierValue += GetTier(purchase.product.id);
                        WelrinorSingleton<LocalAnalytics>.Instance.LocalData.LastPurchasedDate = UnbiasedTime.Instance.UtcNow();
                    }
                    if (!result.IsTest) { ReportVerifiedPurchaseToAnalytics(purchase); }
                }
            } else {
                WelrinorLog.Warn("Error in validating purchase: " + result);
                // After FAILED, the next purchase's reward waits for validation unless the player
                // is whitelisted.
                lastVerificationStatus = VerificationStatus.FAILED;
                WelrinorGoogleAnalytics.Client.SendEventHit(Analytics.PURCHASE_VALIDATION, productId, result.ErrorMessage, -1, WelrinorJsonConvert.Serialize(purchase));
            }
        }

        /// <summary>
        /// Pack products map to pack types; any other id gives NONE.
        /// </summary>
        public SeasonalPackManager.PackType GetPack(string productId) {
            if (productId == Ids.WELCOME_PACK) {
                return SeasonalPackManager.PackType.WELCOME;
            } else if (productId == Ids.PREMIUM_PACK) {
                return SeasonalPackManager.PackType.PREMIUM;
            } else if (productId == Ids.INDEPENDENCE_PACK) {
                return SeasonalPackManager.PackType.INDEPENDENCE;
            } else if (productId == Ids.CHRISTMAS_PACK) {
                return SeasonalPackManager.PackType.CHRISTMAS;
            }
            return SeasonalPackManager.PackType.NONE;
        }

        public void Award (UM_PurchaseResult purchase) {
            WelrinorLog.Info("Awarding: " + purchase);
            // The purchase is skipped only when the id is non-empty, already awarded and
            // consumable; non-consumables or empty ids are rewarded again.
            if (!string.IsNullOrEmpty(purchase.TransactionId) && Awarded.Contains(purchase.TransactionId) && purchase.product.IsConsumable) {
                WelrinorLog.Error("Item already awarded: " + purchase);
                return;
            }
            // The amounts include the current IAP sale, since excludeSale is left false.
            var goldReward = GetRewardNumber(purchase.product.id);
            switch (purchase.product.id) {
                case Ids.GOLD_S:
                case Ids.GOLD_M:
                case Ids.GOLD_L:
                case Ids.GOLD_XL:
                case Ids.GOLD_XXL:
                    // Gem products with zero gold log an error and grant nothing.
                    if (goldReward.Gold > 0) {
                        WelrinorSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject (WelrinorSingletonSafe<BaseManager>.Instance.sfxUI.coinPurchased);
                        WelrinorSingleton<GiftManager>.Instance.AddGems (goldReward.Gold, ReasonLabel.Purchased);
                    } else {
                        WelrinorLog.Error("No gold to award for : " + purchase);
                    }
                    break;
                case Ids.LEVELUP_1:
                case Ids.LEVELUP_2:
                case Ids.LEVELUP_5:
                case Ids.LEVELUP_10:
                    WelrinorSingleton<LevelUpPriceManager>.Instance.LevelUpPurchased();
                    LevelSelectController.UsingLevelUp = true;
                    WelrinorSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject (WelrinorSingletonSafe<BaseManager>.Instance.sfxUI.coinPurchased);
                    WelrinorSingletonSafe<WelrinorToast>.Instance.Show (TextStrings.Get(rowIds.ID_LEVEL_UP));
                    WelrinorSingleton<LevelPlayMonitor>.Instance.LevelUpUsed((int) purchase.product.ActualPriceValue);
                    if (WelrinorSingletonScene<GameplayAnimReporter>.HasInstance) {
                        WelrinorSingletonScene<GameplayAnimReporter>.Instance.Normal();
                    }
                    break;
                case Ids.WELCOME_PACK:
                case Ids.PREMIUM_PACK:
                case Ids.INDEPENDENCE_PACK:
                case Ids.CHRISTMAS_PACK:
                    // Seasonal packs always add a life gift, even when Hearts is 0; bombs and
                    // colorfuls are added only when positive, and hearts also raise the life cap.
                    WelrinorSingleton<SeasonalPackManager>.Instance.SetPackPurchased(GetPack(purchase.product.id));
                    var list = new List<GiftManager.GiftReward>();
                    list.Add(new GiftManager.GiftReward(GiftManager.GiftType.LIFE, goldReward.Hearts, ReasonLabel.Purchased));
                    if (goldReward.Bomb > 0) {
                        list.Add(new GiftManager.GiftReward(GiftManager.GiftType.BOMB, goldReward.Bomb, ReasonLabel.Purchased));
                    }
                    if (goldReward.Colorful > 0) {
                        list.Add(new GiftManager.GiftReward(GiftManager.GiftType.COLORFUL, goldReward.Colorful, ReasonLabel.Purchased));
                    }
                    WelrinorSingleton<GiftManager>.Instance.GiveGifts(list);
                    WelrinorSingleton<ItemManager>.Instance.IncrementCapOfLife(goldReward.Hearts, false);
                    if (goldReward.InfiniteLifeHours > 0) {
                        // Hours become minutes: 2 hours gives 120.
                        WelrinorSingleton<ItemManager>.Instance.SetInfinite(60f * goldReward.InfiniteLifeHours);//hours to minutes
                    }
                    WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.Get(rowIds.ID_ADDED_PACK), 4f);
                    break;
                case Ids.STARTER_PACK:
                    // The starter pack is fixed: 180 minutes of infinite life, 3 bombs, 3
                    // colorfuls and GemMedium's gem count with the sale applied, then FreeContinue
                    // fires.
                    var infiniteHour = 3;
                    var numColorfuls = 3;
                    var numBombs = 3;
                    var list4 = new List<GiftManager.GiftReward>();
                    list4.Add(new GiftManager.GiftReward(GiftManager.GiftType.INFINITE_LIFE, 60 * infiniteHour, ReasonLabel.StarterPackBuy));
                    list4.Add(new GiftManager.GiftReward(GiftManager.GiftType.BOMB, numBombs, ReasonLabel.StarterPackBuy));
                    list4.Add(new GiftManager.GiftReward(GiftManager.GiftType.COLORFUL, numColorfuls, ReasonLabel.StarterPackBuy));
                    list4.Add(new GiftManager.GiftReward(GiftManager.GiftType.GEMS, GetRewardNumber("GemMedium").Gold, ReasonLabel.StarterPackBuy));
                    WelrinorSingleton<GiftManager>.Instance.GiveGifts(list4);
                    FreeContinue();
                    break;
                default:
                    WelrinorLog.Error("Unknown product id: " + purchase.product.id);
                    break;
            }

            // Consumables of tier 5 or more also refill lives: GemMedium (tier 5) qualifies,
            // GemSmall (tier 1) does not.
            if (GetTier(purchase.product.id) >= 5 && purchase.product.IsConsumable) {
                WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.Get(rowIds.ID_FREE_FULL_LIFE), 4f);
                WelrinorSingleton<ItemManager>.Instance.FullLife();
            }
            WelrinorLog.Warn(gameObject.name + "Awarded: " + purchase.product.id);
            ProductAwarded();
            WelrinorGoogleAnalytics.Client.SendEventHit(Analytics.CATEGORY, GetPurchaseId(purchase), Analytics.AWARD);
            // Recorded after the reward, including for unknown ids that only logged an error.
            Awarded.Add(purchase.TransactionId, purchase.product.id);
        }
        
        private void ReportVerifiedPurchaseToAnalytics(UM_PurchaseResult purchase) {
            // Beta builds, the OS X and Windows editors, and the Amazon Underground runtime report
            // nothing and add nothing to Verified.
            if (WelrinorSingleton<AppVersionReader>.Instance.IsBetaVersion() || UnityEngine.Application.platform == RuntimePlatform.OSXEditor ||
                UnityEngine.Application.platform == RuntimePlatform.WindowsEditor || WelrinorLibSetting.IsAmazonUndergroundRuntime()) {
                return;
            }
            var platform = UnityEngine.Application.platform.ToString();
            if (WelrinorLibSetting.IsAmazonRuntime()){
                platform = "Amazon";
            } 
            var productId = purchase.product.id;
            Verified.Add(purchase.TransactionId, productId);
            // Count is read after the Add, so the third verified purchase sends "Purchase_3"; a
            // repeated transaction id does not raise it.
            WelrinorGoogleAnalytics.Client.SendEventHit("Purchase_" + Verified.Count(), productId, "Level_" + WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.GetCurrentOrMaxLevel(), GetTier(productId));
            WelrinorGoogleAnalytics.Client.SendTransactionHit(purchase.TransactionId, platform, purchase.product.CurrencyCode, purchase.product.ActualPriceValue, 0, 0);
            WelrinorGoogleAnalytics.Client.SendItemHit(
                purchase.TransactionId, purchase.product.DisplayName, productId, purchase.product.ActualPriceValue, 1, purchaseSource, purchase.product.CurrencyCode);
            WelrinorSingleton<GoalManager>.Instance.Purchased();

            //AppsFlyer purchase event
            WelrinorSingleton<AppsFlyerTrackerCallbacks>.Instance.ReportInAppPurchase(productId, GetTier(productId));
        }
        #endregion

        #region Getters
        /// <summary>
        /// With excludeSale true the base amounts are returned; otherwise gold is raised by
        /// SaleManager's IAP sale percentage.
        /// </summary>
        public Currency GetRewardNumber (string productId, bool excludeSale = false) {
            var baseCurrency = GetOrigRewardNumber(productId);
            if (!excludeSale) {
                baseCurrency.AddGoldSale(WelrinorSingleton<SaleManager>.Instance.GetIAPSale());
            }
            return baseCurrency;
        }

        public Currency GetOrigRewardNumber (string productId) {
            return AppConfig.GetOrigRewardNumber(productId);
        }

        /// <summary>
        /// 50 gems per tier: GemLarge at tier 10 gives 500.
        /// </summary>
        public int GetBaseGems(string productId) {
            return GetTier(productId) * 50;
        }

        /// <summary>
        /// Ids not listed, including ChristmasPack, return 0, so they add no tier value and never
        /// get the full-life bonus.
        /// </summary>
        public static int GetTier (string productId) {
            switch (productId) {
                case Ids.GOLD_S: return 1;
                case Ids.GOLD_M: return 5;
                case Ids.GOLD_L: return 10;
                case Ids.GOLD_XL: return 20;
                case Ids.GOLD_XXL: return 50;
                case Ids.WELCOME_PACK: return 5;
                case Ids.PREMIUM_PACK: return 25;
                case Ids.LEVELUP_1: return 1;
                case Ids.LEVELUP_2: return 2;
                case Ids.LEVELUP_5: return 5;
                case Ids.LEVELUP_10: return 10;
                case Ids.INDEPENDENCE_PACK: return 10;
                case Ids.STARTER_PACK: return 5;
                default: return 0;
            }
        }
        /// <summary>
        /// Compares the gem reward with a baseline of 50 × tier: GemMedium has a baseline of 250,
        /// so a 300-gem reward gives 100 × 50 / 250 = 20; non-gem ids return 0.
        /// </summary>
        public int GetDiscountPercentage (string productId, bool excludeSale = false) {
            switch (productId) {
                case Ids.GOLD_S:
                case Ids.GOLD_M:
                case Ids.GOLD_L:
                case Ids.GOLD_XL:
                case Ids.GOLD_XXL:
                    var gold = GetRewardNumber(productId, excludeSale).Gold;
                    var tier = 50 * GetTier(productId);
                    return Mathf.RoundToInt(100.0f * (gold - tier) / tier);
                default:
                    WelrinorLog.Info("Unknown product id: " + productId);
                    return 0;
            }
        }
        #endregion
    }
}
