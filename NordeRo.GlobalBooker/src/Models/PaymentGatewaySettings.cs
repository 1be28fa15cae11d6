/*
 * Holds one payment gateway's configuration as a Realm-persisted, JSON-serializable model and
 * turns it into a working gateway client. Credential fields are stored as they are and read
 * through the Decrypted properties, which decrypt through an encryption strategy picked from
 * KeyVersion. GatewayService then builds the client that matches InterfaceType from those
 * decrypted values. Both the strategy and the client are created on first access and cached in
 * private fields, so stored values should be final before either is read. Clone and Update copy
 * settings between instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.PaymentServices;
using NordeRo.GlobalBooker.Utils.Encryption;
using Newtonsoft.Json;
using Realms;
using NordeRo.GlobalBooker.PaymentServices.BPoint;
using NordeRo.GlobalBooker.PaymentServices.LORRIRIA;
using NordeRo.GlobalBooker.PaymentServices.RealEx;

namespace NordeRo.GlobalBooker.Models
{
    public class PaymentGatewaySettings : RealmObject, ICloneable
    {
        #region Constructors

        public PaymentGatewaySettings()
        {
            AcceptedCardTypes = new List<string>();
        }

        #endregion

        #region Properties

        [Preserve]
        public int ParentHash { get; set; }
        [Preserve]
        public string Identifier { get; set; }
        [Preserve]
        public string GlobalIdentifier { get; set; }
        [Preserve]
        public string Name { get; set; }
        [Preserve]
        [JsonIgnore]
        public int InterfaceTypeInt { get; set; }
        /// <summary>
        /// Not stored by Realm; it casts to and from the persisted InterfaceTypeInt, so any stored
        /// value other than the three members handled in GatewayService makes that property throw.
        /// </summary>
        [Ignored]
        public CreditCardInterfaceType InterfaceType { get => (CreditCardInterfaceType)this.InterfaceTypeInt; set => this.InterfaceTypeInt = (int)value; }
        [Preserve]
        public string MerchantGroupId { get; set; }
        [Preserve]
        public string UserName { get; set; }
        /// <summary>
        /// Decrypted again on every read rather than cached; the strategy used comes from
        /// EncryptionLogic.
        /// </summary>
        [Ignored]
        [JsonIgnore]
        public string DecryptedUserName => this.EncryptionLogic?.Decrypt(this.UserName);
        [Preserve]
        public string Password { get; set; }
        [Ignored]
        [JsonIgnore]
        public string DecryptedPassword => this.EncryptionLogic?.Decrypt(this.Password);
        [Preserve]
        public string Url { get; set; }
        [Ignored]
        [JsonIgnore]
        public string DecryptedURL => this.EncryptionLogic?.Decrypt(this.Url);
        [Preserve]
        public string Disclaimer { get; set; }
        [Preserve]
        public string CardIOAppToken { get; set; }
        /// <summary>
        /// A null value selects UnencryptedLogic in EncryptionLogic; any other value is passed to
        /// AES256EncryptionLogic as its key version.
        /// </summary>
        [Preserve]
        public int? KeyVersion { get; set; }
        [Preserve]
        public bool IsDefault { get; set; }
        [Preserve]
        public bool IsActive { get; set; }
        [Preserve]
        public bool AllowMultipleCards { get; set; }
        [Preserve]
        public bool PreAuthoriseCreditCard { get; set; }
        [Preserve]
        public string KOUNTMerchantID { get; set; }
        [Preserve]
        public string KOUNTEnvironment { get; set; }

        /// <summary>
        /// With IgnoreAndPopulate, Json.NET fills in true when the JSON lacks this property and
        /// omits it when writing if it is true; a new instance made in code still starts at false,
        /// because DefaultValue does not set the property.
        /// </summary>
        [Preserve]
        [DefaultValue(true)]
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        public bool GatewayCardEnabled { get; set; }
        [Preserve]
        public string GatewayCardName { get; set; }

        [Preserve]
        public int? GatewayCardMaxLength { get; set; }
        
        /// <summary>
        /// Created once in the constructor and has no setter, so Clone and Update fill it in place
        /// rather than replacing it.
        /// </summary>
        public List<string> AcceptedCardTypes { get; } 

        [Preserve]
        public bool AVSEnabled { get; set; }

        [Ignored]
        [JsonIgnore]
        public IPaymentGateway GatewayService
        {
            get
            {
                // The first client built is returned from then on, even if InterfaceType, the URL
                // or the credentials change later, because nothing here clears the field.
                if (this._gatewayService != null) return this._gatewayService;
                switch (this.InterfaceType)
                {
                    case CreditCardInterfaceType.MELBEMEX:
                    {
                        // A missing GatewayCardMaxLength is passed as 0. Only this branch and
                        // REALEX receive the gateway card settings; BPOINT gets the user name and
                        // password instead.
                        this._gatewayService = new LORRIRIAPaymentService(this.DecryptedURL, this.DecryptedMerchantGroupId,
                            this.GatewayCardEnabled, this.GatewayCardName, this.GatewayCardMaxLength ?? 0);
                        break;
                    }
                    case CreditCardInterfaceType.BPOINT:
                    {
                        this._gatewayService = new BPointPaymentService(this.DecryptedURL, this.DecryptedUserName,
                            this.DecryptedPassword, this.DecryptedMerchantGroupId);
                        break;
                    }
                    case CreditCardInterfaceType.REALEX:
                    {
                        this._gatewayService = new RealExPaymentService(this.DecryptedURL, this.DecryptedPassword, this.DecryptedMerchantGroupId, 
                            this.GatewayCardEnabled, this.GatewayCardName, this.GatewayCardMaxLength ?? 0);
                        break;
                    }
                    default:
                        // Reached for any InterfaceType other than these three; the field stays
                        // null, so a later read tries again.
                        throw new ArgumentOutOfRangeException();
                }

                return this._gatewayService;
            }
        }

        [Ignored]
        [JsonIgnore]
        public IEncryptionLogic EncryptionLogic
        {
            get
            {
                if (this._encryptionLogic != null) return this._encryptionLogic;
                // A null KeyVersion means values are read as unencrypted. The choice is made once,
                // so setting KeyVersion afterwards, for instance through Update, does not change
                // how this instance decrypts.
                this._encryptionLogic = this.KeyVersion == null
                    ? new UnencryptedLogic()
                    : new AES256EncryptionLogic(this.KeyVersion.Value);
                return this._encryptionLogic;
            }
        }

        #endregion

        #region Methods

        public object Clone()
        {
            // ParentHash and the cached encryption and gateway objects are not copied, so the
            // clone builds its own from its own KeyVersion and InterfaceType. string.Clone returns
            // the same instance, so strings are shared rather than duplicated.
            var retValue = new PaymentGatewaySettings
            {
                Identifier = this.Identifier?.Clone() as string,
                GlobalIdentifier = this.GlobalIdentifier?.Clone() as string,
                Name = this.Name?.Clone() as string,
                InterfaceType = this.InterfaceType,
                MerchantGroupId = this.MerchantGroupId?.Clone() as string,
                UserName = this.UserName?.Clone() as string,
                Password = this.Password?.Clone() as string,
                Url = this.Url?.Clone() as string,
                Disclaimer = this.Disclaimer?.Clone() as string,
                CardIOAppToken = this.CardIOAppToken?.Clone() as string,
                KeyVersion = this.KeyVersion,
                IsDefault = this.IsDefault,
                IsActive = this.IsActive,
                AllowMultipleCards = this.AllowMultipleCards,
                PreAuthoriseCreditCard = this.PreAuthoriseCreditCard,
                KOUNTMerchantID = this.KOUNTMerchantID?.Clone() as string,
                KOUNTEnvironment = this.KOUNTEnvironment?.Clone() as string,
                GatewayCardEnabled = this.GatewayCardEnabled,
                GatewayCardName = this.GatewayCardName?.Clone() as string,
                GatewayCardMaxLength = this.GatewayCardMaxLength,
                AVSEnabled = this.AVSEnabled,
            };

            // An empty list is skipped; otherwise each entry is added in order, nulls included.
            if (this.AcceptedCardTypes?.Count > 0)
            {
                foreach (var cardType in this.AcceptedCardTypes)
                    retValue.AcceptedCardTypes?.Add(cardType?.Clone() as string);
            }

            return retValue;
        }

        public void Update(PaymentGatewaySettings settings)
        {
            // A null source leaves every value unchanged.
            if (settings == null) return;

            // Copies the same members as Clone; ParentHash and this instance's cached encryption
            // and gateway objects are left as they were.
            this.Identifier = settings.Identifier?.Clone() as string;
            this.GlobalIdentifier = settings.GlobalIdentifier?.Clone() as string;
            this.Name = settings.Name?.Clone() as string;
            this.InterfaceType = settings.InterfaceType;
            this.MerchantGroupId = settings.MerchantGroupId?.Clone() as string;
            this.UserName = settings.UserName?.Clone() as string;
            this.Password = settings.Password?.Clone() as string;
            this.Url = settings.Url?.Clone() as string;
            this.Disclaimer = settings.Disclaimer?.Clone() as string;
            this.CardIOAppToken = settings.CardIOAppToken?.Clone() as string;
            this.KeyVersion = settings.KeyVersion;
            // The list is emptied and refilled rather than reassigned because it has no setter.
            this.AcceptedCardTypes?.Clear();
            foreach (var cardType in settings.AcceptedCardTypes)
                this.AcceptedCardTypes?.Add(cardType?.Clone() as string);
            this.IsDefault = settings.IsDefault;
            this.IsActive = settings.IsActive;
            this.AllowMultipleCards = settings.AllowMultipleCards;
            this.PreAuthoriseCreditCard = settings.PreAuthoriseCreditCard;
            this.KOUNTMerchantID = settings.KOUNTMerchantID?.Clone() as string;
            this.KOUNTEnvironment = settings.KOUNTEnvironment?.Clone() as string;
            this.GatewayCardEnabled = settings.GatewayCardEnabled;
            this.GatewayCardName = settings.GatewayCardName?.Clone() as string;
            this.GatewayCardMaxLength = settings.GatewayCardMaxLength;
            this.AVSEnabled = settings.AVSEnabled;
        }

        #endregion

        #region Nonserialized Properties

        /// <summary>
        /// Caches behind EncryptionLogic and GatewayService; once set, nothing in this class resets
        /// them.
        /// </summary>
        Interfaces.IEncryptionLogic _encryptionLogic;
        Interfaces.IPaymentGateway _gatewayService;

        /// <summary>
        /// Passed as the merchant identifier to all three gateway clients built in GatewayService.
        /// </summary>
        [Ignored]
        [JsonIgnore]
        public string DecryptedMerchantGroupId => EncryptionLogic?.Decrypt(MerchantGroupId);

        #endregion
    }
}
