/*
 * Builds purchase-validation payloads for the server. The base request carries the transaction,
 * product, price, game and device identifiers, and the Apple and Google subclasses add their
 * receipt or purchase data plus a platform device id. Set fills a request from the running game's
 * singletons. ToJson first turns empty strings into null and then serializes with nulls omitted,
 * so unset fields never appear. The property names are lower camel case because they become the
 * JSON keys directly.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Welrinor.Dalmelix.API
{
    public class ValidateRequest
    {
        public ValidateRequest()
        {
        }

        /// <summary>
        /// Leaves store, origAdvId and identifier unset, and any optional argument left at null is
        /// dropped from the JSON.
        /// </summary>
        public ValidateRequest(string transactionId, string productId, string productName, double amount, string currency, string advertiserId, string gameId, string mogasUerId = null, double? offset = null, int? maxValidDays = null, int? level = null, int? maxLevel = null)
        {
            this.transactionId = transactionId;
            this.productId = productId;
            this.productName = productName;
            this.amount = amount;
            this.currency = currency;
            this.advId = advertiserId;
            this.gameId = gameId;
            this.mogasUserId = mogasUerId;
            this.offset = offset;
            this.maxDays = maxValidDays;
            this.level = level;
            this.maxLevel = maxLevel;
        }

        /// <summary>
        /// Nothing in these classes assigns store, so it is sent only when a caller sets it to a
        /// non-empty value.
        /// </summary>
        public string store { get; set; }
        public string gameId { get; set; }
        public string transactionId { get; set; }
        public string productId { get; set; }
        public string productName { get; set; }
        public double amount { get; set; }
        public string currency { get; set; }

        public string advId { get; set; }
        public string origAdvId { get; set; }
        public string identifier { get; set; }

        public string mogasUserId { get; set; }
        /// <summary>
        /// When filled by Set, this is the device's UTC offset in hours, for example 5.5 for
        /// UTC+05:30.
        /// </summary>
        public double? offset { get; set; }
        public int? maxDays { get; set; }


        public int? level { get; set; }
        public int? maxLevel { get; set; }

        /// <summary>
        /// Turns each empty string into null so that ToJson's null handling drops it. amount and
        /// the nullable numbers are left alone, so an amount of 0 is still sent.
        /// </summary>
        private void Clean()
        {
            if (string.IsNullOrEmpty(store))
            {
                store = null;
            }
            if (string.IsNullOrEmpty(gameId))
            {
                gameId = null;
            }
            if (string.IsNullOrEmpty(transactionId))
            {
                transactionId = null;
            }
            if (string.IsNullOrEmpty(productId))
            {
                productId = null;
            }
            if (string.IsNullOrEmpty(productName))
            {
                productName = null;
            }
            if (string.IsNullOrEmpty(currency))
            {
                currency = null;
            }
            if (string.IsNullOrEmpty(advId))
            {
                advId = null;
            }
            if (string.IsNullOrEmpty(origAdvId))
            {
                origAdvId = null;
            }
            if (string.IsNullOrEmpty(identifier))
            {
                identifier = null;
            }
            if (string.IsNullOrEmpty(mogasUserId))
            {
                mogasUserId = null;
            }
        }

        public string ToJson()
        {
            // Clean changes the object itself, so the empty strings stay null after serialization.
            Clean();
            // The runtime type is serialized, so subclass fields such as receipt or purchaseData
            // are included.
            return JsonConvert.SerializeObject(this, Formatting.None, new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore
            });
        }

        public void Set(string transactionId, string productId, string productName, double amount, string currency, int? level = null, int? maxLevel = null)
        {
                      
            // If the time zone lookup throws, the offset falls back to 0, the exception is logged,
            // and Set continues.
            double timezoneOffset = 0;
            try { timezoneOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.UtcNow).TotalHours; } catch(Exception e) { WelrinorLog.Exception(e); }

            this.transactionId = transactionId;
            this.productId = productId;
            this.productName = productName;
            this.amount = amount;
            this.currency = currency;
            this.level = level;
            this.maxLevel = maxLevel;

            // mogasUserId keeps its previous value when there is no Mogas instance or its user id
            // is empty.
            if (Dalmelix.HasInstance && !string.IsNullOrEmpty(Dalmelix.Instance.UserId))
            {
                mogasUserId = Dalmelix.Instance.UserId;
            }

            // These identifiers are overwritten on every call, replacing any advertiser id or game
            // id given to the constructor.
            advId = WelrinorIdentifiers.Instance.WelrinorAdvertiserId;
            origAdvId = WelrinorIdentifiers.Instance.OrigAdvertiserId;
            identifier = WelrinorIdentifiers.Instance.GetIdentifier();
            gameId = DalmelixAPI.Instance.DalmelixGameId;
            offset = timezoneOffset;
            // After Set, maxDays is always 1, whatever the constructor received.
            maxDays = 1;
        }
    }

    public class ValidateRequestApple : ValidateRequest
    {
        public ValidateRequestApple()
        {
        }

        /// <summary>
        /// iosVendorId is read from WelrinorIdentifiers at construction; the parameterless
        /// constructor leaves both it and receipt null.
        /// </summary>
        public ValidateRequestApple(string transactionId, string receipt, string productId, string productName, double amount, string currency, string advertiserId, string gameId, string userId = null, double? offset = null, int? maxValidDays = null, int? level = null, int? maxLevel = null) : base(transactionId, productId, productName, amount, currency, advertiserId, gameId, userId, offset, maxValidDays, level, maxLevel)
        {
            this.receipt = receipt;
            iosVendorId = WelrinorIdentifiers.Instance.IosVendorId;
        }

        public string receipt { get; set; }

        public string iosVendorId { get; set; }
    }

    public class ValidateRequestGoogle : ValidateRequest
    {
        public ValidateRequestGoogle()
        {
        }

        /// <summary>
        /// purchaseData and signature come before productId here, unlike in the base constructor.
        /// androidId is read at construction, and a null gpBillingKey is simply left out of the
        /// JSON.
        /// </summary>
        public ValidateRequestGoogle(string transactionId, string purchaseData, string signature, string productId, string productName, double amount, string currency, string advertiserId, string gameId, string gpBillingKey=null, string userId=null, double? offset = null, int? maxValidDays = null, int? level = null, int? maxLevel = null ) : base(transactionId, productId, productName, amount, currency, advertiserId, gameId, userId, offset, maxValidDays, level, maxLevel)
        {
            this.purchaseData = purchaseData;
            this.signature = signature;
            this.gpBillingKey = gpBillingKey;
            androidId = WelrinorIdentifiers.Instance.AndroidId;
        }

        public string purchaseData { get; set; }
        public string signature { get; set; }
        public string gpBillingKey { get; set; }
        public string androidId { get; set; }
    }
}
