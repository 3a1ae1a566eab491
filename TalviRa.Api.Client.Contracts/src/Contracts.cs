using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalviRa.Api.Client.Contracts
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class SegmentCreateDto 
    {
        [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }


        [Newtonsoft.Json.JsonProperty("parentId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int? ParentId { get; set; }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static SegmentCreateDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<SegmentCreateDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class TenantDto 
    {
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Id { get; set; }


        [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static TenantDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<TenantDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class UpdateAccountResponseDto 
    {
        [Newtonsoft.Json.JsonProperty("requiresPhoneNumberConfirmation", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool RequiresPhoneNumberConfirmation { get; set; }


        [Newtonsoft.Json.JsonProperty("diffentUserHasPhoneNumber", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool DiffentUserHasPhoneNumber { get; set; }


        [Newtonsoft.Json.JsonProperty("invalidPhoneNumber", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool InvalidPhoneNumber { get; set; }


        [Newtonsoft.Json.JsonProperty("requiresEmailConfirmation", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool RequiresEmailConfirmation { get; set; }


        [Newtonsoft.Json.JsonProperty("differentUserHasEmail", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool DifferentUserHasEmail { get; set; }


        [Newtonsoft.Json.JsonProperty("loginMethodMissing", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool LoginMethodMissing { get; set; }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static UpdateAccountResponseDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<UpdateAccountResponseDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class ServerConfigurationDto 
    {
        [Newtonsoft.Json.JsonProperty("host", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Host { get; set; }


        [Newtonsoft.Json.JsonProperty("path", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Path { get; set; }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static ServerConfigurationDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ServerConfigurationDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    internal partial class JsonInheritanceConverter : Newtonsoft.Json.JsonConverter
    {
        internal static readonly string DefaultDiscriminatorName = "discriminator";
    
        private readonly string _discriminator;

        [System.ThreadStatic]
        private static bool _isReading;
        
        [System.ThreadStatic]
        private static bool _isWriting;

        public JsonInheritanceConverter() 
            : this(DefaultDiscriminatorName)
        {
        }
        
        public JsonInheritanceConverter(string discriminator)
        {
            _discriminator = discriminator;
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            try
            {
                _isWriting = true;

                var jObject = Newtonsoft.Json.Linq.JObject.FromObject(value, serializer);
                jObject.AddFirst(new Newtonsoft.Json.Linq.JProperty(_discriminator, GetSubtypeDiscriminator(value.GetType())));

                writer.WriteToken(jObject.CreateReader());
            }
            finally
            {
                _isWriting = false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Newtonsoft.Json.JsonConverter" /> can write JSON.
        /// </summary>
        /// <value><c>true</c> if this <see cref="Newtonsoft.Json.JsonConverter" /> can write JSON; otherwise, <c>false</c>.</value>
        public override bool CanWrite
        {
            get 
            {
                if (_isWriting)
                {
                    _isWriting = false;
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Newtonsoft.Json.JsonConverter" /> can read JSON.
        /// </summary>
        /// <value><c>true</c> if this <see cref="Newtonsoft.Json.JsonConverter" /> can read JSON; otherwise, <c>false</c>.</value>
        public override bool CanRead
        {
            get 
            {
                if (_isReading)
                {
                    _isReading = false;
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Determines whether this instance can convert the specified object type.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns><c>true</c> if this instance can convert the specified object type; otherwise, <c>false</c>.</returns>
        public override bool CanConvert(System.Type objectType)
        {
            return true;
        }

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            var jObject = serializer.Deserialize<Newtonsoft.Json.Linq.JObject>(reader);
            if (jObject == null)
                return null;

            var discriminator = jObject.GetValue(_discriminator)?.Value<string>();
            var subtype = GetObjectSubtype(objectType, discriminator);

            var contract = serializer.ContractResolver.ResolveContract(subtype);
            if (!(contract is Newtonsoft.Json.Serialization.JsonObjectContract objectContract) || objectContract.Properties.All(p => p.PropertyName != _discriminator))
            {
                jObject.Remove(_discriminator);
            }

            try
            {
                _isReading = true;
                return serializer.Deserialize(jObject.CreateReader(), subtype);
            }
            finally
            {
                _isReading = false;
            }
        }

        private System.Type GetObjectSubtype(System.Type objectType, string discriminator)
        {
            foreach (var attribute in System.Reflection.IntrospectionExtensions.GetTypeInfo(objectType).GetCustomAttributes(true).OfType<JsonInheritanceAttribute>())
            {
                if (attribute.Key == discriminator)
                    return attribute.Type;
            }
                
            return objectType;
        }

        private string GetSubtypeDiscriminator(System.Type objectType)
        {
            foreach (var attribute in System.Reflection.IntrospectionExtensions.GetTypeInfo(objectType).GetCustomAttributes(true).OfType<JsonInheritanceAttribute>())
            {
                if (attribute.Type == objectType)
                    return attribute.Key;
            }
                
            return objectType.Name;
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum ActivatePhoneNumberStatus
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Unknown")]
        Unknown = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"OK")]
        OK = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"InvalidPhoneNumber")]
        InvalidPhoneNumber = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"ExpiredCode")]
        ExpiredCode = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"InvalidCode")]
        InvalidCode = 4,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum CommandResponseStatus
    {
        Success = 0,

        InvalidSignature = 1,

        ExceedsPrivileges = 2,

        InvalidState = 3,

        MessageExpired = 4,

        FragmentError = 5,

        EnvelopeError = 6,

        InvalidParameter = 7,

        InvalidSequenceNumber = 8,

        InternalFailure = 9,

        ChallengeNumberIncorrect = 10,

        MessageRequiresChallengeResponseAndProtocolVersion2 = 11,

        MessageNotSupportedInProtocolVersion2AndRequiresVersion1 = 12,

        TooManyKeyIDsForThisConnection = 13,

        BatteryLow = 14,

        UnsafeOperation = 15,

        NotCalibrated = 16,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum DeviceKeyStatus
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Unknown")]
        Unknown = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Setup")]
        Setup = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"TrustPending")]
        TrustPending = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"Trusted")]
        Trusted = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"RevokePending")]
        RevokePending = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"Revoked")]
        Revoked = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"TrustEnqueued")]
        TrustEnqueued = 6,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public enum FirmwareType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Application")]
        Application = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Softdevice")]
        Softdevice = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Bootloader")]
        Bootloader = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"WiFi")]
        WiFi = 3,
    }

}
