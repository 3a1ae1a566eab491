namespace TalviRa.Api.Client.Contracts
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class AccessMatrixDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static AccessMatrixDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<AccessMatrixDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class AccessIdDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static AccessIdDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<AccessIdDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class HistoryResponseDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static HistoryResponseDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<HistoryResponseDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class InviteDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static InviteDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<InviteDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class LockDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static LockDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<LockDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class LockInfoDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static LockInfoDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<LockInfoDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class LockToDeviceDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static LockToDeviceDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<LockToDeviceDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class LockUpdateDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static LockUpdateDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<LockUpdateDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class RegisterLockDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static RegisterLockDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<RegisterLockDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class LockMessageDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static LockMessageDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<LockMessageDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class PostLockEventDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static PostLockEventDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PostLockEventDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class HistoryDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static HistoryDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<HistoryDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class CheckFirmwareDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static CheckFirmwareDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CheckFirmwareDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class CheckFirmwareResponseDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static CheckFirmwareResponseDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CheckFirmwareResponseDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class FirmwareDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static FirmwareDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<FirmwareDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class MessageDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static MessageDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<MessageDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class CommandResponseDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static CommandResponseDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CommandResponseDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class MembershipDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static MembershipDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<MembershipDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class MountedOnDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static MountedOnDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<MountedOnDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class MountedOnIdDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static MountedOnIdDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<MountedOnIdDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class MountingPointDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static MountingPointDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<MountingPointDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class OrganizationUnitDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static OrganizationUnitDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<OrganizationUnitDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class OrganizationUnitCreateDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static OrganizationUnitCreateDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<OrganizationUnitCreateDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class SegmentDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static SegmentDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<SegmentDto>(data);
        }
    
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.3.9.0 (Newtonsoft.Json v12.0.0.0)")]
    public partial class UserDto 
    {
        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static UserDto FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<UserDto>(data);
        }
    
    }
}
